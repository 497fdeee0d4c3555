/*
 * Base for read schedules that decide when device records should be read. Load copies a stored
 * schedule row in, and Save copies it back without touching the row's ScheduleId. Data1 and Data2
 * carry settings whose meaning each subclass defines. CreateHardwareReadSchedule picks the
 * subclass by ScheduleType, and subclasses answer MustRunIt, mostly through the shared start-time
 * and duration check IsInTime.
 */
using System;

namespace BRIRARIA.Utils.Hardware
{
    public abstract class HardwareReadSchedule
    {
        #region Properties

        public int Id { get; set; }
        public string Name { get; set; }
        public string StartTime { get; set; }
        public bool UntilComplete { get; set; }
        public string Duration { get; set; }
        public DataAccessLayer.Hardware.ScheduleType ScheduleType { get; set; }
        public DateTime? LastRunDateTime { get; set; }
        public object Tag { get; set; }

        /// <summary>
        /// Raw storage for subclass settings such as intervals, a day number, or day and month bit
        /// flags; they round-trip unchanged through Load and Save.
        /// </summary>
        protected int Data1 = 0;
        protected int Data2 = 0;

        #endregion

        #region Functions

        /// <summary>
        /// Returns 2 to the power maskId, so 3 gives 8. maskId must be 0 to 30, since 2^31 does not
        /// fit in an int and Convert.ToInt32 throws.
        /// </summary>
        protected int GetMask(int maskId)
        {
            double val = Math.Pow(2, maskId);

            return Convert.ToInt32(val);
        }

        public void Load(BRIRARIA.DataAccessLayer.Hardware.HardwareReadSchedule hrs)
        {
            this.Id = hrs.ScheduleId;
            this.Name = hrs.ScheduleName;
            this.StartTime = hrs.StartTime;
            this.UntilComplete = hrs.UntilComplete;
            this.Duration = hrs.Duration;
            this.ScheduleType = hrs.ScheduleType;
            this.Data1 = hrs.Data1;
            this.Data2 = hrs.Data2;
            this.LastRunDateTime = hrs.LastRunDateTime;
        }

        public void Save(BRIRARIA.DataAccessLayer.Hardware.HardwareReadSchedule hrs)
        {
            hrs.ScheduleName = this.Name;
            hrs.StartTime = this.StartTime;
            hrs.UntilComplete = this.UntilComplete;
            hrs.Duration = this.Duration;
            hrs.ScheduleType = this.ScheduleType;
            hrs.Data1 = this.Data1;
            hrs.Data2 = this.Data2;
            hrs.LastRunDateTime = this.LastRunDateTime;
        }

        public abstract bool MustRunIt();

        /// <summary>
        /// StartTime and Duration are read as HH?MM: characters 0-1 are hours, 3-4 are minutes, and
        /// the middle character is skipped. With StartTime "08:30", today's window opens at
        /// 08:30:00, but only if no run is recorded since then. UntilComplete keeps it open for the
        /// rest of the day; otherwise Duration "01:15" closes it at 09:45. Once LastRunDateTime is
        /// at or after today's start, this returns false until the next day.
        /// </summary>
        protected bool IsInTime()
        {
            bool isInTime = false;
            int startHour = int.Parse(this.StartTime.Substring(0, 2));
            int startMinute = int.Parse(this.StartTime.Substring(3, 2));
            var now = DateTime.Now;
            var scheduleStartTimeOfNow = new DateTime(now.Year, now.Month, now.Day, startHour, startMinute, 0);

            if (DateTime.Now >= scheduleStartTimeOfNow && (!LastRunDateTime.HasValue || LastRunDateTime < scheduleStartTimeOfNow))
            {
                if (this.UntilComplete)
                {
                    isInTime = true;
                }
                else
                {
                    int durationHour = int.Parse(this.Duration.Substring(0, 2));
                    int durationMinute = int.Parse(this.Duration.Substring(3, 2));

                    var scheduleEndTimeOfNow = scheduleStartTimeOfNow.AddHours(durationHour);
                    scheduleEndTimeOfNow = scheduleEndTimeOfNow.AddMinutes(durationMinute);
                    isInTime = DateTime.Now < scheduleEndTimeOfNow;
                }
            }
            return isInTime;
        }

        #endregion

        #region Static Functions
        public static HardwareReadSchedule CreateHardwareReadSchedule(BRIRARIA.DataAccessLayer.Hardware.HardwareReadSchedule rs)
        {
            HardwareReadSchedule hrs;
            if (rs.ScheduleType == DataAccessLayer.Hardware.ScheduleType.Hourly)
            {
                hrs = new HardwareReadScheduleHourly();
            }
            else if (rs.ScheduleType == DataAccessLayer.Hardware.ScheduleType.Daily)
            {
                hrs = new HardwareReadScheduleDaily();
            }
            else if (rs.ScheduleType == DataAccessLayer.Hardware.ScheduleType.Weekly)
            {
                hrs = new HardwareReadScheduleWeekly();
            }
            else
            {
                // Any ScheduleType other than the three above gets the monthly subclass, not only
                // Monthly.
                hrs = new HardwareReadScheduleMonthly();
            }

            hrs.Load(rs);
            return hrs;
        }

        #endregion
    }
}
