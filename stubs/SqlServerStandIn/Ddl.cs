/*
 * Part of the SQL Server stand-in (see Program.cs): T-SQL DDL on SQLite. CREATE TABLE keeps the SQL Server column
 * types as SQLite's declared types (an IDENTITY column becomes INTEGER PRIMARY KEY AUTOINCREMENT and its type goes
 * to the table __identity), ALTER TABLE changes that SQLite can't make in place rebuild the table, and views,
 * indexes, procedures, TRUNCATE and sp_rename are mapped onto their SQLite counterparts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    internal sealed class ColDef
    {
        public string Name, Type, DefaultName, Default;
        public bool NotNull, Identity, WithValues;
        public long Seed = 1;
    }

    internal sealed class ConDef
    {
        public string Name, Kind, RefTable, Tail, Check;
        public List<string> Cols = new List<string>(), RefCols = new List<string>();
    }

    internal sealed class TableDef
    {
        public string Name;
        public List<ColDef> Cols = new List<ColDef>();
        public List<ConDef> Cons = new List<ConDef>();

        public ColDef Col(string name) { return Cols.FirstOrDefault(c => c.Name.Equals(name, StringComparison.OrdinalIgnoreCase)); }
    }

    internal sealed partial class Session
    {
        private static readonly Regex ConstantDefault = new Regex(@"^\s*[\(\s]*(-?\s*[0-9.]+|'([^']|'')*'|NULL)[\)\s]*$", RegexOptions.IgnoreCase);

        // ---- CREATE TABLE ----

        private void CreateTable(List<Tok> t)
        {
            int i = 2;
            string[] n = Rewriter.ObjectName(t, ref i);
            bool temp = n[1].StartsWith("#", StringComparison.Ordinal);
            string schema = temp ? "temp" : Schema(n[0]);
            if (i >= t.Count || !t[i].IsOp("(")) throw new SqlError(102, "Incorrect syntax near '" + n[1] + "'.", 15);
            TableDef d = ParseTable(n[1], t, i + 1, Rewriter.Match(t, i));
            if (Exists(schema, n[1])) throw new SqlError(2714, "There is already an object named '" + n[1] + "' in the database.");
            Atomic(() =>
            {
                Exec(TableSql(d, schema, n[1], temp));
                if (!temp) SaveIdentity(schema, d);
                foreach (ColDef c in d.Cols.Where(c => c.Identity && c.Seed != 1))
                    Exec("INSERT INTO " + Q(schema) + ".sqlite_sequence(name, seq) VALUES (@a0, @a1)", n[1], c.Seed - 1);
            });
        }

        private bool Exists(string schema, string name)
        {
            return Scalar("SELECT 1 FROM " + Q(schema) + ".sqlite_master WHERE name = @a0 COLLATE NOCASE AND type IN ('table','view')", name) != null;
        }

        private void Atomic(Action a)
        {
            Exec("SAVEPOINT ddl");
            try { a(); }
            catch
            {
                Exec("ROLLBACK TO ddl");
                Exec("RELEASE ddl");
                throw;
            }
            Exec("RELEASE ddl");
        }

        private void SaveIdentity(string schema, TableDef d)
        {
            Exec("DELETE FROM " + Q(schema) + ".__identity WHERE tbl = @a0", d.Name);
            foreach (ColDef c in d.Cols.Where(c => c.Identity))
                Exec("INSERT INTO " + Q(schema) + ".__identity(tbl, col, type) VALUES (@a0, @a1, @a2)", d.Name, c.Name, c.Type);
        }

        private TableDef ParseTable(string name, List<Tok> t, int a, int b)
        {
            var d = new TableDef { Name = name };
            foreach (KeyValuePair<int, int> item in Args(t, a, b))
                ParseItem(d, t, item.Key, item.Value, false);
            return d;
        }

        private static bool IsConstraintStart(Tok k)
        {
            return k.Is("CONSTRAINT") || k.Is("PRIMARY") || k.Is("UNIQUE") || k.Is("FOREIGN") || k.Is("CHECK") || k.Is("INDEX");
        }

        /// <summary>One column or table constraint of CREATE TABLE / ALTER TABLE ADD.</summary>
        private void ParseItem(TableDef d, List<Tok> t, int i, int b, bool alter)
        {
            if (i >= b) return;
            if (IsConstraintStart(t[i]))
            {
                string name = null;
                if (t[i].Is("CONSTRAINT")) { name = t[i + 1].T; i += 2; }
                if (t[i].Is("DEFAULT"))
                {
                    int forAt = i + 1;
                    while (forAt < b && !t[forAt].Is("FOR")) forAt++;
                    ColDef target = forAt + 1 < b ? d.Col(t[forAt + 1].T) : null;
                    if (target == null) throw new SqlError(1752, "Column '" + (forAt + 1 < b ? t[forAt + 1].T : "") + "' in table '" + d.Name + "' is invalid for creating a default constraint.");
                    if (target.Default != null) throw new SqlError(1781, "Column already has a DEFAULT bound to it.");
                    target.Default = DefaultExpr(t, i + 1, forAt);
                    target.DefaultName = name;
                    return;
                }
                if (t[i].Is("INDEX")) return;
                d.Cons.Add(ParseConstraint(t, ref i, b, name, null));
                return;
            }
            var c = new ColDef { Name = t[i++].T };
            if (i < b && t[i].Is("AS")) throw new SqlError(50000, "Computed column '" + c.Name + "' is not supported by the stand-in.");
            int ts = i++;
            if (i < b && t[i].IsOp("(")) i = Rewriter.Match(t, i) + 1;
            string type = TypeText(t, ts, i);
            SqlType st = SqlType.Parse(type);
            c.Type = st != null ? st.ToString() : type;
            string pending = null;
            while (i < b)
            {
                Tok k = t[i];
                if (k.Is("IDENTITY"))
                {
                    c.Identity = true;
                    i++;
                    if (i < b && t[i].IsOp("("))
                    {
                        int m = Rewriter.Match(t, i);
                        c.Seed = Values.ToLong(t[i + 1].T);
                        i = m + 1;
                    }
                }
                else if (k.Is("AUTOINCREMENT")) { c.Identity = true; i++; }
                else if (k.Is("NOT") && i + 1 < b && t[i + 1].Is("NULL")) { c.NotNull = true; i += 2; }
                else if (k.Is("NOT") && i + 1 < b && t[i + 1].Is("FOR")) i += 3;
                else if (k.Is("NULL")) i++;
                else if (k.Is("CONSTRAINT")) { pending = t[i + 1].T; i += 2; }
                else if (k.Is("DEFAULT"))
                {
                    int e = i + 1;
                    if (e < b && t[e].IsOp("(")) e = Rewriter.Match(t, e) + 1;
                    else
                    {
                        if (e < b && (t[e].IsOp("-") || t[e].IsOp("+"))) e++;
                        e++;
                        if (e < b && t[e].IsOp("(")) e = Rewriter.Match(t, e) + 1;
                    }
                    c.Default = DefaultExpr(t, i + 1, e);
                    c.DefaultName = pending;
                    pending = null;
                    i = e;
                }
                else if (k.Is("PRIMARY") || k.Is("UNIQUE") || k.Is("REFERENCES") || k.Is("FOREIGN") || k.Is("CHECK"))
                {
                    d.Cons.Add(ParseConstraint(t, ref i, b, pending, c.Name));
                    pending = null;
                }
                else if (k.Is("COLLATE")) i += 2;
                else if (k.Is("WITH") && i + 1 < b && t[i + 1].Is("VALUES")) { c.WithValues = true; i += 2; }
                else i++; // ROWGUIDCOL, SPARSE, ASC, CLUSTERED...
            }
            if (d.Col(c.Name) != null)
                throw new SqlError(2705, "Column names in each table must be unique. Column name '" + c.Name + "' in table '" + d.Name + "' is specified more than once.");
            d.Cols.Add(c);
        }

        private string DefaultExpr(List<Tok> t, int a, int b)
        {
            if (b - a >= 2 && t[a].IsOp("(") && Rewriter.Match(t, a) == b - 1) { a++; b--; }
            return new Rewriter(this, new Ctx()).Expression(t, a, b);
        }

        private ConDef ParseConstraint(List<Tok> t, ref int i, int b, string name, string column)
        {
            var c = new ConDef { Name = name };
            if (t[i].Is("PRIMARY") || t[i].Is("UNIQUE"))
            {
                c.Kind = t[i].Is("PRIMARY") ? "PRIMARY KEY" : "UNIQUE";
                i += t[i].Is("PRIMARY") ? 2 : 1;
                while (i < b && (t[i].Is("CLUSTERED") || t[i].Is("NONCLUSTERED"))) i++;
                c.Cols = ColumnList(t, ref i, b);
                if (c.Cols.Count == 0 && column != null) c.Cols.Add(column);
                while (i < b && !IsConstraintStart(t[i]) && !t[i].Is("NOT") && !t[i].Is("NULL") && !t[i].Is("DEFAULT") && !t[i].Is("REFERENCES") && !t[i].Is("IDENTITY"))
                {
                    if (t[i].Is("AUTOINCREMENT")) break;
                    i = t[i].IsOp("(") ? Rewriter.Match(t, i) + 1 : i + 1; // ASC, WITH (...), ON [PRIMARY]
                }
                return c;
            }
            if (t[i].Is("CHECK"))
            {
                c.Kind = "CHECK";
                i++;
                if (i < b && t[i].Is("NOT")) i += 3;
                int m = Rewriter.Match(t, i);
                c.Check = new Rewriter(this, new Ctx()).Expression(t, i + 1, m);
                i = m + 1;
                return c;
            }
            c.Kind = "FOREIGN KEY";
            if (t[i].Is("FOREIGN")) { i += 2; c.Cols = ColumnList(t, ref i, b); }
            if (c.Cols.Count == 0 && column != null) c.Cols.Add(column);
            if (i >= b || !t[i].Is("REFERENCES")) throw new SqlError(102, "Incorrect syntax near 'FOREIGN KEY'.", 15);
            i++;
            string[] refName = Rewriter.ObjectName(t, ref i);
            c.RefTable = refName[1];
            c.RefCols = ColumnList(t, ref i, b);
            var tail = new StringBuilder();
            while (i < b && t[i].Is("ON") && i + 2 < b && (t[i + 1].Is("DELETE") || t[i + 1].Is("UPDATE")))
            {
                tail.Append(" ON ").Append(t[i + 1].U);
                i += 2;
                if (t[i].Is("NO")) { tail.Append(" NO ACTION"); i += 2; }
                else if (t[i].Is("SET")) { tail.Append(" SET ").Append(t[i + 1].U); i += 2; }
                else { tail.Append(" ").Append(t[i].U); i++; }
            }
            while (i < b && t[i].Is("NOT")) i += 3;
            c.Tail = tail.ToString();
            return c;
        }

        private static List<string> ColumnList(List<Tok> t, ref int i, int b)
        {
            var list = new List<string>();
            if (i >= b || !t[i].IsOp("(")) return list;
            int m = Rewriter.Match(t, i);
            for (int j = i + 1; j < m; j++) if (t[j].IsName && !t[j].Is("ASC") && !t[j].Is("DESC")) list.Add(t[j].T);
            i = m + 1;
            return list;
        }

        private static string TableSql(TableDef d, string schema, string name, bool temp)
        {
            var items = new List<string>();
            ConDef pk = d.Cons.FirstOrDefault(c => c.Kind == "PRIMARY KEY");
            ColDef alias = d.Cols.FirstOrDefault(c => c.Identity && (pk == null || (pk.Cols.Count == 1 && pk.Cols[0].Equals(c.Name, StringComparison.OrdinalIgnoreCase))));
            foreach (ColDef c in d.Cols)
            {
                var sb = new StringBuilder(Q(c.Name)).Append(' ');
                if (c == alias)
                {
                    sb.Append("INTEGER");
                    if (pk != null && pk.Name != null) sb.Append(" CONSTRAINT ").Append(Q(pk.Name));
                    sb.Append(" PRIMARY KEY AUTOINCREMENT");
                }
                else
                {
                    SqlType st = SqlType.Parse(c.Type);
                    sb.Append(st != null ? st.Declared() : c.Type);
                }
                if (c.NotNull) sb.Append(" NOT NULL");
                if (c.Default != null)
                {
                    if (c.DefaultName != null) sb.Append(" CONSTRAINT ").Append(Q(c.DefaultName));
                    sb.Append(" DEFAULT (").Append(c.Default).Append(')');
                }
                SqlType ct = SqlType.Parse(c.Type);
                if (ct != null && ct.IsString) sb.Append(" COLLATE TSQL");
                items.Add(sb.ToString());
            }
            foreach (ConDef c in d.Cons)
            {
                if (c == pk && alias != null) continue;
                string head = c.Name != null ? "CONSTRAINT " + Q(c.Name) + " " : "";
                string cols = string.Join(", ", c.Cols.Select(Q));
                switch (c.Kind)
                {
                    case "CHECK": items.Add(head + "CHECK (" + c.Check + ")"); break;
                    case "FOREIGN KEY":
                        items.Add(head + "FOREIGN KEY (" + cols + ") REFERENCES " + Q(c.RefTable) +
                                  (c.RefCols.Count > 0 ? " (" + string.Join(", ", c.RefCols.Select(Q)) + ")" : "") + c.Tail);
                        break;
                    default: items.Add(head + c.Kind + " (" + cols + ")"); break;
                }
            }
            return "CREATE " + (temp ? "TEMP " : "") + "TABLE " + (temp ? "" : Q(schema) + ".") + Q(name) + " (\n  " + string.Join(",\n  ", items) + "\n)";
        }

        private TableDef LoadTable(string schema, string name)
        {
            string sql = (string)Scalar("SELECT sql FROM " + Q(schema) + ".sqlite_master WHERE type = 'table' AND name = @a0 COLLATE NOCASE", name);
            if (sql == null) return null;
            List<Tok> t = Lexer.Lex(sql);
            int open = t.FindIndex(k => k.IsOp("("));
            string actual = (string)Scalar("SELECT name FROM " + Q(schema) + ".sqlite_master WHERE type = 'table' AND name = @a0 COLLATE NOCASE", name);
            TableDef d = ParseTable(actual, t, open + 1, Rewriter.Match(t, open));
            foreach (object[] row in Rows("SELECT col, type FROM " + Q(schema) + ".__identity WHERE tbl = @a0", actual))
            {
                ColDef c = d.Col((string)row[0]);
                if (c != null) { c.Identity = true; c.Type = (string)row[1]; }
            }
            return d;
        }

        // ---- ALTER TABLE ----

        private void AlterTable(List<Tok> t, Ctx ctx)
        {
            int i = 2;
            string[] n = Rewriter.ObjectName(t, ref i);
            string schema = Schema(n[0]);
            if (i < t.Count && t[i].Is("WITH")) i += 2;
            TableDef d = LoadTable(schema, n[1]);
            if (d == null) throw new SqlError(4902, "Cannot find the object \"" + n[1] + "\" because it does not exist or you do not have permissions.");
            if (i >= t.Count) throw new SqlError(102, "Incorrect syntax near '" + n[1] + "'.", 15);
            string action = t[i].U;
            var copy = d.Cols.ToDictionary(c => c.Name, c => Q(c.Name), StringComparer.OrdinalIgnoreCase);
            long rows = Convert.ToInt64(Scalar("SELECT count(*) FROM " + Q(schema) + "." + Q(d.Name)));
            switch (action)
            {
                case "ADD":
                {
                    int before = d.Cols.Count, beforeCons = d.Cons.Count;
                    var defaultsBefore = d.Cols.Select(c => c.Default).ToList();
                    foreach (KeyValuePair<int, int> item in Args(t, i + 1, t.Count)) ParseItem(d, t, item.Key, item.Value, true);
                    List<ColDef> added = d.Cols.Skip(before).ToList();
                    foreach (ColDef c in added)
                    {
                        if (c.NotNull && c.Default == null && !c.Identity && rows > 0)
                            throw new SqlError(4901, "ALTER TABLE only allows columns to be added that can contain nulls, or have a DEFAULT definition specified, or the column being added is an identity or timestamp column, or alternatively if none of the previous conditions are satisfied the table must be empty to allow addition of this column. Column '" +
                                                     c.Name + "' cannot be added to non-empty table '" + d.Name + "' because it does not satisfy these conditions.");
                        copy[c.Name] = (c.NotNull || c.WithValues) && c.Default != null ? "(" + c.Default + ")" : "NULL";
                    }
                    bool native = d.Cons.Count == beforeCons && added.Count > 0 && !d.Cols.Take(before).Select(c => c.Default).Where((x, k) => x != defaultsBefore[k]).Any() &&
                                  added.All(c => !c.Identity && (!c.NotNull || c.Default != null) && (c.Default == null || ConstantDefault.IsMatch(c.Default)));
                    if (native)
                    {
                        Atomic(() =>
                        {
                            foreach (ColDef c in added)
                            {
                                var one = new TableDef { Name = d.Name, Cols = { c } };
                                string sql = TableSql(one, schema, d.Name, false);
                                int from = sql.IndexOf("(\n", StringComparison.Ordinal) + 4;
                                string def = sql.Substring(from, sql.Length - 2 - from);
                                Exec("ALTER TABLE " + Q(schema) + "." + Q(d.Name) + " ADD COLUMN " + def);
                                if (!c.NotNull && !c.WithValues && c.Default != null && rows > 0) Exec("UPDATE " + Q(schema) + "." + Q(d.Name) + " SET " + Q(c.Name) + " = NULL");
                            }
                        });
                        return;
                    }
                    break;
                }
                case "ALTER":
                {
                    if (i + 3 > t.Count || !t[i + 1].Is("COLUMN")) throw new SqlError(102, "Incorrect syntax near 'ALTER'.", 15);
                    ColDef c = d.Col(t[i + 2].T);
                    if (c == null) throw new SqlError(4924, "ALTER TABLE ALTER COLUMN failed because column '" + t[i + 2].T + "' does not exist in table '" + d.Name + "'.");
                    int ts = i + 3, te = ts + 1;
                    if (te < t.Count && t[te].IsOp("(")) te = Rewriter.Match(t, te) + 1;
                    string type = TypeText(t, ts, te);
                    SqlType st = SqlType.Parse(type);
                    c.Type = st != null ? st.ToString() : type;
                    c.NotNull = te + 1 < t.Count && t[te].Is("NOT") && t[te + 1].Is("NULL");
                    if (c.NotNull && Scalar("SELECT 1 FROM " + Q(schema) + "." + Q(d.Name) + " WHERE " + Q(c.Name) + " IS NULL LIMIT 1") != null)
                        throw new SqlError(515, "Cannot insert the value NULL into column '" + c.Name + "', table '" + Db + ".dbo." + d.Name + "'; column does not allow nulls. UPDATE fails.");
                    break;
                }
                case "DROP":
                {
                    i++;
                    bool column = false;
                    foreach (KeyValuePair<int, int> item in Args(t, i, t.Count))
                    {
                        int j = item.Key;
                        if (t[j].Is("COLUMN")) { column = true; j++; }
                        else if (t[j].Is("CONSTRAINT")) { column = false; j++; }
                        if (j < item.Value && t[j].Is("IF")) j += 2;
                        string name = t[j].T;
                        if (column) DropColumn(d, name, copy);
                        else DropConstraint(d, name);
                    }
                    break;
                }
                case "CHECK": case "NOCHECK": case "SET": case "ENABLE": case "DISABLE":
                    return;
                default:
                    throw new SqlError(102, "Incorrect syntax near '" + t[i].T + "'.", 15);
            }
            Rebuild(schema, d, copy);
        }

        private void DropColumn(TableDef d, string name, Dictionary<string, string> copy)
        {
            ColDef c = d.Col(name);
            if (c == null) throw new SqlError(4924, "ALTER TABLE DROP COLUMN failed because column '" + name + "' does not exist in table '" + d.Name + "'.");
            bool used = c.Default != null || d.Cons.Any(k => k.Cols.Any(x => x.Equals(name, StringComparison.OrdinalIgnoreCase))) ||
                        Rows("SELECT 1 FROM sqlite_master m JOIN pragma_index_info(m.name) p WHERE m.type = 'index' AND m.tbl_name = @a0 COLLATE NOCASE AND p.name = @a1 COLLATE NOCASE", d.Name, name).Count > 0;
            if (used)
                throw new SqlError(4922, "ALTER TABLE DROP COLUMN " + name + " failed because one or more objects access this column.");
            d.Cols.Remove(c);
            copy.Remove(name);
        }

        private static void DropConstraint(TableDef d, string name)
        {
            ColDef c = d.Cols.FirstOrDefault(x => name.Equals(x.DefaultName, StringComparison.OrdinalIgnoreCase));
            if (c != null) { c.Default = null; c.DefaultName = null; return; }
            ConDef k = d.Cons.FirstOrDefault(x => name.Equals(x.Name, StringComparison.OrdinalIgnoreCase));
            if (k == null) throw new SqlError(3728, "'" + name + "' is not a constraint.");
            d.Cons.Remove(k);
        }

        /// <summary>Recreates a table with a changed definition, keeping its rows, indexes and identity counter.</summary>
        private void Rebuild(string schema, TableDef d, Dictionary<string, string> copy)
        {
            string s = Q(schema);
            List<string> indexes = Rows("SELECT sql FROM " + s + ".sqlite_master WHERE type = 'index' AND tbl_name = @a0 COLLATE NOCASE AND sql IS NOT NULL", d.Name)
                .Select(r => (string)r[0]).ToList();
            object seq = Scalar("SELECT seq FROM " + s + ".sqlite_sequence WHERE name = @a0", d.Name);
            if (_tranCount == 0) Exec("PRAGMA foreign_keys=OFF");
            Exec("PRAGMA legacy_alter_table=ON");
            try
            {
                Atomic(() =>
                {
                    Exec(TableSql(d, schema, "__rebuild", false));
                    List<ColDef> kept = d.Cols.Where(c => copy.ContainsKey(c.Name)).ToList();
                    Exec("INSERT INTO " + s + ".\"__rebuild\" (" + string.Join(", ", kept.Select(c => Q(c.Name))) + ") SELECT " +
                         string.Join(", ", kept.Select(c => copy[c.Name])) + " FROM " + s + "." + Q(d.Name));
                    Exec("DROP TABLE " + s + "." + Q(d.Name));
                    Exec("ALTER TABLE " + s + ".\"__rebuild\" RENAME TO " + Q(d.Name));
                    foreach (string ix in indexes)
                    {
                        string sql = schema == "main" ? ix : new Regex("INDEX ").Replace(ix, "INDEX " + s + ".", 1);
                        try { Exec(sql); }
                        catch (SqliteException e) { Console.Error.WriteLine("[" + _spid + "] index dropped with its column: " + ix + " (" + e.Message.Replace("\n", " ") + ")"); }
                    }
                    if (seq != null) Exec("UPDATE " + s + ".sqlite_sequence SET seq = max(seq, @a1) WHERE name = @a0", d.Name, seq);
                    SaveIdentity(schema, d);
                });
            }
            finally
            {
                Exec("PRAGMA legacy_alter_table=OFF");
                if (_tranCount == 0) Exec("PRAGMA foreign_keys=ON");
            }
        }

        // ---- indexes, views, procedures ----

        private void CreateIndex(List<Tok> t)
        {
            int i = 1;
            bool unique = false;
            while (i < t.Count && !t[i].Is("INDEX"))
            {
                if (t[i].Is("UNIQUE")) unique = true;
                i++;
            }
            string name = t[i + 1].T;
            i += 3;
            string[] table = Rewriter.ObjectName(t, ref i);
            string schema = Schema(table[0]);
            int close = Rewriter.Match(t, i);
            var cols = new List<string>();
            foreach (KeyValuePair<int, int> c in Args(t, i + 1, close))
                cols.Add(Q(t[c.Key].T) + (c.Value - c.Key > 1 && t[c.Key + 1].Is("DESC") ? " DESC" : ""));
            i = close + 1;
            if (i < t.Count && t[i].Is("INCLUDE")) i = Rewriter.Match(t, i + 1) + 1;
            string where = "";
            if (i < t.Count && t[i].Is("WHERE"))
            {
                int e = i + 1;
                while (e < t.Count && !t[e].Is("WITH") && !t[e].Is("ON")) e++;
                where = " WHERE " + new Rewriter(this, new Ctx()).Expression(t, i + 1, e);
            }
            if (Scalar("SELECT 1 FROM " + Q(schema) + ".sqlite_master WHERE type = 'index' AND name = @a0 COLLATE NOCASE", name) != null)
                throw new SqlError(1913, "The operation failed because an index or statistics with name '" + name + "' already exists on table '" + table[1] + "'.");
            Exec("CREATE " + (unique ? "UNIQUE " : "") + "INDEX " + Q(schema) + "." + Q(name) + " ON " + Q(table[1]) + " (" + string.Join(", ", cols) + ")" + where);
        }

        private void CreateView(List<Tok> t, bool alter)
        {
            int i = 2;
            string[] n = Rewriter.ObjectName(t, ref i);
            string schema = Schema(n[0]);
            string cols = "";
            if (i < t.Count && t[i].IsOp("("))
            {
                int m = Rewriter.Match(t, i);
                cols = " (" + string.Join(", ", Args(t, i + 1, m).Select(a => Q(t[a.Key].T))) + ")";
                i = m + 1;
            }
            if (i < t.Count && t[i].Is("WITH")) i += 2;
            while (i < t.Count && t[i].IsOp(",")) i += 1;
            if (i >= t.Count || !t[i].Is("AS")) throw new SqlError(102, "Incorrect syntax near '" + n[1] + "'.", 15);
            int end = t.Count;
            if (end - 3 > i && t[end - 1].Is("OPTION") && t[end - 2].Is("CHECK")) end -= 3;
            var rw = new Rewriter(this, new Ctx());
            string body = rw.Statement(t.GetRange(i + 1, end - i - 1));
            bool exists = Scalar("SELECT 1 FROM " + Q(schema) + ".sqlite_master WHERE type = 'view' AND name = @a0 COLLATE NOCASE", n[1]) != null;
            if (alter && !exists) throw new SqlError(208, "Invalid object name '" + n[1] + "'.");
            if (!alter && Exists(schema, n[1])) throw new SqlError(2714, "There is already an object named '" + n[1] + "' in the database.");
            Atomic(() =>
            {
                if (alter) Exec("DROP VIEW " + Q(schema) + "." + Q(n[1]));
                Exec("CREATE VIEW " + Q(schema) + "." + Q(n[1]) + cols + " AS " + body);
                Exec("SELECT * FROM " + Q(schema) + "." + Q(n[1]) + " LIMIT 0");
            });
        }

        private void CreateProcedure(List<Tok> t, bool alter)
        {
            int i = 2;
            string[] n = Rewriter.ObjectName(t, ref i);
            int asAt = i;
            while (asAt < t.Count && !t[asAt].Is("AS")) asAt++;
            int pe = i;
            while (pe < asAt && !t[pe].Is("WITH")) pe = t[pe].IsOp("(") ? Rewriter.Match(t, pe) + 1 : pe + 1;
            List<Tok> ps = t.GetRange(i, Math.Max(0, pe - i));
            if (ps.Count > 1 && ps[0].IsOp("(") && Rewriter.Match(ps, 0) == ps.Count - 1) ps = ps.GetRange(1, ps.Count - 2);
            bool exists = Scalar("SELECT 1 FROM __procs WHERE name = @a0", n[1]) != null;
            if (!alter && exists) throw new SqlError(2714, "There is already an object named '" + n[1] + "' in the database.");
            if (alter && !exists) throw new SqlError(208, "Invalid object name '" + n[1] + "'.");
            Exec("INSERT OR REPLACE INTO __procs(name, params, body) VALUES (@a0, @a1, @a2)", n[1], TokensText(ps),
                 TokensText(t.GetRange(asAt + 1, t.Count - asAt - 1)));
        }

        private void Drop(List<Tok> t)
        {
            string kind = t[1].U;
            int i = 2;
            bool ifExists = i + 1 < t.Count && t[i].Is("IF") && t[i + 1].Is("EXISTS");
            if (ifExists) i += 2;
            while (i < t.Count)
            {
                string[] n = Rewriter.ObjectName(t, ref i);
                string table = null;
                if (kind == "INDEX")
                {
                    if (i < t.Count && t[i].Is("ON")) { i++; table = Rewriter.ObjectName(t, ref i)[1]; }
                    else { table = null; }
                }
                string schema = n[1].StartsWith("#", StringComparison.Ordinal) ? "temp" : Schema(kind == "INDEX" && table == null ? null : n[0]);
                string what = kind == "PROC" || kind == "PROCEDURE" ? "procedure" : kind.ToLowerInvariant();
                bool exists;
                if (what == "procedure") exists = Scalar("SELECT 1 FROM " + Q(schema) + ".__procs WHERE name = @a0", n[1]) != null;
                else exists = Scalar("SELECT 1 FROM " + Q(schema) + ".sqlite_master WHERE type = @a0 AND name = @a1 COLLATE NOCASE", what, n[1]) != null;
                if (!exists && !ifExists)
                    throw new SqlError(3701, "Cannot drop the " + what + " '" + (table != null ? table + "." : "") + n[1] + "', because it does not exist or you do not have permission.", 11);
                if (exists)
                {
                    if (what == "procedure") Exec("DELETE FROM " + Q(schema) + ".__procs WHERE name = @a0", n[1]);
                    else Exec("DROP " + what.ToUpperInvariant() + " " + Q(schema) + "." + Q(n[1]));
                    if (what == "table" && schema != "temp") Exec("DELETE FROM " + Q(schema) + ".__identity WHERE tbl = @a0", n[1]);
                }
                if (i < t.Count && t[i].IsOp(",")) i++;
                else break;
            }
        }

        private void Truncate(List<Tok> t)
        {
            int i = 2;
            string[] n = Rewriter.ObjectName(t, ref i);
            string schema = n[1].StartsWith("#", StringComparison.Ordinal) ? "temp" : Schema(n[0]);
            if (!Exists(schema, n[1])) throw new SqlError(4701, "Cannot find the object \"" + n[1] + "\" because it does not exist or you do not have permissions.");
            Exec("DELETE FROM " + Q(schema) + "." + Q(n[1]));
            if (Scalar("SELECT 1 FROM " + Q(schema) + ".sqlite_master WHERE name = 'sqlite_sequence'") != null)
                Exec("DELETE FROM " + Q(schema) + ".sqlite_sequence WHERE name = @a0 COLLATE NOCASE", n[1]);
            RowCount = 0;
        }

        private void Rename(string obj, string newName, string type, Ctx c)
        {
            if (obj == null || newName == null) throw new SqlError(15248, "Either the parameter @objname is ambiguous or the claimed @objtype is wrong.", 11);
            List<Tok> t = Lexer.Lex(obj);
            var parts = t.Where(k => k.IsName).Select(k => k.T).ToList();
            string kind = (type ?? "OBJECT").Trim().ToUpperInvariant();
            string error = "Either the parameter @objname is ambiguous or the claimed @objtype (" + kind + ") is wrong.";
            if (parts.Count > 0 && parts[0].Equals("dbo", StringComparison.OrdinalIgnoreCase) && parts.Count > (kind == "OBJECT" ? 1 : 2)) parts.RemoveAt(0);
            if (kind == "COLUMN")
            {
                if (parts.Count != 2) throw new SqlError(15248, error, 11);
                TableDef d = LoadTable("main", parts[0]);
                if (d == null || d.Col(parts[1]) == null) throw new SqlError(15248, error, 11);
                Exec("ALTER TABLE " + Q(d.Name) + " RENAME COLUMN " + Q(d.Col(parts[1]).Name) + " TO " + Q(newName));
                Exec("UPDATE __identity SET col = @a2 WHERE tbl = @a0 AND col = @a1", d.Name, parts[1], newName);
            }
            else if (kind == "INDEX")
            {
                if (parts.Count != 2) throw new SqlError(15248, error, 11);
                string sql = (string)Scalar("SELECT sql FROM sqlite_master WHERE type = 'index' AND name = @a0 COLLATE NOCASE AND tbl_name = @a1 COLLATE NOCASE", parts[1], parts[0]);
                if (sql == null) throw new SqlError(15248, error, 11);
                Atomic(() =>
                {
                    Exec("DROP INDEX " + Q(parts[1]));
                    Exec(new Regex("INDEX\\s+(\"[^\"]*\"|\\S+)").Replace(sql, "INDEX " + Q(newName), 1));
                });
            }
            else
            {
                if (parts.Count != 1 || !Exists("main", parts[0])) throw new SqlError(15248, error, 11);
                Exec("ALTER TABLE " + Q(parts[0]) + " RENAME TO " + Q(newName));
                Exec("UPDATE __identity SET tbl = @a1 WHERE tbl = @a0", parts[0], newName);
            }
            c.Sink.Error(15477, 10, "Caution: Changing any part of an object name could break scripts and stored procedures.");
        }
    }
}
