namespace JalneTra.PrivalinTimeAttendanceServiceReference {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PersistIoRecordEntry", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Core.Services")]
    [System.SerializableAttribute()]
    public class PersistIoRecordEntry : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte AbsenceTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CameraField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CardField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool FingerPrintField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long IdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.IO.MemoryStream ImageDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsMissionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsVacationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RecType1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RecType2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private RecordIOType RecordIOTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private char SequenceField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte AbsenceType {
            get {
                return this.AbsenceTypeField;
            }
            set {
                if ((this.AbsenceTypeField.Equals(value) != true)) {
                    this.AbsenceTypeField = value;
                    this.RaisePropertyChanged("AbsenceType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Camera {
            get {
                return this.CameraField;
            }
            set {
                if ((this.CameraField.Equals(value) != true)) {
                    this.CameraField = value;
                    this.RaisePropertyChanged("Camera");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Card {
            get {
                return this.CardField;
            }
            set {
                if ((this.CardField.Equals(value) != true)) {
                    this.CardField = value;
                    this.RaisePropertyChanged("Card");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DateTime {
            get {
                return this.DateTimeField;
            }
            set {
                if ((this.DateTimeField.Equals(value) != true)) {
                    this.DateTimeField = value;
                    this.RaisePropertyChanged("DateTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool FingerPrint {
            get {
                return this.FingerPrintField;
            }
            set {
                if ((this.FingerPrintField.Equals(value) != true)) {
                    this.FingerPrintField = value;
                    this.RaisePropertyChanged("FingerPrint");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.IO.MemoryStream ImageData {
            get {
                return this.ImageDataField;
            }
            set {
                if ((object.ReferenceEquals(this.ImageDataField, value) != true)) {
                    this.ImageDataField = value;
                    this.RaisePropertyChanged("ImageData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsMission {
            get {
                return this.IsMissionField;
            }
            set {
                if ((this.IsMissionField.Equals(value) != true)) {
                    this.IsMissionField = value;
                    this.RaisePropertyChanged("IsMission");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsVacation {
            get {
                return this.IsVacationField;
            }
            set {
                if ((this.IsVacationField.Equals(value) != true)) {
                    this.IsVacationField = value;
                    this.RaisePropertyChanged("IsVacation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RecType1 {
            get {
                return this.RecType1Field;
            }
            set {
                if ((object.ReferenceEquals(this.RecType1Field, value) != true)) {
                    this.RecType1Field = value;
                    this.RaisePropertyChanged("RecType1");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RecType2 {
            get {
                return this.RecType2Field;
            }
            set {
                if ((object.ReferenceEquals(this.RecType2Field, value) != true)) {
                    this.RecType2Field = value;
                    this.RaisePropertyChanged("RecType2");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RecordIOType RecordIOType {
            get {
                return this.RecordIOTypeField;
            }
            set {
                if ((this.RecordIOTypeField.Equals(value) != true)) {
                    this.RecordIOTypeField = value;
                    this.RaisePropertyChanged("RecordIOType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public char Sequence {
            get {
                return this.SequenceField;
            }
            set {
                if ((this.SequenceField.Equals(value) != true)) {
                    this.SequenceField = value;
                    this.RaisePropertyChanged("Sequence");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Entity", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data", IsReference=true)]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(FuncKey))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(FuncKeyStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Mission))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MissionGroupIntervalRule))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Interval))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NonWorkInterval))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkInterval))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ExtraWorkInterval))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ForcedExtraWorkInterval))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialInterval))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialIntervalType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialIntervalCategory))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ShiftInterval))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Shift))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ShiftData))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SupershiftShift))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SuperShift))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EmployeeWorkDaySupershift))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EmployeeWorkDayShift))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkDayShift))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DayShiftType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkDayInterval))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkDay))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkCalendar))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GroupPeriodWorkCalendar))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Period))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EmployeeVacationTypeRepository))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VacationType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdjustmentVacationTypeValue))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Formula))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(InitialVacationTypeValue))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAddSubVacationRepository))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkingYear))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkingYearWorkCalendar))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Workgroup))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IntervalGroupVacationRules))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Vacation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialCard))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IORecord))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IOPic))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IOSource))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VacationGroupPeriodRules))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VacationRegistration))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NightWorkInterval))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialCalendar))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialCalendarDay))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkDaySupershift))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkgroupWorkDayShift))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkgroupWorkDaySupershift))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MissionGroupPeriodRule))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MissionRegistration))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MissionLocation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(City))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MissionLocationType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MissionRegistrationDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IOGroupPeriodRule))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ShiftCalculation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DayCalculation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PeriodCalculation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MainPersianCalendar))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MainPersianCalendarDay))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MainEnglishCalendar))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MainEnglishCalendarDay))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(KeyTypeKey))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Key))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(KeyType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(KeyTypeKeySystemType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SystemType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DaySupershiftCalculation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AllocationSupershiftType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(FuncKeyStatus[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Interval[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ShiftInterval[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SupershiftShift[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EmployeeWorkDaySupershift[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EmployeeWorkDayShift[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkDayInterval[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GroupPeriodWorkCalendar[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EmployeeVacationTypeRepository[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AdjustmentVacationTypeValue[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(InitialVacationTypeValue[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAddSubVacationRepository[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Period[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkingYearWorkCalendar[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IntervalGroupVacationRules[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialCard[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IORecord[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VacationRegistration[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NightWorkInterval[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialCalendarDay[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkDay[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Workgroup[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkingYear[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkDayShift[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkgroupWorkDayShift[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkDaySupershift[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MissionRegistration[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MissionLocation[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MissionRegistrationDetail[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IOSource[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialIntervalType[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MainPersianCalendarDay[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MainEnglishCalendarDay[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiWorkDay))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiWorkdayShiftAllocationSummary))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ExSuperShift))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiPersonalShiftAllocation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SupershiftRange[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SupershiftRange))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiPersonalShiftAllocationDay[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiPersonalShiftAllocationDay))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiShiftAllocationSupershift[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiShiftAllocationSupershift))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiPersonalShiftAllocation[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiGroupShiftAllocation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiGroupShiftAllocationDay[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiGroupShiftAllocationDay))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiGroupShiftAllocation[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkgroupWorkDaySupershift[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiFuncKey))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiFuncKeyStatus[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiFuncKeyStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiFuncKeyStatusMission))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiFuncKey[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Vacation[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiEmployeeVacationTypeRepository))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiEmployeeVacationTypeRepositoryDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiEmployeeVacationTypeRepository[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Mission[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(FilterClass))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ColumnsNameAndHeader))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SortClass))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.MarshalByRefObject))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DateTimeInterval))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IntervalType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ComputeQtyValueOn))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkgroupType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UiWorkDayState))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RecordIOType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PrivalinHardwareType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VacationConversionType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CalendarType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CardType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DeviceModuleType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IOSourceType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VacationDeficitPeriority))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VacationKind))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AllocationSuppershiftState))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MethodHolidaysType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MissionType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkgroupShiftAllocationCopyModeType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VacationWorkgroupPeriodRuleType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VacationWorkgroupIntervalRuleType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MissionWorkgroupPeriodRuleType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MissionWorkgroupIntervalRuleType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IOWorkgroupPeriodRuleType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(KeyTypeKey[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(KeyTypeKeySystemType[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TimeAttendanceServiceFaultException))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BrirariaWcfExceptionBase))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RepositoryFaultException))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TimeAttendanceRepositoryFaultException))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EmployeeRepositoryFaultException))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EmployeeServiceFaultException))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Collections.Generic.Dictionary<string, string[]>))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(string[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(object[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(long[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ObjectChangeTracker))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ExtendedPropertiesDictionary))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ObjectsAddedToCollectionProperties))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ObjectList))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ObjectsRemovedFromCollectionProperties))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OriginalValuesDictionary))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ObjectState))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Entity[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NotifyPropertyChanged))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.IO.MemoryStream))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.IO.Stream))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PersistIoRecordEntry))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PersistIoRecordResult))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ShiftAlocationHelper))]
    [System.SerializableAttribute()]
    public class Entity : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ObjectChangeTracker ChangeTrackerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EntityDisplayNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EntityPluralDisplayNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ErrorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool HasErrorsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long IdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsCheckedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long PersistByField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime PersistOnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.Dictionary<string, string[]> _modelErrorsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private object _validateModelLockField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker {
            get {
                return this.ChangeTrackerField;
            }
            set {
                if ((object.ReferenceEquals(this.ChangeTrackerField, value) != true)) {
                    this.ChangeTrackerField = value;
                    this.RaisePropertyChanged("ChangeTracker");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EntityDisplayName {
            get {
                return this.EntityDisplayNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EntityDisplayNameField, value) != true)) {
                    this.EntityDisplayNameField = value;
                    this.RaisePropertyChanged("EntityDisplayName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EntityPluralDisplayName {
            get {
                return this.EntityPluralDisplayNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EntityPluralDisplayNameField, value) != true)) {
                    this.EntityPluralDisplayNameField = value;
                    this.RaisePropertyChanged("EntityPluralDisplayName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Error {
            get {
                return this.ErrorField;
            }
            set {
                if ((object.ReferenceEquals(this.ErrorField, value) != true)) {
                    this.ErrorField = value;
                    this.RaisePropertyChanged("Error");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasErrors {
            get {
                return this.HasErrorsField;
            }
            set {
                if ((this.HasErrorsField.Equals(value) != true)) {
                    this.HasErrorsField = value;
                    this.RaisePropertyChanged("HasErrors");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsChecked {
            get {
                return this.IsCheckedField;
            }
            set {
                if ((this.IsCheckedField.Equals(value) != true)) {
                    this.IsCheckedField = value;
                    this.RaisePropertyChanged("IsChecked");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long PersistBy {
            get {
                return this.PersistByField;
            }
            set {
                if ((this.PersistByField.Equals(value) != true)) {
                    this.PersistByField = value;
                    this.RaisePropertyChanged("PersistBy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime PersistOn {
            get {
                return this.PersistOnField;
            }
            set {
                if ((this.PersistOnField.Equals(value) != true)) {
                    this.PersistOnField = value;
                    this.RaisePropertyChanged("PersistOn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<string, string[]> _modelErrors {
            get {
                return this._modelErrorsField;
            }
            set {
                if ((object.ReferenceEquals(this._modelErrorsField, value) != true)) {
                    this._modelErrorsField = value;
                    this.RaisePropertyChanged("_modelErrors");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object _validateModelLock {
            get {
                return this._validateModelLockField;
            }
            set {
                if ((object.ReferenceEquals(this._validateModelLockField, value) != true)) {
                    this._validateModelLockField = value;
                    this.RaisePropertyChanged("_validateModelLock");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ObjectChangeTracker", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data", IsReference=true)]
    [System.SerializableAttribute()]
    public class ObjectChangeTracker : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ExtendedPropertiesDictionary ExtendedPropertiesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ObjectsAddedToCollectionProperties ObjectsAddedToCollectionPropertiesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ObjectsRemovedFromCollectionProperties ObjectsRemovedFromCollectionPropertiesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private OriginalValuesDictionary OriginalValuesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ObjectState StateField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ExtendedPropertiesDictionary ExtendedProperties {
            get {
                return this.ExtendedPropertiesField;
            }
            set {
                if ((object.ReferenceEquals(this.ExtendedPropertiesField, value) != true)) {
                    this.ExtendedPropertiesField = value;
                    this.RaisePropertyChanged("ExtendedProperties");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectsAddedToCollectionProperties ObjectsAddedToCollectionProperties {
            get {
                return this.ObjectsAddedToCollectionPropertiesField;
            }
            set {
                if ((object.ReferenceEquals(this.ObjectsAddedToCollectionPropertiesField, value) != true)) {
                    this.ObjectsAddedToCollectionPropertiesField = value;
                    this.RaisePropertyChanged("ObjectsAddedToCollectionProperties");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectsRemovedFromCollectionProperties ObjectsRemovedFromCollectionProperties {
            get {
                return this.ObjectsRemovedFromCollectionPropertiesField;
            }
            set {
                if ((object.ReferenceEquals(this.ObjectsRemovedFromCollectionPropertiesField, value) != true)) {
                    this.ObjectsRemovedFromCollectionPropertiesField = value;
                    this.RaisePropertyChanged("ObjectsRemovedFromCollectionProperties");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OriginalValuesDictionary OriginalValues {
            get {
                return this.OriginalValuesField;
            }
            set {
                if ((object.ReferenceEquals(this.OriginalValuesField, value) != true)) {
                    this.OriginalValuesField = value;
                    this.RaisePropertyChanged("OriginalValues");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectState State {
            get {
                return this.StateField;
            }
            set {
                if ((this.StateField.Equals(value) != true)) {
                    this.StateField = value;
                    this.RaisePropertyChanged("State");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
