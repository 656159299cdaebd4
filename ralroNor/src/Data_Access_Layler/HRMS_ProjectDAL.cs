/*
 * Reads and writes projects in HRMS_Project, and also gives row counts and a manager-wise
 * timesheet summary from related tables, all built as SQL text and run through the inherited
 * eTime_ helpers. AddorEditProject calls validateProject first and writes only when it returns an
 * empty string. The write is an update or an insert picked from the ProjectId key, followed by a
 * log entry through LoggingDAL. GetProjectDetails maps one row onto an HRMS_Project with fixed
 * defaults for nulls, and GetManagerPendingApproval combines EmployeeDAL lookups with one count
 * query per manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using ralroNor.ClassObj;
using System.Web.Mvc;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// HRMS_ProjectDAL deals with CRD operation of Project Master
    /// </summary>
    public partial class HRMS_ProjectDAL : DatabaseGlobal
    {
        /// <summary>
        /// AddorEditProject function is used to Add/Edit the details of Project in the database 
        /// </summary>
        /// <param name="objHashtable">object hashtable to hold the details of object</param>
        /// <param name="FilterExpression">filterexpression to hold the condition of update statemnet</param>
        /// <returns>string value with message</returns>
        public string AddorEditProject(Hashtable objHashtable, string FilterExpression)
        {
            LoggingDAL objLoggingManagement = new LoggingDAL();
            // Validation runs before anything else; any non-empty message is returned as is and no
            // SQL is written.
            string strMessage = validateProject(objHashtable), strSQLQuery = string.Empty;

            if (strMessage == "")
            {
                // A positive ProjectId means update, using the caller's FilterExpression as the
                // row condition; zero or a missing key (Convert.ToInt32 of null is 0) means
                // insert.
                if (Convert.ToInt32(objHashtable["ProjectId"]) > 0)
                {
                    // ProjectId is removed from the caller's Hashtable before the command is
                    // built, so the table passed in no longer holds it after the call.
                    objHashtable.Remove("ProjectId");
                    strSQLQuery = generateUpdateCommand("HRMS_Project", objHashtable, FilterExpression);
                    eTime_ExecuteNonQuery(strSQLQuery);
                    objLoggingManagement.InserLog(" Project  updated  - " + objHashtable["ProjectCode"].ToString().Trim(), "0", "0");
                    return "Project Saved Successfully.";
                }
                else
                {
                    objHashtable.Remove("ProjectId");
                    strSQLQuery = generateInsertCommand("HRMS_Project", objHashtable);
                    eTime_ExecuteNonQuery(strSQLQuery);
                    objLoggingManagement.InserLog(" Project  Added  - " + objHashtable["ProjectCode"].ToString().Trim(), "0", "0");
                    return "Project Saved Successfully.";
                }
            }
            else
            {
                return strMessage;
            }
        }

        /// <summary>
        /// Validate Project Details
        /// </summary>
        /// <param name="objHashtable">Hashtable of DataTable with project details</param>
        /// <returns>String</returns>
        public string validateProject(Hashtable objHashtable)
        {
            // ProjectName and ProjectCode must be present in the Hashtable; a missing key yields
            // null and ToString throws here.
            if (objHashtable["ProjectName"].ToString().Trim() == "")
            {
                return "Please enter the Project name.";
            }
            if (objHashtable["ProjectCode"].ToString().Trim() == "")
            {
                return "Please enter the Project Code.";
            }
            // The duplicate check is on ProjectCode, with single quotes doubled for the SQL
            // literal. The ProjectId<> condition leaves out the row being edited, and for a new
            // project the id is 0, so every existing row is compared. For example, code 'P01'
            // already held by ProjectId 4 blocks a new project but not an edit of project 4.
            string strSQLQuery = "SELECT Count(*) from HRMS_Project where ProjectCode='" + objHashtable["ProjectCode"].ToString().Replace("'", "''") + "' and ProjectId<>" + Convert.ToInt32(objHashtable["ProjectId"]).ToString();
            if (Convert.ToInt32(eTime_ExecuteScalar(strSQLQuery)) > 0)
            {
                return "Project Name is already exists";
            }
            return "";
        }

        /// <summary>
        /// DeleteProject function is used to Delete the details of Project in the database 
        /// </summary>
        /// <param name="ProjectId">ID of the Project</param>
        /// <returns>string value with message</returns>
        public string DeleteProject(int ProjectId)
        {
            LoggingDAL objLoggingManagement = new LoggingDAL();
            string strSQLQuery = "Delete from HRMS_Project Where ProjectId=" + ProjectId.ToString();
            eTime_ExecuteNonQuery(strSQLQuery);
            objLoggingManagement.InserLog(" Project  Deleted  - " + ProjectId.ToString(), "0", "0");
            return "Project Deleted Successfully.";
        }

        /// <summary>
        /// GetProjectDetails Function is used to get the details of Project
        /// </summary>
        /// <param name="ProjectId">ID of Project</param>
        /// <returns>HRMS_Project object with data</returns>
        public HRMS_Project GetProjectDetails(int ProjectId)
        {
            HRMS_Project objProject = new HRMS_Project();
            // When no row matches, the new HRMS_Project is returned without any assignments.
            string strSQLQuery = "select * from HRMS_Project where ProjectId=" + ProjectId.ToString();
            DataTable dtTable = eTime_ReturnDataTable(strSQLQuery);
            if (dtTable.Rows.Count > 0)
            {
                // ProjectId and ClientId are converted without a DBNull check, so a null in either
                // throws InvalidCastException; the other columns fall back to an empty string, 0
                // or 1900-01-01.
                objProject.ProjectId = Convert.ToInt32(dtTable.Rows[0]["ProjectId"]);
                objProject.ClientId = Convert.ToInt32(dtTable.Rows[0]["ClientId"]);
                objProject.ProjectCode = (dtTable.Rows[0]["ProjectCode"] == DBNull.Value) ? "" : dtTable.Rows[0]["ProjectCode"].ToString();
                objProject.ProjectName = (dtTable.Rows[0]["ProjectName"] == DBNull.Value) ? "" : dtTable.Rows[0]["ProjectName"].ToString();
                objProject.ProjectStatus = (dtTable.Rows[0]["ProjectStatus"] == DBNull.Value) ? "" : dtTable.Rows[0]["ProjectStatus"].ToString();
                // A null start or end date comes back as 1900-01-01, the value to test for when no
                // date was stored.
                objProject.ProjectStartDate = (dtTable.Rows[0]["ProjectStartDate"] == DBNull.Value) ? DateTime.Parse("1900-01-01") : Convert.ToDateTime(dtTable.Rows[0]["ProjectStartDate"]);
                objProject.ProjectEndDate = (dtTable.Rows[0]["ProjectEndDate"] == DBNull.Value) ? DateTime.Parse("1900-01-01") : Convert.ToDateTime(dtTable.Rows[0]["ProjectEndDate"]);
                objProject.ProjectDescription = (dtTable.Rows[0]["ProjectDescription"] == DBNull.Value) ? "" : dtTable.Rows[0]["ProjectDescription"].ToString();
                objProject.IsBillable = (dtTable.Rows[0]["IsBillable"] == DBNull.Value) ? 0 : Convert.ToInt32(dtTable.Rows[0]["IsBillable"]);
                objProject.AllowToEnterNonBillableTask = (dtTable.Rows[0]["AllowToEnterNonBillableTask"] == DBNull.Value) ? 0 : Convert.ToInt32(dtTable.Rows[0]["AllowToEnterNonBillableTask"]);
                // If EstimatedHours holds a fractional value, Convert.ToInt32 rounds to the
                // nearest integer with ties to even, so 2.5 becomes 2 and 3.5 becomes 4.
                objProject.EstimatedHours = (dtTable.Rows[0]["EstimatedHours"] == DBNull.Value) ? 0 : Convert.ToInt32(dtTable.Rows[0]["EstimatedHours"]);
            }
            dtTable.Dispose();
            return objProject;
        }

        /// <summary>
        /// Load drop down for Project Status
        /// </summary>
        /// <returns>List of SelectListItem</returns>
        public List<SelectListItem> LoadProjectStatus()
        {
            // Three fixed status options, each with the same string as Text and Value.
            return new List<SelectListItem>
            {
                new SelectListItem{Text="Started",Value="Started"},
                new SelectListItem{Text="Pending",Value="Pending"},
                new SelectListItem{Text="Completed",Value="Completed"}
            };
        }

        /// <summary>
        /// Get total count of Client available
        /// </summary>
        /// <returns>int</returns>
        public int GetTotalClientCount()
        {
            // Both totals count every row in their table, with no filter.
            string strSQLQuery = "SELECT COUNT(*) FROM HRMS_Client";
            return eTime_ExecuteScalarInt(strSQLQuery);
        }

        /// <summary>
        /// Get total count of Project available
        /// </summary>
        /// <returns>int</returns>
        public int GetTotalProjectCount()
        {
            string strSQLQuery = "SELECT COUNT(*) FROM HRMS_Project";
            return eTime_ExecuteScalarInt(strSQLQuery);
        }

        /// <summary>
        /// Get total employee count with respect to client
        /// </summary>
        /// <param name="ClientId">ID of Client</param>
        /// <returns>int</returns>
        public int GetEmployeeProjectCountByClientId(int ClientId)
        {
            // Counts assignment rows, not distinct employees: an employee on two projects of the
            // same client adds 2.
            string strSQLQuery = "SELECT COUNT(*) FROM HRMS_EmployeeProject INNER JOIN HRMS_Project ON HRMS_EmployeeProject.ProjectId=HRMS_Project.ProjectId WHERE ClientId=" + ClientId.ToString();
            return eTime_ExecuteScalarInt(strSQLQuery);
        }

        #region ManagerUnsubmittedTimesheets

        /// <summary>
        /// Get manager wise count of timesheets with the given approval state
        /// </summary>
        /// <param name="IsApproved">Approval state of the timesheets</param>
        /// <returns>DataTable</returns>
        public DataTable GetManagerPendingApproval(int IsApproved)
        {
            // The result has one row per manager with at least one reporting employee: the
            // manager's code and name, and the count of that team's timesheets with the given
            // IsApproved value.
            DataTable dtData = new DataTable();
            dtData.Columns.Add("EmployeeCode", typeof(string));
            dtData.Columns.Add("EmployeeName", typeof(string));
            dtData.Columns.Add("TotalCount", typeof(int));
            EmployeeDAL objEmp = new EmployeeDAL();
            // Distinct reporting-manager ids from the join, restricted by Status='Working' and
            // RecordStatus=1.
            string strSQLQuery = "SELECT distinct ReportingManagerId FROM EmployeeReportingManagers INNER JOIN Employees ON EmployeeReportingManagers.EmployeeId = Employees.EmployeeId where Status='Working' and RecordStatus=1";
            DataTable dtManagers = new DataTable();
            eTime_FillDataTable(strSQLQuery, "", dtManagers, "");
            foreach (DataRow dr in dtManagers.Rows)
            {
                // Each manager's details and reporting list come from EmployeeDAL, one lookup pair
                // per manager.
                Staff objStaf = objEmp.GetEmployeeDetails(Convert.ToInt64(dr["ReportingManagerId"]));
                List<Staff> lstEmp = objEmp.GetReportingEmployeeList(objStaf.StaffId);
                string strIds = "";
                foreach (Staff staff in lstEmp)
                {
                    strIds += staff.StaffId.ToString() + ",";
                }
                // Drops the trailing comma, so staff ids 5 and 9 build "5,9," which becomes "5,9"
                // for the IN list.
                if (strIds.EndsWith(","))
                {
                    strIds = strIds.Remove(strIds.LastIndexOf(","));
                }
                // Managers with no reporting staff are skipped, which also keeps the count query
                // from being built with an empty IN ().
                if (!string.IsNullOrWhiteSpace(strIds))
                {
                    DataRow drowParent = dtData.NewRow();
                    drowParent["EmployeeCode"] = objStaf.StaffCode;
                    drowParent["EmployeeName"] = objStaf.StaffName;
                    // Counts the team's timesheets in a single query per manager, matching
                    // EmployeeId against the joined id list.
                    strSQLQuery = string.Format("SELECT COUNT(*) FROM HRMS_EmployeeTimeSheet WHERE IsApproved={0} AND EmployeeId in ({1})", IsApproved, strIds);
                    int iTotalCount = eTime_ExecuteScalarInt(strSQLQuery);
                    drowParent["TotalCount"] = iTotalCount;
                    dtData.Rows.Add(drowParent);
                }
            }
            return dtData;

        }

        #endregion
        public void GetUnsubmittedEmpTimeSheet()
        {
            string strSQLQuery = "SELECT * FROM HRMS_EmployeeProject";
            DataTable dtAll = eTime_ReturnDataTable(strSQLQuery);
            // ToTable(true, "EmployeeId") yields the distinct EmployeeId values from all
            // assignment rows, and Select then gathers each employee's rows from the full table.
            DataTable dt = dtAll.DefaultView.ToTable(true, "EmployeeId");
            foreach (DataRow dr in dt.Rows)
            {
                string strEmployeeId = dr["EmployeeId"].ToString();
                DataRow[] dArr = dtAll.Select("EmployeeId=" + strEmployeeId);
                if (dArr.Length > 0)
                {
                    foreach (DataRow d in dArr)
                    {
                        string strProjectId = d["ProjectId"].ToString();
                        strSQLQuery = "SELECT COUNT(*) FROM HRMS_EmployeeTimeSheet WHERE EmployeeId=" + strEmployeeId + " AND (SunProjectId1=" + strProjectId + " OR SunProjectId2=" + strProjectId + " OR SunProjectId3=" + strProjectId + " OR SunProjectId4=" + strProjectId + " OR SunProjectId5=" + strProjectId + " OR SunProjectId6=" + strProjectId + ")";
                    }
                }
            }
        }
    }
}
