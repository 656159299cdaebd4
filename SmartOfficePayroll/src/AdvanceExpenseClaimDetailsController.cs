/*
 * Serves the self-service screens for travel-linked expense advances and the receipts filed
 * against them, both for the employee who claims and for the managers who approve. Each action
 * reads the signed-in employee from the "objESSEmployee" session entry and delegates storage to
 * EmployeeAdvanceExpenseClaimManagement. It returns a partial view, a Kendo DataSourceResult, or
 * JSON shaped as { sucess, Msg }. Manager grids first build a comma-separated employee-id list
 * with GetReportingEmployeeIds, then pass the rows through
 * EmployeeManagement.GetEntityApproverStatus for the current approver. Save stores an uploaded
 * attachment under a generated name, and DownloadReceipt serves files by name from the same
 * EmployeesDocuments folder.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using ralroNor.ClassObj;
using TorroTec.DataAccessLayer;
using TorroTec.Models;
using System;
using System.Web.Script.Serialization;
using ralroNor.Data_Access_Layler;

namespace SmartOfficePayroll.Controllers
{
    /// <summary>
    /// Declares no fields. Every action creates its own DAL and management objects, so the only
    /// state shared between requests is the Session.
    /// </summary>
    public class AdvanceExpenseClaimDetailsController : System.Web.Mvc.Controller
    {

        public ActionResult Index()
        {
            return PartialView();
        }
        /// <summary>
        /// Lists only the signed-in employee's advances. The id is passed as a one-element id
        /// string, the same parameter that ManagerIndexAsyc fills with a comma-separated list. If
        /// the session entry is missing or of another type, the as-cast yields null and reading
        /// EmployeeId throws. ToDataSourceResult applies the grid's paging, sorting and filtering
        /// to the returned list.
        /// </summary>
        public ActionResult IndexAsyc([DataSourceRequest] DataSourceRequest objRequest)
        {
            int EmployeeId = (Session["objESSEmployee"] as ESSEmployee).EmployeeId;
            EmployeeAdvanceExpenseClaimManagement objEmployeeAdvanceExpenseClaimManagement = new EmployeeAdvanceExpenseClaimManagement();
            var result = objEmployeeAdvanceExpenseClaimManagement.GetAdvanceExpenseClaimDetails(EmployeeId.ToString()).ToDataSourceResult(objRequest);
            return Json(result, JsonRequestBehavior.AllowGet);
        }





        /// <summary>
        /// IsShowPendingEntries stays a string here and goes to the view unchanged. The grid
        /// actions later turn it into a bool with Convert.ToBoolean.
        /// </summary>
        public ActionResult ManagerIndex(string IsShowPendingEntries = "false")
        {
            ESSEmployee objSessionESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            var ObjListDAL = new ListDAL();
            // The month list comes from PRoll_Month, and PayrollMonth serves as both the value and
            // the text of each item.
            ViewBag.SalaryMonthList = ObjListDAL.GetSelectList("PRoll_Month", "PayrollMonth", "PayrollMonth", "", false, true, false);
          
            ViewBag.IsShowPendingEntries = IsShowPendingEntries;
            return PartialView();
        }
        /// <summary>
        /// Joins the session's direct reports with the ids that the approval workflow assigns to
        /// this approver for EntityName. Each id is followed by a comma, and the final comma is
        /// then trimmed. For example, reports 5 and 7 plus workflow id 9 build "5,7,9," and return
        /// "5,7,9". Ids found in both sources are not removed, so 7 in both gives "5,7,7,9". With
        /// no ids in either source the result is "".
        /// </summary>
        public string GetReportingEmployeeIds(ralroNor.ClassObj.ESSEmployee objSessionESSEmployee,string EntityName)
        {
            string ReportingEmployeeIds = "";

            foreach (var EmployeeId in objSessionESSEmployee.ReportingEmployees)
            {
                ReportingEmployeeIds = ReportingEmployeeIds + EmployeeId + ",";
            }

            foreach (var EmployeeId in new EmployeeDAL().GetEmployeeIds_ApprovalWorkFlow(objSessionESSEmployee.EmployeeId, EntityName))
            {
                ReportingEmployeeIds = ReportingEmployeeIds + EmployeeId + ",";
            }

            // The string can only end with a comma if at least one id was appended. LastIndexOf
            // then finds that final comma, and Remove drops it together with everything after it,
            // which is nothing.
            if (ReportingEmployeeIds.EndsWith(","))
            {
                ReportingEmployeeIds = ReportingEmployeeIds.Remove(ReportingEmployeeIds.LastIndexOf(","));
            }

            return ReportingEmployeeIds;
        }

        /// <summary>
        /// The entity name "AdvanceExpenseClaim" and the approver table both select which workflow
        /// applies. The same entity name builds the id list, so the rows and the approver status
        /// match. Convert.ToBoolean accepts "true" or "false" in any case and treats null as false.
        /// Any other text throws FormatException, which is not caught here.
        /// </summary>
        public ActionResult ManagerIndexAsyc([DataSourceRequest] DataSourceRequest objRequest, string IsShowPendingEntries = "false")
        {
            ESSEmployee objSessionESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            var ReportingEmployeeIds = GetReportingEmployeeIds(objSessionESSEmployee, "AdvanceExpenseClaim");
            var objEmployeeAdvanceExpenseClaimManagement = new EmployeeAdvanceExpenseClaimManagement();
            var objManagerEmployeeManagement = new EmployeeManagement();
            List<AdvanceExpenseClaimDetails> objData = objEmployeeAdvanceExpenseClaimManagement.GetAdvanceExpenseClaimDetails(ReportingEmployeeIds);
            // The cast requires GetEntityApproverStatus to return a
            // List<AdvanceExpenseClaimDetails> at runtime, or InvalidCastException is thrown.
            var result = ((List<AdvanceExpenseClaimDetails>)(objManagerEmployeeManagement.GetEntityApproverStatus(objData, "AdvanceExpenseClaim", "PRoll_EmployeeExpenseAdvance_Approver", objSessionESSEmployee.EmployeeId.ToString(), Convert.ToBoolean(IsShowPendingEntries)))).ToDataSourceResult(objRequest);
            // MaxJsonLength is raised to Int32.MaxValue because the JsonResult serializer
            // otherwise limits the output length, and a manager's combined list can exceed that
            // limit.
            return new JsonResult { Data = result, MaxJsonLength = Int32.MaxValue, JsonRequestBehavior = JsonRequestBehavior.AllowGet };
        }

        /// <summary>
        /// Prepares an empty claim for the AddEdit view. The travel-request dropdown lists only
        /// requests where EmployeeId is the session employee's id and IsApproved=1.
        /// </summary>
        public ActionResult CreateNew()
        {
        
            var objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            var ObjListDAL = new ListDAL();
            var ObjDataGridDAL = new DataGridDAL();
            AdvanceExpenseClaimDetails objAdvanceExpenseClaimDetails = new AdvanceExpenseClaimDetails();
            ViewBag.AdvanceTypeList = ralroNor.CommonFunction.AdvanceTypeList_SelectList();
            ViewBag.ModeOfPaymentList = ralroNor.CommonFunction.ModeOfPaymentList_SelectList();
            ViewBag.TravelRequestList = ObjListDAL.GetSelectList("Proll_EmployeeTravelRequest", "EmployeeTravelRequestID", "TripName" , "EmployeeId="+objESSEmployee.EmployeeId+" and IsApproved=1 ",false, false, false);
            List<SelectListItem> ReportingManagernames = new List<SelectListItem>();
            // ReportingManagers is enumerated as DictionaryEntry items. Each Key becomes an option
            // value and each Value becomes its text. A null collection leaves the list empty, so
            // the view still receives a list.
            if (objESSEmployee.ReportingManagers != null)
            {
                foreach (DictionaryEntry ReportingManagerDetail in objESSEmployee.ReportingManagers)
                {
                    ReportingManagernames.Add(new SelectListItem { Text = ReportingManagerDetail.Value.ToString(), Value = ReportingManagerDetail.Key.ToString() });
                }
            }
            ViewBag.ReportingManagersList = ReportingManagernames;
                        // Convert.ToBoolean on the stored option yields false for null and throws
                        // for text other than true or false.
                        bool IsSendMailAllReportingManager = Convert.ToBoolean(new SettingsDAL().LoadVisibleInvisibleOption("SendMailAllReportingManager"));
            ViewBag.SendMailAllReportingManager = IsSendMailAllReportingManager;

           return PartialView("AddEdit", objAdvanceExpenseClaimDetails);
        }

        /// <summary>
        /// Rejects a claim with no travel request before touching the session or the database. Then
        /// it overwrites every server-controlled field, whatever the request posted.
        /// </summary>
        public JsonResult SubmitAdvanceExpenseClaim(AdvanceExpenseClaimDetails objAdvanceExpenseClaimDetails)
        {
            if (objAdvanceExpenseClaimDetails.EmployeeTravelRequestID == 0)
            {
                return Json(new { sucess = false, Msg = "Please Select Travel Request." });
            }
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            objAdvanceExpenseClaimDetails.EmployeeId = objESSEmployee.EmployeeId;
            // 1900-01-01 is written into every date that has no value at application time: payroll
            // month, recovery month, approval date and recovered-balance date.
            objAdvanceExpenseClaimDetails.PayrollMonth = Convert.ToDateTime("1900-01-01"); 
            objAdvanceExpenseClaimDetails.BalanceRecoveredPayrollMonth = Convert.ToDateTime("1900-01-01");
            objAdvanceExpenseClaimDetails.ApprovedOn = Convert.ToDateTime("1900-01-01");
            objAdvanceExpenseClaimDetails.AppliedOn = DateTime.Now;
            objAdvanceExpenseClaimDetails.ApprovedBy = "";
            objAdvanceExpenseClaimDetails.ManagerRemarks = "";
            objAdvanceExpenseClaimDetails.IsApproved = false;
            // The whole advance starts as pending receipts, and the recovered balance starts at
            // zero. For example, Amount 5000 gives PendingReceiptAmount "5000" and
            // RecoveredBalanceAmount "0".
            objAdvanceExpenseClaimDetails.PendingReceiptAmount = Convert.ToString(objAdvanceExpenseClaimDetails.Amount);
            objAdvanceExpenseClaimDetails.RecoveredBalanceAmount = "0";
            objAdvanceExpenseClaimDetails.RecoveredBalanceAmountOn = Convert.ToDateTime("1900-01-01");
            objAdvanceExpenseClaimDetails.EmployeeClaimStatus = "Applied";
            var ReportingManagerEmailIds = "";

            var IsSendMailAllReportingManager = Convert.ToBoolean(new SettingsDAL().LoadVisibleInvisibleOption("SendMailAllReportingManager"));
            var objEmployeeDAL = new EmployeeDAL();

            // ReportingManagerEmailIds starts empty, so only the setting decides whether this
            // block runs. It collects manager employee ids, not addresses, each followed by a
            // comma, such as "3,8,". When the setting is off, ReportingManagersMailIds keeps the
            // value bound from the request.
            if (IsSendMailAllReportingManager && string.IsNullOrWhiteSpace(ReportingManagerEmailIds))
            {
                foreach (var Manager in objEmployeeDAL.LoadReportingManagerByEmployeeId(objESSEmployee.EmployeeId))
                {
                    ReportingManagerEmailIds = ReportingManagerEmailIds + Manager.EmployeeId.ToString() + ",";
                }
                objAdvanceExpenseClaimDetails.ReportingManagersMailIds = ReportingManagerEmailIds;
            }


            try
            {
                var objEmployeeAdvanceExpenseClaimManagement = new EmployeeAdvanceExpenseClaimManagement();
                // The add call returns a message, not an id. An empty message or one that contains
                // the add-success text both count as success.
                var result = objEmployeeAdvanceExpenseClaimManagement.AddEmployeeAdvanceExpenseClaim(objAdvanceExpenseClaimDetails);
                var TripName = new EmployeeTravelRequestManagement().GetTripNameByEmployeeTravelRequestID(objAdvanceExpenseClaimDetails.EmployeeTravelRequestID);
                if (string.IsNullOrWhiteSpace(result) || result.Contains("Advance Expense Claim Added Successfully"))
                {
                    result = "Advance Expense Claim Saved Successfully.";
                    // The new record's id is looked up again from the same object, because the add
                    // returned only text. The mail needs this id.
                    var EmployeeExpenseAdvanceId = objEmployeeAdvanceExpenseClaimManagement.GetEmployeeExpenseAdvanceId(objAdvanceExpenseClaimDetails);

                    var objComposeAndSendMail = new ComposeAndSendMail();
                    // PayrollMonth was set to 1900-01-01 above, so the mail receives "1900-01-01"
                    // as the month. Convert.ToInt32 turns Amount into a whole number before it is
                    // mailed.
                    objComposeAndSendMail.SendMailEmployeeAdvanceExpenseMail_Manager(EmployeeExpenseAdvanceId.ToString(), TripName,objAdvanceExpenseClaimDetails.EmployeeId ,objAdvanceExpenseClaimDetails.ReportingManagersMailIds
                        , objAdvanceExpenseClaimDetails.EmployeeRemarks, Convert.ToInt32(objAdvanceExpenseClaimDetails.Amount), objAdvanceExpenseClaimDetails.PayrollMonth.ToString("yyyy-MM-dd"), objAdvanceExpenseClaimDetails.AdvanceType);
                    return Json(new { sucess = true, Msg = result });
                }
                else if (!string.IsNullOrWhiteSpace(result))
                {
                    // A non-empty message without the success text is passed back to the client as
                    // the failure reason.
                    return Json(new { sucess = false, Msg = result });
                }
                return Json(new { sucess = false, Msg = "Some Error occured" });
            }
            catch (Exception ex)
            {
                // Exceptions from the trip lookup, the id lookup or the mail step also end up
                // here. In those cases the claim may already be stored when the client receives
                // sucess false.
                return Json(new { sucess = false, Msg = ex.Message });
            }
        }

        /// <summary>
        /// A missing parameter binds as 0 and is still sent to the delete call. Success is detected
        /// by a case-insensitive "success" substring in the returned text. A null result throws in
        /// ToLower, and the catch reports that exception's message. AllowGet lets the client call
        /// this by GET.
        /// </summary>
        public JsonResult Delete(int EmployeeExpenseAdvanceId = 0)
        {
            try
            {
                string strResult = new EmployeeAdvanceExpenseClaimManagement().DeleteEmployeeAdvanceExpenseClaim(EmployeeExpenseAdvanceId, false);
                if (strResult.ToLower().Contains("success"))
                {
                    return Json(new { sucess = true, Msg = "Employee Expense Claim Deleted Successfully." }, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    return Json(new { sucess = false, Msg = strResult }, JsonRequestBehavior.AllowGet);
                }
            }
            catch (Exception ex)
            {
                return Json(new { sucess = false, Msg = ex.Message }, JsonRequestBehavior.AllowGet);
           }

        }


        /// <summary>
        /// Loads the advance by id together with the manager's own employee id, then adds the month
        /// and payment-mode lists that the ManagerEdit view needs.
        /// </summary>
        public ActionResult ManagerReadEmployeeExpenseAdvance(int EmployeeExpenseAdvanceId)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            var ObjListDAL = new ListDAL();
            var objEmployeeAdvanceExpenseClaimManagement = new EmployeeAdvanceExpenseClaimManagement();
            var editResult = objEmployeeAdvanceExpenseClaimManagement.GetEmployeeAdvanceExpenseClaimDetails(EmployeeExpenseAdvanceId, objESSEmployee.EmployeeId);
            ViewBag.SalaryMonthList = ObjListDAL.GetSelectList("PRoll_Month", "PayrollMonth", "PayrollMonth", "", false, true, false);
            ViewBag.ModeOfPaymentList = ralroNor.CommonFunction.ModeOfPaymentList_SelectList();
            return PartialView("ManagerEdit", editResult);
        }


        /// <summary>
        /// Stamps the approval on the posted model. ApprovedBy becomes "Name(Code)" from the
        /// session, the approval time is now, and the recovery month is reset to 1900-01-01.
        /// IsApproved, remarks and the other fields come from the request as bound. Unlike the
        /// receipt approval below, no mail is sent.
        /// </summary>
        public JsonResult SubmitManagerAdvanceExpenseClaim(AdvanceExpenseClaimDetails objEmployeeAdvanceExpenseClaim)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            objEmployeeAdvanceExpenseClaim.ApprovedOn = DateTime.Now;
            objEmployeeAdvanceExpenseClaim.ApprovedBy = objESSEmployee.EmployeeName + "(" + objESSEmployee.EmployeeCode + ")";
            objEmployeeAdvanceExpenseClaim.LastModifiedBy_EmployeeId = objESSEmployee.EmployeeId.ToString();
            objEmployeeAdvanceExpenseClaim.BalanceRecoveredPayrollMonth = Convert.ToDateTime("1900-01-01");

            try
            {
                var objEmployeeAdvanceExpenseClaimManagement = new EmployeeAdvanceExpenseClaimManagement();
                string strResult = objEmployeeAdvanceExpenseClaimManagement.UpdateEmployeeAdvanceExpenseClaimByManager(objEmployeeAdvanceExpenseClaim, false);
                // As in Delete, any returned text that contains "success" in any case counts as
                // success, and that text is echoed back as Msg.
                if (strResult.ToLower().Contains("success"))
                {
                    return Json(new { sucess = true, Msg = strResult });
                }
                else
                {
                    return Json(new { sucess = false, Msg = strResult });
                }
            }
            catch (Exception ex)
            {
                return Json(new { sucess = false, Msg = ex.Message });
            }
        }


        /// <summary>
        /// Passes the advance id, the manager flag and the pending flag to the receipt grid's view
        /// without loading any data.
        /// </summary>
        public ActionResult AdvanceReceiptIndex(int EmployeeExpenseAdvanceId, bool IsManager, string IsShowPendingEntries = "false")
        {
            ViewBag.EmployeeExpenseAdvanceId = EmployeeExpenseAdvanceId;
            ViewBag.IsManager = IsManager;
            ViewBag.IsShowPendingEntries = IsShowPendingEntries;
            return PartialView();
        }
        /// <summary>
        /// A positive advance id lists the receipts of that one advance. Zero or a negative id
        /// lists receipts for every employee returned by GetReportingEmployeeIds under the
        /// "AdvanceExpenseClaimReceipt" entity, filtered by the pending flag.
        /// </summary>
        public ActionResult AdvanceReceiptIndexAsyc([DataSourceRequest] DataSourceRequest objRequest, int EmployeeExpenseAdvanceId, bool IsManager, string IsShowPendingEntries = "false")
        {
            ESSEmployee objSessionESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            var objEmployeeAdvanceExpenseClaimManagement = new EmployeeAdvanceExpenseClaimManagement();
            List<EmployeeExpenseAdvanceReceipt> listData = new List<EmployeeExpenseAdvanceReceipt>();
            if (EmployeeExpenseAdvanceId > 0)
            {
                listData = objEmployeeAdvanceExpenseClaimManagement.GetAdvanceExpenseClaimReceiptDetails(EmployeeExpenseAdvanceId);
            }
            else
            {
                var ReportingEmployeeIds = GetReportingEmployeeIds(objSessionESSEmployee, "AdvanceExpenseClaimReceipt");
                listData = objEmployeeAdvanceExpenseClaimManagement.GetAdvanceExpenseClaimReceiptDetailsByEmployeeIds(ReportingEmployeeIds,Convert.ToBoolean(IsShowPendingEntries));
            }

            // Only manager views pass the list through the approver-status step. That step uses
            // the receipt approver table and applies the pending flag a second time. Employee
            // views get the unfiltered list.
            if (IsManager)
            {
                var objManagerEmployeeManagement = new EmployeeManagement();
                 listData = objManagerEmployeeManagement.GetEntityApproverStatus(listData, "AdvanceExpenseClaimReceipt", "PRoll_EmployeeExpenseAdvanceReceipt_Approver", objSessionESSEmployee.EmployeeId.ToString(), Convert.ToBoolean(IsShowPendingEntries));
            }
            var result = listData.ToDataSourceResult(objRequest);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Builds the same manager dropdown and mail-all setting as CreateNew, then opens
        /// AddAdvanceReceipt with an empty receipt.
        /// </summary>
        public ActionResult AdvanceReceipt_CreateNew()
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            List<SelectListItem> ReportingManagernames = new List<SelectListItem>();
            if (objESSEmployee.ReportingManagers != null)
            {
                foreach (DictionaryEntry ReportingManagerDetail in objESSEmployee.ReportingManagers)
                {
                    ReportingManagernames.Add(new SelectListItem { Text = ReportingManagerDetail.Value.ToString(), Value = ReportingManagerDetail.Key.ToString() });
                }
            }
            ViewBag.ReportingManagersList = ReportingManagernames;

                        bool IsSendMailAllReportingManager = Convert.ToBoolean(new SettingsDAL().LoadVisibleInvisibleOption("SendMailAllReportingManager"));
            ViewBag.SendMailAllReportingManager = IsSendMailAllReportingManager;


            EmployeeExpenseAdvanceReceipt objEmployeeExpenseAdvanceReceipt = new EmployeeExpenseAdvanceReceipt();
            return PartialView("AddAdvanceReceipt", objEmployeeExpenseAdvanceReceipt);
        }
        /// <summary>
        /// NoStore with Duration 0 keeps the upload response out of the output cache.
        /// </summary>
        [OutputCache(NoStore = true, Duration = 0)]
        public ActionResult Save(IEnumerable<HttpPostedFileBase> files)
        {
            string AttachmentName = "";
            // Only the first uploaded file is handled, and any others are ignored. With no file,
            // the response carries an empty AttachmentName. A null files argument makes
            // FirstOrDefault throw ArgumentNullException.
            var file = files.FirstOrDefault(); // get uploaded file

            if (file != null)
            {
                // GetFileName strips any client-side directory, and GetExtension keeps the dot and
                // the original case. For example, "scan.PDF" gives ".PDF". Extensions that
                // IsServerScriptOrProgramExtension flags are refused with status 400 before
                // anything is written.
                var fileExtension = System.IO.Path.GetExtension(System.IO.Path.GetFileName(file.FileName));
                if (ralroNor.CommonFunction.IsServerScriptOrProgramExtension(fileExtension))
                {
                    return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest, "File type not allowed.");
                }
                // The client's file name is discarded. The stored name is a 14-digit local
                // timestamp, an underscore, the 32 hex digits of a new Guid, and then the
                // extension, so two uploads in the same second still get different names.
                string GeneratedUniqueFileName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Guid.NewGuid().ToString("N") + fileExtension;
                AttachmentName = GeneratedUniqueFileName;


                var objSettingsDAL = new SettingsDAL();
                var physicalPath = objSettingsDAL.GetSettingsScaler("MasterSettings", "AppPhysicalPath", "");
                var IsCloudApp = objSettingsDAL.GetIsCloudApp();
                // On a cloud deployment, the folder becomes the shared root plus the session's
                // DBName. A missing DBName adds nothing to the root. DownloadReceipt must build
                // the same folder, or saved files cannot be found.
                if (IsCloudApp)
                {
                    physicalPath = objSettingsDAL.GetRootAllAccountAppFolder() + Session["DBName"]?.ToString();
                }
                file.SaveAs((physicalPath + "/EmployeesDocuments/") + GeneratedUniqueFileName);
            }

            // The JSON is sent with a text/plain content type. The returned AttachmentName is the
            // only link between the stored file and the receipt record.
            return Json(new { AttachmentName = AttachmentName }, "text/plain");
        }
       /// <summary>
       /// Fills the server-side receipt fields before saving. The employee comes from the session,
       /// the decision date is 1900-01-01 until a manager acts, and the status is "Applied".
       /// Manager ids are collected under the same rule as SubmitAdvanceExpenseClaim.
       /// </summary>
       public JsonResult SubmitAdvanceReceipt(EmployeeExpenseAdvanceReceipt objEmployeeExpenseAdvanceReceipt)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            objEmployeeExpenseAdvanceReceipt.EmployeeId = objESSEmployee.EmployeeId;
            objEmployeeExpenseAdvanceReceipt.ApprovedOrDeclineOn =Convert.ToDateTime( "1900-01-01");
            objEmployeeExpenseAdvanceReceipt.ReceiptClaimStatus = "Applied";

            string ReportingManagerEmailIds = "";

            bool IsSendMailAllReportingManager = Convert.ToBoolean(new SettingsDAL().LoadVisibleInvisibleOption("SendMailAllReportingManager"));
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();

            if (IsSendMailAllReportingManager && string.IsNullOrWhiteSpace(ReportingManagerEmailIds))
            {
                foreach (var Manager in objEmployeeDAL.LoadReportingManagerByEmployeeId(objESSEmployee.EmployeeId))
                {
                    ReportingManagerEmailIds = ReportingManagerEmailIds + Manager.EmployeeId.ToString() + ",";
                }
                objEmployeeExpenseAdvanceReceipt.ReportingManagersMailIds = ReportingManagerEmailIds;
            }

            try
            {
                var objEmployeeAdvanceExpenseClaimManagement = new EmployeeAdvanceExpenseClaimManagement();
                // Success is detected the same way as for advances: an empty result or the
                // receipt-added text. The receipt id is then re-read so that the manager mail can
                // reference it.
                var result = objEmployeeAdvanceExpenseClaimManagement.AddAdvanceExpenseClaimReceiptDetails(objEmployeeExpenseAdvanceReceipt);
                var ReportingManagernames = objEmployeeAdvanceExpenseClaimManagement.GetEmployeeIdByEmployeeExpenseAdvanceId(objEmployeeExpenseAdvanceReceipt.EmployeeExpenseAdvanceId);
                if (string.IsNullOrWhiteSpace(result) || result.Contains("Advance Receipt Claim Added Successfully"))
                {
                    result = "Advance Receipt Claim Added Successfully";
                    var EmployeeExpenseAdvanceReceiptId = objEmployeeAdvanceExpenseClaimManagement.GetEmployeeExpenseAdvanceReceiptId(objEmployeeExpenseAdvanceReceipt);

                    var objComposeAndSendMail = new ComposeAndSendMail();
                    objComposeAndSendMail.SendMailEmployeeExpenseAdvanceReceiptMail_Manager(EmployeeExpenseAdvanceReceiptId.ToString(),objEmployeeExpenseAdvanceReceipt.EmployeeId
                        , objEmployeeExpenseAdvanceReceipt.ReportingManagersMailIds, objEmployeeExpenseAdvanceReceipt.EmployeeRemarks, Convert.ToInt32(objEmployeeExpenseAdvanceReceipt.Amount));
                    return Json(new { sucess = true, Msg = result });
                }
                else if (!string.IsNullOrWhiteSpace(result))
                {
                    return Json(new { sucess = false, Msg = result });
                }
                return Json(new { sucess = false, Msg = "Some Error occured" });
            }
            catch (Exception ex)
            {
                // Exceptions from the mail step also reach this handler after the receipt has been
                // stored.
                return Json(new { sucess = false, Msg = ex.Message });
            }
        }

        /// <summary>
        /// Mirrors Delete for receipts: the parameter defaults to 0, success is a case-insensitive
        /// "success" substring, and GET is allowed.
        /// </summary>
        public JsonResult DeleteReceipt(int EmployeeExpenseAdvanceReceiptId = 0)
        {
            try
            {
                string strResult = new EmployeeAdvanceExpenseClaimManagement().DeleteExpenseClaimReceiptDetails(EmployeeExpenseAdvanceReceiptId, false);
                if (strResult.ToLower().Contains("success"))
                {
                    return Json(new { sucess = true, Msg = "Employee Expense Advance Receipt Deleted Successfully." }, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    return Json(new { sucess = false, Msg = strResult }, JsonRequestBehavior.AllowGet);
                }
            }
            catch (Exception ex)
            {
                return Json(new { sucess = false, Msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        /// <summary>
        /// Rebuilds the same folder that Save wrote to, including the cloud DBName branch, and
        /// joins the requested name onto it.
        /// </summary>
        public ActionResult DownloadReceipt(string AttchedFileName)
        {
            var objSettingsDAL = new SettingsDAL();
            var SourceFolder = objSettingsDAL.GetSettingsScaler("MasterSettings", "AppPhysicalPath", "") + "/EmployeesDocuments/";
            var IsCloudApp = objSettingsDAL.GetIsCloudApp();
            if (IsCloudApp)
            {
                SourceFolder = objSettingsDAL.GetRootAllAccountAppFolder() + Session["DBName"]?.ToString() + "/EmployeesDocuments/";
            }
            var ServerMapPath = (SourceFolder + AttchedFileName);
            // A file is served only if its resolved path stays inside the folder and the file
            // exists. It is always sent as application/pdf under its stored name, whatever its
            // real type. Otherwise a JSON message is returned instead of a file.
            if (IsPathInsideFolder(SourceFolder, ServerMapPath) && System.IO.File.Exists(ServerMapPath))
            {
                return File(ServerMapPath, @"application/pdf", AttchedFileName);
            }
            else
            {
                return Json(new { sucess = false, Msg = "No Attachment Exists." }, JsonRequestBehavior.AllowGet);
            }
        }
        /// <summary>
        /// Resolves both paths to absolute form, which collapses ".." segments, and compares them
        /// as a case-insensitive prefix. The base gets a trailing separator so that a sibling such
        /// as "EmployeesDocumentsOld" does not match "EmployeesDocuments". For example, the name
        /// "../web.config" resolves outside the folder and returns false. Null or malformed paths
        /// make GetFullPath throw, which also yields false.
        /// </summary>
        private static bool IsPathInsideFolder(string FolderPath, string FilePath)
        {
            try
            {
                var BaseFullPath = System.IO.Path.GetFullPath(FolderPath);
                if (!BaseFullPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    BaseFullPath = BaseFullPath + System.IO.Path.DirectorySeparatorChar;
                }
                var FileFullPath = System.IO.Path.GetFullPath(FilePath);
                return FileFullPath.StartsWith(BaseFullPath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Loads one receipt by id together with the manager's employee id for the
        /// ManagerReceiptEdit view.
        /// </summary>
        public ActionResult ManagerReadEmployeeAdvanceReceipt(int EmployeeExpenseAdvanceReceiptId)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            var ObjListDAL = new ListDAL();
            var objEmployeeAdvanceExpenseClaimManagement = new EmployeeAdvanceExpenseClaimManagement();
            var editResult = objEmployeeAdvanceExpenseClaimManagement.GetEmployeeExpenseAdvanceReceipt(EmployeeExpenseAdvanceReceiptId, objESSEmployee.EmployeeId);
            return PartialView("ManagerReceiptEdit", editResult);
        }


        /// <summary>
        /// Applies a manager's approve or decline decision. ApproveOrDeclinedBy stores the name
        /// only, without the code that the advance approval adds.
        /// </summary>
        public JsonResult SubmitManagerAdvanceReceiptClaim(EmployeeExpenseAdvanceReceipt objEmployeeExpenseAdvanceReceipt)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            objEmployeeExpenseAdvanceReceipt.ApprovedOrDeclineOn = DateTime.Now;
            objEmployeeExpenseAdvanceReceipt.ApproveOrDeclinedBy = objESSEmployee.EmployeeName;
            objEmployeeExpenseAdvanceReceipt.LastModifiedBy_EmployeeId = objESSEmployee.EmployeeId.ToString();
            var objEmployeeAdvanceExpenseClaimManagement = new EmployeeAdvanceExpenseClaimManagement();

            // Reloads the stored receipt with employee id 0. EmployeeId, Amount, InvoiceDate and
            // the parent advance id are then taken from that stored row instead of the request.
            // This reload sits before the try block, so an exception from it is not turned into a
            // JSON message.
            var objReceiptData = objEmployeeAdvanceExpenseClaimManagement.GetEmployeeExpenseAdvanceReceipt(objEmployeeExpenseAdvanceReceipt.EmployeeExpenseAdvanceReceiptId, 0);
            objEmployeeExpenseAdvanceReceipt.EmployeeId = objReceiptData.EmployeeId;
            objEmployeeExpenseAdvanceReceipt.Amount = objReceiptData.Amount;
            objEmployeeExpenseAdvanceReceipt.InvoiceDate = objReceiptData.InvoiceDate;
            objEmployeeExpenseAdvanceReceipt.EmployeeExpenseAdvanceId = objReceiptData.EmployeeExpenseAdvanceId;
            // The status text follows IsApproved: true becomes "Approved" and false becomes
            // "Decline".
            objEmployeeExpenseAdvanceReceipt.ReceiptClaimStatus = objEmployeeExpenseAdvanceReceipt.IsApproved ? "Approved" : "Decline";

            try
            {
                string strResult = objEmployeeAdvanceExpenseClaimManagement.UpdateExpenseClaimReceiptDetails(objEmployeeExpenseAdvanceReceipt, false);
                // Unlike the other updates, success needs the exact, case-sensitive
                // updated-success text. Only then is the employee mailed with the decision, the
                // amount and the manager's remarks.
                if (strResult.Contains("Advance Receipt Claim Updated Successfully"))
                {
                    var objComposeAndSendMail = new ComposeAndSendMail();
                    objComposeAndSendMail.SendAdvanceReceiptClaimMailToEmployee(objESSEmployee.EmployeeId.ToString(), objEmployeeExpenseAdvanceReceipt.EmployeeId.ToString(), objEmployeeExpenseAdvanceReceipt.Amount, Convert.ToBoolean(objEmployeeExpenseAdvanceReceipt.IsApproved), objEmployeeExpenseAdvanceReceipt.ManagerRemarks);
                    return Json(new { sucess = true, Msg = strResult });
                }
                else
                {
                    return Json(new { sucess = false, Msg = strResult });
                }
            }
            catch (Exception ex)
            {
                return Json(new { sucess = false, Msg = ex.Message });
            }
        }

        /// <summary>
        /// Opens the progress view for one advance, passing only its id.
        /// </summary>
        public ActionResult AdvanceStepperDeatailsRead(int EmployeeExpenseAdvanceId)
        {
            ViewBag.EmployeeExpenseAdvanceId = EmployeeExpenseAdvanceId;
            return PartialView("AdvanceFlowProgress");
        }
        /// <summary>
        /// Loads the advance with employee id 0 and builds a SQL condition that matches on
        /// EmployeeId, AdvanceType and Amount. Single quotes in the type are doubled, so "Day's"
        /// becomes "Day''s". The stepper therefore finds rows by these values rather than by
        /// EmployeeExpenseAdvanceId. AppliedOn and the remarks are passed along with the condition.
        /// </summary>
        public JsonResult AdvanceStepperDeatailsReads(int EmployeeExpenseAdvanceId)
        {
            var objDataResult = new EmployeeAdvanceExpenseClaimManagement().GetEmployeeAdvanceExpenseClaimDetails(Convert.ToInt32(EmployeeExpenseAdvanceId) , 0);
            var objWorkFlowStepper = new EmployeeDAL();
            var whereCondition = "EmployeeId=" + objDataResult.EmployeeId + " and AdvanceType='" + Convert.ToString(objDataResult.AdvanceType).Replace("'", "''") + "' and Amount='" + objDataResult.Amount + "'";
            var result = objWorkFlowStepper.GetWorkFlowStatusStepper("AdvanceExpenseClaim", "PRoll_EmployeeExpenseAdvance_Approver", objDataResult.EmployeeId.ToString(), whereCondition, objDataResult.AppliedOn, objDataResult.EmployeeRemarks);
            return Json(result, JsonRequestBehavior.AllowGet);
        }
        public ActionResult AdvanceReceiptStepperDeatailsRead(int EmployeeExpenseAdvanceReceiptId)
        {
            ViewBag.EmployeeExpenseAdvanceReceiptId = EmployeeExpenseAdvanceReceiptId;
            return PartialView("AdvanceReceiptFlowProgress");
        }
        /// <summary>
        /// Works like the advance stepper, but on a receipt and on the receipt approver table.
        /// </summary>
        public JsonResult AdvanceReceiptStepperDeatailsReads(int EmployeeExpenseAdvanceReceiptId)
        {
            var objDataResult = new EmployeeAdvanceExpenseClaimManagement().GetEmployeeExpenseAdvanceReceipt(Convert.ToInt32(EmployeeExpenseAdvanceReceiptId), 0);
            var objWorkFlowStepper = new EmployeeDAL();
            // Formatting and reparsing drops fractions of a second. For example, 10:15:30.742
            // becomes 10:15:30.
            DateTime AppliedOn = Convert.ToDateTime(objDataResult.AppliedOn.ToString("yyyy-MM-dd HH:mm:ss"));
            // The condition matches the parent advance id, the Amount text and the InvoiceDate in
            // the same second-precision format. Two receipts that agree on all three produce the
            // same condition.
            var whereCondition = "EmployeeExpenseAdvanceId=" + objDataResult.EmployeeExpenseAdvanceId + " and Amount='" + objDataResult.Amount + "' and InvoiceDate='" + objDataResult.InvoiceDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
            var result = objWorkFlowStepper.GetWorkFlowStatusStepper("AdvanceExpenseClaimReceipt", "PRoll_EmployeeExpenseAdvanceReceipt_Approver", objDataResult.EmployeeId.ToString(), whereCondition, AppliedOn, objDataResult.EmployeeRemarks);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

    }
}
