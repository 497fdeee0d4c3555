#pragma warning disable 1591

namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
    using System;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    [EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="User")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class User : EntityObject
    {
        /// <summary>
        /// All eight scalar properties are parameters because none is nullable; the UserHardwares
        /// collection is not touched here. For example, CreateUser(0, ...) leaves UserId at 0 with
        /// no hooks fired, because the key setter finds no change.
        /// </summary>
        public static User CreateUser(int userId, string userName, int userType, int userServicePerms, global::System.DateTime lastLoginDateTime, int isActive, int multiServiceSettingId, string userPassword)
        {
            return new User
            {
                UserId = userId,
                UserName = userName,
                UserType = userType,
                UserServicePerms = userServicePerms,
                LastLoginDateTime = lastLoginDateTime,
                IsActive = isActive,
                MultiServiceSettingId = multiServiceSettingId,
                UserPassword = userPassword,
            };
        }


        /// <summary>
        /// Entity key. This is the one User setter with an equality guard, and the UserHardware
        /// entity carries the same key value in its own UserId column.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int UserId
        {
            get
            {
                return _UserId;
            }
            set
            {
                // Writing the value already held is a no-op, so OnUserIdChanging and the change
                // reports fire only for a real change.
                if (_UserId != value)
                {
                    OnUserIdChanging(value);
                    ReportPropertyChanging("UserId");
                    _UserId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("UserId");
                    OnUserIdChanged();
                }
            }
        }
        private int _UserId;
        partial void OnUserIdChanging(int value);
        partial void OnUserIdChanged();

        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                OnUserNameChanging(value);
                ReportPropertyChanging("UserName");
                // false marks UserName as non-nullable to SetValidValue, in step with the
                // attribute above.
                _UserName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("UserName");
                OnUserNameChanged();
            }
        }
        private string _UserName;
        partial void OnUserNameChanging(string value);
        partial void OnUserNameChanged();

        
        /// <summary>
        /// Plain int. This class assigns no meaning to its values and does not validate them.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int UserType
        {
            get
            {
                return _UserType;
            }
            set
            {
                OnUserTypeChanging(value);
                ReportPropertyChanging("UserType");
                _UserType = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("UserType");
                OnUserTypeChanged();
            }
        }
        private int _UserType;
        partial void OnUserTypeChanging(int value);
        partial void OnUserTypeChanged();

        
        /// <summary>
        /// Int column that this class neither combines with UserType nor checks; any int is stored.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int UserServicePerms
        {
            get
            {
                return _UserServicePerms;
            }
            set
            {
                OnUserServicePermsChanging(value);
                ReportPropertyChanging("UserServicePerms");
                _UserServicePerms = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("UserServicePerms");
                OnUserServicePermsChanged();
            }
        }
        private int _UserServicePerms;
        partial void OnUserServicePermsChanging(int value);
        partial void OnUserServicePermsChanged();

        
        /// <summary>
        /// Non-nullable DateTime that the factory requires. This class does no conversion of its
        /// kind or time zone and stores it as given.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime LastLoginDateTime
        {
            get
            {
                return _LastLoginDateTime;
            }
            set
            {
                OnLastLoginDateTimeChanging(value);
                ReportPropertyChanging("LastLoginDateTime");
                _LastLoginDateTime = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LastLoginDateTime");
                OnLastLoginDateTimeChanged();
            }
        }
        private global::System.DateTime _LastLoginDateTime;
        partial void OnLastLoginDateTimeChanging(global::System.DateTime value);
        partial void OnLastLoginDateTimeChanged();

        
        /// <summary>
        /// Declared as an int column rather than a bool, so any int is accepted. What counts as
        /// active is left to the code that reads it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int IsActive
        {
            get
            {
                return _IsActive;
            }
            set
            {
                OnIsActiveChanging(value);
                ReportPropertyChanging("IsActive");
                _IsActive = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsActive");
                OnIsActiveChanged();
            }
        }
        private int _IsActive;
        partial void OnIsActiveChanging(int value);
        partial void OnIsActiveChanged();

        
        /// <summary>
        /// Stored as a bare int with no navigation property declared in this class, so no related
        /// row is checked or loaded through it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int MultiServiceSettingId
        {
            get
            {
                return _MultiServiceSettingId;
            }
            set
            {
                OnMultiServiceSettingIdChanging(value);
                ReportPropertyChanging("MultiServiceSettingId");
                _MultiServiceSettingId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("MultiServiceSettingId");
                OnMultiServiceSettingIdChanged();
            }
        }
        private int _MultiServiceSettingId;
        partial void OnMultiServiceSettingIdChanging(int value);
        partial void OnMultiServiceSettingIdChanged();

        
        /// <summary>
        /// Required string, stored exactly as passed in. The false flag given to SetValidValue
        /// matches the non-nullable attribute.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string UserPassword
        {
            get
            {
                return _UserPassword;
            }
            set
            {
                OnUserPasswordChanging(value);
                ReportPropertyChanging("UserPassword");
                _UserPassword = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("UserPassword");
                OnUserPasswordChanged();
            }
        }
        private string _UserPassword;
        partial void OnUserPasswordChanging(string value);
        partial void OnUserPasswordChanged();

        
        /// <summary>
        /// Navigation to the UserHardware rows on the many side of the relationship named below.
        /// XmlIgnore and SoapIgnore leave it out of XML and SOAP serialization, while DataMember
        /// keeps it in DataContract serialization. There, IsReference=true on both classes lets a
        /// User and its UserHardware rows refer back to each other.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK__UserHardw__UserI__36B12243", "UserHardware")]
        public EntityCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.UserHardware> UserHardwares
        {
            get
            {
                // Fetches the collection from the relationship manager on every call. The
                // relationship name here is the same one that UserHardware.User and UserReference
                // pass, which is how both ends name one association.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.UserHardware>("EOSDBModel.FK__UserHardw__UserI__36B12243", "UserHardware");
            }
            set
            {
                // A null assignment is ignored and the getter keeps returning the manager's
                // collection; only a non-null collection is handed to InitializeRelatedCollection.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.UserHardware>("EOSDBModel.FK__UserHardw__UserI__36B12243", "UserHardware", value);
                }
            }
        }
    }
}

#pragma warning restore 1591
