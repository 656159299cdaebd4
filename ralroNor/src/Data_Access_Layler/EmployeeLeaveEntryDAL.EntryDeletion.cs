/*
 * Maintains employee leave entries, compensatory-off requests and the yearly leave balances tied
 * to them, using SQL text built from input values and sent through the inherited eTime_*
 * executors. Each change to an approved leave is paired with a credit or debit on the
 * EmployeesLeavesBalance row keyed by leave type, employee and leave year, so an entry and its
 * balance effect move together. Before leave or comp-off rows are changed, the attendance for the
 * affected dates is recalculated through AttendanceLogDAL. Leave years come from either inline
 * code or a GetLeaveYear overload, which shifts a date into the previous year when the attendance
 * year does not start in January.
 */
using eTimeMate;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using ralroNor.ClassObj;
using System.Data;
using ralroNor;
namespace ralroNor.Data_Access_Layler
{
   public partial class EmployeeLeaveEntryDAL : DatabaseGlobal
    {
       
        /// <summary>
        /// Makes room for a new or edited leave range by removing, trimming or splitting the
        /// employee's other entries in four passes, refunding or charging balances as it goes. Each
        /// pass disposes its table before the next one queries. The leave days in every balance
        /// change come from CommonFunction.GetLeaveDays over the affected dates and the row's
        /// LeaveStatus. The balance year is the calendar year of the stored row's LeaveDate, with
        /// no attendance-year shift.
        /// </summary>
        public void CheckEmployeeLeaveEntryMultiAproval(EmployeeLeaveEntry objEmployeeLeaveEntry)
        {
           
            double LeaveDays;
            string eQuery;
            string SQLCondition;
            // Pass one finds approval rows lying wholly inside the new range; each one's leave
            // entry is deleted, and approved ones are refunded first.
            eQuery = "select * from EmployeeLeaveEntryApprovals where LeaveFromDate>=#" + objEmployeeLeaveEntry.LeaveDate + "# and LeaveToDate<=#" + objEmployeeLeaveEntry.ToDate + "# and EmployeeId=" + objEmployeeLeaveEntry.EmployeeId;
            DataTable rstEmployeeLeaveEntry;
            rstEmployeeLeaveEntry = eTime_ReturnDataTable(eQuery, "");
            foreach (DataRow dwEmployeeLeaveEntry in rstEmployeeLeaveEntry.Rows)
            {
                if (Convert.ToBoolean(dwEmployeeLeaveEntry["IsApproved"]) == true)
                {
                    LeaveDays = CommonFunction.GetLeaveDays(dwEmployeeLeaveEntry["LeaveDate"].ToString(), dwEmployeeLeaveEntry["ToDate"].ToString(), dwEmployeeLeaveEntry["LeaveStatus"].ToString());
                    SQLCondition = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + LeaveDays + " where LeaveTypeId=" + dwEmployeeLeaveEntry["LeaveTypeId"] + " and EmployeeId=" + dwEmployeeLeaveEntry["EmployeeId"] + " and LeaveYear=" + Convert.ToDateTime(dwEmployeeLeaveEntry["LeaveDate"]).Year;
                    eTime_ExecuteNonQuery(SQLCondition, "");
                }                
                eQuery = "Delete From EmployeeLeaveEntries Where EmployeeLeaveEntryId=" + dwEmployeeLeaveEntry["EmployeeLeaveEntryId"];
                eTime_ExecuteNonQuery(eQuery, "");
            }
            rstEmployeeLeaveEntry.Dispose();


            // Pass two finds entries that start on or before the new start and end inside the new
            // range, leaving out the entry being saved. Their ToDate is cut to the day before the
            // new start, and they take the new entry's approval flag.
            eQuery = "select * from EmployeeLeaveEntries where ToDate>=#" + objEmployeeLeaveEntry.LeaveDate + "# and LeaveDate<=#" + objEmployeeLeaveEntry.LeaveDate + "# and ToDate<=#" + objEmployeeLeaveEntry.ToDate + "# and EmployeeId=" + objEmployeeLeaveEntry.EmployeeId + " and EmployeeLeaveEntryId<>" + objEmployeeLeaveEntry.EmployeeLeaveEntryId;
            rstEmployeeLeaveEntry = eTime_ReturnDataTable(eQuery, "");
            foreach (DataRow drEmployeeLeaveEntry in rstEmployeeLeaveEntry.Rows)
            {
                eQuery = "Update EmployeeLeaveEntries set ToDate='" + Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).AddDays(-1).ToString("yyyy-MM-dd") + "' , IsApproved=" + objEmployeeLeaveEntry.IsApproved + " Where EmployeeLeaveEntryId=" + drEmployeeLeaveEntry["EmployeeLeaveEntryId"];
                eTime_ExecuteNonQuery(eQuery, "");
                // Balance changes here compare the old row's approval with the new one. If an
                // unapproved part becomes approved, the kept days are charged. If an approved part
                // becomes unapproved, the kept days are refunded.
                if (Convert.ToBoolean(drEmployeeLeaveEntry["IsApproved"]) == false && Convert.ToBoolean(objEmployeeLeaveEntry.IsApproved) == true)
                {
                    LeaveDays = CommonFunction.GetLeaveDays(drEmployeeLeaveEntry["LeaveDate"].ToString(), Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).AddDays(-1).ToString("yyyy-MM-dd"), drEmployeeLeaveEntry["LeaveStatus"].ToString());
                    SQLCondition = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance-" + LeaveDays + " where LeaveTypeId=" + drEmployeeLeaveEntry["LeaveTypeId"] + " and EmployeeId=" + drEmployeeLeaveEntry["EmployeeId"] + " and LeaveYear=" + Convert.ToDateTime(drEmployeeLeaveEntry["LeaveDate"]).Year;
                    eTime_ExecuteNonQuery(SQLCondition, "");
                }
                else if (Convert.ToBoolean(drEmployeeLeaveEntry["IsApproved"]) == true && Convert.ToBoolean(objEmployeeLeaveEntry.IsApproved) == false)
                {
                    LeaveDays = CommonFunction.GetLeaveDays(drEmployeeLeaveEntry["LeaveDate"].ToString(), Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).AddDays(-1).ToString("yyyy-MM-dd"), drEmployeeLeaveEntry["LeaveStatus"].ToString());
                    SQLCondition = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + LeaveDays + " where LeaveTypeId=" + drEmployeeLeaveEntry["LeaveTypeId"] + " and EmployeeId=" + drEmployeeLeaveEntry["EmployeeId"] + " and LeaveYear=" + Convert.ToDateTime(drEmployeeLeaveEntry["LeaveDate"]).Year;
                    eTime_ExecuteNonQuery(SQLCondition, "");
                }
                // Whatever the new approval, an approved old row gets back the days cut off, from
                // the new start to its old ToDate. So an approved row that becomes unapproved is
                // refunded across its whole old range.
                if (Convert.ToBoolean(drEmployeeLeaveEntry["IsApproved"]) == true)
                {
                    LeaveDays = CommonFunction.GetLeaveDays(objEmployeeLeaveEntry.LeaveDate, drEmployeeLeaveEntry["ToDate"].ToString(), drEmployeeLeaveEntry["LeaveStatus"].ToString());
                    SQLCondition = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + LeaveDays + " where LeaveTypeId=" + drEmployeeLeaveEntry["LeaveTypeId"] + " and EmployeeId=" + drEmployeeLeaveEntry["EmployeeId"] + " and LeaveYear=" + Convert.ToDateTime(drEmployeeLeaveEntry["LeaveDate"]).Year;
                    eTime_ExecuteNonQuery(SQLCondition, "");
                }
            }
            rstEmployeeLeaveEntry.Dispose();



            // Pass three finds entries whose start falls inside the new range and moves their
            // start to the day after the new end. Approved ones are refunded the days from their
            // old start to the new end.
            eQuery = "select * from EmployeeLeaveEntries where LeaveDate>=#" + objEmployeeLeaveEntry.LeaveDate + "# and LeaveDate<=#" + objEmployeeLeaveEntry.ToDate + "# and EmployeeId=" + objEmployeeLeaveEntry.EmployeeId + " and EmployeeLeaveEntryId<>" + objEmployeeLeaveEntry.EmployeeLeaveEntryId;
            rstEmployeeLeaveEntry = eTime_ReturnDataTable(eQuery, "");
            foreach (DataRow drEmployeeLeaveEntry in rstEmployeeLeaveEntry.Rows)
            {
                eQuery = "Update EmployeeLeaveEntries set LeaveDate='" + Convert.ToDateTime(objEmployeeLeaveEntry.ToDate).AddDays(1).ToString("yyyy-MM-dd") + "' Where EmployeeLeaveEntryId=" + drEmployeeLeaveEntry["EmployeeLeaveEntryId"];
                eTime_ExecuteNonQuery(eQuery, "");
                if (Convert.ToBoolean(drEmployeeLeaveEntry["IsApproved"]) == true)
                {
                    LeaveDays = CommonFunction.GetLeaveDays(drEmployeeLeaveEntry["LeaveDate"].ToString(), objEmployeeLeaveEntry.ToDate, drEmployeeLeaveEntry["LeaveStatus"].ToString());
                    SQLCondition = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + LeaveDays + " where LeaveTypeId=" + drEmployeeLeaveEntry["LeaveTypeId"] + " and EmployeeId=" + drEmployeeLeaveEntry["EmployeeId"] + " and LeaveYear=" + Convert.ToDateTime(drEmployeeLeaveEntry["LeaveDate"]).Year;
                    eTime_ExecuteNonQuery(SQLCondition, "");
                }
            }
            rstEmployeeLeaveEntry.Dispose();


            // Pass four finds entries that enclose the whole new range and splits each one around
            // it. For example, an old range of days 1–10 and a new range of days 4–6 leave the old
            // row as days 1–3 and add a copy for days 7–10.
            eQuery = "select * from EmployeeLeaveEntries where LeaveDate<=#" + objEmployeeLeaveEntry.LeaveDate + "# and ToDate>=#" + objEmployeeLeaveEntry.ToDate + "# and EmployeeId=" + objEmployeeLeaveEntry.EmployeeId + " and EmployeeLeaveEntryId<>" + objEmployeeLeaveEntry.EmployeeLeaveEntryId;
            rstEmployeeLeaveEntry = eTime_ReturnDataTable(eQuery, "");
            foreach (DataRow drEmployeeLeaveEntry in rstEmployeeLeaveEntry.Rows)
            {
                string sToDate = Convert.ToDateTime(drEmployeeLeaveEntry["ToDate"]).ToString("yyyy-MM-dd");
                // The copy keeps the old row's type, status, duration, approval, approver,
                // application status, sub-category and applied date. Remarks, last-modified user
                // and session come from the new entry, with single quotes doubled.
                string band = Convert.ToBoolean(drEmployeeLeaveEntry["IsApproved"]) ? "1" : "0";
                string LeaveSubCategory = drEmployeeLeaveEntry["LeaveSubCategory"] == System.DBNull.Value ? "" : Convert.ToString(drEmployeeLeaveEntry["LeaveSubCategory"]);

                eQuery = "Insert into EmployeeLeaveEntries(LeaveTypeId,LeaveStatus,LeaveDuration,EmployeeId,LeaveDate,ToDate,IsApproved,ApprovedBy,Remarks,LastModifiedBy,ApplicableSession,LeaveApplicationStatus,LeaveSubCategory,AppliedDate)" +
                         "values('" + drEmployeeLeaveEntry["LeaveTypeId"] + "','" + drEmployeeLeaveEntry["LeaveStatus"] + "','" + drEmployeeLeaveEntry["LeaveDuration"] + "','" + objEmployeeLeaveEntry.EmployeeId + "',#" + Convert.ToDateTime(objEmployeeLeaveEntry.ToDate).AddDays(1).ToString("yyyy-MM-dd") + "#,#" + sToDate + "#,'" + band + "','" + drEmployeeLeaveEntry["ApprovedBy"] + "','" + (objEmployeeLeaveEntry.Remarks ?? "").Replace("'", "''") + "','" + (objEmployeeLeaveEntry.LastModifiedBy ?? "").Replace("'", "''") + "','" + (objEmployeeLeaveEntry.ApplicableSession ?? "").Replace("'", "''") + "','" + drEmployeeLeaveEntry["LeaveApplicationStatus"] + "','" + LeaveSubCategory + "',#" + Convert.ToDateTime(drEmployeeLeaveEntry["AppliedDate"]).ToString("yyyy-MM-dd HH:mm:ss") + "#)";
                eTime_ExecuteNonQuery(eQuery, "");
                // The trimming update is built here but run only after the balance changes below,
                // at the end of the iteration.
                eQuery = "Update EmployeeLeaveEntries set ToDate='" + Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).AddDays(-1).ToString("yyyy-MM-dd") + "' where EmployeeLeaveEntryId=" + drEmployeeLeaveEntry["EmployeeLeaveEntryId"];


                // Both branches refund the new range's days when the old row was approved, so the
                // new entry's approval flag does not change the amount.
                if (Convert.ToBoolean(drEmployeeLeaveEntry["IsApproved"]) == true && Convert.ToBoolean(objEmployeeLeaveEntry.IsApproved) == true)
                {
                    LeaveDays = CommonFunction.GetLeaveDays(objEmployeeLeaveEntry.LeaveDate, objEmployeeLeaveEntry.ToDate, drEmployeeLeaveEntry["LeaveStatus"].ToString());
                    SQLCondition = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + LeaveDays.ToString() + " where LeaveTypeId=" + drEmployeeLeaveEntry["LeaveTypeId"] + " and EmployeeId=" + drEmployeeLeaveEntry["EmployeeId"] + " and LeaveYear=" + Convert.ToDateTime(drEmployeeLeaveEntry["LeaveDate"]).Year;
                    eTime_ExecuteNonQuery(SQLCondition, "");
                }
                else if (Convert.ToBoolean(drEmployeeLeaveEntry["IsApproved"]) == true && Convert.ToBoolean(objEmployeeLeaveEntry.IsApproved) == false)
                {
                    LeaveDays = CommonFunction.GetLeaveDays(objEmployeeLeaveEntry.LeaveDate, objEmployeeLeaveEntry.ToDate, drEmployeeLeaveEntry["LeaveStatus"].ToString());
                    SQLCondition = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + LeaveDays + " where LeaveTypeId=" + drEmployeeLeaveEntry["LeaveTypeId"] + " and EmployeeId=" + drEmployeeLeaveEntry["EmployeeId"] + " and LeaveYear=" + Convert.ToDateTime(drEmployeeLeaveEntry["LeaveDate"]).Year;
                    eTime_ExecuteNonQuery(SQLCondition, "");
                }
                eTime_ExecuteNonQuery(eQuery, "");
            }
            rstEmployeeLeaveEntry.Dispose();



        }
        /// <summary>
        /// Records a comp-off request for one employee and one WOP_HPDate, replacing any earlier
        /// request for that date and redoing its balance effect. It always returns an empty string,
        /// and the FilterExpression argument is not read.
        /// </summary>
        public string AssignEmployeeCompOffRequest(Hashtable objHashtable, string FilterExpression)
        {
            string eQuery = "";
            // The year comes from the string overload, which shifts months before the
            // attendance-year start month back one year without checking the current date.
            string Year = GetLeaveYear(objHashtable["WOP_HPDate"].ToString());
            double LeaveStatus = 0;
            LeaveStatus = Convert.ToDouble(objHashtable["LeaveStatus"]);
            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
            objAttendanceLogDAL.UpdateAttendanceEntryByDate(objHashtable["EmployeeId"].ToString(), objHashtable["WOP_HPDate"].ToString());
            eQuery = "select count(*) from EmployeesLeavesBalance where EmployeeId = " + objHashtable["EmployeeId"].ToString() + " and LeaveTypeId = " + objHashtable["LeaveTypeId"].ToString() + " and LeaveYear=" + Year;
            // When there is no balance row for the type and year, one is created with
            // LeaveTypes.YearlyLimit as the starting balance, so the updates below have a row to
            // change.
            if (Convert.ToInt16(eTime_ExecuteScalar(eQuery, "")) == 0)
            {
                string LeaveDays = "";
                eQuery = "select YearlyLimit from LeaveTypes where LeaveTypeId=" + objHashtable["LeaveTypeId"].ToString();
                LeaveDays = Convert.ToString(eTime_ExecuteScalar(eQuery, ""));
                eQuery = "Insert into   EmployeesLeavesBalance (EmployeeId,LeaveTypeId,LeaveBalance,LeaveYear)values('" + objHashtable["EmployeeId"].ToString() + "','" + objHashtable["LeaveTypeId"].ToString() + "','" + LeaveDays + "'," + Year + ")";
                eTime_ExecuteNonQuery(eQuery, "");
            }
            eQuery = "Select IsApproved from EmployeeCompOffRequest where WOP_HPDate=#" + objHashtable["WOP_HPDate"].ToString() + "# and EmployeeId=" + objHashtable["EmployeeId"].ToString();
            // If the earlier request for this date was approved, its LeaveStatus is taken off the
            // balance to undo the credit it gave. The new credit is then added only when the
            // incoming request is approved.
            if (Convert.ToBoolean(eTime_ExecuteScalar(eQuery, "")) == true)
            {
                eQuery = "Select LeaveStatus from EmployeeCompOffRequest where WOP_HPDate=#" + objHashtable["WOP_HPDate"].ToString() + "# and EmployeeId=" + objHashtable["EmployeeId"].ToString();
                decimal LeaveStatus1 = 0;
                LeaveStatus1 = eTime_ExecuteScalarDecimal(eQuery, "");
                eQuery = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance-" + LeaveStatus1.ToString() + " where LeaveTypeId=" + objHashtable["LeaveTypeId"].ToString() + " and EmployeeId=" + objHashtable["EmployeeId"].ToString() + " and LeaveYear=" + Year;
                eTime_ExecuteNonQuery(eQuery, "");
            }
            if (Convert.ToBoolean(objHashtable["IsApproved"]) == true)
            {
                eQuery = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + LeaveStatus.ToString() + " where LeaveTypeId=" + objHashtable["LeaveTypeId"].ToString() + " and EmployeeId=" + objHashtable["EmployeeId"].ToString() + " and LeaveYear=" + Year;
                eTime_ExecuteNonQuery(eQuery, "");
            }
            // Delete-then-insert keeps one request per employee and date.
            eQuery = "Delete from EmployeeCompOffRequest where WOP_HPDate=#" + objHashtable["WOP_HPDate"].ToString() + "# and EmployeeId=" + objHashtable["EmployeeId"].ToString();
            eTime_ExecuteNonQuery(eQuery, "");
            // LeaveDuration and LeaveTypeId are removed so that generateInsertCommand does not
            // write them as request columns. This must come after the balance queries above, which
            // still read LeaveTypeId.
            objHashtable.Remove("LeaveDuration");
            objHashtable.Remove("LeaveTypeId");
            eQuery = generateInsertCommand("EmployeeCompOffRequest", objHashtable);
            eTime_ExecuteNonQuery(eQuery, "");
            objLoggingManagement.InserLog(" Employee CompOff Request for EmployeeId" + objHashtable["EmployeeId"] + " and WOPHOPDate=" + objHashtable["WOP_HPDate"].ToString() + "", objHashtable["EmployeeId"].ToString(), "0");
            return "";
        }
        /// <summary>
        /// Refreshes attendance for the date, then deletes and re-inserts the broker row so that
        /// exactly one exists per employee and date.
        /// </summary>
        public void InsertEmployeeCompOffBroker(string EmployeeId, string CompOffDate)
        {
            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
            objAttendanceLogDAL.UpdateAttendanceEntryByDate(EmployeeId, CompOffDate);
            string eQuery = "";
            eQuery = "Delete * from EmployeeCompOffBroker where EmployeeId=" + EmployeeId + " and CompOffDate=#" + CompOffDate + "#";
            eTime_ExecuteNonQuery(eQuery, "");
            eQuery = "Insert Into EmployeeCompOffBroker(EmployeeId,CompOffDate) values(" + EmployeeId + ",#" + CompOffDate + "#)";
            eTime_ExecuteNonQuery(eQuery, "");
        }
        /// <summary>
        /// Returns the entry's Remarks, or an empty string on any exception. That includes a
        /// missing row, where ToString on the null scalar throws and the exception is caught.
        /// </summary>
        public string getEmployeeRemarksByEmployeeLeaveEntryId(string EmployeeLeaveEntryId)
        {
            string Remaraks = "";
            try
            {
                string eQuery = "SELECT Remarks FROM EmployeeLeaveEntries where EmployeeLeaveEntryId=" + EmployeeLeaveEntryId;
                Remaraks = eTime_ExecuteScalar(eQuery, "").ToString();
            }
            catch (Exception Ex)
            {

            }
            return Remaraks;
        }
        public DateTime GetWOP_HPDateByEmployeeIdAndLeaveTkaenOn(string EmployeeId, string LeaveTakenOn)
        {
            string eQuery = "select WOP_HPDate from employeecompoffrequest where EmployeeId=" + EmployeeId + " and LeaveTakenOn=#" + LeaveTakenOn + "#";
            return eTime_ExecuteScalarDateTime(eQuery, "");
        }
        /// <summary>
        /// Writes the query to the log, then formats the applied date as yyyy-MM-dd, with no time
        /// part.
        /// </summary>
        public string GetLeaveAppliedDateById(long LeaveEntryId)
        {
            string eQuery = "select AppliedDate from employeeleaveentries   where EmployeeLeaveEntryId=" + LeaveEntryId;
            WriteLog(eQuery);
            return eTime_ExecuteScalarDateTime(eQuery, "").ToString("yyyy-MM-dd");
        }
        /// <summary>
        /// Deletes one leave entry and undoes its side effects: the balance refund, the comp-off
        /// link, the attendance remarks and, for half-day leave, the preserved half presence. It
        /// returns a message, and returns early without deleting when attendance is locked for the
        /// range.
        /// </summary>
        public string DeleteEmployeeLeaveEntry(long LeaveEntryId, bool IsUpdateCompoffRequest = true, bool IsEnterLog = true)
        {
            string eQuery = "";
            eQuery = "select * from EmployeeLeaveEntries where EmployeeLeaveEntryId=" + LeaveEntryId;
            DataTable rstEmployeeLeaveEntry = eTime_ReturnDataTable(eQuery, "");
            string LeaveDate = "";
            string ToDate = "";
            string EmployeeId = "";
            double LeaveStatus = 0;
            string LeaveTypeId = "0";
            // When the id matches nothing, LeaveDate and ToDate stay empty and LeaveStatus stays
            // 0. The delete still runs, the half-day pass is skipped, and the success message is
            // returned.
            if (rstEmployeeLeaveEntry.Rows.Count > 0)
            {
                DataRow drEmployeeLeaveEntry = rstEmployeeLeaveEntry.Rows[0];
                bool IsApproved = Convert.ToBoolean(drEmployeeLeaveEntry["IsApproved"]);
                LeaveStatus = Convert.ToDouble(drEmployeeLeaveEntry["LeaveStatus"]);
                LeaveTypeId = drEmployeeLeaveEntry["LeaveTypeId"].ToString();
                EmployeeId = drEmployeeLeaveEntry["EmployeeId"].ToString();
                LeaveDate = Convert.ToDateTime(drEmployeeLeaveEntry["LeaveDate"]).ToString("yyyy-MM-dd"); ;
                ToDate = Convert.ToDateTime(drEmployeeLeaveEntry["ToDate"]).ToString("yyyy-MM-dd"); ;

                double LeaveDays;
                LeaveDays = CommonFunction.GetLeaveDays(LeaveDate, ToDate, LeaveStatus.ToString());
                // Days listed in BetweenDaysCount (0 when null) are not refunded. For example, 5
                // counted days with BetweenDaysCount 2 give a refund of 3.
                double BetweenDaysCount = drEmployeeLeaveEntry["BetweenDaysCount"] == System.DBNull.Value ? 0 : Convert.ToDouble(drEmployeeLeaveEntry["BetweenDaysCount"]);
                LeaveDays = LeaveDays - BetweenDaysCount;

                AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
                objAttendanceLogDAL.UpdateAttendanceEntryDateRange(drEmployeeLeaveEntry["EmployeeId"].ToString(), LeaveDate, ToDate, "");

                SettingsDAL objAction = new SettingsDAL();
                DateTime AttendanceYearStartOn = Convert.ToDateTime(objAction.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));
                // Same attendance-year rule as GetLeaveYear(DateTime). It is applied to the row's
                // LeaveDate so the refund reaches the year the leave was charged to.
                int TempYear = Convert.ToDateTime(drEmployeeLeaveEntry["LeaveDate"]).Year;
                if (AttendanceYearStartOn.Month != 1)
                {
                    // Incase AttendanceYearStartOnis January, Take normal Year
                    // else if Jan taken in Prev Year then take Prev Year
                    if (AttendanceYearStartOn.Month > Convert.ToDateTime(drEmployeeLeaveEntry["LeaveDate"]).Month)
                    {
                        if (Convert.ToDateTime(drEmployeeLeaveEntry["LeaveDate"]).Year <= DateTime.Now.Year)
                        {
                            TempYear = TempYear - 1;
                        }
                    }
                }

                AttMonthDAL objAttMonthDAL = new AttMonthDAL();
                // Locked attendance stops the whole deletion before any balance, comp-off or
                // remark change.
                if (objAttMonthDAL.IsAttendanceLocked(LeaveDate, ToDate, EmployeeId))
                {
                    return "Attendance has been locked for the given date range";
                }
                else
                {
                  if (IsApproved)
                  {
                       // A missing balance row is created holding just the refunded days;
                       // otherwise the days are added. A null count is treated as 0.
                       eQuery = "select count(*) from  EmployeesLeavesBalance  where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + drEmployeeLeaveEntry["EmployeeId"] + " and LeaveYear=" + TempYear;
                       var countres = eTime_ExecuteScalar(eQuery, "");
                       if (countres == null)
                           countres = 0;
                       if (Convert.ToInt16(countres) == 0)
                       {
                          eQuery = "Insert into EmployeesLeavesBalance (EmployeeId,LeaveTypeId,LeaveBalance,LeaveYear) values('" + drEmployeeLeaveEntry["EmployeeId"] + "','" + LeaveTypeId + "','" + LeaveDays + "','" + TempYear + "')";
                       }
                       else
                       {
                          eQuery = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + LeaveDays + " where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + drEmployeeLeaveEntry["EmployeeId"] + " and LeaveYear=" + TempYear;
                       }
                       eTime_ExecuteNonQuery(eQuery, "");
                   }

                   // Leave type "2" is tied to comp-off requests. Requests used on this LeaveDate
                   // are marked not taken or applied again, with LeaveTakenOn set back to
                   // 1900-01-01, unless the caller turns this off.
                   if (LeaveTypeId == "2" && IsUpdateCompoffRequest==true)
                   {
                     eQuery = "Update employeecompoffrequest set IsLeaveTaken=0,IsApplied=0,LeaveTakenOn='1900-01-01' where employeeid=" + drEmployeeLeaveEntry["EmployeeId"] + " and LeaveTakenOn='" + LeaveDate + "'";
                     eTime_ExecuteNonQuery(eQuery, "");
                   }
                   // Clears the attendance remark for every day from LeaveDate to ToDate
                   // inclusive.
                   for (DateTime AttendanceDate = Convert.ToDateTime(LeaveDate); AttendanceDate.Date <= Convert.ToDateTime(ToDate); AttendanceDate = AttendanceDate.AddDays(1))
                   {
                       UpdateRemarksAttLogs(AttendanceDate, drEmployeeLeaveEntry["EmployeeId"].ToString());
                   }
                   if (IsEnterLog)
                       objLoggingManagement.InserLog("EmployeeLeaveEntries deleted for " + drEmployeeLeaveEntry["EmployeeId"] + " From Date -" + LeaveDate + " to ToDate-" + ToDate + " LeaveTypeId - " + LeaveTypeId, drEmployeeLeaveEntry["EmployeeId"].ToString(), "0");
			}
                rstEmployeeLeaveEntry.Dispose();
            }
            eQuery = "Delete from EmployeeLeaveEntries where EmployeeLeaveEntryId=" + LeaveEntryId;
            eTime_ExecuteNonQuery(eQuery, "");
            //Check Any Record is Partial Present in Prevoius Date
            if (LeaveStatus == 0.5)
            {
                for (DateTime AttendanceDate = Convert.ToDateTime(LeaveDate); AttendanceDate <= Convert.ToDateTime(ToDate); AttendanceDate = AttendanceDate.AddDays(1))
                {
                    eQuery = "select AttendanceDate from preserveEmployeeAttendance where IsApproved=1 and EmployeeId=" + EmployeeId + " and AttendanceDate='" + AttendanceDate.ToString("yyyy-MM-dd") + "'";
                    DateTime ClosestDateTime = eTime_ExecuteScalarDateTime(eQuery, "");
                    if (ClosestDateTime.Year != 1900)
                    {
                        // Monthly tables are named by month without a leading zero and a
                        // four-digit year, so month 3 of year Y becomes AttendanceLogs_3_Y.
                        var tableName = "AttendanceLogs_" + Convert.ToDateTime(ClosestDateTime).ToString("M_yyyy");
                        eQuery = "Update " + tableName + " set  Present=.5,Absent=.5,isonleave=0,LeaveStatus=0,LeaveType='',Status='½P',StatusCode='½P'  where employeeid=" + EmployeeId + " and   AttendanceDate='" + ClosestDateTime.ToString("yyyy-MM-dd") + "'";
                        eTime_ExecuteNonQuery(eQuery, "");
                    }
                }


            }

            return "Employee Leave Entry Deleted Successfully.";
        }
        /// <summary>
        /// Sets Remarks to a single space for one employee and day in that month's log table. It
        /// goes through the try-catch variant of the executor.
        /// </summary>
        private void UpdateRemarksAttLogs(DateTime AttendanceDate, string EmployeeId)
        {
            var tableName = "attendancelogs_" + AttendanceDate.ToString("M_yyyy");
            var strQuery = "Update " + tableName + " set Remarks=' ' where EmployeeId=" + EmployeeId + " and AttendanceDate='" + AttendanceDate.ToString("yyyy-MM-dd") + "'";
            eTime_ExecuteNonQueryWithTryCatch(strQuery, "");
        }
        /// <summary>
        /// Returns the leave year for a date. When the attendance year starts in month 4, a date in
        /// month 2 of year Y counts as year Y-1, but only if Y is not later than the current
        /// calendar year. Dates in the start month or later, and all dates when the start month is
        /// January, keep their calendar year.
        /// </summary>
        public int GetLeaveYear(DateTime objDateTime)
        {
            SettingsDAL objAction = new SettingsDAL();
            DateTime AttendanceYearStartOn = Convert.ToDateTime(objAction.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));
            int TempYear = objDateTime.Year;
            if (AttendanceYearStartOn.Month != 1)
            {
                // Incase AttendanceYearStartOnis January, Take normal Year 
                // else if Jan taken in Prev Year then take Prev Year
                if (AttendanceYearStartOn.Month > objDateTime.Month)
                {
                    if (objDateTime.Year <= DateTime.Now.Year)
                    {
                        TempYear = TempYear - 1;
                    }
                }
            }
            return TempYear;
        }
        /// <summary>
        /// Loads the entry through DataGridDAL rather than the inherited executor.
        /// </summary>
        public DataTable GetEmployeeLeaveEntry(long LeaveEntryId)
        {
            string eQuery = "";
            eQuery = "select * from EmployeeLeaveEntries where EmployeeLeaveEntryId=" + LeaveEntryId;
            DataGridDAL objDataGridExpress = new DataGridDAL();
            return objDataGridExpress.getDataGridRecordsWithSQL(eQuery, "");
        }
        /// <summary>
        /// Removes an auto-deducted leave starting on LeaveDate for one employee. Only the first
        /// matching row is read. Attendance is refreshed even when the row is unapproved, but only
        /// approved rows are deleted and refunded.
        /// </summary>
        public void DeleteEmployeeLeaveEntryofAutoDeduction(string EmployeeId, string LeaveDate)
        {
            string eQuery = "";
            eQuery = "select * from EmployeeLeaveEntries where EmployeeId=" + EmployeeId + " and LeaveDate=#" + LeaveDate + "# and IsAutoDeduct=1";
            DataTable rstEmployeeLeaveEntry = eTime_ReturnDataTable(eQuery, "");
            try
            {
                if (rstEmployeeLeaveEntry.Rows.Count > 0)
                {
                    DataRow drEmployeeLeaveEntry = rstEmployeeLeaveEntry.Rows[0];
                    bool IsApproved = Convert.ToBoolean(drEmployeeLeaveEntry["IsApproved"]);
                    double LeaveStatus = Convert.ToDouble(drEmployeeLeaveEntry["LeaveStatus"]);
                    string ToDate = drEmployeeLeaveEntry["ToDate"].ToString();
                    string LeaveTypeId = drEmployeeLeaveEntry["LeaveTypeId"].ToString();

                    double LeaveDays;
                    // The day count uses the LeaveDate argument as given and the row's ToDate as
                    // its string form.
                    LeaveDays = CommonFunction.GetLeaveDays(LeaveDate, ToDate, LeaveStatus.ToString());
                    AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
                    objAttendanceLogDAL.UpdateAttendanceEntryDateRange(EmployeeId, LeaveDate, ToDate, "");

                    if (IsApproved)
                    {
                        // The delete matches on employee and LeaveDate only. The log entry is
                        // written before the delete runs.
                        eQuery = "Delete from EmployeeLeaveEntries where EmployeeId=" + EmployeeId + " and LeaveDate=#" + LeaveDate + "#";
                        objLoggingManagement.InserLog("EmployeeLeaveEntries deleted for " + EmployeeId + " From Date-" + LeaveDate + " to ToDate-" + ToDate + " LeaveTypeId - " + LeaveTypeId, EmployeeId, "0");
                        eTime_ExecuteNonQuery(eQuery, "");
                        eQuery = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + LeaveDays + " where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveYear=" + GetLeaveYear(LeaveDate);
                        eTime_ExecuteNonQuery(eQuery, "");
                    }
                }
            }
            finally
            {
                rstEmployeeLeaveEntry.Dispose();
            }
        }
        /// <summary>
        /// Same as the single-date version, but applied to every auto-deducted entry overlapping
        /// the window for a comma-separated list of employee ids. AccountName is passed to every
        /// executor and to the attendance refresh.
        /// </summary>
        public void DeleteEmployeeLeaveEntryofAutoDeductionBetweenDates(string EmployeeIds, string LeaveDate2, string ToDate2, string AccountName = "")
        {
            string eQuery = "";
            string DatewiseFilterExpression = DatewiseFilterExpressionwithFromDateAndTodate("LeaveDate", LeaveDate2, ToDate2);
            eQuery = "select * from EmployeeLeaveEntries where EmployeeId IN(" + EmployeeIds + " ) and " + DatewiseFilterExpression + " and IsAutoDeduct=1";
            DataTable rstEmployeeLeaveEntry = eTime_ReturnDataTable(eQuery, AccountName);
            try
            {
                foreach (DataRow drEmployeeLeaveEntry in rstEmployeeLeaveEntry.Rows)
                {
                    bool IsApproved = Convert.ToBoolean(drEmployeeLeaveEntry["IsApproved"]);
                    double LeaveStatus = Convert.ToDouble(drEmployeeLeaveEntry["LeaveStatus"]);
                    string LeaveDate = Convert.ToDateTime(drEmployeeLeaveEntry["LeaveDate"]).ToString("yyyy-MM-dd");
                    string ToDate = Convert.ToDateTime(drEmployeeLeaveEntry["ToDate"]).ToString("yyyy-MM-dd");
                    string LeaveTypeId = drEmployeeLeaveEntry["LeaveTypeId"].ToString();
                    string EmployeeId = drEmployeeLeaveEntry["EmployeeId"].ToString();

                    double LeaveDays;
                    LeaveDays = CommonFunction.GetLeaveDays(LeaveDate, ToDate, LeaveStatus.ToString());
                    AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
                    objAttendanceLogDAL.UpdateAttendanceEntryDateRange(EmployeeId, LeaveDate, ToDate, AccountName);

                    if (IsApproved)
                    {
                        // The leave year is computed before the delete, from the row's normalised
                        // LeaveDate.
                        string LeaveYear = GetLeaveYear(LeaveDate);
                        eQuery = "Delete from EmployeeLeaveEntries where EmployeeId=" + EmployeeId + " and LeaveDate=#" + LeaveDate + "#";
                        objLoggingManagement.InserLog("EmployeeLeaveEntries deleted in AttendanceCalculation for " + EmployeeId + " and FromDate-" + LeaveDate + " ToDate-" + ToDate + " LeaveTypeId-" + LeaveTypeId, EmployeeId, "0");
                        eTime_ExecuteNonQuery(eQuery, AccountName);
                        eQuery = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + LeaveDays + " where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveYear=" + LeaveYear;
                        eTime_ExecuteNonQuery(eQuery, AccountName);
                    }
                }
            }
            finally
            {
                rstEmployeeLeaveEntry.Dispose();
            }
        }
        /// <summary>
        /// String overload used for balance years. It moves any month before the attendance-year
        /// start month back one year, with no check against the current year. For example, with a
        /// start month of 4, month 2 of year Y gives Y-1 and month 4 gives Y.
        /// </summary>
        private string GetLeaveYear(string LeaveDate)
        {
            string LeaveYear = Convert.ToDateTime(LeaveDate).Year.ToString();
            SettingsDAL objAction = new SettingsDAL();
            DateTime AttendanceYearStartOn = Convert.ToDateTime(objAction.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));
            if (AttendanceYearStartOn.Month != 1)
            {
                // Incase AttendanceYearStartOnis January, Take normal Year 
                // else if Jan taken in Prev Year then take Prev Year
                if (AttendanceYearStartOn.Month > Convert.ToDateTime(LeaveDate).Month)
                {
                    LeaveYear = (Convert.ToInt32(LeaveYear) - 1).ToString();
                }
            }
            return LeaveYear;
        }
        /// <summary>
        /// Builds an overlap condition on three alternatives: the start column falls inside the
        /// window, ToDate falls inside it, or the row encloses it. The column name applies only to
        /// the start. The end column is always ToDate, and the dates are wrapped in # as date
        /// literals.
        /// </summary>
        public string DatewiseFilterExpressionwithFromDateAndTodate(string FromDateName, string FromDate, string ToDate)
        {
            return "  ((" + FromDateName + " >= #" + FromDate + "# and " + FromDateName + " <= #" + ToDate + "#) or " +
                                   " (ToDate >= #" + FromDate + "# and " + " ToDate <= #" + ToDate + "# ) or " +
                                   " (" + FromDateName + " <= #" + FromDate + "# and " + " ToDate >= #" + ToDate + "# ))";
        }
    }
}
