/*
 * Holds the block-level transforms, packet sending and hardware and channel checks for a link, all
 * driven by fields shared across the partial class (ControlCode, Buffer2, BufferOffset,
 * ActiveState, LinkParams). When ControlCode is 0x60, DispatchBlock, ProcessStream and CopyBlocks
 * hand whole runs of blocks to DecryptBlocks or EncryptBlocks. Otherwise they run DesCipher over
 * 8-byte blocks one at a time. SendPacket checks that the channel is allowed and transforms the
 * outgoing buffer once per secured state. It then picks a transport by channel type.
 */
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using DesCryptography;
using ixreRel;

namespace Device.Protocol
{
    internal partial class BlockLink
    {
        /// <summary>
        /// Transforms count consecutive 8-byte blocks of data in place, so data must hold at least
        /// count*8 bytes. Each block is copied out, passed through PrepareEncryption and written
        /// back at position-8, since position has already moved past it. When flag 20 is set, data
        /// is left untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DecryptBlock(ref byte[] data, byte count, byte[] key)
        {
            if (FeatureFlags.FeatureFlags.HasFlag(20))
                return;

            byte[] block = new byte[8];
            DesCipher cipher = new DesCipher();
            SetCipherKey(cipher, key);

            byte position = 0;
            for (byte blockIndex = 0; blockIndex < count; blockIndex++)
            {
                for (byte i = 0; i < 8; i++)
                    block[i] = data[position++];

                cipher.PrepareEncryption(ref block);

                for (byte i = 0; i < 8; i++)
                    data[position - 8 + i] = block[i];
            }
        }

        /// <summary>
        /// Chooses DecryptBlocks when ControlCode is 0x60 and ReadBlock for every other value,
        /// passing the same arguments to either.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DispatchBlock(ref byte[] data, byte count, byte[] key)
        {
            if (ControlCode != 0x60)
                ReadBlock(ref data, count, key);
            else
                DecryptBlocks(ref data, count, key);
        }

        /// <summary>
        /// Pairs with DispatchBlock but chooses EncryptBlocks for 0x60 and DecryptBlock otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProcessStream(ref byte[] data, byte count, byte[] key)
        {
            if (ControlCode != 0x60)
                DecryptBlock(ref data, count, key);
            else
                EncryptBlocks(ref data, count, key);
        }

        /// <summary>
        /// Rewrites 32 bytes of Buffer2 in place, starting at BufferOffset, as four 8-byte blocks
        /// keyed by ActiveState.CipherKey.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyBlocks()
        {
            if (FeatureFlags.FeatureFlags.HasFlag(24))
                return;

            byte[] block = new byte[32];

            // The bytes are staged in a local copy because EncryptBlocks takes the array by ref
            // and works from index 0, not from BufferOffset.
            if (ControlCode == 0x60)
            {
                for (byte i = 0; i < 32; i++)
                    block[i] = ((byte[])Buffer2)[BufferOffset + i];

                EncryptBlocks(ref block, 4, ActiveState.CipherKey);

                for (byte i = 0; i < 32; i++)
                    ((byte[])Buffer2)[BufferOffset + i] = block[i];
                return;
            }

            DesCipher cipher = new DesCipher();
            SetCipherKey(cipher, ActiveState.CipherKey);

            // Only the first 8 bytes of block are used on this path; offset steps 0, 8, 16, 24
            // across the four blocks.
            short offset = 0;
            for (byte blockIndex = 0; blockIndex < 4; blockIndex++)
            {
                for (byte i = 0; i < 8; i++)
                    block[i] = ((byte[])Buffer2)[BufferOffset + offset + i];

                cipher.PrepareEncryption(ref block);

                for (byte i = 0; i < 8; i++)
                    ((byte[])Buffer2)[BufferOffset + offset + i] = block[i];

                offset += 8;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckChannelType()
        {
            // Unsecured links always pass. Secured ones need ModeCode 0x60 and a SystemNumber that
            // matches LinkParams.sysNo.
            if (!ActiveState.IsSecured)
                return true;

            if (ActiveState.ModeCode != 0x60)
                return false;

            return ActiveState.SystemNumber == ((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SendPacket()
        {
            if (FeatureFlags.FeatureFlags.HasFlag(28))
                return;

            // One byte more than FrameLength is sent.
            short length = (short)(FrameLength + 1);

            if (!CheckChannelType())
                return;

            // IsPrepared ensures the 32-byte region is transformed only once per secured state, so
            // a repeated send does not transform it a second time.
            if (ActiveState.IsSecured && !ActiveState.IsPrepared)
            {
                ActiveState.IsPrepared = true;
                CopyBlocks();
            }

            // Channel type 4 sends nothing. It clears Counter and then spins for at most
            // FrameLength iterations while Counter stays zero.
            if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 4)
            {
                Counter = 0;
                for (short wait = 1; Counter == 0 && wait <= FrameLength; wait++)
                {
                }
                return;
            }

            if (IsDirectLink())
            {
                WriteDirect((byte[])Buffer2, length);
            }
            else if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 10)
            {
                // Socket errors on channel type 10 are swallowed, so a failed send returns without
                // any signal to the caller.
                try
                {
                    SendToSocket(((NetTypes.LINK_PARAMS_TYPE)LinkParams).xTCP, Buffer2, 0, length, SocketFlags.None);
                }
                catch
                { }
            }
            else
            {
                WriteToChannel(Channel, Buffer2, 0, length);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsHardwareSupported()
        {
            // Hardware types 4, 5 and 7 through 10 are supported. This is the same set
            // NeedsExtendedMode starts from.
            switch (((NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType)
            {
                case 4:
                case 5:
                case 7:
                case 8:
                case 9:
                case 10:
                    return true;
                default:
                    return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NegotiateBlockSize()
        {
            // Unlike the other flag checks, this one runs only when flag 32 is set.
            if (!FeatureFlags.FeatureFlags.HasFlag(32))
                return;

            NetTypes.LINK_PARAMS_TYPE linkParams = (NetTypes.LINK_PARAMS_TYPE)LinkParams;
            // Caps blkLen by channel type. For example, blkLen 2000 on channel 10 becomes 960, and
            // on an unlisted channel it becomes 1800. Values already under the cap are kept.
            switch (linkParams.chType)
            {
                case 2:
                case 5:
                case 6:
                case 8:
                    if (linkParams.blkLen > 1400)
                        linkParams.blkLen = 1400;
                    break;

                case 10:
                    if (linkParams.blkLen > 960)
                        linkParams.blkLen = 960;
                    break;

                // Channel 11 is capped at the value of the BaudRate1200 field.
                case 11:
                    if (linkParams.blkLen > BaudRate1200)
                        linkParams.blkLen = BaudRate1200;
                    break;

                default:
                    if (linkParams.blkLen > 1800)
                        linkParams.blkLen = 1800;
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSpecialHardware()
        {
            return ((NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType == 6;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NeedsExtendedMode()
        {
            // Covers the supported set plus hardware type 6 through IsSpecialHardware.
            switch (((NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType)
            {
                case 4:
                case 5:
                case 7:
                case 8:
                case 9:
                case 10:
                    return true;
            }
            return IsSpecialHardware();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsExcludedHardware()
        {
            // Types 8 and 9 also count as supported in IsHardwareSupported, so both checks can be
            // true at once.
            return ((NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType == 8
                || ((NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType == 9;
        }
    }
}
