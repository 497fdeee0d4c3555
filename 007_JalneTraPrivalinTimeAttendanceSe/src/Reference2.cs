namespace JalneTra.PrivalinTimeAttendanceServiceReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SpecialInterval", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public class SpecialInterval : JalneTra.PrivalinTimeAttendanceServiceReference.NonWorkInterval {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double ComputingFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MinPresenceValueToCumputeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.SpecialIntervalType SpecialIntervalTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> SpecialIntervalTypeIdField;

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
        public JalneTra.PrivalinTimeAttendanceServiceReference.SpecialIntervalType SpecialIntervalType {
            get {
                return this.SpecialIntervalTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.SpecialIntervalTypeField, value) != true)) {
                    this.SpecialIntervalTypeField = value;
                    this.RaisePropertyChanged("SpecialIntervalType");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> SpecialIntervalTypeId {
            get {
                return this.SpecialIntervalTypeIdField;
            }
            set {
                if ((this.SpecialIntervalTypeIdField.Equals(value) != true)) {
                    this.SpecialIntervalTypeIdField = value;
                    this.RaisePropertyChanged("SpecialIntervalTypeId");
                }
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SpecialIntervalType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public class SpecialIntervalType : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.SpecialIntervalCategory SpecialIntervalCategoryField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long SpecialIntervalCategoryIdField;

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
        public JalneTra.PrivalinTimeAttendanceServiceReference.SpecialIntervalCategory SpecialIntervalCategory {
            get {
                return this.SpecialIntervalCategoryField;
            }
            set {
                if ((object.ReferenceEquals(this.SpecialIntervalCategoryField, value) != true)) {
                    this.SpecialIntervalCategoryField = value;
                    this.RaisePropertyChanged("SpecialIntervalCategory");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public long SpecialIntervalCategoryId {
            get {
                return this.SpecialIntervalCategoryIdField;
            }
            set {
                if ((this.SpecialIntervalCategoryIdField.Equals(value) != true)) {
                    this.SpecialIntervalCategoryIdField = value;
                    this.RaisePropertyChanged("SpecialIntervalCategoryId");
                }
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SpecialIntervalCategory", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public class SpecialIntervalCategory : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.SpecialIntervalType[] SpecialIntervalTypesField;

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
        public JalneTra.PrivalinTimeAttendanceServiceReference.SpecialIntervalType[] SpecialIntervalTypes {
            get {
                return this.SpecialIntervalTypesField;
            }
            set {
                if ((object.ReferenceEquals(this.SpecialIntervalTypesField, value) != true)) {
                    this.SpecialIntervalTypesField = value;
                    this.RaisePropertyChanged("SpecialIntervalTypes");
                }
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ShiftInterval", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public class ShiftInterval : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int DurationInShiftField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.Interval IntervalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long IntervalIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OffsetField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.Shift ShiftField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long ShiftIdField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DurationInShift {
            get {
                return this.DurationInShiftField;
            }
            set {
                if ((this.DurationInShiftField.Equals(value) != true)) {
                    this.DurationInShiftField = value;
                    this.RaisePropertyChanged("DurationInShift");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.Interval Interval {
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
        public JalneTra.PrivalinTimeAttendanceServiceReference.Shift Shift {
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
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Shift", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public class Shift : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.ShiftData ShiftDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long ShiftDataIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.ShiftInterval[] ShiftIntervalsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.SupershiftShift[] SupershiftShiftsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.WorkDayShift[] WorkDayShiftsField;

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
        public JalneTra.PrivalinTimeAttendanceServiceReference.ShiftData ShiftData {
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
        public JalneTra.PrivalinTimeAttendanceServiceReference.ShiftInterval[] ShiftIntervals {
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
        public JalneTra.PrivalinTimeAttendanceServiceReference.SupershiftShift[] SupershiftShifts {
            get {
                return this.SupershiftShiftsField;
            }
            set {
                if ((object.ReferenceEquals(this.SupershiftShiftsField, value) != true)) {
                    this.SupershiftShiftsField = value;
                    this.RaisePropertyChanged("SupershiftShifts");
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ShiftData", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public class ShiftData : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ComputedAsNightWorkField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double ComputingNoFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double DelayFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double HurryFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedQuantityLegalNotPermitedExitComputingOnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedQuantityPermitedDelayComputeOnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedQuantityPermitedHurryComputeOnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedValueLegalNotPermitedExitComputingOnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedValuePermitedDelayComputeOnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelectedValuePermitedHurryComputeOnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.ComputeQtyValueOn LegalNotPermitedExitComputOnModeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LegalNotPermitedExitQuantityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LegalNotPermitedExitValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LengthForComputingAbsenceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LengthForComputingMissionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LengthForComputingVacationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LengthForComputingWorkField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MinPresenceToAvoidAbsenceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MinTimeToCommputeAsWorkField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double NotPermitedExitFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OverlapTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.ComputeQtyValueOn PermitedDelayComputeOnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PermitedDelayQuantityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PermitedDelayValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.ComputeQtyValueOn PermitedHurryComputeOnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PermitedHurryQuantityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PermitedHurryValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double WorkDeficitFactorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double WorkFactorField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ComputedAsNightWork {
            get {
                return this.ComputedAsNightWorkField;
            }
            set {
                if ((this.ComputedAsNightWorkField.Equals(value) != true)) {
                    this.ComputedAsNightWorkField = value;
                    this.RaisePropertyChanged("ComputedAsNightWork");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public double ComputingNoFactor {
            get {
                return this.ComputingNoFactorField;
            }
            set {
                if ((this.ComputingNoFactorField.Equals(value) != true)) {
                    this.ComputingNoFactorField = value;
                    this.RaisePropertyChanged("ComputingNoFactor");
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

        [System.Runtime.Serialization.DataMemberAttribute()]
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

        [System.Runtime.Serialization.DataMemberAttribute()]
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

        [System.Runtime.Serialization.DataMemberAttribute()]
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

        [System.Runtime.Serialization.DataMemberAttribute()]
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

        [System.Runtime.Serialization.DataMemberAttribute()]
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

        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.ComputeQtyValueOn LegalNotPermitedExitComputOnMode {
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
        public int LengthForComputingAbsence {
            get {
                return this.LengthForComputingAbsenceField;
            }
            set {
                if ((this.LengthForComputingAbsenceField.Equals(value) != true)) {
                    this.LengthForComputingAbsenceField = value;
                    this.RaisePropertyChanged("LengthForComputingAbsence");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LengthForComputingMission {
            get {
                return this.LengthForComputingMissionField;
            }
            set {
                if ((this.LengthForComputingMissionField.Equals(value) != true)) {
                    this.LengthForComputingMissionField = value;
                    this.RaisePropertyChanged("LengthForComputingMission");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LengthForComputingVacation {
            get {
                return this.LengthForComputingVacationField;
            }
            set {
                if ((this.LengthForComputingVacationField.Equals(value) != true)) {
                    this.LengthForComputingVacationField = value;
                    this.RaisePropertyChanged("LengthForComputingVacation");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LengthForComputingWork {
            get {
                return this.LengthForComputingWorkField;
            }
            set {
                if ((this.LengthForComputingWorkField.Equals(value) != true)) {
                    this.LengthForComputingWorkField = value;
                    this.RaisePropertyChanged("LengthForComputingWork");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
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

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MinTimeToCommputeAsWork {
            get {
                return this.MinTimeToCommputeAsWorkField;
            }
            set {
                if ((this.MinTimeToCommputeAsWorkField.Equals(value) != true)) {
                    this.MinTimeToCommputeAsWorkField = value;
                    this.RaisePropertyChanged("MinTimeToCommputeAsWork");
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
        public int OverlapTime {
            get {
                return this.OverlapTimeField;
            }
            set {
                if ((this.OverlapTimeField.Equals(value) != true)) {
                    this.OverlapTimeField = value;
                    this.RaisePropertyChanged("OverlapTime");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.ComputeQtyValueOn PermitedDelayComputeOn {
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

        [System.Runtime.Serialization.DataMemberAttribute()]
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
        public JalneTra.PrivalinTimeAttendanceServiceReference.ComputeQtyValueOn PermitedHurryComputeOn {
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

        [System.Runtime.Serialization.DataMemberAttribute()]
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

        [System.Runtime.Serialization.DataMemberAttribute()]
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SupershiftShift", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public class SupershiftShift : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OffsetField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.Shift ShiftField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long ShiftIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.SuperShift SuperShiftField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long SupershiftIdField;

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
        public JalneTra.PrivalinTimeAttendanceServiceReference.Shift Shift {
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
        public long SupershiftId {
            get {
                return this.SupershiftIdField;
            }
            set {
                if ((this.SupershiftIdField.Equals(value) != true)) {
                    this.SupershiftIdField = value;
                    this.RaisePropertyChanged("SupershiftId");
                }
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SuperShift", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public class SuperShift : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.EmployeeWorkDaySupershift[] EmployeeWorkDaySupershiftsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.SupershiftShift[] SupershiftShiftsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.WorkDaySupershift[] WorkDaySupershiftsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.EmployeeWorkDaySupershift[] EmployeeWorkDaySupershifts {
            get {
                return this.EmployeeWorkDaySupershiftsField;
            }
            set {
                if ((object.ReferenceEquals(this.EmployeeWorkDaySupershiftsField, value) != true)) {
                    this.EmployeeWorkDaySupershiftsField = value;
                    this.RaisePropertyChanged("EmployeeWorkDaySupershifts");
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
        public JalneTra.PrivalinTimeAttendanceServiceReference.SupershiftShift[] SupershiftShifts {
            get {
                return this.SupershiftShiftsField;
            }
            set {
                if ((object.ReferenceEquals(this.SupershiftShiftsField, value) != true)) {
                    this.SupershiftShiftsField = value;
                    this.RaisePropertyChanged("SupershiftShifts");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.WorkDaySupershift[] WorkDaySupershifts {
            get {
                return this.WorkDaySupershiftsField;
            }
            set {
                if ((object.ReferenceEquals(this.WorkDaySupershiftsField, value) != true)) {
                    this.WorkDaySupershiftsField = value;
                    this.RaisePropertyChanged("WorkDaySupershifts");
                }
            }
        }
    }
}
