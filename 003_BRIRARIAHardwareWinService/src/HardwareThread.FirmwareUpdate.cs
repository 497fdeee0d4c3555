/*
 * Runs the per-device checks and maintenance of a hardware worker thread. It decides whether a
 * device is reachable and has data to read, rounds date-times through a fixed text format under a
 * shared lock, checks device serials, runs a firmware update inside a configured time window and
 * compresses the thread's log file. The firmware path runs from UpdateHardwareFirmware through
 * IsValidToUpdate, which uses either the database history (CheckStFacesFirmware) or the version
 * the device reports (IsValidFirmwareVersionToUpdate). A model-specific upload follows, then a
 * history row is written on success. The fields _lastUpdatedHardwareId and
 * ApplicationLock.IsFirmWareUpdateRunning carry update state between calls, and the latter is
 * shared across threads.
 */
using System;
using TCPIPConnection = BrirariaClocks.TCPIPConnection;
using HardwareUpdateSetting_Detail_History = BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareUpdateSetting_Detail_History;
using System.Diagnostics;
using System.Windows.Forms;
using BrirariaClocks;
using BRIRARIA.DataAccessLayer.Hardware;
using BRIRARIA.Utils;
using System.IO;
using System.Linq;
using BRIRARIA.DataAccessLayer.Hardware.Entity_Framework;
using System.Configuration.Install;
using HardwareUpdateSetting = BRIRARIA.DataAccessLayer.Hardware.HardwareUpdateSetting;

namespace BRIRARIA.Hardware.WinService
{
    public partial class HardwareThread : IHardwareThread, IHardwareThreadConfig
    {
        /// <summary>
        /// Casts to StFaceZ and asks whether the device is a Face160. Any exception, including a
        /// failed cast when the device is not an StFaceZ, is logged and gives false. hasException
        /// is reset to false first, so afterwards it holds only what the device call set.
        /// </summary>
        bool IsFace160WithExeptionOutput(Device clock, out bool hasException)
        {
            hasException = false;
            try
            {
                return ((StFaceZ)clock).IsFace160(ref hasException);
            }
            catch (Exception ex)
            {
                LogHardwareThread(string.Format("\n\r IsFace160WithExeptionOutput() Error {0} : \n InnerException : {1}", ex.Message, ex.InnerException?.Message));
            }
            return false;
        }
        /// <summary>
        /// Runs CheckFacesIsEmpty under Common.IsEmptyLock, the same lock CheckClockIsEmptyOneByOne
        /// takes, so face checks and clock checks from all threads run one at a time.
        /// </summary>
        bool CheckFacesIsEmptyOneByOne(Device clock)
        {
            lock (Common.IsEmptyLock)
            {
                return CheckFacesIsEmpty(clock);
            }
        }
        /// <summary>
        /// Drops every part of the value that formatTime does not print by writing it as text and
        /// parsing it back. The thread culture is set to invariant first and stays set after
        /// return, so Convert.ToDateTime parses with invariant rules. For example, 14:05:30.750
        /// comes back as 14:05:30.000 with the default format, or as 14:05:00 with "HH:mm". If
        /// formatting or parsing throws, the error is logged and the input is returned unchanged.
        /// </summary>
        DateTime FormatDateTime(DateTime datetime, string formatTime = "HH:mm:ss")
        {
            // _formatDateTimeLock is also taken by FormatDateTimeByCulture, so the culture change
            // and the round trip of both methods never interleave.
            lock (_formatDateTimeLock)
            {
                // Now we can correctly use culture.
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

                var callerMethodName = string.Empty;
                // ReSharper disable once ExplicitCallerInfoArgument
                // here we retreve the calling method name by pass param "1" that is mean one method before called 
                callerMethodName = new StackTrace(1, false).GetFrame(0).GetMethod().Name;
                try
                {
                    if (RegisterExtraLogs)
                        LogHardwareThread($"FormatDateTime() ->  ... datetime : {datetime} - Called by : {callerMethodName}{Environment.NewLine}");
                    // The date part is always "yyyy-MM-dd"; only the time part follows formatTime.
                    var formatedDateTime = datetime.ToString("yyyy-MM-dd " + formatTime, System.Globalization.CultureInfo.InvariantCulture);
                    if (RegisterExtraLogs)
                        LogHardwareThread($"FormatDateTime() ->  ... RegisterExtraLogs : {RegisterExtraLogs} - Called by : {callerMethodName}{Environment.NewLine}");
                    return Convert.ToDateTime(formatedDateTime);
                }
                catch (Exception ex)
                {
                    LogHardwareThread("FormatDateTime() -> Error : " + ex.Message + " - InnerException : " + ex.InnerException?.Message + " - Called by : " + callerMethodName + Environment.NewLine);
                }
                return datetime;
            }
        }
        /// <summary>
        /// Does the same round trip as FormatDateTime with the fixed format "yyyy-MM-dd HH:mm:ss",
        /// but parses with ParseExact. The result is the input with its fractional seconds cut off,
        /// for example 08:15:42.999 becomes 08:15:42. On failure it logs and returns the input.
        /// </summary>
        DateTime FormatDateTimeByCulture(DateTime datetime, bool forceCultureToShamsi = false)
        {
            lock (_formatDateTimeLock)
            {
                // Now we can correctly use culture.
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

                var callerMethodName = string.Empty;
                // ReSharper disable once ExplicitCallerInfoArgument
                // here we retreve the calling method name by pass param "1" that is mean one method before called 
                callerMethodName = new StackTrace(1, false).GetFrame(0).GetMethod().Name;
                try
                {
                    if (RegisterExtraLogs)
                        LogHardwareThread($"FormatDateTimeByCulture() ->  datetime : {datetime} - Called by : {callerMethodName}{Environment.NewLine}");
                    var formatedDateTime = datetime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

                    if (RegisterExtraLogs)
                        LogHardwareThread("FormatDateTimeByCulture -> formatedDateTime : " + formatedDateTime + " - Called by : " + callerMethodName + Environment.NewLine);
                    if (RegisterExtraLogs)
                        LogHardwareThread($"FormatDateTimeByCulture -> CurrentCulture : {System.Threading.Thread.CurrentThread.CurrentCulture} - Called by : {callerMethodName}{Environment.NewLine}");
                    return DateTime.ParseExact(formatedDateTime, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    LogHardwareThread("FormatDateTimeByCulture() -> Error : " + ex.Message + " - InnerException : " + ex.InnerException?.Message + " - Called by : " + callerMethodName + Environment.NewLine);
                }
                return datetime;
            }
        }
        /// <summary>
        /// A true result tells the caller there is nothing to read from this device. In virtual
        /// mode, the first call of a day (_currentDateTime unset, or day-of-year changed) checks
        /// the dump permission and the clock and person counts. Any failing check sends a message
        /// and returns true. If all checks pass, _currentDateTime is stamped so they are skipped
        /// until the day changes. For example, with _databaseTableDumpingClockCount at 3 and
        /// records from 5 hardware codes in the last week, 3 &lt; 5 gives the warning and true.
        /// </summary>
        bool CheckClockIsEmpty(Clock clock)
        {
            string ip;
            if (IsVirtual)
            {
                if (!Continue)
                    return true;

                // ReSharper disable once RedundantLogicalConditionalExpressionOperand
                var isNonValidClock =
                    (_currentDateTime == DateTime.MinValue || _currentDateTime.DayOfYear != DateTime.Now.DayOfYear);
                if (isNonValidClock)
                {
                    if (!_hasDatabaseTableDumpingPermission)
                    {
                        SendCustomMessage(Common.DatabaseTableNotPermitToDump);
                        return true;
                    }

                    if (_databaseTableDumpingClockCount < GetVirtualValidClockCount())
                    {
                        SendCustomMessage(Common.DatabaseTableClockCountWarning);
                        return true;
                    }

                    if (_databaseTableDumpingPersonCount < GetVirtualValidPersonCount())
                    {
                        SendCustomMessage(Common.DatabaseTableClockCountWarning);
                        return true;
                    }
                    _currentDateTime = DateTime.Now;
                }
                return IsEmptyVirtual();
            }

            // "--" is a sentinel for "no IP known". It stays if the connection is not a
            // TCPIPConnection or the cast throws, and HasPing treats it as reachable.
            ip = "--";
            try
            {
                ip = ((TCPIPConnection)clock.Connection).IP;
            }
            catch { }
            // A device that does not answer the ping is reported as empty, so the caller skips
            // reading it.
            if ((clock != null) && !HasPing(ip))
                return true;
            //Proccess time validation
            if (Clock is Clock && ((Clock)Clock).InPcCheckMode && IsValidPersonMethodType)
            {
                System.Threading.Thread.Sleep(200);
                return false;
            }
            return clock.IsEmpty();
        }
        /// <summary>
        /// Counts distinct HardwareCode values among ClockRecords from the last 7 days. For
        /// example, records with codes 1, 1 and 2 give 2. It gives 0 when there is no database
        /// context.
        /// </summary>
        int GetVirtualValidClockCount()
        {
            if (_brirariaDb == null)
                return 0;

            var virtualValidClockCount = 0;
            virtualValidClockCount =
                _brirariaDb.ClockRecords.Where(d => d.RecordDateTime >= DateTime.Now.AddDays(-7))
                            .GroupBy(x => x.HardwareCode)
                            .Count();
            return virtualValidClockCount;
        }
        /// <summary>
        /// Counts distinct RecordId values among ClockRecords from the last 7 days, and gives 0
        /// without a database context. For example, ids 10, 10, 11 and 12 give 3.
        /// </summary>
        int GetVirtualValidPersonCount()
        {
            if (_brirariaDb == null)
                return 0;

            var virtualValidPersonCount = 0;

            virtualValidPersonCount =
                _brirariaDb.ClockRecords.Where(d => d.RecordDateTime >= DateTime.Now.AddDays(-7))
                            .GroupBy(x => x.RecordId)
                            .Count();

            return virtualValidPersonCount;
        }
        bool CheckClockIsEmptyOneByOne(Clock clock)
        {
            lock (Common.IsEmptyLock)
            {
                return CheckClockIsEmpty(clock);
            }
        }
        /// <summary>
        /// Returns false only when HasPingControl is on and Common.ChekingIPPing returns false. The
        /// "--" sentinel, disabled ping control and any exception while pinging all count as
        /// reachable.
        /// </summary>
        bool HasPing(string ip)
        {
            if (ip.Equals("--"))
                return true;
            if (HasPingControl)
            {
                try
                {
                    // Pings from all callers of this instance go through _chekingPingLock one at a
                    // time.
                    lock (_chekingPingLock)
                    {
                        return Common.ChekingIPPing(ip);
                    }
                }
                catch (Exception)
                {
                    return true;
                }
            }
            return true;
        }
        /// <summary>
        /// Runs the serial checks in a fixed order: StShine/StElite, StVision, StFace710/110, then
        /// StFace120/160. The first check that returns an exception with a non-empty message sends
        /// a message naming HardwareSerial (or " - " when null) and returns that exception. A null
        /// or empty-message result counts as passed. A model of "nomodel", in any case, skips every
        /// check, and null means all checks passed.
        /// </summary>
        UnauthorizedAccessException CheckHardwareValidSerial()
        {
            if (HardwareModel.ToLower().Equals("nomodel"))
                return null;
            var exception = CheckStShineSerials();
            if (exception != null && !string.IsNullOrEmpty(exception.Message))
            {
                SendCustomMessage("سریال " + (HardwareSerial ?? " - ") + " مربوط به دستگاه StShine یا StElite در قفل نرم افزار ثبت نشده است");
                return exception;
            }
            exception = CheckStVisionSerials();
            if (exception != null && !string.IsNullOrEmpty(exception.Message))
            {
                SendCustomMessage("سریال " + (HardwareSerial ?? " - ") + " مربوط به دستگاه StVision در قفل نرم افزار ثبت نشده است");
                return exception;
            }
            exception = CheckStFaces_710_110_Serials();
            if (exception != null && !string.IsNullOrEmpty(exception.Message))
            {
                SendCustomMessage("سریال " + (HardwareSerial ?? " - ") + " مربوط به دستگاه StFace710 یا StFace110 در قفل نرم افزار ثبت نشده است");
                return exception;
            }
            exception = CheckStFaces_120_160_Serials();
            if (exception != null && !string.IsNullOrEmpty(exception.Message))
            {
                SendCustomMessage("سریال " + (HardwareSerial ?? " - ") + " مربوط به دستگاه " + HardwareModel + " در قفل نرم افزار ثبت نشده است");
                return exception;
            }
            return null;
        }
        /// <summary>
        /// Changes _myClock only when IsValidForCast allows it; otherwise the old value is kept.
        /// The as-cast gives null for a device that is not a Clock.
        /// </summary>
        void GetClock(Device clock)
        {
            if (IsValidForCast(clock))
                _myClock = clock as Clock;
        }
        /// <summary>
        /// Decides by the _hardwareType field, not by the runtime type of the device. The result is
        /// true for any non-null device unless the type is one of the face family types listed here
        /// or WebControl.
        /// </summary>
        bool IsValidForCast(Device clock)
        {
            return clock != null
                    && (_hardwareType != HardwareTypes.Face100)
                    && (_hardwareType != HardwareTypes.StFace120)
                    && (_hardwareType != HardwareTypes.StFace160)
                    && (_hardwareType != HardwareTypes.StFace710)
                    && (_hardwareType != HardwareTypes.StFace110)
                    && (_hardwareType != HardwareTypes.StFace_S1_S2)
                    && (_hardwareType != HardwareTypes.StFace_F1_F2)
                    && (_hardwareType != HardwareTypes.StFace_12F)
                    && (_hardwareType != HardwareTypes.WebControl);
        }
        bool IsValidForSetupPassword(Device clock)
        {
            return clock != null && _hardwareType == HardwareTypes.StShine;
        }
        /// <summary>
        /// Allows daylight-saving handling only for a non-null device whose _hardwareType is
        /// StShine, StFace160 or StFace120.
        /// </summary>
        bool IsValidForDayLightSaving(Device device)
        {
            return device != null && (_hardwareType == HardwareTypes.StShine || _hardwareType == HardwareTypes.StFace160 || _hardwareType == HardwareTypes.StFace120);
        }
        /// <summary>
        /// Attempts an update only when a setting exists, a device object exists and no update is
        /// marked running. It also needs _lastUpdatedHardwareId to still be 0, because after a
        /// success it holds this hardware's id and blocks any further attempt by this instance.
        /// IsValidToUpdate must also accept the setting. The upload is chosen by the upper-cased
        /// HardwareTypesName. A name with no case, or an empty UpdateFileBytes, leaves
        /// _lastUpdatedHardwareId at 0, so the run is logged and reported as failed.
        /// </summary>
        void UpdateHardwareFirmware(Device device)
        {
            if (_HardwareUpdateSetting == null)
                return;

            if (_myClock == null && _hardware == null)
                return;

            if (ApplicationLock.IsFirmWareUpdateRunning)
                return;

            if (_lastUpdatedHardwareId == 0 && IsValidToUpdate(_HardwareUpdateSetting))
            {
                lock (_UpdateClockLock)
                {
                    LogHardwareThread($"Start updating hardware firmware : HardwareName = {_HardwareUpdateSetting.HardwareTypesName} ,HardwareId = {_HardwareUpdateSetting.HardwareId}");
                    SendCustomMessage(Common.StartUpdateHardwareMessage);
                    // The shared flag is set before the upload and cleared on both the normal path
                    // and the exception path below.
                    ApplicationLock.IsFirmWareUpdateRunning = true;
                    try
                    {
                        // DumpVirtualRecordCount is used here as a delay in milliseconds before
                        // the upload begins.
                        System.Threading.Thread.Sleep(DumpVirtualRecordCount);
                        int numOfUpdatedItems;
                        switch (_HardwareUpdateSetting.HardwareTypesName.ToUpper())
                        {
                            case "STSHINE":
                                {
                                    try
                                    {
                                        if (_HardwareUpdateSetting.UpdateFileBytes.Length != 0)
                                            if (_myClock.ProgramDeviceByStream(_HardwareUpdateSetting.UpdateFileBytes,
                                                    out numOfUpdatedItems))
                                            {
                                                // The id is recorded before the clock is disposed,
                                                // and from then on it marks this run as a success.
                                                _lastUpdatedHardwareId = _hardwareId;
                                                _myClock.Dispose();
                                            }
                                    }
                                    catch (Exception ex)
                                    {
                                        LogHardwareThread($"UpdateHardwareFirmware StShine: {ex.Message}");
                                        // Rethrowing skips the end log, the history row and the
                                        // result message. Control goes to the outer catch, which
                                        // clears the running flag, waits and reconnects.
                                        throw new Exception(ex.Message, ex.InnerException);
                                    }
                                }
                                break;
                            case "STELITE_S1":
                            case "STELITE_S2":
                            case "STELITE_LS1":
                            case "STELITE_LS2":
                            case "STELITE_F1":
                            case "STELITE_F2":
                            case "STELITE_LF1":
                            case "STELITE_LF2":
                            case "STELITE_H1":
                            case "STELITE_H2":
                                {
                                    try
                                    {
                                        if (_HardwareUpdateSetting.UpdateFileBytes.Length != 0)
                                            if (_myClock.ProgramDeviceByStream(_HardwareUpdateSetting.UpdateFileBytes,
                                                    out numOfUpdatedItems))
                                            {
                                                _lastUpdatedHardwareId = _hardwareId;
                                                _myClock.Dispose();
                                            }
                                    }
                                    catch (Exception ex)
                                    {
                                        LogHardwareThread($"UpdateHardwareFirmware StShine: {ex.Message}");
                                        throw new Exception(ex.Message, ex.InnerException);
                                    }
                                }
                                break;
                            case "STVISION":
                                {
                                    try
                                    {
                                        //Waiting for Clock Controlling
                                        _myClock.WaitForPcControl(true);
                                        if (_HardwareUpdateSetting.UpdateFileBytes.Length != 0)
                                            if (_myClock.UpgradeDeviceByStream(BrirariaClocks.Clock.UpdateType.Firmware, _HardwareUpdateSetting.UpdateFileBytes,
                                                    8 * 1024, out numOfUpdatedItems))
                                            {
                                                _lastUpdatedHardwareId = _hardwareId;
                                                _myClock.Dispose();
                                            }
                                    }
                                    catch (Exception ex)
                                    {
                                        LogHardwareThread($"UpdateHardwareFirmware StVision: {ex.Message}");
                                        throw new Exception(ex.Message, ex.InnerException);
                                    }
                                    finally
                                    {
                                        //Releasing Clock Controlling
                                        _myClock.WaitForPcControl(false);
                                    }
                                }
                                break;
                            case "STFACE120":
                            case "STFACE160":
                                {
                                    try
                                    {
                                        if (_HardwareUpdateSetting.UpdateFileBytes.Length != 0)
                                        {
                                            // The firmware is written to a relative path, so it
                                            // lands in the process's current directory. The file
                                            // is deleted only after a successful update; after a
                                            // failure it stays until the next attempt overwrites
                                            // it.
                                            File.WriteAllBytes("Update.Dat", _HardwareUpdateSetting.UpdateFileBytes);
                                            if (File.Exists("Update.Dat"))
                                            {
                                                if (((StFaceZ)_hardware).UpdateFirmware("Update.Dat"))
                                                {
                                                    _lastUpdatedHardwareId = _hardwareId;
                                                    File.Delete("Update.Dat");
                                                }
                                            }
                                            else
                                                LogHardwareThread("UpdateHardwareFirmware StFace160/StFace120: Firmware not found");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LogHardwareThread($"UpdateHardwareFirmware StFace160/StFace120: {ex.Message}");
                                        throw new Exception(ex.Message, ex.InnerException);
                                    }
                                }
                                break;
                        }
                        // _lastUpdatedHardwareId had to be 0 to get here, so a non-zero value now
                        // means this call succeeded.
                        LogHardwareThread($"End updating hardware firmware : HardwareName = {_HardwareUpdateSetting.HardwareTypesName} ,HardwareId = {_HardwareUpdateSetting.HardwareId} ,Result = {(_lastUpdatedHardwareId != 0 ? "OK" : "FAILED")}");
                        // The history row is written only for a success, because the method
                        // returns false at once for a failed result.
                        UpdateHardwareStatusForFirmwareUpdate_History(_lastUpdatedHardwareId != 0);
                        SendCustomMessage(_lastUpdatedHardwareId != 0
                            ? Common.EndUpdateHardwareMessageSuccess
                            : Common.EndUpdateHardwareMessageFailed);
                        ApplicationLock.IsFirmWareUpdateRunning = false;
                    }
                    catch (Exception)
                    {
                        ApplicationLock.IsFirmWareUpdateRunning = false;
                        // Waits 60000 ms (one minute) before reconnecting. _UpdateClockLock is
                        // held during the wait, so other callers that reach the lock block until
                        // it ends.
                        System.Threading.Thread.Sleep(60000);
                        if (_myClock != null)
                            _myClock.Connect();
                    }
                }
            }
        }
        /// <summary>
        /// Joins HardwareUpdateSettings to HardwareUpdateSetting_Detail and takes the first pair
        /// matching the current setting's Id and this hardware. If there is no match, no row is
        /// written and the result is false. Otherwise it inserts a history row that records
        /// LastFirmwareVersion as the version used. That row is what CheckStFacesFirmware reads on
        /// later attempts. The result is true when the saved row received a positive Id, and any
        /// exception gives false. Each call opens and disposes its own context.
        /// </summary>
        bool UpdateHardwareStatusForFirmwareUpdate_History(bool result)
        {
            if (!result)
                return false;
            try
            {
                using (var brirariaAdministratorEntities =
                    EntityContextModel.CreateBrirariaServiceModel(_connectionString))
                {
                    var settingAndDetail = brirariaAdministratorEntities.HardwareUpdateSettings
                        .Join(brirariaAdministratorEntities.HardwareUpdateSetting_Detail,
                            updateSetting => updateSetting.Id,
                            updateSettingDetail => updateSettingDetail.HardwareUpdateSetting_Id,
                            (updateSetting, updateSettingDetail) => new
                            {
                                UpdateSetting = updateSetting,
                                UpdateSettingDetail = updateSettingDetail
                            })
                        .FirstOrDefault(
                            postAndMeta =>
                                postAndMeta.UpdateSetting.Id == postAndMeta.UpdateSettingDetail.HardwareUpdateSetting_Id &&
                                postAndMeta.UpdateSetting.Id == _HardwareUpdateSetting.Id && postAndMeta.UpdateSettingDetail.HardwareId == _hardwareId);
                    if (settingAndDetail == null)
                        return false;
                    var updateSettingDetail
                        = new HardwareUpdateSetting_Detail_History
                        {
                            HardwareUpdateSetting_Id = settingAndDetail.UpdateSetting.Id,
                            UsedFirmwareVersion = _HardwareUpdateSetting.LastFirmwareVersion,
                            LastUpdateDateTime = DateTime.Now,
                            Status = result,
                            HardwareId = _hardwareId,
                            HardwareUpdateSettingDetail_Id = settingAndDetail.UpdateSettingDetail.Id
                        };
                    brirariaAdministratorEntities.HardwareUpdateSetting_Detail_History.AddObject(updateSettingDetail);
                    brirariaAdministratorEntities.SaveChanges();
                    return updateSettingDetail.Id > 0;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Rejects settings for another hardware id or with Status false. The window strings are
        /// parsed by TimeSpan.Parse and compared inclusively. When start is after end, the window
        /// wraps midnight. For example, with start 22:00 and end 02:00, 23:30 and 01:00 pass but
        /// 12:00 does not. Face models, and any name containing STELITE, check the version against
        /// the update history; all others check it against the version the device reports.
        /// </summary>
        bool IsValidToUpdate(HardwareUpdateSetting item)
        {
            if (item == null || item.HardwareId != _hardwareId || item.Status == false)
                return false;
            TimeSpan startTime = TimeSpan.Parse(item.UpdateStartTime);
            TimeSpan endTime = TimeSpan.Parse(item.UpdateEndTime);
            TimeSpan now = DateTime.Now.TimeOfDay;
            var canUpdat = startTime <= endTime ? now >= startTime && now <= endTime : now >= startTime || now <= endTime;
            if (item.HardwareTypesName.ToUpper().Equals("STFACE120") || item.HardwareTypesName.ToUpper().Equals("STFACE160")
                || item.HardwareTypesName.ToUpper().Equals("STFACE710") || item.HardwareTypesName.ToUpper().Equals("STFACE110")
                || item.HardwareTypesName.ToUpper().Contains("STELITE"))
            {
                return canUpdat && CheckStFacesFirmware(item.LastFirmwareVersion);
            }
            return IsValidFirmwareVersionToUpdate(item.LastFirmwareVersion) && canUpdat;
        }
        /// <summary>
        /// Joins detail rows to history rows, orders by history Id descending and takes the newest
        /// entry for this hardware. With no history yet, the update is allowed. Otherwise it is
        /// allowed only if the newest used version is lower than the requested one. For example, a
        /// history of 105 with 110 requested passes, while 105 requested fails. A database error
        /// gives false.
        /// </summary>
        bool CheckStFacesFirmware(long userDefinedVersion)
        {
            try
            {
                using (var brirariaAdministratorEntities =
                    EntityContextModel.CreateBrirariaServiceModel(_connectionString))
                {
                    var detailAndHistory = brirariaAdministratorEntities.HardwareUpdateSetting_Detail
                        .Join(brirariaAdministratorEntities.HardwareUpdateSetting_Detail_History,
                            updateSettingDetail => updateSettingDetail.Id,
                            updateSettingDetailHistory =>
                                updateSettingDetailHistory.HardwareUpdateSettingDetail_Id,
                            (updateSettingDetail, updateSettingDetailHistory) => new
                            {
                                UpdateSettingDetail = updateSettingDetail,
                                UpdateSettingDetailHistory = updateSettingDetailHistory
                            })
                        .OrderByDescending(postAndMeta => postAndMeta.UpdateSettingDetailHistory.Id)
                        .FirstOrDefault(
                            postAndMeta =>
                                postAndMeta.UpdateSettingDetail.HardwareId == _hardwareId && postAndMeta.UpdateSettingDetail.Id ==
                                postAndMeta.UpdateSettingDetailHistory.HardwareUpdateSettingDetail_Id);
                    if (detailAndHistory == null)
                        return true;
                    return (detailAndHistory.UpdateSettingDetailHistory.UsedFirmwareVersion) < (userDefinedVersion);

                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Waits for HardwareFirmwareVersion to be filled in, checking up to 10 times with a 2 s
        /// sleep each, so about 20 s at most. A requested version of 0, or a version that is still
        /// empty, gives false. Otherwise the numeric value that Common.GetNumericChars takes from
        /// the reported string must be non-zero and lower than the requested version.
        /// </summary>
        bool IsValidFirmwareVersionToUpdate(long userDefinedVersion)
        {
            var counter = 0;
            while (string.IsNullOrEmpty(HardwareFirmwareVersion) && counter++ < 10)
            {
                System.Threading.Thread.Sleep(2000);
            }
            if (userDefinedVersion == 0 || string.IsNullOrEmpty(HardwareFirmwareVersion))
            {
                return false;
            }
            var hardwareFirmwareVersion = Common.GetNumericChars(HardwareFirmwareVersion);
            return hardwareFirmwareVersion != 0 && hardwareFirmwareVersion < userDefinedVersion;
        }

        /// <summary>
        /// Acts only when the local time reads exactly 00:00 on a Friday, so it does nothing unless
        /// it is called during that minute. _HardwareLogCleaned holds this hardware's id after a
        /// compression, which stops a repeat within the same minute. Any call outside that minute
        /// resets it to 0 so the next Friday can compress again.
        /// </summary>
        void CompressHardwareLog()
        {
            DateTime hardWareDateTime = DateTime.Now;
            bool isValidTimeToDeleteFile =
                $"{hardWareDateTime.Hour:00}{hardWareDateTime.Minute:00}".Equals("0000");
            isValidTimeToDeleteFile = isValidTimeToDeleteFile &&
                                      (hardWareDateTime.DayOfWeek == DayOfWeek.Friday);
            try
            {
                if (isValidTimeToDeleteFile)
                {
                    lock (_DeleteAndCompressLogFileLock)
                    {
                        // For example, hardware id 7 gives the file HardwareThreadLog7.txt in the
                        // BRIRARIAWinServiceLog folder under the startup path.
                        string hardwareLogFilePath = $@"{GetStartupPath()}\BRIRARIAWinServiceLog\";
                        string logFile = $"HardwareThreadLog{_hardwareId}.txt";
                        string orginalFile = hardwareLogFilePath + logFile;
                        if (File.Exists(orginalFile) && new FileInfo(orginalFile).Length > 0 && _HardwareLogCleaned == 0)
                        {
                            try
                            {
                                // Logging is finalized before the file is compressed. The original
                                // is deleted only when Common.FileCompress returns true. Errors
                                // here are swallowed, and the finally block calls InitializeLogs
                                // whatever the outcome.
                                FinalizeLogs(false);
                                if (Common.FileCompress(orginalFile))
                                {
                                    File.Delete(orginalFile);
                                    _HardwareLogCleaned = _hardwareId;
                                }
                            }
                            catch
                            {
                            }
                            finally
                            {
                                InitializeLogs(false);
                            }
                        }
                    }
                }
                else
                    _HardwareLogCleaned = 0;
            }
            catch (Exception ex)
            {
                LogHardwareThread($"CompressHardwareLog = {ex.Message}");
            }
        }
    }
}
