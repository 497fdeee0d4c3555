/*
 * Converts a hardware group id, name and IISP state to and from a single line such as "5<LS>Group
 * A<LS>1". The separator text is the same one UserLoginRecord uses.
 */
using System;

namespace BRIRARIA.Utils.Service
{
    public class WinKartIISPRecord
    {
        const string DataSplitter = "<LS>";

        public int HardwareGroupId { get; set; }
        public string HardwareGroupName { get; set; }
        public int IISPState { get; set; }

        public override string ToString()
        {
            return HardwareGroupId + DataSplitter + HardwareGroupName + DataSplitter + IISPState;
        }
        /// <summary>
        /// Splits at the first two "&lt;LS&gt;" separators. A name that contains the separator
        /// pushes the extra text into the state field, and int.Parse then throws.
        /// </summary>
        public static WinKartIISPRecord Pars(string str)
        {
            WinKartIISPRecord result = new WinKartIISPRecord();
            int idx = str.IndexOf(DataSplitter);
            if (idx < 0)
                throw new Exception("Invalid Record!");
            result.HardwareGroupId = int.Parse(str.Substring(0, idx));
            str = str.Remove(0, idx + DataSplitter.Length);

            idx = str.IndexOf(DataSplitter);
            if (idx < 0)
                throw new Exception("Invalid Record!");
            result.HardwareGroupName = str.Substring(0, idx);
            result.IISPState = int.Parse(str.Remove(0, idx + DataSplitter.Length));
            return result;
        }
        /// <summary>
        /// Turns any exception from Pars into false with a null record.
        /// </summary>
        public static bool TryPars(string str, out WinKartIISPRecord record)
        {
            try
            {
                record = Pars(str);
                return true;
            }
            catch
            {
                record = null;
                return false;
            }
        }
    }
}
