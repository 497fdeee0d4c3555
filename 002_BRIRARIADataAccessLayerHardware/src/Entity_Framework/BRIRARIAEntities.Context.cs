namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Data.Objects.SqlClient;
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
            return base.ExecuteFunction<SP_GetPersonInfo_Result>("GetPersonnelList", new ObjectParameter[0]);
        }
    }
}
