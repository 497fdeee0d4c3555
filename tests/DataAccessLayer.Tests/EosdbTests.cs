using System;
using System.Collections;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using BRIRARIA.DataAccessLayer.Hardware;
using BRIRARIA.DataAccessLayer.Hardware.Entity_Framework;
using BrirariaClocks;
using Xunit;
using Hardware = BRIRARIA.DataAccessLayer.Hardware.Hardware;
using HardwareGroup = BRIRARIA.DataAccessLayer.Hardware.HardwareGroup;
using User = BRIRARIA.DataAccessLayer.Hardware.User;
using ClockRecord = BRIRARIA.DataAccessLayer.Hardware.ClockRecord;
using TCPIPConnection = BRIRARIA.DataAccessLayer.Hardware.TCPIPConnection;
using ServiceExportApplication = BRIRARIA.DataAccessLayer.Hardware.ServiceExportApplication;
using ServiceExportApplicationHardware = BRIRARIA.DataAccessLayer.Hardware.ServiceExportApplicationHardware;

// Creates EOSDB on the SQL Server stand-in that tests/run starts, the way part 003's DBInstaller does: CREATE DATABASE
// against master, then the embedded sql.txt of BRIRARIADataAccessLayer as one batch through SqlConnection.
public class EosdbFixture
{
    public static string ConnectionString(string database) =>
        "Data Source=" + (Environment.GetEnvironmentVariable("SQLSERVER_STANDIN") ?? "127.0.0.1") +
        ";Persist Security Info=True;User ID=sa;Password=sa;Initial Catalog=" + database;

    public static string Eosdb => ConnectionString("EOSDB");

    public static void ExecuteSql(string database, string sql)
    {
        using (var conn = new SqlConnection(ConnectionString(database)))
        {
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            conn.Open();
            cmd.ExecuteNonQuery();
        }
    }

    public EosdbFixture()
    {
        ExecuteSql("master", "IF DB_ID('EOSDB') IS NOT NULL DROP DATABASE EOSDB");
        ExecuteSql("master", "Create Database EOSDB Collate ARABIC_CI_AS ");
        var stream = Assembly.Load("BRIRARIADataAccessLayer").GetManifestResourceStream("BRIRARIA.DataAccessLayer.Hardware.sql.txt");
        ExecuteSql("EOSDB", new StreamReader(stream).ReadToEnd());
    }
}

[CollectionDefinition("EOSDB")]
public class EosdbCollection : ICollectionFixture<EosdbFixture> { }

[Collection("EOSDB")]
public class EosdbTests
{
    [Fact]
    public void SchemaScriptCreatesEveryTableAndViewBothModelsMap()
    {
        using (var db = new EOSDB(EosdbFixture.Eosdb))
            foreach (var table in db.Mapping.GetTables())
                foreach (var row in (IEnumerable)db.GetTable(table.RowType.Type)) break;
        using (var entities = EntityContextModel.CreateBrirariaServiceModel(EosdbFixture.Eosdb))
            foreach (var set in typeof(EOSDBEntities).GetProperties().Where(p => p.PropertyType.IsGenericType &&
                         p.PropertyType.GetGenericTypeDefinition() == typeof(ObjectSet<>)))
                foreach (var row in (IEnumerable)set.GetValue(entities)) break;
    }

    [Fact]
    public void ExportApplicationsHardwareAddedToItsListIsSavedWithIt()
    {
        var application = new ServiceExportApplication { ApplicationName = "export", Login = "export", IsActive = true };
        application.ApplicationHardwares.Add(new ServiceExportApplicationHardware { HardwareId = 7 });
        using (var db = new EOSDB(EosdbFixture.Eosdb))
        {
            db.ServiceExportApplications.InsertOnSubmit(application);
            db.SubmitChanges();
        }
        using (var db = new EOSDB(EosdbFixture.Eosdb))
            Assert.Equal(7, db.GetServiceExportApplication(application.ApplicationId).ApplicationHardwares.Single().HardwareId);
    }

    [Fact]
    public void ServiceStartFindsTheSettingsRowAndItsOwnServiceEntry()
    {
        using (var db = new EOSDB(EosdbFixture.Eosdb))
        {
            // the row of the script, with the defaults the columns give
            var settings = db.GetApplicationSettings();
            Assert.Equal(DateType.Solar, settings.DateType);
            Assert.True(settings.DeviceRepeatCheck);
            Assert.Equal(1, settings.UserInfoInIoPicWin);
            // the entry that CheckDatabaseStructure adds on the first EOSDB
            var service = db.GetMultiServiceSetting("WinService");
            Assert.Equal(15960, service.Port);
            Assert.Equal("127.0.0.1", service.IpAddress);
        }
    }

    [Fact]
    public void SettingsChangedThroughEOSDBAreReadBack()
    {
        using (var db = new EOSDB(EosdbFixture.Eosdb))
        {
            var setting = db.DBSettings.FirstOrDefault();
            setting.UpdateVersion = "1403.2.0.0";
            setting.UpdateManagerData = new byte[] { 1, 2, 3 };
            db.SubmitChanges();
        }
        using (var db = new EOSDB(EosdbFixture.Eosdb))
        {
            Assert.Equal("1403.2.0.0", db.DBSettings.FirstOrDefault().UpdateVersion);
            Assert.Equal(new byte[] { 1, 2, 3 }, db.GetApplicationSettings().UpdateManagerData);
        }
    }

    [Fact]
    public void DevicesAreFoundByIpAndSerial()
    {
        using (var db = new EOSDB(EosdbFixture.Eosdb))
        {
            var group = new HardwareGroup { HardwareGroupName = "Gates" };
            var hardware = new Hardware("Gate 1", "SER-1", HardwareTypes.Face120, ProtocolType.A, 1, 3, false, 0, 7)
            {
                DeviceId = 12, IsActive = true, IsClientRequester = true, PcCheckFailMessage = "",
                Face120_160DeleteRecTime = "23:00", MultiServiceSettingId = 1, HardwareGroup = group
            };
            new TCPIPConnection("10.1.2.3", 5005) { ConnectionType = ConnectionType.TcpIp, DnsAddress = "", Hardware = hardware };
            db.HardwareGroups.InsertOnSubmit(group);
            db.SubmitChanges();
        }
        using (var db = new EOSDB(EosdbFixture.Eosdb))
        {
            Assert.Equal(12, db.GetDeviceIdByIp(" 10.1.2.3 "));
            Assert.Equal(0, db.GetDeviceIdByIp("10.9.9.9"));
            Assert.Equal(5005, db.GetTerminalPort("SER-1", 12));
            Assert.Equal(5005, db.GetHardwarePortBySerial("SER-1"));
            Assert.True(db.IsClientRequesterAndActive("10.1.2.3"));
            Assert.True(db.IsClientRequesterAndActive("SER-1", 7));
            // an unknown address may connect; an unknown serial may not
            Assert.True(db.IsClientRequesterAndActive("10.9.9.9"));
            Assert.False(db.IsClientRequesterAndActive("SER-2", 7));
        }
    }

    [Fact]
    public void ServiceUserLogsInWithNamePasswordAndActiveState()
    {
        int userId;
        using (var db = new EOSDB(EosdbFixture.Eosdb))
        {
            var user = new User { UserName = "operator", UserPassword = "secret", UserType = UserType.ServiceManager,
                                  IsActive = true, LastLoginDateTime = DateTime.Now, MultiServiceSettingId = 1 };
            db.Users.InsertOnSubmit(user);
            db.SubmitChanges();
            userId = user.UserId;
        }
        using (var db = new EOSDB(EosdbFixture.Eosdb))
        {
            Assert.Equal(userId, db.GetServiceUser("operator", "secret", true).UserId);
            Assert.Null(db.GetServiceUser("operator", "wrong", true));
            Assert.Null(db.GetServiceUser("operator", "secret", false));
        }
    }

    [Fact]
    public void EntityModelSavesAJobWithItsCardsAndLoadsThemBack()
    {
        using (var entities = EntityContextModel.CreateBrirariaServiceModel(EosdbFixture.Eosdb))
        {
            var job = new SendValidCardsJobs { Name = "cards-1", CreateOn = DateTime.Now, Status = 1 };
            job.SendJobsCardsList.Add(new SendJobsCardsList { CardNumber = "0000001234" });
            entities.SendValidCardsJobs.AddObject(job);
            entities.SaveChanges();
            Assert.True(job.SendJobId > 0);
        }
        using (var entities = EntityContextModel.CreateBrirariaServiceModel(EosdbFixture.Eosdb))
        {
            var job = entities.SendValidCardsJobs.Where(n => n.Name == "cards-1").ToList().Single();
            job.SendJobsCardsList.Load();
            Assert.Equal("0000001234", job.SendJobsCardsList.Single().CardNumber.Trim());
        }
    }

    [Fact]
    public void EntityModelFindsARecordWrittenThroughEOSDBByItsDateParts()
    {
        var time = new DateTime(2024, 3, 5, 8, 15, 0);
        using (var db = new EOSDB(EosdbFixture.Eosdb))
        {
            db.ClockRecords.InsertOnSubmit(new ClockRecord { HardwareGroupId = 1, HardwareId = 1, HardwareAddress = 1,
                HardwareCode = 7, RecordId = 1001, RecordDateTime = time, RecordRawData = "0000001234", ReadPointer = -1 });
            db.SubmitChanges();
        }
        using (var entities = EntityContextModel.CreateBrirariaServiceModel(EosdbFixture.Eosdb))
        {
            var record = entities.ClockRecord.Where(rec => rec.RecordDateTime.Year == time.Year &&
                rec.RecordDateTime.Month == time.Month && rec.RecordDateTime.Day == time.Day &&
                rec.RecordDateTime.Hour == time.Hour && rec.RecordDateTime.Minute == time.Minute).ToList().Single();
            Assert.Equal(1001, record.RecordId);
            Assert.False(record.Limited);
        }
    }

    [Fact]
    public void AStatementThatCannotRunReachesTheCallerAsSqlException()
    {
        // DBInstaller lets this one through to the installer, which rolls back
        Assert.Throws<SqlException>(() => EosdbFixture.ExecuteSql("master", "Create Database EOSDB Collate ARABIC_CI_AS "));
        using (var db = new EOSDB(EosdbFixture.Eosdb))
            Assert.Throws<SqlException>(() => db.ExecuteCommand("UPDATE NoSuchTable SET Id = 1"));
    }
}
