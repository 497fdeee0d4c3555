/*
 * Builds outgoing frames in Buffer2 and reads and checks incoming frames in Buffer, using settings
 * cast from LinkParams. Each frame has a 14-byte header at BaseOffset, then the payload, then a
 * 16-bit sum. Two-byte values are written low byte first. BuildHeader writes the header and sets
 * Length and the payload start. ComputeChecksum2 and WriteUInt16 can then sum the frame and store
 * the result. SendPacket and ParseFrames read replies byte by byte through ReadStatusByte and use
 * LinkState to decide when to stop. ParseFrames passes a frame that checks out to ReadHeaderAt,
 * which loads its header into Channel2.
 */
using System;

namespace App.Framing
{
    internal partial class FrameEncoder
    {
        public void BuildHeader(ref short d, short m, ushort o, byte y)
        {
            byte fill = 0;
            short end, i;
            byte chType;

            WriteHardwareFlags(o);
            WriteHeader(ref fill);

            // Each byte before BaseOffset - 1 gets the fill value set by WriteHeader, and the byte
            // at BaseOffset - 1 is then set to 221.
            for (i = 0; i < BaseOffset - 1; i++)
                ((byte[])Buffer2)[i] = fill;

            ((byte[])Buffer2)[BaseOffset - 1] = 221;
            WriteSyncMarker();

            ((byte[])Buffer2)[BaseOffset] = 200;           // start byte
            ((byte[])Buffer2)[BaseOffset + 1] = 14;      // set LABEL_SIZE (14)

            // The length counts the 14 header bytes, m payload bytes and 2 checksum bytes; for m =
            // 10 it is 26, stored as 26 and 0.
            end = (short)(14 + m + 2);
            ((byte[])Buffer2)[BaseOffset + 2] = (byte)(end % 256);			// packet length in bytes...
            ((byte[])Buffer2)[BaseOffset + 3] = (byte)((end - (end % 256)) / 256);

            ((byte[])Buffer2)[BaseOffset + 4] = (byte)(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo % 256);
            ((byte[])Buffer2)[BaseOffset + 5] = (byte)((((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo - (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo % 256)) / 256);

            ((byte[])Buffer2)[BaseOffset + 6] = (byte)(o % 256);
            ((byte[])Buffer2)[BaseOffset + 7] = (byte)((o - (o % 256)) / 256);

            ((byte[])Buffer2)[BaseOffset + 8] = 255;
            ((byte[])Buffer2)[BaseOffset + 9] = 255;

            chType = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType;

            // Channel types not listed here leave byte BaseOffset + 10 holding whatever was
            // already in the buffer.
            switch (chType)
            {
                case 1:
                    ((byte[])Buffer2)[BaseOffset + 10] = 4;
                    break;
                case 2:
                    ((byte[])Buffer2)[BaseOffset + 10] = 2;
                    break;
                case 3:
                    ((byte[])Buffer2)[BaseOffset + 10] = 1;
                    break;
                case 4:
                    ((byte[])Buffer2)[BaseOffset + 10] = 8;
                    break;
                case 5:
                    ((byte[])Buffer2)[BaseOffset + 10] = 16;
                    break;
                case 6:
                    ((byte[])Buffer2)[BaseOffset + 10] = 32;
                    break;
                case 7:
                    ((byte[])Buffer2)[BaseOffset + 10] = 64;
                    break;
                case 8:
                    ((byte[])Buffer2)[BaseOffset + 10] = 2;
                    break;
                case 11:
                    ((byte[])Buffer2)[BaseOffset + 10] = 32;
                    break;
            }

            // Adding 128 sets the top bit, so the value listed for chType 5 (16) becomes 144.
            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).viaF == 1)
            {
                ((byte[])Buffer2)[BaseOffset + 10] += 128;
            }

            // CachedByte keeps the final channel byte, including the viaF bit.
            CachedByte = ((byte[])Buffer2)[BaseOffset + 10];

            // Later checks override earlier ones, so sysNo 0 gives 255 even when hwType is 12.
            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysId == 1)
            {
                ((byte[])Buffer2)[BaseOffset + 11] = 10;
            }
            else if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysId == 2)
            {
                ((byte[])Buffer2)[BaseOffset + 11] = 51;
            }
            else
            {
                ((byte[])Buffer2)[BaseOffset + 11] = 0;
            }

            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType == 12)
            {
                ((byte[])Buffer2)[BaseOffset + 11] = 90;
            }

            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo == 0)
            {
                ((byte[])Buffer2)[BaseOffset + 11] = 255;
            }

            ((byte[])Buffer2)[BaseOffset + 12] = y;
            ((byte[])Buffer2)[BaseOffset + 13] = 0;

            if (IsEnabled)
            {
                ((byte[])Buffer2)[BaseOffset + 13] |= 128;
            }

            LastCommand = o;
            ChannelIndex = y;

            // d returns where the payload starts, and Length marks the end of the whole frame
            // including the checksum.
            d = (short)(BaseOffset + 14);
            Length = (short)(BaseOffset + 14 + m + 2);

            WritePadding(end);
        }

        /// <summary>
        /// d is the payload length here. The header size is 26 when the start byte is 201,
        /// otherwise 14. With d = 10 and a start byte of 200, 24 bytes from BaseOffset are summed.
        /// The ushort sum wraps past 65535.
        /// </summary>
        public ushort ComputeChecksum2(short d)
        {
            short m, o;
            ushort y = 0;
            byte size;

            if (((byte[])Buffer2)[BaseOffset] == 201)
                size = 26;
            else
                size = 14;

            o = (short)(size + d);

            for (m = 0; m < o; m++)
                y += ((byte[])Buffer2)[BaseOffset + m];

            return y;
        }

        /// <summary>
        /// The low byte goes at d and the high byte at d + 1, the same order used in the header.
        /// </summary>
        public void WriteUInt16(short d, ushort m)
        {
            ((byte[])Buffer2)[d] = (byte)(m % 256);
            ((byte[])Buffer2)[d + 1] = (byte)((m - (m % 256)) / 256);
        }

        public void SendPacket(ushort d, ushort m, byte o)
        {
            bool b;

            // When ValidateLinkType is true, the request goes through SendRequest with flag 1 and
            // nothing is read back here.
            if (ValidateLinkType())
            {
                SendRequest(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).timeout, o, 1);
                return;
            }

            LinkState = 0;

            b = ExchangeFrame(d, o);
            if (!b)
                return;

            SetSerialReadTimeout(Transport, 100);
            FrameLength = 0;
            FrameOffset = 0;

            ((byte[])Buffer)[FrameLength] = ReadStatusByte();

            // Reading stops when LinkState leaves 0 or when the buffer's last slot has been
            // filled.
            while (LinkState == 0 && FrameLength < ((byte[])Buffer).Length - 1)
            {
                FrameLength++;
                ((byte[])Buffer)[FrameLength] = ReadStatusByte();
            }

            // Getting any bytes past the first resets LinkState to 0.
            if (FrameLength != 0)
            {
                LinkState = 0;
            }
        }

        private void ReadHeaderAt(short d)
        {
            Channel2.Address = ((byte[])Buffer)[d];
            Channel2.Step = ((byte[])Buffer)[d + 1];

            // These bytes hold the frame length in BuildHeader's layout. PayloadSize takes off 14
            // header bytes and 2 checksum bytes, so 26 gives 10.
            Channel2.TimeoutMs = (ushort)(((byte[])Buffer)[d + 3] * 256 + ((byte[])Buffer)[d + 2]);
            Channel2.Interval = (ushort)(((byte[])Buffer)[d + 5] * 256 + ((byte[])Buffer)[d + 4]);
            Channel2.Retries = (ushort)((((byte[])Buffer)[d + 7] * 256) + ((byte[])Buffer)[d + 6]);
            Channel2.Delay = (ushort)((((byte[])Buffer)[d + 9] * 256) + ((byte[])Buffer)[d + 8]);

            Channel2.Channel = ((byte[])Buffer)[d + 10];
            Channel2.Priority = ((byte[])Buffer)[d + 11];
            Channel2.Period = ((byte[])Buffer)[d + 12];
            Channel2.Mode = ((byte[])Buffer)[d + 13];

            Channel2.PayloadSize = (ushort)(Channel2.TimeoutMs - 14 - 2);
        }

        /// <summary>
        /// Does the same as ReadHeaderAt but reads from an array that starts at index 0.
        /// </summary>
        private void ReadHeaderFrom(byte[] d)
        {
            Channel2.Address = d[0];
            Channel2.Step = d[1];

            Channel2.TimeoutMs = (ushort)(d[3] * 256 + d[2]);
            Channel2.Interval = (ushort)(d[5] * 256 + d[4]);
            Channel2.Retries = (ushort)((d[7] * 256) + d[6]);
            Channel2.Delay = (ushort)((d[9] * 256) + d[8]);

            Channel2.Channel = d[10];
            Channel2.Priority = d[11];
            Channel2.Period = d[12];
            Channel2.Mode = d[13];

            Channel2.PayloadSize = (ushort)(Channel2.TimeoutMs - 14 - 2);
        }

        public void SendRequest(int d, byte m, byte o)
        {
            bool b = false;
            byte hwType;

            hwType = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType;

            // The direct path is used only for hwType 7, 10 or 11 together with chType 11. Every
            // other combination is queued.
            switch (hwType)
            {
                case 7:
                case 10:
                case 11:
                    if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 11)
                        b = true;
                    break;
                default:
                    break;
            }

            if (b)
            {
                SendRequestDirect(d, m, o);
            }
            else
            {
                SendRequestQueued(d, m, o);
            }
        }

        public void ParseFrames(ushort d)
        {
            ushort m, o, y;

            if (!ExchangeFrame(d, 238))
                return;

            SetSerialReadTimeout(Transport, 100);
            // After each byte is read, parsing stops at once if LinkState still equals 1001.
            LinkState = 1001;

            for (m = 1; m <= 14; m++)
            {
                ((byte[])Buffer)[m] = ReadStatusByte();
                if (LinkState == 1001)
                    return;
            }

            // Buffer index 1 holds the first header byte, so the frame length is read from bytes 3
            // (low) and 4 (high).
            y = (ushort)((((byte[])Buffer)[4] * 256) + ((byte[])Buffer)[3]);

            // The check stops frames shorter than a header plus checksum and stops indexes past
            // the buffer's end. This also keeps PayloadSize from wrapping around.
            if (y < 14 + 2 || y >= ((byte[])Buffer).Length)
            {
                LinkState = 1002;
                return;
            }

            // The payload and checksum fill indexes 15 through y.
            for (m = 1; m <= y - 14; m++)
            {
                ((byte[])Buffer)[m + 14] = ReadStatusByte();
                if (LinkState == 1001)
                    return;
            }

            if (LinkState != 0)
                return;

            o = 0;
            // For y = 20, bytes 1 to 18 are summed and compared with the value stored at 19 (low)
            // and 20 (high).
            for (m = 1; m <= y - 2; m++)
            {
                o += ((byte[])Buffer)[m];
            }

            m = (ushort)(((byte[])Buffer)[y] * 256 + ((byte[])Buffer)[y - 1]);

            if (m == o)
            {
                LinkState = 0;
                ReadHeaderAt(1);
                FrameOffset = 0;
            }
            else
            {
                LinkState = 1002;
            }
        }
    }
}
