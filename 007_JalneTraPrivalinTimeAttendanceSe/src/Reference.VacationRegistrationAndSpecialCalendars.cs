namespace JalneTra.PrivalinTimeAttendanceServiceReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="VacationGroupPeriodRules", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class VacationGroupPeriodRules : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<float> AdaptiveHolidaysBetweenVacationsFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AdjustmentBelongHolidayField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> CalcAdaptiveHolidaysBetweenVacationsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> CalcOfficialHolidaysBetweenVacationsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MaxAdaptiveHolidaysBetweenVacationsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MaxOfficialHolidaysBetweenVacationsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MinAdaptiveHolidaysBetweenVacationsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MinOfficialHolidaysBetweenVacationsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> NeedRoundingField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<float> OfficialHolidaysBetweenVacationsFactoresField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.Period PeriodField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> PeriodIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool PresencePriorityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> RoundLimitationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> RoundValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.Vacation VacationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool VacationActivationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.VacationDeficitPeriority VacationDeficitPeriorityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long VacationIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> VacationMaxLengthPerDayField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> VacationMaxLengthPerPeriodField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> VacationMaxLengthPerYearField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> VacationMaxNumPerDayField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> VacationMaxNumPerPeriodField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> VacationMaxNumPerYearField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> VacationMinLengthPerDayField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<float> VacationOverMaxFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.Workgroup WorkgroupField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> WorkgroupIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<float> AdaptiveHolidaysBetweenVacationsFactor {
            get {
                return this.AdaptiveHolidaysBetweenVacationsFactorField;
            }
            set {
                if ((this.AdaptiveHolidaysBetweenVacationsFactorField.Equals(value) != true)) {
                    this.AdaptiveHolidaysBetweenVacationsFactorField = value;
                    this.RaisePropertyChanged("AdaptiveHolidaysBetweenVacationsFactor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AdjustmentBelongHoliday {
            get {
                return this.AdjustmentBelongHolidayField;
            }
            set {
                if ((this.AdjustmentBelongHolidayField.Equals(value) != true)) {
                    this.AdjustmentBelongHolidayField = value;
                    this.RaisePropertyChanged("AdjustmentBelongHoliday");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> CalcAdaptiveHolidaysBetweenVacations {
            get {
                return this.CalcAdaptiveHolidaysBetweenVacationsField;
            }
            set {
                if ((this.CalcAdaptiveHolidaysBetweenVacationsField.Equals(value) != true)) {
                    this.CalcAdaptiveHolidaysBetweenVacationsField = value;
                    this.RaisePropertyChanged("CalcAdaptiveHolidaysBetweenVacations");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> CalcOfficialHolidaysBetweenVacations {
            get {
                return this.CalcOfficialHolidaysBetweenVacationsField;
            }
            set {
                if ((this.CalcOfficialHolidaysBetweenVacationsField.Equals(value) != true)) {
                    this.CalcOfficialHolidaysBetweenVacationsField = value;
                    this.RaisePropertyChanged("CalcOfficialHolidaysBetweenVacations");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MaxAdaptiveHolidaysBetweenVacations {
            get {
                return this.MaxAdaptiveHolidaysBetweenVacationsField;
            }
            set {
                if ((this.MaxAdaptiveHolidaysBetweenVacationsField.Equals(value) != true)) {
                    this.MaxAdaptiveHolidaysBetweenVacationsField = value;
                    this.RaisePropertyChanged("MaxAdaptiveHolidaysBetweenVacations");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MaxOfficialHolidaysBetweenVacations {
            get {
                return this.MaxOfficialHolidaysBetweenVacationsField;
            }
            set {
                if ((this.MaxOfficialHolidaysBetweenVacationsField.Equals(value) != true)) {
                    this.MaxOfficialHolidaysBetweenVacationsField = value;
                    this.RaisePropertyChanged("MaxOfficialHolidaysBetweenVacations");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MinAdaptiveHolidaysBetweenVacations {
            get {
                return this.MinAdaptiveHolidaysBetweenVacationsField;
            }
            set {
                if ((this.MinAdaptiveHolidaysBetweenVacationsField.Equals(value) != true)) {
                    this.MinAdaptiveHolidaysBetweenVacationsField = value;
                    this.RaisePropertyChanged("MinAdaptiveHolidaysBetweenVacations");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MinOfficialHolidaysBetweenVacations {
            get {
                return this.MinOfficialHolidaysBetweenVacationsField;
            }
            set {
                if ((this.MinOfficialHolidaysBetweenVacationsField.Equals(value) != true)) {
                    this.MinOfficialHolidaysBetweenVacationsField = value;
                    this.RaisePropertyChanged("MinOfficialHolidaysBetweenVacations");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> NeedRounding {
            get {
                return this.NeedRoundingField;
            }
            set {
                if ((this.NeedRoundingField.Equals(value) != true)) {
                    this.NeedRoundingField = value;
                    this.RaisePropertyChanged("NeedRounding");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<float> OfficialHolidaysBetweenVacationsFactores {
            get {
                return this.OfficialHolidaysBetweenVacationsFactoresField;
            }
            set {
                if ((this.OfficialHolidaysBetweenVacationsFactoresField.Equals(value) != true)) {
                    this.OfficialHolidaysBetweenVacationsFactoresField = value;
                    this.RaisePropertyChanged("OfficialHolidaysBetweenVacationsFactores");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.Period Period {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> PeriodId {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PresencePriority {
            get {
                return this.PresencePriorityField;
            }
            set {
                if ((this.PresencePriorityField.Equals(value) != true)) {
                    this.PresencePriorityField = value;
                    this.RaisePropertyChanged("PresencePriority");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> RoundLimitation {
            get {
                return this.RoundLimitationField;
            }
            set {
                if ((this.RoundLimitationField.Equals(value) != true)) {
                    this.RoundLimitationField = value;
                    this.RaisePropertyChanged("RoundLimitation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> RoundValue {
            get {
                return this.RoundValueField;
            }
            set {
                if ((this.RoundValueField.Equals(value) != true)) {
                    this.RoundValueField = value;
                    this.RaisePropertyChanged("RoundValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.Vacation Vacation {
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
        public bool VacationActivation {
            get {
                return this.VacationActivationField;
            }
            set {
                if ((this.VacationActivationField.Equals(value) != true)) {
                    this.VacationActivationField = value;
                    this.RaisePropertyChanged("VacationActivation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.VacationDeficitPeriority VacationDeficitPeriority {
            get {
                return this.VacationDeficitPeriorityField;
            }
            set {
                if ((this.VacationDeficitPeriorityField.Equals(value) != true)) {
                    this.VacationDeficitPeriorityField = value;
                    this.RaisePropertyChanged("VacationDeficitPeriority");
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
        public System.Nullable<long> VacationMaxLengthPerDay {
            get {
                return this.VacationMaxLengthPerDayField;
            }
            set {
                if ((this.VacationMaxLengthPerDayField.Equals(value) != true)) {
                    this.VacationMaxLengthPerDayField = value;
                    this.RaisePropertyChanged("VacationMaxLengthPerDay");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> VacationMaxLengthPerPeriod {
            get {
                return this.VacationMaxLengthPerPeriodField;
            }
            set {
                if ((this.VacationMaxLengthPerPeriodField.Equals(value) != true)) {
                    this.VacationMaxLengthPerPeriodField = value;
                    this.RaisePropertyChanged("VacationMaxLengthPerPeriod");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> VacationMaxLengthPerYear {
            get {
                return this.VacationMaxLengthPerYearField;
            }
            set {
                if ((this.VacationMaxLengthPerYearField.Equals(value) != true)) {
                    this.VacationMaxLengthPerYearField = value;
                    this.RaisePropertyChanged("VacationMaxLengthPerYear");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> VacationMaxNumPerDay {
            get {
                return this.VacationMaxNumPerDayField;
            }
            set {
                if ((this.VacationMaxNumPerDayField.Equals(value) != true)) {
                    this.VacationMaxNumPerDayField = value;
                    this.RaisePropertyChanged("VacationMaxNumPerDay");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> VacationMaxNumPerPeriod {
            get {
                return this.VacationMaxNumPerPeriodField;
            }
            set {
                if ((this.VacationMaxNumPerPeriodField.Equals(value) != true)) {
                    this.VacationMaxNumPerPeriodField = value;
                    this.RaisePropertyChanged("VacationMaxNumPerPeriod");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> VacationMaxNumPerYear {
            get {
                return this.VacationMaxNumPerYearField;
            }
            set {
                if ((this.VacationMaxNumPerYearField.Equals(value) != true)) {
                    this.VacationMaxNumPerYearField = value;
                    this.RaisePropertyChanged("VacationMaxNumPerYear");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> VacationMinLengthPerDay {
            get {
                return this.VacationMinLengthPerDayField;
            }
            set {
                if ((this.VacationMinLengthPerDayField.Equals(value) != true)) {
                    this.VacationMinLengthPerDayField = value;
                    this.RaisePropertyChanged("VacationMinLengthPerDay");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<float> VacationOverMaxFactor {
            get {
                return this.VacationOverMaxFactorField;
            }
            set {
                if ((this.VacationOverMaxFactorField.Equals(value) != true)) {
                    this.VacationOverMaxFactorField = value;
                    this.RaisePropertyChanged("VacationOverMaxFactor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.Workgroup Workgroup {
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
    [System.Runtime.Serialization.DataContractAttribute(Name="VacationRegistration", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class VacationRegistration : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime BeginDateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BusinessPartnerIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmployeeFullNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime EndDateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long PaperNoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime RequestDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.Vacation VacationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long VacationIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime BeginDateTime {
            get {
                return this.BeginDateTimeField;
            }
            set {
                if ((this.BeginDateTimeField.Equals(value) != true)) {
                    this.BeginDateTimeField = value;
                    this.RaisePropertyChanged("BeginDateTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long BusinessPartnerId {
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
        public string EmployeeFullName {
            get {
                return this.EmployeeFullNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EmployeeFullNameField, value) != true)) {
                    this.EmployeeFullNameField = value;
                    this.RaisePropertyChanged("EmployeeFullName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndDateTime {
            get {
                return this.EndDateTimeField;
            }
            set {
                if ((this.EndDateTimeField.Equals(value) != true)) {
                    this.EndDateTimeField = value;
                    this.RaisePropertyChanged("EndDateTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long PaperNo {
            get {
                return this.PaperNoField;
            }
            set {
                if ((this.PaperNoField.Equals(value) != true)) {
                    this.PaperNoField = value;
                    this.RaisePropertyChanged("PaperNo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime RequestDate {
            get {
                return this.RequestDateField;
            }
            set {
                if ((this.RequestDateField.Equals(value) != true)) {
                    this.RequestDateField = value;
                    this.RaisePropertyChanged("RequestDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.Vacation Vacation {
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
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="NightWorkInterval", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class NightWorkInterval : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime BeginTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BeginTimeTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime EndTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EndTimeTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.Workgroup WorkgroupField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> WorkgroupIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime BeginTime {
            get {
                return this.BeginTimeField;
            }
            set {
                if ((this.BeginTimeField.Equals(value) != true)) {
                    this.BeginTimeField = value;
                    this.RaisePropertyChanged("BeginTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BeginTimeText {
            get {
                return this.BeginTimeTextField;
            }
            set {
                if ((object.ReferenceEquals(this.BeginTimeTextField, value) != true)) {
                    this.BeginTimeTextField = value;
                    this.RaisePropertyChanged("BeginTimeText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndTime {
            get {
                return this.EndTimeField;
            }
            set {
                if ((this.EndTimeField.Equals(value) != true)) {
                    this.EndTimeField = value;
                    this.RaisePropertyChanged("EndTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EndTimeText {
            get {
                return this.EndTimeTextField;
            }
            set {
                if ((object.ReferenceEquals(this.EndTimeTextField, value) != true)) {
                    this.EndTimeTextField = value;
                    this.RaisePropertyChanged("EndTimeText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.Workgroup Workgroup {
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
    [System.Runtime.Serialization.DataContractAttribute(Name="SpecialCalendar", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class SpecialCalendar : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.CalendarType CalendarTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.SpecialCalendarDay[] SpecialCalendarDaysField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.CalendarType CalendarType {
            get {
                return this.CalendarTypeField;
            }
            set {
                if ((this.CalendarTypeField.Equals(value) != true)) {
                    this.CalendarTypeField = value;
                    this.RaisePropertyChanged("CalendarType");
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
        public JalneTra.PrivalinTimeAttendanceServiceReference.SpecialCalendarDay[] SpecialCalendarDays {
            get {
                return this.SpecialCalendarDaysField;
            }
            set {
                if ((object.ReferenceEquals(this.SpecialCalendarDaysField, value) != true)) {
                    this.SpecialCalendarDaysField = value;
                    this.RaisePropertyChanged("SpecialCalendarDays");
                }
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SpecialCalendarDay", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class SpecialCalendarDay : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DayField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsHolidayField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.SpecialCalendar SpecialCalendarField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> SpecialCalendarIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Day {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsHoliday {
            get {
                return this.IsHolidayField;
            }
            set {
                if ((this.IsHolidayField.Equals(value) != true)) {
                    this.IsHolidayField = value;
                    this.RaisePropertyChanged("IsHoliday");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.SpecialCalendar SpecialCalendar {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WorkDaySupershift", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public partial class WorkDaySupershift : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime EndDateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EndDateTimeInTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> NextSuperShiftBeginDateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OriginalWorkDayOffsetField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> PreviousSuperShiftEndDateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime StartDateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StartDateTimeInTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.SuperShift SuperShiftField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long SuperShiftIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.WorkDayShift[] WorkDayShiftsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndDateTime {
            get {
                return this.EndDateTimeField;
            }
            set {
                if ((this.EndDateTimeField.Equals(value) != true)) {
                    this.EndDateTimeField = value;
                    this.RaisePropertyChanged("EndDateTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EndDateTimeInText {
            get {
                return this.EndDateTimeInTextField;
            }
            set {
                if ((object.ReferenceEquals(this.EndDateTimeInTextField, value) != true)) {
                    this.EndDateTimeInTextField = value;
                    this.RaisePropertyChanged("EndDateTimeInText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> NextSuperShiftBeginDateTime {
            get {
                return this.NextSuperShiftBeginDateTimeField;
            }
            set {
                if ((this.NextSuperShiftBeginDateTimeField.Equals(value) != true)) {
                    this.NextSuperShiftBeginDateTimeField = value;
                    this.RaisePropertyChanged("NextSuperShiftBeginDateTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int OriginalWorkDayOffset {
            get {
                return this.OriginalWorkDayOffsetField;
            }
            set {
                if ((this.OriginalWorkDayOffsetField.Equals(value) != true)) {
                    this.OriginalWorkDayOffsetField = value;
                    this.RaisePropertyChanged("OriginalWorkDayOffset");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> PreviousSuperShiftEndDateTime {
            get {
                return this.PreviousSuperShiftEndDateTimeField;
            }
            set {
                if ((this.PreviousSuperShiftEndDateTimeField.Equals(value) != true)) {
                    this.PreviousSuperShiftEndDateTimeField = value;
                    this.RaisePropertyChanged("PreviousSuperShiftEndDateTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartDateTime {
            get {
                return this.StartDateTimeField;
            }
            set {
                if ((this.StartDateTimeField.Equals(value) != true)) {
                    this.StartDateTimeField = value;
                    this.RaisePropertyChanged("StartDateTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StartDateTimeInText {
            get {
                return this.StartDateTimeInTextField;
            }
            set {
                if ((object.ReferenceEquals(this.StartDateTimeInTextField, value) != true)) {
                    this.StartDateTimeInTextField = value;
                    this.RaisePropertyChanged("StartDateTimeInText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.SuperShift SuperShift {
            get {
                return this.SuperShiftField;
            }
            set {
                if ((object.ReferenceEquals(this.SuperShiftField, value) != true)) {
                    this.SuperShiftField = value;
                    this.RaisePropertyChanged("SuperShift");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long SuperShiftId {
            get {
                return this.SuperShiftIdField;
            }
            set {
                if ((this.SuperShiftIdField.Equals(value) != true)) {
                    this.SuperShiftIdField = value;
                    this.RaisePropertyChanged("SuperShiftId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.WorkDayShift[] WorkDayShifts {
            get {
                return this.WorkDayShiftsField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkDayShiftsField, value) != true)) {
                    this.WorkDayShiftsField = value;
                    this.RaisePropertyChanged("WorkDayShifts");
                }
            }
        }
    }
}
