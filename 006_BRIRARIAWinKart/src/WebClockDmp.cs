/*
 * Writes one clock entry into the [webClockDmp] table through a caller-supplied SqlCommand. Save
 * first calls CanAdd, which looks for a row with the same card number, date and time and refuses
 * the insert if one exists. Save then rewrites the time, optionally widens a two-digit year in the
 * date, binds every field and inserts the row. Failures are reported by a false return with the
 * exception in LastError, not by throwing.
 */
using System;
using System.Data.SqlClient;
using BRIRARIA.Utils;
using System.Collections.Generic;

namespace BRIRARIA.WinKart
{
    internal class WebClockDmp
    {
        public string KartNo { get; set; }

        public string ClockDate { get; set; }

        public string ClockTime { get; set; }

        public string PerNo { get; set; }

        public char IoType { get; set; }

        public int Status { get; set; }

        public string RequestDate { get; set; }

        public string RequestTime { get; set; }

        public string ApprovedBy { get; set; }

        public decimal ComCode { get; set; }

        public string ClockCode { get; set; }

        public int EvacuationSystem { get; set; }

        public string SystemName { get; set; }

        public bool IsTransfer { get; set; }

        public string LastChangeDate { get; set; }

        public bool Has1400Compatibility { get; set; }

        /// <summary>
        /// Reset at the start of each Save, and set when the row is a duplicate or a database error
        /// occurs.
        /// </summary>
        public Exception LastError { get; private set; }

        public bool Save(SqlCommand command, bool updateRecord)
        {
            this.LastError = null;

            // CanAdd replaces the command's text and parameters, so everything needed for the
            // insert is bound again below.
            if (!CanAdd(command))
            {
                LastError = new Exception("duplicate key in WebClockDmp");
                // Duplicate //
                return false;
            }

            // Keeps characters 0-1 and 3-4 with a colon between them, so "14:05:59" becomes
            // "14:05". A ClockTime shorter than five characters throws to the caller. So does a
            // non-numeric year prefix in the block below, because neither step is inside the try.
            ClockTime = ClockTime.Substring(0, 2) + ":" + ClockTime.Substring(3, 2);

            // تغییر سال ساعت 1400 //
            if (Has1400Compatibility && ClockDate.Trim().Length == 8)
            {
                // The first two characters of an 8-character date are read as a year and replaced
                // by four digits. A year of 98 or above gets "13" in front and anything lower gets
                // "14". So a date starting "99" becomes "1399" plus its last six characters, and
                // one starting "02" becomes "1402".
                int year = int.Parse(this.ClockDate.Trim().Substring(0, 2));
                if (year >= 98)
                {
                    ClockDate = "13" + year.ToString("00") + ClockDate.Trim().Substring(2);
                }
                else if (year < 98)
                {
                    ClockDate = "14" + year.ToString("00") + ClockDate.Trim().Substring(2);
                }
            }

            try
            {
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@KARTNO", KartNo);
                command.Parameters.AddWithValue("@CLOCKDATE", ClockDate);
                command.Parameters.AddWithValue("@CLOCKTIME", ClockTime);

                if (string.IsNullOrEmpty(PerNo))
                { command.Parameters.AddWithValue("@PERNO", DBNull.Value); }
                else
                { command.Parameters.AddWithValue("@PERNO", PerNo); }

                command.Parameters.AddWithValue("@IO_TYPE", IoType);
                command.Parameters.AddWithValue("@Status", Status);
                command.Parameters.AddWithValue("RequestDate", RequestDate);
                command.Parameters.AddWithValue("RequestTime", RequestTime);
                command.Parameters.AddWithValue("ApprovedBy", ApprovedBy);

                command.Parameters.AddWithValue("@ComCode", ComCode);
                command.Parameters.AddWithValue("@ClockCode", ClockCode);
                command.Parameters.AddWithValue("@EvacuationSystem", EvacuationSystem);
                command.Parameters.AddWithValue("@SystemName", SystemName);
                command.Parameters.AddWithValue("@IsTransfer", 0);
                command.Parameters.AddWithValue("@lastChangeDate", LastChangeDate);

                command.CommandText = "Insert Into [webClockDmp](KARTNO,CLOCKDATE,CLOCKTIME,PERNO,IO_TYPE,Status,RequestDate,RequestTime,ApprovedBy,ComCode,ClockCode,EvacuationSystem,SystemName,IsTransfer,LastChangeDate) Values" +
                    " (@KARTNO,@CLOCKDATE,@CLOCKTIME,@PERNO,@IO_TYPE,@Status,@RequestDate,@RequestTime,@ApprovedBy,@ComCode,@ClockCode,@EvacuationSystem,@SystemName,@IsTransfer,@LastChangeDate)";

                command.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex;
                return false;
            }
        }

        /// <summary>
        /// Returns true only when no webClockDmp row has the same trimmed card number, date and
        /// time. HasRows is read before the finally block closes the reader. The reader must be
        /// closed before the shared command can run the insert.
        /// </summary>
        private bool CanAdd(SqlCommand command)
        {
            command.Parameters.Clear();
            command.Parameters.AddWithValue("@KARTNO", this.KartNo.TrimAll(new List<string>{" "}, false));
            command.Parameters.AddWithValue("@CLOCKDATE", ClockDate);
            command.Parameters.AddWithValue("@CLOCKTIME", ClockTime);
            command.CommandText = "Select Id from webClockDmp Where ltrim(rtrim(KARTNO)) = @KARTNO And CLOCKDATE = @CLOCKDATE And CLOCKTIME= @CLOCKTIME";
            var sdr = command.ExecuteReader();
            try
            { return !sdr.HasRows; }
            finally
            { sdr.Close(); }
        }
    }
}
