/*
 * Loads the application-wide settings from the first row of the [System] table into typed
 * properties while the object is being constructed. The constructor uses the caller's SqlCommand:
 * it clears the parameters, replaces the command text and runs a reader. The command's connection
 * must therefore already be open, and any command text set earlier is lost. Numeric columns are
 * read as decimal and text columns are trimmed. A NULL column, or an empty table, leaves the
 * matching property at its default of 0 or null.
 */
using System.Data.SqlClient;

namespace BRIRARIA.WinKart
{
    internal class ApplicationSettings
    {
        public decimal Elapse { get; set; }

        public decimal Hushmand { get; set; }

        public decimal Usekeys { get; set; }

        public decimal NumYears { get; set; }

        public string Years { get; set; }

        /// <summary>
        /// Eight numbered codes of each kind follow. MamCode1 to MamCode8 are filled from query
        /// columns 5 to 12, and MorCode1 to MorCode8 from columns 13 to 20.
        /// </summary>
        public string MamCode1 { get; set; }
        public string MamCode2 { get; set; }
        public string MamCode3 { get; set; }
        public string MamCode4 { get; set; }
        public string MamCode5 { get; set; }
        public string MamCode6 { get; set; }
        public string MamCode7 { get; set; }
        public string MamCode8 { get; set; }

        public string MorCode1 { get; set; }
        public string MorCode2 { get; set; }
        public string MorCode3 { get; set; }
        public string MorCode4 { get; set; }
        public string MorCode5 { get; set; }
        public string MorCode6 { get; set; }
        public string MorCode7 { get; set; }
        public string MorCode8 { get; set; }

        public decimal MaxMor { get; set; }
        public decimal MaxPresence { get; set; }
        public decimal MinAbsence { get; set; }
        public decimal MaxAbsence { get; set; }
        public decimal BeforeEnter { get; set; }
        public decimal AfterEnter { get; set; }
        public decimal BeforeExit { get; set; }
        public decimal AfterExit { get; set; }

        /// <summary>
        /// Exceptions are not caught here. One thrown by ExecuteReader means no reader was opened,
        /// so there is nothing to close. One thrown while reading a column still closes the reader
        /// through the finally block.
        /// </summary>
        public ApplicationSettings(SqlCommand command)
        {
            command.Parameters.Clear();
            // The reads below use column positions from this select list. A column added or moved
            // here means shifting every later index to match. For example, AfterExit is the 29th
            // name and is read at ordinal 28.
            command.CommandText = "Select Elapse,Hushmand,Usekeys,NumYears,Years,Mam_Code1," +
                "Mam_Code2, Mam_Code3,Mam_Code4,Mam_Code5,Mam_Code6,Mam_Code7,Mam_Code8,Mor_Code1, " +
                "Mor_Code2,Mor_Code3,Mor_Code4,Mor_Code5,Mor_Code6,Mor_Code7,Mor_Code8, MaxMor," +
                "MaxPresence,MinAbsence,MaxAbsence,BeforeEnter,AfterEnter, BeforeExit,AfterExit From [System]";
            var sdr = command.ExecuteReader();
            try
            {
                // Read is called once, so any rows after the first are ignored.
                if (sdr.HasRows)
                {
                    sdr.Read();
                    // Each column is guarded by IsDBNull because GetDecimal and GetString throw on
                    // a NULL value. Skipping the assignment leaves the property at its default.
                    if (!sdr.IsDBNull(0))
                    { this.Elapse = sdr.GetDecimal(0); }

                    if (!sdr.IsDBNull(1))
                    { this.Hushmand = sdr.GetDecimal(1); }

                    if (!sdr.IsDBNull(2))
                    { this.Usekeys = sdr.GetDecimal(2); }

                    if (!sdr.IsDBNull(3))
                    { this.NumYears = sdr.GetDecimal(3); }

                    // Text values are trimmed so that trailing padding from fixed-width columns is
                    // not kept in the property.
                    if (!sdr.IsDBNull(4))
                    { this.Years = sdr.GetString(4).Trim(); }

                    if (!sdr.IsDBNull(5))
                    { this.MamCode1 = sdr.GetString(5).Trim(); }

                    if (!sdr.IsDBNull(6))
                    { this.MamCode2 = sdr.GetString(6).Trim(); }

                    if (!sdr.IsDBNull(7))
                    { this.MamCode3 = sdr.GetString(7).Trim(); }

                    if (!sdr.IsDBNull(8))
                    { this.MamCode4 = sdr.GetString(8).Trim(); }

                    if (!sdr.IsDBNull(9))
                    { this.MamCode5 = sdr.GetString(9).Trim(); }

                    if (!sdr.IsDBNull(10))
                    { this.MamCode6 = sdr.GetString(10).Trim(); }

                    if (!sdr.IsDBNull(11))
                    { this.MamCode7 = sdr.GetString(11).Trim(); }

                    if (!sdr.IsDBNull(12))
                    { this.MamCode8 = sdr.GetString(12).Trim(); }

                    if (!sdr.IsDBNull(13))
                    { this.MorCode1 = sdr.GetString(13).Trim(); }

                    if (!sdr.IsDBNull(14))
                    { this.MorCode2 = sdr.GetString(14).Trim(); }

                    if (!sdr.IsDBNull(15))
                    { this.MorCode3 = sdr.GetString(15).Trim(); }

                    if (!sdr.IsDBNull(16))
                    { this.MorCode4 = sdr.GetString(16).Trim(); }

                    if (!sdr.IsDBNull(17))
                    { this.MorCode5 = sdr.GetString(17).Trim(); }

                    if (!sdr.IsDBNull(18))
                    { this.MorCode6 = sdr.GetString(18).Trim(); }

                    if (!sdr.IsDBNull(19))
                    { this.MorCode7 = sdr.GetString(19).Trim(); }

                    if (!sdr.IsDBNull(20))
                    { this.MorCode8 = sdr.GetString(20).Trim(); }

                    if (!sdr.IsDBNull(21))
                    { this.MaxMor = sdr.GetDecimal(21); }

                    if (!sdr.IsDBNull(22))
                    { this.MaxPresence = sdr.GetDecimal(22); }

                    if (!sdr.IsDBNull(23))
                    { this.MinAbsence = sdr.GetDecimal(23); }

                    if (!sdr.IsDBNull(24))
                    { this.MaxAbsence = sdr.GetDecimal(24); }

                    if (!sdr.IsDBNull(25))
                    { this.BeforeEnter = sdr.GetDecimal(25); }

                    if (!sdr.IsDBNull(26))
                    { this.AfterEnter = sdr.GetDecimal(26); }

                    if (!sdr.IsDBNull(27))
                    { this.BeforeExit = sdr.GetDecimal(27); }

                    if (!sdr.IsDBNull(28))
                    { this.AfterExit = sdr.GetDecimal(28); }
                }

            }
            finally
            { sdr.Close(); };
        }
    }
}
