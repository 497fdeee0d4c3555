using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using BRIRARIA.Utils;
using Xunit;

// A push terminal's session (what LogServer hands each accepted connection to): NUL-terminated XML messages in,
// a reply for each, and the service's callbacks.
public class TerminalTests
{
    private const string Head = "<?xml version=\"1.0\"?><Message><TerminalType>ESeye</TerminalType><TerminalID>3</TerminalID><DeviceSerialNo>S1234</DeviceSerialNo>";

    private static List<string> ReadReplies(NetworkStream stream, int count)
    {
        stream.ReadTimeout = 10000;
        var replies = new List<string>();
        var current = new List<byte>();
        while (replies.Count < count)
        {
            int b = stream.ReadByte();
            if (b < 0) break;
            if (b == 0) { replies.Add(Encoding.ASCII.GetString(current.ToArray())); current.Clear(); }
            else current.Add((byte)b);
        }
        return replies;
    }

    [Fact]
    public void ReportsATimeLogAndAKeepAliveAndRepliesToEach()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var timeLogs = new BlockingCollection<object[]>();
        var pings = new BlockingCollection<object[]>();
        using (var device = new TcpClient())
        {
            device.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            var terminal = new Terminal(
                (type, id, serial, trans, time, user, door, status, verify, job, antipass, photo, temperature, ip, port) =>
                {
                    timeLogs.Add(new object[] { type, id, serial, trans, time, user, door, status, verify, job, antipass, photo, temperature, ip, port });
                    return true;
                },
                null, null,
                (type, id, serial, trans, ip, port) => pings.Add(new object[] { type, id, serial, trans, ip, port }),
                null);
            terminal.EstablishConnect(listener.AcceptTcpClient());
            listener.Stop();

            var timeLog = Head + "<Event>TimeLog</Event><TransID>41</TransID><Year>2024</Year><Month>3</Month><Day>5</Day>" +
                          "<Hour>8</Hour><Minute>15</Minute><Second>30</Second><UserID>1234</UserID><DoorID>1</DoorID>" +
                          "<AttendStat>DutyOn</AttendStat><VerifMode>FP</VerifMode><JobCode>7</JobCode><APStat>None</APStat>" +
                          "<Photo>Yes</Photo><LogImage>AQID</LogImage><BodyTemperature100>3650</BodyTemperature100></Message>";
            var keepAlive = Head + "<Event>KeepAlive</Event><TransID>42</TransID></Message>";
            var stream = device.GetStream();
            // the keep-alive comes in two pieces: the session keeps the first until its end arrives
            var first = Encoding.ASCII.GetBytes(timeLog + "\0" + keepAlive.Substring(0, 60));
            var second = Encoding.ASCII.GetBytes(keepAlive.Substring(60) + "\0");
            stream.Write(first, 0, first.Length);
            System.Threading.Thread.Sleep(200);
            stream.Write(second, 0, second.Length);

            Assert.Equal(new[]
            {
                "<?xml version=\"1.0\"?><Message><Request>UploadedLog</Request><TransID>41</TransID></Message>",
                "<?xml version=\"1.0\"?><Message><Request>KeptAlive</Request><TransID>42</TransID></Message>"
            }, ReadReplies(stream, 2));

            var devicePort = ((IPEndPoint)device.Client.LocalEndPoint).Port;
            Assert.True(timeLogs.TryTake(out var log, 5000));
            Assert.Equal(new object[] { "ESeye", 3, "S1234", 41, new DateTime(2024, 3, 5, 8, 15, 30), 1234L, 1, "DutyOn", "FP", 7, "None",
                                        new byte[] { 1, 2, 3 }, 3650, "127.0.0.1", devicePort }, log);
            Assert.True(pings.TryTake(out var ping, 5000));
            Assert.Equal(new object[] { "ESeye", 3, "S1234", 42, "127.0.0.1", devicePort }, ping);
            terminal.Dispose();
        }
    }
}
