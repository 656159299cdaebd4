/*
 * Reads salary head data for listings and payslips: a flat table of employees' theoretical fixed
 * earnings by head, a per-head flag for printing zero values, and earning summaries for employees
 * who joined in a given month. Each method opens the inherited connection and closes it in a
 * finally, building SQL with Access-style #...# date literals.
 */
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    public class SalaryHeadDetailsManagement : DatabaseGlobal
    { 
        /// <summary>
        /// Joins employees, departments, theoretical fixed earnings and salary heads, aliasing the
        /// amount as Amount and the head name as Name. There is no month filter, so the result has
        /// one row per stored earnings row across all months.
        /// </summary>
        public DataTable GetAllSalaryHeads()
        {
            DataSet objAllSalaryHeadDataSet = new DataSet();
            try
            {
                OpenConnection();

                String TextCmd = @" select Employees.EmployeeCode,Employees.EmployeeName,Employees.Designation,
                                Departments.DepartmentFName,PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadAmount as Amount,
                                PRoll_SalaryHeads.SalaryHeadName as Name from Employees 
                                inner join Departments 
                                on Employees.DepartmentId=Departments.DepartmentId
                                inner join PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails 
                                on Employees.EmployeeId=PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId 
                                inner join PRoll_SalaryHeads 
                                on PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId=PRoll_SalaryHeads.SalaryHeadId ";

                SmartOfficePayroll_FillDataset(TextCmd,"", objAllSalaryHeadDataSet);
            }
            finally
            {
                objAllSalaryHeadDataSet.Dispose();
                CloseConnection();
            }
            return objAllSalaryHeadDataSet.Tables[0];
            
        }

        /// <summary>
        /// Looks up the head by its print name, with quotes doubled to keep the name inside the
        /// literal. The value is returned from inside the try, and the finally still closes the
        /// connection afterward.
        /// </summary>
        public bool ShowZeroValueInPayslip(string SalaryHeadPrintName)
        {
            DataSet objGetActualDeductionSalaryDataSet = new DataSet();
            try
            {
                OpenConnection();

                String TextCmd = " select IsShowZeroValueInPayslip from proll_Salaryheads where SalaryHeadPrintName='" + (SalaryHeadPrintName ?? "").Replace("'", "''") + "'";

                return SmartOfficePayroll_ExecuteScalarBool(TextCmd,"");
            }
            finally
            {
                objGetActualDeductionSalaryDataSet.Dispose();
                CloseConnection();
            }
        }

        /// <summary>
        /// Lists active employees (RecordStatus=1) whose date of joining falls in PayMonth's
        /// calendar month, each with an HTML description of their fixed earnings. FromDate and
        /// Todate run from day 01 to the month's last day; a February in a leap year gives 01 to
        /// 29.
        /// </summary>
        public List<EmployeeSalaryHeadDetails> GetSalaryHeadDetailsByPayMonth(DateTime PayMonth)
        {
            String FromDate = PayMonth.ToString("yyyy-MM") + "-01";
            String Todate = PayMonth.ToString("yyyy-MM") + "-" + DateTime.DaysInMonth(PayMonth.Year, PayMonth.Month).ToString();

            DataTable EmployeeTable = new DataTable();
            List<EmployeeSalaryHeadDetails> lstEmployeeSalaryHeadDetails = new List<EmployeeSalaryHeadDetails>();
            try
            {
                OpenConnection();

                String TextCmd = @"SELECT Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanyFName, Departments.DepartmentFName, Employees.EmployeeId, Employees.Designation     
                                FROM (Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments 
                                ON Employees.DepartmentId = Departments.DepartmentId where DOJ Between #" + FromDate + "# and #" + Todate + "# and Employees.RecordStatus=1";

                SmartOfficePayroll_FillDataTable(TextCmd,"", EmployeeTable);

                foreach (DataRow dr in EmployeeTable.Rows)
                {
                    EmployeeSalaryHeadDetails objEmployeeSalaryHeadDetails = new EmployeeSalaryHeadDetails()
                    {
                        DepartmentFName = dr["DepartmentFName"].ToString(),
                        EmployeeCode = dr["EmployeeCode"].ToString(),
                        EmployeeId = Convert.ToInt32(dr["EmployeeId"]),
                        EmployeeName = dr["EmployeeName"].ToString(),
                        Designation = dr["Designation"].ToString()

                    };
                    string SalaryHeadDescription = "";
                    // Earnings are matched on SalaryMonthYear equal to PayMonth's own date rather
                    // than the month range, so PayMonth must carry the same day as the stored
                    // rows. One such query runs per employee.
                    String TextCmd1 = @"SELECT PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadName
                                                FROM PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails INNER JOIN PRoll_SalaryHeads 
                                                ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId 
                                                where SalaryMonthYear=#" + PayMonth.ToString("yyyy-MM-dd") + "# and EmployeeId="+Convert.ToString(dr["EmployeeId"]);

                    DataTable SalaryHeadTables = new DataTable();

                    SmartOfficePayroll_FillDataTable(TextCmd1, "", SalaryHeadTables);

                    // Builds Name:Amount<br> pairs in row order, for example
                    // Basic:10000<br>HRA:4000<br>. An employee without matching earnings gets an
                    // empty string.
                    foreach (DataRow dr1 in SalaryHeadTables.Rows)
                        SalaryHeadDescription = SalaryHeadDescription + dr1["SalaryHeadName"].ToString() + ":" + dr1["SalaryHeadAmount"].ToString() + "<br>";

                    objEmployeeSalaryHeadDetails.SalaryHeadDescription = SalaryHeadDescription;
                    lstEmployeeSalaryHeadDetails.Add(objEmployeeSalaryHeadDetails);
                }
            }
            finally { EmployeeTable.Dispose(); CloseConnection(); }


            return lstEmployeeSalaryHeadDetails;
        }
    }

}
