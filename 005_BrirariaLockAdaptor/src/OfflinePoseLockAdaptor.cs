/*
 * Reads an offline-pose license string, keeping only the reserved '^' field beyond the shared
 * properties. The adaptor can be built only from a single string, not a list. CreateLockData is
 * not overridden, so only the shared keys and RESERVEDITEMSBYTE are written back.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Briraria.LockAdaptor
{
    public class OfflinePoseLockAdaptor : LockAdaptor
    {
        #region Constructors

        public OfflinePoseLockAdaptor(string lockData)
            : base(lockData)
        {
            SetOfflinePoseLockAdaptorProperties(this.dictionary);
        }
        #endregion

        private void SetOfflinePoseLockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string value = string.Empty;

            try
            {
                dictionary.TryGetValue("RESERVEDITEMSBYTE", out value);

                // A missing, empty or "0" value leaves the reserved bytes empty and
                // ReservedItemsLen at 0.
                if ((value != null) && (value != "0") && !string.IsNullOrEmpty(value))
                {
                    // The length counts characters; the byte array is twice as long in UTF-16.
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
