using System;
using System.Collections.Generic;
using System.Linq;
using BRIRARIA.DataAccessLayer.Hardware;
using ClockStandIn;
using Xunit;

// Clocks in client (push) mode: MultiServiceSetting.ClockPushDatas names the listener of each kind on a free port, and
// each clock is defined in EOSDB as a client requester with its serial; the clocks are ClockStandIns that connect out.
public class PushedRecordsFixture : ServiceFixture
{
    public readonly int StShinePort = FreePort();
    public int StShineId;
    private readonly List<ClockServer> _clocks = new List<ClockServer>();

    protected override void Define(EOSDB db, HardwareGroup group)
    {
        db.MultiServiceSettings.Single(s => s.Id == 1).ClockPushDatas = $"StShine:true:{StShinePort}";
        StShineId = AddPushClock(db, group, "PushedStShine", HardwareTypes.StShine, "5500660077", "StShine", 2001, "127.0.0.1", StShinePort);
    }

    private int AddPushClock(EOSDB db, HardwareGroup group, string name, HardwareTypes type, string serial, string model, long record,
        string host, int port)
    {
        var data = new ClockData { Serial = serial, Model = model, Firmware = "2.1" };
        data.Records.Add(new ClockStandIn.ClockRecord { Id = record, Time = new DateTime(2024, 3, 1, 7, 55, 0), IO = "in" });
        var clock = new ClockServer(data);
        clock.Start(0);
        _clocks.Add(clock);
        var id = AddClock(db, group, name, clock.Port, null, type, serial);
        db.Hardwares.Single(h => h.HardwareId == id).IsClientRequester = true;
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
}
