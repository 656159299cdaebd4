// Part of the stand-in for SQL Server (System.Data.OleDb with Provider=SQLOLEDB, System.Data.SqlClient): the
// shared engine under both. The connection string names a file: Initial Catalog is the database, Data Source
// the folder that holds <Initial Catalog>.db ("(local)", "." or empty: the program's folder; a relative path
// starts at the program's folder). The Master catalog is the server itself, with no file of its own: its
// sys.databases and sys.master_files name the database files of that folder. Each command's T-SQL is translated
// and run on SQLite through Mono.Data.Sqlite; results come back as DataTables with the column types SQL Server
// would give, and errors with SQL Server's wording where the program looks at it ("Invalid object name 'X'.",
// "Invalid column name 'X'.").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerOnSqlite
{
    internal sealed class SqliteDatabase
    {
        public readonly string Name, DataSource, FilePath, Folder;
        SqliteConnection conn;

        public SqliteDatabase(string connectionString)
        {
            var b = new DbConnectionStringBuilder { ConnectionString = connectionString ?? "" };
            Func<string[], string> get = keys => { foreach (var k in keys) { object v; if (b.TryGetValue(k, out v)) return Convert.ToString(v); } return ""; };
            DataSource = get(new[] { "Data Source", "Server", "Address", "Addr" }).Trim();
            Name = get(new[] { "Initial Catalog", "Database" }).Trim();
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string host = DataSource.Split('\\')[0].Trim();
            bool local = host == "" || host == "." || host.Equals("(local)", StringComparison.OrdinalIgnoreCase) || host.Equals("localhost", StringComparison.OrdinalIgnoreCase) || host.Equals("127.0.0.1");
            Folder = local ? baseDir : Path.GetFullPath(Path.Combine(baseDir, DataSource.Replace('\\', Path.DirectorySeparatorChar)));
            FilePath = Path.Combine(Folder, Name + ".db");
        }

        public bool IsOpen { get { return conn != null; } }

        bool IsServer { get { return Name.Equals("master", StringComparison.OrdinalIgnoreCase); } }

        public void Open()
        {
            if (conn != null) return;
            if (!IsServer && (Name == "" || !File.Exists(FilePath)))
                throw new DatabaseError("Cannot open database \"" + Name + "\" requested by the login. The login failed. (no database file " + FilePath + ")", null);
            TSql.Register();
            conn = IsServer ? Catalog() : Connect(FilePath);
        }

        static SqliteConnection Connect(string file)
        {
            // Journal mode WAL and the 60-second busy timeout let several connections on the same
            // file wait for each other instead of failing at once.
            var c = new SqliteConnection("Data Source=" + file + ";Version=3;Pooling=False;Journal Mode=WAL;Default Timeout=60");
            c.Open();
            using (var cmd = c.CreateCommand()) { cmd.CommandText = "PRAGMA busy_timeout=60000;"; cmd.ExecuteNonQuery(); }
            return c;
        }

        // The server's own connection: sys.databases and sys.master_files (its data and its log) for each database file of the folder.
        SqliteConnection Catalog()
        {
            var c = new SqliteConnection("Data Source=:memory:;Version=3;Pooling=False");
            c.Open();
            using (var cmd = c.CreateCommand())
            {
                // This catalog holds only sys.databases and sys.master_files, in memory; other sys
                // views and INFORMATION_SCHEMA are absent, unlike SQL Server's master.
                cmd.CommandText = "ATTACH ':memory:' AS sys; CREATE TABLE sys.databases (database_id int, name nvarchar(128) COLLATE NOCASE);" +
                    " CREATE TABLE sys.master_files (database_id int, file_id int, name nvarchar(128) COLLATE NOCASE, type_desc nvarchar(60), physical_name nvarchar(260));";
                cmd.ExecuteNonQuery();
                // Each database gets a ROWS row and a LOG row that both name the same .db file,
                // unlike SQL Server, whose log is a separate file.
                cmd.CommandText = "INSERT INTO sys.databases VALUES (@id, @n); INSERT INTO sys.master_files VALUES (@id, 1, @n, 'ROWS', @f), (@id, 2, @n, 'LOG', @f);";
                int id = 0;
                foreach (var f in Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*.db").OrderBy(x => x) : Enumerable.Empty<string>())
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqliteParameter("@id", ++id));
                    cmd.Parameters.Add(new SqliteParameter("@n", Path.GetFileNameWithoutExtension(f)));
                    cmd.Parameters.Add(new SqliteParameter("@f", f));
                    cmd.ExecuteNonQuery();
                }
            }
            return c;
        }

        public void Close()
        {
            lock (this) { if (conn != null) { conn.Close(); conn.Dispose(); conn = null; } }
        }

        // ------------------------------------------------------------------ running T-SQL
        public List<DataTable> Execute(string text, CommandType type, IList<DbParameter> parameters, out int affected)
        {
            affected = -1;
            // A stored procedure is looked up as text in the StoredProcedures table, unlike SQL
            // Server, which keeps procedures as catalog objects.
            if (type == CommandType.StoredProcedure) text = ProcedureBody(text);
            if (type == CommandType.TableDirect) text = "SELECT * FROM " + text;
            var tr = new TSqlTranslator(Name);
            List<SqlStep> steps;
            try { steps = tr.Translate(text); }
            catch (Exception ex) when (!(ex is DatabaseError)) { throw new DatabaseError("Incorrect syntax: " + ex.Message, ex); }
            var results = new List<DataTable>();
            int total = -1;
            lock (this)
            {
                Open();
                Run(steps, tr, parameters, results, ref total);
            }
            affected = total;
            return results;
        }

        // A stored procedure is the T-SQL body that db/create.sh keeps under its name in the table StoredProcedures;
        // it runs with the command's parameters, bound by name.
        string ProcedureBody(string name)
        {
            lock (this)
            {
                Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "SELECT Definition FROM StoredProcedures WHERE Name = @n";
                    cmd.Parameters.Add(new SqliteParameter("@n", name));
                    var body = cmd.ExecuteScalar() as string;
                    if (body == null) throw new DatabaseError("Could not find stored procedure '" + name + "'.", null);
                    return body;
                }
            }
        }

        void Run(List<SqlStep> steps, TSqlTranslator tr, IList<DbParameter> ps, List<DataTable> results, ref int affected)
        {
            foreach (var s in steps)
            {
                if (s.NoOp) continue;
                if (s.Procedure != null) { Run(tr.Translate(ProcedureBody(s.Procedure.Trim('"'))), tr, ps, results, ref affected); continue; }
                if (s.BackupTo != null) { Backup(s.BackupTo); continue; }
                if (s.Shrink != null) { Shrink(s.Shrink); continue; }
                if (s.Then != null)
                {
                    var cond = new List<DataTable>(); int dummy = -1;
                    RunSql(s, tr, ps, cond, ref dummy);
                    bool yes = cond.Count > 0 && cond[0].Rows.Count > 0 && Convert.ToInt64(cond[0].Rows[0][0]) != 0;
                    Run(yes ? s.Then : (s.Else ?? new List<SqlStep>()), tr, ps, results, ref affected);
                    continue;
                }
                RunSql(s, tr, ps, results, ref affected);
            }
        }

        void RunSql(SqlStep s, TSqlTranslator tr, IList<DbParameter> ps, List<DataTable> results, ref int affected)
        {
            string sql = s.Sql;
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        Bind(cmd, s, ps);
                        var known = ExpressionTypes(s.Result);
                        using (var rd = cmd.ExecuteReader())
                        {
                            if (rd.FieldCount > 0) results.Add(ReadTable(rd, s.Result, known));
                            else if (rd.RecordsAffected >= 0) affected = Math.Max(affected, 0) + rd.RecordsAffected;
                        }
                    }
                    return;
                }
                catch (SqliteException ex)
                {
                    string msg = LastLine(ex.Message);
                    var m = Regex.Match(msg, @"UNIQUE constraint failed: (\w+)\.");
                    if (attempt == 0 && m.Success && Regex.IsMatch(sql, @"^\s*INSERT\s", RegexOptions.IgnoreCase) && IgnoresDuplicates(m.Groups[1].Value))
                    {
                        sql = Regex.Replace(sql, @"^\s*INSERT\s", "INSERT OR IGNORE ", RegexOptions.IgnoreCase);
                        continue;
                    }
                    throw new DatabaseError(SqlServerMessage(msg, tr), ex, sql);
                }
            }
        }

        // SQL Server's IGNORE_DUP_KEY = ON: a duplicate row is skipped instead of failing the insert.
        bool IgnoresDuplicates(string table)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "SELECT count(*) FROM sqlite_master WHERE type='index' AND tbl_name=@t COLLATE NOCASE AND sql LIKE '%IGNORE_DUP_KEY%'";
                cmd.Parameters.Add(new SqliteParameter("@t", table));
                return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
            }
        }

        static void Bind(SqliteCommand cmd, SqlStep s, IList<DbParameter> ps)
        {
            if (s.Params == null || s.Params.Count == 0 || ps == null) return;
            int positional = 0;
            var done = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var name in s.Params)
            {
                if (name == "?")
                {
                    if (positional >= ps.Count) throw new DatabaseError("No value given for one or more required parameters.", null);
                    cmd.Parameters.Add(new SqliteParameter { Value = ToSqlite(ps[positional++].Value) });
                    continue;
                }
                if (!done.Add(name)) continue;
                var p = ps.FirstOrDefault(x => string.Equals("@" + (x.ParameterName ?? "").TrimStart('@'), name, StringComparison.OrdinalIgnoreCase));
                if (p == null) throw new DatabaseError("Must declare the scalar variable \"" + name + "\".", null);
                cmd.Parameters.Add(new SqliteParameter(name, ToSqlite(p.Value)));
            }
        }

        internal static object ToSqlite(object v)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            if (v is DateTime) return SqlDates.Canonical((DateTime)v);
            if (v is DateTimeOffset) return SqlDates.Canonical(((DateTimeOffset)v).DateTime);
            if (v is TimeSpan) return ((TimeSpan)v).ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture);
            if (v is bool) return (bool)v ? 1L : 0L;
            // decimal and float values go into SQLite as double, which holds about 15 to 17
            // significant digits, while SQL Server stores decimal exactly.
            if (v is decimal || v is float) return Convert.ToDouble(v, CultureInfo.InvariantCulture);
            if (v is Enum) return Convert.ToInt64(v, CultureInfo.InvariantCulture);
            if (v is Guid) return v.ToString().ToUpperInvariant();
            if (v is char) return v.ToString();
            if (v is string) return SqlDates.NormalizeLiteral((string)v);
            return v;
        }

        static string LastLine(string m)
        {
            var lines = (m ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return lines.Length == 0 ? "" : lines[lines.Length - 1].Trim();
        }

        static string SqlServerMessage(string msg, TSqlTranslator tr)
        {
            Match m;
            Func<string, string> written = n => { string w; return tr.WrittenNames.TryGetValue(n, out w) ? w : n; };
            if ((m = Regex.Match(msg, @"no such table: (?:main\.)?(.+)$")).Success) return "Invalid object name '" + written(m.Groups[1].Value) + "'.";
            if ((m = Regex.Match(msg, @"no such column: (?:.*\.)?(.+)$")).Success) return "Invalid column name '" + m.Groups[1].Value + "'.";
            if ((m = Regex.Match(msg, @"table (\S+) has no column named (.+)$")).Success) return "Invalid column name '" + m.Groups[2].Value + "'.";
            if ((m = Regex.Match(msg, @"duplicate column name: (.+)$")).Success) return "Column names in each table must be unique. Column name '" + m.Groups[1].Value + "' is specified more than once.";
            if ((m = Regex.Match(msg, @"(?:table|index) ""?([^""\s]+)""? already exists")).Success) return "There is already an object named '" + m.Groups[1].Value + "' in the database.";
            if ((m = Regex.Match(msg, @"UNIQUE constraint failed: (\w+)\.")).Success) return "Cannot insert duplicate key row in object 'dbo." + m.Groups[1].Value + "'. (" + msg + ")";
            if ((m = Regex.Match(msg, @"NOT NULL constraint failed: (\w+)\.(\w+)")).Success) return "Cannot insert the value NULL into column '" + m.Groups[2].Value + "', table '" + m.Groups[1].Value + "'; column does not allow nulls. INSERT fails.";
            if ((m = Regex.Match(msg, @"no such function: (.+)$")).Success) return "'" + m.Groups[1].Value + "' is not a recognized built-in function name.";
            return msg;
        }

        void Backup(string target)
        {
            target = target.Replace('\\', Path.DirectorySeparatorChar);   // the program writes Windows paths
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "PRAGMA wal_checkpoint(FULL)"; cmd.ExecuteNonQuery();
                if (File.Exists(target)) File.Delete(target);
                // The backup is a SQLite copy of the database made by VACUUM INTO, not a SQL
                // Server .bak file.
                cmd.CommandText = "VACUUM INTO @f";
                cmd.Parameters.Add(new SqliteParameter("@f", target));
                cmd.ExecuteNonQuery();
            }
        }

        // DBCC SHRINKFILE/SHRINKDATABASE: the database file of that name in the folder compacted.
        void Shrink(string name)
        {
            string file = Path.Combine(Folder, name + ".db");
            if (!File.Exists(file)) throw new DatabaseError("Could not locate file '" + name + "' for database '" + Name + "' in sys.database_files.", null);
            if (file == FilePath) { using (var cmd = conn.CreateCommand()) { cmd.CommandText = "VACUUM"; cmd.ExecuteNonQuery(); } return; }
            using (var c = Connect(file))
            using (var cmd = c.CreateCommand()) { cmd.CommandText = "VACUUM"; cmd.ExecuteNonQuery(); }
        }

        // ------------------------------------------------------------------ results with SQL Server's types
        static Type ClrType(string decl)
        {
            if (string.IsNullOrEmpty(decl)) return null;
            string t = decl.ToLowerInvariant();
            int p = t.IndexOf('('); if (p >= 0) t = t.Substring(0, p);
            t = t.Trim();
            if (t.Contains("char") || t.Contains("text") || t == "xml" || t == "sysname" || t == "uniqueidentifier") return typeof(string);
            switch (t)
            {
                case "bigint": return typeof(long);
                case "int": case "integer": return typeof(int);
                case "smallint": return typeof(short);
                case "tinyint": return typeof(byte);
                case "bit": case "boolean": return typeof(bool);
                case "decimal": case "numeric": case "money": case "smallmoney": return typeof(decimal);
                case "float": case "real": case "double": return typeof(double);
                case "date": case "datetime": case "datetime2": case "smalldatetime": case "datetimeoffset": return typeof(DateTime);
                case "time": return typeof(TimeSpan);
                case "binary": case "varbinary": case "image": case "blob": case "timestamp": case "rowversion": return typeof(byte[]);
            }
            return null;
        }

        // the CLR type of a select-list expression's type (ResultTypes); "=col" is the declared type of a column of the tables read
        Func<string, Type> ExpressionTypes(ResultTypes r)
        {
            var columns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (r != null && r.Types.Concat(r.Tail ?? new List<string>()).Any(t => t != null && t.StartsWith("=")))
                foreach (var table in r.Tables)
                    foreach (DataRow c in Query("PRAGMA table_info(\"" + table.Replace("\"", "\"\"") + "\")").Rows)
                        if (!columns.ContainsKey(c["name"].ToString())) columns[c["name"].ToString()] = c["type"].ToString();
            string d;
            return t => t == null ? null : ClrType(!t.StartsWith("=") ? t : columns.TryGetValue(t.Substring(1), out d) ? d : null);
        }

        static DataTable ReadTable(SqliteDataReader rd, ResultTypes result = null, Func<string, Type> known = null)
        {
            int n = rd.FieldCount;
            var rows = new List<object[]>();
            string[] decl = new string[n];
            for (int i = 0; i < n; i++) { try { decl[i] = rd.GetDataTypeName(i); } catch { decl[i] = null; } }
            while (rd.Read())
            {
                var row = new object[n];
                for (int i = 0; i < n; i++)
                {
                    object v;
                    try { v = rd.GetValue(i); }
                    catch (Exception) { try { v = rd.GetString(i); } catch (Exception) { v = DBNull.Value; } }
                    row[i] = v;
                }
                rows.Add(row);
            }
            var table = new DataTable();
            table.Locale = CultureInfo.InvariantCulture;
            var types = new Type[n];
            int unnamed = 0;
            for (int i = 0; i < n; i++)
            {
                types[i] = ClrType(decl[i]) ?? (result != null ? known(result.At(i, n)) : null) ?? Guess(rows, i);
                // SQLite numbers a repeated column of a parenthesised join "Name:1"; SQL Server gives the column's own name
                string name = Regex.Replace(rd.GetName(i) ?? "", @":\d+$", "");
                // a column without alias has no name in SQL Server; the adapter calls it Column1, Column2, ...
                if (name == "" || string.IsNullOrEmpty(decl[i]) && Regex.IsMatch(name, @"^[\d'.-]|^null$|[()'|+*/=<>]", RegexOptions.IgnoreCase)) name = "Column" + (++unnamed);
                string unique = name; int k = 1;
                while (table.Columns.Contains(unique)) unique = name + (k++);
                table.Columns.Add(unique, types[i]);
            }
            table.BeginLoadData();
            foreach (var r in rows)
            {
                for (int i = 0; i < n; i++) r[i] = Coerce(r[i], types[i]);
                table.Rows.Add(r);
            }
            table.EndLoadData();
            table.AcceptChanges();
            return table;
        }

        // what MAX(LogDate), DATEADD(..), GETDATE() and the like give: SQL Server returns these as datetime
        static readonly Regex CanonicalDate = new Regex(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}(\.\d{1,3})?$");

        static Type Guess(List<object[]> rows, int i)
        {
            bool any = false, allLong = true, num = true, fits = true, dates = true;
            foreach (var r in rows)
            {
                var v = r[i];
                if (v == null || v is DBNull) continue;
                any = true;
                if (v is string || v is DateTime) { num = false; allLong = false; if (!(v is string && CanonicalDate.IsMatch((string)v))) dates = false; continue; }
                dates = false;
                if (v is byte[]) return typeof(byte[]);
                if (v is long || v is int || v is short || v is byte) { long l = Convert.ToInt64(v); if (l < int.MinValue || l > int.MaxValue) fits = false; }
                else allLong = false;
            }
            if (!any) return typeof(string);
            if (!num) return dates ? typeof(DateTime) : typeof(string);
            if (allLong) return fits ? typeof(int) : typeof(long);
            return typeof(double);
        }

        static object Coerce(object v, Type t)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            if (v.GetType() == t) return v;
            var inv = CultureInfo.InvariantCulture;
            try
            {
                string s = v as string;
                if (t == typeof(string)) return TSql.Text(v);
                if (t == typeof(DateTime)) { if (s != null && s.Trim() == "") return new DateTime(1900, 1, 1); return SqlDates.From(v) ?? (object)DBNull.Value; }
                if (t == typeof(bool)) { if (s != null) return Convert.ToInt64(TSql.Bit(s)) != 0; return Convert.ToDouble(v, inv) != 0; }
                if (t == typeof(TimeSpan)) { TimeSpan ts; var d = s != null && TimeSpan.TryParse(s, inv, out ts) ? ts : SqlDates.From(v).Value.TimeOfDay; return d; }
                if (t == typeof(byte[])) return v is string ? System.Text.Encoding.UTF8.GetBytes(s) : v;
                if (s != null)
                {
                    s = s.Trim();
                    if (s == "") return Convert.ChangeType(0, t, inv);
                    if (s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("false", StringComparison.OrdinalIgnoreCase)) return Convert.ChangeType(s.Length == 4 ? 1 : 0, t, inv);
                    double d;
                    if (!double.TryParse(s, NumberStyles.Float, inv, out d)) return DBNull.Value;
                    v = d;
                }
                if (v is bool) v = (bool)v ? 1 : 0;
                if (t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte)) v = Math.Truncate(Convert.ToDouble(v, inv));
                return Convert.ChangeType(v, t, inv);
            }
            catch (Exception) { return DBNull.Value; }
        }

        // ------------------------------------------------------------------ bulk copy and schema
        public void BulkInsert(string table, DataTable source, IList<KeyValuePair<string, string>> map)
        {
            table = Regex.Replace(table.Trim(), @"^(\[?dbo\]?\.)", "", RegexOptions.IgnoreCase).Trim('[', ']');
            lock (this)
            {
                Open();
                var pairs = new List<KeyValuePair<int, string>>();
                if (map.Count > 0)
                    foreach (var m in map) pairs.Add(new KeyValuePair<int, string>(source.Columns.IndexOf(m.Key), m.Value));
                else
                {
                    var dest = Query("PRAGMA table_info(\"" + table + "\")").Rows.Cast<DataRow>().Select(r => r["name"].ToString()).ToList();
                    for (int i = 0; i < source.Columns.Count && i < dest.Count; i++) pairs.Add(new KeyValuePair<int, string>(i, dest[i]));
                }
                if (pairs.Any(p => p.Key < 0)) throw new InvalidOperationException("The given ColumnMapping does not match up with any column in the source or destination.");
                string sql = "INSERT INTO \"" + table + "\" (" + string.Join(",", pairs.Select(p => "\"" + p.Value + "\"")) + ") VALUES (" + string.Join(",", pairs.Select((p, i) => "@p" + i)) + ")";
                using (var tx = conn.BeginTransaction())
                using (var cmd = conn.CreateCommand())
                {
                    cmd.Transaction = tx;
                    cmd.CommandText = sql;
                    try
                    {
                        foreach (DataRow row in source.Rows)
                        {
                            if (row.RowState == DataRowState.Deleted) continue;
                            cmd.Parameters.Clear();
                            for (int i = 0; i < pairs.Count; i++) cmd.Parameters.Add(new SqliteParameter("@p" + i, ToSqlite(row[pairs[i].Key])));
                            cmd.ExecuteNonQuery();
                        }
                        tx.Commit();
                    }
                    catch (SqliteException ex) { tx.Rollback(); throw new DatabaseError(SqlServerMessage(LastLine(ex.Message), new TSqlTranslator(Name)), ex, sql); }
                }
            }
        }

        DataTable Query(string sql)
        {
            using (var cmd = conn.CreateCommand()) { cmd.CommandText = sql; using (var rd = cmd.ExecuteReader()) return ReadTable(rd); }
        }

        public DataTable Tables()
        {
            lock (this)
            {
                Open();
                // TABLE_CATALOG and TABLE_SCHEMA are always null here, while SQL Server's schema
                // views fill in the database name and the owning schema.
                return Query("SELECT NULL AS TABLE_CATALOG, NULL AS TABLE_SCHEMA, name AS TABLE_NAME, CASE type WHEN 'view' THEN 'VIEW' ELSE 'TABLE' END AS TABLE_TYPE FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite%' ORDER BY name");
            }
        }
    }

    /// <summary>An error as SQL Server reports it; the OleDb and SqlClient classes turn it into their exception type.</summary>
    internal sealed class DatabaseError : Exception
    {
        public readonly string Sql;
        public DatabaseError(string message, Exception inner, string sql = null) : base(message, inner) { Sql = sql; }
    }

    // ---------------------------------------------------------------------- shared ADO.NET plumbing
    public abstract class ConnectionBase : DbConnection
    {
        string connectionString = "";
        internal SqliteDatabase Db;
        ConnectionState state = ConnectionState.Closed;

        protected ConnectionBase(string cs) { ConnectionString = cs; }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { if (state != ConnectionState.Closed) throw new InvalidOperationException("The ConnectionString property cannot be changed while the connection is open."); connectionString = value ?? ""; Db = null; }
        }

        internal abstract Exception Wrap(DatabaseError e);
        internal virtual void CheckProvider() { }

        internal SqliteDatabase Database_ { get { return Db ?? (Db = new SqliteDatabase(connectionString)); } }
        public override string Database { get { return Database_.Name; } }
        public override string DataSource { get { return Database_.DataSource; } }
        /// <summary>
        /// The server version is fixed, unlike SqlConnection, which reports the version of the
        /// server it is connected to.
        /// </summary>
        public override string ServerVersion { get { return "11.00.0000"; } }
        public override ConnectionState State { get { return state; } }
        /// <summary>
        /// Switching databases is not supported and always throws, unlike SqlConnection, which
        /// changes the current database of the open connection.
        /// </summary>
        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException("ChangeDatabase"); }

        public override void Open()
        {
            if (state == ConnectionState.Open) throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");
            CheckProvider();
            try { Database_.Open(); }
            catch (DatabaseError e) { throw Wrap(e); }
            state = ConnectionState.Open;
        }

        public override void Close()
        {
            if (Db != null) Db.Close();
            state = ConnectionState.Closed;
        }

        /// <summary>
        /// Transactions cannot be started through the connection, and any BeginTransaction throws;
        /// SqlConnection starts a real transaction.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new NotSupportedException("BeginTransaction"); }
        protected override void Dispose(bool disposing) { if (disposing) Close(); base.Dispose(disposing); }
    }

    public abstract class CommandBase : DbCommand
    {
        internal ConnectionBase Conn;
        string text = "";
        protected CommandBase(string text, ConnectionBase conn) { this.text = text ?? ""; Conn = conn; CommandTimeout = 30; CommandType = CommandType.Text; }

        public override string CommandText { get { return text; } set { text = value ?? ""; } }
        /// <summary>
        /// CommandTimeout is stored but never read, so a command runs until SQLite finishes, unlike
        /// SqlCommand, which gives up after the timeout.
        /// </summary>
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get { return Conn; } set { Conn = (ConnectionBase)value; } }
        protected override DbTransaction DbTransaction { get; set; }
        /// <summary>
        /// Cancel and Prepare do nothing here.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }

        List<DataTable> Run(string what, out int affected)
        {
            if (Conn == null) throw new InvalidOperationException(what + ": Connection property has not been initialized.");
            if (Conn.State != ConnectionState.Open) throw new InvalidOperationException(what + " requires an open and available Connection. The connection's current state is closed.");
            // All result sets are read into DataTables before the reader is handed back, so rows
            // are not streamed.
            try { return Conn.Database_.Execute(text, CommandType, DbParameterCollection.Cast<DbParameter>().ToList(), out affected); }
            catch (DatabaseError e) { throw Conn.Wrap(e); }
        }

        public override int ExecuteNonQuery() { int n; Run("ExecuteNonQuery", out n); return n; }

        public override object ExecuteScalar()
        {
            int n;
            var t = Run("ExecuteScalar", out n).FirstOrDefault();
            return t == null || t.Rows.Count == 0 || t.Columns.Count == 0 ? null : t.Rows[0][0];
        }

        /// <summary>
        /// The behavior argument is ignored, so CommandBehavior.CloseConnection does not close the
        /// connection when the reader is closed, unlike SqlCommand.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            int n;
            var tables = Run("ExecuteReader", out n);
            if (tables.Count == 0) tables.Add(new DataTable());
            return new DataTableReader(tables.ToArray());
        }
    }

    public abstract class ParameterBase : DbParameter
    {
        string name = "";
        /// <summary>
        /// DbType, Size and Direction are kept but Bind reads only Value, so output parameters
        /// never receive a value back, unlike SqlClient and OleDb.
        /// </summary>
        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get { return name; } set { name = value ?? ""; } }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() { DbType = DbType.Object; }
        protected ParameterBase() { Direction = ParameterDirection.Input; SourceVersion = DataRowVersion.Current; }
    }

    public abstract class ParameterListBase<T> : DbParameterCollection where T : DbParameter
    {
        internal readonly List<T> Items = new List<T>();
        public override int Count { get { return Items.Count; } }
        public override object SyncRoot { get { return Items; } }
        public override int Add(object value) { Items.Add((T)value); return Items.Count - 1; }
        public T Add(T value) { Items.Add(value); return value; }
        public override void AddRange(Array values) { foreach (var v in values) Add(v); }
        public override void Clear() { Items.Clear(); }
        public override bool Contains(object value) { return Items.Contains(value as T); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)Items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
        protected override DbParameter GetParameter(int index) { return Items[index]; }
        /// <summary>
        /// A name that is not in the list gives an index of -1, and List throws
        /// ArgumentOutOfRangeException; SqlParameterCollection throws IndexOutOfRangeException
        /// instead.
        /// </summary>
        protected override DbParameter GetParameter(string parameterName) { return Items[IndexOf(parameterName)]; }
        public override int IndexOf(object value) { return Items.IndexOf(value as T); }
        public override int IndexOf(string parameterName) { return Items.FindIndex(p => string.Equals(p.ParameterName.TrimStart('@'), (parameterName ?? "").TrimStart('@'), StringComparison.OrdinalIgnoreCase)); }
        public override void Insert(int index, object value) { Items.Insert(index, (T)value); }
        public override void Remove(object value) { Items.Remove(value as T); }
        public override void RemoveAt(int index) { Items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { Items.RemoveAt(IndexOf(parameterName)); }
        protected override void SetParameter(int index, DbParameter value) { Items[index] = (T)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { Items[IndexOf(parameterName)] = (T)value; }
    }
}
