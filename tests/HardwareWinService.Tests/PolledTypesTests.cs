using System;
using System.Linq;
using BRIRARIA.DataAccessLayer.Hardware;
using PwClockStandIn;
using Xunit;

// A PW clock (PW1500 over TCP/IP, a PwClockStandIn on loopback) defined in EOSDB beside the clocks the service polls.
public class PolledTypesFixture : ServiceFixture
{
    public PwClockServer PwClock;
    public int PwClockId;

    protected override void Define(EOSDB db, HardwareGroup group)
    {
        var data = new PwClockData { Serial = 4711 };
        data.Add(new PwRecord { Card = 2001, Time = new DateTime(2024, 3, 1, 7, 55, 0), Flags = 9 });
        data.Add(new PwRecord { Card = 2002, Time = new DateTime(2024, 3, 1, 17, 5, 0), IoType = 1 });
        PwClock = new PwClockServer(data);
        PwClock.Start(0);
        PwClockId = AddClock(db, group, "PwGate", PwClock.Port, null, HardwareTypes.PwClock, "4711");
    }

    public override void Dispose()
    {
        base.Dispose();
        PwClock.Dispose();
    }
}

public class PolledTypesTests : IClassFixture<PolledTypesFixture>
{
    private readonly PolledTypesFixture _fixture;

    public PolledTypesTests(PolledTypesFixture fixture)
    {
        _fixture = fixture;
    }

    [Fact]
    public void PwClocksRecordsLandInClockRecordWithItsId()
    {
        var records = ServiceFixture.WaitFor(() => ServiceFixture.RecordsOf(_fixture.PwClockId), r => r.Count >= 2, 90);

        Assert.Equal(new long[] { 2001, 2002 }, records.Select(r => r.RecordId));
        Assert.Equal(new DateTime(2024, 3, 1, 17, 5, 0), records[1].RecordDateTime);
        Assert.Contains("03011705", records[1].RecordRawData);
    }
}
