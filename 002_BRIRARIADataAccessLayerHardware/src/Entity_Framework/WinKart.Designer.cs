#pragma warning disable 1591

namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
	#region Сущности

	[global::System.Data.Entity.Core.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="EOSDBModel", Name="WinKart")]
	[global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
	[global::System.Serializable()]
	public class WinKart : global::System.Data.Entity.Core.Objects.DataClasses.EntityObject
	{
		#region Фабричный метод
		
		/// <summary>
		/// Создание нового объекта "WinKart".
		/// </summary>
		/// <param name="winKartId">Исходное значение свойства <see cref="WinKartId" />.</param>
		/// <param name="hardwareGroupId">Исходное значение свойства <see cref="HardwareGroupId" />.</param>
		/// <param name="serverName">Исходное значение свойства <see cref="ServerName" />.</param>
		/// <param name="loginType">Исходное значение свойства <see cref="LoginType" />.</param>
		/// <param name="login">Исходное значение свойства <see cref="Login" />.</param>
		/// <param name="password">Исходное значение свойства <see cref="Password" />.</param>
		/// <param name="databaseName">Исходное значение свойства <see cref="DatabaseName" />.</param>
		/// <param name="intelligentIOStateProcessing">Исходное значение свойства <see cref="IntelligentIOStateProcessing" />.</param>
		/// <param name="isActive">Исходное значение свойства <see cref="IsActive" />.</param>
		/// <param name="isActiveFiltering">Исходное значение свойства <see cref="IsActiveFiltering" />.</param>
		/// <param name="isActiveIOApproved">Исходное значение свойства <see cref="IsActiveIOApproved" />.</param>
		/// <param name="lastWinkartDatabaseSyncYear">Исходное значение свойства <see cref="LastWinkartDatabaseSyncYear" />.</param>
		public static WinKart CreateWinKart(int winKartId, int hardwareGroupId, global::System.String serverName, int loginType, global::System.String login, global::System.String password, global::System.String databaseName, int intelligentIOStateProcessing, int isActive, bool isActiveFiltering, bool isActiveIOApproved, int lastWinkartDatabaseSyncYear)
		{
			WinKart winKart = new WinKart();
			winKart.WinKartId = winKartId;
			winKart.HardwareGroupId = hardwareGroupId;
			winKart.ServerName = serverName;
			winKart.LoginType = loginType;
			winKart.Login = login;
			winKart.Password = password;
			winKart.DatabaseName = databaseName;
			winKart.IntelligentIOStateProcessing = intelligentIOStateProcessing;
			winKart.IsActive = isActive;
			winKart.IsActiveFiltering = isActiveFiltering;
			winKart.IsActiveIOApproved = isActiveIOApproved;
			winKart.LastWinkartDatabaseSyncYear = lastWinkartDatabaseSyncYear;
			return winKart;
		}

		#endregion
		#region Простые свойства
	
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int WinKartId
		{
			get
			{
				return _WinKartId;
			}
			set
			{
				if (_WinKartId != value)
				{
					ReportPropertyChanging("WinKartId");
					_WinKartId = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
					ReportPropertyChanged("WinKartId");
				}
			}
		}
		private int _WinKartId;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int HardwareGroupId
		{
			get
			{
				return _HardwareGroupId;
			}
			set
			{
				ReportPropertyChanging("HardwareGroupId");
				_HardwareGroupId = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
				ReportPropertyChanged("HardwareGroupId");
			}
		}
		private int _HardwareGroupId;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public global::System.String ServerName
		{
			get
			{
				return _ServerName;
			}
			set
			{
				ReportPropertyChanging("ServerName");
				_ServerName = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
				ReportPropertyChanged("ServerName");
			}
		}
		private global::System.String _ServerName;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int LoginType
		{
			get
			{
				return _LoginType;
			}
			set
			{
				ReportPropertyChanging("LoginType");
				_LoginType = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
				ReportPropertyChanged("LoginType");
			}
		}
		private int _LoginType;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public global::System.String Login
		{
			get
			{
				return _Login;
			}
			set
			{
				ReportPropertyChanging("Login");
				_Login = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
				ReportPropertyChanged("Login");
			}
		}
		private global::System.String _Login;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public global::System.String Password
		{
			get
			{
				return _Password;
			}
			set
			{
				ReportPropertyChanging("Password");
				_Password = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
				ReportPropertyChanged("Password");
			}
		}
		private global::System.String _Password;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public global::System.String DatabaseName
		{
			get
			{
				return _DatabaseName;
			}
			set
			{
				ReportPropertyChanging("DatabaseName");
				_DatabaseName = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
				ReportPropertyChanged("DatabaseName");
			}
		}
		private global::System.String _DatabaseName;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int IntelligentIOStateProcessing
		{
			get
			{
				return _IntelligentIOStateProcessing;
			}
			set
			{
				ReportPropertyChanging("IntelligentIOStateProcessing");
				_IntelligentIOStateProcessing = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
				ReportPropertyChanged("IntelligentIOStateProcessing");
			}
		}
		private int _IntelligentIOStateProcessing;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int IsActive
		{
			get
			{
				return _IsActive;
			}
			set
			{
				ReportPropertyChanging("IsActive");
				_IsActive = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
				ReportPropertyChanged("IsActive");
			}
		}
		private int _IsActive;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public bool IsActiveFiltering
		{
			get
			{
				return _IsActiveFiltering;
			}
			set
			{
				ReportPropertyChanging("IsActiveFiltering");
				_IsActiveFiltering = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
				ReportPropertyChanged("IsActiveFiltering");
			}
		}
		private bool _IsActiveFiltering;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public bool IsActiveIOApproved
		{
			get
			{
				return _IsActiveIOApproved;
			}
			set
			{
				ReportPropertyChanging("IsActiveIOApproved");
				_IsActiveIOApproved = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
				ReportPropertyChanged("IsActiveIOApproved");
			}
		}
		private bool _IsActiveIOApproved;

		
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int LastWinkartDatabaseSyncYear
		{
			get
			{
				return _LastWinkartDatabaseSyncYear;
			}
			set
			{
				ReportPropertyChanging("LastWinkartDatabaseSyncYear");
				_LastWinkartDatabaseSyncYear = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
				ReportPropertyChanged("LastWinkartDatabaseSyncYear");
			}
		}
		private int _LastWinkartDatabaseSyncYear;
		#endregion
		#region Навигационные свойства
	
		[global::System.Xml.Serialization.XmlIgnoreAttribute()]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[global::System.Xml.Serialization.SoapIgnoreAttribute()]
		[global::System.Data.Entity.Core.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("EOSDBModel", "FK__WinKart__Hardwar__1FCDBCEB", "HardwareGroup")]
		public HardwareGroup HardwareGroup
		{
			get
			{
				return ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<HardwareGroup>("EOSDBModel.FK__WinKart__Hardwar__1FCDBCEB", "HardwareGroup").Value;
			}
			set
			{
				((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<HardwareGroup>("EOSDBModel.FK__WinKart__Hardwar__1FCDBCEB", "HardwareGroup").Value = value;
			}
		}
	
		[global::System.ComponentModel.Browsable(false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public global::System.Data.Entity.Core.Objects.DataClasses.EntityReference<HardwareGroup> HardwareGroupReference
		{
			get
			{
				return ((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<HardwareGroup>("EOSDBModel.FK__WinKart__Hardwar__1FCDBCEB", "HardwareGroup");
			}
			set
			{
				if ((value != null))
				{
					((global::System.Data.Entity.Core.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<HardwareGroup>("EOSDBModel.FK__WinKart__Hardwar__1FCDBCEB", "HardwareGroup", value);
				}
			}
		}
		#endregion

	}
	
	#endregion
	
}
#pragma warning restore 1591
