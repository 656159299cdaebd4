/*
 * Assigns shift periods to employees, imports such assignments from a comma-separated file,
 * deletes them, and works out which shift applies on an attendance date. AssignEmployeeShift
 * checks the date order and the company cut-off day, then updates attendance entries for the
 * range. It then calls CheckEmployeeShift to delete, trim or split the employee's overlapping rows
 * before inserting the new one. ImportEmployeeShift turns each file line into an EmployeeShift and
 * routes it through AssignEmployeeShift, stopping at the first message returned.
 * GetShiftIdByEmployeeIdAttendanceDate falls back from employee rows to the shift roster, then the
 * department roster, then the category default.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;

using eTimeMate;

using System.Collections;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Inherits the eTime_ query helpers and EscapeSqlValue from DatabaseGlobal; the only instance
    /// state is the logger below.
    /// </summary>
    public class EmployeeShiftDAL : DatabaseGlobal
    {
        /// <summary>
        /// Shared audit logger; every InserLog call in this class passes the employee id as text
        /// and "0".
        /// </summary>
        LoggingDAL objLoggingManagement = new LoggingDAL();

        private void WriteLog(string Message)
        {
        }

        /// <summary>
        /// Returns an empty string on success or the first validation message; the loop does not
        /// undo the attendance updates, trims or inserts already done for earlier ids.
        /// </summary>
        public string AssignEmployeeShift(EmployeeShift objEmployeeShift, string FilterExpression)
        {
            // Both dates are rewritten to yyyy-MM-dd on the caller's object itself, so
            // CheckEmployeeShift and the insert below receive that format.
            objEmployeeShift.Shiftdate = Convert.ToDateTime(objEmployeeShift.Shiftdate).ToString("yyyy-MM-dd");
            objEmployeeShift.ToDate = Convert.ToDateTime(objEmployeeShift.ToDate).ToString("yyyy-MM-dd");

            // Counted once for the whole batch; the cut-off lookups below run only when the table
            // holds at least one row.
            string strSQL = "select count(*) from ShiftRegularizeCutOff";
            int iSettingsCount = eTime_ExecuteScalarInt(strSQL, "");

            EmployeeDAL objEmployeeBl = new EmployeeDAL();

            foreach (string strid in objEmployeeShift.EmployeeIds)
            {
                if (strid != null && strid.Trim() != "")
                {
                    // The date order check sits inside the loop, so with no non-blank ids it never
                    // runs and an empty string comes back even for a reversed range.
                    if (System.Convert.ToDateTime(objEmployeeShift.Shiftdate) > System.Convert.ToDateTime(objEmployeeShift.ToDate))
                        return "From Date should not be greater than to date.";

                    if (iSettingsCount > 0)
                    {
                        // Despite its name, category holds the company id, which selects the
                        // cut-off rows for this employee.
                        int category = objEmployeeBl.GetCompanyIdByEmployeeId(strid);

                        int FromDayNumber = Convert.ToDateTime(objEmployeeShift.Shiftdate).Day;
                        int ToDayNumber = Convert.ToDateTime(objEmployeeShift.ToDate).Day;

                        // The from date's day of month picks the row whose FromDay..ToDay band
                        // contains it; e.g. from day 12 in band 1-15 with CutOffDay 20 gives 20.
                        strSQL = "select CutOffDay from ShiftRegularizeCutOff where " + FromDayNumber + " between FromDay and ToDay and isvalid=1 and CompanyId=" + category;
                        int FromDayCutoffDate = eTime_ExecuteScalarInt(strSQL, "");


                        strSQL = "select CutOffDay from ShiftRegularizeCutOff where " + ToDayNumber + " between FromDay and ToDay and isvalid=1 and CompanyId=" + category;
                        int ToDayCutoffDate = eTime_ExecuteScalarInt(strSQL, "");

                        // Only the day of month is compared, not the month; with cut-off 20, today
                        // being the 22nd rejects the request, while a cut-off of 0 skips the
                        // check.
                        if (DateTime.Now.Day > FromDayCutoffDate && FromDayCutoffDate > 0)
                        {

                            return "Cut Off date has been crossed, please contact to administrator";
                        }
                    }

                    AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
                    // Attendance entries for this employee's range are updated before any shift
                    // rows change.
                    objAttendanceLogDAL.UpdateAttendanceEntryDateRange(strid, objEmployeeShift.Shiftdate, objEmployeeShift.ToDate, "");
                    this.WriteLog("AssignEmployeeShift-UpdateAttendanceEntryDateRange");
                    // The same object is reused for every id, so EmployeeId must be set here
                    // before CheckEmployeeShift and the insert read it.
                    objEmployeeShift.EmployeeId = Convert.ToInt32(strid);
                    // Overlaps are cleared before the insert; EmployeeShiftId only excludes an
                    // existing row with that id (the importer passes 0).
                    CheckEmployeeShift(objEmployeeShift);
                    this.WriteLog("CheckEmployeeShift-CheckEmployeeShift");

                    // Shift id 3 only clears the period: overlaps are trimmed and attendance
                    // updated, but no row is inserted and nothing is logged.
                    if (objEmployeeShift.ShiftId != 3)
                    {
                        // New rows are written with IsApproved set to 1 and the current time as
                        // LastModifiedDate.
                        strSQL = "Insert into EmployeeShift(ShiftId,EmployeeId,Shiftdate,ToDate,ShiftType,LastModifiedBy,LastModifiedDate,IsApproved) values(" + objEmployeeShift.ShiftId + ",'" + objEmployeeShift.EmployeeId + "','" + objEmployeeShift.Shiftdate + "','" + objEmployeeShift.ToDate + "','" + EscapeSqlValue(objEmployeeShift.ShiftType) + "','" + EscapeSqlValue(objEmployeeShift.LastModifiedBy) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',1)";
                        eTime_ExecuteNonQuery(strSQL, "");

                        ShiftDAL objshift = new ShiftDAL();

                        object objShiftId = objEmployeeShift.ShiftId;
                        this.WriteLog("GetShiftSNameByShiftId-GetShiftSNameByShiftId");
                        // Shift and employee codes are looked up only to build the log text.
                        string ShiftCode = objshift.GetShiftSNameByShiftId(objShiftId);
                        string EmployeeCode = objEmployeeBl.GetEmployeeCodeByEmployeeId(strid.ToString());

                        objLoggingManagement.InserLog("Added  New EmployeeShift  for EmployeeCode-" + EmployeeCode + "ShiftCode-" + ShiftCode + " From-" + objEmployeeShift.Shiftdate + " To-" + objEmployeeShift.ToDate, strid, "0");
                    }

                }
            }

            return "";
        }

        public string ImportEmployeeShift(string path)
        {
            // Each non-blank line without "EmployeeCode," is read as EmployeeCode, shift code,
            // from date, to date; the header line is skipped by that text test.
            string[] strRows = System.IO.File.ReadAllText(path).Split('\n');
            // Counts data lines reached, including one whose assignment then returns a message.
            int i = 0;
            foreach (string strRow in strRows)
            {
                if (!strRow.Contains("EmployeeCode,") && strRow.Trim() != "")
                {
                    i = i + 1;
                    String[] splitter = strRow.Split(',');
                    Hashtable htShift = new Hashtable();
                    string strEmployeeCode = splitter[0].ToString();
                    string strShiftName = splitter[1].ToString();

                    EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                    ShiftDAL objShiftBL = new ShiftDAL();
                    EmployeeShiftDAL OBJShiftBL = new EmployeeShiftDAL();

                    // The shift code is resolved to an id, which is converted to Int16 when the
                    // object is filled below.
                    string ShiftSetid = objShiftBL.GetShiftIdByShiftCode(strShiftName);

                    string strEmployeeId = objEmployeeDAL.GetEmployeeIdByEmployeeCode(strEmployeeCode);
                    string strFromDate = "1900-01-01";
                    string strToDate = "3000-01-01";
                    strFromDate = Convert.ToDateTime(splitter[2].ToString()).ToString("yyyy-MM-dd");
                    strToDate = Convert.ToDateTime(splitter[3].ToString()).ToString("yyyy-MM-dd");

                    EmployeeShift obj = new EmployeeShift();
                    System.Collections.ArrayList str = new System.Collections.ArrayList();
                    str.Add(strEmployeeId);
                    obj.EmployeeIds = str;
                    obj.EmployeeShiftId = 0;
                    obj.LastModifiedBy = "";
                    obj.Shiftdate = strFromDate;
                    obj.ToDate = strToDate;
                    obj.ShiftId = Convert.ToInt16(ShiftSetid);
                    obj.ShiftType = "Shift";
                    obj.LastModifiedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    // The log entry is written before the assignment, so it exists even when
                    // AssignEmployeeShift then returns a message.
                    objLoggingManagement.InserLog("ImportEmployeeShift  for EmployeeCode-" + strEmployeeCode + "ShiftCode-" + strShiftName + " From-" + obj.Shiftdate + " To-" + obj.ToDate, strEmployeeId, "0");
                    // The first message aborts the import; lines before it stay assigned and the
                    // success count is not returned.
                    string strMessage = OBJShiftBL.AssignEmployeeShift(obj, "");
                    if (!string.IsNullOrWhiteSpace(strMessage))
                    {
                        return strMessage;
                    }
                }
            }
            return "Total " + i + "Records Imported Successfully.";
        }

        /// <summary>
        /// Removes, shortens or splits the employee's shifts that overlap the new shift period
        /// </summary>
        public void CheckEmployeeShift(EmployeeShift objEmployeeShift)
        {
            //Shifts lying completely inside the new period are deleted
            string strSQL = "select EmployeeShiftId from EmployeeShift where Shiftdate>=#" + objEmployeeShift.Shiftdate + "# and ToDate<=#" + objEmployeeShift.ToDate + "# and EmployeeId=" + objEmployeeShift.EmployeeId + " and EmployeeShiftId<>" + objEmployeeShift.EmployeeShiftId;
            // Example with a new period from day 10 to day 20: a row 12-18 is deleted, 5-15
            // becomes 5-9, 15-25 becomes 21-25, and 1-30 is split into 1-9 and 21-30. Deleting
            // first keeps contained rows out of the later trim queries, which would otherwise also
            // match them. The # delimiters mark date literals in these queries.
            DataTable dt = eTime_ReturnDataTable(strSQL, "");
            foreach (DataRow dr in dt.Rows)
            {
                strSQL = "Delete From EmployeeShift Where EmployeeShiftId=" + dr["EmployeeShiftId"].ToString();
                eTime_ExecuteNonQuery(strSQL, "");
            }
            dt.Dispose();

            //Shifts ending inside the new period end the day before it
            strSQL = "select EmployeeShiftId from EmployeeShift where ToDate>=#" + objEmployeeShift.Shiftdate + "# and Shiftdate<=#" + objEmployeeShift.Shiftdate + "# and ToDate<=#" + objEmployeeShift.ToDate + "# and EmployeeId=" + objEmployeeShift.EmployeeId + " and EmployeeShiftId<>" + objEmployeeShift.EmployeeShiftId;
            // Requiring ToDate within the new period keeps rows that run past its end out of this
            // step; those go to the split step below.
            dt = eTime_ReturnDataTable(strSQL, "");
            foreach (DataRow dr in dt.Rows)
            {
                strSQL = "Update EmployeeShift set ToDate='" + Convert.ToDateTime(objEmployeeShift.Shiftdate).AddDays(-1).ToString("yyyy-MM-dd") + "' Where EmployeeShiftId=" + dr["EmployeeShiftId"].ToString();
                eTime_ExecuteNonQuery(strSQL, "");
            }
            dt.Dispose();

            //Shifts starting inside the new period start the day after it
            strSQL = "select EmployeeShiftId from EmployeeShift where Shiftdate>=#" + objEmployeeShift.Shiftdate + "# and Shiftdate<=#" + objEmployeeShift.ToDate + "# and EmployeeId=" + objEmployeeShift.EmployeeId + " and EmployeeShiftId<>" + objEmployeeShift.EmployeeShiftId;
            // Rows trimmed by the previous step now end before the new start, so they cannot match
            // here.
            dt = eTime_ReturnDataTable(strSQL, "");
            foreach (DataRow dr in dt.Rows)
            {
                strSQL = "Update EmployeeShift set Shiftdate='" + Convert.ToDateTime(objEmployeeShift.ToDate).AddDays(1).ToString("yyyy-MM-dd") + "' Where EmployeeShiftId=" + dr["EmployeeShiftId"].ToString();
                eTime_ExecuteNonQuery(strSQL, "");
            }
            dt.Dispose();

            //A shift covering the whole new period is split around it
            strSQL = "select EmployeeShiftId,ToDate,ShiftId,ShiftType,IsApproved from EmployeeShift where Shiftdate<=#" + objEmployeeShift.Shiftdate + "# and ToDate>=#" + objEmployeeShift.ToDate + "# and EmployeeId=" + objEmployeeShift.EmployeeId + " and EmployeeShiftId<>" + objEmployeeShift.EmployeeShiftId;
            dt = eTime_ReturnDataTable(strSQL, "");
            if (dt.Rows.Count > 0)
            {
                // Only the first matching row is split; the tail copy keeps its shift, type and
                // approval flag and is inserted before the original is shortened.
                DataRow drShift = dt.Rows[0];
                string strOldToDate = Convert.ToDateTime(drShift["ToDate"]).ToString("yyyy-MM-dd");

                strSQL = "Insert into EmployeeShift(ShiftId,EmployeeId,Shiftdate,ToDate,ShiftType,LastModifiedBy,IsApproved,LastModifiedDate) values('" + drShift["ShiftId"].ToString()
                    + "','" + objEmployeeShift.EmployeeId + "','" + Convert.ToDateTime(objEmployeeShift.ToDate).AddDays(1).ToString("yyyy-MM-dd") + "','" + strOldToDate
                    + "','" + EscapeSqlValue(drShift["ShiftType"].ToString()) + "','" + EscapeSqlValue(objEmployeeShift.LastModifiedBy) + "'," + drShift["IsApproved"].ToString()
                    + ",'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')";
                eTime_ExecuteNonQuery(strSQL, "");

                strSQL = "Update EmployeeShift set ToDate='" + Convert.ToDateTime(objEmployeeShift.Shiftdate).AddDays(-1).ToString("yyyy-MM-dd") + "' where EmployeeShiftId=" + drShift["EmployeeShiftId"].ToString();
                eTime_ExecuteNonQuery(strSQL, "");
            }
            dt.Dispose();
        }

        public void DeleteEmployeeShift(Int64 EmployeeShiftId)
        {
            // The attendance update runs before the shift row is read and removed.
            AttendanceLogDAL AttendenceLogDAL = new AttendanceLogDAL();

            AttendenceLogDAL.UpdateAttendanceEntryForMasterChanges();


            // Details are read before the delete because the row is gone afterwards and they feed
            // the log; with no match the log gets the blank object's unset fields.
            EmployeeShift objEmpShiftDetails = GetEmployeeShiftDetails(EmployeeShiftId);
            string strSQL = "";
            strSQL = "Delete from EmployeeShift where EmployeeShiftId=" + EmployeeShiftId;
            eTime_ExecuteNonQuery(strSQL, "");

            objLoggingManagement.InserLog("EmployeeShift Deleted FromDate-" + objEmpShiftDetails.Shiftdate + " and ToDate-" + objEmpShiftDetails.ToDate + " and ShiftCode-" + objEmpShiftDetails.ShiftCode, objEmpShiftDetails.EmployeeId.ToString(), "0");
        }

        public void DeleteEmployeeShiftByDateEmployeeId(string EmployeeId, string ShiftDate)
        {
            string strSQL = "";
            // Removes only rows whose start date equals the given day; rows that cover that day
            // but start earlier are untouched.
            strSQL = "Delete from EmployeeShift where EmployeeId=" + Convert.ToInt64(EmployeeId) + " and ShiftDate=#" + Convert.ToDateTime(ShiftDate).ToString("yyyy-MM-dd") + "#";
            eTime_ExecuteNonQuery(strSQL, "");
            objLoggingManagement.InserLog("EmployeeShift Deleted EmployeeId-" + EmployeeId + " and ShiftDate-" + ShiftDate, EmployeeId, "0");

        }

        /// <summary>
        /// Returns a blank EmployeeShift when no row joins to an employee; dates come back as
        /// dd-MMM-yyyy for display, not the yyyy-MM-dd used in SQL.
        /// </summary>
        public EmployeeShift GetEmployeeShiftDetails(Int64 EmployeeShiftId)
        {

            EmployeeShift objShift = new EmployeeShift();
            String strSQL = "SELECT EmployeeShiftId, ShiftId, Shiftdate,ToDate, EmployeeShift.EmployeeId,EmployeeName, EmployeeCode FROM EmployeeShift INNER JOIN Employees ON EmployeeShift.EmployeeId = Employees.EmployeeId where EmployeeShiftId=" + EmployeeShiftId;
            DataTable dt = eTime_ReturnDataTable(strSQL, "");
            if (dt.Rows.Count > 0)
            {
                objShift.ShiftId = Convert.ToInt32(dt.Rows[0]["ShiftId"].ToString());
                objShift.EmployeeId = Convert.ToInt32(dt.Rows[0]["EmployeeId"].ToString());
                objShift.Shiftdate = Convert.ToDateTime(dt.Rows[0]["Shiftdate"]).ToString("dd-MMM-yyyy");
                objShift.ToDate = Convert.ToDateTime(dt.Rows[0]["ToDate"]).ToString("dd-MMM-yyyy");
                objShift.EmployeeCode = dt.Rows[0]["EmployeeCode"].ToString();
                objShift.EmployeeName = dt.Rows[0]["EmployeeName"].ToString();
            }
            dt.Dispose();
            return objShift;
        }

        public EmployeeShift GetEmployeeShiftDetailsByEmployeeId(Int64 EmployeeId)
        {

            EmployeeShift objShift = new EmployeeShift();
            // Picks the row with the latest start date; the dates are copied with the row value's
            // ToString(), not reformatted.
            String strSQL = "SELECT top 1 * FROM EmployeeShift where EmployeeId=" + EmployeeId + " order by ShiftDate desc";
            DataTable dt = eTime_ReturnDataTable(strSQL, "");
            if (dt.Rows.Count > 0)
            {
                objShift.ShiftId = Convert.ToInt32(dt.Rows[0]["ShiftId"].ToString());
                objShift.EmployeeId = Convert.ToInt32(dt.Rows[0]["EmployeeId"].ToString());
                objShift.Shiftdate = dt.Rows[0]["Shiftdate"].ToString();
                objShift.ToDate = dt.Rows[0]["ToDate"].ToString();
            }
            dt.Dispose();
            return objShift;
        }

        /// <summary>
        /// Lookup order: fixed-shift setting, employee rows covering the date, shift roster,
        /// department roster, then the category default, each tried only while the id is still 0.
        /// </summary>
        public int GetShiftIdByEmployeeIdAttendanceDate(long EmployeeId, long DepartmentId, long ShiftRotationMasterId, int CategoryId, string AttendanceDate)
        {
            SettingsDAL objSettingBL = new SettingsDAL();

            bool IsFixedShift = objSettingBL.GetSettingsScalerBool("MasterSettings", "IsFixedShift", "");
            if (IsFixedShift == true)
            {
                // With the IsFixedShift setting on, 400 is returned for every employee and date
                // without any table lookup.
                return 400;
            }

            //Employee Roster
            string strSQL = string.Format("select top 1 ShiftId from EmployeeShift Where EmployeeId={0} and ShiftDate<='{1}' and ToDate>='{2}'  and ShiftId>4 ", EmployeeId, EscapeSqlValue(AttendanceDate), EscapeSqlValue(AttendanceDate));

            // The employee query has no ORDER BY, so when several rows above 4 cover the date,
            // which one top 1 returns is left to the database.
            int ShiftId = eTime_ExecuteScalarInt(strSQL, "");


            //Shift Roster If not available
            if (ShiftId == 0)
            {
                // Takes the latest roster row starting on or before the date, with no end-date or
                // id filter.
                strSQL = string.Format("select top 1 ShiftId from ShiftRosterShifts Where ShiftRotationMasterId={0} and ShiftDate<='{1}' order by ShiftDate desc", ShiftRotationMasterId, EscapeSqlValue(AttendanceDate));

                ShiftId = eTime_ExecuteScalarInt(strSQL, "");

                //Department Roster If not available
                if (ShiftId == 0)
                {
                    // Unlike the shift roster, the department lookup also drops shift ids of 4 or
                    // below and takes the latest start on or before the date.
                    strSQL = string.Format("select top 1 ShiftId from DepartmentShifts Where DepartmentId={0} and ShiftDate<='{1}' and ShiftId>4 order by ShiftDate desc", DepartmentId, EscapeSqlValue(AttendanceDate));

                    ShiftId = eTime_ExecuteScalarInt(strSQL, "");

                    //General Shift Assignmemt If not available
                    if (ShiftId == 0)
                    {
                        // The category default is the last source; whatever it yields, including
                        // 0, is returned.
                        strSQL = string.Format("select ShiftId from Categories where CategoryId={0}", CategoryId);

                        ShiftId = eTime_ExecuteScalarInt(strSQL, "");
                    }
                }
            }

            // The result is the first nonzero id found along the chain, or the category value
            // otherwise.
            return ShiftId;
        }
    }
}
