/*
 * Works out salary heads day by day from attendance logs and records an employee's PF amount for
 * the financial year as a TDS exemption. For each day's attendance row, it fills the formula
 * template with that day's attendance, overtime, leave, shift, production and employee values. It
 * then evaluates the text with NCalc, stores the day's result and adds it to a running total. The
 * total is scaled and clamped, then added to shared deduction or earning tables; earnings are also
 * inserted into the database. CalculatePFFor80C combines projected salary heads, shared PF
 * settings and amounts already deducted into one exemption row, deleting any earlier row first.
 */
using System;
using System.Linq;
using TorroTec.Models;
using System.Data;
using System.Data.SqlClient;
using NCalc;
using ralroNor.Data_Access_Layler;
using MoreLinq;
namespace TorroTec.DataAccessLayer
{
    public partial class RecalculatePayrollManagement : DatabaseGlobal
    {
        private void CalculateDayWiseEraningOrDeduction(string EmployeeId, string FormulaExpression, SalaryHead objSalaryHead, string SalaryMonth,
            string CalcBasis,DataTable objSalaryStructureHeadsDataTable2)
        {
            decimal TotalAmount = 0;
            // Keeps the untouched template so that each day's loop pass can restart from it after
            // the previous day's substitutions.
            string FormulaExpression1 = FormulaExpression;
            var objcentral = new DataGridDAL();
            DataTable objLeaveTypes = new DataTable();
            DataTable  objShifts = new DataTable();

            // Active leave types map a day's LeaveTypeId to its code and supply the list of
            // DailyLeave tokens to zero.
            objLeaveTypes = objcentral.getDataGridRecordsWithSQL("select * from LeaveTypes where " + " RecordStatus=1", "");
            // All shifts are loaded so that every ShiftDaily token not belonging to the day's
            // shift can be set to zero.
            objShifts = objcentral.getDataGridRecordsWithSQL("select * from Shifts", "");
            EmployeeManagement objManagement = new EmployeeManagement();
            Employee objEmployee = objManagement.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
            DeptWiseSalaryHeadRateManagement objManagement1 = new DeptWiseSalaryHeadRateManagement();
            writelog("EmployeeCode-" + objEmployee.EmployeeCode + " and FormulaExpression-->" + FormulaExpression + " and TotalDurationWorkedHours--" + TotalDurationWorkedHours.ToString());
            objLeaveTypes = objcentral.getDataGridRecordsWithSQL("select * from LeaveTypes where " + " RecordStatus=1", "");
            // CompanyId and DepartmentId live outside the loop and are reset only inside the
            // IsFixWage branch. Without that token, a value set on an earlier day carries into
            // later days.
            int CompanyId = 0, DepartmentId = 0;decimal producedunit;producedunit = 0;
            // Each row is one attendance day for this employee, and each day produces one
            // evaluated amount and one stored row.
            foreach (DataRow dr in Local_AttendanceLogsDetails.Rows)
            {
                // Convert.ToInt16 throws OverflowException for minute values above 32767, and
                // DBNull minutes count as 0.
                int LateBy = dr["LateBy"] == System.DBNull.Value ? 0 : Convert.ToInt16(dr["LateBy"]);
                int OvertMins = dr["TotalDuration"] == System.DBNull.Value ? 0 : Convert.ToInt16(dr["TotalDuration"]);
                int EarlyMins = dr["EarlyBy"] == System.DBNull.Value ? 0 : Convert.ToInt16(dr["EarlyBy"]);
                // Day flags stay as text because they are spliced straight into the formula; a
                // missing flag becomes "0".
                string Present = dr["Present"] == System.DBNull.Value ? "0" : Convert.ToString(dr["Present"]);
                string Absent = dr["Absent"] == System.DBNull.Value ? "0" : Convert.ToString(dr["Absent"]);
                string WO = dr["WeeklyOff"] == System.DBNull.Value ? "0" : Convert.ToString(dr["WeeklyOff"]);
                string Holiday = dr["Holiday"] == System.DBNull.Value ? "0" : Convert.ToString(dr["Holiday"]);
                string IsOnLeave = dr["IsOnLeave"] == System.DBNull.Value ? "0" : Convert.ToString(dr["IsOnLeave"]);
                string LeaveStatus = dr["LeaveStatus"] == System.DBNull.Value ? "0" : Convert.ToString(dr["LeaveStatus"]);
                string LeaveTypeId = dr["LeaveTypeId"] == System.DBNull.Value ? "0" : Convert.ToString(dr["LeaveTypeId"]);
                string InDeviceId = dr["InDeviceId"].ToString();
                string ShiftId = dr["ShiftId"].ToString();
                // Looks up the shift code per day to build the token for the day's shift. For
                // example, shift code G gives ShiftDaily{G}, which is later replaced by the
                // Present flag.
                string SQL12 = "Select ShiftCode From Shifts where ShiftId=" + ShiftId;
                string ShiftCode = SmartOfficePayroll_ExecuteScalarString(SQL12,"");
                string strShiftCodeField = "ShiftDaily{" + ShiftCode + "}";
                int MissedInPunch = dr["MissedInPunch"] == System.DBNull.Value ? 0 : Convert.ToInt16(dr["MissedInPunch"]);
                int MissedOutPunch = dr["MissedOutPunch"] == System.DBNull.Value ? 0 : Convert.ToInt16(dr["MissedOutPunch"]);
                // The date is normalised to yyyy-MM-dd for the SQL filters, the stored row and the
                // log lines.
                string AttendanceDateLog = Convert.ToDateTime(dr["AttendanceDate"]).ToString("yyyy-MM-dd");
                // The produced-unit figure is per day, so it is cleared before each row is
                // processed.
                int DayWiseProcessUnitFlag = 0;producedunit = 0;
                FormulaExpression = FormulaExpression1;
                // Only formulas that use {IsFixWage} take part in production-based wages. When a
                // day has a positive ProducedUnit, the company and department daily wage amounts
                // replace the Component tokens and the flag stays 0. Otherwise the flag becomes 1.
                if (FormulaExpression.Contains("{IsFixWage}"))
                {
                    string SQL = "Select ProducedUnit,CompanyId,DepartmentId from Proll_DayWiseProductionUnit where EmployeeId=" + EmployeeId + " and AttendanceDate=#" + AttendanceDateLog +"# and CompanyId>0 and DepartmentId>0";
                    DataTable objDataTable = new DataTable();
                    SmartOfficePayroll_FillDataTable(SQL, "", objDataTable,"");
                    // The last-day values are cleared so that a day with no production falls back
                    // to the employee's own company and department at the insert.
                    CompanyId = 0; DepartmentId = 0;
                    if (objDataTable.Rows.Count > 0)
                    {
                        producedunit = Convert.ToDecimal(objDataTable.Rows[0]["ProducedUnit"]);
                        if (producedunit > 0)
                        {
                            CompanyId = Convert.ToInt32(objDataTable.Rows[0]["CompanyId"]);
                            DepartmentId = Convert.ToInt32(objDataTable.Rows[0]["DepartmentId"]);
                            DayWiseProcessUnitFlag = 0;
                            writelog("Records found for Employee " + objEmployee.EmployeeCode + " and Attendance Date " + AttendanceDateLog + " and DailyUnitProduced-" + producedunit.ToString()+ " and CompanyId-" + CompanyId.ToString() + " and DepartmentId-" + DepartmentId.ToString());
                            CompanyDepartmentDailyWageDAL daildwage = new CompanyDepartmentDailyWageDAL();
                            DataTable objSalaryStructureHeadsDataTable = daildwage.GetCompanyDepartmentDailyWageDetails(CompanyId, DepartmentId);
                            foreach (DataRow dr1 in objSalaryStructureHeadsDataTable.Rows)
                            {
                                string SalaryHeadName = dr1["SalaryHeadName"].ToString();
                                string Amount = dr1["Amount"].ToString();
                                writelog("SalaryHeadName " + SalaryHeadName + " and DailyUnitAmount " + Amount);
                                // Each Component{name} token becomes the daily wage amount for
                                // that head. For example, Component{Basic} with Amount 500 becomes
                                // 500.
                                FormulaExpression = FormulaExpression.Replace("Component{" + SalaryHeadName + "}", Amount);
                            }
                            writelog("Employeecode - " + objEmployee.EmployeeCode + " and AttendanceDate--" + AttendanceDateLog + " and FormulaExpression--" + FormulaExpression);
                        }
                        else
                            DayWiseProcessUnitFlag = 1;
                    }
                    else
                    {
                        DayWiseProcessUnitFlag = 1;
                    }

                    // Any Component token still left, such as every one on a day without
                    // production, is set to 0 so that the expression stays numeric.
                    if (FormulaExpression.Contains("Component{"))
                    {
                        foreach (DataRow dr1 in objSalaryStructureHeadsDataTable2.Rows)
                        {
                            string SalaryHead = Convert.ToString(dr1["SalaryHeadName"]);
                            SalaryHead = "Component{" + SalaryHead + "}";
                            FormulaExpression = FormulaExpression.Replace(SalaryHead, "0");
                        }
                    }

                }
                string strDayInterested = "";
                // When LeaveTypeId is 0 or unknown, no row matches, so dr12 is null and no leave
                // token is built for the day.
                DataRow dr12 = objLeaveTypes.Select("LeaveTypeId=" + LeaveTypeId).FirstOrDefault();


                // Production units and the department rate are fetched for every day whether or
                // not the formula refers to them.
                string SQL1 = "Select ProducedUnit from Proll_DayWiseProductionUnit where EmployeeId=" + EmployeeId + " and AttendanceDate='" + AttendanceDateLog + "'";
                decimal DayWiseProductionUnit = SmartOfficePayroll_ExecuteScalarDecimal(SQL1,"");
                // The rate comes from the department the employee worked in on that date, which
                // can differ from the home department.
                int DepartmentId1=objManagement1.GetDepartmentWorkedDepartmentId(EmployeeId, AttendanceDateLog);
                SQL1 = "Select Amount from Proll_DeptWiseSalaryHeadRate where DepartmentId=" + DepartmentId1.ToString();
                decimal DayWiseDepartmentRate = SmartOfficePayroll_ExecuteScalarDecimal(SQL1,"");
                if (dr12 != null)
                {
                    // Builds the DailyLeave token for the day's leave type so that it can take the
                    // LeaveStatus value before the other leave tokens are zeroed.
                    strDayInterested = "DailyLeave{" + dr12["LeaveTypeCode"]?.ToString() + "}";

                }
                int OverTime = dr["OverTime"] == System.DBNull.Value ? 0 : Convert.ToInt16(dr["OverTime"]);
                int OverTime1 = dr["OverTime1"] == System.DBNull.Value ? 0 : Convert.ToInt16(dr["OverTime1"]);
                int OverTime2 = dr["OverTime2"] == System.DBNull.Value ? 0 : Convert.ToInt16(dr["OverTime2"]);
                int OverTime3 = dr["OverTime3"] == System.DBNull.Value ? 0 : Convert.ToInt16(dr["OverTime3"]);
                int ShiftDuration = dr["ShiftDuration"] == System.DBNull.Value ? 0 : Convert.ToInt16(dr["ShiftDuration"]);
                // Daily OT is the sum of the three OT buckets only; the OverTime column is not
                // added.
                int TotalOT = OverTime1 + OverTime2 + OverTime3;
                // Minutes become hours as double text. For example, 90 minutes gives "1.5".
                string DailyOTHours = Convert.ToDouble(TotalOT / Convert.ToDouble(60)).ToString();
                string DailyOT1Hours = Convert.ToDouble(OverTime1 / Convert.ToDouble(60)).ToString();
                string DailyOT2Hours = Convert.ToDouble(OverTime2 / Convert.ToDouble(60)).ToString();
                string DailyOT3Hours = Convert.ToDouble(OverTime3 / Convert.ToDouble(60)).ToString();
                string DailyTotalDurationHours = Convert.ToDouble(OvertMins / Convert.ToDouble(60)).ToString();
                string DailyShiftDurationHours = Convert.ToDouble(ShiftDuration / Convert.ToDouble(60)).ToString();
                // MissedInPunch wins when it is non-zero; otherwise MissedOutPunch is used. For
                // example, in=0 and out=1 gives 1.
                decimal EvalutedValue = 0;int MissedPunch = 0;MissedPunch = MissedInPunch == 0 ? MissedOutPunch : MissedInPunch;

                // The weekday name is wrapped in single quotes so that NCalc compares it as a
                // string literal, for example 'Monday'.
                string DayName = "'" + Convert.ToDateTime(AttendanceDateLog).ToString("dddd") + "'";
                // Square brackets become single quotes, so bracketed text in the template is
                // treated as NCalc string literals instead of parameters. {DailyOT} does not match
                // inside {DailyOT1} because the closing brace follows OT directly.
                FormulaExpression = FormulaExpression.Replace("{DailyLateByMins}", LateBy.ToString())
                    .Replace("{DailyEarlyByMins}", EarlyMins.ToString())
                    .Replace("{DailyPresent}", Present.ToString())
                    .Replace("{DailyAbsent}", Absent.ToString())
                    .Replace("{DailyWeeklyOff}", WO.ToString())
                    .Replace("{DailyOT}", DailyOTHours.ToString())
                    .Replace("{DailyOT1}", DailyOT1Hours.ToString())
                    .Replace("{DailyOT2}", DailyOT2Hours.ToString())
                    .Replace("{DailyOT3}", DailyOT3Hours.ToString())
                    .Replace("{ShiftDuration}", DailyShiftDurationHours.ToString())
                    .Replace("{DailyTotalDuration}", DailyTotalDurationHours.ToString())
                    .Replace("{DayName}", DayName)
                    .Replace("[", "'")
                    .Replace("]", "'")
                    .Replace("{DailyHoliday}", Holiday.ToString())
                    .Replace("{DailyIsOnLeave}",IsOnLeave.ToString())
                    .Replace("{DailyLeaveStatus}",LeaveStatus.ToString())
                    .Replace("{DayWiseProductionUnit}", DayWiseProductionUnit.ToString())
                    .Replace("{DayWiseDepartmentRate}", DayWiseDepartmentRate.ToString())
                    .Replace("{DailyMissedPunch}", MissedPunch.ToString()).Replace("{TotalDurationWorkedHours}", TotalDurationWorkedHours.ToString());
                // The employee's ESI and PF flags enter the formula as 1 or 0.
                FormulaExpression = FormulaExpression.Replace("EmpDetails{IsESI}", objEmployee.ISESINo ? "1": "0");
                FormulaExpression = FormulaExpression.Replace("EmpDetails{IsPF}", objEmployee.ISPFNo ? "1" : "0");
                // The day's own leave token must be replaced here, before the loop below sets
                // every DailyLeave token to 0. Otherwise the day's leave would also become 0.
                if (!string.IsNullOrWhiteSpace(strDayInterested)) FormulaExpression = FormulaExpression.Replace(strDayInterested, LeaveStatus.ToString());
                // {IsFixWage} becomes 0 when production was found for the day and 1 when it was
                // not, so the formula can branch between unit-based and fixed daily wages.
                FormulaExpression = FormulaExpression.Replace("{IsFixWage}", DayWiseProcessUnitFlag.ToString()).Replace("{DailyUnitProduced}", producedunit.ToString())
                    .Replace("{DailyWage1}", objEmployee.DailyWage1.ToString()).Replace("{DailyWage2}", objEmployee.DailyWage2.ToString())
                    .Replace("{DailyWage3}", objEmployee.DailyWage3.ToString()).Replace("{DailyWage4}", objEmployee.DailyWage4.ToString())
                    .Replace("{DailyWage5}", objEmployee.DailyWage5.ToString()).Replace("{DailyWage6}", objEmployee.DailyWage6.ToString());
                // The day's shift token takes the Present flag before all remaining shift tokens
                // are zeroed below.
                FormulaExpression = FormulaExpression.Replace(strShiftCodeField, Present);
                // Line breaks in the stored template are removed so that the expression is one
                // line.
                FormulaExpression = FormulaExpression.Replace("\r\n", "");
                foreach (DataRow dr1 in objLeaveTypes.Rows)
                {
                    FormulaExpression = FormulaExpression.Replace("DailyLeave{" + dr1["LeaveTypeCode"]?.ToString() + "}", "0");
                }
                foreach (DataRow dr1 in objShifts.Rows)
                {
                    FormulaExpression = FormulaExpression.Replace("ShiftDaily{" + dr1["ShiftCode"]?.ToString() + "}", "0");
                }
                writelog("Employeecode - " + objEmployee.EmployeeCode + " and AttendanceDate--" + AttendanceDateLog + " and FormulaExpression -" + FormulaExpression);
                
                // The fully substituted text must contain only numbers, operators and quoted
                // literals, because any token left unreplaced reaches NCalc as it stands.
                Expression ex = new Expression(FormulaExpression);
                object s = ex.Evaluate();
                // Only the conversion is guarded; an exception from Evaluate itself propagates. A
                // conversion failure is ignored, leaving the day at 0, when the expression
                // contains "/0".
                try
                {
                    EvalutedValue = Convert.ToDecimal(s);
                }
                catch (Exception e)
                {
                    if (!FormulaExpression.Contains("/0"))
                        throw e;
                }
                writelog("Employeecode - " + objEmployee.EmployeeCode + " and AttendanceDate--" + AttendanceDateLog + " and EvalutedValue -" + EvalutedValue.ToString());
                // Daily results are summed, and the total is scaled and clamped after the loop.
                TotalAmount += EvalutedValue;
                // When no production row supplied a company or department, the employee's own
                // values are stored.
                if (CompanyId == 0)
                    CompanyId = objEmployee.CompanyId;
                if (DepartmentId == 0)
                    DepartmentId = objEmployee.DepartmentId;

                // Deleting first keeps one row per employee, date and salary head, so
                // recalculating the same month replaces the rows instead of duplicating them.
                SQL1 = "Delete from proll_EarnedDayWiseProduction where EmployeeId=" + EmployeeId + " and AttendanceDate=#" + AttendanceDateLog + "# and SalaryHeadId=" + objSalaryHead.SalaryHeadId;
                SmartOfficePayroll_ExecuteNonQuery(SQL1,"");
                // The stored expression has && wrapped in brackets and its single quotes doubled
                // so that it can sit inside the quoted SQL literal below.
                FormulaExpression = FormulaExpression.Replace("&&","[&&]");
                FormulaExpression = FormulaExpression.Replace("'", "''");
                SQL1 = "Insert into proll_EarnedDayWiseProduction(CompanyId,DepartmentId,EmployeeId,SalaryHeadId,AttendanceDate,Amount,ProducedUnit,PresentDay,FinalDailyFormulaExpression,PayrollMonth) "
                    +"  values('" + CompanyId + "','" + DepartmentId + "','" + EmployeeId + "','"
                    + objSalaryHead.SalaryHeadId + "','" + AttendanceDateLog + "','" + EvalutedValue + "','"
                    + producedunit.ToString() + "','" + Present.Replace("'", "''") + "','" + FormulaExpression +"','"+SalaryMonth.Replace("'", "''")+"')";
                SmartOfficePayroll_ExecuteNonQuery(SQL1,"");
            }
            // Deductions go only to the in-memory deduction table, while earnings are also
            // inserted into the earnings table.
            if (!objSalaryHead.IsEarning)
            {
                decimal SalaryHeadAmount = 0;
                if (CalcBasis == "PayDays")
                {
                    // PayDays basis prorates the summed total. For example, 3000 / 30 calendar
                    // days * 26 pay days = 2600.
                    SalaryHeadAmount = Convert.ToDecimal(TotalAmount) / SalaryCalendayDays * PayDays;
                }
                else
                {
                    SalaryHeadAmount = Convert.ToDecimal(TotalAmount);
                }
                // Unless the head allows negatives, a negative result is stored as 0.
                if (!objSalaryHead.IsAllowNegativeValue)
                {
                    if (SalaryHeadAmount < 0)
                        SalaryHeadAmount = 0;

                }
                // The row holds employee id, salary month, head id, the show-in-total-deduction
                // flag and the amount, in that order.
                objtmpPRoll_EmployeeActualDeductionSalaryHeads.Rows.Add(new object[] { Convert.ToInt32(EmployeeId),Convert.ToDateTime(SalaryMonth),objSalaryHead.SalaryHeadId,objSalaryHead.IsShowInTotalDeduction, SalaryHeadAmount }); ;
            }
            else
            {
                decimal SalaryHeadAmount = 0;
                if (CalcBasis == "PayDays")
                {
                    // The same proration as for deductions. For example, a total of 1500 over 30
                    // calendar days with 20 pay days gives 1000.
                    SalaryHeadAmount = Convert.ToDecimal(TotalAmount) / SalaryCalendayDays * PayDays;
                }
                else
                {
                    SalaryHeadAmount = Convert.ToDecimal(TotalAmount);
                }
                if (!objSalaryHead.IsAllowNegativeValue)
                {
                    if (SalaryHeadAmount < 0)
                        SalaryHeadAmount = 0;

                }

                // Convert.ToInt64 on a decimal rounds to the nearest whole number, with halves
                // going to the even neighbour, so 2600.5 is stored as 2600 and 2601.5 as 2602.
                string SQL = "insert into PRoll_EmployeeActualEarningSalaryHeads(EmployeeId,SalaryMonthYear,SalaryHeadId,SalaryHeadAmount) "
                    + "select " + EmployeeId + ",'" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "'," + objSalaryHead.SalaryHeadId + "," + Convert.ToInt64(Convert.ToDecimal(SalaryHeadAmount));
                SmartOfficePayroll_ExecuteNonQuery(SQL,"");
                // The earnings table receives the same rounded amount inserted above, followed by
                // the flags true and false.
                objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Add(new object[] { EmployeeId, SalaryMonth, objSalaryHead.SalaryHeadId, Convert.ToInt64(Convert.ToDecimal(SalaryHeadAmount)),true,false }); ;
                // The round-figure setting chooses whether the processed-calculation table gets
                // the CommonFunction.ConvertToLong result or the exact decimal.
                if (IsRoundFigureAmount_Earned)
                    objProcessedCalOnPayrollProcess.Rows.Add(new object[] {objSalaryHead.SalaryHeadId.ToString(),CommonFunction.ConvertToLong(SalaryHeadAmount)});
                else
                    objProcessedCalOnPayrollProcess.Rows.Add(new object[] { objSalaryHead.SalaryHeadId.ToString(), Convert.ToDecimal(SalaryHeadAmount) });
            }
        }
        /// <summary>
        /// Projects the employee's PF amount for the financial year and stores it as a PF Deduction
        /// exemption with declared and actual amounts equal. The projection uses projected salary
        /// heads, shared PF settings, remaining months and amounts already deducted, and any
        /// earlier row for the same year and exemption is deleted first.
        /// </summary>
        private void CalculatePFFor80C(string SalaryMonth,string EmployeeId,DataTable objSalaryStructureHeadsDataTable)
        {
            // With carry-forward on, the exemption settings come from the latest
            // EffectiveFinancialYear in the table instead of the current FinancialYear.
            string SQL = "select IsCarryForwardLastYearSettings from PRoll_MasterCompany";
            bool IsCarryForwardLastYearSettings = SmartOfficePayroll_ExecuteScalarBool(SQL,"");
            int FinancialYear1 = FinancialYear;
            if (IsCarryForwardLastYearSettings)
            {
                SQL = "select top 1  EffectiveFinancialYear from PRoll_TDSExemption order by EffectiveFinancialYear desc";
                FinancialYear1 = SmartOfficePayroll_ExecuteScalarInt(SQL,"");
            }
            int TDSExemptionId = 0; decimal MaxExemptionLimit = 0;
            decimal PF_EmployeeAmountAsTheoriticalSalaryHeads=0, PF_EmployeeAmountAsSalaryHeads=0;
            int numMonths;
            decimal tmpEmpShare1 = 0;
            decimal PF_EmployeeAmountAsPFVolPF=0;
            // Looks up the PF Deduction exemption id. If no row matches, TDSExemptionId stays 0
            // and the delete and insert below use 0.
            SQL = @" select top 1 TDSExemptionId,MaxExemptionLimit from PRoll_TDSExemption where EffectiveFinancialYear=" + FinancialYear1 + " and ExemptionName='PF Deduction'";
            SmartOfficePayroll_FillDataTable(SQL,"", objPRoll_TDSExemption,"");
            foreach (DataRow dr in objPRoll_TDSExemption.Rows)
            {
                TDSExemptionId = Convert.ToInt16(dr["TDSExemptionId"]);
                MaxExemptionLimit = Convert.ToDecimal(dr["MaxExemptionLimit"]);
            }
            // The lookup may use a carried-forward year, but the delete and insert are keyed by
            // the current FinancialYear.
            SQL = "delete from PRoll_EmployeeTDSExemption where EmployeeId=" + Convert.ToInt32(EmployeeId) + ""
               + " and FinancialYear=" + FinancialYear + " and TDSExemptionId=" + TDSExemptionId;
            SmartOfficePayroll_ExecuteNonQuery(SQL,"");

            PF_EmployeeAmountAsTheoriticalSalaryHeads = 0;
            PF_EmployeeAmountAsSalaryHeads = 0;
            PF_EmployeeAmountAsPFVolPF = 0;

            decimal PFPercentage2;
            // The PF base sums the projected amounts of PF-dependent heads at each head's own
            // percentage. For example, Basic 15000 at 100% contributes 15000.
            foreach (DataRow dr in objSalaryStructureHeadsDataTable.Rows)
            {
                if (Convert.ToBoolean(dr["IsPFDependOn"]) == true)
                {
                    PFPercentage2 = Convert.ToDecimal(dr["PFPercentage"]);
                    DataRow[] dr1 = objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsProjectionStatuoryDataTable.Select("SalaryHeadId=" + dr["SalaryHeadId"].ToString());
                    foreach (DataRow dr12 in dr1)
                        PF_EmployeeAmountAsTheoriticalSalaryHeads += Convert.ToDecimal(dr12["SalaryHeadAmount"]) * (PFPercentage2 / 100);
                }
            }
            decimal PF_EmployeeAmountAsTheoriticalVolPFVolPF=0;
            // The voluntary PF base sums PF-dependent heads at their full projected amount, with
            // no per-head percentage.
            foreach (DataRow dr in objSalaryStructureHeadsDataTable.Rows)
            {
                if (Convert.ToBoolean(dr["IsVolPFDependOn"]) == true)
                {
                    DataRow[] dr1 = objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsProjectionStatuoryDataTable.Select("SalaryHeadId=" + dr["SalaryHeadId"].ToString());
                    foreach (DataRow dr12 in dr1)
                        PF_EmployeeAmountAsTheoriticalVolPFVolPF += Convert.ToDecimal(dr12["SalaryHeadAmount"]) * 1;
                }
            }
            numMonths = RemainingMonth;
            // Percent mode applies the first VolPF row's percentage to the base for the remaining
            // months. For example, 20000 * 10% * 6 = 12000. Fixed mode multiplies PFVolAmount by
            // the months instead.
            if (objtmpPRoll_EmployeesVolPF.Rows.Count > 0 && objtmpPRoll_EmployeesVolPF.Select("IsPFVolPercent=1").Length!=0)
            {
                PF_EmployeeAmountAsPFVolPF = (PF_EmployeeAmountAsTheoriticalVolPFVolPF) * (Convert.ToDecimal(objtmpPRoll_EmployeesVolPF.Rows[0]["PFVolPercent"]) / 100) * numMonths;
            }
            else if (objtmpPRoll_EmployeesVolPF.Rows.Count > 0 && objtmpPRoll_EmployeesVolPF.Select("IsPFVolPercent=0 and PFVolAmount>0").Length != 0)
            {

                    PF_EmployeeAmountAsPFVolPF = Convert.ToDecimal(objtmpPRoll_EmployeesVolPF.Rows[0]["PFVolAmount"]) * numMonths;
                }
            // An override replaces the shared restrict flag with the employee-window setting
            // before the cap below is checked.
            if (IsOverridePFSetting)
            {
                if (IsRestrictEmployeePFContri_EmployeeWindow)
                    IsRestrictEmployeeShare = true;
                else
                    IsRestrictEmployeeShare = false;
            }
            // When the employee share is restricted, the PF base is capped at PF_EmployeeCutOff
            // before the percentage is applied.
            if (IsRestrictEmployeeShare)
            {
                if (PF_EmployeeAmountAsTheoriticalSalaryHeads > PF_EmployeeCutOff)
                    PF_EmployeeAmountAsTheoriticalSalaryHeads = PF_EmployeeCutOff;
            }
            tmpEmpShare1 = 0;
            // Example: a base of 15000 at 12% gives 1800, which is rounded to a whole number and
            // multiplied by RemainingMonth 4, giving 7200.
            tmpEmpShare1 = (PF_EmployeeAmountAsTheoriticalSalaryHeads) * (PF_EmployeePercentage / 100);
            tmpEmpShare1 = Convert.ToInt32(tmpEmpShare1) * (RemainingMonth);
            writelog("@PFamountAsPerTheoriticalPFGross-" + tmpEmpShare1.ToString());

            // An employee without a PF number gets no projected share. The shared
            // VolPFGrossAmountForFuture field is also set to 0, so later readers see 0.
            if (IsPFNo == false)
            {
                tmpEmpShare1 = 0;
                VolPFGrossAmountForFuture = 0;
            }
            // The total is the PF already deducted plus the projected employee share plus future
            // voluntary PF, and it is never stored below 0.
            PF_EmployeeAmountAsSalaryHeads = PFWithVOLPFAmountDeductedAsOf + tmpEmpShare1 + VolPFGrossAmountForFuture;
            if (PF_EmployeeAmountAsSalaryHeads < 0)
                PF_EmployeeAmountAsSalaryHeads = 0;
            // The same amount goes in as both declared and actual, and the proof flag is set to
            // true.
            SQL = @" insert into PRoll_EmployeeTDSExemption(EmployeeId,FinancialYear,TDSExemptionId,DeclaredAmount,ActualAmount,IsProofSubmitted,LanlordName,LanlordAddress,LanlordPANNumber) select " + Convert.ToInt32(EmployeeId) + "," + FinancialYear + "," + TDSExemptionId + "," + PF_EmployeeAmountAsSalaryHeads + "," + PF_EmployeeAmountAsSalaryHeads + ",'true','','',''";
            SmartOfficePayroll_ExecuteNonQuery(SQL,"");
        }
    }
}
