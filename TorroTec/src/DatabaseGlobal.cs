/*
 * Runs the program's SQL, in one of two modes chosen by the static flags IsCloudApp and
 * IsSQLClientApp. With both off, calls share one static OleDb connection, which ConnctToDB builds
 * from DatabaseSettings.txt and reopens whenever it is null, Closed or Broken. With either flag
 * on, each call opens its own SqlConnection through ConnctToDBSQLClient and closes it when done.
 * Most query methods first pass their text through FilterCommand, which rewrites boolean literals,
 * date delimiters and ISNULL according to the static DatabaseType, and the typed scalar methods
 * turn NULL or no row into a default value. Because generateInsertCommand, generateUpdateCommand
 * and FilterCommand read DatabaseType, a connect should run before commands are built, so that
 * they use the right dialect.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;
using System.Collections;   
using System.IO; 

namespace TorroTec
{
    public abstract partial class DatabaseGlobal
    {
        public const string SQLDataAbseTypecode1 = "158";
        public const string SQLDataAbseTypecode2 = "975";
        public const string MSAccessDataAbseTypecode1 = "269";
        public const string MSAccessDataAbseTypecode2 = "864";
        public const string OracleDataAbseTypecode1 = "178";
        public const string OracleDataAbseTypecode2 = "876";
        public const string SQLDatabaseEndCode = "8405";
        public const string OracleDatabaseEndCode = "6281";
        /// <summary>
        /// Column names that generateInsertCommand and generateUpdateCommand treat as dates.
        /// Array.IndexOf compares them exactly and case-sensitively, which is why both "Shiftdate"
        /// and "ShiftDate" are listed; a date column missing from this list is written as an
        /// ordinary quoted text value.
        /// </summary>
        private string[] strDateTimeFields = { "LogDate", "HolidayDate", "DOJ", "DOR", "DOC", "DOB", "LastModifiedDate", "Shiftdate", "LeaveDate",
                                             "ToDate","SpecialEntryDate", "BeginDay","EndDay","ShiftDate","LastLogDownloadDate","LogDate","DownloadDate",
                                             "UploadedDate"};
        /// <summary>
        /// One connection shared by every instance in the process. It stays open between calls, and
        /// each desktop-mode method rebuilds it through ConnctToDB only when it is null, Closed or
        /// Broken.
        /// </summary>
        public static System.Data.OleDb.OleDbConnection objOleDbConnection;
        /// <summary>
        /// Set from the first line of the settings file by ConnctToDB, or forced to "SQL Server" by
        /// ConnctToDBSQLClient. FilterCommand, EscapeTextValue and both command generators branch
        /// on it. In ConnctToDB, any value other than "MS Access" or "SQL Server" takes the Oracle
        /// branch.
        /// </summary>
        public static string DatabaseType;
        /// <summary>
        /// A template whose placeholders "(local)", "DBName", "SQLUserName" and "SQLPassword"
        /// ConnctToDBSQLClient replaces on each call. The field itself is reassigned only on the
        /// listed machine names; everywhere else it keeps its placeholders.
        /// </summary>
        public static string Cloud_ConnectionString_SQLClient = @"Data Source=(local);Initial Catalog=DBName;User id=SQLUserName;Password=SQLPassword;";
        public static bool IsWebApplication;
        /// <summary>
        /// When true, ConnctToDB and OpenConnection do nothing, and every SmartOfficePayroll_*
        /// method runs on a fresh SqlConnection for the account.
        /// </summary>
        public static bool IsCloudApp = false;
        /// <summary>
        /// Routes calls through SqlClient just as IsCloudApp does, but ConnctToDBSQLClient then
        /// opens WebApp_ConnectionString_SQLClient as it stands and ignores any account name.
        /// </summary>
        public static bool IsSQLClientApp = false;
        public static string RootAllAccountAppFolder = "";
        /// <summary>
        /// Compared against fixed host names in ConnctToDBSQLClient to point the template at a
        /// local SQLEXPRESS instance.
        /// </summary>
        public static string MachineName = "";
        public static string MultiDomainConnectionString = "";

        /// <summary>
        /// Used unchanged, with no placeholder replacement and no pooling suffix. It must hold a
        /// full connection string before the first call in IsSQLClientApp mode, because
        /// SqlConnection cannot open an empty string.
        /// </summary>
        public static string WebApp_ConnectionString_SQLClient = "";

        #region Connect to database
        /// <summary>
        /// Builds an OLE DB connection string from the settings file and opens it into
        /// objOleDbConnection. Any exception inside is caught here, so callers only see a failed
        /// connect when their next command runs on an unopened connection.
        /// </summary>
        public void ConnctToDB()
        {
            // In cloud mode there is no shared connection; every call opens its own through
            // ConnctToDBSQLClient instead.
            if (!IsCloudApp)
            {
                try
                {
                    string ConnctionString = string.Empty;
                   // The file sits in the application's base directory, with one value per line in
                   // a fixed order: 0 type, 1 Access file path, 2 server (host:port for Oracle), 3
                   // database, 4 authentication mode, 5 user, 6 password, 7 Oracle service name,
                   // and optionally 8 protected flag and 9 Access password.
                   string  FilePath = System.AppDomain.CurrentDomain.BaseDirectory + "DatabaseSettings.txt";

                   // The file needs at least eight lines. With fewer, the index read throws, the
                   // outer catch swallows it, and no connection is opened.
                   string[] strConnectionStringArray = System.IO.File.ReadAllLines(FilePath);
                   string IsProtectedDatabase = "false";
                   string DatabasePassword = "";
                    DatabaseType = strConnectionStringArray[0];
                    string MSAccessPath = strConnectionStringArray[1];
                    string SQLServerName = strConnectionStringArray[2];
                    string SQLDatabaseName = strConnectionStringArray[3];
                    string SQLAuthentication = strConnectionStringArray[4];
                    string SQLUserName = strConnectionStringArray[5];
                    string SQLPassword = strConnectionStringArray[6];
                    string OracleDBName = strConnectionStringArray[7];
                    try
                    {
                        IsProtectedDatabase = strConnectionStringArray[8];
                        DatabasePassword = strConnectionStringArray[9];

                    }
                    catch (Exception ex)
                    { }


                    // An empty path line falls back to SmartOffice.mdb in the base directory.
                    if (MSAccessPath == "")
                        MSAccessPath = System.AppDomain.CurrentDomain.BaseDirectory + "SmartOffice.mdb";
                    if (DatabaseType == "MS Access")
                    {
                        // Convert.ToBoolean accepts "True" or "False" in any case. Other text
                        // throws FormatException, which the outer catch swallows, leaving no
                        // connection.
                        if (!Convert.ToBoolean(IsProtectedDatabase))
                            ConnctionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + MSAccessPath;
                        else
                            ConnctionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + MSAccessPath + ";Jet OLEDB:Database Password=" + DatabasePassword;
                    }
                    else if (DatabaseType == "SQL Server")
                    {
                        // Only these two authentication texts build a string. Any other value
                        // leaves ConnctionString empty, so the open below fails and is swallowed.
                        switch (SQLAuthentication)
                        {
                            case "Windows Authentication":
                                ConnctionString = "Provider=SQLOLEDB;Data Source=" + SQLServerName + ";Initial Catalog=" + SQLDatabaseName + ";Integrated Security=SSPI;Connect Timeout=0;";
                                break;
                            case "SQL Server Authentication":
                                ConnctionString = "Provider=SQLOLEDB;Data Source=" + SQLServerName + ";Initial Catalog=" + SQLDatabaseName + ";User ID=" + SQLUserName + ";Password=" + SQLPassword + ";Connect Timeout=0;";
                                break;
                        }
                    }
                    else
                    {
                        // The server line must be host:port. For example, "srv:1521" gives HOST
                        // srv and PORT 1521; a line without a colon makes the [1] index throw, and
                        // the outer catch swallows it.
                        string OracleServerName = SQLServerName.Split(':')[0].ToString();
                        string OracleServerPort = SQLServerName.Split(':')[1].ToString();
                        ConnctionString = "Provider=OraOLEDB.Oracle;Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = " + OracleServerName + ")(PORT = " + OracleServerPort + ")))(CONNECT_DATA = (SERVICE_NAME = " + OracleDBName + "))); User Id =" + SQLUserName + "; Password = " + SQLPassword + ";";
                    }


                    // Replaces the shared static connection, so every later desktop-mode call in
                    // the process uses this one.
                    objOleDbConnection = new System.Data.OleDb.OleDbConnection(ConnctionString);
                    
                    objOleDbConnection.Open();
                }
                catch (Exception ex)
                {
                }
            }
        }

        //SQL Client CONNECT TO WEB APPLICATION DATABASE
        public SqlConnection ConnctToDBSQLClient_WebApplication()
        {
            // Opens a new connection on each call. The caller owns it and has to close it, as the
            // cloud helpers do through CloseSQLClientConnection.
            SqlConnection objSqlConnection = new SqlConnection(WebApp_ConnectionString_SQLClient);
            objSqlConnection.Open();
            return objSqlConnection;//Return the SqlConection
        }

        

        //SQL Client CONNECT TO CLOUD DATABASE
        public SqlConnection ConnctToDBSQLClient( string SqlClientConnectionString = "", string AccountName = "")
        {
            //*************    WEBSITE  ***********************
            if (IsSQLClientApp)
            {
                // In web mode, AccountName and SqlClientConnectionString are both ignored.
                return ConnctToDBSQLClient_WebApplication();
            }

            // Forcing DatabaseType here makes FilterCommand take its SQL Server branch for every
            // command that runs on a SqlClient connection, whatever the settings file said.
            DatabaseType = "SQL Server";
            // A non-blank AccountName wins and is used as given. Otherwise the name comes from the
            // session's "DBName" entry, lower-cased, which needs a live HttpContext with session
            // state; outside a request, HttpContext.Current is null and this throws.
            string DBAccountName = "";
			// Get DBName
            if (!string.IsNullOrWhiteSpace(AccountName))
                DBAccountName = AccountName;
            else
                DBAccountName = System.Web.HttpContext.Current.Session["DBName"].ToString().ToLower();


            string ConnctionString = Cloud_ConnectionString_SQLClient;

            if (MachineName.ToString().ToUpper() == "DEVHOST1.EXAMPLE")
                Cloud_ConnectionString_SQLClient = Cloud_ConnectionString_SQLClient.Replace("(local)","DEVHOST1.EXAMPLE\\SQLEXPRESS").Replace("SQLUserName", "sa").Replace("SQLPassword", "YOUR_SA_PASSWORD");
            else if (MachineName == "DEVHOST2.EXAMPLE")
                Cloud_ConnectionString_SQLClient = Cloud_ConnectionString_SQLClient.Replace("(local)", "DEVHOST2.EXAMPLE\\SQLEXPRESS").Replace("SQLUserName", "sa").Replace("SQLPassword", "YOUR_SA_PASSWORD");
            else if (MachineName.ToString().ToUpper() == "DEVHOST3.EXAMPLE")
                Cloud_ConnectionString_SQLClient = Cloud_ConnectionString_SQLClient.Replace("(local)", "DEVHOST3.EXAMPLE\\SQLEXPRESS").Replace("SQLUserName", "sa").Replace("SQLPassword", "YOUR_SA_PASSWORD");
            else if (MachineName.ToString().ToUpper() == "DEVHOST4.EXAMPLE")
                Cloud_ConnectionString_SQLClient = Cloud_ConnectionString_SQLClient.Replace("(local)", "DEVHOST4.EXAMPLE").Replace("SQLUserName", "sa").Replace("SQLPassword", "YOUR_SA_PASSWORD");


         // Derives the login from the account name. For account "shop", the template becomes
         // Initial Catalog=shop;User id=shop_1;Password=shop;.
         ConnctionString = Cloud_ConnectionString_SQLClient.Replace("SQLUserName", DBAccountName + "_1").Replace("SQLPassword", DBAccountName).Replace("DBName", DBAccountName);

            // A caller-supplied connection string replaces the template but goes through the same
            // placeholder substitution.
            if (!string.IsNullOrWhiteSpace(SqlClientConnectionString))
                ConnctionString = SqlClientConnectionString.Replace("SQLUserName", DBAccountName + "_1").Replace("SQLPassword", DBAccountName).Replace("DBName", DBAccountName);

            // Appends pooling settings directly, so the string must already end with ';', as the
            // template does; a passed SqlClientConnectionString needs the same ending. Identical
            // strings share one pool, so each account gets its own pool.
            ConnctionString = ConnctionString + "Connection Timeout=120;Connection Lifetime=0;Min Pool Size=0;Max Pool Size=30000;Pooling=true;";
            SqlConnection objSqlConnection = new SqlConnection(ConnctionString);
            objSqlConnection.Open();
            // The returned connection is open, and closing it is the caller's job.
            return objSqlConnection;//Return the SqlConection
        }

        //Open cOnnection
        public void OpenConnection()
        {
            // Only desktop mode keeps a long-lived connection. The same null, Broken or Closed
            // test is repeated inline in each desktop-mode query method.
            if (!IsCloudApp)
            {
                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }
            }
        }

        /// <summary>
        /// Has no body, so the shared OleDb connection stays open after this call; only SqlClient
        /// connections are closed, through CloseSQLClientConnection.
        /// </summary>
        public void CloseConnection()
        {

        }

        //Close Connection
        public void CloseSQLClientConnection(SqlConnection objSqlConnection)
        {
              // With Pooling=true in the connection string, Close hands the physical connection
              // back to the pool for the next call with the same string.
              objSqlConnection.Close();
        }
        #endregion Connect to database

        #region SmartOffice or Payroll Methods

        #region SmartOffice or Payroll Methods
        /// <summary>
        /// Runs a statement with no result. AccountName matters only on the SqlClient path, where
        /// it picks the database.
        /// </summary>
        public void SmartOfficePayroll_ExecuteNonQuery(string cmdText, string AccountName = "")
        {
            if (IsCloudApp || IsSQLClientApp)
            {
                SmartOfficePayroll_ExecuteNonQuery_Cloud(cmdText, AccountName);
            }
            else
            {
                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }

                // The rewrite runs before the command is built, so boolean literals and #
                // delimiters reach the database already in the target dialect.
                cmdText = FilterCommand(cmdText);
                System.Data.OleDb.OleDbCommand objADONetCommand = new System.Data.OleDb.OleDbCommand(cmdText, objOleDbConnection);
                // A CommandTimeout of 0 lets the command run with no time limit; every command in
                // this class sets it.
                objADONetCommand.CommandTimeout = 0;
                objADONetCommand.ExecuteNonQuery();
                objADONetCommand.Dispose();
            }
        }

        /// <summary>
        /// Same as SmartOfficePayroll_ExecuteNonQuery, but FilterCommand is skipped on both paths.
        /// Text such as 'True', # or ISNULL reaches the database exactly as written, so use this
        /// when a literal must keep those characters.
        /// </summary>
        public void SmartOfficePayroll_ExecuteNonQueryWithoutFilter(string cmdText, string AccountName = "")
        {
            if (IsCloudApp || IsSQLClientApp)
            {
                SmartOfficePayroll_ExecuteNonQuery_Cloud_WithOutFilter(cmdText, AccountName);
            }
            else
            {
                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }


                System.Data.OleDb.OleDbCommand objADONetCommand = new System.Data.OleDb.OleDbCommand(cmdText, objOleDbConnection);
                objADONetCommand.CommandTimeout = 0;
                objADONetCommand.ExecuteNonQuery();
                objADONetCommand.Dispose();
            }
        }

        public int SmartOfficePayroll_ExecuteNonQueryWithScopeIdentity(string cmdText, string AccountName = "")
        {
            if (IsCloudApp || IsSQLClientApp)
            {
                return SmartOfficePayroll_ExecuteNonQueryWithScopeIdentity_Cloud(cmdText, AccountName);
            }

            else
            {

                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }
                int RecAffected;
                cmdText = FilterCommand(cmdText);
                System.Data.OleDb.OleDbCommand Cmd = new System.Data.OleDb.OleDbCommand(cmdText, objOleDbConnection);
                Cmd.CommandTimeout = 0;
                Cmd.ExecuteNonQuery();
                Cmd.Dispose();
                // @@IDENTITY is kept per connection, so this lookup has to run on the same
                // connection as the insert; the shared static connection meets that here.
                System.Data.OleDb.OleDbCommand CmdGetNext = new System.Data.OleDb.OleDbCommand("SELECT @@IDENTITY", objOleDbConnection);
                CmdGetNext.CommandTimeout = 0;
                RecAffected = Convert.ToInt32(CmdGetNext.ExecuteScalar());
                CmdGetNext.Dispose();

                return RecAffected;
            }
        }

        /// <summary>
        /// Returns the raw first cell: null when there is no row and DBNull.Value when the cell is
        /// NULL. Callers must handle both.
        /// </summary>
        public object SmartOfficePayroll_ExecuteScalar(string cmdText, string AccountName = "")
        {
            if (IsCloudApp || IsSQLClientApp)
            {
                return SmartOfficePayroll_ExecuteScalar_Cloud(cmdText, AccountName);
            }


            else
            {
                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }
                object obj;
                cmdText = FilterCommand(cmdText);
                System.Data.OleDb.OleDbCommand objADONetCommand = new System.Data.OleDb.OleDbCommand(cmdText, objOleDbConnection);
                objADONetCommand.CommandTimeout = 0;
                obj = objADONetCommand.ExecuteScalar();
                objADONetCommand.Dispose();
                return obj;
            }
        }

        /// <summary>
        /// Both null (no row) and DBNull (NULL cell) become 1900-01-01, so callers recognise "no
        /// date" by comparing against that value.
        /// </summary>
        public DateTime SmartOfficePayroll_ExecuteScalarDateTime(string cmdText, string AccountName = "")
        {

            if (IsCloudApp || IsSQLClientApp)
            {
                return SmartOfficePayroll_ExecuteScalarDateTime_Cloud(cmdText, AccountName);
            }

            else
            {
                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }
                object obj;
                cmdText = FilterCommand(cmdText);
                System.Data.OleDb.OleDbCommand objADONetCommand = new System.Data.OleDb.OleDbCommand(cmdText, objOleDbConnection);
                objADONetCommand.CommandTimeout = 0;
                obj = objADONetCommand.ExecuteScalar();
                objADONetCommand.Dispose();
                if (obj == null)
                    return Convert.ToDateTime("1900-01-01");
                else if (obj == DBNull.Value)
                    return Convert.ToDateTime("1900-01-01");
                else
                    return Convert.ToDateTime(obj);
            }
        }

        /// <summary>
        /// DBNull becomes "". A missing row gives null, and Convert.ToString of a null object also
        /// returns an empty string, so both cases give "".
        /// </summary>
        public string SmartOfficePayroll_ExecuteScalarString(string cmdText, string AccountName = "")
        {

            if (IsCloudApp || IsSQLClientApp)
            {
                return SmartOfficePayroll_ExecuteScalarString_Cloud(cmdText, AccountName);
            }

            else
            {
                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }
                object obj;
                cmdText = FilterCommand(cmdText);
                System.Data.OleDb.OleDbCommand objADONetCommand = new System.Data.OleDb.OleDbCommand(cmdText, objOleDbConnection);
                objADONetCommand.CommandTimeout = 0;
                obj = objADONetCommand.ExecuteScalar();
                objADONetCommand.Dispose();
                if (obj == DBNull.Value)
                    return "";
                else
                    return Convert.ToString(obj);
            }
        }

        /// <summary>
        /// DBNull becomes 0. A missing row gives null, which Convert.ToDecimal also turns into 0,
        /// so callers cannot tell either case from a stored zero.
        /// </summary>
        public decimal SmartOfficePayroll_ExecuteScalarDecimal(string cmdText, string AccountName = "")
        {
            if (IsCloudApp || IsSQLClientApp)
            {
                return SmartOfficePayroll_ExecuteScalarDecimal_Cloud(cmdText, AccountName);
            }

            else
            {
                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }
                object obj;
                cmdText = FilterCommand(cmdText);
                System.Data.OleDb.OleDbCommand objADONetCommand = new System.Data.OleDb.OleDbCommand(cmdText, objOleDbConnection);
                objADONetCommand.CommandTimeout = 0;
                obj = objADONetCommand.ExecuteScalar();
                objADONetCommand.Dispose();
                if (obj == DBNull.Value)
                    return 0;
                else
                    return Convert.ToDecimal(obj);
            }
        }

        /// <summary>
        /// NULL and no row both give 0. A value outside the int range makes Convert.ToInt32 throw
        /// OverflowException.
        /// </summary>
        public int SmartOfficePayroll_ExecuteScalarInt(string cmdText, string AccountName = "")
        {
            if (IsCloudApp || IsSQLClientApp)
            {
                return SmartOfficePayroll_ExecuteScalarInt_Cloud(cmdText, AccountName);
            }

            else
            {
                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }
                object obj;
                cmdText = FilterCommand(cmdText);
                System.Data.OleDb.OleDbCommand objADONetCommand = new System.Data.OleDb.OleDbCommand(cmdText, objOleDbConnection);
                objADONetCommand.CommandTimeout = 0;

                obj = objADONetCommand.ExecuteScalar();
                objADONetCommand.Dispose();
                if (obj == DBNull.Value)
                    return 0;
                else
                    return Convert.ToInt32(obj);
            }
        }

        /// <summary>
        /// Same mapping as SmartOfficePayroll_ExecuteScalarInt, widened to long.
        /// </summary>
        public long SmartOfficePayroll_ExecuteScalarLong(string cmdText, string AccountName = "")
        {
            if (IsCloudApp || IsSQLClientApp)
            {
                return SmartOfficePayroll_ExecuteScalarLong_Cloud(cmdText, AccountName);
            }


            else
            {
                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }
                object obj;
                cmdText = FilterCommand(cmdText);
                System.Data.OleDb.OleDbCommand objADONetCommand = new System.Data.OleDb.OleDbCommand(cmdText, objOleDbConnection);
                objADONetCommand.CommandTimeout = 0;

                obj = objADONetCommand.ExecuteScalar();
                objADONetCommand.Dispose();
                if (obj == DBNull.Value)
                    return 0;
                else
                    return Convert.ToInt64(obj);
            }
        }

        /// <summary>
        /// Any exception, whether from connecting, the SQL or the conversion, gives 0, so a
        /// returned 0 may mean failure as well as a real zero or NULL.
        /// </summary>
        public long SmartOfficePayroll_ExecuteScalarWithTryCathLong(string cmdText, string AccountName = "")
        {
            try
            {
                if (IsCloudApp || IsSQLClientApp)
                {
                    return SmartOfficePayroll_ExecuteScalarLongWithTryCath_Cloud(cmdText, AccountName);
                }

                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }
                object obj;
                cmdText = FilterCommand(cmdText);
                System.Data.OleDb.OleDbCommand objADONetCommand = new System.Data.OleDb.OleDbCommand(cmdText, objOleDbConnection);
                objADONetCommand.CommandTimeout = 0;

                obj = objADONetCommand.ExecuteScalar();
                objADONetCommand.Dispose();
                if (obj == DBNull.Value)
                    return 0;
                else
                    return Convert.ToInt64(obj);
            }
            catch (Exception exx)
            {
                return 0;
            }
        }

        /// <summary>
        /// A NULL cell gives 1 instead of 0. A missing row still gives 0, because Convert.ToInt32
        /// turns a null object into 0.
        /// </summary>
        public int SmartOfficePayroll_ExecuteScalarOppositeInt(string cmdText, string AccountName = "")
        {
            if (IsCloudApp || IsSQLClientApp)
            {
                return SmartOfficePayroll_ExecuteScalarOppositeInt_Cloud(cmdText, AccountName);
            }

            else
            {
                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }
                object obj;
                cmdText = FilterCommand(cmdText);
                System.Data.OleDb.OleDbCommand objADONetCommand = new System.Data.OleDb.OleDbCommand(cmdText, objOleDbConnection);
                objADONetCommand.CommandTimeout = 0;

                obj = objADONetCommand.ExecuteScalar();
                objADONetCommand.Dispose();
                if (obj == DBNull.Value)
                    return 1;
                else
                    return Convert.ToInt32(obj);
            }
        }

        /// <summary>
        /// NULL gives false, and a missing row also gives false through Convert.ToBoolean(null).
        /// Numeric cells convert as nonzero equals true.
        /// </summary>
        public bool SmartOfficePayroll_ExecuteScalarBool(string cmdText, string AccountName = "")
        {
            if (IsCloudApp || IsSQLClientApp)
            {
                return SmartOfficePayroll_ExecuteScalarBool_Cloud(cmdText, AccountName);
            }


            else
            {
                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }
                object obj;
                cmdText = FilterCommand(cmdText);
                System.Data.OleDb.OleDbCommand objADONetCommand = new System.Data.OleDb.OleDbCommand(cmdText, objOleDbConnection);
                objADONetCommand.CommandTimeout = 0;

                obj = objADONetCommand.ExecuteScalar();
                objADONetCommand.Dispose();
                if (obj == DBNull.Value)
                    return false;
                else
                    return Convert.ToBoolean(obj);
            }
        }
        /// <summary>
        /// Appends the filter with " where " and never checks for one already there. cmdText must
        /// therefore have no WHERE or ORDER BY clause of its own when a filter is given.
        /// </summary>
        public void SmartOfficePayroll_FillDataset(string cmdText,
                                    string FilterExpression,
                                    DataSet objDataSet, string AccountName = "")
        {
            if (IsCloudApp || IsSQLClientApp)
            {
                SmartOfficePayroll_FillDataset_Cloud(cmdText, FilterExpression, objDataSet, AccountName);
            }


            else
            {
                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }
                // An empty filter leaves the text as it is; a null filter also passes this test
                // and appends " where ".
                if (FilterExpression != "")
                    cmdText = cmdText + " where " + FilterExpression;
                cmdText = FilterCommand(cmdText);
                System.Data.OleDb.OleDbCommand objADONetCommand = new System.Data.OleDb.OleDbCommand(cmdText, objOleDbConnection);
                objADONetCommand.CommandTimeout = 0;
                System.Data.OleDb.OleDbDataAdapter objADONetDataAdapter = new System.Data.OleDb.OleDbDataAdapter(objADONetCommand);
                objADONetDataAdapter.Fill(objDataSet);
                objADONetDataAdapter.Dispose();
                objADONetCommand.Dispose();
            }
        }

        /// <summary>
        /// Merges FilterExpression into cmdText in one of four ways, depending on whether the text
        /// already has "where" and "order by". The checks are plain substring tests on the
        /// lower-cased text, so a "where" inside any identifier or literal counts too.
        /// </summary>
        public void SmartOfficePayroll_FillDataTable(string cmdText,
                                    string FilterExpression,
                                    DataTable objDataTable, string AccountName = "")
        {
            if (IsCloudApp || IsSQLClientApp)
            {
                SmartOfficePayroll_FillDataTable_Cloud(cmdText, FilterExpression, objDataTable, AccountName);
            }


            else
            {
                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }
                // Example: "select * from T where A=1 order by B" with filter "C=2" becomes
                // "select * from T where A=1 and C=2 order by B".
                if (FilterExpression != "" && cmdText.ToLower().Contains("where") && cmdText.ToLower().Contains("order by"))
                {
                    // Takes everything from the first "order by" to the end, so ORDER BY must be
                    // the last clause. Replace then removes every copy of that tail before it is
                    // re-appended after the filter.
                    string strOrderBy = cmdText.Substring(cmdText.ToLower().IndexOf("order by"));
                    cmdText = cmdText.Replace(strOrderBy, "") + " and " + FilterExpression + " " + strOrderBy;
                }
                else if (FilterExpression != "" && !cmdText.ToLower().Contains("where") && cmdText.ToLower().Contains("order by"))
                {
                    string strOrderBy = cmdText.Substring(cmdText.ToLower().IndexOf("order by"));
                    cmdText = cmdText.Replace(strOrderBy, "") + " where " + FilterExpression + " " + strOrderBy;
                }
                else if (FilterExpression != "" && cmdText.ToLower().Contains("where"))
                    cmdText = cmdText + " and " + FilterExpression;
                else if (FilterExpression != "")
                    cmdText = cmdText + " where " + FilterExpression;

                cmdText = FilterCommand(cmdText);
                System.Data.OleDb.OleDbCommand objADONetCommand = new System.Data.OleDb.OleDbCommand(cmdText, objOleDbConnection);
                objADONetCommand.CommandTimeout = 0;
                System.Data.OleDb.OleDbDataAdapter objADONetDataAdapter = new System.Data.OleDb.OleDbDataAdapter(objADONetCommand);
                objADONetDataAdapter.Fill(objDataTable);
                objADONetDataAdapter.Dispose();
                objADONetCommand.Dispose();
            }
        }



        /// <summary>
        /// Overload with no filter, returning a new table that holds the result.
        /// </summary>
        public DataTable SmartOfficePayroll_FillDataTable(string cmdText, string AccountName = "")
        {
            if (IsCloudApp || IsSQLClientApp)
            {
                return SmartOfficePayroll_FillDataTable_Cloud(cmdText, AccountName);
            }


            else
            {
                DataTable objDataTable = new DataTable();
                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }
                cmdText = FilterCommand(cmdText);
                System.Data.OleDb.OleDbCommand objADONetCommand = new System.Data.OleDb.OleDbCommand(cmdText, objOleDbConnection);
                objADONetCommand.CommandTimeout = 0;
                System.Data.OleDb.OleDbDataAdapter objADONetDataAdapter = new System.Data.OleDb.OleDbDataAdapter(objADONetCommand);
                objADONetDataAdapter.Fill(objDataTable);
                objADONetDataAdapter.Dispose();
                objADONetCommand.Dispose();
                return objDataTable;
            }
        }

        /// <summary>
        /// Like SmartOfficePayroll_FillDataTable(string, string), but on the OleDb path it also
        /// removes a dangling connector that callers leave before ORDER BY.
        /// </summary>
        public DataTable SmartOfficePayroll_ReturnDataTable(string cmdText, string AccountName = "")
        {
            if (IsCloudApp || IsSQLClientApp)
            {
                return SmartOfficePayroll_ReturnDataTable_Cloud(cmdText, AccountName);
            }


            else
            {
                DataTable objDataTable = new DataTable();


                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }

                cmdText = FilterCommand(cmdText);
                // "and order by" loses its first three characters. For example, "where A=1 and
                // order by B" becomes "where A=1  order by B". The match is case-sensitive and
                // handles only the first occurrence.
                if (cmdText.Contains("and order by"))
                {
                    cmdText = cmdText.Remove(cmdText.IndexOf("and order by"), 3);
                }
                // "where order by" loses "where", so a WHERE left empty by the caller disappears;
                // "from T where order by B" becomes "from T  order by B".
                if (cmdText.Contains("where order by"))
                {
                    cmdText = cmdText.Remove(cmdText.IndexOf("where order by"), 5);
                }
                System.Data.OleDb.OleDbCommand objADONetCommand = new System.Data.OleDb.OleDbCommand(cmdText, objOleDbConnection);
                objADONetCommand.CommandTimeout = 0;
                System.Data.OleDb.OleDbDataAdapter objADONetDataAdapter = new System.Data.OleDb.OleDbDataAdapter(objADONetCommand);
                objADONetDataAdapter.Fill(objDataTable);
                objADONetCommand.Dispose();
                objADONetDataAdapter.Dispose();
                
                cmdText="";
                return objDataTable;
            }
        }

        #endregion SmartOffice or Payroll Methods


        #region Smart Office

        //CLOUD
        private void SmartOfficePayroll_ExecuteNonQuery_Cloud(string cmdText, string AccountName)
        {
            // Opens a connection for the account, runs the filtered statement, and closes it. No
            // connection is kept between calls.
            SqlConnection objSqlConnection = ConnctToDBSQLClient("", AccountName);
            cmdText = FilterCommand(cmdText);
            SqlCommand objSqlCommand = new SqlCommand(cmdText,objSqlConnection);
            objSqlCommand.CommandTimeout = 0;
            objSqlCommand.ExecuteNonQuery();
            objSqlCommand.Dispose();
            CloseSQLClientConnection(objSqlConnection);
        }

        //CLOUD
        private void SmartOfficePayroll_ExecuteNonQuery_Cloud_WithOutFilter(string cmdText, string AccountName)
        {
            // Cloud counterpart that sends cmdText without FilterCommand.
            SqlConnection objSqlConnection = ConnctToDBSQLClient("", AccountName);
            SqlCommand objSqlCommand = new SqlCommand(cmdText, objSqlConnection);
            objSqlCommand.CommandTimeout = 0;
            objSqlCommand.ExecuteNonQuery();
            objSqlCommand.Dispose();
            CloseSQLClientConnection(objSqlConnection);
        }

        //Cloud
        private int SmartOfficePayroll_ExecuteNonQueryWithScopeIdentity_Cloud(string cmdText, string AccountName)
        {
            // The insert and the @@IDENTITY lookup share this one connection; a second connection
            // would not see the identity value.
            SqlConnection objSqlConnection = ConnctToDBSQLClient("", AccountName);
            int RecAffected;
            cmdText = FilterCommand(cmdText);
            SqlCommand objSqlCommand = new SqlCommand(cmdText, objSqlConnection);
            objSqlCommand.CommandTimeout = 0;
            objSqlCommand.ExecuteNonQuery();
            objSqlCommand.Dispose();
            SqlCommand objOracleCommandGetNext = new SqlCommand("SELECT @@IDENTITY", objSqlConnection);
            objOracleCommandGetNext.CommandTimeout = 0;
            RecAffected = Convert.ToInt32(objOracleCommandGetNext.ExecuteScalar());
            objOracleCommandGetNext.Dispose();
            CloseSQLClientConnection(objSqlConnection);
            return RecAffected;
        }

        //Cloud
        private object SmartOfficePayroll_ExecuteScalar_Cloud(string cmdText, string AccountName)
        {
            // Base for every typed cloud scalar below, which opens and closes a connection for
            // each single value.
            SqlConnection objSqlConnection = ConnctToDBSQLClient("", AccountName);
            object obj;
            cmdText = FilterCommand(cmdText);
            SqlCommand objOracleCommand = new SqlCommand(cmdText, objSqlConnection);
            objOracleCommand.CommandTimeout = 0;
            obj = objOracleCommand.ExecuteScalar();
            objOracleCommand.Dispose();
            CloseSQLClientConnection(objSqlConnection);
            return obj;
        }

        //Cloud
        private string SmartOfficePayroll_ExecuteScalarString_Cloud(string cmdText, string AccountName)
        {
            // Same mapping as the OleDb path: a NULL cell or a missing row both give "".
            object obj = SmartOfficePayroll_ExecuteScalar_Cloud(cmdText, AccountName);
            if (obj == DBNull.Value)
                return "";
            else
                return Convert.ToString(obj);
        }

        //Cloud
        private decimal SmartOfficePayroll_ExecuteScalarDecimal_Cloud(string cmdText, string AccountName)
        {
            // A NULL cell or a missing row gives 0.
            object obj = SmartOfficePayroll_ExecuteScalar_Cloud(cmdText, AccountName);
            if (obj == DBNull.Value)
                return 0;
            else
                return Convert.ToDecimal(obj);
        }

        //Cloud
        private int SmartOfficePayroll_ExecuteScalarInt_Cloud(string cmdText, string AccountName)
        {
            // A NULL cell or a missing row gives 0; an out-of-range value throws.
            object obj = SmartOfficePayroll_ExecuteScalar_Cloud(cmdText, AccountName);
            if (obj == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(obj);
        }

        //Cloud
        private long SmartOfficePayroll_ExecuteScalarLong_Cloud(string cmdText, string AccountName)
        {
            // A NULL cell or a missing row gives 0.
            object obj = SmartOfficePayroll_ExecuteScalar_Cloud(cmdText, AccountName);
            if (obj == DBNull.Value)
                return 0;
            else
                return Convert.ToInt64(obj);
        }

        //Cloud
        private long SmartOfficePayroll_ExecuteScalarLongWithTryCath_Cloud(string cmdText, string AccountName)
        {
            // Any failure from connecting to conversion gives 0, just as on the OleDb path.
            try
            {
                object obj = SmartOfficePayroll_ExecuteScalar_Cloud(cmdText, AccountName);
                if (obj == DBNull.Value)
                    return 0;
                else
                    return Convert.ToInt64(obj);
            }
            catch (Exception exx)
            {
                return 0;
            }
        }

        //Cloud
        private int SmartOfficePayroll_ExecuteScalarOppositeInt_Cloud(string cmdText, string AccountName)
        {
            // A NULL cell gives 1, while a missing row gives 0 through Convert.ToInt32(null).
            object obj = SmartOfficePayroll_ExecuteScalar_Cloud(cmdText, AccountName);
            if (obj == DBNull.Value)
                return 1;
            else
                return Convert.ToInt32(obj);
        }

        //Cloud
        private bool SmartOfficePayroll_ExecuteScalarBool_Cloud(string cmdText, string AccountName)
        {
            // A NULL cell or a missing row gives false.
            object obj = SmartOfficePayroll_ExecuteScalar_Cloud(cmdText, AccountName);
            if (obj == DBNull.Value)
                return false;
            else
                return Convert.ToBoolean(obj);
        }

        //CLoud
        private DateTime SmartOfficePayroll_ExecuteScalarDateTime_Cloud(string cmdText, string AccountName)
        {
            // A missing row and a NULL cell both give 1900-01-01.
            object obj = SmartOfficePayroll_ExecuteScalar_Cloud(cmdText, AccountName);
            if (obj == null)
                return Convert.ToDateTime("1900-01-01");
            else if (obj == DBNull.Value)
                return Convert.ToDateTime("1900-01-01");
            else
                return Convert.ToDateTime(obj);
        }

        //Cloud
        private void SmartOfficePayroll_FillDataset_Cloud(string cmdText,
                                   string FilterExpression,
                                   DataSet objDataSet, string AccountName)
        {

            SqlConnection objSqlConnection = ConnctToDBSQLClient("", AccountName);

            // Same precondition as the OleDb version: the filter is always joined with " where ",
            // so cmdText must not already have one.
            if (FilterExpression != "")
                cmdText = cmdText + " where " + FilterExpression;
            cmdText = FilterCommand(cmdText);
            SqlCommand objOracleCommand = new SqlCommand(cmdText, objSqlConnection);
            objOracleCommand.CommandTimeout = 0;

            SqlDataAdapter objOracleDataAdapter = new SqlDataAdapter(objOracleCommand);
            objOracleDataAdapter.Fill(objDataSet);
            objOracleDataAdapter.Dispose();
            objOracleCommand.Dispose();
            CloseSQLClientConnection(objSqlConnection);
        }



        //Cloud
        private void SmartOfficePayroll_FillDataTable_Cloud(string cmdText,
                                      string FilterExpression,
                                      DataTable objDataTable, string AccountName)
        {
            
                // The filter merging below repeats the OleDb version's four cases line for line,
                // so a change to one should be made in both.
                SqlConnection objSqlConnection = ConnctToDBSQLClient("", AccountName);
            
            if (FilterExpression != "" && cmdText.ToLower().Contains("where") && cmdText.ToLower().Contains("order by"))
            {
                string strOrderBy = cmdText.Substring(cmdText.ToLower().IndexOf("order by"));
                cmdText = cmdText.Replace(strOrderBy, "") + " and " + FilterExpression + " " + strOrderBy;
            }
            else if (FilterExpression != "" && !cmdText.ToLower().Contains("where") && cmdText.ToLower().Contains("order by"))
            {
                string strOrderBy = cmdText.Substring(cmdText.ToLower().IndexOf("order by"));
                cmdText = cmdText.Replace(strOrderBy, "") + " where " + FilterExpression + " " + strOrderBy;
            }
            else if (FilterExpression != "" && cmdText.ToLower().Contains("where"))
                cmdText = cmdText + " and " + FilterExpression;
            else if (FilterExpression != "")
                cmdText = cmdText + " where " + FilterExpression;

            cmdText = FilterCommand(cmdText);
            SqlCommand objOracleCommand = new SqlCommand(cmdText, objSqlConnection);
            objOracleCommand.CommandTimeout = 0;
            SqlDataAdapter objOracleDataAdapter = new SqlDataAdapter(objOracleCommand);
            objOracleDataAdapter.Fill(objDataTable);
            objOracleDataAdapter.Dispose();
            objOracleCommand.Dispose();
            CloseSQLClientConnection(objSqlConnection);              
        }

        //Cloud
        private DataTable SmartOfficePayroll_FillDataTable_Cloud(string cmdText, string AccountName)
        {
            // Returns a new table filled from the account's database.
            DataTable objDataTable = new DataTable();
            SqlConnection objSqlConnection = ConnctToDBSQLClient("", AccountName);
            
            cmdText = FilterCommand(cmdText);
            SqlCommand objSqlCommand = new SqlCommand(cmdText, objSqlConnection);
            objSqlCommand.CommandTimeout = 0;
            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            objSqlDataAdapter.Fill(objDataTable);
            objSqlDataAdapter.Dispose();
            objSqlCommand.Dispose();
            CloseSQLClientConnection(objSqlConnection);
            return objDataTable;
        }

        //Cloud
        private DataTable SmartOfficePayroll_ReturnDataTable_Cloud(string cmdText, string AccountName = "")
        {
           

            DataTable objDataTable = new DataTable();
            SqlConnection objSqlConnection = ConnctToDBSQLClient("",AccountName);
            cmdText = FilterCommand(cmdText);

           // The using blocks dispose the command and adapter even if Fill throws. The connection
           // is closed only after a successful fill.
           using (SqlCommand objSqlCommand = new SqlCommand(cmdText, objSqlConnection))
            {              
                objSqlCommand.CommandTimeout = 0;
                using (SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand))
                {
                    objSqlDataAdapter.Fill(objDataTable);
                }

            }           
            CloseSQLClientConnection(objSqlConnection);
            return objDataTable;
        }

        #endregion Cloud
        #endregion SmartOffice or Payroll Methods

        /// <summary>
        /// Builds a literal INSERT from a Hashtable of column to value, in the Hashtable's
        /// enumeration order, which keeps the column list and value list aligned because both grow
        /// in the same loop. Example: table T with {Code: "E1", Note: "it's"} gives "Insert into
        /// T(Code,Note) Values('E1','it''s')", with the pairs possibly in either order. The
        /// Hashtable needs at least one entry and no null values.
        /// </summary>
        protected string generateInsertCommand(string TableName, Hashtable objHashtable)
        {
            string _strInsCmd = string.Empty;
            string strTemp1 = string.Empty;
            string strTemp2 = string.Empty;
            strTemp1 = "Insert into " + TableName + "(";
            foreach (DictionaryEntry objEntry in objHashtable)
            {
                strTemp1 += objEntry.Key.ToString() + ",";
                bool blnIsDateField = false;
                // Exact, case-sensitive lookup in strDateTimeFields; a key such as "doj" is not
                // treated as a date.
                if (Array.IndexOf(strDateTimeFields, objEntry.Key.ToString()) >= 0)
                {
                    blnIsDateField = true;
                }

                // For "MS Access" and "Oracle", date fields are wrapped in # with any # inside the
                // value stripped. On SQL Server they are quoted, and EscapeTextValue's handling
                // lets FilterCommand's # to ' rewrite coexist with them.
                if ((DatabaseType == "MS Access" || DatabaseType == "Oracle") & blnIsDateField)
                    strTemp2 += "#" + objEntry.Value.ToString().Replace("#", "") + "#" + ",";
                else
                    strTemp2 += "'" + EscapeTextValue(objEntry.Value.ToString()) + "'" + ",";
                
            }

            // Drops the trailing comma left by the loop. With an empty Hashtable there is no
            // comma, LastIndexOf returns -1 and Remove throws.
            strTemp1 = strTemp1.Remove(strTemp1.LastIndexOf(",")) + ") Values(";
            strTemp2 = strTemp2.Remove(strTemp2.LastIndexOf(",")) + ")";
            _strInsCmd = strTemp1 + strTemp2;
            return _strInsCmd;



        }

        /// <summary>Doubles each single quote, so the value stays inside its quoted SQL literal; null gives an empty text.</summary>
        protected static string EscapeSqlValue(object value)
        {
            // For example, a'b becomes a''b.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>The education cess percentage set for the financial year of a salary month; 3 where none is set.</summary>
        protected decimal GetEducationCessPercentage(string SalaryMonthYear)
        {
            // The scalar call turns both a NULL cell and a missing row into 0, and the next line
            // maps that 0 to the default of 3.
            decimal CessPercentage = SmartOfficePayroll_ExecuteScalarDecimal("select EducationCessPercentage from PRoll_TaxRebate where FinancialYear=" + CommonFunction.GetFinancialYearByPayrollMonth(SalaryMonthYear));
            // A stored value of zero or below also becomes 3, so a zero rate cannot be expressed
            // through this table.
            return CessPercentage <= 0 ? 3 : CessPercentage;
        }

        /// <summary>
        /// Escapes a value for a quoted literal. In SqlClient modes and for "SQL Server", each #
        /// becomes '+CHAR(35)+' so FilterCommand's later # to ' rewrite cannot break the literal.
        /// For example, A#1 becomes 'A'+CHAR(35)+'1', which the server concatenates back to A#1.
        /// </summary>
        private string EscapeTextValue(string strValue)
        {
            strValue = EscapeSqlValue(strValue);
            if (IsCloudApp || IsSQLClientApp || DatabaseType == "SQL Server")
                strValue = strValue.Replace("#", "'+CHAR(35)+'");
            return strValue;
        }

        /// <summary>
        /// Rewrites SQL text as plain string replacement. Boolean literals are rewritten for every
        /// DatabaseType, # and ALIKE only for "SQL Server", and ISNULL only for the other types.
        /// The replacements also act inside string literals, so a stored text such as "x, True"
        /// becomes "x, 1".
        /// </summary>
        public string FilterCommand(string strSQL)
        {
            //**************************** Filter SQL Command ************************************
            strSQL = strSQL.Replace("'False',", "0,");
            // The order of these replacements matters. Quoted forms such as ='True' become =1
            // before the later lines that turn them into ='1' can run, so those later lines only
            // catch text the earlier ones left.
            strSQL = strSQL.Replace("'false',", "0,");
            strSQL = strSQL.Replace("'True',", "1,");
            strSQL = strSQL.Replace("'true',", "1,");
            strSQL = strSQL.Replace("= 'False'", "= 0");
            strSQL = strSQL.Replace("= 'false'", "= 0");
            strSQL = strSQL.Replace("='false'", "=0");
            strSQL = strSQL.Replace("='False'", "=0");
            
            strSQL = strSQL.Replace("= 'True'", "= 1");
            strSQL = strSQL.Replace("='True'", "=1");
            strSQL = strSQL.Replace("= 'true'", "= 1");
            strSQL = strSQL.Replace("='true'", "=1");
            // @RoundLength is replaced with 1 here for every DatabaseType, before any
            // type-specific branch runs.
            strSQL = strSQL.Replace("@RoundLength", "1");
            strSQL = strSQL.Replace("= 'True'", "= '1'");
            strSQL = strSQL.Replace("='True'", "='1'");
            strSQL = strSQL.Replace("= 'true'", "= '1'");
            strSQL = strSQL.Replace("='true'", "='1'");

            // Unquoted booleans before a comma, with and without a space after the equals sign.
            // For example, "Active=True," becomes "Active=1,".
            strSQL = strSQL.Replace("=False,", "=0,");
            strSQL = strSQL.Replace("=false,", "=0,");
            strSQL = strSQL.Replace("=True,", "=1,");
            strSQL = strSQL.Replace("=true,", "=1,");

            strSQL = strSQL.Replace("= False,", "= 0,");
            strSQL = strSQL.Replace("= True,", "= 1,");
            strSQL = strSQL.Replace("= true", "= 1");
            strSQL = strSQL.Replace("= False", "= 0");

            // Booleans after a comma and space, as in value lists. Because no closing delimiter is
            // required, any word starting with True or False in that position is cut too; for
            // example, ", Trueness" becomes ", 1ness".
            strSQL = strSQL.Replace(", False", ", 0");
            strSQL = strSQL.Replace(", True", ", 1");
            strSQL = strSQL.Replace(", false", ", 0");
            strSQL = strSQL.Replace(", true", ", 1");

            // Quoted booleans after a comma keep their quotes as '0' or '1', so the target column
            // receives text digits.
            strSQL = strSQL.Replace(", 'False'", ", '0'");
            strSQL = strSQL.Replace(", 'True'", ", '1'");
            strSQL = strSQL.Replace(",'False'", ", '0'");
            strSQL = strSQL.Replace(",'True'", ", '1'");

            strSQL = strSQL.Replace(",False,", ",0,");
            strSQL = strSQL.Replace(",True,", ",1,");
            strSQL = strSQL.Replace(",false,", ",0,");
            strSQL = strSQL.Replace(",true,", ",1,");

            // The last value of a VALUES list, as in "(...,False)", which becomes "(...,0)".
            strSQL = strSQL.Replace(",False)", ",0)");
            strSQL = strSQL.Replace(",false)", ",0)");
            strSQL = strSQL.Replace(",True)", ",1)");
            strSQL = strSQL.Replace(",true)", ",1)");
            

            strSQL = strSQL.Replace(",True,", ",1,");
            strSQL = strSQL.Replace(",True,", ",1,");
            // Catches any "True," still left, including one glued to a preceding identifier
            // character.
            strSQL = strSQL.Replace("True,", "1,");
            

             


            // SQL Server accepts only quoted dates and numeric booleans. # becomes a quote, so an
            // Access-style #...# date turns into '...', and ALIKE becomes LIKE.
            if (DatabaseType == "SQL Server")
            {
                // Every # in the text becomes a quote. This is why EscapeTextValue has already
                // rewritten # inside text values to CHAR(35) before this step.
                strSQL = strSQL.Replace("#", "'");
                strSQL = strSQL.Replace("=true", "=1");
                strSQL = strSQL.Replace("=false", "=0");
                strSQL = strSQL.Replace("in(true,false)", "in(1,0)");
                strSQL = strSQL.Replace("in(true)", "in(1)");
                strSQL = strSQL.Replace("in(false)", "in(0)");
                strSQL = strSQL.Replace("=True", "=1");
                strSQL = strSQL.Replace("=False", "=0");
                strSQL = strSQL.Replace(",True", ",1");
                strSQL = strSQL.Replace(",False", ",0");
                strSQL = strSQL.Replace(" ALIKE ", " LIKE ");
                strSQL = strSQL.Replace("@RoundLength", "0");
                
            }
            else
            {
                // For the other types, ISNULL(x,y) is rewritten into IIF forms. The two branches
                // exclude each other: text with the SUM pattern gets only the SUM rewrite in this
                // call, and text that already contains "IIf(" keeps its plain ISNULL calls.
                if (strSQL.Contains("ISNULL(SUM(ISNULL("))
                {
                    // Normalises the case so that the loop and FilterSumIsNull can search for
                    // "ISNULL(" alone.
                    strSQL = strSQL.Replace("isnull(", "ISNULL(").Replace("IsNull(", "ISNULL(");
                    // The loop ends only if each pass matches one of the three shapes in
                    // FilterSumIsNull and removes a "ISNULL(SUM(ISNULL(" occurrence; input must
                    // use those shapes.
                    while (strSQL.Contains("ISNULL(SUM(ISNULL("))
                    {
                        strSQL = FilterSumIsNull(strSQL);
                    }
                }
                else if ((strSQL.Contains("isnull(") || strSQL.Contains("ISNULL(") || strSQL.Contains("IsNull(")) && !strSQL.Contains("IIf(") )
                {
                    // Normalises the case so that the loop test and FilterIsNull find every call
                    // under one spelling.
                    strSQL = strSQL.Replace("isnull(", "ISNULL(").Replace("IsNull(", "ISNULL(");
                    // The loop ends because FilterIsNull writes its output as "IsNull(", which
                    // this case-sensitive test does not match. Changing that spelling to "ISNULL("
                    // would make it rewrite forever.
                    while (strSQL.Contains("ISNULL("))
                    {
                        strSQL = FilterIsNull(strSQL);
                    }
                }
            }
            return strSQL;

        }

        /// <summary>
        /// Rewrites the first ISNULL(a,b) into IIF(IsNull(a),b,a). For example, "ISNULL(SUM(x),0)"
        /// gives a = "SUM(x)" and b = "0", producing "IIF(IsNull(SUM(x)),0,SUM(x))". Replace also
        /// rewrites every identical copy in the same pass.
        /// </summary>
        private string FilterIsNull(string strSQL)
        {
            // Everything after the first "ISNULL(", so parenthesis depth starts at 0 inside its
            // argument list.
            string strIsNull = strSQL.Substring(strSQL.IndexOf("ISNULL(") + 7);
            // The first ')' at depth 0 is the one closing this ISNULL, so nested calls and quoted
            // brackets inside the arguments stay intact.
            strIsNull = strIsNull.Remove(IndexOfTopLevel(strIsNull, ')'));
            // Splits at the first top-level comma, so commas inside nested calls or quotes stay in
            // their argument. An ISNULL with no top-level comma gives -1, and Substring(0, -1)
            // throws.
            int intComma = IndexOfTopLevel(strIsNull, ',');
            string str1 = strIsNull.Substring(0, intComma);
            string str2 = strIsNull.Substring(intComma + 1);

            string strOldSQL = "ISNULL(" + str1 + "," + str2 + ")";
            string strNewSQL = "IIF(IsNull(" + str1 + ")," + str2 + "," + str1 + ")";
            strSQL = strSQL.Replace(strOldSQL, strNewSQL);
            return strSQL;
        }

        /// <summary>
        /// Returns the index of the first chrFind that is outside quotes and not inside any
        /// parentheses, or -1 if there is none. For example, "f(a,b),c" with ',' skips the comma at
        /// depth 1 and returns 6.
        /// </summary>
        private static int IndexOfTopLevel(string strText, char chrFind)
        {
            int intDepth = 0;
            bool blnInQuote = false;
            for (int i = 0; i < strText.Length; i++)
            {
                char chr = strText[i];
                // Each single quote flips the quoted state; a doubled quote flips twice, so an
                // escaped quote leaves the state as it was.
                if (chr == '\'')
                    blnInQuote = !blnInQuote;
                else if (blnInQuote)
                    continue;
                else if (chr == chrFind && intDepth == 0)
                    return i;
                else if (chr == '(')
                    intDepth++;
                else if (chr == ')')
                    intDepth--;
            }
            return -1;
        }

        /// <summary>
        /// Handles nested ISNULL(SUM(ISNULL(x,d)),d). It cuts at the first ')' rather than the
        /// matching one, so x must contain no parentheses, and it then tries three fixed shapes.
        /// For "ISNULL(SUM(ISNULL(Amt,0)),0)", x is "Amt" and d is "0", and the third shape gives
        /// "SUM(IIf(ISNULL(Amt),0,Amt))".
        /// </summary>
        private string FilterSumIsNull(string strSQL)
        {
            string strIsNull = strSQL.Substring(strSQL.IndexOf("ISNULL(SUM(ISNULL("));
            strIsNull = strIsNull.Remove(strIsNull.IndexOf(")")).Replace("ISNULL(SUM(ISNULL(", "");
            // Splitting on every comma means x and d may hold no commas of their own; the third
            // piece exists only when the cut text contained a second comma.
            string[] strArray = strIsNull.Split(',');
            string str1 = strArray[0];
            string str2 = strArray[1];
            string str3 = strArray.Length > 2 ? strArray[2] : "";
            string strOldSQL = "ISNULL(SUM(ISNULL(" + str1 + "," + str2 + "," + str3 + ")";
            string strNewSQL = "SUM(IIf(ISNULL(" + str1 + "),0)";
            
            strSQL = strSQL.Replace(strOldSQL, strNewSQL);

            strOldSQL = "ISNULL(SUM(ISNULL(" + str1 + "," + str2 + ")," + str2 + ")";
            strSQL = strSQL.Replace(strOldSQL, strNewSQL);
            
            // This shape matches only when the outer default is written exactly like the inner
            // one, since both are built from the same str2.
            strOldSQL = "ISNULL(SUM(ISNULL(" + str1 + "," + str2 + "))," + str2 + ")";
            strNewSQL = "SUM(IIf(ISNULL(" + str1 + "),0," + str1 + "))";
            strSQL = strSQL.Replace(strOldSQL, strNewSQL);
            return strSQL;
        }

        /// <summary>
        /// Builds "Update T Set c1='v1',c2='v2' Where filter" with the same date and escaping rules
        /// as generateInsertCommand. For example, {Note: "it's"} with filter "Id=5" gives "Update T
        /// Set Note='it''s' Where Id=5". The Hashtable needs at least one entry, because with none
        /// there is no comma for the trim to find and Remove(-1) throws.
        /// </summary>
        protected string generateUpdateCommand(string TableName, Hashtable objHashtable, string FilterExpression)
        {
            string _strUpdCmd = string.Empty;
            foreach (DictionaryEntry objEntry in objHashtable)
            {
                bool blnIsDateField = false ;
                if (Array.IndexOf(strDateTimeFields, objEntry.Key.ToString()) >= 0)
                {
                    blnIsDateField = true;
                }

                if ((DatabaseType == "MS Access" || DatabaseType == "Oracle") & blnIsDateField )
                _strUpdCmd += objEntry.Key.ToString() + "=" + "#" + objEntry.Value.ToString().Replace("#", "") + "#" + ",";
                else
                    _strUpdCmd += objEntry.Key.ToString() + "=" + "'" + EscapeTextValue(objEntry.Value.ToString()) + "'" + ",";
            }
            _strUpdCmd = "Update " + TableName + " Set " + _strUpdCmd;
            // Trims the comma that follows the last pair; the last comma in the text is always
            // that separator, because it is appended last.
            _strUpdCmd = _strUpdCmd.Remove(_strUpdCmd.LastIndexOf(","));
            // An empty filter adds no Where clause, so the statement then applies to every row of
            // the table.
            if (FilterExpression != "")
            {
                _strUpdCmd = _strUpdCmd + " Where " + FilterExpression;
            }
            return _strUpdCmd;
        }

        #region SQL Clause
        /// <summary>
        /// Lists active employees (RecordStatus=1) with their payroll identifiers. The left outer
        /// joins keep employees who have no salary structure or bank, and isnull turns the missing
        /// names into ''. On types other than "SQL Server", FilterCommand rewrites these isnull
        /// calls into IIF form before execution.
        /// </summary>
        public const string vw_ExportEmployeePayrollDetails = "SELECT Employees.EmployeeCode, Employees.EmployeeName, Employees.BankAccountNumber, " +
"Employees.ModeOfPayment, Employees.SalaryCalculateFrom, Employees.ESINo, Employees.ESIDispensary, "+
"  Employees.PFNo, Employees.UANNo, Employees.PANNo, isnull(SalaryStructureName,'') as SalaryStructure, isnull(FinancialInstitutionName,'') as BankAccountName " +
"FROM            Employees LEFT OUTER JOIN "+ 
"  PRoll_SalaryStructure ON Employees.SalaryStructureId = PRoll_SalaryStructure.SalaryStructureId LEFT OUTER JOIN " +
" PRoll_FinancialInstitution ON Employees.FinancialInstitutionId = PRoll_FinancialInstitution.FinancialInstitutionId where Employees.RecordStatus=1";


        #endregion SQL Clause
    }
}
