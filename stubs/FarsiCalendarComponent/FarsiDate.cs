// Stand-in for FarsiDate of the component FarsiCalendarComponent (not in the repository, served by no registry):
// a date given in the Gregorian calendar (GeoDate) and read in the Persian one as "yyyy/MM/dd" (FarsiDateValue).
using System;
using System.Globalization;

namespace FarsiCalendarComponent
{
    public class FarsiDate
    {
        private static readonly PersianCalendar Calendar = new PersianCalendar();

        public DateTime GeoDate { get; set; }

        public string FarsiDateValue
        {
            get { return string.Format("{0:0000}/{1:00}/{2:00}", Calendar.GetYear(GeoDate), Calendar.GetMonth(GeoDate), Calendar.GetDayOfMonth(GeoDate)); }
        }
    }
}
