/*
 * Gathers the data an income-tax computation report needs for the employees in a comma-separated
 * id list, over one month range and financial year, and returns it as a DataSet of tables in a
 * fixed order. EmployeeITcomputationReport filters the id list, opens the connection, and runs a
 * series of SQL queries through SmartOfficePayroll_FillDataTable, each into its own DataTable.
 * Several queries alias their columns to match another table and are merged into it, such as
 * gratuity and leave encashment into the included salary and proof submission tables. Earned FBP
 * amounts then overwrite planned ones. The connection is closed in a finally block.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using MoreLinq;
using System.Web;

namespace TorroTec.DataAccessLayer
{
    public partial class RepotManagement : DatabaseGlobal
    {
        public DataSet EmployeeITcomputationReport(string EmployeeId, int SalaryStructureId, DateTime BeginMonth, DateTime EndMonth,int FinancialYear,bool IsFromITComputation=false)
        {
            // Runs before the connection is opened below, so it sits outside the try/finally that
            // closes the connection.
            UpdateNullValues();
            DataSet ReturnDs = new DataSet();
            // Keeps only digits, commas and spaces, because the id list is concatenated into every
            // IN(...) clause below; for example "12, 34a" becomes "12, 34". A null list is left as
            // null.
            if (EmployeeId != null)
                EmployeeId = new string(EmployeeId.Where(c => char.IsDigit(c) || c == ',' || c == ' ').ToArray());
            try
            {
                // Paired with CloseConnection in the finally block, so the connection is closed
                // whether the queries succeed or throw. There is no outer catch, so exceptions
                // reach the caller.
                OpenConnection();

                DataTable dtMainData = new DataTable();
                DataTable dtOtherIncome = new DataTable();
                DataTable dtIncludeSalary = new DataTable();
                DataTable dtTheroticalMonthlyTaxableAmount = new DataTable();
                DataTable dtPFEsiPTAmount = new DataTable();
                DataTable dtLastMonthPFEsiPTAmount = new DataTable();
                DataTable dtTheroticalMonthlyDeductionAmount = new DataTable();
                DataTable dtIncomeTaxCalculation = new DataTable();
                DataTable dtTDSExemptions = new DataTable();
                DataTable dtHousePropertyExemptions = new DataTable();
                DataTable dtLetOutHousePropertyExemptions = new DataTable();
                DataTable dtProofSubmission = new DataTable();
                DataTable dtSalaryHeads = new DataTable();
                DataTable dtnonTaxableFBP = new DataTable();
                DataTable dtArrearAmount = new DataTable();
                DataTable dtAdditionalEarning = new DataTable();
                DataTable dtAdditionalEarningList = new DataTable();
                DataTable dtMasterCompany = new DataTable();
                DataTable dtActualFBP = new DataTable();
                DataTable dtOpeningComponent = new DataTable();

                DataTable dtProofPaidMonthly = new DataTable();
                DataTable dtHRATaxableDetails = new DataTable();
                DataTable dtEmployeeTaxableComputation = new DataTable();
                DataTable dtActualFBPFinalComputation = new DataTable();

                string Str = "";
                // The two branches build the same query, except that this one adds Top 1. With the
                // order by PayrollMonth desc, the main table then holds only the first row in that
                // order across the whole id list. Without the flag, every matching row is
                // returned. The # delimiters are the date literal syntax of the Access SQL dialect
                // used throughout this method.
                if (IsFromITComputation)
                    Str = "Select Top 1 " +
                      " EmployeeCode, EmployeeName, Employees.EmployeeId, Gender, DOB, DOJ,DOC, Designation, PANNo,Location,  " +
                      " TaxableIncome,TotalTaxRefundableAmount,TaxPaidTillDateSurCharge, CalculatedRawTax, RebateAmount,  " +
                      " TaxToBePaid, TaxToBePaidRawTax, TaxToBePaidSurcharge,  TaxToBePaidEduCess, TaxPaidTillDateRawTax," +
                      "TaxPaidTillDateEduCess, TaxPaidTillDateRawTaxPreviousEmployment, TaxPaidTillDateEducationCessPreEmployment,  " +
                      "TaxPaidTillDateSurChargePreEmployment, BalancePayableRawTax," +
                      "OtherIncomeTotal, IncomeAfterExemptionDLessEPlusF" +
                      ",GrossSalaryAandC, TotalEmploymentTaxDeductedAsOf,IncomeAfterGLessH,TotalPTDeduction" +
                      ",IncomeAfterIPlusJ,  TotalIncomePreviousEmployment" +
                      ",TotalPFPreviousEmployment,TotalPTPreviousEmployment" +
                      ",TotalExemptedAmount,PreviousEmploymentRawTax" +
                      ",PreviousEmploymentIncomeTax,PreviousEmploymentEducationCess" +
                      ",StanderedDeductionAmount,Section80DTotalDeducitibleAmount" +
                      " FROM         PRoll_EmployeeTaxComputation INNER JOIN " +
                      "  Employees ON PRoll_EmployeeTaxComputation.EmployeeId = Employees.EmployeeId " +
                      " where PRoll_EmployeeTaxComputation.EmployeeId in(" + EmployeeId + ") " +
                      "and DOR>=#" + BeginMonth.ToString("yyyy-MM-dd") + "# and (PayrollMonth between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "#" +
                      " or PayrollMonth is null) order by PayrollMonth desc";
                else
                    Str = "Select " +
                      " EmployeeCode, EmployeeName, Employees.EmployeeId, Gender, DOB, DOJ,DOC, Designation, PANNo,Location,  " +
                      "TaxableIncome,TotalTaxRefundableAmount,TaxPaidTillDateSurCharge, CalculatedRawTax, RebateAmount,  " +
                      " TaxToBePaid, TaxToBePaidRawTax, TaxToBePaidSurcharge,  TaxToBePaidEduCess, TaxPaidTillDateRawTax," +
                      "TaxPaidTillDateEduCess, TaxPaidTillDateRawTaxPreviousEmployment, TaxPaidTillDateEducationCessPreEmployment,  " +
                      "TaxPaidTillDateSurChargePreEmployment, BalancePayableRawTax," +
                      "OtherIncomeTotal, IncomeAfterExemptionDLessEPlusF" +
                      ",GrossSalaryAandC, TotalEmploymentTaxDeductedAsOf,IncomeAfterGLessH,TotalPTDeduction" +
                      ",IncomeAfterIPlusJ,  TotalIncomePreviousEmployment" +
                      ",TotalPFPreviousEmployment,TotalPTPreviousEmployment" +
                      ",TotalExemptedAmount,PreviousEmploymentRawTax" +
                      ",PreviousEmploymentIncomeTax,PreviousEmploymentEducationCess" +
                      ",StanderedDeductionAmount,Section80DTotalDeducitibleAmount" +
                      " FROM         PRoll_EmployeeTaxComputation INNER JOIN " +
                      "  Employees ON PRoll_EmployeeTaxComputation.EmployeeId = Employees.EmployeeId " +
                      " where PRoll_EmployeeTaxComputation.EmployeeId in(" + EmployeeId + ") " +
                      "and DOR>=#" + BeginMonth.ToString("yyyy-MM-dd") + "# and (PayrollMonth between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "#" +
                      " or PayrollMonth is null) order by PayrollMonth desc";
                // Becomes table 0 of the result. Rows with a null PayrollMonth are kept by the "or
                // PayrollMonth is null" branch, even outside the month range.
                SmartOfficePayroll_FillDataTable(Str, "", dtMainData);
                 
                // Other income is selected by FinancialYear alone, not by the month range.
                Str = "select * from PRoll_EmployeeOtherIncome where EmployeeId in(" + EmployeeId + ") and FinancialYear="+FinancialYear.ToString();
                SmartOfficePayroll_FillDataTable(Str, "", dtOtherIncome);

                // The join to PRoll_SalaryHeads keeps only rows whose SalaryHeadId exists there.
                // Rows with SalaryHeadAmount -1 are dropped, and ordering by SalaryMonthYear
                // ascending gives month-by-month order.
                Str = "select PRoll_EmployeeActualEarningSalaryHeads.* from PRoll_EmployeeActualEarningSalaryHeads inner join PRoll_SalaryHeads on " +
                " PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId=PRoll_SalaryHeads.SalaryHeadId " +
                " where EmployeeId in (" + EmployeeId + ") and SalaryMonthYear between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "# and SalaryHeadAmount<>-1" +
                "   order by SalaryMonthYear asc";
                SmartOfficePayroll_FillDataTable(Str, "", dtIncludeSalary);


                //Added to include Gratuity and Leave encashment 
                MasterCompanyManagement objMasterCompanyManagement = new MasterCompanyManagement();
                // The gratuity head id comes from the company master record. It is used both as
                // the SalaryHeadId of the gratuity earning rows and of the gratuity exemption rows
                // further down.
                int GratuityId = objMasterCompanyManagement.GetMasterCompanyDetails().GratuitySalaryHeadId;

                DataTable dtGratuity = new DataTable();
                // Aliases gratuity disbursements to the column names of the actual earning rows
                // (ActualEarningSalaryHeadId fixed at 0, PayMonth as SalaryMonthYear), so they can
                // be merged into dtIncludeSalary as if they were salary heads. Only disbursements
                // with PaymentMode 'Include in FFS' are taken.
                Str = "select 0 as ActualEarningSalaryHeadId,EmployeeId,PayMonth as SalaryMonthYear,"+GratuityId.ToString()+
                    " as SalaryHeadId,GratuityAmount as SalaryHeadAmount from PRoll_EmployeeGratuityDisbrusment " 
                + " where EmployeeId in (" + EmployeeId + ")  and PayMonth between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "#" +
                " and PaymentMode='Include in FFS'" +
                "   order by PayMonth asc";
                SmartOfficePayroll_FillDataTable(Str, "", dtGratuity);

                // These tables have no primary key, so Merge appends the gratuity rows rather than
                // matching them to existing ones. Any column missing from the target is added.
                dtIncludeSalary.Merge(dtGratuity);

                DataTable dtLeaveEncashment = new DataTable();
                // Builds leave encashment rows the same way as the gratuity rows, but with the
                // literal SalaryHeadId 14 instead of a configured id. As with gratuity, only
                // 'Include in FFS' payments are taken.
                Str = "select 0 as ActualEarningSalaryHeadId,EmployeeId,PayMonth as SalaryMonthYear,14 as SalaryHeadId,EncashmentAmount as SalaryHeadAmount from " +
                    "proll_EmployeeLeaveEncashment " 
                 + "where EmployeeId in (" + EmployeeId + ")  and PayMonth between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "#" +
                " and PaymentMode='Include in FFS'" +
                "   order by PayMonth asc";
                SmartOfficePayroll_FillDataTable(Str, "", dtLeaveEncashment);

                // Appended like the gratuity rows, so dtIncludeSalary ends up holding actual
                // earnings, gratuity and leave encashment, all in one column layout.
                dtIncludeSalary.Merge(dtLeaveEncashment);

 
                // Theoretical fixed earnings exclude heads 2, 14, 15 and 22. Head 14 is also the
                // id given to the leave encashment rows above.
                Str = "select PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.* from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails inner join PRoll_SalaryHeads on " +
                "  PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId=PRoll_SalaryHeads.SalaryHeadId " +
                " where EmployeeId in (" + EmployeeId + ") and SalaryMonthYear between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "# " +
                "and SalaryHeadAmount<>-1 and PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId Not in(2,14,15,22) " +
                " order by SalaryMonthYear asc ";
                SmartOfficePayroll_FillDataTable(Str, "", dtTheroticalMonthlyTaxableAmount);

                 
                // Each deduction column adds the regular and supplementary parts, and
                // TotTaxDeducted adds raw tax, education cess and surcharge. For example, PF 1800
                // + supplementary 200 gives EmployeePFAmount 2000, and 5000 + 200 + 0 gives
                // TotTaxDeducted 5200.
                Str = "select SalaryMonthYear,EmployeeId,(PF_EmployeePFAmount+SupplementaryEmployeePFAmount) as EmployeePFAmount,(PF_EmployeeVolPFAmount+SupplementaryVOLPF) as EmployeeVolPFAmount"+
                ",(EmployeeESIAmount+SupplementaryEmployeeESIAmount) as EmpESIAmount,PTAmount,(CurentMonthRawTax+CurentMonthEducationCess+CurrentMonthSurcharge) as TotTaxDeducted" +
                " from PRoll_ActualEmployeePF_ESI_PT_Deductions " +
               " where EmployeeId in(" + EmployeeId + ") and SalaryMonthYear between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "#" +
                " order by SalaryMonthYear asc";
                SmartOfficePayroll_FillDataTable(Str, "", dtPFEsiPTAmount);


                // Ordering by AbsentDays ascending makes Top 1 return the month in the range with
                // the fewest absent days, not the latest month. The scalar's first value is that
                // month.
                Str = "select top 1 SalaryMonthYear from PRoll_EmployeeActualPresentDays where EmployeeId in(" + EmployeeId + ") and SalaryMonthYear " +
                "between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "# order by AbsentDays";
                // Convert.ToDateTime returns DateTime.MinValue for a null object. That case falls
                // back to BeginMonth, so the next query always has a month to use.
                DateTime LastMonthYear = Convert.ToDateTime(SmartOfficePayroll_ExecuteScalar(Str, ""));
                if (LastMonthYear == DateTime.MinValue)
                    LastMonthYear = BeginMonth;
                // Same column layout as dtPFEsiPTAmount, but limited to the single month chosen
                // above.
                Str = " select " +
                " SalaryMonthYear,EmployeeId,(PF_EmployeePFAmount+SupplementaryEmployeePFAmount) as EmployeePFAmount," +
                "(PF_EmployeeVolPFAmount+SupplementaryVOLPF) as EmployeeVolPFAmount" +
                ",(EmployeeESIAmount+SupplementaryEmployeeESIAmount) as EmpESIAmount,PTAmount,(CurentMonthRawTax+CurentMonthEducationCess+CurrentMonthSurcharge) as TotTaxDeducted" +
                " from PRoll_ActualEmployeePF_ESI_PT_Deductions " +
               " where EmployeeId in(" + EmployeeId + ") and SalaryMonthYear=#" + LastMonthYear.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_FillDataTable(Str, "", dtLastMonthPFEsiPTAmount);

                Str = "Select * from PRoll_EmployeeTheoriticalFixedDeductionRates " +
                 " where EmployeeId in (" + EmployeeId + ") and SalaryMonthYear between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "# " +
                  "  order by SalaryMonthYear asc ";
                SmartOfficePayroll_FillDataTable(Str, "", dtTheroticalMonthlyDeductionAmount);

                // HRA tax computation rows are selected by FinancialYear alone.
                Str = "select * from PRoll_EmployeeHRATaxComputation where EmployeeId in (" + EmployeeId + ") and FinancialYear="+ FinancialYear.ToString()+" ";
                SmartOfficePayroll_FillDataTable(Str, "", dtIncomeTaxCalculation);

                // The join supplies each exemption's name, category and limits. Only exemptions
                // with TDSExemptionId above 1 and a positive DeclaredAmount are returned.
                Str = "SELECT     EmployeeId,ExemptionName, ExemptionCategory,SeprateExemptionLimit,MaxExemptionLimit, DeclaredAmount,ActualAmount,DeductibleAmount " +
                " FROM         PRoll_EmployeeTDSExemption INNER JOIN " +
                "  PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId " +
                " where EmployeeId in(" + EmployeeId + ") and FinancialYear="+FinancialYear.ToString()+" and PRoll_EmployeeTDSExemption.TDSExemptionId>1 " +
                " and DeclaredAmount>0 ";
                SmartOfficePayroll_FillDataTable(Str, "", dtTDSExemptions);

                // Self-occupied housing loan interest is shaped like a TDS exemption row, with a
                // fixed name and the category 'B. Deduction Under Section 24'.
                // TotalEligibleDeduction fills both ActualAmount and DeductibleAmount, and rows
                // where it is 0 are left out.
                Str = "SELECT     EmployeeId,'Interest on Housing Loan Self Occupied Property' as ExemptionName, 'B. Deduction Under Section 24' as ExemptionCategory, "+
                    " InterestPaidDuringYear as DeclaredAmount,TotalEligibleDeduction as ActualAmount,TotalEligibleDeduction as DeductibleAmount "+
                    "FROM         PRoll_EmployeeSelfOccupiedHouseProperty " +
                " where EmployeeId in(" + EmployeeId + ") and FinancialYear=" + FinancialYear.ToString() + "  " +
                "  and TotalEligibleDeduction<>0  ";
                SmartOfficePayroll_FillDataTable(Str, "", dtHousePropertyExemptions);

                // Let-out property amounts are negated into all three amount columns, so a stored
                // -150000 appears as 150000 and a positive value appears negative. Rows with 0 are
                // left out.
                Str = "SELECT     EmployeeId,'Interest on Housing Loan Let Out Property' as ExemptionName, 'B. Deduction Under Section 24' as ExemptionCategory, " +
                    " -ITDeductionAmount as DeclaredAmount,-ITDeductionAmount as ActualAmount,-ITDeductionAmount as DeductibleAmount " +
                    "FROM         PRoll_EmployeeLetOutHouseProperty " +
                " where EmployeeId in(" + EmployeeId + ") and FinancialYear=" + FinancialYear.ToString() + "  " +
                "  and ITDeductionAmount<>0";
                SmartOfficePayroll_FillDataTable(Str, "", dtLetOutHousePropertyExemptions);
                // Appends the let-out rows, so the single house property table carries both kinds
                // under the same category.
                dtHousePropertyExemptions.Merge(dtLetOutHousePropertyExemptions);
                
                // Returns non-taxable earning heads shown in the Form Sec 10 exemption section,
                // for the given salary structure, whose ValidFrom–ValidTo range contains EndMonth.
                // The actual earnings are not limited to the month range here.
                Str = "SELECT EmployeeId,PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName, PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadAmount, PRoll_EmployeeActualEarningSalaryHeads.SalaryMonthYear, PRoll_TDSRef.TDSRefId FROM ((PRoll_EmployeeActualEarningSalaryHeads INNER JOIN PRoll_SalaryStructureHeads ON PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId = PRoll_SalaryStructureHeads.SalaryHeadId) INNER JOIN PRoll_TDSRef ON PRoll_SalaryStructureHeads.TDSExemptionReferenceId = PRoll_TDSRef.TDSRefId) INNER JOIN PRoll_SalaryHeads ON PRoll_SalaryStructureHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId " +
                 "  where TDSRefId>1 and IsTaxable='false' and IsDisplayInFormSec10Exemption='true' and PRoll_EmployeeActualEarningSalaryHeads.EmployeeId in(" +
                EmployeeId + ") and #" + EndMonth.ToString("yyyy-MM-dd") + "# between ValidFrom and ValidTo and PRoll_SalaryStructureHeads.SalaryStructureId=" +
                SalaryStructureId.ToString() + " order by ValidFrom desc";
                SmartOfficePayroll_FillDataTable(Str, "", dtProofSubmission);
                // Any exception in this block is caught and ignored. dtProofSubmission then keeps
                // only the rows already filled, and the method carries on.
                try
                {
                    DataTable dtProofSubmissionAdditional = new DataTable();
                    Str = "SELECT EmployeeId,PRoll_FBPEmployeeProfSubmissionDetails.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName, PRoll_FBPEmployeeProfSubmissionDetails.SubmittedProffAmount as SalaryHeadAmount, PRoll_FBPEmployeeProfSubmissionDetails.PaidInMonth as SalaryMonthYear, PRoll_TDSRef.TDSRefId FROM ((PRoll_FBPEmployeeProfSubmissionDetails INNER JOIN PRoll_SalaryStructureHeads ON PRoll_FBPEmployeeProfSubmissionDetails.SalaryHeadId = PRoll_SalaryStructureHeads.SalaryHeadId) INNER JOIN PRoll_TDSRef ON PRoll_SalaryStructureHeads.TDSExemptionReferenceId = PRoll_TDSRef.TDSRefId) INNER JOIN PRoll_SalaryHeads ON PRoll_SalaryStructureHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId " +
                    "  where TDSRefId>1 and IsTaxable='false' and IsDisplayInFormSec10Exemption='true' and PRoll_FBPEmployeeProfSubmissionDetails.EmployeeId in(" +
                    EmployeeId + ") and IsApproved=1  and PRoll_SalaryStructureHeads.SalaryStructureId=" +
                    SalaryStructureId.ToString();
                    // The query is written against PRoll_FBPEmployeeProfSubmissionDetails but runs
                    // against PRoll_FBPMonthlyPaidProofDetails, because Replace swaps every
                    // occurrence of the table name. Only approved proofs are included, with
                    // PaidInMonth aliased as SalaryMonthYear.
                    SmartOfficePayroll_FillDataTable(Str.Replace("PRoll_FBPEmployeeProfSubmissionDetails", "PRoll_FBPMonthlyPaidProofDetails"), "", dtProofSubmissionAdditional);
                    dtProofSubmission.Merge(dtProofSubmissionAdditional);

                }
                catch (Exception)
                {
                }



                //Added for leave encashment and gratuity which was exempted

                DataTable dtLeaveEncashmentExemption = new DataTable();
                // Adds the exempted part of leave encashment as a proof submission row, using the
                // same head id 14 as the earning rows and the literal TDSRefId 11. Unlike the
                // earning query, it has no PaymentMode filter.
                Str = "SELECT EmployeeId,14 as SalaryHeadId, 'Leave Encashment' as SalaryHeadName, ExemptedAmount as SalaryHeadAmount, PayMonth as SalaryMonthYear, 11 as TDSRefId from PRoll_EmployeeLeaveEncashment " +
                    " where  EmployeeId in(" + EmployeeId + ") and PayMonth between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_FillDataTable(Str, "", dtLeaveEncashmentExemption);
                dtProofSubmission.Merge(dtLeaveEncashmentExemption);

                DataTable dtGratuityExemption = new DataTable();

                SalaryHeadManagement objSalaryHeadManagement = new SalaryHeadManagement();
                // The gratuity head name is read so it can be written into the query as a literal
                // SalaryHeadName for the exemption rows.
                string GratuityHeadName = objSalaryHeadManagement.GetSalaryHeadNameBySalaryHeadId(GratuityId);

                // A null name becomes an empty string, and single quotes are doubled to keep the
                // SQL string literal intact; for example, Emp's Gratuity becomes Emp''s Gratuity.
                Str = "SELECT EmployeeId," + GratuityId.ToString() + " as SalaryHeadId, '" + (GratuityHeadName ?? "").Replace("'", "''") + "' as SalaryHeadName, ExemptedAmount as SalaryHeadAmount, PayMonth as SalaryMonthYear, 11 as TDSRefId from PRoll_EmployeeGratuityDisbrusment " +
                    " where  EmployeeId in(" + EmployeeId + ") and PayMonth between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_FillDataTable(Str, "", dtGratuityExemption);
                // After this merge, dtProofSubmission holds structure-based exemptions, monthly
                // paid proofs (unless their query failed), and leave encashment and gratuity
                // exemptions, all in one column layout.
                dtProofSubmission.Merge(dtGratuityExemption);


                Str = "  select * from PRoll_SalaryHeads";
                SmartOfficePayroll_FillDataTable(Str, "", dtSalaryHeads);
                 
                // This range filter compares SalaryMonthYear with quoted strings rather than #
                // date literals. These planned FBP rows are the ones whose FBPAmount the loop at
                // the end may overwrite.
                Str = "  SELECT     EmployeeFBPMonthWiseId, EmployeeId, LTABlockId, PRoll_EmployeeFBPMonthWise.SalaryHeadId, SalaryMonthYear, FBPAmount," +
                "SalaryHeadName FROM         PRoll_EmployeeFBPMonthWise INNER JOIN " +
                        "  PRoll_SalaryHeads ON PRoll_EmployeeFBPMonthWise.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId " +
                " where EmployeeId in(" + EmployeeId + ") and SalaryMonthYear >= '" + BeginMonth.ToString("yyyy-MM-dd") + "' and " +
                " SalaryMonthYear<='" + EndMonth.ToString("yyyy-MM-dd") + "'";
                SmartOfficePayroll_FillDataTable(Str, "", dtnonTaxableFBP);

                Str = "  SELECT     EmployeeId,PRoll_FBPEmployeeProfSubmissionDetails.SalaryHeadId, SubmittedProffAmount,InvoiceDate,IsApproved, " +
                " SalaryHeadName,PaidInMonth FROM         PRoll_FBPEmployeeProfSubmissionDetails INNER JOIN " +
                "  PRoll_SalaryHeads ON PRoll_FBPEmployeeProfSubmissionDetails.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId where EmployeeId in(" + EmployeeId + ")";
                // Uses the same table-name Replace as the earlier proof query, so the rows come
                // from PRoll_FBPMonthlyPaidProofDetails. All rows for the employees are returned,
                // with no approval, year or month filter.
                SmartOfficePayroll_FillDataTable(Str.Replace("PRoll_FBPEmployeeProfSubmissionDetails", "PRoll_FBPMonthlyPaidProofDetails"), "", dtProofPaidMonthly);


                // Yearly FBP totals get the constant string '1900-0-01' as SalaryMonthYear, so
                // they share the column names of the month-based rows without having a real month.
                Str = "  select PRoll_EmployeeFBPMonthly.EmployeeId,PRoll_EmployeeFBPMonthly.SalaryHeadId,SalaryHeadName,YearlyTotalAmount as SalaryHeadAmount,'1900-0-01' as SalaryMonthYear from PRoll_EmployeeFBPMonthly inner join PRoll_SalaryHeads on " +
                " PRoll_EmployeeFBPMonthly.SalaryHeadId=PRoll_SalaryHeads.SalaryHeadId" +
                "  where EmployeeId in(" + EmployeeId + ") and FinancialYear=" + FinancialYear.ToString() + " and IsFBP=1";
                SmartOfficePayroll_FillDataTable(Str, "", dtActualFBP);

                Str = "  select * from PRoll_ActualEmployeeAdditionalEarning where EmployeeId in(" + EmployeeId + ") and SalaryMonthYear between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_FillDataTable(Str, "", dtAdditionalEarning);


                Str = "  select * from PRoll_EmployeeArrearAmount where EmployeeId in(" + EmployeeId + ") and ArrearEarnedMonth between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_FillDataTable(Str, "", dtArrearAmount);

                Str = " select * from PRoll_AdditionalEarning";
                SmartOfficePayroll_FillDataTable(Str, "", dtAdditionalEarningList);

                Str = "   select * from PRoll_MasterCompany";
                SmartOfficePayroll_FillDataTable(Str, "", dtMasterCompany);



                // Earned FBP amounts per month are aliased to SalaryHeadAmount, the column name
                // the overwrite loop below reads.
                Str = " select EmployeeId,FBPAmount as SalaryHeadAmount,PRoll_EmployeeEarnedFBPMonthWise.SalaryHeadId,SalaryMonthYear,SalaryHeadName from PRoll_EmployeeEarnedFBPMonthWise " +
                "inner join Proll_SalaryHeads on PRoll_EmployeeEarnedFBPMonthWise.SalaryHeadId=Proll_SalaryHeads.SalaryHeadId " +
                  "  where EmployeeId in(" + EmployeeId + ") and SalaryMonthYear between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "#" +
                  "  order by SalaryMonthYear asc";
                SmartOfficePayroll_FillDataTable(Str, "", dtActualFBPFinalComputation);


                // Only open-component heads flagged IsPrerequisiteHead are loaded, within the
                // month range.
                Str = "Select SalaryHeadName,SalaryHeadAmount,PayrollMonth,Proll_SalaryHeads.SalaryHeadId from proll_EmployeeOpenComponentSalaryHeads inner join Proll_SalaryHeads on " +
                " proll_EmployeeOpenComponentSalaryHeads.SalaryHeadId=Proll_SalaryHeads.SalaryHeadId " +
                "  where IsPrerequisiteHead=1 and EmployeeId in(" + EmployeeId + ") and PayrollMonth between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "#" +
                "  order by PayrollMonth asc";
                SmartOfficePayroll_FillDataTable(Str, "", dtOpeningComponent);//Open Components 

                Str = "Select EmployeeId,PayrollMonth,ActualHRAReceived,RentPaidAmount,BasicAmount,RentPaidLess10Basic,Basic40Per,EligibleHRAExemption from Proll_MonthlyHRACalculation where EmployeeId in(" + EmployeeId + ")" +
                "  and PayrollMonth between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "#" +
               "  order by PayrollMonth asc";
                SmartOfficePayroll_FillDataTable(Str, "", dtHRATaxableDetails);

                Str = "Select * from Proll_EmployeeTDSCalculation where EmployeeId in(" + EmployeeId + ") and FinancialYear=" + FinancialYear.ToString();
                SmartOfficePayroll_FillDataTable(Str, "", dtEmployeeTaxableComputation);
                // Empties the rows from the earlier fill before the same query fills the table
                // again below. The table therefore holds one copy of each earned FBP row when the
                // loop reads it.
                dtActualFBPFinalComputation.Clear();

                Str = " select EmployeeId,FBPAmount as SalaryHeadAmount,PRoll_EmployeeEarnedFBPMonthWise.SalaryHeadId,SalaryMonthYear,SalaryHeadName from PRoll_EmployeeEarnedFBPMonthWise " +
                "inner join Proll_SalaryHeads on PRoll_EmployeeEarnedFBPMonthWise.SalaryHeadId=Proll_SalaryHeads.SalaryHeadId " +
                  "  where EmployeeId in(" + EmployeeId + ") and SalaryMonthYear between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "#" +
                  "  order by SalaryMonthYear asc";
                SmartOfficePayroll_FillDataTable(Str, "", dtActualFBPFinalComputation);





                // For each planned FBP row, looks up the earned row with the same month, employee
                // and head. If one is found, its amount replaces FBPAmount, and a null amount
                // becomes 0. Planned rows with no earned match keep their planned amount.
                foreach (DataRow dr in dtnonTaxableFBP.Rows)
                {
                    string SalaryMonthYear = Convert.ToDateTime(dr["SalaryMonthYear"]).ToString("yyyy-MM-dd");
                    string SalaryHeadId = dr["SalaryHeadId"].ToString();
                    string Employeeid = dr["EmployeeId"].ToString();
                    // DataTable.Select takes the first match only. The month is passed as a
                    // yyyy-MM-dd string to match the format built from the planned row.
                    DataRow drActualValue = dtActualFBPFinalComputation.Select("SalaryMonthYear='" + SalaryMonthYear + "' and "
                        + "EmployeeId=" + Employeeid + " and SalaryHeadId=" + SalaryHeadId).FirstOrDefault();
                    if(drActualValue!=null)
                    dr["FBPAmount"] = drActualValue["SalaryHeadAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drActualValue["SalaryHeadAmount"]);
                }
 
                // Callers reading tables by position depend on this order, which gives 23 tables
                // from dtMainData at 0 to dtEmployeeTaxableComputation at 22. Tables that were
                // merged into another, such as dtGratuity and the let-out property rows, are not
                // added on their own.
                ReturnDs.Tables.Add(dtMainData);
                ReturnDs.Tables.Add(dtOtherIncome);
                ReturnDs.Tables.Add(dtIncludeSalary);
                ReturnDs.Tables.Add(dtTheroticalMonthlyTaxableAmount);
                ReturnDs.Tables.Add(dtPFEsiPTAmount);
                ReturnDs.Tables.Add(dtLastMonthPFEsiPTAmount);
                ReturnDs.Tables.Add(dtTheroticalMonthlyDeductionAmount);
                ReturnDs.Tables.Add(dtIncomeTaxCalculation);
                ReturnDs.Tables.Add(dtTDSExemptions);
                ReturnDs.Tables.Add(dtHousePropertyExemptions);
                ReturnDs.Tables.Add(dtProofSubmission);
                ReturnDs.Tables.Add(dtSalaryHeads);
                ReturnDs.Tables.Add(dtnonTaxableFBP);
                ReturnDs.Tables.Add(dtProofPaidMonthly);
                ReturnDs.Tables.Add(dtActualFBP);
                ReturnDs.Tables.Add(dtAdditionalEarning);
                ReturnDs.Tables.Add(dtAdditionalEarningList);
                ReturnDs.Tables.Add(dtMasterCompany);
                ReturnDs.Tables.Add(dtActualFBPFinalComputation);
                ReturnDs.Tables.Add(dtArrearAmount);
                ReturnDs.Tables.Add(dtOpeningComponent);
                ReturnDs.Tables.Add(dtHRATaxableDetails);
                ReturnDs.Tables.Add(dtEmployeeTaxableComputation);
            }
            finally
            {
                CloseConnection();
            }
            // Returned after the finally block has closed the connection. If any query threw, the
            // exception propagates and no DataSet is returned.
            return ReturnDs;
        }
    }
}
