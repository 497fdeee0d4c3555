/*
 * Extends the base lock adaptor with a WinPay package and two counts, taken only from the
 * reserved-items block. Either constructor lets the base fill the shared dictionary, then splits
 * the reserved text on '^' to get the package, personnel and user numbers. CreateLockData adds
 * nothing, so these values exist only inside the reserved block.
 */
namespace Briraria.LockAdaptor
{
    using Briraria.LockAdaptor;
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class WinPayLockAdaptor : LockAdaptor
    {
        protected override string CreateLockData()
        {
            // No extra keys are written; the package and counts are carried only by
            // RESERVEDITEMSBYTE.
            return base.CreateLockData();
        }

        public WinPayLockAdaptor(IList<string> listLockData) : base(listLockData)
        {
            this.SetWinPayockAdaptorProperties(this.dictionary);
        }

        public WinPayLockAdaptor(string lockData) : base(lockData)
        {
            this.SetWinPayockAdaptorProperties(this.dictionary);
        }

        private string GetPackageName()
        {
            string str = string.Empty;
            // Codes 0 to 4 map to "WP-M0" through "WP-M4"; any other code gives an empty string.
            switch (this.PackageCode)
            {
                case 0:
                    str = "WP-M0";
                    break;

                case 1:
                    str = "WP-M1";
                    break;

                case 2:
                    str = "WP-M2";
                    break;

                case 3:
                    str = "WP-M3";
                    break;

                case 4:
                    str = "WP-M4";
                    break;

                default:
                    break;
            }
            return str;
        }

        private void SetWinPayockAdaptorProperties(Dictionary<string, string> dictionary)
        {
            string str = string.Empty;
            try
            {
                dictionary.TryGetValue("RESERVEDITEMSBYTE", out str);
                // "0", empty and missing values take the default branch below.
                if ((str != null) && ((str != "0") && !string.IsNullOrEmpty(str)))
                {
                    this.ReservedItemsLen = str.Length;
                    this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(str);
                    string[] strArray = Encoding.BigEndianUnicode.GetString(this.ReservedItemsByte).Split(new char[] { '^' });
                    // The check needs two parts, but three are read; with exactly two parts,
                    // strArray[2] throws, the catch absorbs it, and UserNumber is left unset.
                    if (strArray.Length > 1)
                    {
                        // The stored code is one-based: "3^40^5" gives PackageCode 2, PackageName
                        // "WP-M2", PersonelNumber 40 and UserNumber 5.
                        this.PackageCode = int.Parse(strArray[0].ToString()) - 1;
                        this.PackageName = this.GetPackageName();
                        this.PersonelNumber = int.Parse(strArray[1].ToString());
                        this.UserNumber = int.Parse(strArray[2].ToString());
                    }
                }
                else
                {
                    this.ReservedItemsByte = Encoding.BigEndianUnicode.GetBytes(string.Empty);
                    this.PackageCode = 0;
                    // The defaults are package 0, 25 personnel (0x19) and 1 user; PackageName is
                    // not assigned in this branch.
                    this.PersonelNumber = 0x19;
                    this.UserNumber = 1;
                }
            }
            catch (Exception)
            {
            }
        }

        public int PackageCode { get; private set; }

        public int PersonelNumber { get; private set; }

        public int UserNumber { get; private set; }
    }
}
