/*
 * Adds counts, package values, module flags and limits to the shared lock adaptor, read from the
 * inherited dictionary after the base constructor has run. NUMBEROFCLERK, NUMBEROFSERVICEINSTANCE
 * and the package keys are read directly. The module flags and their counts come from fixed
 * positions in the '^'-separated RESERVEDITEMSBYTE text, each in its own try, so one bad or
 * missing part falls back alone. At the end the clerk and instance counts are copied into the base
 * limits MaxApplicationInstanceCount and MaxPRIVALINServiceInstanceCount_TimeAttendance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Briraria.LockAdaptor
{
    public class PRIVALINTimeAttendanceLockAdapter : LockAdaptor
    {
        public ushort NumberOfClerk { get; private set; }

        public ushort NumberOfInstanceTAService { get; private set; }

        public Boolean HasWebRequest { get; private set; }

        public Boolean HasWebVersion { get; private set; }

        public Boolean HasMobileVersion { get; private set; }

        public int MobileVersionActivityRemainDays { get; private set; }

        public Boolean HasThirdPartyWebservice { get; private set; }

        public Int32 TAMobileUsersCount { get; private set; }

        public Boolean UseBasicWorkday { get; private set; }

        public Boolean HasStandby { get; private set; }

        public Boolean IORecordWithGPS { get; private set; }

        public Boolean IsHolding { get; private set; }

        public Boolean HasGeoLocationRegistrationModule { get; private set; }

        public Boolean HasManagementDashboard { get; private set; }

        public Boolean HasNotificationPanelModule { get; private set; }

        public Boolean HasEmailSendingModule { get; private set; }

        public Boolean HasMissionCostDetail { get; private set; }

        /// <summary>
        /// Starts at 1, and the blanket fallback branches below leave it alone; only part 17
        /// changes it, and a failed read of that part also gives 1.
        /// </summary>
        public Int32 HoldingCount { get; private set; } = 1;

        public Boolean HasMeritPay { get; private set; }

        public Boolean HasClientele { get; private set; }

        public Boolean HasCeremony { get; private set; }

        public Boolean HasExitOfGoods { get; private set; }

        public int GeoFenceCount { get; private set; }

        /// <summary>
        /// Unlike the other properties, this and HasNotificationSendSms have public setters; this
        /// method only ever sets HasClockToolsPermission to false.
        /// </summary>
        public Boolean HasClockToolsPermission { get; set; }

        public Boolean HasNotificationSendSms { get; set; }

        protected override String CreateLockData()
        {
            // HASSHIFTKAR is always written as "False", the text false.ToString() gives; the
            // module flags are not appended.
            return base.CreateLockData() + String.Format("<>NUMBEROFCLERK={0}<>HASSHIFTKAR={1}<>NUMBEROFSERVICEINSTANCE={2}", this.NumberOfClerk, false.ToString(), this.NumberOfInstanceTAService);
        }

        public PRIVALINTimeAttendanceLockAdapter(IList<String> listLockData)
            : base(listLockData)
        {
            SetPRIVALINTimeAttendanceLockAdapterProperties(dictionary);
        }

        public PRIVALINTimeAttendanceLockAdapter(String lockData)
            : base(lockData)
        {
            SetPRIVALINTimeAttendanceLockAdapterProperties(dictionary);
        }

        private void SetPRIVALINTimeAttendanceLockAdapterProperties(Dictionary<String, String> dictionary)
        {
            String value = String.Empty;
            dictionary.TryGetValue("NUMBEROFCLERK", out value);
            // A missing key gives null and so 0, but an empty string throws FormatException, while
            // NUMBEROFSERVICEINSTANCE below treats empty as 0.
            NumberOfClerk = Convert.ToUInt16(value);
            dictionary.TryGetValue("NUMBEROFSERVICEINSTANCE", out value);
            // Empty or missing gives 0; values above 65535 throw OverflowException out of the
            // constructor.
            NumberOfInstanceTAService = String.IsNullOrEmpty(value) ? Convert.ToUInt16(0) : Convert.ToUInt16(value);

            dictionary.TryGetValue("PACKAGENAME", out value);
            // PackageName is null when the key is missing.
            PackageName = value;


            dictionary.TryGetValue("YEARLYUSAGEPERMISSION", out value);

            // Missing or empty gives false; any text other than true or false in some letter case
            // throws out of the constructor.
            YearlyUsagePermission = (String.IsNullOrEmpty(value)) ? false : Convert.ToBoolean(value);

            dictionary.TryGetValue("PACKAGEDAYSREMAIN", out value);

            // Missing or empty gives 0; non-numeric text throws, since this read sits outside any
            // try.
            PackageDaysRemain = (String.IsNullOrEmpty(value)) ? 0 : Convert.ToInt32(value);

            // Missing, empty or "0" reserved text takes the else branch, which clears the flags.
            if (dictionary.TryGetValue("RESERVEDITEMSBYTE", out value) == true && value != null
                && value != "0" && string.IsNullOrEmpty(value) == false)
            {
                // ReservedItemsLen counts characters: "true^5" gives 6 here and 12 bytes below.
                ReservedItemsLen = value.Length;
                ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(value);
                try
                {
                    // Parts are read by index: 0 web request, 1 web version, 2 mobile version, 3
                    // mobile days, 5 third-party webservice, 7 mobile users, 8 to 16 single flags,
                    // 17 holding count, 18 to 21 single flags, 37 geofence and 38 SMS; parts 4, 6
                    // and 22 to 36 are not read here.
                    String[] s = value.Split('^');
                    if (s.Length > 0)
                    {
                        try
                        {
                            // A short text such as "true^false" sets HasWebRequest true and
                            // HasWebVersion false; every later index is out of range, so each of
                            // those catches applies its fallback.
                            HasWebRequest = Convert.ToBoolean(s[0]);
                        }
                        catch
                        {
                            HasWebRequest = false;
                        }
                        try
                        {
                            HasWebVersion = Convert.ToBoolean(s[1]);
                        }
                        catch
                        {
                            HasWebVersion = false;
                        }
                        try
                        {
                            // Convert.ToBoolean trims spaces and ignores case, so " TRUE " also
                            // counts; other text such as "1" throws and falls back to false.
                            HasMobileVersion = Convert.ToBoolean(s[2]);
                        }
                        catch
                        {
                            HasMobileVersion = false;
                        }
                        try
                        {
                            // Non-numeric or out-of-range day counts fall back to 0.
                            MobileVersionActivityRemainDays = Convert.ToInt32(s[3]);
                        }
                        catch
                        {
                            MobileVersionActivityRemainDays = 0;
                        }
                        try
                        {
                            HasThirdPartyWebservice = Convert.ToBoolean(s[5]);
                        }
                        catch
                        {
                            HasThirdPartyWebservice = false;
                        }
                        try
                        {
                            // For example, "25" in part 7 gives 25 mobile users; "abc" gives 0.
                            TAMobileUsersCount = Convert.ToInt32(s[7]);
                        }
                        catch
                        {
                            TAMobileUsersCount = 0;
                        }
                        try
                        {
                            UseBasicWorkday = Convert.ToBoolean(s[8]);
                        }
                        catch
                        {
                            UseBasicWorkday = false;
                        }
                        try
                        {
                            HasStandby = Convert.ToBoolean(s[9]);
                        }
                        catch
                        {
                            HasStandby = false;
                        }
                        try
                        {
                            IORecordWithGPS = Convert.ToBoolean(s[10]);
                        }
                        catch
                        {
                            IORecordWithGPS = false;
                        }

                        try
                        {
                            // IsHolding and HoldingCount come from separate parts, 11 and 17, and
                            // are not checked against each other.
                            IsHolding = Convert.ToBoolean(s[11]);
                        }
                        catch
                        {
                            IsHolding = false;
                        }

                        try
                        {
                            HasGeoLocationRegistrationModule = Convert.ToBoolean(s[12]);
                        }
                        catch
                        {
                            HasGeoLocationRegistrationModule = false;
                        }
                        try
                        {
                            HasManagementDashboard = Convert.ToBoolean(s[13]);
                        }
                        catch
                        {
                            HasManagementDashboard = false;
                        }
                        try
                        {
                            HasNotificationPanelModule = Convert.ToBoolean(s[14]);
                        }
                        catch
                        {
                            HasNotificationPanelModule = false;
                        }
                        try
                        {
                            HasEmailSendingModule = Convert.ToBoolean(s[15]);
                        }
                        catch
                        {
                            HasEmailSendingModule = false;
                        }
                        try
                        {
                            HasMissionCostDetail = Convert.ToBoolean(s[16]);
                        }
                        catch
                        {
                            HasMissionCostDetail = false;
                        }

                        try
                        {
                            // Falls back to 1, not 0, matching the property initializer.
                            HoldingCount = Convert.ToInt32(s[17]);
                        }
                        catch (Exception)
                        {
                            HoldingCount = 1;
                        }

                        try
                        {
                            HasMeritPay = Convert.ToBoolean(s[18]);
                        }
                        catch
                        {
                            HasMeritPay = false;
                        }

                        try
                        {
                            HasClientele = Convert.ToBoolean(s[19]);
                        }
                        catch
                        {
                            HasClientele = false;
                        }

                        try
                        {
                            HasCeremony = Convert.ToBoolean(s[20]);
                        }
                        catch
                        {
                            HasCeremony = false;
                        }

                        try
                        {
                            HasExitOfGoods = Convert.ToBoolean(s[21]);
                        }
                        catch
                        {
                            HasExitOfGoods = false;
                        }

                        try
                        {
                            // Part 37 is split on '%' and its third piece is the count: "a%b%12"
                            // gives 12, while "a%b" fails and gives 0; without a '%',
                            // GeoFenceCount is left as it was.
                            if (s.Length > 37 && s[37].Contains('%'))
                            {
                                String[] geoFenceData = s[37].Split('%');
                                GeoFenceCount = Convert.ToInt32(geoFenceData[2]);

                            }
                        }
                        catch
                        {
                            GeoFenceCount = 0;
                        }

                        try
                        {
                            // Only the first '%' piece of part 38 is read, so "true%x" gives true;
                            // a part without a '%' leaves the flag as it was.
                            if (s.Length > 38 && s[38].Contains('%'))
                            {
                                String[] sendSModata = s[38].Split('%');
                                HasNotificationSendSms = Convert.ToBoolean(sendSModata[0]);
                            }
                        }
                        catch
                        {
                            HasNotificationSendSms = false;
                        }


                    }
                }
                catch
                {
                    // Resets the values to their fallbacks if anything escapes the inner catches;
                    // HoldingCount is not among them.
                    HasWebVersion = false;
                    HasWebRequest = false;
                    HasMobileVersion = false;
                    MobileVersionActivityRemainDays = 0;
                    HasThirdPartyWebservice = false;
                    TAMobileUsersCount = 0;
                    UseBasicWorkday = false;
                    HasStandby = false;
                    IORecordWithGPS = false;
                    IsHolding = false;
                    HasGeoLocationRegistrationModule = false;
                    HasManagementDashboard = false;
                    HasNotificationPanelModule = false;
                    HasEmailSendingModule = false;
                    HasMissionCostDetail = false;
                    HasMeritPay = false;
                    HasClientele = false;
                    HasCeremony = false;
                    HasExitOfGoods = false;
                    HasNotificationSendSms = false;
                    HasClockToolsPermission = false;
                    GeoFenceCount = 0;
                }
            }
            else
            {
                // Without reserved text the bytes are empty, ReservedItemsLen is left as it is,
                // and everything but HoldingCount falls back.
                ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(String.Empty);
                HasWebVersion = false;
                HasWebRequest = false;
                HasMobileVersion = false;
                MobileVersionActivityRemainDays = 0;
                HasThirdPartyWebservice = false;
                TAMobileUsersCount = 0;
                UseBasicWorkday = false;
                HasStandby = false;
                IORecordWithGPS = false;
                IsHolding = false;
                HasGeoLocationRegistrationModule = false;
                HasManagementDashboard = false;
                HasNotificationPanelModule = false;
                HasEmailSendingModule = false;
                HasMissionCostDetail = false;
                HasMeritPay = false;
                HasClientele = false;
                HasCeremony = false;
                HasExitOfGoods = false;
                HasNotificationSendSms = false;
                HasClockToolsPermission = false;
                GeoFenceCount = 0;
            }
            // Runs on both branches, so the base limits follow the parsed counts even without
            // reserved text.
            MaxApplicationInstanceCount = NumberOfClerk;
            MaxPRIVALINServiceInstanceCount_TimeAttendance = NumberOfInstanceTAService;
        }
    }
}
