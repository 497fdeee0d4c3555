/*
 * Defines Entity Framework ObjectContext-style entity classes for the EOSDBModel conceptual model:
 * a send job, an export application, a per-application record pointer and an
 * application-to-hardware link. Each class derives from EntityObject. Each scalar setter wraps its
 * field write in ReportPropertyChanging and ReportPropertyChanged so the change tracker of the
 * owning context sees the edit. Navigation properties keep no field of their own; they read and
 * write through the RelationshipManager, keyed by association name and target role. Because of
 * that, ServiceExportApplication.ServiceExportApplicationHardware and
 * ServiceExportApplicationHardware.ServiceExportApplication are the two ends of one association
 * and stay in step. The static Create methods set only the non-nullable scalars; every other
 * member keeps its default until assigned or loaded.
 */
namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework {
    using System;
    using System.ComponentModel;
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Entity for a send job keyed by SendJobId. DataContract with IsReference=true makes the
    /// serializer keep object identity, so the graph formed by the two navigation collections can
    /// be serialized without looping.
    /// </summary>
    [System.Data.Entity.Core.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="SendValidCardsJobs")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class SendValidCardsJobs : EntityObject {
        /// <summary>
        /// Create a new SendValidCardsJobs object.
        /// </summary>
        /// <param name="sendJobId">Initial value of the SendJobId property.</param>
        /// <param name="status">Initial value of the Status property.</param>
        public static SendValidCardsJobs CreateSendValidCardsJobs(global::System.Int32 sendJobId, global::System.Int32 status) {
            // Only the two non-nullable scalars are set. Name, CreateOn and ExecuteOn stay null,
            // and no related rows are attached.
            SendValidCardsJobs sendValidCardsJobs = new SendValidCardsJobs();
            sendValidCardsJobs.SendJobId = sendJobId;
            sendValidCardsJobs.Status = status;
            return sendValidCardsJobs;
        }
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int SendJobId {
            get {
                return this._SendJobId;
            }
            set {
                // Key setter: the equality test means assigning the value already held raises no
                // change notifications, so the tracker is not told about a key edit that changes
                // nothing.
                if ((this._SendJobId != value)) {
                    this.ReportPropertyChanging("SendJobId");
                    // For a value type such as int, SetValidValue returns the value as given. The
                    // call keeps every setter in the same shape.
                    this._SendJobId = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("SendJobId");
                }
            }
        }
        private int _SendJobId;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string Name {
            get {
                return this._Name;
            }
            set {
                // Unlike the key setter there is no equality test, so both notifications fire on
                // every assignment, even when the new string equals the old one.
                this.ReportPropertyChanging("Name");
                // The second argument true allows null, matching IsNullable=true in the attribute
                // above. Passing false, as ApplicationName and Login do, makes SetValidValue
                // reject null with an exception.
                this._Name = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Name");
            }
        }
        private string _Name;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> CreateOn {
            get {
                return this._CreateOn;
            }
            set {
                this.ReportPropertyChanging("CreateOn");
                // A nullable DateTime is stored as given, including null.
                this._CreateOn = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CreateOn");
            }
        }
        private Nullable<global::System.DateTime> _CreateOn;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> ExecuteOn {
            get {
                return this._ExecuteOn;
            }
            set {
                this.ReportPropertyChanging("ExecuteOn");
                this._ExecuteOn = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ExecuteOn");
            }
        }
        private Nullable<global::System.DateTime> _ExecuteOn;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int Status {
            get {
                return this._Status;
            }
            set {
                this.ReportPropertyChanging("Status");
                this._Status = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Status");
            }
        }
        private int _Status;
        
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK_SendJobsCardsList_SendValidCardsJobs", "SendJobsCardsList")]
        public EntityCollection<SendJobsCardsList> SendJobsCardsList {
            // The collection is fetched from the RelationshipManager on every get rather than
            // cached. The association name and role must match the model exactly, or the lookup
            // fails at run time.
            get {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<SendJobsCardsList>("EOSDBModel.FK_SendJobsCardsList_SendValidCardsJobs", "SendJobsCardsList");
            }
            // The setter exists so serializers can attach a deserialized collection. A null
            // assignment is silently ignored, so setting null never detaches related rows.
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<SendJobsCardsList>("EOSDBModel.FK_SendJobsCardsList_SendValidCardsJobs", "SendJobsCardsList", value);
                }
            }
        }
        
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK_SendJobsCLocksList_SendJobsCLocksList", "SendJobsCLocksList")]
        public EntityCollection<SendJobsCLocksList> SendJobsCLocksList {
            // Same pattern as SendJobsCardsList but bound to the association named
            // "EOSDBModel.FK_SendJobsCLocksList_SendJobsCLocksList". Getter and setter must keep
            // using the same name and role.
            get {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<SendJobsCLocksList>("EOSDBModel.FK_SendJobsCLocksList_SendJobsCLocksList", "SendJobsCLocksList");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<SendJobsCLocksList>("EOSDBModel.FK_SendJobsCLocksList_SendJobsCLocksList", "SendJobsCLocksList", value);
                }
            }
        }
    }
    
    /// <summary>
    /// Entity for an export application keyed by ApplicationId. ApplicationName, Login, DateType,
    /// StartDateTimeIsActive and IsActive are required. StartDateTime and Password may be null.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="ServiceExportApplication")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class ServiceExportApplication : EntityObject {
        /// <summary>
        /// Create a new ServiceExportApplication object.
        /// </summary>
        /// <param name="applicationId">Initial value of the ApplicationId property.</param>
        /// <param name="applicationName">Initial value of the ApplicationName property.</param>
        /// <param name="dateType">Initial value of the DateType property.</param>
        /// <param name="startDateTimeIsActive">Initial value of the StartDateTimeIsActive property.</param>
        /// <param name="login">Initial value of the Login property.</param>
        /// <param name="isActive">Initial value of the IsActive property.</param>
        public static ServiceExportApplication CreateServiceExportApplication(global::System.Int32 applicationId, global::System.String applicationName, global::System.Int32 dateType, global::System.Int32 startDateTimeIsActive, global::System.String login, global::System.Int32 isActive) {
            // Sets the six non-nullable properties in turn. Because ApplicationName and Login
            // reject null in their setters, passing null for either throws here, and the object is
            // never returned.
            ServiceExportApplication serviceExportApplication = new ServiceExportApplication();
            serviceExportApplication.ApplicationId = applicationId;
            serviceExportApplication.ApplicationName = applicationName;
            serviceExportApplication.DateType = dateType;
            serviceExportApplication.StartDateTimeIsActive = startDateTimeIsActive;
            serviceExportApplication.Login = login;
            serviceExportApplication.IsActive = isActive;
            return serviceExportApplication;
        }
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int ApplicationId {
            get {
                return this._ApplicationId;
            }
            set {
                if ((this._ApplicationId != value)) {
                    this.ReportPropertyChanging("ApplicationId");
                    this._ApplicationId = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("ApplicationId");
                }
            }
        }
        private int _ApplicationId;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string ApplicationName {
            get {
                return this._ApplicationName;
            }
            set {
                this.ReportPropertyChanging("ApplicationName");
                // With false as the second argument, a null name is refused rather than stored.
                this._ApplicationName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("ApplicationName");
            }
        }
        private string _ApplicationName;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int DateType {
            get {
                return this._DateType;
            }
            set {
                this.ReportPropertyChanging("DateType");
                this._DateType = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DateType");
            }
        }
        private int _DateType;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int StartDateTimeIsActive {
            get {
                return this._StartDateTimeIsActive;
            }
            set {
                this.ReportPropertyChanging("StartDateTimeIsActive");
                this._StartDateTimeIsActive = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("StartDateTimeIsActive");
            }
        }
        private int _StartDateTimeIsActive;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> StartDateTime {
            get {
                return this._StartDateTime;
            }
            set {
                this.ReportPropertyChanging("StartDateTime");
                this._StartDateTime = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("StartDateTime");
            }
        }
        private Nullable<global::System.DateTime> _StartDateTime;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Login {
            get {
                return this._Login;
            }
            set {
                this.ReportPropertyChanging("Login");
                this._Login = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Login");
            }
        }
        private string _Login;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string Password {
            get {
                return this._Password;
            }
            set {
                this.ReportPropertyChanging("Password");
                this._Password = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Password");
            }
        }
        private string _Password;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int IsActive {
            get {
                return this._IsActive;
            }
            set {
                this.ReportPropertyChanging("IsActive");
                this._IsActive = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IsActive");
            }
        }
        private int _IsActive;
        
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK__ServiceEx__Appli__15502E78", "ServiceExportApplicationHardware")]
        public EntityCollection<ServiceExportApplicationHardware> ServiceExportApplicationHardware {
            get {
                // This is the collection end of the association whose reference end is
                // ServiceExportApplicationHardware.ServiceExportApplication. Adding a link row
                // here sets that row's reference to this application through the
                // RelationshipManager, and setting the reference adds the row here.
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<ServiceExportApplicationHardware>("EOSDBModel.FK__ServiceEx__Appli__15502E78", "ServiceExportApplicationHardware");
            }
            // As with the other collection setters, null is ignored and only a non-null collection
            // is attached.
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<ServiceExportApplicationHardware>("EOSDBModel.FK__ServiceEx__Appli__15502E78", "ServiceExportApplicationHardware", value);
                }
            }
        }
    }
    
    /// <summary>
    /// Entity keyed by ApplicationId alone, so the context can track at most one ClockRecordId per
    /// application. It declares no navigation properties, so nothing here ties it to
    /// ServiceExportApplication.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="ServiceExportApplicationGetRecord")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class ServiceExportApplicationGetRecord : EntityObject {
        /// <summary>
        /// Create a new ServiceExportApplicationGetRecord object.
        /// </summary>
        /// <param name="applicationId">Initial value of the ApplicationId property.</param>
        /// <param name="clockRecordId">Initial value of the ClockRecordId property.</param>
        public static ServiceExportApplicationGetRecord CreateServiceExportApplicationGetRecord(global::System.Int32 applicationId, global::System.Int32 clockRecordId) {
            // Both values are required ints. For example, Create...(7, 120) yields a record with
            // ApplicationId 7 and ClockRecordId 120.
            ServiceExportApplicationGetRecord serviceExportApplicationGetRecord = new ServiceExportApplicationGetRecord();
            serviceExportApplicationGetRecord.ApplicationId = applicationId;
            serviceExportApplicationGetRecord.ClockRecordId = clockRecordId;
            return serviceExportApplicationGetRecord;
        }
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int ApplicationId {
            get {
                return this._ApplicationId;
            }
            set {
                // Key setter with the same unchanged-value guard as the other keys.
                if ((this._ApplicationId != value)) {
                    this.ReportPropertyChanging("ApplicationId");
                    this._ApplicationId = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("ApplicationId");
                }
            }
        }
        private int _ApplicationId;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int ClockRecordId {
            get {
                return this._ClockRecordId;
            }
            set {
                // Not part of the key, so it notifies on every assignment without comparing first.
                this.ReportPropertyChanging("ClockRecordId");
                this._ClockRecordId = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ClockRecordId");
            }
        }
        private int _ClockRecordId;
    }
    
    /// <summary>
    /// Link entity with a composite key of ApplicationId and HardwareId. Each pair identifies one
    /// row, so the same hardware can appear under several applications, and the reverse.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="ServiceExportApplicationHardware")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class ServiceExportApplicationHardware : EntityObject {
        /// <summary>
        /// Create a new ServiceExportApplicationHardware object.
        /// </summary>
        /// <param name="applicationId">Initial value of the ApplicationId property.</param>
        /// <param name="hardwareId">Initial value of the HardwareId property.</param>
        public static ServiceExportApplicationHardware CreateServiceExportApplicationHardware(global::System.Int32 applicationId, global::System.Int32 hardwareId) {
            // Sets both key parts only. The ServiceExportApplication reference is left unset, so
            // the new row is not yet linked to a loaded application object.
            ServiceExportApplicationHardware serviceExportApplicationHardware = new ServiceExportApplicationHardware();
            serviceExportApplicationHardware.ApplicationId = applicationId;
            serviceExportApplicationHardware.HardwareId = hardwareId;
            return serviceExportApplicationHardware;
        }
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int ApplicationId {
            get {
                return this._ApplicationId;
            }
            set {
                if ((this._ApplicationId != value)) {
                    this.ReportPropertyChanging("ApplicationId");
                    this._ApplicationId = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("ApplicationId");
                }
            }
        }
        private int _ApplicationId;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int HardwareId {
            get {
                return this._HardwareId;
            }
            set {
                // Second part of the composite key, guarded like the first so an unchanged value
                // raises no notifications.
                if ((this._HardwareId != value)) {
                    this.ReportPropertyChanging("HardwareId");
                    this._HardwareId = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("HardwareId");
                }
            }
        }
        private int _HardwareId;
        
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK__ServiceEx__Appli__15502E78", "ServiceExportApplication")]
        public ServiceExportApplication ServiceExportApplication {
            get {
                // Returns the Value of the EntityReference. The result is null when the related
                // application has not been loaded or no related application exists.
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<ServiceExportApplication>("EOSDBModel.FK__ServiceEx__Appli__15502E78", "ServiceExportApplication").Value;
            }
            // There is no null guard here, unlike the Reference setter below. Assigning null
            // clears the link to the application.
            set {
                ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<ServiceExportApplication>("EOSDBModel.FK__ServiceEx__Appli__15502E78", "ServiceExportApplication").Value = value;
            }
        }
        
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<ServiceExportApplication> ServiceExportApplicationReference {
            get {
                // Uses the same association name and role as the ServiceExportApplication
                // property, so both properties read one shared reference.
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<ServiceExportApplication>("EOSDBModel.FK__ServiceEx__Appli__15502E78", "ServiceExportApplication");
            }
            set {
                // Only a non-null reference is attached, for use by serializers. Null is ignored,
                // so clearing the link has to go through the ServiceExportApplication property.
                if ((value != null)) {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedReference<ServiceExportApplication>("EOSDBModel.FK__ServiceEx__Appli__15502E78", "ServiceExportApplication", value);
                }
            }
        }
    }
}
