/*
 * Stores and reads bank-transfer batches for a payroll month, lists the employees linked to a
 * batch, and voids a batch by calling stored procedures over the static OleDb connection held in
 * DatabaseGlobal. Every method opens that connection first and closes it in a finally block, so a
 * failing call still closes it and lets the exception reach the caller. Payroll months are always
 * sent as yyyy-MM-dd text rather than as DateTime parameters. Most read methods come in pairs: one
 * maps the first result table to model objects through CommonFunction.ConvertDataTable, and the
 * other returns that DataTable itself.
 */
using ralroNor.ClassObj;
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Web;

namespace TorroTec.DataAccessLayer
{
    public class BankTransferManagement : DatabaseGlobal
    {
        /// <summary>
        /// Inserts one batch record through usp_PRoll_BankTransferDetailsInsert. PayrollMonth is
        /// sent as yyyy-MM-dd text and keeps whatever day it holds, since no normalising to the
        /// first of the month is done here. The other values are passed as they are held on the
        /// object, and AddWithValue infers each parameter's OleDb type from its .NET value.
        /// </summary>
        public void AddBankTransferDetails(BankTransferDetails objBankTransferDetails)
        {
            try
            {
                OpenConnection();
                using (OleDbCommand cmd = new OleDbCommand("usp_PRoll_BankTransferDetailsInsert", DatabaseGlobal.objOleDbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@PayrollMonth", objBankTransferDetails.PayrollMonth.ToString("yyyy-MM-dd"));
                    cmd.Parameters.AddWithValue("@DebitAccountNumber", objBankTransferDetails.DebitAccountNumber);
                    cmd.Parameters.AddWithValue("@FileNameStart", objBankTransferDetails.FileNameStart);
                    cmd.Parameters.AddWithValue("@ValueDate", objBankTransferDetails.ValueDate);
                    cmd.Parameters.AddWithValue("@Naration", objBankTransferDetails.Naration);
                    cmd.Parameters.AddWithValue("@TotalEmployeesIncluded", objBankTransferDetails.TotalEmployeesIncluded);
                    cmd.Parameters.AddWithValue("@NetEarning", objBankTransferDetails.NetEarning);
                    cmd.Parameters.AddWithValue("@EmployeeIds", objBankTransferDetails.EmployeeIds);
                    cmd.Parameters.AddWithValue("@IsVoidTransfer", objBankTransferDetails.IsVoidTransfer);

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// When the procedure yields no row, the method returns a new object whose BankTransferId
        /// is 0, so callers test for 0 rather than null; only the first row is mapped.
        /// </summary>
        public BankTransferDetails GetBankTransferDetails(int BankTransferId)
        {
            DataSet ds = new DataSet();
            BankTransferDetails objBankTransferDetails = new BankTransferDetails { BankTransferId = 0 };
            try
            {
                OpenConnection();
                using (OleDbCommand cmd = new OleDbCommand("usp_PRoll_BankTransferDetailsSelect", DatabaseGlobal.objOleDbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@BankTransferId", BankTransferId);
                    IDataAdapter da = new OleDbDataAdapter(cmd);
                    da.Fill(ds);
                }
                // The connection is closed as soon as the data is in memory, before mapping, and
                // the finally block calls CloseConnection again.
                CloseConnection();

                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Convert.ToInt16 throws OverflowException for ids above 32767. A NULL in a
                    // numeric, date or boolean column throws InvalidCastException, while NULL text
                    // columns become empty strings.
                    objBankTransferDetails.BankTransferId = Convert.ToInt16(ds.Tables[0].Rows[0]["BankTransferId"]);
                    objBankTransferDetails.PayrollMonth = Convert.ToDateTime(ds.Tables[0].Rows[0]["PayrollMonth"]);
                    objBankTransferDetails.DebitAccountNumber = Convert.ToString(ds.Tables[0].Rows[0]["DebitAccountNumber"]);
                    objBankTransferDetails.FileNameStart = Convert.ToString(ds.Tables[0].Rows[0]["FileNameStart"]);
                    objBankTransferDetails.ValueDate = Convert.ToString(ds.Tables[0].Rows[0]["ValueDate"]);
                    objBankTransferDetails.Naration = Convert.ToString(ds.Tables[0].Rows[0]["Naration"]);
                    objBankTransferDetails.TotalEmployeesIncluded = Convert.ToInt32(ds.Tables[0].Rows[0]["TotalEmployeesIncluded"]);
                    objBankTransferDetails.NetEarning = Convert.ToDecimal(ds.Tables[0].Rows[0]["NetEarning"]);
                    objBankTransferDetails.EmployeeIds = Convert.ToString(ds.Tables[0].Rows[0]["EmployeeIds"]);
                    objBankTransferDetails.IsVoidTransfer = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsVoidTransfer"]);
                }
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return objBankTransferDetails;
        }
        /// <summary>
        /// This overload, keyed by month, returns what usp_PRoll_GetBankTransferDetails yields for
        /// that month, mapped to BankTransferDetails objects.
        /// </summary>
        public List<BankTransferDetails> GetBankTransferDetails(DateTime PayrollMonth)
        {
            DataSet ds = new DataSet();
            List<BankTransferDetails> objBankTransferDetails = new List<BankTransferDetails>();
            try
            {
                OpenConnection();
                using (OleDbCommand cmd = new OleDbCommand("usp_PRoll_GetBankTransferDetails", DatabaseGlobal.objOleDbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@PayrollMonth", PayrollMonth.ToString("yyyy-MM-dd"));
                    IDataAdapter da = new OleDbDataAdapter(cmd);
                    da.Fill(ds);
                }
                objBankTransferDetails = CommonFunction.ConvertDataTable<BankTransferDetails>(ds.Tables[0]);
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return objBankTransferDetails;
        }
        /// <summary>
        /// Calls the same procedure with the same argument as the list overload, returning the
        /// first DataTable itself; keep both in step when the procedure's parameters change.
        /// </summary>
        public DataTable GetBankTransferDetailsDataTable(DateTime PayrollMonth)
        {
            DataSet ds = new DataSet();
            List<BankTransferDetails> objBankTransferDetails = new List<BankTransferDetails>();
            try
            {
                OpenConnection();
                using (OleDbCommand cmd = new OleDbCommand("usp_PRoll_GetBankTransferDetails", DatabaseGlobal.objOleDbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@PayrollMonth", PayrollMonth.ToString("yyyy-MM-dd"));
                    IDataAdapter da = new OleDbDataAdapter(cmd);
                    da.Fill(ds);
                }
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return ds.Tables[0];
        }
        /// <summary>
        /// EmployeeIds is passed as one text parameter, so its format is whatever the procedure
        /// parses. IsIncludeGreaterThanZeroEmployee defaults to true and is passed through
        /// unchanged; its effect lies in the procedure.
        /// </summary>
        public List<Employee> GetBankTransferIncludedEmployees(string EmployeeIds, DateTime PayrollMonth, bool IsIncludeGreaterThanZeroEmployee = true)
        {
            DataSet ds = new DataSet();
            List<Employee> lstEmployees = new List<Employee>();
            try
            {
                OpenConnection();
                using (OleDbCommand cmd = new OleDbCommand("usp_PRoll_GetBankTransferIncludedEmployees", DatabaseGlobal.objOleDbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@EmployeeIds", EmployeeIds);
                    cmd.Parameters.AddWithValue("@PayrollMonth", PayrollMonth.ToString("yyyy-MM-dd"));
                    cmd.Parameters.AddWithValue("@IsIncludeGreaterThanZeroEmployee", IsIncludeGreaterThanZeroEmployee);
                    IDataAdapter da = new OleDbDataAdapter(cmd);
                    da.Fill(ds);
                }
                lstEmployees = CommonFunction.ConvertDataTable<Employee>(ds.Tables[0]);
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return lstEmployees;
        }
        /// <summary>
        /// Makes the same call as GetBankTransferIncludedEmployees but returns the DataTable
        /// instead of Employee objects; the two parameter lists must match for both to stay
        /// equivalent.
        /// </summary>
        public DataTable GetBankTransferIncludedEmployeesDataTable(string EmployeeIds, DateTime PayrollMonth, bool IsIncludeGreaterThanZeroEmployee = true)
        {
            DataSet ds = new DataSet();
            try
            {
                OpenConnection();
                using (OleDbCommand cmd = new OleDbCommand("usp_PRoll_GetBankTransferIncludedEmployees", DatabaseGlobal.objOleDbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@EmployeeIds", EmployeeIds);
                    cmd.Parameters.AddWithValue("@PayrollMonth", PayrollMonth.ToString("yyyy-MM-dd"));
                    cmd.Parameters.AddWithValue("@IsIncludeGreaterThanZeroEmployee", IsIncludeGreaterThanZeroEmployee);
                    IDataAdapter da = new OleDbDataAdapter(cmd);
                    da.Fill(ds);
                }
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return ds.Tables[0];
        }

        /// <summary>
        /// Calls usp_PRoll_GetBankTransferEmployees, a different procedure from
        /// GetBankTransferIncludedEmployees, and takes no flag; rows are mapped to Employee.
        /// </summary>
        public List<Employee> GetBankTransferEmployees(string EmployeeIds, DateTime PayrollMonth)
        {
            DataSet ds = new DataSet();
            List<Employee> lstEmployees = new List<Employee>();
            try
            {
                OpenConnection();
                using (OleDbCommand cmd = new OleDbCommand("usp_PRoll_GetBankTransferEmployees", DatabaseGlobal.objOleDbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@EmployeeIds", EmployeeIds);
                    cmd.Parameters.AddWithValue("@PayrollMonth", PayrollMonth.ToString("yyyy-MM-dd"));
                    IDataAdapter da = new OleDbDataAdapter(cmd);
                    da.Fill(ds);
                }
                lstEmployees = CommonFunction.ConvertDataTable<Employee>(ds.Tables[0]);
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return lstEmployees;
        }
        /// <summary>
        /// Makes the same call as GetBankTransferEmployees but returns the first DataTable without
        /// mapping.
        /// </summary>
        public DataTable GetBankTransferEmployeesDataTable(string EmployeeIds, DateTime PayrollMonth)
        {
            DataSet ds = new DataSet();
            try
            {
                OpenConnection();
                using (OleDbCommand cmd = new OleDbCommand("usp_PRoll_GetBankTransferEmployees", DatabaseGlobal.objOleDbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@EmployeeIds", EmployeeIds);
                    cmd.Parameters.AddWithValue("@PayrollMonth", PayrollMonth.ToString("yyyy-MM-dd"));
                    IDataAdapter da = new OleDbDataAdapter(cmd);
                    da.Fill(ds);
                }
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return ds.Tables[0];
        }
        /// <summary>
        /// Voids a batch by id through usp_PRoll_BankTransferDetailsVoid. Which rows change is
        /// decided by the procedure, and this method does not check that the id exists.
        /// </summary>
        public void VoidBankTransferDetails(int BankTransferId)
        {
            try
            {
                OpenConnection();
                using (OleDbCommand cmd = new OleDbCommand("usp_PRoll_BankTransferDetailsVoid", DatabaseGlobal.objOleDbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@BankTransferId", BankTransferId);

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }
    }
}
