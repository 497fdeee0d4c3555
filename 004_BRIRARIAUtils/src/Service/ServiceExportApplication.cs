/*
 * Streams clock records for one application out of a SQL Server database, keeping a cursor (the
 * last ClockRecordId handed out) in the ServiceExportApplicationGetRecord table. Initialize loads
 * that cursor, or creates a cursor row set to 0. ReloadData fills the DataSet using the query
 * built by GetSelectSQL. GetRecord then walks the loaded rows one by one, moves the cursor forward
 * and saves it. SetStartDateTime and SetEndDateTime switch to a user date range, in which the
 * saved cursor is neither used for the first load nor updated. Each placeholder that GetSelectSQL
 * emits needs a matching parameter added in ReloadData.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace BRIRARIA.Utils.Service
{
    public class ServiceExportApplication : IDisposable
    {
        #region "variables"

        string _connectionString;

        DataSet _dataSet;

        /// <summary>
        /// Id of the last record returned, or the cursor loaded by Initialize; later queries ask
        /// for ids greater than this.
        /// </summary>
        int _clockRecordId;
        bool _initialized;
        /// <summary>
        /// Position of the next row of Tables[0] that GetRecord returns; ReloadData resets it to 0.
        /// </summary>
        int _currentRecordIdx;

        bool _userStartDateTimeIsActive;
        DateTime _userStartDateTime;

        bool _userEndDateTimeIsActive;
        DateTime _userEndDateTime;

        #endregion

        #region "properties"

        public int ApplicationId { get; set; }
        public string ApplicationName { get; set; }
        public BrirariaClocks.DateType DateType { get; set; }
        public bool StartDateTimeIsActive { get; set; }
        public DateTime? StartDateTime { get; set; }
        public string RemoteEndPoint { get; set; }

        #endregion

        #region "constructors"

        public ServiceExportApplication(int applicationId, string connectionString)
        {
            ApplicationId = applicationId;
            _connectionString = connectionString;
            _dataSet = new DataSet();
        }

        #endregion

        #region "methods"

        public void Dispose()
        {
            _dataSet.Tables.Clear();
            _dataSet.Dispose();
        }

        public void Initialize()
        {
            using (SqlConnection connection = new SqlConnection(_connectionString))
            {
                connection.Open();
                // CommandTimeout 0 lets the query run with no time limit.
                SqlDataAdapter dataAdapter = new SqlDataAdapter("Select ClockRecordId From ServiceExportApplicationGetRecord Where ApplicationId=@ApplicationId", connection);
                dataAdapter.SelectCommand.CommandTimeout = 0;
                dataAdapter.SelectCommand.Parameters.AddWithValue("@ApplicationId", ApplicationId);
                dataAdapter.Fill(_dataSet);
                #region "check for record exist"
                if (_dataSet.Tables[0].Rows.Count > 0)
                    _clockRecordId = (int)_dataSet.Tables[0].Rows[0]["ClockRecordId"];
                else
                {
                    // A new cursor of 0 makes every record with a positive id count as not yet
                    // exported.
                    _clockRecordId = 0;
                    SqlCommand command = new SqlCommand("Insert Into ServiceExportApplicationGetRecord(ApplicationId, ClockRecordId)Values(@ApplicationId, @ClockRecordId)", connection);
                    command.Parameters.AddWithValue("@ApplicationId", ApplicationId);
                    command.Parameters.AddWithValue("@ClockRecordId", _clockRecordId);
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
                #endregion
                dataAdapter.Dispose();
                // Dropping the cursor table keeps it from being seen as Tables[0] by GetRecord,
                // which would read it as clock records.
                _dataSet.Tables.Clear();
            }
            _initialized = true;
        }

        public void SetStartDateTime(bool enable, DateTime dateTime)
        {
            _userStartDateTimeIsActive = enable;
            _userStartDateTime = dateTime;
            // Rows loaded under the old filter are discarded, so GetRecord returns false until
            // ReloadData runs again.
            _dataSet.Tables.Clear();
            _userInRangeGetRecordFirstTime = enable;
            #region "check generic record"
            // When both user bounds are off, the saved cursor is read again, replacing the
            // _clockRecordId that range browsing advanced without saving.
            if (!_userStartDateTimeIsActive && !_userEndDateTimeIsActive)
                Initialize();
            #endregion
        }
        public void SetEndDateTime(bool enable, DateTime dateTime)
        {
            _userEndDateTimeIsActive = enable;
            _userEndDateTime = dateTime;
            _dataSet.Tables.Clear();
            _userInRangeGetRecordFirstTime = enable;
            #region "check generic record"
            if (!_userStartDateTimeIsActive && !_userEndDateTimeIsActive)
                Initialize();
            #endregion
        }

        private string GetSelectSQL()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("Select ClockRecordId,HardwareAddress,HardwareCode,RecordId,RecordDateTime,RecordRawData ");
            builder.Append("From ClockRecord Where ");
            #region "date time in range"
            if (_userStartDateTimeIsActive || _userEndDateTimeIsActive)
            {
                // The first load of a range ignores the cursor so the whole range is returned;
                // later loads continue after the last record returned.
                if (!_userInRangeGetRecordFirstTime)
                    builder.Append("ClockRecordId > @ClockRecordId AND ");
                #region "start date time"
                // The start bound is also emitted when only StartDateTimeIsActive is set, so it
                // still applies in range mode with only an end bound.
                if (_userStartDateTimeIsActive || StartDateTimeIsActive)
                    builder.Append("RecordDateTime >= @StartRecordDateTime AND ");
                #endregion
                #region "end date time"
                if (_userEndDateTimeIsActive)
                    builder.Append("RecordDateTime <= @EndRecordDateTime AND ");
                #endregion
            }
            else
            {
                #region "generic records"
                builder.Append("ClockRecordId > @ClockRecordId AND ");
                if (StartDateTimeIsActive)
                    builder.Append("RecordDateTime >= @StartRecordDateTime AND ");
                #endregion
            }
            #endregion

            // Only records from hardware linked to this application through
            // ServiceExportApplicationHardware are selected, in ascending id order, which keeps
            // the cursor moving forward.
            builder.Append("HardwareId in (Select HardwareId ");
            builder.Append("   from ServiceExportApplicationHardware ");
            builder.Append("   where ApplicationId=@ApplicationId) ");
            builder.Append("Order by ClockRecordId");
            return builder.ToString();
        }

        /// <summary>
        /// True until GetRecord returns a row; each SetStartDateTime or SetEndDateTime call sets it
        /// to its enable argument.
        /// </summary>
        private bool _userInRangeGetRecordFirstTime = true;
        public void ReloadData()
        {
            #region "check for initialized"
            if (!_initialized)
                Initialize();
            #endregion
            _dataSet.Tables.Clear();
            using (SqlConnection connection = new SqlConnection(_connectionString))
            {
                connection.Open();
                SqlDataAdapter dataAdapter = new SqlDataAdapter(GetSelectSQL(), connection);
                #region "check select params"	
                // Adds @ClockRecordId exactly when GetSelectSQL emitted the cursor condition.
                if (_userStartDateTimeIsActive || _userEndDateTimeIsActive)
                {
                    if (!_userInRangeGetRecordFirstTime)
                        dataAdapter.SelectCommand.Parameters.AddWithValue("@ClockRecordId", _clockRecordId);
                }
                else
                    dataAdapter.SelectCommand.Parameters.AddWithValue("@ClockRecordId", _clockRecordId);

                dataAdapter.SelectCommand.Parameters.AddWithValue("@ApplicationId", ApplicationId);
                #region "start date time"
                // When both start bounds are on, the later one is used: a user start of day 10
                // against a StartDateTime of day 5 gives day 10.
                if (StartDateTimeIsActive && _userStartDateTimeIsActive)
                {
                    if (_userStartDateTime > StartDateTime)
                        dataAdapter.SelectCommand.Parameters.AddWithValue("@StartRecordDateTime", _userStartDateTime);
                    else
                        dataAdapter.SelectCommand.Parameters.AddWithValue("@StartRecordDateTime", StartDateTime);
                }
                else if (StartDateTimeIsActive)
                    dataAdapter.SelectCommand.Parameters.AddWithValue("@StartRecordDateTime", StartDateTime);
                else if (_userStartDateTimeIsActive)
                    dataAdapter.SelectCommand.Parameters.AddWithValue("@StartRecordDateTime", _userStartDateTime);
                #endregion
                #region "end date time"
                if (_userEndDateTimeIsActive)
                    dataAdapter.SelectCommand.Parameters.AddWithValue("@EndRecordDateTime", _userEndDateTime);
                #endregion
                #endregion
                dataAdapter.SelectCommand.CommandTimeout = 0;
                dataAdapter.Fill(_dataSet);
                dataAdapter.Dispose();
            }
            _currentRecordIdx = 0;
        }

        private void UpdateServiceExportApplicationGetRecord()
        {
            // In range mode the saved cursor is left unchanged, so browsing a range does not skip
            // records for the normal export.
            if (_userStartDateTimeIsActive || _userEndDateTimeIsActive) return;
            using (SqlConnection connection = new SqlConnection(_connectionString))
            {
                connection.Open();
                SqlCommand command = new SqlCommand("Update ServiceExportApplicationGetRecord Set ClockRecordId=@ClockRecordId Where ApplicationId=@ApplicationId", connection);
                command.Parameters.AddWithValue("@ApplicationId", ApplicationId);
                command.Parameters.AddWithValue("@ClockRecordId", _clockRecordId);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Always assigns a new ClockRecordData, even when returning false. Returns false when
        /// nothing is loaded or every loaded row has been read: with 3 rows, calls return rows 0, 1
        /// and 2, then the fourth call sees Count == 3 == _currentRecordIdx.
        /// </summary>
        public bool GetRecord(out ClockRecordData clockRecordData)
        {
            clockRecordData = new ClockRecordData();
            if (_dataSet.Tables.Count == 0
                || _dataSet.Tables[0].Rows.Count == 0
                || _dataSet.Tables[0].Rows.Count == _currentRecordIdx)
            {
                return false;
            }
            #region "first table added"

            // The casts require the columns to hold exactly int, bigint, int, int and datetime
            // values, or an InvalidCastException is thrown.
            _clockRecordId = (int)_dataSet.Tables[0].Rows[_currentRecordIdx]["ClockRecordId"];
            clockRecordData.Id = (long)_dataSet.Tables[0].Rows[_currentRecordIdx]["RecordId"];
            clockRecordData.HardwareAddress = (int)_dataSet.Tables[0].Rows[_currentRecordIdx]["HardwareAddress"];
            clockRecordData.HardwareCode = (int)_dataSet.Tables[0].Rows[_currentRecordIdx]["HardwareCode"];
            clockRecordData.DateTime = (DateTime)_dataSet.Tables[0].Rows[_currentRecordIdx]["RecordDateTime"];
            clockRecordData.RawData = _dataSet.Tables[0].Rows[_currentRecordIdx]["RecordRawData"].ToString();
            _currentRecordIdx++;
            // The cursor is written to the database once for each record returned, before the next
            // call.
            UpdateServiceExportApplicationGetRecord();
            #region "first get record"
            _userInRangeGetRecordFirstTime = false;
            #endregion
            return true;
            #endregion
        }

        #endregion
    }
}
