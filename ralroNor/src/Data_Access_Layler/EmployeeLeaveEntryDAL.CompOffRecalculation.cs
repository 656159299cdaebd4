/*
 * Recomputes leave balances and request links from stored records, and writes leave entries in
 * bulk. Most recalculation methods share a first step: they build a working-employee id list,
 * either all employees or those whose code contains a fragment. They also derive a date window
 * from the AttendanceYearStartOn setting and the requested year. They then read requests or leave
 * entries and rewrite EmployeesLeavesBalance or employeeCompOffRequest rows. Three methods share
 * the LeaveTakenOn column of employeeCompOffRequest: one links leave entries to requests, one
 * clears links whose leave entry is gone, and one frees a request from each duplicated link.
 */
using System;
using System.Data;
using System.Linq;
using ralroNor.ClassObj;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Globalization;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeLeaveEntryDAL : eTimeMate.DatabaseGlobal
    {
        #region "LEAVES"
        /// <summary>
        /// Rebuilds the leave type 2 balance row for each selected employee and the given year. The
        /// balance is the sum of LeaveStatus over approved, non-lapsed requests dated in the
        /// window. From that it subtracts the count from GetEmployeeAvailLeaveCountByDate_Compoff
        /// and adds a manual credit of the current calendar year. An AllYears value of 1 widens the
        /// window one year back. Example: requests of 1, 0.5 and 1 sum to 2.5; availed 1 and manual
        /// credit 0.5 leave 2.
        /// </summary>
        public void UpdateCompOffBalance(string EmployeeCode, string year, int AllYears)
        {
            // Runs before any employee filter, so it removes duplicates for every employee. For
            // each EmployeeId and WOP_HPDate pair, only the row with the highest
            // EmployeeCompOffRequestId survives, so the sums below count each date once.
            string SQSqlQueryString1 = @"DELETE FROM employeecompoffrequest WHERE EmployeeCompOffRequestId NOT IN (SELECT MAX(EmployeeCompOffRequestId) FROM employeecompoffrequest GROUP BY EmployeeId,WOP_HPDate)";
            eTime_ExecuteNonQuery(SQSqlQueryString1);

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            string EmployeeIds = "";
            // A blank code selects every working employee. Otherwise the code is matched as a
            // substring, so one fragment can select several employees. Single quotes are doubled
            // so the fragment stays inside its string literal.
            if (string.IsNullOrWhiteSpace(EmployeeCode))
            {
                objEmployeeDAL.GetEmployeeIds("Status='Working'", ref EmployeeIds);
            }
            else
            {
                objEmployeeDAL.GetEmployeeIds("Status='Working' and EmployeeCode like '%" + EmployeeCode.Replace("'", "''") + "%'", ref EmployeeIds);
            }

            SettingsDAL objSettingsDAL = new SettingsDAL();
            // Only the month of this setting is used. A value that does not parse as a date throws
            // here, after the duplicate cleanup above has already run.
            DateTime AttendanceYearStartOn = Convert.ToDateTime(objSettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));
            // The default window is the calendar year, which stays in force when the attendance
            // year starts in January.
            String FromDate = year + "-01-01 00:00";
            String ToDate = year + "-12-31 23:59";
            // Convert.ToInt16 throws when the year is not a number or exceeds 32767.
            int IntYear = Convert.ToInt16(year);
            if (AttendanceYearStartOn.Month != 1)
            {
                // Before the start month, in the current or a later year, the running attendance
                // year began in the previous calendar year. Example: with start month April and
                // year 2024, a run in February 2024 gives 2023-04-1 to 2024-03-31. A run in May
                // 2024 gives 2024-04-1 to 2025-03-31.
                if (DateTime.Now.Month < AttendanceYearStartOn.Month && DateTime.Now.Year <= IntYear)
                {
                    FromDate = (IntYear - 1).ToString() + "-" + AttendanceYearStartOn.ToString("MM") + "-1";
                    // ToDate is one year after FromDate minus one day, so the window covers twelve
                    // whole months and carries no time part.
                    ToDate = Convert.ToDateTime(FromDate).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
                }
                else
                {
                    FromDate = IntYear.ToString() + "-" + AttendanceYearStartOn.ToString("MM") + "-1";
                    ToDate = Convert.ToDateTime(FromDate).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
                }
            }
            // Only FromDate moves back a year, so 2023-04-1 becomes 2022-04-01 and the window
            // spans two attendance years.
            if(AllYears==1)
            {
                FromDate= Convert.ToDateTime(FromDate).AddYears(-1).ToString("yyyy-MM-dd");
            }
            // Read once, before the loop; it decides whether attendance is read from one table or
            // from monthly tables.
            bool IsSingleAttTable = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable", "");
            // GetEmployeeIds fills a comma-separated list. Blank pieces, such as the one after a
            // trailing comma, are skipped.
            foreach (string strEmployeeId in EmployeeIds.Split(new char[] { ',' }))
            {
                if (!string.IsNullOrWhiteSpace(strEmployeeId))
                {
                    double AvailLeaveCount = GetEmployeeAvailLeaveCountByDate_Compoff(strEmployeeId, "2", FromDate, ToDate);
                    System.Data.DataTable dt = new System.Data.DataTable();
                    // Only approved requests that are not lapsed (islapse 0 or null) and are dated
                    // inside the window count toward the balance.
                    SQSqlQueryString1 = @"select WOP_HPDate,LeaveStatus,LeaveTakenOn from employeeCompOffRequest where  (islapse=0 or islapse is null) and employeeid="+ strEmployeeId + " and WOP_HPDate between '" + FromDate + "' and '" + ToDate + "' and IsApproved=1";
                    eTime_FillDataTable(SQSqlQueryString1, "", dt, "");
                    double dblNetBalance = 0;
                    // Reads manual credits for leave type 2 by DateTime.Now.Year, not by the year
                    // argument. The rows are ordered by CreditedDate and read as a scalar, which
                    // takes the first row.
                    SQSqlQueryString1 = @" select Credited from EmployeeLeaveManualEntry where leavetypeid = 2 and leavemanualyear = " + DateTime.Now.Year + " and EmployeeId=" + strEmployeeId+"  order by CreditedDate";
                   double dblstrCompOffEntryOn = eTime_ExecuteScalarDouble(SQSqlQueryString1);

                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        // An exception for one row is caught and the loop moves on. If it is
                        // raised before the addition, that row adds nothing to the balance.
                        try
                        {
                            DateTime CompOffOn = Convert.ToDateTime(dr["WOP_HPDate"]);
                            string strCompOffEntryOn = CompOffOn.ToString("yyyy-MM-dd");
                            // A null LeaveStatus counts as zero.
                            double dblLeaveStatus = dr["LeaveStatus"] == System.DBNull.Value ? 0 : Convert.ToDouble(dr["LeaveStatus"]);
                            string strTableName = "AttendanceLogs_";
                            // Monthly tables are named by month and year without zero padding: a
                            // date of 2024-03-05 reads AttendanceLogs_3_2024.
                            strTableName = "AttendanceLogs_" + Convert.ToDateTime(strCompOffEntryOn).ToString("M_yyyy");
                            if (IsSingleAttTable)
                            {
                                strTableName = "AttendanceLogs";
                            }
                            // The date is written as a #yyyy-MM-dd# literal for the attendance
                            // lookup.
                            SQSqlQueryString1 = "select top 1 CompOff from " + strTableName + " where EmployeeId=" + strEmployeeId + " and AttendanceDate=#" + strCompOffEntryOn + "#";
                            double dblCompOff = eTime_ExecuteScalarDouble(SQSqlQueryString1);
                            dblNetBalance += dblLeaveStatus;
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    // Example: a net of 2.5, availed 1 and manual 0.5 give 2. No floor is applied,
                    // so the result can be negative, unlike in UpdateEarnedLeave.
                    double dblF1F2 = dblNetBalance - AvailLeaveCount+ dblstrCompOffEntryOn;
                    SQSqlQueryString1 = "Select count(*) from EmployeesLeavesBalance  where LeaveTypeId=2 and EmployeeId=" + strEmployeeId + " and LeaveYear=" + year;
                    int IntCount = eTime_ExecuteScalarInt(SQSqlQueryString1);
                    // Exactly one existing row is updated in place. No row, or several, is
                    // replaced by one fresh row, so afterwards each employee has a single type 2
                    // balance row for the year.
                    if (IntCount > 1 || IntCount == 0)
                    {
                        SQSqlQueryString1 = "Delete from EmployeesLeavesBalance  where LeaveTypeId=2 and EmployeeId=" + strEmployeeId + " and LeaveYear=" + year; eTime_ExecuteNonQuery(SQSqlQueryString1);
                        SQSqlQueryString1 = "insert into EmployeesLeavesBalance(EmployeeId,LeaveTypeId,LeaveBalance,LeaveYear) values(" + strEmployeeId + ",2," + dblF1F2.ToString() + "," + year + ")"; eTime_ExecuteNonQuery(SQSqlQueryString1);
                    }
                    else
                    {
                        SQSqlQueryString1 = "Update EmployeesLeavesBalance set   LeaveBalance=" + dblF1F2.ToString() + " where LeaveTypeId=2 and EmployeeId=" + strEmployeeId + " and LeaveYear=" + year; eTime_ExecuteNonQuery(SQSqlQueryString1);
                    }
                }
            }
        }

        /// <summary>
        /// Links approved leave type 2 entries in the window to free requests. It writes the leave
        /// date into LeaveTakenOn and sets IsLeaveTaken and IsApplied to 1. Requests are taken
        /// earliest WOP_HPDate first, and ones dated before the leave are preferred.
        /// UpdateLeaveTakenNotExistsCompOffEntryOn undoes these writes once the leave entry is
        /// gone.
        /// </summary>
        public void UpdateWoHoTaken(string EmployeeCode, string year, int AllYears)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            DateTime AttendanceYearStartOn = Convert.ToDateTime(objSettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));
            String FromDate = year + "-01-01 00:00";
            String ToDate = year + "-12-31 23:59";
            int IntYear = Convert.ToInt16(year);
            if (AttendanceYearStartOn.Month != 1)
            {
                if (DateTime.Now.Month < AttendanceYearStartOn.Month && DateTime.Now.Year <= IntYear)
                {
                    FromDate = (IntYear - 1).ToString() + "-" + AttendanceYearStartOn.ToString("MM") + "-1";
                    ToDate = Convert.ToDateTime(FromDate).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
                }
                else
                {
                    FromDate = IntYear.ToString() + "-" + AttendanceYearStartOn.ToString("MM") + "-1";
                    ToDate = Convert.ToDateTime(FromDate).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
                }
            }
            if (AllYears == 1)
            {
                FromDate = Convert.ToDateTime(FromDate).AddYears(-1).ToString("yyyy-MM-dd");
            }

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            string EmployeeIds = "";
            if (string.IsNullOrWhiteSpace(EmployeeCode))
            {
                objEmployeeDAL.GetEmployeeIds("Status='Working'", ref EmployeeIds);
            }
            else
            {
                objEmployeeDAL.GetEmployeeIds("Status='Working' and EmployeeCode like '%" + EmployeeCode.Replace("'", "''") + "%'", ref EmployeeIds);
            }
            // Drops one trailing comma so the list fits an IN clause. An empty list skips all
            // further work.
            if (!string.IsNullOrWhiteSpace(EmployeeIds) && EmployeeIds.EndsWith(","))
            {
                EmployeeIds = (EmployeeIds).Remove(EmployeeIds.LastIndexOf(","));
            }
            if (!string.IsNullOrWhiteSpace(EmployeeIds))
            {
                System.Data.DataTable dt = new System.Data.DataTable();
                // Only approved type 2 entries whose LeaveDate falls inside the window are
                // matched.
                string strSQL = "select LeaveDate,EmployeeId,LeaveStatus from EmployeeLeaveEntries where LeaveTypeId=2 and IsApproved=1 and leavedate between '" + FromDate + "' and '" + ToDate + "' and EmployeeId in (" + EmployeeIds + ")";
                eTime_FillDataTable(strSQL, "", dt, "");
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    DateTime dtLeaveDate = Convert.ToDateTime(dr["LeaveDate"]);
                    string LeaveDate = dtLeaveDate.ToString("yyyy-MM-dd");
                    string EmployeeId = Convert.ToString(dr["EmployeeId"]);
                    double LeaveStatus = Convert.ToDouble(dr["LeaveStatus"]);
                    
                        // A leave date already held by any request of this employee counts as
                        // linked and is skipped. This keeps repeated runs from taking a second
                        // request for the same day.
                        strSQL = "select 1 from employeeCompOffRequest where  employeeid=" + EmployeeId + " and LeaveTakenOn = '" + LeaveDate + "'";
                        if (eTime_ExecuteScalarInt(strSQL) == 0)
                        {
                            // A free request has a null LeaveTakenOn or 1900-01-01, and is not
                            // lapsed. Its LeaveStatus must equal the leave's status as text, and
                            // it must be dated from the window start. The earliest such request
                            // before the leave date wins. Example: a leave on 2024-05-10, with
                            // free requests on 2024-04-06 and 2024-05-04, takes 2024-04-06.
                            strSQL = "select top 1 EmployeeCompOffRequestId from employeeCompOffRequest where (islapse=0 or islapse is null)  and  employeeid=" + EmployeeId + " and WOP_HPDate<'" + LeaveDate + "' and (LeaveTakenOn='1900-01-01' or LeaveTakenOn is null) and LeaveStatus='" + LeaveStatus.ToString() + "' and WOP_HPDate>='" + FromDate + "' order by WOP_HPDate";
                            int EmployeeCompOffRequestId = eTime_ExecuteScalarInt(strSQL);
                            // When nothing earlier is free, the earliest free request after the
                            // leave date is used. Both comparisons are strict, so a request dated
                            // on the leave day itself is never picked.
                            if (EmployeeCompOffRequestId == 0)
                            {
                                strSQL = "select top 1 EmployeeCompOffRequestId from employeeCompOffRequest where (islapse=0 or islapse is null)  and  employeeid=" + EmployeeId + " and WOP_HPDate>'" + LeaveDate + "' and (LeaveTakenOn='1900-01-01' or LeaveTakenOn is null) and LeaveStatus='" + LeaveStatus.ToString() + "' and WOP_HPDate>='" + FromDate + "' order by WOP_HPDate";
                                EmployeeCompOffRequestId = eTime_ExecuteScalarInt(strSQL);
                            }
                            // A zero id means no candidate was found, and the leave stays
                            // unlinked.
                            if (EmployeeCompOffRequestId > 0)
                            {
                                strSQL = "Update employeeCompOffRequest set LeaveTakenOn='" + LeaveDate + "',IsLeaveTaken=1,IsApplied=1 where  EmployeeCompOffRequestId=" + EmployeeCompOffRequestId.ToString();
                                eTime_ExecuteNonQuery(strSQL);
                            }
                        }
                    
                }
            }
        }


        /// <summary>
        /// Recomputes the balance row for every leave type flagged IsEarnedLeave and each selected
        /// employee. The balance is the credits in EmployeeLeaveCreditHistory for LeaveAllotYear
        /// equal to year, minus leave availed inside the window, floored at zero. There is no
        /// option here to widen the window back a year.
        /// </summary>
        public void UpdateEarnedLeave(string EmployeeCode, string year)
        {
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            string EmployeeIds = "";
            if (string.IsNullOrWhiteSpace(EmployeeCode))
            {
                objEmployeeDAL.GetEmployeeIds("Status='Working'", ref EmployeeIds);
            }
            else
            {
                objEmployeeDAL.GetEmployeeIds("Status='Working' and EmployeeCode like '%" + EmployeeCode.Replace("'", "''") + "%'", ref EmployeeIds);
            }

            System.Data.DataTable dtLeaveTypes = new System.Data.DataTable();

            SettingsDAL objSettingsDAL = new SettingsDAL();
            DateTime AttendanceYearStartOn = Convert.ToDateTime(objSettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));
            string sql = "select LeaveTypeId from leavetypes where IsEarnedLeave=1";
            dtLeaveTypes = eTime_ReturnDataTable(sql);


            String FromDate = year + "-01-01 00:00";
            String ToDate = year + "-12-31 23:59";
            int IntYear = Convert.ToInt16(year);
            if (AttendanceYearStartOn.Month != 1)
            {
                if (DateTime.Now.Month < AttendanceYearStartOn.Month && DateTime.Now.Year <= IntYear)
                {
                    FromDate = (IntYear - 1).ToString() + "-" + AttendanceYearStartOn.ToString("MM") + "-1";
                    ToDate = Convert.ToDateTime(FromDate).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
                }
                else
                {
                    FromDate = IntYear.ToString() + "-" + AttendanceYearStartOn.ToString("MM") + "-1";
                    ToDate = Convert.ToDateTime(FromDate).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
                }
            }
            // The outer loop runs over leave types and the inner loop over employees, so each pair
            // gets its own balance row.
            foreach (System.Data.DataRow dr in dtLeaveTypes.Rows)
            {
                string strLeaveTypeId = dr["LeaveTypeId"].ToString();
                foreach (string strEmployeeId in EmployeeIds.Split(new char[] { ',' }))
                {
                    if (!string.IsNullOrWhiteSpace(strEmployeeId))
                    {
                        double EmployeeAvailLeaveCountByDate = GetEmployeeAvailLeaveCountByDate(strEmployeeId, strLeaveTypeId, FromDate, ToDate);
                        sql = " select sum(Credited) from EmployeeLeaveCreditHistory where EmployeeId=" + strEmployeeId + " and LeaveTypeId=" + strLeaveTypeId + " and LeaveAllotYear=" + year;
                        // Example: credited 12 and availed 14 give -2, which is stored as 0;
                        // credited 12 and availed 5 give 7.
                        double BalanceLeaves = eTime_ExecuteScalarDouble(sql) - EmployeeAvailLeaveCountByDate;
                        if (BalanceLeaves < 0)
                        {
                            BalanceLeaves = 0;
                        }
                        sql = "Select count(*) from EmployeesLeavesBalance  where LeaveTypeId=" + strLeaveTypeId + " and EmployeeId=" + strEmployeeId + " and LeaveYear=" + year;
                        // Any count other than one, whether zero or duplicates, is rebuilt as a
                        // single row.
                        if (eTime_ExecuteScalarInt(sql) != 1)
                        {
                            sql = "Delete from EmployeesLeavesBalance  where LeaveTypeId=" + strLeaveTypeId + " and EmployeeId=" + strEmployeeId + " and LeaveYear=" + year; eTime_ExecuteNonQuery(sql);
                            sql = "insert into EmployeesLeavesBalance(EmployeeId,LeaveTypeId,LeaveBalance,LeaveYear) values(" + strEmployeeId + "," + strLeaveTypeId + "," + BalanceLeaves.ToString() + "," + year + ")"; eTime_ExecuteNonQuery(sql);
                        }
                        else
                        {
                            sql = "Update EmployeesLeavesBalance set   LeaveBalance=" + BalanceLeaves.ToString() + " where LeaveTypeId=" + strLeaveTypeId + " and EmployeeId=" + strEmployeeId + " and LeaveYear=" + year; eTime_ExecuteNonQuery(sql);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Clears request links whose leave date no longer has a type 2 leave entry for that
        /// employee. It sets LeaveTakenOn to 1900-01-01 and both flags to 0. An IncludeLastYear
        /// value of 1 moves the window start back a year.
        /// </summary>
        public void UpdateLeaveTakenNotExistsCompOffEntryOn(string EmployeeCode, string year, int IncludeLastYear)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            DateTime AttendanceYearStartOn = Convert.ToDateTime(objSettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));
            String FromDate = year + "-01-01 00:00";
            String ToDate = year + "-12-31 23:59";
            int IntYear = Convert.ToInt16(year);
            if (AttendanceYearStartOn.Month != 1)
            {
                if (DateTime.Now.Month < AttendanceYearStartOn.Month && DateTime.Now.Year <= IntYear)
                {
                    FromDate = (IntYear - 1).ToString() + "-" + AttendanceYearStartOn.ToString("MM") + "-1";
                    ToDate = Convert.ToDateTime(FromDate).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
                }
                else
                {
                    FromDate = IntYear.ToString() + "-" + AttendanceYearStartOn.ToString("MM") + "-1";
                    ToDate = Convert.ToDateTime(FromDate).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
                }
            }
            if (IncludeLastYear==1)
            {
                FromDate = Convert.ToDateTime(FromDate).AddYears(-1).ToString("yyyy-MM-dd");
            }

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            string EmployeeIds = "";
            if (string.IsNullOrWhiteSpace(EmployeeCode))
            {
                objEmployeeDAL.GetEmployeeIds("Status='Working'", ref EmployeeIds);
            }
            else
            {
                objEmployeeDAL.GetEmployeeIds("Status='Working' and EmployeeCode like '%" + EmployeeCode.Replace("'", "''") + "%'", ref EmployeeIds);
            }
            if (!string.IsNullOrWhiteSpace(EmployeeIds) && EmployeeIds.EndsWith(","))
            {
                EmployeeIds = (EmployeeIds).Remove(EmployeeIds.LastIndexOf(","));
            }
            if (!string.IsNullOrWhiteSpace(EmployeeIds))
            {
                System.Data.DataTable dt = new System.Data.DataTable();
                // Approved requests are scanned from the window start with no end bound, so
                // requests dated after the window are checked too.
                string strSQL = "select * from EmployeeCompOffRequest where  IsApproved=1  and EmployeeId in (" + EmployeeIds + ") and WOP_HPDate>='" + FromDate + "'";
                eTime_FillDataTable(strSQL, "", dt, "");
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    string LeaveDate;
                    // A null LeaveTakenOn is checked as 1900-01-01.
                    if (dr["LeaveTakenOn"] != System.DBNull.Value)
                    {
                        DateTime dtLeaveDate = Convert.ToDateTime(dr["LeaveTakenOn"]);
                        LeaveDate = dtLeaveDate.ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        LeaveDate = "1900-01-01";
                    }
                    
                    string EmployeeId = Convert.ToString(dr["EmployeeId"]);
                   
                    // The leave entry is matched on the exact date, whatever its approval state.
                    strSQL = "select count(*) from EmployeeLeaveEntries where  employeeid=" + EmployeeId + " and LeaveTypeId=2 and LeaveDate = '" + LeaveDate + "'";
                    if (eTime_ExecuteScalarInt(strSQL) == 0)
                    {
                        // Resets every request of this employee that holds that date, not only the
                        // current row.
                        strSQL = "Update employeeCompOffRequest set LeaveTakenOn='1900-01-01',IsLeaveTaken=0,IsApplied=0 where  EmployeeId=" + EmployeeId + " and LeaveTakenOn='" + LeaveDate + "'";
                        eTime_ExecuteNonQuery(strSQL);
                    }
                }
            }
        }

        /// <summary>
        /// Finds leave dates linked to more than one approved request of the same employee and
        /// frees one request for each such date. Each call removes one duplicate per group, so
        /// three requests sharing a date leave two linked after one call.
        /// </summary>
        public void UpdateDuplicateLeaveTakenOn(string EmployeeCode, string year, int IncludeLastYear)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            DateTime AttendanceYearStartOn = Convert.ToDateTime(objSettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));
            String FromDate = year + "-01-01 00:00";
            String ToDate = year + "-12-31 23:59";
            int IntYear = Convert.ToInt16(year);
            if (AttendanceYearStartOn.Month != 1)
            {
                if (DateTime.Now.Month < AttendanceYearStartOn.Month && DateTime.Now.Year <= IntYear)
                {
                    FromDate = (IntYear - 1).ToString() + "-" + AttendanceYearStartOn.ToString("MM") + "-1";
                    ToDate = Convert.ToDateTime(FromDate).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
                }
                else
                {
                    FromDate = IntYear.ToString() + "-" + AttendanceYearStartOn.ToString("MM") + "-1";
                    ToDate = Convert.ToDateTime(FromDate).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
                }
            }
            if (IncludeLastYear == 1)
            {
                FromDate = Convert.ToDateTime(FromDate).AddYears(-1).ToString("yyyy-MM-dd");
            }

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            string EmployeeIds = "";
            if (string.IsNullOrWhiteSpace(EmployeeCode))
            {
                objEmployeeDAL.GetEmployeeIds("Status='Working'", ref EmployeeIds);
            }
            else
            {
                objEmployeeDAL.GetEmployeeIds("Status='Working' and EmployeeCode like '%" + EmployeeCode.Replace("'", "''") + "%'", ref EmployeeIds);
            }
            if (!string.IsNullOrWhiteSpace(EmployeeIds) && EmployeeIds.EndsWith(","))
            {
                EmployeeIds = (EmployeeIds).Remove(EmployeeIds.LastIndexOf(","));
            }
            if (!string.IsNullOrWhiteSpace(EmployeeIds))
            {
                System.Data.DataTable dt = new System.Data.DataTable();
                // Rows holding 1900-01-01 are left out of the grouping, so unlinked requests never
                // count as duplicates.
                string strSQL = "select LeaveTakenOn,EmployeeId from EmployeeCompOffRequest where LeaveTakenOn<>'1900-01-01' and  IsApproved=1  and EmployeeId in (" + EmployeeIds + ") and WOP_HPDate>='" + FromDate + "'  group by LeaveTakenOn,EmployeeId having count(*)>1";
                eTime_FillDataTable(strSQL, "", dt, "");
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    string LeaveDate;
                    if (dr["LeaveTakenOn"] != System.DBNull.Value)
                    {
                        DateTime dtLeaveDate = Convert.ToDateTime(dr["LeaveTakenOn"]);
                        LeaveDate = dtLeaveDate.ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        LeaveDate = "1900-01-01";
                    }

                    string EmployeeId = Convert.ToString(dr["EmployeeId"]);

                    // The CTE takes one row without ORDER BY, so the database decides which
                    // request is freed. The CTE does not filter on IsApproved. Updating through it
                    // changes that row in EmployeeCompOffRequest.
                    strSQL = @"WITH UpdateList_view AS
        (
         SELECT TOP 1 * from EmployeeCompOffRequest WHERE EmployeeId=" + EmployeeId + @"  and LeaveTakenOn='" + LeaveDate + @"'
        )
        update UpdateList_view set IsLeaveTaken=0,IsApplied=0,LeaveTakenOn='1900-01-01'";
                    eTime_ExecuteNonQuery(strSQL);
                }
            }
        }






        /// <summary>
        /// Writes one leave entry for each id in EmployeeIds, replacing any entry of the same type
        /// and LeaveDate. It does not touch balances or attendance. The shared entry object's
        /// EmployeeId is overwritten on each pass and ends up holding the last id.
        /// </summary>
        public string AssignEmployeeLeaveEntryUploadOnly(EmployeeLeaveEntry objEmployeeLeaveEntry, string FilterExpression)
        {
            int intCount = 0;
            string SQSqlQueryString1 = "";
            foreach (string strEmployeeId in objEmployeeLeaveEntry.EmployeeIds)
            {
                // Each id must parse as Int32. A bad id throws after the entries for earlier ids
                // have already been written.
                objEmployeeLeaveEntry.EmployeeId = Convert.ToInt32(strEmployeeId);
                SQSqlQueryString1 = "Delete from  EmployeeLeaveEntries where LeaveTypeId=" + objEmployeeLeaveEntry.LeaveTypeId.ToString() + " and LeaveDate=@p0 and EmployeeId=" + objEmployeeLeaveEntry.EmployeeId.ToString();
                // In the delete, @p0 is bound to LeaveDate.
                eTime_ExecuteNonQueryWithParameters(SQSqlQueryString1, "", objEmployeeLeaveEntry.LeaveDate ?? "");
                // Parameters bind by position to the values passed below: @p0 is LeaveStatus, @p1
                // LeaveDate, @p2 ToDate and @p3 ApprovedBy, through @p13 LeaveSubCategory. Null
                // strings are sent as empty. AppliedDate is the local time at insert.
                SQSqlQueryString1 = "Insert into EmployeeLeaveEntries(LeaveTypeId,LeaveStatus,LeaveDuration,EmployeeId,LeaveDate,ToDate,IsApproved,ApprovedBy,Remarks,LastModifiedBy,Reason,ContactNumber,ApplicableSession,LastModifiedDate,LeaveApplicationStatus,ApprovedDeclinedDate,ManagerRemarks,IsAutoDeduct,LeaveSubCategory,AppliedDate)values('" + objEmployeeLeaveEntry.LeaveTypeId.ToString() + "',@p0,'" + objEmployeeLeaveEntry.LeaveDuration.ToString() + "','" + objEmployeeLeaveEntry.EmployeeId.ToString() + "',@p1,@p2,'" + objEmployeeLeaveEntry.IsApproved.ToString() + "',@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12," + objEmployeeLeaveEntry.IsAutoDeduct.ToString() + ",@p13,#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#)";
                
                eTime_ExecuteNonQueryWithParameters(SQSqlQueryString1, "", objEmployeeLeaveEntry.LeaveStatus ?? "", objEmployeeLeaveEntry.LeaveDate ?? "", objEmployeeLeaveEntry.ToDate ?? "", objEmployeeLeaveEntry.ApprovedBy ?? "", objEmployeeLeaveEntry.Remarks ?? "", objEmployeeLeaveEntry.LastModifiedBy ?? "", objEmployeeLeaveEntry.Reason ?? "",
                    objEmployeeLeaveEntry.ContactNumber ?? "", objEmployeeLeaveEntry.ApplicableSession ?? "", objEmployeeLeaveEntry.LastModifiedDate ?? "", objEmployeeLeaveEntry.LeaveApplicationStatus ?? "", objEmployeeLeaveEntry.ApprovedDeclinedDate ?? "", objEmployeeLeaveEntry.ManagerRemarks ?? "", objEmployeeLeaveEntry.LeaveSubCategory ?? "");
                intCount = intCount + 1;
            }
            return "Leave Assigned Successfully";
        }

        /// <summary>
        /// Inserts one leave entry per employee after a balance check and deducts approved leave
        /// from EmployeesLeavesBalance. It returns one outcome line per employee. The balance year
        /// is the calendar year of LeaveDate, not the attendance year.
        /// </summary>
        public string AssignEmployeeLeaveEntryForMigration(EmployeeLeaveEntry objEmployeeLeaveEntry, string FilterExpression)
        {
            String SQSqlQueryString1 = "";
            string strResult = "";
            bool isAllowNegativeBalance;
            double dblLeaveBalance = 0;
            string strLeaveYear = Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).Year.ToString();
            double dblLeaveCount = Convert.ToDouble(objEmployeeLeaveEntry.LeaveStatus);
            // Read once for the leave type and applied to every employee in the loop.
            SQSqlQueryString1 = "select IsAllowNegativeBalance from LeaveTypes where LeaveTypeId=" + objEmployeeLeaveEntry.LeaveTypeId.ToString();
            isAllowNegativeBalance = Convert.ToBoolean(eTime_ExecuteScalar(SQSqlQueryString1));
            int intCount = 0;
            foreach (string strEmployeeId in objEmployeeLeaveEntry.EmployeeIds)
            {
                AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
                // Attendance for the leave range is refreshed before the balance check, so this
                // runs even when the leave is then refused.
                objAttendanceLogDAL.UpdateAttendanceEntryDateRange(strEmployeeId, objEmployeeLeaveEntry.LeaveDate, objEmployeeLeaveEntry.ToDate, "");
                objEmployeeLeaveEntry.EmployeeId = Convert.ToInt32(strEmployeeId);
                SQSqlQueryString1 = "select count(*) from EmployeesLeavesBalance where EmployeeId = " + objEmployeeLeaveEntry.EmployeeId.ToString() + " and LeaveTypeId = " + objEmployeeLeaveEntry.LeaveTypeId.ToString() + " and LeaveYear=" + strLeaveYear;
                // When the year has no balance row, one is seeded with the leave type's
                // YearlyLimit.
                if (Convert.ToInt16(eTime_ExecuteScalar(SQSqlQueryString1)) == 0)
                {
                    string strOpBalanceLeaves = "";
                    SQSqlQueryString1 = "select YearlyLimit from LeaveTypes where LeaveTypeId=" + objEmployeeLeaveEntry.LeaveTypeId.ToString();
                    strOpBalanceLeaves = Convert.ToString(eTime_ExecuteScalar(SQSqlQueryString1));
                    SQSqlQueryString1 = "Insert into   EmployeesLeavesBalance (EmployeeId,LeaveTypeId,LeaveBalance,LeaveYear)values('" + objEmployeeLeaveEntry.EmployeeId.ToString() + "','" + objEmployeeLeaveEntry.LeaveTypeId.ToString() + "','" + strOpBalanceLeaves + "'," + strLeaveYear + ")";
                    eTime_ExecuteNonQuery(SQSqlQueryString1);
                }
                    CheckEmployeeLeaveEntry(objEmployeeLeaveEntry);
                    SQSqlQueryString1 = "select LeaveBalance from EmployeesLeavesBalance where LeaveTypeId=" + objEmployeeLeaveEntry.LeaveTypeId.ToString() + " and EmployeeId=" + strEmployeeId + " and LeaveYear=" + strLeaveYear;
                    dblLeaveBalance = Convert.ToDouble(eTime_ExecuteScalar(SQSqlQueryString1));
                    double AppLeaveCount = CommonFunction.GetLeaveDays(objEmployeeLeaveEntry.LeaveDate, objEmployeeLeaveEntry.ToDate, objEmployeeLeaveEntry.LeaveStatus);
                    // The non-short-circuit & and | evaluate every part but give the same result
                    // as && and ||. The leave is allowed when the balance is positive and covers
                    // the requested days, or when the type permits negative balances. Example: a
                    // balance of 2 against a 3-day request is refused unless negative balances are
                    // allowed.
                    if ((dblLeaveBalance > 0 & dblLeaveBalance >= AppLeaveCount) | isAllowNegativeBalance)
                    {
                        // The Remarks text, with quotes doubled, fills both Remarks and Reason;
                        // ContactNumber is left empty.
                        SQSqlQueryString1 = "Insert into EmployeeLeaveEntries(LeaveTypeId,LeaveStatus,LeaveDuration,EmployeeId,LeaveDate,ToDate,IsApproved,ApprovedBy,Remarks,LastModifiedBy,Reason,ContactNumber,ApplicableSession)values('" + objEmployeeLeaveEntry.LeaveTypeId.ToString() + "','" + objEmployeeLeaveEntry.LeaveStatus + "','" + objEmployeeLeaveEntry.LeaveDuration.ToString() + "','" + objEmployeeLeaveEntry.EmployeeId.ToString() + "','" + objEmployeeLeaveEntry.LeaveDate + "','" + objEmployeeLeaveEntry.ToDate + "','" + objEmployeeLeaveEntry.IsApproved.ToString() + "','" + objEmployeeLeaveEntry.ApprovedBy + "','" + (objEmployeeLeaveEntry.Remarks ?? "").Replace("'", "''") + "','" + objEmployeeLeaveEntry.LastModifiedBy + "','" + (objEmployeeLeaveEntry.Remarks ?? "").Replace("'", "''") + "','','" + objEmployeeLeaveEntry.ApplicableSession + "')";
                        eTime_ExecuteNonQuery(SQSqlQueryString1);
                        ///UPDATE dblLeaveBalance
                        if (Convert.ToBoolean(objEmployeeLeaveEntry.IsApproved))
                        {
                            // Only approved entries reduce the balance, by the day count from
                            // GetLeaveDays.
                            SQSqlQueryString1 = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance-" + AppLeaveCount.ToString() + " where LeaveTypeId=" + objEmployeeLeaveEntry.LeaveTypeId.ToString() + " and EmployeeId=" + strEmployeeId + " and LeaveYear=" + strLeaveYear;
                            eTime_ExecuteNonQuery(SQSqlQueryString1);
                        }
                        // EmployeeCodes is read at the same index as EmployeeIds, so the two lists
                        // must be in the same order and EmployeeCodes must be at least as long.
                        strResult = strResult + "Leave Assigned Successfully for Employee-" + objEmployeeLeaveEntry.EmployeeCodes[intCount].ToString() + Environment.NewLine;
                    }
                    else
                    {
                        strResult = strResult + "No more leaves are available for this leave type for Employee-" + objEmployeeLeaveEntry.EmployeeCodes[intCount].ToString() + Environment.NewLine;
                    }
                    intCount = intCount + 1;
            }
            return strResult;
        }
        /// <summary>
        /// Returns two tables. The first has one row per non-zero credit of the year for each
        /// employee, with overrides swapped in. The second has one row per employee with total
        /// credited, total availed and balance. Input values are checked or rewritten as invariant
        /// text before they go into SQL, so bad input throws before any query runs.
        /// </summary>
        public DataSet EmployeeLeaveReco(String EmployeeIds, String LeaveTypeId,String Year,string CreditedCycle)
        {
            DataSet dsEmployees = new DataSet();
            DataTable dtEmployeeLeaveReco = new DataTable();
            DataTable dtEmployeeLeaveBalance = new DataTable();
            dtEmployeeLeaveReco.Columns.Add("EmployeeCode", typeof(string));
            dtEmployeeLeaveReco.Columns.Add("EmployeeName", typeof(string));
            dtEmployeeLeaveReco.Columns.Add("DOJ", typeof(string));
            dtEmployeeLeaveReco.Columns.Add("DOJMonth", typeof(int));
            dtEmployeeLeaveReco.Columns.Add("LeaveType", typeof(string));
            dtEmployeeLeaveReco.Columns.Add("CreditCycle", typeof(string));
            dtEmployeeLeaveReco.Columns.Add("CreditType", typeof(string));
            dtEmployeeLeaveReco.Columns.Add("Credited", typeof(double));

            dtEmployeeLeaveBalance.Columns.Add("EmployeeCode", typeof(string));
            dtEmployeeLeaveBalance.Columns.Add("EmployeeName", typeof(string));
            dtEmployeeLeaveBalance.Columns.Add("DOJ", typeof(string));
            dtEmployeeLeaveBalance.Columns.Add("DOJMonth", typeof(string));
            dtEmployeeLeaveBalance.Columns.Add("LeaveType", typeof(string));
            dtEmployeeLeaveBalance.Columns.Add("TotalCredited", typeof(double));
            dtEmployeeLeaveBalance.Columns.Add("TotalAvailed", typeof(double));
            dtEmployeeLeaveBalance.Columns.Add("TotalBalance", typeof(double));
            // Only validates the list; the original string is what gets passed on.
            EnsureNumericIdList(EmployeeIds);
            LeaveTypeId = Convert.ToInt32(LeaveTypeId).ToString(CultureInfo.InvariantCulture);
            Year = Convert.ToInt32(Year).ToString(CultureInfo.InvariantCulture);
            // CreditedCycle is rewritten as yyyy-MM-dd HH:mm:ss to fit the #...# date literals
            // below.
            CreditedCycle = Convert.ToDateTime(CreditedCycle).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            DataTable dtEmployees = objEmployeeDAL.GetEmployeeDetailsByEmpIds(EmployeeIds);
            foreach (System.Data.DataRow drEmp in dtEmployees.Rows)
            {
                string EmployeeId = drEmp["EmployeeId"].ToString();
                string EmployeeCode = drEmp["EmployeeCode"].ToString();
                string EmployeeName = drEmp["EmployeeName"].ToString();
                string DOJ = Convert.ToDateTime(drEmp["DOJ"]).ToString("dd-MMM-yyyy");
                int DOJMonth = Convert.ToDateTime(drEmp["DOJ"]).Month;
                string strSQL = "select Credited,CreditedCycle,LeaveTypeName from EmployeeLeaveCreditHistory inner join LeaveTypes on EmployeeLeaveCreditHistory.LeaveTypeId=LeaveTypes.LeaveTypeId  where EmployeeId=" + EmployeeId + " and LeaveAllotYear=" + Year + " and EmployeeLeaveCreditHistory.LeaveTypeId=" + LeaveTypeId + " order by CreditedCycle";
                DataTable dt = new DataTable();
                eTime_FillDataTable(strSQL, "", dt, "");
                // Overrides from CreditedCycle onward are loaded once per employee and looked up
                // by date in the loop.
                strSQL = "select LeaveBalance,CreditedCycle,LeaveTypeName from OveEmpLeavesBalance inner join LeaveTypes on OveEmpLeavesBalance.LeaveTypeId=LeaveTypes.LeaveTypeId where EmployeeId=" + EmployeeId + " and CreditedCycle>=#" + CreditedCycle + "# and OveEmpLeavesBalance.LeaveTypeId=" + LeaveTypeId + " order by CreditedCycle";
                DataTable dtOverride = new DataTable();
                eTime_FillDataTable(strSQL, "", dtOverride, "");
                // Kept as decimal, so fractional credits such as 0.5 and 1.25 add without binary
                // rounding.
                decimal TotalCredited=0;
                double TotalAvailed =0;
                double LeavesBalance=0;
                string LeaveTypeName = "";
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    string Credited =dr["Credited"].ToString();
                    string strCreditedCycle = Convert.ToDateTime(dr["CreditedCycle"]).ToString("yyyy-MM-dd");
                    string CreditedTime = Convert.ToDateTime(dr["CreditedCycle"]).ToString("HH:mm:ss");
                    LeaveTypeName = dr["LeaveTypeName"].ToString();
                  
                    string CreditType="Auto Credit";
                    // The lookup matches on the cycle's date text; if several rows match, the
                    // first is used.
                    DataRow drOverride = dtOverride.Select("CreditedCycle= '"+ strCreditedCycle + "'").FirstOrDefault();
                    // A negative credit whose time is not midnight is left out of both the detail
                    // rows and the total.
                    if (Convert.ToDecimal(Credited) < 0 && CreditedTime != "00:00:00")
                    {
                        
                    }
                    else
                    {
                        // Zero credits are left out. An override on the same date replaces the
                        // credited amount and labels the row "Override ".
                        if (Convert.ToDecimal(Credited) != 0)
                        {
                            if (drOverride != null)
                            {
                                Credited = drOverride["LeaveBalance"].ToString();
                                strCreditedCycle = Convert.ToDateTime(drOverride["CreditedCycle"]).ToString("yyyy-MM-dd");
                                LeaveTypeName = drOverride["LeaveTypeName"].ToString();
                                CreditType = "Override ";
                            }
                            dtEmployeeLeaveReco.Rows.Add(EmployeeCode, EmployeeName, DOJ, DOJMonth, LeaveTypeName, strCreditedCycle, CreditType, Convert.ToDouble(Credited));
                            // Example: credits of 1.5 on 2024-01-01 and 1.5 on 2024-02-01, with an
                            // override of 2 for 2024-02-01, give rows of 1.5 Auto Credit and 2
                            // Override, for a total of 3.5.
                            TotalCredited = TotalCredited + Convert.ToDecimal(Credited);
                        }
                    }
                }
                strSQL = "select sum(Credited) from EmployeeLeaveManualEntry where EmployeeId=" + EmployeeId + " and CreditedCycle>=#" + CreditedCycle + "# and LeaveTypeId=" + LeaveTypeId;
                // Manual credits since CreditedCycle are added on top of the history credits.
                TotalCredited = TotalCredited + eTime_ExecuteScalarDecimal(strSQL);                
                TotalAvailed = GetEmployeeAvailedLeaveCountFromDate(EmployeeId, LeaveTypeId, CreditedCycle, "");                
                // The balance is read separately and is not derived from the two totals above.
                LeavesBalance = getemployeeLeaveBalanceByLeaveTypeIdEmployeeId(EmployeeId, LeaveTypeId, Year);
                // LeaveTypeName stays empty when the employee has no credit rows. DOJMonth goes
                // into a string column here but an int column in the detail table.
                dtEmployeeLeaveBalance.Rows.Add(EmployeeCode, EmployeeName, DOJ, DOJMonth, LeaveTypeName, Convert.ToDouble(TotalCredited), TotalAvailed, LeavesBalance);
            }
            dsEmployees.Tables.Add(dtEmployeeLeaveReco);
            dsEmployees.Tables.Add(dtEmployeeLeaveBalance);
            return dsEmployees;
        }

        /// <summary>
        /// Throws FormatException or OverflowException on the first non-blank piece that is not a
        /// plain Int32. Blank pieces and a blank list pass, and the parsed values are discarded.
        /// Example: "1, 2,,3" passes, while "1;2" throws.
        /// </summary>
        private static void EnsureNumericIdList(string ids)
        {
            if (string.IsNullOrWhiteSpace(ids))
            {
                return;
            }
            foreach (string strId in ids.Split(new char[] { ',' }))
            {
                if (!string.IsNullOrWhiteSpace(strId))
                {
                    int.Parse(strId.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
                }
            }
        }
        #endregion
    }
}
