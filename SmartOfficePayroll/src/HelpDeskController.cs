/*
 * Lets employees message each other on help-desk tickets and share files there. Index picks agent
 * or owner mode from a composite ticket key and loads the conversation partners. The page then
 * uploads files through SaveAttachment, posts messages to AddEdit, polls EmployeeChats and fetches
 * files through download. AddEdit alerts the hub when a new message is added and posts a push
 * notification to the receiver. Each action except SaveAttachment reads the logged-in employee or
 * the tenant database name from Session.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;

namespace SmartOfficePayroll.Controllers
{
    public class HelpDeskController : Controller
    {
        /// <summary>
        /// The key is "id_role", so "42_TicketAgents" gives ticket 42 in agent mode. Any other role
        /// text falls to the owner branch, and a key without an underscore throws before either
        /// branch runs.
        /// </summary>
        public ActionResult Index(string EmployeeHelpDeskTicketIds)
        {
            string IsAgentOrOwner = EmployeeHelpDeskTicketIds.Split('_')[1];
            int EmployeeHelpDeskTicketId = Convert.ToInt32(EmployeeHelpDeskTicketIds.Split('_')[0]);

            if (IsAgentOrOwner == "TicketAgents")
            {
                List<HelpdeskEmployeeList> lstHelpdeskEmployeeList = new EmployeeDAL().GetHelpdeskEmployeeList(EmployeeHelpDeskTicketId);
                ViewBag.HelpdeskEmployeeList = lstHelpdeskEmployeeList;
                ViewBag.EmployeeHelpDeskTicketId = EmployeeHelpDeskTicketId;
                ViewBag.IsCreater = "TicketAgents";
            }
            else
            {
                // The owner list also needs the current employee's id, taken from the session
                // object.
                int EmployeeId = (Session["objESSEmployee"] as ESSEmployee).EmployeeId;
                List<HelpdeskEmployeeList> lstHelpdeskEmployeeList = new EmployeeDAL().GetHelpdeskOwnerEmployeeList(EmployeeHelpDeskTicketId, EmployeeId);
                ViewBag.HelpdeskEmployeeList = lstHelpdeskEmployeeList;
                ViewBag.EmployeeHelpDeskTicketId = EmployeeHelpDeskTicketId;
                ViewBag.IsCreater = "TicketOwner";
            }

            return View();
        }

        /// <summary>
        /// Holds lowercase extensions with their leading dot, because the check in SaveAttachment
        /// compares against a trimmed, lowercased extension.
        /// </summary>
        private static readonly string[] BlockedExtensions = { ".aspx", ".asp", ".ascx", ".ashx", ".asmx", ".asax", ".axd", ".svc", ".cshtml", ".vbhtml", ".config", ".cer", ".shtml", ".stm", ".exe", ".dll", ".bat", ".cmd", ".ps1", ".vbs", ".js", ".php", ".jsp" };

        [OutputCache(NoStore = true, Duration = 0)]
        public ActionResult SaveAttachment(IEnumerable<HttpPostedFileBase> UploadFiles)
        {
            string localtimefortitle = "";
            // Only the first posted file is handled; any others are ignored.
            HttpPostedFileBase file = UploadFiles.FirstOrDefault(); // Using LINQ to get file
            if (file != null)
            {
                string extension = Path.GetExtension(file.FileName);
                // "Page.ASPX" gives ".ASPX", which is lowercased to ".aspx" and rejected. Blocked
                // files return the same empty Path as a request with no file.
                if (Array.IndexOf(BlockedExtensions, extension.TrimEnd(' ', '.').ToLowerInvariant()) >= 0)
                {
                    return Json(new { Path = "" }, "text/plain");
                }

                // A timestamp plus a GUID gives each upload its own stored name. Only the client's
                // extension is kept, untrimmed.
                localtimefortitle = (DateTime.Now.ToString("yyyyMMddHHmmss")) + "_" + Guid.NewGuid().ToString("N") + extension;
                // Keeps just the file-name part, so the saved file stays directly inside
                // documentFolder.
                localtimefortitle = new FileInfo(localtimefortitle).Name;
                string documentFolder = AppDomain.CurrentDomain.BaseDirectory + "EmployeesDocuments\\";
                SettingsDAL objSettingsDAL = new SettingsDAL();
                if (objSettingsDAL.GetIsCloudApp())
                {
                    // Cloud tenants store files under a per-database folder. A missing DBName adds
                    // an empty segment through string concatenation.
                    documentFolder = objSettingsDAL.GetRootAllAccountAppFolder() + Session["DBName"]?.ToString() + "\\EmployeesDocuments\\";
                }

                file.SaveAs(documentFolder + localtimefortitle);
            }
            // The page later passes this returned name to download as DownlaodPath.
            return Json(new { Path = localtimefortitle }, "text/plain");
        }

        [HttpPost]
        public JsonResult AddEdit(Onboarding_EmpHelpDeskTicketActivity objOnboarding_EmpHelpDeskTicketActivity)
        {
            try
            {
                MyHub myHub = new MyHub();
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();

                if (ModelState.IsValid)
                {
                    // The sender always comes from the session, never from the posted model.
                    int EmployeeId = (Session["objESSEmployee"] as ESSEmployee).EmployeeId;
                    objOnboarding_EmpHelpDeskTicketActivity.EmployeeId = EmployeeId;
                    // Stores the sender first, then the receiver, so sender 7 and receiver 12 give
                    // "7,12".
                    objOnboarding_EmpHelpDeskTicketActivity.EmployeeIds = EmployeeId + "," + objOnboarding_EmpHelpDeskTicketActivity.RecivEmployeeId;

                    // An activity id of 0 marks a new message. Only new messages notify the hub
                    // and push to the receiver; edits do neither.
                    if (objOnboarding_EmpHelpDeskTicketActivity.EmpHelpDeskTicketActivityId == 0)
                    {
                        objEmployeeDAL.Add_Onboarding_EmpHelpDeskTicketActivity(objOnboarding_EmpHelpDeskTicketActivity);
                        myHub.Send();

                        // The receiver's WebTokenId becomes the player id in the push request.
                        string WebTokenId = objEmployeeDAL.eTime_ExecuteScalarStrWithParameters("select WebTokenId from Employees where EmployeeId=@p0", "", objOnboarding_EmpHelpDeskTicketActivity.RecivEmployeeId);
                        SendPushNotification(WebTokenId, objOnboarding_EmpHelpDeskTicketActivity.Remarks);
                    }
                    else
                    {
                        objEmployeeDAL.Update_Onboarding_EmpHelpDeskTicketActivity(objOnboarding_EmpHelpDeskTicketActivity);
                    }

                    return Json(new { Result = true, Url = Url.Action("Index", "Profile") });
                }
                else
                {
                    string message = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { Result = false, Message = message });
                }
            }
            catch (Exception e1)
            {
                // Any exception, including a missing session employee, comes back as a failed JSON
                // result instead of an error page.
                return Json(new { Result = false, Message = e1.Message });
            }
        }

        public JsonResult EmployeeChats(int RecivEmployeeId, int EmployeeHelpDeskTicketId, string IsCreater)
        {
            int EmployeeId = (Session["objESSEmployee"] as ESSEmployee).EmployeeId;
            // The query gets both participants, the ticket and the role, so one call returns the
            // thread between the two employees.
            List<Onboarding_EmpHelpDeskTicketActivity> lstOnboarding_EmpHelpDeskTicketActivity = new EmployeeDAL().Get_Onboarding_EmpHelpDeskTicketActivity(EmployeeId, RecivEmployeeId, EmployeeHelpDeskTicketId, IsCreater);

            // AllowGet lets the page poll this action with GET.
            return Json(new { lstOnboarding_EmpHelpDeskTicketActivity = lstOnboarding_EmpHelpDeskTicketActivity }, JsonRequestBehavior.AllowGet);
        }

        public FileResult download(string DownlaodPath)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            bool IsCloudApp = objSettingsDAL.GetIsCloudApp();
            string filePath = "";
            string documentFolder = "";
            if (!IsCloudApp)
            {
                // On-premises installs read the folder from master settings, while cloud installs
                // build a per-tenant folder.
                documentFolder = objSettingsDAL.GetMasterSettingsDetails().EmployeeDocumentRepository;
            }
            else
            {
                documentFolder = objSettingsDAL.GetRootAllAccountAppFolder() + Session["DBName"].ToString() + "\\EmployeesDocuments\\";
            }
            // Path.Combine returns DownlaodPath by itself when it is absolute, so the containment
            // check below must run before any read.
            filePath = Path.Combine(documentFolder, DownlaodPath);
            if (!IsInsideFolder(documentFolder, filePath))
            {
                throw new HttpException(404, "File not found.");
            }
            byte[] fileBytes = System.IO.File.ReadAllBytes(filePath);
            string fileName = Path.GetExtension(filePath);
            // The client gets the requested name as the download name and a generic binary content
            // type.
            return File(fileBytes, System.Net.Mime.MediaTypeNames.Application.Octet, DownlaodPath);
        }

        /// <summary>
        /// Both paths are resolved to full paths before comparing, so ".." segments cannot escape
        /// the root. With folder "C:\Docs\" the root is "C:\Docs\", and "..\web.config" resolves to
        /// "C:\web.config" and fails. A folder with no trailing separator is reduced to its parent,
        /// so "C:\Docs" gives root "C:\". The length test rejects the root folder itself.
        /// </summary>
        private static bool IsInsideFolder(string folder, string filePath)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!string.IsNullOrEmpty(folder) && !folder.EndsWith("\\") && !folder.EndsWith("/"))
            {
                root = Path.GetDirectoryName(root) ?? root;
            }
            root = root.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(filePath);
            return fullPath.Length > root.Length && fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public void SendPushNotification(string player_id, string Message)
        {
            var request = WebRequest.Create("https://onesignal.com/api/v1/notifications") as HttpWebRequest;

            request.KeepAlive = true;
            request.Method = "POST";
            request.ContentType = "application/json; charset=utf-8";
            var serializer2 = new JavaScriptSerializer();
            var obj2 = new
            {
                app_id = "YOUR_ONESIGNAL_APP_ID",
                contents = new { en = Message },
                include_player_ids = new string[] { player_id }
            };
            // JavaScriptSerializer keeps the anonymous property names, giving the app_id,
            // contents.en and include_player_ids fields in the JSON body.
            var param2 = serializer2.Serialize(obj2);
            byte[] byteArray2 = Encoding.UTF8.GetBytes(param2);
            string responseContent = null;
            try
            {
                using (var writer = request.GetRequestStream())
                {
                    writer.Write(byteArray2, 0, byteArray2.Length);
                }

                using (var response = request.GetResponse() as HttpWebResponse)
                {
                    using (var reader = new StreamReader(response.GetResponseStream()))
                    {
                        responseContent = reader.ReadToEnd();
                    }
                }
            }
            catch (WebException)
            {
            }
        }
    }
}
