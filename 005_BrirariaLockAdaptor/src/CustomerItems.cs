/*
 * Collects customer contact fields and device serials, formats them into one comma-separated
 * string and stores it as the CustomerItems value under
 * HKEY_LOCAL_MACHINE\SOFTWARE\BRIRARIA\BRIRARIAHardwareWinService. SaveCustomerItemsString creates
 * missing subkeys and needs write access to that hive. LoadCustomerItemsString opens the same path
 * read-only, falls back to the Wow6432Node branch, and returns the raw string without filling the
 * properties back in. Both methods report failure through their return value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Briraria.LockAdaptor
{
    public class CustomerItems
    {
        public String CustomerTitle { get; set; }
        public String CustomerAddress { get; set; }
        public String CustomerEmail { get; set; }
        public String CustomerConstantPhone { get; set; }
        public String CustomerMobile { get; set; }
        public String CustomerRelationName { get; set; }

        public Boolean SaveCustomerItemsString()
        {
            RegistryKey locMachine = null;
            RegistryKey swKey = null;
            RegistryKey hwinServiceKey = null;
            String customeritemsstr = GetCustomerItemsStr();
            // With every field empty the string is ",,,,,*", six characters, so at least one
            // character of content is needed to pass.
            if (customeritemsstr.Trim().Length < 7)
            {
                return false;
            }
            try
            {
                Microsoft.Win32.RegistryKey localMachin = Registry.LocalMachine;
                locMachine = localMachin.OpenSubKey("SOFTWARE", true);

                if (locMachine == null)
                {
                    // Jumps to the catch so the method returns false, with the finally still
                    // closing any keys opened.
                    throw new Exception();
                }

                swKey = locMachine.OpenSubKey("BRIRARIA", true);
                if (swKey == null)
                {
                    swKey = locMachine.CreateSubKey("BRIRARIA");
                }
                hwinServiceKey = swKey.OpenSubKey("BRIRARIAHardwareWinService", true);
                if (hwinServiceKey == null)
                {
                    hwinServiceKey = swKey.CreateSubKey("BRIRARIAHardwareWinService");
                }

                hwinServiceKey.SetValue("CustomerItems", customeritemsstr);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (hwinServiceKey != null)
                    hwinServiceKey.Close();
                if (swKey != null)
                    swKey.Close();
                if (locMachine != null)
                    locMachine.Close();
            }

            return true;

        }

        public String LoadCustomerItemsString()
        {

            RegistryKey locMachine = null;
            RegistryKey swKey = null;
            RegistryKey hwkey = null;

            try
            {
                Microsoft.Win32.RegistryKey localMachin = Registry.LocalMachine;
                locMachine = localMachin.OpenSubKey("SOFTWARE", false);

                if (locMachine == null)
                {
                    return String.Empty;
                }

                swKey = locMachine.OpenSubKey("BRIRARIA", false);
                if (swKey == null)
                {
                    // If BRIRARIA is not directly under SOFTWARE, the same key is tried under
                    // SOFTWARE\Wow6432Node.
                    RegistryKey wowKey = locMachine.OpenSubKey("Wow6432Node", false);
                    if (wowKey == null)
                    {
                        return String.Empty;
                    }

                    try
                    {
                        swKey = wowKey.OpenSubKey("BRIRARIA", false);
                    }
                    finally
                    {
                        // Only the child key is kept; the parent is closed at once and swKey is
                        // closed in the outer finally.
                        wowKey.Close();
                    }
                    if (swKey == null)
                    { return String.Empty; }
                }

                hwkey = swKey.OpenSubKey("BRIRARIAHardwareWinService", false);
                if (hwkey == null)
                {
                    return String.Empty;
                }

                // Yields an empty string when the value is absent; a value of a non-string type
                // fails the cast and ends in the empty return below.
                return (String)hwkey.GetValue("CustomerItems", String.Empty);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (hwkey != null)
                    hwkey.Close();
                if (swKey != null)
                    swKey.Close();
                if (locMachine != null)
                    locMachine.Close();
            }

            return String.Empty;

        }

        private List<String> _customerDeviceSerial;
        /// <summary>
        /// The getter replaces a null backing list with a new empty one, so callers and GetSerials
        /// never see null.
        /// </summary>
        public List<String> CustomerDeviceSerial
        {
            get
            {
                if (_customerDeviceSerial == null)
                    _customerDeviceSerial = new List<string>();
                return _customerDeviceSerial;
            }
            set
            {
                _customerDeviceSerial = value;
            }
        }

        private String GetCustomerItemsStr()
        {
            // Title "A", other fields null and serials S1 and S2 give "A,,,,,*S1,S2"; the relation
            // name comes before both phone numbers.
            return String.Format("{0},{1},{2},{3},{4},{5}*{6}", this.CustomerTitle, this.CustomerAddress, this.CustomerEmail, this.CustomerRelationName, this.CustomerConstantPhone, this.CustomerMobile, this.GetSerials(this.CustomerDeviceSerial));
        }

        private String GetSerials(List<String> SerialList)
        {
            if (SerialList.Count > 0)
            {
                return String.Join(",", SerialList.ToArray());
            }
            return String.Empty;
        }
    }
}
