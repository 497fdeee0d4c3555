using System;
using System.IO;
using System.Threading;

namespace LinkFrameCodec
{
    internal class FrameWriter : App.Framing.FrameEncoder
    {
        public FrameWriter(byte channel) : base(channel)
        {
        }

        private const byte LongRecordSize = 8;
        private const byte ShortRecordSize = 4;

        private object reader;
        private object fileStream;
        private object dataBuffer;

        private short LoadRecords(string path, byte kind, byte recordSize, ref ushort length, ref ushort count)
        {
            uint id = 0;
            ushort value = 0;
            ushort maxCount;
            bool withValue;

            dataBuffer = new byte[40000];

            switch (kind)
            {
                case 1:
                    withValue = true;
                    maxCount = (ushort)(CheckHardwareType() ? 400 : 99);
                    break;

                case 2:
                    withValue = false;
                    maxCount = 8000;
                    break;

                default:
                    return 2001;
            }

            try
            {
                fileStream = new FileStream(path, FileMode.Open);
                reader = new StreamReader((Stream)fileStream);
            }
            catch
            {
                return 2003;
            }

            byte[] data = (byte[])dataBuffer;
            data[1] = 255;
            data[2] = 255;
            data[3] = 255;
            data[4] = 255;
            count = 0;

            while (true)
            {
                string line;

                try
                {
                    line = (string)ReadLineFrom(reader);

                    if (line == null)
                    {
                        break;
                    }

                    if (CharAt(line, 0) == ' ' || CharAt(line, 0) == '/')
                    {
                        continue;
                    }
                }
                catch
                {
                    break;
                }

                try
                {
                    id = ParseUInt32(SliceText(line, 0, 10));

                    if (withValue)
                    {
                        value = ParseUInt16(SliceText(line, 11, 4));
                    }
                }
                catch
                {
                    CloseReader(reader);
                    CloseStream(fileStream);
                    return 2004;
                }

                int offset = 4 + count * recordSize;
                data[offset + 1] = (byte)(id & 255u);
                data[offset + 2] = (byte)(id >> 8 & 255u);
                data[offset + 3] = (byte)(id >> 16 & 255u);
                data[offset + 4] = (byte)(id >> 24 & 255u);

                if (withValue)
                {
                    data[offset + 5] = (byte)(value % 256);
                    data[offset + 6] = (byte)(value / 256);
                    data[offset + 7] = 0;
                    data[offset + 8] = 0;
                }

                count++;

                if (count == maxCount)
                {
                    break;
                }
            }

            CloseReader(reader);
            CloseStream(fileStream);
            length = (ushort)(4 + count * recordSize);
            return 0;
        }

        private short SendDataBlock(byte kind, ushort blockNumber, uint address, ushort length, byte[] source, ushort sourceOffset)
        {
            short offset = 0;
            short bodyLength = (short)(10 + length);

            WriteHeader(ref offset, bodyLength, 5, (byte)(blockNumber % 256));

            byte[] output = (byte[])Buffer2;
            output[offset] = 10;
            output[offset + 1] = kind;
            output[offset + 2] = (byte)(blockNumber % 256);
            output[offset + 3] = (byte)(blockNumber / 256);
            output[offset + 4] = (byte)(address & 255u);
            output[offset + 5] = (byte)(address >> 8 & 255u);
            output[offset + 6] = (byte)(address >> 16 & 255u);
            output[offset + 7] = (byte)(address >> 24 & 255u);
            output[offset + 8] = (byte)(length % 256);
            output[offset + 9] = (byte)(length / 256);

            for (short i = 0; i < length; i++)
            {
                output[offset + 10 + i] = source[sourceOffset + i];
            }

            ushort checksum = ComputeChecksum2(bodyLength);
            WriteUInt16((short)(offset + bodyLength), checksum);
            ApplyLinkParams();
            TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 5, 0, (byte)(blockNumber % 256));
            return LinkState;
        }

        private short UploadMemoryImage(string path, byte kind, byte tag)
        {
            ushort length = 0;
            ushort count = 0;
            uint address;
            byte recordSize;
            byte headerTag;

            short result = ParseFrame();

            if (result != 0)
            {
                return result;
            }

            Pause(100);
            NegotiateBlockLength();

            switch (kind)
            {
                case 1:
                    address = WordValue1;
                    recordSize = LongRecordSize;
                    headerTag = 96;
                    break;

                case 2:
                    headerTag = tag;
                    address = WordAt31;
                    recordSize = ShortRecordSize;
                    break;

                default:
                    return 2001;
            }

            result = LoadRecords(path, kind, recordSize, ref length, ref count);

            if (result != 0)
            {
                return result;
            }

            if (length < 4 + recordSize)
            {
                return 1009;
            }

            ushort blockCount = (ushort)(length / ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen);
            ushort remainder = (ushort)(length % ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen);

            if (remainder > 0)
            {
                blockCount++;
            }

            uint blockAddress = address;
            ushort dataOffset = 1;
            ushort block = 1;

            while (block <= blockCount)
            {
                ushort blockLength = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen;

                if (block == blockCount && remainder > 0)
                {
                    blockLength = remainder;
                }

                result = SendDataBlock(kind, block, blockAddress, blockLength, (byte[])dataBuffer, dataOffset);

                if (result != 0)
                {
                    return result;
                }

                if (Channel2.Mode != 0)
                {
                    return 2006;
                }

                blockAddress += blockLength;
                dataOffset += blockLength;
                block++;
            }

            byte[] data = (byte[])dataBuffer;
            data[1] = headerTag;
            data[2] = recordSize;
            data[3] = (byte)(count % 256);
            data[4] = (byte)(count / 256);

            result = SendDataBlock(kind, block, address, 4, data, 1);

            if (result != 0)
            {
                return result;
            }

            if (ValidateLinkType())
            {
                Pause(50);
            }

            WriteHeader(0u, 5, 1, false, 0);
            return result;
        }

        private short SendRecordList(ushort count)
        {
            short offset = 0;
            short payloadLength = (short)(2 + count * 8);

            WriteBody(51, payloadLength, ref offset);

            byte[] output = (byte[])Buffer2;
            byte[] data = (byte[])dataBuffer;

            output[offset] = (byte)(count != 0 ? 96 : 0);
            output[offset + 1] = (byte)count;

            for (short i = 0; i < count; i++)
            {
                int target = offset + 2 + i * 8;
                int source = 4 + i * 8;

                output[target] = data[source + 1];
                output[target + 1] = data[source + 2];
                output[target + 2] = data[source + 3];
                output[target + 3] = data[source + 4];

                ushort value = (ushort)(data[source + 6] * 256 + data[source + 5]);
                byte thousands = (byte)(value / 1000);
                value = (ushort)(value % 1000);
                byte hundreds = (byte)(value / 100);
                value = (byte)(value % 100);
                byte tens = (byte)(value / 10);
                byte units = (byte)(value % 10);

                output[target + 4] = (byte)(thousands * 16 + hundreds);
                output[target + 5] = (byte)(tens * 16 + units);
                output[target + 6] = data[source + 7];
                output[target + 7] = data[source + 8];
            }

            ushort checksum = ComputeChecksum(payloadLength);
            offset += payloadLength;
            output[offset] = (byte)(checksum / 256);
            output[offset + 1] = (byte)(checksum % 256);
            output[offset + 2] = 255;
            output[offset + 3] = 255;

            ApplyLinkParams();
            TransmitFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 51, 0, 1);
            return LinkState;
        }

        private short SendRecordBlock(ref ushort recordIndex, byte tag, ushort blockNumber, ushort count, bool isLast)
        {
            short offset = 0;
            short payloadLength = (short)(4 + count * 4);

            WriteBody(14, payloadLength, ref offset);

            byte[] output = (byte[])Buffer2;
            byte[] data = (byte[])dataBuffer;

            output[offset] = tag;
            output[offset + 1] = (byte)(blockNumber == 1 ? 3 : 5);
            output[offset + 2] = (byte)(isLast ? 128 : 0);
            output[offset + 3] = (byte)count;

            for (short i = 0; i < count; i++)
            {
                int target = offset + 4 + i * 4;
                int source = 4 + recordIndex * ShortRecordSize;

                output[target] = data[source + 1];
                output[target + 1] = data[source + 2];
                output[target + 2] = data[source + 3];
                output[target + 3] = data[source + 4];
                recordIndex++;
            }

            ushort checksum = ComputeChecksum(payloadLength);
            offset += payloadLength;
            output[offset] = (byte)(checksum / 256);
            output[offset + 1] = (byte)(checksum % 256);
            output[offset + 2] = 255;
            output[offset + 3] = 255;

            ApplyLinkParams();
            TransmitFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 14, 0, 1);
            return LinkState;
        }

        private short SendEmptyRecordBlock(byte tag)
        {
            short offset = 0;
            short payloadLength = 4;

            WriteBody(14, payloadLength, ref offset);

            byte[] output = (byte[])Buffer2;
            output[offset] = tag;
            output[offset + 1] = 4;
            output[offset + 2] = 128;
            output[offset + 3] = 0;

            ushort checksum = ComputeChecksum(payloadLength);
            offset += payloadLength;
            output[offset] = (byte)(checksum / 256);
            output[offset + 1] = (byte)(checksum % 256);
            output[offset + 2] = 255;
            output[offset + 3] = 255;

            ApplyLinkParams();
            TransmitFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 14, 0, 1);
            return LinkState;
        }

        private short UploadRecordFrames(string path, byte kind, byte tag)
        {
            short result = 0;
            ushort length = 0;
            ushort count = 0;
            bool isLast = false;
            byte recordSize;

            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 6)
            {
                if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen > 930)
                {
                    ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen = 930;
                }
            }
            else if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen > 1000)
            {
                ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen = 1000;
            }

            switch (kind)
            {
                case 1:
                    recordSize = LongRecordSize;
                    break;

                case 2:
                    recordSize = ShortRecordSize;
                    break;

                default:
                    return 2001;
            }

            result = LoadRecords(path, kind, recordSize, ref length, ref count);

            if (result != 0)
            {
                return result;
            }

            if (length < 4 + recordSize)
            {
                return 1009;
            }

            if (kind == 1)
            {
                return SendRecordList(count);
            }

            if (count == 0)
            {
                return SendEmptyRecordBlock(tag);
            }

            ushort perBlock = (ushort)(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen / 4);
            ushort blockCount = (ushort)(count / perBlock);
            ushort remainder = (ushort)(count % perBlock);

            if (remainder > 0)
            {
                blockCount++;
            }

            ushort recordIndex = 0;

            for (ushort block = 1; block <= blockCount; block++)
            {
                ushort blockSize = perBlock;

                if (block == blockCount)
                {
                    if (remainder > 0)
                    {
                        blockSize = remainder;
                    }

                    isLast = true;
                }

                result = SendRecordBlock(ref recordIndex, tag, block, blockSize, isLast);

                if (result != 0)
                {
                    return result;
                }
            }

            return result;
        }

        public short SendRecordIds(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParameters, string path, byte kind, byte tag)
        {
            short result;

            LinkParams = linkParameters;

            if (!OpenPort())
            {
                return 2017;
            }

            if (!ConfigureSerial(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false))
            {
                ShutdownPort();
                return 1003;
            }

            if (!IsChannelActive(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true))
            {
                return 1003;
            }

            if (CheckHardwareType())
            {
                result = UploadMemoryImage(path, kind, tag);
            }
            else
            {
                result = UploadRecordFrames(path, kind, tag);
            }

            ShutdownPort();
            return result;
        }

        private short QueryStatus(byte kind)
        {
            short offset = 0;

            if (CheckHardwareType())
            {
                short payloadLength = 1;

                WriteHeader(ref offset, payloadLength, 4, 1);
                ((byte[])Buffer2)[offset] = kind;

                ushort checksum = ComputeChecksum2(payloadLength);
                WriteUInt16((short)(offset + payloadLength), checksum);
                ApplyLinkParams();
                TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 4, 0, 1);
                return LinkState;
            }

            switch (kind)
            {
                case 1:
                    return SendRecordList(0);

                case 2:
                    return SendEmptyRecordBlock(0);

                default:
                    return 2053;
            }
        }

        public short ClearRecordIds(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParameters, byte kind)
        {
            LinkParams = linkParameters;

            if (!OpenPort())
            {
                return 2017;
            }

            if (!ConfigureSerial(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false))
            {
                ShutdownPort();
                return 1003;
            }

            if (!IsChannelActive(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true))
            {
                return 1003;
            }

            short result = QueryStatus(kind);
            ShutdownPort();
            return result;
        }

        internal static object ReadLineFrom(object textReader)
        {
            return ((TextReader)textReader).ReadLine();
        }

        internal static char CharAt(object text, int index)
        {
            return ((string)text)[index];
        }

        internal static object SliceText(object text, int start, int length)
        {
            return ((string)text).Substring(start, length);
        }

        internal static uint ParseUInt32(object text)
        {
            return Convert.ToUInt32((string)text);
        }

        internal static ushort ParseUInt16(object text)
        {
            return Convert.ToUInt16((string)text);
        }

        internal static void CloseReader(object textReader)
        {
            ((TextReader)textReader).Close();
        }

        internal static void CloseStream(object stream)
        {
            ((Stream)stream).Close();
        }

        internal static void Pause(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }
    }
}
