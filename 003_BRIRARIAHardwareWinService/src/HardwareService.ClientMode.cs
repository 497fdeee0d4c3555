/*
 * Runs the client-mode side of the hardware service, where Face122 terminals connect in to a log
 * server instead of being dialed. The ping and time-log callbacks record each terminal's IP,
 * numeric serial, id and ports in TerminalItems and enable a timer. The timer handler turns each
 * accepted socket into a connected clock, reads its serial, registers it, then starts the
 * client-mode hardware threads and marks them ready. Each time log becomes a FaceIdRecord with a
 * checksummed RawData string; it goes to the matching hardware thread or is buffered in a
 * per-terminal file until one exists. A separate blocking socket server lets a clock-tools client
 * ask whether a started thread exists for an IP and set that thread's connect flag and exit
 * timeout.
 */
using System;
using ClockRecord = BrirariaClocks.ClockRecord;
using TCPIPConnection = BrirariaClocks.TCPIPConnection;
using ProtocolType = System.Net.Sockets.ProtocolType;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Timers;
using BRIRARIA.DataAccessLayer.Hardware;
using BRIRARIA.Hardware.WinService.Facilities.Log;
using BRIRARIA.Utils;
using BrirariaClocks;
using Timer = System.Timers.Timer;

namespace BRIRARIA.Hardware.WinService
{
    public partial class HardwareService
    {
        /// <summary>
        /// Changes state only when the handle passed in equals the BioDevice's current Handle, so a
        /// callback carrying a different handle leaves the device's flags untouched; the return
        /// value is 0 in every case.
        /// </summary>
        public int DisconnectedProcMethod(int handle, uint deviceID, int deviceType, int connectionType, int functionType, string ipAddress)
        {
            // If no thread has this device id, or its clock is not a BioDevice, the cast yields
            // null and nothing is changed.
            var bioDevice = FindRelatedThreadByDeviceId(deviceID)?.Clock as BioDevice;
            if (bioDevice != null && bioDevice.Handle == handle)
            {
                bioDevice.IsDisConnected = true;
                bioDevice.ConnectedClientMode = false;
                bioDevice.IsReadyToWorkClientMode = false;
            }
            return 0;
        }

        /// <summary>
        /// The state argument is not read. Starts the log server on Face122ClientMode_Port with
        /// OnTimeLog and OnPing as callbacks and creates the timer without enabling it; OnPing and
        /// OnTimeLog enable it once a terminal is known. It then polls every 100 ms until
        /// _continueFace122Client is cleared, disposes the log server and sets _stopEvent.
        /// </summary>
        private void MonitoringThread(object state)
        {
            _continueFace122Client = true;
            _logServer = new LogServer(Face122ClientMode_Port, OnTimeLog, null, null, OnPing, null);
            _timer = new Timer();
            _timer.Elapsed += OnTimedEvent;
            // The first interval is 5 seconds; OnTimedEvent replaces it with Face122TimeInterval
            // once client-mode threads have been started and marked ready.
            _timer.Interval = 5000;
            while (_continueFace122Client)
            {
                Thread.Sleep(100);
            }
            _logServer.Dispose();
            _stopEvent.Set();
        }

        /// <summary>
        /// The timer is disabled for the length of the handler so elapsed events cannot overlap,
        /// and the finally block re-enables it even after an exception.
        /// </summary>
        private void OnTimedEvent(object sender, ElapsedEventArgs e)
        {
            _timer.Enabled = false;

            bool result = false;

            // Works on a copy so handled entries can be set to null during the loop without
            // changing the log server's own list.
            List<TcpClient> socketList = new List<TcpClient>();
            socketList.AddRange(_logServer.SocketList);

            try
            {
                // A socket counts as handled when AddNewDeviceClientModeFace122 returns true; its
                // slot in the copy is then nulled and the later steps are enabled.
                for (int i = 0; i < socketList.Count; i++)
                {
                    var socket = socketList[i];
                    if (socket != null)
                    {
                        if (AddNewDeviceClientModeFace122(socket))
                        {
                            socketList[i] = null;
                            result = true;
                        }
                    }
                }

                if (result)
                {
                    // The server's list is cleared only when every socket was handled; if any
                    // remain, the server list is left as is and all its sockets are visited again
                    // on the next tick.
                    socketList?.RemoveAll(n => n == null);
                    if (socketList.Count == 0)
                        _logServer.SocketList.Clear();

                    Thread.Sleep(3000);

                    // Returns true either when all client-mode threads were already started or
                    // when at least one was started now; only then are threads marked ready and
                    // the interval switched to Face122TimeInterval.
                    var isCompleted = StartHardwareThreadsClientMode();
                    if (isCompleted)
                    {
                        CompleteStartingHardwareThreadsClientMode();

                        _timer.Interval = Face122TimeInterval;
                    }
                }

            }
            catch (Exception er)
            {
                var message = er.Message;
                _logProvider.Log(string.Format("OnTimedEvent Error : \r\n {0}", message), LogLevel.Error);
            }
            finally
            {
                _timer.Enabled = true;
            }

        }

        /// <summary>
        /// Marks each client-mode thread that is started but not yet ReadyToStart as ready. Because
        /// virdiReady stays false in this method, threads of HardwareTypes.Virdi are left not
        /// ready. Returns true when at least one thread was marked.
        /// </summary>
        private bool CompleteStartingHardwareThreadsClientMode()
        {
            var nItems = 0;
            var virdiReady = false;
            var count = 0;
            var tl = HardwareThreads.Where(i => i.Started && !i.ReadyToStart && i.IsClientMode);
            if (tl != null)
                count = tl.Count();

            var index = 0;
            tl.ToList().ForEach(ht =>
            {
                index++;

                if (ht.HardwareType != HardwareTypes.Virdi || virdiReady)
                {
                    ht.ReadyToStart = true;
                    nItems++;
                }
            }
            );

            return nItems > 0;
        }

        /// <summary>
        /// Returns false when there are no hardware threads. Threads are started in list order; an
        /// OutOfMemoryException from Start is logged and stops further starts, while any other
        /// exception ends in the outer catch and returns false even if some threads were already
        /// started.
        /// </summary>
        private bool StartHardwareThreadsClientMode()
        {
            var nItems = 0;
            if (HardwareThreads == null || HardwareThreads.Count == 0)
                return false;


            try
            {
                // Example: with 3 client-mode threads of which 3 are started, 3 == 3 returns true
                // at once; with no client-mode threads at all the counts are 0 == 0, so this also
                // returns true.
                if (HardwareThreads.Count > 0 && HardwareThreads.Where(i => i.Started && i.IsClientMode).Count() == HardwareThreads.Where(n => n.IsClientMode).ToList().Count)
                    return true;

                bool exitLoop = false;
                var tl = HardwareThreads.Where(i => !i.Started && i.IsClientMode);
                // A ForEach lambda cannot break, so exitLoop turns the remaining iterations into
                // no-ops after a failed start.
                tl.ToList().ForEach(ht =>
                {
                    if (!exitLoop)
                    {
                        try
                        {
                            ht.Start();
                            nItems++;
                        }
                        catch (OutOfMemoryException er)
                        {
                            var message = er.Message;
                            _logProvider.Log(string.Format("StartHardwareThreads Error : \r\n {0}-{1}", ht.HardwareName, er.Message), LogLevel.Error);
                            exitLoop = true;
                        }
                    }
                }
                );

                return nItems > 0;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns true when the socket can be dropped: when a thread for its IP already exists, or
        /// after a clock was tried for it. Returns false when the socket is disconnected, client
        /// mode is stopping, a client clock with the same IP is already listed, or an exception
        /// occurs. The loop repeats only through the continue taken while hardware is being
        /// disabled; every other path returns or breaks.
        /// </summary>
        private bool AddNewDeviceClientModeFace122(TcpClient socket)
        {
            var serialNumber = string.Empty;
            var sleepTime = 2000;

            try
            {

                _logProvider.Log("AddNewDeviceClientModeFace122 : Start", LogLevel.Information);

                var clientSocket = socket;
                while (_continue && _continueFace122Client)
                {
                    if (!clientSocket.Connected || !_continueFace122Client)
                    {
                        _logProvider.Log(string.Format("AddNewDeviceClientModeFace122 : \r\n clientSocket.Connected : {0}", clientSocket.Connected), LogLevel.Information);
                        return false;
                    }

                    var ip = string.Empty;
                    var clientPort = 0;
                    try
                    {
                        // Any failure reading the remote endpoint leaves ip empty and clientPort
                        // 0; an empty ip makes HasAlreadyHardwareThread return true, so the method
                        // goes on instead of returning early.
                        ip = clientSocket.Client.RemoteEndPoint?.ToString().ToIp() ?? string.Empty;
                    }
                    catch { }
                    try
                    {
                        clientPort = clientSocket.Client.RemoteEndPoint?.ToString().ToPort() ?? 0;
                    }
                    catch { }

                    _logProvider.Log($"AddNewDeviceClientModeFace122 -> Ip: {ip}, ClientPort : {clientPort}", LogLevel.Information);


                    // HasAlreadyHardwareThread returns true when no thread uses this IP, so this
                    // early true is taken when a thread for the IP already exists and the caller
                    // drops the socket.
                    if (!HasAlreadyHardwareThread(ip))
                    {
                        _logProvider.Log($"AddNewDeviceClientModeFace122 : \r\n HasAlreadyHardwareThread = false", LogLevel.Information);
                        return true;
                    }

                    // While hardware is being disabled, sleeps 2 seconds and starts over from the
                    // top, re-checking the connection and flags.
                    if (_waitForDisableHardware)
                    {
                        Thread.Sleep(2000);
                        continue;
                    }

                    // A listed client clock already has this IP: break leaves the loop and falls
                    // through to return false, so the socket stays in the server list for the next
                    // tick.
                    if (ClientClockLists.Any(n => ((StESeye)n.Clock).IpAddress.Equals(ip)))
                    {
                        _logProvider.Log("AddNewDeviceClientModeFace122 : 1", LogLevel.Information);

                        Thread.Sleep(2000);
                        break;
                    }

                    // Prefers the TerminalItems entry that matches both IP and client port, as
                    // filled by OnPing or OnTimeLog, and falls back to a database lookup by IP
                    // when none gives an id.
                    var deviceId = TerminalItems.Where(n => n.IpAddress.Equals(ip) && n.ClientPort == clientPort)?.FirstOrDefault()?.TerminalId ?? 0;
                    if (deviceId == 0)
                        deviceId = GetDeviceIdByIp(ip);

                    // The port comes from the TerminalItems entry with this IP and device id, or 0
                    // when there is none.
                    var port = TerminalItems.Where(n => n.IpAddress.Equals(ip) && n.TerminalId == deviceId)?.FirstOrDefault()?.Port ?? 0;

                    var clock = CreateClientClock(HardwareTypes.Face122, clientSocket.Client, deviceId, port);
                    if (clock != null)
                    {
                        var clk = (StESeye)clock;

                        // Up to three attempts; the loop ends on the first Connect that does not
                        // throw. If the clock is already connected, the attempts do nothing. A
                        // failure with the exact message "Could not Connect to Device" is followed
                        // by Disconnect, then every failure by a 500 ms pause.
                        for (var i = 0; i < 3; i++)
                        {
                            try
                            {
                                if (clk != null && !clk.Connected)
                                {
                                    clk.Connect();
                                    _logProvider.Log("AddNewDeviceClientModeFace122 : 2", LogLevel.Information);
                                    break;
                                }
                            }
                            catch (Exception e)
                            {
                                var message = e.Message;
                                _logProvider.Log("AddNewDeviceClientModeFace122 -> error A " + message + ", " + string.Format("clock.DeviceId : {0}, IP : {1}, clock.Port : {2}", clk.DeviceId, ((TCPIPConnection)((BrirariaClocks.Hardware)clk).Connection).IP, clk.NetPort), LogLevel.Information);

                                if ((message.Equals("Could not Connect to Device")))
                                {
                                    clk.Disconnect();
                                }
                                Thread.Sleep(500);
                            }
                        }

                        try
                        {
                            // Serial reading runs only on a connected clock, with up to three
                            // attempts and a 500 ms pause after each empty or failed one;
                            // exceptions from GetSerial are swallowed per attempt.
                            if (clk.Connected)
                            {
                                for (var i = 0; i < 3; i++)
                                {
                                    try
                                    {
                                        serialNumber = clk.GetSerial();
                                        _logProvider.Log("AddNewDeviceClientModeFace122 : serialNumber " + serialNumber, LogLevel.Information);

                                        if (!string.IsNullOrEmpty(serialNumber))
                                        {
                                            break;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    Thread.Sleep(500);
                                }
                            }
                        }
                        catch (Exception er)
                        {
                            serialNumber = string.Empty;
                            _logProvider.Log($"AddNewDeviceClientModeFace122 : error B {er}", LogLevel.Information);
                            // Errors about a disposed object, and any error while client mode is
                            // stopping, are logged only at Information level as error B and not
                            // again as Error.
                            if (_continueFace122Client && !er.Message.Contains("Cannot access a disposed object."))
                                _logProvider.Log(string.Format("WorkerClientListenerThreadMethod Error1 : \r\n {0}", er.Message), LogLevel.Error);
                        }

                        _logProvider.Log("AddNewDeviceClientModeFace122 : 3", LogLevel.Information);

                        // A serial of "0" is treated like a missing one; the clock is added to the
                        // list only when RefreshHardwaresForClientModeDevice accepts it.
                        if (!string.IsNullOrEmpty(serialNumber) && !serialNumber.Equals("0"))
                        {
                            _logProvider.Log("AddNewDeviceClientModeFace122 : 4", LogLevel.Information);

                            if (RefreshHardwaresForClientModeDevice(clk, serialNumber, true))
                            {
                                _logProvider.Log("AddNewDeviceClientModeFace122 : 5", LogLevel.Information);
                                AddClockToList(clk);
                            }
                        }
                    }

                    // Runs whether or not a clock was created or registered: stops and removes
                    // dead Face122 client clocks, waits sleepTime (2 seconds) and reports the
                    // socket as handled.
                    StopClientHardwareThread(true, HardwareTypes.Face122);
                    RemoveDeathClockFromList(false, HardwareTypes.Face122);
                    Thread.Sleep(sleepTime);

                    _logProvider.Log("AddNewDeviceClientModeFace122 : 6", LogLevel.Information);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only while client mode is running; either way the method
                // returns false.
                if(_continueFace122Client)
                {
                    _logProvider.Log(string.Format("WorkerClientListenerThreadMethod Error2 : \r\n {0}", ex), LogLevel.Error);
                }
            }
            return false;
        }

        /// <summary>
        /// Opens a short-lived EOSDB connection for each lookup and disposes it when the result is
        /// returned.
        /// </summary>
        private int GetDeviceIdByIp(string ip)
        {
            using (var EOSDB = new EOSDB(_appConnectionString))
            {
                return EOSDB.GetDeviceIdByIp(ip);
            }
        }


        /// <summary>
        /// An empty IP is reported as active without querying the database.
        /// </summary>
        private bool IsHardwareClientModeAndActive(string ip)
        {
            if (string.IsNullOrEmpty(ip))
                return true;

            using (var system = new EOSDB(_appConnectionString))
            {
                return system.IsClientRequesterAndActive(ip);
            }
        }

        /// <summary>
        /// Returns true when ip is empty or when no thread's connection IP, trimmed, equals it
        /// exactly; returns false when such a thread exists. Every thread's Connection is cast to
        /// TCPIPConnection for the comparison.
        /// </summary>
        private bool HasAlreadyHardwareThread(string ip)
        {
            if (string.IsNullOrEmpty(ip))
                return true;

            var clk = HardwareThreads.Any(n => ((TCPIPConnection)n.Clock.Connection).IP.Trim().Equals(ip));
            return !clk;
        }

        /// <summary>
        /// An empty serial or a negative hardware code returns false without querying the database.
        /// </summary>
        private bool IsHardwareClientModeAndActive(string hardwareSerial, int hardwareCode)
        {
            if (string.IsNullOrEmpty(hardwareSerial) || hardwareCode < 0)
                return false;

            using (var system = new EOSDB(_appConnectionString))
            {
                return system.IsClientRequesterAndActive(hardwareSerial, hardwareCode);
            }
        }

        /// <summary>
        /// Returns 0 without querying the database for an empty serial or a device id of zero or
        /// less.
        /// </summary>
        private int GetTerminalPort(string hardwareSerial, int deviceId)
        {
            if (string.IsNullOrEmpty(hardwareSerial) || deviceId <= 0)
                return 0;

            using (var system = new EOSDB(_appConnectionString))
            {
                return system.GetTerminalPort(hardwareSerial, deviceId);
            }
        }

        /// <summary>
        /// Registers a terminal the first time a given id, numeric serial and client port are seen,
        /// storing its port from the database. The timer is enabled right after the Add, when the
        /// count is at least 1.
        /// </summary>
        public void OnPing(string terminalType, int terminalID, string serialNumber, int transactionID, string ClientIp, int clientPort)
        {
            // Keys are compared on the numeric-only, trimmed serial, and that same form is stored,
            // so entries from OnPing and OnTimeLog match each other.
            var mySerialNumber = serialNumber.GetNumericChars().ToString().Trim();

            if (!this.TerminalItems.Any(n => n.TerminalId == terminalID && n.SerialNumber == mySerialNumber && n.ClientPort == clientPort))
            {
                var port = GetTerminalPort(mySerialNumber, terminalID);
                this.TerminalItems.Add(new TerminalItems
                {
                    IpAddress = ClientIp.Trim(),
                    SerialNumber = mySerialNumber,
                    TerminalId = terminalID,
                    Port = port,
                    ClientPort = clientPort
                });
                _timer.Enabled = this.TerminalItems.Count > 0;

                _logProvider.Log(string.Format("OnTimeLog : \r\n Timer Activated : {0}", _timer.Enabled), LogLevel.Information);
            }
        }

        /// <summary>
        /// The lock covers getting and setting the list reference only; reads and changes made to
        /// the returned list happen outside it.
        /// </summary>
        private List<ClockRecordStruct> CrecClientModeFace
        {
            get
            {
                lock (Common._lastCRecordLock)
                {
                    return _crecFaceClientMode;
                }
            }
            set
            {
                lock (Common._lastCRecordLock)
                {
                    _crecFaceClientMode = value;
                }
            }
        }

        /// <summary>
        /// The whole body runs under _onTimeLog, so time logs are handled one at a time. With a
        /// matching hardware thread, the record is saved to it and any buffered records for the
        /// terminal are drained into it; without one, the record is buffered to the terminal's
        /// file. Returns false only when an exception occurs after registration.
        /// </summary>
        private bool OnTimeLog(string terminalType, int terminalID, string serialNumber, int transactionID, DateTime logTime,
            long userID, int doorID, string attendanceStatus, string verifyMode, int jobCode, string antipass,
            byte[] photo, int body_temperature_100, string ClientIp, int clientPort)
        {
            lock (_onTimeLog)
            {
                var mySerialNumber = serialNumber.GetNumericChars().ToString().Trim();

                if (!this.TerminalItems.Any(n => n.TerminalId == terminalID && n.SerialNumber == mySerialNumber && n.ClientPort == clientPort))
                {
                    var port = GetTerminalPort(mySerialNumber, terminalID);
                    this.TerminalItems.Add(new TerminalItems
                    {
                        IpAddress = ClientIp.Trim(),
                        SerialNumber = mySerialNumber,
                        TerminalId = terminalID,
                        Port = port,
                        ClientPort = clientPort
                    });
                    _timer.Enabled = this.TerminalItems.Count > 0;

                    _logProvider.Log(string.Format("OnTimeLog : \r\n Timer Activated : {0}", _timer.Enabled), LogLevel.Information);
                }


                // Initialises the backing field directly, before the try, so the duplicate check
                // in the else branch has a list to search.
                if (_crecFaceClientMode == null)
                    _crecFaceClientMode = new List<ClockRecordStruct>();

                try
                {
                    var rec = default(FaceIdRecord);

                    // Matched against HardwareSerial by exact equality together with the device
                    // id.
                    var hardwareSerial = serialNumber.GetNumericChars().ToString();
                    rec = ConvertToFaceIdRecord(userID, verifyMode, logTime);
                    UpdateRecTypesAndRawData(ref rec);

                    var hardwareWorking =
                        HardwareThreads.FirstOrDefault(
                            ht => ht.DeviceId == terminalID && ht.HardwareSerial.Equals(hardwareSerial));

                    if (hardwareWorking != null)
                    {
                        // Waits up to about nine seconds for the thread to start, then continues
                        // whether or not it has.
                        WaitToStartThread(hardwareWorking);

                        var res = hardwareWorking.SaveRecordToFileClientMode(rec, false);
                        if (res)
                        {
                            // Replaces the in-memory buffer with the file's contents; a missing
                            // file gives an empty list and an unreadable one gives null, which
                            // becomes an empty list here.
                            CrecClientModeFace = DeserilizeClockRecord(terminalID) ?? new List<ClockRecordStruct>();

                            // Each buffered record for this terminal is saved and queued on the
                            // thread, and its slot is overwritten with Default() so that the
                            // RemoveAll below strips it; this avoids removing entries while
                            // indexing the list.
                            for (int i = 0; i < CrecClientModeFace.Count; i++)
                            {
                                var cls = CrecClientModeFace[i];
                                if (cls.ClockRecord != null && cls.TerminalId == terminalID)
                                {
                                    hardwareWorking.SaveRecordToFileClientMode(cls.ClockRecord, false);
                                    hardwareWorking.CrecClientModeFace.Add(cls.ClockRecord);
                                    CrecClientModeFace[i] = Default();
                                }
                            }
                            CrecClientModeFace.RemoveAll(n => n.ClockRecord == null);

                            // The file is deleted after draining so its records are not replayed
                            // on the next log.
                            DeleteClockRecordFile(terminalID);

                            // Queues the current record only if the thread has no record with the
                            // same ID and DateTime.
                            if (!hardwareWorking.CrecClientModeFace.Any(n => n != null && n.ID == rec.ID && n.DateTime == rec.DateTime))
                                hardwareWorking.CrecClientModeFace.Add(rec);
                        }
                    }
                    else
                    {
                        // Buffers the record unless one with the same ID and DateTime is already
                        // held; SerializeClockRecord then writes the whole shared list to this
                        // terminal's file, and the drain loop filters by TerminalId when reading
                        // it back.
                        if (!CrecClientModeFace.Any(n => n.ClockRecord != null && n.ClockRecord.ID == rec.ID && n.ClockRecord.DateTime == rec.DateTime))
                        {
                            var cls = new ClockRecordStruct
                            {
                                ClockRecord = rec,
                                TerminalId = terminalID
                            };
                            CrecClientModeFace.Add(cls);
                            SerializeClockRecord(CrecClientModeFace, terminalID);
                        }
                    }

                    // Enabling the timer after each processed log makes the socket registration
                    // pass run again.
                    _timer.Enabled = true;

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// FileMode.Create truncates any existing dump for the terminal. FaceIdRecord is passed as
        /// a known type because list items are typed as ClockRecord. Serialization errors are
        /// swallowed after the file has already been truncated.
        /// </summary>
        private void SerializeClockRecord(List<ClockRecordStruct> clockRecordStruct, int terminalID)
        {
            var filePath = $"{_windowsServicePath}\\Face122Dump{terminalID}.BIN";
            using (Stream fStream = new FileStream(filePath,
                FileMode.Create,
                FileAccess.Write))
            {
                try
                {
                    var serializer =
                        new DataContractSerializer(typeof(List<ClockRecordStruct>), new[] { typeof(FaceIdRecord) });
                    serializer.WriteObject(fStream, clockRecordStruct);
                }
                catch { }
            }
        }

        private void DeleteClockRecordFile(int terminalID)
        {
            var filePath = $"{_windowsServicePath}\\Face122Dump{terminalID}.BIN";
            if (System.IO.File.Exists(filePath))
                System.IO.File.Delete(filePath);
        }

        /// <summary>
        /// Returns an empty list when no file exists, the stored list when it reads, and null when
        /// deserializing fails; exceptions from opening the file are not caught here.
        /// </summary>
        private List<ClockRecordStruct> DeserilizeClockRecord(int terminalID)
        {
            var filePath = $"{_windowsServicePath}\\Face122Dump{terminalID}.BIN";

            if (!System.IO.File.Exists(filePath))
                return new List<ClockRecordStruct>();

            using (Stream fStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                try
                {
                    var serializer = new DataContractSerializer(typeof(List<ClockRecordStruct>), new[] { typeof(FaceIdRecord) });
                    return (List<ClockRecordStruct>)serializer.ReadObject(fStream);
                }
                catch { }
            }

            return null;
        }

        /// <summary>
        /// A slot with a null ClockRecord marks an entry for removal in OnTimeLog.
        /// </summary>
        private static ClockRecordStruct Default()
        {
            return new ClockRecordStruct()
            {
                ClockRecord = null,
                TerminalId = 0
            };
        }

        /// <summary>
        /// The pre-increment with &lt; 10 allows at most nine one-second sleeps; the method returns
        /// without error if the thread is still not started.
        /// </summary>
        private void WaitToStartThread(HardwareThread hardwareThread)
        {
            var i = 0;
            while (!hardwareThread.Started && ++i < 10)
            {
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Any exception is swallowed, leaving rec with whatever fields were set before it.
        /// </summary>
        private void UpdateRecTypesAndRawData(ref FaceIdRecord rec)
        {
            try
            {
                string recType1, recType2;
                CreateRecType1And2(rec, out recType1, out recType2);
                rec.RecType1 = recType1;
                rec.RecType2 = recType2;
                UpdateRawData(ref rec);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Layout after the three 0x01 characters: the ID as ten zero-padded digits (123 gives
        /// "0000000123"), eight digits of month, day, hour and minute, RecType1, RecType2, then
        /// 'A', the checksum character and 'B'. Sequence is set to the same 'A' that closes the
        /// data part.
        /// </summary>
        private void UpdateRawData(ref FaceIdRecord rec)
        {
            // "RawData" is built as follows:
            // 0x01 + 0x01 + 0x01 (STX) + (Data) + XOR CheckSum (1 byte) + 0x42 (ETX)

            rec.Sequence = 'A';

            rec.RawData = $"\x01\x01\x01{rec.ID.ToString("D").PadLeft(10, '0')}{rec.DateTime.ToString("MMddHHmm")}{rec.RecType1}{rec.RecType2}A";
            rec.RawData += CreateChecksum(rec.RawData);
            rec.RawData += "B";
        }

        /// <summary>
        /// Each char is cast to byte, keeping its low 8 bits; the data must be at least three
        /// characters long for Substring. Example: if the data after the prefix were "AB", the
        /// checksum is 0x41 ^ 0x42 = 0x03.
        /// </summary>
        private char CreateChecksum(string data)
        {
            // Compute XOR checksum of all bytes following the STX character
            byte checksum = 0;
            var subString = data.Substring(3);
            for (var i = 0; i < subString.Length; i++) checksum ^= (byte)subString[i];

            return (char)checksum;
        }

        /// <summary>
        /// Example: a mission record taken by fingerprint with AbsenceType 1 gives flags 2 | 4 | 16
        /// = 22, so "22"; IOType In gives mods 1 | 2 = 3, so "03"; Out gives "02" and None gives
        /// "00". AbsenceType bits are added only for leave or mission records.
        /// </summary>
        private void CreateRecType1And2(ClockRecord record, out string recType1, out string recType2)
        {
            // 1st byte = | 0 0 0 0 0 0 0 0 |
            //              ^ ^ ^ ^ ^ ^ ^ ^
            //              | | | | | | | |
            //              | | | | | | | +----------- Bit 0: LeaveOfAbsence Flag
            //              | | | | | | +------------- Bit 1: Mission Flag
            //              | | | | | +--------------- Bit 2: Finger Flag
            //              | | | | +----------------- Bit 3: (Reserved Bit)
            //              | | | +------------------- Bit 4: AbsenceType
            //              | | +--------------------- Bit 5: AbsenceType
            //              | +----------------------- Bit 6: AbsenceType
            //              +------------------------- Bit 7: AbsenceType

            byte flags = 0;
            flags |= (byte)(record.IsLeaveOfAbsence ? 1 : 0);
            flags |= (byte)(record.IsMission ? 2 : 0);
            flags |= (byte)(record.FingerPrint ? 4 : 0);
            if (record.IsLeaveOfAbsence || record.IsMission) flags |= (byte)(record.AbsenceType << 4);

            // 2nd byte of RecType = | 0 0 0 0 0 0 0 0 |
            //                         ^ ^ ^ ^ ^ ^ ^ ^
            //                         | | | | | | | +--- Bit 0: In Flag (0 = Out)
            //                         | | | | | | +----- Bit 1: In/Out Present Flag
            //                         +-+-+-+-+-+------- Bits 2-7: (Reserved Bits)


            byte mods = 0;
            if (record.IOType != IOType.None)
            {
                mods |= (byte)((record.IOType == IOType.In) ? 1 : 0);
                mods |= 0x02;
            }

            // The values are written as decimal text; PadLeft only sets a minimum width, so 3
            // becomes "03" while a value of 100 or more keeps three digits and lengthens RawData.
            recType1 = flags.ToString("D").PadLeft(2, '0');
            recType2 = mods.ToString("D").PadLeft(2, '0');
        }

        /// <summary>
        /// verifyMode is trimmed and lowercased, then checked for substrings, so several flags can
        /// be set at once; for example "FP_GoIn" gives FingerPrint true and IOType In. AbsenceType
        /// is always 1. A null verifyMode throws, which OnTimeLog catches and turns into false.
        /// </summary>
        private FaceIdRecord ConvertToFaceIdRecord(long userId, string verifyMode, DateTime ioDateTime)
        {
            verifyMode = verifyMode.Trim().ToLower();
            var rec = new FaceIdRecord
            {
                DateTime = ioDateTime,
                ID = userId,
                FingerPrint = verifyMode.Contains("fp"),
                Card = verifyMode.Contains("card"),
                Camera = verifyMode.Contains("face"),
                IsMission = verifyMode.ToLower().Contains("dutyon"),
                IsLeaveOfAbsence = verifyMode.ToLower().Contains("overon"),
                IOType = GetIoType(verifyMode),
                AbsenceType = 1
            };

            return rec;
        }

        /// <summary>
        /// "goout" is checked before "goin", so a mode containing both yields Out.
        /// </summary>
        private IOType GetIoType(string verifyMode)
        {
            if (verifyMode.ToLower().Contains("goout"))
                return IOType.Out;

            if (verifyMode.ToLower().Contains("goin"))
                return IOType.In;

            return IOType.None;
        }

        /// <summary>
        /// Blocking server for clock-tools clients on ClockToolsConnectionPort. It first binds to
        /// all addresses; if that fails, it tries each address of the local host from DNS in turn
        /// and keeps the first that binds. If none binds, the SocketException ends in the outer
        /// catch and is logged. Clients are served one at a time, and _continue is checked only
        /// between accepted connections.
        /// </summary>
        public void StartForClockToolsCommunicationServer()
        {
            var serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { Blocking = true, NoDelay = true };
            Socket myClient = null;
            try
            {
                try
                {
                    var localEndPoint = new IPEndPoint(IPAddress.Any, ClockToolsConnectionPort);
                    serverSocket.Bind(localEndPoint);
                }
                catch (Exception)
                {
                    serverSocket.Close();
                    serverSocket = null;
                }

                if (serverSocket == null)
                {
                    var ipHostEntry = Dns.GetHostEntry(Dns.GetHostName());
                    var hostAddresses = ipHostEntry.AddressList;
                    foreach (var localEndPoint in hostAddresses.Select(hostAddress => new IPEndPoint(hostAddress, ClockToolsConnectionPort)))
                    {
                        serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { Blocking = true, NoDelay = true };
                        try
                        {
                            serverSocket.Bind(localEndPoint);
                            break;
                        }
                        catch (Exception)
                        {
                            serverSocket.Close();
                            serverSocket = null;
                        }
                    }
                }

                if (serverSocket == null)
                {
                    throw new SocketException();
                }

                serverSocket.Listen(10);

                while (_continue)
                {
                    myClient = serverSocket.Accept();
                    try
                    {
                    var data = string.Empty;
                    var bytes = new Byte[1024];
                    HardwareThread hardwareThread = null;
                    var needClockToolsToConnect = false;
                    var timeoutForClockToolExit = 0;
                    var ip = string.Empty;
                    // Reads ASCII chunks until a NUL terminator arrives. The message is three
                    // '&'-separated fields, for example "ip&true&30\0", giving the IP,
                    // needClockToolsToConnect true and a timeout of 30. The reply is "Found" when
                    // a started thread has that IP and "NotFound" otherwise.
                    while (true)
                    {
                        var numByte = myClient.Receive(bytes);
                        if (numByte <= 0)
                        {
                            break;
                        }
                        data += Encoding.ASCII.GetString(bytes, 0, numByte);
                        // Gives up when more than 1024 characters have arrived without a NUL, so
                        // the buffer never grows further.
                        if (data.Length > bytes.Length && data.IndexOf("\0", StringComparison.Ordinal) < 0)
                        {
                            break;
                        }

                        if (data.IndexOf("\0", StringComparison.Ordinal) > -1)
                        {
                            // NULs are removed and the text is trimmed before splitting; fewer
                            // than three fields or an unparsable bool or int ends reading without
                            // a reply, and fields beyond the third are ignored.
                            var txtSplit = data.Replace("\0", string.Empty).Trim().Split('&');
                            if (txtSplit.Length < 3)
                            {
                                break;
                            }
                            ip = txtSplit[0];
                            if (!bool.TryParse(txtSplit[1], out needClockToolsToConnect) || !int.TryParse(txtSplit[2], out timeoutForClockToolExit))
                            {
                                break;
                            }

                            hardwareThread = FindRelatedThread(ip);
                            var msgBytes = Encoding.ASCII.GetBytes((hardwareThread != null && hardwareThread.Started) ? "Found" : "NotFound");
                            myClient.Send(msgBytes);

                            break;
                        }
                    }
                    Thread.Sleep(500);

                    // After the reply and a 500 ms pause, the values are applied only to a found,
                    // started thread; any other non-empty message, including a malformed one, is
                    // logged as an error with the IP.
                    if (!string.IsNullOrEmpty(data) && data.Length > 0)
                    {
                        if (hardwareThread != null && hardwareThread.Started)
                        {
                            hardwareThread.NeedClockToolsToConnect = needClockToolsToConnect;
                            hardwareThread.ClockToolsExitWaitingTimeout = timeoutForClockToolExit;
                        }
                        else
                            _logProvider.Log(string.Format("StartServer Error in Thread with IP : \r\n {0} ", ip), LogLevel.Error);
                    }
                    myClient.Shutdown(SocketShutdown.Both);
                    }
                    catch (SocketException exc)
                    {
                        _logProvider.Log(string.Format("StartServer Error : \r\n {0}", exc.Message), LogLevel.Error);
                    }
                    finally
                    {
                        // Runs for every accepted client. A SocketException is logged and the loop
                        // continues; any other exception closes this client and then ends the
                        // server through the outer catch and finally.
                        myClient.Close();
                        myClient = null;
                    }
                }
            }
            catch (Exception ex)
            {
                _logProvider.Log(string.Format("StartServer Error : \r\n {0}", ex.Message), LogLevel.Error);
            }
            finally
            {
                serverSocket?.Close();
                myClient?.Close();
            }
        }

    }
}
