using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Security.Cryptography;
using System.Web.Security;
using System.Web;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeManagement : DatabaseGlobal
    {
        /// <summary>
        /// Earning-rate writer for one employee and salary month. The order of work is: normalise
        /// inputs, delete rate rows for heads missing from the list, read the round-figure flag,
        /// fix the financial year bounds, clear the month for a retired or leaving employee, then
        /// for each head refresh its FBP rows and write its rate row. Statements run one by one, so
        /// a failure partway leaves earlier heads written. TakePreValue matters only for Manual
        /// heads that carry their value forward.
        /// </summary>
        private void PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsAssignSalaryHeadsInsert(string EmployeeId, string SalarymonthYear, string MainSalaryHeadIds, string MainSalaryHeadAmounts, bool TakePreValue = true)
        {
            try
            {
                string strQry = "";

                // Normalised before any query runs, so a bad id or date throws here and nothing
                // has been written yet. SalarymonthYear comes out as yyyy-MM-dd, which the rest of
                // the method both splices into SQL and parses back with Convert.ToDateTime.
                EmployeeId = ToIdValue(EmployeeId);
                SalarymonthYear = ToDateValue(SalarymonthYear);
                // Blank entries survive ToIdList, so "4,,7" keeps an empty slot that the loop
                // skips while still consuming an amount.
                MainSalaryHeadIds = ToIdList(MainSalaryHeadIds);

                OpenConnection();
                //<------Start Delete Missed Heads------>
                if (MainSalaryHeadIds.EndsWith(","))
                    MainSalaryHeadIds = MainSalaryHeadIds.Remove(MainSalaryHeadIds.LastIndexOf(","));

                // Skipped when no ids remain; an empty "not in ()" list would be invalid SQL, and
                // without this guard every head for the month would be removed.
                string NotInHeadIds = string.Join(",", MainSalaryHeadIds.Split(',').Where(s => !string.IsNullOrWhiteSpace(s)));
                if (!string.IsNullOrWhiteSpace(NotInHeadIds))
                {
                    // Example: ids "4,7," become "4,7", and this employee's rows for the month
                    // with any other head, say 9, are deleted; heads 4 and 7 keep their rows until
                    // the loop rewrites them.
                    strQry = "delete from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails "
                                     + " where EmployeeId=" + EmployeeId + " and   SalaryMonthYear=#" + SalarymonthYear + "# and SalaryHeadId not in (" + NotInHeadIds + ")";
                    SmartOfficePayroll_ExecuteNonQuery(strQry);
                }

                //<------End Delete Missed Heads------>

                //<------Start Assign Round Figure----------->
                strQry = "Update categories set IsRoundFigureSalaryHeadAmount=1 where IsRoundFigureSalaryHeadAmount is null";
                // Writes to the categories table as a side effect of every call, across all
                // categories and not only this employee's, before the flag is read.
                SmartOfficePayroll_ExecuteNonQuery(strQry);

                strQry = "Select CategoryId from Employees where EmployeeId=" + EmployeeId;
                int CategoryId = SmartOfficePayroll_ExecuteScalarInt(strQry);
                strQry = "Select IsRoundFigureSalaryHeadAmount from categories where CategoryId=" + CategoryId.ToString();
                // The flag decides whether both rate-writing branches insert Convert.ToInt32 of
                // the value or the decimal itself; FBP amounts are written unrounded either way.
                bool IsRoundFigureSalaryHeadAmount = SmartOfficePayroll_ExecuteScalarBool(strQry);
                //<------End Assign Round Figure----------->




                //<------Start Readjustment Heads------>
                DateTime currDate = Convert.ToDateTime(SalarymonthYear);
                int finyear = 0;
                string stdate = CommonFunction.GetFinancialYearBeginDateByYear(currDate.Year);
                string enddate = CommonFunction.GetFinancialYearEndYearDateByYear(currDate.Year);
                int iDiff = 0;

                // finyear is the year that the FBP Monthly and Yearly rows are keyed by; for April
                // to December it stays the calendar year of the salary month.
                finyear = currDate.Year;
                // Months from the salary month to the financial year end; multiplied by the amount
                // to give BalEntitlement.
                iDiff = CommonFunction.DateDiff_int(DateInterval.Month, SalarymonthYear, enddate);

                // January to March belong to the financial year that began in the previous
                // calendar year, so the year and both bounds are recomputed. Example: 2024-02-01
                // gives finyear 2023. iDiff was already taken against the first end date and is
                // not recomputed here.
                if (currDate.Month <= 3)
                {
                    finyear = currDate.Year - 1;
                    stdate = CommonFunction.GetFinancialYearBeginDateByYear(finyear);
                    enddate = CommonFunction.GetFinancialYearEndDateByYear(finyear);
                }

                // The start, with its time part dropped, is the point the Yearly FBP block counts
                // months from.
                DateTime extFinStartYear = Convert.ToDateTime(stdate).Date;
                DateTime extFinEndYear = Convert.ToDateTime(enddate).Date;

                EmployeeManagement objEmployeeMgt = new EmployeeManagement();
                // A separate EmployeeManagement instance loads the employee; its
                // SalaryStructureId, DOR, TentativeLeavingDate, SalaryCalculateFrom and
                // Designation drive the choices below. EmployeeId is already a plain integer
                // string, so this Convert.ToInt32 cannot fail.
                Employee EmployeeDetails = objEmployeeMgt.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

               



                strQry = "";
                // Structure heads for the month, looked up by SalaryHeadId to get
                // NonTaxableUpperLimit, TDSExemptionReferenceId and CalcType inside the FBP block.
                System.Data.DataTable dtHeadsNo = GetSalaryStructureHeadsDataTable(EmployeeDetails.SalaryStructureId, SalarymonthYear, true);
                // After retirement or the tentative leaving date, all earning rates and FBP month
                // rows for this month are removed first. The loop below can still write new rows
                // for the same month.
                if (EmployeeDetails.DOR < Convert.ToDateTime(SalarymonthYear) || EmployeeDetails.TentativeLeavingDate < Convert.ToDateTime(SalarymonthYear))
                {
                    // Cleared for the exact month date and for every head, including heads that
                    // are not in the list.
                    strQry = "delete from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails "
                                       + " where EmployeeId=" + EmployeeId + " and   SalaryMonthYear=#" + SalarymonthYear + "#";
                    SmartOfficePayroll_ExecuteNonQuery(strQry);

                    strQry = "delete from PRoll_EmployeeFBPMonthWise "
                                     + " where EmployeeId=" + EmployeeId + " and   SalaryMonthYear=#" + SalarymonthYear + "#";
                    SmartOfficePayroll_ExecuteNonQuery(strQry);
                }



                System.Data.DataTable dtHeadsMonthlyRate = new System.Data.DataTable();
                // Another read of the structure heads for the month; its CalcType and
                // IsCarryForwardValueNextMonth columns choose which branch at the end of the loop
                // writes the rate row.
                dtHeadsMonthlyRate = GetSalaryStructureHeadsDataTable(EmployeeDetails.SalaryStructureId, SalarymonthYear, true);
                // count indexes MainSalaryHeadAmounts and tracks the position within
                // MainSalaryHeadIds.
                int count = 0;

                 

                // The trailing comma was removed earlier, so splitting "4,7" yields exactly two
                // ids; interior blanks still appear as empty strings.
                foreach (String MainSalaryHeadId in MainSalaryHeadIds.Split(','))
                {
                    if (!string.IsNullOrWhiteSpace(MainSalaryHeadId))
                    {

                        // Amounts are matched to heads by position, so both lists must have the
                        // same order and length. count also advances for blank ids, which keeps
                        // the two lists aligned; a short amounts list throws
                        // IndexOutOfRangeException.
                        Decimal amount = Convert.ToDecimal(MainSalaryHeadAmounts.Split(',')[count]);

                        //--------Start
                        if (EmployeeDetails.SalaryCalculateFrom > Convert.ToDateTime(SalarymonthYear))
                        {

                            // Later branches delete and re-insert the row for non-Manual heads and
                            // for Manual heads that carry forward, so this delete leaves the month
                            // empty only for heads that neither branch writes.
                            strQry = "delete from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails "
                           + " where EmployeeId=" + EmployeeId + " and   SalaryMonthYear=#" + SalarymonthYear + "# and SalaryHeadId=" + MainSalaryHeadId;
                            SmartOfficePayroll_ExecuteNonQuery(strQry);

                        }


                        //--------End

                        Decimal BalEntitlement = (iDiff) * amount;


                        Decimal PreviousFBPPaidAmount = 0;
                        // FBP already recorded from the financial year start up to the month
                        // before this one. Example: salary month 2024-06-01 with a year starting
                        // 2024-04-01 sums April and May.
                        strQry = @"select SUM(FBPAmount) from PRoll_EmployeeFBPMonthWise "
                                                 + " where SalaryMonthYear  between   #" + stdate + "# and  #" + currDate.AddMonths(-1).ToString("yyyy-MM-dd") + "#" +
                                                 " and EmployeeId=" + EmployeeId +
                                                 " and SalaryHeadId=" + MainSalaryHeadId;

                        PreviousFBPPaidAmount = SmartOfficePayroll_ExecuteScalarDecimal(strQry);
                        BalEntitlement = BalEntitlement + PreviousFBPPaidAmount;


                        // Only FBP heads that apply to every designation ('0') or whose list
                        // contains the employee's designation are processed. Quotes in the
                        // designation are doubled so the LIKE literal stays intact.
                        strQry = @" select 1 from PRoll_SalaryHeads " +
                        " where SalaryHeadId=" + MainSalaryHeadId + @" and IsFBP='true' " +
                        " and (ApplicableDesignation='0' or ApplicableDesignation like '%" + (EmployeeDetails.Designation ?? "").Replace("'", "''") + "%')";
                        // EmpExists is compared with 1; any other result, including a head that
                        // does not match, skips all FBP work for this head and goes straight to
                        // the rate row.
                        int EmpExists = SmartOfficePayroll_ExecuteScalarInt(strQry);
                        if (EmpExists == 1)
                        {
                            // DataTable.Select takes a filter expression and returns the matching
                            // rows; FirstOrDefault gives null when the head is not in the
                            // structure, which leaves the limit and the reference at 0.
                            var variable = dtHeadsNo.Select("SalaryHeadId=" + MainSalaryHeadId).FirstOrDefault();
                            Decimal Deductable = 0;
                            int TDSExemptionReferenceId = 0;
                            if (variable != null)
                            {
                                // A DBNull limit makes Convert.ToDecimal throw
                                // InvalidCastException, so structure rows must hold a value in
                                // this column.
                                Deductable = Convert.ToDecimal(variable["NonTaxableUpperLimit"]);
                                // Convert.ToInt16 throws OverflowException for values outside the
                                // Int16 range before the value is widened to int.
                                TDSExemptionReferenceId = Convert.ToInt16(variable["TDSExemptionReferenceId"]);
                            }

                            // Example: with amount 2000 and limit 2500, a non-Manual head stores
                            // 2500 as its FBP amount while a Manual head stores 2000; with limit 0
                            // both store 2000.
                            Decimal MaximumDeductionAmount = amount;
                            int LTABlockId = 0;

                            // Reference 15 is tied to an LTA block; the block whose year range
                            // holds the salary month's calendar year is stored with the FBP row,
                            // and 0 otherwise.
                            if (TDSExemptionReferenceId == 15)
                            {
                                // Uses the calendar year of the salary month, not finyear: salary
                                // month 2024-02-01 looks up blocks covering 2024 while its FBP
                                // rows are keyed to 2023.
                                int iYear = currDate.Year;
                                strQry = " select LTABlockId from PRoll_LTABlockYears where " + iYear.ToString() + " between BlockFromYear and  BlockToYear";
                                LTABlockId = SmartOfficePayroll_ExecuteScalarInt(strQry);
                            }



                            // A positive non-taxable upper limit replaces the entered amount as
                            // the FBP amount.
                            if (Deductable > 0)
                                MaximumDeductionAmount = Deductable;

                            // Reads the same structure row again to check CalcType; a head missing
                            // from the structure keeps the limit-based amount.
                            var Manual_variable = dtHeadsNo.Select("SalaryHeadId=" + MainSalaryHeadId).FirstOrDefault();
                            if (Manual_variable != null)
                            {
                                // For Manual heads the entered amount is used, capped by the limit
                                // only when a limit is set. Example: amount 2000, limit 1500 gives
                                // 1500; limit 0 keeps 2000.
                                if (Manual_variable["CalcType"].ToString() == "Manual")
                                {
                                    MaximumDeductionAmount = amount;
                                    if (MaximumDeductionAmount > Deductable && Deductable > 0)
                                        MaximumDeductionAmount = Deductable;

                                }
                            }







                            //************Monthly*************

                            strQry = " delete from PRoll_EmployeeFBPMonthWise where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and SalaryMonthYear=#" + SalarymonthYear + "#";
                            // Deleting before inserting keeps a single FBP month row per employee,
                            // head and salary month date, so calling again for the same month
                            // replaces the row rather than adding another.
                            SmartOfficePayroll_ExecuteNonQuery(strQry);

                            strQry = "insert into PRoll_EmployeeFBPMonthWise(EmployeeId,LTABlockId,SalaryHeadId,SalaryMonthYear,FBPAmount) " +
                                    "values( " + EmployeeId + "," + LTABlockId.ToString() + "," + MainSalaryHeadId + ",'" + SalarymonthYear + "'," + MaximumDeductionAmount.ToString() + ")";
                            // The row stores the LTABlockId value found earlier, or 0, and the
                            // unrounded MaximumDeductionAmount.
                            SmartOfficePayroll_ExecuteNonQuery(strQry);

                            strQry = " select 1 from  proll_SalaryHeads where SalaryHeadId=" + MainSalaryHeadId + " and IsFBP=1 and FBPType='Monthly'";
                            // Checked separately from the Yearly test that follows; a head whose
                            // FBPType is neither gets only the month row written above.
                            int IsFBP = SmartOfficePayroll_ExecuteScalarInt(strQry);
                            if (IsFBP == 1)
                            {

                                Decimal CurrentMonthSalarySpentTotal = 0;
                                Decimal FinancialYearTotal = 0;



                                // Yearly entitlement for a Monthly FBP head: rates already
                                // recorded in the financial year, plus arrears earned in it, plus
                                // the latest rate carried forward to the year end.
                                strQry = " select sum(SalaryHeadAmount)  from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails " +
                                   "  where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and SalaryMonthYear between #" + stdate + "# and #" + enddate + "# ";
                                // This month's rate row is written only after this block, so the
                                // sum counts the row the month held before the call, unless a
                                // delete earlier in this call removed it.
                                FinancialYearTotal = SmartOfficePayroll_ExecuteScalarDecimal(strQry);

                                strQry = " select sum(ArrearAmount)  from PRoll_EmployeeArrearAmount" +
                                   "   where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and ArrearEarnedMonth between #" + stdate + "# and #" + enddate + "# ";
                                // Arrears are filtered by ArrearEarnedMonth within the same year
                                // bounds and added to the recorded rates.
                                FinancialYearTotal = FinancialYearTotal + SmartOfficePayroll_ExecuteScalarDecimal(strQry);

                                strQry = " select top 1  SalaryMonthYear,SalaryHeadAmount  from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails " +
                                   "  where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and SalaryMonthYear between #" + stdate + "# and #" + enddate + "#   order by SalaryMonthYear desc";
                                DataTable dtData = new DataTable();
                                SmartOfficePayroll_FillDataTable(strQry, "", dtData);
                                // Far-future default: with no rate row the month gap is negative
                                // and is reset to 0 below, so nothing is carried forward.
                                DateTime GetMonth = Convert.ToDateTime("3000-01-01");
                                Decimal SalaryAmount = 0;
                                if (dtData.Rows.Count > 0)
                                {
                                    GetMonth = Convert.ToDateTime(dtData.Rows[0]["SalaryMonthYear"]);
                                    // Only the latest row's amount is projected forward; earlier
                                    // rates in the year count once each through the sum above.
                                    SalaryAmount = Convert.ToDecimal(dtData.Rows[0]["SalaryHeadAmount"]);
                                }
                                int EmpSalaryStaysMonths = 0;
                                // Moved to month end so the month count to the year end is taken
                                // from the last day. Example: latest row 2024-09-01 with year end
                                // 2025-03-31 gives 6 months, so 6 x SalaryAmount is added.
                                GetMonth = Convert.ToDateTime(GetMonth.ToString("yyyy-MM") + "-" + DateTime.DaysInMonth(GetMonth.Year, GetMonth.Month).ToString());

                                EmpSalaryStaysMonths = CommonFunction.DateDiff_int(DateInterval.Month, GetMonth.ToString("yyyy-MM-dd"), enddate);
                                // Gaps outside 0..12 mean the latest row lies outside this
                                // financial year's range, so no forward balance is added.
                                if (EmpSalaryStaysMonths < 0 || EmpSalaryStaysMonths > 12)
                                    EmpSalaryStaysMonths = 0;

                                Decimal FrwdBalanceAmount = 0;
                                // Example: recorded rates of 18000, arrears of 500 and a latest
                                // rate of 3000 with 6 months left give 18000 + 500 + 18000 =
                                // 36500.
                                FrwdBalanceAmount = SalaryAmount * EmpSalaryStaysMonths;
                                FinancialYearTotal = FinancialYearTotal + FrwdBalanceAmount;

                                // Update-or-insert keyed by employee, head and financial year;
                                // YearlyTotalAmount starts at 0 and is left untouched on update.
                                strQry = " select 1  from PRoll_EmployeeFBPMonthly where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and FinancialYear=" + finyear.ToString();
                                // n07 is compared with 1; any other result leads to an insert, so
                                // the row is created on first use and updated on later calls.
                                int n07 = SmartOfficePayroll_ExecuteScalarInt(strQry);
                                if (n07 != 1)
                                    strQry = " insert into PRoll_EmployeeFBPMonthly(EmployeeId, SalaryHeadId, YearlyTotalEntitlement, YearlyTotalAmount, FinancialYear, Remarks) " +
                                        "values(" + EmployeeId + "," + MainSalaryHeadId + "," + FinancialYearTotal.ToString() + "," + 0.ToString() + "," + finyear.ToString() + ",'')";
                                else
                                    strQry = " update PRoll_EmployeeFBPMonthly set YearlyTotalEntitlement=" + FinancialYearTotal.ToString() +
                                       " where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and FinancialYear=" + finyear.ToString();
                                SmartOfficePayroll_ExecuteNonQuery(strQry);

                            }

                            //************Monthly*************

                            //************YEARLY*************


                            strQry = " select 1 from  proll_SalaryHeads where SalaryHeadId=" + MainSalaryHeadId + " and IsFBP=1 and FBPType='Yearly'";
                            int IsFBPYearly = SmartOfficePayroll_ExecuteScalarInt(strQry);
                            if (IsFBPYearly == 1)
                            {

                                Decimal CurrentMonthSalarySpentTotalYearly = 0;
                                // Example: a 3-month gap between the year start and
                                // SalaryCalculateFrom and an FBP amount of 1000 store an
                                // entitlement of 3000.
                                int iYearDiffYearly = 0;
                                // Yearly entitlement is the number of months between the salary
                                // start date and the financial year start, times the FBP amount;
                                // it stays 0 when salary starts on or before the year start.
                                if (EmployeeDetails.SalaryCalculateFrom > extFinStartYear)
                                {
                                    iYearDiffYearly = CommonFunction.DateDiff_int(DateInterval.Month, extFinStartYear.ToString("yyyy-MM-dd"), EmployeeDetails.SalaryCalculateFrom.ToString("yyyy-MM-dd"));
                                }
                                CurrentMonthSalarySpentTotalYearly = iYearDiffYearly * MaximumDeductionAmount;

                                strQry = " select 1  from PRoll_EmployeeFBPYearly where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and FinancialYear=" + finyear.ToString();
                                // Same existence check as in the Monthly block, but here the
                                // update branch is taken when the row exists.
                                int n07 = SmartOfficePayroll_ExecuteScalarInt(strQry);
                                if (n07 == 1)
                                    strQry = "update PRoll_EmployeeFBPYearly set YearlyTotalEntitlement=" + CurrentMonthSalarySpentTotalYearly.ToString()
                                        + "   where SalaryHeadId=" + MainSalaryHeadId + " and EmployeeId=" + EmployeeId + " and FinancialYear=" + finyear.ToString();
                                else
                                    strQry = " insert into PRoll_EmployeeFBPYearly(EmployeeId,SalaryHeadId,YearlyTotalEntitlement,YearlyTotalAmount,FinancialYear) " +
                                                      "  values(" + EmployeeId + "," + MainSalaryHeadId + "," + CurrentMonthSalarySpentTotalYearly.ToString() + "," + 0.ToString() + "," + finyear.ToString() + ")";
                                // The insert sets YearlyTotalAmount to 0, while the update changes
                                // only YearlyTotalEntitlement, so an amount already recorded for
                                // the year is kept.
                                SmartOfficePayroll_ExecuteNonQuery(strQry);

                            }


                        }

                        // Non-Manual heads take the entered amount for this month.
                        var variable_formonthlyrate = dtHeadsMonthlyRate.Select("SalaryHeadId=" + MainSalaryHeadId + " and CalcType<>'Manual'").FirstOrDefault();
                        // A head absent from the structure, or present as Manual without
                        // carry-forward, reaches the else branch and gets no rate row from this
                        // call.
                        if (variable_formonthlyrate != null)
                        {



                            strQry = "delete from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails "
                                             + " where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and SalaryMonthYear=#" + SalarymonthYear + "#";
                            // Deleting on the exact date before inserting keeps one rate row per
                            // employee, head and month date.
                            SmartOfficePayroll_ExecuteNonQuery(strQry);

                            // Round-figure categories store Convert.ToInt32 of the amount, which
                            // rounds to the nearest integer with ties to even. Example: 1500.5
                            // becomes 1500, 1501.5 becomes 1502.
                            if (IsRoundFigureSalaryHeadAmount)
                                strQry = "INSERT INTO PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails (EmployeeId, SalaryMonthYear, SalaryHeadId, SalaryHeadAmount) " +
                               "SELECT " + EmployeeId + ", '" + SalarymonthYear + "', " + MainSalaryHeadId + "," + Convert.ToInt32(amount).ToString();
                            else
                                strQry = "INSERT INTO PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails (EmployeeId, SalaryMonthYear, SalaryHeadId, SalaryHeadAmount) " +
                               "SELECT " + EmployeeId + ", '" + SalarymonthYear + "', " + MainSalaryHeadId + "," + amount.ToString();

                            SmartOfficePayroll_ExecuteNonQuery(strQry);

                        }
                        else
                        {

                            // Manual heads marked to carry forward take last month's rate instead
                            // of the entered one; Manual heads without that flag are not written
                            // here.
                            var variable_formonthlyrate_manual = dtHeadsMonthlyRate.Select("SalaryHeadId=" + MainSalaryHeadId + " and CalcType='Manual' and IsCarryForwardValueNextMonth=1").FirstOrDefault();
                            if (variable_formonthlyrate_manual != null)
                            {

                                strQry = "delete from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails "
                                 + " where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and SalaryMonthYear=#" + SalarymonthYear + "#";
                                // Only this month's row is removed; last month's row, read next,
                                // is left as it is.
                                SmartOfficePayroll_ExecuteNonQuery(strQry);


                                Decimal PrevMonthAmount = 0;
                                // The existence check that follows settles the no-row case,
                                // whatever this scalar read returns when nothing matches.
                                strQry = "select top 1 isnull(SalaryHeadAmount,0) from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails " +
                                        " where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and SalaryMonthYear=#" + currDate.AddMonths(-1).ToString("yyyy-MM-dd") + "#";
                                // The match is on the exact date one month back, so the previous
                                // rate is found only when it is stored under that date.
                                PrevMonthAmount = SmartOfficePayroll_ExecuteScalarDecimal(strQry);

                                // A negative previous rate is floored at 0.
                                if (PrevMonthAmount < 0)
                                    PrevMonthAmount = 0;

                                strQry = "select 1 from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails "
                                     + "  where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and SalaryMonthYear=#" + currDate.AddMonths(-1).ToString("yyyy-MM-dd") + "#";
                                EmpExists = SmartOfficePayroll_ExecuteScalarInt(strQry);
                                // With no row for last month, the entered amount is used.
                                if (EmpExists == 0)
                                    PrevMonthAmount = amount; //Same amount

                                // Callers can pass false to force the entered amount over last
                                // month's rate.
                                if (TakePreValue == false)
                                    PrevMonthAmount = amount;


                                // Example: last month 1200 and entered 1500 store 1200 when
                                // TakePreValue is true and 1500 when it is false; with no row for
                                // last month 1500 is stored; a last month of -50 stores 0.
                                if (IsRoundFigureSalaryHeadAmount)
                                    strQry = "INSERT INTO PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails (EmployeeId, SalaryMonthYear,SalaryHeadId, SalaryHeadAmount)  SELECT " + EmployeeId + ",'" + SalarymonthYear + "'," + MainSalaryHeadId + "," + Convert.ToInt32(PrevMonthAmount).ToString();
                                else
                                    strQry = "INSERT INTO PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails (EmployeeId, SalaryMonthYear,SalaryHeadId, SalaryHeadAmount)  SELECT " + EmployeeId + ",'" + SalarymonthYear + "'," + MainSalaryHeadId + "," + PrevMonthAmount.ToString();

                                SmartOfficePayroll_ExecuteNonQuery(strQry);
                            }





                        }








                    }


                    // Incremented outside the blank-id check so a skipped empty id still consumes
                    // its amount slot.
                    count = count + 1;


                }
                //<------End Readjustment Heads------>


            }
            finally
            {
                // The connection is closed even when a parse or query fails partway; rows already
                // changed before the failure stay changed.
                CloseConnection();
            }
        }

        /// <summary>
        /// Current-month variant: every delete covers the whole month from the salary month to its
        /// last day, and every head in the list gets the entered amount, whatever its CalcType.
        /// </summary>
        private void PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsAssignSalaryHeadsCurrentMonthInsert(string EmployeeId, string SalarymonthYear, string MainSalaryHeadIds, string MainSalaryHeadAmounts)
        {
            try
            {

                // Same normalisation as the exact-month writer; the parsed date is also the lower
                // bound of every month range below.
                EmployeeId = ToIdValue(EmployeeId);
                SalarymonthYear = ToDateValue(SalarymonthYear);
                MainSalaryHeadIds = ToIdList(MainSalaryHeadIds);

                OpenConnection();
                // The flag is backfilled for every category before it is read, so a null never
                // reaches the bool read; a category without a setting is treated as round-figure.
                string strQry = "Update categories set IsRoundFigureSalaryHeadAmount=1 where IsRoundFigureSalaryHeadAmount is null";
                SmartOfficePayroll_ExecuteNonQuery(strQry);

                strQry = "Select CategoryId from Employees where EmployeeId=" + EmployeeId;
                int CategoryId = SmartOfficePayroll_ExecuteScalarInt(strQry);
                strQry = "Select IsRoundFigureSalaryHeadAmount from categories where CategoryId=" + CategoryId.ToString();
                // As in the exact-month writer, the flag changes only how rate rows are written,
                // and FBP amounts go in unrounded.
                bool IsRoundFigureSalaryHeadAmount = SmartOfficePayroll_ExecuteScalarBool(strQry);

                //<------Start Readjustment Heads------>

                DateTime currDate = Convert.ToDateTime(SalarymonthYear);
                int finyear = 0;
                string stdate = CommonFunction.GetFinancialYearBeginDateByYear(currDate.Year);
                string enddate = CommonFunction.GetFinancialYearEndYearDateByYear(currDate.Year);
                int iDiff = 0;

                finyear = currDate.Year;
                // Last day of the salary month, used as the upper bound of the month range in the
                // deletes.
                string EndDate = currDate.ToString("yyyy-MM") + "-" + DateTime.DaysInMonth(currDate.Year, currDate.Month).ToString();
                iDiff = CommonFunction.DateDiff_int(DateInterval.Month, SalarymonthYear, enddate);

                if (currDate.Month <= 3)
                {
                    finyear = currDate.Year - 1;
                    stdate = CommonFunction.GetFinancialYearBeginDateByYear(finyear);
                    enddate = CommonFunction.GetFinancialYearEndDateByYear(finyear);
                }

                // The financial year start that the Yearly FBP month count is measured from.
                DateTime extFinStartYear = Convert.ToDateTime(stdate).Date;
                DateTime extFinEndYear = Convert.ToDateTime(enddate).Date;

                EmployeeManagement objEmployeeMgt = new EmployeeManagement();
                Employee EmployeeDetails = objEmployeeMgt.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

                strQry = "";

                System.Data.DataTable dtHeadsNo = GetSalaryStructureHeadsDataTable(EmployeeDetails.SalaryStructureId, SalarymonthYear, true);
                // A retired or leaving employee loses every rate and FBP month row dated within
                // the salary month range, for all heads.
                if (EmployeeDetails.DOR < Convert.ToDateTime(SalarymonthYear) || EmployeeDetails.TentativeLeavingDate < Convert.ToDateTime(SalarymonthYear))
                {
                    strQry = "delete from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails "
                                       + " where EmployeeId=" + EmployeeId + " and   SalaryMonthYear between #" + SalarymonthYear + "# and #" + EndDate + "#";
                    SmartOfficePayroll_ExecuteNonQuery(strQry);

                    strQry = "delete from PRoll_EmployeeFBPMonthWise "
                                     + " where EmployeeId=" + EmployeeId + " and   SalaryMonthYear between #" + SalarymonthYear + "# and #" + EndDate + "#";
                    SmartOfficePayroll_ExecuteNonQuery(strQry);
                }
                System.Data.DataTable dtHeadsMonthlyRate = new System.Data.DataTable();
                dtHeadsMonthlyRate = GetSalaryStructureHeadsDataTable(EmployeeDetails.SalaryStructureId, SalarymonthYear, true);
                int count = 0;

                foreach (String MainSalaryHeadId in MainSalaryHeadIds.Split(','))
                {
                    if (!string.IsNullOrWhiteSpace(MainSalaryHeadId))
                    {
                        // Parsed before any per-head delete, so a malformed amount throws before
                        // this head's rows are touched; heads earlier in the list stay written.
                        Decimal amount = Convert.ToDecimal(MainSalaryHeadAmounts.Split(',')[count]);
                        //--------Start
                        if (EmployeeDetails.SalaryCalculateFrom < Convert.ToDateTime(SalarymonthYear))
                        {

                            strQry = "delete from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails "
                           + " where EmployeeId=" + EmployeeId + " and   SalaryMonthYear between #" + SalarymonthYear + "# and #" + EndDate + "# and SalaryHeadId=" + MainSalaryHeadId;
                            SmartOfficePayroll_ExecuteNonQuery(strQry);

                        }


                        //--------End


                        Decimal BalEntitlement = (iDiff) * amount;


                        Decimal PreviousFBPPaidAmount = 0;
                        strQry = @"select SUM(FBPAmount) from PRoll_EmployeeFBPMonthWise "
                                                 + " where SalaryMonthYear  between   #" + stdate + "# and  #" + currDate.AddMonths(-1).ToString("yyyy-MM-dd") + "#" +
                                                 " and EmployeeId=" + EmployeeId +
                                                 " and SalaryHeadId=" + MainSalaryHeadId;

                        PreviousFBPPaidAmount = SmartOfficePayroll_ExecuteScalarDecimal(strQry);
                        BalEntitlement = BalEntitlement + PreviousFBPPaidAmount;


                        strQry = @" select 1 from PRoll_SalaryHeads " +
                        " where SalaryHeadId=" + MainSalaryHeadId + @" and IsFBP='true' " +
                        " and (ApplicableDesignation='0' or ApplicableDesignation like '%" + (EmployeeDetails.Designation ?? "").Replace("'", "''") + "%')";
                        int EmpExists = SmartOfficePayroll_ExecuteScalarInt(strQry);
                        // Heads that fail the IsFBP or designation test skip straight to the rate
                        // rewrite at the end of the loop.
                        if (EmpExists == 1)
                        {
                            var variable = dtHeadsNo.Select("SalaryHeadId=" + MainSalaryHeadId).FirstOrDefault();
                            Decimal Deductable = 0;
                            int TDSExemptionReferenceId = 0;
                            if (variable != null)
                            {
                                Deductable = Convert.ToDecimal(variable["NonTaxableUpperLimit"]);
                                TDSExemptionReferenceId = Convert.ToInt16(variable["TDSExemptionReferenceId"]);
                            }

                            Decimal MaximumDeductionAmount = amount;
                            int LTABlockId = 0;

                            if (TDSExemptionReferenceId == 15)
                            {
                                int iYear = currDate.Year;
                                strQry = " select LTABlockId from PRoll_LTABlockYears where " + iYear.ToString() + " between BlockFromYear and  BlockToYear";
                                LTABlockId = SmartOfficePayroll_ExecuteScalarInt(strQry);
                            }



                            if (Deductable > 0)
                                MaximumDeductionAmount = Deductable;

                            var Manual_variable = dtHeadsNo.Select("SalaryHeadId=" + MainSalaryHeadId).FirstOrDefault();
                            if (Manual_variable != null)
                            {
                                if (Manual_variable["CalcType"].ToString() == "Manual")
                                {
                                    MaximumDeductionAmount = amount;
                                    // As in the other variant, the cap applies only when a
                                    // limit is set.
                                    if (MaximumDeductionAmount > Deductable && Deductable > 0)
                                        MaximumDeductionAmount = Deductable;

                                }
                            }







                            //************Monthly*************

                            strQry = " delete from PRoll_EmployeeFBPMonthWise where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and SalaryMonthYear between #" + SalarymonthYear + "# and #" + EndDate + "#";
                            // Removes every FBP month row of this head dated inside the salary
                            // month, after which one row is inserted at SalarymonthYear.
                            SmartOfficePayroll_ExecuteNonQuery(strQry);

                            strQry = "insert into PRoll_EmployeeFBPMonthWise(EmployeeId,LTABlockId,SalaryHeadId,SalaryMonthYear,FBPAmount) " +
                                    "values( " + EmployeeId + " ," + LTABlockId.ToString() + "," + MainSalaryHeadId + ",'" + SalarymonthYear + "'," + MaximumDeductionAmount.ToString() + ")";
                            SmartOfficePayroll_ExecuteNonQuery(strQry);

                            strQry = " select 1 from  proll_SalaryHeads where SalaryHeadId=" + MainSalaryHeadId + " and IsFBP=1 and FBPType='Monthly'";
                            int IsFBP = SmartOfficePayroll_ExecuteScalarInt(strQry);
                            if (IsFBP == 1)
                            {

                                Decimal CurrentMonthSalarySpentTotal = 0;
                                Decimal FinancialYearTotal = 0;



                                strQry = " select sum(SalaryHeadAmount)  from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails " +
                                   "  where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and SalaryMonthYear between #" + stdate + "# and #" + enddate + "#  ";
                                // When the range delete at the top of the loop ran, this month's
                                // rate is missing from the sum; otherwise the existing row is
                                // counted, since the new one is written only at the end of the
                                // iteration.
                                CurrentMonthSalarySpentTotal = SmartOfficePayroll_ExecuteScalarDecimal(strQry);

                                strQry = " select sum(ArrearAmount)  from PRoll_EmployeeArrearAmount" +
                                   "   where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and ArrearEarnedMonth between #" + stdate + "# and #" + enddate + "# ";
                                CurrentMonthSalarySpentTotal = CurrentMonthSalarySpentTotal + SmartOfficePayroll_ExecuteScalarDecimal(strQry);

                                strQry = " select top 1  SalaryMonthYear,SalaryHeadAmount "+
                                    "   from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails " +
                                    "  where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and SalaryMonthYear between #" + stdate + "# and #" + enddate + "#   order by SalaryMonthYear desc";
                                DataTable dtData = new DataTable();
                                SmartOfficePayroll_FillDataTable(strQry, "", dtData);
                                DateTime GetMonth = Convert.ToDateTime("3000-01-01");
                                Decimal SalaryAmount = 0;
                                if (dtData.Rows.Count > 0)
                                {
                                    GetMonth = Convert.ToDateTime(dtData.Rows[0]["SalaryMonthYear"]);
                                    SalaryAmount = Convert.ToDecimal(dtData.Rows[0]["SalaryHeadAmount"]);
                                    // Moved to month end only when a row exists; the 3000-01-01
                                    // default stays and gives a negative gap that is reset to 0.
                                    GetMonth = Convert.ToDateTime(GetMonth.ToString("yyyy-MM") + "-" + DateTime.DaysInMonth(GetMonth.Year, GetMonth.Month).ToString());
                                }
                                int EmpSalaryStaysMonths = 0;


                                EmpSalaryStaysMonths = CommonFunction.DateDiff_int(DateInterval.Month, GetMonth.ToString("yyyy-MM-dd"), enddate);
                                if (EmpSalaryStaysMonths < 0 || EmpSalaryStaysMonths > 12)
                                    EmpSalaryStaysMonths = 0;

                                Decimal FrwdBalanceAmount = 0;
                                FrwdBalanceAmount = SalaryAmount * EmpSalaryStaysMonths;
                                // Gives the same total as the exact-month writer, gathered first
                                // in CurrentMonthSalarySpentTotal.
                                FinancialYearTotal = CurrentMonthSalarySpentTotal + FrwdBalanceAmount;



                                strQry = " select 1  from PRoll_EmployeeFBPMonthly where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and FinancialYear=" + finyear.ToString();
                                int n07 = SmartOfficePayroll_ExecuteScalarInt(strQry);
                                if (n07 != 1)
                                    strQry = " insert into PRoll_EmployeeFBPMonthly(EmployeeId, SalaryHeadId, YearlyTotalEntitlement, YearlyTotalAmount, FinancialYear, Remarks) " +
                                        "values(" + EmployeeId + "," + MainSalaryHeadId + "," + FinancialYearTotal.ToString() + "," + 0.ToString() + "," + finyear.ToString() + ",'')";
                                else
                                    strQry = " update PRoll_EmployeeFBPMonthly set YearlyTotalEntitlement=" + FinancialYearTotal.ToString() +
                                       " where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and FinancialYear=" + finyear.ToString();
                                SmartOfficePayroll_ExecuteNonQuery(strQry);

                            }

                            //************Monthly*************

                            //************YEARLY*************


                            strQry = " select 1 from  proll_SalaryHeads where SalaryHeadId=" + MainSalaryHeadId + " and IsFBP=1 and FBPType='Yearly'";
                            int IsFBPYearly = SmartOfficePayroll_ExecuteScalarInt(strQry);
                            if (IsFBPYearly == 1)
                            {

                                Decimal CurrentMonthSalarySpentTotalYearly = 0;
                                int iYearDiffYearly = 0;
                                // Example: a year start of 2024-04-01 with salary calculated from
                                // 2023-11-01 counts no months, so the entitlement written is 0.
                                if (EmployeeDetails.SalaryCalculateFrom > extFinStartYear)
                                {
                                    iYearDiffYearly = CommonFunction.DateDiff_int(DateInterval.Month, extFinStartYear.ToString("yyyy-MM-dd"), EmployeeDetails.SalaryCalculateFrom.ToString("yyyy-MM-dd"));
                                }
                                CurrentMonthSalarySpentTotalYearly = iYearDiffYearly * MaximumDeductionAmount;

                                strQry = " select 1  from PRoll_EmployeeFBPYearly where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and FinancialYear=" + finyear.ToString();
                                int n07 = SmartOfficePayroll_ExecuteScalarInt(strQry);
                                if (n07 == 1)
                                    strQry = "update PRoll_EmployeeFBPYearly set YearlyTotalEntitlement=" + CurrentMonthSalarySpentTotalYearly.ToString()
                                        + "   where SalaryHeadId=" + MainSalaryHeadId + " and EmployeeId=" + EmployeeId + " and FinancialYear=" + finyear.ToString();
                                else
                                    strQry = " insert into PRoll_EmployeeFBPYearly(EmployeeId,SalaryHeadId,YearlyTotalEntitlement,YearlyTotalAmount,FinancialYear) " +
                                                      "  values(" + EmployeeId + " ," + MainSalaryHeadId + "," + CurrentMonthSalarySpentTotalYearly.ToString() + "," + 0.ToString() + "," + finyear.ToString() + ")";
                                SmartOfficePayroll_ExecuteNonQuery(strQry);

                            }
                        }

                        // Every listed head is rewritten for the month, with no CalcType check and
                        // no carry-forward of last month's rate.
                        strQry = "delete from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails "
                         + " where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and SalaryMonthYear between #" + SalarymonthYear + "# and #" + EndDate + "#";
                        SmartOfficePayroll_ExecuteNonQuery(strQry);

                        // Round-figure categories store the rounded amount; otherwise the decimal
                        // is written as text.
                        if (IsRoundFigureSalaryHeadAmount)
                            strQry = "INSERT INTO PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails (EmployeeId, SalaryMonthYear,SalaryHeadId, SalaryHeadAmount)  SELECT " + EmployeeId + ",'" + SalarymonthYear + "'," + MainSalaryHeadId + "," + Convert.ToInt32(amount).ToString();
                        else
                            strQry = "INSERT INTO PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails (EmployeeId, SalaryMonthYear,SalaryHeadId, SalaryHeadAmount)  SELECT " + EmployeeId + ",'" + SalarymonthYear + "'," + MainSalaryHeadId + "," + amount.ToString();
                        SmartOfficePayroll_ExecuteNonQuery(strQry);



                    }

                    
                    // Advanced once per split entry, blank or not, so each id reads the amount at
                    // its own position: "4,,7" with amounts "100,0,250" gives head 7 the value
                    // 250.
                    count = count + 1;

                }

            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Deduction heads: one row per employee, head and month, replaced with the entered amount.
        /// No rounding and no FBP handling apply.
        /// </summary>
        public void AllotEmployeeTheoriticalFixedDeductionSalaryRateDetailsAssignSalaryHeadsCurrentMonthInsert(string EmployeeId, string SalarymonthYear, string MainSalaryHeadIds, string MainSalaryHeadAmounts)
        {
            try
            {

                // Same normalisation as the earning writers; a bad id or date throws before the
                // connection opens.
                EmployeeId = ToIdValue(EmployeeId);
                SalarymonthYear = ToDateValue(SalarymonthYear);
                MainSalaryHeadIds = ToIdList(MainSalaryHeadIds);

                OpenConnection();
                int count = 0;

                foreach (String MainSalaryHeadId in MainSalaryHeadIds.Split(','))
                {
                    if (!string.IsNullOrWhiteSpace(MainSalaryHeadId))
                    {
                        // Parsed before this head's delete, so a malformed amount leaves its
                        // existing row in place; heads earlier in the list stay written.
                        Decimal amount = Convert.ToDecimal(MainSalaryHeadAmounts.Split(',')[count]);
                        string strQry = "";


                        // Matches the exact month date only, unlike the range deletes of the
                        // current-month earning writer, so a row stored on another day of the
                        // month stays in place.
                        strQry = "delete from PRoll_EmployeeTheoriticalFixedDeductionRates " +
                                "  where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + MainSalaryHeadId + " and SalaryMonthYear=#" + SalarymonthYear + "#";
                        SmartOfficePayroll_ExecuteNonQuery(strQry);


                        strQry = "INSERT INTO PRoll_EmployeeTheoriticalFixedDeductionRates (EmployeeId, SalaryMonthYear,SalaryHeadId, SalaryHeadAmount)  " +
                            "SELECT " + EmployeeId + ",'" + SalarymonthYear + "'," + MainSalaryHeadId + "," + amount.ToString();
                        // Each head is written by its own statement; an exception stops the loop
                        // and passes through the finally block with the earlier heads already
                        // saved.
                        SmartOfficePayroll_ExecuteNonQuery(strQry);
                    }

                    
                    // Advanced for blank ids as well, so amounts stay aligned with head positions.
                    count = count + 1;

                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Returns the structure saved with the processed payroll for that month;
        /// SmartOfficePayroll_ExecuteScalarInt decides the result when that month was not
        /// processed.
        /// </summary>
        public int GetSalaryStructureIdByPayrollProcessMonth(int EmployeeId, string SalarymonthYear)
        {
            // ToDateValue throws FormatException for an unparseable month before the query runs;
            // the integer id needs no normalising.
            string strQry = "select SalaryStructureId from PRoll_EmployeeNetEarnings where   EmployeeId=" + EmployeeId.ToString() + " and  PayrollMonth=#" + ToDateValue(SalarymonthYear) + "#";
            return SmartOfficePayroll_ExecuteScalarInt(strQry);
        }

        /// <summary>
        /// Convert.ToInt32 returns 0 for a null string, so a null id becomes "0"; leading or
        /// trailing spaces are accepted, so " 42 " gives "42".
        /// </summary>
        private static string ToIdValue(string value)
        {
            // Parsing as int and writing it back means only a plain number reaches the SQL text;
            // bad input throws FormatException.
            return Convert.ToInt32(value).ToString();
        }

        /// <summary>
        /// A null string gives DateTime.MinValue and so "0001-01-01"; any time part is dropped, so
        /// 2024-06-15 10:30 becomes 2024-06-15.
        /// </summary>
        private static string ToDateValue(string value)
        {
            // Normalises any parseable date to yyyy-MM-dd for the date literals in the queries.
            return Convert.ToDateTime(value).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Example: "4, 7,,9" becomes "4,7,,9". A null list comes back null, and the callers throw
        /// NullReferenceException when they split or test it.
        /// </summary>
        private static string ToIdList(string values)
        {
            if (values == null)
                return null;
            // Each non-blank id is parsed as an int and rewritten, so only digits reach the SQL
            // lists; blank entries are kept as they are so positions still match the amounts list.
            // A non-numeric id throws FormatException before any query runs.
            return string.Join(",", values.Split(',').Select(s => string.IsNullOrWhiteSpace(s) ? s : Convert.ToInt32(s).ToString()));
        }



    }
}
