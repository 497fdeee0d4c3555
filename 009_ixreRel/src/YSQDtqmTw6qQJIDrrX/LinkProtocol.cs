namespace YSQDtqmTw6qQJIDrrX {
    using System;
    using System.Runtime.CompilerServices;

    internal partial class LinkProtocol {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short DecodeFrame() {
            byte[] buffer;
            bool extended;
            if (!FeatureFlags.FeatureFlags.IsEnabled(4)) {
                short frame = 0;
                short length = 0;
                BuildFrame(ref frame, length, 9, 1);
                ushort checksum = ComputeChecksum(length);
                WriteUInt16(frame, checksum);
                RunLinkLoop();
                WriteRegister(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 9, 0, 1);
                if (ambmA0faZ3 != 0) {
                    return ambmA0faZ3;
                }
                buffer = (byte[])Buffer;
                Checksum = ReadUInt32BigEndian((byte)(BaseOffset + 19));
                SentCount = ReadUInt32BigEndian((byte)(BaseOffset + 23));
                ChannelMask = ReadUInt32BigEndian((byte)(BaseOffset + 31));
                DeviceId = ReadUInt32BigEndian((byte)(BaseOffset + 35));
                Accumulator = ReadUInt32BigEndian((byte)(BaseOffset + 39));
                Heartbeat = ReadUInt32BigEndian((byte)(BaseOffset + 43));
                Deadband = ReadUInt32BigEndian((byte)(BaseOffset + 47));
                Limit = ReadUInt32BigEndian((byte)(BaseOffset + 51));
                Revision = ReadUInt32BigEndian((byte)(BaseOffset + 55));
                Category = buffer[(byte)(BaseOffset + 59)];
                Baseline = ReadUInt32BigEndian((byte)(BaseOffset + 60));
                Offset = buffer[(byte)(BaseOffset + 64)];
                ErrorCount = ReadUInt32BigEndian((byte)(BaseOffset + 65));
                Interval = ReadUInt32BigEndian((byte)(BaseOffset + 69));
                Bitrate = ReadUInt32BigEndian((byte)(BaseOffset + 73));
                StartTime = ReadUInt32BigEndian((byte)(BaseOffset + 77));
                DeviceAddress = buffer[BaseOffset + 81];
                A6SmSEQ8BQ = buffer[BaseOffset + 82];
                if (DeviceAddress < 90 || (DeviceAddress == 90 && A6SmSEQ8BQ < 18)) {
                    Frequency = 0u;
                } else {
                    Frequency = ReadUInt32BigEndian((byte)(BaseOffset + 83));
                }
                FrameLength = (ushort)(buffer[BaseOffset + 87] + buffer[BaseOffset + 87 + 1] * 256);
                var hwType = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType;
                extended = hwType == 8 || hwType == 9 || hwType == 13 || hwType == 14;
            } else {
                buffer = (byte[])Buffer;
                var hwType = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType;
                extended = hwType == 13 || hwType == 14;
            }
            if (extended) {
                Flags = buffer[(byte)(BaseOffset + 94)];
                Energy = ReadUInt32BigEndian((byte)(BaseOffset + 95));
                Nonce = ReadUInt32BigEndian((byte)(BaseOffset + 99));
                ApparentEnergy = ReadUInt32BigEndian((byte)(BaseOffset + 103));
                PowerFactor = buffer[BaseOffset + 107];
                Footer = buffer[BaseOffset + 108];
            }
            IsAcknowledged = !(DeviceAddress < 90 || (DeviceAddress == 90 && A6SmSEQ8BQ < 37));
            if (DeviceAddress >= 96) {
                var hwType = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType;
                if (hwType == 7 || hwType == 10 || hwType == 11) {
                    Gain = ReadUInt32BigEndian((byte)(BaseOffset + 93));
                    Checkpoint = ReadUInt32BigEndian((byte)(BaseOffset + 97));
                }
            }
            switch (Category) {
            case 14:
                ErrorCode = 14;
                break;
            case 15:
                ErrorCode = 20;
                break;
            case 16:
                ErrorCode = 16;
                break;
            case 32:
                ErrorCode = 32;
                break;
            }
            return ambmA0faZ3;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyFrom(LinkProtocol.FrameHeader header) {
            for (byte i = 0; i < 16; i++) {
                Context.Data[i] = header.Data[i];
            }
            Context.Code = header.Code;
            Context.Status = header.Status;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short SafeSend(byte[] d, short m) {
            try {
                SendData(pendingResource, d, m);
            } catch (System.Exception o) {
                ReportError(o.ToString());
            }
            return 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DecryptBlocks(ref byte[] data, byte count, byte[] key) {
            if (!FeatureFlags.FeatureFlags.IsEnabled(8)) {
                return;
            }
            byte[] block = new byte[8];
            byte[] previous = new byte[8];
            byte[] current = new byte[8];
            RVb9mCF79apCvx64mO.BlockCipher cipher = new RVb9mCF79apCvx64mO.BlockCipher();
            SetCipherKey(cipher, key);
            InitializeCipher(cipher);
            for (int i = 0; i < 8; i++) {
                current[i] = 0;
            }
            for (int n = 0; n < count; n++) {
                for (int i = 0; i < 8; i++) {
                    previous[i] = current[i];
                }
                for (int i = 0; i < 8; i++) {
                    current[i] = data[n * 8 + i];
                    block[i] = current[i];
                }
                cipher.Decrypt(ref block);
                for (int i = 0; i < 8; i++) {
                    data[n * 8 + i] = block[i];
                }
                for (int i = 0; i < 8; i++) {
                    data[n * 8 + i] = (byte)(data[n * 8 + i] ^ previous[i]);
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EncryptBlocks(ref byte[] data, byte count, byte[] key) {
            if (FeatureFlags.FeatureFlags.IsEnabled(12)) {
                return;
            }
            byte[] block = new byte[8];
            byte[] previous = new byte[8];
            RVb9mCF79apCvx64mO.BlockCipher cipher = new RVb9mCF79apCvx64mO.BlockCipher();
            SetCipherKey(cipher, key);
            InitializeCipher(cipher);
            for (int n = 0; n < count; n++) {
                for (int i = 0; i < 8; i++) {
                    block[i] = (byte)(data[n * 8 + i] ^ previous[i]);
                }
                cipher.Encrypt(ref block);
                for (int i = 0; i < 8; i++) {
                    data[n * 8 + i] = block[i];
                    previous[i] = block[i];
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProcessStream(ref byte[] data, byte count, byte[] key) {
            if (!FeatureFlags.FeatureFlags.IsEnabled(16)) {
                return;
            }
            byte[] block = new byte[8];
            RVb9mCF79apCvx64mO.BlockCipher cipher = new RVb9mCF79apCvx64mO.BlockCipher();
            SetCipherKey(cipher, key);
            int position = 0;
            for (int n = 0; n < count; n++) {
                for (int i = 0; i < 8; i++) {
                    block[i] = data[position++];
                }
                cipher.TransformBlock(ref block);
                for (int i = 0; i < 8; i++) {
                    data[position - 8 + i] = block[i];
                }
            }
        }
    }
}
