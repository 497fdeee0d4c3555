// Stand-in for a PW clock: the clock's state (serial, time, record memory) and the UDP server answering the
// link library's frames (see Program.cs for the frame layouts).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PwClockStandIn
{
    /// <summary>One attendance record as the clock stores it.</summary>
    public class PwRecord
    {
        public uint Card;
        public DateTime Time;
        public byte IoType;
        public byte Flags;

        /// <summary>The 14-byte record: packed date, in/out type, card, time with flags, sum.</summary>
        public byte[] ToBytes()
        {
            var r = new byte[14];
            ushort date = (ushort)(((Time.Year - 2000) << 9) | (Time.Month << 5) | Time.Day);
            r[0] = (byte)date;
            r[1] = (byte)(date >> 8);
            r[2] = IoType;
            BitConverter.GetBytes(Card).CopyTo(r, 3);
            r[9] = (byte)(Time.Hour | (Flags & 7) << 5);
            r[10] = (byte)(Time.Minute | ((Flags & 8) != 0 ? 128 : 0));
            r[11] = (byte)(Time.Second | ((Flags & 16) != 0 ? 128 : 0));
            for (int i = 0; i < 13; i++)
                r[13] += r[i];
            return r;
        }
    }

    /// <summary>The clock: serial, time (an offset from the PC's) and its records in a ring of 14-byte slots.</summary>
    public class PwClockData
    {
        public const uint BufferTop = 0x1000;
        public const int Slots = 2000;

        public uint Serial = 1;
        public TimeSpan TimeOffset = TimeSpan.Zero;
        public readonly byte[] Memory = new byte[Slots * 14];
        public uint Head = BufferTop;
        public uint Tail = BufferTop;

        public DateTime Now
        {
            get { return DateTime.Now + TimeOffset; }
            set { TimeOffset = value - DateTime.Now; }
        }

        public uint BufferEnd
        {
            get { return BufferTop + (uint)Memory.Length; }
        }

        public int Unread
        {
            get { return (int)((Tail + Memory.Length - Head) % Memory.Length / 14); }
        }

        public void Add(PwRecord record)
        {
            record.ToBytes().CopyTo(Memory, Tail - BufferTop);
            Tail += 14;
            if (Tail >= BufferEnd)
                Tail = BufferTop;
        }

        public static PwClockData Load(string path)
        {
            var clock = new PwClockData();
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                switch (f[0])
                {
                    case "serial":
                        clock.Serial = uint.Parse(f[1]);
                        break;
                    case "time":
                        clock.Now = ParseTime(f[1], f[2]);
                        break;
                    case "record":
                        clock.Add(new PwRecord
                        {
                            Card = uint.Parse(f[1]),
                            Time = ParseTime(f[2], f[3]),
                            IoType = f.Length > 4 ? byte.Parse(f[4]) : (byte)0,
                            Flags = f.Length > 5 ? byte.Parse(f[5]) : (byte)0
                        });
                        break;
                    default:
                        throw new FormatException("unknown line: " + line);
                }
            }
            return clock;
        }

        private static DateTime ParseTime(string date, string time)
        {
            return DateTime.ParseExact(date + " " + time, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The UDP endpoint of the clock on 127.0.0.1.</summary>
    public class PwClockServer : IDisposable
    {
        private readonly PwClockData clock;
        private UdpClient udp;
        private Thread thread;

        public PwClockServer(PwClockData clock)
        {
            this.clock = clock;
        }

        public int Port { get; private set; }

        /// <summary>For tests of the library's own checks: every answer goes out with a wrong sum.</summary>
        public bool DamageSums { get; set; }

        public void Start(int port)
        {
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            Port = ((IPEndPoint)udp.Client.LocalEndPoint).Port;
            thread = new Thread(Run) { IsBackground = true };
            thread.Start();
        }

        public void Dispose()
        {
            udp.Close();
        }

        private void Run()
        {
            while (true)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] request;
                try
                {
                    request = udp.Receive(ref from);
                }
                catch (SocketException)
                {
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                byte[] reply;
                lock (clock)
                    reply = Answer(request);
                if (reply != null)
                {
                    if (DamageSums)
                        reply[reply.Length - 1] ^= 0x5A;
                    try
                    {
                        udp.Send(reply, reply.Length, from);
                    }
                    catch (SocketException)
                    {
                    }
                }
            }
        }

        private byte[] Answer(byte[] f)
        {
            int s = Array.IndexOf(f, (byte)0xDD, 1) + 1;
            if (s <= 0 || s + 4 > f.Length)
                return null;
            if (f[s] == 0xC9 && f[s + 1] == 26)
                return AnswerTypeB(f, s);
            int length = f[s + 2] * 256 + f[s + 3];
            if (length < 29 || s + length > f.Length)
                return null;
            int sum = 0;
            for (int i = 0; i < length - 4; i++)
                sum += f[s + i];
            if ((ushort)sum != f[s + length - 4] * 256 + f[s + length - 3] || f[s + 1] != 6)
                return null;
            return StatusReply(f[s]);
        }

        /// <summary>The old-frame status block that the library reads (offsets from the start of the block).</summary>
        private byte[] StatusReply(byte systemNumber)
        {
            var b = new byte[107];
            BitConverter.GetBytes(clock.Serial).CopyTo(b, 0);
            b[4] = 95; b[5] = 20; b[6] = 1;
            b[17] = 10;
            b[25] = 1;
            var persian = new PersianCalendar();
            DateTime now = clock.Now;
            b[26] = (byte)(persian.GetYear(now) % 100);
            b[27] = (byte)persian.GetMonth(now);
            b[28] = (byte)persian.GetDayOfMonth(now);
            b[29] = (byte)((int)now.DayOfWeek + 1);
            b[30] = (byte)now.Hour;
            b[31] = (byte)now.Minute;
            b[32] = (byte)now.Second;
            b[33] = (byte)(clock.Unread * 100 / PwClockData.Slots);
            b[44] = (byte)(clock.Unread >> 8);
            b[45] = (byte)clock.Unread;
            b[59] = 1; b[60] = 2; b[61] = 3;
            b[69] = 48;
            b[100] = 0x60;
            int length = b.Length + 2;
            ushort sum = (ushort)length;
            foreach (byte x in b)
                sum += x;
            var reply = new List<byte>(Carriers()) { systemNumber, 6, 0, (byte)length };
            reply.AddRange(b);
            reply.Add((byte)(sum >> 8));
            reply.Add((byte)sum);
            return reply.ToArray();
        }

        private byte[] AnswerTypeB(byte[] f, int s)
        {
            int length = f[s + 2] + f[s + 3] * 256;
            if (length < 28 || s + length > f.Length)
                return null;
            ushort sum = 0;
            for (int i = 0; i < length - 2; i++)
                sum += f[s + i];
            if (sum != f[s + length - 2] + f[s + length - 1] * 256)
                return null;
            ushort systemNumber = (ushort)(f[s + 4] + f[s + 5] * 256);
            ushort command = (ushort)(f[s + 6] + f[s + 7] * 256);
            byte frameNo = f[s + 12];
            int d = s + 26;
            switch (command)
            {
                case 9:
                    return TypeA(systemNumber, command, frameNo, NewStatus());
                case 3:
                    clock.Now = new DateTime(2000 + f[d + 4], f[d + 5], f[d + 6], f[d + 1], f[d + 2], f[d + 3]);
                    return TypeA(systemNumber, command, frameNo, new byte[0]);
                case 7:
                    return ReadRecords(f, d, systemNumber, frameNo);
                default:
                    return null;
            }
        }

        /// <summary>The new-status block; offsets are counted from the sync byte, so data byte i sits at 15 + i.</summary>
        private byte[] NewStatus()
        {
            var b = new byte[94];
            Action<int, uint> put = (offset, value) => BitConverter.GetBytes(value).CopyTo(b, offset - 15);
            put(43, clock.Head);
            put(47, clock.Tail);
            put(51, PwClockData.BufferTop);
            put(55, clock.BufferEnd);
            b[59 - 15] = 14;
            b[81 - 15] = 95;
            b[82 - 15] = 20;
            put(83, clock.Serial);
            return b;
        }

        private byte[] ReadRecords(byte[] f, int d, ushort systemNumber, byte frameNo)
        {
            byte sub = f[d + 1];
            uint address = BitConverter.ToUInt32(f, d + 4);
            if (sub == 3)
            {
                if (f[d + 2] == 5 && (f[d] & 0x80) != 0 && address >= PwClockData.BufferTop && address <= clock.BufferEnd)
                    clock.Head = address >= clock.BufferEnd ? PwClockData.BufferTop : address;
                return TypeA(systemNumber, 7, frameNo, new byte[0]);
            }
            if (sub != 5 && sub != 4)
                return null;
            ushort count = BitConverter.ToUInt16(f, d + 8);
            if (address < PwClockData.BufferTop || address + count > clock.BufferEnd)
                return null;
            var data = new byte[10 + count];
            Array.Copy(f, d, data, 0, 10);
            data[0] = 10;
            Array.Copy(clock.Memory, address - PwClockData.BufferTop, data, 10, count);
            return TypeA(systemNumber, 7, frameNo, data);
        }

        private static byte[] TypeA(ushort systemNumber, ushort command, byte frameNo, byte[] data)
        {
            int length = 14 + data.Length + 2;
            var frame = new List<byte> { 0xC8, 14, (byte)length, (byte)(length >> 8), 0xFF, 0xFF, (byte)command, (byte)(command >> 8),
                (byte)systemNumber, (byte)(systemNumber >> 8), 0x20, 10, frameNo, 0 };
            frame.AddRange(data);
            ushort sum = 0;
            foreach (byte x in frame)
                sum += x;
            frame.Add((byte)sum);
            frame.Add((byte)(sum >> 8));
            var reply = new List<byte>(Carriers());
            reply.AddRange(frame);
            return reply.ToArray();
        }

        private static byte[] Carriers()
        {
            return new byte[] { 0xEE, 0xEE, 0xEE, 0xEE, 0xEE, 0xEE, 0xEE, 0xEE, 0xEE, 0xEE, 0xDD };
        }
    }
}
