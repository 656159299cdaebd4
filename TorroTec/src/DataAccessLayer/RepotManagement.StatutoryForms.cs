/*
 * Builds the data behind payroll statutory reports: a salary dashboard, yearly PT, PF and ESI
 * listings, PT, PF and ESI forms, held salaries, final settlement statements and a monthly PF
 * report. Each public method opens the shared connection, runs either SQL text built from its
 * arguments or a named stored procedure, and closes the connection in a finally block, so a thrown
 * query still leaves it closed. Text queries run through SmartOfficePayroll_FillDataTable or
 * SmartOfficePayroll_FillDataset, and any employee id list they embed passes first through
 * ToIdList. Procedure calls bind parameters on an OleDbCommand and fill through an
 * OleDbDataAdapter. For the text queries, the order of the Tables.Add calls fixes each returned
 * table's index, and GetEmployeeSettlementPayoutStatement instead maps its rows into a typed list.
 */
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;

namespace TorroTec.DataAccessLayer
{
    public partial class RepotManagement : DatabaseGlobal
    {

        /// <summary>
        /// Returns dashboard rows for the given employees between two dates, in one of two modes
        /// chosen by ApplicableOn. Both dates are parsed with Convert.ToDateTime and written as
        /// yyyy-MM-dd between # delimiters, the date literal form used in this SQL text. An
        /// unparseable date throws while the first query string is built, before anything is
        /// filled.
        /// </summary>
        public DataSet SalaryDashBoard(string EmployeeIds,string FromDate,string ToDate,string ApplicableOn)
        {
            try
            {
                OpenConnection();
                DataSet dsreport = new DataSet();
                // The comparison is ordinal and case-sensitive, so only the exact text NetEarning
                // takes this branch. Any other value, including null or a different casing, takes
                // the salary head branch.
                if (ApplicableOn == "NetEarning")
                {
                    // Keeps only payroll months with NetEarning above zero and IsPayOut equal to
                    // 'true', with department, category and company names attached. The inner
                    // joins drop any employee who lacks a row in one of those tables.
                    string qur = "SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.FatherName, Employees.DOB, Employees.Grade, Employees.Team, Employees.Location, Employees.Designation, Departments.DepartmentSName, Categories.CategorySName, Companies.CompanySName, Employees.CompanyId, Employees.DepartmentId, Employees.CategoryId, PRoll_EmployeeNetEarnings.NetEarning, PRoll_EmployeeNetEarnings.PayrollMonth FROM (((Employees INNER JOIN PRoll_EmployeeNetEarnings ON Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId  where Employees.EmployeeId in (" + ToIdList(EmployeeIds) + ") and PayrollMonth between   #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and NetEarning>0 and IsPayOut='true'" ;

                    // In this branch dsreport holds only what this single fill adds.
                    SmartOfficePayroll_FillDataset(qur, "", dsreport, "");
                }
                else
                {
                    // Positive salary head amounts, with columns named Amount, EmployeeId and
                    // SalaryMonthYear. The additional earning query below uses the same three
                    // names, so the two tables line up for the merge.
                    string ssql = "SELECT SalaryHeadAmount as Amount,EmployeeId,SalaryMonthYear as SalaryMonthYear FROM PRoll_EmployeeActualEarningSalaryHeads where SalaryMonthYear between  #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and SalaryHeadAmount>0 and EmployeeId in (" + ToIdList(EmployeeIds) + ")";

                    DataTable dtHead = new DataTable();
                    SmartOfficePayroll_FillDataTable(ssql, "", dtHead, "");

                    // Uses the same three column names as the head query. Because the names match,
                    // Merge below appends rows column by column instead of adding new columns.
                    string ssql1 = " SELECT Amount as Amount,EmployeeId,SalaryMonthYear as SalaryMonthYear from PRoll_ActualEmployeeAdditionalEarning where SalaryMonthYear between   #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and Amount>0 and EmployeeId in (" + ToIdList(EmployeeIds) + ")";
                    DataTable dtAdditionalHead = new DataTable();
                    SmartOfficePayroll_FillDataTable(ssql1, "", dtAdditionalHead, "");

                    // This appends the regular head rows to the additional-earning rows, giving
                    // one table of the employees' positive amounts for the period. dtHead itself
                    // is not added to the result.
                    dtAdditionalHead.Merge(dtHead);



                    // Employee details paired with each salary head row in the range. Unlike the
                    // two amount queries, this one has no amount filter, so the detail table and
                    // the merged amounts table can hold different row counts.
                    string qur = "SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.FatherName, Employees.DOB, Employees.Grade, Employees.Team, Employees.Location, Employees.Designation, Departments.DepartmentSName, Categories.CategorySName, Companies.CompanySName, Employees.CompanyId, Employees.DepartmentId, Employees.CategoryId, PRoll_EmployeeActualEarningSalaryHeads.SalaryMonthYear, PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadAmount FROM (((Employees INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN PRoll_EmployeeActualEarningSalaryHeads ON Employees.EmployeeId = PRoll_EmployeeActualEarningSalaryHeads.EmployeeId where Employees.EmployeeId in (" + ToIdList(EmployeeIds) + ") and SalaryMonthYear between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "#";

                    SmartOfficePayroll_FillDataset(qur, "", dsreport, "");


                    // Added after the fill, so the merged amounts table comes after whatever
                    // tables the fill created in dsreport.
                    dsreport.Tables.Add(dtAdditionalHead); 
                }
                return dsreport;
            }
            finally
            {
                // Runs on both the normal return and an exception, so the connection is always
                // closed before control leaves the method.
                CloseConnection();
            }
        }

        /// <summary>
        /// PT Yearly Report
        /// </summary>
        /// <param name="EmployeeIds"></param>
        /// <param name="FinancialYear"></param>
        /// <returns></returns>
        public DataSet PTYearlyReport(string EmployeeIds, string FinancialYear)
        {
            try
            {
                // Returns two tables: the PT rows for the employees over one financial year, then
                // every company row.
                OpenConnection(); 
                // The helpers return the year's bounds as strings, and these go between #
                // delimiters unchanged. Whatever format they return must therefore be one the
                // database reads as a date.
                string FinancialYear_FromDate = CommonFunction.GetFinancialYearBeginDateByYear(FinancialYear);
                string FinancialYear_EndDate = CommonFunction.GetFinancialYearEndDateByYear(FinancialYear);
                // One row per employee and salary month, carrying PTGrossAmount and PTAmount with
                // department, category and company names. The inner joins leave out employees
                // missing any joined row.
                string qur = "SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.FatherName, Employees.DOB, Employees.Grade, Employees.Team, Employees.Location, Employees.Designation, Departments.DepartmentSName, Categories.CategorySName, Companies.CompanySName, Employees.CompanyId, Employees.DepartmentId, Employees.CategoryId, PRoll_ActualEmployeePF_ESI_PT_Deductions.PTGrossAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.PTAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear FROM (((Employees INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN PRoll_ActualEmployeePF_ESI_PT_Deductions ON Employees.EmployeeId = PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId where Employees.EmployeeId in (" + ToIdList(EmployeeIds) + ") and SalaryMonthYear between #" + FinancialYear_FromDate + "# and #" + FinancialYear_EndDate + "#";

                DataTable dtPTFee = new DataTable();
                SmartOfficePayroll_FillDataTable(qur, "", dtPTFee, "");

                // The companies table is unfiltered and is returned alongside the PT rows,
                // whatever companies the employees belong to.
                string qur1 = " select * from companies";
                DataTable dtComapanies = new DataTable();
                SmartOfficePayroll_FillDataTable(qur1, "", dtComapanies, "");



                // The add order sets the indexes: PT rows at index 0 and companies at index 1.
                DataSet dsReport = new DataSet();
                dsReport.Tables.Add(dtPTFee);
                dsReport.Tables.Add(dtComapanies);
                return dsReport;
            }
            finally
            {
                CloseConnection();
            } 
        }

        /// <summary>
        /// PT Form5A
        /// </summary>
        /// <param name="EmployeeIds"></param>
        /// <param name="SalaryMonthYear"></param>
        /// <returns></returns>
        public DataSet PTForm5A(string EmployeeIds, string SalaryMonthYear, int CompanyId)
        {
            try
            {
                OpenConnection();

                // Calls the usp_PRoll_PTForm5A procedure and returns whatever result sets it
                // produces. The adapter adds one table per result set.
                using (OleDbCommand cmd = new OleDbCommand("usp_PRoll_PTForm5A", objOleDbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    // OleDb binds stored procedure parameters by position, not by the @ names. The
                    // Add calls here and in the other procedure methods must therefore stay in the
                    // procedure's parameter order. EmployeeIds goes to the procedure exactly as
                    // the caller passed it, without passing through ToIdList.
                    cmd.Parameters.AddWithValue("@EmployeeIds", EmployeeIds);
                    // The month is sent as a yyyy-MM-dd string rather than a DateTime, so
                    // AddWithValue gives the parameter a text type. An unparseable month throws
                    // here, before the procedure runs.
                    cmd.Parameters.AddWithValue("@SalaryMonthYear", Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd"));
                    cmd.Parameters.AddWithValue("@CompanyId", CompanyId);

                    using (OleDbDataAdapter adpt = new OleDbDataAdapter(cmd))
                    {
                        DataSet dsRecords = new DataSet();

                        // Fill finds the connection already opened by OpenConnection and leaves it
                        // open. The finally block closes it after the using blocks have disposed
                        // the adapter and the command.
                        adpt.Fill(dsRecords);

                        // Returning inside the using blocks disposes the adapter and the command
                        // but not the filled DataSet, which goes back to the caller.
                        return dsRecords;
                    }
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// PT Form5
        /// </summary>
        /// <param name="EmployeeIds"></param>
        /// <param name="TaxPayableYear"></param>
        /// <returns></returns>
        public DataSet PTForm5(string EmployeeIds, int TaxPayableYear, int CompanyId)
        {
            try
            {
                OpenConnection();

                // Same call pattern as PTForm5A, calling usp_PRoll_PTForm5 with a yearly value
                // instead of a month.
                using (OleDbCommand cmd = new OleDbCommand("usp_PRoll_PTForm5", objOleDbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@EmployeeIds", EmployeeIds);
                    // TaxPayableYear is sent as an int with no conversion. CompanyId follows it in
                    // third position.
                    cmd.Parameters.AddWithValue("@TaxPayableYear", TaxPayableYear);
                    cmd.Parameters.AddWithValue("@CompanyId", CompanyId);
                    using (OleDbDataAdapter adpt = new OleDbDataAdapter(cmd))
                    {
                        DataSet dsRecords = new DataSet();

                        adpt.Fill(dsRecords);

                        return dsRecords;
                    }
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// PFYearlyReport
        /// </summary>
        /// <param name="EmployeeIds"></param>
        /// <param name="FinancialYear"></param>
        /// <returns></returns>
        public DataSet PFYearlyReport(string EmployeeIds, string FinancialYear)
        {
            try
            {
                OpenConnection();
                // Convert.ToInt16 throws FormatException for non-numeric text and
                // OverflowException above 32767, so a bad year fails before any query is built.
                // The short is then widened to int for the two helper calls.
                int FinancialYear1 = Convert.ToInt16(FinancialYear);
                string FinancialYear_FromDate = CommonFunction.GetFinancialYearBeginDateByYear(FinancialYear1);
                // The end bound comes from GetFinancialYearEndYearDateByYear, a different helper
                // from the one PTYearlyReport uses for its end date.
                string FinancialYear_EndDate = CommonFunction.GetFinancialYearEndYearDateByYear(FinancialYear1);
                // Keeps only employees with ISPFNo = 'true' whose deduction rows fall in the year.
                // The inner join with Companies also drops employees without a matching company
                // row, even though no company column is selected.
                string qur = @"SELECT Employees.EmployeeId,Employees.CompanyId, Employees.EmployeeCode, Employees.EmployeeName, Employees.PFNo, Employees.FatherName, Employees.Grade, Employees.Team, Employees.Location, Employees.EmployementType, Employees.Designation, Departments.DepartmentSName, Categories.CategorySName, PRoll_ActualEmployeePF_ESI_PT_Deductions.PF_EmployeePFAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.PFGrossAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployerPFGross, PRoll_ActualEmployeePF_ESI_PT_Deductions.PF_EmployeePFAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.PFEmployeerPensionFundAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.PFEmployeerPFAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.VolPFPercentage, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear FROM (((Employees INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_ActualEmployeePF_ESI_PT_Deductions ON Employees.EmployeeId = PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId where Employees.EmployeeId in (" + ToIdList(EmployeeIds) + ") and ISPFNo='true' and SalaryMonthYear between #" + FinancialYear_FromDate + "# and #" + FinancialYear_EndDate + "#";


                DataTable dtPF = new DataTable();
                SmartOfficePayroll_FillDataTable(qur, "", dtPF, "");

                // As in PTYearlyReport, every company row is returned as a second table.
                string qur1 = " select * from companies";
                DataTable dtComapanies = new DataTable();
                SmartOfficePayroll_FillDataTable(qur1, "", dtComapanies, "");


                // The add order sets the indexes: PF rows at index 0 and companies at index 1.
                DataSet dsReport = new DataSet();
                dsReport.Tables.Add(dtPF);
                dsReport.Tables.Add(dtComapanies);
                return dsReport;
            }
            finally
            {
                CloseConnection();
            }
        }


        /// <summary>
        /// PF Form6A
        /// </summary>
        /// <param name="EmployeeIds"></param>
        /// <param name="TaxCalculationYear"></param>
        /// <returns></returns>
        public DataSet PFForm6A(string EmployeeIds, string TaxCalculationYear)
        {
            try
            {
                OpenConnection();

                // Calls usp_PRoll_PFForm6A with two positional parameters and returns its result
                // sets.
                using (OleDbCommand cmd = new OleDbCommand("usp_PRoll_PFForm6A", objOleDbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@EmployeeIds", EmployeeIds);
                    // TaxCalculationYear is passed as the caller's string, unparsed, so the
                    // procedure does any conversion.
                    cmd.Parameters.AddWithValue("@TaxCalculationYear", TaxCalculationYear);

                    using (OleDbDataAdapter adpt = new OleDbDataAdapter(cmd))
                    {
                        DataSet dsRecords = new DataSet();

                        adpt.Fill(dsRecords);

                        return dsRecords;
                    }
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// PF Form5
        /// </summary>
        /// <param name="EmployeeIds"></param>
        /// <param name="SalaryMonth"></param>
        /// <returns></returns>
        public DataSet PFForm5(string EmployeeIds, string SalaryMonth)
        {
            try
            {
                OpenConnection();

                // Calls usp_PRoll_PFForm5 for a single salary month.
                using (OleDbCommand cmd = new OleDbCommand("usp_PRoll_PFForm5", objOleDbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@EmployeeIds", EmployeeIds);
                    // The month is normalised to yyyy-MM-dd text. Any parseable input, such as a
                    // mid-month date, is sent as that exact day.
                    cmd.Parameters.AddWithValue("@SalaryMonth", Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd"));

                    using (OleDbDataAdapter adpt = new OleDbDataAdapter(cmd))
                    {
                        DataSet dsRecords = new DataSet();

                        adpt.Fill(dsRecords);

                        return dsRecords;
                    }
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// PF FORM3A
        /// </summary>
        /// <param name="EmployeeIds"></param>
        /// <param name="TaxPayableYear"></param>
        /// <returns></returns>
        public DataSet PFForm3A(string EmployeeIds, string TaxPayableYear)
        {
            try
            {
                OpenConnection();

                // Calls usp_PRoll_PFForm3A with the employee list and a year.
                using (OleDbCommand cmd = new OleDbCommand("usp_PRoll_PFForm3A", objOleDbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@EmployeeIds", EmployeeIds);
                    // TaxPayableYear is a string here, unlike the int parameter of the same name
                    // in PTForm5. It is passed without parsing.
                    cmd.Parameters.AddWithValue("@TaxPayableYear", TaxPayableYear);

                    using (OleDbDataAdapter adpt = new OleDbDataAdapter(cmd))
                    {
                        DataSet dsRecords = new DataSet();

                        adpt.Fill(dsRecords);

                        return dsRecords;
                    }
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// PF Form10
        /// </summary>
        /// <param name="EmployeeIds"></param>
        /// <param name="SalaryMonth"></param>
        /// <returns></returns>
        public DataSet PFForm10(string EmployeeIds, string SalaryMonth)
        {

            try
            {
                OpenConnection();

                // Calls usp_PRoll_PFForm10 for a single salary month, with the same parameter
                // shapes as PFForm5.
                using (OleDbCommand cmd = new OleDbCommand("usp_PRoll_PFForm10", objOleDbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@EmployeeIds", EmployeeIds);
                    cmd.Parameters.AddWithValue("@SalaryMonth", Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd"));

                    using (OleDbDataAdapter adpt = new OleDbDataAdapter(cmd))
                    {
                        DataSet dsRecords = new DataSet();

                        adpt.Fill(dsRecords);

                        return dsRecords;
                    }
                }
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// HOld employee Salary
        /// </summary>
        /// <param name="PayrollMonth"></param>
        /// <returns></returns>
        public DataSet HoldEmployeeSalary(string PayrollMonth)
        {
            try
            {

                OpenConnection();
                // Employees whose salary is on hold for the month. Both the present days row and
                // the net earnings row must be for that month, and only rows with IsHoldSalary = 1
                // are kept. The two tables are joined only through EmployeeId, so an employee with
                // several rows in either table for the month appears once per pairing.
                string strSQLQuery = @"SELECT PRoll_EmployeeNetEarnings.EmployeeNetEarningId, PRoll_EmployeeNetEarnings.EmployeeId, PRoll_EmployeeNetEarnings.PayrollMonth, PRoll_EmployeeNetEarnings.NetEarning, PRoll_EmployeeNetEarnings.GrossTotal, PRoll_EmployeeNetEarnings.IsPayOut, PRoll_EmployeeNetEarnings.IsPaidByCash, PRoll_EmployeeNetEarnings.IsPaidByBankTransfer, PRoll_EmployeeNetEarnings.IsPaidByCheque, PRoll_EmployeeNetEarnings.ChequeNumber, PRoll_EmployeeNetEarnings.IsSalaryOnStop, Employees.EmployeeName, Employees.EmployeeCode, Employees.BankAccountNumber, PRoll_EmployeeActualPresentDays.SalaryPayDays, PRoll_EmployeeActualPresentDays.PresentDays FROM (Employees INNER JOIN PRoll_EmployeeActualPresentDays ON Employees.EmployeeId = PRoll_EmployeeActualPresentDays.EmployeeId) INNER JOIN PRoll_EmployeeNetEarnings ON Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId WHERE  PRoll_EmployeeActualPresentDays.SalaryMonthYear = #" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "# AND   PRoll_EmployeeNetEarnings.PayrollMonth = #" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "# AND PRoll_EmployeeNetEarnings.IsHoldSalary = 1    ";

                DataSet dsSearch = new DataSet();

                // The dataset is returned as filled, with no further tables added.
                SmartOfficePayroll_FillDataset(strSQLQuery, "", dsSearch, "");
                return dsSearch;
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// GetEmployeeSettlementPayoutStatement
        /// </summary>
        /// <param name="PayrollMonth"></param>
        /// <returns></returns>
        public List<EmployeeFinalSettlementDetails> GetEmployeeSettlementPayoutStatement(string PayrollMonth)
        {
            // The empty list is what gets returned only if the query succeeds. There is no catch,
            // so a failure propagates after the finally block runs.
            List<EmployeeFinalSettlementDetails> lstEmployee = new List<EmployeeFinalSettlementDetails>();
            // Declared outside the try so the finally block can dispose it.
            DataSet dsRecords = new DataSet();
            try
            {

                OpenConnection();
                DateTime dtPayrollMonth = Convert.ToDateTime(PayrollMonth);
                // firstdate and Lastdate bracket the calendar month that contains PayrollMonth,
                // whatever day the input names. DaysInMonth supplies the last day: 30 for April,
                // and 28 or 29 for February depending on the leap year.
                string firstdate = Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM") + "-01";
                string Lastdate = Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM") + "-" + System.DateTime.DaysInMonth(dtPayrollMonth.Year, dtPayrollMonth.Month).ToString();
                // Selects every settlement column plus Employees.* and the company and department
                // names. The left join keeps settlements whose employee has no financial
                // institution, and isnull turns that missing name into an empty string. The first
                // three LeaveTypeNEncashLeaved columns are selected a second time under ...Amount
                // aliases, so the result also has columns with those names. Rows are chosen by
                // SettlementDoneOn falling within the month.
                string strSQLQuery = " SELECT     PRoll_EmployeeFinalSettlementDetails.EmployeeFinalSettlementDetailsId,PRoll_EmployeeFinalSettlementDetails.ExpenseClaimAmount, PRoll_EmployeeFinalSettlementDetails.SettlementDoneOn,PRoll_EmployeeFinalSettlementDetails.ResginationSubmittedOn, PRoll_EmployeeFinalSettlementDetails.DateOfLeaving, "
                + @"                        PRoll_EmployeeFinalSettlementDetails.TotalNoticePeriodDays, PRoll_EmployeeFinalSettlementDetails.NoticePeriodDaysServed, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.ShortFallNotice, PRoll_EmployeeFinalSettlementDetails.PayrollMonth1, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.PayrollMonth1DaysWorked, PRoll_EmployeeFinalSettlementDetails.PayrollMonth2, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.PayrollMonth2DaysWorked, PRoll_EmployeeFinalSettlementDetails.PayrollMonth3, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.PayrollMonth3DaysWorked, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeId1, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.LeaveType1EncashLeaved, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeId2, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.LeaveType2EncashLeaved, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeId3, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.LeaveType3EncashLeaved, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeId4, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.LeaveType4EncashLeaved, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeId5, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.LeaveType5EncashLeaved, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeId6, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.LeaveType6EncashLeaved, PRoll_EmployeeFinalSettlementDetails.PendingLoan1Id, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.PendingLoan1Amount, PRoll_EmployeeFinalSettlementDetails.PendingLoan2Id, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.PendingLoan2Amount, PRoll_EmployeeFinalSettlementDetails.PendingLoan3Id, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.PendingLoan3Amount, PRoll_EmployeeFinalSettlementDetails.PendingAdvance1Id, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.PendingAdvance1Amount, PRoll_EmployeeFinalSettlementDetails.PendingAdvance2Id, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.PendingAdvance2Amount, PRoll_EmployeeFinalSettlementDetails.PendingAdvance3Id, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.PendingAdvance3Amount, PRoll_EmployeeFinalSettlementDetails.PayrollMonth1Amount, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.PayrollMonth2Amount, PRoll_EmployeeFinalSettlementDetails.PayrollMonth3Amount, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.NoOfYears, PRoll_EmployeeFinalSettlementDetails.GratuityAmount, PRoll_EmployeeFinalSettlementDetails.PaymentMode, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.PendingLoanName1, PRoll_EmployeeFinalSettlementDetails.PendingLoanName2, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.PendingLoanName3, PRoll_EmployeeFinalSettlementDetails.PendingAdvanceName1, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.PendingAdvanceName2, PRoll_EmployeeFinalSettlementDetails.PendingAdvanceName3, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeName1, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeName2, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeName3, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeName4, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeName5, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeName6, PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction1Id, PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction1Name, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction1Amount, PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction2Id,PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction2Name, PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction2Amount, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction3Id, PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction3Name, " +
         @"                        PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction3Amount,LeaveType1EncashLeaved as LeaveType1EncashLeavedAmount,LeaveType2EncashLeaved as LeaveType2EncashLeavedAmount,LeaveType3EncashLeaved as LeaveType3EncashLeavedAmount,CompanySName,DepartmentSName, Employees.*, isnull(PRoll_FinancialInstitution.FinancialInstitutionName,'') as FinancialInstitutionName FROM"+
@"            PRoll_EmployeeFinalSettlementDetails INNER JOIN Employees ON PRoll_EmployeeFinalSettlementDetails.EmployeeId = Employees.EmployeeId INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId LEFT OUTER JOIN PRoll_FinancialInstitution ON Employees.FinancialInstitutionId = PRoll_FinancialInstitution.FinancialInstitutionId " +
         @" where SettlementDoneOn between #" + firstdate + "#  and #" + Lastdate + "#  ";
                     


                SmartOfficePayroll_FillDataset(strSQLQuery, "", dsRecords, "");
                // ConvertDataTable turns the first table's rows into
                // EmployeeFinalSettlementDetails objects.
                lstEmployee =  CommonFunction.ConvertDataTable<EmployeeFinalSettlementDetails>(dsRecords.Tables[0]); 
            }
            finally
            {
                CloseConnection();
                // The DataSet only stages the rows, so it is disposed here after the connection is
                // closed.
                dsRecords.Dispose();
            }
            return lstEmployee;
        }

        /// <summary>
        /// ESI Yearly Report
        /// </summary>
        /// <param name="EmployeeIds"></param>
        /// <param name="FinancialYear"></param>
        /// <returns></returns>
        public DataSet ESIYearlyReport(string EmployeeIds, string FinancialYear)
        {
            try
            {
                OpenConnection(); 
                // The start bound is built by concatenating the year text directly, not through
                // CommonFunction. For a start year Y the range begins at Y-04-01.
                string FinancialYear_FromDate = FinancialYear + "-04-01";
                // The parse runs before the query string is built, so a non-numeric year throws
                // FormatException before any query runs.
                int FinancialYear1 = Convert.ToInt16(FinancialYear);
                int FinancialYear2 = FinancialYear1 + 1;
                // The end date is formed from the following year's number. For a start year Y, the
                // range ends at (Y+1)-03-31.
                var FinancialYear_EndDate = FinancialYear2.ToString() + "-03-31";
                // Keeps only employees with IsESINo = 'true', with their ESI gross, employee and
                // employer amounts for each month in the range. The inner joins drop employees
                // missing any joined row.
                string qur = "SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.ESINo, Employees.FatherName, Employees.Grade, Employees.Team, Employees.Location, Employees.EmployementType, Employees.Designation, Departments.DepartmentSName, Categories.CategorySName, PRoll_ActualEmployeePF_ESI_PT_Deductions.ESIGrossAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeESIAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployerESIAmount, " +
   " PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear FROM (((Employees INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_ActualEmployeePF_ESI_PT_Deductions ON Employees.EmployeeId = PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId where Employees.EmployeeId in (" + ToIdList(EmployeeIds) + ") and IsESINo='true' and SalaryMonthYear between #" + FinancialYear_FromDate + "# and #" + FinancialYear_EndDate + "#";


                DataTable dtESI = new DataTable();
                SmartOfficePayroll_FillDataTable(qur, "", dtESI, "");

                // As in the other yearly reports, every company row becomes a second table.
                string qur1 = " select * from companies";
                DataTable dtComapanies = new DataTable();
                SmartOfficePayroll_FillDataTable(qur1, "", dtComapanies, "");


                // The add order sets the indexes: ESI rows at index 0 and companies at index 1.
                DataSet dsReport = new DataSet();
                dsReport.Tables.Add(dtESI);
                dsReport.Tables.Add(dtComapanies);
                return dsReport;
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// ESIForm6
        /// </summary>
        /// <param name="EmployeeIds"></param>
        /// <param name="Period"></param>
        /// <param name="Year"></param>
        /// <returns></returns>
        public DataSet ESIForm6(string EmployeeIds, int Period, int Year)
        {
            try
            {
                OpenConnection();

                // Calls usp_PRoll_ESIForm6, which takes a period number and a year instead of a
                // date.
                using (OleDbCommand cmd = new OleDbCommand("usp_PRoll_ESIForm6", objOleDbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@EmployeeIds", EmployeeIds);
                    // Period and Year are passed as ints, in that order after EmployeeIds.
                    cmd.Parameters.AddWithValue("@Period", Period);
                    cmd.Parameters.AddWithValue("@Year", Year);

                    using (OleDbDataAdapter adpt = new OleDbDataAdapter(cmd))
                    {
                        DataSet dsRecords = new DataSet();

                        adpt.Fill(dsRecords);

                        return dsRecords;
                    }
                }
            }
            finally
            {
                CloseConnection();
            }
        }



        /// <summary>
        /// PF Monthly Report
        /// </summary>
        /// <param name="EmployeeIds"></param>
        /// <param name="SalaryMonth"></param>
        /// <returns></returns>
        public DataSet PFMonthlyReport(string EmployeeIds, string SalaryMonth)
        {


            // Declared outside the try so it is returned after the finally block has closed the
            // connection. The method returns five tables in a fixed order.
            DataSet dsRecords = new DataSet();
            try
            {
                OpenConnection();

                DataTable dtResponsiblePerosn = new DataTable();
                DataTable dtprollPFDetails = new DataTable();
                DataTable dtRates = new DataTable();
                DataTable dtComapanies = new DataTable();
                DataTable dtPresentDays = new DataTable();

                // All rows of the master company table, with the responsible person's name and the
                // company's name, address, codes and PF number.
                string stqur = @"select ResponsiblePerosnName,MasterCompanyAddress,MasterCompanyName,MasterCompanyCode,MasterCompanyGroupCode,MasterCompanyPFNo from PRoll_MasterCompany";
                SmartOfficePayroll_FillDataTable(stqur, "", dtResponsiblePerosn, "");

                // Joins attendance to PF deductions on both employee and salary month, so each
                // deduction row pairs with the same month's attendance. Only employees with IsPFNo
                // = 1 are kept.
                stqur = @"SELECT Employees.EmployeeId as EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.PFNo,Employees.UANNo, PRoll_ActualEmployeePF_ESI_PT_Deductions.*, Employees.CompanyId, Companies.CompanySName, PRoll_EmployeeActualPresentDays.AbsentDays " +
@"FROM ((PRoll_EmployeeActualPresentDays INNER JOIN PRoll_ActualEmployeePF_ESI_PT_Deductions ON (PRoll_EmployeeActualPresentDays.SalaryMonthYear = PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear) AND (PRoll_EmployeeActualPresentDays.EmployeeId = PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId)) INNER JOIN Employees ON (PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId) AND (PRoll_EmployeeActualPresentDays.EmployeeId = Employees.EmployeeId)) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId where PRoll_EmployeeActualPresentDays.EmployeeId in(" + ToIdList(EmployeeIds) + @") and PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + @"# and IsPFNo=1";
                SmartOfficePayroll_FillDataTable(stqur, "", dtprollPFDetails, "");



                // Selects the rate row in effect for the month. The filter keeps rows whose
                // EffectiveFrom is on or before the month, and ordering by EffectiveFrom
                // descending with top 1 picks the most recent of them. If no row qualifies, the
                // table is empty.
                stqur = @"select top 1   AccNo2MinCharges,AccNo21MinCharges,AccNo22MinCharges from  PRoll_PF_ESICRates where #" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + @"#>=EffectiveFrom order by EffectiveFrom desc";
                SmartOfficePayroll_FillDataTable(stqur, "", dtRates, "");

                // Every company with its PF group number. The left join with isnull gives an empty
                // string for a company with no PF group.
                stqur = @"SELECT Companies.*, isnull(PRoll_PFGroup.PFNumber,'') as PFNumber  FROM Companies LEFT JOIN PRoll_PFGroup ON Companies.PFGroupId = PRoll_PFGroup.PFGroupId";
                SmartOfficePayroll_FillDataTable(stqur, "", dtComapanies, "");


                // Attendance for the same employees and month, queried on its own. It therefore
                // also holds employees who have no PF deductions row that month.
                stqur = @"select EmployeeId,SalaryMonthYear,SalaryPayDays,PresentDays,SalaryCalendarDays,AbsentDays  from PRoll_EmployeeActualPresentDays where EmployeeId in (" + ToIdList(EmployeeIds) + @") and SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + @"#";
                SmartOfficePayroll_FillDataTable(stqur, "", dtPresentDays, "");


                // Indexes follow the add order: 0 master company, 1 PF details, 2 rates, 3
                // companies, 4 attendance.
                dsRecords.Tables.Add(dtResponsiblePerosn);
                dsRecords.Tables.Add(dtprollPFDetails);
                dsRecords.Tables.Add(dtRates);
                dsRecords.Tables.Add(dtComapanies);
                dsRecords.Tables.Add(dtPresentDays); 
            }
            finally
            {
                CloseConnection();
            }
            return dsRecords;
        }

        /// <summary>
        /// Keeps only numeric ids of a comma separated id list
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        private static string ToIdList(string ids)
        {
            // Null or empty input is returned unchanged, with no parsing.
            if (string.IsNullOrEmpty(ids))
                return ids;

            List<string> validIds = new List<string>();
            // Each comma-separated part is trimmed and parsed as a long, parts that fail are
            // dropped, and the rest are rewritten from the parsed value. For example, "12,
            // 7,abc,007" becomes "12,7,7": duplicates stay, leading zeros go, and "abc" is
            // removed.
            foreach (string id in ids.Split(','))
            {
                long value;
                if (long.TryParse(id.Trim(), out value))
                    validIds.Add(value.ToString());
            }
            // If no part parses, the result is an empty string.
            return string.Join(",", validIds);
        }
    }
}
