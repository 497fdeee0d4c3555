namespace JalneTra.PrivalinTimeAttendanceServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EmployeeVacationTypeRepository", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem",
         IsReference=true)]
    public class EmployeeVacationTypeRepository : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> BurntField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BurntInTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BusinessPartnerIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> CurrentUseableValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CurrentUseableValueInTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> LastPeriodUseableTransferField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LastPeriodUseableTransferInTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.Period PeriodField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> PeriodIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> UnUseableValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UnUseableValueInTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.VacationType VacationTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long VacationTypeIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> Burnt {
            get {
                return this.BurntField;
            }
            set {
                if ((this.BurntField.Equals(value) != true)) {
                    this.BurntField = value;
                    this.RaisePropertyChanged("Burnt");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BurntInText {
            get {
                return this.BurntInTextField;
            }
            set {
                if ((object.ReferenceEquals(this.BurntInTextField, value) != true)) {
                    this.BurntInTextField = value;
                    this.RaisePropertyChanged("BurntInText");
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
        public System.Nullable<long> CurrentUseableValue {
            get {
                return this.CurrentUseableValueField;
            }
            set {
                if ((this.CurrentUseableValueField.Equals(value) != true)) {
                    this.CurrentUseableValueField = value;
                    this.RaisePropertyChanged("CurrentUseableValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CurrentUseableValueInText {
            get {
                return this.CurrentUseableValueInTextField;
            }
            set {
                if ((object.ReferenceEquals(this.CurrentUseableValueInTextField, value) != true)) {
                    this.CurrentUseableValueInTextField = value;
                    this.RaisePropertyChanged("CurrentUseableValueInText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> LastPeriodUseableTransfer {
            get {
                return this.LastPeriodUseableTransferField;
            }
            set {
                if ((this.LastPeriodUseableTransferField.Equals(value) != true)) {
                    this.LastPeriodUseableTransferField = value;
                    this.RaisePropertyChanged("LastPeriodUseableTransfer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LastPeriodUseableTransferInText {
            get {
                return this.LastPeriodUseableTransferInTextField;
            }
            set {
                if ((object.ReferenceEquals(this.LastPeriodUseableTransferInTextField, value) != true)) {
                    this.LastPeriodUseableTransferInTextField = value;
                    this.RaisePropertyChanged("LastPeriodUseableTransferInText");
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
        public System.Nullable<long> UnUseableValue {
            get {
                return this.UnUseableValueField;
            }
            set {
                if ((this.UnUseableValueField.Equals(value) != true)) {
                    this.UnUseableValueField = value;
                    this.RaisePropertyChanged("UnUseableValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UnUseableValueInText {
            get {
                return this.UnUseableValueInTextField;
            }
            set {
                if ((object.ReferenceEquals(this.UnUseableValueInTextField, value) != true)) {
                    this.UnUseableValueInTextField = value;
                    this.RaisePropertyChanged("UnUseableValueInText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.VacationType VacationType {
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="VacationType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem",
        IsReference=true)]
    public class VacationType : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.AdjustmentVacationTypeValue[] AdjustmentVacationTypeValuesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.Formula FormulaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> FormulaIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.InitialVacationTypeValue[] InitialVacationTypeValuesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MaxCurrentRemainingToUseableInPeriodTransferField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MaxCurrentRemainingToUselessInPeriodTransferField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MaxTotalRemainingToUseableInYearTransferField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MaxTotalRemainingToUselessInYearTransferField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MaxVacationTransfareableField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MinCurrentRemainingToUseableInPeriodTransferField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MinTotalRemainingToUseableInYearTransferField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MinVacationTransfareableField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool PaidField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RightVacationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.SpecialAddSubVacationRepository[] SpecialAddSubVacationRepositoriesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.VacationConversionType UnderMinConversionTypeForCurrentRemainingInPeriodTransfarField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.VacationConversionType UnderMinConversionTypeForTotalRemainingInYearTransferField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool WithFormulaField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.AdjustmentVacationTypeValue[] AdjustmentVacationTypeValues {
            get {
                return this.AdjustmentVacationTypeValuesField;
            }
            set {
                if ((object.ReferenceEquals(this.AdjustmentVacationTypeValuesField, value) != true)) {
                    this.AdjustmentVacationTypeValuesField = value;
                    this.RaisePropertyChanged("AdjustmentVacationTypeValues");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.Formula Formula {
            get {
                return this.FormulaField;
            }
            set {
                if ((object.ReferenceEquals(this.FormulaField, value) != true)) {
                    this.FormulaField = value;
                    this.RaisePropertyChanged("Formula");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> FormulaId {
            get {
                return this.FormulaIdField;
            }
            set {
                if ((this.FormulaIdField.Equals(value) != true)) {
                    this.FormulaIdField = value;
                    this.RaisePropertyChanged("FormulaId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.InitialVacationTypeValue[] InitialVacationTypeValues {
            get {
                return this.InitialVacationTypeValuesField;
            }
            set {
                if ((object.ReferenceEquals(this.InitialVacationTypeValuesField, value) != true)) {
                    this.InitialVacationTypeValuesField = value;
                    this.RaisePropertyChanged("InitialVacationTypeValues");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MaxCurrentRemainingToUseableInPeriodTransfer {
            get {
                return this.MaxCurrentRemainingToUseableInPeriodTransferField;
            }
            set {
                if ((this.MaxCurrentRemainingToUseableInPeriodTransferField.Equals(value) != true)) {
                    this.MaxCurrentRemainingToUseableInPeriodTransferField = value;
                    this.RaisePropertyChanged("MaxCurrentRemainingToUseableInPeriodTransfer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MaxCurrentRemainingToUselessInPeriodTransfer {
            get {
                return this.MaxCurrentRemainingToUselessInPeriodTransferField;
            }
            set {
                if ((this.MaxCurrentRemainingToUselessInPeriodTransferField.Equals(value) != true)) {
                    this.MaxCurrentRemainingToUselessInPeriodTransferField = value;
                    this.RaisePropertyChanged("MaxCurrentRemainingToUselessInPeriodTransfer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MaxTotalRemainingToUseableInYearTransfer {
            get {
                return this.MaxTotalRemainingToUseableInYearTransferField;
            }
            set {
                if ((this.MaxTotalRemainingToUseableInYearTransferField.Equals(value) != true)) {
                    this.MaxTotalRemainingToUseableInYearTransferField = value;
                    this.RaisePropertyChanged("MaxTotalRemainingToUseableInYearTransfer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MaxTotalRemainingToUselessInYearTransfer {
            get {
                return this.MaxTotalRemainingToUselessInYearTransferField;
            }
            set {
                if ((this.MaxTotalRemainingToUselessInYearTransferField.Equals(value) != true)) {
                    this.MaxTotalRemainingToUselessInYearTransferField = value;
                    this.RaisePropertyChanged("MaxTotalRemainingToUselessInYearTransfer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MaxVacationTransfareable {
            get {
                return this.MaxVacationTransfareableField;
            }
            set {
                if ((this.MaxVacationTransfareableField.Equals(value) != true)) {
                    this.MaxVacationTransfareableField = value;
                    this.RaisePropertyChanged("MaxVacationTransfareable");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MinCurrentRemainingToUseableInPeriodTransfer {
            get {
                return this.MinCurrentRemainingToUseableInPeriodTransferField;
            }
            set {
                if ((this.MinCurrentRemainingToUseableInPeriodTransferField.Equals(value) != true)) {
                    this.MinCurrentRemainingToUseableInPeriodTransferField = value;
                    this.RaisePropertyChanged("MinCurrentRemainingToUseableInPeriodTransfer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MinTotalRemainingToUseableInYearTransfer {
            get {
                return this.MinTotalRemainingToUseableInYearTransferField;
            }
            set {
                if ((this.MinTotalRemainingToUseableInYearTransferField.Equals(value) != true)) {
                    this.MinTotalRemainingToUseableInYearTransferField = value;
                    this.RaisePropertyChanged("MinTotalRemainingToUseableInYearTransfer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MinVacationTransfareable {
            get {
                return this.MinVacationTransfareableField;
            }
            set {
                if ((this.MinVacationTransfareableField.Equals(value) != true)) {
                    this.MinVacationTransfareableField = value;
                    this.RaisePropertyChanged("MinVacationTransfareable");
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
        public bool Paid {
            get {
                return this.PaidField;
            }
            set {
                if ((this.PaidField.Equals(value) != true)) {
                    this.PaidField = value;
                    this.RaisePropertyChanged("Paid");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RightVacation {
            get {
                return this.RightVacationField;
            }
            set {
                if ((this.RightVacationField.Equals(value) != true)) {
                    this.RightVacationField = value;
                    this.RaisePropertyChanged("RightVacation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.SpecialAddSubVacationRepository[] SpecialAddSubVacationRepositories {
            get {
                return this.SpecialAddSubVacationRepositoriesField;
            }
            set {
                if ((object.ReferenceEquals(this.SpecialAddSubVacationRepositoriesField, value) != true)) {
                    this.SpecialAddSubVacationRepositoriesField = value;
                    this.RaisePropertyChanged("SpecialAddSubVacationRepositories");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.VacationConversionType UnderMinConversionTypeForCurrentRemainingInPeriodTransfar {
            get {
                return this.UnderMinConversionTypeForCurrentRemainingInPeriodTransfarField;
            }
            set {
                if ((this.UnderMinConversionTypeForCurrentRemainingInPeriodTransfarField.Equals(value) != true)) {
                    this.UnderMinConversionTypeForCurrentRemainingInPeriodTransfarField = value;
                    this.RaisePropertyChanged("UnderMinConversionTypeForCurrentRemainingInPeriodTransfar");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.VacationConversionType UnderMinConversionTypeForTotalRemainingInYearTransfer {
            get {
                return this.UnderMinConversionTypeForTotalRemainingInYearTransferField;
            }
            set {
                if ((this.UnderMinConversionTypeForTotalRemainingInYearTransferField.Equals(value) != true)) {
                    this.UnderMinConversionTypeForTotalRemainingInYearTransferField = value;
                    this.RaisePropertyChanged("UnderMinConversionTypeForTotalRemainingInYearTransfer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool WithFormula {
            get {
                return this.WithFormulaField;
            }
            set {
                if ((this.WithFormulaField.Equals(value) != true)) {
                    this.WithFormulaField = value;
                    this.RaisePropertyChanged("WithFormula");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="AdjustmentVacationTypeValue", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem",
         IsReference=true)]
    public class AdjustmentVacationTypeValue : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BusinessPartnerIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> UnUseableValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> UseableValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.VacationType VacationTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long VacationTypeIdField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> UnUseableValue {
            get {
                return this.UnUseableValueField;
            }
            set {
                if ((this.UnUseableValueField.Equals(value) != true)) {
                    this.UnUseableValueField = value;
                    this.RaisePropertyChanged("UnUseableValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> UseableValue {
            get {
                return this.UseableValueField;
            }
            set {
                if ((this.UseableValueField.Equals(value) != true)) {
                    this.UseableValueField = value;
                    this.RaisePropertyChanged("UseableValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.VacationType VacationType {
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Formula", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem",
        IsReference=true)]
    public class Formula : Entity {
        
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
    [System.Runtime.Serialization.DataContractAttribute(Name="InitialVacationTypeValue", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem",
        IsReference=true)]
    public class InitialVacationTypeValue : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> BurntField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BusinessPartnerIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> UnUseableValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> UseableValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.VacationType VacationTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long VacationTypeIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> Burnt {
            get {
                return this.BurntField;
            }
            set {
                if ((this.BurntField.Equals(value) != true)) {
                    this.BurntField = value;
                    this.RaisePropertyChanged("Burnt");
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> UnUseableValue {
            get {
                return this.UnUseableValueField;
            }
            set {
                if ((this.UnUseableValueField.Equals(value) != true)) {
                    this.UnUseableValueField = value;
                    this.RaisePropertyChanged("UnUseableValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> UseableValue {
            get {
                return this.UseableValueField;
            }
            set {
                if ((this.UseableValueField.Equals(value) != true)) {
                    this.UseableValueField = value;
                    this.RaisePropertyChanged("UseableValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.VacationType VacationType {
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SpecialAddSubVacationRepository", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem",
         IsReference=true)]
    public class SpecialAddSubVacationRepository : Entity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BusinessPartnerIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.VacationType VacationTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long VacationTypeIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> ValueField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.VacationType VacationType {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> Value {
            get {
                return this.ValueField;
            }
            set {
                if ((this.ValueField.Equals(value) != true)) {
                    this.ValueField = value;
                    this.RaisePropertyChanged("Value");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="WorkingYear", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem",
        IsReference=true)]
    public class WorkingYear : Entity {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.CalendarType CalendarTypeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsDefultYearField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.Period[] PeriodsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> PreviousWorkingYearIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime StartDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool WithAddPeriodsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalneTra.PrivalinTimeAttendanceServiceReference.WorkingYearWorkCalendar[] WorkingYearWorkCalendarsField;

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
        public bool IsDefultYear {
            get {
                return this.IsDefultYearField;
            }
            set {
                if ((this.IsDefultYearField.Equals(value) != true)) {
                    this.IsDefultYearField = value;
                    this.RaisePropertyChanged("IsDefultYear");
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
        public JalneTra.PrivalinTimeAttendanceServiceReference.Period[] Periods {
            get {
                return this.PeriodsField;
            }
            set {
                if ((object.ReferenceEquals(this.PeriodsField, value) != true)) {
                    this.PeriodsField = value;
                    this.RaisePropertyChanged("Periods");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> PreviousWorkingYearId {
            get {
                return this.PreviousWorkingYearIdField;
            }
            set {
                if ((this.PreviousWorkingYearIdField.Equals(value) != true)) {
                    this.PreviousWorkingYearIdField = value;
                    this.RaisePropertyChanged("PreviousWorkingYearId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartDate {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool WithAddPeriods {
            get {
                return this.WithAddPeriodsField;
            }
            set {
                if ((this.WithAddPeriodsField.Equals(value) != true)) {
                    this.WithAddPeriodsField = value;
                    this.RaisePropertyChanged("WithAddPeriods");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalneTra.PrivalinTimeAttendanceServiceReference.WorkingYearWorkCalendar[] WorkingYearWorkCalendars {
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
    }
}
