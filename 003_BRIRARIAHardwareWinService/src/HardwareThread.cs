/*
 * Holds the per-device state of one hardware worker and fills it from a database hardware row, the
 * license flags and the settings given to the constructor. Most public properties take a private
 * lock object, so other threads can read or replace each value without tearing. Several private
 * flags read and write application settings directly, and every setter saves at once. The
 * constructor must run its steps in order: copy the device configuration, initialise logs, resolve
 * an optional extra-export component from the composition container, then create the database
 * context and load the update settings. A one-minute WinForms timer counts down
 * ClockToolsExitWaitingTimeout and then clears NeedClockToolsToConnect.
 */
using System;
using Settings = BRIRARIA.Hardware.WinService.Properties.Settings;
using HardwareGroup = BRIRARIA.DataAccessLayer.Hardware.HardwareGroup;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using System.Data.Odbc;
using BRIRARIA.DataAccessLayer.Hardware;
using BRIRARIA.DataAccessLayer.Hardware.Entity_Framework;
using BrirariaClocks;
using BRIRARIA.Hardware.WinService.Properties;
using System.Data;
using System.CodeDom;
using System.Xml.Schema;
using BRIRARIA.Utils;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Data.Linq;
using BRIRARIA.WinKart;
using System.ServiceModel;
using BRIRARIA.Parking;
using System.ComponentModel.Composition.Hosting;
using System.Collections.Concurrent;
using Timer = System.Windows.Forms.Timer;
using BRIRARIA.Hardware.WinService.NavyWebservice;
using System.ServiceProcess;

using JalneTra;


namespace BRIRARIA.Hardware.WinService
{
    public partial class HardwareThread : IHardwareThread, IHardwareThreadConfig
    {
        #region Properties

        private BrirariaClocks.Device _clock;
        private FaceIdRecord _lastDumpedRecord = null;
        /// <summary>
        /// Stays null until the end of the constructor, which creates it from _connectionString.
        /// </summary>
        private EOSDB _brirariaDb = null;
        private bool _DeviceHasSerialProblem = false;
        private bool _imagedInserted = false;
        private bool _isRepeatedRecord = false;
        private const int AutoRecoveryRange_BeginTime = 1;
        private const int AutoRecoveryRange_EndTime = 3;
        private const int MinSleepTime = 500;
        /// <summary>
        /// Pause in milliseconds between retries after a failed query in FillVirdiLastRecordDB. It
        /// is 5 seconds.
        /// </summary>
        private const int MaxSleepTime = 5000;
        private const long StShineHasErrorId = 9999999999;
        private const int RetryConnectHardwarePeriod = 60000;
        private const int DumpVirtualRecordCount = 100;
        private const int ReadDateTimePeriod = 50000;
        private const int ReadIoImagesAsyncPeriod = 60000;
        private const int ReadDateTimePeriodHysoon = 60000;
        private const int ReadDateTimePeriodVirdi = 60000;
        private const int MustCheckPcCheckConnectionPeriod = 20000;
        private const int ReadSpecialCardPeriodInSecond = 60;
        private int _hardwareId;
        private int _hardwareCode;
        private int _deviceId;
        private bool _isVirtual;
        private bool _notUseRangeDumping;
        /// <summary>
        /// Both state fields start as Connected, so a new instance reports the device as connected
        /// until something assigns a different state.
        /// </summary>
        private HardwareStateType _lastHardwareState = HardwareStateType.Connected;

        private HardwareStateType _lastHardwarePcCheckState = HardwareStateType.Connected;

        private Object _dateTimeLock = new Object();
        private object _lastHardwareStateLock = new object();
        private object _lastHardwareStatePcCheckLock = new object();
        private object _chekingPingLock = new object();
        private BrirariaClocks.Hardware _hardware;
        private BrirariaClocks.Clock _myClock;
        private bool _MethodeSetOnce;
        private Thread _workerThread;
        private bool _continue;
        private bool _Face120_160_ImageDumpEnabled;
        private bool _EClock_ImageDumpEnabled;
        private bool _allowDispose;
        private bool _isClientMode;
        private bool _hasPingControl;
        private bool _sentOnceDate;
        private int _badRecordOccuredCount;
        private int _defaultReadTimeout;
        private int _defaultWriteTimeout;
        private string _timeToDeletedRecords;
        private int _dayOfMonthToDeletedRecords;
        private bool _deleteOnceFace120_160;
        private bool _deleteOnceEClock;
        private bool _supportRangeDumping_Virid;
        private bool _sentOnceModel;
        private bool _sentOnceFirmware;
        private bool _deviceRepeatCheck;
        private int _deviceRepeatCheckDuration;
        /// <summary>
        /// Created once in the constructor and never replaced. It is readonly, so callers share the
        /// same manager for the life of the instance.
        /// </summary>
        private readonly ThreadSafeJobManager<HardwareJob> _jobs;
        /// <summary>
        /// Set only in the constructor. It is used both for the EOSDB context and for each entity
        /// context that FillVirdiLastRecordDB opens.
        /// </summary>
        private readonly string _connectionString;
        private string _connectionStringVirtual;
        private StreamWriter _recordsLog;
        private StreamWriter _badRecordsLog;
        private StreamWriter _hardwareThreadLog;
        private int _sleepTime;
        private int _errorCount;

        /// <summary>
        /// An auto-property with its own storage. The constructor assigns the separate
        /// _readyToStart field, not this property, so this value starts false from its initializer.
        /// </summary>
        public bool ReadyToStart { get; set; } = false;
        public string HardwareTypeForTransferTemplate { get; set; } = string.Empty;

        public bool NavyWebServiceActivated { get; set; } = false;

        public int NavyWebServiceDelayMinute { get; set; } = 1;

        public bool PrivalinOutputTryForUnstableConnection { get; set; } = false;

        private readonly BrirariaClocks.DateType _dateType;

        private int _counter = 0;


        public BrirariaClocks.Hardware Hardware
        {
            get { return _hardware; }
            set { _hardware = value; }
        }

        private List<BrirariaClocks.ClockRecord> _crecFaceClientMode = null;
        /// <summary>
        /// Locks on the static Utils.Common._lastCRecordLock, so every instance and any other user
        /// of that object contend on one lock. The lock covers only reading or swapping the list
        /// reference. The getter returns the list object itself, so changes made to its contents
        /// are not guarded by this property.
        /// </summary>
        public List<BrirariaClocks.ClockRecord> CrecClientModeFace
        {
            get
            {
                lock (Utils.Common._lastCRecordLock)
                {
                    return _crecFaceClientMode;
                }
            }
            set
            {
                lock (Utils.Common._lastCRecordLock)
                {
                    _crecFaceClientMode = value;
                }
            }
        }

        private bool _readyToStart = false;
        /// <summary>
        /// Unlike most state here, Started and Continue read and write their fields without a lock.
        /// </summary>
        public bool Started { get => _started; set => _started = value; }

        private bool _started;

        /// <summary>
        /// Record-count threshold with a default of 5000 unless it is assigned.
        /// </summary>
        public int DeleteOldFirmwareStFace160RecordsMoreThan { get; set; } = 5000;

        private bool _virdiStarted = false;
        /// <summary>
        /// Guarded by _virdiTeminalIdLock. In this code no other property uses that lock.
        /// </summary>
        public bool VirdiStarted
        {
            get
            {
                lock (_virdiTeminalIdLock)
                {
                    return _virdiStarted;
                }
            }
            set
            {
                lock (_virdiTeminalIdLock)
                {
                    _virdiStarted = value;
                }
            }
        }

        private bool _hasTodayPcCheckActivityPermission = false;
        public bool HasTodayPcCheckActivityPermission
        {
            get
            {
                lock (_hasTodayPcCheckActivityPermissionLock)
                {
                    return _hasTodayPcCheckActivityPermission;
                }
            }
            set
            {
                lock (_hasTodayPcCheckActivityPermissionLock)
                {
                    _hasTodayPcCheckActivityPermission = value;
                }
            }
        }
        private bool _hasSoftwareIOCheckPermission = false;
        public bool HasSoftwareIOCheckPermission
        {
            get
            {
                lock (_hasSoftwareIOCheckLock)
                {
                    return _hasSoftwareIOCheckPermission;
                }
            }
            set
            {
                lock (_hasSoftwareIOCheckLock)
                {
                    _hasSoftwareIOCheckPermission = value;
                }
            }
        }
        private bool _isValidPersonMethodType = false;
        public bool IsValidPersonMethodType
        {
            get
            {
                lock (_isValidPersonMethodTypeLock)
                {
                    return _isValidPersonMethodType;
                }
            }
            set
            {
                lock (_isValidPersonMethodTypeLock)
                {
                    _isValidPersonMethodType = value;
                }
            }
        }
        private int _virdiDisconnectedTerminalId = 0;
        public int VirdiDisconnectedTerminalId
        {
            get
            {
                lock (_virdiDisconnectedTeminalIdLock)
                {
                    return _virdiDisconnectedTerminalId;
                }
            }
            set
            {
                lock (_virdiDisconnectedTeminalIdLock)
                {
                    _virdiDisconnectedTerminalId = value;
                }
            }
        }
        private UCSAPICOMLib.UCSAPI _virdiObject = null;
        /// <summary>
        /// The lock guards only the reference to the COM object. Calls made on the returned object
        /// are not serialized by this property.
        /// </summary>
        public UCSAPICOMLib.UCSAPI VirdiObject
        {
            get
            {
                lock (_virdiObjectLock)
                {
                    return _virdiObject;
                }
            }
            set
            {
                lock (_virdiObjectLock)
                {
                    _virdiObject = value;
                }
            }
        }

        private NavyWebservice.SomeServiceSoapClient _ht_ClientWS = null;
        /// <summary>
        /// Unlike the neighbouring properties, this one has no lock. Assignment and reading of a
        /// reference are still atomic.
        /// </summary>
        public NavyWebservice.SomeServiceSoapClient Ht_ClientWS
        {
            get
            {
                return _ht_ClientWS;
            }
            set
            {
                _ht_ClientWS = value;
            }
        }

        public bool AllowDispose
        {
            get { return _allowDispose; }
            set { _allowDispose = value; }
        }

        public bool IsClientMode
        {
            get { return _isClientMode; }
            set { _isClientMode = value; }
        }

        public bool HasPingControl
        {
            get { return _hasPingControl; }
            set { _hasPingControl = value; }
        }
        public bool DeviceRepeatCheck
        {
            get { return _deviceRepeatCheck; }
            set { _deviceRepeatCheck = value; }
        }
        public int DeviceRepeatCheckDuration
        {
            get { return _deviceRepeatCheckDuration; }
            set { _deviceRepeatCheckDuration = value; }
        }

        public Device Clock
        {
            get { return _clock; }
            set { _clock = value; }
        }

        public HardwareStateType LastHardwareState
        {
            get
            {
                lock (_lastHardwareStateLock)
                {
                    return _lastHardwareState;
                }
            }
            set
            {
                lock (_lastHardwareStateLock)
                {
                    _lastHardwareState = value;
                }
            }
        }
        public HardwareStateType LastHardwareStatePcCheck
        {
            get
            {
                lock (_lastHardwareStatePcCheckLock)
                {
                    return _lastHardwarePcCheckState;
                }
            }
            set
            {
                lock (_lastHardwareStatePcCheckLock)
                {
                    _lastHardwarePcCheckState = value;
                }
            }
        }

        public HardwareTypes HardwareType { get { return _hardwareType; } }

        public DateTime DateTime
        {
            get
            {
                lock (_dateTimeLock)
                {
                    return _dateTime;
                }
            }
            set
            {
                lock (_dateTimeLock)
                {
                    _dateTime = value;
                }
            }
        }
        public string HardwareModel
        {
            get
            {
                lock (_hardwareModelLock)
                {
                    return _hardwareModel;
                }
            }
            set
            {
                lock (_hardwareModelLock)
                {
                    _hardwareModel = value;
                }
            }
        }
        public bool SentOnceDate
        {
            get
            {
                lock (_sentOnceDateLock)
                {
                    return _sentOnceDate;
                }
            }
            set
            {
                lock (_sentOnceDateLock)
                {
                    _sentOnceDate = value;
                }
            }
        }
        public bool SupportRangeDumping_Virid
        {
            get
            {
                lock (_supportRangeDumpingViridLock)
                {
                    return _supportRangeDumping_Virid;
                }
            }
            set
            {
                lock (_supportRangeDumpingViridLock)
                {
                    _supportRangeDumping_Virid = value;
                }
            }
        }
        /// <summary>
        /// Valid only when _hardware is a StFaceZ. For any other type, or for null, the as cast
        /// yields null and reading LoadRecordImage throws NullReferenceException.
        /// </summary>
        public bool GetIoImageState
        {
            get
            {
                lock (_getIoImagesStateLock)
                {
                    return (_hardware as StFaceZ).LoadRecordImage;
                }
            }
        }
        public bool SentOnceModel
        {
            get
            {
                lock (_sentOnceModelLock)
                {
                    return _sentOnceModel;
                }
            }
            set
            {
                lock (_sentOnceModelLock)
                {
                    _sentOnceModel = value;
                }
            }
        }
        public bool SentOnceFirmware
        {
            get
            {
                lock (_sentOnceFirmwareLock)
                {
                    return _sentOnceFirmware;
                }
            }
            set
            {
                lock (_sentOnceFirmwareLock)
                {
                    _sentOnceFirmware = value;
                }
            }
        }
        public string HardwareSerial
        {
            get
            {
                lock (_hardwareSerialLock)
                {
                    return _hardwareSerial;
                }
            }
            set
            {
                lock (_hardwareSerialLock)
                {
                    _hardwareSerial = value;
                }
            }
        }
        public string HardwareFirmwareVersion
        {
            get
            {
                lock (_hardwareFirmwareVersionLock)
                {
                    return _hardwareFirmwareVersion;
                }
            }
            set
            {
                lock (_hardwareFirmwareVersionLock)
                {
                    _hardwareFirmwareVersion = value;
                }
            }
        }

        /// <summary>
        /// Captured once when the instance is built, as today's date in invariant "yyyy/MM/dd"
        /// form, for example "2024/01/31".
        /// </summary>
        private string _lastDateTimeForLog = DateTime.Now.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
        public event HardwareStateChangedEventHandler OnHardwareStateChanged;

        public string HardwareGroupName { get; set; }
        public string LastStFaceZDumpedRecordItem { get; set; }

        public string HardwareName { get; set; }


        public bool Continue { get => _continue; set => _continue = value; }
        /// <summary>
        /// The private setter means only this class sets it, from hg.HardwareGroupId in the
        /// constructor.
        /// </summary>
        public int HardwareGroupId { get; private set; }

        public int HardwareId
        {
            get { return _hardwareId; }
        }

        public int HardwareCode
        {
            get
            {
                return _hardwareCode;
            }
            set { _hardwareCode = value; }
        }

        public int DeviceId
        {
            get
            {
                return _deviceId;
            }
            set
            {
                _deviceId = value;
            }
        }

        public bool NotUseRangeDumping
        {
            get { return _notUseRangeDumping; }
            set { _notUseRangeDumping = value; }
        }

        public bool IsVirtual
        {
            get { return _isVirtual; }
            set { _isVirtual = value; }
        }

        public string LastError
        {
            get
            {
                lock (_lastErrorLock)
                {
                    return _lastError;
                }
            }
            set
            {
                lock (_lastErrorLock)
                {
                    _lastError = value;
                }
            }
        }

        public int HardwareInOutState
        {
            get
            {
                return _hardwareInOutState;
            }
        }

        private object _clocDnsLock = new object();
        public string ClockDns
        {
            get
            {
                lock (_clocDnsLock)
                {
                    return _clockDns;
                }
            }
            set
            {
                lock (_clocDnsLock)
                {
                    _clockDns = value;
                }
            }
        }

        /// <summary>
        /// The backing field starts null. It must be assigned before any code locks on it, because
        /// lock on a null reference throws ArgumentNullException.
        /// </summary>
        public object FillDumpedRecordLock { get => _FillDumpedRecordLock; set => _FillDumpedRecordLock = value; }

        /// <summary>
        /// The getter parses the string setting with bool.TryParse, so "True" or "true" gives true,
        /// and null, empty or "yes" give false. The setter writes "True" or "False" and calls
        /// Settings.Default.Save() at once, so each assignment is persisted. The next three flags
        /// follow the same pattern.
        /// </summary>
        private bool Faces160_120_ActivateScaduleDelete
        {
            get
            {
                bool activated = false;
                bool.TryParse(Settings.Default.Faces160_120_ActivateScaduleDelete, out activated);
                return activated;
            }
            set
            {
                Settings.Default.Faces160_120_ActivateScaduleDelete = value.ToString();
                Settings.Default.Save();
            }
        }

        private bool Faces110_710_ActivateScaduleDelete
        {
            get
            {
                bool activated = false;
                bool.TryParse(Settings.Default.Faces110_710_ActivateScaduleDelete, out activated);
                return activated;
            }
            set
            {
                Settings.Default.Faces110_710_ActivateScaduleDelete = value.ToString();
                Settings.Default.Save();
            }
        }

        private bool EClock_ActivateScaduleDelete
        {
            get
            {
                bool activated = false;
                bool.TryParse(Settings.Default.EClock_ActivateScaduleDelete, out activated);
                return activated;
            }
            set
            {
                Settings.Default.EClock_ActivateScaduleDelete = value.ToString();
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Reads and writes the Face122_ActivateScaduleDelete setting, even though the property has
        /// a different name.
        /// </summary>
        private bool StEsEye_ActivateScaduleDelete
        {
            get
            {
                bool activated = false;
                bool.TryParse(Settings.Default.Face122_ActivateScaduleDelete, out activated);
                return activated;
            }
            set
            {
                Settings.Default.Face122_ActivateScaduleDelete = value.ToString();
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Converts the setting to text, trims it and parses it, so " 30 " gives 30, and a
        /// non-numeric or empty value gives 0. The setter stores the number back as text and saves.
        /// </summary>
        private int DumpingDurationBySecond
        {
            get
            {
                int seconds = 0;
                int.TryParse(Settings.Default.DumpingDurationBySecond.ToString().Trim(), out seconds);
                return seconds;
            }
            set
            {
                Settings.Default.DumpingDurationBySecond = value.ToString();
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Boolean settings are read directly with no parsing. Each setter in this group saves the
        /// settings file immediately.
        /// </summary>
        private bool RegisterExtraLogs
        {
            get { return Settings.Default.RegistyerExtraLogs; }
            set
            {
                Settings.Default.RegistyerExtraLogs = value;
                Settings.Default.Save();
            }
        }

        private bool DumpClockOneByOne
        {
            get { return Settings.Default.DumpClockOneByOne; }
            set
            {
                Settings.Default.DumpClockOneByOne = value;
                Settings.Default.Save();
            }
        }

        private bool FaceZKConnectionOneByOne
        {
            get { return Settings.Default.FaceZKConnectionOneByOne; }
            set
            {
                Settings.Default.FaceZKConnectionOneByOne = value;
                Settings.Default.Save();
            }
        }

        private bool GetDateTimeOneByOne
        {
            get { return Settings.Default.GetDateTimeOneByOne; }
            set
            {
                Settings.Default.GetDateTimeOneByOne = value;
                Settings.Default.Save();
            }
        }


        /// <summary>
        /// Lock objects are readonly so the instance that threads synchronise on can never be
        /// swapped. Each one guards only the members that name it.
        /// </summary>
        private readonly object _lockServiceProblemLock = new object();
        private readonly object _DeleteAndCompressLogFileLock = new object();

        private object _FillDumpedRecordLock = null;
        private readonly object _parkingLock = new object();
        private readonly object _UpdateClockLock = new object();
        private readonly object _SetPcCheckStateLock = new object();
        private readonly object _ResetTimeLock = new object();
        private readonly object _virdiTeminalIdLock = new object();
        private readonly object _hasTodayPcCheckActivityPermissionLock = new object();
        private readonly object _hasSoftwareIOCheckLock = new object();
        private readonly object _isValidPersonMethodTypeLock = new object();
        private readonly object _changeSetupPasswordLock = new object();
        private readonly object _changeDaylightSavingLock = new object();
        private readonly object _formatDateTimeLock = new object();
        private readonly object _isRepeatLock = new object();
        private readonly object _virdiDisconnectedTeminalIdLock = new object();
        private readonly object _virdiObjectLock = new object();
        private readonly object _PrivalinSaveRecordLock = new object();
        private readonly object _hardwareModelLock = new object();
        private readonly object _sentOnceDateLock = new object();
        private readonly object _supportRangeDumpingViridLock = new object();
        private readonly object _getIoImagesStateLock = new object();
        private readonly object _sentOnceModelLock = new object();
        private readonly object _sentOnceFirmwareLock = new object();
        private readonly object _hardwareSerialLock = new object();
        private readonly object _lastErrorLock = new object();
        private readonly object _hardwareFirmwareVersionLock = new object();
        private bool _needClockToolsToConnect;
        private int _clockToolsExitWaitingTimeout;
        private readonly object _needClockToolsToConnectLock = new object();
        private readonly object _clockToolsExitWaitingTimeoutLock = new object();
        private string _lastError = string.Empty;
        /// <summary>
        /// Both values are changed by OnTimerEvent on each timer tick, so they take their own
        /// locks.
        /// </summary>
        public bool NeedClockToolsToConnect { get { lock (_needClockToolsToConnectLock) { return _needClockToolsToConnect; } } set { lock (_needClockToolsToConnectLock) { _needClockToolsToConnect = value; } } }
        public int ClockToolsExitWaitingTimeout { get { lock (_clockToolsExitWaitingTimeoutLock) { return _clockToolsExitWaitingTimeout; } } set { lock (_clockToolsExitWaitingTimeoutLock) { _clockToolsExitWaitingTimeout = value; } } }

        private readonly object _winKartLock = new object();
        private readonly object _DbExportManagerLock = new object();
        private readonly object _CallWebServiceLock = new object();


        private bool _disconnected = false;

        private readonly HardwareTypes _hardwareType;
        private BRIRARIA.DataAccessLayer.Hardware.HardwareUpdateSetting _HardwareUpdateSetting;
        private DateTime _dateTime;
        private string _hardwareModel;
        private string _hardwareSerial;
        private string _hardwareFirmwareVersion;
        private string _clockDns;

        private string _stEliteLoginPassword;
        private bool _isFace160 = false;
        private bool _face160HasException = false;
        private bool _resetPcFpm;
        private int _face160HasExceptionTryNth = 0;
        private Type _lastErrorType = null;
        private bool _criticalErrorHappend;
        private bool _clockPcCheckModeActivated;
        /// <summary>
        /// Created only when the hardware row is in PC check mode. Otherwise it stays null.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;
        private string _pcCheckFailMessage;
        /// <summary>
        /// DateTime.MinValue stands for "not yet set".
        /// </summary>
        private DateTime _currentDateTime = DateTime.MinValue;
        private readonly bool _isScheduled;
        private readonly bool _untilComplete;
        private readonly DateTime _untilTime;

        /// <summary>
        /// Allocated in the constructor only when ApplicationLock.HasReadFromExcelFile is true.
        /// Otherwise it stays null.
        /// </summary>
        List<PersonItem> _peopleItemsList = null;
        List<HardwareCodeMaptable> _virtualDeviceTable = new List<HardwareCodeMaptable>();
        private DateTime _lastModifiedExcelFile = DateTime.MinValue;

        BRIRARIA.WinKart.WinKart _winKart = null;
        private bool _usePcCheck;

        BRIRARIA.Parking.Parking _parking = null;
        DBExportManager _dbExportManager;
        /// <summary>
        /// These readonly license flags and counts are copied from ApplicationLock once, in the
        /// constructor, so later license changes do not reach an existing instance.
        /// </summary>
        private readonly bool _hasDatabaseTableDumpingPermission;
        private readonly int _databaseTableDumpingClockCount;
        private readonly int _databaseTableDumpingPersonCount;
        private readonly bool _hasDbOutput;
        private readonly bool _haswinkartOutput;
        private readonly bool _hasWebserviceOutput;
        /// <summary>
        /// Readonly, taken from the hardware row, but forced to Disabled when PC check mode is
        /// active.
        /// </summary>
        private readonly ClockGetIoImagesState _getIoImagesState;
        private bool _getIoImagesInIdle;
        private int _lastReadRecordTickCount;
        private int _lastRetryConnectHardwareTickCount;
        private int _lastReadDateTimeTickCount;
        private int _lastReadDateTimeTickCountHysoon;
        private int _lastReadDateTimeTickCountVirdi;
        private int _lastUpdatedHardwareId;
        private int _lastReadPcCheckTickCount;
        private bool _mustCheckForStopingThread;
        private bool _saveParkingToTimeAttendanceSystem;
        private BrirariaClocks.ClockRecord _pcCheckRecord;
        private PCCheckRecord _oldPcCheckRecord;
        private readonly CompositionContainer _container;
        /// <summary>
        /// Readonly, yet assigned again in the constructor, which C# allows. It ends true only when
        /// an IExtraExport was resolved.
        /// </summary>
        private readonly bool _hasExtraExport = false;
        private IExtraExport _extraExport = null;

        private int _hardwareInOutState;
        int _HardwareLogCleaned;
        private readonly bool _hasPrivalinTimeAttendanceOutput;

        private TimeAttendanceServiceManager _timeAttendaceServiceManager;
        bool _isCheckRepeatCount = false;
        int _checkRepeatCountValue = 0;
        System.Collections.Generic.List<SpecialCard> _specialCardList = null;
        private int _waitForReadHardware = 0;


        bool _hasDumpStShine = false;

        bool _hasDumpStVision = false;

        bool _hasDumpFace_710_110 = false;

        bool _hasDumpFace_120_160 = false;

        bool _hasDumpStp = false;

        bool _isTrialVersion = false;

        /// <summary>
        /// A System.Windows.Forms timer delivers Tick through the message loop of the thread that
        /// created it. The countdown advances only while that thread pumps messages.
        /// </summary>
        Timer _WaitForClockToolsTimeOutTimer;

        #endregion Properties


        #region Constructor

        /// <summary>
        /// Copies configuration from the group row hg, the hardware row hd and applicationLock into
        /// fields, then sets up logging, extra export and the database context. Optional
        /// hardware-row values are read inside try blocks with defaults. The Connections and
        /// Face120_160DeleteRecTime reads are not guarded, so failures there abort construction.
        /// </summary>
        public HardwareThread(HardwareGroup hg, BRIRARIA.DataAccessLayer.Hardware.Hardware hd, BrirariaClocks.Hardware hardware, string connectionString, bool isScheduled, bool untilComplete, DateTime untilTime, CompositionContainer compositionContainer, System.Collections.Generic.List<SpecialCard> spicialCardList, ApplicationLock applicationLock, BrirariaClocks.DateType dateType)
        {
            // The people list exists only when reading from an Excel file is licensed, so code
            // that uses _peopleItemsList has to handle null.
            if (ApplicationLock.HasReadFromExcelFile)
                _peopleItemsList = new List<PersonItem>();

            // One tick per 60 000 ms. The timer is created disabled, so the countdown does nothing
            // until it is enabled.
            _WaitForClockToolsTimeOutTimer = new System.Windows.Forms.Timer();
            _WaitForClockToolsTimeOutTimer.Interval = 60000;
            _WaitForClockToolsTimeOutTimer.Tick += new EventHandler(OnTimerEvent);
            _WaitForClockToolsTimeOutTimer.Enabled = false;
            // Sets the culture only for the thread that runs the constructor. Threads started
            // later keep their own culture unless it is set again.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            _readyToStart = false;
            _MethodeSetOnce = false;
            _connectionStringVirtual = string.Empty;
            _dateType = dateType;
            HardwareGroupId = hg.HardwareGroupId;
            HardwareGroupName = hg.HardwareGroupName;
            _hardwareId = hd.HardwareId;
            // Converts the numeric column to the enum with a cast. Numbers with no named member
            // are kept as they are.
            _getIoImagesState = (ClockGetIoImagesState)hd.GetIoImagesState;
            // A null password becomes an empty string, so later comparisons or sends never see
            // null.
            _stEliteLoginPassword = hd.LoginPassword ?? String.Empty;
            _clockPcCheckModeActivated = hd.IsInPcCheckMode;
            if (_clockPcCheckModeActivated)
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _pcCheckFailMessage = hd.PcCheckFailMessage;
                // PC check mode overrides the value read from the row just above and starts with
                // image reading disabled.
                _getIoImagesState = ClockGetIoImagesState.Disabled;// start without photo
            }
            HardwareName = hd.HardwareName;
            _hardware = hardware;
            _hardwareType = hd.HardwareType;
            _allowDispose = false;
            _isClientMode = false;
            // Each optional column is read in its own try. If a read throws, only that field falls
            // back to 0 or false and the rest of construction goes on.
            try
            {
                _hardwareCode = hd.HardwareCode;
            }
            catch
            {
                _hardwareCode = 0;
            }

            try
            {
                // A zero DeviceId with a positive HardwareCode takes the code. For example,
                // DeviceId 0 and code 12 give 12, DeviceId 5 gives 5, and both 0 give 0. If
                // reading either value throws, the result is 0.
                _deviceId = hd.DeviceId == 0 && hd.HardwareCode > 0 ? hd.HardwareCode : hd.DeviceId;
            }
            catch
            {
                _deviceId = 0;
            }
            try
            {
                _isVirtual = hd.IsVirtual;
            }
            catch
            {
                _isVirtual = false;
            }

            try
            {
                _notUseRangeDumping = hd.NotUseRangeDumping;
            }
            catch
            {
                _notUseRangeDumping = false;
            }

            _jobs = new ThreadSafeJobManager<HardwareJob>();
            _connectionString = connectionString;
            _isScheduled = isScheduled;
            _untilComplete = untilComplete;
            _untilTime = untilTime;
            _hasDatabaseTableDumpingPermission = applicationLock.HasDatabaseTableDumpingPermission;
            _databaseTableDumpingClockCount = applicationLock.DatabaseTableDumpingClockCount;
            _databaseTableDumpingPersonCount = applicationLock.DatabaseTableDumpingPersonCount;
            _hasDbOutput = applicationLock.HasDbOutput;
            // The webservice flag comes from HasOtherCompanieshWebserviceOutput in the application
            // lock.
            _hasWebserviceOutput = applicationLock.HasOtherCompanieshWebserviceOutput;
            _hasPrivalinTimeAttendanceOutput = applicationLock.HasPrivalinTimeAttendanceOutput;
            _haswinkartOutput = applicationLock.HasWinKartOutput;
            _getIoImagesInIdle = hd.GetIoImagesInIdle;
            _container = compositionContainer;
            _hardwareInOutState = hd.InOutState;

            _isCheckRepeatCount = hd.IsCheckRepeatCount;
            _checkRepeatCountValue = hd.CheckRepeatCountValue;
            // Reads from the first connection of the row, so hd.Connections must contain at least
            // one entry. This line is not in a try, so a failure ends the constructor.
            _waitForReadHardware = hd.Connections[0].WaitForReadHardware;
            // Strips the colons, so "23:30" becomes "2330". A null value would throw here and end
            // the constructor.
            _timeToDeletedRecords = hd.Face120_160DeleteRecTime.Replace(":", string.Empty);
            _dayOfMonthToDeletedRecords = hd.Face120_160DeleteRecDayOfMonth;
            _supportRangeDumping_Virid = hd.SupportDumpingWithRange;
            _specialCardList = spicialCardList;
            _HardwareLogCleaned = 0;
            _badRecordOccuredCount = 0;
            _started = false;
            // Starts with an empty list rather than null, so CrecClientModeFace never returns null
            // unless it is set to null later.
            _crecFaceClientMode = new List<BrirariaClocks.ClockRecord>();

            _hasDumpStShine = applicationLock.HasDumpStShine;

            _hasDumpStVision = applicationLock.HasDumpStVision;

            _hasDumpFace_120_160 = applicationLock.HasDumpStFace_120_160;

            _hasDumpFace_710_110 = applicationLock.HasDumpStFace_710_110;

            _hasDumpStp = applicationLock.HasDumpSTP;

            _isTrialVersion = applicationLock.IsTrialVersion;


            // Converts the result of ActivityScaduleDelete(false) to bool and stores it through
            // the setter, which also saves the settings. Any exception is swallowed, so the stored
            // setting keeps its previous value.
            try
            {
                Faces160_120_ActivateScaduleDelete = Convert.ToBoolean(ActivityScaduleDelete(false));
            }
            catch { }
            // Runs before the extra-export block below, which writes through LogHardwareThread.
            InitializeLogs(deleteLog: false);

            try
            {
                // _extraExport is still null here from its initializer, so the block runs whenever
                // a container was passed in.
                _hasExtraExport = _container != null;
                if (_extraExport == null && _hasExtraExport)
                {
                    // MEF's GetExportedValue throws when there is no matching export or more than
                    // one. The catch below then leaves _hasExtraExport false.
                    _extraExport = _container.GetExportedValue<IExtraExport>();
                    if (_extraExport != null)
                        _extraExport.AddHardwareThreadToList(this);

                    // Set again from the actual result, so a resolved null export also leaves the
                    // flag false.
                    _hasExtraExport = _extraExport != null;
                    LogHardwareThread(string.Format("GetExportedValue Successfuly , Result : {0}{1}",
                        _hasExtraExport, Environment.NewLine)
                        );
                }
            }
            catch (Exception ex)
            {
                _hasExtraExport = false;

                // The failure is logged only when an "Exports" folder exists under the application
                // start path. Otherwise it is dropped silently.
                if (Directory.Exists(Utils.Common.PreparePath(Application.StartupPath) + "Exports"))
                    LogHardwareThread(string.Format("GetExportedValue failed , Result : {0}{1}",
                        ex.Message, Environment.NewLine)
                        );
            }


            // _brirariaDb is always null at this point, so a new EOSDB is always created from the
            // connection string.
            if (_brirariaDb == null)
                _brirariaDb = new EOSDB(_connectionString);

            // Runs last, after the database context exists.
            GetHardwareUpdateSettingForFirmwareUpdate();
        }

        /// <summary>
        /// Each 60-second tick lowers ClockToolsExitWaitingTimeout by one. The first tick that
        /// finds it at zero or below stops the timer and clears NeedClockToolsToConnect. For
        /// example, a value of 3 becomes 2, 1 and 0 on ticks one to three. Tick four, at about 240
        /// seconds, turns the timer off and clears the flag.
        /// </summary>
        void OnTimerEvent(object sender, EventArgs e)
        {
            if (ClockToolsExitWaitingTimeout > 0)
            {
                ClockToolsExitWaitingTimeout--;
                return;
            }

            // Also brings a negative timeout back to 0, because a negative value skips the
            // decrement branch.
            ClockToolsExitWaitingTimeout = 0;
            if (_WaitForClockToolsTimeOutTimer != null)
                _WaitForClockToolsTimeOutTimer.Enabled = false;

            NeedClockToolsToConnect = false;
        }

        private void FillClockSerials(ApplicationLock applicationLock)
        {
        }
       


        #endregion Constructor

        #region Methods

        /// <summary>
        /// Public entry point that forwards straight to LogHardwareThread, so outside callers write
        /// into this device's log.
        /// </summary>
        public void LogHardwareThreadInFile(string logMessage)
        {
                LogHardwareThread(logMessage);
        }

        /// <summary>
        /// Finds this device's stored clock record with the highest ClockRecordId whose time is no
        /// later than 23:59:00 today, and returns that time minus two days. It returns
        /// DateTime.MinValue when no such record exists. Query exceptions are logged and retried
        /// every MaxSleepTime ms with no limit, so the call blocks until the database answers.
        /// </summary>
        public DateTime FillVirdiLastRecordDB()
        {
            int hardwareId = _hardwareId;

            bool tryAgain = false;

            // The cutoff is today's date at 23:59:00. The string is parsed back with
            // Convert.ToDateTime under the calling thread's culture.
            DateTime dateTime = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 23:59:00", CultureInfo.InvariantCulture));

                dateTime = FormatDateTimeByCulture(dateTime, false);

            // tryAgain becomes true only when a query succeeds and finds no rows, which ends the
            // loop. Success with rows returns from inside the loop.
            while (!tryAgain)
            {
                try
                {
                    using (var db = EntityContextModel.CreateBrirariaServiceModel(_connectionString))
                    {
                        // Filters by hardware and cutoff. Count() and Max() then run this query
                        // separately against the database.
                        var s = db.ClockRecord.Where(rec => rec.HardwareId == hardwareId && rec.RecordDateTime <= dateTime);
                        if (s != null && s.Count() > 0)
                        {
                            long cRecId = 0;
                            // Picks by highest id, not by latest time. For example, if id 10 is at
                            // 08:00 on day D and id 11 is at 17:00 on day D-1, id 11 wins and the
                            // result is 17:00 on day D-3.
                            cRecId = s.Max(rec => rec.ClockRecordId);
                            var clockRecord = db.ClockRecord.Where(rec => rec.ClockRecordId == cRecId).SingleOrDefault();
                            LogHardwareThread(string.Format("FillVirdiLastRecordDB clockRecord {0} - {1}", clockRecord.RecordDateTime, Environment.NewLine));

                            // Changes only the loaded entity. No SaveChanges is called before the
                            // context is disposed, so the stored record keeps its time and only
                            // the returned value is shifted.
                            clockRecord.RecordDateTime = clockRecord.RecordDateTime.AddDays(-2);
                            return clockRecord.RecordDateTime;
                        }
                        tryAgain = true;
                    }
                }
                catch (Exception ex)
                {
                    LogHardwareThread("FillVirdiLastRecordDB error ...  " + Environment.NewLine + " " + ex.Message);
                    // Any failure, including a record that vanished between the two queries, leads
                    // here and then loops back to retry.
                    Thread.Sleep(MaxSleepTime);
                }
            }

            // Reached only after a successful query returns no matching records.
            return DateTime.MinValue;
        }

        #endregion

    }
}
