/*
 * Works out one employee's statutory deductions for a salary month: PF with voluntary PF, ESI, and
 * PT. Each method first checks that objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP already
 * holds the employee's actual earnings, and does nothing else if it is empty. Each builds a base
 * wage from salary heads flagged for that deduction, plus flagged additional earnings and
 * incentives read by SQL for the same employee and month. It then applies rates, cut-offs and
 * slabs read from rate tables. Results are left in shared class fields rather than returned, and
 * CalculatePFAndVolPF also loads rate fields such as ESIC_CutOff that CalculateESI later reads.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using ralroNor;
using MoreLinq;
using NCalc;

namespace TorroTec.DataAccessLayer
{
    public partial class RecalculatePayrollManagement : DatabaseGlobal
    {
        /// <summary>
        /// <b><u>CalculatePFAndVolPF</u></b>  is used to <br/>
        ///  - Initialize Basic Settings for PF and VolPF  <br/>
        ///  - Calculating PF and Voluntary PF  <br/>
        /// </summary>
        /// <param name="SalaryMonth"></param>
        /// <param name="EmployeeId"></param>
        private void CalculatePFAndVolPF(string SalaryMonth, string EmployeeId, DataTable objSalaryStructureHeadsDataTable)
        {
            // Without actual earnings rows no PF value is recalculated, and only the log at the
            // end runs, writing whatever the PF fields already hold.
            if (objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Count > 0)
            {
                // Picks the newest PF/ESIC rate row whose EffectiveFrom is on or before
                // SalaryMonth; every later read in this method uses Rows[0] of this result.
                string SqlQuery = "select top 1 *  from PRoll_PF_ESICRates where #" + SalaryMonth + "#>=EffectiveFrom order by EffectiveFrom desc";
                SmartOfficePayroll_FillDataTable(SqlQuery, "", this.objPRoll_PF_ESICRatesDataTable, "");
                if (objPRoll_PF_ESICRatesDataTable.Rows.Count > 0)
                {
                    // Holds the same column that is read again into PF_EmployeePercentage further
                    // down.
                    PFPercentage = Convert.ToDecimal(objPRoll_PF_ESICRatesDataTable.Rows[0]["PF_EmployeePercentage"]);
                    // Both totals are rebuilt from zero on each call, so nothing carries over from
                    // a previous employee or month.
                    GrossSalaryChallan = 0;
                    PFGross = 0;
                    // GrossSalaryChallan sums every structure head that has a positive actual
                    // earning and is not an open component, at its full amount rather than a PF
                    // percentage.
                    foreach (DataRow dr in objSalaryStructureHeadsDataTable.Rows)
                    {
                        // Heads in the structure that have no matching actual earning row are
                        // skipped and add nothing.
                        DataRow dr1 = objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Select("SalaryHeadId=" + dr["SalaryHeadId"]).FirstOrDefault();
                        if (dr1 != null)
                        {
                            decimal ActualEarningAmount = Convert.ToDecimal(dr1["ActualEarningAmount"]);
                            bool IsOpenComponent = (dr["IsOpenComponent"] != DBNull.Value && Convert.ToBoolean(dr["IsOpenComponent"]));

                            if (ActualEarningAmount > 0)
                            {
                                if (!IsOpenComponent)
                                {
                                    // With round-figure amounts each head is rounded to 2 places
                                    // and then to a whole number; for example 1234.567 becomes
                                    // 1234.57 and then 1235.
                                    if (IsRoundFigureAmount_Earned)
                                        GrossSalaryChallan += Convert.ToInt64(Math.Round(ActualEarningAmount, 2));
                                    else
                                        GrossSalaryChallan += ActualEarningAmount;
                                }
                            }
                        }
                    }
                    // PFGross counts only heads flagged IsPFDependOn, each weighted by its own
                    // PFPercentage; a head earning 10000 at 50 adds 5000.
                    DataRow[] drArr = objSalaryStructureHeadsDataTable.Select("IsPFDependOn=1");
                    foreach (DataRow x in drArr)
                    {
                        DataRow res = objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Select("SalaryHeadId=" + x["SalaryHeadId"]).FirstOrDefault();
                        if (res != null)
                        {
                            decimal res1 = Convert.ToDecimal(res["ActualEarningAmount"]);
                            if (res1 > 0)
                            {
                                // In round-figure mode each weighted term is converted to Int64 on
                                // its own, so rounding happens per head and not once on the total.
                                if (IsRoundFigureAmount_Earned)
                                    PFGross += Convert.ToInt64((Convert.ToDecimal(x["PFPercentage"]) / 100) * res1);
                                else
                                    PFGross += (Convert.ToDecimal(x["PFPercentage"]) / 100) * res1;
                            }
                        }
                    }
                    //Include Additional Earning Head IsPFOn
                    decimal additional_earningAmount = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(Amount*(PFPercentage/100)) from PRoll_ActualEmployeeAdditionalEarning inner join PRoll_AdditionalEarning on " +
                                  " PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId=PRoll_AdditionalEarning.AdditionalEarningId " +
                                  "  where EmployeeId=" + EmployeeId + " and IsPFDependOn='true' and SalaryMonthYear=#" + SalaryMonth + "#", "");
                    // Additional earnings flagged IsPFDependOn for this employee and month join
                    // the base, each weighted by that earning's own PFPercentage.
                    PFGross += additional_earningAmount;

                    //Include Incentives Head IsPFOn
                    decimal incentiveAmount = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(Amount*(PFPercentage/100)) from PRoll_ActualEmployeeIncentive " +
                              " inner join PRoll_Incentive on " +
                              " PRoll_ActualEmployeeIncentive.IncentiveId=PRoll_Incentive.IncentiveId " +
                              " where EmployeeId=" + EmployeeId + " and IsPFDependOn='true' and SalaryMonthYear=#" + SalaryMonth + "#", "");
                    // Incentives flagged IsPFDependOn are added the same way.
                    PFGross += incentiveAmount;

                    // A negative net base, for example from negative earning rows, is floored at
                    // zero before any rate is applied.
                    if (PFGross < 0)
                        PFGross = 0;
                    // Convert.ToInt64 rounds to the nearest whole number, with midpoints going to
                    // the even neighbour, so the PF base is always a whole amount.
                    PFGross = Convert.ToInt64(PFGross);
                    // The same base is copied into separate employee and employer bases so that
                    // each side can be capped against the cut-off on its own.
                    EmployeePFGross = PFGross;
                    EmployerPFGross = PFGross;
                    EmployerAcc1PFGrossAmount = PFGross;
                    // Stays false unless the IsPFNo and PFGroupId check below passes.
                    IsPFApplicable = false;
                    PF_EmployeeCutOff = Convert.ToDecimal(objPRoll_PF_ESICRatesDataTable.Rows[0]["PF_EmployeeCutOff"]);
                    try
                    {
                        // A null restrict flag in the rate row counts as true, which means the
                        // share is capped.
                        IsRestrictEmployeeShare = objPRoll_PF_ESICRatesDataTable.Rows[0]["IsRestrictEmployeeShare"] == DBNull.Value ? true : Convert.ToBoolean(objPRoll_PF_ESICRatesDataTable.Rows[0]["IsRestrictEmployeeShare"]);
                        IsRestrictEmployeerShare = objPRoll_PF_ESICRatesDataTable.Rows[0]["IsRestrictEmployeerShare"] == DBNull.Value ? true : Convert.ToBoolean(objPRoll_PF_ESICRatesDataTable.Rows[0]["IsRestrictEmployeerShare"]);
                    }
                    catch (Exception)
                    {
                        // Used when the column holds a value Convert.ToBoolean cannot read, such
                        // as the text "1"; it is parsed as a number, and any non-zero value counts
                        // as true.
                        IsRestrictEmployeeShare = objPRoll_PF_ESICRatesDataTable.Rows[0]["IsRestrictEmployeeShare"] == DBNull.Value ? true : Convert.ToBoolean(Convert.ToInt16(objPRoll_PF_ESICRatesDataTable.Rows[0]["IsRestrictEmployeeShare"].ToString().Trim()));
                        IsRestrictEmployeerShare = objPRoll_PF_ESICRatesDataTable.Rows[0]["IsRestrictEmployeerShare"] == DBNull.Value ? true : Convert.ToBoolean(Convert.ToInt16(objPRoll_PF_ESICRatesDataTable.Rows[0]["IsRestrictEmployeerShare"].ToString().Trim()));
                    }
                    PF_EmployeePercentage = Convert.ToDecimal(objPRoll_PF_ESICRatesDataTable.Rows[0]["PF_EmployeePercentage"]);
                    PF_Employeer_PensionfundPercentage = Convert.ToDecimal(objPRoll_PF_ESICRatesDataTable.Rows[0]["PF_Employeer_PensionfundPercentage"]);
                    PF_Employeer_RemainingPercentage = Convert.ToDecimal(objPRoll_PF_ESICRatesDataTable.Rows[0]["PF_Employeer_RemainingPercentage"]);
                    EDLIPercentage = Convert.ToDecimal(objPRoll_PF_ESICRatesDataTable.Rows[0]["AccNo21Percentage"]);
                    ESIC_CutOff = Convert.ToDecimal(objPRoll_PF_ESICRatesDataTable.Rows[0]["ESIC_CutOff"]);
                    ESIC_EmployeePercentage = Convert.ToDecimal(objPRoll_PF_ESICRatesDataTable.Rows[0]["ESIC_EmployeePercentage"]);
                    ESIC_EmployeerPercentage = Convert.ToDecimal(objPRoll_PF_ESICRatesDataTable.Rows[0]["ESIC_EmployeerPercentage"]);
                    // A missing gratuity cut-off or percentage is read as 0 rather than failing.
                    Gratuity_CutOff = objPRoll_PF_ESICRatesDataTable.Rows[0]["Gratuity_CutOff"] == DBNull.Value ? 0 : Convert.ToDecimal(objPRoll_PF_ESICRatesDataTable.Rows[0]["Gratuity_CutOff"]);
                    GratuityPercentage = objPRoll_PF_ESICRatesDataTable.Rows[0]["GratuityPercentage"] == DBNull.Value ? 0 : Convert.ToDecimal(objPRoll_PF_ESICRatesDataTable.Rows[0]["GratuityPercentage"]);
                    // Reset so that an employee without a percentage-based voluntary PF record
                    // reports 0.
                    VolPFPercentage = 0;
                    // When the employee's own override is set, the employee-window flag decides
                    // the cap and the rate-row flag is ignored; otherwise the rate-row flag
                    // decides. For example, a base of 20000 with a cut-off of 15000 is capped to
                    // 15000.
                    if (IsOverridePFSetting)
                    {
                        if (IsRestrictEmployeePFContri_EmployeeWindow==true)
                        {
                            IsRestrictEmployeeShare = true;
                            if (EmployeePFGross > PF_EmployeeCutOff)
                            {
                                EmployeePFGross = PF_EmployeeCutOff;
                            }
                        }
                    }
                    else
                    {
                            if (IsRestrictEmployeeShare==true)
                        {
                            IsRestrictEmployeeShare = true;
                            if (EmployeePFGross > PF_EmployeeCutOff)
                            {
                                EmployeePFGross = PF_EmployeeCutOff;
                            }
                        }
                    }
                  


                    // Employee and employer PF amounts are calculated only for an employee with a
                    // PF number and a PF group; otherwise those fields keep their earlier values,
                    // and the rounding below still runs on them.
                    if (IsPFNo && PFGroupId > 0)
                    {
                        IsPFApplicable = true;
                        PF_EmployeePFAmount = 0;
                        PF_EmployeeVolPFAmount = 0;
                        // The employee share uses the capped employee base, so with restriction on
                        // it never exceeds the cut-off times PF_EmployeePercentage.
                        PF_EmployeePFAmount = EmployeePFGross * (PF_EmployeePercentage / 100);

                        // Loads the newest active voluntary PF record for the employee that is
                        // effective on or before the salary month.
                        SqlQuery = "select top 1 * from PRoll_EmployeesVolPF " +
                                   "  where EmployeeId=" + EmployeeId + " and #" + SalaryMonth + "#>= EffectiveFrom and RecordStatus=1 order by EffectiveFrom desc";
                        SmartOfficePayroll_FillDataTable(SqlQuery, "", this.objtmpPRoll_EmployeesVolPF, "");
                        if (objtmpPRoll_EmployeesVolPF.Select("EmployeeId=" + EmployeeId).Length > 0)
                        {
                            VolPFGross = 0;

                            // Percentage mode: the voluntary PF base is built from heads flagged
                            // IsVolPFDependOn, each weighted by the head's PFPercentage.
                            if (objtmpPRoll_EmployeesVolPF.Select("IsPFVolPercent=1").Length > 0)
                            {
                                VolPFPercentage = Convert.ToDecimal(objtmpPRoll_EmployeesVolPF.Rows[0]["PFVolPercent"]);
                                // This join pairs each structure head with its actual earning, so
                                // heads with no earning row drop out.
                                var res = from table2 in objSalaryStructureHeadsDataTable.AsEnumerable()
                                          join table1 in objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.AsEnumerable()
                                             on table2["SalaryHeadId"] equals table1["SalaryHeadId"]
                                          select new
                                          {
                                              SalaryHeadAmount = Convert.ToDecimal(table1["ActualEarningAmount"]),
                                              PFPercentage = Convert.ToDecimal(table2["PFPercentage"]),
                                              IsVolPFDependOn = (table2["IsVolPFDependOn"] != DBNull.Value && Convert.ToBoolean(table2["IsVolPFDependOn"]))
                                          };
                                if (res != null)
                                {
                                    // The projection's property names become the column names that
                                    // the loop below reads.
                                    objVolPFGrossDataTable = res.ToDataTable();
                                    foreach (DataRow dr in objVolPFGrossDataTable.Rows)
                                    {
                                        if (Convert.ToBoolean(dr["IsVolPFDependOn"]))
                                        {
                                            decimal SalaryHeadAmount = Convert.ToDecimal(dr["SalaryHeadAmount"]);
                                            decimal PFPercentage = Convert.ToDecimal(dr["PFPercentage"]);

                                            VolPFGross += SalaryHeadAmount * (PFPercentage / 100);
                                        }
                                    }
                                }
                                //Include Additional Earning who is setting IsVolPF
                                decimal volPF_additional_earningAmount = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(Amount*(PFPercentage/100)) from PRoll_ActualEmployeeAdditionalEarning " +
                                  " inner join PRoll_AdditionalEarning on " +
                                  " PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId=PRoll_AdditionalEarning.AdditionalEarningId " +
                                  "  where EmployeeId=" + EmployeeId + " and IsVolPFDependOn='true' and SalaryMonthYear=#" + SalaryMonth + "#", "");
                                // Additional earnings flagged IsVolPFDependOn are added to the
                                // voluntary base; incentives are not part of this base.
                                VolPFGross = VolPFGross + volPF_additional_earningAmount;
                                // The record's PFVolPercent is applied to the weighted base; for
                                // example a base of 10000 at 5 gives 500.
                                PF_EmployeeVolPFAmount = VolPFGross * (Convert.ToDecimal(objtmpPRoll_EmployeesVolPF.Rows[0]["PFVolPercent"]) / 100);
                            }
                            else if (objtmpPRoll_EmployeesVolPF.Select("IsPFVolPercent=0 and PFVolAmount>0").Length > 0)
                                PF_EmployeeVolPFAmount = Convert.ToDecimal(objtmpPRoll_EmployeesVolPF.Rows[0]["PFVolAmount"]);
                        }
                        // Employer amounts are cleared first so that a value from an earlier run
                        // cannot leak into this one.
                        PFEmployeerPensionFundAmount = 0;
                        PFEmployeerPFAmount = 0;
                        AccNo2Amount = 0;
                        AccNo21EDLIAmount = 0;
                        AccNo22Amount = 0;
                        // In override mode the employee-window employer flag also replaces
                        // IsRestrictEmployeerShare. Employer capping uses the same
                        // PF_EmployeeCutOff as the employee side.
                        if (IsOverridePFSetting)
                        {
                            IsRestrictEmployeerShare = IsRestrictEmployerPFContri_EmployeeWindow;
                            if (IsRestrictEmployerPFContri_EmployeeWindow==true)
                            {
                                if (EmployerPFGross > PF_EmployeeCutOff)
                                {
                                    EmployerPFGross = PF_EmployeeCutOff;
                                }
                            }
                        }
                        else
                        {
                            if (IsRestrictEmployeerShare==true)
                            {
                                if (EmployerPFGross > PF_EmployeeCutOff)
                                {
                                    EmployerPFGross = PF_EmployeeCutOff;
                                }
                            }
                        }
                      

                        // EPS_EPF_DiffContri holds the part of the pension share that is moved
                        // into the employer PF amount, and EPSWage records the wage on which
                        // pension is paid.
                        PFEmployeerPensionFundAmount = EmployerPFGross * (PF_Employeer_PensionfundPercentage / 100);
                        decimal EPS_EPF_DiffContri = 0;
                        EPSWage = EmployerPFGross;
                        // With zero pension set, the whole pension share moves into employer PF
                        // and the pension wage becomes 0.
                        if (IsZeroPension)
                        {
                            EPS_EPF_DiffContri = PFEmployeerPensionFundAmount;
                            PFEmployeerPensionFundAmount = 0;
                            EPSWage = 0;
                        }
                        else
                        {
                            // Below the zero-pension age from the newest setting, the pension
                            // share is capped at MaxEPSContri unless the employee is an
                            // international worker. For example, a share of 1666 with a cap of
                            // 1250 moves 416 into PF, and EPSWage becomes MaxEPSContriWage.
                            if(dbl_EmployeeAge < SmartOfficePayroll_ExecuteScalarInt("select top 1 ZeroPensionAge from PRoll_PFZeroPensionSetting where #" + SalaryMonth + "#>=EffectiveFrom order by EffectiveFrom desc",""))
                            {
                                PFEmployeerPensionFundAmount = EmployerPFGross * (PF_Employeer_PensionfundPercentage / 100);
                                if (PFEmployeerPensionFundAmount > MaxEPSContri && IsInternationalWorker==false)
                                {
                                    EPS_EPF_DiffContri = PFEmployeerPensionFundAmount - MaxEPSContri;
                                    PFEmployeerPensionFundAmount = MaxEPSContri;
                                    EPSWage = MaxEPSContriWage;
                                }
                            }
                            else if(dbl_EmployeeAge >= SmartOfficePayroll_ExecuteScalarInt("select top 1 ZeroPensionAge from PRoll_PFZeroPensionSetting where #" + SalaryMonth + "#>=EffectiveFrom order by EffectiveFrom desc", ""))
                            {
                                EPS_EPF_DiffContri= PFEmployeerPensionFundAmount;
                                PFEmployeerPensionFundAmount = 0;
                                EPSWage = 0;
                            }

                        }
                        // Guards against a negative transfer so that employer PF is never reduced
                        // by it.
                        if(EPS_EPF_DiffContri<0)
                            EPS_EPF_DiffContri = 0;

                        decimal ER_Acc1 = 0;

                      
                            // The employer PF account uses the remaining percentage from the rate
                            // row.
                            ER_Acc1 = PF_Employeer_RemainingPercentage;

                        PFEmployeerPFAmount = EmployerPFGross * (ER_Acc1 / 100);
                        if(PFEmployeerPFAmount== Convert.ToDecimal(550.50))
                            PFEmployeerPFAmount = 550;

                        // EmprPFContri first records employer PF before the transferred pension
                        // part is added, but it is overwritten after the rounding below.
                        EmprPFContri = PFEmployeerPFAmount;
                        EPF_EPS_DiffContri = EPS_EPF_DiffContri;
                        PFEmployeerPFAmount = PFEmployeerPFAmount + EPS_EPF_DiffContri;
                        // The EDLI amount is computed on the capped employer base and is limited
                        // to MaxEDLIContri.
                        AccNo21EDLIAmount = (EmployerPFGross * EDLIPercentage / 100);
                        if (AccNo21EDLIAmount > MaxEDLIContri)
                        {
                            AccNo21EDLIAmount = MaxEDLIContri;
                        }
                    }
                    // Cuts the pension amount to two decimal places, with no rounding, by
                    // splitting its text at the point; for example 1249.9968 becomes 1249.99.
                    if (PFEmployeerPensionFundAmount.ToString().Contains(".") && PFEmployeerPensionFundAmount.ToString().Split('.').Length > 1 && PFEmployeerPensionFundAmount.ToString().Split('.')[1].Length >= 2)
                    {
                        string[] strArray = PFEmployeerPensionFundAmount.ToString().Split('.');
                        PFEmployeerPensionFundAmount = Convert.ToDecimal(strArray[0] + "." + strArray[1].Substring(0, 2));
                    }


                    // The employer total is rounded once, and PF is then taken as the total minus
                    // the rounded pension, so the two parts still add up to the rounded total. For
                    // example, 734.40 plus 1249.60 gives 1984; pension rounds to 1250, leaving PF
                    // at 734.
                    long PFEmployeerPF = Convert.ToInt64(PFEmployeerPFAmount + PFEmployeerPensionFundAmount);
                    PFEmployeerPensionFundAmount = Convert.ToInt64(PFEmployeerPensionFundAmount);

                    PFEmployeerPFAmount = PFEmployeerPF - PFEmployeerPensionFundAmount;
                    EmprPFContri = PFEmployeerPFAmount;
                    // The transfer recorded earlier is cleared here, so after this method
                    // EPF_EPS_DiffContri is always 0 whenever this block runs, and the transfer
                    // survives only inside PFEmployeerPFAmount.
                    EPF_EPS_DiffContri = 0;
                    if (IsZeroPension)
                        EPF_EPS_DiffContri = 0;
                }
            }

            // Runs on every call, including when no earnings were found.
            writelog("PFEmployeerPensionFundAmount-" + PFEmployeerPensionFundAmount.ToString() +
                            " and EmprPFContri-" + EmprPFContri.ToString() + " and EPF_EPS_DiffContri-" + EPF_EPS_DiffContri.ToString());
        }

        /// <summary>
        /// <b><u>CalculateESI</u></b> is used to<br/>
        ///  - This function has the logic to calculate ESI
        /// </summary>
        /// <param name="EmployeeId"></param>
        private void CalculateESI(string SalaryMonth, string EmployeeId, DataTable objSalaryStructureHeadsDataTable)
        {

            // ESI is calculated only when actual earnings exist and the employee has an ESI number
            // and group; otherwise the ESI fields are not touched.
            if (this.objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Count > 0)
            {
                if (IsESINo && ESIGroupId > 0)
                {
                    bool LimitESIGross = false;
                    // Because this is fixed at true, the second branch below always applies, so
                    // ESI amounts are computed whether or not the theoretical gross is within the
                    // cut-off.
                    bool IsESICInclusive = true;
                    ESIGross = 0;

                    // When the group's LimitESIGross is set, the actual ESI base is capped at
                    // ESIC_CutOff further down.
                    LimitESIGross = SmartOfficePayroll_ExecuteScalarBool("select top 1 LimitESIGross from PRoll_ESIGroup where ESIGroupId=" + ESIGroupId.ToString(), "");

                    decimal ESIGross1 = 0;
                    ESIGross1 = 0;
                    // Loads the theoretical fixed salary rates for the month, leaving out the
                    // heads listed in FullPresentBonusSalaryHeadId, which is inserted into the NOT
                    // IN list as it stands.
                    string SqlQuery = "select *  from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "#  and PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId Not in ("+FullPresentBonusSalaryHeadId+")";
                    SmartOfficePayroll_FillDataTable(SqlQuery, "", this.objtmpPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails1DataTable, "");

                    // CopyToDataTable throws on an empty array, so with no ESI-flagged heads an
                    // empty copy of the structure schema is used instead.
                    DataRow[] ress = objSalaryStructureHeadsDataTable.Select("IsESICDependOn=1");

                    if (ress != null && ress.Length > 0)
                        cte_ESIDependedSalaryHeads1DataTable = ress.CopyToDataTable();
                    else
                        cte_ESIDependedSalaryHeads1DataTable = objSalaryStructureHeadsDataTable.Clone();

                    // ESIGross1 is the theoretical fixed-rate base, each head weighted by its
                    // ESICPercentage; it is used only for the cut-off comparison below.
                    foreach (DataRow x in cte_ESIDependedSalaryHeads1DataTable.Rows)
                    {
                        DataRow r = objtmpPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails1DataTable.Select("SalaryHeadId=" + x["SalaryHeadId"]).FirstOrDefault();
                        if (r != null)
                            ESIGross1 += Convert.ToDecimal(r["SalaryHeadAmount"]) * (Convert.ToDecimal(x["ESICPercentage"]) / 100);
                    }


                    // These assignments share table references and do not copy them, so the class
                    // fields and the local tables point to the same data afterwards.
                    objtmpPRoll_SalaryStructureHeadsDataTable = objtmpPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails1DataTable;
                    cte_ESIDependedSalaryHeadsDataTable = cte_ESIDependedSalaryHeads1DataTable;
                    // The actual ESI base uses the same flagged heads but takes their actual
                    // earnings.
                    foreach (DataRow dr_ESIDependedSalaryHeadsDataTable in cte_ESIDependedSalaryHeadsDataTable.Rows)
                    {
                        DataRow r = objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Select("SalaryHeadId=" + dr_ESIDependedSalaryHeadsDataTable["SalaryHeadId"]).FirstOrDefault();
                        if (r != null)
                        {
                            // A null earning counts as 0, and a value of exactly -1 is left out of
                            // the base.
                            decimal ActualEarningAmount = r["ActualEarningAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(r["ActualEarningAmount"]);
                            if (ActualEarningAmount != -1)
                                ESIGross += ActualEarningAmount * (Convert.ToDecimal(dr_ESIDependedSalaryHeadsDataTable["ESICPercentage"]) / 100);
                        }

                    }

                    //Include Additional Earning Head IsESICOn
                    SqlQuery = " select SUM(Amount*(ESICPercentage/100))  from PRoll_ActualEmployeeAdditionalEarning " +
                               " inner join PRoll_AdditionalEarning on " +
                               " PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId=PRoll_AdditionalEarning.AdditionalEarningId " +
                               "  where EmployeeId=" + EmployeeId + " and IsESICDependOn='true' and SalaryMonthYear=#" + SalaryMonth + "#";
                    // Additional earnings flagged IsESICDependOn are added, weighted by each
                    // earning's ESICPercentage.
                    decimal additional_earningAmount1 = SmartOfficePayroll_ExecuteScalarDecimal(SqlQuery, "");
                    ESIGross += additional_earningAmount1;


                    //Include Incentives Head IsESICOn
                    SqlQuery = " select SUM(Amount*(ESICPercentage/100))  from PRoll_ActualEmployeeIncentive " +
                    " inner join PRoll_Incentive on " +
                    " PRoll_ActualEmployeeIncentive.IncentiveId=PRoll_Incentive.IncentiveId " +
                    "  where EmployeeId=" + EmployeeId + " and IsESICDependOn='true' and SalaryMonthYear=#" + SalaryMonth + "#";
                    // Incentives flagged IsESICDependOn are added the same way.
                    decimal incentiveAmount1 = SmartOfficePayroll_ExecuteScalarDecimal(SqlQuery, "");
                    ESIGross += incentiveAmount1;

                    // The base is floored at zero before the optional cap.
                    if (ESIGross < 0)
                        ESIGross = 0;
                    // For example, a base of 25000 with an ESIC_CutOff of 21000 is capped to 21000
                    // when the group limits it.
                    if (LimitESIGross && ESIGross > ESIC_CutOff)
                        ESIGross = ESIC_CutOff;

                    // Both shares use the rates and cut-off loaded by CalculatePFAndVolPF, so that
                    // method must run first for the same month.
                    if (ESIGross1 <= ESIC_CutOff)
                    {
                        EmployeeESIAmount = ESIGross * (ESIC_EmployeePercentage / 100);
                        EmployerESIAmount = ESIGross * (ESIC_EmployeerPercentage / 100);
                    }
                    else if (IsESICInclusive == true)
                    {
                        EmployeeESIAmount = ESIGross * (ESIC_EmployeePercentage / 100);
                        EmployerESIAmount = ESIGross * (ESIC_EmployeerPercentage / 100);
                    }


                    // Round-off applies to both shares; round-up raises only the employee share,
                    // so 112.10 becomes 113 and the employer share is left as computed.
                    if (IsCalculateESIRoundOff)
                    {
                        EmployeeESIAmount = CommonFunction.ConvertToLong(EmployeeESIAmount);
                        EmployerESIAmount = CommonFunction.ConvertToLong(EmployerESIAmount);
                    }
                    else if (IsCalculateESIRoundUp)
                        EmployeeESIAmount = Math.Ceiling(EmployeeESIAmount);
                }
            }
        }

        /// <summary>
        /// <b><u>CalculatePT</u></b> is used to<br/>
        ///   - Initializes Setting for PT<br/>
        ///   - This function has logic to calculate professional tax <br/>
        /// </summary>
        /// <param name="SalaryMonth"></param>
        /// <param name="EmployeeId"></param>
        private void CalculatePT(string SalaryMonth, string EmployeeId, DataTable objSalaryStructureHeadsDataTable)
        {
            // PT is recalculated only when actual earnings exist; the totals are reset first so
            // that an early exit leaves them at 0.
            if (this.objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Count > 0)
            {
                PTAmount = 0;
                PTGross = 0;
                TheoriticalPTGross = 0;

                //Zero PT Setting:
                if (IsZeroPT)
                {
                    PTAmount = 0;
                    PTGross = 0;
                }
                else if (IsZeroPT == false && PTGroupId > 0)
                {
                    // The PT base adds flagged heads at their full actual amount; unlike PF and
                    // ESI, no percentage weighting is used.
                    DataRow[] objDataRowArr=objSalaryStructureHeadsDataTable.Select("IsPTDependOn=1");
                    foreach (DataRow x in objDataRowArr)
                    {                        
                        DataRow SalaryHeadAmount1 = objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Select("SalaryHeadId=" + x["SalaryHeadId"]).FirstOrDefault();
                        if (SalaryHeadAmount1 != null)
                            PTGross += Convert.ToDecimal(SalaryHeadAmount1["ActualEarningAmount"]);
                    }

                    // The theoretical base is summed from the projection table's PT-flagged rows,
                    // and a null amount counts as 0.
                    DataRow[] objDataRowArr1 = objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsProjectionStatuoryDataTable.Select("IsPTDependOn=1");

                    foreach (DataRow dr in objDataRowArr1)
                    {
                        TheoriticalPTGross += dr["SalaryHeadAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["SalaryHeadAmount"]);
                    }

                    //Include Additional Earning Head IsPTDependOn
                    decimal additional_earningAmount = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(Amount) from PRoll_ActualEmployeeAdditionalEarning " +
                                  " inner join PRoll_AdditionalEarning on " +
                                  " PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId=PRoll_AdditionalEarning.AdditionalEarningId where EmployeeId=" + EmployeeId + " and IsPTDependOn='true' and SalaryMonthYear=#" + SalaryMonth + "#", "");
                    PTGross += additional_earningAmount;

                    //Include Incentives Head IsPTDependOn
                    decimal incentiveAmount = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(Amount) from PRoll_ActualEmployeeIncentive " +
                              " inner join PRoll_Incentive on " +
                              " PRoll_ActualEmployeeIncentive.IncentiveId=PRoll_Incentive.IncentiveId where EmployeeId=" + EmployeeId + " and IsPTDependOn='true' and SalaryMonthYear=#" + SalaryMonth + "#", "");
                    PTGross += incentiveAmount;

                    // When PT applies to bonus, the bonus is rounded to a whole number before
                    // being added.
                    if (IsPTApplicableOnBonus == true)
                    {
                        PTGross += Convert.ToInt64(TotalBonusAmount);
                    }

                    // Finds the newest slab for the group and gender whose inclusive MiniumSlab to
                    // MaxiumSlab range contains the gross; with no match, the PT is whatever the
                    // scalar helper returns for an empty result.
                    PTAmount = SmartOfficePayroll_ExecuteScalarDecimal("select top 1 PTRate from PRoll_PTGroupRate " +
                        " where PTGroupId=" + PTGroupId.ToString() + " " +
                        " and #" + SalaryMonth + "#>=EffectiveFrom " +
                        " and " + PTGross.ToString() + " between  MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");

                    // The theoretical PT uses the same slab rules but looks them up with the
                    // theoretical base.
                    TheoriticalPTAmount = SmartOfficePayroll_ExecuteScalarDecimal("select top 1 PTRate from PRoll_PTGroupRate " +
                        " where PTGroupId=" + PTGroupId.ToString() + " " +
                        " and #" + SalaryMonth + "#>=EffectiveFrom " +
                        " and " + TheoriticalPTGross.ToString() + " between  MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");

                    // Records which slab row applied, using the same filter as the PT rate lookup.
                    PTGroupRateId = SmartOfficePayroll_ExecuteScalarInt("select top 1 PTGroupRateId from PRoll_PTGroupRate " +
                        " where PTGroupId=" + PTGroupId.ToString() + " " +
                        " and #" + SalaryMonth + "#>=EffectiveFrom " +
                        " and " + PTGross.ToString() + " between  MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");

                    // A positive LastMonth marks a month in which the slab's regular rate is
                    // replaced.
                    int LastPTInMonth = SmartOfficePayroll_ExecuteScalarInt("select top 1 LastMonth from PRoll_PTGroupRate " +
                        " where PTGroupId=" + PTGroupId.ToString() + " " +
                        " and #" + SalaryMonth + "#>=EffectiveFrom  and " + PTGross.ToString() + " between  MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                    if (LastPTInMonth > 0)
                    {
                        // The replacement applies only when the salary month's calendar month
                        // equals LastMonth.
                        if (SalaryMonthDateTime.Month == LastPTInMonth)
                        {
                            int LastMonthPTFormulaId = SmartOfficePayroll_ExecuteScalarInt("select top 1 LastMonthPTFormulaId from PRoll_PTGroupRate where PTGroupId=" + PTGroupId.ToString() + " and #" + SalaryMonth + "#>=EffectiveFrom  and " + PTGross.ToString() + " between  MiniumSlab and MaxiumSlab  and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                            int PTGroupRateId = SmartOfficePayroll_ExecuteScalarInt("select top 1 PTGroupRateId from PRoll_PTGroupRate where PTGroupId=" + PTGroupId.ToString() + " and #" + SalaryMonth + "#>=EffectiveFrom  and " + PTGross.ToString() + " between  MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");

                            // A formula, if set, takes priority over a fixed last-month amount.
                            if (LastMonthPTFormulaId > 0)
                            {
                                int FormulaFromMonth = SmartOfficePayroll_ExecuteScalarInt("select top 1 FormulaFromMonth from PRoll_PTGroupRate where PTGroupId=" + PTGroupId.ToString() + " and #" + SalaryMonth + "#>=EffectiveFrom  and " + PTGross.ToString() + " between  MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                                int FormulaToMonth = SmartOfficePayroll_ExecuteScalarInt("select top 1 FormulaToMonth from PRoll_PTGroupRate where PTGroupId=" + PTGroupId.ToString() + " and #" + SalaryMonth + "#>=EffectiveFrom  and " + PTGross.ToString() + " between  MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                                string FromDate = "";
                                string ToDate = "";
                                // A from-month below the to-month keeps both in the salary year.
                                // Otherwise the range starts in the year before; for a salary year
                                // Y with months 4 and 3, FromDate is (Y-1)-4-01 and ToDate is
                                // Y-3-01. Equal months also fall into the year-before branch.
                                // Months are not zero-padded.
                                if (FormulaFromMonth < FormulaToMonth)
                                {
                                    FromDate = Convert.ToDateTime(SalaryMonth).Year.ToString() + "-" + FormulaFromMonth.ToString() + "-01";
                                    ToDate = Convert.ToDateTime(SalaryMonth).Year.ToString() + "-" + FormulaToMonth.ToString() + "-01";
                                }
                                else
                                {
                                    FromDate = (Convert.ToDateTime(SalaryMonth).Year - 1).ToString() + "-" + FormulaFromMonth.ToString() + "-01";
                                    ToDate = Convert.ToDateTime(SalaryMonth).Year.ToString() + "-" + FormulaToMonth.ToString() + "-01";

                                }

                                // The formula result over that date range becomes the month's PT
                                // and replaces the slab rate.
                                PTAmount = CalculatePTFormulaValue(LastMonthPTFormulaId.ToString(), SalaryMonth, EmployeeId, FromDate, ToDate);
                            }
                            else
                            {
                                // Without a formula, the slab's fixed LastMonthAmount replaces the
                                // PT, and the slab id found in this block is written back to the
                                // class field.
                                decimal LastMonthAmount = SmartOfficePayroll_ExecuteScalarInt("select top 1 LastMonthAmount from PRoll_PTGroupRate where PTGroupId=" + PTGroupId.ToString() + " and #" + SalaryMonth + "#>=EffectiveFrom  and " + PTGross.ToString() + " between  MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                                PTAmount = LastMonthAmount;
                                this.PTGroupRateId = PTGroupRateId;
                            }
                        }


                    }

                }
            }
        }
    }
}
