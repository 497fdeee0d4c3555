/*
 * Describes a serial-port link as a Connection plus baud rate and parity, each mapped to a column
 * for LINQ to SQL. The constructors either apply the defaults of 9600 baud and no parity or take
 * both values from the caller.
 */
using System.Data.Linq.Mapping;
using System.IO.Ports;
using BRIRARIA.DataAccessLayer;

namespace BRIRARIA.DataAccessLayer.Hardware
{
    /// <summary>
    /// DataAccessLayer class for SerialConnection
    /// </summary>
    public class SerialConnection : Connection
    {
        private int _baudRate;
        private Parity _parity;

        [Column(Storage = "_baudRate", DbType = "Int")]
        public int BaudRate
        {
            get { return _baudRate; }
            set
            {
                if (_baudRate != value)
                {
                    _baudRate = value;
                }
            }
        }

        /// <summary>
        /// Parity is an enum kept in an integer column, so the stored number is the enum's
        /// underlying value.
        /// </summary>
        [Column(Storage = "_parity", DbType = "Int")]
        public Parity Parity
        {
            get { return _parity; }
            set
            {
                if (_parity != value)
                {
                    _parity = value;
                }
            }
        }

        public SerialConnection()
        {
            _baudRate = 9600;
            _parity = Parity.None;
        }

        /// <summary>
        /// PortNumber is set through the inherited property after Connection's parameterless
        /// constructor has run, so it replaces whatever port that constructor leaves.
        /// </summary>
        public SerialConnection(int portNumber)
        {
            _baudRate = 9600;
            _parity = Parity.None;
            this.PortNumber = portNumber;
        }

        /// <summary>
        /// Connection's parameterless constructor runs here, so port and timeouts keep whatever
        /// that constructor sets.
        /// </summary>
        public SerialConnection(int baudRate, Parity parity)
        {
            _baudRate = baudRate;
            _parity = parity;
        }

        public SerialConnection(int portNumber, int readTimeout, int writeTimeout, int baudRate, Parity parity)
            : base(portNumber, readTimeout, writeTimeout)
        {
            _baudRate = baudRate;
            _parity = parity;
        }
    }
}
