/*
 * Part of the SQL Server stand-in (see Program.cs): the TDS side. Reads PRELOGIN, LOGIN7, SQL batch, RPC
 * (sp_executesql and procedures by name), transaction-manager and attention messages, and writes the tokens
 * that System.Data.SqlClient reads back (LOGINACK, ENVCHANGE, COLMETADATA, ROW, DONE*, ERROR, INFO).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    internal sealed class TdsConnection : ISink
    {
        private const byte DoneToken = 0xFD, DoneProcToken = 0xFE, DoneInProcToken = 0xFF;
        private static readonly byte[] Collation = { 0x01, 0x04, 0xD0, 0x00, 0x00 }; // Arabic_CI_AS
        internal static readonly Encoding Ansi = Encoding.GetEncoding(1256);
        private static int _nextSpid = 51;

        private readonly TcpClient _client;
        private readonly Stream _stream;
        private readonly Server _server;
        private readonly int _spid;
        private Session _session;
        private MemoryStream _out = new MemoryStream();
        private bool _inProc;
        private bool _donePending;
        private ushort _pendingStatus, _pendingCmd;
        private long _pendingCount;

        public TdsConnection(TcpClient client, Server server)
        {
            _client = client;
            _stream = client.GetStream();
            _server = server;
            _spid = System.Threading.Interlocked.Increment(ref _nextSpid);
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    byte type, status;
                    byte[] msg = ReadMessage(out type, out status);
                    if (msg == null) break;
                    if ((status & 0x18) != 0 && _session != null && type != 0x06)
                    {
                        _session.Reset();
                        Env(18, new byte[] { 0 }, new byte[] { 0 });
                    }
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: if (!Login(msg)) return; break;
                        case 0x01: Batch(msg); break;
                        case 0x03: Rpc(msg); break;
                        case 0x0E: TransactionManager(msg); break;
                        case 0x06: WriteDone(DoneToken, 0x20, 0, 0); Flush(); break;
                        default: throw new InvalidDataException("TDS message type " + type);
                    }
                }
            }
            catch (Exception ex)
            {
                if (!(ex is IOException || ex is ObjectDisposedException || ex is SocketException))
                    Console.Error.WriteLine("connection " + _spid + ": " + ex);
            }
            finally
            {
                if (_session != null) _session.Dispose();
                _client.Close();
            }
        }

        private byte[] ReadMessage(out byte type, out byte status)
        {
            var msg = new MemoryStream();
            var header = new byte[8];
            type = 0; status = 0;
            bool first = true;
            while (true)
            {
                if (!ReadExactly(header, 8)) return null;
                if (first) { type = header[0]; status = header[1]; first = false; }
                int length = (header[2] << 8) | header[3];
                var body = new byte[length - 8];
                if (!ReadExactly(body, body.Length)) return null;
                msg.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return msg.ToArray();
            }
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(buffer, read, count - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        private void Flush(byte type = 0x04)
        {
            byte[] data = _out.ToArray();
            _out = new MemoryStream();
            int offset = 0, packetId = 1;
            const int max = 4096 - 8;
            do
            {
                int n = Math.Min(max, data.Length - offset);
                bool last = offset + n >= data.Length;
                var packet = new byte[n + 8];
                packet[0] = type;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[4] = (byte)(_spid >> 8);
                packet[5] = (byte)_spid;
                packet[6] = (byte)packetId++;
                Buffer.BlockCopy(data, offset, packet, 8, n);
                _stream.Write(packet, 0, packet.Length);
                offset += n;
            } while (offset < data.Length);
            _stream.Flush();
        }

        // ---- login ----

        private void PreLogin()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS
            byte[][] options =
            {
                new byte[] { 11, 0, 0x1B, 0x59, 0, 0 }, new byte[] { 2 }, new byte[] { 0 },
                BitConverter.GetBytes(_spid), new byte[] { 0 }
            };
            int offset = options.Length * 5 + 1;
            var w = new BinaryWriter(_out);
            for (int i = 0; i < options.Length; i++)
            {
                w.Write((byte)i);
                w.Write((byte)(offset >> 8)); w.Write((byte)offset);
                w.Write((byte)(options[i].Length >> 8)); w.Write((byte)options[i].Length);
                offset += options[i].Length;
            }
            w.Write((byte)0xFF);
            foreach (byte[] o in options) w.Write(o);
            Flush();
        }

        private bool Login(byte[] msg)
        {
            Func<int, string> field = pos =>
            {
                int off = BitConverter.ToUInt16(msg, pos), len = BitConverter.ToUInt16(msg, pos + 2);
                return Encoding.Unicode.GetString(msg, off, len * 2);
            };
            bool integrated = (msg[25] & 0x80) != 0;
            string user = field(40), app = field(48), database = field(68);
            Console.Error.WriteLine("login " + _spid + ": user '" + user + "'" + (integrated ? " (integrated)" : "") +
                                    ", database '" + database + "', app '" + app + "'");
            if (string.IsNullOrEmpty(database)) database = "master";
            string actual = _server.FindDatabase(database);
            if (actual == null)
            {
                Error(4060, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
                Error(18456, 14, "Login failed for user '" + user + "'.");
                WriteDone(DoneToken, 0x02, 0, 0);
                Flush();
                return false;
            }
            _session = new Session(_server, actual, _spid);
            Env(1, BVarChar(actual), BVarChar("master"));
            Env(7, Bytes(Collation), new byte[] { 0 });
            Env(4, BVarChar("4096"), BVarChar("4096"));
            var ack = new MemoryStream();
            ack.WriteByte(1);
            ack.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }, 0, 4);
            byte[] name = BVarChar("Microsoft SQL Server");
            ack.Write(name, 0, name.Length);
            ack.Write(new byte[] { 11, 0, 0x1B, 0x59 }, 0, 4);
            _out.WriteByte(0xAD);
            WriteUShort((ushort)ack.Length);
            ack.WriteTo(_out);
            WriteDone(DoneToken, 0, 0, 0);
            Flush();
            return true;
        }

        // ---- requests ----

        private static int SkipAllHeaders(byte[] msg)
        {
            return BitConverter.ToInt32(msg, 0);
        }

        private void Batch(byte[] msg)
        {
            int start = SkipAllHeaders(msg);
            string sql = Encoding.Unicode.GetString(msg, start, msg.Length - start);
            _inProc = false;
            _session.ExecuteBatch(sql, null, this);
            FinishDone(DoneToken);
            Flush();
        }

        private void Rpc(byte[] msg)
        {
            var r = new TdsReader(msg, SkipAllHeaders(msg));
            while (r.Pos < msg.Length)
            {
                string proc;
                int nameLen = r.UShort();
                if (nameLen == 0xFFFF)
                {
                    int id = r.UShort();
                    proc = id == 10 ? "sp_executesql" : "#" + id;
                }
                else proc = r.Chars(nameLen);
                r.UShort(); // option flags
                var args = new List<KeyValuePair<string, Value>>();
                while (r.Pos < msg.Length && msg[r.Pos] != 0x80 && msg[r.Pos] != 0xFF)
                {
                    string name = r.Chars(r.Byte());
                    r.Byte(); // status flags
                    args.Add(new KeyValuePair<string, Value>(name, r.TypedValue()));
                }
                _inProc = true;
                _session.ExecuteRpc(proc, args, this);
                FlushPendingDone(true);
                _out.WriteByte(0x79);
                WriteInt(0);
                if (r.Pos < msg.Length) { r.Byte(); WriteDone(DoneProcToken, 0x01, 0, 0); }
                else WriteDone(DoneProcToken, 0, 0, 0);
            }
            Flush();
        }

        private void TransactionManager(byte[] msg)
        {
            var r = new TdsReader(msg, SkipAllHeaders(msg));
            int request = r.UShort();
            _inProc = false;
            switch (request)
            {
                case 5: _session.TmBegin(this); break;
                case 7: _session.TmCommit(this); break;
                case 8: _session.TmRollback(this); break;
                case 9: break; // save point: nothing to do
                default: Error(8509, 16, "Transaction manager request " + request + " is not supported."); break;
            }
            FinishDone(DoneToken);
            Flush();
        }

        // ---- ISink ----

        public void Result(List<Column> cols, List<object[]> rows)
        {
            FlushPendingDone(true);
            MemoryStream whole = _out;
            _out = new MemoryStream();
            try { ResultTokens(cols, rows); }
            catch (Exception e)
            {
                _out = whole;
                if (e is SqlError) throw;
                throw new SqlError(245, "Conversion failed for a value of the result: " + e.Message);
            }
            _out.WriteTo(whole);
            _out = whole;
        }

        private void ResultTokens(List<Column> cols, List<object[]> rows)
        {
            _out.WriteByte(0x81);
            WriteUShort((ushort)cols.Count);
            foreach (Column c in cols)
            {
                WriteInt(c.Type.Name == "timestamp" ? 0x50 : 0);
                WriteUShort(c.Identity ? (ushort)0x0011 : (ushort)0x0009);
                WriteTypeInfo(c.Type);
                byte[] n = BVarChar(c.Name);
                _out.Write(n, 0, n.Length);
            }
            if (cols.Exists(c => c.Table != null)) BrowseTokens(cols);
            foreach (object[] row in rows)
            {
                _out.WriteByte(0xD1);
                for (int i = 0; i < cols.Count; i++) WriteValue(cols[i].Type, row[i]);
            }
        }

        /// <summary>TABNAME and COLINFO, which SqlClient reads for CommandBehavior.KeyInfo (IsKey, BaseTableName).</summary>
        private void BrowseTokens(List<Column> cols)
        {
            var tables = new List<string>();
            foreach (Column c in cols) if (c.Table != null && !tables.Contains(c.Table)) tables.Add(c.Table);
            var t = new MemoryStream();
            foreach (string table in tables)
            {
                t.WriteByte(1);
                t.Write(BitConverter.GetBytes((ushort)table.Length), 0, 2);
                byte[] name = Encoding.Unicode.GetBytes(table);
                t.Write(name, 0, name.Length);
            }
            _out.WriteByte(0xA4);
            WriteUShort((ushort)t.Length);
            t.WriteTo(_out);
            var info = new MemoryStream();
            for (int i = 0; i < cols.Count; i++)
            {
                Column c = cols[i];
                info.WriteByte((byte)(i + 1));
                info.WriteByte((byte)(c.Table == null ? 0 : tables.IndexOf(c.Table) + 1));
                bool different = c.Table != null && c.BaseName != null && c.BaseName != c.Name;
                info.WriteByte((byte)((c.Table == null ? 0x04 : 0) | (c.Key ? 0x08 : 0) | (different ? 0x20 : 0)));
                if (different) { byte[] n = BVarChar(c.BaseName); info.Write(n, 0, n.Length); }
            }
            _out.WriteByte(0xA5);
            WriteUShort((ushort)info.Length);
            info.WriteTo(_out);
        }

        public void Done(ushort curCmd, long count, bool hasCount, bool error)
        {
            FlushPendingDone(true);
            _donePending = true;
            _pendingStatus = (ushort)((hasCount ? 0x10 : 0) | (error ? 0x02 : 0));
            _pendingCmd = curCmd;
            _pendingCount = count;
        }

        public void Error(int number, byte cls, string message)
        {
            FlushPendingDone(true);
            WriteMessageToken(cls > 10 ? (byte)0xAA : (byte)0xAB, number, cls, message);
        }

        public void Database(string newDb, string oldDb)
        {
            FlushPendingDone(true);
            Env(1, BVarChar(newDb), BVarChar(oldDb));
        }

        public void Transaction(int type, long descriptor)
        {
            FlushPendingDone(true);
            byte[] d = new byte[9];
            d[0] = 8;
            Buffer.BlockCopy(BitConverter.GetBytes(descriptor), 0, d, 1, 8);
            if (type == 8) Env(8, d, new byte[] { 0 });
            else Env(type, new byte[] { 0 }, d);
        }

        private void FlushPendingDone(bool more)
        {
            if (!_donePending) return;
            _donePending = false;
            WriteDone(_inProc ? DoneInProcToken : DoneToken, (ushort)(_pendingStatus | (more ? 1 : 0)), _pendingCmd, _pendingCount);
        }

        private void FinishDone(byte token)
        {
            if (_donePending) FlushPendingDone(false);
            else WriteDone(token, 0, 0, 0);
        }

        // ---- token writing ----

        private void WriteMessageToken(byte token, int number, byte cls, string message)
        {
            var t = new MemoryStream();
            var w = new BinaryWriter(t);
            w.Write(number);
            w.Write((byte)1);
            w.Write(cls);
            w.Write((ushort)message.Length);
            w.Write(Encoding.Unicode.GetBytes(message));
            w.Write(BVarChar(Environment.MachineName));
            w.Write((byte)0);
            w.Write(1);
            _out.WriteByte(token);
            WriteUShort((ushort)t.Length);
            t.WriteTo(_out);
        }

        private void WriteDone(byte token, ushort status, ushort curCmd, long count)
        {
            _out.WriteByte(token);
            WriteUShort(status);
            WriteUShort(curCmd);
            _out.Write(BitConverter.GetBytes(count), 0, 8);
        }

        private void Env(int type, byte[] newValue, byte[] oldValue)
        {
            _out.WriteByte(0xE3);
            WriteUShort((ushort)(1 + newValue.Length + oldValue.Length));
            _out.WriteByte((byte)type);
            _out.Write(newValue, 0, newValue.Length);
            _out.Write(oldValue, 0, oldValue.Length);
        }

        private static byte[] BVarChar(string s)
        {
            var b = new byte[1 + s.Length * 2];
            b[0] = (byte)s.Length;
            Encoding.Unicode.GetBytes(s, 0, s.Length, b, 1);
            return b;
        }

        private static byte[] Bytes(byte[] b)
        {
            var r = new byte[b.Length + 1];
            r[0] = (byte)b.Length;
            Buffer.BlockCopy(b, 0, r, 1, b.Length);
            return r;
        }

        private void WriteUShort(ushort v) { _out.WriteByte((byte)v); _out.WriteByte((byte)(v >> 8)); }
        private void WriteInt(int v) { _out.Write(BitConverter.GetBytes(v), 0, 4); }

        private void WriteTypeInfo(SqlType t)
        {
            switch (t.Tds)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    _out.WriteByte(t.Tds); _out.WriteByte((byte)t.Size); break;
                case 0x6A:
                    _out.WriteByte(t.Tds); _out.WriteByte((byte)DecimalSize(t.Precision));
                    _out.WriteByte((byte)t.Precision); _out.WriteByte((byte)t.Scale); break;
                case 0x28:
                    _out.WriteByte(t.Tds); break;
                case 0x29: case 0x2A:
                    _out.WriteByte(t.Tds); _out.WriteByte((byte)t.Scale); break;
                case 0xA7: case 0xAF: case 0xE7: case 0xEF:
                    _out.WriteByte(t.Tds); WriteUShort(t.IsMax ? (ushort)0xFFFF : (ushort)t.Size);
                    _out.Write(Collation, 0, 5); break;
                case 0xA5: case 0xAD:
                    _out.WriteByte(t.Tds); WriteUShort(t.IsMax ? (ushort)0xFFFF : (ushort)t.Size); break;
                default: throw new InvalidOperationException("type " + t.Name);
            }
        }

        private static int DecimalSize(int precision)
        {
            return precision <= 9 ? 5 : precision <= 19 ? 9 : precision <= 28 ? 13 : 17;
        }

        private void WriteValue(SqlType t, object v)
        {
            bool isNull = v == null || v is DBNull;
            switch (t.Tds)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: case 0x6A:
                case 0x28: case 0x29: case 0x2A:
                    if (isNull) { _out.WriteByte(0); return; }
                    byte[] b = FixedBytes(t, v);
                    _out.WriteByte((byte)b.Length);
                    _out.Write(b, 0, b.Length);
                    return;
            }
            byte[] data = null;
            if (!isNull)
            {
                if (t.Tds == 0xA5 || t.Tds == 0xAD) data = Values.ToBytes(v);
                else
                {
                    string s = Values.ToText(v);
                    if ((t.Tds == 0xAF || t.Tds == 0xEF) && !t.IsMax && s.Length < t.Length) s = s.PadRight(t.Length);
                    data = t.Tds == 0xA7 || t.Tds == 0xAF ? Ansi.GetBytes(s) : Encoding.Unicode.GetBytes(s);
                }
                if (t.Tds == 0xAD && data.Length < t.Size) Array.Resize(ref data, t.Size);
            }
            if (t.IsMax)
            {
                if (data == null) { _out.Write(BitConverter.GetBytes(ulong.MaxValue), 0, 8); return; }
                _out.Write(BitConverter.GetBytes((ulong)data.Length), 0, 8);
                if (data.Length > 0) { WriteInt(data.Length); _out.Write(data, 0, data.Length); }
                WriteInt(0);
                return;
            }
            if (data == null) { WriteUShort(0xFFFF); return; }
            if (data.Length > t.Size) Array.Resize(ref data, t.Size);
            WriteUShort((ushort)data.Length);
            _out.Write(data, 0, data.Length);
        }

        private static byte[] FixedBytes(SqlType t, object v)
        {
            switch (t.Tds)
            {
                case 0x26:
                    long l = Values.ToLong(v);
                    var lb = BitConverter.GetBytes(l);
                    Array.Resize(ref lb, t.Size);
                    return lb;
                case 0x68: return new[] { (byte)(Values.ToLong(v) != 0 ? 1 : 0) };
                case 0x6D:
                    return t.Size == 4 ? BitConverter.GetBytes((float)Values.ToDouble(v)) : BitConverter.GetBytes(Values.ToDouble(v));
                case 0x6E:
                    long money = (long)Math.Round(Values.ToDecimal(v) * 10000m);
                    if (t.Size == 4) return BitConverter.GetBytes((int)money);
                    var mb = new byte[8];
                    Buffer.BlockCopy(BitConverter.GetBytes((int)(money >> 32)), 0, mb, 0, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes((int)money), 0, mb, 4, 4);
                    return mb;
                case 0x6A:
                    decimal d = Math.Round(Values.ToDecimal(v), t.Scale, MidpointRounding.AwayFromZero);
                    decimal scaled = Math.Abs(d);
                    for (int i = 0; i < t.Scale; i++) scaled *= 10;
                    int[] bits = decimal.GetBits(decimal.Truncate(scaled));
                    var db = new byte[DecimalSize(t.Precision)];
                    db[0] = (byte)(d < 0 ? 0 : 1);
                    for (int i = 0; i < 3 && 1 + i * 4 < db.Length; i++)
                        Buffer.BlockCopy(BitConverter.GetBytes(bits[i]), 0, db, 1 + i * 4, 4);
                    return db;
                case 0x6F:
                    DateTime dt = Values.ToDateTime(v);
                    var day0 = new DateTime(1900, 1, 1);
                    if (t.Size == 4)
                    {
                        var sb = new byte[4];
                        Buffer.BlockCopy(BitConverter.GetBytes((ushort)(dt.Date - day0).Days), 0, sb, 0, 2);
                        Buffer.BlockCopy(BitConverter.GetBytes((ushort)dt.TimeOfDay.TotalMinutes), 0, sb, 2, 2);
                        return sb;
                    }
                    var b8 = new byte[8];
                    Buffer.BlockCopy(BitConverter.GetBytes((dt.Date - day0).Days), 0, b8, 0, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes((uint)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond)), 0, b8, 4, 4);
                    return b8;
                case 0x24: return Guid.Parse(Values.ToText(v)).ToByteArray();
                case 0x28: return DateBytes(Values.ToDateTime(v));
                case 0x29: return TimeBytes(Values.ToDateTime(v).TimeOfDay, t.Scale);
                case 0x2A:
                    DateTime d2 = Values.ToDateTime(v);
                    byte[] tb = TimeBytes(d2.TimeOfDay, t.Scale), dbs = DateBytes(d2);
                    var all = new byte[tb.Length + 3];
                    Buffer.BlockCopy(tb, 0, all, 0, tb.Length);
                    Buffer.BlockCopy(dbs, 0, all, tb.Length, 3);
                    return all;
            }
            throw new InvalidOperationException("type " + t.Name);
        }

        private static byte[] DateBytes(DateTime d)
        {
            int days = (d.Date - DateTime.MinValue).Days;
            return new[] { (byte)days, (byte)(days >> 8), (byte)(days >> 16) };
        }

        private static byte[] TimeBytes(TimeSpan t, int scale)
        {
            long units = t.Ticks;
            for (int i = 7; i > scale; i--) units /= 10;
            int len = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
            var b = BitConverter.GetBytes(units);
            Array.Resize(ref b, len);
            return b;
        }
    }

    /// <summary>Reads RPC parameters: TYPE_INFO followed by the value.</summary>
    internal sealed class TdsReader
    {
        private readonly byte[] _b;
        public int Pos;

        public TdsReader(byte[] b, int pos) { _b = b; Pos = pos; }

        public byte Byte() { return _b[Pos++]; }
        public int UShort() { int v = BitConverter.ToUInt16(_b, Pos); Pos += 2; return v; }
        public int Int() { int v = BitConverter.ToInt32(_b, Pos); Pos += 4; return v; }
        public string Chars(int n) { string s = Encoding.Unicode.GetString(_b, Pos, n * 2); Pos += n * 2; return s; }
        private byte[] Take(int n) { var r = new byte[n]; Buffer.BlockCopy(_b, Pos, r, 0, n); Pos += n; return r; }

        public Value TypedValue()
        {
            byte tds = Byte();
            switch (tds)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                {
                    Byte();
                    int len = Byte();
                    if (len == 0) return new Value(TypeName(tds, len), null);
                    byte[] d = Take(len);
                    return new Value(TypeName(tds, len), Fixed(tds, d));
                }
                case 0x30: return new Value("tinyint", (long)Byte());
                case 0x34: return new Value("smallint", (long)BitConverter.ToInt16(Take(2), 0));
                case 0x38: return new Value("int", (long)BitConverter.ToInt32(Take(4), 0));
                case 0x7F: return new Value("bigint", BitConverter.ToInt64(Take(8), 0));
                case 0x32: return new Value("bit", (long)Byte());
                case 0x3E: return new Value("float", BitConverter.ToDouble(Take(8), 0));
                case 0x6A: case 0x6C:
                {
                    Byte();
                    int precision = Byte(), scale = Byte(), len = Byte();
                    string type = "decimal(" + precision + "," + scale + ")";
                    if (len == 0) return new Value(type, null);
                    bool positive = Byte() == 1;
                    byte[] mag = Take(len - 1);
                    var bits = new int[3];
                    for (int i = 0; i < 3 && i * 4 < mag.Length; i++) bits[i] = BitConverter.ToInt32(mag, i * 4);
                    var d = new decimal(bits[0], bits[1], bits[2], !positive, (byte)scale);
                    return new Value(type, scale == 0 && Math.Abs(d) < long.MaxValue ? (object)(long)d : (double)d);
                }
                case 0x28:
                {
                    int len = Byte();
                    if (len == 0) return new Value("date", null);
                    return new Value("date", Values.Canonical(ReadDate()));
                }
                case 0x29: case 0x2A: case 0x2B:
                {
                    int scale = Byte(), len = Byte();
                    string type = tds == 0x29 ? "time" : "datetime2";
                    if (len == 0) return new Value(type, null);
                    int tlen = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                    byte[] tb = Take(tlen);
                    Array.Resize(ref tb, 8);
                    long units = BitConverter.ToInt64(tb, 0);
                    for (int i = scale; i < 7; i++) units *= 10;
                    var time = new TimeSpan(units);
                    if (tds == 0x29) return new Value(type, time.ToString(@"hh\:mm\:ss\.fffffff"));
                    DateTime date = ReadDate();
                    if (tds == 0x2B) Pos += 2;
                    return new Value(type, Values.Canonical(date + time));
                }
                case 0xA7: case 0xAF: case 0xE7: case 0xEF:
                {
                    int max = UShort();
                    Pos += 5;
                    bool unicode = tds == 0xE7 || tds == 0xEF;
                    string type = (tds == 0xA7 ? "varchar" : tds == 0xAF ? "char" : tds == 0xE7 ? "nvarchar" : "nchar") +
                                  "(" + (max == 0xFFFF ? "max" : (unicode ? max / 2 : max).ToString()) + ")";
                    byte[] d = max == 0xFFFF ? Plp() : Short();
                    if (d == null) return new Value(type, null);
                    return new Value(type, unicode ? Encoding.Unicode.GetString(d) : TdsConnection.Ansi.GetString(d));
                }
                case 0xA5: case 0xAD:
                {
                    int max = UShort();
                    byte[] d = max == 0xFFFF ? Plp() : Short();
                    return new Value(max == 0xFFFF ? "varbinary(max)" : "varbinary(" + max + ")", d);
                }
                case 0x23: case 0x63: case 0x22:
                {
                    Int();
                    if (tds != 0x22) Pos += 5;
                    int len = Int();
                    if (len == -1) return new Value(tds == 0x22 ? "image" : tds == 0x63 ? "ntext" : "text", null);
                    byte[] d = Take(len);
                    if (tds == 0x22) return new Value("image", d);
                    return new Value(tds == 0x63 ? "ntext" : "text", tds == 0x63 ? Encoding.Unicode.GetString(d) : TdsConnection.Ansi.GetString(d));
                }
                case 0xF1:
                {
                    if (Byte() != 0) throw new InvalidDataException("xml schema");
                    byte[] d = Plp();
                    return new Value("xml", d == null ? null : Encoding.Unicode.GetString(d));
                }
            }
            throw new InvalidDataException("parameter type 0x" + tds.ToString("X2"));
        }

        private DateTime ReadDate()
        {
            byte[] d = Take(3);
            return DateTime.MinValue.AddDays(d[0] | (d[1] << 8) | (d[2] << 16));
        }

        private byte[] Short()
        {
            int len = UShort();
            return len == 0xFFFF ? null : Take(len);
        }

        private byte[] Plp()
        {
            ulong total = BitConverter.ToUInt64(_b, Pos);
            Pos += 8;
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while (true)
            {
                int chunk = Int();
                if (chunk == 0) break;
                ms.Write(_b, Pos, chunk);
                Pos += chunk;
            }
            return ms.ToArray();
        }

        private static string TypeName(byte tds, int len)
        {
            switch (tds)
            {
                case 0x26: return len == 1 ? "tinyint" : len == 2 ? "smallint" : len == 8 ? "bigint" : "int";
                case 0x68: return "bit";
                case 0x6D: return len == 4 ? "real" : "float";
                case 0x6E: return "money";
                case 0x6F: return "datetime";
                default: return "uniqueidentifier";
            }
        }

        private static object Fixed(byte tds, byte[] d)
        {
            switch (tds)
            {
                case 0x26:
                    return d.Length == 1 ? d[0] : d.Length == 2 ? BitConverter.ToInt16(d, 0) : d.Length == 4 ? (long)BitConverter.ToInt32(d, 0) : BitConverter.ToInt64(d, 0);
                case 0x68: return (long)d[0];
                case 0x6D: return d.Length == 4 ? (double)BitConverter.ToSingle(d, 0) : BitConverter.ToDouble(d, 0);
                case 0x6E:
                    long m = d.Length == 4 ? BitConverter.ToInt32(d, 0) : ((long)BitConverter.ToInt32(d, 0) << 32) | BitConverter.ToUInt32(d, 4);
                    return m / 10000.0;
                case 0x6F:
                    var day0 = new DateTime(1900, 1, 1);
                    if (d.Length == 4) return Values.Canonical(day0.AddDays(BitConverter.ToUInt16(d, 0)).AddMinutes(BitConverter.ToUInt16(d, 2)));
                    return Values.Canonical(day0.AddDays(BitConverter.ToInt32(d, 0)).AddTicks((long)Math.Round(BitConverter.ToUInt32(d, 4) * (double)TimeSpan.TicksPerSecond / 300)));
                default: return new Guid(d).ToString().ToUpperInvariant();
            }
        }
    }
}
