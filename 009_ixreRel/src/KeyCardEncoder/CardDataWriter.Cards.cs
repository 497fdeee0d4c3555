using static ixreRel.NetTypes;

namespace KeyCardEncoder
{
    internal partial class CardDataWriter
    {
        /// <summary>
        /// Key cards in the old frame of units before the pw1410: two fixed bytes, then each card at its slot of
        /// the older layout (card number big-endian, then its flags), the sum big-endian and 0xFF 0xFF.
        /// </summary>
        private void JH5Y29OvUK(KEY_CARD_TYPE[] cards)
        {
            byte[] slots = { 10, 7, 8, 6, 1, 2, 3, 18, 9, 12, 0, 17, 4, 11, 5, 13, 14, 15, 16 };
            short length = 97;
            short offset = 0;
            WriteBody(50, length, ref offset);
            Buffer2[offset] = 18;
            Buffer2[offset + 1] = 52;
            byte count = (byte)(LinkParams.sysId == 1 ? 19 : 21);
            for (byte i = 0; i < count && i < slots.Length; i++)
            {
                int position = offset + 2 + slots[i] * 5;
                Buffer2[position] = (byte)(cards[i].card >> 24);
                Buffer2[position + 1] = (byte)(cards[i].card >> 16);
                Buffer2[position + 2] = (byte)(cards[i].card >> 8);
                Buffer2[position + 3] = (byte)cards[i].card;
                Buffer2[position + 4] = cards[i].flags;
                if (i == 7)
                    Buffer2[position + 4] |= 1;
            }
            offset += length;
            ushort checksum = ComputeChecksum(length);
            Buffer2[offset] = (byte)(checksum / 256);
            Buffer2[offset + 1] = (byte)(checksum % 256);
            Buffer2[offset + 2] = 255;
            Buffer2[offset + 3] = 255;
        }
    }
}
