/*
 * Extends the base lock adaptor with school feature flags and a school code. The constructor reads
 * them from the dictionary that the base built from the lock text, then stores the reserved-items
 * block as UTF-16 big-endian bytes. CreateLockData appends all eight keys to the base text in the
 * "<>KEY=value" form the constructor parses, so the two stay in step.
 */
namespace Briraria.LockAdaptor
{
    using Briraria.LockAdaptor;
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class SchoolLockAdaptor : LockAdaptor
    {
        protected override string CreateLockData()
        {
            // SchoolCode is the only string value here; a null code is written as an empty value,
            // which later reads back as an empty string rather than null.
            return (base.CreateLockData() + string.Format("<>WORKWITHGAURD={0}<>EXPORTFISH={1}<>HASSITE={2}<>HASKIOSK={3}<>HASSMS={4}<>HASBUFFET={5}<>SCHOOLCODE={6}<>HASSHAHEDFEATURE={7}", new object[] { this.WorkWithGaurd, this.ExportFish, this.HasSite, this.HasKiosk, this.HasSMS, this.HasBuffet, this.SchoolCode, this.HasShahedFeature }));
        }

        public SchoolLockAdaptor(string lockData) : base(lockData)
        {
            this.SetSchoolLockAdaptorProperties(this.dictionary);
        }

        private void SetSchoolLockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string str = string.Empty;
            // A missing key gives null, and Convert.ToBoolean(null) is false; any text other than
            // "True"/"False" throws FormatException here, outside the try, and leaves the
            // constructor.
            dictionary.TryGetValue("WORKWITHGAURD", out str);
            this.WorkWithGaurd = Convert.ToBoolean(str);
            dictionary.TryGetValue("EXPORTFISH", out str);
            this.ExportFish = Convert.ToBoolean(str);
            dictionary.TryGetValue("HASSITE", out str);
            this.HasSite = Convert.ToBoolean(str);
            dictionary.TryGetValue("HASKIOSK", out str);
            this.HasKiosk = Convert.ToBoolean(str);
            dictionary.TryGetValue("HASSMS", out str);
            this.HasSMS = Convert.ToBoolean(str);
            dictionary.TryGetValue("HASBUFFET", out str);
            this.HasBuffet = Convert.ToBoolean(str);
            dictionary.TryGetValue("SCHOOLCODE", out str);
            // SchoolCode stays null when the key is absent; no conversion is applied.
            this.SchoolCode = str;
            dictionary.TryGetValue("HASSHAHEDFEATURE", out str);
            this.HasShahedFeature = Convert.ToBoolean(str);
            try
            {
                dictionary.TryGetValue("RESERVEDITEMSBYTE", out str);
                // "0" and empty are handled like a missing key: ReservedItemsLen is not assigned
                // and the reserved bytes become an empty array.
                if ((str != null) && ((str != "0") && !string.IsNullOrEmpty(str)))
                {
                    this.ReservedItemsLen = str.Length;
                    this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(str);
                }
                else
                {
                    this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(string.Empty);
                }
            }
            catch (Exception)
            {
            }
        }

        public bool WorkWithGaurd { get; private set; }

        public bool ExportFish { get; private set; }

        public bool HasSite { get; private set; }

        public bool HasKiosk { get; private set; }

        public bool HasSMS { get; private set; }

        public bool HasBuffet { get; private set; }

        public string SchoolCode { get; private set; }

        public bool HasShahedFeature { get; private set; }
    }
}
