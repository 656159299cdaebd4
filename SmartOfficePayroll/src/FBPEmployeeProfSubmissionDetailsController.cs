/*
 * Lets the employee held in the session submit proof for flexible benefit salary heads, with an
 * optional invoice file. Save stores an uploaded file under an EmployeeInvoices folder and keeps
 * its generated name in Session["InvoiceCopyFileName"]. SubmitEmployeeFBPProff then reads that
 * name, attaches it to the new record and clears it, so the upload must come before the submit for
 * the file to be linked. Listing, download and delete are scoped to the session employee's own
 * records. Download and delete refuse any item not found among those records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Kendo.Mvc.UI;
using ralroNor.Data_Access_Layler;
using TorroTec.DataAccessLayer;
using TorroTec.Models;
using ralroNor.ClassObj;
using System.Web.Security;
using System.Web.Configuration;
namespace SmartOfficePayroll.Controllers
{

    public class FBPEmployeeProfSubmissionDetailsController : Controller
    {
        //
        // GET: /FBPEmployeeProfSubmissionDetails/
        #region FBPEmployeeProfSubmissionDetails
        public ActionResult Index()
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            // Wraps the designation in commas so the LIKE matches a whole list item: designation 5
            // becomes ",5,", which matches ",3,5," but not ",15,". Single quotes are doubled
            // because the value is pasted into a SQL string literal. Heads whose
            // ApplicableDesignation is '0' are included whatever the designation.
            string Designation = ("," + objESSEmployee.Designation + ",").Replace("'", "''");
            String WhereCls = "IsFBP='true' and IsProfSubmissionRequired='true' and (FBPType='Monthly' or FBPType='Yearly') and (ApplicableDesignation='0' or ApplicableDesignation like '%" + Designation + "%')";
            ListDAL reqForListDAL = new ListDAL();
            ViewBag.FBPReimbrusmentList = reqForListDAL.GetSelectList("PRoll_SalaryHeads", "SalaryHeadId", "SalaryHeadName", WhereCls, false, false, false, "");
            return PartialView();
        }
        /// <summary>
        /// Returns the session employee's submissions for one salary head as a Kendo
        /// DataSourceResult. Total is the full list count, so no paging happens here.
        /// </summary>
        public ActionResult IndexAsyc(int SalaryHeadId)
        {
            int EmployeeId = (Session["objESSEmployee"] as ESSEmployee).EmployeeId;
            FBPEmployeeProfSubmissionDetailsManagement FBPEmployeeProfSubmissionDetailsManagement = new FBPEmployeeProfSubmissionDetailsManagement();
            System.Collections.Generic.List<TorroTec.Models.FBPEmployeeProfSubmissionDetails> FBPEmployeeProfSubmissionDetailss = FBPEmployeeProfSubmissionDetailsManagement.GetFBPEmployeeProfSubmissionDetailsByEmployeeId(EmployeeId,SalaryHeadId);
            DataSourceResult dsr = new DataSourceResult
            {
                Data = FBPEmployeeProfSubmissionDetailss,
                Total = FBPEmployeeProfSubmissionDetailss.Count
            };
            return Json(dsr, JsonRequestBehavior.AllowGet);
        }

        public ActionResult Save(IEnumerable<HttpPostedFileBase> UploadFiles)
        {
            // Clears any earlier name first, so an empty or rejected upload cannot leave a stale
            // file to be attached by the next submit.
            Session["InvoiceCopyFileName"] = null;
            if (UploadFiles != null && UploadFiles.Count() > 0)
            {
                // Only the first posted file is kept; any others are ignored.
                HttpPostedFileBase r = UploadFiles.FirstOrDefault();
                if (r != null)
                {
                    string FileExt = System.IO.Path.GetExtension(r.FileName);
                    if (ralroNor.CommonFunction.IsServerScriptOrProgramExtension(FileExt))
                    {
                        return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest, "File type not allowed.");
                    }
                    // Adds a timestamp before the extension so repeated uploads of one name don't
                    // overwrite each other. For example, "bill.pdf" becomes "bill_" plus a
                    // 14-digit yyyyMMddHHmmss stamp plus ".pdf".
                    string AttchedFileName = r.FileName.Replace(FileExt, "") + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + FileExt;
                    // Keeps only the last path segment, so any directory part sent by the client
                    // is dropped before saving.
                    AttchedFileName = new System.IO.FileInfo(AttchedFileName).Name;
                    SettingsDAL objSettingsDAL = new SettingsDAL();
                    string _appRootFolder = objSettingsDAL.GetSettingsScaler("MasterSettings", "AppPhysicalPath", "");

                    // In cloud mode each database gets its own folder, taken from
                    // Session["DBName"]. DownloadInvoice must build the same root to find the file
                    // again.
                    if (objSettingsDAL.GetIsCloudApp() == true)
                    {
                        _appRootFolder = objSettingsDAL.GetRootAllAccountAppFolder() + Session["DBName"]?.ToString();
                    }
                    r.SaveAs(_appRootFolder + "/" + "EmployeeInvoices/" + AttchedFileName);
                    Session["InvoiceCopyFileName"] = AttchedFileName;
                }
            }
            return Content("");
        }

        public ActionResult DownloadInvoice(string AttchedFileName)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            string _appRootFolder = objSettingsDAL.GetSettingsScaler("MasterSettings", "AppPhysicalPath", "") + "/" + "EmployeeInvoices/";

            if (objSettingsDAL.GetIsCloudApp() == true)
            {
                _appRootFolder = objSettingsDAL.GetRootAllAccountAppFolder() + Session["DBName"]?.ToString() + "/" + "EmployeeInvoices/";
            }

            if (string.IsNullOrWhiteSpace(AttchedFileName))
            {
                return Json(new { IsSuccess = false, Message = "No file Exists" }, JsonRequestBehavior.AllowGet);
            }

            // Resolves both paths to absolute form. The check below then rejects names that climb
            // out of the folder (such as "..\x"), the folder itself, and any name not attached to
            // one of this employee's submissions. The ownership lookup passes 0 as the salary
            // head.
            string _fullRootFolder = System.IO.Path.GetFullPath(_appRootFolder);
            string _fullFilePath = System.IO.Path.GetFullPath(_appRootFolder + AttchedFileName);
            if (!_fullFilePath.StartsWith(_fullRootFolder, StringComparison.OrdinalIgnoreCase) || _fullFilePath.Length == _fullRootFolder.Length
                || !new FBPEmployeeProfSubmissionDetailsManagement().GetFBPEmployeeProfSubmissionDetailsByEmployeeId((Session["objESSEmployee"] as ESSEmployee).EmployeeId, 0).Any(x => x.AttchedFileName == AttchedFileName))
            {
                return Json(new { IsSuccess = false, Message = "No file Exists" }, JsonRequestBehavior.AllowGet);
            }

            // The file is always sent with the PDF content type, whatever its extension.
            return File(_appRootFolder + AttchedFileName, System.Net.Mime.MediaTypeNames.Application.Pdf, AttchedFileName);
        }


        [HttpPost]
        public ActionResult SubmitEmployeeFBPProff(FBPEmployeeProfSubmissionDetails objFBPEmployeeProfSubmissionDetails)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            string AttchedFileName = Session["InvoiceCopyFileName"] as string;
            // The session file name replaces the posted value only when an upload happened;
            // otherwise the bound AttchedFileName is kept.
            if (!string.IsNullOrWhiteSpace(AttchedFileName))
            {
                objFBPEmployeeProfSubmissionDetails.AttchedFileName = AttchedFileName;
            }
            try
            {
                if (ModelState.IsValid)
                {
                    // These server-side fields overwrite whatever the client posted. Every new
                    // submission starts unapproved, belongs to the session employee, and gets a
                    // fixed early PaidInMonth.
                    objFBPEmployeeProfSubmissionDetails.LastModifiedDate = DateTime.Now;
                    objFBPEmployeeProfSubmissionDetails.LastModifiedBy = objESSEmployee.EmployeeCode;
                    objFBPEmployeeProfSubmissionDetails.IsApproved = false;
                    objFBPEmployeeProfSubmissionDetails.EmployeeId = objESSEmployee.EmployeeId;
                    objFBPEmployeeProfSubmissionDetails.PaidInMonth = Convert.ToDateTime("1900-01-01");
                    FBPEmployeeProfSubmissionDetailsManagement objFBPEmployeeProfSubmissionDetailsManagement = new FBPEmployeeProfSubmissionDetailsManagement();
                    objFBPEmployeeProfSubmissionDetailsManagement.AddFBPEmployeeProfSubmissionDetails(objFBPEmployeeProfSubmissionDetails, false);
                    // Cleared only after a successful add. When validation fails, the name stays
                    // in the session so a corrected resubmit still gets the file.
                    Session["InvoiceCopyFileName"] = null;

                    return Json(new { IsSuccess = true, Message = "FBP Submitted Successfully." }, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    // Joins every validation message, one per line, into a single reply.
                    var errors = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));

                    return Json(new { IsSuccess = false, Message = errors }, JsonRequestBehavior.AllowGet);
                }
            }
            catch (Exception ex)
            {
                // An exception drops the uploaded file name, so the file has to be uploaded again
                // before retrying.
                Session["InvoiceCopyFileName"] = null;
                return Json(new { IsSuccess = false, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        public JsonResult Delete(int FBPEmployeeProfSubmissionId = 0)
        {
            try
            {
                FBPEmployeeProfSubmissionDetailsManagement objFBPEmployeeProfSubmissionDetailsManagement = new FBPEmployeeProfSubmissionDetailsManagement();
                // Deletes only when the id is among the session employee's own submissions. The
                // default id 0 reaches the delete only if such a record exists.
                if (!objFBPEmployeeProfSubmissionDetailsManagement.GetFBPEmployeeProfSubmissionDetailsByEmployeeId((Session["objESSEmployee"] as ESSEmployee).EmployeeId, 0).Any(x => x.FBPEmployeeProfSubmissionId == FBPEmployeeProfSubmissionId))
                {
                    return Json(new { IsSuccess = false, Message = "Bill not found." }, JsonRequestBehavior.AllowGet);
                }
                objFBPEmployeeProfSubmissionDetailsManagement.DeleteFBPEmployeeProfSubmissionDetails(FBPEmployeeProfSubmissionId);
                return Json(new { IsSuccess = true, Message = "FBPEmployeeProfSubmissionDetails Deleted Successfullt." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {

                return Json(new { IsSuccess = false, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }


        }
        #endregion FBPEmployeeProfSubmissionDetails
    }
}
