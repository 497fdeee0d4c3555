/*
 * Maps dbo.UserHardware, pairing a UserId with a HardwareId as a two-column key and holding a
 * reference to the User row. Setting User keeps UserId and the user's UserHardwares collection in
 * step. Once the reference is set, UserId can no longer be changed directly.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace BRIRARIA.DataAccessLayer.Hardware
{
    /// <summary>
    /// DataAccessLayer class for UserHardware
    /// </summary>
    [Table(Name = "dbo.UserHardware")]
    public class UserHardware
    {
        private int _userId;
        private int _hardwareId;

        private EntityRef<User> _user;

        [Column(Storage = "_userId", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int UserId
        {
            get { return _userId; }
            set
            {
                if (_userId != value)
                {
                    // Throws once User has been loaded or assigned, so the key cannot drift from
                    // the referenced row; change User instead.
                    if (_user.HasLoadedOrAssignedValue)
                    {
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    }
                    _userId = value;
                }
            }
        }

        [Column(Storage = "_hardwareId", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int HardwareId
        {
            get { return _hardwareId; }
            set
            {
                if (_hardwareId != value)
                {
                    _hardwareId = value;
                }
            }
        }

        [Association(Name = "User_UserHardware", Storage = "_user", ThisKey = "UserId", OtherKey = "UserId", IsForeignKey = true)]
        public User User
        {
            get { return _user.Entity; }
            set
            {
                User previousValue = _user.Entity;
                // The HasLoadedOrAssignedValue test lets a first assignment of null run, which
                // marks the reference as assigned and sets UserId to 0.
                if (previousValue != value || _user.HasLoadedOrAssignedValue == false)
                {
                    if (previousValue != null)
                    {
                        // The reference is cleared before Remove and set before Add. A callback on
                        // the user's collection that assigns this property back then sees no
                        // change and stops.
                        _user.Entity = null;
                        previousValue.UserHardwares.Remove(this);
                    }
                    _user.Entity = value;
                    if (value != null)
                    {
                        value.UserHardwares.Add(this);
                        // Copies the user's key directly into the field, bypassing the UserId
                        // setter's guard.
                        _userId = value.UserId;
                    }
                    else
                    {
                        _userId = default(int);
                    }
                }
            }
        }
    }
}
