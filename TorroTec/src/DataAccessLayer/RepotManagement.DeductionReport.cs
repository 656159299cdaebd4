/*
 * Builds payroll report data by composing SQL text with date literals between # signs and filling
 * DataTables through SmartOfficePayroll_FillDataTable. DeductionReport runs one query per
 * deduction head. Each of those queries returns the same employee columns plus SalaryHeadAmount,
 * SalaryHeadName, SalaryHeadId and SalaryMonthYear, and the results are merged into one table.
 * BankFormat collects net pay rows for payout and three side tables for the same month.
 * UpdateNullValues zeroes null amount columns that the deduction sums read. SafeIdList reduces the
 * caller's id list to parsed numbers before both reports splice it into IN clauses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using TorroTec.DataAccessLayer;

namespace TorroTec.DataAccessLayer
{
    public partial class RepotManagement:DatabaseGlobal
    {
        #region "DeductionReport"
        /// <summary>
        /// Returns a DataSet with one table of deduction rows, one row per employee, month and
        /// head, for months between FromDate and ToDate inclusive. Both dates go through
        /// Convert.ToDateTime, so a string that does not parse throws inside the try, and the
        /// finally still closes the connection.
        /// </summary>
        public DataSet DeductionReport(string EmployeeIds, string FromDate, string ToDate)
        {
            // Sanitizes the id list before it is concatenated into every IN clause below. For
            // example, "12, '7',x" becomes "12,7".
            EmployeeIds = SafeIdList(EmployeeIds);
            DataSet MainDS = new DataSet();
            try
            {
                OpenConnection();
                // DT receives the first query and every other table is merged into it. Its columns
                // therefore come first, and any extra columns from later tables are added to it by
                // Merge.
                DataTable DT = new DataTable();
                DataTable DT2 = new DataTable();
                DataTable DT3 = new DataTable();
                DataTable DT4 = new DataTable();
                DataTable DT5 = new DataTable();
                DataTable DT6 = new DataTable();
                DataTable DT7 = new DataTable();
                DataTable DT8 = new DataTable();
                DataTable DT9 = new DataTable();
                DataTable DT10 = new DataTable();
                DataTable DT11 = new DataTable();
                DataTable DT12 = new DataTable();
                DataTable DT13 = new DataTable();
                DataTable DT14 = new DataTable();
                DataTable DT15 = new DataTable();

                // Employee PF is the regular amount plus the supplementary amount, for example
                // 1800 + 200 = 2000. The head name and id 4 are constants, not looked up. If
                // either column is null the SQL sum is null, which is why UpdateNullValues sets
                // these columns to 0. Each row of the deductions table in range yields one output
                // row, so three months give three PF rows.
                string sql = "SELECT (PF_EmployeePFAmount+SupplementaryEmployeePFAmount) as SalaryHeadAmount,'PF' as SalaryHeadName, 4 as SalaryHeadId,Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanySName, Departments.DepartmentSName, Employees.Grade, Employees.Team, Employees.Designation,Employees.Gender,Employees.DOJ,Employees.PFNO,Employees.ESINO,Employees.FatherName, Employees.EmployementType,  Employees.Location, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear  FROM ((PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN Employees ON PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where SalaryMonthYear between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and Employees.EmployeeId in(" + EmployeeIds + ")";
                SmartOfficePayroll_FillDataTable(sql, "", DT, "");

                // Employer PF adds the employer PF and pension fund columns under fixed head id 9.
                // It reads the same rows and filters as the PF query above.
                sql = "SELECT (PFEmployeerPFAmount+PFEmployeerPensionFundAmount) as SalaryHeadAmount,'Employer PF' as SalaryHeadName, 9 as SalaryHeadId,Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanySName, Departments.DepartmentSName, Employees.Grade, Employees.Team, Employees.Designation,Employees.Gender,Employees.DOJ,Employees.PFNO,Employees.ESINO,Employees.FatherName, Employees.EmployementType,  Employees.Location, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear  FROM ((PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN Employees ON PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where SalaryMonthYear between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and Employees.EmployeeId in(" + EmployeeIds + ")";
                SmartOfficePayroll_FillDataTable(sql, "", DT2, "");
                // Voluntary PF sums the employee and supplementary voluntary amounts under fixed
                // head id 7.
                sql = "SELECT (PF_EmployeeVolPFAmount+SupplementaryVOLPF) as SalaryHeadAmount,'Vol PF' as SalaryHeadName, 7 as SalaryHeadId,Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanySName, Departments.DepartmentSName, Employees.Grade, Employees.Team, Employees.Designation,Employees.Gender,Employees.DOJ,Employees.PFNO,Employees.ESINO,Employees.FatherName, Employees.EmployementType,  Employees.Location, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear  FROM ((PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN Employees ON PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where SalaryMonthYear between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and Employees.EmployeeId in(" + EmployeeIds + ")";
                SmartOfficePayroll_FillDataTable(sql, "", DT3, "");

                // Employee ESI sums the regular and supplementary amounts under fixed head id 6.
                sql = "SELECT (EmployeeESIAmount+SupplementaryEmployeeESIAmount) as SalaryHeadAmount,'ESI' as SalaryHeadName, 6 as SalaryHeadId,Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanySName, Departments.DepartmentSName, Employees.Grade, Employees.Team, Employees.Designation,Employees.Gender,Employees.DOJ,Employees.PFNO,Employees.ESINO,Employees.FatherName, Employees.EmployementType,  Employees.Location, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear  FROM ((PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN Employees ON PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where SalaryMonthYear between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and Employees.EmployeeId in(" + EmployeeIds + ")";
                SmartOfficePayroll_FillDataTable(sql, "", DT4, "");
                // Employer ESI sums the regular and supplementary employer amounts under fixed
                // head id 10.
                sql = "SELECT (EmployerESIAmount+SupplementaryEmployerESIAmount) as SalaryHeadAmount,'Employer ESI' as SalaryHeadName, 10 as SalaryHeadId,Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanySName, Departments.DepartmentSName, Employees.Grade, Employees.Team, Employees.Designation,Employees.Gender,Employees.DOJ,Employees.PFNO,Employees.ESINO,Employees.FatherName, Employees.EmployementType,  Employees.Location, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear  FROM ((PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN Employees ON PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where SalaryMonthYear between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and Employees.EmployeeId in(" + EmployeeIds + ")";
                SmartOfficePayroll_FillDataTable(sql, "", DT5, "");

                // PT is a single column under fixed head id 5, so no addition is involved.
                sql = "SELECT PTAmount as SalaryHeadAmount,'PT' as SalaryHeadName, 5 as SalaryHeadId,Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanySName, Departments.DepartmentSName, Employees.Grade, Employees.Team, Employees.Designation,Employees.Gender,Employees.DOJ,Employees.PFNO,Employees.ESINO,Employees.FatherName, Employees.EmployementType,  Employees.Location, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear  FROM ((PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN Employees ON PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where SalaryMonthYear between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and Employees.EmployeeId in(" + EmployeeIds + ")";
                SmartOfficePayroll_FillDataTable(sql, "", DT6, "");
                // TDS takes TotalTaxDeducted as is under fixed head id 8, from the same deductions
                // table and date range.
                sql = "SELECT TotalTaxDeducted as SalaryHeadAmount,'TDS' as SalaryHeadName, 8 as SalaryHeadId,Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanySName, Departments.DepartmentSName, Employees.Grade, Employees.Team, Employees.Designation,Employees.Gender,Employees.DOJ,Employees.PFNO,Employees.ESINO,Employees.FatherName, Employees.EmployementType,  Employees.Location, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear  FROM ((PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN Employees ON PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where SalaryMonthYear between#" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and Employees.EmployeeId in(" + EmployeeIds + ")";
                SmartOfficePayroll_FillDataTable(sql, "", DT7, "");

                // Other deduction heads come from their own table, joined to PRoll_SalaryHeads, so
                // the name and id come from data rather than constants. SalaryMonthYear sits
                // earlier in the column list here, which is harmless because Merge matches columns
                // by name.
                sql = "SELECT PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadAmount as SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadName as SalaryHeadName, PRoll_SalaryHeads.SalaryHeadId as SalaryHeadId, Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanySName, Departments.DepartmentSName, Employees.Grade, Employees.Team, PRoll_EmployeeActualDeductionSalaryHeads.SalaryMonthYear,Employees.Designation,Employees.Gender,Employees.DOJ,Employees.PFNO,Employees.ESINO,Employees.FatherName, Employees.EmployementType,  Employees.Location FROM (((PRoll_EmployeeActualDeductionSalaryHeads INNER JOIN Employees ON PRoll_EmployeeActualDeductionSalaryHeads.EmployeeId = Employees.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId where SalaryMonthYear between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and Employees.EmployeeId in(" + EmployeeIds + ")";
                SmartOfficePayroll_FillDataTable(sql, "", DT8, "");
                // Advance recoveries are aliased into the shared shape: AmountRecovered becomes
                // the amount and RecoverMontYear becomes the month. AdvanceId becomes
                // SalaryHeadId, so these ids come from PRoll_Advance and the same number may name
                // a different head than a PRoll_SalaryHeads id. The date filter applies to the
                // recovery month.
                sql = "SELECT Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanySName, Departments.DepartmentSName, Employees.Grade, Employees.Team, Employees.Designation,Employees.Gender,Employees.DOJ,Employees.PFNO,Employees.ESINO,Employees.FatherName, Employees.EmployementType, Employees.Location, PRoll_ActualEmployeeAdvancePaymentDetails.AmountRecovered as SalaryHeadAmount, PRoll_ActualEmployeeAdvancePaymentDetails.RecoverMontYear as SalaryMonthYear, PRoll_ActualEmployeeAdvancePaymentDetails.AdvanceId as SalaryHeadId, PRoll_Advance.AdvanceName as SalaryHeadName FROM (((Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_ActualEmployeeAdvancePaymentDetails ON Employees.EmployeeId = PRoll_ActualEmployeeAdvancePaymentDetails.EmployeeId) INNER JOIN PRoll_Advance ON PRoll_ActualEmployeeAdvancePaymentDetails.AdvanceId = PRoll_Advance.AdvanceId "
                    + " where PRoll_ActualEmployeeAdvancePaymentDetails.RecoverMontYear between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and Employees.EmployeeId in(" + EmployeeIds + ")";
                SmartOfficePayroll_FillDataTable(sql, "", DT9, "");
                // Additional deductions are aliased the same way. Their ids come from
                // PRoll_AdditionalDeductions, which is a separate numbering from the salary heads.
                sql = "SELECT Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanySName, Departments.DepartmentSName, Employees.Grade, Employees.Team, Employees.Designation,Employees.Gender,Employees.DOJ,Employees.PFNO,Employees.ESINO,Employees.FatherName, Employees.EmployementType, Employees.Location, PRoll_ActualEmployeeAdditionalDeduction.AdditionalDeductionId as SalaryHeadId, PRoll_ActualEmployeeAdditionalDeduction.SalaryMonthYear as SalaryMonthYear, PRoll_ActualEmployeeAdditionalDeduction.Amount as SalaryHeadAmount, PRoll_AdditionalDeductions.AdditionalDeductionName as SalaryHeadName FROM (((Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_ActualEmployeeAdditionalDeduction ON Employees.EmployeeId = PRoll_ActualEmployeeAdditionalDeduction.EmployeeId) INNER JOIN PRoll_AdditionalDeductions ON PRoll_ActualEmployeeAdditionalDeduction.AdditionalDeductionId = PRoll_AdditionalDeductions.AdditionalDeductionId "
                 + " where SalaryMonthYear between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and Employees.EmployeeId in(" + EmployeeIds + ")";
                SmartOfficePayroll_FillDataTable(sql, "", DT10, "");

                //LWF
                sql = "SELECT LWFEmployeeContri as  SalaryHeadAmount ,'LWFEmployeeContri' as SalaryHeadName, 16 as SalaryHeadId ,   Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanySName, Departments.DepartmentSName, Employees.Grade, Employees.Team, Employees.Designation,Employees.Gender,Employees.DOJ,Employees.PFNO,Employees.ESINO,Employees.FatherName, Employees.EmployementType,  Employees.Location, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear FROM ((PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN Employees ON PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where SalaryMonthYear between#" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and Employees.EmployeeId in(" + EmployeeIds + ")";
                // The employee LWF contribution gets fixed head id 16 and goes into DT12, read
                // from the same deductions table as PF and ESI.
                SmartOfficePayroll_FillDataTable(sql, "", DT12, "");


                // The employer LWF contribution gets fixed head id 17 and goes into DT13.
                sql = "SELECT LWFEmployerContri as  SalaryHeadAmount ,'LWFEmployerContri' as SalaryHeadName, 17 as SalaryHeadId ,   Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanySName, Departments.DepartmentSName, Employees.Grade, Employees.Team, Employees.Designation,Employees.Gender,Employees.DOJ,Employees.PFNO,Employees.ESINO,Employees.FatherName, Employees.EmployementType,  Employees.Location, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear FROM ((PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN Employees ON PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where SalaryMonthYear between#" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and Employees.EmployeeId in(" + EmployeeIds + ")";
                SmartOfficePayroll_FillDataTable(sql, "", DT13, "");




                // The merge order sets the row order of the final table: PF rows first, then
                // employer PF, and so on, with employer LWF last. If a column's data type differs
                // between two tables, Merge throws; the constant head ids and the looked-up ids
                // must agree in type for this to succeed.
                DT.Merge(DT2);
                DT.Merge(DT3);
                DT.Merge(DT4);
                DT.Merge(DT5);
                DT.Merge(DT6);
                DT.Merge(DT7);
                DT.Merge(DT8);
                DT.Merge(DT9);
                DT.Merge(DT10);


                //LWF
                DT.Merge(DT12);
                DT.Merge(DT13);


                // Only the merged table is added, so callers read the report from table index 0.
                MainDS.Tables.Add(DT);
            }
            finally
            {
                // This runs whether the fills succeed or throw. Any exception still reaches the
                // caller after the connection is closed.
                CloseConnection();
            }
            return MainDS;
        }
        #endregion

        #region "BankFormat"
        /// <summary>
        /// Returns four tables for one payroll month, in this order: net pay rows to transfer,
        /// independent earnings, approved monthly FBP proofs, and approved expense claims.
        /// PayrollMonth is formatted as yyyy-MM-dd, so it has to match the stored month value
        /// exactly.
        /// </summary>
        public DataSet BankFormat(DateTime PayrollMonth, string EmployeeIds)
        {
            // The same id sanitizing as DeductionReport. The result is reused in all four queries.
            EmployeeIds = SafeIdList(EmployeeIds);
            DataSet MainDS = new DataSet();
            DataTable DT = new DataTable();
            DataTable DT2 = new DataTable();
            DataTable DT3 = new DataTable();
            DataTable DT4 = new DataTable();
            DataTable DT5 = new DataTable();
            DataTable DT6 = new DataTable();
            try
            {
                OpenConnection();

                // Picks employees marked for payout this month with a positive net earning, and
                // excludes anyone whose salary is stopped or on hold. A null flag counts as not
                // set. The inner join to PRoll_FinancialInstitution also drops employees whose
                // FinancialInstitutionId has no match.
                string sql = "SELECT PRoll_EmployeeNetEarnings.NetEarning, Employees.EmployeeId, Employees.FinancialInstitutionId, Employees.EmployeeCode, Employees.EmployeeName, Employees.ModeOfPayment, Employees.BankAccountNumber, Employees.FinancialInstitutionId, Employees.Location, Employees.ContactNo, Employees.AccountHolder, Employees.IFSCCode, Employees.Email, PRoll_FinancialInstitution.FinancialInstitutionName FROM (Employees INNER JOIN PRoll_EmployeeNetEarnings ON Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) INNER JOIN PRoll_FinancialInstitution ON Employees.FinancialInstitutionId = PRoll_FinancialInstitution.FinancialInstitutionId  where Employees.EmployeeId in (" + EmployeeIds + ") and PayrollMonth=#" + PayrollMonth.ToString("yyyy-MM-dd") + "# and IsPayOut=1 and NetEarning>0  and (IsSalaryOnStop=0 or IsSalaryOnStop is null)   and (IsHoldSalary=0 or IsHoldSalary is null)";
                SmartOfficePayroll_FillDataTable(sql, "", DT, "");

                // Adds held salaries released this month by bank transfer.
                // PayrollMonth=HoldPayrollMonth takes the net earning of the month the salary was
                // held, not the current month. This query has no IsPayOut or NetEarning>0 filter.
                sql = "SELECT PRoll_EmployeeNetEarnings.NetEarning,Employees.EmployeeId,Employees.AccountHolder,Employees.IFSCCode, Employees.EmployeeCode, Employees.EmployeeName,Employees.ModeOfPayment, Employees.BankAccountNumber, Employees.FinancialInstitutionId FROM PRoll_EmployeeNetEarnings INNER JOIN (Employees INNER JOIN PRoll_HoldEmployeesSalary ON (PRoll_HoldEmployeesSalary.EmployeeId = Employees.EmployeeId) AND (Employees.EmployeeId = PRoll_HoldEmployeesSalary.EmployeeId)) ON PRoll_EmployeeNetEarnings.EmployeeId = PRoll_HoldEmployeesSalary.EmployeeId where Employees.RecordStatus=1 and ReleasePayrollMonth=#" + PayrollMonth.ToString("yyyy-MM-dd") + "# and Employees.EmployeeId in (" + EmployeeIds + ") and ReleaseMode='BankTransfer'  and PayrollMonth=HoldPayrollMonth";
                SmartOfficePayroll_FillDataTable(sql, "", DT2, "");

                // The released rows are appended to the payout table. They carry only the columns
                // selected above, so Location, ContactNo, Email and FinancialInstitutionName stay
                // null on those rows.
                DT.Merge(DT2);


                //IndependentEarning
                sql = "select * from Proll_EmployeeIndependentEarnings where EmployeeId in (" + EmployeeIds + ") and PayrollMonth=#" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                // Independent earnings are returned as raw rows for the month, filtered only by
                // employee and month.
                SmartOfficePayroll_FillDataTable(sql, "", DT4, "");

                sql = "select * from PRoll_FBPEmployeeProfSubmissionDetails where EmployeeId in (" + EmployeeIds + ") and PaidInMonth= #" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "# and IsApproved='true'";
                // The query text is built with the submission-details table name, and Replace
                // swaps it for PRoll_FBPMonthlyPaidProofDetails before running. Only the monthly
                // paid proof table is actually queried, filtered by PaidInMonth and
                // IsApproved='true'.
                SmartOfficePayroll_FillDataTable(sql.Replace("PRoll_FBPEmployeeProfSubmissionDetails", "PRoll_FBPMonthlyPaidProofDetails"), "", DT5, "");

                // Approved expense claims for the month carry their subcategory's IsPaidInSalary
                // flag. The rows are not filtered on that flag, so callers decide what to do with
                // claims not paid in salary.
                sql = "select PRoll_EmployeeExpenseClaim.*,PRoll_ExpenseSubCategory.IsPaidInSalary from PRoll_EmployeeExpenseClaim inner join PRoll_ExpenseSubCategory on PRoll_EmployeeExpenseClaim.ExpenseSubCategoryId=PRoll_ExpenseSubCategory.ExpenseSubCategoryId  where  EmployeeId in (" + EmployeeIds + ") and PayrollMonth= #" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "# and IsApproved='true'";
                SmartOfficePayroll_FillDataTable(sql, "", DT6, "");



                // The Add order fixes the table indexes callers rely on: 0 for payout, 1 for
                // independent earnings, 2 for FBP proofs and 3 for expense claims.
                MainDS.Tables.Add(DT);
                MainDS.Tables.Add(DT4);

                MainDS.Tables.Add(DT5);
                MainDS.Tables.Add(DT6);

            }
            finally
            {
                // Closes the connection opened in the try, even when a fill throws.
                CloseConnection();
            }
            return MainDS;
        } 
        #endregion


        /// <summary>
        /// Sets null amounts to 0 in the PF/ESI/PT deductions table with nine separate updates. It
        /// does not call OpenConnection itself and starts no transaction here, so if one update
        /// fails, the ones before it stay applied and the rest do not run. PTAmount,
        /// TotalTaxDeducted, the employer PF and ESI columns and the LWF columns are not touched,
        /// so nulls there reach DeductionReport as null amounts.
        /// </summary>
        public void UpdateNullValues()
        {
            string query = "update PRoll_ActualEmployeePF_ESI_PT_Deductions set PF_EmployeePFAmount=0 where PF_EmployeePFAmount is null";
            SmartOfficePayroll_ExecuteNonQuery(query, "");

            // The supplementary PF column is zeroed because DeductionReport adds it to the
            // employee PF amount.
            query = "update PRoll_ActualEmployeePF_ESI_PT_Deductions set SupplementaryEmployeePFAmount=0 where SupplementaryEmployeePFAmount is null";
            SmartOfficePayroll_ExecuteNonQuery(query, "");

            query = "update PRoll_ActualEmployeePF_ESI_PT_Deductions set PF_EmployeeVolPFAmount=0 where PF_EmployeeVolPFAmount is null";
            SmartOfficePayroll_ExecuteNonQuery(query, "");

            // The supplementary voluntary PF column is the second term of the Vol PF sum.
            query = "update PRoll_ActualEmployeePF_ESI_PT_Deductions set SupplementaryVOLPF=0 where SupplementaryVOLPF is null";
            SmartOfficePayroll_ExecuteNonQuery(query, "");

            query = "update PRoll_ActualEmployeePF_ESI_PT_Deductions set EmployeeESIAmount=0 where EmployeeESIAmount is null";
            SmartOfficePayroll_ExecuteNonQuery(query, "");

            // The supplementary ESI column is the second term of the employee ESI sum.
            query = "update PRoll_ActualEmployeePF_ESI_PT_Deductions set SupplementaryEmployeeESIAmount=0 where SupplementaryEmployeeESIAmount is null";
            SmartOfficePayroll_ExecuteNonQuery(query, "");

            // The tax, cess and one-time tax columns zeroed from here on are not read by any query
            // in this file.
            query = "update PRoll_ActualEmployeePF_ESI_PT_Deductions set CurentMonthRawTax=0 where CurentMonthRawTax is null";
            SmartOfficePayroll_ExecuteNonQuery(query, "");


            query = "update PRoll_ActualEmployeePF_ESI_PT_Deductions set CurentMonthEducationCess=0 where CurentMonthEducationCess is null";
            SmartOfficePayroll_ExecuteNonQuery(query, "");

            query = "update PRoll_ActualEmployeePF_ESI_PT_Deductions set OneTimeTax=0 where OneTimeTax is null";
            SmartOfficePayroll_ExecuteNonQuery(query, "");


        }

        /// <summary>
        /// Turns a comma-separated id string into a comma-separated list of base-10 long values.
        /// Entries that do not parse are dropped silently.
        /// </summary>
        private static string SafeIdList(string ids)
        {
            // A null or empty input is returned unchanged, so no IN list is built from it here.
            if (string.IsNullOrEmpty(ids))
                return ids;
            List<string> safeIds = new List<string>();
            foreach (string id in ids.Split(','))
            {
                long value;
                // Spaces are trimmed first, then single quotes, so " '15' " parses to 15. Parsing
                // also normalizes values, so "007" becomes "7" and "-3" is kept as -3. A value
                // outside the long range fails to parse and is dropped.
                if (long.TryParse(id.Trim().Trim('\''), out value))
                    safeIds.Add(value.ToString());
            }
            // If every entry fails to parse, this returns an empty string.
            return string.Join(",", safeIds);
        }
    }
}
