namespace JalneTra.PrivalinTimeAttendanceServiceReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FuncKey", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class FuncKey : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private FuncKeyStatus[] FuncKeyStatusesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IOSource[] IOSourcesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FuncKeyStatus[] FuncKeyStatuses {
            get {
                return this.FuncKeyStatusesField;
            }
            set {
                if ((object.ReferenceEquals(this.FuncKeyStatusesField, value) != true)) {
                    this.FuncKeyStatusesField = value;
                    this.RaisePropertyChanged("FuncKeyStatuses");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IOSource[] IOSources {
            get {
                return this.IOSourcesField;
            }
            set {
                if ((object.ReferenceEquals(this.IOSourcesField, value) != true)) {
                    this.IOSourcesField = value;
                    this.RaisePropertyChanged("IOSources");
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
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FuncKeyStatus", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class FuncKeyStatus : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private FuncKey FuncKeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> FuncKeyIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long KeyNoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Mission MissionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MissionIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Vacation VacationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> VacationIdField;
        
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
        public System.Nullable<long> FuncKeyId {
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
        public long KeyNo {
            get {
                return this.KeyNoField;
            }
            set {
                if ((this.KeyNoField.Equals(value) != true)) {
                    this.KeyNoField = value;
                    this.RaisePropertyChanged("KeyNo");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="Mission", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class Mission : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MissionGroupIntervalRule MissionGroupIntervalRuleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MissionGroupPeriodRule MissionGroupPeriodRuleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MissionRegistration[] MissionRegistrationsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MissionType MissionTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private SpecialCard[] SpecialCardsesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MissionGroupIntervalRule MissionGroupIntervalRule {
            get {
                return this.MissionGroupIntervalRuleField;
            }
            set {
                if ((object.ReferenceEquals(this.MissionGroupIntervalRuleField, value) != true)) {
                    this.MissionGroupIntervalRuleField = value;
                    this.RaisePropertyChanged("MissionGroupIntervalRule");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MissionGroupPeriodRule MissionGroupPeriodRule {
            get {
                return this.MissionGroupPeriodRuleField;
            }
            set {
                if ((object.ReferenceEquals(this.MissionGroupPeriodRuleField, value) != true)) {
                    this.MissionGroupPeriodRuleField = value;
                    this.RaisePropertyChanged("MissionGroupPeriodRule");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MissionRegistration[] MissionRegistrations {
            get {
                return this.MissionRegistrationsField;
            }
            set {
                if ((object.ReferenceEquals(this.MissionRegistrationsField, value) != true)) {
                    this.MissionRegistrationsField = value;
                    this.RaisePropertyChanged("MissionRegistrations");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MissionType MissionType {
            get {
                return this.MissionTypeField;
            }
            set {
                if ((this.MissionTypeField.Equals(value) != true)) {
                    this.MissionTypeField = value;
                    this.RaisePropertyChanged("MissionType");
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
        public SpecialCard[] SpecialCardses {
            get {
                return this.SpecialCardsesField;
            }
            set {
                if ((object.ReferenceEquals(this.SpecialCardsesField, value) != true)) {
                    this.SpecialCardsesField = value;
                    this.RaisePropertyChanged("SpecialCardses");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MissionGroupIntervalRule", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class MissionGroupIntervalRule : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Interval IntervalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IntervalDeficitMissionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long IntervalIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Mission MissionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long MissionIdField;
        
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
        public bool IntervalDeficitMission {
            get {
                return this.IntervalDeficitMissionField;
            }
            set {
                if ((this.IntervalDeficitMissionField.Equals(value) != true)) {
                    this.IntervalDeficitMissionField = value;
                    this.RaisePropertyChanged("IntervalDeficitMission");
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
        public long MissionId {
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
    [System.Runtime.Serialization.DataContractAttribute(Name="Interval", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class Interval : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Interval[] ChildIntervalsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private NonWorkInterval IntervalDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long IntervalDataIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IntervalType IntervalTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Interval ParentIntervalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> ParentIntervalIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ShiftInterval[] ShiftIntervalsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkDayInterval[] WorkDayIntervalsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Interval[] ChildIntervals {
            get {
                return this.ChildIntervalsField;
            }
            set {
                if ((object.ReferenceEquals(this.ChildIntervalsField, value) != true)) {
                    this.ChildIntervalsField = value;
                    this.RaisePropertyChanged("ChildIntervals");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public NonWorkInterval IntervalData {
            get {
                return this.IntervalDataField;
            }
            set {
                if ((object.ReferenceEquals(this.IntervalDataField, value) != true)) {
                    this.IntervalDataField = value;
                    this.RaisePropertyChanged("IntervalData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long IntervalDataId {
            get {
                return this.IntervalDataIdField;
            }
            set {
                if ((this.IntervalDataIdField.Equals(value) != true)) {
                    this.IntervalDataIdField = value;
                    this.RaisePropertyChanged("IntervalDataId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IntervalType IntervalType {
            get {
                return this.IntervalTypeField;
            }
            set {
                if ((this.IntervalTypeField.Equals(value) != true)) {
                    this.IntervalTypeField = value;
                    this.RaisePropertyChanged("IntervalType");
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
        public Interval ParentInterval {
            get {
                return this.ParentIntervalField;
            }
            set {
                if ((object.ReferenceEquals(this.ParentIntervalField, value) != true)) {
                    this.ParentIntervalField = value;
                    this.RaisePropertyChanged("ParentInterval");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> ParentIntervalId {
            get {
                return this.ParentIntervalIdField;
            }
            set {
                if ((this.ParentIntervalIdField.Equals(value) != true)) {
                    this.ParentIntervalIdField = value;
                    this.RaisePropertyChanged("ParentIntervalId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ShiftInterval[] ShiftIntervals {
            get {
                return this.ShiftIntervalsField;
            }
            set {
                if ((object.ReferenceEquals(this.ShiftIntervalsField, value) != true)) {
                    this.ShiftIntervalsField = value;
                    this.RaisePropertyChanged("ShiftIntervals");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WorkDayInterval[] WorkDayIntervals {
            get {
                return this.WorkDayIntervalsField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkDayIntervalsField, value) != true)) {
                    this.WorkDayIntervalsField = value;
                    this.RaisePropertyChanged("WorkDayIntervals");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="NonWorkInterval", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WorkInterval))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ExtraWorkInterval))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ForcedExtraWorkInterval))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialInterval))]
    [System.SerializableAttribute()]
    public partial class NonWorkInterval : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int DurationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IntervalType IntervalTypeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Duration {
            get {
                return this.DurationField;
            }
            set {
                if ((this.DurationField.Equals(value) != true)) {
                    this.DurationField = value;
                    this.RaisePropertyChanged("Duration");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IntervalType IntervalType {
            get {
                return this.IntervalTypeField;
            }
            set {
                if ((this.IntervalTypeField.Equals(value) != true)) {
                    this.IntervalTypeField = value;
                    this.RaisePropertyChanged("IntervalType");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WorkInterval", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class WorkInterval : NonWorkInterval {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double ComputingFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double DelayFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double HurryFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedQuantityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedQuantityAndValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ComputeQtyValueOn LegalNotPermitedExitComputOnModeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LegalNotPermitedExitQuantityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LegalNotPermitedExitValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MinPresenceValueToCumputeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double NotPermitedExitFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PermitedDelayValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PermitedHurryValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double WorkDeficitFactorField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double ComputingFactor {
            get {
                return this.ComputingFactorField;
            }
            set {
                if ((this.ComputingFactorField.Equals(value) != true)) {
                    this.ComputingFactorField = value;
                    this.RaisePropertyChanged("ComputingFactor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double DelayFactor {
            get {
                return this.DelayFactorField;
            }
            set {
                if ((this.DelayFactorField.Equals(value) != true)) {
                    this.DelayFactorField = value;
                    this.RaisePropertyChanged("DelayFactor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double HurryFactor {
            get {
                return this.HurryFactorField;
            }
            set {
                if ((this.HurryFactorField.Equals(value) != true)) {
                    this.HurryFactorField = value;
                    this.RaisePropertyChanged("HurryFactor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSelectedQuantity {
            get {
                return this.IsSelectedQuantityField;
            }
            set {
                if ((this.IsSelectedQuantityField.Equals(value) != true)) {
                    this.IsSelectedQuantityField = value;
                    this.RaisePropertyChanged("IsSelectedQuantity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSelectedQuantityAndValue {
            get {
                return this.IsSelectedQuantityAndValueField;
            }
            set {
                if ((this.IsSelectedQuantityAndValueField.Equals(value) != true)) {
                    this.IsSelectedQuantityAndValueField = value;
                    this.RaisePropertyChanged("IsSelectedQuantityAndValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSelectedValue {
            get {
                return this.IsSelectedValueField;
            }
            set {
                if ((this.IsSelectedValueField.Equals(value) != true)) {
                    this.IsSelectedValueField = value;
                    this.RaisePropertyChanged("IsSelectedValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ComputeQtyValueOn LegalNotPermitedExitComputOnMode {
            get {
                return this.LegalNotPermitedExitComputOnModeField;
            }
            set {
                if ((this.LegalNotPermitedExitComputOnModeField.Equals(value) != true)) {
                    this.LegalNotPermitedExitComputOnModeField = value;
                    this.RaisePropertyChanged("LegalNotPermitedExitComputOnMode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LegalNotPermitedExitQuantity {
            get {
                return this.LegalNotPermitedExitQuantityField;
            }
            set {
                if ((this.LegalNotPermitedExitQuantityField.Equals(value) != true)) {
                    this.LegalNotPermitedExitQuantityField = value;
                    this.RaisePropertyChanged("LegalNotPermitedExitQuantity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LegalNotPermitedExitValue {
            get {
                return this.LegalNotPermitedExitValueField;
            }
            set {
                if ((this.LegalNotPermitedExitValueField.Equals(value) != true)) {
                    this.LegalNotPermitedExitValueField = value;
                    this.RaisePropertyChanged("LegalNotPermitedExitValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MinPresenceValueToCumpute {
            get {
                return this.MinPresenceValueToCumputeField;
            }
            set {
                if ((this.MinPresenceValueToCumputeField.Equals(value) != true)) {
                    this.MinPresenceValueToCumputeField = value;
                    this.RaisePropertyChanged("MinPresenceValueToCumpute");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double NotPermitedExitFactor {
            get {
                return this.NotPermitedExitFactorField;
            }
            set {
                if ((this.NotPermitedExitFactorField.Equals(value) != true)) {
                    this.NotPermitedExitFactorField = value;
                    this.RaisePropertyChanged("NotPermitedExitFactor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PermitedDelayValue {
            get {
                return this.PermitedDelayValueField;
            }
            set {
                if ((this.PermitedDelayValueField.Equals(value) != true)) {
                    this.PermitedDelayValueField = value;
                    this.RaisePropertyChanged("PermitedDelayValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PermitedHurryValue {
            get {
                return this.PermitedHurryValueField;
            }
            set {
                if ((this.PermitedHurryValueField.Equals(value) != true)) {
                    this.PermitedHurryValueField = value;
                    this.RaisePropertyChanged("PermitedHurryValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double WorkDeficitFactor {
            get {
                return this.WorkDeficitFactorField;
            }
            set {
                if ((this.WorkDeficitFactorField.Equals(value) != true)) {
                    this.WorkDeficitFactorField = value;
                    this.RaisePropertyChanged("WorkDeficitFactor");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ExtraWorkInterval", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ForcedExtraWorkInterval))]
    [System.SerializableAttribute()]
    public partial class ExtraWorkInterval : NonWorkInterval {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ComputeMinOverField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double ComputingFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MaxExtraWorkValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MinPresenceValueToCumputeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ComputeMinOver {
            get {
                return this.ComputeMinOverField;
            }
            set {
                if ((this.ComputeMinOverField.Equals(value) != true)) {
                    this.ComputeMinOverField = value;
                    this.RaisePropertyChanged("ComputeMinOver");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double ComputingFactor {
            get {
                return this.ComputingFactorField;
            }
            set {
                if ((this.ComputingFactorField.Equals(value) != true)) {
                    this.ComputingFactorField = value;
                    this.RaisePropertyChanged("ComputingFactor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaxExtraWorkValue {
            get {
                return this.MaxExtraWorkValueField;
            }
            set {
                if ((this.MaxExtraWorkValueField.Equals(value) != true)) {
                    this.MaxExtraWorkValueField = value;
                    this.RaisePropertyChanged("MaxExtraWorkValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MinPresenceValueToCumpute {
            get {
                return this.MinPresenceValueToCumputeField;
            }
            set {
                if ((this.MinPresenceValueToCumputeField.Equals(value) != true)) {
                    this.MinPresenceValueToCumputeField = value;
                    this.RaisePropertyChanged("MinPresenceValueToCumpute");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ForcedExtraWorkInterval", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class ForcedExtraWorkInterval : ExtraWorkInterval {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double DelayFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double HurryFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedQuantityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedQuantityAndValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ComputeQtyValueOn LegalNotPermitedExitComputOnModeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LegalNotPermitedExitQuantityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LegalNotPermitedExitValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double NotPermitedExitFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PermitedDelayValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PermitedHurryValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double WorkDeficitFactorField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double DelayFactor {
            get {
                return this.DelayFactorField;
            }
            set {
                if ((this.DelayFactorField.Equals(value) != true)) {
                    this.DelayFactorField = value;
                    this.RaisePropertyChanged("DelayFactor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double HurryFactor {
            get {
                return this.HurryFactorField;
            }
            set {
                if ((this.HurryFactorField.Equals(value) != true)) {
                    this.HurryFactorField = value;
                    this.RaisePropertyChanged("HurryFactor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSelectedQuantity {
            get {
                return this.IsSelectedQuantityField;
            }
            set {
                if ((this.IsSelectedQuantityField.Equals(value) != true)) {
                    this.IsSelectedQuantityField = value;
                    this.RaisePropertyChanged("IsSelectedQuantity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSelectedQuantityAndValue {
            get {
                return this.IsSelectedQuantityAndValueField;
            }
            set {
                if ((this.IsSelectedQuantityAndValueField.Equals(value) != true)) {
                    this.IsSelectedQuantityAndValueField = value;
                    this.RaisePropertyChanged("IsSelectedQuantityAndValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSelectedValue {
            get {
                return this.IsSelectedValueField;
            }
            set {
                if ((this.IsSelectedValueField.Equals(value) != true)) {
                    this.IsSelectedValueField = value;
                    this.RaisePropertyChanged("IsSelectedValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ComputeQtyValueOn LegalNotPermitedExitComputOnMode {
            get {
                return this.LegalNotPermitedExitComputOnModeField;
            }
            set {
                if ((this.LegalNotPermitedExitComputOnModeField.Equals(value) != true)) {
                    this.LegalNotPermitedExitComputOnModeField = value;
                    this.RaisePropertyChanged("LegalNotPermitedExitComputOnMode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LegalNotPermitedExitQuantity {
            get {
                return this.LegalNotPermitedExitQuantityField;
            }
            set {
                if ((this.LegalNotPermitedExitQuantityField.Equals(value) != true)) {
                    this.LegalNotPermitedExitQuantityField = value;
                    this.RaisePropertyChanged("LegalNotPermitedExitQuantity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LegalNotPermitedExitValue {
            get {
                return this.LegalNotPermitedExitValueField;
            }
            set {
                if ((this.LegalNotPermitedExitValueField.Equals(value) != true)) {
                    this.LegalNotPermitedExitValueField = value;
                    this.RaisePropertyChanged("LegalNotPermitedExitValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double NotPermitedExitFactor {
            get {
                return this.NotPermitedExitFactorField;
            }
            set {
                if ((this.NotPermitedExitFactorField.Equals(value) != true)) {
                    this.NotPermitedExitFactorField = value;
                    this.RaisePropertyChanged("NotPermitedExitFactor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PermitedDelayValue {
            get {
                return this.PermitedDelayValueField;
            }
            set {
                if ((this.PermitedDelayValueField.Equals(value) != true)) {
                    this.PermitedDelayValueField = value;
                    this.RaisePropertyChanged("PermitedDelayValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PermitedHurryValue {
            get {
                return this.PermitedHurryValueField;
            }
            set {
                if ((this.PermitedHurryValueField.Equals(value) != true)) {
                    this.PermitedHurryValueField = value;
                    this.RaisePropertyChanged("PermitedHurryValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double WorkDeficitFactor {
            get {
                return this.WorkDeficitFactorField;
            }
            set {
                if ((this.WorkDeficitFactorField.Equals(value) != true)) {
                    this.WorkDeficitFactorField = value;
                    this.RaisePropertyChanged("WorkDeficitFactor");
                }
            }
        }
    }
}
