/*
 * Serves the employee self-service travel request screens, reading the signed-in employee from the
 * session key "objESSEmployee" in every action. Employees list, submit and delete their own
 * requests. Managers list and approve or decline requests from their reporting employees. Each
 * write action first checks the request IDs against what the session employee may see before
 * changing anything. Attachments are written to a folder chosen by settings, or to a per-database
 * folder when the app runs in cloud mode, and the download action looks in the matching folder.
 * Submitting a request stores it, reads back its new ID and then sends a notification mail.
 */
using Kendo.Mvc.UI;
using TorroTec.DataAccessLayer;
using TorroTec.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ralroNor.ClassObj;
using System.IO;
using Kendo.Mvc.Extensions;

namespace SmartOfficePayroll.Controllers
{
    public class EmployeeTravelRequestController : Controller
    {
        /// <summary>
        /// Builds the manager drop-down from the session employee's ReportingManagers table: each
        /// key becomes the option value and each value becomes its text. A null table gives an
        /// empty list. The "SendMailAllReportingManager" setting is also passed to the view.
        /// </summary>
        public ActionResult Index()
        {
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];

            List<SelectListItem> lstReportingManagers = new List<SelectListItem>();
            if (objESSEmployee.ReportingManagers != null)
            {
                foreach (DictionaryEntry entry in objESSEmployee.ReportingManagers)
                {
                    lstReportingManagers.Add(new SelectListItem() { Text = entry.Value.ToString(), Value = entry.Key.ToString() });
                }
            }
            ViewBag.ReportingManagersList = lstReportingManagers;


            bool SendMailAllReportingManager = System.Convert.ToBoolean(new ralroNor.Data_Access_Layler.SettingsDAL().LoadVisibleInvisibleOption("SendMailAllReportingManager"));
            ViewBag.SendMailAllReportingManager = SendMailAllReportingManager;


            return PartialView();
        }

        /// <summary>
        /// Returns all of the session employee's own requests, passing empty strings for both trip
        /// dates. Total is the full list count, and no grid paging or sorting is applied here.
        /// </summary>
        public ActionResult IndexAsyc()
        {

            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            int EmployeeId = objESSEmployee.EmployeeId;
            string TripFromDate = "";
            string TripToDate = "";

            EmployeeTravelRequestManagement objMngt = new EmployeeTravelRequestManagement();
            List<EmployeeTravelRequest> lstTravelRequests = objMngt.GetEmployeeTravelRequest(EmployeeId.ToString(), TripFromDate, TripToDate);
            var result = new DataSourceResult()
            {
                Data = lstTravelRequests,
                Total = lstTravelRequests.Count
            };
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        #region For Manager
        public ActionResult ManagerIndex()
        {
            return PartialView();
        }

        /// <summary>
        /// Joins the IDs of the session employee's reporting employees into a comma list, e.g. [4,
        /// 7] gives "4,7," and then "4,7" once the trailing comma is removed. With no reporting
        /// employees the string stays empty. ToDataSourceResult then applies the grid's paging,
        /// sorting and filtering from objRequest.
        /// </summary>
        public ActionResult ManagerIndexAsyc([DataSourceRequest] DataSourceRequest objRequest, string TripFromDate, string TripToDate)
        {
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            string EmployeeIds = "";
            foreach (var item in objESSEmployee.ReportingEmployees)
            {
                EmployeeIds = EmployeeIds + item + ",";
            }
            if (EmployeeIds.EndsWith(","))
            {
                EmployeeIds = EmployeeIds.Remove(EmployeeIds.LastIndexOf(","));
            }


            EmployeeTravelRequestManagement objMngt = new EmployeeTravelRequestManagement();
            List<EmployeeTravelRequest> lstEmployeeTravelRequest = objMngt.GetEmployeeTravelRequest(EmployeeIds, TripFromDate, TripToDate);
            var result = lstEmployeeTravelRequest.ToDataSourceResult(objRequest);
            return Json(result, JsonRequestBehavior.AllowGet);
        }
        #endregion

        #region Submit Functions

        /// <summary>
        /// The employee ID always comes from the session, never from the posted form. After the
        /// insert, GetEmployeeTravelRequestID looks up the new row's ID so it can be passed to the
        /// manager mail. Any exception is returned as a false result carrying its message.
        /// </summary>
        [HttpPost]
        public JsonResult SubmitTravelRequest(EmployeeTravelRequest objEmployeeTravelRequest)
        {
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            try
            {
                string ReportingManagersMailIds = "";

                objEmployeeTravelRequest.EmployeeId = objESSEmployee.EmployeeId;

                bool SendMailAllReportingManager = System.Convert.ToBoolean(new ralroNor.Data_Access_Layler.SettingsDAL().LoadVisibleInvisibleOption("SendMailAllReportingManager"));
                ralroNor.Data_Access_Layler.EmployeeDAL objEmployeeDAL = new ralroNor.Data_Access_Layler.EmployeeDAL();
                // ReportingManagersMailIds starts empty, so this branch runs whenever the setting
                // is on. It overwrites the posted value with the managers' employee IDs, each
                // followed by a comma, e.g. "12,15,".
                if (SendMailAllReportingManager && string.IsNullOrWhiteSpace(ReportingManagersMailIds))
                {
                    foreach (var item in objEmployeeDAL.LoadReportingManagerByEmployeeId(objESSEmployee.EmployeeId))
                    {
                        ReportingManagersMailIds = ReportingManagersMailIds + item.EmployeeId.ToString() + ",";
                    }
                    objEmployeeTravelRequest.ReportingManagersMailIds = ReportingManagersMailIds;
                }


                EmployeeTravelRequestManagement objMngt = new EmployeeTravelRequestManagement();
                objMngt.AddEmployeeTravelRequest(objEmployeeTravelRequest);
                int EmployeeTravelRequestID = objMngt.GetEmployeeTravelRequestID(objEmployeeTravelRequest);

                ralroNor.Data_Access_Layler.ComposeAndSendMail ObjcomposeMail = new ralroNor.Data_Access_Layler.ComposeAndSendMail();
                ObjcomposeMail.SendMailEmployeeTravelRequest_Manager(EmployeeTravelRequestID.ToString(), objESSEmployee.EmployeeId.ToString(), objEmployeeTravelRequest.TripFromDate, objEmployeeTravelRequest.TripToDate, objESSEmployee.EmployeeName, objESSEmployee.EmployeeCode, objEmployeeTravelRequest.ReportingManagersMailIds, objEmployeeTravelRequest.TripName, objEmployeeTravelRequest.TripFromDate, objEmployeeTravelRequest.TripToDate, objEmployeeTravelRequest.TripDescription, objEmployeeTravelRequest.EstimatePrice.ToString());

                return Json(new { result = true, message = "Travel Request applied Successfully." });
            }
            catch (Exception ex)
            {
                return Json(new { result = false, message = ex.Message });
            }
        }

        /// <summary>
        /// Allowed IDs are the requests owned by the manager's reporting employees, and there are
        /// none if the manager has no reporting employees. IDs are processed in order, so a
        /// rejected or failing ID returns false after the earlier IDs have already been updated.
        /// </summary>
        [HttpPost]
        public JsonResult SubmitManagerTravelRequest(string EmployeeTravelRequestIDs, int IsApproved)
        {
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            string strReportingEmployeeIDS = string.Join(",", objESSEmployee.ReportingEmployees);
            var lstAllowedTravelRequestIDs = string.IsNullOrWhiteSpace(strReportingEmployeeIDS) ? new List<int>() : new EmployeeTravelRequestManagement().GetEmployeeTravelRequest(strReportingEmployeeIDS).Select(x => x.EmployeeTravelRequestID).ToList();

            // Blank entries are skipped, e.g. "5,9," yields "5", "9" and "" and updates only 5 and
            // 9.
            var TravelIDs = EmployeeTravelRequestIDs.Split(',');
            foreach (string anItem in TravelIDs)
            {
                if (!string.IsNullOrWhiteSpace(anItem))
                {
                    if (!lstAllowedTravelRequestIDs.Contains(Convert.ToInt32(anItem)))
                    {
                        return Json(new { result = false, message = "Travel Request not found." });
                    }
                    EmployeeTravelRequest objEmployeeTravelRequest = new EmployeeTravelRequest();
                    objEmployeeTravelRequest.EmployeeTravelRequestID = Convert.ToInt32(anItem);
                    objEmployeeTravelRequest.IsApproved = IsApproved;
                    objEmployeeTravelRequest.ApprovedBy = objESSEmployee.LoginName;
                    // The approval time is stored as a sortable local-time string, e.g.
                    // "yyyy-MM-dd HH:mm:ss".
                    objEmployeeTravelRequest.ApprovedDeclineOn = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    try
                    {
                        EmployeeTravelRequestManagement objMngt = new EmployeeTravelRequestManagement();
                        objMngt.UpdateEmployeeTravelRequest(objEmployeeTravelRequest);

                    }
                    catch (Exception ex)
                    {
                        return Json(new { result = false, message = ex.Message });
                    }
                }
            }
            return Json(new { result = true, message = "Travel Request Saved Successfully." });
        }

        #endregion

        #region CRUD Function

        /// <summary>
        /// A request is deleted only if it is among the session employee's own requests. With the
        /// default ID 0 the action reports not found unless some owned request has ID 0.
        /// </summary>
        public JsonResult Delete(int EmployeeTravelRequestID = 0)
        {
            try
            {
                EmployeeTravelRequestManagement objMngt = new EmployeeTravelRequestManagement();
                ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
                if (!objMngt.GetEmployeeTravelRequest(objESSEmployee.EmployeeId.ToString()).Any(x => x.EmployeeTravelRequestID == EmployeeTravelRequestID))
                {
                    return Json(new { result = false, message = "Employee Travel Request not found." }, JsonRequestBehavior.AllowGet);
                }
                objMngt.DeleteEmployeeTravelRequest(EmployeeTravelRequestID);
                return Json(new { result = true, message = "Employee Travel Request Deleted Successfully." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { result = false, message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region Attachmentrelated
        /// <summary>
        /// Only the first posted file is saved. The stored name is a timestamp, an underscore, a
        /// 32-character hex GUID and the original extension, e.g.
        /// "yyyyMMddHHmmss_&lt;guid&gt;.pdf". FileInfo.Name keeps only the last path segment. The
        /// reply is JSON sent as text/plain, and FileName is empty when no file was posted.
        /// </summary>
        [OutputCache(NoStore = true, Duration = 0)]
        public ActionResult SaveTravelRequestAttachment(IEnumerable<HttpPostedFileBase> UploadFiles)
        {
            string fileName = "";

            HttpPostedFileBase uploadedFile = UploadFiles.FirstOrDefault();
            if (uploadedFile != null)
            {
                string extension = Path.GetExtension(uploadedFile.FileName);
                fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Guid.NewGuid().ToString("N") + extension;
                fileName = new FileInfo(fileName).Name;


                ralroNor.Data_Access_Layler.SettingsDAL objSettingsDAL = new ralroNor.Data_Access_Layler.SettingsDAL();
                string path = objSettingsDAL.GetSettingsScalerStr("mastersettings", "EmployeeDocumentRepository") + "\\";
                bool isCloudApp = objSettingsDAL.GetIsCloudApp();
                if (isCloudApp)
                {
                    // In cloud mode the settings path is replaced by the account root folder plus
                    // the session's DBName and an EmployeesDocuments subfolder.
                    path = objSettingsDAL.GetRootAllAccountAppFolder() + Session["DBName"].ToString() + "\\EmployeesDocuments\\";

                }
                uploadedFile.SaveAs(path + fileName);

            }
            return Json(new { FileName = fileName }, "text/plain");
        }

        /// <summary>
        /// Path.GetFileName removes any folder part from the requested name, so only files directly
        /// inside the documents folder can be returned. Found files are sent as application/pdf
        /// whatever their extension. A missing file gives a JSON message instead of a file.
        /// </summary>
        public ActionResult DownloadEstimateFile(string AttchedFileName)
        {
            ralroNor.Data_Access_Layler.SettingsDAL objSettingsDAL = new ralroNor.Data_Access_Layler.SettingsDAL();
            string path = objSettingsDAL.GetSettingsScaler("MasterSettings", "AppPhysicalPath", "") + "/EmployeesDocuments/";
            bool isCloudApp = objSettingsDAL.GetIsCloudApp();
            if (isCloudApp)
            {
                path = objSettingsDAL.GetRootAllAccountAppFolder() + Session["DBName"]?.ToString() + "/EmployeesDocuments/";

            }

            AttchedFileName = Path.GetFileName(AttchedFileName);
            string fullPath = path + AttchedFileName;
            if (System.IO.File.Exists(fullPath))
            {

                return File(fullPath, "application/pdf", AttchedFileName);
            }

            return Json(new { result = false, message = "No Attachment Exists." }, JsonRequestBehavior.AllowGet);
        }
        #endregion
    }
}
