/*
 * Describes a network link as a Connection plus an IP address or DNS name, a module type and an
 * optional login and password, all mapped to columns for LINQ to SQL. The IP address is trimmed on
 * both read and write because its column is fixed-width. The constructors differ in what they set:
 * only the parameterless one fills the module type, protection flag and credentials.
 */
using System;
using System.Data.Linq.Mapping;
using BrirariaClocks;

namespace BRIRARIA.DataAccessLayer.Hardware
{
    /// <summary>
    /// DataAccessLayer class for TCPIPConnection
    /// </summary>
    public class TCPIPConnection : Connection
    {
        private string _iPAddress;
        private NetworkModuleType _moduleType;
        private bool _isProtected;
        private string _login;
        private string _password;
        private string _dnsAddress;

        [Column(Storage = "_iPAddress", DbType = "Char(15)")]
        public string IPAddress
        {
            // A Char(15) column pads shorter values with trailing spaces, so the getter trims them
            // off before returning the address.
            get { return _iPAddress == null ? null : _iPAddress.Trim(); }
            set
            {
                string trimmed = value == null ? null : value.Trim();
                // The comparison uses the trimmed getter, so a stored padded value and the same
                // text without padding count as equal and the field is left as it was. Any other
                // value is stored trimmed.
                if (IPAddress != trimmed)
                {
                    _iPAddress = trimmed;
                }
            }
        }

        [Column(Storage = "_dnsAddress", DbType = "VarChar(255)")]
        public string DnsAddress
        {
            get { return _dnsAddress; }
            set
            {
                if (_dnsAddress != value)
                {
                    _dnsAddress = value;
                }
            }
        }

        [Column(Storage = "_moduleType", DbType = "Int")]
        public NetworkModuleType ModuleType
        {
            get { return _moduleType; }
            set
            {
                if (_moduleType != value)
                {
                    _moduleType = value;
                }
            }
        }

        /// <summary>
        /// Stored in an integer column rather than a bit column.
        /// </summary>
        [Column(Storage = "_isProtected", DbType = "Int")]
        public bool IsProtected
        {
            get { return _isProtected; }
            set
            {
                if (_isProtected != value)
                {
                    _isProtected = value;
                }
            }
        }

        [Column(Storage = "_login", DbType = "NVarChar(50)")]
        public string Login
        {
            get { return _login; }
            set
            {
                if (_login != value)
                {
                    _login = value;
                }
            }
        }

        [Column(Storage = "_password", DbType = "NVarChar(50)")]
        public string Password
        {
            get { return _password; }
            set
            {
                if (_password != value)
                {
                    _password = value;
                }
            }
        }

        public TCPIPConnection()
        {
            _iPAddress = "192.168.0.1";
            this.PortNumber = 1001;
            _moduleType = NetworkModuleType.TibboNetworkModule;
            _isProtected = false;
            _login = string.Empty;
            _password = string.Empty;
        }

        /// <summary>
        /// Leaves ModuleType at its enum default, IsProtected false, and Login and Password null,
        /// unlike the parameterless constructor's empty strings. The address is stored as given,
        /// untrimmed.
        /// </summary>
        public TCPIPConnection(string iPAddress)
        {
            _iPAddress = iPAddress;
            this.PortNumber = 1001;
        }

        public TCPIPConnection(string iPAddress, int portNumber)
        {
            _iPAddress = iPAddress;
            this.PortNumber = portNumber;
        }

        public TCPIPConnection(int portNumber, int readTimeout, int writeTimeout, string iPAddress)
            : base(portNumber, readTimeout, writeTimeout)
        {
            _iPAddress = iPAddress;
            this.PortNumber = portNumber;
        }
    }
}
