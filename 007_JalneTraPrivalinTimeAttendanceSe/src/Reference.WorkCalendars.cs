namespace JalneTra.PrivalinTimeAttendanceServiceReference {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="WorkDay", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    public class WorkDay : Entity {
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime BeginDateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private double DelayFactorField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime EndDateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private double ExtraWorkFactorField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private double HurryFactorField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsComputingOverMinAfterExtraWorkField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsComputingOverMinBeforExtraWorkField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedQuantityLegalNotPermitedExitComputingOnField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedQuantityPermitedDelayComputeOnField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedQuantityPermitedHurryComputeOnField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedValueLegalNotPermitedExitComputingOnField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedValuePermitedDelayComputeOnField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedValuePermitedHurryComputeOnField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private ComputeQtyValueOn LegalNotPermitedExitComputOnModeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LegalNotPermitedExitQuantityField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LegalNotPermitedExitValueField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MaxAfterExtraWorkField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MaxBeforExtraWorkField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MaxExtraWorkField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MinAfterExtraWorkField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MinBeforExtraWorkField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MinExtraWorkField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MinPresenceToAvoidAbsenceField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MinPresenceToComputingWorkField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private double NotPermitedExitFactorField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private ComputeQtyValueOn PermitedDelayComputeOnField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PermitedDelayQuantityField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PermitedDelayValueField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private ComputeQtyValueOn PermitedHurryComputeOnField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PermitedHurryQuantityField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PermitedHurryValueField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkCalendar WorkCalendarField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private long WorkCalendarIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkDayInterval[] WorkDayIntervalsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private double WorkDeficitFactorField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private double WorkFactorField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime BeginDate {
            get {
                return this.BeginDateField;
            }
            set {
                if ((this.BeginDateField.Equals(value) != true)) {
                    this.BeginDateField = value;
                    this.RaisePropertyChanged("BeginDate");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Date {
            get {
                return this.DateField;
            }
            set {
                if ((this.DateField.Equals(value) != true)) {
                    this.DateField = value;
                    this.RaisePropertyChanged("Date");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndDate {
            get {
                return this.EndDateField;
            }
            set {
                if ((this.EndDateField.Equals(value) != true)) {
                    this.EndDateField = value;
                    this.RaisePropertyChanged("EndDate");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double ExtraWorkFactor {
            get {
                return this.ExtraWorkFactorField;
            }
            set {
                if ((this.ExtraWorkFactorField.Equals(value) != true)) {
                    this.ExtraWorkFactorField = value;
                    this.RaisePropertyChanged("ExtraWorkFactor");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsComputingOverMinAfterExtraWork {
            get {
                return this.IsComputingOverMinAfterExtraWorkField;
            }
            set {
                if ((this.IsComputingOverMinAfterExtraWorkField.Equals(value) != true)) {
                    this.IsComputingOverMinAfterExtraWorkField = value;
                    this.RaisePropertyChanged("IsComputingOverMinAfterExtraWork");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsComputingOverMinBeforExtraWork {
            get {
                return this.IsComputingOverMinBeforExtraWorkField;
            }
            set {
                if ((this.IsComputingOverMinBeforExtraWorkField.Equals(value) != true)) {
                    this.IsComputingOverMinBeforExtraWorkField = value;
                    this.RaisePropertyChanged("IsComputingOverMinBeforExtraWork");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSelectedQuantityLegalNotPermitedExitComputingOn {
            get {
                return this.IsSelectedQuantityLegalNotPermitedExitComputingOnField;
            }
            set {
                if ((this.IsSelectedQuantityLegalNotPermitedExitComputingOnField.Equals(value) != true)) {
                    this.IsSelectedQuantityLegalNotPermitedExitComputingOnField = value;
                    this.RaisePropertyChanged("IsSelectedQuantityLegalNotPermitedExitComputingOn");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSelectedQuantityPermitedDelayComputeOn {
            get {
                return this.IsSelectedQuantityPermitedDelayComputeOnField;
            }
            set {
                if ((this.IsSelectedQuantityPermitedDelayComputeOnField.Equals(value) != true)) {
                    this.IsSelectedQuantityPermitedDelayComputeOnField = value;
                    this.RaisePropertyChanged("IsSelectedQuantityPermitedDelayComputeOn");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSelectedQuantityPermitedHurryComputeOn {
            get {
                return this.IsSelectedQuantityPermitedHurryComputeOnField;
            }
            set {
                if ((this.IsSelectedQuantityPermitedHurryComputeOnField.Equals(value) != true)) {
                    this.IsSelectedQuantityPermitedHurryComputeOnField = value;
                    this.RaisePropertyChanged("IsSelectedQuantityPermitedHurryComputeOn");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSelectedValueLegalNotPermitedExitComputingOn {
            get {
                return this.IsSelectedValueLegalNotPermitedExitComputingOnField;
            }
            set {
                if ((this.IsSelectedValueLegalNotPermitedExitComputingOnField.Equals(value) != true)) {
                    this.IsSelectedValueLegalNotPermitedExitComputingOnField = value;
                    this.RaisePropertyChanged("IsSelectedValueLegalNotPermitedExitComputingOn");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSelectedValuePermitedDelayComputeOn {
            get {
                return this.IsSelectedValuePermitedDelayComputeOnField;
            }
            set {
                if ((this.IsSelectedValuePermitedDelayComputeOnField.Equals(value) != true)) {
                    this.IsSelectedValuePermitedDelayComputeOnField = value;
                    this.RaisePropertyChanged("IsSelectedValuePermitedDelayComputeOn");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSelectedValuePermitedHurryComputeOn {
            get {
                return this.IsSelectedValuePermitedHurryComputeOnField;
            }
            set {
                if ((this.IsSelectedValuePermitedHurryComputeOnField.Equals(value) != true)) {
                    this.IsSelectedValuePermitedHurryComputeOnField = value;
                    this.RaisePropertyChanged("IsSelectedValuePermitedHurryComputeOn");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int MaxAfterExtraWork {
            get {
                return this.MaxAfterExtraWorkField;
            }
            set {
                if ((this.MaxAfterExtraWorkField.Equals(value) != true)) {
                    this.MaxAfterExtraWorkField = value;
                    this.RaisePropertyChanged("MaxAfterExtraWork");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int MaxBeforExtraWork {
            get {
                return this.MaxBeforExtraWorkField;
            }
            set {
                if ((this.MaxBeforExtraWorkField.Equals(value) != true)) {
                    this.MaxBeforExtraWorkField = value;
                    this.RaisePropertyChanged("MaxBeforExtraWork");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int MaxExtraWork {
            get {
                return this.MaxExtraWorkField;
            }
            set {
                if ((this.MaxExtraWorkField.Equals(value) != true)) {
                    this.MaxExtraWorkField = value;
                    this.RaisePropertyChanged("MaxExtraWork");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int MinAfterExtraWork {
            get {
                return this.MinAfterExtraWorkField;
            }
            set {
                if ((this.MinAfterExtraWorkField.Equals(value) != true)) {
                    this.MinAfterExtraWorkField = value;
                    this.RaisePropertyChanged("MinAfterExtraWork");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int MinBeforExtraWork {
            get {
                return this.MinBeforExtraWorkField;
            }
            set {
                if ((this.MinBeforExtraWorkField.Equals(value) != true)) {
                    this.MinBeforExtraWorkField = value;
                    this.RaisePropertyChanged("MinBeforExtraWork");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int MinExtraWork {
            get {
                return this.MinExtraWorkField;
            }
            set {
                if ((this.MinExtraWorkField.Equals(value) != true)) {
                    this.MinExtraWorkField = value;
                    this.RaisePropertyChanged("MinExtraWork");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int MinPresenceToAvoidAbsence {
            get {
                return this.MinPresenceToAvoidAbsenceField;
            }
            set {
                if ((this.MinPresenceToAvoidAbsenceField.Equals(value) != true)) {
                    this.MinPresenceToAvoidAbsenceField = value;
                    this.RaisePropertyChanged("MinPresenceToAvoidAbsence");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int MinPresenceToComputingWork {
            get {
                return this.MinPresenceToComputingWorkField;
            }
            set {
                if ((this.MinPresenceToComputingWorkField.Equals(value) != true)) {
                    this.MinPresenceToComputingWorkField = value;
                    this.RaisePropertyChanged("MinPresenceToComputingWork");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ComputeQtyValueOn PermitedDelayComputeOn {
            get {
                return this.PermitedDelayComputeOnField;
            }
            set {
                if ((this.PermitedDelayComputeOnField.Equals(value) != true)) {
                    this.PermitedDelayComputeOnField = value;
                    this.RaisePropertyChanged("PermitedDelayComputeOn");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int PermitedDelayQuantity {
            get {
                return this.PermitedDelayQuantityField;
            }
            set {
                if ((this.PermitedDelayQuantityField.Equals(value) != true)) {
                    this.PermitedDelayQuantityField = value;
                    this.RaisePropertyChanged("PermitedDelayQuantity");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ComputeQtyValueOn PermitedHurryComputeOn {
            get {
                return this.PermitedHurryComputeOnField;
            }
            set {
                if ((this.PermitedHurryComputeOnField.Equals(value) != true)) {
                    this.PermitedHurryComputeOnField = value;
                    this.RaisePropertyChanged("PermitedHurryComputeOn");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int PermitedHurryQuantity {
            get {
                return this.PermitedHurryQuantityField;
            }
            set {
                if ((this.PermitedHurryQuantityField.Equals(value) != true)) {
                    this.PermitedHurryQuantityField = value;
                    this.RaisePropertyChanged("PermitedHurryQuantity");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double WorkFactor {
            get {
                return this.WorkFactorField;
            }
            set {
                if ((this.WorkFactorField.Equals(value) != true)) {
                    this.WorkFactorField = value;
                    this.RaisePropertyChanged("WorkFactor");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="WorkCalendar", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    public class WorkCalendar : Entity {
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private GroupPeriodWorkCalendar[] GroupPeriodWorkCalendarsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private SpecialCalendar SpecialCalendarField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> SpecialCalendarIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkDay[] WorkDaysField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private Workgroup[] WorkgroupsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkingYearWorkCalendar[] WorkingYearWorkCalendarsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkingYear[] WorkingYearsField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public SpecialCalendar SpecialCalendar {
            get {
                return this.SpecialCalendarField;
            }
            set {
                if ((object.ReferenceEquals(this.SpecialCalendarField, value) != true)) {
                    this.SpecialCalendarField = value;
                    this.RaisePropertyChanged("SpecialCalendar");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> SpecialCalendarId {
            get {
                return this.SpecialCalendarIdField;
            }
            set {
                if ((this.SpecialCalendarIdField.Equals(value) != true)) {
                    this.SpecialCalendarIdField = value;
                    this.RaisePropertyChanged("SpecialCalendarId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public WorkDay[] WorkDays {
            get {
                return this.WorkDaysField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkDaysField, value) != true)) {
                    this.WorkDaysField = value;
                    this.RaisePropertyChanged("WorkDays");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Workgroup[] Workgroups {
            get {
                return this.WorkgroupsField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkgroupsField, value) != true)) {
                    this.WorkgroupsField = value;
                    this.RaisePropertyChanged("Workgroups");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public WorkingYearWorkCalendar[] WorkingYearWorkCalendars {
            get {
                return this.WorkingYearWorkCalendarsField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkingYearWorkCalendarsField, value) != true)) {
                    this.WorkingYearWorkCalendarsField = value;
                    this.RaisePropertyChanged("WorkingYearWorkCalendars");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public WorkingYear[] WorkingYears {
            get {
                return this.WorkingYearsField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkingYearsField, value) != true)) {
                    this.WorkingYearsField = value;
                    this.RaisePropertyChanged("WorkingYears");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="GroupPeriodWorkCalendar", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    public class GroupPeriodWorkCalendar : Entity {
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int AssignedBoundedWorkField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int DayDurationForComputingAccruedHolidaysField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private Period PeriodField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private long PeriodIdField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkCalendar WorkCalendarField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private long WorkCalendarIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private Workgroup WorkgroupField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private long WorkgroupIdField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AssignedBoundedWork {
            get {
                return this.AssignedBoundedWorkField;
            }
            set {
                if ((this.AssignedBoundedWorkField.Equals(value) != true)) {
                    this.AssignedBoundedWorkField = value;
                    this.RaisePropertyChanged("AssignedBoundedWork");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int DayDurationForComputingAccruedHolidays {
            get {
                return this.DayDurationForComputingAccruedHolidaysField;
            }
            set {
                if ((this.DayDurationForComputingAccruedHolidaysField.Equals(value) != true)) {
                    this.DayDurationForComputingAccruedHolidaysField = value;
                    this.RaisePropertyChanged("DayDurationForComputingAccruedHolidays");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Period Period {
            get {
                return this.PeriodField;
            }
            set {
                if ((object.ReferenceEquals(this.PeriodField, value) != true)) {
                    this.PeriodField = value;
                    this.RaisePropertyChanged("Period");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long PeriodId {
            get {
                return this.PeriodIdField;
            }
            set {
                if ((this.PeriodIdField.Equals(value) != true)) {
                    this.PeriodIdField = value;
                    this.RaisePropertyChanged("PeriodId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long WorkgroupId {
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

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="Period", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    public class Period : Entity {
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int DayField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int DurationField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private EmployeeVacationTypeRepository[] EmployeeVacationTypeRepositoriesField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private GroupPeriodWorkCalendar[] GroupPeriodWorkCalendarsField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MonthField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OrderField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> StartDateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> StopDateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkingYear WorkingYearField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private long WorkingYearIdField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Day {
            get {
                return this.DayField;
            }
            set {
                if ((this.DayField.Equals(value) != true)) {
                    this.DayField = value;
                    this.RaisePropertyChanged("Day");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public EmployeeVacationTypeRepository[] EmployeeVacationTypeRepositories {
            get {
                return this.EmployeeVacationTypeRepositoriesField;
            }
            set {
                if ((object.ReferenceEquals(this.EmployeeVacationTypeRepositoriesField, value) != true)) {
                    this.EmployeeVacationTypeRepositoriesField = value;
                    this.RaisePropertyChanged("EmployeeVacationTypeRepositories");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Month {
            get {
                return this.MonthField;
            }
            set {
                if ((this.MonthField.Equals(value) != true)) {
                    this.MonthField = value;
                    this.RaisePropertyChanged("Month");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Order {
            get {
                return this.OrderField;
            }
            set {
                if ((this.OrderField.Equals(value) != true)) {
                    this.OrderField = value;
                    this.RaisePropertyChanged("Order");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> StartDate {
            get {
                return this.StartDateField;
            }
            set {
                if ((this.StartDateField.Equals(value) != true)) {
                    this.StartDateField = value;
                    this.RaisePropertyChanged("StartDate");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> StopDate {
            get {
                return this.StopDateField;
            }
            set {
                if ((this.StopDateField.Equals(value) != true)) {
                    this.StopDateField = value;
                    this.RaisePropertyChanged("StopDate");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
}
