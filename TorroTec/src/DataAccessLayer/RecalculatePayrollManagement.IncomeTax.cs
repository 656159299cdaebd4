/*
 * Works out an employee's income tax for a salary month and posts the month's additional earnings.
 * CalculateIncomeTax reads values that earlier steps left in class fields (taxable income, gender,
 * age, PAN flags, override figures, previous-employment tax). It applies slab rates, rebate,
 * surcharge and education cess to get the year's tax, subtracts what the financial year has
 * already deducted, and spreads the rest over the remaining months into
 * PRoll_ActualEmployeePF_ESI_PT_Deductions. CalculateAdditionalEarning rebuilds the month's
 * PRoll_ActualEmployeeAdditionalEarning rows from fixed amounts or evaluated NCalc formulas. Both
 * delete the month's earlier output first, so a rerun replaces it.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.IO.Compression;
using NCalc;
using TorroTec.Models;
using MoreLinq;
namespace TorroTec.DataAccessLayer
{
    public partial class RecalculatePayrollManagement : DatabaseGlobal
    {
        /// <summary>
        /// Computes the year's tax and this month's share into class fields, and writes the slab
        /// breakdown, the IT computation text and the month's deduction row. The update at the end
        /// only changes an existing PRoll_ActualEmployeePF_ESI_PT_Deductions row for the month, so
        /// that row must exist before this runs. TDS is added to here and never reset, so it must
        /// hold zero on entry for the slab total to be the year's tax alone.
        /// </summary>
        private void CalculateIncomeTax(string SalaryMonth, string EmployeeId, DataTable objSalaryStructureHeadsDataTable)
        {
            // The company-wide flag decides which financial year supplies the standard deduction,
            // rebate and slab settings.
            string StrQuery = "select IsCarryForwardLastYearSettings from PRoll_MasterCompany";
            bool IsCarryForwardLastYearSettings = SmartOfficePayroll_ExecuteScalarBool(StrQuery, "");
            int ProllFinancialYear = FinancialYear;

            if (IsCarryForwardLastYearSettings)
            {
                // With carry-forward on, the newest EffectiveFinancialYear in PRoll_TDSExemption
                // replaces FinancialYear for every settings lookup below. Writes and deletes still
                // key on FinancialYear.
                StrQuery = "select top 1  EffectiveFinancialYear from PRoll_TDSExemption order by EffectiveFinancialYear desc";
                ProllFinancialYear = SmartOfficePayroll_ExecuteScalarInt(StrQuery, "");
            }
            writelog("@TotalannualwithAfterAllchapterITExemptionExceptHRA-" + TotalTaxableIncome.ToString());
            // The rebate row for the settings year names the year whose slabs are used when
            // IsZeroITDeduction is false.
            StrQuery = "select OlRegimeFinancialYear from proll_taxrebate where FinancialYear=" + ProllFinancialYear.ToString();
            int OlRegimeFinancialYear = this.SmartOfficePayroll_ExecuteScalarInt(StrQuery, "");
            // Slab rows are chosen by year, gender and an age inside MinAge..MaxAge. With
            // IsZeroITDeduction false the year is OlRegimeFinancialYear; otherwise it is
            // ProllFinancialYear.
            if (IsZeroITDeduction == false)
            {
                StrQuery = "select * from PRoll_ITSlab where " + OlRegimeFinancialYear.ToString() + "=EffectiveFromFinancialYear and Gender='" + Gender + "' and " + dbl_EmployeeAge.ToString() + " between MinAge and MaxAge ";
                SmartOfficePayroll_FillDataTable(StrQuery, "", objPRoll_ITSlab);
            }
            else
            {
                StrQuery = "select * from PRoll_ITSlab where " + ProllFinancialYear.ToString() + "=EffectiveFromFinancialYear and Gender='" + Gender + "' and " + dbl_EmployeeAge.ToString() + " between MinAge and MaxAge ";
                SmartOfficePayroll_FillDataTable(StrQuery, "", objPRoll_ITSlab);
            }

            // Rounds taxable income to the nearest ten. Convert.ToInt64 rounds halves to even, so
            // 523456 becomes 523460 and 523455 also becomes 523460 (52345.5 rounds to 52346).
            TotalTaxableIncome = Convert.ToInt64(TotalTaxableIncome / 10) * 10;
            // Sorting by DeductionPercentage makes the loop walk the slabs from the lowest rate
            // upward, and the copied table fixes that order.
            DataView dvPRoll_ITSlab = new DataView(objPRoll_ITSlab, "", "DeductionPercentage", DataViewRowState.CurrentRows);
            DataTable Itsldata = new DataTable();
            Itsldata = dvPRoll_ITSlab.ToTable();
            decimal dle_Amount_Minium = 0;
            decimal dle_Amount_Maxium = 0;
            decimal dle_DeductionPercentage = 0;
            int ITSlabId = 0;
            decimal Additionaltax = 0;
            // With zero or negative taxable income the whole tax computation is skipped. Only the
            // override, the IT computation text and the deduction update below still run.
            if (TotalTaxableIncome > 0)
            {
                // A null or blank PAN marks the PAN as missing, and a non-blank PAN leaves the
                // earlier value. When CheckPANForITCalculation is false, PAN is always treated as
                // available.
                if (PANNo == null) IsPanAvailable = false;
                else
                {
                    if (PANNo.Trim() == "") IsPanAvailable = false;
                }
                if (CheckPANForITCalculation == false) IsPanAvailable = true;
                if (IsZeroITDeduction == false)
                {
                    // The standard deduction is read only when IsZeroITDeduction is false;
                    // otherwise the field keeps whatever value it already held. It is subtracted
                    // after the rounding to ten, so the result need not be a multiple of ten.
                    StrQuery = "Select DeductionAmount from PRoll_TDSStanderedDeduction where EffectiveFinancialYear=" + ProllFinancialYear.ToString();
                    StanderedDeductionAmount = SmartOfficePayroll_ExecuteScalarDecimal(StrQuery, "");
                }
                TotalTaxableIncome = TotalTaxableIncome - StanderedDeductionAmount;

                // Clears the employee's slab breakdown for the year so that the inserts below
                // rebuild it.
                StrQuery = "Delete from Proll_EmployeeTDSCalculation where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear.ToString();
                SmartOfficePayroll_ExecuteNonQuery(StrQuery, "");

                foreach (DataRow dr in Itsldata.Rows)
                {
                    ITSlabId = Convert.ToInt16(dr["ITSlabId"]);
                    dle_Amount_Minium = Convert.ToDecimal(dr["Amount_Minium"]);
                    dle_Amount_Maxium = Convert.ToDecimal(dr["Amount_Maxium"]);
                    dle_DeductionPercentage = Convert.ToDecimal(dr["DeductionPercentage"]);
                    decimal AmountCalculatedOn = 0;
                    decimal TDSonSlab = 0;
                    // A slab adds tax only when income is above its minimum. Income above the
                    // maximum taxes the full slab width, and income inside the slab taxes only the
                    // part that falls in it.
                    if (TotalTaxableIncome > dle_Amount_Minium)
                    {
                        if (TotalTaxableIncome > dle_Amount_Maxium)
                        {
                            // Without a PAN a 10% slab is charged at 20%, and the raised rate is
                            // also what the breakdown row records.
                            if (dle_DeductionPercentage == 10 && IsPanAvailable == false) dle_DeductionPercentage = 20;
                            Additionaltax = dle_DeductionPercentage;
                            // A slab that starts at 0 counts max−min; any other slab counts
                            // max−min+1 because its minimum is itself taxable. For example, slab
                            // 250001–500000 at 5% with income 700000 gives 250000 × 5% = 12500.
                            if (dle_Amount_Minium == 0) AmountCalculatedOn = dle_Amount_Maxium - dle_Amount_Minium;
                            else AmountCalculatedOn = dle_Amount_Maxium - dle_Amount_Minium + 1;
                            TDSonSlab = (AmountCalculatedOn * dle_DeductionPercentage / 100);

                            TDS = TDS + TDSonSlab;

                        }
                        else if (TotalTaxableIncome > dle_Amount_Minium && TotalTaxableIncome <= dle_Amount_Maxium)
                        {
                            if (dle_DeductionPercentage == 10 && IsPanAvailable == false) dle_DeductionPercentage = 20;
                            Additionaltax = dle_DeductionPercentage;
                            decimal tmpamcalc = 0;
                            // Partial slab: income 400000 in slab 250001–500000 at 5% gives
                            // 400000−250001+1 = 150000, taxed at 7500.
                            if (dle_Amount_Minium == 0) tmpamcalc = TotalTaxableIncome - dle_Amount_Minium;
                            else tmpamcalc = TotalTaxableIncome - dle_Amount_Minium + 1;
                            AmountCalculatedOn = tmpamcalc;
                            TDSonSlab = (tmpamcalc * dle_DeductionPercentage / 100);
                            TDS = TDS + TDSonSlab;

                        }
                        // One breakdown row is stored per contributing slab, with its bounds, the
                        // applied rate, the amount taxed and the slab's tax.
                        StrQuery = "Insert into Proll_EmployeeTDSCalculation(EmployeeId, FinancialYear, Amount_Minium,Amount_Maxium,DeductionPercentage,AmountOnTaxCalculated,TotalTDSCalculated) values( " + EmployeeId + "," +
FinancialYear.ToString() + "," + dle_Amount_Minium.ToString() + "," + dle_Amount_Maxium.ToString() + "," + dle_DeductionPercentage.ToString() + "," + AmountCalculatedOn.ToString() + "," + TDSonSlab.ToString() + ")";

                        SmartOfficePayroll_ExecuteNonQuery(StrQuery, "");
                    }
                }

                // Slab tax is rounded to a whole number and kept as CalculatedRawTax before the
                // rebate is applied.
                TDS = Convert.ToInt64(TDS);
                CalculatedRawTax = TDS;
                writelog("@TotalannualafterSlab-" + TotalTaxableIncome.ToString());
                writelog("@TDSAfterSlab-" + TDS.ToString());
                // If several rebate rows match, the last one read wins. If none match, the rebate
                // and cess fields keep their earlier values.
                StrQuery = "select  RebateAmount, RebateMinTaxableAmount, RebateMaxTaxableAmount,EducationCessPercentage  from PRoll_TaxRebate where FinancialYear=" + ProllFinancialYear.ToString();
                SmartOfficePayroll_FillDataTable(StrQuery, "", objPRoll_TaxRebate);
                foreach (DataRow dr in objPRoll_TaxRebate.Rows)
                {
                    RebateAmount = Convert.ToDecimal(dr["RebateAmount"]);
                    RebateMinTaxableAmount = Convert.ToDecimal(dr["RebateMinTaxableAmount"]);
                    RebateMaxTaxableAmount = Convert.ToDecimal(dr["RebateMaxTaxableAmount"]);
                    EducationCessPercentage = Convert.ToDecimal(dr["EducationCessPercentage"]);
                }
                // The rebate can never exceed the tax. With TDS 8000 and a rebate of 12500, the
                // rebate becomes 8000 and the tax drops to 0.
                if (TDS <= RebateAmount) RebateAmount = TDS;
                // The rebate applies only when taxable income is within its band and a PAN counts
                // as available. Otherwise it is set to 0 so that the stored RebateAmount is 0.
                if (TotalTaxableIncome >= RebateMinTaxableAmount && TotalTaxableIncome <= RebateMaxTaxableAmount && IsPanAvailable == true)/*Rebate Given */
                {
                    TDS = TDS - RebateAmount;
                }
                else
                {
                    RebateAmount = 0;
                }
                writelog("@TDSAfterRebate-" + TDS.ToString());
                // Tax still to pay after the rebate, net of raw tax already paid at a previous
                // employer.
                TaxToBePaidRawTax = TDS - PreviousEmploymentRawTax;
                decimal SurchargeAmount = 0;
                decimal CalTDS = 0;
                // SurchargeAmount keeps the after-rebate tax before surcharge and cess; further
                // down it serves as the raw-tax total when RawTaxToBeDeducted is worked out.
                SurchargeAmount = TDS;
                if (TDS > 0)
                {
                    // The surcharge rate comes from a row in effect on or before the salary month
                    // whose MinAmount..MaxAmount band holds the taxable income.
                    string strSurcharge = "Select top 1 SurchargeRate from SurchargeRates where EffectiveFrom<=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and " + TotalTaxableIncome.ToString() + " between  MinAmount and MaxAmount";
                    decimal SurchargePercentage = SmartOfficePayroll_ExecuteScalarDecimal(strSurcharge, "");
                    // Surcharge is charged on tax, and cess on tax plus surcharge. For example,
                    // TDS 100000 with a 10% surcharge gives 10000; a 4% cess on 110000 gives 4400;
                    // TDS becomes 114400.
                    if (SurchargePercentage > 0) CalTDS = TaxToBePaidSurcharge = (TDS * SurchargePercentage / 100);
                    decimal totalTDS = TDS + CalTDS;
                    EducationCessAmount = Convert.ToInt64((totalTDS * EducationCessPercentage / 100));
                    TDS = TDS + EducationCessAmount + CalTDS;
                }
                writelog("@TDSAfterEducationCess-" + TDS.ToString());
                // Override figures fill RawTax, EducationCess and SurCharge, which are added to
                // the already-deducted total below.
                if (IsOverrideTDS)
                {
                    RawTax = OverrideCurentMonthRawTax;
                    EducationCess = OverrideCurentMonthEducationCess;
                    SurCharge = OverrideCurrentMonthSurcharge;
                }
                // These sums run from the financial-year start through the salary month, so
                // figures already stored in this month's row count as deducted.
                TotalTaxDeductedAsof = SmartOfficePayroll_ExecuteScalarDecimal("select sum(TotalTaxDeducted) from PRoll_ActualEmployeePF_ESI_PT_Deductions   where SalaryMonthYear>= #" + FinancialYearBeginMonthCheck + "# and  SalaryMonthYear<=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId, "");
                TotalRawTaxDeductedAsof = SmartOfficePayroll_ExecuteScalarDecimal("select sum(CurentMonthRawTax) from PRoll_ActualEmployeePF_ESI_PT_Deductions  where SalaryMonthYear>= #" + FinancialYearBeginMonthCheck + "# and  SalaryMonthYear<=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId, "");
                TotalEducationCessDeductedAsof = SmartOfficePayroll_ExecuteScalarDecimal("select sum(CurentMonthEducationCess) from PRoll_ActualEmployeePF_ESI_PT_Deductions  where SalaryMonthYear>= #" + FinancialYearBeginMonthCheck + "# and  SalaryMonthYear<=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId, "");
                decimal TotalCurrentMonthSurchargeAsof = SmartOfficePayroll_ExecuteScalarDecimal("select sum(CurrentMonthSurcharge) from PRoll_ActualEmployeePF_ESI_PT_Deductions  where SalaryMonthYear>= #" + FinancialYearBeginMonthCheck + "# and  SalaryMonthYear<=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId, "");
                // Sums can come back negative, and these three are floored at zero before use.
                if (TotalTaxDeductedAsof < 0) TotalTaxDeductedAsof = 0;
                if (TotalRawTaxDeductedAsof < 0) TotalRawTaxDeductedAsof = 0;
                if (TotalEducationCessDeductedAsof < 0) TotalEducationCessDeductedAsof = 0;
                // Keeps the database-only total before override and previous-employment amounts
                // are added to it.
                TotalTaxDeductedAsofITComputation = TotalTaxDeductedAsof;
                // Everything already deducted this year: database total, the
                // RawTax/EducationCess/SurCharge fields and previous-employment raw tax and cess.
                TotalTaxDeductedAsof = TotalTaxDeductedAsof + RawTax + EducationCess + SurCharge + (PreviousEmploymentRawTax + PreviousEmploymentEducationCess);
                writelog("@TotalTaxDeductedAsof-" + TotalTaxDeductedAsof.ToString());
                // Each component still owed for the year is its annual figure minus what was
                // deducted here and at the previous employer.
                TaxToBeDeducted = TDS - TotalTaxDeductedAsof;
                RawTaxToBeDeducted = SurchargeAmount - (TotalRawTaxDeductedAsof + PreviousEmploymentRawTax);
                EducationCessTaxToBeDeducted = EducationCessAmount - (TotalEducationCessDeductedAsof + PreviousEmploymentEducationCess);
                SurChargeToBeDeducted = CalTDS - (TotalCurrentMonthSurchargeAsof + PreviousEmploymentSurCharge);
                int MonthsRemaining = 0;
                // Negative balances are floored at zero. Once no raw tax remains, cess and
                // surcharge are zeroed too, so they are never deducted on their own.
                if (TaxToBeDeducted < 0) TaxToBeDeducted = 0;
                if (RawTaxToBeDeducted < 0) RawTaxToBeDeducted = 0;
                if (EducationCessTaxToBeDeducted < 0) EducationCessTaxToBeDeducted = 0;
                if (SurChargeToBeDeducted < 0) SurChargeToBeDeducted = 0;
                if (RawTaxToBeDeducted == 0)
                {
                    EducationCessTaxToBeDeducted = 0;
                    SurChargeToBeDeducted = 0;
                }
                decimal TotalPTAmountasof = 0;
                // Year-to-date PT is read into a local here, and nothing later in this method uses
                // it.
                TotalPTAmountasof = SmartOfficePayroll_ExecuteScalarDecimal("select sum(PTAmount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear>= #" + FinancialYearBeginMonthCheck + "# and  SalaryMonthYear<=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId, "");
                // After resignation and settlement hold, the months run to DOR; otherwise they run
                // to 30 March after FinancialYear. Both counts come from
                // CommonFunction.DateDiff_int. The resigned-this-month branch leaves
                // MonthsRemaining at 0.
                if (ResignationSubmittedOn <= SalaryMonthDateTime && FinalSettlementSalaryHoldFrom <= SalaryMonthDateTime)
                    MonthsRemaining = CommonFunction.DateDiff_int(DateInterval.Month, SalaryMonthDateTime, DOR);
                else if (DOR.Year == SalaryMonthDateTime.Year && DOR.Month == SalaryMonthDateTime.Month && Status == "Resigned") RemainingMonth = 0;
                else
                    MonthsRemaining = CommonFunction.DateDiff_int(DateInterval.Month, SalaryMonth, (FinancialYear + 1).ToString() + "-03-30");
                // A zero count becomes 1, so the division cannot fail and the whole balance falls
                // in this month.
                if (MonthsRemaining == 0) MonthsRemaining = 1;
                writelog("TaxToBeDeducted-" + TaxToBeDeducted.ToString());
                writelog("MonthsRemaining-" + MonthsRemaining.ToString());
                // Each component is split evenly over the months left and rounded separately
                // before summing. Raw 60000 and cess 2400 over 6 months give 10000 + 400 = 10400.
                if (IsCalculateTax)
                {
                    writelog("MonthsRemaining-" + MonthsRemaining.ToString());
                    CurrentMonthRawTax = RawTaxToBeDeducted / MonthsRemaining;
                    CurrentMonthEducationCess = EducationCessTaxToBeDeducted / MonthsRemaining;
                    CurrentMonthSurcharge = SurChargeToBeDeducted / MonthsRemaining;
                    CurrentMonthTax = Convert.ToInt64(CurrentMonthRawTax) + Convert.ToInt64(CurrentMonthEducationCess) + Convert.ToInt64(CurrentMonthSurcharge);
                }
            }
            writelog("TDS is overrided and OverrideCurentMonthRawTax->" + OverrideCurentMonthRawTax.ToString() + " and OverrideCurentMonthEducationCess->" + OverrideCurentMonthEducationCess.ToString() + " and OverrideTotalTaxDeducted->" + OverrideTotalTaxDeducted.ToString());
            // Override figures replace the computed month amounts even when taxable income was
            // zero or tax calculation is off.
            if (IsOverrideTDS)
            {
                CurrentMonthRawTax = OverrideCurentMonthRawTax;
                CurrentMonthEducationCess = OverrideCurentMonthEducationCess;
                CurrentMonthSurcharge = OverrideCurrentMonthSurcharge;
                CurrentMonthTax = Convert.ToInt64(CurrentMonthRawTax) + Convert.ToInt64(CurrentMonthEducationCess) + Convert.ToInt64(CurrentMonthSurcharge);
            }
            writelog("CurrentMonthTax-" + CurrentMonthTax.ToString());
            // Replaces the month's stored IT computation text. Single quotes are stripped so the
            // text cannot end the SQL string literal it is placed in.
            StrQuery = "delete from PRoll_EmployeeITComputation where  EmployeeId=" + EmployeeId + " and PayrollMonth=#" + SalaryMonth + "#";
            SmartOfficePayroll_ExecuteNonQuery(StrQuery, "");

            StrQuery = "insert into PRoll_EmployeeITComputation(EmployeeId,PayrollMonth,Description) select " + EmployeeId + ",'" + SalaryMonth + "','" + ITCalculationStringBuilder.ToString().Replace("'", "") + "'";
            SmartOfficePayroll_ExecuteNonQuery(StrQuery, "");
            // Stores the month's figures as whole numbers. Convert.ToInt64 turns the IsOverrideTDS
            // flag into 1 or 0.
            if (IsCalculateTax)
            {
                StrQuery = "update PRoll_ActualEmployeePF_ESI_PT_Deductions set TotalTaxDeducted=" + CurrentMonthTax.ToString() + ",TaxableAmount=" + Convert.ToInt64(TotalTaxableIncome).ToString() + ",RebateAmount=" + Convert.ToInt64(RebateAmount).ToString() + ",EducationCessAmount=" + Convert.ToInt64(EducationCessAmount).ToString() + ",OneTimeTaxableAmount=" + Convert.ToInt64(OneTimeTaxableAmount).ToString() + ",OneTimeTax=" + Convert.ToInt64(OneTimeTax).ToString() + ",CurentMonthRawTax=" + Convert.ToInt64(CurrentMonthRawTax).ToString() + ",CurentMonthEducationCess=" + Convert.ToInt64(CurrentMonthEducationCess).ToString() + ",CurrentMonthSurcharge=" + Convert.ToInt64(CurrentMonthSurcharge).ToString() + ",IsOverrideTDS=" + Convert.ToInt64(IsOverrideTDS).ToString() + " where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "#";
                SmartOfficePayroll_ExecuteNonQuery(StrQuery, "");
            }
            // A refund arises when more has been deducted than the year's tax (TDS, now including
            // surcharge and cess), with a negative TDS counted as zero.
            if (TotalTaxDeductedAsof > TDS)
            {
                if (TDS < 0) TDS = 0;
                TotalTaxRefundableAmount = TotalTaxDeductedAsof - TDS;
            }
        }
        /// <summary>
        /// Rebuilds one month's additional-earning rows for an employee. A positive Amount is
        /// posted as it is. Otherwise a formula is evaluated, either once with the month's fixed
        /// component rates or month by month over a range with earned amounts, and the result is
        /// posted rounded to a whole number.
        /// </summary>
        private void CalculateAdditionalEarning(string SalaryMonth, string EmployeeId, DataTable objSalaryStructureHeadsDataTable)
        {
            // Years and months of service from DOJ to ToDate, substituted into the formula
            // placeholders for completed service.
            int dif_month_year = ralroNor.CommonFunction.DateDiff_int(ralroNor.DateInterval.Year, DOJ.ToString("yyyy-MM-dd"), Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd"));
            int totalmonths_cal = ralroNor.CommonFunction.DateDiff_int(ralroNor.DateInterval.Month, DOJ.ToString("yyyy-MM-dd"), Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd"));
            // Clears the month's earlier rows so that a rerun replaces them instead of adding to
            // them.
            SmartOfficePayroll_ExecuteNonQuery("delete from PRoll_ActualEmployeeAdditionalEarning where SalaryMonthYear=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId, "");
            ralroNor.ClassObj.Employee employeedetails = new ralroNor.ClassObj.Employee();
            DataTable Stmp_AdditionalEarnings = new DataTable();
            // Only earnings whose PayMonth equals the salary month are processed.
            string StrQuery = "select * from PRoll_EmployeeAdditionalEarnings where PayMonth=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId;
            SmartOfficePayroll_FillDataTable(StrQuery, "", Stmp_AdditionalEarnings);
            if (Stmp_AdditionalEarnings.Rows.Count > 0)
            {
                EmployeeManagement ObjEmployeeManagement = new EmployeeManagement();
                employeedetails = ObjEmployeeManagement.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
            }
            foreach (DataRow dr in Stmp_AdditionalEarnings.Rows)
            {
                // Null Amount, FormulaId or AdditionalEarningId count as 0.
                decimal Amount = dr["Amount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["Amount"]);
                int FormulaId = dr["FormulaId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["FormulaId"]);
                int AdditionalEarningId = dr["AdditionalEarningId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["AdditionalEarningId"]);
                // A positive Amount wins over a formula. Rows whose Amount is zero or less and
                // that have no formula post nothing.
                if (Amount > 0)
                {
                    StrQuery = "insert into PRoll_ActualEmployeeAdditionalEarning(EmployeeId,AdditionalEarningId,SalaryMonthYear,Amount) values(" + EmployeeId + "," + AdditionalEarningId.ToString() + ",'" + SalaryMonth + "'," + Amount.ToString() + ")";
                    SmartOfficePayroll_ExecuteNonQuery(StrQuery, "");
                }
                else if (FormulaId > 0)
                {
                    // With no FromMonth, both ends become a year-3000 date, so the attendance
                    // query finds nothing and each month loop runs once for that date. With only
                    // ToMonth missing, the range ends at SalaryMonth.
                    string FromMonth = dr["FromMonth"] == DBNull.Value ? "3000-01-01" : Convert.ToDateTime(dr["FromMonth"]).ToString("yyyy-MM-dd");
                    string ToMonth = dr["ToMonth"] == DBNull.Value ? (dr["FromMonth"] == DBNull.Value ? "3000-01-01" : SalaryMonth) : Convert.ToDateTime(dr["ToMonth"]).ToString("yyyy-MM-dd");
                    decimal TotalSalaryPayDays = 0;
                    decimal TotalPresentDays = 0;
                    decimal TotalSalaryCalendarDays = 0;
                    decimal TotalAbsentDays = 0;
                    decimal TotalPenaltyDays = 0;
                    int TotalLateByMins = 0;
                    int TotalEarlyByMins = 0;
                    // Attendance totals are summed over every month in the range and feed the
                    // {Total...} placeholders.
                    StrQuery = "Select * from PRoll_EmployeeActualPresentDays where EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + FromMonth + "# and #" + ToMonth + "#";
                    DataTable dtPRoll_EmployeeActualPresentDays = new DataTable();
                    SmartOfficePayroll_FillDataTable(StrQuery, "", dtPRoll_EmployeeActualPresentDays);
                    foreach (DataRow drPRoll_EmployeeActualPresentDays in dtPRoll_EmployeeActualPresentDays.Rows)
                    {
                        TotalSalaryPayDays = TotalSalaryPayDays + (drPRoll_EmployeeActualPresentDays["SalaryPayDays"] == DBNull.Value ? 0 : Convert.ToDecimal(drPRoll_EmployeeActualPresentDays["SalaryPayDays"]));
                        TotalPresentDays = TotalPresentDays + (drPRoll_EmployeeActualPresentDays["PresentDays"] == DBNull.Value ? 0 : Convert.ToDecimal(drPRoll_EmployeeActualPresentDays["PresentDays"]));
                        TotalSalaryCalendarDays = TotalSalaryCalendarDays + (drPRoll_EmployeeActualPresentDays["SalaryCalendarDays"] == DBNull.Value ? 0 : Convert.ToDecimal(drPRoll_EmployeeActualPresentDays["SalaryCalendarDays"]));
                        TotalAbsentDays = TotalAbsentDays + (drPRoll_EmployeeActualPresentDays["AbsentDays"] == DBNull.Value ? 0 : Convert.ToDecimal(drPRoll_EmployeeActualPresentDays["AbsentDays"]));
                        TotalPenaltyDays = TotalPenaltyDays + (drPRoll_EmployeeActualPresentDays["PenaltyDays"] == DBNull.Value ? 0 : Convert.ToDecimal(drPRoll_EmployeeActualPresentDays["PenaltyDays"]));
                        TotalLateByMins = TotalLateByMins + (drPRoll_EmployeeActualPresentDays["TotalLateByMins"] == DBNull.Value ? 0 : Convert.ToInt16(drPRoll_EmployeeActualPresentDays["TotalLateByMins"]));
                        TotalEarlyByMins = TotalEarlyByMins + (drPRoll_EmployeeActualPresentDays["TotalEarlyByMins"] == DBNull.Value ? 0 : Convert.ToInt16(drPRoll_EmployeeActualPresentDays["TotalEarlyByMins"]));
                    }
                    decimal ActualTotalSalaryCalendarDays = 0;
                    // Adds up each month's salary calendar days from PRoll_MonthManagement for
                    // {TotalActualSalaryCalendarDays}.
                    for (var dt = Convert.ToDateTime(FromMonth).Date; dt <= Convert.ToDateTime(ToMonth).Date; dt = dt.AddMonths(1))
                    {
                        PRoll_MonthManagement objPRoll_MonthManagement = new PRoll_MonthManagement();
                        decimal SalaryCalDays = objPRoll_MonthManagement.GetSalaryCalendayDaysByPayrollmonth(dt.ToString("yyyy-MM-d"));
                        ActualTotalSalaryCalendarDays = ActualTotalSalaryCalendarDays + SalaryCalDays;
                    }
                    //Formula to apply
                    StrQuery = "Select Expression from PRoll_Formula where FormulaId=" + FormulaId.ToString();
                    // The formula is plain text with {…} placeholders that are replaced by numbers
                    // before NCalc evaluates it.
                    string ExpressionText = SmartOfficePayroll_ExecuteScalarString(StrQuery, "");
                    //Replace Values
                    ExpressionText = ExpressionText.Replace("{TotalPayDays}", TotalSalaryPayDays.ToString());
                    ExpressionText = ExpressionText.Replace("{TotalPresentDays}", TotalPresentDays.ToString());
                    ExpressionText = ExpressionText.Replace("{TotalPenaltyDays}", TotalPenaltyDays.ToString());
                    ExpressionText = ExpressionText.Replace("{TotalSalaryCalendarDays}", TotalSalaryCalendarDays.ToString());
                    ExpressionText = ExpressionText.Replace("{TotalActualSalaryCalendarDays}", ActualTotalSalaryCalendarDays.ToString());
                    ExpressionText = ExpressionText.Replace("{TotalAbsentDays}", TotalAbsentDays.ToString());
                    // The weekly-off, holiday, late and missed-punch placeholders take class
                    // fields filled by earlier payroll steps, not values from this range.
                    ExpressionText = ExpressionText.Replace("{ShiftRosterWeeklyOff}", ShiftRosterWeeklyOff.ToString());
                    ExpressionText = ExpressionText.Replace("{TotalHolidayGroupHolidayCount}", TotalHolidayGroupHolidayCount.ToString());
                    ExpressionText = ExpressionText.Replace("{TotalHolidayGroupHolidayCountSalaryCalendar}", TotalHolidayGroupHolidayCountSalaryCalendar.ToString());
                    ExpressionText = ExpressionText.Replace("{ShiftRosterWeeklyOffSalaryCalendayDays}", ShiftRosterWeeklyOffSalaryCalendayDays.ToString());
                    ExpressionText = ExpressionText.Replace("{TotalLateCountAfterGraceTime}", TotalLateCountAfterGraceTime.ToString());
                    ExpressionText = ExpressionText.Replace("{TotalMissedPunchCount}", TotalMissedPunchCount.ToString());
                    ExpressionText = ExpressionText.Replace("{TotalLateByMins}", TotalLateByMins.ToString());
                    ExpressionText = ExpressionText.Replace("{TotalEarlyByMins}", TotalEarlyByMins.ToString());
                    // Arrear days are queried only when the formula refers to them.
                    if (ExpressionText.Contains("TotalLOPArrearDays"))
                    {
                        StrQuery = "select sum(ArrearPartialDays) from PRoll_EmployeeArrear where EmployeeId=" + EmployeeId + " and PayrollMonth between #" + FromMonth + "# and #" + ToMonth + "#";
                        decimal TotalLOPArrearDays = SmartOfficePayroll_ExecuteScalarDecimal(StrQuery, "");
                        ExpressionText = ExpressionText.Replace("{TotalLOPArrearDays}", TotalLOPArrearDays.ToString());
                    }
                    // tmpExpression keeps the formula after the shared substitutions, and each
                    // month's pass in the range branch restarts from it.
                    string tmpExpression = ExpressionText;
                    // A blank formula leaves the method at once, so nothing is inserted for this
                    // row or for any row after it.
                    if (string.IsNullOrWhiteSpace(ExpressionText)) return;
                    // Formulas that use Component{…} are evaluated once, with the fixed component
                    // rates for the salary month.
                    if (tmpExpression.Contains("Component{"))
                    {
                        StrQuery = "select SalaryHeadAmount,SalaryHeadName,proll_SalaryHeads.SalaryHeadId from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails inner join proll_SalaryHeads on PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId=proll_SalaryHeads.SalaryHeadId where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "#";
                        DataTable objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails = new DataTable();
                        SmartOfficePayroll_FillDataTable(StrQuery, "", objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails);
                        foreach (DataRow drPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails in objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.Rows)
                        {
                            // Each head's Component{name} placeholder takes that head's fixed
                            // amount for the month.
                            string StrKey = "Component{" + drPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails["SalaryHeadName"].ToString() + "}";
                            decimal Value = Convert.ToDecimal(drPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails["SalaryHeadAmount"]);
                            ExpressionText = ExpressionText.Replace(StrKey, Value.ToString());
                        }
                        decimal GrossSalary = 0;
                        decimal CTC = 0;

                        // Gross and CTC come from the latest EmployeesGrossCTC row in effect on
                        // the salary month, and stay 0 when none exists.
                        StrQuery = "select top 1 GrossSalary,CTC from EmployeesGrossCTC where #" + SalaryMonth + "#>=EffectiveFrom and EmployeeId=" + EmployeeId + " order by EffectiveFrom desc";
                        SmartOfficePayroll_FillDataTable(StrQuery, "", objEmployeesGrossCTCDataTable);
                        if (objEmployeesGrossCTCDataTable.Rows.Count > 0)
                        {
                            GrossSalary = Convert.ToDecimal(objEmployeesGrossCTCDataTable.Rows[0]["GrossSalary"]);
                            CTC = Convert.ToDecimal(objEmployeesGrossCTCDataTable.Rows[0]["CTC"]);
                        }
                        ExpressionText = ExpressionText.Replace("{Gross Salary}", GrossSalary.ToString());
                        ExpressionText = ExpressionText.Replace("{CTC}", CTC.ToString());
                        ExpressionText = ExpressionText.Replace("{No Of Years Service Completed}", dif_month_year.ToString());
                        ExpressionText = ExpressionText.Replace("{No Of Months Service Completed}", totalmonths_cal.ToString());
                        // NCalc evaluates the substituted text, and the result is rounded to a
                        // whole number before insert.
                        NCalc.Expression objNewNCalcExpression = new NCalc.Expression(ExpressionText);
                        object result = objNewNCalcExpression.Evaluate();
                        decimal resultcalc = Convert.ToDecimal(result);
                        StrQuery = "insert into PRoll_ActualEmployeeAdditionalEarning(EmployeeId,AdditionalEarningId,SalaryMonthYear,Amount) values(" + EmployeeId + "," + AdditionalEarningId.ToString() + ",'"
                            + SalaryMonth + "'," + Convert.ToInt64(resultcalc).ToString() + ")";
                        SmartOfficePayroll_ExecuteNonQuery(StrQuery, "");
                    }
                    else
                    {
                        // Other formulas are evaluated once per month in the range and the results
                        // summed. Months returning 1000, 1200 and 1100 post 3300.
                        decimal TotalArrearAmount = 0;
                        for (var dt = Convert.ToDateTime(FromMonth).Date; dt <= Convert.ToDateTime(ToMonth).Date; dt = dt.AddMonths(1))
                        {
                            // Restarting from the template stops one month's substituted values
                            // from carrying into the next.
                            ExpressionText = tmpExpression;
                            //Earned
                            StrQuery = "select SalaryHeadAmount,SalaryHeadName,proll_SalaryHeads.SalaryHeadId from PRoll_EmployeeActualEarningSalaryHeads inner join proll_SalaryHeads on PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId=proll_SalaryHeads.SalaryHeadId where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + dt.ToString("yyyy-MM-dd") + "#";
                            DataTable tmpPRoll_EmployeeActualEarningSalaryHeads = new DataTable();
                            SmartOfficePayroll_FillDataTable(StrQuery, "", tmpPRoll_EmployeeActualEarningSalaryHeads);
                            // Stored earned amounts for the month fill Earned{name} placeholders.
                            if (tmpPRoll_EmployeeActualEarningSalaryHeads.Rows.Count > 0)
                            {
                                foreach (DataRow drPRoll_EmployeeActualEarningSalaryHeads in tmpPRoll_EmployeeActualEarningSalaryHeads.Rows)
                                {
                                    string StrKey = "Earned{" + drPRoll_EmployeeActualEarningSalaryHeads["SalaryHeadName"].ToString() + "}";
                                    decimal Value = Convert.ToDecimal(drPRoll_EmployeeActualEarningSalaryHeads["SalaryHeadAmount"]);
                                    ExpressionText = ExpressionText.Replace(StrKey, Value.ToString());
                                }
                            }
                            else
                            {
                                // With no stored earnings for the month, the in-memory table
                                // filtered by SalaryMonthYear supplies them, and head names are
                                // looked up by SalaryHeadId.
                                DataRow[] drr = objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Select("SalaryMonthYear='" + dt.ToString("yyyy-MM-dd") + "'");
                                foreach (DataRow dr1 in drr)
                                {
                                    var getidstrss = dr1["SalaryHeadId"].ToString();
                                    SalaryHeadManagement objSalaryStructureHeadsMatrixManagement = new SalaryHeadManagement();
                                    string salaryheadname = objSalaryStructureHeadsMatrixManagement.GetSalaryHeadNameBySalaryHeadId(Convert.ToInt16(getidstrss.ToString()));
                                    string StrKey = "Earned{" + salaryheadname + "}";
                                    decimal Value = Convert.ToDecimal(dr1["ActualEarningAmount"]);
                                    ExpressionText = ExpressionText.Replace(StrKey, Value.ToString());
                                }
                            }
                            //Present
                            StrQuery = "Select * from PRoll_EmployeeActualPresentDays where EmployeeId=" + EmployeeId + " and SalaryMonthYear =#" + dt.ToString("yyyy-MM-dd") + "#";
                            DataTable tmpPRoll_EmployeeActualPresentDays = new DataTable();
                            SmartOfficePayroll_FillDataTable(StrQuery, "", tmpPRoll_EmployeeActualPresentDays);
                            // These bare names are replaced without braces, and only when the
                            // month has an attendance row; otherwise the names stay in the text.
                            if (tmpPRoll_EmployeeActualPresentDays.Rows.Count > 0)
                            {
                                DataRow drPRoll_EmployeeActualPresentDays = tmpPRoll_EmployeeActualPresentDays.Rows[0];
                                decimal SalaryPayDays = drPRoll_EmployeeActualPresentDays["SalaryPayDays"] == DBNull.Value ? 0 : Convert.ToDecimal(drPRoll_EmployeeActualPresentDays["SalaryPayDays"]);
                                decimal AbsentDays = drPRoll_EmployeeActualPresentDays["AbsentDays"] == DBNull.Value ? 0 : Convert.ToDecimal(drPRoll_EmployeeActualPresentDays["AbsentDays"]);
                                decimal PresentDays = drPRoll_EmployeeActualPresentDays["PresentDays"] == DBNull.Value ? 0 : Convert.ToDecimal(drPRoll_EmployeeActualPresentDays["PresentDays"]);
                                decimal SalaryCalendarDays = drPRoll_EmployeeActualPresentDays["SalaryCalendarDays"] == DBNull.Value ? 0 : Convert.ToDecimal(drPRoll_EmployeeActualPresentDays["SalaryCalendarDays"]);
                                ExpressionText = ExpressionText.Replace("SalaryPayDays", SalaryPayDays.ToString());
                                ExpressionText = ExpressionText.Replace("AbsentDays", AbsentDays.ToString());
                                ExpressionText = ExpressionText.Replace("PresentDays", PresentDays.ToString());
                                ExpressionText = ExpressionText.Replace("SalaryCalendarDays", SalaryCalendarDays.ToString());
                            }
                            decimal GrossSalary = 0;
                            decimal CTC = 0;
                            // Gross and CTC are looked up for the salary month, not for the month
                            // being evaluated, so every month of the range uses the same values.
                            StrQuery = "select top 1 GrossSalary,CTC from EmployeesGrossCTC where #" + SalaryMonth + "#>=EffectiveFrom and EmployeeId=" + EmployeeId + " order by EffectiveFrom desc";
                            SmartOfficePayroll_FillDataTable(StrQuery, "", objEmployeesGrossCTCDataTable);
                            if (objEmployeesGrossCTCDataTable.Rows.Count > 0)
                            {
                                GrossSalary = Convert.ToDecimal(objEmployeesGrossCTCDataTable.Rows[0]["GrossSalary"]);
                                CTC = Convert.ToDecimal(objEmployeesGrossCTCDataTable.Rows[0]["CTC"]);
                            }
                            // {Salary Calendar Days} takes the class field SalaryCalendayDays, not
                            // the month's own attendance value.
                            ExpressionText = ExpressionText.Replace("{Salary Calendar Days}", SalaryCalendayDays.ToString());
                            ExpressionText = ExpressionText.Replace("{Gross Salary}", GrossSalary.ToString());
                            ExpressionText = ExpressionText.Replace("{CTC}", CTC.ToString());
                            ExpressionText = ExpressionText.Replace("{CTC}", CTC.ToString());
                            ExpressionText = ExpressionText.Replace("{No Of Years Service Completed}", dif_month_year.ToString());
                            ExpressionText = ExpressionText.Replace("{No Of Months Service Completed}", totalmonths_cal.ToString());
                            // Any Earned{…} or Component{…} left for a known head name becomes 0.
                            // The zeroing is skipped when Component{ appears without Earned{.
                            if (ExpressionText.Contains("Earned{") || !ExpressionText.Contains("Component{"))
                            {
                                DataTable allearnigns = new DataTable();
                                StrQuery = "select SalaryHeadName from Proll_SalaryHeads";
                                SmartOfficePayroll_FillDataTable(StrQuery, "", allearnigns);
                                foreach (DataRow dr1 in allearnigns.Rows)
                                {
                                    var getearnings = dr1["SalaryHeadName"].ToString();
                                    ExpressionText = ExpressionText.Replace("Earned{" + getearnings + "}", "0").Replace("Component{" + getearnings + "}", "0");
                                }

                            }

                            // A month is evaluated only when no Earned{ or Component{ text is
                            // left; any other month adds nothing to the total.
                            if (!ExpressionText.Contains("Earned{") && !ExpressionText.Contains("Component{"))
                            {
                                this.writelog(" Month - " + dt.ToString("MMM-yyyy") + " Additional Earning Formula - " + ExpressionText);
                                NCalc.Expression objNewNCalcExpression = new NCalc.Expression(ExpressionText);
                                var result = objNewNCalcExpression.Evaluate();
                                decimal resultcalc = Convert.ToDecimal(result);
                                TotalArrearAmount = TotalArrearAmount + Convert.ToDecimal(result);
                            }
                        }
                        // The summed total is inserted even when every month was skipped, in which
                        // case it is 0.
                        StrQuery = "insert into PRoll_ActualEmployeeAdditionalEarning(EmployeeId,AdditionalEarningId,SalaryMonthYear,Amount) values(" + EmployeeId + "," + AdditionalEarningId.ToString() + ",'"
            + SalaryMonth + "'," + Convert.ToInt64(TotalArrearAmount).ToString() + ")";
                        SmartOfficePayroll_ExecuteNonQuery(StrQuery, "");
                    }
                }
            }
        }
    }
}
