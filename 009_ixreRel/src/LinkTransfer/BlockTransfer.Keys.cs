using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
using ixreRel;

namespace LinkTransfer
{
    internal partial class BlockTransfer : App.Framing.FrameEncoder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FillKeyBlock(uint[] keys, byte count)
        {
            if (!FeatureFlags.FeatureFlags.HasFeature(740))
            {
                return;
            }

            short offset = 0;
            short length = (short)(6 + (count * 4));
            WriteHeader(ref offset, length, 46, 1);

            byte[] buffer = (byte[])Buffer2;
            buffer[offset] = 0x60;
            buffer[offset + 1] = count;
            buffer[offset + 2] = 0;
            buffer[offset + 3] = 0;

            ushort sum = 0;
            for (byte index = 0; index < count; index++)
            {
                uint value = keys[(int)index];
                int position = offset + 4 + ((int)index * 4);
                buffer[position] = (byte)(value & 0xff);
                buffer[position + 1] = (byte)((value >> 8) & 0xff);
                buffer[position + 2] = (byte)((value >> 16) & 0xff);
                buffer[position + 3] = (byte)((value >> 24) & 0xff);
                sum += buffer[position];
                sum += buffer[position + 1];
                sum += buffer[position + 2];
                sum += buffer[position + 3];
            }

            buffer[offset + 2] = (byte)(sum % 256);
            buffer[offset + 3] = (byte)(sum / 256);

            offset += length;
            sum = ComputeChecksum2(length);
            WriteUInt16(offset, sum);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short SendLinkRequest(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, uint[] keys, byte keyCount)
        {
            if (FeatureFlags.FeatureFlags.HasFeature(744))
            {
                return 1003;
            }

            LinkParams = linkParams;
            if (!OpenPort())
            {
                return 2017;
            }

            if (!ConfigureSerial(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false))
            {
                ShutdownPort();
                return 1003;
            }

            if (!IsChannelActive(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true))
            {
                return 1003;
            }

            FillKeyBlock(keys, keyCount);
            ApplyLinkParams();
            TransmitFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 46, 0, 1);
            ShutdownPort();
            return LinkState;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte ParseLinkRecord(string record, ref byte[] key, ref uint serial, ref int code, ref byte version, ref long stamp)
        {
            byte failure = 128;
            string[] fields = null;

            if (FeatureFlags.FeatureFlags.HasFeature(748))
            {
                for (int index = 1; index <= 63; index++)
                {
                    key[index] = 0;
                }
            }
            else
            {
                fields = (string[])SplitText(record, new char[] { ';' });
                if (fields.Count() != 2)
                {
                    return failure;
                }

                if (GetStringLength4(fields[1]) != 40)
                {
                    return failure;
                }

                string header = (string)NormalizeText(fields[0]);
                string[] keyParts = (string[])SplitText(header, new char[] { '*' });
                if (keyParts.Count() != 3)
                {
                    return failure;
                }

                UTF8Encoding encoding = new UTF8Encoding();
                byte[] keyBytes = (byte[])GetEncodedBytes(encoding, NormalizeText(keyParts[1]));
                if (keyBytes.Length >= 64)
                {
                    if (keyBytes.Length == 64)
                    {
                        key = keyBytes;
                    }
                }
                else
                {
                    int index;
                    for (index = 0; index <= keyBytes.Length - 1; index++)
                    {
                        key[index] = keyBytes[index];
                    }

                    for (index = keyBytes.Length; index <= 63; index++)
                    {
                        key[index] = 0;
                    }
                }
            }

            string payload = fields[1];
            if (GetStringLength4(payload) != 40)
            {
                return failure;
            }

            if (!uint.TryParse((string)GetSubstring(payload, 0, 10), out serial))
            {
                return failure;
            }

            if (!int.TryParse((string)GetSubstring(payload, 11, 5), out code))
            {
                return failure;
            }

            if (!byte.TryParse((string)GetSubstring(payload, 17, 3), out version))
            {
                return failure;
            }

            if (!long.TryParse((string)GetSubstring(payload, 21, 19), out stamp))
            {
                return failure;
            }

            return 0;
        }
    }
}
