/*
 * Serves the attendance register screens: partial views for the dashboard and register page, a
 * form to override one employee's attendance for one day, and JSON rows for a paged grid with one
 * status and colour per day of the chosen month. The grid action asks GetEmployeeIds for a capped,
 * filtered list of employee ids and GetEmployeeIds_Count for the full total. Both helpers build
 * the same filter text and limit it to the ids in the session's ESSEmployee.ReportingEmployees.
 * Session["objESSEmployee"] must therefore hold an ESSEmployee before the grid or save actions
 * run, or the cast yields null and the member access throws.
 */
#region NameSpaces Using..

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;

using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;

using System.Data;
using System.Web;
using log4net;
using Kendo.Mvc.UI;

#endregion

namespace SmartOfficePayroll.Controllers
{
    /// <summary>
    /// Actions return partial views or JSON built from DAL objects created per call; no state is
    /// held between requests apart from the ASP.NET session.
    /// </summary>
    public class RegisterController : Controller
    {
        // GET: Register
        public ActionResult Index()
        {
            // Every dashboard flag is set to true, and the partial view is rendered without a
            // model.
            ViewBag.AttenndanceRegisterDashBoard = true;
            ViewBag.EmployeeShift = true;
            ViewBag.EmployeeAttendanceRegister = true;
            ViewBag.EmployeeOTRegister = true;
            ViewBag.EmployeeShiftRegister = true;
            ViewBag.EmployeeTransfer = true;
            return PartialView();
        }

        public ActionResult EmployeeAttendanceRegister()
        {
            // The view gets an empty list; the grid rows are fetched separately through
            // IndexAsyc_EmployeeAttendanceRegister using the month and year picked from these
            // lists.
            List<Register> objlist = new List<Register>();
            ListDAL objListDAL = new ListDAL();
            ViewBag.MonthList = CommonFunction.LoadMonth_SelectList();
            ViewBag.YearList = CommonFunction.LoadYear_SelectList();
            return PartialView(objlist);
        }


        #region Attendance Override
        //Attendance Override
        public ActionResult ReadAttOverride(string EmployeeId, string AttendanceDate)
        {
            // Fills the override form from the stored attendance log for one employee and date,
            // plus the employee's code and name.
            OverrideEmployeeAttendance objOverrideEmployeeAttendance = new OverrideEmployeeAttendance();
            ListDAL objListDAL = new ListDAL();
            ViewBag.AttStatusList = ralroNor.CommonFunction.LoadAttOverrideStatus_SelectList();
            ViewBag.Shift = objListDAL.GetSelectList("ShiftWithWeeklyOffHoliday", false, false, false, "", "");

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            // Convert.ToInt32 throws on a non-numeric or null EmployeeId, so the caller must pass
            // a numeric id string.
            Employee objEmployee = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
            // One ProcessAttLogs record for this employee and date supplies the shift, late/early
            // minutes, working hours, overtime, punches and status flags copied below.
            ProcessAttLogs objProcessAttLogs = objAttendanceLogDAL.GetEmployeeAttendanceLogsByEmployeeIdAttDateForMultiTable(EmployeeId, AttendanceDate);
            objOverrideEmployeeAttendance.ShiftId = objProcessAttLogs.ShiftId;
            objOverrideEmployeeAttendance.LateBy = objProcessAttLogs.LateAppearBy;
            objOverrideEmployeeAttendance.AttendanceDate = Convert.ToDateTime(AttendanceDate).ToString("dd-MMM-yyyy");
            objOverrideEmployeeAttendance.EarlyBy = objProcessAttLogs.EarlyDepartureBy;
            objOverrideEmployeeAttendance.WorkDuration = objProcessAttLogs.WorkingHours;
            objOverrideEmployeeAttendance.OverTime = objProcessAttLogs.OverTime;
            objOverrideEmployeeAttendance.ShiftId = objProcessAttLogs.ShiftId;
            // "00:00" stays in place when the punch times fail to convert; the empty catch
            // swallows the error. If only PunchOutTime fails, InTime keeps the real time and
            // OutTime stays "00:00".
            objOverrideEmployeeAttendance.InTime = "00:00";
            objOverrideEmployeeAttendance.OutTime = "00:00";
            try
            {
                objOverrideEmployeeAttendance.InTime = Convert.ToDateTime(objProcessAttLogs.PunchInTime).ToString("HH:mm:ss");
                objOverrideEmployeeAttendance.OutTime = Convert.ToDateTime(objProcessAttLogs.PunchOutTime).ToString("HH:mm:ss");
            }
            catch { }

            // Present is checked before WeeklyOff and Holiday, so a row with Present 0 shows "A"
            // even if it is also a weekly off. "WO" and "HO" are reached only when Present is not
            // 1, 0.5 or 0. If nothing matches, AttStatus keeps whatever the model starts with.
            if (objProcessAttLogs.Present == 1)
            {
                objOverrideEmployeeAttendance.AttStatus = "P";
            }
            else if (objProcessAttLogs.Present == 0.5)
            {
                objOverrideEmployeeAttendance.AttStatus = "½P";
            }
            else if (objProcessAttLogs.Present == 0)
            {
                objOverrideEmployeeAttendance.AttStatus = "A";
            }
            else if (objProcessAttLogs.WeeklyOff == 1)
            {
                objOverrideEmployeeAttendance.AttStatus = "WO";
            }
            else if (objProcessAttLogs.Holiday == 1)
            {
                objOverrideEmployeeAttendance.AttStatus = "HO";
            }


            // The stored preserve flag is turned into a bool for the form's checkbox-style field.
            objOverrideEmployeeAttendance.IsPreserveAttendance = Convert.ToBoolean(objProcessAttLogs.IsPreserveAttendance);
            objOverrideEmployeeAttendance.Remarks = objProcessAttLogs.Remarks;


            objOverrideEmployeeAttendance.EmployeeCode = objEmployee.EmployeeCode;
            objOverrideEmployeeAttendance.EmployeeName = objEmployee.EmployeeName;

            // Rendered with the named "OverrideAttendance" view rather than one named after this
            // action.
            return PartialView("OverrideAttendance", objOverrideEmployeeAttendance);
        }

        public ActionResult SaveAttOverride(OverrideEmployeeAttendance objOverrideEmployeeAttendance)
        {

            // Shift ids 1 and 4 are refused with Result false and a message naming
            // Holiday/WeeklyOff; nothing is written for them.
            if (objOverrideEmployeeAttendance.ShiftId == 1 || objOverrideEmployeeAttendance.ShiftId == 4)
            {
                return Json(new { Result = false, Message = "You cannot override the attendance for Holiday/WeeklyOff" }, JsonRequestBehavior.AllowGet);
            }
            // The session must hold an ESSEmployee here; the as-cast gives null otherwise and
            // reading EmployeeName throws.
            string ModificationUser = (Session["objESSEmployee"] as ESSEmployee).EmployeeName;
            string ModificationDate = objOverrideEmployeeAttendance.AttendanceDate;

            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
            // The attendance date is passed once as text and twice as DateTime, and the preserve
            // flag as Int16 (1 or 0). The DAL returns message text, and an empty result is treated
            // as success.
            String ErrorMessages = objAttendanceLogDAL.UpDateAttendanceOverride(objOverrideEmployeeAttendance.InTime, objOverrideEmployeeAttendance.OutTime,
                objOverrideEmployeeAttendance.ShiftId.ToString(), ModificationDate, objOverrideEmployeeAttendance.AttStatus, objOverrideEmployeeAttendance.EmployeeId.ToString(),
                Convert.ToDateTime(ModificationDate),
                Convert.ToDateTime(ModificationDate),
                objOverrideEmployeeAttendance.Remarks, Convert.ToInt16(objOverrideEmployeeAttendance.IsPreserveAttendance));
            // Result is true on both paths, so a non-empty DAL message reaches the client only
            // through Message.
            if (string.IsNullOrWhiteSpace(ErrorMessages))
            {
                ErrorMessages = "Attendance Override Successfully.";
            }

            return Json(new
            {
                Result = true,
                Message = ErrorMessages
            }, JsonRequestBehavior.AllowGet);
        }

        #endregion

        #region Attendance Register
        /// <summary>
        /// Builds one Register row per employee visible to the session user for the chosen month,
        /// with each day's status code and colour in Day1..Day31 properties.
        /// </summary>
        public ActionResult IndexAsyc_EmployeeAttendanceRegister([DataSourceRequest] DataSourceRequest objRequest, string EmployeeCode, string EmployeeName, string Month, string Year)
        {
            List<Register> items = new List<Register>();
            // FromDate is the first of the month. ToDate adds one month and steps back a day, so
            // starting from day 1 of February in a leap year it gives day 29 of February.
            string FromDate = Convert.ToDateTime(Year + "-" + Month + "-01").ToString("yyyy-MM-dd");

            string ToDate = Convert.ToDateTime(FromDate).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd");
            // For the current month ToDate is clipped to today, so future days are not queried.
            if (Convert.ToDateTime(ToDate).Date > DateTime.Now.Date)
            {
                ToDate = DateTime.Now.ToString("yyyy-MM-dd");
            }
            // Monthly log tables are named by month and four-digit year, e.g. month 3 gives
            // "AttendanceLogs_3_" plus the year. The setting checked below can replace this name.
            string tableName = "AttendanceLogs_" + Convert.ToDateTime(FromDate).ToString("M_yyyy");
            var dtEmployee = new DataTable();
            // Caps how many ids are fetched: with Page 1 and PageSize 10 this is 20 ids.
            // ToDataSourceResult later takes the requested page out of that list.
            int TotalRecords = (objRequest.Page + 1) * objRequest.PageSize;

            string EmployeeIds = GetEmployeeIds(EmployeeCode, EmployeeName, Year, Month, TotalRecords);
            int totalRecordCount = GetEmployeeIds_Count(EmployeeCode, EmployeeName, Year, Month);

            // The id list may end with a comma; an empty list becomes "0" so the IN clause stays
            // valid text.
            if (EmployeeIds.EndsWith(","))
            {
                EmployeeIds = EmployeeIds.Remove(EmployeeIds.LastIndexOf(","));
            }
            if (string.IsNullOrWhiteSpace(EmployeeIds))
            {
                EmployeeIds = "0";
            }

            // Keeps active employees (RecordStatus=1) whose DOR is on or after the first day of
            // the month.
            string query = "EmployeeId in (" + EmployeeIds + ") and RecordStatus=1 and DOR>=#" + FromDate + "#";
            DataGridDAL objDataGridDAL = new DataGridDAL();
            dtEmployee = objDataGridDAL.getDataGridRecords("Employees", query, "", "");

            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();

            SettingsDAL objSettingsDAL = new SettingsDAL();
            // When the master setting is on, every month is read from the single AttendanceLogs
            // table instead of the monthly one.
            bool isSingleAttTableExist = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable");
            if (isSingleAttTableExist)
            {
                tableName = "AttendanceLogs";
            }

            //CHECK FOR ONLY AVAILABLE EMPLOYEE ID
            DataTable dtEmployeeAvailable = dtEmployee.DefaultView.ToTable(true, "EmployeeId");

            // One log query runs per employee, and one IsAttendanceOverride call runs per log row,
            // so the cost grows with employees times days.
            foreach (DataRow drEmployeeItem in dtEmployeeAvailable.Rows)
            {
                string EmployeeIdStr = drEmployeeItem["EmployeeId"].ToString();
                if (EmployeeIdStr != "")
                {
                    DataTable dt = new DataTable();
                    String cmdString = "Select * from " + tableName + " where AttendanceDate between #" + FromDate + "# and #" + ToDate + "# and EmployeeId=" + EmployeeIdStr + " order by AttendanceDate";
                    dt = objDataGridDAL.getDataGridRecordsWithSQL(cmdString, "");

                    // Employee details come from the first Employees row with this id; an id with
                    // no such row adds no grid row.
                    DataRow dr = dtEmployee.Select("EmployeeId=" + EmployeeIdStr).FirstOrDefault();
                    if (dr != null)
                    {
                        var model = new Register();
                        model.EmployeeId = Convert.ToInt32(dr["EmployeeId"]);
                        model.EmployeeCode = dr["EmployeeCode"].ToString();
                        model.EmployeeName = dr["EmployeeName"].ToString();
                        model.Designation = dr["Designation"].ToString();
                        model.EmployementType = dr["EmployementType"].ToString();
                        model.Location = dr["Location"].ToString();
                        model.Grade = dr["Grade"].ToString();
                        model.Team = dr["Team"].ToString();
                        model.Gender = dr["Gender"].ToString();
                        foreach (DataRow drdt in dt.Rows)
                        {
                            int Day = 0;
                            var Status = drdt["StatusCode"].ToString();
                            string AttendanceDate = Convert.ToDateTime(drdt["AttendanceDate"]).ToString("yyyy-MM-dd");
                            bool isAttendanceOverride = objAttendanceLogDAL.IsAttendanceOverride(model.EmployeeId.ToString(), AttendanceDate);

                            Day = Convert.ToDateTime(drdt["AttendanceDate"]).Day;
                            // Colour precedence: an override shows Red whatever the status. "WO"
                            // and "HO" match by Contains, so longer codes containing them are
                            // still Yellow or Purple. "P" and "A" must match exactly, and any
                            // other code stays Black.
                            string Color = "Black";
                            if (isAttendanceOverride)
                            {
                                Color = "Red";
                            }
                            else if (Status.Contains("WO"))
                            {
                                Color = "Yellow";
                            }
                            else if (Status.Contains("HO"))
                            {
                                Color = "Purple";
                            }
                            else if (Status == "P")
                            {
                                Color = "Green";
                            }
                            else if (Status == "A")
                            {
                                Color = "Blue";
                            }

                            // The day of month picks the property pair. Rows are ordered by date,
                            // so if two rows share a day, the later row's values are the ones
                            // kept.
                            if (Day == 1) { model.Day1Color = Color; model.Day1Value = Status; }
                            if (Day == 2) { model.Day2Color = Color; model.Day2Value = Status; }
                            if (Day == 3) { model.Day3Color = Color; model.Day3Value = Status; }
                            if (Day == 4) { model.Day4Color = Color; model.Day4Value = Status; }
                            if (Day == 5) { model.Day5Color = Color; model.Day5Value = Status; }
                            if (Day == 6) { model.Day6Color = Color; model.Day6Value = Status; }
                            if (Day == 7) { model.Day7Color = Color; model.Day7Value = Status; }
                            if (Day == 8) { model.Day8Color = Color; model.Day8Value = Status; }
                            if (Day == 9) { model.Day9Color = Color; model.Day9Value = Status; }
                            if (Day == 10) { model.Day10Color = Color; model.Day10Value = Status; }
                            if (Day == 11) { model.Day11Color = Color; model.Day11Value = Status; }
                            if (Day == 12) { model.Day12Color = Color; model.Day12Value = Status; }
                            if (Day == 13) { model.Day13Color = Color; model.Day13Value = Status; }
                            if (Day == 14) { model.Day14Color = Color; model.Day14Value = Status; }
                            if (Day == 15) { model.Day15Color = Color; model.Day15Value = Status; }
                            if (Day == 16) { model.Day16Color = Color; model.Day16Value = Status; }
                            if (Day == 17) { model.Day17Color = Color; model.Day17Value = Status; }
                            if (Day == 18) { model.Day18Color = Color; model.Day18Value = Status; }
                            if (Day == 19) { model.Day19Color = Color; model.Day19Value = Status; }
                            if (Day == 20) { model.Day20Color = Color; model.Day20Value = Status; }
                            if (Day == 21) { model.Day21Color = Color; model.Day21Value = Status; }
                            if (Day == 22) { model.Day22Color = Color; model.Day22Value = Status; }
                            if (Day == 23) { model.Day23Color = Color; model.Day23Value = Status; }
                            if (Day == 24) { model.Day24Color = Color; model.Day24Value = Status; }
                            if (Day == 25) { model.Day25Color = Color; model.Day25Value = Status; }
                            if (Day == 26) { model.Day26Color = Color; model.Day26Value = Status; }
                            if (Day == 27) { model.Day27Color = Color; model.Day27Value = Status; }
                            if (Day == 28) { model.Day28Color = Color; model.Day28Value = Status; }
                            if (Day == 29) { model.Day29Color = Color; model.Day29Value = Status; }
                            if (Day == 30) { model.Day30Color = Color; model.Day30Value = Status; }
                            if (Day == 31) { model.Day31Color = Color; model.Day31Value = Status; }
                            Day++;
                        }
                        items.Add(model);
                    }
                }
            }
            // Paging and sorting are applied to the in-memory list. Total is then replaced with
            // the full matching count so the pager reflects all employees, not only the fetched
            // ids.
            var result1 = items.AsQueryable().ToDataSourceResult(objRequest);
            result1.Total = totalRecordCount;
            return Json(result1, JsonRequestBehavior.AllowGet);
        }
        #endregion

        /// <summary>
        /// Returns a comma-separated id list for active employees reporting to the session user,
        /// optionally filtered by code and name text, and limited to TotalRecords ids by the DAL.
        /// </summary>
        public string GetEmployeeIds(string EmployeeCode, string EmployeeName, string Year, string Month, int TotalRecords)
        {
            ESSEmployee essEmployee = Session["objESSEmployee"] as ESSEmployee;
            string query = "";
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();

            string EmployeeIds = "";
            string DepartmentIds = "";


            // A null code passes this check; EscapeSqlLiteral returns null, which concatenates as
            // empty text and gives like '%%'. Each filter ends in "and " so it joins the fixed
            // clause added below.
            if (EmployeeCode != "")
            {
                query = query + "EmployeeCode like '%" + EscapeSqlLiteral(EmployeeCode) + "%' and ";
            }
            if (EmployeeName != "")
            {
                query = query + "EmployeeName like '%" + EscapeSqlLiteral(EmployeeName) + "%' and ";
            }
            string FromDate = Convert.ToDateTime(Year + "-" + Month + "-01").ToString("yyyy-MM-dd");

            string reportingEmployeeIds = "";
            // Reporting employees are joined with commas and the last comma removed. With no
            // reports the list is "0", and the EmployeeId>0 condition then matches no row.
            if (essEmployee.ReportingEmployees != null)
            {
                foreach (object ObjReportingEmployees in essEmployee.ReportingEmployees)
                {
                    reportingEmployeeIds = reportingEmployeeIds + ObjReportingEmployees.ToString() + ",";
                }
            }
            if (!string.IsNullOrWhiteSpace(reportingEmployeeIds) && reportingEmployeeIds.EndsWith(","))
            {
                reportingEmployeeIds = reportingEmployeeIds.Remove(reportingEmployeeIds.LastIndexOf(","));
            }
            if (string.IsNullOrWhiteSpace(reportingEmployeeIds))
            {
                reportingEmployeeIds = "0";
            }

            query = query + " Employees.EmployeeId in (" + reportingEmployeeIds + ") and EmployeeId>0 and RecordStatus=1 and DOR>=#" + FromDate + "#";

            // The DAL fills EmployeeIds and DepartmentIds through ref parameters; only the ids are
            // returned to the caller.
            objEmployeeDAL.GetEmployeeIdsDepartmentIds(query, ref EmployeeIds, ref DepartmentIds, TotalRecords);
            return EmployeeIds;
        }
        /// <summary>
        /// Builds the same filter as GetEmployeeIds without the row cap and returns the DAL's
        /// count. The two must stay in step or the grid total will not match the ids returned.
        /// </summary>
        public int GetEmployeeIds_Count(string EmployeeCode, string EmployeeName, string Year, string Month)
        {
            ESSEmployee essEmployee = Session["objESSEmployee"] as ESSEmployee;
            string query = "";
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();



            if (EmployeeCode != "")
            {
                query = query + "EmployeeCode like '%" + EscapeSqlLiteral(EmployeeCode) + "%' and ";
            }
            if (EmployeeName != "")
            {
                query = query + "EmployeeName like '%" + EscapeSqlLiteral(EmployeeName) + "%' and ";
            }

            string reportingEmployeeIds = "";
            string FromDate = Convert.ToDateTime(Year + "-" + Month + "-01").ToString("yyyy-MM-dd");
            if (essEmployee.ReportingEmployees != null)
            {
                foreach (object ObjReportingEmployees in essEmployee.ReportingEmployees)
                {
                    reportingEmployeeIds = reportingEmployeeIds + ObjReportingEmployees.ToString() + ",";
                }
            }
            if (!string.IsNullOrWhiteSpace(reportingEmployeeIds) && reportingEmployeeIds.EndsWith(","))
            {
                reportingEmployeeIds = reportingEmployeeIds.Remove(reportingEmployeeIds.LastIndexOf(","));
            }
            if (string.IsNullOrWhiteSpace(reportingEmployeeIds))
            {
                reportingEmployeeIds = "0";
            }
            query = query + " Employees.EmployeeId in (" + reportingEmployeeIds + ") and EmployeeId>0 and RecordStatus=1 and DOR>=#" + FromDate + "#";


            return objEmployeeDAL.GetEmployeeIdsDepartmentIds_Count(query);
        }

        /// <summary>
        /// Doubles each single quote so text can sit inside a quoted literal: "ab'c" becomes
        /// "ab''c". Null is returned as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
