namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    [global::System.Data.Entity.Core.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="PrivalinTimeAttendance")]
    public partial class PrivalinTimeAttendance : global::System.Data.Entity.Core.Objects.DataClasses.EntityObject
    {
        #region Factory Method

        /// <summary>
        /// Create a new PrivalinTimeAttendance object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="hardwareGroupId">Initial value of the HardwareGroupId property.</param>
        /// <param name="isActive">Initial value of the IsActive property.</param>
        /// <param name="endPointIP">Initial value of the EndPointIP property.</param>
        /// <param name="port">Initial value of the Port property.</param>
        public static PrivalinTimeAttendance CreatePrivalinTimeAttendance(global::System.Int32 id, global::System.Int32 hardwareGroupId, global::System.Int32 isActive, global::System.String endPointIP, global::System.Int32 port)
        {
            PrivalinTimeAttendance privalinTimeAttendance = new PrivalinTimeAttendance();
            privalinTimeAttendance.id = id;
            privalinTimeAttendance.HardwareGroupId = hardwareGroupId;
            privalinTimeAttendance.IsActive = isActive;
            privalinTimeAttendance.EndPointIP = endPointIP;
            privalinTimeAttendance.Port = port;
            return privalinTimeAttendance;
        }

        #endregion
        #region Simple Properties
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    ReportPropertyChanging("id");
                    _id = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
            }
        }
        private global::System.Int32 _id;
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 HardwareGroupId
        {
            get
            {
                return _HardwareGroupId;
            }
            set
            {
                OnHardwareGroupIdChanging(value);
                ReportPropertyChanging("HardwareGroupId");
                _HardwareGroupId = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareGroupId");
                OnHardwareGroupIdChanged();
            }
        }
        private global::System.Int32 _HardwareGroupId;
        partial void OnHardwareGroupIdChanging(global::System.Int32 value);
        partial void OnHardwareGroupIdChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 IsActive
        {
            get
            {
                return _IsActive;
            }
            set
            {
                OnIsActiveChanging(value);
                ReportPropertyChanging("IsActive");
                _IsActive = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsActive");
                OnIsActiveChanged();
            }
        }
        private global::System.Int32 _IsActive;
        partial void OnIsActiveChanging(global::System.Int32 value);
        partial void OnIsActiveChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String EndPointIP
        {
            get
            {
                return _EndPointIP;
            }
            set
            {
                OnEndPointIPChanging(value);
                ReportPropertyChanging("EndPointIP");
                _EndPointIP = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("EndPointIP");
                OnEndPointIPChanged();
            }
        }
        private global::System.String _EndPointIP;
        partial void OnEndPointIPChanging(global::System.String value);
        partial void OnEndPointIPChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 Port
        {
            get
            {
                return _Port;
            }
            set
            {
                OnPortChanging(value);
                ReportPropertyChanging("Port");
                _Port = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Port");
                OnPortChanged();
            }
        }
        private global::System.Int32 _Port;
        partial void OnPortChanging(global::System.Int32 value);
        partial void OnPortChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                OnUserNameChanging(value);
                ReportPropertyChanging("UserName");
                _UserName = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("UserName");
                OnUserNameChanged();
            }
        }
        private global::System.String _UserName;
        partial void OnUserNameChanging(global::System.String value);
        partial void OnUserNameChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Password
        {
            get
            {
                return _Password;
            }
            set
            {
                OnPasswordChanging(value);
                ReportPropertyChanging("Password");
                _Password = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Password");
                OnPasswordChanged();
            }
        }
        private global::System.String _Password;
        partial void OnPasswordChanging(global::System.String value);
        partial void OnPasswordChanged();
        #endregion
    
        #region Navigation Properties
    
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK_PrivalinTimeAttendance_PrivalinTimeAttendance", "HardwareGroup")]
        public global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareGroup HardwareGroup
        {
            get
            {
                return ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareGroup>("EOSDBModel.FK_PrivalinTimeAttendance_PrivalinTimeAttendance", "HardwareGroup").Value;
            }
            set
            {
                ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareGroup>("EOSDBModel.FK_PrivalinTimeAttendance_PrivalinTimeAttendance", "HardwareGroup").Value = value;
            }
        }
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Entity.Core.Objects.DataClasses.EntityReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareGroup> HardwareGroupReference
        {
            get
            {
                return ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareGroup>("EOSDBModel.FK_PrivalinTimeAttendance_PrivalinTimeAttendance", "HardwareGroup");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareGroup>("EOSDBModel.FK_PrivalinTimeAttendance_PrivalinTimeAttendance", "HardwareGroup", value);
                }
            }
        }

        #endregion

    }
    
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    [global::System.Data.Entity.Core.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="Hardware")]
    public partial class Hardware : global::System.Data.Entity.Core.Objects.DataClasses.EntityObject
    {
        #region Factory Method

        /// <summary>
        /// Create a new Hardware object.
        /// </summary>
        /// <param name="hardwareId">Initial value of the HardwareId property.</param>
        /// <param name="hardwareGroupId">Initial value of the HardwareGroupId property.</param>
        /// <param name="hardwareName">Initial value of the HardwareName property.</param>
        /// <param name="hardwareType">Initial value of the HardwareType property.</param>
        /// <param name="protocolType">Initial value of the ProtocolType property.</param>
        /// <param name="address">Initial value of the Address property.</param>
        /// <param name="hardwareCode">Initial value of the HardwareCode property.</param>
        /// <param name="isActive">Initial value of the IsActive property.</param>
        /// <param name="isScheduled">Initial value of the IsScheduled property.</param>
        /// <param name="getIoImagesState">Initial value of the GetIoImagesState property.</param>
        /// <param name="getIoImagesInIdle">Initial value of the GetIoImagesInIdle property.</param>
        /// <param name="inOutState">Initial value of the InOutState property.</param>
        /// <param name="isCheckRepeatCount">Initial value of the IsCheckRepeatCount property.</param>
        /// <param name="checkRepeatCountValue">Initial value of the CheckRepeatCountValue property.</param>
        /// <param name="isClientRequester">Initial value of the IsClientRequester property.</param>
        /// <param name="face120_160DeleteRecTime">Initial value of the Face120_160DeleteRecTime property.</param>
        /// <param name="supportDumpingWithRange">Initial value of the SupportDumpingWithRange property.</param>
        /// <param name="face120_160DeleteRecDayOfMonth">Initial value of the Face120_160DeleteRecDayOfMonth property.</param>
        /// <param name="isInPcCheckMode">Initial value of the IsInPcCheckMode property.</param>
        /// <param name="pcCheckFailMessage">Initial value of the PcCheckFailMessage property.</param>
        /// <param name="isVirtual">Initial value of the IsVirtual property.</param>
        /// <param name="notUseRangeDumping">Initial value of the NotUseRangeDumping property.</param>
        /// <param name="softwareIOControl">Initial value of the SoftwareIOControl property.</param>
        /// <param name="deviceId">Initial value of the DeviceId property.</param>
        public static Hardware CreateHardware(global::System.Int32 hardwareId, global::System.Int32 hardwareGroupId, global::System.String hardwareName, global::System.Int32 hardwareType, global::System.Int32 protocolType, global::System.Int32 address, global::System.Int32 hardwareCode, global::System.Int32 isActive, global::System.Int32 isScheduled, global::System.Int32 getIoImagesState, global::System.Int32 getIoImagesInIdle, global::System.Int32 inOutState, global::System.Int32 isCheckRepeatCount, global::System.Int32 checkRepeatCountValue, global::System.Int32 isClientRequester, global::System.String face120_160DeleteRecTime, global::System.Boolean supportDumpingWithRange, global::System.Int32 face120_160DeleteRecDayOfMonth, global::System.Boolean isInPcCheckMode, global::System.String pcCheckFailMessage, global::System.Boolean isVirtual, global::System.Boolean notUseRangeDumping, global::System.Boolean softwareIOControl, global::System.Int32 deviceId)
        {
            Hardware hardware = new Hardware();
            hardware.HardwareId = hardwareId;
            hardware.HardwareGroupId = hardwareGroupId;
            hardware.HardwareName = hardwareName;
            hardware.HardwareType = hardwareType;
            hardware.ProtocolType = protocolType;
            hardware.Address = address;
            hardware.HardwareCode = hardwareCode;
            hardware.IsActive = isActive;
            hardware.IsScheduled = isScheduled;
            hardware.GetIoImagesState = getIoImagesState;
            hardware.GetIoImagesInIdle = getIoImagesInIdle;
            hardware.InOutState = inOutState;
            hardware.IsCheckRepeatCount = isCheckRepeatCount;
            hardware.CheckRepeatCountValue = checkRepeatCountValue;
            hardware.IsClientRequester = isClientRequester;
            hardware.Face120_160DeleteRecTime = face120_160DeleteRecTime;
            hardware.SupportDumpingWithRange = supportDumpingWithRange;
            hardware.Face120_160DeleteRecDayOfMonth = face120_160DeleteRecDayOfMonth;
            hardware.IsInPcCheckMode = isInPcCheckMode;
            hardware.PcCheckFailMessage = pcCheckFailMessage;
            hardware.IsVirtual = isVirtual;
            hardware.NotUseRangeDumping = notUseRangeDumping;
            hardware.SoftwareIOControl = softwareIOControl;
            hardware.DeviceId = deviceId;
            return hardware;
        }

        #endregion
        #region Simple Properties
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 HardwareId
        {
            get
            {
                return _HardwareId;
            }
            set
            {
                if (_HardwareId != value)
                {
                    ReportPropertyChanging("HardwareId");
                    _HardwareId = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("HardwareId");
                }
            }
        }
        private global::System.Int32 _HardwareId;
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 HardwareGroupId
        {
            get
            {
                return _HardwareGroupId;
            }
            set
            {
                OnHardwareGroupIdChanging(value);
                ReportPropertyChanging("HardwareGroupId");
                _HardwareGroupId = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareGroupId");
                OnHardwareGroupIdChanged();
            }
        }
        private global::System.Int32 _HardwareGroupId;
        partial void OnHardwareGroupIdChanging(global::System.Int32 value);
        partial void OnHardwareGroupIdChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String HardwareName
        {
            get
            {
                return _HardwareName;
            }
            set
            {
                OnHardwareNameChanging(value);
                ReportPropertyChanging("HardwareName");
                _HardwareName = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("HardwareName");
                OnHardwareNameChanged();
            }
        }
        private global::System.String _HardwareName;
        partial void OnHardwareNameChanging(global::System.String value);
        partial void OnHardwareNameChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String HardwareSerialNumber
        {
            get
            {
                return _HardwareSerialNumber;
            }
            set
            {
                OnHardwareSerialNumberChanging(value);
                ReportPropertyChanging("HardwareSerialNumber");
                _HardwareSerialNumber = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("HardwareSerialNumber");
                OnHardwareSerialNumberChanged();
            }
        }
        private global::System.String _HardwareSerialNumber;
        partial void OnHardwareSerialNumberChanging(global::System.String value);
        partial void OnHardwareSerialNumberChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 HardwareType
        {
            get
            {
                return _HardwareType;
            }
            set
            {
                OnHardwareTypeChanging(value);
                ReportPropertyChanging("HardwareType");
                _HardwareType = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareType");
                OnHardwareTypeChanged();
            }
        }
        private global::System.Int32 _HardwareType;
        partial void OnHardwareTypeChanging(global::System.Int32 value);
        partial void OnHardwareTypeChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 ProtocolType
        {
            get
            {
                return _ProtocolType;
            }
            set
            {
                OnProtocolTypeChanging(value);
                ReportPropertyChanging("ProtocolType");
                _ProtocolType = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ProtocolType");
                OnProtocolTypeChanged();
            }
        }
        private global::System.Int32 _ProtocolType;
        partial void OnProtocolTypeChanging(global::System.Int32 value);
        partial void OnProtocolTypeChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 Address
        {
            get
            {
                return _Address;
            }
            set
            {
                OnAddressChanging(value);
                ReportPropertyChanging("Address");
                _Address = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Address");
                OnAddressChanged();
            }
        }
        private global::System.Int32 _Address;
        partial void OnAddressChanging(global::System.Int32 value);
        partial void OnAddressChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 HardwareCode
        {
            get
            {
                return _HardwareCode;
            }
            set
            {
                OnHardwareCodeChanging(value);
                ReportPropertyChanging("HardwareCode");
                _HardwareCode = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareCode");
                OnHardwareCodeChanged();
            }
        }
        private global::System.Int32 _HardwareCode;
        partial void OnHardwareCodeChanging(global::System.Int32 value);
        partial void OnHardwareCodeChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 IsActive
        {
            get
            {
                return _IsActive;
            }
            set
            {
                OnIsActiveChanging(value);
                ReportPropertyChanging("IsActive");
                _IsActive = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsActive");
                OnIsActiveChanged();
            }
        }
        private global::System.Int32 _IsActive;
        partial void OnIsActiveChanging(global::System.Int32 value);
        partial void OnIsActiveChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 IsScheduled
        {
            get
            {
                return _IsScheduled;
            }
            set
            {
                OnIsScheduledChanging(value);
                ReportPropertyChanging("IsScheduled");
                _IsScheduled = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsScheduled");
                OnIsScheduledChanged();
            }
        }
        private global::System.Int32 _IsScheduled;
        partial void OnIsScheduledChanging(global::System.Int32 value);
        partial void OnIsScheduledChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 GetIoImagesState
        {
            get
            {
                return _GetIoImagesState;
            }
            set
            {
                OnGetIoImagesStateChanging(value);
                ReportPropertyChanging("GetIoImagesState");
                _GetIoImagesState = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("GetIoImagesState");
                OnGetIoImagesStateChanged();
            }
        }
        private global::System.Int32 _GetIoImagesState;
        partial void OnGetIoImagesStateChanging(global::System.Int32 value);
        partial void OnGetIoImagesStateChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 GetIoImagesInIdle
        {
            get
            {
                return _GetIoImagesInIdle;
            }
            set
            {
                OnGetIoImagesInIdleChanging(value);
                ReportPropertyChanging("GetIoImagesInIdle");
                _GetIoImagesInIdle = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("GetIoImagesInIdle");
                OnGetIoImagesInIdleChanged();
            }
        }
        private global::System.Int32 _GetIoImagesInIdle;
        partial void OnGetIoImagesInIdleChanging(global::System.Int32 value);
        partial void OnGetIoImagesInIdleChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 InOutState
        {
            get
            {
                return _InOutState;
            }
            set
            {
                OnInOutStateChanging(value);
                ReportPropertyChanging("InOutState");
                _InOutState = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("InOutState");
                OnInOutStateChanged();
            }
        }
        private global::System.Int32 _InOutState;
        partial void OnInOutStateChanging(global::System.Int32 value);
        partial void OnInOutStateChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 IsCheckRepeatCount
        {
            get
            {
                return _IsCheckRepeatCount;
            }
            set
            {
                OnIsCheckRepeatCountChanging(value);
                ReportPropertyChanging("IsCheckRepeatCount");
                _IsCheckRepeatCount = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsCheckRepeatCount");
                OnIsCheckRepeatCountChanged();
            }
        }
        private global::System.Int32 _IsCheckRepeatCount;
        partial void OnIsCheckRepeatCountChanging(global::System.Int32 value);
        partial void OnIsCheckRepeatCountChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 CheckRepeatCountValue
        {
            get
            {
                return _CheckRepeatCountValue;
            }
            set
            {
                OnCheckRepeatCountValueChanging(value);
                ReportPropertyChanging("CheckRepeatCountValue");
                _CheckRepeatCountValue = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CheckRepeatCountValue");
                OnCheckRepeatCountValueChanged();
            }
        }
        private global::System.Int32 _CheckRepeatCountValue;
        partial void OnCheckRepeatCountValueChanging(global::System.Int32 value);
        partial void OnCheckRepeatCountValueChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 IsClientRequester
        {
            get
            {
                return _IsClientRequester;
            }
            set
            {
                OnIsClientRequesterChanging(value);
                ReportPropertyChanging("IsClientRequester");
                _IsClientRequester = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsClientRequester");
                OnIsClientRequesterChanged();
            }
        }
        private global::System.Int32 _IsClientRequester;
        partial void OnIsClientRequesterChanging(global::System.Int32 value);
        partial void OnIsClientRequesterChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Face120_160DeleteRecTime
        {
            get
            {
                return _Face120_160DeleteRecTime;
            }
            set
            {
                OnFace120_160DeleteRecTimeChanging(value);
                ReportPropertyChanging("Face120_160DeleteRecTime");
                _Face120_160DeleteRecTime = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Face120_160DeleteRecTime");
                OnFace120_160DeleteRecTimeChanged();
            }
        }
        private global::System.String _Face120_160DeleteRecTime;
        partial void OnFace120_160DeleteRecTimeChanging(global::System.String value);
        partial void OnFace120_160DeleteRecTimeChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Boolean SupportDumpingWithRange
        {
            get
            {
                return _SupportDumpingWithRange;
            }
            set
            {
                OnSupportDumpingWithRangeChanging(value);
                ReportPropertyChanging("SupportDumpingWithRange");
                _SupportDumpingWithRange = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("SupportDumpingWithRange");
                OnSupportDumpingWithRangeChanged();
            }
        }
        private global::System.Boolean _SupportDumpingWithRange;
        partial void OnSupportDumpingWithRangeChanging(global::System.Boolean value);
        partial void OnSupportDumpingWithRangeChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> LastDeleteRecordDateTime
        {
            get
            {
                return _LastDeleteRecordDateTime;
            }
            set
            {
                OnLastDeleteRecordDateTimeChanging(value);
                ReportPropertyChanging("LastDeleteRecordDateTime");
                _LastDeleteRecordDateTime = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LastDeleteRecordDateTime");
                OnLastDeleteRecordDateTimeChanged();
            }
        }
        private global::System.Nullable<global::System.DateTime> _LastDeleteRecordDateTime;
        partial void OnLastDeleteRecordDateTimeChanging(global::System.Nullable<global::System.DateTime> value);
        partial void OnLastDeleteRecordDateTimeChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String LoginPassword
        {
            get
            {
                return _LoginPassword;
            }
            set
            {
                OnLoginPasswordChanging(value);
                ReportPropertyChanging("LoginPassword");
                _LoginPassword = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("LoginPassword");
                OnLoginPasswordChanged();
            }
        }
        private global::System.String _LoginPassword;
        partial void OnLoginPasswordChanging(global::System.String value);
        partial void OnLoginPasswordChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 Face120_160DeleteRecDayOfMonth
        {
            get
            {
                return _Face120_160DeleteRecDayOfMonth;
            }
            set
            {
                OnFace120_160DeleteRecDayOfMonthChanging(value);
                ReportPropertyChanging("Face120_160DeleteRecDayOfMonth");
                _Face120_160DeleteRecDayOfMonth = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Face120_160DeleteRecDayOfMonth");
                OnFace120_160DeleteRecDayOfMonthChanged();
            }
        }
        private global::System.Int32 _Face120_160DeleteRecDayOfMonth;
        partial void OnFace120_160DeleteRecDayOfMonthChanging(global::System.Int32 value);
        partial void OnFace120_160DeleteRecDayOfMonthChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Boolean IsInPcCheckMode
        {
            get
            {
                return _IsInPcCheckMode;
            }
            set
            {
                OnIsInPcCheckModeChanging(value);
                ReportPropertyChanging("IsInPcCheckMode");
                _IsInPcCheckMode = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsInPcCheckMode");
                OnIsInPcCheckModeChanged();
            }
        }
        private global::System.Boolean _IsInPcCheckMode;
        partial void OnIsInPcCheckModeChanging(global::System.Boolean value);
        partial void OnIsInPcCheckModeChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String PcCheckFailMessage
        {
            get
            {
                return _PcCheckFailMessage;
            }
            set
            {
                OnPcCheckFailMessageChanging(value);
                ReportPropertyChanging("PcCheckFailMessage");
                _PcCheckFailMessage = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("PcCheckFailMessage");
                OnPcCheckFailMessageChanged();
            }
        }
        private global::System.String _PcCheckFailMessage;
        partial void OnPcCheckFailMessageChanging(global::System.String value);
        partial void OnPcCheckFailMessageChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Boolean IsVirtual
        {
            get
            {
                return _IsVirtual;
            }
            set
            {
                OnIsVirtualChanging(value);
                ReportPropertyChanging("IsVirtual");
                _IsVirtual = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsVirtual");
                OnIsVirtualChanged();
            }
        }
        private global::System.Boolean _IsVirtual;
        partial void OnIsVirtualChanging(global::System.Boolean value);
        partial void OnIsVirtualChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Boolean NotUseRangeDumping
        {
            get
            {
                return _NotUseRangeDumping;
            }
            set
            {
                OnNotUseRangeDumpingChanging(value);
                ReportPropertyChanging("NotUseRangeDumping");
                _NotUseRangeDumping = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("NotUseRangeDumping");
                OnNotUseRangeDumpingChanged();
            }
        }
        private global::System.Boolean _NotUseRangeDumping;
        partial void OnNotUseRangeDumpingChanging(global::System.Boolean value);
        partial void OnNotUseRangeDumpingChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Boolean SoftwareIOControl
        {
            get
            {
                return _SoftwareIOControl;
            }
            set
            {
                OnSoftwareIOControlChanging(value);
                ReportPropertyChanging("SoftwareIOControl");
                _SoftwareIOControl = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("SoftwareIOControl");
                OnSoftwareIOControlChanged();
            }
        }
        private global::System.Boolean _SoftwareIOControl;
        partial void OnSoftwareIOControlChanging(global::System.Boolean value);
        partial void OnSoftwareIOControlChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.Int32> MultiServiceSettingId
        {
            get
            {
                return _MultiServiceSettingId;
            }
            set
            {
                OnMultiServiceSettingIdChanging(value);
                ReportPropertyChanging("MultiServiceSettingId");
                _MultiServiceSettingId = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("MultiServiceSettingId");
                OnMultiServiceSettingIdChanged();
            }
        }
        private global::System.Nullable<global::System.Int32> _MultiServiceSettingId;
        partial void OnMultiServiceSettingIdChanging(global::System.Nullable<global::System.Int32> value);
        partial void OnMultiServiceSettingIdChanged();
    
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 DeviceId
        {
            get
            {
                return _DeviceId;
            }
            set
            {
                OnDeviceIdChanging(value);
                ReportPropertyChanging("DeviceId");
                _DeviceId = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DeviceId");
                OnDeviceIdChanged();
            }
        }
        private global::System.Int32 _DeviceId;
        partial void OnDeviceIdChanging(global::System.Int32 value);
        partial void OnDeviceIdChanged();
        #endregion
    
        #region Navigation Properties
    
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK__Connectio__Hardw__0425A276", "Connection")]
        public global::System.Data.Entity.Core.Objects.DataClasses.EntityCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Connection> Connection
        {
            get
            {
                return ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Connection>("EOSDBModel.FK__Connectio__Hardw__0425A276", "Connection");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Connection>("EOSDBModel.FK__Connectio__Hardw__0425A276", "Connection", value);
                }
            }
        }
    
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK__Hardware__Hardwa__014935CB", "HardwareGroup")]
        public global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareGroup HardwareGroup
        {
            get
            {
                return ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareGroup>("EOSDBModel.FK__Hardware__Hardwa__014935CB", "HardwareGroup").Value;
            }
            set
            {
                ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareGroup>("EOSDBModel.FK__Hardware__Hardwa__014935CB", "HardwareGroup").Value = value;
            }
        }
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Entity.Core.Objects.DataClasses.EntityReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareGroup> HardwareGroupReference
        {
            get
            {
                return ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareGroup>("EOSDBModel.FK__Hardware__Hardwa__014935CB", "HardwareGroup");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareGroup>("EOSDBModel.FK__Hardware__Hardwa__014935CB", "HardwareGroup", value);
                }
            }
        }
    
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK__HardwareP__Hardw__09DE7BCC", "HardwareParkingSetting")]
        public global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareParkingSetting HardwareParkingSetting
        {
            get
            {
                return ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareParkingSetting>("EOSDBModel.FK__HardwareP__Hardw__09DE7BCC", "HardwareParkingSetting").Value;
            }
            set
            {
                ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareParkingSetting>("EOSDBModel.FK__HardwareP__Hardw__09DE7BCC", "HardwareParkingSetting").Value = value;
            }
        }
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Entity.Core.Objects.DataClasses.EntityReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareParkingSetting> HardwareParkingSettingReference
        {
            get
            {
                return ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareParkingSetting>("EOSDBModel.FK__HardwareP__Hardw__09DE7BCC", "HardwareParkingSetting");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareParkingSetting>("EOSDBModel.FK__HardwareP__Hardw__09DE7BCC", "HardwareParkingSetting", value);
                }
            }
        }
    
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK__HardwareR__Hardw__07020F21", "HardwareReadSchedule")]
        public global::System.Data.Entity.Core.Objects.DataClasses.EntityCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareReadSchedule> HardwareReadSchedule
        {
            get
            {
                return ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareReadSchedule>("EOSDBModel.FK__HardwareR__Hardw__07020F21", "HardwareReadSchedule");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareReadSchedule>("EOSDBModel.FK__HardwareR__Hardw__07020F21", "HardwareReadSchedule", value);
                }
            }
        }

        #endregion

    }
}
