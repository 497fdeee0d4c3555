/*
 * Exports one piece of extra record data chosen by SpecialDataType: the raw record text, a
 * mission-or-leave key, a fingerprint flag, the hardware code or the attached image. Choosing the
 * type also sets the DBField size. String columns get text and other columns get numbers or the
 * raw text. The image type returns bytes for any column type.
 */
using System;
using BrirariaClocks;

namespace BRIRARIA.Utils
{
    public class DBExportFieldSpecialData : DBExportField
    {
        #region Fields

        private int _clockNumberLength;
        private char _fillChar;
        private DBExportSpecialDataType _specialDataType;

        #endregion

        #region Properties

        public override DBExportFieldsType DBExportFieldType
        {
            get { return DBExportFieldsType.SpecialData; }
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

        public DBExportSpecialDataType SpecialDataType
        {
            get { return _specialDataType; }
            set
            {
                _specialDataType = value;
                // Types not listed keep size 1, while RecordRawData gives 50 and HardwareCode
                // gives 10.
                var size = 1;
                switch (_specialDataType)
                {
                    case DBExportSpecialDataType.RecordRawData:
                        size = 50;
                        break;
                    case DBExportSpecialDataType.MVClockKey:
                    case DBExportSpecialDataType.IsFingerprint:
                        size = 1;
                        break;
                    case DBExportSpecialDataType.HardwareCode:
                        size = 10;
                        break;
                    case DBExportSpecialDataType.IoImage:
                        size = 1;
                        break;
                }
                SetDbFieldSize(size);

                _hasChanges = true;
            }
        }

        #endregion

        #region Constructors

        public DBExportFieldSpecialData(DBField dbField, DBExportSpecialDataType specialDataType)
            : base(dbField)
        {
            // Assigned through the property so that the DBField size is set along with the type.
            SpecialDataType = specialDataType;
            _hasChanges = true;
        }

        /// <summary>
        /// Defaults to the raw record data.
        /// </summary>
        public DBExportFieldSpecialData(DBField dbField)
            : this(dbField, DBExportSpecialDataType.RecordRawData)
        {
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            // The settings text is just the numeric type code.
            return ((Int32)_specialDataType).ToString();
        }

        public override void ParsData(string data)
        {
            // Text that does not parse leaves the current type and size unchanged.
            if (Int32.TryParse(data, out var specialDataType))
                SpecialDataType = (DBExportSpecialDataType)specialDataType;
        }

        public override object GetValue(int hardwareId, int hardwareCode, ClockRecord clockRecord)
        {
            if (_specialDataType == DBExportSpecialDataType.IoImage)
            {
                // A missing image yields an empty array rather than null.
                if (clockRecord.ImageData == null)
                {
                    return new byte[0];
                }
                return clockRecord.ImageData.ToArray();
            }

            if (DbField.DataType.Equals(typeof(string)))
            {
                switch (_specialDataType)
                {
                    case DBExportSpecialDataType.RecordRawData:
                        return clockRecord.RawData ?? string.Empty;

                    case DBExportSpecialDataType.MVClockKey:
                        // Gives "0" when the record is neither mission nor leave, and otherwise
                        // AbsenceType plus one, e.g. AbsenceType 2 gives "3".
                        if (!clockRecord.IsMission && !clockRecord.IsLeaveOfAbsence)
                        {
                            return "0";
                        }
                        return (clockRecord.AbsenceType + 1).ToString();

                    case DBExportSpecialDataType.IsFingerprint:
                        if (!clockRecord.FingerPrint)
                        {
                            return "0";
                        }
                        return "1";

                    case DBExportSpecialDataType.HardwareCode:
                        return hardwareCode.ToString();
                    // Type codes outside the listed cases give an empty string.
                    default:
                        return "";
                }
            }

            switch (_specialDataType)
            {
                case DBExportSpecialDataType.RecordRawData:
                    // RawData is returned as it is here, so a null raw text reaches the caller,
                    // while the string branch above turns it into an empty string.
                    return clockRecord.RawData;

                case DBExportSpecialDataType.MVClockKey:
                    if (!clockRecord.IsMission && !clockRecord.IsLeaveOfAbsence)
                    {
                        return 0;
                    }
                    return clockRecord.AbsenceType + 1;

                case DBExportSpecialDataType.IsFingerprint:
                    return clockRecord.FingerPrint ? 1 : 0;

                case DBExportSpecialDataType.HardwareCode:
                    return hardwareCode;
            }
            // Unlisted type codes give 0.
            return 0;
        }

        #endregion
    }
}
