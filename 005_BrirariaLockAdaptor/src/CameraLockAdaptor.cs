/*
 * Builds a lock adaptor whose only extra step stores the RESERVEDITEMSBYTE text from the inherited
 * dictionary as UTF-16 big-endian bytes, with its character count in ReservedItemsLen.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Briraria.LockAdaptor
{
    public class CameraLockAdaptor : LockAdaptor
    {
        public CameraLockAdaptor(String lockData)
            : base(lockData)
        {
            SetCameraLockAdaptorProperties(dictionary);
        }

        private void SetCameraLockAdaptorProperties(Dictionary<String, String> dictionary)
        {
            String value = String.Empty; ;

            try
            {
                // A missing, empty or "0" value yields an empty byte array and leaves
                // ReservedItemsLen untouched.
                if (dictionary.TryGetValue("RESERVEDITEMSBYTE", out value) == true && value != null
                    && value != "0" && string.IsNullOrEmpty(value) == false)
                {
                    ReservedItemsLen = value.Length;
                    ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(value);
                }
                else
                {
                    ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(String.Empty);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
