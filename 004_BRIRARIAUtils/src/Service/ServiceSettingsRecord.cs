/*
 * Holds three service settings and turns them into a single text line and back, using "<SS>"
 * between fields. For example, ToString gives "True<SS>False<SS>1", where the last field is the
 * enum's integer value.
 */
using System;

namespace BRIRARIA.Utils.Service
{
    public class ServiceSettingsRecord
    {
        const string DataSplitter = "<SS>";

        public bool EnableLog { get; set; }
        public bool HasMonitoring { get; set; }
        public AutomaticAdjustDateTime AutomaticAdjustDateTime { get; set; }
        public override string ToString()
        {
            return string.Format("{1}{0}{2}{0}{3}",
                DataSplitter,
                EnableLog,
                HasMonitoring,
                (int)AutomaticAdjustDateTime
                );
        }
        /// <summary>
        /// Any malformed input throws: a missing first separator raises the explicit exception, a
        /// missing second one makes Substring throw, and bad bool or int text makes Parse throw.
        /// </summary>
        public static ServiceSettingsRecord Pars(string str)
        {
            ServiceSettingsRecord result = new ServiceSettingsRecord();
            int idx = str.IndexOf(DataSplitter);
            if (idx < 0)
                throw new Exception("Invalid Record!");
            result.EnableLog = bool.Parse(str.Substring(0, idx));
            str = str.Remove(0, idx + DataSplitter.Length);

            idx = str.IndexOf(DataSplitter);
            result.HasMonitoring = bool.Parse(str.Substring(0, idx));
            result.AutomaticAdjustDateTime = (AutomaticAdjustDateTime)int.Parse(str.Remove(0, idx + DataSplitter.Length));
            return result;
        }
        /// <summary>
        /// Catches every exception from Pars and reports it as false with a null record.
        /// </summary>
        public static bool TryPars(string str, out ServiceSettingsRecord serviceSettingsRecord)
        {
            try
            {
                serviceSettingsRecord = Pars(str);
                return true;
            }
            catch
            {
                serviceSettingsRecord = null;
                return false;
            }
        }
    }
}
