/*
 * Stores payroll formulas in the PRoll_Formula table and checks them before use. Adding or
 * updating rejects a name that another formula already has. Updating is also refused while any
 * payroll month from the current fiscal year's April start onward has attendance locked, and
 * deletion is refused while a salary structure head still uses the formula. VerifyFormula replaces
 * every placeholder it knows with a dummy value and evaluates the text with NCalc plus the Min,
 * Max and SOIf handlers, so only syntax or evaluation errors are reported. Most methods that query
 * open the inherited connection first and close it in finally.
 */
using ralroNor.Data_Access_Layler;
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using NCalc;
using System.Data.OleDb;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Every statement is built as concatenated SQL text. String values have their single quotes
    /// doubled, so a name such as Basic's is sent as 'Basic''s' and stored as typed.
    /// </summary>
    public class FormulaManagement : DatabaseGlobal
    {
        /// <summary>
        /// The name check and the insert run on one opened connection. A duplicate aborts before
        /// anything is written, and the finally block still closes the connection while the
        /// exception travels to the caller.
        /// </summary>
        public void AddFormula(Formula objFormula)
        {
            try
            {
                OpenConnection();
                // A null name is treated as an empty string, so it is checked and stored as ''.
                string Sql = "select 1 from PRoll_Formula where FormulaName='" + (objFormula.FormulaName ?? "").Replace("'", "''") + "'";
                int Result = SmartOfficePayroll_ExecuteScalarInt(Sql, "");
                // Any positive scalar means a row with exactly this name already exists. The ",
                // 18, 0" suffix is simply part of the message text the caller receives.
                if(Result>0)
                {
                    throw new Exception("FormulaName is already exists., 18, 0");
                }
                // The Component column is filled from SelectedComponents here, while UpdateFormula
                // writes the Component property into the same column.
                Sql = " INSERT INTO PRoll_Formula (FormulaName, Expression,Component) Values ('" + (objFormula.FormulaName ?? "").Replace("'", "''") + "', '" + (objFormula.Expression ?? "").Replace("'", "''") + "','" + (objFormula.SelectedComponents ?? "").Replace("'", "''") + "')";
                this.SmartOfficePayroll_ExecuteNonQuery(Sql);
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Returns the placeholder tokens, braces included, that the two validation methods treat
        /// as known only during payroll processing. Text and Value are identical, so the same
        /// string can be shown in a list and searched for inside an expression with Contains. A new
        /// list is built on every call, so a caller may change it freely.
        /// </summary>
        public List<SelectListItem> GetAllComponentForClaculateWhilePayrollProcess()
        {
            List<SelectListItem> lst = new List<SelectListItem>();
            lst.Add(new SelectListItem() { Text = "{TotalPayDays}", Value = "{TotalPayDays}" });
            lst.Add(new SelectListItem() { Text = "{TotalPresentDays}", Value = "{TotalPresentDays}" });
            lst.Add(new SelectListItem() { Text = "{TotalPenaltyDays}", Value = "{TotalPenaltyDays}" });
            lst.Add(new SelectListItem() { Text = "{TotalSalaryCalendarDays}", Value = "{TotalSalaryCalendarDays}" });
            lst.Add(new SelectListItem() { Text = "{TotalActualSalaryCalendarDays}", Value = "{TotalActualSalaryCalendarDays}" });
            lst.Add(new SelectListItem() { Text = "{TotalDurationWorkedHours}", Value = "{TotalDurationWorkedHours}" });
            lst.Add(new SelectListItem() { Text = "{TotalHolidayGroupHolidayCount}", Value = "{TotalHolidayGroupHolidayCount}" });
            lst.Add(new SelectListItem() { Text = "{TotalHolidayGroupHolidayCountSalaryCalendar}", Value = "{TotalHolidayGroupHolidayCountSalaryCalendar}" });
            lst.Add(new SelectListItem() { Text = "{TotalLateCountAfterGraceTime}", Value = "{TotalLateCountAfterGraceTime}" });
            lst.Add(new SelectListItem() { Text = "{TotalMissedPunchCount}", Value = "{TotalMissedPunchCount}" });
            lst.Add(new SelectListItem() { Text = "{TotalPaidLeaveTaken}", Value = "{TotalPaidLeaveTaken}" });
            lst.Add(new SelectListItem() { Text = "{PTGross}", Value = "{PTGross}" });
            lst.Add(new SelectListItem() { Text = "{TotalLOPLeaveTaken}", Value = "{TotalLOPLeaveTaken}" });
            lst.Add(new SelectListItem() { Text = "{TotalAbsentDays}", Value = "{TotalAbsentDays}" });
            lst.Add(new SelectListItem() { Text = "{TotalPTGrossamount}", Value = "{TotalPTGrossamount}" });
            lst.Add(new SelectListItem() { Text = "{TotalPresentWithoutWOPCount}", Value = "{TotalPresentWithoutWOPCount}" });
            lst.Add(new SelectListItem() { Text = "{TotalPaidHolidaysWithPresentCount}", Value = "{TotalPaidHolidaysWithPresentCount}" });
            lst.Add(new SelectListItem() { Text = "{TotalPaidHolidaysWithoutPresentCount}", Value = "{TotalPaidHolidaysWithoutPresentCount}" });
            lst.Add(new SelectListItem() { Text = "{TotalWeekOffCount}", Value = "{TotalWeekOffCount}" });
            lst.Add(new SelectListItem() { Text = "{TotalWeekOffwithoutPaidLeaveCount}", Value = "{TotalWeekOffwithoutPaidLeaveCount}" });
            lst.Add(new SelectListItem() { Text = "{TotalHolidayWithoutPaidLeaveCount}", Value = "{TotalHolidayWithoutPaidLeaveCount}" });
            lst.Add(new SelectListItem() { Text = "{TotalPaidHolidaysCount}", Value = "{TotalPaidHolidaysCount}" });
            lst.Add(new SelectListItem() { Text = "{TotalWeekOffPresentCount}", Value = "{TotalWeekOffPresentCount}" });
            lst.Add(new SelectListItem() { Text = "{TotalWeekOffWithoutPresentCount}", Value = "{TotalWeekOffWithoutPresentCount}" });
            lst.Add(new SelectListItem() { Text = "{TotalLOPArrearDays}", Value = "{TotalLOPArrearDays}" });
            lst.Add(new SelectListItem() { Text = "{TotalLateCount}", Value = "{TotalLateCount}" });
            lst.Add(new SelectListItem() { Text = "{TotalLateByMins}", Value = "{TotalLateByMins}" });
            lst.Add(new SelectListItem() { Text = "{TotalEarlyByMins}", Value = "{TotalEarlyByMins}" });
            lst.Add(new SelectListItem() { Text = "{TotalEarlyCount}", Value = "{TotalEarlyCount}" });
            lst.Add(new SelectListItem() { Text = "{ActualSalaryCalendarDays}", Value = "{ActualSalaryCalendarDays}" });
            lst.Add(new SelectListItem() { Text = "{ShiftRosterWeeklyOff}", Value = "{ShiftRosterWeeklyOff}" });
            lst.Add(new SelectListItem() { Text = "{ShiftRosterWeeklyOffSalaryCalendayDays}", Value = "{ShiftRosterWeeklyOffSalaryCalendayDays}" });
            lst.Add(new SelectListItem() { Text = "{DailyMissedPunch}", Value = "{DailyMissedPunch}" });
            lst.Add(new SelectListItem() { Text = "{DailyLateByMins}", Value = "{DailyLateByMins}" });
            lst.Add(new SelectListItem() { Text = "{DailyEarlyByMins}", Value = "{DailyEarlyByMins}" });
            lst.Add(new SelectListItem() { Text = "{DailyUnitProduced}", Value = "{DailyUnitProduced}" });
            lst.Add(new SelectListItem() { Text = "{DailyPresent}", Value = "{DailyPresent}" });
            lst.Add(new SelectListItem() { Text = "{DailyAbsent}", Value = "{DailyAbsent}" });
            lst.Add(new SelectListItem() { Text = "{DailyWeeklyOff}", Value = "{DailyWeeklyOff}" });
            lst.Add(new SelectListItem() { Text = "{DailyHoliday}", Value = "{DailyHoliday}" });
            lst.Add(new SelectListItem() { Text = "{DailyLeaveStatus}", Value = "{DailyLeaveStatus}" });
            lst.Add(new SelectListItem() { Text = "{DailyOT}", Value = "{DailyOT}" });
            lst.Add(new SelectListItem() { Text = "{DailyOT1}", Value = "{DailyOT1}" });
            lst.Add(new SelectListItem() { Text = "{DailyOT2}", Value = "{DailyOT2}" });
            lst.Add(new SelectListItem() { Text = "{DailyOT3}", Value = "{DailyOT3}" });
            lst.Add(new SelectListItem() { Text = "{DailyTotalDuration}", Value = "{DailyTotalDuration}" });
            lst.Add(new SelectListItem() { Text = "{ShiftDuration}", Value = "{ShiftDuration}" });
            return lst;
        }
        /// <summary>
        /// Returns one line for each current salary structure head that uses this formula with
        /// CalcType "Formula" but is not marked to calculate during payroll processing, whenever
        /// the passed expression mentions any processing-time token. An empty string means there is
        /// nothing to report, and so does a FormulaId of 0 or less, because the query is skipped.
        /// The expression checked is the one passed in, not the stored one.
        /// </summary>
        public string ValidatePayrollComponent_CalculateWhilePayrollProcess(int FormulaId, string FormulaExpression)
        {
            StringBuilder sb = new StringBuilder();
            if (FormulaId > 0)
            {
                // Only heads whose ValidTo is today or later are counted. Today's date is written
                // between # delimiters as yyyy-MM-dd, and the FormulaId is an integer appended
                // directly.
                string Sql = "SELECT PRoll_SalaryStructureHeads.CalcType,PRoll_SalaryStructureHeads.FormulaId,PRoll_SalaryStructureHeads.IsCalOnPayrollProcess,PRoll_SalaryStructure.SalaryStructureName,PRoll_SalaryHeads.SalaryHeadName FROM (PRoll_SalaryStructureHeads INNER JOIN PRoll_SalaryStructure ON PRoll_SalaryStructureHeads.SalaryStructureId = PRoll_SalaryStructure.SalaryStructureId) INNER JOIN PRoll_SalaryHeads ON PRoll_SalaryStructureHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId  where ValidTo>=#" + DateTime.Now.ToString("yyyy-MM-dd") + "# and PRoll_SalaryStructureHeads.FormulaId=" + FormulaId.ToString();
                DataTable dt = SmartOfficePayroll_ReturnDataTable(Sql);
                var Components = GetAllComponentForClaculateWhilePayrollProcess();
                foreach (DataRow dr in dt.Rows)
                {
                    string CalcType = dr["CalcType"].ToString();
                    // A NULL flag counts as not marked.
                    bool IsCalOnPayrollProcess = dr["IsCalOnPayrollProcess"] == DBNull.Value ? false : Convert.ToBoolean(dr["IsCalOnPayrollProcess"]);
                    string SalaryStructureName = dr["SalaryStructureName"].ToString();
                    string SalaryHeadName = dr["SalaryHeadName"].ToString();
                    if (CalcType == "Formula" && FormulaId > 0)
                    {
                        foreach (SelectListItem Component in Components)
                        {
                            // The loop stops at the first token found, so each unmarked head adds
                            // at most one line, and a marked head adds none. Example: with
                            // "{TotalPayDays}*{DailyOT}" and one unmarked head, a single line
                            // naming {TotalPayDays} is produced, because that token comes earlier
                            // in the list.
                            if (FormulaExpression.Contains(Component.Text) && !IsCalOnPayrollProcess)
                            {
                                sb.AppendLine("Mark Calculate while payroll Process for SalaryHead -" + SalaryHeadName + " and SalaryStructureName-" + SalaryStructureName + " and Component Name-" + Component.Text);
                                break;
                            }
                        }
                    }

                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Checks a single head. The caller supplies that head's calc type and flag, and the
        /// expression is read from the database by id. That read happens even when CalcType is not
        /// "Formula". The fixed message is returned on the first matching token; otherwise the
        /// result is an empty string.
        /// </summary>
        public string ValidatePayrollComponent_CalculateWhilePayrollProcessByFormulaId(string CalcType, int FormulaId,bool IsCalOnPayrollProcess)
        {
            string FormulaExpression = GetFormulaExpressionByFormulaId(FormulaId);
            var Components = GetAllComponentForClaculateWhilePayrollProcess();
            if (CalcType == "Formula" && FormulaId > 0)
            {
                foreach (SelectListItem Component in Components)
                {
                    if (FormulaExpression.Contains(Component.Text) && !IsCalOnPayrollProcess)
                    {
                       return "Mark Component as Calculate While Payroll Process";
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// Checks that a formula parses and evaluates. It replaces every placeholder it knows with
        /// a dummy value and runs NCalc over the result, discarding the computed value. Item1 is
        /// the message, Item2 is whether the check passed, and Item3 is the substituted text.
        /// Because substitution updates the same variable step by step, a failing tuple shows how
        /// far the replacement had got.
        /// </summary>
        public Tuple<string, bool,string> VerifyFormula(string FormulaExpression, string Components)
        {
            Tuple<string, bool, string> result = Tuple.Create<string, bool, string>("Formula Verified Successfully", true, "");
            try
            {
                // Components is a '$'-separated list, and only pieces containing "Component" are
                // replaced with 1. A null Components throws here, and the catch turns it into a
                // failed tuple carrying the exception message.
                foreach (string Component in Components.Split('$'))
                {
                    if (Component.Contains("Component"))
                    {
                        FormulaExpression = FormulaExpression.Replace(Component, "1");
                    }
                }
                SalaryHeadManagement objSalaryHeadManagement = new SalaryHeadManagement();
                // Salary head names come from SalaryHeadManagement, so every head it returns is
                // accepted in both TotalEarned{...} and Earned{...} form.
                DataTable dt = objSalaryHeadManagement.GetAllSalaryHeads();
                foreach (DataRow dr in dt.Rows)
                {
                    // TotalEarned must be replaced before Earned. Earned{Basic} is a substring of
                    // TotalEarned{Basic}, so doing Earned first would leave "Total1" in the text
                    // instead of 1.
                    string SalaryHeadName = "TotalEarned{" + dr["SalaryHeadName"] + "}";
                    FormulaExpression = FormulaExpression.Replace(SalaryHeadName, "1");
                }
                foreach (DataRow dr in dt.Rows)
                {
                    string SalaryHeadName = "Earned{" + dr["SalaryHeadName"] + "}";
                    FormulaExpression = FormulaExpression.Replace(SalaryHeadName, "1");
                }


                // Numeric tokens become 1, the flag tokens become true, and {ShortFallDays}
                // becomes 0. Text-valued tokens become '' (an empty string literal), so
                // comparisons against quoted text still compare two strings. Doubled quotes are
                // collapsed before those text tokens are replaced, so the freshly inserted '' stay
                // intact. Finally, [ and ] turn into quotes, which makes any bracketed text,
                // otherwise read by NCalc as a parameter name, into a string literal.
                FormulaExpression = FormulaExpression.Replace("{Gross Salary}", "1")
                                                     .Replace("{CTC}", "1")
                                                     .Replace("{No Of Years Service Completed}", "1")
                                                     .Replace("{No Of Months Service Completed}", "1")
                                                     .Replace("{OverTime1}", "1")
                                                     .Replace("{OverTime2}", "1")
                                                     .Replace("{OverTime3}", "1")
                                                     .Replace("{OverTime}", "1")
                                                     .Replace("{TotalPayDays}", "1")
                                                     .Replace("{TotalPresentDays}", "1")
                                                     .Replace("{TotalPenaltyDays}", "1")
                                                     .Replace("{TotalSalaryCalendarDays}", "1")
                                                     .Replace("{ActualSalaryCalendarDays}", "1")
                                                     .Replace("{TotalAbsentDays}", "1")
                                                     .Replace("{TotalPTGrossamount}", "1")
                                                     .Replace("{TotalPaidLeaveTaken}", "1")
                                                     .Replace("{TotalLOPLeaveTaken}", "1")
                                                     .Replace("{TotalAbsentDays}", "1")
                                                     .Replace("{TotalPTGrossamount}", "1")
                                                     .Replace("{TotalLateByMins}", "1")
                                                     .Replace("{TotalLateCount}", "1")
                                                     .Replace("{TotalEarlyCount}", "1")
                                                     .Replace("{TotalEarlyByMins}", "1")
                                                     .Replace("{TotalNonPayDays}", "1")
                                                     .Replace("{DailyLateByMins}", "1")
                                                     .Replace("{DailyEarlyByMins}", "1")
                                                     .Replace("{TotalWeekOffCount}", "1")
                                                     .Replace("{TotalWeekOffwithoutPaidLeaveCount}", "1")
                                                     .Replace("{TotalHolidayWithoutPaidLeaveCount}", "1")
                                                     .Replace("{TotalPaidHolidaysCount}", "1")
                                                     .Replace("TotalEarned{PT}", "1")
                                                     .Replace("{TotalWeekOffPresentCount}", "1")
                                                     .Replace("{TotalWeekOffWithoutPresentCount}", "1")
                                                     .Replace("{TotalMissedPunchCount}", "1")
                                                     .Replace("{DailyMissedPunch}", "1")
                                                     .Replace("{TotalDurationWorkedHours}", "1")
                                                     .Replace("{TotalPresentWithoutWOPCount}", "1")
                                                     .Replace("{ShiftRosterWeeklyOff}", "1")
                                                     .Replace("{ShiftRosterWeeklyOffSalaryCalendayDays}", "1")
                                                     .Replace("{TotalPaidHolidaysWithPresentCount}", "1")
                                                     .Replace("{TotalPaidHolidaysWithoutPresentCount}", "1")
                                                     .Replace("{TotalLOPArrearDays}", "1")
                                                     .Replace("{DailyPresent}", "1")
                                                     .Replace("{DailyAbsent}", "1")
                                                     .Replace("{DailyIsOnLeave}", "1")
                                                     .Replace("{DailyHoliday}", "1")
                                                     .Replace("{DailyOT}", "1")
                                                     .Replace("{DailyOT1}", "1")
                                                     .Replace("{DailyOT2}", "1")
                                                     .Replace("{DailyOT3}", "1")
                                                     .Replace("{DailyTotalDuration}", "1")
                                                     .Replace("{ShiftDuration}", "1")
                                                     .Replace("{IsFixWage}", "1")
                                                     .Replace("{DailyWage1}", "1")
                                                     .Replace("{DailyWage2}", "1")
                                                     .Replace("{DailyWage3}", "1")
                                                     .Replace("{DailyWage4}", "1")
                                                     .Replace("{DailyWage5}", "1")
                                                     .Replace("{DailyWage6}", "1")
                                                     .Replace("{DailyUnitProduced}", "1")
                                                     .Replace("{DailyLeaveStatus}", "1")
                                                     .Replace("{DailyWeeklyOff}", "1")
                                                     .Replace("{TotalLateCountAfterGraceTime}", "1")
                                                     .Replace("{PTGross}", "1")
                                                     .Replace("{TotalHolidayGroupHolidayCount}", "1")
                                                     .Replace("{TotalHolidayGroupHolidayCountSalaryCalendar}", "1")
                                                     .Replace("{TotalActualSalaryCalendarDays}", "1")
                                                     .Replace("EmpDetails{IsMetro}", "true")
                                                     .Replace("{ShortFallDays}", "0")
                                                     .Replace("EmpDetails{IsPF}", "true")
                                                     .Replace("EmpDetails{IsESI}", "true")
                                                     .Replace("{Salary Calendar Days}", "1")
                                                     .Replace("{Days in Month}","1")
                                                     .Replace("{LWFEarnedGross}", "1")
                                                     .Replace("''", "'")
                                                     .Replace("EmpDetails{Grade}", "''")
                                                     .Replace("{DayName}", "''")
                                                     .Replace("EmpDetails{Team}", "''")
                                                     .Replace("EmpDetails{EmployementType}", "''")
                                                     .Replace("EmpDetails{Designation}", "''")
                                                    .Replace("[","'")
                                                    .Replace("]","'");

                // Active shifts with ShiftId above 4 are read through DataGridDAL. Each shift code
                // is accepted in both Shift{code} and ShiftDaily{code} form.
                DataGridDAL objDataGridDAL = new DataGridDAL();
                DataTable dtShift = new DataTable();
                objDataGridDAL.getDataGridRecordsWithSQL("select * from shifts where ShiftId>4 and RecordStatus=1", ref dtShift, "");
                foreach (DataRow dr in dtShift.Rows)
                {
                    string Shift = "Shift{" + dr["ShiftCode"] + "}";
                    FormulaExpression = FormulaExpression.Replace(Shift, "1");
                    Shift = "ShiftDaily{" + dr["ShiftCode"] + "}";
                    FormulaExpression = FormulaExpression.Replace(Shift, "1");
                }
                // Active leave types are accepted in the same way, as LeaveType{code} and
                // DailyLeave{code}.
                DataTable dtLeave = new DataTable();
                objDataGridDAL.getDataGridRecordsWithSQL("select * from LeaveTypes where RecordStatus=1", ref dtLeave, "");
                foreach (DataRow dr in dtLeave.Rows)
                {
                    string Leave = "LeaveType{" + dr["LeaveTypeCode"] + "}";
                    FormulaExpression = FormulaExpression.Replace(Leave, "1");
                    Leave = "DailyLeave{" + dr["LeaveTypeCode"] + "}";
                    FormulaExpression = FormulaExpression.Replace(Leave, "1");
                }

                // Salary heads that have department daily wage details are accepted as
                // CompanyDepartmentSalaryHead{name}.
                CompanyDepartmentDailyWageDAL objCompanyDepartmentDailyWageDAL = new CompanyDepartmentDailyWageDAL();
                DataTable dtCompanyDepartmentDailyWageDetails = objCompanyDepartmentDailyWageDAL.GetCompanyDepartmentDailyWageDetailsSalaryHeadName();
                foreach (DataRow dr in dtCompanyDepartmentDailyWageDetails.Rows)
                {
                    string SalaryHeadName = "CompanyDepartmentSalaryHead{" + dr["SalaryHeadName"] + "}";
                    FormulaExpression = FormulaExpression.Replace(SalaryHeadName, "1");
                }



                // Each handler is attached only when the substituted text contains its name
                // anywhere, even inside a longer word. All the attached handlers share the one
                // EvaluateFunction event.
                var expr = new Expression(FormulaExpression);
                if (FormulaExpression.Contains("Min"))
                    expr.EvaluateFunction += Min;
                if (FormulaExpression.Contains("Max"))
                    expr.EvaluateFunction += Max;
                if (FormulaExpression.Contains("SOIf"))
                    expr.EvaluateFunction += SOIf;
                // Evaluate is called only to surface errors: bad syntax or a failing evaluation
                // throws into the catch, and result2 is never read.
                var result2 = expr.Evaluate();
                result = Tuple.Create<string, bool, string>("Formula Verified Successfully", true, FormulaExpression);
                return result;
            }
            catch (Exception ex)
            {
                // The message comes straight from the exception, and Item3 holds the expression as
                // far as substitution had reached.
                result = Tuple.Create<string, bool, string>(ex.Message, false, FormulaExpression);
                return result;
            }

        }
        /// <summary>
        /// Accepts up to six arguments, evaluating each one and converting it to double. Unused
        /// slots start at 10000000 so they do not win. Min(3, 8) compares 3, 8 and four copies of
        /// 10000000, giving 3. A seventh argument is never evaluated, and when every argument
        /// exceeds 10000000 the result is 10000000.
        /// </summary>
        private void Min(string name, FunctionArgs functionArgs)
        {
            // Every function of the formula comes here; this one answers only its own name.
            if (name != "Min") return;
            Double Value1 = 10000000;
            Double Value2 = 10000000;
            Double Value3 = 10000000;
            Double Value4 = 10000000;
            Double Value5 = 10000000;
            Double Value6 = 10000000;
            if (functionArgs.Parameters.Count() >= 1)
                Value1 = Convert.ToDouble(functionArgs.Parameters[0].Evaluate());
            if (functionArgs.Parameters.Count() >= 2)
                Value2 = Convert.ToDouble(functionArgs.Parameters[1].Evaluate());
            if (functionArgs.Parameters.Count() >= 3)
                Value3 = Convert.ToDouble(functionArgs.Parameters[2].Evaluate());
            if (functionArgs.Parameters.Count() >= 4)
                Value4 = Convert.ToDouble(functionArgs.Parameters[3].Evaluate());
            if (functionArgs.Parameters.Count() >= 5)
                Value5 = Convert.ToDouble(functionArgs.Parameters[4].Evaluate());
            if (functionArgs.Parameters.Count() >= 6)
                Value6 = Convert.ToDouble(functionArgs.Parameters[5].Evaluate());
            double[] numbers = { Value1, Value2, Value3, Value4, Value5, Value6 };
            functionArgs.Result = numbers.Min();
        }
        /// <summary>
        /// Works the same way as Min, but unused slots hold 0. Max(4, 9) gives 9, while Max(-5, -2)
        /// gives 0 because the empty slots join the comparison. Arguments after the sixth are
        /// ignored.
        /// </summary>
        private void Max(string name, FunctionArgs functionArgs)
        {
            // Every function of the formula comes here; this one answers only its own name.
            if (name != "Max") return;
            Double Value1 = 0;
            Double Value2 = 0;
            Double Value3 = 0;
            Double Value4 = 0;
            Double Value5 = 0;
            Double Value6 = 0;
            if (functionArgs.Parameters.Count() >= 1)
                Value1 = Convert.ToDouble(functionArgs.Parameters[0].Evaluate());
            if (functionArgs.Parameters.Count() >= 2)
                Value2 = Convert.ToDouble(functionArgs.Parameters[1].Evaluate());
            if (functionArgs.Parameters.Count() >= 3)
                Value3 = Convert.ToDouble(functionArgs.Parameters[2].Evaluate());
            if (functionArgs.Parameters.Count() >= 4)
                Value4 = Convert.ToDouble(functionArgs.Parameters[3].Evaluate());
            if (functionArgs.Parameters.Count() >= 5)
                Value5 = Convert.ToDouble(functionArgs.Parameters[4].Evaluate());
            if (functionArgs.Parameters.Count() >= 6)
                Value6 = Convert.ToDouble(functionArgs.Parameters[5].Evaluate());
            double[] numbers = { Value1, Value2, Value3, Value4, Value5, Value6 };
            functionArgs.Result = numbers.Max();
        }
        /// <summary>
        /// Needs at least three arguments; fewer throws on the missing index. All three are
        /// evaluated before choosing, so an error in the branch not taken still fails the formula.
        /// The condition goes through Convert.ToBoolean, so a nonzero number or the text "true"
        /// counts as true.
        /// </summary>
        private static void SOIf(string name, FunctionArgs functionArgs)
        {
            // Every function of the formula comes here; this one answers only its own name.
            if (name != "SOIf") return;
            object BoolValue = functionArgs.Parameters[0].Evaluate();
            object TrueValue = functionArgs.Parameters[1].Evaluate();
            object FalseValue = functionArgs.Parameters[2].Evaluate();
            if (Convert.ToBoolean(BoolValue))
                functionArgs.Result = TrueValue;
            else
                functionArgs.Result = FalseValue;
        }
        /// <summary>
        /// Checks run in this order: any locked attendance month in the current fiscal year stops
        /// the update, then a name used by a different formula stops it, and only then are the
        /// name, expression and Component overwritten by id.
        /// </summary>
        public void UpdateFormula(Formula objFormula)
        {
            try
            {
                this.OpenConnection();
                int fiscalYearStart = 0;
                string Sql;
                DateTime FiscalYearStartDate = DateTime.MinValue;
                string BindingDate;
                // The fiscal year starts on 1 April. In February the start is 1 April of the
                // previous year; in May it is 1 April of the current year.
                if (DateTime.Now.Month > 3)
                {
                    fiscalYearStart = Convert.ToInt32(DateTime.Now.Year);
                }
                else
                {
                    fiscalYearStart = Convert.ToInt32(DateTime.Now.AddYears(-1).Year);
                }
                FiscalYearStartDate = Convert.ToDateTime(Convert.ToString(fiscalYearStart) + "-04-01");
                BindingDate = FiscalYearStartDate.ToString("yyyy-MM-dd");
                FiscalYearStartDate = Convert.ToDateTime(BindingDate);
                // A single locked month on or after the fiscal year start blocks every formula
                // update, whichever formula is being changed.
                Sql = "select 1 from PRoll_Month where PayrollMonth>=#" + FiscalYearStartDate.ToString("yyyy-MM-dd") + "# and IsAttendanceLocked=true";
                int Result = SmartOfficePayroll_ExecuteScalarInt(Sql, "");
                if (Result > 0)
                {
                    throw new Exception("All the months for this financial year should be unlocked., 18, 0");
                }
                // Excluding the formula's own id lets it be saved again under its current name.
                Sql = "select 1 from PRoll_Formula where FormulaName='" + (objFormula.FormulaName ?? "").Replace("'", "''") + "' and FormulaId<>" + objFormula.FormulaId.ToString();
                int Result1 = SmartOfficePayroll_ExecuteScalarInt(Sql);
                if (Result1 > 0)
                {
                    throw new Exception("FormulaName is already exists., 18, 0");
                }


                // A null name, expression or component is stored as an empty string.
                Sql = "UPDATE PRoll_Formula SET    FormulaName = '" + (objFormula.FormulaName ?? "").Replace("'", "''") + "', Expression = '" + (objFormula.Expression ?? "").Replace("'", "''") + "',Component='" + (objFormula.Component ?? "").Replace("'", "''") + "' WHERE  FormulaId = " + objFormula.FormulaId.ToString() + " ";
                this.SmartOfficePayroll_ExecuteNonQuery(Sql);
            }
            finally
            {
                this.CloseConnection();
            }
        }

        /// <summary>
        /// Reads only the first matching row. FormulaId stays 0 when no row matches, which marks
        /// the formula as not found. FormulaId goes through Convert.ToInt16, so an id above 32767
        /// throws OverflowException.
        /// </summary>
        public Formula GetFormulaDetails(int FormulaId)
        {
            DataSet ds = new DataSet();
            Formula objFormula = new Formula { FormulaId = 0 };
            try
            {
                this.OpenConnection();
                string Sql = "SELECT * FROM   PRoll_Formula WHERE FormulaId = " + FormulaId.ToString();
                this.SmartOfficePayroll_FillDataset(Sql, "", ds, "");

                if (ds.Tables[0].Rows.Count > 0)
                {
                    objFormula.FormulaId = Convert.ToInt16(ds.Tables[0].Rows[0]["FormulaId"]);
                    objFormula.Expression = Convert.ToString(ds.Tables[0].Rows[0]["Expression"]);
                    objFormula.FormulaName = Convert.ToString(ds.Tables[0].Rows[0]["FormulaName"]);
                    objFormula.Component = Convert.ToString(ds.Tables[0].Rows[0]["Component"]);
                }

            }
            finally
            {
                ds.Dispose();
                this.CloseConnection();
            }
            return objFormula;
        }

        public string GetFormulaExpressionByFormulaName(string FormulaName)
        {
            string Expression = "";
            try
            {
                this.OpenConnection();
                // The name must match exactly, with its quotes doubled. Expression takes whatever
                // the scalar helper returns.
                string Sql = "SELECT Expression FROM   PRoll_Formula WHERE FormulaName = '" + (FormulaName ?? "").Replace("'", "''") + "'";
                Expression = SmartOfficePayroll_ExecuteScalarString(Sql);
            }
            finally
            {
                this.CloseConnection();
            }
            return Expression;
        }
        /// <summary>
        /// Opens and closes its own connection around the read, which is why the single-head
        /// validation above can call it directly.
        /// </summary>
        public string GetFormulaExpressionByFormulaId(int FormulaId)
        {
            string Expression = "";
            try
            {
                this.OpenConnection();
                string Sql = "SELECT Expression FROM   PRoll_Formula WHERE FormulaId = " + FormulaId.ToString();
                Expression = SmartOfficePayroll_ExecuteScalarString(Sql);
            }
            finally
            {
                this.CloseConnection();
            }
            return Expression;
        }

        public List<Formula> GetFormulas()
        {
            DataSet ds = new DataSet();
            List<TorroTec.Models.Formula> lstFormulas = new List<Models.Formula>();
            try
            {
                this.OpenConnection();
                // Reads every column of every formula and maps the first table's rows to Formula
                // objects with CommonFunction.ConvertDataTable.
                string Sql = "Select *from PRoll_Formula";
                this.SmartOfficePayroll_FillDataset(Sql, "", ds, "");
              
                lstFormulas = CommonFunction.ConvertDataTable<Formula>(ds.Tables[0]);

            }
            finally
            {
                ds.Dispose();
                this.CloseConnection();
            }
            return lstFormulas;
        }


        /// <summary>
        /// Runs the same query as GetFormulas but returns the first DataTable itself instead of
        /// mapped objects. The table is returned after the DataSet has been disposed in finally.
        /// </summary>
        public DataTable GetFormulasDataTable()
        {
            DataSet ds = new DataSet();
            try
            {
                this.OpenConnection();
                string Sql = "Select *from PRoll_Formula";
                this.SmartOfficePayroll_FillDataset(Sql, "", ds, "");

            }
            finally
            {
                ds.Dispose();
                this.CloseConnection();
            }
            return ds.Tables[0];
        }
        /// <summary>
        /// Deletion is refused while any salary structure head still references this id, so a
        /// formula in use cannot vanish from a structure. Deletion is by id only.
        /// </summary>
        public void DeleteFormula(int FormulaId)
        {
            try
            {
                this.OpenConnection();
                string Sql = "select 1 from PRoll_SalaryStructureHeads where FormulaId=" + FormulaId.ToString();
                int Result1 = SmartOfficePayroll_ExecuteScalarInt(Sql);
                if (Result1 > 0)
                {
                    throw new Exception("Formula cannot be deleted; it’s already being used in Salary Structure Heads., 18, 0");
                }
                Sql = "DELETE FROM   PRoll_Formula  WHERE FormulaId=" + FormulaId.ToString();
                this.SmartOfficePayroll_ExecuteNonQuery(Sql);
            }
            finally
            {
                this.CloseConnection();
            }
        }
    }
}
