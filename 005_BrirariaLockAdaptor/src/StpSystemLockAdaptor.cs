/*
 * Adds no keys of its own beyond the base lock adaptor. Its only extra work is to store the
 * reserved-items value as UTF-16 big-endian bytes and record its length.
 */
namespace Briraria.LockAdaptor
{
    using Briraria.LockAdaptor;
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class StpSystemLockAdaptor : LockAdaptor
    {
        protected override string CreateLockData()
        {
            // Appending an empty string leaves the base text unchanged, so the output has exactly
            // the base fields.
            return (base.CreateLockData() + string.Empty);
        }

        public StpSystemLockAdaptor(IList<string> listLockData) : base(listLockData)
        {
            this.SetStpSystemLockAdaptorProperties(this.dictionary);
        }

        public StpSystemLockAdaptor(string lockData) : base(lockData)
        {
            this.SetStpSystemLockAdaptorProperties(this.dictionary);
        }

        private void SetStpSystemLockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string str = string.Empty;
            try
            {
                dictionary.TryGetValue("RESERVEDITEMSBYTE", out str);
                // "0", empty and missing values all fall through to an empty byte array.
                if ((str != null) && ((str != "0") && !string.IsNullOrEmpty(str)))
                {
                    this.ReservedItemsLen = str.Length;
                    this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(str);
                    // Returning here skips the empty-array assignment below, so only one branch
                    // ever sets ReservedItemsByte.
                    return;
                }
                this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(string.Empty);
            }
            catch (Exception)
            {
            }
        }
    }
}
