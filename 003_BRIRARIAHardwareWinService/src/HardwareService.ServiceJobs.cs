/*
 * Turns remote clock commands into prioritised jobs for per-device hardware threads, and stops and
 * removes those threads on request. Each command handler parses its text payload with
 * HardwareDataRecord.TryPars and queues a HardwareJob on the HardwareThread whose HardwareId
 * matches; date-time commands can instead target every thread. StopHardwareThread stops and
 * disposes one thread off the caller's thread, and drops a client-mode StFaceZ clock from
 * ClientStFaceZClockList by IP. StopClientHardwareThread works under _face120_160_PostSocketLock:
 * it reads each matching thread's serial to decide which to stop, then removes the stopped ones
 * from HardwareThreads. The nested classes and enums hold user data, connected clients and queued
 * service work.
 */
using System;
using TCPIPConnection = BrirariaClocks.TCPIPConnection;
using User = BRIRARIA.DataAccessLayer.Hardware.User;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using BRIRARIA.Hardware.WinService.Facilities.Log;
using BRIRARIA.Utils.Service;
using BrirariaClocks;
using BRIRARIA.DataAccessLayer.Hardware;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Data.SqlClient;
using BRIRARIA.Utils;
using BRIRARIA.DataAccessLayer.Hardware.Entity_Framework;
using BRIRARIA.Hardware.WinService;
using System.Collections.Concurrent;

namespace BRIRARIA.Hardware.WinService
{
    public partial class HardwareService
    {
        /// <summary>
        /// Per-user record; HasServicePermission checks UserServicePerms against the permissions a
        /// caller asks for.
        /// </summary>
        private class UserData
        {
            public int UserId { get; set; }
            public UserType UserType { get; set; }
            public string UserName { get; set; }
            public string UserPass { get; set; }
            public bool IsActive { get; set; }
            public int UserServicePerms { get; set; }

            /// <summary>
            /// Delegates to User.HasServicePermission, passing this user's stored permission value
            /// and every requested permission; the static method decides whether one or all must
            /// match.
            /// </summary>
            public bool HasServicePermission(
                params int[] requiredServicePermissions)
            {
                return User.HasServicePermission(UserServicePerms,
                    requiredServicePermissions);
            }

            /// <summary>
            /// The field is readonly, so the list can be filled or cleared but never replaced, and
            /// holders of a reference always see the same list.
            /// </summary>
            public readonly List<int> UserActiveHardwares = new List<int>();
        }

        /// <summary>
        /// Pairs a user's data with the remote endpoint string of the connection it came in on.
        /// </summary>
        private class ServiceUser
        {
            public UserData UserData { get; set; }
            public string RemoteEndPoint { get; set; }
        }

        /// <summary>
        /// A unit of service work: a kind, a thread priority and an untyped payload whose type
        /// depends on JobKind.
        /// </summary>
        private class ServiceJob : BRIRARIA.Utils.IThreadSafeJob
        {
            public ThreadPriority Priority { get; set; }
            public ServiceJobKind JobKind { get; set; }
            public object Data { get; set; }

            public ServiceJob(
                ThreadPriority priority,
                ServiceJobKind jobKind,
                object data)
            {
                this.Priority = priority;
                this.JobKind = jobKind;
                this.Data = data;
            }
        }

        private enum ServiceJobKind
        {
            HardwareStateChanged,
            ReceivedCommand,
            ClientDisconnected,
            WinKartIISP,
        }

        /// <summary>
        /// Queues a highest-priority auto-recovery job for one device. If the payload does not
        /// parse, or no thread has the record's HardwareId, nothing happens and no error is
        /// reported.
        /// </summary>
        private void ActivateAutoRecovery(string remoteEndPoint, string data)
        {
            HardwareDataRecord hardwareDataRecord;

            if (HardwareDataRecord.TryPars(data, out hardwareDataRecord) == true)
            {
                HardwareJob job = new HardwareJob(ThreadPriority.Highest,
                    HardwareJobKind.ActivateAutoRecovery, hardwareDataRecord,
                    DateTime.Now, 1);

                // Only the first thread with a matching id gets the job; the break stops a
                // duplicate id from receiving it twice.
                foreach (HardwareThread hardwareThread in HardwareThreads)
                {
                    if (hardwareDataRecord.HardwareId == hardwareThread.HardwareId)
                    {
                        hardwareThread.AddJob(job);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as ActivateAutoRecovery, but the queued job kind is ResetSetupPassword and the
        /// whole parsed record travels as its data.
        /// </summary>
        private void ResetSetupPassword(string remoteEndPoint, string data)
        {
            HardwareDataRecord hardwareDataRecord;

            if (HardwareDataRecord.TryPars(data, out hardwareDataRecord) == true)
            {
                HardwareJob job = new HardwareJob(ThreadPriority.Highest,
                    HardwareJobKind.ResetSetupPassword, hardwareDataRecord,
                    DateTime.Now, 1);

                foreach (HardwareThread hardwareThread in HardwareThreads)
                {
                    if (hardwareDataRecord.HardwareId == hardwareThread.HardwareId)
                    {
                        hardwareThread.AddJob(job);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as ActivateAutoRecovery, with job kind SetDaylightSaving and the parsed record
        /// as data.
        /// </summary>
        private void SetDaylightSaving(string remoteEndPoint, string data)
        {
            HardwareDataRecord hardwareDataRecord;

            if (HardwareDataRecord.TryPars(data, out hardwareDataRecord) == true)
            {
                HardwareJob job = new HardwareJob(ThreadPriority.Highest,
                    HardwareJobKind.SetDaylightSaving, hardwareDataRecord,
                    DateTime.Now, 1);

                foreach (HardwareThread hardwareThread in HardwareThreads)
                {
                    if (hardwareDataRecord.HardwareId == hardwareThread.HardwareId)
                    {
                        hardwareThread.AddJob(job);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Queues a set-date-time job for one device, or for all devices when the record's
        /// HardwareId is 0.
        /// </summary>
        private void SetDateTime(string remoteEndPoint, string data)
        {
            HardwareDataRecord hardwareDataRecord;
            if (HardwareDataRecord.TryPars(data, out hardwareDataRecord) == true)
            {
                // Only the parsed DateTime is passed on, not the full record, so the thread's
                // handler gets a date value rather than a HardwareDataRecord.
                HardwareJob job = new HardwareJob(ThreadPriority.Highest,
                    HardwareJobKind.SetDateTime, hardwareDataRecord.DateTime,
                    DateTime.Now, 1);

                // HardwareId 0 means broadcast. With ids 3, 5 and 7 running, id 0 queues the job
                // on all three, and all three get the same job instance; id 5 queues it only on
                // the thread with id 5 and stops looking.
                bool allHardware =
                    (hardwareDataRecord.HardwareId == 0);
                foreach (HardwareThread hardwareThread in HardwareThreads)
                {
                    if (allHardware == true)
                        hardwareThread.AddJob(job);
                    else if (hardwareDataRecord.HardwareId == hardwareThread.HardwareId)
                    {
                        hardwareThread.AddJob(job);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Asks one device, or all when HardwareId is 0, for its current date and time. The record
        /// is parsed only to find the target; none of its other fields reach the job.
        /// </summary>
        private void GetDateTime(string remoteEndPoint, string data)
        {
            HardwareDataRecord hardwareDataRecord;

            if (HardwareDataRecord.TryPars(data, out hardwareDataRecord) == true)
            {
                // Uses the three-argument HardwareJob constructor with null data, unlike the other
                // handlers, which also pass DateTime.Now and 1.
                HardwareJob job = new HardwareJob(ThreadPriority.Highest,
                    HardwareJobKind.GetDateTime, null);

                bool allHardware =
                    (hardwareDataRecord.HardwareId == 0);
                foreach (HardwareThread hardwareThread in HardwareThreads)
                {
                    if (allHardware == true)
                        hardwareThread.AddJob(job);
                    else if (hardwareDataRecord.HardwareId == hardwareThread.HardwareId)
                    {
                        hardwareThread.AddJob(job);
                        break;
                    }
                }
            }
        }

        private enum Face160_120_Keys
        {
            SN,
            Stamp,
            OpStamp,
            Table,
            PhotoStamp
        }

        enum DownLoadTypeFromDB
        {
            /// <summary>
            /// Version is pinned to 0, so the later members count on from it: Manager 1 up to
            /// ServiceVersion 5.
            /// </summary>
            Version = 0,
            Manager,
            Service,
            HasPermissionUpdate,
            ServiceUpdated,
            ServiceVersion
        }

        /// <summary>
        /// Static, so one value is shared by every HardwareService instance in the process.
        /// </summary>
        static bool _virdiEventAdded = false;

        /// <summary>
        /// Stops the thread for hardwareId and returns whether Stop and Dispose both succeeded. It
        /// returns false when HardwareThreads is null or empty, or when any exception reaches the
        /// outer catch.
        /// </summary>
        private async Task<bool> StopHardwareThread(int hardwareId)
        {
            try
            {
                bool? result = false;
                if (HardwareThreads != null && HardwareThreads.Count > 0)
                {
                    // First throws when no thread has this id; the outer catch then turns that
                    // into a false result.
                    HardwareThread hardwareThread =
                        HardwareThreads.Where(h => h.HardwareId == hardwareId).First();

                    if (hardwareThread != null)
                    {
                        _logProvider.Log("** StopHardwareThread() -> StopHardware(hardwareThread) **",
                            LogLevel.Information);

                        // Awaited before the client-list cleanup, so the device is stopped and
                        // disposed before its entry is removed.
                        result = await StopHardware(hardwareThread);

                        try
                        {
                            #region remove client client terminals from list

                            // PLEASE DON'T REMOVE INSIDE TRY CATCH BECAUSE LINQ QUERY IS INSIDE.                            
                            if (hardwareThread.HardwareType ==
                                DataAccessLayer.Hardware.HardwareTypes.StFaceZ &&
                                hardwareThread.IsClientMode == true)
                            {
                                if (ClientStFaceZClockList.Count > 0)
                                {
                                    // Marked disposable before the IP lookup, so the flag is set
                                    // even if the lookup or removal below throws.
                                    hardwareThread.AllowDispose = true;
                                    string currentThreadIP =
                                        ((TCPIPConnection)hardwareThread.Hardware.Connection).IP;

                                    // The thread's connection is cast to TCPIPConnection and its
                                    // IP is matched against each listed clock's StFaceZ IpAddress;
                                    // an entry of another clock type or connection type makes the
                                    // cast throw into the catch below.
                                    ClockList currentItem =
                                        ClientStFaceZClockList.FirstOrDefault(item =>
                                            ((StFaceZ)item.Clock).IpAddress.Equals(currentThreadIP));

                                    if (currentItem.Clock != null)
                                        ClientStFaceZClockList.Remove(currentItem);
                                }
                            }

                            #endregion
                        }
                        catch (Exception exc)
                        {
                            string str = exc.Message;
                            str = null;
                        }

                        hardwareThread = null;
                    }
                }

                // result starts as false and is replaced only by StopHardware's answer, so the
                // null fallback is never what decides the value.
                return result ?? false;
            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// Runs Stop and then Hardware.Dispose on a task-pool thread so a slow device does not
        /// block the caller. Returns true only when neither call threw.
        /// </summary>
        private static async Task<bool> StopHardware(HardwareThread hardwareThread)
        {
            try
            {
                bool stopped = true;
                await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        hardwareThread.Stop();
                    }
                    catch
                    {
                        stopped = false;
                    }

                    try
                    {
                        // Dispose is attempted even when Stop threw; either failure alone makes
                        // the result false.
                        hardwareThread.Hardware.Dispose();
                    }
                    catch
                    {
                        stopped = false;
                    }
                });

                /* If everything is okay.
                 */
                return stopped;
            }
            catch (Exception exc)
            {
                string str = exc.Message;
                str = null;
            }

            return false;
        }

        /// <summary>
        /// Stops every thread of hardwareType whose IsClientMode equals onlyForClientMode, unless
        /// the device still answers with a serial. Returns true when at least one thread was
        /// stopped, and only then are stopped threads removed from HardwareThreads.
        /// </summary>
        private bool StopClientHardwareThread(bool onlyForClientMode,
            HardwareTypes hardwareType)
        {
            bool ret = false;

            string clientSerial = string.Empty;
            bool needRemove = false;

            // The lock covers the serial probes below, including their Thread.Sleep retries, so
            // other users of this lock can wait up to 2 seconds per Classic thread and 1 second
            // per StFaceZ or StESeye thread.
            lock (_face120_160_PostSocketLock)
            {
                // The query is lazy and runs inside the foreach; HardwareThreads is changed only
                // after the loop ends, so the enumeration is never broken by RemoveAll.
                var currentHT = HardwareThreads
                    .Where(item => item.IsClientMode == onlyForClientMode
                        && item.HardwareType == hardwareType);

                foreach (HardwareThread hardwareThread in currentHT)
                {
                    clientSerial = string.Empty;
                    // Set once any thread matches, so RemoveAll is skipped when the filter found
                    // nothing.
                    needRemove = true;

                    // A thread already marked disposable skips the serial probe and goes straight
                    // to being stopped.
                    if (hardwareThread.AllowDispose == false)
                    {
                        try
                        {
                            /* Simple.
                             */
                            if (hardwareType
                                    == DataAccessLayer.Hardware.HardwareTypes.Classic)
                            {
                                if (hardwareThread.HardwareType ==
                                    DataAccessLayer.Hardware.HardwareTypes.Classic)
                                {
                                    if (hardwareThread.Hardware.Connected == true)
                                    {
                                        clientSerial =
                                            ((BrirariaClocks.Hardware)hardwareThread.Hardware).GetSerial();

                                        if (string.IsNullOrEmpty(clientSerial) == true)
                                        {
                                            // One retry after 2 seconds when the first read comes
                                            // back empty; a disconnected Classic clock is marked
                                            // disposable without being asked.
                                            Thread.Sleep(2000);
                                            clientSerial = ((BrirariaClocks.Hardware)hardwareThread.Hardware).GetSerial();
                                        }
                                    }
                                    else
                                        hardwareThread.AllowDispose = true;
                                }
                            }
                            /* StFace.
                             */
                            else
                            {
                                // A requested type other than Classic, StFaceZ or StESeye reads no
                                // serial here, so clientSerial stays empty and the thread is
                                // marked disposable below.
                                if (hardwareThread.HardwareType ==
                                    DataAccessLayer.Hardware.HardwareTypes.StFaceZ)
                                {
                                    _logProvider.Log(string.Format("StopClientHardwareThread Connected : \r\n {0}",
                                        ((StFaceZ)hardwareThread.Hardware).Connected),
                                            LogLevel.Information);

                                    if (((StFaceZ)hardwareThread.Hardware).Connected == true)
                                    {
                                        clientSerial =
                                            ((BrirariaClocks.Hardware)hardwareThread.Hardware).GetSerial();

                                        // StFaceZ and StESeye retry after 1 second when the serial
                                        // is empty or "0"; Classic retries only on empty.
                                        if (string.IsNullOrEmpty(clientSerial) || clientSerial.Equals("0"))
                                        {
                                            Thread.Sleep(1000);
                                            clientSerial = ((BrirariaClocks.Hardware)hardwareThread.Hardware).GetSerial();
                                        }
                                    }
                                    else
                                        hardwareThread.AllowDispose = true;
                                }
                                else if (hardwareThread.HardwareType ==
                                DataAccessLayer.Hardware.HardwareTypes.StESeye)
                                {
                                    _logProvider.Log(string.Format("StopClientHardwareThread Connected : \r\n {0}",
                                        ((StESeye)hardwareThread.Hardware).Connected),
                                            LogLevel.Information);

                                    if (((StESeye)hardwareThread.Hardware).Connected == true)
                                    {
                                        clientSerial =
                                            ((BrirariaClocks.Hardware)hardwareThread.Hardware).GetSerial();

                                        if (string.IsNullOrEmpty(clientSerial) || clientSerial.Equals("0"))
                                        {
                                            Thread.Sleep(1000);
                                            clientSerial = ((BrirariaClocks.Hardware)hardwareThread.Hardware).GetSerial();
                                        }
                                    }
                                    else
                                        hardwareThread.AllowDispose = true;
                                }
                            }

                            // "0" counts as no serial, so a device answering "0" twice is stopped
                            // like a silent one.
                            if (clientSerial.Equals("0"))
                                clientSerial = string.Empty;

                            if (string.IsNullOrEmpty(clientSerial) == false)
                            {
                                clientSerial = 
                                BRIRARIA.Utils.Common.GetNumericChars(clientSerial)
                                    .ToString();

                                // A device that answers with a real serial is still live, so it is
                                // kept; for example "SN-0042" is reduced to its digits and the
                                // thread stays.
                                hardwareThread.AllowDispose = false;
                            }
                            else
                                hardwareThread.AllowDispose = true;
                        }
                        catch (Exception exc)
                        {
                            // A read that throws counts as no answer: the thread is marked
                            // disposable and the error is logged with the requested type.
                            hardwareThread.AllowDispose = true;
                            _logProvider.Log(string.Format("StopClientHardwareThread GetSerial Error : \r\n {0} - hardwareType : {1}", 
                                exc.Message, hardwareType), 
                                LogLevel.Error);
                        }
                    }

                    // Only Classic, StFaceZ and StESeye threads are stopped. A thread with a null
                    // Clock is not stopped but still counts as handled, so ret becomes true.
                    if (hardwareThread.AllowDispose == true)
                    {
                        if (hardwareThread.HardwareType ==
                            DataAccessLayer.Hardware.HardwareTypes.Classic ||
                            hardwareThread.HardwareType ==
                            DataAccessLayer.Hardware.HardwareTypes.StFaceZ ||
                            hardwareThread.HardwareType ==
                            DataAccessLayer.Hardware.HardwareTypes.StESeye)
                        {
                            try
                            {
                                if (hardwareThread.Clock != null)
                                {
                                    hardwareThread.Stop();
                                    _logProvider.Log("** StopClientHardwareThread() **", LogLevel.Information);
                                }

                                ret = true;
                            }
                            catch (Exception)
                            {
                                // If Stop throws, the flag is cleared, which keeps this thread out
                                // of RemoveAll and leaves it in HardwareThreads.
                                hardwareThread.AllowDispose = false;
                            }
                        }

                    }
                }

                try
                {

                    // With two client-mode Classic threads, one returning serial "A12" and one
                    // disconnected, only the disconnected one is stopped, ret is true, and
                    // RemoveAll drops just that thread because the other has AllowDispose false.
                    if (needRemove &&
                        ret &&
                        HardwareThreads.Count > 0)
                        HardwareThreads.RemoveAll(n => ((n.HardwareType == hardwareType) && (n.IsClientMode == onlyForClientMode) && (n.AllowDispose)));
                }
                catch (Exception exc)
                {
                    _logProvider.Log(string.Format("StopClientHardwareThread RemoveAll clock Error : \r\n {0} - hardwareType : {1}", 
                        exc.Message, hardwareType), 
                        LogLevel.Error);
                }
            }

            // True means at least one matching thread was handled for stopping; it does not mean
            // every matching thread was stopped.
            return ret;
        }
    }
}
