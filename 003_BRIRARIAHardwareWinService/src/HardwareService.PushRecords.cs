/*
 * Receives attendance records that clock devices push in client mode and hands them to the
 * hardware thread running for each device. HTTP posts to the iclock data paths are parsed into
 * records and merged into the shared recordList, where punch records and later image posts are
 * paired by ID and second. Matching records are saved through the thread and queued in its
 * CrecClientModeFace, and the device gets "Ok" only once that queue holds no non-null entries. A
 * Hysoon TCP accept callback and two worker threads bring in the other device types, registering
 * clocks through RefreshHardwaresForClientModeDevice before adding them to the client clock lists.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Configuration.Install;
using System.Data.Entity;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using BRIRARIA.DataAccessLayer.Hardware;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using BRIRARIA.Utils;
using BrirariaClocks;
using JalneTra;
using Ionic.Zip;
using UCBioBSPCOMLib;
using zkemkeeper;
using UCSAPICOMLib;
using LogLevel = BRIRARIA.Hardware.WinService.Facilities.Log.LogLevel;
using BRIRARIA.Hardware.WinService.Facilities.Log;

namespace BRIRARIA.Hardware.WinService
{
    public partial class HardwareService
    {
        /// <summary>
        /// Handles one pushed HTTP request under _face120_160_PostSocketLock, so posts from all
        /// devices are processed one at a time, including the wait for the thread to consume them.
        /// Once inside the lock, the finally block closes the response stream on every path.
        /// </summary>
        private void ProcessPost(HttpListenerContext context)
        {
            // Leaves before taking the lock when the service is stopping (_continue false) or no
            // context was given.
            if (!_continue || context == null)
            {
                _logProvider.Log(
                    $"ProcessPost Error , Context is null : {context == null} Or _continue : {_continue}",
                    LogLevel.Error);
                return;
            }

            lock (_face120_160_PostSocketLock)
            {
                try
                {
                    string url = context.Request.Url.AbsolutePath;

                    // Only the cdata and fdata paths are handled, compared in lower case; any
                    // other path falls to the else branch and gets 404.
                    if (url.ToLower().Equals("/iclock/cdata") || url.ToLower().Equals("/iclock/fdata"))
                    {
                        try
                        {
                            // The serial comes from the request's SN item after GetNumericChars,
                            // and is compared with each thread's HardwareSerial after trimming
                            // both sides.
                            string serialNumber =
                                GetContextItem(context, HardwareService.Face160_120_Keys.SN).GetNumericChars()
                                                                                            .ToString();

                            // Threads with a null HardwareSerial are skipped; the first match
                            // wins.
                            HardwareThread hardwareThread =
                                HardwareThreads.Where(
                                    ht =>
                                    ht.HardwareSerial != null && ht.HardwareSerial.Trim().Equals(serialNumber.Trim()))
                                               .FirstOrDefault();

                            // An unknown device, a stopped thread or a thread not in client mode
                            // gets 404. _nTh alternates the fallback to ProcessGet: the first
                            // unmatched post sets it and calls ProcessGet, a second unmatched post
                            // in a row only gets 404, and any matched post clears it at the next
                            // statement.
                            if (hardwareThread == null || !hardwareThread.Started ||
                                !hardwareThread.IsClientMode)
                            {
                                context.Response.StatusCode = 404;
                                if (!_nTh)
                                {
                                    _nTh = true;
                                    ProcessGet(context);
                                }
                                return;
                            }

                            _nTh = false;
                            bool isClockRecordExists = false;
                            string outputResult = string.Empty;
                            // Stamp selects the punch-record branch and PhotoStamp the image
                            // branch; each branch reads the request body on its own.
                            string stamp = GetContextItem(context, HardwareService.Face160_120_Keys.Stamp);
                            string photoStamp = GetContextItem(context,
                                                               HardwareService.Face160_120_Keys.PhotoStamp);

                            if (!string.IsNullOrEmpty(stamp))
                            {
                                using (var responseStream = new StreamReader(context.Request.InputStream,
                                                                             context.Request.ContentEncoding))
                                {
                                    // The whole body is read as one string in the request's
                                    // ContentEncoding and parsed into records in one call.
                                    string contextInputStream = responseStream.ReadToEnd();

                                    List<BrirariaClocks.Record> records =
                                        BrirariaClocks.ClockRecord.GetRecordFromStFaceDump(contextInputStream);

                                    foreach (BrirariaClocks.ClockRecord r in records)
                                    {
                                        // Each record starts as new and is marked as already known
                                        // only if a pending entry matches it.
                                        isClockRecordExists = true;
                                        foreach (ClockRecordWithStatus item in recordList.Where(c => c.isDumped != true))
                                        {
                                            // The condition reduces to ID != 0 and ID == r.ID,
                                            // plus equal times to the second. For example, a
                                            // pending entry with ID 15 that came from an earlier
                                            // image post takes r's IOType, and no second entry is
                                            // added for ID 15.
                                            if ((!(item.clockRecord.ID == 0 || item.clockRecord.ID != r.ID)) &&
                                                ((item.clockRecord.DateTime.ToString("yyyy/MM/dd HH:mm:ss").Equals(
                                                 r.DateTime.ToString("yyyy/MM/dd HH:mm:ss")))))
                                            {
                                                isClockRecordExists = false;
                                                item.clockRecord.IOType = r.IOType;
                                            }
                                        }

                                        if (isClockRecordExists)
                                        {
                                            // Unmatched records enter recordList through
                                            // AddToList, marked as not dumped.
                                            AddToList(r);
                                        }
                                    }
                                }

                                // SendingToThread saves and queues pending entries. When it
                                // reports success and at least one entry is marked dumped, entries
                                // with a nonzero ID are removed from recordList. If the thread
                                // expects images, an entry must also carry ImageData to be
                                // removed.
                                if (SendingToThread(context, ref hardwareThread))
                                {
                                    bool isClockRecordDumped = false;

                                    if (recordList.Count(c => c.isDumped == true) > 0)
                                    {
                                        for (int i = 0; i < recordList.Count; i++)
                                        {
                                            isClockRecordDumped = (recordList[i].clockRecord.ID != 0);

                                            // With images required, an entry still waiting for its
                                            // picture stays in the list for a later image post.
                                            if (isClockRecordDumped && hardwareThread.GetIoImageState)
                                                isClockRecordDumped = (recordList[i].clockRecord.ImageData != null);

                                            if (isClockRecordDumped)
                                            {
                                                RemoveFromList(recordList[i]);
                                            }
                                        }
                                    }
                                }
                            }


                            if (!string.IsNullOrEmpty(photoStamp))
                            {
                                string contextInputStream = string.Empty;

                                BrirariaClocks.Record rec = null;
                                using (var responseStream = new StreamReader(context.Request.InputStream,
                                                                             context.Request.ContentEncoding))
                                {
                                    contextInputStream = responseStream.ReadToEnd();

                                    // An empty image body ends the request here; the finally block
                                    // still closes the stream, leaving HttpListener's default
                                    // status of 200 with no body.
                                    if (string.IsNullOrEmpty(contextInputStream))
                                        return;

                                    try
                                    {
                                        // A parse failure is swallowed, and clearing
                                        // contextInputStream makes both following checks skip the
                                        // record.
                                        rec =
                                            BrirariaClocks.ClockRecord.GetImageRecordFromStFaceImageDump(contextInputStream,
                                                                                          responseStream.CurrentEncoding, false);
                                    }
                                    catch
                                    {
                                        contextInputStream = string.Empty;
                                    }

                                    if (!string.IsNullOrEmpty(contextInputStream) && rec != null)
                                    {
                                        // Here the flag means that a pending entry was found, the
                                        // reverse of its meaning in the punch branch.
                                        isClockRecordExists = false;

                                        foreach (ClockRecordWithStatus item in recordList.Where(c => c.isDumped != true))
                                        {
                                            // Uses the same ID and second match as the punch
                                            // branch. A found entry takes the picture, and an
                                            // unmatched image record is added as a new entry that
                                            // a later punch post can then update with its IOType.
                                            if ((!(item.clockRecord.ID == 0 || item.clockRecord.ID != rec.ID)) &&
                                                ((item.clockRecord.DateTime.ToString("yyyy/MM/dd HH:mm:ss").Equals(
                                                 rec.DateTime.ToString("yyyy/MM/dd HH:mm:ss")))))
                                            {
                                                item.clockRecord.ImageData = (rec as BrirariaClocks.ClockRecord).ImageData;
                                                isClockRecordExists = true;
                                            }
                                        }


                                        if(!isClockRecordExists)
                                            AddToList(rec as BrirariaClocks.ClockRecord);

                                    }
                                }

                                // The save step runs only when an image record was actually parsed
                                // from a non-empty body.
                                if (rec != null && !string.IsNullOrEmpty(contextInputStream) &&
                                    SendingToThread(context, ref hardwareThread))
                                {
                                    bool isClockRecordDumped = false;

                                    if (recordList.Count(c => c.isDumped == true) > 0)
                                    {
                                        for (int i = 0; i < recordList.Count; i++)
                                        {
                                            isClockRecordDumped = (recordList[i].clockRecord.ID != 0);

                                            if (isClockRecordDumped && hardwareThread.GetIoImageState)
                                                isClockRecordDumped = (recordList[i].clockRecord.ImageData != null);

                                            if (isClockRecordDumped)
                                            {
                                                RemoveFromList(recordList[i]);
                                            }
                                        }
                                    }
                                }
                            }

                            // Polls every 3 seconds until the hardware thread's CrecClientModeFace
                            // has no non-null entries left. An exception while checking counts as
                            // still waiting. Because the post lock is held, other devices' posts
                            // wait as well.
                            bool isWaitForConsumeRecordByThread_IN_CASE_OF_GET = true;
                            while (_continue && hardwareThread.Started && isWaitForConsumeRecordByThread_IN_CASE_OF_GET)
                            {
                                try
                                {
                                    isWaitForConsumeRecordByThread_IN_CASE_OF_GET = hardwareThread.CrecClientModeFace.Any(clock => clock != null);
                                }
                                catch
                                {
                                    isWaitForConsumeRecordByThread_IN_CASE_OF_GET = true;
                                }

                                if (isWaitForConsumeRecordByThread_IN_CASE_OF_GET)
                                {
                                    Thread.Sleep(3000);
                                    _logProvider.Log($"ProcessPost Wait for consume record by thread: \r\n Item Count : {hardwareThread.CrecClientModeFace.Count(clock => clock != null)}", LogLevel.Information);
                                }
                            }

                            // The loop can also end because _continue or the thread's Started
                            // turned false; then no "Ok" is written and the response closes with
                            // its current status.
                            if (!isWaitForConsumeRecordByThread_IN_CASE_OF_GET)
                            {
                                SendOk(ref context, "Ok");
                                // After the reply, the null slots left in the queue are removed so
                                // the next wait starts from the remaining entries.
                                hardwareThread.CrecClientModeFace.RemoveAll(clock => clock == null);

                                _logProvider.Log("ProcessPost SendOk successfully", LogLevel.Information);
                            }
                        }
                        catch (Exception exSendOk)
                        {
                            // An error inside the data-path branch turns the response into 500
                            // before it is closed.
                            if (context != null)
                                context.Response.StatusCode = 500;

                            _logProvider.Log($"ProcessPost Error 1 : {exSendOk.Message}", LogLevel.Error);
                        }
                    }
                    else
                    {
                        if (context != null)
                            context.Response.StatusCode = 404;
                    }
                }
                catch (Exception ex)
                {
                    string mes = ex.Message;

                    if (context != null) context.Response.StatusCode = 500;

                    _logProvider.Log($"ProcessPost Error 2 : {ex.Message}", LogLevel.Error);
                }
                finally
                {
                    // Closing the output stream ends the HTTP response for every outcome inside
                    // the lock.
                    context?.Response.OutputStream.Close();
                }
            }
        }

        /// <summary>
        /// Wraps a record as a pending (not dumped) entry and appends it to the shared recordList
        /// under _addToListLock.
        /// </summary>
        private void AddToList(BrirariaClocks.ClockRecord rec)
        {
            lock (_addToListLock)
            {
                var crecRemap = new ClockRecordWithStatus() { clockRecord = rec, isDumped = false };
                recordList.Add(crecRemap);
            }
        }

        /// <summary>
        /// Removes the first entry equal to the given one from recordList under the same lock that
        /// AddToList uses.
        /// </summary>
        private void RemoveFromList(ClockRecordWithStatus clockRecordWithStatus)
        {
            lock (_addToListLock)
            {
                recordList.Remove(clockRecordWithStatus);
            }
        }

        /// <summary>
        /// Tries to hand every pending entry in recordList to the hardware thread. An entry that is
        /// saved by SaveRecordToFileClientMode is appended to CrecClientModeFace and marked dumped.
        /// The return value is the outcome of the last save attempted, and is false if none ran.
        /// For example, with three pending entries where the third save fails, it returns false
        /// even though two were queued. The context is used only for the address in log messages.
        /// </summary>
        private bool SendingToThread(HttpListenerContext context, ref HardwareThread hardwareThread)
        {
            bool result = true;
            bool sendRecordOk = false;
            BrirariaClocks.ClockRecord clockRecord;

            try
            {

                foreach (ClockRecordWithStatus crec in recordList.Where(c => c.isDumped != true)) //Send to thread
                {
                    // When the thread expects images, an entry without ImageData is skipped,
                    // because result turns false for it.
                    if (hardwareThread.GetIoImageState)
                        result = (crec.clockRecord.ImageData != null);

                    if (result)
                    {
                        clockRecord = crec.clockRecord;
                        sendRecordOk = hardwareThread.SaveRecordToFileClientMode(clockRecord, false);

                        try
                        {
                            if (sendRecordOk)
                            {
                                hardwareThread.CrecClientModeFace.Add(clockRecord);
                                // Marking the entry dumped keeps it out of later sends and out of
                                // the ID matching in ProcessPost.
                                crec.isDumped = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            _logProvider.Log($"SendingToThread Error1 : \r\n {context.Request.RemoteEndPoint.Address.ToString().Trim()} \t {ex.Message}", LogLevel.Error);
                            sendRecordOk = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logProvider.Log($"SendingToThread Error2 : \r\n {context.Request.RemoteEndPoint.Address.ToString().Trim()} \t {ex.Message}", LogLevel.Error);
            }

            return sendRecordOk;
        }

        /// <summary>
        /// Writes the text as ASCII bytes with status 200 under _sendOkLock. If writing fails, it
        /// sets 500 instead.
        /// </summary>
        private void SendOk(ref HttpListenerContext context, string deviceText = "Ok")
        {
            lock (_sendOkLock)
            {
                byte[] responseArray = new byte[16384];


                try
                {
                    responseArray = System.Text.Encoding.ASCII.GetBytes(deviceText);
                    context.Response.StatusCode = 200;
                    context.Response.OutputStream.Write(responseArray, 0, responseArray.Length);
                    context.Response.OutputStream.Flush();
                }
                catch (Exception ex)
                {
                    string err = ex.Message;
                    context.Response.StatusCode = 500;
                }

                responseArray = null;
            }
        }
       
        /// <summary>
        /// Resynchronises a device clock that has fallen behind. The port is taken from
        /// ClientModeDeviceIPList by exact serial match, or from GetHardwarePortBySerial when the
        /// list has no positive port. The device time is reset to local time only when it lags by
        /// more than 2 minutes. For example, local 10:05 against device 10:02 is 3 minutes, so the
        /// time is set. A device that is ahead gives a negative difference and is left alone.
        /// </summary>
        private void HttpShowDateTime(string ip, string hardwareSerial)
        {
            int port = 0;
            try
            {
                var specificItem = ClientModeDeviceIPList.FirstOrDefault(p => p.DeviceSerial.Equals(hardwareSerial));

                if (specificItem != null && specificItem.Port > 0)
                    port = specificItem.Port;
                else
                    port = GetHardwarePortBySerial(hardwareSerial);

                DateTime dt = GetDateTime(ip, port);

                if ((DateTime.Now - dt).TotalMinutes > 2)
                {
                    _logProvider.Log($"HttpShowDateTime -> Port : {port} - Datetime : {dt}", LogLevel.Information);

                    SetDateTime(ip, port, DateTime.Now);
                }
            }
            catch (Exception ex)
            {
                // GetDateTime throws InvalidRecordException for every failure, after logging any
                // exception itself, so that type is not logged again here.
                if (!(ex is BrirariaClocks.InvalidRecordException))
                    _logProvider.Log($"HttpShowDateTime : {ex.Message} - Port : {port} - hardwareSerial : {hardwareSerial} - Ip : {ip} - Method : {MethodBase.GetCurrentMethod().Name}", LogLevel.Error);
            }
        }

        /// <summary>
        /// Connects through ZkConnector, reads the time for _deviceId and disconnects on both the
        /// success and failure paths. Seconds are dropped, so a device time of 10:02:47 comes back
        /// as 10:02:00. Every failure, including a refused connection, ends in a new
        /// InvalidRecordException, because the one thrown inside the try is caught and logged
        /// first.
        /// </summary>
        private DateTime GetDateTime(string remotIp, int port)
        {
            try
            {
                if (ZkConnector.Connect_Net(remotIp, port))
                {
                    int year = 0;
                    int month = 0;
                    int day = 0;
                    int hour = 0;
                    int minute = 0;
                    int second = 0;
                    DateTime dateTime;
                    CultureInfo provider = CultureInfo.InvariantCulture;

                    if (ZkConnector.GetDeviceTime(_deviceId, ref year, ref month, ref day, ref hour, ref minute, ref second))
                    {
                        // The invariant culture's calendar is the Gregorian calendar, so the
                        // fields are taken as Gregorian values.
                        dateTime = new DateTime(year, month, day, hour, minute, 00, provider.Calendar);
                    }
                    else
                    {
                        ZkConnector.Disconnect();
                        throw new BrirariaClocks.InvalidRecordException("Can't get device DateTime");
                    }

                    ZkConnector.Disconnect();
                    return dateTime;
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                _logProvider.Log($"GetDateTime error : {ex.Message} - Port : {port} - RemotIp : {remotIp}", LogLevel.Error);
            }

            throw new BrirariaClocks.InvalidRecordException("Can't get device DateTime");
        }

        /// <summary>
        /// Returns true once the connection opened and SetDeviceTime2 and Disconnect did not throw;
        /// SetDeviceTime2's own return value is not checked.
        /// </summary>
        private bool SetDateTime(string remotIp, int port, DateTime dateTime)
        {
            try
            {
                if (ZkConnector.Connect_Net(remotIp, port))
                {
                    ZkConnector.SetDeviceTime2(_deviceId, dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
                    ZkConnector.Disconnect();

                    return true;
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                _logProvider.Log($"SetDateTime error : {ex.Message} - Port : {port} - RemotIp : {remotIp}", LogLevel.Error);
            }

            return false;
        }

        /// <summary>
        /// Copies application settings from the database into the service's fields, then resolves
        /// this service's port and name through GetServiceInfo. A missing settings row throws
        /// before the service lookup, so both steps are skipped and only a log entry remains.
        /// </summary>
        void LoadSettingItems()
        {
            try
            {
                using (EOSDB sqlDb = new EOSDB(_appConnectionString))
                {
                    Settings newSettings = sqlDb.GetApplicationSettings();
                    if (newSettings != null)
                    {
                        _hasTodayPcCheckActivityPermission = Common.CheckPcCheckActivityPermission(sqlDb, (int)newSettings.PcCheckActivationDays);
                        HasPingControl = newSettings.HasPingControl;
                        DeviceRepeatCheck = newSettings.DeviceRepeatCheck;
                        DeviceRepeatCheckDuration = (int)newSettings.DeviceRepeatCheckDuration;
                        _DateType = newSettings.DateType;
                    }
                    else throw new Exception("Setting table is empty");

                    string serviceName = string.Empty;
                    CommonService.ServicePort = GetServiceInfo(sqlDb, CommonService.ServiceId, out serviceName);
                    CommonService.ServiceName = serviceName;
                    // The resolved port is mirrored into Common.ServicePort so both holders carry
                    // the same value.
                    Common.ServicePort = CommonService.ServicePort;
                }
            }
            catch (Exception ex)
            {
                _logProvider.Log($"LoadSettingItems() : {ex.Message} , _appConnectionString {_appConnectionString}", LogLevel.Error);
            }
        }

        /// <summary>
        /// Builds a binary reply frame: the 8 bytes of "RTLOG003", two 4-byte lengths in
        /// BitConverter's machine byte order, the JSON text in UTF-8 and one zero byte. For a
        /// 60-byte JSON the fields are 65 and 61 and the frame is 77 bytes long.
        /// </summary>
        private byte[] GetResultArrey(string Log_id)
        {
            byte[] Result = new byte[0];

            byte[] header = Encoding.UTF8.GetBytes("RTLOG003");
            string json = "{"
                + Environment.NewLine + "  \"log_id\": \"" + Log_id + "\"," + Environment.NewLine
                + "  \"result\": \"OK\"," + Environment.NewLine
                + "  \"mode\": \"nothing\"" + Environment.NewLine + "}";
            byte[] payload = Encoding.UTF8.GetBytes(json);
            using (var stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(header, 0, header.Length);
                    // payload+5 equals the bytes that follow this field: the 4-byte second field,
                    // the payload and the trailing zero.
                    writer.Write(BitConverter.GetBytes(payload.Length + 5).ToArray());
                    // payload+1 covers the JSON plus the terminating zero byte written last.
                    writer.Write(BitConverter.GetBytes(payload.Length + 1).ToArray());
                    writer.Write(payload, 0, payload.Length);
                    writer.Write((byte)0);
                }

                Result = stream.ToArray();
            }

            return Result;
        }

        /// <summary>
        /// Accept callback for the Hysoon listener, run under _hysoonSocketLock. It sends a fixed
        /// request, reads one reply of up to 1024 bytes, and parses that reply as a record for the
        /// thread whose IP matches the remote address. Each handled path closes the socket and
        /// calls BeginAcceptSocket again, so the listener keeps accepting one connection per
        /// callback.
        /// </summary>
        private void AcceptRecordHysoon(IAsyncResult ar)
        {
            lock (_hysoonSocketLock)
            {

                bool result = false;
                Socket socket = _tcpListenerHysoon.EndAcceptSocket(ar);
                byte[] RecieveBuffer = new byte[1024];

                if (socket != null && !socket.Connected)
                {
                    socket.Close();
                    _tcpListenerHysoon.BeginAcceptSocket(new AsyncCallback(AcceptRecordHysoon), null);
                    return;
                }

                int sent, size;
                try
                {
                    // The request bytes are a fixed hex string converted by
                    // Common.StringToByteArray. The reply is read with a single Receive call.
                    sent = socket.Send(Common.StringToByteArray("55aa00a900000000000000000000a80100"));
                    size = socket.Receive(RecieveBuffer);
                }
                catch (SocketException ex)
                {
                    _logProvider.Log($"AcceptRecord Error : \r\n {ex.Message}", LogLevel.Error);
                    socket.Close();
                    _tcpListenerHysoon.BeginAcceptSocket(new AsyncCallback(AcceptRecordHysoon), null);
                    return;
                }

                if (size != 0)
                {
                    
                    // Shrinking the buffer to the received size keeps the unused tail out of the
                    // parse.
                    Array.Resize(ref RecieveBuffer, size);
                    try
                    {
                        BrirariaClocks.HysoonRecord clockRecord = BrirariaClocks.HysoonRecord.Parse(RecieveBuffer);

                        // This return still passes through the finally block below, which closes
                        // the socket and re-arms the listener.
                        if (clockRecord == null || !socket.Connected)
                            return;

                        // The hardware thread is found by comparing the trimmed IP of its
                        // TCPIPConnection with the socket's remote address.
                        var specificHardwareThread = HardwareThreads.Where(ht => ((BrirariaClocks.TCPIPConnection)ht.Hardware.Connection).IP.Trim().Equals(((IPEndPoint)socket.RemoteEndPoint).Address.ToString().Trim())).FirstOrDefault();

                        if (specificHardwareThread != null && specificHardwareThread.Started)
                        {
                            BrirariaClocks.ClockRecord tempRecord = GetClockRecord(clockRecord, true);

                            // On a successful save, the record is queued for the thread, and the
                            // device gets its own OK reply followed by a fixed zero block. On a
                            // failed save nothing is sent and the socket is simply closed.
                            result = specificHardwareThread.SaveRecordToFileClientMode(tempRecord, false);

                            if (result)
                            {
                                specificHardwareThread.CrecClientModeFace.Add(tempRecord);
                                sent = socket.Send(Common.StringToByteArray(clockRecord.GetOkReply()));
                            }


                            try
                            {
                                if (result)
                                    sent = socket.Send(Common.StringToByteArray("00000000000000000000000000000000"));//send ok to hysoon
                            }
                            catch (Exception ex)
                            {
                                _logProvider.Log($"AcceptRecord Error1 : \r\n {((IPEndPoint)socket.RemoteEndPoint).Address.ToString().Trim()} \t {ex.Message}", LogLevel.Error);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        _logProvider.Log($"AcceptRecord Error2 : \r\n {((IPEndPoint)socket.RemoteEndPoint).Address.ToString().Trim()} \t {ex.Message}", LogLevel.Error);
                    }
                    finally
                    {
                        size = 0;
                        try
                        {
                            if (socket != null && socket.Connected)
                                socket.Close();

                            _tcpListenerHysoon.BeginAcceptSocket(new AsyncCallback(AcceptRecordHysoon), null);
                        }
                        catch (Exception ex)
                        {
                            _logProvider.Log($"AcceptRecord Error3 : \r\n {((IPEndPoint)socket.RemoteEndPoint).Address.ToString().Trim()} \t {ex.Message}", LogLevel.Error);
                        }
                    }
                }
                else
                {
                    socket.Close();
                    _tcpListenerHysoon.BeginAcceptSocket(new AsyncCallback(AcceptRecordHysoon), null);
                }
            }
        }

        /// <summary>
        /// Restarts the UCSAPI server on VirdiPort: it stops any running server, then starts it
        /// again. A positive ErrorCode is logged as four hex digits, for example 26 as "001A", and
        /// ends the call. With no _ucsAPI, it does nothing.
        /// </summary>
        private void ConnectVirdiDevices()
        {
            try
            {
                if (_ucsAPI == null)
                    return;

                _ucsAPI.ServerStop();
                _ucsAPI.ServerStart(9999, VirdiPort);

                if (_ucsAPI.ErrorCode > 0)
                {
                    _logProvider.Log(
                        $"Can not run server on port: {VirdiPort}: \r\n {_ucsAPI.ErrorCode.ToString("X4")}", LogLevel.Error);
                    return;
                }
                else
                {
                    _logProvider.Log(
                        $"Connect and run server on port: {VirdiPort}: \r\n {_ucsAPI.ErrorCode.ToString("X4")}", LogLevel.Information);
                }
            }
            catch (Exception ex)
            {
                _logProvider.Log($"ActivateVirdiOperation Error : \r\n {ex.Message}", LogLevel.Error);
            }
        }

        /// <summary>
        /// Copies ID, DateTime and RawData into a new ClockRecord with IOType Unknown. With
        /// isHysoon set, the cast requires myRecord to be a HysoonRecord and throws
        /// InvalidCastException otherwise.
        /// </summary>
        private BrirariaClocks.ClockRecord GetClockRecord(BrirariaClocks.Record myRecord, bool isHysoon)
        {
            BrirariaClocks.Record record = isHysoon ? (BrirariaClocks.HysoonRecord)myRecord : myRecord;

            return new BrirariaClocks.ClockRecord()
            {
                ID = record.ID,
                DateTime = record.DateTime,
                RawData = record.RawData,
                IOType = BrirariaClocks.IOType.Unknown
            };
        }

        /// <summary>
        /// Accepts device connections on ServerModePort_StShine on every interface. Each connection
        /// is wrapped in a clock by CreateClientClock, and the device's serial is read from it. A
        /// clock is added to _clientClockList only when RefreshHardwaresForClientModeDevice accepts
        /// it. After each accepted connection, stopped Clock threads and dead clocks are cleared,
        /// and the loop sleeps 2 seconds.
        /// </summary>
        private void WorkerStShineClientModeListenerThread(object hs)
        {
            string serial = string.Empty;

            try
            {
                _clientListener = new TcpListener(IPAddress.Any, ServerModePort_StShine);
                _clientListener?.Start();
                _continueClient = true;

                while (_continue)
                {
                    try
                    {
                        while (_continueClient)
                        {
                            // AcceptTcpClient blocks, so the stop flags are only checked again
                            // after the next connection arrives.
                            TcpClient tcpClient = _clientListener.AcceptTcpClient();

                            if (!tcpClient.Connected || !_continueClient)
                                continue;

                            BrirariaClocks.Clock m_clock = CreateClientClock(tcpClient.Client);

                            if (m_clock != null)
                            {
                                try
                                {
                                    serial = m_clock.Connected ? m_clock.GetSerial() : string.Empty;
                                }
                                catch (Exception ex)
                                {
                                    serial = string.Empty;

                                    // Errors mentioning a disposed object are not logged, and
                                    // nothing is logged once client mode is stopping.
                                    if (_continueClient && !ex.Message.Contains("Cannot access a disposed object."))
                                        _logProvider.Log($"WorkerClientListenerThreadMethod Error1 : \r\n {ex.Message}", LogLevel.Error);
                                }

                                // An empty serial or "0" means the device could not be identified,
                                // and the clock is not registered.
                                if (!string.IsNullOrEmpty(serial) && !serial.Equals("0"))
                                {
                                    if (((HardwareService)hs).RefreshHardwaresForClientModeDevice(m_clock, serial, true))
                                        AddClockToList(m_clock);
                                }
                            }

                            StopClientHardwareThread(true, BRIRARIA.DataAccessLayer.Hardware.HardwareTypes.Clock);
                            RemoveDeathClockFromList(false, BRIRARIA.DataAccessLayer.Hardware.HardwareTypes.Clock);
                            Thread.Sleep(2000);

                        }
                    }
                    catch (Exception ex)
                    {
                        if (_continueClient)
                            _logProvider.Log($"WorkerClientListenerThreadMethod Error2 : \r\n {ex}", LogLevel.Error);
                    }
                }
            }
            catch (Exception)
            {
                // A failure outside the inner loop, such as the listener failing to start, ends
                // the worker; the finally block then stops and clears the listener.
                _continueClient = false;
            }
            finally
            {
                _clientListener?.Stop();
                _clientListener = null;
            }
        }

        /// <summary>
        /// On each pass over ClientModeDeviceIPList, it builds a fresh StFaceZ client clock for
        /// every configured IP and port and tries to connect. The clock is registered through
        /// RefreshHardwaresForClientModeDevice and kept in ClientStFaceZClockList when accepted.
        /// The pass then clears stopped StFaceZ threads and dead clocks, and sleeps 10 seconds plus
        /// a penalty. The penalty is 50 seconds after a connect error or a rejected registration,
        /// and a later successful registration resets it to 0. So a pass ending in failure waits 60
        /// seconds, and one ending in success waits 10.
        /// </summary>
        private void WorkerClientModeClockCreatorThread(object hs)
        {
            string serial = string.Empty;
            int port = 0;
            int additionalTime = 0;

            try
            {
                _continueClientModeFaceZ = true;

                while (_continue)
                {
                    try
                    {
                        // With no configured devices, the list is checked again every 3 seconds.
                        if (ClientModeDeviceIPList.Count == 0)
                        {
                            Thread.Sleep(3000);
                            continue;
                        }

                        int totalHardware = 0;
                        foreach (var item in ClientModeDeviceIPList)
                        {
                            // The existing clock for this IP is found by trimmed IpAddress. If it
                            // is connected, reading its time probes the link, and an error is only
                            // logged.
                            ClockList isIpExist = ClientStFaceZClockList.FirstOrDefault(hasIP => ((BrirariaClocks.StFaceZ)hasIP.Clock).IpAddress.Trim().Equals(item.IP.Trim()));
                            if(isIpExist.Clock != null)
                            {
                                //Check Connection
                                try
                                {
                                    if (isIpExist.Clock.Connected)
                                        isIpExist.Clock.GetDateTime();
                                }
                                catch(Exception ex)
                                {
                                    _logProvider.Log($"3->WorkerClientModeClockCreatorThread GetDateTime Error : \r\n {ex.Message}", LogLevel.Error);

                                }
                            }

                            // Looks up the first entry with the same trimmed serial, which can be
                            // this item itself or an earlier entry that shares its serial.
                            var specificItem = ClientModeDeviceIPList.FirstOrDefault(p => p.DeviceSerial.Trim().Equals(item.DeviceSerial.Trim()));

                            if (specificItem != null && specificItem.Port > 0)
                            {
                                port = specificItem.Port;
                            }
                            else
                            {
                                port = GetHardwarePortBySerial(item.DeviceSerial);
                                // The looked-up port is stored back on the item, so later passes
                                // take it from the list.
                                item.Port = port;
                            }

                            var m_clock = CreateClientClock(item.IP.Trim(), port , readTimeout:10000 , writeTimeout: 3000);
                            
                            if (m_clock != null)
                            {
                                // Up to three connect attempts; the loop breaks after the first
                                // Connect that does not throw. An already connected clock passes
                                // all three iterations without action.
                                for (int i = 0; i < 3; i++)
                                {
                                    try
                                    {
                                        if (!m_clock.Connected)
                                        {
                                            m_clock.Connect();
                                            break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        _logProvider.Log("WorkerClientModeClockCreatorThread Error1 : \r\n " + ex.Message + "- \r\n Inner : " + ex.InnerException?.Message, LogLevel.Error);
                                        additionalTime = 50000;
                                    }
                                }

                                // Registration is attempted whether or not connecting succeeded; a
                                // rejected clock is disposed, and the penalty is set.
                                if (!string.IsNullOrEmpty(item.DeviceSerial))
                                {
                                    if (((HardwareService)hs).RefreshHardwaresForClientModeDevice(m_clock, item.DeviceSerial, false))
                                    {
                                        AddStFaceZToList(m_clock);
                                        _logProvider.Log($"AddStFaceZToList thread created successfully: \r\n Port : {port}- ClientStFaceZClockList count: {ClientStFaceZClockList?.Count} ", LogLevel.Information);
                                        additionalTime = 0;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            m_clock.Dispose();
                                            additionalTime = 50000;
                                        }
                                        catch { }

                                    }

                                }
                            }
                        }


                        StopClientHardwareThread(true , BRIRARIA.DataAccessLayer.Hardware.HardwareTypes.StFaceZ );
                        RemoveDeathClockFromList(false, BRIRARIA.DataAccessLayer.Hardware.HardwareTypes.StFaceZ);
                        Thread.Sleep(10000+ additionalTime);

                    }
                    catch (Exception ex)
                    {
                        if (_continueClientModeFaceZ)
                            _logProvider.Log($"WorkerClientListenerThreadMethod Error2 : \r\n {ex}", LogLevel.Error);
                        // Clearing the flag means later errors in this loop are no longer logged;
                        // the loop itself continues while _continue holds.
                        _continueClientModeFaceZ = false;
                    }

                }
            }
            catch (Exception ex)
            {
                _continueClientModeFaceZ = false;
                string err = ex.Message;
                _logProvider.Log($"WorkerClientListenerThreadMethod Error3 : \r\n {err}", LogLevel.Error);
            }
        }

        /// <summary>
        /// Runs the clock-tools communication server on this worker thread; the argument is not
        /// used.
        /// </summary>
        private void WorkerForClockToolsCommunicationThread(object hs)
        {
            StartForClockToolsCommunicationServer();
        }

        /// <summary>
        /// Rebuilds a DateTime from its date and the given time pattern, then parses it back. With
        /// the default "HH:mm:ss", fractions of a second are dropped. With "HH:mm", 10:02:47
        /// becomes 10:02:00. If the round trip throws, the input is returned unchanged.
        /// </summary>
        private DateTime FormatDateTime(DateTime datetime, string formatTime = "HH:mm:ss")
        {
            // Sets the calling thread's culture to invariant, and it stays set after the call.
            // Convert.ToDateTime below parses with that culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            string res;
            DateTime result;

            try

            {
                res = datetime.ToString(@"yyyy-MM-dd " + formatTime, CultureInfo.InvariantCulture);
                result = Convert.ToDateTime(res);
            }
            catch (Exception)
            {
                result = datetime;
            }
            return result;
        }

        /// <summary>
        /// Ignores null; otherwise it appends the clock to _clientClockList as a live entry with
        /// IsDeath false.
        /// </summary>
        private void AddClockToList(BrirariaClocks.Device clock)
        {
            if (clock == null)
                return;

            ClockList list = new ClockList();
            list.Clock = clock;
            list.IsDeath = false;

            _clientClockList.Add(list);
        }

        /// <summary>
        /// Same as AddClockToList, but for StFaceZ clocks, which go into ClientStFaceZClockList.
        /// </summary>
        private void AddStFaceZToList(BrirariaClocks.StFaceZ clock)
        {
            if (clock == null)
                return;

            ClockList list = new ClockList();
            list.Clock = clock;
            list.IsDeath = false;

            ClientStFaceZClockList.Add(list);
        }
    }
}
