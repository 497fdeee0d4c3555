/*
 * Maps dbo.WinKart rows, each holding a server name, login details, a database name and processing
 * options that belong to one HardwareGroup. The association setter keeps HardwareGroupId and the
 * HardwareGroup reference in step, and also adds or removes this row in the group's WinKarts
 * collection. Most setters write only when the value differs; since nothing is notified, that
 * check changes no behaviour, and two setters skip it.
 */
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace BRIRARIA.DataAccessLayer.Hardware
{
    /// <summary>
    /// DataAccessLayer class for WinKart
    /// </summary>
    [Table(Name = "dbo.WinKart")]
    public class WinKart
    {
        private int _winKartId;
        private int _hardwareGroupId;
        private string _serverName;
        private int _loginType;
        private string _login;
        private string _password;
        private string _dbName;
        private IntelligentIOStateProcessing _intelligentIOStateProcessing;
        private bool _isActive;

        /// <summary>
        /// Holds the HardwareGroup once it is loaded or assigned; its HasLoadedOrAssignedValue flag
        /// decides whether HardwareGroupId may still be changed directly.
        /// </summary>
        private EntityRef<HardwareGroup> _hardwareGroup;

        private bool _isActiveFiltering;
        private bool _isActiveIOApproved;


        private int _lastWinkartDatabaseSyncYear;

        [Column(IsPrimaryKey = true, IsDbGenerated = true, Storage = "_winKartId", DbType = "Int NOT NULL IDENTITY")]
        public int WinKartId
        {
            // The database generates this identity on insert; it is 0 on a new object until then.
            get { return _winKartId; }
            set
            {
                if (_winKartId != value)
                {
                    _winKartId = value;
                }
            }
        }

        [Column(Storage = "_hardwareGroupId", DbType = "Int NOT NULL")]
        public int HardwareGroupId
        {
            get { return _hardwareGroupId; }
            set
            {
                if (_hardwareGroupId != value)
                {
                    // After the group reference is loaded or assigned, changing the id directly
                    // throws ForeignKeyReferenceAlreadyHasValueException; assign HardwareGroup
                    // instead.
                    if (_hardwareGroup.HasLoadedOrAssignedValue)
                    {
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    }
                    _hardwareGroupId = value;
                }
            }
        }

        [Column(Storage = "_serverName", DbType = "nvarchar(100) NOT NULL")]
        public string ServerName
        {
            get { return _serverName; }
            set
            {
                if (_serverName != value)
                {
                    _serverName = value;
                }
            }
        }

        [Column(Storage = "_loginType", DbType = "Int NOT NULL")]
        public int LoginType
        {
            // A plain int code; the class attaches no meaning or range to it.
            get { return _loginType; }
            set
            {
                if (_loginType != value)
                {
                    _loginType = value;
                }
            }
        }

        [Column(Storage = "_login", DbType = "nvarchar(100) NOT NULL")]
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

        [Column(Storage = "_password", DbType = "nvarchar(100) NOT NULL")]
        public string Password
        {
            // Stored as given in an nvarchar(100) NOT NULL column. Like ServerName, Login and
            // DatabaseName, it starts as null and must be set before insert.
            get { return _password; }
            set
            {
                if (_password != value)
                {
                    _password = value;
                }
            }
        }

        [Column(Storage = "_dbName", DbType = "nvarchar(100) NOT NULL")]
        public string DatabaseName
        {
            get { return _dbName; }
            set
            {
                if (_dbName != value)
                {
                    _dbName = value;
                }
            }
        }

        [Column(Storage = "_intelligentIOStateProcessing", DbType = "Int NOT NULL")]
        public IntelligentIOStateProcessing IntelligentIOStateProcessing
        {
            // The enum is stored as its underlying integer value.
            get { return _intelligentIOStateProcessing; }
            set
            {
                if (_intelligentIOStateProcessing != value)
                {
                    _intelligentIOStateProcessing = value;
                }
            }
        }

        [Column(Storage = "_isActive", DbType = "Int NOT NULL")]
        public bool IsActive
        {
            // IsActive sits in an Int column while the two flags below use bit; all three read
            // back as bool.
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                }
            }
        }

        [Column(Storage = "_isActiveFiltering", DbType = "bit NOT NULL")]
        public bool IsActiveFiltering
        {
            get { return _isActiveFiltering; }
            set
            {
                if (_isActiveFiltering != value)
                {
                    _isActiveFiltering = value;
                }
            }
        }
        [Column(Storage = "_isActiveIOApproved", DbType = "bit NOT NULL")]
        public bool IsActiveIOApproved
        {
            get { return _isActiveIOApproved; }
            set
            {
                _isActiveIOApproved = value;
            }
        }

        [Column(Storage = "_lastWinkartDatabaseSyncYear", DbType = "Int NOT NULL")]
        public int LastWinkartDatabaseSyncYear
        {
            // The year is a plain int with no range check, and 0 when unset.
            get { return _lastWinkartDatabaseSyncYear; }
            set
            {
                _lastWinkartDatabaseSyncYear = value;
            }
        }

        [Association(Name = "HardwareGroup_WinKart", Storage = "_hardwareGroup", ThisKey = "HardwareGroupId", OtherKey = "HardwareGroupId", IsForeignKey = true)]
        public HardwareGroup HardwareGroup
        {
            get { return _hardwareGroup.Entity; }
            set
            {
                HardwareGroup previousValue = _hardwareGroup.Entity;
                // The HasLoadedOrAssignedValue test lets a first assignment of null run, which
                // marks the reference as assigned and sets HardwareGroupId to 0.
                if (previousValue != value || _hardwareGroup.HasLoadedOrAssignedValue == false)
                {
                    if (previousValue != null)
                    {
                        // The reference is cleared before Remove and set before Add. A collection
                        // callback that assigns HardwareGroup back then finds the value unchanged
                        // and returns instead of recursing.
                        _hardwareGroup.Entity = null;
                        previousValue.WinKarts.Remove(this);
                    }
                    _hardwareGroup.Entity = value;
                    if (value != null)
                    {
                        value.WinKarts.Add(this);
                        // Copies the group's key straight into the field, so assigning a group
                        // whose HardwareGroupId is 4 makes this row's HardwareGroupId 4 without
                        // passing through the guarded setter.
                        _hardwareGroupId = value.HardwareGroupId;
                    }
                    else
                    {
                        _hardwareGroupId = default(int);
                    }
                }
            }
        }
    }
}
