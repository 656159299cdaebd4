/*
 * Builds payroll figures for one employee by turning stored formula text into numbers and by
 * writing tax-related rows. The two formula methods load an expression from PRoll_Formula, replace
 * its brace-delimited placeholders with attendance sums, salary-head amounts and class fields, and
 * evaluate the result with NCalc. CalculateFBPAtEnd works out the remaining taxable amount of FBP
 * heads and adds it to TotalannualIncomeas. For some heads it also appends a row to the shared
 * objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP table, which both formula methods read.
 * CalculateHRA deletes and then rewrites the month-by-month HRA rows and the yearly summary for
 * the financial year, and leaves the running total in EligibleHRAExemption.
 */
#region Using Directives

using System;
using System.Data;
using System.Linq;
using NCalc;
using System.Web;

#endregion

namespace TorroTec.DataAccessLayer
{
    public partial class RecalculatePayrollManagement : DatabaseGlobal
    {
        /// <summary>
        /// Evaluates a PT formula over the months from FromDate to ToDate rather than over a single
        /// month. Attendance totals, calendar days, PT gross, PT amounts and per-head earnings are
        /// all summed across that range before substitution. SalaryMonth marks the month still
        /// being processed, whose earnings come from the in-memory table instead of the database. A
        /// negative evaluated result is returned as 0.
        /// </summary>
        private decimal CalculatePTFormulaValue(string FormulaId, string SalaryMonth, string EmployeeId, string FromDate, string ToDate)
        {
            // Each total starts at zero, so a range with no attendance rows substitutes 0 for
            // every attendance placeholder.
            decimal TotalPayDays = 0;
            decimal TotalPresentDays = 0;
            decimal TotalSalaryCalenderDays = 0;
            decimal TotalAbsentDays = 0;
            decimal TotalPenaltyDays = 0;
            int TotalLateByMins = 0;
            int TotalEarlyByMins = 0;
            // The employee id and both dates are spliced into the query text, with the dates
            // between # marks. FromDate and ToDate must therefore be text that both the query and
            // Convert.ToDateTime accept, and EmployeeId must be numeric text.
            string sql = @"Select * from PRoll_EmployeeActualPresentDays where EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + FromDate + "# and #" + ToDate + "#";
            DataTable objtmpPRoll_FormulaDataTable = new DataTable();
            SmartOfficePayroll_FillDataTable(sql, "", objtmpPRoll_FormulaDataTable, "");
            foreach (DataRow dr in objtmpPRoll_FormulaDataTable.Rows)
            {
                // A DBNull column counts as 0, so a partly filled row still adds its other
                // columns.
                TotalPayDays += (dr["SalaryPayDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["SalaryPayDays"]));
                TotalPresentDays += (dr["PresentDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PresentDays"]));
                TotalSalaryCalenderDays += (dr["SalaryCalendarDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["SalaryCalendarDays"]));
                TotalAbsentDays += (dr["AbsentDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["AbsentDays"]));
                TotalPenaltyDays += (dr["PenaltyDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PenaltyDays"]));
                // Minute totals go through Convert.ToInt16, so a stored value above 32767 throws
                // an OverflowException instead of being added.
                TotalLateByMins += (dr["TotalLateByMins"] != DBNull.Value ? Convert.ToInt16(dr["TotalLateByMins"]) : 0);
                TotalEarlyByMins += (dr["TotalEarlyByMins"] != DBNull.Value ? Convert.ToInt16(dr["TotalEarlyByMins"]) : 0);
            }
            decimal TotalActualSalaryCalendarDays = 0;
            // Only the date part is kept so the loop compares whole days; the cursor steps one
            // month at a time from FromDate and stops once it passes ToDate.
            DateTime dt = Convert.ToDateTime(FromDate).Date;
            DateTime dt1 = Convert.ToDateTime(ToDate).Date;
            decimal TotalGrossAmt = 0;
            decimal TotalPTAmt = 0;
            // Each iteration adds that month's salary calendar days and PT gross. For a ToDate two
            // months after FromDate, the loop visits three months and adds three gross amounts.
            while (dt <= dt1)
            {
                PRoll_MonthManagement objPRoll_MonthManagement = new PRoll_MonthManagement();
                decimal tmpSalaryCalendarDays = objPRoll_MonthManagement.GetSalaryCalendayDaysByPayrollmonth(dt.ToString("yyyy-MM-d"));
                TotalActualSalaryCalendarDays += tmpSalaryCalendarDays;
                sql = @"Select PTGrossAmount from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + EmployeeId + " and SalaryMonthYear = #" + dt.ToString("yyyy-MM-dd") + "#";
                decimal PTGrossAmount = SmartOfficePayroll_ExecuteScalarDecimal(sql, "");
                TotalGrossAmt += PTGrossAmount;
                decimal PTAmount = 0;
                // PT amount is skipped for the month equal to ToDate, so in the three-month case
                // above only the first two months enter TotalPTAmt. If stepping by months never
                // lands exactly on ToDate, every visited month contributes.
                if (dt.Date != dt1.Date)
                {
                    sql = @"Select PTAmount from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + EmployeeId + " and SalaryMonthYear = #" + dt.ToString("yyyy-MM-dd") + "#";
                    PTAmount = SmartOfficePayroll_ExecuteScalarDecimal(sql, "");
                    TotalPTAmt += PTAmount;
                }
                writelog(dt.ToString("MMM-yyyy") + " -- > PTGrossamount " + PTGrossAmount.ToString() + " and PTAmount-->" + PTAmount.ToString());
                dt = dt.AddMonths(1);
            }
            writelog("TotalPTGrossamount-->" + TotalGrossAmt.ToString());
            writelog("TotalEarnedPTAmount -->" + TotalPTAmt.ToString());
            // The formula text is fetched only after all totals are known. Placeholders are then
            // swapped in by plain string replacement, and any placeholder not matched here stays
            // in the text passed to NCalc.
            sql = @"Select Expression from PRoll_Formula where FormulaId=" + FormulaId;
            string Expression = SmartOfficePayroll_ExecuteScalarString(sql, "");
            Expression = Expression.Replace("{TotalPayDays}", TotalPayDays.ToString());
            Expression = Expression.Replace("{TotalPresentDays}", TotalPresentDays.ToString());
            Expression = Expression.Replace("{TotalPenaltyDays}", TotalPenaltyDays.ToString());
            Expression = Expression.Replace("{TotalSalaryCalendarDays}", TotalSalaryCalenderDays.ToString());
            Expression = Expression.Replace("{TotalActualSalaryCalendarDays}", TotalActualSalaryCalendarDays.ToString());
            Expression = Expression.Replace("{TotalAbsentDays}", TotalAbsentDays.ToString());
            // ShiftRosterWeeklyOff and the similar values below are class fields, not computed in
            // this method, so they carry whatever the object holds when this method runs.
            Expression = Expression.Replace("{ShiftRosterWeeklyOff}", ShiftRosterWeeklyOff.ToString());
            // Each token keeps its closing brace, so {TotalHolidayGroupHolidayCount} cannot match
            // inside {TotalHolidayGroupHolidayCountSalaryCalendar}, and the order of the two lines
            // does not matter.
            Expression = Expression.Replace("{TotalHolidayGroupHolidayCount}", TotalHolidayGroupHolidayCount.ToString());
            Expression = Expression.Replace("{TotalHolidayGroupHolidayCountSalaryCalendar}", TotalHolidayGroupHolidayCountSalaryCalendar.ToString());
            Expression = Expression.Replace("{ShiftRosterWeeklyOffSalaryCalendayDays}", ShiftRosterWeeklyOffSalaryCalendayDays.ToString());
            Expression = Expression.Replace("{ShiftRosterWeeklyOffSalaryCalendayDays}", ShiftRosterWeeklyOffSalaryCalendayDays.ToString());
            Expression = Expression.Replace("{TotalLateCountAfterGraceTime}", TotalLateCountAfterGraceTime.ToString());
            Expression = Expression.Replace("{TotalMissedPunchCount}", TotalMissedPunchCount.ToString());
            // {TotalPTGrossamount} receives the summed PT gross here. Replace swaps every
            // occurrence at once, so the first Replace for a given token fixes its value.
            Expression = Expression.Replace("{TotalPTGrossamount}", TotalGrossAmt.ToString());
            Expression = Expression.Replace("{TotalPTGrossamount}", TotalPTAmt.ToString());
            // {TotalEarned{PT}} is replaced before the salary-head loop below, so the summed PT
            // amount takes precedence over a salary head whose name would build the same text.
            Expression = Expression.Replace("{TotalEarned{PT}}", TotalPTAmt.ToString());

            // All salary heads are loaded so that every TotalEarned{name} placeholder can be
            // filled, whether or not the formula uses it. Each head costs one or two queries per
            // month in the range.
            sql = @"select * from proll_SalaryHeads";
            DataTable objtmpPRoll_SalaryHeads = new DataTable();
            SmartOfficePayroll_FillDataTable(sql, "", objtmpPRoll_SalaryHeads, "");

            foreach (DataRow drSalaryHeads in objtmpPRoll_SalaryHeads.Rows)
            {
                // The month cursor restarts at FromDate for each head, so each per-head sum covers
                // the same range as the PT totals.
                DateTime SalaryMonthDate = Convert.ToDateTime(FromDate).Date;
                DateTime SalaryToDate = Convert.ToDateTime(ToDate).Date;
                decimal TotalActualSalaryAmount = 0;
                while (SalaryMonthDate <= SalaryToDate)
                {
                    decimal SalaryHeadAmount = 0;
                    // Months other than SalaryMonth read stored earnings. SalaryMonth itself takes
                    // its amount from objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP, the
                    // table CalculateFBPAtEnd appends to.
                    if (Convert.ToDateTime(SalaryMonth).Date != SalaryMonthDate.Date)
                    {
                        sql = @"select SalaryHeadAmount from PRoll_EmployeeActualEarningSalaryHeads  where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonthDate.ToString("yyyy-MM-dd") + "# and SalaryHeadId=" + drSalaryHeads["SalaryHeadId"].ToString();
                        SalaryHeadAmount = SmartOfficePayroll_ExecuteScalarDecimal(sql, "");
                        // A zero stored earning falls back to the open-component amount for that
                        // month. A head genuinely earned as 0 also triggers this lookup, and if
                        // both amounts are 0 the month adds nothing.
                        if (SalaryHeadAmount == 0)
                        {
                            sql = @"select SalaryHeadAmount from proll_EmployeeOpenComponentSalaryHeads  where EmployeeId=" + EmployeeId + " and PayrollMonth=#" + SalaryMonthDate.ToString("yyyy-MM-dd") + "# and SalaryHeadId=" + drSalaryHeads["SalaryHeadId"].ToString();
                            SalaryHeadAmount = SmartOfficePayroll_ExecuteScalarDecimal(sql, "");
                        }
                        TotalActualSalaryAmount += SalaryHeadAmount;
                    }
                    else
                    {
                        // FirstOrDefault yields null when the head has no row in the table, and
                        // that month then contributes 0. The filter text is built from the head
                        // id, so the id must be valid in a DataTable.Select expression.
                        DataRow dr = objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Select("SalaryHeadId=" + drSalaryHeads["SalaryHeadId"].ToString()).FirstOrDefault();
                        decimal ActualEarnedAmount = 0;
                        if (dr != null)
                            ActualEarnedAmount = Convert.ToDecimal(dr["ActualEarningAmount"]);
                        TotalActualSalaryAmount += ActualEarnedAmount;
                    }
                    SalaryMonthDate = SalaryMonthDate.AddMonths(1);
                }
                // The placeholder is built without outer braces. For example, a head named Basic
                // earning 12000 in each of three months turns TotalEarned{Basic} into 36000.
                string Name = "TotalEarned{" + drSalaryHeads["SalaryHeadName"].ToString() + "}";
                Expression = Expression.Replace(Name, TotalActualSalaryAmount.ToString());
            }
            // Component{name} placeholders take the fixed theoretical rate for SalaryMonth only,
            // not a sum over the range. The per-head queries run only when the text contains
            // Component{ at all.
            if (Expression.Contains("Component{"))
            {


                foreach (DataRow dr1 in objtmpPRoll_SalaryHeads.Rows)
                {
                    string Name = "Component{" + dr1["SalaryHeadName"].ToString() + "}";
                    sql = @"select SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails  where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "# and SalaryHeadId=" + dr1["SalaryHeadId"].ToString();
                    decimal SalaryHeadAmount = SmartOfficePayroll_ExecuteScalarDecimal(sql, "");
                    Expression = Expression.Replace(Name, SalaryHeadAmount.ToString());
                }
            }

            writelog("Final PT Formula Expression-->" + Expression);
            // NCalc parses and evaluates the fully substituted text. The returned object is turned
            // into a decimal with Convert.ToDecimal whatever numeric type NCalc produced.
            NCalc.Expression e = new NCalc.Expression(Expression);
            object result = e.Evaluate();
            decimal FormulaValue = Convert.ToDecimal(result);
            writelog("Final PT Amount-->" + FormulaValue.ToString());
            // Negative results are floored at 0, so a formula yielding -150 returns 0.
            if (FormulaValue < 0)
                FormulaValue = 0;
            return FormulaValue;

        }

        /// <summary>
        /// Evaluates a formula for one SalaryMonth. Unlike the PT version, it returns 0 for a
        /// missing or blank expression, does not floor negative results, and fills Earned{name}
        /// placeholders from the in-memory earnings table only.
        /// </summary>
        private decimal CalculateFormulaValue(string FormulaId, string SalaryMonth, string EmployeeId)
        {
            string sql = @"Select Expression from PRoll_Formula where FormulaId=" + FormulaId;

            string Expression = SmartOfficePayroll_ExecuteScalarString(sql, "");
            // A blank expression returns before any attendance or salary query runs.
            if (string.IsNullOrWhiteSpace(Expression))
                return 0;
            decimal TotalPayDays = 0;
            decimal TotalPresentDays = 0;
            decimal TotalSalaryCalenderDays = 0;
            decimal TotalAbsentDays = 0;
            // Only rows for exactly SalaryMonth are summed, so these totals are single-month
            // values.
            sql = @"Select * from PRoll_EmployeeActualPresentDays where EmployeeId=" + EmployeeId + " and SalaryMonthYear = #" + SalaryMonth + "#";
            DataTable objtmpPRoll_FormulaDataTable = new DataTable();
            SmartOfficePayroll_FillDataTable(sql, "", objtmpPRoll_FormulaDataTable, "");
            foreach (DataRow dr in objtmpPRoll_FormulaDataTable.Rows)
            {
                TotalPayDays += (dr["SalaryPayDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["SalaryPayDays"]));
                TotalPresentDays += (dr["PresentDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PresentDays"]));
                TotalSalaryCalenderDays += (dr["SalaryCalendarDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["SalaryCalendarDays"]));
                TotalAbsentDays += (dr["AbsentDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["AbsentDays"]));
            }

            // Each row of the shared in-memory earnings table supplies one Earned{name} value. A
            // DBNull or blank ActualEarningAmount converts to empty text and becomes 0.
            foreach (DataRow dr in objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows)
            {
                decimal Amount = 0;
                if (dr != null)
                {
                    if (!string.IsNullOrWhiteSpace(dr["ActualEarningAmount"].ToString()))
                        Amount = Convert.ToDecimal(dr["ActualEarningAmount"]);
                }

                string SalaryHeadId = Convert.ToString(dr["SalaryHeadId"]);

                // Each row needs a separate query to find its head name. If two rows carry the
                // same head id, the first Replace has already consumed the placeholder, so only
                // the first row's amount is used.
                sql = @"Select SalaryHeadName from proll_SalaryHeads where SalaryHeadId=" + SalaryHeadId;
                string SalaryHeadName = SmartOfficePayroll_ExecuteScalarString(sql, "");
                SalaryHeadName = "Earned{" + SalaryHeadName + "}";
                Expression = Expression.Replace(SalaryHeadName, Amount.ToString());

            }
            // Any Earned{name} left after the loop belongs to a head with no row in the table and
            // is set to 0; for example, Earned{Bonus}*2 becomes 0*2. Names not found in
            // proll_SalaryHeads stay in the text.
            if (Expression.Contains("Earned{"))
            {
                sql = @"Select SalaryHeadName from proll_SalaryHeads";
                DataTable objtmpPRoll_SalaryHeadsDataTable = new DataTable();
                SmartOfficePayroll_FillDataTable(sql, "", objtmpPRoll_SalaryHeadsDataTable, "");

                foreach (DataRow dr1 in objtmpPRoll_SalaryHeadsDataTable.Rows)
                {
                    string Name = dr1["SalaryHeadName"].ToString();
                    Name = "Earned{" + Name + "}";
                    Expression = Expression.Replace(Name, "0");
                }
            }
            decimal GrossSalary = 0;
            decimal CTC = 0;
            // Reads the latest EmployeesGrossCTC row whose EffectiveFrom is on or before
            // SalaryMonth. If none exists, {Gross Salary} and {CTC} become 0.
            sql = @"select top 1 GrossSalary,CTC from EmployeesGrossCTC where #" + SalaryMonth + "#>=EffectiveFrom and EmployeeId=" + EmployeeId + " order by EffectiveFrom desc";
            // Results go into the class field objEmployeesGrossCTCDataTable, and only its first
            // row is read.
            SmartOfficePayroll_FillDataTable(sql, "", objEmployeesGrossCTCDataTable, "");
            if (objEmployeesGrossCTCDataTable.Rows.Count > 0)
            {
                GrossSalary = Convert.ToDecimal(objEmployeesGrossCTCDataTable.Rows[0]["GrossSalary"]);
                CTC = Convert.ToDecimal(objEmployeesGrossCTCDataTable.Rows[0]["CTC"]);
            }
            // Tokens keep their braces, so {PayDays} does not match inside {TotalPayDays} and
            // {SalaryCalendarDays} does not match inside {TotalSalaryCalendarDays}. {Salary
            // Calendar Days}, with spaces, is a separate token filled from the SalaryCalendayDays
            // field.
            Expression = Expression.Replace("{Salary Calendar Days}", SalaryCalendayDays.ToString());
            Expression = Expression.Replace("{Gross Salary}", GrossSalary.ToString());
            Expression = Expression.Replace("{CTC}", CTC.ToString());
            // {TotalPayDays} and {PayDays} both take the PayDays field.
            Expression = Expression.Replace("{TotalPayDays}", PayDays.ToString());
            // Replace swaps every occurrence at once, so {TotalPresentDays} takes this summed
            // local value; this is the first Replace for that token.
            Expression = Expression.Replace("{TotalPresentDays}", TotalPresentDays.ToString());
            Expression = Expression.Replace("{TotalSalaryCalendarDays}", TotalSalaryCalenderDays.ToString());
            Expression = Expression.Replace("{ShiftRosterWeeklyOff}", ShiftRosterWeeklyOff.ToString());
            Expression = Expression.Replace("{TotalHolidayGroupHolidayCount}", TotalHolidayGroupHolidayCount.ToString());
            Expression = Expression.Replace("{TotalLateCountAfterGraceTime}", TotalLateCountAfterGraceTime.ToString());
            Expression = Expression.Replace("{TotalMissedPunchCount}", TotalMissedPunchCount.ToString());
            Expression = Expression.Replace("{TotalHolidayGroupHolidayCountSalaryCalendar}", TotalHolidayGroupHolidayCountSalaryCalendar.ToString());
            Expression = Expression.Replace("{ShiftRosterWeeklyOffSalaryCalendayDays}", ShiftRosterWeeklyOffSalaryCalendayDays.ToString());
            Expression = Expression.Replace("{TotalAbsentDays}", TotalAbsentDays.ToString());
            Expression = Expression.Replace("{PayDays}", PayDays.ToString());
            Expression = Expression.Replace("{PresentDays}", TotalPresentDays.ToString());
            Expression = Expression.Replace("{SalaryCalendarDays}", TotalSalaryCalenderDays.ToString());
            Expression = Expression.Replace("{AbsentDays}", TotalAbsentDays.ToString());
            Expression = Expression.Replace("{LWFEarnedGross}", LWFGross.ToString());
            Expression = Expression.Replace("{TotalPresentDays}", TotalPresentCount.ToString());
            Expression = Expression.Replace("{TotalPenaltyDays}", TotalPenaltyCount.ToString());
            Expression = Expression.Replace("{TotalPaidLeaveTaken}", TotalLeaveCount.ToString());
            Expression = Expression.Replace("{TotalLOPLeaveTaken}", TotalLOPLeaveCount.ToString());
            Expression = Expression.Replace("{TotalWeekOffCount}", TotalWeekOffCount.ToString());
            Expression = Expression.Replace("{TotalPaidHolidaysCount}", TotalPaidHolidaysCount.ToString());
            Expression = Expression.Replace("{TotalHolidayGroupHolidayCount}", TotalHolidayGroupHolidayCount.ToString());
            Expression = Expression.Replace("{TotalHolidayGroupHolidayCountSalaryCalendar}", TotalHolidayGroupHolidayCountSalaryCalendar.ToString());
            Expression = Expression.Replace("{TotalLateCountAfterGraceTime}", TotalLateCountAfterGraceTime.ToString());
            Expression = Expression.Replace("{TotalMissedPunchCount}", TotalMissedPunchCount.ToString());
            Expression = Expression.Replace("{TotalPaidHolidaysCount}", TotalPaidHolidaysCount.ToString());
            Expression = Expression.Replace("{TotalWeekOffPresentCount}", TotalWeekOffPresentCount.ToString());
            Expression = Expression.Replace("{TotalWeekOffWithoutPresentCount}", TotalWeekOffWithoutPresentCount.ToString());
            Expression = Expression.Replace("{TotalPresentWithoutWOPCount}", TotalPresentWithoutWOPCount.ToString());
            Expression = Expression.Replace("{TotalPaidHolidaysWithPresentCount}", TotalPaidHolidaysWithPresentCount.ToString());
            Expression = Expression.Replace("{TotalPaidHolidaysWithoutPresentCount}", TotalPaidHolidaysWithoutPresentCount.ToString());
            writelog("LWF Formula Expression-" + Expression);
            // No exception is caught here, so parse or evaluation errors reach the caller, and a
            // negative result is returned unchanged.
            var e = new NCalc.Expression(Expression);
            object result = e.Evaluate();
            return Convert.ToDecimal(result);



        }

        /// <summary>
        /// For each eligible FBP head, the remaining taxable amount is earned FBP plus arrears
        /// minus the accepted proof. That remainder is added to TotalannualIncomeas. For heads
        /// flagged IsPayRemainingAmountTaxableAtEnd, it is also written as an earning for
        /// SalaryMonth.
        /// </summary>
        private void CalculateFBPAtEnd(string SalaryMonth, string EmployeeId, DataTable objSalaryStructureHeadsDataTable)
        {
            // Runs only when FBPCheckMonth contains SalaryMonthVarchar, or when DOR falls in the
            // same month and year as SalaryMonthDateTime. Otherwise nothing is read or written.
            if (FBPCheckMonth.Contains(SalaryMonthVarchar) || (DOR.Month == SalaryMonthDateTime.Month && DOR.Year == SalaryMonthDateTime.Year))
            {
                string sql = @"select *  from PRoll_SalaryHeads where IsFBP=1";
                SmartOfficePayroll_FillDataTable(sql, "", objtmpPRoll_SalaryHeads, "");
                foreach (DataRow dr in objtmpPRoll_SalaryHeads.Rows)
                {
                    bool IsProfSubmissionRequired = false;
                    bool IsPayRemainingAmountTaxableAtEnd = false;
                    bool IsAcceptDeclaration = false;
                    int SalaryHeadId = 0;
                    string SalaryHeadName = "";
                    // Convert.ToInt16 limits head ids to 32767; a larger id throws an
                    // OverflowException.
                    SalaryHeadId = Convert.ToInt16(dr["SalaryHeadId"]);
                    SalaryHeadName = Convert.ToString(dr["SalaryHeadName"]);
                    // A DBNull flag is read as false.
                    IsPayRemainingAmountTaxableAtEnd = dr["IsPayRemainingAmountTaxableAtEnd"] != DBNull.Value && Convert.ToBoolean(dr["IsPayRemainingAmountTaxableAtEnd"]);
                    IsProfSubmissionRequired = dr["IsProfSubmissionRequired"] != DBNull.Value && Convert.ToBoolean(dr["IsProfSubmissionRequired"]);
                    IsAcceptDeclaration = SmartOfficePayroll_ExecuteScalarBool("select IsAcceptDeclaration from proll_Salaryheads where SalaryHeadId=" + SalaryHeadId.ToString(), "");
                    decimal TaxableFBPUpperLimit = 0;
                    DataRow drSalary = objSalaryStructureHeadsDataTable.Select("SalaryHeadId=" + SalaryHeadId.ToString()).FirstOrDefault();
                    if (drSalary != null)
                        TaxableFBPUpperLimit = Convert.ToDecimal(drSalary["NonTaxableUpperLimit"]);
                    int TDSExemptionReferenceId = 0;
                    // The most recent structure row by ValidFrom, for this head and
                    // SalaryStructureId, decides the exemption reference. Heads mapped to
                    // SpecialAllowance are skipped entirely.
                    TDSExemptionReferenceId = SmartOfficePayroll_ExecuteScalarInt("select top 1 TDSExemptionReferenceId from PRoll_SalaryStructureHeads where SalaryHeadId=" + SalaryHeadId.ToString() + " and SalaryStructureId=" + SalaryStructureId.ToString() + " order by ValidFrom desc", "");
                    if (TDSExemptionReferenceId != (int)TDSExemptionReferences.SpecialAllowance)
                    {
                        // Only heads that accept declarations or require proof have a remainder to
                        // settle; other heads add nothing.
                        if (IsAcceptDeclaration || IsProfSubmissionRequired)
                        {
                            // Approved proof with invoice dates between the financial-year start
                            // and SalaryMonthEndDay is the default offset.
                            decimal SubmittedProffAmount = SmartOfficePayroll_ExecuteScalarDecimal(@"select SUM(SubmittedProffAmount)  from PRoll_FBPEmployeeProfSubmissionDetails where InvoiceDate between #" + FinalcialYearBeginMonth + @"#  and #" + SalaryMonthEndDay
                                                              + "# and IsApproved=1 and EmployeeId=" + EmployeeId + " and SalaryHeadId=" + SalaryHeadId.ToString(), "");
                            decimal TotalAnnualActualAmount = SmartOfficePayroll_ExecuteScalarDecimal(@"select YearlyActualAmount  from PRoll_EmployeeFBPMonthly where   EmployeeId=" + EmployeeId
                                                                + " and SalaryHeadId=" + SalaryHeadId.ToString() + " and FinancialYear=" + FinancialYear.ToString(), "");
                            decimal TotalAnnualProofAmount = SmartOfficePayroll_ExecuteScalarDecimal(@"select YearlyTotalAmount  from PRoll_EmployeeFBPMonthly where   EmployeeId=" + EmployeeId
                                                                + " and SalaryHeadId=" + SalaryHeadId.ToString() + " and FinancialYear=" + FinancialYear.ToString(), "");
                            // A positive yearly actual amount overrides the proof sum, and failing
                            // that, a positive yearly total does. For example, proofs of 18000
                            // with YearlyActualAmount 0 and YearlyTotalAmount 20000 give an offset
                            // of 20000.
                            if (TotalAnnualActualAmount > 0)
                                SubmittedProffAmount = TotalAnnualActualAmount;
                            else
                                if (TotalAnnualProofAmount > 0)
                                SubmittedProffAmount = TotalAnnualProofAmount;

                            // Sums the FBP earned from the financial-year start through
                            // SalaryMonth; arrears earned in the same window are added next.
                            decimal EarnedFBPAmount = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(FBPAmount) from PRoll_EmployeeEarnedFBPMonthWise where SalaryMonthYear between #" + FinalcialYearBeginMonth + "# and #" + SalaryMonthDateTime.ToString("yyyy-MM-dd") + "#  and EmployeeId=" + EmployeeId
                                                              + " and SalaryHeadId=" + SalaryHeadId.ToString(), "");
                            decimal ArrearFBPAmount = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(ArrearAmount) from PRoll_EmployeeArrearAmount where ArrearEarnedMonth between #" + FinalcialYearBeginMonth + "# and #" + SalaryMonthDateTime.ToString("yyyy-MM-dd") + "#  and EmployeeId=" + EmployeeId
                                                             + " and SalaryHeadId=" + SalaryHeadId.ToString(), "");
                            EarnedFBPAmount += ArrearFBPAmount;
                            // The remainder is floored at 0. Earned 30000 plus arrears 2000
                            // against an offset of 25000 leaves 7000, while an offset of 40000
                            // leaves 0 rather than -8000.
                            decimal RemainingTaxableFBPAmount = EarnedFBPAmount - SubmittedProffAmount;
                            if (RemainingTaxableFBPAmount < 0)
                                RemainingTaxableFBPAmount = 0;
                            // Columns are added only when the table has none, so a row can be
                            // appended even if the table was never filled. Their order must match
                            // the object array below.
                            if (objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Count == 0)
                            {

                                objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("EmployeeId", typeof(int));
                                objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("SalaryMonthYear", typeof(DateTime));
                                objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("SalaryHeadId", typeof(int));
                                objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("ActualEarningAmount", typeof(decimal));
                                objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsPayInSalaryPayslip", typeof(bool));
                                objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsShowInNetEarningOnly", typeof(bool));
                                objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsFBP", typeof(bool));
                            }
                            // Heads paid at the end get both a database earning and an in-memory
                            // row, so a later CalculateFormulaValue call on this object sees the
                            // amount under Earned{name}.
                            if (IsPayRemainingAmountTaxableAtEnd)
                            {                               
                                if (RemainingTaxableFBPAmount > 0)
                                {
                                    // The SQL rounds with the @RoundLength parameter while the
                                    // in-memory row uses Math.Round with RoundLength, so both
                                    // copies keep the same number of decimal places.
                                    sql = @"insert into PRoll_EmployeeActualEarningSalaryHeads(EmployeeId,SalaryMonthYear,SalaryHeadId,SalaryHeadAmount) select " + EmployeeId + ",'" + SalaryMonth + "'," + SalaryHeadId.ToString()
                                       + ",ROUND(" + RemainingTaxableFBPAmount.ToString() + ",@RoundLength)";

                                    // Six values fill the first six columns and leave IsFBP as
                                    // DBNull; IsPayInSalaryPayslip is true and
                                    // IsShowInNetEarningOnly is false. SalaryMonth goes into a
                                    // DateTime column, so it must be convertible to a date.
                                    objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Add(new object[] { EmployeeId, SalaryMonth, SalaryHeadId, Math.Round(RemainingTaxableFBPAmount, RoundLength), true, false });
                                    SmartOfficePayroll_ExecuteNonQuery(sql, "");
                                }
                                // The Proll_TaxableFBP row is written even when the remainder is
                                // 0. TotalannualIncomeas grows by the unrounded remainder.
                                sql = @"insert into Proll_TaxableFBP(SalaryHeadId,EmployeeId,SalaryMonthYear) select " + SalaryHeadId.ToString() + "," + EmployeeId + ",'" + SalaryMonth + "'";
                                SmartOfficePayroll_ExecuteNonQuery(sql, "");
                                TotalannualIncomeas += RemainingTaxableFBPAmount;
                                writelog("RemainingTaxableFBPAmount for Salary Head - " + SalaryHeadName + " and RemainingTaxableFBPAmount - " + RemainingTaxableFBPAmount.ToString());
                            }
                            else if (IsAcceptDeclaration && !IsPayRemainingAmountTaxableAtEnd)
                            {
                                TotalannualIncomeas += RemainingTaxableFBPAmount;
                                writelog("RemainingTaxableFBPAmount for Salary Head - " + SalaryHeadName + " and RemainingTaxableFBPAmount - " + RemainingTaxableFBPAmount.ToString());
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Recomputes the HRA exemption for every month of the financial year, replacing the stored
        /// monthly rows and the yearly summary. Months up to SalaryMonthDateTime use actual and
        /// arrear earnings, and later months use projected amounts. Each month's exemption is the
        /// least of three amounts: HRA received, rent minus 10% of the reference-2/12 earnings, and
        /// 40% (50% if metro) of those earnings.
        /// </summary>
        private void CalculateHRA(string SalaryMonth, string EmployeeId, DataTable objSalaryStructureHeadsDataTable)
        {
            string sql = "select top 1 IsZeroHRA from Employees where EmployeeId=" + EmployeeId;
            bool IsZeroHRA = SmartOfficePayroll_ExecuteScalarBool(sql, "");
            // An employee flagged IsZeroHRA returns before any delete, so existing HRA rows for
            // that employee are left as they are.
            if (IsZeroHRA)
                return;
            DateTime dtFinancialBegin = Convert.ToDateTime(FinalcialYearBeginMonth);
            DateTime dtFinancialEnd = Convert.ToDateTime(FinalcialYearEndMonth);
            // Removes this employee's monthly rows for the whole financial year before the loop
            // writes one row per month.
            sql = " delete from Proll_MonthlyHRACalculation where EmployeeId=" + EmployeeId + " and PayrollMonth between #" + dtFinancialBegin.ToString("yyyy-MM-dd") + "# and #" + dtFinancialEnd.ToString("yyyy-MM-dd") + "#";
            SmartOfficePayroll_ExecuteNonQuery(sql, "");
            DateTime tmpMonthly = Convert.ToDateTime(FinalcialYearBeginMonth);
            DateTime tmpMonthly1 = Convert.ToDateTime(FinalcialYearEndMonth);
            decimal TotalEligibleHRAExemption = 0;
            bool Ismetro = false;
            Ismetro = SmartOfficePayroll_ExecuteScalarBool("select IsMetro from Proll_EmployeeMonthlyRentPaid where RentPaidMonth=#" + tmpMonthly.ToString() + "# and EmployeeId=" + EmployeeId, "");
            decimal TotalRentPaidAmount = 0;
            decimal TotalActualHRAReceived = 0;
            decimal TotalBasic40Amount = 0;
            decimal TotalRentPaidLess10BasicAmount = 0;
            bool IsCurrentMonthRent = true;
            // Steps one month at a time from the financial-year start to its end, inclusive; a
            // twelve-month year gives twelve iterations.
            while (tmpMonthly <= tmpMonthly1)
            {
                // Metro status is looked up for each month, so the 40% or 50% choice can change
                // within the year.
                Ismetro = SmartOfficePayroll_ExecuteScalarBool("select IsMetro from Proll_EmployeeMonthlyRentPaid where RentPaidMonth=#" + tmpMonthly.ToString("yyyy-MM-dd") + "# and EmployeeId=" + EmployeeId, "");

                decimal HRAActualAmountReceived = 0;
                decimal CurrentMonthBasicAmount = 0;
                decimal CurrentMonthSalaryBasicAmount = 0;
                decimal CurrentMonthArrearBasicAmount = 0;
                decimal CurrentMonthRentPaidLess10Basic = 0;


                sql = " delete from Proll_MonthlyHRACalculation where EmployeeId=" + EmployeeId + " and PayrollMonth=#" + tmpMonthly.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_ExecuteNonQuery(sql, "");

                // Months up to SalaryMonthDateTime use the as-of earnings filtered by month, plus
                // arrears earned in that month. Later months take every matching row of the
                // projection table, so each future month gets the same projected amount.
                if (tmpMonthly <= SalaryMonthDateTime)
                {
                    // HRA received for the month is the sum of earnings rows with
                    // TDSExemptionReferenceId 3.
                    DataRow[] dr = objtmpPRoll_EmployeeActualEarningSalaryAsOf.Select("TDSExemptionReferenceId=3 and SalaryMonthYear='" + tmpMonthly.ToString("yyyy-MM-dd") + "'");
                    foreach (DataRow dr1 in dr)
                        CurrentMonthSalaryBasicAmount += Convert.ToDecimal(dr1["SalaryHeadAmount"]);
                    if (IsCurrentMonthRent)
                    {
                        DataRow[] drArrear = objtmpPRoll_EmployeeArrearEarningSalaryAsOf.Select("TDSExemptionReferenceId=3 and ArrearEarnedMonth='" + tmpMonthly.ToString("yyyy-MM-dd") + "'");
                        foreach (DataRow dr1 in drArrear)
                            CurrentMonthArrearBasicAmount += Convert.ToDecimal(dr1["ArrearAmount"]);
                    }
                }
                else
                {

                    DataRow[] dr = objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsProjectionStatuoryDataTable.Select("TDSExemptionReferenceId=3");
                    foreach (DataRow dr1 in dr)
                        CurrentMonthBasicAmount += Convert.ToDecimal(dr1["SalaryHeadAmount"]);

                }
                HRAActualAmountReceived = CurrentMonthSalaryBasicAmount + CurrentMonthBasicAmount + CurrentMonthArrearBasicAmount;
                TotalActualHRAReceived += HRAActualAmountReceived;

                decimal RentPaidamount = 0;
                decimal CurrentMonthSalaryOtherAmount = 0;
                decimal CurrentMonthArrearOtherAmount = 0;
                decimal CurrentMonthBasicOtherAmount = 0;
                decimal TotalRentpaidMonthly = 0;
                // The month's rent is added to the yearly total before any cap is applied.
                RentPaidamount = SmartOfficePayroll_ExecuteScalarDecimal("select RentPaidAmount from Proll_EmployeeMonthlyRentPaid where RentPaidMonth=#" + tmpMonthly.ToString("yyyy-MM-dd") + "# and EmployeeId=" + EmployeeId, "");
                TotalRentPaidAmount += RentPaidamount;
                if (tmpMonthly <= SalaryMonthDateTime)
                {
                    DataRow[] drOtherAmount = objtmpPRoll_EmployeeActualEarningSalaryAsOf.Select("TDSExemptionReferenceId in(2,12) and SalaryMonthYear='" + tmpMonthly.ToString("yyyy-MM-dd") + "'");
                    foreach (DataRow dr1 in drOtherAmount)
                        CurrentMonthBasicOtherAmount += Convert.ToDecimal(dr1["SalaryHeadAmount"]);
                    if (IsCurrentMonthRent)
                    {
                        DataRow[] drOtherAmountArrear = objtmpPRoll_EmployeeArrearEarningSalaryAsOf.Select("TDSExemptionReferenceId in(2,12) and ArrearEarnedMonth='" + tmpMonthly.ToString("yyyy-MM-dd") + "'");
                        foreach (DataRow dr1 in drOtherAmountArrear)
                            CurrentMonthArrearOtherAmount += Convert.ToDecimal(dr1["ArrearAmount"]);
                    }
                }
                else
                {
                    DataRow[] drOtherAmount = objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsProjectionStatuoryDataTable.Select("TDSExemptionReferenceId in(2,12)");
                    foreach (DataRow dr1 in drOtherAmount)
                        CurrentMonthSalaryOtherAmount += Convert.ToDecimal(dr1["SalaryHeadAmount"]);
                }
                // TotalRentpaidMonthly sums earnings with TDSExemptionReferenceId 2 or 12, not
                // rent; 10% of it is subtracted from the rent.
                TotalRentpaidMonthly = CurrentMonthBasicOtherAmount + CurrentMonthSalaryOtherAmount + CurrentMonthArrearOtherAmount;

                // Rent 15000 against reference-2/12 earnings of 30000 gives 15000 - 3000 = 12000.
                // Rent 2000 against the same earnings would give -1000, which is floored to 0.
                CurrentMonthRentPaidLess10Basic = RentPaidamount - (TotalRentpaidMonthly * Convert.ToDecimal(.10));
                if (CurrentMonthRentPaidLess10Basic < 0)
                    CurrentMonthRentPaidLess10Basic = 0;
                TotalRentPaidLess10BasicAmount += CurrentMonthRentPaidLess10Basic;



                decimal CurrentMonthTotalBasicAmount = 0;
                decimal ArrearBasicAmount = 0;
                decimal TotalBasicAmount = 0;
                decimal SalaryBasicAmount = 0;
                decimal ProjectedBasicAmount = 0;


                // Uses the same filters as the block above, so TotalBasicAmount ends equal to
                // TotalRentpaidMonthly and feeds the 40% or 50% cap.
                RentPaidamount = SmartOfficePayroll_ExecuteScalarDecimal("select RentPaidAmount from Proll_EmployeeMonthlyRentPaid where RentPaidMonth=#" + tmpMonthly.ToString("yyyy-MM-dd") + "# and EmployeeId=" + EmployeeId, "");
                if (tmpMonthly <= SalaryMonthDateTime)
                {
                    DataRow[] drOtherAmount = objtmpPRoll_EmployeeActualEarningSalaryAsOf.Select("TDSExemptionReferenceId in(2,12) and SalaryMonthYear='" + tmpMonthly.ToString("yyyy-MM-dd") + "'");
                    foreach (DataRow dr1 in drOtherAmount)
                        SalaryBasicAmount += Convert.ToDecimal(dr1["SalaryHeadAmount"]);
                    if (IsCurrentMonthRent)
                    {
                        DataRow[] drOtherAmountArrear = objtmpPRoll_EmployeeArrearEarningSalaryAsOf.Select("TDSExemptionReferenceId in(2,12) and ArrearEarnedMonth='" + tmpMonthly.ToString("yyyy-MM-dd") + "'");
                        foreach (DataRow dr1 in drOtherAmountArrear)
                            ArrearBasicAmount += Convert.ToDecimal(dr1["ArrearAmount"]);
                    }
                }
                else
                {
                    DataRow[] drOtherAmount = objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsProjectionStatuoryDataTable.Select("TDSExemptionReferenceId in(2,12)");
                    foreach (DataRow dr1 in drOtherAmount)
                        ProjectedBasicAmount += Convert.ToDecimal(dr1["SalaryHeadAmount"]);
                }

                TotalBasicAmount = SalaryBasicAmount + ProjectedBasicAmount + ArrearBasicAmount;
                // Non-metro months take 40% and metro months 50%, so earnings of 30000 give 12000
                // or 15000.
                if (!Ismetro)
                    CurrentMonthTotalBasicAmount = TotalBasicAmount * Convert.ToDecimal(.40);
                else
                    CurrentMonthTotalBasicAmount = TotalBasicAmount * Convert.ToDecimal(.50);
                TotalBasic40Amount += CurrentMonthTotalBasicAmount;
                decimal first = 0; decimal second = 0;
                // The two comparisons take the minimum of HRA received, rent minus 10%, and the
                // 40% or 50% amount. HRA 9000.5, rent 15000 and earnings 30000, non-metro, give
                // min(9000.5, 12000, 12000) = 9000.5.
                if (HRAActualAmountReceived > CurrentMonthRentPaidLess10Basic) first = CurrentMonthRentPaidLess10Basic; else first = HRAActualAmountReceived;
                if (first > CurrentMonthTotalBasicAmount) second = CurrentMonthTotalBasicAmount; else second = first;
                decimal tmpEligibleHRAExemption = 0;
                tmpEligibleHRAExemption = second;
                if (tmpEligibleHRAExemption < 0) tmpEligibleHRAExemption = 0;
                // Convert.ToInt64 rounds the month's exemption to a whole number, with halves
                // going to the even neighbour. So 9000.5 adds 9000 to the total, while the monthly
                // row below stores 9000.5 unrounded.
                TotalEligibleHRAExemption += Convert.ToInt64(tmpEligibleHRAExemption);
                // EligibleHRAExemption is updated every month, so after the loop it holds the
                // year's rounded total.
                this.EligibleHRAExemption = TotalEligibleHRAExemption;
                // Basic40Per stores the 40% or 50% amount, and BasicAmount stores the month's
                // reference-2/12 total.
                sql = @"insert into Proll_MonthlyHRACalculation(PayrollMonth, EmployeeId, ActualHRAReceived, RentPaidAmount, BasicAmount, RentPaidLess10Basic, Basic40Per,EligibleHRAExemption) select '" + tmpMonthly.ToString("yyyy-MM-dd") + "'," + EmployeeId + "," + HRAActualAmountReceived.ToString() + "," + RentPaidamount.ToString() + "," + TotalBasicAmount.ToString() + "," + CurrentMonthRentPaidLess10Basic.ToString() + "," + CurrentMonthTotalBasicAmount.ToString() + "," + tmpEligibleHRAExemption.ToString();
                SmartOfficePayroll_ExecuteNonQuery(sql, "");
                tmpMonthly = tmpMonthly.AddMonths(1);
            }
            // The yearly summary for FinancialYear is deleted and reinserted, so rerunning
            // replaces it rather than adding to it. Its columns hold the sums gathered in the
            // loop, including the rounded exemption total.
            sql = @"delete from  PRoll_EmployeeHRATaxComputation where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear.ToString();
            SmartOfficePayroll_ExecuteNonQuery(sql, "");
            sql = "insert into PRoll_EmployeeHRATaxComputation(EmployeeId,ReantPaid,ActualHRAReceived,Basic40Per,RentPaidLess10Basic,FinancialYear,HRAExemption)select " + EmployeeId + "," + TotalRentPaidAmount.ToString() + "," + TotalActualHRAReceived.ToString() + "," + TotalBasic40Amount.ToString() + "," + TotalRentPaidLess10BasicAmount.ToString() + "," + FinancialYear.ToString() + " ," + this.EligibleHRAExemption.ToString();
            SmartOfficePayroll_ExecuteNonQuery(sql, "");
        }

    }
}
