/*
 * Adds a clerk count and a device number to the shared lock adaptor, read from the inherited
 * dictionary after the base constructor runs. The clerk count also becomes
 * MaxApplicationInstanceCount, and CreateLockData appends it as NUMBEROFCLERK.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Briraria.LockAdaptor
{
    public class ClockToolsLockAdaptor : LockAdaptor
    {
        public Int32 NumberOfClerk { get; private set; }

        public String NumberOfDevice { get; private set; } = "1";

        protected override String CreateLockData()
        {
            return base.CreateLockData() + String.Format("<>NUMBEROFCLERK={0}", this.NumberOfClerk.ToString());
        }

        public ClockToolsLockAdaptor(IList<String> listLockData)
            : base(listLockData)
        {
            SetClockToolsLockAdaptorProperties(dictionary);
        }

        public ClockToolsLockAdaptor(String lockData)
            : base(lockData)
        {
            SetClockToolsLockAdaptorProperties(dictionary);
        }

        private void SetClockToolsLockAdaptorProperties(Dictionary<String, String> dictionary)
        {
            String value = String.Empty;
            // The default of 1 holds when NUMBEROFCLERK is missing or empty; non-numeric text
            // throws out of the constructor.
            NumberOfClerk = 1;
            String[] s = null;

            if (dictionary.TryGetValue("NUMBEROFCLERK", out value) == true && string.IsNullOrEmpty(value) == false)
            {
                NumberOfClerk = Convert.ToInt32(value);
            }

            // Unlike the other adaptors, "0" is accepted here and becomes NumberOfDevice "0".
            if (dictionary.TryGetValue("RESERVEDITEMSBYTE", out value) == true && string.IsNullOrEmpty(value) == false)
            {
                ReservedItemsLen = value.Length;
                ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(value);

                if (value.Length > 0)
                {
                    // Split always returns at least one part, so " 3 ^x" sets NumberOfDevice to
                    // "3".
                    s = value.Split('^');
                    if (s.Length > 0)
                    {
                        NumberOfDevice = s[0].Trim();
                    }
                }
            }
            else
            {
                // Without reserved text the bytes encode "1" and NumberOfDevice keeps its "1"
                // initializer.
                ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes("1");
            }

            MaxApplicationInstanceCount = NumberOfClerk;
        }
    }
}
