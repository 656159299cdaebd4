/*
 * Backs the expense-claim screens of an employee self-service area. It fills dropdowns for the
 * employee and manager views, returns claim grids as JSON, stores and serves invoice files, and
 * records submissions, manager decisions and deletions. Every action reads the signed-in employee
 * from the session key "objESSEmployee", and most actions scope their queries by its EmployeeId.
 * Claims go through EmployeeExpenseClaimManagement, dropdown lists through ListDAL, settings
 * through SettingsDAL, and workflow status through EmployeeDAL. Save stores an upload under a
 * generated name. DownloadInvoice serves a file from that same folder only if a claim the user can
 * see carries that exact file name.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using TorroTec.DataAccessLayer;
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace SmartOfficePayroll.Controllers
{
    /// <summary>
    /// Declares no fields, so all per-user state comes from Session and every action expects a
    /// signed-in session.
    /// </summary>
    public class ExpenseClaimDetailsController : Controller
    {
        // GET: ExpenseClaimDetails
        public ActionResult Index()
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            ListDAL objListDAL = new ListDAL();

            //Expense Category
            string ExpenseSubCategoryWhere = "";
            EmployeeExpenseClaimManagement objemployeeExpenseClaimManagement = new EmployeeExpenseClaimManagement();

            // Returns the employee's allowed subcategory ids as one comma-separated string.
            ExpenseSubCategoryWhere = objemployeeExpenseClaimManagement.GetExpenseSubCategoryList(objESSEmployee.EmployeeId.ToString());

            // Only a list ending in a comma is rewritten: "3,7," loses its last comma and becomes
            // "ExpenseSubCategoryId in (3,7)". Any other non-empty string is passed on unchanged
            // as the filter, and an empty one means no filter.
            if (!string.IsNullOrWhiteSpace(ExpenseSubCategoryWhere))
                if (ExpenseSubCategoryWhere.EndsWith(","))
                {
                    ExpenseSubCategoryWhere = ExpenseSubCategoryWhere.Remove(ExpenseSubCategoryWhere.LastIndexOf(','));
                    ExpenseSubCategoryWhere = "ExpenseSubCategoryId in (" + ExpenseSubCategoryWhere + ")";
                }

            ViewBag.ExpenseSubCategoryList = objListDAL.GetSelectList("PRoll_ExpenseSubCategory", "ExpenseSubCategoryId", "ExpenseSubCategory", ExpenseSubCategoryWhere, false, false, false);
            ViewBag.SalaryMonthList = objListDAL.GetSelectList("PRoll_Month", "PayrollMonth", "PayrollMonth", "", false, true, false);
            // The where text also carries the ordering, so the employee's own trips are listed
            // newest first by TripFromDate.
            ViewBag.TravelRequestList = objListDAL.GetSelectList("Proll_EmployeeTravelRequest", "EmployeeTravelRequestID", "TripName", "EmployeeId=" + objESSEmployee.EmployeeId.ToString() + " order by TripFromDate desc", false, false, true);

            List<SelectListItem> selectListItems = new List<SelectListItem>();
            // Each DictionaryEntry key becomes the option value and its value the shown text; a
            // null collection leaves the list empty.
            if (objESSEmployee.ReportingManagers != null)
                foreach (System.Collections.DictionaryEntry m in objESSEmployee.ReportingManagers)
                {
                    selectListItems.Add(new SelectListItem() { Text = m.Value.ToString(), Value = m.Key.ToString() });
                }
            ViewBag.ReportingManagersList = selectListItems;


            // The same setting decides in SubmitExpenseClaim whether all reporting managers are
            // collected for the mail.
            bool SendMailAllReportingManager = Convert.ToBoolean(new SettingsDAL().LoadVisibleInvisibleOption("SendMailAllReportingManager"));
            ViewBag.SendMailAllReportingManager = SendMailAllReportingManager;

            return PartialView();
        }
        /// <summary>
        /// Unlike ManagerIndexAsyc, it takes no DataSourceRequest, so the whole list is returned
        /// and Total equals its count.
        /// </summary>
        public ActionResult IndexAsyc(int ExpenseSubCategoryId)
        {
            int EmployeeId = (Session["objESSEmployee"] as ESSEmployee).EmployeeId;
            List<EmployeeExpenseClaim> gridmodel = new EmployeeExpenseClaimManagement().GetEmployeeExpenseClaims(EmployeeId.ToString(), ExpenseSubCategoryId);
            DataSourceResult D = new DataSourceResult
            {
                Data = gridmodel,
                Total = gridmodel.Count

            };
            return Json(D, JsonRequestBehavior.AllowGet);
        }

        public JsonResult GetExpenseClaimAproverDescription(string EmployeeExpenseClaimId)
        {
            EmployeeExpenseClaim gridmodel = new EmployeeExpenseClaimManagement().GetEmployeeExpenseClaimDetails(Convert.ToInt32(EmployeeExpenseClaimId));
            // The workflow status is looked up by employee id, invoice date as yyyy-MM-dd and
            // invoice number rather than by claim id.
            string Description = new EmployeeDAL().GetWorkFlowStatusForRequestForExpenseClaim(gridmodel.EmployeeId.ToString(), Convert.ToDateTime(gridmodel.InvoiceDate).ToString("yyyy-MM-dd"), gridmodel.InvoiceNumber.ToString());
            return Json(new { Description = Description }, JsonRequestBehavior.AllowGet);


        }

        /// <summary>
        /// The manager view lists every subcategory, with no filter, and passes different flags to
        /// GetSelectList than Index does.
        /// </summary>
        public ActionResult ManagerIndex()
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            ListDAL objListDAL = new ListDAL();
            //Expense Category
            ViewBag.ExpenseSubCategoryList = objListDAL.GetSelectList("PRoll_ExpenseSubCategory", "ExpenseSubCategoryId", "ExpenseSubCategory", "", true, true, false);
            ViewBag.SalaryMonthList = objListDAL.GetSelectList("PRoll_Month", "PayrollMonth", "PayrollMonth", "", false, false, false);

            return PartialView();
        }

        // The employees whose claims the signed-in employee approves: his reportees and those the approval workflow gives him.
        private static IEnumerable<string> ApprovedEmployeeIds(ESSEmployee objESSEmployee)
        {
            return objESSEmployee.ReportingEmployees.Concat(new EmployeeDAL().GetEmployeeIds_ApprovalWorkFlow(id: objESSEmployee.EmployeeId, Type: "ExpenseClaim"));
        }

        /// <summary>
        /// The approvable ids are joined into one string, so reportees "12","15" and workflow id
        /// "20" give "12,15,20". Claims for these are tagged with this manager's approver status,
        /// then ToDataSourceResult applies the grid's paging, sorting and filtering.
        /// </summary>
        public ActionResult ManagerIndexAsyc(int ExpenseSubCategoryId, [DataSourceRequest] DataSourceRequest objRequest)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            string ReportingEmployees = string.Join(",", ApprovedEmployeeIds(objESSEmployee));


            EmployeeExpenseClaimManagement employeeExpenseClaimManagement = new EmployeeExpenseClaimManagement();
            List<EmployeeExpenseClaim> gridmodel = employeeExpenseClaimManagement.GetEmployeeExpenseClaims(ReportingEmployees, ExpenseSubCategoryId);
            DataSourceResult response1 = employeeExpenseClaimManagement.GetExpenseClaimEntityApproverStatus(gridmodel, objESSEmployee.EmployeeId.ToString()).ToDataSourceResult(objRequest);
            // MaxJsonLength is raised to Int32.MaxValue so a large grid does not exceed the
            // serializer's default length limit.
            return new JsonResult
            {
                Data = response1,
                MaxJsonLength = Int32.MaxValue,
                JsonRequestBehavior = JsonRequestBehavior.AllowGet
            };
        }

        /// <summary>
        /// Feeds a cascading dropdown: the subcategories of one category, accepted only by POST.
        /// </summary>
        [HttpPost]
        public JsonResult GetExpenseSubCategory(int ExpenseCategoryId)
        {
            ListDAL objListDAL = new ListDAL();
            string where = "ExpenseCategoryId=" + ExpenseCategoryId.ToString();
            List<SelectListItem> ExpenseSubCategory = objListDAL.GetSelectList("PRoll_ExpenseSubCategory", "ExpenseSubCategoryId", "ExpenseSubCategory", where, false, false, false);
            return Json(ExpenseSubCategory, JsonRequestBehavior.AllowGet);
        }

        // Save File
        #region Save_Temp_File
        [OutputCache(Duration = 0, NoStore = true)]
        public ActionResult Save(IEnumerable<HttpPostedFileBase> files)
        {

            // The Name of the Upload component is "files"
            string savedFileName = "";
            // Only the first uploaded file is handled; any others are ignored.
            HttpPostedFileBase file = files.FirstOrDefault();
            if (file != null)
            {
                // GetFileName drops any directory part the client sent with the name.
                string FileName = System.IO.Path.GetFileName(file.FileName);
                string EndWith = System.IO.Path.GetExtension(FileName);
                // The extension is checked before anything is written, and a rejected type gets a
                // 400 response.
                if (ralroNor.CommonFunction.IsServerScriptOrProgramExtension(EndWith))
                {
                    return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest, "File type not allowed.");
                }

                // The stored name keeps only the original extension: a yyyyMMddHHmmss timestamp,
                // an underscore and a GUID in 32 hex digits, so two uploads never share a name.
                savedFileName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Guid.NewGuid().ToString("N") + EndWith;
                SettingsDAL objSettingsDAL = new SettingsDAL();
                string AppPhysicalPath = objSettingsDAL.GetSettingsScaler("MasterSettings", "AppPhysicalPath", "");
                // In cloud mode each database gets its own folder, named from the session's
                // DBName, under the shared root.
                if (objSettingsDAL.GetIsCloudApp())
                {
                    AppPhysicalPath = objSettingsDAL.GetRootAllAccountAppFolder() + Session["DBName"]?.ToString();
                }
                file.SaveAs(AppPhysicalPath + "/EmployeeInvoices/" + savedFileName);

            }

            // Returns the stored name, or an empty path when no file came, as text/plain.
            return Json(new { path = savedFileName }, "text/plain");
        }
        #endregion
        public ActionResult DownloadInvoice(string AttchedFileName)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            // Builds the base folder the same way Save does, so a file stored there is found here.
            string AppPhysicalPath = objSettingsDAL.GetSettingsScaler("MasterSettings", "AppPhysicalPath", "") + "/EmployeeInvoices/";
            if (objSettingsDAL.GetIsCloudApp())
            {
                AppPhysicalPath = objSettingsDAL.GetRootAllAccountAppFolder() + Session["DBName"]?.ToString() + "/EmployeeInvoices/";
            }

            string attachmentpath = AppPhysicalPath + AttchedFileName;
            // The invoice of a claim that the employee sees: his own, or one of those he approves.
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            string EmployeeIds = string.Join(",", ApprovedEmployeeIds(objESSEmployee).Concat(new[] { objESSEmployee.EmployeeId.ToString() }));
            // Three checks in order: the path stays inside the folder, the file exists, and a
            // claim of this user or of someone they approve has this exact file name.
            if (IsWithinFolder(AppPhysicalPath, attachmentpath) && System.IO.File.Exists(attachmentpath) && new EmployeeExpenseClaimManagement().GetEmployeeExpenseClaims(EmployeeIds, 0).Any(x => x.FileName == AttchedFileName))
            {
                // The content type is application/pdf whatever the file's extension.
                return File(attachmentpath, "application/pdf", AttchedFileName);

            }
            else
            {
                // A failed check returns JSON with success false, not an HTTP error status.
                return Json(new { success = false, ErrorMessage = "No Attachment Exists." }, JsonRequestBehavior.AllowGet);
            }


        }
        /// <summary>
        /// Serves from EmployeesDocuments and checks only folder containment and existence, with no
        /// claim lookup.
        /// </summary>
        public ActionResult DownloadEstimateFile(string AttchedFileName)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            string AppPhysicalPath = objSettingsDAL.GetSettingsScaler("MasterSettings", "AppPhysicalPath", "") + "/EmployeesDocuments/";
            if (objSettingsDAL.GetIsCloudApp())
            {
                AppPhysicalPath = objSettingsDAL.GetRootAllAccountAppFolder() + Session["DBName"]?.ToString() + "/EmployeesDocuments/";
            }

            string attachmentpath = AppPhysicalPath + AttchedFileName;
            if (IsWithinFolder(AppPhysicalPath, attachmentpath) && System.IO.File.Exists(attachmentpath))
            {
                return File(attachmentpath, "application/pdf", AttchedFileName);

            }
            else
            {
                return Json(new { success = false, ErrorMessage = "No Attachment Exists." }, JsonRequestBehavior.AllowGet);
            }


        }
        [HttpPost]
        public JsonResult SubmitExpenseClaim(EmployeeExpenseClaim objEmployeeExpenseClaim)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;

            #region Submit Expense Claim for Employee
            //Add Employee
            objEmployeeExpenseClaim.EmployeeId = objESSEmployee.EmployeeId;
            // The payroll month is the first day of the invoice's month, so an invoice on the 17th
            // gives the 1st of that month.
            objEmployeeExpenseClaim.PayrollMonth = Convert.ToDateTime(objEmployeeExpenseClaim.InvoiceDate.ToString("yyyy-MM") + "-01");
            // A new claim gets 1900-01-01 and empty approver text, the same values
            // SubmitManagerExpenseClaim writes for a claim it does not approve.
            objEmployeeExpenseClaim.ApprovedOn = Convert.ToDateTime("1900-01-01");
            objEmployeeExpenseClaim.SubmissionDate = DateTime.Now;
            objEmployeeExpenseClaim.AdminModifiedDate = Convert.ToDateTime("1900-01-01");
            objEmployeeExpenseClaim.ApprovedBy = "";
            objEmployeeExpenseClaim.ManagerRemarks = "";
            objEmployeeExpenseClaim.EmployeeClaimStatus = "Applied";

            // Employee, manager and requested amounts all start equal to the submitted Amount.
            objEmployeeExpenseClaim.EmployeeAmount = objEmployeeExpenseClaim.ManagerAmount = objEmployeeExpenseClaim.Amount;


            // This check runs after the fields are set, but it still returns before anything is
            // saved.
            if (objEmployeeExpenseClaim.ExpenseSubCategoryId == 0)
            {
                return Json(new { success = false, ErrorMessage = "please select ExpenseSubCategory." }); ;
            }

            string ReportingManagersMailIds = "";

            bool SendMailAllReportingManager = Convert.ToBoolean(new SettingsDAL().LoadVisibleInvisibleOption("SendMailAllReportingManager"));
            EmployeeDAL employeeDAL = new EmployeeDAL();
            // When the setting is off, the claim keeps the ReportingManagersMailIds value bound
            // from the request.
            if (SendMailAllReportingManager)
                if (String.IsNullOrWhiteSpace(ReportingManagersMailIds))
                {
                    List<ManagerDetails> ReportingManagersMails = employeeDAL.LoadReportingManagerByEmployeeId(objESSEmployee.EmployeeId);

                    foreach (ManagerDetails objManagerDetails in ReportingManagersMails)
                    {
                        // Builds ids with a trailing comma, for example "5,9,".
                        ReportingManagersMailIds = ReportingManagersMailIds + objManagerDetails.EmployeeId.ToString() + ",";
                    }
                    objEmployeeExpenseClaim.ReportingManagersMailIds = ReportingManagersMailIds;
                }


            try
            {
                EmployeeExpenseClaimManagement employeeExpenseClaimManagement = new EmployeeExpenseClaimManagement();

                string retData = employeeExpenseClaimManagement.AddEmployeeExpenseClaim(objEmployeeExpenseClaim);
                // The add returns a message, not an id, so the new id is read back by employee,
                // invoice number and payroll month. This lookup runs even when the add reported a
                // failure.
                int EmployeeExpenseClaimId = employeeExpenseClaimManagement.GetEmployeeExpenseClaimIdByEmployeeIdInvoiceNumber(objEmployeeExpenseClaim.EmployeeId, objEmployeeExpenseClaim.InvoiceNumber, objEmployeeExpenseClaim.PayrollMonth.ToString("yyyy-MM-dd"));

                // An empty reply or one containing the success text counts as saved. Only then is
                // the message replaced and the managers mailed with the new id.
                if (string.IsNullOrWhiteSpace(retData) || retData.Contains("Expense Claim Added Successfully"))
                {
                    retData = "Expense Claim Saved Successfully.";

                    ComposeAndSendMail composeAndSendMail = new ComposeAndSendMail();
                    composeAndSendMail.SendMailEmployeeExpenseMail_Manager(EmployeeExpenseClaimId.ToString(), objEmployeeExpenseClaim.EmployeeId, objEmployeeExpenseClaim.ReportingManagersMailIds, objEmployeeExpenseClaim.EmployeeRemarks, objEmployeeExpenseClaim.ExpenseSubCategory, objEmployeeExpenseClaim.Amount, objEmployeeExpenseClaim.InvoiceDate, objEmployeeExpenseClaim.InvoiceNumber, objEmployeeExpenseClaim.PayrollMonth.ToString("yyyy-MM-dd"));

                    return Json(new { success = true, ErrorMessage = retData });
                }
                else if (!string.IsNullOrWhiteSpace(retData))
                {
                    return Json(new { success = false, ErrorMessage = retData });
                }
                else
                {

                    return Json(new { success = false, ErrorMessage = "Some Error occured" });
                }



            }
            catch (Exception e)
            {

                // Any exception, including one from sending the mail, is returned as its message.
                return Json(new { success = false, ErrorMessage = e.Message });
            }


            #endregion
        }
        /// <summary>
        /// Compares full paths, so the check cannot be passed by a path that only looks inside the
        /// folder.
        /// </summary>
        private static bool IsWithinFolder(string folder, string path)
        {
            try
            {
                // GetFullPath resolves ".." segments, so a name like "../x.pdf" resolves outside
                // the folder and fails the check.
                string folderFull = System.IO.Path.GetFullPath(folder);
                // The trailing separator keeps a sibling such as "EmployeeInvoicesOld" from
                // matching the "EmployeeInvoices" prefix.
                if (!folderFull.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) && !folderFull.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString()))
                    folderFull += System.IO.Path.DirectorySeparatorChar;
                string pathFull = System.IO.Path.GetFullPath(path);
                return pathFull.StartsWith(folderFull, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Paths GetFullPath cannot parse count as outside.
                return false;
            }
        }
        public JsonResult TravelRequestChange(int EmployeeTravelRequestID)
        {
            // Gives the claim form the estimated price of the chosen travel request.
            decimal EstimatedPrice = new HRMS_ProjectDAL().GetEstimatePrice(EmployeeTravelRequestID);
            return Json(new { success = true, EstimatedPrice = EstimatedPrice }, JsonRequestBehavior.AllowGet);
        }
        public JsonResult SubmitManagerExpenseClaim(EmployeeExpenseClaim objEmployeeExpenseClaim)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;

            #region Submit Expense Claim for Employee
            // Approval stamps the current time, and anything else resets ApprovedOn to 1900-01-01.
            if (objEmployeeExpenseClaim.IsApproved)
            {
                objEmployeeExpenseClaim.ApprovedOn = DateTime.Now;
            }
            else
            {
                objEmployeeExpenseClaim.ApprovedOn = Convert.ToDateTime("1900-01-01");
            }
            objEmployeeExpenseClaim.LastModifiedBy_EmployeeId = objESSEmployee.EmployeeId.ToString();
            objEmployeeExpenseClaim.AdminModifiedDate = Convert.ToDateTime("1900-01-01");
            objEmployeeExpenseClaim.ApprovedBy = objESSEmployee.EmployeeName;
            try
            {
                EmployeeExpenseClaimManagement employeeExpenseClaimManagement = new EmployeeExpenseClaimManagement();
                // The approved amount is taken from the posted Amount.
                objEmployeeExpenseClaim.ManagerAmount = objEmployeeExpenseClaim.Amount;

                employeeExpenseClaimManagement.UpdateEmployeeExpenseClaimByManager(objEmployeeExpenseClaim, true);
                // Success is reported whenever the update does not throw.
                return Json(new { success = true, ErrorMessage = "Expense Claim Saved Successfully." });


            }
            catch (Exception e)
            {

                return Json(new { success = false, ErrorMessage = e.Message });
            }


            #endregion
        }

        /// <summary>
        /// Only the claim's own employee may delete it. Any exception from the lookup or the delete
        /// comes back as its message with success false.
        /// </summary>
        public JsonResult Delete(int EmployeeExpenseClaimId = 0)
        {
            try
            {
                ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
                EmployeeExpenseClaim existingClaim = new EmployeeExpenseClaimManagement().GetEmployeeExpenseClaimDetails(EmployeeExpenseClaimId);
                if (existingClaim.EmployeeId != objESSEmployee.EmployeeId)
                {
                    return Json(new { success = false, ErrorMessage = "You are not allowed to delete this Expense Claim." }, JsonRequestBehavior.AllowGet);
                }
                new EmployeeExpenseClaimManagement().DeleteEmployeeExpenseClaim(EmployeeExpenseClaimId);
                return Json(new { success = true, ErrorMessage = "Employee Expense Claim Deleted Successfully." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { success = false, ErrorMessage = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        /// <summary>
        /// Only passes the id to the FlowProgress view; StepperDeatailsReads builds the timeline
        /// from the same id.
        /// </summary>
        public ActionResult StepperDeatailsRead(int EmployeeExpenseClaimId)
        {
            ViewBag.EmployeeExpenseClaimId = EmployeeExpenseClaimId;
            return PartialView("FlowProgress");
        }
        public JsonResult StepperDeatailsReads(int EmployeeExpenseClaimId)
        {
            EmployeeExpenseClaim gridmodel = new EmployeeExpenseClaimManagement().GetEmployeeExpenseClaimDetails(Convert.ToInt32(EmployeeExpenseClaimId));
            // Uses the same employee, date and invoice key as GetExpenseClaimAproverDescription,
            // plus submission date, code and name for the timeline events.
            List<TimelineEventModelV1> events = new EmployeeDAL().GetWorkFlowStatusForRequestForExpenseClaimV2(gridmodel.EmployeeId.ToString(), Convert.ToDateTime(gridmodel.InvoiceDate).ToString("yyyy-MM-dd"), gridmodel.InvoiceNumber.ToString(), gridmodel.SubmissionDate, gridmodel.EmployeeCode, gridmodel.EmployeeName);
            return Json(events, JsonRequestBehavior.AllowGet);


        }
        public JsonResult ReadEmployeeExpenseClaimDetails(int EmployeeExpenseClaimId)
        {
            try
            {

                EmployeeExpenseClaim gridmodel = new EmployeeExpenseClaimManagement().GetEmployeeExpenseClaimDetails(EmployeeExpenseClaimId);

                // Json is called without AllowGet, so MVC refuses to return this to a GET request.
                return Json(new { success = true, employeeExpenseClaim = gridmodel });
            }
            catch (Exception e)
            {
                return Json(new { success = false, ErrorMessage = e.Message });
            }
        }
    }
}
