/*
 * Part of the SQL Server stand-in (see Program.cs): T-SQL built-in functions that SQLite lacks or has with other
 * semantics, registered into every SQLite connection, and the collation that compares text the way the
 * database's Arabic_CI_AS collation does (case-insensitive, trailing spaces ignored).
 */
using System;
using System.Globalization;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    internal static class Functions
    {
        public static void Register()
        {
            foreach (Type t in typeof(Functions).GetNestedTypes(System.Reflection.BindingFlags.NonPublic))
                if (t.GetCustomAttributes(typeof(SqliteFunctionAttribute), false).Length > 0) SqliteFunction.RegisterFunction(t);
        }

        /// <summary>An error raised inside a function; SQLite can't carry it, so the session throws it after the statement.</summary>
        [ThreadStatic] public static Exception Pending;

        private abstract class Fn : SqliteFunction
        {
            public sealed override object Invoke(object[] args)
            {
                try { return Run(args); }
                catch (Exception e) { if (Pending == null) Pending = e; return null; }
            }

            protected abstract object Run(object[] a);
        }

        private static bool Null(object v) { return v == null || v is DBNull; }
        private static string Text(object v) { return Values.ToText(Values.ToSqlite(v)); }

        public static int DatePart(string part, DateTime d)
        {
            switch (part.ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return d.Year;
                case "quarter": case "qq": case "q": return (d.Month - 1) / 3 + 1;
                case "month": case "mm": case "m": return d.Month;
                case "dayofyear": case "dy": case "y": return d.DayOfYear;
                case "day": case "dd": case "d": return d.Day;
                case "week": case "wk": case "ww":
                    return (d.DayOfYear + (int)new DateTime(d.Year, 1, 1).DayOfWeek - 1) / 7 + 1;
                case "weekday": case "dw": return (int)d.DayOfWeek + 1;
                case "hour": case "hh": return d.Hour;
                case "minute": case "mi": case "n": return d.Minute;
                case "second": case "ss": case "s": return d.Second;
                case "millisecond": case "ms": return d.Millisecond;
            }
            throw new SqlError(155, "'" + part + "' is not a recognized datepart option.");
        }

        public static DateTime DateAdd(string part, long n, DateTime d)
        {
            switch (part.ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return d.AddYears((int)n);
                case "quarter": case "qq": case "q": return d.AddMonths((int)n * 3);
                case "month": case "mm": case "m": return d.AddMonths((int)n);
                case "dayofyear": case "dy": case "y": case "day": case "dd": case "d": case "weekday": case "dw": return d.AddDays(n);
                case "week": case "wk": case "ww": return d.AddDays(7 * n);
                case "hour": case "hh": return d.AddHours(n);
                case "minute": case "mi": case "n": return d.AddMinutes(n);
                case "second": case "ss": case "s": return d.AddSeconds(n);
                case "millisecond": case "ms": return d.AddMilliseconds(n);
            }
            throw new SqlError(155, "'" + part + "' is not a recognized dateadd option.");
        }

        public static long DateDiff(string part, DateTime a, DateTime b)
        {
            switch (part.ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return b.Year - a.Year;
                case "quarter": case "qq": case "q": return (b.Year - a.Year) * 4 + (b.Month - 1) / 3 - (a.Month - 1) / 3;
                case "month": case "mm": case "m": return (b.Year - a.Year) * 12 + b.Month - a.Month;
                case "dayofyear": case "dy": case "y": case "day": case "dd": case "d": return (long)(b.Date - a.Date).TotalDays;
                case "week": case "wk": case "ww":
                    return (long)((b.Date.AddDays(-(int)b.DayOfWeek) - a.Date.AddDays(-(int)a.DayOfWeek)).TotalDays / 7);
                case "hour": case "hh": return (long)(Trunc(b, TimeSpan.TicksPerHour) - Trunc(a, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour;
                case "minute": case "mi": case "n": return (Trunc(b, TimeSpan.TicksPerMinute) - Trunc(a, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute;
                case "second": case "ss": case "s": return (Trunc(b, TimeSpan.TicksPerSecond) - Trunc(a, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond;
                case "millisecond": case "ms": return (Trunc(b, TimeSpan.TicksPerMillisecond) - Trunc(a, TimeSpan.TicksPerMillisecond)) / TimeSpan.TicksPerMillisecond;
            }
            throw new SqlError(155, "'" + part + "' is not a recognized datediff option.");
        }

        private static long Trunc(DateTime d, long unit) { return d.Ticks - d.Ticks % unit; }

        public static int ObjectId(string name)
        {
            uint h = 2166136261;
            foreach (char c in name.ToLowerInvariant()) { h ^= c; h *= 16777619; }
            return (int)(h & 0x3FFFFFFF) | 0x100;
        }

        [SqliteFunction(Name = "TSQL", FuncType = FunctionType.Collation)]
        private sealed class Collation : SqliteFunction
        {
            public override int Compare(string a, string b)
            {
                return string.Compare(a.TrimEnd(' '), b.TrimEnd(' '), StringComparison.OrdinalIgnoreCase);
            }
        }

        [SqliteFunction(Name = "tsql_cast", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class Cast : Fn
        {
            protected override object Run(object[] a)
            {
                if (Null(a[0])) return null;
                SqlType t = SqlType.Parse((string)a[1], 30);
                int style = a.Length > 2 && !Null(a[2]) ? (int)Values.ToLong(a[2]) : -1;
                return Values.Cast(a[0], t, style);
            }
        }

        [SqliteFunction(Name = "tsql_getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
        private sealed class GetDate : Fn
        {
            protected override object Run(object[] a) { return Values.Canonical(DateTime.Now); }
        }

        [SqliteFunction(Name = "tsql_getutcdate", Arguments = 0, FuncType = FunctionType.Scalar)]
        private sealed class GetUtcDate : Fn
        {
            protected override object Run(object[] a) { return Values.Canonical(DateTime.UtcNow); }
        }

        [SqliteFunction(Name = "tsql_datepart", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class DatePartF : Fn
        {
            protected override object Run(object[] a)
            {
                return Null(a[1]) ? null : (object)(long)DatePart((string)a[0], Values.ToDateTime(Values.ToSqlite(a[1])));
            }
        }

        [SqliteFunction(Name = "tsql_dateadd", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class DateAddF : Fn
        {
            protected override object Run(object[] a)
            {
                if (Null(a[1]) || Null(a[2])) return null;
                return Values.Canonical(DateAdd((string)a[0], Values.ToLong(Values.ToSqlite(a[1])), Values.ToDateTime(Values.ToSqlite(a[2]))));
            }
        }

        [SqliteFunction(Name = "tsql_datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class DateDiffF : Fn
        {
            protected override object Run(object[] a)
            {
                if (Null(a[1]) || Null(a[2])) return null;
                return DateDiff((string)a[0], Values.ToDateTime(Values.ToSqlite(a[1])), Values.ToDateTime(Values.ToSqlite(a[2])));
            }
        }

        [SqliteFunction(Name = "tsql_len", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class Len : Fn
        {
            protected override object Run(object[] a) { return Null(a[0]) ? null : (object)(long)Text(a[0]).TrimEnd(' ').Length; }
        }

        [SqliteFunction(Name = "tsql_datalength", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class DataLength : Fn
        {
            protected override object Run(object[] a)
            {
                if (Null(a[0])) return null;
                return a[0] is byte[] ? ((byte[])a[0]).Length : (long)Text(a[0]).Length * 2;
            }
        }

        [SqliteFunction(Name = "tsql_charindex", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class CharIndex : Fn
        {
            protected override object Run(object[] a)
            {
                if (Null(a[0]) || Null(a[1])) return null;
                int start = a.Length > 2 && !Null(a[2]) ? Math.Max(1, (int)Values.ToLong(a[2])) : 1;
                string s = Text(a[1]);
                if (start > s.Length) return 0L;
                return (long)(s.IndexOf(Text(a[0]), start - 1, StringComparison.OrdinalIgnoreCase) + 1);
            }
        }

        [SqliteFunction(Name = "tsql_left", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class Left : Fn
        {
            protected override object Run(object[] a)
            {
                if (Null(a[0]) || Null(a[1])) return null;
                string s = Text(a[0]);
                return s.Substring(0, Math.Max(0, Math.Min(s.Length, (int)Values.ToLong(a[1]))));
            }
        }

        [SqliteFunction(Name = "tsql_right", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class Right : Fn
        {
            protected override object Run(object[] a)
            {
                if (Null(a[0]) || Null(a[1])) return null;
                string s = Text(a[0]);
                int n = Math.Max(0, Math.Min(s.Length, (int)Values.ToLong(a[1])));
                return s.Substring(s.Length - n);
            }
        }

        [SqliteFunction(Name = "tsql_replicate", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class Replicate : Fn
        {
            protected override object Run(object[] a)
            {
                if (Null(a[0]) || Null(a[1])) return null;
                var sb = new StringBuilder();
                for (long i = Values.ToLong(a[1]); i > 0; i--) sb.Append(Text(a[0]));
                return sb.ToString();
            }
        }

        [SqliteFunction(Name = "tsql_space", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class Space : Fn
        {
            protected override object Run(object[] a) { return Null(a[0]) ? null : new string(' ', (int)Math.Max(0, Values.ToLong(a[0]))); }
        }

        [SqliteFunction(Name = "tsql_str", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class Str : Fn
        {
            protected override object Run(object[] a)
            {
                if (Null(a[0])) return null;
                int len = a.Length > 1 ? (int)Values.ToLong(a[1]) : 10, dec = a.Length > 2 ? (int)Values.ToLong(a[2]) : 0;
                string s = Math.Round(Values.ToDouble(Values.ToSqlite(a[0])), dec, MidpointRounding.AwayFromZero).ToString("F" + dec, CultureInfo.InvariantCulture);
                return s.Length > len ? new string('*', len) : s.PadLeft(len);
            }
        }

        [SqliteFunction(Name = "tsql_concat", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class Concat : Fn
        {
            protected override object Run(object[] a)
            {
                var sb = new StringBuilder();
                foreach (object o in a) if (!Null(o)) sb.Append(Text(o));
                return sb.ToString();
            }
        }

        [SqliteFunction(Name = "tsql_ceiling", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class Ceiling : Fn
        {
            protected override object Run(object[] a) { return Null(a[0]) ? null : (object)Math.Ceiling(Values.ToDouble(Values.ToSqlite(a[0]))); }
        }

        [SqliteFunction(Name = "tsql_floor", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class Floor : Fn
        {
            protected override object Run(object[] a) { return Null(a[0]) ? null : (object)Math.Floor(Values.ToDouble(Values.ToSqlite(a[0]))); }
        }

        [SqliteFunction(Name = "tsql_power", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class Power : Fn
        {
            protected override object Run(object[] a)
            {
                return Null(a[0]) || Null(a[1]) ? null : (object)Math.Pow(Values.ToDouble(Values.ToSqlite(a[0])), Values.ToDouble(Values.ToSqlite(a[1])));
            }
        }

        [SqliteFunction(Name = "tsql_isnumeric", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class IsNumeric : Fn
        {
            protected override object Run(object[] a)
            {
                double d;
                return !Null(a[0]) && double.TryParse(Text(a[0]), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? 1L : 0L;
            }
        }

        [SqliteFunction(Name = "tsql_newid", Arguments = 0, FuncType = FunctionType.Scalar)]
        private sealed class NewId : Fn
        {
            protected override object Run(object[] a) { return Guid.NewGuid().ToString().ToUpperInvariant(); }
        }

        [SqliteFunction(Name = "tsql_objid", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class ObjId : Fn
        {
            protected override object Run(object[] a) { return Null(a[0]) ? null : (object)(long)ObjectId(Text(a[0])); }
        }

        /// <summary>Parts of a column's declared type for INFORMATION_SCHEMA: 0 name, 1 max length, 2 precision, 3 scale.</summary>
        [SqliteFunction(Name = "tsql_typeinfo", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class TypeInfo : Fn
        {
            protected override object Run(object[] a)
            {
                SqlType t = Null(a[0]) ? null : SqlType.Parse(Text(a[0]));
                if (t == null) return null;
                switch (Values.ToLong(a[1]))
                {
                    case 0: return t.Name;
                    case 1: return t.IsString || t.Tds == 0xA5 || t.Tds == 0xAD ? (object)(long)t.Length : null;
                    case 2: return t.Tds == 0x6A ? (object)(long)t.Precision : t.Tds == 0x26 ? (object)(long)(t.Size == 1 ? 3 : t.Size == 2 ? 5 : t.Size == 4 ? 10 : 19) : null;
                    default: return t.Tds == 0x6A ? (object)(long)t.Scale : t.Tds == 0x26 ? (object)0L : null;
                }
            }
        }
    }
}
