/*
 * Maps a row of dbo.MultiServiceSetting, which holds the settings for one named service: the IP
 * address and port it uses, a display alias, an active flag, its own database connection string
 * and a ClockPushDatas text value. Each row is independent and has no association to other tables.
 * The setters only store a value when it differs, comparing strings by content, and nothing here
 * checks formats or ranges.
 */
using System.Data.Linq.Mapping;
using System.Data.Linq;

namespace BRIRARIA.DataAccessLayer.Hardware
{
	[Table(Name="dbo.MultiServiceSetting")]
	public class MultiServiceSetting
	{
		
		private int _id;
		
		private string _ServiceName;
		
		private int _Port;
		
		private string _IpAddress;
		
		private string _AliasName;
		
		private bool _IsActive;
		
		private string _dbConnectionString;
		
		private string _clockPushDatas;
		
		/// <summary>
		/// IsDbGenerated is false, so LINQ to SQL sends whatever Id the object holds when the row
		/// is inserted, instead of leaving the value to the database.
		/// </summary>
		[Column(Storage="_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=false)]
		public int Id
		{
			get
			{
				return this._id;
			}
			set
			{
				if (this._id != value)
				{
					this._id = value;
				}
			}
		}
		
		[Column(Storage="_ServiceName", DbType="varchar(50) NOT NULL")]
		public string ServiceName
		{
			get
			{
				return this._ServiceName;
			}
			set
			{
				if (this._ServiceName != value)
				{
					this._ServiceName = value;
				}
			}
		}
		
		/// <summary>
		/// Stored as plain varchar(MAX), so one row can carry a full connection string of any
		/// length.
		/// </summary>
		[Column(Storage="_dbConnectionString", DbType="varchar(MAX) NOT NULL")]
		public string DBConnectionString
		{
			get
			{
				return this._dbConnectionString;
			}
			set
			{
				if (this._dbConnectionString != value)
				{
					this._dbConnectionString = value;
				}
			}
		}
		
		/// <summary>
		/// The column is varchar(255) and NOT NULL, so the stored value must stay within 255
		/// characters.
		/// </summary>
		[Column(Storage="_clockPushDatas", DbType="varchar(255) NOT NULL")]
		public string ClockPushDatas
		{
			get
			{
				return this._clockPushDatas;
			}
			set
			{
				if (this._clockPushDatas != value)
				{
					this._clockPushDatas = value;
				}
			}
		}
		
		/// <summary>
		/// Stored as a plain Int; the setter accepts any value without checking that it is a valid
		/// port.
		/// </summary>
		[Column(Storage="_Port", DbType="Int NOT NULL")]
		public int Port
		{
			get
			{
				return this._Port;
			}
			set
			{
				if (this._Port != value)
				{
					this._Port = value;
				}
			}
		}
		
		[Column(Storage="_IpAddress", DbType="varchar(50) NOT NULL")]
		public string IpAddress
		{
			get
			{
				return this._IpAddress;
			}
			set
			{
				if (this._IpAddress != value)
				{
					this._IpAddress = value;
				}
			}
		}
		
		[Column(Storage="_AliasName", DbType="nvarchar(50) NOT NULL")]
		public string AliasName
		{
			get
			{
				return this._AliasName;
			}
			set
			{
				if (this._AliasName != value)
				{
					this._AliasName = value;
				}
			}
		}
		
		/// <summary>
		/// A non-null Bit column, so every row is either active or inactive.
		/// </summary>
		[Column(Storage="_IsActive", DbType="Bit NOT NULL")]
		public bool IsActive
		{
			get
			{
				return this._IsActive;
			}
			set
			{
				if (this._IsActive != value)
				{
					this._IsActive = value;
				}
			}
		}
		
		public MultiServiceSetting()
		{
		}
	}
}
