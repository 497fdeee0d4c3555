/*
 * Part of the SQL Server stand-in (see Program.cs): rewrites one T-SQL statement or expression into SQLite's
 * dialect, token by token: TOP into LIMIT, T-SQL functions (CONVERT, CAST, DATEPART, ISNULL, LEN, GETDATE,
 * SCOPE_IDENTITY, OBJECT_ID, DB_ID...) into SQLite ones or the tsql_* functions of Functions.cs, '+' on text into
 * '||', dbo./three-part/db..table names into attached databases, nested JOIN ... ON ... ON into parentheses, and
 * INFORMATION_SCHEMA / sys.* views into queries over sqlite_master. Variables become SQLite parameters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    internal sealed class Rewriter
    {
        private static readonly Dictionary<string, string> Renamed = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "ISNULL", "ifnull" }, { "LEN", "tsql_len" }, { "SUBSTRING", "substr" }, { "CHARINDEX", "tsql_charindex" },
            { "LEFT", "tsql_left" }, { "RIGHT", "tsql_right" }, { "GETDATE", "tsql_getdate" }, { "SYSDATETIME", "tsql_getdate" },
            { "GETUTCDATE", "tsql_getutcdate" }, { "NEWID", "tsql_newid" }, { "SPACE", "tsql_space" }, { "REPLICATE", "tsql_replicate" },
            { "STR", "tsql_str" }, { "CEILING", "tsql_ceiling" }, { "FLOOR", "tsql_floor" }, { "POWER", "tsql_power" },
            { "ISNUMERIC", "tsql_isnumeric" }, { "DATALENGTH", "tsql_datalength" }, { "COUNT_BIG", "count" }, { "CONCAT", "tsql_concat" }
        };

        private static readonly HashSet<string> TextFunctions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "LTRIM", "RTRIM", "SUBSTRING", "REPLACE", "UPPER", "LOWER", "STR", "LEFT", "RIGHT", "DB_NAME", "REPLICATE", "SPACE",
            "CHAR", "NCHAR", "CONCAT", "REVERSE", "QUOTENAME", "OBJECT_NAME", "NEWID"
        };

        private static readonly HashSet<string> NumberFunctions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "COUNT", "COUNT_BIG", "LEN", "CHARINDEX", "DATEPART", "DATEDIFF", "YEAR", "MONTH", "DAY", "ABS", "SUM", "AVG",
            "ROUND", "CEILING", "FLOOR", "POWER", "DATALENGTH", "OBJECT_ID", "DB_ID", "SCOPE_IDENTITY", "ROW_NUMBER"
        };

        private static readonly HashSet<string> TableHints = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "NOLOCK", "READUNCOMMITTED", "UPDLOCK", "ROWLOCK", "HOLDLOCK", "READPAST", "TABLOCK", "TABLOCKX", "PAGLOCK", "XLOCK",
            "NOWAIT", "INDEX", "SERIALIZABLE", "READCOMMITTED", "REPEATABLEREAD"
        };

        private static readonly HashSet<string> NotAlias = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "WHERE", "INNER", "LEFT", "RIGHT", "FULL", "CROSS", "JOIN", "ON", "ORDER", "GROUP", "UNION", "HAVING", "AND", "OR",
            "OUTER", "WITH", "EXCEPT", "INTERSECT", "SET", "SELECT", "INSERT", "UPDATE", "DELETE", "IF", "ELSE", "END", "BEGIN", "FOR"
        };

        private readonly Session _s;
        private readonly Ctx _c;
        private readonly HashSet<string> _opaque = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, int> _aliasDepth = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private int _depth;
        private readonly Dictionary<string, string> _varParams = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public readonly List<KeyValuePair<string, object>> Params = new List<KeyValuePair<string, object>>();
        public readonly Dictionary<string, SqlType> Hints = new Dictionary<string, SqlType>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, string> Links = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Type of a result column that has no column of a table behind it: from CAST/CONVERT, COUNT, aggregates.</summary>
        public SqlType HintFor(string name)
        {
            for (int guard = 0; name != null && guard < 10; guard++)
            {
                SqlType t;
                if (_opaque.Contains(name)) return null;
                if (Hints.TryGetValue(name, out t)) return t;
                Links.TryGetValue(name, out name);
            }
            return null;
        }
        public string[] InsertTarget;

        public Rewriter(Session s, Ctx c)
        {
            _s = s;
            _c = c;
        }

        public string Statement(List<Tok> t)
        {
            t = FixNestedJoins(t);
            if (t.Count > 0 && t[0].Is("INSERT"))
            {
                int i = t.Count > 1 && t[1].Is("INTO") ? 2 : 1;
                string[] name = ObjectName(t, ref i);
                if (name != null) InsertTarget = new[] { _s.Schema(name[0]), name[1] };
                if (name != null && i < t.Count && t[i].IsOp("("))
                {
                    // INSERT INTO t (a, b) VALUES ('...', ...): a date literal goes into a date column in the stored form
                    List<KeyValuePair<int, int>> cols = Session.Args(t, i + 1, Match(t, i));
                    int v = Match(t, i) + 1;
                    while (v + 1 < t.Count && (t[v].Is("VALUES") || t[v].IsOp(",")) && t[v + 1].IsOp("("))
                    {
                        int close = Match(t, v + 1);
                        List<KeyValuePair<int, int>> vals = Session.Args(t, v + 2, close);
                        for (int k = 0; k < vals.Count && k < cols.Count; k++)
                            if (vals[k].Value - vals[k].Key == 1 && t[vals[k].Key].K == TK.Str) _dateLiterals[vals[k].Key] = t[cols[k].Key].T;
                        v = close + 1;
                    }
                }
            }
            return Rewrite(t, 0, t.Count);
        }

        public string Expression(List<Tok> t, int a, int b) { return Rewrite(t, a, b); }

        public static int Match(List<Tok> t, int open)
        {
            int depth = 0;
            for (int i = open; i < t.Count; i++)
            {
                if (t[i].IsOp("(")) depth++;
                else if (t[i].IsOp(")") && --depth == 0) return i;
            }
            throw new SqlError(102, "Incorrect syntax: missing ')'.", 15);
        }

        public static int NextComma(List<Tok> t, int a, int b)
        {
            int depth = 0;
            for (int i = a; i < b; i++)
            {
                if (t[i].IsOp("(")) depth++;
                else if (t[i].IsOp(")")) depth--;
                else if (depth == 0 && t[i].IsOp(",")) return i;
            }
            return b;
        }

        /// <summary>Reads [db.][schema.]name at i; returns { database or null, name }.</summary>
        public static string[] ObjectName(List<Tok> t, ref int i)
        {
            var parts = new List<string>();
            if (i >= t.Count || !t[i].IsName) return null;
            parts.Add(t[i++].T);
            while (i < t.Count && t[i].IsOp("."))
            {
                i++;
                if (i < t.Count && t[i].IsName) parts.Add(t[i++].T);
                else parts.Add("");
            }
            string db = parts.Count >= 3 ? parts[parts.Count - 3] : null;
            return new[] { db == "" ? null : db, parts[parts.Count - 1] };
        }

        // ---- the rewrite ----

        private string Rewrite(List<Tok> t, int a, int b)
        {
            var o = new List<string>();
            var limits = new List<KeyValuePair<int, string>>();
            var cases = new Stack<SqlType[]>();
            int start = _depth, depth = _depth;
            for (int i = a; i < b; i++)
            {
                Tok k = t[i];
                Tok next = i + 1 < b ? t[i + 1] : null;
                switch (k.K)
                {
                    case TK.Str: o.Add("'" + DateLiteral(t, i, a, b).Replace("'", "''") + "'"); continue;
                    case TK.Num: o.Add(k.T); continue;
                    case TK.Bin: o.Add("X'" + (k.T.Length % 2 == 1 ? "0" : "") + k.T + "'"); continue;
                    case TK.Var: o.Add(Variable(k.T)); continue;
                    case TK.Op:
                        switch (k.T)
                        {
                            case "(": _depth = ++depth; o.Add("("); continue;
                            case ")": FlushLimits(o, limits, depth); _depth = --depth; o.Add(")"); continue;
                            case "+": o.Add(IsConcat(t, i, a, b) ? "||" : "+"); continue;
                            case "!<": o.Add(">="); continue;
                            case "!>": o.Add("<="); continue;
                            case ";": continue;
                        }
                        o.Add(k.T);
                        continue;
                }
                if (next != null && next.IsOp(".") && k.IsName)
                {
                    i = Chain(t, i, b, o) - 1;
                    continue;
                }
                if (k.K == TK.Ident)
                {
                    o.Add(Session.Q(k.T));
                    continue;
                }
                string u = k.U;
                if (next != null && next.IsOp("(") && Function(t, ref i, b, o, cases)) continue;
                switch (u)
                {
                    case "SELECT":
                        o.Add("SELECT");
                        int j = i + 1;
                        if (j < b && (t[j].Is("DISTINCT") || t[j].Is("ALL"))) o.Add(t[j++].U);
                        if (j < b && t[j].Is("TOP"))
                        {
                            j++;
                            string lim;
                            if (t[j].IsOp("("))
                            {
                                int m = Match(t, j);
                                lim = Rewrite(t, j + 1, m);
                                j = m + 1;
                            }
                            else lim = Rewrite(t, j, ++j);
                            bool percent = j < b && t[j].Is("PERCENT");
                            if (percent) j++;
                            if (j + 1 < b && t[j].Is("WITH") && t[j + 1].Is("TIES")) j += 2;
                            if (!percent) limits.Add(new KeyValuePair<int, string>(depth, lim));
                        }
                        i = j - 1;
                        continue;
                    case "INSERT":
                        o.Add(next != null && next.Is("INTO") ? "INSERT" : "INSERT INTO");
                        continue;
                    case "DELETE":
                        o.Add(next != null && !next.Is("FROM") && next.IsName ? "DELETE FROM" : "DELETE");
                        continue;
                    case "WITH":
                        if (next != null && next.IsOp("(") && i + 2 < b && TableHints.Contains(t[i + 2].T))
                        {
                            i = Match(t, i + 1);
                            continue;
                        }
                        break;
                    case "COLLATE":
                        i++;
                        continue;
                    case "AS":
                        if (next != null && next.IsName) Record(next.T, null, null);
                        break;
                    case "CURRENT_TIMESTAMP":
                        o.Add("tsql_getdate()");
                        continue;
                    case "CASE":
                        cases.Push(new SqlType[1]);
                        break;
                    case "END":
                        if (cases.Count > 0)
                        {
                            SqlType ct = cases.Pop()[0];
                            o.Add("END");
                            if (ct != null) Hint(t, i + 1, b, ct);
                            continue;
                        }
                        break;
                    case "SYSOBJECTS": case "SYSINDEXES": case "SYSCOLUMNS": case "SYSDATABASES":
                        o.Add(Catalog("sys." + k.T.ToLowerInvariant(), "main", next));
                        continue;
                }
                if (k.T.StartsWith("#", StringComparison.Ordinal)) o.Add(Session.Q(k.T));
                else o.Add(k.T);
            }
            FlushLimits(o, limits, -1);
            _depth = start;
            return string.Join(" ", o);
        }

        private readonly Dictionary<int, string> _dateLiterals = new Dictionary<int, string>();
        private static readonly HashSet<string> Comparisons = new HashSet<string> { "=", "<>", "!=", "<", ">", "<=", ">=" };

        /// <summary>
        /// A string literal compared with, assigned or inserted into a date column takes the form dates are stored in
        /// (SQL Server converts it to the column's type), so that it compares as the date it names.
        /// </summary>
        private string DateLiteral(List<Tok> t, int i, int a, int b)
        {
            string column;
            if (!_dateLiterals.TryGetValue(i, out column))
            {
                Func<int, string> name = j => j >= a && j < b && t[j].IsName ? t[j].T : null;
                if (i - 2 >= a && t[i - 1].K == TK.Op && Comparisons.Contains(t[i - 1].T)) column = name(i - 2);
                else if (i + 2 < b && t[i + 1].K == TK.Op && Comparisons.Contains(t[i + 1].T))
                {
                    int j = i + 2;
                    while (j + 2 < b && t[j].IsName && t[j + 1].IsOp(".")) j += 2;
                    column = name(j);
                }
                else if (i - 2 >= a && t[i - 1].Is("BETWEEN")) column = name(i - 2);
                else if (i - 4 >= a && t[i - 1].Is("AND") && t[i - 3].Is("BETWEEN")) column = name(i - 4);
            }
            SqlType type;
            DateTime d;
            if (column == null || !_s.ColumnTypes().TryGetValue(column, out type) || !type.IsDate || type.Tds == 0x29 || !Values.TryDate(t[i].T, out d))
                return t[i].T;
            return type.Tds == 0x28 ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : Values.Canonical(d);
        }

        private string Sub(List<Tok> t, int a, int b)
        {
            _depth++;
            try { return Rewrite(t, a, b); }
            finally { _depth--; }
        }

        private static void FlushLimits(List<string> o, List<KeyValuePair<int, string>> limits, int depth)
        {
            for (int i = limits.Count - 1; i >= 0; i--)
            {
                if (depth >= 0 && limits[i].Key != depth) continue;
                o.Add("LIMIT " + limits[i].Value);
                limits.RemoveAt(i);
            }
        }

        private void Hint(List<Tok> t, int i, int b, SqlType type)
        {
            if (i < b && t[i].Is("AS")) i++;
            if (i < b && (t[i].K == TK.Ident || (t[i].K == TK.Word && !NotAlias.Contains(t[i].T) && !t[i].Is("FROM"))))
                Record(t[i].T, type, null);
        }

        /// <summary>What a result column alias stands for: a type, another column's name, or neither; the outermost wins.</summary>
        private void Record(string alias, SqlType type, string link)
        {
            int d;
            int depth = _depth;
            if (_aliasDepth.TryGetValue(alias, out d) && d <= depth) return;
            _aliasDepth[alias] = depth;
            Hints.Remove(alias);
            Links.Remove(alias);
            _opaque.Remove(alias);
            if (type != null) Hints[alias] = type;
            else if (link != null) Links[alias] = link;
            else _opaque.Add(alias);
        }

        private string Variable(string name)
        {
            string u = name.ToUpperInvariant();
            object value;
            switch (u)
            {
                case "@@ROWCOUNT": value = _s.RowCount; break;
                case "@@IDENTITY": value = _s.LastIdentity; break;
                case "@@TRANCOUNT": value = _s.InTransaction ? 1L : 0L; break;
                case "@@ERROR": value = _c.LastError != null ? _c.LastError.Number : 0; break;
                case "@@SPID": value = _s.Spid; break;
                case "@@VERSION": value = "Microsoft SQL Server 2012 - 11.0.7001.0 (stand-in on SQLite)"; break;
                case "@@SERVERNAME": value = Environment.MachineName; break;
                case "@@FETCH_STATUS": value = -1L; break;
                case "@@DATEFIRST": value = 7L; break;
                case "@@LANGUAGE": value = "us_english"; break;
                default:
                    Var v;
                    if (u.StartsWith("@@", StringComparison.Ordinal)) throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".", 15);
                    if (!_c.Vars.TryGetValue(name, out v)) throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".", 15);
                    value = v.V;
                    break;
            }
            string p;
            if (!_varParams.TryGetValue(name, out p))
            {
                p = "@v" + _varParams.Count;
                _varParams[name] = p;
                Params.Add(new KeyValuePair<string, object>(p, Values.ToSqlite(value)));
            }
            return p;
        }

        private string Param(object value)
        {
            string p = "@c" + Params.Count;
            Params.Add(new KeyValuePair<string, object>(p, Values.ToSqlite(value)));
            return p;
        }

        // ---- names ----

        private int Chain(List<Tok> t, int i, int b, List<string> o)
        {
            var parts = new List<string>();
            parts.Add(t[i++].T);
            while (i < b && t[i].IsOp("."))
            {
                i++;
                if (i < b && t[i].IsName) parts.Add(t[i++].T);
                else if (i < b && t[i].IsOp("*")) { parts.Add("*"); i++; break; }
                else parts.Add("");
            }
            Tok after = i < b ? t[i] : null;
            string schema = null;
            if (parts.Count >= 3 && (parts[1] == "" || parts[1].Equals("dbo", StringComparison.OrdinalIgnoreCase) ||
                                     parts[1].Equals("sys", StringComparison.OrdinalIgnoreCase) ||
                                     parts[1].Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase)) &&
                !parts[0].Equals("dbo", StringComparison.OrdinalIgnoreCase))
            {
                schema = _s.Schema(parts[0]);
                parts.RemoveAt(0);
                if (parts[0] == "" || parts[0].Equals("dbo", StringComparison.OrdinalIgnoreCase)) parts.RemoveAt(0);
            }
            else if (parts[0].Equals("dbo", StringComparison.OrdinalIgnoreCase)) parts.RemoveAt(0);
            if (parts.Count == 2 && (parts[0].Equals("sys", StringComparison.OrdinalIgnoreCase) || parts[0].Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase)))
            {
                o.Add(Catalog(parts[0].ToLowerInvariant() + "." + parts[1].ToLowerInvariant(), schema ?? "main", after));
                return i;
            }
            if (parts.Count == 1 && parts[0].StartsWith("sys", StringComparison.OrdinalIgnoreCase) && schema != null &&
                (parts[0].Equals("sysobjects", StringComparison.OrdinalIgnoreCase) || parts[0].Equals("sysindexes", StringComparison.OrdinalIgnoreCase) ||
                 parts[0].Equals("syscolumns", StringComparison.OrdinalIgnoreCase)))
            {
                o.Add(Catalog("sys." + parts[0].ToLowerInvariant(), schema, after));
                return i;
            }
            string last = parts[parts.Count - 1];
            Tok alias = after != null && after.Is("AS") && i + 1 < b ? t[i + 1] : after;
            if (alias != null && alias.K == TK.Ident && !alias.T.Equals(last, StringComparison.OrdinalIgnoreCase)) Record(alias.T, null, last);
            var sb = new StringBuilder();
            if (schema != null && schema != "main") sb.Append(Session.Q(schema)).Append('.');
            sb.Append(string.Join(".", parts.Select(p => p == "*" ? "*" : Session.Q(p))));
            o.Add(sb.ToString());
            return i;
        }

        private string Catalog(string view, string schema, Tok after)
        {
            string s = Session.Q(schema), db = schema == "main" ? _s.Db : schema;
            const string hide = " AND m.name NOT LIKE 'sqlite!_%' ESCAPE '!' AND m.name NOT LIKE '!_!_%' ESCAPE '!'";
            string objects = "SELECT m.name COLLATE NOCASE AS name, tsql_objid(m.name) AS object_id, CASE m.type WHEN 'view' THEN 'V' ELSE 'U' END AS type, " +
                             "CASE m.type WHEN 'view' THEN 'VIEW' ELSE 'USER_TABLE' END AS type_desc, 1 AS schema_id, 0 AS parent_object_id, 0 AS is_ms_shipped " +
                             "FROM " + s + ".sqlite_master m WHERE m.type IN ('table','view')" + hide +
                             (schema == "temp" ? "" : " UNION ALL SELECT m.name, tsql_objid(m.name), 'P', 'SQL_STORED_PROCEDURE', 1, 0, 0 FROM " + s + ".__procs m");
            string typeOf = schema == "temp" ? "p.type" : "coalesce(i.type, p.type)";
            string columns = "FROM " + s + ".sqlite_master m JOIN pragma_table_info(m.name, '" + schema + "') p " +
                             (schema == "temp" ? "" : "LEFT JOIN " + s + ".__identity i ON i.tbl = m.name AND i.col = p.name ") +
                             "WHERE m.type IN ('table','view')" + hide;
            string sql;
            switch (view)
            {
                case "information_schema.tables":
                    sql = "SELECT " + Session.Lit(db) + " AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name COLLATE NOCASE AS TABLE_NAME, " +
                          "CASE m.type WHEN 'view' THEN 'VIEW' ELSE 'BASE TABLE' END AS TABLE_TYPE FROM " + s + ".sqlite_master m WHERE m.type IN ('table','view')" + hide;
                    break;
                case "information_schema.views":
                    sql = "SELECT " + Session.Lit(db) + " AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name COLLATE NOCASE AS TABLE_NAME, m.sql AS VIEW_DEFINITION FROM " +
                          s + ".sqlite_master m WHERE m.type = 'view'";
                    break;
                case "information_schema.columns":
                    sql = "SELECT " + Session.Lit(db) + " AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name COLLATE NOCASE AS TABLE_NAME, p.name COLLATE NOCASE AS COLUMN_NAME, " +
                          "p.cid + 1 AS ORDINAL_POSITION, p.dflt_value AS COLUMN_DEFAULT, CASE WHEN p.\"notnull\" THEN 'NO' ELSE 'YES' END AS IS_NULLABLE, " +
                          "tsql_typeinfo(" + typeOf + ", 0) AS DATA_TYPE, tsql_typeinfo(" + typeOf + ", 1) AS CHARACTER_MAXIMUM_LENGTH, " +
                          "tsql_typeinfo(" + typeOf + ", 2) AS NUMERIC_PRECISION, tsql_typeinfo(" + typeOf + ", 3) AS NUMERIC_SCALE " + columns;
                    break;
                case "information_schema.routines":
                    sql = "SELECT " + Session.Lit(db) + " AS ROUTINE_CATALOG, 'dbo' AS ROUTINE_SCHEMA, m.name COLLATE NOCASE AS ROUTINE_NAME, 'PROCEDURE' AS ROUTINE_TYPE FROM " + s + ".__procs m";
                    break;
                case "sys.objects": sql = objects; break;
                case "sys.tables": sql = "SELECT * FROM (" + objects + ") WHERE type = 'U'"; break;
                case "sys.views": sql = "SELECT * FROM (" + objects + ") WHERE type = 'V'"; break;
                case "sys.procedures": sql = "SELECT * FROM (" + objects + ") WHERE type = 'P'"; break;
                case "sys.sysobjects":
                    sql = "SELECT name, object_id AS id, type AS xtype, type, 0 AS uid, 0 AS parent_obj FROM (" + objects + ")";
                    break;
                case "sys.indexes": case "sys.sysindexes":
                    sql = "SELECT il.name COLLATE NOCASE AS name, tsql_objid(m.name) AS object_id, tsql_objid(m.name) AS id, il.seq + 2 AS index_id, 2 AS type, " +
                          "CASE WHEN il.origin = 'pk' THEN 1 ELSE 0 END AS is_primary_key, il.\"unique\" AS is_unique FROM " + s +
                          ".sqlite_master m JOIN pragma_index_list(m.name, '" + schema + "') il WHERE m.type = 'table'" + hide;
                    break;
                case "sys.columns": case "sys.syscolumns":
                    sql = "SELECT tsql_objid(m.name) AS object_id, tsql_objid(m.name) AS id, p.name COLLATE NOCASE AS name, p.cid + 1 AS column_id, " +
                          "1 - p.\"notnull\" AS is_nullable, " + (schema == "temp" ? "0" : "i.col IS NOT NULL") + " AS is_identity, tsql_typeinfo(" + typeOf + ", 1) AS max_length " + columns;
                    break;
                case "sys.databases": case "sys.sysdatabases":
                    sql = string.Join(" UNION ALL ", _s.Server.Databases().Select(d => "SELECT " + Session.Lit(d) + " COLLATE NOCASE AS name, " +
                                                                                        _s.Server.DatabaseId(d) + " AS database_id, " + _s.Server.DatabaseId(d) + " AS dbid"));
                    break;
                case "sys.schemas":
                    sql = "SELECT 'dbo' AS name, 1 AS schema_id";
                    break;
                default:
                    throw new SqlError(208, "Invalid object name '" + view + "'.");
            }
            bool aliased = after != null && (after.Is("AS") || after.K == TK.Ident || (after.K == TK.Word && !NotAlias.Contains(after.T)));
            string alias = view.Substring(view.IndexOf('.') + 1);
            return "(" + sql + ")" + (aliased ? "" : " AS " + Session.Q(alias));
        }

        // ---- functions ----

        private bool Function(List<Tok> t, ref int i, int b, List<string> o, Stack<SqlType[]> cases)
        {
            string name = t[i].U;
            int open = i + 1, close = Match(t, open);

            List<KeyValuePair<int, int>> args = Session.Args(t, open + 1, close);
            Func<int, string> arg = n => Sub(t, args[n].Key, args[n].Value);
            Func<int, string> text = n => args[n].Value - args[n].Key == 1 ? t[args[n].Key].T : Session.TokensText(t.GetRange(args[n].Key, args[n].Value - args[n].Key));
            SqlType hint = null;
            string r;
            switch (name)
            {
                case "CAST": case "TRY_CAST":
                {
                    int asAt = -1, depth = 0;
                    for (int j = open + 1; j < close; j++)
                    {
                        if (t[j].IsOp("(")) depth++;
                        else if (t[j].IsOp(")")) depth--;
                        else if (depth == 0 && t[j].Is("AS")) asAt = j;
                    }
                    if (asAt < 0) throw new SqlError(102, "Incorrect syntax near 'CAST'.", 15);
                    string type = Session.TypeText(t, asAt + 1, close);
                    hint = SqlType.Parse(type, 30);
                    r = "tsql_cast(" + Sub(t, open + 1, asAt) + ", " + Session.Lit(type) + ")";
                    break;
                }
                case "CONVERT": case "TRY_CONVERT":
                {
                    string type = Session.TypeText(t, args[0].Key, args[0].Value);
                    hint = SqlType.Parse(type, 30);
                    r = "tsql_cast(" + arg(1) + ", " + Session.Lit(type) + (args.Count > 2 ? ", " + arg(2) : "") + ")";
                    break;
                }
                case "DATEPART": case "DATENAME":
                    r = "tsql_datepart(" + Session.Lit(text(0)) + ", " + arg(1) + ")";
                    hint = SqlType.Int;
                    break;
                case "DATEADD": r = "tsql_dateadd(" + Session.Lit(text(0)) + ", " + arg(1) + ", " + arg(2) + ")"; hint = SqlType.Parse("datetime"); break;
                case "DATEDIFF": r = "tsql_datediff(" + Session.Lit(text(0)) + ", " + arg(1) + ", " + arg(2) + ")"; hint = SqlType.Int; break;
                case "YEAR": case "MONTH": case "DAY": r = "tsql_datepart('" + name + "', " + arg(0) + ")"; hint = SqlType.Int; break;
                case "SCOPE_IDENTITY": r = Param(_s.LastIdentity); hint = SqlType.Parse("numeric(38,0)"); break;
                case "IDENT_CURRENT": r = Param(IdentCurrent(Values.ToText(_s.Eval(t, args[0].Key, args[0].Value, _c)))); break;
                case "OBJECT_ID":
                    r = Param(ObjectId(Values.ToText(_s.Eval(t, args[0].Key, args[0].Value, _c)), args.Count > 1 ? Values.ToText(_s.Eval(t, args[1].Key, args[1].Value, _c)) : null));
                    hint = SqlType.Int;
                    break;
                case "DB_ID":
                {
                    string db = args.Count == 0 ? _s.Db : _s.Server.FindDatabase(Values.ToText(_s.Eval(t, args[0].Key, args[0].Value, _c)) ?? "");
                    r = Param(db == null ? null : (object)(long)_s.Server.DatabaseId(db));
                    hint = SqlType.Parse("smallint");
                    break;
                }
                case "DB_NAME":
                    if (args.Count == 0) r = Param(_s.Db);
                    else
                    {
                        long id = Values.ToLong(_s.Eval(t, args[0].Key, args[0].Value, _c));
                        r = Param(_s.Server.Databases().FirstOrDefault(d => _s.Server.DatabaseId(d) == id));
                    }
                    hint = SqlType.Parse("nvarchar(128)");
                    break;
                case "COL_LENGTH":
                    r = Param(ColLength(Values.ToText(_s.Eval(t, args[0].Key, args[0].Value, _c)), Values.ToText(_s.Eval(t, args[1].Key, args[1].Value, _c))));
                    hint = SqlType.Parse("smallint");
                    break;
                case "SCHEMA_NAME": case "USER_NAME": case "SUSER_SNAME": case "SUSER_NAME": case "CURRENT_USER":
                    r = "'dbo'";
                    break;
                case "HOST_NAME": r = Session.Lit(Environment.MachineName); break;
                case "APP_NAME": r = "''"; break;
                case "SERVERPROPERTY":
                {
                    string property = (Values.ToText(_s.Eval(t, args[0].Key, args[0].Value, _c)) ?? "").ToLowerInvariant();
                    object v = property == "engineedition" ? 3L : property == "productversion" ? "11.0.7001.0" : property == "productlevel" ? "RTM" :
                        property == "edition" ? "Developer Edition (64-bit)" : property == "collation" ? "Arabic_CI_AS" : property == "isintegratedsecurityonly" ? 0L :
                        property == "machinename" || property == "servername" ? Environment.MachineName : (object)null;
                    r = Param(v);
                    break;
                }
                case "ERROR_MESSAGE": r = Param(_c.LastError != null ? _c.LastError.Message : null); break;
                case "ERROR_NUMBER": r = Param(_c.LastError != null ? (object)(long)_c.LastError.Number : null); break;
                case "ERROR_SEVERITY": r = Param(_c.LastError != null ? (object)(long)_c.LastError.Class : null); break;
                case "ERROR_STATE": r = Param(_c.LastError != null ? (object)1L : null); break;
                case "SUM": case "MAX": case "MIN": case "AVG":
                {
                    SqlType at = args.Count == 1 ? ExpressionType(t, args[0].Key, args[0].Value) : null;
                    if (at != null && name != "MAX" && name != "MIN" && (at.Tds == 0x68 || (at.Tds == 0x26 && at.Size < 4))) at = SqlType.Int;
                    if (at != null) Hint(t, close + 1, b, at);
                    return false;
                }
                case "COUNT": case "COUNT_BIG":
                    o.Add("count");
                    Hint(t, close + 1, b, name == "COUNT" ? SqlType.Int : SqlType.Parse("bigint"));
                    return true;
                default:
                    string mapped;
                    if (!Renamed.TryGetValue(name, out mapped)) return false;
                    o.Add(mapped);
                    if (mapped.EndsWith("date", StringComparison.Ordinal)) Hint(t, close + 1, b, SqlType.Parse("datetime"));
                    return true;
            }
            o.Add(r);
            if (hint != null)
            {
                if (cases.Count > 0 && cases.Peek()[0] == null && i > 0 && (t[i - 1].Is("THEN") || t[i - 1].Is("ELSE"))) cases.Peek()[0] = hint;
                Hint(t, close + 1, b, hint);
            }
            i = close;
            return true;
        }

        /// <summary>SQL Server type of a column reference or CAST/CONVERT, where the tokens tell it.</summary>
        private SqlType ExpressionType(List<Tok> t, int a, int b)
        {
            if (a < b && t[a].Is("DISTINCT")) a++;
            if (b - a >= 2 && t[a].IsOp("(") && Match(t, a) == b - 1) return ExpressionType(t, a + 1, b - 1);
            if (a < b && (t[a].Is("CAST") || t[a].Is("CONVERT")) && a + 1 < b && t[a + 1].IsOp("("))
            {
                int close = Match(t, a + 1);
                if (t[a].Is("CONVERT")) return SqlType.Parse(Session.TypeText(t, a + 2, NextComma(t, a + 2, close)), 30);
                for (int j = close - 1; j > a + 1; j--) if (t[j].Is("AS")) return SqlType.Parse(Session.TypeText(t, j + 1, close), 30);
                return null;
            }
            for (int j = a; j < b; j++) if (!(j % 2 == a % 2 ? t[j].IsName : t[j].IsOp("."))) return null;
            SqlType st;
            return b > a && _s.ColumnTypes().TryGetValue(t[b - 1].T, out st) ? st : null;
        }

        private object ObjectId(string name, string type)
        {
            if (name == null) return null;
            var tl = Lexer.Lex(name);
            int i = 0;
            string[] n = ObjectName(tl, ref i);
            if (n == null) return null;
            string schema = n[1].StartsWith("#", StringComparison.Ordinal) ? "temp" : _s.Schema(n[0]);
            string kind = type == null ? null : type.Trim().ToUpperInvariant();
            bool found;
            if (kind == "P" || kind == "PC")
                found = _s.Scalar("SELECT 1 FROM " + Session.Q(schema) + ".__procs WHERE name = @a0", n[1]) != null;
            else
            {
                string types = kind == "U" ? "'table'" : kind == "V" ? "'view'" : kind == null ? "'table','view'" : "''";
                found = _s.Scalar("SELECT 1 FROM " + Session.Q(schema) + ".sqlite_master WHERE type IN (" + types + ") AND name = @a0 COLLATE NOCASE", n[1]) != null;
                if (!found && kind == null && schema != "temp")
                    found = _s.Scalar("SELECT 1 FROM " + Session.Q(schema) + ".__procs WHERE name = @a0", n[1]) != null;
            }
            return found ? (object)(long)Functions.ObjectId(n[1]) : null;
        }

        private object ColLength(string table, string column)
        {
            if (table == null || column == null) return null;
            var tl = Lexer.Lex(table);
            int i = 0;
            string[] n = ObjectName(tl, ref i);
            string schema = _s.Schema(n[0]);
            foreach (object[] row in _s.Rows("SELECT p.name, coalesce(i.type, p.type) FROM pragma_table_info(@a0, '" + schema + "') p LEFT JOIN " +
                                             Session.Q(schema) + ".__identity i ON i.tbl = @a0 AND i.col = p.name", n[1]))
            {
                if (!column.Equals((string)row[0], StringComparison.OrdinalIgnoreCase)) continue;
                SqlType st = SqlType.Parse((string)row[1] ?? "");
                if (st == null) return null;
                return st.IsMax ? -1L : st.Tds == 0x6A ? (st.Precision <= 9 ? 5 : st.Precision <= 19 ? 9 : st.Precision <= 28 ? 13 : 17) :
                    st.Tds == 0x6F ? 8L : st.Tds == 0x28 ? 3L : st.Tds == 0x2A || st.Tds == 0x29 ? 8L : (long)st.Size;
            }
            return null;
        }

        private object IdentCurrent(string table)
        {
            if (table == null) return null;
            var tl = Lexer.Lex(table);
            int i = 0;
            string[] n = ObjectName(tl, ref i);
            string schema = _s.Schema(n[0]);
            return _s.Scalar("SELECT seq FROM " + Session.Q(schema) + ".sqlite_sequence WHERE name = @a0 COLLATE NOCASE", n[1]);
        }

        // ---- '+' on text ----

        /// <summary>
        /// '+' concatenates when the operands of its chain (a + b + c at one depth) hold text and none holds a number,
        /// as far as literals, variables, functions and the catalog's column types tell.
        /// </summary>
        private bool IsConcat(List<Tok> t, int i, int a, int b)
        {
            var kinds = new List<char>();
            for (int j = i; j > a && t[j].IsOp("+");)
            {
                int start = OperandStart(t, j - 1, a);
                kinds.Add(OperandKind(t, start, j));
                j = start - 1;
            }
            for (int j = i; j < b && t[j].IsOp("+");)
            {
                int end = OperandEnd(t, j + 1, b);
                kinds.Add(OperandKind(t, j + 1, end));
                j = end;
            }
            return kinds.Contains('S') && !kinds.Contains('N');
        }

        private static int OperandStart(List<Tok> t, int j, int a)
        {
            if (j < a) return a;
            if (t[j].IsOp(")"))
            {
                int depth = 0;
                for (; j >= a; j--)
                {
                    if (t[j].IsOp(")")) depth++;
                    else if (t[j].IsOp("(") && --depth == 0) break;
                }
                if (j > a && t[j - 1].K == TK.Word) j--;
                return Math.Max(j, a);
            }
            while (j - 2 >= a && t[j - 1].IsOp(".") && t[j - 2].IsName) j -= 2;
            return j;
        }

        private static int OperandEnd(List<Tok> t, int j, int b)
        {
            if (j >= b) return b;
            if (t[j].IsOp("-") || t[j].IsOp("+")) j++;
            if (j < b && t[j].IsOp("(")) return Math.Min(Match(t, j) + 1, b);
            if (j + 1 < b && t[j].K == TK.Word && t[j + 1].IsOp("(")) return Math.Min(Match(t, j + 1) + 1, b);
            while (j + 2 < b && t[j].IsName && t[j + 1].IsOp(".")) j += 2;
            return j + 1;
        }

        private char OperandKind(List<Tok> t, int a, int b)
        {
            if (b <= a) return '?';
            if (t[a].IsOp("-")) return 'N';
            if (t[a].IsOp("(") && Match(t, a) == b - 1)
            {
                var kinds = new List<char>();
                int depth = 0, start = a + 1;
                for (int j = a + 1; j < b - 1; j++)
                {
                    if (t[j].IsOp("(")) depth++;
                    else if (t[j].IsOp(")")) depth--;
                    else if (depth == 0 && t[j].IsOp("+"))
                    {
                        kinds.Add(OperandKind(t, start, j));
                        start = j + 1;
                    }
                }
                kinds.Add(OperandKind(t, start, b - 1));
                return kinds.Contains('N') ? 'N' : kinds.Contains('S') ? 'S' : '?';
            }
            if (t[a].K == TK.Word && a + 1 < b && t[a + 1].IsOp("(")) return FunctionKind(t, a, b);
            return Kind(t[b - 1]);
        }

        private char FunctionKind(List<Tok> t, int at, int b)
        {
            string f = t[at].T;
            if (f.Equals("CAST", StringComparison.OrdinalIgnoreCase) || f.Equals("CONVERT", StringComparison.OrdinalIgnoreCase))
            {
                int close = Match(t, at + 1);
                string type = null;
                if (f.Equals("CONVERT", StringComparison.OrdinalIgnoreCase)) type = t[at + 2].T;
                else
                    for (int j = at + 2; j < close; j++) if (t[j].Is("AS") && j + 1 < close) type = t[j + 1].T;
                SqlType st = type == null ? null : SqlType.Parse(type);
                return st == null ? '?' : st.IsString ? 'S' : 'N';
            }
            if (TextFunctions.Contains(f)) return 'S';
            if (NumberFunctions.Contains(f)) return 'N';
            if (f.Equals("ISNULL", StringComparison.OrdinalIgnoreCase) || f.Equals("COALESCE", StringComparison.OrdinalIgnoreCase) ||
                f.Equals("MAX", StringComparison.OrdinalIgnoreCase) || f.Equals("MIN", StringComparison.OrdinalIgnoreCase))
                return OperandKind(t, at + 2, NextComma(t, at + 2, Match(t, at + 1)));
            return '?';
        }

        private char Kind(Tok k)
        {
            switch (k.K)
            {
                case TK.Str: return 'S';
                case TK.Num: return 'N';
                case TK.Var:
                    Var v;
                    if (k.T.StartsWith("@@", StringComparison.Ordinal)) return 'N';
                    if (!_c.Vars.TryGetValue(k.T, out v)) return '?';
                    if (v.Type != null) return v.Type.IsString ? 'S' : 'N';
                    return v.V is string ? 'S' : v.V == null ? '?' : 'N';
                case TK.Word: case TK.Ident:
                    SqlType st;
                    if (!_s.ColumnTypes().TryGetValue(k.T, out st)) return '?';
                    return st.IsString ? 'S' : 'N';
            }
            return '?';
        }

        // ---- A JOIN B JOIN C ON x ON y  =>  A JOIN (B JOIN C ON x) ON y ----

        private static List<Tok> FixNestedJoins(List<Tok> t)
        {
            var stacks = new Dictionary<int, List<int[]>>();
            var opens = new List<int>();
            var closes = new List<int>();
            int depth = 0;
            for (int i = 0; i < t.Count; i++)
            {
                Tok k = t[i];
                if (k.IsOp("(")) { depth++; continue; }
                if (k.IsOp(")")) { stacks.Remove(depth); depth--; continue; }
                List<int[]> st;
                if (!stacks.TryGetValue(depth, out st)) stacks[depth] = st = new List<int[]>();
                if (k.Is("JOIN") && (i == 0 || !t[i - 1].Is("CROSS")))
                {
                    foreach (int[] j in st) j[1] = 1;
                    st.Add(new[] { i + 1, 0 });
                }
                else if (k.Is("ON") && st.Count > 0)
                {
                    int[] j = st[st.Count - 1];
                    st.RemoveAt(st.Count - 1);
                    if (j[1] == 1) { opens.Add(j[0]); closes.Add(i); }
                }
            }
            if (opens.Count == 0) return t;
            var result = new List<Tok>();
            for (int i = 0; i < t.Count; i++)
            {
                foreach (int c in closes) if (c == i) result.Add(new Tok(TK.Op, ")"));
                foreach (int p in opens) if (p == i) result.Add(new Tok(TK.Op, "("));
                result.Add(t[i]);
            }
            return result;
        }
    }
}
