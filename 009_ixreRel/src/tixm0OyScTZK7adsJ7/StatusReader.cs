using System;
using System.IO.Ports;
using System.Windows.Forms;
using YSQDtqmTw6qQJIDrrX;
using FeatureFlags;

namespace tixm0OyScTZK7adsJ7
{
    internal class StatusReader : VOhMRftbtorem6heEp
    {
        private const ushort StatusCommand = 6;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WriteFrame(bool primary)
        {
            short mode, pos;
            ushort checksum;

            if (!FeatureFlags.FeatureFlags.UBeoGcBbhT(896))
            {
                return;
            }

            pos = 0;
            mode = (short)(primary ? 0 : 1);

            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType != 10 && !CheckHardwareFlag())
            {
                EncodeFrame(6, mode, ref pos);
                if (!primary)
                {
                    ((byte[])Buffer2)[BufferOffset + 25] = 1;
                }
                Cursor = (short)(BufferOffset + 25 + mode + 4);
                checksum = ComputeChecksum2(mode);
                ((byte[])Buffer2)[Cursor - 4] = (byte)(checksum / 256);
                ((byte[])Buffer2)[Cursor - 3] = (byte)(checksum % 256);
                ((byte[])Buffer2)[Cursor - 2] = 255;
                ((byte[])Buffer2)[Cursor - 1] = 255;
                return;
            }

            BuildHeader(ref pos, mode, 6, 1);
            if (mode == 1)
            {
                ((byte[])Buffer2)[pos] = 1;
                pos++;
            }
            checksum = ComputeChecksum(mode);
            WriteUInt16(pos, checksum);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsExtendedHeader()
        {
            if (!IsHwTypeAllowed())
            {
                return false;
            }
            return Buffer[0] == 200 && Buffer[1] == 14 && Buffer[2] == 16;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ParseResponse(ref bool shortReply)
        {
            ushort index = 0, sum = 0;

            if (FeatureFlags.FeatureFlags.UBeoGcBbhT(900))
            {
                return;
            }

            shortReply = false;

            if (!CheckChannelType())
            {
                if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType != 10)
                {
                    XxG4DI9CJV(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).timeout);
                    return;
                }
                if (!VerifyResponse(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).timeout, 238))
                {
                    return;
                }

                SetReadTimeout(Channel, 100);
                ambmA0faZ3 = 1001;
                ChunkIndex = 0;

                for (index = 0; index < 4; index++)
                {
                    Buffer[index] = ReadResult();
                    if (ambmA0faZ3 == 1001)
                    {
                        return;
                    }
                }

                if (IsExtendedHeader())
                {
                    for (index = 4; index < 16; index++)
                    {
                        Buffer[index] = ReadResult();
                        if (ambmA0faZ3 == 1001)
                        {
                            return;
                        }
                    }
                    if (Buffer[13] == 85)
                    {
                        ambmA0faZ3 = 2043;
                        return;
                    }
                }

                ChunkIndex = Buffer[3];
                if (ChunkIndex == 2 && Buffer[0] == 170 && Buffer[1] == 85)
                {
                    shortReply = true;
                    ambmA0faZ3 = 0;
                    return;
                }

                for (index = 0; index < ChunkIndex; index++)
                {
                    Buffer[index] = ReadResult();
                    if (ambmA0faZ3 == 1001)
                    {
                        return;
                    }
                }
                if (ambmA0faZ3 != 0)
                {
                    return;
                }

                sum = (ushort)ChunkIndex;
                for (index = 0; index < ChunkIndex - 2; index++)
                {
                    sum += Buffer[index];
                }
                index = (ushort)(Buffer[ChunkIndex - 2] * 256 + Buffer[ChunkIndex - 1]);
                if (index == sum)
                {
                    ambmA0faZ3 = 0;
                }
                else
                {
                    ambmA0faZ3 = 1002;
                }
                return;
            }

            SendPacket(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).timeout, 238, 1);
            if (ambmA0faZ3 == 1001)
            {
                return;
            }
            ambmA0faZ3 = 1001;

            if (IsExtendedHeader() && Buffer[13] == 85)
            {
                ambmA0faZ3 = 2043;
                return;
            }

            ChunkIndex = Buffer[BaseOffset + 3];
            if (ChunkIndex == 2 && Buffer[BaseOffset] == 170 && Buffer[BaseOffset + 1] == 85)
            {
                shortReply = true;
                ambmA0faZ3 = 0;
                return;
            }

            sum = (ushort)ChunkIndex;
            for (index = 0; index < ChunkIndex - 2; index++)
            {
                sum += Buffer[BaseOffset + 4 + index];
            }
            index = (ushort)(Buffer[BaseOffset + 4 + (ChunkIndex - 2)] * 256 + Buffer[BaseOffset + 4 + (ChunkIndex - 1)]);
            if (index == sum)
            {
                ambmA0faZ3 = 0;
            }
            else
            {
                ambmA0faZ3 = 1002;
            }
            BaseOffset += 4;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ushort ReadUInt16Le(short offset)
        {
            return (ushort)(Buffer[offset + 1] * 256 + Buffer[offset]);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private uint ReadUInt32Le(short offset)
        {
            return ((uint)Buffer[offset + 3] << 24) + ((uint)Buffer[offset + 2] << 16) + ((uint)Buffer[offset + 1] << 8) + Buffer[offset];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private long ReadPersonId(short offset)
        {
            long value = 0;
            uint low = 0;
            if (!FeatureFlags.FeatureFlags.UBeoGcBbhT(904))
            {
                low = (((uint)Buffer[offset + 3] << 24) + ((uint)Buffer[offset + 2] << 16) + ((uint)Buffer[offset + 1] << 8) + Buffer[offset]);
                value = Buffer[offset + 4];
                value <<= 32;
            }
            value += low;
            return value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private uint ReadSerial(short offset)
        {
            return ((uint)Buffer[offset + 3] << 24) + ((uint)Buffer[offset + 2] << 16) + ((uint)Buffer[offset + 1] << 8) + Buffer[offset];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ushort ReadWord(short offset)
        {
            return ((ushort)((Buffer[offset + 1] << 8) + Buffer[offset]));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillStatus(ref ixreRel.NetTypes.PW_STATUS_TYPE status)
        {
            byte i;
            short fpsOffset;
            byte hwType;

            if (!FeatureFlags.FeatureFlags.UBeoGcBbhT(908))
            {
                return;
            }

            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 10)
            {
                BaseOffset += 14;
                BaseOffset += 5;
            }

            status.ser = ReadSerial(BaseOffset);
            for (i = 0; i < 3; i++)
            {
                status.ver[(int)i] = Buffer[BaseOffset + 4 + i];
            }
            status.sysCode = (ushort)((Buffer[BaseOffset + 7] << 8) + Buffer[BaseOffset + 8]);
            status.sysId = Buffer[BaseOffset + 17];
            status.dateType = Buffer[BaseOffset + 25];
            for (i = 0; i < 7; i++)
            {
                status.dateTime[(int)i] = Buffer[BaseOffset + 26 + i];
            }
            status.memPercent = Buffer[BaseOffset + 33];
            status.grpCodes[0] = (ushort)(Buffer[BaseOffset + 34] * 100 + Buffer[BaseOffset + 35] * 10 + Buffer[BaseOffset + 36]);
            status.grpCodes[1] = (ushort)(Buffer[BaseOffset + 37] * 100 + Buffer[BaseOffset + 38] * 10 + Buffer[BaseOffset + 39]);
            status.reader1 = Buffer[BaseOffset + 40];
            status.readerActive = Buffer[BaseOffset + 41];
            status.fCards = (ushort)((Buffer[BaseOffset + 42] << 8) + Buffer[BaseOffset + 43]);
            status.records = (ushort)((Buffer[BaseOffset + 44] << 8) + Buffer[BaseOffset + 45]);
            status.grpCodes[2] = (ushort)(Buffer[BaseOffset + 50] * 100 + Buffer[BaseOffset + 51] * 10 + Buffer[BaseOffset + 52]);
            status.grpCodes[3] = (ushort)(Buffer[BaseOffset + 53] * 100 + Buffer[BaseOffset + 54] * 10 + Buffer[BaseOffset + 55]);
            status.grpCodes[4] = (ushort)(Buffer[BaseOffset + 56] * 100 + Buffer[BaseOffset + 57] * 10 + Buffer[BaseOffset + 58]);
            for (i = 0; i < 3; i++)
            {
                status.biosVer[(int)i] = Buffer[BaseOffset + 59 + i];
            }
            status.repeat_secs = (ushort)(Buffer[BaseOffset + 62 + 32] * 256 + Buffer[BaseOffset + 62 + 31]);
            status.reader2 = Buffer[BaseOffset + 66];
            status.sup_iso_mode = Buffer[BaseOffset + 69];
            if (status.sup_iso_mode != 48 && status.sup_iso_mode != 49)
            {
                status.sup_iso_mode = 48;
            }

            status.gprsStatus = Buffer[BaseOffset + 70];
            status.gprsType = Buffer[BaseOffset + 71];
            status.gprsSignal = Buffer[BaseOffset + 72];
            status.gprsFlags = Buffer[BaseOffset + 73];
            status.simType = Buffer[BaseOffset + 74];
            status._operator = Buffer[BaseOffset + 75];
            status.credit = Buffer[BaseOffset + 76] + ((uint)Buffer[BaseOffset + 77] << 8) + ((uint)Buffer[BaseOffset + 78] << 16) + ((uint)Buffer[BaseOffset + 79] << 24);

            hwType = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType;
            if (hwType == 6)
            {
                status.sybsNo = Buffer[BaseOffset + 70];
                status.msgsNo = Buffer[BaseOffset + 71];
                status.times = ReadUInt16Le((short)(BaseOffset + 72));
                fpsOffset = (short)(BaseOffset + 74);
                status.fps = ((uint)Buffer[fpsOffset + 2] << 16) + ((uint)Buffer[fpsOffset + 1] << 8) + Buffer[fpsOffset];
                status.newFps = ReadUInt16Le((short)(BaseOffset + 77));
                status.fcs = ReadUInt16Le((short)(BaseOffset + 79));
                status.newFcs = ReadUInt16Le((short)(BaseOffset + 81));
                status.persNo = ReadUInt16Le((short)(BaseOffset + 93));
                status.firstPers = ReadPersonId((short)(BaseOffset + 95));
                status.lastPers = ReadPersonId((short)(BaseOffset + 100));
                return;
            }

            if (hwType != 8 && hwType != 9 && hwType != 13 && hwType != 14)
            {
                return;
            }

            status.vade_sign = Buffer[BaseOffset + 70];
            status.food_sign = Buffer[BaseOffset + 71];
            status.meals_sign = Buffer[BaseOffset + 72];
            status.ticket_sign = Buffer[BaseOffset + 73];
            status.guest_sign = Buffer[BaseOffset + 74];
            status.precell_sign = Buffer[BaseOffset + 75];
            status.link_enc_disable = Buffer[BaseOffset + 100];
            status.link_code1 = Buffer[BaseOffset + 101];
            status.link_code2 = Buffer[BaseOffset + 102];
            status.auth_tries = Buffer[BaseOffset + 103];
            status.pers_sign = Buffer[BaseOffset + 104];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short ExchangeStatus(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, bool primary, ref ixreRel.NetTypes.PW_STATUS_TYPE status)
        {
            int attempt;
            bool shortReply = false;
            short result;

            if (FeatureFlags.FeatureFlags.UBeoGcBbhT(912))
            {
                result = 2043;
            }
            else
            {
                LinkParams = linkParams;

                if (!pOwxnRTJG())
                {
                    return 2017;
                }
                if (!ConfigurePort(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false))
                {
                    return 1003;
                }
                if (!CheckChannelAccess(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true))
                {
                    return 1003;
                }

                WriteFrame(primary);
                result = 1001;

                for (attempt = 1; attempt <= ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry; attempt++)
                {
                    RunLinkLoop();
                    ParseResponse(ref shortReply);
                    if (ambmA0faZ3 == 0)
                    {
                        break;
                    }
                    if (ambmA0faZ3 == 2043)
                    {
                        result = 2043;
                        break;
                    }
                }
            }

            if (ambmA0faZ3 == 0)
            {
                if (shortReply)
                {
                    result = 1004;
                }
                else
                {
                    result = 0;
                    FillStatus(ref status);
                    if (status.link_enc_disable != 96 && status.link_code1 == 97)
                    {
                        result = 2039;
                    }
                }
            }

            ProbePort();
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetReadTimeout(object port, int timeout)
        {
            ((SerialPort)port).ReadTimeout = timeout;
        }
    }
}
