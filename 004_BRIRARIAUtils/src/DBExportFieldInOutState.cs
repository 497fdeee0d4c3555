/*
 * Exports whether a record is an entry or an exit, as one of two configured values. When both
 * values parse to negative numbers, the direction is read from WinkarOutputResult instead of the
 * record's IOType. String columns get the chosen text; other columns get it parsed as an integer,
 * or DBNull.Value if it does not parse.
 */
using System;
using BrirariaClocks;

namespace BRIRARIA.Utils
{
    public class DBExportFieldInOutState : DBExportField
    {
        #region Fields
        private string _inValue;
        private string _outValue;
        #endregion

        #region Properties

        public override DBExportFieldsType DBExportFieldType
        {
            get { return DBExportFieldsType.InOutState; }
        }

        public string InValue
        {
            get { return _inValue; }
            set
            {
                _inValue = value;
                // Each setter sizes the DBField to its own value, so the size follows whichever
                // value was set last.
                SetDbFieldSize(_inValue.Length);

                _hasChanges = true;
            }
        }

        public string OutValue
        {
            get { return _outValue; }
            set
            {
                _outValue = value;

                SetDbFieldSize(_outValue.Length);
                _hasChanges = true;
            }
        }

        #endregion

        #region Constructors

        public DBExportFieldInOutState(DBField dbField, string inValue, string outValue)
            : base(dbField)
        {
            _inValue = inValue;
            SetDbFieldSize(_inValue.Length);


            _outValue = outValue;
            // Runs after the in-value sizing, so the DBField ends up sized to the out value.
            SetDbFieldSize(_outValue.Length);


            _hasChanges = true;
        }

        /// <summary>
        /// Defaults to "1" for in and "2" for out.
        /// </summary>
        public DBExportFieldInOutState(DBField dbField)
            : this(dbField, "1", "2")
        {
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return $"{_inValue}{DataSplitter}{_outValue}";
        }

        /// <summary>
        /// Expects the in value, then the out value. A missing out part is swallowed, and the in
        /// value already assigned is kept.
        /// </summary>
        public override void ParsData(string data)
        {
            string[] dataArrary = data.Split(DataSplitter);
            try
            {
                InValue = dataArrary[0];
                OutValue = dataArrary[1];
            }
            catch
            {
            }
        }

        public override object GetValue(int hardwareId, int hardwareCode, ClockRecord clockRecord)
        {
            string value;

            // A value that does not parse becomes 0, so non-numeric settings always take the
            // IOType branch.
            Int32.TryParse(_inValue, out var inValue);
            Int32.TryParse(_outValue, out var outValue);

            if (inValue < 0 && outValue < 0)
            {
                try
                {
                    // The second character selects the direction: with settings "-1" and "-2",
                    // "x1" gives "1", "x2" gives "2", and anything else gives "0". A null or
                    // too-short WinkarOutputResult throws and yields DBNull.Value.
                    var output = WinkarOutputResult.Substring(1, 1);

                    if (output.Equals("1")) // In
                        value = Math.Abs(inValue).ToString();
                    else if (output.Equals("2")) // Out
                        value = Math.Abs(outValue).ToString();
                    else
                        value = "0"; // No Record
                }
                catch (Exception)
                {
                    return DBNull.Value;
                }
            }
            else
            {
                // Any IOType other than Out or Unknown falls back to the in value; Unknown gives
                // "0".
                value = _inValue;
                if (clockRecord.IOType == IOType.Out)
                {
                    value = _outValue;
                }
                else if (clockRecord.IOType == IOType.Unknown)
                {
                    value = "0"; //No Record
                }
            }

            if (DbField.DataType.Equals(typeof(string)))
            {
                return value;
            }

            int ioState;
            if (Int32.TryParse(value, out ioState))
                return ioState;
            return DBNull.Value;
        }

        #endregion
    }
}
