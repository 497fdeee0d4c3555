/*
 * Reads parking settings from a license string. HASWINKARTOUTPUT and NUMBEROFCLERK are separate
 * keys, while the traffic count and the cargo flag come from the first two '^' fields of
 * RESERVEDITEMSBYTE. The base constructor runs first; this class then reads the dictionary and
 * finally replaces MaxApplicationInstanceCount with the clerk count. CreateLockData appends the
 * four values as separate keys.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Briraria.LockAdaptor
{
    public class ParkingLockAdaptor : LockAdaptor
    {
        public bool HasWinKartOutput { get; private set; }
        public int NumberOfTrafic { get; private set; }
        public int NumberOfClerk { get; private set; }
        public bool HasCargoTransportation { get; private set; }

        protected override string CreateLockData()
        {
            // NUMBEROFTRAFIC and HASCARGOTRANSPORTATION are written here, but the parser reads
            // neither key back; on a new parse those two values come from RESERVEDITEMSBYTE.
            return base.CreateLockData() + string.Format("<>HASWINKARTOUTPUT={0}<>NUMBEROFCLERK={1}<>NUMBEROFTRAFIC={2}<>HASCARGOTRANSPORTATION={3}",
                HasWinKartOutput.ToString(), NumberOfClerk.ToString(), NumberOfTrafic.ToString(), HasCargoTransportation.ToString());
        }

        public ParkingLockAdaptor(IList<string> listLockData)
            : base(listLockData)
        {
            SetParkingLockAdaptorProperties(this.dictionary);
        }

        public ParkingLockAdaptor(string lockData)
            : base(lockData)
        {
            SetParkingLockAdaptorProperties(this.dictionary);
        }

        private void SetParkingLockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string value = string.Empty;
            dictionary.TryGetValue("HASWINKARTOUTPUT", out value);

            // Missing or empty means false; other text must be "True" or "False".
            HasWinKartOutput = !string.IsNullOrEmpty(value) && Convert.ToBoolean(value);

            // Defaults to 1 clerk when the key is missing or empty; non-numeric text throws.
            NumberOfClerk = 1;
            dictionary.TryGetValue("NUMBEROFCLERK", out value);
            if (value != null && !string.IsNullOrEmpty(value))
            {
                NumberOfClerk = Convert.ToInt32(value);
            }

            dictionary.TryGetValue("RESERVEDITEMSBYTE", out value);

            // Unlike the other adaptors, "0" is accepted here. It splits into a single field, so
            // the traffic count stays 0 and the cargo flag stays false.
            if (value != null && !string.IsNullOrEmpty(value))
            {
                this.ReservedItemsLen = value.Length;
                this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(value);
                try
                {
                    string[] myArr = Encoding.BigEndianUnicode.GetString(this.ReservedItemsByte).Split('^');
                    // Needs at least two fields. For "50^True", the traffic count is 50 and cargo
                    // is true.
                    if (myArr != null && myArr.Length > 1)
                    {
                        NumberOfTrafic = int.Parse(myArr[0]);
                        
                        this.HasCargoTransportation = Convert.ToBoolean(myArr[1]);
                    }
                }
                catch
                {
                    // Any parse error, such as "x^True", sets the fallback of 99999 for traffic
                    // and false for cargo.
                    NumberOfTrafic = 99999;
                    HasCargoTransportation = false;
                }
            }
            else
            {
                // A missing reserved value is stored as the text "99999", so CreateLockData writes
                // RESERVEDITEMSBYTE=99999.
                this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes("99999");
                NumberOfTrafic = 99999;
                HasCargoTransportation = false;
            }

            // Overwrites the base value, which defaults to 2000, so the instance limit always
            // equals the clerk count (1 when no key is given).
            this.MaxApplicationInstanceCount = NumberOfClerk;
        }
    }
}
