/*
 * Maps one row of the EOSDBModel Settings entity type onto an Entity Framework EntityObject. The
 * row holds connection strings, a service endpoint and port, logging and device-check flags,
 * options for reading from a spreadsheet, and update-related values. CreateSettings builds an
 * instance by assigning every non-nullable property through its public setter. Each setter runs
 * the same fixed sequence: a partial Changing hook, ReportPropertyChanging, a write through
 * StructuralObject.SetValidValue, ReportPropertyChanged, then a partial Changed hook. The Report
 * calls are how the base EntityObject learns of an edit, so code that writes a backing field
 * directly is not reported. Only SetId, the entity key, skips the sequence when the new value
 * equals the current one.
 */
namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
    using System;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="Settings")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class Settings : EntityObject
    {
        /// <summary>
        /// Builds a new Settings by assigning each parameter through its setter, so every
        /// assignment fires the same hooks and change reports that a caller's own assignment would.
        /// The four nullable properties (UserDataServiceUserName, UserDataServicePassword,
        /// UpdateManagerData and UpdateServiceData) are not parameters, so they stay null until set
        /// afterwards. For example, CreateSettings(0, ...) leaves SetId at 0 without firing its
        /// hooks, because the key setter's equality check finds nothing to change.
        /// </summary>
        public static Settings CreateSettings(int setId, int dateType, string userDataConnString, string parkingDBConnString, int userInfoInIoPicWin, int ioPicWinDelay, string userDataServiceEndPointIp, int userDataServicePort, int userDataConnectionType, bool loggingEvents, bool hasPingControl, bool deviceRepeatCheck, int deviceRepeatCheckDuration, long lastDumpedVirtualId, string readfromExcelFile_ImagePath, string readfromExcelFile_ExcelFullName, string readfromExcelFile_ExcelSheetName, bool readfromExcelFile_ContinueAutomatically, int pcCheckActivationDays, string updateVersion, bool updateServiceDone, bool updateHasPermission, string serviceVersion)
        {
            // The object initializer runs the setters in the order listed here, after the
            // parameterless constructor. The partial Changing and Changed hooks for these
            // properties fire in the same order, so a hook that reads another property sees only
            // the values assigned above it.
            return new Settings
            {
                SetId = setId,
                DateType = dateType,
                UserDataConnString = userDataConnString,
                ParkingDBConnString = parkingDBConnString,
                UserInfoInIoPicWin = userInfoInIoPicWin,
                IoPicWinDelay = ioPicWinDelay,
                UserDataServiceEndPointIp = userDataServiceEndPointIp,
                UserDataServicePort = userDataServicePort,
                UserDataConnectionType = userDataConnectionType,
                LoggingEvents = loggingEvents,
                HasPingControl = hasPingControl,
                DeviceRepeatCheck = deviceRepeatCheck,
                DeviceRepeatCheckDuration = deviceRepeatCheckDuration,
                LastDumpedVirtualId = lastDumpedVirtualId,
                ReadfromExcelFile_ImagePath = readfromExcelFile_ImagePath,
                ReadfromExcelFile_ExcelFullName = readfromExcelFile_ExcelFullName,
                ReadfromExcelFile_ExcelSheetName = readfromExcelFile_ExcelSheetName,
                ReadfromExcelFile_ContinueAutomatically = readfromExcelFile_ContinueAutomatically,
                PcCheckActivationDays = pcCheckActivationDays,
                UpdateVersion = updateVersion,
                UpdateServiceDone = updateServiceDone,
                UpdateHasPermission = updateHasPermission,
                ServiceVersion = serviceVersion,
            };
        }


        /// <summary>
        /// Entity key column, marked by EntityKeyProperty=true and non-nullable. Unlike every
        /// non-key setter in this class, its setter is wrapped in an inequality check.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int SetId
        {
            get
            {
                return _SetId;
            }
            set
            {
                // The guard means the hooks and both Report calls run only for a real change.
                // Setting 5 over 5 does nothing, while setting 5 over the default 0 runs all five
                // steps.
                if (_SetId != value)
                {
                    // Runs before anything is reported or written, so an implementation sees the
                    // incoming value while _SetId still holds the old one.
                    OnSetIdChanging(value);
                    // Has to come before the write, and ReportPropertyChanged below must follow it
                    // with the same name. The string has to stay equal to the property name if the
                    // property is ever renamed.
                    ReportPropertyChanging("SetId");
                    // The value is stored through StructuralObject.SetValidValue, the base
                    // library's helper for scalar properties, instead of being assigned straight
                    // to the field; every setter in the file uses the same pattern.
                    _SetId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("SetId");
                    // Runs after the field already holds the new value, so an implementation that
                    // reads SetId gets the updated key.
                    OnSetIdChanged();
                }
            }
        }
        /// <summary>
        /// Backing field for the key. Only the setter above should write it, because a direct write
        /// skips both change reports and both hooks.
        /// </summary>
        private int _SetId;
        /// <summary>
        /// Partial method declarations. If no other part of this partial class supplies a body, the
        /// compiler removes the calls, so an unimplemented hook adds no cost to the setter.
        /// </summary>
        partial void OnSetIdChanging(int value);
        partial void OnSetIdChanged();

        
        /// <summary>
        /// Required non-key int column. Its setter has no equality guard, so assigning the value it
        /// already holds still runs both hooks and both change reports.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int DateType
        {
            get
            {
                return _DateType;
            }
            set
            {
                // Runs even when value equals _DateType, so a hook implementation cannot assume
                // the incoming value differs from the stored one.
                OnDateTypeChanging(value);
                ReportPropertyChanging("DateType");
                _DateType = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DateType");
                OnDateTypeChanged();
            }
        }
        private int _DateType;
        partial void OnDateTypeChanging(int value);
        partial void OnDateTypeChanged();

        
        /// <summary>
        /// Required string column. IsNullable=false on the attribute and the false passed to
        /// SetValidValue below state the same rule, and the two have to agree.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string UserDataConnString
        {
            get
            {
                return _UserDataConnString;
            }
            set
            {
                OnUserDataConnStringChanging(value);
                ReportPropertyChanging("UserDataConnString");
                // The second argument is SetValidValue's isNullable flag; it is false here to
                // match the attribute, as in every required string setter in this class.
                _UserDataConnString = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("UserDataConnString");
                OnUserDataConnStringChanged();
            }
        }
        private string _UserDataConnString;
        partial void OnUserDataConnStringChanging(string value);
        partial void OnUserDataConnStringChanged();

        
        /// <summary>
        /// Another required string. CreateSettings passes its parkingDBConnString argument straight
        /// into this setter, with no checks of its own.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string ParkingDBConnString
        {
            get
            {
                return _ParkingDBConnString;
            }
            set
            {
                OnParkingDBConnStringChanging(value);
                ReportPropertyChanging("ParkingDBConnString");
                _ParkingDBConnString = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ParkingDBConnString");
                OnParkingDBConnStringChanged();
            }
        }
        private string _ParkingDBConnString;
        partial void OnParkingDBConnStringChanging(string value);
        partial void OnParkingDBConnStringChanged();

        
        /// <summary>
        /// Int column filled from the factory's userInfoInIoPicWin argument. The class places no
        /// range on it, so any int is stored as given.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int UserInfoInIoPicWin
        {
            get
            {
                return _UserInfoInIoPicWin;
            }
            set
            {
                OnUserInfoInIoPicWinChanging(value);
                ReportPropertyChanging("UserInfoInIoPicWin");
                _UserInfoInIoPicWin = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("UserInfoInIoPicWin");
                OnUserInfoInIoPicWinChanged();
            }
        }
        private int _UserInfoInIoPicWin;
        partial void OnUserInfoInIoPicWinChanging(int value);
        partial void OnUserInfoInIoPicWinChanged();

        
        /// <summary>
        /// Int column with no range check here. Zero or negative values are stored unchanged, so
        /// any limits have to be enforced by the code that reads it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int IoPicWinDelay
        {
            get
            {
                return _IoPicWinDelay;
            }
            set
            {
                OnIoPicWinDelayChanging(value);
                ReportPropertyChanging("IoPicWinDelay");
                _IoPicWinDelay = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IoPicWinDelay");
                OnIoPicWinDelayChanged();
            }
        }
        private int _IoPicWinDelay;
        partial void OnIoPicWinDelayChanging(int value);
        partial void OnIoPicWinDelayChanged();

        
        /// <summary>
        /// Held as a plain required string. Nothing in this class parses or validates its contents
        /// as an address.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string UserDataServiceEndPointIp
        {
            get
            {
                return _UserDataServiceEndPointIp;
            }
            set
            {
                OnUserDataServiceEndPointIpChanging(value);
                ReportPropertyChanging("UserDataServiceEndPointIp");
                _UserDataServiceEndPointIp = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("UserDataServiceEndPointIp");
                OnUserDataServiceEndPointIpChanged();
            }
        }
        private string _UserDataServiceEndPointIp;
        partial void OnUserDataServiceEndPointIpChanging(string value);
        partial void OnUserDataServiceEndPointIpChanged();

        
        /// <summary>
        /// Stored as an int with no check against a valid port range, so out-of-range numbers are
        /// accepted by this class.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int UserDataServicePort
        {
            get
            {
                return _UserDataServicePort;
            }
            set
            {
                OnUserDataServicePortChanging(value);
                ReportPropertyChanging("UserDataServicePort");
                _UserDataServicePort = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("UserDataServicePort");
                OnUserDataServicePortChanged();
            }
        }
        private int _UserDataServicePort;
        partial void OnUserDataServicePortChanging(int value);
        partial void OnUserDataServicePortChanged();

        
        /// <summary>
        /// Int column whose values this class does not constrain or interpret.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int UserDataConnectionType
        {
            get
            {
                return _UserDataConnectionType;
            }
            set
            {
                OnUserDataConnectionTypeChanging(value);
                ReportPropertyChanging("UserDataConnectionType");
                _UserDataConnectionType = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("UserDataConnectionType");
                OnUserDataConnectionTypeChanged();
            }
        }
        private int _UserDataConnectionType;
        partial void OnUserDataConnectionTypeChanging(int value);
        partial void OnUserDataConnectionTypeChanged();

        
        /// <summary>
        /// Required boolean column. As a value type it cannot be null, which is why the factory
        /// must receive it explicitly, like the other flags in this entity.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public bool LoggingEvents
        {
            get
            {
                return _LoggingEvents;
            }
            set
            {
                OnLoggingEventsChanging(value);
                ReportPropertyChanging("LoggingEvents");
                _LoggingEvents = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LoggingEvents");
                OnLoggingEventsChanged();
            }
        }
        private bool _LoggingEvents;
        partial void OnLoggingEventsChanging(bool value);
        partial void OnLoggingEventsChanged();

        
        /// <summary>
        /// Another required flag, set independently of LoggingEvents; the class enforces no
        /// relation between the flags.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public bool HasPingControl
        {
            get
            {
                return _HasPingControl;
            }
            set
            {
                OnHasPingControlChanging(value);
                ReportPropertyChanging("HasPingControl");
                _HasPingControl = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HasPingControl");
                OnHasPingControlChanged();
            }
        }
        private bool _HasPingControl;
        partial void OnHasPingControlChanging(bool value);
        partial void OnHasPingControlChanged();

        
        /// <summary>
        /// First of the nullable columns (IsNullable=true). CreateSettings does not take it, so a
        /// new instance holds null here until it is assigned.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string UserDataServiceUserName
        {
            get
            {
                return _UserDataServiceUserName;
            }
            set
            {
                OnUserDataServiceUserNameChanging(value);
                ReportPropertyChanging("UserDataServiceUserName");
                // Passes true as the isNullable flag to match IsNullable=true above, unlike the
                // required strings, which pass false.
                _UserDataServiceUserName = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("UserDataServiceUserName");
                OnUserDataServiceUserNameChanged();
            }
        }
        private string _UserDataServiceUserName;
        partial void OnUserDataServiceUserNameChanging(string value);
        partial void OnUserDataServiceUserNameChanged();

        
        /// <summary>
        /// Nullable like the user name above and likewise left out of the factory. The two are
        /// separate columns, so either may be set without the other.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string UserDataServicePassword
        {
            get
            {
                return _UserDataServicePassword;
            }
            set
            {
                OnUserDataServicePasswordChanging(value);
                ReportPropertyChanging("UserDataServicePassword");
                _UserDataServicePassword = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("UserDataServicePassword");
                OnUserDataServicePasswordChanged();
            }
        }
        private string _UserDataServicePassword;
        partial void OnUserDataServicePasswordChanging(string value);
        partial void OnUserDataServicePasswordChanged();

        
        /// <summary>
        /// Flag that shares its name prefix with DeviceRepeatCheckDuration below. The class stores
        /// the two independently and does not require a duration when the flag is true.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public bool DeviceRepeatCheck
        {
            get
            {
                return _DeviceRepeatCheck;
            }
            set
            {
                OnDeviceRepeatCheckChanging(value);
                ReportPropertyChanging("DeviceRepeatCheck");
                _DeviceRepeatCheck = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DeviceRepeatCheck");
                OnDeviceRepeatCheckChanged();
            }
        }
        private bool _DeviceRepeatCheck;
        partial void OnDeviceRepeatCheckChanging(bool value);
        partial void OnDeviceRepeatCheckChanged();

        
        /// <summary>
        /// Int with no unit or range given here. A zero or negative value is stored as given.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int DeviceRepeatCheckDuration
        {
            get
            {
                return _DeviceRepeatCheckDuration;
            }
            set
            {
                OnDeviceRepeatCheckDurationChanging(value);
                ReportPropertyChanging("DeviceRepeatCheckDuration");
                _DeviceRepeatCheckDuration = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DeviceRepeatCheckDuration");
                OnDeviceRepeatCheckDurationChanged();
            }
        }
        private int _DeviceRepeatCheckDuration;
        partial void OnDeviceRepeatCheckDurationChanging(int value);
        partial void OnDeviceRepeatCheckDurationChanged();

        
        /// <summary>
        /// The only long column in this entity. The factory's parameter is long as well, so values
        /// beyond the int range pass through without truncation.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public long LastDumpedVirtualId
        {
            get
            {
                return _LastDumpedVirtualId;
            }
            set
            {
                // Like the other non-key setters, it reports a change even when value equals
                // _LastDumpedVirtualId.
                OnLastDumpedVirtualIdChanging(value);
                ReportPropertyChanging("LastDumpedVirtualId");
                _LastDumpedVirtualId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LastDumpedVirtualId");
                OnLastDumpedVirtualIdChanged();
            }
        }
        private long _LastDumpedVirtualId;
        partial void OnLastDumpedVirtualIdChanging(long value);
        partial void OnLastDumpedVirtualIdChanged();

        
        /// <summary>
        /// The four ReadfromExcelFile_ properties form a group by name: three required strings and
        /// one flag. Each is set independently, and nothing here checks that the path, file or
        /// sheet exists.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string ReadfromExcelFile_ImagePath
        {
            get
            {
                return _ReadfromExcelFile_ImagePath;
            }
            set
            {
                OnReadfromExcelFile_ImagePathChanging(value);
                ReportPropertyChanging("ReadfromExcelFile_ImagePath");
                _ReadfromExcelFile_ImagePath = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ReadfromExcelFile_ImagePath");
                OnReadfromExcelFile_ImagePathChanged();
            }
        }
        private string _ReadfromExcelFile_ImagePath;
        partial void OnReadfromExcelFile_ImagePathChanging(string value);
        partial void OnReadfromExcelFile_ImagePathChanged();

        
        /// <summary>
        /// Required string set from the factory; stored verbatim, with no path normalisation.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string ReadfromExcelFile_ExcelFullName
        {
            get
            {
                return _ReadfromExcelFile_ExcelFullName;
            }
            set
            {
                OnReadfromExcelFile_ExcelFullNameChanging(value);
                ReportPropertyChanging("ReadfromExcelFile_ExcelFullName");
                _ReadfromExcelFile_ExcelFullName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ReadfromExcelFile_ExcelFullName");
                OnReadfromExcelFile_ExcelFullNameChanged();
            }
        }
        private string _ReadfromExcelFile_ExcelFullName;
        partial void OnReadfromExcelFile_ExcelFullNameChanging(string value);
        partial void OnReadfromExcelFile_ExcelFullNameChanged();

        
        /// <summary>
        /// Required string. An empty string passes this class unchanged, since only the nullable
        /// flag is given to SetValidValue.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string ReadfromExcelFile_ExcelSheetName
        {
            get
            {
                return _ReadfromExcelFile_ExcelSheetName;
            }
            set
            {
                OnReadfromExcelFile_ExcelSheetNameChanging(value);
                ReportPropertyChanging("ReadfromExcelFile_ExcelSheetName");
                _ReadfromExcelFile_ExcelSheetName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ReadfromExcelFile_ExcelSheetName");
                OnReadfromExcelFile_ExcelSheetNameChanged();
            }
        }
        private string _ReadfromExcelFile_ExcelSheetName;
        partial void OnReadfromExcelFile_ExcelSheetNameChanging(string value);
        partial void OnReadfromExcelFile_ExcelSheetNameChanged();

        
        /// <summary>
        /// Required flag of the same spreadsheet group; the class does not tie it to the three
        /// strings above.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public bool ReadfromExcelFile_ContinueAutomatically
        {
            get
            {
                return _ReadfromExcelFile_ContinueAutomatically;
            }
            set
            {
                OnReadfromExcelFile_ContinueAutomaticallyChanging(value);
                ReportPropertyChanging("ReadfromExcelFile_ContinueAutomatically");
                _ReadfromExcelFile_ContinueAutomatically = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ReadfromExcelFile_ContinueAutomatically");
                OnReadfromExcelFile_ContinueAutomaticallyChanged();
            }
        }
        private bool _ReadfromExcelFile_ContinueAutomatically;
        partial void OnReadfromExcelFile_ContinueAutomaticallyChanging(bool value);
        partial void OnReadfromExcelFile_ContinueAutomaticallyChanged();

        
        /// <summary>
        /// Int count held as given. No lower bound is applied, so zero or negative values are
        /// accepted by this class.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int PcCheckActivationDays
        {
            get
            {
                return _PcCheckActivationDays;
            }
            set
            {
                OnPcCheckActivationDaysChanging(value);
                ReportPropertyChanging("PcCheckActivationDays");
                _PcCheckActivationDays = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PcCheckActivationDays");
                OnPcCheckActivationDaysChanged();
            }
        }
        private int _PcCheckActivationDays;
        partial void OnPcCheckActivationDaysChanging(int value);
        partial void OnPcCheckActivationDaysChanged();

        
        /// <summary>
        /// Required string stored verbatim. This class does no version parsing or comparison.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string UpdateVersion
        {
            get
            {
                return _UpdateVersion;
            }
            set
            {
                OnUpdateVersionChanging(value);
                ReportPropertyChanging("UpdateVersion");
                _UpdateVersion = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("UpdateVersion");
                OnUpdateVersionChanged();
            }
        }
        private string _UpdateVersion;
        partial void OnUpdateVersionChanging(string value);
        partial void OnUpdateVersionChanged();

        
        /// <summary>
        /// Nullable binary column, not set by CreateSettings, so it stays null on a new instance
        /// until assigned.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Byte[] UpdateManagerData
        {
            get
            {
                // Unlike the scalar getters, the byte-array getters read through
                // StructuralObject.GetValidValue instead of returning the field directly;
                // UpdateServiceData does the same.
                return StructuralObject.GetValidValue(_UpdateManagerData);
            }
            set
            {
                OnUpdateManagerDataChanging(value);
                ReportPropertyChanging("UpdateManagerData");
                // Passes isNullable true to match the attribute. The result of SetValidValue is
                // what is kept in the field, not the caller's argument itself.
                _UpdateManagerData = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("UpdateManagerData");
                OnUpdateManagerDataChanged();
            }
        }
        private global::System.Byte[] _UpdateManagerData;
        partial void OnUpdateManagerDataChanging(global::System.Byte[] value);
        partial void OnUpdateManagerDataChanged();

        
        /// <summary>
        /// Second nullable binary column, handled exactly like UpdateManagerData in both its getter
        /// and its setter.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Byte[] UpdateServiceData
        {
            get
            {
                return StructuralObject.GetValidValue(_UpdateServiceData);
            }
            set
            {
                OnUpdateServiceDataChanging(value);
                ReportPropertyChanging("UpdateServiceData");
                _UpdateServiceData = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("UpdateServiceData");
                OnUpdateServiceDataChanged();
            }
        }
        private global::System.Byte[] _UpdateServiceData;
        partial void OnUpdateServiceDataChanging(global::System.Byte[] value);
        partial void OnUpdateServiceDataChanged();

        
        /// <summary>
        /// Required flag set from the factory. The class does not link it to UpdateServiceData or
        /// the version strings.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public bool UpdateServiceDone
        {
            get
            {
                return _UpdateServiceDone;
            }
            set
            {
                OnUpdateServiceDoneChanging(value);
                ReportPropertyChanging("UpdateServiceDone");
                _UpdateServiceDone = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("UpdateServiceDone");
                OnUpdateServiceDoneChanged();
            }
        }
        private bool _UpdateServiceDone;
        partial void OnUpdateServiceDoneChanging(bool value);
        partial void OnUpdateServiceDoneChanged();

        
        /// <summary>
        /// Required flag, also set independently; nothing in this class reads it before any other
        /// property is written.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public bool UpdateHasPermission
        {
            get
            {
                return _UpdateHasPermission;
            }
            set
            {
                OnUpdateHasPermissionChanging(value);
                ReportPropertyChanging("UpdateHasPermission");
                _UpdateHasPermission = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("UpdateHasPermission");
                OnUpdateHasPermissionChanged();
            }
        }
        private bool _UpdateHasPermission;
        partial void OnUpdateHasPermissionChanging(bool value);
        partial void OnUpdateHasPermissionChanged();

        
        /// <summary>
        /// Last required string and last factory argument. It is kept separate from UpdateVersion,
        /// and nothing here compares the two.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string ServiceVersion
        {
            get
            {
                return _ServiceVersion;
            }
            set
            {
                OnServiceVersionChanging(value);
                ReportPropertyChanging("ServiceVersion");
                // false as the isNullable flag, matching the attribute, as for the other required
                // strings.
                _ServiceVersion = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ServiceVersion");
                OnServiceVersionChanged();
            }
        }
        private string _ServiceVersion;
        partial void OnServiceVersionChanging(string value);
        partial void OnServiceVersionChanged();
    }
}
