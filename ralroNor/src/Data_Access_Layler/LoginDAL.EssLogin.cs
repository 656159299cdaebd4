/*
 * Signs an employee in to the self-service portal and builds the employee object along with the
 * people around them. ESSEmployeeLogin looks for a working, active Employees row that matches the
 * password or, for single sign-on, the login name or e-mail. It passes the first match to
 * LoadESSEmployee. LoadESSEmployee copies the row's columns, then runs two queries on
 * EmployeeReportingManagers: one for this person's working reportees and one for their working
 * managers. A failed check or no match leaves the out value null, so callers must test it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class LoginDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Signs a working employee in to the self-service portal by LoginName and LoginPassword
        /// (the password as stored, i.e. encrypted with CommonFunction.Encrypt). With
        /// IsSingleSignOn the sign-in service has already checked the person, so LoginName may
        /// also be the employee's e-mail address and no password is compared. objESSEmployee is
        /// the signed-in employee with managers and reportees, or null when nobody matches.
        /// </summary>
        public void ESSEmployeeLogin(string LoginName, string LoginPassword, out ESSEmployee objESSEmployee, bool IsSingleSignOn)
        {
            // Assigned first so that every early return below hands the caller null.
            objESSEmployee = null;
            // A blank name returns before any query runs.
            if (string.IsNullOrWhiteSpace(LoginName))
            {
                return;
            }
            DataTable dt;
            // The text ends in "and ", so each branch appends only its own match condition.
            string strSQL = "select EmployeeId,EmployeeCode,EmployeeName,Gender,Designation,CompanyId,CategoryId,HolidayGroup,LoginName,LoginPassword,WebTokenId from Employees where Status='Working' and RecordStatus=1 and ";
            if (IsSingleSignOn)
            {
                dt = eTime_ReturnDataTableWithParameters(strSQL + "(LoginName=@p0 or Email=@p1)", "", LoginName.Trim(), LoginName.Trim());
            }
            else
            {
                // An empty password ends the sign-in without a query, so a row whose stored
                // password is empty cannot be reached this way.
                if (string.IsNullOrEmpty(LoginPassword))
                {
                    return;
                }
                // Unlike the name, the password is not trimmed and must equal the stored text
                // exactly.
                dt = eTime_ReturnDataTableWithParameters(strSQL + "LoginName=@p0 and LoginPassword=@p1", "", LoginName.Trim(), LoginPassword);
            }
            if (dt.Rows.Count == 0)
            {
                return;
            }
            // Only the first row is used. The query has no ORDER BY, so when a single sign-on
            // value matches several rows, the database decides which one wins.
            objESSEmployee = LoadESSEmployee(dt.Rows[0]);
        }

        /// <summary>
        /// Windows (Active Directory) sign-in. It needs a directory service, which this
        /// installation does not have, so nobody is signed in (objESSEmployee is null) and the
        /// portal answers as for an unknown user.
        /// </summary>
        public void ESSEmployeeLoginActiveDirectory(out ESSEmployee objESSEmployee)
        {
            objESSEmployee = null;
        }

        /// <summary>
        /// A null CompanyId or CategoryId becomes 0, and a null HolidayGroup becomes "0".
        /// </summary>
        ESSEmployee LoadESSEmployee(DataRow dr)
        {
            ESSEmployee objESSEmployee = new ESSEmployee();
            objESSEmployee.EmployeeId = Convert.ToInt32(dr["EmployeeId"]);
            objESSEmployee.EmployeeCode = Convert.ToString(dr["EmployeeCode"]);
            objESSEmployee.EmployeeName = Convert.ToString(dr["EmployeeName"]);
            objESSEmployee.Gender = Convert.ToString(dr["Gender"]);
            objESSEmployee.Designation = Convert.ToString(dr["Designation"]);
            objESSEmployee.CompanyId = dr["CompanyId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["CompanyId"]);
            objESSEmployee.CategoryId = dr["CategoryId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["CategoryId"]);
            objESSEmployee.HolidayGroup = dr["HolidayGroup"] == DBNull.Value ? "0" : Convert.ToString(dr["HolidayGroup"]);
            objESSEmployee.LoginName = Convert.ToString(dr["LoginName"]);
            objESSEmployee.LoginPassword = Convert.ToString(dr["LoginPassword"]);
            objESSEmployee.WebTokenId = Convert.ToString(dr["WebTokenId"]);

            // DISTINCT covers the id and the level together, so someone listed at two levels comes
            // back twice; the Contains check keeps one entry per id.
            DataTable dtReportees = eTime_ReturnDataTableWithParameters("select distinct EmployeeReportingManagers.EmployeeId,EmployeeReportingManagers.ManagerLevel from EmployeeReportingManagers inner join Employees on EmployeeReportingManagers.EmployeeId=Employees.EmployeeId where EmployeeReportingManagers.ReportingManagerId=@p0 and Employees.Status='Working' and Employees.RecordStatus=1", "", objESSEmployee.EmployeeId);
            List<string> lstReportingEmployees = new List<string>();
            foreach (DataRow drReportee in dtReportees.Rows)
            {
                string strEmployeeId = Convert.ToString(drReportee["EmployeeId"]);
                if (!lstReportingEmployees.Contains(strEmployeeId))
                {
                    lstReportingEmployees.Add(strEmployeeId);
                }
                // One row with level "Primary" is enough to set IsPrimaryManager; nothing here
                // sets it back to false.
                if (Convert.ToString(drReportee["ManagerLevel"]) == "Primary")
                {
                    objESSEmployee.IsPrimaryManager = true;
                }
            }
            objESSEmployee.ReportingEmployees = lstReportingEmployees;
            // Ids are joined without spaces, so reportees 12 and 15 give "12,15"; no reportees
            // give "" and IsManager false.
            objESSEmployee.strReportingEmployees = string.Join(",", lstReportingEmployees);
            objESSEmployee.IsManager = lstReportingEmployees.Count > 0;

            Hashtable objReportingManagers = new Hashtable();
            DataTable dtManagers = eTime_ReturnDataTableWithParameters("select distinct EmployeeReportingManagers.ReportingManagerId,Employees.EmployeeName from EmployeeReportingManagers inner join Employees on EmployeeReportingManagers.ReportingManagerId=Employees.EmployeeId where EmployeeReportingManagers.EmployeeId=@p0 and Employees.Status='Working' and Employees.RecordStatus=1", "", objESSEmployee.EmployeeId);
            foreach (DataRow drManager in dtManagers.Rows)
            {
                string strManagerId = Convert.ToString(drManager["ReportingManagerId"]);
                // Hashtable.Add throws on a repeated key, so a manager id that is already present
                // keeps its first name.
                if (!objReportingManagers.ContainsKey(strManagerId))
                {
                    objReportingManagers.Add(strManagerId, Convert.ToString(drManager["EmployeeName"]));
                }
            }
            objESSEmployee.ReportingManagers = objReportingManagers;
            return objESSEmployee;
        }
    }
}
