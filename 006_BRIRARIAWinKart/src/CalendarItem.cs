/*
 * Fetches the calendar entry that applies to one card on each of several dates, in a single round
 * trip. GetCalendarItems builds one UNION query with one block per date. Each block finds the
 * project rule whose card number matches and whose date range covers that date. It then follows
 * the rule's work group to a calendar code and picks the calendar item that begins on that date.
 * The returned rows are matched back by their begin date into an array parallel to the input
 * dates.
 */
using System.Data.SqlClient;
using System.Text;

namespace BRIRARIA.WinKart
{
    internal class CalendarItem
    {
        public string DBeginDate { get; set; }

        public string DBeginTime { get; set; }
        
        public string DEndDate { get; set; }

        public string DEndTime { get; set; }

        public string EBeginDate { get; set; }

        public string EBeginTime { get; set; }

        public string EEndDate { get; set; }

        public string EEndTime { get; set; }

        public string EndDate { get; set; }

        public string EndTime { get; set; }

        public decimal Holiday { get; set; }

        /// <summary>
        /// Returns an array with one slot per input date, and a date with no matching row stays
        /// null. The dates array must be non-empty, because with no dates no query text is built.
        /// PrjRule and CalItem are read from the database named by dbName, while WorkGrp is read
        /// from the command's current database.
        /// </summary>
        public static CalendarItem[] GetCalendarItems(SqlCommand command, string dbName, string cardNo, string[] dates)
        {
            var res = new CalendarItem[dates.Length];
            command.Parameters.Clear();
            var query = new StringBuilder();
            for (var i = 0; i < dates.Length; i++)
            {
                res[i] = null;
                query.Append("Select C.DBEGINDATE,C.DBEGINTIME,C.DENDDATE,C.DENDTIME,");
                query.Append("C.EBEGINDATE,C.EBEGINTIME,C.EENDDATE,C.EENDTIME,C.ENDDATE,");
                query.Append("C.ENDTIME,C.HOLIDAY ");
                query.Append("From " + dbName + ".dbo.[PrjRule] A,[WorkGrp] B," + dbName + ".dbo.CalItem C ");
                query.Append("Where (Ltrim(Rtrim(A.KARTNO))=@CardNo or Ltrim(Rtrim(A.KartNo2))=@CardNo) and ");
                // Each block gets its own date parameter. With two dates, the text is block 0, "
                // Union ", block 1, bound to @Date0, @Date1 and the shared @CardNo that is added
                // after the loop.
                query.Append("A.BEGINDATE<=@Date" + i + " and A.ENDDATE>=@Date" + i + " and ");
                query.Append("B.Code=A.WorkGroup and C.CalCode=B.CalCode and ");
                query.Append("C.DBeginDate=@Date" + i);
                command.Parameters.AddWithValue("@Date" + i, dates[i]);
                if (i < dates.Length - 1)
                { query.Append(" Union "); }
            }
            command.CommandText = query.ToString();
            command.Parameters.AddWithValue("@CardNo", cardNo.Trim());
            var sdr = command.ExecuteReader();
            try
            {
                if (sdr.HasRows)
                {
                    while (sdr.Read())
                    {
                        // Column 0 needs no null check because the WHERE clause requires
                        // C.DBeginDate to equal a date parameter.
                        string tmp = sdr.GetString(0).Trim();
                        // Rows are matched to slots by exact string equality with the untrimmed
                        // input dates. If two rows share a begin date, the later row overwrites
                        // the slot. A date repeated in the input fills every matching slot.
                        for (var i = 0; i < dates.Length; i++)
                        { 
                            if(tmp == dates[i])
                            {
                                res[i] = new CalendarItem();
                                res[i].DBeginDate = tmp;

                                if (!sdr.IsDBNull(1))
                                { res[i].DBeginTime = sdr.GetString(1).Trim(); }

                                if (!sdr.IsDBNull(2))
                                { res[i].DEndDate = sdr.GetString(2).Trim(); }

                                if (!sdr.IsDBNull(3))
                                { res[i].DEndTime = sdr.GetString(3).Trim(); }

                                if (!sdr.IsDBNull(4))
                                { res[i].EBeginDate = sdr.GetString(4).Trim(); }

                                if (!sdr.IsDBNull(5))
                                { res[i].EBeginTime = sdr.GetString(5).Trim(); }

                                if (!sdr.IsDBNull(6))
                                { res[i].EEndDate = sdr.GetString(6).Trim(); }

                                if (!sdr.IsDBNull(7))
                                { res[i].EEndTime = sdr.GetString(7).Trim(); }

                                if (!sdr.IsDBNull(8))
                                { res[i].EndDate = sdr.GetString(8).Trim(); }

                                if (!sdr.IsDBNull(9))
                                { res[i].EndTime = sdr.GetString(9).Trim(); }

                                if (!sdr.IsDBNull(10))
                                { res[i].Holiday = sdr.GetDecimal(10); }
                            }
                        }
                    }
                }

                return res;
            }
            finally
            { sdr.Close(); }
        }
    }
}
