/*
 * Extends the base lock adaptor with SMS customer details: a code, a password, an initial credit
 * and a shell flag. Either constructor lets the base parse the lock text into the shared
 * dictionary, then copies these keys into properties and stores the reserved-items block as UTF-16
 * big-endian bytes. CreateLockData appends the same four keys back onto the base text.
 */
namespace Briraria.LockAdaptor
{
    using Briraria.LockAdaptor;
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class SmsServiceLockAdaptor : LockAdaptor
    {
        protected override string CreateLockData()
        {
            // The password is written into the lock text as-is, next to the customer code and
            // credit.
            return (base.CreateLockData() + string.Format("<>CUSTOMERCODE={0}<>CUSTOMERPASSWORD={1}<>CUSTOMERINITCREDIT={2}<>HASSMSSHELL={3}", new object[] { this.CustomerCode, this.CustomerPassword, this.CustomerInitCredit, this.HasSmsShell }));
        }

        public SmsServiceLockAdaptor(IList<string> listLockData) : base(listLockData)
        {
            this.SetSmsServiceLockAdaptorProperties(this.dictionary);
        }

        public SmsServiceLockAdaptor(string lockData) : base(lockData)
        {
            this.SetSmsServiceLockAdaptorProperties(this.dictionary);
        }

        private void SetSmsServiceLockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            // TryGetValue sets str to null on a miss, so an absent code, password or credit leaves
            // that property null.
            string str;
            dictionary.TryGetValue("CUSTOMERCODE", out str);
            // Credit stays a string and is not parsed as a number.
            this.CustomerCode = str;
            dictionary.TryGetValue("CUSTOMERPASSWORD", out str);
            this.CustomerPassword = str;
            dictionary.TryGetValue("CUSTOMERINITCREDIT", out str);
            this.CustomerInitCredit = str;
            dictionary.TryGetValue("HASSMSSHELL", out str);
            // A missing flag converts to false; text other than "True"/"False" throws
            // FormatException here, before the try.
            this.HasSmsShell = Convert.ToBoolean(str);
            try
            {
                dictionary.TryGetValue("RESERVEDITEMSBYTE", out str);
                // "0" or empty means no reserved data: ReservedItemsLen is not assigned and the
                // bytes become an empty array.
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

        public string CustomerCode { get; private set; }

        public string CustomerPassword { get; private set; }

        public string CustomerInitCredit { get; private set; }

        public bool HasSmsShell { get; private set; }
    }
}
