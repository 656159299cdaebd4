/*
 * Reads month-wise FBP allotment rows for one financial year and returns them as a DataTable for
 * reporting. Both methods follow the same path: open the inherited connection, turn the year into
 * begin and end dates through CommonFunction, join the FBP rows to Employees and
 * PRoll_SalaryHeads, fill a DataSet through SmartOfficePayroll_FillDataset, close the connection
 * in finally, and return the first table.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using System.Web.Mvc;
namespace TorroTec.DataAccessLayer
{  
    /// <summary>
    /// object: EmployeesFBPAllotmentManagement
    /// Date  : 1.7.2015
    /// Description : This class implements methods for Employees FBP Management
    /// </summary>
    public class EmployeesFBPAllotmentManagement : DatabaseGlobal
    {
        #region Reports

        // To Get Employees FBP Allotment Report Theoritical Fieldwise
        public DataTable GetEmployeesEmployeesFBPAllotmentTheoriticalDataTable(string FinancialYear)
        {
            DataSet tmpds = new DataSet();
            try
            {
                // The connection is opened before the fill runs, and the finally block closes it
                // even when the conversion or the fill throws.
                OpenConnection();
                // Convert.ToInt16 throws on text that is not a whole number in short range, before
                // any query runs; "2015" gives 2016.
                int FinanceYear = Convert.ToInt16(FinancialYear) + 1;
                string FromDate = CommonFunction.GetFinancialYearBeginDateByYear(FinancialYear);
                string ToDate = CommonFunction.GetFinancialYearEndYearDateByYear(FinancialYear);
                // Keeps only employees with RecordStatus=1 and months between the two dates
                // inclusive; the dates sit inside # delimiters, so they must read as date
                // literals.
                string SQL = "SELECT Employees.EmployeeName, Employees.EmployeeCode, PRoll_EmployeeFBPMonthWise.SalaryHeadId, PRoll_EmployeeFBPMonthWise.SalaryMonthYear," +
                    "PRoll_EmployeeFBPMonthWise.FBPAmount, PRoll_SalaryHeads.SalaryHeadName  FROM (PRoll_EmployeeFBPMonthWise INNER JOIN Employees ON PRoll_EmployeeFBPMonthWise.EmployeeId = Employees.EmployeeId ) " +
                    "INNER JOIN  PRoll_SalaryHeads ON PRoll_EmployeeFBPMonthWise.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId where  Employees.RecordStatus=1 and  " +
                    " SalaryMonthYear between #" + FromDate + "# and #" + ToDate + "# and Employees.RecordStatus=1";
                SmartOfficePayroll_FillDataset(SQL, "", tmpds, "");

            }
            finally
            {
                tmpds.Dispose();
                CloseConnection();
            }
            return tmpds.Tables[0];
        }

        // To Get Employees FBP Allotment Earned Report Fieldwise
        public DataTable GetEmployeesEmployeesFBPAllotmentEarnedDataTable(string FinancialYear)
        {
            DataSet tmpds = new DataSet();
            try
            {
                OpenConnection();
                int FinanceYear = Convert.ToInt16(FinancialYear) + 1;
                string FromDate = CommonFunction.GetFinancialYearBeginDateByYear(FinancialYear);
                string ToDate = CommonFunction.GetFinancialYearEndYearDateByYear(FinancialYear);
                // Same joins and filters as the theoretical query, but read from the earned
                // month-wise table.
                string SQL = "SELECT Employees.EmployeeName, Employees.EmployeeCode, PRoll_EmployeeEarnedFBPMonthWise.SalaryHeadId, PRoll_EmployeeEarnedFBPMonthWise.SalaryMonthYear," +
                    "PRoll_EmployeeEarnedFBPMonthWise.FBPAmount, PRoll_SalaryHeads.SalaryHeadName  FROM (PRoll_EmployeeEarnedFBPMonthWise INNER JOIN Employees ON PRoll_EmployeeEarnedFBPMonthWise.EmployeeId = Employees.EmployeeId ) " +
                    "INNER JOIN  PRoll_SalaryHeads ON PRoll_EmployeeEarnedFBPMonthWise.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId where  Employees.RecordStatus=1 and  " +
                    " SalaryMonthYear between #" + FromDate + "# and #" + ToDate + "# and Employees.RecordStatus=1";
                SmartOfficePayroll_FillDataset(SQL, "", tmpds, "");

            }
            finally
            {
                tmpds.Dispose();
                CloseConnection();
            }
            // The caller gets the first table the fill produced, one row for each joined FBP
            // record.
            return tmpds.Tables[0];
        }

        #endregion

    }//End of Class EmployeesFBPAllotmentManagement : DatabaseGlobal
}//End of namespace TorroTec.DataAccessLayer
