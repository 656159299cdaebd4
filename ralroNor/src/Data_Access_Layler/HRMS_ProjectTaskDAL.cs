using System;
using System.Collections;
using System.Data;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// HRMS_ProjectTaskDAL deals with CRD operation of Project Task
    /// </summary>
    public class HRMS_ProjectTaskDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// AddorEditProjectTask function is used to Add/Edit the details of ProjectTask in the database 
        /// </summary>
        /// <param name="objHashtable">object hashtable to hold the details of object</param>
        /// <param name="FilterExpression">filterexpression to hold the condition of update statemnet</param>
        /// <returns>string value with message</returns>
        public string AddorEditProjectTask(Hashtable objHashtable, string FilterExpression)
        {
            LoggingDAL objLoggingManagement = new LoggingDAL();
            // Validation runs first. Any non-empty message stops the save and is returned as is.
            string strMessage = validateProjectTask(objHashtable), strSQLQuery = "";
            if (strMessage == "")
            {
                // A ProjectTaskId above zero updates the row chosen by FilterExpression. Zero or
                // null selects an insert.
                if (Convert.ToInt32(objHashtable["ProjectTaskId"]) > 0)
                {
                    // ProjectTaskId is removed from the caller's hashtable so the key column is
                    // not written.
                    objHashtable.Remove("ProjectTaskId");
                    strSQLQuery = generateUpdateCommand("HRMS_ProjectTask", objHashtable, FilterExpression);
                    eTime_ExecuteNonQuery(strSQLQuery);
                    // TaskName is guaranteed non-empty here by validateProjectTask.
                    objLoggingManagement.InserLog(" ProjectTask  updated  - " + objHashtable["TaskName"].ToString().Trim(), "0", "0");
                    return "ProjectTask Saved Successfully.";
                }
                else
                {
                    objHashtable.Remove("ProjectTaskId");
                    strSQLQuery = generateInsertCommand("HRMS_ProjectTask", objHashtable);
                    eTime_ExecuteNonQuery(strSQLQuery);
                    objLoggingManagement.InserLog(" ProjectTask  Added  - " + objHashtable["TaskName"].ToString().Trim(), "0", "0");
                    return "ProjectTask Saved Successfully.";
                }
            }
            else
            {
                return strMessage;
            }
        }

        /// <summary>
        /// Validate Project Task details
        /// </summary>
        /// <param name="objHashtable">Hashtable of DataTable with Project Task details</param>
        /// <returns>String</returns>
        public string validateProjectTask(Hashtable objHashtable)
        {
            // TaskName must be present and non-null in the hashtable, or ToString throws before
            // any message is returned.
            if (objHashtable["TaskName"].ToString().Trim() == "")
            {
                return "Please enter the TaskName";
            }
            // Task names must be unique only within one ProjectId, so the same name under another
            // project passes. The task's own id is excluded so an unchanged re-save passes. A
            // missing ProjectId or ProjectTaskId is read as 0.
            string strSQLQuery = "SELECT Count(*) from HRMS_ProjectTask where TaskName='" + objHashtable["TaskName"].ToString().Replace("'", "''") + "' and ProjectId=" + Convert.ToInt32(objHashtable["ProjectId"]).ToString() + " and ProjectTaskId<>" + Convert.ToInt32(objHashtable["ProjectTaskId"]).ToString();
            if (Convert.ToInt32(eTime_ExecuteScalar(strSQLQuery)) > 0)
            {
                return "Task Name is already exists";
            }
            return "";
        }

        /// <summary>
        /// DeleteProjectTask function is used to Delete the details of ProjectTask in the database 
        /// </summary>
        /// <param name="ProjectTaskId">ID of the ProjectTask</param>
        /// <returns>string value with message</returns>
        public string DeleteProjectTask(int ProjectTaskId)
        {
            LoggingDAL objLoggingManagement = new LoggingDAL();
            // The success message is returned whether or not a row matched the id.
            string strSQLQuery = "Delete from HRMS_ProjectTask Where ProjectTaskId=" + ProjectTaskId.ToString();
            eTime_ExecuteNonQuery(strSQLQuery);
            objLoggingManagement.InserLog(" ProjectTask  Deleted  - " + ProjectTaskId.ToString(), "0", "0");
            return "ProjectTask Deleted Successfully.";
        }

        /// <summary>
        /// GetProjectTaskDetails function is used to get ProjectTask Details
        /// </summary>
        /// <param name="ProjectTaskId">ID of the ProjectTask</param>
        /// <returns>HRMS_ProjectTask object with data</returns>
        public HRMS_ProjectTask GetProjectTaskDetails(int ProjectTaskId)
        {
            HRMS_ProjectTask objProjectTask = new HRMS_ProjectTask();
            string strSQLQuery = "select * from HRMS_ProjectTask where ProjectTaskId=" + ProjectTaskId.ToString();
            DataTable dtTable = eTime_ReturnDataTable(strSQLQuery);
            // When no row matches, a default HRMS_ProjectTask is returned rather than null.
            if (dtTable.Rows.Count > 0)
            {
                objProjectTask.ProjectTaskId = Convert.ToInt32(dtTable.Rows[0]["ProjectTaskId"]);
                objProjectTask.ProjectId = Convert.ToInt32(dtTable.Rows[0]["ProjectId"]);
                // If EstimatedHours holds a fractional value, Convert.ToInt32 rounds it to the
                // nearest integer, with ties going to even: 2.5 gives 2 and 3.5 gives 4.
                objProjectTask.EstimatedHours = (dtTable.Rows[0]["EstimatedHours"] == DBNull.Value) ? 0 : Convert.ToInt32(dtTable.Rows[0]["EstimatedHours"]);
                objProjectTask.TaskName = (dtTable.Rows[0]["TaskName"] == DBNull.Value) ? "" : dtTable.Rows[0]["TaskName"].ToString();
                objProjectTask.BillingType = (dtTable.Rows[0]["BillingType"] == DBNull.Value) ? "" : dtTable.Rows[0]["BillingType"].ToString();
                // A null date becomes 1900-01-01, so callers must treat that date as "not set".
                objProjectTask.TaskStartDate = (dtTable.Rows[0]["TaskStartDate"] == DBNull.Value) ? DateTime.Parse("1900-01-01") : Convert.ToDateTime(dtTable.Rows[0]["TaskStartDate"]);
                objProjectTask.TaskEndDate = (dtTable.Rows[0]["TaskEndDate"] == DBNull.Value) ? DateTime.Parse("1900-01-01") : Convert.ToDateTime(dtTable.Rows[0]["TaskEndDate"]);
                objProjectTask.TaskDescription = (dtTable.Rows[0]["TaskDescription"] == DBNull.Value) ? "" : dtTable.Rows[0]["TaskDescription"].ToString();
            }
            dtTable.Dispose();
            return objProjectTask;
        }
    }
}
