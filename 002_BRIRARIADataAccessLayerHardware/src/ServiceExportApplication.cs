/*
 * Maps a row of dbo.ServiceExportApplication for LINQ to SQL and owns the one-to-many link to
 * ServiceExportApplicationHardware rows through ApplicationId. The constructor builds the child
 * collection with callbacks that set or clear each child's Application. That child setter then
 * copies the key and keeps this collection in step, so a link can be made from either side. The
 * scalar properties are field wrappers with no change notification.
 */
using BrirariaClocks;
using System;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data;
using System.Data.Linq.Mapping;

namespace BRIRARIA.DataAccessLayer.Hardware
{
    /// <summary>
    /// DataAccessLayer class for ServiceExportApplication
    /// </summary>
    [Table(Name = "dbo.ServiceExportApplication")]
    public class ServiceExportApplication
    {
        private int _applicationId;
        private string _applicationName;
        private DateType _dateType;
        private bool _startDateTimeIsActive;
        private DateTime? _startDateTime;
        private string _login;
        private string _password;
        private bool _isActive;

        /// <summary>
        /// Created once in the constructor and never replaced; the ApplicationHardwares setter
        /// copies into it instead.
        /// </summary>
        private EntitySet<ServiceExportApplicationHardware> _applicationHardwares;

        /// <summary>
        /// ApplicationId
        /// </summary>
        [Column(Storage = "_applicationId", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int ApplicationId
        {
            // The database generates this identity on insert, and AutoSync.OnInsert writes it back
            // here after the insert, so a new object reads 0 until then.
            get { return this._applicationId; }
            set
            {
                // The equality check only skips a redundant write; nothing is raised either way,
                // so setting a value behaves like a plain field assignment.
                if ((this._applicationId != value))
                {
                    this._applicationId = value;
                }
            }
        }

        /// <summary>
        /// ApplicationName
        /// </summary>
        [Column(Storage = "_applicationName", DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
        public string ApplicationName
        {
            get
            {
                // CanBeNull = false marks the column as non-nullable, yet the field starts as null
                // because the constructor leaves it unset, so it needs a value before insert.
                return this._applicationName;
            }
            set
            {
                if ((this._applicationName != value))
                {
                    this._applicationName = value;
                }
            }
        }

        /// <summary>
        /// DateType
        /// </summary>
        [Column(Storage = "_dateType", DbType = "Int NOT NULL")]
        public DateType DateType
        {
            get
            {
                return this._dateType;
            }
            set
            {
                if ((this._dateType != value))
                {
                    this._dateType = value;
                }
            }
        }

        /// <summary>
        /// StartDateTimeIsActive
        /// </summary>
        [Column(Storage = "_startDateTimeIsActive", DbType = "Int NOT NULL")]
        public bool StartDateTimeIsActive
        {
            get
            {
                // Kept in an integer column, so the flag is written as 1 or 0.
                return this._startDateTimeIsActive;
            }
            set
            {
                if (this._startDateTimeIsActive != value)
                {
                    this._startDateTimeIsActive = value;
                }
            }
        }

        /// <summary>
        /// StartDateTime
        /// </summary>
        [Column(Storage = "_startDateTime", DbType = "DateTime")]
        public DateTime? StartDateTime
        {
            get
            {
                // Nullable, so the column can hold NULL; nothing in this class ties it to
                // StartDateTimeIsActive.
                return this._startDateTime;
            }
            set
            {
                if (this._startDateTime != value)
                {
                    this._startDateTime = value;
                }
            }
        }

        /// <summary>
        /// Login
        /// </summary>
        [Column(Storage = "_login", DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
        public string Login
        {
            // Like ApplicationName, this is non-nullable and starts as null; Password, by
            // contrast, may stay null.
            get { return this._login; }
            set
            {
                if ((this._login != value))
                {
                    this._login = value;
                }
            }
        }

        /// <summary>
        /// Password
        /// </summary>
        [Column(Storage = "_password", DbType = "NVarChar(100)")]
        public string Password
        {
            get { return this._password; }
            set
            {
                if ((this._password != value))
                {
                    this._password = value;
                }
            }
        }

        /// <summary>
        /// IsActive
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
        /// ServiceExportApplicationHardwares
        /// </summary>
        [Association(Name = "ServiceExportApplication_ServiceExportApplicationHardware", Storage = "_applicationHardwares", ThisKey = "ApplicationId", OtherKey = "ApplicationId")]
        public EntitySet<ServiceExportApplicationHardware> ApplicationHardwares
        {
            get { return this._applicationHardwares; }
            set
            {
                // Assign replaces the current members with those of value rather than swapping the
                // instance, so the callbacks given in the constructor stay attached.
                this._applicationHardwares.Assign(value);
            }
        }

        /// <summary>
        /// construct a new instance of ServiceExportApplication
        /// </summary>
        public ServiceExportApplication()
        {
            // When a hardware row is added, the first callback sets its Application to this
            // object; on removal, the second sets it to null. The child's setter then updates its
            // ApplicationId, so adding a row to an application whose id is 7 gives the row
            // ApplicationId 7.
            this._applicationHardwares = new EntitySet<ServiceExportApplicationHardware>(h => h.Application = this, h => h.Application = null);
        }
    }
}
