namespace JalneTra.PrivalinTimeAttendanceServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="IOGroupPeriodRule", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    public class IOGroupPeriodRule : Entity {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool NeedRoundingField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Period PeriodField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> PeriodIdField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> RoundLimitationField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> RoundValueField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Workgroup WorkgroupField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> WorkgroupIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool NeedRounding {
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ShiftCalculation", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    public class ShiftCalculation : Entity {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int AbAmtLegalNalwExitField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int AbCntLegalNalwExitField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BusinessPartnerIdField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EwAmtAlwExtraWorkField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EwAmtNalwExtraWorkField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int FFuncMinField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LengthForComputingAbsenceField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PPresenceMinField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PresenceInWorkIntervalsField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtAbsField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtAlwDelayField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtAlwHurryField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtAlwWorkDeficitField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtDelayField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtHurryField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtNalwExitField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtWorkDeficitField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntAbsField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntAlwDelayField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntAlwHurryField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntDelayField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntHurryField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntNalwExitField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long WorkDayIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int AbAmtLegalNalwExit {
            get {
                return this.AbAmtLegalNalwExitField;
            }
            set {
                if ((this.AbAmtLegalNalwExitField.Equals(value) != true)) {
                    this.AbAmtLegalNalwExitField = value;
                    this.RaisePropertyChanged("AbAmtLegalNalwExit");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int AbCntLegalNalwExit {
            get {
                return this.AbCntLegalNalwExitField;
            }
            set {
                if ((this.AbCntLegalNalwExitField.Equals(value) != true)) {
                    this.AbCntLegalNalwExitField = value;
                    this.RaisePropertyChanged("AbCntLegalNalwExit");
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
        public int EwAmtAlwExtraWork {
            get {
                return this.EwAmtAlwExtraWorkField;
            }
            set {
                if ((this.EwAmtAlwExtraWorkField.Equals(value) != true)) {
                    this.EwAmtAlwExtraWorkField = value;
                    this.RaisePropertyChanged("EwAmtAlwExtraWork");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int EwAmtNalwExtraWork {
            get {
                return this.EwAmtNalwExtraWorkField;
            }
            set {
                if ((this.EwAmtNalwExtraWorkField.Equals(value) != true)) {
                    this.EwAmtNalwExtraWorkField = value;
                    this.RaisePropertyChanged("EwAmtNalwExtraWork");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int FFuncMin {
            get {
                return this.FFuncMinField;
            }
            set {
                if ((this.FFuncMinField.Equals(value) != true)) {
                    this.FFuncMinField = value;
                    this.RaisePropertyChanged("FFuncMin");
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
        public int PPresenceMin {
            get {
                return this.PPresenceMinField;
            }
            set {
                if ((this.PPresenceMinField.Equals(value) != true)) {
                    this.PPresenceMinField = value;
                    this.RaisePropertyChanged("PPresenceMin");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PresenceInWorkIntervals {
            get {
                return this.PresenceInWorkIntervalsField;
            }
            set {
                if ((this.PresenceInWorkIntervalsField.Equals(value) != true)) {
                    this.PresenceInWorkIntervalsField = value;
                    this.RaisePropertyChanged("PresenceInWorkIntervals");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdAmtAbs {
            get {
                return this.WdAmtAbsField;
            }
            set {
                if ((this.WdAmtAbsField.Equals(value) != true)) {
                    this.WdAmtAbsField = value;
                    this.RaisePropertyChanged("WdAmtAbs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdAmtAlwDelay {
            get {
                return this.WdAmtAlwDelayField;
            }
            set {
                if ((this.WdAmtAlwDelayField.Equals(value) != true)) {
                    this.WdAmtAlwDelayField = value;
                    this.RaisePropertyChanged("WdAmtAlwDelay");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdAmtAlwHurry {
            get {
                return this.WdAmtAlwHurryField;
            }
            set {
                if ((this.WdAmtAlwHurryField.Equals(value) != true)) {
                    this.WdAmtAlwHurryField = value;
                    this.RaisePropertyChanged("WdAmtAlwHurry");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdAmtAlwWorkDeficit {
            get {
                return this.WdAmtAlwWorkDeficitField;
            }
            set {
                if ((this.WdAmtAlwWorkDeficitField.Equals(value) != true)) {
                    this.WdAmtAlwWorkDeficitField = value;
                    this.RaisePropertyChanged("WdAmtAlwWorkDeficit");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdAmtDelay {
            get {
                return this.WdAmtDelayField;
            }
            set {
                if ((this.WdAmtDelayField.Equals(value) != true)) {
                    this.WdAmtDelayField = value;
                    this.RaisePropertyChanged("WdAmtDelay");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdAmtHurry {
            get {
                return this.WdAmtHurryField;
            }
            set {
                if ((this.WdAmtHurryField.Equals(value) != true)) {
                    this.WdAmtHurryField = value;
                    this.RaisePropertyChanged("WdAmtHurry");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdAmtNalwExit {
            get {
                return this.WdAmtNalwExitField;
            }
            set {
                if ((this.WdAmtNalwExitField.Equals(value) != true)) {
                    this.WdAmtNalwExitField = value;
                    this.RaisePropertyChanged("WdAmtNalwExit");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdAmtWorkDeficit {
            get {
                return this.WdAmtWorkDeficitField;
            }
            set {
                if ((this.WdAmtWorkDeficitField.Equals(value) != true)) {
                    this.WdAmtWorkDeficitField = value;
                    this.RaisePropertyChanged("WdAmtWorkDeficit");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdCntAbs {
            get {
                return this.WdCntAbsField;
            }
            set {
                if ((this.WdCntAbsField.Equals(value) != true)) {
                    this.WdCntAbsField = value;
                    this.RaisePropertyChanged("WdCntAbs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdCntAlwDelay {
            get {
                return this.WdCntAlwDelayField;
            }
            set {
                if ((this.WdCntAlwDelayField.Equals(value) != true)) {
                    this.WdCntAlwDelayField = value;
                    this.RaisePropertyChanged("WdCntAlwDelay");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdCntAlwHurry {
            get {
                return this.WdCntAlwHurryField;
            }
            set {
                if ((this.WdCntAlwHurryField.Equals(value) != true)) {
                    this.WdCntAlwHurryField = value;
                    this.RaisePropertyChanged("WdCntAlwHurry");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdCntDelay {
            get {
                return this.WdCntDelayField;
            }
            set {
                if ((this.WdCntDelayField.Equals(value) != true)) {
                    this.WdCntDelayField = value;
                    this.RaisePropertyChanged("WdCntDelay");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdCntHurry {
            get {
                return this.WdCntHurryField;
            }
            set {
                if ((this.WdCntHurryField.Equals(value) != true)) {
                    this.WdCntHurryField = value;
                    this.RaisePropertyChanged("WdCntHurry");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdCntNalwExit {
            get {
                return this.WdCntNalwExitField;
            }
            set {
                if ((this.WdCntNalwExitField.Equals(value) != true)) {
                    this.WdCntNalwExitField = value;
                    this.RaisePropertyChanged("WdCntNalwExit");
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DayCalculation", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    public class DayCalculation : Entity {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int AbAmtLegalNalwExitField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int AbCntLegalNalwExitField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BusinessPartnerIdField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EwAmtAlwExtraWorkField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EwAmtNalwExtraWorkField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int FFuncMinField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LengthForComputingAbsenceField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PPresenceMinField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PresenceInWorkIntervalsField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SumShiftsDurationForAbsenceField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtAbsField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtAlwDelayField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtAlwHurryField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtAlwWorkDeficitField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtDelayField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtHurryField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtNalwExitField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtWorkDeficitField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntAbsField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntAlwDelayField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntAlwHurryField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntDelayField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntHurryField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntNalwExitField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long WorkDayIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int AbAmtLegalNalwExit {
            get {
                return this.AbAmtLegalNalwExitField;
            }
            set {
                if ((this.AbAmtLegalNalwExitField.Equals(value) != true)) {
                    this.AbAmtLegalNalwExitField = value;
                    this.RaisePropertyChanged("AbAmtLegalNalwExit");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int AbCntLegalNalwExit {
            get {
                return this.AbCntLegalNalwExitField;
            }
            set {
                if ((this.AbCntLegalNalwExitField.Equals(value) != true)) {
                    this.AbCntLegalNalwExitField = value;
                    this.RaisePropertyChanged("AbCntLegalNalwExit");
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
        public int EwAmtAlwExtraWork {
            get {
                return this.EwAmtAlwExtraWorkField;
            }
            set {
                if ((this.EwAmtAlwExtraWorkField.Equals(value) != true)) {
                    this.EwAmtAlwExtraWorkField = value;
                    this.RaisePropertyChanged("EwAmtAlwExtraWork");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int EwAmtNalwExtraWork {
            get {
                return this.EwAmtNalwExtraWorkField;
            }
            set {
                if ((this.EwAmtNalwExtraWorkField.Equals(value) != true)) {
                    this.EwAmtNalwExtraWorkField = value;
                    this.RaisePropertyChanged("EwAmtNalwExtraWork");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int FFuncMin {
            get {
                return this.FFuncMinField;
            }
            set {
                if ((this.FFuncMinField.Equals(value) != true)) {
                    this.FFuncMinField = value;
                    this.RaisePropertyChanged("FFuncMin");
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
        public int PPresenceMin {
            get {
                return this.PPresenceMinField;
            }
            set {
                if ((this.PPresenceMinField.Equals(value) != true)) {
                    this.PPresenceMinField = value;
                    this.RaisePropertyChanged("PPresenceMin");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PresenceInWorkIntervals {
            get {
                return this.PresenceInWorkIntervalsField;
            }
            set {
                if ((this.PresenceInWorkIntervalsField.Equals(value) != true)) {
                    this.PresenceInWorkIntervalsField = value;
                    this.RaisePropertyChanged("PresenceInWorkIntervals");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SumShiftsDurationForAbsence {
            get {
                return this.SumShiftsDurationForAbsenceField;
            }
            set {
                if ((this.SumShiftsDurationForAbsenceField.Equals(value) != true)) {
                    this.SumShiftsDurationForAbsenceField = value;
                    this.RaisePropertyChanged("SumShiftsDurationForAbsence");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdAmtAbs {
            get {
                return this.WdAmtAbsField;
            }
            set {
                if ((this.WdAmtAbsField.Equals(value) != true)) {
                    this.WdAmtAbsField = value;
                    this.RaisePropertyChanged("WdAmtAbs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdAmtAlwDelay {
            get {
                return this.WdAmtAlwDelayField;
            }
            set {
                if ((this.WdAmtAlwDelayField.Equals(value) != true)) {
                    this.WdAmtAlwDelayField = value;
                    this.RaisePropertyChanged("WdAmtAlwDelay");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdAmtAlwHurry {
            get {
                return this.WdAmtAlwHurryField;
            }
            set {
                if ((this.WdAmtAlwHurryField.Equals(value) != true)) {
                    this.WdAmtAlwHurryField = value;
                    this.RaisePropertyChanged("WdAmtAlwHurry");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdAmtAlwWorkDeficit {
            get {
                return this.WdAmtAlwWorkDeficitField;
            }
            set {
                if ((this.WdAmtAlwWorkDeficitField.Equals(value) != true)) {
                    this.WdAmtAlwWorkDeficitField = value;
                    this.RaisePropertyChanged("WdAmtAlwWorkDeficit");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdAmtDelay {
            get {
                return this.WdAmtDelayField;
            }
            set {
                if ((this.WdAmtDelayField.Equals(value) != true)) {
                    this.WdAmtDelayField = value;
                    this.RaisePropertyChanged("WdAmtDelay");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdAmtHurry {
            get {
                return this.WdAmtHurryField;
            }
            set {
                if ((this.WdAmtHurryField.Equals(value) != true)) {
                    this.WdAmtHurryField = value;
                    this.RaisePropertyChanged("WdAmtHurry");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdAmtNalwExit {
            get {
                return this.WdAmtNalwExitField;
            }
            set {
                if ((this.WdAmtNalwExitField.Equals(value) != true)) {
                    this.WdAmtNalwExitField = value;
                    this.RaisePropertyChanged("WdAmtNalwExit");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdAmtWorkDeficit {
            get {
                return this.WdAmtWorkDeficitField;
            }
            set {
                if ((this.WdAmtWorkDeficitField.Equals(value) != true)) {
                    this.WdAmtWorkDeficitField = value;
                    this.RaisePropertyChanged("WdAmtWorkDeficit");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdCntAbs {
            get {
                return this.WdCntAbsField;
            }
            set {
                if ((this.WdCntAbsField.Equals(value) != true)) {
                    this.WdCntAbsField = value;
                    this.RaisePropertyChanged("WdCntAbs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdCntAlwDelay {
            get {
                return this.WdCntAlwDelayField;
            }
            set {
                if ((this.WdCntAlwDelayField.Equals(value) != true)) {
                    this.WdCntAlwDelayField = value;
                    this.RaisePropertyChanged("WdCntAlwDelay");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdCntAlwHurry {
            get {
                return this.WdCntAlwHurryField;
            }
            set {
                if ((this.WdCntAlwHurryField.Equals(value) != true)) {
                    this.WdCntAlwHurryField = value;
                    this.RaisePropertyChanged("WdCntAlwHurry");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdCntDelay {
            get {
                return this.WdCntDelayField;
            }
            set {
                if ((this.WdCntDelayField.Equals(value) != true)) {
                    this.WdCntDelayField = value;
                    this.RaisePropertyChanged("WdCntDelay");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdCntHurry {
            get {
                return this.WdCntHurryField;
            }
            set {
                if ((this.WdCntHurryField.Equals(value) != true)) {
                    this.WdCntHurryField = value;
                    this.RaisePropertyChanged("WdCntHurry");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WdCntNalwExit {
            get {
                return this.WdCntNalwExitField;
            }
            set {
                if ((this.WdCntNalwExitField.Equals(value) != true)) {
                    this.WdCntNalwExitField = value;
                    this.RaisePropertyChanged("WdCntNalwExit");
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
    }
}
