/*
 * Manages system users and their access scope by building SQL text and running it through the
 * inherited eTime_* helpers. A user row lives in SystemUsers, and its reach lives in four link
 * tables keyed by UserId (UserCompanies, UserDepartments, UserLocations, UserPermissions); saving,
 * deleting and role changes rewrite those link rows by deleting and re-inserting them. Saving runs
 * validateUser first and touches the database only when it returns an empty string. Passwords are
 * encrypted with CommonFunction.Encrypt on write and decrypted when a user is loaded, and
 * ChangePassword records its changes in SystemUserPasswordHistory, which the strong-password check
 * reads back.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// The eTime_* query helpers and EscapeSqlValue come from DatabaseGlobal; the data methods here
    /// build SQL strings and pass them to those helpers.
    /// </summary>
    public class UserDAL : DatabaseGlobal
    {
        #region Add/Edit User

        /// <summary>
        /// This Function used for  Add User
        /// </summary>
        /// <param name="objHashtable">Hashtable</param>
        /// <param name="FilterExpression">string</param>
        /// <param name="CompanyIds">ArrayList</param>
        /// <param name="PermissionIds">ArrayList</param>
        /// <param name="DepartmentIds">ArrayList</param>
        /// <param name="LocationIds">ArrayList</param>
        /// <returns>string</returns>
        public string AddorEditUser(Hashtable objHashtable, string FilterExpression, ArrayList CompanyIds, ArrayList PermissionIds,
            ArrayList DepartmentIds, ArrayList LocationIds)
        {
            // The id is read before the hashtable's UserId entry is removed below, because it is
            // still needed for the link-table inserts; 0 marks a new user, and the value must fit
            // in Int16.
            int UserId = Convert.ToInt16(objHashtable["UserId"]);

            // validateUser returns an empty string when the data is acceptable; any other text is
            // a message, returned at the end with no database change.
            string ReturnMessage = validateUser(objHashtable);

            LoggingDAL objLoggingDAL = new LoggingDAL();

            string UpdateCommand = "";
            if (ReturnMessage == "")
            {
                // The user's company, permission, department and location links are cleared so the
                // lists passed in fully replace them; for a new user the id is 0, so these target
                // UserId=0.
                string deleteCompanies = "Delete from UserCompanies where UserId=" + objHashtable["UserId"].ToString();
                string deletePermissions = "Delete from UserPermissions where UserId=" + objHashtable["UserId"].ToString();
                string deleteDepartments = "Delete from UserDepartments where UserId=" + objHashtable["UserId"].ToString();

                string deleteLocations = "Delete from UserLocations where UserId=" + objHashtable["UserId"].ToString();


                eTime_ExecuteNonQuery(deleteCompanies);
                eTime_ExecuteNonQuery(deletePermissions);
                eTime_ExecuteNonQuery(deleteDepartments);
                eTime_ExecuteNonQuery(deleteLocations);


                // A non-empty password is replaced by its encrypted form in the hashtable, so the
                // generated UPDATE or INSERT stores only the encrypted value.
                if (objHashtable["LoginPassword"].ToString() != "")
                {
                    objHashtable["LoginPassword"] = CommonFunction.Encrypt(objHashtable["LoginPassword"].ToString());
                }

                // A positive id means edit: UserId is dropped from the hashtable so it is not
                // written as a column, and the caller's FilterExpression picks the row to update.
                if (Convert.ToInt16(objHashtable["UserId"]) > 0)
                {
                    objHashtable.Remove("UserId");
                    // A blank password on edit is taken out of the column set, so the stored
                    // password stays as it was.
                    if (objHashtable["LoginPassword"].ToString() == "")
                    {
                        objHashtable.Remove("LoginPassword");
                    }
                    UpdateCommand = generateUpdateCommand("SystemUsers", objHashtable, FilterExpression);

                    eTime_ExecuteNonQuery(UpdateCommand);

                    // LoginName is still in the hashtable here, since only UserId and possibly
                    // LoginPassword were removed.
                    objLoggingDAL.InserLog("System User Updated- " + objHashtable["LoginName"].ToString(), "0", "0");
                }
                else
                {
                    // On insert UserId is not supplied either; the new id is read back below.
                    objHashtable.Remove("UserId");

                    UpdateCommand = generateInsertCommand("SystemUsers", objHashtable);


                    eTime_ExecuteNonQuery(UpdateCommand);

                    objLoggingDAL.InserLog("System User Added- " + objHashtable["LoginName"].ToString(), "0", "0");
                }


                // A new user's id is found by LoginName, which validateUser has already checked is
                // not held by another user.
                if (UserId == 0)
                {
                    string UserIDCmd = "SELECT UserId from SystemUsers where LoginName='" + EscapeSqlValue(objHashtable["LoginName"].ToString()) + "'";

                    UserId = Convert.ToInt16(eTime_ExecuteScalar(UserIDCmd));
                }

                string InsertCommand = string.Empty;

                // Each element must be a string or the foreach cast throws; SqlNumber writes any
                // value that is not a whole number as NULL.
                foreach (string Id in CompanyIds)
                {
                    InsertCommand = "Insert into UserCompanies(UserId,CompanyId) values(" + UserId.ToString() + "," + SqlNumber(Id) + ")";
                    eTime_ExecuteNonQuery(InsertCommand);
                }

                foreach (string Id in DepartmentIds)
                {
                    InsertCommand = "Insert into UserDepartments(UserId,DepartmentId) values(" + UserId.ToString() + "," + SqlNumber(Id) + ")";
                    eTime_ExecuteNonQuery(InsertCommand);
                }

                foreach (string Id in LocationIds)
                {
                    InsertCommand = "Insert into UserLocations(UserId,LocationId) values(" + UserId.ToString() + "," + SqlNumber(Id) + ")";
                    eTime_ExecuteNonQuery(InsertCommand);
                }

                // Entries equal to "true" are skipped; every other entry goes through
                // Convert.ToInt16 and throws if it is not a number within Int16 range.
                foreach (string Id in PermissionIds)
                {
                    if (Id != "true")
                    {
                        InsertCommand = "Insert into UserPermissions(UserId,PermissionId) values(" + UserId.ToString() + "," + Convert.ToInt16(Id.ToString()).ToString() + ")";
                        eTime_ExecuteNonQuery(InsertCommand);
                    }

                }

                return "User Saved Successfully.";
            }
            else
            {
                return ReturnMessage;
            }
        }

        /// <summary>
        /// Moves a user to a role: sets RoleId, clears the user's permissions, then copies in the
        /// role's permissions from RolePermission. Example: RoleId "3" whose role holds permissions
        /// 10 and 12 leaves the user with exactly rows 10 and 12 in UserPermissions.
        /// </summary>
        public void UpdateRoleDropDownValues(string UserId, string RoleId)
        {
            String UpdateCommand = "";
            UpdateCommand = "Update SystemUsers set RoleId=" + SqlNumber(RoleId) + " where UserId=" + SqlNumber(UserId);
            eTime_ExecuteNonQuery(UpdateCommand);

            //removing existing permissions
            string deletePermissions = "Delete from UserPermissions where UserId=" + SqlNumber(UserId);
            eTime_ExecuteNonQuery(deletePermissions);

            // RoleId must parse as Int16 here; the list comes back as strings, which the string
            // foreach below needs.
            ArrayList PermissionIds = GetPermissionIdsByRoleId(Convert.ToInt16(RoleId));
            String InsertCommand = "";
            foreach (string Id in PermissionIds)
            {
                if (Id != "true")
                {
                    InsertCommand = "Insert into UserPermissions(UserId,PermissionId) values(" + SqlNumber(UserId) + "," + Convert.ToInt16(Id.ToString()).ToString() + ")";
                    eTime_ExecuteNonQuery(InsertCommand);
                }
            }
        }

        /// <summary>
        /// store the current user password along with datatime(each time password change there will be update in db)
        /// </summary>
        public string ChangePassword(string OldPassword, string NewPassword, string UserId)
        {
            // Nothing is written unless the strong-password check returns blank; otherwise its
            // message is returned unchanged.
            string validationStatus = CheckStrongPasswordPolicy(NewPassword, UserId);
            if (string.IsNullOrWhiteSpace(validationStatus))
            {
                LoggingDAL objLoggingDAL = new LoggingDAL();
                // The new password is encrypted once, and that same value goes to SystemUsers and
                // to the history row, which later history checks compare against.
                string password = CommonFunction.Encrypt(NewPassword);
                string UpdateCommand = "update SystemUsers set LoginPassword='" + EscapeSqlValue(password) + "' where UserId=" + SqlNumber(UserId);
                eTime_ExecuteNonQuery(UpdateCommand);
                objLoggingDAL.InserLog("LoginPassword  Updated By- " + UserId, "0", "0");

                // OldPassword only feeds the history row, encrypted, or stored empty when none is
                // given; the time is local DateTime.Now as yyyy-MM-dd HH:mm:ss, the column the
                // policy check sorts on.
                string oldPasswordStored = string.IsNullOrEmpty(OldPassword) ? "" : CommonFunction.Encrypt(OldPassword);
                string logpasswordhistory = "Insert into SystemUserPasswordHistory(UserId,OldPassword,NewPassword,LastModifiedDate)" +
                    " values('" + EscapeSqlValue(UserId) + "','" + EscapeSqlValue(oldPasswordStored) + "','" + EscapeSqlValue(password) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')";

                eTime_ExecuteNonQuery(logpasswordhistory);
                return "Password Changed successfully.";
            }
            else
            {
                return validationStatus;
            }
            
        }


        /// <summary>
        /// Returns "" when the MasterSettings flag IsStrongPasswordPolicy is off or every rule
        /// passes; otherwise returns the message of the first failing rule, checked in order: login
        /// name, pattern, recent history.
        /// </summary>
        private string CheckStrongPasswordPolicy(string NewPassword ,string UserId)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            if (objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsStrongPasswordPolicy", ""))
            {
                SystemUser objSystemUser = GetSystemUserDetails((Convert.ToInt32(UserId)));

                // Contains is an ordinal, case-sensitive test: with login "ann", "Ann#Pass1"
                // passes this step and "myann#P1x" does not.
                if (NewPassword.Contains(objSystemUser.LoginName))
                {
                    return "Password Should not contain LoginName";
                }

                // The lookaheads require a digit, a lowercase letter, an uppercase letter and one
                // of @#$% anywhere in the string; with no anchors, .{8,20} only demands at least
                // eight characters in all. Example: "Abcdef1@" matches, "abcdef1@" fails for lack
                // of an uppercase letter.
                string pattern = @"((?=.*\d)(?=.*[a-z])(?=.*[A-Z])(?=.*[@#$%]).{8,20})";

                if (!System.Text.RegularExpressions.Regex.IsMatch(NewPassword, pattern))
                {
                    return "Password Should be having one digit from 0-9 and one lowercase characters and one uppercase characters and one special symbols in the list @#$%";
                }

                // The five most recent history rows by LastModifiedDate are read, and the new
                // password must not equal any of their NewPassword values.
                string PasswordLast5HistoryCmd = "select top 5 * from SystemUserPasswordHistory where UserId="
                + UserId + " order by LastModifiedDate desc";

                DataTable dtlog = new DataTable();
                eTime_FillDataTable(PasswordLast5HistoryCmd, "", dtlog, "");

                foreach (DataRow dtrow in dtlog.Rows)
                {
                    // MatchesStoredPassword accepts a stored value in either plain or encrypted
                    // form.
                    if (MatchesStoredPassword(dtrow["NewPassword"].ToString(), NewPassword))
                    {
                        return "Password should not be same as Last 5 Password";
                    }
                }

            }

            return "";

        }


        #endregion



        /// <summary>
        /// Writes the LastLogin text as given and logs it; any exception from either call is caught
        /// and dropped, so the caller never sees a failure.
        /// </summary>
        public void UpdateUserLastLogin(string LastLogin, string UserId)
        {
            try
            {
                LoggingDAL objLoggingDAL = new LoggingDAL();
                string UpdateCommand = "update SystemUsers set LastLogin='" + EscapeSqlValue(LastLogin) + "' where UserId=" + SqlNumber(UserId);
                eTime_ExecuteNonQuery(UpdateCommand);
                objLoggingDAL.InserLog("LastLogin By- UserId" + UserId, "0", "0");
            }
            catch (Exception) { }
        }

        /// <summary>
        /// This Function used for Validation Of User details
        /// </summary>
        /// <param name="objHashtable">Hashtable</param>
        /// <returns>string</returns>
        public string validateUser(Hashtable objHashtable)
        {
            // The hashtable must hold LoginName, UserId and LoginPassword, since a missing key
            // yields null and ToString then throws; checks run in order and the first failure's
            // message is returned.
            if (objHashtable["LoginName"].ToString().Trim() == "")
            {
                return "The specified Login name is not valid, because user name cannot be blank or duplicate.";
            }
            // A password is required only for a new user, marked by UserId "0"; an edit may leave
            // it blank.
            if (objHashtable["UserId"].ToString() == "0" && objHashtable["LoginPassword"].ToString().Trim() == "")
            {
                return "The specified LoginPassword is not valid, because LoginPassword cannot be blank.";
            }
            
            if (objHashtable["LoginName"].ToString().Trim().Length > 50)
            {
                return "Please enter the LoginName with less than 50 character.";
            }

            // Cleck If UserName is Exist in DB
            string ValidationCmd = "";
            // Counts other users with this LoginName while excluding the row being edited: for
            // user 7 renamed to "ann", any row with LoginName 'ann' and a UserId other than 7
            // rejects the save.
            ValidationCmd = "SELECT Count(*) from SystemUsers where LoginName='" + EscapeSqlValue(objHashtable["LoginName"].ToString()) + "' and UserId<>" + SqlNumber(objHashtable["UserId"].ToString());




            if (Convert.ToInt16(eTime_ExecuteScalar(ValidationCmd)) > 0)
            {
                return "The specified Login name is not valid, because user name cannot be blank or duplicate.";
            }
            else
            {
                return "";
            }






        }



        /// <summary>
        /// This Function used for Delete User
        /// </summary>
        /// <param name="UserId">int</param>
        /// <returns>string</returns>
        public string DeleteUser(int UserId)
        {
            LoggingDAL objLoggingDAL = new LoggingDAL();

            // The link rows in the four user tables are removed before the SystemUsers row itself,
            // so none are left referring to a removed user.
            string deleteCompanies = "Delete from UserCompanies where UserId=" + UserId.ToString();
            string deletePermissions = "Delete from UserPermissions where UserId=" + UserId.ToString();
            string deleteUser = "Delete from SystemUsers where UserId=" + UserId.ToString();
            string deleteDepartments = "Delete from UserDepartments where UserId=" + UserId.ToString();
            string deleteLocations = "Delete from UserLocations where UserId=" + UserId.ToString();

            eTime_ExecuteNonQuery(deleteCompanies);
            eTime_ExecuteNonQuery(deletePermissions);
            eTime_ExecuteNonQuery(deleteDepartments);
            eTime_ExecuteNonQuery(deleteLocations);
            eTime_ExecuteNonQuery(deleteUser);

            objLoggingDAL.InserLog("Deleted  from SystemUsers  By- " + UserId.ToString(), "0", "0");

            // The success message is returned whether or not a matching user existed.
            return "User Deleted Successfully.";
        }

        /// <summary>
        /// This Function used for Get User Details for the specified UserId
        /// </summary>
        /// <param name="SystemUserId">int</param>
        /// <returns>SystemUser</returns>
        public SystemUser GetSystemUserDetails(int SystemUserId)
        {
            // The three string lists are created first, so callers get empty lists rather than
            // null when the user has no links.
            SystemUser objSystemUser = new SystemUser();
            objSystemUser.lst_UserCompanyIds = new List<string>();

            objSystemUser.lst_DepartmentIds = new List<string>();
            objSystemUser.lst_LocationIds = new List<string>();
            //GetSystemUser From SystemUsers.....
            string GetCmd = string.Empty;
            GetCmd = "select * from SystemUsers where UserId=" + SystemUserId.ToString();

            DataTable dt = eTime_ReturnDataTable(GetCmd);
            // With no matching SystemUsers row, the scalar fields keep their SystemUser defaults
            // and only the link collections are filled.
            if (dt.Rows.Count > 0)
            {
                objSystemUser.UserId = Convert.ToInt16(dt.Rows[0]["UserId"]);
                objSystemUser._UserId = Convert.ToInt16(dt.Rows[0]["UserId"]);
                // IsAdmin is exposed both as an int and as a bool; a database NULL becomes 0 and
                // false.
                objSystemUser.IsAdmin = dt.Rows[0]["IsAdmin"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsAdmin"]) : 0;
                objSystemUser.IsAdminBool = dt.Rows[0]["IsAdmin"] != DBNull.Value && Convert.ToBoolean(dt.Rows[0]["IsAdmin"]) == true ? true : false;
                objSystemUser.LoginName = dt.Rows[0]["LoginName"].ToString();

                //decrypt here
                objSystemUser.LoginPassword = CommonFunction.Decrypt(dt.Rows[0]["LoginPassword"].ToString());

                objSystemUser.RoleName = dt.Rows[0]["RoleName"].ToString();
                objSystemUser.EmployeeId = dt.Rows[0]["EmployeeId"] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0]["EmployeeId"]);
                objSystemUser.IsManager = dt.Rows[0]["IsManager"] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0]["IsManager"]);
                objSystemUser.IsComplnFreeLogin = dt.Rows[0]["IsComplnFreeLogin"] != DBNull.Value && Convert.ToBoolean(dt.Rows[0]["IsComplnFreeLogin"]) ? true : false;
                objSystemUser.RoleId = dt.Rows[0]["RoleId"] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0]["RoleId"]);
            }
            dt.Dispose(); dt = null;

            //GetCompany List From UserCompanies
            objSystemUser.CompanyIds = new ArrayList();
            GetCmd = "select * from UserCompanies where UserId=" + SystemUserId.ToString();
            dt = eTime_ReturnDataTable(GetCmd);
            string CompanyIds = "";
            foreach (DataRow CompanyId in dt.Rows)
            {
                // CompanyIds receives the raw column values, while lst_UserCompanyIds receives
                // their strings.
                objSystemUser.CompanyIds.Add(CompanyId["CompanyId"]);
                objSystemUser.lst_UserCompanyIds.Add(CompanyId["CompanyId"].ToString());
            }
            dt.Dispose(); dt = null;

            objSystemUser.UserCompanyIds = CompanyIds;


            //GetPermission from UserPermissions
            objSystemUser.PermissionIds = new ArrayList();
            GetCmd = "select * from UserPermissions where UserId=" + SystemUserId.ToString();
            dt = eTime_ReturnDataTable(GetCmd);
            foreach (DataRow Permission in dt.Rows)
            {
                // Permission ids are stored as Int16 values.
                objSystemUser.PermissionIds.Add(Convert.ToInt16(Permission["PermissionId"]));
            }
            dt.Dispose(); dt = null;

            objSystemUser.DepartmentIds = "";
            string strDepartmentIds = "";
            GetCmd = "select * from UserDepartments where UserId=" + SystemUserId.ToString();
            dt = eTime_ReturnDataTable(GetCmd);
            foreach (DataRow Permission in dt.Rows)
            {
                // Department ids are joined with a trailing comma: ids 3 and 5 give "3,5,"; with
                // none, DepartmentIds stays "".
                strDepartmentIds = strDepartmentIds + Permission["DepartmentId"].ToString() + ",";

                objSystemUser.lst_DepartmentIds.Add(Permission["DepartmentId"].ToString());
            }
            dt.Dispose(); dt = null;

            if (!string.IsNullOrWhiteSpace(strDepartmentIds))
            {
                objSystemUser.DepartmentIds = strDepartmentIds;
            }

            string strLocationIds = "";
            GetCmd = "select * from UserLocations where UserId=" + SystemUserId.ToString();
            dt = eTime_ReturnDataTable(GetCmd);
            foreach (DataRow Permission in dt.Rows)
            {
                strLocationIds = strLocationIds + Convert.ToInt16(Permission["LocationId"]).ToString() + ",";
                objSystemUser.lst_LocationIds.Add(Permission["LocationId"].ToString());
            }
            dt.Dispose(); dt = null;

            // LocationIds is assigned only when at least one location exists; otherwise it keeps
            // its SystemUser default.
            if (!string.IsNullOrWhiteSpace(strLocationIds))
            {
                objSystemUser.LocationIds = strLocationIds;
            }

            return objSystemUser;
        }


        /// <summary>
        /// This Function used for Get Company ids for login name
        /// </summary>
        /// <param name="LoginName">LoginName</param>
        /// <returns>CompanyIds</returns>
        public string GetCompaniesIdsByLoginName(string LoginName)
        {
            // Only users with RecordStatus=1 are looked up, and companies are read only when the
            // returned id is positive.
            string Cmd = "select UserId from SystemUsers where LoginName='" + EscapeSqlValue(LoginName) + "' and RecordStatus=1";
            string CompanyIds = "";

            int SystemUserId = eTime_ExecuteScalarInt(Cmd);
            if (SystemUserId > 0)
            {
                Cmd = "Select CompanyId from UserCompanies where UserId=" + SystemUserId.ToString();
                DataTable dt = new DataTable();
                eTime_FillDataTable(Cmd, "", dt, "");
                foreach (DataRow CompanyID in dt.Rows)
                {
                    CompanyIds = CompanyIds + CompanyID["CompanyId"].ToString() + ",";
                }

                // The trailing comma is removed, so companies 2 and 4 give "2,4", unlike
                // DepartmentIds and the GetAllowed strings, which keep it.
                if (CompanyIds.EndsWith(","))
                {
                    CompanyIds = CompanyIds.Remove(CompanyIds.LastIndexOf(","));
                }
            }
            return CompanyIds;
        }

        /// <summary>
        /// This Function used for Get Admin status for login name
        /// </summary>
        public bool IsAdminByLoginName(string LoginName)
        {
            try
            {
                // Reads IsAdmin for the active user with this login name; the integer result
                // converts to bool, any non-zero value meaning true.
                string GetCmd = "select IsAdmin from SystemUsers where LoginName='" + EscapeSqlValue(LoginName) + "' and RecordStatus=1";
                return Convert.ToBoolean(eTime_ExecuteScalarInt(GetCmd));
            }
            catch (Exception) { }
            return true;
        }


        /// <summary>
        /// Returns the names of the user's locations, each followed by a comma, such as
        /// "North,South,", or "" when there are none; a non-numeric UserId becomes NULL through
        /// SqlNumber and no rows match.
        /// </summary>
        public string GetAllowedLocations(string UserId)
        {
            string Locations = "";
            string GetCmd = "select LocationName from UserLocations inner join locations on UserLocations.locationid=locations.locationid where userid=" + SqlNumber(UserId);
            DataTable dt = eTime_ReturnDataTable(GetCmd);
            foreach (DataRow dr in dt.Rows)
            {
                Locations = Locations + dr["LocationName"].ToString() + ",";
            }
            return Locations;
        }

        /// <summary>
        /// Same shape as GetAllowedLocations, built from DepartmentSName values.
        /// </summary>
        public string GetAllowedDepartments(string UserId)
        {
            string Departments = "";
            string GetCmd = "select DepartmentSName from UserDepartments inner join Departments on UserDepartments.DepartmentId=Departments.DepartmentId where userid=" + SqlNumber(UserId);
            DataTable dt = eTime_ReturnDataTable(GetCmd);
            foreach (DataRow dr in dt.Rows)
            {
                Departments = Departments + dr["DepartmentSName"].ToString() + ",";

            }
            return Departments;
        }

        /// <summary>
        /// Same shape, built from the Permission names in Permissions.
        /// </summary>
        public string GetAllowedPermissions(string UserId)
        {
            string Permissions = "";
            string GetCmd = "select Permission from UserPermissions inner join Permissions on UserPermissions.PermissionId=Permissions.PermissionId where UserId=" + SqlNumber(UserId);
            DataTable dt = eTime_ReturnDataTable(GetCmd);
            foreach (DataRow dr in dt.Rows)
            {
                Permissions = Permissions + dr["Permission"].ToString() + ",";
            }
            return Permissions;
        }

        /// <summary>
        /// Same shape, built from CompanySName values.
        /// </summary>
        public string GetAllowedCompanies(string UserId)
        {
            string Companies = "";
            string GetCmd = "select CompanySName from UserCompanies inner join Companies on UserCompanies.CompanyId=Companies.CompanyId where userid=" + SqlNumber(UserId);
            DataTable dt = eTime_ReturnDataTable(GetCmd);
            foreach (DataRow dr in dt.Rows)
            {
                Companies = Companies + dr["CompanySName"].ToString() + ",";
            }
            return Companies;
        }

        /// <summary>
        /// Ids come back as strings, the element type the string foreach loops in
        /// UpdateRoleDropDownValues need; any other type would make those casts throw.
        /// </summary>
        public ArrayList GetPermissionIdsByRoleId(int RoleId)
        {
            ArrayList PermissionIds = new ArrayList();
            string GetCmd = "Select PermissionId from RolePermission where RoleId=" + RoleId.ToString();

            DataTable dt = eTime_ReturnDataTable(GetCmd);
            foreach (DataRow dr in dt.Rows)
            {
                PermissionIds.Add(dr["PermissionId"].ToString());
            }
            return PermissionIds;
        }

        /// <summary>
        /// Same string list, for the user's own permission rows.
        /// </summary>
        public ArrayList GetPermissionIdsByUserId(int UserId)
        {
            ArrayList PermissionIds = new ArrayList();
            string GetCmd = "Select PermissionId from UserPermissions where UserId=" + UserId.ToString();

            DataTable dt = eTime_ReturnDataTable(GetCmd);
            foreach (DataRow dr in dt.Rows)
            {
                PermissionIds.Add(dr["PermissionId"].ToString());
            }
            return PermissionIds;
        }

        /// <summary>
        /// Comma-terminated form of the user's permission ids: permissions 1 and 4 give "1,4,".
        /// </summary>
        public string GetPermissionIdsByUserId_Str(int UserId)
        {
            string PermissionIds = "";
            string GetCmd = "Select PermissionId from UserPermissions where UserId=" + UserId.ToString();

            DataTable dt = eTime_ReturnDataTable(GetCmd);
            foreach (DataRow dr in dt.Rows)
            {
                PermissionIds = PermissionIds + dr["PermissionId"].ToString() + ",";
            }
            return PermissionIds;
        }

        /// <summary>
        /// Loads the first active admin row that SQL returns, with its company and permission ids
        /// as Int16; the password is copied as stored, without the Decrypt that
        /// GetSystemUserDetails applies, and the lst_ lists and the department and location fields
        /// are not filled.
        /// </summary>
        public SystemUser GetTop1AdminSystemUserDetails()
        {
            SystemUser objSystemUser = new SystemUser();
            //GetSystemUser From SystemUsers.....
            string GetCmd = string.Empty;
            GetCmd = "select top 1 * from SystemUsers where IsAdmin=1 and RecordStatus=1";

            DataTable dt = eTime_ReturnDataTable(GetCmd);
            if (dt.Rows.Count > 0)
            {
                objSystemUser.UserId = Convert.ToInt16(dt.Rows[0]["UserId"]);
            }
            objSystemUser.IsAdmin = Convert.ToInt16(dt.Rows[0]["IsAdmin"]);
            objSystemUser.LoginName = dt.Rows[0]["LoginName"].ToString();
            objSystemUser.LoginPassword = dt.Rows[0]["LoginPassword"].ToString();
            objSystemUser.RoleName = dt.Rows[0]["RoleName"].ToString();

            dt.Dispose(); dt = null;

            //GetCompany List From UserCompanies
            objSystemUser.CompanyIds = new ArrayList();
            GetCmd = "select * from UserCompanies where UserId=" + objSystemUser.UserId;
            dt = eTime_ReturnDataTable(GetCmd);
            foreach (DataRow CompanyId in dt.Rows)
            {
                objSystemUser.CompanyIds.Add(Convert.ToInt16(CompanyId["CompanyId"]));
            }
            dt.Dispose(); dt = null;

            //GetPermission from UserPermissions
            objSystemUser.PermissionIds = new ArrayList();
            GetCmd = "select * from UserPermissions where UserId=" + objSystemUser.UserId;
            dt = eTime_ReturnDataTable(GetCmd);
            foreach (DataRow Permission in dt.Rows)
            {
                objSystemUser.PermissionIds.Add(Convert.ToInt16(Permission["PermissionId"]));
            }
            dt.Dispose(); dt = null;

            return objSystemUser;
        }

        /// <summary>
        /// A stored value equal to the plain password matches at once; otherwise the stored value
        /// is decrypted and compared, and a Decrypt exception counts as no match.
        /// </summary>
        private static bool MatchesStoredPassword(string stored, string password)
        {
            if (stored.Equals(password))
            {
                return true;
            }
            try
            {
                return CommonFunction.Decrypt(stored) == password;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Turns text into a SQL numeric literal: "42" gives 42, " 7 " gives 7 because TryParse
        /// allows surrounding spaces, and "abc", "" or null give NULL, so a comparison such as
        /// UserId=NULL selects no rows.
        /// </summary>
        private static string SqlNumber(string value)
        {
            long number;
            return long.TryParse(value, out number) ? number.ToString() : "NULL";
        }
    }

}
