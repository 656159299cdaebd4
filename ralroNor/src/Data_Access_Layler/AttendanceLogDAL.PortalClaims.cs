/*
 * Serves the self-service portal from the attendance and claim tables. The two dashboard methods
 * turn their date strings into dates and hand off to GetEmployeeDashBoardCounts. That helper picks
 * either the single table or one table per month, sums a five-count aggregate across them and
 * skips month tables that do not exist. The two claim lists append the caller's condition to a
 * fixed join, run it with no parameters and map each row to an object, with NULLs replaced by
 * defaults. Approving a shift-allowance claim checks the id, takes the approver from the ASP.NET
 * session, updates the row and writes a log entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Self-service portal: the employee's attendance summary, overtime and shift-allowance claims.
    /// </summary>
    public partial class AttendanceLogDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Attendance summary of one employee between two dates (inclusive) from the single
        /// AttendanceLogs table: "present,absent,late,early,leave", each a whole number of days
        /// (the portal reads them as integers; a half day counts as a present and an absent day).
        /// </summary>
        public string GetEmployeeDashBoardData(int EmployeeId, string FromDate, string ToDate)
        {
            // Calling .Date drops any time part, so both ends are whole days; the shared helper
            // then widens ToDate to its last second.
            return GetEmployeeDashBoardCounts(EmployeeId, Convert.ToDateTime(FromDate).Date, Convert.ToDateTime(ToDate).Date, false);
        }

        /// <summary>
        /// The same summary as GetEmployeeDashBoardData, read from the month tables
        /// (AttendanceLogs_M_yyyy) that the range touches.
        /// </summary>
        public string GetEmployeeDashBoardDataMultiTable(int EmployeeId, string FromDate, string ToDate)
        {
            return GetEmployeeDashBoardCounts(EmployeeId, Convert.ToDateTime(FromDate).Date, Convert.ToDateTime(ToDate).Date, true);
        }

        /// <summary>
        /// Gets its five totals by running the same aggregate query over each chosen table and
        /// adding up the per-table sums.
        /// </summary>
        string GetEmployeeDashBoardCounts(int EmployeeId, DateTime FromDate, DateTime ToDate, bool IsMonthTables)
        {
            List<string> lstTables = new List<string>();
            if (IsMonthTables)
            {
                // Starting at the first of FromDate's month means a range that begins mid-month
                // still includes that month's table. From mid-January to early March of year Y the
                // loop yields AttendanceLogs_1_Y, AttendanceLogs_2_Y and AttendanceLogs_3_Y,
                // because month numbers are not zero-padded.
                DateTime dtMonth = new DateTime(FromDate.Year, FromDate.Month, 1);
                while (dtMonth <= ToDate)
                {
                    lstTables.Add("AttendanceLogs_" + dtMonth.Month.ToString() + "_" + dtMonth.Year.ToString());
                    dtMonth = dtMonth.AddMonths(1);
                }
            }
            else
            {
                lstTables.Add("AttendanceLogs");
            }

            int intPresent = 0, intAbsent = 0, intLate = 0, intEarly = 0, intLeave = 0;
            foreach (string strTable in lstTables)
            {
                DataTable dt;
                try
                {
                    // Each case counts a row once when its column is above zero, so a row with
                    // both Present and Absent set adds one to each total. The upper bound, ToDate
                    // plus one day minus one second, is 23:59:59 on ToDate, which takes in rows
                    // stamped with a time on that day. The table name is concatenated because it
                    // cannot be passed as a parameter.
                    dt = eTime_ReturnDataTableWithParameters("select sum(case when Present>0 then 1 else 0 end) as TotalPresent,sum(case when Absent>0 then 1 else 0 end) as TotalAbsent," +
                        "sum(case when LateBy>0 then 1 else 0 end) as TotalLate,sum(case when EarlyBy>0 then 1 else 0 end) as TotalEarly," +
                        "sum(case when IsOnLeave>0 then 1 else 0 end) as TotalLeave from " + strTable +
                        " where EmployeeId=@p0 and AttendanceDate>=@p1 and AttendanceDate<=@p2", "", EmployeeId, FromDate, ToDate.AddDays(1).AddSeconds(-1));
                }
                catch (Exception ex)
                {
                    // A month that was never calculated has no table yet: it adds nothing.
                    if (ex.Message.Contains("Invalid object name"))
                    {
                        continue;
                    }
                    // Any other error is rethrown with throw; so the original stack trace is kept.
                    throw;
                }
                if (dt.Rows.Count == 0)
                {
                    continue;
                }
                DataRow dr = dt.Rows[0];
                // An aggregate query with no matching rows still returns one row, but its sums are
                // NULL, so DBNull counts as 0 here.
                intPresent += dr["TotalPresent"] == DBNull.Value ? 0 : Convert.ToInt32(dr["TotalPresent"]);
                intAbsent += dr["TotalAbsent"] == DBNull.Value ? 0 : Convert.ToInt32(dr["TotalAbsent"]);
                intLate += dr["TotalLate"] == DBNull.Value ? 0 : Convert.ToInt32(dr["TotalLate"]);
                intEarly += dr["TotalEarly"] == DBNull.Value ? 0 : Convert.ToInt32(dr["TotalEarly"]);
                intLeave += dr["TotalLeave"] == DBNull.Value ? 0 : Convert.ToInt32(dr["TotalLeave"]);
            }
            // Totals are joined with no spaces in the fixed order present, absent, late, early,
            // leave, for example 20,2,3,1,1.
            return intPresent.ToString() + "," + intAbsent.ToString() + "," + intLate.ToString() + "," + intEarly.ToString() + "," + intLeave.ToString();
        }

        /// <summary>
        /// Overtime claims (EmployeeOTApproved with the employee's code and name). WhereSQL is
        /// the condition the portal builds on Employees, optionally followed by an order by.
        /// </summary>
        public List<EmployeeOTClaim> GetEmployeeOTClaimList(string WhereSQL)
        {
            // The inner join leaves out claims whose EmployeeId has no row in Employees. WhereSQL
            // is pasted in as text, not passed as a parameter, so it must be a complete condition
            // written against these table names.
            string strSQL = "select EmployeeOTApproved.EmployeeOTApprovedId,EmployeeOTApproved.EmployeeId,Employees.EmployeeCode,Employees.EmployeeName," +
                "EmployeeOTApproved.AttendanceDate,EmployeeOTApproved.OverTime,EmployeeOTApproved.ActualOverTime,EmployeeOTApproved.AppliedDate," +
                "EmployeeOTApproved.IsApproved,EmployeeOTApproved.ManagerRemarks,EmployeeOTApproved.ApprovedBy from EmployeeOTApproved " +
                "inner join Employees on EmployeeOTApproved.EmployeeId=Employees.EmployeeId";
            if (!string.IsNullOrWhiteSpace(WhereSQL))
            {
                strSQL += " where " + WhereSQL;
            }
            // No parameters are passed, so any values must already be inside WhereSQL.
            DataTable dt = eTime_ReturnDataTableWithParameters(strSQL, "");
            List<EmployeeOTClaim> lstEmployeeOTClaim = new List<EmployeeOTClaim>();
            foreach (DataRow dr in dt.Rows)
            {
                // NULL numbers map to 0 and NULL dates to DateTime.MinValue, and Convert.ToString
                // turns a NULL text column into an empty string. A NULL id column would make
                // Convert.ToInt32 throw.
                lstEmployeeOTClaim.Add(new EmployeeOTClaim
                {
                    EmployeeOTApprovedId = Convert.ToInt32(dr["EmployeeOTApprovedId"]),
                    EmployeeId = Convert.ToInt32(dr["EmployeeId"]),
                    EmployeeCode = Convert.ToString(dr["EmployeeCode"]),
                    EmployeeName = Convert.ToString(dr["EmployeeName"]),
                    AttendanceDate = dr["AttendanceDate"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["AttendanceDate"]),
                    OverTime = dr["OverTime"] == DBNull.Value ? 0 : Convert.ToInt32(dr["OverTime"]),
                    ActualOverTime = dr["ActualOverTime"] == DBNull.Value ? 0 : Convert.ToInt32(dr["ActualOverTime"]),
                    AppliedDate = dr["AppliedDate"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["AppliedDate"]),
                    IsApproved = dr["IsApproved"] == DBNull.Value ? 0 : Convert.ToInt32(dr["IsApproved"]),
                    ManagerRemarks = Convert.ToString(dr["ManagerRemarks"]),
                    ApprovedBy = Convert.ToString(dr["ApprovedBy"])
                });
            }
            return lstEmployeeOTClaim;
        }

        /// <summary>
        /// Shift-allowance claims (Proll_EmployeeShiftAllowance with the employee and the shift
        /// code). WhereSQL is the condition the portal builds on Employees, optionally followed
        /// by an order by.
        /// </summary>
        public List<EmployeeShiftAllowance> GetEmployeeShiftAllowanceList(string WhereSQL)
        {
            // The left join keeps claims whose ShiftId has no Shifts row; such rows get an empty
            // ShiftCode, and a NULL ShiftId becomes 0.
            string strSQL = "select Proll_EmployeeShiftAllowance.EmployeeShiftAllowanceId,Proll_EmployeeShiftAllowance.EmployeeId,Employees.EmployeeCode,Employees.EmployeeName," +
                "Proll_EmployeeShiftAllowance.AttendanceDate,Proll_EmployeeShiftAllowance.ShiftId,Shifts.ShiftCode,Proll_EmployeeShiftAllowance.Present," +
                "Proll_EmployeeShiftAllowance.Remarks,Proll_EmployeeShiftAllowance.ManagerRemarks,Proll_EmployeeShiftAllowance.AppliedDate," +
                "Proll_EmployeeShiftAllowance.IsApproved,Proll_EmployeeShiftAllowance.ApprovedBy from (Proll_EmployeeShiftAllowance " +
                "inner join Employees on Proll_EmployeeShiftAllowance.EmployeeId=Employees.EmployeeId) " +
                "left join Shifts on Proll_EmployeeShiftAllowance.ShiftId=Shifts.ShiftId";
            if (!string.IsNullOrWhiteSpace(WhereSQL))
            {
                strSQL += " where " + WhereSQL;
            }
            DataTable dt = eTime_ReturnDataTableWithParameters(strSQL, "");
            List<EmployeeShiftAllowance> lstEmployeeShiftAllowance = new List<EmployeeShiftAllowance>();
            foreach (DataRow dr in dt.Rows)
            {
                lstEmployeeShiftAllowance.Add(new EmployeeShiftAllowance
                {
                    EmployeeShiftAllowanceId = Convert.ToInt32(dr["EmployeeShiftAllowanceId"]),
                    EmployeeId = Convert.ToInt32(dr["EmployeeId"]),
                    EmployeeCode = Convert.ToString(dr["EmployeeCode"]),
                    EmployeeName = Convert.ToString(dr["EmployeeName"]),
                    AttendanceDate = dr["AttendanceDate"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["AttendanceDate"]),
                    ShiftId = dr["ShiftId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["ShiftId"]),
                    ShiftCode = Convert.ToString(dr["ShiftCode"]),
                    Present = dr["Present"] == DBNull.Value ? 0 : Convert.ToInt32(dr["Present"]),
                    Remarks = Convert.ToString(dr["Remarks"]),
                    ManagerRemarks = Convert.ToString(dr["ManagerRemarks"]),
                    AppliedDate = dr["AppliedDate"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["AppliedDate"]),
                    IsApproved = dr["IsApproved"] == DBNull.Value ? 0 : Convert.ToInt32(dr["IsApproved"]),
                    ApprovedBy = Convert.ToString(dr["ApprovedBy"])
                });
            }
            return lstEmployeeShiftAllowance;
        }

        /// <summary>
        /// A manager approves (IsApproved 1) or declines (2) a shift-allowance claim, as
        /// ApproveDeclineEmployeeOTClaim does for overtime. ApprovedBy is the signed-in portal
        /// employee's id when there is one.
        /// </summary>
        public string ApproveDeclinedEmployeeShiftAllowance(string EmployeeShiftAllowanceId, string ManagerRemarks, bool IsApproved)
        {
            int intEmployeeShiftAllowanceId;
            // A non-numeric id returns this message before any database work is done.
            if (!int.TryParse(EmployeeShiftAllowanceId, out intEmployeeShiftAllowanceId))
            {
                return "Invalid Entry.";
            }
            string strApprovedBy = "";
            // Outside a web request, or with no ESSEmployee in the session, ApprovedBy stays empty
            // and the update still runs.
            if (HttpContext.Current != null && HttpContext.Current.Session != null && HttpContext.Current.Session["objESSEmployee"] is ESSEmployee)
            {
                strApprovedBy = (HttpContext.Current.Session["objESSEmployee"] as ESSEmployee).EmployeeId.ToString();
            }
            // A value of 1 marks approval and 2 a decline. A null remark is stored as an empty
            // string, and ApprovedDate takes the server's local time.
            eTime_ExecuteNonQueryWithParameters("Update Proll_EmployeeShiftAllowance set IsApproved=@p0,ManagerRemarks=@p1,ApprovedBy=@p2,ApprovedDate=@p3 where EmployeeShiftAllowanceId=@p4", "",
                IsApproved ? 1 : 2, ManagerRemarks ?? "", strApprovedBy, DateTime.Now, intEmployeeShiftAllowanceId);
            // The log line records the action, the claim id and the approver id, which is empty
            // when no portal employee is signed in.
            objLoggingManagement.InserLog(" Shift Allowance " + (IsApproved ? "Approved" : "Declined") + " EmployeeShiftAllowanceId=" + intEmployeeShiftAllowanceId.ToString(), strApprovedBy, "0");
            return "Entry Updated Successfully.";
        }
    }
}
