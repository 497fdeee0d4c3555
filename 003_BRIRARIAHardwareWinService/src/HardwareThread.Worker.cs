using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using BRIRARIA.DataAccessLayer.Hardware;
using BRIRARIA.DataAccessLayer.Hardware.Entity_Framework;
using BRIRARIA.Utils;
using BRIRARIA.Utils.Service;
using BrirariaClocks;
using ClockRecord = BrirariaClocks.ClockRecord;

namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// The work loop of a HardwareThread: connect to its clock, take the jobs the service hands it, read
    /// the clock's records (or those pushed to the service for it), save each to EOSDB and hand it on to
    /// WinKart, the DB export and the web service, and report every change of state.
    /// </summary>
    public partial class HardwareThread
    {
        private readonly object _logLock = new object();
        private readonly Dictionary<long, DateTime> _lastRecordOfCard = new Dictionary<long, DateTime>();
        private DBExportManager _virtualDbExportManager;
        private int _hardwareAddress;
        private bool _autoRecovery;
        private DateTime _autoRecoveryFrom;

        public StrongBox<bool> IsLeopardReady { get; } = new StrongBox<bool>();

        public string ComInformation { get; set; } = string.Empty;

        public void Start()
        {
            if (_clock == null)
                _clock = _hardware as Device;
            GetClock(_clock);
            _hardwareAddress = (_myClock != null) ? _myClock.Address : _deviceId;
            LoadDbExportManager();
            _continue = true;
            _started = true;
            _workerThread = new Thread(WorkerThreadMethod) { IsBackground = true, Name = "HardwareThread" + _hardwareId };
            _workerThread.Start();
        }

        public void Stop()
        {
            _continue = false;
            _started = false;
            if (_workerThread != null && _workerThread != Thread.CurrentThread)
                _workerThread.Join(MaxSleepTime * 2);
            try
            {
                if (!_isClientMode && _hardware != null && _hardware.Connected)
                    _hardware.Disconnect();
            }
            catch (Exception ex)
            {
                LogHardwareThread("Stop -> " + ex.Message);
            }
            FinalizeLogs(true);
        }

        public void AddJob(HardwareJob job)
        {
            _jobs.AddJob(job);
        }

        private void WorkerThreadMethod()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            LogHardwareThread($"Thread of {HardwareName} started");
            while (_continue)
            {
                _sleepTime = MinSleepTime;
                try
                {
                    if (!ReadyToStart || NeedClockToolsToConnect)
                    {
                        Thread.Sleep(MinSleepTime);
                        continue;
                    }

                    if (_isScheduled && !_untilComplete && DateTime.Now >= _untilTime)
                    {
                        StopMe();
                        break;
                    }

                    if (!ConnectHardware())
                    {
                        Thread.Sleep(MinSleepTime);
                        continue;
                    }

                    ProcessJobs();

                    var emptied = _isClientMode && !ReadsOwnConnection ? SaveClientModeRecords() : ReadRecords();

                    if (emptied && _isScheduled && _untilComplete)
                    {
                        StopMe();
                        break;
                    }

                    if (_clock != null)
                    {
                        SendDeleteForStSaceZ(_clock);
                        SendDeleteForStSace(_clock);
                        SendDeleteForEClock(_clock);
                        SendDeleteForFace122(_clock);
                    }
                    UpdateHardwareFirmware(_clock);
                    CompressHardwareLog();
                    _errorCount = 0;
                }
                catch (Exception ex)
                {
                    HandleError(ex);
                }
                Thread.Sleep(_sleepTime);
            }
            LogHardwareThread($"Thread of {HardwareName} stopped");
        }

        /// <summary>
        /// Connects to the clock when it is not connected, no more often than RetryConnectHardwarePeriod after a
        /// failure; on each new connection reads the clock's serial, model and firmware and checks the serial against
        /// the licence.
        /// </summary>
        private bool ConnectHardware()
        {
            if (_isVirtual || _isClientMode && !ReadsOwnConnection || _hardware == null)
                return true;
            // a clock that connected to the service is connected from the start: its serial is read and checked once too
            if (_hardware.Connected && !_disconnected && HardwareModel != null)
                return true;

            if (_disconnected && unchecked(Environment.TickCount - _lastRetryConnectHardwareTickCount) < RetryConnectHardwarePeriod)
                return false;

            _lastRetryConnectHardwareTickCount = Environment.TickCount;
            try
            {
                _hardware.Connect();
                _disconnected = false;
                HardwareSerial = _hardware.GetSerial();
                HardwareModel = _hardware.GetModel();
                HardwareFirmwareVersion = _hardware.GetFirmwareVersion();
                if (_hardwareType == HardwareTypes.StFaceZ)
                    _isFace160 = IsFace160WithExeptionOutput(_clock, out _face160HasException);
            }
            catch (Exception ex)
            {
                HandleError(ex);
                return false;
            }

            var serialException = CheckHardwareValidSerial();
            if (serialException != null)
            {
                LogHardwareThread(serialException.Message);
                LastError = serialException.Message;
                _DeviceHasSerialProblem = true;
                StopMe();
                return false;
            }

            ChangeState(HardwareStateType.Connected, null);
            if (!SentOnceModel)
            {
                SentOnceModel = true;
                ChangeState(HardwareStateType.GetModel, HardwareModel);
            }
            if (!SentOnceFirmware)
            {
                SentOnceFirmware = true;
                ChangeState(HardwareStateType.GetFirmwareVersion, HardwareFirmwareVersion);
            }
            if (_lastDumpedRecord == null && !_isVirtual)
                _lastDumpedRecord = FillDBLastFaceIdRecord(false);
            return true;
        }

        /// <summary>
        /// A clock in client mode that the service reads over the connection the clock opened (StShine on the accepted
        /// socket, Suprema through BSSDK); the records of the others reach the service, which hands them to the thread.
        /// </summary>
        private bool ReadsOwnConnection => _hardware is Clock || _hardware is BioDevice;

        private void HandleError(Exception ex)
        {
            LastError = ex.Message;
            if (_lastErrorType != ex.GetType() || ++_errorCount == 1)
            {
                LogHardwareThread("Error : " + ex.Message);
                ChangeState(HardwareStateType.Error, ex.Message);
            }
            _lastErrorType = ex.GetType();
            _disconnected = true;
            _sleepTime = MaxSleepTime;
            ChangeState(HardwareStateType.Disconnected, ex.Message);
            try
            {
                _hardware?.Disconnect();
            }
            catch
            {
                // the connection is already gone
            }
        }

        private void ProcessJobs()
        {
            HardwareJob job;
            while (_continue && (job = _jobs.GetJob()) != null)
            {
                LogHardwareThread($"Job {job.JobKind}");
                switch (job.JobKind)
                {
                    case HardwareJobKind.SetDateTime:
                        _hardware.SetDateTime((DateTime)job.Data);
                        DateTime = _hardware.GetDateTime();
                        ChangeState(HardwareStateType.SetDateTime, null);
                        break;
                    case HardwareJobKind.GetDateTime:
                        DateTime = _hardware.GetDateTime();
                        SentOnceDate = true;
                        ChangeState(HardwareStateType.GetDateTime, null);
                        break;
                    case HardwareJobKind.RefreshDBExportManager:
                        LoadDbExportManager();
                        break;
                    case HardwareJobKind.RefreshPrivalinTimeAtendanceManager:
                        if (_hasPrivalinTimeAttendanceOutput)
                            _timeAttendaceServiceManager = TimeAttendanceServiceManager.Load(_connectionString, HardwareGroupId);
                        break;
                    case HardwareJobKind.SendValidWinKarts:
                        if (_myClock != null)
                            _myClock.SendValidCards((List<string>)job.Data);
                        break;
                    case HardwareJobKind.ActivateAutoRecovery:
                        _autoRecovery = true;
                        _autoRecoveryFrom = ((HardwareDataRecord)job.Data).DateTime;
                        break;
                    case HardwareJobKind.ResetSetupPassword:
                        if (IsValidForSetupPassword(_clock))
                            lock (_changeSetupPasswordLock)
                                _myClock.SetSetupPassword(((HardwareDataRecord)job.Data).HardwareSetupPassword);
                        break;
                    case HardwareJobKind.SetDaylightSaving:
                        if (IsValidForDayLightSaving(_clock))
                            lock (_changeDaylightSavingLock)
                                _clock.SetDaylightSaving(((HardwareDataRecord)job.Data).Status);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the records the clock holds and saves each; true when the clock had none left.
        /// </summary>
        private bool ReadRecords()
        {
            if (unchecked(Environment.TickCount - _lastReadDateTimeTickCount) >= ReadDateTimePeriod && !_isVirtual)
            {
                _lastReadDateTimeTickCount = Environment.TickCount;
                DateTime = _hardware.GetDateTime();
            }

            if (_autoRecovery)
                RecoverRecords();

            var count = 0;
            while (_continue && count < DumpVirtualRecordCount)
            {
                if (IsHardwareEmpty())
                    return true;

                var record = _isVirtual ? _virtualDbExportManager.GetRecordVirtual(DumpVirtualRecordCount) : _hardware.GetRecord();
                if (!SaveRecord(record))
                    return false;

                if (_isVirtual)
                    _virtualDbExportManager.NextRecordVirtual();
                else
                    _hardware.NextRecord();
                count++;
                ProcessJobs();
            }
            return false;
        }

        private bool IsHardwareEmpty()
        {
            if (_isVirtual || _myClock != null)
                return DumpClockOneByOne ? CheckClockIsEmptyOneByOne(_myClock) : CheckClockIsEmpty(_myClock);
            if (_clock != null && (_hardwareType == HardwareTypes.StFaceZ || _hardwareType == HardwareTypes.EClock ||
                                   _hardwareType == HardwareTypes.StESeye || _hardwareType == HardwareTypes.EClock_E500))
                return FaceZKConnectionOneByOne ? CheckFacesIsEmptyOneByOne(_clock) : CheckFacesIsEmpty(_clock);
            return _hardware.IsEmpty();
        }

        /// <summary>
        /// Reads again the clock's records since the date a client asked for and saves those that EOSDB lacks.
        /// </summary>
        private void RecoverRecords()
        {
            _autoRecovery = false;
            var saved = FillDBFaceIdRecords(_autoRecoveryFrom) ?? new List<FaceIdRecord>();
            var to = DateTime.Now;
            LogHardwareThread($"Auto recovery from {_autoRecoveryFrom:yyyy/MM/dd HH:mm}");
            try
            {
                if (_hardware.IsEmpty(_autoRecoveryFrom.Date, to))
                    return;
                while (_continue && !_hardware.IsEmpty())
                {
                    var record = _hardware.GetRecord();
                    if (!saved.Any(r => r.ID == record.ID && r.DateTime == record.DateTime))
                        SaveRecord(record);
                    _hardware.NextRecord();
                }
            }
            finally
            {
                _hardware.IsEmpty(DateTime.MinValue, DateTime.MaxValue);
            }
        }

        /// <summary>
        /// Saves the records that the service took from this clock in client mode (pushed records).
        /// </summary>
        private bool SaveClientModeRecords()
        {
            List<ClockRecord> records;
            lock (Common._lastCRecordLock)
            {
                records = _crecFaceClientMode.Where(r => r != null).ToList();
                _crecFaceClientMode.Clear();
            }
            foreach (var record in records)
                SaveRecord(record);
            return records.Count == 0;
        }

        /// <summary>
        /// Writes a record that reached the service for this clock into the thread's record log; the work loop
        /// saves it. A record that is already in EOSDB is only logged.
        /// </summary>
        public bool SaveRecordToFileClientMode(ClockRecord record, bool existsInDb)
        {
            try
            {
                WriteLog(_recordsLog, $"{record.ID}\t{record.DateTime:yyyy/MM/dd HH:mm:ss}\t{record.IOType}\t{record.RawData}" +
                                      (existsInDb ? "\tin EOSDB" : string.Empty));
                return true;
            }
            catch (Exception ex)
            {
                LogHardwareThread("SaveRecordToFileClientMode -> " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Saves one record into EOSDB's ClockRecord table and hands it to the outputs; false when it could not be
        /// saved (the clock keeps it for the next read).
        /// </summary>
        private bool SaveRecord(Record record)
        {
            var clockRecord = record as ClockRecord ?? new ClockRecord { ID = record.ID, DateTime = record.DateTime, RawData = record.RawData };
            if (IsRepeated(clockRecord))
            {
                WriteLog(_badRecordsLog, $"repeated\t{clockRecord.ID}\t{clockRecord.DateTime:yyyy/MM/dd HH:mm:ss}");
                return true;
            }

            try
            {
                using (var brirariaService = EntityContextModel.CreateBrirariaServiceModel(_connectionString))
                {
                    var row = new DataAccessLayer.Hardware.Entity_Framework.ClockRecord
                    {
                        HardwareGroupId = HardwareGroupId,
                        HardwareId = _hardwareId,
                        HardwareAddress = _hardwareAddress,
                        HardwareCode = _hardwareCode,
                        RecordId = clockRecord.ID,
                        RecordDateTime = FormatDateTimeByCulture(clockRecord.DateTime),
                        RecordRawData = clockRecord.RawData ?? string.Empty,
                        ReadPointer = -1,
                        IoType = (byte)clockRecord.IOType,
                        IsMission = clockRecord.IsMission,
                        IsVacation = clockRecord.IsLeaveOfAbsence,
                        AbsenceType = clockRecord.AbsenceType,
                        Source = _isClientMode
                    };
                    brirariaService.ClockRecord.AddObject(row);
                    brirariaService.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                _badRecordOccuredCount++;
                WriteLog(_badRecordsLog, $"{clockRecord.ID}\t{clockRecord.DateTime:yyyy/MM/dd HH:mm:ss}\t{ex.Message}");
                LogHardwareThread("SaveRecord -> " + ex.Message + " " + ex.InnerException?.Message);
                return false;
            }

            WriteLog(_recordsLog, $"{clockRecord.ID}\t{clockRecord.DateTime:yyyy/MM/dd HH:mm:ss}\t{clockRecord.IOType}\t{clockRecord.RawData}");
            var winKartResult = SaveToWinKart(clockRecord);
            SaveToDbExport(clockRecord, winKartResult);
            CallNavyWebService(clockRecord);

            _lastDumpedRecord = clockRecord as FaceIdRecord ?? new FaceIdRecord { ID = clockRecord.ID, DateTime = clockRecord.DateTime, IOType = clockRecord.IOType };
            LastStFaceZDumpedRecordItem = $"{clockRecord.ID}-{clockRecord.DateTime:yyyy/MM/dd HH:mm:ss}";
            ChangeState(HardwareStateType.GetRecord, new RecordData { Record = clockRecord, Result = winKartResult });
            return true;
        }

        /// <summary>
        /// The service's repeat check: a card read again on this clock within DeviceRepeatCheckDuration seconds.
        /// </summary>
        private bool IsRepeated(ClockRecord record)
        {
            if (!_deviceRepeatCheck)
                return false;
            lock (_isRepeatLock)
            {
                DateTime last;
                _isRepeatedRecord = _lastRecordOfCard.TryGetValue(record.ID, out last) &&
                                    Math.Abs((record.DateTime - last).TotalSeconds) < _deviceRepeatCheckDuration;
                if (!_isRepeatedRecord)
                    _lastRecordOfCard[record.ID] = record.DateTime;
                return _isRepeatedRecord;
            }
        }

        private string SaveToWinKart(ClockRecord record)
        {
            var result = string.Empty;
            if (!_haswinkartOutput || _winKart == null)
                return result;
            lock (_winKartLock)
            {
                try
                {
                    string message;
                    if (!_winKart.SaveRecord(record, _hardwareId, _hardwareAddress, _hardwareCode, false, out result, HardwareName, true, out message))
                        LogHardwareThread("WinKart SaveRecord -> " + (_winKart.LastError?.Message ?? message));
                }
                catch (Exception ex)
                {
                    LogHardwareThread("WinKart SaveRecord -> " + ex.Message);
                }
            }
            return result;
        }

        private void SaveToDbExport(ClockRecord record, string winKartResult)
        {
            if (!_hasDbOutput || _dbExportManager == null || !_dbExportManager.IsActive)
                return;
            lock (_DbExportManagerLock)
            {
                try
                {
                    _dbExportManager.SaveRecord(_hardwareId, _hardwareCode, record, winKartResult, _hasWebserviceOutput);
                    if (record.ImageData != null)
                        _dbExportManager.SeveIoPic(record.ID, record.DateTime, record.ImageData);
                }
                catch (Exception ex)
                {
                    LogHardwareThread("DB export -> " + ex.Message);
                }
            }
        }

        private void CallNavyWebService(ClockRecord record)
        {
            if (!NavyWebServiceActivated || _ht_ClientWS == null ||
                (DateTime.Now - record.DateTime).TotalMinutes > NavyWebServiceDelayMinute)
                return;
            lock (_CallWebServiceLock)
            {
                try
                {
                    var result = _ht_ClientWS.getlogin(record.ID.ToString(), _deviceId.ToString());
                    LogHardwareThread($"getlogin({record.ID}, {_deviceId}) -> {result}");
                }
                catch (Exception ex)
                {
                    LogHardwareThread("getlogin -> " + ex.Message);
                }
            }
        }

        private void LoadDbExportManager()
        {
            if (!_hasDbOutput)
                return;
            lock (_DbExportManagerLock)
            {
                try
                {
                    _dbExportManager = new DBExportManager { HardwareGroupsId = HardwareGroupId, IsValidPersonMethodType = IsValidPersonMethodType, HasWebServiceOutput = _hasWebserviceOutput };
                    if (!_dbExportManager.Load(_connectionString, ApplicationLock.HasReadFromExcelFile))
                        _dbExportManager = null;
                }
                catch (Exception ex)
                {
                    _dbExportManager = null;
                    LogHardwareThread("LoadDbExportManager -> " + ex.Message);
                }
            }
        }

        private bool IsEmptyVirtual()
        {
            if (_virtualDbExportManager == null)
            {
                _virtualDbExportManager = new DBExportManager { HardwareGroupsId = HardwareGroupId };
                _virtualDbExportManager.Load(_connectionString, ApplicationLock.HasReadFromExcelFile, true);
            }
            return _virtualDbExportManager.IsEmptyVirtual(DumpVirtualRecordCount);
        }

        private void StopMe()
        {
            _continue = false;
            ChangeState(HardwareStateType.StopMe, null);
        }

        private void ChangeState(HardwareStateType state, object data)
        {
            if (state == HardwareStateType.Connected || state == HardwareStateType.Disconnected)
            {
                if (LastHardwareState == state)
                    return;
                LastHardwareState = state;
            }
            OnHardwareStateChanged?.Invoke(this, new HardwareStateEventArgs(HardwareGroupId, HardwareGroupName, _hardwareId,
                _hardwareAddress, HardwareName, _hardwareType, DateTime, state, _hardwareCode, data));
        }

        private void SendCustomMessage(string message)
        {
            LogHardwareThread(message);
            ChangeState(HardwareStateType.CustomMessage, message);
        }

        public void UpdateWinKart(BRIRARIA.WinKart.WinKart winKart, IntelligentIOStateProcessing intelligentIoStateProcessing)
        {
            lock (_winKartLock)
            {
                _winKart = winKart;
            }
        }

        public void UpdateHardwareGroup(int hardwareGroupId, string hardwareGroupName, BRIRARIA.WinKart.WinKart winKart,
            IntelligentIOStateProcessing intelligentIoStateProcessing)
        {
            HardwareGroupId = hardwareGroupId;
            HardwareGroupName = hardwareGroupName;
            UpdateWinKart(winKart, intelligentIoStateProcessing);
            LoadDbExportManager();
        }

        public void UpdateParkingSettings(string parkingDbConnectionString, bool usePcCheck, ParkingIOState ioState,
            ParkingEntranceType entranceType, ParkingExitType exitType, int paymentRoleId)
        {
            lock (_parkingLock)
            {
                _usePcCheck = usePcCheck;
                _parking = new BRIRARIA.Parking.Parking(parkingDbConnectionString, usePcCheck, (int)ioState, (int)entranceType,
                    (int)exitType, paymentRoleId);
            }
        }

        private void GetHardwareUpdateSettingForFirmwareUpdate()
        {
            try
            {
                _HardwareUpdateSetting = _brirariaDb.GetHardwareUpdateSettingForFirmwareUpdate(_hardwareId);
            }
            catch (Exception ex)
            {
                LogHardwareThread("GetHardwareUpdateSettingForFirmwareUpdate -> " + ex.Message);
            }
        }

        private static readonly string[] StFaceZModels = { "STFACE120", "STFACE130", "STFACE160", "STFACE190" };

        private string NormalizedModel => Common.TrimAll(HardwareModel ?? string.Empty, new List<string> { " ", "-", "_" }, true);

        private bool HasStFaceZModels()
        {
            return StFaceZModels.Any(NormalizedModel.Contains);
        }

        #region Serials permitted by the licence

        private UnauthorizedAccessException CheckStShineSerials()
        {
            return CheckSerials(new[] { "STSHINE", "STELITE" }, _hasDumpStShine, ApplicationLock.StShineValidSerials);
        }

        private UnauthorizedAccessException CheckStVisionSerials()
        {
            return CheckSerials(new[] { "STVISION" }, _hasDumpStVision, ApplicationLock.StVisionValidSerials);
        }

        private UnauthorizedAccessException CheckStFaces_710_110_Serials()
        {
            return CheckSerials(new[] { "STFACE710", "STFACE110" }, _hasDumpFace_710_110, ApplicationLock.StFace_710_110_ValidSerials);
        }

        private UnauthorizedAccessException CheckStFaces_120_160_Serials()
        {
            return CheckSerials(StFaceZModels, _hasDumpFace_120_160,
                ApplicationLock.StFace_120_160_ValidSerials);
        }

        /// <summary>
        /// A clock of one of the models is refused when the licence does not let the service read that family, or
        /// when the licence lists the family's serials and this clock's serial is not among them.
        /// </summary>
        private UnauthorizedAccessException CheckSerials(string[] models, bool hasPermission, List<string> validSerials)
        {
            var model = NormalizedModel;
            if (!models.Any(model.Contains))
                return null;
            if (!hasPermission)
                return new UnauthorizedAccessException($"{HardwareModel} : the licence does not permit this model");
            var serials = (validSerials ?? new List<string>()).Where(s => s != "-1").ToList();
            if (serials.Count > 0 && !serials.Contains((HardwareSerial ?? string.Empty).Trim()))
                return new UnauthorizedAccessException($"{HardwareModel} : serial {HardwareSerial} is not in the licence");
            return null;
        }

        #endregion

        #region Logs

        private string GetStartupPath()
        {
            return Application.StartupPath;
        }

        private void InitializeLogs(bool deleteLog)
        {
            lock (_logLock)
            {
                var path = $@"{GetStartupPath()}\BRIRARIAWinServiceLog\";
                Directory.CreateDirectory(path);
                _hardwareThreadLog = OpenLog(path + $"HardwareThreadLog{_hardwareId}.txt", deleteLog);
                _recordsLog = OpenLog(path + $"HardwareRecords{_hardwareId}.txt", deleteLog);
                _badRecordsLog = OpenLog(path + $"HardwareBadRecords{_hardwareId}.txt", deleteLog);
            }
        }

        private static StreamWriter OpenLog(string fileName, bool deleteLog)
        {
            return new StreamWriter(fileName, !deleteLog) { AutoFlush = true };
        }

        private void FinalizeLogs(bool deleteLog)
        {
            lock (_logLock)
            {
                foreach (var log in new[] { _hardwareThreadLog, _recordsLog, _badRecordsLog })
                    log?.Dispose();
                _hardwareThreadLog = _recordsLog = _badRecordsLog = null;
            }
        }

        private void LogHardwareThread(string message)
        {
            WriteLog(_hardwareThreadLog, message);
        }

        private void WriteLog(StreamWriter log, string message)
        {
            lock (_logLock)
            {
                log?.WriteLine($"{DateTime.Now:yyyy/MM/dd HH:mm:ss} {message}");
            }
        }

        #endregion
    }
}
