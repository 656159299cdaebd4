/*
 * Reads one payroll month's processed salary figures for a filtered set of employees and returns
 * them as a DataSet of 21 tables in a fixed order. GetEmployeeActualFixedSalaryRateDetailsDataSet
 * first turns the salary structure and hold-salary switches into WHERE fragments. It then builds
 * SQL text with the caller's filter and the month spliced in and hands each text to
 * SmartOfficePayroll_FillDataTable together with the DataTable to fill. When
 * DatabaseGlobal.DatabaseType is "SQL Server", employee and payroll rows are narrowed first
 * through common table expressions; otherwise the filter is appended to joins on the base tables.
 * Present days, taxable FBP, FBP proofs and expense claims are read the same way for both database
 * types, after which every declared table is added to the DataSet by position.
 */
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;




namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeTheoriticalAndActualFixedSalaryHeadManagement : DatabaseGlobal
    {
        /// <summary>
        /// Runs roughly a dozen queries for the month in SalaryMonthYear and returns their results
        /// side by side in one DataSet. FilterExpression is raw SQL that qualifies employee columns
        /// with "Employees.". It must not be null, because the first statement calls Replace on it
        /// before any blank check; an empty or blank string means no filter. SalaryMonthYear is
        /// spliced in as text in some queries and passed through Convert.ToDateTime in others, so
        /// it has to be both a literal the database accepts and a string .NET can parse. An
        /// exception from any fill or conversion ends the method without a return value.
        /// </summary>
        public DataSet GetEmployeeActualFixedSalaryRateDetailsDataSet(int SalaryStructureId, string SalaryMonthYear, string FilterExpression, bool IsConsiderHoldSalary, bool IsShowOnlyPaidInSalary = true)
        {

            // Strips the Employees table qualifier so the same filter can be applied to tables
            // queried without the Employees table. For example "Employees.CompanyId=3 and
            // Employees.Grade='A'" becomes "CompanyId=3 and Grade='A'". Every column the filter
            // names must therefore also exist in each table the stripped form is applied to, or
            // that query fails.
            string AlterExpression = FilterExpression.Replace("Employees.", "");
            // Collects the filled tables. Each table is identified by the position at which it is
            // added at the end of the method, so the order of those Add calls is part of the
            // method's contract.
            DataSet DS_PayRollProcess = new DataSet();
            #region Declare DataTable
            // Receives the actual earning head amounts for the month, joined with employee,
            // company, department, category and salary head attributes; it ends up at index 4 of
            // the result.
            DataTable Dt_EmployeeMonthlySalaryDetails = new DataTable();
            DataTable Dt_EmployeeCOff = new DataTable();
            // Receives actual additional earning amounts per additional earning type, not holiday
            // data, and sits at index 6 of the result.
            DataTable Dt_EmployeeHolidayForsalary = new DataTable();
            // Receives open component salary head amounts, which are keyed by PayrollMonth rather
            // than SalaryMonthYear, and sits at index 16 of the result.
            DataTable Dt_EmployeeFixedEarningSalaryheads = new DataTable();
            // Receives the actual deduction head amounts, including each head's
            // IsShowInTotalDeduction setting, and sits at index 5 of the result.
            DataTable Dt_Formuale_Variables = new DataTable();
            // Receives the theoretical fixed earning rates per salary head. These rows are not
            // tied to a net earnings record. The table sits at index 17 of the result.
            DataTable Dt_Formuale_UK_Variables = new DataTable();
            // Receives the theoretical fixed deduction rates, in the same column layout as the
            // earning rates, and sits at index 18 of the result.
            DataTable Dt_Formuale_OtherCalculation_Variables = new DataTable();
            DataTable Dt_Salary_Formuale_UK_Variables = new DataTable();
            DataTable Dt_TotalEarningValue = new DataTable();
            // Receives the loan recoveries due in the month, with loan names, and sits at index 9
            // of the result.
            DataTable Dt_LoanDetails = new DataTable();
            // Receives the advance recoveries due in the month, with advance names, and sits at
            // index 8 of the result.
            DataTable Dt_AdvanceDetails = new DataTable();
            // Receives per-employee PF, ESI, PT, tax, gratuity, LWF and supplementary contribution
            // amounts and sits at index 10 of the result.
            DataTable Dt_PF_AmountStatistics = new DataTable();
            DataTable Dt_PF_AmountStatisticsHead = new DataTable();
            // Receives every column of PRoll_EmployeeActualPresentDays for the month and sits at
            // index 11 of the result.
            DataTable Dt_WorkingShifts = new DataTable();
            // Receives every column of Proll_TaxableFBP for the month and sits at index 13 of the
            // result.
            DataTable Dt_WorkingShiftsNoTime = new DataTable();
            // Receives approved FBP paid proof rows with their salary head settings and sits at
            // index 14 of the result.
            DataTable Dt_WorkingShifts_DayWise = new DataTable();
            DataTable Dt_OTAmountStatistics = new DataTable();
            // Receives actual additional deduction amounts per additional deduction type and sits
            // at index 7 of the result.
            DataTable Dt_sp_PayRollProcess_FillDataMessBillAmount = new DataTable();
            // Receives approved expense claims paid by bank transfer and sits at index 15 of the
            // result.
            DataTable Dt_WorkingShiftsLeaveDay = new DataTable();
            DataTable Dt_EmployeeEmployerAdditionalEarningDetails = new DataTable();
            DataTable Dt_EmployeeEmployerAdditionalDeductionsDetails = new DataTable();
            #endregion
            #region Declare string
            // Holds the text of each query in turn. Every assignment replaces the previous text,
            // so each fill has to run before the next assignment. In the non-SQL Server branch,
            // the deduction rate query is derived from the text still held here.
            string gstrSQL = "";
            // Holds the conditions on the net earnings row, used by every query that joins net
            // earnings. It names the net earnings table explicitly because Employees also has a
            // SalaryStructureId column in those joins, and an unqualified name would be ambiguous
            // there.
            string EmployeeNetEarningsFilterExpression = "";
            // Holds the structure condition without a table name, used by the queries that do not
            // join net earnings: theoretical rates and loans.
            string FilterExpression2 = "";

            #endregion
            #region If Condition
            // A positive id narrows the rows to that one structure. Zero or a negative id accepts
            // any positive structure, so rows whose structure is 0 or NULL are still excluded. For
            // example, 5 gives "PRoll_EmployeeNetEarnings.SalaryStructureId=5", and 0 gives
            // "PRoll_EmployeeNetEarnings.SalaryStructureId>0".
            if (SalaryStructureId > 0)
            {
                EmployeeNetEarningsFilterExpression = "PRoll_EmployeeNetEarnings.SalaryStructureId=" + SalaryStructureId;
                FilterExpression2 = "SalaryStructureId=" + SalaryStructureId;
            }
            else
            {
                EmployeeNetEarningsFilterExpression = "PRoll_EmployeeNetEarnings.SalaryStructureId>0";
                FilterExpression2 = "SalaryStructureId>0";
            }
            // When held salaries are not considered, a net earnings row is dropped if it is on
            // hold or stopped, and a NULL flag counts as neither. This condition reaches only the
            // queries that join net earnings, so theoretical rates, loans, PF amounts and the
            // shared queries at the end are unaffected.
            if (!IsConsiderHoldSalary)
                EmployeeNetEarningsFilterExpression += " and (IsHoldSalary=0 or IsHoldSalary is null) and (IsSalaryOnStop=0 or IsSalaryOnStop is null)";
            #endregion
            #region Fill Data Table
            // Both branches fill the same DataTables. The SQL Server path pre-filters employees
            // and payroll rows through common table expressions. The other path joins the base
            // tables and appends the filter to the outer WHERE only when it is not blank.
            if (DatabaseGlobal.DatabaseType == "SQL Server")
            {
                // With no filter the queries below take every employee.
                if (string.IsNullOrWhiteSpace(FilterExpression))
                    FilterExpression = AlterExpression = "1=1";
                // The SQL Server queries join the Cte_EmployeeNetEarnings expression instead of
                // the base table, so the qualifier is renamed to match. For example,
                // "PRoll_EmployeeNetEarnings.SalaryStructureId=5 and (IsHoldSalary=0 or
                // IsHoldSalary is null) ..." becomes "Cte_EmployeeNetEarnings.SalaryStructureId=5
                // and (IsHoldSalary=0 or IsHoldSalary is null) ...".
                EmployeeNetEarningsFilterExpression = EmployeeNetEarningsFilterExpression.Replace("PRoll_EmployeeNetEarnings", "Cte_EmployeeNetEarnings");
                // cte_EmployeeDetails applies the caller's filter with its Employees qualifiers,
                // while the net earnings and actual earning CTEs apply the stripped
                // AlterExpression plus the month. With "Employees.CompanyId=3", the first CTE
                // reads "select * from employees where Employees.CompanyId=3" and the others add
                // "CompanyId=3 and PayrollMonth=#...#". The inner joins keep a head row only if
                // its employee passes the filter, is active (RecordStatus=1) and has a net
                // earnings row for the same month.
                gstrSQL = @"with cte_EmployeeDetails as (select * from employees where " + FilterExpression + "), Cte_EmployeeNetEarnings as (Select * from PRoll_EmployeeNetEarnings  where " + AlterExpression + @" and PayrollMonth=#" + SalaryMonthYear + @"#) " +
 ",Cte_EmployeeActualEarningSalaryHeads as (Select * from PRoll_EmployeeActualEarningSalaryHeads  where " + AlterExpression + @" and SalaryMonthYear=#" + SalaryMonthYear + @"#) " +
 @" SELECT PRoll_SalaryHeads.IsAllowNegativeValue, Cte_EmployeeActualEarningSalaryHeads.ActualEarningSalaryHeadId, cte_EmployeeDetails.EmployeeCode, cte_EmployeeDetails.SalaryStructureId, cte_EmployeeDetails.EmployeeName, cte_EmployeeDetails.EmployementType, cte_EmployeeDetails.Designation, cte_EmployeeDetails.DOJ, cte_EmployeeDetails.IFSCCode, cte_EmployeeDetails.AccountHolder, cte_EmployeeDetails.BankAccountNumber, cte_EmployeeDetails.CompanyId, cte_EmployeeDetails.DepartmentId, cte_EmployeeDetails.Grade, cte_EmployeeDetails.ModeOfPayment, cte_EmployeeDetails.EmployementType,cte_EmployeeDetails.CategoryId, cte_EmployeeDetails.Team, cte_EmployeeDetails.Location, cte_EmployeeDetails.FinancialInstitutionId, Companies.CompanySName, Departments.DepartmentSName, Categories.CategorySName, cte_EmployeeDetails.StringCode, Cte_EmployeeActualEarningSalaryHeads.EmployeeId, Cte_EmployeeActualEarningSalaryHeads.SalaryMonthYear, Cte_EmployeeActualEarningSalaryHeads.SalaryHeadId, Cte_EmployeeActualEarningSalaryHeads.SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadName, PRoll_SalaryHeads.IsShownInPayslip, PRoll_SalaryHeads.IsPayInSalaryPayslip, PRoll_SalaryHeads.IsPayInReimbrusmentPayslip, PRoll_SalaryHeads.IsShowInGrossRate, PRoll_SalaryHeads.IsPaidInSalary, PRoll_SalaryHeads.DisplayOrderId, PRoll_SalaryHeads.ModeOfPayment, PRoll_SalaryHeads.SalaryHeadPrintName " +
" FROM (((((Cte_EmployeeActualEarningSalaryHeads INNER JOIN cte_EmployeeDetails ON Cte_EmployeeActualEarningSalaryHeads.EmployeeId = cte_EmployeeDetails.EmployeeId) INNER JOIN Categories ON cte_EmployeeDetails.CategoryId = Categories.CategoryId) INNER JOIN Companies ON cte_EmployeeDetails.CompanyId = Companies.CompanyId) INNER JOIN Departments ON cte_EmployeeDetails.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON Cte_EmployeeActualEarningSalaryHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN Cte_EmployeeNetEarnings ON (Cte_EmployeeActualEarningSalaryHeads.SalaryMonthYear = Cte_EmployeeNetEarnings.PayrollMonth) AND (Cte_EmployeeActualEarningSalaryHeads.EmployeeId = Cte_EmployeeNetEarnings.EmployeeId) where  " + EmployeeNetEarningsFilterExpression + " and Cte_EmployeeActualEarningSalaryHeads.SalaryMonthYear=#" + SalaryMonthYear + "# and cte_EmployeeDetails.RecordStatus=1  order by NumericCode,StringCode ";

                // Fills the actual earnings table in place. This is one of four fills that
                // complete before any Convert.ToDateTime call, so a badly formed month can fail
                // after these tables already hold rows.
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_EmployeeMonthlySalaryDetails, "");

                // Has the same shape as the actual earnings query, but for open component heads
                // matched on PayrollMonth. Unlike the earnings source, the open component table is
                // not wrapped in a CTE, so the caller's filter reaches it only through the join to
                // cte_EmployeeDetails.
                gstrSQL = @"with cte_EmployeeDetails as (select * from employees where " + FilterExpression + "),Cte_EmployeeNetEarnings as (Select * from PRoll_EmployeeNetEarnings  where " + AlterExpression + @" and PayrollMonth=#" + SalaryMonthYear + @"#) " +
" SELECT PRoll_SalaryHeads.IsAllowNegativeValue, proll_EmployeeOpenComponentSalaryHeads.EmployeeOpenComponentSalaryHeadsId, cte_EmployeeDetails.EmployeeCode, cte_EmployeeDetails.SalaryStructureId, cte_EmployeeDetails.EmployeeName, cte_EmployeeDetails.Designation, cte_EmployeeDetails.DOJ, cte_EmployeeDetails.IFSCCode, cte_EmployeeDetails.AccountHolder, cte_EmployeeDetails.BankAccountNumber, cte_EmployeeDetails.CompanyId, cte_EmployeeDetails.DepartmentId, cte_EmployeeDetails.Grade, cte_EmployeeDetails.Team, cte_EmployeeDetails.Location, Companies.CompanySName, Departments.DepartmentSName, Categories.CategorySName, cte_EmployeeDetails.StringCode, proll_EmployeeOpenComponentSalaryHeads.EmployeeId, proll_EmployeeOpenComponentSalaryHeads.PayrollMonth, proll_EmployeeOpenComponentSalaryHeads.SalaryHeadId, proll_EmployeeOpenComponentSalaryHeads.SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadName, PRoll_SalaryHeads.IsShownInPayslip, PRoll_SalaryHeads.IsPayInSalaryPayslip, PRoll_SalaryHeads.IsPayInReimbrusmentPayslip, PRoll_SalaryHeads.IsShowInGrossRate, PRoll_SalaryHeads.IsPaidInSalary, PRoll_SalaryHeads.DisplayOrderId, PRoll_SalaryHeads.ModeOfPayment, PRoll_SalaryHeads.SalaryHeadPrintName " +
" FROM (((((proll_EmployeeOpenComponentSalaryHeads INNER JOIN cte_EmployeeDetails ON proll_EmployeeOpenComponentSalaryHeads.EmployeeId = cte_EmployeeDetails.EmployeeId) INNER JOIN Categories ON cte_EmployeeDetails.CategoryId = Categories.CategoryId) INNER JOIN Companies ON cte_EmployeeDetails.CompanyId = Companies.CompanyId) INNER JOIN Departments ON cte_EmployeeDetails.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON proll_EmployeeOpenComponentSalaryHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN Cte_EmployeeNetEarnings ON (proll_EmployeeOpenComponentSalaryHeads.PayrollMonth = Cte_EmployeeNetEarnings.PayrollMonth) AND (proll_EmployeeOpenComponentSalaryHeads.EmployeeId = Cte_EmployeeNetEarnings.EmployeeId) where  " + EmployeeNetEarningsFilterExpression + " and proll_EmployeeOpenComponentSalaryHeads.PayrollMonth=#" + SalaryMonthYear + "# and cte_EmployeeDetails.RecordStatus=1  order by NumericCode,StringCode ";
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_EmployeeFixedEarningSalaryheads, "");


                // Joins the theoretical earning rates to employees and lookups but not to net
                // earnings. An employee therefore appears here without a processed net earnings
                // row and whatever its hold status. FilterExpression2 supplies the structure
                // condition without the net earnings qualifier.
                gstrSQL = @"with cte_EmployeeDetails as (select * from employees where " + FilterExpression + ") " +
",cte_EmployeeTheoriticalFixedEarningSalaryRateDetails as (select* from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where " + AlterExpression + " and SalaryMonthYear=#" + SalaryMonthYear + @"#)" +
" SELECT IsAllowNegativeValue,EmployeeFixedEarningSalaryRateDetailsId, EmployeeCode,SalaryStructureId, EmployeeName,Designation, DOJ,cte_EmployeeDetails.IFSCCode,cte_EmployeeDetails.AccountHolder,cte_EmployeeDetails.BankAccountNumber, cte_EmployeeDetails.CompanyId, cte_EmployeeDetails.DepartmentId,Grade,Team,Location, CompanySName, DepartmentSName,CategorySName, StringCode, cte_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId, SalaryMonthYear, cte_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId, SalaryHeadAmount, SalaryHeadName, IsShownInPayslip, IsPayInSalaryPayslip, IsPayInReimbrusmentPayslip, IsShowInGrossRate, IsPaidInSalary, DisplayOrderId, PRoll_SalaryHeads.ModeOfPayment , PRoll_SalaryHeads.SalaryHeadPrintName " +
" FROM ((((cte_EmployeeTheoriticalFixedEarningSalaryRateDetails INNER JOIN cte_EmployeeDetails ON cte_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId = cte_EmployeeDetails.EmployeeId) INNER JOIN Categories ON cte_EmployeeDetails.CategoryId = Categories.CategoryId) INNER JOIN Companies ON cte_EmployeeDetails.CompanyId = Companies.CompanyId) INNER JOIN Departments ON cte_EmployeeDetails.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON cte_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId  where  " + FilterExpression2 + " and SalaryMonthYear=#" + SalaryMonthYear + "# and cte_EmployeeDetails.RecordStatus=1  order by NumericCode,StringCode ";

                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_Formuale_UK_Variables, "");


                // Reads the theoretical fixed deduction rates with no CTE around the rate table.
                // The caller's filter reaches these rows only through cte_EmployeeDetails, and the
                // structure and month conditions sit in the outer WHERE.
                gstrSQL = @"with cte_EmployeeDetails as (select * from employees where " + FilterExpression + ") " +
"SELECT IsAllowNegativeValue,EmployeeFixedDeductionRateId, EmployeeCode,SalaryStructureId, EmployeeName,Designation, DOJ,cte_EmployeeDetails.IFSCCode,cte_EmployeeDetails.AccountHolder,cte_EmployeeDetails.BankAccountNumber, cte_EmployeeDetails.CompanyId, cte_EmployeeDetails.DepartmentId,Grade,Team,Location, CompanySName, DepartmentSName,CategorySName, StringCode, PRoll_EmployeeTheoriticalFixedDeductionRates.EmployeeId, SalaryMonthYear, PRoll_EmployeeTheoriticalFixedDeductionRates.SalaryHeadId, SalaryHeadAmount, SalaryHeadName, IsShownInPayslip, IsPayInSalaryPayslip, IsPayInReimbrusmentPayslip, IsShowInGrossRate, IsPaidInSalary, DisplayOrderId, PRoll_SalaryHeads.ModeOfPayment , PRoll_SalaryHeads.SalaryHeadPrintName " +
" FROM ((((PRoll_EmployeeTheoriticalFixedDeductionRates INNER JOIN cte_EmployeeDetails ON PRoll_EmployeeTheoriticalFixedDeductionRates.EmployeeId = cte_EmployeeDetails.EmployeeId) INNER JOIN Categories ON cte_EmployeeDetails.CategoryId = Categories.CategoryId) INNER JOIN Companies ON cte_EmployeeDetails.CompanyId = Companies.CompanyId) INNER JOIN Departments ON cte_EmployeeDetails.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeTheoriticalFixedDeductionRates.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId  where  " + FilterExpression2 + " and SalaryMonthYear=#" + SalaryMonthYear + "# and cte_EmployeeDetails.RecordStatus=1  order by NumericCode,StringCode ";

                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_Formuale_OtherCalculation_Variables, "");
                // From here on in this branch, the outer month condition goes through
                // Convert.ToDateTime(...).ToString("yyyy-MM-dd"), while the net earnings CTE still
                // uses the raw SalaryMonthYear. Both forms must name the same day, or the join to
                // Cte_EmployeeNetEarnings matches nothing. A string that Convert.ToDateTime cannot
                // parse throws here.
                gstrSQL = @"with cte_EmployeeDetails as (select * from employees where " + FilterExpression + "),Cte_EmployeeNetEarnings as (Select * from PRoll_EmployeeNetEarnings  where " + AlterExpression + @" and PayrollMonth=#" + SalaryMonthYear + @"#) " +
" SELECT PRoll_SalaryHeads.IsAllowNegativeValue, PRoll_EmployeeActualDeductionSalaryHeads.ActualDeductionSalaryHeadId, cte_EmployeeDetails.EmployeeCode, cte_EmployeeDetails.EmployeeName, cte_EmployeeDetails.DOJ, cte_EmployeeDetails.CompanyId, cte_EmployeeDetails.DepartmentId, Companies.CompanySName, Departments.DepartmentSName, cte_EmployeeDetails.StringCode, PRoll_EmployeeActualDeductionSalaryHeads.EmployeeId, PRoll_EmployeeActualDeductionSalaryHeads.SalaryMonthYear, PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadId, PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadName, PRoll_SalaryHeads.IsShownInPayslip, PRoll_SalaryHeads.IsPayInSalaryPayslip, PRoll_SalaryHeads.IsPayInReimbrusmentPayslip, PRoll_SalaryHeads.IsShowInGrossRate, PRoll_SalaryHeads.IsPaidInSalary, PRoll_SalaryHeads.IsShowInTotalDeduction, PRoll_SalaryHeads.DisplayOrderId, PRoll_SalaryHeads.ModeOfPayment, PRoll_SalaryHeads.SalaryHeadPrintName " +
" FROM (((((PRoll_EmployeeActualDeductionSalaryHeads INNER JOIN cte_EmployeeDetails ON PRoll_EmployeeActualDeductionSalaryHeads.EmployeeId = cte_EmployeeDetails.EmployeeId) INNER JOIN Categories ON cte_EmployeeDetails.CategoryId = Categories.CategoryId) INNER JOIN Companies ON cte_EmployeeDetails.CompanyId = Companies.CompanyId) INNER JOIN Departments ON cte_EmployeeDetails.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN Cte_EmployeeNetEarnings ON (PRoll_EmployeeActualDeductionSalaryHeads.SalaryMonthYear = Cte_EmployeeNetEarnings.PayrollMonth) AND (PRoll_EmployeeActualDeductionSalaryHeads.EmployeeId = Cte_EmployeeNetEarnings.EmployeeId)  where  " + EmployeeNetEarningsFilterExpression + " and PRoll_EmployeeActualDeductionSalaryHeads.SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and cte_EmployeeDetails.RecordStatus=1  order by NumericCode,StringCode ";

                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_Formuale_Variables, "");

                // Is the one place IsShowOnlyPaidInSalary is read. The two additional earnings
                // queries differ only in the IsPaidInSalary=1 condition, so with the default of
                // true, additional earnings not paid in salary are dropped.
                if (IsShowOnlyPaidInSalary)
                {
                    // Starts from cte_EmployeeDetails and inner joins the additional earning rows.
                    // An employee without any additional earning for the month therefore
                    // contributes no row rather than a zero row.
                    gstrSQL = @"with cte_EmployeeDetails as (select * from employees where " + FilterExpression + ") " +
",Cte_EmployeeNetEarnings as (Select * from PRoll_EmployeeNetEarnings  where " + AlterExpression + @" and PayrollMonth=#" + SalaryMonthYear + @"#)" +
" SELECT PRoll_ActualEmployeeAdditionalEarning.ActualEmployeeAdditionalEarningId, PRoll_AdditionalEarning.AdditionalEarningName, cte_EmployeeDetails.EmployeeName, cte_EmployeeDetails.EmployeeCode, cte_EmployeeDetails.CompanyId, cte_EmployeeDetails.DepartmentId, cte_EmployeeDetails.DOJ, cte_EmployeeDetails.CompanyId, cte_EmployeeDetails.CategoryId, cte_EmployeeDetails.DepartmentId, Companies.CompanySName, Departments.DepartmentSName, PRoll_ActualEmployeeAdditionalEarning.EmployeeId, PRoll_ActualEmployeeAdditionalEarning.SalaryMonthYear, PRoll_ActualEmployeeAdditionalEarning.Amount, PRoll_AdditionalEarning.AdditionalEarningId, PRoll_AdditionalEarning.IsPaidInSalary, PRoll_AdditionalEarning.ModeOfPayment " +
" FROM (((((cte_EmployeeDetails INNER JOIN Companies ON cte_EmployeeDetails.CompanyId = Companies.CompanyId) INNER JOIN Categories ON cte_EmployeeDetails.CategoryId = Categories.CategoryId) INNER JOIN Departments ON cte_EmployeeDetails.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_ActualEmployeeAdditionalEarning ON cte_EmployeeDetails.EmployeeId = PRoll_ActualEmployeeAdditionalEarning.EmployeeId) INNER JOIN PRoll_AdditionalEarning ON PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId = PRoll_AdditionalEarning.AdditionalEarningId) INNER JOIN Cte_EmployeeNetEarnings ON (PRoll_ActualEmployeeAdditionalEarning.SalaryMonthYear = Cte_EmployeeNetEarnings.PayrollMonth) AND (PRoll_ActualEmployeeAdditionalEarning.EmployeeId = Cte_EmployeeNetEarnings.EmployeeId) where  " + EmployeeNetEarningsFilterExpression + " and SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and  IsPaidInSalary=1 and cte_EmployeeDetails.RecordStatus=1  order by NumericCode,StringCode ";
                    SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_EmployeeHolidayForsalary, "");
                }
                else
                {
                    // Keeps every additional earning type, whatever its IsPaidInSalary setting;
                    // callers can still tell the types apart through the IsPaidInSalary and
                    // ModeOfPayment columns returned.
                    gstrSQL = @"with cte_EmployeeDetails as (select * from employees where " + FilterExpression + ") " +
",Cte_EmployeeNetEarnings as (Select * from PRoll_EmployeeNetEarnings  where " + AlterExpression + @" and PayrollMonth=#" + SalaryMonthYear + @"#)" +
" SELECT PRoll_ActualEmployeeAdditionalEarning.ActualEmployeeAdditionalEarningId, PRoll_AdditionalEarning.AdditionalEarningName, cte_EmployeeDetails.EmployeeName, cte_EmployeeDetails.EmployeeCode, cte_EmployeeDetails.CompanyId, cte_EmployeeDetails.DepartmentId, cte_EmployeeDetails.DOJ, cte_EmployeeDetails.CompanyId, cte_EmployeeDetails.CategoryId, cte_EmployeeDetails.DepartmentId, Companies.CompanySName, Departments.DepartmentSName, PRoll_ActualEmployeeAdditionalEarning.EmployeeId, PRoll_ActualEmployeeAdditionalEarning.SalaryMonthYear, PRoll_ActualEmployeeAdditionalEarning.Amount, PRoll_AdditionalEarning.AdditionalEarningId, PRoll_AdditionalEarning.IsPaidInSalary, PRoll_AdditionalEarning.ModeOfPayment " +
" FROM (((((cte_EmployeeDetails INNER JOIN Companies ON cte_EmployeeDetails.CompanyId = Companies.CompanyId) INNER JOIN Categories ON cte_EmployeeDetails.CategoryId = Categories.CategoryId) INNER JOIN Departments ON cte_EmployeeDetails.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_ActualEmployeeAdditionalEarning ON cte_EmployeeDetails.EmployeeId = PRoll_ActualEmployeeAdditionalEarning.EmployeeId) INNER JOIN PRoll_AdditionalEarning ON PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId = PRoll_AdditionalEarning.AdditionalEarningId) INNER JOIN Cte_EmployeeNetEarnings ON (PRoll_ActualEmployeeAdditionalEarning.SalaryMonthYear = Cte_EmployeeNetEarnings.PayrollMonth) AND (PRoll_ActualEmployeeAdditionalEarning.EmployeeId = Cte_EmployeeNetEarnings.EmployeeId) where  " + EmployeeNetEarningsFilterExpression + " and SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "#  and cte_EmployeeDetails.RecordStatus=1  order by NumericCode,StringCode ";
                    SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_EmployeeHolidayForsalary, "");
                }

                // Has no paid-in-salary condition for additional deductions, so every additional
                // deduction of a kept employee with a net earnings row for the month is returned.
                gstrSQL = @"with cte_EmployeeDetails as (select * from employees where " + FilterExpression + ") " +
",Cte_EmployeeNetEarnings as (Select * from PRoll_EmployeeNetEarnings  where " + AlterExpression + @" and PayrollMonth=#" + SalaryMonthYear + @"#)" +
" SELECT PRoll_ActualEmployeeAdditionalDeduction.ActualEmployeeAdditionalDeductionId, PRoll_AdditionalDeductions.AdditionalDeductionName, cte_EmployeeDetails.EmployeeName, cte_EmployeeDetails.EmployeeCode, cte_EmployeeDetails.CompanyId, cte_EmployeeDetails.DepartmentId, cte_EmployeeDetails.DOJ, cte_EmployeeDetails.CompanyId, cte_EmployeeDetails.CategoryId, cte_EmployeeDetails.DepartmentId, Companies.CompanySName, Departments.DepartmentSName, PRoll_ActualEmployeeAdditionalDeduction.EmployeeId, PRoll_ActualEmployeeAdditionalDeduction.SalaryMonthYear, PRoll_ActualEmployeeAdditionalDeduction.Amount, PRoll_AdditionalDeductions.AdditionalDeductionId " +
" FROM (((((cte_EmployeeDetails INNER JOIN Companies ON cte_EmployeeDetails.CompanyId = Companies.CompanyId) INNER JOIN Categories ON cte_EmployeeDetails.CategoryId = Categories.CategoryId) INNER JOIN Departments ON cte_EmployeeDetails.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_ActualEmployeeAdditionalDeduction ON cte_EmployeeDetails.EmployeeId = PRoll_ActualEmployeeAdditionalDeduction.EmployeeId) INNER JOIN PRoll_AdditionalDeductions ON PRoll_ActualEmployeeAdditionalDeduction.AdditionalDeductionId = PRoll_AdditionalDeductions.AdditionalDeductionId) INNER JOIN Cte_EmployeeNetEarnings ON (PRoll_ActualEmployeeAdditionalDeduction.SalaryMonthYear = Cte_EmployeeNetEarnings.PayrollMonth) AND (PRoll_ActualEmployeeAdditionalDeduction.EmployeeId = Cte_EmployeeNetEarnings.EmployeeId)  where  " + EmployeeNetEarningsFilterExpression + " and SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and cte_EmployeeDetails.RecordStatus=1  order by NumericCode,StringCode ";
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_sp_PayRollProcess_FillDataMessBillAmount, "");

                // Matches advance recoveries on RecoverMontYear, which must equal the PayrollMonth
                // of a net earnings row for the same employee. A recovery scheduled for a month
                // without net earnings is left out.
                gstrSQL = @"with cte_EmployeeDetails as (select * from employees where " + FilterExpression + ") " +
",Cte_EmployeeNetEarnings as (Select * from PRoll_EmployeeNetEarnings  where " + AlterExpression + @" and PayrollMonth=#" + SalaryMonthYear + @"#)" +
" SELECT PRoll_ActualEmployeeAdvancePaymentDetails.ActualEmployeeAdvancePaymentId, cte_EmployeeDetails.EmployeeCode, cte_EmployeeDetails.EmployeeName, cte_EmployeeDetails.DOJ, cte_EmployeeDetails.CategoryId, cte_EmployeeDetails.CompanyId, cte_EmployeeDetails.DepartmentId, Companies.CompanySName, Departments.DepartmentSName, PRoll_ActualEmployeeAdvancePaymentDetails.EmployeeId, PRoll_ActualEmployeeAdvancePaymentDetails.RecoverMontYear, PRoll_ActualEmployeeAdvancePaymentDetails.AmountRecovered, PRoll_Advance.AdvanceName, PRoll_Advance.AdvanceId " +
" FROM (((((PRoll_ActualEmployeeAdvancePaymentDetails INNER JOIN cte_EmployeeDetails ON PRoll_ActualEmployeeAdvancePaymentDetails.EmployeeId = cte_EmployeeDetails.EmployeeId) INNER JOIN Categories ON cte_EmployeeDetails.CategoryId = Categories.CategoryId) INNER JOIN Companies ON cte_EmployeeDetails.CompanyId = Companies.CompanyId) INNER JOIN Departments ON cte_EmployeeDetails.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_Advance ON PRoll_ActualEmployeeAdvancePaymentDetails.AdvanceId = PRoll_Advance.AdvanceId) INNER JOIN Cte_EmployeeNetEarnings ON (PRoll_ActualEmployeeAdvancePaymentDetails.RecoverMontYear = Cte_EmployeeNetEarnings.PayrollMonth) AND (PRoll_ActualEmployeeAdvancePaymentDetails.EmployeeId = Cte_EmployeeNetEarnings.EmployeeId)  where  " + EmployeeNetEarningsFilterExpression + " and RecoverMontYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and cte_EmployeeDetails.RecordStatus=1  order by NumericCode,StringCode ";

                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_AdvanceDetails, "");

                // Does not join loan recoveries to net earnings. They are narrowed only by the
                // structure condition, the caller's filter through cte_EmployeeDetails, the month
                // and RecordStatus, so held or stopped salaries still show their loan recoveries.
                gstrSQL = @"with cte_EmployeeDetails as (select * from employees where " + FilterExpression + ") " +
"SELECT cte_EmployeeDetails.EmployeeCode, cte_EmployeeDetails.EmployeeName, cte_EmployeeDetails.DOJ, cte_EmployeeDetails.CategoryId, cte_EmployeeDetails.CompanyId, cte_EmployeeDetails.DepartmentId, Companies.CompanySName, Departments.DepartmentSName, PRoll_Loan.LoanId, PRoll_Loan.LoanName, PRoll_ActualEmployeeLoanPaymentDetails.ActualEmployeeLoanPaymentId, PRoll_ActualEmployeeLoanPaymentDetails.EmployeeId, PRoll_ActualEmployeeLoanPaymentDetails.RecoverMontYear, PRoll_ActualEmployeeLoanPaymentDetails.AmountRecovered " +
"FROM ((((cte_EmployeeDetails INNER JOIN Categories ON cte_EmployeeDetails.CategoryId = Categories.CategoryId) INNER JOIN Companies ON cte_EmployeeDetails.CompanyId = Companies.CompanyId) INNER JOIN Departments ON cte_EmployeeDetails.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_ActualEmployeeLoanPaymentDetails ON cte_EmployeeDetails.EmployeeId = PRoll_ActualEmployeeLoanPaymentDetails.EmployeeId) INNER JOIN PRoll_Loan ON PRoll_ActualEmployeeLoanPaymentDetails.LoanId = PRoll_Loan.LoanId where  " + FilterExpression2 + " and  RecoverMontYear='" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "' and cte_EmployeeDetails.RecordStatus=1  order by NumericCode,StringCode ";

                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_LoanDetails, "");
                // Pre-filters only the deductions CTE, by the stripped filter and the raw month;
                // the outer WHERE holds just the converted month, so no structure or RecordStatus
                // condition applies. PF_EmployeerPFAmount adds PFEmployeerPensionFundAmount and
                // PFEmployeerPFAmount; for example, 1250 and 550 give 1800. Under SQL addition, a
                // NULL in either part gives NULL, while both parts are also returned on their own.
                gstrSQL = @"with cte_EmployeeDetails as (select * from employees where " + FilterExpression + ") " +
" ,cte_ActualEmployeePF_ESI_PT_Deductions as (select* from PRoll_ActualEmployeePF_ESI_PT_Deductions where " + AlterExpression + " and SalaryMonthYear=#" + SalaryMonthYear + @"#)" +
" select cte_ActualEmployeePF_ESI_PT_Deductions.EmployeeId,PF_EmployeePFAmount,PF_EmployeeVolPFAmount,(PFEmployeerPensionFundAmount+PFEmployeerPFAmount) as PF_EmployeerPFAmount,EmployeeESIAmount, EmployerESIAmount,PTAmount,TotalTaxDeducted,OneTimeTax ,GratuityGross,GratuityDeducted, SupplementaryEmployeePFAmount,SupplementaryEmployerPFAmount,SupplementaryEmployerESIAmount,SupplementaryEmployeeESIAmount,SupplementaryEmployerPensionFundPFAmount,LWFEmployeeContri,SupplementaryVOLPF,PFEmployeerPensionFundAmount,PFEmployeerPFAmount ,EPF_EPS_DiffContri,  LWFEmployerContri,DepartmentSName " +
" FROM cte_ActualEmployeePF_ESI_PT_Deductions INNER JOIN (cte_EmployeeDetails INNER JOIN Departments ON cte_EmployeeDetails.DepartmentId = Departments.DepartmentId) ON cte_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = cte_EmployeeDetails.EmployeeId where  SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "#";

                // Fills the PF table, which completes the SQL Server branch. The shared queries
                // further down then run with FilterExpression already set to "1=1" if it was
                // blank.
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_PF_AmountStatistics, "");
            }
            else
            {
                // Without CTEs, each table has two query variants. A blank filter leaves it out;
                // otherwise " and " + FilterExpression is appended with its Employees qualifiers
                // intact, because Employees is joined directly. The net earnings fragment keeps
                // its PRoll_EmployeeNetEarnings qualifier, which matches the base table joined
                // here.
                if (string.IsNullOrWhiteSpace(FilterExpression))
                {
                    // Returns actual earning heads for every active employee who has a net
                    // earnings row for the month and passes the structure and hold conditions.
                    gstrSQL = @"SELECT PRoll_SalaryHeads.IsAllowNegativeValue, PRoll_EmployeeActualEarningSalaryHeads.ActualEarningSalaryHeadId, Employees.EmployeeCode, Employees.SalaryStructureId, Employees.EmployeeName, Employees.Designation, Employees.DOJ, Employees.IFSCCode, Employees.AccountHolder, Employees.BankAccountNumber, Employees.CompanyId, Employees.DepartmentId, Employees.Grade, Employees.Team, Employees.Location, Companies.CompanySName, Departments.DepartmentSName, Categories.CategorySName, Employees.StringCode, PRoll_EmployeeActualEarningSalaryHeads.EmployeeId, PRoll_EmployeeActualEarningSalaryHeads.SalaryMonthYear, PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId, PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadName, PRoll_SalaryHeads.IsShownInPayslip, PRoll_SalaryHeads.IsPayInSalaryPayslip, PRoll_SalaryHeads.IsPayInReimbrusmentPayslip, PRoll_SalaryHeads.IsShowInGrossRate, PRoll_SalaryHeads.IsPaidInSalary, PRoll_SalaryHeads.DisplayOrderId, PRoll_SalaryHeads.ModeOfPayment, PRoll_SalaryHeads.SalaryHeadPrintName " +
                   " FROM (((((PRoll_EmployeeActualEarningSalaryHeads INNER JOIN Employees ON PRoll_EmployeeActualEarningSalaryHeads.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN PRoll_EmployeeNetEarnings ON (PRoll_EmployeeActualEarningSalaryHeads.SalaryMonthYear = PRoll_EmployeeNetEarnings.PayrollMonth) AND (PRoll_EmployeeActualEarningSalaryHeads.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) where  " + EmployeeNetEarningsFilterExpression + " and PRoll_EmployeeActualEarningSalaryHeads.SalaryMonthYear=#" + SalaryMonthYear + "# and Employees.RecordStatus=1  order by NumericCode,StringCode ";
                }
                else
                {
                    // With FilterExpression "Employees.CompanyId=3" and SalaryStructureId 0, the
                    // WHERE reads "PRoll_EmployeeNetEarnings.SalaryStructureId>0 and ...
                    // SalaryMonthYear=#...# and Employees.CompanyId=3 and
                    // Employees.RecordStatus=1".
                    gstrSQL = @"SELECT PRoll_SalaryHeads.IsAllowNegativeValue, PRoll_EmployeeActualEarningSalaryHeads.ActualEarningSalaryHeadId, Employees.EmployeeCode, Employees.SalaryStructureId, Employees.EmployeeName, Employees.Designation, Employees.DOJ, Employees.IFSCCode, Employees.AccountHolder, Employees.BankAccountNumber, Employees.CompanyId, Employees.DepartmentId, Employees.Grade, Employees.Team, Employees.Location, Companies.CompanySName, Departments.DepartmentSName, Categories.CategorySName, Employees.StringCode, PRoll_EmployeeActualEarningSalaryHeads.EmployeeId, PRoll_EmployeeActualEarningSalaryHeads.SalaryMonthYear, PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId, PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadName, PRoll_SalaryHeads.IsShownInPayslip, PRoll_SalaryHeads.IsPayInSalaryPayslip, PRoll_SalaryHeads.IsPayInReimbrusmentPayslip, PRoll_SalaryHeads.IsShowInGrossRate, PRoll_SalaryHeads.IsPaidInSalary, PRoll_SalaryHeads.DisplayOrderId, PRoll_SalaryHeads.ModeOfPayment, PRoll_SalaryHeads.SalaryHeadPrintName " +
                   " FROM (((((PRoll_EmployeeActualEarningSalaryHeads INNER JOIN Employees ON PRoll_EmployeeActualEarningSalaryHeads.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN PRoll_EmployeeNetEarnings ON (PRoll_EmployeeActualEarningSalaryHeads.SalaryMonthYear = PRoll_EmployeeNetEarnings.PayrollMonth) AND (PRoll_EmployeeActualEarningSalaryHeads.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) where  " + EmployeeNetEarningsFilterExpression + " and PRoll_EmployeeActualEarningSalaryHeads.SalaryMonthYear=#" + SalaryMonthYear + "# and " + FilterExpression + " and Employees.RecordStatus=1  order by NumericCode,StringCode ";
                }
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_EmployeeMonthlySalaryDetails, "");

                // Reads the open component heads, matched to net earnings on PayrollMonth; the
                // month condition is on the open component table's own PayrollMonth.
                if (string.IsNullOrWhiteSpace(FilterExpression))
                {
                    gstrSQL = @"SELECT PRoll_SalaryHeads.IsAllowNegativeValue, proll_EmployeeOpenComponentSalaryHeads.EmployeeOpenComponentSalaryHeadsId, Employees.EmployeeCode, Employees.SalaryStructureId, Employees.EmployeeName, Employees.Designation, Employees.DOJ, Employees.IFSCCode, Employees.AccountHolder, Employees.BankAccountNumber, Employees.CompanyId, Employees.DepartmentId, Employees.Grade, Employees.Team, Employees.Location, Companies.CompanySName, Departments.DepartmentSName, Categories.CategorySName, Employees.StringCode, proll_EmployeeOpenComponentSalaryHeads.EmployeeId, proll_EmployeeOpenComponentSalaryHeads.PayrollMonth, proll_EmployeeOpenComponentSalaryHeads.SalaryHeadId, proll_EmployeeOpenComponentSalaryHeads.SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadName, PRoll_SalaryHeads.IsShownInPayslip, PRoll_SalaryHeads.IsPayInSalaryPayslip, PRoll_SalaryHeads.IsPayInReimbrusmentPayslip, PRoll_SalaryHeads.IsShowInGrossRate, PRoll_SalaryHeads.IsPaidInSalary, PRoll_SalaryHeads.DisplayOrderId, PRoll_SalaryHeads.ModeOfPayment, PRoll_SalaryHeads.SalaryHeadPrintName " +
" FROM (((((proll_EmployeeOpenComponentSalaryHeads INNER JOIN Employees ON proll_EmployeeOpenComponentSalaryHeads.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON proll_EmployeeOpenComponentSalaryHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN PRoll_EmployeeNetEarnings ON (proll_EmployeeOpenComponentSalaryHeads.PayrollMonth = PRoll_EmployeeNetEarnings.PayrollMonth) AND (proll_EmployeeOpenComponentSalaryHeads.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) where  " + EmployeeNetEarningsFilterExpression + " and proll_EmployeeOpenComponentSalaryHeads.PayrollMonth=#" + SalaryMonthYear + "# and Employees.RecordStatus=1  order by NumericCode,StringCode ";
                }
                else
                {
                    // Adds the caller's filter after the open component month condition. The rest
                    // of the text matches the unfiltered variant, so a column change has to be
                    // made in both.
                    gstrSQL = @"SELECT PRoll_SalaryHeads.IsAllowNegativeValue, proll_EmployeeOpenComponentSalaryHeads.EmployeeOpenComponentSalaryHeadsId, Employees.EmployeeCode, Employees.SalaryStructureId, Employees.EmployeeName, Employees.Designation, Employees.DOJ, Employees.IFSCCode, Employees.AccountHolder, Employees.BankAccountNumber, Employees.CompanyId, Employees.DepartmentId, Employees.Grade, Employees.Team, Employees.Location, Companies.CompanySName, Departments.DepartmentSName, Categories.CategorySName, Employees.StringCode, proll_EmployeeOpenComponentSalaryHeads.EmployeeId, proll_EmployeeOpenComponentSalaryHeads.PayrollMonth, proll_EmployeeOpenComponentSalaryHeads.SalaryHeadId, proll_EmployeeOpenComponentSalaryHeads.SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadName, PRoll_SalaryHeads.IsShownInPayslip, PRoll_SalaryHeads.IsPayInSalaryPayslip, PRoll_SalaryHeads.IsPayInReimbrusmentPayslip, PRoll_SalaryHeads.IsShowInGrossRate, PRoll_SalaryHeads.IsPaidInSalary, PRoll_SalaryHeads.DisplayOrderId, PRoll_SalaryHeads.ModeOfPayment, PRoll_SalaryHeads.SalaryHeadPrintName " +
" FROM (((((proll_EmployeeOpenComponentSalaryHeads INNER JOIN Employees ON proll_EmployeeOpenComponentSalaryHeads.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON proll_EmployeeOpenComponentSalaryHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN PRoll_EmployeeNetEarnings ON (proll_EmployeeOpenComponentSalaryHeads.PayrollMonth = PRoll_EmployeeNetEarnings.PayrollMonth) AND (proll_EmployeeOpenComponentSalaryHeads.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) where  " + EmployeeNetEarningsFilterExpression + " and proll_EmployeeOpenComponentSalaryHeads.PayrollMonth=#" + SalaryMonthYear + "# and " + FilterExpression + " and Employees.RecordStatus=1  order by NumericCode,StringCode ";
                }
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_EmployeeFixedEarningSalaryheads, "");

                // Joins the theoretical earning rates to employees and lookups only, using
                // FilterExpression2, so net earnings and the hold-salary switch have no effect on
                // them.
                if (string.IsNullOrWhiteSpace(FilterExpression))
                {
                    gstrSQL = @"SELECT IsAllowNegativeValue,EmployeeFixedEarningSalaryRateDetailsId, EmployeeCode,SalaryStructureId, EmployeeName,Designation, DOJ,Employees.IFSCCode,Employees.AccountHolder,Employees.BankAccountNumber, Employees.CompanyId, Employees.DepartmentId,Grade,Team,Location, CompanySName, DepartmentSName,CategorySName, StringCode, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId, SalaryMonthYear, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId, SalaryHeadAmount, SalaryHeadName, IsShownInPayslip, IsPayInSalaryPayslip, IsPayInReimbrusmentPayslip, IsShowInGrossRate, IsPaidInSalary, DisplayOrderId, PRoll_SalaryHeads.ModeOfPayment , PRoll_SalaryHeads.SalaryHeadPrintName " +
" FROM ((((PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails INNER JOIN Employees ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId  where  " + FilterExpression2 + " and SalaryMonthYear=#" + SalaryMonthYear + "# and Employees.RecordStatus=1  order by NumericCode,StringCode ";
                }
                else
                {
                    // Appends the caller's filter after the structure and month conditions. The
                    // whole text is reused just below for the deduction rates, so any change here
                    // changes both tables.
                    gstrSQL = @"SELECT IsAllowNegativeValue,EmployeeFixedEarningSalaryRateDetailsId, EmployeeCode,SalaryStructureId, EmployeeName,Designation, DOJ,Employees.IFSCCode,Employees.AccountHolder,Employees.BankAccountNumber, Employees.CompanyId, Employees.DepartmentId,Grade,Team,Location, CompanySName, DepartmentSName,CategorySName, StringCode, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId, SalaryMonthYear, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId, SalaryHeadAmount, SalaryHeadName, IsShownInPayslip, IsPayInSalaryPayslip, IsPayInReimbrusmentPayslip, IsShowInGrossRate, IsPaidInSalary, DisplayOrderId, PRoll_SalaryHeads.ModeOfPayment , PRoll_SalaryHeads.SalaryHeadPrintName FROM ((((PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails INNER JOIN Employees ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId  where  " + FilterExpression2 + " and SalaryMonthYear=#" + SalaryMonthYear + "# and " + FilterExpression + " and Employees.RecordStatus=1  order by NumericCode,StringCode ";
                }
                // The Replace below renames every occurrence of the rate table and its id column,
                // including the qualifiers in the joins and the select list. The deduction rate
                // table must therefore have EmployeeFixedDeductionRateId and every other column
                // the earning query names.
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_Formuale_UK_Variables, "");
                // The theoretical fixed deduction rates, read as the earning rates just above.
                SmartOfficePayroll_FillDataTable(gstrSQL.Replace("EmployeeFixedEarningSalaryRateDetailsId", "EmployeeFixedDeductionRateId").Replace("PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails", "PRoll_EmployeeTheoriticalFixedDeductionRates"), "", Dt_Formuale_OtherCalculation_Variables, "");


                // Reads the actual deduction heads. As in the SQL Server branch, the month is
                // converted to yyyy-MM-dd here while the net earnings join compares stored values.
                if (string.IsNullOrWhiteSpace(FilterExpression))
                {
                    gstrSQL = @"SELECT PRoll_SalaryHeads.IsAllowNegativeValue, PRoll_EmployeeActualDeductionSalaryHeads.ActualDeductionSalaryHeadId, Employees.EmployeeCode, Employees.EmployeeName, Employees.DOJ, Employees.CompanyId, Employees.DepartmentId, Companies.CompanySName, Departments.DepartmentSName, Employees.StringCode, PRoll_EmployeeActualDeductionSalaryHeads.EmployeeId, PRoll_EmployeeActualDeductionSalaryHeads.SalaryMonthYear, PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadId, PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadName, PRoll_SalaryHeads.IsShownInPayslip, PRoll_SalaryHeads.IsPayInSalaryPayslip, PRoll_SalaryHeads.IsPayInReimbrusmentPayslip, PRoll_SalaryHeads.IsShowInGrossRate, PRoll_SalaryHeads.IsPaidInSalary, PRoll_SalaryHeads.IsShowInTotalDeduction, PRoll_SalaryHeads.DisplayOrderId, PRoll_SalaryHeads.ModeOfPayment, PRoll_SalaryHeads.SalaryHeadPrintName " +
" FROM (((((PRoll_EmployeeActualDeductionSalaryHeads INNER JOIN Employees ON PRoll_EmployeeActualDeductionSalaryHeads.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN PRoll_EmployeeNetEarnings ON (PRoll_EmployeeActualDeductionSalaryHeads.SalaryMonthYear = PRoll_EmployeeNetEarnings.PayrollMonth) AND (PRoll_EmployeeActualDeductionSalaryHeads.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId)  where  " + EmployeeNetEarningsFilterExpression + " and PRoll_EmployeeActualDeductionSalaryHeads.SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and Employees.RecordStatus=1  order by NumericCode,StringCode ";
                }
                else
                {
                    // Has the same text as the unfiltered variant plus " and " + FilterExpression
                    // before the RecordStatus check; for example, "Employees.DepartmentId=7" keeps
                    // only that department's deductions.
                    gstrSQL = @"SELECT PRoll_SalaryHeads.IsAllowNegativeValue, PRoll_EmployeeActualDeductionSalaryHeads.ActualDeductionSalaryHeadId, Employees.EmployeeCode, Employees.EmployeeName, Employees.DOJ, Employees.CompanyId, Employees.DepartmentId, Companies.CompanySName, Departments.DepartmentSName, Employees.StringCode, PRoll_EmployeeActualDeductionSalaryHeads.EmployeeId, PRoll_EmployeeActualDeductionSalaryHeads.SalaryMonthYear, PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadId, PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadName, PRoll_SalaryHeads.IsShownInPayslip, PRoll_SalaryHeads.IsPayInSalaryPayslip, PRoll_SalaryHeads.IsPayInReimbrusmentPayslip, PRoll_SalaryHeads.IsShowInGrossRate, PRoll_SalaryHeads.IsPaidInSalary, PRoll_SalaryHeads.IsShowInTotalDeduction, PRoll_SalaryHeads.DisplayOrderId, PRoll_SalaryHeads.ModeOfPayment, PRoll_SalaryHeads.SalaryHeadPrintName " +
" FROM (((((PRoll_EmployeeActualDeductionSalaryHeads INNER JOIN Employees ON PRoll_EmployeeActualDeductionSalaryHeads.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN PRoll_EmployeeNetEarnings ON (PRoll_EmployeeActualDeductionSalaryHeads.SalaryMonthYear = PRoll_EmployeeNetEarnings.PayrollMonth) AND (PRoll_EmployeeActualDeductionSalaryHeads.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId)  where  " + EmployeeNetEarningsFilterExpression + " and  PRoll_EmployeeActualDeductionSalaryHeads.SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and " + FilterExpression + " and Employees.RecordStatus=1  order by NumericCode,StringCode ";
                }
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_Formuale_Variables, "");

                // Unlike the SQL Server branch, both variants here keep only additional earnings
                // with IsPaidInSalary=1, so IsShowOnlyPaidInSalary does not change these rows.
                if (string.IsNullOrWhiteSpace(FilterExpression))
                {
                    gstrSQL = @"SELECT PRoll_ActualEmployeeAdditionalEarning.ActualEmployeeAdditionalEarningId, PRoll_AdditionalEarning.AdditionalEarningName, Employees.EmployeeName, Employees.EmployeeCode, Employees.CompanyId, Employees.DepartmentId, Employees.DOJ, Employees.CompanyId, Employees.CategoryId, Employees.DepartmentId, Companies.CompanySName, Departments.DepartmentSName, PRoll_ActualEmployeeAdditionalEarning.EmployeeId, PRoll_ActualEmployeeAdditionalEarning.SalaryMonthYear, PRoll_ActualEmployeeAdditionalEarning.Amount, PRoll_AdditionalEarning.AdditionalEarningId, PRoll_AdditionalEarning.IsPaidInSalary, PRoll_AdditionalEarning.ModeOfPayment " +
                                  " FROM (((((Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_ActualEmployeeAdditionalEarning ON Employees.EmployeeId = PRoll_ActualEmployeeAdditionalEarning.EmployeeId) INNER JOIN PRoll_AdditionalEarning ON PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId = PRoll_AdditionalEarning.AdditionalEarningId) INNER JOIN PRoll_EmployeeNetEarnings ON (PRoll_ActualEmployeeAdditionalEarning.SalaryMonthYear = PRoll_EmployeeNetEarnings.PayrollMonth) AND (PRoll_ActualEmployeeAdditionalEarning.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) where  " + EmployeeNetEarningsFilterExpression + " and SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and  IsPaidInSalary=1 and Employees.RecordStatus=1  order by NumericCode,StringCode ";
                }
                else
                {
                    // Places the caller's filter before RecordStatus and the IsPaidInSalary
                    // condition; the order of AND terms does not change the result.
                    gstrSQL = @"SELECT PRoll_ActualEmployeeAdditionalEarning.ActualEmployeeAdditionalEarningId, PRoll_AdditionalEarning.AdditionalEarningName, Employees.EmployeeName, Employees.EmployeeCode, Employees.CompanyId, Employees.DepartmentId, Employees.DOJ, Employees.CompanyId, Employees.CategoryId, Employees.DepartmentId, Companies.CompanySName, Departments.DepartmentSName, PRoll_ActualEmployeeAdditionalEarning.EmployeeId, PRoll_ActualEmployeeAdditionalEarning.SalaryMonthYear, PRoll_ActualEmployeeAdditionalEarning.Amount, PRoll_AdditionalEarning.AdditionalEarningId, PRoll_AdditionalEarning.IsPaidInSalary, PRoll_AdditionalEarning.ModeOfPayment " +
                                  " FROM (((((Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_ActualEmployeeAdditionalEarning ON Employees.EmployeeId = PRoll_ActualEmployeeAdditionalEarning.EmployeeId) INNER JOIN PRoll_AdditionalEarning ON PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId = PRoll_AdditionalEarning.AdditionalEarningId) INNER JOIN PRoll_EmployeeNetEarnings ON (PRoll_ActualEmployeeAdditionalEarning.SalaryMonthYear = PRoll_EmployeeNetEarnings.PayrollMonth) AND (PRoll_ActualEmployeeAdditionalEarning.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) where  " + EmployeeNetEarningsFilterExpression + " and SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and " + FilterExpression + " and Employees.RecordStatus=1 and  IsPaidInSalary=1  order by NumericCode,StringCode ";
                }
                // Fills the additional earnings table, the one added at index 6.
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_EmployeeHolidayForsalary, "");

                // Reads the additional deductions with no paid-in-salary condition, joined to net
                // earnings so that the hold-salary switch applies.
                if (string.IsNullOrWhiteSpace(FilterExpression))
                {
                    gstrSQL = @"SELECT PRoll_ActualEmployeeAdditionalDeduction.ActualEmployeeAdditionalDeductionId, PRoll_AdditionalDeductions.AdditionalDeductionName, Employees.EmployeeName, Employees.EmployeeCode, Employees.CompanyId, Employees.DepartmentId, Employees.DOJ, Employees.CompanyId, Employees.CategoryId, Employees.DepartmentId, Companies.CompanySName, Departments.DepartmentSName, PRoll_ActualEmployeeAdditionalDeduction.EmployeeId, PRoll_ActualEmployeeAdditionalDeduction.SalaryMonthYear, PRoll_ActualEmployeeAdditionalDeduction.Amount, PRoll_AdditionalDeductions.AdditionalDeductionId " +
" FROM (((((Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_ActualEmployeeAdditionalDeduction ON Employees.EmployeeId = PRoll_ActualEmployeeAdditionalDeduction.EmployeeId) INNER JOIN PRoll_AdditionalDeductions ON PRoll_ActualEmployeeAdditionalDeduction.AdditionalDeductionId = PRoll_AdditionalDeductions.AdditionalDeductionId) INNER JOIN PRoll_EmployeeNetEarnings ON (PRoll_ActualEmployeeAdditionalDeduction.SalaryMonthYear = PRoll_EmployeeNetEarnings.PayrollMonth) AND (PRoll_ActualEmployeeAdditionalDeduction.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId)  where  " + EmployeeNetEarningsFilterExpression + " and SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and Employees.RecordStatus=1  order by NumericCode,StringCode ";
                }
                else
                {
                    gstrSQL = @"SELECT PRoll_ActualEmployeeAdditionalDeduction.ActualEmployeeAdditionalDeductionId, PRoll_AdditionalDeductions.AdditionalDeductionName, Employees.EmployeeName, Employees.EmployeeCode, Employees.CompanyId, Employees.DepartmentId, Employees.DOJ, Employees.CompanyId, Employees.CategoryId, Employees.DepartmentId, Companies.CompanySName, Departments.DepartmentSName, PRoll_ActualEmployeeAdditionalDeduction.EmployeeId, PRoll_ActualEmployeeAdditionalDeduction.SalaryMonthYear, PRoll_ActualEmployeeAdditionalDeduction.Amount, PRoll_AdditionalDeductions.AdditionalDeductionId " +
                     " FROM (((((Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_ActualEmployeeAdditionalDeduction ON Employees.EmployeeId = PRoll_ActualEmployeeAdditionalDeduction.EmployeeId) INNER JOIN PRoll_AdditionalDeductions ON PRoll_ActualEmployeeAdditionalDeduction.AdditionalDeductionId = PRoll_AdditionalDeductions.AdditionalDeductionId) INNER JOIN PRoll_EmployeeNetEarnings ON (PRoll_ActualEmployeeAdditionalDeduction.SalaryMonthYear = PRoll_EmployeeNetEarnings.PayrollMonth) AND (PRoll_ActualEmployeeAdditionalDeduction.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId)  where  " + EmployeeNetEarningsFilterExpression + " and SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and " + FilterExpression + " and Employees.RecordStatus=1  order by NumericCode,StringCode ";
                }
                // Fills the additional deductions table, the one added at index 7.
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_sp_PayRollProcess_FillDataMessBillAmount, "");


                // Matches advance recoveries to net earnings on RecoverMontYear and EmployeeId, as
                // in the SQL Server branch.
                if (string.IsNullOrWhiteSpace(FilterExpression))
                {
                    gstrSQL = @"SELECT PRoll_ActualEmployeeAdvancePaymentDetails.ActualEmployeeAdvancePaymentId, Employees.EmployeeCode, Employees.EmployeeName, Employees.DOJ, Employees.CategoryId, Employees.CompanyId, Employees.DepartmentId, Companies.CompanySName, Departments.DepartmentSName, PRoll_ActualEmployeeAdvancePaymentDetails.EmployeeId, PRoll_ActualEmployeeAdvancePaymentDetails.RecoverMontYear, PRoll_ActualEmployeeAdvancePaymentDetails.AmountRecovered, PRoll_Advance.AdvanceName, PRoll_Advance.AdvanceId " +
                        " FROM (((((PRoll_ActualEmployeeAdvancePaymentDetails INNER JOIN Employees ON PRoll_ActualEmployeeAdvancePaymentDetails.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_Advance ON PRoll_ActualEmployeeAdvancePaymentDetails.AdvanceId = PRoll_Advance.AdvanceId) INNER JOIN PRoll_EmployeeNetEarnings ON (PRoll_ActualEmployeeAdvancePaymentDetails.RecoverMontYear = PRoll_EmployeeNetEarnings.PayrollMonth) AND (PRoll_ActualEmployeeAdvancePaymentDetails.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId)  where  " + EmployeeNetEarningsFilterExpression + " and RecoverMontYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and Employees.RecordStatus=1  order by NumericCode,StringCode ";
                }
                else
                {
                    gstrSQL = @"SELECT PRoll_ActualEmployeeAdvancePaymentDetails.ActualEmployeeAdvancePaymentId, Employees.EmployeeCode, Employees.EmployeeName, Employees.DOJ, Employees.CategoryId, Employees.CompanyId, Employees.DepartmentId, Companies.CompanySName, Departments.DepartmentSName, PRoll_ActualEmployeeAdvancePaymentDetails.EmployeeId, PRoll_ActualEmployeeAdvancePaymentDetails.RecoverMontYear, PRoll_ActualEmployeeAdvancePaymentDetails.AmountRecovered, PRoll_Advance.AdvanceName, PRoll_Advance.AdvanceId " +
                        " FROM (((((PRoll_ActualEmployeeAdvancePaymentDetails INNER JOIN Employees ON PRoll_ActualEmployeeAdvancePaymentDetails.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_Advance ON PRoll_ActualEmployeeAdvancePaymentDetails.AdvanceId = PRoll_Advance.AdvanceId) INNER JOIN PRoll_EmployeeNetEarnings ON (PRoll_ActualEmployeeAdvancePaymentDetails.RecoverMontYear = PRoll_EmployeeNetEarnings.PayrollMonth) AND (PRoll_ActualEmployeeAdvancePaymentDetails.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId)  where  " + EmployeeNetEarningsFilterExpression + " and  RecoverMontYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and " + FilterExpression + " and Employees.RecordStatus=1  order by NumericCode,StringCode ";
                }
                // Fills the advances table, the one added at index 8.
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_AdvanceDetails, "");
                // Does not join loan recoveries to net earnings, so only FilterExpression2, the
                // month, RecordStatus and, when given, the caller's filter narrow them.
                if (string.IsNullOrWhiteSpace(FilterExpression))
                {
                    gstrSQL = @"SELECT Employees.EmployeeCode, Employees.EmployeeName, Employees.DOJ, Employees.CategoryId, Employees.CompanyId, Employees.DepartmentId, Companies.CompanySName, Departments.DepartmentSName, PRoll_Loan.LoanId, PRoll_Loan.LoanName, PRoll_ActualEmployeeLoanPaymentDetails.ActualEmployeeLoanPaymentId, PRoll_ActualEmployeeLoanPaymentDetails.EmployeeId, PRoll_ActualEmployeeLoanPaymentDetails.RecoverMontYear, PRoll_ActualEmployeeLoanPaymentDetails.AmountRecovered " +
                            "FROM ((((Employees INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_ActualEmployeeLoanPaymentDetails ON Employees.EmployeeId = PRoll_ActualEmployeeLoanPaymentDetails.EmployeeId) INNER JOIN PRoll_Loan ON PRoll_ActualEmployeeLoanPaymentDetails.LoanId = PRoll_Loan.LoanId where  " + FilterExpression2 + " and  RecoverMontYear='" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "' and Employees.RecordStatus=1  order by NumericCode,StringCode ";
                }
                else
                {
                    // With a filter, loan rows come back without the NumericCode, StringCode
                    // ordering that the unfiltered variant and the other queries use.
                    gstrSQL = @"SELECT Employees.EmployeeCode, Employees.EmployeeName, Employees.DOJ, Employees.CategoryId, Employees.CompanyId, Employees.DepartmentId, Companies.CompanySName, Departments.DepartmentSName, PRoll_Loan.LoanId, PRoll_Loan.LoanName, PRoll_ActualEmployeeLoanPaymentDetails.ActualEmployeeLoanPaymentId, PRoll_ActualEmployeeLoanPaymentDetails.EmployeeId, PRoll_ActualEmployeeLoanPaymentDetails.RecoverMontYear, PRoll_ActualEmployeeLoanPaymentDetails.AmountRecovered " +
                            "FROM ((((Employees INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_ActualEmployeeLoanPaymentDetails ON Employees.EmployeeId = PRoll_ActualEmployeeLoanPaymentDetails.EmployeeId) INNER JOIN PRoll_Loan ON PRoll_ActualEmployeeLoanPaymentDetails.LoanId = PRoll_Loan.LoanId where  " + FilterExpression2 + " and  RecoverMontYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and " + FilterExpression + "  and Employees.RecordStatus=1";
                }
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_LoanDetails, "");
                // Reads the PF and statutory amounts joined only to Employees and Departments.
                // Neither variant applies the structure condition, RecordStatus or the hold-salary
                // switch.
                if (string.IsNullOrWhiteSpace(FilterExpression))
                {

                    gstrSQL = @"select PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId,PF_EmployeePFAmount,PF_EmployeeVolPFAmount,(PFEmployeerPensionFundAmount+PFEmployeerPFAmount) as PF_EmployeerPFAmount,EmployeeESIAmount, EmployerESIAmount,PTAmount,TotalTaxDeducted,OneTimeTax ,GratuityGross,GratuityDeducted, SupplementaryEmployeePFAmount,SupplementaryEmployerPFAmount,SupplementaryEmployerESIAmount,SupplementaryEmployeeESIAmount,SupplementaryEmployerPensionFundPFAmount,LWFEmployeeContri,SupplementaryVOLPF,PFEmployeerPensionFundAmount,PFEmployeerPFAmount ,EPF_EPS_DiffContri,  LWFEmployerContri,DepartmentSName " +
        " FROM PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN (Employees INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) ON PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId where  SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "#";
                }
                else
                {
                    // Appends the filter with its Employees qualifiers, which resolve against the
                    // joined Employees table; PF_EmployeerPFAmount is derived as in the SQL Server
                    // branch.
                    gstrSQL = @"select PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId,PF_EmployeePFAmount,PF_EmployeeVolPFAmount,(PFEmployeerPensionFundAmount+PFEmployeerPFAmount) as PF_EmployeerPFAmount,EmployeeESIAmount, EmployerESIAmount,PTAmount,TotalTaxDeducted,OneTimeTax ,GratuityGross,GratuityDeducted, SupplementaryEmployeePFAmount,SupplementaryEmployerPFAmount,SupplementaryEmployerESIAmount,SupplementaryEmployeeESIAmount,SupplementaryEmployerPensionFundPFAmount,LWFEmployeeContri,SupplementaryVOLPF,PFEmployeerPensionFundAmount,PFEmployeerPFAmount ,EPF_EPS_DiffContri,  LWFEmployerContri,DepartmentSName " +
        " FROM PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN (Employees INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) ON PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId where  SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and " + FilterExpression;

                }
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_PF_AmountStatistics, "");

            }



            // Runs for both database types. In the SQL Server case, a blank filter was already
            // replaced by "1=1", so this test is false there and the filtered variants run with "
            // and 1=1". Only the other branch can reach the unfiltered text.
            if (string.IsNullOrWhiteSpace(FilterExpression))
            {
                // Reads every column of the present-days table for the month alone, with no join,
                // so no structure, hold or RecordStatus condition applies.
                gstrSQL = @"select *  from   PRoll_EmployeeActualPresentDays  where  SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "#";
            }
            else
            {
                // Queries the present-days table with no join, so the filter loses its Employees
                // qualifier and must name columns that this table has. For example,
                // "Employees.CompanyId=3" becomes "CompanyId=3".
                gstrSQL = @"select *  from   PRoll_EmployeeActualPresentDays  where  SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and " + FilterExpression.Replace("Employees.", "");
            }

            // Fills the present-days table, the one added at index 11.
            SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_WorkingShifts, "");

            // Reads taxable FBP the same way as present days: a single table, matched on
            // SalaryMonthYear in yyyy-MM-dd form.
            if (string.IsNullOrWhiteSpace(FilterExpression))
            {
                gstrSQL = @"select *  from   Proll_TaxableFBP  where  SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_WorkingShiftsNoTime, "");
            }
            else
            {
                // Strips the Employees qualifier, so every column in the filter must exist in
                // Proll_TaxableFBP.
                gstrSQL = @"select *  from   Proll_TaxableFBP  where  SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and " + FilterExpression.Replace("Employees.", "");
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_WorkingShiftsNoTime, "");
            }
            // Reads the approved FBP proof rows for heads paid in the month. It inner joins
            // Employees and Departments, so a proof whose employee or department is missing is
            // dropped.
            if (string.IsNullOrWhiteSpace(FilterExpression))
            {
                // Is written against PRoll_FBPEmployeeProfSubmissionDetails, but it runs only
                // after the renaming on the next call. Columns such as SubmittedProffAmount,
                // IsApproved and PaidInMonth must therefore exist under the same names in the
                // renamed table.
                gstrSQL = @"SELECT PRoll_FBPEmployeeProfSubmissionDetails.SalaryHeadId, PRoll_FBPEmployeeProfSubmissionDetails.EmployeeId, PRoll_FBPEmployeeProfSubmissionDetails.SubmittedProffAmount, PRoll_FBPEmployeeProfSubmissionDetails.IsApproved, PRoll_FBPEmployeeProfSubmissionDetails.PaidInMonth, PRoll_SalaryHeads.IsAllowNegativeValue, PRoll_SalaryHeads.SalaryHeadName, PRoll_SalaryHeads.SalaryHeadPrintName, PRoll_SalaryHeads.IsPayInReimbrusmentPayslip, PRoll_SalaryHeads.IsPayInSalaryPayslip, PRoll_SalaryHeads.DisplayOrderId, PRoll_SalaryHeads.IsPaidInSalary, PRoll_SalaryHeads.ModeOfPayment, PRoll_SalaryHeads.IsFBP, PRoll_SalaryHeads.IsPayRemainingAmountTaxableAtEnd, Departments.DepartmentSName FROM ((PRoll_FBPEmployeeProfSubmissionDetails INNER JOIN PRoll_SalaryHeads ON PRoll_FBPEmployeeProfSubmissionDetails.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN Employees ON (PRoll_FBPEmployeeProfSubmissionDetails.EmployeeId = Employees.EmployeeId) AND (PRoll_FBPEmployeeProfSubmissionDetails.EmployeeId = Employees.EmployeeId)) INNER JOIN Departments ON (Employees.DepartmentId = Departments.DepartmentId) AND (Employees.DepartmentId = Departments.DepartmentId)  where PaidInMonth=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and IsApproved=1";

                // Replaces every occurrence of the submission table name, so the rows come from
                // PRoll_FBPMonthlyPaidProofDetails; the unrenamed text is never run.
                SmartOfficePayroll_FillDataTable(gstrSQL.Replace("PRoll_FBPEmployeeProfSubmissionDetails", "PRoll_FBPMonthlyPaidProofDetails"), "", Dt_WorkingShifts_DayWise, "");
            }
            else
            {
                // Keeps the filter's Employees qualifiers here, because Employees is joined,
                // unlike the present-days and taxable FBP queries.
                gstrSQL = @"SELECT PRoll_FBPEmployeeProfSubmissionDetails.SalaryHeadId, PRoll_FBPEmployeeProfSubmissionDetails.EmployeeId, PRoll_FBPEmployeeProfSubmissionDetails.SubmittedProffAmount, PRoll_FBPEmployeeProfSubmissionDetails.IsApproved, PRoll_FBPEmployeeProfSubmissionDetails.PaidInMonth, PRoll_SalaryHeads.IsAllowNegativeValue, PRoll_SalaryHeads.SalaryHeadName, PRoll_SalaryHeads.SalaryHeadPrintName, PRoll_SalaryHeads.IsPayInReimbrusmentPayslip, PRoll_SalaryHeads.IsPayInSalaryPayslip, PRoll_SalaryHeads.DisplayOrderId, PRoll_SalaryHeads.IsPaidInSalary, PRoll_SalaryHeads.ModeOfPayment, PRoll_SalaryHeads.IsFBP, PRoll_SalaryHeads.IsPayRemainingAmountTaxableAtEnd, Departments.DepartmentSName FROM ((PRoll_FBPEmployeeProfSubmissionDetails INNER JOIN PRoll_SalaryHeads ON PRoll_FBPEmployeeProfSubmissionDetails.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN Employees ON (PRoll_FBPEmployeeProfSubmissionDetails.EmployeeId = Employees.EmployeeId) AND (PRoll_FBPEmployeeProfSubmissionDetails.EmployeeId = Employees.EmployeeId)) INNER JOIN Departments ON (Employees.DepartmentId = Departments.DepartmentId) AND (Employees.DepartmentId = Departments.DepartmentId)  where PaidInMonth=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and IsApproved=1 and " + FilterExpression;


                // Renames the table in the filtered text as well, so both variants read
                // PRoll_FBPMonthlyPaidProofDetails.
                SmartOfficePayroll_FillDataTable(gstrSQL.Replace("PRoll_FBPEmployeeProfSubmissionDetails", "PRoll_FBPMonthlyPaidProofDetails"), "", Dt_WorkingShifts_DayWise, "");
            }
            // Reads expense claims directly from their table, narrowed by PayrollMonth, approval
            // and payment mode.
            if (string.IsNullOrWhiteSpace(FilterExpression))
            {
                // Compares IsApproved with the string 'true' and ModeOfPayment with
                // 'BankTransfer', so only approved claims paid by bank transfer in the month are
                // read; claims paid by any other mode are left out.
                gstrSQL = @"select * from PRoll_EmployeeExpenseClaim where PayrollMonth= #" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and IsApproved='true' and ModeOfPayment='BankTransfer'";
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_WorkingShiftsLeaveDay, "");




            }
            else
            {
                // Strips the Employees qualifier, so every column in the filter must also exist in
                // PRoll_EmployeeExpenseClaim.
                gstrSQL = @"select * from PRoll_EmployeeExpenseClaim where PayrollMonth= #" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and IsApproved='true' and ModeOfPayment='BankTransfer' and " + FilterExpression.Replace("Employees.", "");
                SmartOfficePayroll_FillDataTable(gstrSQL, "", Dt_WorkingShiftsLeaveDay, "");
            }
            #endregion
            #region Add DataTable to DataSet

            // Adds the tables in this exact order, which fixes indexes 0 to 20 in the returned
            // DataSet. Indexes 0 to 3, 12, 19 and 20 are not filled in this method. The rest are:
            // 4 actual earnings, 5 actual deductions, 6 additional earnings, 7 additional
            // deductions, 8 advances, 9 loans, 10 PF and statutory amounts, 11 present days, 13
            // taxable FBP, 14 FBP paid proofs, 15 expense claims, 16 open components, 17
            // theoretical earning rates and 18 theoretical deduction rates. Inserting or moving an
            // Add shifts every later index.
            DS_PayRollProcess.Tables.Add(Dt_EmployeeCOff);
            DS_PayRollProcess.Tables.Add(Dt_Salary_Formuale_UK_Variables);
            DS_PayRollProcess.Tables.Add(Dt_PF_AmountStatisticsHead);
            DS_PayRollProcess.Tables.Add(Dt_OTAmountStatistics);
            // Places the first filled table at index 4, after four tables this method leaves
            // without rows.
            DS_PayRollProcess.Tables.Add(Dt_EmployeeMonthlySalaryDetails);
            DS_PayRollProcess.Tables.Add(Dt_Formuale_Variables);
            DS_PayRollProcess.Tables.Add(Dt_EmployeeHolidayForsalary);
            DS_PayRollProcess.Tables.Add(Dt_sp_PayRollProcess_FillDataMessBillAmount);
            DS_PayRollProcess.Tables.Add(Dt_AdvanceDetails);
            DS_PayRollProcess.Tables.Add(Dt_LoanDetails);
            DS_PayRollProcess.Tables.Add(Dt_PF_AmountStatistics);
            DS_PayRollProcess.Tables.Add(Dt_WorkingShifts);
            DS_PayRollProcess.Tables.Add(Dt_TotalEarningValue);
            DS_PayRollProcess.Tables.Add(Dt_WorkingShiftsNoTime);
            DS_PayRollProcess.Tables.Add(Dt_WorkingShifts_DayWise);
            DS_PayRollProcess.Tables.Add(Dt_WorkingShiftsLeaveDay);
            // Places the open component heads at index 16, although they were filled second, so
            // fill order and index order differ.
            DS_PayRollProcess.Tables.Add(Dt_EmployeeFixedEarningSalaryheads);
            DS_PayRollProcess.Tables.Add(Dt_Formuale_UK_Variables);
            DS_PayRollProcess.Tables.Add(Dt_Formuale_OtherCalculation_Variables);
            DS_PayRollProcess.Tables.Add(Dt_EmployeeEmployerAdditionalEarningDetails);
            DS_PayRollProcess.Tables.Add(Dt_EmployeeEmployerAdditionalDeductionsDetails);
            #endregion


            // Returns all 21 tables even when a query matched nothing, so index positions never
            // depend on which queries returned rows.
            return DS_PayRollProcess;
        }
    }
}
