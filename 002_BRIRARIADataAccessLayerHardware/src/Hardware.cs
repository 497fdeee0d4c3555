/*
 * Maps one row of dbo.Hardware to an object through LINQ to SQL attribute mapping. Each public
 * property reads and writes a private field named by the Storage of its Column or Association
 * attribute. Plain column setters store a new value only when it differs from the current one. The
 * group link is the one place where members depend on each other: the HardwareGroup setter keeps
 * the foreign-key field and the group's Hardwares collection in step, and the HardwareGroupId
 * setter refuses changes once that reference holds a value. Every constructor runs Initialize
 * first, which creates the child collections and sets defaults, and then overwrites those defaults
 * with its arguments.
 */
#pragma warning disable 1591

namespace BRIRARIA.DataAccessLayer.Hardware
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Data.Linq.Provider;
	using System;
	using bc = BrirariaClocks;
	
	/// <summary>
	/// The class raises no change notifications, so a DataContext that tracks it finds edits by
	/// comparing against the original values it captured when the row was loaded.
	/// </summary>
	[Table(Name="dbo.Hardware")]
    public class Hardware
    {
        private int _hardwareId;

        private int _hardwareGroupId;

        private DateTime? _lastDeleteRecordDateTime;

        private string _hardwareName;

        private string _face120_160DeleteRecTime;

        private int _face120_160DeleteRecDayOfMonth;

        private bool _supportDumpingWithRange;

        private string _hardwareSerialNumber;

        private string _loginPassword;
        
        private HardwareTypes _hardwareType;

        private bc::ProtocolType _protocolType;

        private int _address;

        private int _hardwareCode;

        private bool _isActive;

        private bool _isScheduled;

        private bc::ClockGetIoImagesState _getIoImagesState;

        private bool _getIoImagesInIdle;

        private int _inOutState;

        private bool _isCheckRepeatCount;

        private bool _IsInPcCheckMode;

        private string _pcCheckFailMessage;

        private bool _softwareIOControl;

        private int _checkRepeatCountValue;

        private bool _isClientRequester;

        private bool _isVirtual;

        private bool _notUseRangeDumping;

        private int _multiServiceSettingId;

        private int _deviceId;

        /// <summary>
        /// The three EntitySet fields hold child rows whose HardwareId matches this record's key.
        /// Initialize creates them, so they are never null on a constructed object.
        /// </summary>
        private EntitySet<Connection> _connections;

        private EntitySet<HardwareReadSchedule> _readSchedule;

        private EntitySet<HardwareParkingSetting> _parkingSetting;

        /// <summary>
        /// This starts as an empty EntityRef, and HasLoadedOrAssignedValue stays false until a
        /// group is loaded or assigned. Both HardwareGroupId and HardwareGroup check that flag.
        /// </summary>
        private EntityRef<HardwareGroup> _hardwareGroup;

        /// <summary>
        /// Because the column is IsDbGenerated, the database chooses the value on insert, and
        /// AutoSync.OnInsert copies it back into the field after SubmitChanges. A value set here
        /// before insert does not become the row's key.
        /// </summary>
        [Column(Storage="_hardwareId", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int HardwareId
        {
            get
            {
                return this._hardwareId;
            }
            set
            {
                if ((this._hardwareId != value))
                {
                    this._hardwareId = value;
                }
            }
        }

        [Column(Storage="_hardwareGroupId", DbType="Int NOT NULL")]
        public int HardwareGroupId
        {
        	get
            {
            	return this._hardwareGroupId;
            }
            set
            {
            	if ((this._hardwareGroupId != value))
            	{
            		// Once the group reference is loaded or assigned, changing the raw id would
            		// leave it disagreeing with the referenced entity, so it throws. Change the
            		// group through the HardwareGroup property instead, which sets this field
            		// itself.
            		if (this._hardwareGroup.HasLoadedOrAssignedValue)
            		{
            			throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
            		}
            		this._hardwareGroupId = value;
            	}
            }
        }

        [Column(Storage="_hardwareName", DbType="NVarChar(100) NOT NULL", CanBeNull=false)]
        public string HardwareName
        {
        	get
            {
            	return this._hardwareName;
            }
            set
            {
            	// String inequality compares text, so assigning an equal string is a no-op.
            	if ((this._hardwareName != value))
            	{
					this._hardwareName = value;
				}
			}
		}

		/// <summary>
		/// The column holds at most 20 characters. Longer values fail when SQL Server runs the
		/// insert or update, not when this setter runs.
		/// </summary>
		[Column(Storage = "_hardwareSerialNumber", DbType = "VarChar(20) NOT NULL")]
		public string HardwareSerialNumber
		{
			get
			{
				return this._hardwareSerialNumber;
			}
			set
			{
				if ((this._hardwareSerialNumber != value))
				{
					this._hardwareSerialNumber = value;
				}
			}
        }

        [Column(Storage = "_loginPassword", DbType = "VarChar(50) NULL")]
        public string LoginPassword
        {
            get
            {
                return this._loginPassword;
            }
            set
            {
                if ((this._loginPassword != value))
                {
                    this._loginPassword = value;
                }
            }
        }

		[Column(Storage="_lastDeleteRecordDateTime", DbType="DateTime NULL")]
        public DateTime? LastDeleteRecordDateTime
		{
			get
			{
				return this._lastDeleteRecordDateTime;
			}
			set
			{
				// Inequality on nullable values is lifted. Null to null does nothing, and null to
				// a date, or a date to null, counts as a change.
				if ( (this._lastDeleteRecordDateTime != value) )
				{
					this._lastDeleteRecordDateTime = value;
				}
			}
		}
		
		/// <summary>
		/// Enum columns are stored as their integer values. Renumbering HardwareTypes members
		/// changes what existing rows mean.
		/// </summary>
		[Column(Storage="_hardwareType", DbType="Int NOT NULL")]
		public HardwareTypes HardwareType
        {
        	get
            {
            	return this._hardwareType;
            }
            set
            {
            	if ((this._hardwareType != value))
            	{
            		this._hardwareType = value;
            	}
            }
        }

		/// <summary>
		/// The enum's integer value is what is persisted, just as with HardwareType.
		/// </summary>
		[Column(Storage="_protocolType", DbType="Int NOT NULL")]
        public bc::ProtocolType ProtocolType
        {
            get
            {
                return this._protocolType;
            }
            set
            {
                if ((this._protocolType != value))
                {
                    this._protocolType = value;
                }
            }
        }
        
        [Column(Storage="_address", DbType="Int NOT NULL")]
        public int Address
        {
        	get
            {
            	return this._address;
            }
            set
            {
            	if ((this._address != value))
            	{
            		this._address = value;
            	}
            }
        }
       
        [Column(Storage = "_hardwareCode", DbType = "Int NOT NULL")]
        public int HardwareCode
        {
        	get
            {
            	return this._hardwareCode;
            }
            set
            {
            	if ((this._hardwareCode != value))
            	{
                    this._hardwareCode = value;
                }
            }
        }
        
        /// <summary>
        /// The property is bool while the column is declared Int. That DbType describes the column
        /// shape, for example for CreateDatabase.
        /// </summary>
        [Column(Storage="_isActive", DbType="Int NOT NULL")]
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
        
        [Column(Storage="_isScheduled", DbType="Int NOT NULL")]
        public bool IsScheduled
        {
        	get
            {
            	return this._isScheduled;
            }
            set
            {
            	if ((this._isScheduled != value))
            	{
            		this._isScheduled = value;
            	}
            }
        }
        
        [Column(Storage="_getIoImagesState", DbType="Int NOT NULL")]
        public bc::ClockGetIoImagesState GetIoImagesState
        {
        	get
            {
            	return this._getIoImagesState;
            }
            set
            {
            	if ((this._getIoImagesState != value))
            	{
            		this._getIoImagesState = value;
            	}
            }
        }
        
        [Column(Storage="_getIoImagesInIdle", DbType="Int NOT NULL")]
        public bool GetIoImagesInIdle
        {
        	get
            {
            	return this._getIoImagesInIdle;
            }
            set
            {
            	if ((this._getIoImagesInIdle != value))
            	{
            		this._getIoImagesInIdle = value;
            	}
            }
        }

		/// <summary>
		/// Initialize defaults this to 3. Constructors that take an inOutState argument replace it.
		/// </summary>
		[Column(Storage = "_inOutState", DbType = "Int NOT NULL")]
		public int InOutState
        {
            get
            {
                return this._inOutState;
            }
            set
            {
                if ((this._inOutState != value))
                {
                    this._inOutState = value;
                }
            }
        }
        
        /// <summary>
        /// The child rows are those in the related table whose HardwareId equals this record's
        /// HardwareId.
        /// </summary>
        [Association(Name="Hardware_Connection", Storage="_connections", ThisKey="HardwareId", OtherKey="HardwareId")]
        public EntitySet<Connection> Connections
        {
            get
            {
                return this._connections;
            }
            set
            {
                // Assign replaces the contents of the existing tracked set instead of swapping in
                // the caller's collection object, so the field keeps the same EntitySet instance.
                this._connections.Assign(value);
            }
        }
        
        /// <summary>
        /// The read schedules are joined on HardwareId in the same way as Connections.
        /// </summary>
        [Association(Name="Hardware_HardwareReadSchedule", Storage="_readSchedule", ThisKey="HardwareId", OtherKey="HardwareId")]
        public EntitySet<HardwareReadSchedule> ReadSchedules
        {
            get
            {
                return this._readSchedule;
            }
            set
            {
                this._readSchedule.Assign(value);
            }
        }
        
        /// <summary>
        /// The parking settings are joined on HardwareId in the same way as Connections.
        /// </summary>
        [Association(Name="Hardware_HardwareParkingSettings", Storage="_parkingSetting", ThisKey="HardwareId", OtherKey="HardwareId")]
        public EntitySet<HardwareParkingSetting> ParkingSetting
        {
            get
            {
                return this._parkingSetting;
            }
            set
            {
                this._parkingSetting.Assign(value);
            }
        }

        /// <summary>
        /// This is the owning side of the foreign key. HardwareGroupId on this record must match a
        /// HardwareGroupId in the group table.
        /// </summary>
        [Association(Name="HardwareGroup_Hardware", Storage="_hardwareGroup", ThisKey="HardwareGroupId", OtherKey="HardwareGroupId", IsForeignKey=true)]
        public HardwareGroup HardwareGroup
        {
            get
            {
                return this._hardwareGroup.Entity;
            }
            set
            {
                HardwareGroup previousValue = this._hardwareGroup.Entity;
                // The branch also runs when nothing has been loaded or assigned yet, even if the
                // value equals the current entity. For example, a first assignment of null still
                // marks the reference as assigned and zeroes the id.
                if (((previousValue != value) 
                            || (this._hardwareGroup.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        // The reference is cleared before calling Remove so that any back-link
                        // logic in the group collection sees the link already broken.
                        this._hardwareGroup.Entity = null;
                        // This keeps the old group's Hardwares collection from still listing this
                        // record after the move.
                        previousValue.Hardwares.Remove(this);
                    }
                    this._hardwareGroup.Entity = value;
                    if ((value != null))
                    {
                        // Adding to the new group's collection keeps both sides consistent. For
                        // example, moving a record from group 4 to group 9 removes it from group
                        // 4's list, adds it to group 9's list, and sets _hardwareGroupId to 9.
                        value.Hardwares.Add(this);
                        // The field is written directly because the HardwareGroupId setter would
                        // throw now that the reference holds a value.
                        this._hardwareGroupId = value.HardwareGroupId;
                    }
                    else
                    {
                        // Detaching from every group leaves the foreign key at 0 rather than its
                        // previous id.
                        this._hardwareGroupId = default(int);
                    }
                }
            }
        }

        [Column(Storage = "_isCheckRepeatCount", DbType = "Int NOT NULL")]
        public bool IsCheckRepeatCount
        {
            get
            {
                return this._isCheckRepeatCount;
            }
            set
            {
                if ((this._isCheckRepeatCount != value))
                {
                    this._isCheckRepeatCount = value;
                }
            }
        }

        /// <summary>
        /// This is a Bit column. It is not set in Initialize, so new objects start with false.
        /// </summary>
        [Column(Storage = "_IsInPcCheckMode", DbType = "Bit NOT NULL default 0")]
        public bool IsInPcCheckMode
        {
            get
            {
                return this._IsInPcCheckMode;
            }
            set
            {
                if ((this._IsInPcCheckMode != value))
                {
                    this._IsInPcCheckMode = value;
                }
            }
        }

        /// <summary>
        /// Initialize does not set this field, so a newly constructed object holds null here until
        /// it is assigned.
        /// </summary>
        [Column(Storage = "_pcCheckFailMessage", DbType = "Nvarchar(50) NOT NULL default ''")]
        public string PcCheckFailMessage
        {
            get
            {
                return this._pcCheckFailMessage;
            }
            set
            {
                if ((this._pcCheckFailMessage != value))
                {
                    this._pcCheckFailMessage = value;
                }
            }
        }

        [Column(Storage = "_softwareIOControl", DbType = "Bit NOT NULL default 0")]
        public bool SoftwareIOControl
        {
            get
            {
                return this._softwareIOControl;
            }
            set
            {
                if ((this._softwareIOControl != value))
                {
                    this._softwareIOControl = value;
                }
            }
        }

        /// <summary>
        /// Initialize defaults this to 1. The constructors that take checkRepeatCountValue replace
        /// it.
        /// </summary>
        [Column(Storage = "_checkRepeatCountValue", DbType = "Int NOT NULL")]
        public int CheckRepeatCountValue
        {
            get
            {
                return this._checkRepeatCountValue;
            }
            set
            {
                if ((this._checkRepeatCountValue != value))
                {
                    this._checkRepeatCountValue = value;
                }
            }
        }

        [Column(Storage = "_isClientRequester", DbType = "Int NOT NULL")]
        public bool IsClientRequester
        {
            get
            {
                return this._isClientRequester;
            }
            set
            {
                if ((this._isClientRequester != value))
                {
                    this._isClientRequester = value;
                }
            }
        }

        /// <summary>
        /// This is a fixed-width five-character column. The database pads shorter strings with
        /// spaces, so a value read back may not equal the string that was stored.
        /// </summary>
        [Column(Storage = "_face120_160DeleteRecTime", DbType="Char(5) NOT NULL", CanBeNull=false)]
        public string Face120_160DeleteRecTime
        {
            get
            {
                return this._face120_160DeleteRecTime;
            }
            set
            {
                if ((this._face120_160DeleteRecTime != value))
                {
                    this._face120_160DeleteRecTime = value;
                }
            }
        }

        /// <summary>
        /// The property is an int that stays 0 on new objects, because Initialize leaves it unset.
        /// </summary>
        [Column(Storage = "_face120_160DeleteRecDayOfMonth", DbType="int NOT NULL", CanBeNull=false)]
        public int Face120_160DeleteRecDayOfMonth
        {
            get
            {
                return this._face120_160DeleteRecDayOfMonth;
            }
            set
            {
                if ((this._face120_160DeleteRecDayOfMonth != value))
                {
                    this._face120_160DeleteRecDayOfMonth = value;
                }
            }
        }

        /// <summary>
        /// This is a Bit column, set to false by Initialize.
        /// </summary>
        [Column(Storage = "_supportDumpingWithRange", DbType="bit NOT NULL", CanBeNull=false)]
        public bool SupportDumpingWithRange
        {
            get
            {
                return this._supportDumpingWithRange;
            }
            set
            {
                if ((this._supportDumpingWithRange != value))
                {
                    this._supportDumpingWithRange = value;
                }
            }
        }

        [Column(Storage = "_isVirtual", DbType="bit NOT NULL defalut 0", CanBeNull=false)]
        public bool IsVirtual
        {
            get
            {
                return this._isVirtual;
            }
            set
            {
                if ((this._isVirtual != value))
                {
                    this._isVirtual = value;
                }
            }
        }

        [Column(Storage = "_notUseRangeDumping", DbType="bit NOT NULL defalut 0", CanBeNull=false)]
        public bool NotUseRangeDumping
        {
            get
            {
                return this._notUseRangeDumping;
            }
            set
            {
                if ((this._notUseRangeDumping != value))
                {
                    this._notUseRangeDumping = value;
                }
            }
        }

        /// <summary>
        /// Initialize leaves this unset, so a new object holds 0 here until it is assigned.
        /// </summary>
        [Column(Storage = "_multiServiceSettingId", DbType="Int NOT NULL defalut 1", CanBeNull=false)]
        public int MultiServiceSettingId
        {
            get
            {
                return this._multiServiceSettingId;
            }
            set
            {
                if ((this._multiServiceSettingId != value))
                {
                    this._multiServiceSettingId = value;
                }
            }
        }

		/// <summary>
		/// Like MultiServiceSettingId, this stays 0 on a new object until it is assigned.
		/// </summary>
		[Column(Storage = "_deviceId", DbType = "Int NOT NULL")]
		public int DeviceId
		{
			get
			{
				return this._deviceId;
			}
			set
			{
				if ((this._deviceId != value))
				{
					this._deviceId = value;
				}
			}
		}

        /// <summary>
        /// Sets the defaults shared by every constructor. Fields not listed here keep the C#
        /// defaults: null strings and date, false flags, zero integers, and the zero value of the
        /// enums that are not named.
        /// </summary>
        private void Initialize() {
            // The child collections are created here so that the Connections, ReadSchedules and
            // ParkingSetting getters and their Assign calls never meet a null field.
            this._connections = new EntitySet<Connection>(c => c.Hardware = this, c => c.Hardware = null);
            this._readSchedule = new EntitySet<HardwareReadSchedule>(s => s.Hardware = this, s => s.Hardware = null);
            this._parkingSetting = new EntitySet<HardwareParkingSetting>(p => p.Hardware = this, p => p.Hardware = null);
            // Resetting to an empty EntityRef leaves HasLoadedOrAssignedValue false, so
            // HardwareGroupId can still be changed freely until a group is attached.
            this._hardwareGroup = default(EntityRef<HardwareGroup>);
            this._hardwareName = string.Empty;
            this._hardwareCode = 0;
            // The serial number defaults to the string "0", not an empty string.
            this._hardwareSerialNumber = "0";
            this._hardwareType = HardwareTypes.Clock;
            this._protocolType = bc::ProtocolType.A;
            this._address = 1;
            this._isActive = false;
            this._inOutState = 3;
            this._isCheckRepeatCount = false;
            this._checkRepeatCountValue = 1;
            this._isClientRequester = false;
            this._supportDumpingWithRange = false;
            this._isVirtual = false;
            this._notUseRangeDumping = false;
        }
	
        public Hardware()
        {
			// The parameterless constructor is the one LINQ to SQL uses when it materialises rows.
			// It then writes each column value into the Storage fields.
			Initialize();
		}

        public Hardware(string hardwareName, string hardwareSerialNumber, HardwareTypes hardwareType, bc::ProtocolType protocolType, int address, int inOutState, bool isCheckRepeatCount, int checkRepeatCountValue)
        {
            // Initialize runs first, so each argument below overrides its default. For example,
            // passing address 5 leaves _address at 5, not 1.
            Initialize();
            _hardwareName = hardwareName;
            _hardwareSerialNumber = hardwareSerialNumber;
            _hardwareType = hardwareType;
            _protocolType = protocolType;
            _address = address;
            _inOutState = inOutState;
            _isCheckRepeatCount = isCheckRepeatCount;
            _checkRepeatCountValue = checkRepeatCountValue;
        }

        /// <summary>
        /// This constructor chains to the eight-argument constructor, so Initialize and all of its
        /// assignments run before _hardwareCode is set. Only the hardware code differs from that
        /// constructor, which leaves it at 0.
        /// </summary>
        public Hardware(string hardwareName, string hardwareSerialNumber, HardwareTypes hardwareType, bc::ProtocolType protocolType, int address, int inOutState, bool isCheckRepeatCount, int checkRepeatCountValue, int hardwareCode)
            : this(hardwareName, hardwareSerialNumber, hardwareType, protocolType, address, inOutState, isCheckRepeatCount, checkRepeatCountValue) {
            _hardwareCode = hardwareCode;
        }
    }
}
#pragma warning restore 1591
