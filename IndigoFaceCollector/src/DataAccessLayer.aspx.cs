/*
 * Provides SQL Server access: each query helper opens a connection through ConnctToDBSQLClient,
 * directly or through SmartOfficePayroll_ExecuteScalar_Cloud, runs one command and closes it. The
 * connection string comes from a shared static template, with the account name choosing the
 * database and login, and an empty name falling back to the MultiDomain database.
 * SmartOfficePayroll_FillDeviceList reads realtimecomm from that database and rebuilds the static
 * objDevicesList. All fields are static, so the template and device list are shared across the
 * process.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using log4net;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Mvc;
using Newtonsoft.Json;


public class DataAccessLayer
{
    #region Global Variables
    //Path Variables
    public static String DefaultDomainPath;
    public static String ApplicationPhysicalDirectoryPath;
    // Domain Variable
    public static List<BiometricDevice> objDevicesList;
    /// <summary>
    /// Template whose placeholders (local), DBName, SQLUserName and SQLPassword are replaced by
    /// ConnctToDBSQLClient; it ends with a semicolon so pool settings can be appended directly.
    /// </summary>
    public static string Cloud_ConnectionString_SQLClient = "Data Source=(local);Initial Catalog=DBName;User id=SQLUserName;Password=SQLPassword;";
    public static string CloudBiometricListnerAPI;
    public static bool IsShowLogs;
    #endregion

    #region Methods

    #region SQL

    #region SQL Client Methods

    public SqlConnection ConnctToDBSQLClient(string AccountName)
    {
        string databasename = "MultiDomain";
        if (!string.IsNullOrWhiteSpace(AccountName))
        {
            databasename = AccountName;
        }
        string strcon = Cloud_ConnectionString_SQLClient;
        // On the listed machine names the static template itself is overwritten, so the server and
        // login placeholders stay replaced for all later calls in the process.
        if (System.Environment.MachineName.ToString().ToUpper() == "LAPTOP-ALBV8RHT")
        {
            Cloud_ConnectionString_SQLClient=  Cloud_ConnectionString_SQLClient.Replace("(local)", "LAPTOP-ALBV8RHT\\SQLEXPRESS").Replace("SQLUserName", "sa").Replace("SQLPassword", "SQL_SA_PASSWORD");
        }
        else if (System.Environment.MachineName.ToString().ToUpper() == "DEVBOX01")
        {
            Cloud_ConnectionString_SQLClient = Cloud_ConnectionString_SQLClient.Replace("(local)", "DEVBOX01\\SQLEXPRESS01").Replace("SQLUserName", "sa").Replace("SQLPassword", "SQL_SA_PASSWORD");
        }
        else if (System.Environment.MachineName.ToString().ToUpper() == "DESKTOP-2KM1JE9")
        {
            Cloud_ConnectionString_SQLClient = Cloud_ConnectionString_SQLClient.Replace("(local)", "DESKTOP-2KM1JE9").Replace("SQLUserName", "sa").Replace("SQLPassword", "SQL_SA_PASSWORD");
        }
        // Catalog, user and password all derive from the database name; for AccountName "acme"
        // this gives catalog acme, user acme_1, password acme, unless a machine branch above
        // already replaced the login placeholders.
        strcon = Cloud_ConnectionString_SQLClient.Replace("SQLUserName", databasename + "_1").Replace("SQLPassword", databasename).Replace("DBName", databasename);
        // Appended after the template's trailing semicolon; pooling lets repeated open/close
        // cycles reuse physical connections.
        strcon = strcon + "Connection Timeout=30;Connection Lifetime=0;Min Pool Size=0;Max Pool Size=30000;Pooling=true;";
        SqlConnection sqlcon = new SqlConnection(strcon);
        sqlcon.Open();
        return sqlcon;
    }

    /// <summary>
    /// This method closes connection with sql server
    /// </summary>
    /// <param name="objSqlConnection"></param>
    public void CloseSQLClientConnection(SqlConnection objSqlConnection)
    {
        objSqlConnection.Close();
    }

    public void SmartOfficePayroll_ExecuteNonQuery_Cloud(string cmdText, string AccountName)
    {
        SqlConnection sqlcon = ConnctToDBSQLClient(AccountName);
        SqlCommand cmd = new SqlCommand(cmdText, sqlcon);
        // Zero means the command waits without a time limit.
        cmd.CommandTimeout = 0;
        cmd.ExecuteNonQuery();
        cmd.Dispose();
        CloseSQLClientConnection(sqlcon);
    }

    /// <summary>
    /// Mapping keys are source column names and values are destination column names; the
    /// destination table is always LiveUsersInDevice.
    /// </summary>
    public void SmartOfficePayroll_BulkInsert_Cloud(Hashtable objMappingHashTable, DataTable objDataTable, string AccountName)
    {
        SqlConnection sqlcon = ConnctToDBSQLClient(AccountName);
        SqlBulkCopy objBulkCopy = new SqlBulkCopy(sqlcon);
        objBulkCopy.DestinationTableName = "LiveUsersInDevice";
        foreach (DictionaryEntry objColMap in objMappingHashTable)
        {
            objBulkCopy.ColumnMappings.Add(objColMap.Key.ToString(), objColMap.Value.ToString());
        }
        objBulkCopy.WriteToServer(objDataTable);
        objBulkCopy.Close();
        CloseSQLClientConnection(sqlcon);
    }

    /// <summary>
    /// ExecuteScalar returns the first column of the first row, or null when no row comes back.
    /// </summary>
    public object SmartOfficePayroll_ExecuteScalar_Cloud(string cmdText, string AccountName)
    {
        SqlConnection sqlcon = ConnctToDBSQLClient(AccountName);
        SqlCommand cmd = new SqlCommand(cmdText, sqlcon);
        cmd.CommandTimeout = 0;
        object returnResult = cmd.ExecuteScalar();
        cmd.Dispose();
        CloseSQLClientConnection(sqlcon);
        return returnResult;
    }

    public String SmartOfficePayroll_ExecuteScalarString_Cloud(string cmdText, string AccountName)
    {
        Object objValue = SmartOfficePayroll_ExecuteScalar_Cloud(cmdText, AccountName);
        // DBNull becomes an empty string; a null result from no rows also ends as an empty string,
        // since Convert.ToString of null returns string.Empty.
        if (objValue == DBNull.Value)
        {
            return "";
        }
        else
        {
            return Convert.ToString(objValue);
        }
    }

    /// <summary>
    /// DBNull gives 0, and a null result from no rows also gives 0 through Convert.ToInt32;
    /// non-numeric values throw.
    /// </summary>
    public int SmartOfficePayroll_ExecuteScalarInt_Cloud(string cmdText, string AccountName)
    {
        Object objValue = SmartOfficePayroll_ExecuteScalar_Cloud(cmdText, AccountName);
        if (objValue == DBNull.Value)
        {
            return 0;
        }
        else
        {
            return Convert.ToInt32(objValue);
        }
    }

    public void SmartOfficePayroll_FillDataTable(string cmdText, DataTable objDataTable, string AccountName)
    {
        SqlConnection sqlcon = ConnctToDBSQLClient(AccountName);
        SqlCommand cmd = new SqlCommand(cmdText, sqlcon);
        cmd.CommandTimeout = 0;
        SqlDataAdapter objDataAdapter = new SqlDataAdapter(cmd);
        // Fill adds rows to the caller's table, so a table that already holds rows keeps them.
        objDataAdapter.Fill(objDataTable);
        objDataAdapter.Dispose();
        cmd.Dispose();
        CloseSQLClientConnection(sqlcon);
    }

    public void SmartOfficePayroll_FillDeviceList()
    {
        DataTable objDataTable = new DataTable();
        String sqlText = "select * from realtimecomm";
        // An empty account name makes ConnctToDBSQLClient use the MultiDomain database.
        SmartOfficePayroll_FillDataTable(sqlText, objDataTable, "");
        // The list is replaced, not cleared, so the old list object is left unchanged.
        objDevicesList = new List<BiometricDevice>();

        foreach (DataRow row in objDataTable.Rows)
        {
            // Company names are lowercased, so two rows differing only in case give the same
            // CompanyName.
            string databaseName = row["CompanyName"].ToString().ToLower();
            // A DBNull IsFaceDevice makes Convert.ToInt16 throw, ending the whole load.
            int IsFaceDevice = Convert.ToInt16(row["IsFaceDevice"]);
            string timeZone = row["TimeZone"].ToString();
            string transactionStamp = row["TransactionStamp"].ToString();
            string opStamp = row["OpStamp"].ToString();
            string serialNumber = row["SerialNumber"].ToString();
            string biometricInfo = row["BiometricInfo"].ToString();
            // A null direction defaults to "Alternate In\Out Device".
            string deviceDirection = row["DeviceDirection"] == DBNull.Value ? "Alternate In\\Out Device" : row["DeviceDirection"].ToString();

            // A blank or whitespace time zone defaults to "330".
            if (string.IsNullOrWhiteSpace(timeZone))
            {
                timeZone = "330";
            }
            BiometricDevice objDevice = new BiometricDevice();
            objDevice.CompanyName = databaseName;
            objDevice.IsFaceDevice = IsFaceDevice;
            objDevice.TimeZone = timeZone;
            objDevice.TransactionStamp = transactionStamp;
            objDevice.OpStamp = opStamp;
            objDevice.SerialNumber = serialNumber;
            objDevice.BiometricInfo = biometricInfo;
            objDevice.DeviceDirection = deviceDirection;
            objDevicesList.Add(objDevice);
        }
    }
    #endregion SQL Client Methods

    #endregion SQL
    #endregion Methods
}
