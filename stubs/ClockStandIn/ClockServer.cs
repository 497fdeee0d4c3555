// Stand-in for a time-attendance clock: the clock's state, loaded from a clock file, and the TCP server that answers
// the text-line protocol (both described in Program.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ClockStandIn
{
    public class ClockRecord
    {
        public long Id;
        public DateTime Time;
        public string IO = "none";
        public string Verify = "none";
        public string Kind = "normal";
        public int Absence;
        public byte[] Photo;
        public bool Read;

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "id={0} time={1:yyyyMMddHHmmss} io={2} verify={3} kind={4} absence={5}",
                Id, Time, IO, Verify, Kind, Absence);
    }

    /// <summary>One clock: serial, model, time and records.</summary>
    public class ClockData
    {
        public string Serial = string.Empty;
        public string Model = string.Empty;
        public string Firmware = string.Empty;
        public int DeviceId = 1;
        public string Password;
        public TimeSpan TimeOffset;
        public readonly List<ClockRecord> Records = new List<ClockRecord>();
        public readonly Dictionary<string, string> Settings = new Dictionary<string, string>();
        public readonly Dictionary<string, int> Upgrades = new Dictionary<string, int>();

        public DateTime Now => DateTime.Now + TimeOffset;

        public static ClockData Load(string path)
        {
            var clock = new ClockData();
            int n = 0;
            foreach (string raw in File.ReadAllLines(path))
            {
                n++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                string rest = line.Substring(f[0].Length).Trim();
                try
                {
                    switch (f[0].ToLowerInvariant())
                    {
                        case "serial": clock.Serial = rest; break;
                        case "model": clock.Model = rest; break;
                        case "firmware": clock.Firmware = rest; break;
                        case "deviceid": clock.DeviceId = int.Parse(rest, CultureInfo.InvariantCulture); break;
                        case "password": clock.Password = rest; break;
                        case "time": clock.TimeOffset = ParseTime(f[1] + " " + f[2]) - DateTime.Now; break;
                        case "record": clock.Records.Add(ParseRecord(f, Path.GetDirectoryName(Path.GetFullPath(path)))); break;
                        default: throw new FormatException("unknown item " + f[0]);
                    }
                }
                catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is IOException)
                {
                    throw new FormatException(string.Format("{0}:{1}: {2}", path, n, ex.Message), ex);
                }
            }
            return clock;
        }

        private static DateTime ParseTime(string text) =>
            DateTime.ParseExact(text, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        private static ClockRecord ParseRecord(string[] f, string folder)
        {
            var record = new ClockRecord { Id = long.Parse(f[1], CultureInfo.InvariantCulture), Time = ParseTime(f[2] + " " + f[3]) };
            foreach (string token in f.Skip(4))
            {
                string word = token.ToLowerInvariant();
                if (word == "in" || word == "out" || word == "none" || word == "virtual")
                    record.IO = word;
                else if (word == "finger" || word == "card" || word == "face")
                    record.Verify = word;
                else if (word == "normal" || word == "mission" || word == "leave")
                    record.Kind = word;
                else if (word.StartsWith("absence="))
                    record.Absence = int.Parse(word.Substring(8), CultureInfo.InvariantCulture);
                else if (word.StartsWith("photo="))
                    record.Photo = File.ReadAllBytes(Path.Combine(folder, token.Substring(6)));
                else
                    throw new FormatException("unknown record field " + token);
            }
            return record;
        }
    }

    /// <summary>Serves one clock on a loopback port (and, in push mode, on a connection it opens itself).</summary>
    public class ClockServer : IDisposable
    {
        private readonly ClockData _clock;
        private TcpListener _listener;
        private volatile bool _stopped;
        private readonly List<TcpClient> _clients = new List<TcpClient>();

        public ClockServer(ClockData clock)
        {
            _clock = clock;
        }

        public ClockData Clock => _clock;
        public int Port { get; private set; }

        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        /// <summary>Connects out to host:port as a clock in client mode and answers commands there.</summary>
        public void StartPush(string host, int port)
        {
            new Thread(() =>
            {
                while (!_stopped)
                {
                    try
                    {
                        var client = new TcpClient(host, port);
                        Serve(client);
                    }
                    catch (SocketException)
                    {
                    }
                    Thread.Sleep(5000);
                }
            }) { IsBackground = true }.Start();
        }

        private void AcceptLoop()
        {
            while (!_stopped)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            lock (_clients)
                _clients.Add(client);
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                ClockRecord given = null;
                try
                {
                    string line;
                    while (!_stopped && (line = ReadLine(stream)) != null)
                    {
                        string reply;
                        try
                        {
                            lock (_clock)
                                reply = Execute(line, stream, ref given);
                        }
                        catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is ArgumentException)
                        {
                            reply = "ERR " + ex.Message;
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(reply + "\n");
                        stream.Write(bytes, 0, bytes.Length);
                        if (line.Trim().Equals("QUIT", StringComparison.OrdinalIgnoreCase))
                            break;
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
                {
                }
            }
            lock (_clients)
                _clients.Remove(client);
        }

        private static string ReadLine(Stream stream)
        {
            var bytes = new MemoryStream();
            int b;
            while ((b = stream.ReadByte()) != '\n')
            {
                if (b < 0)
                    return null;
                if (b != '\r')
                    bytes.WriteByte((byte)b);
            }
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        /// <summary>Runs one command; given is the record this connection's last READ gave.</summary>
        private string Execute(string line, Stream stream, ref ClockRecord given)
        {
            string[] f = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (f.Length == 0)
                return "ERR empty command";
            string arg = line.Trim().Substring(f[0].Length).Trim();
            switch (f[0].ToUpperInvariant())
            {
                case "PING":
                case "QUIT":
                case "LOGOUT":
                    return "OK";
                case "SERIAL": return "OK " + _clock.Serial;
                case "MODEL": return "OK " + _clock.Model;
                case "FIRMWARE": return "OK " + _clock.Firmware;
                case "DEVICEID": return "OK " + _clock.DeviceId.ToString(CultureInfo.InvariantCulture);
                case "TIME": return "OK " + _clock.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case "SETTIME":
                    _clock.TimeOffset = DateTime.ParseExact(arg, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) - DateTime.Now;
                    return "OK";
                case "LOGIN":
                    return _clock.Password == null || _clock.Password == arg ? "OK" : "ERR wrong password";
                case "COUNT": return "OK " + _clock.Records.Count(r => !r.Read).ToString(CultureInfo.InvariantCulture);
                case "TOTAL": return "OK " + _clock.Records.Count.ToString(CultureInfo.InvariantCulture);
                case "READ":
                    {
                        DateTime from = DateTime.MinValue, to = DateTime.MaxValue;
                        if (f.Length >= 3)
                        {
                            from = DateTime.ParseExact(f[1], "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                            to = DateTime.ParseExact(f[2], "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                        }
                        given = _clock.Records.FirstOrDefault(r => !r.Read && r.Time >= from && r.Time <= to);
                        return given == null ? "OK" : "OK " + given;
                    }
                case "RECORD":
                    {
                        int index = int.Parse(arg, CultureInfo.InvariantCulture);
                        return index >= 0 && index < _clock.Records.Count ? "OK " + _clock.Records[index] : "OK";
                    }
                case "NEXT":
                    if (given != null)
                        given.Read = true;
                    return "OK";
                case "IMAGE":
                    return given?.Photo == null ? "OK" : "OK " + Convert.ToBase64String(given.Photo);
                case "DELETE":
                    {
                        int count;
                        switch (arg.ToLowerInvariant())
                        {
                            case "all":
                                count = _clock.Records.Count;
                                _clock.Records.Clear();
                                break;
                            case "read":
                                count = _clock.Records.RemoveAll(r => r.Read);
                                break;
                            case "images":
                                count = _clock.Records.Count(r => r.Photo != null);
                                _clock.Records.ForEach(r => r.Photo = null);
                                break;
                            default:
                                return "ERR DELETE all|read|images";
                        }
                        given = null;
                        return "OK " + count.ToString(CultureInfo.InvariantCulture);
                    }
                case "SET":
                    _clock.Settings[f[1].ToLowerInvariant()] = f.Length > 2 ? string.Join(" ", f.Skip(2)) : string.Empty;
                    return "OK";
                case "GET":
                    {
                        string value;
                        return _clock.Settings.TryGetValue(f[1].ToLowerInvariant(), out value) ? "OK " + value : "ERR no setting " + f[1];
                    }
                case "UPGRADE":
                    {
                        int length = int.Parse(f[2], CultureInfo.InvariantCulture);
                        var buffer = new byte[4096];
                        int left = length;
                        while (left > 0)
                        {
                            int read = stream.Read(buffer, 0, Math.Min(buffer.Length, left));
                            if (read <= 0)
                                throw new IOException("connection closed during upgrade");
                            left -= read;
                        }
                        int total;
                        _clock.Upgrades.TryGetValue(f[1], out total);
                        _clock.Upgrades[f[1]] = total + length;
                        return "OK " + length.ToString(CultureInfo.InvariantCulture);
                    }
                default:
                    return "ERR unknown command " + f[0];
            }
        }

        public void Dispose()
        {
            _stopped = true;
            _listener?.Stop();
            lock (_clients)
                _clients.ForEach(c => c.Close());
        }
    }
}
