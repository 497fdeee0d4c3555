/*
 * Reads a guard-system license string. The only extra setting is HasDumpByWinservice, which comes
 * from the first '^' field of RESERVEDITEMSBYTE. The base constructor first builds the dictionary
 * and the shared properties, and this class reads from it afterwards. CreateLockData appends no
 * keys of its own, so the flag is carried only inside the reserved field.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Briraria.LockAdaptor
{
    public class GuardSystemLockAdaptor : LockAdaptor
    {
        public bool HasDumpByWinservice { get; private set; }

        protected override string CreateLockData()
        {
            // No separate key is written here; HasDumpByWinservice comes back on the next parse
            // through RESERVEDITEMSBYTE.
            return base.CreateLockData() + string.Empty;
        }

        public GuardSystemLockAdaptor(IList<string> listLockData)
            : base(listLockData)
        {
            SetGuardSystemLockAdaptorProperties(this.dictionary);
        }

        public GuardSystemLockAdaptor(string lockData)
            : base(lockData)
        {
            SetGuardSystemLockAdaptorProperties(this.dictionary);
        }

        private void SetGuardSystemLockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string value = string.Empty;
            try
            {
                dictionary.TryGetValue("RESERVEDITEMSBYTE", out value);

                if ((value != null) && (value != "0") && !string.IsNullOrEmpty(value))
                {
                    this.ReservedItemsLen = value.Length;
                    this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(value);
                    // The bytes are decoded back to the same string, then split on '^'. For
                    // "True^x", field 0 is "True", so the flag becomes true.
                    string[] myArr = Encoding.BigEndianUnicode.GetString(this.ReservedItemsByte).Split('^');
                    if (myArr.Length>0)
                    {
                        try
                        {
                            // Convert.ToBoolean accepts only "True" or "False", case-insensitively
                            // and with surrounding spaces. Any other text is caught and gives
                            // false.
                            HasDumpByWinservice = Convert.ToBoolean(myArr[0]);
                        }
                        catch
                        {
                            HasDumpByWinservice = false;
                        }
                    }
                    else
                       HasDumpByWinservice = false;                
                }
                else
                {
                    // With a missing, empty or "0" value the flag keeps its default false, and the
                    // stored reserved bytes are empty.
                    this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(string.Empty);                    
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
