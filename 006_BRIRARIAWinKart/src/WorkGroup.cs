/*
 * Loads a work group from [WorkGrp] by its code. FindWorkGroup returns true with the first
 * matching row's CalCode, IntelligentType, GroupType, IOPairing and LastExitEndDay. When no row
 * matches, it returns false and workGroup stays null.
 */
using System.Data.SqlClient;

namespace BRIRARIA.WinKart
{
    internal class WorkGroup
    {
        public decimal CalCode { get; set; }

        public decimal IntelligentType { get; set; }
        
        public decimal GroupType { get; set; }

        public decimal IOPairing { get; set; }

        public decimal LastExitEndDay { get; set; }

        /// <summary>
        /// Exceptions are not caught here. The finally block closes the reader once it has been
        /// opened. A NULL column leaves that property at 0, and any rows after the first are
        /// ignored.
        /// </summary>
        public static bool FindWorkGroup(SqlCommand command, decimal code, out WorkGroup workGroup)
        {
            workGroup = null;
            command.Parameters.Clear();
            command.CommandText = "Select CALCODE,IntelligentType,GROUPTYPE,IOPairing,LastExitEndDay From [WorkGrp] Where CODE=@Code";
            command.Parameters.AddWithValue("@Code", code);
            var sdr = command.ExecuteReader();
            try
            {
                if (sdr.HasRows)
                {
                    sdr.Read();

                    workGroup = new WorkGroup();

                    if(!sdr.IsDBNull(0))
                    { workGroup.CalCode = sdr.GetDecimal(0); }

                    if (!sdr.IsDBNull(1))
                    { workGroup.IntelligentType = sdr.GetDecimal(1); }
  
                    if (!sdr.IsDBNull(2))
                    { workGroup.GroupType = sdr.GetDecimal(2); }
                    
                    if (!sdr.IsDBNull(3))
                    { workGroup.IOPairing = sdr.GetDecimal(3); }

                    if (!sdr.IsDBNull(4))
                    { workGroup.LastExitEndDay = sdr.GetDecimal(4); }

                    return true;
                }
                return false;
            }
            finally
            { sdr.Close(); }
        }
    }
}
