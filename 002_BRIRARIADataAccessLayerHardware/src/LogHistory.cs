/*
 * Maps a row of dbo.LogHistory that records a user id, a timestamp and free text for each logged
 * action. Like the other classes here, it has no change notification, so the DataContext finds
 * edits by comparing the object with its original values.
 */
using System;
using System.Data.Linq.Mapping;
using System.Data.Linq;

namespace BRIRARIA.DataAccessLayer.Hardware
{
	[Table(Name="dbo.LogHistory")]
	public class LogHistory
	{
		
		private long _LogId;
		
		private int _UserId;
		
		private DateTime _LogDateTime;
		
		private string _LogDescription;
		
		/// <summary>
		/// The identity value is produced by the database on insert and copied back into the object
		/// by AutoSync.
		/// </summary>
		[Column(Storage="_LogId", AutoSync=AutoSync.OnInsert, DbType="bigint NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public long LogId
		{
			get
			{
				return this._LogId;
			}
			set
			{
				if (this._LogId != value)
				{
					this._LogId = value;
				}
			}
		}
		
		[Column(Storage="_LogDateTime", DbType="DateTime NOT NULL")]
		public DateTime LogDateTime
		{
			get
			{
				return this._LogDateTime;
			}
			set
			{
				if (this._LogDateTime != value)
				{
					this._LogDateTime = value;
				}
			}
		}
		
		[Column(Storage="_UserId", DbType="Int NOT NULL")]
		public int UserId
		{
			get
			{
				return this._UserId;
			}
			set
			{
				if (this._UserId != value)
				{
					this._UserId = value;
				}
			}
		}
		
		/// <summary>
		/// The column is nvarchar(MAX), so the description has no length limit on the database
		/// side.
		/// </summary>
		[Column(Storage="_LogDescription", DbType="nvarchar(MAX) NOT NULL")]
		public string LogDescription
		{
			get
			{
				return this._LogDescription;
			}
			set
			{
				if (this._LogDescription != value)
				{
					this._LogDescription = value;
				}
			}
		}
		
		public LogHistory()
		{
		}
	}
}
