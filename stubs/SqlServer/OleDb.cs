// Stand-in for System.Data.OleDb (System.Data.dll), whose Mono build only throws NotImplementedException.
// Provider=SQLOLEDB connections run on the SQLite file the connection string names (see SqliteEngine.cs);
// other providers (Jet/ACE for Access, Excel and text files) are not installed here and say so on Open, as
// on a machine without them. Only the members the program calls.
using System;
using System.Data;
using System.Data.Common;
using SqlServerOnSqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// The connection, command and parameter types pass their work to ConnectionBase, CommandBase
    /// and ParameterListBase, and Wrap turns a DatabaseError into an OleDbException.
    /// </summary>
    public sealed class OleDbConnection : ConnectionBase
    {
        public OleDbConnection() : base("") { }
        public OleDbConnection(string connectionString) : base(connectionString) { }

        public string Provider
        {
            get { return new OleDbConnectionStringBuilder(ConnectionString).Provider; }
        }

        internal override void CheckProvider()
        {
            string p = Provider;
            if (!p.StartsWith("SQLOLEDB", StringComparison.OrdinalIgnoreCase) && !p.StartsWith("SQLNCLI", StringComparison.OrdinalIgnoreCase) && !p.StartsWith("MSOLEDBSQL", StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException("The '" + p + "' provider is not registered on the local machine.");
        }

        internal override Exception Wrap(DatabaseError e) { return new OleDbException(e.Message, e); }

        public new OleDbCommand CreateCommand() { return new OleDbCommand("", this); }
        protected override DbCommand CreateDbCommand() { return CreateCommand(); }

        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (State != ConnectionState.Open) throw new InvalidOperationException("GetOleDbSchemaTable requires an open and available Connection.");
            // Only the Tables schema is answered here and the restrictions are ignored;
            // System.Data.OleDb accepts the other OleDbSchemaGuid values and filters by the
            // restrictions.
            if (schema != OleDbSchemaGuid.Tables) throw new ArgumentException("Only OleDbSchemaGuid.Tables is available.");
            try { return Database_.Tables(); }
            catch (DatabaseError e) { throw Wrap(e); }
        }
    }

    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public sealed class OleDbConnectionStringBuilder : DbConnectionStringBuilder
    {
        public OleDbConnectionStringBuilder() { }
        public OleDbConnectionStringBuilder(string connectionString) { ConnectionString = connectionString; }
        public string Provider { get { object v; return TryGetValue("Provider", out v) ? (string)v : ""; } set { this["Provider"] = value; } }
        public string DataSource { get { object v; return TryGetValue("Data Source", out v) ? (string)v : ""; } set { this["Data Source"] = value; } }
    }

    public sealed class OleDbCommand : CommandBase
    {
        public OleDbCommand() : base("", null) { }
        public OleDbCommand(string cmdText) : base(cmdText, null) { }
        public OleDbCommand(string cmdText, OleDbConnection connection) : base(cmdText, connection) { }

        readonly OleDbParameterCollection parameters = new OleDbParameterCollection();
        public new OleDbParameterCollection Parameters { get { return parameters; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        protected override DbParameter CreateDbParameter() { return new OleDbParameter(); }
        public new OleDbConnection Connection { get { return (OleDbConnection)Conn; } set { Conn = value; } }
    }

    public sealed class OleDbParameter : ParameterBase
    {
        public OleDbParameter() { }
        public OleDbParameter(string name, object value) { ParameterName = name; Value = value; }
    }

    public sealed class OleDbParameterCollection : ParameterListBase<OleDbParameter>
    {
        public OleDbParameter AddWithValue(string parameterName, object value) { return Add(new OleDbParameter(parameterName, value)); }
    }

    public sealed class OleDbDataAdapter : DbDataAdapter, IDbDataAdapter
    {
        public OleDbDataAdapter() { }
        public OleDbDataAdapter(OleDbCommand selectCommand) { SelectCommand = selectCommand; }
        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection) { SelectCommand = new OleDbCommand(selectCommandText, selectConnection); }

        public new OleDbCommand SelectCommand { get; set; }
        public new OleDbCommand InsertCommand { get; set; }
        public new OleDbCommand UpdateCommand { get; set; }
        public new OleDbCommand DeleteCommand { get; set; }
        IDbCommand IDbDataAdapter.SelectCommand { get { return SelectCommand; } set { SelectCommand = (OleDbCommand)value; } }
        IDbCommand IDbDataAdapter.InsertCommand { get { return InsertCommand; } set { InsertCommand = (OleDbCommand)value; } }
        IDbCommand IDbDataAdapter.UpdateCommand { get { return UpdateCommand; } set { UpdateCommand = (OleDbCommand)value; } }
        IDbCommand IDbDataAdapter.DeleteCommand { get { return DeleteCommand; } set { DeleteCommand = (OleDbCommand)value; } }
    }

    public sealed class OleDbException : DbException
    {
        internal OleDbException(string message, Exception inner) : base(message, inner) { }
    }
}
