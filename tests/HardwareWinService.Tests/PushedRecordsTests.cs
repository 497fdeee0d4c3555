using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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

    public static List<BRIRARIA.DataAccessLayer.Hardware.ClockRecord> WaitForRecordsOf(int hardwareId) =>
        WaitFor(() => RecordsOf(hardwareId), r => r.Count > 0, 150);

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
        var record = PushedRecordsFixture.WaitForRecordsOf(_fixture.StShineId).Single();

        Assert.Equal(2001, record.RecordId);
        Assert.Equal(new DateTime(2024, 3, 1, 7, 55, 0), record.RecordDateTime);
    }

    [Fact]
    public void SupremaClockThatConnectsToTheBssdkServerIsReadOverThatConnection()
    {
        Assert.Equal(4001, PushedRecordsFixture.WaitForRecordsOf(_fixture.SupremaId).Single().RecordId);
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

// The push kinds that find their clock by its address: a Face122 terminal (its time logs to the LogServer port) and the
// ClockTools hand-off of a polled clock (defined at "localhost", so that no other clock shares its address).
public class PushedTerminalsFixture : ServiceFixture
{
    public readonly int Face122Port = FreePort(), ClockToolsPort = FreePort();
    public int ToolsClockId;
    public ClockServer Face122, ToolsClock;

    protected override void Define(EOSDB db, HardwareGroup group)
    {
        db.MultiServiceSettings.Single(s => s.Id == 1).ClockPushDatas = $"Face122:true:{Face122Port},ClockTools:true:{ClockToolsPort}";
        Face122 = new ClockServer(new ClockData { Serial = "9900110022", Model = "Face122", DeviceId = 5 });
        Face122.Start(0);
        var face122Id = AddClock(db, group, "PushedFace122", Face122.Port, null, HardwareTypes.Face122, "9900110022");
        var face122 = db.Hardwares.Single(h => h.HardwareId == face122Id);
        face122.IsClientRequester = true;
        face122.DeviceId = 5;

        var data = new ClockData { Serial = "1212121212", Model = "StShine" };
        data.Records.Add(new ClockStandIn.ClockRecord { Id = 7001, Time = new DateTime(2024, 3, 1, 7, 55, 0), IO = "in" });
        ToolsClock = new ClockServer(data);
        ToolsClock.Start(0);
        ToolsClockId = AddClock(db, group, "ToolsClock", ToolsClock.Port, null, HardwareTypes.StShine, "1212121212");
        ((BRIRARIA.DataAccessLayer.Hardware.TCPIPConnection)db.Hardwares.Single(h => h.HardwareId == ToolsClockId).Connections[0]).IPAddress = "localhost";
    }

    /// <summary>One request of ClockTools ("address&amp;connect&amp;timeout") and the service's answer.</summary>
    public string ClockTools(string request)
    {
        using (var client = new TcpClient("127.0.0.1", ClockToolsPort))
        {
            var bytes = Encoding.ASCII.GetBytes(request + "\0");
            client.GetStream().Write(bytes, 0, bytes.Length);
            var answer = new byte[100];
            return Encoding.ASCII.GetString(answer, 0, client.GetStream().Read(answer, 0, answer.Length));
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        Face122.Dispose();
        ToolsClock.Dispose();
    }
}

public class PushedTerminalsTests : IClassFixture<PushedTerminalsFixture>
{
    private readonly PushedTerminalsFixture _fixture;

    public PushedTerminalsTests(PushedTerminalsFixture fixture)
    {
        _fixture = fixture;
    }

    [Fact]
    public void Face122TerminalsTimeLogIsAcknowledgedAndTheLicenceRuleRefusesItsThread()
    {
        // the service opens the LogServer on a thread of its own
        using (var terminal = ServiceFixture.WaitFor(() =>
               {
                   try { return new TcpClient("127.0.0.1", _fixture.Face122Port); }
                   catch (SocketException) { return null; }
               }, t => t != null))
        {
            var message = Encoding.ASCII.GetBytes("<?xml version=\"1.0\"?><Message><TerminalType>Face122</TerminalType><TerminalID>5</TerminalID>" +
                "<DeviceSerialNo>9900110022</DeviceSerialNo><TransID>1</TransID><Event>TimeLog</Event><Year>2024</Year><Month>3</Month>" +
                "<Day>1</Day><Hour>7</Hour><Minute>55</Minute><Second>0</Second><UserID>8001</UserID><VerifMode>FP</VerifMode></Message>\0");
            terminal.GetStream().Write(message, 0, message.Length);
            var reply = new byte[200];
            Assert.Contains("<Request>UploadedLog</Request><TransID>1</TransID>", Encoding.ASCII.GetString(reply, 0, terminal.GetStream().Read(reply, 0, reply.Length)));

            var log = ServiceFixture.WaitFor(() => _fixture.Log.ToList(), l => l.Any(m => m.Contains("does not permit PushedFace122")));
            Assert.Contains(log, m => m.Contains("does not permit PushedFace122"));
        }
    }

    [Fact]
    public void ClockToolsHoldsAPolledClocksReadingUntilItReleasesTheClock()
    {
        PushedRecordsFixture.WaitForRecordsOf(_fixture.ToolsClockId);
        Assert.Equal("Found", _fixture.ClockTools("localhost&true&1"));
        Thread.Sleep(1500); // the service hands the request to the clock's thread half a second after its answer
        lock (_fixture.ToolsClock.Clock)
            _fixture.ToolsClock.Clock.Records.Add(new ClockStandIn.ClockRecord { Id = 7002, Time = new DateTime(2024, 3, 1, 8, 55, 0), IO = "out" });
        Thread.Sleep(5000);
        Assert.Single(PushedRecordsFixture.WaitForRecordsOf(_fixture.ToolsClockId));

        Assert.Equal("Found", _fixture.ClockTools("localhost&false&0"));
        var records = ServiceFixture.WaitFor(() => ServiceFixture.RecordsOf(_fixture.ToolsClockId), r => r.Count == 2);
        Assert.Equal(7002, records.Max(r => r.RecordId));
    }
}

// A Virdi terminal connecting to the Virdi server (stubs/UCSAPICOMLib), found by its address: the only clock at 127.0.0.1.
public class PushedVirdiFixture : ServiceFixture
{
    public readonly int VirdiPort = FreePort();
    public int VirdiId;
    public ClockServer Virdi;

    protected override void Define(EOSDB db, HardwareGroup group)
    {
        db.MultiServiceSettings.Single(s => s.Id == 1).ClockPushDatas = $"Virdi:true:{VirdiPort}";
        var data = new ClockData { Serial = "3434343434", Model = "Virdi", DeviceId = 7 };
        data.Records.Add(new ClockStandIn.ClockRecord { Id = 9001, Time = new DateTime(2024, 3, 1, 7, 50, 0), IO = "in" });
        Virdi = new ClockServer(data);
        Virdi.Start(0);
        VirdiId = AddClock(db, group, "PushedVirdi", Virdi.Port, null, HardwareTypes.Virdi, "3434343434");
        Virdi.StartPush("127.0.0.1", VirdiPort);
    }

    public override void Dispose()
    {
        base.Dispose();
        Virdi.Dispose();
    }
}

public class PushedVirdiTests : IClassFixture<PushedVirdiFixture>
{
    private readonly PushedVirdiFixture _fixture;

    public PushedVirdiTests(PushedVirdiFixture fixture)
    {
        _fixture = fixture;
    }

    [Fact]
    public void VirdiTerminalsAccessLogLandsWithItsClocksId()
    {
        Assert.Equal(9001, PushedRecordsFixture.WaitForRecordsOf(_fixture.VirdiId).Single().RecordId);
    }
}
