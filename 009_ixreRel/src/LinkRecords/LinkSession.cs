/*
 * Writes link data to disk and builds outgoing request frames for one channel. CreateRecordFile
 * names and creates an empty record file and stores its path in recordFilePath. BuildRecordFile
 * then reopens that path and writes a 16-byte header plus a slice of Buffer, so CreateRecordFile
 * must run first. WriteRequestFrame fills Buffer2 with a fixed 10-byte request body, appends a
 * checksum and transmits it using the shared LinkParams settings. Both file methods report failure
 * through numeric codes (1005, 1006, 1007) rather than exceptions.
 */
using System;
using System.IO;
using App.Framing;
using ixreRel;

namespace LinkRecords
{
    internal partial class LinkSession : FrameEncoder
    {
        public LinkSession(byte channel) : base(channel)
        {
            // Stored as object, so any code that reads it must cast it back to byte[].
            buffer = new byte[70000];
        }

        //link command
        private const byte CommandWrite = 99;
        private const byte CommandRead = 100;
        private const byte CommandReset = 101;

        private const byte StatusOk = 0;
        private const byte StatusBusy = 1;
        private const byte StatusError = 2;
        private const byte StatusRetry = 3;
        private const byte StatusTimeout = 4;

        private const byte HwTypeNone = 0;
        private const byte HwTypeSerial = 1;
        private const byte HwTypeNetwork = 2;

        private const byte ChannelSlot1 = 1;
        private const byte ChannelSlot2 = 2;
        private const byte ChannelSlot3 = 3;
        private const byte ChannelSlot4 = 4;
        private const byte ChannelSlot5 = 5;
        private const byte ChannelSlot6 = 6;
        private const byte ChannelSlot7 = 7;
        private const byte ChannelSlot8 = 8;

        private const byte SubTypeSeven = 7;
        private const byte SubTypeEight = 8;
        private const byte ModeFourteen = 14;
        private const byte ModeFifteen = 15;

        private object logWriter;
        private object sessionHandle;
        public object Context;
        /// <summary>
        /// Holds the byte[] created in the constructor; its static type is object.
        /// </summary>
        private object buffer;
        private object resultCache;
        private ushort pendingCount;
        private NetTypes.DATE_TYPE startDate;
        private NetTypes.DATE_TYPE endDate;
        private ushort startDateCode;
        private ushort endDateCode;
        private bool isOpen;
        private bool isBusy;
        private byte statusCode;
        private ushort lastSequence;
        private short waitSeconds;
        private ushort lastValue;
        private ushort currentLimit;
        private bool isAborted;
        private int bytesSent;
        private byte dataBits;
        private ushort frameCount;
        private ushort errorCode;
        private object filePath;
        private ushort checksum;
        private ushort cursor;
        private byte parityMode;
        private ushort destinationOffset;
        private ushort frameLength;
        private byte recordSize;
        private byte errorCode2;
        private byte SpecialCode;
        private byte Mode;
        private uint CardNumber;
        private ushort TimeOfDay;
        private byte SlotState;
        private byte IoType;
        private byte Flags;
        private NetTypes.DATE_TYPE recordDate;
        private ushort TicketSnr;
        private byte ExtraCode14;
        private ushort FoodCode;
        private byte FoodNos;
        private byte Desert1;
        private byte Desert2;
        private byte Desert3;
        private byte Desert4;
        private byte Desert5;
        private byte Desert6;
        private byte Desert7;
        private BinaryWriter recordWriter;
        private object reader;
        private FileStream fileStream;
        private string StoredString;
        private string recordFilePath;

        /// <summary>
        /// Returns 0 on success, 1006 if the file cannot be opened and 1007 if a seek or write
        /// fails. On a seek or write failure the writer and stream are closed before returning.
        /// </summary>
        private short BuildRecordFile(ushort mode, ushort offset, ushort length, byte recordType)
        {
            short i;
            byte[] header = new byte[16];
            byte headerByte = 0;
            ushort blockSize = 0;

            try
            {
                fileStream = new FileStream(recordFilePath, FileMode.Open);
                recordWriter = new BinaryWriter(fileStream);
            }
            catch
            {
                return 1006;
            }

            // Any mode other than 1 moves to the end of the file so the data is appended. Mode 1
            // keeps position 0, so the header and data overwrite the start of the file without
            // truncating it.
            if (mode != 1)
            {
                try
                {
                    fileStream.Seek(fileStream.Length, SeekOrigin.Begin);
                }
                catch
                {
                    recordWriter.Close();
                    fileStream.Close();
                    return 1007;
                }
            }

            // Header layout: [0] device byte, [1..2] sysNo, [5..6] block size, [7] system marker,
            // [8..11] WordAt83, [14] CachedByte, [15] record type. Bytes 3, 4, 12 and 13 stay
            // zero.
            header[15] = recordType;
            header[14] = CachedByte;
            header[1] = (byte)(((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo % 256);
            header[2] = (byte)(((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo / 256);

            // hwType picks the header byte and block size. Values not listed, such as 0, 6 or 12,
            // leave both at zero. Type 2 takes MaxBlockSize instead of a fixed number.
            switch (((NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType)
            {
                case 1:
                    headerByte = DeviceType;
                    blockSize = 1100;
                    break;
                case 2:
                    headerByte = DeviceType;
                    blockSize = MaxBlockSize;
                    break;
                case 3:
                    headerByte = DeviceType;
                    blockSize = 1400;
                    break;
                case 4:
                    headerByte = ByteValue1;
                    blockSize = 1410;
                    break;
                case 5:
                    headerByte = ByteValue1;
                    blockSize = 1500;
                    break;
                case 7:
                    headerByte = ByteValue1;
                    blockSize = 1510;
                    break;
                case 10:
                    headerByte = ByteValue1;
                    blockSize = 1520;
                    break;
                case 8:
                    headerByte = ByteValue1;
                    blockSize = 1600;
                    break;
                case 13:
                    headerByte = ByteValue1;
                    blockSize = 1610;
                    break;
                case 9:
                    headerByte = ByteValue1;
                    blockSize = 1650;
                    break;
                case 14:
                    headerByte = ByteValue1;
                    blockSize = 1660;
                    break;
                case 11:
                    headerByte = ByteValue1;
                    blockSize = 1700;
                    break;
                case 15:
                    headerByte = ByteValue1;
                    blockSize = 1710;
                    break;
                case 16:
                    headerByte = ByteValue1;
                    blockSize = 1851;
                    break;
                default:
                    break;
            }

            // Record type 101 replaces the hardware-derived byte with ByteAt94, whatever hwType
            // is.
            if (recordType == 101)
                header[0] = ByteAt94;
            else
                header[0] = headerByte;

            // Little-endian split. For example, blockSize 1510 gives 1510 % 256 = 230 and 1510 /
            // 256 = 5.
            header[5] = (byte)(blockSize % 256);
            header[6] = (byte)(blockSize / 256);

            if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysId != 1)
                header[7] = 51;
            else
                header[7] = 10;

            // The 32-bit value is written low byte first, so 0x01020304 becomes 04 03 02 01 in
            // bytes 8 to 11.
            header[8] = (byte)(WordAt83 & 255u);
            header[9] = (byte)(WordAt83 >> 8 & 255u);
            header[10] = (byte)(WordAt83 >> 16 & 255u);
            header[11] = (byte)(WordAt83 >> 24 & 255u);

            // The header is written only in mode 1. Appending calls add raw data with no new
            // header.
            if (mode == 1)
            {
                for (i = 0; i < 16; i++)
                {
                    try
                    {
                        recordWriter.Write(header[i]);
                    }
                    catch
                    {
                        recordWriter.Close();
                        fileStream.Close();
                        return 1007;
                    }
                }
            }

            // Copies Buffer[offset] through Buffer[offset + length - 1], one byte per write. A
            // length of 0 writes nothing.
            for (i = 0; i < length; i++)
            {
                try
                {
                    recordWriter.Write(((byte[])Buffer)[i + offset]);
                }
                catch
                {
                    recordWriter.Close();
                    fileStream.Close();
                    return 1007;
                }
            }

            recordWriter.Close();
            fileStream.Close();
            return 0;
        }

        /// <summary>
        /// Returns 0 once an empty file exists, or 1005 if creation fails. FileMode.CreateNew
        /// refuses an existing name, so two calls in the same second with the same serial cannot
        /// overwrite each other.
        /// </summary>
        private short CreateRecordFile(string directory, string extension)
        {
            // DateTime.Now is read once, so the date and time parts of the name come from the same
            // instant.
            DateTime now = DateTime.Now;
            byte hour, minute, second;

            if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysId != 1)
                StoredString = "JT";
            else
                StoredString = "PW";

            hour = (byte)now.Hour;
            minute = (byte)now.Minute;
            second = (byte)now.Second;

            // The name is built as prefix + year/month/day + "_" + sysNo + "_" +
            // hour/minute/second + "_" + serial + extension. The second argument to PadNumber
            // gives the width of each field.
            StoredString = StoredString + PadNumber(now.Year, 4) + PadNumber(now.Month, 2) + PadNumber(now.Day, 2);
            StoredString = StoredString + "_" + PadNumber(((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, 4) + "_";
            StoredString = StoredString + PadNumber(hour, 2) + PadNumber(minute, 2) + PadNumber(second, 2) + "_";

            // uint.MaxValue means no override is set, and WordAt83 is used instead.
            if (OverrideSerial != uint.MaxValue)
                StoredString = StoredString + PadNumber((int)OverrideSerial, 6);
            else
                StoredString = StoredString + PadNumber((int)WordAt83, 6);

            StoredString = StoredString + extension;
            // directory is joined by plain concatenation, so it must already end with a path
            // separator.
            recordFilePath = directory + StoredString;

            try
            {
                fileStream = new FileStream(recordFilePath, FileMode.CreateNew);
                recordWriter = new BinaryWriter(fileStream);
                // The writer and stream are closed at once. BuildRecordFile reopens the path
                // later.
                recordWriter.Close();
                fileStream.Close();
                return 0;
            }
            catch
            {
            }
            return 1005;
        }

        /// <summary>
        /// Returns LinkState after transmission. count is passed by ref but is only read here.
        /// </summary>
        private short WriteRequestFrame(byte command, ushort address, uint value, ref ushort count)
        {
            short pos = 0;
            short headerLength = 10;
            ushort crc;

            // After this call, pos points at the first body byte. The low byte of address is
            // passed to the header as well.
            WriteHeader(ref pos, headerLength, 7, (byte)(address % 256));

            byte[] frame = (byte[])Buffer2;
            // The first body byte carries the body length (10) and holds flag bits in its upper
            // part.
            frame[pos] = 10;

            // For commands 5 and 38, bit 7 is set when clearPW is on. For example, 10 becomes 138.
            if ((command == 5 || command == 38) && ((NetTypes.LINK_PARAMS_TYPE)LinkParams).clearPW)
                frame[pos] |= 128;

            // imageSrc is placed in the high nibble. imageSrc 3 turns 10 into 0x3A, and any bits
            // above 4 are lost in the byte cast.
            if (command == 4)
                frame[pos] |= (byte)(((NetTypes.LINK_PARAMS_TYPE)LinkParams).imageSrc << 4);

            // The body is command, address (2 bytes), value (4 bytes) and count (2 bytes), all low
            // byte first. Address 0x1234 is stored as 34 12.
            frame[pos + 1] = command;
            frame[pos + 2] = (byte)(address % 256);
            frame[pos + 3] = (byte)(address / 256);
            frame[pos + 4] = (byte)(value & 255u);
            frame[pos + 5] = (byte)(value >> 8 & 255u);
            frame[pos + 6] = (byte)(value >> 16 & 255u);
            frame[pos + 7] = (byte)(value >> 24 & 255u);
            frame[pos + 8] = (byte)(count % 256);
            frame[pos + 9] = (byte)(count / 256);

            // The checksum covers the 10-byte body and is stored in the two bytes right after it.
            crc = ComputeChecksum2(headerLength);
            WriteUInt16((short)(pos + 10), crc);
            ApplyLinkParams();
            // Retries are limited by maxRetry, and the command and address low byte are passed
            // along with the frame.
            TransmitFrame(false, ((NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 7, command, (byte)(address % 256));
            return LinkState;
        }
    }
}
