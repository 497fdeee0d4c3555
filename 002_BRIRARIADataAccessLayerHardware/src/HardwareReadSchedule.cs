/*
 * Maps one row of dbo.HardwareReadSchedule to an object that LINQ to SQL loads and saves,
 * describing when and how a single clock device is read. Each schedule belongs to one Hardware,
 * through both the HardwareId column and the Hardware association. The Hardware setter keeps both
 * sides in step by moving the schedule between the devices' ReadSchedules lists and copying the
 * device's key. Once a device is loaded or assigned, change Hardware rather than HardwareId.
 */
using System;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Collections.Generic;

namespace BRIRARIA.DataAccessLayer.Hardware
{
	[Table(Name="dbo.HardwareReadSchedule")]
	public class HardwareReadSchedule
	{
		
		private int _scheduleId;
		
		private int _hardwareId;
		
		private string _scheduleName;
		
		private string _startTime;
		
		private bool _untilComplete;
		
		private string _duration;
		
		private ScheduleType _scheduleType;
		
		private int _data1;
		
		private int _data2;
		
		private DateTime? _lastRunDateTime;
		
		private EntityRef<Hardware> _hardware;
		
		/// <summary>
		/// The database assigns this identity value, and AutoSync reads it back after the row is
		/// inserted, so a value set before the insert is not sent.
		/// </summary>
		[Column(Storage="_scheduleId", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int ScheduleId
		{
			get
			{
				return this._scheduleId;
			}
			set
			{
				if (this._scheduleId != value)
				{
					this._scheduleId = value;
				}
			}
		}
		
		[Column(Storage="_hardwareId", DbType="Int NOT NULL")]
		public int HardwareId
		{
			get
			{
				return this._hardwareId;
			}
			set
			{
				if (this._hardwareId != value)
				{
					// Throws once the association holds a device, so the stored key can never
					// disagree with the referenced Hardware object.
					if (this._hardware.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this._hardwareId = value;
				}
			}
		}
		
		[Column(Storage="_scheduleName", DbType="NVarChar(100) NOT NULL", CanBeNull=false)]
		public string ScheduleName
		{
			get
			{
				return this._scheduleName;
			}
			set
			{
				if (this._scheduleName != value)
				{
					this._scheduleName = value;
				}
			}
		}
		
		[Column(Storage="_startTime", DbType="Char(5) NOT NULL", CanBeNull=false)]
		public string StartTime
		{
			get
			{
				return this._startTime;
			}
			set
			{
				if (this._startTime != value)
				{
					this._startTime = value;
				}
			}
		}
		
		/// <summary>
		/// Exposed as a bool but mapped to an Int column rather than Bit.
		/// </summary>
		[Column(Storage="_untilComplete", DbType="Int NOT NULL")]
		public bool UntilComplete
		{
			get
			{
				return this._untilComplete;
			}
			set
			{
				if (this._untilComplete != value)
				{
					this._untilComplete = value;
				}
			}
		}
		
		[Column(Storage="_duration", DbType="Char(5)")]
		public string Duration
		{
			get
			{
				return this._duration;
			}
			set
			{
				if (this._duration != value)
				{
					this._duration = value;
				}
			}
		}
		
		[Column(Storage="_scheduleType", DbType="Int NOT NULL")]
		public ScheduleType ScheduleType
		{
			get
			{
				return this._scheduleType;
			}
			set
			{
				if (this._scheduleType != value)
				{
					this._scheduleType = value;
				}
			}
		}
		
		[Column(Storage="_data1", DbType="Int NOT NULL")]
		public int Data1
		{
			get
			{
				return this._data1;
			}
			set
			{
				if (this._data1 != value)
				{
					this._data1 = value;
				}
			}
		}
		
		[Column(Storage="_data2", DbType="Int NOT NULL")]
		public int Data2
		{
			get
			{
				return this._data2;
			}
			set
			{
				if (this._data2 != value)
				{
					this._data2 = value;
				}
			}
		}
		
		[Column(Storage="_lastRunDateTime", DbType="DateTime")]
		public DateTime? LastRunDateTime
		{
			get
			{
				return this._lastRunDateTime;
			}
			set
			{
				if (this._lastRunDateTime != value)
				{
					this._lastRunDateTime = value;
				}
			}
		}
		
		[Association(Name="Hardware_HardwareReadSchedule", Storage="_hardware", ThisKey="HardwareId", OtherKey="HardwareId", IsForeignKey=true)]
		public Hardware Hardware
		{
			get
			{
				return this._hardware.Entity;
			}
			set
			{
				Hardware previousValue = this._hardware.Entity;
				// Runs when a different device is given, or when nothing has been assigned yet, so
				// even a first assignment of null is recorded.
				if ((object)previousValue != (object)value || !this._hardware.HasLoadedOrAssignedValue)
				{
					if (previousValue != null)
					{
						// The reference is cleared before Remove, so a call back into this setter
						// from the removal sees no previous device and stops there.
						this._hardware.Entity = null;
						previousValue.ReadSchedules.Remove(this);
					}
					this._hardware.Entity = value;
					if (value != null)
					{
						value.ReadSchedules.Add(this);
						// Copies the device's current key, so a Hardware object whose HardwareId
						// is still unset leaves 0 here until it is synchronised.
						this._hardwareId = value.HardwareId;
					}
					else
					{
						// Detaching the schedule resets the key to 0 rather than keeping the old
						// device's id.
						this._hardwareId = 0;
					}
				}
			}
		}
		
		public HardwareReadSchedule()
		{
			// An empty EntityRef reports no loaded or assigned value, which is what lets
			// HardwareId be set directly until Hardware is assigned.
			this._hardware = default(EntityRef<Hardware>);
		}
	}
}
