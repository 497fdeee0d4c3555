/*
 * Stores clock punches read from time-attendance hardware in SQL Server and decides, where the
 * device did not say, whether each punch is an entry or an exit. SaveRecord drives the work. It
 * turns the punch time into Persian date strings kept in fields, reloads settings, finds the year
 * database and person rule, and handles special cards and near-duplicate punches. It then writes
 * either a ClockDmp row or a web request row. The helper methods take no record arguments and read
 * those fields instead, so a WinKart instance holds one record's state at a time.
 * BeginSavingRecords and EndSavingRecords let a batch share one open connection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Data.SqlClient;
using System.Linq;
using BRIRARIA.Utils;
using BrirariaClocks;

namespace BRIRARIA.WinKart
{
    public class WinKart
    {

        #region Fields
 
        /// <summary>
        /// Longest gap, in minutes, allowed between a special card punch and the next punch on the
        /// same device for the two to be paired. Example: a gap of 0.8 min pairs them, 1.5 min does
        /// not.
        /// </summary>
        private const int SpecialCardMaxAcceptableMinutes = 1;

        /// <summary>
        /// Card numbers are cut to their last 10 digits. SaveWinKartIoPic also uses this value as
        /// its number of insert attempts.
        /// </summary>
        private const int CardNoLength = 10;

        /// <summary>
        /// Chooses between a four-character and a two-character year prefix in every Persian date
        /// string. This is why the substring offsets throughout are 5 or 3 and the year chunks are
        /// 4 or 2.
        /// </summary>
        private readonly bool _has1400Compatibility;

        /// <summary>
        /// Stored from the constructor, but the logging checks in this class read the
        /// RegisterExtraLogs property instead.
        /// </summary>
        private readonly bool _registerExtraLogs;

        /// <summary>
        /// Four MM/dd keys filled by DoIntelligentIoStateProcessing: index 0 is the record's day
        /// and 1 to 3 are the three days before it. Any slot that would fall before the first day
        /// of the year holds "99/99".
        /// </summary>
        private readonly string[] _recDates = new string[4];
        /// <summary>
        /// Serializes LogMessage so that concurrent calls on one instance do not interleave their
        /// lines in the shared log file.
        /// </summary>
        private            object _LogFileLock = new object();
        #endregion Fields

        #region Properties       

        /// <summary>
        /// Filled by PrjRule.FindPrjRule's out argument and overwritten by GetIoFromCalendar when a
        /// date conversion throws. SaveRecord resets it for each record.
        /// </summary>
        public string ErrorMesages;

        public string DBServerName { get; set; }

        public SQLServerLoginType DBLoginType { get; set; }

        public string DBLogin { get; set; }

        public string DBPassword { get; set; }

        public string DBName { get; set; }

        /// <summary>
        /// When true, punches whose device reports IOType.Unknown get their entry or exit type
        /// inferred by DoIntelligentIoStateProcessing. When false, such punches are stored with IO
        /// type '0'.
        /// </summary>
        public bool IntelligentIOStateProcessing { get; set; }

        /// <summary>
        /// Turns on CheckForIsIoRequest. When it is false, every punch goes to ClockDmp and none
        /// are routed to WebClockDmp.
        /// </summary>
        public bool IsActiveIoApproved { get; set; }

        public bool RegisterExtraLogs { get; set; }

        /// <summary>
        /// Set from the hardwareId argument of each SaveRecord call, so that LogMessage headers
        /// name the device whose record is being processed.
        /// </summary>
        public int HardwareId { get; set; }

        /// <summary>
        /// Holds the error reported by ClockDump.Save or WebClockDmp.Save, or caught in
        /// InsertRecordToPrivalin. The public SaveRecord clears it at the start of each call.
        /// </summary>
        public Exception LastError { get; private set; }

        #endregion

        #region Private Fields
        
        /// <summary>
        /// Pending special card punches, keyed by hardware id, with at most one per device.
        /// CheckSpecialCardState adds an entry when a special card is read and removes it on that
        /// device's next punch.
        /// </summary>
        private readonly Dictionary<int, SpecialCardData> _specialCards;

        #endregion Private Fields

        #region Private Properties
        /// <summary>
        /// Approved-IO entries given to the constructor. A punch whose card or personnel number
        /// matches one of them is saved as a web request instead of a ClockDmp row.
        /// </summary>
        private List<IoApprovedlist> _ioApprovedlist;
        /// <summary>
        /// Batch connection opened by BeginSavingRecords. While it is non-null, SaveRecord reuses
        /// it instead of opening a connection per record.
        /// </summary>
        private SqlConnection _connection;

        /// <summary>
        /// The card number of the record being processed, as produced by FormatCardNo. It must be
        /// set before CheckSpecialCardState, CanAddRecord or the queries run.
        /// </summary>
        private string _recCardNo;

        /// <summary>
        /// The full Persian date of the record, year prefix included (for example "02/05/17" when
        /// the prefix is two characters).
        /// </summary>
        private string _recPersianDate8;

        /// <summary>
        /// The date without its year prefix, i.e. MM/dd, made by cutting 3 or 5 characters from
        /// _recPersianDate8.
        /// </summary>
        private string _recPersianDate5;

        /// <summary>
        /// The date plus HH:mm, e.g. "02/05/1708:30" (13 characters with a two-character year). It
        /// is compared as a string against CLOCKDATE+CLOCKTIME in ClockDmp.
        /// </summary>
        private string _recPersianDateTime13;

        /// <summary>
        /// MM/ddHH:mm with no year, e.g. "05/1708:30". IOInfo columns and calendar items hold
        /// values in this shape, so it is compared with them as a string.
        /// </summary>
        private string _recPersianDateTime10;

        /// <summary>
        /// The matched year number from CheckRecordYearDb, or 0 when no configured year matches. A
        /// value of 0 skips the person rule lookup, the IOInfo checks and the intelligent IO
        /// processing.
        /// </summary>
        private int _recYearDb;

        /// <summary>
        /// Reloaded from the database for each record by SaveRecord and the public
        /// SaveWinKartIoPic, so setting changes take effect on the next punch.
        /// </summary>
        private ApplicationSettings _appSettings;

        /// <summary>
        /// The person rule found for the card on the record's date. It is null when no year
        /// database matched, and its PerNo links ClockDmp rows to IOInfo rows.
        /// </summary>
        private PrjRule _recPrjRule;

        private WorkGroup _recWorkGroup;

        /// <summary>
        /// Calendar items returned for the four dates in _recDates. GetIoFromCalendar and
        /// FindPreviousDay read them by the same index as _recDates.
        /// </summary>
        private CalendarItem[] _recCalItems;
        #endregion Private Properties

        #region logging

        #region Fields
        /// <summary>
        /// Writer kept open across calls by LogWinkart. It goes to a different file from the one
        /// LogMessage writes.
        /// </summary>
        private StreamWriter _winkartLog;
        #endregion
        
        #region Properties

        public StreamWriter WinkartLog
        {
            get
            {
                return _winkartLog;
            }
            set
            {
                _winkartLog = value;
            }
        }

        /// <summary>
        /// Readable copy of the last duplicate-check SQL built by CanAddRecord, with the parameter
        /// values pasted in. When no personnel number is known, it holds a short note instead.
        /// </summary>
        public string Query { get; set; } = string.Empty;

        public string StartupPath { get; set; } = GetStartupPath();

        #endregion

        #region Methodes

        /// <summary>
        /// Opens the append-mode writer only once; later calls return at once. If the writer cannot
        /// be created, the exception is swallowed and WinkartLog stays null, so LogWinkart writes
        /// nothing and the next call tries again.
        /// </summary>
        private void InitializeLogs(bool OnlyForHardwareLog = false)
        {

            if (WinkartLog != null)
            {
                return;
            }
            string path = GetStartupPath() + @"\BRIRARIAWinServiceLog\";
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            // Falls back to the root of drive C when the log folder still does not exist after the
            // create attempt.
            if (!Directory.Exists(path))
            {
                path = @"C:\";
            }
            try
            {
                WinkartLog = new StreamWriter((path + "WinkartLog.txt"), true);
            }
            catch (Exception exp)
            {

            }
        }

        /// <summary>
        /// CodeBase is a file URI, so its directory name still carries the scheme text.
        /// Substring(6) removes those first six characters to leave a plain file system path.
        /// </summary>
        private static string GetStartupPath()
        {
            return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).Substring(6);
        }

        /// <summary>
        /// Writes a timestamp, the message and a separator line, then flushes so each entry reaches
        /// the file at once. Any exception from opening or writing is caught and dropped.
        /// </summary>
        private void LogWinkart(string logMessage)
        {
            try
            {
                InitializeLogs();
                WinkartLog?.WriteLine(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
                WinkartLog?.WriteLine(logMessage);
                WinkartLog?.WriteLine("------------------------------------------------------");
                WinkartLog?.Flush();
            }
            catch (Exception ex)
            {
                var message = ex.Message;
            }
        }
        #endregion
        #endregion

        #region Public Methodes

        /// <summary>
        /// Only stores settings and creates the empty special card map. No connection is opened
        /// until a save or query method runs.
        /// </summary>
        public WinKart(string dbServerName, SQLServerLoginType dbLoginType, string dbLogin, string dbPassword, string dbName, bool intelligentIoStateProcessing, bool isActiveIoApproved, List<IoApprovedlist> ioApprovedlist, bool has1400Compatibility = false, bool registerExtraLogs = false)
        {            
            DBServerName = dbServerName;
            DBLoginType = dbLoginType;
            DBLogin = dbLogin;
            DBPassword = dbPassword;
            DBName = dbName;
            IntelligentIOStateProcessing = intelligentIoStateProcessing;
            IsActiveIoApproved = isActiveIoApproved;
            _specialCards = new Dictionary<int, SpecialCardData>();
            _ioApprovedlist = ioApprovedlist;
            ErrorMesages = string.Empty;
            _registerExtraLogs = registerExtraLogs;
            RegisterExtraLogs = registerExtraLogs;
            _has1400Compatibility = has1400Compatibility;

        }

        /// <summary>
        /// Overload for callers without the two trailing flags. It chains to the full constructor
        /// with both set to false.
        /// </summary>
        public WinKart(string dbServerName, SQLServerLoginType dbLoginType, string dbLogin, string dbPassword, string dbName, bool intelligentIoStateProcessing, bool isActiveIoApproved, List<IoApprovedlist> ioApprovedlist)
            : this(dbServerName, dbLoginType, dbLogin, dbPassword, dbName, intelligentIoStateProcessing, isActiveIoApproved, ioApprovedlist, false, false)
        {

        }

        /// <summary>
        /// Builds a SQL Server connection string with integrated security or with the stored login
        /// and password. Initial Catalog is appended only for a non-empty name, so
        /// GetConnectionString(null) connects to the server's default database.
        /// </summary>
        public string GetConnectionString(string dbName)
        {
            string connectionString;
            if (DBLoginType == SQLServerLoginType.SQLServerIntegratedLogin)
            {
                connectionString = $"Data Source={DBServerName};Integrated Security=True";
            }
            else
            {
                connectionString = $"Data Source={DBServerName};Persist Security Info=True;User ID={DBLogin};Password={DBPassword}";
            }
            if (!string.IsNullOrEmpty(dbName))
            {
                connectionString = connectionString + ";Initial Catalog=" + dbName;
            }
            return connectionString;
        }


        /// <summary>
        /// Returns true when _recCardNo is itself a special card. The card is then remembered for
        /// this device, replacing any earlier one, and the caller skips saving. For a normal card
        /// it hands back and removes this device's pending special card, but only if it was read no
        /// more than SpecialCardMaxAcceptableMinutes before this punch. Example: special card at
        /// 08:00:00 and punch at 08:00:50 gives 0.83 minutes, so the pair is kept.
        /// </summary>
        private bool CheckSpecialCardState(SqlCommand command, int hardwareId, ClockRecord record, out SpecialCardData specialCardData, bool hasExtraLog = false)
        {
            bool isSpecialCard = false;
            specialCardData = null;
            string errMessage = string.Empty;
            int nThNumber = -1;
            SpecialCard specialCard;
            if (SpecialCard.IsSpecialCard(command, _recCardNo, out specialCard, out errMessage))
            {
                // Remove before Add because Dictionary.Add throws on a duplicate key. A second
                // special card on the same device replaces the first.
                _specialCards.Remove(hardwareId);
                _specialCards.Add(hardwareId, new SpecialCardData(record, specialCard));
                isSpecialCard = true;
                nThNumber = 1;
            }
            else if (_specialCards.ContainsKey(hardwareId))
            {
                specialCardData = _specialCards[hardwareId];
                // The pending entry is consumed whether or not it is still fresh, so it can pair
                // with at most one later punch.
                _specialCards.Remove(hardwareId);
                var subtract = record.DateTime.Subtract(specialCardData.ClockRecord.DateTime);
                // Only a later punch more than one minute after the special card is rejected. A
                // record timed before the special card gives a negative span and keeps the
                // pairing.
                if (subtract.TotalMinutes > Math.Abs(SpecialCardMaxAcceptableMinutes))
                {
                    specialCardData = null;
                }
                nThNumber = 2;
            }
            if (hasExtraLog && !string.IsNullOrEmpty(errMessage))
            {
                // nTh shows which branch ran: 1 for a new special card, 2 for a consumed pending
                // card, -1 for neither.
                LogMessage($"CheckSpecialCardState()-> errMessage : {errMessage} - nTh : {nThNumber}");
            }
            return isSpecialCard;
        }

        /// <summary>
        /// keeps only the last 10 digits of the card number
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private string FormatCardNo(long id)
        {
            // Example: 123456789012 becomes "3456789012". Numbers of 10 digits or fewer are
            // returned unpadded.
            string formatted = id.ToString();
            if (formatted.Length > CardNoLength)
            {
                formatted = formatted.Substring(formatted.Length - CardNoLength);
            }
            return formatted;
        }

        /// <summary>
        /// Trims the personnel number, then keeps its last len characters or left-pads it with
        /// spaces to exactly len. Example with len 6: "12345678" becomes "345678" and " 42" becomes
        /// "    42".
        /// </summary>
        private string FormatPerNo(string pNo, int len)
        {
            pNo = pNo.Trim();
            if (pNo.Length > len)
            {
                pNo = pNo.Substring(pNo.Length - len);
            }
            else
            {
                pNo = pNo.PadLeft(len, ' ');
            }
            return pNo;
        }

        /// <summary>
        /// AbsenceType 0 to 7 picks one of eight configured codes, from the mission set when
        /// IsMission is true and otherwise from the other set. Any other value gives an empty
        /// string. SaveRecord only checks whether the result is empty.
        /// </summary>
        private string GetMissionVacationCode(ClockRecord record)
        {
            if (record.IsMission)
            {
                switch (record.AbsenceType)
                {
                    case 0:
                        return _appSettings.MamCode1;
                    case 1:
                        return _appSettings.MamCode2;
                    case 2:
                        return _appSettings.MamCode3;
                    case 3:
                        return _appSettings.MamCode4;
                    case 4:
                        return _appSettings.MamCode5;
                    case 5:
                        return _appSettings.MamCode6;
                    case 6:
                        return _appSettings.MamCode7;
                    case 7:
                        return _appSettings.MamCode8;
                    default:
                        return string.Empty;
                }
            }
            switch (record.AbsenceType)
            {
                case 0:
                    return _appSettings.MorCode1;
                case 1:
                    return _appSettings.MorCode2;
                case 2:
                    return _appSettings.MorCode3;
                case 3:
                    return _appSettings.MorCode4;
                case 4:
                    return _appSettings.MorCode5;
                case 5:
                    return _appSettings.MorCode6;
                case 6:
                    return _appSettings.MorCode7;
                case 7:
                    return _appSettings.MorCode8;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Years is one string of fixed-width year chunks, read NumYears times from the front. The
        /// first chunk equal to the record's year prefix becomes _recYearDb. Example with
        /// two-character years: Years "010203", NumYears 3 and a record year "02": chunk "01"
        /// fails, "02" matches, and _recYearDb becomes 2.
        /// </summary>
        private void CheckRecordYearDb()
        {
            _recYearDb = 0;
            // int.Parse drops leading zeros, so year "02" becomes 2 and RecDBName later yields
            // DBName_2, not DBName_02.
            int index = int.Parse(_recPersianDate8.Substring(0, _has1400Compatibility ? 4 : 2));
            if (_appSettings.NumYears > 0)
            {
                var years = _appSettings.Years;
                for (var i = 0; i < _appSettings.NumYears; i++)
                {
                    if (years.Length >= (_has1400Compatibility ? 4 : 2))
                    {
                        int num;
                        try
                        {
                            num = int.Parse(years.Substring(0, (_has1400Compatibility ? 4 : 2)));
                        }
                        catch
                        {
                            // A chunk that does not parse counts as 0, which the record year
                            // cannot match when it parses as a positive number.
                            num = 0;
                        }
                        if (index == num)
                        {
                            _recYearDb = num;
                            return;
                        }
                    }
                    // Drops the chunk just read, including one too short to test, so that the next
                    // pass starts on the following year.
                    years = years.Remove(0, (_has1400Compatibility ? 4 : 2));
                }
            }
        }

        /// <summary>
        /// Name of the per-year database, for example "Att_2" for DBName "Att" and year 2. While no
        /// year has matched, it gives "Att_0".
        /// </summary>
        public string RecDBName()
        {
            return DBName + "_" + _recYearDb;
        }


        /// <summary>
        /// Returns false when the same card already has a ClockDmp punch strictly inside plus or
        /// minus Elapse minutes. With checkIoInfo it also returns false when the person has an
        /// IOInfo begin or end in that window. Example: Elapse 3 and a punch at 08:10 search from
        /// 08:07 to 08:13, exclusive. An existing punch at 08:11 blocks the record, but one at
        /// 08:07 does not. message describes any matches found.
        /// </summary>
        private bool CanAddRecord(SqlCommand command, DateTime dateTime, bool checkIoInfo, out string message)
        {
            message = string.Empty;
            DateTime dateTime6 = dateTime.SubtractMinutes((int)_appSettings.Elapse);
            string prv13 = dateTime6.ToPersianDateString(_has1400Compatibility ? PersianDateFormat.StringPersian : PersianDateFormat.StringPersianWithPadding) + dateTime6.ToString("HH:mm");
            // The IOInfo bounds drop the year prefix because IOInfo stores MM/dd dates; the
            // ClockDmp bounds keep it.
            string prvDate10 = prv13.Substring(_has1400Compatibility ? 5 : 3);
            dateTime6 = dateTime.AddMinutes((int)_appSettings.Elapse);
            string nxt13 = dateTime6.ToPersianDateString(_has1400Compatibility ? PersianDateFormat.StringPersian : PersianDateFormat.StringPersianWithPadding) + dateTime6.ToString("HH:mm");
            string nxtDate10 = nxt13.Substring(_has1400Compatibility ? 5 : 3);
            command.Parameters.Clear();
            var commandText = new System.Text.StringBuilder();
            commandText.Append("Select Count(*) Cnt from [ClockDmp] Where KARTNO=@CardNo and ");
            commandText.Append("CLOCKDATE+CLOCKTIME>@Prv13 and CLOCKDATE+CLOCKTIME<@Nxt13 ");
            command.Parameters.AddWithValue("@CardNo", _recCardNo);
            command.Parameters.AddWithValue("@Prv13", prv13);
            command.Parameters.AddWithValue("@Nxt13", nxt13);
            // The IOInfo count is added only when a year database and a personnel number are
            // known. Otherwise the reader returns a single row.
            if (_recYearDb != 0 && _recPrjRule != null && !string.IsNullOrEmpty(_recPrjRule.PerNo))
            {
                commandText.Append("Union ");
                commandText.Append("Select Count(*) Cnt from " + RecDBName() + ".dbo.[IOInfo] ");
                commandText.Append("Where LTrim(RTrim(PERNO))=@PerNo and ");
                commandText.Append("((BEGINDATE+BEGINTIME>@Prv10 and BEGINDATE+BEGINTIME<@Nxt10) or ");
                commandText.Append("(ENDDATE+ENDTIME>@Prv10 and ENDDATE+ENDTIME<@Nxt10))");
                command.Parameters.AddWithValue("@PerNo", _recPrjRule.PerNo);
                command.Parameters.AddWithValue("@Prv10", prvDate10);
                command.Parameters.AddWithValue("@Nxt10", nxtDate10);
            }
            command.CommandText = commandText.ToString();
            if (_recPrjRule != null && !string.IsNullOrEmpty(_recPrjRule.PerNo))
            {
                Query = command.CommandText
                  .Replace("@CardNo", _recCardNo)
                  .Replace("@Prv13", prv13)
                  .Replace("@Nxt13", nxt13)
                  .Replace("@PerNo", _recPrjRule?.PerNo ?? "_recPrjRule.PerNo is NULL")
                  .Replace("@Prv10", prvDate10)
                  .Replace("@Nxt10", nxtDate10);
            }
            else
            {
                Query = "CanAddRecord()-> For CardNo : " + _recCardNo + " _recPrjRule.PerNo is null";
            }
            // The first row read is taken as the ClockDmp count and a second row, if present, as
            // the IOInfo count.
            SqlDataReader myReader = command.ExecuteReader();
            int ioCount = 0;
            int clockDumpCount = 0;
            if (myReader.HasRows)
            {
                if (myReader.Read())
                {
                    clockDumpCount += myReader.GetInt32(0);
                }
                if (myReader.Read())
                {
                    ioCount += myReader.GetInt32(0);
                }
            }
            myReader.Close();
            if (ioCount > 0)
            {
                message = "IoInfo : شماره کارت/پرسنلی : " + _recCardNo + " , تاریخ و ساعت : " + dateTime.ToString("HH:mm") + "-" + dateTime.ToPersianDateString(PersianDateFormat.StringPersian);
            }
            if (clockDumpCount > 0 || ioCount > 0)
            {
                if (!string.IsNullOrEmpty(message))
                {
                    message += " , ";
                }
                message = message + "ClockDump : شماره کارت/پرسنلی : " + _recCardNo + " , تاریخ و ساعت : " + dateTime.ToString("HH:mm") + "-" + dateTime.ToPersianDateString(PersianDateFormat.StringPersian);
            }
            // An IOInfo hit blocks the record only when checkIoInfo is true. A ClockDmp hit always
            // blocks it.
            if (clockDumpCount == 0)
            {
                if (!checkIoInfo)
                {
                    return true;
                }
                return ioCount == 0;
            }
            return false;
        }

        /// <summary>
        /// Opens the shared batch connection used by SaveRecord until EndSavingRecords is called.
        /// Calling it again replaces the field without closing the earlier connection.
        /// </summary>
        public void BeginSavingRecords()
        {
            _connection = new SqlConnection(GetConnectionString(DBName));
            _connection.Open();
        }

        /// <summary>
        /// Closes and drops the batch connection so that later SaveRecord calls open their own. Any
        /// exception, including one raised when no batch was begun, is swallowed.
        /// </summary>
        public void EndSavingRecords()
        {
            try
            {
                _connection.Close();
                _connection.Dispose();
                _connection = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens a short-lived connection just for this lookup and disposes it when the list has
        /// been returned.
        /// </summary>
        public IList<long> GetSpecialCards()
        {
            using (SqlConnection connection = new SqlConnection(GetConnectionString(DBName)))
            {
                connection.Open();
                return SpecialCard.GetSpecialCards(connection.CreateCommand());
            }
        }


        /// <summary>
        /// Entry point for one punch. It uses the batch connection when one is open, and otherwise
        /// opens and disposes a connection for this single call. The return value and result follow
        /// the private overload: "SPCARD" or "RPCARD" with true for special or repeated cards,
        /// otherwise a six-character code.
        /// </summary>
        public bool SaveRecord(ClockRecord record, int hardwareId, int trtAddress, int code, bool updateRecord, out string result, string clockName, bool checkIoInfo, out string message)
        {
            try
            {
                message = string.Empty;
                LastError = null;
                if (_connection == null)
                {
                    using (SqlConnection connection = new SqlConnection(GetConnectionString(DBName)))
                    {
                        connection.Open();
                        return SaveRecord(connection, record, hardwareId, trtAddress, code, updateRecord, out result, clockName, checkIoInfo, out message);
                    }
                }
                return SaveRecord(_connection, record, hardwareId, trtAddress, code, updateRecord, out result, clockName, checkIoInfo, out message);
            }
            catch (Exception exp)
            {
                // Rethrows with the same message and inner exception so that callers see one
                // exception type.
                throw new Exception(exp.Message, exp.InnerException);
            }
        }

        public void CheckForClockDmpMaxRecNoReachAndUpdateIt()
        {
            try
            {
                using (var connection = new SqlConnection(GetConnectionString(DBName)))
                {
                    connection.Open();
                    SqlCommand command = connection.CreateCommand();
                    command.CommandText = @"Declare @MaxRecValue int;
Set @MaxRecValue = (select MAX(REC) from BRIRARIA..ClockDmp);

If (@MaxRecValue = 999999) 
Begin
 Declare @i int;
 Set @i = 0;
 Update ClockDmp
 Set Rec = @i , @i = @i + 1
 From (Select TOP 999999 * FROM ClockDmp Order By Rec asc) As t1
 Where Ltrim(Rtrim(Clockdmp.KartNo)) = Ltrim(Rtrim(t1.KartNo)) And Clockdmp.ClockDate = t1.ClockDate And Clockdmp.ClockTime = t1.ClockTime
End";
                    command.ExecuteNonQuery();
                    connection.Close();
                }
            }
            catch (Exception exp)
            {
            }
        }

        /// <summary>
        /// Attaches a picture to a punch saved earlier. It stores the image, then points the
        /// matching ClockDmp row at it. If no ClockDmp row matches, it tries the IOInfo row whose
        /// begin time equals the punch time, and then one whose end time does. It recomputes the
        /// same record fields as SaveRecord, so it must not run in parallel with a save on the same
        /// instance.
        /// </summary>
        public void SaveWinKartIoPic(long recordId, DateTime recordDateTime, MemoryStream imageData)
        {
            _recCardNo = FormatCardNo(recordId);
            _recPersianDate8 = recordDateTime.ToPersianDateString(_has1400Compatibility ? PersianDateFormat.StringPersian : PersianDateFormat.StringPersianWithPadding);
            _recPersianDate5 = _recPersianDate8.Substring(_has1400Compatibility ? 5 : 3);
            _recPersianDateTime13 = _recPersianDate8 + recordDateTime.ToString("HH:mm");
            _recPersianDateTime10 = _recPersianDateTime13.Substring(_has1400Compatibility ? 5 : 3);
            using (var connection = new SqlConnection(GetConnectionString(DBName)))
            {
                connection.Open();
                SqlCommand command = connection.CreateCommand();
                _appSettings = new ApplicationSettings(command);
                CheckRecordYearDb();
                // A null image gives -1 here, and the updates below still run with that id.
                int picIndex = SaveWinKartIoPic(command, imageData);
                command.Parameters.Clear();
                command.CommandText = "Update [ClockDmp] Set PicId=@PicId Where KARTNO=@CardNo and CLOCKDATE+CLOCKTIME=@dt13";
                command.Parameters.AddWithValue("@PicId", picIndex);
                command.Parameters.AddWithValue("@CardNo", _recCardNo);
                command.Parameters.AddWithValue("@dt13", _recPersianDateTime13);
                // ExecuteNonQuery returns the number of affected rows, so 0 means that no row
                // matched and the next table is tried.
                if (command.ExecuteNonQuery() == 0)
                {
                    command.Parameters.Clear();
                    command.CommandText = "Update " + RecDBName() + ".dbo.[IOInfo] Set EnterPicId=@EnterPicId Where BEGINDATE+BEGINTIME=@dt10";
                    command.Parameters.AddWithValue("@EnterPicId", picIndex);
                    command.Parameters.AddWithValue("@dt10", _recPersianDateTime10);
                    if (command.ExecuteNonQuery() == 0)
                    {
                        command.Parameters.Clear();
                        command.CommandText = "Update " + RecDBName() + ".dbo.[IOInfo] Set ExitPicId=@ExitPicId Where ENDDATE+ENDTIME=@dt10";
                        command.Parameters.AddWithValue("@ExitPicId", picIndex);
                        command.Parameters.AddWithValue("@dt10", _recPersianDateTime10);
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Takes Max(Id)+1 as the new picture id and inserts the image under it, trying up to 10
        /// times. After a failed insert, for example when another writer took the same id, it
        /// sleeps up to one second at random and reads Max again. It returns -1 for a null image or
        /// when every attempt fails.
        /// </summary>
        private int SaveWinKartIoPic(SqlCommand command, MemoryStream imageData)
        {
            if (imageData == null)
            {
                return -1;
            }
            byte[] buffer = imageData.ToArray();
            Random rnd = new Random();
            int picIndex;
            for (int i = 0; i < CardNoLength; i++)
            {
                command.Parameters.Clear();
                command.CommandText = "Select Max(Id) From BRIRARIAPics..WkIoPics";
                try
                {
                    // On an empty table Max returns NULL, the cast to int throws, and the catch
                    // starts the ids at 1.
                    picIndex = (int)command.ExecuteScalar();
                    picIndex++;
                }
                catch
                {
                    picIndex = 1;
                }
                command.CommandText = "Insert Into BRIRARIAPics..WkIoPics(Id,Pic) Values(@Id,@Pic)";
                // Parameters are cleared at the top of each attempt because the same command is
                // reused and the two names are added again.
                command.Parameters.AddWithValue("@Id", picIndex);
                command.Parameters.AddWithValue("@Pic", buffer);
                try
                {
                    command.ExecuteNonQuery();
                    return picIndex;
                }
                catch
                {
                    System.Threading.Thread.Sleep(rnd.Next(1000));
                    continue;
                }
            }
            return -1;
        }

        /// <summary>
        /// Appends one framed entry, stamped with HardwareId and the time to the minute, to
        /// WinkartLog.txt in StartupPath. The file is opened and closed per call, and write errors
        /// are caught and ignored.
        /// </summary>
        private void LogMessage(string message)
        {
            lock (_LogFileLock)
            {
                var logFileFullPath = StartupPath + @"\WinkartLog.txt";
                try
                {
                    using (StreamWriter str = new StreamWriter(logFileFullPath, true))
                    {
                        str.WriteLine($"------ ZenmeMex -> HardwareId : {HardwareId} - {DateTime.Now.ToString("yyyy/MM/dd HH:mm")} ----------");
                        str.WriteLine(Environment.NewLine + " Message = " + message);
                        str.WriteLine("--------------------------------------------------------------------------------------------------------");
                    }
                }
                catch (Exception exp)
                {
                    var msg = exp.Message;
                }
            }
        }

        /// <summary>
        /// Works in a fixed order because each step reads fields set by the one before. It sets the
        /// record strings, loads settings, finds the year database, checks special cards, finds the
        /// person rule, then checks duplicates. It then fills a ClockDump, infers or copies the IO
        /// type, and saves either a web request or the ClockDump row. The early "SPCARD" and
        /// "RPCARD" exits return true without writing anything.
        /// </summary>
        private bool SaveRecord(SqlConnection connection, ClockRecord record, int hardwareId, int trtAddress, int code, bool updateRecord, out string result, string clockName, bool checkIoInfo, out string message)
        {
            message = string.Empty;
            result = string.Empty;
            // LogMessage reads HardwareId, so it is set before the first log line of this record.
            HardwareId = hardwareId;
            if (RegisterExtraLogs)
            {
                LogMessage($"record.ID : {record.ID}");
            }
            _recCardNo = FormatCardNo(record.ID);
            if (RegisterExtraLogs)
            {
                LogMessage("_recCardNo : " + _recCardNo);
            }
            _recPersianDate8 = record.DateTime.ToPersianDateString(_has1400Compatibility ? PersianDateFormat.StringPersian : PersianDateFormat.StringPersianWithPadding);
            _recPersianDate5 = _recPersianDate8.Substring(_has1400Compatibility ? 5 : 3);
            _recPersianDateTime13 = _recPersianDate8 + record.DateTime.ToString("HH:mm");
            _recPersianDateTime10 = _recPersianDateTime13.Substring(_has1400Compatibility ? 5 : 3);
            if (RegisterExtraLogs)
            {
                LogMessage("_recPersianDate8 : " + _recPersianDate8 +
                                " - _recPersianDate5 : " + _recPersianDate5 +
                                " - _recPersianDateTime13 : " + _recPersianDateTime13 +
                                " - _recPersianDateTime10 : " + _recPersianDateTime10);
            }
            SqlCommand command = connection.CreateCommand();
            // A timeout of 0 lets every command built on this SqlCommand run without a time limit.
            command.CommandTimeout = 0;
            _appSettings = new ApplicationSettings(command);
            CheckRecordYearDb();
            if (RegisterExtraLogs)
            {
                LogMessage($"_recYearDb : {_recYearDb}");
            }
            SpecialCardData specialCardData = null;
            // Special card handling runs only when the Hushmand setting equals 1. Otherwise
            // specialCardData stays null and every punch is treated as normal.
            if (_appSettings.Hushmand == 1m)
            {
                if (CheckSpecialCardState(command, hardwareId, record, out specialCardData, RegisterExtraLogs))
                {
                    result = "SPCARD";
                    return true;
                }
            }
            ErrorMesages = string.Empty;
            if (_recYearDb != 0)
            {
                // FindPrjRule needs the year database, so when no year matched the person rule is
                // null and later steps leave PerNo empty.
                PrjRule.FindPrjRule(command, RecDBName(), _recCardNo, _recPersianDate5, out _recPrjRule, out ErrorMesages, RegisterExtraLogs);
            }
            else
            {
                _recPrjRule = null;
            }
            if (RegisterExtraLogs)
            {
                LogMessage($"FindPrjRule() -> Error : {ErrorMesages} - _recPrjRule == null : {_recPrjRule == null}");
            }
            // The duplicate window check is skipped when Elapse is zero or negative, or when an
            // existing record is being updated.
            if (_appSettings.Elapse > 0 && !updateRecord)
            {
                if (RegisterExtraLogs)
                {
                    LogMessage("CanAddRecord() -> start");
                }
                if (!CanAddRecord(command, record.DateTime, checkIoInfo, out message))
                {
                    if (RegisterExtraLogs)
                    {
                        LogMessage("CanAddRecord() -> RPCARD");
                    }
                    result = "RPCARD";
                    return true;
                }
            }
            if (RegisterExtraLogs)
            {
                LogMessage("CanAddRecord() -> End");
            }

            #region Clockdump

            ClockDump clockDump = new ClockDump();
            // REC -1 marks a row not yet stored. FindLastIo excludes rows with this REC from its
            // search.
            clockDump.Rec = -1m;
            clockDump.KartNo = _recCardNo;
            clockDump.ClockDate = _recPersianDate8;
            clockDump.ClockTime = record.DateTime.ToString("HH:mm");
            clockDump.Transfered = 0m;
            clockDump.IOType = '0';
            // The picture is stored before the ClockDump is saved, and ClockDump keeps only its
            // id, or -1 when there is no image.
            clockDump.PicId = SaveWinKartIoPic(command, record.ImageData);
            if (specialCardData != null)
            {
                clockDump.SpCardType = specialCardData.SpecialCard.PermitType;
                clockDump.SpecCardNo = FormatCardNo(specialCardData.ClockRecord.ID);
            }
            else
            {
                clockDump.SpCardType = 0m;
                clockDump.SpecCardNo = string.Empty;
            }

            clockDump.December = 0m;
            // Records whether automatic IO inference was on when the punch was stored.
            clockDump.IntelligentlyAnalysed = (IntelligentIOStateProcessing ? 1 : 0);
            clockDump.MashinNo = trtAddress.ToString();
            clockDump.ComCode = GetHardwareCodeForWinkart(code);
            // When keys are in use, mission and leave punches get ClockKey F or E followed by
            // AbsenceType+1, e.g. a mission with AbsenceType 2 gives "F3". SpCardType is set to 1
            // for leave or 2 for mission when a code is configured for that type, and to 0 when
            // none is. This overwrites any type taken from a special card.
            if (((record.IsMission || record.IsLeaveOfAbsence)) && _appSettings.Usekeys == 1)
            {
                char missionVacChar = record.IsMission ? 'F' : 'E';

                if (string.IsNullOrEmpty(GetMissionVacationCode(record)))
                {
                    clockDump.SpCardType = 0;
                }
                else
                {
                    clockDump.SpCardType = missionVacChar == 'E' ? 1 : 2;
                }
                clockDump.ClockKey = missionVacChar.ToString() + (record.AbsenceType + 1);
            }
            else
            {
                clockDump.ClockKey = string.Empty;
            }

            clockDump.FPM = (record.FingerPrint ? '1' : '0');
            clockDump.PerNo = (_recPrjRule != null ? FormatPerNo(_recPrjRule.PerNo, _recPrjRule.PerNoLen) : string.Empty);
            // Starts as uncertain. Only a device-reported entry or exit, or the inference below,
            // sets a different value.
            clockDump.Uncertain = 1m;
            if (record.IOType == IOType.Unknown)
            {
                // Inference needs the year database and a personnel number, because FindLastIo and
                // the calendar queries filter by PERNO in the year database. Without them the type
                // stays '0'.
                if (IntelligentIOStateProcessing && _recYearDb != 0 && _recPrjRule != null && !string.IsNullOrEmpty(_recPrjRule.PerNo))
                {
                    try
                    {
                        if (RegisterExtraLogs)
                        {
                            LogMessage($"DoIntelligentIoStateProcessing() -> Start -> record.DateTime : {record.DateTime} - clockDump != null : {clockDump != null}");
                        }
                        DoIntelligentIoStateProcessing(command, record.DateTime, clockDump);
                        if (RegisterExtraLogs)
                        {
                            LogMessage("DoIntelligentIoStateProcessing() -> End");
                        }
                    }
                    catch (Exception exp)
                    {
                        if (RegisterExtraLogs)
                        {
                            LogMessage("DoIntelligentIoStateProcessing() -> Erropr Message -> " + exp.Message + " - Inner : " + (exp.InnerException?.Message ?? "-"));
                        }
                        throw new Exception(exp.Message, exp.InnerException);
                    }
                }
                else
                {
                    clockDump.IOType = '0';
                }
            }
            else
            {
                clockDump.IOType = record.IOType == IOType.Input ? '1' : '2';
                clockDump.Uncertain = 0m;
            }
            // Concatenates three two-character parts: IO type, key and special card type. Example:
            // IO type '1', key "F3" and type 2 give "01F302". A normal unknown punch gives
            // "000000".
            result = clockDump.IOType.ToString().PadLeft(2, '0') + clockDump.ClockKey.PadLeft(2, '0') + clockDump.SpCardType.ToString().PadLeft(2, '0');

            #endregion Clockdump
            IoApprovedlist ioApprovedlist = null;
            // ioApprovedlist receives the matching entry, and it is non-null whenever isIoRequest
            // is true, so the PerNo read below is present.
            bool isIoRequest = CheckForIsIoRequest(clockDump.KartNo, ref ioApprovedlist);
            if (RegisterExtraLogs)
            {
                LogMessage($"isIoRequest -> {isIoRequest} - clockDump.KartNo : {clockDump.KartNo} - " +
                    $"ioApprovedlist == null : {ioApprovedlist == null}, ioApprovedlist.perNo : {ioApprovedlist?.PerNo ?? "-"}");
            }
            if (isIoRequest)
            {
                // Approved IO punches are never updated, and the call reports success without
                // writing.
                if (updateRecord)
                {
                    return true;
                }
                var webClockDmp = new WebClockDmp();
                webClockDmp.KartNo = clockDump.KartNo;

                // Expands a two-digit year in the date to four digits for the web request. Years
                // 98 and 99 get the prefix "13" and years below 98 get "14". Examples: "99/12/01"
                // becomes "1399/12/01" and "02/05/17" becomes "1402/05/17".
                if (_has1400Compatibility && clockDump.ClockDate.Trim().Length == 8)
                {
                    var year = int.Parse(clockDump.ClockDate.Trim().Substring(0, 2));
                    if (year >= 98) clockDump.ClockDate = "13" + year.ToString("00") + clockDump.ClockDate.Trim().Substring(2);
                    else if (year < 98) clockDump.ClockDate = "14" + year.ToString("00") + clockDump.ClockDate.Trim().Substring(2);
                }

                webClockDmp.ClockDate = clockDump.ClockDate;
                webClockDmp.ClockTime = clockDump.ClockTime;
                webClockDmp.PerNo = clockDump.PerNo;
                webClockDmp.IoType = clockDump.IOType;
                webClockDmp.Status = 0;

                PersianCalendar gr = new PersianCalendar();
                // Builds the request date as a four-digit Persian year, month and day, each padded
                // to two digits, straight from the punch time. It does not depend on the
                // compatibility flag.
                var s = $"{gr.GetYear(record.DateTime)}/{gr.GetMonth(record.DateTime).ToString().PadLeft(2,'0')}/{gr.GetDayOfMonth(record.DateTime).ToString().PadLeft(2, '0')}";

                webClockDmp.RequestDate = s;
                webClockDmp.RequestTime = clockDump.ClockTime;
                webClockDmp.ApprovedBy = ioApprovedlist.PerNo;
                webClockDmp.ComCode = clockDump.ComCode;
                webClockDmp.ClockCode = trtAddress.ToString();
                webClockDmp.EvacuationSystem = 1;
                webClockDmp.SystemName = clockName;
                webClockDmp.LastChangeDate = s;
                webClockDmp.Has1400Compatibility = _has1400Compatibility;
                bool saved = webClockDmp.Save(command, updateRecord);
                LastError = webClockDmp.LastError;
                gr = null;
                webClockDmp = null;
                return saved;
            }
            else
            {
                // Normal path: the ClockDump writes itself using the shared command, and its error
                // is copied into LastError for the caller.
                bool saved = clockDump.Save(command, updateRecord, RegisterExtraLogs);
                LastError = clockDump.LastError;
                if (RegisterExtraLogs)
                {
                    LogMessage($"isIoRequest -> {isIoRequest} - clockDump.KartNo : {clockDump?.KartNo ?? "-"} - " +
                        $"ioApprovedlist == null : {ioApprovedlist == null}, ioApprovedlist.perNo : {ioApprovedlist?.PerNo ?? "-"}");
                }
                return saved;
            }
        }

        /// <summary>
        /// Keeps at most the first six characters of the hardware code's decimal text. Example:
        /// 12345678 becomes 123456. For a negative code the minus sign counts as one of the six.
        /// </summary>
        private int GetHardwareCodeForWinkart(int myHardwareCode)
        {
            string hardAdd = myHardwareCode.ToString();
            if (hardAdd.Length > 6)
                hardAdd = hardAdd.Substring(0,6);
            return Convert.ToInt32(hardAdd);
        }

        /// <summary>
        /// Copies a punch into two other databases, whose names replace DBName inside this
        /// connection's string. It first looks up the key id for the trimmed card number and stops
        /// if none exists. It then skips the insert when an IORecord already holds that key and
        /// time, and otherwise inserts one with the original and final values equal. Errors are
        /// kept in LastError rather than thrown.
        /// </summary>
        private void InsertRecordToPrivalin(SqlConnection connection, DateTime dateTime, ClockDump clockDump)
        {
            string PRIVALINConnectionString = connection.ConnectionString.Replace(DBName, "PrivalinTimeAttendance");
            #region Find Key Id
            string PRIVALINEmployeeConnectionString = connection.ConnectionString.Replace(DBName, "PrivalinEmployee");
            Int64 KeyId = 0;
            using (SqlConnection cn = new SqlConnection(PRIVALINEmployeeConnectionString))
            {

                try
                {
                    SqlCommand cd = new SqlCommand();
                    cd.Connection = cn;

                    cd.Parameters.Clear();
                    cd.Parameters.AddWithValue("@KeyNumber", clockDump.KartNo.Trim());

                    cd.CommandText = "SELECT Id FROM Keys WHERE (Ltrim(Rtrim(KeyNumber)) = @KeyNumber)";

                    if (cd.Connection.State == System.Data.ConnectionState.Closed)
                        cd.Connection.Open();
                    SqlDataReader objMyDataReader = cd.ExecuteReader();

                    if (!objMyDataReader.HasRows) return;
                    objMyDataReader.Read();
                    KeyId = objMyDataReader.GetInt64(0);

                    objMyDataReader.Close();
                }
                catch (Exception exp2)
                {
                    // If the lookup throws, KeyId stays 0 and the steps below still run with it.
                    LastError = exp2;
                }
            }
            #endregion Find Key Id
            using (SqlConnection connection1 = new SqlConnection(PRIVALINConnectionString))
            {

                try
                {
                    SqlCommand com = new SqlCommand();
                    com.Connection = connection1;

                    #region Fill Parameters
                    com.Parameters.Clear();
                    com.Parameters.AddWithValue("@KeyId", KeyId);
                    com.Parameters.AddWithValue("@OrgDateTime", dateTime);
                    com.Parameters.AddWithValue("@FinalDateTime", dateTime);
                    com.Parameters.AddWithValue("@OrgRecordIOType", clockDump.IOType);
                    com.Parameters.AddWithValue("@FinalRecordIOType", clockDump.IOType);
                    com.Parameters.AddWithValue("@IOSourceType", 0);
                    com.Parameters.AddWithValue("@PersistOn", DateTime.Now);
                    com.Parameters.AddWithValue("@PersistBy", 1);
                    #endregion Fill Parameters

                    #region Check Exists Data
                    com.CommandText = "Select Id from IORecord Where KeyId = @KeyId And OrgDateTime = @OrgDateTime ";
                    if (com.Connection.State == System.Data.ConnectionState.Closed)
                        com.Connection.Open();
                    SqlDataReader objMyDataReader = com.ExecuteReader();

                    // Leaving here disposes the connection through the using block, so the open
                    // reader is closed with it.
                    if (objMyDataReader.HasRows) return; //Data Exists
                    objMyDataReader.Close();
                    #endregion  Check Exists Data

                    #region Insert Data
                    com.CommandText = "Insert Into [IORecord](KeyId,OrgDateTime,FinalDateTime,OrgRecordIOType,FinalRecordIOType,IOSourceType,PersistOn,PersistBy)Values (@KeyId,@OrgDateTime,@FinalDateTime,@OrgRecordIOType,@FinalRecordIOType,@IOSourceType,@PersistOn,@PersistBy)";
                    com.ExecuteNonQuery();
                    #endregion Insert Data

                }
                catch (Exception exp)
                {
                    LastError = exp;
                }
            }

        }

        /// <summary>
        /// Returns true and sets item when approved IO handling is on and an entry's card number or
        /// personnel number equals kartNo after both are passed through Common.GetNumericChars. A
        /// missing match is logged. A disabled feature, a null list or any exception gives false.
        /// </summary>
        private bool CheckForIsIoRequest(string kartNo, ref IoApprovedlist item)
        {
            try
            {
                if (!IsActiveIoApproved)
                {
                    return false;
                }
                if (_ioApprovedlist == null)
                {
                    return false;
                }
                item = _ioApprovedlist.FirstOrDefault((IoApprovedlist ioApprovedlist) => (Common.GetNumericChars(ioApprovedlist.KardNumber) == Common.GetNumericChars(kartNo)) || (Common.GetNumericChars(ioApprovedlist.PerNo) == Common.GetNumericChars(kartNo)));
                if (item == null)
                {
                    LogWinkart($"CheckForIsIoRequest()-> kartNo : '{Common.GetNumericChars(kartNo)}' not found in IOApprovedList table in eosdb");
                }
                return item != null;
            }
            catch
            {
                return false;
            }
        }



        /// <summary>
        /// Infers the IO type of an unknown punch from the person's previous punch and the shift
        /// calendar. After a previous entry the default is an exit, and otherwise an entry. Work
        /// groups with IntelligentType 2 keep that default as certain. Otherwise a long enough gap
        /// sends the decision to GetIoFromCalendar, which may change the type or mark it uncertain.
        /// It must run after FindPrjRule, since it reads _recPrjRule.
        /// </summary>
        private void DoIntelligentIoStateProcessing(SqlCommand command, DateTime dateTime, ClockDump clockDump)
        {
            try
            {
                WorkGroup.FindWorkGroup(command, _recPrjRule.WorkGroup, out _recWorkGroup);
                _recDates[0] = _recPersianDate5;
                _recDates[1] = "99/99";
                _recDates[2] = "99/99";
                _recDates[3] = "99/99";
                // Fills earlier days only when they fall in the same year, by string order.
                // Example: "01/02" fills yesterday but leaves the two days before it as "99/99".
                if (_recDates[0].CompareTo("01/01") > 0)
                {
                    _recDates[1] = dateTime.SubtractDays(1).ToPersianDateString(PersianDateFormat.StringLongPersian).ToString();


                    if (_recDates[0].CompareTo("01/02") > 0)
                    {
                        _recDates[2] = dateTime.SubtractDays(2).ToPersianDateString(PersianDateFormat.StringLongPersian).ToString();

                        if (_recDates[0].CompareTo("01/03") > 0)
                        {
                            _recDates[3] = dateTime.SubtractDays(3).ToPersianDateString(PersianDateFormat.StringLongPersian).ToString();
                        }
                    }
                }
                _recCalItems = CalendarItem.GetCalendarItems(command, RecDBName(), _recCardNo, _recDates);
                bool isRelatedShift;
                LastIOData lastIoData;
                decimal uncertain;
                uncertain = 0.0m;
                char ioType = '0';
                int index;
                if (FindLastIo(command, dateTime, clockDump, out lastIoData, out isRelatedShift))
                {
                    // A previous punch of type '0' leaves the ClockDump's type and uncertainty as
                    // SaveRecord set them.
                    if (lastIoData.IoType == '0')
                    {
                        return;
                    }
                    if (lastIoData.IoType == '1')
                    {
                        ioType = '2';
                        if (_recWorkGroup != null && _recWorkGroup.IntelligentType == 2)
                        {
                            clockDump.IOType = ioType;
                            clockDump.Uncertain = 0;
                            return;
                        }
                        uncertain = lastIoData.Uncertain;
                        int intervalMinutes;
                        // When FindPreviousDay joined back-to-back shifts, the allowed presence is
                        // doubled. Example: MaxPresence 720 after an entry at 08:00 means a punch
                        // at 21:00 (780 minutes) consults the calendar, while one at 19:00 stays a
                        // certain-as-before exit.
                        if (isRelatedShift)
                        {
                            intervalMinutes = (int)_appSettings.MaxPresence * 2;
                        }
                        else
                        {
                            intervalMinutes = (int)_appSettings.MaxPresence;
                        }
                        LogMessage("DoIntelligentIoStateProcessing() ->  lastIoData.Date : " + lastIoData.Date + " - lastIoData.Time = " + lastIoData.Time);
                        DateTime lastIoDateTime = DateTimeUtils.PersianToDateTime(lastIoData.Date, lastIoData.Time);
                        TimeSpan span = dateTime.Subtract(lastIoDateTime);
                        if (Math.Abs(span.TotalMinutes) >= intervalMinutes)
                        {
                            index = GetIoFromCalendar(dateTime, clockDump);
                            switch (index)
                            {
                                case -1:
                                case 0:
                                case 4:
                                    uncertain = 1;
                                    break;

                                case 1:
                                    ioType = '1';
                                    uncertain = 1;
                                    break;

                                case 2:
                                case 3:
                                case 5:
                                    uncertain = lastIoData.Uncertain;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        ioType = '1';
                        if (_recWorkGroup != null && _recWorkGroup.IntelligentType == 2)
                        {
                            clockDump.IOType = ioType;
                            clockDump.Uncertain = 0;
                            return;
                        }
                        uncertain = lastIoData.Uncertain;
                        DateTime lastIoDateTime = DateTimeUtils.PersianToDateTime(lastIoData.Date, lastIoData.Time);
                        TimeSpan span = dateTime.Subtract(lastIoDateTime);
                        // After an exit, the calendar is consulted only for gaps of at least
                        // MaxMor that are also at most MinAbsence or at least MaxAbsence. Any gap
                        // between those two limits stays a plain entry.
                        if (Math.Abs(span.TotalMinutes) >= (double)_appSettings.MaxMor && (Math.Abs(span.TotalMinutes) <= (double)_appSettings.MinAbsence || Math.Abs(span.TotalMinutes) >= (double)_appSettings.MaxAbsence))
                        {
                            index = GetIoFromCalendar(dateTime, clockDump);
                            switch (index)
                            {
                                case -1:
                                case 0:
                                case 4:
                                    uncertain = 1;
                                    break;

                                case 2:
                                    // Uses the signed span, so only a punch at least MaxAbsence
                                    // minutes after the last exit is turned into an exit.
                                    if (span.TotalMinutes >= (double)_appSettings.MaxAbsence)
                                    {
                                        ioType = '2';
                                    }
                                    uncertain = 1;
                                    break;

                                case 1:
                                case 3:
                                case 5:
                                    uncertain = lastIoData.Uncertain;
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // No earlier punch was found in the search window, so an entry is assumed. The
                    // calendar can still turn it into an uncertain exit, code 2.
                    ioType = '1';
                    if (_recWorkGroup != null && _recWorkGroup.IntelligentType == 2)
                    {
                        clockDump.IOType = ioType;
                        clockDump.Uncertain = 0;
                    }
                    else
                    {
                        index = GetIoFromCalendar(dateTime, clockDump);
                        switch (index)
                        {
                            case -1:
                            case 0:
                            case 4:
                                uncertain = 1;
                                break;

                            case 2:
                                ioType = '2';
                                uncertain = 1;
                                break;

                            case 1:
                            case 3:
                            case 5:
                                uncertain = 0;
                                break;
                        }
                    }
                }
                clockDump.IOType = ioType;
                clockDump.Uncertain = uncertain;
            }
            catch (Exception exp)
            {
                throw new Exception(exp.Message, exp.InnerException);
            }
        }

        /// <summary>
        /// Classifies the punch against the shift calendar and returns a code. 0 means no person
        /// rule and 3 means a missing calendar item. 2 means an exit, including when two items join
        /// back to back. -1 means no shift and 5 a holiday without times. 1 means an entry, or any
        /// punch when a special card type is set. 4 means the punch is near no begin or end. Item 1
        /// is used unless the punch is after its end, in which case item 0 is used.
        /// </summary>
        private int GetIoFromCalendar(DateTime dateTime, ClockDump clockDump)
        {
            if (_recPrjRule == null)
            {
                return 0;
            }
            string today;
            if (_recCalItems[2] == null)
            {
                today = string.Empty;
            }
            else
            {
                today = _recCalItems[2].EndDate + _recCalItems[2].EndTime;
            }
            if (_recCalItems[1] == null)
            {
                return 3;
            }
            var shift = _recCalItems[1];
            if (_recPersianDateTime10.CompareTo(shift.EndDate + shift.EndTime) > 0)
            {
                string tempToday = shift.EndDate + shift.EndTime;
                shift = _recCalItems[0];
                if (shift == null)
                {
                    return 3;
                }
                else if (tempToday == (shift.DBeginDate + shift.DBeginTime))
                {
                    return 2;
                }
            }
            else if (today == (shift.DBeginDate + shift.DBeginTime))
            {
                return 2;
            }
            string eDate = (shift.EBeginDate ?? string.Empty).Trim();
            string tEime = (shift.EBeginTime ?? string.Empty).Trim();
            string dDate = (shift.DBeginDate ?? string.Empty).Trim();
            string dTime = (shift.DBeginTime ?? string.Empty).Trim();
            double eTimeSpent;
            double dTimeSpent;
            if (string.IsNullOrEmpty(dTime) && string.IsNullOrEmpty(tEime))
            {
                if (shift.Holiday > 0)
                {
                    return 5;
                }
                return -1;
            }
            // Inside a short block, D or E in the same way below, the punch is an entry when
            // nearer its start and an exit when nearer its end. A short block is one under
            // AfterEnter+BeforeExit. Example: AfterEnter 60 and BeforeExit 60 make a 08:00 to
            // 09:30 block short. A punch at 08:30 (30 vs 60 minutes) gives 1, and one at 09:10 (70
            // vs 20) gives 2.
            if (!string.IsNullOrEmpty(dTime) && _recPersianDateTime10.CompareTo(dDate + dTime) > 0 && _recPersianDateTime10.CompareTo(shift.DEndDate + shift.DEndTime) < 0)
            {
                if (Math.Abs(DateTimeUtils.SubtractPersianDateTime(_recYearDb, shift.DEndDate, shift.DEndTime,
                    dDate, dTime).TotalMinutes) < (double)(_appSettings.AfterEnter + _appSettings.BeforeExit))
                {
                    try
                    {
                        DateTime dTimeDate = DateTimeUtils.PersianToDateTime(_recYearDb, dDate, dTime);
                        DateTime dTimeEndDate = DateTimeUtils.PersianToDateTime(_recYearDb, shift.DEndDate, shift.DEndTime);
                        if (Math.Abs(dateTime.Subtract(dTimeDate).TotalMinutes) <= Math.Abs(dTimeEndDate.Subtract(dateTime).TotalMinutes))
                        {
                            return 1;
                        }
                        if (clockDump.SpCardType != 0m)
                        {
                            return 1;
                        }
                    }
                    catch (Exception exp)
                    {
                        // A failed date conversion is only recorded, and the block check then
                        // falls through to returning 2.
                        ErrorMesages = $" _recYearDb = {_recYearDb} eDate = {eDate} eTime = {tEime} \n ErrorMessage1 = {exp.Message}";
                    }
                    return 2;
                }
            }
            if (!string.IsNullOrEmpty(tEime) && _recPersianDateTime10.CompareTo(eDate + tEime) > 0 && _recPersianDateTime10.CompareTo(shift.EEndDate + shift.EEndTime) < 0)
            {
                if (Math.Abs(DateTimeUtils.SubtractPersianDateTime(_recYearDb, shift.EEndDate, shift.EEndTime,
                    eDate, tEime).TotalMinutes) < (int)(_appSettings.AfterEnter + _appSettings.BeforeExit))
                {
                    try
                    {
                        DateTime eTimeDate = DateTimeUtils.PersianToDateTime(_recYearDb, eDate, tEime);
                        DateTime eTimeEndDate = DateTimeUtils.PersianToDateTime(_recYearDb, shift.EEndDate, shift.EEndTime);
                        if (Math.Abs(dateTime.Subtract(eTimeDate).TotalMinutes) <= Math.Abs(eTimeEndDate.Subtract(dateTime).TotalMinutes))
                        {
                            return 1;
                        }
                        if (clockDump.SpCardType != 0m)
                        {
                            return 1;
                        }
                    }
                    catch (Exception exp)
                    {
                        ErrorMesages = $" _recYearDb = {_recYearDb} eDate = {eDate} eTime = {tEime} \n ErrorMessage2 = {exp.Message}";
                    }
                    return 2;
                }
            }
            if (!string.IsNullOrEmpty(tEime))
            {
                DateTime eTime = DateTimeUtils.PersianToDateTime(_recYearDb, eDate, tEime);
                eTimeSpent = Math.Abs(dateTime.Subtract(eTime).TotalMinutes);
            }
            else
            {
                // A missing begin time counts as infinitely far away, so only the other begin can
                // match.
                eTimeSpent = double.MaxValue;
            }
            if (!string.IsNullOrEmpty(dTime))
            {
                DateTime dTimeTemp = DateTimeUtils.PersianToDateTime(_recYearDb, dDate, dTime);
                dTimeSpent = Math.Abs(dateTime.Subtract(dTimeTemp).TotalMinutes);
            }
            else
            {
                dTimeSpent = double.MaxValue;
            }
            // Comparing the nearer begin with both limits means the larger of BeforeEnter and
            // AfterEnter applies on either side. Example: 30 and 15 accept any punch within 30
            // minutes of a begin.
            if (Math.Min(eTimeSpent, dTimeSpent) <= (double)_appSettings.BeforeEnter || Math.Min(eTimeSpent, dTimeSpent) <= (double)_appSettings.AfterEnter)
            {
                return 1;
            }
            eDate = shift.EEndDate.Trim();
            tEime = shift.EEndTime.Trim();
            dDate = shift.DEndDate.Trim();
            dTime = shift.DEndTime.Trim();
            if (!string.IsNullOrEmpty(tEime))
            {
                DateTime eTime = DateTimeUtils.PersianToDateTime(_recYearDb, eDate, tEime);
                eTimeSpent = Math.Abs(dateTime.Subtract(eTime).TotalMinutes);
            }
            else
            {
                eTimeSpent = double.MaxValue;
            }
            if (!string.IsNullOrEmpty(dTime))
            {
                DateTime dTimeDate = DateTimeUtils.PersianToDateTime(_recYearDb, dDate, dTime);
                dTimeSpent = Math.Abs(dateTime.Subtract(dTimeDate).TotalMinutes);
            }
            else
            {
                dTimeSpent = double.MaxValue;
            }
            // The same test against the shift ends uses the larger of BeforeExit and AfterExit,
            // and a special card punch there still counts as an entry.
            if (Math.Min(eTimeSpent, dTimeSpent) <= (double)_appSettings.BeforeExit || Math.Min(eTimeSpent, dTimeSpent) <= (double)_appSettings.AfterExit)
            {
                if (clockDump.SpCardType != 0m)
                {
                    return 1;
                }
                return 2;
            }
            return 4;
        }

        /// <summary>
        /// Finds the most recent punch for the personnel number after the lower bound from
        /// FindPreviousDay and before this record. ClockDmp supplies the first result set and
        /// IOInfo begins and ends, typed '1' and '2', supply the second. Later times win, and an
        /// IOInfo row equal to the current best also replaces it. Returns false when neither set
        /// has a row.
        /// </summary>
        private bool FindLastIo(SqlCommand command, DateTime dateTime, ClockDump clockDump, out LastIOData lastIoData, out bool isRelatedShift)
        {
            string prvDate = FindPreviousDay(dateTime, out isRelatedShift);
            bool found = false;
            lastIoData = new LastIOData();
            command.Parameters.Clear();
            // Only ClockDmp rows not yet transferred are considered, and REC<>-1 leaves out the
            // record being built.
            command.CommandText = "Select Top 1 CLOCKDATE,CLOCKTIME,UNCERTAIN,IO_TYPE From [ClockDmp] Where REC<>@Rec and LTrim(RTrim(PERNO))=@PerNo and TRANSFERED=0 and CLOCKDATE+CLOCKTIME>@PrvDate and CLOCKDATE+CLOCKTIME<@RecDate Order By CLOCKDATE+CLOCKTIME Desc; Select BeginDate TDate,BeginTime TTime,0 Uncertain,'1' IO_Type From " + RecDBName() + ".dbo.[IOInfo] Where LTrim(RTrim(PERNO))=@PerNo and BeginDate+BeginTime>=@PrvDate1 and BeginDate+BeginTime<@RecDate1 Union Select EndDate TDate,EndTime TTime,0 Uncertain,'2' IO_Type From " + RecDBName() + ".dbo.[IOInfo] Where LTrim(RTrim(PERNO))=@PerNo and EndDate+EndTime>=@PrvDate1 and EndDate+EndTime<@RecDate1";
            command.Parameters.AddWithValue("@Rec", clockDump.Rec);
            command.Parameters.AddWithValue("@PerNo", _recPrjRule.PerNo);
            command.Parameters.AddWithValue("@PrvDate", prvDate);
            command.Parameters.AddWithValue("@RecDate", _recPersianDateTime13);
            command.Parameters.AddWithValue("@PrvDate1", prvDate.Substring(_has1400Compatibility ? 5 : 3));
            command.Parameters.AddWithValue("@RecDate1", _recPersianDateTime10);
            SqlDataReader myReader = command.ExecuteReader();
            try
            {
                if (myReader.HasRows)
                {
                    myReader.Read();
                    var str1 = myReader.GetString(0).Trim();
                    var str2 = myReader.GetString(1).Trim();
                    if ((lastIoData.Date + lastIoData.Time).CompareTo(str1 + str2) < 0)
                    {
                        lastIoData.Date = str1;
                        lastIoData.Time = str2;
                        try
                        {
                            lastIoData.Uncertain = myReader.GetDecimal(2);
                        }
                        catch
                        {
                            // A ClockDmp uncertainty that cannot be read as decimal, such as NULL,
                            // is treated as uncertain.
                            lastIoData.Uncertain = 1;
                        }
                        lastIoData.IoType = myReader.GetString(3)[0];
                        found = true;
                    }
                }
                myReader.NextResult();
                if (myReader.HasRows)
                {
                    // IOInfo dates lack the year, so the record's own year prefix is added before
                    // they are compared with ClockDmp values.
                    string year = _recPersianDateTime13.Substring(0, _has1400Compatibility ? 5 : 3);
                    while (myReader.Read())
                    {
                        string dt = year + myReader.GetString(0).Trim();
                        string tm = myReader.GetString(1).Trim();
                        if (string.CompareOrdinal((lastIoData.Date + lastIoData.Time), (dt + tm)) <= 0)
                        {
                            lastIoData.Date = dt;
                            lastIoData.Time = tm;
                            lastIoData.Uncertain = myReader.GetInt32(2);
                            lastIoData.IoType = myReader.GetString(3)[0];
                            found = true;
                        }
                    }
                }
            }
            finally
            {
                myReader.Close();
            }
            return found;
        }

        /// <summary>
        /// Returns the lower bound, year prefix plus MM/ddHH:mm, for FindLastIo. It is based on
        /// where the last one to three days' shifts ended. relatedShift is true when the bound had
        /// to skip a day because shifts run back to back. On the first day of the year it returns
        /// the year start "01/0100:00".
        /// </summary>
        private string FindPreviousDay(DateTime dateTime, out bool relatedShift)
        {
            string prvDate = "01/0100:00";
            relatedShift = false;
            if (_recPersianDate5 != "01/01")
            {
                var shiftDay = new string[3];
                // shiftDay[i-1] holds the end of day i before the record: the calendar item's end,
                // or 23:59 of that day when no item exists. Days outside the year get the
                // year-start placeholder.
                for (int index = 1; index < 4; index++)
                {
                    if (!"99/99".Equals(_recDates[index]))
                    {
                        if (_recCalItems[index] != null)
                        {
                            shiftDay[index - 1] = _recCalItems[index].EndDate + _recCalItems[index].EndTime;
                        }
                        else
                        {
                            shiftDay[index - 1] = _recDates[index] + "23:59";
                        }
                    }
                    else
                    {
                        shiftDay[index - 1] = "01/0100:00";
                    }
                }
                // For GroupType 2 the bound depends only on IOPairing: at 2 or more it is two days
                // back, otherwise yesterday's shift end.
                if (_recWorkGroup != null && _recWorkGroup.GroupType == 2)
                {
                    prvDate = ((_recWorkGroup.IOPairing >= 2) ? shiftDay[1] : shiftDay[0]);
                }
                else if (_recPersianDateTime10.CompareTo(shiftDay[0]) > 0)
                {
                    // When LastExitEndDay is 0 or less, a punch after yesterday's end starts a new
                    // search from that end. The exception is when today's D-begin equals that end,
                    // where the shifts are joined and the bound moves one day further back.
                    if (_recWorkGroup != null && _recWorkGroup.LastExitEndDay <= 0)
                    {
                        if (_recCalItems[0] != null && shiftDay[0] == _recCalItems[0].DBeginDate + _recCalItems[0].DBeginTime)
                        {
                            relatedShift = true;
                            prvDate = shiftDay[1];
                        }
                        else
                        {
                            prvDate = shiftDay[0];
                        }
                    }
                    else
                    {
                        // shiftDay[0] is split into its MM/dd and HH:mm parts. Example:
                        // "05/1617:00" against a punch at 05/17 08:00 gives 900 minutes, and with
                        // LastExitEndDay 120 the punch is treated as past yesterday's exit window.
                        DateTime temp = DateTimeUtils.PersianToDateTime(_recYearDb, shiftDay[0].Substring(0, 5), shiftDay[0].Substring(5, 5));
                        TimeSpan span = dateTime.Subtract(temp);
                        if (_recWorkGroup != null && Math.Abs(span.TotalMinutes) > (double)_recWorkGroup.LastExitEndDay)
                        {
                            if (_recCalItems[0] != null && (shiftDay[0] == _recCalItems[0].DBeginDate + _recCalItems[0].DBeginTime))
                            {
                                relatedShift = true;
                                prvDate = shiftDay[1];
                            }
                            else
                            {
                                prvDate = shiftDay[0];
                            }
                        }
                        else if (shiftDay[0] == shiftDay[1])
                        {
                            relatedShift = true;
                            prvDate = shiftDay[2];
                        }
                        else
                        {
                            prvDate = shiftDay[1];
                        }
                    }
                }
                else if (shiftDay[0] == shiftDay[1])
                {
                    relatedShift = true;
                    prvDate = shiftDay[2];
                }
                else
                {
                    prvDate = shiftDay[1];
                }
            }
            // The year prefix comes from _recYearDb, padded to 4 or 2 digits, so the bound matches
            // the CLOCKDATE+CLOCKTIME strings it is compared with.
            return _recYearDb.ToString(_has1400Compatibility ? "0000" : "00") + "/" + prvDate;
        }
        #endregion Public Methodes
    }
}
