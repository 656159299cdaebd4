/*
 * Builds the DataTable and DataSet results for payroll reports: latest gross and CTC per employee,
 * negative salaries, loan and advance transactions, PF and ESI challans, and the salary payout
 * statement. Each method builds Jet-style SQL by concatenating caller-supplied id lists, filter
 * fragments and dates wrapped in # delimiters. It passes each query with a target table to
 * SmartOfficePayroll_FillDataTable. The DataSet methods add their tables in a fixed order, so
 * callers read them by position. Except for the first two methods, each calls OpenConnection and
 * closes in a finally block, so CloseConnection runs even when a query or date conversion throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Device;
using System.Data.SqlClient;
using MoreLinq;
using System.Data.OleDb;
using System.Data.SqlTypes;
using NCalc;

namespace TorroTec.DataAccessLayer
{
    public partial class RepotManagement : DatabaseGlobal
    {
        /// <summary>
        /// Returns one row per current employee with the newest gross salary and CTC.
        /// FilterExpression, when not blank, is appended after "and" as a raw SQL condition on
        /// Employees. All five output columns are strings, because columns added without a type
        /// default to string.
        /// </summary>
        public DataTable GetEmployeeLatestGrossCTCDetails(string FilterExpression)
        {
            DataTable OutputTable = new DataTable();

            OutputTable.Columns.Add("EmployeeCode");
            OutputTable.Columns.Add("EmployeeName");
            OutputTable.Columns.Add("EffectiveFrom");
            OutputTable.Columns.Add("GrossSalary");
            OutputTable.Columns.Add("CTC");

            DataTable temp = new DataTable();
            string query = "";
            // DOR >= today keeps employees whose DOR is today or later. RecordStatus=1 further
            // restricts the list.
            if (!string.IsNullOrWhiteSpace(FilterExpression))
                query = "Select EmployeeId,EmployeeCode,EmployeeName from Employees where DOR>=#" + DateTime.Now.ToString("yyyy-MM-dd") + "# and RecordStatus=1 and " + FilterExpression;
            else
                query = "Select EmployeeId,EmployeeCode,EmployeeName from Employees where DOR>=#" + DateTime.Now.ToString("yyyy-MM-dd") + "# and RecordStatus=1";


            SmartOfficePayroll_FillDataTable(query, "", temp, "");

            DataTable GrosssCTCList = new DataTable();
            // The whole EmployeesGrossCTC table is loaded once and searched in memory per
            // employee, instead of running one query per employee.
            query = "Select * from EmployeesGrossCTC";

            SmartOfficePayroll_FillDataTable(query, "", GrosssCTCList, "");

            foreach (DataRow dr in temp.Rows)
            {
                string EmployeeId = dr["EmployeeId"].ToString();
                // DataTable.Select filters on this employee and sorts by EffectiveFrom descending,
                // so FirstOrDefault yields the newest row. For example, with rows effective in
                // April of one year and in April of the next, the later row is returned.
                // EmployeeId is inserted unquoted, so it must be numeric text.
                DataRow grossDetails = GrosssCTCList.Select("EmployeeId=" + EmployeeId, "EffectiveFrom desc").FirstOrDefault();

                // Employees with no gross/CTC row at all are left out of the output rather than
                // shown with blanks.
                if (grossDetails != null)
                {
                    OutputTable.Rows.Add(dr["EmployeeCode"].ToString(), dr["EmployeeName"].ToString(), grossDetails["EffectiveFrom"].ToString(), grossDetails["GrossSalary"].ToString(), grossDetails["CTC"].ToString());
                }
            }
            return OutputTable;
        }

        /// <summary>
        /// Returns negative-salary rows whose PayrollMonth lies between FromMonth and ToMonth, both
        /// ends included. The two month strings go straight between # delimiters, so they must
        /// already be in a date form the database accepts. FilterExpression, when not blank, is
        /// appended as an extra condition.
        /// </summary>
        public DataTable GetNegativeSalaryEmployee(string FilterExpression, string FromMonth, string ToMonth)
        {
            // The columns are declared before the fill, and the query selects columns with these
            // names. The result therefore lands in this string-typed schema.
            DataTable OutputTable = new DataTable();

            OutputTable.Columns.Add("EmployeeCode");
            OutputTable.Columns.Add("EmployeeName");
            OutputTable.Columns.Add("PayrollMonth");
            OutputTable.Columns.Add("EmployeeEarningAmount");
            OutputTable.Columns.Add("AdvancePremiumamount");
            DataTable temp = new DataTable();

            string query = "";
            if (!string.IsNullOrWhiteSpace(FilterExpression))
                query = "select PayrollMonth,EmployeeEarningAmount,AdvancePremiumamount,EmployeeCode,EmployeeName from Proll_EmployeeNegativeSalary inner join Employees on Proll_EmployeeNegativeSalary.EmployeeId=Employees.EmployeeId where PayrollMonth between #" + FromMonth + "# and #" + ToMonth + "# and " + FilterExpression;
            else
                query = "select PayrollMonth,EmployeeEarningAmount,AdvancePremiumamount,EmployeeCode,EmployeeName from Proll_EmployeeNegativeSalary inner join Employees on Proll_EmployeeNegativeSalary.EmployeeId=Employees.EmployeeId  where PayrollMonth between #" + FromMonth + "# and #" + ToMonth + "#";

            SmartOfficePayroll_FillDataTable(query, "", OutputTable, "");


            return OutputTable;
        }

        /// <summary>
        /// Returns two tables for the employees in EmployeeIds, a comma-separated id list placed
        /// inside IN (...). Table 0 holds loan recovery rows whose LoanRecoverMontYear falls
        /// between FromDate and ToDate, with loan name, department and category details. Table 1
        /// holds every loan record for those employees, regardless of date.
        /// </summary>
        public DataSet EmployeeLoanTransactionReport(string EmployeeIds, string FromDate, string ToDate)
        {
            DataSet ds = new DataSet();
            DataTable table1 = new DataTable();
            DataTable table2 = new DataTable();
            try
            {
                OpenConnection();
                // The joins are nested in parentheses, one join per level, in the form Jet SQL
                // expects for several INNER JOINs. A recovery row is dropped if its employee,
                // loan, category or department has no match.
                var query = "SELECT PRoll_Loan.LoanName, PRoll_EmployeeLoanPaymentDetails.LoanId, PRoll_EmployeeLoanPaymentDetails.LoanRecoverMontYear, PRoll_EmployeeLoanPaymentDetails.LoanAmountToRecover, PRoll_EmployeeLoanPaymentDetails.LastModifiedDate, PRoll_EmployeeLoanPaymentDetails.EmployeeLoanId, Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, Employees.EmployementType, Employees.Grade, Employees.Team, Employees.Location, Employees.DOB, Employees.FatherName, Employees.Gender, Departments.DepartmentSName, Categories.CategorySName FROM (((PRoll_EmployeeLoanPaymentDetails INNER JOIN Employees ON PRoll_EmployeeLoanPaymentDetails.EmployeeId = Employees.EmployeeId) INNER JOIN PRoll_Loan ON PRoll_EmployeeLoanPaymentDetails.LoanId = PRoll_Loan.LoanId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId    where LoanRecoverMontYear between #" + FromDate + "# and  #" + ToDate + "# and Employees.EmployeeId in (" + EmployeeIds + ")";

                SmartOfficePayroll_FillDataTable(query, "", table1, "");

                query = "SELECT PRoll_EmployeeLoan.* FROM PRoll_EmployeeLoan INNER JOIN Employees ON PRoll_EmployeeLoan.EmployeeId = Employees.EmployeeId where  Employees.EmployeeId in (" + EmployeeIds + ")";

                SmartOfficePayroll_FillDataTable(query, "", table2, "");

                ds.Tables.Add(table1);
                ds.Tables.Add(table2);

            }
            finally
            {
                CloseConnection();
            }



            return ds;
        }
        /// <summary>
        /// Returns three tables for the advances that are still being recovered on or after
        /// FromDate. The qualifying advances are chosen in memory first, then their ids drive the
        /// later queries.
        /// </summary>
        public DataSet AdvanceSummaryReport(string EmployeeIds, string FromDate, string ToDate)
        {
            DataSet TransactionDs = new DataSet();
            try
            {
                OpenConnection();
                DataTable table1 = new DataTable();
                DataTable table2 = new DataTable();
                DataTable table3 = new DataTable();


                // Convert.ToDateTime throws on an unparsable FromDate. Because this runs inside
                // the try, the connection is still closed.
                DateTime BeginDate = Convert.ToDateTime(FromDate);

                DataTable EmployeeAdvanceDetails = new DataTable();
                // Loads every advance of the selected employees so the recovery end date can be
                // worked out in code.
                string query = "Select * from PRoll_EmployeeAdvance where  EmployeeId in(" + EmployeeIds + ")";

                SmartOfficePayroll_FillDataTable(query, "", EmployeeAdvanceDetails, "");

                string EmployeeAdvanceId = "";
                foreach (DataRow dr in EmployeeAdvanceDetails.Rows)
                {
                    DateTime RecoverFrom = Convert.ToDateTime(dr["RecoverFrom"]);
                    Int32 NoOfInstallement = Convert.ToInt32(dr["NoOfInstallement"]);
                    Int32 EmpAdvance = Convert.ToInt32(dr["EmployeeAdvanceId"]);

                    // The recovery end is the start month plus the number of installments. For
                    // example, RecoverFrom in January with 6 installments gives RecoverTo in July
                    // of the same year. With FromDate in March the advance is kept; with FromDate
                    // in August it is dropped.
                    DateTime RecoverTo = RecoverFrom.AddMonths(NoOfInstallement);

                    if (RecoverTo >= BeginDate)
                        EmployeeAdvanceId += EmpAdvance.ToString() + ",";
                }

                // Cuts the trailing comma left by the loop, so "5,9," becomes "5,9".
                if (EmployeeAdvanceId.EndsWith(",")) EmployeeAdvanceId = EmployeeAdvanceId.Remove(EmployeeAdvanceId.LastIndexOf(","));
                // When no advance qualifies, "0" keeps the IN list syntactically valid, so the
                // queries still run and match only an id of 0.
                if (string.IsNullOrWhiteSpace(EmployeeAdvanceId)) EmployeeAdvanceId = "0";

                string condition = "EmployeeAdvanceId in (" + EmployeeAdvanceId + ")";

                // Table 0 holds the qualifying advances joined to employee, advance type, company,
                // department and category. An advance whose employee lacks any of these matches is
                // dropped by the inner joins.
                query = "SELECT Employees.EmployeeCode, Employees.EmployeeName, PRoll_EmployeeAdvance.EmployeeId, Employees.DepartmentId, Employees.Designation, Employees.EmployementType, Employees.FatherName, Employees.DOB, Employees.Location, Employees.Grade, Employees.Team, PRoll_Advance.AdvanceId, PRoll_Advance.AdvanceName, PRoll_Advance.AdvanceCode, PRoll_EmployeeAdvance.IssueDate, PRoll_EmployeeAdvance.PrincipalAmount, PRoll_EmployeeAdvance.RateOfInterest, PRoll_EmployeeAdvance.RecoverFrom, PRoll_EmployeeAdvance.IsNoToRecover, PRoll_EmployeeAdvance.LumpSum, PRoll_EmployeeAdvance.LastModifiedOn, PRoll_EmployeeAdvance.LastModifiedBy, PRoll_EmployeeAdvance.NoOfInstallement, PRoll_EmployeeAdvance.Remarks, Companies.CompanySName, Categories.CategorySName, Departments.DepartmentSName, EmployeeAdvanceId  FROM ((((Employees INNER JOIN PRoll_EmployeeAdvance ON Employees.EmployeeId = PRoll_EmployeeAdvance.EmployeeId) INNER JOIN PRoll_Advance ON PRoll_EmployeeAdvance.AdvanceId = PRoll_Advance.AdvanceId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId where  " + condition;

                SmartOfficePayroll_FillDataTable(query, "", table1, "");

                // Table 1 holds the actual recovered amounts for all of the employees' advances.
                // It is filtered by employee, not by the qualifying advance ids.
                query = "SELECT EmployeeId, AdvanceId,RecoverMontYear,AmountRecovered  FROM PRoll_ActualEmployeeAdvancePaymentDetails where EmployeeId in (" + EmployeeIds + ")";

                SmartOfficePayroll_FillDataTable(query, "", table2, "");

                DataTable EmployeeAdvanceDetailsList1 = new DataTable();

                // Table 2 holds the scheduled installments already marked recovered, limited to
                // the qualifying advances.
                query = "SELECT *  FROM PRoll_EmployeeAdvancePaymentDetails where IsRecovered=1 and " + condition;
                SmartOfficePayroll_FillDataTable(query, "", EmployeeAdvanceDetailsList1, "");


                TransactionDs.Tables.Add(table1);
                TransactionDs.Tables.Add(table2);
                TransactionDs.Tables.Add(EmployeeAdvanceDetailsList1);
            }
            finally
            {
                CloseConnection();
            }

            return TransactionDs;
        }

        /// <summary>
        /// Returns two tables for the listed employees. Table 0 holds advance installments due
        /// between FromDate and ToDate. Table 1 holds every advance record joined to Employees.
        /// Each table also gets the employees' master details appended.
        /// </summary>
        public DataSet EmployeeAdvanceTransactionReport(string EmployeeIds, string FromDate, string ToDate)
        {


            DataSet ds = new DataSet();
            DataTable TransactionDetails = new DataTable();
            DataTable EmployeeAdvanceDetailsList = new DataTable();
            DataTable table1 = new DataTable();
            try
            {
                OpenConnection();
                // table1 holds the employee master details with department and category names. It
                // is never added to the DataSet on its own and is only merged into the two result
                // tables.
                var query = "select EmployeeId,EmployeeCode,EmployeeName,FatherName,DOB,Gender,Grade,Team,Location,EmployementType,Designation,DepartmentSName,CategorySName FROM (  Employees INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId ) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId  where EmployeeId in (" + EmployeeIds + ")";
                SmartOfficePayroll_FillDataTable(query, "", table1, "");
                query = "SELECT PRoll_Advance.AdvanceId, PRoll_Advance.AdvanceName, PRoll_EmployeeAdvancePaymentDetails.RecoverMontYear, PRoll_EmployeeAdvancePaymentDetails.AmountToRecover, PRoll_EmployeeAdvancePaymentDetails.LastModifiedDate, PRoll_EmployeeAdvancePaymentDetails.EmployeeAdvanceId, PRoll_EmployeeAdvancePaymentDetails.IsRecoveredInFullSettlement, Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, Employees.Gender, Employees.FatherName, Employees.DOB, Employees.Location, Employees.Grade, Employees.Team, Employees.EmployementType, Categories.CategorySName, Departments.DepartmentSName FROM (((PRoll_EmployeeAdvancePaymentDetails INNER JOIN Employees ON PRoll_EmployeeAdvancePaymentDetails.EmployeeId = Employees.EmployeeId) INNER JOIN PRoll_Advance ON PRoll_EmployeeAdvancePaymentDetails.AdvanceId = PRoll_Advance.AdvanceId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where PRoll_EmployeeAdvancePaymentDetails.RecoverMontYear between #" + FromDate + "# and #" + ToDate + "#  and PRoll_EmployeeAdvancePaymentDetails.EmployeeId in (" + EmployeeIds + ")";
                SmartOfficePayroll_FillDataTable(query, "", TransactionDetails, "");
                query = "SELECT * FROM   PRoll_EmployeeAdvance INNER JOIN   Employees ON PRoll_EmployeeAdvance.EmployeeId = Employees.EmployeeId where PRoll_EmployeeAdvance.EmployeeId in (" + EmployeeIds + ")";
                SmartOfficePayroll_FillDataTable(query, "", EmployeeAdvanceDetailsList, "");
                // Neither table has a primary key, so Merge appends table1's rows as extra rows
                // and adds any columns the target lacks. Each listed employee therefore appears
                // once more with empty advance columns, even when that employee has no
                // installments in the range.
                TransactionDetails.Merge(table1);
                ds.Tables.Add(TransactionDetails);
                EmployeeAdvanceDetailsList.Merge(table1);
                ds.Tables.Add(EmployeeAdvanceDetailsList);
            }
            finally
            {
                CloseConnection();
            }
            return ds;
        }


        /// <summary>
        /// Returns the data for a PF challan for one salary month. Table 0 holds PF-enrolled active
        /// employees, table 1 the PF deduction amounts, table 2 the attendance days, and table 3
        /// all companies. SalaryMonth must parse as a date.
        /// </summary>
        public DataSet PFChallan(string EmployeeIds, string SalaryMonth)
        {
            PRoll_MonthManagement Obj = new PRoll_MonthManagement();


            // GetPayrollMonthBeginDate returns the begin date as a string, which is placed as-is
            // inside the # delimiters of the employee query. This call and the date conversion run
            // before the try, so a bad SalaryMonth throws before any connection is opened.
            string SalBeginDate = Obj.GetPayrollMonthBeginDate(Convert.ToDateTime(SalaryMonth));



            DataSet ds = new DataSet();

            // A blank id list returns a DataSet with no tables at all, so callers must check the
            // table count before indexing.
            if (string.IsNullOrWhiteSpace(EmployeeIds)) return ds;

            try
            {
                OpenConnection();
                DataTable table1 = new DataTable();
                DataTable table2 = new DataTable();
                // Employees whose DOR is earlier than the payroll month's begin date are excluded.
                // Only employees with ISPFNo=1 and RecordStatus=1 are listed.
                var query = "select EmployeeId,CompanyId,PFNo,Status,EmployeeCode,EmployeeName,UANNo,FatherName,HusbandName,DOR,DOJ,DateOfJoiningPF,DateOfExitPF,IsInternationalWorker,ReasonForLeaving,DOB,Gender  from Employees where EmployeeId in (" + EmployeeIds + ") and DOR>=#" + SalBeginDate + "# and ISPFNo=1 and RecordStatus=1";

                SmartOfficePayroll_FillDataTable(query, "", table1, "");

                // Amounts must match SalaryMonthYear exactly, so SalaryMonth has to be the same
                // day the deductions were stored under. RefundOfAdvance is a constant 0 column.
                // The Arrear* aliases give the supplementary PF columns the names the challan
                // layout uses.
                query = "select EmployeeId,PFGrossAmount,EmployerPFGross,PF_EmployeePFAmount,PFEmployeerPensionFundAmount,PFEmployeerPFAmount, PF_EmployeeVolPFAmount ,AccNo2Amount,AccNo21Amount,AccNo22Amount,GrossSalaryChallan,EmprPFContri,EPF_EPS_DiffContri,0 as RefundOfAdvance,ArrearPFGrossAmount as ArrearEPFWage,SupplementaryEmployeePFAmount as ArrearEPFEEShare,SupplementaryEmployerPFAmount as ArrearEPFERShare,SupplementaryEmployerPensionFundPFAmount as ArrearEPSShare  from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId in (" + EmployeeIds + ") and SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#";

                SmartOfficePayroll_FillDataTable(query, "", table2, "");

                DataTable table3 = new DataTable();
                query = "select EmployeeId,SalaryMonthYear,SalaryPayDays,PresentDays,SalaryCalendarDays,AbsentDays  from PRoll_EmployeeActualPresentDays where EmployeeId in (" + EmployeeIds + ") and SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#";

                SmartOfficePayroll_FillDataTable(query, "", table3, "");

                DataTable table4 = new DataTable();
                // Every company is loaded, not only those of the listed employees. The caller
                // matches rows through CompanyId.
                query = "select * from companies   ";

                SmartOfficePayroll_FillDataTable(query, "", table4, "");

                ds.Tables.Add(table1);
                ds.Tables.Add(table2);

                ds.Tables.Add(table3);

                ds.Tables.Add(table4);
            }
            finally
            {
                CloseConnection();
            }
            return ds;

        }

        /// <summary>
        /// Returns three tables for a supplementary PF challan: PF-enrolled employees, the arrear
        /// amounts recorded for the month, and all companies at index 2. Unlike PFChallan, the DOR
        /// cut-off is SalaryMonth itself and there is no RecordStatus filter.
        /// </summary>
        public DataSet PFSupplemetaryChallanReport(string EmployeeIds, string SalaryMonth)
        {
            DataSet ds = new DataSet();
            try
            {
                OpenConnection();
                DataTable table1 = new DataTable();
                DataTable table2 = new DataTable();
                DataTable table4 = new DataTable();
                var query = "select EmployeeId,CompanyId,PFNo,Status,EmployeeCode,EmployeeName,UANNo,FatherName,HusbandName,DOR,DOJ,DateOfJoiningPF,DateOfExitPF,ReasonForLeaving,DOB,Gender  from Employees where EmployeeId in (" + EmployeeIds + ") and DOR>=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and ISPFNo=1";

                SmartOfficePayroll_FillDataTable(query, "", table1, "");

                // Arrear rows are matched on PayrollMonth equal to SalaryMonth formatted as
                // yyyy-MM-dd.
                query = "select *  from PRoll_EmployeeArrearAmount where EmployeeId in (" + EmployeeIds + ") and PayrollMonth=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#";

                SmartOfficePayroll_FillDataTable(query, "", table2, "");

                query = "select * from companies   ";

                SmartOfficePayroll_FillDataTable(query, "", table4, "");

                ds.Tables.Add(table1);
                ds.Tables.Add(table2);

                ds.Tables.Add(table4);
            }
            finally
            {
                CloseConnection();
            }
            return ds;

        }
        /// <summary>
        /// Uses the same employee and company queries as PFSupplemetaryChallanReport. The middle
        /// table instead takes the supplementary PF shares from the monthly deduction rows.
        /// Companies are at index 2.
        /// </summary>
        public DataSet SupplimentryPFReport(string EmployeeIds, string SalaryMonth)
        {
            DataSet ds = new DataSet();
            try
            {
                OpenConnection();
                DataTable table1 = new DataTable();
                DataTable table2 = new DataTable();
                DataTable table4 = new DataTable();
                var query = "select EmployeeId,CompanyId,PFNo,Status,EmployeeCode,EmployeeName,UANNo,FatherName,HusbandName,DOR,DOJ,DateOfJoiningPF,DateOfExitPF,ReasonForLeaving,DOB,Gender  from Employees where EmployeeId in (" + EmployeeIds + ") and DOR>=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and ISPFNo=1";

                SmartOfficePayroll_FillDataTable(query, "", table1, "");


                query = "SELECT PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear, PRoll_ActualEmployeePF_ESI_PT_Deductions.SupplementaryEmployeePFAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.SupplementaryEmployerPFAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.SupplementaryEmployerPensionFundPFAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.EmprPFContri, PRoll_ActualEmployeePF_ESI_PT_Deductions.EPF_EPS_DiffContri  FROM PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId in (" + EmployeeIds + ") and SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#";

                SmartOfficePayroll_FillDataTable(query, "", table2, "");


                query = "select * from companies   ";

                SmartOfficePayroll_FillDataTable(query, "", table4, "");

                ds.Tables.Add(table1);
                ds.Tables.Add(table2);

                ds.Tables.Add(table4);
            }
            finally
            {
                CloseConnection();
            }
            return ds;

        }

        /// <summary>
        /// Builds the salary payout statement for one payroll month. It returns five tables: 0 net
        /// pay joined to account details, 1 paid FBP proofs, 2 expense claims paid in salary, 3
        /// non-void bank transfers, and 4 independent earnings. CompanyFilterExpression is always
        /// appended after "and", so it must be a non-empty SQL condition on Employees.
        /// </summary>
        public DataSet GetEmployeePayOutStatement(string PayrollMonth, string ModeOfPayment,string CompanyFilterExpression)
        {
            DataSet ds = new DataSet();
            try
            {
                OpenConnection();
                string query = "";

                DataTable dtEarninngs = new DataTable();
                // Current-month pay is included only when NetEarning is positive, the salary is
                // not stopped (0 or null), and the employee has no hold row for this month.
                query = "SELECT PRoll_EmployeeNetEarnings.*  from PRoll_EmployeeNetEarnings where PayrollMonth=#" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "# and NetEarning>0  and (IsSalaryOnStop=0 or IsSalaryOnStop is null) and EmployeeId not in (Select EmployeeId from PRoll_HoldEmployeesSalary where  HoldPayrollMonth=#" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "#)";

                SmartOfficePayroll_FillDataTable(query, "", dtEarninngs, "");

                // Adds salaries held in earlier months and released by bank transfer in this
                // month. The condition PayrollMonth=HoldPayrollMonth picks the earnings row of the
                // month that was held.
                query = "SELECT PRoll_EmployeeNetEarnings.*  from PRoll_EmployeeNetEarnings inner join PRoll_HoldEmployeesSalary on PRoll_EmployeeNetEarnings.EmployeeId=PRoll_HoldEmployeesSalary.EmployeeId    where ReleasePayrollMonth=#" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "# and ReleaseMode='BankTransfer'  and PayrollMonth=HoldPayrollMonth";
                DataTable dtHoldedSalary = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", dtHoldedSalary, "");
                // With no primary key, Merge appends the released rows after the current ones. An
                // employee can therefore appear twice, once for this month and once for a released
                // month.
                dtEarninngs.Merge(dtHoldedSalary);



                // ModeOfPayment only chooses the query shape. For BankTransfer the inner join to
                // PRoll_FinancialInstitution drops employees without an institution. Otherwise
                // constant placeholders keep the same column names, so the join below works for
                // both shapes.
                if (ModeOfPayment == "BankTransfer")
                    query = "SELECT Employees.BankAccountNumber, PRoll_FinancialInstitution.FinancialInstitutionId,PRoll_FinancialInstitution.IFSCCode as FinancialInstitutionIFSCCode, PRoll_FinancialInstitution.FinancialInstitutionName, Employees.EmployeeName, Employees.EmployeeCode,Employees.IFSCCode as EmployeeIFSCCode, Companies.CompanySName, Departments.DepartmentSName, Employees.ModeOfPayment, Employees.EmployeeId FROM ((Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_FinancialInstitution ON Employees.FinancialInstitutionId = PRoll_FinancialInstitution.FinancialInstitutionId where Employees.RecordStatus=1 and " + CompanyFilterExpression;
                else
                    query = "SELECT Employees.BankAccountNumber,0 as FinancialInstitutionId,'' as FinancialInstitutionIFSCCode,'' as FinancialInstitutionName,  Employees.EmployeeName, Employees.EmployeeCode,'' as EmployeeIFSCCode, Companies.CompanySName, Departments.DepartmentSName, Employees.ModeOfPayment, Employees.EmployeeId FROM (Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where Employees.RecordStatus=1 and " + CompanyFilterExpression;

                DataTable dtEmployeeAccount = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", dtEmployeeAccount, "");

                DataTable dtEarningandFinancialInstitude = new DataTable();
                // This is an inner join on EmployeeId, so earnings rows with no matching account
                // row are dropped. NetEarning is kept as the raw column value, while the other
                // fields become strings.
                var OutputTable = (from table1 in dtEarninngs.AsEnumerable()
                                   join table2 in dtEmployeeAccount.AsEnumerable() on table1["EmployeeId"] equals table2["EmployeeId"]
                                   select new
                                   {
                                       EmployeeNetEarningId = Convert.ToInt32(table1["EmployeeNetEarningId"]),
                                       EmployeeId = Convert.ToInt32(table1["EmployeeId"]),
                                       PayrollMonth = Convert.ToDateTime(table1["PayrollMonth"]),
                                       NetEarning = table1["NetEarning"],
                                       BankAccountNumber = table2["BankAccountNumber"].ToString(),
                                       FinancialInstitutionIFSCCode = table2["FinancialInstitutionIFSCCode"].ToString(),
                                       EmployeeIFSCCode = table2["EmployeeIFSCCode"].ToString(),
                                       FinancialInstitutionId = table2["FinancialInstitutionId"].ToString(),
                                       FinancialInstitutionName = table2["FinancialInstitutionName"].ToString(),
                                       IsPaidByCash = table1["IsPaidByCash"].ToString(),
                                       IsPaidByBankTransfer = table1["IsPaidByBankTransfer"].ToString(),
                                       IsPaidByCheque = table1["IsPaidByCheque"].ToString(),
                                       ChequeNumber = table1["ChequeNumber"].ToString(),
                                       EmployeeName = table2["EmployeeName"].ToString(),
                                       EmployeeCode = table2["EmployeeCode"].ToString(),
                                       CompanySName = table2["CompanySName"].ToString(),
                                       DepartmentSName = table2["DepartmentSName"].ToString(),
                                       ModeOfPayment = table2["ModeOfPayment"].ToString(),
                                   });

                if(OutputTable!=null)
                dtEarningandFinancialInstitude = OutputTable.ToDataTable();

                query = "select * from PRoll_FBPEmployeeProfSubmissionDetails where PaidInMonth= #" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "# and IsApproved='true'";
                DataTable dtFBPDetails = new DataTable();
                // The query text names PRoll_FBPEmployeeProfSubmissionDetails, but Replace swaps
                // in PRoll_FBPMonthlyPaidProofDetails, so only that table is read. The conditions
                // are PaidInMonth and IsApproved='true'.
                SmartOfficePayroll_FillDataTable(query.Replace("PRoll_FBPEmployeeProfSubmissionDetails", "PRoll_FBPMonthlyPaidProofDetails"), "", dtFBPDetails, "");

                // Includes only approved claims whose sub-category has IsPaidInSalary=1 for this
                // payroll month.
                query = "select PRoll_EmployeeExpenseClaim.*,PRoll_ExpenseSubCategory.IsPaidInSalary from PRoll_EmployeeExpenseClaim inner join PRoll_ExpenseSubCategory on PRoll_EmployeeExpenseClaim.ExpenseSubCategoryId=PRoll_ExpenseSubCategory.ExpenseSubCategoryId  where IsPaidInSalary=1 and   PayrollMonth= #" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "# and IsApproved='true'";
                DataTable table3 = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", table3, "");

                // Voided transfers are excluded, so the table reflects only transfers still in
                // effect for the month.
                query = "select * from PRoll_BankTransferDetails where PayrollMonth=#" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "# and IsVoidTransfer=0";
                DataTable table4 = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", table4, "");

                query = "select * from Proll_EmployeeIndependentEarnings where PayrollMonth=#" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "#";
                DataTable table5 = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", table5, "");

                ds.Tables.Add(dtEarningandFinancialInstitude);
                ds.Tables.Add(dtFBPDetails);
                ds.Tables.Add(table3);
                ds.Tables.Add(table4);
                ds.Tables.Add(table5);
            }
            finally
            {
                CloseConnection();
            }
            return ds;
        }


        /// <summary>
        /// Returns the data for an ESI challan. Table 0 holds ESI-enrolled employees, table 1 the
        /// ESI gross and both contributions for SalaryMonth, table 2 the pay days, and table 3 all
        /// companies.
        /// </summary>
        public DataSet ESIChallan(string EmployeeIds, string SalaryMonth)
        {
            DataSet ds = new DataSet();
            try
            {
                OpenConnection();
                // The DOR cut-off is one month before SalaryMonth. For a salary month starting the
                // first of May, anyone with DOR on or after the first of April is still listed.
                // There is no RecordStatus filter here.
                var salarymonth = Convert.ToDateTime(SalaryMonth).AddMonths(-1);
                string query = "select EmployeeId,CompanyId,ESINo,Status,EmployeeName,FatherName,HusbandName,DOR,DateOfJoiningPF,DateOfExitPF,ReasonForLeaving,DOB,Gender  from Employees where EmployeeId in (" + EmployeeIds + ") and DOR>=#" + salarymonth.ToString("yyyy-MM-dd") + "# and ISESINo=1";

                DataTable table1 = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", table1, "");


                // Amounts must match SalaryMonthYear exactly, while the employee filter uses the
                // earlier cut-off date. An employee can therefore appear in table 0 with no row in
                // table 1.
                query = "select EmployeeId,ESIGrossAmount,EmployeeESIAmount,EmployerESIAmount,SalaryMonthYear  from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId in (" + EmployeeIds + ") and SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#";

                DataTable table2 = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", table2, "");

                query = "select EmployeeId,SalaryPayDays  from PRoll_EmployeeActualPresentDays where EmployeeId in (" + EmployeeIds + ") and SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#";

                DataTable table3 = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", table3, "");

                query = "select * from companies ";

                DataTable table4 = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", table4, "");

                ds.Tables.Add(table1);
                ds.Tables.Add(table2);
                ds.Tables.Add(table3);
                ds.Tables.Add(table4);
            }
            finally
            {
                CloseConnection();
            }

            return ds;

        }


        /// <summary>
        /// Has the same shape as ESIChallan, but table 1 carries the supplementary ESI amounts,
        /// renamed SuppEmployeeESIAmount and SuppEmployerESIAmount, in place of the regular
        /// contributions.
        /// </summary>
        public DataSet ESISuppChallan(string EmployeeIds, string SalaryMonth)
        {
            DataSet ds = new DataSet();
            try
            {
                OpenConnection();
                // As in ESIChallan, employees with DOR within the month before SalaryMonth stay in
                // the list.
                var salarymonth = Convert.ToDateTime(SalaryMonth).AddMonths(-1);
                string query = "select EmployeeId,CompanyId,ESINo,Status,EmployeeName,FatherName,HusbandName,DOR,DateOfJoiningPF,DateOfExitPF,ReasonForLeaving,DOB,Gender  from Employees where EmployeeId in (" + EmployeeIds + ") and DOR>=#" + salarymonth.ToString("yyyy-MM-dd") + "# and ISESINo=1";

                DataTable table1 = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", table1, "");


                query = "select EmployeeId,ESIGrossAmount,SupplementaryEmployeeESIAmount as 'SuppEmployeeESIAmount',SupplementaryEmployerESIAmount as 'SuppEmployerESIAmount',SalaryMonthYear   from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId in (" + EmployeeIds + ") and SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#";

                DataTable table2 = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", table2, "");

                query = "select EmployeeId,SalaryPayDays  from PRoll_EmployeeActualPresentDays where EmployeeId in (" + EmployeeIds + ") and SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#";

                DataTable table3 = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", table3, "");

                query = "select * from companies ";

                DataTable table4 = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", table4, "");

                ds.Tables.Add(table1);
                ds.Tables.Add(table2);
                ds.Tables.Add(table3);
                ds.Tables.Add(table4);
            }
            finally
            {
                CloseConnection();
            }

            return ds;

        }
    }
}
