using System;
using System.IO;
using System.Management;
using System.Text;
using System.Windows.Forms;
using Briraria.LockAdaptor.Common;
using Briraria.Logging;

namespace Briraria.LockAdaptor.Independent
{
    /// <summary>
    /// An instance holds its state from construction onward and offers no way to reload it. If
    /// preparation failed, _adaptor, _adaptorForLicense or _lock can remain null. VerifyLock and
    /// the instance-count properties catch the resulting exceptions and return ReadError or 0, and
    /// GetLicense*, GetPackageDaysRemain and HasTAMobileVersion do not depend on those fields at
    /// all. GetLockData, however, reads _adaptor.LockType outside any try block, and
    /// GetCustomerName checks both adaptors for null before using them.
    /// </summary>
    public class LockControlIndependent
    {
        #region Propertis

        /// <summary>
        /// Passed as the second argument to every Crypto.RijendaelDecrypt and Crypto.RSAVerifyData
        /// call in the parsers, so it has to match the value the lock file was written with. It
        /// starts as "0", but the constructor overwrites it with the version
        /// SoftwareVersionIndependent reports for ApplicationType.UnKnown before PrepareLockControl
        /// runs, so no parser sees the initial value.
        /// </summary>
        private string _oldVersion = "0";

        /// <summary>
        /// نوع نرم افزار
        /// </summary>
        public ApplicationType ApplicationType { get; private set; }

        /// <summary>
        /// سرویس نگارنده فعالیت های سیستم
        /// </summary>
        public ILogProvider LogProvider { get; private set; }

        #endregion

        #region Constructor
        /// <summary>
        /// The order of assignments matters. PreperLicenseLockContorol passes _isNewVersion to
        /// GetLicenseData, and every parser decrypts with _oldVersion, so both fields must be set
        /// before PrepareLockControl is called. isNewVersion defaults to false when the caller
        /// leaves it out. Whatever PrepareLockControl throws is logged and swallowed, so
        /// construction succeeds even when no adaptor or lock could be built. The caller only sees
        /// the failure later, for example as ReadError from VerifyLock.
        /// </summary>
        public LockControlIndependent(ApplicationType applicationType, ILogProvider logProvider, bool isNewVersion = false)
        {
            ApplicationType = applicationType;
            LogProvider = logProvider;
            _isNewVersion = isNewVersion;
            // This call is outside the try block, so an exception from GetAppVersion escapes the
            // constructor instead of being logged and swallowed like the preparation errors below.
            _oldVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.UnKnown);
            try
            {
                // Sets _adaptor first, then, for LicenseCheck records, _adaptorForLicense, and
                // finally _lock. A throw at any stage leaves the later fields unset.
                PrepareLockControl();

            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, is logged at Error level. Nothing
                // else records that preparation failed, so later calls must cope with whichever
                // fields stayed null.
                LogProvider.Log(string.Format("PrepareLockControl Error \r\n {0}", ex), LogLevel.Error);

            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds the adaptor for ApplicationType from the text LoadLockData returns. That text is
        /// empty when the file is missing, no header matches, a read throws or the signature check
        /// fails, and the adaptor is still constructed from it. The method then picks the
        /// ILockIndependent implementation from the adaptor's LockType. Kiosk, UnKnown and any
        /// other type not named in the first switch take the default branch, which leaves _adaptor
        /// null and therefore skips both later steps, so _lock stays null as well.
        /// </summary>
        private void PrepareLockControl()
        {
            // Each case calls LoadLockData inside its own constructor call, but only one case
            // runs, so the lock file is opened once per preparation.
            switch (ApplicationType)
            {
                case ApplicationType.Parking:
                    // Every adaptor class in this switch receives the same kind of input: a
                    // KEY=value string whose entries are separated by "<>", or an empty string.
                    _adaptor = new ParkingLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.School:
                    _adaptor = new SchoolLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.Restaurant:
                    _adaptor = new RestaurantLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.WinService:
                    _adaptor = new WinServiceLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.Parkometer:
                    _adaptor = new ParkometerLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.Bioka:
                    _adaptor = new BiokaLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.Camera:
                    _adaptor = new CameraLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.Club:
                    _adaptor = new ClubLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.Mifare:
                    _adaptor = new MifareLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.WebKart:
                    _adaptor = new WebKartLockAdaptor(LoadLockData());
                    break;
                // Both WinKartNew variants share one adaptor class. They also share one
                // abbreviation (WKNEW) and one lock file name, so both read the same section of
                // the same file.
                case ApplicationType.WinKartNew:
                case ApplicationType.WinKartNewCalcService:
                    _adaptor = new WinKartNewLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.PublicSystems:
                    _adaptor = new PublicSystemsLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.FaceManagement:
                    _adaptor = new FaceManagementLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.Wintas:
                    _adaptor = new WintasLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.OfflinePose:
                    _adaptor = new OfflinePoseLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.SmsService:
                    _adaptor = new SmsServiceLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.AccessControl:
                    _adaptor = new AccessControlLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.WinPay:
                    _adaptor = new WinPayLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.STP:
                    _adaptor = new StpSystemLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.TransportManagement:
                    _adaptor = new TransportManagementLockAdaptor(LoadLockData());
                    break;
                case ApplicationType.ParkometerService:
                    _adaptor = new ParkometerServiceLockAdapter(LoadLockData());
                    break;
                case ApplicationType.GuardSystem:
                    _adaptor = new GuardSystemLockAdaptor(LoadLockData());
                    break;
                // The three PRIVALIN employee variants map to one adaptor, and the three
                // time-attendance variants below map to another. The same grouping is repeated in
                // GetApplicationItems, GetApplicationAbbreviation, GetApplicationLockFileName and
                // PreperLicenseLockContorol, and all five switches must agree.
                case ApplicationType.PRIVALINEmployee:
                case ApplicationType.PRIVALINEmployeeService:
                case ApplicationType.PRIVALINWebEmployee:
                    _adaptor = new PRIVALINEmployeeLockAdapter(LoadLockData());
                    break;
                case ApplicationType.PRIVALINTimeAttendance:
                case ApplicationType.PRIVALINTimeAttendanceService:
                case ApplicationType.PRIVALINWebTimeAttendance:
                    _adaptor = new PRIVALINTimeAttendanceLockAdapter(LoadLockData());
                    break;
                default:
                    break;
            }

            // The license adaptor has to exist before the lock switch runs, because the
            // LicenseCheck case reads _adaptorForLicense.VersionType. If PreperLicenseLockContorol
            // throws, control leaves PrepareLockControl at this point and _lock is never assigned.
            if (_adaptor != null && _adaptor.LockType == LockType.LicenseCheck)
            {
                PreperLicenseLockContorol();
            }

            if (_adaptor != null)
            {
                // The lock type comes from the record just loaded, normally from its LOCKTYPE
                // field. A LockType value that is not named here leaves _lock null, and VerifyLock
                // then returns ReadError on every uncached call.
                switch (_adaptor.LockType)
                {
                    case LockType.Tiny:
                        // Each checker receives the adaptor built from the lock file together with
                        // the logger. The LicenseCheck case below is the only one that can receive
                        // the license adaptor instead.
                        _lock = new TinyLock(_adaptor, LogProvider);
                        break;
                    case LockType.SuperPro:
                        _lock = new SuperProLock(_adaptor, LogProvider);
                        break;
                    case LockType.Rocky:
                        _lock = new RockyLock(_adaptor, LogProvider);
                        break;
                    case LockType.HardwareCheck:
                        _lock = new HardwareCheckLock(_adaptor, LogProvider);
                        break;
                    case LockType.LicenseCheck:
                        // The checker is built around the file adaptor when the license adaptor
                        // reports ValidTrial, and around the license adaptor in every other case.
                        // This requires PreperLicenseLockContorol to have assigned
                        // _adaptorForLicense, which it does only for the application types that
                        // have a case in its switch.
                        _lock = _adaptorForLicense.VersionType == VersionType.ValidTrial
                                   ? new LicenseCheckIndependent(ApplicationType, this._adaptor, LogProvider)
                                   : new LicenseCheckIndependent(ApplicationType, this._adaptorForLicense, LogProvider);
                        break;
                    case LockType.Safe:
                        _lock = new SafeLock(_adaptor, LogProvider);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads license data through LicenseDataIndependent, passing the file adaptor's
        /// ValidTrialTime and the _isNewVersion flag. It wraps the result in the adaptor class that
        /// matches ApplicationType and stores it in _adaptorForLicense. A null result raises
        /// InvalidDataException, and an ApplicationType with no case raises
        /// ArgumentOutOfRangeException; both travel up through PrepareLockControl to the
        /// constructor's catch. Seven types are accepted without building an adaptor.
        /// </summary>
        private void PreperLicenseLockContorol()
        {
            // The trial time is taken from the adaptor already built from the lock file, so
            // _adaptor must be non-null before this method runs. PrepareLockControl guarantees
            // that by checking it first.
            LicenseDataIndependent licenseData = new LicenseDataIndependent(ApplicationType, LogProvider, _adaptor.ValidTrialTime);
            // The data itself comes from LicenseDataIndependent; the lock file read earlier is not
            // consulted again here.
            var licenseDataList = licenseData.GetLicenseData(_isNewVersion);
            // Only null is rejected. Any non-null value, an empty one included, is handed to the
            // adaptor constructor below.
            if (licenseDataList == null)
            {
                throw new InvalidDataException();
            }
            // The grouping of variants mirrors PrepareLockControl: WinKartNew with its calc
            // service, and each PRIVALIN family with its service and web variants.
            switch (ApplicationType)
            {
                case ApplicationType.Club:
                    _adaptorForLicense = new ClubLockAdaptor(licenseDataList);
                    break;
                case ApplicationType.WinService:
                    _adaptorForLicense = new WinServiceLockAdaptor(licenseDataList);
                    break;
                case ApplicationType.WebKart:
                    _adaptorForLicense = new WebKartLockAdaptor(licenseDataList);
                    break;
                case ApplicationType.WinKartNew:
                case ApplicationType.WinKartNewCalcService:
                    _adaptorForLicense = new WinKartNewLockAdaptor(licenseDataList);
                    break;
                case ApplicationType.Restaurant:
                    _adaptorForLicense = new RestaurantLockAdaptor(licenseDataList);
                    break;
                case ApplicationType.Parking:
                    _adaptorForLicense = new ParkingLockAdaptor(licenseDataList);
                    break;
                case ApplicationType.Mifare:
                    _adaptorForLicense = new MifareLockAdaptor(licenseDataList);
                    break;
                case ApplicationType.FaceManagement:
                    _adaptorForLicense = new FaceManagementLockAdaptor(licenseDataList);
                    break;
                case ApplicationType.Wintas:
                    _adaptorForLicense = new WintasLockAdaptor(licenseDataList);
                    break;
                case ApplicationType.SmsService:
                    _adaptorForLicense = new SmsServiceLockAdaptor(licenseDataList);
                    break;
                case ApplicationType.AccessControl:
                    _adaptorForLicense = new AccessControlLockAdaptor(licenseDataList);
                    break;
                case ApplicationType.WinPay:
                    _adaptorForLicense = new WinPayLockAdaptor(licenseDataList);
                    break;
                case ApplicationType.STP:
                    _adaptorForLicense = new StpSystemLockAdaptor(licenseDataList);
                    break;
                case ApplicationType.TransportManagement:
                    _adaptorForLicense = new TransportManagementLockAdaptor(licenseDataList);
                    break;
                case ApplicationType.Parkometer:
                    _adaptorForLicense = new ParkometerLockAdaptor(licenseDataList);
                    break;
                case ApplicationType.ParkometerService:
                    _adaptorForLicense = new ParkometerServiceLockAdapter(licenseDataList);
                    break;
                case ApplicationType.GuardSystem:
                    _adaptorForLicense = new GuardSystemLockAdaptor(licenseDataList);
                    break;
                case ApplicationType.PRIVALINEmployee:
                case ApplicationType.PRIVALINEmployeeService:
                case ApplicationType.PRIVALINWebEmployee:
                    _adaptorForLicense = new PRIVALINEmployeeLockAdapter(licenseDataList);
                    break;
                case ApplicationType.PRIVALINTimeAttendance:
                case ApplicationType.PRIVALINTimeAttendanceService:
                case ApplicationType.PRIVALINWebTimeAttendance:
                    _adaptorForLicense = new PRIVALINTimeAttendanceLockAdapter(licenseDataList);
                    break;
                // These types pass without error but get no license adaptor, so _adaptorForLicense
                // keeps its previous value, which is null for an instance in construction.
                case ApplicationType.UnKnown:
                case ApplicationType.School:
                case ApplicationType.Camera:
                case ApplicationType.Bioka:
                case ApplicationType.Kiosk:
                case ApplicationType.PublicSystems:
                case ApplicationType.OfflinePose:
                    break;
                default:
                    // Any ApplicationType value not named in one of the cases above reaches this
                    // throw. It is caught and logged by the constructor, and _lock stays unset.
                    throw new ArgumentOutOfRangeException();
            }

            // Runs only for an Active license whose adaptor reports IsAmani. CheckValidActiveTime
            // is given the adaptor's ValidActiveTime, FileSerial, ProductId and ComputerId.
            // Reading these properties requires _adaptorForLicense to have been assigned by one of
            // the cases above.
            if (_adaptorForLicense.VersionType == VersionType.Active && _adaptorForLicense.IsAmani)
            {
                if (!licenseData.CheckValidActiveTime(_adaptorForLicense.ValidActiveTime,_adaptorForLicense.FileSerial, _adaptorForLicense.ProductId, _adaptorForLicense.ComputerId))
                {
                    // A failed check is only logged. It changes neither the adaptor, nor its
                    // version type, nor the lock that PrepareLockControl selects next.
                    LogProvider.Log(string.Format("{0}", "زمان استفاده از نسخه امانی به پایان رسیده است"), LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// Returns the verified KEY=value&lt;&gt; text for this application. It returns an empty
        /// string when no lock file is found, no header matches, the record fails signature
        /// verification, or any read or decryption throws. The file is opened read-only while the
        /// static _lockFile monitor is held, so loads from different instances in the same process
        /// run one after another.
        /// </summary>
        private string LoadLockData()
        {
            string retVal = string.Empty;

            //نام فایل قفل مرتبط با نرم افزار
            string fileName = GetlockFileFullName();
            // GetlockFileFullName has already logged the missing file, so this path returns
            // without opening anything and without logging again.
            if (fileName.Trim().Equals(string.Empty))
                return string.Empty;

            // The monitor object is static, so only one LoadLockData call in the process reads a
            // lock file at a time, even across different instances.
            lock (_lockFile)
            {
                // The FileStream and the BinaryReader below are both disposed when the method
                // leaves its using blocks, including when a parser throws.
                using (FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read))
                {
                    int length = 0;
                    byte[] buffer = null;
                    string header = string.Empty;
                    // headerMatch ends the scan after the first matching block. lockFileVersion
                    // holds the version taken from the last non-matching block seen before it.
                    bool headerMatch = false;
                    int lockFileVersion = 0;
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        try
                        {
                            string appAbbreviation = GetApplicationAbbreviation();
                            // Walks the file as a run of length-prefixed blocks. Each block is a
                            // 32-bit little-endian length followed by that many bytes, decoded as
                            // UTF-16 big-endian with the square brackets removed. Every block
                            // before the match is treated as a header candidate. PeekChar returns
                            // -1 at end of stream, so a file without a matching header ends the
                            // loop and leaves retVal empty.
                            while (!headerMatch && br.PeekChar() > 0)
                            {
                                length = br.ReadInt32();
                                buffer = br.ReadBytes(length);
                                // Example: a block holding "[SO]" decodes to "SO", which matches
                                // the Club abbreviation. A block holding "[1.5.2]" becomes "1.5.2"
                                // and, because it does not match, sets lockFileVersion to 152.
                                header = Encoding.BigEndianUnicode.GetString(buffer).Replace("[", string.Empty).Replace("]", string.Empty);
                                // Only the header side is upper-cased here, and
                                // GetApplicationAbbreviation upper-cases its own result, so "[so]"
                                // and "[SO]" both match Club.
                                if (!header.ToUpper().Equals(appAbbreviation))
                                {
                                    // Every non-matching block overwrites lockFileVersion, and a
                                    // block without a dot sets it back to 0. The version that
                                    // reaches the parser is therefore the one from the last block
                                    // before the matching header, or 0 if there was none.
                                    lockFileVersion = GetLockFileVersion(header);
                                }
                                else
                                {
                                    headerMatch = true;
                                    // The reader is now positioned just after the matched header,
                                    // where the parser expects the first length-prefixed field of
                                    // the record. Because headerMatch is set before the parse,
                                    // this is the only parse in the loop.
                                    retVal = GetApplicationItems(br, lockFileVersion);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Catches end-of-stream, format and decryption exceptions alike. Only
                            // the exception message is logged, not the stack trace. retVal stays
                            // empty because the assignment from GetApplicationItems is never
                            // reached.
                            LogProvider.Log(string.Format("LoadLockData Error \r\n {0}{1}", "فرمت سیستمی فایل قفل نادرست می باشد", ex.Message), LogLevel.Error);
                        }
                    }
                }

            }
            return retVal;
        }

        /// <summary>
        /// Turns a dotted header into a number by removing brackets and dots, so "[1.5.3]" gives
        /// 153 and "1.4.2" gives 142. Text with no dot gives 0. Dotted text that is not numeric
        /// makes Convert.ToInt32 throw, and LoadLockData's catch turns that into an empty result.
        /// </summary>
        private int GetLockFileVersion(string item)
        {
            int retVal = 0;
            // The test is greater than zero rather than zero or more, so a string that starts with
            // its only dot is treated as having none and also gives 0.
            if (item.IndexOf('.') > 0)
            {
                retVal = Convert.ToInt32(item.Replace("[", string.Empty).Replace("]", string.Empty).Replace(".", string.Empty));
            }
            return retVal;
        }

        /// <summary>
        /// Hands the reader to the parser whose field layout matches ApplicationType; the
        /// WinKartNew pair and each PRIVALIN trio share one parser. The version from the header
        /// scan decides which optional fields each parser reads. Kiosk, UnKnown and any other
        /// unlisted type read nothing and return an empty string, which leaves the reader unmoved.
        /// </summary>
        private string GetApplicationItems(BinaryReader br, int version)
        {
            string items = string.Empty;
            switch (ApplicationType)
            {
                case ApplicationType.School:
                    items = GetSchoolItemsString(br, version);
                    break;
                case ApplicationType.Club:
                    items = GetClubItemsString(br, version);
                    break;
                case ApplicationType.WinService:
                    items = GetWinServiceItemsString(br, version);
                    break;
                case ApplicationType.Parkometer:
                    items = GetParkometerItemsString(br, version);
                    break;
                case ApplicationType.WebKart:
                    items = GetWebKartItemsString(br, version);
                    break;
                case ApplicationType.WinKartNew:
                case ApplicationType.WinKartNewCalcService:
                    items = GetWinKartNewItemsString(br, version);
                    break;
                case ApplicationType.Camera:
                    items = GetCameraItemsString(br, version);
                    break;
                case ApplicationType.Bioka:
                    items = GetBiokaItemsString(br, version);
                    break;
                case ApplicationType.Restaurant:
                    items = GetResturantItemsString(br, version);
                    break;
                case ApplicationType.Parking:
                    items = GetParkingItemsString(br, version);
                    break;
                case ApplicationType.PublicSystems:
                    items = GetPublicSystemsString(br, version);
                    break;
                case ApplicationType.Mifare:
                    items = GetMifareItemsString(br, version);
                    break;
                case ApplicationType.FaceManagement:
                    items = GetFaceManagementItemsString(br, version);
                    break;
                case ApplicationType.Wintas:
                    items = GetWintasItemsString(br, version);
                    break;
                case ApplicationType.OfflinePose:
                    items = GetOfflinePoseItemsString(br, version);
                    break;
                case ApplicationType.SmsService:
                    items = GetSmsServiceItemsString(br, version);
                    break;
                case ApplicationType.AccessControl:
                    items = GetAccessControlItemsString(br, version);
                    break;
                case ApplicationType.WinPay:
                    items = GetWinPayItemsString(br, version);
                    break;
                case ApplicationType.STP:
                    items = GetStpItemsString(br, version);
                    break;
                case ApplicationType.TransportManagement:
                    items = GetTransportManagementItemsString(br, version);
                    break;
                case ApplicationType.ParkometerService:
                    items = GetParkometerServiceItemsString(br, version);
                    break;
                case ApplicationType.GuardSystem:
                    items = GetGuardSystemItemsString(br, version);
                    break;
                case ApplicationType.PRIVALINEmployee:
                case ApplicationType.PRIVALINEmployeeService:
                case ApplicationType.PRIVALINWebEmployee:
                    items = GetPRIVALINEmployeeItemsString(br, version);
                    break;
                case ApplicationType.PRIVALINTimeAttendance:
                case ApplicationType.PRIVALINTimeAttendanceService:
                case ApplicationType.PRIVALINWebTimeAttendance:
                    items = GetPRIVALINTimeAttendanceItemsString(br, version);
                    break;
                default:
                    break;
            }
            return items;
        }

        /// <summary>
        /// Parses a PRIVALIN time-attendance record. The fields are read in this order: customer
        /// name, clerk count, HASSHIFTKAR, service instance count, package name and yearly usage
        /// permission. Then come the optional RESERVEDITEMSBYTE, the hardware-check flag, the HDD
        /// and CPU serials, ISMULTIUSER, USERKEY, SERIALNUMBER, the plain-text software version and
        /// SPECIALID. The record ends with the optional VERSIONTYPE and VALIDTRIALTIME pair, the
        /// optional LOCKTYPE, and the signature. The full text is returned only if the signature
        /// verifies; otherwise an empty string is returned.
        /// </summary>
        private string GetPRIVALINTimeAttendanceItemsString(BinaryReader br, int version)
        {
            // lastVersionInt is the version SoftwareVersionIndependent reports for
            // PRIVALINTimeAttendance with its dots removed, so "1.5.3" gives 153. Its only use is
            // to widen the RESERVEDITEMSBYTE gate below.
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.PRIVALINTimeAttendance);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));


            StringBuilder retVal = new StringBuilder();

            // Every field is stored as a 32-bit length followed by that many encrypted bytes.
            // Nothing but the length prefix marks where a field ends, so fields must be read in
            // exactly the order they were written. One skipped or extra read shifts every later
            // field, which usually ends in an exception or a failed signature check.
            int length = br.ReadInt32();
            // CUSTOMERNAME is the value GetCustomerName later reads back through the adaptor.
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length0 = br.ReadInt32();
            retVal.Append("NUMBEROFCLERK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0), _oldVersion));
            retVal.Append("<>");

            int length1 = br.ReadInt32();
            retVal.Append("HASSHIFTKAR=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1), _oldVersion));
            retVal.Append("<>");

            int length2 = br.ReadInt32();
            retVal.Append("NUMBEROFSERVICEINSTANCE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length2), _oldVersion));
            retVal.Append("<>");

            int lengthPackageName = br.ReadInt32();
            retVal.Append("PACKAGENAME=" + Crypto.RijendaelDecrypt(br.ReadBytes(lengthPackageName), _oldVersion));
            retVal.Append("<>");

            int lengthYearlyUsagePermission = br.ReadInt32();
            retVal.Append("YEARLYUSAGEPERMISSION=" + Crypto.RijendaelDecrypt(br.ReadBytes(lengthYearlyUsagePermission), _oldVersion));
            retVal.Append("<>");

            // The field is present when either the header version or the application version
            // reaches the gate. Example: header 150 and lastVersionInt 153 means neither is at
            // least 152 and the field is not read; header 152 reads it whatever lastVersionInt is.
            // Header 0 with lastVersionInt 152 also reads it.
            if (version >= 152 || version >= lastVersionInt)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }

            int length3 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            // The HDD and CPU serials are the machine identifiers recorded in the license. Other
            // code uses them together with ISBASEDONHARDWAREINFOCHECK.
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion);
            // A blank serial is replaced by a no-break space, so its entry in the returned text is
            // never empty. The stripping helper removes U+00A0 again before verification, so a
            // blank serial contributes nothing to the verified bytes. A serial made only of spaces
            // counts as blank too, and those spaces are dropped as well.
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion));
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            // The software version is the one field stored as plain UTF-16 big-endian text rather
            // than encrypted. It is read here because the LOCKTYPE gate below depends on it.
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            // Records with a header version of 131 or higher carry the version type and the trial
            // time as a pair. Below 131 both fields are absent, and the adaptor receives no
            // VERSIONTYPE or VALIDTRIALTIME entry.
            if (version >= 131)
            {
                int length11 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
                retVal.Append("<>");
                int length12 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
                retVal.Append("<>");
            }
            // This gate uses the stored software version, not the header version. "1.2.1" becomes
            // 121 and reads LOCKTYPE, while "1.2.0" becomes 120 and skips it. A software version
            // that is not numeric once its dots are removed throws here. LOCKTYPE is the last text
            // field, so no "<>" follows it.
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }
            // The signature is the final length-prefixed block of the record and is used as raw
            // bytes, without decryption.
            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            // The text that is verified is the assembled string with its separators, key names and
            // no-break spaces removed, encoded as UTF-16 big-endian. Example:
            // "CUSTOMERNAME=Ab<>NUMBEROFCLERK=5<>" contributes "Ab5". A new field therefore needs
            // its key added to the matching DeleteExteraWorldItemsToMatchWithSignedValue method,
            // or verification fails.
            if (Briraria.LockAdaptor.Common.Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_PRIVALINTimeAttendance(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            // On a failed check, the text is discarded, one fixed message is logged, and an empty
            // string goes back. PrepareLockControl still builds the adaptor, from that empty text.
            LogProvider.Log(string.Format("GetPRIVALINTimeAttendanceItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a PRIVALIN employee record. Its leading fields are customer name, clerk count,
        /// person count and service instance count, with no package or yearly fields. After that it
        /// follows the same sequence as the time-attendance parser: optional RESERVEDITEMSBYTE,
        /// hardware-check flag, serials, user key, serial number, plain-text software version,
        /// SPECIALID, the optional 131 pair, optional LOCKTYPE and signature. It returns the text
        /// only when the signature verifies.
        /// </summary>
        private string GetPRIVALINEmployeeItemsString(BinaryReader br, int version)
        {
            // The application version is looked up for PRIVALINEmployee even when the running
            // variant is the service or web one, because all three share this layout.
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.PRIVALINEmployee);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));


            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length0 = br.ReadInt32();
            retVal.Append("NUMBEROFCLERK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0), _oldVersion));
            retVal.Append("<>");

            int length1 = br.ReadInt32();
            retVal.Append("NUMBEROFPERSON=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1), _oldVersion));
            retVal.Append("<>");

            int length2 = br.ReadInt32();
            retVal.Append("NUMBEROFSERVICEINSTANCE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length2), _oldVersion));
            retVal.Append("<>");

            // The same two-way gate as the time-attendance parser applies: the field is read when
            // the header version is at least 152 or at least the application's own dotless
            // version.
            if (version >= 152 || version >= lastVersionInt)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }

            int length3 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion);
            // Blank serials become a no-break space, which the stripping helper removes again
            // before verification.
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion));
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            if (version >= 131)
            {
                int length11 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
                retVal.Append("<>");
                int length12 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
                retVal.Append("<>");
            }
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }
            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            // Verification uses the employee stripping helper. Its key list must cover
            // NUMBEROFPERSON, which the time-attendance helper does not remove.
            if (Briraria.LockAdaptor.Common.Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_PRIVALINEmployee(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetPRIVALINEmployeeItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a PublicSystems record: customer name, two selection-option flags,
        /// RESERVEDITEMSBYTE from header version 152, then the common trailer. This layout has no
        /// VERSIONTYPE or VALIDTRIALTIME pair at any version and looks up no application version,
        /// so only the header version and the stored software version shape it.
        /// </summary>
        private string GetPublicSystemsString(BinaryReader br, int version)
        {

            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length0 = br.ReadInt32();
            // The two selection flags are appended exactly as decrypted, with no boolean
            // conversion, so whatever text the writer stored is kept.
            retVal.Append("HASSELECTIONOPTION1=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0), _oldVersion));
            retVal.Append("<>");

            int length1 = br.ReadInt32();
            retVal.Append("HASSELECTIONOPTION2=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1), _oldVersion));
            retVal.Append("<>");

            // The reserved field here depends only on the header version. Unlike the PRIVALIN
            // parsers, no application-version fallback applies.
            if (version >= 152)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }

            int length3 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion));
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            // Without a VERSIONTYPE pair, LOCKTYPE follows SPECIALID directly whenever the stored
            // software version is 121 or higher.
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }
            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            // A failed check returns an empty string, and PrepareLockControl builds the
            // PublicSystems adaptor from that empty text.
            if (Briraria.LockAdaptor.Common.Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_PublicSystems(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetPublicSystemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a GuardSystem record: customer name, RESERVEDITEMSBYTE from header version 152,
        /// the hardware-check flag, serials, ISMULTIUSER, USERKEY, SERIALNUMBER, plain-text
        /// software version, SPECIALID, the version-type and trial-time pair from 131, LOCKTYPE
        /// from software version 121, and the signature. The application version is looked up but
        /// no gate in this parser consults it.
        /// </summary>
        private string GetGuardSystemItemsString(BinaryReader br, int version)
        {
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.GuardSystem);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));
            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            // Example: a header of 1.5.1 gives 151, so the record is read without this field. With
            // a header of 1.5.2 the next length-prefixed block is taken as RESERVEDITEMSBYTE.
            if (version >= 152)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }

            int length3 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();

            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion);
            // Blank serials are stored as a no-break space here and removed again by the Guard
            // stripping helper.
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length5 = br.ReadInt32();

            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion));
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            // Records from header version 131 carry the version-type and trial-time pair that
            // PreperLicenseLockContorol and GetLockData later act on through the adaptors.
            if (version >= 131)
            {
                int length11 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
                retVal.Append("<>");
                int length12 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
                retVal.Append("<>");
            }
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }
            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            // This parser verifies with DeleteExteraWorldItemsToMatchWithSignedValue_Guard. That
            // helper removes the common keys plus HASFACEDETECTIONSUPPORT and REPGENTYPE, which
            // this record never produces.
            if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_Guard(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetGuardSystemItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a FaceManagement record: customer name, NUMBEROFCLOCK, RESERVEDITEMSBYTE from
        /// header version 152, then the hardware-check flag, serials, user and serial fields,
        /// plain-text software version, SPECIALID, the 131 pair, LOCKTYPE from software version
        /// 121, and the signature. The text is returned only if it verifies against the
        /// FaceManagement key list.
        /// </summary>
        private string GetFaceManagementItemsString(BinaryReader br, int version)
        {
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.FaceManagement);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));
            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length0 = br.ReadInt32();
            // NUMBEROFCLOCK is the only field specific to this application and precedes every
            // optional field.
            retVal.Append("NUMBEROFCLOCK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0), _oldVersion));
            retVal.Append("<>");

            if (version >= 152)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }

            int length3 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion));
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            if (version >= 131)
            {
                int length11 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
                retVal.Append("<>");
                int length12 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
                retVal.Append("<>");
            }
            // LOCKTYPE comes last, so its value is not followed by a "<>" separator in the
            // returned text.
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }
            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_FaceManagement(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetFaceManagementString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses an AccessControl record. Its layout is field for field the same as
        /// FaceManagement's: customer name, NUMBEROFCLOCK, optional reserved bytes, common trailer
        /// and signature. Its own stripping helper carries the same key list, so changing one
        /// layout means checking both parsers and both helpers.
        /// </summary>
        private string GetAccessControlItemsString(BinaryReader br, int version)
        {
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.AccessControl);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));
            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length0 = br.ReadInt32();
            retVal.Append("NUMBEROFCLOCK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0), _oldVersion));
            retVal.Append("<>");

            // Gated only on the header version, so a record from a header below 152 goes straight
            // from NUMBEROFCLOCK to the hardware-check flag.
            if (version >= 152)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }

            int length3 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion));
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            if (version >= 131)
            {
                int length11 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
                retVal.Append("<>");
                int length12 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
                retVal.Append("<>");
            }
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }
            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            // Verification concatenates the values in reading order. Reading fields in a different
            // order would produce different bytes even when every value is correct.
            if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_AccessControl(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetAccessControlString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a WinPay record: customer name, RESERVEDITEMSBYTE from header version 152, then
        /// the common trailer. The trailer is the hardware-check flag, HDD and CPU serials,
        /// ISMULTIUSER, USERKEY, SERIALNUMBER, plain-text software version, SPECIALID, the
        /// version-type and trial-time pair from 131, LOCKTYPE from software version 121, and the
        /// signature.
        /// </summary>
        private string GetWinPayItemsString(BinaryReader br, int version)
        {
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.WinPay);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));
            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            if (version >= 152)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }

            int length3 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            // A serial that is empty or whitespace after decryption is stored as U+00A0, which the
            // WinPay stripping helper removes again.
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion));
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            if (version >= 131)
            {
                int length11 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
                retVal.Append("<>");
                int length12 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
                retVal.Append("<>");
            }
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }
            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            // The signature block is read last and used raw. Any bytes that follow it in the file
            // are not read by this parser.
            if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_WinPay(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetWinPayString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses an STP record with the same layout as WinPay: customer name, optional reserved
        /// bytes from header version 152, the common trailer and the signature. The returned text
        /// is the KEY=value&lt;&gt; string that StpSystemLockAdaptor receives in
        /// PrepareLockControl.
        /// </summary>
        private string GetStpItemsString(BinaryReader br, int version)
        {
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.STP);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));
            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            // Example: header "[1.5.3]" gives version 153, so after CUSTOMERNAME the next block is
            // read as RESERVEDITEMSBYTE before the hardware-check flag.
            if (version >= 152)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }

            int length3 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion));
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            if (version >= 131)
            {
                int length11 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
                retVal.Append("<>");
                int length12 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
                retVal.Append("<>");
            }
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }
            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            // Verification strips with the STP helper, whose key list matches the keys this parser
            // can emit.
            if (Briraria.LockAdaptor.Common.Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_STP(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetStpString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a Wintas record: customer name, HASFACEDETECTIONSUPPORT, REPGENTYPE from header
        /// version 152, RESERVEDITEMSBYTE from 153, then the common trailer with the 131 pair and
        /// LOCKTYPE. Here the reserved field sits one version later than in most other layouts,
        /// because REPGENTYPE took the 152 slot.
        /// </summary>
        private string GetWintasItemsString(BinaryReader br, int version)
        {
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.Wintas);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));
            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length0 = br.ReadInt32();
            retVal.Append("HASFACEDETECTIONSUPPORT=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0), _oldVersion));
            retVal.Append("<>");

            // Example: header version 152 reads REPGENTYPE but not RESERVEDITEMSBYTE; 153 reads
            // both, in that order.
            if (version >= 152)
            {
                int length1 = br.ReadInt32();
                retVal.Append("REPGENTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1), _oldVersion));
                retVal.Append("<>");
            }

            // The gate is 153, not 152, so older Wintas records at 152 stay readable with one
            // optional field fewer.
            if (version >= 153)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }

            int length3 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion));
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            if (version >= 131)
            {
                int length11 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
                retVal.Append("<>");
                int length12 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
                retVal.Append("<>");
            }
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }
            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            // The Wintas stripping helper removes REPGENTYPE last. Every key emitted here is on
            // its list.
            if (Briraria.LockAdaptor.Common.Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_Wintas(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetWintasString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a WinKartNew record, the most heavily versioned layout in this class. Five fixed
        /// fields come first: customer name, clerk count, HASCAMERA, WORKWITHSQLSERVER and
        /// HASMULTIDB. Optional fields follow, gated on header versions from 122 to 156, and then
        /// the common trailer and signature. Each gate adds fields at the end of the optional run,
        /// so a record written at a given version contains exactly the fields of every gate at or
        /// below it, in gate order.
        /// </summary>
        private string GetWinKartNewItemsString(BinaryReader br, int version)
        {

            // The application version is fetched here, but every gate in this parser tests only
            // the header version.
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.WinKartNew);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));

            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length0 = br.ReadInt32();
            retVal.Append("NUMBEROFCLERK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0), _oldVersion));
            retVal.Append("<>");

            int length1 = br.ReadInt32();
            retVal.Append("HASCAMERA=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1), _oldVersion));
            retVal.Append("<>");

            int length2 = br.ReadInt32();
            retVal.Append("WORKWITHSQLSERVER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length2), _oldVersion));
            retVal.Append("<>");

            int length0a = br.ReadInt32();
            retVal.Append("HASMULTIDB=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0a), _oldVersion));
            retVal.Append("<>");



            // Example: header 1.2.2 reads HASWINKARTPRO and then moves straight on to the
            // hardware-check flag, because the 131 and later gates are false.
            if (version >= 122)
            {
                int length0b = br.ReadInt32();
                retVal.Append("HASWINKARTPRO=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0b), _oldVersion));
                retVal.Append("<>");
            }

            // From 131 both NUMBEROFPERSON and HASCALCSERVICE are read as a pair.
            if (version >= 131)
            {
                int length0c = br.ReadInt32();
                retVal.Append("NUMBEROFPERSON=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0c), _oldVersion));
                retVal.Append("<>");
                int length0d = br.ReadInt32();
                retVal.Append("HASCALCSERVICE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0d), _oldVersion));
                retVal.Append("<>");
            }

            // The 141 and 142 gates each add one field: first SUPPORTENDTIMEFORCALCSERVICE, then
            // HASFACECLOCK.
            if (version >= 141)
            {
                int length0f = br.ReadInt32();
                retVal.Append("SUPPORTENDTIMEFORCALCSERVICE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0f), _oldVersion));
                retVal.Append("<>");
            }

            if (version >= 142)
            {
                int length0h = br.ReadInt32();
                retVal.Append("HASFACECLOCK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0h), _oldVersion));
                retVal.Append("<>");
            }


            // The 151 and 152 gates add REPGENTYPE and then HASNEWSHIFTKAR.
            if (version >= 151)
            {
                int length151 = br.ReadInt32();
                retVal.Append("REPGENTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length151), _oldVersion));
                retVal.Append("<>");
            }

            if (version >= 152)
            {
                int length152 = br.ReadInt32();
                retVal.Append("HASNEWSHIFTKAR=" + Crypto.RijendaelDecrypt(br.ReadBytes(length152), _oldVersion));
                retVal.Append("<>");
            }

            // From 153 three fields come in this order: PACKAGENAME, NUMOFPERSON and
            // YEARLYUSAGEPERMISSION. NUMOFPERSON is a separate key from NUMBEROFPERSON, and both
            // can appear in the same record.
            if (version >= 153)
            {
                int length153d = br.ReadInt32();
                retVal.Append("PACKAGENAME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length153d), _oldVersion));
                retVal.Append("<>");
                int length153e = br.ReadInt32();
                retVal.Append("NUMOFPERSON=" + Crypto.RijendaelDecrypt(br.ReadBytes(length153e), _oldVersion));
                retVal.Append("<>");
                int length153f = br.ReadInt32();
                retVal.Append("YEARLYUSAGEPERMISSION=" + Crypto.RijendaelDecrypt(br.ReadBytes(length153f), _oldVersion));
                retVal.Append("<>");
            }

            
            // The decrypted value is parsed as an integer and appended in that form, so "007" is
            // stored as "7". Text that is not an integer throws, and LoadLockData then returns an
            // empty string.
            if (version >= 154)
            {
                int length153d = br.ReadInt32();
                retVal.Append("PERSONELNUMLIMITATIONSYSTEM=" + Convert.ToInt32(Crypto.RijendaelDecrypt(br.ReadBytes(length153d), _oldVersion)).ToString());
                retVal.Append("<>");
            }

            // From 155 the record adds HASWEBKARTPLUS and NUMBEROFUSERSWEBKARTPLUS, in that order.
            if (version >= 155)
            {
                int lengthHasWebKartPlus = br.ReadInt32();
                retVal.Append("HASWEBKARTPLUS=" + Crypto.RijendaelDecrypt(br.ReadBytes(lengthHasWebKartPlus), _oldVersion));
                retVal.Append("<>");
                int lengthNumberOfUsersWebKartPlus = br.ReadInt32();
                retVal.Append("NUMBEROFUSERSWEBKARTPLUS=" + Crypto.RijendaelDecrypt(br.ReadBytes(lengthNumberOfUsersWebKartPlus), _oldVersion));
                retVal.Append("<>");
                
            }
            // In this layout the reserved field comes last in the optional run, at 156. Example
            // trace for header 1.5.6: every gate from 122 through 156 is true, so fourteen
            // optional fields are read before the hardware-check flag.
            if (version >= 156)
            {
                int lengthReservedItemsByte = br.ReadInt32();
                var reservedItemsByte = Crypto.RijendaelDecrypt(br.ReadBytes(lengthReservedItemsByte), _oldVersion);
                retVal.Append("RESERVEDITEMSBYTE=" + reservedItemsByte);

                retVal.Append("<>");
            }

            int length3 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion);
            // Blank serials become U+00A0 in the returned text and are removed again before
            // verification.
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion));
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            if (version >= 131)
            {
                int length11 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
                retVal.Append("<>");
                int length12 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
                retVal.Append("<>");
            }
            // As in the other parsers, LOCKTYPE depends on the software version stored in this
            // record, not on the header version.
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }

            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            // The WinkartNew stripping helper has to list every key this parser can emit, from
            // HASWINKARTPRO through PERSONELNUMLIMITATIONSYSTEM.
            if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_WinkartNew(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetWinKartNewItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a Restaurant record. Six fixed fields come first: customer name, NAMESENTTOCLOCK,
        /// ADDRESTURANTPERSON, WORKWITHWINKART, HASRESERVE and HASKIOSK. Then come HASACCOUNTING
        /// from header version 142, AUTOSAVEFOODORDESER from 152 and RESERVEDITEMSBYTE from 153,
        /// followed by the common trailer with the 131 pair and LOCKTYPE, and finally the
        /// signature.
        /// </summary>
        private string GetResturantItemsString(BinaryReader br, int version)
        {
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.Restaurant);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));

            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length0 = br.ReadInt32();
            retVal.Append("NAMESENTTOCLOCK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0), _oldVersion));
            retVal.Append("<>");

            int length1 = br.ReadInt32();
            retVal.Append("ADDRESTURANTPERSON=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1), _oldVersion));
            retVal.Append("<>");

            int length2 = br.ReadInt32();
            retVal.Append("WORKWITHWINKART=" + Crypto.RijendaelDecrypt(br.ReadBytes(length2), _oldVersion));
            retVal.Append("<>");

            int length0a = br.ReadInt32();
            retVal.Append("HASRESERVE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0a), _oldVersion));
            retVal.Append("<>");

            int length1a = br.ReadInt32();
            retVal.Append("HASKIOSK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
            retVal.Append("<>");

            // Example: header 1.4.2 reads HASACCOUNTING only; 1.5.2 adds AUTOSAVEFOODORDESER;
            // 1.5.3 adds the reserved bytes as well.
            if (version >= 142)
            {
                int length1d = br.ReadInt32();
                retVal.Append("HASACCOUNTING=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1d), _oldVersion));
                retVal.Append("<>");
            }

            if (version >= 152)
            {
                int length1e = br.ReadInt32();
                retVal.Append("AUTOSAVEFOODORDESER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1e), _oldVersion));
                retVal.Append("<>");
            }

            // As in Wintas and SmsService, the reserved field arrives at 153 because another field
            // already took the 152 slot.
            if (version >= 153)
            {
                int length1a1 = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a1), _oldVersion));
                retVal.Append("<>");
            }


            int length3 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion));
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            if (version >= 131)
            {
                int length11 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
                retVal.Append("<>");
                int length12 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
                retVal.Append("<>");
            }
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }

            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            // The Restaurant stripping helper lists RESERVEDITEMSBYTE twice. The second Replace
            // finds nothing left, so it has no effect on the result.
            if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_Restaurant(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetResturantItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a Camera record: customer name, RESERVEDITEMSBYTE from header version 152, then
        /// the hardware-check flag, serials, user and serial fields, plain-text software version,
        /// SPECIALID, LOCKTYPE from software version 121, and the signature. No VERSIONTYPE or
        /// VALIDTRIALTIME is read at any version.
        /// </summary>
        private string GetCameraItemsString(BinaryReader br, int version)
        {

            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            // This is the only header-version gate in this layout. Without a dotted header,
            // version is 0 and the reserved field is skipped.
            if (version >= 152)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }

            int length3 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion));
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            // Because this layout has no version-type pair, LOCKTYPE follows SPECIALID directly.
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }
            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_Camera(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetCameraItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a Bioka record: customer name followed straight by the hardware-check flag,
        /// serials, ISMULTIUSER, USERKEY, SERIALNUMBER, plain-text software version and SPECIALID,
        /// then LOCKTYPE when the software version is 121 or more, then the signature. No field in
        /// this layout depends on the header version.
        /// </summary>
        private string GetBiokaItemsString(BinaryReader br, int version)
        {

            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length3 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion);
            // Blank serials are replaced by U+00A0 so the returned entry is not empty. The Bioka
            // stripping helper removes the character again.
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion));
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }
            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            // The Bioka helper also removes RESERVEDITEMSBYTE, which this parser never emits; that
            // Replace simply finds nothing.
            if (Briraria.LockAdaptor.Common.Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_Bioka(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetBiokaItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a School record. It starts with SCHOOLNAME and SCHOOLCODE, followed by seven
        /// boolean feature flags, RESERVEDITEMSBYTE from header version 152, the common trailer
        /// without a version-type pair, LOCKTYPE from software version 121, and the signature. This
        /// layout and Club's are the only ones whose record does not start with CUSTOMERNAME.
        /// </summary>
        private string GetSchoolItemsString(BinaryReader br, int version)
        {
            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("SCHOOLNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length0 = br.ReadInt32();
            // The code is parsed as an integer and written back, so "0042" is stored as "42".
            // Non-numeric text throws, and LoadLockData turns that into an empty result.
            retVal.Append("SCHOOLCODE=" + Convert.ToInt32(Crypto.RijendaelDecrypt(br.ReadBytes(length0), _oldVersion)).ToString());
            retVal.Append("<>");

            int length1 = br.ReadInt32();
            // Each flag goes through Convert.ToBoolean and back to text, so "true" or " TRUE " is
            // stored as "True" and "false" as "False". Any other text throws FormatException, and
            // the whole load fails with an empty result.
            retVal.Append("HASBUFFET=" + Convert.ToBoolean(Crypto.RijendaelDecrypt(br.ReadBytes(length1), _oldVersion)).ToString());
            retVal.Append("<>");

            int length2 = br.ReadInt32();
            retVal.Append("HASSMS=" + Convert.ToBoolean(Crypto.RijendaelDecrypt(br.ReadBytes(length2), _oldVersion)).ToString());
            retVal.Append("<>");

            int length3 = br.ReadInt32();
            retVal.Append("HASKIOSK=" + Convert.ToBoolean(Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion)).ToString());
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            retVal.Append("HASSITE=" + Convert.ToBoolean(Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion)).ToString());
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            retVal.Append("EXPORTFISH=" + Convert.ToBoolean(Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion)).ToString());
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("WORKWITHGAURD=" + Convert.ToBoolean(Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion)).ToString());
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            retVal.Append("HASSHAHEDFEATURE=" + Convert.ToBoolean(Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion)).ToString());
            retVal.Append("<>");

            // The reserved field comes after the seven flags and before the hardware-check flag,
            // gated on header version 152.
            if (version >= 152)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }

            int length11 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
            retVal.Append("<>");

            int length12 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length15 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length15), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length16 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length16), _oldVersion));
            retVal.Append("<>");

            int length17 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length17), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion));
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }

            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            // The School stripping helper removes the SCHOOL-prefixed keys and the flag keys. The
            // normalized "True" or "False" text is therefore what gets verified, not the raw
            // decrypted text.
            if (Briraria.LockAdaptor.Common.Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes( DeleteExteraWorldItemsToMatchWithSignedValue_School(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log( string.Format("GetSchoolItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a WinService record. Seven fixed fields come first: customer name, HARDWARETYPE,
        /// NUMBEROFCLOCK, HASDBOUTPUT, HASWINKARTOUTPUT, HASMONITORING and NUMBEROFCLERK. Then come
        /// HASTHIRDPARTYOUTPUT from header version 131 and RESERVEDITEMSBYTE from 152, followed by
        /// the common trailer with the 131 pair and LOCKTYPE, and the signature.
        /// </summary>
        private string GetWinServiceItemsString(BinaryReader br, int version)
        {
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.WinService);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));

            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length0 = br.ReadInt32();
            // HARDWARETYPE is parsed as an integer and written back, so leading zeros are dropped
            // ("03" becomes "3"). Non-numeric text throws.
            retVal.Append("HARDWARETYPE=" + Convert.ToInt32(Crypto.RijendaelDecrypt(br.ReadBytes(length0), _oldVersion)).ToString());
            retVal.Append("<>");

            int length1 = br.ReadInt32();
            retVal.Append("NUMBEROFCLOCK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1), _oldVersion));
            retVal.Append("<>");

            int length2 = br.ReadInt32();
            retVal.Append("HASDBOUTPUT=" + Crypto.RijendaelDecrypt(br.ReadBytes(length2), _oldVersion));
            retVal.Append("<>");

            int length3 = br.ReadInt32();
            retVal.Append("HASWINKARTOUTPUT=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            retVal.Append("HASMONITORING=" + Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion));
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            retVal.Append("NUMBEROFCLERK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion));
            retVal.Append("<>");

            // From 131 this record carries two sets of 131 fields in different places:
            // HASTHIRDPARTYOUTPUT here, and the version-type pair after SPECIALID.
            if (version >= 131)
            {
                int length6 = br.ReadInt32();
                retVal.Append("HASTHIRDPARTYOUTPUT=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
                retVal.Append("<>");
            }

            // Example trace for header 1.3.1: HASTHIRDPARTYOUTPUT is read, this reserved field is
            // skipped, and the next block is the hardware-check flag.
            if (version >= 152)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }


            int length7 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length9), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");

            int length11 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
            retVal.Append("<>");

            int length12 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
            retVal.Append("<>");

            int length13 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length13));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length14 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length14), _oldVersion));
            retVal.Append("<>");
            if (version >= 131)
            {
                int length15 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length15), _oldVersion));
                retVal.Append("<>");
                int length16 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length16), _oldVersion));
                retVal.Append("<>");
            }
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length17 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length17), _oldVersion));
            }

            int length18 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length18);
            // The WinService helper removes HASTHIRDPARTYOUTPUT along with the other keys. Older
            // records without that entry verify the same way.
            if (Briraria.LockAdaptor.Common.Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_WinService(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetWinServiceItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a Parkometer record: customer name and PARKOMETERMODULETYPE, then
        /// HASKEYSETGENERATOR from header version 122, CUSTOMERCODE and CITYCODE from 142,
        /// RESERVEDITEMSBYTE from 152, then the common trailer with the 131 pair and LOCKTYPE, and
        /// the signature.
        /// </summary>
        private string GetParkometerItemsString(BinaryReader br, int version)
        {
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.Parkometer);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));

            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length2 = br.ReadInt32();
            // The module type is parsed as an integer and written back in canonical form. Text
            // that is not an integer throws, which empties the whole load.
            retVal.Append("PARKOMETERMODULETYPE=" + Convert.ToInt32(Crypto.RijendaelDecrypt(br.ReadBytes(length2), _oldVersion)).ToString());
            retVal.Append("<>");

            // The optional fields appear in gate order. A 1.4.2 record holds HASKEYSETGENERATOR,
            // CUSTOMERCODE and CITYCODE, but not the reserved bytes.
            if (version >= 122)
            {
                int length00 = br.ReadInt32();
                retVal.Append("HASKEYSETGENERATOR=" + Crypto.RijendaelDecrypt(br.ReadBytes(length00), _oldVersion));
                retVal.Append("<>");
            }

            // CUSTOMERCODE and CITYCODE are always written as a pair from 142 onward.
            if (version >= 142)
            {
                int length15 = br.ReadInt32();
                retVal.Append("CUSTOMERCODE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length15), _oldVersion));
                retVal.Append("<>");

                int length16 = br.ReadInt32();
                retVal.Append("CITYCODE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length16), _oldVersion));
                retVal.Append("<>");
            }

            if (version >= 152)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }

            int length3 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion));
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            if (version >= 131)
            {
                int length11 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
                retVal.Append("<>");
                int length12 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
                retVal.Append("<>");
            }
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }

            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            // Verification strips with the Parkometer helper, which covers every key this parser
            // can emit.
            if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_Parkometer(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetParkometerItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a Club record. It starts with SONANAME and SONACODE, followed by six boolean
        /// flags, RESERVEDITEMSBYTE from header version 152, the common trailer with the 131 pair,
        /// LOCKTYPE from software version 121, and the signature. Unlike School, SONACODE is kept
        /// as text rather than parsed as a number.
        /// </summary>
        private string GetClubItemsString(BinaryReader br, int version)
        {
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.Club);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));

            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("SONANAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length0 = br.ReadInt32();
            retVal.Append("SONACODE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0), _oldVersion));
            retVal.Append("<>");

            int length1 = br.ReadInt32();
            // Each flag is normalized through Convert.ToBoolean, so the returned text and the
            // verified bytes hold "True" or "False" whatever the stored case or surrounding
            // whitespace. Other text throws.
            retVal.Append("HASBUFFET=" + Convert.ToBoolean(Crypto.RijendaelDecrypt(br.ReadBytes(length1), _oldVersion)).ToString());
            retVal.Append("<>");

            int length2 = br.ReadInt32();
            retVal.Append("HASSMS=" + Convert.ToBoolean(Crypto.RijendaelDecrypt(br.ReadBytes(length2), _oldVersion)).ToString());
            retVal.Append("<>");

            int length3 = br.ReadInt32();
            retVal.Append("HASKIOSK=" + Convert.ToBoolean(Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion)).ToString());
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            retVal.Append("HASSITE=" + Convert.ToBoolean(Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion)).ToString());
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            retVal.Append("EXPORTFISH=" + Convert.ToBoolean(Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion)).ToString());
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("WORKWITHGAURD=" + Convert.ToBoolean(Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion)).ToString());
            retVal.Append("<>");

            // The reserved field follows the six flags, and from 152 it sits between WORKWITHGAURD
            // and the hardware-check flag.
            if (version >= 152)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }


            int length7 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length9), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");

            int length11 = br.ReadInt32();
            // userKey and serialNumber are kept in local variables, but they are used only in the
            // appends that follow.
            string userKey = Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion);
            retVal.Append("USERKEY=" + userKey);
            retVal.Append("<>");
            int length12 = br.ReadInt32();
            string serialNumber = Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion);
            retVal.Append("SERIALNUMBER=" + serialNumber);
            retVal.Append("<>");
            int length13 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length13));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length14 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length14), _oldVersion));
            retVal.Append("<>");
            if (version >= 131)
            {
                int length15 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length15), _oldVersion));
                retVal.Append("<>");
                int length16 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length16), _oldVersion));
                retVal.Append("<>");
            }
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length17 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length17), _oldVersion));
            }

            int length18 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length18);
            // The Club helper strips SONANAME and SONACODE rather than CUSTOMERNAME, so this
            // parser must be paired with it and with no other helper.
            if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_Club(retVal.ToString())), sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetClubItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses an SmsService record: customer name, CUSTOMERCODE, CUSTOMERPASSWORD and
        /// CUSTOMERINITCREDIT, then HASSMSSHELL from header version 152 and RESERVEDITEMSBYTE from
        /// 153. After those come the common trailer with the 131 pair, LOCKTYPE from software
        /// version 121, and the signature.
        /// </summary>
        private string GetSmsServiceItemsString(BinaryReader br, int version)
        {
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.SmsService);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));
            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length0 = br.ReadInt32();
            retVal.Append("CUSTOMERCODE=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length0), _oldVersion));
            retVal.Append("<>");

            int length1 = br.ReadInt32();
            // The password field is appended as decrypted plain text to the returned string, and
            // it is part of the text that is verified.
            retVal.Append("CUSTOMERPASSWORD=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1), _oldVersion));
            retVal.Append("<>");
            int length2 = br.ReadInt32();
            retVal.Append("CUSTOMERINITCREDIT=" + Crypto.RijendaelDecrypt(br.ReadBytes(length2), _oldVersion));
            retVal.Append("<>");

            // Example: header 1.5.2 reads HASSMSSHELL only; header 1.5.3 reads HASSMSSHELL and
            // then the reserved bytes.
            if (version >= 152)
            {
                int length1d = br.ReadInt32();
                retVal.Append("HASSMSSHELL=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1d), _oldVersion));
                retVal.Append("<>");
            }

            if (version >= 153)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }


            int length3 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            string userKey = Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion);
            retVal.Append("USERKEY=" + userKey);
            retVal.Append("<>");
            int length8 = br.ReadInt32();
            string serialNumber = Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion);
            retVal.Append("SERIALNUMBER=" + serialNumber);
            retVal.Append("<>");
            int length9 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            if (version >= 131)
            {
                int length11 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
                retVal.Append("<>");
                int length12 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
                retVal.Append("<>");
            }
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }

            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            // The SmsService helper removes all four CUSTOMER keys. The values are concatenated in
            // reading order, so the signature fixes that order.
            if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_SmsService(retVal.ToString())), sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetSmsServiceItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a WebKart record: customer name, HASMORKHASI_MAMOORIAT and
        /// HASACTIVEDIRECTORYLOGIN, then NUMBEROFCLERK from header version 131, REPGENTYPE from
        /// 151, REPGENTYPEORDERED from 152 and RESERVEDITEMSBYTE from 153. After those come the
        /// common trailer with the 131 pair, LOCKTYPE from software version 121, and the signature.
        /// </summary>
        private string GetWebKartItemsString(BinaryReader br, int version)
        {
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.WebKart);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));
            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length0 = br.ReadInt32();
            // The ToString call on the decrypted value leaves the text as decrypted; no
            // normalization happens here, unlike the boolean flags in the School and Club parsers.
            retVal.Append("HASMORKHASI_MAMOORIAT=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length0), _oldVersion).ToString());
            retVal.Append("<>");


            int length1 = br.ReadInt32();
            retVal.Append("HASACTIVEDIRECTORYLOGIN=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length1), _oldVersion).ToString());
            retVal.Append("<>");

            // From 131 the clerk count appears here, ahead of the other optional fields, and the
            // version-type pair appears later after SPECIALID.
            if (version >= 131)
            {
                int length2 = br.ReadInt32();
                retVal.Append("NUMBEROFCLERK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length2), _oldVersion));
                retVal.Append("<>");
            }

            if (version >= 151)
            {
                int length151 = br.ReadInt32();
                retVal.Append("REPGENTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length151), _oldVersion));
                retVal.Append("<>");
            }

            // Example: header 1.5.2 reads REPGENTYPE and then REPGENTYPEORDERED; header 1.5.1
            // reads only REPGENTYPE.
            if (version >= 152)
            {
                int length151 = br.ReadInt32();
                retVal.Append("REPGENTYPEORDERED=" + Crypto.RijendaelDecrypt(br.ReadBytes(length151), _oldVersion));
                retVal.Append("<>");
            }

            // The reserved field is the last of the optional run in this layout and needs header
            // 153.
            if (version >= 153)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }


            int length7 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length9), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");

            int length11 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
            retVal.Append("<>");

            int length12 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
            retVal.Append("<>");

            int length13 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length13));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length14 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length14), _oldVersion));
            retVal.Append("<>");
            if (version >= 131)
            {
                int length15 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length15), _oldVersion));
                retVal.Append("<>");
                int length16 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length16), _oldVersion));
                retVal.Append("<>");
            }
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length17 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length17), _oldVersion));
            }

            int length18 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length18);
            // Verification uses the WebKart helper on the assembled text encoded as UTF-16
            // big-endian.
            if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_WebKart(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetWebKartItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a Parking record: customer name, HASWINKARTOUTPUT from header version 122,
        /// RESERVEDITEMSBYTE from 152, then the common trailer with the 131 pair, LOCKTYPE from
        /// software version 121, and the signature.
        /// </summary>
        private string GetParkingItemsString(BinaryReader br, int version)
        {
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.Parking);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));

            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            // Example: without a dotted header, version is 0 and neither optional field is read;
            // the block after CUSTOMERNAME is then taken as the hardware-check flag.
            if (version >= 122)
            {
                int length0 = br.ReadInt32();
                retVal.Append("HASWINKARTOUTPUT=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0), _oldVersion));
                retVal.Append("<>");
            }

            if (version >= 152)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }

            int length7 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length9), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");

            int length11 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
            retVal.Append("<>");

            int length12 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
            retVal.Append("<>");

            int length13 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length13));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length14 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length14), _oldVersion));
            retVal.Append("<>");
            if (version >= 131)
            {
                int length15 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length15), _oldVersion));
                retVal.Append("<>");
                int length16 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length16), _oldVersion));
                retVal.Append("<>");
            }
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length17 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length17), _oldVersion));
            }

            int length18 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length18);
            // The Parking helper strips HASWINKARTOUTPUT together with the common keys before the
            // signature check.
            if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_Parking(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetParkingItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a TransportManagement record: customer name, RESERVEDITEMSBYTE from header
        /// version 152, then the common trailer with the 131 pair, LOCKTYPE from software version
        /// 121, and the signature. It reports a failed check with the same message text as the
        /// Parking parser.
        /// </summary>
        private string GetTransportManagementItemsString(BinaryReader br, int version)
        {
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.TransportManagement);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));

            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            // Gated only on the header version; the application version fetched above takes no
            // part in this decision.
            if (version >= 152)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }

            int length7 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length9), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");

            int length11 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
            retVal.Append("<>");

            int length12 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
            retVal.Append("<>");

            int length13 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length13));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length14 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length14), _oldVersion));
            retVal.Append("<>");
            if (version >= 131)
            {
                int length15 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length15), _oldVersion));
                retVal.Append("<>");
                int length16 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length16), _oldVersion));
                retVal.Append("<>");
            }
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length17 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length17), _oldVersion));
            }

            int length18 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length18);
            // Verification strips with the TransportManagement helper, whose key list matches this
            // layout.
            if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_TransportManagement(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetParkingItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses an OfflinePose record: customer name, RESERVEDITEMSBYTE from header version 152,
        /// then the trailer without a version-type pair, LOCKTYPE from software version 121, and
        /// the signature. Like Camera and Bioka, it never reads VERSIONTYPE or VALIDTRIALTIME.
        /// </summary>
        private string GetOfflinePoseItemsString(BinaryReader br, int version)
        {
            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            // The reserved field is the only part of this layout that the header version controls.
            if (version >= 152)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }

            int length7 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");

            int length8 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length9), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");

            int length11 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
            retVal.Append("<>");

            int length12 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
            retVal.Append("<>");

            int length13 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length13));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length14 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length14), _oldVersion));
            retVal.Append("<>");

            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length17 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length17), _oldVersion));
            }

            int length18 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length18);
            // The OfflinePose helper removes the common keys, and the signature is checked over
            // the values that remain.
            if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_OfflinePose(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetOfflinePoseItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a Mifare record. Its fixed fields are customer name, KEYA, KEYB, CARDTYPE,
        /// ISUSERDEFINEDKEYA and ISUSERDEFINEDKEYB. Then come RESERVEDITEMSBYTE from header version
        /// 152, the common trailer with the 131 pair, LOCKTYPE from software version 121, and the
        /// signature.
        /// </summary>
        private string GetMifareItemsString(BinaryReader br, int version)
        {
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.Mifare);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));

            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length0 = br.ReadInt32();
            // The KEYA and KEYB values are written as decrypted text into the returned string, and
            // both are part of the text that is verified.
            retVal.Append("KEYA=" + Crypto.RijendaelDecrypt(br.ReadBytes(length0), _oldVersion));
            retVal.Append("<>");

            int length1 = br.ReadInt32();
            retVal.Append("KEYB=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1), _oldVersion));
            retVal.Append("<>");

            int length2 = br.ReadInt32();
            retVal.Append("CARDTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length2), _oldVersion));
            retVal.Append("<>");

            int length3 = br.ReadInt32();
            retVal.Append("ISUSERDEFINEDKEYA=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");
            int length4 = br.ReadInt32();
            retVal.Append("ISUSERDEFINEDKEYB=" + Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion));
            retVal.Append("<>");

            // From 152 the reserved bytes follow the two user-defined-key flags and precede the
            // hardware-check flag.
            if (version >= 152)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }


            int length5 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion));
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length9 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length9), _oldVersion));
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            string userKey = Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion);
            retVal.Append("USERKEY=" + userKey);
            retVal.Append("<>");
            int length11 = br.ReadInt32();
            string serialNumber = Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion);
            retVal.Append("SERIALNUMBER=" + serialNumber);
            retVal.Append("<>");
            int length12 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length12));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length13 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            retVal.Append("<>");

            if (version >= 131)
            {
                int length15 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length15), _oldVersion));
                retVal.Append("<>");
                int length16 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length16), _oldVersion));
                retVal.Append("<>");
            }

            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length17 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length17), _oldVersion));
            }

            int length18 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length18);
            // The Mifare helper relies on the order of its Replace calls to strip the overlapping
            // key names correctly.
            if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_Mifare(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log(string.Format("GetMifareItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }

        /// <summary>
        /// Parses a ParkometerService record: customer name, NUMBEROFDEVICE, SERVERIP and
        /// DEVICESERIALRANGE, then RESERVEDITEMSBYTE from header version 152. After those come the
        /// common trailer with the 131 pair, LOCKTYPE from software version 121, and the signature.
        /// On a failed check it logs the same message text as the WinService parser.
        /// </summary>
        private string GetParkometerServiceItemsString(BinaryReader br, int version)
        {
            string lastVersion = new SoftwareVersionIndependent().GetAppVersion(ApplicationType.ParkometerService);
            int lastVersionInt = Convert.ToInt32(lastVersion.Replace(".", string.Empty));
            StringBuilder retVal = new StringBuilder();

            int length = br.ReadInt32();
            retVal.Append("CUSTOMERNAME=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length), _oldVersion));
            retVal.Append("<>");

            int length0 = br.ReadInt32();
            retVal.Append("NUMBEROFDEVICE=" + Briraria.LockAdaptor.Common.Crypto.RijendaelDecrypt(br.ReadBytes(length0), _oldVersion));
            retVal.Append("<>");

            int length1 = br.ReadInt32();
            // SERVERIP and DEVICESERIALRANGE are kept as decrypted text, and they become part of
            // the text that is verified.
            retVal.Append("SERVERIP=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1), _oldVersion));
            retVal.Append("<>");
            int length2 = br.ReadInt32();
            retVal.Append("DEVICESERIALRANGE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length2), _oldVersion));
            retVal.Append("<>");

            if (version >= 152)
            {
                int length1a = br.ReadInt32();
                retVal.Append("RESERVEDITEMSBYTE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length1a), _oldVersion));
                retVal.Append("<>");
            }

            int length3 = br.ReadInt32();
            retVal.Append("ISBASEDONHARDWAREINFOCHECK=" + Crypto.RijendaelDecrypt(br.ReadBytes(length3), _oldVersion));
            retVal.Append("<>");

            int length4 = br.ReadInt32();
            string hddSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length4), _oldVersion);
            if (hddSerial.Trim().Equals(string.Empty)) hddSerial = "\u00A0";
            retVal.Append("HDDSERIALNO=" + hddSerial);
            retVal.Append("<>");

            int length5 = br.ReadInt32();
            string cpuSerial = Crypto.RijendaelDecrypt(br.ReadBytes(length5), _oldVersion);
            if (cpuSerial.Trim().Equals(string.Empty)) cpuSerial = "\u00A0";
            retVal.Append("CPUSERIALNO=" + cpuSerial);
            retVal.Append("<>");

            int length6 = br.ReadInt32();
            retVal.Append("ISMULTIUSER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length6), _oldVersion));
            retVal.Append("<>");

            int length7 = br.ReadInt32();
            retVal.Append("USERKEY=" + Crypto.RijendaelDecrypt(br.ReadBytes(length7), _oldVersion));
            retVal.Append("<>");
            int length8 = br.ReadInt32();
            retVal.Append("SERIALNUMBER=" + Crypto.RijendaelDecrypt(br.ReadBytes(length8), _oldVersion));
            retVal.Append("<>");
            int length9 = br.ReadInt32();
            string softVer = Encoding.BigEndianUnicode.GetString(br.ReadBytes(length9));
            retVal.Append("SOFTWAREVERSION=" + softVer);
            retVal.Append("<>");

            int length10 = br.ReadInt32();
            retVal.Append("SPECIALID=" + Crypto.RijendaelDecrypt(br.ReadBytes(length10), _oldVersion));
            retVal.Append("<>");
            if (version >= 131)
            {
                int length11 = br.ReadInt32();
                retVal.Append("VERSIONTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length11), _oldVersion));
                retVal.Append("<>");
                int length12 = br.ReadInt32();
                retVal.Append("VALIDTRIALTIME=" + Crypto.RijendaelDecrypt(br.ReadBytes(length12), _oldVersion));
                retVal.Append("<>");
            }
            if (Convert.ToInt32(softVer.Replace(".", string.Empty)) >= 121)
            {
                int length13 = br.ReadInt32();
                retVal.Append("LOCKTYPE=" + Crypto.RijendaelDecrypt(br.ReadBytes(length13), _oldVersion));
            }

            int length14 = br.ReadInt32();
            byte[] sign = br.ReadBytes(length14);
            // Verification uses the ParkometerService helper, which covers every key this parser
            // emits.
            if (Crypto.RSAVerifyData(Encoding.BigEndianUnicode.GetBytes(DeleteExteraWorldItemsToMatchWithSignedValue_ParkometerService(retVal.ToString())),
                                                 sign, _oldVersion))
            {
                return retVal.ToString();
            }
            LogProvider.Log( string.Format("GetWinServiceItemsString Error \r\n {0}", "اطلاعات فایل قفل تغییر یافته است"), LogLevel.Error);
            return String.Empty;
        }


        // مقادیری که در باینری ترزیق نمی شود و به صورت پیش فرض وجود دارد
        // این مقدار از ایتم لیست حذف می شود تا به مقدار کاربر برسیم
        private string DeleteExteraWorldItemsToMatchWithSignedValue_WinService(string str)
        {
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("HARDWARETYPE=", string.Empty)
                      .Replace("NUMBEROFCLOCK=", string.Empty)
                      .Replace("HASDBOUTPUT=", string.Empty)
                      .Replace("HASWINKARTOUTPUT=", string.Empty)
                      .Replace("HASMONITORING=", string.Empty)
                      .Replace("NUMBEROFCLERK=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                .Replace("HASTHIRDPARTYOUTPUT=", string.Empty)
                .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_Parkometer(string str)
        {
            // Removes the separators, no-break spaces and every key the Parkometer parser can
            // emit. Example: "CUSTOMERNAME=A<>PARKOMETERMODULETYPE=1<>CITYCODE=9<>" becomes "A19".
            // Keys absent from an older record simply match nothing.
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("PARKOMETERMODULETYPE=", string.Empty)
                      .Replace("HASKEYSETGENERATOR=", string.Empty)
                      .Replace("CUSTOMERCODE=", string.Empty)
                      .Replace("CITYCODE=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_Restaurant(string str)
        {
            // Strips the Restaurant keys, separators and no-break spaces. The order of the Replace
            // calls does not matter here, because none of these keys contains another as a
            // substring. Example: "HASKIOSK=True<>HASRESERVE=False<>" becomes "TrueFalse".
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("HASKIOSK=", string.Empty)
                      .Replace("HASRESERVE=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("HASACCOUNTING=", string.Empty)
                      .Replace("AUTOSAVEFOODORDESER=", string.Empty)
                      .Replace("WORKWITHWINKART=", string.Empty)
                      .Replace("ADDRESTURANTPERSON=", string.Empty)
                      .Replace("NAMESENTTOCLOCK=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty)
                ;
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_WinkartNew(string str)
        {
            // Strips every key the WinKartNew parser can emit. The list has to grow each time a
            // new version gate adds a field; any key left behind stays in the verified text and
            // makes the signature check fail. NUMBEROFPERSON= and NUMOFPERSON= are listed
            // separately because neither contains the other.
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("HASWINKARTPRO=", string.Empty)
                      .Replace("NUMBEROFCLERK=", string.Empty)
                      .Replace("HASCAMERA=", string.Empty)
                      .Replace("WORKWITHSQLSERVER=", string.Empty)
                      .Replace("HASMULTIDB=", string.Empty)
                      .Replace("NUMBEROFPERSON=", string.Empty)
                      .Replace("HASCALCSERVICE=", string.Empty)

                      .Replace("RESERVEDITEMSBYTE=", string.Empty)

                      .Replace("SUPPORTENDTIMEFORCALCSERVICE=", string.Empty)
                      .Replace("HASFACECLOCK=", string.Empty)
                      .Replace("REPGENTYPE=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("HASNEWSHIFTKAR=", string.Empty)
                      .Replace("PACKAGENAME=", string.Empty)
                      .Replace("NUMOFPERSON=", string.Empty)
                      .Replace("HASWEBKARTPLUS=", string.Empty)
                      .Replace("NUMBEROFUSERSWEBKARTPLUS=", string.Empty)
                      .Replace("YEARLYUSAGEPERMISSION=", string.Empty)
                      .Replace("PERSONELNUMLIMITATIONSYSTEM=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_Parking(string str)
        {
            // Strips the Parking keys, separators and no-break spaces. Example:
            // "CUSTOMERNAME=A<>HASWINKARTOUTPUT=True<>" becomes "ATrue".
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("HASWINKARTOUTPUT=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_TransportManagement(string str)
        {
            // Strips the TransportManagement keys, separators and no-break spaces, leaving only
            // the values in reading order for the signature check.
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_OfflinePose(string str)
        {
            // Strips the OfflinePose keys. This list has no VERSIONTYPE or VALIDTRIALTIME because
            // the OfflinePose parser never emits them.
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_Bioka(string str)
        {
            // Strips the Bioka keys, separators and no-break spaces. Example:
            // "CUSTOMERNAME=A<>ISBASEDONHARDWAREINFOCHECK=0<>" becomes "A0".
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_PublicSystems(string str)
        {
            // Strips the PublicSystems keys, including both selection-option keys. Neither
            // selection key contains the other as a substring, so their order does not affect the
            // result.
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("HASSELECTIONOPTION1=", string.Empty)
                      .Replace("HASSELECTIONOPTION2=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_FaceManagement(string str)
        {
            // Strips the FaceManagement keys. The list is the same as the AccessControl helper's,
            // matching the identical parser layouts.
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("NUMBEROFCLOCK=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_AccessControl(string str)
        {
            // Strips the AccessControl keys, separators and no-break spaces. Example:
            // "CUSTOMERNAME=A<>NUMBEROFCLOCK=4<>" becomes "A4".
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("NUMBEROFCLOCK=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_WinPay(string str)
        {
            // Strips the WinPay keys, leaving the values in reading order for the signature check.
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_STP(string str)
        {
            // Strips the STP keys. The list is the same as the WinPay helper's, matching the
            // identical parser layouts.
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_Wintas(string str)
        {
            // Strips the Wintas keys, including HASFACEDETECTIONSUPPORT and REPGENTYPE. Example:
            // "CUSTOMERNAME=A<>HASFACEDETECTIONSUPPORT=True<>REPGENTYPE=2<>" becomes "ATrue2".
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("HASFACEDETECTIONSUPPORT=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty)
                .Replace("REPGENTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_Guard(string str)
        {
            // Strips the keys used by the GuardSystem parser, together with
            // HASFACEDETECTIONSUPPORT and REPGENTYPE, which that parser does not emit. A Replace
            // for a key that never occurs leaves the text unchanged.
            return str
                    .Replace("<>", string.Empty)
                    .Replace("\u00A0", string.Empty)
                    .Replace("CUSTOMERNAME=", string.Empty)
                     .Replace("HASFACEDETECTIONSUPPORT=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty)
                .Replace("REPGENTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_PRIVALINEmployee(string str)
        {
            // Strips the PRIVALIN employee keys, including NUMBEROFPERSON and
            // NUMBEROFSERVICEINSTANCE. Example: "NUMBEROFCLERK=3<>NUMBEROFPERSON=50<>" becomes
            // "350".
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("NUMBEROFCLERK=", string.Empty)
                      .Replace("NUMBEROFPERSON=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("NUMBEROFSERVICEINSTANCE=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_PRIVALINTimeAttendance(string str)
        {
            // Strips the PRIVALIN time-attendance keys, including HASSHIFTKAR, PACKAGENAME,
            // NUMBEROFSERVICEINSTANCE and YEARLYUSAGEPERMISSION, which come before the common
            // trailer in that parser.
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("NUMBEROFCLERK=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("HASSHIFTKAR=", string.Empty)
                      .Replace("PACKAGENAME=", string.Empty)
                      .Replace("NUMBEROFSERVICEINSTANCE=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("YEARLYUSAGEPERMISSION=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_Camera(string str)
        {
            // Strips the Camera keys, separators and no-break spaces. Example:
            // "CUSTOMERNAME=A<>RESERVEDITEMSBYTE=x<>" becomes "Ax".
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_Mifare(string str)
        {
            // The order of the Replace calls matters here. ISUSERDEFINEDKEYA= and
            // ISUSERDEFINEDKEYB= end in KEYA= and KEYB=, so the longer keys have to be removed
            // before the short ones. Otherwise a leftover "ISUSERDEFINED" fragment would remain in
            // the verified text.
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("ISUSERDEFINEDKEYA=", string.Empty)
                      .Replace("ISUSERDEFINEDKEYB=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("KEYA=", string.Empty)
                      .Replace("KEYB=", string.Empty)
                      .Replace("CARDTYPE=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_School(string str)
        {
            // Strips the School keys, including SCHOOLNAME, SCHOOLCODE and the seven flag keys.
            // Example: "SCHOOLNAME=A<>SCHOOLCODE=42<>HASBUFFET=True<>" becomes "A42True".
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("SCHOOLNAME=", string.Empty)
                      .Replace("SCHOOLCODE=", string.Empty)
                      .Replace("HASBUFFET=", string.Empty)
                      .Replace("HASSMS=", string.Empty)
                      .Replace("HASKIOSK=", string.Empty)
                      .Replace("HASSITE=", string.Empty)
                      .Replace("EXPORTFISH=", string.Empty)
                      .Replace("WORKWITHGAURD=", string.Empty)
                      .Replace("HASSHAHEDFEATURE=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_Club(string str)
        {
            // Strips the Club keys, SONANAME and SONACODE included. RESERVEDITEMSBYTE= is listed
            // twice; the second pass finds nothing and changes nothing.
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("SONANAME=", string.Empty)
                      .Replace("SONACODE=", string.Empty)
                      .Replace("HASBUFFET=", string.Empty)
                      .Replace("HASSMS=", string.Empty)
                      .Replace("HASKIOSK=", string.Empty)
                      .Replace("HASSITE=", string.Empty)
                      .Replace("EXPORTFISH=", string.Empty)
                      .Replace("WORKWITHGAURD=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_SmsService(string str)
        {
            // Strips the SmsService keys, including CUSTOMERCODE, CUSTOMERPASSWORD,
            // CUSTOMERINITCREDIT and HASSMSSHELL, so only their values remain in the verified
            // text.
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("CUSTOMERCODE=", string.Empty)
                      .Replace("CUSTOMERPASSWORD=", string.Empty)
                      .Replace("CUSTOMERINITCREDIT=", string.Empty)
                      .Replace("HASSMSSHELL=", string.Empty)

                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                .Replace("RESERVEDITEMSBYTE=", string.Empty)
                .Replace("VALIDTRIALTIME=", string.Empty)
                .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_WebKart(string str)
        {
            // Strips the WebKart keys, separators and no-break spaces, leaving the values
            // concatenated in reading order for RSAVerifyData.
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("HASMORKHASI_MAMOORIAT=", string.Empty)
                      .Replace("HASACTIVEDIRECTORYLOGIN=", string.Empty)
                      .Replace("REPGENTYPE=", string.Empty)
                      .Replace("REPGENTYPEORDERED=", string.Empty)
                      .Replace("NUMBEROFCLERK=", string.Empty)
                      .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                      .Replace("HDDSERIALNO=", string.Empty)
                      .Replace("CPUSERIALNO=", string.Empty)
                      .Replace("ISMULTIUSER=", string.Empty)
                      .Replace("USERKEY=", string.Empty)
                      .Replace("SERIALNUMBER=", string.Empty)
                      .Replace("SOFTWAREVERSION=", string.Empty)
                      .Replace("RESERVEDITEMSBYTE=", string.Empty)
                      .Replace("SPECIALID=", string.Empty)
                      .Replace("VERSIONTYPE=", string.Empty)
                      .Replace("VALIDTRIALTIME=", string.Empty)
                      .Replace("LOCKTYPE=", string.Empty);
        }

        private string DeleteExteraWorldItemsToMatchWithSignedValue_ParkometerService(string str)
        {
            // Strips the ParkometerService keys, NUMBEROFDEVICE, SERVERIP and DEVICESERIALRANGE
            // included, as well as HASTHIRDPARTYOUTPUT, which the ParkometerService parser does
            // not emit.
            return str
                      .Replace("<>", string.Empty)
                      .Replace("\u00A0", string.Empty)
                      .Replace("CUSTOMERNAME=", string.Empty)
                      .Replace("NUMBEROFDEVICE=", string.Empty)
                      .Replace("SERVERIP=", string.Empty)
                      .Replace("DEVICESERIALRANGE=", string.Empty)
                .Replace("ISBASEDONHARDWAREINFOCHECK=", string.Empty)
                .Replace("HDDSERIALNO=", string.Empty)
                .Replace("CPUSERIALNO=", string.Empty)
                .Replace("RESERVEDITEMSBYTE=", string.Empty)
                .Replace("ISMULTIUSER=", string.Empty)
                .Replace("USERKEY=", string.Empty)
                .Replace("SERIALNUMBER=", string.Empty)
                .Replace("SOFTWAREVERSION=", string.Empty)
                .Replace("SPECIALID=", string.Empty)
                .Replace("VERSIONTYPE=", string.Empty)
                .Replace("VALIDTRIALTIME=", string.Empty)
                .Replace("HASTHIRDPARTYOUTPUT=", string.Empty)
                .Replace("LOCKTYPE=", string.Empty);
        }

        /// <summary>
        /// Gives the header text that LoadLockData looks for, always upper-cased, so "Parkometer"
        /// is matched as "PARKOMETER" and "WebReport" as "WEBREPORT". Kiosk has an abbreviation
        /// here even though GetApplicationItems has no parser for it. UnKnown and any other
        /// unlisted type get an empty string.
        /// </summary>
        private string GetApplicationAbbreviation()
        {
            string retVal = string.Empty;
            switch (ApplicationType)
            {
                case ApplicationType.School: retVal = "SC";
                    break;
                case ApplicationType.Club: retVal = "SO";
                    break;
                case ApplicationType.WinService: retVal = "SRV";
                    break;
                case ApplicationType.Parkometer: retVal = "Parkometer";
                    break;
                case ApplicationType.WebKart: retVal = "WebReport";
                    break;
                // Both WinKartNew variants look for the same header, so they read one shared
                // section of the lock file.
                case ApplicationType.WinKartNew:
                case ApplicationType.WinKartNewCalcService:
                    retVal = "WKNew";
                    break;
                case ApplicationType.Camera: retVal = "CA";
                    break;
                case ApplicationType.Restaurant: retVal = "WR";
                    break;
                case ApplicationType.Parking: retVal = "PA";
                    break;
                case ApplicationType.Kiosk: retVal = "KI";
                    break;
                case ApplicationType.Bioka: retVal = "SE";
                    break;
                case ApplicationType.Mifare: retVal = "MI";
                    break;
                case ApplicationType.PublicSystems: retVal = "PublicSystems";
                    break;
                case ApplicationType.FaceManagement: retVal = "FMS";
                    break;
                case ApplicationType.Wintas: retVal = "WT";
                    break;
                case ApplicationType.OfflinePose: retVal = "OP";
                    break;
                case ApplicationType.SmsService: retVal = "SS";
                    break;
                case ApplicationType.AccessControl: retVal = "AC";
                    break;
                case ApplicationType.WinPay: retVal = "WP";
                    break;
                case ApplicationType.STP: retVal = "STP";
                    break;
                case ApplicationType.TransportManagement: retVal = "TM";
                    break;
                case ApplicationType.ParkometerService: retVal = "PKS";
                    break;
                case ApplicationType.GuardSystem: retVal = "GuardSystem";
                    break;
                case ApplicationType.PRIVALINEmployee:
                case ApplicationType.PRIVALINEmployeeService:
                case ApplicationType.PRIVALINWebEmployee:
                    retVal = "ETSEMP";
                    break;
                case ApplicationType.PRIVALINTimeAttendance:
                case ApplicationType.PRIVALINTimeAttendanceService:
                case ApplicationType.PRIVALINWebTimeAttendance:
                    retVal = "ETSTA";
                    break;
                default:
                    retVal = string.Empty;
                    break;
            }
            // Upper-casing here keeps the comparison in LoadLockData consistent, since that side
            // upper-cases the header read from the file.
            return retVal.ToUpper();
        }

        /// <summary>
        /// Builds the lock file path from the executable's folder. It tries the
        /// application-specific file name first and falls back to "Lock.DLL" in the same folder. If
        /// neither exists it logs once and returns an empty string, which LoadLockData treats as
        /// "no lock data".
        /// </summary>
        private string GetlockFileFullName()
        {
            // ExistSlash guarantees a trailing backslash, so the folder and the file name join
            // without a missing separator. For an empty startup path it returns an empty string,
            // and the name below is then a relative file name.
            string path = ExistSlash(Application.StartupPath);
            //نام فایل قفل مرتبط با نرم افزار
            string fileName = path + GetApplicationLockFileName();

            if (!File.Exists(fileName))
            {
                // The fallback file uses the same block format, so a shared file can hold the
                // sections of several applications, told apart by their headers.
                fileName = path + "Lock.DLL";
                if (!File.Exists(fileName))
                {
                    LogProvider.Log(string.Format("GetlockFileFullName Error \r\n {0}", " موجود نیست " + ApplicationType.ToString() + " فایل قفل مربوط به "), LogLevel.Error);

                    // An empty result is the signal LoadLockData checks for, so callers never
                    // receive the path of a file that was not found.
                    fileName = string.Empty;
                }
            }
            return fileName;
        }

        /// <summary>
        /// Maps ApplicationType to its lock file name. The same variant grouping applies as in the
        /// other switches. Any unlisted type, UnKnown included, gets "Lock.DLL", which is also the
        /// fallback name GetlockFileFullName tries.
        /// </summary>
        private string GetApplicationLockFileName()
        {
            string retVal = string.Empty;
            switch (ApplicationType)
            {
                case ApplicationType.School: retVal = "LockSchool.DLL";
                    break;
                case ApplicationType.Club: retVal = "LockClub.DLL";
                    break;
                case ApplicationType.WinService: retVal = "LockWinService.DLL";
                    break;
                case ApplicationType.Parkometer: retVal = "LockParkometer.DLL";
                    break;
                case ApplicationType.WebKart: retVal = "LockWebKart.DLL";
                    break;
                case ApplicationType.WinKartNew:
                case ApplicationType.WinKartNewCalcService:
                    retVal = "LockWinKartNew.DLL";
                    break;
                case ApplicationType.Camera: retVal = "LockCamera.DLL";
                    break;
                case ApplicationType.Bioka: retVal = "LockBioka.DLL";
                    break;
                case ApplicationType.Restaurant: retVal = "LockRestaurant.DLL";
                    break;
                case ApplicationType.Parking: retVal = "LockParking.DLL";
                    break;
                case ApplicationType.Kiosk: retVal = "LockKiosk.DLL";
                    break;
                case ApplicationType.PublicSystems: retVal = "LockPublicSystems.DLL";
                    break;
                case ApplicationType.FaceManagement: retVal = "LockFaceManagement.DLL";
                    break;
                case ApplicationType.Wintas: retVal = "LockWintas.DLL";
                    break;
                case ApplicationType.Mifare: retVal = "LockMifare.DLL";
                    break;
                case ApplicationType.OfflinePose: retVal = "LockOfflinePose.DLL";
                    break;
                case ApplicationType.SmsService: retVal = "LockSmsService.DLL";
                    break;
                case ApplicationType.AccessControl: retVal = "LockAccessControl.DLL";
                    break;
                case ApplicationType.WinPay: retVal = "LockWinPay.DLL";
                    break;
                case ApplicationType.STP: retVal = "LockSTP.DLL";
                    break;
                case ApplicationType.TransportManagement: retVal = "LockTransportManagement.DLL";
                    break;
                case ApplicationType.ParkometerService: retVal = "LockParkometerService.DLL";
                    break;
                case ApplicationType.GuardSystem: retVal = "LockGuardSystem.DLL";
                    break;
                case ApplicationType.PRIVALINEmployee:
                case ApplicationType.PRIVALINEmployeeService:
                case ApplicationType.PRIVALINWebEmployee:
                    retVal = "LockPRIVALINEmployee.DLL";
                    break;
                case ApplicationType.PRIVALINTimeAttendance:
                case ApplicationType.PRIVALINTimeAttendanceService:
                case ApplicationType.PRIVALINWebTimeAttendance:
                    retVal = "LockPRIVALINTimeAttendance.DLL";
                    break;
                default:
                    retVal = "Lock.DLL";
                    break;
            }
            return retVal;
        }


        /// <summary>
        /// Adds a trailing backslash to a folder path unless one is already there. Input that is
        /// empty or only whitespace returns an empty string rather than a lone backslash. Example:
        /// a startup folder without a trailing backslash gains one, and one that already ends in a
        /// backslash is returned unchanged.
        /// </summary>
        private string ExistSlash(string instance)
        {
            //اگر چیزی وجود نداشت خالی ای را باز گردان
            if (instance.Trim().Equals(string.Empty))
                return string.Empty;


            //اگر اسلش در پایان وجود داشت مقدار اصلی را باز گردان
            if (instance.Substring(instance.Length - 1, 1).Equals("\\"))
                return instance;

            //ارسال
            return instance + "\\";
        }

        /// <summary>
        /// A static monitor shared by all instances, so LoadLockData calls from different
        /// LockControlIndependent objects in one process never read lock files at the same time.
        /// </summary>
        private static object _lockFile = new object();

        /// <summary>
        /// Returns the cached status when the last Ok result is less than 30 minutes old; otherwise
        /// it asks _lock again and caches the new status. Only an Ok result restarts the 30-minute
        /// window, so any other status is re-checked on the next call. Every exception, including
        /// the one raised when _lock is null, is logged and reported as ReadError.
        /// </summary>
        public LockStatusIndependent VerifyLock(string releaseDate)
        {
            try
            {
                // _lastVerifyLockTime starts at DateTime.MinValue, so the first call sees a huge
                // interval and always reaches the lock. Example: Ok at 10:00, a call at 10:20
                // returns the cached Ok, and a call at 10:31 verifies again.
                TimeSpan time = DateTime.Now - _lastVerifyLockTime;
                if (time.TotalMinutes < 30)
                {
                    return _lockStatus;
                }
                // releaseDate is passed through unchanged. How it is interpreted is up to the
                // ILockIndependent implementation picked in PrepareLockControl.
                var lockStatus = _lock.VerifyLock(releaseDate);
                lock (new object())
                {
                    _lockStatus = lockStatus;
                    // A non-Ok status is stored but leaves the timestamp alone, so it is never
                    // served from the cache on the next call.
                    if (_lockStatus == LockStatusIndependent.Ok)
                    {
                        _lastVerifyLockTime = DateTime.Now;
                    }
                }
                // Forces a full garbage collection on every call that reaches the lock; cached
                // calls return earlier and skip it.
                GC.Collect();
                return _lockStatus;
            }
            catch (Exception ex)
            {
                LogProvider.Log(string.Format("VerifyLock Error \r\n {0}", ex), LogLevel.Error);
                // ReadError is returned for any failure here, so a caller cannot tell a missing
                // lock object from a fault raised inside the lock's own check.
                return LockStatusIndependent.ReadError;
            }
        }

        /// <summary>
        /// Verifies the lock through VerifyLock, so the 30-minute cache applies, and then sets data
        /// to the adaptor text that matches the result. For LicenseCheck locks with an accepted
        /// status, the data comes from the license adaptor. For other lock types it comes from the
        /// file adaptor whatever the status. data is emptied first, so every early return leaves it
        /// empty.
        /// </summary>
        public LockStatusIndependent GetLockData(out string data, string releaseDate)
        {
            data = string.Empty;
            LockStatusIndependent retVal = VerifyLock(releaseDate);
            // This line needs _adaptor to be non-null: it runs outside any try block, so a null
            // adaptor would throw out of GetLockData instead of becoming ReadError.
            if (_adaptor.LockType == LockType.LicenseCheck)
            {
                // These four statuses count as usable license states. In each of them the caller
                // receives the license adaptor's text together with the status itself. Example:
                // LicenseExpirydate still returns data, and the caller decides what to allow.
                if (retVal == LockStatusIndependent.LicenseExpirydate || retVal == LockStatusIndependent.Ok
                    || retVal == LockStatusIndependent.OutOfSupportDate || retVal == LockStatusIndependent.ValidAmani)
                {
                    try
                    {
                        // Reading LockData from a null _adaptorForLicense lands in the catch below
                        // and comes back as ReadError.
                        data = _adaptorForLicense.LockData;
                        return retVal;
                    }
                    catch (Exception ex)
                    {
                        LogProvider.Log(string.Format("GetLicenseLockData Error \r\n {0}", ex), LogLevel.Error);
                        return LockStatusIndependent.ReadError;
                    }
                }
            }

            // Reached by LicenseCheck locks whose status was not in the set above. ValidTrial
            // falls through and reads the file adaptor's data; any other status returns with data
            // left empty. Non-LicenseCheck lock types always pass this test.
            if (retVal != LockStatusIndependent.Ok
                && _adaptor.LockType == LockType.LicenseCheck
                && retVal != LockStatusIndependent.ValidTrial)
                return retVal;

            try
            {
                // Example: a Tiny lock whose VerifyLock result is not Ok still returns this text
                // along with that status, so callers must check the returned status as well as the
                // data.
                data = _adaptor.LockData;
            }
            catch (Exception ex)
            {
                LogProvider.Log(string.Format("GetLockData Error \r\n {0}", ex), LogLevel.Error);
                return LockStatusIndependent.ReadError;
            }
            return retVal;
        }
        #endregion

        #region Additional Members
        /// <summary>
        /// گرفتن اطلاعات هماهنگ سازی شده با نرم افزار
        /// </summary>
        private LockAdaptor _adaptor;
        /// <summary>
        /// Adaptor built from LicenseDataIndependent data. It is only set for LicenseCheck records,
        /// and only for the application types that have a case in PreperLicenseLockContorol;
        /// otherwise it stays null.
        /// </summary>
        private LockAdaptor _adaptorForLicense;
        /// <summary>
        /// The checker chosen by PrepareLockControl from the file adaptor's LockType. It stays null
        /// when preparation failed or the type has no adaptor.
        /// </summary>
        private ILockIndependent _lock;
        /// <summary>
        /// The last result from _lock.VerifyLock. VerifyLock returns it unchanged while the
        /// 30-minute window since the last Ok is open.
        /// </summary>
        private LockStatusIndependent _lockStatus;
        /// <summary>
        /// Time of the last Ok verification. It starts at DateTime.MinValue, so the cache in
        /// VerifyLock is empty until the first Ok.
        /// </summary>
        private DateTime _lastVerifyLockTime;
        /// <summary>
        /// Set once by the constructor and passed to LicenseDataIndependent.GetLicenseData during
        /// preparation.
        /// </summary>
        private bool _isNewVersion;

        /// <summary>
        /// Prefers the license adaptor's value when that adaptor exists and reports a non-zero
        /// count; otherwise it falls back to the file adaptor. Example: license 0 and file 3 give
        /// 3; license 5 and file 3 give 5. A null _adaptor on the fallback path is caught, logged
        /// and returned as 0.
        /// </summary>
        public int MaxApplicationInstanceCount
        {
            get
            {
                try
                {
                    if (_adaptorForLicense != null && _adaptorForLicense.MaxApplicationInstanceCount != 0)
                    {
                        return _adaptorForLicense.MaxApplicationInstanceCount;

                    }
                    return _adaptor.MaxApplicationInstanceCount;
                }
                catch (Exception ex)
                {
                    LogProvider.Log(string.Format("MaxApplicationInstanceCount Error \r\n {0}", ex), LogLevel.Error);
                    return 0;
                }

            }

        }
        /// <summary>
        /// Follows the same rule as MaxApplicationInstanceCount: a non-zero license value wins,
        /// then the file adaptor's value, and 0 if reading throws. The log message names the
        /// employee count so failures can be told apart.
        /// </summary>
        public int MaxPRIVALINServiceInstanceCount_Employee
        {
            get
            {
                try
                {
                    if (_adaptorForLicense != null && _adaptorForLicense.MaxPRIVALINServiceInstanceCount_Employee != 0)
                    {
                        return _adaptorForLicense.MaxPRIVALINServiceInstanceCount_Employee;

                    }
                    return _adaptor.MaxPRIVALINServiceInstanceCount_Employee;

                }
                catch (Exception ex)
                {
                    LogProvider.Log(string.Format("MaxApplicationInstanceCount_Employee Error \r\n {0}", ex), LogLevel.Error);
                    return 0;
                }

            }

        }

        /// <summary>
        /// Follows the same license-first, file-second rule for the time-attendance service
        /// instance count, returning 0 after logging any exception.
        /// </summary>
        public int MaxPRIVALINServiceInstanceCount_TimeAttendance
        {
            get
            {
                try
                {
                    if (_adaptorForLicense != null && _adaptorForLicense.MaxPRIVALINServiceInstanceCount_TimeAttendance != 0)
                    {
                        return _adaptorForLicense.MaxPRIVALINServiceInstanceCount_TimeAttendance;

                    }
                    return _adaptor.MaxPRIVALINServiceInstanceCount_TimeAttendance;

                }
                catch (Exception ex)
                {
                    LogProvider.Log(string.Format("MaxApplicationInstanceCount_TimeAttendance Error \r\n {0}", ex), LogLevel.Error);
                    return 0;
                }

            }

        }


        public object item { get; set; }


        /// <summary>
        /// Builds a fresh LicenseDataIndependent with a trial time of 0 on each call and asks it
        /// for the remaining package days. The adaptors loaded at construction are not used, and
        /// nothing is cached between calls.
        /// </summary>
        public int GetPackageDaysRemain()
        {
            LicenseDataIndependent _licenseData = new LicenseDataIndependent(ApplicationType, LogProvider, 0);
            return _licenseData.GetPackageDaysRemain();
        }
        /// <summary>
        /// Like GetPackageDaysRemain, this creates a new LicenseDataIndependent per call and
        /// returns its count for the time-attendance mobile version.
        /// </summary>
        public int GetTAMobileVersionRemainDays()
        {
            LicenseDataIndependent _licenseData = new LicenseDataIndependent(ApplicationType, LogProvider, 0);
            return _licenseData.GetTimeAttendanceMobileVersionRemainDays();
        }

        /// <summary>
        /// Returns the adaptor built from the lock file, which is null when PrepareLockControl took
        /// its default branch or failed before assigning it.
        /// </summary>
        public LockAdaptor GetLockAdaptor()
        {
            return _adaptor;
        }


        /// <summary>
        /// Reads the version type directly through a new LicenseDataIndependent. The result can
        /// therefore differ from _adaptorForLicense.VersionType only if the underlying license data
        /// has changed since construction.
        /// </summary>
        public VersionType GetLicenseVersionType()
        {
            LicenseDataIndependent _licenseData = new LicenseDataIndependent(ApplicationType, LogProvider, 0);
            return _licenseData.GetLicenseVersionType();
        }
        /// <summary>
        /// Reads the lock type through a new LicenseDataIndependent on each call rather than from
        /// _adaptor.LockType.
        /// </summary>
        public LockType GetLicenseLockType()
        {
            LicenseDataIndependent _licenseData = new LicenseDataIndependent(ApplicationType, LogProvider, 0);
            return _licenseData.GetLicenseLockType();
        }

        /// <summary>
        /// Asks a fresh LicenseDataIndependent for the yearly usage permission; nothing in this
        /// class stores the answer.
        /// </summary>
        public bool GetLicenseYearlyUsagePermission()
        {
            LicenseDataIndependent _licenseData = new LicenseDataIndependent(ApplicationType, LogProvider, 0);
            return _licenseData.GetLicenseYearlyUsagePermission();
        }

        /// <summary>
        /// Asks a fresh LicenseDataIndependent whether the time-attendance mobile version is
        /// licensed.
        /// </summary>
        public bool HasTAMobileVersion()
        {
            LicenseDataIndependent _licenseData = new LicenseDataIndependent(ApplicationType, LogProvider, 0);
            return _licenseData.HasTAMobileVersion();
        }

        /// <summary>
        /// Returns the file adaptor's customer name unless it equals the fixed Persian placeholder
        /// text. If it does, the license adaptor's name is tried under the same rule, and an empty
        /// string is returned when neither qualifies. The comparison is exact and case-sensitive.
        /// </summary>
        public string GetCustomerName()
        {
            // The Arabic letter yeh (ي) is replaced with the Persian yeh (ی) before the
            // comparison, so the placeholder matches whichever of the two letters the stored name
            // uses. The name actually returned keeps its original spelling.
            if (_adaptor != null && !_adaptor.CustomerName.Replace("ي", "ی").Equals("نسخه پایه"))
            {
                return _adaptor.CustomerName;
            }
            if (_adaptorForLicense != null && !_adaptorForLicense.CustomerName.Replace("ي", "ی").Equals("نسخه پایه"))
            {
                return _adaptorForLicense.CustomerName;
            }
            return string.Empty;
        }
        #endregion
    }
}
