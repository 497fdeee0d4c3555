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

// Three clocks defined in EOSDB: one served by a ClockStandIn with three records, one where nothing listens, one whose
// read schedule is not due.
public class PolledClocksFixture : ServiceFixture
{
    public ClockServer Clock;
    public ClockData ClockData;
    public int PolledId, UnreachableId, NotDueId;

    protected override void Define(EOSDB db, HardwareGroup group)
    {
        ClockData = new ClockData { Serial = "1100220033", Model = "StShine", Firmware = "2.1" };
        for (var i = 0; i < 3; i++)
            ClockData.Records.Add(new ClockStandIn.ClockRecord { Id = 1001 + i, Time = new DateTime(2024, 3, 1, 8, i, 0), IO = i == 2 ? "out" : "in" });
        Clock = new ClockServer(ClockData);
        Clock.Start(0);

        PolledId = AddClock(db, group, "Polled", Clock.Port, null);
        UnreachableId = AddClock(db, group, "Unreachable", FreePort(), null);
        db.Users.InsertOnSubmit(new User { UserName = "monitor", UserPassword = "secret", UserType = UserType.ServiceAdministrator, IsActive = true, MultiServiceSettingId = 1, LastLoginDateTime = DateTime.Now });
        NotDueId = AddClock(db, group, "NotDue", Clock.Port,
            new HardwareReadSchedule { ScheduleName = "Daily", ScheduleType = ScheduleType.Daily, StartTime = "00:00", Duration = "23:59",
                UntilComplete = true, Data1 = 127, LastRunDateTime = DateTime.Now });
    }

    public override void Dispose()
    {
        base.Dispose();
        Clock.Dispose();
    }
}

public class HardwareServiceTests : IClassFixture<PolledClocksFixture>
{
    private readonly PolledClocksFixture _fixture;

    public HardwareServiceTests(PolledClocksFixture fixture)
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
        var records = ServiceFixture.WaitFor(() => ServiceFixture.RecordsOf(_fixture.PolledId), r => r.Count >= 3);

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
        using (var monitor = new MonitorClient(_fixture.ServicePort, "monitor", "secret"))
        {
            monitor.Send(new SocketRecord { SocketRecordType = SocketRecordType.GetHardwares, CipherData = monitor.Cipher });
            Assert.Contains("Polled", monitor.Next(SocketRecordType.GetHardwares).Data);

            monitor.Send(new SocketRecord { SocketRecordType = SocketRecordType.GetDateTime, CipherData = monitor.Cipher, Data = new HardwareDataRecord { HardwareId = _fixture.PolledId }.ToString() });
            HardwareDataRecord state = null;
            while (state?.HardwareState != HardwareState.GetDateTime)
                Assert.True(HardwareDataRecord.TryPars(monitor.Next(SocketRecordType.HardwareDataRecord).Data, out state));
            Assert.InRange((state.DateTime - DateTime.Now).Duration(), TimeSpan.Zero, TimeSpan.FromMinutes(1));
        }
    }
}
