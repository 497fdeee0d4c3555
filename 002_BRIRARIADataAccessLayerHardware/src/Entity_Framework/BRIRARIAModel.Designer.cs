using System;
using System.ComponentModel;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework {
    #region Entities
    [global::System.Data.Entity.Core.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="HardwareUpdateType")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class HardwareUpdateType : EntityObject {
        #region Factory Method
    
        /// <summary>
        /// Create a new HardwareUpdateType object.
        /// </summary>
        /// <param name="hardwareTypeId">Initial value of the HardwareTypeId property.</param>
        /// <param name="hardwareTypesName">Initial value of the HardwareTypesName property.</param>
        /// <param name="isActive">Initial value of the IsActive property.</param>
        /// <param name="hasMultipleFiles">Initial value of the HasMultipleFiles property.</param>
        /// <param name="folderName">Initial value of the FolderName property.</param>
        /// <param name="serialStartWith">Initial value of the SerialStartWith property.</param>
        public static HardwareUpdateType CreateHardwareUpdateType(global::System.Int32 hardwareTypeId, global::System.String hardwareTypesName, global::System.Boolean isActive, global::System.Boolean hasMultipleFiles, global::System.String folderName, global::System.String serialStartWith) {
            HardwareUpdateType hardwareUpdateType = new HardwareUpdateType();
            hardwareUpdateType.HardwareTypeId = hardwareTypeId;
            hardwareUpdateType.HardwareTypesName = hardwareTypesName;
            hardwareUpdateType.IsActive = isActive;
            hardwareUpdateType.HasMultipleFiles = hasMultipleFiles;
            hardwareUpdateType.FolderName = folderName;
            hardwareUpdateType.SerialStartWith = serialStartWith;
            return hardwareUpdateType;
        }

        #endregion
        #region Primitive Properties
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 HardwareTypeId {
            get {
                return _HardwareTypeId;
            }
            set {
                if (_HardwareTypeId != value) {
                    OnHardwareTypeIdChanging(value);
                    ReportPropertyChanging("HardwareTypeId");
                    _HardwareTypeId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("HardwareTypeId");
                    OnHardwareTypeIdChanged();
                }
            }
        }
        private global::System.Int32 _HardwareTypeId;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String HardwareTypesName {
            get {
                return _HardwareTypesName;
            }
            set {
                OnHardwareTypesNameChanging(value);
                ReportPropertyChanging("HardwareTypesName");
                _HardwareTypesName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("HardwareTypesName");
                OnHardwareTypesNameChanged();
            }
        }
        private global::System.String _HardwareTypesName;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsActive {
            get {
                return _IsActive;
            }
            set {
                OnIsActiveChanging(value);
                ReportPropertyChanging("IsActive");
                _IsActive = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsActive");
                OnIsActiveChanged();
            }
        }
        private global::System.Boolean _IsActive;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean HasMultipleFiles {
            get {
                return _HasMultipleFiles;
            }
            set {
                OnHasMultipleFilesChanging(value);
                ReportPropertyChanging("HasMultipleFiles");
                _HasMultipleFiles = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HasMultipleFiles");
                OnHasMultipleFilesChanged();
            }
        }
        private global::System.Boolean _HasMultipleFiles;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String FolderName {
            get {
                return _FolderName;
            }
            set {
                OnFolderNameChanging(value);
                ReportPropertyChanging("FolderName");
                _FolderName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("FolderName");
                OnFolderNameChanged();
            }
        }
        private global::System.String _FolderName;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String SerialStartWith {
            get {
                return _SerialStartWith;
            }
            set {
                OnSerialStartWithChanging(value);
                ReportPropertyChanging("SerialStartWith");
                _SerialStartWith = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("SerialStartWith");
                OnSerialStartWithChanged();
            }
        }
        private global::System.String _SerialStartWith;
        partial void OnHardwareTypeIdChanging(global::System.Int32 value);
        partial void OnHardwareTypeIdChanged();
        partial void OnHardwareTypesNameChanging(global::System.String value);
        partial void OnHardwareTypesNameChanged();
        partial void OnIsActiveChanging(global::System.Boolean value);
        partial void OnIsActiveChanged();
        partial void OnHasMultipleFilesChanging(global::System.Boolean value);
        partial void OnHasMultipleFilesChanged();
        partial void OnFolderNameChanging(global::System.String value);
        partial void OnFolderNameChanged();
        partial void OnSerialStartWithChanging(global::System.String value);
        partial void OnSerialStartWithChanged();
    
        #endregion
    }
    
    [global::System.Data.Entity.Core.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="IOApprovedlist")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class IOApprovedlist : EntityObject {
        #region Factory Method
    
        /// <summary>
        /// Create a new IOApprovedlist object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="cardNumber">Initial value of the CardNumber property.</param>
        public static IOApprovedlist CreateIOApprovedlist(global::System.Int64 id, global::System.String cardNumber) {
            IOApprovedlist iOApprovedlist = new IOApprovedlist();
            iOApprovedlist.Id = id;
            iOApprovedlist.CardNumber = cardNumber;
            return iOApprovedlist;
        }

        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 Id {
            get {
                return _Id;
            }
            set {
                if (_Id != value) {
                    OnIdChanging(value);
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                    OnIdChanged();
                }
            }
        }
        private global::System.Int64 _Id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String CardNumber {
            get {
                return _CardNumber;
            }
            set {
                OnCardNumberChanging(value);
                ReportPropertyChanging("CardNumber");
                _CardNumber = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("CardNumber");
                OnCardNumberChanged();
            }
        }
        private global::System.String _CardNumber;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String PerNo {
            get {
                return _PerNo;
            }
            set {
                OnPerNoChanging(value);
                ReportPropertyChanging("PerNo");
                _PerNo = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("PerNo");
                OnPerNoChanged();
            }
        }
        private global::System.String _PerNo;
        partial void OnIdChanging(global::System.Int64 value);
        partial void OnIdChanged();
        partial void OnCardNumberChanging(global::System.String value);
        partial void OnCardNumberChanged();
        partial void OnPerNoChanging(global::System.String value);
        partial void OnPerNoChanged();

        #endregion
    }
    
    [global::System.Data.Entity.Core.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="LogHistory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class LogHistory : EntityObject {
        #region Factory Method
    
        /// <summary>
        /// Create a new LogHistory object.
        /// </summary>
        /// <param name="logId">Initial value of the LogId property.</param>
        /// <param name="logDateTime">Initial value of the LogDateTime property.</param>
        /// <param name="userId">Initial value of the UserId property.</param>
        /// <param name="logDescription">Initial value of the LogDescription property.</param>
        public static LogHistory CreateLogHistory(global::System.Int64 logId, global::System.DateTime logDateTime, global::System.Int32 userId, global::System.String logDescription) {
            LogHistory logHistory = new LogHistory();
            logHistory.LogId = logId;
            logHistory.LogDateTime = logDateTime;
            logHistory.UserId = userId;
            logHistory.LogDescription = logDescription;
            return logHistory;
        }

        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 LogId {
            get {
                return _LogId;
            }
            set {
                if (_LogId != value) {
                    OnLogIdChanging(value);
                    ReportPropertyChanging("LogId");
                    _LogId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("LogId");
                    OnLogIdChanged();
                }
            }
        }
        private global::System.Int64 _LogId;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime LogDateTime {
            get {
                return _LogDateTime;
            }
            set {
                OnLogDateTimeChanging(value);
                ReportPropertyChanging("LogDateTime");
                _LogDateTime = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LogDateTime");
                OnLogDateTimeChanged();
            }
        }
        private global::System.DateTime _LogDateTime;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 UserId {
            get {
                return _UserId;
            }
            set {
                OnUserIdChanging(value);
                ReportPropertyChanging("UserId");
                _UserId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("UserId");
                OnUserIdChanged();
            }
        }
        private global::System.Int32 _UserId;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String LogDescription {
            get {
                return _LogDescription;
            }
            set {
                OnLogDescriptionChanging(value);
                ReportPropertyChanging("LogDescription");
                _LogDescription = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("LogDescription");
                OnLogDescriptionChanged();
            }
        }
        private global::System.String _LogDescription;
        partial void OnLogIdChanging(global::System.Int64 value);
        partial void OnLogIdChanged();
        partial void OnLogDateTimeChanging(global::System.DateTime value);
        partial void OnLogDateTimeChanged();
        partial void OnUserIdChanging(global::System.Int32 value);
        partial void OnUserIdChanged();
        partial void OnLogDescriptionChanging(global::System.String value);
        partial void OnLogDescriptionChanged();

        #endregion
    }
    
    [global::System.Data.Entity.Core.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="MultiServiceSetting")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class MultiServiceSetting : EntityObject {
        #region Factory Method
    
        /// <summary>
        /// Create a new MultiServiceSetting object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="serviceName">Initial value of the ServiceName property.</param>
        /// <param name="aliasName">Initial value of the AliasName property.</param>
        /// <param name="port">Initial value of the Port property.</param>
        /// <param name="ipAddress">Initial value of the IpAddress property.</param>
        /// <param name="isActive">Initial value of the IsActive property.</param>
        /// <param name="dBConnectionString">Initial value of the DBConnectionString property.</param>
        /// <param name="clockPushDatas">Initial value of the ClockPushDatas property.</param>
        public static MultiServiceSetting CreateMultiServiceSetting(global::System.Int32 id, global::System.String serviceName, global::System.String aliasName, global::System.Int32 port, global::System.String ipAddress, global::System.Boolean isActive, global::System.String dBConnectionString, global::System.String clockPushDatas) {
            MultiServiceSetting multiServiceSetting = new MultiServiceSetting();
            multiServiceSetting.Id = id;
            multiServiceSetting.ServiceName = serviceName;
            multiServiceSetting.AliasName = aliasName;
            multiServiceSetting.Port = port;
            multiServiceSetting.IpAddress = ipAddress;
            multiServiceSetting.IsActive = isActive;
            multiServiceSetting.DBConnectionString = dBConnectionString;
            multiServiceSetting.ClockPushDatas = clockPushDatas;
            return multiServiceSetting;
        }

        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Id {
            get {
                return _Id;
            }
            set {
                if (_Id != value) {
                    OnIdChanging(value);
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                    OnIdChanged();
                }
            }
        }
        private global::System.Int32 _Id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ServiceName {
            get {
                return _ServiceName;
            }
            set {
                OnServiceNameChanging(value);
                ReportPropertyChanging("ServiceName");
                _ServiceName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ServiceName");
                OnServiceNameChanged();
            }
        }
        private global::System.String _ServiceName;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AliasName {
            get {
                return _AliasName;
            }
            set {
                OnAliasNameChanging(value);
                ReportPropertyChanging("AliasName");
                _AliasName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("AliasName");
                OnAliasNameChanged();
            }
        }
        private global::System.String _AliasName;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Port {
            get {
                return _Port;
            }
            set {
                OnPortChanging(value);
                ReportPropertyChanging("Port");
                _Port = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Port");
                OnPortChanged();
            }
        }
        private global::System.Int32 _Port;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String IpAddress {
            get {
                return _IpAddress;
            }
            set {
                OnIpAddressChanging(value);
                ReportPropertyChanging("IpAddress");
                _IpAddress = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("IpAddress");
                OnIpAddressChanged();
            }
        }
        private global::System.String _IpAddress;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsActive {
            get {
                return _IsActive;
            }
            set {
                OnIsActiveChanging(value);
                ReportPropertyChanging("IsActive");
                _IsActive = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsActive");
                OnIsActiveChanged();
            }
        }
        private global::System.Boolean _IsActive;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String DBConnectionString {
            get {
                return _DBConnectionString;
            }
            set {
                OnDBConnectionStringChanging(value);
                ReportPropertyChanging("DBConnectionString");
                _DBConnectionString = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("DBConnectionString");
                OnDBConnectionStringChanged();
            }
        }
        private global::System.String _DBConnectionString;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ClockPushDatas {
            get {
                return _ClockPushDatas;
            }
            set {
                OnClockPushDatasChanging(value);
                ReportPropertyChanging("ClockPushDatas");
                _ClockPushDatas = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ClockPushDatas");
                OnClockPushDatasChanged();
            }
        }
        private global::System.String _ClockPushDatas;
        partial void OnIdChanging(global::System.Int32 value);
        partial void OnIdChanged();
        partial void OnServiceNameChanging(global::System.String value);
        partial void OnServiceNameChanged();
        partial void OnAliasNameChanging(global::System.String value);
        partial void OnAliasNameChanged();
        partial void OnPortChanging(global::System.Int32 value);
        partial void OnPortChanged();
        partial void OnIpAddressChanging(global::System.String value);
        partial void OnIpAddressChanged();
        partial void OnIsActiveChanging(global::System.Boolean value);
        partial void OnIsActiveChanged();
        partial void OnDBConnectionStringChanging(global::System.String value);
        partial void OnDBConnectionStringChanged();
        partial void OnClockPushDatasChanging(global::System.String value);
        partial void OnClockPushDatasChanged();

        #endregion
    }
    
    [global::System.Data.Entity.Core.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="OfficialHoliday")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class OfficialHoliday : EntityObject {
        #region Factory Method
    
        /// <summary>
        /// Create a new OfficialHoliday object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="description">Initial value of the Description property.</param>
        /// <param name="addedManual">Initial value of the AddedManual property.</param>
        public static OfficialHoliday CreateOfficialHoliday(global::System.Int32 id, global::System.String description, global::System.Boolean addedManual) {
            OfficialHoliday officialHoliday = new OfficialHoliday();
            officialHoliday.Id = id;
            officialHoliday.Description = description;
            officialHoliday.AddedManual = addedManual;
            return officialHoliday;
        }

        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Id {
            get {
                return _Id;
            }
            set {
                if (_Id != value) {
                    OnIdChanging(value);
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                    OnIdChanged();
                }
            }
        }
        private global::System.Int32 _Id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> Date {
            get {
                return _Date;
            }
            set {
                OnDateChanging(value);
                ReportPropertyChanging("Date");
                _Date = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Date");
                OnDateChanged();
            }
        }
        private Nullable<global::System.DateTime> _Date;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Description {
            get {
                return _Description;
            }
            set {
                OnDescriptionChanging(value);
                ReportPropertyChanging("Description");
                _Description = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Description");
                OnDescriptionChanged();
            }
        }
        private global::System.String _Description;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean AddedManual {
            get {
                return _AddedManual;
            }
            set {
                OnAddedManualChanging(value);
                ReportPropertyChanging("AddedManual");
                _AddedManual = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("AddedManual");
                OnAddedManualChanged();
            }
        }
        private global::System.Boolean _AddedManual;
        partial void OnIdChanging(global::System.Int32 value);
        partial void OnIdChanged();
        partial void OnDateChanging(Nullable<global::System.DateTime> value);
        partial void OnDateChanged();
        partial void OnDescriptionChanging(global::System.String value);
        partial void OnDescriptionChanged();
        partial void OnAddedManualChanging(global::System.Boolean value);
        partial void OnAddedManualChanged();

        #endregion
    }
    
    [global::System.Data.Entity.Core.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="PersonItem")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class PersonItem : EntityObject {
        #region Factory Method
    
        /// <summary>
        /// Create a new PersonItem object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="personCode">Initial value of the PersonCode property.</param>
        /// <param name="firstName">Initial value of the FirstName property.</param>
        /// <param name="lastName">Initial value of the LastName property.</param>
        public static PersonItem CreatePersonItem(global::System.Int32 id, global::System.String personCode, global::System.String firstName, global::System.String lastName) {
            PersonItem personItem = new PersonItem();
            personItem.Id = id;
            personItem.PersonCode = personCode;
            personItem.FirstName = firstName;
            personItem.LastName = lastName;
            return personItem;
        }

        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Id {
            get {
                return _Id;
            }
            set {
                if (_Id != value) {
                    OnIdChanging(value);
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                    OnIdChanged();
                }
            }
        }
        private global::System.Int32 _Id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String PersonCode {
            get {
                return _PersonCode;
            }
            set {
                if (_PersonCode != value) {
                    OnPersonCodeChanging(value);
                    ReportPropertyChanging("PersonCode");
                    _PersonCode = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("PersonCode");
                    OnPersonCodeChanged();
                }
            }
        }
        private global::System.String _PersonCode;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String FirstName {
            get {
                return _FirstName;
            }
            set {
                if (_FirstName != value) {
                    OnFirstNameChanging(value);
                    ReportPropertyChanging("FirstName");
                    _FirstName = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("FirstName");
                    OnFirstNameChanged();
                }
            }
        }
        private global::System.String _FirstName;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String LastName {
            get {
                return _LastName;
            }
            set {
                if (_LastName != value) {
                    OnLastNameChanging(value);
                    ReportPropertyChanging("LastName");
                    _LastName = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("LastName");
                    OnLastNameChanged();
                }
            }
        }
        private global::System.String _LastName;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public byte[] PersonImage {
            get {
                return StructuralObject.GetValidValue(_PersonImage);
            }
            set {
                OnPersonImageChanging(value);
                ReportPropertyChanging("PersonImage");
                _PersonImage = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("PersonImage");
                OnPersonImageChanged();
            }
        }
        private byte[] _PersonImage;
        partial void OnIdChanging(global::System.Int32 value);
        partial void OnIdChanged();
        partial void OnPersonCodeChanging(global::System.String value);
        partial void OnPersonCodeChanged();
        partial void OnFirstNameChanging(global::System.String value);
        partial void OnFirstNameChanged();
        partial void OnLastNameChanging(global::System.String value);
        partial void OnLastNameChanged();
        partial void OnPersonImageChanging(byte[] value);
        partial void OnPersonImageChanged();

        #endregion
    }
    
    [global::System.Data.Entity.Core.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="SendJobsCardsList")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class SendJobsCardsList : EntityObject {
        #region Factory Method
    
        /// <summary>
        /// Create a new SendJobsCardsList object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="sendValidCardsListId">Initial value of the SendValidCardsListId property.</param>
        /// <param name="cardNumber">Initial value of the CardNumber property.</param>
        public static SendJobsCardsList CreateSendJobsCardsList(global::System.Int32 id, global::System.Int32 sendValidCardsListId, global::System.String cardNumber) {
            SendJobsCardsList sendJobsCardsList = new SendJobsCardsList();
            sendJobsCardsList.id = id;
            sendJobsCardsList.SendValidCardsListId = sendValidCardsListId;
            sendJobsCardsList.CardNumber = cardNumber;
            return sendJobsCardsList;
        }

        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 id {
            get {
                return _id;
            }
            set {
                if (_id != value) {
                    OnidChanging(value);
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                    OnidChanged();
                }
            }
        }
        private global::System.Int32 _id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 SendValidCardsListId {
            get {
                return _SendValidCardsListId;
            }
            set {
                OnSendValidCardsListIdChanging(value);
                ReportPropertyChanging("SendValidCardsListId");
                _SendValidCardsListId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("SendValidCardsListId");
                OnSendValidCardsListIdChanged();
            }
        }
        private global::System.Int32 _SendValidCardsListId;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String CardNumber {
            get {
                return _CardNumber;
            }
            set {
                OnCardNumberChanging(value);
                ReportPropertyChanging("CardNumber");
                _CardNumber = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("CardNumber");
                OnCardNumberChanged();
            }
        }
        private global::System.String _CardNumber;
        partial void OnidChanging(global::System.Int32 value);
        partial void OnidChanged();
        partial void OnSendValidCardsListIdChanging(global::System.Int32 value);
        partial void OnSendValidCardsListIdChanged();
        partial void OnCardNumberChanging(global::System.String value);
        partial void OnCardNumberChanged();

        #endregion
        #region Navigation Properties
    
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK_SendJobsCardsList_SendValidCardsJobs", "SendValidCardsJobs")]
        public SendValidCardsJobs SendValidCardsJobs {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<SendValidCardsJobs>("EOSDBModel.FK_SendJobsCardsList_SendValidCardsJobs", "SendValidCardsJobs").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<SendValidCardsJobs>("EOSDBModel.FK_SendJobsCardsList_SendValidCardsJobs", "SendValidCardsJobs").Value = value;
            }
        }
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<SendValidCardsJobs> SendValidCardsJobsReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<SendValidCardsJobs>("EOSDBModel.FK_SendJobsCardsList_SendValidCardsJobs", "SendValidCardsJobs");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<SendValidCardsJobs>("EOSDBModel.FK_SendJobsCardsList_SendValidCardsJobs", "SendValidCardsJobs", value);
                }
            }
        }

        #endregion
    }
    
    [global::System.Data.Entity.Core.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="SendJobsCLocksList")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class SendJobsCLocksList : EntityObject {
        #region Factory Method
    
        /// <summary>
        /// Create a new SendJobsCLocksList object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="sendJobId">Initial value of the SendJobId property.</param>
        /// <param name="hardwareId">Initial value of the HardwareId property.</param>
        public static SendJobsCLocksList CreateSendJobsCLocksList(global::System.Int32 id, global::System.Int32 sendJobId, global::System.Int32 hardwareId) {
            SendJobsCLocksList sendJobsCLocksList = new SendJobsCLocksList();
            sendJobsCLocksList.id = id;
            sendJobsCLocksList.SendJobId = sendJobId;
            sendJobsCLocksList.HardwareId = hardwareId;
            return sendJobsCLocksList;
        }

        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 id {
            get {
                return _id;
            }
            set {
                if (_id != value) {
                    OnidChanging(value);
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                    OnidChanged();
                }
            }
        }
        private global::System.Int32 _id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 SendJobId {
            get {
                return _SendJobId;
            }
            set {
                OnSendJobIdChanging(value);
                ReportPropertyChanging("SendJobId");
                _SendJobId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("SendJobId");
                OnSendJobIdChanged();
            }
        }
        private global::System.Int32 _SendJobId;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 HardwareId {
            get {
                return _HardwareId;
            }
            set {
                OnHardwareIdChanging(value);
                ReportPropertyChanging("HardwareId");
                _HardwareId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareId");
                OnHardwareIdChanged();
            }
        }
        private global::System.Int32 _HardwareId;
        partial void OnidChanging(global::System.Int32 value);
        partial void OnidChanged();
        partial void OnSendJobIdChanging(global::System.Int32 value);
        partial void OnSendJobIdChanged();
        partial void OnHardwareIdChanging(global::System.Int32 value);
        partial void OnHardwareIdChanged();

        #endregion
        #region Navigation Properties
    
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK_SendJobsCLocksList_SendJobsCLocksList", "SendValidCardsJobs")]
        public SendValidCardsJobs SendValidCardsJobs {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<SendValidCardsJobs>("EOSDBModel.FK_SendJobsCLocksList_SendJobsCLocksList", "SendValidCardsJobs").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<SendValidCardsJobs>("EOSDBModel.FK_SendJobsCLocksList_SendJobsCLocksList", "SendValidCardsJobs").Value = value;
            }
        }
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<SendValidCardsJobs> SendValidCardsJobsReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<SendValidCardsJobs>("EOSDBModel.FK_SendJobsCLocksList_SendJobsCLocksList", "SendValidCardsJobs");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<SendValidCardsJobs>("EOSDBModel.FK_SendJobsCLocksList_SendJobsCLocksList", "SendValidCardsJobs", value);
                }
            }
        }

        #endregion
    }
    
    #endregion
}
