/*
 * Reads license settings for a Wintas product from the base LockAdaptor's parsed dictionary:
 * face-detection support, report-generator type, reserved items and the maximum number of
 * application instances. Both constructors let the base class parse first and then call
 * SetWintasLockAdaptorProperties. Unlike the service adaptor, the reserved-items string goes
 * through ReverseArray before it is split on '^'.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Briraria.LockAdaptor
{
    public class WintasLockAdaptor : LockAdaptor
    {
        public bool HasFaceDetectionSupport
        {
            get;
            private set;
        }

        public RepGen RepGenType { get; private set; }

        public bool HasClockToolsPermission { get; private set; }

        /// <summary>
        /// Only the face-detection flag and RepGenType, written as an Int16 number, are added to
        /// the base lock data.
        /// </summary>
        protected override string CreateLockData()
        {
            return base.CreateLockData() +
            string.Format("<>HASFACEDETECTIONSUPPORT={0}<>REPGENTYPE={1}", HasFaceDetectionSupport, Convert.ToString(Convert.ToInt16(RepGenType)));
        }

        public WintasLockAdaptor(IList<string> listLockData)
            : base(listLockData)
        {

            SetWintasLockAdaptorProperties(dictionary);
        }
        public WintasLockAdaptor(string lockData)
            : base(lockData)
        {
            SetWintasLockAdaptorProperties(dictionary);
        }
        private void SetWintasLockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string temp = string.Empty;
            dictionary.TryGetValue("HASFACEDETECTIONSUPPORT", out temp);
            HasFaceDetectionSupport = Convert.ToBoolean(temp);
            try
            {
                dictionary.TryGetValue("REPGENTYPE", out temp);
                // A missing or empty value gives RepGen 0. A value that is not numeric, or too
                // large for Int16, makes Convert throw and sets Uknown.
                RepGenType = (RepGen)(string.IsNullOrEmpty(temp) ? 0 : Convert.ToInt16(temp));

            }
            catch (Exception)
            {
                RepGenType = RepGen.Uknown;
            }
            dictionary.TryGetValue("RESERVEDITEMSBYTE", out temp);
            if (temp != null && temp != "0" && !string.IsNullOrEmpty(temp))
            {
                ReservedItemsLen = temp.Length;
                ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(temp);
                try
                {
                    string strAllReservedItems = Encoding.BigEndianUnicode.GetString(ReservedItemsByte);
                    strAllReservedItems = ReverseArray(strAllReservedItems);
                    string[] arrItemsByte = strAllReservedItems.Split('^');
                    // After reversing and splitting, field 1 holds the clock list, used only if it
                    // contains "$", and field 2 holds the computer-id flag. An exception, such as
                    // a non-boolean field 2, is swallowed, and any clock list already set stays in
                    // place.
                    if (arrItemsByte != null && arrItemsByte.Length > 1 && arrItemsByte[1].Contains("$"))
                    {
                        SetValidClockList(arrItemsByte[1], ApplicationType.UnKnown);
                    }
                    if (arrItemsByte != null && arrItemsByte.Length > 2)
                    {
                        DoNotCheckComputerId = Convert.ToBoolean(arrItemsByte[2]);
                    }
                }
                catch
                {
                }
            }
            else
            {
                ClockSerialList = InitalizingClockSerialList();
                // Without reserved items, the clock list is reset to its default and the reserved
                // bytes are set to the encoding of "3".
                ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes("3");
            }

            try
            {
                dictionary.TryGetValue("CUSTOMERNAME", out temp);
                // If CUSTOMERNAME is missing, empty or "0", MaxApplicationInstanceCount is left as
                // it is. Otherwise it becomes 2000 when the name, with all spaces removed, equals
                // the one fixed name, and 1 for any other name.
                if (!string.IsNullOrEmpty(temp) && temp != "0")
                {
                    if (temp.Replace(" ", "").Equals("SampleCustomerCompany"))
                    {
                        MaxApplicationInstanceCount = 2000;
                    }
                    else
                    {
                        MaxApplicationInstanceCount = 1;
                    }

                }
            }
            catch
            {
                MaxApplicationInstanceCount = 1;
            }
        }
    }
}
