/*
 * Reads income-tax summary data for a financial year as DataTables, once joined with each
 * employee's TDS exemptions and once without, and fetches the stored computation description for
 * one employee and payroll month. Text inputs are parsed with the invariant culture and
 * reformatted before going into the SQL, so a non-numeric year or an unparsable month throws
 * before the query runs.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Data;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
    public class EmployeesITSummaryManagement : DatabaseGlobal
    {

        public System.Data.DataTable GetEmployeesITSummaryDataTable(string FinancialYear)
        {
            DataSet dsData = new DataSet();
            try
            {
                OpenConnection();

                // Each summary row is repeated once per exemption the employee has in the same
                // year, with ActualAmount shown as QualifyAmount and 0 where it is null. The inner
                // joins leave out employees with no exemption rows and inactive employees.
                string sql = "SELECT PRoll_EmployeeITSummary.EmployeeId,PRoll_EmployeeITSummary.FinancialYear, EmployeeITSummaryId,TotalTaxableIncome, TotalPayableTax,TotalTaxDeductedAsof, ExemptionName, ExemptionCategory,IsNull(ActualAmount,0) as QualifyAmount, EmployeeName, EmployeeCode FROM ((PRoll_TDSExemption INNER JOIN PRoll_EmployeeTDSExemption ON PRoll_TDSExemption.TDSExemptionId = PRoll_EmployeeTDSExemption.TDSExemptionId ) INNER JOIN PRoll_EmployeeITSummary ON PRoll_EmployeeTDSExemption.EmployeeId = PRoll_EmployeeITSummary.EmployeeId AND PRoll_EmployeeTDSExemption.FinancialYear = PRoll_EmployeeITSummary.FinancialYear ) INNER JOIN  Employees ON PRoll_EmployeeTDSExemption.EmployeeId = Employees.EmployeeId   where  Employees.RecordStatus=1 and  PRoll_EmployeeITSummary.FinancialYear=" + Convert.ToInt32(FinancialYear, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

                SmartOfficePayroll_FillDataset(sql, "",dsData);
            }
            finally
            {
                dsData.Dispose();
                CloseConnection();
            }
            return dsData.Tables[0];
        }


        public System.Data.DataTable GetEmployeesITSummaryDataTableWithOutDeclaration(string FinancialYear)
        {
            DataSet dsData = new DataSet();
            try
            {
                OpenConnection();

                // One row per summary row, including employees without exemptions; there is no
                // RecordStatus filter here, so inactive employees are listed too.
                string sql = "SELECT Employees.EmployeeId,Employees.CompanyId, PRoll_EmployeeITSummary.FinancialYear, PRoll_EmployeeITSummary.EmployeeITSummaryId, PRoll_EmployeeITSummary.TotalTaxableIncome, PRoll_EmployeeITSummary.TotalPayableTax, PRoll_EmployeeITSummary.TotalTaxDeductedAsof, Employees.EmployeeName, Employees.EmployeeCode  FROM PRoll_EmployeeITSummary INNER JOIN Employees ON PRoll_EmployeeITSummary.EmployeeId = Employees.EmployeeId   where PRoll_EmployeeITSummary.FinancialYear=" + Convert.ToInt32(FinancialYear, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

                SmartOfficePayroll_FillDataset(sql, "",dsData);
            }
            finally
            {
                dsData.Dispose();
                CloseConnection();
            }
            return dsData.Tables[0];
        }

        public string GetEmployeesITDecription(string PayrollMonth, string EmployeeId)
        {
            string strDescription = "";
            // PayrollMonth is parsed with the invariant culture and rewritten as yyyy-MM-dd.
            // Unlike the other methods here, this one neither opens nor closes the connection.
            string sql = "select Description from PRoll_EmployeeITComputation where PayrollMonth=#" + Convert.ToDateTime(PayrollMonth, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "# and EmployeeId=" + Convert.ToInt32(EmployeeId, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            strDescription = SmartOfficePayroll_ExecuteScalarString(sql, "");
            return strDescription;
        }
    }
}
