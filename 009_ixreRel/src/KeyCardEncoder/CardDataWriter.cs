/*
 * Builds command payloads for a card-encoding device in the shared Buffer2 and then runs each
 * command. Each public method stores the caller's LINK_PARAMS_TYPE in LinkParams and calls a
 * dispatcher. The dispatcher uses CheckHardwareType to choose a header-based frame writer or a
 * body-based writer. The public method then calls ExecuteLinkCommand with the same command code
 * that writer used. Frame writers advance offset past the payload and append a ComputeChecksum2
 * value with WriteUInt16, while body writers place ComputeChecksum's high and low bytes plus a
 * 255, 255 trailer by hand. Nine of the ten writers first test a numbered feature flag and may
 * return without writing anything.
 */
namespace KeyCardEncoder
{
    using System.Runtime.CompilerServices;
    using App.Framing;
    using static ixreRel.NetTypes;

    internal partial class CardDataWriter : FrameEncoder
    {
        /// <summary>
        /// Passes the channel byte to FrameEncoder unchanged.
        /// </summary>
        public CardDataWriter(byte channel) : base(channel)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteLinkParamsFrame(string number)
        {
            // Returns without writing when feature 600 is set; the body writer uses the opposite
            // test, writing only when feature 604 is set.
            if (FeatureFlags.FeatureFlags.HasFeature(600))
                return;

            // 18 payload bytes: ten fixed bytes followed by eight digit values.
            short length = 18;
            short offset = 0;
            // WriteHeader moves offset past the header for command 8, so the payload indexes below
            // are relative to the payload start.
            WriteHeader(ref offset, length, 8, 1);
            Buffer2[offset] = 0;
            Buffer2[offset + 1] = 0;
            Buffer2[offset + 2] = 0;
            Buffer2[offset + 3] = 0;
            Buffer2[offset + 4] = 0;
            Buffer2[offset + 5] = 128;
            Buffer2[offset + 6] = 0;
            Buffer2[offset + 7] = 0;
            Buffer2[offset + 8] = 0;
            Buffer2[offset + 9] = 170;
            // Subtracting 48 (ASCII '0') turns each character into its digit value, so "12345678"
            // yields 1 through 8. A number shorter than eight characters throws
            // IndexOutOfRangeException, and non-digit characters are not checked.
            for (ushort i = 0; i < 8; i++)
                Buffer2[offset + 10 + i] = (byte)(number[i] - 48);
            // Moves offset past the payload so the checksum lands directly after it.
            offset += length;
            ushort checksum = ComputeChecksum2(length);
            WriteUInt16(offset, checksum);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteLinkParamsBody(string number)
        {
            // Writes only when feature 604 is set.
            if (!FeatureFlags.FeatureFlags.HasFeature(604))
                return;

            short offset = 0;
            short length = 18;
            // WriteBody sets offset to where the 18 payload bytes start for command 8.
            WriteBody(8, length, ref offset);
            // The same fixed bytes as the frame layout, except that 128 sits at index 4 instead of
            // 5.
            Buffer2[offset] = 0;
            Buffer2[offset + 1] = 0;
            Buffer2[offset + 2] = 0;
            Buffer2[offset + 3] = 0;
            Buffer2[offset + 4] = 128;
            Buffer2[offset + 5] = 0;
            Buffer2[offset + 6] = 0;
            Buffer2[offset + 7] = 0;
            Buffer2[offset + 8] = 0;
            Buffer2[offset + 9] = 170;
            for (byte i = 0; i < 8; i++)
                Buffer2[offset + 10 + i] = (byte)(number[i] - 48);
            // The checksum is split big-endian: 0x1A2B gives 26, then 43.
            ushort checksum = ComputeChecksum(length);
            Buffer2[offset + 18] = (byte)(checksum / 256);
            Buffer2[offset + 19] = (byte)(checksum % 256);
            // A trailer of two 255 bytes follows the checksum, then four zero bytes.
            Buffer2[offset + 20] = 255;
            Buffer2[offset + 21] = 255;
            Buffer2[offset + 22] = 0;
            Buffer2[offset + 23] = 0;
            Buffer2[offset + 24] = 0;
            Buffer2[offset + 25] = 0;
            // This is the only body writer here that adjusts Length, adding 4 after writing the
            // four trailing zero bytes.
            Length += 4;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteLinkParams(string number)
        {
            // False selects the body layout and true selects the header frame layout; every
            // dispatcher below makes the same choice.
            if (!CheckHardwareType())
                WriteLinkParamsBody(number);
            else
                WriteLinkParamsFrame(number);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short SendPassword(LINK_PARAMS_TYPE linkParams, string number)
        {
            // Set before writing, so the write and the command below use the caller's parameters.
            LinkParams = linkParams;
            WriteLinkParams(number);
            // Uses command code 8, matching the code the writers put in the header or body, and
            // returns ExecuteLinkCommand's result unchanged.
            short result = ExecuteLinkCommand(8, 0);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteSettingsFrame(bool enabled, byte first, byte second)
        {
            if (FeatureFlags.FeatureFlags.HasFeature(608))
                return;

            short length = 3;
            short offset = 0;
            WriteHeader(ref offset, length, 25, 1);
            // enabled selects 96 for the first payload byte, otherwise 0; first and second follow
            // it unchanged.
            if (!enabled)
                Buffer2[offset] = 0;
            else
                Buffer2[offset] = 96;
            Buffer2[offset + 1] = first;
            Buffer2[offset + 2] = second;
            offset += length;
            ushort checksum = ComputeChecksum2(length);
            WriteUInt16(offset, checksum);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short SetCommunicationMode(LINK_PARAMS_TYPE linkParams, bool enabled, byte first, byte second)
        {
            LinkParams = linkParams;
            WriteSettingsFrame(enabled, first, second);
            // Command code 25 matches the one WriteSettingsFrame passes to WriteHeader.
            short result = ExecuteLinkCommand(25, 0);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteTimeFrame(byte value)
        {
            // Unlike the other writers, this one has no feature-flag test, so it always writes its
            // payload.
            short length = 1;
            short offset = 0;
            WriteHeader(ref offset, length, 12, 1);
            Buffer2[offset] = value;
            offset += length;
            ushort checksum = ComputeChecksum2(length);
            WriteUInt16(offset, checksum);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteTimeBody(byte value)
        {
            if (FeatureFlags.FeatureFlags.HasFeature(612))
                return;

            short length = 1;
            short offset = 0;
            WriteBody(12, length, ref offset);
            Buffer2[offset] = value;
            ushort checksum = ComputeChecksum(length);
            // The checksum bytes follow the single value byte, and the 255 trailer bytes go at +3
            // and +4.
            Buffer2[offset + 1] = (byte)(checksum / 256);
            Buffer2[offset + 2] = (byte)(checksum % 256);
            Buffer2[offset + 3] = 255;
            Buffer2[offset + 4] = 255;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteTime(byte value)
        {
            if (!CheckHardwareType())
                WriteTimeBody(value);
            else
                WriteTimeFrame(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short SendIOMode(LINK_PARAMS_TYPE linkParams, byte value)
        {
            LinkParams = linkParams;
            WriteTime(value);
            // Command code 12 is the code both time writers emit.
            short result = ExecuteLinkCommand(12, 0);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteDateFrame(ushort[] dates)
        {
            if (FeatureFlags.FeatureFlags.HasFeature(616))
                return;

            short length = 15;
            short offset = 0;
            WriteHeader(ref offset, length, 11, 1);
            // Each of the five dates becomes three decimal digits, so 345 gives 3, 4, 5. A value
            // of 1000 or more puts more than 9 in the first byte (1234 gives 12, 3, 4), and dates
            // must hold at least five elements.
            for (byte i = 0; i < 5; i++)
            {
                Buffer2[offset + i * 3] = (byte)(dates[i] / 100);
                byte rest = (byte)(dates[i] % 100);
                Buffer2[offset + i * 3 + 1] = (byte)(rest / 10);
                Buffer2[offset + i * 3 + 2] = (byte)(rest % 10);
            }
            offset += length;
            ushort checksum = ComputeChecksum2(length);
            WriteUInt16(offset, checksum);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteDateBody(ushort[] dates)
        {
            if (FeatureFlags.FeatureFlags.HasFeature(620))
                return;

            short length = 15;
            short offset = 0;
            WriteBody(11, length, ref offset);
            for (byte i = 0; i < 5; i++)
            {
                Buffer2[offset + i * 3] = (byte)(dates[i] / 100);
                byte rest = (byte)(dates[i] % 100);
                Buffer2[offset + i * 3 + 1] = (byte)(rest / 10);
                Buffer2[offset + i * 3 + 2] = (byte)(rest % 10);
            }
            ushort checksum = ComputeChecksum(length);
            // The checksum follows the 15 digit bytes at +15 and +16, and the trailer follows at
            // +17 and +18.
            Buffer2[offset + 15] = (byte)(checksum / 256);
            Buffer2[offset + 16] = (byte)(checksum % 256);
            Buffer2[offset + 17] = 255;
            Buffer2[offset + 18] = 255;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteDates(ushort[] dates)
        {
            if (!CheckHardwareType())
                WriteDateBody(dates);
            else
                WriteDateFrame(dates);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short SendGroupCodes(LINK_PARAMS_TYPE linkParams, ushort[] dates)
        {
            LinkParams = linkParams;
            WriteDates(dates);
            short result = ExecuteLinkCommand(11, 0);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteCardFrame(byte first, byte second, byte third, byte fourth, ushort number)
        {
            if (FeatureFlags.FeatureFlags.HasFeature(624))
                return;

            short length = 7;
            short offset = 0;
            WriteHeader(ref offset, length, 36, 1);
            Buffer2[offset] = first;
            Buffer2[offset + 1] = second;
            Buffer2[offset + 2] = third;
            Buffer2[offset + 3] = fourth;
            // number is written high byte first: 513 gives 2, then 1.
            Buffer2[offset + 4] = (byte)(number / 256);
            Buffer2[offset + 5] = (byte)(number % 256);
            // Reads LinkParams.dateType, which is why SendDaylightSaving assigns LinkParams before
            // writing; a nonzero value gives 1 and zero gives 2.
            if (LinkParams.dateType != 0)
                Buffer2[offset + 6] = 1;
            else
                Buffer2[offset + 6] = 2;
            offset += length;
            ushort checksum = ComputeChecksum2(length);
            WriteUInt16(offset, checksum);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteCardBody(byte first, byte second, byte third, byte fourth, ushort number)
        {
            // Writes only when feature 628 is set, while the frame writer skips when feature 624
            // is set.
            if (!FeatureFlags.FeatureFlags.HasFeature(628))
                return;

            short offset = 0;
            short length = 7;
            WriteBody(36, length, ref offset);
            Buffer2[offset] = first;
            Buffer2[offset + 1] = second;
            Buffer2[offset + 2] = third;
            Buffer2[offset + 3] = fourth;
            Buffer2[offset + 4] = (byte)(number / 256);
            Buffer2[offset + 5] = (byte)(number % 256);
            if (LinkParams.dateType != 0)
                Buffer2[offset + 6] = 1;
            else
                Buffer2[offset + 6] = 2;
            ushort checksum = ComputeChecksum(length);
            Buffer2[offset + 7] = (byte)(checksum / 256);
            Buffer2[offset + 8] = (byte)(checksum % 256);
            Buffer2[offset + 9] = 255;
            Buffer2[offset + 10] = 255;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteCard(byte first, byte second, byte third, byte fourth, ushort number)
        {
            if (!CheckHardwareType())
                WriteCardBody(first, second, third, fourth, number);
            else
                WriteCardFrame(first, second, third, fourth, number);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short SendDaylightSaving(LINK_PARAMS_TYPE linkParams, byte first, byte second, byte third, byte fourth, ushort number)
        {
            LinkParams = linkParams;
            WriteCard(first, second, third, fourth, number);
            short result = ExecuteLinkCommand(36, 0);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteKeyCardsFrame(KEY_CARD_TYPE[] cards)
        {
            // Writes only when feature 632 is set.
            if (!FeatureFlags.FeatureFlags.HasFeature(632))
                return;

            byte count;
            // A sysId of 1 selects 19 entries and any other value selects 21, so the payload
            // length is 2 + 19*5 = 97 or 2 + 21*5 = 107 bytes.
            if (LinkParams.sysId != 1)
                count = 21;
            else
                count = 19;
            short length = (short)(2 + count * 5);
            short offset = 0;
            WriteHeader(ref offset, length, 50, 1);
            // The payload begins with a fixed 96 and the entry count, and five-byte entries follow
            // from offset+2.
            Buffer2[offset] = 96;
            Buffer2[offset + 1] = count;
            for (byte i = 0; i < count; i++)
            {
                int position = offset + 2 + i * 5;
                // Each card value is written low byte first, so 0x11223344 gives 0x44, 0x33, 0x22,
                // 0x11; cards must hold at least count entries.
                Buffer2[position] = (byte)(cards[i].card & 255u);
                Buffer2[position + 1] = (byte)(cards[i].card >> 8 & 255u);
                Buffer2[position + 2] = (byte)(cards[i].card >> 16 & 255u);
                Buffer2[position + 3] = (byte)(cards[i].card >> 24 & 255u);
                Buffer2[position + 4] = cards[i].flags;
                // The entry at index 7 has bit 0 of its flags byte set whatever the caller passed.
                if (i == 7)
                    Buffer2[position + 4] |= 1;
            }
            offset += length;
            ushort checksum = ComputeChecksum2(length);
            WriteUInt16(offset, checksum);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteKeyCards(KEY_CARD_TYPE[] cards)
        {
            // The body path passes the cards to JH5Y29OvUK instead of a writer in this file.
            if (!CheckHardwareType())
                JH5Y29OvUK(cards);
            else
                WriteKeyCardsFrame(cards);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short SendKeyCards(LINK_PARAMS_TYPE linkParams, KEY_CARD_TYPE[] cards)
        {
            // Must precede WriteKeyCards, because the frame writer sizes its payload from
            // LinkParams.sysId.
            LinkParams = linkParams;
            WriteKeyCards(cards);
            short result = ExecuteLinkCommand(50, 0);
            return result;
        }
    }
}
