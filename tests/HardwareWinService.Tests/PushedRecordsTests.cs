using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BRIRARIA.DataAccessLayer.Hardware;
using ClockStandIn;
using Xunit;

// Clocks in client (push) mode: MultiServiceSetting.ClockPushDatas names the listener of each kind on a free port, and
// each clock is defined in EOSDB as a client requester with its serial; the clocks are ClockStandIns that connect out.
public class PushedRecordsFixture : ServiceFixture
{
    public readonly int StShinePort = FreePort(), FaceZPort = FreePort(), SupremaPort = FreePort();
    public int StShineId, FaceZId, SupremaId;
    private readonly List<ClockServer> _clocks = new List<ClockServer>();

    protected override void Define(EOSDB db, HardwareGroup group)
    {
        db.MultiServiceSettings.Single(s => s.Id == 1).ClockPushDatas = $"StShine:true:{StShinePort},FaceZ:true:{FaceZPort},Supreama:true:{SupremaPort}";
        StShineId = AddPushClock(db, group, "PushedStShine", HardwareTypes.StShine, "5500660077", "StShine", 2001, "127.0.0.1", StShinePort);
        FaceZId = AddPushClock(db, group, "PushedFaceZ", HardwareTypes.StFaceZ, "6600770088", "StFace160", 3001, null, 0);
        SupremaId = AddPushClock(db, group, "PushedSuprema", HardwareTypes.BioLiteNet, "7700880099", "BioLiteNet", 4001, "127.0.0.1", SupremaPort);
    }

    private int AddPushClock(EOSDB db, HardwareGroup group, string name, HardwareTypes type, string serial, string model, long record,
        string host, int port)
    {
        var data = new ClockData { Serial = serial, Model = model, Firmware = "2.1", DeviceId = 30 + _clocks.Count };
        data.Records.Add(new ClockStandIn.ClockRecord { Id = record, Time = new DateTime(2024, 3, 1, 7, 55, 0), IO = "in" });
        var clock = new ClockServer(data);
        clock.Start(0);
        _clocks.Add(clock);
        var id = AddClock(db, group, name, clock.Port, null, type, serial);
        var hardware = db.Hardwares.Single(h => h.HardwareId == id);
        hardware.IsClientRequester = true;
        hardware.HardwareCode = data.DeviceId;
        if (host != null)
            clock.StartPush(host, port);
        return id;
    }

    public static List<BRIRARIA.DataAccessLayer.Hardware.ClockRecord> RecordsOf(int hardwareId) => WaitFor(() =>
    {
        using (var db = new EOSDB(Eosdb))
            return db.ClockRecords.Where(r => r.HardwareId == hardwareId).ToList();
    }, r => r.Count > 0, 150);

    public override void Dispose()
    {
        base.Dispose();
        _clocks.ForEach(c => c.Dispose());
    }
}

public class PushedRecordsTests : IClassFixture<PushedRecordsFixture>
{
    private readonly PushedRecordsFixture _fixture;

    public PushedRecordsTests(PushedRecordsFixture fixture)
    {
        _fixture = fixture;
    }

    [Fact]
    public void StShineClockThatConnectsIsReadOverItsConnection()
    {
        var record = PushedRecordsFixture.RecordsOf(_fixture.StShineId).Single();

        Assert.Equal(2001, record.RecordId);
        Assert.Equal(new DateTime(2024, 3, 1, 7, 55, 0), record.RecordDateTime);
    }

    [Fact]
    public void SupremaClockThatConnectsToTheBssdkServerIsReadOverThatConnection()
    {
        Assert.Equal(4001, PushedRecordsFixture.RecordsOf(_fixture.SupremaId).Single().RecordId);
    }

    [Fact]
    public void FaceZClockIsAnsweredEachTimeItAsksAndTheLicenceRuleRefusesItsThread()
    {
        using (var web = new WebClient())
            for (var i = 0; i < 2; i++)
                Assert.StartsWith("GET OPTION FROM: 6600770088", web.DownloadString($"http://127.0.0.1:{_fixture.FaceZPort}/iclock/cdata?SN=6600770088"));

        var log = ServiceFixture.WaitFor(() => _fixture.Log.ToList(), l => l.Any(m => m.Contains("does not permit PushedFaceZ")));
        Assert.Contains(log, m => m.Contains("does not permit PushedFaceZ"));
    }
}
