/*
 * Turns attendance events from clock devices into ClockRecord or FaceIdRecord entries and adds
 * them to the CrecClientModeFace list of the matching HardwareThread. There are three input paths.
 * A blocking TCP loop on the loopback address reads NUL-terminated ASCII text made of a user id
 * and a timestamp joined by '&'. Virdi SDK event handlers keep _virdiDevices current with status,
 * IP, firmware and time, and build records from the shared _accessLogData. An HttpListener
 * callback answers /iclock requests from face devices and re-arms itself for the next request.
 * Thread lookups match on trimmed IP, hardware id or hardware code under a lock, and most entry
 * points stop taking work once _continue is false.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BRIRARIA.DataAccessLayer.Hardware;
using BRIRARIA.Hardware.WinService.Facilities.Log;
using BRIRARIA.Utils;
using ClockRecord = BrirariaClocks.ClockRecord;
using FaceIdRecord = BrirariaClocks.FaceIdRecord;
using IOType = BrirariaClocks.IOType;
using RecordType = BrirariaClocks.RecordType;
using TCPIPConnection = BrirariaClocks.TCPIPConnection;
using BRIRARIA.DataAccessLayer.Hardware.Entity_Framework;

namespace BRIRARIA.Hardware.WinService
{
    public partial class HardwareService
    {
        #region **** StartForFaceDetectionServer ****
        /// <summary>
        /// Blocks the calling thread and serves one connection at a time until _continue is false
        /// or binding fails. Each connection supplies at most one record.
        /// </summary>
        public void StartForFaceDetectionServer()
        {
            // The same fixed string is used to bind the listener and as the key passed to
            // FindRelatedThread. Only a hardware thread whose connection IP trims to this value
            // can receive these records.
            var ipAddress = "127.0.0.1";
            if (string.IsNullOrEmpty(ipAddress))
            {
                _logProvider.Log("StartServer for ClockTools communication Error : \r\n",
                    LogLevel.Error);
                return;
            }
            // Blocking makes Accept and Receive wait. NoDelay sends the short OK reply without
            // Nagle buffering.
            var soc = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
            {
                Blocking = true,
                NoDelay = true
            };
            Socket receiveSocket = null;
            try
            {
                // The first bind attempt uses the fixed address. On failure the socket is closed
                // and set to null, which tells the code below to try the fallback.
                try
                {
                    var iep = new IPEndPoint(IPAddress.Parse(ipAddress), ClockToolsConnectionPort);
                    soc.Bind(iep);
                }
                catch (Exception)
                {
                    soc.Close();
                    soc = null;
                }
                if (soc == null)
                {
                    // The fallback resolves the host's own addresses and tries each loopback one
                    // in turn, using a fresh socket per try. The first successful bind breaks out
                    // of the loop.
                    var host = Dns.GetHostEntry(Dns.GetHostName());
                    var remoteAddress = host.AddressList;
                    foreach (var aNetIp in remoteAddress.Where(IPAddress.IsLoopback).Select(hostAddress => new IPEndPoint(hostAddress, ClockToolsConnectionPort)))
                    {
                        soc = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
                        {
                            Blocking = true,
                            NoDelay = true
                        };
                        try
                        {
                            soc.Bind(aNetIp);
                            break;
                        }
                        catch (Exception)
                        {
                            soc.Close();
                            soc = null;
                        }
                    }
                }
                // When no address could be bound, the thrown SocketException lands in the outer
                // catch, is logged, and the method returns.
                if (soc == null)
                {
                    throw new SocketException();
                }
                soc.Listen(MaxRecordsOfEachPacket);
                // _continue is checked only between connections. Because Accept blocks, a stop
                // request takes effect only after the next accepted connection has been handled.
                while (_continue)
                {
                    receiveSocket = soc.Accept();
                    try
                    {
                    // command starts as null. C# treats null as empty in string concatenation, so
                    // the first chunk simply becomes the command text.
                    string command = null;
                    byte[] bytes;
                    HardwareThread findedThread = null;
                    // Reads 1024-byte chunks until the peer closes the connection (0 bytes) or the
                    // accumulated text contains a NUL character. A message split across several
                    // packets, such as "12" then "34&…\0", is therefore joined before it is
                    // parsed.
                    while (true)
                    {
                        bytes = new byte[1024];
                        var byteCount = receiveSocket.Receive(bytes);
                        if (byteCount == 0) break;
                        command += Encoding.ASCII.GetString(bytes, 0, byteCount);
                        if (command.IndexOf("\0") <= -1) continue;
                        findedThread = FindRelatedThread(ipAddress);
                        // The OK reply is sent only when a started thread matches. Otherwise the
                        // client receives no reply, and no record is queued further down either.
                        if (findedThread != null && findedThread.Started)
                        {
                            var reply = Encoding.ASCII.GetBytes(OkStr);
                            receiveSocket.Send(reply);
                        }
                        break;
                    }
                    // Waits half a second before parsing. Because the loop is single-threaded,
                    // this also delays the next Accept.
                    Thread.Sleep(500);
                    if (!string.IsNullOrEmpty(command) && command.Length > 0)
                    {
                        // Exactly two parts are required. "1234&stamp" gives user id 1234 and the
                        // stamp, while "1234&a&b" gives three parts and is dropped without a log
                        // entry. Failures in long.Parse or Convert.ToDateTime are caught and
                        // logged below, together with the thread's IP.
                        var records = command.Split('&');
                        if (records.Length == 2)
                        {
                            if (findedThread != null && findedThread.Started)
                            {
                                try
                                {
                                    PrepareRecordForThreadFaceDetection(long.Parse(records[0]), Convert.ToDateTime(records[1]),
                                        findedThread);
                                }
                                catch (Exception exc)
                                {
                                    _logProvider.Log(
                                        string.Format("StartServer Error : \r\n {0} \t {1}",
                                            ((TCPIPConnection) findedThread.Hardware.Connection).IP.Trim(), exc.Message),
                                        LogLevel.Error);
                                }
                            }
                            else
                                _logProvider.Log(
                                    string.Format("StartServer Error in Thread with IP : \r\n {0} ",
                                        ipAddress), LogLevel.Error);
                        }
                    }
                    // Shuts down both directions before the finally block closes the socket.
                    // receiveSocket keeps pointing at the last accepted socket, so the outer
                    // finally closes it again as well.
                    receiveSocket.Shutdown(SocketShutdown.Both);
                    }
                    catch (Exception exc)
                    {
                        _logProvider.Log(string.Format("StartServer Error : \r\n {0}", exc.Message), LogLevel.Error);
                    }
                    finally
                    {
                        receiveSocket.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                _logProvider.Log(string.Format("StartServer Error : \r\n {0}", exc.Message), LogLevel.Error);
            }
            finally
            {
                soc?.Close();
                receiveSocket?.Close();
            }
        }
        #endregion

        /// <summary>
        /// Returns null for an empty list, otherwise the first thread whose connection IP, once
        /// trimmed, equals the argument exactly and case-sensitively; the argument itself is not
        /// trimmed. The cast requires every thread's Connection to be a TCPIPConnection, otherwise
        /// an InvalidCastException is thrown.
        /// </summary>
        HardwareThread FindRelatedThread(string myClockIp)
        {
            lock (_findThreadLock)
            {
                if (HardwareThreads?.Count == 0) return null;
                var finded = HardwareThreads.Where(ht => ((TCPIPConnection)ht.Hardware.Connection).IP.Trim().Equals(myClockIp)).FirstOrDefault();
                return finded;
            }
        }

        /// <summary>
        /// Same locking and empty-list rule as FindRelatedThread, matching on HardwareId instead of
        /// IP.
        /// </summary>
        HardwareThread FindRelatedThreadByHardwareId(int hardwareId)
        {
            lock (_findThreadLock)
            {
                if (HardwareThreads?.Count == 0) return null;
                return HardwareThreads.FirstOrDefault(ht => ht.HardwareId == hardwareId);
            }
        }

        /// <summary>
        /// The uint device id is cast to int before it is compared with HardwareCode. In an
        /// unchecked context, values above int.MaxValue wrap to negative numbers, so 4294967295
        /// compares as -1.
        /// </summary>
        HardwareThread FindRelatedThreadByDeviceId(uint myDeviceId)
        {
            lock (_findThreadLock)
            {
                if (HardwareThreads?.Count == 0) return null;
                return
                    HardwareThreads.Where(
                            ht =>
                                ht.HardwareCode == (int) myDeviceId)
                        .FirstOrDefault();
            }
        }

        /// <summary>
        /// Stores the reported firmware on the first device with this TerminalID and ignores
        /// unknown terminals. It answers the GetFirmwareVersionFromTerminal request issued when a
        /// new terminal connects.
        /// </summary>
        private void ucsAPI_EventGetFirmwareVersion(int ClientID, int TerminalID, string Version)
        {
            if (_virdiDevices.Count > 0 && _virdiDevices.Any(q => q.DeviceId == TerminalID))
                _virdiDevices.FirstOrDefault(q => q.DeviceId == TerminalID).FirmwareVersion = Version;
        }
        private void ucsAPI_EventMessage(int ClientID, int TerminalID) { }
        private void ucsAPI_EventVerifyFinger1toN(int TerminalID, int AuthMode, int InputIDLength, int SecurityLevel, int AntipassbackLevel, object FingerData) { }
        HardwareThread FindVirdiThread(string deviceIP)
        {
            if (!_continue) return null;
            lock (_findVirdiThreadLock)
            {
                if (HardwareThreads.Count == 0 || string.IsNullOrEmpty(deviceIP))
                {
                    _logProvider.Log("FindVirdiThread _hardwareThreads.Count == 0 \n", LogLevel.Error);
                    return null;
                }
                var reversedIp = GetIPFromReveseFormat(deviceIP.Trim());
                var findedThread =
                    HardwareThreads.Where(
                            ht => ((TCPIPConnection)ht.Hardware.Connection).IP.Trim().Equals(deviceIP.Trim())).FirstOrDefault();
                if (findedThread == null)
                    findedThread =
                        HardwareThreads.Where(
                                ht => ((TCPIPConnection)ht.Hardware.Connection).IP.Trim().Equals(reversedIp)).FirstOrDefault();
                if (findedThread != null)
                {
                    return findedThread;
                }
                return null;
            }
        }

        private void ucsAPI_EventGetTerminalOption(int ClientID, int TerminalID)
        {
            if (!string.IsNullOrEmpty(_terminalOption.TerminalIP) && !_terminalOption.TerminalIP.Equals("0.0.0.0"))
            {
                var findedDevice = _virdiDevices.FirstOrDefault(q => q.DeviceId == TerminalID);
                if (findedDevice != null)
                {
                    findedDevice.DeviceIP = _terminalOption.TerminalIP;
                }
                _logProvider.Log("EventGetTerminalOption: " +
                                 $"Found device = {findedDevice != null} \r\n TerminalID Is {TerminalID}  \r\n " +
                                 "TerminalIP Is " + _terminalOption.TerminalIP + " \r\n FirmwareVersion Is " + findedDevice?.FirmwareVersion + " \r\n " +
                                 $"Total VirdiDevices Count = {_virdiDevices.Count} \r\n ", LogLevel.Information);
            }
        }

        /// <summary>
        /// Builds a record from the shared _ucsAPI.ErrorCode and _accessLogData, so it must run
        /// while those still hold the current access event. The lock serializes concurrent calls.
        /// Errors are logged and not rethrown.
        /// </summary>
        private void PrepareRecordForThreadVirdi(int TerminalID, HardwareThread hardwareThread)
        {
            if (!_continue) return;

            lock (_prepareRecordForThreadVirdi)
            {
                try
                {
                    bool succeed = false;
                    // The raw text joins the fields with commas in a fixed order: terminal, error
                    // code, user, time, auth mode, auth type, authorized flag, result and RFID.
                    var rawData =
                        $"{TerminalID},{_ucsAPI.ErrorCode},{_accessLogData.UserID},"
                            + $"{_accessLogData.DateTime},{_accessLogData.AuthMode},{_accessLogData.AuthType},"
                            + $"{_accessLogData.IsAuthorized},{_accessLogData.AuthResult},{_accessLogData.RFID}";

                    var crec = GetVirdiClockRecord(rawData);

                    // When the database already holds a punch for this hardware and user in the
                    // same minute, the record is written to file with the flag true and is not
                    // queued. Otherwise it is written with false and queued only if that write
                    // succeeded. For example, a punch at 08:15:50 counts as a repeat of a stored
                    // 08:15:10.
                    if (ExistRecordInDB(hardwareThread.HardwareId, Convert.ToDateTime(_accessLogData.DateTime), _accessLogData.UserID))
                    {
                        succeed = hardwareThread.SaveRecordToFileClientMode(crec, true);
                        return;
                    }
                    succeed = hardwareThread.SaveRecordToFileClientMode(crec, false);
                    if (succeed)
                    {
                        hardwareThread.CrecClientModeFace.Add(crec);
                    }
                }
                catch (Exception exc)
                {
                    _logProvider.Log("PrepareRecordForThreadVirdi error : " + exc.Message + "\n", LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// Takes every field except RawData from _accessLogData, not from the rawData string. An
        /// AuthMode of QuasiLeave sets leave and RecType1 "01", MissionCard sets mission and "02",
        /// and any other mode gives "00". RecType2 is "00" because IOType is Virtual. AbsenceType
        /// is OnLeave in every case.
        /// </summary>
        private ClockRecord GetVirdiClockRecord(string rawData)
        {
            var crec = new ClockRecord
            {
                ID = _accessLogData.UserID,
                DateTime = Convert.ToDateTime(_accessLogData.DateTime),
                RawData = rawData,
                IOType = IOType.Virtual,
                IsMission = (_accessLogData.AuthMode == (int)VirdiAccessModes.MissionCard),
                IsLeaveOfAbsence = (_accessLogData.AuthMode == (int)VirdiAccessModes.QuasiLeave),
                AbsenceType = (byte)RecordType.OnLeave,
                Sequence = 'A',
                RecType1 = GetRecType1((_accessLogData.AuthMode == (int)VirdiAccessModes.QuasiLeave),
                    (_accessLogData.AuthMode == (int)VirdiAccessModes.MissionCard)),
                RecType2 = GetRecType2(IOType.Virtual)
            };
            return crec;
        }

        /// <summary>
        /// Marks the record as camera-sourced and queues it directly, with no database repeat check
        /// or file write, unlike the Virdi path. RawData repeats HardwareId and carries the
        /// thread's DateTime rather than recordDatetime.
        /// </summary>
        private void PrepareRecordForThreadFaceDetection(long userId, DateTime recordDatetime, HardwareThread hardwareThread)
        {
            var rawData = $"{userId},{hardwareThread.HardwareCode},{hardwareThread.HardwareId},{hardwareThread.HardwareId},"
                          + $"{hardwareThread.DateTime}";
            var crec = new FaceIdRecord
            {
                ID = userId,
                DateTime = recordDatetime,
                RawData = rawData,
                IOType = IOType.Virtual,
                IsMission = false,
                IsLeaveOfAbsence = false,
                AbsenceType = (byte)RecordType.OnLeave,
                Sequence = 'A',
                RecType1 = GetRecType1(false, false),
                RecType2 = GetRecType2(IOType.Virtual),
                Card = false,
                FingerPrint = false,
                Camera = true
            };
            hardwareThread.CrecClientModeFace.Add(crec);
        }

        /// <summary>
        /// Exit maps to "02", Enter to "03", and Virtual or any other value to "00".
        /// </summary>
        private string GetRecType2(IOType iOType)
        {
            if (iOType == IOType.Exit) return "02";
            return iOType == IOType.Enter ? "03" : "00";
        }

        /// <summary>
        /// Leave takes precedence over mission, so passing both as true yields "01". Passing
        /// neither yields "00".
        /// </summary>
        private string GetRecType1(bool isLeaveOfAbsence, bool isMission)
        {
            if (isLeaveOfAbsence)
                return "01";
            return isMission ? "02" : "00";
        }

        /// <summary>
        /// Opens a fresh context per call and disposes it afterwards. Dates are compared field by
        /// field down to the minute, so seconds are ignored.
        /// </summary>
        private bool ExistRecordInDB(int hardwareId, DateTime currentDateTime, long recordId)
        {
            using (var _context = EntityContextModel.CreateBrirariaServiceModel(_appConnectionString))
            {
                var clockRecord = _context.ClockRecord.Where(rec => rec.HardwareId == hardwareId &&
                          rec.RecordDateTime.Year == currentDateTime.Year && rec.RecordDateTime.Month == currentDateTime.Month
                            && rec.RecordDateTime.Day == currentDateTime.Day && rec.RecordDateTime.Hour == currentDateTime.Hour
                              && rec.RecordDateTime.Minute == currentDateTime.Minute && rec.RecordId == recordId).FirstOrDefault();
                return clockRecord != null;
            }
        }

        /// <summary>
        /// A serviceId of "1" or less looks up the name "WinService", while "3" looks up
        /// "WinService3". int.Parse throws on non-numeric input. If no active row has that name,
        /// the first active row is used. With no active rows at all, the method returns port 0 and
        /// an empty name.
        /// </summary>
        private int GetServiceInfo(EOSDB brirariaDb, string serviceId, out string serviceName)
        {
            var myServiceId = string.Empty;
            if (int.Parse(serviceId) > 1)
                myServiceId = serviceId;
            serviceName = string.Empty;
            var multiServiceSettings = brirariaDb.MultiServiceSettings.Where(rec => rec.ServiceName.Equals($"WinService{myServiceId}") && rec.IsActive == true).FirstOrDefault();
            if (multiServiceSettings == null)
            {
                multiServiceSettings =
                    brirariaDb.MultiServiceSettings.Where(rec => rec.IsActive == true).FirstOrDefault();
            }
            serviceName = multiServiceSettings?.ServiceName ?? string.Empty;
            return multiServiceSettings?.Port ?? 0;
        }

        /// <summary>
        /// Ignores non-positive IDs, registers unknown terminals, records the time of the request,
        /// and replies with the service machine's local clock. The year fits in a short and the
        /// other parts fit in a byte.
        /// </summary>
        private void ucsAPI_EventGetTerminalTime(int TerminalID)
        {
            if (TerminalID <= 0) return;
            if (_virdiDevices.Count > 0 && _virdiDevices.Any(q => q.DeviceId == TerminalID))
                _virdiDevices.FirstOrDefault(q => q.DeviceId == TerminalID).CurrentDateTime = DateTime.Now;
            else
                _virdiDevices.Add(new VirdiDevice() { DeviceId = TerminalID, CurrentDateTime = DateTime.Now });

            _ucsAPI.SetTerminalTime((short)DateTime.Now.Year, (byte)DateTime.Now.Month, (byte)DateTime.Now.Day, (byte)DateTime.Now.Hour,
                (byte)DateTime.Now.Minute, (byte)DateTime.Now.Second);
        }

        /// <summary>
        /// Marks a known terminal as disconnected, or adds an unknown one already in that state.
        /// Events are ignored once the service is stopping.
        /// </summary>
        private void ucsAPI_EventTerminalDisconnected(int TerminalID)
        {
            if (TerminalID <= 0 || !_continue) return;

            if (_virdiDevices.Count > 0 && _virdiDevices.Any(q => q.DeviceId == TerminalID))
            {
                _virdiDevices.FirstOrDefault(q => q.DeviceId == TerminalID).StatusId = (int)VirdiDeviceStatusIds.Disconnected;
            }
            else
                _virdiDevices.Add(new VirdiDevice() { DeviceId = TerminalID, StatusId = (int)VirdiDeviceStatusIds.Disconnected });
        }
        /// <summary>
        /// A known terminal only has its status updated. A new one triggers option and firmware
        /// requests, whose answers arrive through the handlers above. It is then added with the
        /// part-reversed IP, while the log entry shows the IP as received.
        /// </summary>
        private void ucsAPI_EventTerminalConnected(int TerminalID, string TerminalIP)
        {
            if (TerminalID <= 0 || !_continue) return;

            if (_virdiDevices.Count > 0 && _virdiDevices.Any(q => q.DeviceId == TerminalID))
            {
                _virdiDevices.FirstOrDefault(q => q.DeviceId == TerminalID).StatusId = (int)VirdiDeviceStatusIds.Connected;
            }
            else
            {
                var reversedIp = GetIPFromReveseFormat(TerminalIP);
                _terminalOption.GetOptionFromTerminal(0, TerminalID);
                _ucsAPI.GetFirmwareVersionFromTerminal(0, TerminalID);
                _virdiDevices.Add(new VirdiDevice()
                {
                    DeviceId = TerminalID,
                    StatusId = (int)VirdiDeviceStatusIds.Connected,
                    DeviceIP = reversedIp
                });

                _logProvider.Log("Primary Information: " +
                       $"TerminalID Is {TerminalID}  --> " +
                       "TerminalIP OR Reversed TerminalIP IS " + TerminalIP + " --> " +
                       $"Total VirdiDevices Count = {_virdiDevices.Count} \r\n ",
                    LogLevel.Information);
            }
        }

        string GetIPFromReveseFormat(string TerminalIP)
        {
            var split = TerminalIP.Split('.');
            var deviceIP = split[3] + "." + split[2] + "." + split[1] + "." + split[0];
            return deviceIP;
        }

        /// <summary>
        /// Stores the raw TerminalStatus in the same StatusId field that the connect and disconnect
        /// handlers fill with enum values.
        /// </summary>
        private void ucsAPI_EventTerminalStatus(int ClientID, int TerminalID, int TerminalStatus, int DoorStatus, int CoverStatus)
        {
            if (_virdiDevices.Count > 0 && _virdiDevices.Any(q => q.DeviceId == TerminalID))
                _virdiDevices.FirstOrDefault(q => q.DeviceId == TerminalID).StatusId = TerminalStatus;
            else
                _virdiDevices.Add(new VirdiDevice() { DeviceId = TerminalID, StatusId = TerminalStatus });
        }

        /// <summary>
        /// Runs for each HttpListener request. When the listener is gone or stopped, or the service
        /// is stopping, it logs and returns without re-arming, which ends the chain of callbacks.
        /// </summary>
        private void ListenerCallback(IAsyncResult result)
        {
            if (_tcpListenerStFace_120_160 == null || !_tcpListenerStFace_120_160.IsListening || !_continue)
            {
                _logProvider.Log(
                    string.Format("ListenerCallback Error : \r\n " +
                                      "_tcpListenerStFace_120_160 is null {0} , " +
                                      "_tcpListenerStFace_120_160.IsListening : {1} \t _continue : {2}",
                        _tcpListenerStFace_120_160 == null, _tcpListenerStFace_120_160?.IsListening, _continue),
                    LogLevel.Information);
                return;
            }

            HttpListenerContext context = null;
            try
            {
                context = _tcpListenerStFace_120_160.EndGetContext(result);
                // Begins waiting for the next request before this one is processed, so the
                // listener keeps accepting while this request is handled.
                _tcpListenerStFace_120_160.BeginGetContext(ListenerCallback, _tcpListenerStFace_120_160);

                // Holds this worker thread for one second on every request.
                Thread.Sleep(1000);

                // the status goes with the headers, which the first write of the body sends
                context.Response.StatusCode = 200;
                context.Response.StatusDescription = OkStr;

                // Only GET goes to ProcessGet. Every other method, not just POST, goes to
                // ProcessPost.
                if (context.Request.HttpMethod.ToLower() == "get") ProcessGet(context);
                else ProcessPost(context);

                context.Response.Close();
            }
            catch (Exception exc)
            {
                try
                {
                    if (_logProvider != null && context != null)
                        _logProvider.Log(
                            string.Format("ListenerCallback Error : \r\n {0} \t {1}", context?.Request?.RemoteEndPoint?.Address?.ToString().Trim(),
                                exc.Message),
                            LogLevel.Error);
                }
                catch
                {
                }
                try
                {
                    // When EndGetContext itself failed, context is still null and the re-arm above
                    // never ran, so the chain is restarted here. Once a context exists, the re-arm
                    // has already happened.
                    if (context == null && _continue && _tcpListenerStFace_120_160 != null && _tcpListenerStFace_120_160.IsListening)
                        _tcpListenerStFace_120_160.BeginGetContext(ListenerCallback, _tcpListenerStFace_120_160);
                    context?.Response.Close();
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Registers the caller's address once under the list lock. A repeated IP is ignored, so
        /// the first serial seen for an IP is kept. For an IPv4 address, Split(':') returns the
        /// whole address as its only part.
        /// </summary>
        private void AddDeviceToList(HttpListenerContext context, string deviceSerial)
        {
            lock (_clientModeDeviceListLock)
            {
                var deviceIP = string.Empty;
                var requestUri = context.Request.RemoteEndPoint.Address.ToString().Split(':');
                if (requestUri.Length != 0)
                {
                    deviceIP = requestUri[0].Trim();
                    if (!ClientModeDeviceIPList.Any(item => item.IP.Trim().Equals(deviceIP.Trim())))
                    {
                        ClientModeDeviceIPList.Add(new StFaceZClientModeItems() { IP = deviceIP.Trim(), DeviceSerial = deviceSerial.Trim() });
                        _logProvider.Log(string.Format("AddDeviceToList : \r\n DeviceIP : {0} \t DeviceSerial : {1}",
                            deviceIP, deviceSerial.Trim()), LogLevel.Information);
                    }
                }
            }
        }

        /// <summary>
        /// The lock serializes these lookups, and each call opens and disposes its own EOSDB.
        /// </summary>
        private int GetHardwarePortBySerial(string deviceSerial)
        {
            lock (_getFace160PortLock)
            {
                using (EOSDB brirariaDb = new EOSDB(_appConnectionString))
                {
                    var port = brirariaDb.GetHardwarePortBySerial(deviceSerial);
                    return port;
                }
            }
        }
        /// <summary>
        /// Matches the query-string key against the enum name without regard to case, so "?sn=123"
        /// with SN yields "123". No match, more than one match, or a key-less item (which makes
        /// p.Value null) throws inside the try, and the method then returns an empty string.
        /// </summary>
        private string GetContextItem(HttpListenerContext context, Face160_120_Keys key)
        {
            var value = string.Empty;
            var indx = -1;
            try
            {
                indx = context.Request.QueryString.AllKeys
                    .Select((name, index) => new { Index = index, Value = name })
                    .Where(p => p.Value.ToLower().Equals(key.ToString().ToLower()))
                    .Select(p => p.Index)
                    .Single();
            }
            catch
            {
            }
            if (indx >= 0)
                value = context.Request.QueryString[indx];
            return value;
        }

        /// <summary>
        /// The lock serializes GET handling. The output stream is closed in finally whichever
        /// branch runs, before ListenerCallback closes the response.
        /// </summary>
        private void ProcessGet(HttpListenerContext context)
        {
            if (!_continue) return;
            var serial = string.Empty;
            lock (_face120_160_GetSocketLock)
            {
                try
                {
                    var path = context.Request.Url.AbsolutePath;
                    // Data paths are matched without regard to case. They receive an option text
                    // whose Stamp and OpStamp are the whole seconds from the epoch string to local
                    // now.
                    if (path.ToLower().Equals("/iclock/cdata") ||
                        path.ToLower().Equals("/iclock/fdata"))
                    {
                        try
                        {
                            // The serial is taken from the SN query item and reduced by
                            // Common.GetNumericChars.
                            serial = Common.GetNumericChars(GetContextItem(context, Face160_120_Keys.SN)).ToString().Trim();

                            _deviceText = $"GET OPTION FROM: {serial} Stamp={(long)(DateTime.Now - DateTime.Parse("1970/01/01")).TotalSeconds} "
                               + $"OpStamp={(long)(DateTime.Now - DateTime.Parse("1970/01/01")).TotalSeconds} "
                               + "ErrorDelay=60 Delay=30 TransTimes=00:00;14:05 TransInterval=1 TransFlag = 1111000000 Realtime = 1 Encrypt = 0";

                            // The reply is sent before the device is registered, so a failure
                            // while registering is logged after the device already has its answer.
                            SendOk(ref context, _deviceText);
                            AddDeviceToList(context, serial);
                        }
                        catch (Exception exc)
                        {
                            _logProvider.Log(string.Format("ProcessGet Error : \r\n {0} \t {1}", serial, exc.Message), LogLevel.Error);
                            context.Response.StatusCode = (int)HttpStatusCode.InternalServerError;
                        }
                    }
                    else if (path.ToLower().Equals("/iclock/getrequest") && context != null)
                    {
                        serial = Common.GetNumericChars(GetContextItem(context, Face160_120_Keys.SN)).ToString().Trim();
                        // Passes the caller's address and serial to HttpShowDateTime before the
                        // fixed command reply is written.
                        HttpShowDateTime(context.Request.RemoteEndPoint.Address.ToString().Split(':')[0], serial);

                        var buffer = new Byte[16384];
                        // The 16 KB array is replaced at once; the reply length is that of the
                        // encoded command text.
                        buffer = Encoding.ASCII.GetBytes("C:ID1:TimeZone=210");
                        context.Response.StatusCode = (int)HttpStatusCode.OK;
                        context.Response.OutputStream.Write(buffer, 0, buffer.Length);
                        context.Response.OutputStream.Flush();
                    }
                    else if (path == "/iclock/getrequest")
                    {
                    }
                    else
                    {
                        // Any other path gets a 404 with an empty body.
                        context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                    }
                }
                catch (Exception exc)
                {
                    if (context != null)
                        _logProvider.Log(
                            string.Format("ProcessGet Error : \r\n {0} \t {1}", context.Request.RemoteEndPoint.Address.ToString().Trim(),
                                exc.Message),
                            LogLevel.Error);
                }
                finally
                {
                    context?.Response.OutputStream.Close();
                }
            }
        }
    }
}
