using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BRIRARIA.DataAccessLayer.Hardware;
using BRIRARIA.Hardware.WinService;
using BRIRARIA.Utils.Service;
using ClockStandIn;
using Xunit;
using EntityContextModel = BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.EntityContextModel;
using User = BRIRARIA.DataAccessLayer.Hardware.User;

// Clocks for the service's clock jobs, each a ClockStandIn: one for the auto-recovery, two StShine clocks (one an StElite) with their own
// firmware update in the window, and one of each type whose records the thread deletes at the set time (now); an update
// of the service (a newer version, its zip) in Settings, started as WinService.OnStart starts it.
public class ClockJobsFixture : ServiceFixture
{
    public readonly List<ClockServer> Clocks = new List<ClockServer>();
    public ClockData RecoveryClock;
    public int RecoveryId;
    public readonly Dictionary<int, ClockData> UpdatedClocks = new Dictionary<int, ClockData>();
    public readonly Dictionary<int, int> UpdateSettingOf = new Dictionary<int, int>();
    public readonly Dictionary<HardwareTypes, int> DeletingIds = new Dictionary<HardwareTypes, int>();
    public readonly Dictionary<HardwareTypes, ClockData> DeletingClocks = new Dictionary<HardwareTypes, ClockData>();
    public static readonly string ServiceFolder = Path.GetDirectoryName(typeof(ClockJobsFixture).Assembly.Location);

    public ClockJobsFixture()
    {
        Service.SetServiceVersionInDb();
        Service.AutoUpdate();
    }

    private int Add(EOSDB db, HardwareGroup group, string name, HardwareTypes type, ClockData data)
    {
        var clock = new ClockServer(data);
        clock.Start(0);
        Clocks.Add(clock);
        return AddClock(db, group, name, clock.Port, null, type, data.Serial);
    }

    protected override void Define(EOSDB db, HardwareGroup group)
    {
        db.Users.InsertOnSubmit(new User { UserName = "monitor", UserPassword = "secret", UserType = UserType.ServiceAdministrator, IsActive = true, MultiServiceSettingId = 1, LastLoginDateTime = DateTime.Now });

        RecoveryClock = new ClockData { Serial = "500", Model = "StShine", Firmware = "2.1" };
        RecoveryClock.Records.Add(new ClockStandIn.ClockRecord { Id = 1001, Time = new DateTime(2024, 3, 1, 8, 0, 0) });
        RecoveryId = Add(db, group, "Recovery", HardwareTypes.StShine, RecoveryClock);

        for (var i = 0; i < 2; i++)
        {
            var elite = i == 1;   // an StElite clock, last updated to version 20 after an earlier update to 30
            var data = new ClockData { Serial = elite ? "12510001" : "60" + i, Model = "StShine", Firmware = "2.1" };
            var id = Add(db, group, "Updated" + i, HardwareTypes.StShine, data);
            var setting = new HardwareUpdateSetting { HardwareTypesName = elite ? "StElite_S1" : "STSHINE", UpdateStartTime = "00:00", UpdateEndTime = "23:59",
                UpdateFileName = "program.bin", UpdateFileBytes = new byte[1000], LastFirmwareVersion = 30, Status = true, HardwareSelectedCount = 1 };
            db.HardwareUpdateSettings.InsertOnSubmit(setting);
            db.SubmitChanges();
            var detail = new HardwareUpdateSetting_Detail { HardwareUpdateSetting_Id = setting.Id, HardwareId = id };
            db.HardwareUpdateSetting_Details.InsertOnSubmit(detail);
            db.SubmitChanges();
            using (var entities = EntityContextModel.CreateBrirariaServiceModel(Eosdb))
                foreach (var used in elite ? new[] { 30, 20 } : new int[0])
                {
                    entities.HardwareUpdateSetting_Detail_History.AddObject(new BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.HardwareUpdateSetting_Detail_History
                        { HardwareUpdateSetting_Id = setting.Id, HardwareUpdateSettingDetail_Id = detail.Id, HardwareId = id, UsedFirmwareVersion = used, LastUpdateDateTime = DateTime.Now.AddDays(-used), Status = true });
                    entities.SaveChanges();
                }
            UpdatedClocks[id] = data;
            UpdateSettingOf[id] = setting.Id;
        }

        var models = new Dictionary<HardwareTypes, string>
            { { HardwareTypes.StFaceZ, "StFace120" }, { HardwareTypes.StFace, "StFace3500" }, { HardwareTypes.EClock, "EClock" }, { HardwareTypes.Face122, "Face122" } };
        foreach (var model in models)
        {
            var data = new ClockData { Serial = "70" + (int)model.Key, Model = model.Value, Firmware = "1.0" };
            data.Records.Add(new ClockStandIn.ClockRecord { Id = 3001, Time = new DateTime(2024, 3, 1, 8, 0, 0) });
            data.Records.Add(new ClockStandIn.ClockRecord { Id = 3002, Time = new DateTime(2024, 3, 1, 17, 0, 0) });
            var id = Add(db, group, model.Value, model.Key, data);
            db.Hardwares.Single(h => h.HardwareId == id).Face120_160DeleteRecTime = DateTime.Now.ToString("HH:mm");
            DeletingIds[model.Key] = id;
            DeletingClocks[model.Key] = data;
        }

        var zip = new Ionic.Zip.ZipFile();
        zip.AddEntry("UpdateProbe.txt", "version 1.0");
        var bytes = new MemoryStream();
        zip.Save(bytes);
        var settings = db.DBSettings.First();
        settings.UpdateVersion = "1.0.0.0";
        settings.UpdateServiceData = bytes.ToArray();
        settings.UpdateHasPermission = true;
    }

    protected override void Grant(ApplicationLock applicationLock)
    {
        typeof(ApplicationLock).GetProperty("HasDumpStFace_120_160").SetValue(applicationLock, true);
    }

    public override void Dispose()
    {
        base.Dispose();
        Clocks.ForEach(c => c.Dispose());
        File.Delete(Path.Combine(ServiceFolder, "UpdateProbe.txt"));
        if (Directory.Exists(Path.Combine(ServiceFolder, "Update")))
            Directory.Delete(Path.Combine(ServiceFolder, "Update"), true);
    }
}

public class ClockJobsTests : IClassFixture<ClockJobsFixture>
{
    private readonly ClockJobsFixture _fixture;

    public ClockJobsTests(ClockJobsFixture fixture)
    {
        _fixture = fixture;
    }

    [Fact]
    public void AfterAnEmptyRecoveryTheClockIsReadWholeAgain()
    {
        ServiceFixture.WaitFor(() => ServiceFixture.RecordsOf(_fixture.RecoveryId), r => r.Count == 1);
        using (var client = new MonitorClient(_fixture.ServicePort, "monitor", "secret"))
            client.Send(new SocketRecord { SocketRecordType = SocketRecordType.BackupAutoRestoreRealtime, CipherData = client.Cipher,
                Data = new HardwareDataRecord { HardwareId = _fixture.RecoveryId, DateTime = new DateTime(2024, 5, 1) }.ToString() });
        Thread.Sleep(3000);
        lock (_fixture.RecoveryClock)
            _fixture.RecoveryClock.Records.Add(new ClockStandIn.ClockRecord { Id = 1002, Time = new DateTime(2024, 3, 2, 8, 0, 0) });

        Assert.Contains(ServiceFixture.WaitFor(() => ServiceFixture.RecordsOf(_fixture.RecoveryId), r => r.Count == 2, 30), r => r.RecordId == 1002);
    }

    [Fact]
    public void TwoClocksInTheirUpdateWindowAreBothUpdatedEachWithItsHistoryRow()
    {
        var history = ServiceFixture.WaitFor(() =>
        {
            using (var db = new EOSDB(ServiceFixture.Eosdb))
                return db.HardwareUpdateSetting_Detail_Histories.ToList();
        }, h => h.Count >= 4);

        Assert.All(_fixture.UpdatedClocks.Values, c => Assert.Equal(1000, c.Upgrades["program"]));
        Assert.Equal(_fixture.UpdateSettingOf.OrderBy(s => s.Key), history.OrderBy(h => h.Id).Skip(2).Select(h => new KeyValuePair<int, int>(h.HardwareId, h.HardwareUpdateSetting_Id)).OrderBy(s => s.Key));
        Assert.All(history, h => Assert.True(h.Status));
    }

    [Theory]
    [InlineData(HardwareTypes.StFaceZ)]
    [InlineData(HardwareTypes.StFace)]
    [InlineData(HardwareTypes.EClock)]
    [InlineData(HardwareTypes.Face122)]
    public void AtTheSetTimeTheReadRecordsAreDeletedFromTheClock(HardwareTypes type)
    {
        var id = _fixture.DeletingIds[type];
        var deleted = ServiceFixture.WaitFor(() =>
        {
            using (var db = new EOSDB(ServiceFixture.Eosdb))
                return db.Hardwares.Single(h => h.HardwareId == id).LastDeleteRecordDateTime;
        }, d => d != null);

        Assert.Equal(DateTime.Today, deleted);
        Assert.Empty(_fixture.DeletingClocks[type].Records);
        Assert.Equal(2, ServiceFixture.RecordsOf(id).Count);
    }

    [Fact]
    public void ANewerServiceIsExtractedAndTheUpdaterPutsItOverTheService()
    {
        var probe = Path.Combine(ClockJobsFixture.ServiceFolder, "UpdateProbe.txt");
        ServiceFixture.WaitFor(() => File.Exists(probe), e => e, 30);

        Assert.Equal("version 1.0", File.ReadAllText(probe));
        Assert.Empty(Directory.GetFiles(Path.Combine(ClockJobsFixture.ServiceFolder, "Update", "Service_Extracted")));
        using (var db = new EOSDB(ServiceFixture.Eosdb))
            Assert.Equal(typeof(ClockJobsFixture).Assembly.GetName().Version.ToString(), db.DBSettings.First().ServiceVersion);
    }
}
