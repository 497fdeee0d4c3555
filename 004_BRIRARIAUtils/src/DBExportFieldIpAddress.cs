/*
 * Exports the IP address of the connection tied to the given hardware id, read through EOSDB. The
 * address is made fixed-width by padding with FillChar or cutting it to its last IpAddressLength
 * characters. Only string columns receive the address; other columns receive an empty string.
 * Settings round-trip as length and fill character, and each lookup opens its own database
 * context.
 */
using System;
using System.Linq;
using BRIRARIA.DataAccessLayer.Hardware;
using BrirariaClocks;
using ClockRecord = BrirariaClocks.ClockRecord;

namespace BRIRARIA.Utils
{
    public class DBExportFieldIpAddress : DBExportField
    {
        #region Fields

        private int _ipAddressLength;

        private char _fillChar;
        /// <summary>
        /// Set only by the connection-string constructor; the other constructor leaves it null.
        /// </summary>
        private string _connectionString;

        #endregion

        #region Properties

        public int IpAddressLength
        {
            get { return _ipAddressLength; }
            set
            {
                _ipAddressLength = value;
                SetDbFieldSize(_ipAddressLength);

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

        public override DBExportFieldsType DBExportFieldType
        {
            get { return DBExportFieldsType.HardwareIP; }
        }

        #endregion

        #region Constructors

        public DBExportFieldIpAddress(DBField dbField, int ipAddressLength, char fillChar)
            : base(dbField)
        {
            _ipAddressLength = ipAddressLength;
            SetDbFieldSize(_ipAddressLength);


            _fillChar = fillChar;
            _hasChanges = true;
        }

        /// <summary>
        /// Defaults to 15 characters, the length of the longest dotted IPv4 address, padded with
        /// spaces.
        /// </summary>
        public DBExportFieldIpAddress(DBField dbField, string connectionString) : this(dbField, 15, ' ')
        {
            _connectionString = connectionString;
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return $"{_ipAddressLength.ToString()}{DataSplitter}{_fillChar}";
        }

        /// <summary>
        /// Reads length, then fill character. Failures are swallowed, and values already assigned
        /// are kept.
        /// </summary>
        public override void ParsData(string data)
        {
            string[] dataArrary = data.Split(DataSplitter);
            try
            {
                IpAddressLength = Int32.Parse(dataArrary[0]);
                FillChar = dataArrary[1][0];
            }
            catch
            {
            }
        }

        public override object GetValue(int hardwareId, int hardwareCode, ClockRecord clockRecord)
        {
            if (DbField.DataType.Equals(typeof(string)))
            {
                string hardwareIpAddress = GetHardwareIpAddress(hardwareId);

                if (hardwareIpAddress.Length < _ipAddressLength)
                {
                    // With the default space fill, the padding is removed again by the Trim below,
                    // so the address comes out at its natural length.
                    hardwareIpAddress = hardwareIpAddress.PadLeft(_ipAddressLength, _fillChar);
                }
                else
                {
                    // Keeps the rightmost characters, so an address longer than the length loses
                    // its leading characters.
                    int startIndex = hardwareIpAddress.Length - _ipAddressLength;
                    hardwareIpAddress = hardwareIpAddress.Substring(startIndex, _ipAddressLength);
                }

                return hardwareIpAddress.Trim();
            }
            return string.Empty;
        }

        private string GetHardwareIpAddress(int hardwareId)
        {
            // Id 0 returns an empty string without touching the database.
            if (hardwareId == 0) return string.Empty;
            using (EOSDB ctlBriraria = new EOSDB(_connectionString))
            {
                try
                {
                    // Matches through the connection's Hardware navigation and takes the first
                    // address found. No match, or a null address, gives an empty string, and
                    // database exceptions reach the caller.
                    var ip = ctlBriraria.Connections.Where(h => h.Hardware.HardwareId == hardwareId).Select(m => m.IPAddress).FirstOrDefault();
                    if (ip != null) return ip;
                }
                catch (Exception)
                {
                    throw;
                }

                return string.Empty;
            }
        }

        #endregion
    }
}
