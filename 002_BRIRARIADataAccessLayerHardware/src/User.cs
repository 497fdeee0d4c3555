namespace BRIRARIA.DataAccessLayer.Hardware
{
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Class users
    /// </summary>
    [Table(Name="dbo.User")]
    public class User
    {
        /// <summary>
        /// مدیریت کاربران
        /// </summary>
        public const int ServiceManageUsers = 1;
        /// <summary>
        /// مدیریت تنظیمات برنامه
        /// </summary>
        public const int ServiceManageApplicationSettings = 2;
        /// <summary>
        /// مدیریت دستگاه ساعت
        /// </summary>
        public const int ServiceManageHardwares = 4;
        /// <summary>
        /// تغییر تاریخ و زمان ساعت
        /// </summary>
        public const int ServiceChangeHardwaresDateTime = 8;
        /// <summary>
        /// مدیریت خروجی کارت
        /// </summary>
        public const int ServiceManageDBExport = 0x10;
        /// <summary>
        /// مدیریت خروجی وین کارت
        /// </summary>
        public const int ServiceManageWinKartExport = 0x20;
        /// <summary>
        /// مدیریت خروجی برنامه ها
        /// </summary>
        public const int ServiceManageApplicationExport = 0x40;
        /// <summary>
        /// امکان روشن و خاموش کردن سرویس
        /// </summary>
        public const int ServiceStartAndStop = 0x80;
        /// <summary>
        /// امکان فعال یا غیرفعال کردن ساعت
        /// </summary>
        public const int AllowActiveAndDeactiveClock = 0x100;
        /// <summary>
        /// م کاربر اجازه اضافه نمودن ساعت جدید با کاربری فعلی صادر گردیده
        /// </summary>
        public const int AllowAddClock = 0x200;
        /// <summary>
        /// م کاربر اجازه ویرایش ساعت جدید با کاربری فعلی صادر گردیده
        /// </summary>
        public const int AllowEditClock = 0x400;
        /// <summary>
        /// م کاربر اجازه حذف ساعت جدید با کاربری فعلی صادر گردیده
        /// </summary>
        public const int AllowRemoveClock = 0x800;

        /// <summary>
        /// مدیریت خروجی PRIVALIN
        /// </summary>
        public const int ServiceManagePRIVALINExport = 0x1000;

        public const int HasTableDumpPermission = 0x2000;


        private int _userId;
        private string _userName;
        private string _userPassword;
        private UserType _userType;
        private int _userServicePerms;
        private System.DateTime _lastLoginDateTime;
        private bool _isActive;

        private EntitySet<UserHardware> _userHardwares;

        /// <summary>
        /// Primary keys
        /// </summary>
        [Column(IsPrimaryKey=true, IsDbGenerated=true, Storage="_userId", DbType="Int NOT NULL IDENTITY")]
        public int UserId
        {
            get
            {
                return this._userId;
            }
            set
            {
                if (this._userId != value)
                {
                    this._userId = value;
                }
            }
        }

        /// <summary>
        /// Users user name
        /// </summary>
        [Column(Storage="_userName", DbType="nvarchar(100) NOT NULL")]
        public string UserName
        {
            get
            {
                return this._userName;
            }
            set
            {
                if (this._userName != value)
                {
                    this._userName = value;
                }
            }
        }

        /// <summary>
        /// Users password
        /// </summary>
        [Column(Storage="_userPassword", DbType="nvarchar(100) NOT NULL")]
        public string UserPassword
        {
            get
            {
                return this._userPassword;
            }
            set
            {
                if (this._userPassword != value)
                {
                    this._userPassword = value;
                }
            }
        }

        /// <summary>
        /// Users type
        /// </summary>
        [Column(Storage="_userType", DbType="Int NOT NULL")]
        public UserType UserType
        {
            get
            {
                return this._userType;
            }
            set
            {
                if (this._userType != value)
                {
                    this._userType = value;
                }
            }
        }

        /// <summary>
        /// Users service Permissions
        /// </summary>
        [Column(Storage="_userServicePerms", DbType="Int NOT NULL")]
        public int UserServicePerms
        {
            get
            {
                return this._userServicePerms;
            }
            set
            {
                if (this._userServicePerms != value)
                {
                    this._userServicePerms = value;
                }
            }
        }

        /// <summary>
        /// Users last login date
        /// </summary>
        [Column(Storage="_lastLoginDateTime", DbType="DateTime NOT NULL")]
        public System.DateTime LastLoginDateTime
        {
            get
            {
                return this._lastLoginDateTime;
            }
            set
            {
                if (this._lastLoginDateTime != value)
                {
                    this._lastLoginDateTime = value;
                }
            }
        }

        /// <summary>
        /// Status Login
        /// </summary>
        [Column(Storage = "_isActive", DbType = "Int NOT NULL")]
        public bool IsActive 
        {
            get
            {
                return this._isActive;
            }
            set
            {
                if (this._isActive != value)
                {
                    this._isActive = value;
                }
            }
        }

        /// <summary>
        /// نمایش تصویر پرسنل در نظارت
        /// </summary>
        public static bool LoadPersonelImageOnIODisplay { get; set; } = true;

        [Association(Name="User_UserHardware", Storage="_userHardwares", OtherKey="UserId", ThisKey="UserId")]
        public EntitySet<UserHardware> UserHardwares
        {
            get
            {
                return this._userHardwares;
            }
            set
            {
                this._userHardwares.Assign(value);
            }
        }

        /// <summary>
        /// Class Constructor
        /// </summary>
        public User()
        {
            this._userHardwares = new EntitySet<UserHardware>(h => h.User = this, h => h.User = null);
        }


        [Column(Storage = "_multiServiceSettingId", DbType = "Int NOT NULL defalut 1", CanBeNull = false)]
        public int MultiServiceSettingId
        {
            get
            {
                return this._multiServiceSettingId;
            }
            set
            {
                if (this._multiServiceSettingId != value)
                {
                    this._multiServiceSettingId = value;
                }
            }
        }
        private int _multiServiceSettingId;

        public static bool HasServicePermission(int userServicePerms, params int[] requiredServicePermissions)
        {
            int flag = 0;
            for (int i = 0; i < requiredServicePermissions.Length; i++)
            {
                flag |= requiredServicePermissions[i];
            }
            return ((userServicePerms & flag) == flag);
        }
    }
}
