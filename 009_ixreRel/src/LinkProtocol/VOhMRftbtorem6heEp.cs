using System;
using ixreRel.NetTypes;

namespace LinkProtocol
{
    partial class VOhMRftbtorem6heEp
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short ResolveStatus(
                            ushort d,
                            Byte m)
        {
            short o;
            Boolean y;

            y = pOwxnRTJG();
            if (!y)
            {
                o = 2017;
                return o;
            }

            y = ConfigurePort(((LINK_PARAMS_TYPE)LinkParams).sysNo, false);
            if (y)
                y = CheckChannelAccess(((LINK_PARAMS_TYPE)LinkParams).sysNo, true);

            if (!y)
            {
                o = 1003;
                return o;
            }

            RunLinkLoop();
            WriteRegister(true, ((LINK_PARAMS_TYPE)LinkParams).maxRetry, d, 0, 1);
            ProbePort();
            o = ambmA0faZ3;
            return o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Byte MapByteThroughTable(
                             Byte d)
        {
            Byte m,
                 o;
            Boolean y;

            m = d;

            y = (m >= 76);
            if (y)
                m -= 76;
            else
                m += 24;

            o = ((Byte[])ByteLookupTable)[m];
            return o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Byte ComputeLeapAdjustment(
                                Byte d)
        {
            Byte m;
            Boolean o = (d % 4 == 0 ? false : true);
            if (d == 0 || !o)
                m = 1;
            else
                m = 0;
            return m;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Byte ComputeSerialPart(
                                ref Byte d,
                                ref Byte m,
                                ref Byte o)
        {
            Byte y,
                 @as = 11,
                 ba;
            Boolean bc;

            y = MapByteThroughTable(d);

            if (y == 1)
                @as += 1;

            bc = m > 10 || (m == 10 && o >= @as);
            if (bc)
                ba = (Byte)(d + 22);
            else
                ba = (Byte)(d + 21);

            if (ba >= 100)
                ba -= 100;

            d = ba;
            return y;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ConvertDateParts(
                                ref Byte d,
                                ref Byte m,
                                ref Byte o)
        {
            Byte y = ComputeSerialPart(ref d, ref m, ref o),
                 @as = ComputeLeapAdjustment(d),
                 ba = (Byte)((m - 1) * 2),
                 bb = ((Byte[])MonthLengthTable)[ba],
                 bc = ((Byte[])MonthLengthTable)[ba + 1];
            Boolean bd;

            if (y == 1)
                bb--;
            else if (@as == 1 && m == 12)
                bc++;

            ba = (Byte)(o + bb);
            bd = (ba > bc);
            if (bd)
            {
                ba = (Byte)(ba - bc);
                bc = 3;
            }
            else
                bc = 2;
            o = ba;

            ba = (Byte)(m + bc);
            if (ba >= 13)
                m = (Byte)(ba - 12);
            else
                m = ba;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private DATE_TYPE NormalizeLegacyDate(
                                    DATE_TYPE d)
        {
            DATE_TYPE m = d,
                      o;

            if (d.y < 1376 || d.y > 1475)
                m.y = 0;

            o = m;
            return o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ushort PackDate(
                                DATE_TYPE d)
        {
            ushort m,
                   o,
                   y;

            m = (ushort)(d.y - 2000);

            m <<= 9;

            o = d.m;
            o <<= 0x5;
            o &= 480;

            m = (ushort)(m + o + d.d);

            y = m;

            return y;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DATE_TYPE ConvertFromLegacyDate(
                                   DATE_TYPE d)
        {
            Byte m;
            DATE_TYPE o,
                      y;
            Boolean @as;

            o = NormalizeLegacyDate(d);
            if (o.y != 0)
            {
                @as = (o.y < 1400);
                if (@as)
                    m = (Byte)(o.y - 1300);
                else
                    m = (Byte)(o.y - 1400);

                ConvertDateParts(ref m, ref o.m, ref o.d);
                o.y = (Int16)(2000 + m);
            }
            y = o;
            return y;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DATE_TYPE ConvertToLegacyDate(
                                   DATE_TYPE d)
        {
            Byte m;
            DATE_TYPE o,
                      y;
            Boolean @as;

            o = d;
            @as = d.y >= 2000 && d.y <= 2090;
            if (@as)
            {
                m = (Byte)(o.y - 2000);
                I4T4J9DNXl(ref m, ref o.m, ref o.d);
                if (m < 76)
                    o.y = (Int16)(1400 + m);
                else
                    o.y = (Int16)(1300 + m);
            }
            else
                o.y = 0;

            y = o;
            return y;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Byte ComputeDeltaBytes(
                              ref Byte i,
                              ref Byte d,
                              ref Byte m)
        {
            Byte o,
                 y,
                 @as,
                 ba,
                 bb;

            y = ComputeLeapAdjustment(i);
            if (d > 3)
                ba = 21;
            else if (d == 3)
            {
                bb = 20;
                if (y == 1)
                    bb--;
                ba = (Byte)(m > bb ? 21 : 22);
            }
            else
                ba = 22;

            @as = i;
            if (@as < ba)
                @as = (Byte)(i + 100);
            i = (Byte)(@as - ba);

            o = y;
            return o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Byte MapByteValue(Byte d)
        {
            return MapByteThroughTable(d);
        }
    }
}
