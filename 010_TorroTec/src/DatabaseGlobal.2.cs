using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace TorroTec
{
    public abstract partial class DatabaseGlobal
    {
        #region Fill without a filter expression
        // Short forms used by the payroll calculation: the whole command text, no filter.
        public void SmartOfficePayroll_FillDataTable(string cmdText, DataTable objDataTable)
        {
            SmartOfficePayroll_FillDataTable(cmdText, "", objDataTable, "");
        }

        public void SmartOfficePayroll_FillDataset(string cmdText, DataSet objDataSet)
        {
            SmartOfficePayroll_FillDataset(cmdText, "", objDataSet, "");
        }
        #endregion

        #region Parameterised commands
        // The text names its values @p0, @p1, ... in the order of objValues. Values go to the
        // database as parameters, so nothing is quoted into the SQL text. Cloud and SQL client
        // mode take a fresh SqlConnection as the other *_Cloud helpers do; otherwise the shared
        // OleDb connection is used.

        public DataTable SmartOfficePayroll_FillDataTableWithParameters(string cmdText, string AccountName, params object[] objValues)
        {
            DataTable objDataTable = new DataTable();
            cmdText = FilterCommand(cmdText);
            if (IsCloudApp || IsSQLClientApp)
            {
                SqlConnection objSqlConnection = ConnctToDBSQLClient("", AccountName);
                SqlCommand objSqlCommand = new SqlCommand(cmdText, objSqlConnection);
                objSqlCommand.CommandTimeout = 0;
                AddSqlParameters(objSqlCommand, objValues);
                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
                objSqlDataAdapter.Fill(objDataTable);
                objSqlDataAdapter.Dispose();
                objSqlCommand.Dispose();
                CloseSQLClientConnection(objSqlConnection);
                return objDataTable;
            }

            if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
            {
                ConnctToDB();
            }
            OleDbCommand objADONetCommand = new OleDbCommand(cmdText, objOleDbConnection);
            objADONetCommand.CommandTimeout = 0;
            AddOleDbParameters(objADONetCommand, objValues);
            OleDbDataAdapter objADONetDataAdapter = new OleDbDataAdapter(objADONetCommand);
            objADONetDataAdapter.Fill(objDataTable);
            objADONetDataAdapter.Dispose();
            objADONetCommand.Dispose();
            return objDataTable;
        }

        public int SmartOfficePayroll_ExecuteNonQueryWithParameters(string cmdText, string AccountName, params object[] objValues)
        {
            int intRows;
            cmdText = FilterCommand(cmdText);
            if (IsCloudApp || IsSQLClientApp)
            {
                SqlConnection objSqlConnection = ConnctToDBSQLClient("", AccountName);
                SqlCommand objSqlCommand = new SqlCommand(cmdText, objSqlConnection);
                objSqlCommand.CommandTimeout = 0;
                AddSqlParameters(objSqlCommand, objValues);
                intRows = objSqlCommand.ExecuteNonQuery();
                objSqlCommand.Dispose();
                CloseSQLClientConnection(objSqlConnection);
                return intRows;
            }

            if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
            {
                ConnctToDB();
            }
            OleDbCommand objADONetCommand = new OleDbCommand(cmdText, objOleDbConnection);
            objADONetCommand.CommandTimeout = 0;
            AddOleDbParameters(objADONetCommand, objValues);
            intRows = objADONetCommand.ExecuteNonQuery();
            objADONetCommand.Dispose();
            return intRows;
        }

        public object SmartOfficePayroll_ExecuteScalarWithParameters(string cmdText, string AccountName, params object[] objValues)
        {
            object obj;
            cmdText = FilterCommand(cmdText);
            if (IsCloudApp || IsSQLClientApp)
            {
                SqlConnection objSqlConnection = ConnctToDBSQLClient("", AccountName);
                SqlCommand objSqlCommand = new SqlCommand(cmdText, objSqlConnection);
                objSqlCommand.CommandTimeout = 0;
                AddSqlParameters(objSqlCommand, objValues);
                obj = objSqlCommand.ExecuteScalar();
                objSqlCommand.Dispose();
                CloseSQLClientConnection(objSqlConnection);
                return obj;
            }

            if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
            {
                ConnctToDB();
            }
            OleDbCommand objADONetCommand = new OleDbCommand(cmdText, objOleDbConnection);
            objADONetCommand.CommandTimeout = 0;
            AddOleDbParameters(objADONetCommand, objValues);
            obj = objADONetCommand.ExecuteScalar();
            objADONetCommand.Dispose();
            return obj;
        }

        public string SmartOfficePayroll_ExecuteScalarStringWithParameters(string cmdText, string AccountName, params object[] objValues)
        {
            object obj = SmartOfficePayroll_ExecuteScalarWithParameters(cmdText, AccountName, objValues);
            if (obj == null || obj == DBNull.Value)
                return "";
            return Convert.ToString(obj);
        }

        public int SmartOfficePayroll_ExecuteScalarIntWithParameters(string cmdText, string AccountName, params object[] objValues)
        {
            object obj = SmartOfficePayroll_ExecuteScalarWithParameters(cmdText, AccountName, objValues);
            if (obj == null || obj == DBNull.Value)
                return 0;
            return Convert.ToInt32(obj);
        }

        public decimal SmartOfficePayroll_ExecuteScalarDecimalWithParameters(string cmdText, string AccountName, params object[] objValues)
        {
            object obj = SmartOfficePayroll_ExecuteScalarWithParameters(cmdText, AccountName, objValues);
            if (obj == null || obj == DBNull.Value)
                return 0;
            return Convert.ToDecimal(obj);
        }

        public bool SmartOfficePayroll_ExecuteScalarBoolWithParameters(string cmdText, string AccountName, params object[] objValues)
        {
            object obj = SmartOfficePayroll_ExecuteScalarWithParameters(cmdText, AccountName, objValues);
            if (obj == null || obj == DBNull.Value)
                return false;
            return Convert.ToBoolean(obj);
        }

        static void AddOleDbParameters(OleDbCommand objCommand, object[] objValues)
        {
            if (objValues == null)
                return;
            for (int intIndex = 0; intIndex < objValues.Length; intIndex++)
            {
                objCommand.Parameters.AddWithValue("@p" + intIndex.ToString(), objValues[intIndex] ?? DBNull.Value);
            }
        }

        static void AddSqlParameters(SqlCommand objCommand, object[] objValues)
        {
            if (objValues == null)
                return;
            for (int intIndex = 0; intIndex < objValues.Length; intIndex++)
            {
                objCommand.Parameters.AddWithValue("@p" + intIndex.ToString(), objValues[intIndex] ?? DBNull.Value);
            }
        }
        #endregion
    }
}
