/*
 * Reads parkometer-service settings from a license string: the device count, the server IP and up
 * to ten device serial ranges. The ranges are written as "a-b,c-d". GetDeviceSerialRangeMatrix
 * parses them into a 10-by-2 array during construction, and GetDeviceSerialRangeStr turns that
 * array back into text for CreateLockData. The base constructor fills the dictionary and the
 * shared properties first.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Briraria.LockAdaptor
{
    public class ParkometerServiceLockAdapter : LockAdaptor
    {
        public int NumberOfDevice { get; private set; }
        public string ServerIp { get; private set; }
        /// <summary>
        /// Rows are [start, end]. The array is null when the key is missing, and unused rows are
        /// 0-0.
        /// </summary>
        public int[,] DeviceSerialRange { get; private set; }

        protected override string CreateLockData()
        {
            return base.CreateLockData() + string.Format("<>NUMBEROFDEVICE={0}<>SERVERIP={1}<>DEVICESERIALRANGE={2}",
                NumberOfDevice, ServerIp, GetDeviceSerialRangeStr(DeviceSerialRange));
        }

        public ParkometerServiceLockAdapter(IList<string> listLockData)
            : base(listLockData)
        {
            SetWinServiceLockAdaptorProperties(this.dictionary);
        }

        public ParkometerServiceLockAdapter(string lockData)
            : base(lockData)
        {
            SetWinServiceLockAdaptorProperties(this.dictionary);
        }

        private void SetWinServiceLockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string value = string.Empty;
            dictionary.TryGetValue("NUMBEROFDEVICE", out value);
            // A missing key gives 0; non-numeric text throws and construction fails.
            NumberOfDevice = Convert.ToInt32(value);

            dictionary.TryGetValue("SERVERIP", out value);
            ServerIp = string.IsNullOrEmpty(value) ? string.Empty : value;

            dictionary.TryGetValue("DEVICESERIALRANGE", out value);
            // Parse errors are caught inside the helper, so a bad range list never stops
            // construction.
            DeviceSerialRange = GetDeviceSerialRangeMatrix(value);

            try
            {
                dictionary.TryGetValue("RESERVEDITEMSBYTE", out value);
                if ((value != null) && (value != "0") && !string.IsNullOrEmpty(value))
                {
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

        /// <summary>
        /// Walks the rows in order and stops at the first 0-0 row, so any rows after it are not
        /// written. Rows [100,199] and [300,350] give "100-199,300-350". A null array throws inside
        /// the try and yields an empty string.
        /// </summary>
        private string GetDeviceSerialRangeStr(int[,] parkometerMatrixRange)
        {
            string serialRange = string.Empty;
            try
            {
                for (int i = 0; i < parkometerMatrixRange.GetLength(0); i++)
                {
                    if (parkometerMatrixRange[i, 0] == 0 && parkometerMatrixRange[i, 1] == 0)
                        break;

                    if (string.IsNullOrEmpty(serialRange))
                        serialRange = string.Format("{0}-{1}", parkometerMatrixRange[i, 0], parkometerMatrixRange[i, 1]);
                    else
                        serialRange = string.Format("{0},{1}-{2}", serialRange, parkometerMatrixRange[i, 0], parkometerMatrixRange[i, 1]);
                }
            }
            catch
            {

            }
            return serialRange;
        }

        private int[,] GetDeviceSerialRangeMatrix(string value)
        {
            // Missing or empty text gives null rather than an array.
            if (string.IsNullOrEmpty(value)) return null;

            // At most ten ranges fit. An eleventh throws IndexOutOfRangeException, which is
            // caught, and the first ten rows are kept.
            int[,] deviceSerialRange = new int[10, 2];

            try
            {
                string[] tempArray = value.Split(',');
                if (tempArray.Length == 0)
                    return deviceSerialRange;

                int index = 0;
                foreach (string temp in tempArray)
                {
                    // An entry without '-', such as "100", stores 100 as the start and then throws
                    // on the missing end. That is caught, so the row stays [100, 0] and parsing
                    // stops there.
                    string[] range = temp.Split('-');
                    deviceSerialRange[index, 0] = int.Parse(range[0]);
                    deviceSerialRange[index, 1] = int.Parse(range[1]);
                    index++;
                }
            }
            catch { }

            // Rows filled before any error are returned; later rows stay 0-0.
            return deviceSerialRange;
        }
    }
}
