using System;
using System.Collections.Concurrent;
using BRIRARIA.Utils.Service;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using BRIRARIA.DataAccessLayer.Hardware;
using BRIRARIA.Hardware.WinService;
using BRIRARIA.Hardware.WinService.Facilities.Log;
using ClockStandIn;
using Microsoft.Win32;
using Xunit;
using Hardware = BRIRARIA.DataAccessLayer.Hardware.Hardware;
using User = BRIRARIA.DataAccessLayer.Hardware.User;
using HardwareReadSchedule = BRIRARIA.DataAccessLayer.Hardware.HardwareReadSchedule;
using TCPIPConnection = BRIRARIA.DataAccessLayer.Hardware.TCPIPConnection;

// The service as its start runs it, behind the licence through ApplicationLock's trial constructor: EOSDB on the SQL
// Server stand-in that tests/run starts (its connection string in the registry, as DBInstaller leaves it), three clocks
// defined in EOSDB: one served by a ClockStandIn with three records, one where nothing listens, one whose read schedule
// is not due.
public class ServiceFixture : IDisposable
{
    public readonly ConcurrentQueue<string> Log = new ConcurrentQueue<string>();
    public readonly ClockServer Clock;
    public readonly ClockData ClockData = new ClockData { Serial = "1100220033", Model = "StShine", Firmware = "2.1" };
    public readonly HardwareService Service;
    public readonly int ServicePort = FreePort();
    public int PolledId, UnreachableId, NotDueId;

    public static string Eosdb => "Data Source=" + (Environment.GetEnvironmentVariable("SQLSERVER_STANDIN") ?? "127.0.0.1") +
                                  ";Persist Security Info=True;User ID=sa;Password=sa;Initial Catalog=EOSDB";

    public ServiceFixture()
    {
        Execute(Eosdb.Replace("EOSDB", "master"), "IF DB_ID('EOSDB') IS NOT NULL DROP DATABASE EOSDB");
        Execute(Eosdb.Replace("EOSDB", "master"), "Create Database EOSDB Collate ARABIC_CI_AS ");
        var script = Assembly.Load("BRIRARIADataAccessLayer").GetManifestResourceStream("BRIRARIA.DataAccessLayer.Hardware.sql.txt");
        Execute(Eosdb, new StreamReader(script).ReadToEnd());
        Registry.LocalMachine.CreateSubKey(@"SOFTWARE\BRIRARIA\SybeRex").SetValue("DBConnectionString", Briraria.LockAdaptor.Common.Crypto.RijndaelEncrypt(Eosdb, "SybeRex"));

        for (var i = 0; i < 3; i++)
            ClockData.Records.Add(new ClockStandIn.ClockRecord { Id = 1001 + i, Time = new DateTime(2024, 3, 1, 8, i, 0), IO = i == 2 ? "out" : "in" });
        Clock = new ClockServer(ClockData);
        Clock.Start(0);

        using (var db = new EOSDB(Eosdb))
        {
            db.MultiServiceSettings.Single(s => s.Id == 1).Port = ServicePort;
            var group = new HardwareGroup { HardwareGroupName = "Group" };
            db.HardwareGroups.InsertOnSubmit(group);
            db.SubmitChanges();
            PolledId = AddClock(db, group, "Polled", Clock.Port, null);
            UnreachableId = AddClock(db, group, "Unreachable", FreePort(), null);
            db.Users.InsertOnSubmit(new User { UserName = "monitor", UserPassword = "secret", UserType = UserType.ServiceAdministrator, IsActive = true, MultiServiceSettingId = 1, LastLoginDateTime = DateTime.Now });
            NotDueId = AddClock(db, group, "NotDue", Clock.Port,
                new HardwareReadSchedule { ScheduleName = "Daily", ScheduleType = ScheduleType.Daily, StartTime = "00:00", Duration = "23:59",
                    UntilComplete = true, Data1 = 127, LastRunDateTime = DateTime.Now });
        }

        CommonService.ServiceId = "1";
        ILogProvider logProvider = new ListLog(Log);
        var applicationLock = new ApplicationLock(true, DateTime.Now.AddDays(1), logProvider);
        applicationLock.StartCheck();
        Service = new HardwareService(applicationLock, logProvider, null);
        Service.StartService();
    }

    private static int AddClock(EOSDB db, HardwareGroup group, string name, int port, HardwareReadSchedule schedule)
    {
        var hardware = new Hardware(name, "1100220033", HardwareTypes.StShine, BrirariaClocks.ProtocolType.P251, 1, 3, false, 0)
        {
            HardwareGroupId = group.HardwareGroupId, IsActive = true, IsScheduled = schedule != null, MultiServiceSettingId = 1,
            Face120_160DeleteRecTime = "23:00", PcCheckFailMessage = string.Empty
        };
        db.Hardwares.InsertOnSubmit(hardware);
        db.SubmitChanges();
        db.Connections.InsertOnSubmit(new TCPIPConnection(port, 2000, 2000, "127.0.0.1")
            { Hardware = hardware, WaitForReadHardware = 0, DnsAddress = string.Empty, Login = string.Empty, Password = string.Empty });
        if (schedule != null)
        {
            schedule.HardwareId = hardware.HardwareId;
            db.HardwareReadSchedules.InsertOnSubmit(schedule);
        }
        db.SubmitChanges();
        return hardware.HardwareId;
    }

    public static void Execute(string connectionString, string sql)
    {
        using (var connection = new SqlConnection(connectionString))
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            connection.Open();
            command.ExecuteNonQuery();
        }
    }

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public static T WaitFor<T>(Func<T> value, Func<T, bool> done, int seconds = 60)
    {
        var until = DateTime.Now.AddSeconds(seconds);
        var current = value();
        while (!done(current) && DateTime.Now < until)
        {
            Thread.Sleep(250);
            current = value();
        }
        return current;
    }

    public void Dispose()
    {
        Service.StopService();
        Clock.Dispose();
    }

    private class ListLog : ILogProvider
    {
        private readonly ConcurrentQueue<string> _log;
        public ListLog(ConcurrentQueue<string> log) { _log = log; }
        public void Log(LogEntry logEntry, LogLevel logLevel) => _log.Enqueue(logLevel + " " + logEntry);
        public void Log(LogEntry logEntry) => _log.Enqueue(logEntry.ToString());
        public void Log(string message, LogLevel logLevel) => _log.Enqueue(logLevel + " " + message);
        public void Log(string message) => _log.Enqueue(message);
    }
}

public class HardwareServiceTests : IClassFixture<ServiceFixture>
{
    private readonly ServiceFixture _fixture;

    public HardwareServiceTests(ServiceFixture fixture)
    {
        _fixture = fixture;
    }

    [Fact]
    public void ServiceListensOnThePortOfItsMultiServiceSetting()
    {
        using (var client = new TcpClient())
        {
            client.Connect(IPAddress.Loopback, _fixture.ServicePort);
            Assert.True(client.Connected);
        }
    }

    [Fact]
    public void PolledClocksRecordsLandInClockRecordWithItsId()
    {
        var records = ServiceFixture.WaitFor(() =>
        {
            using (var db = new EOSDB(ServiceFixture.Eosdb))
                return db.ClockRecords.Where(r => r.HardwareId == _fixture.PolledId).OrderBy(r => r.RecordId).ToList();
        }, r => r.Count >= 3);

        Assert.Equal(new long[] { 1001, 1002, 1003 }, records.Select(r => r.RecordId));
        Assert.Equal(new DateTime(2024, 3, 1, 8, 2, 0), records[2].RecordDateTime);
        Assert.All(_fixture.ClockData.Records, r => Assert.True(r.Read));
    }

    [Fact]
    public void UnreachableClockIsReportedAsDisconnectedWhileTheServiceGoesOn()
    {
        var thread = ServiceFixture.WaitFor(() => _fixture.Service.HardwareThreads.FirstOrDefault(t => t.HardwareId == _fixture.UnreachableId),
            t => t != null && t.LastHardwareState == HardwareStateType.Disconnected);

        Assert.Equal(HardwareStateType.Disconnected, thread.LastHardwareState);
        Assert.False(string.IsNullOrEmpty(thread.LastError));
        Assert.Contains(_fixture.Service.HardwareThreads, t => t.HardwareId == _fixture.PolledId);
    }

    [Fact]
    public void ClockWhoseReadScheduleIsNotDueGetsNoThread()
    {
        ServiceFixture.WaitFor(() => _fixture.Service.HardwareThreads.Count, n => n >= 2);

        Assert.DoesNotContain(_fixture.Service.HardwareThreads, t => t.HardwareId == _fixture.NotDueId);
    }

    [Fact]
    public void MonitorLogsInGetsTheHardwareListAndIsToldAClocksTime()
    {
        ServiceFixture.WaitFor(() => _fixture.Service.HardwareThreads.FirstOrDefault(t => t.HardwareId == _fixture.PolledId)?.ReadyToStart, r => r == true);
        using (var client = new TcpClient("127.0.0.1", _fixture.ServicePort))
        {
            var stream = client.GetStream();
            stream.ReadTimeout = 20000;
            var encoding = Encoding.GetEncoding(1252);
            var buffer = new StringBuilder();
            Action<SocketRecord> send = record =>
            {
                var bytes = encoding.GetBytes("<BOF>\n" + record + "<EOF>\n");
                stream.Write(bytes, 0, bytes.Length);
            };
            Func<SocketRecordType, SocketRecord> next = type =>
            {
                while (true)
                {
                    var text = buffer.ToString();
                    var end = text.IndexOf("<EOF>\n", StringComparison.Ordinal);
                    if (end < 0)
                    {
                        var bytes = new byte[4096];
                        buffer.Append(encoding.GetString(bytes, 0, stream.Read(bytes, 0, bytes.Length)));
                        continue;
                    }
                    buffer.Remove(0, end + 6);
                    var record = SocketRecord.Pars(text.Substring(0, end).Replace("<BOF>\n", string.Empty));
                    if (record.SocketRecordType == type)
                        return record;
                }
            };
            var cipher = Briraria.LockAdaptor.Common.Crypto.RijndaelEncrypt("BRIRARIAWinService", "monitor");

            send(new SocketRecord { SocketRecordType = SocketRecordType.Login, Data = new UserLoginRecord { UserName = "monitor", UserPass = "secret" }.ToString() });
            Assert.Equal("OK", next(SocketRecordType.Login).Data);

            send(new SocketRecord { SocketRecordType = SocketRecordType.GetHardwares, CipherData = cipher });
            Assert.Contains("Polled", next(SocketRecordType.GetHardwares).Data);

            send(new SocketRecord { SocketRecordType = SocketRecordType.GetDateTime, CipherData = cipher, Data = new HardwareDataRecord { HardwareId = _fixture.PolledId }.ToString() });
            HardwareDataRecord state = null;
            while (state?.HardwareState != HardwareState.GetDateTime)
                Assert.True(HardwareDataRecord.TryPars(next(SocketRecordType.HardwareDataRecord).Data, out state));
            Assert.InRange((state.DateTime - DateTime.Now).Duration(), TimeSpan.Zero, TimeSpan.FromMinutes(1));
        }
    }
}
