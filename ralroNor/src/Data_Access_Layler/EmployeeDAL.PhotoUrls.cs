/*
 * Reads employee data and related HR tables through the base class's query helpers, and works out
 * photo URLs for employees shown in lists. Most readers build a SQL string, load a DataTable with
 * eTime_ReturnDataTable, map it to typed objects with CommonFunction.ConvertDataTable, and dispose
 * the table. The attendance and regularization readers query one table per month over the last six
 * months and merge the results into a DataTable whose columns are set up in advance. Each photo
 * helper applies the same rule: check for a "<code>.jpg" file on disk, either under the app base
 * directory or, when IsCloudApp is set, under EmployeePhotoCloudPath in a folder named after the
 * session's DBName. If the file exists it sets a versioned URL, otherwise a placeholder. In cloud
 * mode they read HttpContext.Current.Session, so they must run inside a web request.
 */
using eTimeMate;
using ralroNor.ClassObj;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : DatabaseGlobal
    {
        /// <summary>
        /// Returns the Email of the active employee (RecordStatus=1) whose LoginName matches, or an
        /// empty string when the scalar result is null. A DBNull result also becomes "" through
        /// ToString.
        /// </summary>
        public string GetEmployeeeMailByLogin(string LoginName)
        {
            string strsqlStmt = string.Empty;
            string Email = "";
            // LoginName goes through EscapeSqlValue before it is placed inside the quoted literal.
            strsqlStmt = "select Email from Employees where RecordStatus=1 and LoginName='" + EscapeSqlValue(LoginName) + "'";
            object objEmail = eTime_ExecuteScalar(strsqlStmt);
            if (objEmail != null)
            {
                Email = objEmail.ToString();
            }
            return Email;
        }

        /// <summary>
        /// Sets LoginPassword for the active employee with this LoginName, then records a log
        /// entry. The row count of the UPDATE is not checked, so the log is written even when no
        /// employee matched.
        /// </summary>
        public void UpdateEmployeeePassword(string LoginName, string Password)
        {
            string strsqlStmt = "Update Employees set LoginPassword='" + EscapeSqlValue(Password) + "' where RecordStatus=1 and LoginName='" + EscapeSqlValue(LoginName) + "'";
            eTime_ExecuteNonQuery(strsqlStmt);
            // The log text carries the login name; the two "0" arguments are passed unchanged to
            // InserLog.
            objLoggingManagement.InserLog("Updated Employee LoginPassword By -" + LoginName, "0", "0");
        }

        /// <summary>
        /// Returns the ContactNo of the active employee with this EmployeeCode. Convert.ToString
        /// turns a null or DBNull scalar into an empty string, so callers never receive null.
        /// </summary>
        public string GetEmployeeContactNumberByEmployeeCode(string EmployeeCode)
        {
            string strsqlStmt = string.Empty;
            strsqlStmt = "select ContactNo from Employees where RecordStatus=1 and EmployeeCode='" + EscapeSqlValue(EmployeeCode) + "'";
            return Convert.ToString(eTime_ExecuteScalar(strsqlStmt));
        }

        public string GetEmployeeEmailByEmployeeId(string EmployeeId, string AccountName = "")
        {
            string strsqlStmt = string.Empty;
            // long.Parse makes only a numeric value reach the SQL. For example, "0042" becomes
            // "42". A non-numeric string throws FormatException, a value beyond the range of long
            // throws OverflowException, and null throws ArgumentNullException.
            strsqlStmt = "select Email from Employees where RecordStatus=1 and EmployeeId=" + long.Parse(EmployeeId).ToString() + "";
            // AccountName (empty by default) is passed unchanged to eTime_ExecuteScalarStr
            // together with the statement.
            return eTime_ExecuteScalarStr(strsqlStmt, AccountName);
        }

        /// <summary>
        /// Returns the EmployeeId of every active employee as a string, in whatever order the
        /// database returns the rows. The query applies no DISTINCT or ORDER BY of its own.
        /// </summary>
        public List<string> GetDistinctAllEmployeeIds()
        {
            List<string> EmployeeIdList = new List<string>();
            string strsqlStmt = string.Empty;
            strsqlStmt = "select EmployeeId from Employees where RecordStatus=1";
            DataTable objData;
            objData = eTime_ReturnDataTable(strsqlStmt);
            foreach (DataRow objdr in objData.Rows)
            {
                EmployeeIdList.Add(objdr["EmployeeId"].ToString());
            }
            objData.Dispose();
            return EmployeeIdList;
        }

        public List<Staff> GetReportingEmployeeList(int ReportingManagerId)
        {
            // Joins the reporting-manager links to Employees and keeps rows for the given manager.
            // No RecordStatus filter is applied here, so the result follows whatever links exist.
            string strsqlStmt = "SELECT Employees.EmployeeName,Employees.EmployeeCode,Employees.Gender " +
                              "FROM            EmployeeReportingManagers INNER JOIN Employees ON EmployeeReportingManagers.EmployeeId = Employees.EmployeeId where ReportingManagerId=" + ReportingManagerId.ToString();
            DataTable objData;
            objData = eTime_ReturnDataTable(strsqlStmt);
            // The select list supplies exactly the three columns SetEmployeeImageInDataTable
            // reads: EmployeeCode, EmployeeName and Gender. Removing any one of them makes that
            // method's row indexer throw.
            List<Staff> objStaffList = SetEmployeeImageInDataTable(objData);
            objData.Dispose();
            return objStaffList;
        }

        public List<EmployeeNotificationMailTriggerHistory> GetDocumentTemplateMailHistoryList()
        {
            // SELECT * over the join returns the columns of both tables, and ConvertDataTable maps
            // that combined set. Only history rows whose employee is active (RecordStatus=1) are
            // kept.
            string strsqlStmt = "SELECT * from  HRMS_DocumentTemplateMailHistory" +
                              "        INNER JOIN Employees ON HRMS_DocumentTemplateMailHistory.EmployeeId = Employees.EmployeeId where Employees.RecordStatus=1";
            DataTable objData;
            objData = eTime_ReturnDataTable(strsqlStmt);
            return CommonFunction.ConvertDataTable<EmployeeNotificationMailTriggerHistory>(objData);
        }

        public List<EmployeeAddress> GetEmployeeAddressList(int StaffId)
        {
            // The proll_ readers below share this shape: every row for one EmployeeId, mapped with
            // ConvertDataTable, then the table is disposed. An employee with no rows gets an empty
            // list.
            string strsqlStmt = "select * from proll_EmployeeAddress where EmployeeId=" + StaffId.ToString();
            DataTable objData = eTime_ReturnDataTable(strsqlStmt);
            List<EmployeeAddress> EmployeeAddressList = CommonFunction.ConvertDataTable<EmployeeAddress>(objData);
            objData.Dispose();
            return EmployeeAddressList;
        }

        public List<EmployeeLeaveEntry> GetEmployeeLeaveEntries(int StaffId)
        {
            // Joins leavetypes to supply LeaveTypeCode for each entry. Rows come back with the
            // newest LeaveDate first.
            string strsqlStmt = "select LeaveTypeCode,LeaveDate,ToDate,IsApproved,LeaveStatus,Remarks from EmployeeLeaveEntries inner join leavetypes on EmployeeLeaveEntries.leavetypeid=leavetypes.LeaveTypeId where EmployeeId=" + StaffId.ToString() + " order by leavedate desc";
            DataTable objData = eTime_ReturnDataTable(strsqlStmt);
            List<EmployeeLeaveEntry> EmployeeLeaveEntryList = CommonFunction.ConvertDataTable<EmployeeLeaveEntry>(objData);
            objData.Dispose();
            return EmployeeLeaveEntryList;
        }

        public List<EmployeeSpecialEntry> GetEmployeeOutDoorEntriesList(int StaffId)
        {
            // Returns every special entry for the employee, with the latest ToDate first.
            string strsqlStmt = "select * from EmployeeSpecialEntries where EmployeeId=" + StaffId.ToString() + " order by ToDate desc";
            DataTable objData = eTime_ReturnDataTable(strsqlStmt);
            List<EmployeeSpecialEntry> EmployeeSpecialEntryList = CommonFunction.ConvertDataTable<EmployeeSpecialEntry>(objData);
            objData.Dispose();
            return EmployeeSpecialEntryList;
        }

        public List<BiometricLogs> GetEmployeeBiometricLogsEntriesList(int StaffId)
        {
            // Covers the window from six months ago to now. Adding one month per step runs seven
            // iterations, the current month included. Day clamping in AddMonths only ever lowers
            // the day, so the seventh step never passes now.
            DateTime fromDate = DateTime.Now.AddMonths(-6);
            DateTime toDate = DateTime.Now;
            // Device logs are keyed by the employee's code in the device rather than by
            // EmployeeId, so that code is resolved first and used as UserId below.
            string EmployeeCodeInDevice = GetEmployeeCodeInDeviceByEmployeeId(StaffId.ToString());
            DataTable objDataTable = new DataTable();
            // The columns are defined before any query runs, so the result still has a schema even
            // when every month fails, and ConvertDataTable then returns an empty list. Merge adds
            // any source columns this table lacks, such as the SwipeDateTime and PunchAttDirection
            // aliases.
            objDataTable.Columns.Add("LogDate", typeof(System.DateTime));
            objDataTable.Columns.Add("AttDirection", typeof(string));
            objDataTable.Columns.Add("IsApproved", typeof(int));
            objDataTable.Columns.Add("Remarks", typeof(string));
            for (; fromDate <= toDate; fromDate = fromDate.AddMonths(1))
            {
                // Each month's query is wrapped on its own. An exception for one month, for
                // instance when that monthly table does not exist, is swallowed and the loop moves
                // on.
                try
                {
                    // Format "M_yyyy" gives the month without a leading zero, an underscore and a
                    // four-digit year. A March month therefore yields "devicelogs_3_" followed by
                    // the year.
                    string TableName = "devicelogs_" + fromDate.ToString("M_yyyy");
                    // Keeps only rows with marking type 'AttRegularize' and DeviceId 5 for this
                    // device user. Ordering is descending within each month only. Months are
                    // merged oldest first, so the combined list is not fully in descending order.
                    string strsqlStmt = "select LogDate as SwipeDateTime,AttDirection as PunchAttDirection,IsApproved,Remarks from " + TableName + " where AttenndanceMarkingType='AttRegularize' and DeviceId=5 and UserId='" + EscapeSqlValue(EmployeeCodeInDevice) + "' order by LogDate desc";
                    DataTable objData = eTime_ReturnDataTable(strsqlStmt);
                    objDataTable.Merge(objData);
                }
                catch (Exception ex)
                {

                }
            }
            List<BiometricLogs> BiometricLogsList = CommonFunction.ConvertDataTable<BiometricLogs>(objDataTable);
            objDataTable.Dispose();
            return BiometricLogsList;
        }

        public List<ProcessAttLogs> GetEmployeeAttendanceInfoList(int StaffId)
        {
            // Same six-month, seven-table walk as the biometric reader, over the AttendanceLogs_
            // monthly tables.
            DateTime fromDate = DateTime.Now.AddMonths(-6);
            DateTime toDate = DateTime.Now;
            // These columns match the aliases in the query below, so Merge fills them rather than
            // adding new ones. The table exists even when no month loads.
            DataTable objDataTable = new DataTable();
            objDataTable.Columns.Add("AttendanceDate", typeof(System.DateTime));
            objDataTable.Columns.Add("AttendanceDateStr", typeof(string));
            objDataTable.Columns.Add("PunchInTime", typeof(System.String));
            objDataTable.Columns.Add("PunchOutTime", typeof(System.String));
            objDataTable.Columns.Add("LateGoingInHHMM", typeof(System.String));
            objDataTable.Columns.Add("EarlyComingInHHMM", typeof(System.String));
            objDataTable.Columns.Add("TotalDurationInHHMM", typeof(System.String));
            objDataTable.Columns.Add("Status", typeof(System.String));
            objDataTable.Columns.Add("StatusCode", typeof(System.String));
            for (; fromDate <= toDate; fromDate = fromDate.AddMonths(1))
            {
                try
                {
                    string TableName = "AttendanceLogs_" + fromDate.ToString("M_yyyy");
                    // EmployeeId is compared as a quoted string built from the integer StaffId.
                    string strsqlStmt = "select AttendanceDate,AttendanceDateStr,InTime as PunchInTime,OutTime as PunchOutTime,LateGoingInHHMM,EarlyComingInHHMM,TotalDurationInHHMM,Status,StatusCode from " + TableName + " where  EmployeeId='" + StaffId.ToString() + "' order by AttendanceDate desc";
                    DataTable objData = eTime_ReturnDataTable(strsqlStmt);
                    objDataTable.Merge(objData);
                }
                catch (Exception ex)
                {

                }
            }
            List<ProcessAttLogs> AttendanceInfoList = CommonFunction.ConvertDataTable<ProcessAttLogs>(objDataTable);
            objDataTable.Dispose();
            // Months were merged oldest first with each block sorted descending, so this final
            // sort puts the whole list newest first by AttendanceDate.
            return AttendanceInfoList.OrderByDescending(o => o.AttendanceDate).ToList();
        }

        public List<EmployeeContact> GetEmployeeContactList(int StaffId)
        {
            string strsqlStmt = "select * from proll_EmployeeContact where EmployeeId=" + StaffId.ToString();
            DataTable objData = eTime_ReturnDataTable(strsqlStmt);
            List<EmployeeContact> EmployeeContactList = CommonFunction.ConvertDataTable<EmployeeContact>(objData);
            objData.Dispose();
            return EmployeeContactList;
        }

        public List<EmployeeDependents> GetEmployeeDependentsList(int StaffId)
        {
            // Every dependent row for the employee, mapped directly from the table's columns.
            string strsqlStmt = "select * from proll_EmployeeDependents where EmployeeId=" + StaffId.ToString();
            DataTable objData = eTime_ReturnDataTable(strsqlStmt);
            List<EmployeeDependents> EmployeeDependentsList = CommonFunction.ConvertDataTable<EmployeeDependents>(objData);
            objData.Dispose();
            return EmployeeDependentsList;
        }

        public List<EmployeeMedical> GetEmployeeMedicalList(int StaffId)
        {
            // Every medical row for the employee, with the same load, map and dispose steps as the
            // readers above.
            string strsqlStmt = "select * from proll_EmployeeMedical where EmployeeId=" + StaffId.ToString();
            DataTable objData = eTime_ReturnDataTable(strsqlStmt);
            List<EmployeeMedical> EmployeeMedicalList = CommonFunction.ConvertDataTable<EmployeeMedical>(objData);
            objData.Dispose();
            return EmployeeMedicalList;
        }

        public List<EmployeeLangugae> GetEmployeeLangugaeList(int StaffId)
        {
            // Table and type names are used exactly as spelled in the code.
            string strsqlStmt = "select * from proll_EmployeeLangugae where EmployeeId=" + StaffId.ToString();
            DataTable objData = eTime_ReturnDataTable(strsqlStmt);
            List<EmployeeLangugae> EmployeeLangugaeList = CommonFunction.ConvertDataTable<EmployeeLangugae>(objData);
            objData.Dispose();
            return EmployeeLangugaeList;
        }

        public List<EmployeePastExperience> GetEmployeePastExperienceList(int StaffId)
        {
            // Returns all past-experience rows for the employee, or an empty list when there are
            // none.
            string strsqlStmt = "select * from proll_EmployeePastExperience where EmployeeId=" + StaffId.ToString();
            DataTable objData = eTime_ReturnDataTable(strsqlStmt);
            List<EmployeePastExperience> EmployeePastExperienceList = CommonFunction.ConvertDataTable<EmployeePastExperience>(objData);
            objData.Dispose();
            return EmployeePastExperienceList;
        }

        public List<EmployeeEducation> GetEmployeeEducationList(int StaffId)
        {
            // Returns all education rows for the employee through the shared ConvertDataTable
            // mapping.
            string strsqlStmt = "select * from proll_EmployeeEducation where EmployeeId=" + StaffId.ToString();
            DataTable objData = eTime_ReturnDataTable(strsqlStmt);
            List<EmployeeEducation> EmployeeEducationList = CommonFunction.ConvertDataTable<EmployeeEducation>(objData);
            objData.Dispose();
            return EmployeeEducationList;
        }

        public List<EmployeeSkills> GetEmployeeSkillsList(int StaffId)
        {
            // Returns all skill rows for the employee. The DataTable is disposed once mapping is
            // finished.
            string strsqlStmt = "select * from proll_EmployeeSkills where EmployeeId=" + StaffId.ToString();
            DataTable objData = eTime_ReturnDataTable(strsqlStmt);
            List<EmployeeSkills> EmployeeSkillsList = CommonFunction.ConvertDataTable<EmployeeSkills>(objData);
            objData.Dispose();
            return EmployeeSkillsList;
        }

        public List<EmployeeImportantDate> GetEmployeeImportantDateList(int StaffId)
        {
            // Builds a fixed list of three entries (DOB, PartnerDOB, MarriageAnniversary) from the
            // first matching row only. Any further rows are ignored, and no rows gives an empty
            // list.
            string strsqlStmt = "select * from proll_EmployeeImportantDates where EmployeeId=" + StaffId.ToString();
            DataTable objData = eTime_ReturnDataTable(strsqlStmt);
            List<EmployeeImportantDate> EmployeeImportantDateList = new List<EmployeeImportantDate>();
            if (objData.Rows.Count > 0)
            {
                EmployeeImportantDate objEmployeeImportantDate = new EmployeeImportantDate();
                objEmployeeImportantDate.ImportantDate = "DOB";
                // A null date becomes the string "1900-01-01". Any other value is formatted as
                // two-digit day, abbreviated month name and four-digit year, so the two cases
                // produce differently shaped strings. The month name follows the current culture.
                objEmployeeImportantDate.Date = objData.Rows[0]["DOB"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(objData.Rows[0]["DOB"]).ToString("dd-MMM-yyyy");
                EmployeeImportantDateList.Add(objEmployeeImportantDate);
                EmployeeImportantDate objEmployeeImportantDate1 = new EmployeeImportantDate();
                objEmployeeImportantDate1.ImportantDate = "PartnerDOB";
                objEmployeeImportantDate1.Date = objData.Rows[0]["PartnerDOB"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(objData.Rows[0]["PartnerDOB"]).ToString("dd-MMM-yyyy");
                EmployeeImportantDateList.Add(objEmployeeImportantDate1);
                EmployeeImportantDate objEmployeeImportantDate2 = new EmployeeImportantDate();
                objEmployeeImportantDate2.ImportantDate = "MarriageAnniversary";
                objEmployeeImportantDate2.Date = objData.Rows[0]["MarriageAnniversary"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(objData.Rows[0]["MarriageAnniversary"]).ToString("dd-MMM-yyyy");
                EmployeeImportantDateList.Add(objEmployeeImportantDate2);
            }
            objData.Dispose();
            return EmployeeImportantDateList;
        }
        /// <summary>
        /// Deletes the rows where ColumnName equals ColumnValue in TableName. All three strings are
        /// concatenated verbatim. ColumnValue is not wrapped in quotes, so a text value must carry
        /// its own quotes, while a number can be passed as is.
        /// </summary>
        public void DeleteEntityData(string TableName, string ColumnName, string ColumnValue)
        {
            string sqlstmt = "Delete from " + TableName + " where " + ColumnName + "=" + ColumnValue;
            eTime_ExecuteNonQuery(sqlstmt);
        }

        /// <summary>
        /// Builds one Staff object per row from EmployeeCode, EmployeeName and Gender, and sets its
        /// photo URL. Gender is lowercased, so "Male" or "M" satisfies the StartsWith("m") test.
        /// </summary>
        public List<Staff> SetEmployeeImageInDataTable(DataTable objDataTable)
        {
            List<Staff> objStaffList = new List<Staff>();
            foreach (DataRow dr in objDataTable.Rows)
            {
                Staff objStaff = new Staff();
                objStaff.StaffCode = dr["EmployeeCode"].ToString();
                objStaff.StaffName = dr["EmployeeName"].ToString();
                objStaff.Gender = dr["Gender"].ToString().ToLower();
                // For code E01 the local path is BaseDirectory + "Employee Photos\E01.jpg".
                string imgpath = AppDomain.CurrentDomain.BaseDirectory + "Employee Photos\\" + objStaff.StaffCode + ".jpg";
                if (IsCloudApp)
                {
                    // In cloud mode the path becomes EmployeePhotoCloudPath + "Employee Photos\" +
                    // DBName + "\E01.jpg". Outside a web request HttpContext.Current is null and
                    // this line throws.
                    imgpath = EmployeePhotoCloudPath + "Employee Photos\\" + System.Web.HttpContext.Current.Session["DBName"] + "\\" + objStaff.StaffCode + ".jpg";
                }
                // File.Exists also returns false for an invalid path or one the process cannot
                // read, so those cases fall back to the placeholder image too.
                if (!File.Exists(imgpath))
                {
                    if (objStaff.Gender != null && objStaff.Gender.StartsWith("m"))
                    {
                        objStaff.EmployeePhotoUrl = "Employee Photos/NoPhotoMale.png";
                    }
                    else
                    {
                        objStaff.EmployeePhotoUrl = "Employee Photos/NoPhotoMale.png";
                    }
                }
                else
                {
                    if (IsCloudApp)
                    {
                        // In cloud mode the URL starts with EmployeePhotoStartPath. The version
                        // query string changes whenever EmployeePhotoVersion changes, which gives
                        // the browser a new URL to fetch.
                        objStaff.EmployeePhotoUrl = EmployeePhotoStartPath + objStaff.StaffCode + ".jpg?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        // This URL is relative to the page and has no "../" prefix. Only this
                        // method and SetEmployeeOtherImageInList build URLs this way.
                        objStaff.EmployeePhotoUrl = "Employee Photos//" + objStaff.StaffCode + ".jpg?version=" + EmployeePhotoVersion;
                    }

                }
                objStaffList.Add(objStaff);
            }
            return objStaffList;
        }

        /// <summary>
        /// Writes a photo URL into each row's existing EmployeePhotoUrl column and returns the same
        /// table instance. The table must already contain that column, otherwise the assignment
        /// throws.
        /// </summary>
        public DataTable SetEmployeeImageInDataTable_FromDataTable(DataTable objDataTable)
        {
            foreach (DataRow dr in objDataTable.Rows)
            {
                string strStaffCode = dr["EmployeeCode"].ToString();
                // The same lowercasing as in the Staff version, so the "m" test works regardless
                // of how Gender is capitalized in the table.
                string strGender = dr["Gender"].ToString().ToLower();
                string EmployeeImageUrl = "";
                string imgpath = AppDomain.CurrentDomain.BaseDirectory + "Employee Photos\\" + strStaffCode + ".jpg";
                if (IsCloudApp)
                {
                    imgpath = EmployeePhotoCloudPath + "Employee Photos\\" + System.Web.HttpContext.Current.Session["DBName"] + "\\" + strStaffCode + ".jpg";
                }
                if (!File.Exists(imgpath))
                {
                    if (strGender != null && strGender.StartsWith("m"))
                    {
                        EmployeeImageUrl = "../Employee Photos/NoPhotoMale.png";
                    }
                    else
                    {
                        EmployeeImageUrl = "../Employee Photos/NoPhotoMale.png";
                    }
                }
                else
                {
                    if (IsCloudApp)
                    {
                        // The cloud URL is built from the DBName folder under "../Employee
                        // Photos/" rather than from EmployeePhotoStartPath.
                        EmployeeImageUrl = "../Employee Photos/" + System.Web.HttpContext.Current.Session["DBName"] + "/" + strStaffCode + ".jpg?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        EmployeeImageUrl = "../Employee Photos//" + strStaffCode + ".jpg?version=" + EmployeePhotoVersion;
                    }

                }
                // The row is updated in place, so the caller's table changes even if the return
                // value is ignored.
                dr["EmployeePhotoUrl"] = EmployeeImageUrl;
            }
            return objDataTable;
        }
        /// <summary>
        /// Single-employee form of the same rule; it returns the URL string instead of setting it
        /// on an object. Gender is tested as given, without lowercasing.
        /// </summary>
        public string GetEmployeePhotoUrl(string StaffCode, string Gender)
        {
            string EmployeeImageUrl = "";
            string imgpath = AppDomain.CurrentDomain.BaseDirectory + "Employee Photos\\" + StaffCode + ".jpg";
            if (IsCloudApp)
            {
                imgpath = EmployeePhotoCloudPath + "Employee Photos\\" + System.Web.HttpContext.Current.Session["DBName"] + "\\" + StaffCode + ".jpg";
            }
            if (!File.Exists(imgpath))
            {
                if (Gender != null && Gender.StartsWith("m"))
                {
                    EmployeeImageUrl = "../Employee Photos/NoPhotoMale.png";
                }
                else
                {
                    EmployeeImageUrl = "../Employee Photos/NoPhotoMale.png";
                }
            }
            else
            {
                if (IsCloudApp)
                {
                    // Cloud URL: the DBName folder, the code and the version query under
                    // "../Employee Photos/".
                    EmployeeImageUrl = "../Employee Photos/" + System.Web.HttpContext.Current.Session["DBName"] + "/" + StaffCode + ".jpg?version=" + EmployeePhotoVersion;
                }
                else
                {
                    EmployeeImageUrl = "../Employee Photos//" + StaffCode + ".jpg?version=" + EmployeePhotoVersion;
                }

            }
            return EmployeeImageUrl;
        }

        /// <summary>
        /// Sets EmployeePhotoUrl on each Staff object already in the list and returns the same list
        /// instance. StaffCode and Gender must already be populated.
        /// </summary>
        public List<Staff> SetEmployeeImageInList(List<Staff> objStaffList)
        {
            foreach (Staff objStaff in objStaffList)
            {
                string imgpath = AppDomain.CurrentDomain.BaseDirectory + "Employee Photos\\" + objStaff.StaffCode + ".jpg";
                if (IsCloudApp)
                {
                    imgpath = EmployeePhotoCloudPath + "Employee Photos\\" + System.Web.HttpContext.Current.Session["DBName"] + "\\" + objStaff.StaffCode + ".jpg";
                }
                if (!File.Exists(imgpath))
                {
                    if (objStaff.Gender != null && objStaff.Gender.StartsWith("m"))
                    {
                        // No photo file was found, so the object gets the placeholder image, with
                        // a "../" prefix like the other list helpers.
                        objStaff.EmployeePhotoUrl = "../Employee Photos/NoPhotoMale.png";
                    }
                    else
                    {
                        objStaff.EmployeePhotoUrl = "../Employee Photos/NoPhotoMale.png";
                    }
                }
                else
                {
                    if (IsCloudApp)
                    {
                        // Cloud URL built from the session's DBName folder, the same as in
                        // GetEmployeePhotoUrl.
                        objStaff.EmployeePhotoUrl = "../Employee Photos/" + System.Web.HttpContext.Current.Session["DBName"] + "/" + objStaff.StaffCode + ".jpg?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        objStaff.EmployeePhotoUrl = "../Employee Photos//" + objStaff.StaffCode + ".jpg?version=" + EmployeePhotoVersion;
                    }

                }
            }
            return objStaffList;
        }

        /// <summary>
        /// Applies the same photo rule to KendoGridStaff items, mutating them in place and
        /// returning the same list.
        /// </summary>
        public List<KendoGridStaff> SetEmployeeImageInList_KendoGrid(List<KendoGridStaff> objStaffList)
        {
            foreach (KendoGridStaff objStaff in objStaffList)
            {
                string imgpath = AppDomain.CurrentDomain.BaseDirectory + "Employee Photos\\" + objStaff.StaffCode + ".jpg";
                if (IsCloudApp)
                {
                    imgpath = EmployeePhotoCloudPath + "Employee Photos\\" + System.Web.HttpContext.Current.Session["DBName"] + "\\" + objStaff.StaffCode + ".jpg";
                }
                if (!File.Exists(imgpath))
                {
                    if (objStaff.Gender != null && objStaff.Gender.StartsWith("m"))
                    {
                        objStaff.EmployeePhotoUrl = "../Employee Photos/NoPhotoMale.png";
                    }
                    else
                    {
                        objStaff.EmployeePhotoUrl = "../Employee Photos/NoPhotoMale.png";
                    }
                }
                else
                {
                    if (IsCloudApp)
                    {
                        // Built the same way as the Staff list helper, so both list types show
                        // identical URLs for the same employee.
                        objStaff.EmployeePhotoUrl = "../Employee Photos/" + System.Web.HttpContext.Current.Session["DBName"] + "/" + objStaff.StaffCode + ".jpg?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        objStaff.EmployeePhotoUrl = "../Employee Photos//" + objStaff.StaffCode + ".jpg?version=" + EmployeePhotoVersion;
                    }

                }
            }
            return objStaffList;
        }

        /// <summary>
        /// Applies the photo rule to directory models, keyed by EmployeeCode instead of StaffCode.
        /// The list is updated in place and returned.
        /// </summary>
        public List<EmployeeDirectoryModel> SetEmployeeDirectoryImageInList(List<EmployeeDirectoryModel> objStaffList)
        {
            foreach (EmployeeDirectoryModel model in objStaffList)
            {
                string imgpath = AppDomain.CurrentDomain.BaseDirectory + "Employee Photos\\" + model.EmployeeCode + ".jpg";
                if (IsCloudApp)
                {
                    imgpath = EmployeePhotoCloudPath + "Employee Photos\\" + System.Web.HttpContext.Current.Session["DBName"] + "\\" + model.EmployeeCode + ".jpg";
                }
                if (!File.Exists(imgpath))
                {
                    // Gender is read as stored on the model, with no lowercasing before the "m"
                    // test.
                    if (model.Gender != null && model.Gender.StartsWith("m"))
                    {
                        model.EmployeePhotoUrl = "../Employee Photos/NoPhotoMale.png";
                    }
                    else
                    {
                        model.EmployeePhotoUrl = "../Employee Photos/NoPhotoMale.png";
                    }
                }
                else
                {
                    if (IsCloudApp)
                    {
                        model.EmployeePhotoUrl = "../Employee Photos/" + System.Web.HttpContext.Current.Session["DBName"] + "/" + model.EmployeeCode + ".jpg?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        model.EmployeePhotoUrl = "../Employee Photos//" + model.EmployeeCode + ".jpg?version=" + EmployeePhotoVersion;
                    }

                }
            }
            return objStaffList;
        }

        /// <summary>
        /// Same check as SetEmployeeImageInList, but the URLs match SetEmployeeImageInDataTable.
        /// That means no "../" prefix, and the cloud URL uses EmployeePhotoStartPath.
        /// </summary>
        public List<Staff> SetEmployeeOtherImageInList(List<Staff> objStaffList)
        {
            foreach (Staff objStaff in objStaffList)
            {
                string imgpath = AppDomain.CurrentDomain.BaseDirectory + "Employee Photos\\" + objStaff.StaffCode + ".jpg";
                if (IsCloudApp)
                {
                    imgpath = EmployeePhotoCloudPath + "Employee Photos\\" + System.Web.HttpContext.Current.Session["DBName"] + "\\" + objStaff.StaffCode + ".jpg";
                }
                if (!File.Exists(imgpath))
                {
                    if (objStaff.Gender != null && objStaff.Gender.StartsWith("m"))
                    {
                        objStaff.EmployeePhotoUrl = "Employee Photos/NoPhotoMale.png";
                    }
                    else
                    {
                        objStaff.EmployeePhotoUrl = "Employee Photos/NoPhotoMale.png";
                    }
                }
                else
                {
                    if (IsCloudApp)
                    {
                        // The cloud URL comes from the configured start path, not from the DBName
                        // folder used when locating the file on disk.
                        objStaff.EmployeePhotoUrl = EmployeePhotoStartPath + objStaff.StaffCode + ".jpg?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        objStaff.EmployeePhotoUrl = "Employee Photos//" + objStaff.StaffCode + ".jpg?version=" + EmployeePhotoVersion;
                    }
                }
            }
            return objStaffList;
        }

        /// <summary>
        /// Applies the photo rule to mobile-app users keyed by EmployeeCode, mutating each item and
        /// returning the same list.
        /// </summary>
        public List<MobileAppUser> SetEmployeeMobileAppImageInList(List<MobileAppUser> objMobileAppUserList)
        {
            foreach (MobileAppUser model in objMobileAppUserList)
            {
                string imgpath = AppDomain.CurrentDomain.BaseDirectory + "Employee Photos\\" + model.EmployeeCode + ".jpg";
                if (IsCloudApp)
                {
                    imgpath = EmployeePhotoCloudPath + "Employee Photos\\" + System.Web.HttpContext.Current.Session["DBName"] + "\\" + model.EmployeeCode + ".jpg";
                }
                if (!File.Exists(imgpath))
                {
                    if (model.Gender != null && model.Gender.StartsWith("m"))
                    {
                        model.EmployeePhotoUrl = "../Employee Photos/NoPhotoMale.png";
                    }
                    else
                    {
                        model.EmployeePhotoUrl = "../Employee Photos/NoPhotoMale.png";
                    }
                }
                else
                {
                    if (IsCloudApp)
                    {
                        // Cloud URL uses the DBName folder with the version query, the same form
                        // as the other "../" helpers.
                        model.EmployeePhotoUrl = "../Employee Photos/" + System.Web.HttpContext.Current.Session["DBName"] + "/" + model.EmployeeCode + ".jpg?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        model.EmployeePhotoUrl = "../Employee Photos//" + model.EmployeeCode + ".jpg?version=" + EmployeePhotoVersion;
                    }

                }
            }
            return objMobileAppUserList;
        }

        /// <summary>
        /// Sets the photo URL of the employee linked to each announcement, found by EmployeeCode.
        /// The list is updated in place and returned.
        /// </summary>
        public List<MobileAppAnnouncement> SetEmployeeMobileAppAnnouncementImageInList(List<MobileAppAnnouncement> objMobileAppAnnouncementList)
        {
            foreach (MobileAppAnnouncement model in objMobileAppAnnouncementList)
            {
                string imgpath = AppDomain.CurrentDomain.BaseDirectory + "Employee Photos\\" + model.EmployeeCode + ".jpg";
                if (IsCloudApp)
                {
                    imgpath = EmployeePhotoCloudPath + "Employee Photos\\" + System.Web.HttpContext.Current.Session["DBName"] + "\\" + model.EmployeeCode + ".jpg";
                }
                if (!File.Exists(imgpath))
                {
                    if (model.Gender != null && model.Gender.StartsWith("m"))
                    {
                        model.EmployeePhotoUrl = "../Employee Photos/NoPhotoMale.png";
                    }
                    else
                    {
                        model.EmployeePhotoUrl = "../Employee Photos/NoPhotoMale.png";
                    }
                }
                else
                {
                    if (IsCloudApp)
                    {
                        // The session's DBName selects the folder. It is read once for each item
                        // in the loop.
                        model.EmployeePhotoUrl = "../Employee Photos/" + System.Web.HttpContext.Current.Session["DBName"] + "/" + model.EmployeeCode + ".jpg?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        model.EmployeePhotoUrl = "../Employee Photos//" + model.EmployeeCode + ".jpg?version=" + EmployeePhotoVersion;
                    }
                }
            }
            return objMobileAppAnnouncementList;
        }
        /// <summary>
        /// Applies the photo rule to punch-monitor rows keyed by EmployeeCode and returns the same
        /// list with EmployeePhotoUrl filled in.
        /// </summary>
        public List<PunchMonitorModel> SetEmployeeInOutImageInList(List<PunchMonitorModel> objPunchMonitorModelList)
        {
            foreach (PunchMonitorModel model in objPunchMonitorModelList)
            {
                string imgpath = AppDomain.CurrentDomain.BaseDirectory + "Employee Photos\\" + model.EmployeeCode + ".jpg";
                if (IsCloudApp)
                {
                    imgpath = EmployeePhotoCloudPath + "Employee Photos\\" + System.Web.HttpContext.Current.Session["DBName"] + "\\" + model.EmployeeCode + ".jpg";
                }
                if (!File.Exists(imgpath))
                {
                    if (model.Gender != null && model.Gender.StartsWith("m"))
                    {
                        model.EmployeePhotoUrl = "../Employee Photos/NoPhotoMale.png";
                    }
                    else
                    {
                        model.EmployeePhotoUrl = "../Employee Photos/NoPhotoMale.png";
                    }
                }
                else
                {
                    if (IsCloudApp)
                    {
                        // Same versioned cloud URL shape as the other "../" helpers, so a photo
                        // change shows up here once EmployeePhotoVersion changes.
                        model.EmployeePhotoUrl = "../Employee Photos/" + System.Web.HttpContext.Current.Session["DBName"] + "/" + model.EmployeeCode + ".jpg?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        model.EmployeePhotoUrl = "../Employee Photos//" + model.EmployeeCode + ".jpg?version=" + EmployeePhotoVersion;
                    }
                }
            }
            return objPunchMonitorModelList;
        }
    }
}
