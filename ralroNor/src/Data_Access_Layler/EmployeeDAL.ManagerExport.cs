/*
 * Builds CSV text and tables for exporting employees with their reporting managers and personal
 * details, checks employee records before saving, and applies password, login, soft-delete,
 * resignation and comp-off lapse updates. Most methods compose SQL text and run it through the
 * base class helpers eTime_FillDataTable, eTime_ExecuteScalar, eTime_ExecuteScalarStr and
 * eTime_ExecuteNonQuery. The export filters depend on the signed-in SystemUser held in the web
 * session and on DatabaseGlobal.strLogedInUserCompanyIds. Where that global is non-empty, it wins
 * over the session's company list. Some methods pass ids through SqlId or SqlIdList and text
 * through EscapeSqlValue before joining them into SQL. ResignEmployeeNotPresentForNNoDays feeds
 * DeleteEmployeeFromDevice, which marks employees resigned and queues pending delete commands for
 * devices.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using ralroNor.ClassObj;
using System.Web;
using Newtonsoft.Json.Linq;
using eTimeMate;
using System.Text;
using System.Collections;
using System.Globalization;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : DatabaseGlobal
    {
        /// <summary>
        /// Returns CSV text with one header line and one line per employee row that has a non-blank
        /// name. The columns are code, name, location, supervisor codes, the reporting login name
        /// and manager levels. The rows are picked by the session user's role and companies.
        /// </summary>
        public string ExportEmployeeReportingManagerDetails()
        {
            DataTable dtEmployee = new DataTable();
            string strCompanyIds = "";
            string strWhere = "";
            string strEmployeeId = "0";
            // Both flags default to true, so outside a web request, or with no session user, the
            // admin filter applies. The manager branch then also runs with user id "0".
            bool blnIsAdmin = true;
            bool blnIsManager = true;
            if (DatabaseGlobal.IsWebApplication && HttpContext.Current.Session["objSystemUser"] != null)
            {
                SystemUser objSystemUser = HttpContext.Current.Session["objSystemUser"] as SystemUser;
                strEmployeeId = objSystemUser.UserId.ToString();
                blnIsAdmin = Convert.ToBoolean(objSystemUser.IsAdmin);
                blnIsManager = Convert.ToBoolean(objSystemUser.IsManager);
                // Only non-admins with companies get a company list. It ends with "0" so the IN
                // list never ends in a comma; companies 3 and 7 give "3,7,0".
                if (Convert.ToBoolean(objSystemUser.IsAdmin) == false && objSystemUser.CompanyIds.Count > 0)
                {
                    foreach (object objCompanyId in objSystemUser.CompanyIds)
                    {
                        strCompanyIds = strCompanyIds + objCompanyId.ToString() + ",";
                    }
                    strCompanyIds = strCompanyIds + "0";
                }

            }
            // The filter is chosen in priority order: admin first, then the global company ids,
            // then the session company ids. A non-admin with neither gets no base filter.
            if (blnIsAdmin)
            {
                strWhere = "Status='Working'";
            }

            else if (DatabaseGlobal.strLogedInUserCompanyIds != "")
            {
                strWhere = " CompanyId in (" + DatabaseGlobal.strLogedInUserCompanyIds + ") and Status='Working'";
            }
            else if (strCompanyIds != "")
            {
                strWhere = " CompanyId in (" + strCompanyIds + ") and Status='Working'";
            }


            // Managers are further limited to the employee ids linked to their user id in
            // EmployeeReportingManagers.
            if (blnIsManager)
            {
                DataGridDAL objDataGridDAL = new DataGridDAL();



                string strSqlEmployees = "select EmployeeId from EmployeeReportingManagers  where userid=" + strEmployeeId;
                DataTable dtEmployeesReporting = new DataTable();
                dtEmployeesReporting = objDataGridDAL.getDataGridRecordsWithSQL(strSqlEmployees, "");
                // When the user has no reporting links, the id list is taken from the grid
                // helper's "Employee" records instead.
                if (dtEmployeesReporting.Rows.Count == 0)
                {
                    dtEmployeesReporting = objDataGridDAL.getDataGridRecordsWithMaxRecords("Employee", "", 0, "", "", "");

                }
                StringBuilder sbEmployeeIds = new StringBuilder();

                StringBuilder sbEmployeeCIDs = new StringBuilder();
                foreach (DataRow dr in dtEmployeesReporting.Rows)
                {
                    sbEmployeeIds.Append(dr["EmployeeId"].ToString() + ",");
                }
                // The closing "0" keeps the IN clause valid even with no rows: two rows with ids 5
                // and 9 give "5,9,0", and no rows give "0".
                sbEmployeeIds.Append("0");


                // The manager clause is appended to any existing filter with "and". Otherwise it
                // becomes the whole filter.
                if (!string.IsNullOrWhiteSpace(strWhere))
                {
                    strWhere = strWhere + " and EmployeeId in (" + sbEmployeeIds.ToString() + ") and Status='Working'";
                }

                else
                {
                    strWhere = " EmployeeId in (" + sbEmployeeIds.ToString() + ") and Status='Working'";
                }


            }
            // An empty strWhere is passed through as is, so the view is read with whatever the
            // fill helper does for an empty filter.
            eTime_FillDataTable(vw_EmployeeBasicDetails, strWhere, dtEmployee, "");
            StringBuilder actionResult = new StringBuilder();
            HolidayGroupDAL holidayGroupManagement = new HolidayGroupDAL();
            ShiftGroupDAL shiftGroupManagement = new ShiftGroupDAL();
            string headerLine = "EmployeeCode,EmployeeName,Location,SupervisorEmployeeCode,LoginName,ManagerLevel";
            actionResult.AppendLine(headerLine);

            foreach (DataRow dr in dtEmployee.Rows)
            {
                string EmployeeId = dr["EmployeeId"].ToString();
                string EmployeeName = dr["EmployeeName"].ToString();
                string EmployeeCode = dr["EmployeeCode"].ToString();
                string Location = dr["LocationCode"].ToString();
                string strValues = "";
                // Rows with a blank employee name are skipped entirely, so the CSV can have fewer
                // lines than dtEmployee has rows.
                if (!string.IsNullOrWhiteSpace(EmployeeName))
                {
                    strValues = strValues + EmployeeCode + ",";
                    // Apostrophes are removed from the name and location before they are written
                    // into the line.
                    strValues = strValues + EmployeeName.Trim().Replace("'", "") + ",";
                    strValues = strValues + Location.Trim().Replace("'", "") + ",";
                    // The supervisor ids and levels come from one query, while the login name
                    // takes two more queries. Each CSV row therefore costs several round trips per
                    // employee.
                    Tuple<string, string> objReportToIdsLevel = GetReportToIdsManagerLevel(EmployeeId.Trim());
                    string strReportToLoginName = GetReportToLoginName(EmployeeId.Trim());
                    string ReportToIds = objReportToIdsLevel.Item1;
                    string ManagerLevel = objReportToIdsLevel.Item2;
                    string Supervisors = "";

                    // ReportToIds always ends with a comma, so Split yields a trailing empty
                    // entry, which the blank check skips. For example, "12,15," becomes "12", "15"
                    // and "", giving Supervisors "C12;C15;" when those employees' codes are C12
                    // and C15.
                    foreach (string strRIDs in ReportToIds.Split(new char[] { ',' }))
                    {
                        if (!string.IsNullOrWhiteSpace(strRIDs))
                        {
                            string SupervisorEmployeeCode = GetEmployeeCodeByEmployeeId(strRIDs.ToString());
                            string strName = GetEmployeeNameByEmployeeId(strRIDs, "");
                            Supervisors = Supervisors + SupervisorEmployeeCode + ";";

                        }



                    }
                    // The supervisor codes stay in one CSV field because they are joined with ";"
                    // rather than ",".
                    strValues = strValues + Supervisors + ",";
                    strValues = strValues + strReportToLoginName + "," + ManagerLevel;


                    actionResult.AppendLine(strValues);

                }
            }
            return actionResult.ToString();
        }
        /// <summary>
        /// Reads every EmployeeReportingManagers row for the employee once and returns both lists
        /// from that read. Item1 holds the manager ids, each followed by a comma, and Item2 holds
        /// the levels, each followed by ";". Two rows (12, level 1) and (15, level 2) give
        /// ("12,15,", "1;2;"), and no rows give two empty strings.
        /// </summary>
        private Tuple<string, string> GetReportToIdsManagerLevel(string EmployeeId)
        {
            string ReportToIds = "";
            string ManagerLevel = "";
            string sqlQuery = "Select * from EmployeeReportingManagers where EmployeeId=" + EmployeeId;
            DataTable dtEmployees = new DataTable();
            eTime_FillDataTable(sqlQuery, "", dtEmployees, "");
            foreach (DataRow drEmployees in dtEmployees.Rows)
            {
                ReportToIds = ReportToIds + drEmployees["ReportingManagerId"].ToString() + ",";
                ManagerLevel = ManagerLevel + drEmployees["ManagerLevel"].ToString() + ";";
            }


            return new Tuple<string, string>(ReportToIds, ManagerLevel);
        }
        /// <summary>
        /// Returns the same comma-terminated ReportingManagerId list as Item1 of
        /// GetReportToIdsManagerLevel, using its own query.
        /// </summary>
        private string GetReportToIds(string EmployeeId)
        {
            string ReportToIds = "";
            string sqlQuery = "Select * from EmployeeReportingManagers where EmployeeId=" + EmployeeId;
            DataTable dtEmployees = new DataTable();
            eTime_FillDataTable(sqlQuery, "", dtEmployees, "");
            foreach (DataRow drEmployees in dtEmployees.Rows)
            {
                ReportToIds = ReportToIds + drEmployees["ReportingManagerId"].ToString() + ",";
            }


            return ReportToIds;
        }
        /// <summary>
        /// Returns the same ";"-terminated ManagerLevel list as Item2 of
        /// GetReportToIdsManagerLevel, using its own query.
        /// </summary>
        private string GetManagerLevel(string EmployeeId)
        {
            string ManagerLevel = "";
            string sqlQuery = "Select * from EmployeeReportingManagers where EmployeeId=" + EmployeeId;
            DataTable dtEmployees = new DataTable();
            eTime_FillDataTable(sqlQuery, "", dtEmployees, "");
            foreach (DataRow drEmployees in dtEmployees.Rows)
            {
                ManagerLevel = ManagerLevel + drEmployees["ManagerLevel"].ToString() + ";";
            }


            return ManagerLevel;
        }

        /// <summary>
        /// Resolves the employee's reporting UserId to that user's SystemUsers login name in two
        /// scalar queries. It returns an empty string when no UserId comes back.
        /// </summary>
        private string GetReportToLoginName(string EmployeeId)
        {
            string ReportToId = "";
            string sqlQuery = "Select UserId from EmployeeReportingManagers where EmployeeId=" + EmployeeId;
            ReportToId = eTime_ExecuteScalarStr(sqlQuery, "");
            string EmployeeLoginName = "";
            // The second query runs only when the first one returns a non-blank id.
            if (!string.IsNullOrWhiteSpace(ReportToId))
            {
                sqlQuery = "Select LoginName from SystemUsers where UserId=" + ReportToId;
                EmployeeLoginName = eTime_ExecuteScalarStr(sqlQuery, "");
            }

            return EmployeeLoginName;
        }

        /// <summary>
        /// Returns the distinct reporting manager ids for a comma-separated list of employee ids.
        /// The join to Employees limits the result to working employees whose RecordStatus is 1.
        /// </summary>
        public DataTable GetDistinctReportToIdsEmailDataTable(string EmployeeId, string AccountName = "")
        {
            // SqlIdList rewrites each id as a plain integer, so " 4, 7" becomes "4,7". A part that
            // is not a number throws ArgumentException before any query runs.
            string sqlQuerey = "SELECT distinct ReportingManagerId FROM EmployeeReportingManagers INNER JOIN Employees ON EmployeeReportingManagers.EmployeeId = Employees.EmployeeId where Employees.EmployeeId in("
                   + SqlIdList(EmployeeId) + ") and  Status='Working' and RecordStatus=1";
            DataTable dtEmployees = new DataTable();
            eTime_FillDataTable(sqlQuerey, "", dtEmployees, AccountName);
            return dtEmployees;
        }
        /// <summary>
        /// Returns the employee ids under one reporting manager as a comma-separated string without
        /// a trailing comma. Rows 3 and 8 give "3,8", and no rows give "".
        /// </summary>
        public string GetDistinctEmployeeidsByReportingManagerId(string ReportingManagerId, string AccountName = "")
        {

            string sqlQuerey = "SELECT distinct EmployeeId FROM EmployeeReportingManagers where ReportingManagerId=" + SqlId(ReportingManagerId);
            string strEmployeeIds = "";
            DataTable dtEmployees = new DataTable();
            eTime_FillDataTable(sqlQuerey, "", dtEmployees, AccountName);
            foreach (DataRow dr in dtEmployees.Rows)
            {
                strEmployeeIds = strEmployeeIds + dr["EmployeeId"].ToString() + ",";
            }

            // Only the final separator is cut, at the last comma's index.
            if (strEmployeeIds.EndsWith(","))
            {
                strEmployeeIds = strEmployeeIds.Remove(strEmployeeIds.LastIndexOf(","));
            }

            return strEmployeeIds;

        }
        /// <summary>
        /// Returns the EmailId of one employee by id. The id is first normalised to an integer by
        /// SqlId.
        /// </summary>
        public string GetEmailIdByEmployeeId(string EmployeeId)
        {
            string sqlQuerey = "SELECT EmailId from Employees where EmployeeId=" + SqlId(EmployeeId);
            return eTime_ExecuteScalarStr(sqlQuerey, "");

        }
        /// <summary>
        /// Looks up a card number by the employee's device code. Rows with a null or empty
        /// CardNumber are excluded in the query itself.
        /// </summary>
        public string getRFID(string EmployeeCodeInDevice)
        {
            string sqlQuery = "Select CardNumber from EmployeesBio where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and (CardNumber is not null and CardNumber<>'')";
            string CodeInDevice = "";



            // Convert.ToString turns a null result or DBNull into an empty string, so "no card"
            // falls through to the blank check.
            CodeInDevice = Convert.ToString(eTime_ExecuteScalar(sqlQuery, ""));

            if (string.IsNullOrWhiteSpace(CodeInDevice))
            {
                return "";
            }
            // A found card number is returned trimmed, so a value padded by the database comes
            // back without its spaces.
            return CodeInDevice.Trim();
        }

        /// <summary>
        /// Stores the CommonFunction.Encrypt form of the new password and writes a log entry for
        /// the change. IsValidLogiNameAndPassword compares against the same Encrypt form, so both
        /// must keep using the same function.
        /// </summary>
        public void ChangePassword(string NewPassword, string EmployeeId)
        {
            string hashedNewPassword = CommonFunction.Encrypt(NewPassword);

            string updateSQL = "update Employees set LoginPassword='" + EscapeSqlValue(hashedNewPassword) + "' where EmployeeId=" + SqlId(EmployeeId);
            eTime_ExecuteNonQuery(updateSQL, "");
            objLoggingManagement.InserLog("updated Employees " + EmployeeId + " LoginPassword" , EmployeeId,"0");
        }
        /// <summary>
        /// Returns CSV text of the personal details of active employees (RecordStatus 1). Each row
        /// is built on top of a fixed header line. The header and every row end with "\n".
        /// </summary>
        public string ExportEmployeeOtherDetails()
        {

            string strCompanyIds = "";
            string strQuery = "select * from Employees where RecordStatus=1";
            // Only a non-admin session user with companies adds a company list. The list ends in
            // "0", so companies 3 and 7 give "3,7,0".
            if (DatabaseGlobal.IsWebApplication && HttpContext.Current.Session["objSystemUser"] != null)
            {
                SystemUser objSystemUser = HttpContext.Current.Session["objSystemUser"] as SystemUser;

                if (Convert.ToBoolean(objSystemUser.IsAdmin) == false && objSystemUser.CompanyIds.Count > 0)
                {
                    foreach (object objCompanyId in objSystemUser.CompanyIds)
                    {
                        strCompanyIds = strCompanyIds + objCompanyId.ToString() + ",";
                    }
                    strCompanyIds = strCompanyIds + "0";
                }

            }
            // The global company ids take priority, and the session list is used only when the
            // global value is empty.
            if (DatabaseGlobal.strLogedInUserCompanyIds != "")
            {
                strQuery = strQuery + " and CompanyId in (" + DatabaseGlobal.strLogedInUserCompanyIds + ")";



            }
            else if (strCompanyIds != "")
            {
                strQuery = strQuery + " and CompanyId in (" + strCompanyIds + ")";
            }


            DataTable dtEmployeeData = new DataTable();
            eTime_FillDataTable(strQuery, "", dtEmployeeData, "");
            string headerLine = "EmployeeCode,FatherName,MotherName,ResidentialAddress,PermanentAddress,ContactNo,Email,DOB,PlaceOfBirth,Nominee1,Nominee2,Remarks,BloodGroup,PersonaleMailID\n";
            foreach (DataRow dr in dtEmployeeData.Rows)
            {

                string strValues = "";
                strValues = strValues + dr["EmployeeCode"].ToString().Trim() + ",";
                // In most text fields, commas are replaced by spaces so a value cannot shift the
                // columns, and apostrophes are dropped.
                strValues = strValues + dr["FatherName"].ToString().Trim().Replace(",", " ").Replace("'", "") + ",";
                strValues = strValues + dr["MotherName"].ToString().Trim().Replace(",", " ").Replace("'", "") + ",";
                strValues = strValues + dr["ResidentialAddress"].ToString().Trim().Replace(",", " ").Replace("'", "") + ",";
                strValues = strValues + dr["PermanentAddress"].ToString().Trim().Replace(",", " ").Replace("'", "") + ",";
                strValues = strValues + dr["ContactNo"].ToString().Trim() + ",";
                strValues = strValues + dr["Email"].ToString().Trim().Replace(",", " ").Replace("'", "") + ",";
                strValues = strValues + dr["DOB"].ToString().Trim().Replace(",", " ").Replace("'", "") + ",";
                strValues = strValues + dr["PlaceOfBirth"].ToString().Trim().Replace(",", " ").Replace("'", "") + ",";
                strValues = strValues + dr["Nomenee1"].ToString().Trim().Replace("'", "") + ",";
                strValues = strValues + dr["Nomenee2"].ToString().Trim().Replace("'", "") + ",";
                strValues = strValues + dr["Remarks"].ToString().Trim().Replace(",", " ").Replace("'", "") + ",";
                strValues = strValues + dr["BloodGroup"].ToString().Trim().Replace(",", " ").Replace("'", "") + ",";
                strValues = strValues + dr["PersonaleMailID"].ToString().Trim();

                // The rows are accumulated by string concatenation, so the header line doubles as
                // the result buffer.
                headerLine = headerLine + strValues + "\n";
            }
            return headerLine;


        }
        /// <summary>
        /// Returns the same personal-detail export as ExportEmployeeOtherDetails, as a DataTable
        /// with fourteen text columns whose names match the Employees columns. Values are only
        /// trimmed, with no comma or apostrophe removal. For non-admin session users it also
        /// narrows by department and location.
        /// </summary>
        public DataTable ExportEmployeeOtherDetailsDatatable()
        {

            string strCompanyIds = "";
            string strDivisionIds = "";
            string strDepartmentIds = "";
            string strLocationIds = "";
            string strQuery = "select * from Employees where RecordStatus=1";
            DataTable dtEmployeeData = new DataTable();
            // The columns are added in the same order as the values passed to Rows.Add below,
            // because Rows.Add matches values to columns by position.
            dtEmployeeData.Columns.Add("EmployeeCode");
            dtEmployeeData.Columns.Add("FatherName");
            dtEmployeeData.Columns.Add("MotherName");
            dtEmployeeData.Columns.Add("ResidentialAddress");
            dtEmployeeData.Columns.Add("PermanentAddress");
            dtEmployeeData.Columns.Add("ContactNo");
            dtEmployeeData.Columns.Add("Email");
            dtEmployeeData.Columns.Add("DOB");
            dtEmployeeData.Columns.Add("PlaceOfBirth");
            dtEmployeeData.Columns.Add("Nomenee1");
            dtEmployeeData.Columns.Add("Nomenee2");
            dtEmployeeData.Columns.Add("Remarks");
            dtEmployeeData.Columns.Add("BloodGroup");
            dtEmployeeData.Columns.Add("PersonaleMailID");
            if (DatabaseGlobal.IsWebApplication && HttpContext.Current.Session["objSystemUser"] != null)
            {
                SystemUser objSystemUser = HttpContext.Current.Session["objSystemUser"] as SystemUser;

                if (Convert.ToBoolean(objSystemUser.IsAdmin) == false && objSystemUser.CompanyIds.Count > 0)
                {
                    foreach (object objCompanyId in objSystemUser.CompanyIds)
                    {
                        strCompanyIds = strCompanyIds + objCompanyId.ToString() + ",";
                    }
                    strCompanyIds = strCompanyIds + "0";
                }
                // "0" is appended directly to DepartmentIds, so the stored value is expected to
                // end with a comma: "3,4," becomes "3,4,0".
                if (Convert.ToBoolean(objSystemUser.IsAdmin) == false && string.IsNullOrWhiteSpace(objSystemUser.DepartmentIds) == false)
                {
                    strDepartmentIds = objSystemUser.DepartmentIds + "0";
                }
                // LocationIds is used exactly as stored, with nothing appended.
                if (Convert.ToBoolean(objSystemUser.IsAdmin) == false && string.IsNullOrWhiteSpace(objSystemUser.LocationIds) == false)
                {
                    strLocationIds = objSystemUser.LocationIds;
                }

            }
            if (DatabaseGlobal.strLogedInUserCompanyIds != "")
            {
                strQuery = strQuery + " and CompanyId in (" + DatabaseGlobal.strLogedInUserCompanyIds + ")";



            }
            else if (strCompanyIds != "")
            {
                strQuery = strQuery + " and CompanyId in (" + strCompanyIds + ")";
            }
            // The department and location filters are added independently of the company filter,
            // so all three can apply at once.
            if (string.IsNullOrWhiteSpace(strDepartmentIds) == false)
            {
                strQuery = strQuery + " and DepartmentId in (" + strDepartmentIds + ")";
            }
            if (string.IsNullOrWhiteSpace(strLocationIds) == false)
            {
                strQuery = strQuery + " and Location in (" + strLocationIds + ")";
            }

            DataTable dtEmployeeBasic = new DataTable();
            eTime_FillDataTable(strQuery, "", dtEmployeeBasic, "");
            foreach (DataRow dr in dtEmployeeBasic.Rows)
            {

                dtEmployeeData.Rows.Add(dr["EmployeeCode"].ToString().Trim(),
                                        dr["FatherName"].ToString().Trim(),
                                        dr["MotherName"].ToString().Trim(),
                                        dr["ResidentialAddress"].ToString().Trim(),
                                        dr["PermanentAddress"].ToString().Trim(),
                                        dr["ContactNo"].ToString().Trim(),
                                        dr["Email"].ToString().Trim(),
                                        dr["DOB"].ToString().Trim(),
                                        dr["PlaceOfBirth"].ToString().Trim(),
                                        dr["Nomenee1"].ToString().Trim(),
                                        dr["Nomenee2"].ToString().Trim(),
                                        dr["Remarks"].ToString().Trim(),
                                        dr["BloodGroup"].ToString().Trim(),
                                        dr["PersonaleMailID"].ToString().Trim());
            }


            return dtEmployeeData;


        }

        /// <summary>
        /// Returns the EmployeeCode of a working, active employee whose login name matches. The
        /// supplied password is first converted with CommonFunction.Encrypt and compared with the
        /// stored LoginPassword.
        /// </summary>
        public string IsValidLogiNameAndPassword(string LoginName, string Password)
        {

            Password = CommonFunction.Encrypt(Password);
            string sqlQuery = "Select EmployeeCode From Employees where LoginName='" + EscapeSqlValue(LoginName) + "' and loginpassword='" + EscapeSqlValue(Password) + "' and RecordStatus=1 and Status='Working'";
            return eTime_ExecuteScalarStr(sqlQuery, "");


        }
        /// <summary>
        /// Returns the first failing rule's message, or "" when every rule passes. The checks run
        /// in a fixed order: required fields, lengths, dates, forbidden characters, the resignation
        /// date, uniqueness, then the setting-driven UID and PAN rules. The keys EmployeeName,
        /// EmployeeCode, EmployeeCodeInDevice, LoginName and Status must be present, or ToString
        /// throws.
        /// </summary>
        public string validateEmployee(Hashtable objHashtable)
        {
            if (objHashtable["EmployeeName"].ToString().Trim() == "")
            {
                return "Please enter the Employee Name.";
            }
            else if (objHashtable["EmployeeCode"].ToString().Trim() == "")
            {
                return "Please enter the Employee Code.";
            }
            else if (objHashtable["EmployeeCodeInDevice"].ToString().Trim() == "")
            {
                return "Please enter the EmployeeCodeInDevice.";
            }

            else if (objHashtable["EmployeeName"].ToString().Trim().Length > 50)
            {
                return "Please enter the EmployeeName with less than 50 character.";
            }

            else if (objHashtable["UIDNo"] != null && objHashtable["UIDNo"].ToString().Trim().Length > 16)
            {
                return "UID No Should not be more than 16 digit.";
            }
            else if (Convert.ToDateTime(objHashtable["DOJ"]).Date > Convert.ToDateTime(objHashtable["DOC"]).Date)
            {
                return "Date of Confirmation should be greater than or equal to Date of Joining.";
            }
            else if (objHashtable["EmployeeCodeInDevice"].ToString().Contains("/") || objHashtable["EmployeeCodeInDevice"].ToString().Contains("\\"))
            {
                return "Please enter the valid EmployeeCodeInDevice. Special characters are not allowed.";
            }
            else if (objHashtable["EmployeeCode"].ToString().Contains("/") || objHashtable["EmployeeCode"].ToString().Contains("\\"))
            {
                return "Please enter the valid EmployeeCode. Special characters are not allowed.";
            }
            // DOR is converted before the status test, so an unparsable DOR throws even for
            // employees who are not resigned.
            DateTime dt = Convert.ToDateTime(objHashtable["DOR"]).Date;
            if (objHashtable["Status"].ToString() == "Resigned")
            {

                // A resigned employee may have a DOR of today or earlier. A future DOR fails.
                if (dt > DateTime.Now.Date)
                {
                    return "If status is resigned then Employee DOR should be less than Current Date";
                }
            }




            string sqlQuery = "";
            // The record's own EmployeeId is excluded from each uniqueness count, so re-saving an
            // existing employee does not clash with itself.
            string strEmployeeId = SqlId(objHashtable["EmployeeId"]);
            // Only active rows (RecordStatus 1) count as duplicates, so codes held by soft-deleted
            // employees do not block reuse.
            sqlQuery = "SELECT Count(*) from Employees where EmployeeCode='" + EscapeSqlValue(objHashtable["EmployeeCode"].ToString()) + "' and EmployeeId<>" + strEmployeeId + " and RecordStatus=1";
            if (Convert.ToInt16(eTime_ExecuteScalar(sqlQuery,"")) > 0)
            {
                return "Employee Code is already exists";
            }

            sqlQuery = "SELECT Count(*) from Employees where EmployeeCodeInDevice='" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"].ToString()) + "' and EmployeeId<>" + strEmployeeId + " and RecordStatus=1";
            if (Convert.ToInt16( eTime_ExecuteScalar(sqlQuery,"")) > 0)
            {
                return "Device Code is already exists";
            }
            // Login name uniqueness is checked only when a login name is given. Several employees
            // may have a blank login name.
            if (objHashtable["LoginName"].ToString().Trim() != "")
            {
                sqlQuery = "SELECT Count(*) from Employees where LoginName='" + EscapeSqlValue(objHashtable["LoginName"].ToString()) + "' and EmployeeId<>" + strEmployeeId + " and RecordStatus=1";
                if (Convert.ToInt16( eTime_ExecuteScalar(sqlQuery,"")) > 0)
                {
                    return "Login Name is already exists";
                }
            }

            SettingsDAL settingsManagement = new SettingsDAL();
            bool isValidateUIDNo = settingsManagement.GetSettingsScalerBool("mastersettings", "IsValidateUIDNo");
            bool isValidatePan = settingsManagement.GetSettingsScalerBool("mastersettings", "IsValidatePANNo");
            // When the IsValidateUIDNo master setting is on, UIDNo becomes required and must be
            // unique among active employees. A clash is reported with the other employee's code.
            if (isValidateUIDNo)
            {
                string UIDNo = objHashtable["UIDNo"].ToString();
                if (!string.IsNullOrWhiteSpace(UIDNo))
                {
                    string sqlQuery1 = "Select EmployeeCode from Employees where UIDNo='" + EscapeSqlValue(UIDNo) + "' and EmployeeId<>" + strEmployeeId + " and RecordStatus=1";
                    string strEmpCode = eTime_ExecuteScalarStr(sqlQuery1, "");
                    if (!string.IsNullOrWhiteSpace(strEmpCode))
                    {
                        return "UIDNo is already exists for EmployeeCode - " + strEmpCode;
                    }

                }
                else
                {
                    return "UIDNo Cannot be blank.";
                }
            }
            // When the IsValidatePANNo master setting is on, PANNo becomes required and must be
            // unique in the same way.
            if (isValidatePan)
            {
                string PANNo = objHashtable["PANNo"].ToString();
                if (!string.IsNullOrWhiteSpace(PANNo))
                {
                    string sqlQuery2 = "Select EmployeeCode from Employees where PANNo='" + EscapeSqlValue(PANNo) + "' and EmployeeId<>" + strEmployeeId + " and RecordStatus=1";
                    string strEmpCode = eTime_ExecuteScalarStr(sqlQuery2, "");

                    if (!string.IsNullOrWhiteSpace(strEmpCode))
                    {
                        return "PANNo is already exists for EmployeeCode - " + strEmpCode;
                    }

                }
                else
                {
                    return "PANNo Cannot be blank.";
                }
            }

            return "";

        }

        /// <summary>
        /// When the master setting IsResignEmpNotPFor is on, finds employees with no device log in
        /// the last NotPresentDays days. Each one is passed to DeleteEmployeeFromDevice as not yet
        /// resigned.
        /// </summary>
        public void ResignEmployeeNotPresentForNNoDays()
        {
            SettingsDAL objSettingsMangement = new SettingsDAL();
            ralroNor.ClassObj.MasterDetail objMasterDetail = objSettingsMangement.GetMasterSettingsDetails("");
            if (objMasterDetail.IsResignEmpNotPFor == true)
            {
                DateTime dtTime = DateTime.Now;
                // With NotPresentDays set to 30, the window runs from 30 days before today up to
                // today, with both ends formatted as yyyy-MM-dd.
                dtTime = dtTime.AddDays(-objMasterDetail.NotPresentDays);
                string strFromDate = dtTime.ToString("yyyy-MM-dd");
                dtTime = DateTime.Now;
                string strToDate = dtTime.ToString("yyyy-MM-dd");
                // The dates are wrapped in # signs as date literals for the LogDate range filter.
                string strWhere = " LogDate between #" + strFromDate + "# and #" + strToDate + "# ";

                DataTable objDevicLog;
                DataGridDAL objDataGridDAL = new DataGridDAL();
                objDevicLog = objDataGridDAL.getDataGridRecordsWithMaxRecords("DeviceLogsResign", strWhere, 0, strFromDate, strToDate, "");
                DataTable objDt;
                objDt = objDataGridDAL.getDataGridRecords("Employees", "");
                foreach (DataRow myrow in objDt.Rows)
                {
                    string strEmpCode = myrow["EmployeeCodeinDevice"].ToString();
                    // The employee counts as absent when no log row in the window has a UserId
                    // equal to their device code. DataTable.Select then returns no rows.
                    if (objDevicLog.Select("UserId='" + strEmpCode + "'").Length == 0)
                    {
                        DeleteEmployeeFromDevice(myrow["EmployeeCodeInDevice"].ToString(), false);
                    }
                }

            }

        }

        /// <summary>
        /// Lapses approved comp-offs that have not been applied for, taken or lapsed once they are
        /// older than LapseCompOffDays. Each lapse removes the request's LeaveStatus from that
        /// year's balance.
        /// </summary>
        public void LapseCompOffExceedDate()
        {

            SettingsDAL objSettingsManagement = new SettingsDAL();
            string LapseCompOffDays = objSettingsManagement.GetSettingsScaler("MasterSettings", "LapseCompOffDays");
            // A blank setting or "0" turns lapsing off entirely.
            if (!string.IsNullOrWhiteSpace(LapseCompOffDays) && LapseCompOffDays != "0")
            {

                string sqlQuery = "Select * from EmployeeCompOffRequest where (IsLapse=0 or IsLapse is null) and (IsApplied=0 or IsApplied is null) and (IsLeaveTaken=0 or IsLeaveTaken is null) and IsApproved=1";
                DataTable objDataTable = new DataTable();
                eTime_FillDataTable(sqlQuery, "", objDataTable, "");
                foreach (DataRow myrows in objDataTable.Rows)
                {
                    string EmployeeId = myrows["EmployeeId"].ToString();
                    string CompoffDate = Convert.ToDateTime(myrows["WOP_HPDate"]).ToString("yyyy-MM-dd");
                    string EmployeeCompOffRequestId = myrows["EmployeeCompOffRequestId"].ToString();
                    DateTime dtCompOffDate = Convert.ToDateTime(CompoffDate);
                    // A null LeaveStatus counts as 0, so lapsing such a request leaves the balance
                    // unchanged.
                    double LeaveStatus = myrows["LeaveStatus"] == DBNull.Value ? 0 : Convert.ToDouble(myrows["LeaveStatus"]);
                    // Convert.ToInt16 throws on a non-numeric setting or one above 32767. With 30
                    // days, a comp-off dated 40 days ago is older than the cutoff and lapses,
                    // while one dated 10 days ago does not.
                    DateTime dt = DateTime.Now.AddDays(-Convert.ToInt16(LapseCompOffDays));
                    if (dtCompOffDate < dt)
                    {
                        // The request is flagged first, with the current timestamp in
                        // LeaveLapseOn, and only then is the balance reduced. Once flagged, it no
                        // longer matches the selection query on later runs.
                        sqlQuery = "Update EmployeeCompOffRequest set IsLapse=1,LeaveLapseOn='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where EmployeeCompOffRequestId=" + EmployeeCompOffRequestId;
                        eTime_ExecuteNonQuery(sqlQuery);
                        // The balance row is picked by the year of the comp-off date, not by the
                        // current year.
                        sqlQuery = "Update EmployeesLeavesBalance set LeaveBalance=LeaveBalance-" + LeaveStatus.ToString() + " where LeaveTypeId=2 and EmployeeId=" + EmployeeId + " and LeaveYear=" + dtCompOffDate.Year.ToString();
                        eTime_ExecuteNonQuery(sqlQuery);


                    }


                }
                objDataTable.Dispose();
            }

        }
        /// <summary>
        /// Ends by clearing the lapse flag and LeaveLapseOn on every EmployeeCompOffRequest row,
        /// with no filter.
        /// </summary>
        public void ResetEmployeeCompoffLapse()
        {
            int year = DateTime.Now.Year;
            string FromDate = Convert.ToString(year) + "-01-01 00:00";
            string ToDate = Convert.ToString(year) + "-12-31 23:59";
            SettingsDAL objSettingsManagement = new SettingsDAL();
            // Convert.ToDateTime throws if the AttendanceYearStartOn setting cannot be parsed as a
            // date.
            DateTime AttendanceYearStartOn = Convert.ToDateTime(objSettingsManagement.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn"));
            int intyear = Convert.ToInt16(year);
            if (AttendanceYearStartOn.Month != 1)
            {
                if (DateTime.Now.Month < AttendanceYearStartOn.Month)
                {
                    DateTime objdt = DateTime.Now;
                    if (Convert.ToInt16(objdt.Year) <= intyear)
                    {
                        objdt = Convert.ToDateTime((intyear - 1).ToString() + '-' + AttendanceYearStartOn.ToString("MM") + "-1");

                        objdt = objdt.AddYears(1);
                        objdt = objdt.AddDays(-1);
                        objdt.ToString("yyyy-MM-dd");

                    }
                    else
                    {
                        {
                            objdt = Convert.ToDateTime(intyear.ToString() + '-' + AttendanceYearStartOn.ToString("MM") + "-1");
                            objdt = objdt.AddYears(1);
                            objdt = objdt.AddDays(-1);
                            objdt.ToString("yyyy-MM-dd");

                        }
                    }
                }
                else
                {
                    {
                        DateTime objdt = Convert.ToDateTime(intyear.ToString() + '-' + AttendanceYearStartOn.ToString("MM") + "-1");
                        objdt = objdt.AddYears(1);
                        objdt = objdt.AddDays(-1);
                        objdt.ToString("yyyy-MM-dd");

                    }
                }
            }
            string sqlQuery = "update EmployeeCompOffRequest set IsLapse=0,LeaveLapseOn=null";
            eTime_ExecuteNonQuery(sqlQuery);
        }
        /// <summary>
        /// Marks the employee resigned unless IsEmployeeResigned says that is already done. When
        /// the IsDeluserMaAsDeorResi setting is anything but "0", it then queues one pending delete
        /// command per target device.
        /// </summary>
        public void DeleteEmployeeFromDevice(string EmployeeCodeInDevice, bool IsEmployeeResigned)
        {
            if (!IsEmployeeResigned)
            {
                // The update matches on EmployeeCodeInDevice, so every Employees row with that
                // device code is set to Resigned with today's DOR.
                string sqlQueryUpdate = "Update Employees set Status='Resigned',DOR='" + DateTime.Now.ToString("yyyy-MM-dd") + "' where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "'";
                eTime_ExecuteNonQuery(sqlQueryUpdate);
                objLoggingManagement.InserLog("Delete Employee from Device - " + EmployeeCodeInDevice, "0", EmployeeCodeInDevice);
            }

            SettingsDAL objSettingsManagement = new SettingsDAL();
            string IsDeluserMaAsDeorResi = objSettingsManagement.GetSettingsScaler("MasterSettings", "IsDeluserMaAsDeorResi");
            int DeleteFromAllMachine = objSettingsManagement.GetSettingsScalerInt("MasterSettings", "DeleteFromAllMachine");
            // A blank or missing setting value is not "0", so it also enables queuing.
            if (IsDeluserMaAsDeorResi != "0")
            {
                DataGridDAL objDataGridDAL = new DataGridDAL();
                DataTable objDt = new DataTable();
                // The DeleteFromAllMachine setting picks the target devices: 1 means every device
                // with DeviceId above 5, and any other value means the devices from the
                // DeleteEmployeesPushDeviceBio source for this code.
                if (DeleteFromAllMachine == 1)
                {
                    objDataGridDAL.getDataGridRecordsWithSQL("Select * from Devices where DeviceId>5", ref objDt, "");
                }
                else
                {
                    objDataGridDAL.getDataGridRecords("DeleteEmployeesPushDeviceBio", "EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "'", ref objDt, "", 0);

                }

                foreach (DataRow dr1 in objDt.Rows)
                {
                    string tCmdStr = "";
                    string cmdParStr = "";

                    string SerialNumber = dr1["SerialNumber"].ToString();
                    // A device with a null DeviceModel is treated as Smart3.
                    string DeviceModel = dr1["DeviceModel"] == DBNull.Value ? "Smart3" : dr1["DeviceModel"].ToString();


                    if (DeviceModel == "Smart3")
                    {

                        // Smart3 uses a text command with no parameter string.
                        tCmdStr = "Data DELETE USERINFO PIN=" + EmployeeCodeInDevice;

                    }
                    else if (DeviceModel == "Smart2")
                    {
                        string EmployeeCode = EmployeeCodeInDevice;

                        JObject SyncEmp = new JObject();
                        SyncEmp.Add("user_id", EmployeeCode);

                        // Smart2 sends the compact JSON {"user_id":code}.
                        // CreateBSCommBufferFromString turns it into bytes, which
                        // ConvertBytesToString renders as "$"-separated numbers.
                        string PayLoad = SyncEmp.ToString(Newtonsoft.Json.Formatting.None);
                        byte[] mItemData = new byte[0];
                        CreateBSCommBufferFromString(PayLoad, out mItemData);

                        cmdParStr = ConvertBytesToString(mItemData);
                        tCmdStr = "DELETE_USER";


                    }
                    else if (DeviceModel == "Smart1")
                    {
                        tCmdStr = "2022";
                        cmdParStr = CommonFunction.ConvertBytesToString(CommonFunction.delEmployee(EmployeeCodeInDevice));

                    }
                    else if (DeviceModel == "U Series")
                    {
                        // U Series sends the JSON as Base64 of its ASCII bytes. taskNo holds the
                        // literal text "$$DeviceCommandId$$".
                        tCmdStr = "person/delete";
                        JObject IncomingData = new JObject();
                        IncomingData.Add("id", EmployeeCodeInDevice);
                        IncomingData.Add("taskNo", "$$DeviceCommandId$$");
                        IncomingData.Add("interfaceName", "person/delete");
                        IncomingData.Add("result", true);

                        string strData = IncomingData.ToString(Newtonsoft.Json.Formatting.None);
                        cmdParStr = Convert.ToBase64String(ASCIIEncoding.ASCII.GetBytes(strData));
                    }
                    // A model matching none of the branches still produces a command, with empty
                    // DeviceCommand and CmdParmStr values.
                    Hashtable objNew = new Hashtable();
                    objNew.Add("Title", "Delete User " + EmployeeCodeInDevice);
                    objNew.Add("DeviceCommand", tCmdStr);
                    objNew.Add("HDeviceCommand", tCmdStr);

                    objNew.Add("CmdParmStr", cmdParStr);
                    objNew.Add("SerialNumber", dr1["SerialNumber"].ToString());
                    objNew.Add("Status", "Pending");
                    objNew.Add("CreationDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    // New commands are stored as Pending with a fixed ExecutionDate of 1900-01-01
                    // and the current time as CreationDate.
                    objNew.Add("ExecutionDate", "1900-01-01");
                    DeviceDAL objDeviceDAL = new DeviceDAL();

                    objDeviceDAL.AddDeviceCommand(objNew, "");

                }
            }

        }
        /// <summary>
        /// Renders each byte as its decimal value followed by "$", so the bytes {1, 255} become
        /// "1$255$". An empty array gives "".
        /// </summary>
        string ConvertBytesToString(Byte[] mbytCurEnrollData)
        {
            StringBuilder strNewValues = new StringBuilder();
            foreach (Byte dr in mbytCurEnrollData)
            {

                strNewValues.AppendLine(dr.ToString() + "$");
            }
            // AppendLine adds a line end after each value, and the Replace removes the "\r\n"
            // pairs so the values form one line.
            return strNewValues.ToString().Replace("\r\n", "");

        }

        /// <summary>
        /// Soft-deletes the employee and hard-deletes their biometric rows, then always returns the
        /// success message. The update is issued before the delete.
        /// </summary>
        public string DeleteEmployee(int EmployeeId, string EmployeeCodeInDevice)
        {
            string sqlQueryDelete = "Delete from EmployeesBio where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "'";
            // Prefixing both codes with "Del_" changes the stored values, and RecordStatus 0 drops
            // the row from the queries that filter on RecordStatus 1. Code "E10" becomes
            // "Del_E10".
            string sqlQueryUpdate = "Update Employees set EmployeeCode='Del_'+EmployeeCode " +
                ",EmployeeCodeInDevice='Del_'+EmployeeCodeInDevice " +
                ",RecordStatus=0 where EmployeeId=" + EmployeeId.ToString();

            eTime_ExecuteNonQuery(sqlQueryUpdate);
            objLoggingManagement.InserLog("Delete EmployeesBio - " + EmployeeCodeInDevice, "0", EmployeeCodeInDevice);
            eTime_ExecuteNonQuery(sqlQueryDelete);
            objLoggingManagement.InserLog("Delete Employee - " + EmployeeId.ToString(), EmployeeId.ToString(), "0");
            return "Employee Deleted Successfully.";

        }


        /// <summary>
        /// Normalises one id to invariant integer text for SQL. " 42 " gives "42", "+7" gives "7",
        /// and null or blank gives "". Text that is not an integer, or one outside the long range,
        /// throws ArgumentException.
        /// </summary>
        private static string SqlId(object value)
        {
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (string.IsNullOrWhiteSpace(text))
            {
                return "";
            }
            long id;
            if (!long.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
            {
                throw new ArgumentException("The id is not a number.");
            }
            return id.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Applies SqlId to each comma-separated part and rejoins the parts. "1, 2" gives "1,2",
        /// null gives "", and any bad part throws ArgumentException from SqlId.
        /// </summary>
        private static string SqlIdList(string value)
        {
            if (value == null)
            {
                return "";
            }
            string[] parts = value.Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = SqlId(parts[i]);
            }
            return string.Join(",", parts);
        }
    }
}
