// Stand-in for System.Data.SqlClient (System.Data.dll): SqlConnection and friends run on the SQLite file the
// connection string names (Initial Catalog = database, Data Source = folder; see SqliteEngine.cs), so the
// cloud/web-app paths and SqlBulkCopy work without a SQL Server. Only the members the program calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using SqlServerOnSqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : ConnectionBase
    {
        public SqlConnection() : base("") { }
        public SqlConnection(string connectionString) : base(connectionString) { }
        internal override Exception Wrap(DatabaseError e) { return new SqlException(e.Message, e); }
        public new SqlCommand CreateCommand() { return new SqlCommand("", this); }
        protected override DbCommand CreateDbCommand() { return CreateCommand(); }
    }

    public sealed class SqlCommand : CommandBase
    {
        public SqlCommand() : base("", null) { }
        public SqlCommand(string cmdText) : base(cmdText, null) { }
        public SqlCommand(string cmdText, SqlConnection connection) : base(cmdText, connection) { }

        readonly SqlParameterCollection parameters = new SqlParameterCollection();
        public new SqlParameterCollection Parameters { get { return parameters; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        protected override DbParameter CreateDbParameter() { return new SqlParameter(); }
        public new SqlConnection Connection { get { return (SqlConnection)Conn; } set { Conn = value; } }
    }

    public sealed class SqlParameter : ParameterBase
    {
        public SqlParameter() { }
        public SqlParameter(string parameterName, object value) { ParameterName = parameterName; Value = value; }
    }

    public sealed class SqlParameterCollection : ParameterListBase<SqlParameter>
    {
        public SqlParameter AddWithValue(string parameterName, object value) { return Add(new SqlParameter(parameterName, value)); }
    }

    public sealed class SqlDataAdapter : DbDataAdapter, IDbDataAdapter
    {
        public SqlDataAdapter() { }
        public SqlDataAdapter(SqlCommand selectCommand) { SelectCommand = selectCommand; }
        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection) { SelectCommand = new SqlCommand(selectCommandText, selectConnection); }

        public new SqlCommand SelectCommand { get; set; }
        public new SqlCommand InsertCommand { get; set; }
        public new SqlCommand UpdateCommand { get; set; }
        public new SqlCommand DeleteCommand { get; set; }
        IDbCommand IDbDataAdapter.SelectCommand { get { return SelectCommand; } set { SelectCommand = (SqlCommand)value; } }
        IDbCommand IDbDataAdapter.InsertCommand { get { return InsertCommand; } set { InsertCommand = (SqlCommand)value; } }
        IDbCommand IDbDataAdapter.UpdateCommand { get { return UpdateCommand; } set { UpdateCommand = (SqlCommand)value; } }
        IDbCommand IDbDataAdapter.DeleteCommand { get { return DeleteCommand; } set { DeleteCommand = (SqlCommand)value; } }
    }

    public sealed class SqlBulkCopy : IDisposable
    {
        readonly SqlConnection connection;
        public SqlBulkCopy(SqlConnection connection) { this.connection = connection; ColumnMappings = new SqlBulkCopyColumnMappingCollection(); }
        public string DestinationTableName { get; set; }
        /// <summary>
        /// BulkCopyTimeout is kept but never read here, so the copy has no time limit, unlike
        /// SqlClient, where it aborts the copy once exceeded.
        /// </summary>
        public int BulkCopyTimeout { get; set; }
        public SqlBulkCopyColumnMappingCollection ColumnMappings { get; private set; }

        public void WriteToServer(DataTable table)
        {
            if (connection.State != ConnectionState.Open) throw new InvalidOperationException("WriteToServer requires an open and available Connection.");
            try { connection.Database_.BulkInsert(DestinationTableName, table, ColumnMappings.Pairs); }
            catch (DatabaseError e) { throw connection.Wrap(e); }
        }

        /// <summary>
        /// Close and Dispose do nothing in this stub, unlike SqlClient, which releases the copy's
        /// resources; the connection is left as it was either way.
        /// </summary>
        public void Close() { }
        void IDisposable.Dispose() { }
    }

    public sealed class SqlBulkCopyColumnMappingCollection
    {
        internal readonly List<KeyValuePair<string, string>> Pairs = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Add returns nothing here, unlike SqlClient, which returns the new
        /// SqlBulkCopyColumnMapping.
        /// </summary>
        public void Add(string sourceColumn, string destinationColumn) { Pairs.Add(new KeyValuePair<string, string>(sourceColumn, destinationColumn)); }
        public int Count { get { return Pairs.Count; } }
    }

    public sealed class SqlException : DbException
    {
        internal SqlException(string message, Exception inner) : base(message, inner) { }
    }
}
