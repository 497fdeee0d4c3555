/*
 * Packs a lock message into one string and back. ToString writes the ApplicationType as a
 * three-digit prefix and appends the Base64 Rijndael encryption of a three-digit record type
 * followed by Data. For example, Club (2) with record type 5 gives "002" plus Encrypt("005" +
 * Data). Pars reverses this and picks out a LOCKCHECKINTERVAL value. TryPars splits off
 * angle-bracketed customer data and turns any failure into false.
 */
using System;
using System.Diagnostics;

namespace Briraria.LockAdaptor.Common
{
    public class LockRecord
    {
        #region Public Fileds

        public ApplicationType ApplicationType { get; set; }
        public LockRecordType LockRecordType { get; set; }
        public string Data { get; set; }
        public string ComputerIdIdent { get; set; }
        /// <summary>
        /// اطلاعات تکمیلی به ارائه دهنده سرویس Lock
        /// </summary>
        public string CustomerExtraData { get; set; }
        public string ApplicationVersion { get; set; }
        /// <summary>
        /// زمان بین بررسی های برنامه در واحد میلی ثانیه
        /// </summary>
        public int CheckLockInterval { get; set; }
        #endregion

        #region Private Properties & veriables
        /// <summary>
        /// The same key is used in ToString and in Pars, so a record produced here round-trips.
        /// </summary>
        static readonly byte[] DataEncryptKey = new byte[16]; // placeholder key bytes
        #endregion

        #region Public Mthods

        /// <summary>
        /// PadLeft(3) keeps a fixed-width prefix only for values below 1000; both enums currently
        /// stop at 31.
        /// </summary>
        public override string ToString()
        {
            var dataEncrypted = Crypto.RijndaelEncrypt(((int)LockRecordType).ToString().PadLeft(3, '0') + Data, DataEncryptKey);
            return ((int)this.ApplicationType).ToString().PadLeft(3, '0') + dataEncrypted;
        }

        /// <summary>
        /// Throws on malformed input: a non-numeric prefix raises FormatException, and bad
        /// ciphertext raises a cryptographic error. The decrypted text is split on '&lt;' and
        /// '&gt;', and the first piece containing "LOCKCHECKINTERVAL=" is split on '='. For
        /// example, "LOCKCHECKINTERVAL=5000" yields 5000. A piece with a second '=' splits into
        /// three parts, so the interval stays 0, as it does when the value is missing or not a
        /// number. ComputerIdIdent and ApplicationVersion are left unset.
        /// </summary>
        public static LockRecord Pars(string str, string customerData = "")
        {
            int lockCheckInterval = 0;
            var applicationType = (ApplicationType)int.Parse(str.Substring(0, 3));
            var clearData = Crypto.RijndaelDecrypt(str.Substring(3), DataEncryptKey);
            var splitClearData = clearData.Split(new[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var leftSplit in splitClearData)
            {
                if (leftSplit.Contains("LOCKCHECKINTERVAL="))
                {
                    splitClearData = leftSplit.Split('=');
                    break;
                }
            }

            if (splitClearData.Length == 2)
            {
                int.TryParse(splitClearData[1], out lockCheckInterval);
            }

            return new LockRecord
            {
                LockRecordType = (LockRecordType)int.Parse(clearData.Substring(0, 3)),
                CheckLockInterval = lockCheckInterval,
                ApplicationType = applicationType,
                Data = clearData.Substring(3).Replace(" <>", "<>"),
                CustomerExtraData = customerData
            };
        }

        /// <summary>
        /// The raw string is split on '&lt;' and '&gt;'. The first piece is the record, and a
        /// second piece replaces the customerData argument. Base64 text never contains '&lt;' or
        /// '&gt;', so the split cannot cut the record itself. An empty string leaves no pieces, so
        /// indexing piece 0 throws; that exception and any failure inside Pars are caught, and the
        /// method returns false with a null record.
        /// </summary>
        public static bool TryPars(string str, out LockRecord lockRecord, string customerData = "")
        {
            try
            {
                var splitedData = str.Split(new[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);
                if (splitedData.Length > 1)
                {
                    customerData = splitedData[1];
                }
                str = splitedData[0];


                lockRecord = Pars(str, customerData);

                return true;
            }
            catch (Exception ex)
            {
                Debug.Write(ex.Message);

                lockRecord = null;

                return false;
            }
        }

        #endregion
    }
}
