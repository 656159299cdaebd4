/*
 * Handles the self-service screens for salary advances. An employee lists their own advances and
 * applies for new ones. A manager lists the advances of employees who report to them or who pass
 * through their approval workflow, and approves or declines them one at a time or in bulk. Each
 * action that needs the current user reads the ESSEmployee kept in session under "objESSEmployee".
 * The view actions return partial views whose grids call the matching Asyc or Reads actions for
 * JSON. Data-access objects are created fresh inside each action, so the controller keeps no state
 * of its own between requests.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using TorroTec.DataAccessLayer;
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using ralroNor.Data_Access_Layler;
using ralroNor.ClassObj;

namespace SmartOfficePayroll.Controllers
{
    public class SalaryAdvanceController : Controller
    {

        public ActionResult Index()
        {
            return PartialView();
        }

        /// <summary>
        /// Returns the logged-in employee's own advances, newest IssueDate first, as Kendo grid
        /// JSON. The full list is loaded, and then ToDataSourceResult applies the grid's paging,
        /// sorting and filtering from objRequest in memory.
        /// </summary>
        public ActionResult IndexAsyc([DataSourceRequest] DataSourceRequest objRequest)
        {
            ESSEmployee objSessionESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            int EmployeeId = objSessionESSEmployee.EmployeeId;
            // The filter is passed as condition text built from the integer id, so an EmployeeId
            // of 42 gives "Employees.EmployeeId=42".
            string Condition = "Employees.EmployeeId=" + EmployeeId.ToString();
            EmployeeAdvanceManagement objEmployeeAdvanceManagement = new EmployeeAdvanceManagement();
            DataSourceResult result = objEmployeeAdvanceManagement.GetEmployeeAdvances(Condition, "IssueDate desc").ToDataSourceResult(objRequest);


            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Prepares the apply-advance form with dropdown sources for advance types and months, the
        /// latest payroll month, the session user's reporting managers and the mail setting. It
        /// then renders the ApplyAdvance view with an empty AdvanceExpenseClaimDetails model.
        /// </summary>
        public ActionResult CreateNew()
        {
            ESSEmployee objSessionESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            ListDAL objListDAL = new ListDAL();
            DataGridDAL objDataGridDAL = new DataGridDAL();
            AdvanceExpenseClaimDetails objEmployeeAdvance = new AdvanceExpenseClaimDetails();
            ViewBag.AdvanceList = objListDAL.GetSelectList("PRoll_Advance", "AdvanceId", "AdvanceName", "", false, false, false, "");
            ViewBag.MonthList = objListDAL.GetSelectList("AdvanceSalaryMonthList", "", "", "", false, true, false, "");
            DateTime LastDateOfLastPayrollMonth = new PRoll_MonthManagement().GetLastMonthOfCreatedPayrollMonth();
            // The format MMM-yyyy gives the abbreviated month name and the four-digit year, joined
            // by a hyphen.
            ViewBag.LatestPayrollMonth = LastDateOfLastPayrollMonth.ToString("MMM-yyyy");

            //Getting Reporting Managers
            List<System.Web.Mvc.SelectListItem> ListOfReportingManagers = new List<System.Web.Mvc.SelectListItem>();
            // Each DictionaryEntry key becomes the option value and its value becomes the shown
            // text. When ReportingManagers is null, the list stays empty.
            if (objSessionESSEmployee.ReportingManagers != null)
            {
                foreach (System.Collections.DictionaryEntry _objManagerDetails in objSessionESSEmployee.ReportingManagers)
                {
                    ListOfReportingManagers.Add(new System.Web.Mvc.SelectListItem { Text = _objManagerDetails.Value.ToString(), Value = _objManagerDetails.Key.ToString() });
                }
            }
            ViewBag.ReportingManagersList = ListOfReportingManagers;

            // The same setting is read again in SubmitAdvance, which uses it to decide whether
            // manager ids are filled in on the server.
            bool SendMailAllReportingManager = Convert.ToBoolean(new SettingsDAL().LoadVisibleInvisibleOption("SendMailAllReportingManager"));
            ViewBag.SendMailAllReportingManager = SendMailAllReportingManager;
            return PartialView("ApplyAdvance", objEmployeeAdvance);
        }
        
        /// <summary>
        /// Stamps the session employee's id and code, the current time and the status "Applied"
        /// onto the posted advance. It then saves the advance, looks up its new id and sends the
        /// manager notification. There is no try block, so a failure in saving, the lookup or the
        /// mail call surfaces as an exception rather than as a status false reply.
        /// </summary>
        public JsonResult SubmitAdvance(EmployeeAdvance objEmployeeAdvance)
        {
            ESSEmployee objSessionESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            objEmployeeAdvance.EmployeeId = objSessionESSEmployee.EmployeeId;
            objEmployeeAdvance.LastModifiedBy = objSessionESSEmployee.EmployeeCode;
            objEmployeeAdvance.AppliedOn = objEmployeeAdvance.LastModifiedOn = DateTime.Now;
            objEmployeeAdvance.ApprovalStatus = "Applied";
            objEmployeeAdvance.EmployeeIds = objSessionESSEmployee.EmployeeId.ToString();
            // ApprovedOn holds 1900-01-01 until a manager acts. SubmitManagerAdvanceExpenseClaim
            // and ApproveSelectedRecords later overwrite it with the approval time.
            objEmployeeAdvance.ApprovedOn = Convert.ToDateTime("1900-01-01");
            objEmployeeAdvance.LumpSum = objEmployeeAdvance.PrincipalAmount;
            //Getting Reporting Managers
            string Str_ReportingManagersMailId = "";

            #region "Reporting Manager's"
            // Only when the setting converts to true are the employee ids of all reporting
            // managers joined with a trailing comma; for example, managers 7 and 9 give "7,9,".
            // Otherwise ReportingManagersMailIds keeps whatever value the form posted.
            if (Convert.ToBoolean(new SettingsDAL().LoadVisibleInvisibleOption("SendMailAllReportingManager")))
            {
                if (string.IsNullOrWhiteSpace(Str_ReportingManagersMailId))
                {
                    List<ManagerDetails> _objManagerDetails = new EmployeeDAL().LoadReportingManagerByEmployeeId(objSessionESSEmployee.EmployeeId);
                    foreach (ManagerDetails _objManager in _objManagerDetails)
                    {
                        Str_ReportingManagersMailId = Str_ReportingManagersMailId + _objManager.EmployeeId.ToString() + ",";
                    }
                    objEmployeeAdvance.ReportingManagersMailIds = Str_ReportingManagersMailId;
                }
            }
            #endregion

            EmployeeAdvanceManagement objEmployeeAdvanceManagement = new EmployeeAdvanceManagement();
            // AddEmployeeAdvance returns no id. The next call finds the saved row by employee,
            // advance type, issue date as dd-MMM-yyyy, principal, recovery start as yyyy-MM-dd and
            // installment count, so it must run after the insert.
            objEmployeeAdvanceManagement.AddEmployeeAdvance(objEmployeeAdvance);
            int EmployeeAdvanceId = objEmployeeAdvanceManagement.GetEmployeeAdvanceByEmployeeAdvanceId(objEmployeeAdvance.EmployeeId, objEmployeeAdvance.AdvanceId, objEmployeeAdvance.IssueDate.ToString("dd-MMM-yyyy"), objEmployeeAdvance.PrincipalAmount, objEmployeeAdvance.RecoverFrom.ToString("yyyy-MM-dd"), objEmployeeAdvance.NoOfInstallement);
            objEmployeeAdvance.EmployeeAdvanceId = EmployeeAdvanceId;

            //Mail Section
            ComposeAndSendMail objComposeAndSendMail = new ComposeAndSendMail();
            // EmployeeAdvanceId is set on the object before it is handed to the mail call together
            // with the manager id list gathered above.
            objComposeAndSendMail.SendMailEmployeeSalaryAdvance_Manager(objEmployeeAdvance, objEmployeeAdvance.ReportingManagersMailIds, "", "0");

            return Json(new { status = true, response = "Advance Applied Successfully." });
        }

        /// <summary>
        /// The IsShowPendingEntries flag reaches the view, which sends it back to ManagerIndexAsyc.
        /// </summary>
        public ActionResult ManagerIndex(bool IsShowPendingEntries = false)
        {
            ViewBag.IsShowPendingEntries = IsShowPendingEntries;
            return PartialView();
        }
        /// <summary>
        /// Builds a comma-separated list of the session employee's direct reports, followed by the
        /// employees their approval workflow covers for EntityName. For example, direct reports 3
        /// and 5 with workflow employee 8 give "3,5,8". Duplicates are kept, and when both sources
        /// are empty the result is "".
        /// </summary>
        public string GetReportingEmployeeIds(ESSEmployee objSessionESSEmployee, string EntityName)
        {
            string ReportingEmployeeIds = "";
            foreach (var ReportingEmployee in objSessionESSEmployee.ReportingEmployees)
            {
                ReportingEmployeeIds = ReportingEmployeeIds + ReportingEmployee + ",";
            }

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            var ApprovalWorkFlowEmployees = objEmployeeDAL.GetEmployeeIds_ApprovalWorkFlow(objSessionESSEmployee.EmployeeId, EntityName);
            foreach (var ReportingEmployee in ApprovalWorkFlowEmployees)
            {
                ReportingEmployeeIds = ReportingEmployeeIds + ReportingEmployee + ",";
            }

            #region "Removing Extra , in last"
            // The trailing comma is the last one in the text, so Remove at LastIndexOf cuts only
            // that comma; "3,5,8," becomes "3,5,8".
            if (ReportingEmployeeIds.EndsWith(","))
                ReportingEmployeeIds = ReportingEmployeeIds.Remove(ReportingEmployeeIds.LastIndexOf(","));
            #endregion
            return ReportingEmployeeIds;
        }
        /// <summary>
        /// Loads advances for every id returned by GetReportingEmployeeIds. GetEntityApproverStatus
        /// then processes them against the SalaryAdvance approver table for the session employee,
        /// passing on the IsShowPendingEntries flag.
        /// </summary>
        public ActionResult ManagerIndexAsyc([DataSourceRequest] DataSourceRequest objRequest, bool IsShowPendingEntries)
        {
            ESSEmployee objSessionESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            string ReportingEmployeeIds = GetReportingEmployeeIds(objSessionESSEmployee, "SalaryAdvance");

            EmployeeAdvanceManagement objEmployeeAdvanceManagement = new EmployeeAdvanceManagement();
            EmployeeManagement objEmployeeManagement = new EmployeeManagement();
            List<EmployeeAdvance> data = objEmployeeAdvanceManagement.GetEmployeeAdvanceDetails_ESS(ReportingEmployeeIds);
            List<EmployeeAdvance> listEmployeeAdvance = objEmployeeManagement.GetEntityApproverStatus(data, "SalaryAdvance", "PRoll_EmployeeAdvance_Approver", objSessionESSEmployee.EmployeeId.ToString(), IsShowPendingEntries);
            
            var result = listEmployeeAdvance.ToDataSourceResult(objRequest);

            // MaxJsonLength is raised to int.MaxValue so that a long list of advances does not
            // exceed the JsonResult serializer's default length limit.
            return new JsonResult()
            {
                Data = result,
                MaxJsonLength = int.MaxValue,
                JsonRequestBehavior = JsonRequestBehavior.AllowGet
            };
        }
        
        /// <summary>
        /// Approves or declines one posted advance, using the session employee's code as the
        /// approver and the current time. The bound object is saved as posted, unlike
        /// ApproveSelectedRecords, which reloads each stored record first.
        /// </summary>
        public JsonResult SubmitManagerAdvanceExpenseClaim(EmployeeAdvance objEmployeeAdvance)
        {
            ESSEmployee objSessionESSEmployee = Session["objESSEmployee"] as ESSEmployee;

            objEmployeeAdvance.LastModifiedBy = objEmployeeAdvance.ApprovedBy =  objSessionESSEmployee.EmployeeCode;
            objEmployeeAdvance.LastModifiedOn = objEmployeeAdvance.ApprovedOn = DateTime.Now;

            // A value of IsApproved that converts to true gives "Approved", and any value that
            // converts to false gives "Decline". This conversion runs before the try block.
            string ApprovalStatus = Convert.ToBoolean(objEmployeeAdvance.IsApproved) ? "Approved" : "Decline";
            objEmployeeAdvance.ApprovalStatus = ApprovalStatus;
            try
            {
                new EmployeeAdvanceManagement().UpdateEmployeeAdvance(objEmployeeAdvance, false);
                return Json(new { status = true, response = "Updated Successfully." });
            }
            catch (Exception e)
            {
                // Any exception from the update comes back as status false with the exception's
                // message, instead of as an error response.
                return Json(new { status = false, response = e.Message });
            }
        }

        public ActionResult AdvanceStepperDeatailsRead(int EmployeeAdvanceId)
        {
            ViewBag.EmployeeAdvanceId = EmployeeAdvanceId;
            return PartialView("FlowProgress");
        }

        /// <summary>
        /// Looks up the advance by id and builds the conditions that match it by employee, advance
        /// type and recovery start date. GetWorkFlowStatusStepper uses these with the approver
        /// table, AppliedOn and Remarks to build the timeline events for the FlowProgress view.
        /// </summary>
        public JsonResult AdvanceStepperDeatailsReads(int EmployeeAdvanceId)
        {
            EmployeeAdvance _objEmployeeAdvance = new EmployeeAdvanceManagement().GetEmployeeAdvanceDetails(EmployeeAdvanceId);

            string StrSqlCondition = "EmployeeId=" + _objEmployeeAdvance.EmployeeId.ToString() + " and AdvanceId='" + _objEmployeeAdvance.AdvanceId.ToString() + "' and RecoverFrom='" + _objEmployeeAdvance.RecoverFrom.ToString("yyyy-MM-dd") + "'";

            List<TimelineEventModelV1> eventList = new EmployeeDAL().GetWorkFlowStatusStepper("SalaryAdvance", "PRoll_EmployeeAdvance_Approver", _objEmployeeAdvance.EmployeeId.ToString(), StrSqlCondition, _objEmployeeAdvance.AppliedOn, _objEmployeeAdvance.Remarks);

            return Json(eventList, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// When no id is posted, EmployeeAdvanceId defaults to 0 and is passed on unchanged. A
        /// failure in the delete comes back as status false with the exception message.
        /// </summary>
        public JsonResult Delete(int EmployeeAdvanceId = 0)
        {
            try
            {
                EmployeeAdvanceManagement objEmployeeAdvanceManagement = new EmployeeAdvanceManagement();
                objEmployeeAdvanceManagement.DeleteEmployeeAdvance(EmployeeAdvanceId, true);
                return Json(new { status = true, response = "Employee Advance Deleted Successfully." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { status = false, response = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        public ActionResult AdvancePremiumIndex(int EmployeeAdvanceId)
        {
            ViewBag.EmployeeAdvanceId = EmployeeAdvanceId;
            return PartialView();
        }

        /// <summary>
        /// Returns the rows that GetEmployeeMonthlyPremium gives for one advance, shaped for the
        /// grid by ToDataSourceResult.
        /// </summary>
        public ActionResult AdvancePremiumIndexAsyc([DataSourceRequest] DataSourceRequest objRequest, int EmployeeAdvanceId)
        {
            ESSEmployee objSessionESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            int EmployeeId = objSessionESSEmployee.EmployeeId;
            EmployeeAdvanceManagement objEmployeeAdvanceManagement = new EmployeeAdvanceManagement();
            DataSourceResult result = objEmployeeAdvanceManagement.GetEmployeeMonthlyPremium(EmployeeAdvanceId).ToDataSourceResult(objRequest);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Each posted item supplies only its id, IsApproved and ManagerRemarks. The stored advance
        /// is reloaded and only the approval and audit fields are overwritten, so every other saved
        /// field keeps its stored value. Records are saved one by one with no try block, so an
        /// exception partway leaves earlier records updated. An empty list updates nothing and
        /// still reports success.
        /// </summary>
        public JsonResult ApproveSelectedRecords(List<EmployeeAdvance> objEmployeeAdvanceList)
        {
            ESSEmployee objSessionESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            EmployeeAdvanceManagement objEmployeeAdvanceManagement = new EmployeeAdvanceManagement();
            foreach (var item in objEmployeeAdvanceList)
            {
                var objEmployeeAdvance = objEmployeeAdvanceManagement.GetEmployeeAdvanceDetails(item.EmployeeAdvanceId);
                objEmployeeAdvance.LastModifiedBy_EmployeeId = objSessionESSEmployee.EmployeeId.ToString();
                objEmployeeAdvance.LastModifiedOn = objEmployeeAdvance.ApprovedOn = System.DateTime.Now;
                objEmployeeAdvance.LastModifiedBy = objEmployeeAdvance.ApprovedBy = objSessionESSEmployee.EmployeeCode;
                objEmployeeAdvance.ApprovalStatus = Convert.ToBoolean(item.IsApproved) ? "Approved" : "Decline";
                objEmployeeAdvance.IsApproved = item.IsApproved;
                objEmployeeAdvance.ManagerRemarks = item.ManagerRemarks;
                objEmployeeAdvanceManagement.UpdateEmployeeAdvance(objEmployeeAdvance, false);
            }
            return Json(new { status = true, response = "Advance Approved/Decline Successfully." }, JsonRequestBehavior.AllowGet);
        }
    }
}
