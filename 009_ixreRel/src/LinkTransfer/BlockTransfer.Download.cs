/*
 * Downloads a file over the link in blocks and appends each block to a local file, with two entry
 * points that build the paths from a 27-character account string. ResolvePrimaryPath and
 * ResolveSecondaryPath check the channel and account, derive directory and name parts, and call
 * TransferBlocks. TransferBlocks sends a header, caps the block length, truncates the target file,
 * then repeats ParseResponse and AppendBlock until Position reaches Mask. The methods share the
 * fields FilePath, LinkParams, outputStream and outputWriter, so FilePath must be set before
 * OpenForWrite or AppendBlock runs.
 */
using System;
using System.Windows.Forms;
using App.Framing;
using static ixreRel.NetTypes;
using LinkTransfer;

namespace LinkTransfer
{
    partial class BlockTransfer : FrameEncoder
    {

        /// <summary>
        /// Creates or truncates the file at FilePath and closes it at once, so later appends start
        /// from an empty file; returns 2000 if it cannot be opened, else 0.
        /// </summary>
        short OpenForWrite()
        {
            try
            {
                outputStream = new System.IO.FileStream((string)FilePath, System.IO.FileMode.Create);
                outputWriter = new System.IO.BinaryWriter((System.IO.Stream)outputStream);
            }
            catch
            {
                return 2000;
            }
            CloseBinaryWriter(outputWriter);
            CloseStream(outputStream);
            return 0;
        }

        /// <summary>
        /// Opens the existing file at FilePath and leaves it open in outputStream and binaryReader;
        /// returns 2003 if opening fails.
        /// </summary>
        short OpenForRead(byte Direction)
        {
            try
            {
                outputStream = new System.IO.FileStream((string)FilePath, System.IO.FileMode.Open);
                binaryReader = new System.IO.BinaryReader((System.IO.Stream)outputStream);
            }
            catch
            {
                return 2003;
            }
          
            return 0;
        }

        /// <summary>
        /// Reopens FilePath in append mode for a single block, hands Buffer, Position and Direction
        /// to WriteBytes, and closes the writer and stream whether the write worked or not. Returns
        /// 2003 when the file cannot be opened, 1007 when the write throws, else 0.
        /// </summary>
        short AppendBlock(ushort Position, ushort Direction)
        {
            short Code = -1;
            ErrorCode = 60;
            try
            {
                outputStream = new System.IO.FileStream((string)FilePath, System.IO.FileMode.Append);
                outputWriter = new System.IO.BinaryWriter((System.IO.Stream)outputStream);
            }
            catch
            {
                return 2003;
            }
            try
            {
                WriteBytes(outputWriter, Buffer, Position, Direction);
                Code = 0;
            }
            catch
            {
                Code = 1007;
            }
            CloseBinaryWriter(outputWriter);
            CloseStream(outputStream);
            return Code;
        }

        //-------------------------------------------------------------------
        //       Main Methods
        // ------------------------------------------------------------------
        public short TransferBlocks(LINK_PARAMS_TYPE Params, string Path, byte Channel, string Account, string Month, string Year, string ACD)
        {
            short Ret = 0;

            ushort FeedingData = 0;
            uint Position = 0;
            ushort ContinueController = 0;
            uint MaxTimeOut = 0;
            byte RecordMarker = 0;

            LinkParams = Params;

            Ret = ValidateRequest();
            if (Ret != 0)
                return Ret;

            Ret = WriteHeader(Channel, false, Month, Year, ACD);
            if (Ret != 0)
            {
                ShutdownPort();
                return Ret;
            }

            // A zero Mask means there is nothing to fetch, so the port is shut and 1009 returned.
            if (Mask == 0)
            {
                ShutdownPort();
                return 1009;
            }

            // ------- Integrity Rules -------------
            if (LinkParams.chType == 10)
            {
                // The caps run in order, so the 960 cap for chType 10 is never raised by the later
                // ones; e.g. blkLen 2000 becomes 960 for chType 10, and otherwise 1400 or 1800
                // depending on ValidateLinkType.
                if (LinkParams.blkLen > 960)
                    LinkParams.blkLen = 960;
            }

            if (ValidateLinkType())
            {
                if (LinkParams.blkLen > 1400)
                    LinkParams.blkLen = 1400;
            }
            else
            {
                if (LinkParams.blkLen > 1800) // 'Rules for Block
                    LinkParams.blkLen = 1800;
            }
            // -----------------------------------------

            RecordMarker = GetRecordMarker();

            if (Channel == 30)
            {
                FilePath = Path + "ipers.dat";
                // Integer division rounds the block down to whole records, e.g. blkLen 1400 with
                // RecordMarker 48 gives 1400/48 = 29, then 29*48 = 1392.
                LinkParams.blkLen = (ushort)(LinkParams.blkLen / RecordMarker * RecordMarker);
            }
            else
            {
                // From the path resolvers this gives Path + the "fp_"/"fc_" directory + the
                // account's first 23 characters + "." + its last three.
                FilePath = Path + Account + Year + "." + ACD;
            }

            // Runs before the loop so the appended blocks land in an emptied file.
            Ret = OpenForWrite();
            if (Ret != 0)
            {
                ShutdownPort();
                return Ret;
            }

            Position = 0;
            // FeedingData numbers the blocks from 1 and goes with each request to ParseResponse.
            FeedingData = 1;

            do
            {
                // Each request asks for the smaller of blkLen and the bytes left; e.g. Mask 3000
                // with blkLen 1400 gives 1400, 1400, then 200.
                if ((Mask - Position) < LinkParams.blkLen)
                {
                    ContinueController = (ushort)(Mask - Position);
                }
                else
                {
                    ContinueController = LinkParams.blkLen;
                }

                Ret = ParseResponse(25, FeedingData, Position, ref ContinueController, true, false, ref MaxTimeOut);
                // A nonzero Channel2.Mode after a successful response becomes the error code and
                // ends the loop.
                if (Ret == 0 && Channel2.Mode != 0)
                    Ret = Channel2.Mode;
                if (Ret != 0)
                    break;

                // The block's data is taken from Buffer at FrameOffset + 25.
                Ret = AppendBlock((ushort)(FrameOffset + 1 + 14 + 10), ContinueController);
                if (Ret != 0)
                    break;

                // ContinueController is passed by ref, so Position advances by the length as
                // ParseResponse left it.
                Position += ContinueController;
                FeedingData++;
            }
            while (Position < Mask);

            if (Ret == 0)
            {
                // The closing header is sent only when every block was stored, and its result is
                // not checked.
                WriteHeader(Position, 7, 25, true, Channel);
            }

            // Every exit after ValidateRequest passes shuts the port.
            ShutdownPort();
            return Ret;
        }

        /// <summary>
        /// Downloads on channel 23, passing the directory and name parts in TransferBlocks'
        /// Account, Month, Year and ACD slots; on success ACD returns the "/media/disk/fp/" path of
        /// the file.
        /// </summary>
        public short ResolvePrimaryPath(LINK_PARAMS_TYPE Params, string Path, Byte Channel, string Account, ref string ACD)
        {
            short Ret = 0;
            string Month = "";
            string Year = "";
            string DirFin = "";
            string DirINDEX_Fechas = "";

            if (!IsValidLevel(Channel))
            {
                //-------- Integrity Rules ------------
                return 2027;
                //-------------------------------------
            }
            if (Account.Length != 27)
            {
                //------- Integrity Rules -------
                return 2020;
                //--------------------------------
            }

            DirFin = "fp_" + PadNumber(Channel, 2) + "/";

            DirINDEX_Fechas = "/media/disk/fp/" + DirFin;

            // Takes the first 23 characters and the three at indexes 24 to 26, skipping index 23.
            Year = Account.Substring(0, 23);
            Month = Account.Substring(24, 3);

            // Cleared first so a failed transfer leaves ACD empty.
            ACD = "";

            Ret = TransferBlocks(Params, Path, 23, DirFin, DirINDEX_Fechas, Year, Month);

            if (Ret == 0)
            {
                ACD = DirINDEX_Fechas + Year + "." + Month;
            }
            return Ret;
        }

        /// <summary>
        /// Works like ResolvePrimaryPath with "fc_" directories and channel 24, plus extra handling
        /// for accounts ending in "new".
        /// </summary>
        public short ResolveSecondaryPath(LINK_PARAMS_TYPE Params, string Path, byte Channel, string Account, ref string ACD)
        {
            short Ret = 0;
            string Month = "", Year = "", DirINDEX = "", DirDAT = "", DirINDEX_Year = "", DirFin = "", DirFinLocal = "";

            if (!IsValidLevel(Channel))
            {
                //-------- Integrity Rules ------------
                return 2027;
                //-------------------------------------
            }
            if (Account.Length != 27)
            {
                //------- Integrity Rules -------
                return 2020;
                //--------------------------------
            }

            DirFin = "fc_" + PadNumber(Channel, 2) + "/";
            // The backslash form is used only for the ProcessNewFile paths; the download path is
            // built from DirFin with a forward slash.
            DirFinLocal = "fc_" + PadNumber(Channel, 2) + "\\";
            DirINDEX_Year = "/media/disk/fc/" + DirFin;

            Year = Account.Substring(0, 23);
            Month = Account.Substring(24, 3);

            DirINDEX = Path + DirFinLocal + Account;
            DirDAT = Path + DirFinLocal + Year + ".dat";

            ACD = "";

            Ret = TransferBlocks(Params, Path, 24, DirFin, DirINDEX_Year, Year, Month);

            if (Ret == 0)
            {
                ACD = DirINDEX_Year + Year + "." + Month;

                // ProcessNewFile runs only after a successful download and gets the whole-account
                // path and the Year + ".dat" path under the local fc_ directory.
                if (Month == "new")
                {
                    ProcessNewFile(DirINDEX, DirDAT);
                }
            }
            return Ret;
        }
    }
}
