// Stand-in for the ZKTeco SDK's COM library zkemkeeper (CZKEM / CZKEMClass), with the calls parts 003 and 010 make.
// It talks to the device over the text-line protocol of stubs/ClockStandIn (see ClockStandIn/Program.cs): one command
// line, one "OK[ value]" / "ERR message" reply. Attendance logs are read as the SDK does: ReadGeneralLogData takes
// all records the device holds into memory, SSR_GetGeneralLogData hands them out one by one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace zkemkeeper
{
    public interface CZKEM
    {
        int MachineNumber { get; set; }
        bool Connect_Net(string IPAdd, int Portl);
        void Disconnect();
        bool GetDeviceTime(int dwMachineNumber, ref int dwYear, ref int dwMonth, ref int dwDay, ref int dwHour, ref int dwMinute, ref int dwSecond);
        bool SetDeviceTime2(int dwMachineNumber, int dwYear, int dwMonth, int dwDay, int dwHour, int dwMinute, int dwSecond);
        bool ReadGeneralLogData(int dwMachineNumber);
        bool GetWorkCode(int WorkCodeID, out int AWorkCode);
        bool SSR_GetGeneralLogData(int dwMachineNumber, out string dwEnrollNumber, out int dwVerifyMode, out int dwInOutMode,
            out int dwYear, out int dwMonth, out int dwDay, out int dwHour, out int dwMinute, out int dwSecond, ref int dwWorkCode);
    }

    public class CZKEMClass : CZKEM
    {
        private TcpClient _client;
        private Stream _stream;
        private readonly Queue<Dictionary<string, string>> _logs = new Queue<Dictionary<string, string>>();

        public int MachineNumber { get; set; } = 1;

        public bool Connect_Net(string IPAdd, int Portl)
        {
            Disconnect();
            try
            {
                _client = new TcpClient();
                IAsyncResult ar = _client.BeginConnect(IPAdd, Portl, null, null);
                if (!ar.AsyncWaitHandle.WaitOne(5000))
                    throw new SocketException((int)SocketError.TimedOut);
                _client.EndConnect(ar);
                _client.ReceiveTimeout = 10000;
                _stream = _client.GetStream();
                if (Ask("PING") != null)
                    return true;
            }
            catch (SocketException)
            {
            }
            Disconnect();
            return false;
        }

        public void Disconnect()
        {
            _stream?.Dispose();
            _client?.Close();
            _stream = null;
            _client = null;
        }

        public bool GetDeviceTime(int dwMachineNumber, ref int dwYear, ref int dwMonth, ref int dwDay, ref int dwHour, ref int dwMinute, ref int dwSecond)
        {
            string reply = Ask("TIME");
            if (reply == null)
                return false;
            DateTime time = DateTime.ParseExact(reply, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            dwYear = time.Year;
            dwMonth = time.Month;
            dwDay = time.Day;
            dwHour = time.Hour;
            dwMinute = time.Minute;
            dwSecond = time.Second;
            return true;
        }

        public bool SetDeviceTime2(int dwMachineNumber, int dwYear, int dwMonth, int dwDay, int dwHour, int dwMinute, int dwSecond)
        {
            var time = new DateTime(dwYear, dwMonth, dwDay, dwHour, dwMinute, dwSecond);
            return Ask("SETTIME " + time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)) != null;
        }

        public bool ReadGeneralLogData(int dwMachineNumber)
        {
            _logs.Clear();
            string reply;
            for (int i = 0; (reply = Ask("RECORD " + i)) != null && reply.Length > 0; i++)
            {
                var log = new Dictionary<string, string>();
                foreach (string part in reply.Split(' '))
                {
                    int eq = part.IndexOf('=');
                    if (eq > 0)
                        log[part.Substring(0, eq)] = part.Substring(eq + 1);
                }
                _logs.Enqueue(log);
            }
            return reply != null && _logs.Count > 0;
        }

        /// <summary>The device keeps no work codes: none is found.</summary>
        public bool GetWorkCode(int WorkCodeID, out int AWorkCode)
        {
            AWorkCode = 0;
            return false;
        }

        public bool SSR_GetGeneralLogData(int dwMachineNumber, out string dwEnrollNumber, out int dwVerifyMode, out int dwInOutMode,
            out int dwYear, out int dwMonth, out int dwDay, out int dwHour, out int dwMinute, out int dwSecond, ref int dwWorkCode)
        {
            dwEnrollNumber = string.Empty;
            dwVerifyMode = dwInOutMode = dwYear = dwMonth = dwDay = dwHour = dwMinute = dwSecond = 0;
            if (_logs.Count == 0)
                return false;
            Dictionary<string, string> log = _logs.Dequeue();
            DateTime time = DateTime.ParseExact(log["time"], "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            dwEnrollNumber = log["id"];
            // verify modes: 0 password, 1 fingerprint, 2 card, 15 face; in/out modes: 0 in, 1 out, 255 none
            dwVerifyMode = log["verify"] == "finger" ? 1 : log["verify"] == "card" ? 2 : log["verify"] == "face" ? 15 : 0;
            dwInOutMode = log["io"] == "in" ? 0 : log["io"] == "out" ? 1 : 255;
            dwYear = time.Year;
            dwMonth = time.Month;
            dwDay = time.Day;
            dwHour = time.Hour;
            dwMinute = time.Minute;
            dwSecond = time.Second;
            dwWorkCode = 0;
            return true;
        }

        /// <summary>Sends one command; the value of an OK reply, or null when the device is not reachable or refuses.</summary>
        private string Ask(string command)
        {
            if (_stream == null)
                return null;
            try
            {
                byte[] line = Encoding.UTF8.GetBytes(command + "\n");
                _stream.Write(line, 0, line.Length);
                var reply = new MemoryStream();
                int b;
                while ((b = _stream.ReadByte()) != '\n')
                {
                    if (b < 0)
                        throw new IOException("closed");
                    if (b != '\r')
                        reply.WriteByte((byte)b);
                }
                string text = Encoding.UTF8.GetString(reply.ToArray());
                return text == "OK" ? string.Empty : text.StartsWith("OK ") ? text.Substring(3) : null;
            }
            catch (IOException)
            {
                Disconnect();
                return null;
            }
        }
    }
}
