/*
 * Exports the serial number of the hardware with the given id, read from the hardware database
 * through EOSDB. The serial is made fixed-width by left-padding with FillChar or cutting it to its
 * last HardwareSerialLength characters. Settings round-trip as length and fill character. Each
 * GetValue call on a string column opens its own database context with the connection string from
 * the second constructor.
 */
using System;
using System.Linq;
using BRIRARIA.DataAccessLayer.Hardware;
using BrirariaClocks;
using ClockRecord = BrirariaClocks.ClockRecord;

namespace BRIRARIA.Utils
{
    public class DBExportFieldHardwareSerial : DBExportField
    {
        #region Fields

        private int _hardwareSerialLength;

        private char _fillChar;

        #endregion

        #region Properties

        public override DBExportFieldsType DBExportFieldType
        {
            get { return DBExportFieldsType.HardwareSerial; }
        }

        public int HardwareSerialLength
        {
            get { return _hardwareSerialLength; }
            set
            {
                _hardwareSerialLength = value;
                SetDbFieldSize(_hardwareSerialLength);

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

        public DBExportFieldHardwareSerial(DBField dbField, int hardwareSerialLength, char fillChar)
            : base(dbField)
        {
            _hardwareSerialLength = hardwareSerialLength;
            SetDbFieldSize(_hardwareSerialLength);


            _fillChar = fillChar;
            _hasChanges = true;
        }

        /// <summary>
        /// Set only by the connection-string constructor; the three-argument constructor leaves it
        /// empty.
        /// </summary>
        private string _connectionString = string.Empty;

        /// <summary>
        /// Defaults to nine characters filled with '0'.
        /// </summary>
        public DBExportFieldHardwareSerial(DBField dbField, string connectionString)
            : this(dbField, 9, '0')
        {
            _connectionString = connectionString;
        }

        #endregion

        public override string ToString()
        {
            return $"{_hardwareSerialLength.ToString()}{DataSplitter}{_fillChar}";
        }

        /// <summary>
        /// Reads length, then fill character. Parse errors are swallowed, and any value already
        /// assigned is kept.
        /// </summary>
        public override void ParsData(string data)
        {
            string[] dataArrary = data.Split(DataSplitter);
            try
            {
                HardwareSerialLength = Int32.Parse(dataArrary[0]);
                FillChar = dataArrary[1][0];
            }
            catch
            {
            }
        }

        public override object GetValue(int hardwareId, int hardwareCode, ClockRecord clockRecord)
        {
            // Only string columns get a serial; any other column type receives an empty string.
            if (DbField.DataType.Equals(typeof(string)))
            {
                string hardwareSerialNumber = GetHardwareSerialNumber(hardwareId);

                // An id of 0 or an unknown id gives an empty serial, which pads to all fill
                // characters, e.g. "000000000" with the defaults.
                if (hardwareSerialNumber.Length < _hardwareSerialLength)
                {
                    hardwareSerialNumber = hardwareSerialNumber.PadLeft(_hardwareSerialLength, _fillChar);
                }
                else
                {
                    // Keeps the rightmost characters, e.g. serial "AB1234567890" with length 9
                    // gives "234567890".
                    int startIndex = hardwareSerialNumber.Length - _hardwareSerialLength;
                    hardwareSerialNumber = hardwareSerialNumber.Substring(startIndex, _hardwareSerialLength);
                }

                return hardwareSerialNumber.Trim();
            }
            return string.Empty;
        }

        private string GetHardwareSerialNumber(int hardwareId)
        {
            // Id 0 returns at once without opening a database context.
            if (hardwareId == 0) return string.Empty;
            using (EOSDB ctlBriraria = new EOSDB(_connectionString))
            {
                try
                {
                    // Takes the first matching serial. No match, or a null serial, falls through
                    // to an empty string, and database exceptions propagate to the caller.
                    var serial = ctlBriraria.Hardwares.Where(h => h.HardwareId == hardwareId).Select(m => m.HardwareSerialNumber).FirstOrDefault();
                    if (serial != null) return serial;
                }
                catch (Exception)
                {
                    throw;
                }

                return string.Empty;
            }
        }
    }
}
