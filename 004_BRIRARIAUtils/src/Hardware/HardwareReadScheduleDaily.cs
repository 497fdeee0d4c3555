/*
 * Daily schedule: Data1 is 1 for every day and 0 otherwise, and Data2 is the day interval.
 * MustRunIt adds the interval test to the base time window.
 */
using System;

namespace BRIRARIA.Utils.Hardware
{
    public class HardwareReadScheduleDaily : HardwareReadSchedule
    {
        #region Properties

        public bool EveryDay
        {
            // Only exactly 1 counts as true; any other stored value reads as false.
            get { return this.Data1 == 1; }
            set { this.Data1 = value ? 1 : 0; }
        }

        public int EveryNDays
        {
            get { return this.Data2; }
            set { this.Data2 = value; }
        }

        #endregion

        #region Functions

        public HardwareReadScheduleDaily()
            : base()
        {
            this.ScheduleType = DataAccessLayer.Hardware.ScheduleType.Daily;
        }
        public override bool MustRunIt()
        {
            if (EveryDay)
            {
                return IsInTime();
            }
            else
            {
                if (this.LastRunDateTime != null)
                {
                    TimeSpan diffrenceTime = DateTime.Now.Subtract(this.LastRunDateTime.Value);
                    // TimeSpan.Days counts whole days only. With EveryNDays 2 and a last run at
                    // 08:30, the check passes from 08:30 two days later, not at 08:29 (1 day
                    // 23:59).
                    return diffrenceTime.Days >= EveryNDays && IsInTime();
                }
                else
                    return IsInTime();
            }
        }

        #endregion
    }
}
