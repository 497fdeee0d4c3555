/*
 * Creates and fills raw link files. CreateLinkFile makes an empty file named from the current time
 * and the link's sysNo, and stores its path in filePath. WriteHeader opens the file at that path,
 * so CreateLinkFile must run first. In mode 1 it writes a 16-byte header and then count bytes of
 * Buffer from offset; in any other mode it only appends those bytes at the end of the file. Both
 * methods share the fileStream and writer fields, close them before returning, and return 0 on
 * success or a nonzero code on failure.
 */
using System;
using System.IO;

namespace App.FileTransfer
{
    internal partial class RecordConverter : BlockTransfer.DateCodec
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private short WriteHeader(ushort mode, ushort offset, ushort count, byte trailer)
        {
            // Header bytes that are never assigned (3, 4 and 8 to 13) stay zero, because a new
            // byte array starts zero-filled.
            byte[] header = new byte[16];
            ushort rate;
            try
            {
                // FileMode.Open needs the file to exist already; if opening fails, the method
                // returns 1006.
                fileStream = new System.IO.FileStream((string)filePath, System.IO.FileMode.Open);
                writer = new System.IO.BinaryWriter((System.IO.Stream)fileStream);
            }
            catch
            {
                return 1006;
            }
            // Any mode other than 1 moves to the end of the file so the data is appended; if that
            // seek fails, the method returns 1007.
            if (mode != 1)
            {
                try
                {
                    ((Stream)fileStream).Seek(((Stream)fileStream).Length, System.IO.SeekOrigin.Begin);
                }
                catch
                {
                    ((BinaryWriter)writer).Close();
                    ((Stream)fileStream).Close();
                    return 1007;
                }
            }
            ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams = (ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams;
            header[15] = trailer;
            header[14] = StatusByte;
            // sysNo is stored low byte first, so sysNo 300 gives header[1] = 44 and header[2] = 1.
            header[1] = (byte)(linkParams.sysNo % 256);
            header[2] = (byte)(linkParams.sysNo / 256);
            // Any hwType not listed here gets rate 1680.
            switch (linkParams.hwType)
            {
                case 8:
                    rate = 1600;
                    break;
                case 13:
                    rate = 1610;
                    break;
                case 15:
                    rate = 1710;
                    break;
                default:
                    rate = 1680;
                    break;
            }
            header[0] = blockAlignment;
            // Rate 1600 is stored as 64 and then 6.
            header[5] = (byte)(rate % 256);
            header[6] = (byte)(rate / 256);
            if (linkParams.sysId == 1)
            {
                header[7] = 10;
            }
            else
            {
                header[7] = 51;
            }
            try
            {
                // In mode 1 there is no seek, so the header overwrites the start of the file.
                if (mode == 1)
                {
                    for (short index = 0; index < 16; index++)
                    {
                        ((BinaryWriter)writer).Write(header[index]);
                    }
                }
                // The bare catch also catches a Buffer index out of range, which is returned as
                // 1007.
                for (short index = 0; index < count; index++)
                {
                    ((BinaryWriter)writer).Write(((byte[])Buffer)[index + offset]);
                }
            }
            catch
            {
                ((BinaryWriter)writer).Close();
                ((Stream)fileStream).Close();
                return 1007;
            }
            ((BinaryWriter)writer).Close();
            ((Stream)fileStream).Close();
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private short CreateLinkFile(string directory, string suffix)
        {
            // Now is read once, so every part of the name comes from the same moment.
            System.DateTime now = System.DateTime.Now;
            byte hour = (byte)now.Hour;
            byte minute = (byte)now.Minute;
            byte second = (byte)now.Second;
            bufferedData = "PX";
            bufferedData = (string)bufferedData + PadNumber(now.Year, 4) + PadNumber(now.Month, 2) + PadNumber(now.Day, 2);
            bufferedData = (string)bufferedData + "_" + PadNumber(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, 4) + "_";
            bufferedData = (string)bufferedData + PadNumber(hour, 2) + PadNumber(minute, 2) + PadNumber(second, 2) + "_";
            bufferedData = (string)bufferedData + suffix;
            filePath = directory + (string)bufferedData;
            try
            {
                // FileMode.Create empties any existing file with the same name, and the file is
                // closed at once; if creating it fails, the method returns 1005.
                fileStream = new System.IO.FileStream((string)filePath, System.IO.FileMode.Create);
                writer = new System.IO.BinaryWriter((System.IO.Stream)fileStream);
                ((BinaryWriter)writer).Close();
                ((Stream)fileStream).Close();
            }
            catch
            {
                return 1005;
            }
            return 0;
        }
    }
}
