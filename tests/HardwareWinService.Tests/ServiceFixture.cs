using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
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
using Microsoft.Win32;
using Xunit;
using Hardware = BRIRARIA.DataAccessLayer.Hardware.Hardware;
using HardwareReadSchedule = BRIRARIA.DataAccessLayer.Hardware.HardwareReadSchedule;
using TCPIPConnection = BRIRARIA.DataAccessLayer.Hardware.TCPIPConnection;

// The service fixtures start and stop one service each, on the one EOSDB: one test class at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The service as its start runs it, behind the licence through ApplicationLock's trial constructor: EOSDB on the SQL
// Server stand-in that tests/run starts (its connection string in the registry, as DBInstaller leaves it). A test class's
// fixture derives from this one, defines its clocks in EOSDB (Define) and may grant what the trial does not (Grant).
public abstract class ServiceFixture : IDisposable
{
    public readonly ConcurrentQueue<string> Log = new ConcurrentQueue<string>();
    public readonly HardwareService Service;
    public readonly ApplicationLock ApplicationLock;
    public readonly int ServicePort = FreePort();

    public static string Eosdb => "Data Source=" + (Environment.GetEnvironmentVariable("SQLSERVER_STANDIN") ?? "127.0.0.1") +
                                  ";Persist Security Info=True;User ID=sa;Password=sa;Initial Catalog=EOSDB";

    protected ServiceFixture()
    {
        // the pooled connections of an earlier fixture's service, or a query one of its threads is finishing, keep EOSDB in use
        WaitFor(() =>
        {
            SqlConnection.ClearAllPools();
            try { Execute(Eosdb.Replace("EOSDB", "master"), "IF DB_ID('EOSDB') IS NOT NULL DROP DATABASE EOSDB"); }
            catch (SqlException) { return false; }
            return true;
        }, dropped => dropped, 30);
        Execute(Eosdb.Replace("EOSDB", "master"), "Create Database EOSDB Collate ARABIC_CI_AS ");
        var script = Assembly.Load("BRIRARIADataAccessLayer").GetManifestResourceStream("BRIRARIA.DataAccessLayer.Hardware.sql.txt");
        Execute(Eosdb, new StreamReader(script).ReadToEnd());
        // the first EOSDB context of a process completes a new database's structure (its rows among them), as at a start
        typeof(EOSDB).GetField("_databaseStructureChecked", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Registry.LocalMachine.CreateSubKey(@"SOFTWARE\BRIRARIA\SybeRex").SetValue("DBConnectionString", Briraria.LockAdaptor.Common.Crypto.RijndaelEncrypt(Eosdb, "SybeRex"));

        using (var db = new EOSDB(Eosdb))
        {
            db.MultiServiceSettings.Single(s => s.Id == 1).Port = ServicePort;
            var group = new HardwareGroup { HardwareGroupName = "Group" };
            db.HardwareGroups.InsertOnSubmit(group);
            db.SubmitChanges();
            Define(db, group);
            db.SubmitChanges();
        }

        CommonService.ServiceId = "1";
        ILogProvider logProvider = new ListLog(Log);
        ApplicationLock = new ApplicationLock(true, DateTime.Now.AddDays(1), logProvider);
        ApplicationLock.StartCheck();
        Grant(ApplicationLock);
        Service = new HardwareService(ApplicationLock, logProvider, null);
        Service.StartService();
    }

    protected abstract void Define(EOSDB db, HardwareGroup group);

    protected virtual void Grant(ApplicationLock applicationLock)
    {
    }

    public static int AddClock(EOSDB db, HardwareGroup group, string name, int port, HardwareReadSchedule schedule,
        HardwareTypes type = HardwareTypes.StShine, string serial = "1100220033")
    {
        var hardware = new Hardware(name, serial, type, BrirariaClocks.ProtocolType.P251, 1, 3, false, 0)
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

    public static List<BRIRARIA.DataAccessLayer.Hardware.ClockRecord> RecordsOf(int hardwareId)
    {
        using (var db = new EOSDB(Eosdb))
            return db.ClockRecords.Where(r => r.HardwareId == hardwareId).OrderBy(r => r.RecordId).ToList();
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

    public virtual void Dispose()
    {
        Service.StopService();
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
