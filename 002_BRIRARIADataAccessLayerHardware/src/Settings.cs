/*
 * Maps the dbo.Settings table for LINQ to SQL. One class carries database connection strings,
 * user-data service endpoint and credentials, device repeat-check options, spreadsheet import
 * options and update payloads. Every property wraps its field with no validation or notification,
 * and there is no constructor, so a new object starts with null strings and arrays, zero numbers
 * and false flags. Several string columns are NOT NULL, so those need values before an insert.
 */
using System.Data.Linq.Mapping;
using BrirariaClocks;

namespace BRIRARIA.DataAccessLayer.Hardware
{
    /// <summary>
    /// DataAccessLayer class for Settings (TEKTEK KAYIT)
    /// </summary>
    [Table(Name = "dbo.Settings")]
    public class Settings
    {
        private int _setId;
        private DateType _dateType;
        private string _userDataConnString;
        private string _parkingDBConnString;
        private int _userInfoInIoPicWin;
        private int _ioPicWinDelay;
        private string _userDataServiceEndPointIp;
        private int _userDataServicePort;
        private string _userDataServiceUserName;
        private string _userDataServicePassword;
        private bool _deviceRepeatCheck;
        private int _deviceRepeatCheckDuration;
        private int _userDataConnectionType;
        private bool _loggingEvents;
        private bool _hasPingControl;
        private int _pcCheckActivationDays;
        /// <summary>
        /// A 64-bit field to match the BigInt column of LastDumpedVirtualId.
        /// </summary>
        private long _lastDumpedVirtualId;

        /// <summary>
        /// Four settings for reading input from a spreadsheet file, mapped to the
        /// ReadfromExcelFile_ columns below.
        /// </summary>
        private string _readfromExcelFile_ImagePath;
        private string _readfromExcelFile_ExcelFullName;
        private string _readfromExcelFile_ExcelSheetName;
        private bool _readfromExcelFile_ContinueAutomatically;

        private string _updateVersion;
        /// <summary>
        /// Binary payloads kept in varbinary(MAX) columns. The setters compare array references,
        /// not contents, so an array holding equal bytes still replaces the field.
        /// </summary>
        private byte[] _updateManagerData;
        private byte[] _updateServiceData;
        private bool _updateServiceDone;
        private bool _updateHasPermission;
        private string _serviceVersion;

        /// <summary>
        /// This is a varchar column, not Unicode, so characters outside the column's code page are
        /// not kept; the length is capped at 1000.
        /// </summary>
        [Column(Storage = "_readfromExcelFile_ImagePath", DbType = "varchar(1000) NOT NULL")]
        public string ReadfromExcelFile_ImagePath
        {
            get { return _readfromExcelFile_ImagePath; }
            set
            {
                if (_readfromExcelFile_ImagePath != value)
                {
                    _readfromExcelFile_ImagePath = value;
                }
            }
        }
        [Column(Storage = "_readfromExcelFile_ExcelFullName", DbType = "varchar(1000) NOT NULL")]
        public string ReadfromExcelFile_ExcelFullName
        {
            get { return _readfromExcelFile_ExcelFullName; }
            set
            {
                if (_readfromExcelFile_ExcelFullName != value)
                {
                    _readfromExcelFile_ExcelFullName = value;
                }
            }
        }
        /// <summary>
        /// Sheet names get only 100 characters, unlike the 1000 allowed for the two paths above.
        /// </summary>
        [Column(Storage = "_readfromExcelFile_ExcelSheetName", DbType = "varchar(100) NOT NULL")]
        public string ReadfromExcelFile_ExcelSheetName
        {
            get { return _readfromExcelFile_ExcelSheetName; }
            set
            {
                if (_readfromExcelFile_ExcelSheetName != value)
                {
                    _readfromExcelFile_ExcelSheetName = value;
                }
            }
        }
        /// <summary>
        /// Default 0 in DbType is schema text, used only when the database is created from this
        /// mapping. On insert, LINQ to SQL still sends the property's value, which is false unless
        /// set.
        /// </summary>
        [Column(Storage = "_readfromExcelFile_ContinueAutomatically", DbType = "Bit NOT NULL Default 0")]
        public bool ReadfromExcelFile_ContinueAutomatically
        {
            get { return _readfromExcelFile_ContinueAutomatically; }
            set
            {
                if (_readfromExcelFile_ContinueAutomatically != value)
                {
                    _readfromExcelFile_ContinueAutomatically = value;
                }
            }
        }

        /// <summary>
        /// IsDbGenerated makes the database assign this key on insert, so LINQ to SQL leaves it out
        /// of INSERT statements.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, Storage = "_setId", DbType = "Int NOT NULL IDENTITY")]
        public int SetId
        {
            get { return _setId; }
            set
            {
                if (_setId != value)
                {
                    _setId = value;
                }
            }
        }

        /// <summary>
        /// The DateType enum is kept in an integer column as its underlying number.
        /// </summary>
        [Column(Storage = "_dateType", DbType = "Int NOT NULL")]
        public DateType DateType
        {
            get { return _dateType; }
            set
            {
                if (_dateType != value)
                {
                    _dateType = value;
                }
            }
        }

        /// <summary>
        /// Both connection strings are NOT NULL, up to 500 characters each, and start as null, so
        /// they have to be filled before the row is inserted.
        /// </summary>
        [Column(Storage = "_userDataConnString", DbType = "nvarchar(500) NOT NULL")]
        public string UserDataConnString
        {
            get { return _userDataConnString; }
            set
            {
                if (_userDataConnString != value)
                {
                    _userDataConnString = value;
                }
            }
        }

        [Column(Storage = "_parkingDBConnString", DbType = "nvarchar(500) NOT NULL")]
        public string ParkingDBConnString
        {
            get { return _parkingDBConnString; }
            set
            {
                if (_parkingDBConnString != value)
                {
                    _parkingDBConnString = value;
                }
            }
        }

        /// <summary>
        /// Plain integers with no range checks; the code attaches no unit or meaning to either
        /// value.
        /// </summary>
        [Column(Storage = "_userInfoInIoPicWin", DbType = "Int NOT NULL")]
        public int UserInfoInIoPicWin
        {
            get { return _userInfoInIoPicWin; }
            set
            {
                if (_userInfoInIoPicWin != value)
                {
                    _userInfoInIoPicWin = value;
                }
            }
        }

        [Column(Storage = "_ioPicWinDelay", DbType = "Int NOT NULL")]
        public int IoPicWinDelay
        {
            get { return _ioPicWinDelay; }
            set
            {
                if (_ioPicWinDelay != value)
                {
                    _ioPicWinDelay = value;
                }
            }
        }

        /// <summary>
        /// This column is NOT NULL, unlike the user name and password that follow, which may stay
        /// null.
        /// </summary>
        [Column(Storage = "_userDataServiceEndPointIp", DbType = "nvarchar(100) NOT NULL")]
        public string UserDataServiceEndPointIp
        {
            get { return _userDataServiceEndPointIp; }
            set
            {
                if (_userDataServiceEndPointIp != value)
                {
                    _userDataServiceEndPointIp = value;
                }
            }
        }

        [Column(Storage = "_userDataServiceUserName", DbType = "nvarchar(50)")]
        public string UserDataServiceUserName
        {
            get { return _userDataServiceUserName; }
            set
            {
                if (_userDataServiceUserName != value)
                {
                    _userDataServiceUserName = value;
                }
            }
        }

        /// <summary>
        /// The setter stores the value exactly as given in an nvarchar(250) column; nothing here
        /// transforms it.
        /// </summary>
        [Column(Storage = "_userDataServicePassword", DbType = "nvarchar(250)")]
        public string UserDataServicePassword
        {
            get { return _userDataServicePassword; }
            set
            {
                if (_userDataServicePassword != value)
                {
                    _userDataServicePassword = value;
                }
            }
        }

        /// <summary>
        /// The schema default is 1, but a new object's field is false, so a row inserted without
        /// setting this property stores false.
        /// </summary>
        [Column(Storage = "_deviceRepeatCheck", DbType = "Bit NOT NULL Default 1")]
        public bool DeviceRepeatCheck
        {
            get { return _deviceRepeatCheck; }
            set
            {
                if (_deviceRepeatCheck != value)
                {
                    _deviceRepeatCheck = value;
                }
            }
        }

        /// <summary>
        /// The code puts no bound on the duration, and the schema default of 0 applies only where
        /// the column is created from this DbType.
        /// </summary>
        [Column(Storage = "_deviceRepeatCheckDuration", DbType = "Int NOT NULL Default 0")]
        public int DeviceRepeatCheckDuration
        {
            get { return _deviceRepeatCheckDuration; }
            set
            {
                if (_deviceRepeatCheckDuration != value)
                {
                    _deviceRepeatCheckDuration = value;
                }
            }
        }

        /// <summary>
        /// Stored as an int with no check, so values outside the TCP port range of 0 to 65535 are
        /// accepted here.
        /// </summary>
        [Column(Storage = "_userDataServicePort", DbType = "Int NOT NULL")]
        public int UserDataServicePort
        {
            get { return _userDataServicePort; }
            set
            {
                if (_userDataServicePort != value)
                {
                    _userDataServicePort = value;
                }
            }
        }

        /// <summary>
        /// An integer code with no enum attached in this class, so any int passes through.
        /// </summary>
        [Column(Storage = "_userDataConnectionType", DbType = "Int NOT NULL")]
        public int UserDataConnectionType
        {
            get { return _userDataConnectionType; }
            set
            {
                if (_userDataConnectionType != value)
                {
                    _userDataConnectionType = value;
                }
            }
        }

        /// <summary>
        /// This flag and HasPingControl are bit NOT NULL columns with no schema default; each is
        /// false unless set.
        /// </summary>
        [Column(Storage = "_loggingEvents", DbType = "Bit NOT NULL")]
        public bool LoggingEvents
        {
            get { return _loggingEvents; }
            set
            {
                if (_loggingEvents != value)
                {
                    _loggingEvents = value;
                }
            }
        }

        [Column(Storage = "_lastDumpedVirtualId", DbType = "BigInt NOT NULL")]
        public long LastDumpedVirtualId
        {
            get { return _lastDumpedVirtualId; }
            set
            {
                if (_lastDumpedVirtualId != value)
                {
                    _lastDumpedVirtualId = value;
                }
            }
        }

        [Column(Storage = "_hasPingControl", DbType = "Bit NOT NULL")]
        public bool HasPingControl
        {
            get { return _hasPingControl; }
            set
            {
                if (_hasPingControl != value)
                {
                    _hasPingControl = value;
                }
            }
        }

        /// <summary>
        /// An integer count with no range check.
        /// </summary>
        [Column(Storage = "_pcCheckActivationDays", DbType = "Int NOT NULL")]
        public int PcCheckActivationDays
        {
            get { return _pcCheckActivationDays; }
            set
            {
                if (_pcCheckActivationDays != value)
                {
                    _pcCheckActivationDays = value;
                }
            }
        }

        /// <summary>
        /// Only 15 characters fit this varchar column, and it is NOT NULL, so a version left null
        /// is rejected by the database on insert.
        /// </summary>
        [Column(Storage = "_updateVersion", DbType = "varchar(15) NOT NULL")]
        public string UpdateVersion
        {
            get { return _updateVersion; }
            set
            {
                if (_updateVersion != value)
                {
                    _updateVersion = value;
                }
            }
        }

        [Column(Storage = "_updateManagerData", DbType = "varbinary(MAX)")]
        public byte[] UpdateManagerData
        {
            get { return _updateManagerData; }
            set
            {
                if (_updateManagerData != value)
                {
                    _updateManagerData = value;
                }
            }
        }

        [Column(Storage = "_updateServiceData", DbType = "varbinary(MAX)")]
        public byte[] UpdateServiceData
        {
            get { return _updateServiceData; }
            set
            {
                if (_updateServiceData != value)
                {
                    _updateServiceData = value;
                }
            }
        }

        /// <summary>
        /// Two bit flags with a schema default of 0; as with the spreadsheet flag, a new object
        /// sends false unless set.
        /// </summary>
        [Column(Storage = "_updateServiceDone", DbType = "Bit NOT NULL Default 0")]
        public bool UpdateServiceDone
        {
            get { return _updateServiceDone; }
            set
            {
                if (_updateServiceDone != value)
                {
                    _updateServiceDone = value;
                }
            }
        }

        [Column(Storage = "_updateHasPermission", DbType = "Bit NOT NULL Default 0")]
        public bool UpdateHasPermission
        {
            get { return _updateHasPermission; }
            set
            {
                if (_updateHasPermission != value)
                {
                    _updateHasPermission = value;
                }
            }
        }

        /// <summary>
        /// A nullable varchar(10), shorter than the 15 characters allowed for UpdateVersion.
        /// </summary>
        [Column(Storage = "_serviceVersion", DbType = "varchar(10)")]
        public string ServiceVersion
        {
            get { return _serviceVersion; }
            set
            {
                if (_serviceVersion != value)
                {
                    _serviceVersion = value;
                }
            }
        }
    }
}
