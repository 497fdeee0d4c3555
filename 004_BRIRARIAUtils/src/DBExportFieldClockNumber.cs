/*
 * Exports the hardware id as a fixed-width clock number. For string columns it is left-padded with
 * FillChar or cut to its last ClockNumberLength characters, and for other columns it is returned
 * as the plain int. Settings round-trip as length and fill character through ToString and
 * ParsData.
 */
using System;
using BrirariaClocks;

namespace BRIRARIA.Utils
{
    public class DBExportFieldClockNumber : DBExportField
    {
        #region Fields

        private int _clockNumberLength;
        private char _fillChar;

        #endregion

        #region Properties

        public override DBExportFieldsType DBExportFieldType
        {
            get { return DBExportFieldsType.ClockNumber; }
        }

        public int ClockNumberLength
        {
            get { return _clockNumberLength; }
            set
            {
                _clockNumberLength = value;
                SetDbFieldSize(_clockNumberLength);

                _hasChanges = true;
            }
        }

        public char FillChar
        {
            get { return _fillChar; }
            set
            {
                _fillChar = value;
                _hasChanges = true;
            }
        }

        #endregion

        #region Constructors

        public DBExportFieldClockNumber(DBField dbField, int clockNumberLength, char fillChar)
            : base(dbField)
        {
            _clockNumberLength = clockNumberLength;
            SetDbFieldSize(_clockNumberLength);


            _fillChar = fillChar;
            _hasChanges = true;
        }

        /// <summary>
        /// Defaults to ten characters filled with '0'.
        /// </summary>
        public DBExportFieldClockNumber(DBField dbField)
            : this(dbField, 10, '0')
        {
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return string.Format("{0}{1}{2}", _clockNumberLength.ToString(), DataSplitter, _fillChar);
        }

        /// <summary>
        /// Reads length, then fill character. Parse errors are swallowed, and any value assigned
        /// before the failure is kept.
        /// </summary>
        public override void ParsData(string data)
        {
            string[] dataArrary = data.Split(DataSplitter);
            try
            {
                ClockNumberLength = Int32.Parse(dataArrary[0]);
                FillChar = dataArrary[1][0];
            }
            catch
            {
            }
        }

        /// <summary>
        /// The clock record is not read; only hardwareId feeds the result.
        /// </summary>
        public override object GetValue(int hardwareId, int hardwareCode, ClockRecord clockRecord)
        {
            if (DbField.DataType.Equals(typeof(string)))
            {
                string clockNumber = hardwareId.ToString();
                if (clockNumber.Length < _clockNumberLength)
                {
                    // e.g. length 4, fill '0' and hardwareId 7 give "0007".
                    clockNumber = clockNumber.PadLeft(_clockNumberLength, _fillChar);
                }
                else
                {
                    // Keeps the rightmost characters, e.g. hardwareId 123456 with length 4 gives
                    // "3456".
                    int startIndex = clockNumber.Length - _clockNumberLength;
                    clockNumber = clockNumber.Substring(startIndex, _clockNumberLength);
                }

                // The result is not trimmed, so space padding stays in the value.
                return clockNumber;
            }
            return hardwareId;
        }

        #endregion
    }
}
