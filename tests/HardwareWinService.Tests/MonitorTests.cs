using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRIRARIA.DataAccessLayer.Hardware;
using BRIRARIA.Hardware.WinService;
using BRIRARIA.Utils.Service;
using ClockStandIn;
using Xunit;
using User = BRIRARIA.DataAccessLayer.Hardware.User;

// One polled clock served by a ClockStandIn, and a monitor user.
public class MonitorFixture : ServiceFixture
{
    public ClockServer Clock;
    public int ClockId;

    protected override void Define(EOSDB db, HardwareGroup group)
    {
        Clock = new ClockServer(new ClockData { Serial = "1100220033", Model = "StShine", Firmware = "2.1" });
        Clock.Start(0);
        ClockId = AddClock(db, group, "Watched", Clock.Port, null);
        db.Users.InsertOnSubmit(new User { UserName = "monitor", UserPassword = "secret", UserType = UserType.ServiceAdministrator, IsActive = true, MultiServiceSettingId = 1, LastLoginDateTime = DateTime.Now });
    }

    public override void Dispose()
    {
        base.Dispose();
        Clock.Dispose();
    }
}

public class MonitorTests : IClassFixture<MonitorFixture>
{
    private readonly MonitorFixture _fixture;

    public MonitorTests(MonitorFixture fixture)
    {
        _fixture = fixture;
    }

    [Fact]
    public void CommandsSentInOneWriteAreEachAnswered()
    {
        using (var monitor = new MonitorClient(_fixture.ServicePort, "monitor", "secret"))
        {
            var asked = new[] { SocketRecordType.GetServiceSettings, SocketRecordType.ClockModel, SocketRecordType.RequestServiceLogPath };
            monitor.Send(asked.Select(type => new SocketRecord { SocketRecordType = type, CipherData = monitor.Cipher }).ToArray());

            var answers = new Dictionary<SocketRecordType, string>();
            while (answers.Count < asked.Length)
            {
                var record = monitor.Next();
                if (asked.Contains(record.SocketRecordType))
                    answers[record.SocketRecordType] = record.Data;
            }
            Assert.Equal(Path.GetDirectoryName(typeof(HardwareService).Assembly.Location), answers[SocketRecordType.RequestServiceLogPath]);
        }
    }

    [Fact]
    public void ClockThatBecomesUnreachableGivesMonitorsItsError()
    {
        ServiceFixture.WaitFor(() => _fixture.Service.HardwareThreads.FirstOrDefault(t => t.HardwareId == _fixture.ClockId)?.LastHardwareState,
            s => s == HardwareStateType.Connected);
        using (var monitor = new MonitorClient(_fixture.ServicePort, "monitor", "secret"))
        {
            _fixture.Clock.Dispose();

            HardwareDataRecord error = null;
            while (error?.HardwareState != HardwareState.Error)
                Assert.True(HardwareDataRecord.TryPars(monitor.Next(SocketRecordType.LogRecord).Data, out error));
            Assert.Equal(_fixture.ClockId, error.HardwareId);
            Assert.False(string.IsNullOrEmpty(error.Status));
        }
    }
}
