/*
 * Builds a lock adaptor through the base constructor; its own property step reads nothing from the
 * inherited dictionary.
 */
using System;
using System.Collections.Generic;

namespace Briraria.LockAdaptor
{
    public class BiokaLockAdaptor : LockAdaptor
    {
        public BiokaLockAdaptor(String lockData)
            : base(lockData)
        {
            SetBiokaLockAdaptorProperties(dictionary);
        }

        private void SetBiokaLockAdaptorProperties(Dictionary<String, String> dictionary)
        {
            String value = String.Empty;
            
        }
    }
}
