/*
 * Computes, for one employee and salary month, each salary head that a structure marks for
 * calculation during payroll processing. It fills the placeholders in that head's stored formula
 * text with attendance totals, rates, employee details and earlier head amounts, then evaluates
 * the text with NCalc. Month totals come from the database and from attendance-log and rate tables
 * held in fields of the class, so those fields are expected to hold this employee's data before
 * the call. Heads run in CalcWhilePayrollProcessOrder, and each earning is inserted into
 * PRoll_EmployeeActualEarningSalaryHeads and also appended to in-memory tables that later heads
 * read through Earned{...} tokens; deductions go only to an in-memory table. Formulas that still
 * need day-level values are handed whole to CalculateDayWiseEraningOrDeduction instead of being
 * evaluated here.
 */
using System;
using System.Linq;
using System.Data;
using System.Web;
using System.Data.SqlClient;
using TorroTec.Models;
using MoreLinq;
using NCalc;
namespace TorroTec.DataAccessLayer
{
    public partial class RecalculatePayrollManagement : DatabaseGlobal
    {
        /// <summary>
        /// SalaryMonth and EmployeeId arrive as text and go through Convert.ToDateTime and
        /// Convert.ToInt32, so they must parse. objSalaryStructureHeadsDataTable2 supplies the head
        /// names used for Component{...} and Earned{...} tokens. StrFormulaFilterExpression, when
        /// not blank, is SQL appended to each formula lookup. Results are written to the database
        /// and to class tables rather than returned.
        /// </summary>
        private void CalculatePayrollProcessComponents(String SalaryMonth, String EmployeeId, DataTable objSalaryStructureHeadsDataTable2, String StrFormulaFilterExpression = "")
        {
          
            // This is the difference in whole years from DOJ to the end of the salary period, despite the name. It fills
            // {No Of Years Service Completed}.
            Int32 DurationWorkinDays = ralroNor.CommonFunction.DateDiff_int(ralroNor.DateInterval.Year, DOJ.ToString("yyyy-MM-dd"), Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd"));
            // Months from DOJ to the end of the salary period, which fills {No Of Months Service Completed}. Both values
            // are measured to the salary period, not to the current date.
            Int32 Duration = ralroNor.CommonFunction.DateDiff_int(ralroNor.DateInterval.Month, DOJ.ToString("yyyy-MM-dd"), Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd"));
            // The if below has no closing brace until the method's end. All remaining work,
            // including the formula loop, therefore runs only when at least one row of the passed
            // table has all four special-calculation flags at 0; otherwise the method does
            // nothing.
            DataRow[] rows = objSalaryStructureHeadsDataTable2.Select("IsCalculateBasicDaily=0 and IsCalculateDAOnSlab=0 and IsCalculateShiftAllowance=0 and IsCalculateOTCalculation=0");
            DataTable objSalaryStructureHeadsCalOnAttSummaryDataTable = new DataTable();
            if (rows.Count() > 0)
            {
                objSalaryStructureHeadsCalOnAttSummaryDataTable = rows.CopyToDataTable();
                DataView dv = objSalaryStructureHeadsCalOnAttSummaryDataTable.DefaultView;
                dv.Sort = "CalcWhilePayrollProcessOrder ASC";

                objSalaryStructureHeadsCalOnAttSummaryDataTable = dv.ToTable();

            int AttShiftAllowanceApprovalRequired = 0;
            // Read once per call. When it is 1, the Shift{...} counts further down are capped at
            // the employee's approved shift-allowance days.
            string StrMasterCompany = "Select top 1 IsShiftAllowanceApprovalRequired from PRoll_MasterCompany";
            AttShiftAllowanceApprovalRequired = SmartOfficePayroll_ExecuteScalarInt(StrMasterCompany, "");
            DataTable objSalaryStructureHeadsDataTable = new DataTable();
            // Selects heads of the current SalaryStructureId flagged IsCalOnPayrollProcess whose
            // validity range covers the salary month. The ValidFrom order from SQL is replaced by
            // the re-sort below.
            StrMasterCompany = "Select * from PRoll_SalaryStructureHeads where SalaryStructureId=" + SalaryStructureId + " and IsCalOnPayrollProcess=1 and (IsCalculateBasicDaily=0 and IsCalculateDAOnSlab=0 and IsCalculateShiftAllowance=0 and IsCalculateOTCalculation=0) and #" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# between ValidFrom and ValidTo and SalaryHeadId>0  order by ValidFrom desc";
            SmartOfficePayroll_FillDataTable(StrMasterCompany, "", objSalaryStructureHeadsDataTable, "");

            // Sorting by CalcWhilePayrollProcessOrder sets the evaluation order. A head's
            // Earned{name} token reads whatever the in-memory tables hold for that name when it
            // runs, or 0 if nothing, so a head must come after the heads it depends on.
            DataView dv1 = objSalaryStructureHeadsDataTable.DefaultView;
            dv1.Sort = "CalcWhilePayrollProcessOrder ASC";

            objSalaryStructureHeadsDataTable = dv1.ToTable();


            DataTable objAllowanceDataTable = new DataTable();
            // Only approved allowance rows dated from FromDate 00:00 to ToDate 23:59 feed the
            // Shift{...} cap.
            StrMasterCompany = "Select * from Proll_EmployeeShiftAllowance where EmployeeId=" + Convert.ToInt32(EmployeeId) + " and IsApproved=1 and AttendanceDate between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + " 00:00# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + " 23:59#";
            SmartOfficePayroll_FillDataTable(StrMasterCompany, "", objAllowanceDataTable, "");

            StrMasterCompany = "Select * from PRoll_EmployeeActualPresentDays where EmployeeId=" + Convert.ToInt32(EmployeeId) + " and SalaryMonthYear =#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#";
            DataTable objPRoll_EmployeeActualPresentDaysTable = new DataTable();
            SmartOfficePayroll_FillDataTable(StrMasterCompany, "", objPRoll_EmployeeActualPresentDaysTable, "");
            // Each total is summed over all rows for the employee and month, with DBNull counted
            // as 0. With no rows every total stays 0, and the formulas receive 0.
            Decimal TotalPayDays = 0;
            Decimal TotalPresentDays = 0;
            Decimal TotalSalaryCalendarDays = 0;
            Decimal TotalAbsentDays = 0;
            Decimal TotalPaidLeaveTaken = 0;
            Decimal TotalLOPLeaveTaken = 0;
            int TotalLateByMins1 = 0;
            int TotalEarlyByMins1 = 0;
            int TotalLateCount = 0;
            int TotalEarlyCount = 0;
            Decimal TotalNonPayDays = 0;
            Decimal TotalPenaltyDays = 0;
            foreach (DataRow dr in objPRoll_EmployeeActualPresentDaysTable.Rows)
            {
                TotalPayDays = TotalPayDays + (dr["SalaryPayDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["SalaryPayDays"]));
                TotalPresentDays = TotalPresentDays + (dr["PresentDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PresentDays"]));
                TotalSalaryCalendarDays = TotalSalaryCalendarDays + (dr["SalaryCalendarDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["SalaryCalendarDays"]));
                TotalAbsentDays = TotalAbsentDays + (dr["AbsentDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["AbsentDays"]));
                TotalNonPayDays = TotalNonPayDays + (dr["TotalNonPayDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["TotalNonPayDays"]));
                TotalPaidLeaveTaken = TotalPaidLeaveTaken + (dr["TotalPaidLeaveTaken"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["TotalPaidLeaveTaken"]));
                TotalLOPLeaveTaken = TotalLOPLeaveTaken + (dr["TotalLOPLeaveCount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["TotalLOPLeaveCount"]));
                TotalLateByMins1 = TotalLateByMins1 + (dr["TotalLateByMins"] == DBNull.Value ? 0 : Convert.ToInt32(dr["TotalLateByMins"]));
                TotalEarlyByMins1 = TotalEarlyByMins1 + (dr["TotalEarlyByMins"] == DBNull.Value ? 0 : Convert.ToInt32(dr["TotalEarlyByMins"]));
                TotalPenaltyDays = TotalPenaltyDays + (dr["PenaltyDays"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PenaltyDays"]));
            }
          
            // For single-shift employees, LateBy minutes are accumulated across the log rows in
            // table order, and a late row counts toward TotalLateCountAfterGraceTime once the
            // running sum passes MonthlyGraceTime. Example with grace 30 and LateBy 10, 15, 10, 0,
            // 5: the running sums 10, 25, 35, 35, 40 count the third and fifth rows, giving 2; the
            // fourth row is skipped because it was not late. A grace of 0 disables the count.
            if (Local_AttendanceLogsDetails.Rows.Count > 0 && ShiftType == "Single Shift in a Day")
            {
                int d = 0;

                TotalLateCountAfterGraceTime = 0;
                foreach (DataRow dr7 in Local_AttendanceLogsDetails.Rows)
                {
                    // LateBy and EarlyBy go through Convert.ToInt16, so values above 32767 throw
                    // an OverflowException.
                    int late = (dr7["LateBy"] == DBNull.Value) ? 0 : Convert.ToInt16(dr7["LateBy"]);
                    d = d + late;
                    if (d > MonthlyGraceTime && late > 0 && MonthlyGraceTime > 0)
                        TotalLateCountAfterGraceTime++;

                    int early = (dr7["EarlyBy"] == DBNull.Value) ? 0 : Convert.ToInt16(dr7["EarlyBy"]);

                    // TotalLateCount and TotalEarlyCount count rows, not minutes. They stay 0 for
                    // other shift types, since only this branch increments them.
                    if (late > 0)
                        TotalLateCount++;
                    if (early > 0)
                        TotalEarlyCount++;
                }
            }
            else if (Local_AttendanceLogsDetails.Rows.Count > 0 && ShiftType != "Single Shift in a Day")
            {
                foreach (DataRow dr7 in Local_AttendanceLogsDetails.Rows)
                {
                    for (int i = 1; i <= 9; i++)
                    {
                        if (dr7["MultiShiftId" + i.ToString()].ToString() != FullPayMultiShiftId.ToString())
                            TotalOT1Count += Convert.ToInt16(dr7["MultiShiftId" + i.ToString() + "Duration"]);
                    }


                }
            }
            foreach (DataRow dr in objSalaryStructureHeadsDataTable.Rows)
            {
                // A missing FormulaId counts as 0, so that head is skipped and no amount is
                // written for it.
                int dr_Formula = (dr["FormulaId"] == DBNull.Value) ? 0 : Convert.ToInt32(dr["FormulaId"]);

                if (dr_Formula > 0)
                {
                    StrMasterCompany = "Select Expression from PRoll_Formula where FormulaId=" + dr_Formula.ToString();

                    // The caller's filter is appended as an extra SQL condition on the
                    // PRoll_Formula row. When it does not match, the scalar comes back empty and
                    // the head is skipped below.
                    if (!string.IsNullOrWhiteSpace(StrFormulaFilterExpression))
                        StrMasterCompany += " and " + StrFormulaFilterExpression;
                    string Expression = SmartOfficePayroll_ExecuteScalarString(StrMasterCompany, "");

                    // An empty expression, or a FormulaId that the optional filter rules out, skips
                    // this head and moves to the next head, so heads later in the processing
                    // order are still evaluated in that case.
                    if (string.IsNullOrWhiteSpace(Expression))
                        continue;
                    
                   
                    int dr_SalaryHeadId = (dr["SalaryHeadId"] == DBNull.Value) ? 0 : Convert.ToInt32(dr["SalaryHeadId"]);
                    SalaryHeadManagement ObjSalaryHeadManagement = new SalaryHeadManagement();
                    // The head's model decides below whether the amount is an earning or a
                    // deduction and whether negatives are kept, and it supplies the name in the
                    // log.
                    SalaryHead ObjSalaryHeadModel = ObjSalaryHeadManagement.GetSalaryHeadDetails(dr_SalaryHeadId);
                    // Each head of the passed table is substituted into this formula in turn. The
                    // same Expression variable carries the replacements from one pass to the next.
                    foreach (DataRow dr1 in objSalaryStructureHeadsDataTable2.Rows)
                    {
                        // The in-memory earning table can start without a schema. Its columns are
                        // created on first use so that the Select below can filter on
                        // SalaryHeadId.
                        if (objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Count == 0)
                        {
                            objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("EmployeeId", System.Type.GetType("System.Int32"));
                            objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("SalaryMonthYear", System.Type.GetType("System.DateTime"));
                            objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("SalaryHeadId", System.Type.GetType("System.Int32"));
                            objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("ActualEarningAmount", System.Type.GetType("System.Decimal"));
                            objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsPayInSalaryPayslip", System.Type.GetType("System.Boolean"));
                            objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsShowInNetEarningOnly", System.Type.GetType("System.Boolean"));
                            objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsFBP", System.Type.GetType("System.Boolean"));
                        }
                        // Component{name} takes the theoretical fixed earning rate, overridden by
                        // the theoretical fixed deduction rate when one exists. Earned{name} takes
                        // the amount already held in the earning table, overridden by the
                        // deduction table. A head found in none of them is substituted as 0.
                        DataRow dr2 = objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable.Select("SalaryHeadId=" + Convert.ToString(dr1["SalaryHeadId"])).FirstOrDefault();

                        DataRow dr3 = objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Select("SalaryHeadId='" + Convert.ToString(dr1["SalaryHeadId"]) + "'").FirstOrDefault();

                        DataRow dr4 = objcte_PRoll_EmployeeTheoriticalFixedDeductionRates.Select("SalaryHeadId=" + Convert.ToString(dr1["SalaryHeadId"])).FirstOrDefault();
                        DataRow dr5 = objtmpPRoll_EmployeeActualDeductionSalaryHeads.Select("SalaryHeadId='" + Convert.ToString(dr1["SalaryHeadId"]) + "'").FirstOrDefault();
                        Decimal SHAmount = 0;
                        Decimal SHAmountSum = 0;
                        String Strcomponent = "Component{" + Convert.ToString(dr1["SalaryHeadName"]) + "}";
                        String Strearned = "Earned{" + Convert.ToString(dr1["SalaryHeadName"]) + "}";
                        if (dr2 != null)
                        {
                            if (!string.IsNullOrWhiteSpace(dr2["SalaryHeadAmount"].ToString()))
                                SHAmount = Convert.ToDecimal(dr2["SalaryHeadAmount"]);
                        }

                        if (dr4 != null)
                        {
                            if (!string.IsNullOrWhiteSpace(dr4["SalaryHeadAmount"].ToString()))
                                SHAmount = Convert.ToDecimal(dr4["SalaryHeadAmount"]);
                        }
                        if (dr3 != null)
                        {
                            if (!string.IsNullOrWhiteSpace(dr3["ActualEarningAmount"].ToString()))
                                SHAmountSum = Convert.ToDecimal(dr3["ActualEarningAmount"]);
                        }
                        if (dr5 != null)
                        {
                            if (!string.IsNullOrWhiteSpace(dr5["ActualDeductionAmount"].ToString()))
                                SHAmountSum = Convert.ToDecimal(dr5["ActualDeductionAmount"]);
                        }

                        // Employees can come in different location where different rates are applicable for 
                        // same depeartment and same salary heads.
                        if (dr1["IsOpenComponent"].ToString() == "1" && dr1["Expression"].ToString().Contains("CompanyDepartmentSalaryHead{"))
                        {
                            // The open component's own formula is evaluated here after its
                            // CompanyDepartmentSalaryHead{name} tokens are replaced by the rates
                            // for the employee's company, department and month. The result becomes
                            // both its Component and Earned value.
                            EmployeeManagement objEmployeeManagement1 = new EmployeeManagement();
                            Employee objEmployeeModel = objEmployeeManagement1.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
                            string Expression2 = dr1["Expression"].ToString();
                            CompanyDepartmentDailyWageDAL objCompanyDepartmentDailyWageDAL1 = new CompanyDepartmentDailyWageDAL();
                            DataTable objCompanyDepartmentDailyWageDataTable = objCompanyDepartmentDailyWageDAL1.GetCompanyDepartmentDailyWageDetailsWithEffectiveFromDate(objEmployeeModel.CompanyId, objEmployeeModel.DepartmentId, SalaryMonth);

                            foreach (DataRow dr40 in objCompanyDepartmentDailyWageDataTable.Rows)
                            {
                                string SalaryHeadName = dr40["SalaryHeadName"].ToString();
                                string SalaryHeadName1 = dr40["Amount"].ToString();
                                Expression2 = Expression2.Replace("CompanyDepartmentSalaryHead{" + SalaryHeadName + "}", SalaryHeadName1);

                            }

                            NCalc.Expression e = new NCalc.Expression(Expression2);
                            object result = e.Evaluate();
                            Decimal result2 = Convert.ToDecimal(result);
                            SHAmount = SHAmountSum = result2;
                        }
                        // When the formula contains {IsFixWage}, none of the per-head
                        // Component{...} or Earned{...} tokens are replaced.
                        if (!Expression.Contains("{IsFixWage}") )
                            Expression = Expression.Replace(Strcomponent, SHAmount.ToString()).Replace(Strearned, SHAmountSum.ToString());
                    }
                    // Gross and CTC come from the latest EmployeesGrossCTC row effective on or
                    // before the salary month, and are 0 when none exists. This lookup runs once
                    // for each formula head.
                    Decimal Gross = 0, CTC = 0;
                    StrMasterCompany = "select top 1 GrossSalary,CTC from EmployeesGrossCTC where #" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#>=EffectiveFrom and EmployeeId=" + Convert.ToInt32(EmployeeId) + " order by EffectiveFrom desc";
                    SmartOfficePayroll_FillDataTable(StrMasterCompany, "", objEmployeesGrossCTCDataTable, "");
                    if (objEmployeesGrossCTCDataTable.Rows.Count > 0)
                    {
                        Gross = Convert.ToDecimal(objEmployeesGrossCTCDataTable.Rows[0]["GrossSalary"]);
                        CTC = Convert.ToDecimal(objEmployeesGrossCTCDataTable.Rows[0]["CTC"]);
                    }

                    // Each {token} is replaced by plain string substitution with the value's
                    // ToString, and a token not listed stays in the text. {Salary Calendar Days}
                    // uses the SalaryCalendayDays field, while {TotalSalaryCalendarDays} uses the
                    // sum from PRoll_EmployeeActualPresentDays, so the two can differ.
                    Expression = Expression.Replace("{Salary Calendar Days}", SalaryCalendayDays.ToString());

                    Expression = Expression.Replace("{Gross Salary}", Gross.ToString());

                    Expression = Expression.Replace("{CTC}", CTC.ToString());

                    Expression = Expression.Replace("{No Of Years Service Completed}", DurationWorkinDays.ToString());

                    Expression = Expression.Replace("{No Of Months Service Completed}", Duration.ToString());
                    
                    Expression = Expression.Replace("{TotalPayDays}", TotalPayDays.ToString());
                    
                    Expression = Expression.Replace("{TotalPresentDays}", TotalPresentDays.ToString());

                    Expression = Expression.Replace("{TotalPenaltyDays}", TotalPenaltyDays.ToString());

                    Expression = Expression.Replace("{TotalSalaryCalendarDays}", TotalSalaryCalendarDays.ToString());

                    Expression = Expression.Replace("{ShiftRosterWeeklyOff}", ShiftRosterWeeklyOff.ToString());

                    Expression = Expression.Replace("{TotalHolidayGroupHolidayCount}", TotalHolidayGroupHolidayCount.ToString());
                    Expression = Expression.Replace("{TotalHolidayGroupHolidayCountSalaryCalendar}", TotalHolidayGroupHolidayCountSalaryCalendar.ToString());
                    Expression = Expression.Replace("{ShiftRosterWeeklyOffSalaryCalendayDays}", ShiftRosterWeeklyOffSalaryCalendayDays.ToString());
                    Expression = Expression.Replace("{TotalLateCountAfterGraceTime}", TotalLateCountAfterGraceTime.ToString());
                    Expression = Expression.Replace("{TotalMissedPunchCount}", TotalMissedPunchCount.ToString());
                    Expression = Expression.Replace("{PTGross}", PTGross.ToString());
                    Expression = Expression.Replace("{TotalAbsentDays}", TotalAbsentDays.ToString());
                    Expression = Expression.Replace("{TotalPaidLeaveTaken}", TotalPaidLeaveTaken.ToString());
                    Expression = Expression.Replace("{TotalLOPLeaveTaken}", TotalLOPLeaveTaken.ToString());
                    Expression = Expression.Replace("{TotalLateByMins}", TotalLateByMins1.ToString());
                    Expression = Expression.Replace("{TotalEarlyByMins}", TotalEarlyByMins1.ToString());
                    Expression = Expression.Replace("{TotalNonPayDays}", TotalNonPayDays.ToString());
                    Expression = Expression.Replace("{TotalWeekOffCount}", TotalWeekOffCount.ToString());
                    Expression = Expression.Replace("{TotalDurationWorkedHours}", TotalDurationWorkedHours.ToString());
                    Expression = Expression.Replace("{TotalWeekOffwithoutPaidLeaveCount}", TotalWeekOffwithoutPaidLeaveCount.ToString());
                    Expression = Expression.Replace("{TotalHolidayWithoutPaidLeaveCount}", TotalHolidayWithoutPaidLeaveCount.ToString());
                    Expression = Expression.Replace("{TotalPaidHolidaysCount}", TotalPaidHolidaysCount.ToString());
                    Expression = Expression.Replace("{TotalWeekOffPresentCount}", TotalWeekOffPresentCount.ToString());
                    Expression = Expression.Replace("{TotalWeekOffWithoutPresentCount}", TotalWeekOffWithoutPresentCount.ToString());
                    Expression = Expression.Replace("{TotalPresentWithoutWOPCount}", TotalPresentWithoutWOPCount.ToString());
                    Expression = Expression.Replace("{TotalPaidHolidaysWithPresentCount}", TotalPaidHolidaysWithPresentCount.ToString());
                    Expression = Expression.Replace("{TotalPaidHolidaysWithoutPresentCount}", TotalPaidHolidaysWithoutPresentCount.ToString());
                    Expression = Expression.Replace("{TotalLateCount}", TotalLateCount.ToString());
                    Expression = Expression.Replace("{TotalEarlyCount}", TotalEarlyCount.ToString());
                    // Text details are wrapped in single quotes so NCalc reads them as string
                    // literals, which lets formulas compare them inside an if(...) condition.
                    Expression = Expression.Replace("EmpDetails{Grade}", "'"+Grade.ToString()+"'");
                    Expression = Expression.Replace("EmpDetails{Team}", "'" + Team.ToString() + "'");
                    Expression = Expression.Replace("EmpDetails{Designation}", "'" + Designation.ToString() + "'");
                    Expression = Expression.Replace("EmpDetails{EmployementType}", "'" + EmployementType.ToString() + "'");
                    Expression = Expression.Replace("{OverTime1}", HourMinsOT1).Replace("{OverTime2}", HourMinsOT2).Replace("{OverTime3}", HourMinsOT3).Replace("{OverTime}", HourMins);
                    // These statutory tokens are replaced only after the per-head loop. They take
                    // effect only when no head in the passed table is named EmployeePF, ESI,
                    // EmployerPF or EmployerESIC, or when the formula carries {IsFixWage};
                    // otherwise that head's Component value has already replaced them.
                    Expression = Expression.Replace("Component{EmployeePF}", PF_EmployeePFAmount.ToString());
                    Expression = Expression.Replace("Component{ESI}", EmployeeESIAmount.ToString());
                  
                    // The employer figure is employer PF plus the employer pension-fund amount.
                    Expression = Expression.Replace("Component{EmployerPF}", (PFEmployeerPFAmount + PFEmployeerPensionFundAmount).ToString());
                  
                    Expression = Expression.Replace("Component{EmployerESIC}", EmployerESIAmount.ToString());
                    // The employee is loaded here, apart from the open-component lookup, to supply
                    // daily wages, statutory flags, company and department.
                    EmployeeManagement objEmployeeManagement = new EmployeeManagement();
                    Employee objEmployeeModel1 = objEmployeeManagement.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

                    Expression = Expression.Replace("{DailyWage1}", objEmployeeModel1.DailyWage1.ToString())
                           .Replace("{DailyWage2}", objEmployeeModel1.DailyWage2.ToString())
                           .Replace("{DailyWage3}", objEmployeeModel1.DailyWage3.ToString())
                           .Replace("{DailyWage4}", objEmployeeModel1.DailyWage4.ToString())
                           .Replace("{DailyWage5}", objEmployeeModel1.DailyWage5.ToString())
                           .Replace("{DailyWage6}", objEmployeeModel1.DailyWage6.ToString());

                    // The flags become 1 or 0 so that formulas can multiply by them.
                    Expression = Expression.Replace("EmpDetails{IsESI}", (objEmployeeModel1.ISESINo == true) ? "1" : "0");
                    Expression = Expression.Replace("EmpDetails{IsPF}", (objEmployeeModel1.ISPFNo == true) ? "1" : "0");


                    // From here on, any [text] in the formula becomes a 'text' string literal, so
                    // NCalc sees no square-bracket parameters.
                    Expression = Expression.Replace(@"[", @"'");
                    Expression = Expression.Replace(@"]", @"'");
                    ralroNor.Data_Access_Layler.DataGridDAL objProgramerGridDAL = new ralroNor.Data_Access_Layler.DataGridDAL();
                    // Shift{code} becomes the sum of Present over this employee's log rows on that
                    // shift, but only for active shifts with ShiftId above 4. Example: if the logs
                    // give 20 and the approved allowances give 18, the token becomes 18 when
                    // approval is required and 20 otherwise. Codes of other shifts stay
                    // unreplaced.
                    if (Expression.Contains("Shift{"))
                    {
                        DataTable DType = new DataTable();
                        objProgramerGridDAL.getDataGridRecordsWithSQL("select * from shifts where ShiftId>4 and RecordStatus=1", ref DType, "");
                        foreach (DataRow dr21 in DType.Rows)
                        {
                            String ShiftId = dr21["ShiftId"].ToString();
                            string STR = "Shift{" + dr21["ShiftCode"].ToString() + "}";
                            DataRow[] dr2d = Local_AttendanceLogsDetails.Select("ShiftId=" + ShiftId);
                            DataRow[] dr2d2 = objAllowanceDataTable.Select("ShiftId=" + ShiftId);
                            Decimal dblpay = 0;
                            Decimal dblpay1 = 0;
                            foreach (DataRow dr3 in dr2d)
                                dblpay = dblpay + Convert.ToDecimal((dr3["Present"] == System.DBNull.Value) ? 0 : dr3["Present"]);
                            foreach (DataRow dr3 in dr2d2)
                                dblpay1 = dblpay1 + Convert.ToDecimal((dr3["Present"] == System.DBNull.Value) ? 0 : dr3["Present"]);
                            if (dblpay > dblpay1 && AttShiftAllowanceApprovalRequired == 1)
                                dblpay = dblpay1;
                            Expression = Expression.Replace(STR, dblpay.ToString());
                        }
                    }
                    // LeaveType{code} becomes the sum of LeaveStatus over the log rows with that
                    // active leave type. A type with no rows becomes 0.
                    if (Expression.Contains("LeaveType{"))
                    {
                        DataTable DType = new DataTable();
                        objProgramerGridDAL.getDataGridRecordsWithSQL("select * from LeaveTypes where  RecordStatus=1", ref DType, "");

                        foreach (DataRow dr21 in DType.Rows)
                        {
                            String LeaveTypeId = dr21["LeaveTypeId"].ToString();
                            string STR = "LeaveType{" + dr21["LeaveTypeCode"].ToString() + "}";
                            DataRow[] dr2d = Local_AttendanceLogsDetails.Select("LeaveTypeId=" + LeaveTypeId);
                            Decimal dblpay = 0;
                            foreach (DataRow dr3 in dr2d)
                                dblpay = dblpay + Convert.ToDecimal((dr3["LeaveStatus"] == System.DBNull.Value) ? 0 : dr3["LeaveStatus"]);
                            Expression = Expression.Replace(STR, dblpay.ToString());
                        }
                    }
                    // Department rates for the employee's company, department and month fill
                    // CompanyDepartmentSalaryHead{name} first. The second pass below then turns
                    // any such token still left for a known salary head into 0, so a head without
                    // a department rate evaluates as zero.
                    if (Expression.Contains("CompanyDepartmentSalaryHead{"))
                    {
                        CompanyDepartmentDailyWageDAL objCompanyDepartmentDailyWageDAL = new CompanyDepartmentDailyWageDAL();
                        DataTable objCompanyDepartmentDailyWageDataTable = objCompanyDepartmentDailyWageDAL.GetCompanyDepartmentDailyWageDetailsWithEffectiveFromDate(objEmployeeModel1.CompanyId, objEmployeeModel1.DepartmentId, SalaryMonth);
                        foreach (DataRow dr3 in objCompanyDepartmentDailyWageDataTable.Rows)
                        {
                            string SalaryHeadName = dr3["SalaryHeadName"].ToString();
                            string SalaryHeadName1 = dr3["Amount"].ToString();
                            Expression = Expression.Replace("CompanyDepartmentSalaryHead{" + SalaryHeadName + "}", SalaryHeadName1);

                        }
                    }
                    if (Expression.Contains("CompanyDepartmentSalaryHead{"))
                    {
                        DataTable objSalaryHead = ObjSalaryHeadManagement.GetAllSalaryHeads();
                        foreach (DataRow dr3 in objSalaryHead.Rows)
                        {
                            string SalaryHeadName = dr3["SalaryHeadName"].ToString();
                            string SalaryHeadName1 = "0";
                            Expression = Expression.Replace("CompanyDepartmentSalaryHead{" + SalaryHeadName + "}", SalaryHeadName1);

                        }
                    }
                    // Same lazy schema creation as in the head loop, so the rows added further
                    // down find the seven columns.
                    if (objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Count == 0)
                    {
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("EmployeeId", System.Type.GetType("System.Int32"));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("SalaryMonthYear", System.Type.GetType("System.DateTime"));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("SalaryHeadId", System.Type.GetType("System.Int32"));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("ActualEarningAmount", System.Type.GetType("System.Decimal"));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsPayInSalaryPayslip", System.Type.GetType("System.Boolean"));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsShowInNetEarningOnly", System.Type.GetType("System.Boolean"));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsFBP", System.Type.GetType("System.Boolean"));
                    }
                    // If the formula still holds any day-level token, or {DailyMissedPunch}, it is
                    // passed with its partial substitutions and the CalcBasis to
                    // CalculateDayWiseEraningOrDeduction. This method then neither evaluates nor
                    // stores an amount for that head.
                    if (!(!Expression.Contains("{DailyLateByMins}") &&
                        !Expression.Contains("{DailyEarlyByMins}") &&
                        !Expression.Contains("{DailyPresent}") &&
                        !Expression.Contains("{DailyAbsent}") &&
                        !Expression.Contains("{DailyWeeklyOff}") && !Expression.Contains("{DailyHoliday}") && !Expression.Contains("{DailyOT}") && !Expression.Contains("{DailyOT1}") && !Expression.Contains("{DailyOT2}") && !Expression.Contains("{DailyOT3}") && !Expression.Contains("ShiftDaily{") &&
                        !Expression.Contains("{DayWiseProductionUnit}") && !Expression.Contains("{DayWiseDepartmentRate}") &&
                        !Expression.Contains("{DailyIsOnLeave}") && !Expression.Contains("{DailyLeaveStatus}") && !Expression.Contains("{DailyTotalDuration}")
                        && !Expression.Contains("{ShiftDuration}") && !Expression.Contains("{DayName}") && !Expression.Contains("{DailyUnitProduced}")) || Expression.Contains("{DailyMissedPunch}"))
                    {
                        CalculateDayWiseEraningOrDeduction(EmployeeId, Expression, ObjSalaryHeadModel, SalaryMonth, dr["CalcBasis"].ToString(), objSalaryStructureHeadsDataTable2);

                    }
                    else
                    {
                        // Only the conversion is guarded, so an exception from Evaluate itself
                        // propagates. When the conversion fails and the formula text contains "/0"
                        // (a plain substring test), the amount stays 0 and processing continues;
                        // any other conversion failure is rethrown.
                        NCalc.Expression e = new NCalc.Expression(Expression);
                        object result = e.Evaluate();
                        Decimal result1 = 0;
                        try
                        {
                            result1 = Convert.ToDecimal(result);
                        }
                        catch (Exception ex)
                        {
                            if (!Expression.Contains("/0"))
                                throw ex;
                        }
                        // Quotes are turned into braces only for the log line, after the result
                        // has already been taken.
                        Expression = Expression.Replace("'", "{");
                        writelog("Payroll Process Formula - " + Expression + " and PayrollProcessEarningAmount-" + result1.ToString() + " and SalaryHeadName-" + ObjSalaryHeadModel.SalaryHeadName);
                        // A deduction with CalcBasis "PayDays" is prorated as amount /
                        // SalaryCalendayDays * PayDays; for example, 3000 with 30 calendar days
                        // and 27 pay days gives 2700. Any other basis keeps the raw amount. A
                        // negative result becomes 0 unless the head allows negatives.
                        if (!ObjSalaryHeadModel.IsEarning)
                        {
                            Decimal BaseRate1 = 0;
                            if (dr["CalcBasis"].ToString() == "PayDays")
                                BaseRate1 = Convert.ToDecimal(result1) / SalaryCalendayDays * PayDays;
                            else
                                BaseRate1 = Convert.ToDecimal(result1);
                            if (ObjSalaryHeadModel.IsAllowNegativeValue == false)
                                if (BaseRate1 < 0)
                                    BaseRate1 = 0;
                            // Deductions are only added to the in-memory deduction table here, not
                            // written to the database, and later heads read them back through
                            // Earned{...}. The positional values follow that table's column order.
                            objtmpPRoll_EmployeeActualDeductionSalaryHeads.Rows.Add(Convert.ToInt32(EmployeeId), Convert.ToDateTime(SalaryMonth), ObjSalaryHeadModel.SalaryHeadId, ObjSalaryHeadModel.IsShowInTotalDeduction, BaseRate1);

                        }
                        else if (ObjSalaryHeadModel.IsEarning)
                        {
                            // Earnings use the same proration and negative rule as deductions.
                            Decimal BaseRate = 0;
                            if (dr["CalcBasis"].ToString() == "PayDays")
                            {
                                BaseRate = Convert.ToDecimal(result1) / SalaryCalendayDays * PayDays;

                                writelog("The formula is based on pay days and pays days is-" + PayDays.ToString());
                            }
                            else {
                                BaseRate = Convert.ToDecimal(result1);
                                writelog("The formula is based on SalaryCalendayDays and SalaryCalendayDays is-" + SalaryCalendayDays.ToString()); }
                            if (ObjSalaryHeadModel.IsAllowNegativeValue == false)
                                if (BaseRate < 0)
                                    BaseRate = 0;
                            // Each earning is inserted immediately, once per evaluated head. With
                            // IsRoundFigureAmount_Earned, the amount first goes through
                            // CommonFunction.ConvertToLong.
                            string InsertStr = "";
                            writelog(" ActualPayrollProcessEarningAmount-" + BaseRate.ToString());
                            if (this.IsRoundFigureAmount_Earned)
                                InsertStr = "insert into PRoll_EmployeeActualEarningSalaryHeads(EmployeeId,SalaryMonthYear,SalaryHeadId,SalaryHeadAmount) select " + Convert.ToInt32(EmployeeId) + ",'" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "'," + dr["SalaryHeadId"].ToString() + "," + CommonFunction.ConvertToLong(BaseRate);
                            else
                                InsertStr = "insert into PRoll_EmployeeActualEarningSalaryHeads(EmployeeId,SalaryMonthYear,SalaryHeadId,SalaryHeadAmount) select " + Convert.ToInt32(EmployeeId) + ",'" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "'," + dr["SalaryHeadId"].ToString() + "," + Convert.ToDecimal(BaseRate);
                            SmartOfficePayroll_ExecuteNonQuery(InsertStr, "");
                         
                            // The same amount is appended to the in-memory earning table with
                            // IsPayInSalaryPayslip true, IsShowInNetEarningOnly false and IsFBP
                            // left at its default, so later heads' Earned{name} tokens see it.
                            if (IsRoundFigureAmount_Earned)
                                objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Add(EmployeeId, SalaryMonth, Convert.ToInt32(dr["SalaryHeadId"]), CommonFunction.ConvertToLong(BaseRate), true, false);
                            else
                                objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Add(EmployeeId, SalaryMonth, Convert.ToInt32(dr["SalaryHeadId"]), Convert.ToDecimal(BaseRate), true, false);
                            // objProcessedCalOnPayrollProcess receives the head id as text along
                            // with the amount. In the rounded case the amount is rounded to 2
                            // places and then passed to Convert.ToInt64, which rounds half to
                            // even, so 2700.50 becomes 2700 and 2701.50 becomes 2702.
                            if (IsRoundFigureAmount_Earned)
                                objProcessedCalOnPayrollProcess.Rows.Add(Convert.ToString(dr["SalaryHeadId"]), Convert.ToInt64(Math.Round(Convert.ToDecimal(BaseRate), 2)));
                            else
                                objProcessedCalOnPayrollProcess.Rows.Add(Convert.ToString(dr["SalaryHeadId"]), Convert.ToDecimal(BaseRate));

                        }
                    }
                 

                }
               
            }
            }
        }
    }
}
