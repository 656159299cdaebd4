/*
 * Rebuilds one employee's additional-deduction results for a salary month. It deletes that month's
 * stored rows, reads the configured deductions, and inserts one row for each deduction that has a
 * positive fixed amount or a formula. Formula text has its placeholders replaced by attendance
 * totals, salary head amounts, gross/CTC and service length, and is then evaluated with NCalc. The
 * code reads class fields set elsewhere in the partial class: DOJ, DOR, the attendance counters,
 * objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP, objEmployeesGrossCTCDataTable and
 * PT_AdditionalDeductionId. It writes PTAmount back for later use.
 */
namespace TorroTec.DataAccessLayer
{
    using TorroTec.Models;
    using System;
    using System.Data;
    using System.Linq;
    using System.Linq.Expressions;

    public partial class RecalculatePayrollManagement : DatabaseGlobal
    {
        #region
         /// <summary>
         /// Each configured row takes one of three paths. A positive Amount is inserted as is. A
         /// formula containing Component{ is evaluated once against theoretical fixed rates. Any
         /// other formula is evaluated over the FromMonth..ToMonth range, either as one
         /// TotalEarned{ expression or once per month with the results summed.
         /// </summary>
         private void CalculateAdditionalDeduction(string SalaryMonth, string EmployeeId, DataTable objSalaryStructureHeadsDataTable)
        {
            // Parsing to int and back turns "007" into "7", and throws FormatException on
            // non-numeric input before any SQL is built. The id is then concatenated directly into
            // every query below.
            EmployeeId = Convert.ToInt32(EmployeeId).ToString();
            // The yyyy-MM-dd form goes into #-delimited date literals and is compared with loop
            // dates later. Those comparisons match only when the day parts agree as well.
            SalaryMonth = Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd");
            // Service length between the DOJ and DOR fields, as returned by DateDiff_int. It is
            // computed once and reused by every formula row through the service-completed
            // placeholders.
            int Years = ralroNor.CommonFunction.DateDiff_int(ralroNor.DateInterval.Year, DOJ.ToString("yyyy-MM-dd"), DOR.ToString("yyyy-MM-dd"));
            int months = ralroNor.CommonFunction.DateDiff_int(ralroNor.DateInterval.Month, DOJ.ToString("yyyy-MM-dd"), DOR.ToString("yyyy-MM-dd"));
            // Deleting before inserting makes recalculation repeatable: a second run for the same
            // month replaces rows instead of duplicating them.
            SmartOfficePayroll_ExecuteNonQuery("delete from PRoll_ActualEmployeeAdditionalDeduction where SalaryMonthYear=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId, "");

            Employee objEmployee = new Employee();
            DataTable dt1 = new DataTable();
            string sql1 = "select * from PRoll_EmployeeAdditionalDeductions where PayMonth=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId;
            SmartOfficePayroll_FillDataTable(sql1, "", dt1);
            // Employee details are loaded only when at least one configured deduction exists for
            // the month.
            if (dt1.Rows.Count > 0)
            {
                EmployeeManagement em = new EmployeeManagement();
                objEmployee = em.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
            }

            foreach (DataRow dr in dt1.Rows)
            {
                // Null columns read as 0. A row whose Amount is null and whose FormulaId is null
                // is therefore skipped with no insert.
                decimal amount = dr["Amount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["Amount"]);
                int FormulaId = dr["FormulaId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["FormulaId"]);
                int AdditionalDeductionId = dr["AdditionalDeductionId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["AdditionalDeductionId"]);
                // A positive fixed amount takes precedence over a formula. A zero or negative
                // amount falls through to the formula branch, and with FormulaId 0 as well the row
                // produces nothing.
                if (amount > 0)
                {
                    // The fixed amount keeps its fractional part. The formula paths below convert
                    // their result with Convert.ToInt64, which rounds to the nearest whole number
                    // with ties to even (12.5 gives 12, 13.5 gives 14).
                    sql1 = "insert into PRoll_ActualEmployeeAdditionalDeduction(EmployeeId,AdditionalDeductionId,SalaryMonthYear,Amount) values(" + EmployeeId + "," + AdditionalDeductionId.ToString() + ",'" + SalaryMonth + "'," + amount.ToString() + ")";
                    SmartOfficePayroll_ExecuteNonQuery(sql1, "");
                }
                else if (FormulaId > 0)
                {
                    // A missing start becomes a far-future date, and a missing end the salary
                    // month. With both null, the end is that far-future date too, StartDate
                    // equals EndDate and the range loops run once, for that single far-future
                    // month.
                    string FromMonth = dr["FromMonth"] == DBNull.Value ? "3000-01-01" : Convert.ToDateTime(dr["FromMonth"]).ToString("yyyy-MM-dd");
                    string ToMonth = dr["ToMonth"] == DBNull.Value ? (dr["FromMonth"] == DBNull.Value ? "3000-01-01" : SalaryMonth) : Convert.ToDateTime(dr["ToMonth"]).ToString("yyyy-MM-dd");
                    decimal NoOfArrearSalaryPayDays = 0;
                    decimal PresentDays = 0;
                    decimal SalaryCalendarDays = 0;
                    decimal AbsentDays = 0;
                    decimal PenaltyDays = 0;
                    // Attendance for the salary month only. If several rows exist, their values
                    // are summed into the totals.
                    sql1 = "Select * from PRoll_EmployeeActualPresentDays where EmployeeId=" + EmployeeId + " and SalaryMonthYear = #" + SalaryMonth + "#";
                    DataTable dtpresentdays = new DataTable();
                    SmartOfficePayroll_FillDataTable(sql1, "", dtpresentdays);
                    foreach (DataRow ddr in dtpresentdays.Rows)
                    {
                        NoOfArrearSalaryPayDays += ddr["SalaryPayDays"] == DBNull.Value ? 0 : Convert.ToDecimal(ddr["SalaryPayDays"]);
                        PresentDays += ddr["PresentDays"] == DBNull.Value ? 0 : Convert.ToDecimal(ddr["PresentDays"]);
                        SalaryCalendarDays += ddr["SalaryCalendarDays"] == DBNull.Value ? 0 : Convert.ToDecimal(ddr["SalaryCalendarDays"]);
                        AbsentDays += ddr["AbsentDays"] == DBNull.Value ? 0 : Convert.ToDecimal(ddr["AbsentDays"]);
                        PenaltyDays += ddr["PenaltyDays"] == DBNull.Value ? 0 : Convert.ToDecimal(ddr["PenaltyDays"]);
                    }
                    sql1 = "Select Expression from PRoll_Formula where FormulaId=" + FormulaId.ToString();
                    string formula = SmartOfficePayroll_ExecuteScalarString(sql1, "");
                    // Placeholders are replaced by plain text substitution. For example,
                    // "{TotalPayDays}*100" with 26 pay days becomes "26*100". The closing brace
                    // stops a short name matching inside a longer one, so {ShiftRosterWeeklyOff}
                    // is not found inside {ShiftRosterWeeklyOffSalaryCalendayDays}.
                    formula = formula.Replace("{TotalPayDays}", NoOfArrearSalaryPayDays.ToString());
                    formula = formula.Replace("{TotalPresentDays}", PresentDays.ToString());
                    formula = formula.Replace("{TotalPenaltyDays}", PenaltyDays.ToString());
                    formula = formula.Replace("{TotalSalaryCalendarDays}", SalaryCalendarDays.ToString());
                    formula = formula.Replace("{TotalAbsentDays}", AbsentDays.ToString());
                    // These counters are class fields filled elsewhere, not values computed in
                    // this method.
                    formula = formula.Replace("{ShiftRosterWeeklyOff}", ShiftRosterWeeklyOff.ToString());
                    formula = formula.Replace("{TotalHolidayGroupHolidayCount}", TotalHolidayGroupHolidayCount.ToString());
                    formula = formula.Replace("{TotalLateCountAfterGraceTime}", TotalLateCountAfterGraceTime.ToString());
                    formula = formula.Replace("{TotalMissedPunchCount}", TotalMissedPunchCount.ToString());
                    formula = formula.Replace("{TotalHolidayGroupHolidayCountSalaryCalendar}", TotalHolidayGroupHolidayCountSalaryCalendar.ToString());
                    formula = formula.Replace("{ShiftRosterWeeklyOffSalaryCalendayDays}", ShiftRosterWeeklyOffSalaryCalendayDays.ToString());
                    // checkformula keeps the text after the attendance substitutions. The
                    // per-month loop restores formula from it on every pass, so each month starts
                    // with its Earned{...} placeholders intact.
                    string checkformula = formula;
                    // A blank expression leaves the whole method, so rows after this one in dt1
                    // get no insert.
                    if (string.IsNullOrWhiteSpace(formula))
                        return;
                    // The Component path uses theoretical fixed rates for the salary month only.
                    // It evaluates once, inserts, and the continue skips the range logic below.
                    if (checkformula.Contains("Component{"))
                    {
                        sql1 = "select SalaryHeadAmount,SalaryHeadName,proll_SalaryHeads.SalaryHeadId from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails inner join proll_SalaryHeads on PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId=proll_SalaryHeads.SalaryHeadId where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "#";
                        DataTable dtsh = new DataTable();
                        SmartOfficePayroll_FillDataTable(sql1, "", dtsh);
                        foreach (DataRow sdr in dtsh.Rows)
                        {
                            // For example, "Component{Basic}*12/100" with a Basic amount of 20000
                            // becomes "20000*12/100", which evaluates to 2400. A null
                            // SalaryHeadAmount makes Convert.ToDecimal throw InvalidCastException.
                            string Name = "Component{" + sdr["SalaryHeadName"].ToString() + "}";
                            decimal Value = Convert.ToDecimal(sdr["SalaryHeadAmount"]);
                            formula = formula.Replace(Name, Value.ToString());
                        }
                        decimal GrossSalary = 0, CTC = 0;
                        // Fetches the latest gross/CTC row effective on or before the salary month
                        // into the shared table. When no row exists, both values stay 0.
                        sql1 = "select top 1 GrossSalary,CTC from EmployeesGrossCTC where #" + SalaryMonth + "#>=EffectiveFrom and EmployeeId=" + EmployeeId + " order by EffectiveFrom desc";
                        SmartOfficePayroll_FillDataTable(sql1, "", objEmployeesGrossCTCDataTable);
                        if (objEmployeesGrossCTCDataTable.Rows.Count > 0)
                        {
                            GrossSalary = Convert.ToDecimal(objEmployeesGrossCTCDataTable.Rows[0]["GrossSalary"]);
                            CTC = Convert.ToDecimal(objEmployeesGrossCTCDataTable.Rows[0]["CTC"]);
                        }
                        formula = formula.Replace("{Gross Salary}", GrossSalary.ToString());
                        formula = formula.Replace("{CTC}", CTC.ToString());
                        formula = formula.Replace("{No Of Years Service Completed}", Years.ToString());
                        formula = formula.Replace("{No Of Months Service Completed}", months.ToString());
                        // SalaryCalendayDays is the class field, not the local SalaryCalendarDays
                        // total built above.
                        formula = formula.Replace("{Salary Calendar Days}", SalaryCalendayDays.ToString());
                        NCalc.Expression ee = new NCalc.Expression(formula);
                        object EvaluatedValue = ee.Evaluate();
                        // Convert.ToDecimal accepts whichever numeric type NCalc returns, such as
                        // an int or a double.
                        decimal tt = Convert.ToDecimal(EvaluatedValue);
                        sql1 = "insert into PRoll_ActualEmployeeAdditionalDeduction(EmployeeId,AdditionalDeductionId,SalaryMonthYear,Amount) values(" + EmployeeId + "," + AdditionalDeductionId.ToString() + ",'" + SalaryMonth + "'," + Convert.ToInt64(tt).ToString() + ")";
                        SmartOfficePayroll_ExecuteNonQuery(sql1, "");
                        // Storing PTAmount lets a later TotalEarned formula take the current
                        // month's PT value when that head has no earning row.
                        if (AdditionalDeductionId == PT_AdditionalDeductionId)
                            PTAmount = Convert.ToDecimal(tt);

                        continue;
                    }
                    #region TotalEarned
                    // Collects the formula result, from one TotalEarned evaluation or from the sum
                    // of the per-month evaluations. This total is what gets inserted.
                    decimal tatalearned = 0;
                    DateTime StartDate = Convert.ToDateTime(FromMonth).Date;
                    DateTime EndDate = Convert.ToDateTime(ToMonth).Date;
                    decimal TotalPTGrossAmount = 0, TotalPTAmount = 0;
                    // For every salary head, sums its amount over each month in the range and
                    // substitutes that sum for TotalEarned{HeadName}.
                    if (checkformula.Contains("TotalEarned{"))
                    {
                        sql1 = "select * from proll_SalaryHeads";
                        DataTable dtsh2 = new DataTable();
                        SmartOfficePayroll_FillDataTable(sql1, "", dtsh2);
                        foreach (DataRow sdr2 in dtsh2.Rows)
                        {
                            // Reset for each head, because the month loop below leaves StartDate
                            // past EndDate.
                            StartDate = Convert.ToDateTime(FromMonth).Date;
                            EndDate = Convert.ToDateTime(ToMonth).Date;
                            TotalPTGrossAmount = 0; TotalPTAmount = 0;
                            decimal TotalValue = 0;
                            string SalaryHeadId = sdr2["SalaryHeadId"].ToString();
                            string SalaryHeadName = sdr2["SalaryHeadName"].ToString();

                            // Steps one calendar month at a time, inclusive of both ends. A range
                            // from April to June runs three times, and a StartDate after EndDate
                            // runs zero times.
                            for (; StartDate <= EndDate; StartDate = StartDate.AddMonths(1))
                            {
                                // The salary month being recalculated comes from the in-memory
                                // earnings table. Every other month is read from the stored actual
                                // earnings.
                                if (Convert.ToDateTime(SalaryMonth).Date != StartDate.Date)
                                {
                                    sql1 = "select SalaryHeadAmount from PRoll_EmployeeActualEarningSalaryHeads where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + StartDate.ToString("yyyy-MM-dd") + "# and SalaryHeadId=" + SalaryHeadId;
                                    // The head named PT is read from the PF/ESI/PT deductions
                                    // table rather than from the earnings table.
                                    if (SalaryHeadName == "PT")
                                        sql1 = "select PTAmount from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + StartDate.ToString("yyyy-MM-dd") + "#";
                                    decimal vv = SmartOfficePayroll_ExecuteScalarDecimal(sql1, "");
                                    TotalValue += vv;
                                }
                                else
                                {
                                    // DataTable.Select filters the in-memory rows by head id.
                                    // FirstOrDefault yields null when the head has no row for this
                                    // month.
                                    DataRow ss = objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Select("SalaryHeadId=" + SalaryHeadId).FirstOrDefault();
                                    decimal HeadAmount = 0;
                                    if (ss != null)
                                        HeadAmount = Convert.ToDecimal(ss["ActualEarningAmount"]);
                                    else if (SalaryHeadName == "PT")
                                        HeadAmount = PTAmount;
                                    TotalValue += HeadAmount;
                                }
                                // PT gross is summed for every month in the range. PT amount is
                                // summed for every month except the last; over three months that
                                // is gross for all three and PT for the first two.
                                sql1 = "Select PTGrossAmount from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + EmployeeId + " and SalaryMonthYear = #" + StartDate.ToString("yyyy-MM-dd") + "#";
                                decimal pt1 = SmartOfficePayroll_ExecuteScalarDecimal(sql1, "");
                                TotalPTGrossAmount += pt1;
                                if (StartDate.Date != EndDate.Date)
                                {

                                    sql1 = "Select PTAmount from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + EmployeeId + " and SalaryMonthYear = #" + StartDate.ToString("yyyy-MM-dd") + "#";
                                    decimal pt2 = SmartOfficePayroll_ExecuteScalarDecimal(sql1, "");
                                    TotalPTAmount += pt2;
                                }
                            }
                            // The head's total replaces TotalEarned{HeadName} right after that
                            // head's loop. For example, Basic of 10000 in each of three months
                            // gives 30000.
                            SalaryHeadName = "TotalEarned{" + SalaryHeadName + "}";
                            formula = formula.Replace(SalaryHeadName, TotalValue.ToString());
                        }
                        // These totals were rebuilt on each head's pass from the same per-month
                        // queries, so they hold the same values whichever head came last. With no
                        // salary heads, they stay 0.
                        formula = formula.Replace("{TotalPTGrossamount}", TotalPTGrossAmount.ToString());
                        formula = formula.Replace("{TotalEarned{PT}}", TotalPTAmount.ToString());
                        writelog("Additional Deduction Formula Total Earned - " + formula);
                        // The TotalEarned expression is evaluated once over the whole range and
                        // added to tatalearned.
                        NCalc.Expression ee = new NCalc.Expression(formula);
                        object EvaluatedValue = ee.Evaluate();
                        decimal tt2 = Convert.ToDecimal(EvaluatedValue);
                        tatalearned += Convert.ToDecimal(EvaluatedValue);
                    }
                    #endregion
                    TotalPTGrossAmount = 0; TotalPTAmount = 0;
                    // The per-month path evaluates the formula separately for each month in the
                    // range and adds up the results.
                    if (!checkformula.Contains("TotalEarned{"))
                    {
                        StartDate = Convert.ToDateTime(FromMonth).Date;
                        EndDate = Convert.ToDateTime(ToMonth).Date;
                        for (; StartDate <= EndDate; StartDate = StartDate.AddMonths(1))
                        {
                            formula = checkformula;
                            sql1 = "select SalaryHeadAmount,SalaryHeadName,proll_SalaryHeads.SalaryHeadId from PRoll_EmployeeActualEarningSalaryHeads inner join proll_SalaryHeads on PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId=proll_SalaryHeads.SalaryHeadId where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + StartDate.ToString("yyyy-MM-dd") + "#";
                            DataTable dtsh = new DataTable();
                            SmartOfficePayroll_FillDataTable(sql1, "", dtsh);
                            sql1 = "Select * from PRoll_EmployeeActualPresentDays where EmployeeId=" + EmployeeId + " and SalaryMonthYear =#" + StartDate.ToString("yyyy-MM-dd") + "#";
                            DataTable dt2 = new DataTable();
                            SmartOfficePayroll_FillDataTable(sql1, "", dt2);
                            // Past months use the stored earnings joined to head names. The salary
                            // month uses the in-memory table and looks up each head name by id.
                            if (Convert.ToDateTime(SalaryMonth).Date != StartDate.Date)
                            {
                                foreach (DataRow sdr in dtsh.Rows)
                                {
                                    string Name = "Earned{" + sdr["SalaryHeadName"].ToString() + "}";
                                    decimal Value = Convert.ToDecimal(sdr["SalaryHeadAmount"]);
                                    formula = formula.Replace(Name, Value.ToString());
                                }
                            }
                            else
                            {

                                foreach (DataRow sdr in objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows)
                                {
                                    string SalaryHeadId = sdr["SalaryHeadId"].ToString();
                                    SalaryHeadManagement shm = new SalaryHeadManagement();
                                    // Convert.ToInt16 throws OverflowException for head ids above
                                    // 32767.
                                    string Name = shm.GetSalaryHeadNameBySalaryHeadId(Convert.ToInt16(SalaryHeadId));
                                    Name = "Earned{" + Name + "}";
                                    decimal Value = Convert.ToDecimal(sdr["ActualEarningAmount"]);
                                    formula = formula.Replace(Name, Value.ToString());
                                }
                            }
                            // Only the first attendance row for the month is used. Bare names such
                            // as AbsentDays are replaced here, which also overwrites the outer
                            // totals, so after the loop they hold the last month's values.
                            if (dt2.Rows.Count > 0)
                            {
                                DataRow dr1 = dt2.Rows[0];
                                decimal SalaryPayDays = dr1["SalaryPayDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["SalaryPayDays"]);
                                AbsentDays = dr1["AbsentDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["AbsentDays"]);
                                PresentDays = dr1["PresentDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["PresentDays"]);
                                SalaryCalendarDays = dr1["SalaryCalendarDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["SalaryCalendarDays"]);
                                formula = formula.Replace("SalaryPayDays", SalaryPayDays.ToString());
                                formula = formula.Replace("AbsentDays", AbsentDays.ToString());
                                formula = formula.Replace("PresentDays", PresentDays.ToString());
                                formula = formula.Replace("SalaryCalendarDays", SalaryCalendarDays.ToString());
                            }
                            decimal GrossSalary = 0, CTC = 0;
                            // Gross and CTC are taken as effective at the salary month, not at the
                            // month being looped, so every month in the range uses the same
                            // figures.
                            sql1 = "select top 1 GrossSalary,CTC from EmployeesGrossCTC where #" + SalaryMonth + "#>=EffectiveFrom and EmployeeId=" + EmployeeId + " order by EffectiveFrom desc";
                            SmartOfficePayroll_FillDataTable(sql1, "", objEmployeesGrossCTCDataTable);
                            if (objEmployeesGrossCTCDataTable.Rows.Count > 0)
                            {
                                GrossSalary = Convert.ToDecimal(objEmployeesGrossCTCDataTable.Rows[0]["GrossSalary"]);
                                CTC = Convert.ToDecimal(objEmployeesGrossCTCDataTable.Rows[0]["CTC"]);
                            }
                            formula = formula.Replace("{Salary Calendar Days}", SalaryCalendayDays.ToString());
                            formula = formula.Replace("{Gross Salary}", GrossSalary.ToString());
                            formula = formula.Replace("{CTC}", CTC.ToString());
                            formula = formula.Replace("{CTC}", CTC.ToString());
                            formula = formula.Replace("{No Of Years Service Completed}", Years.ToString());
                            formula = formula.Replace("{No Of Months Service Completed}", months.ToString());
                            // A month counts only when every Earned{ and Component{ placeholder
                            // was resolved. If a head in the formula has no stored earning for the
                            // middle of three months, only the other two months add to the total.
                            if (!formula.Contains("Earned{") && !formula.Contains("Component{"))
                            {
                                writelog("Additional Deduction Formula - " + formula);
                                NCalc.Expression ee = new NCalc.Expression(formula);
                                object EvaluatedValue = ee.Evaluate();
                                decimal tt = Convert.ToDecimal(EvaluatedValue);
                                tatalearned += Convert.ToDecimal(EvaluatedValue);
                            }
                            sql1 = "Select PTGrossAmount from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + EmployeeId + " and SalaryMonthYear = #" + StartDate.ToString("yyyy-MM-dd") + "#";
                            decimal pt1 = SmartOfficePayroll_ExecuteScalarDecimal(sql1, "");
                            TotalPTGrossAmount += pt1;
                            if (StartDate.Date != EndDate.Date)
                            {

                                sql1 = "Select PTAmount from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + EmployeeId + " and SalaryMonthYear = #" + StartDate.ToString("yyyy-MM-dd") + "#";
                                decimal pt2 = SmartOfficePayroll_ExecuteScalarDecimal(sql1, "");
                                TotalPTAmount += pt2;
                            }
                        }
                    }
                    // One row per formula deduction, holding the rounded total. If no month was
                    // evaluated, 0 is inserted.
                    sql1 = "insert into PRoll_ActualEmployeeAdditionalDeduction(EmployeeId,AdditionalDeductionId,SalaryMonthYear,Amount) values(" + EmployeeId + "," + AdditionalDeductionId.ToString() + ",'" + SalaryMonth + "'," + Convert.ToInt64(tatalearned).ToString() + ")";
                    SmartOfficePayroll_ExecuteNonQuery(sql1, "");
                    // Makes the PT deduction's total available to later rows through the shared
                    // PTAmount field.
                    if (AdditionalDeductionId == PT_AdditionalDeductionId)
                        PTAmount = Convert.ToDecimal(tatalearned);
                }
            }
        }
        #endregion
    }
}
