/*
 * Maps the EOSDBModel UserHardware entity type: a link row keyed by the pair UserId and
 * HardwareId, with a reference back to one User. Both key setters skip the hook-and-report
 * sequence when the value is unchanged. User and UserReference hold no fields of their own; each
 * get asks the base class's RelationshipManager for the reference under the relationship name that
 * User.UserHardwares also uses. Warning 1591 for undocumented public members is disabled for the
 * file and restored at its end.
 */
#pragma warning disable 1591

namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
    using System;
    using System.ComponentModel;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    [EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="UserHardware")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class UserHardware : EntityObject
    {
        /// <summary>
        /// Takes only the two key parts and leaves the User navigation unset. For example,
        /// CreateUserHardware(3, 7) runs both key setters in full because both values differ from
        /// the default 0, while CreateUserHardware(0, 0) fires no hooks at all.
        /// </summary>
        public static UserHardware CreateUserHardware(int userId, int hardwareId)
        {
            return new UserHardware
            {
                UserId = userId,
                HardwareId = hardwareId,
            };
        }

        
        /// <summary>
        /// First half of the composite key. This class keeps the scalar and the User navigation as
        /// separate properties and does not copy one into the other.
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

        
        /// <summary>
        /// Second key part; like UserId, it is only a key when combined with the other part.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int HardwareId
        {
            get
            {
                return _HardwareId;
            }
            set
            {
                // Same guard as UserId: a same-value write does nothing, and any other value runs
                // all five steps.
                if (_HardwareId != value)
                {
                    OnHardwareIdChanging(value);
                    ReportPropertyChanging("HardwareId");
                    _HardwareId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("HardwareId");
                    OnHardwareIdChanged();
                }
            }
        }
        private int _HardwareId;
        partial void OnHardwareIdChanging(int value);
        partial void OnHardwareIdChanged();

        
        /// <summary>
        /// Reads and writes the referenced User through the Value of the relationship's
        /// EntityReference. It is left out of XML and SOAP serialization but kept as a DataMember.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK__UserHardw__UserI__36B12243", "User")]
        public global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.User User
        {
            get
            {
                // Each call fetches the reference again from the relationship manager and returns
                // its Value.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.User>("EOSDBModel.FK__UserHardw__UserI__36B12243", "User").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.User>("EOSDBModel.FK__UserHardw__UserI__36B12243", "User").Value = value;
            }
        }
        
        /// <summary>
        /// Exposes the EntityReference itself for callers that need the reference object rather
        /// than the User. Browsable(false) keeps it out of designer property grids.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.User> UserReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.User>("EOSDBModel.FK__UserHardw__UserI__36B12243", "User");
            }
            set
            {
                // Null is ignored; only a non-null reference is passed to
                // InitializeRelatedReference.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.User>("EOSDBModel.FK__UserHardw__UserI__36B12243", "User", value);
                }
            }
        }
    }
}

#pragma warning restore 1591
