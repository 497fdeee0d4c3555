using System;
using System.IO.Ports;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Resources;
using System.Xml.Serialization;
using TAPI3Lib;
using ixreRel;

namespace AckSupport
{
    internal class StatusProtocol : BlockTransfer.DateCodec
    {
        private const ushort StatusCommand = 6;

        public void SendCommand(bool d)
        {
            short m, o;
            ushort y;

            o = 0;
            m = 0;
            if (!d)
                m++;

            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 10 || IsSpecialHardware())
            {
                BuildHeader(ref o, m, StatusCommand, 1);
                if (m == 1)
                {
                    ((byte[])Buffer2)[(int)o] = 1;
                    o++;
                }
                y = ComputeChecksum2(m);
                WriteUInt16(o, y);
                return;
            }

            WriteFrame(StatusCommand, m, ref o);
            if (!d)
                ((byte[])Buffer2)[BaseOffset + 25] = 1;

            FrameLength = (short)(BaseOffset + 25 + m + 4);
            y = ComputeChecksum(m);
            ((byte[])Buffer2)[FrameLength - 4] = (byte)(y / 256);

            ((byte[])Buffer2)[FrameLength - 3] = (byte)(y % 256);

            ((byte[])Buffer2)[FrameLength - 2] = 255;

            ((byte[])Buffer2)[FrameLength - 1] = 255;
        }

        private bool IsExtendedFrame()
        {
            return IsHwTypeSupported() &&
                   ((byte[])Buffer)[0] == 200 &&
                   ((byte[])Buffer)[1] == 14 &&
                   ((byte[])Buffer)[2] == 16;
        }

        public void ParseResponse(ref bool d)
        {
            ushort m, o;

            d = false;

            if (ValidateLinkType())
            {
                ApplyLinkSettings(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).timeout, 238, 1);
                if (StatusCode == 1001)
                    return;

                StatusCode = 1001;
                if (IsExtendedFrame() && ((byte[])Buffer)[13] == 85)
                {
                    StatusCode = 2043;
                    return;
                }

                ByteIndex = ((byte[])Buffer)[BaseIndex + 3];
                if (ByteIndex == 2 &&
                    ((byte[])Buffer)[BaseIndex] == 170 &&
                    ((byte[])Buffer)[BaseIndex + 1] == 85)
                {
                    d = true;
                    StatusCode = 0;
                    return;
                }

                o = (ushort)ByteIndex;
                for (m = 0; m < ByteIndex - 2; m++)
                {
                    o += ((byte[])Buffer)[BaseIndex + 4 + m];
                }
                m = (ushort)((((byte[])Buffer)[BaseIndex + 4 + (ByteIndex - 2)]) * 256 + ((byte[])Buffer)[BaseIndex + 4 + (ByteIndex - 1)]);

                if (m == o)
                    StatusCode = 0;
                else
                    StatusCode = 1002;

                BaseIndex += 4;
                return;
            }

            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 10)
            {
                ReceiveIoResponse(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).timeout);
                return;
            }

            if (!ReadResponse(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).timeout, 238))
                return;

            SetReadTimeout(Transport, 100);
            StatusCode = 1001;
            ByteIndex = 0;

            m = 0;
            while (m < 4)
            {
                ((byte[])Buffer)[(int)m] = ReadStatusByte();
                if (StatusCode == 1001)
                    return;
                m++;
            }

            if (IsExtendedFrame())
            {
                m = 4;
                while (m < 16)
                {
                    ((byte[])Buffer)[(int)m] = ReadStatusByte();
                    if (StatusCode == 1001)
                        return;
                    m++;
                }

                if (((byte[])Buffer)[13] == 85)
                {
                    StatusCode = 2043;
                    return;
                }
            }

            ByteIndex = ((byte[])Buffer)[3];
            if (ByteIndex == 2 &&
                ((byte[])Buffer)[0] == 170 &&
                ((byte[])Buffer)[1] == 85)
            {
                d = true;
                StatusCode = 0;
                return;
            }

            m = 0;
            while (m < ByteIndex)
            {
                ((byte[])Buffer)[(int)m] = ReadStatusByte();
                if (StatusCode == 1001)
                    return;
                m++;
            }

            if (StatusCode != 0)
                return;

            o = (ushort)ByteIndex;
            m = 0;
            while (m < ByteIndex - 2)
            {
                o += ((byte[])Buffer)[m];
                m++;
            }
            m = (ushort)((((byte[])Buffer)[ByteIndex - 2]) * 256 + ((byte[])Buffer)[ByteIndex - 1]);

            if (m == o)
                StatusCode = 0;
            else
                StatusCode = 1002;
        }

        private ushort ReadUInt16(short d)
        {
            ushort m;

            m = (ushort)((((byte[])Buffer)[d + 1] << 8) + ((byte[])Buffer)[d]);
            return m;
        }

        private uint ReadUInt32(short d)
        {
            uint m;

            m = (uint)((((byte[])Buffer)[d + 3] << 24) + (((byte[])Buffer)[d + 2] << 16) + (((byte[])Buffer)[d + 1] << 8) + ((byte[])Buffer)[d + 0]);
            return m;
        }

        private long ReadInt40(short d)
        {
            long m;
            uint o;
            long y;

            o = (uint)((((byte[])Buffer)[d + 3] << 24) + (((byte[])Buffer)[d + 2] << 16) + (((byte[])Buffer)[d + 1] << 8) + ((byte[])Buffer)[d + 0]);

            m = ((byte[])Buffer)[d + 4];
            m <<= 32;
            m += o;
            y = m;

            return y;
        }

        private uint ReadSerial(short d)
        {
            return (uint)((((byte[])Buffer)[d + 3] << 24) + (((byte[])Buffer)[d + 2] << 16) + (((byte[])Buffer)[d + 1] << 8) + ((byte[])Buffer)[d + 0]);
        }

        private ushort ReadWord(short d)
        {
            return (ushort)((((byte[])Buffer)[d + 1] << 8) + ((byte[])Buffer)[d + 0]);
        }

        private void ParseStatus(ref ixreRel.NetTypes.PW_STATUS_TYPE d)
        {
            byte m;
            short o;
            bool y;

            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 10)
                BaseIndex += 19;

            d.ser = ReadSerial(BaseIndex);

            m = 0;
            while (m < 3)
            {
                d.ver[m] = ((byte[])Buffer)[BaseIndex + 4 + m];
                m++;
            }
            d.sysCode = (ushort)((((byte[])Buffer)[BaseIndex + 7] << 8) + ((byte[])Buffer)[BaseIndex + 8]);
            d.sysId = ((byte[])Buffer)[BaseIndex + 17];
            d.dateType = ((byte[])Buffer)[BaseIndex + 25];

            m = 0;
            while (m < 7)
            {
                d.dateTime[m] = ((byte[])Buffer)[BaseIndex + 26 + m];
                m++;
            }

            d.memPercent = ((byte[])Buffer)[BaseIndex + 33];

            d.grpCodes[0] = (ushort)(((byte[])Buffer)[BaseIndex + 34] * 100 +
                                    ((byte[])Buffer)[BaseIndex + 35] * 10 +
                                    ((byte[])Buffer)[BaseIndex + 36]);

            d.grpCodes[1] = (ushort)(((byte[])Buffer)[BaseIndex + 37] * 100 +
                                    ((byte[])Buffer)[BaseIndex + 38] * 10 +
                                    ((byte[])Buffer)[BaseIndex + 39]);

            d.reader1 = ((byte[])Buffer)[BaseIndex + 40];

            d.readerActive = ((byte[])Buffer)[BaseIndex + 41];

            d.fCards = (ushort)((((byte[])Buffer)[BaseIndex + 42] << 8) +
                                ((byte[])Buffer)[BaseIndex + 43]);

            d.records = (ushort)((((byte[])Buffer)[BaseIndex + 44] << 8) +
                                ((byte[])Buffer)[BaseIndex + 45]);

            d.grpCodes[2] = (ushort)(((byte[])Buffer)[BaseIndex + 50] * 100 +
                                    ((byte[])Buffer)[BaseIndex + 51] * 10 +
                                    ((byte[])Buffer)[BaseIndex + 52]);

            d.grpCodes[3] = (ushort)(((byte[])Buffer)[BaseIndex + 53] * 100 +
                                    ((byte[])Buffer)[BaseIndex + 54] * 10 +
                                    ((byte[])Buffer)[BaseIndex + 55]);

            d.grpCodes[4] = (ushort)(((byte[])Buffer)[BaseIndex + 56] * 100 +
                                    ((byte[])Buffer)[BaseIndex + 57] * 10 +
                                    ((byte[])Buffer)[BaseIndex + 58]);

            m = 0;
            while (m < 3)
            {
                d.biosVer[m] = ((byte[])Buffer)[BaseIndex + 59 + m];
                m++;
            }

            d.repeat_secs = (ushort)((((byte[])Buffer)[BaseIndex + 94] * 256) + ((byte[])Buffer)[BaseIndex + 93]);

            d.reader2 = ((byte[])Buffer)[BaseIndex + 66];

            d.sup_iso_mode = ((byte[])Buffer)[BaseIndex + 69];
            if (d.sup_iso_mode != 48 && d.sup_iso_mode != 49)
                d.sup_iso_mode = 48;

            d.gprsStatus = ((byte[])Buffer)[BaseIndex + 70];

            d.gprsType = ((byte[])Buffer)[BaseIndex + 71];

            d.gprsSignal = ((byte[])Buffer)[BaseIndex + 72];

            d.gprsFlags = ((byte[])Buffer)[BaseIndex + 73];

            d.simType = ((byte[])Buffer)[BaseIndex + 74];

            d._operator = ((byte[])Buffer)[BaseIndex + 75];

            d.credit = ((byte[])Buffer)[BaseIndex + 76] +
                        ((uint)((byte[])Buffer)[BaseIndex + 77] << 8) +
                        ((uint)((byte[])Buffer)[BaseIndex + 78] << 16) +
                        ((uint)((byte[])Buffer)[BaseIndex + 79] << 24);

            y = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType == 6;
            if (y)
            {
                d.sybsNo = ((byte[])Buffer)[BaseIndex + 70];

                d.msgsNo = ((byte[])Buffer)[BaseIndex + 71];

                d.times = ReadUInt16(72);

                o = (short)(BaseIndex + 74);
                d.fps = (uint)((((byte[])Buffer)[o + 2] << 16) + (((byte[])Buffer)[o + 1] << 8) + ((byte[])Buffer)[o]);

                d.newFps = ReadUInt16((short)(BaseIndex + 77));

                d.fcs = ReadUInt16((short)(BaseIndex + 79));

                d.newFcs = ReadUInt16((short)(BaseIndex + 81));

                d.persNo = ReadUInt16((short)(BaseIndex + 93));

                d.firstPers = ReadInt40((short)(BaseIndex + 95));

                d.lastPers = ReadInt40((short)(BaseIndex + 100));
                return;
            }

            if ((((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType != 8) &&
                (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType != 9) &&
                (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType != 13) &&
                (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType != 14) &&
                (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType != 15) &&
                (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType != 16))
                return;

            d.vade_sign = ((byte[])Buffer)[BaseIndex + 70];

            d.food_sign = ((byte[])Buffer)[BaseIndex + 71];

            d.meals_sign = ((byte[])Buffer)[BaseIndex + 72];

            d.ticket_sign = ((byte[])Buffer)[BaseIndex + 73];

            d.guest_sign = ((byte[])Buffer)[BaseIndex + 74];

            d.precell_sign = ((byte[])Buffer)[BaseIndex + 75];

            d.link_enc_disable = ((byte[])Buffer)[BaseIndex + 100];

            d.link_code1 = ((byte[])Buffer)[BaseIndex + 101];

            d.link_code2 = ((byte[])Buffer)[BaseIndex + 102];

            d.auth_tries = ((byte[])Buffer)[BaseIndex + 103];

            d.pers_sign = ((byte[])Buffer)[BaseIndex + 104];

            if (((byte[])Buffer)[BaseIndex + 105] == 96)
                d.in_onlineF = true;
            else
                d.in_onlineF = false;

            if (((byte[])Buffer)[BaseIndex + 106] == 96)
                d.full_onlineF = true;
            else
                d.full_onlineF = false;
        }

        public short RunLinkSession(ixreRel.NetTypes.LINK_PARAMS_TYPE d, bool m, ref ixreRel.NetTypes.PW_STATUS_TYPE o)
        {
            int y;
            bool t;
            short ac;

            t = false;
            ac = 0;
            LinkParams = d;

            if (!IsLinkReady())
                return 2017;

            if (!CheckLinkParams(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false))
                return 1003;

            if (!CheckChannelType(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true))
                return 1003;

            SendCommand(m);
            ac = 1001;

            y = 1;
            while (y <= ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry)
            {
                SendPending();
                ParseResponse(ref t);

                if (StatusCode == 0) break;

                if (StatusCode == 2043)
                {
                    ac = 2043;
                    break;
                }
                y++;
            }

            if (StatusCode == 0)
            {
                if (t)
                {
                    ac = 1004;
                }
                else
                {
                    ac = 0;
                    ParseStatus(ref o);
                    if (o.link_enc_disable != 96 && o.link_code1 == 97)
                        ac = 2039;
                }
            }

            Shutdown();
            return ac;
        }

        internal static void SetReadTimeout(object d, int m)
        {
            ((SerialPort)d).ReadTimeout = m;
        }
    }
}
