/*
 * Serves the employee self-service leave screens: some actions render partial views with dropdown
 * lists placed in ViewBag, and the others return JSON for grids. Each grid action reads the
 * signed-in employee from Session["objESSEmployee"] and builds a condition string from that
 * employee's id or code plus a date window. It asks DataGridDAL for rows under a table key, turns
 * the DataTable into typed objects with CommonFunction.ConvertDataTable, reformats dates for
 * display and wraps the list in a Kendo DataSourceResult. The delete and cancel actions first load
 * the entry and compare its owner with the session employee. Their errors come back as JSON with a
 * false success flag rather than as an exception.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using ralroNor.Data_Access_Layler;
using System;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using ralroNor.ClassObj;
using ralroNor;

namespace SmartOfficePayroll.Controllers
{
    public class EmployeeLeaveEntryController : Controller
    {
        #region Cancel Leave Entry
        public ActionResult CancelEmployeeLeaveEntry()
        {
            return PartialView();
        }

        /// <summary>
        /// Lists the employee's entries still in 'Applied' status inside the current attendance
        /// year, newest first, so they can be picked for cancellation. Only the month of the
        /// AttendanceYearStartOn master setting is used to place that year.
        /// </summary>
        public ActionResult CancelEmployeeLeaveEntryIndexAsyc()
        {
            ralroNor.ClassObj.ESSEmployee objEmployee = Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee;
            List<EmployeeLeaveEntry> objList;
            SettingsDAL objSettingsDal = new SettingsDAL();
            DataTable dtEmployeeLeaveEntry;
            DateTime dtStartOn = Convert.ToDateTime(objSettingsDal.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));
            String MinDate = ""; String MaxDate = "";


            // A January start means the window is the calendar year, e.g. "2024-01-01" to
            // "2024-12-31".
            if (dtStartOn.Month == 1)
            {
                MinDate = System.DateTime.Now.Year.ToString() + "-01-01";
                MaxDate = System.DateTime.Now.Year.ToString() + "-12-31";
            }
            else
            {
                // Otherwise the window runs one year from the 28th of the start month, beginning
                // last year while the current month has not passed the start month. Example with
                // start month 4: in March 2024 it is "2023-4-28" to "2024-04-28"; in May 2024 it
                // is "2024-4-28" to "2025-04-28". MinDate keeps the unpadded month, which
                // Convert.ToDateTime still parses.
                if (System.DateTime.Now.Month <= dtStartOn.Month)
                {
                    MinDate = (System.DateTime.Now.Year - 1).ToString() + "-" + dtStartOn.Month.ToString() + "-28";
                    DateTime dtMin = Convert.ToDateTime(MinDate);
                    dtMin = dtMin.AddYears(1);
                    MaxDate = dtMin.ToString("yyyy-MM-dd");
                }
                else
                {
                    MinDate = System.DateTime.Now.Year.ToString() + "-" + dtStartOn.Month.ToString() + "-28";
                    DateTime dtMin = Convert.ToDateTime(MinDate);
                    dtMin = dtMin.AddYears(1);
                    MaxDate = dtMin.ToString("yyyy-MM-dd");
                }

            }

            // Dates are wrapped in # delimiters, and the condition text carries its own ORDER BY,
            // so it is passed as one piece with no separate sort argument.
            String strWhereCond = " Employees.EmployeeId=" + objEmployee.EmployeeId.ToString() + " and LeaveTypes.RecordStatus=1 and LeaveApplicationStatus='Applied' and LeaveDate between #" + MinDate + "# and #" + MaxDate + "# order by LeaveDate desc";
            DataGridDAL objEmployeeLeaveEntryDTO = new DataGridDAL();
            string selectedNoOfRows = "0";

            dtEmployeeLeaveEntry = objEmployeeLeaveEntryDTO.getDataGridRecordsWithMaxRecords("EmployeeLeaveEntry", strWhereCond, Convert.ToInt16(selectedNoOfRows), "", "", "");
            DeviceDAL objDevice = new DeviceDAL();
            objList = CommonFunction.ConvertDataTable<EmployeeLeaveEntry>(dtEmployeeLeaveEntry);

            // The DataTable is disposed once its rows are copied into objList, so it is not used
            // after this point.
            dtEmployeeLeaveEntry.Dispose();
            // The grid shows text dates, so LeaveDate and ToDate are overwritten from their
            // DateTime twins, e.g. 5 March 2024 becomes "05-Mar-2024".
            foreach (var item in objList)
            {
                item.LeaveDate = item.LeaveDateDateTime.ToString("dd-MMM-yyyy");
                item.ToDate = item.ToDateDateTime.ToString("dd-MMM-yyyy");
            }
            // No paging is applied here. Total is simply the number of rows fetched, and the whole
            // list is sent.
            DataSourceResult result = new DataSourceResult() { Data = objList, Total = objList.Count };
            return Json(result, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Fills the leave entry screen's year dropdown and the leave types open to the employee's
        /// category and gender.
        /// </summary>
        public ActionResult EmployeeLeaveEntry()
        {
            ListDAL objListDAL = new ListDAL();
            ViewBag.YearList = objListDAL.GetItems_SelectListItemStaticItem("Year", "", false);
            ralroNor.ClassObj.ESSEmployee objEmployee = Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee;
            // The applicable ids arrive as comma-separated text. TrimStart drops every leading
            // comma so the text fits inside IN (...), e.g. ",3,5" becomes "3,5".
            String strLeaveTypeIds = new EmployeeLeaveEntryDAL().GetApplicableLeaveTypeIds(objEmployee.CategoryId.ToString(), "ApplicableLeaves", false);
            if (strLeaveTypeIds.StartsWith(","))
            {
                strLeaveTypeIds = strLeaveTypeIds.TrimStart(',');
            }
            // Keeps types for the employee's gender or 'All', active records only, and only ids
            // above 2. The list is sorted by LeaveTypeCode.
            string strWhereCond = "LeaveTypeId in (" + strLeaveTypeIds + ") and (LeaveTypes.Gender='All' or LeaveTypes.Gender='" + objEmployee.Gender + "') and RecordStatus=1 and LeaveTypeId>2 order by LeaveTypeCode";
            ViewBag.LeaveTypeList = objListDAL.GetItems_SelectListItem("LeaveTypeWithRHAndCOFF", strWhereCond, true, "");
            return PartialView();
        }
        /// <summary>
        /// Grid of the employee's entries for one calendar year, optionally narrowed to a single
        /// leave type. A non-numeric or out-of-range LeaveYear makes Convert.ToInt16 throw, and the
        /// action then fails.
        /// </summary>
        public ActionResult EmployeeLeaveEntryIndexAsyc([DataSourceRequest] DataSourceRequest objRequest, String LeaveTypeId, String LeaveYear)
        {
            ralroNor.ClassObj.ESSEmployee objEmployee = Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee;

            short shtLeaveYear = Convert.ToInt16(LeaveYear);
            String MinDate = "#" + shtLeaveYear.ToString() + "-01-01#";
            // DaysInMonth(year, 12) is always 31, so the window is, e.g., #2024-01-01# to
            // #2024-12-31#.
            String MaxDate = "#" + shtLeaveYear.ToString() + "-12-" + DateTime.DaysInMonth(shtLeaveYear, 12) + "#";
            String strWhereCond = "";
            long lngLeaveTypeId;
            // The type filter is used only when LeaveTypeId is non-blank, not "0" and parses as a
            // long. Otherwise every active leave type is included.
            if (!string.IsNullOrWhiteSpace(LeaveTypeId) && LeaveTypeId != "0" && long.TryParse(LeaveTypeId, out lngLeaveTypeId))
            {
                strWhereCond = "Employees.EmployeeId=" + objEmployee.EmployeeId.ToString() + " and LeaveTypes.RecordStatus=1 and LeaveTypes.LeaveTypeId=" + lngLeaveTypeId.ToString() + " and LeaveDate between " + MinDate + " and " + MaxDate + "  order by LeaveDate desc";
            }
            else
            {
                strWhereCond = "Employees.EmployeeId=" + objEmployee.EmployeeId.ToString() + " and LeaveTypes.RecordStatus=1 and LeaveDate between " + MinDate + " and " + MaxDate + "  order by LeaveDate desc";
            }
            DataGridDAL objEmployeeLeaveEntryDTO = new DataGridDAL();
            string selectedNoOfRows = "0";

            DataTable dtEmployeeLeaveEntry = objEmployeeLeaveEntryDTO.getDataGridRecordsWithMaxRecords("EmployeeLeaveEntry", strWhereCond, Convert.ToInt16(selectedNoOfRows), "", "", "");
            List<EmployeeLeaveEntry> objList = CommonFunction.ConvertDataTable<EmployeeLeaveEntry>(dtEmployeeLeaveEntry);
            dtEmployeeLeaveEntry.Dispose();
            foreach (var item in objList)
            {
                item.LeaveDate = item.LeaveDateDateTime.ToString("dd-MMM-yyyy");
                item.ToDate = item.ToDateDateTime.ToString("dd-MMM-yyyy");
                // Only IsApproved == 1 reads as "Yes". Every other value shows "No".
                item.IsApprovedStr = item.IsApproved == 1 ? "Yes" : "No";
            }
            // The list is first sorted newest first in memory. ToDataSourceResult then applies the
            // grid's own paging, sorting and filtering from objRequest, so Total reflects the
            // filtered count.
            DataSourceResult result = objList.OrderByDescending(o => o.LeaveDateDateTime).ToList().ToDataSourceResult(objRequest);

            return Json(result, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Renders the leave summary screen with only the year dropdown prepared.
        /// </summary>
        public ActionResult EmployeeLeaveSummary()
        {
            ListDAL objListDAL = new ListDAL();
            ViewBag.YearList = objListDAL.GetItems_SelectListItemStaticItem("Year", "", false);
            return PartialView();
        }

        /// <summary>
        /// Renders the credit history screen with only the year dropdown prepared.
        /// </summary>
        public ActionResult EmployeeLeaveCreditHistory()
        {
            ListDAL objListDAL = new ListDAL();
            ViewBag.YearList = objListDAL.GetItems_SelectListItemStaticItem("Year", "", false);
            return PartialView();
        }


        /// <summary>
        /// Credit history rows for one allotment year, matched by EmployeeCode rather than
        /// EmployeeId. If Year does not parse, TryParse leaves intYear at 0 and the condition
        /// becomes "LeaveAllotYear= 0", which returns no error.
        /// </summary>
        public ActionResult EmployeeLeaveCreditHistoryIndexAsyc(String Year)
        {
            ralroNor.ClassObj.ESSEmployee objEmployee = Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee;
            DataGridDAL objGrid = new DataGridDAL();
            string strCondition = "0";
            string strSearch = "";
            int intYear;
            int.TryParse(Year, out intYear);
            strSearch = " LeaveAllotYear= " + intYear.ToString() + " and EmployeeCode='" + objEmployee.EmployeeCode + "'";
            DataTable objDataTable = objGrid.getDataGridRecordsWithMaxRecords("EmployeeLeaveCreditHistory", strSearch, Convert.ToInt16(strCondition), "", "", "");

            List<EmployeeLeaveCreditHistory> objList = CommonFunction.ConvertDataTable<EmployeeLeaveCreditHistory>(objDataTable);
            objDataTable.Dispose();
            DataSourceResult result = new DataSourceResult() { Data = objList, Total = objList.Count };
            return Json(result, JsonRequestBehavior.AllowGet);
        }



        /// <summary>
        /// Builds a per-leave-type summary table in memory. Every column is added untyped, so it
        /// holds strings. The summary is then converted to EmployeeLeaveSummary objects for the
        /// grid.
        /// </summary>
        public ActionResult EmployeeLeaveSummaryIndexAsyc(String Year)
        {
            ralroNor.ClassObj.ESSEmployee objEmployee = Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee;
            DataTable dtESSEmployeeLeaveSummary = new DataTable();
            dtESSEmployeeLeaveSummary.Columns.Add("LeaveTypeId");
            dtESSEmployeeLeaveSummary.Columns.Add("LeaveTypeName");
            dtESSEmployeeLeaveSummary.Columns.Add("Credited");
            dtESSEmployeeLeaveSummary.Columns.Add("Applied");
            dtESSEmployeeLeaveSummary.Columns.Add("Availed");
            dtESSEmployeeLeaveSummary.Columns.Add("Lapsed");
            dtESSEmployeeLeaveSummary.Columns.Add("LeaveBalance");
            SettingsDAL objSettingsDal = new SettingsDAL();
            DateTime dtStartOn = Convert.ToDateTime(objSettingsDal.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));
            EmployeeLeaveEntryDAL objDAL = new EmployeeLeaveEntryDAL();
            DataTable dtValues = new DataTable();
            DataTable dtLeaveType = new DataTable();
            DataGridDAL objDataGrid = new DataGridDAL();
            int intYear;
            int.TryParse(Year, out intYear);
            String strWhereCond = "EmployeeId=" + objEmployee.EmployeeId.ToString() + " and (Gender='All' or Gender='" + objEmployee.Gender + "') and LeaveYear=" + intYear.ToString();
            objDataGrid.getDataGridRecords("ESS_EmployeeLeaveSummary", strWhereCond, "", "");
            String strLeaveTypeIds = objDAL.GetApplicableLeaveTypeIds(objEmployee.CategoryId.ToString(), "ApplicableLeaves", true);
            if (strLeaveTypeIds.StartsWith(","))
            {
                strLeaveTypeIds = strLeaveTypeIds.TrimStart(',');
            }
            // Unlike the entry screen, this filter has no LeaveTypeId>2 limit. Every applicable
            // active type gets a summary row.
            strWhereCond = "LeaveTypeId in (" + strLeaveTypeIds + ") and (LeaveTypes.Gender='All' or LeaveTypes.Gender='" + objEmployee.Gender + "') and RecordStatus=1  order by LeaveTypeCode";
            dtLeaveType = objDataGrid.getDataGridRecords("LeaveType", strWhereCond, "", "");

            // One summary row is produced per leave type. Applied and Availed start at 0 for each
            // type, so no count carries over from a previous iteration.
            foreach (DataRow dtRow in dtLeaveType.Rows)
            {
                DataRow drRow = dtESSEmployeeLeaveSummary.NewRow();
                double dblAppliedCount = 0;
                double dblAvailedCount = 0;
                objDAL = new EmployeeLeaveEntryDAL();
                drRow["LeaveTypeId"] = dtRow["LeaveTypeId"].ToString();
                drRow["LeaveTypeName"] = dtRow["LeaveTypeName"].ToString();
                // A January attendance-year start uses the calendar-year DAL methods, and any
                // other start uses the financial-year variants. Both receive the raw Year string.
                // Counts are looked up by EmployeeId and the balance by EmployeeCode.
                if (dtStartOn.Month == 1)
                {
                    dblAppliedCount = objDAL.GetEmployeeAppliedLeaveCountByYear(objEmployee.EmployeeId.ToString(), dtRow["LeaveTypeId"].ToString(), Year);
                    dblAvailedCount = objDAL.GetEmployeeAvailedLeaveCountByYear(objEmployee.EmployeeId.ToString(), dtRow["LeaveTypeId"].ToString(), Year);
                    drRow["LeaveBalance"] = objDAL.getemployeeLeaveBalanceByLeaveTypeId(objEmployee.EmployeeCode, dtRow["LeaveTypeId"].ToString(), Year);
                }
                else
                {
                    dblAppliedCount = objDAL.GetEmployeeAppliedLeaveCountByFinancialYear(objEmployee.EmployeeId.ToString(), dtRow["LeaveTypeId"].ToString(), Year);
                    dblAvailedCount = objDAL.GetEmployeeLeaveEntryCountByFinancialYear(objEmployee.EmployeeId.ToString(), dtRow["LeaveTypeId"].ToString(), Year);
                    drRow["LeaveBalance"] = objDAL.getemployeeLeaveBalanceByLeaveTypeIdFinancialYear(objEmployee.EmployeeCode, dtRow["LeaveTypeId"].ToString(), Year);
                }

                // The counts are stored as text with the current culture's formatting, e.g. 1.5
                // becomes "1.5".
                drRow["Applied"] = dblAppliedCount.ToString();
                drRow["Availed"] = dblAvailedCount.ToString();
                dtESSEmployeeLeaveSummary.Rows.Add(drRow);
            }

            List<EmployeeLeaveSummary> objList = CommonFunction.ConvertDataTable<EmployeeLeaveSummary>(dtESSEmployeeLeaveSummary);
            dtESSEmployeeLeaveSummary.Dispose();
            DataSourceResult result = new DataSourceResult() { Data = objList, Total = objList.Count };
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Deletes one leave entry after checking ownership. A missing session employee, an unknown
        /// id or an entry belonging to someone else all raise UnauthorizedAccessException. That
        /// exception, like a FormatException from a non-numeric id, is caught below and returned as
        /// success=false with its message.
        /// </summary>
        public JsonResult Delete(String EmployeeLeaveEntryId)
        {

            try
            {
                EmployeeLeaveEntryDAL objEmployeeLeaveEntry = new EmployeeLeaveEntryDAL();
                ralroNor.ClassObj.ESSEmployee objEmployee = Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee;
                // The lookup converts the id to Int32, while the delete converts it to Int64. An
                // id above Int32.MaxValue therefore fails here, before anything is deleted.
                EmployeeLeaveEntry objEntry = objEmployeeLeaveEntry.GetEmployeeLeaveEntryDetails(Convert.ToInt32(EmployeeLeaveEntryId));
                if (objEmployee == null || objEntry == null || objEntry.EmployeeId.ToString() != objEmployee.EmployeeId.ToString())
                {
                    throw new UnauthorizedAccessException("Leave entry not found.");
                }
                objEmployeeLeaveEntry.DeleteEmployeeLeaveEntry(Convert.ToInt64(EmployeeLeaveEntryId));
                var jsonData = new
                {
                    success = true,
                    message = "Employee LeaveEntry Deleted Successfullt."
                };
                return Json(jsonData, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                var jsonData = new
                {
                    success = false,
                    message = e.Message
                };
                return Json(jsonData, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Prepares the cancel dialog for one entry. If reading any setting throws, the exception
        /// is swallowed and the ViewBag flags not yet set stay unset.
        /// </summary>
        public ActionResult Cancel(int EmployeeLeaveEntryId = 0)
        {
            ListDAL objListDal = new ListDAL();

            EmployeeLeaveEntryDAL objEmployeeLeaveEntry = new EmployeeLeaveEntryDAL();
            ralroNor.ClassObj.ESSEmployee objEmployee = Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee;
            ViewBag.EmployeeLeaveEntryId = EmployeeLeaveEntryId;
            try
            {
                SettingsDAL objSettingsDAL = new SettingsDAL();
                bool SendMailAllReportingManager = Convert.ToBoolean(objSettingsDAL.LoadVisibleInvisibleOption("SendMailAllReportingManager"));
                ViewBag.SendMailAllReportingManager = SendMailAllReportingManager;

                bool HideNotifier = Convert.ToBoolean(objSettingsDAL.LoadVisibleInvisibleOption("HideNotifier"));
                ViewBag.HideNotifier = HideNotifier;
                ViewBag.UploadLeaveDocument = Convert.ToBoolean(objSettingsDAL.LoadVisibleInvisibleOption("UploadLeaveDocument"));
            }
            catch (Exception)
            {

            }
            // The session's ReportingManagers dictionary becomes dropdown items: each entry's
            // value is the shown text and its key is the submitted value. A null dictionary yields
            // an empty list.
            List<SelectListItem> objSelectListItem = new List<SelectListItem>();
            if (objEmployee.ReportingManagers != null)
            {
                foreach (System.Collections.DictionaryEntry Item in objEmployee.ReportingManagers)
                {
                    objSelectListItem.Add(new SelectListItem { Text = Item.Value.ToString(), Value = Item.Key.ToString() });
                }

            }
            ViewBag.ReportingManagersList = objSelectListItem;
            GC.Collect();
            GC.SuppressFinalize(this);
            return PartialView("CancelEmpLeaveEntry");
        }

        /// <summary>
        /// ValidateInput(false) lets Remarks contain markup without MVC request validation
        /// rejecting the post.
        /// </summary>
        [HttpPost]
        [System.Web.Mvc.ValidateInput(false)]
        public JsonResult CancelEmpLeave_OnClick(int EmployeeLeaveEntryId, string Remarks, string ReportingManagersMailIds)
        {
            try
            {
                ralroNor.ClassObj.ESSEmployee objEmployee = Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee;
                EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
                EmployeeLeaveEntry objEmployeeLeaveEntryDTO = objEmployeeLeaveEntryDAL.GetEmployeeLeaveEntryDetails(EmployeeLeaveEntryId);
                // Uses the same ownership check as Delete. Any failure here or later is reported
                // as Success=false with the exception message.
                if (objEmployee == null || objEmployeeLeaveEntryDTO == null || objEmployeeLeaveEntryDTO.EmployeeId.ToString() != objEmployee.EmployeeId.ToString())
                {
                    throw new UnauthorizedAccessException("Leave entry not found.");
                }
                // The status is updated only while the entry converts to not approved. The
                // cancellation mail to the chosen managers goes out in both cases, with the
                // applied date formatted yyyy-MM-dd.
                if (Convert.ToBoolean(objEmployeeLeaveEntryDTO.IsApproved) == false)
                {
                    objEmployeeLeaveEntryDAL.UpdateLeaveStatus(EmployeeLeaveEntryId, Remarks);
                }
                new ComposeAndSendMail().SendMailCancelEmployeeLeave_Manager(ReportingManagersMailIds, objEmployee.EmployeeId.ToString(), Convert.ToDateTime(objEmployeeLeaveEntryDTO.AppliedDate).ToString("yyyy-MM-dd"), Remarks, EmployeeLeaveEntryId);


                return Json(new { Success = true, Message = "Cancel Employee Leave Applied Successfully." });
            }
            catch (Exception e)
            {
                return Json(new { Success = false, Message = e.Message });
            }
        }
        #endregion
        /// <summary>
        /// Returns the approval workflow status text for an entry. It loads the entry, then its
        /// employee, and passes the leave range as yyyy-MM-dd strings together with the leave type.
        /// </summary>
        public JsonResult GetLeaveAproverDescription(String EmployeeLeaveEntryId)
        {
            EmployeeLeaveEntryDAL objEmployeeLeave = new EmployeeLeaveEntryDAL();
            EmployeeLeaveEntry objDTO = objEmployeeLeave.GetEmployeeLeaveEntryDetails(Convert.ToInt32(EmployeeLeaveEntryId));
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            Employee objEmployee = objEmployeeDAL.GetEmployeeDetails(objDTO.EmployeeId);
            String strStatus = objEmployeeDAL.GetWorkFlowStatusForRequestForLeave(objEmployee.EmployeeId.ToString(), Convert.ToDateTime(objDTO.LeaveDate).ToString("yyyy-MM-dd"), Convert.ToDateTime(objDTO.ToDate).ToString("yyyy-MM-dd"), objDTO.LeaveTypeId.ToString());
            return Json(new { description = strStatus }, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Renders the flow progress view. The entry id is handed over only through ViewBag.
        /// </summary>
        public ActionResult StepperDeatailsRead(int EmployeeLeaveEntryId)
        {
            ViewBag.EmployeeLeaveEntryId = EmployeeLeaveEntryId;
            return PartialView("EmployeeLeaveEntryFlowProgress");
        }

        /// <summary>
        /// Returns the approval timeline as a list of events. It uses the same lookups as
        /// GetLeaveAproverDescription, but also passes the entry's applied date to the V2 workflow
        /// query.
        /// </summary>
        public JsonResult StepperDeatailsReads(int EmployeeLeaveEntryId)
        {
            EmployeeLeaveEntryDAL objEmployeeLeave = new EmployeeLeaveEntryDAL();
            EmployeeLeaveEntry objDTO = objEmployeeLeave.GetEmployeeLeaveEntryDetails(Convert.ToInt32(EmployeeLeaveEntryId));
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            Employee objEmployee = objEmployeeDAL.GetEmployeeDetails(objDTO.EmployeeId);
            List<TimelineEventModelV1> objTimelineEventModelList = objEmployeeDAL.GetWorkFlowStatusForRequestForLeaveV2(objEmployee.EmployeeId.ToString(), Convert.ToDateTime(objDTO.LeaveDate).ToString("yyyy-MM-dd"), Convert.ToDateTime(objDTO.ToDate).ToString("yyyy-MM-dd"), objDTO.LeaveTypeId.ToString(), Convert.ToDateTime(objDTO.AppliedDate));

            return Json(objTimelineEventModelList, JsonRequestBehavior.AllowGet);



        }
        #region Employee Leave Entry Flow Progress
        /// <summary>
        /// Lists entries from 1 January of Year through the last day of Month in that year, e.g.
        /// Year 2024 and Month 2 give #2024-01-01# to #2024-2-29#. A Month outside 1–12 makes
        /// DaysInMonth throw ArgumentOutOfRangeException.
        /// </summary>
        public ActionResult EmployeeLeaveEntryLeaveIndex([DataSourceRequest] DataSourceRequest objRequest, String Month, String Year)
        {

            ralroNor.ClassObj.ESSEmployee objEmployee = Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee;
            List<EmployeeLeaveEntry> objList;

            short shtYear = Convert.ToInt16(Year);
            short shtMonth = Convert.ToInt16(Month);
            String MinDate = "#" + shtYear.ToString() + "-01-01#";
            String MaxDate = "#" + shtYear.ToString() + "-" + shtMonth.ToString() + "-" + DateTime.DaysInMonth(shtYear, shtMonth) + "#";

            String strWhereCond = "Employees.EmployeeId=" + objEmployee.EmployeeId.ToString() + " and LeaveTypes.RecordStatus=1 and LeaveDate between " + MinDate + " and " + MaxDate + "  order by LeaveDate desc";
            DataGridDAL objEmployeeLeaveEntryDTO = new DataGridDAL();
            string selectedNoOfRows = "0";

            DataTable dtEmployeeLeaveEntry = objEmployeeLeaveEntryDTO.getDataGridRecordsWithMaxRecords("EmployeeLeaveEntry", strWhereCond, Convert.ToInt16(selectedNoOfRows), "", "", "");

            objList = CommonFunction.ConvertDataTable<EmployeeLeaveEntry>(dtEmployeeLeaveEntry);
            dtEmployeeLeaveEntry.Dispose();

            foreach (var item in objList)
            {
                item.LeaveDate = item.LeaveDateDateTime.ToString("dd-MMM-yyyy");
                item.ToDate = item.ToDateDateTime.ToString("dd-MMM-yyyy");
                item.IsApprovedStr = item.IsApproved == 1 ? "Yes" : "No";
            }

            // As in EmployeeLeaveEntryIndexAsyc, the list is sorted newest first in memory, then
            // the grid's request options are applied.
            DataSourceResult result = objList.OrderByDescending(o => o.LeaveDateDateTime).ToList().ToDataSourceResult(objRequest);

            return Json(result, JsonRequestBehavior.AllowGet);
        }
        #endregion
    }
}
