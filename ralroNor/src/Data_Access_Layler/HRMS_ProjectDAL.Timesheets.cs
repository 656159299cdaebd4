/*
 * Saves, deletes and reads weekly employee timesheets in HRMS_EmployeeTimeSheet, and builds the
 * project and task drop-downs that the timesheet page offers for a week. Editing and deleting both
 * call HRMS_EmployeeSheetEntryStatus first, so a timesheet can change only while its IsApproved is
 * still 0. An insert is refused when the employee already has a sheet with the same start date.
 * The project and task queries share one overlap test against the week's dates, and
 * GetEstimatePrice reads a travel request's estimate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web.Mvc;
using ralroNor.ClassObj;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    public partial class HRMS_ProjectDAL : DatabaseGlobal
    {
        #region Employee timesheet (HRMS_EmployeeTimeSheet)

        /// <summary>
        /// Saves a weekly timesheet: a new one when FilterExpression is empty, else the one the
        /// expression names (only while it is still pending). One timesheet per employee and week.
        /// </summary>
        /// <param name="objHashtable">columns of the timesheet, EmployeeTimeSheetId included</param>
        /// <param name="FilterExpression">condition of the update statement</param>
        /// <returns>string value with message</returns>
        public string AddEditHRMS_EmployeeTimeSheet(Hashtable objHashtable, string FilterExpression)
        {
            // A new LoggingDAL is made for each call, and each successful save writes one log line
            // naming the EmployeeId.
            LoggingDAL objLoggingManagement = new LoggingDAL();
            // The id decides the path: a positive value updates that sheet, while zero or a
            // missing key inserts a new one (Convert.ToInt32 gives 0 for null).
            int intEmployeeTimeSheetId = Convert.ToInt32(objHashtable["EmployeeTimeSheetId"]);
            // The id is removed so it is not written as a column value; the update receives it
            // separately as the key.
            objHashtable.Remove("EmployeeTimeSheetId");
            if (intEmployeeTimeSheetId > 0)
            {
                // Any status other than 0, such as 1 for approved or 2 for declined, blocks the
                // edit.
                if (HRMS_EmployeeSheetEntryStatus(intEmployeeTimeSheetId) != 0)
                {
                    return "Entry Cannot be Edited Since it has already been Approved/Declined";
                }
                eTime_UpdateWithParameters("HRMS_EmployeeTimeSheet", objHashtable, "EmployeeTimeSheetId", intEmployeeTimeSheetId);
                objLoggingManagement.InserLog(" TimeSheet updated - EmployeeId " + objHashtable["EmployeeId"].ToString(), "0", "0");
                return "TimeSheet Saved Successfully.";
            }
            // The one-sheet-per-week rule is checked only on insert, by an exact match of
            // EmployeeId and TimeSheetStartDate.
            int intCount = eTime_ExecuteScalarIntWithParameters("SELECT COUNT(*) FROM HRMS_EmployeeTimeSheet WHERE EmployeeId=@p0 AND TimeSheetStartDate=@p1", "", objHashtable["EmployeeId"], objHashtable["TimeSheetStartDate"]);
            if (intCount > 0)
            {
                return "TimeSheet for this week already exists.";
            }
            eTime_InsertWithParameters("HRMS_EmployeeTimeSheet", objHashtable);
            objLoggingManagement.InserLog(" TimeSheet added - EmployeeId " + objHashtable["EmployeeId"].ToString(), "0", "0");
            return "TimeSheet Saved Successfully.";
        }

        /// <summary>
        /// Deletes a timesheet that is still pending.
        /// </summary>
        public string DeleteEmployeeTimeSheet(int EmployeeTimeSheetId)
        {
            // The same pending-only guard as the edit path.
            if (HRMS_EmployeeSheetEntryStatus(EmployeeTimeSheetId) != 0)
            {
                return "Entry Cannot be Deleted Since it has already been Approved/Declined";
            }
            eTime_ExecuteNonQueryWithParameters("DELETE FROM HRMS_EmployeeTimeSheet WHERE EmployeeTimeSheetId=@p0", "", EmployeeTimeSheetId);
            new LoggingDAL().InserLog(" TimeSheet deleted - EmployeeTimeSheetId " + EmployeeTimeSheetId.ToString(), "0", "0");
            return "TimeSheet Deleted Successfully.";
        }

        /// <summary>
        /// The timesheet's approval state: 0 pending, 1 approved, 2 declined.
        /// </summary>
        public int HRMS_EmployeeSheetEntryStatus(int EmployeeTimeSheetId)
        {
            return eTime_ExecuteScalarIntWithParameters("SELECT IsApproved FROM HRMS_EmployeeTimeSheet WHERE EmployeeTimeSheetId=@p0", "", EmployeeTimeSheetId);
        }

        public HRMS_EmployeeTimeSheet LoadHRMS_EmployeeTimeSheet(int EmployeeTimeSheetId)
        {
            DataTable objData = eTime_ReturnDataTableWithParameters("SELECT * FROM HRMS_EmployeeTimeSheet WHERE EmployeeTimeSheetId=@p0", "", EmployeeTimeSheetId);
            // Only the first matching row is mapped; an unknown id gives a new, empty
            // HRMS_EmployeeTimeSheet instead of null.
            List<HRMS_EmployeeTimeSheet> objList = CommonFunction.ConvertDataTable<HRMS_EmployeeTimeSheet>(objData);
            objData.Dispose();
            return objList.Count > 0 ? objList[0] : new HRMS_EmployeeTimeSheet();
        }

        /// <summary>
        /// The projects the employee is put on that run in the week StartDate..EndDate.
        /// </summary>
        public List<SelectListItem> GetEmployeeProjectList(int EmployeeId, DateTime StartDate, DateTime EndDate)
        {
            // A project runs in the week when it starts on or before the week's end and ends on or
            // after the week's start, and a null date counts as open. For example, a project that
            // ends on the week's first day still appears. DISTINCT keeps each project once when
            // the employee is linked to it more than once.
            string strSQLQuery = "SELECT DISTINCT HRMS_Project.ProjectId, HRMS_Project.ProjectCode, HRMS_Project.ProjectName FROM HRMS_EmployeeProject INNER JOIN HRMS_Project ON HRMS_EmployeeProject.ProjectId=HRMS_Project.ProjectId " +
                "WHERE HRMS_EmployeeProject.EmployeeId=@p0 AND (HRMS_Project.ProjectStartDate IS NULL OR HRMS_Project.ProjectStartDate<=@p1) AND (HRMS_Project.ProjectEndDate IS NULL OR HRMS_Project.ProjectEndDate>=@p2) ORDER BY HRMS_Project.ProjectCode";
            // The parameters are crossed to fit the overlap test: @p1 is EndDate and @p2 is
            // StartDate, both passed as yyyy-MM-dd text.
            DataTable objData = eTime_ReturnDataTableWithParameters(strSQLQuery, "", EmployeeId, EndDate.ToString("yyyy-MM-dd"), StartDate.ToString("yyyy-MM-dd"));
            List<SelectListItem> objList = new List<SelectListItem>();
            foreach (DataRow dr in objData.Rows)
            {
                objList.Add(new SelectListItem() { Value = dr["ProjectId"].ToString(), Text = dr["ProjectCode"].ToString() + " - " + dr["ProjectName"].ToString() });
            }
            objData.Dispose();
            return objList;
        }

        /// <summary>
        /// The tasks of the given projects (comma separated ids) that run in the week
        /// StartDate..EndDate.
        /// </summary>
        public List<SelectListItem> GetProjectTaskByProjectIds(string ProjectIds, DateTime StartDate, DateTime EndDate)
        {
            List<SelectListItem> objList = new List<SelectListItem>();
            // The two dates go in first so that they take @p0 (week end) and @p1 (week start), as
            // the query expects; ParameterList is given the same list along with ProjectIds.
            List<object> lstValues = new List<object>() { EndDate.ToString("yyyy-MM-dd"), StartDate.ToString("yyyy-MM-dd") };
            string strProjectIdList = ParameterList(ProjectIds, lstValues);
            // An empty placeholder list means there are no usable project ids, so no query runs
            // and the empty list is returned.
            if (strProjectIdList == "")
            {
                return objList;
            }
            string strSQLQuery = "SELECT ProjectTaskId, TaskName FROM HRMS_ProjectTask WHERE (TaskStartDate IS NULL OR TaskStartDate<=@p0) AND (TaskEndDate IS NULL OR TaskEndDate>=@p1) AND ProjectId IN (" + strProjectIdList + ") ORDER BY TaskName";
            DataTable objData = eTime_ReturnDataTableWithParameters(strSQLQuery, "", lstValues.ToArray());
            foreach (DataRow dr in objData.Rows)
            {
                objList.Add(new SelectListItem() { Value = dr["ProjectTaskId"].ToString(), Text = dr["TaskName"].ToString() });
            }
            objData.Dispose();
            return objList;
        }
        #endregion

        /// <summary>
        /// The estimated price of a travel request, proposed as the amount of its expense claim.
        /// </summary>
        public decimal GetEstimatePrice(int EmployeeTravelRequestID)
        {
            // A missing request and a null estimate both give 0.
            object objValue = eTime_ExecuteScalarWithParameters("SELECT EstimatePrice FROM Proll_EmployeeTravelRequest WHERE EmployeeTravelRequestID=@p0", "", EmployeeTravelRequestID);
            if (objValue == null || objValue == DBNull.Value)
            {
                return 0;
            }
            return Convert.ToDecimal(objValue);
        }
    }
}
