/*
 * Acts as the client of a license lock service. It asks that service to verify the license, return
 * lock data, activate, deactivate or change license state, and turns the record type of each reply
 * into a DongleErrorType. The requests go either over a TCP socket or through a
 * LockManagerIndependent taken from Main. Socket requests are LockRecord strings framed by start
 * and end markers and sent in code page 1252; replies are read back until an end marker arrives or
 * the read times out. Public entry points such as VerifyAndGetLockData, ActiveLicense and
 * DeactiveLicense chain into private steps that fetch the computer id, show activation or
 * deactivation dialogs and call a web license proxy. These steps share the socket, an update-mode
 * flag set by earlier verification, a static service address and a static dialog flag.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Briraria.LockAdaptor.Common;
using Briraria.LockAdaptor.BrirariaLicenseService;
using Briraria.LockAdaptor.Independent;
using AppSettingsReader = System.Configuration.AppSettingsReader;

namespace Briraria.LockAdaptor
{
    /// <summary>
    /// Holds one connection state per instance, so calls on one instance must not overlap. Calls
    /// such as VerifyAndGetLockData, ActiveLock and ChangeLicenseState reuse the same _socket field
    /// and the same read buffer.
    /// </summary>
    public class Dongle : IDisposable
    {
        /// <summary>
        /// Selects which command string SendRequest builds for the independent manager. Activate
        /// passes the caller's text through unchanged. The other members put a fixed token after
        /// the three-digit application type.
        /// </summary>
        private enum CommandStringType
        {
            Connect,
            Activate,
            Deactivate,
            GetComputerId
        }
        /// <summary>
        /// Created only by the constructors that take hasIndependentLicense, and only when that
        /// flag is true. Stop calls StopIndependent on it, and its LockManagerIndependent answers
        /// every request while independent mode is on.
        /// </summary>
        private Main _main;
        /// <summary>
        /// Single connection reused by every socket request; null means "not connected".
        /// CloseSocket, failed sends and failed connects reset it to null, so the next
        /// ConnectToServer call opens a fresh socket.
        /// </summary>
        private Socket _socket;
        /// <summary>
        /// Created by Start and disposed by Stop or by the finalizer. Start returns early while it
        /// is non-null, so calling Start twice does not create a second timer.
        /// </summary>
        private System.Threading.Timer _verifyLockTimer;
        /// <summary>
        /// Static, so it is shared by every Dongle instance. While any instance has an activation
        /// or deactivation dialog open, RaiseOnDongleError drops timer-raised errors for all
        /// instances.
        /// </summary>
        private static bool _showForm;
        /// <summary>
        /// Loaded from KillDeadSocket.txt by GetKillDeadSocketConfig. When true,
        /// GetResultFromServer restarts the lock service after its last read attempt ends in a
        /// timeout.
        /// </summary>
        private bool _killDeadSocket;
        /// <summary>
        /// Per-instance lock object, so it serializes config reads only within one instance, not
        /// across instances that share the same file.
        /// </summary>
        private object _readKillDeadSocketFileLock = new object(); 
        /// <summary>
        /// Replies in independent mode appear in its LockRecord property. The request methods poll
        /// that property every 500 ms instead of reading the socket.
        /// </summary>
        private LockManagerIndependent _lockManagerIndependent;
 
        /// <summary>
        /// Size in bytes of _readBuffer. Receive writes at the running total offset, so one read
        /// attempt can collect at most 204800 bytes of reply.
        /// </summary>
        private const int ReadBufferSize = 204800;

        /// <summary>
        /// Static and shared by all instances. It starts from the ActivationWebService setting or a
        /// built-in address. ActiveLicense and DeactiveLicense overwrite it when given a non-empty
        /// address, and the LicenceWebService getter overwrites it with the configured value.
        /// </summary>
        private static string _licenseServiceAddress = ConfigurationManager.AppSettings["ActivationWebService"] ?? "http://licensing.example/LicenceService/LicenseService.asmx";
        private readonly byte[] _readBuffer = new byte[ReadBufferSize];
        /// <summary>
        /// Scratch text used by TryExtractLockRecord. That method empties it on every exit, so no
        /// partial packet survives between calls; the byte buffer keeps the received data instead.
        /// </summary>
        private readonly StringBuilder _socketStringData = new StringBuilder();
        /// <summary>
        /// Every outgoing request is wrapped between this marker and DataPacketEndStr, newline
        /// included. For example, a record string "X" is sent as "&lt;BOF&gt;\nX&lt;EOF&gt;\n". A
        /// reply is recognized by the same pair.
        /// </summary>
        private const string DataPacketStartStr = "<BOF>\n";
        private const string DataPacketEndStr = "<EOF>\n";
        /// <summary>
        /// SendToServer and GetResultFromServer loop with &lt;=, giving 3 attempts. The public and
        /// private request methods loop with &lt;, giving 2 attempts, so one verification can make
        /// up to 2 × 3 reads.
        /// </summary>
        private const int RetryCount = 2;
        /// <summary>
        /// Chooses the transport for the whole lifetime of the instance. True routes every request
        /// to _lockManagerIndependent; false uses the TCP socket.
        /// </summary>
        private bool _hasIndependentLicense;
        /// <summary>
        /// Set in the finally block of VerifyAndGetLockData and in ActiveLicense. It makes
        /// ActiveLicense accept LicenseIsOld or version-incompatible replies as updates, and makes
        /// LoadActivationForm return the update variants of its results.
        /// </summary>
        private bool _isInUpdateMode;

        /// <summary>
        /// Takes the server, port and timeout from the application settings.
        /// AppSettingsReader.GetValue throws when a key is missing, and Convert.ToInt32 rejects an
        /// empty string, so the zero fallbacks below apply only when a setting is literally 0. This
        /// constructor does not start independent mode.
        /// </summary>
        public Dongle(ApplicationType applicationType)
        {
            // Loads the kill-dead-socket flag before anything else, so it is in place even if
            // reading the settings below throws.
            GetKillDeadSocketConfig();

            var appSettingsReader = new AppSettingsReader();

            ApplicationType = applicationType;
            Server = appSettingsReader.GetValue("TinyServerNameOrIP", typeof(string)).ToString();
            Port = Convert.ToInt32(appSettingsReader.GetValue("ServicePortName", typeof(string)));
            ReadTimeout = Convert.ToInt32(appSettingsReader.GetValue("ReadTimeout", typeof(string)));
            // An empty server name falls back to the loopback address, port 0 falls back to 17590
            // and a timeout of 0 falls back to 10000 ms. The other constructors repeat the same
            // three defaults.
            if (string.IsNullOrEmpty(Server))
            {
                Server = "127.0.0.1";
            }
            if (Port == 0)
            {
                Port = 17590; 
            }
            if (ReadTimeout == 0)
            {
                ReadTimeout = 10000;
            }
            // With no explicit release date, verification requests carry the date on which this
            // object was created.
            ReleaseDate = DateTime.Now;
        }

        /// <summary>
        /// Chains to the full constructor with no release date and independent mode off, so
        /// ReleaseDate becomes the current time.
        /// </summary>
        public Dongle(ApplicationType applicationType, string server, int port, int readTimeout) : this(applicationType, server, port, readTimeout, null, false)
        {
        }

        public Dongle(ApplicationType applicationType, string server, int port, int readTimeout, DateTime? releaseDate) : this(applicationType, server, port, readTimeout, releaseDate, false)
        {
        }

        /// <summary>
        /// Main constructor for explicit connection settings. When hasIndependentLicense is true it
        /// also creates Main and starts the independent manager on the given port. That manager
        /// then answers every request instead of a socket.
        /// </summary>
        public Dongle(ApplicationType applicationType, string server, int port, int readTimeout, DateTime? releaseDate, bool hasIndependentLicense = false)
        {
            GetKillDeadSocketConfig();

            ApplicationType = applicationType;
            Server = server;
            Port = port;
            ReadTimeout = readTimeout;
            if (string.IsNullOrEmpty(Server))
            {
                Server = "127.0.0.1";
            }
            if (Port == 0)
            {
                Port = 17590;
            }
            if (ReadTimeout == 0)
            {
                ReadTimeout = 10000;
            }
            // A null release date becomes the current time, so GetStrReleaseDate always has a
            // value to format for instances built here.
            ReleaseDate = releaseDate ?? DateTime.Now;

            _hasIndependentLicense = hasIndependentLicense;

            // Any exception from starting the independent manager is replaced by an
            // ArgumentOutOfRangeException whose parameter name is "StartIndependentError".
            // Construction then fails with that exception.
            try
            {
                if (_hasIndependentLicense)
                {
                    if (_main == null)
                    {
                        _main = new Main();
                        _main.StartIndependent(port);
                        _lockManagerIndependent = _main.LockManagerIndependent;
                    }
                }
            }
            catch (Exception exception)
            {
                string message = exception.Message;
                throw new ArgumentOutOfRangeException("StartIndependentError");
            }
        }

        /// <summary>
        /// Same as the main constructor, but it also normalizes applicationVersion into the digit
        /// string sent with verification requests. applicationVersion must not be null, because
        /// Replace is called on it directly.
        /// </summary>
        public Dongle(ApplicationType applicationType, string server, int port, int readTimeout, DateTime? releaseDate, string applicationVersion , bool hasIndependentLicense = false)
        {
            GetKillDeadSocketConfig();

            ApplicationType = applicationType;
            Server = server;
            Port = port;
            ReadTimeout = readTimeout;
            if (string.IsNullOrEmpty(Server))
            {
                Server = "127.0.0.1";
            }
            if (Port == 0)
            {
                Port = 17590;
            }
            if (ReadTimeout == 0)
            {
                ReadTimeout = 10000;
            }

            ReleaseDate = releaseDate ?? DateTime.Now;

            _hasIndependentLicense = hasIndependentLicense;

            var arrayVersion = applicationVersion.Replace("\\", ".").Split('.');
            if (arrayVersion.Length == 4)
            {
                arrayVersion[3] = arrayVersion[3].PadLeft(2, '0');
                applicationVersion = string.Join(".", arrayVersion);
            }

            // Writes only when LogAdaptor.txt already exists next to the executable; otherwise the
            // message is dropped silently.
            LogMessage("applicationVersion", applicationVersion);

            ApplicationVersion = applicationVersion.Replace(".", string.Empty) ?? string.Empty;

            LogMessage("ApplicationVersion", ApplicationVersion);



            try
            {
                if (_hasIndependentLicense)
                {
                    if (_main == null)
                    {
                        _main = new Main();
                        _main.StartIndependent(port);
                        _lockManagerIndependent = _main.LockManagerIndependent;
                    }
                }
            }
            catch (Exception exception)
            {
                string message = exception.Message;
                throw new ArgumentOutOfRangeException("StartIndependentError");
            }

        }

        /// <summary>
        /// Ensures KillDeadSocket.txt exists in the startup folder, creating it with "true" when it
        /// is missing, and then parses it into _killDeadSocket. Each step swallows its own I/O
        /// errors, so the flag ends up false when the file cannot be written, read or parsed.
        /// </summary>
        private void GetKillDeadSocketConfig()
        {
            lock (_readKillDeadSocketFileLock)
            {
                var fileKillDeadSocket = Application.StartupPath + "\\KillDeadSocket.txt";
                try
                {
                    // Resetting to false first means a missing, unreadable or empty file leaves
                    // the flag off.
                    _killDeadSocket = false;

                    if (!File.Exists(fileKillDeadSocket))
                    {
                        using (var sw = new StreamWriter(fileKillDeadSocket, false))
                        {
                            sw.WriteLine("true");
                        }
                    }
                }
                catch (Exception exception)
                {
                    var message = exception.Message;
                }


                try
                {
                    // Line breaks are stripped before parsing. A file holding "True\r\n" becomes
                    // "True", and bool.TryParse ignores case, so the flag turns on. Text such as
                    // "yes" fails to parse and leaves it false.
                    var readAllText = File.ReadAllText(fileKillDeadSocket).Replace("\r\n", string.Empty);
                    if (!string.IsNullOrEmpty(readAllText))
                    {
                        var killDeadSocket = false;
                        bool.TryParse(readAllText, out killDeadSocket);
                        _killDeadSocket = killDeadSocket;
                    }
                }
                catch (Exception exception)
                {
                    var message = exception.Message;
                }
            }
        }

        /// <summary>
        /// Appends a key/value pair and a separator line to LogAdaptor.txt. Logging is switched on
        /// by creating that file by hand; this method never creates it.
        /// </summary>
        private void LogMessage(string key, string message)
        {
            if (!File.Exists(Application.StartupPath + "\\LogAdaptor.txt"))
            {
                return;
            }
            using (var sw = new StreamWriter(Application.StartupPath + "\\LogAdaptor.txt", true))
            {
                sw.WriteLine(key + " : " + message);
                sw.WriteLine("--------------------------");
            }
        }

        /// <summary>
        /// Disposes only the timer, so a Dongle that was never stopped cannot keep firing
        /// verification ticks after it is collected. The empty catch keeps any exception inside the
        /// finalizer.
        /// </summary>
        ~Dongle()
        {
            try
            {
                _verifyLockTimer?.Dispose();
                _verifyLockTimer = null;
            }
            catch
            {
            }
        }

        public ApplicationType ApplicationType { get; private set; }

        public string Server { get; private set; }

        public int Port { get; private set; }

        /// <summary>
        /// Milliseconds of socket silence after which GetResultFromServer abandons a read attempt.
        /// The last data received restarts the count.
        /// </summary>
        public int ReadTimeout { get; set; }

        public DateTime? ReleaseDate { get; private set; }

        /// <summary>
        /// Not assigned anywhere in this class.
        /// </summary>
        public string HddSerial { get; private set; }

        public string CpuSerial { get; private set; }

        /// <summary>
        /// Substituted for the "*" placeholder in the LockFileNotExists description built by
        /// GetDongleErrorDesc.
        /// </summary>
        public string LockFile { get; set; } = string.Empty;

        /// <summary>
        /// Digits-only version sent with verify-and-get-lock-data requests. It stays "0" unless the
        /// constructor that takes applicationVersion ran.
        /// </summary>
        public string ApplicationVersion { get; private set; } = "0";

        /// <summary>
        /// Copied from the CheckLockInterval of reply records, but Start replaces it with 24 before
        /// arming the timer.
        /// </summary>
        public int CheckLockInterval { get; private set; }

        /// <summary>
        /// Each read of the getter re-reads ActivationWebService from the configuration and stores
        /// it in the shared static field. A read therefore discards any address passed earlier to
        /// ActiveLicense or DeactiveLicense.
        /// </summary>
        public string LicenceWebService
        {
            get
            {
                var appSettingsReader = new AppSettingsReader();
                _licenseServiceAddress = appSettingsReader.GetValue("ActivationWebService", typeof(string)).ToString();
                return _licenseServiceAddress;
            }
            private set
            {
                _licenseServiceAddress = value;
            }
        }

        /// <summary>
        /// Reports the expected lock file name in errMessage when the lock service runs on this
        /// machine and its folder lacks that file. It leaves errMessage empty when the server is
        /// remote or the service path cannot be found. Any exception's message is returned the same
        /// way.
        /// </summary>
        private void CheckLockFileExists(out string errMessage)
        {
            errMessage = string.Empty;
            try
            {
                // A remote server's install folder cannot be checked from here, so the method
                // stops without reporting anything.
                if (!IsLocalIpAddress())
                {
                    return;
                }

                // GetLockServicePath returns an empty string when the service is not installed,
                // and ExistSlash keeps it empty, which skips the file check.
                var lockServicePath = ExistSlash(GetLockServicePath());
                if (string.IsNullOrEmpty(lockServicePath))
                {
                    return;
                }

                var lockFileName = GetApplicationLockFileName();
                if (!File.Exists(lockServicePath + lockFileName))
                {
                    errMessage = lockFileName;
                }
            }
            catch (Exception exception)
            {
                errMessage = exception.Message;
            }
        }

        /// <summary>
        /// Maps ApplicationType to the lock DLL file name expected in the lock service folder.
        /// Related application types share one file, and any type not listed falls back to
        /// "Lock.DLL".
        /// </summary>
        private string GetApplicationLockFileName()
        {
            string fileName;
            switch (ApplicationType)
            {
                case ApplicationType.School:
                    fileName = "LockSchool.DLL";
                    break;

                case ApplicationType.Club:
                    fileName = "LockClub.DLL";
                    break;

                case ApplicationType.WinService:
                    fileName = "LockWinService.DLL";
                    break;

                case ApplicationType.Parkometer:
                    fileName = "LockParkometer.DLL";
                    break;

                case ApplicationType.WebKart:
                    fileName = "LockWebKart.DLL";
                    break;

                // The main WinKartNew type and its calc service share one lock file; the same
                // types also share the NEWVERSION1400 suffix in SendToServer.
                case ApplicationType.WinKartNew:
                case ApplicationType.WinKartNewCalcService:
                    fileName = "LockWinKartNew.DLL";
                    break;

                case ApplicationType.Camera:
                    fileName = "LockCamera.DLL";
                    break;

                case ApplicationType.Bioka:
                    fileName = "LockBioka.DLL";
                    break;

                case ApplicationType.Restaurant:
                    fileName = "LockRestaurant.DLL";
                    break;

                case ApplicationType.Parking:
                    fileName = "LockParking.DLL";
                    break;

                case ApplicationType.Kiosk:
                    fileName = "LockKiosk.DLL";
                    break;

                case ApplicationType.PublicSystems:
                    fileName = "LockPublicSystems.DLL";
                    break;

                case ApplicationType.FaceManagement:
                    fileName = "LockFaceManagement.DLL";
                    break;

                case ApplicationType.Wintas:
                    fileName = "LockWintas.DLL";
                    break;
                case ApplicationType.Mifare:
                    fileName = "LockMifare.DLL";
                    break;
                case ApplicationType.OfflinePose:
                    fileName = "LockOfflinePose.DLL";
                    break;
                case ApplicationType.SmsService:
                    fileName = "LockSmsService.DLL";
                    break;
                case ApplicationType.AccessControl:
                    fileName = "LockAccessControl.DLL";
                    break;
                case ApplicationType.WinPay:
                    fileName = "LockWinPay.DLL";
                    break;
                case ApplicationType.STP:
                    fileName = "LockSTP.DLL";
                    break;
                case ApplicationType.TransportManagement:
                    fileName = "LockTransportManagement.DLL";
                    break;
                case ApplicationType.ClockTools:
                    fileName = "LockClockTools.DLL";
                    break;
                case ApplicationType.ParkometerService:
                    fileName = "LockParkometerService.DLL";
                    break;
                case ApplicationType.GuardSystem:
                    fileName = "LockGuardSystem.DLL";
                    break;

                // The desktop, service and web variants of this product family all check the same
                // lock file, as do the three time-attendance variants below.
                case ApplicationType.PRIVALINEmployee:
                case ApplicationType.PRIVALINEmployeeService:
                case ApplicationType.PRIVALINWebEmployee:
                    fileName = "LockPRIVALINEmployee.DLL";
                    break;

                case ApplicationType.PRIVALINTimeAttendance:
                case ApplicationType.PRIVALINTimeAttendanceService:
                case ApplicationType.PRIVALINWebTimeAttendance:
                    fileName = "LockPRIVALINTimeAttendance.DLL";
                    break;

                default:
                    fileName = "Lock.DLL";
                    break;
            }
            return fileName;
        }

        /// <summary>
        /// Returns a folder path that ends with a backslash, so a file name can be appended
        /// directly: "C:\Svc" becomes "C:\Svc\". A null or empty input becomes an empty string.
        /// </summary>
        private string ExistSlash(string instance)
        {
            if (string.IsNullOrEmpty(instance))
            {
                return string.Empty;
            }

            if (instance.Trim().Substring(instance.Length - 1, 1).Equals("\\"))
            {
                return instance;
            }

            return instance + "\\";
        }

        /// <summary>
        /// Closes and forgets the socket, ignoring close errors. The next ConnectToServer call then
        /// opens a new connection instead of reusing a broken one.
        /// </summary>
        private void CloseSocket()
        {
            try
            {
                _socket?.Close();
            }
            catch (Exception)
            {
            }
            _socket = null;
        }

        /// <summary>
        /// Runs on a thread-pool thread for each timer tick. It re-verifies the lock over the
        /// socket and raises OnDongleError for any result other than VerifyLockOk, unless a dialog
        /// is open.
        /// </summary>
        private void OnVerifyLockTimerTick(object state)
        {
            var dongleErrorType = VerifyLock();
            if (dongleErrorType == DongleErrorType.VerifyLockOk)
            {
                return;
            }
            RaiseOnDongleError(new DongleErrorEventArgs(dongleErrorType));
        }

        /// <summary>
        /// Wraps a request body in the start and end markers expected by the lock service.
        /// </summary>
        private static string FormatData(string dataStr)
        {
            return $"{DataPacketStartStr}{dataStr}{DataPacketEndStr}";
        }

        /// <summary>
        /// Serializes the record, appends a version suffix for the types IsDelphiSystems selects,
        /// frames it and sends it. It makes up to RetryCount + 1 attempts, reconnecting after each
        /// failed send. The method returns nothing, so a send that never succeeds surfaces later as
        /// a read timeout.
        /// </summary>
        private void SendToServer(LockRecord lockRecord, bool isDelphiSystems = false)
        {
            var dataToSend = lockRecord.ToString();
            // Only callers that pass isDelphiSystems get the suffix. SendVerifyLockRequest,
            // SendGetComputerIdRequest, SendDeactiveRequest and SendChangeLicenseStateRequest send
            // the plain record.
            if (isDelphiSystems)
            {
                if (ApplicationType == ApplicationType.WinKartNew || ApplicationType == ApplicationType.WinKartNewCalcService)
                {
                    dataToSend += "<>NEWVERSION1400";
                }
                else
                {
                    dataToSend += "<>NEWVERSION";
                }
            }
            dataToSend = FormatData(dataToSend);
            // Code page 1252 is used both to encode here and to decode in TryExtractLockRecord, so
            // both sides of the exchange must use the same single-byte encoding.
            var dataBytesToSend = Encoding.GetEncoding(1252).GetBytes(dataToSend);

            for (var i = 0; i <= RetryCount; i++)
            {
                if (ConnectToServer())
                {
                    try
                    {
                        _socket.Send(dataBytesToSend);
                    }
                    catch (Exception)
                    {
                        // Dropping the socket makes the next loop pass call ConnectToServer, which
                        // opens a new connection before retrying the same bytes.
                        _socket.Disconnect(false);
                        _socket = null;
                        continue;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Decodes the bytes received so far and looks for one complete framed packet. A version
        /// text in square brackets after the packet is passed to LockRecord.TryPars. On success it
        /// parses the body between the markers; otherwise it returns false and waits for more
        /// bytes.
        /// </summary>
        private bool TryExtractLockRecord(int totalReadCount, out LockRecord lockRecord)
        {
            lockRecord = null;
            var versionInfo = string.Empty;
            // totalReadCount counts every byte received since the read attempt started, at offset
            // 0, so each call decodes the whole reply so far rather than only the newest chunk.
            _socketStringData.Append(Encoding.GetEncoding(1252).GetString(_readBuffer, 0, totalReadCount));
            var str = _socketStringData.ToString();
            // For "<BOF>\nDATA<EOF>\n[v1]" the split gives "<BOF>\nDATA<EOF>\n" and "v1". The
            // first part is treated as the packet and the second as the version info; text without
            // brackets yields a single part and empty version info.
            var splitArr = str.Split(new[] { "[", "]" }, StringSplitOptions.RemoveEmptyEntries);

            if (splitArr.Length > 1)
            {
                versionInfo = splitArr[1];
            }

            str = splitArr[0];

            // Text before a start marker that is not at position 0 is discarded, so stray bytes
            // ahead of the packet do not end up in the body.
            var index = str.IndexOf(DataPacketStartStr);
            if (index > 0)
            {
                str = str.Substring(index);
                _socketStringData.Length = 0;
                _socketStringData.Capacity = 0;
                _socketStringData.Append(str);
            }
            // An end marker completes the packet. The body is taken by cutting the start-marker
            // length from the front and the end-marker length from the back, which assumes the
            // text now begins with the start marker.
            index = str.IndexOf(DataPacketEndStr);
            if (index > -1)
            {
                var data = str.Substring(0, index + DataPacketEndStr.Length);
                str = str.Remove(0, index + DataPacketEndStr.Length);
                _socketStringData.Length = 0;
                _socketStringData.Capacity = 0;
                _socketStringData.Append(str);
                data = data.Substring(DataPacketStartStr.Length, data.Length - DataPacketStartStr.Length - DataPacketEndStr.Length);
                _socketStringData.Length = 0;
                _socketStringData.Capacity = 0;
                return LockRecord.TryPars(data, out lockRecord, versionInfo);
            }
            // With no end marker yet the scratch text is cleared as well. The bytes stay in
            // _readBuffer, so the next call rebuilds the whole text from them.
            _socketStringData.Length = 0;
            _socketStringData.Capacity = 0;
            return false;
        }

        /// <summary>
        /// Polls the socket until TryExtractLockRecord yields a record or ReadTimeout ms pass with
        /// no new bytes, and repeats that up to RetryCount + 1 times. Exceptions inside the poll
        /// are swallowed and the loop keeps polling. The only way out of a read attempt without a
        /// record is the timeout.
        /// </summary>
        private bool GetResultFromServer(out LockRecord lockRecord)
        {
            lockRecord = null;
            var readedFromServer = false;
            // Each attempt restarts the byte count at zero and overwrites the buffer from the
            // start, so bytes from an abandoned attempt are not combined with later ones.
            for (var retryNumber = 0; retryNumber <= RetryCount; retryNumber++)
            {
                var totalReadCount = 0;
                var lastTickCount = Environment.TickCount;
                while (true)
                {
                    try
                    {
                        var readCount = 0;
                        readedFromServer = false;
                        // Checking Available first keeps Receive from waiting on an idle socket;
                        // with nothing pending, readCount stays 0 and the timeout branch runs
                        // instead.
                        if (_socket?.Available > 0)
                        {
                            readCount = _socket.Receive(_readBuffer, totalReadCount, ReadBufferSize - totalReadCount, SocketFlags.None);
                        }
                        if (readCount > 0)
                        {
                            totalReadCount += readCount;
                            // Any new data restarts the silence clock, so a slow but steady reply
                            // is not cut off by ReadTimeout.
                            lastTickCount = Environment.TickCount;
                            if (TryExtractLockRecord(totalReadCount, out lockRecord))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            var readResultFromServerTimeOut = false;
                            var currentTickCount = Environment.TickCount;
                            // Elapsed time is measured from the last received data. With
                            // ReadTimeout 10000, lastTickCount 5000 and currentTickCount 15000 the
                            // gap is 10000, so the attempt times out.
                            if (currentTickCount > lastTickCount)
                            {
                                readResultFromServerTimeOut = (currentTickCount - lastTickCount >= ReadTimeout);
                            }
                            else if (currentTickCount < lastTickCount)
                            {
                                // When the tick count has wrapped below its earlier value, elapsed
                                // time is taken as the distance from lastTickCount to int.MaxValue
                                // plus the new value. For example, last = int.MaxValue − 3000 and
                                // current = 8000 gives 11000 ≥ 10000, a timeout.
                                readResultFromServerTimeOut = ((int.MaxValue - lastTickCount) + currentTickCount >= ReadTimeout);
                            }

                            if (readResultFromServerTimeOut)
                            {
                                readedFromServer = true;
                                break;
                            }
                        }

                    }
                    catch (Exception)
                    {

                    }


                }

                // After the final attempt times out, the lock service is restarted only if
                // KillDeadSocket.txt enabled it; the method still returns false, and the caller's
                // own retry loop decides what happens next.
                if (retryNumber >= RetryCount)
                {
                    if (readedFromServer)
                    {
                        if (_killDeadSocket)
                        {
                            RestartService(5000);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Stops the lock service if it is running, pauses, then starts it again and waits for
        /// Running. The start wait gets whatever remains of timeoutMilliseconds after the stop wait
        /// and pause. All service-control errors are swallowed.
        /// </summary>
        private static void RestartService(int timeoutMilliseconds)
        {
            using (var service = new ServiceController("BrirariaLockService"))
            {
                try
                {

                    var millisec1 = 0;
                    TimeSpan timeout;
                    // The stop timestamp is taken only when the service was running; otherwise
                    // millisec1 stays 0 for the budget computed below.
                    if (service.Status == ServiceControllerStatus.Running)
                    {
                        millisec1 = Environment.TickCount;
                        timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                        service.Stop();
                        service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    }


                    // Fixed 2000 ms pause before Refresh and Start, on top of the stop wait.
                    Thread.Sleep(2000);
                    service.Refresh();

                    var millisec2 = Environment.TickCount;
                    // Remaining wait = total budget minus time spent since the stop began. If
                    // stopping took 1500 ms plus the 2000 ms pause, about 5000 − 3500 = 1500 ms
                    // remain for Start to reach Running.
                    timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds - (millisec2 - millisec1));
                    service.Start();
                    service.Refresh();
                    service.WaitForStatus(ServiceControllerStatus.Running, timeout);
                }
                catch (Exception)
                {


                }
            }
        
        }

        private void SendVerifyAndGetLockDataRequest(string releaseDate = null, string applicationVersion = "")
        {
            var lockRecord = new LockRecord
                             {
                                 ApplicationType = ApplicationType,
                                 LockRecordType = LockRecordType.ApplicationVerifyAndGetLockData,
                                 Data = (releaseDate ?? string.Empty) + "*" + (applicationVersion ?? string.Empty).Replace(".", string.Empty)
                             };
            var isDelphiSystems = IsDelphiSystems();
            SendToServer(lockRecord, isDelphiSystems);
        }

        /// <summary>
        /// Returns the serialized record whether or not it was sent. In independent mode nothing
        /// goes over the socket; ActiveLock hands the returned text to SendRequest as the Activate
        /// command instead.
        /// </summary>
        private string SendActivationDataRequest(string activationData)
        {
            var lockRecord = new LockRecord
                             {
                                 ApplicationType = ApplicationType,
                                 LockRecordType = LockRecordType.ApplicationLicenseActiveRequest,
                                 Data = activationData
                             };
            if (!_hasIndependentLicense)
            {
                SendToServer(lockRecord, IsDelphiSystems());
            }
            return lockRecord.ToString();
        }

        /// <summary>
        /// Sends the release date as the only data and uses the plain record without a version
        /// suffix; VerifyLock is its only caller here.
        /// </summary>
        private void SendVerifyLockRequest(string releaseDate = null)
        {
            var lockRecord = new LockRecord
                             {
                                 ApplicationType = ApplicationType,
                                 LockRecordType = LockRecordType.ApplicationVerifyLock,
                                 Data = releaseDate ?? string.Empty
                             };
            SendToServer(lockRecord);
        }

        private void SendGetComputerIdRequest()
        {
            var lockRecord = new LockRecord
                             {
                                 ApplicationType = ApplicationType,
                                 LockRecordType = LockRecordType.ApplicationGetComputerId
                             };
            SendToServer(lockRecord);
        }

        /// <summary>
        /// Sends "FileSerial-ProductId-ComputerId" as the deactivation data. It sends nothing when
        /// the customer name, with spaces removed, contains the fixed marker text checked below;
        /// the caller then simply times out waiting for a reply.
        /// </summary>
        private void SendDeactiveRequest(LockAdaptor lockAdaptor)
        {
            if (lockAdaptor != null && lockAdaptor.CustomerName.Replace(" ", "").Contains("شرکتنمونه"))
            {
                return;
            }

            var lockRecord = new LockRecord
                             {
                                 ApplicationType = ApplicationType,
                                 LockRecordType = LockRecordType.ApplicationLicenseDeactiveRequest,
                                 Data = $"{lockAdaptor.FileSerial}-{lockAdaptor.ProductId}-{lockAdaptor.ComputerId}"
                             };
            SendToServer(lockRecord);
        }

        /// <summary>
        /// Sends the numeric value of the VersionType as the new license state; ChangeLicenseState
        /// reads the reply.
        /// </summary>
        private void SendChangeLicenseStateRequest(VersionType versionType)
        {
            var lockRecord = new LockRecord
                             {
                                 ApplicationType = ApplicationType,
                                 LockRecordType = LockRecordType.ApplicationLicenseChangeStateRequest,
                                 Data = $"{(int)versionType}"
                             };
            SendToServer(lockRecord);
        }

        /// <summary>
        /// Asks the lock service for its version over the socket and returns the reply's Data. Any
        /// failure, including a read timeout, yields an empty string. This method does not use
        /// independent mode.
        /// </summary>
        public string GetLockServiceVersion()
        {
            try
            {
                ConnectToServer();
                var lockRecord = new LockRecord
                                 {
                                     ApplicationType = ApplicationType,
                                     LockRecordType = LockRecordType.LockServiceVersionRequest
                                 };


                // SendToServer reconnects on its own, so the earlier ConnectToServer result is not
                // needed to decide whether to send.
                SendToServer(lockRecord, IsDelphiSystems());
                if (GetResultFromServer(out lockRecord))
                {
                    return lockRecord?.Data ?? string.Empty;
                }
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns true when a socket is connected, reusing an existing one. Otherwise it connects
        /// by host name and, if that fails, resolves the name and tries each returned address until
        /// one connects. A successful socket gets a 1 ms receive timeout.
        /// </summary>
        private bool ConnectToServer()
        {
            // Reusing a connected socket keeps consecutive requests within one operation on the
            // same connection.
            if (_socket != null && _socket.Connected)
            {
                return true;
            }
            
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
            {
                Blocking = true,
                NoDelay = true
            };

            try
            {
                _socket.Connect(Server, Port);
                if (!_socket.Connected)
                {
                    _socket = null;
                }
            }
            catch (Exception exception)
            {
                string message = exception.Message;
                _socket = null;
            }

            // The fallback connects to each resolved address with an IPv4 socket; an IPv6 address
            // makes Connect throw, which is caught and the next address is tried.
            if (_socket == null)
            {
                try
                {
                    var iphostentry = Dns.GetHostEntry(Server);
                    foreach (var ipaddress in iphostentry.AddressList)
                    {
                        var ipendpoint = new IPEndPoint(ipaddress, Port);
                        _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
                        {
                            Blocking = true,
                            NoDelay = true
                        };
                        try
                        {
                            _socket.Connect(ipendpoint);
                            if (!_socket.Connected)
                            {
                                _socket = null;
                            }
                            else
                            {
                                break;
                            }
                        }
                        catch (Exception exception)
                        {
                            string message = exception.Message;
                            _socket = null;
                        }
                    }
                }
                catch (Exception exception)
                {
                    string message = exception.Message;
                    _socket = null;
                }
            }
            if (_socket != null)
            {
                // A 1 ms receive timeout means Receive, which runs only when bytes are pending,
                // does not hold the polling loop in GetResultFromServer.
                _socket.ReceiveTimeout = 1;
                _socket.NoDelay = true;
            }
            return (_socket != null);
        }

        /// <summary>
        /// Asks for verification plus lock data and maps the reply type to a DongleErrorType,
        /// parsing a LockAdaptor for the lock-data, valid-trial, out-of-support and package-expired
        /// replies. Any exception or missing reply closes the socket and retries once more; after
        /// RetryCount passes it returns ServerConnectionError.
        /// </summary>
        public DongleErrorType VerifyAndGetLockData(out LockAdaptor lockAdaptor)
        {
            var errMessage = string.Empty;
            lockAdaptor = null;
            var returnValue = DongleErrorType.ServerConnectionError;

            var releaseDateString = GetStrReleaseDate(ReleaseDate);
            for (var i = 0; i < RetryCount; i++)
            {
                try
                {


                    var resultSocket = false;
                    // In independent mode the manager's connected handler stands in for a socket
                    // connect, so the connection step always reports success.
                    if (_hasIndependentLicense)
                    {
                        _lockManagerIndependent.ListenerSocketOnConnectedIndependent();
                        resultSocket = true;
                    }
                    else
                    {
                        resultSocket = ConnectToServer();
                    }

                    if (resultSocket)
                    {
                        LockRecord lockRecord = null;
                        if (_hasIndependentLicense)
                        {
                            SendRequest(CommandStringType.Connect);

                            // Polls every 500 ms with no time limit until the manager has a
                            // record; if none ever appears this call does not return.
                            while (_lockManagerIndependent.LockRecord == null)
                            {
                                Thread.Sleep(500);
                            }

                            lockRecord = _lockManagerIndependent.LockRecord;
                        }
                        else
                        {
                            SendVerifyAndGetLockDataRequest(releaseDateString, ApplicationVersion);
                        }

                        // In independent mode a record is already present, so the ||
                        // short-circuits and the socket is not read; otherwise GetResultFromServer
                        // must produce the record.
                        if ((_hasIndependentLicense && lockRecord != null) || GetResultFromServer(out lockRecord))
                        {

                            CheckLockInterval = lockRecord.CheckLockInterval;

                            switch (lockRecord.LockRecordType)
                            {
                                case LockRecordType.ApplicationMaxInstanceLimit:
                                    returnValue = DongleErrorType.MaxInstanceLimit;
                                    return returnValue;

                                case LockRecordType.ApplicationVerifyLockFailed:
                                    returnValue = DongleErrorType.VerifyLockFailed;
                                    return returnValue;

                                // Lock data and a valid trial both parse the adaptor, and the
                                // result is VerifyLockOk or InvalidLockData depending on the
                                // parse.
                                case LockRecordType.ApplicationLockData:
                                case LockRecordType.ApplicationLicenseValidTrial:
                                    returnValue = ProcessLockData(lockRecord.Data, out lockAdaptor);
                                    return returnValue;
                                case LockRecordType.ApplicationLoadLockDataFailed:
                                    returnValue = DongleErrorType.LoadLockDataFailed;
                                    return returnValue;

                                case LockRecordType.ApplicationLicenseExpire:
                                    returnValue = DongleErrorType.ExpiredLicense;
                                    return returnValue;

                                // The adaptor is parsed so the caller still gets the license
                                // details, but the parse result is overwritten and the caller
                                // always gets OutOfSupportDate; the package-expired case below
                                // works the same way.
                                case LockRecordType.ApplicationOutOfSupportDate:
                                    returnValue = ProcessLockData(lockRecord.Data, out lockAdaptor);
                                    returnValue = DongleErrorType.OutOfSupportDate;
                                    return returnValue;

                                case LockRecordType.ApplicationLicenseDeactive:
                                    returnValue = DongleErrorType.DeactiveLicense;
                                    return returnValue;

                                case LockRecordType.ApplicationDeactiveCodeFound:
                                    returnValue = DongleErrorType.DeactiveCodeFound;
                                    return returnValue;

                                case LockRecordType.ApplicationLicenseNotMatch:
                                    returnValue = DongleErrorType.LicenseNotMatch;
                                    return returnValue;

                                case LockRecordType.ApplicationIsOld:
                                    returnValue = DongleErrorType.ApplicationIsOld;
                                    return returnValue;

                                case LockRecordType.LicenseIsOld:
                                    returnValue = DongleErrorType.LicenseIsOld;
                                    return returnValue;

                                case LockRecordType.ConfigIsNotBelongsToCustomer:
                                    returnValue = DongleErrorType.ConfigIsNotBelongsToCustomer;
                                    return returnValue;

                                case LockRecordType.IncompatibleCurrentApplicationVersionWithLockPermission:
                                    returnValue = DongleErrorType.IncompatibleCurrentApplicationVersionWithLockPermission;
                                    return returnValue;

                                case LockRecordType.ApplicationPackageUsageDateExpired:
                                    returnValue = ProcessLockData(lockRecord.Data, out lockAdaptor);
                                    returnValue = DongleErrorType.PackageUsageDateExpired;
                                    return returnValue;

                                default:
                                    returnValue = DongleErrorType.ServerConnectionError;
                                    return returnValue;
                            }
                        }
                        // Throwing here and below sends the failure into the catch, which closes
                        // the socket before the next retry pass.
                        throw new InvalidOperationException();
                    }
                    throw new InvalidOperationException();
                }
                catch (Exception exception)
                {
                    string message = exception.Message;
                    // Closing the socket ensures the next pass reconnects instead of reading
                    // leftovers from a broken exchange.
                    CloseSocket();
                }
                finally
                {
                    // Runs on every exit, including the returns inside the switch. Update mode
                    // turns on only for a verified Active license or a version incompatible with
                    // the lock permission. ActiveLicense then reads this flag.
                    _isInUpdateMode = (returnValue == DongleErrorType.VerifyLockOk && lockAdaptor.VersionType == VersionType.Active) ||
                                      returnValue == DongleErrorType.IncompatibleCurrentApplicationVersionWithLockPermission;
                }
            }
            return DongleErrorType.ServerConnectionError;
        }

        /// <summary>
        /// Same retry and mapping scheme as VerifyAndGetLockData, but it only sends the release
        /// date and never returns lock data. It always uses the socket, even when independent mode
        /// is on. The timer tick calls it.
        /// </summary>
        public DongleErrorType VerifyLock()
        {
            var releaseDateString = GetStrReleaseDate(ReleaseDate);
            for (var i = 0; i < RetryCount; i++)
            {
                try
                {
                    if (ConnectToServer())
                    {
                        SendVerifyLockRequest(releaseDateString);
                        LockRecord lockRecord;
                        if (GetResultFromServer(out lockRecord))
                        {
                            CheckLockInterval = lockRecord.CheckLockInterval;

                            switch (lockRecord.LockRecordType)
                            {
                                case LockRecordType.ApplicationMaxInstanceLimit:
                                    return DongleErrorType.MaxInstanceLimit;

                                case LockRecordType.ApplicationVerifyLockFailed:
                                    return DongleErrorType.VerifyLockFailed;

                                // A valid trial counts as a successful verification here, just as
                                // a plain verify-OK reply does.
                                case LockRecordType.ApplicationVerifyLockOk:
                                case LockRecordType.ApplicationLicenseValidTrial:
                                    return DongleErrorType.VerifyLockOk;

                                case LockRecordType.ApplicationLoadLockDataFailed:
                                    return DongleErrorType.LoadLockDataFailed;

                                case LockRecordType.ApplicationLicenseExpire:
                                    return DongleErrorType.ExpiredLicense;

                                case LockRecordType.ApplicationOutOfSupportDate:
                                    return DongleErrorType.OutOfSupportDate;

                                case LockRecordType.ApplicationLicenseDeactive:
                                    return DongleErrorType.DeactiveLicense;

                                case LockRecordType.ApplicationDeactiveCodeFound:
                                    return DongleErrorType.DeactiveCodeFound;

                                case LockRecordType.ApplicationLicenseNotMatch:
                                    return DongleErrorType.LicenseNotMatch;

                                case LockRecordType.ApplicationIsOld:
                                    return DongleErrorType.ApplicationIsOld;

                                case LockRecordType.LicenseIsOld:
                                    return DongleErrorType.LicenseIsOld;

                                case LockRecordType.ConfigIsNotBelongsToCustomer:
                                    return DongleErrorType.ConfigIsNotBelongsToCustomer;

                                case LockRecordType.IncompatibleCurrentApplicationVersionWithLockPermission:
                                    return DongleErrorType.IncompatibleCurrentApplicationVersionWithLockPermission;

                                case LockRecordType.ApplicationPackageUsageDateExpired:
                                    return DongleErrorType.PackageUsageDateExpired;

                                default:
                                    return DongleErrorType.ServerConnectionError;
                            }
                        }
                        throw new InvalidOperationException();
                    }
                    throw new InvalidOperationException();
                }
                catch (Exception)
                {
                    CloseSocket();
                }
            }
            return DongleErrorType.ServerConnectionError;
        }

        /// <summary>
        /// Reads the current lock state and decides whether activation is needed. Replies that
        /// allow activation or an update lead to ProcessActivationLicense, which gets the computer
        /// id and shows the activation dialog. A non-empty licenseServiceAddress replaces the
        /// shared address for all instances.
        /// </summary>
        public DongleErrorType ActiveLicense(out LockAdaptor lockAdaptor, string licenseServiceAddress = null)
        {
            if (!string.IsNullOrEmpty(licenseServiceAddress))
            {
                _licenseServiceAddress = licenseServiceAddress;
            }
            lockAdaptor = null;
            var releaseDateString = GetStrReleaseDate(ReleaseDate);
            for (var i = 0; i < RetryCount; i++)
            {
                try
                {

                    var resultSocket = false;
                    if (_hasIndependentLicense)
                    {
                        _lockManagerIndependent.ListenerSocketOnConnectedIndependent();
                        resultSocket = true;
                    }
                    else
                    {
                        resultSocket = ConnectToServer();
                    }

                    if (resultSocket)
                    {
                        LockRecord lockRecord = null;
                        if (_hasIndependentLicense)
                        {
                            SendRequest(CommandStringType.Connect);

                            while (_lockManagerIndependent.LockRecord == null)
                            {
                                Thread.Sleep(500);
                            }

                            lockRecord = _lockManagerIndependent.LockRecord;
                        }
                        else
                        {
                            SendVerifyAndGetLockDataRequest(releaseDateString, ApplicationVersion);
                        }

                        if ((_hasIndependentLicense && lockRecord != null) || GetResultFromServer(out lockRecord))
                        {

                            switch (lockRecord.LockRecordType)
                            {
                                // A max-instance reply means the license is already active and
                                // returns LicenseWasActived; only a lock-data reply goes on to
                                // activation, in update mode.
                                case LockRecordType.ApplicationMaxInstanceLimit:
                                case LockRecordType.ApplicationLockData:
                                    {
                                        var ok = true;
                                        if (lockRecord.LockRecordType == LockRecordType.ApplicationLockData && ok)
                                        {
                                            // Update mode is set before the dialog opens, so
                                            // LoadActivationForm returns SendUpdatingData or
                                            // UpdateCanceled instead of the activation variants.
                                            _isInUpdateMode = true;
                                            lockAdaptor = GetLockAdaptor(lockRecord.Data, out lockAdaptor);
                                            if (lockAdaptor == null)
                                            {
                                                return DongleErrorType.InvalidLockData;
                                            }
                                            return ProcessActivationLicense(out lockAdaptor, lockAdaptor.VersionType);
                                        }
                                        return DongleErrorType.LicenseWasActived;
                                    }

                                case LockRecordType.ApplicationLicenseValidTrial:
                                    // The adaptor's own VersionType is carried into the activation
                                    // dialog, just as it is for the lock-data case above.
                                    lockAdaptor = GetLockAdaptor(lockRecord.Data, out lockAdaptor);
                                    if (lockAdaptor == null)
                                    {
                                        return DongleErrorType.InvalidLockData;
                                    }
                                    return ProcessActivationLicense(out lockAdaptor, lockAdaptor.VersionType);

                                // All these expired, deactivated or mismatched states lead to
                                // activation with the Expirydate version type instead of the
                                // adaptor's own.
                                case LockRecordType.ApplicationLicenseExpire:
                                case LockRecordType.ApplicationOutOfSupportDate:
                                case LockRecordType.ApplicationLicenseDeactive:
                                case LockRecordType.ApplicationDeactiveCodeFound:
                                case LockRecordType.ApplicationLicenseNotMatch:
                                    return ProcessActivationLicense(out lockAdaptor, VersionType.Expirydate);

                                case LockRecordType.ApplicationVerifyLockFailed:
                                    return DongleErrorType.VerifyLockFailed;

                                case LockRecordType.ApplicationLoadLockDataFailed:
                                    return DongleErrorType.LoadLockDataFailed;

                                case LockRecordType.ApplicationIsOld:
                                    return DongleErrorType.ApplicationIsOld;

                                case LockRecordType.LicenseIsOld:
                                    // An outdated license is treated as an update only when an
                                    // earlier VerifyAndGetLockData or lock-data reply set update
                                    // mode; otherwise the error goes back to the caller unchanged.
                                    if (_isInUpdateMode)
                                    {
                                        lockAdaptor = GetLockAdaptor(lockRecord.Data, out lockAdaptor);
                                        if (lockAdaptor == null)
                                        {
                                            return DongleErrorType.InvalidLockData;
                                        }
                                        return ProcessActivationLicense(out lockAdaptor, lockAdaptor.VersionType);
                                    }
                                    return DongleErrorType.LicenseIsOld;

                                case LockRecordType.ApplicationPackageUsageDateExpired:
                                    return DongleErrorType.PackageUsageDateExpired;

                                case LockRecordType.ConfigIsNotBelongsToCustomer:
                                    return DongleErrorType.ConfigIsNotBelongsToCustomer;

                                case LockRecordType.IncompatibleCurrentApplicationVersionWithLockPermission:
                                    if (_isInUpdateMode)
                                    {
                                        lockAdaptor = GetLockAdaptor(lockRecord.Data, out lockAdaptor);
                                        if (lockAdaptor == null)
                                        {
                                            return DongleErrorType.InvalidLockData;
                                        }
                                        return ProcessActivationLicense(out lockAdaptor, lockAdaptor.VersionType);
                                    }
                                    return DongleErrorType.IncompatibleCurrentApplicationVersionWithLockPermission;


                                default:
                                    return DongleErrorType.ServerConnectionError;
                            }
                        }
                        throw new InvalidOperationException();
                    }
                    throw new InvalidOperationException();
                }
                catch (Exception)
                {
                    CloseSocket();
                }
            }
            return DongleErrorType.ServerConnectionError;
        }

        /// <summary>
        /// Activates the web application types by fetching activation data from the web license
        /// service for the given product id. That data is then sent to the lock service through
        /// ActiveLock. Other application types get ActivationFailed at once.
        /// </summary>
        public DongleErrorType SetActiveByNet(ref LockAdaptor lockAdaptor, string productId)
        {
            if (ApplicationType != ApplicationType.WebKart && ApplicationType != ApplicationType.ParkometerService && ApplicationType != ApplicationType.PRIVALINWebEmployee && ApplicationType != ApplicationType.PRIVALINWebTimeAttendance)
            {
                return DongleErrorType.ActivationFailed;
            }

            string activationData;
            var result = GetActivationData(lockAdaptor, productId, out activationData);
            // States not listed here, including success, fall through to the activation attempt;
            // on success activationData holds the re-encoded license data, otherwise it stays
            // empty.
            switch (result)
            {
                case OperationState.InavlidAuthenticationInfo:
                case OperationState.RequestFailed:
                case OperationState.ActivationOperationFeild:
                    return DongleErrorType.ActivationFailed;

                case OperationState.LicenseNotRegister:
                case OperationState.LicenseNotRegisterOrLicenseWasActived:
                    return DongleErrorType.LicenseNotRegister;

                    case OperationState.AmaniIsActiveableOnceOnly:
                        return DongleErrorType.AmaniIsActiveableOnceOnly;
            }
            for (var i = 0; i < RetryCount; i++)
            {
                try
                {
                    if (ConnectToServer())
                    {
                        // Passing WebActivation makes ActiveLock confirm the activation with the
                        // web service after the lock service accepts it.
                        return ActiveLock(activationData, out lockAdaptor, ActivationType.WebActivation);
                    }
                    throw new InvalidOperationException();
                }
                catch (Exception)
                {
                    CloseSocket();
                }
            }
            return DongleErrorType.ServerConnectionError;
        }

        /// <summary>
        /// Same as SetActiveByNet, but the activation data is supplied by the caller, for example
        /// from a file. ActiveLock then skips the web-service confirmation because the type is
        /// FileActivation.
        /// </summary>
        public DongleErrorType SetActiveByFile(ref LockAdaptor lockAdaptor, string activationData)
        {
            if (ApplicationType != ApplicationType.WebKart && ApplicationType != ApplicationType.ParkometerService && ApplicationType != ApplicationType.PRIVALINWebEmployee && ApplicationType != ApplicationType.PRIVALINWebTimeAttendance)
            {
                return DongleErrorType.ActivationFailed;
            }

            for (var i = 0; i < RetryCount; i++)
            {
                try
                {
                    if (ConnectToServer())
                    {
                        return ActiveLock(activationData, out lockAdaptor, ActivationType.FileActivation);
                    }
                    throw new InvalidOperationException();
                }
                catch (Exception)
                {
                    CloseSocket();
                }
            }
            return DongleErrorType.ServerConnectionError;
        }

        /// <summary>
        /// Reads the current lock state and, for states that hold an active license, runs
        /// ProcessDeactivationLicense. That call sends the deactivation request and shows the
        /// deactivation dialog. A non-empty licenseServiceAddress replaces the shared address
        /// first.
        /// </summary>
        public DongleErrorType DeactiveLicense(out LockAdaptor lockAdaptor, string licenseServiceAddress = null)
        {
            if (!string.IsNullOrEmpty(licenseServiceAddress))
            {
                _licenseServiceAddress = licenseServiceAddress;
            }
            lockAdaptor = null;
            var releaseDateString = GetStrReleaseDate(ReleaseDate);
            for (var i = 0; i < RetryCount; i++)
            {
                try
                {
                    var resultSocket = false;
                    if (_hasIndependentLicense)
                    {
                        _lockManagerIndependent.ListenerSocketOnConnectedIndependent();
                        resultSocket = true;
                    }
                    else
                    {
                        resultSocket = ConnectToServer();
                    }

                    if (resultSocket)
                    {
                        LockRecord lockRecord = null;
                        if (_hasIndependentLicense)
                        {
                            SendRequest(CommandStringType.Connect);

                            while (_lockManagerIndependent.LockRecord == null)
                            {
                                Thread.Sleep(500);
                            }

                            lockRecord = _lockManagerIndependent.LockRecord;
                        }
                        else
                        {
                            SendVerifyAndGetLockDataRequest(releaseDateString, ApplicationVersion);
                        }
                        
                        
                        if ((_hasIndependentLicense && lockRecord != null) || GetResultFromServer(out lockRecord))
                        {
                            // In update mode an outdated-license reply is still deactivated. Its
                            // data is parsed first, and an empty or unparsable body gives
                            // InvalidLockData instead of a deactivation attempt.
                            if (_isInUpdateMode && lockRecord.LockRecordType == LockRecordType.LicenseIsOld)
                            {
                                if (!string.IsNullOrEmpty( lockRecord.Data))
                                {
                                    lockAdaptor = GetLockAdaptor(lockRecord.Data, out lockAdaptor);
                                }
                                if (lockAdaptor == null)
                                {
                                    return DongleErrorType.InvalidLockData;
                                }
                                return ProcessDeactivationLicense(lockRecord.Data, out lockAdaptor);
                            }

                            switch (lockRecord.LockRecordType)
                            {
                                // Only these states describe a license that can be deactivated;
                                // the others map straight to an error code without contacting the
                                // service again.
                                case LockRecordType.ApplicationMaxInstanceLimit:
                                case LockRecordType.ApplicationLockData:
                                case LockRecordType.ApplicationOutOfSupportDate:
                                    return ProcessDeactivationLicense(lockRecord.Data, out lockAdaptor);

                                case LockRecordType.ApplicationVerifyLockFailed:
                                    return DongleErrorType.VerifyLockFailed;

                                case LockRecordType.ApplicationLoadLockDataFailed:
                                    return DongleErrorType.LoadLockDataFailed;

                                case LockRecordType.ApplicationLicenseExpire:
                                    return DongleErrorType.ExpiredLicense;

                                // A license that is already deactivated, and a valid trial as
                                // well, both report DeactiveLicense here.
                                case LockRecordType.ApplicationLicenseDeactive:
                                case LockRecordType.ApplicationDeactiveCodeFound:
                                case LockRecordType.ApplicationLicenseValidTrial:
                                    return DongleErrorType.DeactiveLicense;

                                case LockRecordType.ApplicationLicenseNotMatch:
                                    return DongleErrorType.LicenseNotMatch;

                                case LockRecordType.ApplicationIsOld:
                                    return DongleErrorType.ApplicationIsOld;

                                case LockRecordType.LicenseIsOld:
                                    return DongleErrorType.LicenseIsOld;
                                    
                                case LockRecordType.ApplicationPackageUsageDateExpired:
                                    return DongleErrorType.PackageUsageDateExpired;

                                case LockRecordType.ConfigIsNotBelongsToCustomer:
                                    return DongleErrorType.ConfigIsNotBelongsToCustomer;

                                case LockRecordType.IncompatibleCurrentApplicationVersionWithLockPermission:
                                    return DongleErrorType.IncompatibleCurrentApplicationVersionWithLockPermission;


                                default:
                                    return DongleErrorType.ServerConnectionError;
                            }
                        }
                        throw new InvalidOperationException();
                    }
                    throw new InvalidOperationException();
                }
                catch (Exception)
                {
                    CloseSocket();
                }
            }
            return DongleErrorType.ServerConnectionError;
        }

        /// <summary>
        /// Decides whether requests get the NEWVERSION suffix in SendToServer. A given record's
        /// application type overrides the instance's type, and only the four types listed return
        /// true.
        /// </summary>
        private bool IsDelphiSystems(LockRecord lockRecord = null)
        {
            var applicationType = lockRecord != null ? lockRecord.ApplicationType : ApplicationType;
            switch (applicationType)
            {
                case ApplicationType.WinKartNew:
                case ApplicationType.WinKartNewCalcService:
                case ApplicationType.Wintas:
                case ApplicationType.Restaurant:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// حذف مقدار سریال از رشته ورودی
        /// </summary>
        /// <param name="serial"></param>
        /// <returns></returns>
        private string EditSerial(string serial)
        {

            // Strips every "0-" to "4-" prefix before device serials go to the web service; for
            // example "1-ABC,2-DEF" becomes "ABC,DEF". The replacements also apply inside the
            // text, not only at its start.
            var retVal = serial.Replace("0-", "")
                                 .Replace("1-", "")
                                 .Replace("2-", "")
                                 .Replace("3-", "")
                                 .Replace("4-", "");

            return retVal;
        }

        /// <summary>
        /// Parses lock data into the adaptor subclass for this application type. The result is
        /// VerifyLockOk when an adaptor is produced and InvalidLockData when parsing fails or the
        /// type has no adaptor.
        /// </summary>
        private DongleErrorType ProcessLockData(string lockData, out LockAdaptor lockAdaptor)
        {
            lockAdaptor = GetLockAdaptor(lockData, out lockAdaptor);
            if (lockAdaptor == null)
            {
                return DongleErrorType.InvalidLockData;
            }

            return DongleErrorType.VerifyLockOk;
        }

        /// <summary>
        /// Gets this machine's computer id from the lock service, then hands activation to the
        /// dialog, or returns WebAppShowForm for the web types. When the dialog confirms,
        /// ActiveLock sends the entered data. versionType only sets how the dialog presents itself.
        /// </summary>
        private DongleErrorType ProcessActivationLicense(out LockAdaptor lockAdaptor, VersionType versionType)
        {
            lockAdaptor = null;
            for (var i = 0; i < RetryCount; i++)
            {
                try
                {
                    var resultSocket = false;
                    if (_hasIndependentLicense)
                    {
                        _lockManagerIndependent.ListenerSocketOnConnectedIndependent();
                        resultSocket = true;
                    }
                    else
                    {
                        resultSocket = ConnectToServer();
                    }

                    if (resultSocket)
                    {
                        LockRecord lockRecord = null;

                        if (_hasIndependentLicense)
                        {
                            // The reply field is cleared before polling, and the loop then waits
                            // until the record carries a computer id. The record's type is forced
                            // to GetComputerIdOk, because the independent manager's reply is not
                            // checked for failure.
                            SendRequest(CommandStringType.GetComputerId);
                            _lockManagerIndependent.LockRecord.Data = string.Empty;
                            while (_lockManagerIndependent.LockRecord == null || string.IsNullOrEmpty(_lockManagerIndependent.LockRecord.ComputerIdIdent))
                            {
                                Thread.Sleep(500);
                            }

                            lockRecord = _lockManagerIndependent.LockRecord;
                            lockRecord.LockRecordType = LockRecordType.ApplicationGetComputerIdOk;
                        }
                        else
                        {
                            SendGetComputerIdRequest();
                        }

                        if ((_hasIndependentLicense && lockRecord != null) || GetResultFromServer(out lockRecord))
                        {
                            switch (lockRecord.LockRecordType)
                            {
                                case LockRecordType.ApplicationGetComputerIdOk:
                                    lockAdaptor = GetLockAdaptor(lockRecord.Data, out lockAdaptor);
                                    if (lockAdaptor == null)
                                    {
                                        return DongleErrorType.InvalidLockData;
                                    }

                                    // Web applications cannot show a desktop dialog, so they stop
                                    // here and are expected to collect activation data themselves
                                    // and call SetActiveByNet or SetActiveByFile.
                                    if (ApplicationType == ApplicationType.PRIVALINWebEmployee|| ApplicationType == ApplicationType.PRIVALINWebTimeAttendance || ApplicationType == ApplicationType.WebKart || ApplicationType == ApplicationType.ParkometerService)
                                    {
                                        return DongleErrorType.WebAppShowForm;
                                    }

                                    string activationData;
                                    ActivationType activationType;
                                    var dongleErrorType = LoadActivationForm(ApplicationType, lockAdaptor.ComputerId, out activationData, versionType, _licenseServiceAddress, out activationType);
                                    // Only a confirmed dialog, in activation or update mode, goes
                                    // on to ActiveLock; a cancel or a rejected computer id is
                                    // returned as is.
                                    return (dongleErrorType == DongleErrorType.SendActivationData || dongleErrorType == DongleErrorType.SendUpdatingData) ? ActiveLock(activationData, out lockAdaptor, activationType) : dongleErrorType;

                                case LockRecordType.ApplicationGetComputerIdFailad:
                                    return DongleErrorType.GetComputerIdFailed;

                                default:
                                    return DongleErrorType.ServerConnectionError;
                            }
                        }
                        throw new InvalidOperationException();
                    }
                    throw new InvalidOperationException();
                }
                catch (Exception exception)
                {
                    string message = exception.Message;
                    CloseSocket();
                }
            }
            return DongleErrorType.ServerConnectionError;
        }

        /// <summary>
        /// Parses the lock data and refuses trial licenses. It then asks the lock service to
        /// deactivate and, on success, shows the deactivation dialog; the web types instead get
        /// WebAppShowForm. An unparsable body gives DeactivationFailed.
        /// </summary>
        private DongleErrorType ProcessDeactivationLicense(string lockData, out LockAdaptor lockAdaptor)
        {
            lockAdaptor = GetLockAdaptor(lockData, out lockAdaptor);
            if (lockAdaptor == null)
            {
                return DongleErrorType.DeactivationFailed;
            }

            if (lockAdaptor.VersionType == VersionType.ValidTrial)
            {
                return DongleErrorType.TrialVersionCouldNotDeactive;
            }

            for (var i = 0; i < RetryCount; i++)
            {
                try
                {
                    var resultSocket = false;
                    if (_hasIndependentLicense)
                    {
                        _lockManagerIndependent.ListenerSocketOnConnectedIndependent();
                        resultSocket = true;
                    }
                    else
                    {
                        resultSocket = ConnectToServer();
                    }

                    if (resultSocket)
                    {
                        LockRecord lockRecord = null;

                        if (_hasIndependentLicense)
                        {
                            // After the Deactivate command the loop waits until the manager clears
                            // the record's Data. The reply type is then forced to DeactivationOk,
                            // because no failure reply is read in this mode.
                            SendRequest(CommandStringType.Deactivate);

                            while (!string.IsNullOrEmpty(_lockManagerIndependent.LockRecord.Data))
                            {
                                Thread.Sleep(500);
                            }

                            lockRecord = _lockManagerIndependent.LockRecord;
                            lockRecord.LockRecordType = LockRecordType.ApplicationLicenseDeactivationOk;
                        }
                        else
                        {
                            SendDeactiveRequest(lockAdaptor);
                        }

                        if ((_hasIndependentLicense && lockRecord != null) || GetResultFromServer(out lockRecord))
                        {
                            switch (lockRecord.LockRecordType)
                            {
                                case LockRecordType.ApplicationLicenseDeactivationOk:
                                    if (ApplicationType == ApplicationType.WebKart || ApplicationType == ApplicationType.ParkometerService || ApplicationType == ApplicationType.PRIVALINWebEmployee || ApplicationType == ApplicationType.PRIVALINWebTimeAttendance)
                                    {
                                        return DongleErrorType.WebAppShowForm;
                                    }
                                    return LoadDeactivationForm(lockAdaptor, _licenseServiceAddress);

                                case LockRecordType.ApplicationLicenseDeactivationFailed:
                                    return DongleErrorType.DeactivationFailed;

                                default:
                                    return DongleErrorType.ServerConnectionError;
                            }
                        }
                        throw new InvalidOperationException();
                    }
                    throw new InvalidOperationException();
                }
                catch (Exception)
                {
                    CloseSocket();
                }
            }
            return DongleErrorType.ServerConnectionError;
        }

        /// <summary>
        /// Shows the modal activation dialog and returns the data the user entered, with the
        /// customer items appended for web activation. A computer id that is missing or shorter
        /// than 25 characters is rejected before any dialog opens.
        /// </summary>
        private DongleErrorType LoadActivationForm(ApplicationType applicationType, string computerId, out string activationData, VersionType versionType, string licenseServiceAddress, out ActivationType activationType)
        {
            activationData = string.Empty;
            activationType = ActivationType.FileActivation;
            if (string.IsNullOrEmpty(computerId))
            {
                return DongleErrorType.ActivationFailed;
            }

            if (computerId.Length < 25)
            {
                return DongleErrorType.ActivationFailed;
            }

            var frmActivation = new FrmActivation(Thread.CurrentThread.CurrentUICulture, applicationType, computerId, versionType, licenseServiceAddress, _isInUpdateMode);
            // The static flag is held for the whole time the dialog is open, so verification-timer
            // errors raised meanwhile are dropped instead of stacking more UI on top of the
            // dialog.
            _showForm = true;
            var result = frmActivation.ShowDialog();
            Application.DoEvents();
            _showForm = false;
            // Read even when the dialog was cancelled; the callers use the data only when the
            // result is SendActivationData or SendUpdatingData.
            activationData = frmActivation.ActivationData + GetCustomerItems(frmActivation);

            activationType = frmActivation.ActivationType;

            try
            {
                // Customer items are saved only after a confirmed web activation, and any error
                // while saving is ignored so it does not change the result.
                if (result == DialogResult.OK)
                {
                    if (activationType == ActivationType.WebActivation)
                    {
                        frmActivation.ActivationCustomerItems.SaveCustomerItemsString();
                    }
                }

            }
            catch
            {

            }

            if (result != DialogResult.OK)
            {
                return _isInUpdateMode ? DongleErrorType.UpdateCanceled : DongleErrorType.ActivationCancel;
            }

            return _isInUpdateMode ? DongleErrorType.SendUpdatingData : DongleErrorType.SendActivationData;
        }

        /// <summary>
        /// For web activation it appends the customer fields comma-separated, then "*" and the
        /// device serials, after a "&lt;&gt;" separator. An example is
        /// "&lt;&gt;Title,Addr,Mail,Name,Phone,Mobile*Serials". File activation adds nothing.
        /// </summary>
        private string GetCustomerItems(FrmActivation frmActivation)
        {
            if (frmActivation.ActivationType == ActivationType.WebActivation)
            {
                return $"<>{frmActivation.ActivationCustomerItems.CustomerTitle}," +
                       $"{frmActivation.ActivationCustomerItems.CustomerAddress}," +
                       $"{frmActivation.ActivationCustomerItems.CustomerEmail}," +
                       $"{frmActivation.ActivationCustomerItems.CustomerRelationName}," +
                       $"{frmActivation.ActivationCustomerItems.CustomerConstantPhone}," +
                       $"{frmActivation.ActivationCustomerItems.CustomerMobile}*" +
                       $"{frmActivation.GetSerials(frmActivation.ActivationCustomerItems.CustomerDeviceSerial)}";
            }
            return string.Empty;
        }

        /// <summary>
        /// Shows the deactivation dialog for a license whose file serial has at least 8 characters.
        /// OK maps to DeactivationOk and any other result to DeactivationNotRegister.
        /// </summary>
        private DongleErrorType LoadDeactivationForm(LockAdaptor lockAdaptor, string licenseServiceAddress)
        {
            if (string.IsNullOrEmpty(lockAdaptor.FileSerial))
            {
                return DongleErrorType.DeactivationFailed;
            }

            if (lockAdaptor.FileSerial.Length < 8)
            {
                return DongleErrorType.DeactivationFailed;
            }
            var frmDeactivation = new FrmDeactivation(Thread.CurrentThread.CurrentUICulture, lockAdaptor, licenseServiceAddress);

            _showForm = true;
            var result = frmDeactivation.ShowDialog();
            Application.DoEvents();
            _showForm = false;
            if (result != DialogResult.OK)
            {
                return DongleErrorType.DeactivationNotRegister;
            }

            return DongleErrorType.DeactivationOk;
        }

        /// <summary>
        /// Sends the activation data to the lock service and interprets the reply. When the lock
        /// service returns lock data after a web activation, the web service must also accept the
        /// activation. Otherwise the lock state is set back to Deactive and activation fails.
        /// </summary>
        private DongleErrorType ActiveLock(string activationData, out LockAdaptor lockAdaptor, ActivationType activationType)
        {
            lockAdaptor = null;
            var customerItems = string.Empty;
            for (var i = 0; i < RetryCount; i++)
            {
                try
                {


                    var resultSocket = false;
                    if (_hasIndependentLicense)
                    {
                        _lockManagerIndependent.ListenerSocketOnConnectedIndependent();
                        resultSocket = true;
                    }
                    else
                    {
                        resultSocket = ConnectToServer();
                    }

                    if (resultSocket)
                    {
                        // Splits the activation text from any customer items on "<" and ">".
                        // "ABC<>t,a,e,r,p,m*s" gives "ABC" as the activation data and
                        // "t,a,e,r,p,m*s" as the customer items.
                        var data = activationData.Split(new[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);

                        if (data.Length > 1)
                        {
                            customerItems = data[1];
                        }

                        activationData = data[0];

                        LockRecord lockRecord = null;

                        // Also builds the command text used in independent mode, because
                        // SendActivationDataRequest returns the serialized record whether or not
                        // it sent it.
                        var activationDataRequest = SendActivationDataRequest(activationData);

                        if (_hasIndependentLicense)
                        {
                            SendRequest(CommandStringType.Activate, activationDataRequest);

                            // Waits every 500 ms, with no time limit, until the independent
                            // manager reports lock data; any other reply type keeps the loop
                            // waiting.
                            while (_lockManagerIndependent.LockRecord == null || (_lockManagerIndependent.LockRecord != null && _lockManagerIndependent.LockRecord.LockRecordType != LockRecordType.ApplicationLockData))
                            {
                                Thread.Sleep(500);
                            }

                            lockRecord = _lockManagerIndependent.LockRecord;
                        }

                        if ((_hasIndependentLicense && lockRecord != null) || GetResultFromServer(out lockRecord))
                        {
                            CheckLockInterval = lockRecord.CheckLockInterval;

                            switch (lockRecord.LockRecordType)
                            {
                                case LockRecordType.ApplicationVerifyLockFailed:
                                    return DongleErrorType.VerifyLockFailed;

                                case LockRecordType.ApplicationLockData:
                                case LockRecordType.ApplicationMaxInstanceLimit:
                                    {
                                        var lockVerificationRes = ProcessLockData(lockRecord.Data, out lockAdaptor);
                                        // File activation returns as soon as the lock data parses;
                                        // web activation goes on to confirm with the web service
                                        // and register customer items.
                                        if (lockVerificationRes == DongleErrorType.VerifyLockOk && activationType == ActivationType.WebActivation)
                                        {
                                            if (!ChangeLicenseStateToActiveMode(lockAdaptor))
                                            {
                                                lockAdaptor = null;
                                                ChangeLicenseState(VersionType.Deactive);
                                                return DongleErrorType.ActivationFailed;
                                            }
                                            // Customer items are registered only for the desktop
                                            // types. The result then reports the registration as
                                            // SendCustomerItemsOk or CustomerRegistrationFail
                                            // instead of VerifyLockOk.
                                            if (!string.IsNullOrEmpty(customerItems) && lockRecord.ApplicationType != ApplicationType.WebKart && lockRecord.ApplicationType != ApplicationType.ParkometerService && lockRecord.ApplicationType != ApplicationType.PRIVALINWebEmployee && lockRecord.ApplicationType != ApplicationType.PRIVALINWebTimeAttendance)
                                            {
                                                lockVerificationRes = RegisterCustomerItems(customerItems, lockAdaptor) ? DongleErrorType.SendCustomerItemsOk : DongleErrorType.CustomerRegistrationFail;
                                            }
                                        }
                                        return lockVerificationRes;
                                    }

                                // The license data is parsed so the caller gets the adaptor, and
                                // the lock state is set to Deactive because support has ended.
                                case LockRecordType.ApplicationOutOfSupportDate:
                                    ProcessLockData(lockRecord.Data, out lockAdaptor);

                                    ChangeLicenseState(VersionType.Deactive);

                                    return DongleErrorType.OutOfSupportDate;

                                case LockRecordType.ApplicationLoadLockDataFailed:
                                    return DongleErrorType.LoadLockDataFailed;

                                case LockRecordType.ApplicationDeactiveCodeFound:
                                    return DongleErrorType.DeactiveCodeFound;

                                case LockRecordType.ApplicationLicenseNotMatch:
                                    return DongleErrorType.LicenseNotMatch;

                                case LockRecordType.ApplicationIsOld:
                                    return DongleErrorType.ApplicationIsOld;

                                case LockRecordType.LicenseIsOld:
                                    return DongleErrorType.LicenseIsOld;

                                case LockRecordType.ConfigIsNotBelongsToCustomer:
                                    return DongleErrorType.ConfigIsNotBelongsToCustomer;

                                case LockRecordType.IncompatibleCurrentApplicationVersionWithLockPermission:
                                    return DongleErrorType.IncompatibleCurrentApplicationVersionWithLockPermission;

                                case LockRecordType.ApplicationPackageUsageDateExpired:
                                    return DongleErrorType.PackageUsageDateExpired;

                                default:
                                    return DongleErrorType.ServerConnectionError;
                            }
                        }
                        throw new InvalidOperationException();
                    }
                    throw new InvalidOperationException();
                }
                catch (Exception exception)
                {
                    string message = exception.Message;
                    CloseSocket();
                }
            }
            return DongleErrorType.ServerConnectionError;
        }

        /// <summary>
        /// Asks the lock service to set the license state and returns true only for a
        /// change-state-OK reply. Connection or read failures retry once more and then return
        /// false.
        /// </summary>
        private bool ChangeLicenseState(VersionType versionType)
        {
            for (var i = 0; i < RetryCount; i++)
            {
                try
                {
                    if (ConnectToServer())
                    {
                        SendChangeLicenseStateRequest(versionType);
                        LockRecord lockRecord;
                        if (GetResultFromServer(out lockRecord))
                        {
                            return lockRecord.LockRecordType == LockRecordType.ApplicationLicenseChangeStateOk;
                        }
                        throw new InvalidOperationException();
                    }
                    throw new InvalidOperationException();
                }
                catch (Exception exception)
                {
                    string message = exception.Message;
                    CloseSocket();
                }
            }
            return false;
        }

        /// <summary>
        /// Reports the activated license (computer id, product id, file serial) to the web service;
        /// true only on Successed, and any exception gives false.
        /// </summary>
        private bool ChangeLicenseStateToActiveMode(LockAdaptor lockAdaptor)
        {
            try
            {
                var serviceProxy = new ServiceProxy(_licenseServiceAddress);
                var retVal = serviceProxy.SetActiveLicense(new LicenseData
                {
                    ComputerId = lockAdaptor.ComputerId,
                    ProductId = lockAdaptor.ProductId,
                    FileSerial = lockAdaptor.FileSerial
                });
                return retVal == OperationState.Successed;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends the customer details to the web service. customerItems must be "six
        /// comma-separated fields*serials". A part count other than two gives false; fewer than six
        /// fields throws inside the try and also gives false.
        /// </summary>
        private bool RegisterCustomerItems(string customerItems, LockAdaptor lockAdaptor)
        {
            try
            {
                var licenseData = new LicenseData()
                {
                    ComputerId = lockAdaptor.ComputerId,
                    ProductId = lockAdaptor.ProductId,
                    FileSerial = lockAdaptor.FileSerial
                };
                var units = customerItems.Split('*');
                if (units.Length != 2)
                {
                    return false;
                }
                var parametrs = units[0].Split(',');
                var serviceProxy = new ServiceProxy(_licenseServiceAddress);
                var customerData = new CustomerData()
                {
                    Title = parametrs[0].Trim(),
                    Address = parametrs[1].Trim(),
                    Email = parametrs[2].Trim(),
                    RelationName = parametrs[3].Trim(),
                    ConstantPhone = parametrs[4].Trim(),
                    Mobile = parametrs[5].Trim(),
                    DeviceSerial = EditSerial(units[1].Trim())
                };

                var result = serviceProxy.RegisterCustomerItems(customerData, licenseData);
                return result == OperationState.Successed;
            }
            catch (Exception exception)
            {
                var message = exception.Message;
            }
            return false;
        }

        /// <summary>
        /// Formats the release date as year/month/day with "/" separators under the en-US culture,
        /// so the text does not depend on the user's culture or calendar. A null date becomes an
        /// empty string.
        /// </summary>
        private static string GetStrReleaseDate(DateTime? releaseDate)
        {
            try
            {
                return releaseDate?.ToString("yyyy/MM/dd", new CultureInfo("en-US")) ?? string.Empty;
            }
            catch
            {
                return DateTime.Now.Date.ToString("yyyy/MM/dd");
            }
        }

        /// <summary>
        /// Asks the web service for the license data of this computer and the given product id; the
        /// product id is trimmed and upper-cased first. On Successed, the reply goes through
        /// Crypto.DecodeFrom64 and the resulting bytes are re-encoded as Base64 into
        /// activationData.
        /// </summary>
        private OperationState GetActivationData(LockAdaptor lockAdaptor, string productId, out string activationData)
        {
            activationData = string.Empty;
            try
            {
                var serviceProxy = new ServiceProxy(_licenseServiceAddress);
                var licenceData = new LicenseData
                {
                    ApplicationType = (short)ApplicationType,
                    ComputerId = lockAdaptor.ComputerId,
                    ProductId = productId.Trim().ToUpper()
                };
                var strReceive = string.Empty;
                var result = serviceProxy.GetLicenseData(licenceData, ref strReceive);
                if (result == OperationState.Successed)
                {
                    var licenseData = Crypto.DecodeFrom64(strReceive);
                    activationData = Convert.ToBase64String(licenseData);
                }
                return result;
            }
            catch
            {
                return OperationState.RequestFailed;
            }
        }

        /// <summary>
        /// Looks up the lock service in WMI and returns the folder of its executable. Any lookup
        /// failure, such as a service that is not installed, gives an empty string.
        /// </summary>
        private string GetLockServicePath()
        {
            try
            {
                var strServiceName = "BrirariaLockService";
                using (var wmiLn = new ManagementObject("Win32_Service.Name='" + strServiceName.Trim() + "'"))
                {
                    wmiLn.Get();
                    return Path.GetDirectoryName(wmiLn["PathName"]?.ToString() ?? string.Empty);
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Treats the server as local when it is the loopback text, or when it matches the last
        /// non-"::1" address of this host's DNS entry. A host name in Server never matches this
        /// textual comparison.
        /// </summary>
        private bool IsLocalIpAddress()
        {
            if (Server.Trim().Equals(@"127.0.0.1"))
            {
                return true;
            }

            var strIp = string.Empty;
            var strHostName = Dns.GetHostName();
            var ipEntry = Dns.GetHostEntry(strHostName);
            var addr = ipEntry.AddressList;
            if (addr.Length != 0)
            {
                return addr.LastOrDefault(n => !n.ToString().Equals("::1")).ToString().Equals(Server.Trim());
            }

            return false;
        }

        /// <summary>
        /// Deactivates a web-activated license directly with the web service. Only the web types
        /// with WebActivation get that far; every other combination returns DeactivationFailed
        /// without any request.
        /// </summary>
        public DongleErrorType SetDeactive(ref LockAdaptor lockAdaptor, ActivationType activationType)
        {
            if (ApplicationType != ApplicationType.WebKart && ApplicationType != ApplicationType.ParkometerService && ApplicationType != ApplicationType.PRIVALINWebEmployee && ApplicationType != ApplicationType.PRIVALINWebTimeAttendance)
            {
                return DongleErrorType.DeactivationFailed;
            }

            if (activationType != ActivationType.WebActivation)
            {
                return DongleErrorType.DeactivationFailed;
            }

            try
            {
                var licenceData = new Briraria.LockAdaptor.BrirariaLicenseService.LicenseData
                {
                    ApplicationType = (short)ApplicationType,
                    ComputerId = lockAdaptor.ComputerId,
                    ProductId = lockAdaptor.ProductId.ToUpper(),
                    FileSerial = lockAdaptor.FileSerial
                };
                var serviceProxy = new ServiceProxy(_licenseServiceAddress);
                return serviceProxy.SetDeactiveLicense(licenceData) == OperationState.Successed ? DongleErrorType.DeactivationOk : DongleErrorType.DeactivationNotRegister;
            }
            catch
            {
                return DongleErrorType.DeactivationFailed;
            }
        }

        /// <summary>
        /// Returns the localized description text for an error code. As a side effect it sets the
        /// calling thread's UI culture to cultureInfo, and that culture stays in effect after the
        /// call.
        /// </summary>
        public string GetDongleErrorDesc(DongleErrorType dongleErrorType, CultureInfo cultureInfo)
        {
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
            switch (dongleErrorType)
            {
                case DongleErrorType.ServerConnectionError:
                    return DongleErrorText.ServerConnectionError;

                case DongleErrorType.MaxInstanceLimit:
                    return DongleErrorText.MaxInstanceLimit;

                case DongleErrorType.VerifyLockOk:
                    return DongleErrorText.VerifyLockOk;

                case DongleErrorType.VerifyLockFailed:
                    return DongleErrorText.VerifyLockFailed;

                case DongleErrorType.LockFileNotExists:
                    // The leading U+202B character opens a right-to-left embedding for the
                    // message, and "*" in the resource text is replaced by the LockFile property.
                    return "\u202B" + DongleErrorText.LockFileNotExists.Replace("*", LockFile);

                case DongleErrorType.LoadLockDataFailed:
                    return DongleErrorText.LoadLockDataFailed;

                case DongleErrorType.InvalidLockData:
                    return DongleErrorText.InvalidLockData;

                case DongleErrorType.LicenseIsOld:
                    return DongleErrorText.LicenseIsOld;

                case DongleErrorType.ConfigIsNotBelongsToCustomer:
                    return DongleErrorText.ConfigIsNotBelongsToCustomer;

                case DongleErrorType.IncompatibleCurrentApplicationVersionWithLockPermission:
                    return DongleErrorText.IncompatibleCurrentApplicationVersionWithLockPermission;

                case DongleErrorType.SendActivationData:
                    return DongleErrorText.SendActivationData;

                case DongleErrorType.SendUpdatingData:
                    return DongleErrorText.SendUpdatingData;

                case DongleErrorType.ActivationCancel:
                    return DongleErrorText.ActivationCancel;

                case DongleErrorType.UpdateCanceled:
                    return DongleErrorText.UpdatingCanceled;

                case DongleErrorType.ActivationFailed:
                    return DongleErrorText.ActivationFailed;

                case DongleErrorType.UpdateFailed:
                    return DongleErrorText.UpdatingFailed;

                case DongleErrorType.ExpiredLicense:
                    return DongleErrorText.ExpiredLicense;

                case DongleErrorType.GetComputerIdFailed:
                    return DongleErrorText.GetComputerIdFailed;

                case DongleErrorType.OutOfSupportDate:
                    return DongleErrorText.OutOfSupportDate;

                case DongleErrorType.DeactiveLicense:
                    return DongleErrorText.DeactiveLicense;

                case DongleErrorType.DeactivationOk:
                    return DongleErrorText.DeactivationOk;

                case DongleErrorType.DeactivationFailed:
                    return DongleErrorText.DeactivationFailed;

                case DongleErrorType.DeactivationNotRegister:
                    return DongleErrorText.DeactivationNotRegister;

                case DongleErrorType.DeactiveCodeFound:
                    return DongleErrorText.DeactiveCodeFound;

                case DongleErrorType.TrialVersionCouldNotDeactive:
                    return DongleErrorText.TrialVersionCouldNotDeactive;

                case DongleErrorType.LicenseNotMatch:
                    return DongleErrorText.LicenseNotMatch;

                case DongleErrorType.LicenseWasActived:
                    return DongleErrorText.LicenseWasActived;

                case DongleErrorType.WebAppShowForm:
                    return DongleErrorText.WebAppShowForm;

                case DongleErrorType.LicenseNotRegister:
                    return DongleErrorText.LicenseNotRegister;

                case DongleErrorType.PackageUsageDateExpired:
                    return DongleErrorText.PackageUsageDateExpired;

                case DongleErrorType.ApplicationIsOld:
                    return DongleErrorText.ApplicationIsOld;

                case DongleErrorType.CustomerRegistrationFail:
                    return DongleErrorText.CustomerRegistrationFail;

                case DongleErrorType.AmaniIsActiveableOnceOnly:
                    return DongleErrorText.AmaniIsActiveableOnceOnly;


                default:
                    // Codes without a description here, such as SendCustomerItemsOk, throw instead
                    // of returning text.
                    throw new ArgumentOutOfRangeException("dongleErrorType");
            }
        }

        /// <summary>
        /// Uses the thread's current UI culture, so the setter call in the overload leaves that
        /// culture unchanged.
        /// </summary>
        public string GetDongleErrorDesc(DongleErrorType dongleErrorType)
        {
            return GetDongleErrorDesc(dongleErrorType, Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Arms the background verification timer once. The first tick comes after 60000 ms, and
        /// each later tick comes every CheckLockInterval hours.
        /// </summary>
        public void Start()
        {
            if (_verifyLockTimer != null)
            {
                return;
            }

            if (CheckLockInterval <= 0)
            {
                CheckLockInterval = 10;
            }

            CheckLockInterval = 24;

            var dueTime = 60000;
            // CheckLockInterval has just been set to 24, so the period is 24 × 3600000 = 86400000
            // ms, one day, whatever interval the lock service reported.
            var period = CheckLockInterval * 3600000;
            _verifyLockTimer = new System.Threading.Timer(OnVerifyLockTimerTick, null, dueTime, period);
        }

        /// <summary>
        /// Stops the independent manager if it was started and disposes the timer. DoCloseSocket
        /// controls whether a socket connection is closed; in independent mode the socket is left
        /// untouched.
        /// </summary>
        public void Stop(bool DoCloseSocket = true)
        {
            if (_hasIndependentLicense && _main != null)
            {
                _main.StopIndependent();
            }

            if (!_hasIndependentLicense & DoCloseSocket)
            {
                CloseSocket();
            }
            _verifyLockTimer?.Dispose();
            _verifyLockTimer = null;
        }

        /// <summary>
        /// Dispose closes the socket as well, because it calls Stop with the default of true.
        /// </summary>
        public void Dispose()
        {
            Stop();
        }

        public event OnDongleErrorEventHandler OnDongleError;

        /// <summary>
        /// Copies the delegate before invoking it so a concurrent unsubscribe cannot null it
        /// between the check and the call. Errors are dropped while any dialog is open.
        /// </summary>
        private void RaiseOnDongleError(DongleErrorEventArgs dongleErrorEventArgs)
        {
            var onDongleErrorEventHandler = OnDongleError;
            if (onDongleErrorEventHandler != null)
            {
                if (_showForm)
                {
                    return;
                }

                onDongleErrorEventHandler(dongleErrorEventArgs);
            }
        }

        /// <summary>
        /// Builds the LockAdaptor subclass that matches this application type from the lock data.
        /// It returns null when the type has no case here or the constructor throws. The result is
        /// both returned and assigned to the out parameter, and callers assign the two to the same
        /// variable.
        /// </summary>
        private LockAdaptor GetLockAdaptor(string lockData, out LockAdaptor lockAdaptor)
        {
            lockAdaptor = null;
            try
            {
                switch (ApplicationType)
                {
                    case ApplicationType.Parking:
                        lockAdaptor = new ParkingLockAdaptor(lockData);
                        break;

                    case ApplicationType.School:
                        lockAdaptor = new SchoolLockAdaptor(lockData);
                        break;

                    case ApplicationType.WinKartNew:
                    case ApplicationType.WinKartNewCalcService:
                        lockAdaptor = new WinKartNewLockAdaptor(lockData);
                        break;

                    case ApplicationType.Restaurant:
                        lockAdaptor = new RestaurantLockAdaptor(lockData);
                        break;

                    case ApplicationType.WinService:
                        lockAdaptor = new WinServiceLockAdaptor(lockData);
                        break;

                    case ApplicationType.Parkometer:
                        lockAdaptor = new ParkometerLockAdaptor(lockData);
                        break;

                    case ApplicationType.Bioka:
                        lockAdaptor = new BiokaLockAdaptor(lockData);
                        break;

                    case ApplicationType.Camera:
                        lockAdaptor = new CameraLockAdaptor(lockData);
                        break;

                    case ApplicationType.Club:
                        lockAdaptor = new ClubLockAdaptor(lockData);
                        break;

                    case ApplicationType.Mifare:
                        lockAdaptor = new MifareLockAdaptor(lockData);
                        break;

                    case ApplicationType.WebKart:
                        lockAdaptor = new WebKartLockAdaptor(lockData);
                        break;

                    case ApplicationType.PublicSystems:
                        lockAdaptor = new PublicSystemsLockAdaptor(lockData);
                        break;

                    case ApplicationType.FaceManagement:
                        lockAdaptor = new FaceManagementLockAdaptor(lockData);
                        break;

                    case ApplicationType.Wintas:
                        lockAdaptor = new WintasLockAdaptor(lockData);
                        break;

                    case ApplicationType.OfflinePose:
                        lockAdaptor = new OfflinePoseLockAdaptor(lockData);
                        break;

                    case ApplicationType.SmsService:
                        lockAdaptor = new SmsServiceLockAdaptor(lockData);
                        break;

                    case ApplicationType.AccessControl:
                        lockAdaptor = new AccessControlLockAdaptor(lockData);
                        break;

                    case ApplicationType.WinPay:
                        lockAdaptor = new WinPayLockAdaptor(lockData);
                        break;

                    case ApplicationType.STP:
                        lockAdaptor = new StpSystemLockAdaptor(lockData);
                        break;

                    case ApplicationType.TransportManagement:
                        lockAdaptor = new TransportManagementLockAdaptor(lockData);
                        break;

                    case ApplicationType.ClockTools:
                        lockAdaptor = new ClockToolsLockAdaptor(lockData);
                        break;
                    case ApplicationType.ParkometerService:
                        lockAdaptor = new ParkometerServiceLockAdapter(lockData);
                        break;
                    case ApplicationType.GuardSystem:
                        lockAdaptor = new GuardSystemLockAdaptor(lockData);
                        break;

                    case ApplicationType.PRIVALINEmployee:
                    case ApplicationType.PRIVALINEmployeeService:
                    case ApplicationType.PRIVALINWebEmployee:
                        lockAdaptor = new PRIVALINEmployeeLockAdapter(lockData);


                        // For the two product families below, the type, the raw lock data and some
                        // parsed fields go to LogAdaptor.txt, but only when that file exists.
                        LogMessage("ApplicationType : ", ApplicationType.ToString());
                        LogMessage("lockData : ", lockData);

                        LogMessage("lockAdaptor is null : ", Convert.ToString(lockAdaptor != null));

                        if (lockAdaptor != null)
                        {
                            LogMessage("lockAdaptor.CustomerName : ", lockAdaptor.CustomerName);
                            LogMessage("lockAdaptor.CustomerName : ", lockAdaptor.ValidUpdateDate?.ToString("yyyy/MM/dd") ?? "-");
                        }

                        break;

                    case ApplicationType.PRIVALINTimeAttendance:
                    case ApplicationType.PRIVALINTimeAttendanceService:
                    case ApplicationType.PRIVALINWebTimeAttendance:
                        lockAdaptor = new PRIVALINTimeAttendanceLockAdapter(lockData);

                        LogMessage("ApplicationType : ", ApplicationType.ToString());
                        LogMessage("lockData : ", lockData);

                        LogMessage("lockAdaptor is null : ", Convert.ToString(lockAdaptor != null));

                        if (lockAdaptor != null)
                        {
                            LogMessage("lockAdaptor.CustomerName : ", lockAdaptor.CustomerName);
                            LogMessage("lockAdaptor.CustomerName : ", lockAdaptor.ValidUpdateDate?.ToString("yyyy/MM/dd") ?? "-");
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                string message = exception.Message;
                lockAdaptor = null;
            }
            return lockAdaptor;
        }

        /// <summary>
        /// Builds a command for the independent manager and feeds it in as if text had been
        /// received from a fixed loopback endpoint. The reply then appears in the manager's
        /// LockRecord, where callers poll for it.
        /// </summary>
        private void SendRequest(CommandStringType commandtype, string command = "")
        {
            var strCmd = string.Empty;
            if (commandtype == CommandStringType.Connect)
            {
                // The application type is written as three digits, so a type value of 7 gives the
                // prefix "007" before the fixed token.
                strCmd = ((int)ApplicationType).ToString("000") + "x2cXSw3ImyE68+ktcJ2UHg==";
            }
            else if (commandtype == CommandStringType.Deactivate)
            {
                strCmd = ((int)ApplicationType).ToString("000") + "nxvHolyZlnFycCa4mm+mQ+s9e/fHfbVg7pXXR2HmCyIiBONzBEGZWbqRGssJfvkj";
            }
            else if (commandtype == CommandStringType.GetComputerId)
            {
                strCmd = ((int)ApplicationType).ToString("000") + "AbYxtkimSKlKGqR+w/wxTQ==";
            }
            else if (commandtype == CommandStringType.Activate)
            {
                // Activate carries the serialized activation record produced by
                // SendActivationDataRequest.
                strCmd = command;
            }

            var revText = new Controls.ReceiveTextEventArgs(0, "127.0.0.1:49488", strCmd);
            _lockManagerIndependent.ListenerSocketOnReceiveTextIdependent(revText);
        }
    }
}
