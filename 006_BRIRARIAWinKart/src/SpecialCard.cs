/*
 * Reads the [SpecCard] table. IsSpecialCard checks whether one card number is listed and returns
 * its permit fields, and GetSpecialCards lists every card number as a long. Both use the caller's
 * SqlCommand, replacing its text and parameters, and both close their reader before returning.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace BRIRARIA.WinKart
{
    internal class SpecialCard
    {
        public string CardNo { get; set; }

        public decimal PermitCode { get; set; }

        public decimal PermitType { get; set; }

        public static bool IsSpecialCard(SqlCommand command, string cardNo, out SpecialCard specialCard, out string errorMessage)
        {
            errorMessage = string.Empty;
            specialCard = null;
            command.Parameters.Clear();
            // Select * is read by position. This relies on the table's first three columns being
            // CardNo, PermitCode and PermitType, in that order. The card number is matched exactly
            // as passed in, without trimming.
            command.CommandText = "Select * From [SpecCard] Where CardNo=@CardNo";
            command.Parameters.AddWithValue("@CardNo", cardNo);
            var sdr = command.ExecuteReader();
            try
            {
                if (sdr.HasRows)
                {
                    sdr.Read();
                    specialCard = new SpecialCard();
                    if (!sdr.IsDBNull(0))
                    { specialCard.CardNo = sdr.GetString(0).Trim(); }

                    if (!sdr.IsDBNull(1))
                    { specialCard.PermitCode = sdr.GetDecimal(1); }

                    if (!sdr.IsDBNull(2))
                    { specialCard.PermitType = sdr.GetDecimal(2); }

                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // A failure while reading returns false with this message. A false result with a
                // non-empty errorMessage therefore signals an error, not an unlisted card.
                errorMessage = "Error Message : " + ex.Message + " - Inner : " + (ex.InnerException != null ? ex.InnerException.Message : "-");
            }
            finally
            { sdr.Close(); }

            return false;
        }

        public static IList<long> GetSpecialCards(SqlCommand command)
        {
            var tmp = new List<long>();
            command.Parameters.Clear();
            command.CommandText = "Select CardNo From [SpecCard]";
            var sdr = command.ExecuteReader();
            try
            {
                if (sdr.HasRows)
                {
                    while (sdr.Read())
                    { if (!sdr.IsDBNull(0))
                        { tmp.Add(Convert.ToInt64(sdr.GetString(0).Trim())); }
                    }
                }
            }
            catch (Exception ex)
            { var str = ex.Message; throw; }
            finally
            { sdr.Close(); }

            return tmp;
        }
    }
}
