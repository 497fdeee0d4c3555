using System;
using System.Collections.Generic;
using System.Text;

namespace Briraria.LockAdaptor
{
    /// <summary>
    /// Lock adaptor of WinKartNew and its calculation service: the common items, the reserved items, and the
    /// WinKartNew items of its lock file, handed on as they came in the lock data.
    /// </summary>
    public class WinKartNewLockAdaptor : LockAdaptor
    {
        private static readonly string[] WinKartNewItems =
        {
            "NUMBEROFCLERK", "HASCAMERA", "WORKWITHSQLSERVER", "HASMULTIDB", "HASWINKARTPRO", "NUMBEROFPERSON",
            "HASCALCSERVICE", "SUPPORTENDTIMEFORCALCSERVICE", "HASFACECLOCK", "REPGENTYPE", "HASNEWSHIFTKAR",
            "PERSONELNUMLIMITATIONSYSTEM", "HASWEBKARTPLUS", "NUMBEROFUSERSWEBKARTPLUS"
        };

        protected override string CreateLockData()
        {
            var lockData = new StringBuilder(base.CreateLockData());
            foreach (var item in WinKartNewItems)
            {
                String value;
                if (dictionary.TryGetValue(item, out value))
                {
                    lockData.AppendFormat("<>{0}={1}", item, value);
                }
            }
            return lockData.ToString();
        }

        public WinKartNewLockAdaptor(IList<string> listLockData)
            : base(listLockData)
        {
            SetWinKartNewLockAdaptorProperties(dictionary);
        }

        public WinKartNewLockAdaptor(string lockData)
            : base(lockData)
        {
            SetWinKartNewLockAdaptorProperties(dictionary);
        }

        private void SetWinKartNewLockAdaptorProperties(Dictionary<String, String> dictionary)
        {
            String value;
            if (dictionary.TryGetValue("RESERVEDITEMSBYTE", out value) && !string.IsNullOrEmpty(value) && value != "0")
            {
                ReservedItemsLen = value.Length;
                ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(value);
            }
            else
            {
                ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(String.Empty);
            }
        }
    }
}
