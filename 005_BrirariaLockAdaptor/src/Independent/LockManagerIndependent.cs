/*
 * Runs a license-lock service that takes connect, disconnect and text-command events, puts each on
 * a job queue, and handles them one at a time on a dedicated worker thread. In socket mode the
 * events come from a listening AsynchronousSocket. In Independent mode there is no socket: callers
 * push events through the public wrapper methods and read results from the LockRecord property.
 * Connected clients are tracked in _applications under _applicationsLock, and two timers first
 * move idle entries to _applicationsBackup and later drop them. Each parsed LockRecord command
 * goes to a verify, activate, deactivate, change-state or computer-id handler, which builds a
 * reply LockRecord and either sends it over the socket or stores it on LockRecord.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briraria.Logging;
using Briraria.LockAdaptor.Controls;
using Briraria.LockAdaptor.Common;
using Briraria.LockAdaptor.Properties;
using Briraria.LockAdaptor.Independent.Controls;
using System.Threading;

namespace Briraria.LockAdaptor.Independent
{
    internal class LockManagerIndependent
    {
        #region Fields

        /// <summary>
        /// Copied into every reply's CheckLockInterval. Also written over the
        /// "&lt;&gt;LOCKCHECKINTERVAL=0" placeholder in returned lock data, so the text becomes
        /// "&lt;&gt;LOCKCHECKINTERVAL=60".
        /// </summary>
        private const int _UdCheckLockInterval = 60;
        private readonly ILogProvider _logProvider;
        /// <summary>
        /// Exists only in socket mode. CreateListenerSocket replaces it whenever
        /// ListenerSocketOnError decides the listener must be rebuilt.
        /// </summary>
        private AsynchronousSocket _listenerSocket;
        /// <summary>
        /// Serializes calls to _listenerSocket.Send so that replies produced on different threads
        /// do not interleave on the socket.
        /// </summary>
        private readonly object _listenerSocketLock = new object();
        /// <summary>
        /// Filled by the socket event handlers and the Independent wrappers, and drained only by
        /// WorkerThreadMethod. It is created in Start, so Start must run before any event or
        /// wrapper call adds a job.
        /// </summary>
        private ThreadSafeJobManager<ServiceJob> _jobs;
        /// <summary>
        /// Holds one entry per connected endpoint. Each entry carries its application type, release
        /// date, last-activity time, max-instance flag and a cached LockControl. Most reads and
        /// writes are wrapped in _applicationsLock.
        /// </summary>
        private readonly List<ApplicationDataIndependent>  _applications = new List<ApplicationDataIndependent>();
        /// <summary>
        /// Receives entries that OnVerifyIdelSocketTime moves out of _applications after they go
        /// idle. DoActiveLicense still looks here for a ReleaseDate. OnVerifyIdelAppTime removes
        /// them once they pass _validIdelTimeForAppBackup minutes.
        /// </summary>
        private readonly List<ApplicationDataIndependent> _applicationsBackup = new List<ApplicationDataIndependent>();
        /// <summary>
        /// A single lock guards both _applications and _applicationsBackup, so the timer callbacks
        /// and the worker thread never reshape either list at the same time while holding it.
        /// </summary>
        private readonly object _applicationsLock = new object();
        /// <summary>
        /// The worker loop runs while this is true. Stop clears it, and the loop notices at its
        /// next check, after finishing the current job and its 500 ms sleep.
        /// </summary>
        private bool _continue = false;
        private Thread _workerThread;
        /// <summary>
        /// Set from CustomerExtraData on each ApplicationVerifyAndGetLockData command and handed to
        /// every newly built LockControlIndependent. It is shared by all clients, so a new control
        /// sees whatever value the most recent such command left.
        /// </summary>
        private bool _isNewVersion = false;
        /// <summary>
        /// Created on the first client connection by StartForSocketCheckingIdelTime, and disposed
        /// and set to null in Stop so that a later connection recreates it.
        /// </summary>
        private System.Threading.Timer _verifyIdelSocketTimer;
        private System.Threading.Timer _verifyIdelAppTimer;

        /// <summary>
        /// Scratch fields that hold the age of the entry currently checked by the two timer
        /// callbacks. Their values mean nothing between callbacks.
        /// </summary>
        private TimeSpan _durationForCheckingIdelApp, _durationForCheckingIdelAppBackup;
        /// <summary>
        /// Loop cursor shared by both idle-check callbacks; each callback resets it to 0 before
        /// walking its list.
        /// </summary>
        private int _idelAppIndex;

        /// <summary>
        /// Read once when the object is built, in minutes, and compared against whole minutes in
        /// OnVerifyIdelSocketTime. A setting of 4 becomes 6, and a setting of 15 stays 15.
        /// </summary>
        private readonly int _validIdelTimeForSocket = ((int)Settings.Default["validIdelTimeForSocket"] < 6) ? 6 : (int)Settings.Default["validIdelTimeForSocket"];//زمان بیکاری یک کانکشن بدون درخواست هرگز نباید  کمتر از 6 دقیقه باشد
        /// <summary>
        /// Multiplied by 60000 to give the socket-idle timer's due time and period. With the value
        /// 1, the check runs every 60000 ms.
        /// </summary>
        private readonly int _timerIntervalForCheckIdelSocket = 1;//فاصله زمانی سرکشی برای چک کردن بیکاری آی پی ها به دقیقه

        /// <summary>
        /// Minutes a moved-out entry may stay in _applicationsBackup, with a floor of 60. A setting
        /// of 30 becomes 60, and a setting of 120 stays 120.
        /// </summary>
        private readonly int _validIdelTimeForAppBackup = ((int)Settings.Default["validIdelTimeForAppBackup"] < 60) ? 60 : (int)Settings.Default["validIdelTimeForAppBackup"];//زمان بیکاری ال اس بدون برقراری ارتباط به دقیقه

        #endregion

        #region properties
        /// <summary>
        /// Read by CreateListenerSocket, so in socket mode it must be set before Start.
        /// </summary>
        public int ServicePort { get; set; }

        /// <summary>
        /// When true, Start opens no socket, replies are written into LockRecord instead of being
        /// sent, and endpoints are matched only by the text before their first ':'.
        /// </summary>
        public bool Independent { get; set; }

        /// <summary>
        /// The shared result record in Independent mode. ProcessReceivedCommand assigns it the
        /// return of DoVerifyAndSendLockData_Idependent, which is null when no connected entry
        /// matches. DoVerifyAndSendLockData, DoDeactiveLicense and DoGetComputerId write into it,
        /// so it must be non-null when they run in that mode.
        /// </summary>
        public LockRecord LockRecord { get; set; }

        private bool _deactivateCompleteIndependent = false;

        public bool DeactivateCompleteIndependent
        {
            get { return _deactivateCompleteIndependent; }
            set { _deactivateCompleteIndependent = value; }
        }
        #endregion 
        /// <summary>
        /// Only stores the logger; no socket, thread or queue exists until Start.
        /// </summary>
        public LockManagerIndependent(ILogProvider logProvider)
        {
            _logProvider = logProvider;
        }

        #region Start Stop
        /// <summary>
        /// Order matters. The queue is built first, because the socket's event handlers add to it
        /// as soon as the socket starts. The worker thread starts last, after its flag is set to
        /// true, so its loop does not exit at once.
        /// </summary>
        public void Start()
        {
            _jobs = new ThreadSafeJobManager<ServiceJob>();

            if (!Independent)
                CreateListenerSocket();

            _continue = true;
            // Exactly one worker thread is created here, so jobs are handled strictly one after
            // another in the order GetJob returns them.
            _workerThread = new Thread(WorkerThreadMethod);
            _workerThread.Start();

            _logProvider.Log("LockManager Started Successfully.", LogLevel.Info);
        }

        /// <summary>
        /// Clears the loop flag, waits up to five seconds for the worker, then shuts down the
        /// mode-specific part and disposes both timers. Exceptions from the join or shutdown are
        /// swallowed, so the timers are still disposed afterwards.
        /// </summary>
        public void Stop()
        {
            _continue = false;
            try
            {
                _workerThread.Join(TimeSpan.FromSeconds(5));
                // Independent mode aborts the worker thread after the wait and drops the
                // reference. Socket mode leaves the thread reference alone and stops the listener
                // instead.
                if (Independent)
                {
                    _continue = false;
                    _workerThread.Abort();
                    _workerThread = null;
                }
                else
                {
                    _listenerSocket.Stop();
                }

            }
            catch
            {
            }

            // Each timer is disposed in its own try, so a failure on one does not skip the other.
            // Setting them to null lets StartForSocketCheckingIdelTime create fresh timers after a
            // restart.
            try { if (_verifyIdelSocketTimer != null) { _verifyIdelSocketTimer.Dispose(); _verifyIdelSocketTimer = null; } }
            catch { }
            try { if (_verifyIdelAppTimer != null) { _verifyIdelAppTimer.Dispose(); _verifyIdelAppTimer = null; } }
            catch { }

            _logProvider.Log("LockManager Stoped Successfully.", LogLevel.Info);
        }
        #endregion

        #region create/DeleteListenerSocket
        /// <summary>
        /// Removes any existing listener first, then builds a server-mode socket on ServicePort.
        /// All four handlers are wired before Start, so no early connection or error is missed.
        /// ListenerSocketOnError also calls this to rebuild the listener.
        /// </summary>
        private void CreateListenerSocket()
        {
            // Makes sure the old socket's handlers are detached and the socket is stopped before a
            // new one takes the field.
            DeleteListenerSocket();

            var port = ServicePort;
            _logProvider.Log("Creating ListenerSocket", LogLevel.Info);

            _listenerSocket = new AsynchronousSocket();
            _listenerSocket.IpAddress = String.Empty;
            _listenerSocket.Port = port;
            _listenerSocket.SocketMode = AsynchronousSocketMode.Server;

            _listenerSocket.OnConnected += ListenerSocketOnConnected;
            _listenerSocket.OnDisconnected += ListenerSocketOnDisconnected;
            _listenerSocket.OnReceiveText += ListenerSocketOnReceiveText;
            _listenerSocket.OnError += ListenerSocketOnError;

            _listenerSocket.Start();

            _logProvider.Log(string.Format("ListenerSocket Created Successfully Port:{0}", port), LogLevel.Info);
        }

        /// <summary>
        /// Does nothing when no socket exists. Handlers are detached before Stop, so events the old
        /// socket raises while stopping no longer reach this class; ListenerSocketOnError therefore
        /// cannot start another rebuild from them.
        /// </summary>
        private void DeleteListenerSocket()
        {
            if (_listenerSocket == null)
                return;

            _logProvider.Log("Deleting ListenerSocket", LogLevel.Info);

            _listenerSocket.OnConnected -= ListenerSocketOnConnected;
            _listenerSocket.OnDisconnected -= ListenerSocketOnDisconnected;
            _listenerSocket.OnReceiveText -= ListenerSocketOnReceiveText;
            _listenerSocket.OnError -= ListenerSocketOnError;

            try
            {
                // A failing Stop is only logged; the field is cleared anyway, so the next
                // CreateListenerSocket starts clean.
                _listenerSocket.Stop();
            }
            catch (Exception ex)
            {
                _logProvider.Log(String.Format("Deleteing ListenerSocket Error \r\n {0}", ex), LogLevel.Error);
            }

            _listenerSocket = null;

            _logProvider.Log("ListenerSocket Deleted Successfully", LogLevel.Info);
        }
        #endregion

        #region ListenerSocket Events
        /// <summary>
        /// Socket handlers run on the socket's threads and only enqueue a job. The payload here is
        /// the remote endpoint, which WorkerThreadMethod casts back to string.
        /// </summary>
        private void ListenerSocketOnConnected(object socket)
        {
            _jobs.AddJob(new ServiceJob(ThreadPriority.Highest, ServiceJobKind.ClientConnected, socket));
        }

        public void ListenerSocketOnConnectedIndependent()
        {
            ListenerSocketOnConnected("127.0.0.1:49552");
        }

        private void ListenerSocketOnDisconnected(object socket)
        {
            _jobs.AddJob(new ServiceJob(ThreadPriority.Highest, ServiceJobKind.ClientDisconnected, socket));
        }

        /// <summary>
        /// The whole event args object is queued, because ProcessReceivedCommand needs both its
        /// Data and its RemoteEndPoint.
        /// </summary>
        private void ListenerSocketOnReceiveText(ReceiveTextEventArgs receiveTextEventArgs)
        {
            _jobs.AddJob(new ServiceJob(ThreadPriority.Highest, ServiceJobKind.ReceivedCommand, receiveTextEventArgs));
        }

        /// <summary>
        /// Public wrapper that lets Independent-mode callers push a received command into the same
        /// queue the socket uses.
        /// </summary>
        public void ListenerSocketOnReceiveTextIdependent(ReceiveTextEventArgs receiveTextEventArgs)
        {
            ListenerSocketOnReceiveText(receiveTextEventArgs);
        }

        /// <summary>
        /// The argument carries the error text. The listener is torn down, the socket layer is
        /// reinitialized and the listener is recreated when the socket says the listener is not
        /// alive, or when the text mentions WSAStartup. Otherwise the error is only logged.
        /// </summary>
        private void ListenerSocketOnError(object socket)
        {
            var errMessage = string.Empty;
            var exMessage = (string)socket;
            _logProvider.Log(String.Format("ListenerSocketOnError()->ListenerSocket Error \r\n {0}", exMessage), LogLevel.Error);
            if (!_listenerSocket.IsListenerSocketAlive(out errMessage) || (exMessage.IndexOf("WSAStartup") > 0))
            {
                DeleteListenerSocket();

                _logProvider.Log("ReInitializeSockets", LogLevel.Info);
                try
                {
                    // A failure here is logged and the restart still goes ahead with
                    // CreateListenerSocket.
                    AsynchronousSocket.ReInitializeSockets();
                }
                catch (Exception ex)
                {
                    _logProvider.Log(String.Format("ReInitializeSockets Error \r\n {0}", ex), LogLevel.Error);
                }

                _logProvider.Log("Restarting ListenerSocket", LogLevel.Info);
                CreateListenerSocket();
            }
            // Logs whatever IsListenerSocketAlive wrote to errMessage on every error, whether or
            // not a restart happened.
            _logProvider.Log(String.Format("LockManagerIndependment->ListenerSocketOnError()-> errMessage \r\n {0}", errMessage), LogLevel.Warn);
        }
        #endregion

        #region WorkerThread

        /// <summary>
        /// Polls the queue in a loop. A null job means nothing was waiting. The loop sleeps 500 ms
        /// after every pass, including passes that handled a job, so it handles at most about two
        /// jobs per second.
        /// </summary>
        private void WorkerThreadMethod()
        {
            while (_continue)
            {
                var job = _jobs.GetJob();

                if (job != null)
                {
                    switch (job.JobKind)
                    {
                        case ServiceJobKind.ClientConnected:
                            // The casts rely on the payload types the handlers queue: strings for
                            // connect and disconnect, ReceiveTextEventArgs for commands.
                            ProcessNewApplicationConnected((string) job.Data);
                            break;

                        case ServiceJobKind.ClientDisconnected:
                            ProcessApplicationDisconnected((string) job.Data);
                            break;

                        case ServiceJobKind.ReceivedCommand:
                            ProcessReceivedCommand((ReceiveTextEventArgs) job.Data);
                            break;
                    }
                }
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Sends rec's text form to one endpoint under _listenerSocketLock. On success it refreshes
        /// that client's activity time. Any exception, including one from a missing socket, is
        /// logged here and not passed to the caller.
        /// </summary>
        private void SendToClient(string remoteEndPoint, LockRecord rec)
        {
            lock (_listenerSocketLock)
            {
                try
                {
                    _listenerSocket.Send(remoteEndPoint, rec.ToString());
                    // Runs only after Send returns. A reply that fails to send does not refresh
                    // the client's idle clock.
                    UpdateCurrentActiveDuration(remoteEndPoint);
                }
                catch (Exception ex)
                {
                    _logProvider.Log(String.Format("SendToClient Error : \r\n {0}", ex), LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// Resets StartActivateTime on the matching entry, which the idle timer measures from.
        /// Independent mode matches on the text before ':'; for example "hostA:5000" finds a stored
        /// "hostA:6000". Socket mode needs the full endpoint to be equal. Both strings must contain
        /// ':' for the Substring calls to work.
        /// </summary>
        private void UpdateCurrentActiveDuration(string remoteEndPoint)
        {
            // Nothing to update when no client is tracked. This check and the lookup run without
            // taking _applicationsLock.
            if (_applications.Count == 0) return;
            ApplicationDataIndependent application = null;
            if (this.Independent)
            {
                application = _applications.FirstOrDefault(ap =>
                                                           (ap.ApplicationEndPoint.Substring(0,
                                                                                             ap.ApplicationEndPoint.
                                                                                                 IndexOf(':')))
                                                               .Contains(remoteEndPoint.Substring(0,
                                                                                                  remoteEndPoint.IndexOf
                                                                                                      (':'))));
            }
            else
            {
                application =
                    _applications.FirstOrDefault(ap => ap.ApplicationEndPoint == remoteEndPoint);

            }
            if (application != null)
            {
                application.StartActivateTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Adds a new entry stamped with the current time. There is no check for duplicates, so a
        /// second connect from the same endpoint adds another entry, and FirstOrDefault lookups
        /// return the earlier one.
        /// </summary>
        private void ProcessNewApplicationConnected(string remoteEndPoint)
        {
            lock (_applicationsLock)
            {
                _applications.Add(new ApplicationDataIndependent(remoteEndPoint, DateTime.Now));
                // Called inside the lock on every connect. The timers are only created on the
                // first call, because the method checks for null.
                StartForSocketCheckingIdelTime();
            }
            _logProvider.Log(String.Format("Client Connected : {0}", remoteEndPoint), LogLevel.Info);

        }

        /// <summary>
        /// Finds the caller's entry with the same mode-dependent matching used elsewhere and
        /// removes only the first match. The log shows the entry's type, or UnKnown when nothing
        /// matched.
        /// </summary>
        private void ProcessApplicationDisconnected(string remoteEndPoint)
        {
            ApplicationDataIndependent application = null;
            lock (_applicationsLock)
            {
                if (this.Independent)
                {
                    application =
                        _applications.FirstOrDefault(ap => (ap.ApplicationEndPoint.Substring(0, ap.ApplicationEndPoint.IndexOf(':'))).Contains(remoteEndPoint.Substring(0,
                                                                remoteEndPoint.IndexOf(':'))));
                }
                else
                {
                    application =
                        _applications.FirstOrDefault(
                            ap => ap.ApplicationEndPoint == remoteEndPoint);

                }
                if (application != null)
                {
                    _applications.Remove(application);
                }
            }
            _logProvider.Log(
                String.Format("Client Disconnected : {0}  Application Type = {1}", remoteEndPoint,
                              application != null ? application.ApplicationType : ApplicationType.UnKnown), LogLevel.Info);
        }

        /// <summary>
        /// Creates each timer only if it is null. The socket check fires every 60000 ms; the backup
        /// check fires every 600000 ms, which is ten minutes. Both callbacks run on thread-pool
        /// threads, alongside the worker thread.
        /// </summary>
        private void StartForSocketCheckingIdelTime()
        {

            if (_verifyIdelSocketTimer == null)
                _verifyIdelSocketTimer = new System.Threading.Timer(new System.Threading.TimerCallback(OnVerifyIdelSocketTime), null, (_timerIntervalForCheckIdelSocket * 60000), (_timerIntervalForCheckIdelSocket * 60000));
            if (_verifyIdelAppTimer == null)
                _verifyIdelAppTimer = new System.Threading.Timer(new System.Threading.TimerCallback(OnVerifyIdelAppTime), null, 600000, 600000);

        }

        /// <summary>
        /// Moves every entry idle for at least _validIdelTimeForSocket minutes into
        /// _applicationsBackup. Convert.ToInt32 rounds the double to the nearest integer, with
        /// halves going to the even neighbour. With a limit of 6, an entry idle 5.4 minutes rounds
        /// to 5 and stays; one idle 5.6 minutes rounds to 6 and is moved.
        /// </summary>
        private void OnVerifyIdelSocketTime(object state)
        {
            if (_applications.Count == 0) return;
            _idelAppIndex = 0;
            lock (_applicationsLock)
            {
                // The cursor advances only when nothing is removed, because RemoveAt shifts the
                // next entry into the current index.
                while (_idelAppIndex < _applications.Count)
                {
                    _durationForCheckingIdelApp = DateTime.Now - _applications[_idelAppIndex].StartActivateTime;
                    if (Convert.ToInt32(_durationForCheckingIdelApp.TotalMinutes) >= _validIdelTimeForSocket)
                    {
                        // The moved entry keeps its type, ReleaseDate and LockControl.
                        // UpdateCurrentActiveDuration no longer finds it, so its activity time
                        // stays frozen.
                        _applicationsBackup.Add(_applications[_idelAppIndex]);
                        _applications.RemoveAt(_idelAppIndex);
                    }
                    else
                    {
                        _idelAppIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Drops backup entries whose age since last activity reaches _validIdelTimeForAppBackup
        /// minutes. The timer runs every ten minutes, so an entry can stay up to about ten minutes
        /// past the limit. The same rounding and index rules as the socket check apply.
        /// </summary>
        private void OnVerifyIdelAppTime(object state)
        {
            if (_applicationsBackup.Count == 0) return;
            _idelAppIndex = 0;
            lock (_applicationsLock)
            {
                while (_idelAppIndex < _applicationsBackup.Count)
                {
                    _durationForCheckingIdelAppBackup = DateTime.Now - _applicationsBackup[_idelAppIndex].StartActivateTime;
                    if (Convert.ToInt32(_durationForCheckingIdelAppBackup.TotalMinutes) >= _validIdelTimeForAppBackup)
                    {
                        _applicationsBackup.RemoveAt(_idelAppIndex);
                    }
                    else
                    {
                        _idelAppIndex++;

                    }
                }
            }
        }

        /// <summary>
        /// Parses the text into a LockRecord and dispatches on its LockRecordType. Unparsable text
        /// is logged at Info and dropped without a reply. An exception from any handler is logged
        /// with the raw data, and a reply that handler had not yet sent is never sent.
        /// </summary>
        private void ProcessReceivedCommand(ReceiveTextEventArgs rt)
        {
            LockRecord lockRecord;
            LockStatusIndependent lockStatus;
            bool winkartInstalled = false;
            // Parsing failure is the only early exit; every successfully parsed type falls into
            // the switch, and types not listed there are ignored.
            if (!LockRecord.TryPars(rt.Data, out lockRecord, ""))
            {
                _logProvider.Log(
                    String.Format("Invalid LockRecord From {0}  Data : \r\n {1}", rt.RemoteEndPoint, rt.Data),
                    LogLevel.Info);
                return;
            }

            try
            {
                switch (lockRecord.LockRecordType)
                {
                    case LockRecordType.ApplicationVerifyAndGetLockData:
                        // The marker must match exactly, ignoring case: "NEWVERSION1400" for the
                        // two WinKartNew types and "NEWVERSION" for every other type. For example,
                        // "newversion1400" from a WinKartNew client sets the flag, but
                        // "NEWVERSION" from that client clears it.
                        if (lockRecord.ApplicationType == ApplicationType.WinKartNew ||
                            lockRecord.ApplicationType == ApplicationType.WinKartNewCalcService)
                        {
                            _isNewVersion = lockRecord.CustomerExtraData.ToUpper().Equals("NEWVERSION1400");
                        }
                        else
                        {
                            _isNewVersion = lockRecord.CustomerExtraData.ToUpper().Equals("NEWVERSION");                            
                        }
                        // Independent mode forces the flag on and uses the variant that returns
                        // its reply, storing it in LockRecord. Socket mode uses the variant that
                        // sends its reply itself.
                        if (Independent)
                        {
                            _isNewVersion = true;
                            LockRecord = DoVerifyAndSendLockData_Idependent(lockRecord.ApplicationType, rt.RemoteEndPoint, true, lockRecord.Data, out lockStatus);
                        }
                        else
                        {
                            DoVerifyAndSendLockData(lockRecord.ApplicationType, rt.RemoteEndPoint, true,
                                                    lockRecord.Data, out lockStatus);
                        }

                        break;

                    // Verify-only request: sendLockData is false, so only the lock check runs and
                    // no lock data is returned. _isNewVersion keeps its previous value.
                    case LockRecordType.ApplicationVerifyLock:
                        if (Independent)
                        {
                            LockRecord = DoVerifyAndSendLockData_Idependent(lockRecord.ApplicationType,
                                                                            rt.RemoteEndPoint, false, lockRecord.Data,
                                                                            out lockStatus);
                        }
                        else
                        {
                            DoVerifyAndSendLockData(lockRecord.ApplicationType, rt.RemoteEndPoint,
                                                    false, lockRecord.Data, out lockStatus);
                        }
                      
                        break;

                    case LockRecordType.ApplicationLicenseActiveRequest:                        
                        // Splitting on both '<' and '>' while dropping empty pieces keeps bare
                        // tokens. For example, "<ABC><XYZ>" gives ["ABC","XYZ"], and only "ABC" is
                        // passed on as the activation data.
                        var datalist = lockRecord.Data.Split(new string[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);
                       
                        if (lockRecord.ApplicationType == ApplicationType.WinKartNew ||
                            lockRecord.ApplicationType == ApplicationType.WinKartNewCalcService)
                        {
                            // Uses the same type-dependent marker rule as the verify path, but
                            // stores the result in a local instead of _isNewVersion.
                            winkartInstalled = lockRecord.CustomerExtraData.ToUpper().Equals("NEWVERSION1400");
                        }
                        else
                        {
                            winkartInstalled = lockRecord.CustomerExtraData.ToUpper().Equals("NEWVERSION");
                        }
                        lockRecord.Data = datalist[0];
                        // For WinKartNew, Restaurant and Wintas, activation needs the marker.
                        // Without it the client gets an ApplicationLoadLockDataFailed record and
                        // break leaves the switch before DoActiveLicense runs. Restaurant and
                        // Wintas are checked against "NEWVERSION", since only the two WinKartNew
                        // types use the 1400 marker.
                        if (lockRecord.ApplicationType == ApplicationType.WinKartNew ||
                            lockRecord.ApplicationType == ApplicationType.Restaurant ||
                            lockRecord.ApplicationType == ApplicationType.Wintas)
                        {
                            if (!winkartInstalled)
                            {
                                LockRecord errorRecord = new LockRecord();
                                errorRecord.ApplicationType = lockRecord.ApplicationType;
                                errorRecord.LockRecordType = LockRecordType.ApplicationLoadLockDataFailed;
                     
                                SendToClient(rt.RemoteEndPoint, errorRecord);
                                break;

                            }
                        }
                        DoActiveLicense(lockRecord.ApplicationType, lockRecord.Data, rt.RemoteEndPoint);
                    
                        break;

                    case LockRecordType.ApplicationGetComputerId:
                        DoGetComputerId(lockRecord.ApplicationType, rt.RemoteEndPoint);
                        break;

                    case LockRecordType.ApplicationLicenseDeactiveRequest:
                        // The command's Data is passed through unchanged as the license data that
                        // SetDeactiveLicense hands to LicenseDataIndependent.
                        DoDeactiveLicense(lockRecord.ApplicationType, rt.RemoteEndPoint, lockRecord.Data);
                        break;

                    case LockRecordType.ApplicationLicenseChangeStateRequest:
                        // The command's Data must be the integer value of a VersionType;
                        // DoChangeLicenseState parses it.
                        DoChangeLicenseState(lockRecord.ApplicationType, rt.RemoteEndPoint, lockRecord.Data);
                        break;
                }
            }
            catch (Exception ex)
            {
                _logProvider.Log(
                    String.Format("ProcessReceivedCommand Error From {0}  Data : \r\n {1} \r\n {2}",
                                  rt.RemoteEndPoint, rt.Data, ex), LogLevel.Error);
            }
        }

        /// <summary>
        /// Int32.Parse throws on non-numeric data, and that exception reaches
        /// ProcessReceivedCommand's catch, so no reply is sent. On success every cached LockControl
        /// for the type is cleared, so the next verify builds a fresh control. In Independent mode
        /// the outcome is only logged.
        /// </summary>
        private void DoChangeLicenseState(ApplicationType applicationType, string remoteEndPoint, string strversionType)
        {
            _logProvider.Log(
                String.Format("Change License State for {0} : \r\n ApplicationType = {1}", remoteEndPoint,
                              applicationType), LogLevel.Info);

            LockRecord rec = new LockRecord();
            rec.ApplicationType = applicationType;
            VersionType versionType = (VersionType)Int32.Parse(strversionType);
            if (ChangeLicenseState(applicationType, versionType))
            {
                rec.LockRecordType = LockRecordType.ApplicationLicenseChangeStateOk;

                // Clearing the cache for all entries of the type, not just the caller's, means no
                // client keeps a control built under the old license state.
                lock (_applicationsLock)
                {
                    _applications.Where(ap => ap.ApplicationType == applicationType).ToList().ForEach(ap =>
                    {
                        ap.LockControl = null;
                    });
                }
            }
            else
            {
                rec.LockRecordType = LockRecordType.ApplicationLicenseChangeStateFailed;
                _logProvider.Log(String.Format("Set license State Error {0} : \r\n ", remoteEndPoint), LogLevel.Error);
            }

            if (!Independent)
                SendToClient(remoteEndPoint, rec);
        }

        /// <summary>
        /// Deactivates the stored license for the type and clears every cached LockControl of that
        /// type on success. Socket mode sends the Ok or Failed record. Independent mode copies only
        /// rec.Data into the shared LockRecord.
        /// </summary>
        private void DoDeactiveLicense(ApplicationType applicationType, string remoteEndPoint, string licensedataValues)
        {
            _logProvider.Log(
                String.Format("Deactive License for {0} : \r\n ApplicationType = {1}", remoteEndPoint,
                              applicationType), LogLevel.Warn);

            LockRecord rec = new LockRecord();
            rec.ApplicationType = applicationType;
            // Set for consistency with other replies, so the client receives the same 60 interval
            // here too.
            rec.CheckLockInterval = _UdCheckLockInterval;

            if (SetDeactiveLicense(applicationType, licensedataValues))
            {
                rec.LockRecordType = LockRecordType.ApplicationLicenseDeactivationOk;

                lock (_applicationsLock)
                {
                    _applications.Where(ap => ap.ApplicationType == applicationType).ToList().ForEach(ap =>
                    {
                        ap.LockControl = null;
                    });
                }
            }
            else
            {
                rec.LockRecordType = LockRecordType.ApplicationLicenseDeactivationFailed;
                _logProvider.Log(String.Format("Set Deactive license Error {0} : \r\n ", remoteEndPoint), LogLevel.Error);
            }

            if (!Independent)
                SendToClient(remoteEndPoint, rec);
            else
                this.LockRecord.Data = rec.Data;
        }

        /// <summary>
        /// Socket-mode verify. It finds the caller's entry and fixes its type and release date on
        /// first use. It then enforces instance limits, obtains a LockControl and either fetches
        /// full lock data or only verifies, and maps the resulting status to a reply type.
        /// lockStatus stays UnknownError when no entry matches or an instance limit is hit. The
        /// reply is sent to the client, or copied into LockRecord in Independent mode.
        /// </summary>
        private void DoVerifyAndSendLockData(ApplicationType applicationType, string remoteEndPoint, bool sendLockData, string releaseDate, out LockStatusIndependent lockStatus)
        {
            int packageDaysRemain = 0;
            int nTAMobileVersionRemain = 0;
            lockStatus = LockStatusIndependent.UnknownError;
            _logProvider.Log(
                String.Format("VerifyLock {0} for {1} : \r\n ApplicationType = {2}", sendLockData ? "And SendLockData" : string.Empty, remoteEndPoint,
                              applicationType), LogLevel.Warn);

            // exist application
            ApplicationDataIndependent ad;
            // Counts entries of the requested type not yet flagged as over the limit, including
            // the caller. It is taken inside the lock so it matches the lookup above.
            int _currentAppinstanceCount;
            lock (_applicationsLock)
            {
                if (Independent)
                {
                    ad =
                        _applications.FirstOrDefault(ap => (ap.ApplicationEndPoint.Substring(0, ap.ApplicationEndPoint.IndexOf(':'))).Contains(remoteEndPoint.Substring(0,
                                                                remoteEndPoint.IndexOf(':'))));
                }
                else
                {
                    ad =
                        _applications.FirstOrDefault(
                            ap => ap.ApplicationEndPoint == remoteEndPoint);
                }


                if (ad != null)
                {
                    // The type and release date are recorded only by the first verify on a
                    // connection. Later requests from the same entry with another type or date do
                    // not overwrite them.
                    if (ad.ApplicationType == null)
                    {
                        ad.ApplicationType = applicationType;
                        ad.ReleaseDate = string.IsNullOrEmpty(releaseDate) ? string.Empty : releaseDate;
                    }

                }

                _currentAppinstanceCount =
                    _applications.Count(ap => ap.ApplicationType == applicationType && !ap.IsMaxInstanceLimit);
            }

            // An endpoint with no tracked entry, for example one already moved to the backup list
            // by the idle timer, gets no reply at all.
            if (ad == null)
                return;

            LockRecord res = new LockRecord();
            res.ApplicationType = applicationType;
            res.CheckLockInterval = _UdCheckLockInterval;

            // Once an entry is flagged it gets ApplicationMaxInstanceLimit on every later request
            // until it is removed. Nothing in this class clears the flag.
            if (ad.IsMaxInstanceLimit)
            {
                res.LockRecordType = LockRecordType.ApplicationMaxInstanceLimit;
            }
            else
            {
                // Reuses the LockControl cached on the first entry of this type, so all clients of
                // a type share one control once a verify has returned Ok. Otherwise a new control
                // is built with the current _isNewVersion value.
                LockControlIndependent lockControl = _applications.FirstOrDefault(ap => ap.ApplicationType == applicationType).LockControl ?? new LockControlIndependent(applicationType, _logProvider, _isNewVersion);
                // The calc-service type allows only one unflagged instance. The exception is when
                // the customer name, with spaces removed, contains a fixed name fragment; then the
                // count is not limited here.
                if (applicationType == ApplicationType.WinKartNewCalcService && _currentAppinstanceCount > 1 && !lockControl.GetCustomerName().Replace(" ", "").Contains("شرکتعلموصنعت"))
                {
                    ad.IsMaxInstanceLimit = true;
                    res.LockRecordType = LockRecordType.ApplicationMaxInstanceLimit;
                }
                else if (applicationType != ApplicationType.WinKartNewCalcService && lockControl.MaxApplicationInstanceCount > 0 && _currentAppinstanceCount > lockControl.MaxApplicationInstanceCount)
                {
                    ad.IsMaxInstanceLimit = true;
                    res.LockRecordType = LockRecordType.ApplicationMaxInstanceLimit;
                }
                else
                if (sendLockData)
                {
                    string lockData;

                    LockStatusIndependent lockStatusTmp;
                    bool isYearlyUsagePermission = false;
                    bool nTAMobileVersionPermission = false;
                    bool hasHMDPermision = false;
                    bool hasWSPermision = false;
                    bool hasLogginPermision = false;
                    bool useTABasicWorkday = false;
                    int viewableLogCount = 0;
                    string taConfigValue = string.Empty;

                    // Returns the lock status and fills lockData with the raw '<'/'>'-delimited
                    // license text that the replies are built from.
                    lockStatusTmp = lockControl.GetLockData(out lockData, releaseDate);

                    // Only WinKartNew and the two TimeAttendance types get package-days and
                    // permission handling; every other type goes straight to the status mapping
                    // below.
                    if ((applicationType == ApplicationType.WinKartNew) || (applicationType == ApplicationType.PRIVALINTimeAttendance || (applicationType == ApplicationType.PRIVALINWebTimeAttendance)))
                    {
                        packageDaysRemain = lockControl.GetPackageDaysRemain();
                        LockType lt = lockControl.GetLicenseLockType();
                        VersionType vt = lockControl.GetLicenseVersionType();
                        isYearlyUsagePermission = lockControl.GetLicenseYearlyUsagePermission();

                        // When the lock type is not LicenseCheck, the permissions come from the
                        // lock adaptor itself. A failure in the inner reads resets those five
                        // values to false or 0. The mobile-version read sits outside that try, so
                        // its failure reaches ProcessReceivedCommand.
                        if (lt != LockType.LicenseCheck)
                        {
                            nTAMobileVersionPermission = lockControl.GetLockAdaptor().TimeAttendanceHasMobileVersion();
                            
                            try
                            {
                                hasHMDPermision = lockControl.GetLockAdaptor().TimeAttendanceHasManagersDashboardDecSystem();
                                hasWSPermision = lockControl.GetLockAdaptor().TimeAttendanceHasThirdPartyWebservice();
                                hasLogginPermision = lockControl.GetLockAdaptor().TimeAttendanceHasLogging();
                                viewableLogCount = lockControl.GetLockAdaptor().TAMobileUsers();
                                useTABasicWorkday = lockControl.GetLockAdaptor().UseTABasicWorkday();
                            }
                            catch
                            {
                                hasHMDPermision = false;
                                hasWSPermision = false;
                                hasLogginPermision = false;
                                viewableLogCount = 0;
                                useTABasicWorkday = false;
                            }

                            nTAMobileVersionRemain = 0;
                        }
                        else
                        {
                            // For LicenseCheck locks, each permission is parsed from lockData by a
                            // helper that builds its own LicenseDataIndependent. Package days fall
                            // back to GetActiveDate only when GetPackageDaysRemain returned 0.
                            nTAMobileVersionPermission = GetLicenseTAHasMobileVersion(applicationType, lockData, out nTAMobileVersionRemain);
                            hasHMDPermision = GetLicenseTAHasManagersDashboardDecSystem(applicationType, lockData);
                            hasWSPermision = GetLicenseTAHasThirsPartyWebservice(applicationType, lockData);
                            hasLogginPermision = GetLicenseTAHasLogging(applicationType, lockData);
                            viewableLogCount = GetLicenseTAMobileUsers(applicationType, lockData);
                            useTABasicWorkday = GetLicenseUseTABasicWorkday(applicationType, lockData);

                            if (packageDaysRemain == 0) packageDaysRemain = GetActiveDate(applicationType, lockData);
                        }
                        // For an active LicenseCheck license with yearly-usage permission, a
                        // non-zero day count is written over the placeholder; for example 45 gives
                        // "<>PACKAGEDAYSREMAIN=45". A count of 0 turns the status into
                        // PackageUsageDateExpired.
                        if (!string.IsNullOrEmpty(lockData) && isYearlyUsagePermission && lt == LockType.LicenseCheck && vt == VersionType.Active)
                        {
                            if (packageDaysRemain != 0)
                                res.Data = lockData.Replace("<>PACKAGEDAYSREMAIN=0",
                                                            "<>PACKAGEDAYSREMAIN=" + packageDaysRemain.ToString());
                            else
                                lockStatusTmp = LockStatusIndependent.PackageUsageDateExpired;
                        }
                       
                        if (!string.IsNullOrEmpty(lockData))
                        {
                            if (vt == VersionType.Active || lt != LockType.LicenseCheck)
                            {
                                // Takes the token at index 18 of the '<'/'>' split and the text
                                // after its first '='. It splits that text on character code 94,
                                // the same caret that string.Join puts back below.
                                string[] tmpDataList = lockData.Split(new string[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries)[18].Split(new char[] { '=' })[1].Split(new char[] { (char)(Int32.Parse("94")) });
                                if (tmpDataList.Length >= 3)
                                {
                                    tmpDataList[0] = tmpDataList[0].ToString();
                                    tmpDataList[1] = tmpDataList[1].ToString();
                                    tmpDataList[2] = nTAMobileVersionPermission.ToString();
                                    tmpDataList[3] = nTAMobileVersionRemain.ToString();
                                    tmpDataList[4] = hasHMDPermision.ToString();
                                    tmpDataList[5] = hasWSPermision.ToString();
                                    tmpDataList[6] = hasLogginPermision.ToString();
                                    tmpDataList[7] = viewableLogCount.ToString();
                                    tmpDataList[8] = useTABasicWorkday.ToString();
                                    taConfigValue = "RESERVEDITEMSBYTE=" + string.Join("^", tmpDataList);

                                    // string.Replace swaps every occurrence of the original token
                                    // text in lockData for the rebuilt one.
                                    res.Data = lockData.Replace(lockData.Split(new string[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries)[18], taConfigValue);
                                }
                            }
                        }

                    }

                    // For a valid Parkometer result, the raw lock data is saved in the static
                    // field for later verify-only checks. The caller's IP must also equal the
                    // SERVERIP entry, and any other outcome replaces the status.
                    switch (lockStatusTmp)
                    {
                        case LockStatusIndependent.Ok:
                        case LockStatusIndependent.ValidAmani:
                        case LockStatusIndependent.ValidTrial:
                            if (applicationType == ApplicationType.ParkometerService)
                            {
                                //set static varriable to varify server ip
                                _lockDataForParkometerService = lockData;
                                LockStatusIndependent parStatus = CheckParkometerServiceServerIp(lockData, remoteEndPoint);
                                if (parStatus != LockStatusIndependent.Ok)
                                {
                                    lockStatusTmp = parStatus;
                                }

                            }
                            break;
                    }

                    lockStatus = lockStatusTmp;
                    // Ok and ValidAmani both return the lock data with the interval placeholder
                    // filled. For the three special types with yearly permission the days
                    // placeholder is filled too, and for TimeAttendance types the rebuilt
                    // RESERVEDITEMSBYTE token is applied.
                    if (lockStatusTmp == LockStatusIndependent.Ok || lockStatusTmp == LockStatusIndependent.ValidAmani)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLockData;
                        res.Data = lockData.Replace("<>LOCKCHECKINTERVAL=0",
                                                            "<>LOCKCHECKINTERVAL=" + res.CheckLockInterval.ToString());
                        if (((applicationType == ApplicationType.WinKartNew) || (applicationType == ApplicationType.PRIVALINTimeAttendance || (applicationType == ApplicationType.PRIVALINWebTimeAttendance))) && isYearlyUsagePermission)
                            res.Data = res.Data.Replace("<>PACKAGEDAYSREMAIN=0", "<>PACKAGEDAYSREMAIN=" + packageDaysRemain.ToString());
                        if (!string.IsNullOrEmpty(lockData))
                        {
                            if ((applicationType == ApplicationType.PRIVALINTimeAttendance || applicationType == ApplicationType.PRIVALINWebTimeAttendance))
                            {
                                if (!string.IsNullOrEmpty(taConfigValue))
                                    res.Data = lockData.Replace(lockData.Split(new string[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries)[18],taConfigValue);
                            }

                        }


                        // Only a plain Ok stores the control on entries of this type that have
                        // none, so later requests reuse it. ValidAmani and trial results leave the
                        // cache empty.
                        if (lockStatusTmp == LockStatusIndependent.Ok)
                        {
                            lock (_applicationsLock)
                            {
                                _applications.Where(ap => ap.ApplicationType == applicationType && ap.LockControl == null).ToList().ForEach(ap =>
                                {
                                    ap.LockControl = lockControl;
                                });
                            }
                        }
                    }
                    else if (lockStatusTmp == LockStatusIndependent.PackageUsageDateExpired)
                    {
                        res.LockRecordType = LockRecordType.ApplicationPackageUsageDateExpired;
                        res.Data = lockData.Replace("<>LOCKCHECKINTERVAL=0",
                                                           "<>LOCKCHECKINTERVAL=" + res.CheckLockInterval.ToString());

                        res.Data = lockData.Replace("<>PACKAGEDAYSREMAIN=0",
                                                           "<>PACKAGEDAYSREMAIN=" + packageDaysRemain.ToString());

                        _logProvider.Log(
                                String.Format("Package Validation Error {0} : \r\n {1}", remoteEndPoint,
                                      lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.TAMobileVersionExpired)
                    {
                        res.LockRecordType = LockRecordType.ApplicationTAMobileVersionExpired;
                 
                        _logProvider.Log(
                                String.Format("TimeAttendance Mobile Version Validation Error {0} : \r\n {1}", remoteEndPoint,
                                      lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ValidTrial)
                    {
                        // A trial license still gets its lock data, with the interval filled, so
                        // the client can run in trial mode.
                        res.LockRecordType = LockRecordType.ApplicationLicenseValidTrial;
                        res.Data = lockData.Replace("<>LOCKCHECKINTERVAL=0",
                                                            "<>LOCKCHECKINTERVAL=" + res.CheckLockInterval.ToString());
                    }
                    else if (lockStatusTmp == LockStatusIndependent.LicenseExpirydate)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLicenseExpire;
                        res.Data = lockData.Replace("<>LOCKCHECKINTERVAL=0",
                                                            "<>LOCKCHECKINTERVAL=" + res.CheckLockInterval.ToString());
                    }
                    else if (lockStatusTmp == LockStatusIndependent.OutOfSupportDate)
                    {
                        res.LockRecordType = LockRecordType.ApplicationOutOfSupportDate;
                        res.Data = lockData.Replace("<>LOCKCHECKINTERVAL=0",
                                                            "<>LOCKCHECKINTERVAL=" + res.CheckLockInterval.ToString());
                        _logProvider.Log(
                            String.Format("Not Support Date Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.LicenseDeactive)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLicenseDeactive;
                        _logProvider.Log(
                            String.Format("License Deactive Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.DeactiveCodeFound)
                    {
                        res.LockRecordType = LockRecordType.ApplicationDeactiveCodeFound;
                        _logProvider.Log(
                            String.Format("Deactive code found{0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.LicenseCheckError)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLicenseNotMatch;
                        _logProvider.Log(
                            String.Format("License not match {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ApplicationIsOld)
                    {
                        res.LockRecordType = LockRecordType.ApplicationIsOld;
                        _logProvider.Log(
                            String.Format("Application is old. Please use new version Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.LicenseIsOld)
                    {
                        res.LockRecordType = LockRecordType.LicenseIsOld;
                        _logProvider.Log(
                            String.Format("License is old. Please active new license! Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ApplicationIsOld)
                    {
                        res.LockRecordType = LockRecordType.LicenseIsOld;
                        _logProvider.Log(
                            String.Format("License is old. Please active new license! Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ConfigIsNotBelongsToCustomer)
                    {
                        res.LockRecordType = LockRecordType.ConfigIsNotBelongsToCustomer;
                        _logProvider.Log(
                            String.Format("Config file is not belongs to this customer. {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.IncompatibleCurrentApplicationVersionWithLockPermission)
                    {
                        res.LockRecordType = LockRecordType.IncompatibleCurrentApplicationVersionWithLockPermission;
                        _logProvider.Log(
                            String.Format("The current version of the app is not compatible with the lock. {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.WinKartNotCalcService)
                    {
                        res.LockRecordType = LockRecordType.ApplicationVerifyLockFailed;
                        _logProvider.Log(
                            String.Format("Winkart license has not calc service item  {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ParkometerServerIpNotMatch && applicationType == ApplicationType.ParkometerService)
                    {
                        res.LockRecordType = LockRecordType.ApplicationVerifyLockFailed;
                        _logProvider.Log(
                            String.Format("Parkometer server ip not match {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else
                    {
                        // Fallback for any status not matched above: FindLockError maps to
                        // ApplicationMaximumTabletLicenseExceeded and everything else to
                        // ApplicationLoadLockDataFailed. Each case is logged with the status.
                        if (lockStatusTmp != LockStatusIndependent.PackageUsageDateExpired && lockStatusTmp != LockStatusIndependent.TAMobileVersionExpired)
                            res.LockRecordType = lockStatusTmp == LockStatusIndependent.FindLockError
                                                     ? LockRecordType.ApplicationMaximumTabletLicenseExceeded
                                                     : LockRecordType.ApplicationLoadLockDataFailed;
                    // Logged for every status that reaches this fallback branch.
                    _logProvider.Log(
                            String.Format("GetAdaptorData Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                }
                else
                {
                    // Verify-only path. It checks the lock against the release date without
                    // returning license text. The Parkometer IP check here reads the lock data
                    // saved by the most recent send-lock-data request in this process, not fresh
                    // data.
                    LockStatusIndependent lockStatusTmp = lockControl.VerifyLock(releaseDate);
                    switch (lockStatusTmp)
                    {
                        case LockStatusIndependent.Ok:
                        case LockStatusIndependent.ValidAmani:
                        case LockStatusIndependent.ValidTrial:
                            if (applicationType == ApplicationType.ParkometerService)
                            {
                                LockStatusIndependent parStatus = CheckParkometerServiceServerIp(_lockDataForParkometerService, remoteEndPoint);
                                if (parStatus != LockStatusIndependent.Ok)
                                {
                                    lockStatusTmp = parStatus;
                                }

                            }
                            break;
                    }

                    lockStatus = lockStatusTmp;

                    // As in the data path, only Ok caches the control. ValidAmani is also answered
                    // with ApplicationVerifyLockOk but leaves the cache untouched.
                    if (lockStatusTmp == LockStatusIndependent.Ok)
                    {
                        res.LockRecordType = LockRecordType.ApplicationVerifyLockOk;                      
                        lock (_applicationsLock)
                        {
                            _applications.Where(ap => ap.ApplicationType == applicationType && ap.LockControl == null).ToList().ForEach(ap =>
                            {
                                ap.LockControl = lockControl;
                            });
                        }
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ValidAmani)
                    {
                        res.LockRecordType = LockRecordType.ApplicationVerifyLockOk;
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ValidTrial)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLicenseValidTrial;
                    }
                    else if (lockStatusTmp == LockStatusIndependent.LicenseExpirydate)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLicenseExpire;
                    }
                    else if (lockStatusTmp == LockStatusIndependent.OutOfSupportDate)
                    {
                        res.LockRecordType = LockRecordType.ApplicationOutOfSupportDate;
                        _logProvider.Log(
                            String.Format("Not Support Date Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ApplicationIsOld)
                    {
                        res.LockRecordType = LockRecordType.ApplicationIsOld;
                        _logProvider.Log(
                            String.Format("Application is old. Please use new version Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.LicenseIsOld)
                    {
                        res.LockRecordType = LockRecordType.LicenseIsOld;
                        _logProvider.Log(
                            String.Format("License is old. Please active new license! Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ConfigIsNotBelongsToCustomer)
                    {
                        res.LockRecordType = LockRecordType.ConfigIsNotBelongsToCustomer;
                        _logProvider.Log(
                            String.Format("Config is not belongs to this customer. {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.IncompatibleCurrentApplicationVersionWithLockPermission)
                    {
                        res.LockRecordType = LockRecordType.IncompatibleCurrentApplicationVersionWithLockPermission;
                        _logProvider.Log(
                            String.Format("The current version of the app is not compatible with the lock. {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.LicenseDeactive)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLicenseDeactive;
                        _logProvider.Log(
                            String.Format("License Deactive Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.DeactiveCodeFound)
                    {
                        res.LockRecordType = LockRecordType.ApplicationDeactiveCodeFound;
                        _logProvider.Log(
                            String.Format("Deactive code found{0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.LicenseCheckError)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLicenseNotMatch;
                        _logProvider.Log(
                            String.Format("License not match {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.WinKartNotCalcService)
                    {
                        res.LockRecordType = LockRecordType.ApplicationVerifyLockFailed;
                        _logProvider.Log(
                            String.Format("Winkart license has not calc service item  {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ParkometerServerIpNotMatch)
                    {
                        res.LockRecordType = LockRecordType.ApplicationVerifyLockFailed;
                        _logProvider.Log(
                            String.Format("Parkometer server ip not match {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else
                    {
                        res.LockRecordType = LockRecordType.ApplicationVerifyLockFailed;
                        _logProvider.Log(
                            String.Format("VerifyLock Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                }
            }

            // Independent mode writes the reply data into LockRecord and always marks it
            // ApplicationLockData, whatever type res carries. ProcessReceivedCommand uses the
            // _Idependent variant in that mode, so in this class this branch is reached only
            // through DoActiveLicense.
            if (Independent)
            {
                LockRecord.LockRecordType = LockRecordType.ApplicationLockData;
                LockRecord.Data = res.Data;
            }
            else

                SendToClient(remoteEndPoint, res);
        }

        /// <summary>
        /// Same steps and status mapping as DoVerifyAndSendLockData, but nothing is sent: the reply
        /// record is returned for the caller to store in LockRecord. It returns null when no
        /// tracked entry matches the endpoint, and that null then replaces LockRecord.
        /// </summary>
        private LockRecord DoVerifyAndSendLockData_Idependent(ApplicationType applicationType, string remoteEndPoint, bool sendLockData, string releaseDate, out LockStatusIndependent lockStatus)
        {
            int packageDaysRemain = 0;
            int nTAMobileVersionRemain = 0;
            lockStatus = LockStatusIndependent.UnknownError;
            _logProvider.Log(
                String.Format("VerifyLock {0} for {1} : \r\n ApplicationType = {2}", sendLockData ? "And SendLockData" : string.Empty, remoteEndPoint,
                              applicationType), LogLevel.Warn);

            // exist application
            ApplicationDataIndependent ad;
            int _currentAppinstanceCount;
            lock (_applicationsLock)
            {
                // This method is called only when Independent is true, so in practice only the
                // host-prefix match runs. The exact-match branch is kept so it behaves like the
                // socket variant.
                if (Independent)
                {
                    ad =
                        _applications.FirstOrDefault(ap => (ap.ApplicationEndPoint.Substring(0, ap.ApplicationEndPoint.IndexOf(':'))).Contains(remoteEndPoint.Substring(0,
                                                                remoteEndPoint.IndexOf(':'))));
                }
                else
                {
                    ad =
                        _applications.FirstOrDefault(
                            ap => ap.ApplicationEndPoint == remoteEndPoint);
                }


                if (ad != null)
                {
                    if (ad.ApplicationType == null)
                    {
                        ad.ApplicationType = applicationType;
                        ad.ReleaseDate = string.IsNullOrEmpty(releaseDate) ? string.Empty : releaseDate;
                    }

                }

                _currentAppinstanceCount =
                    _applications.Count(ap => ap.ApplicationType == applicationType && !ap.IsMaxInstanceLimit);
            }

            // The null return tells ProcessReceivedCommand that the endpoint was unknown. It still
            // overwrites LockRecord.
            if (ad == null)
                return null;

            LockRecord res = new LockRecord();
            res.ApplicationType = applicationType;
            res.CheckLockInterval = _UdCheckLockInterval;

            if (ad.IsMaxInstanceLimit)
            {
                res.LockRecordType = LockRecordType.ApplicationMaxInstanceLimit;
            }
            else
            {
                // Shares the cached control exactly as the socket variant does, so verifications
                // in both modes reuse the same per-type control.
                LockControlIndependent lockControl = _applications.FirstOrDefault(ap => ap.ApplicationType == applicationType).LockControl ?? new LockControlIndependent(applicationType, _logProvider, _isNewVersion);
                if (applicationType == ApplicationType.WinKartNewCalcService && _currentAppinstanceCount > 1 && !lockControl.GetCustomerName().Replace(" ", "").Contains("شرکتعلموصنعت"))
                {
                    ad.IsMaxInstanceLimit = true;
                    res.LockRecordType = LockRecordType.ApplicationMaxInstanceLimit;
                }
                else if (applicationType != ApplicationType.WinKartNewCalcService && lockControl.MaxApplicationInstanceCount > 0 && _currentAppinstanceCount > lockControl.MaxApplicationInstanceCount)
                {
                    ad.IsMaxInstanceLimit = true;
                    res.LockRecordType = LockRecordType.ApplicationMaxInstanceLimit;
                }
                else
                if (sendLockData)
                {
                    string lockData;

                    LockStatusIndependent lockStatusTmp;
                    bool isYearlyUsagePermission = false;
                    bool nTAMobileVersionPermission = false;
                    bool hasHMDPermision = false;
                    bool hasWSPermision = false;
                    bool hasLogginPermision = false;
                    bool useTABasicWorkday = false;
                    int viewableLogCount = 0;
                    string taConfigValue = string.Empty;

                    // ProcessReceivedCommand forces _isNewVersion to true before a data request in
                    // this mode, so a freshly built control here always gets true.
                    lockStatusTmp = lockControl.GetLockData(out lockData, releaseDate);

                    if ((applicationType == ApplicationType.WinKartNew) || (applicationType == ApplicationType.PRIVALINTimeAttendance || (applicationType == ApplicationType.PRIVALINWebTimeAttendance)))
                    {
                        packageDaysRemain = lockControl.GetPackageDaysRemain();
                        LockType lt = lockControl.GetLicenseLockType();
                        VersionType vt = lockControl.GetLicenseVersionType();
                        isYearlyUsagePermission = lockControl.GetLicenseYearlyUsagePermission();

                        // Same source split as the socket variant: non-LicenseCheck locks are read
                        // through the adaptor, and LicenseCheck licenses are parsed from lockData.
                        if (lt != LockType.LicenseCheck)
                        {
                            nTAMobileVersionPermission = lockControl.GetLockAdaptor().TimeAttendanceHasMobileVersion();

                            try
                            {
                                hasHMDPermision = lockControl.GetLockAdaptor().TimeAttendanceHasManagersDashboardDecSystem();
                                hasWSPermision = lockControl.GetLockAdaptor().TimeAttendanceHasThirdPartyWebservice();
                                hasLogginPermision = lockControl.GetLockAdaptor().TimeAttendanceHasLogging();
                                viewableLogCount = lockControl.GetLockAdaptor().TAMobileUsers();
                                useTABasicWorkday = lockControl.GetLockAdaptor().UseTABasicWorkday();
                            }
                            catch
                            {
                                hasHMDPermision = false;
                                hasWSPermision = false;
                                hasLogginPermision = false;
                                viewableLogCount = 0;
                                useTABasicWorkday = false;
                            }

                            nTAMobileVersionRemain = 0;
                        }
                        else
                        {
                            nTAMobileVersionPermission = GetLicenseTAHasMobileVersion(applicationType, lockData, out nTAMobileVersionRemain);
                            hasHMDPermision = GetLicenseTAHasManagersDashboardDecSystem(applicationType, lockData);
                            hasWSPermision = GetLicenseTAHasThirsPartyWebservice(applicationType, lockData);
                            hasLogginPermision = GetLicenseTAHasLogging(applicationType, lockData);
                            viewableLogCount = GetLicenseTAMobileUsers(applicationType, lockData);
                            useTABasicWorkday = GetLicenseUseTABasicWorkday(applicationType, lockData);

                            if (packageDaysRemain == 0) packageDaysRemain = GetActiveDate(applicationType, lockData);
                        }
                        // Same yearly rule: a non-zero day count fills the placeholder, and zero
                        // turns the status into PackageUsageDateExpired.
                        if (!string.IsNullOrEmpty(lockData) && isYearlyUsagePermission && lt == LockType.LicenseCheck && vt == VersionType.Active)
                        {
                            if (packageDaysRemain != 0)
                                res.Data = lockData.Replace("<>PACKAGEDAYSREMAIN=0",
                                                            "<>PACKAGEDAYSREMAIN=" + packageDaysRemain.ToString());
                            else
                                lockStatusTmp = LockStatusIndependent.PackageUsageDateExpired;
                        }

                        if (!string.IsNullOrEmpty(lockData))
                        {
                            if (vt == VersionType.Active || lt != LockType.LicenseCheck)
                            {
                                // Same index-18 token rebuild as in the socket variant. Any change
                                // to the token layout must be made in both methods.
                                string[] tmpDataList = lockData.Split(new string[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries)[18].Split(new char[] { '=' })[1].Split(new char[] { (char)(Int32.Parse("94")) });
                                if (tmpDataList.Length >= 3)
                                {
                                    tmpDataList[0] = tmpDataList[0].ToString();
                                    tmpDataList[1] = tmpDataList[1].ToString();
                                    tmpDataList[2] = nTAMobileVersionPermission.ToString();
                                    tmpDataList[3] = nTAMobileVersionRemain.ToString();
                                    tmpDataList[4] = hasHMDPermision.ToString();
                                    tmpDataList[5] = hasWSPermision.ToString();
                                    tmpDataList[6] = hasLogginPermision.ToString();
                                    tmpDataList[7] = viewableLogCount.ToString();
                                    tmpDataList[8] = useTABasicWorkday.ToString();
                                    taConfigValue = "RESERVEDITEMSBYTE=" + string.Join("^", tmpDataList);

                                    res.Data = lockData.Replace(lockData.Split(new string[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries)[18], taConfigValue);
                                }
                            }
                        }

                    }

                    // The Parkometer IP check runs here too. It compares against the loopback host
                    // the Independent wrapper always reports, unless the endpoint came from
                    // another source.
                    switch (lockStatusTmp)
                    {
                        case LockStatusIndependent.Ok:
                        case LockStatusIndependent.ValidAmani:
                        case LockStatusIndependent.ValidTrial:
                            if (applicationType == ApplicationType.ParkometerService)
                            {
                                //set static varriable to varify server ip
                                _lockDataForParkometerService = lockData;
                                LockStatusIndependent parStatus = CheckParkometerServiceServerIp(lockData, remoteEndPoint);
                                if (parStatus != LockStatusIndependent.Ok)
                                {
                                    lockStatusTmp = parStatus;
                                }

                            }
                            break;
                    }

                    lockStatus = lockStatusTmp;
                    // Ok and ValidAmani fill the interval placeholder and, where applicable, the
                    // days placeholder and TimeAttendance token, exactly as in the socket variant.
                    if (lockStatusTmp == LockStatusIndependent.Ok || lockStatusTmp == LockStatusIndependent.ValidAmani)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLockData;
                        res.Data = lockData.Replace("<>LOCKCHECKINTERVAL=0",
                                                            "<>LOCKCHECKINTERVAL=" + res.CheckLockInterval.ToString());
                        if (((applicationType == ApplicationType.WinKartNew) || (applicationType == ApplicationType.PRIVALINTimeAttendance || (applicationType == ApplicationType.PRIVALINWebTimeAttendance))) && isYearlyUsagePermission)
                            res.Data = res.Data.Replace("<>PACKAGEDAYSREMAIN=0", "<>PACKAGEDAYSREMAIN=" + packageDaysRemain.ToString());
                        if (!string.IsNullOrEmpty(lockData))
                        {
                            if ((applicationType == ApplicationType.PRIVALINTimeAttendance || applicationType == ApplicationType.PRIVALINWebTimeAttendance))
                            {
                                if (!string.IsNullOrEmpty(taConfigValue))
                                    res.Data = lockData.Replace(lockData.Split(new string[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries)[18], taConfigValue);
                            }

                        }


                        if (lockStatusTmp == LockStatusIndependent.Ok)
                        {
                            lock (_applicationsLock)
                            {
                                _applications.Where(ap => ap.ApplicationType == applicationType && ap.LockControl == null).ToList().ForEach(ap =>
                                {
                                    ap.LockControl = lockControl;
                                });
                            }
                        }
                    }
                    else if (lockStatusTmp == LockStatusIndependent.PackageUsageDateExpired)
                    {
                        res.LockRecordType = LockRecordType.ApplicationPackageUsageDateExpired;
                        res.Data = lockData.Replace("<>LOCKCHECKINTERVAL=0",
                                                           "<>LOCKCHECKINTERVAL=" + res.CheckLockInterval.ToString());

                        res.Data = lockData.Replace("<>PACKAGEDAYSREMAIN=0",
                                                           "<>PACKAGEDAYSREMAIN=" + packageDaysRemain.ToString());

                        _logProvider.Log(
                                String.Format("Package Validation Error {0} : \r\n {1}", remoteEndPoint,
                                      lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.TAMobileVersionExpired)
                    {
                        res.LockRecordType = LockRecordType.ApplicationTAMobileVersionExpired;

                        _logProvider.Log(
                                String.Format("TimeAttendance Mobile Version Validation Error {0} : \r\n {1}", remoteEndPoint,
                                      lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ValidTrial)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLicenseValidTrial;
                        res.Data = lockData.Replace("<>LOCKCHECKINTERVAL=0",
                                                            "<>LOCKCHECKINTERVAL=" + res.CheckLockInterval.ToString());
                    }
                    else if (lockStatusTmp == LockStatusIndependent.LicenseExpirydate)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLicenseExpire;
                        res.Data = lockData.Replace("<>LOCKCHECKINTERVAL=0",
                                                            "<>LOCKCHECKINTERVAL=" + res.CheckLockInterval.ToString());
                    }
                    else if (lockStatusTmp == LockStatusIndependent.OutOfSupportDate)
                    {
                        res.LockRecordType = LockRecordType.ApplicationOutOfSupportDate;
                        res.Data = lockData.Replace("<>LOCKCHECKINTERVAL=0",
                                                            "<>LOCKCHECKINTERVAL=" + res.CheckLockInterval.ToString());
                        _logProvider.Log(
                            String.Format("Not Support Date Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.LicenseDeactive)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLicenseDeactive;
                        _logProvider.Log(
                            String.Format("License Deactive Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.DeactiveCodeFound)
                    {
                        res.LockRecordType = LockRecordType.ApplicationDeactiveCodeFound;
                        _logProvider.Log(
                            String.Format("Deactive code found{0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.LicenseCheckError)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLicenseNotMatch;
                        _logProvider.Log(
                            String.Format("License not match {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ApplicationIsOld)
                    {
                        res.LockRecordType = LockRecordType.ApplicationIsOld;
                        _logProvider.Log(
                            String.Format("Application is old. Please use new version Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.LicenseIsOld)
                    {
                        res.LockRecordType = LockRecordType.LicenseIsOld;
                        _logProvider.Log(
                            String.Format("License is old. Please active new license! Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ConfigIsNotBelongsToCustomer)
                    {
                        res.LockRecordType = LockRecordType.ConfigIsNotBelongsToCustomer;
                        _logProvider.Log(
                            String.Format("Config is not belongs to customer. {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.IncompatibleCurrentApplicationVersionWithLockPermission)
                    {
                        res.LockRecordType = LockRecordType.IncompatibleCurrentApplicationVersionWithLockPermission;
                        _logProvider.Log(
                            String.Format("The current version of the app is not compatible with the lock. {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.WinKartNotCalcService)
                    {
                        res.LockRecordType = LockRecordType.ApplicationVerifyLockFailed;
                        _logProvider.Log(
                            String.Format("Winkart license has not calc service item  {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ParkometerServerIpNotMatch && applicationType == ApplicationType.ParkometerService)
                    {
                        res.LockRecordType = LockRecordType.ApplicationVerifyLockFailed;
                        _logProvider.Log(
                            String.Format("Parkometer server ip not match {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else
                    {
                        if (lockStatusTmp != LockStatusIndependent.PackageUsageDateExpired && lockStatusTmp != LockStatusIndependent.TAMobileVersionExpired)
                            res.LockRecordType = lockStatusTmp == LockStatusIndependent.FindLockError
                                                     ? LockRecordType.ApplicationMaximumTabletLicenseExceeded
                                                     : LockRecordType.ApplicationLoadLockDataFailed;
                        _logProvider.Log(
                                String.Format("GetAdaptorData Error {0} : \r\n {1}", remoteEndPoint,
                                              lockStatusTmp), LogLevel.Error);
                    }
                }
                else
                {
                    // The verify-only path here also depends on the static Parkometer lock data
                    // saved by an earlier data request.
                    LockStatusIndependent lockStatusTmp = lockControl.VerifyLock(releaseDate);
                    switch (lockStatusTmp)
                    {
                        case LockStatusIndependent.Ok:
                        case LockStatusIndependent.ValidAmani:
                        case LockStatusIndependent.ValidTrial:
                            if (applicationType == ApplicationType.ParkometerService)
                            {
                                LockStatusIndependent parStatus = CheckParkometerServiceServerIp(_lockDataForParkometerService, remoteEndPoint);
                                if (parStatus != LockStatusIndependent.Ok)
                                {
                                    lockStatusTmp = parStatus;
                                }

                            }
                            break;
                    }

                    lockStatus = lockStatusTmp;

                    // Caching on Ok lets later requests from either variant reuse this control.
                    if (lockStatusTmp == LockStatusIndependent.Ok)
                    {
                        res.LockRecordType = LockRecordType.ApplicationVerifyLockOk;
                        lock (_applicationsLock)
                        {
                            _applications.Where(ap => ap.ApplicationType == applicationType && ap.LockControl == null).ToList().ForEach(ap =>
                            {
                                ap.LockControl = lockControl;
                            });
                        }
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ValidAmani)
                    {
                        res.LockRecordType = LockRecordType.ApplicationVerifyLockOk;
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ValidTrial)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLicenseValidTrial;
                    }
                    else if (lockStatusTmp == LockStatusIndependent.LicenseExpirydate)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLicenseExpire;
                    }
                    else if (lockStatusTmp == LockStatusIndependent.OutOfSupportDate)
                    {
                        res.LockRecordType = LockRecordType.ApplicationOutOfSupportDate;
                        _logProvider.Log(
                            String.Format("Not Support Date Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ApplicationIsOld)
                    {
                        res.LockRecordType = LockRecordType.ApplicationIsOld;
                        _logProvider.Log(
                            String.Format("Application is old. Please use new version Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.LicenseIsOld)
                    {
                        res.LockRecordType = LockRecordType.LicenseIsOld;
                        _logProvider.Log(
                            String.Format("License is old. Please active new license! Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ConfigIsNotBelongsToCustomer)
                    {
                        res.LockRecordType = LockRecordType.ConfigIsNotBelongsToCustomer;
                        _logProvider.Log(
                            String.Format("Config is not belongs to customer {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.IncompatibleCurrentApplicationVersionWithLockPermission)
                    {
                        res.LockRecordType = LockRecordType.IncompatibleCurrentApplicationVersionWithLockPermission;
                        _logProvider.Log(
                            String.Format("The current version of the app is not compatible with the lock {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.LicenseDeactive)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLicenseDeactive;
                        _logProvider.Log(
                            String.Format("License Deactive Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.DeactiveCodeFound)
                    {
                        res.LockRecordType = LockRecordType.ApplicationDeactiveCodeFound;
                        _logProvider.Log(
                            String.Format("Deactive code found{0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.LicenseCheckError)
                    {
                        res.LockRecordType = LockRecordType.ApplicationLicenseNotMatch;
                        _logProvider.Log(
                            String.Format("License not match {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.WinKartNotCalcService)
                    {
                        res.LockRecordType = LockRecordType.ApplicationVerifyLockFailed;
                        _logProvider.Log(
                            String.Format("Winkart license has not calc service item  {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else if (lockStatusTmp == LockStatusIndependent.ParkometerServerIpNotMatch)
                    {
                        res.LockRecordType = LockRecordType.ApplicationVerifyLockFailed;
                        _logProvider.Log(
                            String.Format("Parkometer server ip not match {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                    else
                    {
                        res.LockRecordType = LockRecordType.ApplicationVerifyLockFailed;
                        _logProvider.Log(
                            String.Format("VerifyLock Error {0} : \r\n {1}", remoteEndPoint,
                                          lockStatusTmp), LogLevel.Error);
                    }
                }
            }

            // res is always non-null here. Its LockRecordType is left unset only if a status
            // change path assigns none, and every branch above assigns one.
            return res;
        }

        /// <summary>
        /// Wraps the single lockData string in a one-element list because LicenseDataIndependent
        /// takes a list. nTAMobileVersionRemain is filled by the parser and later written into slot
        /// 3 of the RESERVEDITEMSBYTE token.
        /// </summary>
        private bool GetLicenseTAHasMobileVersion(ApplicationType applicationType,string lockData, out int nTAMobileVersionRemain )
        {
            List<string> lockDataList = new List<string>(1);
            LicenseDataIndependent licenseData = new LicenseDataIndependent(applicationType, _logProvider,0);
            lockDataList.Add(lockData);
            
            return licenseData.GetLicenseTAHasMobileVersion(lockDataList, out nTAMobileVersionRemain);
            
        }

        /// <summary>
        /// Like the other helpers below, builds a fresh LicenseDataIndependent for each call, so
        /// nothing parsed is kept between calls.
        /// </summary>
        private bool GetLicenseTAHasManagersDashboardDecSystem(ApplicationType applicationType,string lockData)
        {
            List<string> lockDataList = new List<string>(1);
            LicenseDataIndependent licenseData = new LicenseDataIndependent(applicationType, _logProvider,0);
            lockDataList.Add(lockData);
           
            return licenseData.GetLicenseTAHasManagersDashboardDecSystem(lockDataList);
           
        }

        private bool GetLicenseTAHasThirsPartyWebservice(ApplicationType applicationType,string lockData)
        {
            List<string> lockDataList = new List<string>(1);
            LicenseDataIndependent licenseData = new LicenseDataIndependent(applicationType, _logProvider,0);
            lockDataList.Add(lockData);
           
            return licenseData.GetLicenseTAHasThirsPartyWebservice(lockDataList);
           
        }

        private bool GetLicenseTAHasLogging(ApplicationType applicationType,string lockData)
        {
            List<string> lockDataList = new List<string>(1);
            LicenseDataIndependent licenseData = new LicenseDataIndependent(applicationType, _logProvider,0);
            lockDataList.Add(lockData);
          
            return licenseData.GetLicenseTAHasLogging(lockDataList);
            
        }
        /// <summary>
        /// The returned count ends up in slot 7 of the rebuilt token as viewableLogCount.
        /// </summary>
        private int GetLicenseTAMobileUsers(ApplicationType applicationType, string lockData)
        {
            List<string> lockDataList = new List<string>(1);
            LicenseDataIndependent licenseData = new LicenseDataIndependent(applicationType, _logProvider,0);
            lockDataList.Add(lockData);
            return licenseData.GetLicenseTAMobileUsers(lockDataList);
        }

        /// <summary>
        /// The result is written as True or False into slot 8 of the rebuilt token.
        /// </summary>
        private bool GetLicenseUseTABasicWorkday(ApplicationType applicationType, string lockData)
        {
            List<string> lockDataList = new List<string>(1);
            LicenseDataIndependent licenseData = new LicenseDataIndependent(applicationType, _logProvider,0);
            lockDataList.Add(lockData);
            return licenseData.GetLicenseUseTABasicWorkday(lockDataList);
        }
        /// <summary>
        /// Used only when GetPackageDaysRemain gave 0; the count is computed by
        /// LicenseDataIndependent from setup time.
        /// </summary>
        private int GetActiveDate(ApplicationType applicationType, string lockData)
        {
            List<string> lockDataList = new List<string>(1);
            LicenseDataIndependent licenseData = new LicenseDataIndependent(applicationType, _logProvider,0);
            lockDataList.Add(lockData);
            return licenseData.GetActiveDateBySetupTime(lockDataList);
        }
        /// <summary>
        /// Saves the activation data. On success it clears cached controls for the type and finds
        /// the best release date, then runs a full verify that also sends the resulting lock data.
        /// If that verify is neither Ok nor ValidAmani, the license is switched to Deactive. For
        /// example, a ValidTrial result is still sent to the client and then deactivated. A failed
        /// save is only logged; the client gets no reply.
        /// </summary>
        private void DoActiveLicense(ApplicationType applicationType, string activationData, string remoteEndPoint)
        {
            _logProvider.Log(
                String.Format("Active License for {0} : \r\n ApplicationType = {1}", remoteEndPoint,
                              applicationType), LogLevel.Warn);

            LockStatusIndependent lockStatus = SaveActivationData(applicationType, activationData);

            if (lockStatus == LockStatusIndependent.RegActivationDataOk)
            {
                string releaseDate = String.Empty;
                LockStatusIndependent currentLockStatus;
                // Fallback release date is today's date. In .NET custom formats the '/' becomes
                // the current culture's date separator, so the exact text depends on the machine's
                // culture.
                releaseDate = DateTime.Now.Date.ToString("yyyy/MM/dd");

                lock (_applicationsLock)
                {
                    // Clearing the cache first makes the verify below build a new control that
                    // reads the newly saved activation.
                    _applications.Where(ap => ap.ApplicationType == applicationType).ToList().ForEach(ap =>
                    {
                        ap.LockControl = null;
                    });

                    // Any error during the lookup, such as an endpoint without ':', is swallowed
                    // and leaves today's date in place.
                    try
                    {
                        ApplicationDataIndependent applicationData = null; ;
                        if (this.Independent)
                            applicationData = _applications.FirstOrDefault(
                                ap => (ap.ApplicationEndPoint.Substring(0, ap.ApplicationEndPoint.IndexOf(':'))).Contains(remoteEndPoint.Substring(0,
                                                                  remoteEndPoint.IndexOf(':'))));
                        else
                            applicationData = _applications.FirstOrDefault(
                                ap => ap.ApplicationType == applicationType && ap.ApplicationEndPoint == remoteEndPoint);
                        // A tracked entry's ReleaseDate replaces the fallback even when it is
                        // empty.
                        if (applicationData != null)
                        {
                            releaseDate = applicationData.ReleaseDate ;
                        }
                        else
                        {
                            // The backup list is searched with an exact endpoint and type match in
                            // both modes, so a client idled out earlier can still supply its
                            // release date.
                            applicationData = _applicationsBackup.FirstOrDefault(
                                ap => ap.ApplicationType == applicationType && ap.ApplicationEndPoint == remoteEndPoint);
                            if (applicationData != null)
                            {
                                releaseDate = applicationData.ReleaseDate ;
                            }
                        }
                    }
                    catch { }
                    

                }
                // Runs after _applicationsLock is released; the verify method takes that lock
                // itself. Its reply goes out over the socket in socket mode, or into LockRecord in
                // Independent mode.
                DoVerifyAndSendLockData(applicationType, remoteEndPoint, true, releaseDate, out currentLockStatus);

                switch (currentLockStatus)
                {
                    case LockStatusIndependent.Ok:
                    case LockStatusIndependent.ValidAmani:
                        break;

                    default:
                        // The deactivation result is not checked, and no cached controls are
                        // cleared here.
                        ChangeLicenseState(applicationType, VersionType.Deactive);
                        break;
                }
            }
            else
            {
                _logProvider.Log(
                    String.Format("SaveActivationData Error {0} : \r\n {1}", remoteEndPoint, lockStatus),
                    LogLevel.Error);
            }
        }

        /// <summary>
        /// Static, so the saved lock data is shared by every LockManagerIndependent in the process,
        /// and a later data request for any instance overwrites it.
        /// </summary>
        private static string _lockDataForParkometerService = string.Empty;
        /// <summary>
        /// Compares the caller's host, the text before the first ':', with the value of the first
        /// "SERVERIP=..." entry in the lock data, using exact string equality. A missing entry, a
        /// mismatch or any exception gives ParkometerServerIpNotMatch; only an exact match gives
        /// Ok.
        /// </summary>
        private LockStatusIndependent CheckParkometerServiceServerIp(string lockData, string remoteEndPoint)
        {
            try
            {
                _logProvider.Log(
                    String.Format("1- remoteEndPoint ip  \r\n  :{0} ", remoteEndPoint), LogLevel.Warn);
                string serverIp = remoteEndPoint.Split(new char[] { ':' })[0];
                _logProvider.Log(
                    String.Format("2- server Ip  \r\n  :{0} ", serverIp), LogLevel.Warn);
                // Entries are split on '=' and kept only when they form exactly one key and one
                // value. An entry with a second '=' is ignored, so the first well-formed SERVERIP
                // pair wins.
                var serverIps = lockData.Split(new string[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries).Select(item => item.Split(new char[] { '=' })).Where(arrayTmp => arrayTmp.Length == 2).Where(item => item[0] == "SERVERIP").FirstOrDefault();
                if (serverIps != null)
                {
                    _logProvider.Log(
                        String.Format("3- lockserver Ip  \r\n  :{0} ", serverIps[1]), LogLevel.Warn);
                    if (serverIps == null) return LockStatusIndependent.ParkometerServerIpNotMatch;
                    if (serverIp.Equals(serverIps[1]))
                        return LockStatusIndependent.Ok;
                    _logProvider.Log(
                        String.Format("Parkometer server ip not match \r\n parkometer server ip :{0} : \r\n Lock server ip :{1}", serverIp, serverIps[1]), LogLevel.Error);
                }
                return LockStatusIndependent.ParkometerServerIpNotMatch;
            }
            catch (Exception ex)
            {
                _logProvider.Log(String.Format("Get parkometer server ip error  for {0} : \r\n {1}", remoteEndPoint, ex.Message), LogLevel.Error);
                return LockStatusIndependent.ParkometerServerIpNotMatch;
            }
        }

        /// <summary>
        /// Returns the "COMPUTERID=..." text, or a failure type when the value is null or empty.
        /// Independent mode writes the value into LockRecord even when it is empty; socket mode
        /// sends the reply record.
        /// </summary>
        private void DoGetComputerId(ApplicationType applicationType, string remoteEndPoint)
        {
            _logProvider.Log(
                String.Format("Get Id for {0} : \r\n ApplicationType = {1}", remoteEndPoint,
                              applicationType), LogLevel.Info);

            LockRecord res = new LockRecord();
            res.ApplicationType = applicationType;
            res.CheckLockInterval = _UdCheckLockInterval;
            string value = GetComputerId(applicationType);


            if (string.IsNullOrEmpty(value))
            {
                res.LockRecordType = LockRecordType.ApplicationGetComputerIdFailad;
            }
            else
            {
                res.LockRecordType = LockRecordType.ApplicationGetComputerIdOk;
                res.Data = value;
                res.ComputerIdIdent = value;
            }

            if (Independent)
            {
                LockRecord.Data = value;
                LockRecord.ComputerIdIdent = value;
            }
            else
                SendToClient(remoteEndPoint, res);
        }

        /// <summary>
        /// For Wintas the installed version string is stripped of dots and read as an integer, and
        /// a value of 158 or more selects the Wintas-specific method. For example, "1.5.8" gives
        /// 158 and qualifies, while "1.5.7" gives 157 and uses the general method. A non-numeric
        /// result makes Convert.ToInt32 throw.
        /// </summary>
        private string GetComputerId(ApplicationType applicationType)
        {
            ComputerId cId = new ComputerId(applicationType, _logProvider);

            if ((applicationType == ApplicationType.Wintas) && (Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.Wintas).Replace(".", string.Empty)) >= 158))
            {
                cId.GetComputerId_JustForWintas();
            }
            else
            {
                cId.GetComputerId();
            }

            // On failure the raw empty or null value is returned without the prefix, which
            // DoGetComputerId treats as failure.
            if (string.IsNullOrEmpty(cId.ComputerIdValue))
            {
                _logProvider.Log(
                    String.Format("خطا در درخواست بازیابی شناسه سیستم\r\n "), LogLevel.Error);
                return cId.ComputerIdValue;
            }

            return String.Format("COMPUTERID={0}", cId.ComputerIdValue);
        }

        /// <summary>
        /// Turns LicenseDataIndependent's boolean result into the two registration statuses that
        /// DoActiveLicense checks.
        /// </summary>
        private LockStatusIndependent SaveActivationData(ApplicationType applicationType, string activationData)
        {
            LicenseDataIndependent lData = new LicenseDataIndependent(applicationType, _logProvider,0);

            if (!lData.SaveActivationData(activationData))
                return LockStatusIndependent.RegActivationDataFailed;

            return LockStatusIndependent.RegActivationDataOk;
        }

        /// <summary>
        /// Thin wrapper: a fresh LicenseDataIndependent for the type performs the deactivation with
        /// the client's data.
        /// </summary>
        private bool SetDeactiveLicense(ApplicationType applicationType, string licensedataValues)
        {
            LicenseDataIndependent lData = new LicenseDataIndependent(applicationType, _logProvider,0);
            return lData.DeactiveLicense(licensedataValues);
        }

        /// <summary>
        /// Thin wrapper used both by the change-state command and by DoActiveLicense's rollback to
        /// Deactive.
        /// </summary>
        private bool ChangeLicenseState(ApplicationType applicationType, VersionType versionType)
        {
            LicenseDataIndependent lData = new LicenseDataIndependent(applicationType, _logProvider,0);
            return lData.ChangeLicenseState(versionType);
        }

        #endregion
    }
}
