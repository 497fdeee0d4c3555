/*
 * Prepares and sends outgoing frames, and encrypts or decrypts their data in 8-byte blocks.
 * ChannelCount 0x60 selects the DecryptBlocks/EncryptBlocks path; any other value selects a
 * BlockCipher keyed through SetKey, one block at a time. SendPending checks the route, transforms
 * the 32 bytes at BaseOffset in Buffer2 once (guarded by Lines.IsTransformed), then writes
 * FrameLength + 1 bytes to the channel chosen by chType. Several steps are gated by numbered
 * feature flags. The remaining members read hwType or chType from LinkParams to classify hardware
 * or to cap the block length.
 */
using System;
namespace BlockTransfer
{
    internal partial class DateCodec
    {
        public void DecryptBlock(ref byte[] data, byte blockCount, byte[] key)
        {
            // With feature 20 disabled, data is returned untouched.
            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(20))
            {
                return;
            }
            System.Byte[] block = new System.Byte[8];
            CipherCore.BlockCipher cipher = new CipherCore.BlockCipher();
            SetKey(cipher, key);
            System.Byte position = 0;
            // Each pass copies 8 bytes starting at position into block, transforms them, and
            // writes them back over the same 8 bytes, so data changes in place. For example,
            // blockCount 3 covers bytes 0 to 23.
            for (System.Byte blockIndex = 0; blockIndex < blockCount; blockIndex++)
            {
                for (System.Byte i = 0; i < 8; i++)
                {
                    block[i] = data[position++];
                }
                cipher.Transform(ref block);
                for (System.Byte i = 0; i < 8; i++)
                {
                    data[position - 8 + i] = block[i];
                }
            }
        }

        public void RouteBlock(ref byte[] data, byte blockCount, byte[] key)
        {
            // Any ChannelCount other than 0x60 uses ReadBlockInto; only 0x60 uses EncryptBlocks.
            if (ChannelCount != 0x60)
            {
                ReadBlockInto(ref data, blockCount, key);
            }
            else
            {
                EncryptBlocks(ref data, blockCount, key);
            }
        }

        public void ProcessBlocks(ref byte[] data, byte blockCount, byte[] key)
        {
            // Any ChannelCount other than 0x60 uses the single-block cipher in DecryptBlock; only
            // 0x60 uses DecryptBlocks.
            if (ChannelCount != 0x60)
            {
                DecryptBlock(ref data, blockCount, key);
            }
            else
            {
                DecryptBlocks(ref data, blockCount, key);
            }
        }

        private void TransformBuffer()
        {
            // With feature 24 disabled, Buffer2 is left untouched.
            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(24))
            {
                return;
            }
            // Always covers exactly 32 bytes of Buffer2 from BaseOffset, which is four 8-byte
            // blocks in both branches.
            System.Byte[] block = new System.Byte[32];
            if (ChannelCount != 0x60)
            {
                CipherCore.BlockCipher cipher = new CipherCore.BlockCipher();
                SetKey(cipher, Lines.Key);
                System.Int16 offset = 0;
                // Only the first 8 bytes of block are used here; offset steps 0, 8, 16, 24 across
                // Buffer2.
                for (System.Byte blockIndex = 0; blockIndex < 4; blockIndex++)
                {
                    for (System.Byte i = 0; i < 8; i++)
                    {
                        block[i] = ((System.Byte[])Buffer2)[BaseOffset + offset + i];
                    }
                    cipher.Transform(ref block);
                    for (System.Byte i = 0; i < 8; i++)
                    {
                        ((System.Byte[])Buffer2)[BaseOffset + offset + i] = block[i];
                    }
                    offset += 8;
                }
            }
            else
            {
                // The 32 bytes are copied out, decrypted as 4 blocks with Lines.Key, then copied
                // back to the same place.
                for (System.Byte i = 0; i < 32; i++)
                {
                    block[i] = ((System.Byte[])Buffer2)[BaseOffset + i];
                }
                DecryptBlocks(ref block, 4, Lines.Key);
                for (System.Byte i = 0; i < 32; i++)
                {
                    ((System.Byte[])Buffer2)[BaseOffset + i] = block[i];
                }
            }
        }

        private System.Boolean MatchesRoute()
        {
            // Without the cipher every frame passes. With it, the frame passes only if CommandCode
            // is 0x60 and SystemNumber equals the link's sysNo.
            if (!Lines.UseCipher)
            {
                return true;
            }
            if (Lines.CommandCode != 0x60)
            {
                return false;
            }
            return Lines.SystemNumber == ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo;
        }

        public void SendPending()
        {
            // Unlike the other flag checks, this returns early when feature 28 is enabled.
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(28))
            {
                return;
            }
            // One byte more than FrameLength is sent. For example, FrameLength 99 sends bytes 0 to
            // 99 of Buffer2.
            System.Int16 length = (System.Int16)(FrameLength + 1);
            if (!MatchesRoute())
            {
                return;
            }
            if (Lines.UseCipher && !Lines.IsTransformed)
            {
                // The flag is set before the transform, so a later call with the same Lines does
                // not transform the buffer a second time.
                Lines.IsTransformed = true;
                TransformBuffer();
            }
            ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams = (ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams;
            // For channel type 4, StatusCode is reset to 0 and nothing is written to any
            // transport.
            if (linkParams.chType == 4)
            {
                StatusCode = 0;
                for (System.Int16 i = 1; StatusCode == 0 && i <= FrameLength; i++)
                {
                }
                return;
            }
            if (ValidateLinkType())
            {
                InvokeSafely((System.Byte[])Buffer2, length);
            }
            else if (linkParams.chType == 10)
            {
                // Socket exceptions are caught and discarded, so a failed send returns as if it
                // had succeeded.
                try
                {
                    SendToSocket(linkParams.xTCP, Buffer2, 0, length, System.Net.Sockets.SocketFlags.None);
                }
                catch
                { }
            }
            else
            {
                WriteToTransport(Transport, Buffer2, 0, length);
            }
        }

        public bool IsSupportedHardware()
        {
            // Returns true for 11 hwType values; 0x06 and 0x0C are among those that return false.
            switch (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType)
            {
                case 0x04:
                case 0x05:
                case 0x07:
                case 0x08:
                case 0x09:
                case 0x0A:
                case 0x0B:
                case 0x0D:
                case 0x0E:
                case 0x0F:
                case 0x10:
                    return true;
                default:
                    return false;
            }
        }

        //计算短数据块的长度(发送端)
        public void AdjustBlockLength()
        {
            // With feature 32 enabled, the block length is left as it is.
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(32))
            {
                return;
            }
            ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams = (ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams;
            // blkLen is only lowered, never raised. For example, chType 0x0A with blkLen 1200
            // becomes 960, while blkLen 500 stays 500.
            switch (linkParams.chType)
            {
                case 0x02:
                case 0x05:
                case 0x06:
                case 0x08:
                    if (linkParams.blkLen > 1400)
                    {
                        linkParams.blkLen = 1400;
                    }
                    break;
                case 0x0A:
                    if (linkParams.blkLen > 960)
                    {
                        linkParams.blkLen = 960;
                    }
                    break;
                case 0x0B:
                    // The cap for this channel type comes from Baud1200 rather than from a fixed
                    // number.
                    if (linkParams.blkLen > Baud1200)
                    {
                        linkParams.blkLen = Baud1200;
                    }
                    break;
                case 0x03:
                case 0x04:
                case 0x07:
                case 0x09:
                // Any chType not listed above, including 0x03, 0x04, 0x07 and 0x09, is capped at
                // 1800.
                default:
                    if (linkParams.blkLen > 1800)
                    {
                        linkParams.blkLen = 1800;
                    }
                    break;
            }
        }

        public System.Boolean IsSpecialHardware()
        {
            return ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType == 6;
        }

        public System.Boolean IsWirelessHardware()
        {
            // All three of these values also return true from IsSupportedHardware.
            switch (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType)
            {
                case 13:
                case 14:
                case 16:
                    return true;
                default:
                    return false;
            }
        }
    }
}
