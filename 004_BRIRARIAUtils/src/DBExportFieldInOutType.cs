/*
 * Exports the kind of a record as one of three configured values: normal, mission or leave.
 * Mission takes precedence over leave. String columns get the text, and other columns get it
 * parsed as an integer, or DBNull.Value if it does not parse. Settings round-trip as normal,
 * mission and vacation values, in that order.
 */
using System;
using BrirariaClocks;

namespace BRIRARIA.Utils
{
    public class DBExportFieldInOutType : DBExportField
    {
        #region Fields

        private string _normalInOutValue;
        private string _vacationValue;
        private string _missionValue;

        #endregion

        #region Properties

        public override DBExportFieldsType DBExportFieldType
        {
            get { return DBExportFieldsType.InOutType; }
        }

        public string NormalInOutValue
        {
            get { return _normalInOutValue; }
            set
            {
                _normalInOutValue = value;
                // Each setter sizes the DBField to its own value's length, so the size follows
                // whichever value was set last.
                SetDbFieldSize(_normalInOutValue.Length);

                _hasChanges = true;
            }
        }

        public string MissionValue
        {
            get { return _missionValue; }
            set
            {
                _missionValue = value;
                SetDbFieldSize(_missionValue.Length);
                _hasChanges = true;
            }
        }

        public string VacationValue
        {
            get { return _vacationValue; }
            set
            {
                _vacationValue = value;

                SetDbFieldSize(_vacationValue.Length);
                _hasChanges = true;
            }
        }

        #endregion

        #region Constructors

        public DBExportFieldInOutType(DBField dbField, string normalInOutValue, string missionValue, string vacationValue)
            : base(dbField)
        {
            _normalInOutValue = normalInOutValue;
            SetDbFieldSize(_normalInOutValue.Length);

            _missionValue = missionValue;
            SetDbFieldSize(_missionValue.Length);


            _vacationValue = vacationValue;
            // Sized last, so after construction the DBField size equals the vacation value's
            // length.
            SetDbFieldSize(_vacationValue.Length);


            _hasChanges = true;
        }

        /// <summary>
        /// Defaults to "1" for normal, "2" for mission and "3" for vacation.
        /// </summary>
        public DBExportFieldInOutType(DBField dbField)
            : this(dbField, "1", "2", "3")
        {
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return $"{_normalInOutValue}{DataSplitter}{_missionValue}{DataSplitter}{_vacationValue}";
        }

        /// <summary>
        /// Expects normal, mission and vacation, in that order. A missing part is swallowed, and
        /// earlier parts stay assigned.
        /// </summary>
        public override void ParsData(string data)
        {
            string[] dataArrary = data.Split(DataSplitter);
            try
            {
                NormalInOutValue = dataArrary[0];
                MissionValue = dataArrary[1];
                VacationValue = dataArrary[2];
            }
            catch
            {
            }
        }

        public override object GetValue(int hardwareId, int hardwareCode, ClockRecord clockRecord)
        {
            var value = _normalInOutValue;
            // A record flagged as both mission and leave exports the mission value.
            if (clockRecord.IsMission)
            {
                value = _missionValue;
            }
            else if (clockRecord.IsLeaveOfAbsence)
            {
                value = _vacationValue;
            }

            if (DbField.DataType.Equals(typeof(string)))
            {
                return value;
            }

            int inOutType;
            // e.g. "3" gives 3 for a numeric column, while text such as "V" gives DBNull.Value.
            if (Int32.TryParse(value, out inOutType))
                return inOutType;
            return DBNull.Value;
        }

        #endregion
    }
}
