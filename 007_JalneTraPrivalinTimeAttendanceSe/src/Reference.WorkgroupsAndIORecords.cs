namespace JalneTra.PrivalinTimeAttendanceServiceReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WorkingYearWorkCalendar", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class WorkingYearWorkCalendar : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsDefaultWorkingYearField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkCalendar WorkCalendarField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long WorkCalendarIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkingYear WorkingYearField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long WorkingYearIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsDefaultWorkingYear {
            get {
                return this.IsDefaultWorkingYearField;
            }
            set {
                if ((this.IsDefaultWorkingYearField.Equals(value) != true)) {
                    this.IsDefaultWorkingYearField = value;
                    this.RaisePropertyChanged("IsDefaultWorkingYear");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WorkCalendar WorkCalendar {
            get {
                return this.WorkCalendarField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkCalendarField, value) != true)) {
                    this.WorkCalendarField = value;
                    this.RaisePropertyChanged("WorkCalendar");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long WorkCalendarId {
            get {
                return this.WorkCalendarIdField;
            }
            set {
                if ((this.WorkCalendarIdField.Equals(value) != true)) {
                    this.WorkCalendarIdField = value;
                    this.RaisePropertyChanged("WorkCalendarId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WorkingYear WorkingYear {
            get {
                return this.WorkingYearField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkingYearField, value) != true)) {
                    this.WorkingYearField = value;
                    this.RaisePropertyChanged("WorkingYear");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long WorkingYearId {
            get {
                return this.WorkingYearIdField;
            }
            set {
                if ((this.WorkingYearIdField.Equals(value) != true)) {
                    this.WorkingYearIdField = value;
                    this.RaisePropertyChanged("WorkingYearId");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Workgroup", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class Workgroup : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private GroupPeriodWorkCalendar[] GroupPeriodWorkCalendarsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IntervalGroupVacationRules[] IntervalGroupVacationRulesesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MaxNightWorkField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MinNightWorkField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private NightWorkInterval[] NightWorkIntervalsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkCalendar WorkCalendarField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> WorkCalendarIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkgroupType WorkgroupTypeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public GroupPeriodWorkCalendar[] GroupPeriodWorkCalendars {
            get {
                return this.GroupPeriodWorkCalendarsField;
            }
            set {
                if ((object.ReferenceEquals(this.GroupPeriodWorkCalendarsField, value) != true)) {
                    this.GroupPeriodWorkCalendarsField = value;
                    this.RaisePropertyChanged("GroupPeriodWorkCalendars");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IntervalGroupVacationRules[] IntervalGroupVacationRuleses {
            get {
                return this.IntervalGroupVacationRulesesField;
            }
            set {
                if ((object.ReferenceEquals(this.IntervalGroupVacationRulesesField, value) != true)) {
                    this.IntervalGroupVacationRulesesField = value;
                    this.RaisePropertyChanged("IntervalGroupVacationRuleses");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaxNightWork {
            get {
                return this.MaxNightWorkField;
            }
            set {
                if ((this.MaxNightWorkField.Equals(value) != true)) {
                    this.MaxNightWorkField = value;
                    this.RaisePropertyChanged("MaxNightWork");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MinNightWork {
            get {
                return this.MinNightWorkField;
            }
            set {
                if ((this.MinNightWorkField.Equals(value) != true)) {
                    this.MinNightWorkField = value;
                    this.RaisePropertyChanged("MinNightWork");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public NightWorkInterval[] NightWorkIntervals {
            get {
                return this.NightWorkIntervalsField;
            }
            set {
                if ((object.ReferenceEquals(this.NightWorkIntervalsField, value) != true)) {
                    this.NightWorkIntervalsField = value;
                    this.RaisePropertyChanged("NightWorkIntervals");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WorkCalendar WorkCalendar {
            get {
                return this.WorkCalendarField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkCalendarField, value) != true)) {
                    this.WorkCalendarField = value;
                    this.RaisePropertyChanged("WorkCalendar");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> WorkCalendarId {
            get {
                return this.WorkCalendarIdField;
            }
            set {
                if ((this.WorkCalendarIdField.Equals(value) != true)) {
                    this.WorkCalendarIdField = value;
                    this.RaisePropertyChanged("WorkCalendarId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WorkgroupType WorkgroupType {
            get {
                return this.WorkgroupTypeField;
            }
            set {
                if ((this.WorkgroupTypeField.Equals(value) != true)) {
                    this.WorkgroupTypeField = value;
                    this.RaisePropertyChanged("WorkgroupType");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IntervalGroupVacationRules", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class IntervalGroupVacationRules : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Interval IntervalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IntervalDeficitVacationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long IntervalIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Vacation VacationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long VacationIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Workgroup WorkgroupField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> WorkgroupIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Interval Interval {
            get {
                return this.IntervalField;
            }
            set {
                if ((object.ReferenceEquals(this.IntervalField, value) != true)) {
                    this.IntervalField = value;
                    this.RaisePropertyChanged("Interval");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IntervalDeficitVacation {
            get {
                return this.IntervalDeficitVacationField;
            }
            set {
                if ((this.IntervalDeficitVacationField.Equals(value) != true)) {
                    this.IntervalDeficitVacationField = value;
                    this.RaisePropertyChanged("IntervalDeficitVacation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long IntervalId {
            get {
                return this.IntervalIdField;
            }
            set {
                if ((this.IntervalIdField.Equals(value) != true)) {
                    this.IntervalIdField = value;
                    this.RaisePropertyChanged("IntervalId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Vacation Vacation {
            get {
                return this.VacationField;
            }
            set {
                if ((object.ReferenceEquals(this.VacationField, value) != true)) {
                    this.VacationField = value;
                    this.RaisePropertyChanged("Vacation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long VacationId {
            get {
                return this.VacationIdField;
            }
            set {
                if ((this.VacationIdField.Equals(value) != true)) {
                    this.VacationIdField = value;
                    this.RaisePropertyChanged("VacationId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Workgroup Workgroup {
            get {
                return this.WorkgroupField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkgroupField, value) != true)) {
                    this.WorkgroupField = value;
                    this.RaisePropertyChanged("Workgroup");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> WorkgroupId {
            get {
                return this.WorkgroupIdField;
            }
            set {
                if ((this.WorkgroupIdField.Equals(value) != true)) {
                    this.WorkgroupIdField = value;
                    this.RaisePropertyChanged("WorkgroupId");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Vacation", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class Vacation : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IntervalGroupVacationRules IntervalGroupVacationRuleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private SpecialCard[] SpecialCardsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VacationGroupPeriodRules VacationGroupPeriodRuleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VacationKind VacationKindField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VacationRegistration[] VacationRegistrationsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VacationType VacationTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long VacationTypeIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IntervalGroupVacationRules IntervalGroupVacationRule {
            get {
                return this.IntervalGroupVacationRuleField;
            }
            set {
                if ((object.ReferenceEquals(this.IntervalGroupVacationRuleField, value) != true)) {
                    this.IntervalGroupVacationRuleField = value;
                    this.RaisePropertyChanged("IntervalGroupVacationRule");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SpecialCard[] SpecialCards {
            get {
                return this.SpecialCardsField;
            }
            set {
                if ((object.ReferenceEquals(this.SpecialCardsField, value) != true)) {
                    this.SpecialCardsField = value;
                    this.RaisePropertyChanged("SpecialCards");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VacationGroupPeriodRules VacationGroupPeriodRule {
            get {
                return this.VacationGroupPeriodRuleField;
            }
            set {
                if ((object.ReferenceEquals(this.VacationGroupPeriodRuleField, value) != true)) {
                    this.VacationGroupPeriodRuleField = value;
                    this.RaisePropertyChanged("VacationGroupPeriodRule");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VacationKind VacationKind {
            get {
                return this.VacationKindField;
            }
            set {
                if ((this.VacationKindField.Equals(value) != true)) {
                    this.VacationKindField = value;
                    this.RaisePropertyChanged("VacationKind");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VacationRegistration[] VacationRegistrations {
            get {
                return this.VacationRegistrationsField;
            }
            set {
                if ((object.ReferenceEquals(this.VacationRegistrationsField, value) != true)) {
                    this.VacationRegistrationsField = value;
                    this.RaisePropertyChanged("VacationRegistrations");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VacationType VacationType {
            get {
                return this.VacationTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.VacationTypeField, value) != true)) {
                    this.VacationTypeField = value;
                    this.RaisePropertyChanged("VacationType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long VacationTypeId {
            get {
                return this.VacationTypeIdField;
            }
            set {
                if ((this.VacationTypeIdField.Equals(value) != true)) {
                    this.VacationTypeIdField = value;
                    this.RaisePropertyChanged("VacationTypeId");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SpecialCard", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class SpecialCard : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long CardNoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private CardType CardTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IORecord[] IORecordsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Mission MissionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MissionIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Vacation VacationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> VacationIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long CardNo {
            get {
                return this.CardNoField;
            }
            set {
                if ((this.CardNoField.Equals(value) != true)) {
                    this.CardNoField = value;
                    this.RaisePropertyChanged("CardNo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CardType CardType {
            get {
                return this.CardTypeField;
            }
            set {
                if ((this.CardTypeField.Equals(value) != true)) {
                    this.CardTypeField = value;
                    this.RaisePropertyChanged("CardType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IORecord[] IORecords {
            get {
                return this.IORecordsField;
            }
            set {
                if ((object.ReferenceEquals(this.IORecordsField, value) != true)) {
                    this.IORecordsField = value;
                    this.RaisePropertyChanged("IORecords");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Mission Mission {
            get {
                return this.MissionField;
            }
            set {
                if ((object.ReferenceEquals(this.MissionField, value) != true)) {
                    this.MissionField = value;
                    this.RaisePropertyChanged("Mission");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MissionId {
            get {
                return this.MissionIdField;
            }
            set {
                if ((this.MissionIdField.Equals(value) != true)) {
                    this.MissionIdField = value;
                    this.RaisePropertyChanged("MissionId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Vacation Vacation {
            get {
                return this.VacationField;
            }
            set {
                if ((object.ReferenceEquals(this.VacationField, value) != true)) {
                    this.VacationField = value;
                    this.RaisePropertyChanged("Vacation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> VacationId {
            get {
                return this.VacationIdField;
            }
            set {
                if ((this.VacationIdField.Equals(value) != true)) {
                    this.VacationIdField = value;
                    this.RaisePropertyChanged("VacationId");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IORecord", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class IORecord : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<DeviceModuleType> ActiveDeviceModulesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> BusinessPartnerIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmployeeCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime FinalDateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private RecordIOType FinalRecordIOTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FullEmployeeNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IOPic IOPicField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> IOPicIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IOSource IOSourceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IOSourceType IOSourceTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> IOsourceIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> KeyIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KeyNoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime OrgDateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private RecordIOType OrgRecordIOTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private SpecialCard SpecialCardsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> SpecialCardsIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<DeviceModuleType> ActiveDeviceModules {
            get {
                return this.ActiveDeviceModulesField;
            }
            set {
                if ((this.ActiveDeviceModulesField.Equals(value) != true)) {
                    this.ActiveDeviceModulesField = value;
                    this.RaisePropertyChanged("ActiveDeviceModules");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> BusinessPartnerId {
            get {
                return this.BusinessPartnerIdField;
            }
            set {
                if ((this.BusinessPartnerIdField.Equals(value) != true)) {
                    this.BusinessPartnerIdField = value;
                    this.RaisePropertyChanged("BusinessPartnerId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmployeeCode {
            get {
                return this.EmployeeCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.EmployeeCodeField, value) != true)) {
                    this.EmployeeCodeField = value;
                    this.RaisePropertyChanged("EmployeeCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime FinalDateTime {
            get {
                return this.FinalDateTimeField;
            }
            set {
                if ((this.FinalDateTimeField.Equals(value) != true)) {
                    this.FinalDateTimeField = value;
                    this.RaisePropertyChanged("FinalDateTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RecordIOType FinalRecordIOType {
            get {
                return this.FinalRecordIOTypeField;
            }
            set {
                if ((this.FinalRecordIOTypeField.Equals(value) != true)) {
                    this.FinalRecordIOTypeField = value;
                    this.RaisePropertyChanged("FinalRecordIOType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FullEmployeeName {
            get {
                return this.FullEmployeeNameField;
            }
            set {
                if ((object.ReferenceEquals(this.FullEmployeeNameField, value) != true)) {
                    this.FullEmployeeNameField = value;
                    this.RaisePropertyChanged("FullEmployeeName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IOPic IOPic {
            get {
                return this.IOPicField;
            }
            set {
                if ((object.ReferenceEquals(this.IOPicField, value) != true)) {
                    this.IOPicField = value;
                    this.RaisePropertyChanged("IOPic");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> IOPicId {
            get {
                return this.IOPicIdField;
            }
            set {
                if ((this.IOPicIdField.Equals(value) != true)) {
                    this.IOPicIdField = value;
                    this.RaisePropertyChanged("IOPicId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IOSource IOSource {
            get {
                return this.IOSourceField;
            }
            set {
                if ((object.ReferenceEquals(this.IOSourceField, value) != true)) {
                    this.IOSourceField = value;
                    this.RaisePropertyChanged("IOSource");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IOSourceType IOSourceType {
            get {
                return this.IOSourceTypeField;
            }
            set {
                if ((this.IOSourceTypeField.Equals(value) != true)) {
                    this.IOSourceTypeField = value;
                    this.RaisePropertyChanged("IOSourceType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> IOsourceId {
            get {
                return this.IOsourceIdField;
            }
            set {
                if ((this.IOsourceIdField.Equals(value) != true)) {
                    this.IOsourceIdField = value;
                    this.RaisePropertyChanged("IOsourceId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> KeyId {
            get {
                return this.KeyIdField;
            }
            set {
                if ((this.KeyIdField.Equals(value) != true)) {
                    this.KeyIdField = value;
                    this.RaisePropertyChanged("KeyId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string KeyNo {
            get {
                return this.KeyNoField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyNoField, value) != true)) {
                    this.KeyNoField = value;
                    this.RaisePropertyChanged("KeyNo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime OrgDateTime {
            get {
                return this.OrgDateTimeField;
            }
            set {
                if ((this.OrgDateTimeField.Equals(value) != true)) {
                    this.OrgDateTimeField = value;
                    this.RaisePropertyChanged("OrgDateTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RecordIOType OrgRecordIOType {
            get {
                return this.OrgRecordIOTypeField;
            }
            set {
                if ((this.OrgRecordIOTypeField.Equals(value) != true)) {
                    this.OrgRecordIOTypeField = value;
                    this.RaisePropertyChanged("OrgRecordIOType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SpecialCard SpecialCards {
            get {
                return this.SpecialCardsField;
            }
            set {
                if ((object.ReferenceEquals(this.SpecialCardsField, value) != true)) {
                    this.SpecialCardsField = value;
                    this.RaisePropertyChanged("SpecialCards");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> SpecialCardsId {
            get {
                return this.SpecialCardsIdField;
            }
            set {
                if ((this.SpecialCardsIdField.Equals(value) != true)) {
                    this.SpecialCardsIdField = value;
                    this.RaisePropertyChanged("SpecialCardsId");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IOPic", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class IOPic : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IORecord[] IORecordsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] ImageField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IORecord[] IORecords {
            get {
                return this.IORecordsField;
            }
            set {
                if ((object.ReferenceEquals(this.IORecordsField, value) != true)) {
                    this.IORecordsField = value;
                    this.RaisePropertyChanged("IORecords");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Image {
            get {
                return this.ImageField;
            }
            set {
                if ((object.ReferenceEquals(this.ImageField, value) != true)) {
                    this.ImageField = value;
                    this.RaisePropertyChanged("Image");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IOSource", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class IOSource : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private FuncKey FuncKeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long FuncKeyIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IORecord[] IORecordsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IOSourceType TypeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FuncKey FuncKey {
            get {
                return this.FuncKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.FuncKeyField, value) != true)) {
                    this.FuncKeyField = value;
                    this.RaisePropertyChanged("FuncKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long FuncKeyId {
            get {
                return this.FuncKeyIdField;
            }
            set {
                if ((this.FuncKeyIdField.Equals(value) != true)) {
                    this.FuncKeyIdField = value;
                    this.RaisePropertyChanged("FuncKeyId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IORecord[] IORecords {
            get {
                return this.IORecordsField;
            }
            set {
                if ((object.ReferenceEquals(this.IORecordsField, value) != true)) {
                    this.IORecordsField = value;
                    this.RaisePropertyChanged("IORecords");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IOSourceType Type {
            get {
                return this.TypeField;
            }
            set {
                if ((this.TypeField.Equals(value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }
    }
}
