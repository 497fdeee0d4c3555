/*
 * Reads license settings for a Windows-service product out of the key/value dictionary that the
 * base LockAdaptor fills in, and can write the main settings back as lock data. Both constructors
 * let the base class parse the input first and then call SetWinServiceLockAdaptorProperties, so
 * `dictionary` must already be populated when it runs. The simple flags and counts come from their
 * own keys. The RESERVEDITEMSBYTE value is a '^'-separated list whose fields are read by position,
 * and it supplies the valid clock list and several extra permissions.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Briraria.LockAdaptor
{
    public class WinServiceLockAdaptor : LockAdaptor
    {
        public int NumberOfClock
        {
            get;
            private set;
        }
        public HardwareType HardwareType
        {
            get;
            private set;
        }
        public bool HasMonitoring
        {
            get;
            private set;
        }
        public bool HasDBOutput
        {
            get;
            private set;
        }
        public bool HasWinKartOutput
        {
            get;
            private set;
        }
        public int NumberOfClerk
        {
            get;
            protected set;
        }
        public int NumberOfMonitoringClerk
        {
            get;
            protected set;
        }

        public bool HasThirdPartyOutPut
        {
            get;
            private set;
        }

        public bool HasVirdiDeviceDumping
        {
            get;
            private set;
        }
        public bool HasWebServiceCallingForNortaTec
        {
            get;
            private set;
        }
        public bool HasWebServiceCalling
        {
            get;
            private set;
        }
        public bool HasDatabaseTableDumpingPermission
        {
            get;
            private set;
        }
        public int DatabaseTableDumpingClockCount
        {
            get;
            private set;
        }
        public int DatabaseTableDumpingPersonCount
        {
            get;
            private set;
        }
        public bool HasReadPersonItemsFromExcelFile
        {
            get;
            private set;
        }
        /// <summary>
        /// Adds the eight basic settings to the base data as "&lt;&gt;KEY=value" pairs, using the
        /// same keys the setter reads. HardwareType is written as its integer, and booleans are
        /// written as "True"/"False", which Convert.ToBoolean reads back. The fields taken from the
        /// reserved items are not written here.
        /// </summary>
        protected override string CreateLockData()
        {
            return base.CreateLockData() +
            string.Format("<>NUMBEROFCLOCK={0}<>HARDWARETYPE={1}<>HASMONITORING={2}<>HASDBOUTPUT={3}<>HASWINKARTOUTPUT={4}<>NUMBEROFCLERK={5}<>NUMBEROFMONITORINGCLERK={6}<>HASTHIRDPARTYOUTPUT={7}",
            NumberOfClock, Convert.ToString((int)HardwareType), HasMonitoring, HasDBOutput, HasWinKartOutput, NumberOfClerk, NumberOfMonitoringClerk, HasThirdPartyOutPut);
        }

        public WinServiceLockAdaptor(IList<string> listLockData)
            : base(listLockData)
        {

            SetWinServiceLockAdaptorProperties(dictionary);
        }
        public WinServiceLockAdaptor(string lockData)
            : base(lockData)
        {
            SetWinServiceLockAdaptorProperties(dictionary);
        }
        /// <summary>
        /// A missing key makes TryGetValue set temp to null. Convert then gives 0 or false, so
        /// missing keys fall back to defaults. A key that is present but has an empty value makes
        /// Convert.ToInt32 or Convert.ToBoolean throw, and nothing here catches that.
        /// </summary>
        private void SetWinServiceLockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string temp = string.Empty;
            dictionary.TryGetValue("NUMBEROFCLOCK", out temp);
            NumberOfClock = Convert.ToInt32(temp);
            dictionary.TryGetValue("HARDWARETYPE", out temp);
            HardwareType = (HardwareType)Convert.ToInt32(temp);
            dictionary.TryGetValue("HASMONITORING", out temp);
            HasMonitoring = Convert.ToBoolean(temp);
            dictionary.TryGetValue("HASDBOUTPUT", out temp);
            HasDBOutput = Convert.ToBoolean(temp);
            dictionary.TryGetValue("HASWINKARTOUTPUT", out temp);
            HasWinKartOutput = Convert.ToBoolean(temp);
            dictionary.TryGetValue("NUMBEROFCLERK", out temp);
            // The clerk count is the one numeric setting with its own default: a missing or empty
            // value gives 1 instead of 0.
            NumberOfClerk = Convert.ToInt32(string.IsNullOrEmpty(temp) ? "1" : temp);
            NumberOfMonitoringClerk = NumberOfClerk;
            dictionary.TryGetValue("HASTHIRDPARTYOUTPUT", out temp);
            HasThirdPartyOutPut = Convert.ToBoolean(temp);
            dictionary.TryGetValue("RESERVEDITEMSBYTE", out temp);
            // A missing, empty or "0" value leaves the reserved items unset and goes to the else
            // branch.
            if (temp != null && temp != "0" && !string.IsNullOrEmpty(temp))
            {
                // ReservedItemsLen is the character count. The byte array from BigEndianUnicode is
                // usually twice that long.
                ReservedItemsLen = temp.Length;
                ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(temp);
                // Any exception not caught by an inner try, for example from the indexing below,
                // ends up in the empty outer catch. When that happens, all later positional fields
                // keep their current values.
                try
                {
                    string[] arrItemsByte = Encoding.BigEndianUnicode.GetString(ReservedItemsByte).Split('^');
                    bool isOnlineClock = false;
                    // A single field that contains "$" is itself the clock list.
                    if (arrItemsByte.Length == 1 && arrItemsByte[0].Contains("$"))
                    {
                        SetValidClockList(arrItemsByte[0], ApplicationType.UnKnown);
                    }
                    else if ((isOnlineClock =
                        arrItemsByte[arrItemsByte.Length - (arrItemsByte.Length > 2 ? 3 : 2)].Contains("$")) ||
                        arrItemsByte[arrItemsByte.Length - (arrItemsByte.Length > 2 ? 5 : 2)].Contains("$")
                        || arrItemsByte[arrItemsByte.Length - (arrItemsByte.Length > 2 ? 8 : 2)].Contains("$")
                        || arrItemsByte[arrItemsByte.Length - (arrItemsByte.Length > 2 ? 9 : 2)].Contains("$"))
                    {
                        // This takes the first candidate that contains "$", in the order 3, 5, 8,
                        // 9 from the end. Once isOnlineClock is set, all three lookups stay on the
                        // offset-3 field.
                        string states = arrItemsByte[arrItemsByte.Length - (arrItemsByte.Length > 2 ? (isOnlineClock ? 3 : 5) : 2)];
                        if (!states.Contains("$"))
                        {
                            states = arrItemsByte[arrItemsByte.Length - (arrItemsByte.Length > 2 ? (isOnlineClock ? 3 : 8) : 2)];
                        }
                        if (!states.Contains("$"))
                        {
                            states = arrItemsByte[arrItemsByte.Length - (arrItemsByte.Length > 2 ? (isOnlineClock ? 3 : 9) : 2)];
                        }
                        SetValidClockList(states, ApplicationType.UnKnown);
                    }

                    try
                    {
                        // This needs at least five fields. With two to four fields, index 4 throws
                        // and the catch resets the flag to false.
                        if (arrItemsByte != null && arrItemsByte.Length > 1)
                        {
                            DoNotCheckComputerId = Convert.ToBoolean(arrItemsByte[4]);
                        }
                    }
                    catch
                    {
                        DoNotCheckComputerId = false;
                    }
                    try
                    {
                        if (arrItemsByte.Length > 2)
                        {
                            // Field 1 is read only when there are more than two fields.
                            HasVirdiDeviceDumping = Convert.ToBoolean(arrItemsByte[1]);
                        }
                    }
                    catch
                    {
                        HasVirdiDeviceDumping = false;
                    }
                    try
                    {
                        if (arrItemsByte.Length > 3)
                        {
                            // Fields 2 and 3 are read together, so if either one fails, the catch
                            // clears both flags.
                            HasWebServiceCallingForNortaTec = Convert.ToBoolean(arrItemsByte[2]);
                            HasWebServiceCalling = Convert.ToBoolean(arrItemsByte[3]);
                        }
                    }
                    catch
                    {
                        HasWebServiceCallingForNortaTec = false;
                        HasWebServiceCalling = false;
                    }

                    try
                    {
                        // The guard is Length > 4, but the reads need indexes 5 to 7, so at least
                        // eight fields. With fewer, the catch resets all three values.
                        if (arrItemsByte.Length > 4)
                        {
                            HasDatabaseTableDumpingPermission = Convert.ToBoolean(arrItemsByte[5]);
                            DatabaseTableDumpingClockCount = Convert.ToInt32(arrItemsByte[6]);
                            DatabaseTableDumpingPersonCount = Convert.ToInt32(arrItemsByte[7]);
                        }
                    }
                    catch
                    {
                        HasDatabaseTableDumpingPermission = false;
                        DatabaseTableDumpingClockCount = 0;
                        DatabaseTableDumpingPersonCount = 0;
                    }

                    try
                    {
                        // The read needs index 8, so at least nine fields. With fewer, the catch
                        // sets the flag to false.
                        if (arrItemsByte.Length > 5)
                        {
                            HasReadPersonItemsFromExcelFile = Convert.ToBoolean(arrItemsByte[8]);
                        }
                    }
                    catch
                    {
                        HasReadPersonItemsFromExcelFile = false;
                    }
                }
                catch
                {
                }
            }
            else
            {
                // Without reserved items, the clock list falls back to the default initializer and
                // the reserved bytes become an empty array.
                ClockSerialList = InitalizingClockSerialList();
                ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(string.Empty);
            }
        }
    }
}
