/*
 * Extends the shared lock adaptor with a clock count and a device type, both read from the
 * inherited dictionary field after the base constructor has run. Both constructors defer to the
 * base first and then call one property step. That step parses NUMBEROFCLOCK and, when present,
 * the '^'-separated RESERVEDITEMSBYTE text: its first part goes to SetValidClockList and its
 * second part becomes DeviceType. CreateLockData writes only the clock count back onto the base
 * output.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Briraria.LockAdaptor
{
    public class AccessControlLockAdaptor : LockAdaptor
    {
        public Int32 NumberOfClock { get; private set; }

        public DeviceType DeviceType { get; private set; }

        protected override String CreateLockData()
        {
            // A count of 5 appends "<>NUMBEROFCLOCK=5"; DeviceType and the reserved text are not
            // appended here.
            return base.CreateLockData() + String.Format("<>NUMBEROFCLOCK={0}", NumberOfClock);
        }

        public AccessControlLockAdaptor(IList<String> listLockData)
            : base(listLockData)
        {
            SetAccessControlLockAdaptorProperties(dictionary);
        }

        public AccessControlLockAdaptor(String lockData)
            : base(lockData)
        {
            SetAccessControlLockAdaptorProperties(dictionary);
        }

        private void SetAccessControlLockAdaptorProperties(Dictionary<String, String> dictionary)
        {
            String value = String.Empty; ;

            dictionary.TryGetValue("NUMBEROFCLOCK", out value);
            // A missing key leaves value null, which Convert.ToInt32 turns into 0; non-numeric
            // text throws out of the constructor because this line sits outside the try.
            NumberOfClock = Convert.ToInt32(value);

            try
            {
                if (dictionary.TryGetValue("RESERVEDITEMSBYTE", out value) == true && value != null
                    && value != "0" && string.IsNullOrEmpty(value) == false)
                {
                    // Length counts characters, not bytes: "ab" gives 2 here and 4 bytes in UTF-16
                    // big-endian below.
                    ReservedItemsLen = value.Length;
                    ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(value);

                    String[] s = Encoding.BigEndianUnicode.GetString(ReservedItemsByte).Split('^');
                    if (s.Length > 1)
                    {
                        this.SetValidClockList(s[0], ApplicationType.AccessControl);
                        this.DeviceType = SetDeviceType(s[1]);

                    }
                }
                else
                {
                    ClockSerialList = InitalizingClockSerialList();
                    ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(String.Empty);
                }
            }
            catch (Exception)
            {
            }
        }

        private DeviceType SetDeviceType(String myHt)
        {
            DeviceType type = DeviceType.Unknown;
            // Strips braces, splits on commas and ORs in each token that matches a member name
            // ignoring case and spaces, so "{access, StShine}" adds Access and StShine; other
            // tokens are ignored.
            String[] devicetypelist = myHt.Replace("{", String.Empty).Replace("}", String.Empty).Split(',');
            foreach (String s in devicetypelist)
            {
                if (s.ToUpper().Trim().Equals(DeviceType.Access.ToString().ToUpper()))
                    type = type | DeviceType.Access;
                else if (s.ToUpper().Trim().Equals(DeviceType.StShine.ToString().ToUpper()))
                    type = type | DeviceType.StShine;
                else if (s.ToUpper().Trim().Equals(DeviceType.StFace160.ToString().ToUpper()))
                    type = type | DeviceType.StFace160;
                else if (s.ToUpper().Trim().Equals(DeviceType.StFace120.ToString().ToUpper()))
                    type = type | DeviceType.StFace120;
                else if (s.ToUpper().Trim().Equals(DeviceType.StFaceEco.ToString().ToUpper()))
                    type = type | DeviceType.StFaceEco;

            }

            return type;
        }
    }
}
