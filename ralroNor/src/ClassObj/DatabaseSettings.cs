namespace ralroNor.ClassObj
{
    /// <summary>
    /// The database connection setting the login page shows and saves: the lines of DatabaseSettings.txt
    /// (type, file path, server, database, authentication, user, password, service name, password protection,
    /// MS Access password, use SqlClient). Oracle's server, port, user and password are kept apart from SQL Server's
    /// and written to the same lines when the type is Oracle.
    /// </summary>
    public class DatabaseSettings
    {
        public string DatabaseType { get; set; }
        public string FilePath { get; set; }
        public string DatabaseServer { get; set; }
        public string DatabaseName { get; set; }
        public string AutenticationType { get; set; }
        public string SQLUserName { get; set; }
        public string SQLPassword { get; set; }
        public string OracleDatabaseServer { get; set; }
        public string OraclePortNumber { get; set; }
        public string OracleUserName { get; set; }
        public string OraclePassword { get; set; }
        public string ServiceName { get; set; }
        public string IsPasswordProtected { get; set; }
        public string MsAccessPassword { get; set; }
        public bool IsUseSQLClient { get; set; }
    }
}
