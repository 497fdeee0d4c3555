/*
 * Creates a timestamped log file, appends link records to it, and builds and sends a parameter
 * request frame. CreateTimestampedFile builds a file name from the date, time, sysNo and a latency
 * figure, creates the file empty, and keeps the full path in errorText. WriteLinkRecord reopens
 * that path with FileMode.Open, so the file must already exist and CreateTimestampedFile has to
 * run first. FillLinkParameters is independent of the file: it lays address, value and count into
 * Buffer2, appends a checksum, sends the frame and parses the reply.
 */
using System;
using System.IO;

namespace LinkProtocol
{
    internal partial class LinkSession : BlockTransfer.DateCodec
    {
        private const byte HwTypeSerial = 99;
        private const byte HwTypeNetwork = 100;
        private const byte HwTypeUsb = 101;
        private const byte ModeRead2 = 0;
        private const byte ModeWrite2 = 1;
        private const byte ModeAppend = 2;
        private const byte ModeCreate = 3;
        private const byte ModeTruncate = 4;
        private const byte StateIdle2 = 0;
        private const byte StateActive = 1;
        private const byte StateDone2 = 2;
        private const byte StepOne = 1;
        private const byte StepTwo = 2;
        private const byte StepThree = 3;
        private const byte StepFour = 4;
        private const byte StepFive = 5;
        private const byte StepSix = 6;
        private const byte StepSeven = 7;
        private const byte StepEight = 8;
        private const byte ErrorCodeSeven = 7;
        private const byte ErrorCodeEight = 8;
        private const byte ErrorCodeFourteen = 14;
        private const byte ErrorCodeFifteen = 15;
        private System.IO.BinaryWriter sessionState;
        private System.IO.FileStream sessionHandle;
        public System.Collections.SortedList SessionToken;
        private ixreRel.NetTypes.primary_cmd primaryCommand;
        private ixreRel.NetTypes.operation_base requestBody;
        private ushort blockIndex;
        private ixreRel.NetTypes.DATE_TYPE startDate;
        private ixreRel.NetTypes.DATE_TYPE endDate;
        private ushort fromDateCode;
        private ushort endDateCode;
        private bool hasPending;
        private bool isReady;
        private byte statusCode;
        private ushort lastOffset;
        private short errorOffset;
        private ushort channelIndex;
        private ushort currentBlockLen;
        private bool hasPending2;
        private int attemptIndex;
        private byte mode;
        private ushort checksum;
        private ushort lastChecksum;
        private byte[] pendingCommand;
        private ushort crcValue;
        private ushort baseOffset;
        private byte portIndex;
        private ushort baudRate;
        private ushort portTimeout;
        private byte parityMode;
        private byte dataBits;
        private byte stopBits;
        private byte SourceKind;
        private uint CardNumber;
        private ushort TotalMinutes;
        private byte deviceType;
        private byte IoType;
        private byte Flags;
        private ixreRel.NetTypes.DATE_TYPE RecordDate;
        private ushort recordNumber;
        private byte Category;
        private ushort FoodCode;
        private byte FoodCount;
        private byte Desert1;
        private byte Desert2;
        private byte Desert3;
        private byte Desert4;
        private byte Desert5;
        private byte Desert6;
        private byte Desert7;
        /// <summary>
        /// recordWriter and fileStream are replaced on every call below and closed before each
        /// method returns, so they hold no open handle between calls; errorText carries the current
        /// file path from CreateTimestampedFile to WriteLinkRecord.
        /// </summary>
        private System.IO.BinaryWriter recordWriter;
        private System.IO.BinaryWriter recordBuffer;
        private System.IO.FileStream fileStream;
        private string fileNamePrefix;
        private string errorText;

        /// <summary>
        /// Returns 0 on success, 1006 if the file at errorText cannot be opened, and 1007 if
        /// seeking or writing fails. Each failure after the open closes both the writer and the
        /// stream before returning.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private short WriteLinkRecord(UInt16 recordType, UInt16 offset, UInt16 count, byte kind)
        {
            short index;
            byte[] header;
            byte modeByte;
            UInt16 code;
            bool isHeader;

            header = new byte[16];
            modeByte = 0;
            code = 0;
            try
            {
                // FileMode.Open throws if the file is missing, and that case ends in the 1006
                // return.
                fileStream = new System.IO.FileStream(errorText, System.IO.FileMode.Open);
                recordWriter = new System.IO.BinaryWriter(fileStream);
            }
            catch
            {
                return 1006;
            }

            // A recordType of 1 leaves the stream at position 0, so the 16 header bytes overwrite
            // the start of the file before the payload follows. Any other type seeks to the end,
            // appends only the payload, and writes no header.
            isHeader = recordType == 1;
            if (!isHeader)
            {
                try
                {
                    // Seeking to Length from Begin places the write position just past the last
                    // byte, which makes the payload an append.
                    fileStream.Seek(fileStream.Length, System.IO.SeekOrigin.Begin);
                }
                catch
                {
                    recordWriter.Close();
                    fileStream.Close();
                    return 1007;
                }
            }

            // Bytes 3, 4, 12 and 13 are never assigned below, so they stay zero.
            for (index = 0; index < 16; index++)
            {
                header[index] = 0;
            }

            header[15] = kind;
            header[14] = StatusByte;
            // sysNo is stored little-endian in bytes 1 and 2. For example, sysNo 300 gives 44 and
            // 1.
            header[1] = (byte)(LinkParams.sysNo % 256);
            header[2] = (byte)(LinkParams.sysNo / 256);

            // Types 1 to 3 take modeByte from Retries and the others take it from ModeKind. Values
            // with no case (such as 0, 6, 12 or anything above 16) leave modeByte and code at 0.
            switch (LinkParams.hwType)
            {
                case 1:
                    {
                        modeByte = Retries;
                        code = 1100;
                        break;
                    }

                case 2:
                    {
                        modeByte = Retries;
                        code = Baud1200;
                        break;
                    }

                case 3:
                    {
                        modeByte = Retries;
                        code = 1400;
                        break;
                    }

                case 4:
                    {
                        modeByte = ModeKind;
                        code = 1410;
                        break;
                    }

                case 5:
                    {
                        modeByte = ModeKind;
                        code = 1500;
                        break;
                    }

                case 7:
                    {
                        modeByte = ModeKind;
                        code = 1510;
                        break;
                    }

                case 8:
                    {
                        modeByte = ModeKind;
                        code = 1600;
                        break;
                    }

                case 9:
                    {
                        modeByte = ModeKind;
                        code = 1650;
                        break;
                    }

                case 10:
                    {
                        modeByte = ModeKind;
                        code = 1520;
                        break;
                    }

                case 11:
                    {
                        modeByte = ModeKind;
                        code = 1700;
                        break;
                    }

                case 13:
                    {
                        modeByte = ModeKind;
                        code = 1610;
                        break;
                    }

                case 14:
                    {
                        modeByte = ModeKind;
                        code = 1660;
                        break;
                    }

                case 15:
                    {
                        modeByte = ModeKind;
                        code = 1710;
                        break;
                    }

                case 16:
                    {
                        modeByte = ModeKind;
                        code = 1851;
                        break;
                    }
            }

            // Byte 0 holds AckTimeoutTicks when kind is 101 and the hwType-derived modeByte
            // otherwise. Kind itself is also stored in byte 15.
            if (kind == 101)
            {
                header[0] = AckTimeoutTicks;
            }
            else
            {
                header[0] = modeByte;
            }

            // code is written little-endian. For example, 1400 gives 120 in byte 5 and 5 in byte
            // 6.
            header[5] = (byte)(code % 256);
            header[6] = (byte)(code / 256);

            if (LinkParams.sysId != 1)
            {
                header[7] = 51;
            }
            else
            {
                header[7] = 10;
            }

            // AverageLatency is spread low byte first over bytes 8 to 11. For example, 0x00012345
            // gives 0x45, 0x23, 0x01, 0x00.
            header[8] = (byte)(AverageLatency & 0xFF);
            header[9] = (byte)(AverageLatency >> 8 & 0xFF);
            header[10] = (byte)(AverageLatency >> 16 & 0xFF);
            header[11] = (byte)(AverageLatency >> 24 & 0xFF);

            if (isHeader)
            {
                for (index = 0; index < 16; index++)
                {
                    try
                    {
                        recordWriter.Write(header[index]);
                    }
                    catch
                    {
                        recordWriter.Close();
                        fileStream.Close();
                        return 1007;
                    }
                }
            }

            // Copies Buffer from offset through offset+count-1. A count of 0 writes nothing, and
            // for a header record the file is then left with only the 16 header bytes.
            for (index = 0; index < count; index++)
            {
                try
                {
                    recordWriter.Write(Buffer[index + offset]);
                }
                catch
                {
                    recordWriter.Close();
                    fileStream.Close();
                    return 1007;
                }
            }

            // The success path closes the writer and the stream here, so the file is released
            // before the next call reopens it.
            recordWriter.Close();
            fileStream.Close();
            return 0;
        }

        /// <summary>
        /// Returns 0 when the new file is created and 1005 when creation throws. FileMode.CreateNew
        /// throws if a file of that name already exists, so two calls within the same second with
        /// the same latency and suffix collide.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private short CreateTimestampedFile(string directory, string suffix)
        {
            byte hour, minute, second;
            DateTime now;
            short result;

            now = DateTime.Now;
            // The name is laid out as prefix, year(4) month(2) day(2), "_", sysNo(4), "_", hour(2)
            // minute(2) second(2), "_", latency(6), suffix, with each number passed through
            // PadNumber at the width shown.
            if (LinkParams.sysId == 1)
            {
                fileNamePrefix = "PW";
            }
            else
            {
                fileNamePrefix = "JT";
            }

            hour = (byte)now.Hour;
            minute = (byte)now.Minute;
            second = (byte)now.Second;
            fileNamePrefix = fileNamePrefix + PadNumber(now.Year, 4) + PadNumber(now.Month, 2) + PadNumber(now.Day, 2);
            fileNamePrefix = fileNamePrefix + "_" + PadNumber(LinkParams.sysNo, 4) + "_";
            fileNamePrefix = fileNamePrefix + PadNumber(hour, 2) + PadNumber(minute, 2) + PadNumber(second, 2) + "_";

            // MaxLatency is used unless it equals UInt32.MaxValue, in which case AverageLatency is
            // used instead. Either value is cast to int before padding.
            if (MaxLatency != UInt32.MaxValue)
            {
                fileNamePrefix = fileNamePrefix + PadNumber((int)MaxLatency, 6);
            }
            else
            {
                fileNamePrefix = fileNamePrefix + PadNumber((int)AverageLatency, 6);
            }

            fileNamePrefix = fileNamePrefix + suffix;
            // No separator is inserted between directory and name, so the directory must already
            // end with one for the file to land inside it.
            errorText = directory + fileNamePrefix;

            try
            {
                // The file is created empty and closed at once. This only reserves the name, and
                // WriteLinkRecord fills it later.
                fileStream = new System.IO.FileStream(errorText, System.IO.FileMode.CreateNew);
                recordWriter = new System.IO.BinaryWriter(fileStream);
                recordWriter.Close();
                fileStream.Close();
                result = 0;
            }
            catch
            {
                result = 1005;
            }

            return result;
        }

        /// <summary>
        /// count is passed by ref but is only read here. The method returns StatusCode as it stands
        /// after ParseResponseFrame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private short FillLinkParameters(byte command, UInt16 address, UInt32 value, ref UInt16 count)
        {
            short index;
            short length;
            UInt16 crc;

            index = 0;
            // With feature 460 enabled, no header is built and length stays 0, so index remains 0
            // and the fields below go to Buffer2[2..9].
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(460))
            {
                length = 0;
            }
            else
            {
                // index is passed by ref so BuildHeader2 decides where the 10-byte payload starts.
                // The low address byte is given to it here and is given again to
                // ParseResponseFrame below.
                length = 10;
                BuildHeader2(ref index, length, 7, (byte)(address % 256));
                // The first payload byte is 10. Command 38, or command 5 when clearPW is set, sets
                // bit 7. Command 4 ORs imageSrc into the upper bits, so for example imageSrc 2
                // turns 0x0A into 0x2A.
                Buffer2[index] = 10;

                if ((command == 5 && LinkParams.clearPW) || command == 38)
                {
                    Buffer2[index] |= 0x80;
                }

                if (command == 4)
                {
                    Buffer2[index] |= (byte)(LinkParams.imageSrc << 4);
                }

                Buffer2[index + 1] = command;
            }

            // The remaining payload layout is: address little-endian at +2 and +3, value as four
            // bytes low first at +4 to +7, and count little-endian at +8 and +9. For example,
            // address 513 gives 1 and 2.
            Buffer2[index + 2] = (byte)(address % 256);
            Buffer2[index + 3] = (byte)(address / 256);
            Buffer2[index + 4] = (byte)(value & 0xFF);
            Buffer2[index + 5] = (byte)((value >> 8) & 0xFF);
            Buffer2[index + 6] = (byte)((value >> 16) & 0xFF);
            Buffer2[index + 7] = (byte)((value >> 24) & 0xFF);
            Buffer2[index + 8] = (byte)(count % 256);
            Buffer2[index + 9] = (byte)(count / 256);

            // The checksum is stored right after the 10 payload bytes, at index+10.
            crc = ComputeChecksum2(length);
            WriteUInt16((short)(index + 10), crc);
            // The frame is sent first, and the reply is then parsed with up to maxRetry attempts,
            // matched against 7, the same command and the low address byte.
            SendPending();
            ParseResponseFrame(false, LinkParams.maxRetry, 7, command, (byte)(address % 256));
            return StatusCode;
        }
    }
}
