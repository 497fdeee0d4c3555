/*
 * Reads the face-management settings from a license string: the clock count plus the reserved '^'
 * field. The base constructor fills the shared properties and the protected dictionary first, then
 * this class reads its own keys from that same dictionary. CreateLockData writes the shared keys
 * and then appends NUMBEROFCLOCK, so the count survives being serialized and parsed again.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Briraria.LockAdaptor
{
    public class FaceManagementLockAdaptor : LockAdaptor
    {
        public int NumberOfClock { get; private set; }

        protected override string CreateLockData()
        {
            return base.CreateLockData() + string.Format("<>NUMBEROFCLOCK={0}", NumberOfClock);
        }

        public FaceManagementLockAdaptor(IList<string> listLockData)
            : base(listLockData)
        {
            SetFaceManagementLockAdaptorProperties(this.dictionary);
        }

        public FaceManagementLockAdaptor(string lockData)
            : base(lockData)
        {
            SetFaceManagementLockAdaptorProperties(this.dictionary);
        }

        private void SetFaceManagementLockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string value = string.Empty;
            dictionary.TryGetValue("NUMBEROFCLOCK", out value);
            // A missing key leaves value null, and Convert.ToInt32 turns null into 0. Non-numeric
            // text throws FormatException; this line is outside the try, so the constructor fails.
            NumberOfClock = Convert.ToInt32(value);

            try
            {
                dictionary.TryGetValue("RESERVEDITEMSBYTE", out value);

                // Only a real value is stored. A missing key, an empty value or "0" leaves
                // ReservedItemsLen at 0 and the byte array empty.
                if ((value != null) && (value != "0") && !string.IsNullOrEmpty(value))
                {
                    // The length is counted in characters, not bytes. For "a^b", Len is 3 while
                    // the UTF-16 big-endian array holds 6 bytes.
                    this.ReservedItemsLen = value.Length;
                    this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(value);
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
    }
}
