namespace JalneTra.PrivalinTimeAttendanceServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PeriodCalculation", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public class PeriodCalculation : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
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
        private int PPresenceMinField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long PeriodIdField;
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MainPersianCalendar", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public class MainPersianCalendar : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MainPersianCalendarDay[] PersianMainDaysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WeekStartDayField;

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
        public MainPersianCalendarDay[] PersianMainDays {
            get {
                return this.PersianMainDaysField;
            }
            set {
                if ((object.ReferenceEquals(this.PersianMainDaysField, value) != true)) {
                    this.PersianMainDaysField = value;
                    this.RaisePropertyChanged("PersianMainDays");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WeekStartDay {
            get {
                return this.WeekStartDayField;
            }
            set {
                if ((this.WeekStartDayField.Equals(value) != true)) {
                    this.WeekStartDayField = value;
                    this.RaisePropertyChanged("WeekStartDay");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MainPersianCalendarDay", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public class MainPersianCalendarDay : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DayField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsHolidayField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MainPersianCalendar MainPersianCalendarField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MainPersianCalendarIdField;
        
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
        public MainPersianCalendar MainPersianCalendar {
            get {
                return this.MainPersianCalendarField;
            }
            set {
                if ((object.ReferenceEquals(this.MainPersianCalendarField, value) != true)) {
                    this.MainPersianCalendarField = value;
                    this.RaisePropertyChanged("MainPersianCalendar");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MainPersianCalendarId {
            get {
                return this.MainPersianCalendarIdField;
            }
            set {
                if ((this.MainPersianCalendarIdField.Equals(value) != true)) {
                    this.MainPersianCalendarIdField = value;
                    this.RaisePropertyChanged("MainPersianCalendarId");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MainEnglishCalendar", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public class MainEnglishCalendar : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MainEnglishCalendarDay[] EnglishMainDaysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WeekStartDayField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public MainEnglishCalendarDay[] EnglishMainDays {
            get {
                return this.EnglishMainDaysField;
            }
            set {
                if ((object.ReferenceEquals(this.EnglishMainDaysField, value) != true)) {
                    this.EnglishMainDaysField = value;
                    this.RaisePropertyChanged("EnglishMainDays");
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
        public int WeekStartDay {
            get {
                return this.WeekStartDayField;
            }
            set {
                if ((this.WeekStartDayField.Equals(value) != true)) {
                    this.WeekStartDayField = value;
                    this.RaisePropertyChanged("WeekStartDay");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MainEnglishCalendarDay", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [System.SerializableAttribute()]
    public class MainEnglishCalendarDay : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DayField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsHolidayField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MainEnglishCalendar MainEnglishCalendarField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MainEnglishCalendarIdField;
        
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
        public MainEnglishCalendar MainEnglishCalendar {
            get {
                return this.MainEnglishCalendarField;
            }
            set {
                if ((object.ReferenceEquals(this.MainEnglishCalendarField, value) != true)) {
                    this.MainEnglishCalendarField = value;
                    this.RaisePropertyChanged("MainEnglishCalendar");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MainEnglishCalendarId {
            get {
                return this.MainEnglishCalendarIdField;
            }
            set {
                if ((this.MainEnglishCalendarIdField.Equals(value) != true)) {
                    this.MainEnglishCalendarIdField = value;
                    this.RaisePropertyChanged("MainEnglishCalendarId");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="KeyTypeKey", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.Basic", IsReference=true)]
    [System.SerializableAttribute()]
    public class KeyTypeKey : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.Key KeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long KeyIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.KeyType KeyTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long KeyTypeIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KeyTypeKeyInTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private KeyTypeKeySystemType[] KeyTypeKeySystemTypesField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.Key Key {
            get {
                return this.KeyField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyField, value) != true)) {
                    this.KeyField = value;
                    this.RaisePropertyChanged("Key");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long KeyId {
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
        public JalneTra.PrivalinTimeAttendanceServiceReference.KeyType KeyType {
            get {
                return this.KeyTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyTypeField, value) != true)) {
                    this.KeyTypeField = value;
                    this.RaisePropertyChanged("KeyType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long KeyTypeId {
            get {
                return this.KeyTypeIdField;
            }
            set {
                if ((this.KeyTypeIdField.Equals(value) != true)) {
                    this.KeyTypeIdField = value;
                    this.RaisePropertyChanged("KeyTypeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string KeyTypeKeyInText {
            get {
                return this.KeyTypeKeyInTextField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyTypeKeyInTextField, value) != true)) {
                    this.KeyTypeKeyInTextField = value;
                    this.RaisePropertyChanged("KeyTypeKeyInText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public KeyTypeKeySystemType[] KeyTypeKeySystemTypes {
            get {
                return this.KeyTypeKeySystemTypesField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyTypeKeySystemTypesField, value) != true)) {
                    this.KeyTypeKeySystemTypesField = value;
                    this.RaisePropertyChanged("KeyTypeKeySystemTypes");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Key", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.Basic", IsReference=true)]
    [System.SerializableAttribute()]
    public class Key : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KeyNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private KeyTypeKey[] KeyTypeKeysField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string KeyNumber {
            get {
                return this.KeyNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyNumberField, value) != true)) {
                    this.KeyNumberField = value;
                    this.RaisePropertyChanged("KeyNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public KeyTypeKey[] KeyTypeKeys {
            get {
                return this.KeyTypeKeysField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyTypeKeysField, value) != true)) {
                    this.KeyTypeKeysField = value;
                    this.RaisePropertyChanged("KeyTypeKeys");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="KeyType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.Basic", IsReference=true)]
    [System.SerializableAttribute()]
    public class KeyType : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSystemTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private KeyTypeKey[] KeyTypeKeysField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KeyTypeNameField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSystemType {
            get {
                return this.IsSystemTypeField;
            }
            set {
                if ((this.IsSystemTypeField.Equals(value) != true)) {
                    this.IsSystemTypeField = value;
                    this.RaisePropertyChanged("IsSystemType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public KeyTypeKey[] KeyTypeKeys {
            get {
                return this.KeyTypeKeysField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyTypeKeysField, value) != true)) {
                    this.KeyTypeKeysField = value;
                    this.RaisePropertyChanged("KeyTypeKeys");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string KeyTypeName {
            get {
                return this.KeyTypeNameField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyTypeNameField, value) != true)) {
                    this.KeyTypeNameField = value;
                    this.RaisePropertyChanged("KeyTypeName");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="KeyTypeKeySystemType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.Basic", IsReference=true)]
    [System.SerializableAttribute()]
    public class KeyTypeKeySystemType : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.KeyTypeKey KeyTypeKeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long KeyTypeKeyIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KeyTypeKeySystemTypeInTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private SystemType SystemTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long SystemTypeIdField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.KeyTypeKey KeyTypeKey {
            get {
                return this.KeyTypeKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyTypeKeyField, value) != true)) {
                    this.KeyTypeKeyField = value;
                    this.RaisePropertyChanged("KeyTypeKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long KeyTypeKeyId {
            get {
                return this.KeyTypeKeyIdField;
            }
            set {
                if ((this.KeyTypeKeyIdField.Equals(value) != true)) {
                    this.KeyTypeKeyIdField = value;
                    this.RaisePropertyChanged("KeyTypeKeyId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string KeyTypeKeySystemTypeInText {
            get {
                return this.KeyTypeKeySystemTypeInTextField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyTypeKeySystemTypeInTextField, value) != true)) {
                    this.KeyTypeKeySystemTypeInTextField = value;
                    this.RaisePropertyChanged("KeyTypeKeySystemTypeInText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SystemType SystemType {
            get {
                return this.SystemTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.SystemTypeField, value) != true)) {
                    this.SystemTypeField = value;
                    this.RaisePropertyChanged("SystemType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long SystemTypeId {
            get {
                return this.SystemTypeIdField;
            }
            set {
                if ((this.SystemTypeIdField.Equals(value) != true)) {
                    this.SystemTypeIdField = value;
                    this.RaisePropertyChanged("SystemTypeId");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SystemType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.Basic", IsReference=true)]
    [System.SerializableAttribute()]
    public class SystemType : JalneTra.PrivalinTimeAttendanceServiceReference.Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSystemTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private KeyTypeKeySystemType[] KeyTypeKeySystemTypesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SystemTypeNameField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSystemType {
            get {
                return this.IsSystemTypeField;
            }
            set {
                if ((this.IsSystemTypeField.Equals(value) != true)) {
                    this.IsSystemTypeField = value;
                    this.RaisePropertyChanged("IsSystemType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public KeyTypeKeySystemType[] KeyTypeKeySystemTypes {
            get {
                return this.KeyTypeKeySystemTypesField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyTypeKeySystemTypesField, value) != true)) {
                    this.KeyTypeKeySystemTypesField = value;
                    this.RaisePropertyChanged("KeyTypeKeySystemTypes");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SystemTypeName {
            get {
                return this.SystemTypeNameField;
            }
            set {
                if ((object.ReferenceEquals(this.SystemTypeNameField, value) != true)) {
                    this.SystemTypeNameField = value;
                    this.RaisePropertyChanged("SystemTypeName");
                }
            }
        }
    }
}
