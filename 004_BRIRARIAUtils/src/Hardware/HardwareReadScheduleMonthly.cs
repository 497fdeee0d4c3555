/*
 * Monthly schedule on a fixed day number (Data1) of selected months, using either the Gregorian or
 * the Persian (Jalali) calendar. Data2 holds one bit per month plus bit 4096 as the Jalali flag.
 */
using System;
using BRIRARIA.Utils.Forms;

namespace BRIRARIA.Utils.Hardware
{
    public class HardwareReadScheduleMonthly : HardwareReadSchedule
    {
        #region Properties

        public int Day
        {
            get { return this.Data1; }
            set { this.Data1 = value; }
        }

        /// <summary>
        /// The month indexes MustRunIt computes, 0 to 11, map to bits 1 to 2048, so bit 4096 (2^12)
        /// does not collide with them.
        /// </summary>
        public bool IsJalaliDate
        {
            get { return (this.Data2 & 4096) != 0; }
            set
            {
                if (value)
                {
                    this.Data2 = (this.Data2 | 4096);
                }
                else if ((this.Data2 & 4096) != 0)
                {
                    // Subtracting only when the bit is set makes this the same as clearing the
                    // bit.
                    this.Data2 -= 4096;
                }
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// The month's enum value is used as the bit index: value 0 tests bit 1 and value 11 tests
        /// bit 2048.
        /// </summary>
        public bool GetMonthState(Months month)
        {
            int mask = this.GetMask((int)month);

            return (this.Data2 & mask) == mask;
        }

        public void SetMonthState(Months month, bool enable)
        {
            int mask = this.GetMask((int)month);

            if (enable)
            {
                this.Data2 = (this.Data2 | mask);
            }
            else
            {
                this.Data2 = this.Data2 & ~mask;
            }
        }

        public HardwareReadScheduleMonthly()
            : base()
        {
            this.ScheduleType = DataAccessLayer.Hardware.ScheduleType.Monthly;
        }

        public override bool MustRunIt()
        {
            if (IsJalaliDate)
            {
                var farsiDate = new FarsiCalendarComponent.FarsiDate { GeoDate = DateTime.Now };
                // FarsiDateValue is read as year/month/day separated by '/'. The month is made
                // zero-based to match the bit layout.
                var terms = farsiDate.FarsiDateValue.Split('/');
                int day = int.Parse(terms[2]);
                int month = int.Parse(terms[1]) - 1;

                if (GetMonthState((Months)month) && Day == day)
                    return IsInTime();
            }
            else
            {
                int month = DateTime.Now.Month - 1; // Means January (Gregorian Calender)
                // The day must match exactly, so a Day of 31 never fires in a month with fewer
                // days.
                if (GetMonthState((Months)month) && Day == DateTime.Now.Day)
                    return IsInTime();
            }
            return false;
        }
        #endregion
    }
}
