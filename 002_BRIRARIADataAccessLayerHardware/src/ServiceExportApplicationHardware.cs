/*
 * Maps one row of dbo.ServiceExportApplicationHardware, keyed by the pair ApplicationId and
 * HardwareId, and holds the reference back to the owning ServiceExportApplication. The Application
 * setter and the parent's collection callbacks call each other, and the order of steps inside the
 * setter keeps that from looping.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace BRIRARIA.DataAccessLayer.Hardware
{
    /// <summary>
    /// DataAccessLayer class for ServiceExportApplicationHardware
    /// </summary>
    [Table(Name = "dbo.ServiceExportApplicationHardware")]
    public class ServiceExportApplicationHardware
    {
        private int _applicationId;
        private int _hardwareId;

        private EntityRef<ServiceExportApplication> _application;

        /// <summary>
        /// ApplicationId
        /// </summary>
        [Column(Storage = "_applicationId", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int ApplicationId
        {
            get { return this._applicationId; }
            set
            {
                if (this._applicationId != value)
                {
                    // Once Application has been loaded or assigned, the key must follow it, so
                    // changing the id directly throws. Set Application instead, or set the id
                    // before any reference exists.
                    if (this._application.HasLoadedOrAssignedValue)
                    {
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this._applicationId = value;
                }
            }
        }

        /// <summary>
        /// HardwareId
        /// </summary>
        [Column(Storage = "_hardwareId", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int HardwareId
        {
            get { return this._hardwareId; }
            set
            {
                if (this._hardwareId != value)
                {
                    this._hardwareId = value;
                }
            }
        }

        /// <summary>
        /// Application
        /// </summary>
        [Association(Name = "ServiceExportApplication_ServiceExportApplicationHardware", Storage = "_application", ThisKey = "ApplicationId", OtherKey = "ApplicationId", IsForeignKey = true)]
        public ServiceExportApplication Application
        {
            get { return this._application.Entity; }
            set
            {
                ServiceExportApplication previousValue = this._application.Entity;
                // The second condition lets a first assignment of null still run, which marks the
                // reference as assigned and sets the id to 0.
                if (((previousValue != value)
                            || (this._application.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        // Remove fires the parent's detach callback, which sets Application to
                        // null. Because the reference is already cleared, that nested call finds
                        // nothing to change and returns.
                        this._application.Entity = null;
                        previousValue.ApplicationHardwares.Remove(this);
                    }
                    // This is set before Add because Add fires the parent's attach callback, which
                    // assigns this same value; the nested call then sees no change.
                    this._application.Entity = value;
                    if ((value != null))
                    {
                        value.ApplicationHardwares.Add(this);
                        this._applicationId = value.ApplicationId;
                    }
                    else
                    {
                        this._applicationId = default(int);
                    }
                }
            }
        }
    }
}
