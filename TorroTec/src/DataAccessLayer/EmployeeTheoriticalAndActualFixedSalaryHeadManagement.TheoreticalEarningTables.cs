/*
 * Reads planned fixed earning and deduction rows, and arrear amounts, for one salary structure and
 * month, each row joined with employee, category, company and department details. Each method
 * opens the shared connection and builds its SQL text from the structure id, the month written as
 * a yyyy-MM-dd date literal and an optional caller filter. It fills tables through the base-class
 * fill helpers and closes the connection in a finally block, so the connection is closed even when
 * a query throws. The data set method bundles structure heads, earnings and deductions into three
 * tables in a fixed order.
 */
using System;
using System.Data;
using System.Data.SqlClient;



namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeTheoriticalAndActualFixedSalaryHeadManagement : DatabaseGlobal
    {   
		//==========================================================================
        public DataTable GetEmployeeTheoriticalFixedEarningDataTable(int SalaryStructureId, DateTime SalaryMonthYear, string FilterExpression)
		{
			// Returns the planned earning rows for every employee on the structure in the given
			// month, one row per employee and head, or an empty table when nothing matches.
			DataTable dt=new DataTable();
			// The finally block pairs this OpenConnection with a close, whether the fill succeeds
			// or throws.
			try
			{
				OpenConnection();
				string SelectQuery = "";
				
				// The two branches differ only at the end. A non-blank filter is added to the
				// where clause after " and ", exactly as written, so it must be a valid condition
				// over the joined tables' columns. A null, empty or whitespace filter takes this
				// first branch and adds nothing.
				if(string.IsNullOrWhiteSpace(FilterExpression))
					SelectQuery = "SELECT PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeFixedEarningSalaryRateDetailsId, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId, Employees.CompanyId, Employees.DepartmentId, Employees.CategoryId, Employees.DOJ, Categories.CategoryName, Categories.CategorySName, Companies.CompanySName, Departments.DepartmentSName, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryMonthYear, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName FROM PRoll_SalaryHeads INNER JOIN ((((PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails INNER JOIN Employees ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) ON PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId "+ 
					" Where SalaryStructureId=" + SalaryStructureId.ToString() + " and SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#";
				else
					SelectQuery = "SELECT PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeFixedEarningSalaryRateDetailsId, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId, Employees.CompanyId, Employees.DepartmentId, Employees.CategoryId, Employees.DOJ, Categories.CategoryName, Categories.CategorySName, Companies.CompanySName, Departments.DepartmentSName, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryMonthYear, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName FROM PRoll_SalaryHeads INNER JOIN ((((PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails INNER JOIN Employees ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) ON PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId "+ 
					" Where SalaryStructureId=" + SalaryStructureId.ToString() + " and SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "# and " + FilterExpression;
				
				
				// Because every join is an inner join, a rate row is left out when its employee,
				// category, company, department or salary head record is missing.
				SmartOfficePayroll_FillDataTable(SelectQuery, "", dt, "");
			}
			finally { CloseConnection(); }
			
			// An exception from the fill leaves the method before this return, after the
			// connection has been closed.
			return dt;
        }
        //=========================================================================
        public DataSet GetEmployeeTheoriticalFixedEarningDataSet(int SalaryStructureId, DateTime SalaryMonthYear, string FilterExpression)
        {
            // Returns three tables in a fixed order that callers read by position: 0 is the
            // structure heads, 1 the earnings and 2 the deductions.
            DataSet ds = new DataSet();
            try
            {
                OpenConnection();
                // Starts empty and is replaced by the structure-head table read further down.
                DataTable dt = new DataTable();
                DataTable dtEFEsrd = new DataTable();
                DataTable dtEFDr = new DataTable();
                string SelectQuery = "";

                    // Same earning query as the DataTable method, plus employee code and name.
                    // Here a conditional appends the filter instead of two branches, and a blank
                    // filter again adds nothing.
                    SelectQuery = "SELECT EmployeeFixedEarningSalaryRateDetailsId, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.CompanyId, Employees.DepartmentId, Employees.CategoryId, Employees.DOJ, Categories.CategoryName, Categories.CategorySName, Companies.CompanySName, Departments.DepartmentSName, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryMonthYear, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName FROM PRoll_SalaryHeads INNER JOIN ((((PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails INNER JOIN Employees ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) ON PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId "+
                    " where SalaryStructureId=" + SalaryStructureId.ToString() + " and SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#" + (string.IsNullOrWhiteSpace(FilterExpression) ? "" : " and " + FilterExpression);
                // Earning rows go into dtEFEsrd, which becomes table 1 of the data set.
                SmartOfficePayroll_FillDataTable(SelectQuery, "", dtEFEsrd, "");
                // get deduction salary details
                    SelectQuery = "SELECT PRoll_EmployeeTheoriticalFixedDeductionRates.EmployeeFixedDeductionRateId, PRoll_EmployeeTheoriticalFixedDeductionRates.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.CompanyId, Employees.DepartmentId, Employees.CategoryId, Employees.DOJ, Categories.CategoryName, Categories.CategorySName, Companies.CompanySName, Departments.DepartmentSName, PRoll_EmployeeTheoriticalFixedDeductionRates.SalaryMonthYear, PRoll_EmployeeTheoriticalFixedDeductionRates.SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName FROM PRoll_SalaryHeads INNER JOIN ((((PRoll_EmployeeTheoriticalFixedDeductionRates INNER JOIN Employees ON PRoll_EmployeeTheoriticalFixedDeductionRates.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) ON PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeTheoriticalFixedDeductionRates.SalaryHeadId  "+
                    " where SalaryStructureId=" + SalaryStructureId.ToString() + " and SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#" + (string.IsNullOrWhiteSpace(FilterExpression) ? "" : " and " + FilterExpression);
                // The deduction query mirrors the earning one over the deduction rate table, with
                // the same structure, month and filter. Both tables therefore share column names
                // and can be read with the same field names.
                SmartOfficePayroll_FillDataTable(SelectQuery, "", dtEFDr, "");
                //======================
                EmployeeManagement EmpMgmt = new EmployeeManagement();
                // The structure heads are read through EmployeeManagement while this class's
                // connection is still open, with the month passed as text rather than as a date.
                dt = EmpMgmt.GetSalaryStructureHeadsDataTable(SalaryStructureId, SalaryMonthYear.ToString("yyyy-MM-d"), true);
                // The order of these Add calls sets the table indexes. Reordering them changes
                // what callers find at 0, 1 and 2.
                ds.Tables.Add(dt);
                ds.Tables.Add(dtEFEsrd);
                ds.Tables.Add(dtEFDr);
            }
            finally { CloseConnection(); }
            return ds;
        }
        /// <summary>
        /// Returns arrear amounts whose PayrollMonth equals the given month for the structure, each
        /// row with the employee's code, name, joining date and ids and the salary head name.
        /// </summary>
        public DataTable GetEmployeeArrearSalaryRateDetailsDataTable(int SalaryStructureId, DateTime SalaryMonthYear, string FilterExpression)
        {
            DataSet ds = new DataSet();
            try
            {
                OpenConnection();
                string SelectQuery = "";
                // The same filter rule applies as above: non-blank text is appended after " and ",
                // and blank text adds nothing.
                if(string.IsNullOrWhiteSpace(FilterExpression))
                {
                    // Unlike the rate queries, the month condition here is on PayrollMonth rather
                    // than SalaryMonthYear, and salary heads are joined last. The inner joins also
                    // drop arrear rows that lack a matching employee, company, category,
                    // department or head.
                    SelectQuery = "SELECT Employees.EmployeeCode, Employees.EmployeeName, Employees.DOJ, Employees.CompanyId, Employees.DepartmentId, Employees.CategoryId, PRoll_EmployeeArrearAmount.EmployeeId, PRoll_EmployeeArrearAmount.ArrearRefMonth, PRoll_EmployeeArrearAmount.ArrearAmount, PRoll_EmployeeArrearAmount.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName FROM ((((PRoll_EmployeeArrearAmount INNER JOIN Employees ON PRoll_EmployeeArrearAmount.EmployeeId = Employees.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeArrearAmount.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId  "+
                        " where PayrollMonth=#" + SalaryMonthYear.ToString("yyyy-MM-dd")  + "# and SalaryStructureId=" + SalaryStructureId.ToString();
                }
                else
                {
                    SelectQuery = "SELECT Employees.EmployeeCode, Employees.EmployeeName, Employees.DOJ, Employees.CompanyId, Employees.DepartmentId, Employees.CategoryId, PRoll_EmployeeArrearAmount.EmployeeId, PRoll_EmployeeArrearAmount.ArrearRefMonth, PRoll_EmployeeArrearAmount.ArrearAmount, PRoll_EmployeeArrearAmount.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName FROM ((((PRoll_EmployeeArrearAmount INNER JOIN Employees ON PRoll_EmployeeArrearAmount.EmployeeId = Employees.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeArrearAmount.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId  "+
                        " where PayrollMonth=#" + SalaryMonthYear.ToString("yyyy-MM-dd")  + "# and SalaryStructureId=" + SalaryStructureId.ToString() + " and " +FilterExpression;
                }
                // The result is filled into a data set rather than a table, and the method hands
                // back its first table.
                SmartOfficePayroll_FillDataset(SelectQuery, "", ds, "");
            }
            finally { ds.Dispose();  CloseConnection(); }

            // Reads table 0 after the finally block has run. If the fill added no table, this
            // index throws IndexOutOfRangeException.
            return ds.Tables[0];
        }
    }
}
