/*
 * Reads payroll breakup rows for one reference month from two tables, arrear amounts and LOP
 * reversal amounts, each joined to Employees and PRoll_SalaryHeads and limited to employees whose
 * RecordStatus is 1. Each method opens the inherited connection and builds the query text with the
 * month written as yyyy-MM-dd between # marks. It hands that text to
 * SmartOfficePayroll_FillDataset, closes the connection in finally, and returns the first table of
 * the DataSet.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace TorroTec.DataAccessLayer
{
    public class EmployeeLOPArrearBreakupManagement : DatabaseGlobal
    {
        public System.Data.DataTable GetEmployeesArrearBreakupsDataTable(string ArrearRefMonth)
        {
            DataSet ds = new DataSet();
            try
            {
                OpenConnection();
                string queryString = "SELECT Employees.EmployeeName, Employees.EmployeeCode, PRoll_SalaryHeads.SalaryHeadName, PRoll_EmployeeArrearAmount.ArrearAmount, ArrearMonthEarnedAmount,ReferMonthTheoActualAmount,ArrearMonthPayDays,ReferMonthActualAmount, PRoll_EmployeeArrearAmount.ArrearRefMonth, PRoll_EmployeeArrearAmount.EmployeeId,ArrearEarnedMonth FROM (PRoll_EmployeeArrearAmount INNER JOIN Employees ON PRoll_EmployeeArrearAmount.EmployeeId = Employees.EmployeeId) INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeArrearAmount.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId where  Employees.RecordStatus=1 and  ArrearRefMonth=#" + Convert.ToDateTime(ArrearRefMonth).ToString("yyyy-MM-dd") + "#";

                SmartOfficePayroll_FillDataset(queryString, "", ds, "");

            }
            finally
            {
                ds.Dispose();
                // Runs whether or not filling succeeded, so the connection opened above is
                // released on every path.
                CloseConnection();
            }
            return ds.Tables[0];

        }
        public System.Data.DataTable GetEmployeesLOPReversalBreakupsDataTable(string LOPReversalRefMonth)
        {
            DataSet ds = new DataSet();
            try
            {
                OpenConnection();
                DateTime refMonth;
                // Unlike the arrear method, a month that does not parse raises nothing here;
                // refMonthText is then empty and the comparison has nothing between its # marks.
                string refMonthText = DateTime.TryParse(LOPReversalRefMonth, out refMonth) ? refMonth.ToString("yyyy-MM-dd") : "";
                string queryString = "SELECT Employees.EmployeeName, Employees.EmployeeCode, PRoll_SalaryHeads.SalaryHeadName, PRoll_EmployeeLOPReversalAmount.EmployeeId,PRoll_EmployeeLOPReversalAmount.LOPReversalAmount, PRoll_EmployeeLOPReversalAmount.LOPReversalRefMonth FROM (PRoll_EmployeeLOPReversalAmount INNER JOIN Employees ON PRoll_EmployeeLOPReversalAmount.EmployeeId = Employees.EmployeeId) INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeLOPReversalAmount.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId where  Employees.RecordStatus=1 and  LOPReversalRefMonth=#" + refMonthText + "#";

                SmartOfficePayroll_FillDataset(queryString, "", ds, "");

            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return ds.Tables[0];

        }
    }
}
