// Stand-in for the connection classes of the clock vendor's device library BrirariaClocks (not in the repository,
// served by no registry). Written from the project's callers. A connection carries the plain text-line protocol of
// stubs/ClockStandIn (see ClockStandIn/Program.cs): one command line out, one reply line back ("OK[ value]" or
// "ERR message").
using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;

namespace BrirariaClocks
{
    public abstract class Connection : IDisposable
    {
        private readonly object _lock = new object();

        public Hardware Owner { get; set; }
        public int ReadTimeout { get; set; } = 10000;
        public int WriteTimeout { get; set; } = 3000;
        public int ReadInCompleteTimeOut { get; set; }
        public virtual int BaudRate { get; set; }

        public abstract bool IsOpen { get; }
        public abstract void Open();
        public abstract void Close();
        protected abstract Stream Stream { get; }

        /// <summary>Sends one command line and returns the value of its "OK" reply; an "ERR" reply throws.</summary>
        public string Request(string command, byte[] payload = null)
        {
            lock (_lock)
            {
                if (!IsOpen)
                    Open();
                try
                {
                    byte[] line = Encoding.UTF8.GetBytes(command + "\n");
                    Stream.Write(line, 0, line.Length);
                    if (payload != null)
                        Stream.Write(payload, 0, payload.Length);
                    Stream.Flush();
                    string reply = ReadLine();
                    Logger.Log(command + " -> " + reply);
                    if (reply == "OK")
                        return string.Empty;
                    if (reply.StartsWith("OK "))
                        return reply.Substring(3);
                    throw new Exception(reply.StartsWith("ERR ") ? reply.Substring(4) : "Invalid reply: " + reply);
                }
                catch (IOException ex)
                {
                    Close();
                    throw new Exception("Could not Connect to Device", ex);
                }
            }
        }

        private string ReadLine()
        {
            var bytes = new MemoryStream();
            int b;
            while ((b = Stream.ReadByte()) != '\n')
            {
                if (b < 0)
                    throw new IOException("Connection closed by device");
                if (b != '\r')
                    bytes.WriteByte((byte)b);
            }
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class TCPIPConnection : Connection
    {
        private Socket _socket;
        private NetworkStream _stream;
        private readonly bool _accepted;

        /// <summary>A connection on a socket the device opened to us (client / push mode).</summary>
        public TCPIPConnection(Socket socket)
        {
            _socket = socket;
            _accepted = true;
            var ep = socket.RemoteEndPoint as System.Net.IPEndPoint;
            if (ep != null)
            {
                IP = ep.Address.ToString();
                Port = ep.Port;
            }
        }

        public TCPIPConnection(string ip, int port, int readTimeout, int writeTimeout)
        {
            IP = ip;
            Port = port;
            ReadTimeout = readTimeout;
            WriteTimeout = writeTimeout;
        }

        public string IP { get; set; }
        public int Port { get; set; }
        public int WaitBeforeRead { get; set; }
        public NetworkModuleType NetworkModuleType { get; set; }
        public bool IsProtected { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }

        public override bool IsOpen => _socket != null && _socket.Connected;

        protected override Stream Stream => _stream ?? (_stream = new NetworkStream(_socket, false));

        public override void Open()
        {
            if (IsOpen)
                return;
            if (_accepted)
                throw new Exception("Could not Connect to Device");
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
            try
            {
                IAsyncResult ar = socket.BeginConnect(IP, Port, null, null);
                if (!ar.AsyncWaitHandle.WaitOne(ReadTimeout > 0 ? ReadTimeout : 10000))
                    throw new TimeoutException();
                socket.EndConnect(ar);
            }
            catch (Exception ex)
            {
                socket.Close();
                throw new Exception("Could not Connect to Device", ex);
            }
            socket.ReceiveTimeout = ReadTimeout;
            socket.SendTimeout = WriteTimeout;
            socket.NoDelay = true;
            _socket = socket;
            _stream = null;
            if (IsProtected)
                Request("LOGIN " + Password);
        }

        public override void Close()
        {
            try
            {
                _stream?.Dispose();
                _socket?.Close();
            }
            catch
            {
            }
            _stream = null;
            if (!_accepted)
                _socket = null;
        }
    }

    public class SerialConnection : Connection
    {
        protected SerialPort _port;

        public SerialConnection(int portNumber, int baudRate, Parity parity, int readTimeout, int writeTimeout)
        {
            PortNumber = portNumber;
            BaudRate = baudRate;
            Parity = parity;
            ReadTimeout = readTimeout;
            WriteTimeout = writeTimeout;
        }

        public int PortNumber { get; set; }
        public Parity Parity { get; set; }

        public override bool IsOpen => _port != null && _port.IsOpen;

        protected override Stream Stream => _port.BaseStream;

        public override void Open()
        {
            if (IsOpen)
                return;
            string name = Path.DirectorySeparatorChar == '/' ? "/dev/ttyS" + (PortNumber - 1) : "COM" + PortNumber;
            _port = new SerialPort(name, BaudRate > 0 ? BaudRate : 9600, Parity, 8, StopBits.One)
            {
                ReadTimeout = ReadTimeout,
                WriteTimeout = WriteTimeout
            };
            try
            {
                _port.Open();
            }
            catch (Exception ex)
            {
                _port = null;
                throw new Exception("Could not Connect to Device", ex);
            }
        }

        public override void Close()
        {
            try
            {
                _port?.Close();
            }
            catch
            {
            }
            _port = null;
        }
    }

    /// <summary>A serial line through a Hayes modem: dials on Open, hangs up on Close.</summary>
    public class ModemConnection : SerialConnection
    {
        public ModemConnection(int portNumber, int baudRate, Parity parity, int readTimeout, int writeTimeout)
            : base(portNumber, baudRate, parity, readTimeout, writeTimeout)
        {
        }

        public bool IsPulseDialing { get; set; }
        public string TelephoneNumber { get; set; }

        public override void Open()
        {
            if (IsOpen)
                return;
            base.Open();
            _port.Write((IsPulseDialing ? "ATDP" : "ATDT") + TelephoneNumber + "\r");
            string answer = string.Empty;
            DateTime until = DateTime.Now.AddMilliseconds(Math.Max(ReadTimeout, 30000));
            while (!answer.Contains("CONNECT"))
            {
                if (DateTime.Now > until || answer.Contains("NO CARRIER") || answer.Contains("BUSY") || answer.Contains("NO DIALTONE"))
                {
                    Close();
                    throw new Exception("Could not Connect to Device");
                }
                try
                {
                    answer += _port.ReadExisting();
                }
                catch (TimeoutException)
                {
                }
                System.Threading.Thread.Sleep(100);
            }
        }

        public override void Close()
        {
            if (IsOpen)
            {
                try
                {
                    System.Threading.Thread.Sleep(1000);
                    _port.Write("+++");
                    System.Threading.Thread.Sleep(1000);
                    _port.Write("ATH0\r");
                }
                catch
                {
                }
            }
            base.Close();
        }
    }
}
