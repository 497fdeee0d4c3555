/*
 * Looks up the project rule that covers a card on a given date and returns its PerNo and
 * WorkGroup. Errors raised while reading the row become errMessage and a false result. An error
 * from ExecuteReader itself propagates to the caller.
 */
using System;
using System.Data.SqlClient;

namespace BRIRARIA.WinKart
{
    internal class PrjRule
    {
        public string PerNo { get; set; }

        public decimal WorkGroup { get; set; }

        public int PerNoLen { get; set; }

        public static bool FindPrjRule(SqlCommand command, string dbName, string cardNo, string date, out PrjRule prjRule, out string errMessage, bool hasExtraLog = false)
        {
            prjRule = null;
            errMessage = string.Empty;
            command.Parameters.Clear();
            command.CommandText = "Select PERNO,WORKGROUP From " + dbName + ".dbo.[PrjRule] Where (ltrim(rtrim(KARTNO))=@CardNo or ltrim(rtrim(KartNo2))=@CardNo) and BEGINDATE<=@Date and ENDDATE>=@Date";
            command.Parameters.AddWithValue("@CardNo", cardNo.Trim());
            command.Parameters.AddWithValue("@Date", date);
            var sdr = command.ExecuteReader();
            try
            {
                if (sdr.HasRows)
                {
                    // Only the first matching rule is used, even if several date ranges cover the
                    // date. A NULL PERNO or WORKGROUP still counts as found.
                    sdr.Read();
                    prjRule = new PrjRule();

                    if (!sdr.IsDBNull(0))
                    {
                        string tmp = sdr.GetString(0);
                        // PerNoLen keeps the length before trimming. A stored "0123  " gives
                        // PerNoLen 6 and PerNo "0123".
                        prjRule.PerNoLen = tmp.Length;
                        prjRule.PerNo = tmp.Trim();
                    }

                    if (!sdr.IsDBNull(1))
                    { prjRule.WorkGroup = sdr.GetDecimal(1); }

                    return true;
                }
                // When no rule matches, errMessage stays empty unless hasExtraLog is set. In that
                // case it records the card, the date and the query text.
                if(hasExtraLog)
                {
                    errMessage = "FindPrjRule()-> Query For cardNo : " + cardNo + " date : " + date + " \r\n is: " + command.CommandText;
                }
                return false;
            }
            catch (Exception ex)
            {
                errMessage = "FindPrjRule()-> Message : " + ex.Message + " - Inner : " + (ex.InnerException != null ? ex.InnerException.Message : "-");
            }
            finally
            { sdr.Close(); }

            return false;
        }
    }
}
