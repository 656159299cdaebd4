/*
 * Data access for employee master data: employment statuses, location, designation, department and
 * company lookups that create missing rows, capacity and expiry reads from MasterSettings, a
 * per-leave-type rebuild of an employee's leave balances, reporting-manager links, and a
 * row-by-row CSV employee import. Every query is built as a SQL string. Text values go through
 * EscapeSqlValue, and numeric ids go through SqlNumber, which throws before any SQL runs when an
 * id is not an integer. Most changes are followed by an audit entry through objLoggingManagement.
 * The import hands each parsed row to ImportEmployee. The leave rebuild reads SettingsDAL and
 * writes through EmployeeLeaveEntryDAL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using eTimeMate;
using ralroNor.ClassObj;
using System.Data.OleDb;
using System.Globalization;
using System.IO;


namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : DatabaseGlobal
    {
        /// <summary>
        /// Turns an id string into a canonical integer literal for SQL concatenation. For example,
        /// " 42" and "+042" both become "42", while "4.2" or "abc" throws FormatException and a
        /// value beyond the Int64 range throws OverflowException. A null string converts to 0, so
        /// it yields "0".
        /// </summary>
        private static string SqlNumber(string value)
        {
            return Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Renames a status by replacing it rather than updating it. The old status row is deleted,
        /// every employee holding the old status is moved to the new one, and then the new status
        /// row is inserted. If Status equals OldStatus, the row is deleted and inserted again, so
        /// exactly one row remains. Each of the three steps is logged separately.
        /// </summary>
        public void AddEmploymentStatus(string Status, string OldStatus)
        {
            string Strsql = "Delete from EmploymentStatus where Status='" + EscapeSqlValue(OldStatus) + "'";
            eTime_ExecuteNonQuery(Strsql, "");
            objLoggingManagement.InserLog(" Delete EmploymentStatus From  OldStatus -" + OldStatus + " To  NewStatus " + Status, "0", "0");
            Strsql = "Update Employees set Status='" + EscapeSqlValue(Status) + "' where Status='" + EscapeSqlValue(OldStatus) + "'";
            eTime_ExecuteNonQuery(Strsql, "");
            objLoggingManagement.InserLog(" Update Employees From  OldStatus -" + OldStatus + " To  NewStatus " + Status, "0", "0");
            Strsql = "Insert into EmploymentStatus(Status)values('" + EscapeSqlValue(Status) + "')";
            eTime_ExecuteNonQuery(Strsql, "");
            objLoggingManagement.InserLog(" Added EmploymentStatus  Status -" + Status, "0", "0");
        }
        /// <summary>
        /// Refuses to delete while any employee still holds the status. In both cases it returns a
        /// message string instead of throwing, so callers show the returned text.
        /// </summary>
        public string DeleteEmploymentStatus(string Status)
        {
            string Strsql = "Select Count(*) from Employees where Status='" + EscapeSqlValue(Status) + "'";
            if (Convert.ToInt64(eTime_ExecuteScalar(Strsql, "")) > 0)
            {
                return "Employee is already exists with that status, you cannot delete it.";
            }
            Strsql = "Delete from EmploymentStatus where Status='" + EscapeSqlValue(Status) + "'";
            eTime_ExecuteNonQuery(Strsql, "");
            objLoggingManagement.InserLog(" Deleted EmploymentStatus  -" + Status, "0", "0");
            return "EmploymentStatus Deleted Successfully.";
        }

        #region Employee Importing
        /// <summary>
        /// Find-or-create for a location code and a designation name; a blank argument is skipped.
        /// The returned id is the designation's id whenever a designation is given, because it
        /// overwrites the location's id. It is the location's id only when the designation is
        /// blank, and 0 when both are blank.
        /// </summary>
        public int AddLocationDesignation(string Location, string Designation)
        {
            int cnt = 0;
            int cnt2 = 0;
            string strSql = "";
            int Id = 0;
            if (!string.IsNullOrWhiteSpace(Location))
            {
                // The count comes back as an object and is converted only when it is non-null, so
                // a null result counts as 0 and leads to an insert.
                strSql = "select count(*) from Locations where LocationCode='" + EscapeSqlValue(Location) + "'";
                object obj = eTime_ExecuteScalar(strSql, "");
                if (obj != null)
                {
                    cnt = Convert.ToInt16(obj);
                }
                if (cnt == 0)
                {
                    // The location code doubles as its name, and new locations are created active
                    // (IsActive 1).
                    strSql = "insert into Locations(LOCATIONNAME,LOCATIONCODE,IsActive) values('" + EscapeSqlValue(Location) + "','" + EscapeSqlValue(Location) + "',1)";
                    eTime_ExecuteNonQuery(strSql, "");
                    objLoggingManagement.InserLog(" Added Locations  -" + Location, "0", "0");
                }
                strSql = "select LocationId from Locations where LocationCode='" + EscapeSqlValue(Location) + "'";
                Id = eTime_ExecuteScalarInt(strSql, "");
            }

            if (!string.IsNullOrWhiteSpace(Designation))
            {
                strSql = "select count(*) from Designations where DesignationsName='" + EscapeSqlValue(Designation) + "'";
                object obj = eTime_ExecuteScalar(strSql, "");
                if (obj != null)
                {
                    cnt2 = Convert.ToInt16(obj);
                }

                if (cnt2 == 0)
                {
                    // The name doubles as the code, and both notice-period flags start at 0.
                    strSql = "insert into Designations(DESIGNATIONSNAME,DESIGNATIONCODE,NORMALNOTICEPERIODREQUIRED,PROBATIONNOTICEPERIODREQUIRED) values('" + EscapeSqlValue(Designation) + "','" + EscapeSqlValue(Designation) + "',0,0)";
                    eTime_ExecuteNonQuery(strSql, "");
                    objLoggingManagement.InserLog(" Added Designations  -" + Designation, "0", "0");
                }
                strSql = "select DesignationId from Designations where DesignationsName='" + EscapeSqlValue(Designation) + "'";
                Id = eTime_ExecuteScalarInt(strSql, "");
            }

            return Id;
        }
        /// <summary>
        /// Looks a department up by its short name, and a result of 0 is treated as not found. In
        /// that case the department is inserted with the same text as both full and short name and
        /// an empty description. The same select then runs again to read the new id.
        /// </summary>
        public int CheckDepartment(string DepartmentSName)
        {
            string sql = "Select DepartmentId from Departments where DepartmentSName='" + EscapeSqlValue(DepartmentSName) + "'";
            int DepartmentId = eTime_ExecuteScalarInt(sql, "");
            if (Convert.ToInt16(DepartmentId) == 0)
            {
                string insertSql = "Insert into Departments(Description,DepartmentFName,DepartmentSName,RecordStatus) Values('','" + EscapeSqlValue(DepartmentSName) + "','" + EscapeSqlValue(DepartmentSName) + "',1)";
                eTime_ExecuteNonQuery(insertSql, "");
                DepartmentId = Convert.ToInt16(eTime_ExecuteScalar(sql, ""));
            }
            return DepartmentId;
        }
        /// <summary>
        /// Same find-or-create pattern as CheckDepartment, for companies. A new company gets blank
        /// address, mail and website, RecordStatus 1 and ZoneId 1.
        /// </summary>
        public int CheckCompany(string CompanySName)
        {
            string sql = "Select CompanyId from Companies where CompanySName='" + EscapeSqlValue(CompanySName) + "'";
            int CompanyId = eTime_ExecuteScalarInt(sql, "");
            if (Convert.ToInt16(CompanyId) == 0)
            {
                string insertSql = "Insert into Companies(CompanyFName,CompanySName,CompanyAddress,RecordStatus,CompanyeMail,CompanyWebsite,ZoneId) Values('" + EscapeSqlValue(CompanySName) + "','" + EscapeSqlValue(CompanySName) + "','',1,'','',1)";
                eTime_ExecuteNonQuery(insertSql, "");
                CompanyId = Convert.ToInt16(eTime_ExecuteScalar(sql, ""));
            }
            return CompanyId;
        }
        /// <summary>
        /// Accepts either an id or an existing code. Numeric input is looked up and the designation
        /// code is returned; any other text is returned unchanged. For example, "12" yields the
        /// code of designation 12, while "Manager" yields "Manager".
        /// </summary>
        public string GetDesignationById(string DesignationId)
        {
            if (CommonFunction.IsValidNumeric(DesignationId))
            {
                string strSql = "select DesignationCode from Designations where DesignationId=" + DesignationId;
                return eTime_ExecuteScalarStr(strSql, "");
            }
            else
            {
                return DesignationId;
            }
        }
        private string GetLocationById(string LocationId)
        {
            // A non-numeric LocationId throws in SqlNumber before any query runs.
            string strSql = "select LOCATIONNAME from Locations where LocationId=" + SqlNumber(LocationId);
            return eTime_ExecuteScalarStr(strSql, "");
        }

        public int GetActiveEmployeeCount()
        {
            // Active means RecordStatus 1 with a DOR on or after the current moment. The
            // comparison uses a formatted "yyyy-MM-dd HH:mm:ss" text. Imported rows with a blank
            // DOR get 3000-01-01, so they count as active.
            string strSql = "select count(*) from employees where   RecordStatus=1 and DOR>='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
            return Convert.ToInt32(eTime_ExecuteScalar(strSql, ""));
        }

        public int GetActiveESSEmployeeCount()
        {
            // Counts working, active employees who have at least one recorded ESS login, from
            // either the mobile app or the web.
            string strSql = "Select count(*) from Employees where RecordStatus=1 and Status= 'Working' and (LastMobileAppESSLogin is not null or LastWebESSLogin is not null)";
            return Convert.ToInt32(eTime_ExecuteScalar(strSql, ""));
        }

        public int GetMaxEmployeeCapacity()
        {
            string strSql = "select MaxEmployeeCapacity from MasterSettings";
            int MaxEmployeeCapacity = eTime_ExecuteScalarInt(strSql, "");

            // A stored value that reads as 0 falls back to 32000.
            if (MaxEmployeeCapacity == 0)
            {
                MaxEmployeeCapacity = 32000;
            }
            return MaxEmployeeCapacity;
        }

        public DateTime GetCloudAccountExpiredOn()
        {
            string strSql = "select CloudAccountExpiredOn from MasterSettings";
            return eTime_ExecuteScalarDateTime(strSql, "");
        }

        public string GetExpiryDate()
        {
            string strSql = "select EDDetails from MasterSettings";
            string result = eTime_ExecuteScalarStr(strSql, "");

            // Only a non-blank stored value is decrypted; a blank one is returned as read.
            if (!string.IsNullOrWhiteSpace(result))
            {
                result = CommonFunction.Decrypt(result);
            }

            return result;
        }
  
        /// <summary>
        /// Rebuilds one employee's auto-allotted leave for the current leave year. It returns at
        /// once unless auto-credit is enabled. For each active, non-earned leave type that matches
        /// the gender, it picks a base date, deletes the year's balance and history rows, writes a
        /// fresh history row or a direct yearly credit, and then recalculates through
        /// EmployeeLeaveEntryDAL.
        /// </summary>
        private void UpdateEmployeeLeaveSummary(string CategoryId, string EmployeeId, string Gender, string OldDOJ_DOC, DateTime NewDOJ, DateTime NewDOC, DateTime NewLeaveDate, string ChangedItem)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            if (!objSettingsDAL.IsAutoCreditLeave(""))
            {
                return;
            }
            DataTable dt = new DataTable();
            // Per-category allotments are loaded once and searched in memory for each leave type
            // further down.
            eTime_FillDataTable(DatabaseGlobal.vw_LeaveAllotmentByCategory, "", dt, "");


            string strSql = "Select * from LeaveTypes where (Gender='All' or Gender='" + EscapeSqlValue(Gender) + "') and RecordStatus=1";
            using (DataTable ltable = eTime_ReturnDataTable(strSql, ""))
            {
                foreach (DataRow lrow in ltable.Rows)
                {
                    DateTime autoAlloteedOn = DateTime.MinValue;
                    // Earned-leave types are skipped entirely; a DBNull flag counts as not earned.
                    if ((lrow["IsEarnedLeave"] == System.DBNull.Value ? false : Convert.ToBoolean(lrow["IsEarnedLeave"])) == false)
                    {
                        // These three checks narrow the run to one kind of leave type. A blank
                        // ChangedItem processes every type. "LeaveDate", "DOJ" and "DOC" keep only
                        // types whose AllotFrom is LeaveDate, JoiningDate or ConfirmationDate
                        // respectively. Any other ChangedItem value processes every type.
                        if (string.IsNullOrWhiteSpace(ChangedItem) || !(ChangedItem == "LeaveDate" && lrow["AllotFrom"].ToString() != "LeaveDate"))
                        {
                            if (string.IsNullOrWhiteSpace(ChangedItem) || !(ChangedItem == "DOJ" && lrow["AllotFrom"].ToString() != "JoiningDate"))
                            {
                                if (string.IsNullOrWhiteSpace(ChangedItem) || !(ChangedItem == "DOC" && lrow["AllotFrom"].ToString() != "ConfirmationDate"))
                                {
                                    // The base date follows the type's AllotFrom setting. For any
                                    // other setting it stays DateTime.MinValue.
                                    if (lrow["AllotFrom"].ToString() == "LeaveDate")
                                    {
                                        autoAlloteedOn = NewLeaveDate;
                                    }
                                    else if (lrow["AllotFrom"].ToString() == "JoiningDate")
                                    {
                                        autoAlloteedOn = NewDOJ;
                                    }
                                    else if (lrow["AllotFrom"].ToString() == "ConfirmationDate")
                                    {
                                        autoAlloteedOn = NewDOC;
                                    }

                                    DateTime autoallot = Convert.ToDateTime(autoAlloteedOn);

                                    // Joining- and confirmation-based dates from earlier years are
                                    // pulled into January of the current year while keeping the
                                    // day. For example, a joining day of 15 in an earlier year
                                    // becomes 15 January of this year. Every day number from 1 to
                                    // 31 exists in January. Leave-date-based dates are not moved.
                                    if (autoallot < Convert.ToDateTime(DateTime.Now.Year.ToString() + "-01-01"))
                                    {
                                        if (lrow["AllotFrom"].ToString() == "JoiningDate")
                                        {
                                            autoAlloteedOn = Convert.ToDateTime(DateTime.Now.Year.ToString() + "-01-" + Convert.ToDateTime(NewDOJ).ToString("dd"));
                                        }
                                        else if (lrow["AllotFrom"].ToString() == "ConfirmationDate")
                                        {
                                            autoAlloteedOn = Convert.ToDateTime(DateTime.Now.Year.ToString() + "-01-" + Convert.ToDateTime(NewDOC).ToString("dd"));
                                        }
                                    }

                                    // The stored date is set one allotment period before the base
                                    // date. For example, a Quarterly type with base 15 January
                                    // becomes 15 October of the previous year. Types with any
                                    // other AllotmentType keep the base date.
                                    if (lrow["AllotmentType"].ToString() == "Monthly")
                                    {
                                        autoAlloteedOn = autoAlloteedOn.AddMonths(-1);
                                    }
                                    else if (lrow["AllotmentType"].ToString() == "Quarterly")
                                    {
                                        autoAlloteedOn = autoAlloteedOn.AddMonths(-3);
                                    }
                                    else if (lrow["AllotmentType"].ToString() == "Half Yearly")
                                    {
                                        autoAlloteedOn = autoAlloteedOn.AddMonths(-6);
                                    }
                                    else if (lrow["AllotmentType"].ToString() == "Yearly")
                                    {
                                        autoAlloteedOn = autoAlloteedOn.AddMonths(-12);
                                    }


                                    SettingsDAL _SettingsDAL = new SettingsDAL();
                                    DateTime DtStartDate = Convert.ToDateTime(_SettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));
                                    int Year = DateTime.Now.Year;
                                    // Picks the leave year. With a January start it is the
                                    // calendar year. Otherwise, months up to and including the
                                    // start month belong to the previous year. For example, with
                                    // an April start, both March and April map to last year, and
                                    // May maps to this year.
                                    if (DtStartDate.Month != 1)
                                    {
                                        if (DateTime.Now.Month <= DtStartDate.Month)
                                        {
                                            Year = DateTime.Now.Year - 1;
                                        }
                                    }

                                    // The balance, the auto-allot history and this year's credit
                                    // history for this leave type are cleared first, so the
                                    // inserts and credits below do not stack on old rows. The
                                    // credit-history query uses #-delimited date literals.
                                    strSql = "Delete from EmployeesLeavesBalance where EmployeeId=" + SqlNumber(EmployeeId) + " and LeaveTypeId=" + lrow["LeaveTypeId"].ToString() + " and LeaveYear=" + Year.ToString();
                                    eTime_ExecuteNonQuery(strSql, "");

                                    strSql = "Delete from   EmpAutoLeaveAllotHistory where EmployeeId=" + SqlNumber(EmployeeId) + " and LeaveTypeId=" + lrow["LeaveTypeId"].ToString() + " and LeaveAutoAllotYear=" + Year.ToString();
                                    eTime_ExecuteNonQuery(strSql, "");

                                    strSql = "Delete from EmployeeLeaveCreditHistory where LeaveTypeId=" + lrow["LeaveTypeId"].ToString() + " and CreditedDate>=#" + Year.ToString() + "-01-01# and EmployeeId=" + SqlNumber(EmployeeId) + " and LeaveAllotYear=" + Year.ToString();
                                    eTime_ExecuteNonQuery(strSql, "");

                                    // This is the category-specific allotment for this leave type,
                                    // or null when the category has none.
                                    DataRow dr = dt.Select("CategoryId=" + CategoryId + " and LeaveTypeId=" + lrow["LeaveTypeId"].ToString()).FirstOrDefault();

                                    // Non-yearly types record the computed base date. Yearly types
                                    // not tied to joining record the leave type's effective-from
                                    // date moved back one year. Yearly joining-based types get no
                                    // history row and may be credited directly below instead.
                                    if (lrow["AllotmentType"].ToString() != "Yearly")
                                    {
                                        strSql = "Insert into   EmpAutoLeaveAllotHistory (EmployeeId,LeaveTypeId,AutoAllotedOn,LeaveAutoAllotYear)values('" + EscapeSqlValue(EmployeeId) + "','" + lrow["LeaveTypeId"].ToString() + "',#" + autoAlloteedOn.ToString("yyyy-MM-dd") + "#," + Year.ToString() + ")";
                                        eTime_ExecuteNonQuery(strSql, "");
                                    }
                                    else if (lrow["AllotFrom"].ToString() != "JoiningDate")
                                    {
                                        strSql = "Insert into   EmpAutoLeaveAllotHistory (EmployeeId,LeaveTypeId,AutoAllotedOn,LeaveAutoAllotYear)values('" + EscapeSqlValue(EmployeeId) + "','" + lrow["LeaveTypeId"].ToString() + "',#" + Convert.ToDateTime(lrow["LeaveTypeEffFrom"]).AddYears(-1).ToString("yyyy-MM-dd") + "#," + Year.ToString() + ")";
                                        eTime_ExecuteNonQuery(strSql, "");
                                    }
                                    else
                                    {
                                        // The direct credit happens only once today has reached
                                        // this year's month and day of LastLeaveCreditedOn.
                                        if (DateTime.Now.Date >= Convert.ToDateTime(DateTime.Now.Year.ToString() + "-" + Convert.ToDateTime(lrow["LastLeaveCreditedOn"]).ToString("MM-dd")))
                                        {
                                            EmployeeLeaveEntryDAL _EmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();

                                            if (dr == null)
                                            {
                                                double YearlyLimit = Convert.ToDouble(lrow["YearlyLimit"]);
                                                bool IsProrated = lrow["IsProrated"] != System.DBNull.Value && Convert.ToBoolean(lrow["IsProrated"]);

                                                // Proration counts the days from joining to the
                                                // start of the next attendance year. Below 363 days,
                                                // the yearly limit is scaled by days/365 and rounded
                                                // to two places. For example, a limit of 12 with 200
                                                // days gives 12/365*200 = 6.575..., which becomes
                                                // 6.58. At 363 days or more, the full limit applies.
                                                if (IsProrated)
                                                {
                                                    DateInterval _DateInterval = DateInterval.Day;
                                                    string strFromDate = NewDOJ.ToString("yyyy-MM-dd"); ;
                                                    DateTime ExpDate = Convert.ToDateTime(Year.ToString() + "-" + DtStartDate.ToString("MM-dd"));
                                                    ExpDate = ExpDate.AddYears(1);
                                                    int ExpDate1 = CommonFunction.DateDiff_int(_DateInterval, strFromDate, ExpDate.ToString("yyyy-MM-dd"));

                                                    double leaveperday = YearlyLimit / 365;
                                                    if (ExpDate1 < 363 && IsProrated)
                                                    {

                                                        YearlyLimit = Math.Round((leaveperday * ExpDate1), 2);

                                                    }
                                                }
                                                // The credit passes the calendar year, not the leave
                                                // year computed above. The leave type's effective
                                                // month and day in the current year serve as both
                                                // date arguments.
                                                _EmployeeLeaveEntryDAL.CreditEmployeeLeaveBalanceByEmployeeId(EmployeeId, lrow["LeaveTypeId"].ToString(), YearlyLimit, DateTime.Now.Year.ToString(), DateTime.Now.Year.ToString() + "-" + Convert.ToDateTime(lrow["LeaveTypeEffFrom"]).ToString("MM-dd"), DateTime.Now.Year.ToString() + "-" + Convert.ToDateTime(lrow["LeaveTypeEffFrom"]).ToString("MM-dd"), "");
                                            }
                                            else
                                            {
                                                // A category allotment supplies its own YearlyLimit,
                                                // and no proration is applied to it.
                                                _EmployeeLeaveEntryDAL.CreditEmployeeLeaveBalanceByEmployeeId(EmployeeId, dr["LeaveTypeId"].ToString(), Convert.ToDouble(dr["YearlyLimit"]), DateTime.Now.Year.ToString(), DateTime.Now.Year.ToString() + "-" + Convert.ToDateTime(lrow["LeaveTypeEffFrom"]).ToString("MM-dd"), DateTime.Now.Year.ToString() + "-" + Convert.ToDateTime(lrow["LeaveTypeEffFrom"]).ToString("MM-dd"), "");
                                            }
                                        }
                                    }

                                    // Runs for every leave type that passed the filters, whichever
                                    // branch ran above. EmployeeId must be numeric here, since it
                                    // is converted with Convert.ToInt32.
                                    EmployeeLeaveEntryDAL _EmployeeManualLeaveDAL = new EmployeeLeaveEntryDAL();
                                    _EmployeeManualLeaveDAL.CreditEmployeeLeaveBalance(Convert.ToInt16(lrow["LeaveTypeId"]), Convert.ToInt32(EmployeeId), "");
                                    _EmployeeManualLeaveDAL.UpdateManualEmployeeLeaveAssignment(EmployeeId, lrow["LeaveTypeId"].ToString(), Year, true);
                                }
                            }
                        }
                    }
                }
                ltable.Dispose();
            }
        }

        /// <summary>
        /// Executes the caller's SQL text exactly as given; building and escaping it is the
        /// caller's job.
        /// </summary>
        public void UpdateEmployeeDropDownValues(string StrSQL)
        {
            eTime_ExecuteNonQuery(StrSQL, "");
        }
        #endregion

        #region EmployeeReportingManager

        /// <summary>
        /// Returns the ManagerLevel stored for one employee-manager pair.
        /// </summary>
        public string GetEmployeeReportingManagerLevel(string EmployeeId, string ReportingManagerId)
        {
            string strSql = "Select  ManagerLevel from EmployeeReportingManagers where EmployeeId=" + SqlNumber(EmployeeId) + " and ReportingManagerId=" + SqlNumber(ReportingManagerId);
            return eTime_ExecuteScalarStr(strSql, "");
        }
        /// <summary>
        /// Adds a new link row rather than updating one, and nothing here checks for an existing
        /// pair. UserId must be numeric, while ManagerLevel is stored as quoted text. The log entry
        /// is written only when IsLogging is true.
        /// </summary>
        public void UpdateEmployeeReportingManager(string EmployeeId, string ReportingManagerId, bool IsLogging, string UserId, string ManagerLevel)
        {
            string strSql = "Insert into EmployeeReportingManagers(EmployeeId,ReportingManagerId,UserId,ManagerLevel) values(" + SqlNumber(EmployeeId) + "," + SqlNumber(ReportingManagerId) + "," + SqlNumber(UserId) + ",'" + EscapeSqlValue(ManagerLevel) + "')";
            eTime_ExecuteNonQuery(strSql, "");
            if (IsLogging)
            {
                objLoggingManagement.InserLog(" ReportingManager Updated for EmployeeId -" + EmployeeId + " To ManagerId - " + ReportingManagerId, EmployeeId, "0");
            }
        }

        /// <summary>
        /// Removes the link and then any not-yet-updated performance reviews (LastUpdatedon null)
        /// between the pair. A failure of the review delete is swallowed, so the link removal and
        /// the log entry still go through.
        /// </summary>
        public void DeleteEmployeeReportingManager(string EmployeeId, string ReportingManagerId)
        {
            string strSql = "Delete from EmployeeReportingManagers where EmployeeId=" + SqlNumber(EmployeeId) + " and ReportingManagerId=" + SqlNumber(ReportingManagerId);
            eTime_ExecuteNonQuery(strSql, "");

            try
            {
                strSql = "Delete from Perform_EmployeesPerformReview where LastUpdatedon is null and EmployeeId=" + SqlNumber(EmployeeId) + " and ManagerId=" + SqlNumber(ReportingManagerId);
                eTime_ExecuteNonQuery(strSql, "");
            }
            catch
            {
                //do nothing
            }

            objLoggingManagement.InserLog(" ReportingManager Deleted for EmployeeId -" + EmployeeId + " To ManagerId - " + ReportingManagerId, EmployeeId, "0");
        }

        /// <summary>
        /// Same two deletes as DeleteEmployeeReportingManager, but a failing review delete
        /// propagates here, and the log entry is then not written.
        /// </summary>
        public void DeleteReportingEmployee(string EmployeeId, string ReportingManagerId)
        {
            string strSql = "Delete from EmployeeReportingManagers where EmployeeId=" + SqlNumber(EmployeeId) + " and ReportingManagerId=" + SqlNumber(ReportingManagerId);
            eTime_ExecuteNonQuery(strSql, "");

            strSql = "Delete from Perform_EmployeesPerformReview where LastUpdatedon is null and EmployeeId=" + SqlNumber(EmployeeId) + " and ManagerId=" + SqlNumber(ReportingManagerId);
            eTime_ExecuteNonQuery(strSql, "");
            objLoggingManagement.InserLog(" ReportingManager Deleted for EmployeeId -" + EmployeeId + " To ManagerId - " + ReportingManagerId, EmployeeId, "0");
        }

        /// <summary>
        /// Removes every manager link of the employee at once, whatever the manager.
        /// </summary>
        public void DeleteSupervisorManager(string EmployeeId)
        {
            string strSql = "Delete from EmployeeReportingManagers where EmployeeId=" + SqlNumber(EmployeeId);
            eTime_ExecuteNonQuery(strSql, "");
            objLoggingManagement.InserLog(" ReportingManager Deleted for EmployeeId -" + EmployeeId, EmployeeId, "0");
        }

        /// <summary>
        /// Reads the ReportTo column on Employees, not the link table. Any failure, including a
        /// non-numeric id or a null scalar whose ToString throws, returns "".
        /// </summary>
        public string GetEmployeeReportingManager(string EmployeeId)
        {
            try
            {
                string strSql = "select ReportTo from Employees where EmployeeId=" + SqlNumber(EmployeeId);
                return eTime_ExecuteScalar(strSql, "").ToString();

            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Reads one ReportingManagerId from the link table. When an employee has several managers,
        /// the row returned is whichever the database yields first. Failures return "".
        /// </summary>
        public string GetEmployeeReportingManager2(string EmployeeId)
        {
            try
            {
                string strSql = "select ReportingManagerId from EmployeeReportingManagers where EmployeeId=" + SqlNumber(EmployeeId);

                return eTime_ExecuteScalar(strSql, "").ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Takes the manager id and UserId from the first link row. With no rows, Rows[0] throws
        /// and ("", "") is returned.
        /// </summary>
        public Tuple<string, string> GetEmployeeReportingManagerIds(string EmployeeId)
        {
            try
            {
                DataTable dt = new DataTable();
                string strSql = "select ReportingManagerId,UserId from EmployeeReportingManagers where EmployeeId=" + SqlNumber(EmployeeId);
                eTime_FillDataTable(strSql,"", dt, "");

                DataRow dr = dt.Rows[0];
                string ReportingManagerId = dr["ReportingManagerId"].ToString();
                string UserId = dr["UserId"].ToString();

                return Tuple.Create(ReportingManagerId, UserId);

            }
            catch (Exception)
            {
                return Tuple.Create("", "");
            }
        }

        /// <summary>
        /// Builds a comma list of working, active reports with a trailing comma, for example
        /// "5,9,". It is "" when there are none. AccountName is passed through to the fill helper.
        /// </summary>
        public string GetReportingEmployeesByManagerId(string ManagerId, string AccountName = "")
        {
            string result = "";
            DataTable dt = new DataTable();
            string strSql = "select EmployeeReportingManagers.EmployeeId,EmployeeReportingManagers.ReportingManagerId from EmployeeReportingManagers INNER JOIN  Employees ON EmployeeReportingManagers.EmployeeId = Employees.EmployeeId where ReportingManagerId=" + SqlNumber(ManagerId) + " and Status='Working' and RecordStatus=1";
            eTime_FillDataTable(strSql, "",dt, AccountName);
            foreach (DataRow dr in dt.Rows)
            {
                result = result + dr["EmployeeId"].ToString() + ",";
            }

            return result;
        }



       /// <summary>
       /// The join is on the manager side, so the name, code and email belong to each manager. Only
       /// active, working managers are returned. The result's EmployeeId holds the manager's id,
       /// converted with ToInt16, and a null email becomes "".
       /// </summary>
       public List<ManagerDetails> LoadReportingManagerByEmployeeId(int EmployeeId)
        {
            List<ManagerDetails> oManager = new List<ManagerDetails>();
            string strSql = string.Empty;

            strSql = " SELECT distinct EmployeeReportingManagers.EmployeeId, EmployeeReportingManagers.ReportingManagerId, Employees.EmployeeName, Employees.Email, Employees.EmployeeCode FROM EmployeeReportingManagers INNER JOIN Employees ON EmployeeReportingManagers.ReportingManagerId = Employees.EmployeeId  where EmployeeReportingManagers.EmployeeId=" + EmployeeId.ToString() + "   and Employees.RecordStatus=1 and Status='Working'";

            DataTable dt = eTime_ReturnDataTable(strSql, "");
            foreach (DataRow dr in dt.Rows)
            {
                string M_eMailId = (dr["Email"] == System.DBNull.Value ? "" : dr["Email"].ToString());
                oManager.Add(
                                new ManagerDetails
                                {
                                    EmployeeId = Convert.ToInt16(dr["ReportingManagerId"]),
                                    EmployeeName = Convert.ToString(dr["EmployeeName"]),
                                    EmployeeCode = Convert.ToString(dr["EmployeeCode"]),
                                    Email = M_eMailId
                                }
                            );
            }
            dt.Dispose();
            return oManager;
        }



        /// <summary>
        /// Like GetReportingEmployeesByManagerId, but it collects device codes, each wrapped in
        /// single quotes, with a trailing comma, for example "'101','102',".
        /// </summary>
        public string GetReportingEmployeesByManagerId_EmployeeCodeInDevice(string ManagerId, string AccountName = "")
        {
            string result = "";
            DataTable dt = new DataTable();
            string strSql = "select EmployeeReportingManagers.EmployeeId,EmployeeReportingManagers.ReportingManagerId,EmployeeCodeInDevice from EmployeeReportingManagers INNER JOIN  Employees ON EmployeeReportingManagers.EmployeeId = Employees.EmployeeId where ReportingManagerId=" + SqlNumber(ManagerId) + " and Status='Working' and RecordStatus=1";
            eTime_FillDataTable(strSql,"", dt, AccountName);
            foreach (DataRow dr in dt.Rows)
            {
                result = result + "'" + dr["EmployeeCodeInDevice"].ToString() + "',";
            }
            return result;
        }

        #endregion EmployeeReportingManager

        /// <summary>
        /// Reads the file as comma-separated text, one employee per line. Lines containing
        /// "EmployeeCode," are skipped as headers, blank lines are skipped, and lines with 11 or
        /// fewer fields are skipped silently. Each remaining row becomes a Hashtable that
        /// ImportEmployee consumes. A non-empty response counts as an error line and an empty one
        /// as a success. A summary message is returned.
        /// </summary>
        public string ImportEmployeeDetailsFromExcel(string path,string LoginName)
        {
            // Lines are split on '\n' only, so a '\r' from CRLF files stays at the end of the last
            // field of each line.
            string[] csvRows = System.IO.File.ReadAllText(path).Split('\n');
            int ImportedCount = 0;
            StringBuilder SBError = new StringBuilder();
            foreach (string row in csvRows)
            {
                if (!row.Contains("EmployeeCode,") && row.Trim() != "")
                {
                    // Fields are split on every comma, so quoted values containing commas shift
                    // every later column.
                    string[] fields = row.Split(',');
                    if (fields.Length > 10)
                    {
                        Hashtable htEmployee = new Hashtable();
                        // Apostrophes are stripped from most text columns. Company, Department and
                        // Category fall back to "Default" when empty.
                        string Company = fields[3].Replace("'", "").Trim();
                        string Department = fields[4].Replace("'", "").Trim();
                        string Category = fields[9].Replace("'", "").Trim();

                        htEmployee.Add("EmployeeCode", fields[0].Trim());
                        htEmployee.Add("EmployeeName", fields[1].Replace("'", "").Trim());
                        htEmployee.Add("EmployeeCodeInDevice", fields[2].Replace("'", "").Trim());
                        htEmployee.Add("Company", (string.IsNullOrEmpty(Company) ? "Default" : Company));
                        htEmployee.Add("Department", (string.IsNullOrEmpty(Department) ? "Default" : Department));
                        htEmployee.Add("Location", fields[5].Replace("'", ""));
                        htEmployee.Add("Designation", fields[6].Replace("'", ""));
                        htEmployee.Add("Grade", fields[7].Replace("'", ""));
                        htEmployee.Add("Team", fields[8].Replace("'", ""));
                        htEmployee.Add("Category", (string.IsNullOrEmpty(Category) ? "Default" : Category));
                        htEmployee.Add("EmployementType", fields[10].Replace("'", ""));
                        string Gender = "";
                        // Column 11 is optional. "M" and "F" map to Male and Female in any letter
                        // case, and any other text is kept as given.
                        string Sex = fields.Length > 11 ? fields[11].Replace("'", "") : "";
                        if (Sex.ToUpper().Equals("M"))
                        {
                            Gender = "Male";
                        }
                        else if (Sex.ToUpper().Equals("F"))
                        {
                            Gender = "Female";
                        }
                        else
                        {
                            Gender = Sex;
                        }
                        htEmployee.Add("Gender", Gender);
                        // Columns 12 to 23 are optional. A missing column throws
                        // IndexOutOfRangeException and an unparsable date throws too. Each catch
                        // stores a default instead, so a short or malformed row still imports.
                        // Date defaults are stored as text, while parsed dates are stored as
                        // whatever StrToDateTime returns.
                        try
                        {
                            htEmployee.Add("DOJ", CommonFunction.StrToDateTime(fields[12]));
                        }
                        catch (Exception)
                        {
                            htEmployee.Add("DOJ", "1900-01-01");
                        }
                        try
                        {
                            htEmployee.Add("DOC", CommonFunction.StrToDateTime(fields[13]));
                        }
                        catch (Exception)
                        {
                            htEmployee.Add("DOC", "1900-01-01");
                        }
                        try
                        {
                            htEmployee.Add("DOB", CommonFunction.StrToDateTime(fields[14]));
                        }
                        catch (Exception)
                        {
                            htEmployee.Add("DOB", "1900-01-01");
                        }
                        try
                        {
                            htEmployee.Add("CardNumber", fields[15].Replace("'", "").Trim());
                        }
                        catch (Exception)
                        {
                            htEmployee.Add("CardNumber", "");
                        }
                        try
                        {
                            htEmployee.Add("UIDNo", fields[16].Replace("'", "").Trim());
                        }
                        catch (Exception)
                        {
                            htEmployee.Add("UIDNo", "");
                        }
                        try
                        {
                            htEmployee.Add("PANNo", fields[17].Replace("'", "").Trim());
                        }
                        catch (Exception)
                        {
                            htEmployee.Add("PANNo", "");
                        }
                        try
                        {
                            htEmployee.Add("VoterIdNo", fields[18].Replace("'", "").Trim());
                        }
                        catch (Exception)
                        {
                            htEmployee.Add("VoterIdNo", "");
                        }
                        try
                        {
                            // A blank status imports as Working.
                            if (string.IsNullOrWhiteSpace(fields[19].Trim()))
                            {
                                htEmployee.Add("Status", "Working");
                            }
                            else
                            {
                                htEmployee.Add("Status", fields[19].Trim());
                            }
                        }
                        catch (Exception)
                        {
                            htEmployee.Add("Status", "Working");
                        }
                        try
                        {
                            // A blank or unreadable DOR becomes 3000-01-01, which
                            // GetActiveEmployeeCount treats as still active.
                            if (string.IsNullOrWhiteSpace(fields[20].ToString()))
                            {
                                htEmployee.Add("DOR", "3000-01-01");
                            }
                            else
                            {
                                htEmployee.Add("DOR", CommonFunction.StrToDateTime(fields[20]));
                            }
                        }
                        catch (Exception)
                        {
                            htEmployee.Add("DOR", "3000-01-01");
                        }
                        try
                        {
                            htEmployee.Add("HolidayGroupCode", fields[21].Trim());
                        }
                        catch (Exception)
                        {
                            htEmployee.Add("HolidayGroupCode", "");
                        }
                        try
                        {
                            htEmployee.Add("ShiftGroupCode", fields[22].Trim());
                        }
                        catch (Exception)
                        {
                            htEmployee.Add("ShiftGroupCode", "");
                        }
                        try
                        {
                            htEmployee.Add("ReportingManagerList", fields[23].Trim());
                        }
                        catch (Exception)
                        {
                            htEmployee.Add("ReportingManagerList", "");
                        }
                        htEmployee.Add("LastModifiedBy", LoginName);
                        htEmployee.Add("LastUpdatedOn", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                        // A fresh EmployeeDAL is created for each row, and each row is imported
                        // separately. An error in one row does not stop the rows after it.
                        EmployeeDAL objEmployeeManagement = new EmployeeDAL();
                        string strReponse = objEmployeeManagement.ImportEmployee(htEmployee, "");
                        if (!string.IsNullOrWhiteSpace(strReponse))
                        {
                            SBError.AppendLine(strReponse);
                        }
                        else
                        {
                            ImportedCount++;
                        }
                    }
                }

            }

            // AppendLine ends each error with CRLF, which is turned into "</br>" so the message
            // can be shown as HTML.
            string errorRows = SBError.ToString().Replace("\r\n", "</br>");

            if (!string.IsNullOrWhiteSpace(errorRows))
            {
                return "Total " + ImportedCount.ToString() + " Records Imported Successfully and below error occured for other entries </br> - " + errorRows;
            }
            else
            {
                return "Total " + ImportedCount.ToString() + " Employees Imported Successfully.";
            }


        }

        /// <summary>
        /// Text containing '-' is parsed as a date in the current culture. Any other text is read
        /// as an OLE Automation date serial, the numeric form spreadsheets store. For example, "2"
        /// gives 1900-01-01. A negative serial contains '-', so it takes the parse path and fails
        /// there. The result is always formatted as yyyy-MM-dd.
        /// </summary>
        public string GetDateTimeValue(string FieldValue)
        {
            if (FieldValue.Contains("-"))
            {
                return Convert.ToDateTime(FieldValue).ToString("yyyy-MM-dd");
            }
            else
            {
                return DateTime.FromOADate(Convert.ToDouble(FieldValue)).ToString("yyyy-MM-dd");
            }
        }
    }
}
