#pragma warning disable 1591

namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
	#region Сущности

	[global::System.Data.Entity.Core.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="vwHardware")]
	[global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
	[global::System.Serializable()]
	public class vwHardware : global::System.Data.Entity.Core.Objects.DataClasses.EntityObject
	{
		#region Фабричный метод
		
		/// <summary>
		/// Создание нового объекта "vwHardware".
		/// </summary>
		/// <param name="hardwareId">Исходное значение свойства <see cref="HardwareId" />.</param>
		/// <param name="hardwareGroupId">Исходное значение свойства <see cref="HardwareGroupId" />.</param>
		/// <param name="hardwareName">Исходное значение свойства <see cref="HardwareName" />.</param>
		/// <param name="hardwareSerialNumber">Исходное значение свойства <see cref="HardwareSerialNumber" />.</param>
		/// <param name="hardwareType">Исходное значение свойства <see cref="HardwareType" />.</param>
		/// <param name="protocolType">Исходное значение свойства <see cref="ProtocolType" />.</param>
		/// <param name="address">Исходное значение свойства <see cref="Address" />.</param>
		/// <param name="hardwareCode">Исходное значение свойства <see cref="HardwareCode" />.</param>
		/// <param name="isActive">Исходное значение свойства <see cref="IsActive" />.</param>
		/// <param name="isScheduled">Исходное значение свойства <see cref="IsScheduled" />.</param>
		/// <param name="getIoImagesState">Исходное значение свойства <see cref="GetIoImagesState" />.</param>
		/// <param name="getIoImagesInIdle">Исходное значение свойства <see cref="GetIoImagesInIdle" />.</param>
		/// <param name="inOutState">Исходное значение свойства <see cref="InOutState" />.</param>
		/// <param name="isCheckRepeatCount">Исходное значение свойства <see cref="IsCheckRepeatCount" />.</param>
		/// <param name="checkRepeatCountValue">Исходное значение свойства <see cref="CheckRepeatCountValue" />.</param>
		/// <param name="hardwareGroupName">Исходное значение свойства <see cref="HardwareGroupName" />.</param>
		public static vwHardware CreatevwHardware(int hardwareId, int hardwareGroupId, global::System.String hardwareName, global::System.String hardwareSerialNumber, int hardwareType, int protocolType, int address, int hardwareCode, int isActive, int isScheduled, int getIoImagesState, int getIoImagesInIdle, int inOutState, int isCheckRepeatCount, int checkRepeatCountValue, global::System.String hardwareGroupName)
		{
			vwHardware vwHardware = new vwHardware();
			vwHardware.HardwareId = hardwareId;
			vwHardware.HardwareGroupId = hardwareGroupId;
			vwHardware.HardwareName = hardwareName;
			vwHardware.HardwareSerialNumber = hardwareSerialNumber;
			vwHardware.HardwareType = hardwareType;
			vwHardware.ProtocolType = protocolType;
			vwHardware.Address = address;
			vwHardware.HardwareCode = hardwareCode;
			vwHardware.IsActive = isActive;
			vwHardware.IsScheduled = isScheduled;
			vwHardware.GetIoImagesState = getIoImagesState;
			vwHardware.GetIoImagesInIdle = getIoImagesInIdle;
			vwHardware.InOutState = inOutState;
			vwHardware.IsCheckRepeatCount = isCheckRepeatCount;
			vwHardware.CheckRepeatCountValue = checkRepeatCountValue;
			vwHardware.HardwareGroupName = hardwareGroupName;
			return vwHardware;
		}

		#endregion
		#region Простые свойства
	
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int HardwareId
		{
			get
			{
				return _HardwareId;
			}
			set
			{
				if (_HardwareId != value)
				{
					ReportPropertyChanging("HardwareId");
					_HardwareId = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
					ReportPropertyChanged("HardwareId");
				}
			}
		}
		private int _HardwareId;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int HardwareGroupId
		{
			get
			{
				return _HardwareGroupId;
			}
			set
			{
				if (_HardwareGroupId != value)
				{
					ReportPropertyChanging("HardwareGroupId");
					_HardwareGroupId = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
					ReportPropertyChanged("HardwareGroupId");
				}
			}
		}
		private int _HardwareGroupId;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public global::System.String HardwareName
		{
			get
			{
				return _HardwareName;
			}
			set
			{
				if (_HardwareName != value)
				{
					ReportPropertyChanging("HardwareName");
					_HardwareName = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
					ReportPropertyChanged("HardwareName");
				}
			}
		}
		private global::System.String _HardwareName;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public global::System.String HardwareSerialNumber
		{
			get
			{
				return _HardwareSerialNumber;
			}
			set
			{
				if (_HardwareSerialNumber != value)
				{
					ReportPropertyChanging("HardwareSerialNumber");
					_HardwareSerialNumber = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
					ReportPropertyChanged("HardwareSerialNumber");
				}
			}
		}
		private global::System.String _HardwareSerialNumber;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int HardwareType
		{
			get
			{
				return _HardwareType;
			}
			set
			{
				if (_HardwareType != value)
				{
					ReportPropertyChanging("HardwareType");
					_HardwareType = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
					ReportPropertyChanged("HardwareType");
				}
			}
		}
		private int _HardwareType;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int ProtocolType
		{
			get
			{
				return _ProtocolType;
			}
			set
			{
				if (_ProtocolType != value)
				{
					ReportPropertyChanging("ProtocolType");
					_ProtocolType = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
					ReportPropertyChanged("ProtocolType");
				}
			}
		}
		private int _ProtocolType;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int Address
		{
			get
			{
				return _Address;
			}
			set
			{
				if (_Address != value)
				{
					ReportPropertyChanging("Address");
					_Address = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
					ReportPropertyChanged("Address");
				}
			}
		}
		private int _Address;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int HardwareCode
		{
			get
			{
				return _HardwareCode;
			}
			set
			{
				if (_HardwareCode != value)
				{
					ReportPropertyChanging("HardwareCode");
					_HardwareCode = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
					ReportPropertyChanged("HardwareCode");
				}
			}
		}
		private int _HardwareCode;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int IsActive
		{
			get
			{
				return _IsActive;
			}
			set
			{
				if (_IsActive != value)
				{
					ReportPropertyChanging("IsActive");
					_IsActive = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
					ReportPropertyChanged("IsActive");
				}
			}
		}
		private int _IsActive;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int IsScheduled
		{
			get
			{
				return _IsScheduled;
			}
			set
			{
				if (_IsScheduled != value)
				{
					ReportPropertyChanging("IsScheduled");
					_IsScheduled = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
					ReportPropertyChanged("IsScheduled");
				}
			}
		}
		private int _IsScheduled;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int GetIoImagesState
		{
			get
			{
				return _GetIoImagesState;
			}
			set
			{
				if (_GetIoImagesState != value)
				{
					ReportPropertyChanging("GetIoImagesState");
					_GetIoImagesState = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
					ReportPropertyChanged("GetIoImagesState");
				}
			}
		}
		private int _GetIoImagesState;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int GetIoImagesInIdle
		{
			get
			{
				return _GetIoImagesInIdle;
			}
			set
			{
				if (_GetIoImagesInIdle != value)
				{
					ReportPropertyChanging("GetIoImagesInIdle");
					_GetIoImagesInIdle = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
					ReportPropertyChanged("GetIoImagesInIdle");
				}
			}
		}
		private int _GetIoImagesInIdle;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int InOutState
		{
			get
			{
				return _InOutState;
			}
			set
			{
				if (_InOutState != value)
				{
					ReportPropertyChanging("InOutState");
					_InOutState = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
					ReportPropertyChanged("InOutState");
				}
			}
		}
		private int _InOutState;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int IsCheckRepeatCount
		{
			get
			{
				return _IsCheckRepeatCount;
			}
			set
			{
				if (_IsCheckRepeatCount != value)
				{
					ReportPropertyChanging("IsCheckRepeatCount");
					_IsCheckRepeatCount = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
					ReportPropertyChanged("IsCheckRepeatCount");
				}
			}
		}
		private int _IsCheckRepeatCount;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int CheckRepeatCountValue
		{
			get
			{
				return _CheckRepeatCountValue;
			}
			set
			{
				if (_CheckRepeatCountValue != value)
				{
					ReportPropertyChanging("CheckRepeatCountValue");
					_CheckRepeatCountValue = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
					ReportPropertyChanged("CheckRepeatCountValue");
				}
			}
		}
		private int _CheckRepeatCountValue;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public global::System.String HardwareGroupName
		{
			get
			{
				return _HardwareGroupName;
			}
			set
			{
				if (_HardwareGroupName != value)
				{
					ReportPropertyChanging("HardwareGroupName");
					_HardwareGroupName = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
					ReportPropertyChanged("HardwareGroupName");
				}
			}
		}
		private global::System.String _HardwareGroupName;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public global::System.String LoginPassword
		{
			get
			{
				return _LoginPassword;
			}
			set
			{
				ReportPropertyChanging("LoginPassword");
				_LoginPassword = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
				ReportPropertyChanged("LoginPassword");
			}
		}
		private global::System.String _LoginPassword;
		#endregion

	}
	
	#endregion
	
}
#pragma warning restore 1591
