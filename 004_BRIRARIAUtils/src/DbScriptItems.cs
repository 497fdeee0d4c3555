/*
 * Two plain property holders: a SQL script with its connection settings, and a pair of field names
 * for a service record.
 */
namespace BRIRARIA.Utils
{
    public class DatabaseScriptItems
    {
        public string ConnectionString { get; set; } = string.Empty;
        public int ConnectionType { get; set; }
        /// <summary>
        /// Defaults to 30000.
        /// </summary>
        public int ConnectionTimeout { get; set; } = 30 * 1000;
        public string SqlScript { get; set; } = string.Empty;
        public bool IsActive { get; set; }
    }
    public struct WinServiceRecordItems
    {
        public string FieldName { get; set; }
        public string FieldNameInQuery { get; set; }
    }
}
