using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using BRIRARIA.Utils;
using BRIRARIA.Utils.Hardware;
using BrirariaClocks;
using ixreRel;
using PwClockStandIn;
using Xunit;
using Dal = BRIRARIA.DataAccessLayer.Hardware;

namespace IxreRel.Tests
{
    public class PwClockTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "IxreRelTests" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        private readonly PwClockData clock = new PwClockData { Serial = 4711 };
        private readonly PwClockServer server;

        public PwClockTests()
        {
            Directory.CreateDirectory(folder);
            server = new PwClockServer(clock);
            server.Start(0);
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
        }

        private static BRIRARIA.Utils.PwClock CreateFromHardwareRow(int port, int readTimeout)
        {
            var row = new Dal.Hardware { HardwareType = Dal.HardwareTypes.PwClock, DeviceId = 3 };
            row.Connections.Add(new Dal.TCPIPConnection
            {
                ConnectionType = Dal.ConnectionType.TCPIP, IPAddress = "127.0.0.1", PortNumber = port, ReadTimeout = readTimeout, WriteTimeout = 1000
            });
            return (BRIRARIA.Utils.PwClock)HardwareFactory.CreateHardware(row);
        }

        [Fact]
        public void TestsTheLinkAndReadsStatusAndSerial()
        {
            clock.Now = new DateTime(2023, 5, 6, 7, 8, 9);
            var pw = CreateFromHardwareRow(server.Port, 1000);

            Assert.True(pw.TestConnection(false, false));
            Assert.Equal("4711", pw.GetSerial());
            Assert.InRange(pw.GetDateTime() - new DateTime(2023, 5, 6, 7, 8, 9), TimeSpan.Zero, TimeSpan.FromSeconds(5));
        }

        [Fact]
        public void AClockNamedOnlyByItsDnsAddressIsReached()
        {
            var row = new Dal.Hardware { HardwareType = Dal.HardwareTypes.PwClock, DeviceId = 3 };
            row.Connections.Add(new Dal.TCPIPConnection(null, server.Port)
            {
                ConnectionType = Dal.ConnectionType.TCPIP, DnsAddress = "localhost", ReadTimeout = 1000, WriteTimeout = 1000
            });

            Assert.True(((BRIRARIA.Utils.PwClock)HardwareFactory.CreateHardware(row)).TestConnection(false, false));
        }

        [Fact]
        public void SetsTheClockToThePcTime()
        {
            clock.Now = new DateTime(2020, 1, 1, 0, 0, 0);
            var pw = CreateFromHardwareRow(server.Port, 1000);

            pw.SetDateTime(DateTime.Now);

            Assert.InRange((clock.Now - DateTime.Now).Duration(), TimeSpan.Zero, TimeSpan.FromSeconds(5));
        }

        [Fact]
        public void ReadsTheRecordsAsClockRecords()
        {
            clock.Add(new PwRecord { Card = 1001, Time = new DateTime(2024, 3, 1, 7, 55, 0), IoType = 0, Flags = 9 });
            clock.Add(new PwRecord { Card = 1002, Time = new DateTime(2024, 3, 1, 17, 5, 9), IoType = 3 });
            clock.Add(new PwRecord { Card = 1003, Time = new DateTime(2024, 3, 21, 9, 0, 30), IoType = 2 });
            var pw = CreateFromHardwareRow(server.Port, 1000);

            Assert.Equal(3, pw.ReadRecords(false, folder));

            var first = (ClockRecord)pw.GetRecord();
            Assert.Equal(1001, first.ID);
            Assert.Equal(new DateTime(2024, 3, 1, 7, 55, 0), first.DateTime);
            Assert.True(first.FingerPrint);
            Assert.False(first.IsMission || first.IsLeaveOfAbsence);
            pw.NextRecord();
            var second = (ClockRecord)pw.GetRecord();
            Assert.Equal(1002, second.ID);
            Assert.Equal(new DateTime(2024, 3, 1, 17, 5, 9), second.DateTime);
            Assert.True(second.IsMission);
            Assert.False(second.FingerPrint);
            pw.NextRecord();
            var third = (ClockRecord)pw.GetRecord();
            Assert.Equal(1003, third.ID);
            Assert.Equal(new DateTime(2024, 3, 21, 9, 0, 30), third.DateTime);
            Assert.True(third.IsLeaveOfAbsence);
        }

        [Fact]
        public void AnUnreachableClockTimesOutWithTheLinkError()
        {
            var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            int port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            probe.Close();
            var watch = Stopwatch.StartNew();

            Assert.False(CreateFromHardwareRow(port, 300).TestConnection(false, false));
            var status = Status();
            Assert.Equal(1001, new ixreRelClass().testLink(LinkTo(port, 300), false, ref status));
            Assert.InRange(watch.Elapsed, TimeSpan.Zero, TimeSpan.FromSeconds(10));
        }

        [Fact]
        public void AReplyWithABadChecksumIsRefused()
        {
            server.DamageSums = true;
            var status = Status();
            var watch = Stopwatch.StartNew();

            Assert.NotEqual(0, new ixreRelClass().testLink(LinkTo(server.Port, 5000), false, ref status));
            Assert.Equal(0u, status.ser);
            Assert.InRange(watch.Elapsed, TimeSpan.Zero, TimeSpan.FromSeconds(4));
        }

        private static NetTypes.LINK_PARAMS_TYPE LinkTo(int port, ushort timeout)
        {
            return new NetTypes.LINK_PARAMS_TYPE
            {
                pwIP = "127.0.0.1", pwPort = port, pcPort = 8090, chType = 6, hwType = 5, sysId = 1, sysNo = 3, maxRetry = 3,
                timeout = timeout, blkLen = 4000, textFormat = 1, saveInStructF = true, dateType = 1
            };
        }

        private static NetTypes.PW_STATUS_TYPE Status()
        {
            return new NetTypes.PW_STATUS_TYPE { dateTime = new byte[7], ver = new byte[3], biosVer = new byte[3], grpCodes = new ushort[5] };
        }
    }
}
