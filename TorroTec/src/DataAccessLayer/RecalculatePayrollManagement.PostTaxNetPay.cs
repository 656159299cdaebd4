/*
 * Recomputes an employee's monthly payslip figures once income tax is known, and runs the full and
 * final settlement for resigned employees. The post-tax routine reads working DataTables and tax,
 * PF and ESI fields on the class that must already hold this employee's month. It sums earnings
 * and deductions and caps the month's tax at what net pay can bear. It then writes tax
 * computation, yearly summary, independent earning, advance recovery and net earnings rows. The
 * settlement routine reprocesses each month after the resignation date through
 * ProcessEmployeePayroll, calling ResetAllDataTable before each run. It then adds a leave
 * encashment earning and an outstanding-loan deduction, processes the settlement month and marks
 * the employee settled.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace TorroTec.DataAccessLayer
{
    public partial class RecalculatePayrollManagement : DatabaseGlobal
    {
        #region "Private Method"





        /// <summary>
        /// Reads the earning and deduction working tables and many class fields, such as
        /// CurrentMonthTax, OneTimeTax, the PF and ESI amounts, PTAmount and the financial-year
        /// bounds. It overwrites CurrentMonthTax, CurrentMonthRawTax, CurrentMonthEducationCess,
        /// PF_EmployeeVolPFAmount and ReturnMessage, so callers reading them afterwards see the
        /// adjusted values. It also replaces this employee's rows for SalaryMonth in several
        /// tables, so running it again for the same month rebuilds them rather than doubling them,
        /// except the tax computation row, which is inserted each time.
        /// </summary>
        private void CalculatePostITCalculation(string SalaryMonth, string EmployeeId, DataTable objSalaryStructureHeadsDataTable)
        {
            // GrossTotal holds earning heads shown on the payslip, NetGrossTotal holds heads shown
            // only in net earning, and TotalDeduction holds deduction heads counted in total
            // deduction. All three stay zero when the earnings table is null or empty.
            decimal GrossTotal = 0;
            decimal TotalDeduction = 0;
            decimal NetEarning = 0;
            decimal NetGrossTotal = 0;
            decimal IndependentGrossTotalSalaryHead = 0;
            decimal CurrentMonthAdditionalDeduction = 0;
            decimal CurrentMonthLoanRecover = 0;
            decimal MDeduction = 0;
            string SqlStr = null;
            bool IsEarningEnoughForAdvance;
            string NegativeSalarySql;
            decimal InitialGrossTotal;
            decimal InitialTotalAdvance;
            if (objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP != null && objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Count > 0)
            {
                DataRow[] foundRows;
                // A null IsPayInSalaryPayslip counts as shown. For example, heads of 500 (flag 1),
                // 300 (flag null) and 200 (flag 0) give a GrossTotal of 800.
                foundRows = objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Select("IsPayInSalaryPayslip=1 or IsPayInSalaryPayslip is null");
                foreach (DataRow foundRow in foundRows)
                    GrossTotal +=Convert.ToDecimal(foundRow["ActualEarningAmount"]);

                DataRow[] foundRow1;
                // This filter is independent of the one above, so a head with both flags set is
                // summed into GrossTotal and NetGrossTotal alike. NetGrossTotal is later added to
                // net pay only, never to gross.
                foundRow1 = objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Select("IsShowInNetEarningOnly=1");
                foreach (DataRow foundRow in foundRow1)
                    NetGrossTotal +=Convert.ToDecimal(foundRow["ActualEarningAmount"]);

                // The deduction heads are only summed when the earnings table has rows. With no
                // earnings, TotalDeduction stays zero even if deductions exist.
                foreach (DataRow dr in objtmpPRoll_EmployeeActualDeductionSalaryHeads.Rows)
                {
                    int SalaryHeadId = Convert.ToInt32(dr["SalaryHeadId"]);
                    // A deduction head missing from the salary structure table is treated as not
                    // open, so it still counts toward the total.
                    DataRow MatchedRow = objSalaryStructureHeadsDataTable.Select("SalaryHeadId=" + SalaryHeadId + "").FirstOrDefault();
                    bool IsOpenComponent = false;
                    if (MatchedRow != null)
                        IsOpenComponent = (MatchedRow["IsOpenComponent"] != DBNull.Value) && Convert.ToBoolean(MatchedRow["IsOpenComponent"]);

                    // A deduction counts only when IsShowInTotalDeduction is true and the head is
                    // not an open component. A null flag excludes the head.
                    if ((dr["IsShowInTotalDeduction"] != DBNull.Value) && Convert.ToBoolean(dr["IsShowInTotalDeduction"]) && !IsOpenComponent)
                        TotalDeduction +=Convert.ToDecimal( dr["ActualDeductionAmount"]);
                }
            }

            // These are month totals read straight from the database: the independent additional
            // earnings, the additional deductions, the loan recovered and the advance to recover
            // (MDeduction). MDeduction may be zeroed below when earnings cannot cover the advance.
            IndependentGrossTotalSalaryHead = SmartOfficePayroll_ExecuteScalarDecimal ("select sum(Amount) from PRoll_ActualEmployeeAdditionalEarning where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "#","");
            CurrentMonthAdditionalDeduction = SmartOfficePayroll_ExecuteScalarDecimal ("select sum(Amount) from PRoll_ActualEmployeeAdditionalDeduction where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "#","");
            CurrentMonthLoanRecover = SmartOfficePayroll_ExecuteScalarDecimal ("select sum(AmountRecovered) " + " from PRoll_ActualEmployeeLoanPaymentDetails" + " where EmployeeId=" + EmployeeId + " and RecoverMontYear=#" + SalaryMonth + "#","");
            MDeduction = SmartOfficePayroll_ExecuteScalarDecimal ("select sum(AmountToRecover) " + " from PRoll_EmployeeAdvancePaymentDetails" + " where EmployeeId=" + EmployeeId + " and RecoverMontYear=#" + SalaryMonth + "#","");
            InitialGrossTotal = 0;
            // Unlike GrossTotal, this total takes every earning row, whatever its payslip flag. In
            // round-figure mode each amount passes through Convert.ToInt64, which rounds to the
            // nearest whole number with halves going to even. For example, 1250.5 becomes 1250 and
            // 1251.5 becomes 1252.
            if (IsRoundFigureAmount_Earned == true)
            {
                foreach (DataRow dr in objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows)
                    InitialGrossTotal = InitialGrossTotal + (decimal)(Convert.ToInt64(dr["ActualEarningAmount"]));
            }
            else
            {
                foreach (DataRow dr in objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows)
                    InitialGrossTotal += Convert.ToDecimal(dr["ActualEarningAmount"]);
            }

            // The additional earning held in the CutrentMonthAdditionalEarning field is added
            // here. It is not the IndependentGrossTotalSalaryHead value queried above.
            InitialGrossTotal = InitialGrossTotal + CutrentMonthAdditionalEarning;
            InitialTotalAdvance = 0;
            // The advance due this month is re-read row by row so each AmountToRecover can be
            // rounded to a whole number before it is summed.
            SqlStr = "Select * from PRoll_EmployeeAdvancePaymentDetails where RecoverMontYear=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId;
            DataTable objtmpPRoll_EmployeeAdvancePaymentDetails = new DataTable();
            SmartOfficePayroll_FillDataTable (SqlStr, "",objtmpPRoll_EmployeeAdvancePaymentDetails,"");
            foreach (DataRow dr in objtmpPRoll_EmployeeAdvancePaymentDetails.Rows)
                InitialTotalAdvance = InitialTotalAdvance + (decimal)(Convert.ToInt64(dr["AmountToRecover"]));
            writelog("EmployeeEarningAmount is - " + InitialGrossTotal + " and AdvancePremiumamount is " + InitialTotalAdvance);
            IsEarningEnoughForAdvance = true;
            // The earlier negative-salary row for this employee and month is cleared first, so a
            // rerun whose earnings now cover the advance leaves no stale row behind.
            NegativeSalarySql = "delete from Proll_EmployeeNegativeSalary where EmployeeId=" + EmployeeId + " and PayrollMonth=#" + SalaryMonth + "#";
            SmartOfficePayroll_ExecuteNonQuery (NegativeSalarySql,"");
            // When earnings cannot cover the advance, the shortfall is recorded and MDeduction is
            // zeroed so no advance is deducted. IsEarningEnoughForAdvance then blocks the recovery
            // copy further down. For example, earnings of 8000 against an advance of 10000 insert
            // a row and set the message.
            if (InitialGrossTotal < InitialTotalAdvance)
            {
                NegativeSalarySql = "Insert into Proll_EmployeeNegativeSalary (EmployeeId,PayrollMonth,EmployeeEarningAmount,AdvancePremiumamount) values(" + EmployeeId + ",'" + SalaryMonth + "','" + InitialGrossTotal + "','" + InitialTotalAdvance + "')";
                SmartOfficePayroll_ExecuteNonQuery (NegativeSalarySql,"");
                ReturnMessage = "Employee Earning is less than Employee Advance";
                MDeduction = 0;
                IsEarningEnoughForAdvance = false;
            }

            // Voluntary PF is dropped entirely, not reduced, when earnings are below it.
            if (InitialGrossTotal < PF_EmployeeVolPFAmount)
            {
                PF_EmployeeVolPFAmount = 0;
            }


            // NetEmployeeEarning is net pay before this month's tax. It is used to test whether
            // that tax can be paid in full.
            decimal NetEmployeeEarning = 0;
            decimal TotalEmployeeDeduction = 0;
            decimal EmployeeEarning = 0;
            decimal GrossTotalIndependent = 0;
            decimal TotalDeductionIndependent = 0;
           
            GrossTotalIndependent = GrossTotal + IndependentGrossTotalSalaryHead;
            // This total includes CurrentMonthTax and leaves PTAmount, GratuityDeducted and
            // EmployeeContribution unrounded. The PF and ESI amounts are rounded to whole numbers.
            TotalDeductionIndependent = TotalDeduction + CurrentMonthAdditionalDeduction + CurrentMonthLoanRecover + MDeduction + CurrentMonthTax + OneTimeTax + (decimal)Convert.ToInt64(PF_EmployeePFAmount) + (decimal)Convert.ToInt64(SupplementaryEmployeePF) + (decimal)Convert.ToInt64(PF_EmployeeVolPFAmount) + (decimal)Convert.ToInt64(SupplementaryEmployeeESI) + (decimal)Convert.ToInt64(EmployeeESIAmount) + PTAmount + GratuityDeducted + EmployeeContribution;

            NetEmployeeEarning = 0;
            EmployeeEarning = NetGrossTotal;
            
            // This total leaves out CurrentMonthTax and rounds OneTimeTax, PT, gratuity and
            // employee contribution to whole numbers. That makes it differ slightly from
            // TotalDeductionIndependent beyond the tax.
            TotalEmployeeDeduction = TotalDeduction + CurrentMonthAdditionalDeduction + CurrentMonthLoanRecover + MDeduction + (decimal)Convert.ToInt64(OneTimeTax) + (decimal)Convert.ToInt64(PF_EmployeePFAmount) + (decimal)Convert.ToInt64(SupplementaryEmployeePF) + (decimal)Convert.ToInt64(PF_EmployeeVolPFAmount) + (decimal)Convert.ToInt64(SupplementaryEmployeeESI) + (decimal)Convert.ToInt64(EmployeeESIAmount) + (decimal)Convert.ToInt64(PTAmount) + (decimal)Convert.ToInt64(GratuityDeducted) + (decimal)Convert.ToInt64(EmployeeContribution);
            // Employer PF and pension are added to both deduction totals only when the query for
            // head 9 yields true. For head 10, employer ESI is handled the same way.
            SqlStr = "Select IsPayInSalaryPayslip from proll_salaryheads where SalaryHeadId=9 and IsShowInTotalDeduction=1";
            bool result = SmartOfficePayroll_ExecuteScalarBool (SqlStr,"");
            if (result == true)
            {
                TotalDeductionIndependent = TotalDeductionIndependent + PFEmployeerPFAmount + PFEmployeerPensionFundAmount;
                TotalEmployeeDeduction = TotalEmployeeDeduction + PFEmployeerPFAmount + PFEmployeerPensionFundAmount;
            }
            SqlStr = "Select IsPayInSalaryPayslip from proll_salaryheads where SalaryHeadId=10 and IsShowInTotalDeduction=1";
            result = SmartOfficePayroll_ExecuteScalarBool (SqlStr,"");
            if (result == true)
            {
                TotalDeductionIndependent = TotalDeductionIndependent + EmployerESIAmount;
                TotalEmployeeDeduction = TotalEmployeeDeduction + EmployerESIAmount;
            }

            // NetEarning nets the full deduction including tax, while NetEmployeeEarning nets
            // everything but tax. For example, with gross 50000, deductions 6000 without tax and
            // tax 2000, they give 42000 and 44000.
            NetEarning = GrossTotalIndependent - TotalDeductionIndependent + EmployeeEarning;
            NetEmployeeEarning = GrossTotalIndependent - TotalEmployeeDeduction + EmployeeEarning;
            // A negative pre-tax net is clamped to zero, so the tax cap below sets the tax to zero
            // instead of a negative figure.
            if (NetEmployeeEarning < 0)
                NetEmployeeEarning = 0;
            // Cess is recomputed from raw tax. For example, raw tax 1000 at a 4 percent cess gives
            // 40.
            CurrentMonthEducationCess = CurrentMonthRawTax * (EducationCessPercentage / 100);

            // Tax is capped at the pre-tax net pay. The old tax is removed from the total first
            // and the capped tax is added back afterwards. For example, with net 1040, tax 2080
            // and cess 4, the tax becomes 1040, raw tax becomes 1040 / 104 * 100 = 1000 and cess
            // becomes 40. Net pay becomes 0.
            if (NetEmployeeEarning < CurrentMonthTax)
            {
                TotalDeductionIndependent = TotalDeductionIndependent - CurrentMonthTax;
                decimal Itotal = 0;
                Itotal = 100 + EducationCessPercentage;
                CurrentMonthTax = NetEmployeeEarning;
                CurrentMonthRawTax = CurrentMonthTax / Itotal * 100;
                CurrentMonthEducationCess = CurrentMonthRawTax * (EducationCessPercentage / 100);
                NetEmployeeEarning = 0;

                // The stored deduction row takes the capped tax, and the raw tax and cess are
                // written unrounded. The other amounts are rounded to whole numbers in C# before
                // SQL ROUND is applied.
                SqlStr = " update PRoll_ActualEmployeePF_ESI_PT_Deductions set TotalTaxDeducted=" + CurrentMonthTax + ", TaxableAmount=ROUND(" + Convert.ToInt64(TotalTaxableIncome) + ",@RoundLength), RebateAmount=ROUND(" + Convert.ToInt64(RebateAmount) + ",@RoundLength),EducationCessAmount=ROUND(" + Convert.ToInt64(CurrentMonthEducationCess) + ",@RoundLength),OneTimeTaxableAmount=ROUND(" + Convert.ToInt64(OneTimeTaxableAmount) + ",@RoundLength),OneTimeTax=ROUND(" + Convert.ToInt64(OneTimeTax) + ",@RoundLength),CurentMonthRawTax=" + CurrentMonthRawTax + ",CurentMonthEducationCess=" + CurrentMonthEducationCess + "  where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "#";
                SmartOfficePayroll_ExecuteNonQuery (SqlStr,"");

                NetEarning = NetEmployeeEarning;
                TotalDeductionIndependent = TotalDeductionIndependent + CurrentMonthTax;
            }

            writelog("GrossTotal is - " + GrossTotalIndependent);
            writelog("TotalDeduction is - " + TotalDeductionIndependent);
            writelog("NetEarning is - " + NetEarning);


            // These year-to-date sums run from FinancialYearBeginMonthCheck through SalaryMonth.
            // They come after the capping update, so a capped month contributes its reduced tax.
            TotalTaxDeductedAsof = SmartOfficePayroll_ExecuteScalarDecimal ("select sum(TotalTaxDeducted) from PRoll_ActualEmployeePF_ESI_PT_Deductions  where SalaryMonthYear>= #" + FinancialYearBeginMonthCheck + "# and  SalaryMonthYear<=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId + "","");
            TotalTaxDeductedAsofITComputation = SmartOfficePayroll_ExecuteScalarDecimal ("select SUM(CurentMonthRawTax) from PRoll_ActualEmployeePF_ESI_PT_Deductions   where SalaryMonthYear>= #" + FinancialYearBeginMonthCheck + "# and  SalaryMonthYear<=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId + "","");
            SurCharge = SmartOfficePayroll_ExecuteScalarDecimal ("select sum(CurrentMonthSurcharge) from PRoll_ActualEmployeePF_ESI_PT_Deductions  where SalaryMonthYear>= #" + FinancialYearBeginMonthCheck + "# and  SalaryMonthYear<=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId + "","");
            EducationCess = SmartOfficePayroll_ExecuteScalarDecimal ("select sum(CurentMonthEducationCess) from PRoll_ActualEmployeePF_ESI_PT_Deductions  where SalaryMonthYear>= #" + FinancialYearBeginMonthCheck + "# and  SalaryMonthYear<=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId + "","");

            decimal TotalTAxeducedAsof, Mecess, mSurcharge, onetimetaxableamount, onetimeTax, income;
            onetimeTax = SmartOfficePayroll_ExecuteScalarDecimal ("select SUM(OneTimeTax) from PRoll_ActualEmployeePF_ESI_PT_Deductions   where SalaryMonthYear>= #" + FinancialYearBeginMonthCheck + "# and  SalaryMonthYear<=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId + "","");
            TotalTAxeducedAsof = 0;
            TotalTAxeducedAsof = TotalTaxDeductedAsof;
            Mecess = 0;
            mSurcharge = 0;
            Mecess = EducationCess;
            mSurcharge = SurCharge;

            // Tax deducted to date here includes the year's one-time tax, while
            // TotalTaxDeductedAsof itself does not.
            TotalTAxeducedAsof = TotalTAxeducedAsof + onetimeTax;
            income = TotalTaxableIncome;
            // The one-time taxable additional earnings are summed over the whole financial year
            // (FinalcialYearBeginMonth to FinalcialYearEndMonth), not just up to this month. They
            // are added to taxable income for the computation row only.
            onetimetaxableamount = SmartOfficePayroll_ExecuteScalarDecimal("SELECT   sum(Amount) FROM PRoll_ActualEmployeeAdditionalEarning INNER JOIN PRoll_AdditionalEarning ON PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId = PRoll_AdditionalEarning.AdditionalEarningId where IsOneTimeTaxable=1 and EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + FinalcialYearBeginMonth + "# and #" + FinalcialYearEndMonth + "#", "");

            income = income + onetimetaxableamount;
            // There is no delete before this insert, so each call adds another computation row for
            // the month. The column and value lists are matched by position. For example,
            // TaxToBePaid takes TDS, TaxToBePaidEduCess takes EducationCessAmount and
            // BalancePayableRawTax takes TaxToBeDeducted.
            SqlStr = "insert into PRoll_EmployeeTaxComputation(EmployeeId,PayrollMonth, TaxableIncome, CalculatedRawTax, RebateAmount, TaxToBePaid, TaxToBePaidRawTax, TaxToBePaidSurcharge,TaxToBePaidEduCess,TaxPaidTillDateEduCess, TaxPaidTillDateRawTax,TaxPaidTillDateRawTaxPreviousEmployment, TaxPaidTillDateSurChargePreEmployment,TaxPaidTillDateEducationCessPreEmployment,BalancePayableRawTax, OtherIncomeTotal, IncomeAfterExemptionDLessEPlusF, GrossSalaryAandC, TotalEmploymentTaxDeductedAsOf,IncomeAfterGLessH,IncomeAfterIPlusJ,TotalPTDeduction,TotalIncomePreviousEmployment,TotalPFPreviousEmployment,TotalPTPreviousEmployment,TotalExemptedAmount,PreviousEmploymentRawTax,PreviousEmploymentIncomeTax,PreviousEmploymentEducationCess,TotalTaxRefundableAmount,StanderedDeductionAmount,Section80DTotalDeducitibleAmount,TaxPaidTillDateSurCharge)select " + EmployeeId + ",'" + SalaryMonthDateTime.ToString("yyyy-MM-dd") + "'," + income + "," + CalculatedRawTax + "," + RebateAmount + "," + TDS + "," + TaxToBePaidRawTax + "," + TaxToBePaidSurcharge + "," + EducationCessAmount + "," + Mecess + "," + TotalTaxDeductedAsofITComputation + "," + PreviousEmploymentRawTax + "," + PreviousEmploymentSurCharge + "," + PreviousEmploymentEducationCess + "," + TaxToBeDeducted + "," + OtherIncomeTotal + "," + IncomeAfterExemptionDLessEPlusF + "," + GrossSalaryAandC + "," + TotalTAxeducedAsof + "," + IncomeAfterGLessH + "," + IncomeAfterIPlusJ + "," + TotalPTDeduction + "," + TotalIncomePreviousEmployment + "," + TotalPFPreviousEmployment + "," + TotalPTPreviousEmployment + "," + TotalExemptedAmount + "," + PreviousEmploymentRawTax + "," + PreviousIncomeTax + "," + PreviousEmploymentEducationCess + "," + TotalTaxRefundableAmount + "," + StanderedDeductionAmount + "," + Section80DTotalDeducitibleAmount + "," + mSurcharge ;
            SmartOfficePayroll_ExecuteNonQuery (SqlStr,"");
            // This clamp affects only the yearly summary below. The computation row above has
            // already used the unclamped figure.
            if (TotalTaxDeductedAsof < 0)
                TotalTaxDeductedAsof = 0;
            // The summary is replaced, so each employee keeps one row per financial year that
            // reflects the latest month run.
            SqlStr = "Delete from PRoll_EmployeeITSummary where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear;
            SmartOfficePayroll_ExecuteNonQuery (SqlStr,"");
            SqlStr = "insert into  PRoll_EmployeeITSummary(EmployeeId,FinancialYear,TotalTaxableIncome,TotalPayableTax,TotalTaxDeductedAsof) select " + EmployeeId + "," + FinancialYear + "," + TotalTaxableIncome + "," + TDS + "," + TotalTaxDeductedAsof;
            SmartOfficePayroll_ExecuteNonQuery (SqlStr,"");

            bool IsFinalsettlmentSalaryOnHold = false;
            // The 1901 lower bound leaves out default or minimum dates. The hold applies only once
            // its start date is on or before this salary month.
            if (FinalSettlementSalaryHoldFrom >= Convert.ToDateTime("1901-01-01") && FinalSettlementSalaryHoldFrom <= SalaryMonthDateTime)
                IsFinalsettlmentSalaryOnHold = true;



            decimal EmployeeNetEarning = 0;
            decimal EmployeeGrossTotal = 0;
            decimal EmployeeTotalDeduction = 0;
            decimal EmployeeIndependentGrossTotalSalaryHead = 0;
            decimal EmployeeIndependentGrossTotalAdditionalEarning = 0;

            // The independent earnings for the month are rebuilt from three sources that are all
            // paid outside salary (IsPaidInSalary=0): additional earnings, approved expense claims
            // and salary heads.
            SqlStr = " delete from Proll_EmployeeIndependentEarnings where EmployeeId=" + EmployeeId + " and PayrollMonth=#" + SalaryMonth + "#";
            SmartOfficePayroll_ExecuteNonQuery (SqlStr,"");
            // The independent salary head sum is only stored in the net earnings row. The
            // independent additional earning sum is also subtracted from gross further down.
            EmployeeIndependentGrossTotalSalaryHead = SmartOfficePayroll_ExecuteScalarDecimal ("select SUM(SalaryHeadAmount) from PRoll_EmployeeActualEarningSalaryHeads  inner join PRoll_SalaryHeads on PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId=PRoll_SalaryHeads.SalaryHeadId  where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "# and IsPaidInSalary=0","");
            EmployeeIndependentGrossTotalAdditionalEarning = SmartOfficePayroll_ExecuteScalarDecimal ("select SUM(Amount) from PRoll_ActualEmployeeAdditionalEarning  inner join PRoll_AdditionalEarning on PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId=PRoll_AdditionalEarning.AdditionalEarningId   where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "# and IsPaidInSalary=0","");
            SqlStr = "select PRoll_ActualEmployeeAdditionalEarning.*,ModeOfPayment  from PRoll_ActualEmployeeAdditionalEarning  inner join PRoll_AdditionalEarning on PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId=PRoll_AdditionalEarning.AdditionalEarningId   where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "# and IsPaidInSalary=0";
            SmartOfficePayroll_FillDataTable (SqlStr,"",objtmpIndependentEmployeeAdditionalEarnings,"");
            foreach (DataRow dr in objtmpIndependentEmployeeAdditionalEarnings.Rows)
            {
                decimal ActualEarningAmount = 0;
                int ActualEarningId = 0;
                string ModeOfPayment = "";
                // Convert.ToInt32 rounds each amount to a whole number, with halves going to even.
                // Convert.ToInt16 requires ids between -32768 and 32767 and throws
                // OverflowException beyond that range.
                ActualEarningAmount = (decimal)(Convert.ToInt32(dr["Amount"]));
                ActualEarningId = Convert.ToInt16(dr["AdditionalEarningId"]);
                ModeOfPayment =  Convert.ToString(dr["ModeOfPayment"]);
                SqlStr = "insert into Proll_EmployeeIndependentEarnings(EmployeeId, PayrollMonth, Amount, IndependentType, IndependentId,ModeOfPayment)select '" + EmployeeId + "','" + SalaryMonth + "','" + ActualEarningAmount + "','AdditionalEarning','" + ActualEarningId + "','" + ModeOfPayment + "'";
                SmartOfficePayroll_ExecuteNonQuery (SqlStr,"");
            }
            DataTable objExpenseClamimParentTable;
            objExpenseClamimParentTable = new DataTable();
            // SalaryMonth must parse as a date here, because it is reformatted as yyyy-MM-dd for
            // the claim lookup. A null ModeOfPayment is stored as an empty string.
            SqlStr = "select PRoll_EmployeeExpenseClaim.*,PRoll_ExpenseSubCategory.IsPaidInSalary from PRoll_EmployeeExpenseClaim inner join PRoll_ExpenseSubCategory on PRoll_EmployeeExpenseClaim.ExpenseSubCategoryId=PRoll_ExpenseSubCategory.ExpenseSubCategoryId  where  EmployeeId in (" + EmployeeId + ") and PayrollMonth= #" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and IsPaidInSalary=0 and IsApproved='true'";
            SmartOfficePayroll_FillDataTable (SqlStr,"",objExpenseClamimParentTable,"");
            foreach (DataRow dr in objExpenseClamimParentTable.Rows)
            {
                decimal ActualEarningAmount = (decimal)(Convert.ToInt32(dr["Amount"]));
                int ActualEarningId = Convert.ToInt16(dr["ExpenseSubCategoryId"]);
                string ModeOfPayment = dr["ModeOfPayment"] == DBNull.Value ? "" : Convert.ToString(dr["ModeOfPayment"]);
                SqlStr = "insert into Proll_EmployeeIndependentEarnings(EmployeeId, PayrollMonth, Amount, IndependentType, IndependentId,ModeOfPayment)select '" + EmployeeId + "','" + SalaryMonth + "','" + ActualEarningAmount + "','ExpenseClaim','" + ActualEarningId + "','" + ModeOfPayment + "'";
                SmartOfficePayroll_ExecuteNonQuery (SqlStr,"");
            }


            SqlStr = "select PRoll_EmployeeActualEarningSalaryHeads.*,ModeOfPayment  from PRoll_EmployeeActualEarningSalaryHeads  inner join PRoll_SalaryHeads on PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId=PRoll_SalaryHeads.SalaryHeadId  where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "# and IsPaidInSalary=0";
            SmartOfficePayroll_FillDataTable (SqlStr,"",objtmpIndependentSalaryHeads,"");
            foreach (DataRow dr in objtmpIndependentSalaryHeads.Rows)
            {
                long ActualEarningSalaryHeadId = 0;
                decimal ActualEarningAmount = 0;
                int ActualEarningId = 0;
                string ModeOfPayment = "";
                ActualEarningSalaryHeadId = Convert.ToInt64(dr["ActualEarningSalaryHeadId"]);
                ActualEarningAmount = (decimal)(Convert.ToInt32(dr["SalaryHeadAmount"]));
                ActualEarningId = Convert.ToInt16(dr["SalaryHeadId"]);
                ModeOfPayment = Convert.ToString(dr["ModeOfPayment"]) ;
                SqlStr = "insert into Proll_EmployeeIndependentEarnings(EmployeeId, PayrollMonth, Amount, IndependentType, IndependentId,ModeOfPayment) select " + EmployeeId + ",'" + SalaryMonth + "'," + ActualEarningAmount + ",'SalaryHeadEarning'," + ActualEarningId + ",'" + ModeOfPayment + "'";
                SmartOfficePayroll_ExecuteNonQuery (SqlStr,"");
            }
            // Gross and the independent additional earnings are each rounded before subtracting.
            // For example, 52000.6 minus 3000 gives 52001 - 3000 = 49001.
            EmployeeGrossTotal = (decimal)(Convert.ToInt64(GrossTotalIndependent) - Convert.ToInt64(EmployeeIndependentGrossTotalAdditionalEarning));
            EmployeeTotalDeduction = (decimal)(Convert.ToInt64(TotalDeductionIndependent));
            // Net-only earnings (EmployeeEarning) are added to net pay, even though they were
            // never part of gross.
            EmployeeNetEarning = EmployeeGrossTotal - EmployeeTotalDeduction + EmployeeEarning;
            writelog("@FinalNetEarning is - " + EmployeeNetEarning + " and AdvancePremiumamount is " + InitialTotalAdvance);
            // All advance recovery for this month is undone first, so the decision below starts
            // from no recorded recovery.
            SqlStr = "delete from PRoll_ActualEmployeeAdvancePaymentDetails where RecoverMontYear=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId;
            SmartOfficePayroll_ExecuteNonQuery (SqlStr,"");
            SqlStr = "update PRoll_EmployeeAdvancePaymentDetails set IsRecovered='false'  where RecoverMontYear=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId;
            SmartOfficePayroll_ExecuteNonQuery (SqlStr,"");

            // Recovery is recorded only when net pay is not negative and the earnings covered the
            // advance.
            if (EmployeeNetEarning >= 0 & IsEarningEnoughForAdvance == true)
            {
                // Recovered rows are counted to avoid copying twice. After the reset above, this
                // month's rows are all marked unrecovered.
                SqlStr = "select count(*) from PRoll_EmployeeAdvancePaymentDetails where IsRecovered='true' and  RecoverMontYear=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId;
                int IsExecuted = SmartOfficePayroll_ExecuteScalarInt (SqlStr,"");
                if (IsExecuted == 0)
                {
                    // Each scheduled advance row for the month is copied into the actual recovery
                    // table with today's date, and the schedule is then flagged as recovered.
                    SqlStr = "insert into PRoll_ActualEmployeeAdvancePaymentDetails(EmployeeId,AdvanceId,RecoverMontYear,AmountRecovered,LastModifiedDate)   select EmployeeId,AdvanceId,RecoverMontYear,ROUND(AmountToRecover,@RoundLength),'" + DateTime.Now.ToString("yyyy-MM-dd") + "' from PRoll_EmployeeAdvancePaymentDetails where RecoverMontYear=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId;
                    SmartOfficePayroll_ExecuteNonQuery (SqlStr,"");
                    SqlStr = "update PRoll_EmployeeAdvancePaymentDetails set IsRecovered='true'  where RecoverMontYear=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId;
                    SmartOfficePayroll_ExecuteNonQuery (SqlStr,"");
                }
            }

            // When net pay is negative and an advance was deducted, the advance is handed back and
            // its recovery removed. For example, a net of -1500 with MDeduction 2000 gives a net
            // of 500, and total deduction drops by 2000.
            if (EmployeeNetEarning < 0 && MDeduction > 0)
            {
                EmployeeTotalDeduction = EmployeeTotalDeduction - MDeduction;
                EmployeeNetEarning = EmployeeNetEarning + MDeduction;
                SqlStr = "Delete from PRoll_ActualEmployeeAdvancePaymentDetails where EmployeeId=" + EmployeeId + " and RecoverMontYear=#" + SalaryMonthDateTime.ToString("yyyy-MM-dd") + "# ";
                SmartOfficePayroll_ExecuteNonQuery (SqlStr,"");
                SqlStr = "update PRoll_EmployeeAdvancePaymentDetails set IsRecovered='false'  where RecoverMontYear=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId;
                SmartOfficePayroll_ExecuteNonQuery (SqlStr,"");

                ReturnMessage = "AdvancePremiumamount is Greater than EmployeeEarningAmount";
            }
            // The net earnings row is replaced. IsPayOut is written as 1 and the next three
            // payment flags as 0, before the stop and hold updates below.
            SqlStr = "delete from PRoll_EmployeeNetEarnings where EmployeeId=" + EmployeeId + " and PayrollMonth=#" + SalaryMonth + "#";
            SmartOfficePayroll_ExecuteNonQuery (SqlStr,"");
            SqlStr = "insert into PRoll_EmployeeNetEarnings(EmployeeId,PayrollMonth,NetEarning,GrossTotal,TotalDeduction,IsPayOut,IsPaidByCash,IsPaidByBankTransfer,IsSalaryOnStop,IsPaidByCheque,IndependentGrossTotalSalaryHead,IndependentGrossTotalAdditionalEarning,LastModifiedDate,SalaryStructureId)select " + EmployeeId + ",'" + SalaryMonth + "'," + EmployeeNetEarning + "," + EmployeeGrossTotal + "," + EmployeeTotalDeduction + ",1,0,0,0," + IsFinalsettlmentSalaryOnHold + "," + EmployeeIndependentGrossTotalSalaryHead + "," + EmployeeIndependentGrossTotalAdditionalEarning + ",'" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "'," + SalaryStructureId;
            SmartOfficePayroll_ExecuteNonQuery (SqlStr,"");
            //Updating IsSalaryOnStop in salary slip
            SqlStr = "Select count(*) from PRoll_StopEmployeeSalary where EmployeeId=" + EmployeeId + " and PayrollMonth<=#" + SalaryMonth + "#";
            int val3 = SmartOfficePayroll_ExecuteScalarInt (SqlStr,"");
            if (val3 > 0)
            {
                string updateSalaryOnStop = "update PRoll_EmployeeNetEarnings set IsSalaryOnStop=1 where EmployeeId=" + EmployeeId + " and PayrollMonth=#" + SalaryMonth + "#";
                SmartOfficePayroll_ExecuteNonQuery (updateSalaryOnStop,"");
            }

            //Updating IsSalaryOnHold in salary slip
            SqlStr = "Select Count(*) from PRoll_HoldEmployeesSalary where EmployeeId=" + EmployeeId + " and HoldPayrollMonth=#" + SalaryMonth + "#";
            // A hold sets IsHoldSalary only while its ReleaseMode is blank. A hold that has a
            // release mode leaves the flag untouched.
            int HoldEmployeeCount = SmartOfficePayroll_ExecuteScalarInt (SqlStr,"");
            if (HoldEmployeeCount > 0)
            {
                SqlStr = "Select ReleaseMode from PRoll_HoldEmployeesSalary where EmployeeId=" + EmployeeId + " and HoldPayrollMonth=#" + SalaryMonth + "#";
                string ReleaseMode = SmartOfficePayroll_ExecuteScalarString (SqlStr,"");
                if (string.IsNullOrWhiteSpace (ReleaseMode))
                {
                    string updateSalaryOnHold = "update PRoll_EmployeeNetEarnings set IsHoldSalary=1 where EmployeeId=" + EmployeeId + " and PayrollMonth=#" + SalaryMonth + "#";
                    SmartOfficePayroll_ExecuteNonQuery (updateSalaryOnHold,"");
                }
            }
        }
        #endregion

        /// <summary>
        /// Opens the connection for the whole run, and the finally block closes it even when a
        /// parse or query throws. The FinalSettlementRunOn day sets the window. For execution month
        /// M with a run-on day of 10, dtrunon is day 10 of M, endDate is day 1 of M and startdate
        /// is day 10 of M-3.
        /// </summary>
        public void RecalculateFullandFinalSettlement(string SettlementExecution)
        {
            try
            {
                OpenConnection();


                DateTime ExecutionDate = Convert.ToDateTime(SettlementExecution);
                int RunOn = 0;
                RunOn = SmartOfficePayroll_ExecuteScalarInt("select FinalSettlementRunOn from PRoll_MasterCompany", "");

                // RunOn must be a valid day for the execution month, or Convert.ToDateTime throws
                // FormatException. For example, 31 fails in a 30-day month.
                DateTime dtrunon = Convert.ToDateTime(ExecutionDate.ToString("yyyy-MM") + "-" + RunOn.ToString());
                DateTime endDate = Convert.ToDateTime(ExecutionDate.ToString("yyyy-MM") + "-01");
                DateTime startdate = dtrunon.AddMonths(-3);
                DateTime checkStartDate = Convert.ToDateTime(startdate.ToString("yyyy-MM") + "-01");
                // The first selection window covers all of month M-3.
                DateTime checkEndDate = Convert.ToDateTime(startdate.ToString("yyyy-MM") + "-" + DateTime.DaysInMonth(startdate.Year, startdate.Month));


                DataTable objEmployeeDataTable = new DataTable();
                // Only resigned employees whose salary hold began in month M-3 and who are not yet
                // settled are picked.
                string SqlStr = "select *  from Employees where  Status='Resigned' and SalaryHoldFrom between #" + checkStartDate.ToString("yyyy-MM-dd") +"# and #" + checkEndDate.ToString("yyyy-MM-dd") +"# and (IsFinalSettlementDone='false' or IsFinalSettlementDone is null)";
                SmartOfficePayroll_FillDataTable(SqlStr, "", objEmployeeDataTable, "");
                foreach (DataRow drEmployee in objEmployeeDataTable.Rows)
                {
                    string EmployeeId = drEmployee["EmployeeId"].ToString();

                    // The loop below moves checkStartDate forward, so the window is reset for each
                    // employee. It then spans from the first of M-3 to the last day of M-1.
                    checkStartDate = Convert.ToDateTime(startdate.ToString("yyyy-MM") + "-01");
                    checkEndDate = Convert.ToDateTime(dtrunon.AddMonths(-1).Year.ToString() + "-" + dtrunon.AddMonths(-1).Month.ToString() + "-" + DateTime.DaysInMonth(dtrunon.AddMonths(-1).Year, dtrunon.AddMonths(-1).Month));
                    DateTime DOR=Convert.ToDateTime(drEmployee["DOR"]);
                    // This steps through first-of-month dates. A month is processed only when it
                    // starts after the date of resignation. For example, with DOR falling inside
                    // M-2, only M-1 runs.
                    for (; checkStartDate <= checkEndDate; checkStartDate = checkStartDate.AddMonths(1))
                    {
                        if (DOR < checkStartDate)
                        {
                            // Each month starts from fresh working tables, as RecalculatePayroll does.
                            ResetAllDataTable();
                            ProcessEmployeePayroll(EmployeeId, checkStartDate.ToString("yyyy-MM-dd"),1);
                        }
                    }
                    decimal FinalSettlementAmount = 0;
                    FinalSettlementAmount = 0;
                    decimal TotalLeaveBalance = 0;
                    // The leave balance counts only leave types flagged for encashment, in the
                    // run-on year.
                    TotalLeaveBalance = SmartOfficePayroll_ExecuteScalarDecimal("SELECT sum(LeaveBalance) FROM EmployeesLeavesBalance INNER JOIN LeaveTypes " + " ON EmployeesLeavesBalance.LeaveTypeId = LeaveTypes.LeaveTypeId where EmployeeId=" + EmployeeId + " and LeaveYear=" + dtrunon.Year + " and IsLeaveEncashment=1", "");

                    // The rate comes from the fixed earning in the month of resignation and is
                    // spread over 30 days. For example, a balance of 12 with a rate of 30000 gives
                    // 12 * 1000 = 12000.
                    FinalSettlementAmount =SmartOfficePayroll_ExecuteScalarDecimal("select SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId=" + EmployeeId + " and DatePart(MM,SalaryMonthYear)=" + DOR.Month.ToString() + " and  DatePart(YY,SalaryMonthYear)=" + DOR.Year.ToString(), "");
                    FinalSettlementAmount = TotalLeaveBalance * (FinalSettlementAmount / 30);
                    // The encashment is inserted as additional earning id 1 dated the first of M,
                    // before M is processed, so the processing below picks it up.
                    SqlStr = " insert into PRoll_ActualEmployeeAdditionalEarning(EmployeeId, AdditionalEarningId, SalaryMonthYear, Amount)  values (" + EmployeeId + ",1,'" + endDate.ToString() + "'," + FinalSettlementAmount + ")";
                    SmartOfficePayroll_ExecuteNonQuery(SqlStr, "");
                    decimal LoanPremiumAmount;
                    LoanPremiumAmount=0;

                    // The loan amount sums every unrecovered scheduled instalment, whatever its
                    // month, and is inserted as additional deduction id 1 for M.
                    LoanPremiumAmount = SmartOfficePayroll_ExecuteScalarDecimal ("select sum(LoanAmountToRecover) from PRoll_EmployeeLoanPaymentDetails where EmployeeId=" + EmployeeId + " and IsRecovered='false'" ,"");
                    SqlStr = "insert into PRoll_ActualEmployeeAdditionalDeduction(EmployeeId, AdditionalDeductionId, SalaryMonthYear, Amount)  values (" + EmployeeId + ",1,'" + endDate.ToString() + "'," + LoanPremiumAmount + ")";
                    SmartOfficePayroll_ExecuteNonQuery(SqlStr, "");
                    // The settlement month is processed last, from fresh working tables, so it
                    // includes the earning and deduction rows just inserted.
                    ResetAllDataTable();
                    ProcessEmployeePayroll(EmployeeId, endDate.ToString("yyyy-MM-dd"), 1);

                    // Marking the employee settled removes them from the selection on later runs.
                    SqlStr = "update Employees set IsFinalSettlementDone='true',SettlementDate='" + DateTime.Now.ToString("yyyy-MM-dd") + "' where EmployeeId=" + EmployeeId;
                    SmartOfficePayroll_ExecuteNonQuery(SqlStr,"");
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        #region "Common function"

        private void writelog(string strMessage)
        {
            // Each entry is prefixed with a timestamp in braces.
            strMessage = "{" + DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss") + "}-" + strMessage;

            // AppendLine plus Environment.NewLine leaves a blank line between entries in
            // ITCalculationStringBuilder.
            ITCalculationStringBuilder.AppendLine(strMessage + Environment.NewLine);
        }


        /// <summary>
        /// Only a C# null is replaced. DBNull.Value is a real object, so it is returned as is.
        /// </summary>
        private object ISNULL(object objval, object defaultvalue)
        {
            if (objval == null)
                return defaultvalue;
            else
                return objval;
        }
        #endregion
    }
}
