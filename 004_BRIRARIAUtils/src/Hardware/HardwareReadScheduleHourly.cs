/*
 * Hourly schedule with the interval in hours held in Data1; it ignores StartTime, Duration and
 * IsInTime entirely.
 */
using System;

namespace BRIRARIA.Utils.Hardware
{
    public class HardwareReadScheduleHourly : HardwareReadSchedule
    {
        #region Properties

        public int EveryNHour
        {
            get { return this.Data1; }
            set { this.Data1 = value; }
        }

        #endregion

        #region Functions

        public HardwareReadScheduleHourly()
            : base()
        {
            this.ScheduleType = DataAccessLayer.Hardware.ScheduleType.Hourly;
        }

        public override bool MustRunIt()
        {
            if (this.LastRunDateTime != null)
            {
                TimeSpan diffrenceTime = DateTime.Now.Subtract(this.LastRunDateTime.Value);

                // TotalHours is fractional. With EveryNHour 3 and a last run at 10:00, 12:59 gives
                // about 2.98 and waits, while 13:00 runs.
                return diffrenceTime.TotalHours >= this.EveryNHour;
            }
            return true;
        }

        #endregion
    }
}
