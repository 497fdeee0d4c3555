/*
 * Sets up the hardware service and keeps it updated from the database. The three-argument
 * constructor chains to the two-argument one and then does the setup. It switches the thread to
 * invariant culture unless it is en-US, and creates the dump-record web service client when an
 * address is configured. It then reads the encrypted connection string from the registry, resolves
 * the service folder and loads each device's client-mode flag and port from the multi-service
 * settings row. AutoUpdate starts a background loop that compares the running service's file
 * version with the version in DBSettings, unpacks the stored zip under the Update folder and
 * launches the updater. The rest are settings wrappers, lock-guarded shared collections, and the
 * fields and default ports used by the other parts of the class.
 */
using System;
using Crypto = Briraria.LockAdaptor.Common.Crypto;
using AsynchronousSocket = Briraria.LockAdaptor.Controls.AsynchronousSocket;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using BrirariaClocks;
using System.Diagnostics;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using BRIRARIA.Hardware.WinService;
using System.Windows.Forms;
using zkemkeeper;
using UCBioBSPCOMLib;
using UCSAPICOMLib;
using BRIRARIA.Utils;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Web;
using BRIRARIA.Utils.Service;
using BRIRARIA.Hardware.WinService.Facilities.Log;
using System.Net;
using System.Timers;
using Microsoft.Win32;

namespace BRIRARIA.Hardware.WinService
{
    using COMData = UCSAPICOMLib;
    using System.Threading.Tasks;

    public partial class HardwareService
    {
        #region constructors
        /// <summary>
        /// Stores only the two dependencies; the constructor that also takes a CompositionContainer
        /// chains here first and then does all the setup work.
        /// </summary>
        public HardwareService(ApplicationLock applicationLock, ILogProvider logProvider)
        {
            _applicationLock = applicationLock;
            _logProvider = logProvider;
        }

        #region Updater
        /// <summary>
        /// Both keys are read from the executable's appSettings through GetConfigSavedValue, so a
        /// missing key reads as empty and parses as false.
        /// </summary>
        private const string Key_ConfigAutoUpdate = "AutoUpdateActivate";
        private const string Key_ConfigHasMultiService = "HasMultiService";
        /// <summary>
        /// Time of the last update check; AutoUpdate seeds it and CheckForUpdateExistance resets it
        /// after each check and compares it with AutoUpdateInterValSecond.
        /// </summary>
        private DateTime _lastRunTime;
        /// <summary>
        /// 1800 seconds, so a check runs about every 30 minutes.
        /// </summary>
        private const int AutoUpdateInterValSecond = 1800;
        private BrirariaClocks.DateType _DateType { get; set; }

        /// <summary>
        /// bool.TryParse leaves a flag false when the value is empty or not a boolean, so the loop
        /// starts only when AutoUpdateActivate is "true" and HasMultiService is not "true". The
        /// loop runs on a Task so the caller is not blocked, and every call starts another loop.
        /// </summary>
        public void AutoUpdate()
        {
            bool autoUpdateActivate, hasMultiService;
            bool.TryParse(Convert.ToString(GetConfigSavedValue(Key_ConfigAutoUpdate)), out autoUpdateActivate);
            bool.TryParse(Convert.ToString(GetConfigSavedValue(Key_ConfigHasMultiService)), out hasMultiService);

            if (autoUpdateActivate && !hasMultiService)
            {
                _lastRunTime = DateTime.Now;
                Task.Factory.StartNew(() => CheckForUpdateExistance());
            }
        }

        /// <summary>
        /// If the service file version cannot be read, GetCurrentAssemblyVersion returns its
        /// fallback version, and that fallback is what gets stored in ServiceVersion.
        /// </summary>
        public void SetServiceVersionInDb()
        {
            var serviceVersion = GetCurrentAssemblyVersion(DownLoadTypeFromDB.Service);
            SetUpdateItemsToDB(DownLoadTypeFromDB.ServiceVersion, serviceVersion);
        }

        /// <summary>
        /// Opens the configuration file on every call, so edits made while the service runs are
        /// seen. A missing key, missing appSettings or any exception all give an empty string.
        /// </summary>
        private object GetConfigSavedValue(string key)
        {
            try
            {
                var config = ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
                if (config != null && config.AppSettings != null) {
                    var result = config.AppSettings.Settings[key]?.Value ?? string.Empty;
                    return result;
                }
                return string.Empty;
            }
            catch (Exception exception)
            {
                var err = exception.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// The Update folder, the manager executable and WinServiceUpdater.exe are all resolved
        /// relative to this directory of the registered service executable.
        /// </summary>
        private string GetExePath()
        {
            var serviceName = string.Empty;
            var winServicePath = Common.GetWindowsService("SybeRex", out serviceName);
            return Path.GetDirectoryName(winServicePath);
        }

        /// <summary>
        /// Each type reads one column of the first DBSettings row, and types not listed return
        /// null. Callers cast the result themselves: byte[] for Service and Manager, bool for
        /// HasPermissionUpdate. An empty UpdateVersion falls back to "1401.0.0.0".
        /// </summary>
        private object GetUpdateItemsFromDB(DownLoadTypeFromDB type)
        {
            using (var context = new DataAccessLayer.Hardware.EOSDB(_appConnectionString))
            {
                if (type == DownLoadTypeFromDB.Version)
                {
                    var updateVersion = context.DBSettings.FirstOrDefault().UpdateVersion;
                    return !string.IsNullOrEmpty(updateVersion) ? updateVersion : "1401.0.0.0";
                }
                else if (type == DownLoadTypeFromDB.Manager)
                    return context.DBSettings.FirstOrDefault().UpdateManagerData;
                else if (type == DownLoadTypeFromDB.HasPermissionUpdate)
                    return context.DBSettings.FirstOrDefault().UpdateHasPermission;
                else if (type == DownLoadTypeFromDB.ServiceUpdated)
                    return context.DBSettings.FirstOrDefault().UpdateServiceDone;
                else if (type == DownLoadTypeFromDB.Service)
                    return context.DBSettings.FirstOrDefault().UpdateServiceData;
            }

            return null;
        }

        /// <summary>
        /// Service reads the registered service executable, Manager reads
        /// BRIRARIAHardwareManager.exe, and any other type leaves an empty path that throws. Every
        /// failure returns 1401.0.0.0. A three-part product version gets ".0" appended: "2.3.1"
        /// becomes 2.3.1.0. This matters because a Version with three parts has Revision -1 and
        /// compares lower than the same version with four parts, which would make an equal update
        /// look newer.
        /// </summary>
        private Version GetCurrentAssemblyVersion(DownLoadTypeFromDB type)
        {
            try
            {
                var serviceName = string.Empty;
                var winServicePath = type == DownLoadTypeFromDB.Service ? Common.GetWindowsService("SybeRex", out serviceName) : string.Empty;
                var fileName = type == DownLoadTypeFromDB.Manager ? GetExePath() + "\\BRIRARIAHardwareManager.exe" : winServicePath;
                var versionInfo = FileVersionInfo.GetVersionInfo(fileName);
                var verArray = versionInfo.ProductVersion.ToString().Split('.');

                return new Version(verArray.Length == 3 ? String.Join(".", verArray) + ".0" : String.Join(".", verArray));
            }
            catch
            {
                return new Version("1401.0.0.0");
            }
        }

        /// <summary>
        /// Extracts every entry of the zip at winServiceFullPath into localUpdateFullPath and
        /// overwrites existing files. Any exception returns false, so the caller keeps the zip and
        /// does not launch the updater.
        /// </summary>
        static bool ExtractZipFilesToSpecificPath(string localUpdateFullPath, string winServiceFullPath)
        {
            try
            {
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(winServiceFullPath))
                {
                    zip.ExtractAll(localUpdateFullPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                }
                return true;
            }
            catch (Exception e)
            {
                var err = e.Message;
            }
            return false;
        }

        /// <summary>
        /// Returns false only when the service is closing; every other path returns true whatever
        /// the outcome. One call downloads, extracts and possibly launches the updater, or marks
        /// the update as done.
        /// </summary>
        private bool UpdateDownloadedWinService()
        {
            if (_isClosing)
                return false;
            var winServicePath = GetExePath() + "\\Update";
            var winServicePath_Extracted = winServicePath + "\\Service_Extracted";
            var winServiceVersion = GetUpdateItemsFromDB(DownLoadTypeFromDB.Version);

            // Both folders must exist before Directory.GetFiles below, which throws on a missing
            // directory.
            if (!Directory.Exists(winServicePath)) Directory.CreateDirectory(winServicePath);
            if (!Directory.Exists(winServicePath_Extracted)) Directory.CreateDirectory(winServicePath_Extracted);

            var currentServiceVersion = GetCurrentAssemblyVersion(DownLoadTypeFromDB.Service);
            var updateServiceVersion = new Version(winServiceVersion.ToString());

            var winServiceFileName = "Service_" + winServiceVersion.ToString().Replace(".", "_") + ".zip";
            var winServiceFullPath = winServicePath + "\\" + winServiceFileName;

            // Strictly greater, so an equal database version goes to the else branch and counts as
            // already installed.
            var hasPermission = updateServiceVersion > currentServiceVersion;
            if (hasPermission)
            {
                var allUpdatedFilesZipped = false;
                var isDownloaded = File.Exists(winServiceFullPath);
                // Any file left anywhere under Service_Extracted counts as extracted. In that case
                // nothing is downloaded from the database again.
                var isExtracted = Directory.GetFiles(winServicePath_Extracted, "*.*", SearchOption.AllDirectories).Count() > 0;
                if (!isDownloaded && !isExtracted)
                {
                    // Writes the package bytes from DBSettings.UpdateServiceData to disk; the cast
                    // assumes the column holds a byte array.
                    var winSericeBytes = GetUpdateItemsFromDB(DownLoadTypeFromDB.Service);
                    File.WriteAllBytes(winServiceFullPath, (byte[])winSericeBytes);
                    Thread.Sleep(1000);
                }


                // Checked again so that both a freshly written zip and one left by an earlier pass
                // are extracted. After a successful extraction the zip is deleted, so later passes
                // rely on the extracted folder alone.
                isDownloaded = File.Exists(winServiceFullPath);
                if (isDownloaded)
                {
                    allUpdatedFilesZipped = ExtractZipFilesToSpecificPath(winServicePath_Extracted, winServiceFullPath);
                    if (allUpdatedFilesZipped)
                        File.Delete(winServiceFullPath);
                }
                else
                    allUpdatedFilesZipped = isExtracted;

                var hasPermissionUpdate = (bool)GetUpdateItemsFromDB(DownLoadTypeFromDB.HasPermissionUpdate);
                var err = string.Empty;
                // The updater is launched only when the database grants update permission and the
                // extracted files are in place.
                if (hasPermissionUpdate && allUpdatedFilesZipped) CallUpdater();
            }
            else
            {
                // When the running version is not older than the database version, a granted
                // permission means the update has been applied, so UpdateServiceDone is set to
                // true.
                var serviceIsUpdated = Convert.ToBoolean(GetUpdateItemsFromDB(DownLoadTypeFromDB.HasPermissionUpdate));
                if (serviceIsUpdated)
                    SetUpdateItemsToDB(DownLoadTypeFromDB.ServiceUpdated, true);
            }

            return true;
        }

        /// <summary>
        /// Sets _isClosing before starting the process. This ends the CheckForUpdateExistance loop
        /// and makes later UpdateDownloadedWinService calls return false. The updater gets one
        /// argument: "FromExe-false-" followed by the connection string.
        /// </summary>
        private void CallUpdater()
        {
            _isClosing = true;
            var arg = "FromExe" + "-false-" + _appConnectionString;
            Process.Start(GetExePath() + "\\WinServiceUpdater.exe", arg);
        }

        /// <summary>
        /// Writes one column of the first DBSettings row and submits it. A null item returns false
        /// without touching the database, and exceptions such as a failed cast also return false.
        /// Setting HasPermissionUpdate also resets UpdateServiceDone to false, so each new grant
        /// must be confirmed again by the update loop. Types not listed still submit and return
        /// true.
        /// </summary>
        private bool SetUpdateItemsToDB(DownLoadTypeFromDB type, object updateItem)
        {
            if (updateItem == null)
                return false;

            try
            {
                using (var context = new DataAccessLayer.Hardware.EOSDB(_appConnectionString))
                {
                    var setting = context.DBSettings.FirstOrDefault();
                    if (type == DownLoadTypeFromDB.Version)
                        setting.UpdateVersion = updateItem.ToString();
                    else if (type == DownLoadTypeFromDB.HasPermissionUpdate)
                    {
                        setting.UpdateHasPermission = Convert.ToBoolean(updateItem);
                        setting.UpdateServiceDone = false;
                    }
                    else if (type == DownLoadTypeFromDB.ServiceVersion)
                        setting.ServiceVersion = updateItem.ToString();
                    else if (type == DownLoadTypeFromDB.Manager)
                        setting.UpdateManagerData = (byte[])updateItem;
                    else if (type == DownLoadTypeFromDB.Service)
                        setting.UpdateServiceData = (byte[])updateItem;
                    else if (type == DownLoadTypeFromDB.ServiceUpdated)
                        setting.UpdateServiceDone = Convert.ToBoolean(updateItem);

                    context.SubmitChanges();
                    return true;
                }
            }
            catch (Exception exception)
            {
                var err = exception.Message;
            }

            return false;
        }

        /// <summary>
        /// Wakes every 10 seconds. It checks immediately on the first pass and then once 1800
        /// seconds have passed since _lastRunTime. For example, after a check at 10:00:00 the next
        /// one runs on the first wake at or after 10:30:00, up to 10 seconds later. The loop exits
        /// within about 10 seconds of _isClosing being set.
        /// </summary>
        private void CheckForUpdateExistance()
        {
            var first = true;
            while (!_isClosing)
            {
                var tim = DateTime.Now.Subtract(_lastRunTime);
                if (first || tim.TotalSeconds >= AutoUpdateInterValSecond)
                {
                    UpdateDownloadedWinService();
                    first = false;
                    _lastRunTime = DateTime.Now;
                }
                Thread.Sleep(10000);
            }

        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareService"/> class.
        /// </summary>
        public HardwareService(ApplicationLock applicationLock, ILogProvider logProvider, CompositionContainer container)
            :
            this(applicationLock, logProvider)
        {
            _container = container;

            // Any culture other than en-US is replaced with the invariant culture, so number and
            // date formatting on the constructing thread does not depend on the machine's locale.
            if (!Thread.CurrentThread.CurrentCulture.ToString().ToUpper().Equals("EN-US"))
            {
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            }

            try
            {
                // The client is created only when an address is configured, using a default
                // BasicHttpBinding.
                if (!string.IsNullOrEmpty(CallWebServiceAfterDumpRecordAddress))
                {
                    _hs_ClientWS =
                        new NavyWebservice.SomeServiceSoapClient(new System.ServiceModel.BasicHttpBinding(), new System.ServiceModel.EndpointAddress(CallWebServiceAfterDumpRecordAddress));
                }

                // Replaces the default _appConnectionString, even with an empty string when the
                // registry keys are missing. GetClientModeItems below needs this value, so the
                // order matters.
                _appConnectionString = LoadAppConnectionString();

                var serviceName = string.Empty;
                _windowsServicePath = Path.GetDirectoryName(Common.GetWindowsService("SybeRex", out serviceName));
                GetClientModeItems();
            }
            catch (Exception e)
            {
                _logProvider.Log(string.Format("Error in Initialize Webservice : {0}", e.Message), LogLevel.Error);
            }
        }
        /// <summary>
        /// Reads the MultiServiceSettings row whose Id is CommonService.ServiceId. ClockPushDatas
        /// is a comma-separated list of device entries, and each entry sets one device's activation
        /// flag and port. A missing row or empty list keeps the property defaults, for example
        /// VirdiPort 9870. int.Parse throws when ServiceId is not numeric.
        /// </summary>
        private void GetClientModeItems()
        {
            using (var context = new DataAccessLayer.Hardware.EOSDB(_appConnectionString))
            {
                var setting = context.MultiServiceSettings.Where(n => n.Id == int.Parse(CommonService.ServiceId)).FirstOrDefault();
                if (setting != null)
                {
                    if (!string.IsNullOrEmpty(setting.ClockPushDatas))
                    {
                        var clockPushData = setting.ClockPushDatas.Split(',');
                        if (clockPushData.Length > 0)
                        {
                            var isActive = false;
                            var port = 0;
                            // Once the list exists, a device with no entry gets false and port 0,
                            // which overwrites its default.
                            ExtractClientModeItems(clockPushData, "StShine", out isActive, out port);
                            ServerModeActivate_StShine = isActive;
                            ServerModePort_StShine = port;

                            ExtractClientModeItems(clockPushData, "Supreama", out isActive, out port);
                            SupremaClientModeActivate = isActive;
                            SupremaClientModePort = port;

                            ExtractClientModeItems(clockPushData, "Virdi", out isActive, out port);
                            VirdiActivate = isActive;
                            VirdiPort = port;

                            ExtractClientModeItems(clockPushData, "ClockTools", out isActive, out port);
                            ClockToolsConnectionActivate = isActive;
                            ClockToolsConnectionPort = port;

                            ExtractClientModeItems(clockPushData, "FaceZ", out isActive, out port);
                            FaceZClientModeActivate = isActive;
                            FaceZClientMode_Port = port;

                            ExtractClientModeItems(clockPushData, "Face122", out isActive, out port);
                            Face122ClientModeActivate = isActive;
                            Face122ClientMode_Port = port;

                        }
                    }

                }

            }
        }

        /// <summary>
        /// Takes the first entry that contains key, ignoring case, and splits it on ':'. Index 1 is
        /// the flag and index 2 the port: "Virdi:true:9870" gives true and 9870. An entry with
        /// fewer than three parts gives false and 0. A non-boolean flag or non-numeric port makes
        /// Parse throw.
        /// </summary>
        private void ExtractClientModeItems(string[] clockPushData, string key, out bool activated, out int port)
        {
            activated = false;
            port = 0;
            var device = clockPushData.Where(n => n.ToLower().Contains(key.ToLower())).FirstOrDefault();
            if (device != null)
            {
                var deviceItems = device.Split(':');
                if (deviceItems.Length > 2)
                {
                    activated = bool.Parse(deviceItems[1]);
                    port = int.Parse(deviceItems[2]);
                }
            }
        }

        /// <summary>
        /// Looks under HKLM\SOFTWARE\BRIRARIA\SybeRex and falls back to
        /// SOFTWARE\Wow6432Node\BRIRARIA. The DBConnectionString value is passed through
        /// Crypto.RijndaelDecrypt. Any missing key returns an empty string. Exceptions are logged
        /// as Fatal and rethrown, and the constructor catches them. The finally block closes
        /// whichever keys were opened.
        /// </summary>
        private string LoadAppConnectionString()
        {
            RegistryKey servicesRK = null;
            RegistryKey brirariaFilesRK = null;
            RegistryKey thisServiceRK = null;

            try
            {
                servicesRK = Registry.LocalMachine.OpenSubKey("SOFTWARE", false);
                if (servicesRK == null)
                    return String.Empty;

                brirariaFilesRK = servicesRK.OpenSubKey("BRIRARIA", true);
                if (brirariaFilesRK == null)
                {
                    var wowRK = servicesRK.OpenSubKey("Wow6432Node", true);
                    if (wowRK == null)
                        return String.Empty;

                    // The Wow6432Node key is disposed right after opening its child; the child key
                    // stays open until the finally block.
                    using (wowRK)
                        brirariaFilesRK = wowRK.OpenSubKey("BRIRARIA", true);
                    if (brirariaFilesRK == null)
                        return String.Empty;
                }

                thisServiceRK = brirariaFilesRK.OpenSubKey("SybeRex", true);
                if (thisServiceRK == null)
                    return String.Empty;

                var value = (string)thisServiceRK.GetValue("DBConnectionString", string.Empty);
                var connectionString = Crypto.RijndaelDecrypt(value, "SybeRex");
                return connectionString;
            }
            catch (Exception exception)
            {
                _logProvider.Log(string.Format("Error in loading Connection String : {0}", exception.Message), LogLevel.Fatal);
                throw;
            }
            finally
            {
                thisServiceRK?.Close();
                brirariaFilesRK?.Close();
                servicesRK?.Close();
            }
        }
        /// <summary>
        /// Encrypts with Crypto.RijndaelEncrypt before opening the registry. BRIRARIA and SybeRex
        /// are created directly under HKLM\SOFTWARE when missing, with no Wow6432Node fallback.
        /// This needs write access to HKLM. Failures are logged as Fatal and rethrown.
        /// </summary>
        private void SaveAppConnectionString(string connString)
        {
            RegistryKey servicesRK = null;
            RegistryKey brirariaFilesRK = null;
            RegistryKey brirariaSubFilesRK = null;
            RegistryKey thisServiceRK = null;
            string tmpStr = "";
            tmpStr = connString;
            tmpStr = Crypto.RijndaelEncrypt(tmpStr, "SybeRex");
            try
            {
                servicesRK = Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
                if (servicesRK == null)
                    return;

                brirariaFilesRK = servicesRK.OpenSubKey("BRIRARIA", true);
                if (brirariaFilesRK == null)
                    brirariaFilesRK = servicesRK.CreateSubKey("BRIRARIA");

                brirariaSubFilesRK = brirariaFilesRK.OpenSubKey("SybeRex", true);
                if (brirariaSubFilesRK == null)
                    brirariaSubFilesRK = brirariaFilesRK.CreateSubKey("SybeRex");

                brirariaSubFilesRK.SetValue("DBConnectionString", tmpStr);
            }
            catch (Exception)
            {
                _logProvider.Log("Error in saving Connection String", LogLevel.Fatal);
                throw;
            }
            finally
            {
                thisServiceRK?.Close();
                brirariaSubFilesRK?.Close();
                brirariaFilesRK?.Close();
                servicesRK?.Close();
            }
        }
        /// <summary>
        /// The setter also switches Logger.Enable and saves the settings at once, so the change
        /// takes effect immediately and persists.
        /// </summary>
        private bool EnableLog
        {
            get
            {
                return Properties.Settings.Default.EnableLog;
            }
            set
            {
                Properties.Settings.Default.EnableLog = value;
                Logger.Enable = value;
                Properties.Settings.Default.Save();
            }
        }
        /// <summary>
        /// An empty address means the constructor creates no web service client.
        /// </summary>
        private string CallWebServiceAfterDumpRecordAddress
        {
            get
            {
                return Properties.Settings.Default.CallWebServiceAfterDumpRecordAddress;
            }
            set
            {
                Properties.Settings.Default.CallWebServiceAfterDumpRecordAddress = value.ToString();
                Properties.Settings.Default.Save();
            }
        }
        private string PrivalinOutputTryForUnstableConnection
        {
            get
            {
                return Properties.Settings.Default.PrivalinOutputTryForUnstableConnection;
            }
            set
            {
                Properties.Settings.Default.PrivalinOutputTryForUnstableConnection = value.ToString();
                Properties.Settings.Default.Save();
            }
        }
        /// <summary>
        /// Read from app.config rather than Properties.Settings. When the key is absent, "5000" is
        /// written to the file and returned. The value is returned as a string and is not
        /// validated.
        /// </summary>
        private string DeleteOldFirmwareStFace160RecordsMoreThan
        {
            get
            {
                var deleteLimit = "5000";
                var config = ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
                if (config.AppSettings.Settings["DeleteOldFirmwareStFace160RecordsMoreThan"] == null)
                {
                    config.AppSettings.Settings.Add("DeleteOldFirmwareStFace160RecordsMoreThan", deleteLimit);
                    config.Save(ConfigurationSaveMode.Modified);
                    ConfigurationManager.RefreshSection("applicationSettings");
                }
                else
                    deleteLimit = config.AppSettings.Settings["DeleteOldFirmwareStFace160RecordsMoreThan"].Value;

                return deleteLimit;
            }
        }
        /// <summary>
        /// Also serves as the fallback for NavyWebServiceDelayMinute.
        /// </summary>
        private const int MaxRecordsOfEachPacket = 10;
        private bool NavyWebServiceActivated
        {
            get
            {
                // True only when the stored text is "true" in any letter case; any other text is
                // false.
                return Properties.Settings.Default.NavyWebServiceActivated.ToUpper().Equals("TRUE");
            }
            set
            {
                Properties.Settings.Default.NavyWebServiceActivated = value.ToString();
                Properties.Settings.Default.Save();
            }
        }
        /// <summary>
        /// Unparsable text falls back to MaxRecordsOfEachPacket: "3" gives 3, while "abc" or empty
        /// gives 10.
        /// </summary>
        private int NavyWebServiceDelayMinute
        {
            get
            {
                int delay = MaxRecordsOfEachPacket;
                if (!int.TryParse(Properties.Settings.Default.NavyWebServiceDelayMinute, out delay))
                    delay = MaxRecordsOfEachPacket;
                return delay;
            }
            set
            {
                Properties.Settings.Default.NavyWebServiceDelayMinute = value.ToString();
                Properties.Settings.Default.Save();
            }
        }

        private string FaceDetectionConnectedClockIP
        {
            get
            {
                if (string.IsNullOrEmpty(Properties.Settings.Default.FaceDetectionConnectedClockIP) || Properties.Settings.Default.FaceDetectionConnectedClockIP.Equals("127.0.0.1")) return string.Empty;
                else
                    return Properties.Settings.Default.FaceDetectionConnectedClockIP;
            }
            set
            {
                Properties.Settings.Default.FaceDetectionConnectedClockIP = value.ToString();
                Properties.Settings.Default.Save();
            }
        }
        private AutomaticAdjustDateTime AutomaticAdjustDateTimeState
        {
            get
            {
                // Stored as an int and cast straight to the enum; a number with no matching member
                // is passed through unchanged.
                return (AutomaticAdjustDateTime)Properties.Settings.Default.AutomaticAdjustDateTime;
            }
            set
            {
                Properties.Settings.Default.AutomaticAdjustDateTime = (int)value;
                Properties.Settings.Default.Save();
            }
        }
        /// <summary>
        /// One HardwareJob instance is queued on every hardware thread, so all threads share the
        /// same job object. HardwareThreads must be assigned before this runs.
        /// </summary>
        private void RefreshDbExportManager()
        {
            var jo = new HardwareJob(ThreadPriority.AboveNormal, HardwareJobKind.RefreshDBExportManager, null, DateTime.Now, 1);

            foreach (var wrkThread in HardwareThreads)
                wrkThread.AddJob(jo);
        }
        private void RefreshPrivalinTimeAtendanceManager()
        {
            var jo = new HardwareJob(ThreadPriority.AboveNormal, HardwareJobKind.RefreshPrivalinTimeAtendanceManager, null, DateTime.Now, 1);

            foreach (var wrkThread in HardwareThreads)
                wrkThread.AddJob(jo);
        }
        private bool RegisterExtraLogs
        {
            get
            {
                return Properties.Settings.Default.RegistyerExtraLogs;
            }
            set
            {
                Properties.Settings.Default.RegistyerExtraLogs = value;
                Properties.Settings.Default.Save();
            }
        }
        /// <summary>
        /// A null value is replaced with a new empty list on the next get. The lock guards only
        /// reading and replacing the reference; code that enumerates or changes the returned list
        /// does so outside the lock.
        /// </summary>
        public List<ClockList> ClientClockLists
        {
            get
            {
                lock (_clientListLock)
                {
                    if (_clientClockList == null)
                        _clientClockList = new List<ClockList>();
                    return _clientClockList;
                }
            }
            set
            {
                lock (_clientListLock)
                {
                    _clientClockList = value;
                }
            }
        }

        private List<ClockList> _clientClockList = new List<ClockList>();

        public List<ClockList> ClientStFaceZClockList
        {
            get
            {
                lock (_clientStFaceZListLock)
                {
                    if (_clientStFaceZClockList == null)
                        _clientStFaceZClockList = new List<ClockList>();
                    return _clientStFaceZClockList;
                }
            }
            set
            {
                lock (_clientStFaceZListLock)
                {
                    _clientStFaceZClockList = value;
                }
            }
        }

        /// <summary>
        /// Starts null; the ClientStFaceZClockList getter creates the list on first access.
        /// </summary>
        private List<ClockList> _clientStFaceZClockList = null;

        /// <summary>
        /// Creates a single CZKEMClass on first access and hands the same instance to every caller
        /// afterwards.
        /// </summary>
        public zkemkeeper.CZKEMClass ZkConnector
        {
            get
            {
                lock (_clientStFaceZConnectorLock)
                {
                    if (_zkConnector == null)
                        _zkConnector = new CZKEMClass();
                    return _zkConnector;
                }
            }
            set
            {
                lock (_clientStFaceZConnectorLock)
                {
                    _zkConnector = value;
                }
            }
        }

        /// <summary>
        /// Unlike the lists, there is no lazy creation here: this stays null until something
        /// assigns it.
        /// </summary>
        public BrirariaClocks.BioDevice BioDevice
        {
            get
            {
                lock (_bioDeviceLock)
                {
                    return _bioDevice;
                }
            }
            set
            {
                lock (_bioDeviceLock)
                {
                    _bioDevice = value;
                }
            }
        }
        /// <summary>
        /// No lazy creation either; the value is null until assigned, and RefreshDbExportManager
        /// enumerates it.
        /// </summary>
        public List<HardwareThread> HardwareThreads
        {
            get
            {
                lock (_hardwareThreadLock)
                {
                    return _hardwareThreads;
                }
            }
            set
            {
                lock (_hardwareThreadLock)
                {
                    _hardwareThreads = value;
                }
            }
        }
        public bool DeviceRepeatCheck { get; set; } = true;
        public int DeviceRepeatCheckDuration { get; set; } = 0;
        public bool HasPingControl { get; set; }
        /// <summary>
        /// Same lazy pattern as ClientClockLists: recreated when null, with only the reference
        /// guarded by the lock.
        /// </summary>
        public List<StFaceZClientModeItems> ClientModeDeviceIPList
        {
            get
            {
                lock (_clientModeDeviceIPListLock)
                {
                    if (_clientModeDeviceIPList == null)
                        _clientModeDeviceIPList = new List<StFaceZClientModeItems>();
                    return _clientModeDeviceIPList;
                }
            }
            set
            {
                lock (_clientModeDeviceIPListLock)
                {
                    _clientModeDeviceIPList = value;
                }
            }
        }
        object _face120_160_PostSocketLock = new object();
        object _face120_160_GetSocketLock = new object();
        #endregion

        #region Private Fields

        private const string OkStr = "OK";
        private const string ErrorStr = "ERROR";
        private const string RecordSplitter = "<RS>";
        private const string CipherDataText = "BRIRARIAWinService";
        private const int RunWinKartIdleTime = 30000;
        private const int CheckDateTimeTickCount = 15000;
        private readonly ApplicationLock _applicationLock;
        private readonly ILogProvider _logProvider;
        private readonly CompositionContainer _container;
        private List<ServiceUser> _serviceUsers;
        private List<ServiceExportApplication> _serviceExportApplications;
        private ThreadSafeJobManager<ServiceJob> _jobs;
        private List<HardwareThread> _hardwareThreads;
        private List<int> _hardwareWithoutPing;
        private AsynchronousSocket _listenerSocket;
        private bool _continue;
        private bool _continueClient;
        private bool _continueFace122Client;
        private bool _continueClientModeFaceZ;
        private Thread _workerThread;
        private Thread _clientListenerThread;
        private Thread _clientModeFaceListenerThread;
        private Thread _listenerForClockToolsCommunicationThread;
        private Thread _clientListenerFace122Thread;
        private int _lastReadDateTimeTickCount;
        private int _lastReadDateTimeTickCountForAutomaticAdjustDateTime;
        private int _nextRefreshTickCount;
        private int _nextRefreshTickCountForAutomaticAdjustDateTime;
        private bool _mustDoCheckDateTime;
        private bool _firstWinKartLoad;
        private bool _hasTodayPcCheckActivityPermission;
        private List<StFaceZClientModeItems> _clientModeDeviceIPList;
        public UCBioBSPCOMLib.UCBioBSP ucBioBSP;
        private UCBioBSPCOMLib.IFPData _fpData;
        private UCBioBSPCOMLib.IDevice _device;
        private UCBioBSPCOMLib.IExtraction _extraction;
        private UCBioBSPCOMLib.IFastSearch _fastSearch;
        private UCBioBSPCOMLib.IMatching _matching;
        private UCSAPICOMLib.IAccessLogData _accessLogData;
        private UCSAPICOMLib.ITerminalOption _terminalOption;
        private UCSAPICOMLib.ITerminalUserData _terminalUserData;
        private UCSAPICOMLib.IServerAuthentication _serverAuthentication;
        private BSSDK.BS_DisconnectedProc fnCallbackDisconnected;
        private BSSDK.BS_ConnectionProc fnCallbackConnected;
        private BSSDK.BS_RequestStartProc fnCallbackRequestStart;
        private static bool _nTh;
        private LogServer _logServer;
        private ManualResetEvent _stopEvent;

        /// <summary>
        /// Set by CallUpdater. CheckForUpdateExistance and UpdateDownloadedWinService read it to
        /// stop update work.
        /// </summary>
        private bool _isClosing = false;
        private readonly object _sendOkLock = new object();
        private readonly object _setPcCheckLock = new object();
        private readonly Dictionary<int, WinKartData> _hardwareGroupsWinkart = new Dictionary<int, WinKartData>();
        private readonly object _addToListLock = new object();
        private readonly object _sendToThreadLock = new object();
        private readonly object _findThreadLock = new object();
        private readonly object _prepareRecordForThreadVirdi = new object();
        private readonly object _VirdiGetAccessLogEventLock = new object();
        private readonly object _VirdiGetAccessRealLogEventLock = new object();
        private readonly object _findVirdiThreadLock = new object();
        private readonly object _clientStFaceZListLock = new object();
        private readonly object _clientStFaceZConnectorLock = new object();
        private readonly object _connectedProcBioDeviceLock = new object();
        private readonly object _bioDeviceLock = new object();
        private readonly object _hardwareThreadLock = new object();
        private readonly object _getFace160PortLock = new object();
        private readonly object _clientModeDeviceIPListLock = new object();
        private readonly object _hysoonSocketLock = new object();
        private readonly object _HardwareThreadFillRecordLock = new object();
        private readonly object _clientSocketLock = new object();
        private readonly object _onTimeLog = new object();
        private readonly object _clientModeDeviceListLock = new object();
        private System.Net.Sockets.TcpListener _tcpListenerHysoon = null;
        private System.Net.Sockets.TcpListener _clientListener = null;
        private System.Net.HttpListener _tcpListenerStFace_120_160 = null;
        private zkemkeeper.CZKEMClass _zkConnector = null;
        private int _deviceId = 1;
        private List<ClockRecordWithStatus> recordList = new List<ClockRecordWithStatus>();
        private String _deviceText = "Ok";
        private bool _isInDeleteMode = false;
        private UCSAPICOMLib.UCSAPI _ucsAPI = null;
        private List<VirdiDevice> _virdiDevices = new List<VirdiDevice>();
        private BRIRARIA.Hardware.WinService.NavyWebservice.SomeServiceSoapClient _hs_ClientWS = null;
        private BrirariaClocks.BioDevice _bioDevice = null;
        /// <summary>
        /// Used only until the constructor replaces it with the registry value from
        /// LoadAppConnectionString.
        /// </summary>
        private string _appConnectionString = "Data Source=.;Persist Security Info=True;User ID=;Password=;Initial Catalog=EOSDB";
        private bool _virdiAfterDisconnect = false;
        private bool _waitForDisableHardware = false;
        private string _windowsServicePath = String.Empty;
        private List<ClockRecordStruct> _crecFaceClientMode = null;
        private System.Timers.Timer _timer = null;
        private readonly object _clientListLock = new object();
        private readonly object _TerminalItemsLock = new object();
        private List<TerminalItems> _terminalItems = null;
        #endregion
        #region Properties
        private List<TerminalItems> TerminalItems
        {
            get
            {
                lock (_TerminalItemsLock)
                {
                    if (_terminalItems == null)
                        _terminalItems = new List<TerminalItems>();
                    return _terminalItems;
                }
            }
            set
            {
                lock (_TerminalItemsLock)
                {
                    _terminalItems = value;
                }
            }
        }
        /// <summary>
        /// Defaults used when the multi-service settings provide nothing. GetClientModeItems
        /// overwrites the StShine, Suprema, Virdi, ClockTools, FaceZ and Face122 pairs, while the
        /// Hysoon and FaceDetection pairs are not set in this part.
        /// </summary>
        private bool ServerModeActivate_StShine
        {
            get;
            set;
        } = false;
        private int ServerModePort_StShine
        {
            get;
            set;
        } = 1002;
        private int HysoonPort
        {
            get;
            set;
        } = 7005;
        private bool HysoonActivate
        {
            get;
            set;
        } = false;
        private int VirdiPort
        {
            get;
            set;
        } = 9870;
        private bool VirdiActivate
        {
            get;
            set;
        } = false;
        private int ClockToolsConnectionPort
        {
            get;
            set;
        } = 12000;
        private bool ClockToolsConnectionActivate
        {
            get;
            set;
        } = false;
        private int FaceDetectionPort
        {
            get;
            set;
        } = 11000;
        private bool FaceDetectionPortActivate
        {
            get;
            set;
        } = false;
        private int SupremaClientModePort
        {
            get;
            set;
        } = 1480;
        private bool SupremaClientModeActivate
        {
            get;
            set;
        } = false;
        private int Face122ClientMode_Port
        {
            get;
            set;
        } = 5006;
        private bool Face122ClientModeActivate
        {
            get;
            set;
        } = false;
        private int FaceZClientMode_Port
        {
            get;
            set;
        } = 8081;
        private bool FaceZClientModeActivate
        {
            get;
            set;
        } = false;
        /// <summary>
        /// One minute expressed in milliseconds, 60000.
        /// </summary>
        private int Face122TimeInterval = (int)TimeSpan.FromMinutes(1).TotalMilliseconds;
        #endregion
    }
}
