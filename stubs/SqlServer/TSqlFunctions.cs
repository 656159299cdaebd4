// Part of the stand-in for SQL Server: the SQL Server built-in functions the program's T-SQL calls
// (DATEDIFF, DATEADD, DATEPART, DATENAME, CONVERT styles, LEN, CHARINDEX, LEFT, RIGHT, STUFF, CONCAT, FORMAT,
// YEAR/MONTH/DAY, string + string), registered into SQLite through Mono.Data.Sqlite. Dates are kept as text
// 'yyyy-MM-dd HH:mm:ss[.fff]' so that SQLite compares and sorts them in time order.
using System;
using System.Globalization;
using System.Linq;
using Mono.Data.Sqlite;

namespace SqlServerOnSqlite
{
    /// <summary>
    /// Carries out SQL Server built-in functions for T-SQL that runs inside SQLite. TSql.Register
    /// finds each Fn class at the end by reflection and registers it with Mono.Data.Sqlite, and
    /// each one passes its SQLite arguments to a TSql method. Those methods read date values
    /// through SqlDates.From and return dates as text from SqlDates.Canonical. SQL NULL is carried
    /// as DBNull throughout.
    /// </summary>
    internal static class SqlDates
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly string[] Times = { "", " H:mm", " H:mm:ss", " H:mm:ss.FFFFFFF", " h:mm tt", " h:mm:ss tt", " h:mmtt", "'T'H:mm:ss", "'T'H:mm:ss.FFFFFFF", " H:mm:ss:FFF" };
        static readonly string[] Dates = { "yyyy-M-d", "yyyy/M/d", "yyyyMMdd", "d-MMM-yyyy", "d MMM yyyy", "d-MMMM-yyyy", "d MMMM yyyy", "MMM d yyyy", "MMM d, yyyy", "MMMM d, yyyy", "MMM  d yyyy", "M/d/yyyy", "d/M/yyyy", "M-d-yyyy", "d-M-yyyy", "d.M.yyyy" };
        static readonly string[] Formats = Dates.SelectMany(d => Times.Select(t => d + t)).ToArray();

        public static string Canonical(DateTime d)
        {
            return d.ToString(d.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff", Inv);
        }

        public static bool TryParse(string s, out DateTime d)
        {
            d = default(DateTime);
            if (string.IsNullOrEmpty(s) || s.Length < 6 || s.Length > 30 || !char.IsLetterOrDigit(s[0])) return false;
            s = s.Trim();
            int digits = s.Count(char.IsDigit);
            if (digits < 4) return false;
            if (DateTime.TryParseExact(s, Formats, Inv, DateTimeStyles.AllowWhiteSpaces, out d)) return true;
            return false;
        }

        /// <summary>A string literal that SQL Server would read as a date is written in the one stored form.</summary>
        public static string NormalizeLiteral(string s)
        {
            DateTime d;
            if (s.Length >= 8 && char.IsDigit(s[s.Length - 1]) | s.EndsWith("M") && TryParse(s, out d) && !s.All(char.IsDigit)) return Canonical(d);
            return s;
        }

        /// <summary>A value as SQL Server would take it for a datetime: a date string, or a number of days after 1900-01-01.</summary>
        public static DateTime? From(object v)
        {
            if (v == null || v is DBNull) return null;
            if (v is DateTime) return (DateTime)v;
            if (v is long || v is int || v is double) return new DateTime(1900, 1, 1).AddDays(System.Convert.ToDouble(v, Inv));
            string s = System.Convert.ToString(v, Inv);
            DateTime d;
            if (TryParse(s, out d)) return d;
            if (DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out d)) return d;
            TimeSpan t;
            if (TimeSpan.TryParse(s, Inv, out t) && s.Contains(":")) return new DateTime(1900, 1, 1).Add(t);
            throw new InvalidCastException("Conversion failed when converting date and/or time from character string.");
        }
    }

    internal static class TSql
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly CultureInfo En = CultureInfo.GetCultureInfo("en-US");

        static bool Null(object v) { return v == null || v is DBNull; }
        static long L(object v) { return System.Convert.ToInt64(Math.Truncate(System.Convert.ToDouble(v, Inv))); }

        public static string Text(object v)
        {
            if (Null(v)) return null;
            if (v is double) { double d = (double)v; return d == Math.Floor(d) && Math.Abs(d) < 1e15 ? d.ToString("0", Inv) : d.ToString("0.############", Inv); }
            if (v is byte[]) return BitConverter.ToString((byte[])v);
            return System.Convert.ToString(v, Inv);
        }

        static object Number(object v)
        {
            if (v is long || v is double) return v;
            string s = Text(v).Trim();
            long l; double d;
            if (long.TryParse(s, NumberStyles.Integer, Inv, out l)) return l;
            if (double.TryParse(s, NumberStyles.Float, Inv, out d)) return d;
            if (s.Length == 0) return 0L;
            return null;
        }

        static bool IsDateText(object v) { DateTime d; return v is string && ((string)v).Length >= 10 && ((string)v)[4] == '-' && SqlDates.TryParse((string)v, out d); }

        public static object Add(object a, object b)
        {
            if (Null(a) || Null(b)) return DBNull.Value;
            if (a is string && b is string) return (string)a + (string)b;
            if (IsDateText(a) && !(b is string)) return SqlDates.Canonical(SqlDates.From(a).Value.AddDays(System.Convert.ToDouble(b, Inv)));
            if (IsDateText(b) && !(a is string)) return SqlDates.Canonical(SqlDates.From(b).Value.AddDays(System.Convert.ToDouble(a, Inv)));
            object x = Number(a), y = Number(b);
            // If either side is neither a number nor numeric text, the two texts are joined here.
            // SQL Server instead raises a conversion error when adding, for example, 1 and 'abc'.
            if (x == null || y == null) return Text(a) + Text(b);
            if (x is long && y is long) return (long)x + (long)y;
            return System.Convert.ToDouble(x, Inv) + System.Convert.ToDouble(y, Inv);
        }

        static DateTime Trunc(DateTime d, string part)
        {
            switch (part)
            {
                case "year": return new DateTime(d.Year, 1, 1);
                case "quarter": return new DateTime(d.Year, (d.Month - 1) / 3 * 3 + 1, 1);
                case "month": return new DateTime(d.Year, d.Month, 1);
                case "week": return d.Date.AddDays(-(int)d.DayOfWeek);
                case "hour": return d.Date.AddHours(d.Hour);
                case "minute": return d.Date.AddHours(d.Hour).AddMinutes(d.Minute);
                case "second": return d.AddTicks(-(d.Ticks % TimeSpan.TicksPerSecond));
                case "millisecond": return d.AddTicks(-(d.Ticks % TimeSpan.TicksPerMillisecond));
                default: return d.Date;
            }
        }

        public static object DateDiff(object part, object a, object b)
        {
            var x = SqlDates.From(a); var y = SqlDates.From(b);
            if (x == null || y == null) return DBNull.Value;
            string p = (string)part;
            DateTime s = Trunc(x.Value, p), e = Trunc(y.Value, p);
            // Part names match only as the full lower-case words listed. Any other name, including
            // SQL Server's abbreviations such as yy, mm or dd, counts days here, and the same
            // holds in DateAdd and DatePart. SQL Server accepts those abbreviations for their own
            // parts.
            switch (p)
            {
                case "year": return (long)(e.Year - s.Year);
                case "quarter": return (long)((e.Year - s.Year) * 4 + (e.Month - 1) / 3 - (s.Month - 1) / 3);
                case "month": return (long)((e.Year - s.Year) * 12 + e.Month - s.Month);
                case "week": return (long)((e - s).TotalDays / 7);
                case "hour": return (long)(e - s).TotalHours;
                case "minute": return (long)(e - s).TotalMinutes;
                case "second": return (long)(e - s).TotalSeconds;
                case "millisecond": return (long)(e - s).TotalMilliseconds;
                default: return (long)(e - s).TotalDays;
            }
        }

        public static object DateAdd(object part, object n, object v)
        {
            var d = SqlDates.From(v);
            if (d == null || Null(n)) return DBNull.Value;
            long k = L(n);
            DateTime r;
            switch ((string)part)
            {
                case "year": r = d.Value.AddYears((int)k); break;
                case "quarter": r = d.Value.AddMonths((int)k * 3); break;
                case "month": r = d.Value.AddMonths((int)k); break;
                case "week": r = d.Value.AddDays(k * 7); break;
                case "hour": r = d.Value.AddHours(k); break;
                case "minute": r = d.Value.AddMinutes(k); break;
                case "second": r = d.Value.AddSeconds(k); break;
                case "millisecond": r = d.Value.AddMilliseconds(k); break;
                default: r = d.Value.AddDays(k); break;
            }
            return SqlDates.Canonical(r);
        }

        public static object DatePart(object part, object v)
        {
            var n = SqlDates.From(v);
            if (n == null) return DBNull.Value;
            var d = n.Value;
            switch ((string)part)
            {
                case "year": return (long)d.Year;
                case "quarter": return (long)((d.Month - 1) / 3 + 1);
                case "month": return (long)d.Month;
                case "dayofyear": return (long)d.DayOfYear;
                // Week and weekday always treat Sunday as the first day, so weekday gives 1 for a
                // Sunday. SQL Server does this only under its default us_english setting, and a
                // SET DATEFIRST has no effect here.
                case "week": return (long)((d.DayOfYear + (int)new DateTime(d.Year, 1, 1).DayOfWeek - 1) / 7 + 1);
                case "weekday": return (long)((int)d.DayOfWeek + 1);
                case "hour": return (long)d.Hour;
                case "minute": return (long)d.Minute;
                case "second": return (long)d.Second;
                case "millisecond": return (long)d.Millisecond;
                default: return (long)d.Day;
            }
        }

        public static object DateName(object part, object v)
        {
            var n = SqlDates.From(v);
            if (n == null) return DBNull.Value;
            // Month and weekday names are always English here, whereas SQL Server follows the
            // session's SET LANGUAGE.
            if ((string)part == "month") return n.Value.ToString("MMMM", En);
            if ((string)part == "weekday") return n.Value.ToString("dddd", En);
            return Text(DatePart(part, v));
        }

        // CONVERT(varchar(n), value, style) and CAST(value AS varchar(n))
        public static object ToStr(object v, object style, object len)
        {
            if (Null(v)) return DBNull.Value;
            string s;
            long st = Null(style) ? -1 : L(style);
            DateTime d;
            if (st >= 0 && (v is string && SqlDates.TryParse((string)v, out d) || v is DateTime && (d = (DateTime)v) == d))
            {
                switch (st)
                {
                    case 1: s = d.ToString("MM/dd/yy", Inv); break;
                    case 3: s = d.ToString("dd/MM/yy", Inv); break;
                    case 5: s = d.ToString("dd-MM-yy", Inv); break;
                    case 6: s = d.ToString("dd MMM yy", En); break;
                    case 101: s = d.ToString("MM/dd/yyyy", Inv); break;
                    case 103: s = d.ToString("dd/MM/yyyy", Inv); break;
                    case 104: s = d.ToString("dd.MM.yyyy", Inv); break;
                    case 105: s = d.ToString("dd-MM-yyyy", Inv); break;
                    case 106: s = d.ToString("dd MMM yyyy", En); break;
                    case 107: s = d.ToString("MMM dd, yyyy", En); break;
                    case 8: case 108: s = d.ToString("HH:mm:ss", Inv); break;
                    case 110: s = d.ToString("MM-dd-yyyy", Inv); break;
                    case 111: s = d.ToString("yyyy/MM/dd", Inv); break;
                    case 112: s = d.ToString("yyyyMMdd", Inv); break;
                    case 113: s = d.ToString("dd MMM yyyy HH:mm:ss:fff", En); break;
                    case 114: s = d.ToString("HH:mm:ss:fff", Inv); break;
                    case 120: s = d.ToString("yyyy-MM-dd HH:mm:ss", Inv); break;
                    case 121: s = d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv); break;
                    case 126: s = d.ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv); break;
                    default: s = d.ToString("MMM d yyyy h:mmtt", En).Replace(" ", "  ").Replace("  ", " "); break;
                }
            }
            else s = Text(v);
            // With no style, a date value passes through as its stored text, so CAST of a datetime
            // to varchar gives 2024-01-05 10:30:00 here. SQL Server gives its style 0 form, such
            // as Jan  5 2024 10:30AM.
            long n = Null(len) ? -1 : L(len);
            if (n < 0 && st < 0 && !(v is string)) n = 30;
            return n >= 0 && s.Length > n ? s.Substring(0, (int)n) : s;
        }

        public static object ToInt(object v)
        {
            if (Null(v)) return DBNull.Value;
            if (v is long) return v;
            if (v is double) return (long)Math.Truncate((double)v);
            object x = Number(v);
            if (x == null) throw new InvalidCastException("Conversion failed when converting the varchar value '" + Text(v) + "' to data type int.");
            // A decimal string such as '1.5' becomes 1 here, while SQL Server rejects converting
            // that string to int with a conversion error.
            return x is long ? x : (object)(long)Math.Truncate((double)x);
        }

        public static object Bit(object v)
        {
            if (Null(v)) return DBNull.Value;
            string s = Text(v).Trim();
            if (s.Equals("true", StringComparison.OrdinalIgnoreCase)) return 1L;
            if (s.Equals("false", StringComparison.OrdinalIgnoreCase)) return 0L;
            object x = Number(v);
            // Text that is not true, false or a number gives 0 here, whereas SQL Server raises a
            // conversion error when casting such text to bit.
            return x != null && System.Convert.ToDouble(x, Inv) != 0 ? 1L : 0L;
        }

        public static object Date(object v) { var d = SqlDates.From(v); return d == null ? (object)DBNull.Value : SqlDates.Canonical(d.Value.Date); }
        public static object DateTimeOf(object v) { var d = SqlDates.From(v); return d == null ? (object)DBNull.Value : SqlDates.Canonical(d.Value); }
        /// <summary>
        /// The fraction of a second is dropped, while SQL Server's time type keeps fractional
        /// seconds.
        /// </summary>
        public static object Time(object v) { var d = SqlDates.From(v); return d == null ? (object)DBNull.Value : d.Value.ToString("HH:mm:ss", Inv); }
        public static object Part(object v, Func<DateTime, int> f) { var d = SqlDates.From(v); return d == null ? (object)DBNull.Value : (long)f(d.Value); }
        public static object EoMonth(object v) { var d = SqlDates.From(v); return d == null ? (object)DBNull.Value : SqlDates.Canonical(new DateTime(d.Value.Year, d.Value.Month, 1).AddMonths(1).AddDays(-1)); }

        public static object Len(object v) { return Null(v) ? (object)DBNull.Value : (long)Text(v).TrimEnd(' ').Length; }

        public static object CharIndex(object find, object s, object start)
        {
            if (Null(find) || Null(s)) return DBNull.Value;
            int from = Null(start) ? 0 : Math.Max(0, (int)L(start) - 1);
            string t = Text(s);
            if (from > t.Length) return 0L;
            return (long)(t.IndexOf(Text(find), from, StringComparison.OrdinalIgnoreCase) + 1);
        }

        public static object Left(object s, object n)
        {
            if (Null(s) || Null(n)) return DBNull.Value;
            // A negative length gives an empty string here, in LEFT and likewise in RIGHT. SQL
            // Server's LEFT and RIGHT raise an invalid length error instead.
            string t = Text(s); int k = (int)Math.Max(0, L(n));
            return k >= t.Length ? t : t.Substring(0, k);
        }

        public static object Right(object s, object n)
        {
            if (Null(s) || Null(n)) return DBNull.Value;
            string t = Text(s); int k = (int)Math.Max(0, L(n));
            return k >= t.Length ? t : t.Substring(t.Length - k);
        }

        public static object Stuff(object s, object start, object len, object rep)
        {
            if (Null(s) || Null(start) || Null(len)) return DBNull.Value;
            string t = Text(s); int a = (int)L(start), n = (int)L(len);
            if (a < 1 || a > t.Length || n < 0) return DBNull.Value;
            return t.Substring(0, a - 1) + (Null(rep) ? "" : Text(rep)) + t.Substring(Math.Min(t.Length, a - 1 + n));
        }

        public static object Concat(object[] a) { return string.Concat(a.Select(x => Text(x) ?? "")); }

        public static object Format(object v, object fmt, object culture)
        {
            if (Null(v) || Null(fmt)) return DBNull.Value;
            var c = Null(culture) ? En : CultureInfo.GetCultureInfo(Text(culture));
            string f = Text(fmt);
            if (v is long) return ((long)v).ToString(f, c);
            if (v is double) return ((double)v).ToString(f, c);
            DateTime d;
            if (v is string && SqlDates.TryParse((string)v, out d)) return d.ToString(f, c);
            double n;
            if (double.TryParse(Text(v), NumberStyles.Float, Inv, out n)) return n.ToString(f, c);
            return DBNull.Value;
        }

        public static object Round(object v, object n, object f)
        {
            if (Null(v) || Null(n)) return DBNull.Value;
            double x = System.Convert.ToDouble(v, Inv); int k = (int)L(n);
            if (!Null(f) && L(f) != 0) { double m = Math.Pow(10, k); return Math.Truncate(x * m) / m; }
            return Math.Round(x, k, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Only text that parses as a floating-point number counts. Currency text such as '$5',
        /// which SQL Server's ISNUMERIC accepts, gives 0 here.
        /// </summary>
        public static object IsNumeric(object v) { if (Null(v)) return 0L; double d; return double.TryParse(Text(v), NumberStyles.Float, Inv, out d) ? 1L : 0L; }
        public static object Replicate(object s, object n) { return Null(s) || Null(n) ? (object)DBNull.Value : string.Concat(Enumerable.Repeat(Text(s), (int)Math.Max(0, L(n)))); }

        public static object Str(object v, object len, object dec)
        {
            if (Null(v)) return DBNull.Value;
            int l = Null(len) ? 10 : (int)L(len), k = Null(dec) ? 0 : (int)L(dec);
            string s = Math.Round(System.Convert.ToDouble(v, Inv), k, MidpointRounding.AwayFromZero).ToString("F" + k, Inv);
            return s.Length > l ? new string('*', l) : s.PadLeft(l);
        }

        static bool registered;
        public static void Register()
        {
            if (registered) return;
            registered = true;
            foreach (var t in typeof(TSql).Assembly.GetTypes())
                if (t.Namespace == typeof(TSql).Namespace && t.IsSubclassOf(typeof(SqliteFunction)) && t.GetCustomAttributes(typeof(SqliteFunctionAttribute), false).Length > 0)
                    SqliteFunction.RegisterFunction(t);
        }

        internal static object Arg(object[] a, int i) { return i < a.Length ? a[i] : null; }
    }

    [SqliteFunction(Name = "tsql_add", Arguments = 2, FuncType = FunctionType.Scalar)] sealed class FnAdd : SqliteFunction { public override object Invoke(object[] a) { return TSql.Add(a[0], a[1]); } }
    [SqliteFunction(Name = "tsql_datediff", Arguments = 3, FuncType = FunctionType.Scalar)] sealed class FnDateDiff : SqliteFunction { public override object Invoke(object[] a) { return TSql.DateDiff(a[0], a[1], a[2]); } }
    [SqliteFunction(Name = "tsql_dateadd", Arguments = 3, FuncType = FunctionType.Scalar)] sealed class FnDateAdd : SqliteFunction { public override object Invoke(object[] a) { return TSql.DateAdd(a[0], a[1], a[2]); } }
    [SqliteFunction(Name = "tsql_datepart", Arguments = 2, FuncType = FunctionType.Scalar)] sealed class FnDatePart : SqliteFunction { public override object Invoke(object[] a) { return TSql.DatePart(a[0], a[1]); } }
    [SqliteFunction(Name = "tsql_datename", Arguments = 2, FuncType = FunctionType.Scalar)] sealed class FnDateName : SqliteFunction { public override object Invoke(object[] a) { return TSql.DateName(a[0], a[1]); } }
    [SqliteFunction(Name = "tsql_tostr", Arguments = 3, FuncType = FunctionType.Scalar)] sealed class FnToStr : SqliteFunction { public override object Invoke(object[] a) { return TSql.ToStr(a[0], a[1], a[2]); } }
    [SqliteFunction(Name = "tsql_toint", Arguments = 1, FuncType = FunctionType.Scalar)] sealed class FnToInt : SqliteFunction { public override object Invoke(object[] a) { return TSql.ToInt(a[0]); } }
    [SqliteFunction(Name = "tsql_bit", Arguments = 1, FuncType = FunctionType.Scalar)] sealed class FnBit : SqliteFunction { public override object Invoke(object[] a) { return TSql.Bit(a[0]); } }
    [SqliteFunction(Name = "tsql_date", Arguments = 1, FuncType = FunctionType.Scalar)] sealed class FnDate : SqliteFunction { public override object Invoke(object[] a) { return TSql.Date(a[0]); } }
    [SqliteFunction(Name = "tsql_datetime", Arguments = 1, FuncType = FunctionType.Scalar)] sealed class FnDateTime : SqliteFunction { public override object Invoke(object[] a) { return TSql.DateTimeOf(a[0]); } }
    [SqliteFunction(Name = "tsql_time", Arguments = 1, FuncType = FunctionType.Scalar)] sealed class FnTime : SqliteFunction { public override object Invoke(object[] a) { return TSql.Time(a[0]); } }
    [SqliteFunction(Name = "tsql_year", Arguments = 1, FuncType = FunctionType.Scalar)] sealed class FnYear : SqliteFunction { public override object Invoke(object[] a) { return TSql.Part(a[0], d => d.Year); } }
    [SqliteFunction(Name = "tsql_month", Arguments = 1, FuncType = FunctionType.Scalar)] sealed class FnMonth : SqliteFunction { public override object Invoke(object[] a) { return TSql.Part(a[0], d => d.Month); } }
    [SqliteFunction(Name = "tsql_day", Arguments = 1, FuncType = FunctionType.Scalar)] sealed class FnDay : SqliteFunction { public override object Invoke(object[] a) { return TSql.Part(a[0], d => d.Day); } }
    [SqliteFunction(Name = "tsql_eomonth", Arguments = 1, FuncType = FunctionType.Scalar)] sealed class FnEoMonth : SqliteFunction { public override object Invoke(object[] a) { return TSql.EoMonth(a[0]); } }
    [SqliteFunction(Name = "tsql_len", Arguments = 1, FuncType = FunctionType.Scalar)] sealed class FnLen : SqliteFunction { public override object Invoke(object[] a) { return TSql.Len(a[0]); } }
    [SqliteFunction(Name = "tsql_charindex", Arguments = -1, FuncType = FunctionType.Scalar)] sealed class FnCharIndex : SqliteFunction { public override object Invoke(object[] a) { return TSql.CharIndex(a[0], a[1], TSql.Arg(a, 2)); } }
    [SqliteFunction(Name = "tsql_left", Arguments = 2, FuncType = FunctionType.Scalar)] sealed class FnLeft : SqliteFunction { public override object Invoke(object[] a) { return TSql.Left(a[0], a[1]); } }
    [SqliteFunction(Name = "tsql_right", Arguments = 2, FuncType = FunctionType.Scalar)] sealed class FnRight : SqliteFunction { public override object Invoke(object[] a) { return TSql.Right(a[0], a[1]); } }
    [SqliteFunction(Name = "tsql_stuff", Arguments = 4, FuncType = FunctionType.Scalar)] sealed class FnStuff : SqliteFunction { public override object Invoke(object[] a) { return TSql.Stuff(a[0], a[1], a[2], a[3]); } }
    [SqliteFunction(Name = "tsql_concat", Arguments = -1, FuncType = FunctionType.Scalar)] sealed class FnConcat : SqliteFunction { public override object Invoke(object[] a) { return TSql.Concat(a); } }
    [SqliteFunction(Name = "tsql_format", Arguments = -1, FuncType = FunctionType.Scalar)] sealed class FnFormat : SqliteFunction { public override object Invoke(object[] a) { return TSql.Format(a[0], a[1], TSql.Arg(a, 2)); } }
    [SqliteFunction(Name = "tsql_round", Arguments = 3, FuncType = FunctionType.Scalar)] sealed class FnRound : SqliteFunction { public override object Invoke(object[] a) { return TSql.Round(a[0], a[1], a[2]); } }
    [SqliteFunction(Name = "tsql_isnumeric", Arguments = 1, FuncType = FunctionType.Scalar)] sealed class FnIsNumeric : SqliteFunction { public override object Invoke(object[] a) { return TSql.IsNumeric(a[0]); } }
    [SqliteFunction(Name = "tsql_space", Arguments = 1, FuncType = FunctionType.Scalar)] sealed class FnSpace : SqliteFunction { public override object Invoke(object[] a) { return TSql.Replicate(" ", a[0]); } }
    [SqliteFunction(Name = "tsql_replicate", Arguments = 2, FuncType = FunctionType.Scalar)] sealed class FnReplicate : SqliteFunction { public override object Invoke(object[] a) { return TSql.Replicate(a[0], a[1]); } }
    [SqliteFunction(Name = "tsql_str", Arguments = -1, FuncType = FunctionType.Scalar)] sealed class FnStr : SqliteFunction { public override object Invoke(object[] a) { return TSql.Str(a[0], TSql.Arg(a, 1), TSql.Arg(a, 2)); } }
    [SqliteFunction(Name = "tsql_newid", Arguments = 0, FuncType = FunctionType.Scalar)] sealed class FnNewId : SqliteFunction { public override object Invoke(object[] a) { return Guid.NewGuid().ToString().ToUpperInvariant(); } }
}
