/*
 * Maps a row of dbo.OfficialHoliday: a Gregorian date, a description and a flag for manual entry.
 * It also offers a read-only Persian-calendar form of that date, which is computed on each read
 * and is never stored.
 */
using System;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Globalization;

namespace BRIRARIA.DataAccessLayer.Hardware
{
	[Table(Name="dbo.OfficialHoliday")]
	public class OfficialHoliday
	{
		
		private int _id;
		
		private DateTime _Date;
		
		private string _DateShamsi;
		
		private string _Description;
		
		private bool _AddedManual;
		
		[Column(Storage="_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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
		
		[Column(Storage="_Description", DbType="nvarchar(255) NOT NULL")]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if (this._Description != value)
				{
					this._Description = value;
				}
			}
		}
		
		[Column(Storage="_AddedManual", DbType="Bit NOT NULL")]
		public bool AddedManual
		{
			get
			{
				return this._AddedManual;
			}
			set
			{
				if (this._AddedManual != value)
				{
					this._AddedManual = value;
				}
			}
		}
		
		/// <summary>
		/// The property is a non-nullable DateTime, so an unset object holds default(DateTime).
		/// </summary>
		[Column(Storage="_Date", DbType="DateTime NULL")]
		public DateTime Date
		{
			get
			{
				return this._Date;
			}
			set
			{
				if (this._Date != value)
				{
					this._Date = value;
				}
			}
		}
		
		/// <summary>
		/// This property has no Column attribute, so it is not mapped and cannot be used inside a
		/// LINQ to SQL query that is translated to SQL.
		/// </summary>
		public string DateShamsi
		{
			get
			{
				PersianCalendar calendar = new PersianCalendar();
				// Year is padded to four digits and month and day to two, so year 1402, month 3,
				// day 7 gives "1402/03/07". A date before PersianCalendar.MinSupportedDateTime,
				// such as an unset default DateTime, makes the calendar throw
				// ArgumentOutOfRangeException.
				return calendar.GetYear(this._Date).ToString("0000") + "/" + calendar.GetMonth(this._Date).ToString("00") + "/" + calendar.GetDayOfMonth(this._Date).ToString("00");
			}
		}
		
		public OfficialHoliday()
		{
		}
	}
}
