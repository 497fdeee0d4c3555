/*
 * Formats the clock record's date for export in the Gregorian or Persian calendar. The layout
 * comes either from a preset year-month-day format with an optional slash or from a custom
 * pattern. String and DateTime columns receive the formatted text, and other columns receive its
 * digits parsed as an integer. Settings round-trip as format, slash flag, custom pattern and date
 * type, in that order, separated by DataSplitter.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using BrirariaClocks;

namespace BRIRARIA.Utils
{
    public class DBExportFieldInOutDate : DBExportField
    {
        #region Fields

        private DBExportDateFormat _dateFormat;
        private string _customFormat;
        /// <summary>
        /// Used only by the preset formats; custom patterns carry their own separators.
        /// </summary>
        private bool _hasSlash;
        private DateType _dateType;

        #endregion

        #region Properties

        public override DBExportFieldsType DBExportFieldType
        {
            get { return DBExportFieldsType.InOutDate; }
        }

        public DBExportDateFormat DateFormat
        {
            get { return _dateFormat; }
            set
            {
                _dateFormat = value;
                _hasChanges = true;
            }
        }

        public bool HasSlash
        {
            get { return _hasSlash; }
            set
            {
                _hasSlash = value;
                _hasChanges = true;
            }
        }

        public string CustomFormat
        {
            get { return _customFormat; }
            set
            {
                _customFormat = value;
                SetDbFieldSize(_customFormat.Length);

                _hasChanges = true;
            }
        }

        public DateType DateType
        {
            get { return _dateType; }
            set
            {
                _dateType = value;
                _hasChanges = true;
            }
        }

        #endregion

        #region Constructors

        public DBExportFieldInOutDate(DBField dbField, DBExportDateFormat dateFormat, bool hasSlash)
            : base(dbField)
        {
            _dateFormat = dateFormat;
            _hasSlash = hasSlash;
            _dateType = DateType.Georgian;

            // The DBField starts at size 10, the width of a four-digit year, month and day with
            // two slashes; setting CustomFormat later resizes it to the pattern's length.
            SetDbFieldSize(10);
            _hasChanges = true;
        }

        /// <summary>
        /// Defaults to a four-digit Gregorian year, then month and day, with no slash.
        /// </summary>
        public DBExportFieldInOutDate(DBField dbField)
            : this(dbField, DBExportDateFormat.yyyymmdd, false)
        {
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return $"{((Int32)_dateFormat).ToString()}{DataSplitter}{_hasSlash.ToString()}{DataSplitter}{_customFormat}{DataSplitter}{(Int32)_dateType}";
        }

        /// <summary>
        /// Part positions are fixed. The custom pattern is read only when the format is Custom, and
        /// assigning it resizes the DBField, but DateType is always read from the fourth part. Any
        /// parse failure is swallowed, and values already assigned are kept.
        /// </summary>
        public override void ParsData(string data)
        {
            string[] dataArrary = data.Split(DataSplitter);
            try
            {
                DateFormat = (DBExportDateFormat)Int32.Parse(dataArrary[0]);
                HasSlash = Boolean.Parse(dataArrary[1]);
                if (DateFormat == DBExportDateFormat.Custom)
                {
                    CustomFormat = dataArrary[2];
                }
                DateType = (DateType)Int32.Parse(dataArrary[3]);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the date text from the record's DateTime; the calendar choice only changes which
        /// year, month and day numbers are used.
        /// </summary>
        private string CreateDateStr(ClockRecord clockRecord)
        {
            if (_dateFormat == DBExportDateFormat.Custom)
            {
                // Lowercased so the tokens match in any case; any other text in the pattern is
                // lowercased too.
                var customResult = _customFormat.ToLower();

                string yearStr;
                string monthStr;
                string dayStr;
                if (_dateType == DateType.Georgian)
                {
                    yearStr = clockRecord.DateTime.Year.ToString();
                    monthStr = clockRecord.DateTime.Month.ToString("00");
                    dayStr = clockRecord.DateTime.Day.ToString("00");
                }
                else
                {
                    PersianCalendar pc = new PersianCalendar();
                    yearStr = pc.GetYear(clockRecord.DateTime).ToString();
                    monthStr = pc.GetMonth(clockRecord.DateTime).ToString("00");
                    dayStr = pc.GetDayOfMonth(clockRecord.DateTime).ToString("00");
                }

                // "yyyy" is replaced first, so its digits are never read as "yy", e.g. pattern
                // "DD-MM-YYYY" on 5 March 2024 gives "05-03-2024".
                if (customResult.IndexOf("yyyy") >= 0)
                {
                    customResult = customResult.Replace("yyyy", yearStr);
                }
                if (customResult.IndexOf("yy") >= 0)
                {
                    // Only the last two year digits remain, e.g. "yy.mm.dd" on 5 March 2024 gives
                    // "24.03.05".
                    yearStr = yearStr.Substring(yearStr.Length - 2);
                    customResult = customResult.Replace("yy", yearStr);
                }
                if (customResult.IndexOf("mm") >= 0)
                {
                    customResult = customResult.Replace("mm", monthStr);
                }
                if (customResult.IndexOf("dd") >= 0)
                {
                    customResult = customResult.Replace("dd", dayStr);
                }

                return customResult;
            }
            else
            {
                var slash = _hasSlash ? "/" : string.Empty;
                if (_dateType == DateType.Georgian)
                {
                    string yearFormat = _dateFormat == DBExportDateFormat.yymmdd ? "yy" : "yyyy";
                    // InvariantCulture fixes the Gregorian calendar whatever the current culture,
                    // e.g. yyyymmdd with a slash on 5 March 2024 gives "2024/03/05".
                    return clockRecord.DateTime.ToString($"{yearFormat}{slash}MM{slash}dd", CultureInfo.InvariantCulture);
                }
                else
                {
                    // Persian parts are computed one by one and joined with the optional slash;
                    // yymmdd drops the first two year digits, e.g. year 1403 becomes "03".
                    PersianCalendar pc = new PersianCalendar();
                    string yearStr = pc.GetYear(clockRecord.DateTime).ToString();
                    if (_dateFormat == DBExportDateFormat.yymmdd)
                    {
                        yearStr = yearStr.Substring(2);
                    }
                    string monthStr = pc.GetMonth(clockRecord.DateTime).ToString("00");
                    string dayStr = pc.GetDayOfMonth(clockRecord.DateTime).ToString("00");

                    if (_dateFormat == DBExportDateFormat.yymmdd && yearStr.Length > 4)
                        yearStr = yearStr.Substring(yearStr.Length - 2);

                    return $"{yearStr}{slash}{monthStr}{slash}{dayStr}";
                }
            }
        }

        public override object GetValue(int hardwareId, int hardwareCode, ClockRecord clockRecord)
        {
            string dateStr = CreateDateStr(clockRecord);
            // DateTime columns also receive the text, not a DateTime value.
            if (DbField.DataType.Equals(typeof(string)) || DbField.DataType.Equals(typeof(DateTime)))
            {
                return dateStr;
            }

            // Keeps only digits, e.g. "2024/03/05" becomes 20240305. Text with no digits leaves an
            // empty string, on which Convert.ToInt32 throws a FormatException.
            StringBuilder sb = new StringBuilder();
            foreach (var ch in dateStr.Where(t => char.IsDigit(t)))
            {
                sb.Append(ch);
            }

            return Convert.ToInt32(sb.ToString());
        }

        #endregion
    }
}
