/*
 * Exports one fixed configured text for every record: the text itself for string columns, or its
 * integer form for other columns. The text is the whole settings string, so ToString and ParsData
 * pass it through unchanged, and setting it resizes the DBField to its length.
 */
using System;
using BrirariaClocks;

namespace BRIRARIA.Utils
{
    public class DBExportFieldConstantString : DBExportField
    {
        #region Fields

        private string _value;

        #endregion

        #region Properties

        public override DBExportFieldsType DBExportFieldType
        {
            get { return DBExportFieldsType.ConstantString; }
        }

        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                // _value must not be null, since its Length sizes the DBField.
                SetDbFieldSize(_value.Length);

                _hasChanges = true;
            }
        }

        #endregion

        #region Constructors

        public DBExportFieldConstantString(DBField dbField, string value)
            : base(dbField)
        {
            _value = value;
            SetDbFieldSize(_value.Length);

            _hasChanges = true;
        }

        public DBExportFieldConstantString(DBField dbField)
            : this(dbField, string.Empty)
        {
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return _value;
        }

        public override void ParsData(string data)
        {
            Value = data;
        }

        public override object GetValue(int hardwareId, int hardwareCode, ClockRecord clockRecord)
        {
            if (DbField.DataType.Equals(typeof(string)))
            {
                return _value;
            }

            // Non-string columns get the parsed integer, e.g. "42" gives 42; text that does not
            // parse, including the empty default, gives DBNull.Value.
            int constValue;
            if (Int32.TryParse(_value, out constValue))
                return constValue;
            return DBNull.Value;
        }

        #endregion
    }
}
