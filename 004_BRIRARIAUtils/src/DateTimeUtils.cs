using System;
using System.Globalization;
using System.Windows.Forms;

namespace BRIRARIA.Utils
{
    public static class DateTimeUtils
    {
        public static DateTime SubtractMinutes(this DateTime dateTime, double value)
        {
            var ret = dateTime.AddMinutes(value);
            var diff = ret.Subtract(dateTime);
            return dateTime.Subtract(diff);
        }
        public static DateTime SubtractDays(this DateTime dateTime, double value)
        {
            var ret = dateTime.AddDays(value);
            var diff = ret.Subtract(dateTime);
            return dateTime.Subtract(diff);
        }

        public static string GetGregorianDateTime(DateTime value, bool hasTime = true)
        {
            return value.ToString(hasTime ? "yyyy/MM/dd HH:mm" : "yyyy/MM/dd", CultureInfo.InvariantCulture);
        }

        public static string ToPersianDateString(this DateTime dateTime, PersianDateFormat fromat)
        {
            var pCal = new PersianCalendar();

            try
            {
                var year = pCal.GetYear(dateTime);
                var month = pCal.GetMonth(dateTime);
                var day = pCal.GetDayOfMonth(dateTime);

                switch (fromat)
                {
                    case PersianDateFormat.yyyymmdd10:
                        return string.Format("{0:0000}/{1:00}/{2:00}", year, month, day);
                    case PersianDateFormat.yyyymmdd8:
                        return string.Format("{0:0000}{1:00}{2:00}", year, month, day);
                    case PersianDateFormat.yymmdd8:
                        year %= 100;
                        return string.Format("{0:00}/{1:00}/{2:00}", year, month, day);
                    case PersianDateFormat.yymmdd6:
                        year %= 100;
                        return string.Format("{0:00}{1:00}{2:00}", year, month, day);
                    case PersianDateFormat.mmdd5:
                        return string.Format("{0:00}/{1:00}", month, day);
                    case PersianDateFormat.mmdd4:
                        return string.Format("{0:00}{1:00}", month, day);
                    default:
                        return string.Empty;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            finally
            {
                pCal = null;
            }
        }
        private static object _LogFileLock = new object();
        private static void LogMessage(string message)
        {
            lock (_LogFileLock)
            {
                var logFilePath = Application.StartupPath + "\\WinkartLog.txt";
                try
                {
                    using (var logDbIn = new System.IO.StreamWriter(logFilePath, true))
                    {
                        logDbIn.WriteLine(Environment.NewLine + " Message = " + message);
                        logDbIn.WriteLine("--------------------------------------------------------------------------------------------------------");
                    }
                }
                catch (Exception ex)
                {
                    string strLog = ex.Message;
                }
            }
        }



        public static DateTime PersianToDateTime(string date, string time)
        {
            date = EditWinkartDateTimeItem(date);
            string[] dateParts = date.Contains("/") ? date.Split('/') : date.Split('-');

            if (dateParts.Length < 3)
                throw new FormatException("Date format is incorrect. use yyyy/mm/dd or yy/mm/dd fromat! - date parameter : " + date + " - time parameter: " + time + " ");

            try
            {
                var year = int.Parse(dateParts[0]);
                if (year < 1300) { year += 1300; }
                var month = int.Parse(dateParts[1]);
                var day = int.Parse(dateParts[2]);

                var timeParts = time.Split(':');
                if (!string.IsNullOrEmpty(timeParts[0]) && timeParts.Length < 2) { throw new FormatException("Time format is incorrect. use hh:mm:ss or hh:mm fromat! - Time value is : " + time); }

                var hour = timeParts.Length >= 2 ? int.Parse(timeParts[0]) : 0;
                var minute = timeParts.Length >= 2 ? int.Parse(timeParts[1]) : 0;
                var second = 0;
                if (timeParts.Length > 2)
                    second = int.Parse(timeParts[2]);

                var pCal = new PersianCalendar();
                return pCal.ToDateTime(year, month, day, hour, minute, second, 0);
            }
            catch (Exception ex)
            {
                if (dateParts != null && dateParts.Length == 3)
                {
                    throw new Exception("PersianToDateTime error -> " + ex.Message +
                                        " \r\n\t Year : " + dateParts[0] + " - Month : " + dateParts[1] + " - Day : " + dateParts[2] + " - Time : " + time);
                }
                else
                {
                    throw new Exception(string.Format("PersianToDateTime error -> {0} \r\n\t dateParts : {1} - Time : {2}", ex.Message, dateParts, time));
                }

            }
        }

        private static string EditWinkartDateTimeItem(string date)
        {
            if (date.Trim().Length < 8 && Common.RepeatCount(date, '/') == 1)
            {
                if (date.Trim().LastIndexOf('/') == 4)
                {
                    date = date.Trim().Insert(2, "/");
                }
                else if (date.Trim().LastIndexOf('/') == 2)
                {
                    date = date.Trim().Insert(5, "/");
                }
            }
            else if (date.Trim().Length > 8 && date.Trim().Length < 10 && Common.RepeatCount(date, '/') == 1)
            {
                if (date.Trim().LastIndexOf('/') == 6)
                {
                    date = date.Trim().Insert(4, "/");
                }
                else if (date.Trim().LastIndexOf('/') == 4)
                {
                    date = date.Trim().Insert(7, "/");
                }
            }
            else if (date.Trim().Length == 8 && Common.RepeatCount(date, '/') == 0 && Common.RepeatCount(date, '-') == 0)
            {
                date = date.Trim().Insert(4, "/");
                date = date.Trim().Insert(7, "/");
            }
            return date;
        }

        /// <summary>
        /// This function convert Date time Pars to .NET DateTime type
        /// </summary>
        /// <param name="year">The year of Work schedule month</param>
        /// <param name="date">Date format must be mm/dd like 09/25</param>
        /// <param name="time">Time format must be hh:mm like 09:25</param>
        /// <returns></returns>
        public static DateTime PersianToDateTime(int year, string date, string time)
        {
            date = string.Format("{0}/{1}", year, date);
            return PersianToDateTime(date, time);
        }

        /// <summary>
        /// This function convert Date time Pars to .NET DateTime type
        /// </summary>
        /// <param name="date1">First date, Date format must be YYYY/MM/DD like 1393/03/24; or YY/MM/DD like 93/03/24 </param>
        /// <param name="time1">First date, Time format must be hh:mm:ss like 09:25:35 or hh:mm like 08:45 </param>
        /// <param name="date2">Second date, Date format must be YYYY/MM/DD like 1393/03/24; or YY/MM/DD like 93/03/24 </param>
        /// <param name="time2">Second date, Time format must be hh:mm:ss like 09:25:35 or hh:mm like 08:45 </param>
        /// <returns></returns>
        public static TimeSpan SubtractPersianDateTime(string date1, string time1, string date2, string time2)
        {
            var firstDate = PersianToDateTime(date1, time1);
            var secondDate = PersianToDateTime(date2, time2);
            return firstDate.Subtract(secondDate);
        }

        /// <summary>
        /// This function convert Date time Pars to .NET DateTime type
        /// </summary>
        /// <param name="year">The year of Work schedule month</param>
        /// <param name="date1">First date Date format must be mm/dd like 09/25</param>
        /// <param name="time1">First time Time format must be hh:mm:ss like 09:25:35 or hh:mm like 08:45 </param>
        /// <param name="date2">Second date Date format must be mm/dd like 09/25</param>
        /// <param name="time2">Second time Time format must be hh:mm:ss like 09:25:35 or hh:mm like 08:45 </param>
        /// <returns></returns>
        public static TimeSpan SubtractPersianDateTime(int year, string date1, string time1, string date2, string time2)
        {
            var firstDate = PersianToDateTime(year, date1, time1);
            var secondDate = PersianToDateTime(year, date2, time2);
            return firstDate.Subtract(secondDate);
        }
    }
}
