/*
 * Maps dbo.Connection, the link settings used to reach one Hardware device, as a class hierarchy.
 * LINQ to SQL reads the ConnectionType discriminator column and builds a TCPIPConnection,
 * SerialConnection or ModemConnection for each row. SerialConnection is the default, so a row with
 * an unlisted type code also loads as a serial connection. Both constructors run Initialize first,
 * which fills in serial-port defaults and timing values before any overrides. The Hardware setter
 * keeps the device's Connections list and the protected HardwareId key in step, the same way the
 * read-schedule class does.
 */
using System;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Collections.Generic;

namespace BRIRARIA.DataAccessLayer.Hardware
{
	[Table(Name="dbo.Connection")]
	[InheritanceMapping(Code=ConnectionType.TcpIp, Type=typeof(TCPIPConnection))]
	[InheritanceMapping(Code=ConnectionType.SerialPort, Type=typeof(SerialConnection), IsDefault=true)]
	[InheritanceMapping(Code=ConnectionType.Modem, Type=typeof(ModemConnection))]
	public class Connection
	{
		
		private int _connectionId;
		
		private ConnectionType _connectionType;
		
		private int _hardwareId;
		
		private int _readTimeout;
		
		private int _writeTimeout;
		
		private int _waitBeforRead;
		
		private int _waitForReadHardware;
		
		private int _portNumber;
		
		private string _ipAddress;
		
		private EntityRef<Hardware> _hardware;
		
		/// <summary>
		/// Protected, so only the class, its subclasses and LINQ to SQL set it; the database
		/// generates the value on insert.
		/// </summary>
		[Column(Storage="_connectionId", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		protected int ConnectionId
		{
			get
			{
				return this._connectionId;
			}
			set
			{
				if (this._connectionId != value)
				{
					this._connectionId = value;
				}
			}
		}
		
		/// <summary>
		/// Setting this on an object that already exists does not change its CLR type; the subclass
		/// for the stored code only appears when the row is loaded again.
		/// </summary>
		[Column(Storage="_connectionType", DbType="Int NOT NULL", IsDiscriminator=true)]
		public ConnectionType ConnectionType
		{
			get
			{
				return this._connectionType;
			}
			set
			{
				if (this._connectionType != value)
				{
					this._connectionType = value;
				}
			}
		}
		
		[Column(Storage="_hardwareId", DbType="Int NOT NULL")]
		protected int HardwareId
		{
			get
			{
				return this._hardwareId;
			}
			set
			{
				if (this._hardwareId != value)
				{
					// Throws once a device is loaded or assigned, so the key can only follow the
					// Hardware association after that.
					if (this._hardware.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this._hardwareId = value;
				}
			}
		}
		
		[Column(Storage="_readTimeout", DbType="Int NOT NULL")]
		public int ReadTimeout
		{
			get
			{
				return this._readTimeout;
			}
			set
			{
				if (this._readTimeout != value)
				{
					this._readTimeout = value;
				}
			}
		}
		
		[Column(Storage="_writeTimeout", DbType="Int NOT NULL")]
		public int WriteTimeout
		{
			get
			{
				return this._writeTimeout;
			}
			set
			{
				if (this._writeTimeout != value)
				{
					this._writeTimeout = value;
				}
			}
		}
		
		[Column(Storage="_waitBeforRead", DbType="Int NOT NULL")]
		public int WaitBeforRead
		{
			get
			{
				return this._waitBeforRead;
			}
			set
			{
				if (this._waitBeforRead != value)
				{
					this._waitBeforRead = value;
				}
			}
		}
		
		[Column(Storage="_portNumber", DbType="Int NOT NULL")]
		public int PortNumber
		{
			get
			{
				return this._portNumber;
			}
			set
			{
				if (this._portNumber != value)
				{
					this._portNumber = value;
				}
			}
		}
		
		[Column(Storage="_ipAddress", DbType="Char(15) NULL")]
		public string IPAddress
		{
			get
			{
				return this._ipAddress;
			}
			set
			{
				if (this._ipAddress != value)
				{
					this._ipAddress = value;
				}
			}
		}
		
		[Association(Name="Hardware_Connection", Storage="_hardware", ThisKey="HardwareId", OtherKey="HardwareId", IsForeignKey=true)]
		public Hardware Hardware
		{
			get
			{
				return this._hardware.Entity;
			}
			set
			{
				Hardware previousValue = this._hardware.Entity;
				// Acts on a new device, or on a first assignment even if it is null.
				if ((object)previousValue != (object)value || !this._hardware.HasLoadedOrAssignedValue)
				{
					if (previousValue != null)
					{
						// Cleared before Remove, so a call back into this setter from the removal
						// finds no previous device and does nothing more.
						this._hardware.Entity = null;
						previousValue.Connections.Remove(this);
					}
					this._hardware.Entity = value;
					if (value != null)
					{
						value.Connections.Add(this);
						// Copies the device key; assigning null resets it to 0 below.
						this._hardwareId = value.HardwareId;
					}
					else
					{
						this._hardwareId = 0;
					}
				}
			}
		}
		
		[Column(Storage="_waitForReadHardware", DbType="Int NOT NULL")]
		public int WaitForReadHardware
		{
			get
			{
				return this._waitForReadHardware;
			}
			set
			{
				if (this._waitForReadHardware != value)
				{
					this._waitForReadHardware = value;
				}
			}
		}
		
		/// <summary>
		/// Shared by both constructors, so every new connection starts as a serial port on port 1,
		/// with read timeout 10000, write timeout 3000, no wait before reading and 10000 wait for
		/// the device.
		/// </summary>
		private void Initialize()
		{
			this._hardware = default(EntityRef<Hardware>);
			this._connectionType = ConnectionType.SerialPort;
			this._portNumber = 1;
			this._readTimeout = 10000;
			this._writeTimeout = 3000;
			this._waitBeforRead = 0;
			this._waitForReadHardware = 10000;
		}
		
		public Connection()
		{
			this.Initialize();
		}
		
		/// <summary>
		/// Initialize runs first and this constructor then overwrites three of its values. For
		/// example, new Connection(3, 5000, 2000) gives port 3, read timeout 5000 and write timeout
		/// 2000, while the wait values keep their defaults of 0 and 10000.
		/// </summary>
		public Connection(int portNumber, int readTimeout, int writeTimeout)
		{
			this.Initialize();
			this._portNumber = portNumber;
			this._readTimeout = readTimeout;
			this._writeTimeout = writeTimeout;
		}
	}
}
