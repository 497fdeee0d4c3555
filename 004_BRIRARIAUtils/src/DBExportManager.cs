/*
 * Holds one hardware group's export setup and runs the export. The setup is a destination (a
 * database reached through SqlClient, OLE DB, ODBC or OracleClient, a delimited file, or an .asmx
 * web service), a table or method name, and an ordered list of field mappings, read from the EOSDB
 * store by Load and written back by Save. Two parallel sets of state exist, a normal one and a
 * virtual one, and the IsVirtual flag decides which set most properties and field-editing methods
 * use. For export, InitializeForSaveRecord checks or creates the destination table and builds a
 * parameterized INSERT, then SaveRecord sends each clock record to the database, the file or the
 * web service, reusing a connection opened by BeginSavingRecords if there is one. The virtual side
 * reads instead: IsEmptyVirtual pages rows from the virtual table into FaceIdRecord objects,
 * GetRecordVirtual returns them one at a time, and NextRecordVirtual moves through them and stores
 * the last id read in the settings row.
 */
namespace BRIRARIA.Utils
{
    using BRIRARIA.DataAccessLayer.Hardware;
    using BrirariaClocks;
    using ClockRecord = BrirariaClocks.ClockRecord;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.Linq;
    using System.Data.OleDb;
    using System.Data.Odbc;
    using System.Data.OracleClient;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using WebserviceHelper;

    /// <summary>
    /// Implements IHasChanges so callers can ask whether the configuration or any field mapping of
    /// the current set was edited since the last Load or Save.
    /// </summary>
    public class DBExportManager : IHasChanges
    {
        /// <summary>
        /// Set by the configuration setters and by field add, remove and reorder; HasChanges also
        /// looks at each field's own flag.
        /// </summary>
        private bool _hasChanges;
        /// <summary>
        /// Selects which set (connection string, table name, field list) the mode-dependent members
        /// use. Load, InitializeForSaveRecord and IsEmptyVirtual overwrite it, so the mode can
        /// change as a side effect of those calls.
        /// </summary>
        private bool _isVirtual;
        private string _connectionString;
        private string _connectionStringVirtual;
        /// <summary>
        /// The EOSDB connection string passed to Load. Hardware serial and IP fields get it at
        /// creation, and the virtual last-dump id is read and written through it.
        /// </summary>
        private string _connectionStringMain;
        private string _tableName;
        private string _tableNameVirtual;
        private bool _useNewTable;
        private bool _isActive;
        /// <summary>
        /// True once Load found a stored row or Save wrote one; Save uses it to choose between
        /// inserting a new row and updating the existing one.
        /// </summary>
        private bool _loaded;
        /// <summary>
        /// True once InitializeForSaveRecord has built _saveRecordCommandText; SaveRecord
        /// initializes lazily while it is false.
        /// </summary>
        private bool _initialized = false;
        private bool _initializedVirtual = false;
        /// <summary>
        /// Cursor into _virtualRecords; moving past the last buffered record makes the next
        /// IsEmptyVirtual call load a new batch.
        /// </summary>
        private int _currentRecordIndex = 0;
        /// <summary>
        /// Highest unique id read from the virtual table so far, persisted in the settings row so a
        /// later run continues after it.
        /// </summary>
        private long _lastDumpedRecordId;
        /// <summary>
        /// -1 means no group has been chosen; Save refuses to run in that state.
        /// </summary>
        private int _hardwareGroupsId = -1;
        private readonly List<DBExportField> _fields = new List<DBExportField>();
        private readonly List<DBExportField> _fieldsVirtual = new List<DBExportField>();
        /// <summary>
        /// Batch buffer filled by IsEmptyVirtual and read through GetRecordVirtual.
        /// </summary>
        private readonly List<ClockRecord> _virtualRecords = new List<ClockRecord>();
        /// <summary>
        /// Separator put between field values in file export; Save only stores it for the File
        /// connection type.
        /// </summary>
        private string _delimited;
        /// <summary>
        /// A non-empty path means file export: GetConnection then returns null for the normal set
        /// and SaveRecord writes to the file.
        /// </summary>
        private string _filePath;
        /// <summary>
        /// The parameterized INSERT built by InitializeForSaveRecord and run by SaveRecordToDb for
        /// each record.
        /// </summary>
        private string _saveRecordCommandText;
        /// <summary>
        /// Connection shared across a batch, opened by BeginSavingRecords and released by
        /// EndSavingRecords; null means each record opens its own connection.
        /// </summary>
        private DbConnection _connection;

        /// <summary>
        /// When set, Load also copies the Excel import settings into Common.
        /// </summary>
        private bool _hasReadFromExcelFile;

        public ConnectionType ConnectionType { get; set; }

        public ConnectionType ConnectionTypeVirtual { get; set; }

        public bool HasWebServiceOutput { get; set; }

        public int ConnectionTimeout { get; set; }
        public bool IsValidPersonMethodType { get; set; }

        /// <summary>
        /// Setting the group wipes the loaded configuration through ClearDbExportManager, so it has
        /// to be set before Load, not after.
        /// </summary>
        public int HardwareGroupsId
        {
            get { return _hardwareGroupsId; }
            set
            {
                _hardwareGroupsId = value;
                ClearDbExportManager();
            }
        }

        /// <summary>
        /// A plain toggle; unlike the configuration setters it does not mark the manager as
        /// changed.
        /// </summary>
        public bool IsVirtual
        {
            get { return _isVirtual; }
            set { _isVirtual = value; }
        }

        /// <summary>
        /// Resets connection strings, table names, both field lists and the loaded, active and
        /// virtual flags. ConnectionType, ConnectionTypeVirtual, Delimited, the prepared insert
        /// text and the virtual record buffer keep their values.
        /// </summary>
        private void ClearDbExportManager()
        {
            _hasChanges = false;
            _connectionString = string.Empty;
            _connectionStringVirtual = string.Empty;
            _connectionStringMain = string.Empty;
            _tableName = string.Empty;
            _tableNameVirtual = string.Empty;
            _useNewTable = false;
            _fields.Clear();
            _fieldsVirtual.Clear();
            _isActive = false;
            _isVirtual = false;
            _loaded = false;
            _filePath = string.Empty;
        }

        #region IHasChanges Members

        /// <summary>
        /// True if the manager's own flag is set or any field in the current set reports a change.
        /// The setter only writes the manager's flag, so setting false leaves the field flags as
        /// they are.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                if (_hasChanges)
                {
                    return true;
                }

                if (IsVirtual)
                {
                    return _fieldsVirtual.Any(t => t.HasChanges);
                }

                return _fields.Any(t => t.HasChanges);
            }
            set
            {
                _hasChanges = value;
            }
        }
        #endregion

        /// <summary>
        /// Reads and writes the virtual or normal connection string according to IsVirtual; both
        /// paths mark the manager as changed.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                if (IsVirtual)
                {
                    return _connectionStringVirtual;
                }

                return _connectionString;
            }
            set
            {
                if (IsVirtual)
                {
                    _connectionStringVirtual = value;
                }
                else
                {
                    _connectionString = value;
                }

                _hasChanges = true;
            }
        }

        /// <summary>
        /// Always targets the virtual string, whatever IsVirtual is.
        /// </summary>
        public string ConnectionStringVirtual
        {
            get { return _connectionStringVirtual; }
            set
            {
                _connectionStringVirtual = value;
                _hasChanges = true;
            }
        }

        /// <summary>
        /// Mode-dependent like ConnectionString. For web service export the same value is the
        /// method name passed to CallWebService.
        /// </summary>
        public string TableName
        {
            get
            {
                if (!_isVirtual)
                {
                    return _tableName;
                }

                return _tableNameVirtual;
            }
            set
            {
                if (_isVirtual)
                {
                    _tableNameVirtual = value;
                }
                else
                {
                    _tableName = value;
                }

                _hasChanges = true;
            }
        }

        public bool UseNewTable
        {
            get { return _useNewTable; }
            set
            {
                _useNewTable = value;
                _hasChanges = true;
            }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                _hasChanges = true;
            }
        }

        public string Delimited
        {
            get { return _delimited; }
            set
            {
                _delimited = value;
                _hasChanges = true;
            }
        }

        /// <summary>
        /// Builds an unopened connection that the caller owns and disposes. It returns null when
        /// the main ConnectionType is WebService or File, even when isVirtual asks for the virtual
        /// type, and for the normal set when a file path is set. MySQL is reached through ODBC, and
        /// any type not listed falls back to SqlClient.
        /// </summary>
        private DbConnection GetConnection(bool isVirtual = false)
        {
            if (ConnectionType == ConnectionType.WebService || ConnectionType == ConnectionType.File || (!isVirtual && !string.IsNullOrEmpty(_filePath)))
            {
                return null;
            }

            ConnectionType ctype = ConnectionType;
            if (isVirtual)
            {
                ctype = ConnectionTypeVirtual;
            }

            switch (ctype)
            {
                case ConnectionType.SQLServer:
                    return new SqlConnection(isVirtual ? _connectionStringVirtual : _connectionString);
                case ConnectionType.OLE:
                case ConnectionType.Access:
                    return new OleDbConnection(isVirtual ? _connectionStringVirtual : _connectionString);
                case ConnectionType.MySQL:
                    return new OdbcConnection(isVirtual ? _connectionStringVirtual : _connectionString);
                case ConnectionType.Oracle:
                    return new OracleConnection(isVirtual ? _connectionStringVirtual : _connectionString);
                default:
                    return new SqlConnection(isVirtual ? _connectionStringVirtual : _connectionString);
            }
        }

        /// <summary>
        /// Same provider mapping as GetConnection, but for a caller-supplied string and type, with
        /// no file-path check and no use of the stored configuration.
        /// </summary>
        private DbConnection GetConnectionForDbScript(string connectionstring, ConnectionType connectionType)
        {
            if (connectionType == ConnectionType.WebService || connectionType == ConnectionType.File)
            {
                return null;
            }

            switch (connectionType)
            {
                case ConnectionType.SQLServer:
                    return new SqlConnection(connectionstring);
                case ConnectionType.OLE:
                case ConnectionType.Access:
                    return new OleDbConnection(connectionstring);
                case ConnectionType.MySQL:
                    return new OdbcConnection(connectionstring);
                case ConnectionType.Oracle:
                    return new OracleConnection(connectionstring);
                default:
                    return new SqlConnection(connectionstring);
            }
        }

        /// <summary>
        /// Filled through the out parameters of every CallWebService call, together with
        /// WebserviceParameters, which GetFieldsForWebService reads.
        /// </summary>
        public string[] MethodesName;
        public System.Reflection.ParameterInfo[] WebserviceParameters;
        public string WebserviceAddress;
        /// <summary>
        /// Calls a method on the configured .asmx service through WsHelper and returns its string
        /// result. When WebserviceAddress is empty it is filled from ConnectionString and kept for
        /// later calls, so changing ConnectionString afterwards does not change the address used.
        /// </summary>
        public string CallWebService(string methodName = "", object[] args = null)
        {
            try
            {
                if (string.IsNullOrEmpty(WebserviceAddress))
                {
                    WebserviceAddress = ConnectionString;
                }
                // The address must contain ".asmx" in any letter case; anything else becomes the
                // communication error below.
                if (!string.IsNullOrEmpty(WebserviceAddress) && WebserviceAddress.ToLower().Contains(".asmx"))
                {
                    return WsHelper.CallWebService(WebserviceAddress.Trim(), methodName, args, out MethodesName, out WebserviceParameters);
                }
                else
                {
                    throw new Exception("WebServiceCommnunicationError" + "\r\n" + "\"Webservice connection faild with address : " + WebserviceAddress + "\"");
                }
            }
            catch (Exception ex)
            {
                // The rethrown exception carries only the message, not the inner exception.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns false when there is nothing to connect to (web service or file export) and true
        /// when open and close both succeed; an open failure is rethrown as an Exception carrying
        /// the provider's message.
        /// </summary>
        public bool TestConnection()
        {
            try
            {
                using (DbConnection connection = GetConnection(IsVirtual))
                {
                    if (connection == null)
                    {
                        return false;
                    }

                    connection.Open();
                    connection.Close();
                    return true;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Same open-and-close check as TestConnection, for a caller-supplied connection string and
        /// type.
        /// </summary>
        public bool TestConnectionForDbScript(string connectionstring, ConnectionType connectionType)
        {
            try
            {
                using (DbConnection connection = GetConnectionForDbScript(connectionstring, connectionType))
                {
                    if (connection == null)
                    {
                        return false;
                    }

                    connection.Open();
                    connection.Close();
                    return true;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns null unless IsVirtual is set or the export is active, and null when no
        /// connection can be made. Which connection is opened follows the isVirtual argument, while
        /// the provider branch below follows the main ConnectionType.
        /// </summary>
        public IEnumerable<string> GetTables(bool isVirtual = false)
        {
            if (!IsVirtual && !_isActive)
            {
                return null;
            }

            using (DbConnection connection = GetConnection(isVirtual))
            {
                try
                {
                    if (connection == null)
                    {
                        return null;
                    }

                    connection.Open();
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                // The "Tables" schema collection lists the tables the provider reports, one row
                // per table.
                DataTable tables = connection.GetSchema("Tables");
                // For Access, MySQL and SQL Server the names are sorted by TABLE_NAME, prefixed
                // with the schema when one is given, and names starting with "MSys" are dropped.
                // The ODBC schema column is TABLE_SCHEM rather than TABLE_SCHEMA. Example: schema
                // "dbo" and table "Logs" give "dbo.Logs".
                if (ConnectionType == ConnectionType.Access || ConnectionType == ConnectionType.MySQL || ConnectionType == ConnectionType.SQLServer)
                {
                    string chemaName = ConnectionType == ConnectionType.MySQL ? "TABLE_SCHEM" : "TABLE_SCHEMA";
                    return tables.AsEnumerable().OrderBy(result => result.Field<string>("TABLE_NAME")).Select(result => !string.IsNullOrEmpty(result.Field<string>(chemaName)) ? result.Field<string>(chemaName) + "." + result.Field<string>("TABLE_NAME") : result.Field<string>("TABLE_NAME")).Where(m => !m.StartsWith("MSys"));
                }
                else if (ConnectionType == ConnectionType.Oracle)
                {
                    // Oracle names are returned in schema order with no schema prefix.
                    return tables.Rows.Cast<DataRow>().Select(row => (string)row["TABLE_NAME"]).AsEnumerable<string>();
                }
            }

            // Other connection types, such as OLE, yield null here.
            return null;
        }

        /// <summary>
        /// GetTables for a caller-supplied connection string and type; it still uses the manager's
        /// IsVirtual and active flags as its guard.
        /// </summary>
        public IEnumerable<string> GetTablesDbScript(string connectionstring, ConnectionType connectionType)
        {
            if (!IsVirtual && !_isActive)
            {
                return null;
            }

            using (DbConnection connection = GetConnectionForDbScript(connectionstring, connectionType))
            {
                try
                {
                    if (connection == null)
                    {
                        return null;
                    }

                    connection.Open();
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                DataTable tables = connection.GetSchema("Tables");
                if (connectionType == ConnectionType.Access || connectionType == ConnectionType.MySQL || connectionType == ConnectionType.SQLServer)
                {
                    string chemaName = connectionType == ConnectionType.MySQL ? "TABLE_SCHEM" : "TABLE_SCHEMA";
                    return tables.AsEnumerable().OrderBy(result => result.Field<string>("TABLE_NAME")).Select(result => !string.IsNullOrEmpty(result.Field<string>(chemaName)) ? result.Field<string>(chemaName) + "." + result.Field<string>("TABLE_NAME") : result.Field<string>("TABLE_NAME")).Where(m => !m.StartsWith("MSys"));
                }
                else if (connectionType == ConnectionType.Oracle)
                {
                    return tables.Rows.Cast<DataRow>().Select(row => (string)row["TABLE_NAME"]).AsEnumerable<string>();
                }
            }

            return null;
        }

        /// <summary>
        /// Empties both field lists without marking the manager as changed.
        /// </summary>
        public void ClearFiels()
        {
            _fields?.Clear();
            _fieldsVirtual?.Clear();
        }

        /// <summary>
        /// An iterator, so nothing is opened until the result is enumerated. It yields nothing when
        /// the chosen set lacks a connection string or a table name; otherwise it yields one
        /// DBField per destination column.
        /// </summary>
        public IEnumerable<DBField> GetFields(bool isVirtual = false)
        {
            if (!isVirtual && (string.IsNullOrEmpty(_connectionString) || string.IsNullOrEmpty(_tableName)) || isVirtual && (string.IsNullOrEmpty(_connectionStringVirtual) || string.IsNullOrEmpty(_tableNameVirtual)))
            {
                yield break;
            }

            using (DbConnection connection = GetConnection(isVirtual))
            {
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandTimeout = ConnectionTimeout;
                // "Where 1=0" returns no rows but still gives the reader the column schema.
                command.CommandText = "SELECT * FROM " + (!isVirtual ? _tableName : _tableNameVirtual) + " Where 1=0";
                // KeyInfo makes the provider fill IsKey in the schema table.
                using (var reader = command.ExecuteReader(CommandBehavior.KeyInfo))
                {
                    var schemaTable = reader.GetSchemaTable();
                    if (schemaTable != null)
                    {
                        foreach (DataRow row in schemaTable.Rows)
                        {
                            // Some providers omit the IsReadOnly column; such columns count as
                            // writable.
                            bool isReadOnly = schemaTable.Columns.IndexOf("IsReadOnly") < 0 ? false : (bool)row["IsReadOnly"];

                            DBField dbField = new DBField((string)row["ColumnName"], (Type)row["DataType"],
                        (int)row["ColumnSize"], isReadOnly, (bool)row["IsKey"]);

                            yield return dbField;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Builds fields from the parameters found by the last CallWebService call, all writable
        /// and not keys; it yields nothing before any call has been made.
        /// </summary>
        public IEnumerable<DBField> GetFieldsForWebService()
        {
            if (WebserviceParameters != null && WebserviceParameters.Length > 0)
            {
                foreach (System.Reflection.ParameterInfo item in WebserviceParameters)
                {
                    DBField dbField = new DBField(item.Name, item.ParameterType, GetSize(item.ParameterType), false, false);
                    yield return dbField;
                }
            }
        }

        /// <summary>
        /// Size used for a web service parameter: 255 for string, 10 for DateTime, and the
        /// unmanaged size for the rest, so int gives 4. Types Marshal.SizeOf rejects get 1. The
        /// comparison is by short type name only.
        /// </summary>
        private int GetSize(Type parameterType)
        {
            try
            {
                if (parameterType.Name.Equals((typeof(string)).Name))
                {
                    return 255;
                }
                if (parameterType.Name.Equals(typeof(DateTime).Name))
                {
                    return 10;
                }
                return Marshal.SizeOf(parameterType);
            }
            catch { }
            return 1;
        }

        /// <summary>
        /// Returns the first "Field" plus a number, counting from 0, that no field in the current
        /// set uses. Example: with Field0 and Field1 taken it returns Field2. The loop ends because
        /// the set is finite.
        /// </summary>
        public string GetNewFieldName()
        {
            int i = 0;

            while (true)
            {
                string fieldName = "Field" + i;

                if (!(IsVirtual ? _fieldsVirtual.Any(t => t.DbField.Name == fieldName) : _fields.Any(t => t.DbField.Name == fieldName)))
                {
                    return fieldName;
                }

                i++;
            }
        }

        /// <summary>
        /// Size of the set selected by IsVirtual.
        /// </summary>
        public int FieldsCount
        {
            get
            {
                if (!IsVirtual)
                {
                    return _fields.Count;
                }

                return _fieldsVirtual.Count;
            }
        }

        public long LastDumpedRecordId
        {
            get
            {
                return _lastDumpedRecordId;
            }

            set
            {
                _lastDumpedRecordId = value;
            }
        }

        /// <summary>
        /// Appends to the current set without checking for a duplicate name.
        /// </summary>
        public void AddField(DBExportField field)
        {
            if (IsVirtual)
            {
                _fieldsVirtual.Add(field);
            }
            else
            {
                _fields.Add(field);
            }

            _hasChanges = true;
        }

        /// <summary>
        /// An index outside the current set throws ArgumentOutOfRangeException from List.
        /// </summary>
        public void RemoveField(int fieldIndex)
        {
            if (IsVirtual)
            {
                _fieldsVirtual.RemoveAt(fieldIndex);
            }
            else
            {
                _fields.RemoveAt(fieldIndex);
            }

            _hasChanges = true;
        }

        /// <summary>
        /// Chooses the set by its argument, not by IsVirtual.
        /// </summary>
        public DBExportField GetField(int fieldIndex, bool isVirtual = false)
        {
            if (!isVirtual)
            {
                return _fields[fieldIndex];
            }

            return _fieldsVirtual[fieldIndex];
        }

        /// <summary>
        /// Maps a field kind to its DBExportField subclass and returns null for kinds not listed
        /// here. Hardware serial and IP fields receive _connectionStringMain as it stands at
        /// creation, and Load is what sets it.
        /// </summary>
        public DBExportField CreateField(string fieldName, DBExportFieldsType type, DBField dbField)
        {
            DBExportField field = null;

            switch (type)
            {
                case DBExportFieldsType.InOutTime:
                    {
                        field = new DBExportFieldInOutTime(dbField);
                        break;
                    }
                case DBExportFieldsType.InOutDate:
                    {
                        field = new DBExportFieldInOutDate(dbField);
                        break;
                    }
                case DBExportFieldsType.InOutType:
                    {
                        field = new DBExportFieldInOutType(dbField);
                        break;
                    }
                case DBExportFieldsType.InOutState:
                    {
                        field = new DBExportFieldInOutState(dbField);
                        break;
                    }
                case DBExportFieldsType.CardNumber:
                    {
                        field = new DBExportFieldCardNumber(dbField);
                        break;
                    }
                case DBExportFieldsType.ClockNumber:
                    {
                        field = new DBExportFieldClockNumber(dbField);
                        break;
                    }
                case DBExportFieldsType.ConstantString:
                    {
                        field = new DBExportFieldConstantString(dbField);
                        break;
                    }
                case DBExportFieldsType.SpecialData:
                    {
                        field = new DBExportFieldSpecialData(dbField);
                        break;
                    }
                case DBExportFieldsType.HardwareSerial:
                    {
                        field = new DBExportFieldHardwareSerial(dbField, _connectionStringMain);
                        break;
                    }
                case DBExportFieldsType.HardwareIP:
                    {
                        field = new DBExportFieldIpAddress(dbField, _connectionStringMain);
                        break;
                    }

                case DBExportFieldsType.DbScript:
                    {
                        field = new DBExportFieldDbScript(dbField);
                        break;
                    }
            }

            return field;
        }

        /// <summary>
        /// Builds a plain DBField of size 10, not read-only and not a key, around the given name
        /// and type.
        /// </summary>
        public DBExportField CreateField(string fieldName, Type dataType, DBExportFieldsType type)
        {
            DBField dbField = new DBField(fieldName, dataType, 10, false/*readOnly*/, false/*isKey*/);
            return CreateField(fieldName, type, dbField);
        }

        /// <summary>
        /// Replaces a field with a new one of another kind at the same position, keeping its
        /// compound flag and delimiter. The new field is built through the size-10 overload, so the
        /// old size and key and read-only flags are not carried over. Example: in [A,B,C], changing
        /// B gives index 1, removal leaves [A,C], and it is inserted back at 1. Changing C gives
        /// index 2, and since 2 is not below the new count of 2 it is appended, which keeps it
        /// last.
        /// </summary>
        public void ChangeFieldType(DBExportField field, DBExportFieldsType newType)
        {
            DBExportField exportField = CreateField(field.DbField.Name, field.DbField.DataType, newType);

            int index = IsVirtual ? _fieldsVirtual.IndexOf(field) : _fields.IndexOf(field);
            if (index >= 0)
            {
                if (IsVirtual)
                {
                    _fieldsVirtual.RemoveAt(index);
                }
                else
                {
                    _fields.RemoveAt(index);
                }
            }

            exportField.IsCompound = field.IsCompound;
            exportField.DeliminatedBy = field.DeliminatedBy;

            // A field that was not in the set (index -1) is appended.
            if (index >= 0 && index < (IsVirtual ? _fieldsVirtual.Count : _fields.Count))
            {
                if (IsVirtual)
                {
                    _fieldsVirtual.Insert(index, exportField);
                }
                else
                {
                    _fields.Insert(index, exportField);
                }
            }
            else
            {
                if (IsVirtual)
                {
                    _fieldsVirtual.Add(exportField);
                }
                else
                {
                    _fields.Add(exportField);
                }
            }

            _hasChanges = true;
        }

        /// <summary>
        /// Swaps the field with the one before it; index 0 or below does nothing, and an index past
        /// the end throws.
        /// </summary>
        public void MoveFieldUp(int fieldIndex)
        {
            if (fieldIndex < 1)
            {
                return;
            }

            DBExportField field = IsVirtual ? _fieldsVirtual[fieldIndex - 1] : _fields[fieldIndex - 1];
            if (IsVirtual)
            {
                _fieldsVirtual[fieldIndex - 1] = _fieldsVirtual[fieldIndex];
            }
            else
            {
                _fields[fieldIndex - 1] = _fields[fieldIndex];
            }

            if (IsVirtual)
            {
                _fieldsVirtual[fieldIndex] = field;
            }
            else
            {
                _fields[fieldIndex] = field;
            }


            _hasChanges = true;
        }

        /// <summary>
        /// Swaps the field with the one after it; the last index and anything beyond it are
        /// ignored.
        /// </summary>
        public void MoveFieldDown(int fieldIndex)
        {
            if (fieldIndex > (IsVirtual ? _fieldsVirtual.Count - 2 : _fields.Count - 2))
            {
                return;
            }

            DBExportField field = IsVirtual ? _fieldsVirtual[fieldIndex + 1] : _fields[fieldIndex + 1];
            if (IsVirtual)
            {
                _fieldsVirtual[fieldIndex + 1] = _fieldsVirtual[fieldIndex];
            }
            else
            {
                _fields[fieldIndex + 1] = _fields[fieldIndex];
            }

            if (IsVirtual)
            {
                _fieldsVirtual[fieldIndex + 1] = _fieldsVirtual[fieldIndex];
            }
            else
            {
                _fields[fieldIndex + 1] = _fields[fieldIndex];
            }

            if (IsVirtual)
            {
                _fieldsVirtual[fieldIndex] = field;
            }
            else
            {
                _fields[fieldIndex] = field;
            }

            _hasChanges = true;
        }

        /// <summary>
        /// Reads the stored export row for this hardware group and mode into the matching set and
        /// returns true. It returns false when no row matches or when anything fails while reading,
        /// because that exception is swallowed. Passing true switches the manager into virtual
        /// mode, while passing false leaves the current mode as it is.
        /// </summary>
        public bool Load(string connectionString, bool hasReadFromExcelFile, bool isVirtual = false)
        {
            if (isVirtual)
            {
                _isVirtual = true;
            }

            _loaded = false;
            HasChanges = false;
            _hasReadFromExcelFile = hasReadFromExcelFile;
            using (EOSDB brirariaDb = new EOSDB(connectionString))
            {
                try
                {
                    // Failures while reading the Excel settings do not stop the load.
                    GetReadFromExcelFileSetting(brirariaDb);
                }
                catch { }
                try
                {
                    DataAccessLayer.Hardware.DBExport dbExport = brirariaDb.DBExports.FirstOrDefault(dbex => dbex.HardwareGroupId == _hardwareGroupsId && dbex.IsVirtual == _isVirtual);
                    if (dbExport != null)
                    {
                        if (_isVirtual)
                        {
                            ConnectionTypeVirtual = (ConnectionType)dbExport.ConnectionType;
                        }
                        else
                        {
                            ConnectionType = (ConnectionType)dbExport.ConnectionType;
                        }

                        // This test uses the main ConnectionType, which a virtual load does not
                        // set above.
                        if (ConnectionType == ConnectionType.File)
                        {
                            _filePath = dbExport.ConnectionString;
                        }
                        if (IsVirtual)
                        {
                            // The virtual connection string is always stored encrypted, so it is
                            // always decrypted.
                            _connectionStringVirtual = Common.DecryptConnectionString(dbExport.ConnectionString);
                        }

                        else
                        {
                            if (ConnectionType != ConnectionType.File)
                            {
                                _connectionString = Common.DecryptConnectionString(dbExport.ConnectionString);
                            }
                            else
                            {
                                // A file export stores its path unencrypted, matching Save, which
                                // skips encryption for File.
                                _connectionString = dbExport.ConnectionString;
                            }
                        }

                        _connectionStringMain = connectionString;
                        // Timeouts under 10 are raised to 10: a stored 5 becomes 10, a stored 30
                        // stays 30.
                        ConnectionTimeout = dbExport.ConnectionTimeout < 10 ? 10 : dbExport.ConnectionTimeout;
                        if (IsVirtual)
                        {
                            _tableNameVirtual = dbExport.TableName;
                        }
                        else
                        {
                            _tableName = dbExport.TableName;
                        }
                        // UseNewTable and IsActive have one copy shared by both modes, so loading
                        // one mode overwrites the other's values.
                        _useNewTable = dbExport.UseNewTable;
                        _isActive = dbExport.IsActive;

                        if (_isVirtual)
                        {
                            _fieldsVirtual.Clear();
                        }
                        else
                        {
                            _fields.Clear();
                        }

                        // Only the normal export uses a file delimiter.
                        if (!_isVirtual)
                        {
                            _delimited = dbExport.Delimited;
                        }

                        foreach (DataAccessLayer.Hardware.DBExportField dbExportField in dbExport.Fields)
                        {
                            // The stored type name is the one Save wrote with DataType.ToString();
                            // Type.GetType returns null for names it cannot resolve.
                            DBField dbField = new DBField(dbExportField.DBFieldName, Type.GetType(dbExportField.DBFieldDataType), dbExportField.DBFieldSize, dbExportField.DBFieldIsReadOnly, dbExportField.DBFieldIsKey);

                            DBExportFieldsType fieldType = (DBExportFieldsType)dbExportField.FieldType;
                            // A stored kind that CreateField does not map gives null, the next
                            // line then throws, and Load returns false through the catch.
                            DBExportField field = CreateField(dbField.NameValue, fieldType, dbField);
                            // ParsData restores the field's settings from the text Save produced
                            // with ToString, and the change flags are cleared afterwards so that
                            // loading does not count as an edit.
                            field.ParsData(dbExportField.Data);
                            field.HasChanges = false;
                            field.HasChanges = false;
                            field.IsCompound = dbExportField.IsCompound == 1 ? true : false;
                            field.DeliminatedBy = dbExportField.Delimited;
                            field.IsUniqueID = dbExportField.IsUniqueId == 1 ? true : false;
                            // Compound fields get a suffix on their displayed name; Save stores
                            // DbField.NameValue rather than Name.
                            field.DbField.Name += dbExportField.IsCompound == 1 ? "-(" + DaldeTixResource.CompoundStr + ")" : string.Empty;

                            if (_isVirtual)
                            {
                                _fieldsVirtual.Add(field);
                            }
                            else
                            {
                                _fields.Add(field);
                            }
                        }

                        HasChanges = false;
                        _loaded = true;
                        return true;
                    }
                }
                catch (Exception)
                {
                }

                return false;
            }
        }

        /// <summary>
        /// Only runs when the caller asked for it; copies four Excel import settings from the first
        /// settings row into Common, and does nothing when there is no row.
        /// </summary>
        private void GetReadFromExcelFileSetting(EOSDB brirariaDb)
        {
            if (!_hasReadFromExcelFile)
            {
                return;
            }
            Settings setting = brirariaDb.DBSettings.FirstOrDefault();
            if (setting != null)
            {
                Common.ReadfromExcelFile_ExcelFullName = setting.ReadfromExcelFile_ExcelFullName;
                Common.ReadfromExcelFile_ImagePath = setting.ReadfromExcelFile_ImagePath;
                Common.ReadfromExcelFile_ContinueAutomatically = setting.ReadfromExcelFile_ContinueAutomatically;
                Common.ReadfromExcelFile_ExcelSheetName = setting.ReadfromExcelFile_ExcelSheetName;
            }
        }

        /// <summary>
        /// Writes the current set to EOSDB. It throws when no hardware group is set and returns
        /// true at once when nothing changed. A loaded configuration updates its existing row, and
        /// First throws if that row is gone; otherwise a new row is inserted. The child field rows
        /// are then deleted and rebuilt from the current list.
        /// </summary>
        public bool Save(string connectionString)
        {
            if (_hardwareGroupsId == -1)
            {
                throw new ArgumentException("Please Set HardwareGroupsId");
            }

            if (!HasChanges)
            {
                return true;
            }

            using (EOSDB brirariaDb = new EOSDB(connectionString))
            {
                DataAccessLayer.Hardware.DBExport dbExport;
                if (!_loaded)
                {
                    dbExport = new DataAccessLayer.Hardware.DBExport();
                    dbExport.HardwareGroupId = _hardwareGroupsId;
                }
                else
                {
                    dbExport = brirariaDb.DBExports.First(dbex => dbex.HardwareGroupId == _hardwareGroupsId && dbex.IsVirtual == _isVirtual);
                }

                dbExport.ConnectionType = (int)(_isVirtual ? ConnectionTypeVirtual : ConnectionType);

                // File paths are stored as plain text and everything else encrypted, which Load
                // mirrors when reading.
                if (dbExport.ConnectionType != (int)(ConnectionType.File))
                {
                    dbExport.ConnectionString = Common.EncryptConnectionString(ConnectionString);
                }
                else
                {
                    dbExport.ConnectionString = ConnectionString;
                }
                dbExport.ConnectionTimeout = ConnectionTimeout;
                dbExport.TableName = TableName;
                // File exports always store UseNewTable as true, and only file exports keep a
                // delimiter.
                dbExport.UseNewTable = ConnectionType == ConnectionType.File ? true : UseNewTable;
                dbExport.IsActive = IsActive;
                dbExport.Delimited = ConnectionType == ConnectionType.File ? Delimited : string.Empty;
                dbExport.IsVirtual = IsVirtual;

                if (!_loaded)
                {
                    brirariaDb.DBExports.InsertOnSubmit(dbExport);
                }

                // This first submit writes the parent row, or inserts it, before its field rows
                // are replaced.
                brirariaDb.SubmitChanges();

                // Old field rows are deleted so the rebuilt list replaces them instead of adding
                // to them.
                if (_loaded)
                {
                    foreach (DataAccessLayer.Hardware.DBExportField dbExportField in dbExport.Fields)
                    {
                        brirariaDb.DBExportFields.DeleteOnSubmit(dbExportField);
                    }

                    dbExport.Fields.Clear();
                }

                foreach (DBExportField var in IsVirtual ? _fieldsVirtual : _fields)
                {
                    // Setting DBExport links each new row to the parent through the LINQ to SQL
                    // association, so the next SubmitChanges inserts it.
                    DataAccessLayer.Hardware.DBExportField dbExportField = new DataAccessLayer.Hardware.DBExportField
                    {
                        DBFieldName = var.DbField.NameValue,
                        DBFieldDataType = var.DbField.DataType.ToString(),
                        DBFieldSize = var.DbField.Size,
                        DBFieldIsReadOnly = var.DbField.IsReadOnly,
                        DBFieldIsKey = var.DbField.IsKey,
                        FieldType = (int)var.DBExportFieldType,
                        Data = var.ToString(),
                        DBExport = dbExport
                    };

                    dbExportField.IsCompound = var.IsCompound ? 1 : 0;
                    dbExportField.Delimited = var.DeliminatedBy;
                    dbExportField.IsUniqueId = var.IsUniqueID ? 1 : 0;
                }

                // From here on the row exists, so later saves update it.
                brirariaDb.SubmitChanges();
                _loaded = true;
                HasChanges = false;
                return true;
            }
        }

        /// <summary>
        /// Prepares the normal set for database export. It reads the destination columns, widens
        /// string columns that are too short, and adds Char columns for mapped fields that have no
        /// column. When the columns cannot be read it creates the table. It then saves the
        /// resulting field types and builds the parameterized INSERT. Any failure clears
        /// _initialized and is rethrown with the connection string in the message.
        /// </summary>
        public void InitializeForSaveRecord(string connectionString, bool isVirtual = false)
        {

            // Nothing is prepared for virtual mode, web service or file export, or an inactive,
            // unloaded or empty configuration.
            if (!_loaded || !_isActive || _fields.Count == 0 || (ConnectionType == ConnectionType.WebService) || isVirtual || !string.IsNullOrEmpty(_filePath))
            {
                return;
            }

            try
            {
                StringBuilder builder = new StringBuilder();

                using (DbConnection connection = GetConnection(isVirtual))
                {
                    connection.Open();

                    DbCommand command = connection.CreateCommand();
                    command.CommandTimeout = ConnectionTimeout;
                    // Tells the two failure points apart: a failure in the column loop is
                    // rethrown, while a failure while reading columns is taken to mean the table
                    // must be created.
                    bool trytoAlterTable = false;
                    try
                    {
                        // ToList forces the lazy GetFields to run inside this try, so a missing
                        // table throws here and reaches the create branch.
                        List<DBField> lstDbFields = GetFields(isVirtual).ToList();

                        try
                        {
                            foreach (DBExportField exportField in _fields)
                            {
                                // Columns are matched to fields by exact name.
                                var lstwhere = lstDbFields.Where((DBField dbField) => { return exportField.DbField.Name == dbField.Name; });
                                bool alterSkiped = false;
                                foreach (DBField dbField in lstwhere)
                                {
                                        // Widens only when both sides are strings and the mapping
                                        // is longer. Example: a mapped size of 50 against a column
                                        // of 20 runs "Alter Table T Alter Column Name Char(50)".
                                        if (exportField.DbField.DataType.Equals(typeof(string)) && dbField.DataType.Equals(typeof(String)) && exportField.DbField.Size > dbField.Size)
                                        {
                                            command.CommandText = String.Format("Alter Table {0} Alter Column {1} Char({2})", TableName, exportField.DbField.Name, exportField.DbField.Size);
                                            try
                                            {
                                                command.ExecuteNonQuery();
                                            }
                                            catch (Exception ex)
                                            {
                                                // A failure mentioning objects that depend on the
                                                // column moves on to the next matching column; any
                                                // other ALTER failure falls through and the field
                                                // still counts as present.
                                                if(ex.Message.ToUpper().Contains("BECAUSE ONE OR MORE OBJECTS ACCESS THIS COLUMN"))
                                                {
                                                    alterSkiped = true;
                                                    continue;
                                                }
                                            }
                                        }
                                        // Any matching column marks the field as present, so the
                                        // ADD below only runs for fields with no column of that
                                        // name.
                                        alterSkiped = true;
                                        break;
                                }

                                if (!alterSkiped)
                                {
                                    // The guard above already returned for virtual mode, so this
                                    // sets the normal mode and TableName returns the normal table.
                                    _isVirtual = isVirtual;
                                    command.CommandText = String.Format("Alter Table {0} Add {1} Char({2})", TableName, exportField.DbField.Name, exportField.DbField.Size);
                                    command.ExecuteNonQuery();
                                    // The added column is Char, so the mapping becomes string and
                                    // is marked changed for the Save below.
                                    exportField.DbField.DataType = typeof(string);
                                    exportField.HasChanges = true;
                                }
                            }
                        }
                        catch
                        {
                            // Marks the failure as coming from the column loop so the outer
                            // handler rethrows it instead of creating a table.
                            trytoAlterTable = true;
                            throw;
                        }
                    }
                    catch
                    {
                        if (trytoAlterTable)
                        {
                            throw;
                        }
                        _isVirtual = isVirtual;
                        // Every column is Char of the field's size, except IoImage special-data
                        // fields, which become image columns. Example: Card of size 20 and Date of
                        // size 10 give "Create Table T(Card Char(20),Date Char(10))". Each mapping
                        // is then switched to string and marked changed.
                        builder.Append(String.Format("Create Table {0}(", TableName));
                        for (int i = 0; i < _fields.Count; i++)
                        {
                            if (_fields[i].DBExportFieldType == DBExportFieldsType.SpecialData && ((DBExportFieldSpecialData)_fields[i]).SpecialDataType == DBExportSpecialDataType.IoImage)
                            {
                                builder.Append(String.Format("{0} image", _fields[i].DbField.Name));
                            }
                            else
                            {
                                builder.Append(String.Format("{0} Char({1})", _fields[i].DbField.Name, _fields[i].DbField.Size));
                            }

                            if (i < _fields.Count - 1)
                            {
                                builder.Append(",");
                            }
                            _fields[i].DbField.DataType = typeof(string);
                            _fields[i].HasChanges = true;
                        }
                        builder.Append(")");

                        command.CommandText = builder.ToString();

                        command.ExecuteNonQuery();
                    }

                    try
                    {
                        // Stores the changed field types; a failure here does not stop the insert
                        // text from being built.
                        Save(connectionString);
                    }
                    catch { }


                    builder.Length = 0;
                    StringBuilder builder2 = new StringBuilder();
                    _isVirtual = isVirtual;
                    // Placeholders depend on the provider: @name for SQL Server, ? for OLE, MySQL
                    // and Access, and :name otherwise. Example: fields A and B on SQL Server give
                    // "Insert Into T(A,B) Values(@A,@B)".
                    builder.Append(String.Format("Insert Into {0}(", TableName));
                    builder2.Append(") Values(");
                    for (int i = 0; i < _fields.Count; i++)
                    {
                        builder.Append(_fields[i].DbField.Name);

                        switch (ConnectionType)
                        {
                            case ConnectionType.SQLServer:
                                {
                                    builder2.Append("@");
                                    builder2.Append(_fields[i].DbField.Name);
                                    break;
                                }
                            case ConnectionType.OLE:
                            case ConnectionType.MySQL:
                            case ConnectionType.Access:
                                {
                                    builder2.Append("?");
                                    break;
                                }
                            default:
                                builder2.Append(":");
                                builder2.Append(_fields[i].DbField.Name);
                                break;
                        }

                        if (i < _fields.Count - 1)
                        {
                            builder.Append(",");
                            builder2.Append(",");
                        }
                    }
                    builder2.Append(")");
                    _saveRecordCommandText = builder.ToString() + builder2.ToString();
                    _initialized = true;
                }
            }
            catch (Exception x)
            {
                _initialized = false;
                // The message includes the connection string that was passed in.
                throw new Exception(string.Format(" InitializeForSaveRecord  = {0} , Cnn = {1} ", x.Message, connectionString));
            }
        }

        /// <summary>
        /// Returns true when virtual export is not loaded, is inactive, has no fields or targets a
        /// web service. While the cursor is inside the current batch it returns false. Otherwise it
        /// reloads the last dumped id from settings and reads up to dumpRecordCount rows with a
        /// higher unique id, in id order, into a fresh buffer. It returns true when that read found
        /// nothing.
        /// </summary>
        public bool IsEmptyVirtual(int dumpRecordCount)
        {
            if (!_loaded || !IsActive || _fieldsVirtual.Count == 0 || ConnectionType == ConnectionType.WebService)
            {
                return true;
            }

            // The cursor is inside the buffer only when the buffer is non-empty, so this returns
            // false.
            if (_currentRecordIndex < _virtualRecords?.Count)
            {
                return _virtualRecords.Count == 0;
            }

            try
            {
                LastDumpedRecordId = GetLastDumpIdVirtual();
                _currentRecordIndex = 0;
                _virtualRecords?.Clear();

                using (DbConnection connection = GetConnection(true))
                {
                    connection.Open();
                    DbCommand command = connection.CreateCommand();
                    command.CommandTimeout = ConnectionTimeout;

                    string uniqueIdName = string.Empty;
                    string cardNumberName = string.Empty;
                    string inOutDateName = string.Empty;
                    string specialDataName = string.Empty;
                    string uniqueIdType = string.Empty;
                    string cardNumberType = string.Empty;
                    string inOutDateType = string.Empty;
                    string specialDataType = string.Empty;

                    // Picks the column for each role; if several fields share a role the last one
                    // wins. The unique-id flag is tested first, so a field marked as unique id is
                    // not also used for its own kind.
                    foreach (DBExportField field in _fieldsVirtual)
                    {
                        if (field.IsUniqueID)
                        {
                            uniqueIdName = field.DbField.Name;
                            uniqueIdType = field.DbField.DataType.ToString();
                        }
                        else if (field.DBExportFieldType == DBExportFieldsType.CardNumber)
                        {
                            cardNumberName = field.DbField.Name;
                            cardNumberType = field.DbField.DataType.ToString();
                        }
                        else if (field.DBExportFieldType == DBExportFieldsType.InOutDate)
                        {
                            inOutDateName = field.DbField.Name;
                            inOutDateType = field.DbField.DataType.ToString();
                        }
                        else if (field.DBExportFieldType == DBExportFieldsType.SpecialData)
                        {
                            specialDataName = field.DbField.Name;
                            specialDataType = field.DbField.DataType.ToString();
                        }
                    }

                    // Switches to virtual mode so TableName returns the virtual table; the manager
                    // stays in that mode after this call.
                    _isVirtual = true;
                    // Example: a count of 100, fields Id, Card, Dt and Name, table T and last id
                    // 500 give "Select Top(100) Id,Card,Dt,Name From T Where Id > 500 Order by
                    // Id".
                    string SpCmd = string.Format("Select Top({0}) ", dumpRecordCount) +
                                    uniqueIdName + "," +
                                    cardNumberName + "," +
                                    inOutDateName + "," +
                                    specialDataName
                                    + " From " + TableName + " " +
                                    string.Format("Where {0} > {1} Order by {2}", uniqueIdName, LastDumpedRecordId, uniqueIdName);

                    command.CommandText = SpCmd;
                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                // Column indexes 0 to 3 follow the order of the select list above,
                                // each read with the type stored for its field.
                                string idFieldVal = GetFieldWithType(0, reader, uniqueIdType);
                                string cardNumberFieldVal = GetFieldWithType(1, reader, cardNumberType);
                                string inOutDateFieldVal = GetFieldWithType(2, reader, inOutDateType);
                                string userNameFieldVal = GetFieldWithType(3, reader, specialDataType);

                                // The card column must convert to Int64 and the date column to
                                // DateTime; the record is fixed as a fingerprint entry with
                                // unknown in/out type.
                                FaceIdRecord newRecord = new FaceIdRecord()
                                {
                                    ID = Convert.ToInt64(cardNumberFieldVal),
                                    DateTime = Convert.ToDateTime(inOutDateFieldVal),
                                    IOType = IOType.Unknown,
                                    IsLeaveOfAbsence = false,
                                    IsMission = false,
                                    FingerPrint = true,
                                    Card = false,
                                    AbsenceType = 0,
                                    UserName = userNameFieldVal
                                };

                                // Rows come in ascending id order, so after the loop this holds
                                // the highest id of the batch; the id must convert to Int64.
                                LastDumpedRecordId = Convert.ToInt64(idFieldVal);
                                newRecord.UpdateRecTypesAndRawData();
                                _virtualRecords.Add(newRecord);
                            }

                            _initializedVirtual = true;
                        }
                    }
                }
            }
            catch (Exception x)
            {
                _initializedVirtual = false;
                throw new Exception(string.Format(" IsEmptyVirtual error  = {0} ", x.Message));
            }

            return _virtualRecords.Count == 0;
        }

        /// <summary>
        /// The IsEmptyVirtual call loads the next batch when the buffer is used up;
        /// HardwareIsEmptyException signals that no more rows are available.
        /// </summary>
        public Record GetRecordVirtual(int dumpVirtualRecordCount)
        {
            if (IsEmptyVirtual(dumpVirtualRecordCount))
            {
                throw new HardwareIsEmptyException();
            }

            return _virtualRecords[_currentRecordIndex];
        }

        /// <summary>
        /// Advances the cursor. On the last buffered record it first stores LastDumpedRecordId in
        /// settings when it is above 0. Example: with 3 records at index 2, the id is saved and the
        /// index becomes 3, so the next IsEmptyVirtual call reads a new batch.
        /// </summary>
        public void NextRecordVirtual()
        {
            if (_virtualRecords.Count == 0)
            {
                return;
            }

            if (_currentRecordIndex == _virtualRecords?.Count - 1)
            {
                if (LastDumpedRecordId > 0)
                {
                    SaveLastDumpIdVirtual();
                }
            }
            _currentRecordIndex++;
        }

        /// <summary>
        /// Writes the id into the first settings row of the main database; with no settings row
        /// nothing is stored.
        /// </summary>
        private void SaveLastDumpIdVirtual()
        {
            using (EOSDB brirariaDb = new EOSDB(_connectionStringMain))
            {
                Settings setting = brirariaDb.DBSettings.FirstOrDefault();
                if (setting != null)
                {
                    setting.LastDumpedVirtualId = LastDumpedRecordId;
                    brirariaDb.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Returns 0 when the settings row is missing, so the next read starts from ids above 0.
        /// </summary>
        private long GetLastDumpIdVirtual()
        {
            using (EOSDB brirariaDb = new EOSDB(_connectionStringMain))
            {
                Settings setting = brirariaDb.DBSettings.FirstOrDefault();
                if (setting != null)
                {
                    return setting.LastDumpedVirtualId;
                }
            }

            return 0;
        }

        /// <summary>
        /// Reads one column as text according to a stored .NET type name: integers as decimal text,
        /// strings as they are, and dates as "yyyy/M/dd HH:mm:ss" in the invariant culture. Any
        /// other type name gives an empty string.
        /// </summary>
        private string GetFieldWithType(int index, DbDataReader reader, string uniqueIdType)
        {
            string uniqueIdFieldString = string.Empty;
            switch (uniqueIdType)
            {
                case "System.Int64":
                    uniqueIdFieldString = reader.GetInt64(index).ToString();
                    break;
                case "System.Int32":
                    uniqueIdFieldString = reader.GetInt32(index).ToString();
                    break;
                case "System.String":
                    uniqueIdFieldString = reader.GetString(index);
                    break;
                case "System.DateTime":
                    uniqueIdFieldString = reader.GetDateTime(index).ToString("yyyy/M/dd HH:mm:ss", CultureInfo.InvariantCulture);
                    break;
            }

            return uniqueIdFieldString;
        }

        /// <summary>
        /// Opens one connection for a batch of SaveRecord calls; for file and web service export it
        /// stays null. It is released by EndSavingRecords.
        /// </summary>
        public void BeginSavingRecords()
        {
            _connection = GetConnection();
            _connection?.Open();
        }

        public void EndSavingRecords()
        {
            _connection?.Close();
            _connection?.Dispose();
            _connection = null;
        }
        /// <summary>
        /// Sends one clock record to the configured destination. File export writes a line; web
        /// service export calls the method and returns its result; database export initializes if
        /// needed and inserts one row. "1" is returned in several cases without anything being
        /// written, so it does not prove that a write happened.
        /// </summary>
        public string SaveRecord(int hardwareId, int hardwareCode, ClockRecord clockRecord, string winkarOutputResult, bool checkWithWebService = true)
        {
            // A file path from Load selects file export even when the type is not File.
            if ((ConnectionType == ConnectionType.File) || (!string.IsNullOrEmpty(_filePath)))
            {
                SaveRecordToFile(hardwareId, hardwareCode, clockRecord);
                return "1";
            }

            // With checkWithWebService false the call is skipped and "1" returned; without web
            // service output an empty string is returned.
            if (ConnectionType == ConnectionType.WebService)
            {
                if (!checkWithWebService)
                {
                    return "1";
                }
                if (!HasWebServiceOutput)
                {
                    return string.Empty;
                }
                return SaveRecordToWebservice(hardwareId, hardwareCode, clockRecord);
            }

            // The first save initializes on demand; its failure is wrapped once more.
            if (!_initialized)
            {
                try
                {
                    InitializeForSaveRecord(ConnectionString);
                }
                catch (Exception e)
                {
                    throw new Exception(string.Format(" InitializeForSaveRecord  = {0}", e.Message));

                }
            }

            // Still not initialized (for example inactive or not loaded) means the record is
            // silently skipped.
            if (!_loaded || !_initialized || !IsActive)
            {
                return "1";
            }

            // Without BeginSavingRecords each record opens and closes its own connection.
            if (_connection == null)
            {
                using (DbConnection connection = GetConnection())
                {
                    connection.Open();
                    SaveRecordToDb(connection, hardwareId, hardwareCode, clockRecord, winkarOutputResult);
                }
            }
            else
            {
                SaveRecordToDb(_connection, hardwareId, hardwareCode, clockRecord, winkarOutputResult);
            }
            return "1";
        }

        /// <summary>
        /// Runs the prepared INSERT in a transaction, with one parameter per field in field order,
        /// which matters because the ? placeholders of OLE DB and ODBC are matched by position.
        /// Each field is given winkarOutputResult before its value is computed.
        /// </summary>
        private void SaveRecordToDb(DbConnection connection, int hardwareId, int hardwareCode, ClockRecord clockRecord, string winkarOutputResult)
        {
            DbTransaction transaction = connection.BeginTransaction();
            DbCommand command = connection.CreateCommand();
            command.CommandTimeout = ConnectionTimeout;
            command.CommandText = _saveRecordCommandText;
            command.Transaction = transaction;

            foreach (DBExportField exportField in _fields)
            {
                exportField.WinkarOutputResult = winkarOutputResult;
                switch (ConnectionType)
                {
                    case ConnectionType.SQLServer:
                        {
                            ((SqlCommand)command).Parameters.AddWithValue("@" + exportField.DbField.Name, exportField.GetValue(hardwareId, hardwareCode, clockRecord));
                            break;
                        }
                    case ConnectionType.OLE:
                    case ConnectionType.Access:
                        {
                            ((OleDbCommand)command).Parameters.AddWithValue("@" + exportField.DbField.Name, exportField.GetValue(hardwareId, hardwareCode, clockRecord));
                            break;
                        }
                    case ConnectionType.MySQL:
                        {
                            ((OdbcCommand)command).Parameters.AddWithValue("?" + exportField.DbField.Name, exportField.GetValue(hardwareId, hardwareCode, clockRecord));
                            break;
                        }
                    case ConnectionType.Oracle:
                        {
                            ((OracleCommand)command).Parameters.Add(new OracleParameter(exportField.DbField.Name, exportField.GetValue(hardwareId, hardwareCode, clockRecord)));
                            break;
                        }
                }
            }

            try
            {
                // When the first run reports zero rows affected, the insert is run once more.
                if (command.ExecuteNonQuery() == 0)
                {
                    command.ExecuteNonQuery();
                }

                transaction.Commit();
            }
            catch (Exception x)
            {
                // After a deadlock it waits one second; after any failure it rebuilds the insert
                // setup and retries once on the same command and transaction. If the retry also
                // fails, the first error's message and inner exception are thrown.
                if (x.Message.Contains("deadlocked on lock"))
                {
                    Thread.Sleep(1000);
                }

                try
                {
                    InitializeForSaveRecord(ConnectionString);
                }
                catch { }
                try
                {
                    command.ExecuteNonQuery();
                    transaction.Commit();
                }
                catch
                {
                    throw new Exception(x.Message, x?.InnerException);
                }
            }
        }

        /// <summary>
        /// Writes one line to _filePath made of every field value joined by Delimited. It returns
        /// quietly when inactive and throws on an empty field list, on an empty value, or when
        /// WriteToFile.Write returns false.
        /// </summary>
        public void SaveRecordToFile(int hardwareId, int hardwareCode, ClockRecord crec)
        {
            #region check inputs
            if (!_isActive)
            {
                return;
            }

            string recordBody = string.Empty;
            int i = 0;
            if (_fields.Count == 0)
            {
                throw new Exception("Can not write file export record , the fields is null or empty!");
            }

            foreach (DBExportField exportField in _fields)
            {
                string fieldVal = exportField.GetValue(hardwareId, hardwareCode, crec).ToString();
                if (string.IsNullOrEmpty(fieldVal))
                {
                    throw new Exception("Can not write file export record, record value is null or empty!");
                }

                // The pre-increment puts the delimiter after every value except the last. Example:
                // values "12" and "0800" with ";" give "12;0800".
                recordBody = ++i < _fields.Count ? string.Format("{0}{1}{2}", recordBody, fieldVal, Delimited) : string.Format("{0}{1}", recordBody, fieldVal);
            }

            #endregion

            try
            {
                if (!WriteToFile.Write(_filePath, recordBody))
                {
                    throw new Exception("Can not write file export record, write to file error!");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Turns the fields into arguments for the web service method named by TableName and
        /// returns the call's result. Adjacent compound fields are merged into one string argument,
        /// using each later field's DeliminatedBy between values. Example: Card, Date (compound),
        /// Time (compound) and Clock give 4 - (2 - 1) = 3 arguments: Card, "Date-Time" when Time's
        /// delimiter is "-", and Clock.
        /// </summary>
        public string SaveRecordToWebservice(int hardwareId, int hardwareCode, ClockRecord crec)
        {
            if (!_isActive)
            {
                return string.Empty;
            }
            // When this flag is false the method returns "1" without calling the service.
            if (!IsValidPersonMethodType)
            {
                return "1";
            }
            try
            {
                #region check inputs
                if (_fields.Count == 0)
                {
                    throw new Exception("WebServiceCommnunicationError" + " - " + "\"NoFieldsError\"");
                }


                int countParams = _fields.Count;
                int countCompounds = _fields.Count(n => n.IsCompound);
                object[] recieved_args = new object[countParams - (countCompounds > 0 ? (countCompounds - 1) : countCompounds)];
                int argIndex = -1;
                string tempCompound = string.Empty;

                foreach (DBExportField exportField in _fields)
                {
                    string fieldVal = exportField.GetValue(hardwareId, hardwareCode, crec).ToString();
                    if (exportField.IsCompound)
                    {
                        tempCompound = tempCompound + (!string.IsNullOrEmpty(tempCompound) ? exportField.DeliminatedBy : string.Empty) + fieldVal;
                    }
                    else
                    {
                        // A non-compound field first flushes any compound value gathered before
                        // it, which keeps the arguments in field order.
                        if (!string.IsNullOrEmpty(tempCompound))
                        {
                            recieved_args[++argIndex] = tempCompound;
                            tempCompound = string.Empty;
                        }

                        // For an "IsValidPerson" method, in any letter case, a non-empty
                        // constant-string field is replaced. IsValidPersonMethodType is true by
                        // this point because of the early return, so the value becomes "8".
                        if (TableName.ToUpper().Equals("ISVALIDPERSON") 
                            && (exportField.DBExportFieldType == DBExportFieldsType.ConstantString)
                            && !string.IsNullOrEmpty(fieldVal))
                        {
                            fieldVal = IsValidPersonMethodType ? "8" : "9";
                        }

                        if (fieldVal != null)
                        {
                            recieved_args[++argIndex] = fieldVal;
                        }
                        else
                        {
                            throw new Exception("WebServiceCommnunicationError" + " - " + "\"FieldsValueError\"");
                        }
                    }
                }

                // A compound run at the end of the list has no following field to flush it, so it
                // is flushed here.
                if (!string.IsNullOrEmpty(tempCompound))
                {
                    recieved_args[++argIndex] = tempCompound;
                    tempCompound = string.Empty;
                }

                #endregion

                string result = CallWebService(TableName, recieved_args);
                recieved_args = null;
                return result;
            }
            catch (Exception x)
            {
                throw new Exception("SaveRecordToWebservice() -> error : " + x.Message);
            }
        }

        /// <summary>
        /// Writes an image into the row already inserted for a record, matching on the card number,
        /// in/out time and in/out date columns. It needs loaded, initialized and active export plus
        /// all four field roles, and returns silently when any is missing. The card field always
        /// comes from the normal set; the others come from the set IsVirtual selects.
        /// </summary>
        public void SeveIoPic(long recordId, DateTime recordDateTime, MemoryStream imageData)
        {
            if (!_loaded || !_initialized || !IsActive)
            {
                return;
            }

            bool foundCardNumberField = false;
            DBExportField cardNumberField = null;
            foreach (DBExportField exportField in _fields.Where(field => field.DBExportFieldType == DBExportFieldsType.CardNumber))
            {
                foundCardNumberField = true;
                cardNumberField = exportField;
                break;
            }

            if (!foundCardNumberField)
            {
                return;
            }

            bool foundInOutTimeField = false;
            DBExportField inOutTimeField = null;
            foreach (DBExportField exportField in IsVirtual ? _fieldsVirtual.Where(field => field.DBExportFieldType == DBExportFieldsType.InOutTime) : _fields.Where(field => field.DBExportFieldType == DBExportFieldsType.InOutTime))
            {
                foundInOutTimeField = true;
                inOutTimeField = exportField;
                break;
            }

            if (!foundInOutTimeField)
            {
                return;
            }

            bool foundInOutDateField = false;
            DBExportField inOutDateField = null;
            foreach (DBExportField exportField in IsVirtual ? _fieldsVirtual.Where(field => field.DBExportFieldType == DBExportFieldsType.InOutDate) : _fields.Where(field => field.DBExportFieldType == DBExportFieldsType.InOutDate))
            {
                foundInOutDateField = true;
                inOutDateField = exportField;
                break;
            }

            if (!foundInOutDateField)
            {
                return;
            }

            bool foundPicField = false;
            DBExportField picField = null;
            foreach (DBExportField exportField in IsVirtual ? _fieldsVirtual.Where(field => field.DBExportFieldType == DBExportFieldsType.SpecialData && ((DBExportFieldSpecialData)field).SpecialDataType == DBExportSpecialDataType.IoImage) : _fields.Where(field => field.DBExportFieldType == DBExportFieldsType.SpecialData && ((DBExportFieldSpecialData)field).SpecialDataType == DBExportSpecialDataType.IoImage))
            {
                foundPicField = true;
                picField = exportField;
                break;
            }
            if (!foundPicField)
            {
                return;
            }
            string saveRecordCommandText = string.Empty;
            // The SET parameter comes before the three WHERE parameters, and the parameters are
            // added below in that same order, which positional ? placeholders rely on.
            switch (ConnectionType)
            {
                case ConnectionType.SQLServer:
                    {
                        saveRecordCommandText = string.Format("Update {0} Set {1}=@{1} Where {2}=@{2} And {3}=@{3} And {4}=@{4}", TableName, picField.DbField.Name, cardNumberField.DbField.Name, inOutTimeField.DbField.Name, inOutDateField.DbField.Name);
                        break;
                    }
                case ConnectionType.OLE:
                case ConnectionType.MySQL:
                case ConnectionType.Access:
                    {
                        saveRecordCommandText = string.Format("Update {0} Set {1}=? Where {2}=? And {3}=? And {4}=?", TableName, picField.DbField.Name, cardNumberField.DbField.Name, inOutTimeField.DbField.Name, inOutDateField.DbField.Name);
                        break;
                    }
                case ConnectionType.Oracle:
                    {
                        saveRecordCommandText = string.Format("Update {0} Set {1}=:{1} Where {2}=:{2} And {3}=:{3} And {4}=:{4}", TableName, picField.DbField.Name, cardNumberField.DbField.Name, inOutTimeField.DbField.Name, inOutDateField.DbField.Name);
                        break;
                    }
            }

            // Only the id, time and image are known here, so field values come from this partial
            // record with hardware id and code -1.
            ClockRecord clockRecord = new ClockRecord { ID = recordId, DateTime = recordDateTime, ImageData = imageData };
            using (DbConnection connection = GetConnection())
            {
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandTimeout = ConnectionTimeout;
                command.CommandText = saveRecordCommandText;
                switch (ConnectionType)
                {
                    case ConnectionType.SQLServer:
                        {
                            ((SqlCommand)command).Parameters.AddWithValue("@" + picField.DbField.Name, picField.GetValue(-1, -1, clockRecord));
                            ((SqlCommand)command).Parameters.AddWithValue("@" + cardNumberField.DbField.Name, cardNumberField.GetValue(-1, -1, clockRecord));
                            ((SqlCommand)command).Parameters.AddWithValue("@" + inOutTimeField.DbField.Name, inOutTimeField.GetValue(-1, -1, clockRecord));
                            ((SqlCommand)command).Parameters.AddWithValue("@" + inOutDateField.DbField.Name, inOutDateField.GetValue(-1, -1, clockRecord));
                            break;
                        }
                    case ConnectionType.OLE:
                    case ConnectionType.Access:
                        {
                            ((OleDbCommand)command).Parameters.AddWithValue("@" + picField.DbField.Name, picField.GetValue(-1, -1, clockRecord));
                            ((OleDbCommand)command).Parameters.AddWithValue("@" + cardNumberField.DbField.Name, cardNumberField.GetValue(-1, -1, clockRecord));
                            ((OleDbCommand)command).Parameters.AddWithValue("@" + inOutTimeField.DbField.Name, inOutTimeField.GetValue(-1, -1, clockRecord));
                            ((OleDbCommand)command).Parameters.AddWithValue("@" + inOutDateField.DbField.Name, inOutDateField.GetValue(-1, -1, clockRecord));
                            break;
                        }
                    case ConnectionType.MySQL:
                        {
                            ((OdbcCommand)command).Parameters.AddWithValue("?" + picField.DbField.Name, picField.GetValue(-1, -1, clockRecord));
                            ((OdbcCommand)command).Parameters.AddWithValue("?" + cardNumberField.DbField.Name, cardNumberField.GetValue(-1, -1, clockRecord));
                            ((OdbcCommand)command).Parameters.AddWithValue("?" + inOutTimeField.DbField.Name, inOutTimeField.GetValue(-1, -1, clockRecord));
                            ((OdbcCommand)command).Parameters.AddWithValue("?" + inOutDateField.DbField.Name, inOutDateField.GetValue(-1, -1, clockRecord));
                            break;
                        }
                    case ConnectionType.Oracle:
                        {
                            ((OracleCommand)command).Parameters.Add(new OracleParameter(picField.DbField.Name, picField.GetValue(-1, -1, clockRecord)));
                            ((OracleCommand)command).Parameters.Add(new OracleParameter(cardNumberField.DbField.Name, cardNumberField.GetValue(-1, -1, clockRecord)));
                            ((OracleCommand)command).Parameters.Add(new OracleParameter(inOutTimeField.DbField.Name, inOutTimeField.GetValue(-1, -1, clockRecord)));
                            ((OracleCommand)command).Parameters.Add(new OracleParameter(inOutDateField.DbField.Name, inOutDateField.GetValue(-1, -1, clockRecord)));
                            break;
                        }
                }

                // Executes with no transaction; the number of updated rows is not checked.
                command.ExecuteNonQuery();
            }
        }
    }
}
