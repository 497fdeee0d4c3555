/*
 * Static helpers for date checks and product grouping. Dates are normalised by formatting to
 * invariant "yyyy/MM/dd" text and parsing that text back with Convert.ToDateTime, which leaves
 * only the calendar day. The random-date helper reads year, month and day from fixed character
 * positions. The PRIVALIN checks test an ApplicationType against a fixed set of members.
 */
using System;
using System.Globalization;

namespace Briraria.LockAdaptor.Common
{
    public class CommonUtility
    {
        #region Public Properties and Veriables

        /// <summary>
        /// Range strings must be laid out as "yyyy/MM/dd", because GetRandomDateInRange reads
        /// digits from fixed positions.
        /// </summary>
        public const string BeginDefaultRange = "2022/08/23";
        public const string EndDefaultRange = "2022/09/23";

        /// <summary>
        /// Formatting and then parsing the text with the current culture drops the time part; the
        /// protected setter lets derived classes replace the value.
        /// </summary>
        public static DateTime ClockToolsBaseReleaseDate { get; protected set; } = Convert.ToDateTime(new DateTime(2022, 6, 16, 0, 0, 0).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture));

        public const string PrivalinNoUpdateLimitationMinimumVersion = "2.1.6.00";

        #endregion

        #region Public Methods


        /// <summary>
        /// Reads characters 0-3 as the year, 5-6 as the month and 8-9 as the day, so any separator
        /// character works. If either string is null or empty, all three outputs stay 0.
        /// Random.Next(period) returns 0 to period-1, so the end day is never picked. For example,
        /// a 31-day span gives offsets 0 to 30. Equal dates give period 0 and always return the
        /// begin date. An end date before the begin date makes period negative, and Next then
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public static void GetRandomDateInRange(string beginRangeStr, string endRangeStr, out int outYear, out int outMonth, out int outDay)
        {
            outYear = 0;
            outMonth = 0;
            outDay = 0;

            if (string.IsNullOrEmpty(beginRangeStr) || string.IsNullOrEmpty(endRangeStr))
            {
                return;
            }

            var beginRangeYear = int.Parse(beginRangeStr.Substring(0, 4));
            var beginRangeMonth = int.Parse(beginRangeStr.Substring(5, 2));
            var beginRangeDay = int.Parse(beginRangeStr.Substring(8, 2));

            var endRangeYear = int.Parse(endRangeStr.Substring(0, 4));
            var endRangeMonth = int.Parse(endRangeStr.Substring(5, 2));
            var endRangeDay = int.Parse(endRangeStr.Substring(8, 2));

            var beginDate = new DateTime(beginRangeYear, beginRangeMonth, beginRangeDay, CultureInfo.InvariantCulture.Calendar);
            var endDate = new DateTime(endRangeYear, endRangeMonth, endRangeDay, CultureInfo.InvariantCulture.Calendar);
            var period = (endDate - beginDate).Days;
            var random = new Random();
            var randomDate = beginDate.AddDays(random.Next(period));

            outYear = randomDate.Year;
            outMonth = randomDate.Month;
            outDay = randomDate.Day;
        }

        /// <summary>
        /// Returns today at midnight in local time, by way of the same format-and-parse round trip.
        /// </summary>
        public static DateTime GetCurrentDate()
        {
            var dt = DateTime.Now;
            dt = dt.Date;
            var now = Convert.ToDateTime(dt.ToString("yyyy/MM/dd 00:00:00", CultureInfo.InvariantCulture));
            return now;
        }

        /// <summary>
        /// Only these four members count; the two PRIVALIN web modules (26 and 27) return false.
        /// </summary>
        public static bool IsPrivalin(ApplicationType applicationType)
        {
            return applicationType == ApplicationType.PRIVALINEmployee ||
                 applicationType == ApplicationType.PRIVALINEmployeeService ||
                 applicationType == ApplicationType.PRIVALINTimeAttendance ||
                 applicationType == ApplicationType.PRIVALINTimeAttendanceService;
        }

        public static bool IsPrivalinEmployee(ApplicationType applicationType)
        {
            return applicationType == ApplicationType.PRIVALINEmployee ||
                 applicationType == ApplicationType.PRIVALINEmployeeService;
        }

        /// <summary>
        /// Returns true up to and including the day twelve months after ClockToolsBaseReleaseDate,
        /// comparing at day precision.
        /// </summary>
        public static bool IsInClockToolsSecondRangeDate()
        {
            var currentDate = GetCurrentDate();
            var maxUpdateDate = ClockToolsBaseReleaseDate.AddMonths(12);

            return currentDate <= maxUpdateDate;
        }
        #endregion
    }
}
