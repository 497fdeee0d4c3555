/*
 * Wraps a second model container, BRIRARIAEntities, as an ObjectContext whose only operation is a
 * mapped stored-procedure import returning person rows.
 */
namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Data.Entity.SqlServer;
    using System.Xml.Serialization;

    public class BRIRARIAEntities : ObjectContext
    {
        public BRIRARIAEntities() : base("name=BRIRARIAEntities", "BRIRARIAEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        public BRIRARIAEntities(string connectionString) : base(connectionString, "BRIRARIAEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        public BRIRARIAEntities(EntityConnection connection) : base(connection, "BRIRARIAEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        public ObjectResult<SP_GetPersonInfo_Result> GetPersonnelList()
        {
            // Runs the function import GetPersonnelList with no parameters. The ObjectResult
            // streams SP_GetPersonInfo_Result rows and can be enumerated only once.
            return base.ExecuteFunction<SP_GetPersonInfo_Result>("GetPersonnelList", new ObjectParameter[0]);
        }
    }
}
