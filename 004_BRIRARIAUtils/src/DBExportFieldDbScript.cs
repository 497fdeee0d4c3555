/*
 * Supplies an export column whose value comes from running a configured SQL script against an
 * external database for each clock record. ToString stores the script settings in DbScriptItems as
 * one string, and ParsData restores them, expecting the same five parts in the same order.
 * GetValue runs the script only when the settings are active and the column holds strings.
 * GetSqlScriptValue then builds a provider-specific connection, binds only the placeholders the
 * script text mentions, and reorders them for position-bound providers. It returns the first cell
 * as text, and any failure gives an empty string.
 */
using System;

namespace BRIRARIA.Utils
{
    public class DBExportFieldDbScript : DBExportField
    {
        /// <summary>
        /// Always reports DbScript, which BRIRARIATypesToString.DBExportFieldsTypeToString shows as
        /// DbScriptStr.
        /// </summary>
        public override DBExportFieldsType DBExportFieldType
        {
            get { return DBExportFieldsType.DbScript; }
        }

        /// <summary>
        /// Starts inactive with an empty connection string and script and a timeout of 30, which is
        /// seconds because it is assigned to DbCommand.CommandTimeout. A new field therefore yields
        /// an empty value until its settings are parsed or set.
        /// </summary>
        public DatabaseScriptItems DbScriptItems { get; set; } = new DatabaseScriptItems()
        {
            ConnectionTimeout = 30,
            ConnectionString = string.Empty,
            IsActive = false,
            ConnectionType = 0,
            SqlScript = string.Empty
        };

        public DBExportFieldDbScript(DBField dbField) :
            base(dbField)
        {
            _hasChanges = true;
        }

        public override string ToString()
        {
            return string.Format("{0}{1}", DbScriptItems.ConnectionType, '\u0001') +
                    string.Format("{0}{1}", DbScriptItems.ConnectionTimeout, '\u0001') +
                    string.Format("{0}{1}", Common.EncryptConnectionString(DbScriptItems.ConnectionString), '\u0001') +
                    string.Format("{0}{1}", DbScriptItems.IsActive, '\u0001') +
                    DbScriptItems.SqlScript;
        }

        public override void ParsData(string data)
        {
            // Expects the five-part layout ToString writes. A string with fewer parts throws
            // IndexOutOfRangeException, and a non-numeric number or non-boolean flag throws from
            // int.Parse or bool.Parse; either way, fields assigned before the failing part keep
            // their new values.
            var tmp = data.Split('\u0001');

            DbScriptItems.ConnectionType = int.Parse(tmp[0]);
            DbScriptItems.ConnectionTimeout = int.Parse(tmp[1]);
            // The stored connection string is kept encrypted, so it is trimmed and decrypted back
            // to plain form before any connection uses it.
            DbScriptItems.ConnectionString = Common.DecryptConnectionString(tmp[2].Trim());
            // bool.Parse accepts, ignoring case, the "True"/"False" text that ToString writes
            // through bool.ToString.
            DbScriptItems.IsActive = bool.Parse(tmp[3]);
            DbScriptItems.SqlScript = tmp[4].Trim();
        }

        /// <summary>
        /// Returns an empty string without touching the database when the settings are inactive or
        /// the target column's type is not string, so non-string columns never receive script
        /// output.
        /// </summary>
        public override object GetValue(int hardwareId, int hardwareCode, BrirariaClocks.ClockRecord clockRecord)
        {
            if (!DbScriptItems.IsActive)
            {
                return string.Empty;
            }

            if (DbField.DataType == typeof(string))
            {
                // Trims surrounding whitespace from the scalar's text; a failed run already
                // arrives here as an empty string.
                return GetSqlScriptValue(clockRecord).Trim();
            }
            return string.Empty;
        }

        #region private methods

        /// <summary>
        /// Picks the ADO.NET connection class for the configured database kind: SqlClient for
        /// SQLServer and any unlisted kind, OleDb for OLE and Access, ODBC for MySQL and
        /// OracleClient for Oracle. WebService and File get null, which makes CreateCommand in
        /// GetSqlScriptValue throw inside its try, so those kinds end with an empty value.
        /// </summary>
        private System.Data.Common.DbConnection GetConnectionForDbScript(string connectionstring, ConnectionType connectionType)
        {
            if (connectionType == ConnectionType.WebService || connectionType == ConnectionType.File)
                return null;

            switch (connectionType)
            {
                case ConnectionType.SQLServer:
                    return new System.Data.SqlClient.SqlConnection(connectionstring);
                case ConnectionType.OLE:
                case ConnectionType.Access:
                    return new System.Data.OleDb.OleDbConnection(connectionstring);
                case ConnectionType.MySQL:
                    return new System.Data.Odbc.OdbcConnection(connectionstring);
                case ConnectionType.Oracle:
                    return new System.Data.OracleClient.OracleConnection(connectionstring);
                default:
                    return new System.Data.SqlClient.SqlConnection(connectionstring);
            }
        }

        /// <summary>
        /// Runs the script once per call on a new connection and returns the first column of the
        /// first row as text. It returns an empty string when there is no row, the cell is DBNull,
        /// or anything throws, since the catch swallows every exception.
        /// </summary>
        private string GetSqlScriptValue(BrirariaClocks.ClockRecord clockRecord)
        {
            System.Data.Common.DbConnection connection = null;
            object result = null;
            try
            {
                string persianDate = string.Empty;
                string time = string.Empty;
                // The using disposes the connection when the block ends, including when an
                // exception jumps to the catch.
                using (connection = GetConnectionForDbScript(DbScriptItems.ConnectionString, (ConnectionType)DbScriptItems.ConnectionType))
                {
                    System.Data.Common.DbCommand command = connection.CreateCommand();

                    command.CommandTimeout = DbScriptItems.ConnectionTimeout;
                    command.CommandText = DbScriptItems.SqlScript;
                    command.Parameters?.Clear();

                    connection.Open();
                    // Each provider branch binds the same five placeholders, each one only when
                    // its name appears in the script text. The cast in each branch must match the
                    // class GetConnectionForDbScript created for that kind, or the cast throws and
                    // the result is empty.
                    switch ((ConnectionType)DbScriptItems.ConnectionType)
                    {
                        case ConnectionType.SQLServer:

                            // @CardNo receives clockRecord.ID as is, with no formatting.
                            if (DbScriptItems.SqlScript.Contains("@CardNo"))
                                ((System.Data.SqlClient.SqlCommand)command).Parameters.AddWithValue("@CardNo", clockRecord.ID);
                            if (DbScriptItems.SqlScript.Contains("@DateTimeSolar"))
                            {
                                // @DateTimeSolar gets the solar date text from DateTimeUtils, a
                                // space and the 24-hour time, so a record at 14:05:59 gets "<solar
                                // date> 14:05" with the seconds dropped.
                                persianDate = DateTimeUtils.ToPersianDateString(clockRecord.DateTime, PersianDateFormat.yyyymmdd10);
                                time = clockRecord.DateTime.ToString("HH:mm");
                                ((System.Data.SqlClient.SqlCommand)command).Parameters.AddWithValue("@DateTimeSolar", persianDate + " " + time);
                            }
                            // @DateSolar gets the same solar date text without the time.
                            if (DbScriptItems.SqlScript.Contains("@DateSolar"))
                            {
                                persianDate = DateTimeUtils.ToPersianDateString(clockRecord.DateTime, PersianDateFormat.yyyymmdd10);
                                ((System.Data.SqlClient.SqlCommand)command).Parameters.AddWithValue("@DateSolar", persianDate);
                            }
                            if (DbScriptItems.SqlScript.Contains("@Time"))
                                ((System.Data.SqlClient.SqlCommand)command).Parameters.AddWithValue("@Time", clockRecord.DateTime.ToString("HH:mm"));
                            if (DbScriptItems.SqlScript.Contains("@DateTimeGregorian"))
                            {
                                // Formatting to minute precision and parsing back drops seconds
                                // and fractions, so 08:15:42.500 becomes 08:15:00. The invariant
                                // culture keeps the "/" in the pattern from being replaced by a
                                // local date separator during the round trip.
                                DateTime gregorianDate = DateTime.Parse(clockRecord.DateTime.ToString("yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
                                ((System.Data.SqlClient.SqlCommand)command).Parameters.AddWithValue("@DateTimeGregorian", gregorianDate);
                            }
                            break;
                        case ConnectionType.MySQL:
                            if (DbScriptItems.SqlScript.Contains("@CardNo"))
                                ((System.Data.Odbc.OdbcCommand)command).Parameters.AddWithValue("@CardNo", clockRecord.ID);
                            if (DbScriptItems.SqlScript.Contains("@DateTimeSolar"))
                            {
                                persianDate = DateTimeUtils.ToPersianDateString(clockRecord.DateTime, PersianDateFormat.yyyymmdd10);
                                time = clockRecord.DateTime.ToString("HH:mm");
                                ((System.Data.Odbc.OdbcCommand)command).Parameters.AddWithValue("@DateTimeSolar", persianDate + " " + time);
                            }
                            if (DbScriptItems.SqlScript.Contains("@DateSolar"))
                            {
                                persianDate = DateTimeUtils.ToPersianDateString(clockRecord.DateTime, PersianDateFormat.yyyymmdd10);
                                ((System.Data.Odbc.OdbcCommand)command).Parameters.AddWithValue("@DateSolar", persianDate);
                            }
                            if (DbScriptItems.SqlScript.Contains("@Time"))
                                ((System.Data.Odbc.OdbcCommand)command).Parameters.AddWithValue("@Time", clockRecord.DateTime.ToString("HH:mm"));
                            if (DbScriptItems.SqlScript.Contains("@DateTimeGregorian"))
                            {
                                DateTime gregorianDate = DateTime.Parse(clockRecord.DateTime.ToString("yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
                                ((System.Data.Odbc.OdbcCommand)command).Parameters.AddWithValue("@DateTimeGregorian", gregorianDate);
                            }
                            break;
                        case ConnectionType.OLE:
                        case ConnectionType.Access:
                            if (DbScriptItems.SqlScript.Contains("@CardNo"))
                                ((System.Data.OleDb.OleDbCommand)command).Parameters.AddWithValue("@CardNo", clockRecord.ID);
                            if (DbScriptItems.SqlScript.Contains("@DateTimeSolar"))
                            {
                                persianDate = DateTimeUtils.ToPersianDateString(clockRecord.DateTime, PersianDateFormat.yyyymmdd10);
                                time = clockRecord.DateTime.ToString("HH:mm");
                                ((System.Data.OleDb.OleDbCommand)command).Parameters.AddWithValue("@DateTimeSolar", persianDate + " " + time);
                            }
                            if (DbScriptItems.SqlScript.Contains("@DateSolar"))
                            {
                                persianDate = DateTimeUtils.ToPersianDateString(clockRecord.DateTime, PersianDateFormat.yyyymmdd10);
                                ((System.Data.OleDb.OleDbCommand)command).Parameters.AddWithValue("@DateSolar", persianDate);
                            }
                            if (DbScriptItems.SqlScript.Contains("@Time"))
                                ((System.Data.OleDb.OleDbCommand)command).Parameters.AddWithValue("@Time", clockRecord.DateTime.ToString("HH:mm"));
                            if (DbScriptItems.SqlScript.Contains("@DateTimeGregorian"))
                            {
                                DateTime gregorianDate = DateTime.Parse(clockRecord.DateTime.ToString("yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
                                ((System.Data.OleDb.OleDbCommand)command).Parameters.AddWithValue("@DateTimeGregorian", gregorianDate);
                            }
                            break;
                        case ConnectionType.Oracle:
                            if (DbScriptItems.SqlScript.Contains("@CardNo"))
                                ((System.Data.OracleClient.OracleCommand)command).Parameters.AddWithValue("@CardNo", clockRecord.ID);
                            if (DbScriptItems.SqlScript.Contains("@DateTimeSolar"))
                            {
                                persianDate = DateTimeUtils.ToPersianDateString(clockRecord.DateTime, PersianDateFormat.yyyymmdd10);
                                time = clockRecord.DateTime.ToString("HH:mm");
                                ((System.Data.OracleClient.OracleCommand)command).Parameters.AddWithValue("@DateTimeSolar", persianDate + " " + time);
                            }
                            if (DbScriptItems.SqlScript.Contains("@DateSolar"))
                            {
                                persianDate = DateTimeUtils.ToPersianDateString(clockRecord.DateTime, PersianDateFormat.yyyymmdd10);
                                ((System.Data.OracleClient.OracleCommand)command).Parameters.AddWithValue("@DateSolar", persianDate);
                            }
                            if (DbScriptItems.SqlScript.Contains("@Time"))
                                ((System.Data.OracleClient.OracleCommand)command).Parameters.AddWithValue("@Time", clockRecord.DateTime.ToString("HH:mm"));
                            if (DbScriptItems.SqlScript.Contains("@DateTimeGregorian"))
                            {
                                DateTime gregorianDate = DateTime.Parse(clockRecord.DateTime.ToString("yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
                                ((System.Data.OracleClient.OracleCommand)command).Parameters.AddWithValue("@DateTimeGregorian", gregorianDate);
                            }
                            break;
                    }
                    // OleDb and ODBC bind parameters by position, not by name, so the list is
                    // reordered to match where each name first appears in the script. SqlClient
                    // and OracleClient bind by name and keep the order in which the parameters
                    // were added.
                    if (command is System.Data.OleDb.OleDbCommand || command is System.Data.Odbc.OdbcCommand)
                        OrderParametersByScript(command, DbScriptItems.SqlScript);
                    result = command.ExecuteScalar();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (connection != null && connection.State == System.Data.ConnectionState.Open)
                    connection.Close();
            }

            // ExecuteScalar gives null when the query returns no rows, and result also stays null
            // after a caught exception; both cases end as an empty string. A DBNull cell becomes
            // empty through ToString below.
            if (result == null)
                return string.Empty;

            return result.ToString();
        }

        private static void OrderParametersByScript(System.Data.Common.DbCommand command, string script)
        {
            var parameters = new System.Collections.Generic.List<System.Data.Common.DbParameter>();
            // The parameters are copied into a list first because the collection itself is not
            // sorted in place and is cleared before the sorted ones are added back.
            foreach (System.Data.Common.DbParameter parameter in command.Parameters)
                parameters.Add(parameter);
            parameters.Sort((a, b) => script.IndexOf(a.ParameterName, StringComparison.Ordinal).CompareTo(script.IndexOf(b.ParameterName, StringComparison.Ordinal)));
            command.Parameters.Clear();
            foreach (var parameter in parameters)
                command.Parameters.Add(parameter);
        }

        #endregion
    }
}
