/*
 * Adds feature flags and a SonaCode to the shared lock adaptor, read from the inherited dictionary
 * after the base constructor has run. Each flag comes from its own key, except CustomReports,
 * which is the second '^'-separated part of RESERVEDITEMSBYTE. CreateLockData writes all eight
 * values back as <>KEY=value segments.
 */
using System;
using System.Collections.Generic;

namespace Briraria.LockAdaptor
{
    public class ClubLockAdaptor : LockAdaptor
    {
        public Boolean WorkWithGaurd { get; private set; }
        public Boolean CustomReports { get; private set; }
        public Boolean ExportFish { get; private set; }
        public Boolean HasSite { get; private set; }
        public Boolean HasKiosk { get; private set; }
        public Boolean HasSMS { get; private set; }
        public Boolean HasBuffet { get; private set; }

        public String SonaCode { get; private set; }

        protected override String CreateLockData()
        {
            // Booleans format as "True" or "False", which Convert.ToBoolean accepts.
            return base.CreateLockData() + String.Format("<>WORKWITHGAURD={0}<>EXPORTFISH={1}<>HASSITE={2}<>HASKIOSK={3}<>HASSMS={4}<>HASBUFFET={5}<>SONACODE={6}<>CUSTOMREPORTS={7}", WorkWithGaurd, ExportFish, HasSite, HasKiosk, HasSMS, HasBuffet, SonaCode, CustomReports);
        }

        public ClubLockAdaptor(IList<String> listLockData)
            : base(listLockData)
        {
            SetClubLockAdaptorProperties(dictionary);
        }

        public ClubLockAdaptor(String lockData)
            : base(lockData)
        {
            SetClubLockAdaptorProperties(dictionary);
        }

        private void SetClubLockAdaptorProperties(Dictionary<String, String> dictionary)
        {
            String value = String.Empty;

            dictionary.TryGetValue("WORKWITHGAURD", out value);
            // A missing key gives null and so false; "true" in any letter case gives true, and
            // other text throws FormatException out of the constructor.
            WorkWithGaurd = Convert.ToBoolean(value);

            dictionary.TryGetValue("EXPORTFISH", out value);
            ExportFish = Convert.ToBoolean(value);

            dictionary.TryGetValue("HASSITE", out value);
            HasSite = Convert.ToBoolean(value);

            dictionary.TryGetValue("HASKIOSK", out value);
            HasKiosk = Convert.ToBoolean(value);

            dictionary.TryGetValue("HASSMS", out value);
            HasSMS = Convert.ToBoolean(value);

            dictionary.TryGetValue("HASBUFFET", out value);
            HasBuffet = Convert.ToBoolean(value);

            dictionary.TryGetValue("SONACODE", out value);
            // SonaCode is null when the key is missing.
            SonaCode = value;

            // Here "0" counts as reserved text; a value such as "x^true" sets CustomReports to
            // true.
            if (dictionary.TryGetValue("RESERVEDITEMSBYTE", out value) == true && value != null && string.IsNullOrEmpty(value) == false)
            {
                ReservedItemsLen = value.Length;
                ReservedItemsByte = System.Text.Encoding.BigEndianUnicode.GetBytes(value);

                String[] s = System.Text.Encoding.BigEndianUnicode.GetString(ReservedItemsByte).Split('^');
                if (s.Length > 1)
                {
                    try
                    {
                        // An unparsable second part falls back to false; with fewer than two parts
                        // CustomReports keeps its default false.
                        CustomReports = Convert.ToBoolean(s[1]);
                    }
                    catch
                    {
                        CustomReports = false;
                    }
                }
            }
            else
            {
                // ReservedItemsLen is not set on this path.
                ReservedItemsByte = System.Text.Encoding.BigEndianUnicode.GetBytes("7");
            }
        }
    }
}
