/*
 * Maps the EOSDBModel TibboAddressBook entity type: an int key, TibboAddressBookId, and one
 * required string, TibboDSAddress. Both setters report their writes to the base EntityObject
 * through the same sequence: Changing hook, ReportPropertyChanging, write, ReportPropertyChanged,
 * Changed hook. Only the key setter skips the sequence for an unchanged value.
 */
namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
    using System;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="TibboAddressBook")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class TibboAddressBook : EntityObject
    {
        /// <summary>
        /// Fills both properties through their setters. Passing 0 as tibboAddressBookId leaves the
        /// key at its default without firing hooks, while TibboDSAddress always runs its full
        /// sequence.
        /// </summary>
        public static TibboAddressBook CreateTibboAddressBook(int tibboAddressBookId, string tibboDSAddress)
        {
            return new TibboAddressBook
            {
                TibboAddressBookId = tibboAddressBookId,
                TibboDSAddress = tibboDSAddress,
            };
        }


        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int TibboAddressBookId
        {
            get
            {
                return _TibboAddressBookId;
            }
            set
            {
                // Limits hooks and change reports to real key changes; writing the current key
                // value again does nothing.
                if (_TibboAddressBookId != value)
                {
                    OnTibboAddressBookIdChanging(value);
                    ReportPropertyChanging("TibboAddressBookId");
                    _TibboAddressBookId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("TibboAddressBookId");
                    OnTibboAddressBookIdChanged();
                }
            }
        }
        private int _TibboAddressBookId;
        partial void OnTibboAddressBookIdChanging(int value);
        partial void OnTibboAddressBookIdChanged();

        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string TibboDSAddress
        {
            get
            {
                return _TibboDSAddress;
            }
            set
            {
                OnTibboDSAddressChanging(value);
                ReportPropertyChanging("TibboDSAddress");
                // false is SetValidValue's isNullable flag, matching IsNullable=false above. No
                // format check is made on the address string.
                _TibboDSAddress = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("TibboDSAddress");
                OnTibboDSAddressChanged();
            }
        }
        private string _TibboDSAddress;
        partial void OnTibboDSAddressChanging(string value);
        partial void OnTibboDSAddressChanged();
    }
}
