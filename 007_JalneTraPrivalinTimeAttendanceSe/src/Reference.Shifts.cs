namespace JalneTra.PrivalinTimeAttendanceServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EmployeeWorkDaySupershift", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    public class EmployeeWorkDaySupershift : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long EmployeeIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private EmployeeWorkDayShift[] EmployeeWorkDayShiftsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OffsetField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private AllocationSuppershiftState StateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private SuperShift SuperShiftField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long SuperShiftIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long EmployeeId {
            get {
                return this.EmployeeIdField;
            }
            set {
                if ((this.EmployeeIdField.Equals(value) != true)) {
                    this.EmployeeIdField = value;
                    this.RaisePropertyChanged("EmployeeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EmployeeWorkDayShift[] EmployeeWorkDayShifts {
            get {
                return this.EmployeeWorkDayShiftsField;
            }
            set {
                if ((object.ReferenceEquals(this.EmployeeWorkDayShiftsField, value) != true)) {
                    this.EmployeeWorkDayShiftsField = value;
                    this.RaisePropertyChanged("EmployeeWorkDayShifts");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Offset {
            get {
                return this.OffsetField;
            }
            set {
                if ((this.OffsetField.Equals(value) != true)) {
                    this.OffsetField = value;
                    this.RaisePropertyChanged("Offset");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AllocationSuppershiftState State {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SuperShift SuperShift {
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EmployeeWorkDayShift", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    public class EmployeeWorkDayShift : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private EmployeeWorkDaySupershift EmployeeWorkDaySupershiftField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long EmployeeWorkDaySupershiftIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OffsetField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkDayShift WorkDayShiftField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long WorkDayShiftIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EmployeeWorkDaySupershift EmployeeWorkDaySupershift {
            get {
                return this.EmployeeWorkDaySupershiftField;
            }
            set {
                if ((object.ReferenceEquals(this.EmployeeWorkDaySupershiftField, value) != true)) {
                    this.EmployeeWorkDaySupershiftField = value;
                    this.RaisePropertyChanged("EmployeeWorkDaySupershift");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long EmployeeWorkDaySupershiftId {
            get {
                return this.EmployeeWorkDaySupershiftIdField;
            }
            set {
                if ((this.EmployeeWorkDaySupershiftIdField.Equals(value) != true)) {
                    this.EmployeeWorkDaySupershiftIdField = value;
                    this.RaisePropertyChanged("EmployeeWorkDaySupershiftId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Offset {
            get {
                return this.OffsetField;
            }
            set {
                if ((this.OffsetField.Equals(value) != true)) {
                    this.OffsetField = value;
                    this.RaisePropertyChanged("Offset");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WorkDayShift WorkDayShift {
            get {
                return this.WorkDayShiftField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkDayShiftField, value) != true)) {
                    this.WorkDayShiftField = value;
                    this.RaisePropertyChanged("WorkDayShift");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long WorkDayShiftId {
            get {
                return this.WorkDayShiftIdField;
            }
            set {
                if ((this.WorkDayShiftIdField.Equals(value) != true)) {
                    this.WorkDayShiftIdField = value;
                    this.RaisePropertyChanged("WorkDayShiftId");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="WorkDayShift", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    public class WorkDayShift : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private DayShiftType DayShiftTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> DayShiftTypeIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private EmployeeWorkDayShift[] EmployeeWorkDayShiftsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime EndDateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EndDateTimeInTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsComputingNightWorkField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Shift ShiftField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ShiftData ShiftDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long ShiftDataIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long ShiftIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime StartDateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StartDateTimeInTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkDayInterval[] WorkDayIntervalsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkDaySupershift WorkDaySupershiftField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long WorkDaySupershiftIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WorkdayOffsetField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkgroupWorkDayShift[] WorkgroupWorkDayShiftsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DayShiftType DayShiftType {
            get {
                return this.DayShiftTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.DayShiftTypeField, value) != true)) {
                    this.DayShiftTypeField = value;
                    this.RaisePropertyChanged("DayShiftType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> DayShiftTypeId {
            get {
                return this.DayShiftTypeIdField;
            }
            set {
                if ((this.DayShiftTypeIdField.Equals(value) != true)) {
                    this.DayShiftTypeIdField = value;
                    this.RaisePropertyChanged("DayShiftTypeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EmployeeWorkDayShift[] EmployeeWorkDayShifts {
            get {
                return this.EmployeeWorkDayShiftsField;
            }
            set {
                if ((object.ReferenceEquals(this.EmployeeWorkDayShiftsField, value) != true)) {
                    this.EmployeeWorkDayShiftsField = value;
                    this.RaisePropertyChanged("EmployeeWorkDayShifts");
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
        public bool IsComputingNightWork {
            get {
                return this.IsComputingNightWorkField;
            }
            set {
                if ((this.IsComputingNightWorkField.Equals(value) != true)) {
                    this.IsComputingNightWorkField = value;
                    this.RaisePropertyChanged("IsComputingNightWork");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Shift Shift {
            get {
                return this.ShiftField;
            }
            set {
                if ((object.ReferenceEquals(this.ShiftField, value) != true)) {
                    this.ShiftField = value;
                    this.RaisePropertyChanged("Shift");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ShiftData ShiftData {
            get {
                return this.ShiftDataField;
            }
            set {
                if ((object.ReferenceEquals(this.ShiftDataField, value) != true)) {
                    this.ShiftDataField = value;
                    this.RaisePropertyChanged("ShiftData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long ShiftDataId {
            get {
                return this.ShiftDataIdField;
            }
            set {
                if ((this.ShiftDataIdField.Equals(value) != true)) {
                    this.ShiftDataIdField = value;
                    this.RaisePropertyChanged("ShiftDataId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long ShiftId {
            get {
                return this.ShiftIdField;
            }
            set {
                if ((this.ShiftIdField.Equals(value) != true)) {
                    this.ShiftIdField = value;
                    this.RaisePropertyChanged("ShiftId");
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WorkDaySupershift WorkDaySupershift {
            get {
                return this.WorkDaySupershiftField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkDaySupershiftField, value) != true)) {
                    this.WorkDaySupershiftField = value;
                    this.RaisePropertyChanged("WorkDaySupershift");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long WorkDaySupershiftId {
            get {
                return this.WorkDaySupershiftIdField;
            }
            set {
                if ((this.WorkDaySupershiftIdField.Equals(value) != true)) {
                    this.WorkDaySupershiftIdField = value;
                    this.RaisePropertyChanged("WorkDaySupershiftId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WorkdayOffset {
            get {
                return this.WorkdayOffsetField;
            }
            set {
                if ((this.WorkdayOffsetField.Equals(value) != true)) {
                    this.WorkdayOffsetField = value;
                    this.RaisePropertyChanged("WorkdayOffset");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WorkgroupWorkDayShift[] WorkgroupWorkDayShifts {
            get {
                return this.WorkgroupWorkDayShiftsField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkgroupWorkDayShiftsField, value) != true)) {
                    this.WorkgroupWorkDayShiftsField = value;
                    this.RaisePropertyChanged("WorkgroupWorkDayShifts");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DayShiftType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    public class DayShiftType : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="WorkDayInterval", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    public class WorkDayInterval : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime EndDateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EndDateTimeInTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Interval IntervalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private NonWorkInterval IntervalDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long IntervalDataIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long IntervalIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OffsetField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime StartDateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StartDateTimeInTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkDay WorkDayField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long WorkDayIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkDayShift WorkDayShiftField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long WorkDayShiftIdField;
        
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
        public int Offset {
            get {
                return this.OffsetField;
            }
            set {
                if ((this.OffsetField.Equals(value) != true)) {
                    this.OffsetField = value;
                    this.RaisePropertyChanged("Offset");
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
        public WorkDay WorkDay {
            get {
                return this.WorkDayField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkDayField, value) != true)) {
                    this.WorkDayField = value;
                    this.RaisePropertyChanged("WorkDay");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long WorkDayId {
            get {
                return this.WorkDayIdField;
            }
            set {
                if ((this.WorkDayIdField.Equals(value) != true)) {
                    this.WorkDayIdField = value;
                    this.RaisePropertyChanged("WorkDayId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WorkDayShift WorkDayShift {
            get {
                return this.WorkDayShiftField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkDayShiftField, value) != true)) {
                    this.WorkDayShiftField = value;
                    this.RaisePropertyChanged("WorkDayShift");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long WorkDayShiftId {
            get {
                return this.WorkDayShiftIdField;
            }
            set {
                if ((this.WorkDayShiftIdField.Equals(value) != true)) {
                    this.WorkDayShiftIdField = value;
                    this.RaisePropertyChanged("WorkDayShiftId");
                }
            }
        }
    }
}
