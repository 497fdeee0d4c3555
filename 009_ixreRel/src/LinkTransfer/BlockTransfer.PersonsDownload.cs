/*
 * Downloads person records from a linked system in blocks and writes them to files. TransferData
 * validates the request, reads the transfer bounds, creates the output file and clamps the block
 * size. It then loops: WriteHeader requests each block, ExportPersRecords handles its records, and
 * the write offset advances until the records or the offset range run out. OpenTimestampedFile
 * creates an empty file and stores its path in CachedValue, which WriteRecord later reopens to
 * write a 16-byte header and a slice of Buffer. State is shared through fields such as LinkParams,
 * Status, CachedValue and the output stream and writer.
 */
using System;
using static ixreRel.NetTypes;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO;

using App.Framing;


namespace LinkTransfer
{
    partial class BlockTransfer:FrameEncoder
    {
        /// <summary>
        /// Returns 0 on success or an error code, and hands back position as the number of records
        /// handled. When feature 672 is present the setup block is skipped, so the loop runs on the
        /// field values already held, with writeOffset starting at 0. Every exit after
        /// ValidateRequest succeeds goes through ShutdownPort.
        /// </summary>
        public short TransferData(LINK_PARAMS_TYPE linkParams, string path, ref ushort position)
        {
            ushort blockNo;
            uint writeOffset = 0u, remaining, nextOffset = 0u;
            ushort blockLen, recordNo, recordCount;
            short result = 0;
            byte recordSize, marker;

            if (!FeatureFlags.FeatureFlags.HasFeature(672))
            {
                nextOffset = 0u;
                result = 0;
                position = 0;

                LinkParams = linkParams;

                result = ValidateRequest();
                if (result != 0)
                {
                    return result;
                }

                // Fills totalLength, Offset, EndOffset, Status and other fields used below.
                // totalLength counts records, since the loop multiplies it by the record size to
                // get bytes.
                result = ParseFields(30, ref totalLength, ref Offset, ref EndOffset, ref Status, ref Checksum2, ref ByteCount);
                if (result != 0)
                {
                    ShutdownPort();
                    return result;
                }

                // Zero records yields 1009 rather than an empty file.
                if (totalLength == 0u)
                {
                    ShutdownPort();
                    return 1009;
                }

                // path is joined directly to the file name, so it must already end with a
                // separator.
                OutputPath = ConcatFourStrings(path, "ipers_", UShortToString(((LINK_PARAMS_TYPE)LinkParams).sysNo), ".txt");

                result = CreateOutputFile();
                if (result != 0)
                {
                    ShutdownPort();
                    return result;
                }

                // The caps stack: chType 10 first limits blkLen to 960, and the later 1800 or 1400
                // cap cannot raise it again.
                if (((LINK_PARAMS_TYPE)LinkParams).chType == 10)
                {
                    if (((LINK_PARAMS_TYPE)LinkParams).blkLen > 960)
                    {
                        ((LINK_PARAMS_TYPE)LinkParams).blkLen = 960;
                    }
                }

                if (!ValidateLinkType())
                {
                    if (((LINK_PARAMS_TYPE)LinkParams).blkLen > 1800)
                    {
                        ((LINK_PARAMS_TYPE)LinkParams).blkLen = 1800;
                    }
                }
                else if (((LINK_PARAMS_TYPE)LinkParams).blkLen > 1400)
                {
                    ((LINK_PARAMS_TYPE)LinkParams).blkLen = 1400;
                }

                recordSize = GetRecordMarker();
                ((LINK_PARAMS_TYPE)LinkParams).blkLen = (ushort)(((LINK_PARAMS_TYPE)LinkParams).blkLen / recordSize * recordSize);

                if (Offset > EndOffset)
                {
                    ShutdownPort();
                    return 2002;
                }

                writeOffset = Offset;
            }

            blockNo = 1;
            recordCount = 0;
            position = 0;

            while (position < totalLength)
            {
                // Bytes still to fetch are the records left times the record size. For example, 50
                // records of 24 bytes at position 0 give 1200, which is more than 984, so the
                // first block is 984 bytes (41 records) and the second is 216 bytes (9 records).
                remaining = totalLength - position;
                marker = GetRecordMarker();
                remaining *= marker;

                if (remaining <= ((LINK_PARAMS_TYPE)LinkParams).blkLen)
                {
                    blockLen = (ushort)remaining;
                }
                else
                {
                    blockLen = ((LINK_PARAMS_TYPE)LinkParams).blkLen;
                }

                // WriteHeader may change blockLen and sets nextOffset to the last offset the block
                // covers, so the next block starts just after it.
                result = WriteHeader(30, blockNo, writeOffset, ref blockLen, ref nextOffset);

                // A nonzero Channel2.Mode after a successful call is treated as the error code.
                if (result == 0 && Channel2.Mode != 0)
                {
                    result = Channel2.Mode;
                }

                if (result != 0)
                {
                    break;
                }

                // Records in the received block start 25 bytes past FrameOffset. recordCount is
                // recomputed from blockLen because WriteHeader may have changed it.
                recordNo = (ushort)(FrameOffset + 1 + 14 + 10);
                recordCount = (ushort)(blockLen / GetRecordMarker());

                result = ExportPersRecords(recordNo, recordCount, position);

                if (result != 0)
                {
                    break;
                }

                position = (ushort)(position + recordCount);
                writeOffset = nextOffset + 1u;
                blockNo++;

                // The loop also stops once the offset range is used up, even if records remain.
                if (writeOffset >= EndOffset)
                {
                    break;
                }
            }

            if (result == 0)
            {
                // Runs only on success, while ShutdownPort runs in either case.
                WriteBody(writeOffset, 7, 16, 30);
            }

            ShutdownPort();

            return result;
        }

        /// <summary>
        /// Writes count bytes of Buffer, starting at index start, to the file named by CachedValue.
        /// Mode 1 writes the 16-byte header first at the start of the file; any other mode skips
        /// the header and appends after seeking to the end. Returns 1006 if the file cannot be
        /// opened and 1007 on a seek or write failure, closing the writer and stream first.
        /// </summary>
        private short WriteRecord(ushort mode, ushort start, ushort count, byte recordType)
        {
            short index;
            byte[] header;
            ushort code;
            byte hwType;

            #region "collect params"
            header = new byte[16];

            try
            {
                outputStream = new FileStream((string)CachedValue, FileMode.Open);
                outputWriter = new BinaryWriter((Stream)outputStream);
            }
            catch 
            { 
                return 1006; 
            }

            if (mode != 1)
            {
                try
                { 
                    SeekStream(outputStream, GetStreamLength(outputStream), SeekOrigin.Begin);
                }
                catch
                { 
                    CloseBinaryWriter(outputWriter);
                    CloseStream(outputStream);
                    return 1007;
                }
            }

            for (index = 0; index < 16; index++)
            {
                header[index] = 0x00;
            }

            // Header layout: byte 0 is Status, bytes 1-2 are sysNo with the low byte first, bytes
            // 5-6 are a code chosen from hwType with the low byte first, byte 7 is a flag from
            // sysId, byte 14 is CachedByte and byte 15 is recordType. All other bytes stay zero.
            // For example, sysNo 300 is stored as 44 then 1.
            header[15] = recordType;
            header[14] = CachedByte;
            header[1] = (byte)(((LINK_PARAMS_TYPE)LinkParams).sysNo % 256);
            header[2] = (byte)(((LINK_PARAMS_TYPE)LinkParams).sysNo / 256);

            hwType = ((LINK_PARAMS_TYPE)LinkParams).hwType;
            #endregion

            #region "call status"
            switch (hwType)
            { 
                case 8: 
                    code = 1600; 
                    break;
                case 13: 
                    code = 1610; 
                    break;
                case 15: 
                    code = 1710; 
                    break;
                default:
                    code = 1680; 
                    break;
            }

            header[0] = Status;
            // Code 1600 is stored as 64 then 6, since 6*256 + 64 = 1600.
            header[5] = (byte)(code % 256);
            header[6] = (byte)(code / 256);
            #endregion

            #region "hw Result"
            if (((LINK_PARAMS_TYPE)LinkParams).sysId == 1)
            {
                header[7] = 0x0A;
            }
            else
            {
                header[7] = 0x33;
            }
            #endregion

            if (mode == 1)
            {
                for (index = 0; index < 16; index++)
                {
                    try
                    {
                        WriteByteToBinary(outputWriter, header[index]);
                    }
                    catch
                    {
                        CloseBinaryWriter(outputWriter);
                        CloseStream(outputStream);
                        return 1007;
                    }
                }
            }

            for (index = 0; index < count; index++)
            {
                try
                {
                    WriteByteToBinary(outputWriter, ((byte[])Buffer)[index + start]);
                }
                catch
                {
                    CloseBinaryWriter(outputWriter);
                    CloseStream(outputStream);
                    return 1007;
                }
            }

            CloseBinaryWriter(outputWriter);
            CloseStream(outputStream);
            return 0;
        }

        /// <summary>
        /// Builds a name from "PX", the date, sysNo, the time and suffix m, joined by underscores,
        /// and prefixes d unchanged, so d must end with a separator. Stores the full path in
        /// CachedValue for WriteRecord and creates or truncates an empty file there. Returns 1005
        /// if creation fails.
        /// </summary>
        private short OpenTimestampedFile(string d, string m)
        {
            byte hour, minute, second;
            DateTime now;
            short result = 0;

            now = GetCurrentTime();

            ScratchObject = "PX";

            // Hour, minute and second come from the same snapshot as the date, so the name's date
            // and time agree.
            hour = (byte)now.Hour;
            minute = (byte)now.Minute;
            second = (byte)now.Second;

            ScratchObject = ConcatFourStrings(ScratchObject, PadNumber(now.Year, 4),
                                                 PadNumber(now.Month, 2),
                                                 PadNumber(now.Day, 2));

            ScratchObject = ConcatFourStrings(ScratchObject, "_", PadNumber(((LINK_PARAMS_TYPE)LinkParams).sysNo, 4), "_");

            ScratchObject = ConcatStringArray(new string[] { (string)ScratchObject, PadNumber(hour, 2), PadNumber(minute, 2), PadNumber(second, 2), "_" });

            ScratchObject = ConcatTwoStrings(ScratchObject, m);

            CachedValue = ConcatTwoStrings(d, ScratchObject);

            try
            {
                outputStream = new FileStream((string)CachedValue, FileMode.Create);
                outputWriter = new BinaryWriter((Stream)outputStream);
                CloseBinaryWriter(outputWriter);
                CloseStream(outputStream);
                result = 0;
            }
            catch
            {
                result = 1005;
            }

            return result;
        }

    }
}
