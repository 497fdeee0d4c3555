/*
 * The link cipher that the link bases call (CipherCore.BlockCipher in version B) and the part does not hold:
 * an 8-byte block cipher under the 16-byte session key. Written from its callers and the cipher beside them:
 * the 32-round block cipher of the facade's template files (ixreRelClass.10), keyed with the four
 * little-endian words of the session key.
 */
namespace CipherCore
{
    internal class BlockCipher
    {
        private const uint Delta = 0x9E3779B9;
        private readonly uint[] keys = new uint[4];

        public BlockCipher(byte[] key)
        {
            for (int i = 0; i < 4; i++)
                keys[i] = (uint)(key[i * 4] | key[i * 4 + 1] << 8 | key[i * 4 + 2] << 16 | key[i * 4 + 3] << 24);
        }

        public void EncryptBlock(byte[] block)
        {
            uint left = (uint)(block[0] | block[1] << 8 | block[2] << 16 | block[3] << 24);
            uint right = (uint)(block[4] | block[5] << 8 | block[6] << 16 | block[7] << 24);
            uint sum = 0;
            for (int i = 0; i < 32; i++)
            {
                sum += Delta;
                right += (left << 4) + keys[0] ^ left + sum ^ (left >> 5) + keys[1];
                left += (right << 4) + keys[2] ^ right + sum ^ (right >> 5) + keys[3];
            }
            for (int i = 0; i < 4; i++)
            {
                block[i] = (byte)(left >> (8 * i));
                block[4 + i] = (byte)(right >> (8 * i));
            }
        }
    }
}
