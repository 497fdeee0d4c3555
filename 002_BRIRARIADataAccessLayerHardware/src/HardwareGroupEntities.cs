namespace BRIRARIA.DataAccessLayer.Hardware
{
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Sql;
    using System.Data.SqlClient;
    using System.Collections;
    using System.Data.OleDb;
    
    /// <summary>
    /// One export-settings row that belongs to a single hardware group through HardwareGroupId and
    /// owns the DBExportField rows reached through Fields.
    /// </summary>
    [Table(Name = "dbo.DBExport")]
    public class DBExport
    {
        private int _dbExportId;
        private int _hardwareGroupId;
        private int _connectionType;
        private string _connectionString;

        private int _connectionTimeout;
        private string _tableName;
        private bool _useNewTable;
        private bool _isActive;
        private string _delimited;
        private bool _isVirtual;

        /// <summary>
        /// The constructor creates this set with callbacks that point each added field's DBExport
        /// at this object and clear it on removal, so it is never null on a constructed object.
        /// </summary>
        private EntitySet<DBExportField> _fields;
        /// <summary>
        /// Starts as an empty EntityRef, so HasLoadedOrAssignedValue is false and HardwareGroupId
        /// can be set freely until a group is attached or loaded.
        /// </summary>
        private EntityRef<HardwareGroup> _hardwareGroup;

        /// <summary>
        /// The database chooses this identity on insert and AutoSync.OnInsert copies it back after
        /// SubmitChanges. Until then it is 0, so a DBExportField attached to a new DBExport copies
        /// 0 into its own DBExportId at that moment.
        /// </summary>
        [Column(Storage = "_dbExportId", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int DBExportId
        {
            get { return this._dbExportId; }
            set
            {
                if (this._dbExportId != value)
                {
                    this._dbExportId = value;
                }
            }
        }

        [Column(Storage = "_hardwareGroupId", DbType = "Int NOT NULL")]
        public int HardwareGroupId
        {
            get { return this._hardwareGroupId; }
            set
            {
                if (this._hardwareGroupId != value)
                {
                    // The id may no longer drift from the referenced group. For example, after
                    // HardwareGroup is set to group 7, assigning 8 here throws, while assigning 7
                    // again does nothing because the outer check sees no change.
                    if (this._hardwareGroup.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this._hardwareGroupId = value;
                }
            }
        }

        [Column(Storage = "_connectionType", DbType = "Int NOT NULL")]
        public int ConnectionType
        {
            get { return this._connectionType; }
            set
            {
                if (this._connectionType != value)
                {
                    this._connectionType = value;
                }
            }
        }

        /// <summary>
        /// NOT NULL in the database, yet the constructor leaves the field null, so it must be
        /// assigned before an insert can succeed.
        /// </summary>
        [Column(Storage = "_connectionString", DbType = "NVarChar(200) NOT NULL", CanBeNull = false)]
        public string ConnectionString
        {
            get { return this._connectionString; }
            set
            {
                if (this._connectionString != value)
                {
                    this._connectionString = value;
                }
            }
        }

        /// <summary>
        /// CanBeNull=false adds nothing for an int, which cannot be null; a new DBExport holds 0
        /// here.
        /// </summary>
        [Column(Storage = "_connectionTimeout", DbType = "Int NOT NULL", CanBeNull = false)]
        public int ConnectionTimeout
        {
            get { return this._connectionTimeout; }
            set
            {
                if (this._connectionTimeout != value)
                {
                    this._connectionTimeout = value;
                }
            }
        }

        /// <summary>
        /// Like ConnectionString, this NOT NULL column starts null on a new object and must be set
        /// before insert.
        /// </summary>
        [Column(Storage = "_tableName", DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
        public string TableName
        {
            get { return this._tableName; }
            set
            {
                if (this._tableName != value)
                {
                    this._tableName = value;
                }
            }
        }

        /// <summary>
        /// A bool property over an Int column, in the same way as IsActive below.
        /// </summary>
        [Column(Storage = "_useNewTable", DbType = "Int NOT NULL")]
        public bool UseNewTable
        {
            get { return this._useNewTable; }
            set
            {
                if (this._useNewTable != value)
                {
                    this._useNewTable = value;
                }
            }
        }

        [Column(Storage = "_isActive", DbType = "Int NOT NULL")]
        public bool IsActive
        {
            get { return this._isActive; }
            set
            {
                if (this._isActive != value)
                {
                    this._isActive = value;
                }
            }
        }

        /// <summary>
        /// A Bit column; the constructor does not set it, so a new DBExport holds false.
        /// </summary>
        [Column(Storage = "_isVirtual", DbType = "bit NOT NULL default 0")]
        public bool IsVirtual
        {
            get { return this._isVirtual; }
            set
            {
                if (this._isVirtual != value)
                {
                    this._isVirtual = value;
                }
            }
        }


        /// <summary>
        /// CanBeNull is true, so unlike DBExportField.Delimited a null here is stored as NULL
        /// instead of being rejected by the column.
        /// </summary>
        [Column(Storage = "_delimited", DbType = "NVarChar(1) ", CanBeNull = true)]
        public string Delimited
        {
            get { return this._delimited; }
            set
            {
                if (this._delimited != value)
                {
                    this._delimited = value;
                }
            }
        }

        /// <summary>
        /// Children are the DBExportField rows whose DBExportId equals this DBExportId. The same
        /// association Name appears on DBExportField.DBExport, which lets the mapping pair the two
        /// ends.
        /// </summary>
        [Association(Name = "DBExport_DBExportField", Storage = "_fields", ThisKey = "DBExportId", OtherKey = "DBExportId")]
        public EntitySet<DBExportField> Fields
        {
            get { return this._fields; }
            // Assign replaces the contents of the existing set, so the EntitySet built in the
            // constructor, with its back-link callbacks, stays in the field.
            set { this._fields.Assign((IEnumerable<DBExportField>) value); }
        }

        /// <summary>
        /// The owning side of the foreign key to the group table; it mirrors
        /// HardwareGroup.DBExport, which names the same association.
        /// </summary>
        [Association(Name = "HardwareGroup_DBExport", Storage = "_hardwareGroup", ThisKey = "HardwareGroupId", OtherKey = "HardwareGroupId", IsForeignKey = true)]
        public HardwareGroup HardwareGroup
        {
            get { return this._hardwareGroup.Entity; }
            set
            {
                HardwareGroup previousValue = this._hardwareGroup.Entity;
                // The branch also runs on the first assignment while nothing is loaded, even when
                // the value equals the current entity, so a first assignment of null still marks
                // the reference as assigned and sets the id to 0.
                if (((previousValue != value)
                            || (this._hardwareGroup.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        // Clearing the entity first matters: Remove runs the group's remove
                        // callback, which sets this property to null, and with the entity already
                        // null and the flag set, that nested call sees no change and returns.
                        this._hardwareGroup.Entity = null;
                        previousValue.DBExport.Remove(this);
                    }
                    this._hardwareGroup.Entity = value;
                    if ((value != null))
                    {
                        // Add runs the group's add callback, which sets this property to the same
                        // group; since the entity was assigned just above, that nested call sees
                        // no change and the loop ends.
                        value.DBExport.Add(this);
                        // Written directly because the HardwareGroupId setter would throw now that
                        // the reference holds a value. For example, moving from group 4 to group 9
                        // leaves _hardwareGroupId at 9.
                        this._hardwareGroupId = value.HardwareGroupId;
                    }
                    else
                    {
                        // Detaching from every group leaves the foreign key at 0, not at the
                        // previous group's id.
                        this._hardwareGroupId = default(int);
                    }
                }
            }
        }

        /// <summary>
        /// Only the Fields set and the empty group reference are set up here; strings stay null,
        /// integers 0 and flags false until assigned.
        /// </summary>
        public DBExport()
        {
            this._fields = new EntitySet<DBExportField>(f => f.DBExport = this, f => f.DBExport = null);
            this._hardwareGroup = default(EntityRef<HardwareGroup>);
        }
    }

    /// <summary>
    /// One field row of an export, linked to its DBExport through DBExportId and the DBExport
    /// reference below.
    /// </summary>
    [Table(Name = "dbo.DBExportField")]
    public class DBExportField
    {
        private int _dbExportFieldId;
        private int _dbExportId;
        private string _dbFieldName;
        private string _dbFieldDataType;
        private int _dbFieldSize;
        private bool _dbFieldIsReadOnly;
        private bool _dbFieldIsKey;
        private int _fieldType;
        private int _isCompound;
        private int _isUniqueId;
        private string _delimited;
        private string _data;
        /// <summary>
        /// Starts as an empty EntityRef, so DBExportId stays freely settable until an export is
        /// attached or loaded.
        /// </summary>
        private EntityRef<DBExport> _dbExport;

        /// <summary>
        /// Database-generated identity, copied back into the field after insert in the same way as
        /// DBExport.DBExportId.
        /// </summary>
        [Column(Storage = "_dbExportFieldId", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int DBExportFieldId
        {
            get { return this._dbExportFieldId; }
            set
            {
                if (this._dbExportFieldId != value)
                {
                    this._dbExportFieldId = value;
                }
            }
        }

        /// <summary>
        /// Protected, so code outside this class and its subclasses changes the link through the
        /// DBExport property; the mapping still reads and writes the value through the Storage
        /// field.
        /// </summary>
        [Column(Storage = "_dbExportId", DbType = "Int NOT NULL")]
        protected int DBExportId
        {
            get { return this._dbExportId; }
            set
            {
                if (this._dbExportId != value)
                {
                    // Throws once the reference holds a value, so the raw id cannot disagree with
                    // the DBExport it points at.
                    if (this._dbExport.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this._dbExportId = value;
                }
            }
        }

        /// <summary>
        /// NOT NULL, but a new object holds null here until it is assigned.
        /// </summary>
        [Column(Storage = "_dbFieldName", DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
        public string DBFieldName
        {
            get { return this._dbFieldName; }
            set
            {
                if (this._dbFieldName != value)
                {
                    this._dbFieldName = value;
                }
            }
        }

        [Column(Storage = "_dbFieldDataType", DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
        public string DBFieldDataType
        {
            get { return this._dbFieldDataType; }
            set
            {
                if (this._dbFieldDataType != value)
                {
                    this._dbFieldDataType = value;
                }
            }
        }

        /// <summary>
        /// A new field holds 0 here until it is assigned.
        /// </summary>
        [Column(Storage = "_dbFieldSize", DbType = "Int NOT NULL")]
        public int DBFieldSize
        {
            get { return this._dbFieldSize; }
            set
            {
                if (this._dbFieldSize != value)
                {
                    this._dbFieldSize = value;
                }
            }
        }

        /// <summary>
        /// Bool properties over Int columns, as with DBFieldIsKey below.
        /// </summary>
        [Column(Storage = "_dbFieldIsReadOnly", DbType = "Int NOT NULL")]
        public bool DBFieldIsReadOnly
        {
            get { return this._dbFieldIsReadOnly; }
            set
            {
                if (this._dbFieldIsReadOnly != value)
                {
                    this._dbFieldIsReadOnly = value;
                }
            }
        }

        [Column(Storage = "_dbFieldIsKey", DbType = "Int NOT NULL")]
        public bool DBFieldIsKey
        {
            get { return this._dbFieldIsKey; }
            set
            {
                if (this._dbFieldIsKey != value)
                {
                    this._dbFieldIsKey = value;
                }
            }
        }

        [Column(Storage = "_fieldType", DbType = "Int NOT NULL")]
        public int FieldType
        {
            get { return this._fieldType; }
            set
            {
                if (this._fieldType != value)
                {
                    this._fieldType = value;
                }
            }
        }


        /// <summary>
        /// An int property rather than a bool, so any integer is stored as given; the column
        /// default of 0 applies only to rows inserted without this column.
        /// </summary>
        [Column(Storage = "_isCompound", DbType = "Int NOT NULL Default 0")]
        public int IsCompound
        {
            get { return this._isCompound; }
            set
            {
                if (this._isCompound != value)
                {
                    this._isCompound = value;
                }
            }
        }
        [Column(Storage = "_isUniqueId", DbType = "Int NOT NULL Default 0")]
        public int IsUniqueId
        {
            get { return this._isUniqueId; }
            set
            {
                if (this._isUniqueId != value)
                {
                    this._isUniqueId = value;
                }
            }
        }

        /// <summary>
        /// NOT NULL, unlike DBExport.Delimited which allows NULL; a new field holds null here until
        /// it is set.
        /// </summary>
        [Column(Storage = "_delimited", DbType = "NVarChar(1) NOT NULL")]
        public string Delimited
        {
            get { return this._delimited; }
            set
            {
                if (this._delimited != value)
                {
                    this._delimited = value;
                }
            }
        }

        /// <summary>
        /// No NOT NULL in the declared type, so this column may hold NULL, up to 200 characters
        /// otherwise.
        /// </summary>
        [Column(Storage = "_data", DbType = "NVarChar(200)")]
        public string Data
        {
            get { return this._data; }
            set
            {
                if (this._data != value)
                {
                    this._data = value;
                }
            }
        }

        /// <summary>
        /// The owning side of the DBExport_DBExportField association; it keeps DBExport.Fields and
        /// DBExportId in step with the same steps as DBExport.HardwareGroup.
        /// </summary>
        [Association(Name = "DBExport_DBExportField", Storage = "_dbExport", ThisKey = "DBExportId", OtherKey = "DBExportId", IsForeignKey = true)]
        public DBExport DBExport
        {
            get { return this._dbExport.Entity; }
            set
            {
                DBExport previousValue = this._dbExport.Entity;
                if (((previousValue != value) || (this._dbExport.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        this._dbExport.Entity = null;
                        // The export's remove callback sets this property to null; the entity was
                        // cleared just above, so that nested call finds no change.
                        previousValue.Fields.Remove(this);
                    }
                    this._dbExport.Entity = value;
                    if ((value != null))
                    {
                        // The add callback sets this property back to the same export, which the
                        // setter treats as no change because the entity is already assigned.
                        value.Fields.Add(this);
                        // Copies the export's current key. An export not yet inserted still has
                        // DBExportId 0, so this field also holds 0 at that point.
                        this._dbExportId = value.DBExportId;
                    }
                    else
                    {
                        // Detaching sets the foreign key to 0 rather than keeping the old export's
                        // id.
                        this._dbExportId = default(int);
                    }
                }
            }
        }

        /// <summary>
        /// Only resets the reference; this class owns no child collection, and its strings stay
        /// null until assigned.
        /// </summary>
        public DBExportField()
        {
            this._dbExport = default(EntityRef<DBExport>);
        }
    }


    class DbUpdateCommands
    {
        string _updateString = @"USE [EOSDB]
                                        GO                                        
                                        SET ANSI_NULLS ON
                                        GO
                                        SET QUOTED_IDENTIFIER ON
                                        GO
                                        CREATE TABLE [dbo].[ClockRecord4Monitoring](
	                                        [ClockRecordId] [int] IDENTITY(1,1) NOT NULL,
	                                        [HardwareGroupId] [int] NOT NULL,
	                                        [HardwareId] [int] NOT NULL,
	                                        [HardwareAddress] [int] NOT NULL,
	                                        [HardwareCode] [int] NOT NULL,
	                                        [RecordId] [bigint] NOT NULL,
	                                        [RecordDateTime] [datetime] NOT NULL,
	                                        [RecordRawData] [nvarchar](100) NOT NULL,
	                                        [WinKartIISP1] [int] NOT NULL,
	                                        [WinKartIISP2] [int] NOT NULL,
	                                        [ReadPointer] [int] NOT NULL,
                                        PRIMARY KEY CLUSTERED 
                                        (
	                                        [ClockRecordId] ASC
                                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, 
                                        ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                                        ) ON [PRIMARY]
                                        GO
                                        ALTER TABLE [dbo].[ClockRecord4Monitoring] ADD  DEFAULT ((-1)) FOR [ReadPointer]
                                        GO";
    }
    /// <summary>
    /// Rows of a read model with eight text, number and time columns. No member is marked
    /// IsPrimaryKey, so a DataContext can query these rows but cannot insert, update or delete them
    /// through SubmitChanges.
    /// </summary>
    [Table(Name = "dbo.vwFirmwareUpdateHistories")]
    public class FirmwareUpdateHistory
    {
        private string _HardwareTypesName;

        private string _HardwareName;

        private string _HardwareGroupName;

        private string _UpdateStartTime;

        private string _UpdateEndTime;

        private int _UsedFirmwareVersion;

        private System.DateTime _LastUpdateDateTime;

        private string _Status;

        [Column(Storage = "_HardwareTypesName", DbType = "varchar(50)")]
        public string HardwareTypesName
        {
            get
            {
                return this._HardwareTypesName;
            }
            set
            {
                if ((this._HardwareTypesName != value))
                {
                    this._HardwareTypesName = value;
                }
            }
        }

        [Column(Storage = "_HardwareName", DbType = "nvarchar(100)")]
        public string HardwareName
        {
            get
            {
                return this._HardwareName;
            }
            set
            {
                if ((this._HardwareName != value))
                {
                    this._HardwareName = value;
                }
            }
        }

        [Column(Storage = "_HardwareGroupName", DbType = "nvarchar(100)")]
        public string HardwareGroupName
        {
            get
            {
                return this._HardwareGroupName;
            }
            set
            {
                if ((this._HardwareGroupName != value))
                {
                    this._HardwareGroupName = value;
                }
            }
        }

        /// <summary>
        /// At most five characters; the declared type has no NOT NULL, so the value may be null.
        /// </summary>
        [Column(Storage = "_UpdateStartTime", DbType = "varchar(5)")]
        public string UpdateStartTime
        {
            get
            {
                return this._UpdateStartTime;
            }
            set
            {
                if ((this._UpdateStartTime != value))
                {
                    this._UpdateStartTime = value;
                }
            }
        }

        [Column(Storage = "_UpdateEndTime", DbType = "varchar(5)")]
        public string UpdateEndTime
        {
            get
            {
                return this._UpdateEndTime;
            }
            set
            {
                if ((this._UpdateEndTime != value))
                {
                    this._UpdateEndTime = value;
                }
            }
        }

        [Column(Storage = "_UsedFirmwareVersion", DbType = "int")]
        public int UsedFirmwareVersion
        {
            get
            {
                return this._UsedFirmwareVersion;
            }
            set
            {
                if ((this._UsedFirmwareVersion != value))
                {
                    this._UsedFirmwareVersion = value;
                }
            }
        }

        [Column(Storage = "_LastUpdateDateTime", DbType = "DateTime")]
        public System.DateTime LastUpdateDateTime
        {
            get
            {
                return this._LastUpdateDateTime;
            }
            set
            {
                if ((this._LastUpdateDateTime != value))
                {
                    this._LastUpdateDateTime = value;
                }
            }
        }

        /// <summary>
        /// Text of up to six characters here, while HardwareUpdateSetting.Status is a bit.
        /// </summary>
        [Column(Storage = "_Status", DbType = "varchar(6)")]
        public string Status
        {
            get
            {
                return this._Status;
            }
            set
            {
                if ((this._Status != value))
                {
                    this._Status = value;
                }
            }
        }
    }

    /// <summary>
    /// One update-setting row keyed by a database-generated Id. It holds the update window as two
    /// short strings, a count, a version number and the file itself as bytes.
    /// </summary>
    [Table(Name = "dbo.HardwareUpdateSetting")]
    public class HardwareUpdateSetting
    {

        private int _Id;

        private string _UpdateStartTime;

        private string _UpdateEndTime;

        private int _HardwareSelectedCount;

        private int _LastFirmwareVersion;

        private bool _Status;

        private string _HardwareTypesName;

        private string _UpdateFileName;

        private byte[] _UpdateFileBytes;

        private int _HardwareId;

        /// <summary>
        /// The database chooses this identity on insert and AutoSync.OnInsert copies it back after
        /// SubmitChanges.
        /// </summary>
        [Column(Storage = "_Id", AutoSync = AutoSync.OnInsert, DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                if ((this._Id != value))
                {
                    this._Id = value;
                }
            }
        }

        [Column(Storage = "_UpdateStartTime", DbType = "Varchar(5)")]
        public string UpdateStartTime
        {
            get
            {
                return this._UpdateStartTime;
            }
            set
            {
                if ((this._UpdateStartTime != value))
                {
                    this._UpdateStartTime = value;
                }
            }
        }

        [Column(Storage = "_UpdateEndTime", DbType = "Varchar(5)")]
        public string UpdateEndTime
        {
            get
            {
                return this._UpdateEndTime;
            }
            set
            {
                if ((this._UpdateEndTime != value))
                {
                    this._UpdateEndTime = value;
                }
            }
        }

        /// <summary>
        /// NOT NULL, and a new object holds 0 here until it is assigned.
        /// </summary>
        [Column(Storage = "_HardwareSelectedCount", DbType = "int NOT NULL")]
        public int HardwareSelectedCount
        {
            get
            {
                return this._HardwareSelectedCount;
            }
            set
            {
                if ((this._HardwareSelectedCount != value))
                {
                    this._HardwareSelectedCount = value;
                }
            }
        }

        /// <summary>
        /// A NOT NULL bit that a new object holds as false.
        /// </summary>
        [Column(Storage = "_Status", DbType = "bit NOT NULL")]
        public bool Status
        {
            get
            {
                return this._Status;
            }
            set
            {
                if ((this._Status != value))
                {
                    this._Status = value;
                }
            }
        }

        [Column(Storage = "_HardwareTypesName", DbType = "Varchar(50)")]
        public string HardwareTypesName
        {
            get
            {
                return this._HardwareTypesName;
            }
            set
            {
                if ((this._HardwareTypesName != value))
                {
                    this._HardwareTypesName = value;
                }
            }
        }

        [Column(Storage = "_UpdateFileName", DbType = "nVarchar(100)")]
        public string UpdateFileName
        {
            get
            {
                return this._UpdateFileName;
            }
            set
            {
                if ((this._UpdateFileName != value))
                {
                    this._UpdateFileName = value;
                }
            }
        }

        /// <summary>
        /// The whole file is kept in the row. The setter compares array references, so assigning a
        /// new array with identical bytes still replaces the field, and reassigning the same array
        /// does nothing even if its contents were changed.
        /// </summary>
        [Column(Storage = "_UpdateFileBytes", DbType = "Varbinary(MAX)")]
        public byte[] UpdateFileBytes
        {
            get
            {
                return this._UpdateFileBytes;
            }
            set
            {
                if ((this._UpdateFileBytes != value))
                {
                    this._UpdateFileBytes = value;
                }
            }
        }

        /// <summary>
        /// The column allows NULL, while the property is a plain int that a new object holds as 0.
        /// </summary>
        [Column(Storage = "_LastFirmwareVersion", DbType = "int")]
        public int LastFirmwareVersion
        {
            get
            {
                return this._LastFirmwareVersion;
            }
            set
            {
                if ((this._LastFirmwareVersion != value))
                {
                    this._LastFirmwareVersion = value;
                }
            }
        }
        /// <summary>
        /// this property not y sql column
        /// </summary>
        public int HardwareId
        {
            // Because loading fills only mapped columns, a HardwareUpdateSetting read from the
            // database always holds 0 here until code sets it; unlike the column setters, this one
            // stores every value without comparing first.
            get { return _HardwareId; }
            set { _HardwareId = value; }
        }
    }
    /// <summary>
    /// Pairs an update-setting id with a hardware id as plain integers. No association is declared,
    /// so nothing here loads or checks the rows those numbers refer to.
    /// </summary>
    [Table(Name = "dbo.HardwareUpdateSetting_Detail")]
    public class HardwareUpdateSetting_Detail
    {

        private int _Id;

        private int _HardwareUpdateSetting_Id;

        private int _HardwareId;
        private System.DateTime _LastUpdateDateTime;

        /// <summary>
        /// Database-generated identity, copied back after insert by AutoSync.OnInsert.
        /// </summary>
        [Column(Storage = "_Id", AutoSync = AutoSync.OnInsert, DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                if ((this._Id != value))
                {
                    this._Id = value;
                }
            }
        }

        /// <summary>
        /// No association is declared, so setting this neither loads nor validates a
        /// HardwareUpdateSetting row.
        /// </summary>
        [Column(Storage = "_HardwareUpdateSetting_Id", DbType = "int")]
        public int HardwareUpdateSetting_Id
        {
            get
            {
                return this._HardwareUpdateSetting_Id;
            }
            set
            {
                if ((this._HardwareUpdateSetting_Id != value))
                {
                    this._HardwareUpdateSetting_Id = value;
                }
            }
        }

        /// <summary>
        /// Likewise a plain int with no link to the Hardware entity.
        /// </summary>
        [Column(Storage = "_HardwareId", DbType = "int")]
        public int HardwareId
        {
            get
            {
                return this._HardwareId;
            }
            set
            {
                if ((this._HardwareId != value))
                {
                    this._HardwareId = value;
                }
            }
        }
    }
    /// <summary>
    /// A record of an update attempt: the setting and hardware ids, a bit status, the version used
    /// and a timestamp, with no associations.
    /// </summary>
    [Table(Name = "dbo.HardwareUpdateSetting_Detail_History")]
    public class HardwareUpdateSetting_Detail_History
    {

        private int _Id;

        private int _HardwareUpdateSetting_Id;

        private bool _Status;
        private int _UsedFirmwareVersion;

        private int _HardwareId;
        private System.DateTime _LastUpdateDateTime;



        /// <summary>
        /// Database-generated identity, copied back after insert by AutoSync.OnInsert.
        /// </summary>
        [Column(Storage = "_Id", AutoSync = AutoSync.OnInsert, DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                if ((this._Id != value))
                {
                    this._Id = value;
                }
            }
        }

        [Column(Storage = "_HardwareUpdateSetting_Id", DbType = "int")]
        public int HardwareUpdateSetting_Id
        {
            get
            {
                return this._HardwareUpdateSetting_Id;
            }
            set
            {
                if ((this._HardwareUpdateSetting_Id != value))
                {
                    this._HardwareUpdateSetting_Id = value;
                }
            }
        }

        [Column(Storage = "_HardwareId", DbType = "int")]
        public int HardwareId
        {
            get
            {
                return this._HardwareId;
            }
            set
            {
                if ((this._HardwareId != value))
                {
                    this._HardwareId = value;
                }
            }
        }

        /// <summary>
        /// The column type allows NULL, while the property is a bool that a new object holds as
        /// false.
        /// </summary>
        [Column(Storage = "_Status", DbType = "bit")]
        public bool Status
        {
            get
            {
                return this._Status;
            }
            set
            {
                if ((this._Status != value))
                {
                    this._Status = value;
                }
            }
        }

        /// <summary>
        /// A new object holds DateTime.MinValue, which lies before the earliest value a SQL Server
        /// datetime column accepts, so this must be set before inserting.
        /// </summary>
        [Column(Storage = "_LastUpdateDateTime", DbType = "DateTime")]
        public System.DateTime LastUpdateDateTime
        {
            get
            {
                return this._LastUpdateDateTime;
            }
            set
            {
                if ((this._LastUpdateDateTime != value))
                {
                    this._LastUpdateDateTime = value;
                }
            }
        }

        [Column(Storage = "_UsedFirmwareVersion", DbType = "int")]
        public int UsedFirmwareVersion
        {
            get
            {
                return this._UsedFirmwareVersion;
            }
            set
            {
                if ((this._UsedFirmwareVersion != value))
                {
                    this._UsedFirmwareVersion = value;
                }
            }
        }

    }

    /// <summary>
    /// One update-type row keyed by a database-generated HardwareTypeId, carrying a name, an active
    /// flag, a multiple-files flag and two short strings.
    /// </summary>
    [Table(Name = "dbo.HardwareUpdateTypes")]
    public class HardwareUpdateType
    {

        private int _HardwareTypeId;

        private string _HardwareTypesName;

        private bool _isActive;

        private bool _hasMultipleFiles;

        private string _folderName;

        private string _serialStartWith;

        /// <summary>
        /// Database-generated identity, copied back after insert by AutoSync.OnInsert.
        /// </summary>
        [Column(Storage = "_HardwareTypeId", AutoSync = AutoSync.OnInsert, DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int HardwareTypeId
        {
            get
            {
                return this._HardwareTypeId;
            }
            set
            {
                if ((this._HardwareTypeId != value))
                {
                    this._HardwareTypeId = value;
                }
            }
        }

        [Column(Storage = "_HardwareTypesName", DbType = "Varchar(50)")]
        public string HardwareTypesName
        {
            get
            {
                return this._HardwareTypesName;
            }
            set
            {
                if ((this._HardwareTypesName != value))
                {
                    this._HardwareTypesName = value;
                }
            }
        }

        [Column(Storage = "_isActive", DbType = "bit")]
        public bool IsActive
        {
            get
            {
                return this._isActive;
            }
            set
            {
                if ((this._isActive != value))
                {
                    this._isActive = value;
                }
            }
        }

        [Column(Storage = "_hasMultipleFiles", DbType = "bit")]
        public bool HasMultipleFiles
        {
            get
            {
                return this._hasMultipleFiles;
            }
            set
            {
                if ((this._hasMultipleFiles != value))
                {
                    this._hasMultipleFiles = value;
                }
            }
        }

        /// <summary>
        /// At most 20 characters; the column type allows NULL.
        /// </summary>
        [Column(Storage = "_folderName", DbType = "varchar(20)")]
        public string FolderName
        {
            get
            {
                return this._folderName;
            }
            set
            {
                if ((this._folderName != value))
                {
                    this._folderName = value;
                }
            }
        }

        /// <summary>
        /// At most 10 characters; the column type allows NULL.
        /// </summary>
        [Column(Storage = "_serialStartWith", DbType = "varchar(10)")]
        public string SerialStartWith
        {
            get
            {
                return this._serialStartWith;
            }
            set
            {
                if ((this._serialStartWith != value))
                {
                    this._serialStartWith = value;
                }
            }
        }
    }

    /// <summary>
    /// HardwareId is both this table's primary key and its foreign key to Hardware, so there is at
    /// most one parking-setting row per hardware id, even though Hardware exposes the link as an
    /// EntitySet.
    /// </summary>
    [Table(Name = "dbo.HardwareParkingSetting")]
    public class HardwareParkingSetting
    {
        private int _hardwareId;
        private bool _usePCCheck;
        private ParkingIOState _ioState;
        private ParkingEntranceType _entranceType;
        private ParkingExitType _exitType;
        private int _paymentRoleId;

        /// <summary>
        /// Starts empty through the constructor, so HardwareId stays settable until a Hardware is
        /// attached or loaded.
        /// </summary>
        private EntityRef<Hardware> _hardware;

        /// <summary>
        /// Not database-generated: the value comes from the linked Hardware when the Hardware
        /// property is set, or from a direct assignment before any link exists.
        /// </summary>
        [Column(Storage = "_hardwareId", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int HardwareId
        {
            get { return this._hardwareId; }
            set
            {
                if (this._hardwareId != value)
                {
                    // Throws once the Hardware reference holds a value, so the key cannot drift
                    // from the Hardware it points at.
                    if (this._hardware.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this._hardwareId = value;
                }
            }
        }

        /// <summary>
        /// A bool over an Int column, false on a new object.
        /// </summary>
        [Column(Storage = "_usePCCheck", DbType = "Int NOT NULL")]
        public bool UsePCCheck
        {
            get { return this._usePCCheck; }
            set
            {
                if (this._usePCCheck != value)
                {
                    this._usePCCheck = value;
                }
            }
        }

        /// <summary>
        /// The three enum properties persist their integer values, so renumbering their members
        /// changes what stored rows mean.
        /// </summary>
        [Column(Storage = "_ioState", DbType = "Int NOT NULL")]
        public ParkingIOState IOState
        {
            get { return this._ioState; }
            set
            {
                if (this._ioState != value)
                {
                    this._ioState = value;
                }
            }
        }

        [Column(Storage = "_entranceType", DbType = "Int NOT NULL")]
        public ParkingEntranceType EntranceType
        {
            get { return this._entranceType; }
            set
            {
                if (this._entranceType != value)
                {
                    this._entranceType = value;
                }
            }
        }  

        [Column(Storage = "_exitType", DbType = "Int NOT NULL")]
        public ParkingExitType ExitType
        {
            get { return this._exitType; }
            set
            {
                if (this._exitType != value)
                {
                    this._exitType = value;
                }
            }
        }

        /// <summary>
        /// The constructor sets this to -1, and it stays there until assigned.
        /// </summary>
        [Column(Storage = "_paymentRoleId", DbType = "Int NOT NULL")]
        public int PaymentRoleId
        {
            get { return this._paymentRoleId; }
            set
            {
                if (this._paymentRoleId != value)
                {
                    this._paymentRoleId = value;
                }
            }
        }

        /// <summary>
        /// The owning side of the Hardware_HardwareParkingSettings association, the same Name used
        /// by Hardware.ParkingSetting, and it keeps that set and HardwareId in step.
        /// </summary>
        [Association(Name = "Hardware_HardwareParkingSettings", Storage = "_hardware", ThisKey = "HardwareId", OtherKey = "HardwareId", IsForeignKey = true)]
        public Hardware Hardware
        {
            get { return this._hardware.Entity; }
            set
            {
                Hardware previousValue = this._hardware.Entity;
                if (((previousValue != value) || (this._hardware.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        this._hardware.Entity = null;
                        // Hardware's remove callback sets this property to null, which finds the
                        // entity already cleared and changes nothing.
                        previousValue.ParkingSetting.Remove(this);
                    }
                    this._hardware.Entity = value;
                    if ((value != null))
                    {
                        // The add callback sets this property to the same Hardware, which the
                        // setter sees as no change because the entity was just assigned.
                        value.ParkingSetting.Add(this);
                        // Copies the Hardware's current key into this row's primary key; a
                        // Hardware not yet inserted still has HardwareId 0 at that moment.
                        this._hardwareId = value.HardwareId;
                    }
                    else
                    {
                        // Detaching sets this row's primary key to 0.
                        this._hardwareId = default(int);
                    }
                }
            }
        }

        /// <summary>
        /// Sets defaults: no PC check, the Entrance IO state, OnlyMembers entry,
        /// MembersWithCalculation exit and payment role -1; HardwareId stays 0 until a Hardware is
        /// attached or it is set directly.
        /// </summary>
        public HardwareParkingSetting()
        {
            this._usePCCheck = false;
            this._ioState = ParkingIOState.Entrance;
            this._entranceType = ParkingEntranceType.OnlyMembers;
            this._exitType = ParkingExitType.MembersWithCalculation;
            this._paymentRoleId = -1;
            this._hardware = default(EntityRef<Hardware>);
        }
    }

    /// <summary>
    /// The parent side of three links: hardware records, WinKart rows and export settings all point
    /// here through their HardwareGroupId. The group holds no foreign key of its own.
    /// </summary>
    [Table(Name = "dbo.HardwareGroup")]
    public class HardwareGroup
    {
        private int _hardwareGroupId;
        private string _hardwareGroupName;

        /// <summary>
        /// The constructor creates all three sets, so the getters never return null on a
        /// constructed group.
        /// </summary>
        private EntitySet<Hardware> _hardwares;
        private EntitySet<WinKart> _winKarts;
        private EntitySet<DBExport> _dbExports;
        /// <summary>
        /// A Bit column; the constructor does not set it, so a new group holds false.
        /// </summary>
        private bool _isVirtual;
     

        /// <summary>
        /// The database chooses this identity on insert. Until then it is 0, so a Hardware or
        /// DBExport attached to a new group copies 0 into its HardwareGroupId at that moment.
        /// </summary>
        [Column(Storage = "_hardwareGroupId", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int HardwareGroupId
        {
            get { return this._hardwareGroupId; }
            set
            {
                if (this._hardwareGroupId != value)
                {
                    this._hardwareGroupId = value;
                }
            }
        }

        /// <summary>
        /// NOT NULL, yet the constructor leaves it null, so it must be set before insert.
        /// </summary>
        [Column(Storage = "_hardwareGroupName", DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
        public string HardwareGroupName
        {
            get { return this._hardwareGroupName; }
            set
            {
                if (this._hardwareGroupName != value)
                {
                    this._hardwareGroupName = value;
                }
            }
        }

        /// <summary>
        /// Children are the Hardware rows whose HardwareGroupId equals this group's key; the
        /// matching Name is on Hardware.HardwareGroup.
        /// </summary>
        [Association(Name = "HardwareGroup_Hardware", Storage = "_hardwares", ThisKey = "HardwareGroupId", OtherKey = "HardwareGroupId")]
        public EntitySet<Hardware> Hardwares
        {
            get { return this._hardwares; }
            // Assign replaces the set's contents and keeps the instance created in the
            // constructor, with its callbacks, in the field; the same holds for WinKarts and
            // DBExport below.
            set { this._hardwares.Assign((IEnumerable<Hardware>)value); }
        }

        [Association(Name = "HardwareGroup_WinKart", Storage = "_winKarts", ThisKey = "HardwareGroupId", OtherKey = "HardwareGroupId")]
        public EntitySet<WinKart> WinKarts
        {
            get { return this._winKarts; }
            set { this._winKarts.Assign((IEnumerable<WinKart>)value); }
        }

        /// <summary>
        /// Children are the DBExport rows whose HardwareGroupId equals this group's key.
        /// </summary>
        [Association(Name = "HardwareGroup_DBExport", Storage = "_dbExports", ThisKey = "HardwareGroupId", OtherKey = "HardwareGroupId")]
        public EntitySet<DBExport> DBExport
        {
            get { return this._dbExports; }
            set { this._dbExports.Assign((IEnumerable<DBExport>)value); }
        }

        [Column(Storage = "_isVirtual", DbType = "bit NOT NULL defalut 0", CanBeNull = false)]
        public bool IsVirtual
        {
            get { return this._isVirtual; }
            set
            {
                if (this._isVirtual != value)
                {
                    this._isVirtual = value;
                }
            }
        }

        /// <summary>
        /// Each callback sets the child's HardwareGroup reference. Adding a Hardware that sits in
        /// group 4 to this group's set therefore runs its HardwareGroup setter, which removes it
        /// from group 4's set and copies this group's id; removing it sets the reference to null
        /// and its id to 0.
        /// </summary>
        public HardwareGroup()
        {
            this._hardwares = new EntitySet<Hardware>(h => h.HardwareGroup = this, h => h.HardwareGroup = null);
            this._winKarts = new EntitySet<WinKart>(w => w.HardwareGroup = this, w => w.HardwareGroup = null);
            this._dbExports = new EntitySet<DBExport>(e => e.HardwareGroup = this, e => e.HardwareGroup = null);
        }
    }
}
