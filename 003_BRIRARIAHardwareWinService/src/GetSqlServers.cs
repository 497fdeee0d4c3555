using System.Data;
using System.Data.Sql;
using System.Linq;

namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// The SQL Server instances that answer on the network, for the database setting form.
    /// </summary>
    public static class GetSqlServers
    {
        public static string[] GetServers()
        {
            try
            {
                DataTable table = SqlDataSourceEnumerator.Instance.GetDataSources();
                return table.Rows.Cast<DataRow>()
                    .Select(r => string.IsNullOrEmpty(r["InstanceName"] as string)
                        ? (string)r["ServerName"]
                        : r["ServerName"] + "\\" + r["InstanceName"])
                    .ToArray();
            }
            catch
            {
                return null;
            }
        }
    }
}
