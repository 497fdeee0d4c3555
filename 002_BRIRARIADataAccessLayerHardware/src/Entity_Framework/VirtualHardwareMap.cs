/*
 * Maps the EOSDBModel VirtualHardwareMap entity type: an int key MtID and two required int ids,
 * PrivalinDeviceId and WinServiceDeviceId. The three are independent columns with no navigation
 * properties. CreateVirtualHardwareMap fills all three through their setters. Each setter runs a
 * partial Changing hook, ReportPropertyChanging, the write, ReportPropertyChanged and a partial
 * Changed hook; only the MtID setter skips this for an unchanged value.
 */
namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
    using System;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="VirtualHardwareMap")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class VirtualHardwareMap : EntityObject
    {
        /// <summary>
        /// For example, CreateVirtualHardwareMap(0, 4, 9) leaves MtID at 0 without firing hooks,
        /// then runs the full sequence for both device ids.
        /// </summary>
        public static VirtualHardwareMap CreateVirtualHardwareMap(int mtID, int privalinDeviceId, int winServiceDeviceId)
        {
            return new VirtualHardwareMap
            {
                MtID = mtID,
                PrivalinDeviceId = privalinDeviceId,
                WinServiceDeviceId = winServiceDeviceId,
            };
        }


        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int MtID
        {
            get
            {
                return _MtID;
            }
            set
            {
                // Guard limits hooks and change reports to a real change of the key value.
                if (_MtID != value)
                {
                    OnMtIDChanging(value);
                    ReportPropertyChanging("MtID");
                    _MtID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("MtID");
                    OnMtIDChanged();
                }
            }
        }
        private int _MtID;
        partial void OnMtIDChanging(int value);
        partial void OnMtIDChanged();

        
        /// <summary>
        /// Plain int with no relationship declared here. This class does not check that a matching
        /// row exists, nor does it stop the same id appearing in several rows.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int PrivalinDeviceId
        {
            get
            {
                return _PrivalinDeviceId;
            }
            set
            {
                OnPrivalinDeviceIdChanging(value);
                ReportPropertyChanging("PrivalinDeviceId");
                _PrivalinDeviceId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PrivalinDeviceId");
                OnPrivalinDeviceIdChanged();
            }
        }
        private int _PrivalinDeviceId;
        partial void OnPrivalinDeviceIdChanging(int value);
        partial void OnPrivalinDeviceIdChanged();

        
        /// <summary>
        /// Same shape as PrivalinDeviceId; the class enforces no relation between the two ids.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int WinServiceDeviceId
        {
            get
            {
                return _WinServiceDeviceId;
            }
            set
            {
                OnWinServiceDeviceIdChanging(value);
                ReportPropertyChanging("WinServiceDeviceId");
                _WinServiceDeviceId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("WinServiceDeviceId");
                OnWinServiceDeviceIdChanged();
            }
        }
        private int _WinServiceDeviceId;
        partial void OnWinServiceDeviceIdChanging(int value);
        partial void OnWinServiceDeviceIdChanged();
    }
}
