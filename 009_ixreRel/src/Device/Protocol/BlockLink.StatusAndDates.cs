/*
 * Reads a status value from the device with retries and turns nonzero device codes into status
 * values kept in Counter, which ReadStatus writes, ComputeValue checks after each attempt and
 * CheckLinkParams returns. It also converts dates between Solar Hijri years 1376–1475 and
 * Gregorian years 2000–2090. The conversion works on two-digit years, with per-year entries from
 * cachedValue and per-month entries from conversionTable. PackDate squeezes a date into 16 bits.
 */
using System;
using System.Windows.Forms;

namespace Device.Protocol
{
    internal partial class BlockLink
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short ReadStatus()
        {
            byte code = this.Body.Code;
            // A zero Body.Code leaves Counter as it is, so an earlier status is returned again.
            if (code == 0)
            {
                return this.Counter;
            }

            // Codes 82 to 87 map to status values 2040–2045, and any other nonzero code is copied
            // as is, so code 5 gives Counter 5.
            switch (code)
            {
                case 82:
                    this.Counter = 2045;
                    break;
                case 83:
                    this.Counter = 2041;
                    break;
                case 84:
                    this.Counter = 2042;
                    break;
                case 85:
                    this.Counter = 2043;
                    break;
                case 86:
                    this.Counter = 2044;
                    break;
                case 87:
                    this.Counter = 2040;
                    break;
                default:
                    this.Counter = this.Body.Code;
                    break;
            }
            return this.Counter;
        }

        /// <summary>
        /// The result is 65535 whenever Counter is nonzero after the loop. With maxAttempts 0 the
        /// loop never runs, so the outcome rests on whatever Counter already held.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UInt16 ComputeValue(bool verifyChecksum, byte maxAttempts, UInt16 address, byte arg1, byte arg2)
        {
            if (!CheckChannelType())
            {
                this.Counter = 2040;
                return (UInt16)this.Counter;
            }

            UInt16 value = 65535;
            for (int attempt = 1; attempt <= maxAttempts; attempt++)
            {
                value = ReadStatusValue(address, arg1, arg2);
                // A single attempt takes whatever the read left, with no success test and no
                // SendPacket.
                if (maxAttempts == 1)
                {
                    break;
                }

                // On excluded hardware only Counter decides success. A nonzero Body.Code is first
                // mapped through ReadStatus, which makes Counter nonzero, so the final check still
                // returns 65535.
                if (IsExcludedHardware())
                {
                    if (this.Counter == 0)
                    {
                        if (this.Body.Code != 0)
                        {
                            ReadStatus();
                        }
                        break;
                    }
                }
                else if (this.Counter == 0 && this.Body.Code == 0)
                {
                    break;
                }

                // SendPacket also runs after the last failed attempt.
                SendPacket();
            }

            if (this.Counter != 0)
            {
                return 65535;
            }
            // Extended mode skips the checksum comparison.
            if (NeedsExtendedMode())
            {
                return value;
            }
            if (verifyChecksum && value != this.Checksum)
            {
                // A mismatch only flags status 1002, and the value read is still returned.
                this.Counter = 1002;
            }
            return value;
        }

        /// <summary>
        /// Returns 2017 when the link is closed and 1003 when either sysNo check fails. Otherwise
        /// it does a checksum-verified read with maxRetry attempts, resets the link and returns
        /// Counter.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short CheckLinkParams(UInt16 address, byte option)
        {
            if (!IsLinkOpen())
            {
                return 2017;
            }
            if (!CheckSystem(((ixreRel.NetTypes.LINK_PARAMS_TYPE)(this.LinkParams)).sysNo, false))
            {
                return 1003;
            }
            if (!CheckChannelType(((ixreRel.NetTypes.LINK_PARAMS_TYPE)(this.LinkParams)).sysNo, true))
            {
                return 1003;
            }

            SendPacket();
            ComputeValue(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)(this.LinkParams)).maxRetry, address, 0, 1);
            ResetLink();
            return this.Counter;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private byte ReadTableEntry(byte value)
        {
            // Years 76–99 map to indexes 0–23 and years 0–75 to 24–99, so 80 gives 4 and 10 gives
            // 34, with years below 76 coming after 99.
            byte index = value >= 76 ? (byte)(value - 76) : (byte)(value + 24);
            return ((byte[])this.cachedValue)[index];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private byte IsLeapYear(byte year)
        {
            // Year 0 and every multiple of 4 give 1, so 24 gives 1 and 25 gives 0.
            return (year != 0 && year % 4 != 0) ? (byte)0 : (byte)1;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private byte NormalizeFields(ref byte year, ref byte month, ref byte day)
        {
            // The entry must be read from the incoming year, because the year is overwritten
            // below.
            byte entry = this.ReadTableEntry(year);
            byte result;

            // Months 1–9 add 21 and months 11–12 add 22. Month 10 adds 22 from day 11 onward, or
            // from day 12 when the entry is 1.
            if (month < 10)
            {
                result = (byte)(year + 21);
            }
            else if (month != 10)
            {
                result = (byte)(year + 22);
            }
            else
            {
                byte limit = 11;
                if (entry == 1)
                {
                    limit++;
                }
                result = day >= limit ? (byte)(year + 22) : (byte)(year + 21);
            }

            // This wraps past a century, so 99 in month 11 becomes 121 and then 21.
            if (result >= 100)
            {
                result -= 100;
            }
            year = result;
            return entry;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void EncodeDateParts(ref byte year, ref byte month, ref byte day)
        {
            byte entry = NormalizeFields(ref year, ref month, ref day);
            // The leap test uses the already shifted year.
            byte leap = IsLeapYear(year);

            // Each month has two bytes in conversionTable, an offset and then a length: month 1
            // uses indexes 0 and 1, and month 12 uses 22 and 23.
            byte index = (byte)((month - 1) * 2);
            byte offset = ((byte[])this.conversionTable)[index];
            byte length = ((byte[])this.conversionTable)[index + 1];

            if (entry == 1)
            {
                offset--;
            }
            else if (leap == 1 && month == 12)
            {
                length++;
            }

            byte sum = (byte)(day + offset);
            byte shift;
            // Overflow past the length carries into the next month, so a sum of 35 with length 31
            // gives day 4 and a shift of 3.
            if (sum > length)
            {
                sum -= length;
                shift = 3;
            }
            else
            {
                shift = 2;
            }
            day = sum;

            byte newMonth = (byte)(month + shift);
            // Months above 12 wrap, so 11 plus 3 gives 2.
            month = newMonth >= 13 ? (byte)(newMonth - 12) : newMonth;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ixreRel.NetTypes.DATE_TYPE NormalizeDate(ixreRel.NetTypes.DATE_TYPE date)
        {
            ixreRel.NetTypes.DATE_TYPE result = date;
            // Out-of-range years are marked with y = 0, and UnpackDate returns such a date
            // unchanged.
            if (date.y < 1376 || date.y > 1475)
            {
                result.y = 0;
            }
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UInt16 PackDate(ixreRel.NetTypes.DATE_TYPE date)
        {
            // The year offset from 2000 goes in bits 9–15 and the month is masked into bits 5–8.
            // The day is added unmasked, so values above 31 carry into the month bits. For
            // 2024-03-15: 12288 + 96 + 15 = 12399.
            UInt16 packed = (UInt16)(date.y - 2000);
            packed <<= 9;
            UInt16 monthBits = (UInt16)((date.m << 5) & 0x1E0);
            return (UInt16)(packed + monthBits + date.d);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ixreRel.NetTypes.DATE_TYPE UnpackDate(ixreRel.NetTypes.DATE_TYPE date)
        {
            ixreRel.NetTypes.DATE_TYPE result = NormalizeDate(date);
            if (result.y == 0)
            {
                return result;
            }

            // 1376–1399 become 76–99 and 1400–1475 become 0–75, matching ReadTableEntry's
            // indexing.
            byte year = result.y < 1400 ? (byte)(result.y - 1300) : (byte)(result.y - 1400);
            EncodeDateParts(ref year, ref result.m, ref result.d);
            result.y = (short)(2000 + year);
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ixreRel.NetTypes.DATE_TYPE AdjustDate(ixreRel.NetTypes.DATE_TYPE date)
        {
            ixreRel.NetTypes.DATE_TYPE result = date;
            if (date.y < 2000 || date.y > 2090)
            {
                result.y = 0;
                return result;
            }

            byte year = (byte)(result.y - 2000);
            DecodeDateParts(ref year, ref result.m, ref result.d);
            // The two-digit year left by DecodeDateParts picks the century: below 76 it becomes
            // 1400s, otherwise 1300s, so 10 gives 1410.
            result.y = year < 76 ? (short)(1400 + year) : (short)(1300 + year);
            return result;
        }
    }
}
