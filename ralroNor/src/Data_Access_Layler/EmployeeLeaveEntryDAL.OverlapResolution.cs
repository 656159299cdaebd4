/*
 * Resolves date overlaps between an employee's leave entry being saved and that employee's other
 * stored leave entries, rewriting the stored rows and keeping EmployeesLeavesBalance in step.
 * CheckEmployeeLeaveEntry runs four select-then-modify passes in a fixed order. Rows wholly inside
 * the new range are deleted, and rows overlapping its start are cut short. Rows overlapping its
 * end are pushed later, and rows enclosing it are split in two. Whenever days leave an approved
 * row, they are added back to the balance for that row's leave type, employee and start year, and
 * the first pass may overwrite the passed entry's AppliedDate.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Web;
using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeLeaveEntryDAL : DatabaseGlobal
    {
        /// <summary>
        /// Every query excludes the entry's own EmployeeLeaveEntryId, so an entry being edited is
        /// not matched against itself. Dates from the entry are spliced into #-delimited literals
        /// exactly as their strings read.
        /// </summary>
        public void CheckEmployeeLeaveEntry(EmployeeLeaveEntry objEmployeeLeaveEntry)
        {
            double strValue;
            string str;
            string strBalance;
            DataTable dt;
            // Pass 1 selects rows lying wholly inside the new range. For example, with a new entry
            // of Mar 3–10, a stored Mar 4–6 row matches and is removed.
            str = "select * from EmployeeLeaveEntries where LeaveDate>=#" + objEmployeeLeaveEntry.LeaveDate + "# and ToDate<=#" +
                    objEmployeeLeaveEntry.ToDate + "# and EmployeeId=" + objEmployeeLeaveEntry.EmployeeId + " and EmployeeLeaveEntryId<>" +
                    objEmployeeLeaveEntry.EmployeeLeaveEntryId;
            // For a half-day status (0.5), this pass and every later one match only rows of the
            // same LeaveTypeId. Other statuses match rows of any type.
            if (Convert.ToDouble(objEmployeeLeaveEntry.LeaveStatus) == 0.5)
            {
                str = "select * from EmployeeLeaveEntries where LeaveDate>=#" + objEmployeeLeaveEntry.LeaveDate + "# and ToDate<=#" +
                    objEmployeeLeaveEntry.ToDate + "# and EmployeeId=" + objEmployeeLeaveEntry.EmployeeId + " and EmployeeLeaveEntryId<>" +
                    objEmployeeLeaveEntry.EmployeeLeaveEntryId + " and LeaveTypeId=" + objEmployeeLeaveEntry.LeaveTypeId;
            }
            dt = eTime_ReturnDataTable(str);
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // Only approved rows are credited with GetLeaveDays' count for their own range
                // before deletion. Unapproved rows are deleted with no balance change.
                if (Convert.ToBoolean(dr["IsApproved"]) == true)
                {
                    strValue = CommonFunction.GetLeaveDays(dr["LeaveDate"].ToString(), dr["ToDate"].ToString(), dr["LeaveStatus"].ToString());
                    str = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + strValue + " where LeaveTypeId=" + dr["LeaveTypeId"].ToString()
                        + " and EmployeeId=" + dr["EmployeeId"].ToString() + " and LeaveYear="
                        + Convert.ToDateTime(dr["LeaveDate"]).Year;
                    eTime_ExecuteNonQuery(str);
                    
                }
                // The row's AppliedDate is read before the delete and copied onto the entry. When
                // several rows are deleted, the last one read wins, and with no match the entry
                // keeps its own value.
                str = "Select AppliedDate From EmployeeLeaveEntries Where EmployeeLeaveEntryId=" + dr["EmployeeLeaveEntryId"]?.ToString();
                objEmployeeLeaveEntry.AppliedDate = eTime_ExecuteScalarDateTime(str).ToString("yyyy-MM-dd HH:mm:ss");
                str = "Delete From EmployeeLeaveEntries Where EmployeeLeaveEntryId=" + dr["EmployeeLeaveEntryId"]?.ToString();
                eTime_ExecuteNonQuery(str);
            }
            dt.Dispose();
            // Pass 2 selects rows that start on or before the new start and end inside the new
            // range. For example, a stored Mar 1–5 row and a new Mar 4–8 entry match, since 5≥4,
            // 1≤4 and 5≤8.
            str = "select * from EmployeeLeaveEntries where ToDate>=#" + objEmployeeLeaveEntry.LeaveDate + "# and LeaveDate<=#" +
                    objEmployeeLeaveEntry.LeaveDate + "# and ToDate<=#" + objEmployeeLeaveEntry.ToDate + "# and EmployeeId=" + objEmployeeLeaveEntry.EmployeeId + " and EmployeeLeaveEntryId<>" +
                    objEmployeeLeaveEntry.EmployeeLeaveEntryId;
            if (Convert.ToDouble(objEmployeeLeaveEntry.LeaveStatus)== 0.5)
            {
                str = "select * from EmployeeLeaveEntries where ToDate>=#" + objEmployeeLeaveEntry.LeaveDate + "# and LeaveDate<=#" +
                    objEmployeeLeaveEntry.LeaveDate + "# and ToDate<=#" + objEmployeeLeaveEntry.ToDate + "# and EmployeeId=" + objEmployeeLeaveEntry.EmployeeId + " and EmployeeLeaveEntryId<>" +
                    objEmployeeLeaveEntry.EmployeeLeaveEntryId + " and LeaveTypeId=" + objEmployeeLeaveEntry.LeaveTypeId;
            }
            dt = eTime_ReturnDataTable(str);
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // The row is cut to end the day before the new start (Mar 1–3 in the example) and
                // takes the new entry's approval flag.
                str = "Update EmployeeLeaveEntries set ToDate=#" + Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).AddDays(-1).ToString("yyyy-MM-dd") + "# , IsApproved=" + objEmployeeLeaveEntry.IsApproved + " Where EmployeeLeaveEntryId=" + dr["EmployeeLeaveEntryId"]?.ToString();
                eTime_ExecuteNonQuery(str);
                // dr still holds the values read before the update, so dr["IsApproved"] and
                // dr["ToDate"] are the old ones. When approval changes, the kept part (row start
                // to new start minus one day) is deducted if it becomes approved, or credited if
                // it stops being approved.
                if (Convert.ToBoolean(dr["IsApproved"]) == false && Convert.ToBoolean(objEmployeeLeaveEntry.IsApproved) == true)
                {
                    strValue = CommonFunction.GetLeaveDays(dr["LeaveDate"].ToString(), Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).AddDays(-1).ToString("yyyy-MM-dd"), dr["LeaveStatus"].ToString());
                    str = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance-" + strValue + " where LeaveTypeId=" + dr["LeaveTypeId"].ToString()
                        + " and EmployeeId=" + dr["EmployeeId"].ToString() + " and LeaveYear=" + Convert.ToDateTime(dr["LeaveDate"]).Year;
                    eTime_ExecuteNonQuery(str);
                }
                else if (Convert.ToBoolean(dr["IsApproved"]) == true && Convert.ToBoolean(objEmployeeLeaveEntry.IsApproved) == false)
                {
                    strValue = CommonFunction.GetLeaveDays(dr["LeaveDate"].ToString(), Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).AddDays(-1).ToString("yyyy-MM-dd"), dr["LeaveStatus"].ToString());
                    str = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + strValue + " where LeaveTypeId=" + dr["LeaveTypeId"].ToString()
                        + " and EmployeeId=" + dr["EmployeeId"].ToString() + " and LeaveYear=" + Convert.ToDateTime(dr["LeaveDate"]).Year;
                    eTime_ExecuteNonQuery(str);
                }
                // Separately, a row that was approved gets back the count for the removed tail,
                // from the new start to its old ToDate (Mar 4–5 in the example).
                if (Convert.ToBoolean(dr["IsApproved"]) == true)
                {
                    strValue = CommonFunction.GetLeaveDays(objEmployeeLeaveEntry.LeaveDate, dr["ToDate"].ToString(), dr["LeaveStatus"].ToString());
                    str = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + strValue + " where LeaveTypeId=" + dr["LeaveTypeId"].ToString()
                        + " and EmployeeId=" + dr["EmployeeId"].ToString() + " and LeaveYear=" + Convert.ToDateTime(dr["LeaveDate"]).Year;
                    eTime_ExecuteNonQuery(str);
                }
            }
            dt.Dispose();
            // Pass 3 selects rows starting inside the new range. Rows that also ended inside were
            // already deleted by pass 1, so those left end after the new ToDate. For example, a
            // stored Mar 7–12 row matches a new Mar 4–8 entry.
            str = "select * from EmployeeLeaveEntries where LeaveDate>=#" + objEmployeeLeaveEntry.LeaveDate + "# and LeaveDate<=#" +
                    objEmployeeLeaveEntry.ToDate + "# and EmployeeId=" + objEmployeeLeaveEntry.EmployeeId + " and EmployeeLeaveEntryId<>" +
                    objEmployeeLeaveEntry.EmployeeLeaveEntryId;
            if (Convert.ToDouble(objEmployeeLeaveEntry.LeaveStatus) == 0.5)
            {
                str = "select * from EmployeeLeaveEntries where LeaveDate>=#" + objEmployeeLeaveEntry.LeaveDate + "# and LeaveDate<=#" +
                    objEmployeeLeaveEntry.ToDate + "# and EmployeeId=" + objEmployeeLeaveEntry.EmployeeId + " and EmployeeLeaveEntryId<>" +
                    objEmployeeLeaveEntry.EmployeeLeaveEntryId + " and LeaveTypeId=" + objEmployeeLeaveEntry.LeaveTypeId;
            }
            dt = eTime_ReturnDataTable(str);
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // The row now starts the day after the new end, becoming Mar 9–12.
                str = "Update EmployeeLeaveEntries set LeaveDate=#" + Convert.ToDateTime(objEmployeeLeaveEntry.ToDate).AddDays(1).ToString("yyyy-MM-dd") + "# Where EmployeeLeaveEntryId=" + dr["EmployeeLeaveEntryId"]?.ToString();
                eTime_ExecuteNonQuery(str);
                // An approved row is credited for its cut head, from its old start to the new
                // ToDate (Mar 7–8). The balance year comes from the old LeaveDate because dr was
                // read before the update.
                if (Convert.ToBoolean(dr["IsApproved"]) == true)
                {
                    strValue = CommonFunction.GetLeaveDays(dr["LeaveDate"].ToString(), objEmployeeLeaveEntry.ToDate, dr["LeaveStatus"].ToString());
                    str = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + strValue + " where LeaveTypeId=" + dr["LeaveTypeId"].ToString()
                        + " and EmployeeId=" + dr["EmployeeId"].ToString() + " and LeaveYear=" + Convert.ToDateTime(dr["LeaveDate"]).Year;
                    eTime_ExecuteNonQuery(str);
                }
            }
            dt.Dispose();
            // Pass 4 selects rows enclosing the new range. Rows sharing the new start or end day
            // were already deleted, cut or moved by earlier passes, so matches here start before
            // and end after it. For example, a stored Mar 1–20 row encloses a new Mar 5–8 entry.
            str = "select * from EmployeeLeaveEntries where LeaveDate<=#" + objEmployeeLeaveEntry.LeaveDate + "# and ToDate>=#" +
                    objEmployeeLeaveEntry.ToDate + "# and EmployeeId=" + objEmployeeLeaveEntry.EmployeeId + " and EmployeeLeaveEntryId<>" +
                    objEmployeeLeaveEntry.EmployeeLeaveEntryId;
            if (Convert.ToDouble(objEmployeeLeaveEntry.LeaveStatus) == 0.5)
            {
                str = "select * from EmployeeLeaveEntries where LeaveDate<=#" + objEmployeeLeaveEntry.LeaveDate + "# and ToDate>=#" +
                    objEmployeeLeaveEntry.ToDate + "# and EmployeeId=" + objEmployeeLeaveEntry.EmployeeId + " and EmployeeLeaveEntryId<>" +
                    objEmployeeLeaveEntry.EmployeeLeaveEntryId + " and LeaveTypeId=" + objEmployeeLeaveEntry.LeaveTypeId;
            }
            dt = eTime_ReturnDataTable(str);
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // Despite its name, leaveDate holds the stored row's end date, which becomes the
                // end of the inserted tail row.
                string leaveDate = Convert.ToDateTime(dr["ToDate"]).ToString("yyyy-MM-dd");
                string approvedStatus = (Convert.ToBoolean(dr["IsApproved"]) ? "1" : "0");
                string leaveSubCategory = (dr["LeaveSubCategory"] == DBNull.Value ? "" : Convert.ToString(dr["LeaveSubCategory"]));
                // The tail row copies the enclosing row's type, status, duration, approval,
                // approver, application status, subcategory and AppliedDate. It takes Remarks
                // (single quotes doubled), LastModifiedBy and ApplicableSession from the new
                // entry, and in the example it covers Mar 9–20.
                str = "Insert into EmployeeLeaveEntries" +
                    "(LeaveTypeId,LeaveStatus,LeaveDuration,EmployeeId,LeaveDate,ToDate,IsApproved,ApprovedBy,Remarks,LastModifiedBy,ApplicableSession,LeaveApplicationStatus,LeaveSubCategory,AppliedDate)" +
                    "values('" + dr["LeaveTypeId"]?.ToString() + "','" + dr["LeaveStatus"]?.ToString() + "','" + dr["LeaveDuration"]?.ToString() + "','" + objEmployeeLeaveEntry.EmployeeId + "',#" +
                    Convert.ToDateTime(objEmployeeLeaveEntry.ToDate).AddDays(1).ToString("yyyy-MM-dd") + "#,#" + leaveDate + "#,'" + approvedStatus + "','" + dr["ApprovedBy"]?.ToString() + "','" + objEmployeeLeaveEntry.Remarks?.Replace("'", "''") +
                    "','" + objEmployeeLeaveEntry.LastModifiedBy + "','" + objEmployeeLeaveEntry.ApplicableSession + "','" + dr["LeaveApplicationStatus"].ToString() + "','" + leaveSubCategory + "',#" + Convert.ToDateTime(dr["AppliedDate"]).ToString("yyyy-MM-dd HH:mm:ss") + "#)";
                eTime_ExecuteNonQuery(str);
                // The update cutting the original row to end before the new start (Mar 1–4) is
                // built into str here but run only after the balance step. That step therefore
                // uses strBalance so str is not overwritten.
                str = "Update EmployeeLeaveEntries set ToDate=#" + Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).AddDays(-1).ToString("yyyy-MM-dd") + "# where EmployeeLeaveEntryId=" + dr["EmployeeLeaveEntryId"]?.ToString();
                // When the enclosing row is approved, the days of the new range itself (Mar 5–8),
                // counted with the row's LeaveStatus, are added back whatever the new entry's
                // approval. An unapproved enclosing row leaves the balance unchanged.
                if (Convert.ToBoolean(dr["IsApproved"]) == true && Convert.ToBoolean(objEmployeeLeaveEntry.IsApproved) == true)
                {
                    strValue = CommonFunction.GetLeaveDays(objEmployeeLeaveEntry.LeaveDate, objEmployeeLeaveEntry.ToDate, dr["LeaveStatus"].ToString());
                    strBalance = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + strValue + " where LeaveTypeId=" + dr["LeaveTypeId"].ToString()
                        + " and EmployeeId=" + dr["EmployeeId"].ToString() + " and LeaveYear=" + Convert.ToDateTime(dr["LeaveDate"]).Year;
                    eTime_ExecuteNonQuery(strBalance);
                }
                else if (Convert.ToBoolean(dr["IsApproved"]) == true && Convert.ToBoolean(objEmployeeLeaveEntry.IsApproved) == false)
                {
                    strValue = CommonFunction.GetLeaveDays(objEmployeeLeaveEntry.LeaveDate, objEmployeeLeaveEntry.ToDate, dr["LeaveStatus"].ToString());
                    strBalance = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + strValue + " where LeaveTypeId=" + dr["LeaveTypeId"].ToString()
                        + " and EmployeeId=" + dr["EmployeeId"].ToString() + " and LeaveYear=" + Convert.ToDateTime(dr["LeaveDate"]).Year;
                    eTime_ExecuteNonQuery(strBalance);
                }
                // Runs the truncating update built before the balance step.
                eTime_ExecuteNonQuery(str);
            }
            dt.Dispose();
        }
       
    }
}
