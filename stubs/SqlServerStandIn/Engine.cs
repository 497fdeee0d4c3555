/*
 * Part of the SQL Server stand-in (see Program.cs): the databases (one SQLite file each in the data folder) and
 * the session of one client connection, which runs T-SQL batches statement by statement: control flow,
 * variables, USE, transactions, EXEC, and the statements themselves rewritten into SQLite (Rewriter.cs, Ddl.cs).
 * A statement that fails is answered with a SQL Server error and the batch goes on, as SQL Server does for
 * statement-level errors.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    internal interface ISink
    {
        void Result(List<Column> cols, List<object[]> rows);
        void Done(ushort curCmd, long count, bool hasCount, bool error);
        void Error(int number, byte cls, string message);
        void Database(string newDb, string oldDb);
        void Transaction(int type, long descriptor);
    }

    internal sealed class Server
    {
        public readonly string Folder;
        private readonly object _lock = new object();

        public Server(string folder)
        {
            Folder = folder;
            Directory.CreateDirectory(folder);
            Functions.Register();
            if (FindDatabase("master") == null) CreateDatabase("master");
        }

        public string PathOf(string db) { return Path.Combine(Folder, db + ".sqlite"); }

        public List<string> Databases()
        {
            return Directory.GetFiles(Folder, "*.sqlite").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToList();
        }

        public string FindDatabase(string name)
        {
            return Databases().FirstOrDefault(d => string.Equals(d, name, StringComparison.OrdinalIgnoreCase));
        }

        public int DatabaseId(string name)
        {
            string[] system = { "master", "tempdb", "model", "msdb" };
            int i = Array.FindIndex(system, s => s.Equals(name, StringComparison.OrdinalIgnoreCase));
            return i >= 0 ? i + 1 : 5 + Databases().Where(d => Array.IndexOf(system, d.ToLowerInvariant()) < 0).ToList()
                       .FindIndex(d => d.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        public void CreateDatabase(string name)
        {
            lock (_lock)
            {
                if (FindDatabase(name) != null)
                    throw new SqlError(1801, "Database '" + name + "' already exists. Choose a different database name.");
                if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) throw new SqlError(102, "Incorrect syntax near '" + name + "'.", 15);
                string tmp = PathOf(name) + ".new";
                using (var c = new SqliteConnection("Data Source=" + tmp + ";Pooling=False"))
                {
                    c.Open();
                    using (var cmd = c.CreateCommand())
                    {
                        cmd.CommandText = "PRAGMA journal_mode=WAL; " +
                                          "CREATE TABLE __identity(tbl TEXT NOT NULL COLLATE NOCASE, col TEXT NOT NULL COLLATE NOCASE, type TEXT NOT NULL, PRIMARY KEY (tbl, col)); " +
                                          "CREATE TABLE __procs(name TEXT PRIMARY KEY COLLATE NOCASE, params TEXT NOT NULL, body TEXT NOT NULL);";
                        cmd.ExecuteNonQuery();
                    }
                }
                File.Move(tmp, PathOf(name));
            }
        }

        private readonly Dictionary<string, int> _inUse = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Counts the sessions whose current database is db (SQL Server refuses to drop such a database).</summary>
        public void Use(string db, int delta)
        {
            lock (_lock)
            {
                int n;
                _inUse.TryGetValue(db, out n);
                _inUse[db] = n + delta;
            }
        }

        public void DropDatabase(string name)
        {
            lock (_lock)
            {
                string actual = FindDatabase(name);
                if (actual == null) throw new SqlError(3701, "Cannot drop the database '" + name + "', because it does not exist or you do not have permission.");
                int n;
                if (_inUse.TryGetValue(actual, out n) && n > 0) throw new SqlError(3702, "Cannot drop database \"" + actual + "\" because it is currently in use.");
                foreach (string suffix in new[] { "", "-wal", "-shm" })
                    if (File.Exists(PathOf(actual) + suffix)) File.Delete(PathOf(actual) + suffix);
            }
        }
    }

    internal sealed class Var
    {
        public SqlType Type;
        public object V;
    }

    /// <summary>State of one batch (or procedure body) while it runs.</summary>
    internal sealed class Ctx
    {
        public ISink Sink;
        public Dictionary<string, Var> Vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
        public bool Returned, Break, Continue;
        public int TryDepth;
        public SqlError LastError;
    }

    internal sealed partial class Session : IDisposable
    {
        private static long _nextTransaction;
        private readonly Server _server;
        private readonly string _loginDb;
        private readonly int _spid;
        private readonly HashSet<string> _attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private int _tranCount;
        private long _tranId;
        private bool _noCount, _browse;
        private Dictionary<string, SqlType> _columnTypes;
        private long _columnTypesVersion = -1;

        public SqliteConnection Conn;
        public string Db;
        public object LastIdentity;
        public long RowCount;

        public Session(Server server, string db, int spid)
        {
            _server = server;
            _loginDb = db;
            _spid = spid;
            Open(db);
        }

        public Server Server { get { return _server; } }
        public int Spid { get { return _spid; } }
        public bool InTransaction { get { return _tranCount > 0; } }

        private void Open(string db)
        {
            if (Conn != null) { Conn.Dispose(); _server.Use(Db, -1); }
            _server.Use(db, 1);
            Conn = new SqliteConnection("Data Source=" + _server.PathOf(db) + ";Pooling=False");
            Conn.Open();
            Exec("PRAGMA foreign_keys=ON; PRAGMA busy_timeout=30000;");
            Db = db;
            _attached.Clear();
            _columnTypesVersion = -1;
        }

        public void Dispose()
        {
            if (Conn != null) { Conn.Dispose(); _server.Use(Db, -1); }
        }

        public void Reset()
        {
            if (_tranCount > 0) { _tranCount = 0; try { Exec("ROLLBACK"); } catch (SqliteException) { } }
            if (!Db.Equals(_loginDb, StringComparison.OrdinalIgnoreCase)) Open(_loginDb);
            _noCount = false;
        }

        // ---- SQLite helpers ----

        public int Exec(string sql, params object[] args)
        {
            using (SqliteCommand cmd = Command(sql, args.Select((a, i) => new KeyValuePair<string, object>("@a" + i, a))))
                return cmd.ExecuteNonQuery();
        }

        public object Scalar(string sql, params object[] args)
        {
            using (SqliteCommand cmd = Command(sql, args.Select((a, i) => new KeyValuePair<string, object>("@a" + i, a))))
            {
                object v = cmd.ExecuteScalar();
                return v is DBNull ? null : v;
            }
        }

        public List<object[]> Rows(string sql, params object[] args)
        {
            var rows = new List<object[]>();
            using (SqliteCommand cmd = Command(sql, args.Select((a, i) => new KeyValuePair<string, object>("@a" + i, a))))
            using (SqliteDataReader r = cmd.ExecuteReader())
                while (r.Read())
                {
                    var row = new object[r.FieldCount];
                    for (int i = 0; i < row.Length; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                    rows.Add(row);
                }
            return rows;
        }

        public SqliteCommand Command(string sql, IEnumerable<KeyValuePair<string, object>> args)
        {
            SqliteCommand cmd = Conn.CreateCommand();
            cmd.CommandText = sql;
            cmd.CommandTimeout = 60;
            foreach (KeyValuePair<string, object> a in args)
                cmd.Parameters.Add(new SqliteParameter(a.Key, Values.ToSqlite(a.Value) ?? DBNull.Value));
            return cmd;
        }

        private static void CheckFunctionError()
        {
            Exception e = Functions.Pending;
            Functions.Pending = null;
            if (e == null) return;
            if (e is SqlError) throw e;
            throw new SqlError(8114, e.Message);
        }

        /// <summary>Schema name under which a database is reachable from this connection (ATTACH on first use).</summary>
        public string Schema(string db)
        {
            if (db == null || db.Equals(Db, StringComparison.OrdinalIgnoreCase)) return "main";
            if (db.Equals("tempdb", StringComparison.OrdinalIgnoreCase)) return "temp";
            string actual = _server.FindDatabase(db);
            if (actual == null) throw new SqlError(911, "Database '" + db + "' does not exist. Make sure that the name is entered correctly.");
            if (_attached.Add(actual))
            {
                if (_tranCount > 0) { _attached.Remove(actual); throw new SqlError(3910, "Database '" + actual + "' can't be reached inside a transaction by the stand-in; use it once before the transaction."); }
                Exec("ATTACH DATABASE @a0 AS \"" + actual + "\"", _server.PathOf(actual));
            }
            return actual;
        }

        public static string Q(string name) { return "\"" + name.Replace("\"", "\"\"") + "\""; }

        public static string Lit(object v)
        {
            v = Values.ToSqlite(v);
            if (v == null) return "NULL";
            if (v is string) return "'" + ((string)v).Replace("'", "''") + "'";
            if (v is double) return ((double)v).ToString("R", CultureInfo.InvariantCulture);
            if (v is byte[]) return "X'" + BitConverter.ToString((byte[])v).Replace("-", "") + "'";
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        /// <summary>SQL Server type of every column name in the current database (and attached ones), for '+' on text.</summary>
        public Dictionary<string, SqlType> ColumnTypes()
        {
            long version = Convert.ToInt64(Scalar("PRAGMA schema_version")) * 100 + _attached.Count;
            if (version == _columnTypesVersion) return _columnTypes;
            var map = new Dictionary<string, SqlType>(StringComparer.OrdinalIgnoreCase);
            foreach (string s in new[] { "main" }.Concat(_attached))
                foreach (object[] row in Rows("SELECT p.name, coalesce(i.type, p.type) FROM " + Q(s) + ".sqlite_master m JOIN pragma_table_info(m.name, '" + s +
                                              "') p LEFT JOIN " + Q(s) + ".__identity i ON i.tbl = m.name AND i.col = p.name WHERE m.type IN ('table','view')"))
                {
                    SqlType t = row[1] == null ? null : SqlType.Parse((string)row[1]);
                    if (t != null && !map.ContainsKey((string)row[0])) map[(string)row[0]] = t;
                }
            _columnTypes = map;
            _columnTypesVersion = version;
            return map;
        }

        public string IdentityType(string schema, string table, string column)
        {
            if (table == null || column == null) return null;
            try { return (string)Scalar("SELECT type FROM " + Q(schema ?? "main") + ".__identity WHERE tbl = @a0 AND col = @a1", table, column); }
            catch (SqliteException) { return null; }
        }

        // ---- batches ----

        public void ExecuteBatch(string sql, Dictionary<string, Var> vars, ISink sink)
        {
            List<Stmt> stmts;
            try { stmts = Parser.Parse(Lexer.Lex(sql)); }
            catch (SqlError e)
            {
                Log(e, sql);
                sink.Error(e.Number, e.Class, e.Message);
                sink.Done(0, 0, false, true);
                return;
            }
            var c = new Ctx { Sink = sink };
            if (vars != null) c.Vars = vars;
            foreach (Stmt s in stmts)
            {
                Run(s, c);
                if (c.Returned) break;
            }
        }

        public void ExecuteRpc(string proc, List<KeyValuePair<string, Value>> args, ISink sink)
        {
            if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) && args.Count > 0)
            {
                var vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
                if (args.Count > 1 && args[1].Value.V is string)
                    foreach (KeyValuePair<string, SqlType> p in ParamDeclarations((string)args[1].Value.V))
                        vars[p.Key] = new Var { Type = p.Value };
                foreach (KeyValuePair<string, Value> a in args.Skip(2))
                {
                    Var v;
                    if (!vars.TryGetValue(a.Key, out v)) vars[a.Key] = v = new Var { Type = SqlType.Parse(a.Value.Type) };
                    v.V = Values.ToSqlite(a.Value.V);
                }
                Scoped(() => ExecuteBatch(Values.ToText(args[0].Value.V), vars, sink));
                return;
            }
            var c = new Ctx { Sink = sink };
            try
            {
                Scoped(() => CallProcedure(proc, args.Select(a => new KeyValuePair<string, object>(a.Key, a.Value.V)).ToList(), c));
            }
            catch (SqlError e) { Report(e, c, "EXEC " + proc); }
        }

        private static List<KeyValuePair<string, SqlType>> ParamDeclarations(string text)
        {
            var list = new List<KeyValuePair<string, SqlType>>();
            List<Tok> t = Lexer.Lex(text);
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].K != TK.Var) continue;
                string name = t[i].T;
                int j = i + 1;
                if (j < t.Count && t[j].Is("AS")) j++;
                int end = j + 1;
                if (end < t.Count && t[end].IsOp("(")) while (end < t.Count && !t[end].IsOp(")")) end++;
                list.Add(new KeyValuePair<string, SqlType>(name, SqlType.Parse(TypeText(t, j, Math.Min(end + 1, t.Count)))));
                i = end;
            }
            return list;
        }

        public static string TypeText(List<Tok> t, int a, int b)
        {
            var sb = new StringBuilder();
            for (int i = a; i < b; i++) sb.Append(t[i].T).Append(t[i].K == TK.Word && i + 1 < b && t[i + 1].K == TK.Word ? " " : "");
            return sb.ToString();
        }

        private void Run(Stmt s, Ctx c)
        {
            if (s is Simple)
            {
                var simple = (Simple)s;
                Functions.Pending = null;
                try
                {
                    Dispatch(simple, c);
                    CheckFunctionError();
                }
                catch (SqlError e)
                {
                    if (c.TryDepth > 0) throw;
                    Report(e, c, TokensText(simple.T));
                }
                catch (SqliteException e)
                {
                    SqlError se = Map(e);
                    if (c.TryDepth > 0) throw se;
                    Report(se, c, TokensText(simple.T));
                }
                return;
            }
            if (s is IfStmt)
            {
                var f = (IfStmt)s;
                bool b;
                try { b = Condition(f.Cond, c); }
                catch (Exception e) when (e is SqlError || e is SqliteException)
                {
                    SqlError se = e as SqlError ?? Map((SqliteException)e);
                    if (c.TryDepth > 0) throw se;
                    Report(se, c, "IF " + TokensText(f.Cond));
                    return;
                }
                if (b) Run(f.Then, c);
                else if (f.Else != null) Run(f.Else, c);
                return;
            }
            if (s is WhileStmt)
            {
                var w = (WhileStmt)s;
                for (int guard = 0; !c.Returned && Condition(w.Cond, c); guard++)
                {
                    if (guard > 10000000) throw new SqlError(50000, "WHILE loop does not end.");
                    Run(w.Body, c);
                    c.Continue = false;
                    if (c.Break) { c.Break = false; break; }
                }
                return;
            }
            if (s is Block)
            {
                foreach (Stmt x in ((Block)s).Body)
                {
                    Run(x, c);
                    if (c.Returned || c.Break || c.Continue) break;
                }
                return;
            }
            var tc = (TryCatch)s;
            c.TryDepth++;
            try { Run(tc.Try, c); }
            catch (SqlError e)
            {
                c.TryDepth--;
                c.LastError = e;
                Run(tc.Catch, c);
                return;
            }
            c.TryDepth--;
        }

        private void Report(SqlError e, Ctx c, string statement)
        {
            Log(e, statement);
            c.Sink.Error(e.Number, e.Class, e.Message);
            c.Sink.Done(0, 0, false, true);
        }

        private void Log(SqlError e, string statement)
        {
            if (statement.Length > 300) statement = statement.Substring(0, 300) + "...";
            Console.Error.WriteLine("[" + _spid + " " + Db + "] error " + e.Number + ": " + e.Message + "\n    in: " + statement.Replace("\n", " "));
        }

        public static string TokensText(List<Tok> t)
        {
            var sb = new StringBuilder();
            foreach (Tok k in t)
            {
                if (sb.Length > 0) sb.Append(' ');
                switch (k.K)
                {
                    case TK.Str: sb.Append("N'").Append(k.T.Replace("'", "''")).Append('\''); break;
                    case TK.Ident: sb.Append('[').Append(k.T.Replace("]", "]]")).Append(']'); break;
                    case TK.Bin: sb.Append("0x").Append(k.T); break;
                    default: sb.Append(k.T); break;
                }
            }
            return sb.ToString();
        }

        private SqlError Map(SqliteException e)
        {
            string m = e.Message;
            int nl = m.LastIndexOf('\n');
            if (nl >= 0) m = m.Substring(nl + 1);
            m = m.Trim();
            Func<string, string> after = p => m.Substring(m.IndexOf(p, StringComparison.Ordinal) + p.Length).Trim();
            if (m.Contains("no such table:")) return new SqlError(208, "Invalid object name '" + after("no such table:").Replace("main.", "") + "'.");
            if (m.Contains("no such column:"))
            {
                string col = after("no such column:");
                return new SqlError(207, "Invalid column name '" + col.Substring(col.LastIndexOf('.') + 1) + "'.");
            }
            if (m.Contains("already exists"))
            {
                string[] w = m.Split(' ');
                return new SqlError(2714, "There is already an object named '" + (w.Length > 1 ? w[1].Trim('"') : m) + "' in the database.");
            }
            if (m.Contains("UNIQUE constraint failed:"))
            {
                string tc = after("UNIQUE constraint failed:").Split(',')[0].Trim();
                string table = tc.Split('.')[0];
                return new SqlError(2627, "Violation of PRIMARY KEY constraint 'PK_" + table + "'. Cannot insert duplicate key in object 'dbo." + table + "'.", 14);
            }
            if (m.Contains("NOT NULL constraint failed:"))
            {
                string[] tc = after("NOT NULL constraint failed:").Split('.');
                return new SqlError(515, "Cannot insert the value NULL into column '" + tc[tc.Length - 1] + "', table '" + Db + ".dbo." + tc[0] +
                                         "'; column does not allow nulls. INSERT fails.");
            }
            if (m.Contains("FOREIGN KEY constraint failed")) return new SqlError(547, "The statement conflicted with a FOREIGN KEY constraint. The statement has been terminated.");
            if (m.Contains("CHECK constraint failed")) return new SqlError(547, "The statement conflicted with the CHECK constraint " + after("CHECK constraint failed:") + ".");
            if (m.Contains("syntax error"))
            {
                int q1 = m.IndexOf('"'), q2 = m.IndexOf('"', q1 + 1);
                return new SqlError(102, "Incorrect syntax near '" + (q1 >= 0 && q2 > q1 ? m.Substring(q1 + 1, q2 - q1 - 1) : m) + "'.", 15);
            }
            if (m.Contains("duplicate column name:")) return new SqlError(2705, "Column names in each table must be unique. Column name '" + after("duplicate column name:") + "' is specified more than once.");
            if (m.Contains("locked") || m.Contains("busy"))
                return new SqlError(1205, "Transaction (Process ID " + _spid + ") was deadlocked on lock resources with another process and has been chosen as the deadlock victim. Rerun the transaction.", 13);
            if (m.Contains("no such function:")) return new SqlError(195, "'" + after("no such function:") + "' is not a recognized built-in function name.", 15);
            return new SqlError(50000, m);
        }

        // ---- statements ----

        private void Dispatch(Simple s, Ctx c)
        {
            List<Tok> t = s.T;
            switch (s.Kind)
            {
                case "SELECT": case "WITH": Select(t, c); return;
                case "INSERT": case "UPDATE": case "DELETE": Dml(s, c); return;
                case "CREATE TABLE": CreateTable(t); return;
                case "ALTER TABLE": AlterTable(t, c); return;
                case "DROP TABLE": case "DROP VIEW": case "DROP PROCEDURE": case "DROP INDEX": Drop(t); return;
                case "CREATE INDEX": CreateIndex(t); return;
                case "CREATE VIEW": case "ALTER VIEW": CreateView(t, s.Kind == "ALTER VIEW"); return;
                case "CREATE PROCEDURE": case "ALTER PROCEDURE": CreateProcedure(t, s.Kind == "ALTER PROCEDURE"); return;
                case "TRUNCATE": Truncate(t); return;
                case "CREATE DATABASE": _server.CreateDatabase(Name(t, 2)); return;
                case "DROP DATABASE":
                    string dropped = Name(t, 2);
                    if (_attached.Contains(dropped)) { Exec("DETACH DATABASE " + Q(_server.FindDatabase(dropped))); _attached.Remove(dropped); }
                    _server.DropDatabase(dropped);
                    return;
                case "ALTER DATABASE": case "GRANT": case "DENY": case "REVOKE": case "CHECKPOINT": case "DBCC": return;
                case "USE": Use(Name(t, 1), c); return;
                case "DECLARE": Declare(t, c); return;
                case "SET": Set(t, c); return;
                case "EXEC": case "EXECUTE": ExecStatement(t, c); return;
                case "BEGIN TRAN": BeginTran(c.Sink); return;
                case "COMMIT": CommitTran(c.Sink); return;
                case "ROLLBACK": RollbackTran(c.Sink); return;
                case "SAVE": return;
                case "PRINT": c.Sink.Error(0, 0, Values.ToText(Eval(t, 1, t.Count, c)) ?? ""); return;
                case "RAISERROR": RaisError(t, c); return;
                case "THROW":
                    if (t.Count == 1) throw c.LastError ?? new SqlError(10704, "To rethrow an error, a THROW statement must be used inside a CATCH block.");
                    List<KeyValuePair<int, int>> ta = Args(t, 1, t.Count);
                    throw new SqlError((int)Values.ToLong(Eval(t, ta[0].Key, ta[0].Value, c)), Values.ToText(Eval(t, ta[1].Key, ta[1].Value, c)));
                case "RETURN": c.Returned = true; return;
                case "BREAK": c.Break = true; return;
                case "CONTINUE": c.Continue = true; return;
            }
            throw new SqlError(156, "Incorrect syntax near the keyword '" + t[0].T + "'.", 15);
        }

        private static string Name(List<Tok> t, int i)
        {
            if (i >= t.Count || !t[i].IsName) throw new SqlError(102, "Incorrect syntax near '" + (i < t.Count ? t[i].T : "") + "'.", 15);
            return t[i].T;
        }

        private void Use(string name, Ctx c)
        {
            string actual = _server.FindDatabase(name);
            if (actual == null) throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
            if (actual.Equals(Db, StringComparison.OrdinalIgnoreCase)) return;
            if (_tranCount > 0) throw new SqlError(3910, "USE inside a transaction is not supported by the stand-in.");
            string old = Db;
            Open(actual);
            c.Sink.Database(actual, old);
        }

        private void Select(List<Tok> t, Ctx c)
        {
            if (t.Count > 2 && t[0].Is("SELECT") && t[1].K == TK.Var && t[2].IsOp("="))
            {
                SelectAssign(t, c);
                return;
            }
            var rw = new Rewriter(this, c);
            string sql = rw.Statement(t);
            List<Column> cols;
            List<object[]> rows = Query(sql, rw, out cols);
            RowCount = rows.Count;
            c.Sink.Result(cols, rows);
            c.Sink.Done(0xC1, rows.Count, !_noCount, false);
        }

        private void SelectAssign(List<Tok> t, Ctx c)
        {
            // SELECT @a = expr, @b = expr [FROM ...]: run the expressions, assign from the last row.
            var targets = new List<string>();
            var items = new List<Tok> { t[0] };
            int i = 1, depth = 0;
            while (i < t.Count)
            {
                if (depth == 0 && t[i].K == TK.Var && i + 1 < t.Count && t[i + 1].IsOp("="))
                {
                    targets.Add(t[i].T);
                    i += 2;
                    continue;
                }
                if (t[i].IsOp("(")) depth++;
                if (t[i].IsOp(")")) depth--;
                items.Add(t[i]);
                i++;
            }
            var rw = new Rewriter(this, c);
            List<Column> cols;
            List<object[]> rows = Query(rw.Statement(items), rw, out cols);
            RowCount = rows.Count;
            if (rows.Count == 0) return;
            object[] last = rows[rows.Count - 1];
            for (int k = 0; k < targets.Count && k < last.Length; k++) Assign(targets[k], last[k], c);
        }

        private void Dml(Simple s, Ctx c)
        {
            var rw = new Rewriter(this, c);
            string sql = rw.Statement(s.T);
            int n;
            using (SqliteCommand cmd = Command(sql, rw.Params)) n = cmd.ExecuteNonQuery();
            CheckFunctionError();
            RowCount = n;
            if (s.Kind == "INSERT" && n > 0 && rw.InsertTarget != null && IdentityColumn(rw.InsertTarget[0], rw.InsertTarget[1]) != null)
                LastIdentity = Scalar("SELECT last_insert_rowid()");
            ushort cmdCode = s.Kind == "INSERT" ? (ushort)0xC3 : s.Kind == "DELETE" ? (ushort)0xC4 : (ushort)0xC5;
            c.Sink.Done(cmdCode, n, !_noCount, false);
        }

        public string IdentityColumn(string schema, string table)
        {
            try { return (string)Scalar("SELECT col FROM " + Q(schema) + ".__identity WHERE tbl = @a0", table); }
            catch (SqliteException) { return null; }
        }

        public List<object[]> Query(string sql, Rewriter rw, out List<Column> cols)
        {
            var rows = new List<object[]>();
            cols = new List<Column>();
            using (SqliteCommand cmd = Command(sql, rw.Params))
            using (SqliteDataReader r = cmd.ExecuteReader())
            {
                int n = r.FieldCount;
                var decl = new string[n];
                for (int i = 0; i < n; i++) decl[i] = r.GetDataTypeName(i);
                var origins = new string[n][];
                for (int i = 0; i < n; i++) if (decl[i] == "INTEGER" || _browse) origins[i] = Origin(r, i);
                while (r.Read())
                {
                    var row = new object[n];
                    for (int i = 0; i < n; i++) row[i] = Raw(r, i);
                    rows.Add(row);
                }
                CheckFunctionError();
                for (int i = 0; i < n; i++)
                {
                    string name = r.GetName(i);
                    SqlType type = null;
                    if (decl[i] == "INTEGER")
                    {
                        string it = origins[i] == null ? null : IdentityType(origins[i][0], origins[i][1], origins[i][2]);
                        type = SqlType.Parse(it ?? "int");
                    }
                    else if (!string.IsNullOrEmpty(decl[i])) type = SqlType.Parse(decl[i]);
                    if (type == null) type = rw.HintFor(name);
                    if (type == null) type = Infer(rows, i);
                    if (name.IndexOfAny(new[] { '(', ' ', '\'', '"' }) >= 0) name = "";
                    var col = new Column { Name = name, Type = type, Identity = decl[i] == "INTEGER" };
                    if (_browse && origins[i] != null && origins[i][1] != null)
                    {
                        col.Table = origins[i][1];
                        col.BaseName = origins[i][2];
                        col.Key = Rows("SELECT 1 FROM pragma_table_info(@a0, @a1) WHERE name = @a2 AND pk > 0", col.Table, origins[i][0] ?? "main", col.BaseName).Count > 0;
                    }
                    cols.Add(col);
                }
            }
            return rows;
        }

        private static readonly FieldInfo StatementField = typeof(SqliteDataReader).GetField("_activeStatement", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>Database, table and column a result column comes from (sqlite3_column_*_name).</summary>
        private static string[] Origin(SqliteDataReader r, int i)
        {
            try
            {
                object stmt = StatementField.GetValue(r);
                object sql = stmt.GetType().GetField("_sql", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(stmt);
                Func<string, string> call = m => (string)sql.GetType().GetMethod(m, BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(sql, new[] { stmt, (object)i });
                return new[] { call("ColumnDatabaseName"), call("ColumnTableName"), call("ColumnOriginalName") };
            }
            catch (Exception) { return null; }
        }

        private static object Raw(SqliteDataReader r, int i)
        {
            if (r.IsDBNull(i)) return null;
            try { return Values.ToSqlite(r.GetValue(i)); }
            catch (Exception)
            {
                try { return r.GetString(i); }
                catch (Exception) { return null; }
            }
        }

        private static SqlType Infer(List<object[]> rows, int i)
        {
            bool text = false, blob = false, real = false, big = false;
            int len = 1;
            foreach (object[] row in rows)
            {
                object v = row[i];
                if (v is string) { text = true; len = Math.Max(len, ((string)v).Length); }
                else if (v is byte[]) blob = true;
                else if (v is double) real = true;
                else if (v is long && ((long)v > int.MaxValue || (long)v < int.MinValue)) big = true;
            }
            if (text) return SqlType.Parse(len > 4000 ? "nvarchar(max)" : "nvarchar(4000)");
            if (blob) return SqlType.Parse("varbinary(max)");
            if (real) return SqlType.Parse("float");
            return SqlType.Parse(big ? "bigint" : "int");
        }

        // ---- expressions and variables ----

        public object Eval(List<Tok> t, int a, int b, Ctx c)
        {
            SqlType type;
            return Eval(t, a, b, c, out type);
        }

        private object Eval(List<Tok> t, int a, int b, Ctx c, out SqlType type)
        {
            var rw = new Rewriter(this, c);
            string expr = rw.Expression(t, a, b);
            List<Column> cols;
            List<object[]> rows = Query("SELECT " + expr + " AS \"value\"", rw, out cols);
            type = cols[0].Type;
            return rows.Count == 0 ? null : rows[0][0];
        }

        private bool Condition(List<Tok> cond, Ctx c)
        {
            var rw = new Rewriter(this, c);
            string expr = rw.Expression(cond, 0, cond.Count);
            using (SqliteCommand cmd = Command("SELECT CASE WHEN " + expr + " THEN 1 ELSE 0 END", rw.Params))
            {
                object v = cmd.ExecuteScalar();
                CheckFunctionError();
                return Convert.ToInt64(v) == 1;
            }
        }

        private void Assign(string name, object value, Ctx c)
        {
            Var v;
            if (!c.Vars.TryGetValue(name, out v)) throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".", 15);
            v.V = v.Type != null ? Values.Cast(value, v.Type) : Values.ToSqlite(value);
        }

        private void Declare(List<Tok> t, Ctx c)
        {
            int i = 1;
            while (i < t.Count)
            {
                if (t[i].K != TK.Var) throw new SqlError(102, "Incorrect syntax near '" + t[i].T + "'.", 15);
                string name = t[i++].T;
                if (i < t.Count && t[i].Is("AS")) i++;
                if (i < t.Count && (t[i].Is("TABLE") || t[i].Is("CURSOR")))
                    throw new SqlError(50000, "DECLARE " + t[i].T + " is not supported by the stand-in.");
                int ts = i++;
                if (i < t.Count && t[i].IsOp("(")) i = Rewriter.Match(t, i) + 1;
                var v = new Var { Type = SqlType.Parse(TypeText(t, ts, i)) };
                c.Vars[name] = v;
                if (i < t.Count && t[i].IsOp("="))
                {
                    int end = Rewriter.NextComma(t, i + 1, t.Count);
                    Assign(name, Eval(t, i + 1, end, c), c);
                    i = end;
                }
                if (i < t.Count && t[i].IsOp(",")) i++;
            }
        }

        private void Set(List<Tok> t, Ctx c)
        {
            if (t.Count > 2 && t[1].K == TK.Var)
            {
                string op = t[2].T;
                object v = Eval(t, 3, t.Count, c);
                if (op != "=")
                {
                    Var cur;
                    if (!c.Vars.TryGetValue(t[1].T, out cur)) throw new SqlError(137, "Must declare the scalar variable \"" + t[1].T + "\".", 15);
                    string sqlOp = op == "+=" && (cur.V is string || v is string) ? "||" : op.Substring(0, 1);
                    v = Scalar("SELECT @a0 " + sqlOp + " @a1", cur.V, v);
                }
                Assign(t[1].T, v, c);
                return;
            }
            if (t.Count > 2 && t[1].Is("NOCOUNT")) _noCount = t[2].Is("ON");
            if (t.Count > 2 && t[1].Is("NO_BROWSETABLE")) _browse = t[2].Is("ON");
        }

        private void RaisError(List<Tok> t, Ctx c)
        {
            int a = t.Count > 1 && t[1].IsOp("(") ? 2 : 1, b = a == 2 ? Rewriter.Match(t, 1) : t.Count;
            List<KeyValuePair<int, int>> args = Args(t, a, b);
            string msg = Values.ToText(Eval(t, args[0].Key, args[0].Value, c)) ?? "";
            int severity = args.Count > 1 ? (int)Values.ToLong(Eval(t, args[1].Key, args[1].Value, c)) : 16;
            for (int k = 3; k < args.Count; k++)
            {
                int p = msg.IndexOf('%');
                if (p < 0 || p + 1 >= msg.Length) break;
                msg = msg.Substring(0, p) + Values.ToText(Eval(t, args[k].Key, args[k].Value, c)) + msg.Substring(p + 2);
            }
            if (severity <= 10) c.Sink.Error(50000, (byte)severity, msg);
            else throw new SqlError(50000, msg, (byte)severity);
        }

        /// <summary>SET options made inside a procedure or dynamic SQL end with it, as on SQL Server.</summary>
        private void Scoped(Action a)
        {
            bool noCount = _noCount;
            try { a(); }
            finally { _noCount = noCount; }
        }

        public static List<KeyValuePair<int, int>> Args(List<Tok> t, int a, int b)
        {
            var list = new List<KeyValuePair<int, int>>();
            while (a < b)
            {
                int e = Rewriter.NextComma(t, a, b);
                list.Add(new KeyValuePair<int, int>(a, e));
                a = e + 1;
            }
            return list;
        }

        // ---- EXEC ----

        private void ExecStatement(List<Tok> t, Ctx c)
        {
            int i = 1;
            if (i < t.Count && t[i].IsOp("("))
            {
                int m = Rewriter.Match(t, i);
                string text = Values.ToText(Eval(t, i + 1, m, c)) ?? "";
                Scoped(() => ExecuteBatch(text, null, c.Sink));
                return;
            }
            string retVar = null;
            if (i + 1 < t.Count && t[i].K == TK.Var && t[i + 1].IsOp("=")) { retVar = t[i].T; i += 2; }
            string proc = "";
            while (i < t.Count && (t[i].IsName || t[i].IsOp(".")))
            {
                proc = t[i].IsOp(".") ? "" : t[i].T;
                i++;
            }
            var args = new List<KeyValuePair<string, object>>();
            foreach (KeyValuePair<int, int> a in Args(t, i, t.Count))
            {
                int s = a.Key, e = a.Value;
                string name = null;
                if (e - s > 2 && t[s].K == TK.Var && t[s + 1].IsOp("=")) { name = t[s].T; s += 2; }
                if (e > s && (t[e - 1].Is("OUTPUT") || t[e - 1].Is("OUT"))) e--;
                args.Add(new KeyValuePair<string, object>(name, s < e ? Eval(t, s, e, c) : null));
            }
            if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
                if (args.Count > 1 && args[1].Value is string)
                    foreach (KeyValuePair<string, SqlType> p in ParamDeclarations((string)args[1].Value)) vars[p.Key] = new Var { Type = p.Value };
                foreach (KeyValuePair<string, object> a in args.Skip(2).Where(a => a.Key != null))
                    vars[a.Key] = new Var { Type = vars.ContainsKey(a.Key) ? vars[a.Key].Type : null, V = Values.ToSqlite(a.Value) };
                Scoped(() => ExecuteBatch(Values.ToText(args[0].Value) ?? "", vars, c.Sink));
                return;
            }
            int ret = 0;
            Scoped(() => ret = CallProcedure(proc, args, c));
            if (retVar != null) Assign(retVar, (long)ret, c);
        }

        private int CallProcedure(string proc, List<KeyValuePair<string, object>> args, Ctx c)
        {
            Func<int, string> arg = k => k < args.Count ? Values.ToText(args[k].Value) : null;
            switch (proc.ToLowerInvariant())
            {
                case "sp_rename": Rename(arg(0), arg(1), arg(2), c); return 0;
                case "sp_addextendedproperty": case "sp_updateextendedproperty": case "sp_dropextendedproperty": return 0;
            }
            List<object[]> rows = Rows("SELECT params, body FROM __procs WHERE name = @a0", proc);
            if (rows.Count == 0) throw new SqlError(2812, "Could not find stored procedure '" + proc + "'.");
            var pc = new Ctx { Sink = c.Sink };
            List<Tok> pt = Lexer.Lex((string)rows[0][0]);
            int position = 0;
            foreach (KeyValuePair<int, int> p in Args(pt, 0, pt.Count))
            {
                string name = pt[p.Key].T;
                int j = p.Key + 1;
                if (j < p.Value && pt[j].Is("AS")) j++;
                int ts = j++;
                if (j < p.Value && pt[j].IsOp("(")) j = Rewriter.Match(pt, j) + 1;
                var v = new Var { Type = SqlType.Parse(TypeText(pt, ts, j)) };
                pc.Vars[name] = v;
                int named = args.FindIndex(a => name.Equals(a.Key, StringComparison.OrdinalIgnoreCase));
                if (named < 0 && position < args.Count && args[position].Key == null) named = position;
                if (named >= 0) v.V = Values.Cast(args[named].Value, v.Type);
                else if (j < p.Value && pt[j].IsOp("=")) v.V = Values.Cast(Eval(pt, j + 1, p.Value, pc), v.Type);
                position++;
            }
            List<Stmt> body = Parser.Parse(Lexer.Lex((string)rows[0][1]));
            foreach (Stmt s in body)
            {
                Run(s, pc);
                if (pc.Returned) break;
            }
            return 0;
        }

        // ---- transactions ----

        public void TmBegin(ISink sink) { Guard(sink, () => BeginTran(sink)); }
        public void TmCommit(ISink sink) { Guard(sink, () => CommitTran(sink)); }
        public void TmRollback(ISink sink) { Guard(sink, () => RollbackTran(sink)); }

        private void Guard(ISink sink, Action a)
        {
            var c = new Ctx { Sink = sink };
            try { a(); }
            catch (SqlError e) { Report(e, c, "transaction request"); }
            catch (SqliteException e) { Report(Map(e), c, "transaction request"); }
        }

        private void BeginTran(ISink sink)
        {
            if (_tranCount == 0)
            {
                Exec("BEGIN IMMEDIATE");
                _tranId = System.Threading.Interlocked.Increment(ref _nextTransaction);
                sink.Transaction(8, _tranId);
            }
            _tranCount++;
        }

        private void CommitTran(ISink sink)
        {
            if (_tranCount == 0) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (--_tranCount > 0) return;
            Exec("COMMIT");
            sink.Transaction(9, _tranId);
        }

        private void RollbackTran(ISink sink)
        {
            if (_tranCount == 0) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            _tranCount = 0;
            Exec("ROLLBACK");
            sink.Transaction(10, _tranId);
        }
    }
}
