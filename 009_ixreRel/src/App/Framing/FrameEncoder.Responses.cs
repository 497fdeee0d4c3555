/*
 * Builds fixed-size command frames in Buffer2, adds a checksum and sends them through
 * TransmitFrame. For two of the requests it also reads the reply back out of Buffer. Each sender
 * works in the same order: place the header (through the WriteHeader overload or BuildHeader),
 * fill the payload from the offset that comes back, checksum it with ComputeChecksum2, write the
 * checksum after the payload, call ApplyLinkParams, then transmit. Multi-byte values are written
 * least significant byte first, and replies are read from FrameOffset plus 15. Each public method
 * except PadNumber is gated by a numbered feature flag; PadNumber is a separate zero-padding
 * helper.
 */
using System;
using System.Runtime.CompilerServices;

namespace App.Framing
{
    internal partial class FrameEncoder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteHeader(uint value, ushort command, byte code, bool buildHeader, byte extra)
        {
            // When feature 152 is present this send is turned off. WriteTrailer and WriteBody work
            // the other way and return when their flag is absent.
            if (global::FeatureFlags.FeatureFlags.HasFeature(152))
            {
                return;
            }
            short offset = 0;
            short length = 10;
            // buildHeader picks the header routine. Either way, offset comes back by reference and
            // is where the ten payload bytes are written from.
            if (!buildHeader)
            {
                WriteHeader(ref offset, length, command, 1);
            }
            else
            {
                BuildHeader(ref offset, length, command, 1);
            }
            byte[] buffer = (byte[])Buffer2;
            buffer[offset] = 10;
            // Bit 7 of the first payload byte is set only for codes 5 and 38, and only when
            // clearPW is on in the link parameters, so the base value 10 becomes 138.
            if ((code == 5 || code == 38) && ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).clearPW)
            {
                buffer[offset] |= 128;
            }
            buffer[offset + 1] = 3;
            buffer[offset + 2] = code;
            buffer[offset + 3] = extra;
            // value is stored least significant byte first: 0x12345678 becomes 78 56 34 12 in
            // bytes 4 to 7.
            buffer[offset + 4] = (byte)(value & 255u);
            buffer[offset + 5] = (byte)(value >> 8 & 255u);
            buffer[offset + 6] = (byte)(value >> 16 & 255u);
            buffer[offset + 7] = (byte)(value >> 24 & 255u);
            buffer[offset + 8] = 0;
            buffer[offset + 9] = 0;
            // The checksum is computed only after all ten bytes are filled, then stored right
            // after them at offset plus 10.
            ushort checksum = ComputeChecksum2(length);
            WriteUInt16((short)(offset + 10), checksum);
            ApplyLinkParams();
            TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, command, code, 1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteTrailer(ushort command, byte code, bool buildHeader, byte extra)
        {
            // This send runs only when feature 156 is present.
            if (!global::FeatureFlags.FeatureFlags.HasFeature(156))
            {
                return;
            }
            short offset = 0;
            short length = 10;
            if (!buildHeader)
            {
                WriteHeader(ref offset, length, command, 1);
            }
            else
            {
                BuildHeader(ref offset, length, command, 1);
            }
            byte[] buffer = (byte[])Buffer2;
            buffer[offset] = 10;
            // The layout matches WriteHeader except for 43 in the second byte. There are no value
            // bytes and no bit 7 flag, so bytes 4 to 9 are all zero.
            buffer[offset + 1] = 43;
            buffer[offset + 2] = code;
            buffer[offset + 3] = extra;
            buffer[offset + 4] = 0;
            buffer[offset + 5] = 0;
            buffer[offset + 6] = 0;
            buffer[offset + 7] = 0;
            buffer[offset + 8] = 0;
            buffer[offset + 9] = 0;
            ushort checksum = ComputeChecksum2(length);
            WriteUInt16((short)(offset + 10), checksum);
            ApplyLinkParams();
            TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, command, code, 1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteBody(uint value, byte command, byte code, byte extra)
        {
            if (!global::FeatureFlags.FeatureFlags.HasFeature(160))
            {
                return;
            }
            short offset = 0;
            short length = 10;
            // This send always uses BuildHeader and has no choice of header routine.
            BuildHeader(ref offset, length, command, 1);
            byte[] buffer = (byte[])Buffer2;
            buffer[offset] = 10;
            // Here the two conditions act on their own: clearPW alone or code 5 alone sets bit 7.
            // In WriteHeader, clearPW is needed together with code 5 or 38.
            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).clearPW)
            {
                buffer[offset] |= 128;
            }
            if (code == 5)
            {
                buffer[offset] |= 128;
            }
            buffer[offset + 1] = 3;
            buffer[offset + 2] = code;
            buffer[offset + 3] = extra;
            buffer[offset + 4] = (byte)(value & 255u);
            buffer[offset + 5] = (byte)(value >> 8 & 255u);
            buffer[offset + 6] = (byte)(value >> 16 & 255u);
            buffer[offset + 7] = (byte)(value >> 24 & 255u);
            buffer[offset + 8] = 0;
            buffer[offset + 9] = 0;
            ushort checksum = ComputeChecksum2(length);
            WriteUInt16((short)(offset + 10), checksum);
            ApplyLinkParams();
            TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, command, code, 1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetOutputs(ref byte first, ref byte second, ref byte third)
        {
            // Zeroes all three referenced bytes.
            first = 0;
            second = 0;
            third = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ParseResponse(byte code, ushort command, uint value, ref ushort count, bool buildHeader, bool setFlag, ref uint result)
        {
            short offset = 0;
            short length = 0;
            // When feature 164 is present, the header and payload fill are skipped and length
            // stays 0. The checksum, ApplyLinkParams and transmit steps still run.
            if (!global::FeatureFlags.FeatureFlags.HasFeature(164))
            {
                length = 10;
                if (!buildHeader)
                {
                    // The header uses command 7. In place of the constant 1 that the other senders
                    // pass, it takes the low byte of the command argument.
                    WriteHeader(ref offset, length, 7, (byte)(command % 256));
                }
                else
                {
                    BuildHeader(ref offset, length, 7, (byte)(command % 256));
                }
                byte[] buffer = (byte[])Buffer2;
                buffer[offset] = 10;
                if (setFlag)
                {
                    buffer[offset] |= 128;
                }
                // Here code goes in byte 1, and the 16-bit command follows low byte first: command
                // 0x0102 puts 2 in byte 2 and 1 in byte 3.
                buffer[offset + 1] = code;
                buffer[offset + 2] = (byte)(command % 256);
                buffer[offset + 3] = (byte)(command / 256);
                buffer[offset + 4] = (byte)(value & 255u);
                buffer[offset + 5] = (byte)(value >> 8 & 255u);
                buffer[offset + 6] = (byte)(value >> 16 & 255u);
                buffer[offset + 7] = (byte)(value >> 24 & 255u);
                // count is sent low byte first too, so 300 gives 44 then 1. It is then cleared to
                // 0 after transmission and afterwards only carries a value read from the reply.
                buffer[offset + 8] = (byte)(count % 256);
                buffer[offset + 9] = (byte)(count / 256);
            }
            ushort checksum = ComputeChecksum2(length);
            WriteUInt16((short)(offset + 10), checksum);
            ApplyLinkParams();
            TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 7, code, (byte)(command % 256));
            count = 0;
            // A nonzero Channel2.Mode is copied into LinkState only if LinkState is still 0. The
            // reply is parsed only while LinkState stays 0.
            if (LinkState == 0 && Channel2.Mode != 0)
            {
                LinkState = Channel2.Mode;
            }
            // At least 12 payload bytes are needed before bytes 4 to 9 of the reply are read.
            // Otherwise result keeps the value passed in and count stays 0.
            if (LinkState == 0 && Channel2.PayloadSize >= 12)
            {
                ushort start = (ushort)(FrameOffset + 1 + 14);
                byte[] input = (byte[])Buffer;
                // result is rebuilt least significant byte first from reply bytes 4 to 7, and
                // count from bytes 8 and 9.
                result = ((uint)input[start + 7] << 24) + ((uint)input[start + 6] << 16) + ((uint)input[start + 5] << 8) + input[start + 4];
                count = (ushort)((input[start + 9] << 8) + input[start + 8]);
            }
            return LinkState;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillBuffer(byte value)
        {
            // Builds a one-byte frame for command 82 holding value, with the checksum stored right
            // after that byte. It does not transmit; ParseFields does that.
            short offset = 0;
            short length = 1;
            BuildHeader(ref offset, length, 82, 1);
            byte[] buffer = (byte[])Buffer2;
            buffer[offset] = value;
            offset++;
            ushort checksum = ComputeChecksum2(length);
            WriteUInt16(offset, checksum);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ParseFields(byte code, ref uint first, ref uint second, ref uint third, ref byte status, ref uint fourth, ref uint fifth)
        {
            // When feature 168 is present, the request is skipped and 0 is returned without
            // touching the outputs.
            if (global::FeatureFlags.FeatureFlags.HasFeature(168))
            {
                return 0;
            }
            FillBuffer(code);
            ApplyLinkParams();
            // The first argument is true here, unlike every other send in this file.
            TransmitFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 82, 0, 1);
            // Only the LinkState values 1001, 1002 and 2040 stop before parsing, and each is
            // returned as is. Any other value falls through to reading the reply.
            if (LinkState == 1001)
            {
                return 1001;
            }
            if (LinkState == 1002)
            {
                return 1002;
            }
            if (LinkState == 2040)
            {
                return 2040;
            }
            ushort start = (ushort)(FrameOffset + 1 + 14);
            first = ReadUInt32At((byte)start);
            second = ReadUInt32At((byte)(start + 4));
            third = ReadUInt32At((byte)(start + 8));
            // Code 5 has a longer reply: two more 32-bit fields at 12 and 16, with the status byte
            // at 20. For any other code, status is at 12 and fourth and fifth are left unchanged.
            if (code != 5)
            {
                status = ((byte[])Buffer)[start + 12];
            }
            else
            {
                fourth = ReadUInt32At((byte)(start + 12));
                fifth = ReadUInt32At((byte)(start + 16));
                status = ((byte[])Buffer)[start + 20];
            }
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string PadNumber(int value, byte width)
        {
            string text = (string)IntToString(value);
            // A number already at least width characters long is returned unchanged, for example
            // 1234 with width 3.
            if (GetStringLength(text) >= width)
            {
                return text;
            }
            int length = GetStringLength(text);
            // Otherwise zeros are prepended one at a time until the length reaches width, so 7
            // with width 3 becomes 007.
            while (length < width)
            {
                text = (string)ConcatStrings("0", text);
                length++;
            }
            return text;
        }
    }
}
