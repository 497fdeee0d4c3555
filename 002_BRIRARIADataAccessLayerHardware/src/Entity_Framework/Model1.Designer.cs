using System;
using System.ComponentModel;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="HardwareGroup")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class HardwareGroup : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new HardwareGroup object.
        /// </summary>
        /// <param name="hardwareGroupId">Initial value of the HardwareGroupId property.</param>
        /// <param name="hardwareGroupName">Initial value of the HardwareGroupName property.</param>
        /// <param name="isVirtual">Initial value of the IsVirtual property.</param>
        public static HardwareGroup CreateHardwareGroup(global::System.Int32 hardwareGroupId, global::System.String hardwareGroupName, global::System.Boolean isVirtual)
        {
            HardwareGroup hardwareGroup = new HardwareGroup();
            hardwareGroup.HardwareGroupId = hardwareGroupId;
            hardwareGroup.HardwareGroupName = hardwareGroupName;
            hardwareGroup.IsVirtual = isVirtual;
            return hardwareGroup;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 HardwareGroupId
        {
            get
            {
                return _HardwareGroupId;
            }
            set
            {
                if (_HardwareGroupId != value)
                {
                    OnHardwareGroupIdChanging(value);
                    ReportPropertyChanging("HardwareGroupId");
                    _HardwareGroupId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("HardwareGroupId");
                    OnHardwareGroupIdChanged();
                }
            }
        }
        private global::System.Int32 _HardwareGroupId;
        partial void OnHardwareGroupIdChanging(global::System.Int32 value);
        partial void OnHardwareGroupIdChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String HardwareGroupName
        {
            get
            {
                return _HardwareGroupName;
            }
            set
            {
                OnHardwareGroupNameChanging(value);
                ReportPropertyChanging("HardwareGroupName");
                _HardwareGroupName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("HardwareGroupName");
                OnHardwareGroupNameChanged();
            }
        }
        private global::System.String _HardwareGroupName;
        partial void OnHardwareGroupNameChanging(global::System.String value);
        partial void OnHardwareGroupNameChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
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
                _IsVirtual = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsVirtual");
                OnIsVirtualChanged();
            }
        }
        private global::System.Boolean _IsVirtual;
        partial void OnIsVirtualChanging(global::System.Boolean value);
        partial void OnIsVirtualChanged();

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK__Hardware__Hardwa__014935CB", "Hardware")]
        public EntityCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Hardware> Hardware
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Hardware>("EOSDBModel.FK__Hardware__Hardwa__014935CB", "Hardware");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Hardware>("EOSDBModel.FK__Hardware__Hardwa__014935CB", "Hardware", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK__WinKart__Hardwar__1FCDBCEB", "WinKart")]
        public EntityCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.WinKart> WinKart
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.WinKart>("EOSDBModel.FK__WinKart__Hardwar__1FCDBCEB", "WinKart");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.WinKart>("EOSDBModel.FK__WinKart__Hardwar__1FCDBCEB", "WinKart", value);
                }
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK_PrivalinTimeAttendance_PrivalinTimeAttendance", "PrivalinTimeAttendance")]
        public EntityCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.PrivalinTimeAttendance> PrivalinTimeAttendances
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.PrivalinTimeAttendance>("EOSDBModel.FK_PrivalinTimeAttendance_PrivalinTimeAttendance", "PrivalinTimeAttendance");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.PrivalinTimeAttendance>("EOSDBModel.FK_PrivalinTimeAttendance_PrivalinTimeAttendance", "PrivalinTimeAttendance", value);
                }
            }
        }

        #endregion

    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="HardwareParkingSetting")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class HardwareParkingSetting : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new HardwareParkingSetting object.
        /// </summary>
        /// <param name="hardwareId">Initial value of the HardwareId property.</param>
        /// <param name="usePCCheck">Initial value of the UsePCCheck property.</param>
        /// <param name="iOState">Initial value of the IOState property.</param>
        /// <param name="entranceType">Initial value of the EntranceType property.</param>
        /// <param name="exitType">Initial value of the ExitType property.</param>
        /// <param name="paymentRoleId">Initial value of the PaymentRoleId property.</param>
        public static HardwareParkingSetting CreateHardwareParkingSetting(global::System.Int32 hardwareId, global::System.Int32 usePCCheck, global::System.Int32 iOState, global::System.Int32 entranceType, global::System.Int32 exitType, global::System.Int32 paymentRoleId)
        {
            HardwareParkingSetting hardwareParkingSetting = new HardwareParkingSetting();
            hardwareParkingSetting.HardwareId = hardwareId;
            hardwareParkingSetting.UsePCCheck = usePCCheck;
            hardwareParkingSetting.IOState = iOState;
            hardwareParkingSetting.EntranceType = entranceType;
            hardwareParkingSetting.ExitType = exitType;
            hardwareParkingSetting.PaymentRoleId = paymentRoleId;
            return hardwareParkingSetting;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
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
                    OnHardwareIdChanging(value);
                    ReportPropertyChanging("HardwareId");
                    _HardwareId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("HardwareId");
                    OnHardwareIdChanged();
                }
            }
        }
        private global::System.Int32 _HardwareId;
        partial void OnHardwareIdChanging(global::System.Int32 value);
        partial void OnHardwareIdChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 UsePCCheck
        {
            get
            {
                return _UsePCCheck;
            }
            set
            {
                OnUsePCCheckChanging(value);
                ReportPropertyChanging("UsePCCheck");
                _UsePCCheck = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("UsePCCheck");
                OnUsePCCheckChanged();
            }
        }
        private global::System.Int32 _UsePCCheck;
        partial void OnUsePCCheckChanging(global::System.Int32 value);
        partial void OnUsePCCheckChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 IOState
        {
            get
            {
                return _IOState;
            }
            set
            {
                OnIOStateChanging(value);
                ReportPropertyChanging("IOState");
                _IOState = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IOState");
                OnIOStateChanged();
            }
        }
        private global::System.Int32 _IOState;
        partial void OnIOStateChanging(global::System.Int32 value);
        partial void OnIOStateChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 EntranceType
        {
            get
            {
                return _EntranceType;
            }
            set
            {
                OnEntranceTypeChanging(value);
                ReportPropertyChanging("EntranceType");
                _EntranceType = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("EntranceType");
                OnEntranceTypeChanged();
            }
        }
        private global::System.Int32 _EntranceType;
        partial void OnEntranceTypeChanging(global::System.Int32 value);
        partial void OnEntranceTypeChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 ExitType
        {
            get
            {
                return _ExitType;
            }
            set
            {
                OnExitTypeChanging(value);
                ReportPropertyChanging("ExitType");
                _ExitType = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ExitType");
                OnExitTypeChanged();
            }
        }
        private global::System.Int32 _ExitType;
        partial void OnExitTypeChanging(global::System.Int32 value);
        partial void OnExitTypeChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 PaymentRoleId
        {
            get
            {
                return _PaymentRoleId;
            }
            set
            {
                OnPaymentRoleIdChanging(value);
                ReportPropertyChanging("PaymentRoleId");
                _PaymentRoleId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PaymentRoleId");
                OnPaymentRoleIdChanged();
            }
        }
        private global::System.Int32 _PaymentRoleId;
        partial void OnPaymentRoleIdChanging(global::System.Int32 value);
        partial void OnPaymentRoleIdChanged();

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK__HardwareP__Hardw__09DE7BCC", "Hardware")]
        public global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Hardware Hardware
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Hardware>("EOSDBModel.FK__HardwareP__Hardw__09DE7BCC", "Hardware").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Hardware>("EOSDBModel.FK__HardwareP__Hardw__09DE7BCC", "Hardware").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Hardware> HardwareReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Hardware>("EOSDBModel.FK__HardwareP__Hardw__09DE7BCC", "Hardware");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Hardware>("EOSDBModel.FK__HardwareP__Hardw__09DE7BCC", "Hardware", value);
                }
            }
        }

        #endregion

    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="HardwareReadSchedule")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class HardwareReadSchedule : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new HardwareReadSchedule object.
        /// </summary>
        /// <param name="scheduleId">Initial value of the ScheduleId property.</param>
        /// <param name="hardwareId">Initial value of the HardwareId property.</param>
        /// <param name="scheduleName">Initial value of the ScheduleName property.</param>
        /// <param name="startTime">Initial value of the StartTime property.</param>
        /// <param name="untilComplete">Initial value of the UntilComplete property.</param>
        /// <param name="scheduleType">Initial value of the ScheduleType property.</param>
        /// <param name="data1">Initial value of the Data1 property.</param>
        /// <param name="data2">Initial value of the Data2 property.</param>
        public static HardwareReadSchedule CreateHardwareReadSchedule(global::System.Int32 scheduleId, global::System.Int32 hardwareId, global::System.String scheduleName, global::System.String startTime, global::System.Int32 untilComplete, global::System.Int32 scheduleType, global::System.Int32 data1, global::System.Int32 data2)
        {
            HardwareReadSchedule hardwareReadSchedule = new HardwareReadSchedule();
            hardwareReadSchedule.ScheduleId = scheduleId;
            hardwareReadSchedule.HardwareId = hardwareId;
            hardwareReadSchedule.ScheduleName = scheduleName;
            hardwareReadSchedule.StartTime = startTime;
            hardwareReadSchedule.UntilComplete = untilComplete;
            hardwareReadSchedule.ScheduleType = scheduleType;
            hardwareReadSchedule.Data1 = data1;
            hardwareReadSchedule.Data2 = data2;
            return hardwareReadSchedule;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 ScheduleId
        {
            get
            {
                return _ScheduleId;
            }
            set
            {
                if (_ScheduleId != value)
                {
                    OnScheduleIdChanging(value);
                    ReportPropertyChanging("ScheduleId");
                    _ScheduleId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ScheduleId");
                    OnScheduleIdChanged();
                }
            }
        }
        private global::System.Int32 _ScheduleId;
        partial void OnScheduleIdChanging(global::System.Int32 value);
        partial void OnScheduleIdChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 HardwareId
        {
            get
            {
                return _HardwareId;
            }
            set
            {
                OnHardwareIdChanging(value);
                ReportPropertyChanging("HardwareId");
                _HardwareId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareId");
                OnHardwareIdChanged();
            }
        }
        private global::System.Int32 _HardwareId;
        partial void OnHardwareIdChanging(global::System.Int32 value);
        partial void OnHardwareIdChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ScheduleName
        {
            get
            {
                return _ScheduleName;
            }
            set
            {
                OnScheduleNameChanging(value);
                ReportPropertyChanging("ScheduleName");
                _ScheduleName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ScheduleName");
                OnScheduleNameChanged();
            }
        }
        private global::System.String _ScheduleName;
        partial void OnScheduleNameChanging(global::System.String value);
        partial void OnScheduleNameChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                OnStartTimeChanging(value);
                ReportPropertyChanging("StartTime");
                _StartTime = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("StartTime");
                OnStartTimeChanged();
            }
        }
        private global::System.String _StartTime;
        partial void OnStartTimeChanging(global::System.String value);
        partial void OnStartTimeChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 UntilComplete
        {
            get
            {
                return _UntilComplete;
            }
            set
            {
                OnUntilCompleteChanging(value);
                ReportPropertyChanging("UntilComplete");
                _UntilComplete = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("UntilComplete");
                OnUntilCompleteChanged();
            }
        }
        private global::System.Int32 _UntilComplete;
        partial void OnUntilCompleteChanging(global::System.Int32 value);
        partial void OnUntilCompleteChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Duration
        {
            get
            {
                return _Duration;
            }
            set
            {
                OnDurationChanging(value);
                ReportPropertyChanging("Duration");
                _Duration = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Duration");
                OnDurationChanged();
            }
        }
        private global::System.String _Duration;
        partial void OnDurationChanging(global::System.String value);
        partial void OnDurationChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 ScheduleType
        {
            get
            {
                return _ScheduleType;
            }
            set
            {
                OnScheduleTypeChanging(value);
                ReportPropertyChanging("ScheduleType");
                _ScheduleType = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ScheduleType");
                OnScheduleTypeChanged();
            }
        }
        private global::System.Int32 _ScheduleType;
        partial void OnScheduleTypeChanging(global::System.Int32 value);
        partial void OnScheduleTypeChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Data1
        {
            get
            {
                return _Data1;
            }
            set
            {
                OnData1Changing(value);
                ReportPropertyChanging("Data1");
                _Data1 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Data1");
                OnData1Changed();
            }
        }
        private global::System.Int32 _Data1;
        partial void OnData1Changing(global::System.Int32 value);
        partial void OnData1Changed();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Data2
        {
            get
            {
                return _Data2;
            }
            set
            {
                OnData2Changing(value);
                ReportPropertyChanging("Data2");
                _Data2 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Data2");
                OnData2Changed();
            }
        }
        private global::System.Int32 _Data2;
        partial void OnData2Changing(global::System.Int32 value);
        partial void OnData2Changed();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> LastRunDateTime
        {
            get
            {
                return _LastRunDateTime;
            }
            set
            {
                OnLastRunDateTimeChanging(value);
                ReportPropertyChanging("LastRunDateTime");
                _LastRunDateTime = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LastRunDateTime");
                OnLastRunDateTimeChanged();
            }
        }
        private Nullable<global::System.DateTime> _LastRunDateTime;
        partial void OnLastRunDateTimeChanging(Nullable<global::System.DateTime> value);
        partial void OnLastRunDateTimeChanged();

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK__HardwareR__Hardw__07020F21", "Hardware")]
        public global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Hardware Hardware
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Hardware>("EOSDBModel.FK__HardwareR__Hardw__07020F21", "Hardware").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Hardware>("EOSDBModel.FK__HardwareR__Hardw__07020F21", "Hardware").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Hardware> HardwareReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Hardware>("EOSDBModel.FK__HardwareR__Hardw__07020F21", "Hardware");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.Hardware>("EOSDBModel.FK__HardwareR__Hardw__07020F21", "Hardware", value);
                }
            }
        }

        #endregion

    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="HardwareUpdateSetting")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class HardwareUpdateSetting : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new HardwareUpdateSetting object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="hardwareSelectedCount">Initial value of the HardwareSelectedCount property.</param>
        /// <param name="status">Initial value of the Status property.</param>
        public static HardwareUpdateSetting CreateHardwareUpdateSetting(global::System.Int32 id, global::System.Int32 hardwareSelectedCount, global::System.Boolean status)
        {
            HardwareUpdateSetting hardwareUpdateSetting = new HardwareUpdateSetting();
            hardwareUpdateSetting.Id = id;
            hardwareUpdateSetting.HardwareSelectedCount = hardwareSelectedCount;
            hardwareUpdateSetting.Status = status;
            return hardwareUpdateSetting;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Id
        {
            get
            {
                return _Id;
            }
            set
            {
                if (_Id != value)
                {
                    OnIdChanging(value);
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                    OnIdChanged();
                }
            }
        }
        private global::System.Int32 _Id;
        partial void OnIdChanging(global::System.Int32 value);
        partial void OnIdChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String HardwareTypesName
        {
            get
            {
                return _HardwareTypesName;
            }
            set
            {
                OnHardwareTypesNameChanging(value);
                ReportPropertyChanging("HardwareTypesName");
                _HardwareTypesName = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("HardwareTypesName");
                OnHardwareTypesNameChanged();
            }
        }
        private global::System.String _HardwareTypesName;
        partial void OnHardwareTypesNameChanging(global::System.String value);
        partial void OnHardwareTypesNameChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String UpdateStartTime
        {
            get
            {
                return _UpdateStartTime;
            }
            set
            {
                OnUpdateStartTimeChanging(value);
                ReportPropertyChanging("UpdateStartTime");
                _UpdateStartTime = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("UpdateStartTime");
                OnUpdateStartTimeChanged();
            }
        }
        private global::System.String _UpdateStartTime;
        partial void OnUpdateStartTimeChanging(global::System.String value);
        partial void OnUpdateStartTimeChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String UpdateEndTime
        {
            get
            {
                return _UpdateEndTime;
            }
            set
            {
                OnUpdateEndTimeChanging(value);
                ReportPropertyChanging("UpdateEndTime");
                _UpdateEndTime = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("UpdateEndTime");
                OnUpdateEndTimeChanged();
            }
        }
        private global::System.String _UpdateEndTime;
        partial void OnUpdateEndTimeChanging(global::System.String value);
        partial void OnUpdateEndTimeChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 HardwareSelectedCount
        {
            get
            {
                return _HardwareSelectedCount;
            }
            set
            {
                OnHardwareSelectedCountChanging(value);
                ReportPropertyChanging("HardwareSelectedCount");
                _HardwareSelectedCount = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareSelectedCount");
                OnHardwareSelectedCountChanged();
            }
        }
        private global::System.Int32 _HardwareSelectedCount;
        partial void OnHardwareSelectedCountChanging(global::System.Int32 value);
        partial void OnHardwareSelectedCountChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String UpdateFileName
        {
            get
            {
                return _UpdateFileName;
            }
            set
            {
                OnUpdateFileNameChanging(value);
                ReportPropertyChanging("UpdateFileName");
                _UpdateFileName = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("UpdateFileName");
                OnUpdateFileNameChanged();
            }
        }
        private global::System.String _UpdateFileName;
        partial void OnUpdateFileNameChanging(global::System.String value);
        partial void OnUpdateFileNameChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Byte[] UpdateFileBytes
        {
            get
            {
                return StructuralObject.GetValidValue(_UpdateFileBytes);
            }
            set
            {
                OnUpdateFileBytesChanging(value);
                ReportPropertyChanging("UpdateFileBytes");
                _UpdateFileBytes = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("UpdateFileBytes");
                OnUpdateFileBytesChanged();
            }
        }
        private global::System.Byte[] _UpdateFileBytes;
        partial void OnUpdateFileBytesChanging(global::System.Byte[] value);
        partial void OnUpdateFileBytesChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> LastFirmwareVersion
        {
            get
            {
                return _LastFirmwareVersion;
            }
            set
            {
                OnLastFirmwareVersionChanging(value);
                ReportPropertyChanging("LastFirmwareVersion");
                _LastFirmwareVersion = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LastFirmwareVersion");
                OnLastFirmwareVersionChanged();
            }
        }
        private Nullable<global::System.Int32> _LastFirmwareVersion;
        partial void OnLastFirmwareVersionChanging(Nullable<global::System.Int32> value);
        partial void OnLastFirmwareVersionChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean Status
        {
            get
            {
                return _Status;
            }
            set
            {
                OnStatusChanging(value);
                ReportPropertyChanging("Status");
                _Status = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Status");
                OnStatusChanged();
            }
        }
        private global::System.Boolean _Status;
        partial void OnStatusChanging(global::System.Boolean value);
        partial void OnStatusChanged();

        #endregion

    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="HardwareUpdateSetting_Detail")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class HardwareUpdateSetting_Detail : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new HardwareUpdateSetting_Detail object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        public static HardwareUpdateSetting_Detail CreateHardwareUpdateSetting_Detail(global::System.Int32 id)
        {
            HardwareUpdateSetting_Detail hardwareUpdateSetting_Detail = new HardwareUpdateSetting_Detail();
            hardwareUpdateSetting_Detail.Id = id;
            return hardwareUpdateSetting_Detail;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Id
        {
            get
            {
                return _Id;
            }
            set
            {
                if (_Id != value)
                {
                    OnIdChanging(value);
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                    OnIdChanged();
                }
            }
        }
        private global::System.Int32 _Id;
        partial void OnIdChanging(global::System.Int32 value);
        partial void OnIdChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> HardwareUpdateSetting_Id
        {
            get
            {
                return _HardwareUpdateSetting_Id;
            }
            set
            {
                OnHardwareUpdateSetting_IdChanging(value);
                ReportPropertyChanging("HardwareUpdateSetting_Id");
                _HardwareUpdateSetting_Id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareUpdateSetting_Id");
                OnHardwareUpdateSetting_IdChanged();
            }
        }
        private Nullable<global::System.Int32> _HardwareUpdateSetting_Id;
        partial void OnHardwareUpdateSetting_IdChanging(Nullable<global::System.Int32> value);
        partial void OnHardwareUpdateSetting_IdChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> HardwareId
        {
            get
            {
                return _HardwareId;
            }
            set
            {
                OnHardwareIdChanging(value);
                ReportPropertyChanging("HardwareId");
                _HardwareId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareId");
                OnHardwareIdChanged();
            }
        }
        private Nullable<global::System.Int32> _HardwareId;
        partial void OnHardwareIdChanging(Nullable<global::System.Int32> value);
        partial void OnHardwareIdChanged();

        #endregion

    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="HardwareUpdateSetting_Detail_History")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class HardwareUpdateSetting_Detail_History : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new HardwareUpdateSetting_Detail_History object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        public static HardwareUpdateSetting_Detail_History CreateHardwareUpdateSetting_Detail_History(global::System.Int32 id)
        {
            HardwareUpdateSetting_Detail_History hardwareUpdateSetting_Detail_History = new HardwareUpdateSetting_Detail_History();
            hardwareUpdateSetting_Detail_History.Id = id;
            return hardwareUpdateSetting_Detail_History;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Id
        {
            get
            {
                return _Id;
            }
            set
            {
                if (_Id != value)
                {
                    OnIdChanging(value);
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                    OnIdChanged();
                }
            }
        }
        private global::System.Int32 _Id;
        partial void OnIdChanging(global::System.Int32 value);
        partial void OnIdChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> UsedFirmwareVersion
        {
            get
            {
                return _UsedFirmwareVersion;
            }
            set
            {
                OnUsedFirmwareVersionChanging(value);
                ReportPropertyChanging("UsedFirmwareVersion");
                _UsedFirmwareVersion = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("UsedFirmwareVersion");
                OnUsedFirmwareVersionChanged();
            }
        }
        private Nullable<global::System.Int32> _UsedFirmwareVersion;
        partial void OnUsedFirmwareVersionChanging(Nullable<global::System.Int32> value);
        partial void OnUsedFirmwareVersionChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> HardwareUpdateSetting_Id
        {
            get
            {
                return _HardwareUpdateSetting_Id;
            }
            set
            {
                OnHardwareUpdateSetting_IdChanging(value);
                ReportPropertyChanging("HardwareUpdateSetting_Id");
                _HardwareUpdateSetting_Id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareUpdateSetting_Id");
                OnHardwareUpdateSetting_IdChanged();
            }
        }
        private Nullable<global::System.Int32> _HardwareUpdateSetting_Id;
        partial void OnHardwareUpdateSetting_IdChanging(Nullable<global::System.Int32> value);
        partial void OnHardwareUpdateSetting_IdChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> HardwareId
        {
            get
            {
                return _HardwareId;
            }
            set
            {
                OnHardwareIdChanging(value);
                ReportPropertyChanging("HardwareId");
                _HardwareId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareId");
                OnHardwareIdChanged();
            }
        }
        private Nullable<global::System.Int32> _HardwareId;
        partial void OnHardwareIdChanging(Nullable<global::System.Int32> value);
        partial void OnHardwareIdChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> LastUpdateDateTime
        {
            get
            {
                return _LastUpdateDateTime;
            }
            set
            {
                OnLastUpdateDateTimeChanging(value);
                ReportPropertyChanging("LastUpdateDateTime");
                _LastUpdateDateTime = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LastUpdateDateTime");
                OnLastUpdateDateTimeChanged();
            }
        }
        private Nullable<global::System.DateTime> _LastUpdateDateTime;
        partial void OnLastUpdateDateTimeChanging(Nullable<global::System.DateTime> value);
        partial void OnLastUpdateDateTimeChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Boolean> Status
        {
            get
            {
                return _Status;
            }
            set
            {
                OnStatusChanging(value);
                ReportPropertyChanging("Status");
                _Status = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Status");
                OnStatusChanged();
            }
        }
        private Nullable<global::System.Boolean> _Status;
        partial void OnStatusChanging(Nullable<global::System.Boolean> value);
        partial void OnStatusChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> HardwareUpdateSettingDetail_Id
        {
            get
            {
                return _HardwareUpdateSettingDetail_Id;
            }
            set
            {
                OnHardwareUpdateSettingDetail_IdChanging(value);
                ReportPropertyChanging("HardwareUpdateSettingDetail_Id");
                _HardwareUpdateSettingDetail_Id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareUpdateSettingDetail_Id");
                OnHardwareUpdateSettingDetail_IdChanged();
            }
        }
        private Nullable<global::System.Int32> _HardwareUpdateSettingDetail_Id;
        partial void OnHardwareUpdateSettingDetail_IdChanging(Nullable<global::System.Int32> value);
        partial void OnHardwareUpdateSettingDetail_IdChanged();

        #endregion

    }

    #endregion

}
