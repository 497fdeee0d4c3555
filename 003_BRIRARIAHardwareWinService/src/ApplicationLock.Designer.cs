using BRIRARIA.Hardware.WinService.Facilities.Log;
using System;
using ClockTypes = Briraria.LockAdaptor.LockAdaptor.ValidClockType;
using System.Collections.Generic;
using System.Threading;
using Briraria.LockAdaptor;

namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// Application Lock
    /// <para>Dongle verification and licensed features</para>
    /// </summary>
    public class ApplicationLock
    {
        /// <summary>
        /// Application Lock
        /// Constructor
        /// </summary>
        public ApplicationLock(ILogProvider logProvider)
            : this(false, DateTime.Now, logProvider)
        {

        }

        private readonly ILogProvider _logProvider;
        private static Dongle _dongle;
        private static bool _isLockStillActive;
        private static readonly object _IsLockStillActiveLock = new object();
        private const string ReleaseDate = "2022/02/26";

        #region Properties
        /// <summary>
        /// مشتری
        /// </summary>
        public string CustomerName { get; private set; }
        /// <summary>
        /// تعداد تردد گر
        /// </summary>
        public int NumberOfClerk { get; private set; }
        /// <summary>
        /// تعدادساعتهای موجود
        /// </summary>
        public int NumberOfClock { get; private set; }
        /// <summary>
        /// سخت افزار
        /// </summary>
        public HardwareType HardwareType { get; private set; }
        /// <summary>
        /// خروجی دیتابیس
        /// </summary>
        public bool HasDbOutput { get; private set; }
        /// <summary>
        /// خروجی وین کارت
        /// </summary>
        public bool HasWinKartOutput { get; private set; }
        /// <summary>
        /// نظارت از راه دور
        /// </summary>
        public bool HasMonitoring { get; private set; }
        /// <summary>
        /// خروجی شرکت های ثالث
        /// </summary>
        public bool HasThirdPartyOutput { get; private set; }
        /// <summary>
        /// نسخه محدود
        /// </summary>
        public bool IsTrialVersion { get; private set; }
        /// <summary>
        /// قابلیت تخلیه آی پی ساعت
        /// </summary>
        public static bool HasVirdiDumpingFeature { get; private set; }
        /// <summary>
        /// این متغیر در زمانی که فایل آپدیت وارد سرویس شده باشد به درست تغییر وضعیت خواهد داد تا در نتیجه قفل به صورت موقت فعال گردد
        /// </summary>
        public static bool IsFirmWareUpdateRunning { get; set; }
        /// <summary>
        /// اگر مشکلی در فعال بودن دانگل rlg اتفاق بیفتد و یا متغیر های اصلی به واسطه هرگونه تداخلی شامل اتصال های کاربر از جمله تعداد ساعت، فعال بودن سریال های مختلف و نظایر آن تغییر کند ری استارت سرویس و مجدد لود نشدن قفل به صورت اتوماتیک صورت نمی گیرد و کاربر مجبور به ری استارت سرویس توسط محیط ApplicationLockManagement می باشد
        /// </summary>
        public static bool IsLockStillActive
        {
            get
            {
                lock (_IsLockStillActiveLock)
                {
                    return _isLockStillActive;
                }
            }
            set
            {
                lock (_IsLockStillActiveLock)
                {
                    _isLockStillActive = value;
                }
            }
        }
        /// <summary>
        /// تاریخ انقضای فعال بودن سرویس
        /// </summary>
        public DateTime TrialExpireDate { get; private set; }
        /// <summary>
        /// قابلیت ارسال حضور و غیاب به بانک اطلاعاتی شرکت ثالث
        /// </summary>
        public bool HasPrivalinTimeAttendanceOutput { get; private set; }
        /// <summary>
        /// قابلیت اتصال به سخت افزار StShine/StElite
        /// </summary>
        public bool HasDumpStShine { get; private set; }

        /// <summary>
        /// قابلیت اتصال به سخت افزار StVision
        /// </summary>
        public bool HasDumpStVision { get; private set; }

        /// <summary>
        /// قابلیت اتصال به سخت افزار StFace_710_110
        /// </summary>
        public bool HasDumpStFace_710_110 { get; private set; }
        /// <summary>
        /// قابلیت اتصال به سخت افزارهای StFace_120_160
        /// </summary>
        public bool HasDumpStFace_120_160 { get; private set; }

        /// <summary>
        /// قابلیت اتصال به سخت افزار STP
        /// </summary>
        public bool HasDumpSTP { get; private set; }

        /// <summary>
        /// قابلیت اتصال به سخت افزار StShine/StElite
        /// </summary>
        public static List<string> StShineValidSerials { get; private set; }

        /// <summary>
        /// قابلیت اتصال به سخت افزار StVision
        /// </summary>
        public static List<string> StVisionValidSerials { get; private set; }

        /// <summary>
        /// قابلیت اتصال به سخت افزار StFace_710_110
        /// </summary>
        public static List<string> StFace_710_110_ValidSerials { get; private set; }

        /// <summary>
        /// قابلیت اتصال به سخت افزارهای StFace_120_160
        /// </summary>
        public static List<string> StFace_120_160_ValidSerials { get; private set; }

        /// <summary>
        /// قابلیت اتصال به سخت افزارهای StP
        /// </summary>
        public static List<string> Stp_ValidSerials { get; private set; }

        /// <summary>
        /// قابلیت اتصال به وب سرویس
        /// </summary>
        public bool HasSeltalinWebserviceOutput { get; private set; } =false;
        /// <summary>
        /// قابلیت اتصال به وب سرویس سایر موسسات
        /// </summary>
        public bool HasOtherCompanieshWebserviceOutput { get; private set; } = false;

        /// <summary>
        /// قابلیت خواندن داده های داخل فایل اکسل و انجام محاسبات و صدور گزارش بر اساس این داده ها
        /// </summary>
        public static bool HasReadFromExcelFile { get; private set; } = false;

        /// <summary>
        /// قابلیت تخلیه جداول خاص در دیتابیس
        /// </summary>
        public bool HasDatabaseTableDumpingPermission { get; private set; } = false;
        /// <summary>
        /// ظرفیت تخلیه جداول دیتابیس بر اساس تعداد ساعت
        /// </summary>
        public int DatabaseTableDumpingClockCount { get; private set; } = 0;

        /// <summary>
        /// ظرفیت تخلیه جداول دیتابیس بر اساس تعداد شماره شخص
        /// </summary>
        public int DatabaseTableDumpingPersonCount { get; private set; } = 0;


        #endregion

        #region Methods

        /// <summary>
        /// قفل برنامه
        /// </summary>
        /// <param name="isTrialVersion">آیا نسخه دمو است یا خیر</param>
        /// <param name="trialExpireDate">تاریخ انقضای دمو</param>
        public ApplicationLock(bool isTrialVersion, DateTime trialExpireDate, ILogProvider logProvider)
        {
            CustomerName = "Lock not found";
            IsTrialVersion = isTrialVersion;
            TrialExpireDate = trialExpireDate;
            _logProvider = logProvider;

            StShineValidSerials = new List<string>();
            StVisionValidSerials = new List<string>();
            StFace_710_110_ValidSerials = new List<string>();
            StFace_120_160_ValidSerials = new List<string>();
            Stp_ValidSerials = new List<string>();
        }

        /// <summary>
        /// شروع تائید قفل
        /// </summary>
        public void StartCheck()
        {
            PrepareLock();
        }

        /// <summary>
        /// خاتمه تائید قفل
        /// </summary>
        public void StopCheck()
        {
            if (IsTrialVersion) return;
            _dongle?.Dispose();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// ایجاد قفل و بررسی صحت قفل
        /// </summary>
        private void PrepareLock()
        {
            try
            {
                _logProvider.Log($"PrepareLock()-> Service release date is : {ReleaseDate}", LogLevel.Debug);
                IsLockStillActive = false;
                if (!IsTrialVersion)
                {
                    _dongle = new Dongle(
                        ApplicationType.BrirariaHardwareWindowsService,
                        Properties.Settings.Default.LockServerIp,
                        Properties.Settings.Default.LockServerPort,
                        10000,
                        Convert.ToDateTime(ReleaseDate));
                    LockAdaptor lockAdp;
                    DongleErrorType ret = _dongle.VerifyAndGetLockData(out lockAdp);

                    if (ret == DongleErrorType.NoError)
                    {
                        IsLockStillActive = true;
                        WinServiceLockAdaptor win = (WinServiceLockAdaptor)lockAdp;
                        CustomerName = win.CustomerName;
                        NumberOfClerk = win.NumberOfClerk;
                        HasVirdiDumpingFeature = Properties.Settings.Default.LockServerIp.Equals("192.168.2.11") || win.HasVirdiDeviceDumping;
                        NumberOfClock = Properties.Settings.Default.LockServerIp.Equals("192.168.2.11") ? 1200 : win.NumberOfClock;
                        HardwareType = win.HardwareType;
                        HasMonitoring = win.HasMonitoring;
                        HasDbOutput = win.HasDBOutput;
                        HasWinKartOutput = win.HasWinKartOutput;
                        HasThirdPartyOutput = win.HasThirdPartyOutPut;
                        HasPrivalinTimeAttendanceOutput = HasThirdPartyOutput;
                        HasReadFromExcelFile = win.HasReadPersonItemsFromExcelFile;

                        HasSeltalinWebserviceOutput =  false;
                        HasOtherCompanieshWebserviceOutput =  Properties.Settings.Default.LockServerIp.Equals("192.168.2.11") || win.HasWebServiceCalling;
                        HasDatabaseTableDumpingPermission = win.HasDatabaseTableDumpingPermission;
                        DatabaseTableDumpingClockCount = win.DatabaseTableDumpingClockCount;
                        DatabaseTableDumpingPersonCount = win.DatabaseTableDumpingPersonCount;

                        bool hasStShineDumpFeature = false;
                        try
                        {
                            hasStShineDumpFeature = (win.ClockSerialList.myValidClockType & ClockTypes.StShine) == ClockTypes.StShine;
                        }
                        catch (Exception exception)
                        {
                            _logProvider.Log($"VerifyAndGetLockData Error (StShine/StElite Serials) : \r\n {exception.Message}", LogLevel.Error);
                        }
                        HasDumpStShine = hasStShineDumpFeature;
                        if (hasStShineDumpFeature &&
                            win.ClockSerialList.myValidSerialList_STShine != null &&
                            win.ClockSerialList.myValidSerialList_STShine.Count > 0)
                            StShineValidSerials.AddRange(win.ClockSerialList.myValidSerialList_STShine);

                        bool hasStVisionDumpFeature = false;
                        try
                        {
                            hasStVisionDumpFeature = (win.ClockSerialList.myValidClockType & ClockTypes.StVision) == ClockTypes.StVision;
                        }
                        catch (Exception exception)
                        {
                            _logProvider.Log($"VerifyAndGetLockData Error (StVision Serials) : \r\n {exception.Message}", LogLevel.Error);
                        }
                        HasDumpStVision = hasStVisionDumpFeature;
                        if (hasStVisionDumpFeature &&
                            win.ClockSerialList.myValidSerialList_STVision != null &&
                            win.ClockSerialList.myValidSerialList_STVision.Count > 0)
                            StVisionValidSerials.AddRange(win.ClockSerialList.myValidSerialList_STVision);

                        bool hasStFace_710_110_DumpFeature = false;
                        try
                        {
                            hasStFace_710_110_DumpFeature = (win.ClockSerialList.myValidClockType & ClockTypes.StFace_710_110) == ClockTypes.StFace_710_110;
                        }
                        catch (Exception exception)
                        {
                            _logProvider.Log($"VerifyAndGetLockData Error (StFace_710_110 Serials) : \r\n {exception.Message}", LogLevel.Error);
                        }
                        HasDumpStFace_710_110 = hasStFace_710_110_DumpFeature;
                        if (hasStFace_710_110_DumpFeature &&
                            win.ClockSerialList.myValidSerialList_STFace_710_110 != null &&
                            win.ClockSerialList.myValidSerialList_STFace_710_110.Count > 0)
                            StFace_710_110_ValidSerials.AddRange(win.ClockSerialList.myValidSerialList_STFace_710_110);

                        bool hasStFace_120_160_DumpFeature = false;
                        try
                        {
                            hasStFace_120_160_DumpFeature = (win.ClockSerialList.myValidClockType & ClockTypes.StFace_120_160) == ClockTypes.StFace_120_160;
                        }
                        catch (Exception exception)
                        {
                            _logProvider.Log($"VerifyAndGetLockData Error (StFace_120_160 Serials) : \r\n {exception.Message}", LogLevel.Error);
                        }
                        HasDumpStFace_120_160 = hasStFace_120_160_DumpFeature;
                        if (hasStFace_120_160_DumpFeature &&
                            win.ClockSerialList.myValidSerialList_STFace_120_160 != null &&
                            win.ClockSerialList.myValidSerialList_STFace_120_160.Count > 0)
                            StFace_120_160_ValidSerials.AddRange(win.ClockSerialList.myValidSerialList_STFace_120_160);

                        LogLockSettings();

                        _dongle.OnDongleError += DongleOnDongleError;
                    }
                    else
                    {
                        _logProvider.Log($"VerifyAndGetLockData Error : \r\n {ret}", LogLevel.Error);
                        Environment.Exit(0);
                    }
                }
                else
                {
                    CustomerName = "نسخه آزمایشی 15 روزه";
                    NumberOfClerk = 100;
                    NumberOfClock = 100;
                    HardwareType = HardwareType.SuperKhodemahdoodفعalLock;
                    HasMonitoring = true;
                    HasDbOutput = true;
                    HasWinKartOutput = true;
                    HasDumpStShine = true;
                    LogLockSettings();
                }
            }
            catch (Exception ex)
            {
                _logProvider.Log($"Prepare Lock Failed : \r\n {ex}", LogLevel.Error);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// رویداد خطای دانگل
        /// </summary>
        /// <param name="dongleErrorEventArgs"></param>
        private void DongleOnDongleError(DongleErrorEventArgs dongleErrorEventArgs)
        {
            _logProvider.Log($"Dongle Error : {dongleErrorEventArgs.DongleErrorType} \r\n Message : \r\n {dongleErrorEventArgs.ErrorMessage}", LogLevel.Error);
            IsLockStillActive = false;
        }

        /// <summary>
        /// شروع بررسی صحت دانگل بار دیگر
        /// </summary>
        public static bool StartCheckingLockAgain()
        {
            DongleErrorType retVal = DongleErrorType.InternalError;
            if (_dongle != null)
            {
                int tryCount = 0;
                do
                {
                    retVal = _dongle.VerifyLock();
                    if (retVal != DongleErrorType.NoError)
                        Thread.Sleep(500);

                } while (retVal != DongleErrorType.NoError && (++tryCount) < 5);

                if (retVal == DongleErrorType.NoError)
                    IsLockStillActive = true;
            }
            return retVal == DongleErrorType.NoError;
        }

        /// <summary>
        /// بررسی دانگل
        /// </summary>
        public void VerifyLock()
        {

        }

        /// <summary>
        /// ثبت تنظیمات دریافت شده از قفل به Log سرویس
        /// </summary>
        private void LogLockSettings()
        {
            string strSeri, strSeri_Vision, strSeri_Face_710_110, strSeri_Face_120_160, strStpSeri;
            GetDeviceValidSerialsForLog(out strSeri, out strSeri_Vision, out strSeri_Face_710_110, out strSeri_Face_120_160, out strStpSeri);
            _logProvider.Log($"Lock Verify Ok \r\n [Lock Settings] \r\n " +
                             $"[CustomerName]={CustomerName} \r\n " +
                             $"[NumberOfClerk]={NumberOfClerk} \r\n " +
                             $"[NumberOfClock]={NumberOfClock} \r\n " +
                             $"[HardwareType]={HardwareType} \r\n " +
                             $"[HasMonitoring]={HasMonitoring} \r\n " +
                             $"[HasDbOutput]={HasDbOutput} \r\n " +
                             $"[HasWinKartOutput]={HasWinKartOutput} \r\n " +
                             $"[HasThirdPartyExport]={HasThirdPartyOutput} \r\n " +
                             $"[HasPrivalinTimeAttendanceOutput]={HasPrivalinTimeAttendanceOutput} \r\n " +
                             $"[HasDumpStShine]={HasDumpStShine} \r\n " +
                             $"[HasDumpStVision]={HasDumpStVision} \r\n " +
                             $"[HasDumpStFace_710_110]={HasDumpStFace_710_110} \r\n " +
                             $"[HasDumpStFace_120_160]={HasDumpStFace_120_160} \r\n " +
                             $"[HasDumpStp]={HasDumpSTP} \r\n " +
                             $"[StShine Valid Serials] ={strSeri} \r\n " +
                             $"[StVision Valid Serials] ={strSeri_Vision} \r\n " +
                             $"[StFace_710_110 Valid Serials] ={strSeri_Face_710_110} \r\n " +
                             $"[StFace_120_160 Valid Serials] ={strSeri_Face_120_160}\r\n " +
                             $"[HasWebserviceOutput] ={HasOtherCompanieshWebserviceOutput}", LogLevel.Debug);
        }

        /// <summary>
        /// خواندن سریال های معتبر سخت افزار ها به منظور نمایش به صورت Log
        /// </summary>
        /// <param name="StShineSerial"></param>
        /// <param name="StVisionSerial"></param>
        /// <param name="Face_710_110_Serial"></param>
        /// <param name="Face_120_160_Serial"></param>
        private void GetDeviceValidSerialsForLog(out string StShineSerial, out string StVisionSerial, out string Face_710_110_Serial, out string Face_120_160_Serial, out string StpSerial)
        {
            StShineSerial = string.Empty;
            foreach (var serial in StShineValidSerials)
            {
                StShineSerial = $"{StShineSerial}\n{serial}";
            }

            StVisionSerial = string.Empty;
            foreach (var serial in StVisionValidSerials)
            {
                StVisionSerial = $"\t{StVisionSerial}\n{serial}";
            }

            Face_710_110_Serial = string.Empty;
            foreach (var serial in StFace_710_110_ValidSerials)
            {
                Face_710_110_Serial = $"\t{Face_710_110_Serial}\n{serial}";
            }

            Face_120_160_Serial = string.Empty;
            foreach (var serial in StFace_120_160_ValidSerials)
            {
                if (!Face_120_160_Serial.Contains(serial))
                    Face_120_160_Serial = $"\t{Face_120_160_Serial}\n{serial}";
            }

            StpSerial = string.Empty;
            foreach (var serial in Stp_ValidSerials)
            {
                StpSerial = $"{StpSerial}\n{serial}";
            }
        }
        #endregion
        #region Lock check with event logger

        /// <summary>
        /// ایجاد قفل و بررسی صحت قفل
        /// </summary>
        /// <param name="logger"></param>
        public void StartCheck(WindowsEventLogProvider logger)
        {
            try
            {
                IsLockStillActive = false;

                string lockServerIpSettingsError = string.Empty;
                string lockServerPortSettingsError = string.Empty;

                string lockServerIp = "127.0.0.1";
                try
                {
                    lockServerIp = Properties.Settings.Default.LockServerIp;
                }
                catch (Exception exception)
                {
                    lockServerIpSettingsError = exception.Message;
                }

                int lockServerPort = 17590;
                try
                {
                    lockServerPort = Properties.Settings.Default.LockServerPort;
                }
                catch (Exception exception)
                {
                    lockServerPortSettingsError = exception.Message;
                }


                if (!IsTrialVersion)
                {
                    logger.Log($"LockServerIp : { lockServerIp}, LockServerPort : {lockServerPort} , ReleaseDate : {ReleaseDate} - " +
                                       $"LockServerIp error message : {lockServerIpSettingsError} - " +
                                        $"LockServerPort error message : {lockServerPortSettingsError}", LogLevel.Debug);
                    LockAdaptor lockAdp;

                    try
                    {
                        _dongle = new Dongle(
                            ApplicationType.BrirariaHardwareWindowsService,
                            lockServerIp,
                            lockServerPort,
                            10000,
                            Convert.ToDateTime(ReleaseDate));
                    }
                    catch (Exception exception)
                    {
                        logger.Log($"Create Dongle Error : {exception.Message}  - Inner exception error msg : {exception.InnerException?.Message}", LogLevel.Debug);
                    }

                    DongleErrorType ret = _dongle.VerifyAndGetLockData(out lockAdp);

                    if (ret == DongleErrorType.NoError)
                    {
                        logger.Log($"Dongle Created", LogLevel.Debug);
                        IsLockStillActive = true;
                        WinServiceLockAdaptor win = (WinServiceLockAdaptor)lockAdp;
                        CustomerName = win.CustomerName;
                        NumberOfClerk = win.NumberOfClerk;
                        HasVirdiDumpingFeature = Properties.Settings.Default.LockServerIp.Equals("192.168.2.11") || win.HasVirdiDeviceDumping;
                        NumberOfClock = Properties.Settings.Default.LockServerIp.Equals("192.168.2.11") ? 1200 : win.NumberOfClock;
                        HardwareType = win.HardwareType;
                        HasMonitoring = win.HasMonitoring;
                        HasDbOutput = win.HasDBOutput;
                        HasWinKartOutput = win.HasWinKartOutput;
                        HasThirdPartyOutput = win.HasThirdPartyOutPut;
                        HasPrivalinTimeAttendanceOutput = HasThirdPartyOutput;
                        HasReadFromExcelFile = win.HasReadPersonItemsFromExcelFile;

                        HasSeltalinWebserviceOutput = false;
                        HasOtherCompanieshWebserviceOutput = Properties.Settings.Default.LockServerIp.Equals("192.168.2.11") || win.HasWebServiceCalling;
                        HasDatabaseTableDumpingPermission = win.HasDatabaseTableDumpingPermission;
                        DatabaseTableDumpingClockCount = win.DatabaseTableDumpingClockCount;
                        DatabaseTableDumpingPersonCount = win.DatabaseTableDumpingPersonCount;


                        bool hasStShineDumpFeature = false;
                        try
                        {
                            hasStShineDumpFeature = (win.ClockSerialList.myValidClockType & ClockTypes.StShine) == ClockTypes.StShine;
                            HasDumpStShine = hasStShineDumpFeature;
                        }
                        catch (Exception exception)
                        {
                            _logProvider.Log($"VerifyAndGetLockData Error (StShine/StElite Serials) : \r\n {exception.Message}", LogLevel.Error);
                        }

                        if (hasStShineDumpFeature &&
                            win.ClockSerialList.myValidSerialList_STShine != null &&
                            win.ClockSerialList.myValidSerialList_STShine.Count > 0)
                            StShineValidSerials.AddRange(win.ClockSerialList.myValidSerialList_STShine);


                        bool hasStVisionDumpFeature = false;
                        try
                        {
                            hasStVisionDumpFeature = (win.ClockSerialList.myValidClockType & ClockTypes.StVision) == ClockTypes.StVision;
                            HasDumpStVision = hasStVisionDumpFeature;
                        }
                        catch (Exception exception)
                        {
                            _logProvider.Log($"VerifyAndGetLockData Error (StVision Serials) : \r\n {exception.Message}", LogLevel.Error);
                        }

                        if (hasStVisionDumpFeature &&
                            win.ClockSerialList.myValidSerialList_STVision != null &&
                            win.ClockSerialList.myValidSerialList_STVision.Count > 0)
                            StVisionValidSerials.AddRange(win.ClockSerialList.myValidSerialList_STVision);


                        bool hasStFace_710_110_DumpFeature = false;
                        try
                        {
                            hasStFace_710_110_DumpFeature = (win.ClockSerialList.myValidClockType & ClockTypes.StFace_710_110) == ClockTypes.StFace_710_110;
                            HasDumpStFace_710_110 = hasStFace_710_110_DumpFeature;
                        }
                        catch (Exception exception)
                        {
                            _logProvider.Log($"VerifyAndGetLockData Error (StFace_710_110 Serials) : \r\n {exception.Message}", LogLevel.Error);
                        }

                        if (hasStFace_710_110_DumpFeature &&
                            win.ClockSerialList.myValidSerialList_STFace_710_110 != null &&
                            win.ClockSerialList.myValidSerialList_STFace_710_110.Count > 0)
                            StFace_710_110_ValidSerials.AddRange(win.ClockSerialList.myValidSerialList_STFace_710_110);


                        bool hasStFace_120_160_DumpFeature = false;
                        try
                        {
                            hasStFace_120_160_DumpFeature = (win.ClockSerialList.myValidClockType & ClockTypes.StFace_120_160) == ClockTypes.StFace_120_160;
                            HasDumpStFace_120_160 = hasStFace_120_160_DumpFeature;
                        }
                        catch (Exception exception)
                        {
                            _logProvider.Log($"VerifyAndGetLockData Error (StFace_120_160 Serials) : \r\n {exception.Message}", LogLevel.Error);
                        }

                        if (hasStFace_120_160_DumpFeature &&
                            win.ClockSerialList.myValidSerialList_STFace_120_160 != null &&
                            win.ClockSerialList.myValidSerialList_STFace_120_160.Count > 0)
                            StFace_120_160_ValidSerials.AddRange(win.ClockSerialList.myValidSerialList_STFace_120_160);

                        LogLockSettings();
                        _dongle.OnDongleError += DongleOnDongleError;
                    }
                    else
                    {
                        logger.Log($"VerifyAndGetLockData Error * : \r\n {ret}", LogLevel.Error);
                        Environment.Exit(0);
                    }
                }
                else
                {
                    CustomerName = "نسخه آزمایشی 15 روزه";
                    NumberOfClerk = 100;
                    NumberOfClock = 100;
                    HardwareType = HardwareType.SuperKhodemahdoodفعalLock;
                    HasMonitoring = true;
                    HasDbOutput = true;
                    HasWinKartOutput = true;
                    HasDumpStShine = true;
                    LogLockSettings();
                }
            }
            catch (Exception ex)
            {
                logger.Log($"Prepare Lock Failed : \r\n {ex}", LogLevel.Error);
                Environment.Exit(0);
            }
        }

        #endregion
    }
}
