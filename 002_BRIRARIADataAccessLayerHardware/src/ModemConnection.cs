/*
 * Holds the dial-up settings of a serial link. It adds a telephone number and a pulse-or-tone
 * dialing flag to the baud rate and parity inherited from SerialConnection, and maps both new
 * fields to columns for LINQ to SQL. Each constructor fills the two new fields and picks which
 * SerialConnection constructor sets up the rest.
 */
using System.Data.Linq.Mapping;
using System.IO.Ports;

namespace BRIRARIA.DataAccessLayer.Hardware
{
    /// <summary>
    /// DataAccessLayer class for ModemConnection
    /// </summary>
    public class ModemConnection : SerialConnection
    {
        private string _telephoneNumber;
        private bool _isPulseDialing;

        [Column(Storage = "_telephoneNumber", DbType = "NVarChar(50)")]
        public string TelephoneNumber
        {
            get { return _telephoneNumber; }
            set
            {
                if (_telephoneNumber != value)
                {
                    _telephoneNumber = value;
                }
            }
        }

        /// <summary>
        /// The flag is mapped to an integer column rather than a bit column.
        /// </summary>
        [Column(Storage = "_isPulseDialing", DbType = "Int")]
        public bool IsPulseDialing
        {
            get { return _isPulseDialing; }
            set
            {
                if (_isPulseDialing != value)
                {
                    _isPulseDialing = value;
                }
            }
        }

        /// <summary>
        /// SerialConnection's parameterless constructor runs first, so a new modem link starts at
        /// 9600 baud, no parity, an empty number and pulse dialing.
        /// </summary>
        public ModemConnection()
        {
            _telephoneNumber = "";
            _isPulseDialing = true; // pulse dialing
        }

        /// <summary>
        /// This constructor also goes through SerialConnection's parameterless constructor, so baud
        /// rate and parity keep their defaults of 9600 and None.
        /// </summary>
        public ModemConnection(string telephoneNumber, bool isPulseDialing)
        {
            _telephoneNumber = telephoneNumber;
            _isPulseDialing = isPulseDialing;
        }

        public ModemConnection(int baudRate, Parity parity, string telephoneNumber, bool isPulseDialing)
            : base(baudRate, parity)
        {
            _telephoneNumber = telephoneNumber;
            _isPulseDialing = isPulseDialing;
        }
        
        public ModemConnection(int portNumber, int readTimeout, int writeTimeout, int baudRate, Parity parity, string telephoneNumber, bool isPulseDialing)
            : base(portNumber, readTimeout, writeTimeout, baudRate, parity)
        {
            _telephoneNumber = telephoneNumber;
            _isPulseDialing = isPulseDialing;
        }
    }
}
