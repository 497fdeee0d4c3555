using System;
using System.Collections.Generic;
using System.Linq;
using BRIRARIA.DataAccessLayer.Hardware;
using BRIRARIA.Hardware.WinService.Facilities.Log;
using BRIRARIA.Utils.Service;
using Crypto = Briraria.LockAdaptor.Common.Crypto;

namespace BRIRARIA.Hardware.WinService
{
    public partial class HardwareService
    {
        private bool VirdiReadyToGetRecord { get; set; }

        /// <summary>
        /// Makes a HardwareThread for each active polled hardware of this service that is due (its read
        /// schedule) and permitted (licence), starts the new ones, and drops the threads that stopped or
        /// whose hardware is no longer active; then sends the hardware list to the asking client, or to
        /// every monitor when the list changed on the service's own refresh.
        /// </summary>
        private void RefreshHardwares(string remoteEndPoint)
        {
            var added = false;
            var activeHardwareIds = new List<int>();
            var specialCards = new List<DataAccessLayer.Hardware.Entity_Framework.SpecialCard>();
            using (var entity = DataAccessLayer.Hardware.Entity_Framework.EntityContextModel.CreateBrirariaServiceModel(_appConnectionString))
            {
                specialCards = entity.SpecialCards.ToList();
            }

            using (var brirariaDb = new EOSDB(_appConnectionString))
            {
                var parkingDbConnection = string.Empty;
                var settings = brirariaDb.GetApplicationSettings();
                if (settings != null && !string.IsNullOrEmpty(settings.ParkingDBConnString))
                    parkingDbConnection = Crypto.RijndaelDecrypt(settings.ParkingDBConnString, "ParkingDBConnString");

                var submitChanges = false;
                var condition = GetHardwareCondition();
                foreach (var hardwareGroup in brirariaDb.HardwareGroups)
                {
                    foreach (var hardware in hardwareGroup.Hardwares.Where(condition))
                    {
                        // a Suprema clock in client mode gets its thread here (CreateHardwareThread), the BSSDK server its connection;
                        // the other client requesters get theirs when they connect
                        if (!hardware.IsActive || hardware.IsClientRequester && hardware.HardwareType != HardwareTypes.Face120 &&
                            hardware.HardwareType != HardwareTypes.BioStation && hardware.HardwareType != HardwareTypes.BioLiteNet)
                            continue;
                        activeHardwareIds.Add(hardware.HardwareId);

                        if (CheckAndUpdateHardwareAlreadyStart(hardwareGroup, hardware))
                            continue;

                        var isScheduled = false;
                        var untilComplete = true;
                        var untilTime = DateTime.Now;
                        if (!CanStartHardware(hardware, ref submitChanges, ref isScheduled, ref untilComplete, ref untilTime))
                            continue;

                        if (_applicationLock.NumberOfClock <= HardwareThreads.Count)
                        {
                            _logProvider.Log($"RefreshHardwares : the licence permits {_applicationLock.NumberOfClock} clocks", LogLevel.Warning);
                            continue;
                        }

                        var hardwareThread = CreateHardwareThread(parkingDbConnection, hardwareGroup, hardware, isScheduled, untilComplete,
                            ref untilTime, specialCards, HasPingControl, dateType: _DateType);
                        if (hardwareThread == null)
                            continue;

                        hardwareThread.FillDumpedRecordLock = _HardwareThreadFillRecordLock;
                        HardwareThreads.Add(hardwareThread);
                        added = true;
                    }
                }

                if (submitChanges)
                    brirariaDb.SubmitChanges();
            }

            var removed = HardwareThreads.Where(ht => !ht.IsClientMode &&
                    ((!ht.Started && ht.ReadyToStart) || !activeHardwareIds.Contains(ht.HardwareId)))
                .ToList();
            foreach (var hardwareThread in removed)
            {
                StopHardwareThread(hardwareThread.HardwareId).Wait();
                HardwareThreads.Remove(hardwareThread);
            }

            // the threads of clocks that connected in client mode (RefreshHardwaresForClientModeDevice) start here too
            if (added || HardwareThreads.Any(ht => !ht.Started))
            {
                // the state changes of a clock in a group made after the start read the group's WinKart data
                if (HardwareThreads.Any(ht => !_hardwareGroupsWinkart.ContainsKey(ht.HardwareGroupId)))
                    RefreshWinKart();
                StartHardwareThreads();
                CompleteStartingHardwareThreads();
            }

            if (!string.IsNullOrEmpty(remoteEndPoint))
                SendHardwareList(remoteEndPoint, false);
            else if (added || removed.Count > 0)
                SendHardwareList(string.Empty, true);
        }

        /// <summary>
        /// Stops the thread of the hardware a client disables and takes it off the list.
        /// </summary>
        private void DisableHardware(string remoteEndPoint, string data)
        {
            HardwareDataRecord hardwareDataRecord;
            if (!HardwareDataRecord.TryPars(data, out hardwareDataRecord))
                return;

            _waitForDisableHardware = true;
            try
            {
                var hardwareThread = HardwareThreads.FirstOrDefault(ht => ht.HardwareId == hardwareDataRecord.HardwareId);
                if (hardwareThread == null)
                    return;

                StopHardwareThread(hardwareThread.HardwareId).Wait();
                HardwareThreads.Remove(hardwareThread);
                SendHardwareList(remoteEndPoint, true);
            }
            finally
            {
                _waitForDisableHardware = false;
            }
        }

        /// <summary>
        /// Starts the Virdi terminal server: terminals that connect are matched to their threads by IP,
        /// and each real-time access log is handed to its thread.
        /// </summary>
        private void StartVirdiServer()
        {
            _ucsAPI = new UCSAPICOMLib.UCSAPI();
            _accessLogData = _ucsAPI.AccessLogData;
            _terminalOption = _ucsAPI.TerminalOption;
            _ucsAPI.EventTerminalConnected += ucsAPI_EventTerminalConnected;
            _ucsAPI.EventTerminalDisconnected += ucsAPI_EventTerminalDisconnected;
            _ucsAPI.EventGetTerminalTime += ucsAPI_EventGetTerminalTime;
            _ucsAPI.EventGetTerminalOption += ucsAPI_EventGetTerminalOption;
            _ucsAPI.EventGetFirmwareVersion += ucsAPI_EventGetFirmwareVersion;
            _ucsAPI.EventRealTimeAccessLog += terminalId =>
            {
                var device = _virdiDevices.FirstOrDefault(d => d.DeviceId == terminalId);
                var hardwareThread = FindVirdiThread(device?.DeviceIP);
                if (hardwareThread != null)
                    PrepareRecordForThreadVirdi(terminalId, hardwareThread);
            };
            _virdiEventAdded = true;
            ConnectVirdiDevices();
            VirdiReadyToGetRecord = _ucsAPI.ErrorCode == 0;
        }

        private void DisposeVirdiServer()
        {
            VirdiReadyToGetRecord = false;
            _ucsAPI.ServerStop();
            _ucsAPI = null;
            _virdiEventAdded = false;
        }
    }
}
