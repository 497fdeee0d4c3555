/*
 * Extends the base lock adaptor with two selection-option flags. The base constructor parses the
 * lock text into the shared dictionary, and the constructor then reads the two flags and the
 * reserved-items block from it. CreateLockData writes the flags back out, appended to the base
 * text in the same "<>KEY=value" layout, so a lock produced here can be parsed again by the
 * constructor.
 */
namespace Briraria.LockAdaptor
{
    using Briraria.LockAdaptor;
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class PublicSystemsLockAdaptor : LockAdaptor
    {
        protected override string CreateLockData()
        {
            // These keys must match the ones read in SetPublicSystemsLockAdaptorProperties, or the
            // flags are lost on a round trip; bool formats as "True"/"False", which
            // Convert.ToBoolean reads back.
            return (base.CreateLockData() + string.Format("<>HASSELECTIONOPTION1={0}<>HASSELECTIONOPTION2={1}", this.HasSelectionOption1, this.HasSelectionOption2));
        }

        public PublicSystemsLockAdaptor(string lockData) : base(lockData)
        {
            this.SetPublicSystemsLockAdaptorProperties(this.dictionary);
        }

        private void SetPublicSystemsLockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string str = string.Empty;
            // A missing key leaves str null, and Convert.ToBoolean(null) returns false, so an
            // absent flag reads as false; text other than "True"/"False" throws FormatException
            // here, outside the try, and leaves the constructor.
            dictionary.TryGetValue("HASSELECTIONOPTION1", out str);
            this.HasSelectionOption1 = Convert.ToBoolean(str);
            dictionary.TryGetValue("HASSELECTIONOPTION2", out str);
            this.HasSelectionOption2 = Convert.ToBoolean(str);
            try
            {
                dictionary.TryGetValue("RESERVEDITEMSBYTE", out str);
                // A value of "0" or an empty value is treated like a missing key: ReservedItemsLen
                // is not assigned and the reserved bytes become an empty array.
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

        public bool HasSelectionOption1 { get; private set; }

        public bool HasSelectionOption2 { get; private set; }
    }
}
