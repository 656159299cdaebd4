/*
 * Reads, credits, deducts and overwrites leave balances stored in EmployeesLeavesBalance, one row
 * per employee, leave type and year. Each method builds its SQL as text and runs it through the
 * inherited eTime_ helpers. Several methods first turn a calendar year into a leave year by
 * comparing today's month (or an attendance date's month) with the month of the
 * AttendanceYearStartOn setting; others use the year exactly as passed. Write paths mostly follow
 * one order: count the existing balance row, insert it when the count is zero or update it
 * otherwise, then append an EmployeeLeaveCreditHistory row and, for manual edits, replace or add
 * an EmployeeLeaveManualEntry row. Settings are re-read on every call that needs them rather than
 * cached in this part of the class.
 */
namespace ralroNor.Data_Access_Layler
{
    using eTimeMate;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;

    public partial class EmployeeLeaveEntryDAL : DatabaseGlobal
    {
        /// <summary>
        /// Returns the balance of the first matching active row as a string, or "0" when nothing
        /// matches. LeaveTypeId may hold several comma-separated ids; each is trimmed and parsed as
        /// an integer, so a non-numeric entry throws before the query runs. With several ids only
        /// the first returned row counts; the balances are not summed.
        /// </summary>
        public string getemployeeLeaveBalanceByLeaveTypeIdFinancialYear(string EmployeeCode, string LeaveTypeId, string Year)
        {
            double LeaveBalance = 0;
            SettingsDAL objSettingsDAL = new SettingsDAL();
            // Only the month of the MasterSettings AttendanceYearStartOn value is used below.
            DateTime AttendanceYearStartOn = Convert.ToDateTime(objSettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));
            int finantialYear = 0;
            // Shifts back one year when the leave year has not started yet this calendar year and
            // the requested year is not in the past. Example: start month April, today February
            // 2024, Year "2024" gives 2023; Year "2023" stays 2023; any call made in April or
            // later keeps Year.
            if (AttendanceYearStartOn.Month > DateTime.Now.Month)
            {
                if (DateTime.Now.Year <= Convert.ToInt32(Year))
                {
                    finantialYear = Convert.ToInt32(Year) - 1;
                }
                else
                {
                    finantialYear = Convert.ToInt32(Year);
                }
            }
            else
            {
                finantialYear = Convert.ToInt32(Year);
            }
            // Quotes inside the employee code are doubled so the code stays inside its quoted
            // literal.
            string sqlCommandText = "SELECT LeaveTypeId, LeaveBalance, EmployeeLeaveBalanceId, Employees.EmployeeId, EmployeeCode, EmployeeName " +
" FROM EmployeesLeavesBalance INNER JOIN Employees ON EmployeesLeavesBalance.EmployeeId = Employees.EmployeeId where LeaveTypeId in (" + string.Join(",", LeaveTypeId.Split(',').Select(s => Convert.ToInt32(s.Trim()))) + ") and EmployeeCode='" + EmployeeCode.Replace("'", "''") + "' and LeaveYear=" + finantialYear + " and RecordStatus=" + "1 " + "";
            DataTable dt = eTime_ReturnDataTable(sqlCommandText);
            if (dt.Rows.Count > 0)
            {
                // Only row 0 is read, and with no ORDER BY its choice follows whatever order the
                // query returns.
                LeaveBalance = Convert.ToDouble(dt.Rows[0]["LeaveBalance"]);
            }
            dt.Dispose();
            // The value is cast back to double before formatting, so a whole number such as 5
            // prints as "5".
            return((double)LeaveBalance).ToString();


        }
        /// <summary>
        /// Sums LeaveBalance over every active row for the employee and year that also matches
        /// FilterExpression. FilterExpression is a raw SQL condition joined with AND, so it must be
        /// a complete predicate. Year is parsed as an int and used without any leave-year shift.
        /// Returns "0" when nothing matches.
        /// </summary>
        public string getOtherLeaveBalanceemployeeLeaveBalance(string EmployeeCode, string FilterExpression, string Year)
        {

            decimal LeaveBalance;
            LeaveBalance = 0;
            string sqlCommandText = "SELECT LeaveTypeId, LeaveBalance, EmployeeLeaveBalanceId, Employees.EmployeeId, EmployeeCode, EmployeeName " +
" FROM EmployeesLeavesBalance INNER JOIN Employees ON EmployeesLeavesBalance.EmployeeId = Employees.EmployeeId where " + FilterExpression + " and EmployeeCode='" + EmployeeCode.Replace("'", "''") + "' and LeaveYear=" + Convert.ToInt32(Year) + " and RecordStatus=" + "1 " + "";
            DataTable dt = eTime_ReturnDataTable(sqlCommandText);

            foreach (DataRow dr in dt.Rows)
            {
                LeaveBalance = LeaveBalance + Convert.ToDecimal(dr["LeaveBalance"]);

            }

            // Math.Round on a decimal with no mode rounds halves to even, so 2.125 becomes 2.12
            // and 2.135 becomes 2.14.
            LeaveBalance = Math.Round(LeaveBalance, 2);
            dt.Dispose();
            return LeaveBalance.ToString();


        }
        /// <summary>
        /// Uses the same leave-year shift as the string version above. It looks up by EmployeeId
        /// and a single LeaveTypeId, has no RecordStatus filter, and returns the scalar as a
        /// double.
        /// </summary>
        public double getemployeeLeaveBalanceByLeaveTypeIdEmployeeId(string EmployeeId, string LeaveTypeId, string Year)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            DateTime AttendanceYearStartOn = Convert.ToDateTime(objSettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));
            int finantialYear = 0;
            // Example: start month July, today March 2025, Year "2025" gives 2024.
            if (DateTime.Now.Month < AttendanceYearStartOn.Month)
            {
                if (DateTime.Now.Year <= Convert.ToInt32(Year))
                {
                    finantialYear = Convert.ToInt32(Year) - 1;
                }
                else
                {
                    finantialYear = Convert.ToInt32(Year);
                }
            }
            else
            {
                finantialYear = Convert.ToInt32(Year);
            }
            string sqlCommandText = "SELECT LeaveBalance FROM EmployeesLeavesBalance where EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + "  and LeaveYear=" + finantialYear;
            return eTime_ExecuteScalarDouble(sqlCommandText);
        }
        /// <summary>
        /// Uses Year exactly as given, with no leave-year shift, for callers that already hold the
        /// leave year.
        /// </summary>
        public double getemployeeLeaveBalanceByLeaveTypeIdEmployeeId_LeaveEncashment(string EmployeeId, string LeaveTypeId, string Year)
        {
            string sqlCommandText = "SELECT LeaveBalance FROM EmployeesLeavesBalance where EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + "  and LeaveYear=" + Year;
            return eTime_ExecuteScalarDouble(sqlCommandText);
        }

        /// <summary>
        /// Derives the leave year from the attendance date instead of today. Example with start
        /// month April: 2024-02-10 gives 2023 and 2024-04-01 gives 2024. A January start month
        /// never shifts.
        /// </summary>
        public double getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(string EmployeeId, string LeaveTypeId, DateTime AttendanceDate, string AccountName = "")
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            DateTime AttendanceYearStartOn = Convert.ToDateTime(objSettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));
            int finantialYear = AttendanceDate.Year;
            if (AttendanceYearStartOn.Month != 1)
            {
                if (AttendanceYearStartOn.Month > Convert.ToDateTime(AttendanceDate).Month)
                {
                    finantialYear = Convert.ToInt32(finantialYear) - 1;
                }
            }
            string sqlCommandText = "SELECT LeaveBalance FROM EmployeesLeavesBalance where EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + "  and LeaveYear=" + finantialYear;
            return eTime_ExecuteScalarDouble(sqlCommandText);
        }

        /// <summary>
        /// Returns how many balance rows exist for the employee, type and unshifted year, as a
        /// double; 0 means no row.
        /// </summary>
        public double getemployeeLeaveCountByLeaveTypeIdEmployeeId(string EmployeeId, string LeaveTypeId, string Year)
        {
            string sqlCommandText = "SELECT count(*) FROM EmployeesLeavesBalance where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveYear=" + Year;
            return eTime_ExecuteScalarDouble(sqlCommandText);
        }

        /// <summary>
        /// Counts leave entries still in 'Applied' status dated today or earlier. EmployeeIds is a
        /// comma-separated list placed inside IN(...), so it must not be empty. The #...# form is
        /// the date literal used throughout this layer.
        /// </summary>
        public long GetReportingEmployeesAppliedLeaveCount(string EmployeeIds, string FilterExpression)
        {
            string sqlCommandText = "SELECT count(*) from EmployeeLeaveEntries where EmployeeId in(" + EmployeeIds + ") and LeaveDate<=#" + DateTime.Now.ToString("yyyy-MM-dd") + "# and LeaveApplicationStatus='Applied'";
            // An empty FilterExpression adds no condition; anything else is ANDed as raw SQL.
            if (FilterExpression != "")
            {
                sqlCommandText = sqlCommandText + " and " + FilterExpression;
            }
            return eTime_ExecuteScalarLong(sqlCommandText);
        }

        /// <summary>
        /// Same count as above for special (OD) entries, with no extra filter.
        /// </summary>
        public long GetReportingEmployeesAppliedODCount(string EmployeeIds)
        {
            string sqlCommandText = "SELECT count(*) from EmployeeSpecialEntries where EmployeeId in(" + EmployeeIds + ") and SpecialEntryDate<=#" + DateTime.Now.ToString("yyyy-MM-dd") + "# and ODApplicationStatus='Applied'";
            return eTime_ExecuteScalarLong(sqlCommandText);
        }
        /// <summary>
        /// Returns the LeaveLapse of the first active row as text; both a missing row and a NULL
        /// column give "0". Year is used as given.
        /// </summary>
        public string getemployeeLeaveLapseByLeaveTypeId(string EmployeeCode, string LeaveTypeId, string Year)
        {
            string LeaveLapse = "0";
            string sqlCommandText = "SELECT LeaveTypeId, LeaveLapse, EmployeeLeaveBalanceId, Employees.EmployeeId, EmployeeCode, EmployeeName " +
" FROM EmployeesLeavesBalance INNER JOIN Employees ON EmployeesLeavesBalance.EmployeeId = Employees.EmployeeId where LeaveTypeId=" + LeaveTypeId + " and EmployeeCode='" + EmployeeCode + "' and LeaveYear=" + Year + " and RecordStatus=" + "1 " + "";
            DataTable dt = eTime_ReturnDataTable(sqlCommandText);
            if (dt.Rows.Count > 0)
            {
                
                LeaveLapse = dt.Rows[0]["LeaveLapse"]==DBNull.Value? "0" : Convert.ToString(dt.Rows[0]["LeaveLapse"]);
            }
            dt.Dispose();
            return LeaveLapse;
        }
        /// <summary>
        /// Sets or adds an imported balance for the active employee with this code. When no active
        /// employee matches, nothing is written, but the log line is still written with an empty
        /// EmployeeId.
        /// </summary>
        public void ImportEmployeeLeaveBalance(string EmployeeCode, string LeaveTypeId, double LeaveBalance, string Year, bool IsOverride = false,bool IsUpdateLeaveManualentry=true)
        {
            string EmployeeId = "";
            string sqlCommandText = "SELECT EmployeeId from Employees where EmployeeCode='" + EmployeeCode.Replace("'", "''") + "'  and RecordStatus=" + "1";
            object EmployeeIdObj = eTime_ExecuteScalar(sqlCommandText);
            // The leave type's effective date is read before the employee check, so a failed
            // conversion here stops the import before any write.
            sqlCommandText = "SELECT LeaveTypeEffFrom from LeaveTypes where LeaveTypeId=" + LeaveTypeId + "  and RecordStatus=" + "1";
            DateTime LeaveTypeEffFrom = Convert.ToDateTime(eTime_ExecuteScalar(sqlCommandText));
            if (EmployeeIdObj != null)
            {
                EmployeeId = EmployeeIdObj.ToString();

                sqlCommandText = "select count(*) from EmployeesLeavesBalance where EmployeeId = " + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and LeaveYear=" + Year;
                // A count of zero means this is the first balance for the employee, type and year.
                // The row is inserted with LeaveLapse 0 and the full amount is recorded as
                // credited.
                if (Convert.ToInt16(eTime_ExecuteScalar(sqlCommandText)) == 0)
                {
                    sqlCommandText = "Insert into   EmployeesLeavesBalance (EmployeeId,LeaveTypeId,LeaveBalance,LeaveYear,LeaveLapse)values('" + EmployeeId + "','" + LeaveTypeId + "','" + LeaveBalance.ToString() + "'," + Year + ",0)";
                    eTime_ExecuteNonQuery(sqlCommandText);
                    // CreditedCycle is fixed at 1900-01-01 for imported credits, which keeps them
                    // apart from dated credit cycles; LeaveAllotYear carries the year.
                    sqlCommandText = "Insert into   EmployeeLeaveCreditHistory (EmployeeId,LeaveTypeId,CreditedDate,CreditedCycle,Credited,LeaveAllotYear)values('" + EmployeeId + "','" + LeaveTypeId + "',#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,#1900-01-01#," + LeaveBalance.ToString() + "," + Year + ")";
                    eTime_ExecuteNonQuery(sqlCommandText);
                }
                else
                {
                    // IsOverride replaces the stored balance; otherwise the imported value is
                    // added. Example: stored 5, import 3 gives 3 with override and 8 without.
                    if (IsOverride)
                    {
                        sqlCommandText = "Update EmployeesLeavesBalance set LeaveBalance=" + LeaveBalance.ToString() + " where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveYear=" + Year;
                        eTime_ExecuteNonQuery(sqlCommandText);
                    }
                    else
                    {
                        sqlCommandText = "Update EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + LeaveBalance.ToString() + " where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveYear=" + Year;
                    }
                    eTime_ExecuteNonQuery(sqlCommandText);
                    // In both cases the history row stores the imported amount, not the resulting
                    // balance.
                    sqlCommandText = "Insert into   EmployeeLeaveCreditHistory (EmployeeId,LeaveTypeId,CreditedDate,CreditedCycle,Credited,LeaveAllotYear)values('" + EmployeeId + "','" + LeaveTypeId + "',#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,#1900-01-01#," + LeaveBalance.ToString() + "," + Year + ")";
                    eTime_ExecuteNonQuery(sqlCommandText);
                }
                // The year's manual-entry row, keyed on CreditedCycle Year-01-01, is deleted
                // first, so a re-import leaves one row instead of duplicates.
                if (IsUpdateLeaveManualentry)
                {
                    sqlCommandText = "Delete from   EmployeeLeaveManualEntry  where EmployeeId = " + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and CreditedCycle=#" + Year + "-01-01#";
                    eTime_ExecuteNonQuery(sqlCommandText);
                    sqlCommandText = "Insert into   EmployeeLeaveManualEntry(EmployeeId,LeaveTypeId,CreditedDate,CreditedCycle,Credited,Remarks,LeaveManualYear)values('" + EmployeeId + "','" + LeaveTypeId + "',#" + DateTime.Now.ToString("yyyy-MM-dd") + "#,#" + Year + "-01-01#," + LeaveBalance.ToString() + ",'Imported From Excel'," + Year + ")";
                    eTime_ExecuteNonQuery(sqlCommandText);
                }
            }
            objLoggingManagement.InserLog(" ImportEmployeeLeaveBalance for EmployeeId" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and LeaveBalance=" + LeaveBalance.ToString() + " and Year=" + Year, EmployeeId, "0");
        }

        /// <summary>
        /// Same flow as the code-based import, but it takes EmployeeId directly, skips any
        /// RecordStatus check and writes no log.
        /// </summary>
        public void ImportEmployeeLeaveBalanceByEmployeeId(string EmployeeId, string LeaveTypeId, double LeaveBalance, string Year, bool IsOverride = false, bool IsUpdateLeaveManualentry = true)
        {
            string sqlCommandText = "select count(*) from EmployeesLeavesBalance where EmployeeId = " + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and LeaveYear=" + Year;
            if (Convert.ToInt16(eTime_ExecuteScalar(sqlCommandText)) == 0)
            {
                sqlCommandText = "Insert into   EmployeesLeavesBalance (EmployeeId,LeaveTypeId,LeaveBalance,LeaveYear,LeaveLapse)values('" + EmployeeId + "','" + LeaveTypeId + "','" + LeaveBalance.ToString() + "'," + Year + ",0)";
                eTime_ExecuteNonQuery(sqlCommandText);
                // LeaveAllotYear is left out here, so these history rows have no allot year.
                sqlCommandText = "Insert into   EmployeeLeaveCreditHistory (EmployeeId,LeaveTypeId,CreditedDate,CreditedCycle,Credited)values('" + EmployeeId + "','" + LeaveTypeId + "',#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,#1900-01-01#," + LeaveBalance.ToString() + ")";
                eTime_ExecuteNonQuery(sqlCommandText);
            }
            else
            {
                // Override deletes and re-inserts the row instead of updating it, so LeaveLapse
                // returns to 0 and any other columns take their insert defaults.
                if (IsOverride)
                {

                    sqlCommandText = "Delete from EmployeesLeavesBalance  where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveYear=" + Year;
                    eTime_ExecuteNonQuery(sqlCommandText);
                    sqlCommandText = "Insert into   EmployeesLeavesBalance (EmployeeId,LeaveTypeId,LeaveBalance,LeaveYear,LeaveLapse)values('" + EmployeeId + "','" + LeaveTypeId + "','" + LeaveBalance.ToString() + "'," + Year + ",0)";
                    eTime_ExecuteNonQuery(sqlCommandText);
                }
                else
                {
                    sqlCommandText = "Update EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + LeaveBalance.ToString() + " where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveYear=" + Year;
                    eTime_ExecuteNonQuery(sqlCommandText);
                }
                sqlCommandText = "Insert into   EmployeeLeaveCreditHistory (EmployeeId,LeaveTypeId,CreditedDate,CreditedCycle,Credited)values('" + EmployeeId + "','" + LeaveTypeId + "',#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,#1900-01-01#," + LeaveBalance.ToString() + ")";
                eTime_ExecuteNonQuery(sqlCommandText);
            }
            if(IsUpdateLeaveManualentry)
            {
                // Old manual rows are matched here by LeaveManualYear rather than by
                // CreditedCycle.
                sqlCommandText = "Delete from   EmployeeLeaveManualEntry  where EmployeeId = " + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and LeaveManualYear=" + Year;
                eTime_ExecuteNonQuery(sqlCommandText);
                sqlCommandText = "Insert into   EmployeeLeaveManualEntry(EmployeeId,LeaveTypeId,CreditedDate,CreditedCycle,Credited,Remarks,LeaveManualYear)values('" + EmployeeId + "','" + LeaveTypeId + "',#" + DateTime.Now.ToString("yyyy-MM-dd") + "#,#" + Year + "-01-01#," + LeaveBalance.ToString() + ",'Imported From Excel'," + Year + ")";
                eTime_ExecuteNonQuery(sqlCommandText);
            }
        }

        /// <summary>
        /// Writes a carried-forward closing balance for the active employee with this code,
        /// replacing the Year balance when IsOverride is set or adding to it otherwise. Unlike the
        /// imports it adds no credit-history row. The manual entry uses the caller's CreditedCycle
        /// and the remark 'Previous Year Closing Balance'.
        /// </summary>
        public void CarryForwardEmployeeLeaveBalance(string EmployeeCode, string LeaveTypeId, double LeaveBalance, string Year, string CreditedCycle, bool IsOverride)
        {
            string EmployeeId = "";
            string sqlCommandText = "SELECT EmployeeId from Employees where EmployeeCode='" + EmployeeCode + "'  and RecordStatus=" + "1";
            object EmployeeIdObj = eTime_ExecuteScalar(sqlCommandText);
            sqlCommandText = "SELECT LeaveTypeEffFrom from LeaveTypes where LeaveTypeId=" + LeaveTypeId + "  and RecordStatus=" + "1";
            DateTime LeaveTypeEffFrom = Convert.ToDateTime(eTime_ExecuteScalar(sqlCommandText));
            if (EmployeeIdObj != null)
            {
                EmployeeId = EmployeeIdObj.ToString();

                sqlCommandText = "select count(*) from EmployeesLeavesBalance where EmployeeId = " + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and LeaveYear=" + Year;
                if (Convert.ToInt16(eTime_ExecuteScalar(sqlCommandText)) == 0)
                {
                    sqlCommandText = "Insert into   EmployeesLeavesBalance (EmployeeId,LeaveTypeId,LeaveBalance,LeaveYear,LeaveLapse)values('" + EmployeeId + "','" + LeaveTypeId + "','" + LeaveBalance.ToString() + "'," + Year + ",0)";
                    eTime_ExecuteNonQuery(sqlCommandText);
                }
                else
                {
                    if (IsOverride)
                    {
                        sqlCommandText = "Update EmployeesLeavesBalance set LeaveBalance=" + LeaveBalance.ToString() + " where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveYear=" + Year;
                        
                    }
                    else
                    {
                        sqlCommandText = "Update EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + LeaveBalance.ToString() + " where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveYear=" + Year;
                    }
                    eTime_ExecuteNonQuery(sqlCommandText);
                }
                // Deleting the cycle's manual row before inserting keeps one carry-forward row per
                // employee, type and cycle when this runs again.
                sqlCommandText = "Delete from   EmployeeLeaveManualEntry  where EmployeeId = " + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and CreditedCycle=#" + CreditedCycle + "#";
                eTime_ExecuteNonQuery(sqlCommandText);
                sqlCommandText = "Insert into   EmployeeLeaveManualEntry(EmployeeId,LeaveTypeId,CreditedDate,CreditedCycle,Credited,Remarks,LeaveManualYear)values('" + EmployeeId + "','" + LeaveTypeId + "',#" + DateTime.Now.ToString("yyyy-MM-dd") + "#,#" + CreditedCycle + "#," + LeaveBalance.ToString() + ",'Previous Year Closing Balance'," + Year + ")";
                eTime_ExecuteNonQuery(sqlCommandText);
            }
            // This log line is written even when no employee was found.
            objLoggingManagement.InserLog(" CarryForwardEmployeeLeaveBalance for EmployeeId" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and LeaveBalance -" + LeaveBalance.ToString(), EmployeeId, "0");
        }
        /// <summary>
        /// Auto-credits one cycle's leave, at most once per employee, type, cycle and leave year.
        /// Returns without writing when auto credit is off for AccountName or the leave type is
        /// earned leave.
        /// </summary>
        public void CreditEmployeeLeaveBalanceByEmployeeId(string EmployeeId, string LeaveTypeId, double LeaveBalance, string Year1, string AutoAllotedOn,string CreditedCycle,string AccountName="")
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            if (!objSettingsDAL.IsAutoCreditLeave(AccountName))
                return;
            DateTime AttendanceYearStartOn = Convert.ToDateTime(objSettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", AccountName));

           // Any call before the start month moves Year1 back one year, with no check against the
           // current year. Example: start April, today January 2025, Year1 "2025" gives "2024".
           if( AttendanceYearStartOn.Month != 1)
            {
                if (DateTime.Now.Month < AttendanceYearStartOn.Month)
                {
                    Year1 = (Convert.ToInt16(Year1) - 1).ToString();
                }
            }
            LeaveTypeDAL objLeaveTypeDal = new LeaveTypeDAL();
            if (Convert.ToBoolean(objLeaveTypeDal.GetLeaveTypeDetails(Convert.ToInt32(LeaveTypeId), AccountName).IsEarnedLeave))
                return;

            // When OveEmpLeavesBalance returns a value for this cycle, that stored amount replaces
            // the passed LeaveBalance.
            string sqlCommandText1 = "select LeaveBalance from OveEmpLeavesBalance where EmployeeId = " + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and CreditedCycle=#" + CreditedCycle + "#";
            object result = eTime_ExecuteScalar(sqlCommandText1, AccountName);
            if(result!=null) {
                LeaveBalance = Convert.ToDouble(result);
            }
            WriteLog("LeaveTypeId " + LeaveTypeId + " and CreditedCycle " + CreditedCycle + " and LeaveBalance " + LeaveBalance.ToString());
            // The cycle counts as already credited if a history row holds it with no
            // LeaveAllotYear or, failing that, with LeaveAllotYear equal to Year1; either match
            // stops the credit.
            sqlCommandText1 = "select count(*) from EmployeeLeaveCreditHistory where EmployeeId = " + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and CreditedCycle=#" + CreditedCycle + "# and LeaveAllotYear is null";
            Int16 creditedleavecount = Convert.ToInt16(eTime_ExecuteScalar(sqlCommandText1, AccountName));
            if (creditedleavecount == 0)
            {
                sqlCommandText1 = "select count(*) from EmployeeLeaveCreditHistory where EmployeeId = " + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and CreditedCycle=#" + CreditedCycle + "# and LeaveAllotYear=" + Year1;
                creditedleavecount = Convert.ToInt16(eTime_ExecuteScalar(sqlCommandText1, AccountName));
            }
            if (creditedleavecount == 0)
            {
                WriteLog("Crediting the Leave LeaveTypeId " + LeaveTypeId + " and CreditedCycle " + CreditedCycle + " and LeaveBalance " + LeaveBalance.ToString() + " and year=" + Year1);
                // The balance row for Year1 is inserted or increased. The history row written next
                // carries both the cycle and the year, so the checks above catch a second call.
                sqlCommandText1 = "select count(*) from EmployeesLeavesBalance where EmployeeId = " + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and LeaveYear=" + Year1;
                creditedleavecount = Convert.ToInt16(eTime_ExecuteScalar(sqlCommandText1, AccountName));
                if (creditedleavecount == 0)
                {
                    sqlCommandText1 = "Insert into   EmployeesLeavesBalance (EmployeeId,LeaveTypeId,LeaveBalance,LeaveYear,LeaveLapse)values('" + EmployeeId + "','" + LeaveTypeId + "','" + LeaveBalance.ToString() + "'," + Year1 + ",0)";
                    eTime_ExecuteNonQuery(sqlCommandText1, AccountName);
                }
                else
                {
                    sqlCommandText1 = "Update EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + LeaveBalance.ToString() + " where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveYear=" + Year1;
                    eTime_ExecuteNonQuery(sqlCommandText1, AccountName);
                }
                sqlCommandText1 = "Insert into   EmployeeLeaveCreditHistory (EmployeeId,LeaveTypeId,CreditedDate,CreditedCycle,Credited,LeaveAllotYear)values('" + EmployeeId + "','" + LeaveTypeId + "',#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,#" + CreditedCycle + "#," + LeaveBalance.ToString() + "," + Year1 + ")";
                eTime_ExecuteNonQuery(sqlCommandText1, AccountName);
                // EmpAutoLeaveAllotHistory keeps one row per employee and type, holding the latest
                // auto-allot date and year; the row is inserted the first time and overwritten
                // after that.
                sqlCommandText1= "select count(*) from EmpAutoLeaveAllotHistory where EmployeeId = " + EmployeeId + " and LeaveTypeId=" + LeaveTypeId;
                creditedleavecount = Convert.ToInt16(eTime_ExecuteScalar(sqlCommandText1, AccountName));
                if (creditedleavecount == 0)
                {
                    sqlCommandText1 = "Insert into   EmpAutoLeaveAllotHistory (EmployeeId,LeaveTypeId,AutoAllotedOn,LeaveAutoAllotYear)values('" + EmployeeId + "','" + LeaveTypeId + "',#" + AutoAllotedOn + "#," + Year1 + ")";
                    eTime_ExecuteNonQuery(sqlCommandText1, AccountName);
                }
                else
                { 
                  sqlCommandText1 = "Update  EmpAutoLeaveAllotHistory set AutoAllotedOn=#" + AutoAllotedOn + "#,LeaveAutoAllotYear=" + Year1 + " where EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId;
                    eTime_ExecuteNonQuery(sqlCommandText1, AccountName);
                }
            }
        }
        
        /// <summary>
        /// Overwrites the Year balance of the employee with this code, with no RecordStatus filter,
        /// no history row and no year shift. The lookup result goes to ToString with no null check,
        /// so the code must exist. If no balance row exists, the update changes nothing.
        /// </summary>
        public void UpdateEmployeeLeaveBalance(string EmployeeCode, string LeaveTypeId, double LeaveBalance, string Year)
        {
            string EmployeeId = "";
            string sqlCommandText = "SELECT EmployeeId from Employees where EmployeeCode='" + EmployeeCode + "'";
            EmployeeId = eTime_ExecuteScalar(sqlCommandText).ToString();
            sqlCommandText = "Update EmployeesLeavesBalance set LeaveBalance=" + LeaveBalance.ToString() + " where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveYear=" + Year;
            eTime_ExecuteNonQuery(sqlCommandText);
        }

        /// <summary>
        /// Sets the same balance for every employee holding this leave type in Year and clears
        /// IsLeaveCarryForwarded on each of those rows.
        /// </summary>
        public void UpdateLeaveBalanceByLeaveTypeId(string LeaveTypeId, double LeaveBalance, string Year)
        {
            string sqlCommandText = "Update EmployeesLeavesBalance set LeaveBalance=" + LeaveBalance.ToString()+",IsLeaveCarryForwarded=0 where LeaveTypeId=" + LeaveTypeId  + " and LeaveYear=" + Year;
              eTime_ExecuteNonQuery(sqlCommandText);
        }
        /// <summary>
        /// Sets an absolute balance for each id in a comma-separated list and inserts rows that are
        /// missing. For each employee it also records a credit-history row and an 'Edit Leave
        /// Balance' manual-entry row.
        /// </summary>
        public void UpdateEmployeeLeaveBalanceByEmployeeIds(string EmployeeIds, string LeaveTypeId, double LeaveBalance, string Year)
        {
            string sqlCommandText = "";

            SettingsDAL objSettingsDAL = new SettingsDAL();
            string AttendanceYearStartOnSetting = objSettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", "");
            // A blank setting falls back to January, which turns off the shift below.
            DateTime AttendanceYearStartOn = string.IsNullOrWhiteSpace(AttendanceYearStartOnSetting) ? DateTime.Parse("1900-01-01") : Convert.ToDateTime(AttendanceYearStartOnSetting);
            // Shifts only when the year does not start in January, today is before the start
            // month, and Year is not earlier than the current year. Example: start April, today
            // March 2025, Year "2025" gives "2024".
            if (AttendanceYearStartOn.Month > 1)
            {
                if (DateTime.Now.Month < AttendanceYearStartOn.Month)
                {
                    if (DateTime.Now.Year <= Convert.ToInt32(Year))
                    {
                        Year = (Convert.ToInt32(Year) - 1).ToString();
                    }
                }
            }

            
            // Each id gets its own existence check, so a row is inserted only for an employee that
            // lacks one.
            foreach (string EmployeeId in EmployeeIds.Split(','))
            {
                sqlCommandText = "Select Count(*) From EmployeesLeavesBalance where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveYear=" + Year;
                if (Convert.ToInt16(eTime_ExecuteScalar(sqlCommandText)) > 0)
                {                    
                    sqlCommandText = "Update EmployeesLeavesBalance set LeaveBalance=" + LeaveBalance.ToString() + " where LeaveTypeId in (" + LeaveTypeId + ") and EmployeeId in (" + EmployeeId + ") and LeaveYear=" + Year;                    
                    eTime_ExecuteNonQuery(sqlCommandText);
                }
                else
                {
                    // New rows here omit LeaveLapse, unlike the other insert paths, which set it
                    // to 0.
                    sqlCommandText = "Insert Into EmployeesLeavesBalance(EmployeeId,LeaveTypeId,LeaveBalance,LeaveYear) values(" + EmployeeId + "," + LeaveTypeId + "," + LeaveBalance.ToString() + "," + Year + ")";                    
                    eTime_ExecuteNonQuery(sqlCommandText);
                }
                sqlCommandText = "Insert into   EmployeeLeaveCreditHistory (EmployeeId,LeaveTypeId,CreditedDate,CreditedCycle,Credited,LeaveAllotYear)values('" + EmployeeId + "','" + LeaveTypeId + "',#" + DateTime.Now.ToString("yyyy-MM-dd") + "#,#" + Year + "-01-01#," + LeaveBalance.ToString() + "," + Year + ")";
                eTime_ExecuteNonQuery(sqlCommandText);
                // No earlier manual rows are removed, so each call adds another 'Edit Leave
                // Balance' row for the year.
                sqlCommandText = "Insert into   EmployeeLeaveManualEntry(EmployeeId,LeaveTypeId,CreditedDate,CreditedCycle,Credited,Remarks,LeaveManualYear)values('" + EmployeeId + "','" + LeaveTypeId + "',#" + DateTime.Now.ToString("yyyy-MM-dd") + "#,#" + Year + "-01-01#," + LeaveBalance.ToString() + ",'Edit Leave Balance'," + Year + ")";
                eTime_ExecuteNonQuery(sqlCommandText);
            }
        }
       
        /// <summary>
        /// Applies a year-end lapse for the employee with this code. When a Year row exists,
        /// LeaveLapse is subtracted from the balance, stored as LeaveLapse, and
        /// IsLeaveCarryForwarded is set to 1. Example: balance 12 and lapse 4 give balance 8 and
        /// LeaveLapse 4. LeaveBalance is used only when no row exists, as the new balance. No
        /// history row is written.
        /// </summary>
        public void DeductEmployeeLeaveBalance(string EmployeeCode, string LeaveTypeId, string LeaveBalance, double LeaveLapse, string Year)
        {
            string EmployeeId = "";
            string sqlCommandText = "SELECT EmployeeId from Employees where EmployeeCode='" + EmployeeCode + "'";
            EmployeeId = eTime_ExecuteScalar(sqlCommandText).ToString();
            sqlCommandText = "select count(*) from EmployeesLeavesBalance where EmployeeId = " + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and LeaveYear=" + Year;
            if (Convert.ToInt16(eTime_ExecuteScalar(sqlCommandText)) == 0)
            {
                sqlCommandText = "Insert into   EmployeesLeavesBalance (EmployeeId,LeaveTypeId,LeaveBalance,LeaveYear,LeaveLapse)values('" + EmployeeId + "','" + LeaveTypeId + "','" + LeaveBalance + "'," + Year + ",0)";
                eTime_ExecuteNonQuery(sqlCommandText);
            }
            else
            {
                sqlCommandText = "Update EmployeesLeavesBalance set LeaveBalance=LeaveBalance-" + LeaveLapse.ToString() + ",LeaveLapse=" + LeaveLapse.ToString() + ",IsLeaveCarryForwarded=1 where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveYear=" + Year;
                eTime_ExecuteNonQuery(sqlCommandText);
            }
        }

        /// <summary>
        /// Sets the Year balance to 0, without creating a missing row, and logs a zero credit whose
        /// CreditedCycle is the current timestamp.
        /// </summary>
        public void ZeroEmployeeLeaveBalance(string EmployeeId, string LeaveTypeId, string Year)
        {            
            string sqlCommandText = "Update EmployeesLeavesBalance set LeaveBalance=0 where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveYear=" + Year;
            eTime_ExecuteNonQuery(sqlCommandText);

            sqlCommandText = "Insert into   EmployeeLeaveCreditHistory (EmployeeId,LeaveTypeId,CreditedDate,CreditedCycle,Credited,LeaveAllotYear)values('" + EmployeeId + "','" + LeaveTypeId + "',#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,0,"+Year+")";
            eTime_ExecuteNonQuery(sqlCommandText);

        }
        /// <summary>
        /// Deducts LeaveBalance from the leave-year balance and records a negative credit tagged
        /// with DeductFunctioName. Year is shifted the same way as in the auto-credit path.
        /// </summary>
        public void DeductEmployeeLeaveBalance(string EmployeeId, string LeaveTypeId, string LeaveBalance,  string Year, string DeductFunctioName,string AccountName="")
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            DateTime AttendanceYearStartOn = Convert.ToDateTime(objSettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", AccountName));
            if (AttendanceYearStartOn.Month != 1)
            {
                if (DateTime.Now.Month < AttendanceYearStartOn.Month)
                {
                    Year = (Convert.ToInt16(Year) - 1).ToString();
                }
            }
            string sqlCommandText = "select count(*) from EmployeesLeavesBalance where EmployeeId = " + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and LeaveYear=" + Year;
            // With no existing row, the inserted row holds the negated amount, so "1.5" becomes
            // -1.5 and a deduction before any credit leaves a negative balance.
            if (Convert.ToInt16(eTime_ExecuteScalar(sqlCommandText, AccountName)) == 0)
            {
                sqlCommandText = "Insert into   EmployeesLeavesBalance (EmployeeId,LeaveTypeId,LeaveBalance,LeaveYear,LeaveLapse)values('" + EmployeeId + "','" + LeaveTypeId + "','-" + LeaveBalance + "'," + Year + ",0)";
                eTime_ExecuteNonQuery(sqlCommandText, AccountName);
            }
            else
            {
                sqlCommandText = "Update EmployeesLeavesBalance set LeaveBalance=LeaveBalance-" + LeaveBalance + " where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveYear=" + Year;
                eTime_ExecuteNonQuery(sqlCommandText, AccountName);
            }
                // The history row stores the amount with a leading minus and uses the current
                // timestamp as both the credited date and the cycle.
                sqlCommandText = "Insert into   EmployeeLeaveCreditHistory (EmployeeId,LeaveTypeId,CreditedDate,CreditedCycle,Credited,LeaveAllotYear,DeductFunctioName)values('" + EmployeeId + "','" + LeaveTypeId + "',#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,-" + LeaveBalance.ToString() + "," + Year + ",'" + DeductFunctioName + "')";
            eTime_ExecuteNonQuery(sqlCommandText, AccountName);
            
        }

        /// <summary>
        /// Writes the IsBackgroundLeaveRunning flag to every MasterSettings row, since the update
        /// has no WHERE clause; the value is inserted as given.
        /// </summary>
        public void UpdateIsBackgroundLeaveRunning(string IsBackgroundLeaveRunning)
        {
            string sqlCommandText = "Update MasterSettings set IsBackgroundLeaveRunning=" + IsBackgroundLeaveRunning;
            eTime_ExecuteNonQuery(sqlCommandText);
        }
    }
}
