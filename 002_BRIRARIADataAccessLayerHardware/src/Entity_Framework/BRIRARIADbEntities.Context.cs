/*
 * Exposes one database model as an Entity Framework ObjectContext. It offers one ObjectSet
 * property per entity set for querying and tracking, plus one AddTo method per set that queues a
 * new entity for insertion. Each property and its matching AddTo method name the same entity set
 * by string, so both reach the same set in the container "EOSDBEntities". All three constructors
 * bind the context to that container and switch lazy loading on. Entities queued by AddTo methods
 * or changed through the sets reach the database only when SaveChanges is called on this context.
 */
namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Data.Entity.SqlServer;
    using System.Xml.Serialization;

    /// <summary>
    /// ObjectContext is disposable, and disposing an instance releases its connection and drops
    /// every entity it tracks. Each instance keeps its own cached sets and change tracker, so
    /// entities loaded in one context are unknown to another.
    /// </summary>
    public class EOSDBEntities : ObjectContext
    {
        /// <summary>
        /// Each backing field stays null until its property is first read, so a context builds
        /// ObjectSets only for the entity sets it actually touches.
        /// </summary>
        private ObjectSet<ClockRecord> _ClockRecord;
        private ObjectSet<ClockRecord4Monitoring> _ClockRecord4Monitoring;
        private ObjectSet<Connection> _Connection;
        private ObjectSet<DBExport> _DBExport;
        private ObjectSet<DBExportField> _DBExportField;
        private ObjectSet<Hardware> _Hardware;
        private ObjectSet<HardwareGroup> _HardwareGroup;
        private ObjectSet<HardwareParkingSetting> _HardwareParkingSetting;
        private ObjectSet<HardwareReadSchedule> _HardwareReadSchedule;
        private ObjectSet<SendJobsCardsList> _SendJobsCardsList;
        private ObjectSet<SendJobsCLocksList> _SendJobsCLocksList;
        private ObjectSet<SendValidCardsJobs> _SendValidCardsJobs;
        private ObjectSet<ServiceExportApplication> _ServiceExportApplication;
        private ObjectSet<ServiceExportApplicationGetRecord> _ServiceExportApplicationGetRecord;
        private ObjectSet<ServiceExportApplicationHardware> _ServiceExportApplicationHardware;
        private ObjectSet<Settings> _Settings;
        private ObjectSet<TibboAddressBook> _TibboAddressBook;
        private ObjectSet<UserHardware> _UserHardware;
        private ObjectSet<WinKart> _WinKart;
        private ObjectSet<IOApprovedlist> _IOApprovedlists;
        private ObjectSet<PrivalinTimeAttendance> _PrivalinTimeAttendances;
        private ObjectSet<SpecialCard> _SpecialCards;
        private ObjectSet<HardwareUpdateType> _HardwareUpdateTypes;
        private ObjectSet<LogHistory> _LogHistories;
        private ObjectSet<vwHardware> _vwHardwares;
        private ObjectSet<HardwareUpdateSetting> _HardwareUpdateSettings;
        private ObjectSet<HardwareUpdateSetting_Detail> _HardwareUpdateSetting_Detail;
        private ObjectSet<HardwareUpdateSetting_Detail_History> _HardwareUpdateSetting_Detail_History;
        private ObjectSet<ClockRecordForUnsuccessful> _ClockRecordForUnsuccessfuls;
        private ObjectSet<VirtualHardwareMap> _VirtualHardwareMaps;
        private ObjectSet<PersonItem> _PersonItems;
        private ObjectSet<OfficialHoliday> _OfficialHolidays;

        private ObjectSet<MultiServiceSetting> _MultiServiceSettings;

        private ObjectSet<User> _Users;


        /// <summary>
        /// The "name=EOSDBEntities" form looks the connection up in the application configuration,
        /// so this constructor needs that entry to exist. The second argument sets the default
        /// container used to resolve the unqualified set names below.
        /// </summary>
        public EOSDBEntities() : base("name=EOSDBEntities", "EOSDBEntities")
        {
            // Set in all three constructors so that reading a navigation property on a tracked
            // entity queries for the related rows. With it off, those properties stay unloaded
            // until Include or Load is used.
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Accepts either a full entity connection string (provider, provider connection string and
        /// metadata) or a name= reference. The container name is fixed just as in the other
        /// constructors.
        /// </summary>
        public EOSDBEntities(string connectionString) : base(connectionString, "EOSDBEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Called by the EntityContextModel factories, which assemble the EntityConnection from
        /// embedded model metadata and a SQL Server provider string.
        /// </summary>
        public EOSDBEntities(EntityConnection connection) : base(connection, "EOSDBEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Every set property follows this pattern: the first read calls CreateObjectSet with the
        /// entity set name and caches the result, and later reads return the same instance.
        /// Queries, Attach and DeleteObject through the property therefore share one tracked set.
        /// </summary>
        public ObjectSet<ClockRecord> ClockRecord
        {
            get
            {
                // A null field means the set has not yet been created for this context. Nothing
                // resets it, so once created the same ObjectSet serves the context for its whole
                // lifetime.
                if (this._ClockRecord == null)
                {
                    // The string must equal an entity set name in the container. An unknown name
                    // makes CreateObjectSet throw, and that happens on the first read of the
                    // property, not at construction.
                    this._ClockRecord = base.CreateObjectSet<ClockRecord>("ClockRecord");
                }
                return this._ClockRecord;
            }
        }

        /// <summary>
        /// The set name "ClockRecord4Monitoring" is also used by AddToClockRecord4Monitoring, so
        /// the two strings must change together.
        /// </summary>
        public ObjectSet<ClockRecord4Monitoring> ClockRecord4Monitoring
        {
            get
            {
                if (this._ClockRecord4Monitoring == null)
                {
                    this._ClockRecord4Monitoring = base.CreateObjectSet<ClockRecord4Monitoring>("ClockRecord4Monitoring");
                }
                return this._ClockRecord4Monitoring;
            }
        }

        /// <summary>
        /// This property hides ObjectContext.Connection, so ctx.Connection on an EOSDBEntities
        /// variable yields the entity set. The underlying EntityConnection is reached only through
        /// a reference typed as ObjectContext.
        /// </summary>
        public ObjectSet<Connection> Connection
        {
            get
            {
                if (this._Connection == null)
                {
                    this._Connection = base.CreateObjectSet<Connection>("Connection");
                }
                return this._Connection;
            }
        }

        /// <summary>
        /// Reading DBExport and then DBExportField creates two independent ObjectSets, each cached
        /// separately, so neither read triggers the other.
        /// </summary>
        public ObjectSet<DBExport> DBExport
        {
            get
            {
                if (this._DBExport == null)
                {
                    this._DBExport = base.CreateObjectSet<DBExport>("DBExport");
                }
                return this._DBExport;
            }
        }

        public ObjectSet<DBExportField> DBExportField
        {
            get
            {
                if (this._DBExportField == null)
                {
                    this._DBExportField = base.CreateObjectSet<DBExportField>("DBExportField");
                }
                return this._DBExportField;
            }
        }

        public ObjectSet<Hardware> Hardware
        {
            get
            {
                if (this._Hardware == null)
                {
                    this._Hardware = base.CreateObjectSet<Hardware>("Hardware");
                }
                return this._Hardware;
            }
        }

        /// <summary>
        /// Every read after the first returns the cached instance, so a MergeOption set on it
        /// persists for later queries through this property in the same context.
        /// </summary>
        public ObjectSet<HardwareGroup> HardwareGroup
        {
            get
            {
                if (this._HardwareGroup == null)
                {
                    this._HardwareGroup = base.CreateObjectSet<HardwareGroup>("HardwareGroup");
                }
                return this._HardwareGroup;
            }
        }

        public ObjectSet<HardwareParkingSetting> HardwareParkingSetting
        {
            get
            {
                if (this._HardwareParkingSetting == null)
                {
                    this._HardwareParkingSetting = base.CreateObjectSet<HardwareParkingSetting>("HardwareParkingSetting");
                }
                return this._HardwareParkingSetting;
            }
        }

        public ObjectSet<HardwareReadSchedule> HardwareReadSchedule
        {
            get
            {
                if (this._HardwareReadSchedule == null)
                {
                    this._HardwareReadSchedule = base.CreateObjectSet<HardwareReadSchedule>("HardwareReadSchedule");
                }
                return this._HardwareReadSchedule;
            }
        }

        /// <summary>
        /// SendJobsCardsList, SendJobsCLocksList and SendValidCardsJobs are separate sets. Each set
        /// name string matches its property name exactly, including the capital L in
        /// SendJobsCLocksList.
        /// </summary>
        public ObjectSet<SendJobsCardsList> SendJobsCardsList
        {
            get
            {
                if (this._SendJobsCardsList == null)
                {
                    this._SendJobsCardsList = base.CreateObjectSet<SendJobsCardsList>("SendJobsCardsList");
                }
                return this._SendJobsCardsList;
            }
        }

        public ObjectSet<SendJobsCLocksList> SendJobsCLocksList
        {
            get
            {
                if (this._SendJobsCLocksList == null)
                {
                    this._SendJobsCLocksList = base.CreateObjectSet<SendJobsCLocksList>("SendJobsCLocksList");
                }
                return this._SendJobsCLocksList;
            }
        }

        public ObjectSet<SendValidCardsJobs> SendValidCardsJobs
        {
            get
            {
                if (this._SendValidCardsJobs == null)
                {
                    this._SendValidCardsJobs = base.CreateObjectSet<SendValidCardsJobs>("SendValidCardsJobs");
                }
                return this._SendValidCardsJobs;
            }
        }

        /// <summary>
        /// ServiceExportApplication, ServiceExportApplicationGetRecord and
        /// ServiceExportApplicationHardware are three distinct sets. Each has its own cached field,
        /// so reading one never creates the others.
        /// </summary>
        public ObjectSet<ServiceExportApplication> ServiceExportApplication
        {
            get
            {
                if (this._ServiceExportApplication == null)
                {
                    this._ServiceExportApplication = base.CreateObjectSet<ServiceExportApplication>("ServiceExportApplication");
                }
                return this._ServiceExportApplication;
            }
        }

        public ObjectSet<ServiceExportApplicationGetRecord> ServiceExportApplicationGetRecord
        {
            get
            {
                if (this._ServiceExportApplicationGetRecord == null)
                {
                    this._ServiceExportApplicationGetRecord = base.CreateObjectSet<ServiceExportApplicationGetRecord>("ServiceExportApplicationGetRecord");
                }
                return this._ServiceExportApplicationGetRecord;
            }
        }

        public ObjectSet<ServiceExportApplicationHardware> ServiceExportApplicationHardware
        {
            get
            {
                if (this._ServiceExportApplicationHardware == null)
                {
                    this._ServiceExportApplicationHardware = base.CreateObjectSet<ServiceExportApplicationHardware>("ServiceExportApplicationHardware");
                }
                return this._ServiceExportApplicationHardware;
            }
        }

        /// <summary>
        /// The cached ObjectSet holds no rows itself. Queries on Settings run against the database
        /// each time they are enumerated.
        /// </summary>
        public ObjectSet<Settings> Settings
        {
            get
            {
                if (this._Settings == null)
                {
                    this._Settings = base.CreateObjectSet<Settings>("Settings");
                }
                return this._Settings;
            }
        }

        public ObjectSet<TibboAddressBook> TibboAddressBook
        {
            get
            {
                if (this._TibboAddressBook == null)
                {
                    this._TibboAddressBook = base.CreateObjectSet<TibboAddressBook>("TibboAddressBook");
                }
                return this._TibboAddressBook;
            }
        }

        public ObjectSet<UserHardware> UserHardware
        {
            get
            {
                if (this._UserHardware == null)
                {
                    this._UserHardware = base.CreateObjectSet<UserHardware>("UserHardware");
                }
                return this._UserHardware;
            }
        }

        public ObjectSet<WinKart> WinKart
        {
            get
            {
                if (this._WinKart == null)
                {
                    this._WinKart = base.CreateObjectSet<WinKart>("WinKart");
                }
                return this._WinKart;
            }
        }

        /// <summary>
        /// From here on most set names are plural while the element types stay singular, as with
        /// IOApprovedlist in set "IOApprovedlists". The string follows the set, not the type.
        /// </summary>
        public ObjectSet<IOApprovedlist> IOApprovedlists
        {
            get
            {
                if (this._IOApprovedlists == null)
                {
                    this._IOApprovedlists = base.CreateObjectSet<IOApprovedlist>("IOApprovedlists");
                }
                return this._IOApprovedlists;
            }
        }

        public ObjectSet<PrivalinTimeAttendance> PrivalinTimeAttendances
        {
            get
            {
                if (this._PrivalinTimeAttendances == null)
                {
                    this._PrivalinTimeAttendances = base.CreateObjectSet<PrivalinTimeAttendance>("PrivalinTimeAttendances");
                }
                return this._PrivalinTimeAttendances;
            }
        }

        /// <summary>
        /// Holds SpecialCard entities. Their SpicialCardTyepInText label is computed in the entity
        /// class and is not one of the set's mapped columns.
        /// </summary>
        public ObjectSet<SpecialCard> SpecialCards
        {
            get
            {
                if (this._SpecialCards == null)
                {
                    this._SpecialCards = base.CreateObjectSet<SpecialCard>("SpecialCards");
                }
                return this._SpecialCards;
            }
        }

        public ObjectSet<HardwareUpdateType> HardwareUpdateTypes
        {
            get
            {
                if (this._HardwareUpdateTypes == null)
                {
                    this._HardwareUpdateTypes = base.CreateObjectSet<HardwareUpdateType>("HardwareUpdateTypes");
                }
                return this._HardwareUpdateTypes;
            }
        }

        public ObjectSet<LogHistory> LogHistories
        {
            get
            {
                if (this._LogHistories == null)
                {
                    this._LogHistories = base.CreateObjectSet<LogHistory>("LogHistories");
                }
                return this._LogHistories;
            }
        }

        public ObjectSet<vwHardware> vwHardwares
        {
            get
            {
                if (this._vwHardwares == null)
                {
                    this._vwHardwares = base.CreateObjectSet<vwHardware>("vwHardwares");
                }
                return this._vwHardwares;
            }
        }

        /// <summary>
        /// HardwareUpdateSettings, HardwareUpdateSetting_Detail and
        /// HardwareUpdateSetting_Detail_History are three separate sets, each created and cached
        /// independently on first read.
        /// </summary>
        public ObjectSet<HardwareUpdateSetting> HardwareUpdateSettings
        {
            get
            {
                if (this._HardwareUpdateSettings == null)
                {
                    this._HardwareUpdateSettings = base.CreateObjectSet<HardwareUpdateSetting>("HardwareUpdateSettings");
                }
                return this._HardwareUpdateSettings;
            }
        }

        /// <summary>
        /// Here the set name equals the type name, with no plural suffix, unlike
        /// HardwareUpdateSettings just above. The same holds for the _Detail_History set below.
        /// </summary>
        public ObjectSet<HardwareUpdateSetting_Detail> HardwareUpdateSetting_Detail
        {
            get
            {
                if (this._HardwareUpdateSetting_Detail == null)
                {
                    this._HardwareUpdateSetting_Detail = base.CreateObjectSet<HardwareUpdateSetting_Detail>("HardwareUpdateSetting_Detail");
                }
                return this._HardwareUpdateSetting_Detail;
            }
        }

        public ObjectSet<HardwareUpdateSetting_Detail_History> HardwareUpdateSetting_Detail_History
        {
            get
            {
                if (this._HardwareUpdateSetting_Detail_History == null)
                {
                    this._HardwareUpdateSetting_Detail_History = base.CreateObjectSet<HardwareUpdateSetting_Detail_History>("HardwareUpdateSetting_Detail_History");
                }
                return this._HardwareUpdateSetting_Detail_History;
            }
        }

        public ObjectSet<ClockRecordForUnsuccessful> ClockRecordForUnsuccessfuls
        {
            get
            {
                if (this._ClockRecordForUnsuccessfuls == null)
                {
                    this._ClockRecordForUnsuccessfuls = base.CreateObjectSet<ClockRecordForUnsuccessful>("ClockRecordForUnsuccessfuls");
                }
                return this._ClockRecordForUnsuccessfuls;
            }
        }

        public ObjectSet<VirtualHardwareMap> VirtualHardwareMaps
        {
            get
            {
                if (this._VirtualHardwareMaps == null)
                {
                    this._VirtualHardwareMaps = base.CreateObjectSet<VirtualHardwareMap>("VirtualHardwareMaps");
                }
                return this._VirtualHardwareMaps;
            }
        }

        public ObjectSet<PersonItem> PersonItems
        {
            get
            {
                if (this._PersonItems == null)
                {
                    this._PersonItems = base.CreateObjectSet<PersonItem>("PersonItems");
                }
                return this._PersonItems;
            }
        }

        public ObjectSet<OfficialHoliday> OfficialHolidays
        {
            get
            {
                if (this._OfficialHolidays == null)
                {
                    this._OfficialHolidays = base.CreateObjectSet<OfficialHoliday>("OfficialHolidays");
                }
                return this._OfficialHolidays;
            }
        }

        public ObjectSet<MultiServiceSetting> MultiServiceSettings
        {
            get
            {
                if (this._MultiServiceSettings == null)
                {
                    this._MultiServiceSettings = base.CreateObjectSet<MultiServiceSetting>("MultiServiceSettings");
                }
                return this._MultiServiceSettings;
            }
        }

        /// <summary>
        /// Returns the set named "Users". AddToUsers resolves the same name against the container,
        /// so entities it queues belong to this same set.
        /// </summary>
        public ObjectSet<User> Users
        {
            get
            {
                if (this._Users == null)
                {
                    this._Users = base.CreateObjectSet<User>("Users");
                }
                return this._Users;
            }
        }


        /// <summary>
        /// AddObject marks the entity Added under set "ClockRecord", and no row is inserted until
        /// SaveChanges. An entity already tracked by another context makes AddObject throw.
        /// </summary>
        public void AddToClockRecord(ClockRecord clockRecord)
        {
            base.AddObject("ClockRecord", clockRecord);
        }

        public void AddToClockRecord4Monitoring(ClockRecord4Monitoring clockRecord4Monitoring)
        {
            base.AddObject("ClockRecord4Monitoring", clockRecord4Monitoring);
        }

        /// <summary>
        /// Queues a Connection entity into the entity set; despite the method name, it has nothing
        /// to do with the context's database connection.
        /// </summary>
        public void AddToConnection(Connection connection)
        {
            base.AddObject("Connection", connection);
        }

        public void AddToDBExport(DBExport dBExport)
        {
            base.AddObject("DBExport", dBExport);
        }

        public void AddToDBExportField(DBExportField dBExportField)
        {
            base.AddObject("DBExportField", dBExportField);
        }

        /// <summary>
        /// Equivalent to Hardware.AddObject(hardware) on the set property, but it works without
        /// creating the cached ObjectSet.
        /// </summary>
        public void AddToHardware(Hardware hardware)
        {
            base.AddObject("Hardware", hardware);
        }

        public void AddToHardwareGroup(HardwareGroup hardwareGroup)
        {
            base.AddObject("HardwareGroup", hardwareGroup);
        }

        public void AddToHardwareParkingSetting(HardwareParkingSetting hardwareParkingSetting)
        {
            base.AddObject("HardwareParkingSetting", hardwareParkingSetting);
        }

        public void AddToHardwareReadSchedule(HardwareReadSchedule hardwareReadSchedule)
        {
            base.AddObject("HardwareReadSchedule", hardwareReadSchedule);
        }

        public void AddToSendJobsCardsList(SendJobsCardsList sendJobsCardsList)
        {
            base.AddObject("SendJobsCardsList", sendJobsCardsList);
        }

        public void AddToSendJobsCLocksList(SendJobsCLocksList sendJobsCLocksList)
        {
            base.AddObject("SendJobsCLocksList", sendJobsCLocksList);
        }

        public void AddToSendValidCardsJobs(SendValidCardsJobs sendValidCardsJobs)
        {
            base.AddObject("SendValidCardsJobs", sendValidCardsJobs);
        }

        public void AddToServiceExportApplication(ServiceExportApplication serviceExportApplication)
        {
            base.AddObject("ServiceExportApplication", serviceExportApplication);
        }

        public void AddToServiceExportApplicationGetRecord(ServiceExportApplicationGetRecord serviceExportApplicationGetRecord)
        {
            base.AddObject("ServiceExportApplicationGetRecord", serviceExportApplicationGetRecord);
        }

        public void AddToServiceExportApplicationHardware(ServiceExportApplicationHardware serviceExportApplicationHardware)
        {
            base.AddObject("ServiceExportApplicationHardware", serviceExportApplicationHardware);
        }

        /// <summary>
        /// AddObject also adds any untracked related entities reachable through the object's
        /// navigation properties, so one call queues a whole graph of new objects.
        /// </summary>
        public void AddToSettings(Settings settings)
        {
            base.AddObject("Settings", settings);
        }

        public void AddToTibboAddressBook(TibboAddressBook tibboAddressBook)
        {
            base.AddObject("TibboAddressBook", tibboAddressBook);
        }

        public void AddToUserHardware(UserHardware userHardware)
        {
            base.AddObject("UserHardware", userHardware);
        }

        /// <summary>
        /// This method does no checks of its own. Required-value and key violations surface when
        /// the entity's setters run or when SaveChanges executes.
        /// </summary>
        public void AddToWinKart(WinKart winKart)
        {
            base.AddObject("WinKart", winKart);
        }

        /// <summary>
        /// The parameter type is singular while the set string is plural. The string has to stay
        /// "IOApprovedlists" to match the container.
        /// </summary>
        public void AddToIOApprovedlists(IOApprovedlist iOApprovedlist)
        {
            base.AddObject("IOApprovedlists", iOApprovedlist);
        }

        public void AddToPrivalinTimeAttendances(PrivalinTimeAttendance privalinTimeAttendance)
        {
            base.AddObject("PrivalinTimeAttendances", privalinTimeAttendance);
        }

        public void AddToSpecialCards(SpecialCard specialCard)
        {
            base.AddObject("SpecialCards", specialCard);
        }

        public void AddToHardwareUpdateTypes(HardwareUpdateType hardwareUpdateType)
        {
            base.AddObject("HardwareUpdateTypes", hardwareUpdateType);
        }

        /// <summary>
        /// The set string "LogHistories" is plural while the type is LogHistory. This method and
        /// the LogHistories property must keep the same string.
        /// </summary>
        public void AddToLogHistories(LogHistory logHistory)
        {
            base.AddObject("LogHistories", logHistory);
        }

        /// <summary>
        /// The method name keeps the lowercase set name vwHardwares after AddTo, so it follows the
        /// set rather than naming convention.
        /// </summary>
        public void AddTovwHardwares(vwHardware vwHardware)
        {
            base.AddObject("vwHardwares", vwHardware);
        }

        public void AddToHardwareUpdateSettings(HardwareUpdateSetting hardwareUpdateSetting)
        {
            base.AddObject("HardwareUpdateSettings", hardwareUpdateSetting);
        }

        public void AddToHardwareUpdateSetting_Detail(HardwareUpdateSetting_Detail hardwareUpdateSetting_Detail)
        {
            base.AddObject("HardwareUpdateSetting_Detail", hardwareUpdateSetting_Detail);
        }

        public void AddToHardwareUpdateSetting_Detail_History(HardwareUpdateSetting_Detail_History hardwareUpdateSetting_Detail_History)
        {
            base.AddObject("HardwareUpdateSetting_Detail_History", hardwareUpdateSetting_Detail_History);
        }

        public void AddToClockRecordForUnsuccessfuls(ClockRecordForUnsuccessful clockRecordForUnsuccessful)
        {
            base.AddObject("ClockRecordForUnsuccessfuls", clockRecordForUnsuccessful);
        }

        /// <summary>
        /// Targets set "VirtualHardwareMaps". AddObject rejects a null entity, so passing null
        /// throws before anything is tracked.
        /// </summary>
        public void AddToVirtualHardwareMaps(VirtualHardwareMap virtualHardwareMap)
        {
            base.AddObject("VirtualHardwareMaps", virtualHardwareMap);
        }

        public void AddToPersonItems(PersonItem personItem)
        {
            base.AddObject("PersonItems", personItem);
        }

        public void AddToOfficialHolidays(OfficialHoliday officialHoliday)
        {
            base.AddObject("OfficialHolidays", officialHoliday);
        }

        public void AddToMultiServiceSettings(MultiServiceSetting multiServiceSetting)
        {
            base.AddObject("MultiServiceSettings", multiServiceSetting);
        }

        /// <summary>
        /// Queues a User in set "Users". If SaveChanges fails, the entity stays Added in this
        /// context, so retrying the save attempts the insert again.
        /// </summary>
        public void AddToUsers(User user)
        {
            base.AddObject("Users", user);
        }
    }
}
