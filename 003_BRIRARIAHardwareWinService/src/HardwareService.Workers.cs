/*
 * Runs the service's background work: a worker loop drains a prioritized job queue, and every 200
 * passes it also runs periodic tasks. Those tasks are trial expiry, minute-aligned WinKart and
 * hardware refreshes, device clock alignment and per-group record processing threads. Socket and
 * hardware event handlers only enqueue jobs, so the work behind them runs on the worker thread.
 * The record processing threads read ClockRecord rows, save each one through WinKart and mark
 * processed ids in batched UPDATEs. They post progress jobs back onto the same queue. StopService
 * clears the loop flags and tears down hardware threads, listeners, client clock lists and other
 * servers. It also empties ClientClockLists through RemoveDeathClockFromList.
 */
using System;
using ClockRecord = BRIRARIA.DataAccessLayer.Hardware.ClockRecord;
using TCPIPConnection = BrirariaClocks.TCPIPConnection;
using ReceiveTextEventArgs = Briraria.LockAdaptor.Controls.ReceiveTextEventArgs;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using BRIRARIA.Utils;
using BRIRARIA.Utils.Service;
using BRIRARIA.Hardware.WinService.Facilities.Log;
using BrirariaClocks;
using BRIRARIA.DataAccessLayer.Hardware;
using Encoding = System.Text.Encoding;
using Thread = System.Threading.Thread;

namespace BRIRARIA.Hardware.WinService
{
   
    public partial class HardwareService
    {
        /// <summary>
        /// Flags entries of ClientClockLists as dead and disposes them, then removes every flagged
        /// entry in one pass after the loop. An entry is dead when no serial could be read for it:
        /// the device is not connected, GetSerial returned empty, reading threw, or removeALL is
        /// true. When removeALL is true, no serial is ever read, so every entry goes through the
        /// dispose branch matching hardwareType.
        /// </summary>
        private void RemoveDeathClockFromList(bool removeALL, HardwareTypes hardwareType)
        {
            var serial = string.Empty;
            // The count is taken once; the list is not shrunk inside the loop because removal is
            // deferred to RemoveAll below, so indices stay valid.
            int count = ClientClockLists.Count;

            for (int i = 0; i < count; i++)
            {
                try
                {
                    if (!removeALL)
                    {
                        #region HardwareClock
                        if (hardwareType == HardwareTypes.Clock)
                        {
                            // The entry is cast to the type named by hardwareType. An entry of
                            // another type throws here, which leaves serial empty through the
                            // catch below.
                            if (((Clock)ClientClockLists[i].Clock).Connected)
                                serial = ((BrirariaClocks.Hardware)ClientClockLists[i].Clock).GetSerial();
                        }
                        #endregion

                        #region HardwareStFaceZ
                        else if (hardwareType == HardwareTypes.StFaceZ)
                        {
                            if (((StFaceZ)ClientClockLists[i].Clock).Connected)
                                serial = ((BrirariaClocks.Hardware)ClientClockLists[i].Clock).GetSerial();
                        }
                        #endregion

                        #region HardwareStEseye
                        else if (hardwareType == HardwareTypes.StESeye)
                        {
                            if (((StESeye)ClientClockLists[i].Clock).Connected)
                                serial = ((BrirariaClocks.Hardware)ClientClockLists[i].Clock).GetSerial();
                        }
                        #endregion

                        if (!string.IsNullOrEmpty(serial))
                        {
                            // Only the numeric characters of the serial are kept; a non-empty
                            // result marks the device as alive for this pass.
                            serial = Common.GetNumericChars(serial).ToString();
                        }
                    }
                }
                catch (Exception ex)
                {
                    serial = string.Empty;
                    _logProvider.Log($"RemoveDeathClockFromList , GetSerial Error : \r\n {ex.Message}", LogLevel.Error);
                }

                // Reached with an empty serial for disconnected devices, failed reads and the
                // removeALL case.
                if (string.IsNullOrEmpty(serial))
                {
                    try
                    {
                        #region MyRegion

                        if (hardwareType == HardwareTypes.Clock)
                        {
                            // The entry is copied out, flagged and written back into the list, so
                            // the flag is kept even when the element type is a value type.
                            var t1 = ClientClockLists[i];
                            t1.IsDeath = true;
                            ClientClockLists[i] = t1;

                            ((Clock)t1.Clock)?.Dispose();
                        }

                        #endregion

                        #region MyRegion

                        else if (hardwareType == HardwareTypes.StFaceZ)
                        {
                            var t2 = ClientClockLists[i];
                            t2.IsDeath = true;
                            ClientClockLists[i] = t2;

                            ((StFaceZ)t2.Clock)?.Dispose();
                        }

                        #endregion

                        #region MyRegion

                        else if (hardwareType == HardwareTypes.StESeye)
                        {
                            var t3 = ClientClockLists[i];
                            t3.IsDeath = true;
                            ClientClockLists[i] = t3;

                            ((StESeye)t3.Clock)?.Dispose();
                        }

                        #endregion
                    }
                    catch (Exception ex)
                    {
                        _logProvider.Log($"RemoveDeathClockFromList , Dispose clock Error : \r\n {ex.Message}", LogLevel.Error);
                    }
                }

                // Reset per entry so a serial read for one device cannot keep the next one alive.
                serial = string.Empty;
            }

            try
            {
                // Removing after the loop avoids shifting indices while iterating; entries flagged
                // before a dispose failure are still removed here.
                if (ClientClockLists.Count > 0)
                    ClientClockLists.RemoveAll(n => n.IsDeath);
            }
            catch (Exception ex)
            {
                _logProvider.Log($"RemoveDeathClockFromList , RemoveAll Error : \r\n {ex.Message}", LogLevel.Error);
            }
        }

        /// <summary>
        /// Wraps an already accepted socket in a TCPIPConnection and builds a Clock or an StESeye
        /// on it. Null is returned for a null or disconnected socket, or for any other hardware
        /// type. WaitBeforeRead takes MaxRecordsOfEachPacket, the same value the record loop below
        /// sleeps on between records.
        /// </summary>
        private Device CreateClientClock(HardwareTypes hardware, Socket clientSocket, int hardwareId = 1, int port = 0)
        {
            if (clientSocket == null)
                return null;

            TCPIPConnection connection = null;
            Device clock = null;

            if (clientSocket.Connected)
            {
                connection = new TCPIPConnection(clientSocket) { WaitBeforeRead = MaxRecordsOfEachPacket };
                if (hardware == HardwareTypes.Clock)
                {
                    clock = new Clock(connection, BrirariaClocks.ProtocolType.P251, 1, BrirariaClocks.ProtocolType.P101)
                    {
                    };
                }
                else if (hardware == HardwareTypes.StESeye)
                    clock = new StESeye(connection, hardwareId) { NetPort = port };
            }

            // Still null when the socket was not connected or hardware matched neither branch.
            return clock;
        }

        /// <summary>
        /// Socket-only form that always builds a Clock with the same protocol pair as the Clock
        /// branch above.
        /// </summary>
        private Clock CreateClientClock(Socket clientSocket)
        {
            if (clientSocket == null)
                return null;

            TCPIPConnection connection = null;
            Clock clock = null;
            if (clientSocket.Connected)
            {
                connection = new TCPIPConnection(clientSocket) { WaitBeforeRead = MaxRecordsOfEachPacket };
                clock = new Clock(connection, BrirariaClocks.ProtocolType.P251, 1, BrirariaClocks.ProtocolType.P101);
            }

            return clock;
        }

        /// <summary>
        /// Builds an StFaceZ that connects out to ip and port, rather than using an accepted
        /// socket, and uses the service's _deviceId. An address shorter than seven characters after
        /// trimming is rejected; seven is the length of the shortest dotted IPv4 text such as
        /// 1.1.1.1.
        /// </summary>
        private StFaceZ CreateClientClock(string ip, int port, int readTimeout = 10000, int writeTimeout = 3000)
        {
            if (string.IsNullOrEmpty(ip) || ip.Trim().Length < 7)
                return null;

            TCPIPConnection connection = null;
            StFaceZ clock = null;

            if (!string.IsNullOrEmpty(ip) && ip.Trim().Length >= 7)
            {
                connection = new TCPIPConnection(ip, port, readTimeout, writeTimeout) { WaitBeforeRead = MaxRecordsOfEachPacket };
                clock = new StFaceZ(connection, _deviceId);
            }

            return clock;
        }

        /// <summary>
        /// Says whether the periodic refresh is due, by measuring milliseconds since
        /// _lastReadDateTimeTickCount against _nextRefreshTickCount. Environment.TickCount wraps
        /// from int.MaxValue to int.MinValue, so the second branch subtracts unchecked. For
        /// example, last = int.MaxValue - 1000 and now = int.MinValue + 500 gives 1501 ms elapsed.
        /// Equal tick counts never trigger a refresh.
        /// </summary>
        private bool MustRefresh()
        {
            var mustRefresh = false;
            var nowTickCount = Environment.TickCount;

            if (nowTickCount > _lastReadDateTimeTickCount)
                mustRefresh = nowTickCount - _lastReadDateTimeTickCount >= _nextRefreshTickCount;
            else if (nowTickCount < _lastReadDateTimeTickCount)
                mustRefresh = unchecked(nowTickCount - _lastReadDateTimeTickCount) >= _nextRefreshTickCount;

            // The next interval is the time left to the next whole minute, e.g. at second 45 it
            // becomes 15000 ms, so later refreshes land near minute boundaries.
            if (mustRefresh)
                _nextRefreshTickCount = (60 - DateTime.Now.Second) * 1000;

            return mustRefresh;
        }

        /// <summary>
        /// Same wrap-safe elapsed-time test as MustRefresh, on its own timestamp and interval.
        /// After it fires once, the interval becomes a fixed 30 minutes (1,800,000 ms).
        /// </summary>
        private bool MustRefreshAutomaticAdjustDateTime()
        {
            var mustRefresh = false;
            var nowTickCount = Environment.TickCount;

            if (nowTickCount > _lastReadDateTimeTickCountForAutomaticAdjustDateTime)
                mustRefresh = nowTickCount - _lastReadDateTimeTickCountForAutomaticAdjustDateTime >= _nextRefreshTickCountForAutomaticAdjustDateTime;
            else if (nowTickCount < _lastReadDateTimeTickCountForAutomaticAdjustDateTime)
                mustRefresh = unchecked(nowTickCount - _lastReadDateTimeTickCountForAutomaticAdjustDateTime) >= _nextRefreshTickCountForAutomaticAdjustDateTime;

            if (mustRefresh)
                _nextRefreshTickCountForAutomaticAdjustDateTime = 30 * 60 * 1000;

            return mustRefresh;
        }

        /// <summary>
        /// Only true after a refresh has set _mustDoCheckDateTime and CheckDateTimeTickCount ms
        /// have passed since that refresh. It shares _lastReadDateTimeTickCount with MustRefresh,
        /// and CheckDateTime clears the flag so the check runs at most once per refresh.
        /// </summary>
        private bool MustCheckDateTime()
        {
            var mustCheck = false;

            if (!_mustDoCheckDateTime)
                return false;

            var nowTickCount = Environment.TickCount;

            if (nowTickCount > _lastReadDateTimeTickCount)
                mustCheck = nowTickCount - _lastReadDateTimeTickCount >= CheckDateTimeTickCount;
            else if (nowTickCount < _lastReadDateTimeTickCount)
                mustCheck = unchecked(nowTickCount - _lastReadDateTimeTickCount) >= CheckDateTimeTickCount;

            return mustCheck;
        }

        /// <summary>
        /// A group qualifies when it is active, or still owes its first level-1 run, and has been
        /// idle for RunWinKartIdleTime ms since LastGetRecordTickCount, using the same wrap-safe
        /// tick arithmetic.
        /// </summary>
        private bool MustRunWinKart(WinKartData wkd)
        {
            if (!wkd.IsActive && !wkd.IsIntelligentIOStateProcessingLevel1FirstActive)
                return false;

            var mustDo = false;
            var nowTickCount = Environment.TickCount;

            if (nowTickCount > wkd.LastGetRecordTickCount)
                mustDo = nowTickCount - wkd.LastGetRecordTickCount >= RunWinKartIdleTime;
            else if (nowTickCount < wkd.LastGetRecordTickCount)
                mustDo = unchecked(nowTickCount - wkd.LastGetRecordTickCount) >= RunWinKartIdleTime;

            return mustDo;
        }

        private void RunWinKartIntelligentIoStateProcessing(WinKartData wkd)
        {
            // With nothing new or a run already in progress, the idle timer is restarted so the
            // group is not re-checked until another idle period passes.
            if (!wkd.NewRecordsReady || wkd.IsInIntelligentIOStateProcessing)
            {
                wkd.LastGetRecordTickCount = Environment.TickCount;
                return;
            }

            // These flags are set on the worker thread before the new thread starts, so the next
            // worker pass cannot start a second run for the same group.
            wkd.IsInIntelligentIOStateProcessing = true;
            wkd.NewRecordsReady = false;
            wkd.IsIntelligentIOStateProcessingLevel1FirstActive = false;

            // Each run gets its own thread with the WinKartData passed as the start argument; it
            // clears IsInIntelligentIOStateProcessing when done.
            var workerThread = new Thread(WinKartThreadMethod);
            workerThread.Start(wkd);
        }

        /// <summary>
        /// Loads a group's ClockRecord rows, feeds each through WinKart.SaveRecord in
        /// RecordDateTime order, and marks the handled ids with WinKartIISP flags in batched
        /// UPDATEs. It also queues progress jobs. Canceled or _continue going false stops the loop
        /// after the current record's batch is written.
        /// </summary>
        private void WinKartThreadMethod(object data)
        {
            var wkd = (WinKartData)data;
            wkd.Canceled = false;

            // One record object is reused for every progress job of this run, with only IISPState
            // changing.
            var informaition = new WinKartIISPRecord
            {
                HardwareGroupId = wkd.HardwareGroupId,
                HardwareGroupName = wkd.HardwareGroupName,
            };

            try
            {
                if (wkd.WinKart != null)
                {
                    List<ClockRecord> clockRecords = new List<ClockRecord>();

                    using (SqlConnection con = new SqlConnection(_appConnectionString))
                    {
                        con.Open();
                        var cmd = con.CreateCommand();

                        // Level-1-first reads only rows not yet marked WinKartIISP1. Otherwise it
                        // reads every row of the group from the earliest row with WinKartIISP2 = 0
                        // onward, already marked rows included, so later records are replayed in
                        // time order. With no such row, Min is NULL and nothing is read.
                        if (wkd.IISP == IntelligentIOStateProcessing.ProcessingLevel1First)
                        {
                            cmd.CommandText = "Select ClockRecordId,HardwareId," +
                                "HardwareAddress,HardwareCode,RecordDateTime,RecordRawData " +
                                "From ClockRecord Where HardwareGroupId=@HardwareGroupId and " +
                                "WinKartIISP1=0 Order By RecordDateTime";
                        }
                        else
                        {
                            cmd.CommandText = "Select ClockRecordId,HardwareId," +
                                "HardwareAddress,HardwareCode,RecordDateTime,RecordRawData " +
                                "From ClockRecord Where HardwareGroupId=@HardwareGroupId and " +
                                "RecordDateTime>=(Select Min(RecordDateTime) From ClockRecord " +
                                "Where HardwareGroupId=@HardwareGroupId and WinKartIISP2=0) " +
                                "Order By RecordDateTime";
                        }

                        cmd.Parameters.AddWithValue("@HardwareGroupId", wkd.HardwareGroupId);
                        // All rows are buffered into clockRecords and the reader is closed before
                        // saving starts, so the connection is released during the slow part.
                        SqlDataReader dr = cmd.ExecuteReader();
                        try
                        {
                            if (dr.HasRows)
                            {
                                while (dr.Read())
                                {
                                    // Ordinals follow the SELECT column order; a NULL in any of
                                    // these columns throws and ends the run through the outer
                                    // catch.
                                    var clockRecord = new ClockRecord()
                                    {
                                        ClockRecordId = dr.GetInt32(0),
                                        HardwareId = dr.GetInt32(1),
                                        HardwareAddress = dr.GetInt32(2),
                                        HardwareCode = dr.GetInt32(3),
                                        RecordDateTime = dr.GetDateTime(4),
                                        RecordRawData = dr.GetString(5)
                                    };
                                    clockRecords.Add(clockRecord);
                                }
                            }
                        }
                        finally
                        {
                            dr.Close();
                        }
                    }

                    if (clockRecords.Count > 0)
                    {
                        var lastProgress = 0;
                        // BeginSavingRecords is paired with EndSavingRecords in the finally below,
                        // so an exception mid-loop still ends the saving session.
                        wkd.WinKart.BeginSavingRecords();
                        try
                        {

                        var cnt = 0;
                        // f and l are the first and last ClockRecordId of the current run of
                        // consecutive ids, with -1 meaning no run is open. cnt counts ids written
                        // into the IN list in sb, while sb1 collects BETWEEN ranges.
                        int f = -1, l = -1;

                        var addStr = string.Empty;
                        // Level-2 modes and above also set WinKartIISP2, so the level-2 query's
                        // starting point moves forward.
                        if (wkd.IISP >= IntelligentIOStateProcessing.ProcessingLevel2First)
                            addStr = ",WinKartIISP2=1";

                        var sb = new System.Text.StringBuilder();
                        var sb1 = new System.Text.StringBuilder();
                        sb.Append("(");

                        for (var i = 0; i < clockRecords.Count; i++)
                        {
                            try
                            {
                                BrirariaClocks.ClockRecord cr;
                                try
                                {
                                    // The raw text is parsed first. On failure it is turned into
                                    // code page 1252 bytes and tried as an HDLC frame. If that
                                    // also fails, Parse runs again so its exception reaches the
                                    // catch below and is logged.
                                    cr = BrirariaClocks.ClockRecord.Parse(clockRecords[i].RecordRawData, clockRecords[i].RecordDateTime);
                                }
                                catch
                                {
                                    var ascii = Encoding.GetEncoding(1252);
                                    byte[] data1 = ascii.GetBytes(clockRecords[i].RecordRawData);

                                    if (!BrirariaClocks.ClockRecord.TryParseHdlc(data1, out cr, false))
                                    {
                                        cr = BrirariaClocks.ClockRecord.Parse(clockRecords[i].RecordRawData, clockRecords[i].RecordDateTime);
                                    }
                                }

                                var cardNo = string.Empty;
                                if (!wkd.WinKart.SaveRecord(cr, clockRecords[i].HardwareId, clockRecords[i].HardwareAddress, 
                                        (int)clockRecords[i].HardwareCode, true, out string accountingError, string.Empty,
                                        false, out cardNo))
                                {
                                    _logProvider.Log($"WinKart IIS SaveRecord Error : \r\n {wkd.WinKart.LastError}",
                                                 LogLevel.Error);
                                }
                            }
                            catch (Exception ex)
                            {
                                _logProvider.Log($"WinKart IIS SaveRecord Error : \r\n {ex}", LogLevel.Error);
                            }

                            // The id is tracked whether or not the save succeeded, so a record
                            // that failed to save is still marked in the UPDATE.
                            if (f == -1)
                                f = l = clockRecords[i].ClockRecordId;
                            else
                            {
                                // l is advanced to the id expected next. A mismatch, or the last
                                // record, closes the run. Example with ids 5,6,7,9: at id 9, l is
                                // 8. Since l - f = 3, the range "Between 5 AND 7" goes to sb1 and
                                // 9 goes to the IN list.
                                l++;
                                if (l != clockRecords[i].ClockRecordId || i + 1 >= clockRecords.Count)
                                {
                                    // A run holding one id: that id and the current one both go
                                    // into the IN list. For example f = 5 followed by id 8 appends
                                    // "5,8" and counts 2.
                                    if (l - f == 1)
                                    {
                                        if (cnt > 0)
                                            sb.Append(",");
                                        sb.Append($"{f},{clockRecords[i].ClockRecordId}");
                                        f = l = -1;
                                        cnt += 2;
                                    }
                                    else
                                    {
                                        if (sb1.Length != 0)
                                            sb1.Append(" OR ");
                                        sb1.Append("ClockRecordId Between " + f + " AND " + (l - 1));
                                        if (cnt > 0)
                                            sb.Append(",");
                                        sb.Append(clockRecords[i].ClockRecordId);
                                        cnt++;
                                        f = l = -1;
                                    }
                                }
                            }

                            // A batch is written when the service stops, the run is canceled, the
                            // IN list reaches 500 ids or the last record has been handled. The
                            // ranges in sb1 are not counted toward the 500.
                            if ((!_continue || wkd.Canceled || cnt >= 500) || i + 1 >= clockRecords.Count)
                            {
                                // A run still open at flush time is closed with l as its end; a
                                // run that has just started gives "Between f AND f".
                                if (f != -1)
                                {
                                    if (sb1.Length != 0)
                                        sb1.Append(" OR ");
                                    sb1.Append("ClockRecordId Between " + f + " AND " + l);
                                }

                                sb.Append(")");

                                using (SqlConnection lcon = new SqlConnection(_appConnectionString))
                                {
                                    lcon.Open();
                                    var cmd = lcon.CreateCommand();

                                    cmd.CommandText = "Update ClockRecord " +
                                                  "Set WinKartIISP1=1" + addStr;

                                    // Each flush has at least one id, either from an open run or
                                    // from a closed run that raised cnt. The IN list and the
                                    // ranges are joined with OR.
                                    if (cnt > 0)
                                    {
                                        cmd.CommandText += " Where ClockRecordId in" + sb;
                                        if (sb1.Length > 0)
                                            cmd.CommandText += " OR " + sb1;
                                    }
                                    else if (sb1.Length > 0)
                                        cmd.CommandText += " Where " + sb1;

                                    cmd.ExecuteNonQuery();
                                }

                                // Builders and run markers are reset so the next batch starts
                                // empty.
                                cnt = 0;
                                sb.Length = 0;
                                sb.Append("(");
                                f = l = -1;
                                sb1.Length = 0;
                            }

                            #region SendProgress

                            // Integer percent of records handled before this one, e.g. i = 37 of
                            // 200 gives 18. A job is queued when the percent changes or SendState
                            // asks for an immediate update.
                            var progress = i * 100 / clockRecords.Count;
                            if (lastProgress != progress || wkd.SendState)
                            {
                                wkd.SendState = false;
                                informaition.IISPState = progress;
                                _jobs.AddJob(new ServiceJob(ThreadPriority.AboveNormal, ServiceJobKind.WinKartIISP, informaition));
                                lastProgress = progress;
                            }
                            #endregion

                            // The check comes after the flush above, so a stop or cancel still
                            // marks the records handled so far.
                            if (!_continue || wkd.Canceled)
                                break;

                            // Paces the loop by sleeping MaxRecordsOfEachPacket ms per record.
                            Thread.Sleep(MaxRecordsOfEachPacket);
                        }

                        }
                        finally
                        {
                            wkd.WinKart.EndSavingRecords();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logProvider.Log($"WinKart IIS SaveRecord Error : \r\n {ex}", LogLevel.Error);
            }
            finally
            {
                // Runs on every exit path: a final 100 progress job is queued and the in-progress
                // flag is cleared, so the group can be scheduled again.
                informaition.IISPState = 100;
                _jobs.AddJob(new ServiceJob(ThreadPriority.AboveNormal, ServiceJobKind.WinKartIISP, informaition));
                wkd.IsInIntelligentIOStateProcessing = false;
            }
        }

        /// <summary>
        /// Aligns device clocks through SetDateTime jobs. AlwaysAdjust pushes the service's current
        /// time to every hardware thread more than one minute off. The other mode picks the
        /// connected device whose clock is closest to the others and pushes its time to the rest.
        /// Clearing _mustDoCheckDateTime first limits this to once per refresh.
        /// </summary>
        private void CheckDateTime()
        {
            _mustDoCheckDateTime = false;

            if (AutomaticAdjustDateTimeState == AutomaticAdjustDateTime.AlwaysAdjust)
            {
                var now = DateTime.Now;
                var hardwareJob = new HardwareJob(ThreadPriority.Highest, HardwareJobKind.SetDateTime, now,
                    now, 1);

                foreach (var ht in HardwareThreads)
                    if (Math.Abs(ht.DateTime.Subtract(now).TotalMinutes) > 1)
                        ht.AddJob(hardwareJob);
            }
            else
            {
                // diffs[i, k] holds the absolute minute difference between devices i and k, and
                // column lens holds row i's total. Only devices whose last state is Connected take
                // part.
                var lens = HardwareThreads.Count;
                var hdts = new DateTime[lens];
                var finds = new bool[lens];
                var diffs = new double[lens, lens + 1];

                for (var i = 0; i < lens; i++)
                    if (HardwareThreads[i].LastHardwareState == HardwareStateType.Connected)
                    {
                        finds[i] = true;
                        hdts[i] = HardwareThreads[i].DateTime;
                    }
                    else
                        finds[i] = false;

                // Pass 0 computes totals and drops devices whose total is above the average. Pass
                // 1 recomputes totals among the survivors and picks the smallest.
                for (var j = 0; j < 2; j++)
                {
                    for (var i = 0; i < lens; i++)
                    {
                        if (finds[i])
                        {
                            double sum = 0;
                            for (var k = 0; k < lens; k++)
                            {
                                if (i == k || !finds[k])
                                    diffs[i, k] = 0;
                                else
                                {
                                    diffs[i, k] = Math.Abs(hdts[i].Subtract(hdts[k]).TotalMinutes);
                                    sum += diffs[i, k];
                                }
                            }

                            diffs[i, lens] = sum;
                        }
                    }

                    if (j == 0)
                    {
                        double avg = 0;
                        for (var i = 0; i < lens; i++)
                            if (finds[i])
                                avg += diffs[i, lens];
                        // The sum is divided by the total thread count, disconnected ones
                        // included. Example with clocks A = 10:00, B = 10:01, C = 10:30: totals
                        // are 31, 30 and 59, and the average is 40, so C is dropped. In pass 1, A
                        // and B both total 1.
                        avg /= lens;

                        for (var i = 0; i < lens; i++)
                            if (finds[i])
                                finds[i] = diffs[i, lens] <= avg;
                    }
                    else
                    {
                        var minIndex = -1;
                        var minValue = double.MaxValue;

                        // The strict comparison keeps the first index on ties, so A is chosen in
                        // the example above.
                        for (var i = 0; i < lens; i++)
                            if (finds[i] && diffs[i, lens] < minValue)
                            {
                                minValue = diffs[i, lens];
                                minIndex = i;
                            }

                        if (minIndex != -1)
                        {
                            // The job carries the chosen device's time and the service's current
                            // time.
                            var hardwareJob = new HardwareJob(ThreadPriority.Highest, HardwareJobKind.SetDateTime, hdts[minIndex],
                                DateTime.Now, 1);

                            // Only devices more than one minute off are set. In the example, B (1
                            // minute) is left alone and C (30 minutes) is set. Disconnected
                            // devices still hold a default DateTime in hdts, so they also receive
                            // the job.
                            for (var i = 0; i < HardwareThreads.Count; i++)
                                if (i != minIndex && Math.Abs(hdts[minIndex].Subtract(hdts[i]).TotalMinutes) > 1)
                                    HardwareThreads[i].AddJob(hardwareJob);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Main service loop: each pass handles at most one queued job and sleeps 5 ms. Every 200
        /// passes, at least about a second, it also runs the periodic checks. It stops when
        /// _continue is cleared, or ends on an exception thrown outside the inner try.
        /// </summary>
        private void WorkerThreadMethod()
        {
            // Starting at 200 makes the periodic block run on the very first pass.
            int checkDateTimeCounter = 200;
           
            try
            {
                {
                    while (_continue)
                    {
                        if (checkDateTimeCounter >= 200)
                        {
                            checkDateTimeCounter = 0;
                            try
                            {
                                if (_applicationLock.IsTrialVersion)
                                    CheckTrial();    // بررسی زمان آزمایشی سرویس

                                if (MustRefresh())     // آیا باید به روزسانی شود؟
                                {
                                    if (!_firstWinKartLoad)
                                        RefreshWinKart();  // ری فرش کردن اطلاعات محاسباتی وینکارت

                                    // The timestamp is taken before RefreshHardwares, so the next
                                    // interval and the date-time check delay are measured from the
                                    // start of this refresh.
                                    _lastReadDateTimeTickCount = Environment.TickCount;
                                    RefreshHardwares(string.Empty);          // بروزسانی سخت افزارها
                                    // Arms MustCheckDateTime for this refresh cycle.
                                    _mustDoCheckDateTime = true;
                                }

                                // Short-circuit order matters. MustRefreshAutomaticAdjustDateTime
                                // resets its interval whenever it returns true, so it is only
                                // evaluated once the other two conditions hold.
                                if (AutomaticAdjustDateTimeState != AutomaticAdjustDateTime.NotAdjust
                                    && MustCheckDateTime()
                                    && MustRefreshAutomaticAdjustDateTime()
                                )
                                {
                                    _lastReadDateTimeTickCountForAutomaticAdjustDateTime = Environment.TickCount;
                                    CheckDateTime();
                                }

                                #region WinKart IIS

                                // Where is lazy, so each group's eligibility is tested just before
                                // RunWinKartIntelligentIoStateProcessing may start its thread.
                                foreach (var wkd in _hardwareGroupsWinkart.Values.Where(MustRunWinKart))
                                {
                                    RunWinKartIntelligentIoStateProcessing(wkd);
                                }
                                #endregion
                            }
                            catch(Exception ex)
                            {
                                // Errors in the periodic block are logged and the loop continues.
                                _logProvider.Log($"Hardware Service Error : \r\n {ex}", LogLevel.Error);                                
                            }
                        }

                        checkDateTimeCounter++;

                        #region پردازش دستورات دریافتی و تغییر وضعیت سخت افزار

                        // پردازش دستورات درخواستی و رخدادها
                        ServiceJob job = _jobs.GetJob();
                        // A null job means the queue is empty; the loop only sleeps.
                        if (job != null)
                        {
                            // Each kind's Data is cast to the type its producer enqueued: the
                            // state and socket handlers below, and the progress jobs from
                            // WinKartThreadMethod.
                            switch (job.JobKind)
                            {
                                case ServiceJobKind.HardwareStateChanged:   // پردازش تغییر وضعیت سخت افزار
                                    ProcessHardwareStateChanged((HardwareStateEventArgs)job.Data);
                                    break;
                                case ServiceJobKind.ReceivedCommand:        // پردازش دستور دریافتی از برنامه
                                    ProcessReceivedCommand((ReceiveTextEventArgs)job.Data);
                                    break;
                                case ServiceJobKind.ClientDisconnected:     // پردازش خروج کاربر
                                    Logout((string)job.Data);
                                    break;
                                case ServiceJobKind.WinKartIISP:
                                    SendWinKartIISP((WinKartIISPRecord)job.Data);
                                    break;
                            }
                        }
                        #endregion

                        Thread.Sleep(5);
                    }
                }
            }
            catch (Exception ex)
            {
                _logProvider.Log($"Hardware Service Error : \r\n {ex}", LogLevel.Error);
            }
        }

        /// <summary>
        /// Stops the whole service once the current time reaches or passes the trial expiry date.
        /// </summary>
        private void CheckTrial()
        {
            if (DateTime.Now.CompareTo(_applicationLock.TrialExpireDate) >= 0)
            {
                StopService();
                _logProvider.Log("** CheckTrial()-> Stop Service successfully **", LogLevel.Information);
            }
        }

        /// <summary>
        /// Shuts everything down. It first clears the loop flags, then releases hardware threads,
        /// listeners, the worker thread, the job queue, export applications, users, client clock
        /// lists and listener threads, and finally the Virdi and log-server resources.
        /// _serviceUsers is set to null near the end, so a later call returns at the null check.
        /// </summary>
        public void StopService()
        {
            if (_serviceUsers == null)
                return;

            // Clearing these flags lets the worker loop and the client listener loops leave on
            // their next check.
            _continue = false;
            _continueClient = false;
            _continueFace122Client = false;
            _continueClientModeFaceZ = false;

            if (_tcpListenerStFace_120_160 != null && _tcpListenerStFace_120_160.IsListening)
            {
                _tcpListenerStFace_120_160.Stop();
                _tcpListenerStFace_120_160 = null;
            }

            // Works from index 0 until the list is empty. Each step is guarded separately so one
            // failing device does not skip the rest of its cleanup.
            while (HardwareThreads.Count > 0)
            {
                try
                {
                    // StFaceZ devices are disabled before their thread is stopped.
                    if (HardwareThreads[0].HardwareType == HardwareTypes.StFaceZ)
                        ((StFaceZ)HardwareThreads[0].Hardware).SetDeviceEnable = false;
                }
                catch (Exception)
                {
                    // ignored
                }

                try
                {
                    HardwareThreads[0].Stop();
                    _logProvider.Log("** StopService() -> HardwareThreads[0].Stop() **", LogLevel.Information);
                }
                catch
                {
                    // ignored
                }

                try
                {
                    HardwareThreads[0].Hardware.Dispose();
                }
                catch (Exception)
                {
                    // ignored
                }

                try
                {
                    HardwareThreads.RemoveAt(0);
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            _listenerSocket?.Stop();
            _clientListener?.Stop();

            // Gives the worker thread up to 5 s to finish its current pass before the job queue it
            // reads from is disposed.
            _workerThread?.Join(5000);
            _jobs?.Dispose();
          
            foreach (var serviceExportApplication in _serviceExportApplications)
            {
                serviceExportApplication.Dispose();
            }
            _serviceExportApplications.Clear();
            _serviceExportApplications = null;
           
            _serviceUsers.Clear();
            _serviceUsers = null;

            try { if (SupremaClientModeActivate) BrirariaClocks.BSSDK.BS_StopServerApp(); }
            catch { }

            #region DisposeClient
            try
            {
                // removeALL = true flags and disposes every client clock entry of each type and
                // then removes them.
                RemoveDeathClockFromList(true, HardwareTypes.Clock);
                RemoveDeathClockFromList(true, HardwareTypes.StFaceZ);
                RemoveDeathClockFromList(true, HardwareTypes.StESeye);
            }
            catch { }
            #endregion

            if (_clientClockList != null)
            {
                if (_clientClockList.Count > 0)
                    _clientClockList.Clear();

                // Capacity 0 releases the lists' backing arrays, not only their items.
                _clientClockList.Capacity = 0;
            }

            if (recordList != null)
            {
                if (recordList.Count > 0)
                    recordList.Clear();

                recordList.Capacity = 0;
            }

            if (ClientModeDeviceIPList != null)
            {
                if (ClientModeDeviceIPList.Count > 0)
                    ClientModeDeviceIPList.Clear();

                ClientModeDeviceIPList.Capacity = 0;
            }

            if (_clientListenerThread != null)
            {
                _clientListenerThread.Abort();
                _clientListenerThread = null;
            }

            if (_clientListenerFace122Thread != null)
            {
                _clientListenerFace122Thread.Abort();
                _clientListenerFace122Thread = null;
            }

            if (_clientModeFaceListenerThread != null)
            {
                _clientModeFaceListenerThread.Abort();
                _clientModeFaceListenerThread = null;
            }

            _tcpListenerHysoon = null;

            if (_workerThread != null)
            {
                _workerThread.Abort();
                _workerThread = null;
            }

            #region _listenerForClockToolsCommunication
            try
            {
                if (_listenerForClockToolsCommunicationThread != null)
                {
                    _listenerForClockToolsCommunicationThread.Abort();
                    _listenerForClockToolsCommunicationThread = null;
                }
            }
            catch { }
            #endregion

            #region Virdi
            if (VirdiActivate && _ucsAPI != null)
                DisposeVirdiServer();  // بستن ارتباط سرور ویردی
            #endregion

            #region AdvizDevice
            if (Face122ClientModeActivate)
            {
                if (_logServer != null)
                {
                    // The timer is disabled and disposed before the log server is disposed.
                    // WaitOne then blocks until _stopEvent is signaled.
                    _timer.Enabled = false;
                    _timer.Dispose();
                    _timer = null;

                    _logServer.Dispose();  // پایان کار
                    _stopEvent.WaitOne();
                    _stopEvent?.Set();
                }
            }
            #endregion
        }

        /// <summary>
        /// Maps hardware state changes to queue priorities. Connection, date-time, record and
        /// custom-message events get AboveNormal. Errors and last-dumped items get Normal. Model,
        /// firmware version and any other state get BelowNormal.
        /// </summary>
        private static ThreadPriority GetHardwareStateChangePriority(HardwareStateType hs)
        {
            switch (hs)
            {
                case HardwareStateType.Connected:
                case HardwareStateType.Disconnected:
                case HardwareStateType.GetDateTime:
                case HardwareStateType.GetRecord:
                case HardwareStateType.CustomMessage:
                    return ThreadPriority.AboveNormal;

                case HardwareStateType.Error:
                case HardwareStateType.GetCustomerLastDumpedItems:
                    return ThreadPriority.Normal;

                case HardwareStateType.GetModel:
                case HardwareStateType.GetFirmwareVersion:
                default:
                    return ThreadPriority.BelowNormal;
            }
        }

        // هنگام تغییر وضعیت سخت افزار اینترفیس
        // ایجاد می شود.
        private void OnHardwareStateChanged(object sender, HardwareStateEventArgs e)
        {
            // The event is only queued; the worker thread processes it with the priority chosen
            // above.
            _jobs.AddJob(new ServiceJob(GetHardwareStateChangePriority(e.HardwareStateType), ServiceJobKind.HardwareStateChanged, e));
        }

        // هنگامی که برنامه کلاینت فرمانی را ارسال کند
        // این متد فراخوانی می شود.
        private void listenerSocket_OnReceiveText(ReceiveTextEventArgs receiveTextEventArgs)
        {
            // Client commands are queued at Highest priority, ahead of hardware events.
            _jobs.AddJob(new ServiceJob(ThreadPriority.Highest, ServiceJobKind.ReceivedCommand, receiveTextEventArgs));
        }

        // وقتی که برنامه کلاینت اتصال را قطع کند
        // این متد فراخوانی می شود.
        private void listenerSocket_OnDisconnected(object socket)
        {
            // The disconnect is queued at Highest; the worker passes Data to Logout as a string.
            _jobs.AddJob(new ServiceJob(ThreadPriority.Highest, ServiceJobKind.ClientDisconnected, socket));
        }

        // هنگامی که برنامه کلاینت به هر دلیلی خطای
        // تولید کند این متد فراخوانی می شود
        private void listenerSocket_OnError(object socket)
        {
            // The argument carries the error text. Forced-close messages from a client dropping
            // its connection are not logged.
            if (((string)socket).Contains("An existing connection was forcibly closed by the remote host"))
                return;


            _logProvider.Log($"ListenerSocket Error Error : \r\n {(string)socket}", LogLevel.Error);
        }

        // ارسال یک دستور به تمامی برنامه های کلاینتی
        private void SendAllMonitors(string data)
        {
            // Sends the same data to the RemoteEndPoint of each connected service user.
            foreach (ServiceUser serviceUser in _serviceUsers)
            {
                _listenerSocket.Send(serviceUser.RemoteEndPoint, data);
            }
        }  

        /// <summary>
        /// Marks a single stored record as WinKartIISP1 so the level-1 query above no longer
        /// selects it. The first row matching hardware id, record id and record time is updated,
        /// and nothing happens when no row matches.
        /// </summary>
        private void SetWinKartIISP1(BrirariaClocks.ClockRecord clockRecord, int hardwareId)
        {
            using (var db = new EOSDB(_appConnectionString))
            {
                var clockRecords =
                    db.ClockRecords.FirstOrDefault(r => r.HardwareId == hardwareId && r.RecordId == clockRecord.ID &&
                    r.RecordDateTime == clockRecord.DateTime);
                if (clockRecords != null)
                {
                    clockRecords.WinKartIISP1 = 1;
                    db.SubmitChanges();
                }            
            }
        }
    }
}
