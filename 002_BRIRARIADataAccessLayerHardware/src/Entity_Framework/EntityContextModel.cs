/*
 * Builds SQL Server entity connection strings and wraps them in contexts. The metadata string
 * points at embedded conceptual, storage and mapping resources. The provider string comes either
 * directly from the caller or from server, user and password parts. Each call returns a fresh
 * context that the caller owns.
 */
namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Core.Objects;
    using System.Data.SqlClient;

    public static class EntityContextModel
    {
        public static BRIRARIAEntities CreateWinkartModel(string connectionString)
        {
            EntityConnectionStringBuilder builder = new EntityConnectionStringBuilder();
            builder.Provider = "System.Data.SqlClient";
            builder.ProviderConnectionString = connectionString;
            builder.Metadata = "res://*/Entity Framework.WinkartDbEntityModel.csdl|res://*/Entity Framework.WinkartDbEntityModel.ssdl|res://*/Entity Framework.WinkartDbEntityModel.msl";
            return new BRIRARIAEntities(new EntityConnection(builder.ToString()));
        }

        public static EOSDBEntities CreateBrirariaServiceModel(string connectionString)
        {
            EntityConnectionStringBuilder builder = new EntityConnectionStringBuilder();
            builder.Provider = "System.Data.SqlClient";
            builder.ProviderConnectionString = connectionString;
            builder.Metadata = "res://*/Entity Framework.WinServiceDbModel.csdl|res://*/Entity Framework.WinServiceDbModel.ssdl|res://*/Entity Framework.WinServiceDbModel.msl";
            return new EOSDBEntities(new EntityConnection(builder.ToString()));
        }

        /// <summary>
        /// Null arguments fall back to empty strings because the connection string builder rejects
        /// null values. The database name is fixed to EOSDB.
        /// </summary>
        public static EOSDBEntities CreateBrirariaServiceModel(string serverName, string userName, string Password)
        {
            EntityConnectionStringBuilder builder = new EntityConnectionStringBuilder();
            builder.Provider = "System.Data.SqlClient";
            SqlConnectionStringBuilder providerBuilder = new SqlConnectionStringBuilder();
            providerBuilder.DataSource = serverName ?? string.Empty;
            providerBuilder.PersistSecurityInfo = true;
            providerBuilder.UserID = userName ?? string.Empty;
            providerBuilder.Password = Password ?? string.Empty;
            providerBuilder.InitialCatalog = "EOSDB";
            builder.ProviderConnectionString = providerBuilder.ToString();
            builder.Metadata = "res://*/Entity Framework.WinServiceDbModel.csdl|res://*/Entity Framework.WinServiceDbModel.ssdl|res://*/Entity Framework.WinServiceDbModel.msl";
            return new EOSDBEntities(new EntityConnection(builder.ToString()));
        }
    }
}
