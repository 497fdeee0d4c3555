using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Xml.Linq;
using BRIRARIA.DataAccessLayer.Hardware;
using BRIRARIA.Hardware.WinService;
using BRIRARIA.Utils;
using ClockStandIn;
using Xunit;
using ConnectionType = BRIRARIA.Utils.ConnectionType;

// The outputs of polled records, behind the trial licence: DB export to an SQL Server table and to a web service,
// WinKart with IISP, and the Navy web service named by the settings of the exe config (this assembly's App.config).
public abstract class OutputsFixture : ServiceFixture
{
    public ClockServer Clock;
    public int HardwareId;

    protected int AddPolledClock(EOSDB db, HardwareGroup group, params DateTime[] times)
    {
        var data = new ClockData { Serial = "1100220033", Model = "StShine", Firmware = "2.1" };
        for (var i = 0; i < times.Length; i++)
            data.Records.Add(new ClockStandIn.ClockRecord { Id = 2001 + i, Time = times[i], IO = "in" });
        Clock = new ClockServer(data);
        Clock.Start(0);
        return HardwareId = AddClock(db, group, "Polled", Clock.Port, null);
    }

    protected static DBExportManager Export(HardwareGroup group, ConnectionType type, string connectionString, string table)
    {
        var export = new DBExportManager { HardwareGroupsId = group.HardwareGroupId, ConnectionType = type, ConnectionString = connectionString, TableName = table, IsActive = true };
        foreach (var field in new[] { export.CreateField("Card", typeof(string), DBExportFieldsType.CardNumber), export.CreateField("At", typeof(string), DBExportFieldsType.InOutTime) })
        {
            field.DeliminatedBy = ",";
            export.AddField(field);
        }
        return export;
    }

    public static List<string> Rows(string connectionString, string sql)
    {
        using (var connection = new SqlConnection(connectionString))
        {
            connection.Open();
            var reader = new SqlCommand(sql, connection).ExecuteReader();
            var rows = new List<string>();
            while (reader.Read())
                rows.Add(string.Join(" ", Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetString(i).Trim())));
            return rows;
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        Clock.Dispose();
    }
}

public class TableExportFixture : OutputsFixture
{
    public static readonly string ExportDb = Eosdb.Replace("EOSDB", "OutputsExport");

    protected override void Define(EOSDB db, HardwareGroup group)
    {
        Execute(Eosdb.Replace("EOSDB", "master"), "IF DB_ID('OutputsExport') IS NOT NULL DROP DATABASE OutputsExport");
        Execute(Eosdb.Replace("EOSDB", "master"), "Create Database OutputsExport");
        Export(group, ConnectionType.SQLServer, ExportDb, "IO").Save(Eosdb);
        AddPolledClock(db, group, new DateTime(2024, 3, 1, 8, 0, 0), new DateTime(2024, 3, 1, 8, 5, 0));
    }
}

public class WebServiceExportFixture : OutputsFixture
{
    public readonly SoapEndPoint EndPoint = new SoapEndPoint(FreePort(), "Export.asmx", typeof(ExportService));

    protected override void Define(EOSDB db, HardwareGroup group)
    {
        Export(group, ConnectionType.WebService, EndPoint.Address, "SaveIO").Save(Eosdb);
        db.DBSettings.Single().PcCheckActivationDays = 127;   // every day of the week
        var id = AddPolledClock(db, group, new DateTime(2024, 3, 1, 8, 0, 0));
        db.Hardwares.Single(h => h.HardwareId == id).SoftwareIOControl = true;
    }

    // the web-service output, which the trial licence does not grant
    protected override void Grant(ApplicationLock applicationLock) =>
        typeof(ApplicationLock).GetProperty(nameof(ApplicationLock.HasOtherCompanieshWebserviceOutput)).SetValue(applicationLock, true);

    public override void Dispose()
    {
        base.Dispose();
        EndPoint.Dispose();
    }

    [WebService(Namespace = "http://tempuri.org/")]
    public class ExportService : WebService
    {
        [WebMethod]
        public string SaveIO(string Card, string At) => null;
    }
}

// WinKart's database is another program's: its tables that part 006 touches on this path, as test data.
public class WinKartIispFixture : OutputsFixture
{
    public static readonly string WinKartDb = Eosdb.Replace("EOSDB", "OutputsWinKart");

    protected override void Define(EOSDB db, HardwareGroup group)
    {
        Execute(Eosdb.Replace("EOSDB", "master"), "IF DB_ID('OutputsWinKart') IS NOT NULL DROP DATABASE OutputsWinKart");
        Execute(Eosdb.Replace("EOSDB", "master"), "Create Database OutputsWinKart");
        Execute(WinKartDb, "Create Table [System](Elapse numeric(3), Hushmand numeric(1), Usekeys numeric(1), NumYears numeric(2), Years char(40), " +
                           string.Join(", ", Enumerable.Range(1, 8).Select(i => $"Mam_Code{i} char(2), Mor_Code{i} char(2)")) +
                           ", MaxMor numeric(4), MaxPresence numeric(4), MinAbsence numeric(4), MaxAbsence numeric(4), BeforeEnter numeric(4), AfterEnter numeric(4), BeforeExit numeric(4), AfterExit numeric(4));" +
                           "Insert Into [System](Elapse, Hushmand, Usekeys, NumYears) Values(0, 0, 0, 0);" +
                           "Create Table ClockDmp(KARTNO char(10), CLOCKDATE char(10), CLOCKTIME char(5), PERNO char(10), REC numeric(6), TRANSFERED numeric(1), SPCARDTYPE numeric(2), " +
                           "DECEMBER numeric(1), INTELLIGENTLYANALYSED numeric(1), IO_TYPE char(1), MASHINNO char(6), SPECCARDNO char(10), UNCERTAIN numeric(1), ComCode numeric(6), ClockKey char(2), FPM char(1), PicId int)");
        db.WinKarts.InsertOnSubmit(new WinKart
        {
            HardwareGroupId = group.HardwareGroupId, ServerName = WinKartDb.Split(';')[0].Substring("Data Source=".Length),
            LoginType = (int)SQLServerLoginType.UseSQLServerAuthentication, Login = "sa", Password = Briraria.LockAdaptor.Common.Crypto.RijndaelEncrypt("sa", "WinKart"),
            DatabaseName = "OutputsWinKart", IntelligentIOStateProcessing = IntelligentIOStateProcessing.ProcessingLevel1First, IsActive = true
        });
        AddPolledClock(db, group, new DateTime(2024, 3, 1, 8, 0, 0), new DateTime(2024, 3, 1, 17, 0, 0));
    }
}

// IISP of WinKart's year database 1402 (2024/03/01 is 1402/12/11): card 2002's punch of 08:00 in ClockDmp is an exit, its
// IOInfo entry begun at 09:00 is later, so the last IO is a begin and its record of 17:00 (of no IO type) an exit; card
// 2003's IOInfo entry of 07:00 is earlier than its exit punch of 08:00, so its record of 17:00 is an entry.
public class WinKartIoInfoFixture : WinKartIispFixture
{
    protected override void Define(EOSDB db, HardwareGroup group)
    {
        base.Define(db, group);
        Clock.Clock.Records[1].IO = "none";
        Clock.Clock.Records.Add(new ClockStandIn.ClockRecord { Id = 2003, Time = new DateTime(2024, 3, 1, 17, 0, 0) });
        Execute(Eosdb.Replace("EOSDB", "master"), "IF DB_ID('OutputsWinKart_1402') IS NOT NULL DROP DATABASE OutputsWinKart_1402");
        Execute(Eosdb.Replace("EOSDB", "master"), "Create Database OutputsWinKart_1402");
        Execute(WinKartDb, "Update [System] Set NumYears = 1, Years = '1402';" +
                           "Create Table WorkGrp(CODE numeric(4), CALCODE numeric(4), IntelligentType numeric(1), GROUPTYPE numeric(1), IOPairing numeric(1), LastExitEndDay numeric(4));" +
                           "Insert Into ClockDmp(KARTNO, CLOCKDATE, CLOCKTIME, PERNO, REC, TRANSFERED, IO_TYPE) Values('2002', '1402/12/11', '08:00', '7', 1, 0, '2'), ('2003', '1402/12/11', '08:00', '8', 2, 0, '2')");
        Execute(WinKartDb.Replace("OutputsWinKart", "OutputsWinKart_1402"),
            "Create Table PrjRule(PERNO char(10), WORKGROUP numeric(4), KARTNO char(10), KartNo2 char(10), BEGINDATE char(5), ENDDATE char(5));" +
            "Insert Into PrjRule(PERNO, KARTNO, BEGINDATE, ENDDATE) Values('7', '2002', '01/01', '12/29'), ('8', '2003', '01/01', '12/29');" +
            "Create Table IOInfo(PERNO char(10), BEGINDATE char(5), BEGINTIME char(5), ENDDATE char(5), ENDTIME char(5));" +
            "Insert Into IOInfo(PERNO, BEGINDATE, BEGINTIME) Values('7', '12/11', '09:00'), ('8', '12/11', '07:00');" +
            "Create Table CalItem(CalCode numeric(4), HOLIDAY numeric(1), " +
            string.Join(", ", new[] { "DBEGIN", "DEND", "EBEGIN", "EEND", "END" }.Select(c => $"{c}DATE char(5), {c}TIME char(5)")) + ")");
    }
}

// The Navy web service at CallWebServiceAfterDumpRecordAddress of App.config, called for a record of the last minutes.
public class NavyFixture : OutputsFixture
{
    public readonly SoapEndPoint EndPoint = new SoapEndPoint(17592, "NavyService.asmx");

    protected override void Define(EOSDB db, HardwareGroup group) => AddPolledClock(db, group, DateTime.Now.AddMinutes(-1));

    public override void Dispose()
    {
        base.Dispose();
        EndPoint.Dispose();
    }
}

// A SOAP end point on this machine: the WSDL of a service class for GET, and for each call (kept with its arguments)
// the answer "OK-" + its first argument.
public class SoapEndPoint : IDisposable
{
    private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    public readonly ConcurrentQueue<string> Calls = new ConcurrentQueue<string>();
    public readonly string Address;
    private readonly HttpListener _listener = new HttpListener();
    private readonly MemoryStream _wsdl = new MemoryStream();

    public SoapEndPoint(int port, string path, Type service = null)
    {
        Address = $"http://127.0.0.1:{port}/{path}";
        if (service != null)
        {
            var reflector = new ServiceDescriptionReflector();
            reflector.Reflect(service, Address);
            reflector.ServiceDescriptions[0].Write(_wsdl);
        }
        _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        _listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = _listener.GetContext(); }
            catch { return; }
            var answer = _wsdl.ToArray();
            if (context.Request.HttpMethod == "POST")
            {
                var call = XDocument.Load(context.Request.InputStream).Descendants(Soap + "Body").Elements().First();
                var args = call.Elements().Select(e => e.Value).ToList();
                Calls.Enqueue(call.Name.LocalName + "(" + string.Join(", ", args) + ")");
                answer = Encoding.UTF8.GetBytes(new XElement(Soap + "Envelope", new XElement(Soap + "Body", new XElement(call.Name + "Response",
                    new XElement(call.Name.Namespace + (call.Name.LocalName + "Result"), "OK-" + args.FirstOrDefault())))).ToString());
            }
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();
}

public class TableExportTests : IClassFixture<TableExportFixture>
{
    [Fact]
    public void PolledRecordsAreInsertedIntoTheExportTable()
    {
        var cards = ServiceFixture.WaitFor(() =>
        {
            try { return OutputsFixture.Rows(TableExportFixture.ExportDb, "Select Card, At From IO Order By Card"); }
            catch (SqlException) { return new List<string>(); }   // no table yet
        }, r => r.Count >= 2);

        Assert.Equal(new[] { "0000002001 0800", "0000002002 0805" }, cards);
    }
}

public class WebServiceExportTests : IClassFixture<WebServiceExportFixture>
{
    private readonly WebServiceExportFixture _fixture;

    public WebServiceExportTests(WebServiceExportFixture fixture)
    {
        _fixture = fixture;
    }

    [Fact]
    public void PolledRecordIsSentToTheExportWebService()
    {
        var calls = ServiceFixture.WaitFor(() => _fixture.EndPoint.Calls.ToArray(), c => c.Length >= 1);

        Assert.Equal(new[] { "SaveIO(0000002001, 0800)" }, calls);
    }
}

public class WinKartIispTests : IClassFixture<WinKartIispFixture>
{
    private readonly WinKartIispFixture _fixture;

    public WinKartIispTests(WinKartIispFixture fixture)
    {
        _fixture = fixture;
    }

    [Fact]
    public void EachPolledRecordReachesClockDmpOnceWhenIispHasRun()
    {
        ServiceFixture.WaitFor(() =>
        {
            using (var db = new EOSDB(ServiceFixture.Eosdb))
                return db.ClockRecords.Count(r => r.HardwareId == _fixture.HardwareId && r.WinKartIISP1 == 1);
        }, n => n >= 2, 120);

        Assert.Equal(new[] { "2001 08:00 1", "2002 17:00 1" },
            OutputsFixture.Rows(WinKartIispFixture.WinKartDb, "Select KARTNO, CLOCKTIME, IO_TYPE From ClockDmp Order By KARTNO"));
    }
}

public class WinKartIoInfoTests : IClassFixture<WinKartIoInfoFixture>
{
    [Fact]
    public void TheLaterOfTheLastPunchAndTheIoInfoEntryDecidesTheIoTypeOfARecord()
    {
        var rows = ServiceFixture.WaitFor(() => OutputsFixture.Rows(WinKartIispFixture.WinKartDb,
            "Select KARTNO, CLOCKTIME, IO_TYPE From ClockDmp Order By KARTNO, CLOCKTIME"), r => r.Count >= 5);

        Assert.Equal(new[] { "2001 08:00 1", "2002 08:00 2", "2002 17:00 2", "2003 08:00 2", "2003 17:00 1" }, rows);
    }
}

public class NavyTests : IClassFixture<NavyFixture>
{
    private readonly NavyFixture _fixture;

    public NavyTests(NavyFixture fixture)
    {
        _fixture = fixture;
    }

    [Fact]
    public void RecentPolledRecordIsSentToTheNavyWebService()
    {
        var calls = ServiceFixture.WaitFor(() => _fixture.EndPoint.Calls.ToArray(), c => c.Length >= 1);

        Assert.Equal(new[] { "getlogin(2001, 0)" }, calls);
    }
}
