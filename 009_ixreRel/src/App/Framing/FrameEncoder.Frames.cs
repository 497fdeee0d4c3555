/*
 * Builds request frames in Buffer2 and sends them over the link, and formats numbers, times and
 * dates as zero-padded strings. Each Write method calls BuildHeader with a frame length, writes a
 * 10-byte block from the returned offset, appends any payload, and writes a ComputeChecksum2 value
 * right after the body. It then calls ApplyLinkParams and TransmitFrame with the link's maxRetry
 * and returns LinkState. WriteHeader alone reads a reply from Buffer once the link reports 0.
 * PadNumber is the base of FormatTime and FormatDate.
 */
namespace App.Framing
{
    internal partial class FrameEncoder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short WriteHeader(byte command, ushort address, uint value, ref ushort length, ref uint result)
        {
            short offset = 0;
            short frameLength = 10;
            // offset is passed by ref, and every body byte below is indexed from its value after
            // this call, so the call must come before the writes. Only the low byte of the address
            // reaches BuildHeader and TransmitFrame.
            BuildHeader(ref offset, frameLength, 7, (byte)(address % 256));
            byte[] frame = (byte[])Buffer2;
            // Bit 7 of the marker byte is set when clearPW is on. For command 5 it is set in any
            // case.
            frame[offset] = 10;
            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).clearPW)
                frame[offset] |= 128;

            byte frameCommand;
            // Command 5 is sent as itself with bytes 2 and 3 cleared. Any other command is
            // wrapped: byte 1 becomes 16 and the real command goes in byte 3.
            if (command == 5)
            {
                frame[offset] |= 128;
                frameCommand = 5;
                frame[offset + 1] = 5;
                frame[offset + 2] = 0;
                frame[offset + 3] = 0;
            }
            else
            {
                frameCommand = 16;
                frame[offset + 1] = 16;
                frame[offset + 2] = 0;
                frame[offset + 3] = command;
            }

            // The value is written little-endian, so 0x12345678 gives 78 56 34 12.
            frame[offset + 4] = (byte)(value & 255u);
            frame[offset + 5] = (byte)(value >> 8 & 255u);
            frame[offset + 6] = (byte)(value >> 16 & 255u);
            frame[offset + 7] = (byte)(value >> 24 & 255u);
            // The length is written low byte first, so 300 gives 44 then 1.
            frame[offset + 8] = (byte)(length % 256);
            frame[offset + 9] = (byte)(length / 256);

            ushort checksum = ComputeChecksum2(frameLength);
            WriteUInt16((short)(offset + 10), checksum);
            ApplyLinkParams();
            TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 7, frameCommand, (byte)(address % 256));

            // The reply is read only when TransmitFrame leaves LinkState at 0. A nonzero status
            // byte at FrameOffset+14 turns this into 1002 and leaves result and length as the
            // caller passed them.
            if (LinkState == 0)
            {
                byte[] reply = (byte[])Buffer;
                if (reply[FrameOffset + 1 + 13] != 0)
                {
                    LinkState = 1002;
                }
                else
                {
                    ushort start = (ushort)(FrameOffset + 1 + 14);
                    // The reply uses the request layout, starting at FrameOffset+15: a
                    // little-endian value at +4..+7 and a length at +8..+9. Both are handed back
                    // through the ref parameters.
                    result = ((uint)reply[start + 7] << 24) + ((uint)reply[start + 6] << 16) + ((uint)reply[start + 5] << 8) + reply[start + 4];
                    length = (ushort)((reply[start + 9] << 8) + reply[start + 8]);
                }
            }
            return LinkState;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short WritePayload(byte command, ushort address, uint value, ushort length, byte[] data)
        {
            short offset = 0;
            // The checksum covers the 10 fixed bytes plus the payload. A 4-byte payload gives
            // frameLength 14, with the checksum written at offset+14.
            short frameLength = (short)(10 + length);
            BuildHeader(ref offset, frameLength, 5, (byte)(address % 256));
            byte[] frame = (byte[])Buffer2;
            frame[offset] = 10;
            frame[offset + 1] = command;
            // Here the full 16-bit address goes into the body, low byte then high, so address
            // 0x0102 gives 02 01.
            frame[offset + 2] = (byte)(address % 256);
            frame[offset + 3] = (byte)(address / 256);
            frame[offset + 4] = (byte)(value & 255u);
            frame[offset + 5] = (byte)(value >> 8 & 255u);
            frame[offset + 6] = (byte)(value >> 16 & 255u);
            frame[offset + 7] = (byte)(value >> 24 & 255u);
            frame[offset + 8] = (byte)(length % 256);
            frame[offset + 9] = (byte)(length / 256);
            // Exactly length bytes are copied from data. A shorter array throws
            // IndexOutOfRangeException before anything is sent.
            for (short i = 0; i < length; i++)
                frame[offset + 10 + i] = data[i];

            ushort checksum = ComputeChecksum2(frameLength);
            WriteUInt16((short)(offset + 10 + length), checksum);
            ApplyLinkParams();
            TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 5, command, (byte)(address % 256));
            return LinkState;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short WriteBodyRef(byte command, ushort address, uint value, ushort length, ref byte[] data)
        {
            short offset = 0;
            short frameLength = (short)(10 + length);
            BuildHeader(ref offset, frameLength, 7, (byte)(address % 256));
            byte[] frame = (byte[])Buffer2;
            frame[offset] = 10;
            frame[offset + 1] = command;
            frame[offset + 2] = (byte)(address % 256);
            frame[offset + 3] = (byte)(address / 256);
            frame[offset + 4] = (byte)(value & 255u);
            frame[offset + 5] = (byte)(value >> 8 & 255u);
            frame[offset + 6] = (byte)(value >> 16 & 255u);
            frame[offset + 7] = (byte)(value >> 24 & 255u);
            frame[offset + 8] = (byte)(length % 256);
            frame[offset + 9] = (byte)(length / 256);
            for (short i = 0; i < length; i++)
                frame[offset + 10 + i] = data[i];

            ushort checksum = ComputeChecksum2(frameLength);
            WriteUInt16((short)(offset + 10 + length), checksum);
            ApplyLinkParams();
            TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 7, command, (byte)(address % 256));
            return LinkState;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short WriteEnvelope(byte command, ushort address, uint value, ushort length, byte[] data, byte flags, byte subCommand)
        {
            short offset = 0;
            short frameLength = (short)(10 + length);
            BuildHeader(ref offset, frameLength, 5, (byte)(address % 256));
            byte[] frame = (byte[])Buffer2;
            // flags is added to the marker value 10 rather than OR-ed into it. Byte 2 is zero and
            // subCommand takes byte 3 in place of the high address byte.
            frame[offset] = (byte)(10 + flags);
            frame[offset + 1] = command;
            frame[offset + 2] = 0;
            frame[offset + 3] = subCommand;
            frame[offset + 4] = (byte)(value & 255u);
            frame[offset + 5] = (byte)(value >> 8 & 255u);
            frame[offset + 6] = (byte)(value >> 16 & 255u);
            frame[offset + 7] = (byte)(value >> 24 & 255u);
            frame[offset + 8] = (byte)(length % 256);
            frame[offset + 9] = (byte)(length / 256);
            for (short i = 0; i < length; i++)
                frame[offset + 10 + i] = data[i];

            ushort checksum = ComputeChecksum2(frameLength);
            WriteUInt16((short)(offset + 10 + length), checksum);
            ApplyLinkParams();
            TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 5, command, (byte)(address % 256));
            return LinkState;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ApplyChannelType()
        {
            // Pauses with SleepThread(30) when chType is 5, 6 or 11. Since chType holds one value,
            // at most one pause happens.
            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 6)
                SleepThread(30);
            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 11)
                SleepThread(30);
            else if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 5)
                SleepThread(30);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string PadNumber(uint value, byte width)
        {
            string text;
            try
            {
                // A failing conversion falls back to "0", which is then padded like any other
                // result.
                text = (string)UIntToString(value);
            }
            catch
            {
                text = "0";
            }
            byte length = (byte)GetStringLength(text);
            // One '0' is prepended for each missing character, so value 7 with width 2 gives "07".
            // Text already at or over width is returned unchanged, never cut.
            if (length < width)
            {
                for (byte i = (byte)(length + 1); i <= width; i++)
                    text = (string)ConcatObjects('0', text);
            }
            return text;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string FormatTime(ushort minutes)
        {
            // Splits minutes into hours and minutes, so 125 gives "02:05". Hours above 99 keep all
            // their digits.
            return (string)ConcatThree(PadNumber((uint)(minutes / 60), 2), ":", PadNumber((uint)(minutes % 60), 2));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string FormatDate(ixreRel.NetTypes.DATE_TYPE date)
        {
            ixreRel.NetTypes.DATE_TYPE shown = date;
            // A nonzero dateType routes the date through ResolveDate before formatting.
            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).dateType != 0)
                shown = ResolveDate(date);
            // Year, month and day are joined with no separators, padded to 4, 2 and 2, so year 5,
            // month 3, day 9 gives "00050309".
            return (string)ConcatThree(PadNumber((uint)shown.y, 4), PadNumber(shown.m, 2), PadNumber(shown.d, 2));
        }
    }
}
