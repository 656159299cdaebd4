/*
 * Credits leave to employees on a schedule. For each active leave type that auto-credits and is
 * not earned leave, and for each employee from vw_LeaveAllotmentEmployees, the code finds the last
 * credit date in EmpAutoLeaveAllotHistory or in the leave type's own LastLeaveCreditedOn. It skips
 * employees whose next period has not yet arrived, then credits the amount for each period that is
 * due through CreditEmployeeLeaveBalanceByEmployeeId. After each credit it writes
 * LeaveTypes.LastLeaveCreditedOn. MasterSettings.IsBackgroundLeaveRunning is set to 1 before the
 * loops and back to 0 after them. Three smaller queries sum approved leave days, sum approved
 * encashments and test whether an approved leave covers a date, each passing the id through
 * ToSqlIdText.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web.Script.Serialization;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeLeaveEntryDAL : eTimeMate.DatabaseGlobal
    {



        /// <summary>
        /// MainLeaveTypeId or MainEmployeeId left at 0 means every active leave type or every
        /// listed employee; a positive value narrows the query to that one id. AccountName picks
        /// the database for every helper call. Results go only to the database and the log, and the
        /// method never throws: an employee-level error is logged and the next employee follows,
        /// and any other error ends the run in the outer catch.
        /// </summary>
        public void CreditEmployeeLeaveBalance(Int32 MainLeaveTypeId = 0, Int32 MainEmployeeId = 0, string AccountName = "")
        {
            try
            {
                SettingsDAL ObjSettingsDAL = new SettingsDAL();
                // LeaveCreditDay is the day of the month that Monthly and Yearly credit dates are
                // moved to. A stored 0 is read as 1, so a credit always lands on a real day.
                int LeaveCreditDay = ObjSettingsDAL.GetSettingsScalerInt("MasterSettings", "LeaveCreditDay", AccountName);
                if (LeaveCreditDay == 0)
                {
                    LeaveCreditDay = 1;
                }
                // Settings before this point are read with AccountName as passed; all later calls,
                // log text and queries use the lowercased form.
                AccountName = AccountName.ToLower();
                WriteLog("CreditEmployeeLeaveBalance started  AccountName-" + AccountName);
                WriteLog("CreditEmployeeLeaveBalance started 2  AccountName-" + AccountName);
                // This is an account-wide switch. When it is off the method returns before the
                // running flag is set, so MasterSettings is left untouched.
                var IsAutoCreditLeave = ObjSettingsDAL.IsAutoCreditLeave(AccountName);
                WriteLog("IsAutoCreditLeave " + IsAutoCreditLeave.ToString() + "  AccountName-" + AccountName);
                if (IsAutoCreditLeave == false)
                {
                    return;
                }
                // The attendance-year start date fixes which year label is looked up in the
                // history table.
                var AttendanceYearStartOnx = ObjSettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", AccountName);

                var AttendanceYearStartOnShort = Convert.ToDateTime(AttendanceYearStartOnx);
                var FinancialYearshort = DateTime.Now.Year.ToString();
                // With a non-January start, months before the start month belong to the previous
                // label. Example: start 1 April, now February 2024, so 2 < 4 gives "2023". In May
                // 2024 the label is "2024". A January start always gives the calendar year.
                if (AttendanceYearStartOnShort.Month != 1)
                {
                    if (DateTime.Now.Month < AttendanceYearStartOnShort.Month)
                    {
                        FinancialYearshort = (Convert.ToInt16(FinancialYearshort) - 1).ToString();
                    }
                }

                // The flag is raised before any credit is written and reset by the update after
                // both loops.
                string SD = "Update MasterSettings set IsBackgroundLeaveRunning=1";
                eTime_ExecuteNonQuery(SD, AccountName);

                // MainLeaveTypeId is an Int32, so it is joined into the SQL as a plain number.
                var sSql = "Select * from LeaveTypes where RecordStatus=1";
                if (MainLeaveTypeId > 0)
                {
                    sSql = "Select * from LeaveTypes where RecordStatus=1 and LeaveTypeId=" + MainLeaveTypeId;
                }
                var dtLeaveType = new DataTable();
                eTime_FillDataTable(sSql, "", dtLeaveType, AccountName);

                var dtEmployees = new DataTable();
                string strEmployeesSQL = vw_LeaveAllotmentEmployees;
                if (MainEmployeeId > 0)
                {
                    // The filter is appended starting with "and", so it relies on the query text
                    // in vw_LeaveAllotmentEmployees already having a WHERE clause.
                    strEmployeesSQL = vw_LeaveAllotmentEmployees + " and EmployeeId=" + MainEmployeeId;
                }
                eTime_FillDataTable(strEmployeesSQL, "", dtEmployees, AccountName);

                var dtEmpLeaveAllotment = new DataTable();
                // Category-level allotments are loaded once for the whole run and searched in
                // memory for each employee.
                eTime_FillDataTable(vw_LeaveAllotmentByCategory, "", dtEmpLeaveAllotment, AccountName);

                foreach (DataRow dr in dtLeaveType.Rows)
                {
                    Int32 LeaveTypeId = Convert.ToInt16(dr["LeaveTypeId"]);
                    string AllotFrom = dr["AllotFrom"].ToString();
                    string LeaveTypeName = dr["LeaveTypeName"].ToString();
                    // A NULL IsAutoCredit_Leave counts as on. A NULL IsEarnedLeave or
                    // IsCheckProratedTillNexyYear counts as off.
                    bool IsAutoCredit_Leave = (dr["IsAutoCredit_Leave"] == DBNull.Value) ? true : Convert.ToBoolean(dr["IsAutoCredit_Leave"]);
                    bool IsEarnedLeave = (dr["IsEarnedLeave"] != DBNull.Value && Convert.ToBoolean(dr["IsEarnedLeave"]));
                    bool IsCheckProratedTillNexyYear = (dr["IsCheckProratedTillNexyYear"] != DBNull.Value && Convert.ToBoolean(dr["IsCheckProratedTillNexyYear"]));



                    // Leave types with auto credit turned off, and every earned-leave type, are
                    // not handled by this method at all.
                    if (IsAutoCredit_Leave == false || IsEarnedLeave == true)
                    {
                        continue;
                    }
                    WriteLog("IsAutoCreditLeave " + IsAutoCredit_Leave.ToString() + "  AccountName-" + AccountName);
                    // A NULL effective-from date becomes 3000-01-01. Its month-day is only used
                    // later to build the next-year proration end date.
                    string LeaveTypeEffFrom = (dr["LeaveTypeEffFrom"] == DBNull.Value) ? "3000-01-01" : Convert.ToDateTime(dr["LeaveTypeEffFrom"]).ToString("yyyy-MM-dd");
                    Boolean IsProrated = (dr["IsProrated"] != DBNull.Value && Convert.ToBoolean(dr["IsProrated"]));


                    // Each employee runs inside its own try. A failure logs and moves to the next
                    // employee, and credits already written for the failed employee stay in place.
                    foreach (DataRow dr1 in dtEmployees.Rows)
                    {
                        string EmployeeCode = dr1["EmployeeCode"].ToString();
                        try
                        {
                            WriteLog("AccountName-->" + AccountName + " Leave Credit Started For EmployeeCode - " + EmployeeCode + " and LeaveType - " + LeaveTypeName);

                            string CategoryId = dr1["CategoryId"].ToString();

                            // dcx is the allotment row for this employee's category and this leave
                            // type, or null when there is none. When it is null, YearlyLimit,
                            // EmploymentCompleted and IncreaseLeaveBy come from the leave type row
                            // instead.
                            DataRow dcx = dtEmpLeaveAllotment.Select("CategoryId=" + CategoryId.ToString() + " and LeaveTypeId=" + LeaveTypeId.ToString()).FirstOrDefault();

                            // The starting value comes from the leave type row, so it is shared by
                            // all employees. It is replaced below when the employee has a history
                            // row, and 3000-01-01 stands in for NULL.
                            DateTime LastLeaveCreditedOn = (dr["LastLeaveCreditedOn"] == DBNull.Value) ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(dr["LastLeaveCreditedOn"]);

                            // This fetches the newest automatic allotment for this employee and
                            // leave type within the current attendance-year label. Its presence
                            // decides which of the two date derivations below is used.
                            string qry = " SELECT top 1 * from EmpAutoLeaveAllotHistory where AutoAllotedOn<=#" + "2099-01-01" + "# and EmployeeId=" + dr1["EmployeeId"].ToString() + " and LeaveTypeId=" + dr["LeaveTypeId"].ToString() + "  and LeaveAutoAllotYear=" + FinancialYearshort + "  order by AutoAllotedOn desc";

                            DataTable dtlastCreditedDate = eTime_ReturnDataTable(qry, AccountName);
                            DataRow dr_dtlastCreditedDate = null;
                            if (dtlastCreditedDate.Rows.Count > 0)
                            {
                                dr_dtlastCreditedDate = dtlastCreditedDate.Rows[0];
                            }


                            // NowYearDOJ1 is the anchor date credits count from, chosen by
                            // AllotFrom. LeaveDate uses LeaveCreditFromDate (3000-01-01 when
                            // NULL), JoiningDate uses DOJ and ConfirmationDate uses DOC. Any other
                            // AllotFrom leaves DateTime.MinValue.
                            DateTime NowYearDOJ1 = DateTime.MinValue;

                            if (dr["AllotFrom"].ToString() == "LeaveDate")
                            {
                                NowYearDOJ1 = (dr1["LeaveCreditFromDate"] == DBNull.Value) ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(dr1["LeaveCreditFromDate"]);
                            }
                            else if (dr["AllotFrom"].ToString() == "JoiningDate")
                            {
                                NowYearDOJ1 = Convert.ToDateTime(dr1["DOJ"]);
                            }
                            else if (dr["AllotFrom"].ToString() == "ConfirmationDate")
                            {
                                NowYearDOJ1 = Convert.ToDateTime(dr1["DOC"]);
                            }

                            if (dr["AllotmentType"].ToString() == "Yearly" || dr["AllotmentType"].ToString() == "Monthly")
                            {
                                // Yearly and Monthly anchors keep their year and month but move to
                                // LeaveCreditDay, capped at the month's length. Example: DOJ
                                // 2023-02-17 with LeaveCreditDay 30 gives Min(30, 28), so
                                // 2023-02-28. Quarterly and Half Yearly anchors keep their own
                                // day.
                                NowYearDOJ1 = Convert.ToDateTime(NowYearDOJ1.ToString("yyyy-MM")+"-" + Math.Min(LeaveCreditDay, DateTime.DaysInMonth(NowYearDOJ1.Year, NowYearDOJ1.Month)));

                            }


                            WriteLog("AccountName-->" + AccountName + " Leave Credit Started For EmployeeCode - " + EmployeeCode + " and LeaveType - " + LeaveTypeName + " and NowYearDOJ - " + NowYearDOJ1.ToString());

                            // LastShouldCreditedOn is only read by the Yearly branch, which
                            // credits only when its year is earlier than the current year.
                            DateTime LastShouldCreditedOn = DateTime.MinValue;
                            // With a history row, the last credit is the logged AutoAllotedOn date
                            // moved to LeaveCreditDay. Example: 2024-05-17 with LeaveCreditDay 1
                            // gives 2024-05-01.
                            if (dr_dtlastCreditedDate != null)
                            {
                                LastLeaveCreditedOn = Convert.ToDateTime(dr_dtlastCreditedDate["AutoAllotedOn"]);

                                LastLeaveCreditedOn = Convert.ToDateTime(LastLeaveCreditedOn.ToString("yyyy-MM") + "-" + Math.Min(LeaveCreditDay, DateTime.DaysInMonth(LastLeaveCreditedOn.Year, LastLeaveCreditedOn.Month)));

                                // For Yearly types the logged date is replaced by the
                                // attendance-year start month in the logged LeaveAutoAllotYear,
                                // falling back to the current year when NULL. Example: year 2023,
                                // start April, LeaveCreditDay 1 gives 2023-04-01.
                                if (dr["AllotmentType"].ToString() == "Yearly")
                                {
                                    var CreditYear = (dr_dtlastCreditedDate["LeaveAutoAllotYear"] != DBNull.Value) ? Convert.ToInt16(dr_dtlastCreditedDate["LeaveAutoAllotYear"]) : Convert.ToInt16(DateTime.Now.Year);
                                    var FromYear = Convert.ToInt16(CreditYear);
                                    LastLeaveCreditedOn = Convert.ToDateTime(FromYear + "-" + AttendanceYearStartOnShort.Month + "-" + Math.Min(LeaveCreditDay, DateTime.DaysInMonth(FromYear, AttendanceYearStartOnShort.Month)));
                                }


                                // A year above 2990 is treated as the 3000-01-01 placeholder and
                                // replaced by the anchor date.
                                if (LastLeaveCreditedOn.Year > 2990)
                                {
                                    LastLeaveCreditedOn = NowYearDOJ1;
                                }

                                LastShouldCreditedOn = LastLeaveCreditedOn;
                            }
                            else
                            {
                                // Without a history row, the year and month come from the leave
                                // type's stored date and the day comes from the anchor, capped at
                                // 28 so the date exists in every month. Example: stored 2024-03-10
                                // with anchor day 31 gives 2024-03-28.
                                var DOJDay = NowYearDOJ1.Day;
                                if (DOJDay > 28)
                                {
                                    DOJDay = 28;
                                }
                                LastLeaveCreditedOn = Convert.ToDateTime(LastLeaveCreditedOn.ToString("yyyy-MM") + "-" + DOJDay);

                                // An anchor from an earlier year than that date is pulled forward
                                // to it, so long-serving employees restart from the leave type's
                                // last credit. Example: DOJ 2015-06-01 with stored 2024-03-10
                                // gives an anchor of 2024-03-01.
                                if (NowYearDOJ1 < Convert.ToDateTime(LastLeaveCreditedOn.Year + "-01-01"))
                                {
                                    NowYearDOJ1 = LastLeaveCreditedOn;
                                }

                                // One year before the anchor, so for a Yearly type an anchor in
                                // the current year passes the year test further down.
                                LastShouldCreditedOn = NowYearDOJ1.AddYears(-1);

                                // Stepping back one period means that adding the period back
                                // further down makes the first due date the anchor itself. Yearly
                                // instead starts 12 months before the leave type's
                                // LeaveTypeEffFrom.
                                if (dr["AllotmentType"].ToString() == "Monthly")
                                {
                                    LastLeaveCreditedOn = NowYearDOJ1.AddMonths(-1);
                                }
                                else if (dr["AllotmentType"].ToString() == "Quarterly")
                                {
                                    LastLeaveCreditedOn = NowYearDOJ1.AddMonths(-3);
                                }
                                else if (dr["AllotmentType"].ToString() == "Half Yearly")
                                {
                                    LastLeaveCreditedOn = NowYearDOJ1.AddMonths(-6);
                                }
                                else if (dr["AllotmentType"].ToString() == "Yearly")
                                {
                                    LastLeaveCreditedOn = Convert.ToDateTime(dr["LeaveTypeEffFrom"]);
                                    LastLeaveCreditedOn = LastLeaveCreditedOn.AddMonths(-12);
                                }
                            }

                            WriteLog("AccountName-->" + AccountName + "  EmployeeCode - " + EmployeeCode + " and LastLeaveCreditedOn - " + LastLeaveCreditedOn.ToString());

                            // A date before 1901 falls back to the leave type's stored
                            // LastLeaveCreditedOn.
                            if (LastLeaveCreditedOn < Convert.ToDateTime("1901-01-01"))
                            {
                                LastLeaveCreditedOn = Convert.ToDateTime(dr["LastLeaveCreditedOn"]);
                            }

                            // The employee is skipped until one full period has passed since the
                            // last credit. Example, Monthly: last 2024-03-01 and today 2024-03-20
                            // means 2024-04-01 is later than today, so skip; from 2024-04-01 on
                            // the employee proceeds. Quarterly, Half Yearly and Yearly use 3, 6
                            // and 12 months.
                            if (dr["AllotmentType"].ToString() == "Monthly")
                            {
                                if (LastLeaveCreditedOn.Date.AddMonths(1) > DateTime.Now.Date)
                                {
                                    continue;
                                }
                            }
                            if (dr["AllotmentType"].ToString() == "Quarterly")
                            {
                                if (LastLeaveCreditedOn.Date.AddMonths(3) > DateTime.Now.Date)
                                {
                                    continue;
                                }
                            }

                            if (dr["AllotmentType"].ToString() == "Half Yearly")
                            {
                                if (LastLeaveCreditedOn.Date.AddMonths(6) > DateTime.Now.Date)
                                {
                                    continue;
                                }
                            }

                            if (dr["AllotmentType"].ToString() == "Yearly")
                            {
                                if (LastLeaveCreditedOn.Date.AddMonths(12) > DateTime.Now.Date)
                                {
                                    continue;
                                }
                            }


                            // DOJ marks the first date a Monthly, Quarterly or Half Yearly period
                            // may be credited. It starts as the joining date and is swapped below
                            // for LeaveDate or ConfirmationDate types.
                            DateTime DOJ = Convert.ToDateTime(dr1["DOJ"]);

                            // The employee is kept when their gender equals the leave type's, or
                            // when the leave type's Gender is "All".
                            if (dr1["Gender"].ToString() != dr["Gender"].ToString())
                            {
                                if (dr["Gender"].ToString() != "All")
                                {
                                    WriteLog("AccountName-->" + AccountName + " Leave Credit Started For EmployeeCode - " + EmployeeCode + " and LeaveType - " + LeaveTypeName + " Loop Continue due to gender");
                                    continue;
                                }
                            }
                            // A LeaveCreditFromDate or confirmation date later than today means
                            // nothing is due yet. JoiningDate types keep DOJ and have no such
                            // future check.
                            if (dr["AllotFrom"].ToString() == "LeaveDate")
                            {
                                DOJ = (dr1["LeaveCreditFromDate"] == DBNull.Value) ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(dr1["LeaveCreditFromDate"]);
                                if (DOJ.Date > System.DateTime.Now.Date)
                                {
                                    WriteLog("AccountName-->" + AccountName + " Leave Credit Started For EmployeeCode - " + EmployeeCode + " and LeaveType - " + LeaveTypeName + " Loop Continue due to LeaveDate and Leave Date is - " + DOJ.ToString());
                                    continue;
                                }
                            }
                            else
                            {
                                if (AllotFrom == "ConfirmationDate")
                                {
                                    DOJ = Convert.ToDateTime(dr1["DOC"]);
                                    if (DOJ.Date > System.DateTime.Now.Date)
                                    {
                                        WriteLog("AccountName-->" + AccountName + " Leave Credit Started For EmployeeCode - " + EmployeeCode + " and LeaveType - " + LeaveTypeName + " Loop Continue due to ConfirmationDate and ConfirmationDate is - " + DOJ.ToString());
                                        continue;
                                    }
                                }
                            }


                            // The availed count is only looked up when no credit has been logged
                            // this attendance year. A positive count is deducted once all credits
                            // for this employee are written.
                            double EmployeeLeaveBalance = 0;
                            bool IsAvailedAsLOP = false;

                            if (dtlastCreditedDate.Rows.Count == 0)
                            {
                                EmployeeLeaveBalance = GetEmployeeAvailedLeaveCountFromDateFinanicalYearNewLogic(dr1["EmployeeId"].ToString(), LeaveTypeId.ToString(), AccountName);
                                if (EmployeeLeaveBalance > 0)
                                {
                                    IsAvailedAsLOP = true;
                                }
                            }

                           

                            // Adding one period turns the last credit date into the next due date.
                            // Example: Monthly 2024-03-01 becomes 2024-04-01, and Yearly
                            // 2023-04-01 becomes 2024-04-01.
                            if (dr["AllotmentType"].ToString()=="Monthly")
                            {
                                LastLeaveCreditedOn = LastLeaveCreditedOn.AddMonths(1);
                            }
                            else if (dr["AllotmentType"].ToString() == "Quarterly")
                            {
                                LastLeaveCreditedOn = LastLeaveCreditedOn.AddMonths(3);
                            }
                            else if (dr["AllotmentType"].ToString() == "Half Yearly")
                            {
                                LastLeaveCreditedOn = LastLeaveCreditedOn.AddMonths(6);
                            }
                            else if (dr["AllotmentType"].ToString() == "Yearly")
                            {
                                LastLeaveCreditedOn = LastLeaveCreditedOn.AddMonths(12);
                            }



                            // This due date is the cursor the credit loops below move forward
                            // after each credit.
                            DateTime LeaveType_LastShouldCreditedOn_Employee = LastLeaveCreditedOn;
                            WriteLog("AccountName-->" + AccountName + " EmployeeCode - " + EmployeeCode + " and LeaveType_LastShouldCreditedOn_Employee - " + LeaveType_LastShouldCreditedOn_Employee.ToString());
                            double YearlyAssignedLeave = 0;
                            // Yearly credits at most once per run: today must have reached the
                            // anchor, and LastShouldCreditedOn must fall in an earlier calendar
                            // year.
                            if (dr["AllotmentType"].ToString() == "Yearly")
                            {
                                if (DateTime.Now.Date >= NowYearDOJ1.Date)
                                {
                                    if (LastShouldCreditedOn.Year < DateTime.Now.Year)
                                    {
                                        if (dcx == null)
                                        {
                                            // Without a category row the leave type's YearlyLimit
                                            // is the full-year amount, and RateperCL spreads it
                                            // over 365 days for proration.
                                            YearlyAssignedLeave = Convert.ToDouble(dr["YearlyLimit"]);
                                            double RateperCL = YearlyAssignedLeave / 365;
                                            // mDate is the end of the proration window, and the
                                            // last assignment that applies wins. It starts at 31
                                            // December this year. Next year's LeaveTypeEffFrom
                                            // month-day is used when IsCheckProratedTillNexyYear
                                            // is set. A DOR not in year 3000 gives its month-day
                                            // in this year. A non-January attendance year
                                            // overrides all of these with its start day, this year
                                            // or next.
                                            var mDate = DateTime.Now.Year + "-12-31";
                                            if (IsCheckProratedTillNexyYear)
                                            {
                                                mDate = (DateTime.Now.Year + 1) + "-" + Convert.ToDateTime(LeaveTypeEffFrom).ToString("MM-dd");
                                            }

                                            if (dr1["DOR"] != System.DBNull.Value)
                                            {
                                                if (Convert.ToDateTime(dr1["DOR"]).Year != 3000)
                                                {
                                                    mDate = DateTime.Now.Year + "-" + Convert.ToDateTime(dr1["DOR"]).ToString("MM-dd");
                                                }
                                            }

                                            if (AttendanceYearStartOnShort.Month != 1)
                                            {
                                                if (DateTime.Now.Month < AttendanceYearStartOnShort.Month)
                                                {
                                                    // Before the start month the window ends at this
                                                    // year's start day; from the start month on it ends
                                                    // at next year's.
                                                    mDate = DateTime.Now.Year + "-" + AttendanceYearStartOnShort.ToString("MM-dd");
                                                }
                                                else
                                                {
                                                    mDate = (DateTime.Now.Year + 1) + "-" + AttendanceYearStartOnShort.ToString("MM-dd");
                                                }
                                            }

                                            // Days run from DOJ, or from DOC for ConfirmationDate
                                            // types, to mDate. Prorating applies only under 363
                                            // days with IsProrated set. Example: YearlyLimit 12
                                            // and a 183-day difference give 12/365 × 183, about
                                            // 6.02.
                                            var DateDiff1 = CommonFunction.DateDiff_int(DateInterval.Day, Convert.ToDateTime(dr1["DOJ"]).ToString("yyyy-MM-dd"), mDate);
                                            if (dr["AllotFrom"].ToString() == "ConfirmationDate")
                                            {
                                                DateDiff1 = CommonFunction.DateDiff_int(DateInterval.Day, Convert.ToDateTime(dr1["DOC"]).ToString("yyyy-MM-dd"), mDate);
                                            }

                                            if (DateDiff1 < 363 && IsProrated)
                                            {
                                                YearlyAssignedLeave = Math.Round(RateperCL * DateDiff1, 2);
                                            }
                                            // Once DOJ plus EmploymentCompleted months is on or
                                            // before the due date, IncreaseLeaveBy is added on
                                            // top. Example: DOJ 2020-01-15 with 36 months reaches
                                            // 2023-01-15, so any later due date gets the increase.
                                            // This test always uses DOJ, even for
                                            // confirmation-based types.
                                            if (Convert.ToDateTime(dr1["DOJ"]).AddMonths((Int16)Convert.ToInt16(dr["EmploymentCompleted"])).Date <= LeaveType_LastShouldCreditedOn_Employee)
                                            {
                                                YearlyAssignedLeave = YearlyAssignedLeave + Convert.ToDouble(dr["IncreaseLeaveBy"]);
                                            }
                                            YearlyAssignedLeave = Math.Round(YearlyAssignedLeave, 2);
                                        }
                                        else
                                        {
                                            // With a category row, the category's limits apply,
                                            // the window always ends on 31 December and proration
                                            // applies only to employees who joined in the current
                                            // calendar year.
                                            YearlyAssignedLeave = Convert.ToDouble(dcx["YearlyLimit"]);
                                            double RateperCL = YearlyAssignedLeave / 365;
                                            var DateDiff1 = CommonFunction.DateDiff_int(DateInterval.Day, Convert.ToDateTime(dr1["DOJ"]).ToString("yyyy-MM-dd"), DateTime.Now.Year + "-12-31");
                                            if (dr["AllotFrom"].ToString() == "ConfirmationDate")
                                            {
                                                DateDiff1 = CommonFunction.DateDiff_int(DateInterval.Day, Convert.ToDateTime(dr1["DOC"]).ToString("yyyy-MM-dd"), DateTime.Now.Year + "-12-31");
                                            }

                                            if (DateDiff1 < 363 && Convert.ToDateTime(dr1["DOJ"]).Year == DateTime.Now.Date.Year && IsProrated)
                                            {
                                                YearlyAssignedLeave = Math.Round(RateperCL * DateDiff1, 2);
                                            }
                                            if (Convert.ToDateTime(dr1["DOJ"]).AddMonths((Int16)Convert.ToInt16(dcx["EmploymentCompleted"])).Date <= LeaveType_LastShouldCreditedOn_Employee)
                                            {
                                                YearlyAssignedLeave = YearlyAssignedLeave + Convert.ToDouble(dcx["IncreaseLeaveBy"]);
                                            }
                                            YearlyAssignedLeave = Math.Round(YearlyAssignedLeave, 2);
                                        }

                                        // The credit carries the rounded amount, the current year,
                                        // the due month-day in the current year and the full due
                                        // date. The leave type's LastLeaveCreditedOn is then set
                                        // to that current-year date. Every employee processed for
                                        // this type rewrites that shared column.
                                        CreditEmployeeLeaveBalanceByEmployeeId(dr1["EmployeeId"].ToString(), LeaveTypeId.ToString(), Math.Round(YearlyAssignedLeave, 2), DateTime.Now.Year.ToString(), DateTime.Now.Year + "-" + LeaveType_LastShouldCreditedOn_Employee.ToString("MM-dd"), LeaveType_LastShouldCreditedOn_Employee.ToString("yyyy-MM-dd"), AccountName);
                                        var sSqlx = "Update LeaveTypes set LastLeaveCreditedOn=#" + DateTime.Now.Year + "-" + LeaveType_LastShouldCreditedOn_Employee.ToString("MM-dd") + "# where LeaveTypeId=" + LeaveTypeId;
                                        eTime_ExecuteNonQuery(sSqlx, AccountName);
                                    }
                                }
                            }

                            // Monthly credits repeat from the cursor up to today, so missed months
                            // are caught up. Example: cursor 2024-02-01 and today 2024-04-10
                            // credit Feb 1, Mar 1 and Apr 1; the cursor then reaches May 1, which
                            // is after today, and the loop breaks.
                            while (dr["AllotmentType"].ToString() == "Monthly")
                            {
                                if (DateTime.Now.Date >= LeaveType_LastShouldCreditedOn_Employee)
                                {
                                    // Months before DOJ or before LeaveTypeEffFrom are passed over
                                    // without credit, and the cursor still moves one month on.
                                    if (DOJ > LeaveType_LastShouldCreditedOn_Employee || Convert.ToDateTime(dr["LeaveTypeEffFrom"]).Date > LeaveType_LastShouldCreditedOn_Employee)
                                    {
                                        LeaveType_LastShouldCreditedOn_Employee = LeaveType_LastShouldCreditedOn_Employee.AddMonths(1);
                                        continue;
                                    }

                                    if (dcx == null)
                                    {
                                        // Each monthly credit is the whole YearlyLimit value, from
                                        // the category row when there is one, with no proration.
                                        // IncreaseLeaveBy is added once the service threshold is
                                        // reached by that month's due date.
                                        YearlyAssignedLeave = Convert.ToDouble(dr["YearlyLimit"]);
                                        if (Convert.ToDateTime(dr1["DOJ"]).AddMonths((Int16)Convert.ToInt16(dr["EmploymentCompleted"])).Date <= LeaveType_LastShouldCreditedOn_Employee)
                                        {
                                            YearlyAssignedLeave = YearlyAssignedLeave + Convert.ToDouble(dr["IncreaseLeaveBy"]);
                                        }
                                    }
                                    else
                                    {
                                        YearlyAssignedLeave = Convert.ToDouble(dcx["YearlyLimit"]);
                                        if (Convert.ToDateTime(dr1["DOJ"]).AddMonths((Int16)Convert.ToInt16(dcx["EmploymentCompleted"])).Date <= LeaveType_LastShouldCreditedOn_Employee)
                                        {
                                            YearlyAssignedLeave = YearlyAssignedLeave + Convert.ToDouble(dcx["IncreaseLeaveBy"]);
                                        }
                                    }
                                    WriteLog("AccountName-->" + AccountName + " EmployeeCode - " + EmployeeCode + " and YearlyLimit - " + YearlyAssignedLeave.ToString());

                                    // The current year is passed and prefixes the month-day even
                                    // for a caught-up month from an earlier year. The last
                                    // argument keeps the due date's own year.
                                    CreditEmployeeLeaveBalanceByEmployeeId(dr1["EmployeeId"].ToString(), LeaveTypeId.ToString(), Math.Round(YearlyAssignedLeave, 2), DateTime.Now.Year.ToString(), DateTime.Now.Year + "-" + LeaveType_LastShouldCreditedOn_Employee.ToString("MM-dd"), LeaveType_LastShouldCreditedOn_Employee.ToString("yyyy-MM-dd"), AccountName);

                                    var sSqlx = "Update LeaveTypes set LastLeaveCreditedOn=#" + DateTime.Now.Year + "-" + LeaveType_LastShouldCreditedOn_Employee.ToString("MM-dd") + "# where LeaveTypeId=" + LeaveTypeId;
                                    eTime_ExecuteNonQuery(sSqlx, AccountName);

                                    if (dr["AllotmentType"].ToString() == "Monthly")
                                    {
                                        // Moving the cursor forward here is what lets the loop
                                        // end; without it the same month would be credited
                                        // forever.
                                        LeaveType_LastShouldCreditedOn_Employee = LeaveType_LastShouldCreditedOn_Employee.AddMonths(1);
                                    }
                                    else if (dr["AllotmentType"].ToString() == "Quarterly")
                                    {
                                        LeaveType_LastShouldCreditedOn_Employee = LeaveType_LastShouldCreditedOn_Employee.AddMonths(3);
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }

                            // Quarterly and Half Yearly use the same catch-up loop as Monthly,
                            // stepping the cursor 3 or 6 months after each credit. The loop breaks
                            // once the cursor is past today.
                            while ((dr["AllotmentType"].ToString() == "Quarterly" || dr["AllotmentType"].ToString() == "Half Yearly"))
                            {
                                if (DateTime.Now.Date >= LeaveType_LastShouldCreditedOn_Employee)
                                {
                                    // Periods before DOJ or LeaveTypeEffFrom are passed over by
                                    // one step of the type's own length without crediting.
                                    if (DOJ > LeaveType_LastShouldCreditedOn_Employee || Convert.ToDateTime(dr["LeaveTypeEffFrom"]).Date > LeaveType_LastShouldCreditedOn_Employee)
                                    {
                                        if (dr["AllotmentType"].ToString() == "Monthly")
                                        {
                                            LeaveType_LastShouldCreditedOn_Employee = LeaveType_LastShouldCreditedOn_Employee.AddMonths(1);
                                            continue;
                                        }
                                        if (dr["AllotmentType"].ToString() == "Quarterly")
                                        {
                                            LeaveType_LastShouldCreditedOn_Employee = LeaveType_LastShouldCreditedOn_Employee.AddMonths(3);
                                            continue;
                                        }
                                        if (dr["AllotmentType"].ToString() == "Half Yearly")
                                        {
                                            LeaveType_LastShouldCreditedOn_Employee = LeaveType_LastShouldCreditedOn_Employee.AddMonths(6);
                                            continue;
                                        }
                                    }



                                    if (dcx == null)
                                    {
                                        YearlyAssignedLeave = Convert.ToDouble(dr["YearlyLimit"]);

                                        // The per-day rate divides the period amount by 90 or 180
                                        // days. Only the Half Yearly path below prorates, so
                                        // Quarterly types without a category row always credit the
                                        // full YearlyLimit.
                                        double RateperCL = 0;
                                        if (dr["AllotmentType"].ToString() == "Quarterly")
                                        {
                                            RateperCL = YearlyAssignedLeave / 90;
                                        }
                                        else if (dr["AllotmentType"].ToString() == "Half Yearly")
                                        {
                                            RateperCL = YearlyAssignedLeave / 180;
                                        }

                                        var mDate = "";
                                        // The half-year window ends on June 30 until the end of
                                        // June and on December 30 after that. A DOR on or before
                                        // that end, other than year 3000, moves the end to the
                                        // DOR's month-day.
                                        if (dr["AllotmentType"].ToString() == "Half Yearly")
                                        {
                                            mDate = DateTime.Now.Year + "-06-30";
                                            if (DateTime.Now.Date > Convert.ToDateTime(mDate))
                                            {
                                                mDate = DateTime.Now.Year + "-12-30";
                                            }

                                            if (dr1["DOR"] != System.DBNull.Value)
                                            {
                                                if (Convert.ToDateTime(dr1["DOR"]).Year != 3000 && Convert.ToDateTime(dr1["DOR"]) <= Convert.ToDateTime(mDate))
                                                {
                                                    mDate = DateTime.Now.Year + "-" + Convert.ToDateTime(dr1["DOR"]).ToString("MM-dd");
                                                }
                                            }

                                            // Prorating applies when DOJ is in the current year,
                                            // the window is under 180 days and IsProrated is set.
                                            // Example: YearlyLimit 6 and a 90-day difference give
                                            // 6/180 × 90 = 3.
                                            var DateDiff1 = CommonFunction.DateDiff_int(DateInterval.Day, Convert.ToDateTime(dr1["DOJ"]).ToString("yyyy-MM-dd"), mDate);
                                            if (DateDiff1 < 180 && Convert.ToDateTime(dr1["DOJ"]).Year == DateTime.Now.Date.Year)
                                            {
                                                if (IsProrated)
                                                {
                                                    YearlyAssignedLeave = Math.Round(RateperCL * DateDiff1, 2);
                                                }
                                            }
                                        }

                                        // The service increase is tested against the cursor date,
                                        // so it switches on from the first period whose due date
                                        // reaches DOJ plus EmploymentCompleted months.
                                        if (Convert.ToDateTime(dr1["DOJ"]).AddMonths((Int16)Convert.ToInt16(dr["EmploymentCompleted"])).Date <= LeaveType_LastShouldCreditedOn_Employee)
                                        {
                                            YearlyAssignedLeave = YearlyAssignedLeave + Convert.ToDouble(dr["IncreaseLeaveBy"]);
                                        }
                                    }
                                    else
                                    {
                                        // Category rows give an unprorated amount for both
                                        // Quarterly and Half Yearly, plus the category's service
                                        // increase.
                                        YearlyAssignedLeave = Convert.ToDouble(dcx["YearlyLimit"]);
                                        if (Convert.ToDateTime(dr1["DOJ"]).AddMonths((Int16)Convert.ToInt16(dcx["EmploymentCompleted"])).Date <= LeaveType_LastShouldCreditedOn_Employee)
                                        {
                                            YearlyAssignedLeave = YearlyAssignedLeave + Convert.ToDouble(dcx["IncreaseLeaveBy"]);
                                        }
                                    }

                                    // As in the other two credit calls, the first date is the due
                                    // month-day in the current year and the second is the full due date.
                                    CreditEmployeeLeaveBalanceByEmployeeId(dr1["EmployeeId"].ToString(), LeaveTypeId.ToString(), Math.Round(YearlyAssignedLeave, 2), DateTime.Now.Year.ToString(), DateTime.Now.Year + "-" + LeaveType_LastShouldCreditedOn_Employee.ToString("MM-dd"), LeaveType_LastShouldCreditedOn_Employee.ToString("yyyy-MM-dd"), AccountName);

                                    // This overwrites the leave type's shared last-credit date
                                    // with the current-year version of this period's due date.
                                    var sSqlx = "Update LeaveTypes set LastLeaveCreditedOn=#" + DateTime.Now.Year + "-" + LeaveType_LastShouldCreditedOn_Employee.ToString("MM-dd") + "# where LeaveTypeId=" + LeaveTypeId;
                                    eTime_ExecuteNonQuery(sSqlx, AccountName);

                                    // The step has to match the period length, or the loop would
                                    // either credit the same period again or skip some periods.
                                    if (dr["AllotmentType"].ToString() == "Monthly")
                                    {
                                        LeaveType_LastShouldCreditedOn_Employee = LeaveType_LastShouldCreditedOn_Employee.AddMonths(1);
                                    }
                                    else if (dr["AllotmentType"].ToString() == "Quarterly")
                                    {
                                        LeaveType_LastShouldCreditedOn_Employee = LeaveType_LastShouldCreditedOn_Employee.AddMonths(3);
                                    }
                                    else if (dr["AllotmentType"].ToString() == "Half Yearly")
                                    {
                                        LeaveType_LastShouldCreditedOn_Employee = LeaveType_LastShouldCreditedOn_Employee.AddMonths(6);
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }



                            // The availed count read earlier is taken off once, after every period
                            // for this employee is credited, tagged with the method name and the
                            // current year.
                            if (IsAvailedAsLOP)
                            {
                                DeductEmployeeLeaveBalance(dr1["EmployeeId"].ToString(), LeaveTypeId.ToString(), EmployeeLeaveBalance.ToString(), DateTime.Now.Year.ToString(), "CreditEmployeeLeaveBalance", AccountName);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Only the message is logged here, not the stack trace. Processing
                            // goes on with the next employee under the same leave type.
                            WriteLog("AccountName-->" + AccountName + " Leave Credit Started For EmployeeCode - " + EmployeeCode + " and LeaveType - " + LeaveTypeName + " and Error occured-->" + ex.Message);
                        }
                    }

                }

                dtLeaveType.Dispose();
                dtEmployees.Dispose();

                // This runs only after both loops finish. It lowers the running flag and stamps
                // the last run to the minute.
                string sSql1 = "Update MasterSettings set IsBackgroundLeaveRunning=0,IsBackgroundLeaveLastRun=#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "#";
                eTime_ExecuteNonQuery(sSql1, AccountName);
            }
            catch (Exception ex)
            {
                // The error is logged with its stack trace and the method returns normally without
                // rethrowing.
                WriteLog("AccountName-->" + AccountName + "  Error occured-->" + ex.Message + System.Environment.NewLine + ex.StackTrace);

            }
        }


		/// <summary>
		/// Sums leave days over approved entries whose LeaveDate falls in the inclusive range from
		/// FromDate to ToDate. Each entry counts by CommonFunction.GetLeaveDays on its own
		/// LeaveDate, ToDate and LeaveStatus, even when its ToDate runs past the range. It returns
		/// 0 when nothing matches, rounds to two decimals, and queries without an account name.
		/// </summary>
		public double GetEmployeeAvailedLeaveCountByDate(string EmployeeId, string FromDate, string ToDate)
        {
            string sSql = "";
            double val = 0;
            // The id is converted through ToSqlIdText, so non-numeric text throws before any query
            // is sent. Both dates are formatted by SqlDateTime.
            sSql = "SELECT * FROM EmployeeLeaveEntries WHERE LeaveDate between #" + SqlDateTime(FromDate) + "# and #" + SqlDateTime(ToDate) + "# and EmployeeId=" + ToSqlIdText(EmployeeId) + " and IsApproved=true";
            DataTable dt = new DataTable();
            dt = eTime_ReturnDataTable(sSql);
            foreach (DataRow dr in dt.Rows)
            {
                val = val + CommonFunction.GetLeaveDays(dr["LeaveDate"].ToString(), dr["ToDate"].ToString(), dr["LeaveStatus"].ToString());
            }
            val = Math.Round(val, 2);
            dt.Dispose();
            return val;
        }
      
        /// <summary>
        /// Adds the LeaveEncash values of approved encashment requests whose AppliedDate falls in
        /// the inclusive range, returning 0 when none match, rounded to two decimals.
        /// </summary>
        public double GetEmployeeLeaveEncashCountByDate(string EmployeeId, string FromDate, string ToDate)
        {
            string sSql = "";
            double val = 0;


            var dtEmployeeLeaveEncash = new DataTable();

            sSql = "SELECT LeaveEncash FROM EmpLeaveEncashRequest WHERE AppliedDate between #" + SqlDateTime(FromDate) + "# and #" + SqlDateTime(ToDate) + "# and EmployeeId=" + ToSqlIdText(EmployeeId) + " and ApplicationStatus='Approved'";
            eTime_FillDataTable(sSql, "", dtEmployeeLeaveEncash);
            foreach (DataRow dr in dtEmployeeLeaveEncash.Rows)
            {
                val = val + Convert.ToDouble(dr["LeaveEncash"]);
            }
            return Math.Round(val, 2);
        }

        /// <summary>
        /// Matches approved entries that start on or before the given date and end on or after it.
        /// That means entries whose range covers that date.
        /// </summary>
        public bool IsEmployeeLeaveExistsBetweenDate(string EmployeeId, string LeaveDate)
        {
            string sSql = "";
            sSql = "SELECT * FROM EmployeeLeaveEntries WHERE LeaveDate<=#" + SqlDateTime(LeaveDate) + "# and ToDate>=#" + SqlDateTime(LeaveDate) + "# and EmployeeId=" + ToSqlIdText(EmployeeId) + " and IsApproved=1";
            DataTable dt = new DataTable();
            dt = eTime_ReturnDataTable(sSql);

            // One or more covering rows is enough; the rows themselves are not inspected.
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parsing as Int64 and writing back with the invariant culture means only a plain signed
        /// integer reaches the SQL text. Non-numeric input throws FormatException, values beyond
        /// Int64 throw OverflowException, and null becomes "0".
        /// </summary>
        private static string ToSqlIdText(string value)
        {
            return Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);
        }

 
    }
}
