/*
 * Parses a license string of KEY=value pairs separated by "<>" into a dictionary, then fills typed
 * properties from it, with defaults for keys that are missing. Subclasses call a base constructor,
 * which builds the protected dictionary and the shared properties; each subclass then reads its
 * own keys from that dictionary and overrides CreateLockData to append them when the string is
 * rebuilt. RESERVEDITEMSBYTE is a '^'-separated list, and the TimeAttendance-style methods read
 * its positions straight from the dictionary. Clock serials arrive separately through
 * SetValidClockList, which fills ClockSerialList and a flag set of clock families.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.IO;

namespace Briraria.LockAdaptor
{
    /// <summary>
    /// Parse Lock and Save To LockAdaptor
    /// </summary>
    public abstract class LockAdaptor 
    {
        #region "Members Varialbles"

        /// <summary>
        /// Holds the raw parsed pairs. It is assigned in both constructors before any property is
        /// set, so subclass constructors can read from it once the base constructor returns.
        /// </summary>
        protected Dictionary<string, string> dictionary;

        /// <summary>
        /// Holds one list of serials per clock family, plus the combined flags. A default instance,
        /// such as ClockSerialList before SetValidClockList runs, has null lists. Copying the
        /// struct shares the same list objects.
        /// </summary>
        public struct ClockSerial
        {
            public ValidClockType myValidClockType;
            public List<string> myValidSerialList_STShine;
            public List<string> myValidSerialList_STVision;
            public List<string> myValidSerialList_STFace_710_110;
            public List<string> myValidSerialList_STFace_120_160;
            public List<string> myValidSerialList_STP;
        }

        /// <summary>
        /// Bit flags, so several families can be present at once; GetValidClockType ORs one bit in
        /// for each recognised entry.
        /// </summary>
        [Flags]
        public enum ValidClockType
        {
            /// <summary>
            /// Zero, meaning no family has been found yet.
            /// </summary>
            Known = 0x00,
            STFace_710_110 = 0x01,
            STFace_120_160 = 0x02,
            STVision = 0x04,
            STShine = 0x08,
            STP = 0x10,

            // part 003's names (ClockTypes)
            StFace_710_110 = STFace_710_110,
            StFace_120_160 = STFace_120_160,
            StVision = STVision,
            StShine = STShine
        }

        /// <summary>
        /// Remembers the last application type passed to SetValidClockList. Only AccessControl
        /// changes how "-1" serials are treated.
        /// </summary>
        private ApplicationType _appType = ApplicationType.UnKnown;
        #endregion

        #region "Properties"

        public bool YearlyUsagePermission { set; get; }
        public LockType LockType { protected set; get; }
        public string CustomerName { protected set; get; }
        
        public bool IsBasedOnHardwareInfoCheck { protected set; get; }
        public string HDDSerialNo { protected set; get; }
        public string CpuSerialNo { protected set; get; }
        public bool IsMultiUser { protected set; get; }
        public string SpecialId { protected set; get; }
        public string SerialNumber { protected set; get; }
        public string Userkey { protected set; get; }
        public string PackageName { protected set; get; }

        public int NumOfPerson { protected set; get; }
        public int PackageDaysRemain { protected set; get; }
        /// <summary>
        /// The number of characters in the reserved string, set by subclasses. It stays 0 when
        /// there is no reserved value.
        /// </summary>
        public int ReservedItemsLen { protected set; get; }
        public byte[] ReservedItemsByte { protected set; get; }
        public int MaxApplicationInstanceCount { protected set; get; }
        /// <summary>
        /// Stays the default struct, with null lists, until SetValidClockList is called.
        /// </summary>
        public ClockSerial ClockSerialList { protected set; get; }

        /// <summary>
        /// Set only from LOCKCHECKINTERVAL, with a default of 24 when the key is missing or empty.
        /// </summary>
        public int LockCheckInterval { private set; get; }

        /// <summary>
        /// Rebuilt from the current properties on every read, through the virtual CreateLockData,
        /// so a subclass's extra keys are included.
        /// </summary>
        public string LockData
        {
            get
            {
                return CreateLockData();
            }
        }
        /// <summary>
        /// Returns the same string as LockData.
        /// </summary>
        public string Dongle
        {
            get
            {
                return CreateLockData();
            }
        }

        public string ProductId { protected set; get; }
        public string ComputerId { protected set; get; }
        public VersionType VersionType { protected set; get; }

        public short ValidTrialTime { set; get; }
        public string FileSerial { set; get; }

        public ApplicationType ApplicationType { set; get; }
        public string SupportBeginTime { set; get; }
        public string SupportEndTime { set; get; }
        public bool IsAmani { protected set; get; }

        public int ValidActiveTime { protected set; get; }
        public bool DoNotCheckComputerId { protected set; get; }

        public int MaxPRIVALINServiceInstanceCount_Employee { protected set; get; }
        public int MaxPRIVALINServiceInstanceCount_TimeAttendance { protected set; get; }

        public bool IsNewWay { protected set; get; }

        public DateTime? ValidUpdateDate { get; private set; }

        #endregion

        #region "Constructors"

        /// <summary>
        /// Throws InvalidDataException for a null list. The entries are then joined into one
        /// "&lt;&gt;" string, parsed, and the shared properties are set in that order.
        /// </summary>
        protected LockAdaptor(IList<string> listLockData)
        {
            if (listLockData == null)
            {
                throw new InvalidDataException("InvalidDataException");
            }
            this.dictionary = this.InsertItemsToDictionary(listLockData);
            SetLockAdaptorProperties(this.dictionary);
        }

        /// <summary>
        /// A null or empty string throws InvalidDataException before any parsing.
        /// </summary>
        protected LockAdaptor(string lockData)
        {
            if (string.IsNullOrEmpty(lockData))
            {
                throw new InvalidDataException(lockData);
            }

            this.dictionary = InsertItemsToDictionary(lockData);
            SetLockAdaptorProperties(this.dictionary);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the shared properties back as "&lt;&gt;"-separated KEY=value pairs. Enums are
        /// written as integers and bools as "True"/"False", which the parser reads back.
        /// ISMULTIUSER, SPECIALID, USERKEY, MAXAPPLICATIONINSTANCECOUNT and YEARLYUSAGEPERMISSION
        /// are not written, so an adaptor built from this string gets their defaults.
        /// </summary>
        protected virtual string CreateLockData()
        {
            return string.Format("LOCKTYPE={0}<>CUSTOMERNAME={1}<>SERIALNUMBER={2}<>ISBASEDONHARDWAREINFOCHECK={3}" +
                "<>LOCKCHECKINTERVAL={4}<>VERSIONTYPE={5}<>COMPUTERID={6}<>VALIDTRIALTIME={7}<>FILESERIAL={8}<>APPLICATIONTYPE={9}" +
                "<>PRODUCTID={10}<>SUPPORTBEGINTIME={11}<>SUPPORTENDTIME={12}<>ISAMANI={13}<>VALIDACTIVETIME={14}<>PACKAGENAME={15}" +
                "<>NUMOFPERSON={16}<>PACKAGEDAYSREMAIN={17}<>RESERVEDITEMSBYTE={18}<>DONOTCHECKCOMPUTERID={19}<>HDDSERIALNO={20}<>CPUSERIALNO={21}" +
                "<>VALIDUPDATEDATE={22}", Convert.ToString((int)this.LockType), this.CustomerName, SerialNumber, IsBasedOnHardwareInfoCheck, LockCheckInterval.ToString(), Convert.ToString((int)this.VersionType),
                ComputerId, ValidTrialTime, FileSerial, Convert.ToString((int)this.ApplicationType), ProductId, SupportBeginTime, SupportEndTime, IsAmani, ValidActiveTime, PackageName,
                NumOfPerson.ToString(), PackageDaysRemain.ToString(), this.ReservedItemsByte != null ? Encoding.BigEndianUnicode.GetString(this.ReservedItemsByte) : string.Empty, DoNotCheckComputerId, HDDSerialNo, CpuSerialNo, ValidUpdateDate );
        }

        /// <summary>
        /// Joins the entries as "&lt;&gt;a&lt;&gt;b" and then drops the leading two characters,
        /// giving "a&lt;&gt;b". An empty list leaves text empty, and Substring(2) then throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected Dictionary<string, string> InsertItemsToDictionary(IList<string> dataList)
        {
            string text = string.Empty;
            foreach (string p in dataList)
            {
                text += "<>" + p;
            }
            return InsertItemsToDictionary(text.Substring(2));
        }

        protected Dictionary<string, string> InsertItemsToDictionary(string p)
        {
            
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // Splitting on '<' and '>' separately, with empty entries removed, turns "A=1<>B=2"
            // into "A=1" and "B=2".
            string[] myArr = p.Split(new string[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);
            string[] Eq = null;
            foreach (string s in myArr)
            {
                // A pair is kept only if it has exactly one '='. Text without '=' is dropped, and
                // so is a value containing a raw "=", such as "K=ab==", because it splits into
                // more than two parts.
                Eq = s.Split(new char[] { '=' });
                if (Eq.Length == 2)
                {
                    // Values write "==" as "{*}" so that they pass the one-'=' rule above; here it
                    // is turned back into "==". A key that appears twice makes Add throw
                    // ArgumentException, and construction fails.
                    dictionary.Add(Eq[0].ToString(), Eq[1].ToString().Replace("{*}", "=="));
                }
            }
            return dictionary;
        }


        /// <summary>
        /// Fill Properties Inside Lock-Adaptor
        /// </summary>
        /// <param name="dictionary"></param>
        private void SetLockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string value = string.Empty;

            dictionary.TryGetValue("ISBASEDONHARDWAREINFOCHECK", out value);
            // A missing or empty value counts as false. Text other than "True" or "False" throws
            // FormatException.
            IsBasedOnHardwareInfoCheck = Convert.ToBoolean(string.IsNullOrEmpty(value) ? "False" : value);


            dictionary.TryGetValue("LOCKTYPE", out value);
            // A missing key gives null, which Convert.ToInt32 turns into 0. Non-numeric text
            // throws FormatException.
            int lockType = Convert.ToInt32(value);
            if (lockType == (int)Briraria.LockAdaptor.LockType.MultiUserClient)
            {
                this.LockType = Briraria.LockAdaptor.LockType.MultiUserClient;
            }
            else
            {
                // When the hardware check is on, every lock type except MultiUserClient is
                // replaced by HardwareBaseClient. Otherwise the number is cast as it is, even if
                // it matches no named member.
                this.LockType = IsBasedOnHardwareInfoCheck ? Briraria.LockAdaptor.LockType.HardwareBaseClient : (LockType)(Convert.ToInt32(value));
            }

            // The customer name falls back to SCHOOLNAME, then to SONANAME, and can end up null if
            // all three are missing or empty.
            dictionary.TryGetValue("CUSTOMERNAME", out value);
            if (string.IsNullOrEmpty(value))
            {
              dictionary.TryGetValue("SCHOOLNAME", out value);
            }

            if (string.IsNullOrEmpty(value))
            {
              dictionary.TryGetValue("SONANAME", out value);
            }

            this.CustomerName = value;

            dictionary.TryGetValue("HDDSERIALNO", out value);
            // Removes non-breaking spaces (U+00A0) from the serial, and gives an empty string
            // instead of null when the key is missing.
            this.HDDSerialNo = string.IsNullOrEmpty(value) ? string.Empty : value.Replace("\u00A0", string.Empty);

            dictionary.TryGetValue("CPUSERIALNO", out value);
            this.CpuSerialNo = string.IsNullOrEmpty(value) ? string.Empty : value.Replace("\u00A0", string.Empty);

            dictionary.TryGetValue("ISMULTIUSER", out value);
            // Missing or empty means false; any other text must be "True" or "False" or
            // Convert.ToBoolean throws.
            this.IsMultiUser = !string.IsNullOrEmpty(value) && Convert.ToBoolean(value);

            dictionary.TryGetValue("SERIALNUMBER", out value);
            this.SerialNumber = value;

            dictionary.TryGetValue("SPECIALID", out value);
            this.SpecialId = value;

            dictionary.TryGetValue("USERKEY", out value);
            this.Userkey = value;

            dictionary.TryGetValue("MAXAPPLICATIONINSTANCECOUNT", out value);
            // Defaults to 2000 when the key is missing. ParkingLockAdaptor later overwrites this
            // value with its clerk count.
            this.MaxApplicationInstanceCount = string.IsNullOrEmpty(value) ? 2000 : Convert.ToInt32(value);

            dictionary.TryGetValue("LOCKCHECKINTERVAL", out value);
            this.LockCheckInterval = string.IsNullOrEmpty(value) ? 24 : Convert.ToInt32(value);

            dictionary.TryGetValue("COMPUTERID", out value);
            this.ComputerId = string.IsNullOrEmpty(value) ? string.Empty : value;

            int type = 0;
            dictionary.TryGetValue("VERSIONTYPE", out value);
            // When the value is missing or not an integer, the version type is left at its default
            // of 0.
            if (int.TryParse(value, out type))
            {
                this.VersionType = (VersionType)type;
            }

            int num = 0;
            dictionary.TryGetValue("VALIDTRIALTIME", out value);
            // The trial time is set only when the text parses as an int, so a missing key leaves
            // it at 0. A value that parses but falls outside the short range, such as 40000, makes
            // Convert.ToInt16 throw OverflowException.
            if (int.TryParse(value, out num))
            {
                this.ValidTrialTime = string.IsNullOrEmpty(value) ? (short)2 : Convert.ToInt16(value);
            }

            dictionary.TryGetValue("FILESERIAL", out value);
            this.FileSerial = string.IsNullOrEmpty(value) ? string.Empty : value;

            int appType = 0;
            dictionary.TryGetValue("APPLICATIONTYPE", out value);
            if (int.TryParse(value, out appType))
            {
                this.ApplicationType = (ApplicationType)appType;
            }

            dictionary.TryGetValue("PRODUCTID", out value);
            this.ProductId = string.IsNullOrEmpty(value) ? string.Empty : value;

            dictionary.TryGetValue("SUPPORTBEGINTIME", out value);
            this.SupportBeginTime = string.IsNullOrEmpty(value) ? string.Empty : value;

            dictionary.TryGetValue("SUPPORTENDTIME", out value);
            this.SupportEndTime = string.IsNullOrEmpty(value) ? string.Empty : value;

            dictionary.TryGetValue("ISAMANI", out value);
            this.IsAmani = !string.IsNullOrEmpty(value) && Convert.ToBoolean(value);

            int ValidActiveTime = 0;
            dictionary.TryGetValue("VALIDACTIVETIME", out value);
            if (int.TryParse(value, out ValidActiveTime))
            {
                // Assigns the property; the local with the same name only receives the TryParse
                // result. A missing or non-numeric value leaves the property at 0.
                this.ValidActiveTime = string.IsNullOrEmpty(value) ? 0 : Convert.ToInt32(value);
            }

            dictionary.TryGetValue("PACKAGENAME", out value);
            if (string.IsNullOrEmpty(value))
            {
                dictionary.TryGetValue("PACKAGENAME", out value);
            }

            this.PackageName = value;

            dictionary.TryGetValue("NUMOFPERSON", out value);
            // Missing or empty gives 1 person; non-numeric text throws.
            this.NumOfPerson = string.IsNullOrEmpty(value) ? 1 : Convert.ToInt32(value);

            dictionary.TryGetValue("YEARLYUSAGEPERMISSION", out value);
            YearlyUsagePermission = !string.IsNullOrEmpty(value) && Convert.ToBoolean(value);

            dictionary.TryGetValue("PACKAGEDAYSREMAIN", out value);
            this.PackageDaysRemain = string.IsNullOrEmpty(value) ? 0 : Convert.ToInt32(value);

            dictionary.TryGetValue("VALIDUPDATEDATE", out value);
            if (string.IsNullOrEmpty(value))
            {
                ValidUpdateDate = null;
            }
            else
            {
                // Values longer than 20 characters after trimming are cut to their first 19
                // characters and trimmed again. A 25-character value, for example, keeps only
                // characters 0 to 18.
                if (value.Trim().Length > 20)
                {
                    value = value.Substring(0,19).Trim();
                }
                // Parsed with the invariant culture; text that is not a date throws
                // FormatException, and construction fails.
                DateTime parsedDate = DateTime.Parse(value, CultureInfo.InvariantCulture);
                this.ValidUpdateDate = Convert.ToDateTime(parsedDate);
            }

            dictionary.TryGetValue("DONOTCHECKCOMPUTERID", out value);
            DoNotCheckComputerId = !string.IsNullOrEmpty(value) && Convert.ToBoolean(value);
        }

        /// <summary>
        /// convert the date string to date type;
        /// format "yyyy/MM/dd 00:00:00 00"
        /// </summary>
        /// <param name="datetime"></param>
        public DateTime DateConvertion(string datetime)
        { 
            // The null provider means the current culture supplies the date separator for "/" and
            // the time separator for ":". The zeros are literal, so the time part must read
            // exactly as zeros or ParseExact throws FormatException.
            return DateTime.ParseExact(datetime, "yyyy/MM/dd 00:00:00 00", null);
        }

        /// <summary>
        /// Distinguish Valid-Clock-Types
        /// </summary>
        public void SetValidClockList(string serialList, ApplicationType appType = Briraria.LockAdaptor.ApplicationType.UnKnown)
        {
            // The default argument keeps whatever type an earlier call set, so one AccessControl
            // call affects every later call made without the argument.
            if(appType != Briraria.LockAdaptor.ApplicationType.UnKnown)
                this._appType = appType;

            ClockSerialList = GetValidClockType(serialList);
        }

        /// <summary>
        /// This and the methods below read the raw RESERVEDITEMSBYTE text from the dictionary, not
        /// the ReservedItemsByte property, and take one '^'-separated position. This one uses index
        /// 2; for "a^b^True", the result is true.
        /// </summary>
        public bool TimeAttendanceHasMobileVersion()
        {
            string value = string.Empty;
            dictionary.TryGetValue("RESERVEDITEMSBYTE", out value);

            if (!string.IsNullOrEmpty(value))
            {
                // Too few fields give false. A field that is present but is not "True" or "False"
                // throws FormatException.
                string[] myArr = value.Split('^');
                if (myArr.Length >= 3)
                {
                    return Convert.ToBoolean(myArr[2]);
                }
            }
            return false;
        }

        /// <summary>
        /// Reads index 4, so at least five '^'-separated fields are needed.
        /// </summary>
        public bool TimeAttendanceHasManagersDashboardDecSystem()
        {
            string value = string.Empty;
            dictionary.TryGetValue("RESERVEDITEMSBYTE", out value);

            if (!string.IsNullOrEmpty(value))
            {
                string[] myArr = value.Split('^');
                if (myArr.Length >= 5)
                {
                    return Convert.ToBoolean(myArr[4]);
                }
            }
            return false;
        }

        /// <summary>
        /// Reads index 5, so at least six fields are needed.
        /// </summary>
        public bool TimeAttendanceHasThirdPartyWebservice()
        {
            string value = string.Empty;
            dictionary.TryGetValue("RESERVEDITEMSBYTE", out value);

            if (!string.IsNullOrEmpty(value))
            {
                string[] myArr = value.Split('^');
                if (myArr.Length >= 6)
                {
                    return Convert.ToBoolean(myArr[5]);
                }
            }
            return false;
        }


        /// <summary>
        /// Reads index 6, so at least seven fields are needed.
        /// </summary>
        public bool TimeAttendanceHasLogging()
        {
            string value = string.Empty;
            dictionary.TryGetValue("RESERVEDITEMSBYTE", out value);

            if (!string.IsNullOrEmpty(value))
            {
                string[] myArr = value.Split('^');
                if (myArr.Length >= 7)
                {
                    return Convert.ToBoolean(myArr[6]);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the count at index 7, or 0 if the field is absent; non-numeric text throws
        /// FormatException.
        /// </summary>
        public int TAMobileUsers()
        {
            string value = string.Empty;
            dictionary.TryGetValue("RESERVEDITEMSBYTE", out value);

            if (!string.IsNullOrEmpty(value))
            {
                string[] myArr = value.Split('^');
                if (myArr.Length >= 8)
                {
                    return Convert.ToInt32(myArr[7]);
                }
            }
            return 0;
        }

        /// <summary>
        /// Reads index 8, so at least nine fields are needed.
        /// </summary>
        public bool UseTABasicWorkday()
        {
            string value = string.Empty;
            dictionary.TryGetValue("RESERVEDITEMSBYTE", out value);

            if (!string.IsNullOrEmpty(value))
            {
                string[] myArr = value.Split('^');
                if (myArr.Length >= 9)
                {
                    return Convert.ToBoolean(myArr[8]);
                }
            }
            return false;
        }

        /// <summary>
        /// Each call returns a fresh struct with new empty lists and no flags set.
        /// </summary>
        public ClockSerial InitalizingClockSerialList()
        {
            return InitalizingClockSerial();
        }

        private ClockSerial GetValidClockType(string serialList)
        {
            ClockSerial validClockTypes = InitalizingClockSerialList();
            ValidClockType tempValidType = ValidClockType.Known;
            // Entries are "type$serial" joined by '~'. For example, with types A and B,
            // "A$X1~B$X2" gives two serials in two lists. A null serialList throws
            // NullReferenceException.
            string[] serials = serialList.Split('~');
            foreach (string serial in serials)
            {
                int clockType = 0;
                string[] clockSerial = serial.Split('$');
                if (clockSerial.Length == 2)
                {
                    clockType = Convert.ToInt32(clockSerial[0].ToString());
                    // A serial of "-1" is not listed unless the application type is AccessControl.
                    // An entry that is not exactly two '$' parts is skipped, and a non-numeric
                    // type throws FormatException.
                    if (_appType == ApplicationType.AccessControl || clockSerial[1].ToString() != "-1" )
                        AddSerial(ref validClockTypes, clockType, clockSerial[1]);
                }
                
                // The family flag is set from the type number even when the serial was skipped as
                // "-1". An entry with type STVision and serial -1, for example, still sets the
                // STVision flag. Both STFace_120_160 values map to one flag.
                if (clockType == (int)ClockType.STFace_710_110)
                {
                    tempValidType = tempValidType | ValidClockType.STFace_710_110;
                }
                else if ((clockType == (int)ClockType.STFace_120_160) || (clockType == (int)ClockType.STFace_120_160_1))
                {
                    tempValidType = tempValidType | ValidClockType.STFace_120_160;
                }
                else if (clockType == (int)ClockType.STVision)
                {
                    tempValidType = tempValidType | ValidClockType.STVision;
                }
                else if(clockType == (int)ClockType.STShine)
                {
                    tempValidType = tempValidType | ValidClockType.STShine;
                }
                else if (clockType == (int)ClockType.STP)
                {
                    tempValidType = tempValidType | ValidClockType.STP;
                }
            }
            
            // The flags are written only after all entries are read; the list contents were filled
            // in place through the shared list references.
            validClockTypes.myValidClockType = tempValidType;

            return validClockTypes;
        }

        /// <summary>
        /// Serials are trimmed before being stored. Only the two STFace lists skip duplicates; the
        /// other lists accept repeats, and unknown type numbers are ignored.
        /// </summary>
        private void AddSerial(ref ClockSerial clockSerial, int nClockType, string serial)
        {
            switch (nClockType)
            {
                case ((int)ClockType.STFace_710_110):
                    if (!clockSerial.myValidSerialList_STFace_710_110.Contains(serial.Trim()))
                    {
                        clockSerial.myValidSerialList_STFace_710_110.Add(serial.Trim());
                    }
                    break;
                case ((int)ClockType.STFace_120_160):
                case ((int)ClockType.STFace_120_160_1):
                    if (!clockSerial.myValidSerialList_STFace_120_160.Contains(serial.Trim()))
                    {
                        clockSerial.myValidSerialList_STFace_120_160.Add(serial.Trim());
                    }
                    break;
                case ((int)ClockType.STVision):
                    clockSerial.myValidSerialList_STVision.Add(serial.Trim());
                    break;
                case ((int)ClockType.STShine):
                    clockSerial.myValidSerialList_STShine.Add(serial.Trim());
                    break;
                case ((int)ClockType.STP):
                    clockSerial.myValidSerialList_STP.Add(serial.Trim());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Every list starts non-null, so AddSerial can call Add and Contains on it without checks.
        /// </summary>
        private static ClockSerial InitalizingClockSerial()
        {
            ClockSerial ClockSerial = new ClockSerial()
            {
                myValidSerialList_STFace_710_110 = new List<string>(),
                myValidSerialList_STFace_120_160 = new List<string>(),
                myValidSerialList_STShine = new List<string>(),
                myValidSerialList_STVision = new List<string>(),
                myValidSerialList_STP = new List<string>(),
                myValidClockType = ValidClockType.Known
            };

            return ClockSerial;
        }

        /// <summary>
        /// Returns the characters of the text in reverse order; a null text throws
        /// NullReferenceException.
        /// </summary>
        public string ReverseArray(string text)
        {
            char[] chars = text.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }
        #endregion
    }
}
