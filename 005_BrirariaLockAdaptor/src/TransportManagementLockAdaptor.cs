/*
 * Extends the base lock adaptor with a clerk count, which also sets the instance limit. Either
 * constructor lets the base fill the shared dictionary, then reads NUMBEROFCLERK and the
 * reserved-items block. CreateLockData writes the count back under the same key.
 */
namespace Briraria.LockAdaptor
{
    using Briraria.LockAdaptor;
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class TransportManagementLockAdaptor : LockAdaptor
    {
        protected override string CreateLockData()
        {
            return (base.CreateLockData() + string.Format("<>NUMBEROFCLERK={0}", this.NumberOfClerk.ToString()));
        }

        public TransportManagementLockAdaptor(IList<string> listLockData) : base(listLockData)
        {
            this.SetTransportManagementLockAdaptorProperties(this.dictionary);
        }

        public TransportManagementLockAdaptor(string lockData) : base(lockData)
        {
            this.SetTransportManagementLockAdaptorProperties(this.dictionary);
        }

        private void SetTransportManagementLockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string str = string.Empty;
            // The default of 1 applies when the key is missing or empty; non-numeric text throws
            // from Convert.ToInt32, and nothing here catches it.
            this.NumberOfClerk = 1;
            dictionary.TryGetValue("NUMBEROFCLERK", out str);
            if ((str != null) && !string.IsNullOrEmpty(str))
            {
                this.NumberOfClerk = Convert.ToInt32(str);
            }
            dictionary.TryGetValue("RESERVEDITEMSBYTE", out str);
            // "0" is not excluded here, so a reserved value of "0" is kept as two bytes with a
            // length of 1.
            if ((str != null) && !string.IsNullOrEmpty(str))
            {
                this.ReservedItemsLen = str.Length;
                this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(str);
            }
            else
            {
                this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(string.Empty);
            }
            // This must run after the count is parsed: NUMBEROFCLERK=5 sets the instance limit to
            // 5, and a missing key sets it to 1.
            this.MaxApplicationInstanceCount = this.NumberOfClerk;
        }

        public int NumberOfClerk { get; private set; }
    }
}
