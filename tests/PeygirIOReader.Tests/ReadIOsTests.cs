using System;
using System.Net;
using System.Net.Sockets;
using ClockStandIn;
using Xunit;

namespace PeygirIOReader.Tests
{
    public class ReadIOsTests
    {
        [Fact]
        public void ReadIOs_SetsTheClockToPcTimeAndListsTheInAndOutLogs()
        {
            var clock = new ClockData { TimeOffset = TimeSpan.FromDays(-400) };
            clock.Records.Add(new ClockRecord { Id = 1001, Time = new DateTime(2024, 3, 1, 7, 55, 0), IO = "in", Verify = "finger" });
            clock.Records.Add(new ClockRecord { Id = 1002, Time = new DateTime(2024, 3, 1, 17, 5, 9), IO = "out", Verify = "card" });
            clock.Records.Add(new ClockRecord { Id = 1003, Time = new DateTime(2024, 3, 2, 8, 0, 0) });
            using (var server = new ClockServer(clock))
            {
                server.Start(0);

                var ios = new ZKTeco("127.0.0.1", server.Port).ReadIOs();

                Assert.Equal(new object[] { "1001 20240301 075500 001 000 1 000", "1002 20240301 170509 002 001 1 000" }, ios.ToArray());
                Assert.InRange((clock.Now - DateTime.Now).Duration(), TimeSpan.Zero, TimeSpan.FromSeconds(5));
            }
        }

        [Fact]
        public void ReadIOs_ReturnsNullWhenTheClockDoesNotAnswer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Assert.Null(new ZKTeco("127.0.0.1", port).ReadIOs());
        }
    }
}
