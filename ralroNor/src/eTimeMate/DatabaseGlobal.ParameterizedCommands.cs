using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace eTimeMate
{
    public abstract partial class DatabaseGlobal
    {
        #region Web paths and logging
        // Base URLs used in cloud mode: the ESS site that approvers open from a mail, and the main
        // application. They come from the site's appSettings; empty means no link is built.
        public static string ESSWebUrl = System.Configuration.ConfigurationManager.AppSettings["ESSWebUrl"] ?? "";
        public static string MainApplicationWebUrl = System.Configuration.ConfigurationManager.AppSettings["MainApplicationWebUrl"] ?? "";

        // Where employee photos are served from in cloud mode (photo file = <path><EmployeeCode>.jpg).
        public static string EmployeePhotoStartPath = System.Configuration.ConfigurationManager.AppSettings["EmployeePhotoStartPath"] ?? "../Employee Photos/";

        // Appended to photo URLs as ?version=..., so browsers fetch photos again after a restart.
        public static string EmployeePhotoVersion = DateTime.Now.ToString("yyyyMMddHHmmss");

        private static readonly log4net.ILog logDatabaseGlobal = log4net.LogManager.GetLogger("SOApplicationLogs");

        protected void WriteLog4(string Error)
        {
            logDatabaseGlobal.Error(Error);
        }
        #endregion

        #region Parameterised commands
        // The text names its values @p0, @p1, ... in the order of objValues (the same naming the
        // parallel export in AttendanceLogDAL uses). Values go to the database as parameters, so
        // nothing is quoted into the SQL text. Cloud and SQL client mode take a fresh SqlConnection
        // as the other *_Cloud helpers do; otherwise the shared OleDb connection is used.

        public DataTable eTime_ReturnDataTableWithParameters(string cmdText, string AccountName, params object[] objValues)
        {
            return eTime_RunWithParameters(cmdText, AccountName, objValues, objCmd =>
            {
                DataTable objDataTable = new DataTable();
                using (DbDataAdapter objAdapter = objCmd is SqlCommand ? (DbDataAdapter)new SqlDataAdapter((SqlCommand)objCmd) : new OleDbDataAdapter((OleDbCommand)objCmd))
                {
                    objAdapter.Fill(objDataTable);
                }
                return objDataTable;
            });
        }

        public object eTime_ExecuteScalarWithParameters(string cmdText, string AccountName, params object[] objValues)
        {
            return eTime_RunWithParameters(cmdText, AccountName, objValues, objCmd => objCmd.ExecuteScalar());
        }

        public string eTime_ExecuteScalarStrWithParameters(string cmdText, string AccountName, params object[] objValues)
        {
            object objectValue = eTime_ExecuteScalarWithParameters(cmdText, AccountName, objValues);
            if (objectValue == null || objectValue == DBNull.Value)
            {
                return "";
            }
            return objectValue.ToString();
        }

        public int eTime_ExecuteScalarIntWithParameters(string cmdText, string AccountName, params object[] objValues)
        {
            object objectValue = eTime_ExecuteScalarWithParameters(cmdText, AccountName, objValues);
            if (objectValue == null || objectValue == DBNull.Value)
            {
                return 0;
            }
            return Convert.ToInt32(objectValue);
        }

        public int eTime_ExecuteNonQueryWithParameters(string cmdText, string AccountName, params object[] objValues)
        {
            return eTime_RunWithParameters(cmdText, AccountName, objValues, objCmd => objCmd.ExecuteNonQuery());
        }

        /// <summary>
        /// Inserts one row; the keys of objHashtable are the column names (they come from the
        /// code), the values go as parameters. Null values are left out.
        /// </summary>
        public int eTime_InsertWithParameters(string TableName, Hashtable objHashtable, string AccountName = "")
        {
            List<object> lstValues = new List<object>();
            string strSQL = generateInsertCommandWithParameters(TableName, objHashtable, lstValues);
            return eTime_ExecuteNonQueryWithParameters(strSQL, AccountName, lstValues.ToArray());
        }

        /// <summary>
        /// Updates the rows whose KeyColumn equals KeyValue with the columns of objHashtable (null
        /// values are left out); all values go as parameters.
        /// </summary>
        public int eTime_UpdateWithParameters(string TableName, Hashtable objHashtable, string KeyColumn, object KeyValue, string AccountName = "")
        {
            List<object> lstValues = new List<object>();
            string strSQL = generateUpdateCommandWithParameters(TableName, objHashtable, lstValues) + " where " + KeyColumn + "=@p" + lstValues.Count.ToString();
            lstValues.Add(KeyValue);
            return eTime_ExecuteNonQueryWithParameters(strSQL, AccountName, lstValues.ToArray());
        }

        // "Insert into TableName(...) values(@pN,...)" for the columns of objHashtable whose value is
        // not null; the values are added to lstValues, numbered on from its count.
        protected static string generateInsertCommandWithParameters(string TableName, Hashtable objHashtable, List<object> lstValues)
        {
            List<string> lstColumns = new List<string>();
            List<string> lstPlaceholders = new List<string>();
            foreach (DictionaryEntry de in objHashtable)
            {
                if (de.Value == null)
                {
                    continue;
                }
                lstColumns.Add(de.Key.ToString());
                lstPlaceholders.Add("@p" + lstValues.Count.ToString());
                lstValues.Add(de.Value);
            }
            return "Insert into " + TableName + "(" + string.Join(",", lstColumns) + ") values(" + string.Join(",", lstPlaceholders) + ")";
        }

        // "Update TableName set Column=@pN,..." (no where) for the columns of objHashtable whose value
        // is not null; the values are added to lstValues, numbered on from its count.
        protected static string generateUpdateCommandWithParameters(string TableName, Hashtable objHashtable, List<object> lstValues)
        {
            List<string> lstSet = new List<string>();
            foreach (DictionaryEntry de in objHashtable)
            {
                if (de.Value == null)
                {
                    continue;
                }
                lstSet.Add(de.Key.ToString() + "=@p" + lstValues.Count.ToString());
                lstValues.Add(de.Value);
            }
            return "Update " + TableName + " set " + string.Join(",", lstSet);
        }

        /// <summary>
        /// Turns comma-separated ids into "@pN,@pN+1,..." and adds the numbers to lstValues
        /// (values that are not numbers are left out).
        /// </summary>
        protected static string ParameterList(string CommaSeparatedIds, List<object> lstValues)
        {
            List<string> lstNames = new List<string>();
            foreach (string strId in (CommaSeparatedIds ?? "").Split(','))
            {
                long lngId;
                if (long.TryParse(strId.Trim(), out lngId))
                {
                    lstNames.Add("@p" + lstValues.Count.ToString());
                    lstValues.Add(lngId);
                }
            }
            return string.Join(",", lstNames);
        }

        // Runs objRun on the command built for cmdText and its values.
        T eTime_RunWithParameters<T>(string cmdText, string AccountName, object[] objValues, Func<DbCommand, T> objRun)
        {
            T objResult;
            SqlConnection objCon = null;
            DbCommand objCmd;
            cmdText = FilterCommand(cmdText);
            if (IsCloudApp || IsSQLClientApp)
            {
                objCon = ConnctToDBSQLClient("", AccountName);
                objCmd = new SqlCommand(cmdText, objCon);
            }
            else
            {
                if (objOleDbConnection == null || objOleDbConnection.State == System.Data.ConnectionState.Closed || (objOleDbConnection.State == System.Data.ConnectionState.Broken))
                {
                    ConnctToDB(""); // for Live
                }
                objCmd = new OleDbCommand(cmdText, objOleDbConnection);
            }
            using (objCon)
            {
                using (objCmd)
                {
                    objCmd.CommandTimeout = 0;
                    AddParameters(objCmd, objValues);
                    objResult = objRun(objCmd);
                }
                if (objCon != null)
                {
                    CloseSQLClientConnection(objCon);
                }
            }
            return objResult;
        }

        // Adds objValues to the command as @p0, @p1, ... (null as DBNull).
        public static void AddParameters(DbCommand objCommand, object[] objValues)
        {
            if (objValues == null)
            {
                return;
            }
            for (int intIndex = 0; intIndex < objValues.Length; intIndex++)
            {
                DbParameter objParameter = objCommand.CreateParameter();
                objParameter.ParameterName = "@p" + intIndex.ToString();
                objParameter.Value = objValues[intIndex] ?? DBNull.Value;
                objCommand.Parameters.Add(objParameter);
            }
        }
        #endregion
    }
}
