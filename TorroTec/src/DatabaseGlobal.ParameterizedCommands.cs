/*
 * Runs payroll SQL with values bound as parameters instead of being joined into the text. Each
 * public method goes through SmartOfficePayroll_RunWithParameters. In cloud or SQL client mode it
 * builds a SqlCommand on a connection opened for that call; otherwise it builds an OleDbCommand on
 * the shared objOleDbConnection. It then hands the command to a delegate that fills a DataTable,
 * runs a non-query or reads a scalar. The typed scalar wrappers turn a null or DBNull result into
 * "", 0, 0 or false.
 */
using System;
using System.Data;
using System.Data.Common;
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
            return SmartOfficePayroll_RunWithParameters(cmdText, AccountName, objValues, objCommand =>
            {
                DataTable objDataTable = new DataTable();
                // Picks the adapter by the command's runtime type, which the runner chose by mode:
                // SqlDataAdapter for a SqlCommand, OleDbDataAdapter otherwise.
                DbDataAdapter objDataAdapter = objCommand is SqlCommand ? (DbDataAdapter)new SqlDataAdapter((SqlCommand)objCommand) : new OleDbDataAdapter((OleDbCommand)objCommand);
                objDataAdapter.Fill(objDataTable);
                objDataAdapter.Dispose();
                return objDataTable;
            });
        }

        public int SmartOfficePayroll_ExecuteNonQueryWithParameters(string cmdText, string AccountName, params object[] objValues)
        {
            // Returns the affected-row count, for example the number of rows a delete removed.
            return SmartOfficePayroll_RunWithParameters(cmdText, AccountName, objValues, objCommand => objCommand.ExecuteNonQuery());
        }

        public object SmartOfficePayroll_ExecuteScalarWithParameters(string cmdText, string AccountName, params object[] objValues)
        {
            return SmartOfficePayroll_RunWithParameters(cmdText, AccountName, objValues, objCommand => objCommand.ExecuteScalar());
        }

        public string SmartOfficePayroll_ExecuteScalarStringWithParameters(string cmdText, string AccountName, params object[] objValues)
        {
            object obj = SmartOfficePayroll_ExecuteScalarWithParameters(cmdText, AccountName, objValues);
            // ExecuteScalar gives null when the query returns no rows, and DBNull when the first
            // column of the first row is NULL; both become an empty string.
            if (obj == null || obj == DBNull.Value)
                return "";
            return Convert.ToString(obj);
        }

        public int SmartOfficePayroll_ExecuteScalarIntWithParameters(string cmdText, string AccountName, params object[] objValues)
        {
            object obj = SmartOfficePayroll_ExecuteScalarWithParameters(cmdText, AccountName, objValues);
            if (obj == null || obj == DBNull.Value)
                return 0;
            // Convert.ToInt32 rounds a decimal result to the nearest even integer, so 2.5 gives 2
            // and 3.5 gives 4; a value outside the Int32 range throws OverflowException.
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
            // Convert.ToBoolean treats any nonzero number as true and reads strings only as "True"
            // or "False".
            return Convert.ToBoolean(obj);
        }

        // Runs objRun on the command built for cmdText and its values.
        T SmartOfficePayroll_RunWithParameters<T>(string cmdText, string AccountName, object[] objValues, Func<DbCommand, T> objRun)
        {
            SqlConnection objSqlConnection = null;
            DbCommand objCommand;
            cmdText = FilterCommand(cmdText);
            if (IsCloudApp || IsSQLClientApp)
            {
                objSqlConnection = ConnctToDBSQLClient("", AccountName);
                objCommand = new SqlCommand(cmdText, objSqlConnection);
            }
            else
            {
                // The shared OleDb connection is set up again only when it is missing, closed or
                // broken; otherwise the existing one is reused across calls.
                if (objOleDbConnection == null || objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                {
                    ConnctToDB();
                }
                objCommand = new OleDbCommand(cmdText, objOleDbConnection);
            }
            // Zero removes the command timeout, so a long payroll query waits until the database
            // answers.
            objCommand.CommandTimeout = 0;
            eTimeMate.DatabaseGlobal.AddParameters(objCommand, objValues);
            // The delegate runs while the connection is still open, so a DataTable is filled or a
            // scalar read before the per-call SqlConnection is closed; the shared OleDb connection
            // stays open.
            T objResult = objRun(objCommand);
            objCommand.Dispose();
            if (objSqlConnection != null)
                CloseSQLClientConnection(objSqlConnection);
            return objResult;
        }
        #endregion
    }
}
