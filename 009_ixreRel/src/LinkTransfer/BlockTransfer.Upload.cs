using System.IO;
using System.Runtime.CompilerServices;
using App.Framing;
using static ixreRel.NetTypes;

namespace LinkTransfer
{
    internal partial class BlockTransfer : FrameEncoder
    {
        /// <summary>
        /// 按块发送文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ExecuteTransfer(LINK_PARAMS_TYPE parameters, string fileName, byte command, string target,
            string field1, string field2, string field3, ref uint recordCount, bool applyParams)
        {
            short result = 0;
            uint fileLength = 0u;
            byte[] buffer = new byte[2000];
            ushort bufferLength = 0;
            uint maxLength = 0u;
            ushort lastTimeout = 1000;
            bool isLast = false;
            bool extendedBlock = false;

            if (applyParams)
            {
                LinkParams = parameters;
                result = ValidateRequest();
                if (result != 0)
                {
                    return result;
                }
            }

            recordCount = 0u;
            ushort recordSize = 1;

            switch (command)
            {
                case 23:
                    maxLength = 1000000u;
                    result = ReadFile(fileName, ref buffer, false, ref fileLength, ref bufferLength);
                    if (result == 0 && buffer[0] != 97)
                    {
                        ShutdownPort();
                        CloseStream(outputStream);
                        CloseReader(binaryReader);
                        return 2024;
                    }
                    break;
                case 24:
                    maxLength = 1000000u;
                    result = OpenWithSizeCheck(fileName, false, ref fileLength);
                    break;
                case 28:
                    maxLength = 100000u;
                    result = ReadResumeFileLength(fileName, false, ref fileLength);
                    break;
                case 20:
                    maxLength = 100000u;
                    result = ReadFileLengthRetry(fileName, false, ref fileLength);
                    break;
                case 54:
                case 55:
                    maxLength = 14000u;
                    result = ReadFileLengthRetry(fileName, false, ref fileLength);
                    break;
                case 19:
                    maxLength = 100000u;
                    result = ReadFileLengthRetry(fileName, false, ref fileLength);
                    break;
                case 10:
                    lastTimeout = 5000;
                    if (LinkParams.hwType == 11)
                        maxLength = 512000u;
                    else
                        maxLength = 3000000u;
                    result = ReadFileLengthRetry(fileName, false, ref fileLength);
                    break;
                case 12:
                    lastTimeout = 5000;
                    maxLength = 1000000u;
                    result = ReadFileLengthRetry(fileName, false, ref fileLength);
                    break;
                case 15:
                    lastTimeout = 5000;
                    maxLength = 10000000u;
                    result = ReadFileLengthRetry(fileName, false, ref fileLength);
                    break;
                case 56:
                    lastTimeout = 5000;
                    maxLength = 800000u;
                    result = ReadFileLengthRetry(fileName, false, ref fileLength);
                    break;
                case 53:
                    lastTimeout = 5000;
                    maxLength = 100000u;
                    result = ReadFileLengthRetry(fileName, false, ref fileLength);
                    break;
                case 13:
                    lastTimeout = 5000;
                    maxLength = 10000000u;
                    result = ReadFileLengthRetry(fileName, false, ref fileLength);
                    break;
                case 14:
                    lastTimeout = 5000;
                    if (LinkParams.hwType == 11 || LinkParams.hwType == 12)
                        maxLength = 800000u;
                    else
                        maxLength = 10000000u;
                    result = ReadFileLengthRetry(fileName, false, ref fileLength);
                    break;
                case 29:
                    maxLength = 1000u;
                    recordSize = 23;
                    result = ReadFileLength(fileName, false, ref fileLength);
                    break;
                case 32:
                case 33:
                    maxLength = 1000u;
                    result = ReadFileLength(fileName, false, ref fileLength);
                    break;
                case 30:
                    maxLength = 3000000u;
                    recordSize = GetRecordMarker();
                    result = ReadFileLength(fileName, false, ref fileLength);
                    if (result == 0 && LinkParams.hwType == 11)
                    {
                        extendedBlock = true;
                    }
                    break;
                case 50:
                    maxLength = 100000u;
                    recordSize = 66;
                    result = ReadFileLength(fileName, false, ref fileLength);
                    break;
                case 42:
                    maxLength = 1000u;
                    recordSize = 38;
                    result = ReadFileLength(fileName, false, ref fileLength);
                    break;
                case 40:
                    maxLength = 1000000u;
                    recordSize = 50;
                    result = ReadFileLength(fileName, false, ref fileLength);
                    break;
                case 41:
                    maxLength = 1000000u;
                    recordSize = 9;
                    result = ReadFileLength(fileName, false, ref fileLength);
                    break;
                case 39:
                    maxLength = 100000u;
                    recordSize = 9;
                    result = ReadFileLength(fileName, false, ref fileLength);
                    break;
                case 62:
                    maxLength = 100000u;
                    recordSize = 25;
                    result = ReadFileLength(fileName, false, ref fileLength);
                    break;
                case 44:
                    maxLength = 10000u;
                    result = ReadFileLength(fileName, false, ref fileLength);
                    break;
                case 60:
                    maxLength = 2000u;
                    result = ReadFileLength(fileName, false, ref fileLength);
                    break;
                case 61:
                    maxLength = 40000u;
                    result = ReadFileLength(fileName, false, ref fileLength);
                    break;
                default:
                    ShutdownPort();
                    return 2001;
            }

            if (result != 0)
            {
                ShutdownPort();
                return result;
            }

            FilePath = fileName;
            fileLength = (uint)GetStreamLength(outputStream);
            uint totalLength = fileLength;
            LinkParams.resumeF = false;

            if (fileLength > maxLength)
            {
                ShutdownPort();
                CloseStream(outputStream);
                CloseReader(binaryReader);
                return 2020;
            }

            result = WriteHeader(command, true, field1, field2, field3);
            if (result != 0)
            {
                result = ReadChannelStatus();
                ShutdownPort();
                CloseStream(outputStream);
                CloseReader(binaryReader);
                return result;
            }

            uint position = 0u;
            uint sentBytes = 0u;

            // 续传
            if (LinkParams.resumeF && Mask != 0u)
            {
                RecordCounter = 0u;
                for (uint i = 0u; i < Mask; i++)
                {
                    RecordCounter += ReadRecordValue(binaryReader);
                }

                if (RecordCounter != Stamp || Mask > fileLength)
                {
                    SeekStream(outputStream, 0L, SeekOrigin.Begin);
                }
                else
                {
                    fileLength -= Mask;
                    position = Mask;
                    sentBytes = Mask;
                }
            }

            if (command == 28 && LinkParams.resumeF && fileLength == 0u)
            {
                ShutdownPort();
                CloseStream(outputStream);
                CloseReader(binaryReader);
                return 2055;
            }

            if (LinkParams.chType == 10 && LinkParams.blkLen > 960)
            {
                LinkParams.blkLen = 960;
            }

            if (ValidateLinkType())
            {
                if (LinkParams.blkLen > 1400)
                    LinkParams.blkLen = 1400;
            }
            else
            {
                if (LinkParams.blkLen > 1800)
                    LinkParams.blkLen = 1800;
            }

            LinkParams.blkLen = (ushort)(LinkParams.blkLen / recordSize * recordSize);
            byte marker = GetRecordMarker();

            if (LinkParams.hwType == 11 || LinkParams.hwType == 12)
            {
                LinkParams.blkLen = 512;
                if (LinkParams.hwType == 11 && extendedBlock)
                {
                    LinkParams.blkLen = 498 + 16;
                }
            }
            else if (command == 30)
            {
                if (LinkParams.chType != 10)
                    LinkParams.blkLen = (ushort)(1400 / marker * marker);
                else
                    LinkParams.blkLen = (ushort)(512 / marker * marker);
                LinkParams.blkLen += 16;
            }

            ushort blockIndex = 1;
            bool hasData = fileLength != 0u;
            bool isFirst = true;

            while (hasData)
            {
                bool trimmed = (LinkParams.hwType == 11 && command != 30) || LinkParams.hwType == 12;
                ushort chunkLength;

                if (totalLength - position < LinkParams.blkLen)
                {
                    chunkLength = (ushort)(totalLength - position);
                    if (trimmed && chunkLength >= 8)
                    {
                        chunkLength -= 8;
                    }
                    isLast = true;
                }
                else
                {
                    chunkLength = LinkParams.blkLen;
                }

                if (trimmed && isFirst)
                {
                    chunkLength += 8;
                }

                buffer = (byte[])ReadBytes(binaryReader, chunkLength);

                if (isLast)
                {
                    LinkParams.timeout = lastTimeout;
                }

                result = WritePayload(25, blockIndex, position, chunkLength, buffer);
                if (result == 0 && Channel2.Mode != 0)
                {
                    result = ReadChannelStatus();
                }

                if (command == 30 && blockIndex == 1)
                {
                    LinkParams.blkLen -= 16;
                }

                if (result == 0)
                {
                    sentBytes += chunkLength;
                    if (command != 30 && (LinkParams.hwType == 11 || LinkParams.hwType == 12) && isFirst)
                    {
                        chunkLength -= 8;
                    }
                    position += chunkLength;
                    blockIndex++;
                }

                if (result != 0 || position >= totalLength || isLast)
                {
                    break;
                }

                isFirst = false;
            }

            if (result != 1001)
            {
                SleepThread(100);
                ushort savedTimeout = LinkParams.timeout;
                if (LinkParams.hwType != 11 && LinkParams.hwType != 12)
                {
                    LinkParams.timeout = 2000;
                }

                WriteHeader(position, 5, 25, true, command);
                LinkParams.timeout = savedTimeout;

                if (LinkParams.hwType != 11 && LinkParams.hwType != 12)
                {
                    if (LinkState == 1001)
                    {
                        result = 1001;
                    }
                    else
                    {
                        if (result == 0)
                            result = Channel2.Mode;
                        WriteTrailer(5, 25, true, command);
                    }
                }
            }

            if (command != 28)
            {
                SleepThread(1000);
            }

            ShutdownPort();
            CloseStream(outputStream);
            CloseReader(binaryReader);
            recordCount = sentBytes / recordSize;
            return result;
        }
    }
}
