/*
 * Handles the service's side of its socket protocol: ProcessReceivedCommand parses each incoming
 * SocketRecord and routes it to a handler, and ProcessHardwareStateChanged turns hardware thread
 * events into HardwareDataRecord notifications broadcast through SendAllMonitors. Clients are told
 * apart only by their remote end point string. Logged-in monitor users are kept in _serviceUsers
 * and connected export applications in _serviceExportApplications, and most handlers look up their
 * caller in one of these lists. A user must log in before sending cipher-protected commands,
 * because the expected cipher is derived from the user name stored at login. Replies go either to
 * one end point through _listenerSocket.Send or to every monitor at once.
 */
#region

using System;
using TCPIPConnection = BrirariaClocks.TCPIPConnection;
using ServiceExportApplication = BRIRARIA.Utils.Service.ServiceExportApplication;
using Crypto = Briraria.LockAdaptor.Common.Crypto;
using ReceiveTextEventArgs = Briraria.LockAdaptor.Controls.ReceiveTextEventArgs;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BRIRARIA.DataAccessLayer.Hardware;
using BRIRARIA.DataAccessLayer.Hardware.Entity_Framework;
using BRIRARIA.Hardware.WinService.Facilities.Log;
using BRIRARIA.Utils;
using BRIRARIA.Utils.Service;
using BrirariaClocks;

#endregion

namespace BRIRARIA.Hardware.WinService
{
    // ReSharper disable once UnusedMember.Global
    public partial class HardwareService
    {
        #region Process Methods

        /// <summary>
        /// Builds one HardwareDataRecord from the event, fills the fields that depend on the event
        /// kind, wraps it in a SocketRecord whose type depends on that kind, and broadcasts it to
        /// all monitors unless ping control suppresses it.
        /// </summary>
        private void ProcessHardwareStateChanged(HardwareStateEventArgs e)
        {
            // The invariant culture fixes the layout of the date text built below, whatever the
            // machine's regional settings are.
            var culture = CultureInfo.InvariantCulture;

            var srecord = new SocketRecord();

            // The timestamp is formatted to whole seconds and parsed back, so any fractional
            // seconds on the event time are dropped from the record.
            var hddr = new HardwareDataRecord
            {
                HardwareGroupId = e.HardwareGroupId,
                HardwareGroupName = e.HardwareGroupName,
                HardwareId = e.HardwareId,
                HardwareType = e.HardwareType,
                HardwareCode = e.HardwareCode,
                HardwareName = e.HardwareName,
                DateTime = Convert.ToDateTime(e.DateTime.ToString("yyyy/MM/dd HH:mm:ss tt", culture))
            };

            // Per-group record state is indexed by the event's group id, so the group must already
            // be registered before its hardware raises events.
            var hardwareWinKart = _hardwareGroupsWinkart[hddr.HardwareGroupId];

            switch (e.HardwareStateType)
            {
                case HardwareStateType.Connected:
                    hddr.HardwareState = HardwareState.Connected;
                    srecord.SocketRecordType = SocketRecordType.HardwareDataRecord;

                    // A reconnect counts as fresh activity: the tick count is reset and the group
                    // is flagged as having new records to process.
                    hardwareWinKart.LastGetRecordTickCount = Environment.TickCount;
                    hardwareWinKart.NewRecordsReady = true;

                    // On reconnect, a thread whose last PC-check attempt failed gets another
                    // attempt, but only when its Clock object is of type Clock.
                    if (HardwareThreads?.Count > 0)
                    {
                        var theThread = HardwareThreads.Where(h => h.HardwareId == e.HardwareId).FirstOrDefault();

                        if (theThread != null && theThread.LastHardwareStatePcCheck == HardwareStateType.Disconnected &&
                            theThread.Clock is Clock)
                            Task.Factory.StartNew(() =>
                            {
                                // SetDevicePcCheckMode runs on a background task so the device
                                // round trip does not block event handling; its boolean result is
                                // stored back as Connected or Disconnected for the next reconnect
                                // to check.
                                theThread.LastHardwareStatePcCheck = SetDevicePcCheckMode(theThread.Clock, true)
                                    ? HardwareStateType.Connected
                                    : HardwareStateType.Disconnected;
                            });
                    }

                    break;

                case HardwareStateType.Disconnected:
                    hddr.HardwareState = HardwareState.Disconnected;
                    srecord.SocketRecordType = SocketRecordType.HardwareDataRecord;
                    break;

                case HardwareStateType.SetDateTime:
                    hddr.HardwareState = HardwareState.SetDateTime;
                    // SetDateTime and GetDateTime redo the same whole-second conversion done in
                    // the initializer, so the record carries the time the device reported.
                    hddr.DateTime = Convert.ToDateTime(e.DateTime.ToString("yyyy/MM/dd HH:mm:ss tt", culture));
                    srecord.SocketRecordType = SocketRecordType.HardwareDataRecord;
                    break;

                case HardwareStateType.GetDateTime:
                    hddr.HardwareState = HardwareState.GetDateTime;
                    hddr.DateTime = Convert.ToDateTime(e.DateTime.ToString("yyyy/MM/dd HH:mm:ss tt", culture));
                    srecord.SocketRecordType = SocketRecordType.HardwareDataRecord;
                    break;

                case HardwareStateType.GetModel:
                    hddr.HardwareState = HardwareState.GetModel;
                    // For GetModel and GetFirmwareVersion, e.Data is cast straight to string, so
                    // the raising code must put a string there or the cast throws.
                    hddr.Model = (string)e.Data;
                    srecord.SocketRecordType = SocketRecordType.HardwareDataRecord;
                    break;

                case HardwareStateType.GetFirmwareVersion:
                    hddr.HardwareState = HardwareState.GetFirmware;
                    hddr.FirmwareVersion = (string)e.Data;
                    srecord.SocketRecordType = SocketRecordType.HardwareDataRecord;
                    break;

                case HardwareStateType.GetRecord:

                    // Every record read refreshes the group's last-activity tick count, whether or
                    // not intelligent IO state processing is enabled.
                    hardwareWinKart.LastGetRecordTickCount = Environment.TickCount;

                    var recordData = (RecordData)e.Data;
                    hddr.HardwareState = HardwareState.GetRecord;
                    hddr.IsLimited = e.IsLimited;
                    srecord.SocketRecordType = SocketRecordType.HardwareDataRecord;

                    // Only groups with intelligent IO state processing enabled are flagged as
                    // having new records ready.
                    if (hardwareWinKart.IISP != IntelligentIOStateProcessing.Disabled)
                    {
                        hardwareWinKart.LastGetRecordTickCount = Environment.TickCount;
                        hardwareWinKart.NewRecordsReady = true;
                    }

                    var record = (Record)recordData.Record;
                    // Status is a fixed-layout string: Result left-padded with zeros to 6
                    // characters, the record ID left-padded to MaxRecordsOfEachPacket digits, then
                    // the record time as yyyyMMddHHmmss (14 digits). For example, a Result of "1"
                    // starts the string with "000001".
                    hddr.Status = recordData.Result.PadLeft(6, '0') + record.ID.ToString().PadLeft(MaxRecordsOfEachPacket, '0') + record.DateTime.ToString("yyyyMMddHHmmss");

                    break;

                case HardwareStateType.Error:
                    hddr.HardwareState = HardwareState.Error;
                    hddr.Status = (string)e.Data;
                    // Errors are broadcast as log records rather than hardware data records, so
                    // monitors handle them through a different record type.
                    srecord.SocketRecordType = SocketRecordType.LogRecord;
                    break;

                case HardwareStateType.CustomMessage:
                    hddr.HardwareState = HardwareState.CustomMessage;
                    hddr.Status = (string)e.Data;
                    srecord.SocketRecordType = SocketRecordType.CustomMessage;
                    break;

                case HardwareStateType.GetCustomerLastDumpedItems:
                    hddr.HardwareState = HardwareState.GetLastDumpedItems;
                    hddr.Status = (string)e.Data;
                    // The same text is copied into LastDumpedRecord so the monitor receives it in
                    // the field it reads for dumped items.
                    hddr.LastDumpedRecord = hddr.Status;
                    srecord.SocketRecordType = SocketRecordType.LastDumpedRecord;
                    break;

                case HardwareStateType.StopMe:
                    // The thread is stopped before the StopHardware notification is built, so
                    // monitors are told only after the stop call has returned.
                    StopHardwareThread(e.HardwareId);
                    hddr.HardwareState = HardwareState.StopMe;
                    srecord.SocketRecordType = SocketRecordType.StopHardware;
                    break;
            }

            // An event kind not listed above still reaches this point with the record's default
            // state and socket record type and is still sent.
            srecord.Data = hddr.ToString();

            var sendNotif = true;
            // With ping control on, an event whose date is the default DateTime (year 1) is
            // treated as coming from hardware with no ping reply; such events are broadcast only
            // once per hardware until a normally dated event clears it from _hardwareWithoutPing.
            if (HasPingControl)
            {
                if (!e.DateTime.ToString("yyyy/MM/dd").Equals("0001/01/01"))
                {
                    if (_hardwareWithoutPing.Count > 0)
                        _hardwareWithoutPing.Remove(hddr.HardwareId);
                }
                else
                    sendNotif = IsFirstTime(hddr.HardwareId);
            }

            if (sendNotif)
                SendAllMonitors(srecord.ToString());
        }

        /// <summary>
        /// Returns the folder of the executing assembly, taken from its CodeBase URI converted to a
        /// local file path; GetServiceLogPath sends it as the service log folder.
        /// </summary>
        private string GetStartupPath()
        {
            return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
        }

        /// <summary>
        /// Builds the text answered to ClockModel requests:
        /// "clocks&amp;customer&amp;serials&amp;flag1&amp;flag2". The serials part always has five
        /// groups separated by "^", in the order vision, shine, face 120/160, face 710/110, then P.
        /// Each group is its serial list joined by "^", or empty when the list is null or empty or
        /// when the joined result is exactly "-1".
        /// </summary>
        private string GetALLCustomerItems()
        {
            var st_100 = string.Empty;
            if (ApplicationLock.StVisionValidSerials != null && ApplicationLock.StVisionValidSerials.Count > 0)
                st_100 = string.Join("^", ApplicationLock.StVisionValidSerials.ToArray());
            if (st_100.Equals("-1"))
                st_100 = string.Empty;

            var st_110 = string.Empty;
            if (ApplicationLock.StShineValidSerials != null && ApplicationLock.StShineValidSerials.Count > 0)
                st_110 = string.Join("^", ApplicationLock.StShineValidSerials.ToArray());
            if (st_110.Equals("-1"))
                st_110 = string.Empty;

            var stP = string.Empty;
            if (ApplicationLock.Stp_ValidSerials != null && ApplicationLock.Stp_ValidSerials.Count > 0)
                stP = string.Join("^", ApplicationLock.Stp_ValidSerials.ToArray());
            if (stP.Equals("-1"))
                stP = string.Empty;

            var stF120_260 = string.Empty;
            if (ApplicationLock.StFace_120_160_ValidSerials != null && ApplicationLock.StFace_120_160_ValidSerials.Count > 0)
                stF120_260 = string.Join("^", ApplicationLock.StFace_120_160_ValidSerials.ToArray());
            if (stF120_260.Equals("-1"))
                stF120_260 = string.Empty;

            var stF710_110 = string.Empty;
            if (ApplicationLock.StFace_710_110_ValidSerials != null && ApplicationLock.StFace_710_110_ValidSerials.Count > 0)
                stF710_110 = string.Join("^", ApplicationLock.StFace_710_110_ValidSerials.ToArray());
            if (stF710_110.Equals("-1"))
                stF710_110 = string.Empty;

            // With only the vision list set to ["A","B"], the middle part is "A^B^^^^". The serial
            // lists are read from ApplicationLock, while the count, name and flags are read from
            // the _applicationLock field.
            return $"{_applicationLock.NumberOfClock}&{_applicationLock.CustomerName}&{st_100}^{st_110}^{stF120_260}^{stF710_110}^{stP}&{_applicationLock.HasSeltalinWebserviceOutput}&{_applicationLock.HasOtherCompanieshWebserviceOutput}";
        }

        /// <summary>
        /// Returns true, and remembers the id, the first time a given hardware id is passed in;
        /// later calls return false until ProcessHardwareStateChanged removes the id again. Zero
        /// serves as the "not found" result of FirstOrDefault.
        /// </summary>
        private bool IsFirstTime(int hardwareId)
        {
            var ph = _hardwareWithoutPing.Where(c => c == hardwareId).FirstOrDefault();
            if (ph == 0)
            {
                _hardwareWithoutPing.Add(hardwareId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Wraps an IISP record in a socket record of type IISPRecord and broadcasts it to every
        /// monitor.
        /// </summary>
        private void SendWinKartIISP(WinKartIISPRecord winKartIISPRecord)
        {
            var sr = new SocketRecord { SocketRecordType = SocketRecordType.IISPRecord, Data = winKartIISPRecord.ToString() };
            SendAllMonitors(sr.ToString());
        }

        /// <summary>
        /// The expected cipher for an end point is CipherDataText encrypted with the logged-in
        /// user's name as key, so it differs between users. It throws when no logged-in user has
        /// that end point; both callers catch this and treat it as a failed check.
        /// </summary>
        private string GetCipherData(string remoteEndPoint)
        {
            foreach (var su in _serviceUsers)
            {
                if (su.RemoteEndPoint == remoteEndPoint)
                    return Crypto.RijndaelEncrypt(CipherDataText, su.UserData.UserName);
            }

            throw new Exception("Invalid CipherData : " + remoteEndPoint);
        }

        /// <summary>
        /// Data that SocketRecord.TryPars cannot parse is dropped without a reply.
        /// </summary>
        private void ProcessReceivedCommand(ReceiveTextEventArgs rt)
        {
            SocketRecord sr;
            if (SocketRecord.TryPars(rt.Data, out sr))
            {
                switch (sr.SocketRecordType)
                {
                    // The commands in this first group run without a cipher check, so login,
                    // logout and the export-application requests work before a user has logged in.
                    case SocketRecordType.ExportApp:
                        CheckForExportApplicationLogin(rt.RemoteEndPoint, sr.Data);
                        break;
                    case SocketRecordType.GetRecord:
                        ProcessGetRecord(rt.RemoteEndPoint);
                        break;
                    case SocketRecordType.SetStartDateTime:
                        ProcessSetStartEndDateTime(rt.RemoteEndPoint, sr.Data, true);
                        break;
                    case SocketRecordType.SetEndDateTime:
                        ProcessSetStartEndDateTime(rt.RemoteEndPoint, sr.Data, false);
                        break;
                    case SocketRecordType.Login:
                        CheckForLogin(rt.RemoteEndPoint, sr.Data);
                        break;
                    case SocketRecordType.RequestServiceLogPath:
                        GetServiceLogPath(rt.RemoteEndPoint, sr.Data);
                        break;
                    case SocketRecordType.ClockModel:
                        GetCustomerItems(rt.RemoteEndPoint, sr.Data);
                        break;
                    case SocketRecordType.Logout:
                        Logout(rt.RemoteEndPoint);
                        break;
                    case SocketRecordType.ChangeConnString:
                        // These two commands check the cipher themselves and return silently when
                        // it does not match.
                        if (!HasValidCipher(rt.RemoteEndPoint, sr.CipherData))
                            return;
                        SaveAppConnectionString(sr.Data);
                        _logProvider.Log("change connString ended", LogLevel.Information);
                        break;
                    case SocketRecordType.SendValidWinKartsList:
                        if (!HasValidCipher(rt.RemoteEndPoint, sr.CipherData))
                            return;
                        StartSendingValidCards(sr.Data);
                        _logProvider.Log("sending valid cards started", LogLevel.Information);
                        break;

                    // Every other record type needs the record's cipher to equal the one derived
                    // from the user logged in at this end point; without a logged-in user, or on a
                    // mismatch, the record is ignored and no reply is sent.
                    default:
                        string cipherData;
                        try
                        {
                            cipherData = GetCipherData(rt.RemoteEndPoint);
                        }
                        catch
                        {
                            return;
                        }

                        if (sr.CipherData == cipherData)
                        {
                            switch (sr.SocketRecordType)
                            {
                                case SocketRecordType.GetHardwares:
                                    SendHardwareList(rt.RemoteEndPoint, false);
                                    break;
                                case SocketRecordType.SetDateTime:
                                    SetDateTime(rt.RemoteEndPoint, sr.Data);
                                    break;
                                case SocketRecordType.GetDateTime:
                                    GetDateTime(rt.RemoteEndPoint, sr.Data);
                                    break;
                                case SocketRecordType.DisableHardware:
                                    DisableHardware(rt.RemoteEndPoint, sr.Data);
                                    break;
                                case SocketRecordType.RefreshHardwares:
                                    RefreshHardwares(rt.RemoteEndPoint);
                                    break;
                                case SocketRecordType.GetExportAppList:
                                    SendActiveExportApplicationList(rt.RemoteEndPoint, false);
                                    break;
                                case SocketRecordType.GetServiceSettings:
                                    SendServiceSettings(rt.RemoteEndPoint, false);
                                    break;
                                case SocketRecordType.UpdateLogState:
                                    UpdateLogState(rt.RemoteEndPoint, sr.Data);
                                    break;
                                case SocketRecordType.RefreshDbExportMngr:
                                    RefreshDbExportManager();
                                    break;
                                case SocketRecordType.RefreshWinKart:
                                    RefreshWinKart();
                                    break;
                                case SocketRecordType.SetAutoAdjustDateTimeState:
                                    SetAutoAdjustDateTimeState(rt.RemoteEndPoint, sr.Data);
                                    break;
                                case SocketRecordType.CancelWinKartIISP:
                                    CancelWinKartIISP(rt.RemoteEndPoint, sr.Data);
                                    break;
                                case SocketRecordType.GetUserActiveHardwares:
                                    SendUserHardwareList(rt.RemoteEndPoint);
                                    break;
                                case SocketRecordType.RefreshPrivalinTmAtndMngr:
                                    RefreshPrivalinTimeAtendanceManager();
                                    break;
                                case SocketRecordType.BackupAutoRestoreRealtime:
                                    ActivateAutoRecovery(rt.RemoteEndPoint, sr.Data);
                                    break;
                                case SocketRecordType.ResetSetupPassword:
                                    ResetSetupPassword(rt.RemoteEndPoint, sr.Data);
                                    break;
                                case SocketRecordType.SetDaylightSaving:
                                    SetDaylightSaving(rt.RemoteEndPoint, sr.Data);
                                    break;
                                case SocketRecordType.RequestServiceLogPath:
                                    GetServiceLogPath(rt.RemoteEndPoint, sr.Data);
                                    break;
                                case SocketRecordType.ClockModel:
                                    GetCustomerItems(rt.RemoteEndPoint, sr.Data);
                                    break;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns false instead of throwing when no logged-in user has this end point, so callers
        /// only need to test the result.
        /// </summary>
        private bool HasValidCipher(string remoteEndPoint, string cipherData)
        {
            try
            {
                return cipherData == GetCipherData(remoteEndPoint);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// data is the job name. Only the first job with that name is used, and its card and clock
        /// collections are loaded explicitly before use.
        /// </summary>
        private void StartSendingValidCards(string data)
        {
            using (var eosub = EntityContextModel.CreateBrirariaServiceModel(LoadAppConnectionString()))
            {
                var sendValidCardsJobses = eosub.SendValidCardsJobs.Where(jobItem => jobItem.Name == data).ToList();
                if (sendValidCardsJobses.Count == 0)
                {
                    _logProvider.Log("Service cannot find valid cards", LogLevel.Information);
                    return;
                }

                var sendValidCardsJobs = sendValidCardsJobses[0];
                sendValidCardsJobs.SendJobsCardsList.Load();
                sendValidCardsJobs.SendJobsCLocksList.Load();

                var winKarts = sendValidCardsJobs.SendJobsCardsList.Select(q => q.CardNumber).ToList();
                // One HardwareJob instance is built and the same object is queued on every
                // hardware thread whose id appears in the job's clock list. If the job has no
                // CreateOn value, the current time is used.
                var job = new HardwareJob(ThreadPriority.Highest, HardwareJobKind.SendValidWinKarts, winKarts, sendValidCardsJobs.CreateOn ?? DateTime.Now, sendValidCardsJobs.Status);

                foreach (var hardwareThread in HardwareThreads)
                {
                    var hwid = hardwareThread.HardwareId;
                    if (sendValidCardsJobs.SendJobsCLocksList.Any(clock => clock.HardwareId == hwid))
                        hardwareThread.AddJob(job);
                }
            }

            _logProvider.Log("send valid card list recived" + data, LogLevel.Information);
        }

        /// <summary>
        /// The reply is a list of hardware ids each followed by ";" for clerks, for example ids 3
        /// and 7 give "3;7;", and the name of LimitedType.NoLimit for any other user type. An end
        /// point with no logged-in user gets an empty list.
        /// </summary>
        private void SendUserHardwareList(string remoteEndPoint)
        {
            var activeHardwares = string.Empty;

            foreach (var su in _serviceUsers)
            {
                if (su.RemoteEndPoint == remoteEndPoint)
                {
                    if (su.UserData.UserType == UserType.Clerk)
                    {
                        activeHardwares = su.UserData.UserActiveHardwares.Aggregate(activeHardwares,
                            (current, t) => current + t + ";");
                    }
                    else
                        activeHardwares = LimitedType.NoLimit.ToString();
                    break;
                }
            }

            var sr = new SocketRecord { SocketRecordType = SocketRecordType.GetUserActiveHardwares, Data = activeHardwares };
            _listenerSocket.Send(remoteEndPoint, sr.ToString());
        }

        /// <summary>
        /// Only the first group state with a matching group id is marked canceled. Data that does
        /// not parse as a WinKartIISPRecord is ignored and nothing is sent back.
        /// </summary>
        private void CancelWinKartIISP(string remoteEndPoint, string data)
        {
            WinKartIISPRecord msg;
            if (WinKartIISPRecord.TryPars(data, out msg))
            {
                foreach (var hwWinKart in _hardwareGroupsWinkart.Values)
                {
                    if (hwWinKart.HardwareGroupId == msg.HardwareGroupId)
                    {
                        hwWinKart.Canceled = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Logs in an export application by name and password. If an application with the same id
        /// is already connected, the login is answered as an error, so each application has at most
        /// one live connection. Data that does not parse gets no reply.
        /// </summary>
        private void CheckForExportApplicationLogin(string remoteEndPoint, string data)
        {
            UserLoginRecord msg;
            if (UserLoginRecord.TryPars(data, out msg))
            {
                using (var db = new EOSDB(_appConnectionString))
                {
                    var sea = db.GetServiceExportApplication(msg.UserName, msg.UserPass, true);
                    foreach (var sa in _serviceExportApplications)
                        if (sea != null && sa.ApplicationId == sea.ApplicationId)
                            sea = null;

                    var sr = new SocketRecord { SocketRecordType = SocketRecordType.ExportApp };
                    if (sea != null)
                    {
                        var serviceExportApplication = new ServiceExportApplication(sea.ApplicationId, _appConnectionString)
                        {
                            ApplicationName = sea.ApplicationName,
                            DateType = sea.DateType,
                            StartDateTimeIsActive = sea.StartDateTimeIsActive,
                            StartDateTime = sea.StartDateTime,
                            RemoteEndPoint = remoteEndPoint
                        };

                        // Initialize runs before the application is added to the list, so
                        // ProcessGetRecord never sees one that is not initialized.
                        serviceExportApplication.Initialize();
                        _serviceExportApplications.Add(serviceExportApplication);
                        sr.Data = OkStr;
                    }
                    else
                    {
                        sr.Data = ErrorStr;
                    }

                    // The caller gets its own OK or error reply first; only a successful login
                    // then broadcasts the updated application list to all monitors.
                    _listenerSocket.Send(remoteEndPoint, sr.ToString());

                    if (sea != null)
                        SendActiveExportApplicationList(string.Empty, true);
                }
            }
        }

        /// <summary>
        /// Sends the export application at this end point one packet of up to
        /// MaxRecordsOfEachPacket records. A packet with no records is sent as StopGetRecord with
        /// empty data instead of GetRecord. End points without an export application get no reply.
        /// </summary>
        private void ProcessGetRecord(string remoteEndPoint)
        {
            foreach (var sa in _serviceExportApplications)
            {
                if (sa.RemoteEndPoint == remoteEndPoint)
                {
                    ClockRecordData crd;

                    var sr = new SocketRecord { SocketRecordType = SocketRecordType.GetRecord };
                    var firstTime = true;
                    var sb = new StringBuilder();
                    var recordCount = 0;
                    for (var i = 0; i < MaxRecordsOfEachPacket; i++)
                    {
                        // On the first failed read in a packet, the application's data is reloaded
                        // once and the read retried. A failure after that reload, or any later
                        // failure, ends the packet.
                        if (!sa.GetRecord(out crd))
                        {
                            // Reload Data (cause removed record)
                            if (firstTime)
                            {
                                sa.ReloadData();

                                if (!sa.GetRecord(out crd))
                                {
                                    break;
                                }
                                firstTime = false;
                            }
                            else
                            {
                                break;
                            }
                        }

                        // Record layout: Id padded to MaxRecordsOfEachPacket digits, hardware
                        // address to 4, hardware code to 6, then the date, raw data and
                        // RecordSplitter. A Miladi date is yyyyMMddHHmm (12 digits); otherwise a
                        // Persian yyyyMMdd date is followed by HHmm.
                        sb.Append(crd.Id.ToString().PadLeft(MaxRecordsOfEachPacket, '0'));
                        sb.Append(crd.HardwareAddress.ToString().PadLeft(4, '0'));
                        sb.Append(crd.HardwareCode.ToString().PadLeft(6, '0'));
                        if (sa.DateType == DateType.Miladi)
                            sb.Append(crd.DateTime.ToString("yyyyMMddHHmm"));
                        else
                        {
                            sb.Append(crd.DateTime.ToPersianDateString(PersianDateFormat.yyyyMMdd));
                            sb.Append(crd.DateTime.ToString("HHmm"));
                        }

                        sb.Append(crd.RawData);
                        sb.Append(RecordSplitter);
                        recordCount++;
                    }

                    if (recordCount == 0)
                        sr.SocketRecordType = SocketRecordType.StopGetRecord;

                    sr.Data = sb.ToString();
                    _listenerSocket.Send(remoteEndPoint, sr.ToString());

                    sb.Clear();
                    sb = null;

                    break;
                }
            }
        }

        /// <summary>
        /// data is "1yyyyMMddHHmm" to set an active limit, or any text whose first character is not
        /// '1' to clear it. Year, month, day, hour and minute are read from offsets 1, 5, 7, 9 and
        /// 11. Active data shorter than 13 characters, non-numeric fields or empty data throw from
        /// Substring, int.Parse or the indexer.
        /// </summary>
        private void ProcessSetStartEndDateTime(string remoteEndPoint, string data, bool isStartTime)
        {
            var isActive = data[0] == '1';
            // When the limit is inactive, the current time is still passed along and only the
            // isActive flag tells the export application to ignore it.
            var dt = DateTime.Now;
            if (isActive)
            {
                var year = int.Parse(data.Substring(1, 4));
                var month = int.Parse(data.Substring(5, 2));
                var day = int.Parse(data.Substring(7, 2));
                var hour = int.Parse(data.Substring(9, 2));
                var minute = int.Parse(data.Substring(11, 2));
                dt = new DateTime(year, month, day, hour, minute, 0);
            }

            // Every export application registered at this end point is updated, since the loop
            // does not stop at the first match.
            foreach (var sa in _serviceExportApplications)
            {
                if (sa.RemoteEndPoint == remoteEndPoint)
                {
                    if (isStartTime)
                        sa.SetStartDateTime(isActive, dt);
                    else
                        sa.SetEndDateTime(isActive, dt);
                }
            }
        }

        /// <summary>
        /// The data argument is not read; the reply always carries the service's startup folder.
        /// </summary>
        private void GetServiceLogPath(string remoteEndPoint, string data)
        {
            var sr = new SocketRecord { SocketRecordType = SocketRecordType.RequestServiceLogPath, Data = GetStartupPath() };
            _listenerSocket.Send(remoteEndPoint, sr.ToString());
        }

        /// <summary>
        /// The data argument is not read; the reply is always the customer and serial summary from
        /// GetALLCustomerItems.
        /// </summary>
        private void GetCustomerItems(string remoteEndPoint, string data)
        {
            var sr = new SocketRecord { SocketRecordType = SocketRecordType.ClockModel, Data = GetALLCustomerItems() };
            _listenerSocket.Send(remoteEndPoint, sr.ToString());
        }

        /// <summary>
        /// The clerk limit is checked before the credentials. Once the number of logged-in users
        /// reaches NumberOfClerk, every login is refused with ErrorStr, including one with valid
        /// credentials.
        /// </summary>
        private void CheckForLogin(string remoteEndPoint, string data)
        {
            if (_applicationLock.NumberOfClerk <= _serviceUsers.Count)
            {
                var sr1 = new SocketRecord { SocketRecordType = SocketRecordType.Login, Data = ErrorStr };
                _listenerSocket.Send(remoteEndPoint, sr1.ToString());
                return;
            }

            UserLoginRecord msg;
            if (UserLoginRecord.TryPars(data, out msg))
            {
                using (var db = new EOSDB(_appConnectionString))
                {
                    var usr = db.GetServiceUser(msg.UserName, msg.UserPass, true);
                    var sr = new SocketRecord { SocketRecordType = SocketRecordType.Login };
                    if (usr != null)
                    {
                        // Only the fields copied here are kept for the session, and the stored
                        // user name later serves as the key for this end point's cipher.
                        var serviceUser = new ServiceUser
                        {
                            UserData =
                                new UserData
                                {
                                    UserId = usr.UserId,
                                    UserType = usr.UserType,
                                    UserName = usr.UserName,
                                    UserPass = usr.UserPassword,
                                    UserServicePerms = usr.UserServicePerms,
                                    IsActive = usr.IsActive
                                }
                        };

                        serviceUser.RemoteEndPoint = remoteEndPoint;

                        // Only clerks get a hardware list; other user types are answered with
                        // NoLimit by SendUserHardwareList.
                        if (serviceUser.UserData.UserType == UserType.Clerk)
                        {
                            foreach (var ua in usr.UserHardwares)
                            {
                                serviceUser.UserData.UserActiveHardwares.Add(ua.HardwareId);
                            }
                        }

                        _serviceUsers.Add(serviceUser);
                        sr.Data = OkStr;
                    }
                    else
                    {
                        sr.Data = ErrorStr;
                    }

                    _listenerSocket.Send(remoteEndPoint, sr.ToString());
                }
            }
        }

        /// <summary>
        /// Removes the first user logged in at this end point. Only when there is no such user is
        /// an export application at the end point disposed and removed, and all monitors then get
        /// the updated application list.
        /// </summary>
        private void Logout(string remoteEndPoint)
        {
            var doNotExit = false;
            for (var i = 0; i < _serviceUsers.Count; i++)
            {
                if (_serviceUsers[i].RemoteEndPoint == remoteEndPoint)
                {
                    _serviceUsers.RemoveAt(i);
                    doNotExit = true;
                    break;
                }
            }

            if (!doNotExit)
            {
                for (var i = 0; i < _serviceExportApplications.Count; i++)
                {
                    if (_serviceExportApplications[i].RemoteEndPoint == remoteEndPoint)
                    {
                        _serviceExportApplications[i].Dispose();
                        _serviceExportApplications.RemoveAt(i);
                        SendActiveExportApplicationList(string.Empty, true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Asks the first user at this end point whether it has the given permission; with no user
        /// there, FirstOrDefault yields false.
        /// </summary>
        private bool UserHasPerms(string remoteEndPoint, int perm)
        {
            return _serviceUsers.Where(t => t.RemoteEndPoint == remoteEndPoint).Select(t => t.UserData.HasServicePermission(perm)).FirstOrDefault();
        }

        /// <summary>
        /// Sends one HardwareDataRecord per hardware thread, each followed by "&lt;EHDR&gt;". Any
        /// state other than Connected is reported as Disconnected. Any exception while building or
        /// sending is swallowed and nothing is sent.
        /// </summary>
        private void SendHardwareList(string remoteEndPoint, bool allServiceMonitors)
        {
            var sb = new StringBuilder();
            try
            {
                // The projection is lazy and runs inside the foreach below, so an exception from a
                // thread's properties or GetIP is caught by the same try block.
                var temp = HardwareThreads.Select(hardwareThread => new HardwareDataRecord
                {
                    HardwareGroupId = hardwareThread.HardwareGroupId,
                    HardwareGroupName = hardwareThread.HardwareGroupName,
                    HardwareId = hardwareThread.HardwareId,
                    HardwareState = hardwareThread.LastHardwareState == HardwareStateType.Connected ? HardwareState.Connected : HardwareState.Disconnected,
                    HardwareType = hardwareThread.HardwareType,
                    HardwareName = hardwareThread.HardwareName,
                    HardwareCode = hardwareThread.HardwareCode,
                    Model = hardwareThread.HardwareModel ?? string.Empty,
                    FirmwareVersion = hardwareThread.HardwareFirmwareVersion ?? string.Empty,
                    DateTime = Common.FormatDateTimeByCulture(hardwareThread.DateTime),
                    LastError = hardwareThread.LastError,
                    Status = string.Empty,
                    HardwareIP = GetIP(hardwareThread),
                    LastDumpedRecord = hardwareThread.LastStFaceZDumpedRecordItem,
                    IsVirtual = hardwareThread.IsVirtual,
                    NotUseRangeDumping = hardwareThread.NotUseRangeDumping,
                    HardwareSerialNumber = hardwareThread.HardwareSerial
                });

                foreach (var t in temp)
                {
                    sb.Append($"{t}{"<EHDR>"}");
                }

                var srecord = new SocketRecord { SocketRecordType = SocketRecordType.GetHardwares, Data = sb.ToString() };
                if (allServiceMonitors)
                    SendAllMonitors(srecord.ToString());
                else
                    _listenerSocket.Send(remoteEndPoint, srecord.ToString());
            }
            catch (Exception)
            {
            }

            // Every group's SendState is set to true whether or not the list was sent.
            foreach (var hwc in _hardwareGroupsWinkart.Values)
            {
                hwc.SendState = true;
            }

            try
            {
                sb.Length = 0;
                sb.Clear();
                sb = null;
            }
            catch { }
        }

        /// <summary>
        /// Returns the trimmed IP of a TCP/IP connection. For any other connection type, or when
        /// the hardware or connection is null, the cast or member access throws and an empty string
        /// is returned.
        /// </summary>
        private string GetIP(HardwareThread hardwareThread)
        {
            var result = string.Empty;
            try
            {
                result = ((TCPIPConnection)hardwareThread.Hardware.Connection).IP.Trim();
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Returns the thread's last error only when it is non-empty and shorter than 100
        /// characters; otherwise it returns an empty string.
        /// </summary>
        private string GetLastError(HardwareThread hardwareThread)
        {
            if (hardwareThread != null && !string.IsNullOrEmpty(hardwareThread.LastError) && hardwareThread.LastError.Length < 100)
                return hardwareThread.LastError;
            return string.Empty;
        }

        private void SendActiveExportApplicationList(string remoteEndPoint, bool allServiceMonitors)
        {
            var sb = new StringBuilder();

            foreach (var sa in _serviceExportApplications)
                sb.Append($"{sa.ApplicationName}{"\u0001"}");

            var srecord = new SocketRecord { SocketRecordType = SocketRecordType.GetExportAppList, Data = sb.ToString() };
            if (allServiceMonitors)
                SendAllMonitors(srecord.ToString());
            else
                _listenerSocket.Send(remoteEndPoint, srecord.ToString());

            sb.Clear();
            sb = null;
        }

        /// <summary>
        /// Sends the current log and date-adjust settings and the lock's monitoring flag, either to
        /// one end point or to all monitors.
        /// </summary>
        private void SendServiceSettings(string remoteEndPoint, bool allServiceMonitors)
        {
            var srecord = new SocketRecord { SocketRecordType = SocketRecordType.GetServiceSettings };
            var heg = new ServiceSettingsRecord { AutomaticAdjustDateTime = AutomaticAdjustDateTimeState, EnableLog = EnableLog, HasMonitoring = _applicationLock.HasMonitoring};

            srecord.Data = heg.ToString();
            if (allServiceMonitors)
                SendAllMonitors(srecord.ToString());
            else
                _listenerSocket.Send(remoteEndPoint, srecord.ToString());
        }

        /// <summary>
        /// bool.Parse accepts only "True" or "False" in any letter case and throws on other text.
        /// The new value is broadcast to all monitors, not only the sender.
        /// </summary>
        private void UpdateLogState(string remoteEndPoint, string data)
        {
            EnableLog = bool.Parse(data);

            SendServiceSettings(string.Empty, true);
        }

        /// <summary>
        /// data holds the numeric value of an AutomaticAdjustDateTime member, for example "1"
        /// selects the member with value 1. The new state is then broadcast to all monitors.
        /// </summary>
        private void SetAutoAdjustDateTimeState(string remoteEndPoint, string data)
        {
            AutomaticAdjustDateTimeState = (AutomaticAdjustDateTime)int.Parse(data);

            SendServiceSettings(string.Empty, true);
        }

        #endregion
    }
}
