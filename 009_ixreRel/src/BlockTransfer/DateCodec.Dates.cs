using System.Runtime.CompilerServices;
using ixreRel.NetTypes;

namespace BlockTransfer
{
    partial class DateCodec
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ComputeStatus(ushort d, byte m)
        {
            bool o;
            if (!(o = TryOpen()))
                return 2017;
            o = CheckLinkParams(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);
            if (!o)
                return 1003;
            o = CheckChannelType(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);
            if (!o)
                return 1003;
            SendPending();
            ParseResponseFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, d, 0, 1);
            Shutdown();
            return StatusCode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        byte LookupTableValue(byte d)
        {
            byte m = d;
            if (!(m < 76)) m = (byte)(m - 76); else m = (byte)(m + 24);
            return ((byte[])CodeTable)[m];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        byte ComputeLeapOffset(byte d)
        {
            byte m = 1;
            if (d % 4 != 0 && d != 0)
                m = 0;
            return m;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        byte AdjustFieldBytes(ref byte d, ref byte m, ref byte o)
        {
            byte y = LookupTableValue(d);
            byte ak;
            if (m < 10)
            {
                ak = (byte)(d + 21);
            }
            else if (m != 10)
            {
                ak = (byte)(d + 22);
            }
            else
            {
                byte limit = 11;
                if (y == 1) limit++;
                if (o >= limit) ak = (byte)(d + 22);
                else ak = (byte)(d + 21);
            }
            if (!(ak < 100)) ak -= 100;
            d = ak;
            return y;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ConvertDateParts(ref byte d, ref byte m, ref byte o)
        {
            byte y = AdjustFieldBytes(ref d, ref m, ref o);
            byte leap = ComputeLeapOffset(d);
            byte index = (byte)((m - 1) * 2);
            byte offset = ((byte[])LookupTable)[index];
            byte limit = ((byte[])LookupTable)[index + 1];
            if (y == 1)
                offset--;
            else if (leap == 1 && m == 12)
                limit++;
            byte day = (byte)(o + offset);
            byte shift = 2;
            if (day > limit)
            {
                day -= limit;
                shift = 3;
            }
            o = day;
            byte month = (byte)(m + shift);
            if (month >= 13) m = (byte)(month - 12);
            else m = month;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        DATE_TYPE ShiftYearBase(DATE_TYPE d)
        {
            DATE_TYPE m = d;
            if (d.y < 1376 || d.y > 1475)
                m.y = 0;
            return m;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ushort PackDate(DATE_TYPE d)
        {
            ushort m = (ushort)(d.y - 2000);
            m <<= 9;
            ushort o = (ushort)(d.m << 5);
            o &= 480;
            m = (ushort)(m + o + d.d);
            return m;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DATE_TYPE DecodeDate(DATE_TYPE d)
        {
            DATE_TYPE o = ShiftYearBase(d);
            if (o.y == 0)
                return o;
            byte m;
            if (o.y < 1400) m = (byte)(o.y - 1300);
            else m = (byte)(o.y - 1400);
            ConvertDateParts(ref m, ref o.m, ref o.d);
            o.y = (short)(2000 + m);
            return o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DATE_TYPE EncodeDate(DATE_TYPE d)
        {
            DATE_TYPE o = d;
            if (d.y < 2000 || d.y > 2090)
            {
                o.y = 0;
                return o;
            }
            byte m = (byte)(o.y - 2000);
            ConvertDatePartsReverse(ref m, ref o.m, ref o.d);
            if (m < 76) o.y = (short)(1400 + m);
            else o.y = (short)(1300 + m);
            return o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        byte ApplyDateDelta(ref byte d, ref byte m, ref byte o)
        {
            byte y = ComputeLeapOffset(d);
            byte delta;
            if (m > 3)
            {
                delta = 21;
            }
            else if (m == 3)
            {
                byte limit = 20;
                if (y == 1) limit--;
                delta = o > limit ? (byte)21 : (byte)22;
            }
            else
            {
                delta = 22;
            }
            byte year = d;
            if (year < delta) year = (byte)(d + 100);
            d = (byte)(year - delta);
            return y;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        byte GetTableValue(byte d)
        {
            return LookupTableValue(d);
        }
    }
}
