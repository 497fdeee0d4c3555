/*
 * Maps dbo.TibboAddressBook, a list of TibboDSAddress strings keyed by a database-generated
 * identity.
 */
using System.Data.Linq.Mapping;
using System;

namespace BRIRARIA.DataAccessLayer.Hardware
{
    /// <summary>
    /// DataAccessLayer class for TibboAddressBook (TEKTEK KAYIT)
    /// </summary>
    [Table(Name = "dbo.TibboAddressBook")]
    public class TibboAddressBook
    {
        private int _tibboAddressBookId;
        private string _tibboDSAddress;

        [Column(IsPrimaryKey = true, IsDbGenerated = true, Storage = "_tibboAddressBookId", DbType = "Int NOT NULL IDENTITY")]
        public int TibboAddressBookId
        {
            // The database assigns this on insert through IsDbGenerated; a new object holds 0
            // until then.
            get { return _tibboAddressBookId; }
            set
            {
                if (_tibboAddressBookId != value)
                {
                    _tibboAddressBookId = value;
                }
            }
        }

        [Column(Storage = "_tibboDSAddress", DbType = "Char(15) NOT NULL")]
        public string TibboDSAddress
        {
            // Unlike TCPIPConnection.IPAddress, this getter does not trim, so a value shorter than
            // 15 characters read back from the Char(15) column carries trailing spaces.
            get { return _tibboDSAddress; }
            set
            {
                if (_tibboDSAddress != value)
                {
                    _tibboDSAddress = value;
                }
            }
        }
    }
}
