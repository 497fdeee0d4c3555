/*
 * Keeps one application's license state on the local machine and reports it as
 * "KEY=value<>KEY=value" strings. GetLicenseData is the main entry point. It joins an encrypted
 * version file with an encrypted registry value into one string, reads its VERSIONTYPE and then
 * branches: trial-time checks, a computer id for an expired license, or decoding three activation
 * files through a parser chosen per application type. SaveActivationData splits a Base64 blob into
 * three signed sections and writes each under two names, DeactiveLicense deletes them and records
 * the deactivation, and CheckValidActiveTime checks a separate active-period file. File writes
 * take a lock object chosen in the constructor, and results such as package days remaining, lock
 * type and mobile-version flags go into static fields that the public getters return.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Briraria.Logging;
using Briraria.LockAdaptor.Common;

#endregion

namespace Briraria.LockAdaptor.Independent
{
    /// <summary>
    /// Each instance works for one normalized application type, fixed in the constructor. The
    /// static fields below are shared by every instance in the process, so whichever GetLicenseData
    /// call ran last decides what the static getters report.
    /// </summary>
    public class LicenseDataIndependent
    {
        #region fields

        /// <summary>
        /// Static copy of the setup time taken from the trial parameters; GetSetupTime converts it
        /// to a yyyyMMdd integer and ClearSetupTime resets it to null.
        /// </summary>
        private static string _mySetupTime;

        /// <summary>
        /// Normalized type: service and web variants are folded into their base type in the
        /// constructor, so they share its file names, registry value name and lock object.
        /// </summary>
        private readonly ApplicationType _applicationType;
        private readonly ILogProvider _logProvider;
        /// <summary>
        /// Static, so it holds the lock object picked by the most recent constructor call, and
        /// every instance locks on that one.
        /// </summary>
        private static object _lockObject;
        /// <summary>
        /// System folder that holds the activation files and the active-time file. WinPay and
        /// Wintas on OS major version 6 or later may be redirected to the folder in the next field.
        /// </summary>
        private readonly string _activationFilePath = Environment.GetFolderPath(Environment.SpecialFolder.System);
        /// <summary>
        /// Alternate folder for WinPay and Wintas. The constructor replaces it with a folder under
        /// common documents for Wintas. It is used when the file in the system folder is missing or
        /// a copy already exists here.
        /// </summary>
        private readonly string _activationFilePathNew = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Dorvinex\\Sys\\";
        /// <summary>
        /// Windows folder holding the version file; WinPay and Wintas may be redirected to the next
        /// field on OS major version 6 or later, by the same rule as the activation files.
        /// </summary>
        private readonly string _versionFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
        private readonly string _versionFilePathNew = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Dorvinex\\";
        /// <summary>
        /// Application startup folder, where the plain-text deactivation record is written by the
        /// four-string SaveFile overload.
        /// </summary>
        private readonly string _deactiveCodeFilePath = Application.StartupPath;
        /// <summary>
        /// Registry default built in the constructor in the same field order as FileDefultValue, so
        /// the two can be paired position by position once this value is written on first use.
        /// </summary>
        private readonly string _regDefultValue;
        /// <summary>
        /// Registry value name, "PQ" followed by the numeric application type; a type whose integer
        /// value is 7 gives "PQ7".
        /// </summary>
        private readonly string _regKey;
        /// <summary>
        /// Name of the deactivation text file, set per type in the constructor; static like the
        /// lock object, so the last constructor call wins.
        /// </summary>
        private static string _deactiveCodeFileName;
        /// <summary>
        /// Set at the start of each GetLicenseData call; parsers that find the "XY" marker return
        /// an empty string unless it is true.
        /// </summary>
        private bool _isNewVersion;
        /// <summary>
        /// Trial times are kept as text in the format "yyyy/MM/dd HH:mm:ss". The checks order them
        /// by string comparison, which works because the format is fixed-width and zero-padded.
        /// </summary>
        private static string _setupTime;
        private string _lastWorktime;
        private string _finishTrialTime;
        /// <summary>
        /// Parsed from WORKCOUNT and increased by one on each UpdateVersionType call, which writes
        /// it back to the registry.
        /// </summary>
        private int _workCount;
        /// <summary>
        /// Active-mode times come from the active-time file in the order active time, finish time,
        /// last work time.
        /// </summary>
        private string _activeTime;
        private string _lastWorkTimeActiveMode;
        private string _finishActiveTime;
        private int _TAMobileversionRemainDays;

        /// <summary>
        /// Activation file name parts: prefix, numeric type, this letter, then m, h or l and
        /// ".dll". For type 4 and index 1 that gives "mfc1104th.dll".
        /// </summary>
        private const string PrefixFileName1 = "mfc110";
        private const string PrefixFileName2 = "t";
        /// <summary>
        /// The version file is this prefix plus the numeric type plus ".dll", and the active-time
        /// file uses PrefixActiveValidTime the same way. Type 4 gives "Bh4.dll" and "iprup4.dll".
        /// </summary>
        private const string PrefixVersionFileName = "Bh";
        private const string PrefixActiveValidTime = "iprup";
        /// <summary>
        /// Written encrypted into a new version file. CreateVersionInfoString pairs these five
        /// names with the five registry fields, giving
        /// "VERSIONTYPE=1&lt;&gt;SETUPTIME=...&lt;&gt;FINISHTRIALTIME=...&lt;&gt;LASTWORKTIME=...&lt;&gt;WORKCOUNT=0"
        /// for a fresh install.
        /// </summary>
        private const string FileDefultValue = "VERSIONTYPE<>SETUPTIME<>FINISHTRIALTIME<>LASTWORKTIME<>WORKCOUNT";
        /// <summary>
        /// These three names form the registry path Software\Microsoft\CTFG, opened under the
        /// current user for WinPay and under the local machine otherwise.
        /// </summary>
        private const string RegKey1 = "Software";
        private const string RegKey2 = "Microsoft";
        private const string RegKey3 = "CTFG";
        /// <summary>
        /// SetTrialLicenseParameter sets the work count one above this limit (201) when it receives
        /// no trial data.
        /// </summary>
        private const int MaxTrialWorkCount = 200;
        /// <summary>
        /// Lowest embedded file version the parsers accept, compared after dots are removed:
        /// "1.3.0" becomes 130 and the parser returns an empty string, while "1.3.1" becomes 131
        /// and is read.
        /// </summary>
        private const int MinFileVersion = 131;
        /// <summary>
        /// Set from GetActiveDate on each GetLicenseData call and reset to 0 for license types
        /// other than WinKartNew and PRIVALIN time attendance; -1 until the first call.
        /// </summary>
        private static int nPackageDaysRemain = -1;
        private static int nTAMobileVersionRemain = 0;
        /// <summary>
        /// These static results are filled only by the WinKartNew and PRIVALIN time-attendance
        /// branch of GetLicenseData and returned by the public getters.
        /// </summary>
        private static VersionType nVersionType = VersionType.UnKnown;
        private static LockType nLockType = LockType.Tiny;
        private static bool bIsYearlyUsagePermission = false;
        private static bool bHasTAMobileVersion = false;

        /// <summary>
        /// One lock object per base application type. PRIVALIN web and service variants are mapped
        /// to their base type, so they lock on the base type's object.
        /// </summary>
        private static readonly object SchoolLockObject = new object();
        private static readonly object ClubLockObject = new object();
        private static readonly object WinServiceLockObject = new object();
        private static readonly object WebKartLockObject = new object();
        private static readonly object WinKartNewLockObject = new object();
        private static readonly object CameraLockObject = new object();
        private static readonly object BiokaLockObject = new object();
        private static readonly object RestaurantLockObject = new object();
        private static readonly object ParkingLockObject = new object();
        private static readonly object KioskLockObject = new object();
        private static readonly object MifareLockObject = new object();
        private static readonly object PublicSystemsLockObject = new object();
        private static readonly object FaceManagementLockObject = new object();
        private static readonly object WintasLockObject = new object();
        private static readonly object OfflinePoseLockObject = new object();
        private static readonly object SmsServiceLockObject = new object();
        private static readonly object AccessControlLockObject = new object();
        private static readonly object WinPayLockObject = new object();
        private static readonly object StpLockObject = new object();
        private static readonly object TransportManagementLockObject = new object();
        private static readonly object ParkometerLockObject = new object();
        private static readonly object ParkometerServiceLockObject = new object();
        private static readonly object GuardSystemLockObject = new object();
        private static readonly object PRIVALINEmployeeLockObject = new object();
        private static readonly object PRIVALINTimeAttendanceLockObject = new object();

        /// <summary>
        /// Key for the Rijndael calls on the version file, the registry value and the active-time
        /// file. The activation sections use their own embedded keys instead.
        /// </summary>
        private static readonly byte[] DataEncryptKey = new byte[0x10]
                                                        {
                                                            0x00, 0x00, 0x00, 0x00,
                                                            0x00, 0x00, 0x00, 0x00,
                                                            0x00, 0x00, 0x00, 0x00,
                                                            0x00, 0x00, 0x00, 0x00
                                                        };

        /// <summary>
        /// Signature for both file writers (raw activation bytes and length-prefixed data). These
        /// delegates exist so the methods can run through BeginInvoke and EndInvoke.
        /// </summary>
        delegate bool SaveFileDelegate(byte[] data, string fileName);

        delegate bool DeleteFileDelegate(string fileName);

        delegate byte[] ReadByteFileDelegate(string fileName);

        delegate string ReadFileDelegate(string filePath);

        /// <summary>
        /// Used by GetAsyncComputerId to choose between the general and the Wintas-only computer id
        /// reader.
        /// </summary>
        delegate string ReadComputerIdDelegate();

        delegate string ReadRegDelegate();

        #endregion

        #region ctor

        /// <summary>
        /// validtrialTime is the number of days added to the current time to form the finish-trial
        /// time in the registry default. The default of 0 makes the trial end at creation time.
        /// </summary>
        public LicenseDataIndependent(ApplicationType applicationType, ILogProvider logProvider, short validtrialTime = 0)
        {
            // Wintas keeps its alternate activation and version folders under common documents
            // rather than under the per-user local application data folder.
            if (applicationType == ApplicationType.Wintas)
            {
                _activationFilePathNew = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\Dorvinex\\Sys\\";
                _versionFilePathNew = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\Dorvinex\\";
            }

            // Service and web variants are licensed as their base product, so the registry value
            // name, file names and parser below all use the base type.
            if (applicationType == ApplicationType.WinKartNewCalcService)
                _applicationType = ApplicationType.WinKartNew;

            else if (applicationType == ApplicationType.PRIVALINEmployeeService || applicationType == ApplicationType.PRIVALINWebEmployee)
                _applicationType = ApplicationType.PRIVALINEmployee;

            else if (applicationType == ApplicationType.PRIVALINTimeAttendanceService || applicationType == ApplicationType.PRIVALINWebTimeAttendance)
                _applicationType = ApplicationType.PRIVALINTimeAttendance;

            else
                _applicationType = applicationType;

            _logProvider = logProvider;

            // Built from the normalized type, so a WinKartNew calc service reads and writes the
            // same registry value as WinKartNew.
            _regKey = string.Format("PQ{0}", (int)_applicationType);
            // Five fields: version type 1, setup time now, finish-trial time now plus
            // validtrialTime days, last work time now, and work count 0. GetRegKey writes this
            // only when the registry value does not exist yet.
            _regDefultValue = string.Format("{0}<>{1}<>{2}<>{3}<>{4}",
                                            1, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"),
                                            DateTime.Now.AddDays(validtrialTime).ToString("yyyy/MM/dd HH:mm:ss"),
                                            DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"),
                                            0);
            // Picks the lock object and the deactivation file name for the normalized type; the
            // PRIVALIN web cases are listed alongside their base types.
            switch (_applicationType)
            {
                case ApplicationType.School:
                    _lockObject = SchoolLockObject;
                    _deactiveCodeFileName = "SchoolDeactiveCode.txt";
                    break;
                case ApplicationType.Club:
                    _lockObject = ClubLockObject;
                    _deactiveCodeFileName = "ClubDeactiveCode.txt";
                    break;
                case ApplicationType.WinService:
                    _lockObject = WinServiceLockObject;
                    _deactiveCodeFileName = "WinServiceDeactiveCode.txt";
                    break;
                case ApplicationType.WebKart:
                    _lockObject = WebKartLockObject;
                    _deactiveCodeFileName = "WebKartDeactiveCode.txt";
                    break;
                case ApplicationType.WinKartNew:
                    _lockObject = WinKartNewLockObject;
                    _deactiveCodeFileName = "WinKartNewDeactiveCode.txt";
                    break;
                case ApplicationType.Camera:
                    _lockObject = CameraLockObject;
                    _deactiveCodeFileName = "CameraDeactiveCode.txt";
                    break;
                case ApplicationType.Bioka:
                    _lockObject = BiokaLockObject;
                    _deactiveCodeFileName = "BiokaDeactiveCode.txt";
                    break;
                case ApplicationType.Restaurant:
                    _lockObject = RestaurantLockObject;
                    _deactiveCodeFileName = "RestaurantDeactiveCode.txt";
                    break;
                case ApplicationType.Parking:
                    _lockObject = ParkingLockObject;
                    _deactiveCodeFileName = "ParkingDeactiveCode.txt";
                    break;
                case ApplicationType.Kiosk:
                    _lockObject = KioskLockObject;
                    _deactiveCodeFileName = "KioskDeactiveCode.txt";
                    break;
                case ApplicationType.Mifare:
                    _lockObject = MifareLockObject;
                    _deactiveCodeFileName = "MifareDeactiveCode.txt";
                    break;
                case ApplicationType.PublicSystems:
                    _lockObject = PublicSystemsLockObject;
                    _deactiveCodeFileName = "PublicSystemsDeactiveCode.txt";
                    break;
                case ApplicationType.FaceManagement:
                    _lockObject = FaceManagementLockObject;
                    _deactiveCodeFileName = "FaceManagementDeactiveCode.txt";
                    break;
                case ApplicationType.Wintas:
                    _lockObject = WintasLockObject;
                    _deactiveCodeFileName = "WintasDeactiveCode.txt";
                    break;
                case ApplicationType.OfflinePose:
                    _lockObject = OfflinePoseLockObject;
                    _deactiveCodeFileName = "OfflinePoseDeactiveCode.txt";
                    break;
                case ApplicationType.SmsService:
                    _lockObject = SmsServiceLockObject;
                    _deactiveCodeFileName = "SmsServiceDeactiveCode.txt";
                    break;
                case ApplicationType.AccessControl:
                    _lockObject = AccessControlLockObject;
                    _deactiveCodeFileName = "AccessControlDeactiveCode.txt";
                    break;
                case ApplicationType.WinPay:
                    _lockObject = WinPayLockObject;
                    _deactiveCodeFileName = "WinPayDeactiveCode.txt";
                    break;
                case ApplicationType.STP:
                    _lockObject = StpLockObject;
                    _deactiveCodeFileName = "StpDeactiveCode.txt";
                    break;
                case ApplicationType.TransportManagement:
                    _lockObject = TransportManagementLockObject;
                    _deactiveCodeFileName = "TransportManagementDeactiveCode.txt";
                    break;
                case ApplicationType.Parkometer:
                    _lockObject = ParkometerLockObject;
                    _deactiveCodeFileName = "ParkometerDeactiveCode.txt";
                    break;
                case ApplicationType.ParkometerService:
                    _lockObject = ParkometerServiceLockObject;
                    _deactiveCodeFileName = "ParkometerServiceDeactiveCode.txt";
                    break;
                case ApplicationType.GuardSystem:
                    _lockObject = GuardSystemLockObject;
                    _deactiveCodeFileName = "GuardSystemDeactiveCode.txt";
                    break;
                case ApplicationType.PRIVALINEmployee:
                case ApplicationType.PRIVALINWebEmployee:
                    _lockObject = PRIVALINEmployeeLockObject;
                    _deactiveCodeFileName = "PRIVALINEmployeeDeactiveCode.txt";
                    break;
                case ApplicationType.PRIVALINTimeAttendance:
                case ApplicationType.PRIVALINWebTimeAttendance:
                    _lockObject = PRIVALINTimeAttendanceLockObject;
                    _deactiveCodeFileName = "TimeAttendanceDeactiveCode.txt";
                    break;

                // UnKnown and any type not listed make construction fail, so every live instance
                // has a lock object and a deactivation file name.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Appends a "COMPUTERID=...&lt;&gt;" entry to the list and returns false when no id could
        /// be read. GetLicenseData calls this only for an expired license.
        /// </summary>
        private bool GetComputerId(ref List<string> listLicenseData)
        {
            //for wintas licencse separate by computers
            var isJustForWintas = (_applicationType == ApplicationType.Wintas) && (Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.Wintas).Replace(".", string.Empty)) >= 158);
            // Returns either an empty string or an already formatted "COMPUTERID=value<>" entry.
            var asyncComputerId = GetAsyncComputerId(isJustForWintas);

            if (!string.IsNullOrEmpty(asyncComputerId))
                listLicenseData.Add(asyncComputerId);
            else
                return false;

            return true;
        }

        /// <summary>
        /// The delegate is started and then waited on at once. The call blocks until the reader
        /// finishes, so the result is the same as a direct call.
        /// </summary>
        private string GetAsyncComputerId(bool bIsJustForWintas = false)
        {
            ReadComputerIdDelegate read;

            if (bIsJustForWintas)
                read = ReadComputerId_JustoForWintas;

            else
                read = ReadComputerId;

            var iAsync = read.BeginInvoke(null, null);
            var computerIdValue = read.EndInvoke(iAsync);

            // An empty id is passed through as empty so that GetComputerId can report failure
            // instead of adding "COMPUTERID=<>".
            if (string.IsNullOrEmpty(computerIdValue))
                return string.Empty;

            return CreateComputerIdString(computerIdValue);
        }

        /// <summary>
        /// Creates a ComputerId for this application type and logger and returns its GetComputerId
        /// result, with null turned into an empty string.
        /// </summary>
        private string ReadComputerId()
        {
            string result = string.Empty;
            var compId = new ComputerId(_applicationType, _logProvider);
            result = compId.GetComputerId();
            if (string.IsNullOrEmpty(result))
                return string.Empty;
            return result;
        }

        /// <summary>
        /// Same as ReadComputerId but calls GetComputerId_JustForWintas, chosen when Wintas is at
        /// version 158 or later.
        /// </summary>
        private string ReadComputerId_JustoForWintas()
        {
            //for wintas licencse separate by computers
            var compId = new ComputerId(_applicationType, _logProvider);
            var result = compId.GetComputerId_JustForWintas();

            if (string.IsNullOrEmpty(result))
                return string.Empty;
            return result;
        }

        private string CreateComputerIdString(string computerIdValue)
        {
            // The trailing "<>" lets further entries be appended without adding a separator.
            return string.Format("{0}={1}<>", "COMPUTERID", computerIdValue);
        }

        /// <summary>
        /// Adds the joined version string to the list as its first entry and parses its
        /// VERSIONTYPE. When the file or registry read fails, the list is left unchanged and
        /// UnKnown is returned.
        /// </summary>
        private VersionType GetVersionType(ref List<string> listLicenseData)
        {
            var value = GetAsyncVersionInfo();

            if (!string.IsNullOrEmpty(value))
                listLicenseData.Add(value);
            else
                return VersionType.UnKnown;

            return GetVersionTypeValue(value);
        }

        /// <summary>
        /// Reads the version file and the registry value in parallel and waits for both. Both must
        /// be non-empty, otherwise the caller sees an empty string and treats the version as
        /// UnKnown.
        /// </summary>
        private string GetAsyncVersionInfo()
        {
            var fileName = GetVersionFileName();

            ReadFileDelegate readFile = ReadVersionTypeFile;
            ReadRegDelegate readReg = ReadRegData;

            var iAsyncReadFile = readFile.BeginInvoke(fileName, null, null);
            IAsyncResult iAsyncReadReg = readReg.BeginInvoke(null, null);

            var value1 = readFile.EndInvoke(iAsyncReadFile);
            var value2 = readReg.EndInvoke(iAsyncReadReg);

            if (!string.IsNullOrEmpty(value1) && !string.IsNullOrEmpty(value2))
                return CreateVersionInfoString(value1, value2);
            return string.Empty;
        }

        /// <summary>
        /// The file holds an Int32 byte count followed by BigEndianUnicode bytes of a
        /// Rijndael-encrypted string, matching what SaveFileData writes. A missing file is first
        /// created from FileDefultValue.
        /// </summary>
        private string ReadVersionTypeFile(string fileName)
        {
            var filePath = ExistSlash(_versionFilePath) + fileName;

            // For WinPay and Wintas on OS major version 6 or later, the alternate folder is
            // created if needed. Its copy is used when the system-folder file is missing or when
            // the alternate copy already exists, so once the alternate copy exists it is always
            // preferred.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                if (_applicationType == ApplicationType.WinPay
                    || _applicationType == ApplicationType.Wintas
                    )
                {
                    var newFilePath = ExistSlash(_versionFilePathNew);

                    //new
                    if (!Directory.Exists(newFilePath))
                        Directory.CreateDirectory(newFilePath);

                    var newFile = newFilePath + fileName;
                    if (!File.Exists(filePath) || File.Exists(newFile))
                        filePath = newFile;
                }
            }

            // A missing file is created with the field names only; if creating it fails, an empty
            // string makes the whole version lookup UnKnown.
            if (!File.Exists(filePath))
                if (!CreateVersionTypeFile(filePath))
                    return string.Empty;

            try
            {
                // Adds full control for everyone to the file's access list; a failure here is
                // ignored so reading still goes ahead.
                var fl = File.Exists(filePath) ? SetFileAccessControl(filePath) : false;
            }
            catch { }

            try
            {
                using (var fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read))
                using (var binaryReader = new BinaryReader(fileStream))
                {
                    // The length prefix tells how many bytes follow; a short file makes ReadBytes
                    // return fewer bytes and decryption fail, which is logged and returns empty.
                    int dataSize = binaryReader.ReadInt32();
                    byte[] versionTypeInfo = binaryReader.ReadBytes(dataSize);

                    return
                        Crypto.RijndaelDecrypt(
                            Encoding.BigEndianUnicode.GetString(versionTypeInfo), DataEncryptKey);
                }
            }
            catch (Exception obj)
            {
                _logProvider.Log(string.Format("read VersionType File Error \r\n {0}", obj.Message), LogLevel.ErrorLog);
                return string.Empty;
            }
        }

        /// <summary>
        /// Same path rules and layout as ReadVersionTypeFile, for the active-time file. A missing
        /// file is created with active time now, finish time now plus validActiveTime days, and
        /// last work time now.
        /// </summary>
        private string ReadValidActiveTimeFile(string fileName, int validActiveTime)
        {
            var filePath = ExistSlash(_activationFilePath) + fileName;

            if (Environment.OSVersion.Version.Major >= 6)
            {
                if (_applicationType == ApplicationType.WinPay
                    || _applicationType == ApplicationType.Wintas
                    )
                {
                    var newFilePath = ExistSlash(_activationFilePathNew);

                    //new
                    if (!Directory.Exists(newFilePath))
                        Directory.CreateDirectory(newFilePath);

                    var newFile = newFilePath + fileName;
                    if (!File.Exists(filePath) || File.Exists(newFile))
                        filePath = newFile;
                }
            }

            if (!File.Exists(filePath))
                if (!CreateValidActiveTimeFile(filePath, validActiveTime))
                    return string.Empty;

            try
            {
                using (var fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read))
                using (var binaryReader = new BinaryReader(fileStream))
                {
                    int dataSize = binaryReader.ReadInt32();
                    byte[] versionTypeInfo = binaryReader.ReadBytes(dataSize);

                    return
                        Crypto.RijndaelDecrypt(
                            Encoding.BigEndianUnicode.GetString(versionTypeInfo), DataEncryptKey);
                }
            }
            catch (Exception obj)
            {
                _logProvider.Log(string.Format("read Valid ActiveTime File Error \r\n {0}", obj.Message), LogLevel.ErrorLog);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the writable CTFG registry key and creates it under Software\Microsoft if it is
        /// absent. If this application's value is missing, writes the encrypted default first, so
        /// ReadRegData then finds a value. Any exception is logged and gives null.
        /// </summary>
        private RegistryKey GetRegKey()
        {
            try
            {
                RegistryKey key = null;
                RegistryKey subKey1 = null;
                RegistryKey localMachineSubKey = Registry.LocalMachine;
                RegistryKey currentUserSubKey = Registry.CurrentUser;
                // WinPay looks under the current user first. Every type falls back to the local
                // machine when the first open returns null.
                key =
                    _applicationType == ApplicationType.WinPay
                        ? currentUserSubKey.OpenSubKey(RegKey1, true)
                        : localMachineSubKey.OpenSubKey(RegKey1, true);

                if (key == null)
                {
                    key = localMachineSubKey.OpenSubKey(RegKey1, true);
                    if (key == null)
                        return null;
                }
                subKey1 = key.OpenSubKey(RegKey2, true);
                if (subKey1 == null)
                    return null;
                // Creates the subkey if it is missing, then opens it again with write access,
                // because the later SetValue calls need a writable handle.
                if (subKey1.OpenSubKey(RegKey3, true) == null)
                    subKey1.CreateSubKey(RegKey3);

                var subKey2 = subKey1.OpenSubKey(RegKey3, true);
                if (subKey2 == null)
                    return null;
                // Registry.GetValue returns the supplied "Not Exist" text when the value name is
                // absent, so any other result means the value is already there and is left
                // untouched.
                if (!Equals(Registry.GetValue(subKey2.Name, _regKey, "Not Exist"), "Not Exist"))
                    return subKey2;

                // EncryptData returns an empty string on failure, so a failed encryption ends with
                // null instead of writing an empty value.
                var value = EncryptData(_regDefultValue);

                if (string.IsNullOrEmpty(value))
                    return null;

                subKey2.SetValue(_regKey, value);
                return subKey2;
            }
            catch (Exception obj)
            {
                _logProvider.Log(string.Format("Get VersionType Info Error \r\n {0}", obj.Message), LogLevel.ErrorLog);
                return null;
            }
        }

        /// <summary>
        /// The registry value is Base64 text of the BigEndianUnicode bytes of the encrypted string.
        /// It is decoded in the reverse order of EncryptData, and any failure is logged and returns
        /// empty.
        /// </summary>
        private string ReadRegData()
        {
            var regKey = GetRegKey();
            if (regKey == null)
                return string.Empty;
            try
            {
                var value = regKey.GetValue(_regKey).ToString();
                return
                        Crypto.RijndaelDecrypt(Encoding.BigEndianUnicode.GetString(Convert.FromBase64String(value)), DataEncryptKey);
            }
            catch (Exception obj)
            {
                _logProvider.Log(string.Format("read VersionType Info Error \r\n {0}", obj.Message), LogLevel.ErrorLog);
                return string.Empty;
            }
        }

        /// <summary>
        /// Splits both strings on '&lt;' and '&gt;' with empty parts removed and pairs them by
        /// position as name=value, joined by "&lt;&gt;". A mismatch in part counts gives an empty
        /// string, and so does an empty input, because Substring(2) throws on an empty result.
        /// </summary>
        private string CreateVersionInfoString(string fileValue, string regValue)
        {
            try
            {
                var arrFileValues = fileValue.Split(new[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);
                var arrRegValues = regValue.Split(new[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);

                if (arrFileValues.Length != arrRegValues.Length)
                    return string.Empty;
                var result = string.Empty;
                for (var i = 0; i < arrRegValues.Length; i++)
                {
                    // Each pair is added with a leading "<>", so Substring(2) removes the first
                    // separator: pairs A/1 and B/2 give "<>A=1<>B=2", which becomes "A=1<>B=2".
                    result += "<>" + arrFileValues[i] + "=" + arrRegValues[i];
                }
                return result.Substring(2);
            }
            catch
            {
                _logProvider.Log("CreateVersionInfo Error \r\n", LogLevel.ErrorLog);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the first VERSIONTYPE entry as the enum. A non-numeric value becomes 0 through
        /// the TryParse fallback, and a string without VERSIONTYPE gives UnKnown.
        /// </summary>
        private VersionType GetVersionTypeValue(string value)
        {
            try
            {
                var strs = value.Split(new[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var str in strs)
                {
                    var vals = str.Split('=');
                    if (vals.Length == 2 && vals[0].ToUpper().Equals("VERSIONTYPE"))
                    {
                        int result;
                        return (VersionType)(int.TryParse(vals[1], out result) ? result : 0);
                    }
                }
                return VersionType.UnKnown;
            }
            catch
            {
                _logProvider.Log("GetVersionTypeValue Error \r\n", LogLevel.ErrorLog);
                return VersionType.UnKnown;
            }
        }

        /// <summary>
        /// Copies setup, last work and finish-trial times and the work count from the joined
        /// version string. Keys that are not present keep their earlier values, and an empty string
        /// only sets the work count above MaxTrialWorkCount.
        /// </summary>
        private void SetTrialLicenseParameter(string value)
        {
            try
            {
                if (string.IsNullOrEmpty(value))
                {
                    _workCount = MaxTrialWorkCount + 1;
                    return;
                }

                // Splitting on '<' and '>' leaves "KEY=value" parts; time values contain no '=',
                // so each relevant part splits into exactly two pieces.
                var strs = value.Split(new[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var str in strs)
                {
                    var vals = str.Split('=');
                    if (vals.Length == 2)
                    {
                        if (vals[0].ToUpper().Equals("SETUPTIME"))
                        {
                            _setupTime = vals[1];
                            _mySetupTime = _setupTime;
                        }
                        else if (vals[0].ToUpper().Equals("LASTWORKTIME"))
                        {
                            _lastWorktime = vals[1];
                        }
                        else if (vals[0].ToUpper().Equals("FINISHTRIALTIME"))
                        {
                            _finishTrialTime = vals[1];
                        }
                        else if (vals[0].ToUpper().Equals("WORKCOUNT"))
                        {
                            int count;
                            _workCount = (int.TryParse(vals[1], out count) ? count : 0);
                        }
                    }
                }
            }
            catch
            {
                _logProvider.Log("SetTrialLicenseParameter Error \r\n", LogLevel.ErrorLog);
            }
        }        
        
        /// <summary>
        /// Searches only the first list entry. Because the part name is upper-cased before
        /// comparing, the key must be given in upper case. A part whose value contains '=' splits
        /// into more than two pieces and is skipped.
        /// </summary>
        private string GetLicenseDataItem(List<string> listLicenseData, string key)
        {
            try
            {
                // An empty list makes the index throw, and the catch logs the error and returns an
                // empty string.
                if (string.IsNullOrEmpty(listLicenseData[0]))
                    return string.Empty;

                var strs = listLicenseData[0].Split(new[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var str in strs)
                {
                    var vals = str.Split('=');
                    if (vals.Length == 2
                        && vals[0].ToUpper() == key)
                    {
                        return vals[1];
                    }
                }
            }
            catch
            {
                _logProvider.Log("GetLicenseDataItem Error \r\n", LogLevel.ErrorLog);
            }
            return string.Empty;
        }               
        
        /// <summary>
        /// The active-time string is positional: active time, finish time, last work time. With
        /// fewer than three parts the index throws after the earlier fields have already been set,
        /// and the error is logged.
        /// </summary>
        private void SetActiveLicenseParameter(string value)
        {
            try
            {
                if (string.IsNullOrEmpty(value))
                    return;

                var vals = value.Split(new[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);

                _activeTime = vals[0];
                _finishActiveTime = vals[1];
                _lastWorkTimeActiveMode = vals[2];
            }
            catch
            {
                _logProvider.Log("SetActiveLicenseParameter Error \r\n", LogLevel.ErrorLog);
            }
        }

        /// <summary>
        /// Reads one signed section in this order: key text (brackets removed), ciphertext
        /// decrypted with that key, then signature bytes. Only when Crypto.RSAVerifyData accepts
        /// the decrypted text is it Base64-decoded into data; otherwise data is null and the result
        /// is false.
        /// </summary>
        private bool SignedData(BinaryReader binaryReader, out byte[] data)
        {
            try
            {
                var dataSize = binaryReader.ReadInt32();
                var keyByte = binaryReader.ReadBytes(dataSize);

                // The key bytes are BigEndianUnicode text; square brackets are removed before the
                // text is used for both the decryption and the signature check.
                string key = Encoding.BigEndianUnicode.GetString(keyByte).Replace("[", string.Empty).Replace("]", string.Empty);

                var dataSize1 = binaryReader.ReadInt32();
                var encryptData = Crypto.RijendaelDecrypt(binaryReader.ReadBytes(dataSize1), key);

                var signSize = binaryReader.ReadInt32();
                var signedData = binaryReader.ReadBytes(signSize);

                // The signature is checked over the BigEndianUnicode bytes of the decrypted text,
                // before that text is Base64-decoded.
                if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(encryptData), signedData, key))
                {
                    data = Convert.FromBase64String(encryptData);
                    return true;
                }
                data = null;
                return false;
            }
            catch (Exception obj)
            {
                _logProvider.Log(string.Format("اطلاعات فایل فعالسازی تغییر یافته است \r\n {0}", obj.Message), LogLevel.ErrorLog);
                data = null;
                return false;
            }
        }

        /// <summary>
        /// The Base64 blob holds three signed sections back to back. Sections that fail the check
        /// are not added, so SaveAsyncActivationFile sees fewer than three parts and returns false,
        /// and nothing is written.
        /// </summary>
        private bool CreateActivationFile(string activationData)
        {
            try
            {
                var allData = new List<byte[]>();
                using (var ms = new MemoryStream(Convert.FromBase64String(activationData)))
                using (var binaryReader = new BinaryReader(ms))
                {
                    byte[] dataCollection1;
                    // The reader is shared, so the sections must be read in order. Each SignedData
                    // call leaves the position at the start of the next section, even when its
                    // signature check fails.
                    if (SignedData(binaryReader, out dataCollection1))
                    {
                        allData.Add(dataCollection1);
                    }

                    byte[] dataCollection2;
                    if (SignedData(binaryReader, out dataCollection2))
                    {
                        allData.Add(dataCollection2);
                    }

                    byte[] dataCollection3;
                    if (SignedData(binaryReader, out dataCollection3))
                    {
                        allData.Add(dataCollection3);
                    }
                }
                var asyncFileData = SaveAsyncActivationFile(allData, _lockObject);

                if (!asyncFileData)
                    return false;

                return true;
            }
            catch (Exception obj)
            {
                _logProvider.Log(string.Format("Create Activation Data Error \r\n {0}", obj.Message), LogLevel.ErrorLog);
                return false;
            }
        }

        /// <summary>
        /// Rebuilds one stream from the three stored payloads. BinaryWriter.Write(byte[]) adds no
        /// length prefix, so the parsers read straight across the joins as if the three were one
        /// record.
        /// </summary>
        private bool GetActivationDataStream(out MemoryStream memoryStream)
        {
            memoryStream = new MemoryStream();
            try
            {
                List<byte[]> allData;

                var value = ReadAsyncActivationFile(_lockObject, out allData);

                // allData stays null unless all three files were read, and the caller then treats
                // activation data as unavailable.
                if (allData == null)
                    return false;

                var binWriter = new BinaryWriter(memoryStream);
                allData.ForEach(binWriter.Write);

                // The position is moved back to the start because the parser reads from the
                // beginning of the stream.
                memoryStream.Position = 0;
                return true;
            }
            catch (Exception obj)
            {
                _logProvider.Log("Activation Data Stream Error\r\n" + obj.Message, LogLevel.ErrorLog);
                return false;
            }
        }

        /// <summary>
        /// Needs exactly three parts, indexed 0, 1 and 2 for the letters m, h and l. Each part is
        /// written twice in parallel, once to the ".dll" name and once to the same name without
        /// extension. Only the ".dll" writes decide the result.
        /// </summary>
        private bool SaveAsyncActivationFile(List<byte[]> filesData, object lockObject)
        {
            lock (lockObject)
            {
                int i = 0;
                int n = 0;
                if (filesData.Count != 3)
                    return false;

                var writeFile1 = new SaveFileDelegate[filesData.Count];
                var writeFile2 = new SaveFileDelegate[filesData.Count];
                var iAsyncWrite1 = new IAsyncResult[filesData.Count];
                var iAsyncWrite2 = new IAsyncResult[filesData.Count];

                foreach (var data in filesData)
                {
                    var name = GetActivationFileName(i);
                    var name1 = Path.GetFileNameWithoutExtension(name);

                    writeFile1[i] = SaveFile;
                    // i++ inside the indexer uses the current slot and then moves on, so after the
                    // loop i and n are both 3 and all six writes are running.
                    iAsyncWrite1[i] = writeFile1[i++].BeginInvoke(data, name, null, null);

                    writeFile2[n] = SaveFile;
                    iAsyncWrite2[n] = writeFile2[n++].BeginInvoke(data, name1, null, null);
                }

                i = 0;
                // Each EndInvoke blocks until its write finishes. The counters are reset so the
                // results are collected in the same slot order.
                var s1 = writeFile1[i].EndInvoke(iAsyncWrite1[i++]);
                var s2 = writeFile1[i].EndInvoke(iAsyncWrite1[i++]);
                var s3 = writeFile1[i].EndInvoke(iAsyncWrite1[i]);

                n = 0;
                // The results of the extensionless copies are discarded, so a failure there does
                // not change the return value.
                writeFile2[n].EndInvoke(iAsyncWrite2[n++]);
                writeFile2[n].EndInvoke(iAsyncWrite2[n++]);
                writeFile2[n].EndInvoke(iAsyncWrite2[n]);

                return (s1 && s2 && s3);
            }
        }

        /// <summary>
        /// Adds an Allow rule for full control by the well-known everyone SID to the file's access
        /// list and saves it. Any exception gives false instead of propagating.
        /// </summary>
        private static bool SetFileAccessControl(string fileName)
        {
            try
            {
                var fileSecurity = File.GetAccessControl(fileName);
                fileSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, AccessControlType.Allow));

                File.SetAccessControl(fileName, fileSecurity);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// For each index, makes the ".dll" name and the extensionless name agree before reading.
        /// An extensionless copy wins when the ".dll" is missing or differs in length; otherwise a
        /// non-empty ".dll" is copied to the extensionless name. The three ".dll" reads run in
        /// parallel, and allRead is filled only if all three return data.
        /// </summary>
        private string ReadAsyncActivationFile(object lockObject, out List<byte[]> allRead)
        {
            lock (lockObject)
            {
                allRead = null;
                long fileLength = 0;

                var n = 0;
                var readFile = new ReadByteFileDelegate[3];
                var iAsyncRead = new IAsyncResult[3];

                // The loop counter i only counts three passes; n is the file index passed to
                // GetActivationFileName and the array slot.
                for (int i = 1; i <= 3; i++)
                {
                    var name = GetActivationFileName(n);

                    var name1 = Path.GetFileNameWithoutExtension(name);

                    if (File.Exists(name1))
                    {
                        fileLength = new FileInfo(name1).Length;

                        // Lengths are compared, not contents, so a ".dll" of the same size as the
                        // extensionless copy is left as it is.
                        if (!(File.Exists(name) && new FileInfo(name).Length == fileLength))
                        {
                            try
                            {
                                var f = File.Exists(name1) ? SetFileAccessControl(name1) : false;
                            }
                            catch { }
                            File.Copy(name1, name, true);
                            try
                            {
                                var f1 = File.Exists(name) ? SetFileAccessControl(name) : false;
                            }
                            catch { }
                        }
                    }
                    else if (File.Exists(name) && new FileInfo(name).Length > 0)
                    {
                        try
                        {
                            var f1 = File.Exists(name) ? SetFileAccessControl(name) : false;
                        }
                        catch { }

                        File.Copy(name, name1, true);
                        try
                        {
                            var f = File.Exists(name1) ? SetFileAccessControl(name1) : false;
                        }
                        catch { }
                    }

                    readFile[n] = ReadActivationFile;
                    // The read uses the ".dll" name; ReadActivationFile adds the folder and
                    // applies the WinPay/Wintas path rule.
                    iAsyncRead[n] = readFile[n++].BeginInvoke(name, null, null);
                }

                n = 0;
                var fileDate1 = readFile[n].EndInvoke(iAsyncRead[n++]);
                var fileDate2 = readFile[n].EndInvoke(iAsyncRead[n++]);
                var fileDate3 = readFile[n].EndInvoke(iAsyncRead[n]);

                // A null from any reader leaves allRead null, so a single missing or unreadable
                // file makes the whole activation data unavailable.
                if (fileDate1 != null && fileDate2 != null && fileDate3 != null)
                {
                    allRead = new List<byte[]> { fileDate1, fileDate2, fileDate3 };
                }
                return string.Empty;
            }
        }        

        /// <summary>
        /// Writes raw activation bytes with no length prefix, unlike SaveFileData, because
        /// ReadActivationFile reads the whole file back. FileMode.Create replaces an existing file.
        /// </summary>
        private bool SaveFile(byte[] data, string fileName)
        {
            var filePath = ExistSlash(_activationFilePath) + fileName;

            if (Environment.OSVersion.Version.Major >= 6)
            {
                if (_applicationType == ApplicationType.WinPay
                    || _applicationType == ApplicationType.Wintas
                    )
                {
                    var newFilePath = ExistSlash(_activationFilePathNew);

                    //new
                    if (!Directory.Exists(newFilePath))
                        Directory.CreateDirectory(newFilePath);

                    var newFile = newFilePath + fileName;
                    if (!File.Exists(filePath) || File.Exists(newFile))
                        filePath = newFile;
                }
            }

            try
            {
                using (var fileStream = File.Open(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Write))
                using (var binaryWriter = new BinaryWriter(fileStream))
                {
                    binaryWriter.Write(data);
                }
                // Passes the saved path and a time three days before now to
                // Tools.ChangeFileDateAttributes after the data is written.
                Tools.ChangeFileDateAttributes(filePath, DateTime.Now.AddDays(-3));

                try
                {
                    // Access-list changes are best effort; the write already succeeded, so the
                    // result stays true even if this fails.
                    var f = File.Exists(filePath) ? SetFileAccessControl(filePath) : false;
                }
                catch { }

                return true;
            }
            catch (Exception obj)
            {
                _logProvider.Log(string.Format("Save Activation File Error \r\n {0}", obj.Message), LogLevel.ErrorLog);
                return false;
            }
        }

        /// <summary>
        /// Writes the plain-text deactivation record (code, time, product id, computer id) into the
        /// startup folder, replacing any earlier file of that name.
        /// </summary>
        private bool SaveFile(string fileSerial1, string productId1, string computerId1, string fileName)
        {
            var filePath = ExistSlash(_deactiveCodeFilePath) + fileName;
            try
            {

                using (var fileStream = File.Open(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Write))
                using (var streamWriter = new StreamWriter(fileStream))
                {
                    var st = string.Format("the license was deactived. code is : {0} \r\n", fileSerial1);
                    streamWriter.Write(st);
                    st = string.Format("time :{0} \r\n", DateTime.Now.ToString("yyyy/MM/dd HH:mm"));
                    streamWriter.Write(st);
                    st = string.Format("ProductId : {0}\r\n", productId1);
                    streamWriter.Write(st);
                    st = string.Format("ComputerId : {0}\r\n", computerId1);
                    streamWriter.Write(st);
                    // Returning inside the using blocks still disposes the writer and the stream,
                    // so the text is flushed before the caller continues.
                    return true;
                }
            }
            catch (Exception obj)
            {
                _logProvider.Log(string.Format("Save Deactive info File Error \r\n {0}", obj.Message), LogLevel.ErrorLog);
                return false;
            }
        }

        /// <summary>
        /// Returns the whole file as bytes, or null on any failure. Unlike SaveFile, it does not
        /// create the alternate folder; it only switches to it under the WinPay/Wintas rule.
        /// </summary>
        private byte[] ReadActivationFile(string fileName)
        {
            var filePath = ExistSlash(_activationFilePath) + fileName; //فایل ضد کپی در سیستم 

            if (Environment.OSVersion.Version.Major >= 6)
            {
                if (_applicationType == ApplicationType.WinPay
                    || _applicationType == ApplicationType.Wintas
                    )
                {
                    var newFilePath = ExistSlash(_activationFilePathNew) + fileName; //فایل ضد کپی NEW در سیستم 

                    //new
                    if (!File.Exists(filePath) || File.Exists(newFilePath))
                        filePath = newFilePath;
                }
            }

            try
            {
                var f = File.Exists(filePath) ? SetFileAccessControl(filePath) : false;
            }
            catch { }

            try
            {
                using (var fileStream = File.Open(filePath, FileMode.Open))
                using (var binaryReader = new BinaryReader(fileStream))
                {
                    // The file length is cast to int, so the whole file is read in one call.
                    return binaryReader.ReadBytes(Convert.ToInt32(fileStream.Length));
                }
            }
            catch (Exception obj)
            {
                _logProvider.Log(string.Format("Read Activation File Error \r\n {0}", obj.Message), LogLevel.ErrorLog);
                return null;
            }
        }

        /// <summary>
        /// Returns true only when the file existed and was deleted. A missing file gives false,
        /// which DeleteAsyncActivationFile counts as failure for the ".dll" names.
        /// </summary>
        private bool DeleteFile(string fileName)
        {
            var filePath = ExistSlash(_activationFilePath) + fileName; //فایل ضد کپی در سیستم 

            if (Environment.OSVersion.Version.Major >= 6)
            {
                if (_applicationType == ApplicationType.WinPay
                    || _applicationType == ApplicationType.Wintas
                    )
                {
                    var newFilePath = ExistSlash(_activationFilePathNew) + fileName; //فایل ضد کپی NEW در سیستم 

                    //new
                    if (!File.Exists(filePath) || File.Exists(newFilePath))
                        filePath = newFilePath;
                }
            }

            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                    return true;
                }
            }
            catch
            {
                _logProvider.Log(string.Format("Error in Deactive File \r\n "), LogLevel.ErrorLog);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Seeds a missing version file with the five field names, so CreateVersionInfoString can
        /// pair them with the registry fields on later reads.
        /// </summary>
        private bool CreateVersionTypeFile(string fullFilePath)
        {
            try
            {
                var encryptContents = Crypto.RijndaelEncrypt(FileDefultValue, DataEncryptKey);
                var dataBytes = Encoding.BigEndianUnicode.GetBytes(encryptContents);

                var result = SaveAsyncFile(dataBytes, fullFilePath, _lockObject);

                if (!result)
                    return false;

                return true;
            }
            catch (Exception obj)
            {
                _logProvider.Log(string.Format("Create Default VersionType Data Error \r\n {0}", obj.Message), LogLevel.ErrorLog);
                return false;
            }
        }

        /// <summary>
        /// The three values are active time, finish time and last work time, in the order that
        /// SetActiveLicenseParameter reads them back.
        /// </summary>
        private bool CreateValidActiveTimeFile(string fullFilePath, int validActiveTime)
        {
            try
            {
                var aQuery = "{0}<>{1}<>{2}";
                var encryptContents = Crypto.RijndaelEncrypt(string.Format(aQuery, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"),
                    DateTime.Now.AddDays(validActiveTime).ToString("yyyy/MM/dd HH:mm:ss"), DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")), DataEncryptKey);

                var dataBytes = Encoding.BigEndianUnicode.GetBytes(encryptContents);

                var result = SaveAsyncFile(dataBytes, fullFilePath, _lockObject);

                if (!result)
                    return false;

                return true;
            }
            catch (Exception obj)
            {
                _logProvider.Log(string.Format("Create Default VersionType Data Error \r\n {0}", obj.Message), LogLevel.ErrorLog);
                return false;
            }
        }

        /// <summary>
        /// Holds the shared lock while SaveFileData runs on a pool thread and waits for it, so
        /// concurrent saves through this path never interleave.
        /// </summary>
        private bool SaveAsyncFile(byte[] data, string fileName, object lockObject)
        {
            lock (lockObject)
            {
                // Empty data is refused, so a length prefix of zero is never written.
                if (!data.Any())
                    return false;

                SaveFileDelegate saveFile1 = SaveFileData;
                var iAsync = saveFile1.BeginInvoke(data, fileName, null, null);

                return saveFile1.EndInvoke(iAsync);
            }
        }

        /// <summary>
        /// Writes an Int32 byte count followed by the bytes. This is the layout ReadVersionTypeFile
        /// and ReadValidActiveTimeFile expect, and FileMode.Create replaces any earlier content.
        /// </summary>
        private bool SaveFileData(byte[] data, string fileName)
        {
            try
            {
                using (var fileStream = File.Open(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Write))
                using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
                {
                    binaryWriter.Write(data.Length);
                    binaryWriter.Write(data);
                }
                Tools.ChangeFileDateAttributes(fileName, DateTime.Now.AddDays(-3));

                try
                {
                    var f = File.Exists(fileName) ? SetFileAccessControl(fileName) : false;
                }
                catch { }
                return true;
            }
            catch (Exception obj)
            {
                _logProvider.Log(string.Format("Save {0} File Error \r\n {1}", Path.GetFileName(fileName), obj.Message), LogLevel.ErrorLog);
                return false;
            }
        }

        /// <summary>
        /// Encrypts the text, takes its BigEndianUnicode bytes and Base64-encodes them, the reverse
        /// of ReadRegData. A failure gives an empty string, which callers treat as "do not write".
        /// </summary>
        private string EncryptData(string value)
        {
            try
            {
                var encryptStr = Crypto.RijndaelEncrypt(value, DataEncryptKey);
                return Convert.ToBase64String(Encoding.BigEndianUnicode.GetBytes(encryptStr));
            }
            catch (Exception obj)
            {
                _logProvider.Log(string.Format("EncryptData Error \r\n {0}", obj.Message), LogLevel.ErrorLog);
                return string.Empty;
            }
        }

        /// <summary>
        /// Checks that the clock has not moved backwards: setup and last work time must lie before
        /// now plus one second, and setup must not be after last work. Unless isForPackage is set,
        /// now must also be before the finish-trial time. Example: setup ten days ago, last work
        /// yesterday, finish in five days gives true.
        /// </summary>
        private bool CheckTrialLicense(bool isForPackage = false)
        {
            // The extra second lets a last work time written in the same second still compare as
            // earlier than "now".
            var time = DateTime.Now.AddSeconds(1).ToString("yyyy/MM/dd HH:mm:ss");
            if (String.Compare(_setupTime, time) > 0)
                return false;

            if (String.Compare(_lastWorktime, time) > 0)
                return false;

            if (String.Compare(_setupTime, _lastWorktime) > 0)
                return false;

            // In package mode the finish-trial time is ignored, so only the clock-consistency
            // checks decide the result.
            if (!isForPackage)
                if (String.Compare(time, _finishTrialTime) > 0)
                    return false;

            if (String.Compare(_setupTime, time) < 0 && String.Compare(_lastWorktime, time) < 0)
                if (isForPackage || String.Compare(time, _finishTrialTime) < 0)
                    return true;
            return false;
        }

        /// <summary>
        /// Same rules as CheckTrialLicense, using the active-time file fields. The two cases where
        /// a stored time lies after the current time are logged with both values.
        /// </summary>
        private bool CheckValidLicense()
        {
            var time = DateTime.Now.AddSeconds(1).ToString("yyyy/MM/dd HH:mm:ss");

            if (String.Compare(_activeTime, time) > 0)
            {
                _logProvider.Log(string.Format("Check valid license result : 1- Change Local Time , A : {0} , C : {1} ", _activeTime, time), LogLevel.ErrorLog);
                return false;
            }

            if (String.Compare(_lastWorkTimeActiveMode, time) > 0)
            {
                _logProvider.Log(string.Format("Check valid license result : 2 - Change Local Time L : {0} , C : {1} ", _lastWorkTimeActiveMode, time), LogLevel.ErrorLog);
                return false;
            }

            // An active time later than the last work time means the file content is inconsistent,
            // so the check fails without a log entry.
            if (String.Compare(_activeTime, _lastWorkTimeActiveMode) > 0)
                return false;

            if (String.Compare(time, _finishActiveTime) > 0)
                return false;

            if (String.Compare(_activeTime, time) < 0 && String.Compare(_lastWorkTimeActiveMode, time) < 0
                && String.Compare(time, _finishActiveTime) < 0)
                return true;
            return false;
        }

        /// <summary>
        /// Rewrites the registry value with the given version type, the kept setup and finish times
        /// (or the given time if they are unset), the given time as last work time, and the
        /// increased work count. A missing registry key or a failed encryption gives false.
        /// </summary>
        private bool UpdateVersionType(DateTime time, VersionType versionType)
        {
            var value = time.ToString("yyyy/MM/dd HH:mm:ss");
            // The count is increased before the write, so it also grows in memory when the
            // registry update fails.
            _workCount += 1;
            try
            {
                var updateValue = string.Format("{0}<>{1}<>{2}<>{3}<>{4}",
                                                (int)versionType, _setupTime ?? value, _finishTrialTime ?? value, value,
                                                _workCount);
                updateValue = EncryptData(updateValue);
                var regKey = GetRegKey();
                if (regKey == null)
                    return false;
                if (string.IsNullOrEmpty(updateValue))
                    return false;
                regKey.SetValue(_regKey, updateValue);
                return true;
            }
            catch (Exception obj)
            {
                _logProvider.Log(string.Format("UpdateVersionType Error \r\n {0}", obj.Message), LogLevel.ErrorLog);
                return false;
            }
        }

        /// <summary>
        /// Rewrites the active-time file, keeping active and finish times (the given time if unset)
        /// and setting the last work time to the given time. For WinPay and Wintas on OS major
        /// version 6 or later, the alternate folder is used only when the system-folder file is
        /// missing.
        /// </summary>
        private bool UpdateActiveMode(DateTime time)
        {
            var sysFile = string.Format("{0}{1}.dll", PrefixActiveValidTime, (int)_applicationType);
            var filePath = ExistSlash(_activationFilePath) + sysFile;

            if (_applicationType == ApplicationType.WinPay
                || _applicationType == ApplicationType.Wintas)
            {
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    //newVersion
                    var sysPath1 = ExistSlash(_activationFilePathNew) + sysFile;
                    if (!File.Exists(filePath))
                        filePath = sysPath1;
                }
            }

            var value = time.ToString("yyyy/MM/dd HH:mm:ss");
            try
            {
                // The field order matches CreateValidActiveTimeFile, so SetActiveLicenseParameter
                // reads the same positions on the next check.
                var updateValue = Crypto.RijndaelEncrypt(string.Format("{0}<>{1}<>{2}",
                                                                       _activeTime ?? value, _finishActiveTime ?? value, value), DataEncryptKey);

                var byteArray = Encoding.BigEndianUnicode.GetBytes(updateValue);

                return SaveAsyncFile(byteArray, filePath, _lockObject);
            }
            catch (Exception obj)
            {
                _logProvider.Log(string.Format("UpdateActiveMode Error \r\n {0}", obj.Message), LogLevel.ErrorLog);
                return false;
            }
        }

        /// <summary>
        /// Loads the joined activation stream, decodes it with the parser for this application type
        /// and appends the resulting string. Types without a parser add nothing. The result reports
        /// whether the list holds any entry.
        /// </summary>
        private bool GetActivationData(ref List<string> listLicenseData)
        {
            MemoryStream memoryStream;
            string strItem = string.Empty;
            // A missing or unreadable activation file ends here with false, and the list is not
            // changed.
            if (!GetActivationDataStream(out memoryStream))
                return false;
            var binaryReader = new BinaryReader(memoryStream);


            var r = _applicationType;
            switch (r)
            {
                case ApplicationType.Club:
                    strItem = GetClubItems(binaryReader);
                    break;

                case ApplicationType.WinService:
                    strItem = GetWinServiceItems(binaryReader);
                    break;

                case ApplicationType.WebKart:
                    strItem = GetWebKartItems(binaryReader);
                    break;

                case ApplicationType.WinKartNew:
                    strItem = GetWinKartNewItems(binaryReader);
                    break;

                case ApplicationType.Restaurant:
                    strItem = GetRestaurantItems(binaryReader);
                    break;

                case ApplicationType.Parking:
                    strItem = GetParkingItems(binaryReader);
                    break;

                case ApplicationType.Mifare:
                    strItem = GetMifereItems(binaryReader);
                    break;

                case ApplicationType.FaceManagement:
                    strItem = GetFaceManagementItems(binaryReader);
                    break;

                case ApplicationType.Wintas:
                    strItem = GetWintasItems(binaryReader);
                    break;

                case ApplicationType.SmsService:
                    strItem = GetSmsServiceItems(binaryReader);
                    break;

                case ApplicationType.AccessControl:
                    strItem = GetAccessControlItems(binaryReader);
                    break;

                case ApplicationType.WinPay:
                    strItem = GetWinPayItems(binaryReader);
                    break;

                case ApplicationType.STP:
                    strItem = GetStpItems(binaryReader);
                    break;

                case ApplicationType.TransportManagement:
                    strItem = GetTransportManagementItems(binaryReader);
                    break;

                case ApplicationType.Parkometer:
                    strItem = GetParkometerItems(binaryReader);
                    break;

                case ApplicationType.ParkometerService:
                    strItem = GetParkometerServiceItems(binaryReader);
                    break;

                case ApplicationType.GuardSystem:
                    strItem = GetGuardSystemItems(binaryReader);
                    break;

                case ApplicationType.PRIVALINEmployee:
                case ApplicationType.PRIVALINWebEmployee:
                    strItem = GetPRIVALINEmployeeItems(binaryReader);
                    break;

                case ApplicationType.PRIVALINTimeAttendance:
                case ApplicationType.PRIVALINWebTimeAttendance:
                    strItem = GetPRIVALINTimeAttendanceItems(binaryReader);
                    break;

                // These types have no activation parser, so strItem stays empty and nothing is
                // appended.
                case ApplicationType.UnKnown:
                case ApplicationType.School:
                case ApplicationType.Camera:
                case ApplicationType.Bioka:
                case ApplicationType.Kiosk:
                case ApplicationType.PublicSystems:
                case ApplicationType.OfflinePose:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Parsers return an empty string for an unsupported file version, and such a result is
            // not added.
            if (strItem != string.Empty)
                listLicenseData.Add(strItem);
            memoryStream.Close();
            return listLicenseData.Any();
        }

        /// <summary>
        /// Decodes WinService activation data. Each field is an Int32 byte count followed by
        /// BigEndianUnicode text, starting with the file version. Fields are read in a fixed order,
        /// and some are gated by that version, so the gates must match the writer exactly or every
        /// later field is misread.
        /// </summary>
        private string GetWinServiceItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            // The installed WinService version with dots removed, for example "1.6.0" becoming
            // 160; file versions at or above it carry the ISAMANI and VALIDACTIVETIME fields.
            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.WinService).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);
            // If the version text does not parse, itemVersion stays 0, which is below
            // MinFileVersion and ends the parse with an empty string.
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize1 = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                                  Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize1)));
            activationData.Append("<>");

            var dataSize2 = binaryReader.ReadInt32();
            activationData.Append("HARDWARETYPE=" +
                                  Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize2)));
            activationData.Append("<>");

            var dataSize3 = binaryReader.ReadInt32();
            activationData.Append("NUMBEROFCLOCK=" +
                                  Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize3)));
            activationData.Append("<>");

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("HASDBOUTPUT=" +
                                  Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4)));
            activationData.Append("<>");

            var dataSize5 = binaryReader.ReadInt32();
            activationData.Append("HASWINKARTOUTPUT=" +
                                  Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize5)));
            activationData.Append("<>");

            var dataSize6 = binaryReader.ReadInt32();
            activationData.Append("HASMONITORING=" +
                                  Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize6)));
            activationData.Append("<>");

            var dataSize7 = binaryReader.ReadInt32();
            activationData.Append("NUMBEROFCLERK=" +
                                  Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize7)));
            activationData.Append("<>");

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("HASTHIRDPARTYOUTPUT=" +
                                  Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8)));
            activationData.Append("<>");

            // RESERVEDITEMSBYTE exists only from file version 152. A 151 file goes straight from
            // HASTHIRDPARTYOUTPUT to VERSIONTYPE.
            if (itemVersion >= 152)
            {
                var dataSize9 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                                      Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize9)));
                activationData.Append("<>");
            }

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                                  Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10)));
            activationData.Append("<>");

            var dataSize11 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                                  Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize11)));
            activationData.Append("<>");

            var dataSize12 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" +
                                  Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize12)));
            activationData.Append("<>");

            var dataSize13 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                                  Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize13)));
            activationData.Append("<>");

            var dataSize14 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                                  Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize14)));
            activationData.Append("<>");

            var dataSize15 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                                  Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize15)));
            activationData.Append("<>");

            var dataSize16 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                                  Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize16)));
            activationData.Append("<>");

            // LOCKTYPE has no trailing separator; the optional block below adds its own leading
            // "<>", so the string never ends with "<>".
            var dataSize17 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                                  Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize17)));

            // Only files at least as new as the installed WinService carry these two trailing
            // fields; an older file stops after LOCKTYPE.
            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");

                var dataSize18 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                                      Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize18)));
                activationData.Append("<>");

                var dataSize19 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                                      Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize19)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// SmsService layout: customer name, code, password and initial credit, then version-gated
        /// fields, then the shared tail from VERSIONTYPE to LOCKTYPE.
        /// </summary>
        private string GetSmsServiceItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.SmsService).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            var dataSize2 = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERCODE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize2)));
            activationData.Append("<>");

            var dataSize3 = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERPASSWORD=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize3)));
            activationData.Append("<>");

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERINITCREDIT=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4)));
            activationData.Append("<>");

            // HASSMSSHELL appears from file version 152 and RESERVEDITEMSBYTE from 153. A 152 file
            // has the first and not the second, so both gates are needed to stay aligned.
            if (itemVersion >= 152)
            {
                var dataSize5 = binaryReader.ReadInt32();
                activationData.Append("HASSMSSHELL=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize5)));
                activationData.Append("<>");
            }

            if (itemVersion >= 153)
            {
                var dataSize6 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize6)));
                activationData.Append("<>");
            }


            var dataSize7 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize7)));
            activationData.Append("<>");

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8)));

            activationData.Append("<>");

            var dataSize9 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize9)));
            activationData.Append("<>");

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10)));

            activationData.Append("<>");

            var dataSize11 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize11)));
            activationData.Append("<>");

            var dataSize12 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize12)));
            activationData.Append("<>");

            var dataSize13 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize13)));
            activationData.Append("<>");

            var dataSize14 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize14)));

            // currentValue comes from the installed SmsService version, so the same file can
            // decode with or without the trailing fields depending on what is installed.
            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize15 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize15)));

                activationData.Append("<>");

                var dataSize16 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize16)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// Wintas layout, with an optional marker section before the version field.
        /// </summary>
        private string GetWintasItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.Wintas).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);

            // A first field starting with bytes 88, 89 is a marker. The real version field follows
            // it, and a caller that did not pass isNewVersion gets an empty string.
            if (data != null && data[0] == 88 && data[1] == 89)//check new version -> XY
            {
                if (!_isNewVersion)
                    return string.Empty;

                size = binaryReader.ReadInt32();
                data = binaryReader.ReadBytes(size);
            }

            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            var dataSize2 = binaryReader.ReadInt32();
            activationData.Append("HASFACEDETECTIONSUPPORT=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize2)));
            activationData.Append("<>");

            // REPGENTYPE appears from file version 152 and RESERVEDITEMSBYTE from 153; for
            // example, a 152 file contains REPGENTYPE but not the reserved field.
            if (itemVersion >= 152)
            {
                var dataSize25 = binaryReader.ReadInt32();
                activationData.Append("REPGENTYPE=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize25)));

                activationData.Append("<>");
            }

            if (itemVersion >= 153)
            {
                var dataSize26 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize26)));

                activationData.Append("<>");
            }

            var dataSize3 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize3)));
            activationData.Append("<>");

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize4)));
            activationData.Append("<>");

            var dataSize5 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize5)));
            activationData.Append("<>");

            var dataSize6 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize6)));
            activationData.Append("<>");

            var dataSize7 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize7)));
            activationData.Append("<>");

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize8)));
            activationData.Append("<>");

            var dataSize9 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize9)));
            activationData.Append("<>");

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize10)));

            // The trailing fields are read only when the file version is at least the installed
            // Wintas version, the same value GetComputerId compares with 158.
            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize11 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize11)));

                activationData.Append("<>");
                var dataSize12 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize12)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// GuardSystem layout: customer name, RESERVEDITEMSBYTE from file version 152, then the
        /// shared tail from VERSIONTYPE to LOCKTYPE and the version-gated trailing pair.
        /// </summary>
        private string GetGuardSystemItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.GuardSystem).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            // For a file of version 131 to 151 the next field after CUSTOMERNAME is VERSIONTYPE;
            // for 152 and later the reserved field comes first.
            if (itemVersion >= 152)
            {
                var dataSize2 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize2)));
                activationData.Append("<>");
            }

            var dataSize3 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize3)));
            activationData.Append("<>");

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4)));

            activationData.Append("<>");

            var dataSize5 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize5)));
            activationData.Append("<>");

            var dataSize6 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize6)));

            activationData.Append("<>");

            var dataSize7 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize7)));
            activationData.Append("<>");

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8)));
            activationData.Append("<>");

            var dataSize9 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize9)));
            activationData.Append("<>");

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10)));

            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize11 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize11)));

                activationData.Append("<>");

                var dataSize12 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize12)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// Parkometer layout: customer name, module type and key-set generator flag, then fields
        /// gated at versions 142 and 152.
        /// </summary>
        private string GetParkometerItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.Parkometer).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            var dataSize2 = binaryReader.ReadInt32();
            activationData.Append("PARKOMETERMODULETYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize2)));

            activationData.Append("<>");
            var dataSize3 = binaryReader.ReadInt32();
            activationData.Append("HASKEYSETGENERATOR=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize3)));
            activationData.Append("<>");

            // CUSTOMERCODE and CITYCODE are present from file version 142. A 141 file moves on to
            // the 152 check, which it also fails, and reads VERSIONTYPE next.
            if (itemVersion >= 142)
            {
                var dataSize4 = binaryReader.ReadInt32();
                activationData.Append("CUSTOMERCODE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize4)));
                activationData.Append("<>");

                var dataSize5 = binaryReader.ReadInt32();
                activationData.Append("CITYCODE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize5)));
                activationData.Append("<>");
            }

            if (itemVersion >= 152)
            {
                var dataSize6 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize6)));
                activationData.Append("<>");
            }

            var dataSize7 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize7)));
            activationData.Append("<>");

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8)));

            activationData.Append("<>");

            var dataSize9 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize9)));
            activationData.Append("<>");

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10)));

            activationData.Append("<>");

            var dataSize11 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize11)));
            activationData.Append("<>");

            var dataSize12 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize12)));
            activationData.Append("<>");

            var dataSize13 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize13)));
            activationData.Append("<>");

            var dataSize14 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize14)));

            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize15 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize15)));

                activationData.Append("<>");

                var dataSize16 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize16)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// Parking layout: customer name and WinKart output flag, reserved field from file version
        /// 152, then the shared tail.
        /// </summary>
        private string GetParkingItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.Parking).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            var dataSize2 = binaryReader.ReadInt32();
            activationData.Append("HASWINKARTOUTPUT=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize2)));

            activationData.Append("<>");

            if (itemVersion >= 152)
            {
                var dataSize3 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize3)));
                activationData.Append("<>");
            }

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4)));
            activationData.Append("<>");

            var dataSize5 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize5)));

            activationData.Append("<>");

            var dataSize6 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize6)));
            activationData.Append("<>");

            var dataSize7 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize7)));

            activationData.Append("<>");

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8)));
            activationData.Append("<>");

            var dataSize9 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize9)));
            activationData.Append("<>");

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10)));
            activationData.Append("<>");

            var dataSize11 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize11)));

            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize12 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize12)));

                activationData.Append("<>");

                var dataSize13 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize13)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// TransportManagement layout: customer name, reserved field from file version 152, then
        /// the shared tail and the trailing pair.
        /// </summary>
        private string GetTransportManagementItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.TransportManagement).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            if (itemVersion >= 152)
            {
                var dataSize2 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize2)));
                activationData.Append("<>");
            }

            var dataSize3 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize3)));
            activationData.Append("<>");

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4)));

            activationData.Append("<>");

            var dataSize5 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize5)));
            activationData.Append("<>");

            var dataSize6 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize6)));

            activationData.Append("<>");

            var dataSize7 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize7)));
            activationData.Append("<>");

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8)));
            activationData.Append("<>");

            var dataSize9 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize9)));
            activationData.Append("<>");

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10)));

            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize11 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize11)));

                activationData.Append("<>");

                var dataSize12 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize12)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// WinKartNew has the longest layout. After a possible marker section come eight fixed
        /// feature fields, then groups added at file versions 141, 142, 151, 152, 153, 154, 155 and
        /// 156, each read only when the file is at least that version.
        /// </summary>
        private string GetWinKartNewItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.WinKartNew).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);

            // As in GetWintasItems, a leading marker field means the real version follows, and the
            // data is accepted only when isNewVersion was passed.
            if (data != null && data[0] == 88 && data[1] == 89)//check new version -> XY
            {
                if (!_isNewVersion)
                    return string.Empty;

                size = binaryReader.ReadInt32();
                data = binaryReader.ReadBytes(size);
            }
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            var dataSize2 = binaryReader.ReadInt32();
            activationData.Append("NUMBEROFCLERK=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize2)));

            activationData.Append("<>");

            var dataSize3 = binaryReader.ReadInt32();
            activationData.Append("HASCAMERA=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize3)));
            activationData.Append("<>");

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("WORKWITHSQLSERVER=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4)));

            activationData.Append("<>");

            var dataSize5 = binaryReader.ReadInt32();
            activationData.Append("HASMULTIDB=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize5)));
            activationData.Append("<>");

            var dataSize6 = binaryReader.ReadInt32();
            activationData.Append("HASWINKARTPRO=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize6)));

            activationData.Append("<>");

            var dataSize7 = binaryReader.ReadInt32();
            activationData.Append("NUMBEROFPERSON=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize7)));
            activationData.Append("<>");

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("HASCALCSERVICE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8)));
            activationData.Append("<>");

            // Example: a 154 file reads the 141, 142, 151, 152, 153 and 154 groups but skips
            // HASWEBKARTPLUS, NUMBEROFUSERSWEBKARTPLUS and RESERVEDITEMSBYTE.
            if (itemVersion >= 141)
            {
                var dataSize9 = binaryReader.ReadInt32();
                activationData.Append("SUPPORTENDTIMEFORCALCSERVICE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize9)));
                activationData.Append("<>");
            }

            if (itemVersion >= 142)
            {
                var dataSize10 = binaryReader.ReadInt32();
                activationData.Append("HASFACECLOCK=" +
                    Encoding.BigEndianUnicode.GetString(
                                           binaryReader.ReadBytes(dataSize10)));

                activationData.Append("<>");
            }

            if (itemVersion >= 151)
            {
                var dataSize11 = binaryReader.ReadInt32();
                activationData.Append("REPGENTYPE=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize11)));

                activationData.Append("<>");
            }

            if (itemVersion >= 152)
            {
                var date = binaryReader.ReadInt32();
                activationData.Append("HASNEWSHIFTKAR=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(date)));

                activationData.Append("<>");
            }

            // YEARLYUSAGEPERMISSION is read by GetLicenseYearlyUsagePermission in GetLicenseData.
            // Files below 153 lack it, so yearly usage stays off for them.
            if (itemVersion >= 153)
            {
                var size12 = binaryReader.ReadInt32();
                activationData.Append("PACKAGENAME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(size12)));

                activationData.Append("<>");

                var size13 = binaryReader.ReadInt32();
                activationData.Append("NUMOFPERSON=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(size13)));

                activationData.Append("<>");

                var dataSize16 = binaryReader.ReadInt32();
                activationData.Append("YEARLYUSAGEPERMISSION=" +
                    Encoding.BigEndianUnicode.GetString(
                                           binaryReader.ReadBytes(dataSize16)));
                activationData.Append("<>");
            }

            if (itemVersion >= 154)
            {
                var dataSize18 = binaryReader.ReadInt32();
                activationData.Append("PERSONELNUMLIMITATIONSYSTEM=" +
                    Encoding.BigEndianUnicode.GetString(
                                           binaryReader.ReadBytes(dataSize18)));
                activationData.Append("<>");
            }

            if (itemVersion >= 155)
            {
                var dataSize19 = binaryReader.ReadInt32();
                activationData.Append("HASWEBKARTPLUS=" +
                    Encoding.BigEndianUnicode.GetString(
                                           binaryReader.ReadBytes(dataSize19)));
                activationData.Append("<>");

                var dataSize20 = binaryReader.ReadInt32();
                activationData.Append("NUMBEROFUSERSWEBKARTPLUS=" +
                    Encoding.BigEndianUnicode.GetString(
                                           binaryReader.ReadBytes(dataSize20)));
                activationData.Append("<>");
            }

            // Here RESERVEDITEMSBYTE starts at file version 156, not 152 as in most other layouts.
            if (itemVersion >= 156)
            {
                var dataSize26 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize26)));
                activationData.Append("<>");
            }

            var dataSize3_1 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize3_1)));
            activationData.Append("<>");

            var dataSize4_1 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4_1)));

            activationData.Append("<>");

            var dataSize5_1 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize5_1)));
            activationData.Append("<>");

            var dataSize6_1 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize6_1)));

            activationData.Append("<>");

            var dataSize7_1 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize7_1)));
            activationData.Append("<>");

            var dataSize8_1 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8_1)));
            activationData.Append("<>");

            var dataSize9_1 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize9_1)));
            activationData.Append("<>");

            var dataSize10_1 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10_1)));

            // The gate uses the installed WinKartNew version, the base type that a WinKartNew calc
            // service is mapped to.
            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize11_1 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize11_1)));

                activationData.Append("<>");

                var dataSize12_1 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize12_1)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// PRIVALIN employee layout: customer name, clerk, person and service-instance counts, an
        /// optional reserved field, then the shared tail.
        /// </summary>
        private string GetPRIVALINEmployeeItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.PRIVALINEmployee).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            var dataSize2 = binaryReader.ReadInt32();
            activationData.Append("NUMBEROFCLERK=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize2)));

            activationData.Append("<>");

            var dataSize3 = binaryReader.ReadInt32();
            activationData.Append("NUMBEROFPERSON=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize3)));
            activationData.Append("<>");

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("NUMBEROFSERVICEINSTANCE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4)));

            activationData.Append("<>");

            // The reserved field is read when the file is at version 152 or later, or at least as
            // new as the installed product, so a newer file always has it whatever its version
            // number.
            if (itemVersion >= 152 || itemVersion >= currentValue)
            {
                var dataSize9 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize9)));
                activationData.Append("<>");
            }

            var dataSize7 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize7)));
            activationData.Append("<>");

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8)));

            activationData.Append("<>");

            var dataSize9_1 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize9_1)));
            activationData.Append("<>");

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10)));

            activationData.Append("<>");

            var dataSize11 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize11)));
            activationData.Append("<>");

            var dataSize12 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize12)));
            activationData.Append("<>");

            var dataSize13 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize13)));
            activationData.Append("<>");

            var dataSize14 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize14)));

            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize15 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize15)));

                activationData.Append("<>");

                var dataSize16 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize16)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// PRIVALIN time-attendance layout. PACKAGENAME and YEARLYUSAGEPERMISSION are present in
        /// every accepted file here, and RESERVEDITEMSBYTE holds the '^'-separated values read by
        /// the GetLicenseTA* methods.
        /// </summary>
        private string GetPRIVALINTimeAttendanceItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.PRIVALINTimeAttendance).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            var dataSize2 = binaryReader.ReadInt32();
            activationData.Append("NUMBEROFCLERK=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize2)));

            activationData.Append("<>");

            var dataSize3 = binaryReader.ReadInt32();
            activationData.Append("HASSHIFTKAR=" +
                Encoding.BigEndianUnicode.GetString(
                                       binaryReader.ReadBytes(dataSize3)));

            activationData.Append("<>");

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("NUMBEROFSERVICEINSTANCE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4)));

            activationData.Append("<>");

            var dataSize5 = binaryReader.ReadInt32();
            activationData.Append("PACKAGENAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize5)));

            activationData.Append("<>");

            var dataSize6 = binaryReader.ReadInt32();
            activationData.Append("YEARLYUSAGEPERMISSION=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize6)));
            activationData.Append("<>");

            // Same either-or gate as the employee layout; missing this field means
            // GetLicenseTAHasMobileVersion and the other reserved-item readers fall back to their
            // defaults.
            if (itemVersion >= 152 || itemVersion >= currentValue)
            {
                var dataSize7 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize7)));
                activationData.Append("<>");
            }

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8)));
            activationData.Append("<>");

            var dataSize9 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize9)));

            activationData.Append("<>");

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10)));
            activationData.Append("<>");

            var dataSize11 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize11)));

            activationData.Append("<>");

            var dataSize12 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize12)));
            activationData.Append("<>");

            var dataSize13 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize13)));
            activationData.Append("<>");

            var dataSize14 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize14)));
            activationData.Append("<>");

            var dataSize15 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize15)));

            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize16 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize16)));

                activationData.Append("<>");

                var dataSize17 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize17)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// WebKart layout: four feature fields, then REPGENTYPE from version 151, REPGENTYPEORDERED
        /// from 152 and RESERVEDITEMSBYTE from 153, each gated on its own.
        /// </summary>
        private string GetWebKartItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.WebKart).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            var dataSize2 = binaryReader.ReadInt32();
            activationData.Append("HASMORKHASI_MAMOORIAT=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize2)));

            activationData.Append("<>");

            var dataSize3 = binaryReader.ReadInt32();
            activationData.Append("HASACTIVEDIRECTORYLOGIN=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize3)));
            activationData.Append("<>");

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("NUMBEROFCLERK=" +
                Encoding.BigEndianUnicode.GetString(
                                       binaryReader.ReadBytes(dataSize4)));

            activationData.Append("<>");

            if (itemVersion >= 151)
            {
                var dataSize5 = binaryReader.ReadInt32();
                activationData.Append("REPGENTYPE=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize5)));

                activationData.Append("<>");
            }

            if (itemVersion >= 152)
            {
                var dataSize6 = binaryReader.ReadInt32();
                activationData.Append("REPGENTYPEORDERED=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize6)));

                activationData.Append("<>");
            }

            if (itemVersion >= 153)
            {
                var dataSize7 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize7)));

                activationData.Append("<>");
            }

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize8)));
            activationData.Append("<>");

            var dataSize9 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize9)));
            activationData.Append("<>");

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize10)));
            activationData.Append("<>");

            var dataSize11 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize11)));
            activationData.Append("<>");

            var dataSize12 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize12)));
            activationData.Append("<>");

            var dataSize13 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize13)));
            activationData.Append("<>");

            var dataSize14 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize14)));
            activationData.Append("<>");

            var dataSize15 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize15)));

            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize16 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize16)));

                activationData.Append("<>");
                var dataSize17 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" + Encoding.BigEndianUnicode.GetString(binaryReader.ReadBytes(dataSize17)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// FaceManagement layout: customer name and clock count, reserved field from file version
        /// 152, then the shared tail.
        /// </summary>
        private string GetFaceManagementItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.FaceManagement).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            var dataSize2 = binaryReader.ReadInt32();
            activationData.Append("NUMBEROFCLOCK=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize2)));

            activationData.Append("<>");

            if (itemVersion >= 152)
            {
                var dataSize3 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize3)));
                activationData.Append("<>");
            }

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4)));
            activationData.Append("<>");

            var dataSize5 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize5)));

            activationData.Append("<>");

            var dataSize6 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize6)));
            activationData.Append("<>");

            var dataSize7 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize7)));

            activationData.Append("<>");

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8)));
            activationData.Append("<>");

            var dataSize9 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize9)));
            activationData.Append("<>");

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10)));
            activationData.Append("<>");

            var dataSize11 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize11)));

            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize12 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize12)));

                activationData.Append("<>");

                var dataSize13 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize13)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// Restaurant layout: a possible marker section, six feature fields, then HASACCOUNTING
        /// from 142, AUTOSAVEFOODORDESER from 152 and RESERVEDITEMSBYTE from 153.
        /// </summary>
        private string GetRestaurantItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.Restaurant).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);

            // Uses the same marker rule as WinKartNew and Wintas: a marked file is accepted only
            // when GetLicenseData was called with isNewVersion.
            if (data != null && data[0] == 88 && data[1] == 89)//check new version -> XY
            {
                if (!_isNewVersion)
                    return string.Empty;

                size = binaryReader.ReadInt32();
                data = binaryReader.ReadBytes(size);
            }
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            var dataSize2 = binaryReader.ReadInt32();
            activationData.Append("NAMESENTTOCLOCK=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize2)));

            activationData.Append("<>");

            var dataSize3 = binaryReader.ReadInt32();
            activationData.Append("ADDRESTURANTPERSON=" +
                Encoding.BigEndianUnicode.GetString(
                                       binaryReader.ReadBytes(dataSize3)));

            activationData.Append("<>");

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("WORKWITHWINKART=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4)));

            activationData.Append("<>");

            var dataSize5 = binaryReader.ReadInt32();
            activationData.Append("HASRESERVE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize5)));

            activationData.Append("<>");

            var dataSize6 = binaryReader.ReadInt32();
            activationData.Append("HASKIOSK=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize6)));

            activationData.Append("<>");

            if (itemVersion >= 142)
            {
                var dataSize7 = binaryReader.ReadInt32();
                activationData.Append("HASACCOUNTING=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize7)));
                activationData.Append("<>");
            }

            if (itemVersion >= 152)
            {
                var dataSize7_1 = binaryReader.ReadInt32();
                activationData.Append("AUTOSAVEFOODORDESER=" +
                    Encoding.BigEndianUnicode.GetString(
                                              binaryReader.ReadBytes(dataSize7_1)));
                activationData.Append("<>");
            }


            if (itemVersion >= 153)
            {
                var dataSize8 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize8)));
                activationData.Append("<>");
            }

            var dataSize9 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize9)));
            activationData.Append("<>");

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10)));

            activationData.Append("<>");

            var dataSize11 = binaryReader.ReadInt32();
            var type = Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize11));
            // The stored application type is read to keep the stream aligned, but the string
            // always reports Restaurant's numeric value, whatever the file holds.
            if (string.Compare(type, Convert.ToString((int)ApplicationType.Restaurant)) != 0)
            {
                type = Convert.ToString((int)ApplicationType.Restaurant);
            }
            activationData.Append("APPLICATIONTYPE=" + type);
            activationData.Append("<>");

            var dataSize12 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize12)));

            activationData.Append("<>");

            var dataSize13 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize13)));
            activationData.Append("<>");

            var dataSize14 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize14)));
            activationData.Append("<>");

            var dataSize15 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize15)));
            activationData.Append("<>");

            var dataSize16 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize16)));

            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize17 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize17)));

                activationData.Append("<>");

                var dataSize18 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize18)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// AccessControl layout: customer name and clock count, reserved field from file version
        /// 152, then the shared tail.
        /// </summary>
        private string GetAccessControlItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.AccessControl).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            var dataSize2 = binaryReader.ReadInt32();
            activationData.Append("NUMBEROFCLOCK=" +
                Encoding.BigEndianUnicode.GetString(
                                       binaryReader.ReadBytes(dataSize2)));

            activationData.Append("<>");

            if (itemVersion >= 152)
            {
                var dataSize3 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize3)));
                activationData.Append("<>");
            }

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4)));
            activationData.Append("<>");

            var dataSize5 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                Encoding.BigEndianUnicode.GetString(
                                       binaryReader.ReadBytes(dataSize5)));

            activationData.Append("<>");

            var dataSize6 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize6)));

            activationData.Append("<>");

            var dataSize7 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize7)));

            activationData.Append("<>");

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8)));
            activationData.Append("<>");

            var dataSize9 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize9)));
            activationData.Append("<>");

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10)));
            activationData.Append("<>");

            var dataSize11 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize11)));

            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize12 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize12)));

                activationData.Append("<>");

                var dataSize13 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize13)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// WinPay layout: customer name, reserved field from file version 152, then the shared tail
        /// and the trailing pair gated on the installed WinPay version.
        /// </summary>
        private string GetWinPayItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.WinPay).Replace(".", string.Empty));
            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            if (itemVersion >= 152)
            {
                var dataSize3 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize3)));
                activationData.Append("<>");
            }

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4)));
            activationData.Append("<>");

            var dataSize5 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize5)));

            activationData.Append("<>");

            var dataSize6 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize6)));
            activationData.Append("<>");

            var dataSize7 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize7)));

            activationData.Append("<>");

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8)));
            activationData.Append("<>");

            var dataSize9 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize9)));
            activationData.Append("<>");

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10)));
            activationData.Append("<>");

            var dataSize11 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize11)));

            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize12 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize12)));

                activationData.Append("<>");

                var dataSize13 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize13)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// STP layout, the same field order as WinPay: customer name, reserved field from 152,
        /// shared tail, trailing pair.
        /// </summary>
        private string GetStpItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.STP).Replace(".", string.Empty));
            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            if (itemVersion >= 152)
            {
                var dataSize3 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize3)));
                activationData.Append("<>");
            }

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4)));
            activationData.Append("<>");

            var dataSize5 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize5)));

            activationData.Append("<>");

            var dataSize6 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize6)));
            activationData.Append("<>");

            var dataSize7 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize7)));

            activationData.Append("<>");

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8)));
            activationData.Append("<>");

            var dataSize9 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize9)));
            activationData.Append("<>");

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10)));
            activationData.Append("<>");

            var dataSize11 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize11)));

            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize12 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize12)));

                activationData.Append("<>");

                var dataSize13 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize13)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// Club layout: eight feature fields from SONANAME to WORKWITHGAURD, reserved field from
        /// file version 152, then the shared tail.
        /// </summary>
        private string GetClubItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.Club).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("SONANAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            var dataSize2 = binaryReader.ReadInt32();
            activationData.Append("SONACODE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize2)));

            activationData.Append("<>");

            var dataSize3 = binaryReader.ReadInt32();
            activationData.Append("HASBUFFET=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize3)));
            activationData.Append("<>");

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("HASSMS=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4)));

            activationData.Append("<>");

            var dataSize5 = binaryReader.ReadInt32();
            activationData.Append("HASKIOSK=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize5)));

            activationData.Append("<>");

            var dataSize6 = binaryReader.ReadInt32();
            activationData.Append("HASSITE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize6)));

            activationData.Append("<>");

            var dataSize7 = binaryReader.ReadInt32();
            activationData.Append("EXPORTFISH=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize7)));

            activationData.Append("<>");

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("WORKWITHGAURD=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8)));

            activationData.Append("<>");

            if (itemVersion >= 152)
            {
                var dataSize9 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize9)));

                activationData.Append("<>");
            }

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10)));
            activationData.Append("<>");

            var dataSize11 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize11)));

            activationData.Append("<>");

            var dataSize12 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize12)));
            activationData.Append("<>");

            var dataSize13 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize13)));

            activationData.Append("<>");

            var dataSize14 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize14)));
            activationData.Append("<>");

            var dataSize15 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize15)));
            activationData.Append("<>");

            var dataSize16 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize16)));
            activationData.Append("<>");

            var dataSize17 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize17)));

            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize18 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize18)));

                activationData.Append("<>");

                var dataSize19 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize19)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// Mifare layout: customer name, two key values, card type and two user-defined-key flags,
        /// reserved field from file version 152, then the shared tail.
        /// </summary>
        private string GetMifereItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.Mifare).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            var dataSize2 = binaryReader.ReadInt32();
            activationData.Append("KEYA=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize2)));

            activationData.Append("<>");

            var dataSize3 = binaryReader.ReadInt32();
            activationData.Append("KEYB=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize3)));
            activationData.Append("<>");

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("CARDTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4)));

            activationData.Append("<>");

            var dataSize5 = binaryReader.ReadInt32();
            activationData.Append("ISUSERDEFINEDKEYA=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize5)));

            activationData.Append("<>");

            var dataSize6 = binaryReader.ReadInt32();
            activationData.Append("ISUSERDEFINEDKEYB=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize6)));

            activationData.Append("<>");

            if (itemVersion >= 152)
            {
                var dataSize7 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize7)));
                activationData.Append("<>");
            }

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8)));
            activationData.Append("<>");

            var dataSize9 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize9)));

            activationData.Append("<>");

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10)));

            activationData.Append("<>");

            var dataSize11 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize11)));
            activationData.Append("<>");

            var dataSize12 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize12)));
            activationData.Append("<>");

            var dataSize13 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize13)));
            activationData.Append("<>");

            var dataSize14 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize14)));
            activationData.Append("<>");

            var dataSize15 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize15)));

            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize16 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize16)));

                activationData.Append("<>");

                var dataSize17 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize17)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// ParkometerService layout: customer name, device count, server IP and device serial
        /// range, reserved field from 152, then the shared tail.
        /// </summary>
        private string GetParkometerServiceItems(BinaryReader binaryReader)
        {
            var activationData = new StringBuilder();

            // currentValue here is taken from ApplicationType.WinService's installed version, and
            // it decides whether ISAMANI and VALIDACTIVETIME are read.
            int currentValue = Convert.ToInt32(new SoftwareVersionIndependent().GetAppVersion(ApplicationType.WinService).Replace(".", string.Empty));

            var size = binaryReader.ReadInt32();
            var data = binaryReader.ReadBytes(size);
            int.TryParse(Encoding.BigEndianUnicode.GetString(data).Replace(".", string.Empty), out int itemVersion);

            if (itemVersion < MinFileVersion)
                return string.Empty;

            var dataSize = binaryReader.ReadInt32();
            activationData.Append("CUSTOMERNAME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize)));
            activationData.Append("<>");

            var dataSize2 = binaryReader.ReadInt32();
            activationData.Append("NUMBEROFDEVICE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize2)));

            activationData.Append("<>");

            var dataSize3 = binaryReader.ReadInt32();
            activationData.Append("SERVERIP=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize3)));
            activationData.Append("<>");

            var dataSize4 = binaryReader.ReadInt32();
            activationData.Append("DEVICESERIALRANGE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize4)));

            activationData.Append("<>");

            if (itemVersion >= 152)
            {
                var dataSize5 = binaryReader.ReadInt32();
                activationData.Append("RESERVEDITEMSBYTE=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize5)));
                activationData.Append("<>");
            }

            var dataSize6 = binaryReader.ReadInt32();
            activationData.Append("VERSIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize6)));
            activationData.Append("<>");

            var dataSize7 = binaryReader.ReadInt32();
            activationData.Append("FILESERIAL=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize7)));

            activationData.Append("<>");

            var dataSize8 = binaryReader.ReadInt32();
            activationData.Append("APPLICATIONTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize8)));
            activationData.Append("<>");

            var dataSize9 = binaryReader.ReadInt32();
            activationData.Append("COMPUTERID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize9)));

            activationData.Append("<>");

            var dataSize10 = binaryReader.ReadInt32();
            activationData.Append("PRODUCTID=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize10)));
            activationData.Append("<>");

            var dataSize11 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTBEGINTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize11)));
            activationData.Append("<>");

            var dataSize12 = binaryReader.ReadInt32();
            activationData.Append("SUPPORTENDTIME=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize12)));
            activationData.Append("<>");

            var dataSize13 = binaryReader.ReadInt32();
            activationData.Append("LOCKTYPE=" +
                Encoding.BigEndianUnicode.GetString(
                                      binaryReader.ReadBytes(dataSize13)));

            if (itemVersion >= currentValue)
            {
                activationData.Append("<>");
                var dataSize14 = binaryReader.ReadInt32();
                activationData.Append("ISAMANI=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize14)));

                activationData.Append("<>");

                var dataSize15 = binaryReader.ReadInt32();
                activationData.Append("VALIDACTIVETIME=" +
                    Encoding.BigEndianUnicode.GetString(
                                          binaryReader.ReadBytes(dataSize15)));
            }

            return activationData.ToString();
        }

        /// <summary>
        /// Makes sure a folder path ends in one backslash: "abc" becomes "abc\", "abc\" is
        /// unchanged, and a blank or whitespace-only path becomes an empty string.
        /// </summary>
        private string ExistSlash(string instance)
        {
            if (instance.Trim().Equals(string.Empty))
                return string.Empty;
            if (instance.Substring(instance.Length - 1, 1).Equals("\\"))
                return instance;
            return instance + "\\";
        }

        /// <summary>
        /// Builds the activation file name for index 0, 1 or 2 with the letters m, h and l. Another
        /// index is used as its own digits, so index 5 for type 4 gives "mfc1104t5.dll".
        /// </summary>
        private string GetActivationFileName(int i)
        {
            Func<int, string> iA = iState =>
            {
                switch (iState)
                {
                    case 0:
                        return "m";

                    case 1:
                        return "h";

                    case 2:
                        return "l";

                    default:
                        return i.ToString();
                }
            };

            return string.Format("{0}{1}{2}{3}.dll", PrefixFileName1, (int)_applicationType, PrefixFileName2, iA(i));
        }

        private string GetVersionFileName()
        {
            return string.Format("{0}{1}.dll", PrefixVersionFileName, (int)_applicationType);
        }

        /// <summary>
        /// Deletes both copies of all three activation files; true only when all three ".dll" files
        /// existed and were deleted.
        /// </summary>
        private bool DeleteActivationData()
        {
            var asyncDeleteFile = DeleteAsyncActivationFile(_lockObject);

            if (!asyncDeleteFile)
                return false;

            return true;
        }

        /// <summary>
        /// Starts six deletes in parallel under the shared lock: the ".dll" and the extensionless
        /// name for each index. Only the ".dll" results count, and failures of the extensionless
        /// deletes are caught and ignored.
        /// </summary>
        private bool DeleteAsyncActivationFile(object lockObject)
        {
            lock (lockObject)
            {
                int i = 0;
                int n = 0;
                var deleteFile1 = new DeleteFileDelegate[3];
                var iAsyncDelete1 = new IAsyncResult[3];
                var deleteFile2 = new DeleteFileDelegate[3];
                var iAsyncDelete2 = new IAsyncResult[3];

                for (int j = 1; j <= 3; j++)
                {
                    var name = GetActivationFileName(i);

                    var name1 = Path.GetFileNameWithoutExtension(name);

                    deleteFile1[i] = DeleteFile;
                    iAsyncDelete1[i] = deleteFile1[i++].BeginInvoke(name, null, null);
                    deleteFile2[n] = DeleteFile;
                    iAsyncDelete2[n] = deleteFile2[n++].BeginInvoke(name1, null, null);
                }

                i = 0;
                // The index order matches GetActivationFileName, so s1 to s3 belong to the m, h
                // and l files.
                var s1 = deleteFile1[i].EndInvoke(iAsyncDelete1[i++]);
                var s2 = deleteFile1[i].EndInvoke(iAsyncDelete1[i++]);
                var s3 = deleteFile1[i].EndInvoke(iAsyncDelete1[i]);

                try
                {
                    n = 0;
                    deleteFile2[n].EndInvoke(iAsyncDelete2[n++]);
                    deleteFile2[n].EndInvoke(iAsyncDelete2[n++]);
                    deleteFile2[n].EndInvoke(iAsyncDelete2[n]);

                }
                catch
                {
                }

                return (s1 && s2 && s3);
            }
        }

        /// <summary>
        /// Opens the file with Create mode and runs func on the stream. On an IOException it waits
        /// for a change event on that exact path and tries again with no time limit. Any other
        /// exception gives false.
        /// </summary>
        private static bool LockFile(string path, Func<FileStream, bool> func)
        {
            bool result;

            var are = new AutoResetEvent(false);

            while (true)
            {
                try
                {
                    using (var fileStream = File.Open(path, FileMode.Create, FileAccess.ReadWrite, FileShare.Write))
                    {
                        result = func(fileStream);
                        break;
                    }
                }
                catch (IOException)
                {
                    // A new watcher is created on each failed attempt, and its handler signals the
                    // shared event only for changes to this path.
                    var fsw = new FileSystemWatcher(Path.GetDirectoryName(path)) { EnableRaisingEvents = true };
                    fsw.Changed += (o, e) =>
                    {
                        if (Path.GetFullPath(e.FullPath) == Path.GetFullPath(path))
                            are.Set();
                    };
                    are.WaitOne();
                }
                catch
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the deactivation text record under the shared lock, so it does not interleave
        /// with activation file writes.
        /// </summary>
        private void CreateDeactiveCodeFile(string fileSerial, string productId, string computerId)
        {
            var filePath = _deactiveCodeFileName;

            lock (_lockObject)
            {
                SaveFile(fileSerial, productId, computerId, filePath);
            }
        }

        /// <summary>
        /// Splits "serial-product-computer" on '-' with empty parts dropped, for example "S1-P2-C3"
        /// gives S1, P2 and C3. Fewer than three parts sets all three outputs to empty strings.
        /// </summary>
        private static void Pars(string licensedataValues, out string fileSerial, out string productId, out string computerId)
        {
            try
            {
                var arrValues = licensedataValues.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                var i = 0;
                fileSerial = arrValues[i++];
                productId = arrValues[i++];
                computerId = arrValues[i];
            }
            catch
            {
                fileSerial = string.Empty;
                productId = string.Empty;
                computerId = string.Empty;
            }
        }

        /// <summary>
        /// Passes the serial to DeactiveCodes.SaveDeactiveCode for this application type, inside
        /// the shared lock.
        /// </summary>
        private void CreateDeactiveCodesList(string fileSerial)
        {
            var deactiveCodes = new DeactiveCodes(_applicationType, _logProvider);

            lock (_lockObject)
            {
                deactiveCodes.SaveDeactiveCode(fileSerial);
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Returns the static value from the last GetLicenseData call: 365 minus days since setup
        /// for yearly WinKartNew or PRIVALIN time-attendance licenses, 0 for other active licenses,
        /// and -1 before any call.
        /// </summary>
        public int GetPackageDaysRemain()
        {
            return nPackageDaysRemain;
        }

        /// <summary>
        /// Set only by the WinKartNew / PRIVALIN time-attendance branch of GetLicenseData;
        /// otherwise it keeps its last value, initially false.
        /// </summary>
        public bool HasTAMobileVersion()
        {
            return bHasTAMobileVersion;
        }


        public int GetTimeAttendanceMobileVersionRemainDays()
        {
            return nTAMobileVersionRemain;
        }

        /// <summary>
        /// Overwrites the static remaining-days value for every instance until the next
        /// GetLicenseData call replaces it.
        /// </summary>
        public void SetTimeAttendanceMobileVersionRemainDays(int TAMobileVersionRemain)
        {
            nTAMobileVersionRemain = TAMobileVersionRemain;
        }

        public VersionType GetLicenseVersionType()
        {
            return nVersionType;
        }

        public LockType GetLicenseLockType()
        {
            return nLockType;
        }

        public bool GetLicenseYearlyUsagePermission()
        {
            return bIsYearlyUsagePermission;
        }

        /// <summary>
        /// 365 minus the days since the stored setup time, rounded to the nearest whole number and
        /// floored at 0. Example: 100.4 days since setup gives 100 and a result of 265; 400 days
        /// gives 0.
        /// </summary>
        public int GetActiveDateBySetupTime(List<string> listLicenseData)
        {
            string[] vals = listLicenseData[0].Split(new[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);
            int days = 365 - Convert.ToInt32((DateTime.Now - Convert.ToDateTime(_setupTime)).TotalDays);

            if (days <= 0)
                return 0;
            return days;
        }
        /// <summary>
        /// Reads the '^'-separated RESERVEDITEMSBYTE value: index 2 is the mobile flag and index 3
        /// the granted days. Days are reduced by the days since setup and floored at 0, and 0 also
        /// clears the flag. Example: 30 granted days and setup 12 days ago give 18.
        /// </summary>
        public bool GetLicenseTAHasMobileVersion(List<string> listLicenseData, out int nDaysRemain)
        {
            bool bHasMobileVersion = false;
            nDaysRemain = 0;
            int setUpTimePassedDays = 0;
            string lstrLicenseDataItem = GetLicenseDataItem(listLicenseData, "RESERVEDITEMSBYTE");
            try
            {
                string[] vals = lstrLicenseDataItem.Split('^');
                // Missing parts make the index throw inside the inner try blocks, which leaves the
                // defaults of false and 0.
                if (vals.Length > 0)
                {
                    try
                    {
                        bHasMobileVersion = Convert.ToBoolean(vals[2]);
                    }
                    catch { }

                    try
                    {
                        nDaysRemain = Convert.ToInt32(vals[3]);
                        setUpTimePassedDays = Convert.ToInt32((DateTime.Now - Convert.ToDateTime(_setupTime)).TotalDays);
                        // A setup time in the future (rounding to -1 or below) turns the mobile
                        // version off.
                        if (setUpTimePassedDays <= -1)
                        {
                            nDaysRemain = 0;
                            bHasMobileVersion = false;
                        }
                        else
                        {
                            // 999 is treated as a special count: the flag is kept as read and the
                            // reported days are 0 instead of a countdown.
                            if (nDaysRemain != 999)
                            {
                                nDaysRemain = (nDaysRemain - setUpTimePassedDays) > 0 ? (nDaysRemain - setUpTimePassedDays) : 0;
                                if (nDaysRemain == 0)
                                    bHasMobileVersion = false;
                            }
                            else
                                nDaysRemain = 0;
                        }
                    }
                    catch { }
                }
            }
            catch { }

            return bHasMobileVersion;
        }
        /// <summary>
        /// Index 4 of the '^'-separated reserved value; fewer than five parts, or text that is not
        /// a boolean, gives false.
        /// </summary>
        public bool GetLicenseTAHasManagersDashboardDecSystem(List<string> listLicenseData)
        {
            bool bHasManagersDashboardDecSystem = false;

            string lstrLicenseDataItem = GetLicenseDataItem(listLicenseData, "RESERVEDITEMSBYTE");
            try
            {
                string[] vals = lstrLicenseDataItem.Split('^');
                if (vals.Length >= 5)
                {
                    try
                    {
                        bHasManagersDashboardDecSystem = Convert.ToBoolean(vals[4]);
                    }
                    catch { }
                }
            }
            catch { }

            return bHasManagersDashboardDecSystem;
        }

        /// <summary>
        /// Index 5 of the reserved value, read only when at least six parts exist; it is parsed
        /// with Convert.ToBoolean, so "True" or "false" in any case is accepted.
        /// </summary>
        public bool GetLicenseTAHasThirsPartyWebservice(List<string> listLicenseData)
        {
            bool bHasThirdPartyWebService = false;

            string lstrLicenseDataItem = GetLicenseDataItem(listLicenseData, "RESERVEDITEMSBYTE");
            try
            {
                string[] vals = lstrLicenseDataItem.Split('^');
                if (vals.Length >= 6)
                {
                    try
                    {
                        bHasThirdPartyWebService = Convert.ToBoolean(vals[5]);
                    }
                    catch { }
                }
            }
            catch { }

            return bHasThirdPartyWebService;
        }

        /// <summary>
        /// Index 6 of the reserved value, with the same guard and fallback as the other
        /// reserved-item readers.
        /// </summary>
        public bool GetLicenseTAHasLogging(List<string> listLicenseData)
        {
            bool bHasLogging = false;

            string lstrLicenseDataItem = GetLicenseDataItem(listLicenseData, "RESERVEDITEMSBYTE");
            try
            {
                string[] vals = lstrLicenseDataItem.Split('^');
                if (vals.Length >= 7)
                {
                    try
                    {
                        bHasLogging = Convert.ToBoolean(vals[6]);
                    }
                    catch { }
                }
            }
            catch { }

            return bHasLogging;
        }

        /// <summary>
        /// Index 7 parsed as an integer; a missing part or non-numeric text gives 0.
        /// </summary>
        public int GetLicenseTAMobileUsers(List<string> listLicenseData)
        {
            int nMobileUsers = 0;

            string lstrLicenseDataItem = GetLicenseDataItem(listLicenseData, "RESERVEDITEMSBYTE");
            try
            {
                string[] vals = lstrLicenseDataItem.Split('^');
                if (vals.Length >= 8)
                {
                    try
                    {
                        nMobileUsers = Convert.ToInt32(vals[7]);
                    }
                    catch { }
                }
            }
            catch { }

            return nMobileUsers;
        }

        /// <summary>
        /// Index 8 parsed as a boolean; fewer than nine parts gives false.
        /// </summary>
        public bool GetLicenseUseTABasicWorkday(List<string> listLicenseData)
        {
            bool bUseTABasicWorkday = false;

            string lstrLicenseDataItem = GetLicenseDataItem(listLicenseData, "RESERVEDITEMSBYTE");
            try
            {
                string[] vals = lstrLicenseDataItem.Split('^');
                if (vals.Length >= 9)
                {
                    try
                    {
                        bUseTABasicWorkday = Convert.ToBoolean(vals[8]);
                    }
                    catch { }
                }
            }
            catch { }

            return bUseTABasicWorkday;
        }

        /// <summary>
        /// Returns the license entries for the caller, or null for an unknown version type or an
        /// expired license without a readable computer id. It may rewrite the registry value, and
        /// may deactivate a yearly license whose clock check fails.
        /// </summary>
        public IList<string> GetLicenseData(bool isNewVersion = false)
        {
            _isNewVersion = isNewVersion;
            var result = new List<string>();
            // After this the list's first entry is the joined version string, and the package-days
            // calculation on the next line reads its SETUPTIME, the second part.
            var versionType = GetVersionType(ref result);

            nPackageDaysRemain = GetActiveDate(result);
            // Keeps a copy of the version entries, because the Active branch replaces the list
            // with activation data but still needs the setup time.
            var resultTemp = result.GetRange(0, result.Count);
            // For a trial, the registry times are checked. A failed check is written back as
            // Expirydate, and the version is read again, so the switch below sees the stored
            // state.
            if (versionType == VersionType.ValidTrial)
            {
                SetTrialLicenseParameter(result.FirstOrDefault());
                if (!CheckTrialLicense())
                {
                    versionType = VersionType.Expirydate;
                    UpdateVersionType(DateTime.Now, versionType);
                    result.Clear();
                    versionType = GetVersionType(ref result);
                }
            }
            // A deactivated license carries no version details; the switch returns a fixed
            // deactivation entry instead.
            if (versionType == VersionType.Deactive)
                result.Clear();
            switch (versionType)
            {
                // Each accepted trial run increases the work count and moves the last work time
                // forward.
                case VersionType.ValidTrial:
                    UpdateVersionType(DateTime.Now, versionType);
                    return result;

                case VersionType.Expirydate:
                    // An expired license returns its version string followed by a
                    // "COMPUTERID=...<>" entry.
                    if (GetComputerId(ref result))
                        return result;
                    _logProvider.Log("ComputerId was not recognized\r\n", LogLevel.ErrorLog);
                    return null;

                case VersionType.Active:
                    // The version string is replaced by the decoded activation string. If decoding
                    // fails the list stays empty, the type lookup below gives UnKnown, and an
                    // empty list is returned.
                    result.Clear();
                    GetActivationData(ref result);
                    try
                    {
                        if (resultTemp != null && resultTemp.Capacity > 0)
                        {
                            // Restores setup and trial times from the saved version entries,
                            // because the mobile-version and package-day checks below use the
                            // setup time.
                            SetTrialLicenseParameter(resultTemp.FirstOrDefault());
                        }
                    }
                    catch { }

                    var curLicenseApplicationType = GetLicenseApplicationType(result);
                    // Only these license types set the static lock type, yearly usage and
                    // mobile-version values and get the two extra entries appended.
                    if (curLicenseApplicationType == ApplicationType.WinKartNew || curLicenseApplicationType == ApplicationType.PRIVALINTimeAttendance || curLicenseApplicationType == ApplicationType.PRIVALINWebTimeAttendance)
                    {
                        nVersionType = versionType;
                        nLockType = GetLicenseLockType(result);
                        bIsYearlyUsagePermission = GetLicenseYearlyUsagePermission(result);

                        bHasTAMobileVersion = GetLicenseTAHasMobileVersion(result, out nTAMobileVersionRemain);

                        // Appends to the activation string: yearly usage with 120 package days
                        // gives "<>PACKAGEDAYSREMAIN=120", and without yearly usage the value is
                        // -1.
                        result[0] += string.Format("{0}={1}", "<>PACKAGEDAYSREMAIN",
                                                   bIsYearlyUsagePermission ? nPackageDaysRemain.ToString() : "-1");

                        result[0] += string.Format("{0}={1}", "<>TAMOBILEVERSIONREMAIN",
                                                   bHasTAMobileVersion ? nTAMobileVersionRemain.ToString() : "0");

                        // For a yearly license the trial times are checked with the finish time
                        // ignored. A clock that moved backwards marks the license Deactive in the
                        // registry and deletes its activation files, using FILESERIAL, PRODUCTID
                        // and COMPUTERID as the deactivation data.
                        if (bIsYearlyUsagePermission)
                        {
                            SetTrialLicenseParameter(resultTemp.FirstOrDefault());
                            if (!CheckTrialLicense(true))
                            {
                                versionType = VersionType.Deactive;
                                UpdateVersionType(DateTime.Now, versionType);
                                resultTemp.Clear();
                                var value = string.Format("{0}-{1}-{2}", GetLicenseDataItem(result, "FILESERIAL"),
                                                          GetLicenseDataItem(result, "PRODUCTID"),
                                                          GetLicenseDataItem(result, "COMPUTERID"));

                                DeactiveLicense(value);
                            }

                            // Runs whether or not the check failed, writing Active or Deactive
                            // with a fresh last work time. The activation string built above is
                            // still returned.
                            UpdateVersionType(DateTime.Now, versionType);
                        }
                    }
                    else
                        nPackageDaysRemain = 0;

                    return result;

                // Returns the single entry "LOCKTYPE=n<>VERSIONTYPE=n", with n the numeric value
                // of VersionType.Deactive for both.
                case VersionType.Deactive:
                    result.Add(string.Format("{0}={1}<>{2}={3}", "LOCKTYPE", (int)VersionType.Deactive,
                                             "VERSIONTYPE", (int)VersionType.Deactive));

                    return result;

                // UnKnown also results when the version file or registry value could not be read
                // or joined, because GetVersionType returns UnKnown in that case.
                case VersionType.UnKnown:
                    _logProvider.Log("License version type is unKnown \r\n", LogLevel.ErrorLog);
                    return null;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Writes the three activation files first and only then marks the license Active in the
        /// registry, so a failed write leaves the stored version unchanged.
        /// </summary>
        public bool SaveActivationData(string activationData)
        {
            if (!CreateActivationFile(activationData))
                return false;
            if (!UpdateVersionType(DateTime.Now, VersionType.Active))
                return false;

            return true;
        }

        /// <summary>
        /// Expects "serial-product-computer". The code list, the text record, the log entry and the
        /// Deactive registry state are written only after all three ".dll" activation files were
        /// deleted; otherwise the result is false and nothing else changes.
        /// </summary>
        public bool DeactiveLicense(string licensedataValues)
        {
            string fileSerial, productId, computerId;
            Pars(licensedataValues, out fileSerial, out productId, out computerId);
            if (DeleteActivationData())
            {
                CreateDeactiveCodesList(fileSerial);
                CreateDeactiveCodeFile(fileSerial, productId, computerId);
                             
                _logProvider.Log(string.Format("License was deactived with this data \r\n DeactiveCode : {0}  ProductId : {1}  ComputerId : {2}", fileSerial, productId, computerId), LogLevel.ErrorLog);
                return UpdateVersionType(DateTime.Now, VersionType.Deactive);
            }
            return false;
        }

        /// <summary>
        /// Writes the given version type with the current time as last work time and increases the
        /// work count.
        /// </summary>
        public bool ChangeLicenseState(VersionType versionType)
        {
            return UpdateVersionType(DateTime.Now, versionType);
        }

        /// <summary>
        /// Reads the active-time file, creating it with validActiveTime days on first use. A failed
        /// time check deactivates the license with the given serial, product and computer id and
        /// returns false; otherwise the file's last work time is refreshed.
        /// </summary>
        public bool CheckValidActiveTime(int validActiveTime, string fileSerial, string productId, string computerId)
        {
            string sysFile = string.Format("{0}{1}.dll", PrefixActiveValidTime, (int)_applicationType);
            var str = ReadValidActiveTimeFile(sysFile, validActiveTime);
            SetActiveLicenseParameter(str);
            if (!CheckValidLicense())
            {
                var licenseDataItem = string.Format("{0}-{1}-{2}", fileSerial, productId, computerId);
                DeactiveLicense(licenseDataItem);
                return false;
            }

            return UpdateActiveMode(DateTime.Now);
        }

        /// <summary>
        /// Only clears the static copy; the setup time inside the registry value is not touched.
        /// </summary>
        public static bool ClearSetupTime()
        {
            try
            {
                _mySetupTime = null;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns -1 when no setup time is held, 0 for text shorter than eight characters or text
        /// that does not parse, and otherwise the date as a yyyyMMdd integer, so year Y, month M,
        /// day D gives Y*10000 + M*100 + D.
        /// </summary>
        public static int GetSetupTime()
        {
            try
            {
                if (_mySetupTime == null)
                    return -1;
                if (_mySetupTime.Trim().Length < 8)
                    return 0;
                return Convert.ToInt32(string.Format("{0:yyyyMMdd}", Convert.ToDateTime(_mySetupTime)));
            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region 
        /// <summary>
        /// Takes the second part of the joined version string, "SETUPTIME=...", reads the text
        /// after '=' and returns 365 minus the rounded days since then, floored at 0. Example: 200
        /// days since setup gives 165.
        /// </summary>
        private int GetActiveDate(List<string> listLicenseData)
        {
            string[] vals = listLicenseData[0].Split(new[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);
            int days = 365 - Convert.ToInt32((DateTime.Now - Convert.ToDateTime(vals[1].Split('=')[1])).TotalDays);

            if (days <= 0)
                return 0;
            return days;
        }

        /// <summary>
        /// Used only when the first entry has exactly six parts. It subtracts the rounded days
        /// since setup from the sixth part's value, and any parse failure leaves 0.
        /// </summary>
        private int GetActiveDateMobileVersionRemainDays(List<string> listLicenseData)
        {
            string[] vals = listLicenseData[0].Split(new[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);
            int nDays = 0;
            try
            {
                if (vals.Length == 6)
                {
                    nDays = Convert.ToInt32(vals[5].Split('=')[1]) - Convert.ToInt32((DateTime.Now - Convert.ToDateTime(vals[1].Split('=')[1])).TotalDays);
                }
            }
            catch { }
            return nDays;
        }

        /// <summary>
        /// Reads LOCKTYPE from the first entry as an integer enum value; a missing or empty value
        /// gives LockType.Tiny.
        /// </summary>
        private LockType GetLicenseLockType(List<string> listLicenseData)
        {
            var result = GetLicenseDataItem(listLicenseData, "LOCKTYPE");
            if (!string.IsNullOrEmpty(result))
                return (LockType)Convert.ToInt32(result);

            return LockType.Tiny;
        }


        /// <summary>
        /// Reads APPLICATIONTYPE as an integer enum value. An empty activation list makes
        /// GetLicenseDataItem return empty, which maps to UnKnown.
        /// </summary>
        private ApplicationType GetLicenseApplicationType(List<string> listLicenseData)
        {
            var result = GetLicenseDataItem(listLicenseData, "APPLICATIONTYPE");
            if (!string.IsNullOrEmpty(result))
                return (ApplicationType)Convert.ToInt32(result);

            return ApplicationType.UnKnown;
        }

        /// <summary>
        /// Reads YEARLYUSAGEPERMISSION with Convert.ToBoolean; files without the field, such as
        /// WinKartNew files below version 153, give false.
        /// </summary>
        private bool GetLicenseYearlyUsagePermission(List<string> listLicenseData)
        {
            var result = GetLicenseDataItem(listLicenseData, "YEARLYUSAGEPERMISSION");
            if (!string.IsNullOrEmpty(result))
                return Convert.ToBoolean(result);

            return false;
        }
        #endregion
    }
}
