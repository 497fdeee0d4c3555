/*
 * Exports the time of day of a clock record in the layout chosen by TimeFormat: minutes since
 * midnight, hour only, minute only, or hours and minutes with an optional colon. The return type
 * varies by layout. Settings round-trip as format code and colon flag.
 */
using System;

namespace BRIRARIA.Utils
{
    public class DBExportFieldInOutTime : DBExportField
    {
        #region Fields

        private DBExportTimeFormat _timeFormat;
        private bool _hasColon;

        #endregion

        #region Properties

        public override DBExportFieldsType DBExportFieldType
        {
            get { return DBExportFieldsType.InOutTime; }
        }

        public DBExportTimeFormat TimeFormat
        {
            get { return _timeFormat; }
            set
            {
                _timeFormat = value;
                _hasChanges = true;
            }
        }

        public bool HasColon
        {
            get { return _hasColon; }
            set
            {
                _hasColon = value;
                _hasChanges = true;
            }
        }

        #endregion

        #region Constructors

        public DBExportFieldInOutTime(DBField dbField, DBExportTimeFormat timeFormat, bool hasColon)
            : base(dbField)
        {
            _timeFormat = timeFormat;
            _hasColon = hasColon;

            // Size 5 fits "HH:mm"; it does not change with TimeFormat or HasColon.
            SetDbFieldSize(5);
            _hasChanges = true;
        }

        /// <summary>
        /// Defaults to HHMM without a colon.
        /// </summary>
        public DBExportFieldInOutTime(DBField dbField)
            : this(dbField, DBExportTimeFormat.HHMM, false)
        {
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return $"{((Int32)_timeFormat).ToString()}{DataSplitter}{_hasColon.ToString()}";
        }

        /// <summary>
        /// Expects the format code, then the colon flag. A parse failure is swallowed, and a format
        /// already assigned is kept.
        /// </summary>
        public override void ParsData(string data)
        {
            string[] dataArrary = data.Split(DataSplitter);
            try
            {
                TimeFormat = (DBExportTimeFormat)Int32.Parse(dataArrary[0]);
                HasColon = Boolean.Parse(dataArrary[1]);
            }
            catch
            {
            }
        }

        public override object GetValue(int hardwareId, int hardwareCode, BrirariaClocks.ClockRecord clockRecord)
        {
            if (_timeFormat == DBExportTimeFormat.Minute)
            {
                // Returned as a string whatever the column type, e.g. 08:30 gives "510".
                return ((clockRecord.DateTime.Hour * 60) + clockRecord.DateTime.Minute).ToString();
            }
            else if (_timeFormat == DBExportTimeFormat.HH)
            {
                // Hour and minute are returned as ints whatever the column type.
                return clockRecord.DateTime.Hour;
            }
            else if (_timeFormat == DBExportTimeFormat.MM)
            {
                return clockRecord.DateTime.Minute;
            }
            else if (DbField.DataType.Equals(typeof(String)) || ((int)_timeFormat == 0 && _hasColon))
            {
                // Text is returned for string columns, and also when the format code is 0 with a
                // colon whatever the column type, e.g. 08:05 gives "08:05" with a colon or "0805"
                // without.
                string hasColonStr = _hasColon ? ":" : string.Empty;
                return clockRecord.DateTime.ToString("HH" + hasColonStr + "mm");
            }
            else
            {
                // The integer form drops the leading zero, e.g. 08:05 gives 805.
                return Convert.ToInt32(clockRecord.DateTime.ToString("HHmm"));
            }
        }

        #endregion
    }
}
