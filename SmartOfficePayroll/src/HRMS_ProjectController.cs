/*
 * Serves an employee's weekly time sheets to the web client: it reads them into a grid, renders
 * the entry form for a new or existing sheet, checks whether a sheet is still pending, deletes and
 * saves sheets, and fills the project and task dropdowns. A sheet covers one Sunday-to-Saturday
 * week and holds six slots per weekday, each slot being a project id, a task id and a burn-hours
 * value, so 42 slots and 126 slot values per sheet. The state shared across requests is the
 * session entry "objESSEmployee", whose EmployeeId scopes the grid, the dropdown lists and the
 * ownership checks. The read, create, edit, index, save, delete and project-list actions read that
 * entry. Index, the status check and the task list do not. The form actions fill ViewBag project
 * and task lists for the week. LoadProjects and LoadProjectTask later reload those lists for other
 * dates, and SaveEmployeeTimeSheet writes the submitted sheet through HRMS_ProjectDAL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ralroNor;
using Kendo.Mvc.UI;
using System.Data;
using ralroNor.Data_Access_Layler;
using ralroNor.ClassObj;
using Kendo.Mvc.Extensions;

namespace SmartOfficePayroll.Controllers
{
    /// <summary>
    /// MVC controller for the project time-sheet screens. It keeps no fields, so every action
    /// creates its own data-access objects and gets the current employee from session state.
    /// </summary>
    public class HRMS_ProjectController : Controller
    {
        // GET: HRMS_Project
        public ActionResult Index()
        {
            // Returns the default partial view with no model, so the host page gets a fragment
            // rather than a full page.
            return PartialView();
        }


        #region Time Sheet

        /// <summary>
        /// Feeds the Kendo grid. It loads every time-sheet row for the session employee, plus the
        /// whole project and task tables once each. Each row is flattened into an
        /// HRMS_EmployeeTimeSheetGrid in which the slot ids are replaced by project codes and task
        /// names. A readable summary line is built for each slot, and Kendo then applies the grid's
        /// paging, sorting and filtering to the finished list in memory.
        /// </summary>
        public ActionResult ReadEmployeeSheetDataSource([DataSourceRequest] DataSourceRequest objRequest)
        {
            DataGridDAL objDataGridDAL = new DataGridDAL();
            // The session entry must already hold an ESSEmployee, because its EmployeeId is read
            // on the next line to scope the query.
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            // Restricts the query to the caller's own sheets. For EmployeeId 42 the condition
            // becomes " HRMS_EmployeeTimeSheet.EmployeeId=42", and it is handed to
            // getDataGridRecords together with the table name.
            string Condition = " HRMS_EmployeeTimeSheet.EmployeeId=" + objESSEmployee.EmployeeId.ToString();

            // Only this query is filtered. The two lookup tables below are loaded with empty
            // conditions, so every project and task row is available for the in-memory matching
            // done per slot.
            DataTable dtbl = objDataGridDAL.getDataGridRecords("HRMS_EmployeeTimeSheet", Condition, "", "");
            // Loaded once per request, so the 42 possible project lookups per sheet row run
            // against this DataTable instead of making repeated database calls.
            DataTable dtblProject = objDataGridDAL.getDataGridRecords("HRMS_Project", "", "", "");
            // Like the project table, the task table is loaded once and searched with
            // DataTable.Select for each used slot.
            DataTable dtblProjectTask = objDataGridDAL.getDataGridRecords("HRMS_ProjectTask", "", "", "");

            // Receives one grid object per sheet row, in the order the rows came back from the
            // query.
            List<HRMS_EmployeeTimeSheetGrid> objList = new List<HRMS_EmployeeTimeSheetGrid>();

            // Each sheet row is mapped independently. The only state carried between slots of the
            // same row is SummaryText.
            foreach (DataRow dr in dtbl.Rows)
            {
                // Builds up one newline-terminated line per slot that has positive hours, in week
                // order from Sunday to Saturday and in slot order 1 to 6 within each day.
                string SummaryText = "";
                HRMS_EmployeeTimeSheetGrid obj = new HRMS_EmployeeTimeSheetGrid();
                // The id, employee and date columns are converted directly, so they are expected
                // to be non-null. Convert on a DBNull value raises an InvalidCastException.
                obj.EmployeeTimeSheetId = Convert.ToInt32(dr["EmployeeTimeSheetId"]);
                obj.EmployeeId = Convert.ToInt32(dr["EmployeeId"]);
                obj.TimeSheetStartDate = Convert.ToDateTime(dr["TimeSheetStartDate"]);
                obj.TimeSheetEndDate = Convert.ToDateTime(dr["TimeSheetEndDate"]);
                // A missing decision date becomes 1900-01-01, so the grid's DateTime field always
                // holds a value. A client can compare against that date to tell an undecided sheet
                // from a decided one.
                obj.ApprovedDeclinedOn = dr["ApprovedDeclinedOn"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dr["ApprovedDeclinedOn"]);
                // A missing approver becomes an empty string rather than a null, which keeps the
                // JSON field a plain string.
                obj.ApprovedBy = dr["ApprovedBy"] == DBNull.Value ? "" : Convert.ToString(dr["ApprovedBy"]);
                // A slot counts as used only when its project id is above zero. Zero marks an
                // empty slot, and such a slot leaves all three grid fields for it unset and adds
                // nothing to the summary.
                if (Convert.ToInt32(dr["SunProjectId1"]) > 0)
                {
                    // DataTable.Select takes a filter expression, so project id 7 gives
                    // "ProjectId=7". FirstOrDefault returns the first matching row, or null when
                    // no project has that id.
                    var Project = dtblProject.Select("ProjectId=" + dr["SunProjectId1"].ToString()).FirstOrDefault();
                    // A project id with no matching row leaves SunProjectId1 unassigned. The
                    // summary line then shows no project code, but the hours are still reported.
                    if (Project != null)
                        obj.SunProjectId1 = Project["ProjectCode"].ToString();

                    // The task is looked up on its own and is not checked against the project
                    // found above. Whatever task id is stored in the slot is resolved to a task
                    // name if a row exists for it.
                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["SunProjectTaskId1"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.SunProjectTaskId1 = ProjectTask["TaskName"].ToString();

                    // Hours are copied as the column's string form, so the grid shows the stored
                    // value unchanged, including any decimal places.
                    obj.SunBurnHours1 = dr["SunBurnHours1"].ToString();

                    // Hours are parsed as a double only to decide whether the slot goes into the
                    // summary. A used slot with 0 hours still gets its code and name but produces
                    // no summary line.
                    if (Convert.ToDouble(dr["SunBurnHours1"]) > 0)
                    {
                        // For project code P1, task Design and 4 hours, this appends "Day Name -
                        // Sunday and Project Name P1 and TaskName - Design and Hours Worked -4"
                        // followed by a newline. The Sunday lines put no space after "Hours Worked
                        // -", while the Monday to Saturday lines do.
                        SummaryText += "Day Name - Sunday and Project Name " + obj.SunProjectId1 + " and TaskName - " + obj.SunProjectTaskId1 + " and Hours Worked -" + obj.SunBurnHours1 + "\n";
                    }

                }

                // Sunday slot 2 repeats the slot 1 pattern exactly, differing only in the column
                // suffix. Any change to the mapping has to be repeated in all 42 slot blocks so
                // they stay consistent.
                if (Convert.ToInt32(dr["SunProjectId2"]) > 0)
                {
                    // The same Select lookup is used again. Project ids come straight from the
                    // row, so a column holding a non-numeric value would make the filter
                    // expression fail to parse.
                    var Project = dtblProject.Select("ProjectId=" + dr["SunProjectId2"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.SunProjectId2 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["SunProjectTaskId2"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.SunProjectTaskId2 = ProjectTask["TaskName"].ToString();

                    // The string copy of the hours is made before the positive check, so negative
                    // or zero values still reach the grid field.
                    obj.SunBurnHours2 = dr["SunBurnHours2"].ToString();

                    if (Convert.ToDouble(dr["SunBurnHours2"]) > 0)
                    {
                        SummaryText += "Day Name - Sunday and Project Name " + obj.SunProjectId2 + " and TaskName - " + obj.SunProjectTaskId2 + " and Hours Worked -" + obj.SunBurnHours2 + "\n";
                    }
                }

                // Sunday slot 3. The guard, the two lookups and the summary line match slots 1 and
                // 2.
                if (Convert.ToInt32(dr["SunProjectId3"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["SunProjectId3"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.SunProjectId3 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["SunProjectTaskId3"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.SunProjectTaskId3 = ProjectTask["TaskName"].ToString();

                    obj.SunBurnHours3 = dr["SunBurnHours3"].ToString();

                    // When the hours value is zero, the slot still appears in the grid columns but
                    // is left out of the summary text.
                    if (Convert.ToDouble(dr["SunBurnHours3"]) > 0)
                    {
                        SummaryText += "Day Name - Sunday and Project Name " + obj.SunProjectId3 + " and TaskName - " + obj.SunProjectTaskId3 + " and Hours Worked -" + obj.SunBurnHours3 + "\n";
                    }
                }

                // Sunday slot 4, with the same mapping.
                if (Convert.ToInt32(dr["SunProjectId4"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["SunProjectId4"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.SunProjectId4 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["SunProjectTaskId4"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.SunProjectTaskId4 = ProjectTask["TaskName"].ToString();

                    obj.SunBurnHours4 = dr["SunBurnHours4"].ToString();

                    if (Convert.ToDouble(dr["SunBurnHours4"]) > 0)
                    {
                        SummaryText += "Day Name - Sunday and Project Name " + obj.SunProjectId4 + " and TaskName - " + obj.SunProjectTaskId4 + " and Hours Worked -" + obj.SunBurnHours4 + "\n";
                    }
                }

                // Sunday slot 5, with the same mapping.
                if (Convert.ToInt32(dr["SunProjectId5"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["SunProjectId5"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.SunProjectId5 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["SunProjectTaskId5"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.SunProjectTaskId5 = ProjectTask["TaskName"].ToString();

                    obj.SunBurnHours5 = dr["SunBurnHours5"].ToString();

                    if (Convert.ToDouble(dr["SunBurnHours5"]) > 0)
                    {
                        SummaryText += "Day Name - Sunday and Project Name " + obj.SunProjectId5 + " and TaskName - " + obj.SunProjectTaskId5 + " and Hours Worked -" + obj.SunBurnHours5 + "\n";
                    }
                }

                // Sunday slot 6 is the last Sunday slot. After it, the summary moves on to Monday,
                // which keeps the lines in calendar order.
                if (Convert.ToInt32(dr["SunProjectId6"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["SunProjectId6"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.SunProjectId6 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["SunProjectTaskId6"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.SunProjectTaskId6 = ProjectTask["TaskName"].ToString();

                    obj.SunBurnHours6 = dr["SunBurnHours6"].ToString();

                    if (Convert.ToDouble(dr["SunBurnHours6"]) > 0)
                    {
                        SummaryText += "Day Name - Sunday and Project Name " + obj.SunProjectId6 + " and TaskName - " + obj.SunProjectTaskId6 + " and Hours Worked -" + obj.SunBurnHours6 + "\n";
                    }
                }

                // Monday slots 1 to 6 follow. They use the Mon-prefixed columns and the word
                // "Monday" in the summary, and from here on the summary lines put a space after
                // "Hours Worked -".
                if (Convert.ToInt32(dr["MonProjectId1"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["MonProjectId1"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.MonProjectId1 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["MonProjectTaskId1"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.MonProjectTaskId1 = ProjectTask["TaskName"].ToString();

                    obj.MonBurnHours1 = dr["MonBurnHours1"].ToString();

                    if (Convert.ToDouble(dr["MonBurnHours1"]) > 0)
                    {
                        // For project code P2, task Testing and 2.5 hours, this appends "Day Name
                        // - Monday and Project Name P2 and TaskName - Testing and Hours Worked -
                        // 2.5" and a newline.
                        SummaryText += "Day Name - Monday and Project Name " + obj.MonProjectId1 + " and TaskName - " + obj.MonProjectTaskId1 + " and Hours Worked - " + obj.MonBurnHours1 + "\n";
                    }
                }

                // Monday slot 2. The structure is the same as every other slot, so all six Monday
                // blocks differ only in the numeric suffix.
                if (Convert.ToInt32(dr["MonProjectId2"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["MonProjectId2"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.MonProjectId2 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["MonProjectTaskId2"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.MonProjectTaskId2 = ProjectTask["TaskName"].ToString();

                    obj.MonBurnHours2 = dr["MonBurnHours2"].ToString();

                    if (Convert.ToDouble(dr["MonBurnHours2"]) > 0)
                    {
                        SummaryText += "Day Name - Monday and Project Name " + obj.MonProjectId2 + " and TaskName - " + obj.MonProjectTaskId2 + " and Hours Worked - " + obj.MonBurnHours2 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["MonProjectId3"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["MonProjectId3"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.MonProjectId3 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["MonProjectTaskId3"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.MonProjectTaskId3 = ProjectTask["TaskName"].ToString();

                    obj.MonBurnHours3 = dr["MonBurnHours3"].ToString();

                    if (Convert.ToDouble(dr["MonBurnHours3"]) > 0)
                    {
                        SummaryText += "Day Name - Monday and Project Name " + obj.MonProjectId3 + " and TaskName - " + obj.MonProjectTaskId3 + " and Hours Worked - " + obj.MonBurnHours3 + "\n";
                    }
                }

                // Monday slot 4. Its project code and task name end up in MonProjectId4 and
                // MonProjectTaskId4 even though those fields are named as ids.
                if (Convert.ToInt32(dr["MonProjectId4"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["MonProjectId4"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.MonProjectId4 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["MonProjectTaskId4"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.MonProjectTaskId4 = ProjectTask["TaskName"].ToString();

                    obj.MonBurnHours4 = dr["MonBurnHours4"].ToString();

                    if (Convert.ToDouble(dr["MonBurnHours4"]) > 0)
                    {
                        SummaryText += "Day Name - Monday and Project Name " + obj.MonProjectId4 + " and TaskName - " + obj.MonProjectTaskId4 + " and Hours Worked - " + obj.MonBurnHours4 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["MonProjectId5"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["MonProjectId5"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.MonProjectId5 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["MonProjectTaskId5"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.MonProjectTaskId5 = ProjectTask["TaskName"].ToString();

                    obj.MonBurnHours5 = dr["MonBurnHours5"].ToString();

                    if (Convert.ToDouble(dr["MonBurnHours5"]) > 0)
                    {
                        SummaryText += "Day Name - Monday and Project Name " + obj.MonProjectId5 + " and TaskName - " + obj.MonProjectTaskId5 + " and Hours Worked - " + obj.MonBurnHours5 + "\n";
                    }
                }

                // Monday slot 6 closes the Monday group.
                if (Convert.ToInt32(dr["MonProjectId6"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["MonProjectId6"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.MonProjectId6 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["MonProjectTaskId6"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.MonProjectTaskId6 = ProjectTask["TaskName"].ToString();

                    obj.MonBurnHours6 = dr["MonBurnHours6"].ToString();

                    if (Convert.ToDouble(dr["MonBurnHours6"]) > 0)
                    {
                        SummaryText += "Day Name - Monday and Project Name " + obj.MonProjectId6 + " and TaskName - " + obj.MonProjectTaskId6 + " and Hours Worked - " + obj.MonBurnHours6 + "\n";
                    }
                }

                // Tuesday slots 1 to 6 follow. They read the Tue-prefixed columns and write
                // "Tuesday" into the summary.
                if (Convert.ToInt32(dr["TueProjectId1"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["TueProjectId1"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.TueProjectId1 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["TueProjectTaskId1"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.TueProjectTaskId1 = ProjectTask["TaskName"].ToString();

                    obj.TueBurnHours1 = dr["TueBurnHours1"].ToString();

                    if (Convert.ToDouble(dr["TueBurnHours1"]) > 0)
                    {
                        SummaryText += "Day Name - Tuesday and Project Name " + obj.TueProjectId1 + " and TaskName - " + obj.TueProjectTaskId1 + " and Hours Worked - " + obj.TueBurnHours1 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["TueProjectId2"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["TueProjectId2"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.TueProjectId2 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["TueProjectTaskId2"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.TueProjectTaskId2 = ProjectTask["TaskName"].ToString();

                    // The hours string is taken first, and the positive check on the next line
                    // only decides whether a summary line is added.
                    obj.TueBurnHours2 = dr["TueBurnHours2"].ToString();
                    if (Convert.ToDouble(dr["TueBurnHours2"]) > 0)
                    {
                        SummaryText += "Day Name - Tuesday and Project Name " + obj.TueProjectId2 + " and TaskName - " + obj.TueProjectTaskId2 + " and Hours Worked - " + obj.TueBurnHours2 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["TueProjectId3"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["TueProjectId3"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.TueProjectId3 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["TueProjectTaskId3"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.TueProjectTaskId3 = ProjectTask["TaskName"].ToString();

                    obj.TueBurnHours3 = dr["TueBurnHours3"].ToString();

                    if (Convert.ToDouble(dr["TueBurnHours3"]) > 0)
                    {
                        SummaryText += "Day Name - Tuesday and Project Name " + obj.TueProjectId3 + " and TaskName - " + obj.TueProjectTaskId3 + " and Hours Worked - " + obj.TueBurnHours3 + "\n";
                    }
                }

                // Tuesday slot 4, with the same pattern.
                if (Convert.ToInt32(dr["TueProjectId4"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["TueProjectId4"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.TueProjectId4 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["TueProjectTaskId4"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.TueProjectTaskId4 = ProjectTask["TaskName"].ToString();

                    obj.TueBurnHours4 = dr["TueBurnHours4"].ToString();

                    if (Convert.ToDouble(dr["TueBurnHours4"]) > 0)
                    {
                        SummaryText += "Day Name - Tuesday and Project Name " + obj.TueProjectId4 + " and TaskName - " + obj.TueProjectTaskId4 + " and Hours Worked - " + obj.TueBurnHours4 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["TueProjectId5"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["TueProjectId5"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.TueProjectId5 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["TueProjectTaskId5"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.TueProjectTaskId5 = ProjectTask["TaskName"].ToString();

                    obj.TueBurnHours5 = dr["TueBurnHours5"].ToString();

                    if (Convert.ToDouble(dr["TueBurnHours5"]) > 0)
                    {
                        SummaryText += "Day Name - Tuesday and Project Name " + obj.TueProjectId5 + " and TaskName - " + obj.TueProjectTaskId5 + " and Hours Worked - " + obj.TueBurnHours5 + "\n";
                    }
                }

                // Tuesday slot 6 closes the Tuesday group.
                if (Convert.ToInt32(dr["TueProjectId6"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["TueProjectId6"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.TueProjectId6 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["TueProjectTaskId6"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.TueProjectTaskId6 = ProjectTask["TaskName"].ToString();

                    obj.TueBurnHours6 = dr["TueBurnHours6"].ToString();

                    if (Convert.ToDouble(dr["TueBurnHours6"]) > 0)
                    {
                        SummaryText += "Day Name - Tuesday and Project Name " + obj.TueProjectId6 + " and TaskName - " + obj.TueProjectTaskId6 + " and Hours Worked - " + obj.TueBurnHours6 + "\n";
                    }
                }

                // Wednesday slots 1 to 6 follow. They read the Wed-prefixed columns, write
                // "Wednesday" into the summary, and keep the same zero-project skip rule.
                if (Convert.ToInt32(dr["WedProjectId1"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["WedProjectId1"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.WedProjectId1 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["WedProjectTaskId1"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.WedProjectTaskId1 = ProjectTask["TaskName"].ToString();

                    obj.WedBurnHours1 = dr["WedBurnHours1"].ToString();

                    if (Convert.ToDouble(dr["WedBurnHours1"]) > 0)
                    {
                        SummaryText += "Day Name - Wednesday and Project Name " + obj.WedProjectId1 + " and TaskName - " + obj.WedProjectTaskId1 + " and Hours Worked - " + obj.WedBurnHours1 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["WedProjectId2"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["WedProjectId2"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.WedProjectId2 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["WedProjectTaskId2"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.WedProjectTaskId2 = ProjectTask["TaskName"].ToString();

                    obj.WedBurnHours2 = dr["WedBurnHours2"].ToString();

                    if (Convert.ToDouble(dr["WedBurnHours2"]) > 0)
                    {
                        SummaryText += "Day Name - Wednesday and Project Name " + obj.WedProjectId2 + " and TaskName - " + obj.WedProjectTaskId2 + " and Hours Worked - " + obj.WedBurnHours2 + "\n";
                    }
                }

                // Wednesday slot 3. A missing project or task row leaves that field unset but does
                // not stop the hours being shown.
                if (Convert.ToInt32(dr["WedProjectId3"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["WedProjectId3"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.WedProjectId3 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["WedProjectTaskId3"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.WedProjectTaskId3 = ProjectTask["TaskName"].ToString();

                    obj.WedBurnHours3 = dr["WedBurnHours3"].ToString();

                    if (Convert.ToDouble(dr["WedBurnHours3"]) > 0)
                    {
                        SummaryText += "Day Name - Wednesday and Project Name " + obj.WedProjectId3 + " and TaskName - " + obj.WedProjectTaskId3 + " and Hours Worked - " + obj.WedBurnHours3 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["WedProjectId4"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["WedProjectId4"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.WedProjectId4 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["WedProjectTaskId4"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.WedProjectTaskId4 = ProjectTask["TaskName"].ToString();

                    obj.WedBurnHours4 = dr["WedBurnHours4"].ToString();

                    if (Convert.ToDouble(dr["WedBurnHours4"]) > 0)
                    {
                        SummaryText += "Day Name - Wednesday and Project Name " + obj.WedProjectId4 + " and TaskName - " + obj.WedProjectTaskId4 + " and Hours Worked - " + obj.WedBurnHours4 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["WedProjectId5"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["WedProjectId5"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.WedProjectId5 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["WedProjectTaskId5"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.WedProjectTaskId5 = ProjectTask["TaskName"].ToString();

                    obj.WedBurnHours5 = dr["WedBurnHours5"].ToString();

                    if (Convert.ToDouble(dr["WedBurnHours5"]) > 0)
                    {
                        SummaryText += "Day Name - Wednesday and Project Name " + obj.WedProjectId5 + " and TaskName - " + obj.WedProjectTaskId5 + " and Hours Worked - " + obj.WedBurnHours5 + "\n";
                    }
                }

                // Wednesday slot 6 closes the Wednesday group.
                if (Convert.ToInt32(dr["WedProjectId6"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["WedProjectId6"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.WedProjectId6 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["WedProjectTaskId6"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.WedProjectTaskId6 = ProjectTask["TaskName"].ToString();

                    obj.WedBurnHours6 = dr["WedBurnHours6"].ToString();

                    if (Convert.ToDouble(dr["WedBurnHours6"]) > 0)
                    {
                        SummaryText += "Day Name - Wednesday and Project Name " + obj.WedProjectId6 + " and TaskName - " + obj.WedProjectTaskId6 + " and Hours Worked - " + obj.WedBurnHours6 + "\n";
                    }
                }

                // Thursday slots 1 to 6 follow. They read the Thu-prefixed columns and write
                // "Thursday" into the summary.
                if (Convert.ToInt32(dr["ThuProjectId1"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["ThuProjectId1"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.ThuProjectId1 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["ThuProjectTaskId1"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.ThuProjectTaskId1 = ProjectTask["TaskName"].ToString();

                    obj.ThuBurnHours1 = dr["ThuBurnHours1"].ToString();

                    if (Convert.ToDouble(dr["ThuBurnHours1"]) > 0)
                    {
                        SummaryText += "Day Name - Thursday and Project Name " + obj.ThuProjectId1 + " and TaskName - " + obj.ThuProjectTaskId1 + " and Hours Worked - " + obj.ThuBurnHours1 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["ThuProjectId2"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["ThuProjectId2"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.ThuProjectId2 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["ThuProjectTaskId2"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.ThuProjectTaskId2 = ProjectTask["TaskName"].ToString();

                    obj.ThuBurnHours2 = dr["ThuBurnHours2"].ToString();

                    if (Convert.ToDouble(dr["ThuBurnHours2"]) > 0)
                    {
                        SummaryText += "Day Name - Thursday and Project Name " + obj.ThuProjectId2 + " and TaskName - " + obj.ThuProjectTaskId2 + " and Hours Worked - " + obj.ThuBurnHours2 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["ThuProjectId3"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["ThuProjectId3"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.ThuProjectId3 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["ThuProjectTaskId3"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.ThuProjectTaskId3 = ProjectTask["TaskName"].ToString();

                    obj.ThuBurnHours3 = dr["ThuBurnHours3"].ToString();

                    if (Convert.ToDouble(dr["ThuBurnHours3"]) > 0)
                    {
                        SummaryText += "Day Name - Thursday and Project Name " + obj.ThuProjectId3 + " and TaskName - " + obj.ThuProjectTaskId3 + " and Hours Worked - " + obj.ThuBurnHours3 + "\n";
                    }
                }

                // Thursday slot 4, with the same mapping.
                if (Convert.ToInt32(dr["ThuProjectId4"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["ThuProjectId4"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.ThuProjectId4 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["ThuProjectTaskId4"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.ThuProjectTaskId4 = ProjectTask["TaskName"].ToString();

                    obj.ThuBurnHours4 = dr["ThuBurnHours4"].ToString();

                    if (Convert.ToDouble(dr["ThuBurnHours4"]) > 0)
                    {
                        SummaryText += "Day Name - Thursday and Project Name " + obj.ThuProjectId4 + " and TaskName - " + obj.ThuProjectTaskId4 + " and Hours Worked - " + obj.ThuBurnHours4 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["ThuProjectId5"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["ThuProjectId5"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.ThuProjectId5 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["ThuProjectTaskId5"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.ThuProjectTaskId5 = ProjectTask["TaskName"].ToString();

                    obj.ThuBurnHours5 = dr["ThuBurnHours5"].ToString();

                    if (Convert.ToDouble(dr["ThuBurnHours5"]) > 0)
                    {
                        SummaryText += "Day Name - Thursday and Project Name " + obj.ThuProjectId5 + " and TaskName - " + obj.ThuProjectTaskId5 + " and Hours Worked - " + obj.ThuBurnHours5 + "\n";
                    }
                }

                // Thursday slot 6 closes the Thursday group.
                if (Convert.ToInt32(dr["ThuProjectId6"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["ThuProjectId6"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.ThuProjectId6 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["ThuProjectTaskId6"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.ThuProjectTaskId6 = ProjectTask["TaskName"].ToString();

                    obj.ThuBurnHours6 = dr["ThuBurnHours6"].ToString();

                    if (Convert.ToDouble(dr["ThuBurnHours6"]) > 0)
                    {
                        SummaryText += "Day Name - Thursday and Project Name " + obj.ThuProjectId6 + " and TaskName - " + obj.ThuProjectTaskId6 + " and Hours Worked - " + obj.ThuBurnHours6 + "\n";
                    }
                }

                // Friday slots 1 to 6 follow. They read the Fri-prefixed columns and write
                // "Friday" into the summary.
                if (Convert.ToInt32(dr["FriProjectId1"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["FriProjectId1"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.FriProjectId1 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["FriProjectTaskId1"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.FriProjectTaskId1 = ProjectTask["TaskName"].ToString();

                    obj.FriBurnHours1 = dr["FriBurnHours1"].ToString();

                    if (Convert.ToDouble(dr["FriBurnHours1"]) > 0)
                    {
                        SummaryText += "Day Name - Friday and Project Name " + obj.FriProjectId1 + " and TaskName - " + obj.FriProjectTaskId1 + " and Hours Worked - " + obj.FriBurnHours1 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["FriProjectId2"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["FriProjectId2"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.FriProjectId2 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["FriProjectTaskId2"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.FriProjectTaskId2 = ProjectTask["TaskName"].ToString();

                    obj.FriBurnHours2 = dr["FriBurnHours2"].ToString();

                    if (Convert.ToDouble(dr["FriBurnHours2"]) > 0)
                    {
                        SummaryText += "Day Name - Friday and Project Name " + obj.FriProjectId2 + " and TaskName - " + obj.FriProjectTaskId2 + " and Hours Worked - " + obj.FriBurnHours2 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["FriProjectId3"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["FriProjectId3"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.FriProjectId3 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["FriProjectTaskId3"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.FriProjectTaskId3 = ProjectTask["TaskName"].ToString();

                    // The hours string is set before the check, as in every other slot.
                    obj.FriBurnHours3 = dr["FriBurnHours3"].ToString();
                    if (Convert.ToDouble(dr["FriBurnHours3"]) > 0)
                    {
                        SummaryText += "Day Name - Friday and Project Name " + obj.FriProjectId3 + " and TaskName - " + obj.FriProjectTaskId3 + " and Hours Worked - " + obj.FriBurnHours3 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["FriProjectId4"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["FriProjectId4"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.FriProjectId4 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["FriProjectTaskId4"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.FriProjectTaskId4 = ProjectTask["TaskName"].ToString();

                    obj.FriBurnHours4 = dr["FriBurnHours4"].ToString();

                    if (Convert.ToDouble(dr["FriBurnHours4"]) > 0)
                    {
                        SummaryText += "Day Name - Friday and Project Name " + obj.FriProjectId4 + " and TaskName - " + obj.FriProjectTaskId4 + " and Hours Worked - " + obj.FriBurnHours4 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["FriProjectId5"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["FriProjectId5"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.FriProjectId5 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["FriProjectTaskId5"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.FriProjectTaskId5 = ProjectTask["TaskName"].ToString();

                    obj.FriBurnHours5 = dr["FriBurnHours5"].ToString();

                    if (Convert.ToDouble(dr["FriBurnHours5"]) > 0)
                    {
                        SummaryText += "Day Name - Friday and Project Name " + obj.FriProjectId5 + " and TaskName - " + obj.FriProjectTaskId5 + " and Hours Worked - " + obj.FriBurnHours5 + "\n";
                    }
                }

                // Friday slot 6 closes the Friday group.
                if (Convert.ToInt32(dr["FriProjectId6"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["FriProjectId6"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.FriProjectId6 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["FriProjectTaskId6"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.FriProjectTaskId6 = ProjectTask["TaskName"].ToString();

                    obj.FriBurnHours6 = dr["FriBurnHours6"].ToString();

                    if (Convert.ToDouble(dr["FriBurnHours6"]) > 0)
                    {
                        SummaryText += "Day Name - Friday and Project Name " + obj.FriProjectId6 + " and TaskName - " + obj.FriProjectTaskId6 + " and Hours Worked - " + obj.FriBurnHours6 + "\n";
                    }
                }

                // Saturday slots 1 to 6 follow. They are the last day of the week and so the last
                // lines of the summary.
                if (Convert.ToInt32(dr["SatProjectId1"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["SatProjectId1"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.SatProjectId1 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["SatProjectTaskId1"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.SatProjectTaskId1 = ProjectTask["TaskName"].ToString();

                    obj.SatBurnHours1 = dr["SatBurnHours1"].ToString();

                    if (Convert.ToDouble(dr["SatBurnHours1"]) > 0)
                    {
                        SummaryText += "Day Name - Saturday and Project Name " + obj.SatProjectId1 + " and TaskName - " + obj.SatProjectTaskId1 + " and Hours Worked - " + obj.SatBurnHours1 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["SatProjectId2"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["SatProjectId2"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.SatProjectId2 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["SatProjectTaskId2"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.SatProjectTaskId2 = ProjectTask["TaskName"].ToString();

                    // The Saturday blocks compute the hours the same way as the other days, and
                    // only positive values add a summary line.
                    obj.SatBurnHours2 = dr["SatBurnHours2"].ToString();
                    if (Convert.ToDouble(dr["SatBurnHours2"]) > 0)
                    {
                        SummaryText += "Day Name - Saturday and Project Name " + obj.SatProjectId2 + " and TaskName - " + obj.SatProjectTaskId2 + " and Hours Worked - " + obj.SatBurnHours2 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["SatProjectId3"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["SatProjectId3"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.SatProjectId3 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["SatProjectTaskId3"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.SatProjectTaskId3 = ProjectTask["TaskName"].ToString();

                    obj.SatBurnHours3 = dr["SatBurnHours3"].ToString();
                    if (Convert.ToDouble(dr["SatBurnHours3"]) > 0)
                    {
                        SummaryText += "Day Name - Saturday and Project Name " + obj.SatProjectId3 + " and TaskName - " + obj.SatProjectTaskId3 + " and Hours Worked - " + obj.SatBurnHours3 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["SatProjectId4"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["SatProjectId4"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.SatProjectId4 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["SatProjectTaskId4"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.SatProjectTaskId4 = ProjectTask["TaskName"].ToString();

                    obj.SatBurnHours4 = dr["SatBurnHours4"].ToString();
                    if (Convert.ToDouble(dr["SatBurnHours4"]) > 0)
                    {
                        SummaryText += "Day Name - Saturday and Project Name " + obj.SatProjectId4 + " and TaskName - " + obj.SatProjectTaskId4 + " and Hours Worked - " + obj.SatBurnHours4 + "\n";
                    }
                }

                if (Convert.ToInt32(dr["SatProjectId5"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["SatProjectId5"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.SatProjectId5 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["SatProjectTaskId5"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.SatProjectTaskId5 = ProjectTask["TaskName"].ToString();

                    obj.SatBurnHours5 = dr["SatBurnHours5"].ToString();
                    if (Convert.ToDouble(dr["SatBurnHours5"]) > 0)
                    {
                        SummaryText += "Day Name - Saturday and Project Name " + obj.SatProjectId5 + " and TaskName - " + obj.SatProjectTaskId5 + " and Hours Worked - " + obj.SatBurnHours5 + "\n";
                    }
                }

                // Saturday slot 6 is the final slot. After it, the row's approval state and
                // summary are set on the grid object.
                if (Convert.ToInt32(dr["SatProjectId6"]) > 0)
                {
                    var Project = dtblProject.Select("ProjectId=" + dr["SatProjectId6"].ToString()).FirstOrDefault();
                    if (Project != null)
                        obj.SatProjectId6 = Project["ProjectCode"].ToString();

                    var ProjectTask = dtblProjectTask.Select("ProjectTaskId=" + dr["SatProjectTaskId6"].ToString()).FirstOrDefault();
                    if (ProjectTask != null)
                        obj.SatProjectTaskId6 = ProjectTask["TaskName"].ToString();

                    obj.SatBurnHours6 = dr["SatBurnHours6"].ToString();
                    if (Convert.ToDouble(dr["SatBurnHours6"]) > 0)
                    {
                        SummaryText += "Day Name - Saturday and Project Name " + obj.SatProjectId6 + " and TaskName - " + obj.SatProjectTaskId6 + " and Hours Worked - " + obj.SatBurnHours6 + "\n";
                    }
                }
                // The approval state is read as a 16-bit integer. SaveEmployeeTimeSheet always
                // writes 0 here, and CheckEmployeeTimeSheetStatus treats the value its DAL call
                // returns as pending only when it is 0.
                obj.IsApproved = Convert.ToInt16(dr["IsApproved"]);
                // A sheet whose used slots all have zero hours, or whose project ids are all zero,
                // gets an empty summary.
                obj.TimeSheetSummary = SummaryText;
                // Every sheet row is added, including sheets with no used slots, so the grid count
                // equals the number of rows the employee has.
                objList.Add(obj);
            }
            // ToDataSourceResult applies the grid request's paging, sorting, filtering and
            // grouping to the fully built list. All of the employee's sheets are therefore mapped
            // before one page is cut from them.
            DataSourceResult result = objList.ToDataSourceResult(objRequest);
            // JsonRequestBehavior.AllowGet is required because MVC refuses to return JSON to a GET
            // request by default, and a Kendo read request can arrive as a GET.
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Renders the entry form for a new sheet in the current week. The week bounds come from
        /// CommonFunction. The employee's projects for that range fill the project dropdown, and
        /// the tasks of the first project pre-fill the task dropdown, so the form opens with usable
        /// choices.
        /// </summary>
        public ActionResult CreateNewEmployeeTimeSheet()
        {
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];

            // Both dates start as DateTime defaults and are filled by reference on the next call,
            // so the helper's result is the only source of the week bounds.
            DateTime StartDate = new DateTime();
            DateTime EndDate = new DateTime();
            CommonFunction.GetCurrentWeekStartEndDate(ref StartDate, ref EndDate);
            HRMS_ProjectDAL objHRMS_ProjectDAL = new HRMS_ProjectDAL();
            // The list is limited to the session employee and to the computed week, so the
            // projects offered depend on both.
            List<SelectListItem> EmployeeProjectList = objHRMS_ProjectDAL.GetEmployeeProjectList(objESSEmployee.EmployeeId, StartDate, EndDate);
            List<SelectListItem> ProjectTaskList = new List<SelectListItem>();
            // With no projects the task list stays empty instead of being looked up. This avoids
            // indexing the first element of an empty list, which would throw.
            if (EmployeeProjectList.Count > 0)
            {
                // Only the first project's tasks are loaded. The Value of a SelectListItem is a
                // string, and it is passed unchanged as the project id argument.
                ProjectTaskList = objHRMS_ProjectDAL.GetProjectTaskByProjectIds(EmployeeProjectList[0].Value, StartDate, EndDate);
            }
            // The view reads these two ViewBag entries for its dropdowns, so their keys must match
            // what IndexEmployeeTimeSheet expects.
            ViewBag.HRMS_Project = EmployeeProjectList;
            ViewBag.HRMS_ProjectTask = ProjectTaskList;
            // The new model carries only the two week dates. Its id stays at the default, which
            // makes SaveEmployeeTimeSheet treat it as a new sheet.
            HRMS_EmployeeTimeSheet obj = new HRMS_EmployeeTimeSheet();
            obj.TimeSheetStartDate = StartDate;
            obj.TimeSheetEndDate = EndDate;
            // It shares the IndexEmployeeTimeSheet view with EditEmployeeTimeSheet but returns it
            // as a partial, so it can be placed into an existing page.
            return PartialView("IndexEmployeeTimeSheet", obj);
        }

        /// <summary>
        /// Renders the form for an existing sheet. The sheet is loaded by id, an HTTP 404 is
        /// returned when it belongs to a different employee, and the dropdowns are filled for the
        /// sheet's own stored week rather than the current one, so older sheets show the projects
        /// that applied then.
        /// </summary>
        public ActionResult EditEmployeeTimeSheet(int EmployeeTimeSheetId)
        {
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            HRMS_ProjectDAL objHRMS_ProjectDAL = new HRMS_ProjectDAL();
            HRMS_EmployeeTimeSheet obj = objHRMS_ProjectDAL.LoadHRMS_EmployeeTimeSheet(EmployeeTimeSheetId);
            // Ownership check. A sheet id belonging to another employee is answered exactly as a
            // missing page, so the response does not show that the sheet exists.
            if (obj.EmployeeId != objESSEmployee.EmployeeId)
            {
                return HttpNotFound();
            }
            // The saved dates replace the current-week calculation used by the create and index
            // actions.
            DateTime StartDate = obj.TimeSheetStartDate;
            DateTime EndDate = obj.TimeSheetEndDate;
            List<SelectListItem> EmployeeProjectList = objHRMS_ProjectDAL.GetEmployeeProjectList(objESSEmployee.EmployeeId, StartDate, EndDate);
            List<SelectListItem> ProjectTaskList = new List<SelectListItem>();
            if (EmployeeProjectList.Count > 0)
            {
                // As in the create path, only the first project's tasks are pre-loaded. The
                // remaining tasks arrive through LoadProjectTask when the user picks another
                // project.
                ProjectTaskList = objHRMS_ProjectDAL.GetProjectTaskByProjectIds(EmployeeProjectList[0].Value, StartDate, EndDate);
            }
            ViewBag.HRMS_Project = EmployeeProjectList;
            ViewBag.HRMS_ProjectTask = ProjectTaskList;

            // The loaded sheet is the view model, so every stored slot value pre-populates the
            // form.
            return PartialView("IndexEmployeeTimeSheet", obj);
        }

        /// <summary>
        /// Accepts POST only, so a GET request to this action does not reach it. The JSON result
        /// still passes AllowGet, which has no effect on a POST response.
        /// </summary>
        [HttpPost]
        public JsonResult CheckEmployeeTimeSheetStatus(int EmployeeTimeSheetId)
        {
            HRMS_ProjectDAL objHRMS_ProjectDAL = new HRMS_ProjectDAL();
            // A status of 0 means pending, and only then is the sheet reported as editable. This
            // action reads neither the session nor the sheet's owner, so it answers for any id.
            if (objHRMS_ProjectDAL.HRMS_EmployeeSheetEntryStatus(EmployeeTimeSheetId) == 0)
            {
                // 0 = Pending
                return Json(new { success = true, message = "" }, JsonRequestBehavior.AllowGet);
            }
            else
            {
                // Any non-zero status is reported as already decided, with a fixed message the
                // client can display.
                return Json(new { success = false, message = "Entry Cannot be Edited Since it has already been Approved/Declined" }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Deletes a sheet after confirming that it belongs to the session employee. The id
        /// defaults to 0 when the request omits it. Every outcome is a JSON object with success and
        /// message fields, and any exception becomes success false carrying the exception text.
        /// </summary>
        public JsonResult DeleteEmployeeTimeSheet(int EmployeeTimeSheetId = 0)
        {
            try
            {
                HRMS_ProjectDAL obj = new HRMS_ProjectDAL();
                // The ownership comparison dereferences both the loaded sheet and the session
                // entry. An exception raised by either lookup is handled by the catch block below
                // instead of failing the request.
                if (obj.LoadHRMS_EmployeeTimeSheet(EmployeeTimeSheetId).EmployeeId != ((ESSEmployee)Session["objESSEmployee"]).EmployeeId)
                {
                    // A foreign sheet is reported as not found, the same wording
                    // SaveEmployeeTimeSheet uses, and no delete is attempted.
                    return Json(new { success = false, message = "TimeSheet not found." }, JsonRequestBehavior.AllowGet);
                }
                // The DAL returns a string, which is passed back as the success message without
                // being interpreted.
                string result = obj.DeleteEmployeeTimeSheet(EmployeeTimeSheetId);
                return Json(new { success = true, message = result }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // The exception message is sent to the client as the error text, so the client
                // receives failures as data rather than as an HTTP error status.
                return Json(new { success = false, message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Renders the time-sheet page as a full view for the current week. It builds the same
        /// dropdown lists and blank model as CreateNewEmployeeTimeSheet, and differs only by
        /// returning View instead of PartialView.
        /// </summary>
        public ActionResult IndexEmployeeTimeSheet()
        {
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];

            DateTime StartDate = new DateTime();
            DateTime EndDate = new DateTime();
            CommonFunction.GetCurrentWeekStartEndDate(ref StartDate, ref EndDate);
            HRMS_ProjectDAL objHRMS_ProjectDAL = new HRMS_ProjectDAL();
            List<SelectListItem> EmployeeProjectList = objHRMS_ProjectDAL.GetEmployeeProjectList(objESSEmployee.EmployeeId, StartDate, EndDate);
            List<SelectListItem> ProjectTaskList = new List<SelectListItem>();
            if (EmployeeProjectList.Count > 0)
            {
                ProjectTaskList = objHRMS_ProjectDAL.GetProjectTaskByProjectIds(EmployeeProjectList[0].Value, StartDate, EndDate);
            }
            ViewBag.HRMS_Project = EmployeeProjectList;
            ViewBag.HRMS_ProjectTask = ProjectTaskList;
            HRMS_EmployeeTimeSheet obj = new HRMS_EmployeeTimeSheet();
            obj.TimeSheetStartDate = StartDate;
            obj.TimeSheetEndDate = EndDate;
            // A full view is returned here, unlike the create and edit actions, which return
            // partials of the same view.
            return View(obj);
        }

        /// <summary>
        /// Saves a submitted sheet. It copies the week dates and all 126 slot values into a
        /// column-name-to-value Hashtable. The employee id is set from the session and the approval
        /// state is reset to pending. For an existing sheet it confirms ownership and adds an id
        /// condition. The table and condition then go to AddEditHRMS_EmployeeTimeSheet, and that
        /// call's string result is returned as JSON.
        /// </summary>
        public ActionResult SaveEmployeeTimeSheet(HRMS_EmployeeTimeSheet objHRMS_EmployeeTimeSheet)
        {
            String result = String.Empty;
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];

            // Hashtable.Add throws ArgumentException on a duplicate key, so each column name may
            // appear only once in the list below.
            System.Collections.Hashtable htbl = new System.Collections.Hashtable();
            // For a new sheet the id is 0, and it is still sent along with the other columns.
            htbl.Add("EmployeeTimeSheetId", objHRMS_EmployeeTimeSheet.EmployeeTimeSheetId);
            // The employee id comes from the session, never from the posted model, so a sheet is
            // always saved under the caller's own id.
            htbl.Add("EmployeeId", objESSEmployee.EmployeeId);
            // Both dates are sent as strings in yyyy-MM-dd form. Any time-of-day part of the
            // posted dates is dropped.
            htbl.Add("TimeSheetStartDate", objHRMS_EmployeeTimeSheet.TimeSheetStartDate.ToString("yyyy-MM-dd"));
            htbl.Add("TimeSheetEndDate", objHRMS_EmployeeTimeSheet.TimeSheetEndDate.ToString("yyyy-MM-dd"));
            // Next come the 42 project ids, six per day from Sunday to Saturday. Their keys match
            // the column names that ReadEmployeeSheetDataSource reads back.
            htbl.Add("SunProjectId1", objHRMS_EmployeeTimeSheet.SunProjectId1);
            htbl.Add("SunProjectId2", objHRMS_EmployeeTimeSheet.SunProjectId2);
            htbl.Add("SunProjectId3", objHRMS_EmployeeTimeSheet.SunProjectId3);
            htbl.Add("SunProjectId4", objHRMS_EmployeeTimeSheet.SunProjectId4);
            htbl.Add("SunProjectId5", objHRMS_EmployeeTimeSheet.SunProjectId5);
            htbl.Add("SunProjectId6", objHRMS_EmployeeTimeSheet.SunProjectId6);
            htbl.Add("MonProjectId1", objHRMS_EmployeeTimeSheet.MonProjectId1);
            htbl.Add("MonProjectId2", objHRMS_EmployeeTimeSheet.MonProjectId2);
            htbl.Add("MonProjectId3", objHRMS_EmployeeTimeSheet.MonProjectId3);
            htbl.Add("MonProjectId4", objHRMS_EmployeeTimeSheet.MonProjectId4);
            htbl.Add("MonProjectId5", objHRMS_EmployeeTimeSheet.MonProjectId5);
            htbl.Add("MonProjectId6", objHRMS_EmployeeTimeSheet.MonProjectId6);
            htbl.Add("TueProjectId1", objHRMS_EmployeeTimeSheet.TueProjectId1);
            htbl.Add("TueProjectId2", objHRMS_EmployeeTimeSheet.TueProjectId2);
            htbl.Add("TueProjectId3", objHRMS_EmployeeTimeSheet.TueProjectId3);
            htbl.Add("TueProjectId4", objHRMS_EmployeeTimeSheet.TueProjectId4);
            htbl.Add("TueProjectId5", objHRMS_EmployeeTimeSheet.TueProjectId5);
            htbl.Add("TueProjectId6", objHRMS_EmployeeTimeSheet.TueProjectId6);
            htbl.Add("WedProjectId1", objHRMS_EmployeeTimeSheet.WedProjectId1);
            htbl.Add("WedProjectId2", objHRMS_EmployeeTimeSheet.WedProjectId2);
            htbl.Add("WedProjectId3", objHRMS_EmployeeTimeSheet.WedProjectId3);
            htbl.Add("WedProjectId4", objHRMS_EmployeeTimeSheet.WedProjectId4);
            htbl.Add("WedProjectId5", objHRMS_EmployeeTimeSheet.WedProjectId5);
            htbl.Add("WedProjectId6", objHRMS_EmployeeTimeSheet.WedProjectId6);
            htbl.Add("ThuProjectId1", objHRMS_EmployeeTimeSheet.ThuProjectId1);
            htbl.Add("ThuProjectId2", objHRMS_EmployeeTimeSheet.ThuProjectId2);
            htbl.Add("ThuProjectId3", objHRMS_EmployeeTimeSheet.ThuProjectId3);
            htbl.Add("ThuProjectId4", objHRMS_EmployeeTimeSheet.ThuProjectId4);
            htbl.Add("ThuProjectId5", objHRMS_EmployeeTimeSheet.ThuProjectId5);
            htbl.Add("ThuProjectId6", objHRMS_EmployeeTimeSheet.ThuProjectId6);
            htbl.Add("FriProjectId1", objHRMS_EmployeeTimeSheet.FriProjectId1);
            htbl.Add("FriProjectId2", objHRMS_EmployeeTimeSheet.FriProjectId2);
            htbl.Add("FriProjectId3", objHRMS_EmployeeTimeSheet.FriProjectId3);
            htbl.Add("FriProjectId4", objHRMS_EmployeeTimeSheet.FriProjectId4);
            htbl.Add("FriProjectId5", objHRMS_EmployeeTimeSheet.FriProjectId5);
            htbl.Add("FriProjectId6", objHRMS_EmployeeTimeSheet.FriProjectId6);
            htbl.Add("SatProjectId1", objHRMS_EmployeeTimeSheet.SatProjectId1);
            htbl.Add("SatProjectId2", objHRMS_EmployeeTimeSheet.SatProjectId2);
            htbl.Add("SatProjectId3", objHRMS_EmployeeTimeSheet.SatProjectId3);
            htbl.Add("SatProjectId4", objHRMS_EmployeeTimeSheet.SatProjectId4);
            htbl.Add("SatProjectId5", objHRMS_EmployeeTimeSheet.SatProjectId5);
            htbl.Add("SatProjectId6", objHRMS_EmployeeTimeSheet.SatProjectId6);
            // Next come the 42 task ids, in the same day and slot order as the project ids, so
            // slot N of a day pairs with project slot N of that day.
            htbl.Add("SunProjectTaskId1", objHRMS_EmployeeTimeSheet.SunProjectTaskId1);
            htbl.Add("SunProjectTaskId2", objHRMS_EmployeeTimeSheet.SunProjectTaskId2);
            htbl.Add("SunProjectTaskId3", objHRMS_EmployeeTimeSheet.SunProjectTaskId3);
            htbl.Add("SunProjectTaskId4", objHRMS_EmployeeTimeSheet.SunProjectTaskId4);
            htbl.Add("SunProjectTaskId5", objHRMS_EmployeeTimeSheet.SunProjectTaskId5);
            htbl.Add("SunProjectTaskId6", objHRMS_EmployeeTimeSheet.SunProjectTaskId6);
            htbl.Add("MonProjectTaskId1", objHRMS_EmployeeTimeSheet.MonProjectTaskId1);
            htbl.Add("MonProjectTaskId2", objHRMS_EmployeeTimeSheet.MonProjectTaskId2);
            htbl.Add("MonProjectTaskId3", objHRMS_EmployeeTimeSheet.MonProjectTaskId3);
            htbl.Add("MonProjectTaskId4", objHRMS_EmployeeTimeSheet.MonProjectTaskId4);
            htbl.Add("MonProjectTaskId5", objHRMS_EmployeeTimeSheet.MonProjectTaskId5);
            htbl.Add("MonProjectTaskId6", objHRMS_EmployeeTimeSheet.MonProjectTaskId6);
            htbl.Add("TueProjectTaskId1", objHRMS_EmployeeTimeSheet.TueProjectTaskId1);
            htbl.Add("TueProjectTaskId2", objHRMS_EmployeeTimeSheet.TueProjectTaskId2);
            htbl.Add("TueProjectTaskId3", objHRMS_EmployeeTimeSheet.TueProjectTaskId3);
            htbl.Add("TueProjectTaskId4", objHRMS_EmployeeTimeSheet.TueProjectTaskId4);
            htbl.Add("TueProjectTaskId5", objHRMS_EmployeeTimeSheet.TueProjectTaskId5);
            htbl.Add("TueProjectTaskId6", objHRMS_EmployeeTimeSheet.TueProjectTaskId6);
            htbl.Add("WedProjectTaskId1", objHRMS_EmployeeTimeSheet.WedProjectTaskId1);
            htbl.Add("WedProjectTaskId2", objHRMS_EmployeeTimeSheet.WedProjectTaskId2);
            htbl.Add("WedProjectTaskId3", objHRMS_EmployeeTimeSheet.WedProjectTaskId3);
            htbl.Add("WedProjectTaskId4", objHRMS_EmployeeTimeSheet.WedProjectTaskId4);
            htbl.Add("WedProjectTaskId5", objHRMS_EmployeeTimeSheet.WedProjectTaskId5);
            htbl.Add("WedProjectTaskId6", objHRMS_EmployeeTimeSheet.WedProjectTaskId6);
            htbl.Add("ThuProjectTaskId1", objHRMS_EmployeeTimeSheet.ThuProjectTaskId1);
            htbl.Add("ThuProjectTaskId2", objHRMS_EmployeeTimeSheet.ThuProjectTaskId2);
            htbl.Add("ThuProjectTaskId3", objHRMS_EmployeeTimeSheet.ThuProjectTaskId3);
            htbl.Add("ThuProjectTaskId4", objHRMS_EmployeeTimeSheet.ThuProjectTaskId4);
            htbl.Add("ThuProjectTaskId5", objHRMS_EmployeeTimeSheet.ThuProjectTaskId5);
            htbl.Add("ThuProjectTaskId6", objHRMS_EmployeeTimeSheet.ThuProjectTaskId6);
            htbl.Add("FriProjectTaskId1", objHRMS_EmployeeTimeSheet.FriProjectTaskId1);
            htbl.Add("FriProjectTaskId2", objHRMS_EmployeeTimeSheet.FriProjectTaskId2);
            htbl.Add("FriProjectTaskId3", objHRMS_EmployeeTimeSheet.FriProjectTaskId3);
            htbl.Add("FriProjectTaskId4", objHRMS_EmployeeTimeSheet.FriProjectTaskId4);
            htbl.Add("FriProjectTaskId5", objHRMS_EmployeeTimeSheet.FriProjectTaskId5);
            htbl.Add("FriProjectTaskId6", objHRMS_EmployeeTimeSheet.FriProjectTaskId6);
            htbl.Add("SatProjectTaskId1", objHRMS_EmployeeTimeSheet.SatProjectTaskId1);
            htbl.Add("SatProjectTaskId2", objHRMS_EmployeeTimeSheet.SatProjectTaskId2);
            htbl.Add("SatProjectTaskId3", objHRMS_EmployeeTimeSheet.SatProjectTaskId3);
            htbl.Add("SatProjectTaskId4", objHRMS_EmployeeTimeSheet.SatProjectTaskId4);
            htbl.Add("SatProjectTaskId5", objHRMS_EmployeeTimeSheet.SatProjectTaskId5);
            htbl.Add("SatProjectTaskId6", objHRMS_EmployeeTimeSheet.SatProjectTaskId6);
            // Next come the 42 burn-hours values, again in day and slot order. The grid summary
            // counts only those above zero.
            htbl.Add("SunBurnHours1", objHRMS_EmployeeTimeSheet.SunBurnHours1);
            htbl.Add("SunBurnHours2", objHRMS_EmployeeTimeSheet.SunBurnHours2);
            htbl.Add("SunBurnHours3", objHRMS_EmployeeTimeSheet.SunBurnHours3);
            htbl.Add("SunBurnHours4", objHRMS_EmployeeTimeSheet.SunBurnHours4);
            htbl.Add("SunBurnHours5", objHRMS_EmployeeTimeSheet.SunBurnHours5);
            htbl.Add("SunBurnHours6", objHRMS_EmployeeTimeSheet.SunBurnHours6);
            htbl.Add("MonBurnHours1", objHRMS_EmployeeTimeSheet.MonBurnHours1);
            htbl.Add("MonBurnHours2", objHRMS_EmployeeTimeSheet.MonBurnHours2);
            htbl.Add("MonBurnHours3", objHRMS_EmployeeTimeSheet.MonBurnHours3);
            htbl.Add("MonBurnHours4", objHRMS_EmployeeTimeSheet.MonBurnHours4);
            htbl.Add("MonBurnHours5", objHRMS_EmployeeTimeSheet.MonBurnHours5);
            htbl.Add("MonBurnHours6", objHRMS_EmployeeTimeSheet.MonBurnHours6);
            htbl.Add("TueBurnHours1", objHRMS_EmployeeTimeSheet.TueBurnHours1);
            htbl.Add("TueBurnHours2", objHRMS_EmployeeTimeSheet.TueBurnHours2);
            htbl.Add("TueBurnHours3", objHRMS_EmployeeTimeSheet.TueBurnHours3);
            htbl.Add("TueBurnHours4", objHRMS_EmployeeTimeSheet.TueBurnHours4);
            htbl.Add("TueBurnHours5", objHRMS_EmployeeTimeSheet.TueBurnHours5);
            htbl.Add("TueBurnHours6", objHRMS_EmployeeTimeSheet.TueBurnHours6);
            htbl.Add("WedBurnHours1", objHRMS_EmployeeTimeSheet.WedBurnHours1);
            htbl.Add("WedBurnHours2", objHRMS_EmployeeTimeSheet.WedBurnHours2);
            htbl.Add("WedBurnHours3", objHRMS_EmployeeTimeSheet.WedBurnHours3);
            htbl.Add("WedBurnHours4", objHRMS_EmployeeTimeSheet.WedBurnHours4);
            htbl.Add("WedBurnHours5", objHRMS_EmployeeTimeSheet.WedBurnHours5);
            htbl.Add("WedBurnHours6", objHRMS_EmployeeTimeSheet.WedBurnHours6);
            htbl.Add("ThuBurnHours1", objHRMS_EmployeeTimeSheet.ThuBurnHours1);
            htbl.Add("ThuBurnHours2", objHRMS_EmployeeTimeSheet.ThuBurnHours2);
            htbl.Add("ThuBurnHours3", objHRMS_EmployeeTimeSheet.ThuBurnHours3);
            htbl.Add("ThuBurnHours4", objHRMS_EmployeeTimeSheet.ThuBurnHours4);
            htbl.Add("ThuBurnHours5", objHRMS_EmployeeTimeSheet.ThuBurnHours5);
            htbl.Add("ThuBurnHours6", objHRMS_EmployeeTimeSheet.ThuBurnHours6);
            htbl.Add("FriBurnHours1", objHRMS_EmployeeTimeSheet.FriBurnHours1);
            htbl.Add("FriBurnHours2", objHRMS_EmployeeTimeSheet.FriBurnHours2);
            htbl.Add("FriBurnHours3", objHRMS_EmployeeTimeSheet.FriBurnHours3);
            htbl.Add("FriBurnHours4", objHRMS_EmployeeTimeSheet.FriBurnHours4);
            htbl.Add("FriBurnHours5", objHRMS_EmployeeTimeSheet.FriBurnHours5);
            htbl.Add("FriBurnHours6", objHRMS_EmployeeTimeSheet.FriBurnHours6);
            htbl.Add("SatBurnHours1", objHRMS_EmployeeTimeSheet.SatBurnHours1);
            htbl.Add("SatBurnHours2", objHRMS_EmployeeTimeSheet.SatBurnHours2);
            htbl.Add("SatBurnHours3", objHRMS_EmployeeTimeSheet.SatBurnHours3);
            htbl.Add("SatBurnHours4", objHRMS_EmployeeTimeSheet.SatBurnHours4);
            htbl.Add("SatBurnHours5", objHRMS_EmployeeTimeSheet.SatBurnHours5);
            htbl.Add("SatBurnHours6", objHRMS_EmployeeTimeSheet.SatBurnHours6);
            // Every save marks the sheet as pending again, including an edit of a sheet that was
            // already decided. This action does not consult the entry status itself.
            htbl.Add("IsApproved", 0);
            // Records the time of this save using the server's local clock in 24-hour format. On
            // an edit, the value replaces whatever was stored before.
            htbl.Add("AppliedOn", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            // An empty condition goes with a new sheet. An id filter goes with an existing one.
            string Condition = "";
            // An id above zero means the posted sheet already exists. Zero or a negative id is
            // saved without any ownership check.
            if (objHRMS_EmployeeTimeSheet.EmployeeTimeSheetId > 0)
            {
                // Loads the stored sheet to compare its owner with the session employee before the
                // id condition is built.
                if (new HRMS_ProjectDAL().LoadHRMS_EmployeeTimeSheet(objHRMS_EmployeeTimeSheet.EmployeeTimeSheetId).EmployeeId != objESSEmployee.EmployeeId)
                {
                    // This rejection returns a bare JSON string rather than an object with a
                    // success flag, which is the same shape as the normal result below. The client
                    // therefore tells the outcomes apart by the text.
                    return Json("TimeSheet not found.", JsonRequestBehavior.AllowGet);
                }
                // For id 15 the condition becomes "EmployeeTimeSheetId=15".
                Condition = "EmployeeTimeSheetId=" + objHRMS_EmployeeTimeSheet.EmployeeTimeSheetId.ToString();
            }

            // The DAL receives both the column values and the condition, and its string result is
            // passed straight to the response.
            result = new HRMS_ProjectDAL().AddEditHRMS_EmployeeTimeSheet(htbl, Condition);

            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Returns the task dropdown items for a project id and date range as a JSON array, for
        /// reloading the task list when the user changes project. It reads no session state.
        /// FromDate and ToDate are non-nullable, so a request without them fails parameter binding
        /// before the body runs.
        /// </summary>
        public JsonResult LoadProjectTask(string ProjectId, DateTime FromDate, DateTime ToDate)
        {
            // The project id is passed on as the raw string from the request, in the same form as
            // the Value of the project dropdown items.
            List<SelectListItem> ProjectTaskList = new HRMS_ProjectDAL().GetProjectTaskByProjectIds(ProjectId, FromDate, ToDate);
            return Json(ProjectTaskList, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Reloads the project dropdown for a user-chosen week. It returns success false with an
        /// empty list unless the dates form a valid Sunday-to-Saturday span, and it also reports
        /// success false when the employee has no projects in that span, so the client has to
        /// handle both cases the same way.
        /// </summary>
        public JsonResult LoadProjects(DateTime FromDate, DateTime ToDate)
        {
            // Starts as an empty list, so every rejection below still sends an empty array the
            // client can bind.
            List<SelectListItem> result = new List<SelectListItem>();
            // Rejects a reversed range before any of the day checks run.
            if (FromDate > ToDate)
            {
                return Json(new { success = false, EmployeeProjectList = result }, JsonRequestBehavior.AllowGet);
            }
            // Requires a Sunday start and a Saturday end. Those two checks alone would accept any
            // later Saturday, so CommonFunction.GetLeaveDays is also asked for the span with third
            // argument "1", and the result must be exactly 7.
            if ((FromDate.DayOfWeek != DayOfWeek.Sunday) || (ToDate.DayOfWeek != DayOfWeek.Saturday) || (CommonFunction.GetLeaveDays(FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd"), "1") != 7))
            {
                return Json(new { success = false, EmployeeProjectList = result }, JsonRequestBehavior.AllowGet);
            }


            // The session employee is read only after the dates pass validation, so invalid dates
            // are rejected without touching the session.
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            // Uses the same DAL call as the form actions, so the list matches what the create and
            // edit views would show for these dates.
            result = new HRMS_ProjectDAL().GetEmployeeProjectList(objESSEmployee.EmployeeId, FromDate, ToDate);
            // Success is true only when the employee has at least one project in the range.
            if (result.Count > 0)
            {
                return Json(new { success = true, EmployeeProjectList = result }, JsonRequestBehavior.AllowGet);
            }
            else
            {
                // An empty project list gives the same response as invalid dates, success false
                // with an empty EmployeeProjectList.
                return Json(new { success = false, EmployeeProjectList = result }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion
    }
}
