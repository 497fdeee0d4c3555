/*
 * Holds one clock punch and writes it into the [ClockDmp] table through a caller-supplied
 * SqlCommand. Save binds the fields as parameters and then takes one of two paths. It either
 * updates the existing row found by trimmed card number, date and time, or inserts a new row.
 * Database errors make Save return false rather than throw, with the exception kept in LastError.
 * With extraLog set, that exception's message is extended with the SQL that was run and each
 * parameter's name, type and value.
 */
using System;
using System.Data.SqlClient;
using System.Text;

namespace BRIRARIA.WinKart
{
    internal class ClockDump
    {
        public string KartNo { get; set; }

        public string ClockDate { get; set; }

        public string ClockTime { get; set; }

        public string PerNo { get; set; }

        public decimal Rec { get; set; }

        public decimal Transfered { get; set; }

        public decimal SpCardType { get; set; }

        public decimal December { get; set; }

        public decimal IntelligentlyAnalysed { get; set; }

        public Char IOType { get; set; }

        public string MashinNo { get; set; }

        public string SpecCardNo { get; set; }

        public decimal Uncertain { get; set; }

        public decimal ComCode { get; set; }

        public string ClockKey { get; set; }

        public Char FPM { get; set; }

        public int PicId { get; set; }

        /// <summary>
        /// Only Save sets this. It is reset to null at the start of each call and filled whenever
        /// Save returns false.
        /// </summary>
        public Exception LastError { get; private set; }

        public bool Save(SqlCommand command, bool updateRecord, bool extraLog = false)
        {
            this.LastError = null;

            // Rewrites ClockTime to hh:mm by keeping characters 0-1 and 3-4 and putting a colon
            // between them, so "08:30:15" and "08.30" both become "08:30". This runs before the
            // try block, so a null ClockTime, or one shorter than five characters, throws to the
            // caller instead of setting LastError.
            ClockTime = ClockTime.Substring(0, 2) + ":" + ClockTime.Substring(3, 2);

            var query = string.Empty;
            var parameterDetail = new StringBuilder();
            try
            {
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@KARTNO", KartNo.Trim());
                command.Parameters.AddWithValue("@CLOCKDATE", ClockDate);
                command.Parameters.AddWithValue("@CLOCKTIME", ClockTime);

                // A null or empty PerNo is stored as SQL NULL rather than as an empty string.
                if(string.IsNullOrEmpty(PerNo))
                { command.Parameters.AddWithValue("@PERNO", DBNull.Value); }
                else
                { command.Parameters.AddWithValue("@PERNO", PerNo); }
                
                command.Parameters.AddWithValue("@TRANSFERED", Transfered);
                command.Parameters.AddWithValue("@SPCARDTYPE", SpCardType);
                command.Parameters.AddWithValue("@INTELLIGENTLYANALYSED", IntelligentlyAnalysed);
                command.Parameters.AddWithValue("@IO_TYPE", IOType);
                command.Parameters.AddWithValue("@MASHINNO", MashinNo);
                command.Parameters.AddWithValue("@SPECCARDNO", SpecCardNo);
                command.Parameters.AddWithValue("@UNCERTAIN", Uncertain);
                command.Parameters.AddWithValue("@ComCode", ComCode);
                command.Parameters.AddWithValue("@ClockKey", ClockKey);
                command.Parameters.AddWithValue("@FPM", FPM);

                // The update leaves KARTNO, CLOCKDATE, CLOCKTIME, REC, DECEMBER and PicId
                // unchanged. The first three only locate the row, and the stored card number is
                // trimmed before it is compared.
                if (updateRecord)
                {
                    command.CommandText = "Update [ClockDmp] Set PERNO=@PERNO,TRANSFERED=@TRANSFERED,SPCARDTYPE=@SPCARDTYPE," +
                        "INTELLIGENTLYANALYSED=@INTELLIGENTLYANALYSED,IO_TYPE=@IO_TYPE,MASHINNO=@MASHINNO,SPECCARDNO=@SPECCARDNO," +
                        "UNCERTAIN=@UNCERTAIN,ComCode=@ComCode,ClockKey=@ClockKey,FPM=@FPM ";
                    command.CommandText += "Where Ltrim(Rtrim(KARTNO))=@KARTNO and CLOCKDATE=@CLOCKDATE and CLOCKTIME=@CLOCKTIME";
                    // The logged query text is tagged "1-->" on this update path and "2-->" on the
                    // insert path, so the error text shows which statement failed.
                    if(extraLog)
                    {
                        query = "1-->" + command.CommandText;
                        parameterDetail.Clear();
                        foreach (var p in command.Parameters)
                        {
                            parameterDetail.AppendLine("ParameterName : " + ((SqlParameter)p).ParameterName + " - SqlDbType : " + ((SqlParameter)p).SqlDbType.ToString() + " - SqlValue : " + ((SqlParameter)p).SqlValue.ToString());
                        }
                    }
                    command.ExecuteNonQuery();
                }
                else
                {
                    // A PicId of -1 is stored as NULL, and any other value, including 0, is stored
                    // as given.
                    if (this.PicId == -1)
                    { command.Parameters.AddWithValue("@PicId", DBNull.Value); }
                    else
                    { command.Parameters.AddWithValue("@PicId", PicId); }

                    command.CommandText = "Insert Into [ClockDmp](KARTNO,CLOCKDATE,CLOCKTIME,PERNO,REC,TRANSFERED,SPCARDTYPE,DECEMBER,INTELLIGENTLYANALYSED,IO_TYPE,MASHINNO,SPECCARDNO,UNCERTAIN,ComCode,ClockKey,FPM,PicId) ";
                    // REC is computed inside the statement as one more than the table's current
                    // maximum, or 1 when the table is empty. DECEMBER is inserted as NULL.
                    command.CommandText += "Select @KARTNO,@CLOCKDATE,@CLOCKTIME,@PERNO,IsNull(Max(REC),0)+1,@TRANSFERED,@SPCARDTYPE,null,@INTELLIGENTLYANALYSED,@IO_TYPE,@MASHINNO,@SPECCARDNO,@UNCERTAIN,@ComCode,@ClockKey,@FPM,@PicId From [ClockDmp]";
                    if (extraLog)
                    {
                        query = "2-->" + command.CommandText;                        
                        parameterDetail.Clear();
                        foreach (var p in command.Parameters)
                        {
                            parameterDetail.AppendLine("ParameterName : " + ((SqlParameter)p).ParameterName + " - SqlDbType : " + ((SqlParameter)p).SqlDbType.ToString() + " - SqlValue : " + ((SqlParameter)p).SqlValue.ToString());
                        }
                    }
                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                if (extraLog)
                {
                    LastError = new Exception(ex.Message + Environment.NewLine + "Query : " + query + Environment.NewLine + "Params : " + parameterDetail.ToString());
                }
                else
                {
                    LastError = ex;
                }
                return false;
            }
        }
    }
}
