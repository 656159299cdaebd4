/*
 * Builds the rows for a Kendo grid that shows the timesheets of the employees who report to the
 * signed-in manager over a date range. The manager is read from session state. The manager's
 * reporting employee IDs are joined into a comma-separated list, and that list plus the two dates
 * form the filter condition passed to DataGridDAL for the timesheet rows. The project and task
 * tables are loaded once per request and searched in memory. This lets each of the up to six
 * project/task/hours slots per weekday, Sunday to Saturday, show a project code and a task name
 * instead of numeric IDs. Each slot with positive hours also adds one line to a text summary of
 * the week. Kendo then applies the grid request to the finished list, and the result is returned
 * as JSON; a user who is not a manager gets an empty grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
namespace SmartOfficePayroll.Controllers
{

    public partial class ManagerDetailController : Controller
    {

        /// <summary>
        /// Grid read action. Kendo model-binds objRequest from the grid's paging, sorting and
        /// filtering parameters, and the MVC binder fills FromDate and ToDate from the same
        /// request. All matching timesheets are turned into grid objects in memory before Kendo
        /// picks out a page. The work therefore grows with the number of timesheets the reporting
        /// employees have in the range, not with the page size.
        /// </summary>
        public ActionResult ReadEmployeesTimeSheetDataSource([DataSourceRequest] DataSourceRequest objRequest, DateTime FromDate, DateTime ToDate)
        {
            #region "Timesheet Spreadsheet"

            // A single DAL instance serves all three table reads below: timesheets, projects and
            // tasks.
            DataGridDAL objDAL = new DataGridDAL();

            // Stays empty when the user is not a manager. The action then still reaches the Kendo
            // step and returns an empty grid result instead of failing.
            List<HRMS_EmployeeTimeSheetGrid> lstEmployeeTimesheetData = new List<HRMS_EmployeeTimeSheetGrid>();
            // The "as" cast gives null when the session entry is missing or holds another type,
            // and the next line reads a property from it. The action therefore expects an
            // ESSEmployee to have been stored under this session key earlier in the user's
            // session.
            ESSEmployee objEss = Session["objESSEmployee"] as ESSEmployee;
            // Only managers get any rows. For everyone else the whole query and mapping block is
            // skipped.
            if (objEss.IsManager == true)
            {
                // Collects the reporting employee IDs as "id,id,...,". It becomes the IN list of
                // the timesheet condition below.
                string strReportingEmpIds = "";
                // Each reporting entry is converted to a string and parsed as an int. Entries that
                // do not parse are skipped without error, so only numeric IDs ever reach the
                // condition string.
                foreach (var manager in objEss.ReportingEmployees)
                {
                    int intEmpId;
                    // Example: entries 12, "abc" and 45 give "12,45," after the loop, because
                    // "abc" fails TryParse and is left out.
                    if (int.TryParse(Convert.ToString(manager), out intEmpId))
                        strReportingEmpIds = strReportingEmpIds + intEmpId + ",";
                }
                // Drops the trailing comma: "12,45," becomes "12,45". Remove cuts from the last
                // comma to the end, and because the string ends with that comma, only the comma
                // itself is removed.
                if(strReportingEmpIds.EndsWith(","))
                    strReportingEmpIds = strReportingEmpIds.Remove(strReportingEmpIds.LastIndexOf(",")); //Removes the last comma
                // When no entry parsed, the list is empty here and "in ()" would have no value.
                // "0" keeps the IN list well-formed with a single entry.
                if (String.IsNullOrWhiteSpace(strReportingEmpIds))
                    strReportingEmpIds = "0";
                // A timesheet matches when FromDate or ToDate falls inside its start-to-end range,
                // with both ends inclusive under "between". It must also belong to one of the
                // listed employees. Both dates are written as yyyy-MM-dd between # marks, so any
                // time-of-day part of the arguments is dropped. EmployeeId is qualified with the
                // HRMS_EmployeeTimeSheet table name, while the date columns are not.
                string strCondition = String.Format("(#{0:yyyy-MM-dd}# between TimeSheetStartDate and  TimeSheetEndDate or #{1:yyyy-MM-dd}# between TimeSheetStartDate and  TimeSheetEndDate) AND HRMS_EmployeeTimeSheet.EmployeeId in ({2})",FromDate, ToDate, strReportingEmpIds);
                // Reads the timesheet rows under the "HRMS_ManagerEmployeeTimeSheet" source name
                // with the condition above. Each returned row must carry the columns read below:
                // the IDs, employee code and name, the two dates, the six project, task and hours
                // columns for each of the seven days, and IsApproved.
                System.Data.DataTable dtTimeSheetData = objDAL.getDataGridRecords("HRMS_ManagerEmployeeTimeSheet", strCondition, "", "");

                // Loaded without a condition, so every project is available to the in-memory
                // lookups below. Each slot lookup then filters this table instead of making
                // another DAL call.
                System.Data.DataTable dtProjects = objDAL.getDataGridRecords("HRMS_Project", "", "", "");
                // Loaded whole for the same reason as the projects: task names are found per slot
                // by ProjectTaskId in memory.
                System.Data.DataTable dtProjectTasks = objDAL.getDataGridRecords("HRMS_ProjectTask", "", "", "");


                // One grid object is built per returned timesheet row, in the order the DAL
                // returned the rows. Kendo may reorder them later when the request asks for
                // sorting.
                foreach (System.Data.DataRow drData in dtTimeSheetData.Rows)
                {
                    // Fresh per row, so any slot that is skipped below keeps the object's default
                    // value for its project, task and hours properties.
                    HRMS_EmployeeTimeSheetGrid objEmpData = new HRMS_EmployeeTimeSheetGrid();
                    // Convert.ToInt32 throws on DBNull, so the two ID columns must always hold
                    // values in the returned rows.
                    objEmpData.EmployeeTimeSheetId = Convert.ToInt32(drData["EmployeeTimeSheetId"]);
                    objEmpData.EmployeeId = Convert.ToInt32(drData["EmployeeId"]);
                    // Code and name use Convert.ToString, which turns DBNull into an empty string
                    // instead of throwing.
                    objEmpData.EmployeeCode = Convert.ToString(drData["EmployeeCode"]);
                    objEmpData.EmployeeName = Convert.ToString(drData["EmployeeName"]);
                    // The start and end dates go to the grid unchanged. They are the same columns
                    // the condition above compared FromDate and ToDate against.
                    objEmpData.TimeSheetStartDate = Convert.ToDateTime(drData["TimeSheetStartDate"]);
                    objEmpData.TimeSheetEndDate = Convert.ToDateTime(drData["TimeSheetEndDate"]);
                    // Collects one line per slot whose hours are above zero, each ending in "\n".
                    // It stays "" for a timesheet with no positive hours, and the line order
                    // follows the code order: Sunday to Saturday, slot 1 to 6 within each day.
                    string strTimeSheetSummary = "";
                    #region "Sunday"

                    // Sunday slot 1. Every one of the 42 slots follows this pattern: the slot
                    // counts only when its project ID is above zero, and zero marks an empty slot.
                    // Convert.ToInt32 throws on DBNull, so the ID columns must hold numbers even
                    // for empty slots.
                    if (Convert.ToInt32(drData["SunProjectId1"]) > 0)
                    {
                        // DataTable.Select builds a filter such as "ProjectId=7" from the slot's
                        // value, and FirstOrDefault returns null when no project has that ID. The
                        // project-code property is then left at its default, and the summary line
                        // shows nothing for the project.
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["SunProjectId1"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            // The grid property named ProjectId receives the project's code text,
                            // not the numeric ID. It is the code that appears in the grid cell and
                            // in the summary line.
                            objEmpData.SunProjectId1 = dataRowsProject["ProjectCode"].ToString();
                        }
                        // The task lookup runs whether or not the project was found. It matches on
                        // ProjectTaskId alone and does not check that the task belongs to the
                        // project chosen above.
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["SunProjectTaskId1"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            // As with the project, the "ProjectTaskId" property holds the task's
                            // name. A task ID of 0 or one missing from the task table leaves it at
                            // its default.
                            objEmpData.SunProjectTaskId1 = dataRowsTask["TaskName"].ToString();
                        }
                        // Hours are copied as the text of the stored value, even when that value
                        // is zero. A filled slot with zero hours therefore still shows its
                        // project, task and "0" in the grid but adds no summary line.
                        objEmpData.SunBurnHours1 = drData["SunBurnHours1"].ToString();

                        if (Convert.ToDouble(drData["SunBurnHours1"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Sunday and Project Name " + objEmpData.SunProjectId1 + " and TaskName - " + objEmpData.SunProjectTaskId1 + " and Hours Worked -" + objEmpData.SunBurnHours1 + "\n";

                    }
                    // Sunday slot 2. Slots are tested independently, so slot 2 is mapped even when
                    // slot 1 is empty; the grid does not require slots to be filled in order.
                    if (Convert.ToInt32(drData["SunProjectId2"]) > 0)
                    {
                        // The same in-memory project search as slot 1, only reading the slot 2
                        // columns. Each slot re-filters the whole project table, so the cost per
                        // timesheet row grows with the project table's size.
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["SunProjectId2"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.SunProjectId2 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["SunProjectTaskId2"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.SunProjectTaskId2 = dataRowsTask["TaskName"].ToString();
                        }
                        // Copied before the positive-hours test, as in slot 1, so the grid and the
                        // summary can differ for zero-hour slots.
                        objEmpData.SunBurnHours2 = drData["SunBurnHours2"].ToString();

                        if (Convert.ToDouble(drData["SunBurnHours2"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Sunday and Project Name " + objEmpData.SunProjectId2 + " and TaskName - " + objEmpData.SunProjectTaskId2 + " and Hours Worked -" + objEmpData.SunBurnHours2 + "\n";
                    }
                    // Sunday slot 3. Its properties are set only inside this block, so an empty
                    // slot leaves them at their defaults rather than showing stale values, because
                    // the grid object is new for each row.
                    if (Convert.ToInt32(drData["SunProjectId3"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["SunProjectId3"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.SunProjectId3 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["SunProjectTaskId3"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.SunProjectTaskId3 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.SunBurnHours3 = drData["SunBurnHours3"].ToString();

                        if (Convert.ToDouble(drData["SunBurnHours3"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Sunday and Project Name " + objEmpData.SunProjectId3 + " and TaskName - " + objEmpData.SunProjectTaskId3 + " and Hours Worked -" + objEmpData.SunBurnHours3 + "\n";
                    }
                    // Sunday slot 4, mapped the same way: project code, task name, hours text,
                    // then a summary line when the hours are above zero.
                    if (Convert.ToInt32(drData["SunProjectId4"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["SunProjectId4"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.SunProjectId4 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["SunProjectTaskId4"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.SunProjectTaskId4 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.SunBurnHours4 = drData["SunBurnHours4"].ToString();

                        if (Convert.ToDouble(drData["SunBurnHours4"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Sunday and Project Name " + objEmpData.SunProjectId4 + " and TaskName - " + objEmpData.SunProjectTaskId4 + " and Hours Worked -" + objEmpData.SunBurnHours4 + "\n";
                    }
                    // Sunday slot 5. Its ID, task and hours columns must exist in every returned
                    // row even when unused, because the indexer throws for a column name the
                    // DataTable lacks.
                    if (Convert.ToInt32(drData["SunProjectId5"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["SunProjectId5"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.SunProjectId5 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["SunProjectTaskId5"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.SunProjectTaskId5 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.SunBurnHours5 = drData["SunBurnHours5"].ToString();

                        if (Convert.ToDouble(drData["SunBurnHours5"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Sunday and Project Name " + objEmpData.SunProjectId5 + " and TaskName - " + objEmpData.SunProjectTaskId5 + " and Hours Worked -" + objEmpData.SunBurnHours5 + "\n";
                    }
                    // Sunday slot 6, the last slot the grid holds per day. A seventh entry on a
                    // day would have no columns here and would not be shown.
                    if (Convert.ToInt32(drData["SunProjectId6"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["SunProjectId6"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.SunProjectId6 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["SunProjectTaskId6"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.SunProjectTaskId6 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.SunBurnHours6 = drData["SunBurnHours6"].ToString();

                        // After this line the summary holds only Sunday lines; Monday's lines are
                        // appended after them.
                        if (Convert.ToDouble(drData["SunBurnHours6"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Sunday and Project Name " + objEmpData.SunProjectId6 + " and TaskName - " + objEmpData.SunProjectTaskId6 + " and Hours Worked -" + objEmpData.SunBurnHours6 + "\n";
                    }
                    #endregion
                    #region "Monday"
                    // Monday slot 1. The Monday blocks read the Mon-prefixed columns and write the
                    // Mon-prefixed properties. Their summary lines name "Monday" and put a space
                    // after "Hours Worked -".
                    if (Convert.ToInt32(drData["MonProjectId1"]) > 0)
                    {
                        // The lookup filter text is built by concatenation, so the stored ID's
                        // ToString output becomes the right-hand side of the "ProjectId="
                        // expression.
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["MonProjectId1"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.MonProjectId1 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["MonProjectTaskId1"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.MonProjectTaskId1 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.MonBurnHours1 = drData["MonBurnHours1"].ToString();

                        // Example: with hours 8 stored, the line reads "Day Name - Monday and
                        // Project Name …  and Hours Worked - 8", the code and name coming from the
                        // two lookups above.
                        if (Convert.ToDouble(drData["MonBurnHours1"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Monday and Project Name " + objEmpData.MonProjectId1 + " and TaskName - " + objEmpData.MonProjectTaskId1 + " and Hours Worked - " + objEmpData.MonBurnHours1 + "\n";
                    }
                    // Monday slot 2, independent of slot 1 as on Sunday.
                    if (Convert.ToInt32(drData["MonProjectId2"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["MonProjectId2"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.MonProjectId2 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["MonProjectTaskId2"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.MonProjectTaskId2 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.MonBurnHours2 = drData["MonBurnHours2"].ToString();

                        if (Convert.ToDouble(drData["MonBurnHours2"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Monday and Project Name " + objEmpData.MonProjectId2 + " and TaskName - " + objEmpData.MonProjectTaskId2 + " and Hours Worked - " + objEmpData.MonBurnHours2 + "\n";
                    }
                    // Monday slot 3. A missing project or task leaves a blank space in the summary
                    // text but still writes the line when the hours are positive.
                    if (Convert.ToInt32(drData["MonProjectId3"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["MonProjectId3"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.MonProjectId3 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["MonProjectTaskId3"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.MonProjectTaskId3 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.MonBurnHours3 = drData["MonBurnHours3"].ToString();

                        if (Convert.ToDouble(drData["MonBurnHours3"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Monday and Project Name " + objEmpData.MonProjectId3 + " and TaskName - " + objEmpData.MonProjectTaskId3 + " and Hours Worked - " + objEmpData.MonBurnHours3 + "\n";
                    }
                    // Monday slot 4, with the same pattern as every other slot.
                    if (Convert.ToInt32(drData["MonProjectId4"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["MonProjectId4"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.MonProjectId4 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["MonProjectTaskId4"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.MonProjectTaskId4 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.MonBurnHours4 = drData["MonBurnHours4"].ToString();

                        if (Convert.ToDouble(drData["MonBurnHours4"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Monday and Project Name " + objEmpData.MonProjectId4 + " and TaskName - " + objEmpData.MonProjectTaskId4 + " and Hours Worked - " + objEmpData.MonBurnHours4 + "\n";
                    }
                    // Monday slot 5.
                    if (Convert.ToInt32(drData["MonProjectId5"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["MonProjectId5"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.MonProjectId5 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["MonProjectTaskId5"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.MonProjectTaskId5 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.MonBurnHours5 = drData["MonBurnHours5"].ToString();

                        if (Convert.ToDouble(drData["MonBurnHours5"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Monday and Project Name " + objEmpData.MonProjectId5 + " and TaskName - " + objEmpData.MonProjectTaskId5 + " and Hours Worked - " + objEmpData.MonBurnHours5 + "\n";
                    }
                    // Monday slot 6, the last Monday slot. Its line, if any, is the last Monday
                    // line in the summary.
                    if (Convert.ToInt32(drData["MonProjectId6"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["MonProjectId6"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.MonProjectId6 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["MonProjectTaskId6"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.MonProjectTaskId6 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.MonBurnHours6 = drData["MonBurnHours6"].ToString();

                        if (Convert.ToDouble(drData["MonBurnHours6"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Monday and Project Name " + objEmpData.MonProjectId6 + " and TaskName - " + objEmpData.MonProjectTaskId6 + " and Hours Worked - " + objEmpData.MonBurnHours6 + "\n";
                    }
                    #endregion
                    #region "Tuesday"
                    // Tuesday slot 1. The Tuesday blocks use Tue-prefixed columns and properties
                    // and write "Tuesday" into their summary lines.
                    if (Convert.ToInt32(drData["TueProjectId1"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["TueProjectId1"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.TueProjectId1 = dataRowsProject["ProjectCode"].ToString();
                        }
                        // Like every task lookup, this one runs even when TueProjectId1 matched no
                        // project. The task name can therefore appear without a project code.
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["TueProjectTaskId1"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.TueProjectTaskId1 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.TueBurnHours1 = drData["TueBurnHours1"].ToString();

                        // The hours are converted again here for the test, separately from the
                        // text copied on the line above.
                        if (Convert.ToDouble(drData["TueBurnHours1"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Tuesday and Project Name " + objEmpData.TueProjectId1 + " and TaskName - " + objEmpData.TueProjectTaskId1 + " and Hours Worked - " + objEmpData.TueBurnHours1 + "\n";
                    }
                    // Tuesday slot 2.
                    if (Convert.ToInt32(drData["TueProjectId2"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["TueProjectId2"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.TueProjectId2 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["TueProjectTaskId2"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.TueProjectTaskId2 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.TueBurnHours2 = drData["TueBurnHours2"].ToString();

                        if (Convert.ToDouble(drData["TueBurnHours2"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Tuesday and Project Name " + objEmpData.TueProjectId2 + " and TaskName - " + objEmpData.TueProjectTaskId2 + " and Hours Worked - " + objEmpData.TueBurnHours2 + "\n";
                    }
                    // Tuesday slot 3.
                    if (Convert.ToInt32(drData["TueProjectId3"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["TueProjectId3"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.TueProjectId3 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["TueProjectTaskId3"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.TueProjectTaskId3 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.TueBurnHours3 = drData["TueBurnHours3"].ToString();

                        if (Convert.ToDouble(drData["TueBurnHours3"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Tuesday and Project Name " + objEmpData.TueProjectId3 + " and TaskName - " + objEmpData.TueProjectTaskId3 + " and Hours Worked - " + objEmpData.TueBurnHours3 + "\n";
                    }
                    // Tuesday slot 4.
                    if (Convert.ToInt32(drData["TueProjectId4"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["TueProjectId4"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.TueProjectId4 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["TueProjectTaskId4"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.TueProjectTaskId4 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.TueBurnHours4 = drData["TueBurnHours4"].ToString();

                        if (Convert.ToDouble(drData["TueBurnHours4"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Tuesday and Project Name " + objEmpData.TueProjectId4 + " and TaskName - " + objEmpData.TueProjectTaskId4 + " and Hours Worked - " + objEmpData.TueBurnHours4 + "\n";
                    }
                    // Tuesday slot 5.
                    if (Convert.ToInt32(drData["TueProjectId5"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["TueProjectId5"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.TueProjectId5 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["TueProjectTaskId5"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.TueProjectTaskId5 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.TueBurnHours5 = drData["TueBurnHours5"].ToString();

                        if (Convert.ToDouble(drData["TueBurnHours5"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Tuesday and Project Name " + objEmpData.TueProjectId5 + " and TaskName - " + objEmpData.TueProjectTaskId5 + " and Hours Worked - " + objEmpData.TueBurnHours5 + "\n";
                    }
                    // Tuesday slot 6. Its hours test sits directly after the copy, with the same
                    // meaning as in the other slots.
                    if (Convert.ToInt32(drData["TueProjectId6"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["TueProjectId6"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.TueProjectId6 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["TueProjectTaskId6"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.TueProjectTaskId6 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.TueBurnHours6 = drData["TueBurnHours6"].ToString();
                        if (Convert.ToDouble(drData["TueBurnHours6"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Tuesday and Project Name " + objEmpData.TueProjectId6 + " and TaskName - " + objEmpData.TueProjectTaskId6 + " and Hours Worked - " + objEmpData.TueBurnHours6 + "\n";
                    }
                    #endregion
                    #region "Wednesday"
                    // Wednesday slot 1. Wed-prefixed columns and properties are used, and lines
                    // name "Wednesday".
                    if (Convert.ToInt32(drData["WedProjectId1"]) > 0)
                    {
                        // The search covers the whole project table loaded once before the row
                        // loop. Project changes made after that load are not seen within this
                        // request.
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["WedProjectId1"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.WedProjectId1 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["WedProjectTaskId1"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.WedProjectTaskId1 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.WedBurnHours1 = drData["WedBurnHours1"].ToString();

                        // A positive value as small as 0.1 already writes a line, because the test
                        // is strictly greater than zero.
                        if (Convert.ToDouble(drData["WedBurnHours1"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Wednesday and Project Name " + objEmpData.WedProjectId1 + " and TaskName - " + objEmpData.WedProjectTaskId1 + " and Hours Worked - " + objEmpData.WedBurnHours1 + "\n";
                    }
                    // Wednesday slot 2.
                    if (Convert.ToInt32(drData["WedProjectId2"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["WedProjectId2"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.WedProjectId2 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["WedProjectTaskId2"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.WedProjectTaskId2 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.WedBurnHours2 = drData["WedBurnHours2"].ToString();

                        if (Convert.ToDouble(drData["WedBurnHours2"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Wednesday and Project Name " + objEmpData.WedProjectId2 + " and TaskName - " + objEmpData.WedProjectTaskId2 + " and Hours Worked - " + objEmpData.WedBurnHours2 + "\n";
                    }
                    // Wednesday slot 3.
                    if (Convert.ToInt32(drData["WedProjectId3"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["WedProjectId3"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.WedProjectId3 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["WedProjectTaskId3"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.WedProjectTaskId3 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.WedBurnHours3 = drData["WedBurnHours3"].ToString();

                        if (Convert.ToDouble(drData["WedBurnHours3"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Wednesday and Project Name " + objEmpData.WedProjectId3 + " and TaskName - " + objEmpData.WedProjectTaskId3 + " and Hours Worked - " + objEmpData.WedBurnHours3 + "\n";
                    }
                    // Wednesday slot 4.
                    if (Convert.ToInt32(drData["WedProjectId4"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["WedProjectId4"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.WedProjectId4 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["WedProjectTaskId4"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.WedProjectTaskId4 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.WedBurnHours4 = drData["WedBurnHours4"].ToString();

                        if (Convert.ToDouble(drData["WedBurnHours4"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Wednesday and Project Name " + objEmpData.WedProjectId4 + " and TaskName - " + objEmpData.WedProjectTaskId4 + " and Hours Worked - " + objEmpData.WedBurnHours4 + "\n";
                    }
                    // Wednesday slot 5.
                    if (Convert.ToInt32(drData["WedProjectId5"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["WedProjectId5"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.WedProjectId5 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["WedProjectTaskId5"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.WedProjectTaskId5 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.WedBurnHours5 = drData["WedBurnHours5"].ToString();

                        if (Convert.ToDouble(drData["WedBurnHours5"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Wednesday and Project Name " + objEmpData.WedProjectId5 + " and TaskName - " + objEmpData.WedProjectTaskId5 + " and Hours Worked - " + objEmpData.WedBurnHours5 + "\n";
                    }
                    // Wednesday slot 6.
                    if (Convert.ToInt32(drData["WedProjectId6"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["WedProjectId6"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.WedProjectId6 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["WedProjectTaskId6"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.WedProjectTaskId6 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.WedBurnHours6 = drData["WedBurnHours6"].ToString();

                        if (Convert.ToDouble(drData["WedBurnHours6"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Wednesday and Project Name " + objEmpData.WedProjectId6 + " and TaskName - " + objEmpData.WedProjectTaskId6 + " and Hours Worked - " + objEmpData.WedBurnHours6 + "\n";
                    }
                    #endregion
                    #region "Thrusday"
                    // Thursday slot 1. Thu-prefixed columns and properties are used, and summary
                    // lines name "Thursday".
                    if (Convert.ToInt32(drData["ThuProjectId1"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["ThuProjectId1"].ToString()).FirstOrDefault();
                        // When a project row is found, its ProjectCode is read with ToString. A
                        // DBNull code becomes an empty string rather than an error.
                        if (dataRowsProject != null)
                        {
                            objEmpData.ThuProjectId1 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["ThuProjectTaskId1"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.ThuProjectTaskId1 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.ThuBurnHours1 = drData["ThuBurnHours1"].ToString();

                        // Thursday lines follow all Sunday to Wednesday lines in the summary
                        // because of the code order above.
                        if (Convert.ToDouble(drData["ThuBurnHours1"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Thursday and Project Name " + objEmpData.ThuProjectId1 + " and TaskName - " + objEmpData.ThuProjectTaskId1 + " and Hours Worked - " + objEmpData.ThuBurnHours1 + "\n";
                    }
                    // Thursday slot 2.
                    if (Convert.ToInt32(drData["ThuProjectId2"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["ThuProjectId2"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.ThuProjectId2 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["ThuProjectTaskId2"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.ThuProjectTaskId2 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.ThuBurnHours2 = drData["ThuBurnHours2"].ToString();

                        if (Convert.ToDouble(drData["ThuBurnHours2"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Thursday and Project Name " + objEmpData.ThuProjectId2 + " and TaskName - " + objEmpData.ThuProjectTaskId2 + " and Hours Worked - " + objEmpData.ThuBurnHours2 + "\n";
                    }
                    // Thursday slot 3.
                    if (Convert.ToInt32(drData["ThuProjectId3"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["ThuProjectId3"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.ThuProjectId3 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["ThuProjectTaskId3"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.ThuProjectTaskId3 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.ThuBurnHours3 = drData["ThuBurnHours3"].ToString();

                        if (Convert.ToDouble(drData["ThuBurnHours3"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Thursday and Project Name " + objEmpData.ThuProjectId3 + " and TaskName - " + objEmpData.ThuProjectTaskId3 + " and Hours Worked - " + objEmpData.ThuBurnHours3 + "\n";
                    }
                    // Thursday slot 4.
                    if (Convert.ToInt32(drData["ThuProjectId4"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["ThuProjectId4"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.ThuProjectId4 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["ThuProjectTaskId4"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.ThuProjectTaskId4 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.ThuBurnHours4 = drData["ThuBurnHours4"].ToString();

                        if (Convert.ToDouble(drData["ThuBurnHours4"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Thursday and Project Name " + objEmpData.ThuProjectId4 + " and TaskName - " + objEmpData.ThuProjectTaskId4 + " and Hours Worked - " + objEmpData.ThuBurnHours4 + "\n";
                    }
                    // Thursday slot 5.
                    if (Convert.ToInt32(drData["ThuProjectId5"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["ThuProjectId5"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.ThuProjectId5 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["ThuProjectTaskId5"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.ThuProjectTaskId5 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.ThuBurnHours5 = drData["ThuBurnHours5"].ToString();

                        if (Convert.ToDouble(drData["ThuBurnHours5"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Thursday and Project Name " + objEmpData.ThuProjectId5 + " and TaskName - " + objEmpData.ThuProjectTaskId5 + " and Hours Worked - " + objEmpData.ThuBurnHours5 + "\n";
                    }
                    // Thursday slot 6.
                    if (Convert.ToInt32(drData["ThuProjectId6"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["ThuProjectId6"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.ThuProjectId6 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["ThuProjectTaskId6"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.ThuProjectTaskId6 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.ThuBurnHours6 = drData["ThuBurnHours6"].ToString();

                        if (Convert.ToDouble(drData["ThuBurnHours6"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Thursday and Project Name " + objEmpData.ThuProjectId6 + " and TaskName - " + objEmpData.ThuProjectTaskId6 + " and Hours Worked - " + objEmpData.ThuBurnHours6 + "\n";
                    }
                    #endregion
                    #region "Friday"
                    // Friday slot 1. Fri-prefixed columns and properties are used, and lines name
                    // "Friday".
                    if (Convert.ToInt32(drData["FriProjectId1"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["FriProjectId1"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.FriProjectId1 = dataRowsProject["ProjectCode"].ToString();
                        }
                        // The task filter is "ProjectTaskId=" plus the stored task ID. A task ID
                        // of 0 matches no task unless the task table holds a row with that ID.
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["FriProjectTaskId1"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.FriProjectTaskId1 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.FriBurnHours1 = drData["FriBurnHours1"].ToString();

                        // Lines are appended with plain string concatenation, so each positive
                        // slot copies the whole summary built so far.
                        if (Convert.ToDouble(drData["FriBurnHours1"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Friday and Project Name " + objEmpData.FriProjectId1 + " and TaskName - " + objEmpData.FriProjectTaskId1 + " and Hours Worked - " + objEmpData.FriBurnHours1 + "\n";
                    }
                    // Friday slot 2.
                    if (Convert.ToInt32(drData["FriProjectId2"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["FriProjectId2"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.FriProjectId2 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["FriProjectTaskId2"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.FriProjectTaskId2 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.FriBurnHours2 = drData["FriBurnHours2"].ToString();

                        if (Convert.ToDouble(drData["FriBurnHours2"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Friday and Project Name " + objEmpData.FriProjectId2 + " and TaskName - " + objEmpData.FriProjectTaskId2 + " and Hours Worked - " + objEmpData.FriBurnHours2 + "\n";
                    }
                    // Friday slot 3.
                    if (Convert.ToInt32(drData["FriProjectId3"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["FriProjectId3"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.FriProjectId3 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["FriProjectTaskId3"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.FriProjectTaskId3 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.FriBurnHours3 = drData["FriBurnHours3"].ToString();

                        if (Convert.ToDouble(drData["FriBurnHours3"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Friday and Project Name " + objEmpData.FriProjectId3 + " and TaskName - " + objEmpData.FriProjectTaskId3 + " and Hours Worked - " + objEmpData.FriBurnHours3 + "\n";
                    }
                    // Friday slot 4.
                    if (Convert.ToInt32(drData["FriProjectId4"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["FriProjectId4"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.FriProjectId4 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["FriProjectTaskId4"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.FriProjectTaskId4 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.FriBurnHours4 = drData["FriBurnHours4"].ToString();

                        if (Convert.ToDouble(drData["FriBurnHours4"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Friday and Project Name " + objEmpData.FriProjectId4 + " and TaskName - " + objEmpData.FriProjectTaskId4 + " and Hours Worked - " + objEmpData.FriBurnHours4 + "\n";
                    }
                    // Friday slot 5.
                    if (Convert.ToInt32(drData["FriProjectId5"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["FriProjectId5"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.FriProjectId5 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["FriProjectTaskId5"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.FriProjectTaskId5 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.FriBurnHours5 = drData["FriBurnHours5"].ToString();

                        if (Convert.ToDouble(drData["FriBurnHours5"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Friday and Project Name " + objEmpData.FriProjectId5 + " and TaskName - " + objEmpData.FriProjectTaskId5 + " and Hours Worked - " + objEmpData.FriBurnHours5 + "\n";
                    }
                    // Friday slot 6.
                    if (Convert.ToInt32(drData["FriProjectId6"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["FriProjectId6"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.FriProjectId6 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["FriProjectTaskId6"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.FriProjectTaskId6 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.FriBurnHours6 = drData["FriBurnHours6"].ToString();

                        if (Convert.ToDouble(drData["FriBurnHours6"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Friday and Project Name " + objEmpData.FriProjectId6 + " and TaskName - " + objEmpData.FriProjectTaskId6 + " and Hours Worked - " + objEmpData.FriBurnHours6 + "\n";
                    }
                    #endregion
                    #region "Saturday"
                    // Saturday slot 1, the last day handled. Sat-prefixed columns and properties
                    // are used, and lines name "Saturday".
                    if (Convert.ToInt32(drData["SatProjectId1"]) > 0)
                    {
                        // The same project search as every other slot. For a row with all 42 slots
                        // filled, the project and task tables are each filtered 42 times.
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["SatProjectId1"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.SatProjectId1 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["SatProjectTaskId1"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.SatProjectTaskId1 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.SatBurnHours1 = drData["SatBurnHours1"].ToString();

                        // Saturday lines close the summary, so the final line of a non-empty
                        // summary always ends with "\n".
                        if (Convert.ToDouble(drData["SatBurnHours1"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Saturday and Project Name " + objEmpData.SatProjectId1 + " and TaskName - " + objEmpData.SatProjectTaskId1 + " and Hours Worked - " + objEmpData.SatBurnHours1 + "\n";
                    }
                    // Saturday slot 2.
                    if (Convert.ToInt32(drData["SatProjectId2"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["SatProjectId2"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.SatProjectId2 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["SatProjectTaskId2"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.SatProjectTaskId2 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.SatBurnHours2 = drData["SatBurnHours2"].ToString();

                        if (Convert.ToDouble(drData["SatBurnHours2"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Saturday and Project Name " + objEmpData.SatProjectId2 + " and TaskName - " + objEmpData.SatProjectTaskId2 + " and Hours Worked - " + objEmpData.SatBurnHours2 + "\n";
                    }
                    // Saturday slot 3.
                    if (Convert.ToInt32(drData["SatProjectId3"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["SatProjectId3"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.SatProjectId3 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["SatProjectTaskId3"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.SatProjectTaskId3 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.SatBurnHours3 = drData["SatBurnHours3"].ToString();

                        if (Convert.ToDouble(drData["SatBurnHours3"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Saturday and Project Name " + objEmpData.SatProjectId3 + " and TaskName - " + objEmpData.SatProjectTaskId3 + " and Hours Worked - " + objEmpData.SatBurnHours3 + "\n";
                    }
                    // Saturday slot 4.
                    if (Convert.ToInt32(drData["SatProjectId4"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["SatProjectId4"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.SatProjectId4 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["SatProjectTaskId4"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.SatProjectTaskId4 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.SatBurnHours4 = drData["SatBurnHours4"].ToString();

                        if (Convert.ToDouble(drData["SatBurnHours4"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Saturday and Project Name " + objEmpData.SatProjectId4 + " and TaskName - " + objEmpData.SatProjectTaskId4 + " and Hours Worked - " + objEmpData.SatBurnHours4 + "\n";
                    }
                    // Saturday slot 5.
                    if (Convert.ToInt32(drData["SatProjectId5"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["SatProjectId5"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.SatProjectId5 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["SatProjectTaskId5"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.SatProjectTaskId5 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.SatBurnHours5 = drData["SatBurnHours5"].ToString();

                        if (Convert.ToDouble(drData["SatBurnHours5"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Saturday and Project Name " + objEmpData.SatProjectId5 + " and TaskName - " + objEmpData.SatProjectTaskId5 + " and Hours Worked - " + objEmpData.SatBurnHours5 + "\n";
                    }
                    // Saturday slot 6, the last of the 42 slot blocks. After it the row's project,
                    // task and hours properties are final.
                    if (Convert.ToInt32(drData["SatProjectId6"]) > 0)
                    {
                        System.Data.DataRow dataRowsProject = dtProjects.Select("ProjectId=" + drData["SatProjectId6"].ToString()).FirstOrDefault();
                        if (dataRowsProject != null)
                        {
                            objEmpData.SatProjectId6 = dataRowsProject["ProjectCode"].ToString();
                        }
                        System.Data.DataRow dataRowsTask = dtProjectTasks.Select("ProjectTaskId=" + drData["SatProjectTaskId6"].ToString()).FirstOrDefault();
                        if (dataRowsTask != null)
                        {
                            objEmpData.SatProjectTaskId6 = dataRowsTask["TaskName"].ToString();
                        }
                        objEmpData.SatBurnHours6 = drData["SatBurnHours6"].ToString();

                        if (Convert.ToDouble(drData["SatBurnHours6"]) > 0)
                            strTimeSheetSummary = strTimeSheetSummary + "Day Name - Saturday and Project Name " + objEmpData.SatProjectId6 + " and TaskName - " + objEmpData.SatProjectTaskId6 + " and Hours Worked - " + objEmpData.SatBurnHours6 + "\n";
                    }
                    #endregion
                    // The stored value is read through Int16 before being widened to int. It must
                    // fit the short range of −32768 to 32767, and DBNull throws here.
                    objEmpData.IsApproved = (int)Convert.ToInt16(drData["IsApproved"]);
                    // Assigned only after all 42 slots have been processed, so the summary holds
                    // every positive-hours line of the week in day and slot order.
                    objEmpData.TimeSheetSummary = strTimeSheetSummary;
                    // Every returned timesheet is added, including one with no filled slots. Such
                    // a row appears in the grid with an empty summary.
                    lstEmployeeTimesheetData.Add(objEmpData);
                }


            }

            // Kendo applies the request's filtering, sorting, grouping and paging to the in-memory
            // list. The total it reports counts the whole filtered list, not just the returned
            // page.
            var result = lstEmployeeTimesheetData.ToDataSourceResult(objRequest);

            // AllowGet lets the grid read this action with a GET request. Without it, MVC refuses
            // to send a JSON result for GET requests.
            return Json(result, JsonRequestBehavior.AllowGet);
            #endregion
        }

    }
}
