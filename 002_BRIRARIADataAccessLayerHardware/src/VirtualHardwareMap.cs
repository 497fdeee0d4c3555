/*
 * Maps dbo.VirtualHardwareMap, a table of pairs linking a PrivalinDeviceId to a WinServiceDeviceId
 * under a database-generated MtID. No associations are declared, so this mapping checks neither id
 * against another table.
 */
using System.Data.Linq.Mapping;
using BrirariaClocks;
using System.Linq.Expressions;

namespace BRIRARIA.DataAccessLayer.Hardware
{
    /// <summary>
    /// DataAccessLayer class for VirtualHardwareMap
    /// </summary>
    [Table(Name = "dbo.VirtualHardwareMap")]
    public class VirtualHardwareMap
    {
        private int _MtID;
        private int _PrivalinDeviceId;
        private int _WinServiceDeviceId;

        /// <summary>
        /// MtId
        /// </summary>
        [Column(Storage = "_MtID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int MtID
        {
            // AutoSync.OnInsert copies the identity the database generates back into this field
            // after insert, so a new object reads 0 before then.
            get { return this._MtID; }
            set
            {
                if ((_MtID != value))
                {
                    this._MtID = value;
                }
            }
        }

        /// <summary>
        /// PrivalinDeviceId
        /// </summary>
        [Column(Storage = "_PrivalinDeviceId", DbType = "Int NOT NULL")]
        public int PrivalinDeviceId
        {
            // Both device ids are NOT NULL ints with no checks here; a pair left unset is inserted
            // as 0 and 0.
            get { return this._PrivalinDeviceId; }
            set
            {
                if ((_PrivalinDeviceId != value))
                {
                    this._PrivalinDeviceId = value;
                }
            }
        }

        /// <summary>
        /// WinServiceDeviceId
        /// </summary>
        [Column(Storage = "_WinServiceDeviceId", DbType = "Int NOT NULL")]
        public int WinServiceDeviceId
        {
            get { return this._WinServiceDeviceId; }
            set
            {
                if ((_WinServiceDeviceId != value))
                {
                    this._WinServiceDeviceId = value;
                }
            }
        }
    }
}
