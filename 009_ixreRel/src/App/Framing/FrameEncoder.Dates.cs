/*
 * Converts dates between the Solar Hijri and Gregorian calendars and packs them into 16-bit
 * values. ExpandDate checks the Solar Hijri year range, reduces the year to two digits and passes
 * it to DecodeBytes, which first shifts the year with ScanByte and then moves the month and day
 * using the month pairs in decodeTable. ResolveDate does the reverse: ReadCode shifts the
 * Gregorian year, and DecodeBlock moves the month and day using packedTable. Both paths work on a
 * two-digit year in place through ref bytes, and a year of 0 marks a date that was rejected.
 */
using System.Runtime.CompilerServices;
using static ixreRel.NetTypes;

namespace App.Framing
{
    internal partial class FrameEncoder
    {
        /// <summary>
        /// Turns a two-digit Solar Hijri year into a two-digit Gregorian year in place and returns
        /// the TranslateCode flag (1 means leap). Example: d=2 (1402) with m=11 gives 2+22=24, and
        /// with m=1 it gives 2+21=23.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte ScanByte(ref byte d, ref byte m, ref byte o)
        {
            if (FeatureFlags.FeatureFlags.HasFeature(128))
            {
                d = 0;
                return 0;
            }

            byte leap = TranslateCode(d);
            bool afterNewYear;

            // Months 1 to 9 are still before January 1, and months 11 and 12 are after it. In
            // month 10, January 1 falls on day 11, or on day 12 when leap is 1.
            if (m < 10)
            {
                afterNewYear = false;
            }
            else if (m != 10)
            {
                afterNewYear = true;
            }
            else
            {
                byte firstDay = 11;

                if (leap == 1)
                    firstDay++;

                afterNewYear = o >= firstDay;
            }

            byte year = (byte)(d + (afterNewYear ? 22 : 21));

            // Keeps the result to two digits, so 99+22=121 becomes 21.
            if (year >= 100)
                year -= 100;

            d = year;
            return leap;
        }

        /// <summary>
        /// Each month's decodeTable pair holds the day offset to add and the length of the target
        /// month; the pair is read at index (m-1)*2. When the feature check fails, the date is left
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DecodeBytes(ref byte d, ref byte m, ref byte o)
        {
            if (!FeatureFlags.FeatureFlags.HasFeature(132))
                return;

            byte leap = ScanByte(ref d, ref m, ref o);
            byte alignment = ComputeAlignment(d);
            byte index = (byte)((m - 1) * 2);
            byte offset = ((byte[])decodeTable)[(int)index];
            byte length = ((byte[])decodeTable)[index + 1];

            if (leap == 1)
            {
                offset--;
            }
            else if (alignment == 1 && m == 12)
            {
                length++;
            }

            byte day = (byte)(o + offset);
            byte monthShift;

            // A day past the month length spills into the next Gregorian month, so the shift
            // becomes 3 instead of 2. Example: m=11 and a spill give 14, which wraps to 2.
            if (day > length)
            {
                o = (byte)(day - length);
                monthShift = 3;
            }
            else
            {
                o = day;
                monthShift = 2;
            }

            byte month = (byte)(m + monthShift);
            m = month >= 13 ? (byte)(month - 12) : month;
        }

        /// <summary>
        /// Any year outside 1376 to 1475 becomes 0, which callers treat as rejected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DATE_TYPE NormalizeDate(DATE_TYPE d)
        {
            DATE_TYPE result = d;

            if (d.y < 1376 || d.y > 1475)
                result.y = 0;

            return result;
        }

        /// <summary>
        /// Layout: year-2000 in bits 9 to 15, month in bits 5 to 8 (480 masks it to four bits), and
        /// day in bits 0 to 4, with the day added unmasked. Example: 2024-03-15 gives
        /// 24&lt;&lt;9=12288, plus 96, plus 15, which is 12399.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ushort PackDate(DATE_TYPE d)
        {
            ushort packed = (ushort)(d.y - 2000);
            packed <<= 9;

            ushort month = (ushort)(d.m << 5);
            month &= 480;

            packed = (ushort)(packed + month + d.d);
            return packed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DATE_TYPE ExpandDate(DATE_TYPE d)
        {
            DATE_TYPE date = default(DATE_TYPE);
            byte yearOffset;

            if (FeatureFlags.FeatureFlags.HasFeature(136))
            {
                yearOffset = (byte)(date.y - 1400);
            }
            else
            {
                date = NormalizeDate(d);

                if (date.y == 0)
                    return date;

                // Years 1376 to 1399 map to 76 to 99 and years 1400 to 1475 map to 0 to 75.
                // ResolveDate undoes this split at 76.
                yearOffset = date.y < 1400 ? (byte)(date.y - 1300) : (byte)(date.y - 1400);
            }

            DecodeBytes(ref yearOffset, ref date.m, ref date.d);
            date.y = (short)(2000 + yearOffset);
            return date;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DATE_TYPE ResolveDate(DATE_TYPE d)
        {
            DATE_TYPE date = default(DATE_TYPE);
            byte yearOffset = 0;

            if (!FeatureFlags.FeatureFlags.HasFeature(140))
            {
                date = d;

                // Only Gregorian years 2000 to 2090 are accepted; any other year returns with y=0.
                if (d.y < 2000 || d.y > 2090)
                {
                    date.y = 0;
                    return date;
                }

                yearOffset = (byte)(date.y - 2000);
            }

            DecodeBlock(ref yearOffset, ref date.m, ref date.d);
            date.y = yearOffset < 76 ? (short)(1400 + yearOffset) : (short)(1300 + yearOffset);
            return date;
        }

        /// <summary>
        /// Turns a two-digit Gregorian year into a two-digit Solar Hijri year and returns the
        /// ComputeAlignment flag. The Solar Hijri year changes on March 21, or on March 20 when the
        /// flag is 1. Example: d=24 with m=5 gives 24-21=3 (1403); with m=1 it gives 24-22=2
        /// (1402).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte ReadCode(ref byte d, ref byte m, ref byte o)
        {
            if (FeatureFlags.FeatureFlags.HasFeature(144))
            {
                d = 0;
                return 0;
            }

            byte leap = ComputeAlignment(d);
            byte shift;

            if (m > 3)
            {
                shift = 21;
            }
            else if (m == 3)
            {
                byte lastDay = 20;

                if (leap == 1)
                    lastDay--;

                shift = o > lastDay ? (byte)21 : (byte)22;
            }
            else
            {
                shift = 22;
            }

            byte year = d;

            // Borrows a century so the subtraction cannot underflow. Example: d=10 with m=1 gives
            // 110-22=88 (1388).
            if (year < shift)
                year = (byte)(d + 100);

            d = (byte)(year - shift);
            return leap;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte ConvertByte(byte d)
        {
            return TranslateCode(d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DecodeBlock(ref byte d, ref byte m, ref byte o)
        {
            if (!FeatureFlags.FeatureFlags.HasFeature(148))
                return;

            byte gregorianLeap = ReadCode(ref d, ref m, ref o);
            byte leap = ConvertByte(d);
            byte index = (byte)((m - 1) * 2);
            byte offset = ((byte[])packedTable)[(int)index];
            byte length = ((byte[])packedTable)[index + 1];

            // Adjusts the packedTable offset around February 29 or the extra day of the Solar
            // Hijri year, depending on which calendar's leap flag is set.
            if (gregorianLeap == 1)
            {
                if (m >= 3)
                    offset++;
            }
            else if (leap == 1)
            {
                if (m < 3)
                {
                    offset++;
                }
                else if (m == 3)
                {
                    length++;
                    offset++;
                }
            }

            byte day = (byte)(o + offset);
            byte monthShift;

            if (day > length)
            {
                o = (byte)(day - length);
                monthShift = 2;
            }
            else
            {
                o = day;
                monthShift = 3;
            }

            // Months 1 to 3 get 12 added so the subtraction stays positive. Example: m=3 with a
            // spill gives 15-2=13, which becomes month 1; without a spill it gives 15-3=12.
            byte month = m;

            if (month < 4)
                month += 12;

            month -= monthShift;
            m = month >= 13 ? (byte)1 : month;
        }

        /// <summary>
        /// Reverses PackDate. Example: 12399 gives day 15, month 3 and year 24, so 2024.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnpackDate(ushort d, ref DATE_TYPE m)
        {
            m.d = (byte)(d & 31);
            m.m = (byte)(d >> 5 & 15);

            byte year = (byte)(d >> 9 & 127);
            m.y = (short)(2000 + year);
        }

        /// <summary>
        /// Keeps only the last two digits of the year, so 1403-05-10 packs to 3&lt;&lt;9, plus
        /// 5&lt;&lt;5, plus 10, which is 1706. Unlike PackDate, the month is not masked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ushort PackDateTwoDigitYear(DATE_TYPE d)
        {
            ushort packed = (ushort)(d.y % 100);
            packed <<= 9;

            ushort month = d.m;
            month <<= 5;

            packed = (ushort)(packed + month + d.d);
            return packed;
        }
    }
}
