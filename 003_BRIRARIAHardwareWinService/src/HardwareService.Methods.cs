/*
 * Builds and runs one HardwareThread per licensed, schedulable hardware record, and feeds each
 * thread its hardware group's WinKart output settings from the _hardwareGroupsWinkart dictionary.
 * StartService is the entry point. It creates the shared lists, calls RefreshWinKart so that group
 * data exists before any thread is created, loads settings, and starts the command socket, the
 * worker thread and the optional device listeners. Threads start in two phases:
 * StartHardwareThreads calls Start, then CompleteStartingHardwareThreads sets ReadyToStart, and
 * StopingHardwareThreads only clears ReadyToStart. Suprema client-mode connections arrive through
 * BSSDK callbacks; ConnectedProc waits for the matching thread and marks its BioDevice as
 * connected. The _continue and _continueClient flags cut these loops short.
 */
using System;
using ServiceExportApplication = BRIRARIA.Utils.Service.ServiceExportApplication;
using Crypto = Briraria.LockAdaptor.Common.Crypto;
using HardwareGroup = BRIRARIA.DataAccessLayer.Hardware.HardwareGroup;
using AsynchronousSocket = Briraria.LockAdaptor.Controls.AsynchronousSocket;
using AsynchronousSocketMode = Briraria.LockAdaptor.Controls.AsynchronousSocketMode;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRIRARIA.DataAccessLayer.Hardware;
using BRIRARIA.DataAccessLayer.Hardware.Entity_Framework;
using BRIRARIA.Utils;
using BRIRARIA.Utils.Hardware;
using BRIRARIA.Utils.Service;
using BRIRARIA.WinKart;
using BrirariaClocks;

namespace BRIRARIA.Hardware.WinService
{
    public partial class HardwareService
    {
        #region Private_Methods For all Hardware types

        /// <summary>
        /// Rebuilds one WinKartData per hardware group and pushes the resulting WinKart connection,
        /// or its removal, to every running thread of that group. Entries are overwritten or added
        /// by group id. Entries for groups missing from the database stay in the dictionary unless
        /// an exception clears the whole dictionary.
        /// </summary>
        private void RefreshWinKart()
        {
            try
            {
                // The approved list is read once per refresh, and the same list instance is handed
                // to every group's WinKart object.
                List<IoApprovedlist> lstIoApprovedlist = SetIoApprovedlist();
              
                using (var brirariaDb = new BRIRARIA.DataAccessLayer.Hardware.EOSDB(_appConnectionString))
                {
                    foreach (HardwareGroup hardwareGroup in brirariaDb.HardwareGroups)
                    {
                        WinKartData data = new WinKartData
                        {
                            HardwareGroupId = hardwareGroup.HardwareGroupId,
                            HardwareGroupName = hardwareGroup.HardwareGroupName
                        };

                        // Only the group's first WinKart record is used. A group with no WinKart
                        // record still gets a WinKartData entry, with only its id and name set.
                        if (hardwareGroup.WinKarts.Count() > 0)
                        {
                            BRIRARIA.DataAccessLayer.Hardware.WinKart dhWinKart = hardwareGroup.WinKarts[0];
                            // Output is built only when the record is active and the licence has
                            // WinKart output. Otherwise the else branch detaches WinKart from the
                            // group's threads.
                            if (dhWinKart.IsActive && _applicationLock.HasWinKartOutput)
                            {
                                data.IISP = dhWinKart.IntelligentIOStateProcessing;
                                // The stored password is decrypted here before being passed on.
                                // The sixth argument is true whenever the group's IO-state
                                // processing mode is anything other than None.
                                data.WinKart = new BRIRARIA.WinKart.WinKart(dhWinKart.ServerName,
                                    (Utils.SQLServerLoginType)dhWinKart.LoginType,
                                    dhWinKart.Login,
                                    Crypto.RijndaelDecrypt(dhWinKart.Password, "WinKart"),
                                    dhWinKart.DatabaseName,
                                    data.IISP != DataAccessLayer.Hardware.IntelligentIOStateProcessing.None,
                                    dhWinKart.IsActiveIOApproved,
                                    lstIoApprovedlist,
                                    true,
                                    RegisterExtraLogs);

                                // Threads that are already running switch to the new WinKart
                                // instance immediately, instead of waiting to be recreated.
                                foreach (HardwareThread hardwareThread in HardwareThreads)
                                {
                                    if (hardwareThread.HardwareGroupId == hardwareGroup.HardwareGroupId)
                                        hardwareThread.UpdateWinKart(data.WinKart, data.IISP);
                                }

                                // IsActive covers only FirstIn_LastOut and OneWay.
                                // EachThereIsOwnIO sets its own flag instead. For example, with
                                // IISP None both flags stay false, so NewRecordsReady is false.
                                data.IsActive = data.IISP == DataAccessLayer.Hardware.IntelligentIOStateProcessing.FirstIn_LastOut ||
                                                data.IISP == DataAccessLayer.Hardware.IntelligentIOStateProcessing.OneWay;

                                if (data.IISP == DataAccessLayer.Hardware.IntelligentIOStateProcessing.EachThereIsOwnIO)
                                    data.IsIntelligentIOStateProcessingLevel1FirstActive = true;

                                // The tick stamp marks when this group's record fetching was last
                                // reset; CreateHardwareThread updates it the same way.
                                data.LastGetRecordTickCount = Environment.TickCount;
                                data.NewRecordsReady = data.IsActive || data.IsIntelligentIOStateProcessingLevel1FirstActive;
                            }
                            else
                            {
                                // Null WinKart and IISP None are pushed to the group's threads, so
                                // they stop writing to a previously configured WinKart.
                                data.WinKart = null;
                                data.IsActive = false;
                                data.IISP = DataAccessLayer.Hardware.IntelligentIOStateProcessing.None;
                                foreach (HardwareThread hardwareThread in HardwareThreads)
                                {
                                    if (hardwareThread.HardwareGroupId == hardwareGroup.HardwareGroupId)
                                        hardwareThread.UpdateWinKart(data.WinKart, data.IISP);
                                }
                            }
                        }

                        // Upsert keyed by group id, so repeated refreshes replace the entry rather
                        // than throwing on a duplicate key.
                        if (_hardwareGroupsWinkart.ContainsKey(hardwareGroup.HardwareGroupId))
                            _hardwareGroupsWinkart[hardwareGroup.HardwareGroupId] = data;
                        else
                            _hardwareGroupsWinkart.Add(hardwareGroup.HardwareGroupId, data);
                    }
                    // Set only after every group has been processed without an exception.
                    _firstWinKartLoad = true;
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                _logProvider.Log(string.Format("RefreshWinKart Error : \r\n {0}", message),
                    Facilities.Log.LogLevel.Error);
                // After any failure the dictionary is emptied. Threads created or regrouped
                // afterwards therefore get no WinKart until a later refresh succeeds.
                _hardwareGroupsWinkart.Clear();
            }
        }

        /// <summary>
        /// Copies every IOApprovedlist row into the WinKart library's type, mapping CardNumber to
        /// KardNumber. It returns an empty list when the table has no rows. Database errors
        /// propagate to the caller; RefreshWinKart catches them.
        /// </summary>
        private List<BRIRARIA.WinKart.IoApprovedlist> SetIoApprovedlist()
        {
            List<BRIRARIA.WinKart.IoApprovedlist> empty = new List<BRIRARIA.WinKart.IoApprovedlist>();
            using (BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.EOSDBEntities brirariaDbEntities = BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.EntityContextModel.CreateBrirariaServiceModel(this._appConnectionString))
            {
                List<BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.IOApprovedlist> list = brirariaDbEntities.IOApprovedlists.ToList<BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.IOApprovedlist>();
                foreach (BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.IOApprovedlist appprovedlist in list)
                {
                    BRIRARIA.WinKart.IoApprovedlist approvedlist = new BRIRARIA.WinKart.IoApprovedlist()
                    {
                        Id = appprovedlist.Id,
                        KardNumber = appprovedlist.CardNumber,
                        PerNo = appprovedlist.PerNo
                    };
                    empty.Add(approvedlist);
                }
            }
            return empty;
        }

        /// <summary>
        /// Checks the licence bitmask. Bit 0x01 enables the listed device types and bit 0x04
        /// enables the parking hand reader. For example, a licence value of 5 enables both, while 4
        /// enables only HandReaderParking. Any other type, Leopard included, is refused.
        /// </summary>
        private bool HasHardwarePermission(DataAccessLayer.Hardware.HardwareTypes hardwareType)
        {
            switch (hardwareType)
            {
                case DataAccessLayer.Hardware.HardwareTypes.SIRIT2000:
                case DataAccessLayer.Hardware.HardwareTypes.BioStation:
                case DataAccessLayer.Hardware.HardwareTypes.Face120:
                case DataAccessLayer.Hardware.HardwareTypes.BioLiteNet:
                case DataAccessLayer.Hardware.HardwareTypes.KintechT9:
                case DataAccessLayer.Hardware.HardwareTypes.ControllerVX8:
                case DataAccessLayer.Hardware.HardwareTypes.FingerTec:
                case DataAccessLayer.Hardware.HardwareTypes.ZK9500:
                case DataAccessLayer.Hardware.HardwareTypes.StShine:
                case DataAccessLayer.Hardware.HardwareTypes.Virdi:
                    return ((int)_applicationLock.HardwareType & 0x01) == 1;

                case DataAccessLayer.Hardware.HardwareTypes.HandReaderParking:
                    return ((int)_applicationLock.HardwareType & 0x04) == 0x04;

                default:
                    return false;
            }
        }

        /// <summary>
        /// A service id of "0" selects every hardware record bound to any multi-service setting (id
        /// &gt; 0). Otherwise only records with exactly that id match. The id is parsed inside the
        /// lambda on each call, so a non-numeric id throws when the condition is evaluated.
        /// </summary>
        private static Func<DataAccessLayer.Hardware.Hardware, bool> GetHardwareCondition()
        {
            if (CommonService.ServiceId.Equals("0"))
                return n => n.MultiServiceSettingId > 0;
            return n => n.MultiServiceSettingId == int.Parse(CommonService.ServiceId);
        }

        /// <summary>
        /// The lock serialises BSSDK connect callbacks. Because ConnetedProcMethod can sleep for
        /// about a minute per stage, a second device's connection waits the whole time.
        /// </summary>
        private int ConnectedProc(int handle, uint deviceID, int deviceType, int connectionType, int functionType, string ipAddress)
        {
            lock (_connectedProcBioDeviceLock)
            {
                return ConnetedProcMethod(handle, deviceID, deviceType, connectionType, functionType, ipAddress);
            }
        }

        private int ConnetedProcMethod(int handle, uint deviceID, int deviceType, int connectionType, int functionType, string ipAddress)
        {
            // Returning 0 while the service is stopping skips all device setup.
            if (!_continue)
                return 0;
            try
            {
                int repeatCounter = 0;
                // Polls in 5-second steps until the list holds a BioLiteNet or Face120 thread.
                // When the list exists, the counter stops the wait after 11 sleeps.
                while (HardwareThreads == null || !HardwareThreads.Any(n => n.HardwareType == DataAccessLayer.Hardware.HardwareTypes.BioLiteNet
                    || n.HardwareType == DataAccessLayer.Hardware.HardwareTypes.Face120) && ++repeatCounter < 12
                    && _continue)
                {
                    Thread.Sleep(5000);
                }

                repeatCounter = 0;
                HardwareThread hardwareThread = null;
                // Looks the thread up by device id, sleeping only when none is found. A found
                // thread whose Clock is still null is retried at once. There are at most 12
                // lookups.
                do
                {
                    hardwareThread = FindRelatedThreadByDeviceId(deviceID);
                    if (hardwareThread == null)
                        Thread.Sleep(5000);

                } while ((hardwareThread == null || hardwareThread.Clock == null) && ++repeatCounter < 12 && _continue);

                // Accepts the connection only for a thread whose BioDevice is in client mode,
                // currently disconnected and not yet ready. A Clock that is null or not a
                // BioDevice throws, and the catch below turns that into -315 as well.
                if (hardwareThread == null || !((BioDevice)hardwareThread.Clock).IsClientMode || !((BioDevice)hardwareThread.Clock).IsDisConnected ||
                         ((BioDevice)hardwareThread.Clock).IsReadyToWorkClientMode)
                    return -315;

                // The device is marked connected and ready before BS_StartRequest, so the thread
                // sees it as usable when the request begins.
                SetBioDeviceProperties(handle, deviceID, hardwareThread);
                int res = BSSDK.BS_StartRequest(handle, deviceType, SupremaClientModePort);
                // The pause happens inside the lock, so the next connect callback is also delayed
                // by it.
                Thread.Sleep(500);
                return res;
            }
            catch
            {
                return -315;
            }
        }

        private void SetBioDeviceProperties(int handle, uint deviceID, HardwareThread hardwareThread)
        {
            // The shared BioDevice field is overwritten with this thread's clock, so it always
            // refers to the most recently connected device.
            BioDevice = (BioDevice)hardwareThread.Clock;
            BioDevice.AutomaticDeleteRecords = false;
            BioDevice.Handle = handle;
            BioDevice.DeviceId = deviceID;
            BioDevice.IsClientMode = true;
            BioDevice.IsReadyToWorkClientMode = true;
            BioDevice.ConnectedClientMode = true;
            BioDevice.IsDisConnected = false;
        }

        /// <summary>
        /// First start phase. It returns false when there are no threads, true when all are already
        /// started, and otherwise calls Start on each unstarted thread. Only OutOfMemoryException
        /// is handled per thread, and it stops the remaining starts. Any other exception reaches
        /// the outer catch and returns false, leaving later threads unstarted. True means at least
        /// one thread started in this call.
        /// </summary>
        private bool StartHardwareThreads()
        {
            int nItems = 0;
            if (HardwareThreads == null || HardwareThreads.Count == 0)
                return false;

            try
            {
                if ((HardwareThreads.Count > 0) && (HardwareThreads.Where(i => i.Started).Count() == HardwareThreads.Count))
                    return true;

                bool exitLoop = false;
                var startingTHreads = HardwareThreads.Where(i => !i.Started);
                startingTHreads.ToList().ForEach(ht =>
                {
                    if (exitLoop)
                        return;
                    try
                    {
                        ht.Start();
                        nItems++;
                    }
                    catch (OutOfMemoryException ex)
                    {
                        var message = ex.Message;
                        _logProvider.Log(string.Format("StartHardwareThreads Error : \r\n {0}-{1}", ht.HardwareName, ex.Message),
                            Facilities.Log.LogLevel.Error);
                        exitLoop = true;
                    }
                });

                return nItems > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Second start phase: marks started threads as ReadyToStart. A Leopard thread becomes
        /// ready only when IsLeopardReady holds true. A VIRDI thread becomes ready only once
        /// VirdiReadyToGetRecord is set, and at most one VIRDI thread per call. Every other thread
        /// is readied at once. Non-Leopard threads count toward the true result even when a VIRDI
        /// thread was left waiting. Throws if HardwareThreads is null.
        /// </summary>
        private bool CompleteStartingHardwareThreads()
        {
            int nItems = 0, nextFaceOrStShineOrKintechOrLeopard = 0, index = 0;
            bool virdiReady = false;
            var readyTHreads = HardwareThreads.Where(i => i.Started && (!i.ReadyToStart));

            if (readyTHreads != null)
                nextFaceOrStShineOrKintechOrLeopard = readyTHreads.Count();
            index = 0;
            readyTHreads.ToList().ForEach(
                ht =>
                {
                    if (ht.HardwareType == DataAccessLayer.Hardware.HardwareTypes.Leopard)
                    {
                        if (ht.IsLeopardReady is { Value: true })
                        {
                            ht.ReadyToStart = true;
                            nItems++;
                        }
                    }
                    else
                    {
                        nItems++;
                        if (ht.ComInformation == "VIRDI" && ht.ReadyToStart == false)
                        {
                            if (VirdiReadyToGetRecord && !virdiReady)
                            {
                                virdiReady = true;
                                ht.ReadyToStart = true;
                            }
                        }

                        else ht.ReadyToStart = true;

                        // Pauses one second between consecutive non-Leopard threads but not after
                        // the last. With three such threads, index goes 1, 2, 3 against a count of
                        // 3, giving two sleeps.
                        if ((ht.ReadyToStart || ht.Clock is StShine || ht.Clock is Face || ht.Clock is ClockKintech || ht.Clock is Leopard) && ++index < nextFaceOrStShineOrKintechOrLeopard)
                            Thread.Sleep(1000);
                    }
                });
            return nItems > 0;
        }

        private bool StopingHardwareThreads()
        {
            // Returns false at once when no thread has been started.
            if (HardwareThreads.Count(i => i.Started) == 0)
                return false;

            var nItems = 0;

            // Clearing ReadyToStart is the only action here. Threads keep Started set, so
            // CompleteStartingHardwareThreads can ready them again without restarting.
            var threadsToStop = HardwareThreads.Where(i => i.Started && (i.ReadyToStart));
            foreach (var ht in threadsToStop)
            {
                ht.ReadyToStart = false;
                nItems++;

                // Pumps pending window messages between threads while the service is stopping
                // them.
                Application.DoEvents();
            }

            return nItems > 0;
        }

        /// <summary>
        /// بروز رسانی سخت افزارهای مد
        /// کاربر
        /// </summary>
        private bool RefreshHardwaresForClientModeDevice(Device clock, string serialNumber, bool isStShine = true)
        {
            // No client-mode device is added while delete mode is on.
            if (_isInDeleteMode)
            {
                return false;
            }

            // The licence's clock limit is checked before any database work; a full thread list,
            // or a null clock, adds nothing.
            if (_applicationLock.NumberOfClock <= HardwareThreads.Count || clock == null)
            {
                return false;
            }

            bool newHarwareFound = false;
            string dbConnection = string.Empty;

            // Special cards are loaded once and shared by every thread created in this call.
            List<DataAccessLayer.Hardware.Entity_Framework.SpecialCard> spicialCardList = new List<DataAccessLayer.Hardware.Entity_Framework.SpecialCard>();

            using (var entity = DataAccessLayer.Hardware.Entity_Framework.EntityContextModel.CreateBrirariaServiceModel(_appConnectionString))
            {
                spicialCardList = entity.SpecialCards.ToList();
            }

            using (var brirariaDb = new BRIRARIA.DataAccessLayer.Hardware.EOSDB(_appConnectionString))
            {
                var settingValue = brirariaDb.GetApplicationSettings();
                // Without a parking connection string, dbConnection stays empty and is passed as
                // such to CreateHardwareThread.
                if (settingValue != null && !string.IsNullOrEmpty(settingValue.ParkingDBConnString))
                {
                    dbConnection = Crypto.RijndaelDecrypt(settingValue.ParkingDBConnString, "ParkingDBConnString");
                }

                bool submitChanges = false;
                foreach (var hardwareGroup in brirariaDb.HardwareGroups)
                {
                    foreach (var hardware in hardwareGroup.Hardwares)
                    {
                        // Leaving here returns before SubmitChanges, so IP or schedule changes
                        // made earlier in this call are not saved.
                        if (!_continueClient)
                            return false;
                        // Matches active client-requester records whose stored serial equals the
                        // trimmed incoming serial. The stored value itself is not trimmed.
                        if (!hardware.IsActive || !hardware.IsClientRequester || hardware.HardwareSerialNumber != serialNumber.Trim())
                        {
                            continue;
                        }
                        bool isScheduled = false;

                        bool untilComplete = true;
                        DateTime untilTime = DateTime.Now;

                        // CanStartHardware may set submitChanges when a schedule fires, because it
                        // records the run time on the schedule row.
                        if (CanStartHardware(hardware, ref submitChanges, ref isScheduled, ref untilComplete, ref untilTime))
                        {
                            // A thread already exists for this hardware id. It is only moved to
                            // this group if needed, and no second thread is created.
                            if (CheckAndUpdateHardwareAlreadyStart(hardwareGroup, hardware))
                                continue;

                            if (!HasHardwarePermission(hardware.HardwareType))
                            {
                                _logProvider.Log($"RefreshHardwaresForClientModeDevice : the licence does not permit {hardware.HardwareName} ({hardware.HardwareType})",
                                    Facilities.Log.LogLevel.Warning);
                                continue;
                            }
                            // Rechecked inside the loop because threads added in this call count
                            // toward the clock limit.
                            if (_applicationLock.NumberOfClock <= HardwareThreads.Count)
                                return false;

                            var hardwareThread = CreateHardwareThread(dbConnection, hardwareGroup, hardware, isScheduled, untilComplete, ref untilTime, spicialCardList, HasPingControl, clock, isStShine);

                            if (hardwareThread != null)
                            {
                                // The IP reported by the connected device replaces the stored IP
                                // of the record's first connection when they differ. Both casts
                                // assume a TCP/IP connection.
                                string ipAddress = ((BrirariaClocks.TCPIPConnection)hardwareThread.Hardware.Connection).IP;
                                if (!((DataAccessLayer.Hardware.TCPIPConnection)hardware.Connections[0]).IPAddress.Trim().Equals(ipAddress))
                                {
                                    ((DataAccessLayer.Hardware.TCPIPConnection)hardware.Connections[0]).IPAddress = ipAddress;
                                    submitChanges = true;
                                }

                                // All threads share one lock for filling dumped records.
                                hardwareThread.FillDumpedRecordLock = _HardwareThreadFillRecordLock;
                                // Ensures the thread uses the device object that actually
                                // connected.
                                if (hardwareThread.Clock == null)
                                    hardwareThread.Clock = clock;

                                HardwareThreads.Add(hardwareThread);
                                newHarwareFound = true;
                            }
                        }
                    }
                }
                if (submitChanges)
                    brirariaDb.SubmitChanges();

                // Sends the hardware list only when a thread was added.
                if (newHarwareFound)
                    SendHardwareList(string.Empty, true);
            }
            return newHarwareFound;
        }

        /// <summary>
        /// Returns the IPv4 address of an up interface of the requested type that has a gateway.
        /// When several match, the last address found wins. It returns an empty string when none
        /// matches.
        /// </summary>
        private string GetLocalIPv4(NetworkInterfaceType _type)
        {
            string output = "";
            foreach (NetworkInterface item in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (item.NetworkInterfaceType == _type && item.OperationalStatus == OperationalStatus.Up)
                {
                    IPInterfaceProperties ip_properties = item.GetIPProperties();

                    if (ip_properties.GatewayAddresses.FirstOrDefault() != null)
                    {
                        foreach (UnicastIPAddressInformation ip in ip_properties.UnicastAddresses)
                        {
                            if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                output = ip.Address.ToString();
                            }
                        }
                    }
                }
            }
            return output;
        }

        private HardwareThread CreateHardwareThread(string parkingDbConnectionString, HardwareGroup hg, DataAccessLayer.Hardware.Hardware hd,
            bool isScheduled, bool untilComplete, ref DateTime untilTime, List<DataAccessLayer.Hardware.Entity_Framework.SpecialCard> spicialCardList,
            bool hasPingControl, Device clock = null, bool isStShine = true, DateType dateType = DateType.Menu)
        {
            BrirariaClocks.Hardware ahd = null;
            // A client-mode caller passes the already connected device, and the factory is used
            // only otherwise.
            if (clock == null)
            {
                ahd = HardwareFactory.CreateHardware(hd, null);
            }
            else ahd = clock;
            try
            {
                // Any error text left by the factory is logged. Failures while reading it are
                // ignored.
                var message = HardwareFactory.ErrorMessage;
                if (!string.IsNullOrEmpty(message))
                    _logProvider.Log(message + "\r\n", Facilities.Log.LogLevel.Error);
            }
            catch
            {
            }

            // Returning null tells RefreshHardwaresForClientModeDevice that nothing is added to
            // HardwareThreads.
            if (ahd == null)
                return null;
            // PC-check mode is set on a background task that is not awaited, so thread creation
            // does not wait for the device round trip.
            Task.Factory.StartNew(() => SetDevicePcCheckMode(ahd));
            var hardwareThread = new HardwareThread(hg, hd, ahd, _appConnectionString, isScheduled, untilComplete, untilTime,
                _applicationLock.HasThirdPartyOutput ? _container : null, spicialCardList, _applicationLock, dateType);
            // Because || binds tighter than ?:, the rule is as follows. A passed clock means
            // client mode. Otherwise Face120, BioStation or BioLiteNet take hd.IsClientRequester,
            // and every other type gets false. For example, BioStation with IsClientRequester
            // false and no clock gives false.
            hardwareThread.IsClientMode = (clock != null) ? true :
               hd.HardwareType.ToString().ToUpper().Equals("FACE120") || hd.HardwareType.ToString().ToUpper().Equals("BIOSTATION")
               || hd.HardwareType.ToString().ToUpper().Equals("BIOLITENET") ? hd.IsClientRequester : false;
            if (hd.HardwareType == DataAccessLayer.Hardware.HardwareTypes.Virdi) // its records come through the Virdi server; started once that runs (CompleteStartingHardwareThreads)
            {
                hardwareThread.IsClientMode = true;
                hardwareThread.ComInformation = "VIRDI";
            }
            if (ahd is BioDevice bioDevice) // a Suprema clock in client mode waits for the BSSDK server's connection (ConnectedProc)
                bioDevice.IsClientMode = bioDevice.IsDisConnected = hardwareThread.IsClientMode;
            hardwareThread.IsVirtual = hd.IsVirtual;
            hardwareThread.NotUseRangeDumping = hd.NotUseRangeDumping;
            hardwareThread.DeviceRepeatCheck = DeviceRepeatCheck;
            hardwareThread.DeviceRepeatCheckDuration = DeviceRepeatCheckDuration;
            hardwareThread.NavyWebServiceActivated = NavyWebServiceActivated;
            hardwareThread.NavyWebServiceDelayMinute = NavyWebServiceDelayMinute;
            hardwareThread.Ht_ClientWS = _hs_ClientWS;
            // Only the text "true" in any letter case enables this. The record-count setting is
            // parsed with int.Parse, so non-numeric text throws out of this method.
            hardwareThread.PrivalinOutputTryForUnstableConnection = PrivalinOutputTryForUnstableConnection.ToUpper().Equals("TRUE");
            hardwareThread.DeleteOldFirmwareStFace160RecordsMoreThan = int.Parse(DeleteOldFirmwareStFace160RecordsMoreThan);
            hardwareThread.OnHardwareStateChanged += OnHardwareStateChanged;
            hardwareThread.HasTodayPcCheckActivityPermission = _hasTodayPcCheckActivityPermission;
            hardwareThread.HasSoftwareIOCheckPermission = hd.SoftwareIOControl;
            // Person validation is enabled only when the record allows software IO control and
            // today's PC-check activity is permitted.
            hardwareThread.IsValidPersonMethodType = hardwareThread.HasSoftwareIOCheckPermission && hardwareThread.HasTodayPcCheckActivityPermission;
            WinKartData winKartData = null;
            // The group's WinKart settings come from the last RefreshWinKart, and the group's
            // record fetching is flagged ready, as in that method.
            if (_hardwareGroupsWinkart.ContainsKey(hg.HardwareGroupId))
                winKartData = _hardwareGroupsWinkart[hg.HardwareGroupId];
            if (winKartData != null)
            {
                hardwareThread.UpdateWinKart(winKartData.WinKart, winKartData.IISP);
                winKartData.LastGetRecordTickCount = Environment.TickCount;
                winKartData.NewRecordsReady = true;
            }
            // Parking settings are read only from the record's first ParkingSetting entry.
            if (hd.HardwareType == DataAccessLayer.Hardware.HardwareTypes.HandReaderParking)
                hardwareThread.UpdateParkingSettings(parkingDbConnectionString,
                    hd.ParkingSetting[0].UsePCCheck,
                    hd.ParkingSetting[0].IOState,
                    hd.ParkingSetting[0].EntranceType, hd.ParkingSetting[0].ExitType,
                    hd.ParkingSetting[0].PaymentRoleId);
            // ClockDns comes from the first connection. A missing or non-TCP/IP connection is
            // silently skipped.
            try
            {
                var ip = ((DataAccessLayer.Hardware.TCPIPConnection)hd.Connections[0]);
                hardwareThread.ClockDns = ip.DnsAddress;
            }
            catch { }

            return hardwareThread;
        }

        private bool SetDevicePcCheckMode(BrirariaClocks.Hardware ahd, bool needRefresh = false)
        {
            // The lock serialises these calls, so setup tasks started for several devices at once
            // talk to the devices one at a time.
            lock (_setPcCheckLock)
            {
                bool result = false;
                try
                {
                    if (ahd is Clock)
                    {
                        // Devices that are not Clock instances, or not in PC-check mode, are left
                        // untouched and give false.
                        if (!((Clock)ahd).InPcCheckMode) return false;
                        if (needRefresh)
                            LoadSettingItems();
                        Thread.Sleep(1000);
                        var clock = (Clock)ahd;
                        // The model string, after TrimAll with space, underscore and hyphen, is
                        // searched for "STPRO"; such models get the Locked check type before the
                        // state is set.
                        var normalizeModel = BRIRARIA.Utils.Common.TrimAll(((BrirariaClocks.Device)clock).GetModel(), new List<string> { " ", "_", "-" }, true);
                        if (normalizeModel.Contains("STPRO"))
                            clock.SetPCCheckType(PCCheckType.Locked);
                        // The state is switched on only when today's activity is permitted. A
                        // failed attempt is retried once after 500 ms.
                        result = clock.SetPCCheckState(_hasTodayPcCheckActivityPermission && ((Clock)ahd).InPcCheckMode);
                        if (!result)
                        {
                            Thread.Sleep(500);
                            result = clock.SetPCCheckState(_hasTodayPcCheckActivityPermission && ((Clock)ahd).InPcCheckMode);
                        }
                        // The logged on/off reflects only the permission flag, and the log level
                        // follows the result.
                        _logProvider.Log(@"Set device pccheck mode " + (_hasTodayPcCheckActivityPermission ? "on" : "off") +
                            (result ? " successfully" : " failed") + @" " + Environment.NewLine,
                            result ? Facilities.Log.LogLevel.Information : Facilities.Log.LogLevel.Error);
                        return result;
                    }
                }
                catch (Exception ex)
                {
                    _logProvider.Log(@"SetDevicePcCheckMode()-> error : " + ex.Message + Environment.NewLine, Facilities.Log.LogLevel.Error);
                }
                return false;
            }
        }

        /// <summary>
        /// Returns true when a thread already exists for this hardware id. If that thread belongs
        /// to another group, it is moved to this group along with this group's WinKart settings, or
        /// with none and IISP None when the group has no entry.
        /// </summary>
        private bool CheckAndUpdateHardwareAlreadyStart(HardwareGroup hg, DataAccessLayer.Hardware.Hardware hd)
        {
            bool alreadyStarted = false;
            foreach (HardwareThread thread in HardwareThreads)
            {
                if (thread.HardwareId == hd.HardwareId)
                {
                    if (thread.HardwareGroupId != hg.HardwareGroupId)
                    {
                        WinKartData winKart = null;
                        if (_hardwareGroupsWinkart.ContainsKey(hg.HardwareGroupId))
                            winKart = _hardwareGroupsWinkart[hg.HardwareGroupId];
                        if (winKart != null)
                            thread.UpdateHardwareGroup(hg.HardwareGroupId, hg.HardwareGroupName, winKart.WinKart,
                                winKart.IISP);
                        else
                            thread.UpdateHardwareGroup(hg.HardwareGroupId, hg.HardwareGroupName, null,
                                DataAccessLayer.Hardware.IntelligentIOStateProcessing.None);
                    }
                    alreadyStarted = true;
                    break;
                }
            }
            return alreadyStarted;
        }

        /// <summary>
        /// Unscheduled hardware can always start. For scheduled hardware, the first schedule whose
        /// MustRunIt is true wins. Its run time is stamped and a database save is requested. If no
        /// schedule runs, the result is false and only isScheduled has changed.
        /// </summary>
        private bool CanStartHardware(DataAccessLayer.Hardware.Hardware hd, ref bool mustSubmitChanges, ref bool isScheduled, ref bool untilComplete, ref DateTime untilTime)
        {
            bool result = false;
            if (hd.IsScheduled)
            {
                isScheduled = true;
                foreach (var hardwareReadSchedule in hd.ReadSchedules)
                {
                    var schedule = BRIRARIA.Utils.Hardware.HardwareReadSchedule.CreateHardwareReadSchedule(hardwareReadSchedule);
                    if (!schedule.MustRunIt())
                        continue;
                    untilComplete = schedule.UntilComplete;
                    if (!untilComplete)
                    {
                        // Duration is read as "HH?MM": characters 0–1 give hours and 3–4 give
                        // minutes.
                        if (schedule.ScheduleType == ScheduleType.DurationInterval)
                        {
                            // DurationInterval counts from now, cut to the minute. For example, at
                            // 09:17:42 with Duration "01:30", untilTime is 10:47:00 today.
                            int cHour = DateTime.Now.Hour;
                            int cMinute = DateTime.Now.Minute;
                            untilTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, cHour, cMinute, 0);
                            int hourDuaration = int.Parse(schedule.Duration.Substring(0, 2));
                            int minuteDuaration = int.Parse(schedule.Duration.Substring(3, 2));
                            untilTime = untilTime.AddHours(hourDuaration);
                            untilTime = untilTime.AddMinutes(minuteDuaration);
                        }
                        else
                        {
                            // Other schedule types count from today's StartTime. For example,
                            // StartTime "08:00" with Duration "02:15" gives 10:15 today.
                            int cHour = int.Parse(schedule.StartTime.Substring(0, 2));
                            int cMinute = int.Parse(schedule.StartTime.Substring(3, 2));
                            untilTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, cHour, cMinute, 0);
                            int hourDuaration = int.Parse(schedule.Duration.Substring(0, 2));
                            int minuteDuaration = int.Parse(schedule.Duration.Substring(3, 2));
                            untilTime = untilTime.AddHours(hourDuaration);
                            untilTime = untilTime.AddMinutes(minuteDuaration);
                        }
                    }
                    hardwareReadSchedule.LastRunDateTime = DateTime.Now;
                    mustSubmitChanges = true;
                    result = true;
                    break;
                }
            }
            else result = true;
            return result;
        }

        #endregion

        public void StartService()
        {
            // The connection string is loaded only if not already set, so a preset value is kept.
            if (string.IsNullOrEmpty(_appConnectionString))
                _appConnectionString = LoadAppConnectionString();
            _serviceUsers = new List<ServiceUser>();
            _serviceExportApplications = new List<ServiceExportApplication>();
            _jobs = new ThreadSafeJobManager<ServiceJob>();

            // HardwareThreads must exist before RefreshWinKart, which iterates it.
            HardwareThreads = new List<HardwareThread>();
            RefreshWinKart();
            LoadSettingItems();
            _listenerSocket = new AsynchronousSocket
            {
                IpAddress = string.Empty,
                Port = CommonService.ServicePort,
                SocketMode = AsynchronousSocketMode.Server,
                IsActive = CommonService.ServicePort > 0
            };
            // Handlers are attached before Start so no early message or error is missed.
            _listenerSocket.OnReceiveText += listenerSocket_OnReceiveText;
            _listenerSocket.OnDisconnected += listenerSocket_OnDisconnected;
            _listenerSocket.OnError += listenerSocket_OnError;
            BrirariaClocks.Logger.Enable = EnableLog;

            _hardwareWithoutPing = new List<int>();

            // With no positive service port, startup ends here. No worker thread or device
            // listener is started.
            if (!_listenerSocket.IsActive) return;
            _listenerSocket.Start();
            // _continue is set before the worker thread starts, since the worker and the connect
            // callbacks stop when it is false.
            _continue = true;

            _workerThread = new Thread(WorkerThreadMethod);
            _workerThread.Start();

            // Suprema client mode needs the worker running, because connect callbacks wait for
            // threads it creates.
            if (SupremaClientModeActivate)
                InitialClientModeBioDevicesEvents();

            //دستگاههای 
            //استنفیس سرور مد

            int repeatCounter = 0;

            // Starts a new StShine listener thread on each pass until it sets _continueClient,
            // waiting 5 seconds between tries. The pass count is bounded by
            // MaxRecordsOfEachPacket.
            while (ServerModeActivate_StShine && !_continueClient && ++repeatCounter < MaxRecordsOfEachPacket)
            {
                try
                {
                    _clientListenerThread = new Thread(WorkerStShineClientModeListenerThread);
                    _clientListenerThread.Start(this);
                    if (!_continueClient)
                        Thread.Sleep(5000);
                }
                catch (Exception ex)
                {
                    _logProvider.Log(string.Format("Start WorkerStShineClientModeListenerThread error On {0} - error : {1}\r\n",
                                  ServerModePort_StShine, ex.Message),
                                  Facilities.Log.LogLevel.Error);
                }
            }

            //Hysoon Listener
            if (HysoonActivate && _tcpListenerHysoon == null)
            {
                Thread.Sleep(5000);
                _tcpListenerHysoon = new TcpListener(IPAddress.Any, HysoonPort);
                // The listener accepts up to 255 pending connections. Accepting is asynchronous,
                // and AcceptRecordHysoon handles each socket.
                _tcpListenerHysoon.Start(255);
                Thread.Sleep(2000);
                _tcpListenerHysoon.BeginAcceptSocket(AcceptRecordHysoon, null);
            }

            //VIRDI Listener

            if (VirdiActivate)
                StartVirdiServer();

            // The clock-tools channel runs on its own thread and receives the service instance as
            // its start argument.
            if (ClockToolsConnectionActivate)
            {
                _listenerForClockToolsCommunicationThread = new Thread(WorkerForClockToolsCommunicationThread);
                _listenerForClockToolsCommunicationThread.Start(this);
            }


            //FaceServerModeListener 
            if (FaceZClientModeActivate && _tcpListenerStFace_120_160 == null)
            {
                // Listens over HTTP on every host name at the FaceZ port with anonymous access.
                // ListenerCallback receives the first request context.
                _tcpListenerStFace_120_160 = new HttpListener();
                _tcpListenerStFace_120_160.Prefixes.Add(string.Format("http://*:{0}/", FaceZClientMode_Port));
                _tcpListenerStFace_120_160.AuthenticationSchemes = AuthenticationSchemes.Anonymous;
                _tcpListenerStFace_120_160.Start();
                _tcpListenerStFace_120_160.BeginGetContext(ListenerCallback, _tcpListenerStFace_120_160);
                repeatCounter = 0;
                // _continueClient is set before the FaceZ creator threads start, so
                // RefreshHardwaresForClientModeDevice does not abort its scan.
                _continueClient = true;
                // Starts creator threads until one sets _continueClientModeFaceZ, with the same
                // bound and 5-second wait as the StShine loop.
                while (!_continueClientModeFaceZ && ++repeatCounter < MaxRecordsOfEachPacket)
                {
                    try
                    {
                        _clientModeFaceListenerThread = new Thread(WorkerClientModeClockCreatorThread);
                        _clientModeFaceListenerThread.Start(this);
                        if (!_continueClientModeFaceZ)
                            Thread.Sleep(5000);
                    }
                    catch (Exception ex)
                    {
                        _logProvider.Log(string.Format("Start WorkerClientListenerThread for StFaceZ error On {0} - error : {1}\r\n",
                            ServerModePort_StShine, ex.Message),
                            Facilities.Log.LogLevel.Error);
                    }
                }
            }

            if (Face122ClientModeActivate)
            {
                _continueFace122Client = true;
                _continueClient = true; // as for FaceZ: RefreshHardwaresForClientModeDevice goes on while it is set
                // Create the event.
                _stopEvent = new ManualResetEvent(false);

                // Queue the work.
                ThreadPool.QueueUserWorkItem(new WaitCallback(MonitoringThread), this);
            }
        }

        /// <summary>
        /// Starts the Suprema SDK in server mode. The steps run in order: initialise the SDK,
        /// register the three callbacks, switch to asynchronous operation, then start the server.
        /// The delegates are kept in fields so they stay referenced while native code can call
        /// them. It returns the server start result (0 on success), or -315 after any failure is
        /// logged.
        /// </summary>
        private int InitialClientModeBioDevicesEvents()
        {
            try
            {
                bool isSTFace = false;
                bool sdkMode = true;

                int port = SupremaClientModePort;        // 라이브러리가 연결을 기다릴 포트 번호를 설정합니다
                int iCount = MaxRecordsOfEachPacket;               // 서버 모드에서 연결을 허용할 장치 수를 설정합니다.
                Thread.Sleep(3000);

                // A non-zero result from BS_InitSDK means initialisation failed, and it is turned
                // into an exception so the catch below logs it.
                if (BSSDK.BS_InitSDK() != 0)
                {
                    _logProvider.Log(string.Format("Suprema device sdk initialization failed Error : \r\n"),
                                    Facilities.Log.LogLevel.Error);
                    throw new Exception();
                }
                fnCallbackConnected = ConnectedProc;
                BSSDK.BS_SetConnectedCallback(fnCallbackConnected, isSTFace, sdkMode);

                fnCallbackDisconnected = DisconnectedProc;
                BSSDK.BS_SetDisconnectedCallback(fnCallbackDisconnected, isSTFace);

                fnCallbackRequestStart = RequestStartProc;
                BSSDK.BS_SetRequestStartedCallback(fnCallbackRequestStart, isSTFace, sdkMode);

                BSSDK.BS_SetSynchronousOperation(false);

                int startingServerResult = BSSDK.BS_StartServerApp(port, iCount, "C:\\OpenSSL\\bin\\openssl.exe", "12345678", 100);
                // Any non-zero server start result is also routed to the catch.
                if (startingServerResult == 0)
                    _logProvider.Log(string.Format("Suprema device initialized successfully : \r\n"),
                                        Facilities.Log.LogLevel.Information);
                else
                    throw new Exception();
                return startingServerResult;
            }
            catch (Exception ex)
            {
                _logProvider.Log(string.Format("InitialClientModeBioDeviceEvents Error : \r\n {0}", ex.Message),
                                Facilities.Log.LogLevel.Error);
            }
            return -315;
        }

        /// <summary>
        /// Every start request is accepted by returning 0.
        /// </summary>
        private int RequestStartProc(int handle, uint deviceID, int deviceType, int connectionType, int functionType, string ipAddress)
        {
            return 0;
        }

        /// <summary>
        /// Unlike ConnectedProc, disconnect callbacks are not serialised by
        /// _connectedProcBioDeviceLock.
        /// </summary>
        private int DisconnectedProc(int handle, uint deviceID, int deviceType, int connectionType, int functionType, string ipAddress)
        {
            return DisconnectedProcMethod(handle, deviceID, deviceType, connectionType, functionType, ipAddress);
        }
    }
}
