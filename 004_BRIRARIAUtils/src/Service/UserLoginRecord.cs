/*
 * Converts a user name and password to and from a single line in the form UserName<LS>UserPass.
 */
using System;

namespace BRIRARIA.Utils.Service
{
    public class UserLoginRecord
    {
        const string DataSplitter = "<LS>";

        public string UserName { get; set; }
        public string UserPass { get; set; }

        public override string ToString()
        {
            return string.Format("{0}{1}{2}",UserName,DataSplitter,UserPass);
        }

        /// <summary>
        /// Splits at the first "&lt;LS&gt;", so a password may contain the separator but a user
        /// name may not.
        /// </summary>
        public static UserLoginRecord Pars(string str)
        {
            UserLoginRecord result = new UserLoginRecord();
            int idx = str.IndexOf(DataSplitter);
            if (idx < 0)
                throw new Exception("Invalid Record!");
            result.UserName = str.Substring(0, idx);
            result.UserPass = str.Remove(0, idx + DataSplitter.Length);
            return result;
        }

        /// <summary>
        /// Any failure from Pars becomes false with a null record.
        /// </summary>
        public static bool TryPars(string str, out UserLoginRecord userRecord)
        {
            try
            {
                userRecord = Pars(str);
                return true;
            }
            catch
            {
                userRecord = null;
                return false;
            }
        }
    }
}
