/*
 * Reads Mifare card settings from a license string: the card type, keys A and B, whether each key
 * is user-defined, and the reserved field. The base constructor fills the shared properties and
 * the dictionary first, then this class reads its own keys. CreateLockData appends these keys
 * after the shared ones so they survive being serialized. Unlike most other adaptors, a missing
 * reserved value is stored as the text "false" rather than as an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Briraria.LockAdaptor
{
    public class MifareLockAdaptor : LockAdaptor
    {
        #region Properties

        public string CardType { private set; get; }
        public string KeyB { private set; get; }
        public string KeyA { private set; get; }
        public bool IsUserDefinedkeyA { private set; get; }
        public bool IsUserDefinedkeyB { private set; get; }

        #endregion

        #region Methods

        protected override string CreateLockData()
        {
            // The two flags are written with bool.ToString, giving "True"/"False", which
            // Convert.ToBoolean reads back when the string is parsed again.
            return base.CreateLockData() + string.Format("<>CARDTYPE={0}<>KEYB={1}<>KEYA={2}<>ISUSERDEFINEDKEYA={3}<>ISUSERDEFINEDKEYB={4}",
                this.CardType, this.KeyB, this.KeyA, this.IsUserDefinedkeyA.ToString(), this.IsUserDefinedkeyB.ToString());
        }
        #endregion

        #region Constructors

        public MifareLockAdaptor(IList<string> listLockData)
            : base(listLockData)
        {
            SetMifareLockAdaptorProperties(this.dictionary);
        }

        public MifareLockAdaptor(string lockData)
            : base(lockData)
        {
            SetMifareLockAdaptorProperties(this.dictionary);
        }

        private void SetMifareLockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string value = string.Empty;
            dictionary.TryGetValue("CARDTYPE", out value);
            // Missing string keys leave the properties null, and CreateLockData then writes them
            // as empty text.
            this.CardType = value;

            dictionary.TryGetValue("KEYA", out value);
            this.KeyA = value;

            dictionary.TryGetValue("KEYB", out value);
            this.KeyB = value;

            dictionary.TryGetValue("ISUSERDEFINEDKEYA", out value);
            // A missing key gives null, which Convert.ToBoolean turns into false. Other text
            // throws FormatException; this is outside the try, so construction fails.
            this.IsUserDefinedkeyA = Convert.ToBoolean(value);

            dictionary.TryGetValue("ISUSERDEFINEDKEYB", out value);
            this.IsUserDefinedkeyB = Convert.ToBoolean(value);

            try
            {
                dictionary.TryGetValue("RESERVEDITEMSBYTE", out value);
                // A missing, empty or "0" value falls through to the "false" bytes, with
                // ReservedItemsLen left at 0.
                if ((value != null) && (value!="0") && !string.IsNullOrEmpty(value))
                {
                    this.ReservedItemsLen = value.Length;
                    this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(value);
                }
                else
                {
                    // CreateLockData then writes RESERVEDITEMSBYTE=false, so the reserved field is
                    // present in rebuilt strings even when the input had none.
                    this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes("false");
                }
            }
            catch (Exception)
            {
                
            }
        }

        #endregion
    }
}
