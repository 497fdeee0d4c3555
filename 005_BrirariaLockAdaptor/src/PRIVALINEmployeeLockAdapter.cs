/*
 * Adds clerk, person and service-instance counts plus module flags to the shared lock adaptor,
 * read from the inherited dictionary after the base constructor has run. The flags come from fixed
 * positions in the '^'-separated RESERVEDITEMSBYTE text. At the end the clerk and instance counts
 * are copied into the base limits MaxApplicationInstanceCount and
 * MaxPRIVALINServiceInstanceCount_Employee.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Briraria.LockAdaptor
{
    public class PRIVALINEmployeeLockAdapter : LockAdaptor
    {
        public ushort NumberOfClerk { get; private set; }

        public uint NumberOfPerson { get; private set; }

        public ushort NumberOfInstanceEmployeeService { get; private set; }

        public Boolean HasWebVersion { get; private set; }

        public Boolean HasKargozini { get; private set; }

        public Boolean HasEvaluation { get; private set; }

        public Boolean HasPayroll { get; private set; }

        public Boolean HasClockToolsPermission { get; private set; }

        protected override String CreateLockData()
        {
            // Writes the three counts only; the flags are not appended.
            return base.CreateLockData() + String.Format("<>NUMBEROFCLERK={0}<>NUMBEROFPERSON={1}<>NUMBEROFSERVICEINSTANCE={2}", this.NumberOfClerk, this.NumberOfPerson, this.NumberOfInstanceEmployeeService);
        }

        public PRIVALINEmployeeLockAdapter(IList<String> listLockData)
            : base(listLockData)
        {
            SetPRIVALINEmployeeLockAdapterProperties(dictionary);
        }

        public PRIVALINEmployeeLockAdapter(String lockData)
            : base(lockData)
        {
            SetPRIVALINEmployeeLockAdapterProperties(dictionary);
        }

        private void SetPRIVALINEmployeeLockAdapterProperties(Dictionary<String, String> dictionary)
        {
            String value = String.Empty;
            dictionary.TryGetValue("NUMBEROFCLERK", out value);
            // A missing key gives null and so 0, but an empty string throws FormatException,
            // unlike the two counts below, which treat empty as 0; values above 65535 overflow.
            NumberOfClerk = Convert.ToUInt16(value);

            dictionary.TryGetValue("NUMBEROFPERSON", out value);
            NumberOfPerson = (string.IsNullOrEmpty(value)) ? 0 : Convert.ToUInt32(value);

            dictionary.TryGetValue("NUMBEROFSERVICEINSTANCE", out value);
            NumberOfInstanceEmployeeService = String.IsNullOrEmpty(value) ? Convert.ToUInt16(0) : Convert.ToUInt16(value);

            if (dictionary.TryGetValue("RESERVEDITEMSBYTE", out value) == true && value != null
                && value != "0" && string.IsNullOrEmpty(value) == false)
            {
                ReservedItemsLen = value.Length;
                ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(value);
                try
                {
                    // Split always yields at least one part, so the length check always passes;
                    // each later index has its own catch, so a missing part only resets that flag.
                    String[] s = value.Split('^');
                    if (s.Length > 0)
                    {
                        HasWebVersion = Convert.ToBoolean(s[0]);
                        try
                        {
                            // For "true^x^false^true^a^b^c^true%5", s[0] gives HasWebVersion true,
                            // s[2] HasKargozini false, s[3] HasEvaluation true, and the first '%'
                            // piece of s[7] gives HasPayroll true.
                            HasKargozini = Convert.ToBoolean(s[2]);
                        }
                        catch
                        {
                            HasKargozini = false;
                        }

                        try
                        {
                            HasEvaluation = Convert.ToBoolean(s[3]);
                        }
                        catch
                        {
                            HasEvaluation = false;
                        }

                        try
                        {
                            // Without an eighth part containing '%', HasPayroll keeps its default
                            // false.
                            if (s.Length > 7 && s[7].Contains('%'))
                            {
                                String[] payrollData = s[7].Split('%');
                                if (payrollData.Length > 0)
                                {
                                    HasPayroll = Convert.ToBoolean(payrollData[0]);
                                }

                            }
                        }
                        catch
                        {
                            HasPayroll = false;
                        }
                    }
                }
                catch
                {
                    // Reached when s[0] is not a boolean, since the later reads catch their own
                    // errors; all flags then fall back to false.
                    HasWebVersion = false;
                    HasKargozini = false;
                    HasEvaluation = false;
                    HasPayroll = false;
                    HasClockToolsPermission = false;
                }
            }
            else
            {
                // Missing, empty or "0" reserved text leaves an empty byte array, ReservedItemsLen
                // untouched and all flags false.
                ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(String.Empty);
                HasWebVersion = false;
                HasClockToolsPermission = false;
                HasKargozini = false;
                HasEvaluation = false;
                HasPayroll = false;
            }
            MaxApplicationInstanceCount = NumberOfClerk;
            MaxPRIVALINServiceInstanceCount_Employee = NumberOfInstanceEmployeeService;
        }
    }
}
