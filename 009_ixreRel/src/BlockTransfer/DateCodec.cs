using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using CipherCore;

namespace BlockTransfer
{
    partial class DateCodec
    {
        public Int16 DecodeHeader()
        {
            Int16 header = 0;
            Int16 length = 0;
            UInt16 checksum;

            BuildHeader2(ref header, length, 9, 1);
            checksum = ComputeChecksum2(length);
            WriteUInt16(header, checksum);
            SendPending();
            ParseResponseFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 9, 0, 1);

            if (StatusCode == 0)
            {
                byte[] buffer = (byte[])Buffer;

                CounterA2 = ReadUInt32At((byte)(BaseIndex + 19));
                CounterB = ReadUInt32At((byte)(BaseIndex + 23));
                CounterA = ReadUInt32At((byte)(BaseIndex + 31));
                CounterB2 = ReadUInt32At((byte)(BaseIndex + 35));
                BlockWordA = ReadUInt32At((byte)(BaseIndex + 39));
                BlockWordB = ReadUInt32At((byte)(BaseIndex + 43));
                BlockWordC = ReadUInt32At((byte)(BaseIndex + 47));
                BlockWordD = ReadUInt32At((byte)(BaseIndex + 51));
                BlockWordE = ReadUInt32At((byte)(BaseIndex + 55));
                ModeKind = buffer[(byte)(BaseIndex + 59)];
                CounterC = ReadUInt32At((byte)(BaseIndex + 60));
                kiANY4iejj = buffer[(byte)(BaseIndex + 64)];
                NbmYo4Hhit = ReadUInt32At((byte)(BaseIndex + 65));
                CounterD = ReadUInt32At((byte)(BaseIndex + 69));
                KeyWordC = ReadUInt32At((byte)(BaseIndex + 73));
                KeyWordD = ReadUInt32At((byte)(BaseIndex + 77));
                MinVersion = buffer[BaseIndex + 81];
                Level = buffer[BaseIndex + 82];

                if (MinVersion < 90 || (MinVersion == 90 && Level < 18))
                {
                    AverageLatency = 0;
                }
                else
                {
                    AverageLatency = ReadUInt32At((byte)(BaseIndex + 83));
                }

                LengthField = (UInt16)(buffer[BaseIndex + 87] + buffer[BaseIndex + 87 + 1] * 256);

                ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams = (ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams;

                if (linkParams.hwType == 8 || linkParams.hwType == 9 || linkParams.hwType == 13 ||
                    linkParams.hwType == 14 || linkParams.hwType == 15 || linkParams.hwType == 16)
                {
                    AckTimeoutTicks = buffer[(byte)(BaseIndex + 94)];
                    SessionStartTime = ReadUInt32At((byte)(BaseIndex + 95));
                    SessionEndTime = ReadUInt32At((byte)(BaseIndex + 99));
                    SessionDuration = ReadUInt32At((byte)(BaseIndex + 103));
                    InterframeGap = buffer[BaseIndex + 107];
                    ParityMode = buffer[BaseIndex + 108];
                }

                IsActive = !(MinVersion < 90 || (MinVersion == 90 && Level < 37));

                if (MinVersion >= 96 &&
                    (linkParams.hwType == 7 || linkParams.hwType == 10 || linkParams.hwType == 11))
                {
                    BytesPerSecond = ReadUInt32At((byte)(BaseIndex + 93));
                    ChecksumB = ReadUInt32At((byte)(BaseIndex + 97));
                }

                if (ModeKind == 14)
                {
                    ModeCode = 14;
                }
                else if (ModeKind == 15)
                {
                    ModeCode = 20;
                }
                else if (ModeKind == 16)
                {
                    ModeCode = 16;
                }
                else if (ModeKind == 32)
                {
                    ModeCode = 32;
                }
            }

            return StatusCode;
        }

        public void CopyStateFrom(ChannelSettings settings)
        {
            Lines.ChannelNumber = settings.ChannelNumber;

            for (byte index = 0; index < 16; index = (byte)(index + 1))
            {
                Lines.Data[index] = settings.Data[index];
            }

            Lines.Options = settings.Options;
        }

        public Int16 InvokeSafely(byte[] data, Int16 length)
        {
            try
            {
                SendRaw(connection, data, length);
            }
            catch (System.Exception ex)
            {
                LogError(ex.ToString());
            }

            return 0;
        }

        public void EncryptBlocks(ref byte[] data, byte blockCount, byte[] key)
        {
            byte[] block = new byte[8];
            byte[] previous = new byte[8];
            byte[] plain = new byte[8];

            CipherCore.BlockCipher cipher = new CipherCore.BlockCipher();
            this.SetCipherKey(cipher, key);
            PrepareCipher(cipher);

            for (byte blockIndex = 0; blockIndex < blockCount; blockIndex++)
            {
                for (byte index = 0; index < 8; index++)
                {
                    previous[index] = plain[index];
                }

                for (byte index = 0; index < 8; index++)
                {
                    plain[index] = data[blockIndex * 8 + index];
                    block[index] = plain[index];
                }

                cipher.EncryptBlock(ref block);

                for (byte index = 0; index < 8; index++)
                {
                    data[blockIndex * 8 + index] = block[index];
                }

                for (byte index = 0; index < 8; index++)
                {
                    data[blockIndex * 8 + index] = (byte)(data[blockIndex * 8 + index] ^ previous[index]);
                }
            }
        }

        public void ReadBlockInto(ref byte[] data, byte blockCount, byte[] key)
        {
            byte[] block = new byte[8];

            CipherCore.BlockCipher cipher = new CipherCore.BlockCipher();
            this.SetCipherKey(cipher, key);

            byte position = 0;
            for (byte blockIndex = 0; blockIndex < blockCount; blockIndex++)
            {
                for (byte index = 0; index < 8; index++)
                {
                    block[index] = data[position];
                    position++;
                }

                cipher.TransformBlock(ref block);

                for (byte index = 0; index < 8; index++)
                {
                    data[position - 8 + index] = block[index];
                }
            }
        }

        public void DecryptBlocks(ref byte[] data, byte blockCount, byte[] key)
        {
            byte[] block = new byte[8];
            byte[] previous = new byte[8];

            CipherCore.BlockCipher cipher = new CipherCore.BlockCipher();
            this.SetCipherKey(cipher, key);
            PrepareCipher(cipher);

            for (byte blockIndex = 0; blockIndex < blockCount; blockIndex++)
            {
                for (byte index = 0; index < 8; index++)
                {
                    block[index] = (byte)(data[blockIndex * 8 + index] ^ previous[index]);
                }

                cipher.DecryptBlock(ref block);

                for (byte index = 0; index < 8; index++)
                {
                    data[blockIndex * 8 + index] = block[index];
                    previous[index] = block[index];
                }
            }
        }
    }
}
