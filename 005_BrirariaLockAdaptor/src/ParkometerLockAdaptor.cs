/*
 * Reads parkometer settings from a license string: the module type, whether a key-set generator is
 * included, customer and city codes, and the reserved field. The base constructor builds the
 * dictionary and the shared properties first, then this class reads its own keys. CreateLockData
 * appends the module type as an integer, then the flag and the two codes, so a rebuilt string
 * parses back to the same values.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Briraria.LockAdaptor
{
    public class ParkometerLockAdaptor : LockAdaptor
    { 
        public ParkometerModuleType ParkometerModuleType { private set; get;}
        public bool HasKeySetGenerator { private set; get; }
        public int CustomerCode { private set; get; }
        public int CityCode { private set; get; }

        protected override string CreateLockData()
        {
            return base.CreateLockData() + string.Format("<>PARKOMETERMODULETYPE={0}<>HASKEYSETGENERATOR={1}<>CUSTOMERCODE={2}<>CITYCODE={3}",
                Convert.ToString((int)ParkometerModuleType), HasKeySetGenerator, CustomerCode.ToString(), CityCode.ToString());
        }

        public ParkometerLockAdaptor(IList<string> listLockData)
            : base(listLockData)
        {
            SeParkometerLockAdaptorProperties(this.dictionary);
        }

        public ParkometerLockAdaptor(string lockData)
            : base(lockData)
        {
            SeParkometerLockAdaptorProperties(this.dictionary);
        }

        private void SeParkometerLockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string value = string.Empty;
            dictionary.TryGetValue("PARKOMETERMODULETYPE", out value);
            // A missing key gives 0, which is then cast to the enum. Non-numeric text throws
            // FormatException before the try block is reached.
            this.ParkometerModuleType = (ParkometerModuleType)Convert.ToInt32(value);

            dictionary.TryGetValue("HASKEYSETGENERATOR", out value);
            // Missing or empty means false; other text must be "True" or "False".
            this.HasKeySetGenerator = !string.IsNullOrEmpty(value) && Convert.ToBoolean(value);

            dictionary.TryGetValue("CUSTOMERCODE", out value);
            // Missing codes become 0 through Convert.ToInt32(null); non-numeric text throws.
            this.CustomerCode = Convert.ToInt32(value);

            dictionary.TryGetValue("CITYCODE", out value);
            this.CityCode = Convert.ToInt32(value);

            try
            {
                dictionary.TryGetValue("RESERVEDITEMSBYTE", out value);

                // A missing, empty or "0" value leaves the reserved bytes empty and
                // ReservedItemsLen at 0.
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
    }
}
