// Stand-in for the Virdi terminal SDK's COM library UCSAPICOMLib: the server that Virdi terminals connect to, with the
// members and events part 003's Virdi code uses (HardwareService.PushServers.cs / .PushRecords.cs). Terminals are stubs/ClockStandIn
// processes started with --push <host>:<port>; the server talks to them with that text-line protocol
// (ClockStandIn/Program.cs): it asks each terminal's ID (DEVICEID), reports it connected (with the terminal's IP in
// reversed byte order, as the service's GetIPFromReveseFormat expects) and asking for the time, then polls its
// records (READ / NEXT) and raises EventRealTimeAccessLog for each, with AccessLogData filled. ErrorCode: 0 success.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UCSAPICOMLib
{
    public delegate void TerminalConnectedHandler(int TerminalID, string TerminalIP);

    public delegate void TerminalHandler(int TerminalID);

    public delegate void ClientTerminalHandler(int ClientID, int TerminalID);

    public delegate void FirmwareVersionHandler(int ClientID, int TerminalID, string Version);

    public interface IAccessLogData
    {
        long UserID { get; }
        string DateTime { get; }
        int AuthMode { get; }
        int AuthType { get; }
        int IsAuthorized { get; }
        int AuthResult { get; }
        string RFID { get; }
    }

    public interface ITerminalOption
    {
        string TerminalIP { get; }
        void GetOptionFromTerminal(int ClientID, int TerminalID);
    }

    public interface ITerminalUserData
    {
    }

    public interface IServerAuthentication
    {
    }

    public class UCSAPI : ITerminalOption
    {
        public const int ErrorServerStart = 0x0301;
        public const int ErrorNoTerminal = 0x0302;

        private class AccessLog : IAccessLogData
        {
            public long UserID { get; set; }
            public string DateTime { get; set; }
            public int AuthMode { get; set; }
            public int AuthType { get; set; }
            public int IsAuthorized { get; set; }
            public int AuthResult { get; set; }
            public string RFID { get; set; }
        }

        private class Terminal
        {
            public int Id;
            public string Ip;
            public string ReversedIp;
            public TcpClient Client;
            public Stream Stream;
        }

        private readonly object _eventLock = new object();
        private readonly Dictionary<int, Terminal> _terminals = new Dictionary<int, Terminal>();
        private readonly AccessLog _accessLog = new AccessLog();
        private TcpListener _listener;
        private volatile bool _running;
        private Terminal _current;

        public event TerminalConnectedHandler EventTerminalConnected;
        public event TerminalHandler EventTerminalDisconnected;
        public event TerminalHandler EventGetTerminalTime;
        public event TerminalHandler EventRealTimeAccessLog;
        public event ClientTerminalHandler EventGetTerminalOption;
        public event FirmwareVersionHandler EventGetFirmwareVersion;

        public int ErrorCode { get; private set; }

        public IAccessLogData AccessLogData => _accessLog;
        public ITerminalOption TerminalOption => this;
        public string TerminalIP { get; private set; }

        public void ServerStart(int MaxTerminal, int Port)
        {
            try
            {
                _listener = new TcpListener(IPAddress.Any, Port);
                _listener.Start(MaxTerminal);
                _running = true;
                new Thread(AcceptLoop) { IsBackground = true }.Start();
                ErrorCode = 0;
            }
            catch (SocketException)
            {
                ErrorCode = ErrorServerStart;
            }
        }

        public void ServerStop()
        {
            _running = false;
            _listener?.Stop();
            _listener = null;
            lock (_terminals)
            {
                foreach (Terminal terminal in _terminals.Values)
                    terminal.Client.Close();
                _terminals.Clear();
            }
            ErrorCode = 0;
        }

        /// <summary>Sets the time of the terminal whose event is being raised.</summary>
        public void SetTerminalTime(short Year, byte Month, byte Day, byte Hour, byte Minute, byte Second)
        {
            var time = new DateTime(Year, Month, Day, Hour, Minute, Second);
            ErrorCode = _current != null && Ask(_current, "SETTIME " + time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)) != null
                ? 0 : ErrorNoTerminal;
        }

        public void GetFirmwareVersionFromTerminal(int ClientID, int TerminalID)
        {
            Terminal terminal = Find(TerminalID);
            string version = terminal == null ? null : Ask(terminal, "FIRMWARE");
            ErrorCode = version == null ? ErrorNoTerminal : 0;
            if (version != null)
                Raise(terminal, () => EventGetFirmwareVersion?.Invoke(ClientID, TerminalID, version));
        }

        public void GetOptionFromTerminal(int ClientID, int TerminalID)
        {
            Terminal terminal = Find(TerminalID);
            ErrorCode = terminal == null ? ErrorNoTerminal : 0;
            if (terminal != null)
                Raise(terminal, () =>
                {
                    TerminalIP = terminal.Ip;
                    EventGetTerminalOption?.Invoke(ClientID, TerminalID);
                });
        }

        private Terminal Find(int terminalId)
        {
            lock (_terminals)
            {
                Terminal terminal;
                return _terminals.TryGetValue(terminalId, out terminal) ? terminal : null;
            }
        }

        private void Raise(Terminal terminal, Action raise)
        {
            lock (_eventLock)
            {
                _current = terminal;
                try
                {
                    raise();
                }
                finally
                {
                    _current = null;
                }
            }
        }

        private void AcceptLoop()
        {
            while (_running)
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
            client.ReceiveTimeout = 10000;
            var terminal = new Terminal { Client = client, Stream = client.GetStream() };
            string id = Ask(terminal, "DEVICEID");
            if (id == null)
            {
                client.Close();
                return;
            }
            terminal.Id = int.Parse(id, CultureInfo.InvariantCulture);
            byte[] ip = ((IPEndPoint)client.Client.RemoteEndPoint).Address.MapToIPv4().GetAddressBytes();
            terminal.Ip = new IPAddress(ip).ToString();
            Array.Reverse(ip);
            terminal.ReversedIp = new IPAddress(ip).ToString();
            lock (_terminals)
                _terminals[terminal.Id] = terminal;
            Raise(terminal, () => EventTerminalConnected?.Invoke(terminal.Id, terminal.ReversedIp));
            Raise(terminal, () => EventGetTerminalTime?.Invoke(terminal.Id));
            string record;
            while (_running && (record = Ask(terminal, "READ")) != null)
            {
                if (record.Length == 0)
                {
                    Thread.Sleep(1000);
                    continue;
                }
                Raise(terminal, () =>
                {
                    Fill(record);
                    EventRealTimeAccessLog?.Invoke(terminal.Id);
                });
                if (Ask(terminal, "NEXT") == null)
                    break;
            }
            lock (_terminals)
                _terminals.Remove(terminal.Id);
            client.Close();
            if (_running)
                Raise(terminal, () => EventTerminalDisconnected?.Invoke(terminal.Id));
        }

        /// <summary>AccessLogData from a record of the terminal. AuthMode: 0 normal, 1 mission card, 2 leave;
        /// AuthType: 0 finger, 1 card, 2 face, 3 other.</summary>
        private void Fill(string record)
        {
            var values = new Dictionary<string, string>();
            foreach (string part in record.Split(' '))
            {
                int eq = part.IndexOf('=');
                if (eq > 0)
                    values[part.Substring(0, eq)] = part.Substring(eq + 1);
            }
            _accessLog.UserID = long.Parse(values["id"], CultureInfo.InvariantCulture);
            _accessLog.DateTime = DateTime.ParseExact(values["time"], "yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                .ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            _accessLog.AuthMode = values["kind"] == "mission" ? 1 : values["kind"] == "leave" ? 2 : 0;
            _accessLog.AuthType = values["verify"] == "finger" ? 0 : values["verify"] == "card" ? 1 : values["verify"] == "face" ? 2 : 3;
            _accessLog.IsAuthorized = 1;
            _accessLog.AuthResult = 0;
            _accessLog.RFID = values["verify"] == "card" ? values["id"] : string.Empty;
        }

        private static string Ask(Terminal terminal, string command)
        {
            lock (terminal)
            {
                try
                {
                    byte[] line = Encoding.UTF8.GetBytes(command + "\n");
                    terminal.Stream.Write(line, 0, line.Length);
                    var reply = new MemoryStream();
                    int b;
                    while ((b = terminal.Stream.ReadByte()) != '\n')
                    {
                        if (b < 0)
                            return null;
                        if (b != '\r')
                            reply.WriteByte((byte)b);
                    }
                    string text = Encoding.UTF8.GetString(reply.ToArray());
                    return text == "OK" ? string.Empty : text.StartsWith("OK ") ? text.Substring(3) : null;
                }
                catch (IOException)
                {
                    return null;
                }
                catch (ObjectDisposedException)
                {
                    return null;
                }
            }
        }
    }
}
