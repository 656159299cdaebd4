/*
 * Connects to an MS Access, SQL Server or Oracle database and runs SQL text against it through
 * typed helpers. ConnctToDB reads DatabaseSettings.txt line by line, builds an OLE DB connection
 * string for the configured engine and opens it into one static connection shared by every
 * instance. The OLE DB query helpers reopen that connection whenever it is null, closed or broken.
 * When IsCloudApp or IsSQLClientApp is set, each helper instead forwards to its _Cloud
 * counterpart, which works through a SqlConnection from ConnctToDBSQLClient. The typed scalar
 * helpers turn a NULL or empty result into a fixed default per type, and the fill helpers splice a
 * filter expression into the SQL text before running it.
 */
#region NameSpaces

using System;
using System.Linq;
using System.Web.Security;
using System.Data;
using System.Data.OleDb;
using System.Data.Sql;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using ralroNor.ClassObj;
using System.Web;


#endregion

namespace eTimeMate {

    public abstract partial class DatabaseGlobal {

        /// <summary>
        /// Opens the shared connection when an instance is created and the connection is not
        /// usable; anything ConnctToDB throws is discarded here, so a connection error does not
        /// stop the object from being built.
        /// </summary>
        public DatabaseGlobal() {
            try {
                // Only Closed and Broken count as unusable; a connection that is open, or busy
                // connecting or executing, is left alone. The empty argument makes ConnctToDB read
                // the settings file from the application base directory.
                if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                    ConnctToDB(""); // for Live
                }
            }
            catch (Exception ex) {

            }

        }

        #region SQLCodeClasses
        public const string SQLDataAbseTypecode1 = "158";
        public const string SQLDataAbseTypecode2 = "975";
        public const string MSAccessDataAbseTypecode1 = "269";
        public const string MSAccessDataAbseTypecode2 = "864";
        public const string OracleDataAbseTypecode1 = "178";
        public const string OracleDataAbseTypecode2 = "876";
        public const string SQLDatabaseEndCode = "8405";
        public const string OracleDatabaseEndCode = "6281";
        public const string vw_DeviceDashBoard = "SELECT * from Devices";

        #endregion

        #region LookupSQLEnd
        /// <summary>
        /// The SQL Server form formats the date with CONVERT style 106 and the Oracle form with
        /// 'DD-MON-YYYY'. Both return the same text as Name and Id, so the formatted date itself
        /// serves as the key.
        /// </summary>
        public const string LI_ESS_AvailableCompOffDate = @"select CONVERT(VARCHAR(11),WOP_HPDate,106)  as Name,CONVERT(VARCHAR(11),WOP_HPDate,106) as Id from EmployeeCompOffRequest";
        public const string LI_ESS_AvailableCompOffDateOrc = @"select To_Char(WOP_HPDate,'DD-MON-YYYY')as Name,To_Char(WOP_HPDate,'DD-MON-YYYY') as Id from EmployeeCompOffRequest";
		/// <summary>
		/// The lookup queries alias the key column as Id and the display column as Name, so every
		/// lookup yields the same two-column shape.
		/// </summary>
		public const string LI_DocumentMaster = "SELECT DocumentMasterId as Id , DocumentName as Name FROM DocumentMaster";
 		public const string LI_HRMS_Client = "SELECT ClientId as Id , ClientCode as Name FROM HRMS_Client";
 		public const string LI_HRMS_Project = "SELECT ProjectId as Id , ProjectCode as Name FROM HRMS_Project";
 		public const string LI_DeviceTimeGroups = "SELECT DeviceTimeGroupId as Id , TimeGroupName as Name FROM DeviceTimeGroups";
        #endregion

        #region public variables

        /// <summary>
        /// Static, so every DatabaseGlobal instance in the application domain shares this one
        /// connection. Each ConnctToDB call that gets as far as building a connection string
        /// replaces it.
        /// </summary>
        public static OleDbConnection objOleDbConnection;

        /// <summary>
        /// Set from the first line of the settings file by ConnctToDB and
        /// SQLClient_ConnectionString, and forced to "SQL Server" by ConnctToDBSQLClient;
        /// eTime_BulkInsert reads it to choose between SqlBulkCopy and per-row inserts.
        /// </summary>
        public static string DatabaseType;

        public static bool IsWebApplication = false;

        public static List<DataCollectorService> objListDataCollectorService = null;

        public static MasterDetail objMasterSettingsDetail = null;

        #endregion

        #region private Variables

        string[] strDateTimeFields = new string[] { "LogDate", "HolidayDate", "DOJ", "DOR", "DOC", "DOB", "LastModifiedDate", "Shiftdate", "LeaveDate", "ToDate", "SpecialEntryDate", "BeginDay", "EndDay", "ShiftDate", "LastLogDownloadDate", "LogDate", "DownloadDate", "UploadedDate" };

        #endregion

        #region User Defined Database Functions

        /// <summary>
        /// Does nothing when IsCloudApp or IsSQLClientApp is set. Otherwise the settings file is
        /// read by line position: 0 engine type, 1 Access file path, 2 server, 3 database name, 4
        /// authentication mode, 5 user, 6 password, 7 Oracle service name or SID, and optionally 8
        /// password-protected flag, 9 Access password, 10 SID flag. The outer catch discards every
        /// failure, so a caller can only tell it failed from the state of objOleDbConnection
        /// afterward.
        /// </summary>
        public void ConnctToDB(string FileMainPath = "") {
            string ConnectionStringStr = "";
            if (!IsCloudApp && !IsSQLClientApp) {
                try {
                    string UserName = "";
                    string Password = "";
                    // With no FileMainPath the file is looked up in the base directory. Otherwise
                    // "/DatabaseSettings.txt" is appended to the given folder, for example a
                    // folder "C:\App" gives "C:\App/DatabaseSettings.txt".
                    string FullFilePath = AppDomain.CurrentDomain.BaseDirectory + "DatabaseSettings.txt";
                    if (!string.IsNullOrWhiteSpace(FileMainPath)) {
                        FullFilePath = FileMainPath + @"/DatabaseSettings.txt";
                    }
                    string[] fileContents = File.ReadAllLines(FullFilePath);
                    string IsPasswordProtected = "false";
                    string MsAccessPassword = "";

                    DatabaseType = fileContents[0].ToString();
                    string AccessFilePath = fileContents[1].ToString();
                    string DBServer = fileContents[2].ToString();
                    string DBName = fileContents[3].ToString();
                    string AuthenticationWindowsOrSQL = fileContents[4].ToString();
                    UserName = fileContents[5].ToString();
                    Password = fileContents[6].ToString();

                    string OracleServiceNameOrSID = fileContents[7].ToString();
                    bool IsSIDSepectified = false;
                    //If the Below version is not available in textfile,then it takes the version as an access database version i.e .MDB
                    try {
                        //msaccess
                        IsPasswordProtected = fileContents[8].ToString();
                        MsAccessPassword = fileContents[9].ToString();
                        IsSIDSepectified = Convert.ToBoolean(fileContents[10]);
                    }
                    catch (Exception ex) {

                    }

                    if (AccessFilePath == "") {
                        AccessFilePath = AppDomain.CurrentDomain.BaseDirectory + "SmartOffice.mdb";
                    }

                    if (DatabaseType == "MS Access") {
                        if (!Convert.ToBoolean(IsPasswordProtected) == true) {
                            ConnectionStringStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + AccessFilePath;//Connection string for Access database

                        }
                        else {
                            ConnectionStringStr =
                                "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + AccessFilePath + ";Jet OLEDB:Database Password=" + MsAccessPassword;// Connction string with password.

                        }
                    }
                    else if (DatabaseType == "SQL Server") {
                        // The authentication text must match one of the two cases exactly. Any
                        // other value leaves the connection string empty, so Open below fails and
                        // the shared field holds a new, closed connection.
                        switch (AuthenticationWindowsOrSQL) {
                            case "Windows Authentication":
                                ConnectionStringStr = "Provider=SQLOLEDB;Data Source=" + DBServer + ";Initial Catalog=" + DBName + ";Integrated Security=SSPI;Max Pool Size=5000;Pooling=true;";  ///Connection String for SQL server using NTLM
                                break;
                            case "SQL Server Authentication":
                                ConnectionStringStr = "Provider=SQLOLEDB;Data Source=" + DBServer + ";Initial Catalog=" + DBName + ";User ID=" + UserName + ";Password=" + Password + ";Max Pool Size=5000;Pooling=true;";// Connction String for SQL Authentication using username and password.
                                break;
                        }
                    }
                    else {
                        //for oracle

                        string OracleHost = DBServer.Split(':')[0].ToString();
                        string OraclePort = DBServer.Split(':')[1].ToString();

                        if (!IsSIDSepectified) {
                            ConnectionStringStr = "Provider=OraOLEDB.Oracle;Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = " + OracleHost + ")(PORT = " + OraclePort + ")))(CONNECT_DATA = (SERVICE_NAME = " + OracleServiceNameOrSID + "))); User Id =" + UserName + "; Password = " + Password + ";";
                        }
                        else {
                            ConnectionStringStr = "Provider=OraOLEDB.Oracle;Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = " + OracleHost + ")(PORT = " + OraclePort + ")))(CONNECT_DATA = (SID = " + OracleServiceNameOrSID + "))); User Id =" + UserName + "; Password = " + Password + ";";
                        }

                    }

                    // The new object is stored before Open runs. If Open fails, the field still
                    // holds it in the Closed state, and the next helper call sees Closed and calls
                    // ConnctToDB again.
                    objOleDbConnection = new System.Data.OleDb.OleDbConnection(ConnectionStringStr);

                    // The rethrown exception goes straight to the outer catch, which discards it.
                    try {
                        objOleDbConnection.Open();
                    }
                    catch (Exception Ex) {
                        throw Ex;
                    }
                }
                catch (Exception ex) {

                }
            }
        }

        /// <summary>
        /// Reads the same settings file layout, but builds a SqlClient connection string, with no
        /// Provider part. It is built only for "SQL Server" with one of the two authentication
        /// modes; any other combination returns an empty string. Unlike ConnctToDB it lets file and
        /// index errors reach the caller, and it also overwrites the static DatabaseType.
        /// </summary>
        public string SQLClient_ConnectionString(string FileMainPath) {
            string ConnectionStringStr = string.Empty;
            string FullFilePath = AppDomain.CurrentDomain.BaseDirectory + "DatabaseSettings.txt";
            if (!string.IsNullOrWhiteSpace(FileMainPath)) {
                FullFilePath = FileMainPath + @"/DatabaseSettings.txt";
            }
            string[] fileContents = File.ReadAllLines(FullFilePath);
            string IsPasswordProtected = "false";
            string MsAccessPassword = "";

            DatabaseType = fileContents[0].ToString();
            string AccessFilePath = fileContents[1].ToString();
            string DBServer = fileContents[2].ToString();
            string DBName = fileContents[3].ToString();
            string AuthenticationWindowsOrSQL = fileContents[4].ToString();
            string UserName = fileContents[5].ToString();
            string Password = fileContents[6].ToString();

            string OracleServiceNameOrSID = fileContents[7].ToString();
            //If the Below version is not available in textfile,then it takes the version as an access database version i.e .MDB
            try {
                //msaccess
                IsPasswordProtected = fileContents[8].ToString();
                MsAccessPassword = fileContents[9].ToString();
            }
            catch (Exception ex) {

            }

            // Only replaces the local variable; the value is not used in building the SqlClient
            // string.
            if (AccessFilePath == "") {
                AccessFilePath = AppDomain.CurrentDomain.BaseDirectory + "SmartOffice.mdb";
            }

            // For every other engine type the result stays string.Empty, and ConnctToDBSQLClient
            // then treats that as "no connection string supplied".
            if (DatabaseType == "SQL Server") {
                switch (AuthenticationWindowsOrSQL) {
                    case "Windows Authentication":
                        ConnectionStringStr = "Data Source=" + DBServer + ";Initial Catalog=" + DBName + ";Integrated Security=SSPI;Max Pool Size=5000;";  ///Connection String for SQL server using NTLM
                        break;
                    case "SQL Server Authentication":
                        ConnectionStringStr = "Data Source=" + DBServer + ";Initial Catalog=" + DBName + ";User ID=" + UserName + ";Password=" + Password + ";Max Pool Size=5000;";// Connction String for SQL Authentication using username and password.
                        break;
                }
            }

            return ConnectionStringStr;
        }

        /// <summary>
        /// Returns a newly opened SqlConnection that the caller owns and must close. In a
        /// SQL-client app the web connection string is used as it is. Otherwise the account name
        /// picks the database. With no account name and no supplied string, the name comes from the
        /// session value "DBName", which needs a current HTTP request that has that value set. With
        /// a supplied string and no account name, the name stays empty.
        /// </summary>
        public SqlConnection ConnctToDBSQLClient(string SqlClientConnectionString = "", string AccountName = "") {
            if (IsSQLClientApp) {
                return ConnctToDBSQLClient_WebApplication();
            }
            DatabaseType = "SQL Server";
            string dynamicDBName = "";
            if (!string.IsNullOrWhiteSpace(AccountName)) {
                dynamicDBName = AccountName.ToLower();
            }
            else if (string.IsNullOrWhiteSpace(SqlClientConnectionString)) {
                // Lowercased just like AccountName, so "ACME" in the session and "acme" as an
                // account name lead to the same database and credentials.
                dynamicDBName = System.Web.HttpContext.Current.Session["DBName"].ToString().ToLower();
            }

            // Reads the cloud template before the machine-specific rewrite below; the result is
            // overwritten at the per-account step.
            string ConnectionString_SQLClient = Cloud_ConnectionString_SQLClient;

            // On the listed development machine names, the template's "(local)" server and its
            // user and password placeholders are rewritten in place before the per-account
            // substitution. Because the user and password placeholders are already gone, only
            // "DBName" is still replaced afterward.
            if (MachineName == "devpc1.example") {
                Cloud_ConnectionString_SQLClient = Cloud_ConnectionString_SQLClient.Replace("(local)", "devpc1.example\\SQLEXPRESS").Replace("SQLUserName", "sa").Replace("SQLPassword", "YOUR_SA_PASSWORD");
            }

            else if (MachineName == "devpc2.example") {
                Cloud_ConnectionString_SQLClient = Cloud_ConnectionString_SQLClient.Replace("(local)", "devpc2.example\\SQLEXPRESS").Replace("SQLUserName", "sa").Replace("SQLPassword", "YOUR_SA_PASSWORD");
            }

            else if (MachineName == "devpc3.example") {
                Cloud_ConnectionString_SQLClient = Cloud_ConnectionString_SQLClient.Replace("(local)", "devpc3.example\\SQLEXPRESS").Replace("SQLUserName", "sa").Replace("SQLPassword", "YOUR_SA_PASSWORD");
            }

            else if (MachineName == "devpc4.example") {
                Cloud_ConnectionString_SQLClient = Cloud_ConnectionString_SQLClient.Replace("(local)", "devpc4.example").Replace("SQLUserName", "sa").Replace("SQLPassword", "YOUR_SA_PASSWORD");
            }

            else if (MachineName == "PROGRAMMER") {
                Cloud_ConnectionString_SQLClient = Cloud_ConnectionString_SQLClient.Replace("(local)", "PROGRAMMER\\SQLEXPRESS").Replace("SQLUserName", "sa").Replace("SQLPassword", "YOUR_SA_PASSWORD");
            }

            // Per-account substitution: the user is the name plus "_1", the password is the name
            // and the database is the name. Example: account "Acme" gives dynamicDBName "acme",
            // user "acme_1", password "acme" and database "acme". Replace is case-sensitive, so
            // only placeholders written exactly this way are filled.
            ConnectionString_SQLClient = Cloud_ConnectionString_SQLClient.Replace("SQLUserName", dynamicDBName + "_1").Replace("SQLPassword", dynamicDBName).Replace("DBName", dynamicDBName);

            
            // A supplied connection string wins over the template and gets the same substitution.
            // A string from SQLClient_ConnectionString has no placeholders and passes through
            // unchanged.
            if (!string.IsNullOrWhiteSpace(SqlClientConnectionString)) {
                ConnectionString_SQLClient = SqlClientConnectionString.Replace("SQLUserName", dynamicDBName + "_1").Replace("SQLPassword", dynamicDBName).Replace("DBName", dynamicDBName);
            }

            // Appended with no separator, so whatever string comes before it must already end in
            // ';', as both SQLClient_ConnectionString results do.
            ConnectionString_SQLClient = ConnectionString_SQLClient + "Connection Timeout=120;Connection Lifetime=0;Min Pool Size=0;Max Pool Size=50000;Pooling=true;";

            SqlConnection objSqlConnection = new SqlConnection(ConnectionString_SQLClient);

            // The rethrow passes the open failure to the caller, so no connection is returned
            // unopened.
            try {
                objSqlConnection.Open();
            }
            catch (Exception Ex) {
                throw Ex;
            }

            return objSqlConnection;
        }

        /// <summary>
        /// Uses WebApp_ConnectionString_SQLClient as it is, with no placeholder substitution and no
        /// change to DatabaseType; the caller owns and must close the returned connection.
        /// </summary>
        public SqlConnection ConnctToDBSQLClient_WebApplication() {
            string ConnectionString_SQLClient = WebApp_ConnectionString_SQLClient;

            SqlConnection objSqlConnection = new SqlConnection(ConnectionString_SQLClient);

            try {
                objSqlConnection.Open();
            }
            catch (Exception Ex) {
                throw Ex;
            }

            return objSqlConnection;
        }

        public void CloseSQLClientConnection(SqlConnection objSqlConnection) {
            objSqlConnection.Close();
        }


        /// <summary>
        /// Always reconnects from the base-directory settings file and replaces the shared
        /// connection, even if it is already open.
        /// </summary>
        public void OpenConnection() {
            ConnctToDB(""); //for Live
        }

        /// <summary>
        /// After this, the next OLE DB helper call finds the connection Closed and calls ConnctToDB
        /// again.
        /// </summary>
        public void CloseConnection() {
            objOleDbConnection.Close();
        }

        /// <summary>
        /// In cloud or SQL-client mode this hands off to eTime_ExecuteNonQuery_Cloud. Otherwise it
        /// reconnects if needed, runs the text through FilterCommand, and executes it on the shared
        /// connection. CommandTimeout 0 means the command waits without limit, and execution errors
        /// reach the caller.
        /// </summary>
        public void eTime_ExecuteNonQuery(string cmdText, string AccountName = "") {
            if (IsCloudApp || IsSQLClientApp) {
                eTime_ExecuteNonQuery_Cloud(cmdText, AccountName);
                return;
            }

            if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                ConnctToDB(""); // for Live
            }
            cmdText = FilterCommand(cmdText);
            OleDbCommand selectCmd = new OleDbCommand(cmdText, objOleDbConnection) {
                CommandTimeout = 0
            };
            selectCmd.ExecuteNonQuery();
            selectCmd.Dispose();
        }

        /// <summary>
        /// Same as eTime_ExecuteNonQuery, except the text skips FilterCommand and is sent exactly
        /// as given.
        /// </summary>
        public void eTime_ExecuteNonQueryWithOutFilter(string cmdText, string AccountName = "") {
            if (IsCloudApp || IsSQLClientApp) {
                eTime_ExecuteNonQueryWithOutFilter_Cloud(cmdText, AccountName);
                return;
            }

            if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                ConnctToDB(""); // for Live
            }
            OleDbCommand selectCmd = new OleDbCommand(cmdText, objOleDbConnection) {
                CommandTimeout = 0
            };
            selectCmd.ExecuteNonQuery();
            selectCmd.Dispose();
        }

        public int eTime_ExecuteNonQueryWithScopeIdentity(string cmdText, string AccountName = "") {
            if (IsCloudApp || IsSQLClientApp) {
                return eTime_ExecuteNonQueryWithScopeIdentity_Cloud(cmdText, AccountName); ;
            }

            if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                ConnctToDB(""); // for Live
            }
            cmdText = FilterCommand(cmdText);
            OleDbCommand selectCmd = new OleDbCommand(cmdText, objOleDbConnection) {
                CommandTimeout = 0
            };
            selectCmd.ExecuteNonQuery();

            selectCmd.Dispose();

            OleDbCommand selectCmdIdentity = new OleDbCommand("SELECT @@IDENTITY", objOleDbConnection) {
                CommandTimeout = 0
            };

            int Identity = Convert.ToInt32(selectCmdIdentity.ExecuteScalar());

            selectCmdIdentity.Dispose();

            return Identity;
        }

        /// <summary>
        /// Like eTime_ExecuteNonQuery, but reconnecting, filtering and execution all sit inside the
        /// try, so any failure is discarded and the caller gets no sign of it.
        /// </summary>
        public void eTime_ExecuteNonQueryWithTryCatch(string cmdText, string AccountName = "") {
            if (IsCloudApp || IsSQLClientApp) {
                eTime_ExecuteNonQueryWithTryCatch_Cloud(cmdText, AccountName);
                return;
            }

            try {
                if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                    ConnctToDB(""); // for Live
                }
                cmdText = FilterCommand(cmdText);
                OleDbCommand selectCmd = new OleDbCommand(cmdText, objOleDbConnection) {
                    CommandTimeout = 0
                };
                selectCmd.ExecuteNonQuery();

                selectCmd.Dispose();
            }
            catch (Exception Ex) {

            }
        }

        /// <summary>
        /// Returns the raw scalar: null when the query gives no rows, DBNull.Value when the first
        /// column of the first row is NULL, and the provider's type otherwise.
        /// </summary>
        public object eTime_ExecuteScalar(string cmdText, string AccountName = "") {
            if (IsCloudApp || IsSQLClientApp) {
                return eTime_ExecuteScalar_Cloud(cmdText, AccountName);
            }

            if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                ConnctToDB(""); // for Live
            }
            cmdText = FilterCommand(cmdText);
            OleDbCommand selectCmd = new OleDbCommand(cmdText, objOleDbConnection) {
                CommandTimeout = 0
            };
            object objectValue = selectCmd.ExecuteScalar();
            selectCmd.Dispose();

            return objectValue;
        }
        /// <summary>
        /// Both no-row and NULL results become "", so an empty string cannot be told apart from a
        /// missing value.
        /// </summary>
        public string eTime_ExecuteScalarStr(string cmdText, string AccountName = "") {
            if (IsCloudApp || IsSQLClientApp) {
                return eTime_ExecuteScalarStr_Cloud(cmdText, AccountName);
            }

            if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                ConnctToDB(""); // for Live
            }
            cmdText = FilterCommand(cmdText);
            OleDbCommand selectCmd = new OleDbCommand(cmdText, objOleDbConnection) {
                CommandTimeout = 0
            };
            object objectValue = selectCmd.ExecuteScalar();
            selectCmd.Dispose();

            if (objectValue == DBNull.Value) {
                return "";
            }

            if (objectValue == null) {
                return "";
            }

            return objectValue.ToString();
        }

        /// <summary>
        /// Any exception, from the cloud path as well, also comes back as "", the same value as a
        /// NULL result.
        /// </summary>
        public string eTime_ExecuteScalarStrWithTryCatch(string cmdText, string AccountName = "") {
            try {
                return eTime_ExecuteScalarStr(cmdText, AccountName);
            }
            catch (Exception Ex) {
                return "";

            }
        }

        /// <summary>
        /// A NULL or no-row result becomes 1900-01-01 00:00:00, which callers can test for as "no
        /// date". A value that is not a date makes Convert.ToDateTime throw.
        /// </summary>
        public System.DateTime eTime_ExecuteScalarDateTime(string cmdText, string AccountName = "") {

            if (IsCloudApp || IsSQLClientApp) {
                return eTime_ExecuteScalarDateTime_Cloud(cmdText, AccountName);
            }

            if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                ConnctToDB(""); // for Live
            }
            cmdText = FilterCommand(cmdText);
            OleDbCommand selectCmd = new OleDbCommand(cmdText, objOleDbConnection) {
                CommandTimeout = 0
            };
            object objectValue = selectCmd.ExecuteScalar();
            selectCmd.Dispose();

            if (objectValue == DBNull.Value) {
                return Convert.ToDateTime("1900-01-01 00:00:00");
            }

            if (objectValue == null) {
                return Convert.ToDateTime("1900-01-01 00:00:00");
            }

            return Convert.ToDateTime(objectValue);
        }

        /// <summary>
        /// Duplicates eTime_ExecuteScalarDateTime inside a try. Any failure, including one on the
        /// cloud path, returns the same 1900-01-01 value as a NULL result.
        /// </summary>
        public System.DateTime eTime_ExecuteScalarDateTimeWithTryCatch(string cmdText, string AccountName = "") {
            try {
                if (IsCloudApp || IsSQLClientApp) {
                    return eTime_ExecuteScalarDateTime_Cloud(cmdText, AccountName);
                }

                if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                    ConnctToDB(""); // for Live
                }
                cmdText = FilterCommand(cmdText);
                OleDbCommand selectCmd = new OleDbCommand(cmdText, objOleDbConnection) {
                    CommandTimeout = 0
                };
                object objectValue = selectCmd.ExecuteScalar();
                selectCmd.Dispose();

                if (objectValue == DBNull.Value) {
                    return Convert.ToDateTime("1900-01-01 00:00:00");
                }

                if (objectValue == null) {
                    return Convert.ToDateTime("1900-01-01 00:00:00");
                }

                return Convert.ToDateTime(objectValue);
            }
            catch (Exception Ex) {

            }

            return Convert.ToDateTime("1900-01-01 00:00:00");
        }

        /// <summary>
        /// NULL or no rows give 0. Convert.ToInt32 rounds a fractional value half to even, so 2.5
        /// gives 2 and 3.5 gives 4, and it throws OverflowException outside the int range.
        /// </summary>
        public int eTime_ExecuteScalarInt(string cmdText, string AccountName = "") {
            if (IsCloudApp || IsSQLClientApp) {
                return eTime_ExecuteScalarInt_Cloud(cmdText, AccountName);
            }

            if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                ConnctToDB(""); // for Live
            }
            cmdText = FilterCommand(cmdText);
            OleDbCommand selectCmd = new OleDbCommand(cmdText, objOleDbConnection) {
                CommandTimeout = 0
            };
            object objectValue = selectCmd.ExecuteScalar();
            selectCmd.Dispose();

            if (objectValue == DBNull.Value) {
                return 0;
            }

            if (objectValue == null) {
                return 0;
            }

            return Convert.ToInt32(objectValue);
        }

        /// <summary>
        /// Same steps as eTime_ExecuteScalarInt inside a try; errors, NULL and a real 0 all return
        /// 0.
        /// </summary>
        public int eTime_ExecuteScalarIntWithTryCatch(string cmdText, string AccountName = "") {
            try {
                if (IsCloudApp || IsSQLClientApp) {
                    return eTime_ExecuteScalarInt_Cloud(cmdText, AccountName);
                }

                if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                    ConnctToDB(""); // for Live
                }
                cmdText = FilterCommand(cmdText);
                OleDbCommand selectCmd = new OleDbCommand(cmdText, objOleDbConnection) {
                    CommandTimeout = 0
                };
                object objectValue = selectCmd.ExecuteScalar();
                selectCmd.Dispose();

                if (objectValue == DBNull.Value) {
                    return 0;
                }

                if (objectValue == null) {
                    return 0;
                }

                return Convert.ToInt32(objectValue);
            }
            catch (Exception Ex) {

            }
            return 0;
        }

        /// <summary>
        /// NULL or no rows give 0; Convert.ToInt64 lets counts or sums above the int range through
        /// without overflow.
        /// </summary>
        public long eTime_ExecuteScalarLong(string cmdText, string AccountName = "") {
            if (IsCloudApp || IsSQLClientApp) {
                return eTime_ExecuteScalarLong_Cloud(cmdText, AccountName);
            }

            if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                ConnctToDB(""); // for Live
            }
            cmdText = FilterCommand(cmdText);
            OleDbCommand selectCmd = new OleDbCommand(cmdText, objOleDbConnection) {
                CommandTimeout = 0
            };
            object objectValue = selectCmd.ExecuteScalar();
            selectCmd.Dispose();

            if (objectValue == DBNull.Value) {
                return 0;
            }

            if (objectValue == null) {
                return 0;
            }

            return Convert.ToInt64(objectValue);
        }

        /// <summary>
        /// NULL or no rows give 0m; otherwise the value is converted with Convert.ToDecimal,
        /// without rounding.
        /// </summary>
        public decimal eTime_ExecuteScalarDecimal(string cmdText, string AccountName = "") {
            if (IsCloudApp || IsSQLClientApp) {
                return eTime_ExecuteScalarDecimal_Cloud(cmdText, AccountName);
            }

            if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                ConnctToDB(""); // for Live
            }
            cmdText = FilterCommand(cmdText);
            OleDbCommand selectCmd = new OleDbCommand(cmdText, objOleDbConnection) {
                CommandTimeout = 0
            };
            object objectValue = selectCmd.ExecuteScalar();
            selectCmd.Dispose();

            if (objectValue == DBNull.Value) {
                return 0;
            }

            if (objectValue == null) {
                return 0;
            }

            return Convert.ToDecimal(objectValue);
        }

        /// <summary>
        /// NULL or no rows give false. For a numeric result Convert.ToBoolean gives true for any
        /// non-zero value; a string result must be "True" or "False".
        /// </summary>
        public bool eTime_ExecuteScalarbool(string cmdText, string AccountName = "") {
            if (IsCloudApp || IsSQLClientApp) {
                return eTime_ExecuteScalarbool_Cloud(cmdText, AccountName);
            }

            if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                ConnctToDB(""); // for Live
            }
            cmdText = FilterCommand(cmdText);
            OleDbCommand selectCmd = new OleDbCommand(cmdText, objOleDbConnection) {
                CommandTimeout = 0
            };
            object objectValue = selectCmd.ExecuteScalar();
            selectCmd.Dispose();

            if (objectValue == DBNull.Value) {
                return false;
            }

            if (objectValue == null) {
                return false;
            }

            return Convert.ToBoolean(objectValue);
        }

        /// <summary>
        /// NULL or no rows give 0.00. Other values are rounded to two decimals with Math.Round's
        /// default half-to-even rule, so 3.14159 gives 3.14.
        /// </summary>
        public double eTime_ExecuteScalarDouble(string cmdText, string AccountName = "") {
            if (IsCloudApp || IsSQLClientApp) {
                return eTime_ExecuteScalarDouble_Cloud(cmdText, AccountName);
            }

            if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                ConnctToDB(""); // for Live
            }
            cmdText = FilterCommand(cmdText);
            OleDbCommand selectCmd = new OleDbCommand(cmdText, objOleDbConnection) {
                CommandTimeout = 0
            };
            object objectValue = selectCmd.ExecuteScalar();
            selectCmd.Dispose();

            if (objectValue == DBNull.Value) {
                return 0.00;
            }

            if (objectValue == null) {
                return 0.00;
            }

            return Math.Round(Convert.ToDouble(objectValue), 2);
        }


        /// <summary>
        /// The filter is spliced into the query text. With a lowercase "where" already present, a
        /// condition is joined with " and ", and an "order by" is appended as it is; without one, "
        /// where " is put before the filter. Only the lowercase word "where" is detected. Example:
        /// "select * from A" with "order by Name" becomes "select * from A where order by Name",
        /// and the cleanup below turns it into "select * from A  order by Name".
        /// </summary>
        public void eTime_FillDataTable(string cmdText, string FilterExpression, DataTable objDataTable, string AccountName = "") {
            if (IsCloudApp || IsSQLClientApp) {
                eTime_FillDataTable_Cloud(cmdText, FilterExpression, objDataTable, AccountName);
                return;
            }

            if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                ConnctToDB(""); // for Live
            }

            if ((FilterExpression != "") && (cmdText.Contains("where")) && (!FilterExpression.ToLower().Trim().StartsWith("order by "))) {
                cmdText = cmdText + " and " + FilterExpression;
            }
            else if ((FilterExpression != "") && (cmdText.Contains("where")) && (FilterExpression.ToLower().Trim().StartsWith("order by "))) {
                //Expressions starting with order by cannot be used with where
                cmdText = cmdText + FilterExpression;
            }
            else if ((FilterExpression != "") && (!cmdText.Contains("where"))) {
                cmdText = cmdText + " where " + FilterExpression;
            }

            cmdText = FilterCommand(cmdText);

            // Removing three characters at the match deletes just "and", so "x=1 and order by
            // Name" becomes "x=1  order by Name"; only the first occurrence is handled.
            if (cmdText.Contains("and order by")) {
                cmdText = cmdText.Remove(cmdText.IndexOf("and order by"), 3);
            }

            // Removing five characters deletes just "where", leaving the order by clause; this
            // runs after FilterCommand, so it sees the filtered text.
            if (cmdText.Contains("where order by")) {
                cmdText = cmdText.Remove(cmdText.IndexOf("where order by"), 5);
            }


            // Fill adds the result rows to the caller's table; rows already in it are not cleared
            // first.
            OleDbCommand oleCommand = new OleDbCommand(cmdText, objOleDbConnection);
            oleCommand.CommandTimeout = 0;
            OleDbDataAdapter objAdapter = new OleDbDataAdapter(oleCommand);
            objAdapter.Fill(objDataTable);
            oleCommand.Dispose();
            objAdapter.Dispose();
            cmdText = "";
        }

        /// <summary>
        /// Builds a new table on each call and applies no filter expression, but uses the same
        /// FilterCommand and order-by cleanup as eTime_FillDataTable.
        /// </summary>
        public DataTable eTime_ReturnDataTable(string cmdText, string AccountName = "") {
            if (IsCloudApp || IsSQLClientApp) {
                return eTime_ReturnDataTable_Cloud(cmdText, AccountName);
            }

            DataTable objDataTable = new DataTable();
            if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                ConnctToDB(""); // for Live
            }
            cmdText = FilterCommand(cmdText);
            if (cmdText.Contains("and order by")) {
                cmdText = cmdText.Remove(cmdText.IndexOf("and order by"), 3);
            }

            if (cmdText.Contains("where order by")) {
                cmdText = cmdText.Remove(cmdText.IndexOf("where order by"), 5);
            }


            OleDbCommand oleCommand = new OleDbCommand(cmdText, objOleDbConnection);
            oleCommand.CommandTimeout = 0;

            OleDbDataAdapter objAdapter = new OleDbDataAdapter(oleCommand);
            objAdapter.Fill(objDataTable);
            oleCommand.Dispose();
            objAdapter.Dispose();

            cmdText = "";
            return objDataTable;
        }

        /// <summary>
        /// Uses the same filter splicing as eTime_FillDataTable. A MaxRecords value of 0 means no
        /// limit.
        /// </summary>
        public void eTime_FillDataTableWithMaxRecords(string cmdText, string FilterExpression, DataTable objDataTable, int MaxRecords, string AccountName = "") {
            if (IsCloudApp || IsSQLClientApp) {
                eTime_FillDataTableWithMaxRecords_Cloud(cmdText, FilterExpression, objDataTable, MaxRecords, AccountName);
                return;
            }

            if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken)) {
                ConnctToDB(""); // for Live
            }

            if ((FilterExpression != "") && (cmdText.Contains("where")) && (!FilterExpression.ToLower().Trim().StartsWith("order by "))) {
                cmdText = cmdText + " and " + FilterExpression;
            }
            else if ((FilterExpression != "") && (cmdText.Contains("where")) && (FilterExpression.ToLower().Trim().StartsWith("order by "))) {
                //Expressions starting with order by cannot be used with where
                cmdText = cmdText + FilterExpression;
            }
            else if ((FilterExpression != "") && (!cmdText.Contains("where"))) {
                cmdText = cmdText + " where " + FilterExpression;
            }
            cmdText = FilterCommand(cmdText);

            // " top N" is inserted just after the first "select", matched in any letter case. For
            // example, "SELECT Name FROM A" with 10 becomes "SELECT top 10 Name FROM A". If the
            // text has no "select", it is left unchanged.
            if (MaxRecords != 0) {
                int intSelectIndex = cmdText.IndexOf("select", StringComparison.OrdinalIgnoreCase);
                if (intSelectIndex >= 0) { cmdText = cmdText.Insert(intSelectIndex + 6, " top " + MaxRecords.ToString()); }
            }

            OleDbCommand oleCommand = new OleDbCommand(cmdText, objOleDbConnection) {
                CommandTimeout = 0
            };
            OleDbDataAdapter objAdapter = new OleDbDataAdapter(oleCommand);
            if (MaxRecords != 0) {
                objAdapter.Fill(objDataTable);
            }
            else {
                objAdapter.Fill(objDataTable);
            }
            oleCommand.Dispose();
            objAdapter.Dispose();
        }

        /// <summary>
        /// For SQL Server the settings file at FilePath is read again to get a SqlClient connection
        /// string, and the table is sent with SqlBulkCopy with no timeout. Each mapping key is a
        /// source column name in objDataTable and its value is the destination column in
        /// DBTableName.
        /// </summary>
        public void eTime_BulkInsert(DataTable objDataTable, string DBTableName, Hashtable objMappingHashTable, string FilePath = "", string APIAccountName = "") {
            if (IsCloudApp || IsSQLClientApp) {
                eTime_BulkInsert_Cloud(objDataTable, DBTableName, objMappingHashTable, APIAccountName);
                return;
            }

            if (DatabaseType == "SQL Server") {
                string ConnctionString = SQLClient_ConnectionString(FilePath);
                SqlConnection objSqlConnection = ConnctToDBSQLClient(ConnctionString, "");
                SqlBulkCopy sqlBulkCopy = new SqlBulkCopy(objSqlConnection);
                sqlBulkCopy.BulkCopyTimeout = 0;
                sqlBulkCopy.DestinationTableName = DBTableName;
                foreach (DictionaryEntry objColMap in objMappingHashTable) {
                    sqlBulkCopy.ColumnMappings.Add(objColMap.Key.ToString(), objColMap.Value.ToString());
                }

                sqlBulkCopy.WriteToServer(objDataTable);
                objSqlConnection.Close();
            }
            else {
                // For other engines only the MessageLogs table is handled, one INSERT per row
                // through eTime_ExecuteNonQuery. Dates are written as yyyy-MM-dd HH:mm:ss and text
                // values go through EscapeSqlValue; for any other table name nothing is inserted.
                if (DBTableName == "MessageLogs") {
                    foreach (DataRow objDataRow in objDataTable.Rows) {
                        string cmdText = "insert into MessageLogs(DownloadDate,EmployeeCode,MessageText,Status,IsSuccess,LogDate,SMSLogMobileNumber) values('" + Convert.ToDateTime(objDataRow["DownloadDate"]).ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSqlValue(objDataRow["EmployeeCode"]) + "','" + EscapeSqlValue(objDataRow["MessageText"]) + "','" + EscapeSqlValue(objDataRow["Status"]) + "','" + EscapeSqlValue(objDataRow["IsSuccess"]) + "','" + Convert.ToDateTime(objDataRow["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSqlValue(objDataRow["SMSLogMobileNumber"]) + "')";
                        eTime_ExecuteNonQuery(cmdText);
                    }
                }
            }
        }

        /// <summary>
        /// Cloud form of eTime_BulkInsert: the connection comes from ConnctToDBSQLClient using the
        /// API account name. In the per-row branch, eTime_ExecuteNonQuery sees the cloud flag and
        /// routes each insert through eTime_ExecuteNonQuery_Cloud.
        /// </summary>
        private void eTime_BulkInsert_Cloud(DataTable objDataTable, string DBTableName, Hashtable objMappingHashTable, string APIAccountName = "") {
            if (DatabaseType == "SQL Server") {
                SqlConnection objSqlConnection = ConnctToDBSQLClient("", APIAccountName);
                SqlBulkCopy sqlBulkCopy = new SqlBulkCopy(objSqlConnection);
                sqlBulkCopy.BulkCopyTimeout = 0;
                sqlBulkCopy.DestinationTableName = DBTableName;
                foreach (DictionaryEntry objColMap in objMappingHashTable) {
                    sqlBulkCopy.ColumnMappings.Add(objColMap.Key.ToString(), objColMap.Value.ToString());
                }

                sqlBulkCopy.WriteToServer(objDataTable);
                CloseSQLClientConnection(objSqlConnection);
            }
            else {
                if (DBTableName == "MessageLogs") {
                    foreach (DataRow objDataRow in objDataTable.Rows) {
                        string cmdText = "insert into MessageLogs(DownloadDate,EmployeeCode,MessageText,Status,IsSuccess,LogDate,SMSLogMobileNumber) values('" + Convert.ToDateTime(objDataRow["DownloadDate"]).ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSqlValue(objDataRow["EmployeeCode"]) + "','" + EscapeSqlValue(objDataRow["MessageText"]) + "','" + EscapeSqlValue(objDataRow["Status"]) + "','" + EscapeSqlValue(objDataRow["IsSuccess"]) + "','" + Convert.ToDateTime(objDataRow["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSqlValue(objDataRow["SMSLogMobileNumber"]) + "')";
                        eTime_ExecuteNonQuery(cmdText);
                    }
                }
            }
        }

        /// <summary>Doubles each single quote, so the value stays inside its quoted SQL literal; null gives an empty text.</summary>
        protected static string EscapeSqlValue(object value) {
            // Example: O'Brien becomes O''Brien, which the surrounding quotes turn back into
            // O'Brien inside the database.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>The date and time as SQL text, "yyyy-MM-dd HH:mm:ss", whatever the culture.</summary>
        protected static string SqlDateTime(object value) {
            return Convert.ToDateTime(value).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Opens a fresh SqlConnection for the given account on every call. The using block
        /// disposes it even if the command throws; the explicit close only runs on success.
        /// </summary>
        private void eTime_ExecuteNonQuery_Cloud(string cmdText, string AccountName = "") {
            using (SqlConnection objSqlConnection = ConnctToDBSQLClient("", AccountName)) {
                cmdText = FilterCommand(cmdText);

                using (SqlCommand selectCmd = new SqlCommand(cmdText, objSqlConnection)) {
                    selectCmd.CommandTimeout = 0;
                    selectCmd.ExecuteNonQuery();
                }
                CloseSQLClientConnection(objSqlConnection);
            }
        }

        /// <summary>
        /// The connection is opened in the using header, outside the try, so a connection failure
        /// still reaches the caller. Only failures in filtering or executing the command are
        /// discarded.
        /// </summary>
        private void eTime_ExecuteNonQueryWithTryCatch_Cloud(string cmdText, string AccountName = "") {
            using (SqlConnection objSqlConnection = ConnctToDBSQLClient("", AccountName)) {
                try {
                    cmdText = FilterCommand(cmdText);

                    SqlCommand selectCmd = new SqlCommand(cmdText, objSqlConnection) {
                        CommandTimeout = 0
                    };
                    selectCmd.ExecuteNonQuery();

                    selectCmd.Dispose();
                }
                catch (Exception Ex) {

                }
                CloseSQLClientConnection(objSqlConnection);
            }
        }

        #endregion
    }


}
