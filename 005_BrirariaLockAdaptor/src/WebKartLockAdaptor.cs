/*
 * Extends the base lock adaptor with WebKart options: two feature flags, a clerk count and two
 * report-generator selections. The reserved-items block also holds '^'-separated flags for
 * skipping the computer-id check and for MobKart. Either constructor lets the base fill the shared
 * dictionary, then reads these keys, and CreateLockData writes them back in a form the reader
 * accepts.
 */
namespace Briraria.LockAdaptor
{
    using Briraria.LockAdaptor;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Text;

    public class WebKartLockAdaptor : LockAdaptor
    {
        protected override string CreateLockData()
        {
            // The RepGen values are written as Int16 numbers, not enum names, because the reader
            // parses them with Convert.ToInt16.
            return (base.CreateLockData() + string.Format("<>HASMORKHASI_MAMOORIAT={0}<>HASACTIVEDIRECTORYLOGIN={1}<>NUMBEROFCLERK={2}<>REPGENTYPE={3}<>REPGENTYPEORDERED={4}", new object[] { this.HasMorkhasiMamooriat, this.HasActiveDirectoryLogin, this.NumberOfClerk, Convert.ToString(Convert.ToInt16(this.RepGenType)), Convert.ToString(Convert.ToInt16(this.RepGenTypeOrdered)) }));
        }

        public WebKartLockAdaptor(IList<string> listLockData) : base(listLockData)
        {
            this.SetWebKartAdaptorProperties(this.dictionary);
        }

        public WebKartLockAdaptor(string lockData) : base(lockData)
        {
            this.SetWebKartAdaptorProperties(this.dictionary);
        }

        private void SetWebKartAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string str = string.Empty;
            dictionary.TryGetValue("HASMORKHASI_MAMOORIAT", out str);
            this.HasMorkhasiMamooriat = Convert.ToBoolean(str);
            dictionary.TryGetValue("HASACTIVEDIRECTORYLOGIN", out str);
            this.HasActiveDirectoryLogin = Convert.ToBoolean(str);
            dictionary.TryGetValue("NUMBEROFCLERK", out str);
            // Convert.ToInt32(null) returns 0, so a missing key gives 0 clerks here; non-numeric
            // text throws, outside any try.
            this.NumberOfClerk = Convert.ToInt32(str);
            dictionary.TryGetValue("REPGENTYPE", out str);
            // A missing or empty value becomes RepGen 0, while a malformed value throws out of the
            // constructor, since this line is outside the try.
            this.RepGenType = (RepGen) ((!string.IsNullOrEmpty(str) ? Convert.ToInt16(str) : ((short) 0)));
            try
            {
                dictionary.TryGetValue("REPGENTYPEORDERED", out str);
                this.RepGenTypeOrdered = (RepGen) ((!string.IsNullOrEmpty(str) ? Convert.ToInt16(str) : ((short) 0)));
            }
            catch (Exception)
            {
                // Only the ordered type has a fallback: a malformed value here becomes
                // RepGen.Uknown instead of aborting construction.
                this.RepGenTypeOrdered = RepGen.Uknown;
            }
            try
            {
                dictionary.TryGetValue("RESERVEDITEMSBYTE", out str);
                // "0" or empty means no reserved data, and the bytes become an empty array.
                if ((str != null) && ((str != "0") && !string.IsNullOrEmpty(str)))
                {
                    this.ReservedItemsLen = str.Length;
                    this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(str);
                    try
                    {
                        string[] strArray = Encoding.BigEndianUnicode.GetString(this.ReservedItemsByte).Split(new char[] { '^' });
                        // The first part sets DoNotCheckComputerId and the second sets HasMobKart,
                        // so at least two parts are required.
                        if (strArray.Length > 1)
                        {
                            this.DoNotCheckComputerId = Convert.ToBoolean(strArray[0]);
                            try
                            {
                                this.HasMobKart = Convert.ToBoolean(strArray[1]);
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                    // This overwrites the split result with the whole string. For "True" (one
                    // part) it sets true; for "True^False" it throws, the outer catch absorbs it,
                    // and the value from the split stays.
                    this.DoNotCheckComputerId = Convert.ToBoolean(str);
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

        public bool HasMorkhasiMamooriat { get; private set; }

        public bool HasActiveDirectoryLogin { get; private set; }

        public bool HasMobKart { get; private set; }

        public int NumberOfClerk { get; private set; }

        public RepGen RepGenType { get; private set; }

        public RepGen RepGenTypeOrdered { get; private set; }
    }
}
