/*
 * Part of the SQL Server stand-in (see Program.cs): SQL Server data types, their TDS codes, and the conversions
 * between the values SQLite holds (integer, real, text, blob) and what SQL Server sends.
 * Dates are kept in SQLite as text 'yyyy-MM-dd HH:mm:ss.fff', so they compare and sort as on SQL Server.
 */
using System;
using System.Globalization;
using System.Text;

namespace SqlServerStandIn
{
    internal sealed class SqlType
    {
        public string Name;      // base name in lower case: int, nvarchar, decimal...
        public int Length;       // chars (char types) or bytes (binary types); -1 for (max)
        public int Precision, Scale;
        public byte Tds;         // TDS type code
        public int Size;         // fixed size, or the maximum length in bytes

        public bool IsMax { get { return Length == -1; } }
        public bool IsString { get { return Tds == 0xA7 || Tds == 0xAF || Tds == 0xE7 || Tds == 0xEF; } }
        public bool IsNumeric { get { return Tds == 0x26 || Tds == 0x68 || Tds == 0x6D || Tds == 0x6E || Tds == 0x6A; } }
        public bool IsDate { get { return Tds == 0x6F || Tds == 0x28 || Tds == 0x2A || Tds == 0x29; } }

        public static readonly SqlType Int = Parse("int");

        public static SqlType Parse(string text, int defaultLength = 1)
        {
            string s = text.Replace("[", "").Replace("]", "").Trim().ToLowerInvariant();
            string args = null;
            int p = s.IndexOf('(');
            if (p >= 0)
            {
                args = s.Substring(p + 1).TrimEnd(')', ' ');
                s = s.Substring(0, p).Trim();
            }
            s = string.Join(" ", s.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            var t = new SqlType { Name = s };
            int a0 = -2, a1 = 0;
            if (args != null)
            {
                string[] parts = args.Split(',');
                a0 = parts[0].Trim() == "max" ? -1 : int.Parse(parts[0].Trim(), CultureInfo.InvariantCulture);
                if (parts.Length > 1) a1 = int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture);
            }
            switch (s)
            {
                case "integer": t.Name = "int"; goto case "int";
                case "int": t.Tds = 0x26; t.Size = 4; break;
                case "bigint": t.Tds = 0x26; t.Size = 8; break;
                case "smallint": t.Tds = 0x26; t.Size = 2; break;
                case "tinyint": t.Tds = 0x26; t.Size = 1; break;
                case "bit": case "boolean": t.Name = "bit"; t.Tds = 0x68; t.Size = 1; break;
                case "real": t.Tds = 0x6D; t.Size = 4; break;
                case "float": case "double precision": t.Name = "float"; t.Tds = 0x6D; t.Size = a0 > 0 && a0 <= 24 ? 4 : 8; break;
                case "money": t.Tds = 0x6E; t.Size = 8; break;
                case "smallmoney": t.Tds = 0x6E; t.Size = 4; break;
                case "decimal": case "numeric": case "dec":
                    t.Name = s == "numeric" ? s : "decimal";
                    t.Tds = 0x6A; t.Precision = a0 > 0 ? a0 : 18; t.Scale = a1; break;
                case "datetime": t.Tds = 0x6F; t.Size = 8; break;
                case "smalldatetime": t.Tds = 0x6F; t.Size = 4; break;
                case "date": t.Tds = 0x28; break;
                case "time": t.Tds = 0x29; t.Scale = a0 >= 0 ? a0 : 7; break;
                case "datetime2": case "datetimeoffset": t.Tds = 0x2A; t.Scale = a0 >= 0 ? a0 : 7; break;
                case "char": case "character": t.Name = "char"; t.Tds = 0xAF; t.Length = a0 == -2 ? defaultLength : a0; break;
                case "varchar": case "character varying":
                    t.Name = "varchar"; t.Tds = 0xA7; t.Length = a0 == -2 ? defaultLength : a0 > 8000 ? -1 : a0; break;
                case "nchar": t.Tds = 0xEF; t.Length = a0 == -2 ? defaultLength : a0; break;
                case "nvarchar": t.Tds = 0xE7; t.Length = a0 == -2 ? defaultLength : a0 > 4000 ? -1 : a0; break;
                case "sysname": t.Tds = 0xE7; t.Length = 128; break;
                case "text": t.Tds = 0xA7; t.Length = -1; break;
                case "ntext": case "xml": case "sql_variant": t.Tds = 0xE7; t.Length = -1; break;
                case "binary": t.Tds = 0xAD; t.Length = a0 == -2 ? defaultLength : a0; break;
                case "varbinary": t.Tds = 0xA5; t.Length = a0 == -2 ? defaultLength : a0 > 8000 ? -1 : a0; break;
                case "image": t.Tds = 0xA5; t.Length = -1; break;
                case "timestamp": case "rowversion": t.Name = "timestamp"; t.Tds = 0xAD; t.Length = 8; break;
                case "uniqueidentifier": t.Tds = 0x24; t.Size = 16; break;
                default: return null;
            }
            if (t.Tds == 0xE7 || t.Tds == 0xEF) t.Size = t.IsMax ? 0xFFFF : t.Length * 2;
            else if (t.Tds == 0xA7 || t.Tds == 0xAF || t.Tds == 0xA5 || t.Tds == 0xAD) t.Size = t.IsMax ? 0xFFFF : t.Length;
            return t;
        }

        /// <summary>Type text as SQLite keeps it in the table definition (it has no "(max)").</summary>
        public string Declared()
        {
            string len = Length == -1 ? "(-1)" : "(" + Length + ")";
            switch (Name)
            {
                case "char": case "varchar": case "nchar": case "nvarchar": case "binary": case "varbinary": return Name + len;
                case "decimal": case "numeric": return Name + "(" + Precision + "," + Scale + ")";
                case "time": case "datetime2": case "datetimeoffset": return Name + "(" + Scale + ")";
                default: return Name;
            }
        }

        public override string ToString()
        {
            return Declared().Replace("(-1)", "(max)");
        }
    }

    internal sealed class Value
    {
        public readonly string Type;
        public readonly object V;
        public Value(string type, object v) { Type = type; V = v; }
    }

    internal sealed class Column
    {
        public string Name;
        public SqlType Type;
        public string Table, BaseName; // for browse mode (CommandBehavior.KeyInfo): where the column comes from
        public bool Key, Identity;
    }

    internal static class Values
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyyMMdd", "yyyyMMdd HH:mm:ss.FFFFFFF",
            "yyyy-MM-dd HH:mm", "yyyy/MM/dd HH:mm:ss.FFFFFFF", "yyyy/MM/dd", "HH:mm:ss.FFFFFFF", "HH:mm", "MM/dd/yyyy HH:mm:ss.FFFFFFF",
            "MM/dd/yyyy", "MMM d yyyy h:mmtt", "MMM dd yyyy hh:mm:ss:ffftt"
        };

        public static string Canonical(DateTime d) { return d.ToString(DateFormat, CultureInfo.InvariantCulture); }

        public static bool TryDate(string s, out DateTime d)
        {
            return DateTime.TryParseExact(s.Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d)
                   || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
        }

        public static DateTime ToDateTime(object v)
        {
            if (v is DateTime) return (DateTime)v;
            if (v is string)
            {
                DateTime d;
                if (TryDate((string)v, out d)) return d;
                throw new SqlError(241, "Conversion failed when converting date and/or time from character string.");
            }
            if (v is long || v is double || v is int || v is decimal)
                return new DateTime(1900, 1, 1).AddDays(System.Convert.ToDouble(v, CultureInfo.InvariantCulture));
            throw new SqlError(241, "Conversion failed when converting date and/or time.");
        }

        public static long ToLong(object v)
        {
            if (v is long) return (long)v;
            if (v is bool) return (bool)v ? 1 : 0;
            if (v is double) return (long)Math.Truncate((double)v);
            if (v is decimal) return (long)decimal.Truncate((decimal)v);
            if (v is string)
            {
                string s = ((string)v).Trim();
                long l;
                if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
                if (s.Length == 0) return 0;
                throw new SqlError(245, "Conversion failed when converting the varchar value '" + s + "' to data type int.");
            }
            if (v is DateTime) return (long)((DateTime)v - new DateTime(1900, 1, 1)).TotalDays;
            return System.Convert.ToInt64(v, CultureInfo.InvariantCulture);
        }

        public static double ToDouble(object v)
        {
            if (v is string)
            {
                double d;
                if (double.TryParse(((string)v).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
                throw new SqlError(8114, "Error converting data type varchar to numeric.");
            }
            if (v is DateTime) return ((DateTime)v - new DateTime(1900, 1, 1)).TotalDays;
            return System.Convert.ToDouble(v, CultureInfo.InvariantCulture);
        }

        public static decimal ToDecimal(object v)
        {
            if (v is decimal) return (decimal)v;
            if (v is long) return (long)v;
            if (v is string)
            {
                decimal d;
                if (decimal.TryParse(((string)v).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
            }
            return (decimal)ToDouble(v);
        }

        public static string ToText(object v)
        {
            if (v is string) return (string)v;
            if (v is DateTime) return Canonical((DateTime)v);
            if (v is double) return ((double)v).ToString("R", CultureInfo.InvariantCulture);
            if (v is bool) return (bool)v ? "1" : "0";
            if (v is byte[]) return Encoding.Unicode.GetString((byte[])v);
            return System.Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        public static byte[] ToBytes(object v)
        {
            if (v is byte[]) return (byte[])v;
            if (v is string) return Encoding.Unicode.GetBytes((string)v);
            if (v is long) { var b = BitConverter.GetBytes((long)v); Array.Reverse(b); return b; }
            if (v is Guid) return ((Guid)v).ToByteArray();
            return Encoding.Unicode.GetBytes(ToText(v));
        }

        /// <summary>A value in the form SQLite stores: long, double, string, byte[] or null.</summary>
        public static object ToSqlite(object v)
        {
            if (v == null || v is DBNull) return null;
            if (v is long || v is double || v is string || v is byte[]) return v;
            if (v is bool) return (bool)v ? 1L : 0L;
            if (v is int || v is short || v is byte || v is sbyte || v is ushort || v is uint) return System.Convert.ToInt64(v);
            if (v is float) return (double)(float)v;
            if (v is decimal)
            {
                decimal d = (decimal)v;
                if (d == decimal.Truncate(d) && Math.Abs(d) < long.MaxValue) return (long)d;
                return (double)d;
            }
            if (v is DateTime) return Canonical((DateTime)v);
            if (v is Guid) return v.ToString().ToUpperInvariant();
            return v.ToString();
        }

        /// <summary>Converts a value to the storage form of a SQL Server type, as CAST/CONVERT and assignments do.</summary>
        public static object Cast(object v, SqlType t, int style = -1)
        {
            v = ToSqlite(v);
            if (v == null || t == null) return v;
            switch (t.Tds)
            {
                case 0x26:
                    if (v is string && ((string)v).Contains(".")) return (long)Math.Truncate(ToDouble(v));
                    return ToLong(v);
                case 0x68:
                    if (v is string)
                    {
                        string s = ((string)v).Trim();
                        if (s.Equals("true", StringComparison.OrdinalIgnoreCase)) return 1L;
                        if (s.Equals("false", StringComparison.OrdinalIgnoreCase)) return 0L;
                    }
                    return ToDouble(v) != 0 ? 1L : 0L;
                case 0x6D:
                    DateTime when;
                    double number;
                    if (v is string && !double.TryParse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && TryDate((string)v, out when))
                        return (when - new DateTime(1900, 1, 1)).TotalDays;
                    return ToDouble(v);
                case 0x6E: case 0x6A:
                    decimal dec = Math.Round(ToDecimal(v), t.Tds == 0x6E ? 4 : t.Scale, MidpointRounding.AwayFromZero);
                    return ToSqlite(dec);
                case 0x6F: case 0x2A:
                    if (v is string && style >= 0) return Canonical(Styles.ParseDate((string)v, style));
                    return Canonical(ToDateTime(v));
                case 0x28: return ToDateTime(v).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case 0x29: return ToDateTime(v).ToString("HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
                case 0x24: return ToText(v).ToUpperInvariant();
                case 0xA5: case 0xAD: return ToBytes(v);
            }
            string text;
            if (v is string && style >= 0)
            {
                DateTime d;
                text = TryDate((string)v, out d) ? Styles.FormatDate(d, style) : (string)v;
            }
            else text = ToText(v);
            int len = t.Length;
            if (len > 0 && text.Length > len) text = text.Substring(0, len);
            if ((t.Tds == 0xAF || t.Tds == 0xEF) && len > 0) text = text.PadRight(len);
            return text;
        }
    }

    /// <summary>CONVERT styles for dates, as far as the code uses them.</summary>
    internal static class Styles
    {
        public static string FormatDate(DateTime d, int style)
        {
            string f;
            switch (style % 100)
            {
                case 1: f = "MM/dd/yy"; break;
                case 3: f = "dd/MM/yy"; break;
                case 8: case 24: f = "HH:mm:ss"; break;
                case 11: f = "yy/MM/dd"; break;
                case 12: f = "yyMMdd"; break;
                case 14: f = "HH:mm:ss:fff"; break;
                case 20: f = "yyyy-MM-dd HH:mm:ss"; break;
                case 21: f = "yyyy-MM-dd HH:mm:ss.fff"; break;
                case 26: f = "yyyy-MM-ddTHH:mm:ss.fff"; break;
                default: f = "MMM d yyyy h:mmtt"; break;
            }
            if (style >= 100 && style % 100 < 20) f = f.Replace("yy", "yyyy");
            if (style == 126 || style == 127) f = "yyyy-MM-ddTHH:mm:ss.fff";
            if (style == 120) f = "yyyy-MM-dd HH:mm:ss";
            if (style == 121) f = "yyyy-MM-dd HH:mm:ss.fff";
            return d.ToString(f, CultureInfo.InvariantCulture);
        }

        public static DateTime ParseDate(string s, int style)
        {
            string[] formats;
            switch (style)
            {
                case 101: formats = new[] { "MM/dd/yyyy", "M/d/yyyy" }; break;
                case 103: formats = new[] { "dd/MM/yyyy", "d/M/yyyy" }; break;
                case 112: formats = new[] { "yyyyMMdd" }; break;
                default: formats = null; break;
            }
            DateTime d;
            if (formats != null && DateTime.TryParseExact(s.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return Values.ToDateTime(s);
        }
    }
}
