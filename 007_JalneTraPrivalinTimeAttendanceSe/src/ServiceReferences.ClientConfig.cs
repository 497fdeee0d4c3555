/*
 * Carries the data contracts that the client exchanges with the time and attendance service. One
 * class holds integer day totals for a business partner on a work day. The others hold a displayed
 * work day, a shift-type allocation count, a shift with start and stop times, one person's
 * allocation across days, and a time range. The serializer reads and writes every contract through
 * its public properties, so the element names and the namespace must match the service exactly.
 * Each setter stores a value only when it differs from the current one and then raises a
 * notification with the property's name. The classes share no state and link only by holding
 * references to one another.
 */
namespace JalneTra.PrivalinTimeAttendanceServiceReference {
    
    
    /// <summary>
    /// Holds a flat set of int and long counters with no logic. It declares no extension data and
    /// no change event of its own; its setters call RaisePropertyChanged from Entity, so what a
    /// notification does is decided there. IsReference=true makes the serializer write each
    /// instance once and point back to it by id, so a graph that reaches one object twice rebuilds
    /// it as one shared object. DebuggerStepThrough makes the debugger step over these trivial
    /// accessors.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="DaySupershiftCalculation", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [global::System.SerializableAttribute()]
    public class DaySupershiftCalculation : Entity {
        
        /// <summary>
        /// OptionalField matters only for binary formatting under [Serializable]: a stream without
        /// this field still reads, and the field keeps 0. The same holds for every field marked
        /// this way below.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int AbAmtLegalNalwExitField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int AbCntLegalNalwExitField;
        
        /// <summary>
        /// This is one of only two long members, with WorkDayIdField; the rest are int. If the
        /// message omits it, it stays 0, so a 0 cannot be told apart from an absent id.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BusinessPartnerIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EwAmtAlwExtraWorkField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EwAmtNalwExtraWorkField;
        
        /// <summary>
        /// Like the other counters, this is stored and sent exactly as given; the class neither
        /// derives it from other fields nor checks its range, so negative values pass through
        /// unchanged.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int FFuncMinField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LengthForComputingAbsenceField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PPresenceMinField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PresenceInWorkIntervalsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtAbsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtAlwDelayField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtAlwHurryField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtAlwWorkDeficitField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtDelayField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtHurryField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtNalwExitField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdAmtWorkDeficitField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntAbsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntAlwDelayField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntAlwHurryField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntDelayField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntHurryField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WdCntNalwExitField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private long WorkDayIdField;
        
        /// <summary>
        /// The serializer uses this property and its name as the element name. Renaming the
        /// property changes the wire element, and the service's member then goes unmatched. With no
        /// Order set, the members are written in alphabetical order.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AbAmtLegalNalwExit {
            get {
                return this.AbAmtLegalNalwExitField;
            }
            set {
                // Int Equals compares values. Writing 5 over 5 does nothing, while writing 6 over
                // 5 stores 6 and raises one notification named AbAmtLegalNalwExit. Every int, long
                // and bool setter in this document follows this test.
                if ((this.AbAmtLegalNalwExitField.Equals(value) != true)) {
                    this.AbAmtLegalNalwExitField = value;
                    // The name is a plain string literal that nothing checks against the property.
                    // A typo here would notify a name that no binding listens for.
                    this.RaisePropertyChanged("AbAmtLegalNalwExit");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long BusinessPartnerId {
            get {
                return this.BusinessPartnerIdField;
            }
            set {
                // Long Equals compares all 64 bits, so ids beyond the int range still compare
                // correctly.
                if ((this.BusinessPartnerIdField.Equals(value) != true)) {
                    this.BusinessPartnerIdField = value;
                    this.RaisePropertyChanged("BusinessPartnerId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <summary>
        /// If the incoming message lacks this element, the serializer never calls the setter. The
        /// value stays 0 and no notification is raised for it.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <summary>
        /// Setting WorkDayId and BusinessPartnerId in turn raises two separate notifications. A
        /// listener that needs both must expect to see one changed before the other.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
    
    /// <summary>
    /// Describes one displayed work day: text forms of the day and its bounds, a weekday string, a
    /// holiday flag and title, a period index and name, a state value and the WorkDay it wraps.
    /// Unlike DaySupershiftCalculation, it implements change notification and extension data
    /// itself. With IsReference=true, a WorkDay shared by several UiWorkDay objects is still one
    /// shared object after a round trip.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="UiWorkDay", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [global::System.SerializableAttribute()]
    public class UiWorkDay : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Holds any received elements that have no matching member here, so they go back to the
        /// service unchanged when this object is sent again. NonSerialized leaves it out of
        /// [Serializable] binary formatting; only the data contract serializer fills it and writes
        /// it.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DayInTextField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DayInTextBeginDateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DayInTextEndDateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DayOfWeekField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsHolidayField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IsHolidayTitleField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PeriodIndexField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PeriodNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private UiWorkDayState UiWorkDayStateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private WorkDay WorkDayField;
        
        /// <summary>
        /// Browsable(false) hides this property from property grids. Unlike the data properties,
        /// its setter compares nothing and raises no notification.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DayInText {
            get {
                return this.DayInTextField;
            }
            set {
                // String setters compare references, not text. Assigning a newly built string with
                // the same characters still stores it and raises DayInText, while assigning null
                // over null raises nothing. Every string, array and object setter below uses this
                // same reference test.
                if ((object.ReferenceEquals(this.DayInTextField, value) != true)) {
                    this.DayInTextField = value;
                    this.RaisePropertyChanged("DayInText");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DayInTextBeginDate {
            // The begin and end texts are kept only as strings and are set separately; this class
            // does not parse or order them.
            get {
                return this.DayInTextBeginDateField;
            }
            set {
                if ((object.ReferenceEquals(this.DayInTextBeginDateField, value) != true)) {
                    this.DayInTextBeginDateField = value;
                    this.RaisePropertyChanged("DayInTextBeginDate");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DayInTextEndDate {
            get {
                return this.DayInTextEndDateField;
            }
            set {
                if ((object.ReferenceEquals(this.DayInTextEndDateField, value) != true)) {
                    this.DayInTextEndDateField = value;
                    this.RaisePropertyChanged("DayInTextEndDate");
                }
            }
        }
        
        /// <summary>
        /// This is a string, not System.DayOfWeek, so it holds whatever text the service sends;
        /// comparing it with an enum value needs conversion first.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DayOfWeek {
            get {
                return this.DayOfWeekField;
            }
            set {
                if ((object.ReferenceEquals(this.DayOfWeekField, value) != true)) {
                    this.DayOfWeekField = value;
                    this.RaisePropertyChanged("DayOfWeek");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsHoliday {
            get {
                return this.IsHolidayField;
            }
            set {
                // This defaults to false when the message omits it. IsHolidayTitle is a separate
                // member that this setter neither sets nor clears, so the flag and the title can
                // disagree if only one changes.
                if ((this.IsHolidayField.Equals(value) != true)) {
                    this.IsHolidayField = value;
                    this.RaisePropertyChanged("IsHoliday");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string IsHolidayTitle {
            get {
                return this.IsHolidayTitleField;
            }
            set {
                if ((object.ReferenceEquals(this.IsHolidayTitleField, value) != true)) {
                    this.IsHolidayTitleField = value;
                    this.RaisePropertyChanged("IsHolidayTitle");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int PeriodIndex {
            get {
                return this.PeriodIndexField;
            }
            set {
                // PeriodIndex and PeriodName are independent members; changing one leaves the
                // other as it was, and each raises its own notification.
                if ((this.PeriodIndexField.Equals(value) != true)) {
                    this.PeriodIndexField = value;
                    this.RaisePropertyChanged("PeriodIndex");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PeriodName {
            get {
                return this.PeriodNameField;
            }
            set {
                if ((object.ReferenceEquals(this.PeriodNameField, value) != true)) {
                    this.PeriodNameField = value;
                    this.RaisePropertyChanged("PeriodName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public UiWorkDayState UiWorkDayState {
            get {
                return this.UiWorkDayStateField;
            }
            set {
                // This member is compared with Equals rather than by reference, unlike the other
                // non-primitive members, so its equality follows UiWorkDayState's own Equals.
                if ((this.UiWorkDayStateField.Equals(value) != true)) {
                    this.UiWorkDayStateField = value;
                    this.RaisePropertyChanged("UiWorkDayState");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public WorkDay WorkDay {
            get {
                return this.WorkDayField;
            }
            set {
                // Only replacing the WorkDay reference raises WorkDay. Changing members of the
                // object already held raises nothing through this class.
                if ((object.ReferenceEquals(this.WorkDayField, value) != true)) {
                    this.WorkDayField = value;
                    this.RaisePropertyChanged("WorkDay");
                }
            }
        }
        
        /// <summary>
        /// Raised with the property's name after each real change. Handlers run on the thread that
        /// called the setter, before the setter returns.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Copying the delegate to a local first means a handler removed on another thread between
        /// the check and the call cannot cause a call on null. With no subscribers it does nothing,
        /// which is always the case while the serializer fills a fresh instance.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Pairs a count with a shift-type name, one summary row per instance. With IsReference=true, a
    /// row object referenced twice in a graph comes back as one object.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="UiWorkdayShiftAllocationSummary", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [global::System.SerializableAttribute()]
    public class UiWorkdayShiftAllocationSummary : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int AllocatedCountField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string WorkDayShiftTypeNameField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// AllocatedCount stays 0 when the message omits it, so a row showing 0 can mean either
        /// that nothing was allocated or that no count was sent.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AllocatedCount {
            get {
                return this.AllocatedCountField;
            }
            set {
                if ((this.AllocatedCountField.Equals(value) != true)) {
                    this.AllocatedCountField = value;
                    this.RaisePropertyChanged("AllocatedCount");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string WorkDayShiftTypeName {
            get {
                return this.WorkDayShiftTypeNameField;
            }
            set {
                // The type name is the only text in the row. Because setters compare references,
                // assigning a new string with the same name still raises a notification.
                if ((object.ReferenceEquals(this.WorkDayShiftTypeNameField, value) != true)) {
                    this.WorkDayShiftTypeNameField = value;
                    this.RaisePropertyChanged("WorkDayShiftTypeName");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// This uses the same local-copy pattern as UiWorkDay; each class carries its own copy
        /// because these classes derive directly from object and share no base.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Places a SuperShift in time with an Offset, start and stop DateTime values, and their text
    /// forms. This contract does not set IsReference=true, so the serializer writes each reference
    /// to an instance in full; two references to one ExSuperShift come back as two separate
    /// objects.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="ExSuperShift", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    [global::System.SerializableAttribute()]
    public class ExSuperShift : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Offset is stored separately from StartTime and StopTime. The class derives none of them
        /// from the others, so changing Offset alone leaves the times as they were.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OffsetField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime StartTimeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StartTimeInTextField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime StopTimeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StopTimeInTextField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private SuperShift SuperShiftField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartTime {
            get {
                return this.StartTimeField;
            }
            set {
                // DateTime.Equals compares ticks only and ignores Kind. Assigning a UTC value with
                // the same ticks as a stored local value counts as no change: the field keeps the
                // old Kind and nothing is raised.
                if ((this.StartTimeField.Equals(value) != true)) {
                    this.StartTimeField = value;
                    this.RaisePropertyChanged("StartTime");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string StartTimeInText {
            get {
                return this.StartTimeInTextField;
            }
            set {
                // The text form is kept apart from StartTime, and neither setter updates the
                // other. The two agree only if the caller sets both.
                if ((object.ReferenceEquals(this.StartTimeInTextField, value) != true)) {
                    this.StartTimeInTextField = value;
                    this.RaisePropertyChanged("StartTimeInText");
                }
            }
        }
        
        /// <summary>
        /// The setter accepts any value, including one earlier than StartTime. When the message
        /// omits the element, the field stays DateTime.MinValue.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StopTime {
            get {
                return this.StopTimeField;
            }
            set {
                if ((this.StopTimeField.Equals(value) != true)) {
                    this.StopTimeField = value;
                    this.RaisePropertyChanged("StopTime");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string StopTimeInText {
            get {
                return this.StopTimeInTextField;
            }
            set {
                if ((object.ReferenceEquals(this.StopTimeInTextField, value) != true)) {
                    this.StopTimeInTextField = value;
                    this.RaisePropertyChanged("StopTimeInText");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public SuperShift SuperShift {
            get {
                return this.SuperShiftField;
            }
            set {
                // Replacing the SuperShift reference raises SuperShift; changes made inside the
                // held SuperShift raise nothing here.
                if ((object.ReferenceEquals(this.SuperShiftField, value) != true)) {
                    this.SuperShiftField = value;
                    this.RaisePropertyChanged("SuperShift");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Handlers receive this instance as the sender, along with the exact name string the
        /// setter passed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Holds one person's row: a partner id, a full name, a ShiftAlocationHelper and an array of
    /// day entries. With IsReference=true, a helper or day object shared between rows stays shared
    /// after deserialization.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="UiPersonalShiftAllocation", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [global::System.SerializableAttribute()]
    public class UiPersonalShiftAllocation : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// The wire element name comes from the property exactly as spelled. It differs from the
        /// BusinessPartnerId member of DaySupershiftCalculation, so code that joins the two must
        /// map one name to the other explicitly.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BussinessPartnerIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FullNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private ShiftAlocationHelper ShiftAlocationHelperField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private UiPersonalShiftAllocationDay[] UiPersonalShiftAllocationDaysField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long BussinessPartnerId {
            get {
                return this.BussinessPartnerIdField;
            }
            set {
                if ((this.BussinessPartnerIdField.Equals(value) != true)) {
                    this.BussinessPartnerIdField = value;
                    this.RaisePropertyChanged("BussinessPartnerId");
                }
            }
        }
        
        /// <summary>
        /// FullName is a display string sent as given; nothing here derives it from the partner id.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FullName {
            get {
                return this.FullNameField;
            }
            set {
                if ((object.ReferenceEquals(this.FullNameField, value) != true)) {
                    this.FullNameField = value;
                    this.RaisePropertyChanged("FullName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ShiftAlocationHelper ShiftAlocationHelper {
            get {
                return this.ShiftAlocationHelperField;
            }
            set {
                if ((object.ReferenceEquals(this.ShiftAlocationHelperField, value) != true)) {
                    this.ShiftAlocationHelperField = value;
                    this.RaisePropertyChanged("ShiftAlocationHelper");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public UiPersonalShiftAllocationDay[] UiPersonalShiftAllocationDays {
            get {
                return this.UiPersonalShiftAllocationDaysField;
            }
            set {
                // The array is compared by reference. Assigning a new array raises
                // UiPersonalShiftAllocationDays, but writing into an element of the current array
                // raises nothing, so bound views refresh only when a new array is assigned. The
                // array is null when the message carries none.
                if ((object.ReferenceEquals(this.UiPersonalShiftAllocationDaysField, value) != true)) {
                    this.UiPersonalShiftAllocationDaysField = value;
                    this.RaisePropertyChanged("UiPersonalShiftAllocationDays");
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
    
    /// <summary>
    /// Holds a start, an end and a CurrentDay, all as DateTime. The three are set independently and
    /// none is checked against another, so an EndDateTime before StartDateTime is stored as given.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="SupershiftRange", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [global::System.SerializableAttribute()]
    public class SupershiftRange : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime CurrentDayField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime EndDateTimeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime StartDateTimeField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime CurrentDay {
            get {
                return this.CurrentDayField;
            }
            set {
                // Like ExSuperShift.StartTime, this uses tick-only equality: a value that differs
                // only in Kind is ignored and the old Kind stays.
                if ((this.CurrentDayField.Equals(value) != true)) {
                    this.CurrentDayField = value;
                    this.RaisePropertyChanged("CurrentDay");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndDateTime {
            get {
                return this.EndDateTimeField;
            }
            set {
                // EndDateTime and StartDateTime each raise their own notification. Moving the
                // whole range therefore fires two events, and a listener may briefly see the new
                // end with the old start.
                if ((this.EndDateTimeField.Equals(value) != true)) {
                    this.EndDateTimeField = value;
                    this.RaisePropertyChanged("EndDateTime");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// As in the other contracts, no handler is attached while the serializer builds the
        /// object, so filling these DateTime members during deserialization raises nothing.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
