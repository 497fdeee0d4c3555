/*
 * Builds and checks link frames in a shared buffer and talks to a channel for the link driver.
 * EncodeFrame calls FillFrameHeader to pick BufferOffset and a pad byte. It then writes a padded
 * preamble, a 221 marker, a 25-byte header and the frame-length fields, and records where the data
 * goes. ComputeChecksum2 sums the same header-plus-data span starting at BufferOffset, so it must
 * run after EncodeFrame has set that offset. GetStatusCode opens, configures and checks the port
 * in order. VerifyResponse uses ReadResult, which reports failure through ErrorCode rather than
 * its return value.
 */
namespace LinkProtocol
{
    using System.Runtime.CompilerServices;

    internal partial class LinkDriver
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsHwTypeAllowed()
        {
            ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams = (ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams;
            // True only for hardware types 8, 9, 13 and 14.
            return linkParams.hwType == 8
                || linkParams.hwType == 9
                || linkParams.hwType == 13
                || linkParams.hwType == 14;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FillFrameHeader(ref byte fill)
        {
            // When flag 40 is on, BufferOffset and fill are left as they were, so EncodeFrame pads
            // with its initial zero.
            if (FeatureFlags.FeatureFlags.IsEnabled(40))
            {
                return;
            }

            // BufferOffset is the header start and also the preamble length: 20 for special
            // hardware, 220 for channel type 6, otherwise 100.
            if (IsSpecialHardware())
            {
                BufferOffset = 20;
            }
            else if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 6)
            {
                BufferOffset = 220;
            }
            else
            {
                BufferOffset = 100;
            }

            // Pads with 238 unless the channel check passes or the channel type is 5, in which
            // case the low byte of sysNo is used.
            if (!CheckChannelType() && ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType != 5)
            {
                fill = 238;
            }
            else
            {
                fill = (byte)((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ushort ComputeChecksum2(short dataLength)
        {
            short index;
            short count;
            ushort sum;

            sum = 0;
            // Covers the 25 header bytes plus the data, but not the 221 marker at BufferOffset-1
            // or the 4 trailing bytes counted in the frame length.
            count = (short)(25 + dataLength);
            for (index = 0; index < count; index = (short)(index + 1))
            {
                // The ushort cast makes the sum wrap modulo 65536.
                sum = (ushort)(sum + ((byte[])Buffer2)[BufferOffset + index]);
            }
            Checksum2 = sum;
            return sum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EncodeFrame(ushort command, short dataLength, ref short dataStart)
        {
            short index;
            short frameLength;
            byte fill;
            byte[] buffer;
            ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams;

            // With flag 44 off nothing is written, and dataStart and Cursor keep their old values.
            if (!FeatureFlags.FeatureFlags.IsEnabled(44))
            {
                return;
            }

            fill = 0;
            // The frame length counts the header, the data and 4 trailing bytes; for example,
            // dataLength 10 gives 39, written as high byte 0 and low byte 39.
            frameLength = (short)(25 + dataLength + 4);
            FillFrameHeader(ref fill);

            buffer = (byte[])Buffer2;
            linkParams = (ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams;

            // Every byte before the marker gets the pad value: 99 bytes when BufferOffset is 100.
            for (index = 0; index < BufferOffset - 1; index = (short)(index + 1))
            {
                buffer[index] = fill;
            }
            buffer[BufferOffset - 1] = 221;
            buffer[BufferOffset] = (byte)linkParams.sysNo;
            buffer[BufferOffset + 1] = (byte)command;
            buffer[BufferOffset + 2] = (byte)(frameLength / 256);
            buffer[BufferOffset + 3] = (byte)(frameLength % 256);

            // Zeroes header bytes +4 to +24; some of them are then set below.
            for (index = 0; index < 21; index = (short)(index + 1))
            {
                buffer[BufferOffset + 4 + index] = 0;
            }
            buffer[BufferOffset + 16] = 0;
            buffer[BufferOffset + 17] = 0;
            buffer[BufferOffset + 18] = 0;
            buffer[BufferOffset + 19] = 96;
            buffer[BufferOffset + 20] = 0;

            // Byte +20 is a status byte: one bit is set per channel type, and types not listed
            // leave it 0.
            switch (linkParams.chType)
            {
                case 1:
                    buffer[BufferOffset + 20] = (byte)(buffer[BufferOffset + 20] + 4);
                    break;

                case 2:
                    buffer[BufferOffset + 20] = (byte)(buffer[BufferOffset + 20] + 2);
                    break;

                case 3:
                    buffer[BufferOffset + 20] = (byte)(buffer[BufferOffset + 20] + 1);
                    break;

                case 4:
                    buffer[BufferOffset + 20] = (byte)(buffer[BufferOffset + 20] + 8);
                    break;

                case 5:
                    buffer[BufferOffset + 20] = (byte)(buffer[BufferOffset + 20] + 16);
                    break;

                case 6:
                    buffer[BufferOffset + 20] = (byte)(buffer[BufferOffset + 20] + 32);
                    break;

                case 8:
                    buffer[BufferOffset + 20] = (byte)(buffer[BufferOffset + 20] + 2);
                    break;

                case 11:
                    buffer[BufferOffset + 20] = (byte)(buffer[BufferOffset + 20] + 32);
                    break;
            }

            // viaF adds the top bit; for example, channel type 5 with viaF 1 gives 16+128=144.
            if (linkParams.viaF == 1)
            {
                buffer[BufferOffset + 20] = (byte)(buffer[BufferOffset + 20] + 128);
            }
            // StatusByte is taken only after the viaF bit has been added.
            StatusByte = buffer[BufferOffset + 20];

            switch (linkParams.sysId)
            {
                case 1:
                    buffer[BufferOffset + 21] = 10;
                    break;

                case 2:
                    buffer[BufferOffset + 21] = 51;
                    break;

                default:
                    buffer[BufferOffset + 21] = 0;
                    break;
            }

            // sysNo 0 overrides whatever the sysId switch chose.
            if (linkParams.sysNo == 0)
            {
                buffer[BufferOffset + 21] = 255;
            }
            buffer[BufferOffset + 22] = 0;
            buffer[BufferOffset + 23] = 0;
            if (linkParams.viaF == 1)
            {
                buffer[BufferOffset + 22] = linkParams.hwType;
            }

            // With BufferOffset 100 and dataLength 10, the data starts at 125 and Cursor ends at
            // 139, just past the 4 trailing bytes.
            dataStart = (short)(BufferOffset + 25);
            Cursor = (short)(BufferOffset + 25 + dataLength + 4);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short GetStatusCode()
        {
            // Each step runs only if the one before succeeded: 2017 means the open failed, 1003
            // means configure or the access check failed (after a probe), and 0 means success.
            if (!OpenPort())
            {
                return 2017;
            }

            if (!ConfigurePort((ushort)((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false))
            {
                ProbePort();
                return 1003;
            }

            if (CheckChannelAccess((ushort)((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true))
            {
                return 0;
            }

            ProbePort();
            return 1003;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckChannelAccess(ushort sysNo, bool check)
        {
            bool denied;

            // ErrorCode is cleared whatever the result.
            ErrorCode = 0;
            denied = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 2
                && ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 1;
            return !denied;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteValue(int value)
        {
            WriteToChannel(Channel, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte ReadResult()
        {
            byte result;
            try
            {
                // The channel value is truncated to a byte.
                result = (byte) ReadFromChannel(Channel);
                ErrorCode = 0;
            }
            catch
            {
                // 255 is also a possible data byte, so callers must check ErrorCode rather than
                // the returned value.
                ErrorCode = 1001;
                result = 255;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool VerifyResponse(ushort timeout, byte expected)
        {
            byte received;
            byte matches;
            ushort attempts;

            // Flag 48 makes verification fail at once with 1002.
            if (FeatureFlags.FeatureFlags.IsEnabled(48))
            {
                ErrorCode = 1002;
                return false;
            }

            matches = 0;
            attempts = 0;
            ErrorCode = 1001;
            SetReadTimeout(Channel, timeout);

            while (true)
            {
                received = ReadResult();
                if (ErrorCode == 1001)
                {
                    return false;
                }

                // Needs six equal bytes in a row; any other byte resets the run.
                if (received == expected)
                {
                    matches++;
                }
                else
                {
                    matches = 0;
                }

                if (matches >= 6)
                {
                    break;
                }

                attempts++;
                // Each read that does not complete the run counts, so the search gives up with
                // 1002 after 501 such reads.
                if (attempts > 500)
                {
                    ErrorCode = 1002;
                    return false;
                }
            }

            // After the sync run, the timeout drops to 100 and bytes are skipped until the 221
            // marker that EncodeFrame also writes before a header. Only that marker or a read
            // error ends this loop.
            SetReadTimeout(Channel, 100);
            while (true)
            {
                received = ReadResult();
                if (ErrorCode == 1001)
                {
                    return false;
                }
                if (received == 221)
                {
                    break;
                }
            }

            ErrorCode = 0;
            return true;
        }
    }
}
