/*
 * Handles an employee's onboarding checklist: it lists activities, opens one checklist for
 * editing, saves activity entries, and uploads and downloads attached files. The signed-in
 * employee comes from Session["objESSEmployee"]. Cloud deployments also use Session["DBName"] to
 * pick a per-database document folder. An upload is saved under a timestamp-based name, and that
 * name is returned as JSON with the caller's id. download reads a stored file back by its relative
 * path. Two private helpers guard these paths: one rejects extensions the server may execute, and
 * the other confirms that a requested file resolves inside the document folder.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using System.Web.WebSockets;

namespace SmartOfficePayroll.Controllers
{
    public class CheckListController : Controller
    {
        public ActionResult Index()
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            var ds = new EmployeeDAL().GetListEmployeeCheckListActivity(objESSEmployee);
            return PartialView(ds);
        }
        public ActionResult Read(int CheckListId = 0)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            // Loads the activities of the given checklist for this employee, so the AddEdit
            // partial receives a list rather than a single record.
            List<Onboarding_CheckListActivity> objeTimeMateObj = new EmployeeDAL().GetListCheckListActivity(CheckListId, objESSEmployee.EmployeeId);
            return PartialView("AddEdit", objeTimeMateObj);
        }
        public ActionResult SaveLeaveRequestAttachment(IEnumerable<HttpPostedFileBase> UploadFileName_, int id)
        {
            var FileName = "";
            // Only the first posted file is handled, and any others in the request are ignored.
            var UploadFileName = UploadFileName_.FirstOrDefault();
            if (UploadFileName != null)
            {

                var ext = Path.GetExtension(UploadFileName.FileName);
                // A rejected extension ends the request with HTTP 400 before anything is written
                // to disk.
                if (IsBlockedUploadExtension(ext))
                {
                    return new HttpStatusCodeResult(400);
                }
                // The stored name is the current time to the second, in yyyyMMddHHmmss form,
                // followed by the original extension, so report.pdf is saved as a 14-digit stamp
                // plus .pdf.
                FileName = DateTime.Now.ToString("yyyyMMddHHmmss") + ext;
                FileName = new FileInfo(FileName).Name;

                // Files go by default to EmployeesDocuments under the application base directory.
                // A cloud deployment switches this to a per-database folder under the shared root
                // folder.
                var documentFolder = AppDomain.CurrentDomain.BaseDirectory + "EmployeesDocuments\\";
                var objSettingsDAL = new SettingsDAL();
                if (objSettingsDAL.GetIsCloudApp())
                {
                    documentFolder = objSettingsDAL.GetRootAllAccountAppFolder() + Session["DBName"].ToString() + "\\EmployeesDocuments\\";
                }
                UploadFileName.SaveAs(documentFolder + FileName);
            }
            // The JSON reply is sent as text/plain. When no file was posted, filename is empty.
            return Json(new { filename = FileName, id = id }, "text/plain");
        }

        [HttpPost]
        public JsonResult AddEdit(Onboarding_EmployeeCheckListActivity objOnboarding_EmployeeCheckListActivity)
        {
            try
            {
                ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
                // The employee id is always set from the session, replacing any posted value.
                objOnboarding_EmployeeCheckListActivity.EmployeeId = objESSEmployee.EmployeeId;
                EmployeeDAL objeTimeMateObjDAL = new EmployeeDAL();
                if (ModelState.IsValid)
                {
                    if (objOnboarding_EmployeeCheckListActivity.EmployeeCheckListActivityId == 0)
                        objeTimeMateObjDAL.Add_Onboarding_EmployeeCheckListActivity(objOnboarding_EmployeeCheckListActivity);
                    else
                        objeTimeMateObjDAL.Update_Onboarding_EmployeeCheckListActivity(objOnboarding_EmployeeCheckListActivity);

                    return Json(new { success = true, Url = Url.Action("Index", "Book") });
                }
                else
                {
                    var errors = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, Message = errors });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, Message = ex.Message });
            }
        }
        public FileResult download(string DownlaodPath)
        {
            var objSettingsDAL = new SettingsDAL();
            var isCloudApp = objSettingsDAL.GetIsCloudApp();
             
            string FilePath_repository = "";
            string documentFolder = "";
            // On premises, the requested path is joined with Path.Combine to the configured
            // EmployeeDocumentRepository. In the cloud, it is appended to the per-database
            // EmployeesDocuments folder.
            if (isCloudApp == false)
            {
                var masterSettingDetails = objSettingsDAL.GetMasterSettingsDetails();
                documentFolder = masterSettingDetails.EmployeeDocumentRepository;
                FilePath_repository = Path.Combine(documentFolder, DownlaodPath);
            }
            else
            {
                documentFolder = objSettingsDAL.GetRootAllAccountAppFolder() + Session["DBName"].ToString() + "\\EmployeesDocuments\\";
                FilePath_repository = documentFolder + DownlaodPath;
            }

            // The combined path is resolved in full, and a 404 is thrown if it ends up outside the
            // document folder, for example through ..\ segments.
            if (!IsWithinFolder(documentFolder, FilePath_repository))
            {
                throw new HttpException(404, "File not found.");
            }

            byte[] bytes = System.IO.File.ReadAllBytes(FilePath_repository);
            var extesion = System.IO.Path.GetExtension(FilePath_repository);

            // The download name is the text before the first dot of the requested path plus the
            // real extension, so abc.def.pdf is sent as abc.pdf.
            var file_nameEndCode = DownlaodPath.Split('.')[0];

            string file_name = file_nameEndCode + "" + extesion;

            return File(bytes, System.Net.Mime.MediaTypeNames.Application.Octet, file_name);
        }

        /// <summary>
        /// Extensions the web server may execute or treat as configuration. Matching ignores case,
        /// so .ASPX is blocked as well.
        /// </summary>
        private static readonly HashSet<string> BlockedUploadExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".aspx", ".asp", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".cshtml", ".vbhtml", ".config",
            ".svc", ".master", ".cer", ".shtml", ".shtm", ".stm", ".exe", ".dll", ".bat", ".cmd",
            ".php", ".rem", ".soap", ".xamlx", ".sitemap", ".browser", ".asa", ".cdx", ".idc"
        };

        /// <summary>
        /// An empty or missing extension passes, and one containing a colon is always blocked.
        /// Otherwise the value is trimmed and trailing dots and spaces are removed before the
        /// lookup, so ".aspx." and ".aspx " both match ".aspx".
        /// </summary>
        private static bool IsBlockedUploadExtension(string ext)
        {
            if (string.IsNullOrEmpty(ext))
                return false;
            if (ext.IndexOf(':') >= 0)
                return true;
            return BlockedUploadExtensions.Contains(ext.Trim().TrimEnd('.', ' '));
        }

        /// <summary>
        /// Both paths are normalised with Path.GetFullPath before a case-insensitive prefix test,
        /// and an empty folder resolves to the current directory. Adding a trailing separator to
        /// the root stops a sibling such as EmployeesDocuments2 from matching EmployeesDocuments.
        /// </summary>
        private static bool IsWithinFolder(string folder, string filePath)
        {
            var root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(filePath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
