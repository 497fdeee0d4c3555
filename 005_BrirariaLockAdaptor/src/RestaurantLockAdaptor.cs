/*
 * Extends the base lock adaptor with restaurant feature switches and a clock list. Either
 * constructor lets the base fill the shared dictionary and then reads each key into a property.
 * The reserved-items block is kept as UTF-16 big-endian bytes and also decoded to find a clock
 * serial list. CreateLockData appends the same keys back onto the base text.
 */
namespace Briraria.LockAdaptor
{
    using Briraria.LockAdaptor;
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class RestaurantLockAdaptor : LockAdaptor
    {
        protected override string CreateLockData()
        {
            // Seven keys go out in the order they are read back; a null NameSentToClock is written
            // as an empty value.
            return (base.CreateLockData() + string.Format("<>HASKIOSK={0}<>HASRESERVE={1}<>WORKWITHWINKART={2}<>ADDRESTURANTPERSON={3}<>NAMESENTTOCLOCK={4}<>HASACCOUNTING={5}<>AUTOSAVEFOODORDESER={6}", new object[] { this.HasKiosk, this.HasReserve, this.WorkWithWinKart, this.AddResturantPerson, this.NameSentToClock, this.HasAccounting, this.AutoSaveFoodOrDeser }));
        }

        public RestaurantLockAdaptor(IList<string> listLockData) : base(listLockData)
        {
            this.SetRestaurantLockAdaptorProperties(this.dictionary);
        }

        public RestaurantLockAdaptor(string lockData) : base(lockData)
        {
            this.SetRestaurantLockAdaptorProperties(this.dictionary);
        }

        private void SetRestaurantLockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string s = string.Empty;
            // Each missing flag arrives as null and converts to false; a malformed value throws
            // FormatException, and nothing here catches it.
            dictionary.TryGetValue("HASKIOSK", out s);
            this.HasKiosk = Convert.ToBoolean(s);
            dictionary.TryGetValue("HASRESERVE", out s);
            this.HasReserve = Convert.ToBoolean(s);
            dictionary.TryGetValue("WORKWITHWINKART", out s);
            this.WorkWithWinKart = Convert.ToBoolean(s);
            dictionary.TryGetValue("ADDRESTURANTPERSON", out s);
            this.AddResturantPerson = Convert.ToBoolean(s);
            dictionary.TryGetValue("NAMESENTTOCLOCK", out s);
            this.NameSentToClock = s;
            dictionary.TryGetValue("HASACCOUNTING", out s);
            this.HasAccounting = Convert.ToBoolean(s);
            dictionary.TryGetValue("AUTOSAVEFOODORDESER", out s);
            // The empty-string guard matters because Convert.ToBoolean("") throws, while a missing
            // key (null) already gives false.
            this.AutoSaveFoodOrDeser = !string.IsNullOrEmpty(s) && Convert.ToBoolean(s);
            dictionary.TryGetValue("RESERVEDITEMSBYTE", out s);
            // Unlike the other adaptors, "0" is not excluded here, so "0" is stored as reserved
            // bytes and goes through the clock-list parsing.
            if ((s != null) && !string.IsNullOrEmpty(s))
            {
                this.ReservedItemsLen = s.Length;
                this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(s);
                try
                {
                    string str = Encoding.BigEndianUnicode.GetString(this.ReservedItemsByte);
                    // The text is reversed before splitting, so the part checked below is the last
                    // segment of the reversed string.
                    str = this.ReverseArray(str);
                    string[] strArray = str.Split(new char[] { '^' });
                    // At least three '^'-separated parts are needed; whenever that holds, Length >
                    // 2 is also true, so the index is always the last part. For example, a
                    // reversed text of "x^y^1$2" gives three parts, and "1$2" contains "$", so it
                    // is passed to SetValidClockList.
                    if (((strArray.Length - 2) > 0) && strArray[strArray.Length - ((strArray.Length > 2) ? 1 : 0)].Contains("$"))
                    {
                        this.SetValidClockList(strArray[strArray.Length - ((strArray.Length > 2) ? 1 : 0)], ApplicationType.UnKnown);
                    }
                }
                catch
                {
                }
            }
            else
            {
                // With no reserved data, the clock list comes from InitalizingClockSerialList and
                // the reserved bytes are the UTF-16 big-endian encoding of "4".
                this.ClockSerialList = this.InitalizingClockSerialList();
                this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes("4");
            }
        }

        public string NameSentToClock { get; private set; }

        public bool HasAccounting { get; private set; }

        public bool HasKiosk { get; private set; }

        public bool HasReserve { get; private set; }

        public bool WorkWithWinKart { get; private set; }

        public bool AddResturantPerson { get; private set; }

        public bool AutoSaveFoodOrDeser { get; private set; }
    }
}
