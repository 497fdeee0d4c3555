/*
 * Weekly schedule: Data1 is the interval in weeks and Data2 holds one bit per weekday, with weeks
 * starting on Saturday. MustRunIt allows enabled days within the same week as the last run. It
 * allows them again once the interval has passed since that week's start.
 */
using System;

namespace BRIRARIA.Utils.Hardware
{
    public class HardwareReadScheduleWeekly : HardwareReadSchedule
    {
        #region Properties

        public int EveryNWeeks
        {
            get { return this.Data1; }
            set { this.Data1 = value; }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Shifts DayOfWeek so Saturday maps to 0, Sunday to 1, and so on through Friday at 6.
        /// Saturday therefore uses mask 1 and Friday mask 64.
        /// </summary>
        private int GetMaskId(DayOfWeek dayofWeek)
        {
            int maskId = (int)dayofWeek;
            maskId++;
            if (maskId == 7)
            {
                maskId = 0;
            }
            return maskId;
        }

        public bool GetDayState(DayOfWeek dayofWeek)
        {
            int mask = this.GetMask(GetMaskId(dayofWeek));

            return (this.Data2 & mask) == mask;
        }

        public void SetDayState(DayOfWeek dayofWeek, bool enable)
        {
            int mask = this.GetMask(GetMaskId(dayofWeek));

            if (enable)
            {
                this.Data2 = (this.Data2 | mask);
            }
            else
            {
                this.Data2 = this.Data2 & ~mask;
            }
        }

        public HardwareReadScheduleWeekly()
            : base()
        {
            this.ScheduleType = DataAccessLayer.Hardware.ScheduleType.Weekly;
        }

        public override bool MustRunIt()
        {
            var todayDate = DateTime.Now;
            if (GetDayState(todayDate.DayOfWeek))
            {
                if (this.LastRunDateTime != null)
                {
                    todayDate = DateTime.Now;
                    // Any run less than 24 hours ago blocks, even one late on the previous
                    // calendar day.
                    if (todayDate.Subtract(this.LastRunDateTime.Value).Days == 0)
                    {
                        return false;
                    }
                    else
                    {
                        var firstDayOfTheweekOfTheLastRunDateTime = GetFirstDayOfWeek(this.LastRunDateTime.Value);
                        todayDate = DateTime.Now;
                        TimeSpan timeSpan = todayDate.Subtract(firstDayOfTheweekOfTheLastRunDateTime);
                        // Measured from the start of the last run's week. With EveryNWeeks 2 and a
                        // last run on a Monday, other enabled days that week pass. The next Monday
                        // (9 days) does not pass, and the Saturday 14 days after the week start
                        // does.
                        return (timeSpan.Days < 7 || timeSpan.Days >= (this.EveryNWeeks * 7)) && IsInTime();
                    }
                }
                else
                    return IsInTime();
            }
            return false;
        }

        private DateTime GetFirstDayOfWeek(DateTime lastRunDateTime)
        {
            // Days back to the previous Saturday: Saturday (6) gives 0, Sunday (0) gives -1,
            // Friday (5) gives -6. The result is set to 00:00:01 of that day.
            var offsetDays = -(((int)lastRunDateTime.DayOfWeek + 1) % 7);
            var startDate = lastRunDateTime.AddDays(offsetDays);
            return new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 1, 0);
        }

        #endregion
    }
}
