/*
 * Works out daily-wage pay for one employee over a date range. RecalculatePayroll opens the
 * connection and hands the parsed dates to ProcessEmployeeDailyPayroll. That method rejects ranges
 * touching a locked month and employees with no structure, then clips the range to the employee's
 * paid period. It loads the shared head, leave-type, shift and PF/ESIC rate tables into fields,
 * reads attendance, clears old results and calls ProcessDay for each date. ProcessDay evaluates
 * each structure head through FillDailyExpression and NCalc, then writes the day's rows. Those
 * four fields are set only in ProcessEmployeeDailyPayroll, so ProcessDay and FillDailyExpression
 * must run after it.
 */
#region "Imports"
using ralroNor;
using System;
using System.Data;
using System.Linq;
using NCalc;
using TorroTec.Models;
#endregion


namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Payroll of daily-wage employees (ModeOfSalaryCalculation Daily or DailyHour). Where the
    /// monthly run (RecalculatePayrollManagement) works out one salary month, this one works out
    /// every attendance day of a date range on its own: each salary head of the employee's
    /// structure is evaluated for the day from that day's attendance, then PF and ESI are taken on
    /// the day's earnings. The results are the day-wise tables the daily wage reports read:
    /// Proll_EmployeeDailyEarnedSalary (earnings), Proll_EmpActualDailyTheoriticalDeduction
    /// (deductions), Proll_EmployeeDailyStatuory (PF/ESI) and PRoll_EmployeeDailyActualPresentDays
    /// (present/absent and net earning of the day).
    /// </summary>
    public partial class RecalculateDailyWagesPayrollManagement : DatabaseGlobal
    {
        #region "Variable & Object Declaration"
        /// <summary>
        /// Every row of PRoll_SalaryHeads: looked up by id for each structure head, and scanned by
        /// name in FillDailyExpression for Component{}, Earned{} and CompanyDepartmentSalaryHead{}.
        /// </summary>
        DataTable objSalaryHeadsDataTable;
        /// <summary>
        /// Active leave types only (RecordStatus=1); their codes form the DailyLeave{code}
        /// placeholders.
        /// </summary>
        DataTable objLeaveTypesDataTable;
        /// <summary>
        /// All shifts; their codes form the ShiftDaily{code} placeholders.
        /// </summary>
        DataTable objShiftsDataTable;
        /// <summary>
        /// At most one row: the rate set in effect on the first requested day. The same row is used
        /// for every day of the range.
        /// </summary>
        DataTable objPRoll_PF_ESICRatesDataTable;
        #endregion

        #region "Recalculate Payroll"
        /// <summary>
        /// Runs the daily-wage payroll of one employee for every day from FromDate to ToDate
        /// (both yyyy-MM-dd) and returns "" when done, or the reason the employee was not
        /// processed.
        /// </summary>
        public string RecalculatePayroll(String EmployeeId, String FromDate, String ToDate, Int32 IsShowLogPrint = 0)
        {
            // An empty string is the success result; any other text is a reason the employee was
            // skipped.
            string return_Message = "";
            try
            {
                OpenConnection();
                // Both dates are cut to midnight with .Date, so the day loop and the attendance
                // match compare whole dates.
                return_Message = ProcessEmployeeDailyPayroll(EmployeeId, Convert.ToDateTime(FromDate).Date, Convert.ToDateTime(ToDate).Date);
            }
            finally
            {
                // Runs even when a formula failure is rethrown out of ProcessDay.
                CloseConnection();
            }
            return return_Message;
        }

        private string ProcessEmployeeDailyPayroll(string EmployeeId, DateTime dtFromDate, DateTime dtToDate)
        {
            // Non-numeric text throws a FormatException here, before anything is read or deleted.
            int iEmployeeId = int.Parse(EmployeeId, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture);

            // A locked month is never cleared or rewritten, as in the monthly run.
            DateTime FirstMonth = new DateTime(dtFromDate.Year, dtFromDate.Month, 1);
            // Both ends are moved to the first of their month. For example, a range from the 15th
            // of month M to the 2nd of month M+2 checks PayrollMonth values from the first of M to
            // the first of M+2 inclusive.
            DateTime LastMonth = new DateTime(dtToDate.Year, dtToDate.Month, 1);
            int LockedMonths = SmartOfficePayroll_ExecuteScalarIntWithParameters("select count(*) from PRoll_Month where PayrollMonth between @p0 and @p1 and IsAttendanceLocked=1", "", FirstMonth, LastMonth);
            // One locked month rejects the whole range, and this happens before any result is
            // deleted.
            if (LockedMonths > 0) return "Attendance has been locked for this Month.";

            EmployeeManagement objEmployeeManagement = new EmployeeManagement();
            Employee objEmployee = objEmployeeManagement.GetEmployeeDetails(iEmployeeId);
            // A structure id of 0 stops the run before any clearing.
            if (objEmployee.SalaryStructureId == 0) return "Salary Structure is not assigned.";

            // Days before joining (or before salary calculation starts) and after leaving are not
            // paid.
            DateTime StartDate = dtFromDate;
            // The later of the requested start and the joining date is used.
            if (objEmployee.DOJ > StartDate) StartDate = objEmployee.DOJ.Date;
            // A year of 1900 or earlier counts as "not set". When set and later,
            // SalaryCalculateFrom moves the start again.
            if (objEmployee.SalaryCalculateFrom.Year > 1900 && objEmployee.SalaryCalculateFrom > StartDate) StartDate = objEmployee.SalaryCalculateFrom.Date;
            DateTime EndDate = dtToDate;
            // The leaving date, when set and earlier than the requested end, becomes the last paid
            // day.
            if (objEmployee.DOR.Year > 1900 && objEmployee.DOR.Date < EndDate) EndDate = objEmployee.DOR.Date;
            // Only the start is checked. If DOR falls before StartDate, EndDate ends up before
            // StartDate: the range is still cleared below, but the loop writes no day.
            if (StartDate > dtToDate) return "Employee DOJ is in further date for Employee - " + objEmployee.EmployeeCode;

            objSalaryHeadsDataTable = SmartOfficePayroll_FillDataTableWithParameters("select * from PRoll_SalaryHeads", "");
            objLeaveTypesDataTable = SmartOfficePayroll_FillDataTableWithParameters("select * from LeaveTypes where RecordStatus=1", "");
            objShiftsDataTable = SmartOfficePayroll_FillDataTableWithParameters("select * from Shifts", "");
            // The rate row is chosen by the requested start, not by the clipped StartDate.
            objPRoll_PF_ESICRatesDataTable = SmartOfficePayroll_FillDataTableWithParameters("select top 1 * from PRoll_PF_ESICRates where EffectiveFrom<=@p0 order by EffectiveFrom desc", "", dtFromDate);

            // Attendance is read for the full requested range, not the clipped one; days outside
            // StartDate..EndDate are simply never asked for.
            DataTable objAttendanceDataTable = GetAttendanceLogs(iEmployeeId, dtFromDate, dtToDate);

            // The whole range is cleared first, so a day now outside the employee's period does
            // not keep an older result.
            ClearDailyPayroll(iEmployeeId, dtFromDate, dtToDate);

            // One iteration per calendar day, both ends included. Each paid day gets rows even
            // when it has no attendance.
            for (DateTime AttendanceDate = StartDate; AttendanceDate <= EndDate; AttendanceDate = AttendanceDate.AddDays(1))
            {
                // Rows are matched on the date part only. When several rows share a date, the
                // first one wins; when none match, null is passed and the day counts as absent.
                DataRow drAttendance = objAttendanceDataTable.AsEnumerable().FirstOrDefault(r => r["AttendanceDate"] != DBNull.Value && Convert.ToDateTime(r["AttendanceDate"]).Date == AttendanceDate);
                ProcessDay(iEmployeeId, objEmployee, AttendanceDate, drAttendance);
            }
            return "";
        }

        /// <summary>
        /// Attendance rows of the range, from the single attendance table or from the month
        /// tables AttendanceLogs_M_yyyy the range touches.
        /// </summary>
        private DataTable GetAttendanceLogs(int EmployeeId, DateTime dtFromDate, DateTime dtToDate)
        {
            // Both branches select the same column list, so the month tables merge into one
            // consistent shape.
            string Columns = "AttendanceDate,WeeklyOff,Holiday,IsOnLeave,LateBy,EarlyBy,ShiftId,Absent,Present,InDeviceId,OverTime1,OverTime2,OverTime3,OverTime,LeaveStatus,LeaveTypeId,TotalDuration,ShiftDuration,MissedInPunch,MissedOutPunch";
            DataTable objAttendanceDataTable = new DataTable();
            // A value of 1 means all attendance sits in one AttendanceLogs table; any other value
            // means per-month tables.
            int AttTable = SmartOfficePayroll_ExecuteScalarIntWithParameters("select IsSingleAttTable from mastersettings", "");
            if (AttTable == 1)
            {
                // The upper bound is the last second of dtToDate, so rows stamped with a time on
                // the last day are included.
                objAttendanceDataTable = SmartOfficePayroll_FillDataTableWithParameters("Select " + Columns + " from AttendanceLogs where EmployeeId=@p0 and AttendanceDate between @p1 and @p2", "", EmployeeId, dtFromDate, dtToDate.AddDays(1).AddSeconds(-1));
                return objAttendanceDataTable;
            }
            // Starts at the first of the start month and runs while that is not after dtToDate, so
            // each month the range touches is queried once. For example, the 28th of M to the 3rd
            // of M+1 reads two tables.
            for (DateTime Month = new DateTime(dtFromDate.Year, dtFromDate.Month, 1); Month <= dtToDate; Month = Month.AddMonths(1))
            {
                // The table name is made of the month and year numbers only.
                string TableName = "AttendanceLogs_" + Month.Month.ToString() + "_" + Month.Year.ToString();
                // Each month table gets the whole range as its filter; rows of other months are
                // not in that table anyway.
                DataTable objMonthDataTable = SmartOfficePayroll_FillDataTableWithParameters("Select " + Columns + " from " + TableName + " where EmployeeId=@p0 and AttendanceDate between @p1 and @p2", "", EmployeeId, dtFromDate, dtToDate.AddDays(1).AddSeconds(-1));
                // Merge appends the month's rows. The first merge into the empty table also brings
                // in the columns.
                objAttendanceDataTable.Merge(objMonthDataTable);
            }
            return objAttendanceDataTable;
        }

        private void ClearDailyPayroll(int EmployeeId, DateTime dtFromDate, DateTime dtToDate)
        {
            // The last second of the end day, so results stored with a time on that day are
            // removed too.
            DateTime dtTo = dtToDate.AddDays(1).AddSeconds(-1);
            // All four result tables are cleared over the full requested range, not the clipped
            // period.
            SmartOfficePayroll_ExecuteNonQueryWithParameters("delete from Proll_EmployeeDailyEarnedSalary where EmployeeId=@p0 and AttendanceDate between @p1 and @p2", "", EmployeeId, dtFromDate, dtTo);
            SmartOfficePayroll_ExecuteNonQueryWithParameters("delete from Proll_EmpActualDailyTheoriticalDeduction where EmployeeId=@p0 and AttendanceDate between @p1 and @p2", "", EmployeeId, dtFromDate, dtTo);
            SmartOfficePayroll_ExecuteNonQueryWithParameters("delete from Proll_EmployeeDailyStatuory where EmployeeId=@p0 and AttendanceDate between @p1 and @p2", "", EmployeeId, dtFromDate, dtTo);
            SmartOfficePayroll_ExecuteNonQueryWithParameters("delete from PRoll_EmployeeDailyActualPresentDays where EmployeeId=@p0 and AttendanceDate between @p1 and @p2", "", EmployeeId, dtFromDate, dtTo);
        }
        #endregion

        #region "One day"
        /// <summary>
        /// Works out one day: every head of the structure valid that day in processing order,
        /// then PF and ESI on the day's earnings, then the day's net earning. A day with no
        /// attendance row counts as absent.
        /// </summary>
        private void ProcessDay(int EmployeeId, Employee objEmployee, DateTime AttendanceDate, DataRow drAttendance)
        {
            // With no attendance row the day counts as Present 0 and Absent 1; otherwise NULL or
            // blank values read as 0.
            decimal Present = drAttendance == null ? 0 : ToDecimal(drAttendance["Present"]);
            decimal Absent = drAttendance == null ? 1 : ToDecimal(drAttendance["Absent"]);
            // The first of the day's month. It keys the theoretical rates and fills every
            // PayrollMonth column written for the day.
            DateTime SalaryMonth = new DateTime(AttendanceDate.Year, AttendanceDate.Month, 1);
            // Spreads the monthly PF and ESI ceilings over the days of the month, for example 28
            // to 31.
            decimal DaysInMonth = DateTime.DaysInMonth(AttendanceDate.Year, AttendanceDate.Month);

            // Re-read for every day because a head applies only between its ValidFrom and ValidTo.
            // Rows with SalaryHeadId 0 or less are left out.
            DataTable objStructureHeadsDataTable = SmartOfficePayroll_FillDataTableWithParameters(
                "select * from PRoll_SalaryStructureHeads where SalaryStructureId=@p0 and @p1 between ValidFrom and ValidTo and SalaryHeadId>0", "",
                objEmployee.SalaryStructureId, AttendanceDate);
            // Sorting happens only when the column exists. Order matters because Earned{} in a
            // formula sees only heads already evaluated this day.
            if (objStructureHeadsDataTable.Columns.Contains("CalcWhilePayrollProcessOrder"))
            {
                DataView dv = objStructureHeadsDataTable.DefaultView;
                dv.Sort = "CalcWhilePayrollProcessOrder ASC";
                objStructureHeadsDataTable = dv.ToTable();
            }

            // The employee's day rates for the month (theoretical fixed rates), as used by
            // Component{} and by manual heads.
            DataTable objTheoriticalDataTable = SmartOfficePayroll_FillDataTableWithParameters(
                "select SalaryHeadId, SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId=@p0 and SalaryMonthYear=@p1 " +
                " union all select SalaryHeadId, SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedDeductionRates where EmployeeId=@p0 and SalaryMonthYear=@p1", "",
                EmployeeId, SalaryMonth);

            CompanyDepartmentDailyWageDAL objCompanyDepartmentDailyWageDAL = new CompanyDepartmentDailyWageDAL();
            // Company/department daily wage rows effective on this day, used for
            // CompanyDepartmentSalaryHead{} in formulas.
            DataTable objCompanyDepartmentDailyWageDataTable = objCompanyDepartmentDailyWageDAL.GetCompanyDepartmentDailyWageDetailsWithEffectiveFromDate(objEmployee.CompanyId, objEmployee.DepartmentId, AttendanceDate.ToString("yyyy-MM-dd"));

            // Collects both earning and deduction heads evaluated so far today;
            // FillDailyExpression reads it for Earned{}.
            DataTable objEarnedDataTable = new DataTable();
            objEarnedDataTable.Columns.Add("SalaryHeadId", typeof(int));
            objEarnedDataTable.Columns.Add("SalaryHeadName", typeof(string));
            objEarnedDataTable.Columns.Add("SalaryHeadAmount", typeof(decimal));
            objEarnedDataTable.Columns.Add("IsEarning", typeof(bool));

            // PFGross and ESIGross add up only the PF/ESIC percentage share of each earning head,
            // not the whole amount.
            decimal TotalEarning = 0, TotalDeduction = 0, PFGross = 0, ESIGross = 0;
            foreach (DataRow dr in objStructureHeadsDataTable.Rows)
            {
                int SalaryHeadId = Convert.ToInt32(dr["SalaryHeadId"]);
                // A structure head missing from PRoll_SalaryHeads is skipped completely: no row,
                // no totals.
                DataRow drHead = objSalaryHeadsDataTable.Select("SalaryHeadId=" + SalaryHeadId.ToString()).FirstOrDefault();
                if (drHead == null) continue;
                string SalaryHeadName = Convert.ToString(drHead["SalaryHeadName"]);
                // A NULL IsEarning makes the head a deduction.
                bool IsEarning = drHead["IsEarning"] != DBNull.Value && Convert.ToBoolean(drHead["IsEarning"]);
                // When the column is absent or NULL, negative amounts are not allowed.
                bool IsAllowNegativeValue = objSalaryHeadsDataTable.Columns.Contains("IsAllowNegativeValue") && drHead["IsAllowNegativeValue"] != DBNull.Value && Convert.ToBoolean(drHead["IsAllowNegativeValue"]);
                int FormulaId = dr["FormulaId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["FormulaId"]);

                decimal DayAmount = 0;
                // With no formula, or an empty expression, the head falls back to the manual
                // day-rate path below.
                string Expression = FormulaId > 0 ? SmartOfficePayroll_ExecuteScalarStringWithParameters("Select Expression from PRoll_Formula where FormulaId=@p0", "", FormulaId) : "";
                if (!string.IsNullOrWhiteSpace(Expression))
                {
                    Expression = FillDailyExpression(Expression, EmployeeId, objEmployee, AttendanceDate, drAttendance, objTheoriticalDataTable, objEarnedDataTable, objCompanyDepartmentDailyWageDataTable);
                    try
                    {
                        // NCalc evaluates the filled text. When the expression text contains "/0",
                        // a failure leaves DayAmount at 0.
                        DayAmount = Convert.ToDecimal(new Expression(Expression).Evaluate());
                    }
                    catch (Exception e)
                    {
                        // A division by a zero day figure gives no amount; any other failure
                        // stops the run, as in the day-wise calculation of the monthly run.
                        if (!Expression.Contains("/0"))
                            throw e;
                    }
                }
                else
                {
                    // A manual head pays its day rate for the part of the day present.
                    DataRow drRate = objTheoriticalDataTable.Select("SalaryHeadId=" + SalaryHeadId.ToString()).FirstOrDefault();
                    // A head with no theoretical rate this month pays 0.
                    decimal DayRate = drRate == null ? 0 : ToDecimal(drRate["SalaryHeadAmount"]);
                    // A day rate of 500 with Present 0.5 gives 250.
                    DayAmount = DayRate * Present;
                }
                // A formula result of -12.5 becomes 0 unless the head allows negatives.
                if (!IsAllowNegativeValue && DayAmount < 0) DayAmount = 0;
                // Rounded before storing and totalling, so the totals add up to the stored rows.
                DayAmount = Math.Round(DayAmount, 2);
                // Added before the next head is evaluated, so later formulas can read this amount
                // through Earned{}.
                objEarnedDataTable.Rows.Add(new object[] { SalaryHeadId, SalaryHeadName, DayAmount, IsEarning });

                if (IsEarning)
                {
                    TotalEarning += DayAmount;
                    // For example, DayAmount 600 with PFPercentage 100 adds 600 to PFGross; with
                    // ESICPercentage 50 it adds 300 to ESIGross.
                    if (ToBool(dr["IsPFDependOn"])) PFGross += DayAmount * ToDecimal(dr["PFPercentage"]) / 100;
                    if (ToBool(dr["IsESICDependOn"])) ESIGross += DayAmount * ToDecimal(dr["ESICPercentage"]) / 100;
                    SmartOfficePayroll_ExecuteNonQueryWithParameters("insert into Proll_EmployeeDailyEarnedSalary(EmployeeId,AttendanceDate,SalaryHeadId,SalaryHeadAmount,PayrollMonth) values(@p0,@p1,@p2,@p3,@p4)", "",
                        EmployeeId, AttendanceDate, SalaryHeadId, DayAmount, SalaryMonth);
                }
                else
                {
                    // Deduction heads count toward TotalDeduction only; they never feed PF or ESI
                    // gross.
                    TotalDeduction += DayAmount;
                    SmartOfficePayroll_ExecuteNonQueryWithParameters("insert into Proll_EmpActualDailyTheoriticalDeduction(EmployeeId,AttendanceDate,SalaryHeadId,SalaryHeadAmount,PayrollMonth) values(@p0,@p1,@p2,@p3,@p4)", "",
                        EmployeeId, AttendanceDate, SalaryHeadId, DayAmount, SalaryMonth);
                }
            }

            // All stay 0 when no rate row exists or the employee is not a member.
            decimal PFEmployeeAmount = 0, PFEmployerAmount = 0, PFPensionFundAmount = 0, EmployeeESIAmount = 0, EmployerESI = 0;
            if (objPRoll_PF_ESICRatesDataTable.Rows.Count > 0)
            {
                DataRow drRates = objPRoll_PF_ESICRatesDataTable.Rows[0];
                // PF: ISPFNo marks a PF member. The monthly wage ceilings are spread over the days
                // of the month.
                if (objEmployee.ISPFNo && PFGross > 0)
                {
                    // The monthly ceiling as a day figure: 12000 over a 30-day month gives 400.
                    decimal PF_EmployeeCutOff = ToDecimal(drRates["PF_EmployeeCutOff"]) / DaysInMonth;
                    // A missing column or NULL counts as restricted; the employer flag below
                    // follows the same rule.
                    bool IsRestrictEmployeeShare = !drRates.Table.Columns.Contains("IsRestrictEmployeeShare") || drRates["IsRestrictEmployeeShare"] == DBNull.Value || ToBool(drRates["IsRestrictEmployeeShare"]);
                    bool IsRestrictEmployeerShare = !drRates.Table.Columns.Contains("IsRestrictEmployeerShare") || drRates["IsRestrictEmployeerShare"] == DBNull.Value || ToBool(drRates["IsRestrictEmployeerShare"]);
                    // With a day cut-off of 400 and PFGross 650, a restricted share is taken on
                    // 400 and an unrestricted one on 650.
                    decimal EmployeePFGross = (IsRestrictEmployeeShare && PF_EmployeeCutOff > 0 && PFGross > PF_EmployeeCutOff) ? PF_EmployeeCutOff : PFGross;
                    decimal EmployerPFGross = (IsRestrictEmployeerShare && PF_EmployeeCutOff > 0 && PFGross > PF_EmployeeCutOff) ? PF_EmployeeCutOff : PFGross;
                    // The pension share is always capped when a cut-off above 0 exists, whatever
                    // the restriction flags say.
                    decimal PensionGross = (PF_EmployeeCutOff > 0 && PFGross > PF_EmployeeCutOff) ? PF_EmployeeCutOff : PFGross;
                    // Each share is rounded to 2 places on its own. A rate of 10 on 400 gives 40.
                    PFEmployeeAmount = Math.Round(EmployeePFGross * ToDecimal(drRates["PF_EmployeePercentage"]) / 100, 2);
                    PFPensionFundAmount = Math.Round(PensionGross * ToDecimal(drRates["PF_Employeer_PensionfundPercentage"]) / 100, 2);
                    PFEmployerAmount = Math.Round(EmployerPFGross * ToDecimal(drRates["PF_Employeer_RemainingPercentage"]) / 100, 2);
                }
                // ESI: ISESINo marks an ESI member; the monthly ceiling is compared with the day's
                // ESI gross spread over the month.
                decimal ESIC_CutOff = ToDecimal(drRates["ESIC_CutOff"]);
                // ESI applies only if the day's gross times the days in the month stays within the
                // ceiling; a ceiling of 0 or less means no limit. For example, 700 a day in a
                // 31-day month is compared as 21700.
                if (objEmployee.ISESINo && ESIGross > 0 && (ESIC_CutOff <= 0 || ESIGross * DaysInMonth <= ESIC_CutOff))
                {
                    EmployeeESIAmount = Math.Round(ESIGross * ToDecimal(drRates["ESIC_EmployeePercentage"]) / 100, 2);
                    EmployerESI = Math.Round(ESIGross * ToDecimal(drRates["ESIC_EmployeerPercentage"]) / 100, 2);
                }
            }
            // One statutory row is written for every processed day, even when all amounts are 0.
            // GrossSalaryChallan holds the day's total earning.
            SmartOfficePayroll_ExecuteNonQueryWithParameters("insert into Proll_EmployeeDailyStatuory(EmployeeId,AttendanceDate,PFGrossAmount,PFEmployeeAmount,PFEmployerAmount,PFPensionFundAmount,ESIGrossAmount,EmployeeESIAmount,EmployerESI,GrossSalaryChallan,PayrollMonth) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10)", "",
                EmployeeId, AttendanceDate, Math.Round(PFGross, 2), PFEmployeeAmount, PFEmployerAmount, PFPensionFundAmount, Math.Round(ESIGross, 2), EmployeeESIAmount, EmployerESI, TotalEarning, SalaryMonth);

            // Earning 800, deductions 50, PF 48 and ESI 6 give 696. The employer shares are not
            // subtracted.
            decimal NetEarning = TotalEarning - TotalDeduction - PFEmployeeAmount - EmployeeESIAmount;
            SmartOfficePayroll_ExecuteNonQueryWithParameters("insert into PRoll_EmployeeDailyActualPresentDays(EmployeeId,AttendanceDate,PresentDays,AbsentDays,NetEarning,PayrollMonth) values(@p0,@p1,@p2,@p3,@p4,@p5)", "",
                EmployeeId, AttendanceDate, Present, Absent, NetEarning, SalaryMonth);
        }

        /// <summary>
        /// Puts the day's values into a formula: the day-wise attendance placeholders of the
        /// monthly day-wise calculation, the employee's daily wages, Component{} (day rate),
        /// Earned{} (amount of a head already worked out this day) and CompanyDepartmentSalaryHead{}
        /// (company/department daily wage). Placeholders with nothing to give become 0.
        /// </summary>
        private string FillDailyExpression(string FormulaExpression, int EmployeeId, Employee objEmployee, DateTime AttendanceDate, DataRow dr,
            DataTable objTheoriticalDataTable, DataTable objEarnedDataTable, DataTable objCompanyDepartmentDailyWageDataTable)
        {
            string AttendanceDateLog = AttendanceDate.ToString("yyyy-MM-dd");
            // All stay 0 when the day has no attendance row.
            int LateBy = 0, EarlyMins = 0, OvertMins = 0, OverTime1 = 0, OverTime2 = 0, OverTime3 = 0, ShiftDuration = 0, MissedInPunch = 0, MissedOutPunch = 0;
            // Kept as text because they are pasted into the formula. With no row, Absent defaults
            // to "1"; with a row, NULL values read as "0".
            string Present = "0", Absent = "1", WO = "0", Holiday = "0", IsOnLeave = "0", LeaveStatus = "0", LeaveTypeId = "0", ShiftId = "0";
            if (dr != null)
            {
                LateBy = dr["LateBy"] == DBNull.Value ? 0 : Convert.ToInt32(dr["LateBy"]);
                EarlyMins = dr["EarlyBy"] == DBNull.Value ? 0 : Convert.ToInt32(dr["EarlyBy"]);
                // TotalDuration minutes feed both {DailyTotalDuration} and
                // {TotalDurationWorkedHours}.
                OvertMins = dr["TotalDuration"] == DBNull.Value ? 0 : Convert.ToInt32(dr["TotalDuration"]);
                OverTime1 = dr["OverTime1"] == DBNull.Value ? 0 : Convert.ToInt32(dr["OverTime1"]);
                OverTime2 = dr["OverTime2"] == DBNull.Value ? 0 : Convert.ToInt32(dr["OverTime2"]);
                OverTime3 = dr["OverTime3"] == DBNull.Value ? 0 : Convert.ToInt32(dr["OverTime3"]);
                ShiftDuration = dr["ShiftDuration"] == DBNull.Value ? 0 : Convert.ToInt32(dr["ShiftDuration"]);
                MissedInPunch = dr["MissedInPunch"] == DBNull.Value ? 0 : Convert.ToInt32(dr["MissedInPunch"]);
                MissedOutPunch = dr["MissedOutPunch"] == DBNull.Value ? 0 : Convert.ToInt32(dr["MissedOutPunch"]);
                Present = dr["Present"] == DBNull.Value ? "0" : Convert.ToString(dr["Present"]);
                Absent = dr["Absent"] == DBNull.Value ? "0" : Convert.ToString(dr["Absent"]);
                WO = dr["WeeklyOff"] == DBNull.Value ? "0" : Convert.ToString(dr["WeeklyOff"]);
                Holiday = dr["Holiday"] == DBNull.Value ? "0" : Convert.ToString(dr["Holiday"]);
                IsOnLeave = dr["IsOnLeave"] == DBNull.Value ? "0" : Convert.ToString(dr["IsOnLeave"]);
                LeaveStatus = dr["LeaveStatus"] == DBNull.Value ? "0" : Convert.ToString(dr["LeaveStatus"]);
                LeaveTypeId = dr["LeaveTypeId"] == DBNull.Value ? "0" : Convert.ToString(dr["LeaveTypeId"]);
                ShiftId = dr["ShiftId"] == DBNull.Value ? "0" : Convert.ToString(dr["ShiftId"]);
            }
            int TotalOT = OverTime1 + OverTime2 + OverTime3;
            // The missed in-punch value is used when it is non-zero; otherwise the missed
            // out-punch value is used.
            int MissedPunch = MissedInPunch == 0 ? MissedOutPunch : MissedInPunch;

            decimal producedunit = SmartOfficePayroll_ExecuteScalarDecimalWithParameters("Select sum(ProducedUnit) from Proll_DayWiseProductionUnit where EmployeeId=@p0 and AttendanceDate=@p1", "", EmployeeId, AttendanceDate);
            DeptWiseSalaryHeadRateManagement objDeptWiseSalaryHeadRateManagement = new DeptWiseSalaryHeadRateManagement();
            // Department the employee worked in on this day; its rate below is the first Amount
            // row found for that department.
            int DepartmentWorkedId = objDeptWiseSalaryHeadRateManagement.GetDepartmentWorkedDepartmentId(EmployeeId.ToString(), AttendanceDateLog);
            decimal DayWiseDepartmentRate = SmartOfficePayroll_ExecuteScalarDecimalWithParameters("Select top 1 Amount from Proll_DeptWiseSalaryHeadRate where DepartmentId=@p0", "", DepartmentWorkedId);

            // Quoted so NCalc reads the day name as a string literal. The name follows the current
            // culture.
            string DayName = "'" + AttendanceDate.ToString("dddd") + "'";
            // Minute counts become hours, so 90 minutes gives 1.5. Square brackets become single
            // quotes, so a formula's [Sunday] compares as 'Sunday'. {IsFixWage} is 1 only when no
            // units were produced that day.
            FormulaExpression = FormulaExpression.Replace("{DailyLateByMins}", LateBy.ToString())
                .Replace("{DailyEarlyByMins}", EarlyMins.ToString())
                .Replace("{DailyPresent}", Present)
                .Replace("{DailyAbsent}", Absent)
                .Replace("{DailyWeeklyOff}", WO)
                .Replace("{DailyOT}", Convert.ToDouble(TotalOT / 60.0).ToString())
                .Replace("{DailyOT1}", Convert.ToDouble(OverTime1 / 60.0).ToString())
                .Replace("{DailyOT2}", Convert.ToDouble(OverTime2 / 60.0).ToString())
                .Replace("{DailyOT3}", Convert.ToDouble(OverTime3 / 60.0).ToString())
                .Replace("{ShiftDuration}", Convert.ToDouble(ShiftDuration / 60.0).ToString())
                .Replace("{DailyTotalDuration}", Convert.ToDouble(OvertMins / 60.0).ToString())
                .Replace("{TotalDurationWorkedHours}", Convert.ToDouble(OvertMins / 60.0).ToString())
                .Replace("{DayName}", DayName)
                .Replace("[", "'")
                .Replace("]", "'")
                .Replace("{DailyHoliday}", Holiday)
                .Replace("{DailyIsOnLeave}", IsOnLeave)
                .Replace("{DailyLeaveStatus}", LeaveStatus)
                .Replace("{DayWiseProductionUnit}", producedunit.ToString())
                .Replace("{DailyUnitProduced}", producedunit.ToString())
                .Replace("{IsFixWage}", producedunit > 0 ? "0" : "1")
                .Replace("{DayWiseDepartmentRate}", DayWiseDepartmentRate.ToString())
                .Replace("{DailyMissedPunch}", MissedPunch.ToString());
            FormulaExpression = FormulaExpression.Replace("EmpDetails{IsESI}", objEmployee.ISESINo ? "1" : "0");
            FormulaExpression = FormulaExpression.Replace("EmpDetails{IsPF}", objEmployee.ISPFNo ? "1" : "0");
            FormulaExpression = FormulaExpression.Replace("{DailyWage1}", objEmployee.DailyWage1.ToString()).Replace("{DailyWage2}", objEmployee.DailyWage2.ToString())
                .Replace("{DailyWage3}", objEmployee.DailyWage3.ToString()).Replace("{DailyWage4}", objEmployee.DailyWage4.ToString())
                .Replace("{DailyWage5}", objEmployee.DailyWage5.ToString()).Replace("{DailyWage6}", objEmployee.DailyWage6.ToString());

            // The day's leave type and shift count as the day's leave status and presence.
            foreach (DataRow dr1 in objLeaveTypesDataTable.Rows)
            {
                // Only the day's own leave type gets the leave status; every other active leave
                // code becomes 0.
                string Value = Convert.ToString(dr1["LeaveTypeId"]) == LeaveTypeId ? LeaveStatus : "0";
                FormulaExpression = FormulaExpression.Replace("DailyLeave{" + dr1["LeaveTypeCode"]?.ToString() + "}", Value);
            }
            foreach (DataRow dr1 in objShiftsDataTable.Rows)
            {
                // Only the day's shift gets the Present value; every other shift code becomes 0.
                string Value = Convert.ToString(dr1["ShiftId"]) == ShiftId ? Present : "0";
                FormulaExpression = FormulaExpression.Replace("ShiftDaily{" + dr1["ShiftCode"]?.ToString() + "}", Value);
            }
            foreach (DataRow dr1 in objCompanyDepartmentDailyWageDataTable.Rows)
            {
                // Real company/department wages are filled first; the loop below then sets any
                // CompanyDepartmentSalaryHead{name} still left to 0.
                FormulaExpression = FormulaExpression.Replace("CompanyDepartmentSalaryHead{" + dr1["SalaryHeadName"] + "}", Convert.ToString(dr1["Amount"]));
            }
            foreach (DataRow dr1 in objSalaryHeadsDataTable.Rows)
            {
                string SalaryHeadId = Convert.ToString(dr1["SalaryHeadId"]);
                string SalaryHeadName = Convert.ToString(dr1["SalaryHeadName"]);
                DataRow drRate = objTheoriticalDataTable.Select("SalaryHeadId=" + SalaryHeadId).FirstOrDefault();
                DataRow drEarned = objEarnedDataTable.Select("SalaryHeadId=" + SalaryHeadId).FirstOrDefault();
                // Component{} is the head's day rate for the month. Earned{} is 0 for any head not
                // yet evaluated today, including heads later in processing order.
                FormulaExpression = FormulaExpression.Replace("Component{" + SalaryHeadName + "}", drRate == null ? "0" : ToDecimal(drRate["SalaryHeadAmount"]).ToString());
                FormulaExpression = FormulaExpression.Replace("Earned{" + SalaryHeadName + "}", drEarned == null ? "0" : ToDecimal(drEarned["SalaryHeadAmount"]).ToString());
                FormulaExpression = FormulaExpression.Replace("CompanyDepartmentSalaryHead{" + SalaryHeadName + "}", "0");
            }
            // Line breaks are removed so a formula written over several lines evaluates as one
            // expression.
            FormulaExpression = FormulaExpression.Replace("\r\n", "");
            return FormulaExpression;
        }
        #endregion

        #region "Common function"
        private static decimal ToDecimal(object objval)
        {
            // Null, DBNull and blank text all count as 0; other non-numeric text throws.
            if (objval == null || objval == DBNull.Value || Convert.ToString(objval).Trim() == "")
                return 0;
            return Convert.ToDecimal(objval);
        }

        private static bool ToBool(object objval)
        {
            if (objval == null || objval == DBNull.Value)
                return false;
            string strValue = Convert.ToString(objval).Trim();
            // "1" and "0" are read as bit flags, and blank as false. Anything else goes to
            // Convert.ToBoolean, which accepts "True" or "False" and throws on other text.
            if (strValue == "1") return true;
            if (strValue == "0" || strValue == "") return false;
            return Convert.ToBoolean(objval);
        }
        #endregion
    }
}
