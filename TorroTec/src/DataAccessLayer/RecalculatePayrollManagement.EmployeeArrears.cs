/*
 * Recalculates two parts of one employee's payroll for one salary month: the labour welfare
 * contribution and the arrears. Neither method returns a value; each writes its results into
 * fields of this partial class, such as EmployeeContribution, LWFGross, the Supplementary PF and
 * ESI totals, TotalArrearAmount, PTGross and PTAmount, which the caller reads afterwards. Both
 * methods read fields the caller has already set for the employee, such as StateId, ESIGroupId,
 * SalaryMonthDateTime, the cut-offs and the percentages. The arrear method deletes and rebuilds
 * that month's PRoll_EmployeeArrearAmount rows, walks each month of the arrear range, and finally
 * writes the rounded arrear total into salary head 15 of the in-memory actual-earnings table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;

namespace TorroTec.DataAccessLayer
{
    public partial class RecalculatePayrollManagement : DatabaseGlobal
    {
        /// <summary>
        /// Purpose : Calculate Shramik Kalyan Nidhi(Labour Welfare)
        /// </summary>
        private void calculateLabourWelFareDetails(string SalaryMonth, string EmployeeId, DataTable objSalaryStructureHeadsDataTable)
        {
            #region Shramik Kalyan Nidhi(Labour Welfare)  Calculation
            // When IsZeroLWF is set the method returns before anything is reset, so
            // EmployeeContribution, EmployerContribution and LWFGross keep whatever values they
            // already had.
            if (IsZeroLWF) return;
                    // The SQL wraps dates in # delimiters, so the salary month is formatted as
                    // yyyy-MM-dd text once here and reused by every query below.
                    string salaryMonthText = Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd");
                    // Both contributions start at zero so that a salary month matching none of the
                    // contribution periods ends with no contribution, unless a formula below sets
                    // one.
                    EmployeeContribution = 0;
                    EmployerContribution = 0;
                    // 1900-01-01 is the "no period configured" marker; the Year != 1900 checks
                    // below skip any period left at this value.
                    ContributionPeroid1 = Convert.ToDateTime("1900-01-01");
                    ContributionPeroid2 = Convert.ToDateTime("1900-01-01");
                    ContributionPeroid3 = Convert.ToDateTime("1900-01-01");
                    // Every lookup picks the newest rule row for the employee's state whose
                    // EffectiveFrom is on or before the salary month, so all fields come from the
                    // same row in force for that month.
                    ContributionPeroid1 = SmartOfficePayroll_ExecuteScalarDateTime("select top 1 ContributionPeroid1 from PRoll_LaborWelfareDetails where #" + salaryMonthText + "#>=EffectiveFrom and StateId=" + StateId + " order by EffectiveFrom desc", "");
                    ContributionPeroid2 = SmartOfficePayroll_ExecuteScalarDateTime("select top 1 ContributionPeroid2 from PRoll_LaborWelfareDetails where #" + salaryMonthText + "#>=EffectiveFrom and StateId=" + StateId + " order by EffectiveFrom desc", "");
                    ContributionPeroid3 = SmartOfficePayroll_ExecuteScalarDateTime("select top 1 ContributionPeroid3 from PRoll_LaborWelfareDetails where #" + salaryMonthText + "#>=EffectiveFrom and StateId=" + StateId + " order by EffectiveFrom desc", "");
                    // A formula id greater than zero makes the formula result replace the fixed
                    // contribution further down.
                    EmployeeContriFormula = SmartOfficePayroll_ExecuteScalarInt("select top 1 EmployeeContriFormula from PRoll_LaborWelfareDetails where #" + salaryMonthText + "#>=EffectiveFrom and StateId=" + StateId + " order by EffectiveFrom desc", ""); ;
                    EmployerContriFormula = SmartOfficePayroll_ExecuteScalarInt("select top 1 EmployerContriFormula from PRoll_LaborWelfareDetails where #" + salaryMonthText + "#>=EffectiveFrom and StateId=" + StateId + " order by EffectiveFrom desc", ""); ;
                    // Only the month of each period is compared, not the year, so a period stored
                    // as June matches June of every year. The month is taken from the
                    // SalaryMonthDateTime field, not from the SalaryMonth parameter. Example: with
                    // periods June and December, a December salary month fails period 1, matches
                    // period 2 and loads both amounts; a July salary month matches none, so both
                    // stay 0.
                    if (ContributionPeroid1.Month == SalaryMonthDateTime.Month && ContributionPeroid1.Year != 1900)
                    {
                        EmployeeContribution = SmartOfficePayroll_ExecuteScalarDecimal("select top 1 EmployeeContribution from PRoll_LaborWelfareDetails where #" + salaryMonthText + "#>=EffectiveFrom and StateId=" + StateId + " order by EffectiveFrom desc", "");
                        EmployerContribution = SmartOfficePayroll_ExecuteScalarDecimal("select top 1 EmployerContribution from PRoll_LaborWelfareDetails where #" + salaryMonthText + "#>=EffectiveFrom and StateId=" + StateId + " order by EffectiveFrom desc", ""); ;
                    }
                    else if (ContributionPeroid2.Month == SalaryMonthDateTime.Month && ContributionPeroid2.Year != 1900)
                    {
                        EmployeeContribution = SmartOfficePayroll_ExecuteScalarDecimal("select top 1 EmployeeContribution from PRoll_LaborWelfareDetails where #" + salaryMonthText + "#>=EffectiveFrom and StateId=" + StateId + " order by EffectiveFrom desc", "");
                        EmployerContribution = SmartOfficePayroll_ExecuteScalarDecimal("select top 1 EmployerContribution from PRoll_LaborWelfareDetails where #" + salaryMonthText + "#>=EffectiveFrom and StateId=" + StateId + " order by EffectiveFrom desc", ""); ;
                    }
                    else if (ContributionPeroid3.Month == SalaryMonthDateTime.Month && ContributionPeroid3.Year != 1900)
                    {
                        EmployeeContribution = SmartOfficePayroll_ExecuteScalarDecimal("select top 1 EmployeeContribution from PRoll_LaborWelfareDetails where #" + salaryMonthText + "#>=EffectiveFrom and StateId=" + StateId + " order by EffectiveFrom desc", "");
                        EmployerContribution = SmartOfficePayroll_ExecuteScalarDecimal("select top 1 EmployerContribution from PRoll_LaborWelfareDetails where #" + salaryMonthText + "#>=EffectiveFrom and StateId=" + StateId + " order by EffectiveFrom desc", ""); ;
                    }
            // LWFGross is rebuilt only when the in-memory actual-earnings table has rows; when it
            // is empty, LWFGross is not touched.
            if (objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Count > 0)
            {
                LWFGross = 0;
                // Only salary heads flagged IsLWFDependOn=1 in the salary structure count toward
                // the labour welfare gross.
                DataRow[] drs = objSalaryStructureHeadsDataTable.Select("IsLWFDependOn=1");
                foreach (var dr in drs)
                {
                    // A flagged head that has no actual-earnings row is skipped. Example: Basic
                    // 10000 and DA 2000 are both flagged and both earned, so LWFGross = 12000.
                    DataRow dr1 = objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Select("SalaryHeadId=" + dr["SalaryHeadId"]).FirstOrDefault();
                    if (dr1 != null)
                        LWFGross += Convert.ToDecimal(dr1["ActualEarningAmount"]);
                }
            }

            // These overrides run after the period check, so a configured formula sets the
            // contribution even in a month that matched no contribution period.
            if (EmployeeContriFormula > 0)
                EmployeeContribution = CalculateFormulaValue(Convert.ToString(EmployeeContriFormula), SalaryMonth, EmployeeId);

            if (EmployerContriFormula > 0)
                EmployerContribution = CalculateFormulaValue(Convert.ToString(EmployerContriFormula), SalaryMonth, EmployeeId);

            #endregion
        }

        /// <summary>
        /// Calculate Employee Arrear
        /// </summary>
        private void CalculateEmployeeArrear(string SalaryMonth, string EmployeeId, DataTable objSalaryStructureHeadsDataTable)
        {
            #region Arrear 
            // These totals are built up with += across every arrear month and head below, so they
            // must start at zero. PTGross is not reset here, so arrear amounts add onto the PT
            // gross the caller has already built up.
            SupplementaryEmployeePF = 0;
                    SupplementaryEmployerPF = 0;
                    SupplementaryEmployerPensionFundPFAmount = 0;
                    SupplementaryVOLPF = 0;
                    SupplementaryEmployeeESI = 0;
                    SupplementaryEmployerESI = 0;
                    TotalArrearAmount = 0;

                    // These sum the capped PF and ESI arrear gross of all arrear months, after the
                    // per-month cut-offs further down have been applied.
                    TotalArrearPFGrossAmountForAllmonth = 0;
                    TotalArrearESIGrossAmountForAllmonth = 0;

                    // LimitESIGross decides whether each month's ESI arrear gross is capped at
                    // ESIC_CutOff in the ESI block further down.
                    bool LimitESIGross = SmartOfficePayroll_ExecuteScalarBool("select top 1 LimitESIGross from PRoll_ESIGroup where ESIGroupId=" + ESIGroupId + "", "");
                    string salaryMonthText = Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd");
                    long employeeIdNumber = Convert.ToInt64(EmployeeId);
                    // The month's arrear rows are deleted before anything is checked. A rerun
                    // therefore replaces the rows instead of adding a second copy, and a month
                    // that no longer has an arrear ends up with no rows.
                    string strDel = "delete from PRoll_EmployeeArrearAmount where PayrollMonth=#" + salaryMonthText + "# and EmployeeId=" + employeeIdNumber + "";
                    SmartOfficePayroll_ExecuteNonQuery(strDel, "");
                    // IsArrearApplicable is put into the SQL as the literal condition 1=1 or 0=1,
                    // so the query returns 1 only when the flag is true and an arrear is assigned
                    // to this employee for this payroll month.
                    int T = SmartOfficePayroll_ExecuteScalarInt("select 1 from PRoll_EmployeeArrear where EmployeeId=" + employeeIdNumber + " and PayrollMonth=#" + salaryMonthText + "# and " + (IsArrearApplicable ? 1 :  0)  + "=1", "");
                    if (T ==  1)
                    {
                        writelog("Calculating arrear");
                        // The 1900-01-01 values are "not set" markers; PartialMonth is tested
                        // against Year 1900 below.
                        DateTime FromDate = Convert.ToDateTime("1900-01-01");
                        DateTime ToDate = Convert.ToDateTime("1900-01-01");
                    DateTime PartialMonth = Convert.ToDateTime("1900-01-01");
                    int ArrearId = 0;
                    DateTime refereMonth = Convert.ToDateTime("1900-01-01");
                    string SalaryHeadIds = "";
                        bool IsOnDays = false;
                        decimal PayDays = 0;
                        decimal ArrearPartialDays = 0;


                        // The join brings in the arrear definition (range, reference month, heads,
                        // day settings) for the employee's arrear in this payroll month; only the
                        // first returned row is used.
                        strDel = "select ArrearFromDate,ArrearToDate,ArrearRefMonth,SalaryHeadIds,PRoll_Arrear.ArrearId,IsOnDays, ArrearPayDays,ArrearPartialMonth,ArrearPartialDays  from PRoll_EmployeeArrear inner join PRoll_Arrear on PRoll_EmployeeArrear.ArrearId=PRoll_Arrear.ArrearId   where EmployeeId=" + employeeIdNumber + " and PayrollMonth=#" + salaryMonthText + "#";
                        SmartOfficePayroll_FillDataTable(strDel, "", objPRoll_EmployeeArrearDataTable, "");
                        if (objPRoll_EmployeeArrearDataTable.Rows.Count > 0)
                        {
                            FromDate = Convert.ToDateTime(objPRoll_EmployeeArrearDataTable.Rows[0]["ArrearFromDate"]);
                            ToDate = Convert.ToDateTime(objPRoll_EmployeeArrearDataTable.Rows[0]["ArrearToDate"]);
                            refereMonth = Convert.ToDateTime(objPRoll_EmployeeArrearDataTable.Rows[0]["ArrearRefMonth"]);
                            // SalaryHeadIds is a comma-separated list of head ids; it is split
                            // once per month inside the loop.
                            SalaryHeadIds = objPRoll_EmployeeArrearDataTable.Rows[0]["SalaryHeadIds"].ToString();
                            ArrearId = Convert.ToInt16(objPRoll_EmployeeArrearDataTable.Rows[0]["ArrearId"]);
                            IsOnDays = Convert.ToBoolean(objPRoll_EmployeeArrearDataTable.Rows[0]["IsOnDays"]);
                            PayDays = Convert.ToDecimal(objPRoll_EmployeeArrearDataTable.Rows[0]["ArrearPayDays"]);

                            // Nullable partial-month columns are mapped to the 1900 marker and to
                            // 0 days, which together switch the partial-month handling off.
                            PartialMonth = (objPRoll_EmployeeArrearDataTable.Rows[0]["ArrearPartialMonth"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(objPRoll_EmployeeArrearDataTable.Rows[0]["ArrearPartialMonth"]));
                            ArrearPartialDays = (objPRoll_EmployeeArrearDataTable.Rows[0]["ArrearPartialDays"] == DBNull.Value ? 0 : Convert.ToDecimal(objPRoll_EmployeeArrearDataTable.Rows[0]["ArrearPartialDays"]));
                        }


                        // A partial month that lies before the arrear range moves the loop start
                        // back to it. Example: range April to June with partial month March and 10
                        // partial days, so the loop covers March to June.
                        if (ArrearPartialDays > 0 && PartialMonth.Year != 1900)
                        {
                            if (PartialMonth < FromDate)
                                FromDate = PartialMonth;
                        }

                        // One pass per month. FromDate moves on with AddMonths(1) at the end, and
                        // each query matches the stored month key to FromDate by exact date.
                        while (FromDate <= ToDate)
                        {

                            // These gross amounts are per month because the PF and ESI caps
                            // compare each month's arrear with what was already paid in that same
                            // month.
                            decimal SupplementaryEmployeePFArrear = 0;
                            decimal SupplementaryVOLPFArrear = 0;
                            decimal SupplementaryEmployeeESIArrear = 0;

                            decimal presentsalaryHeadAmt = 0;
                            decimal AppliedArrearsAmount = 0;
                            decimal SalaryHeadAmountNew = 0;
                            decimal originalearnedpaydays = 0;

                            decimal MonthCalendarDays = 0;

                            // A fresh table each month keeps the previous month's present-days row
                            // from being read again.
                            objPRoll_EmployeeActualPresentDaysDataTable = new DataTable();
                            strDel = "  select SalaryPayDays,SalaryCalendarDays    from PRoll_EmployeeActualPresentDays where EmployeeId=" + employeeIdNumber + " and SalaryMonthYear=#" + FromDate.ToString("yyyy-MM-dd") + "#";
                            SmartOfficePayroll_FillDataTable(strDel, "", objPRoll_EmployeeActualPresentDaysDataTable, "");
                            if (objPRoll_EmployeeActualPresentDaysDataTable.Rows.Count > 0)
                            {
                                // originalearnedpaydays is the pay days credited in that month's
                                // original payroll; it prorates PayDays-based heads below.
                                originalearnedpaydays = Convert.ToDecimal(objPRoll_EmployeeActualPresentDaysDataTable.Rows[0]["SalaryPayDays"]);
                                MonthCalendarDays = Convert.ToDecimal(objPRoll_EmployeeActualPresentDaysDataTable.Rows[0]["SalaryCalendarDays"]);

                            }

                            // The divisor comes from the month master and replaces the value read
                            // just above; when that lookup gives 0, the fallback below decides.
                            strDel = "select SalaryCalendayDays from PRoll_Month where PayrollMonth=#" + FromDate.ToString("yyyy-MM-dd") + "#";
                            MonthCalendarDays = SmartOfficePayroll_ExecuteScalarDecimal(strDel, "");
                            decimal ArrearAmount = 0;
                            // Only the fixed-30-days setting gives 30; both other branches use the
                            // real length of the month, for example 28 for February in a non-leap
                            // year.
                            if (MonthCalendarDays == 0)
                            {
                                if (IsActualDaysPerMonth)
                                    MonthCalendarDays = DateTime.DaysInMonth(FromDate.Year, FromDate.Month);
                                else if (IsFixed30DaysInMonth)
                                    MonthCalendarDays = 30;
                                else
                                    MonthCalendarDays = DateTime.DaysInMonth(FromDate.Year, FromDate.Month);
                            }


                            // Empty entries, such as one left by a trailing comma, are skipped by
                            // the IsNullOrWhiteSpace check.
                            string[] salaryheadArray = SalaryHeadIds.Split(',');
                            foreach (string strsalaheadid in salaryheadArray)
                            {
                                decimal SalaryHeadAmount1 = 0;
                                if (string.IsNullOrWhiteSpace(strsalaheadid)) continue;

                                // The amount already paid for the head in that month is increased
                                // by any LOP reversal already applied to it, so that reversed
                                // loss-of-pay is not paid again as arrear.
                                presentsalaryHeadAmt = SmartOfficePayroll_ExecuteScalarDecimal("select SalaryHeadAmount from PRoll_EmployeeActualEarningSalaryHeads  where SalaryHeadId=" + strsalaheadid + " and SalaryMonthYear=#" + FromDate.ToString("yyyy-MM-dd") + "# and EmployeeId=" + employeeIdNumber, "");
                                AppliedArrearsAmount = SmartOfficePayroll_ExecuteScalarDecimal("select LOPReversalAmount from PRoll_EmployeeLOPReversalAmount  where SalaryHeadId=" + strsalaheadid + " and LOPReversalRefMonth=#" + FromDate.ToString("yyyy-MM-dd") + "# and EmployeeId=" + employeeIdNumber, "");
                                presentsalaryHeadAmt = presentsalaryHeadAmt + AppliedArrearsAmount;

                                // The revised rate is the theoretical fixed amount at the arrear
                                // reference month, not at the month being corrected.
                                SalaryHeadAmountNew = SmartOfficePayroll_ExecuteScalarDecimal("select SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where SalaryHeadId=" + strsalaheadid + " and SalaryMonthYear=#" + refereMonth.ToString("yyyy-MM-dd") + "# and EmployeeId=" + employeeIdNumber, "");

                                // In the partial month of an arrear that is not on days, the
                                // arrear is only the new rate prorated over the partial days, with
                                // nothing subtracted. Example: rate 30000, 30 calendar days, 10
                                // partial days gives 10000. SalaryHeadAmountNew itself is
                                // overwritten, so the prorated figure is what is stored as
                                // ReferMonthTheoActualAmount.
                                if (IsOnDays == false && ArrearPartialDays > 0 && FromDate == PartialMonth)
                                {
                                    DataRow dr = objSalaryStructureHeadsDataTable.Select("SalaryHeadId=" + strsalaheadid + " and CalcBasis='PayDays'").FirstOrDefault();
                                    SalaryHeadAmountNew = SalaryHeadAmountNew / MonthCalendarDays * ArrearPartialDays;
                                    ArrearAmount = SalaryHeadAmountNew;
                                }
                                else if (IsOnDays == false)
                                {
                                    // Heads calculated on pay days are prorated by the originally
                                    // earned pay days; any other head is taken at its full new
                                    // rate.
                                    DataRow dr = objSalaryStructureHeadsDataTable.Select("SalaryHeadId=" + strsalaheadid + " and CalcBasis='PayDays'").FirstOrDefault();
                                    if (dr != null)
                                        SalaryHeadAmount1 = (SalaryHeadAmountNew / MonthCalendarDays) * originalearnedpaydays;
                                    else
                                        SalaryHeadAmount1 = SalaryHeadAmountNew;
                                    // Example: new rate 30000, 30 calendar days, 25 earned pay
                                    // days gives 25000; with 22000 already paid the arrear is
                                    // 3000. If more was paid than the new amount, the arrear is
                                    // negative and reduces the totals.
                                    ArrearAmount = SalaryHeadAmount1 - presentsalaryHeadAmt;
                                }
                                else
                                {

                                    // For on-days arrears, the arrear's own pay-day count is used
                                    // and nothing already paid is subtracted. Example: 31000 over
                                    // 31 days for 5 days gives 5000.
                                    SalaryHeadAmount1 = (SalaryHeadAmountNew / MonthCalendarDays) * PayDays;
                                    ArrearAmount = (SalaryHeadAmountNew / MonthCalendarDays) * PayDays;

                                }

                                // One row is written per head per arrear month.
                                // ReferMonthActualAmount gets SalaryHeadAmount1 through
                                // Convert.ToInt64, which rounds a decimal to the nearest whole
                                // number, with halves going to the even neighbour. In the
                                // partial-month branch SalaryHeadAmount1 is still 0.
                                strDel = "insert into PRoll_EmployeeArrearAmount(EmployeeId,SalaryHeadId,ArrearAmount,PayrollMonth,ArrearRefMonth,ArrearEarnedMonth,ArrearMonthEarnedAmount,ReferMonthTheoActualAmount,ArrearMonthPayDays,ReferMonthActualAmount)values(" + employeeIdNumber + "," + strsalaheadid + "," + ArrearAmount.ToString() + ",'" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "','" + refereMonth.ToString("yyyy-MM-dd") + "','" + FromDate.ToString("yyyy-MM-dd") + "','" + presentsalaryHeadAmt.ToString() + "'," + SalaryHeadAmountNew.ToString() + "," + originalearnedpaydays.ToString() + "," + Convert.ToInt64(SalaryHeadAmount1).ToString() + ")";
                                SmartOfficePayroll_ExecuteNonQuery(strDel, "");
                                bool IsPFApplicable = false;
                                SalaryHeadManagement objsalaryheadmanagement = new SalaryHeadManagement();
                                // Whether a head attracts PF is decided per head and per month by
                                // SalaryHeadManagement; the arrear itself must also be marked as
                                // PF-dependent before the amount counts.
                                IsPFApplicable = objsalaryheadmanagement.IsPFApplicable_ForArrearCalculation(EmployeeId, FromDate.ToString("yyyy-MM-dd"), strsalaheadid);
                                if (IsPFApplicable)
                                {
                                    T = SmartOfficePayroll_ExecuteScalarInt("select 1 from PRoll_Arrear where ArrearId=" + ArrearId + " and IsPFDependOn='true'", "");
                                    if (T == 1)
                                        SupplementaryEmployeePFArrear += ArrearAmount;
                                }
                                // Voluntary PF dependency is read from the salary structure table
                                // passed in, not from SalaryHeadManagement.
                                DataRow dr3 = objSalaryStructureHeadsDataTable.Select("SalaryHeadId=" + strsalaheadid + " and IsVolPFDependOn=1").FirstOrDefault();
                                if (dr3 != null)
                                {
                                    T = SmartOfficePayroll_ExecuteScalarInt("select 1 from PRoll_Arrear where ArrearId=" + ArrearId + " and IsVolPFDependOn='true'", "");
                                    if (T == 1)
                                        SupplementaryVOLPFArrear += ArrearAmount;
                                }



                                bool IsESIApplicable = false;
                                // ESI applicability uses the same two checks as PF: the head for
                                // that month, and the arrear's IsESICDependOn flag.
                                IsESIApplicable = objsalaryheadmanagement.IsESIApplicable_ForArrearCalculation(EmployeeId, FromDate.ToString("yyyy-MM-dd"), strsalaheadid);
                                if (IsESIApplicable)
                                {
                                    T = SmartOfficePayroll_ExecuteScalarInt("select 1 from PRoll_Arrear where ArrearId=" + ArrearId + " and IsESICDependOn='true'", "");
                                    if (T == 1)
                                        SupplementaryEmployeeESIArrear += ArrearAmount;
                                }

                                // PT dependency depends only on the arrear definition, and the
                                // amount goes straight into the PTGross field for every head and
                                // month.
                                T = SmartOfficePayroll_ExecuteScalarInt("select 1 from PRoll_Arrear where ArrearId=" + ArrearId + " and IsPTDependOn='true'", "");
                                if (T == 1)
                                    PTGross += ArrearAmount;

                                // TotalArrearAmount adds every head's arrear over all months,
                                // including negative differences, and becomes the head-15 amount
                                // at the end.
                                TotalArrearAmount += ArrearAmount;
                            }
                            bool VolPfPercent = false;

                            // pfgrossvalue keeps the employee PF arrear gross from before the
                            // employee cap, because the employer share below is capped on its own
                            // against the employer gross already paid.
                            decimal pfgrossvalue = 0;
                            pfgrossvalue = SupplementaryEmployeePFArrear;
                            // The whole PF section, voluntary PF included, runs only when the
                            // month has a positive PF arrear gross.
                            if (SupplementaryEmployeePFArrear > 0)
                            {
                                if (IsRestrictEmployeeShare)
                                {
                                    decimal EmployeePFGross = 0;
                                    decimal final = 0;
                                    // The cap limits already-paid PF gross plus arrear to
                                    // PF_EmployeeCutOff. Example: cut-off 15000, already paid
                                    // 12000, arrear 5000 gives 17000, so the arrear gross becomes
                                    // 3000; with 15000 already paid it becomes 0.
                                    EmployeePFGross = SmartOfficePayroll_ExecuteScalarDecimal("select PFGrossAmount from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + employeeIdNumber + " and SalaryMonthYear=#" + FromDate.ToString("yyyy-MM-dd") + "#", "");
                                    final = SupplementaryEmployeePFArrear + EmployeePFGross;
                                    if ((EmployeePFGross) >= PF_EmployeeCutOff)
                                    {
                                        SupplementaryEmployeePFArrear = 0;
                                    }
                                    else
                                    {
                                        if ((final) > PF_EmployeeCutOff)
                                        {
                                            SupplementaryEmployeePFArrear = (PF_EmployeeCutOff - EmployeePFGross);
                                        }

                                    }
                                }

                                decimal PF_EmployeePercentage = 0, PF_Employeer_PensionfundPercentage = 0, PF_Employeer_RemainingPercentage = 0;
                                DataTable tblemprate = new DataTable();
                                // The PF rates are the newest set in force in the arrear month;
                                // with no matching row all three percentages stay 0, so no PF
                                // amounts come out.
                                strDel = "select top 1 *  from PRoll_PF_ESICRates where #" + FromDate.ToString("yyyy-MM-dd") + "#>=EffectiveFrom order by EffectiveFrom desc";
                                SmartOfficePayroll_FillDataTable(strDel, "", tblemprate, "");
                                if (tblemprate.Rows.Count > 0)
                                {
                                    PF_EmployeePercentage = Convert.ToDecimal(tblemprate.Rows[0]["PF_EmployeePercentage"]);
                                    PF_Employeer_PensionfundPercentage = Convert.ToDecimal(tblemprate.Rows[0]["PF_Employeer_PensionfundPercentage"]);
                                    PF_Employeer_RemainingPercentage = Convert.ToDecimal(tblemprate.Rows[0]["PF_Employeer_RemainingPercentage"]);
                                }
                                decimal PF_EmployeeAmount = 0;
                                // Example: a capped gross of 3000 at 12 percent gives an employee
                                // PF of 360.
                                PF_EmployeeAmount = SupplementaryEmployeePFArrear * (PF_EmployeePercentage / 100);
                                SupplementaryEmployeePF += PF_EmployeeAmount;
                                // Only employees with a PF number and a PF group get the row
                                // updated. For anyone else the running employee PF total is set to
                                // zero, which also clears amounts added in earlier months.
                                if (IsPFNo && PFGroupId > 0)
                                {
                                    // The update matches on employee and earned month only, so
                                    // every head row of that month receives the same month-level
                                    // PF figures.
                                    strDel = "update PRoll_EmployeeArrearAmount   set EmployeePFGrossAmount=" + SupplementaryEmployeePFArrear.ToString() + ",EmployeePFAmount=" + PF_EmployeeAmount.ToString() + "  where EmployeeId=" + employeeIdNumber + " and ArrearEarnedMonth=#" + FromDate.ToString("yyyy-MM-dd") + "#";
                                    SmartOfficePayroll_ExecuteNonQuery(strDel, "");
                                }
                                else
                                {
                                    SupplementaryEmployeePF = 0;
                                }

                                VolPfPercent = false;
                                decimal PFVolPercent = 0;
                                // Voluntary PF uses the newest active record in force in the
                                // arrear month; it adds an amount only when the record is
                                // percentage-based with a positive percentage.
                                strDel = "select top 1 IsPFVolPercent,PFVolPercent from PRoll_EmployeesVolPF    where EmployeeId=" + employeeIdNumber + " and #" + FromDate.ToString("yyyy-MM-dd") + "#>= EffectiveFrom and RecordStatus=1 order by EffectiveFrom desc";
                                SmartOfficePayroll_FillDataTable(strDel, "", PRoll_EmployeesVolPFDataTable, "");
                                if (PRoll_EmployeesVolPFDataTable.Rows.Count > 0)
                                {
                                    VolPfPercent = Convert.ToBoolean(PRoll_EmployeesVolPFDataTable.Rows[0]["IsPFVolPercent"]);
                                    PFVolPercent = Convert.ToDecimal(PRoll_EmployeesVolPFDataTable.Rows[0]["PFVolPercent"]);
                                }
                                if (VolPfPercent && PFVolPercent > 0)
                                    SupplementaryVOLPF += SupplementaryVOLPFArrear * (PFVolPercent / 100);

                                // The employer cap applies the same PF_EmployeeCutOff limit,
                                // measured against the employer PF gross already paid in that
                                // month.
                                if (IsRestrictEmployeerShare)
                                {
                                    decimal EmployerPFGross1 = 0;
                                    decimal final = 0;
                                    EmployerPFGross1 = SmartOfficePayroll_ExecuteScalarDecimal("select  EmployerPFGross from PRoll_ActualEmployeePF_ESI_PT_Deductions  where EmployeeId=" + employeeIdNumber + " and SalaryMonthYear=#" + FromDate.ToString("yyyy-MM-dd") + "#", "");
                                    final = pfgrossvalue + EmployerPFGross1;
                                    if ((EmployerPFGross1) >= PF_EmployeeCutOff)
                                    {
                                        pfgrossvalue = 0;
                                    }
                                    else
                                    {
                                        if ((final) > PF_EmployeeCutOff)
                                        {
                                            pfgrossvalue = (PF_EmployeeCutOff - EmployerPFGross1);
                                        }

                                    }
                                }

                                decimal PF_Employeer_PensionfundAmount = 0; decimal PF_Employeer_RemainingAmount = 0;
                                // The employer share is split between the pension fund and the
                                // remaining PF account, each by its own percentage of the employer
                                // gross.
                                PF_Employeer_RemainingAmount = pfgrossvalue * (PF_Employeer_RemainingPercentage / 100);
                                PF_Employeer_PensionfundAmount = pfgrossvalue * (PF_Employeer_PensionfundPercentage / 100);

                                decimal EmployerPensionFundAmount1 = 0, finalEmployerPensionFundAmount = 0;
                                EmployerPensionFundAmount1 = SmartOfficePayroll_ExecuteScalarDecimal("select  PFEmployeerPensionFundAmount from PRoll_ActualEmployeePF_ESI_PT_Deductions  where EmployeeId=" + employeeIdNumber + " and SalaryMonthYear=#" + FromDate.ToString("yyyy-MM-dd") + "#", "");
                                finalEmployerPensionFundAmount = EmployerPensionFundAmount1 + PF_Employeer_PensionfundAmount;
                                // Pension fund contributions for a month are limited to
                                // MaxEPSContri, except for international workers. Anything over
                                // the limit moves to the remaining PF account. Example: limit
                                // 1250, already 1100, new pension 300 gives ESTemp 150 kept as
                                // pension and ESFinalAmt 150 moved to remaining.
                                if ((EmployerPensionFundAmount1) >= MaxEPSContri && IsInternationalWorker == false)
                                {
                                    PF_Employeer_RemainingAmount += PF_Employeer_PensionfundAmount;
                                    PF_Employeer_PensionfundAmount = 0;
                                }
                                else if ((finalEmployerPensionFundAmount) >= MaxEPSContri && IsInternationalWorker == false)
                                {
                                    decimal ESTemp = 0, ESFinalAmt = 0;
                                    ESTemp = MaxEPSContri - EmployerPensionFundAmount1;
                                    ESFinalAmt = PF_Employeer_PensionfundAmount - ESTemp;
                                    PF_Employeer_RemainingAmount += ESFinalAmt;
                                    PF_Employeer_PensionfundAmount = ESTemp;
                                }
                                SupplementaryEmployerPensionFundPFAmount += PF_Employeer_PensionfundAmount;
                                SupplementaryEmployerPF += PF_Employeer_RemainingAmount;
                                // As on the employee side, without a PF number and group both
                                // employer totals are set to zero, including amounts from earlier
                                // months.
                                if (IsPFNo && PFGroupId > 0)
                                {
                                    strDel = " update PRoll_EmployeeArrearAmount   set EmployerPFGrossAmount= " + pfgrossvalue.ToString() + ",EmployerPFAmount=" + PF_Employeer_RemainingAmount.ToString() + ",EmployerPensionFundAmount=" + PF_Employeer_PensionfundAmount.ToString() + "  where EmployeeId=" + employeeIdNumber + " and ArrearEarnedMonth=#" + FromDate.ToString("yyyy-MM-dd") + "#";
                                    SmartOfficePayroll_ExecuteNonQuery(strDel, "");
                                }
                                else
                                {
                                    SupplementaryEmployerPensionFundPFAmount = 0;
                                    SupplementaryEmployerPF = 0;
                                }

                            }
                            if (SupplementaryEmployeeESIArrear > 0)
                            {
                                decimal gross_Amount = 0, SuppEmployeeESIAmount = 0, SupplementaryEmployerESIAmount = 0;
                                // The ESI gross already paid in the arrear month is the starting
                                // point for the ESI cut-off check.
                                gross_Amount = SmartOfficePayroll_ExecuteScalarDecimal("select  ESIGrossAmount from PRoll_ActualEmployeePF_ESI_PT_Deductions  where EmployeeId=" + employeeIdNumber + " and SalaryMonthYear=#" + FromDate.ToString("yyyy-MM-dd") + "#", "");
                                decimal final = SupplementaryEmployeeESIArrear + gross_Amount;
                                // The cap applies only when the ESI group has LimitESIGross set.
                                // Example: cut-off 21000, paid 20000, arrear 3000 gives 23000, so
                                // the arrear gross becomes 1000.
                                if (LimitESIGross)
                                {
                                    if ((gross_Amount) >= ESIC_CutOff)
                                    {
                                        SupplementaryEmployeeESIArrear = 0;
                                    }
                                    else
                                    {
                                        if ((final) > ESIC_CutOff)
                                            SupplementaryEmployeeESIArrear = ESIC_CutOff - gross_Amount;
                                    }
                                }
                                // The ESI percentages are fields of the class, not looked up per
                                // arrear month like the PF rates.
                                SuppEmployeeESIAmount = SupplementaryEmployeeESIArrear * (ESIC_EmployeePercentage / 100);
                                SupplementaryEmployerESIAmount = SupplementaryEmployeeESIArrear * (ESIC_EmployeerPercentage / 100);


                                // Only the row update depends on the ESI number and group; the ESI
                                // totals below are added either way.
                                if (IsESINo && ESIGroupId > 0)
                                {
                                    strDel = " update PRoll_EmployeeArrearAmount   set ESIGrossAmount= " + SupplementaryEmployeeESIArrear.ToString() + ",SuppEmployeeESIAmount=" + SuppEmployeeESIAmount.ToString() + ",SuppEmployerESIAmount=" + SupplementaryEmployerESIAmount.ToString() + "  where EmployeeId=" + employeeIdNumber + " and ArrearEarnedMonth=#" + FromDate.ToString("yyyy-MM-dd") + "#";
                                    SmartOfficePayroll_ExecuteNonQuery(strDel, "");
                                }
                                SupplementaryEmployeeESI += SuppEmployeeESIAmount;
                                SupplementaryEmployerESI += SupplementaryEmployerESIAmount;


                            }



                            // The running totals take the capped gross for the month, since the
                            // caps above overwrite these variables.
                            TotalArrearPFGrossAmountForAllmonth += SupplementaryEmployeePFArrear;
                            TotalArrearESIGrossAmountForAllmonth += SupplementaryEmployeeESIArrear;
                            FromDate = FromDate.AddMonths(1);

                        }

                        // The PT slab is looked up once, after all months, using the PTGross built
                        // up so far against the company's PT group and the rates in force for the
                        // salary month.
                        PTGroupId = SmartOfficePayroll_ExecuteScalarInt("select top 1 PTGroupId from Companies where CompanyId=" + EmployeeCompanyId + "", "");
                        PTAmount = SmartOfficePayroll_ExecuteScalarDecimal("select top 1 PTRate from PRoll_PTGroupRate where PTGroupId=" + PTGroupId + " and #" + salaryMonthText + "#>=EffectiveFrom and " + PTGross + " between MiniumSlab and MaxiumSlab order by EffectiveFrom desc", "");

                        // Any existing head-15 row for this employee and month is removed first,
                        // so the table keeps a single arrear row for that head.
                        DataRow dr1 = objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Select("EmployeeId=" + EmployeeId + " and SalaryMonthYear='" + SalaryMonth + "' and SalaryHeadId=15").FirstOrDefault();
                        if (dr1 != null)
                            objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Remove(dr1);
                        // The values are positional and must match the table's column order.
                        // Math.Round with a digit count uses the default midpoint rule, which
                        // rounds halves to the even digit.
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Add(EmployeeId, SalaryMonth, 15, Math.Round(TotalArrearAmount, RoundLength), true, false);
                    }
                #endregion 
        }


    }
}
