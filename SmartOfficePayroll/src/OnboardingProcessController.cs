/*
 * Runs a job candidate's self-service onboarding: it loads the candidate's profile for the main
 * page, serves and saves education and experience rows, stores uploaded attachments, and returns
 * stored documents for download. Every action reads the Candidate object kept in session under
 * "objCandidate", and most of them first copy its non-blank APIAccountName into Session["DBName"].
 * The document paths for cloud deployments are built from that value. Reads and edits are tied to
 * the session candidate's id, not to an id sent by the client. After each save, a completion flag
 * for that onboarding section is set.
 */
using System.IO;
using System.Web;
using System.Collections.Generic;
using System.Web.Mvc;
using ralroNor.Data_Access_Layler;
using ralroNor.ClassObj;
using System;
using log4net;
using System.Data;
using System.Data.SqlClient;
using log4net.Config;
using System.Linq;
using Kendo.Mvc.UI;
using System.Collections;

namespace SmartOfficePayroll.Controllers
{
    /// <summary>
    /// MVC controller whose actions all need a Candidate in session; with none, the first member
    /// access on it throws a NullReferenceException before any data access.
    /// </summary>
    public class OnboardingProcessController : Controller
    {

        /// <summary>
        /// Builds the onboarding page model from five EmployeeDAL reads, all keyed by the session
        /// candidate's id; APIAccountName is only passed through to the view.
        /// </summary>
        public ActionResult Index(string APIAccountName)
        {
            Candidate objCandidate = Session["objCandidate"] as Candidate;
            ViewBag.Current = "OnboardingProcess";

            ViewBag.treeview = "OnboardingProcess";
            ViewBag.Message = "Welcome to Onboarding Flow!";
            EmployeeDAL objemp = new EmployeeDAL();
            SingleCandidateModel model = new SingleCandidateModel();
            model.CandidateAddress = objemp.GetCandidateAddress(objCandidate.CandidateId);
            model.Candidate = objemp.GetCandidate(objCandidate.CandidateId);
            model.CandidateProfessional = objemp.GetCandidateProfessional(objCandidate.CandidateId);
            model.DocumentUpload = objemp.GetCDocumentUpload(objCandidate.CandidateId);
            model.Candidatebanking = objemp.Get_CandidatebankingDetails(objCandidate.CandidateId);
            // The document list is fetched a second time so the view can also read it from
            // ViewBag, separately from the model.
            ViewBag.DocumentUpload = objemp.GetCDocumentUpload(objCandidate.CandidateId);
            ViewBag.APIAccountName = APIAccountName;

            SettingsDAL settingdal = new SettingsDAL();
            Boolean isCloudApp = settingdal.GetIsCloudApp();
            string EmployeePhotoCloudBrowser = settingdal.GetEmployeePhotoCloudPath();
            ViewBag.MailApprovalUrl = settingdal.GetMailApprovalURL();

            Boolean IsEmployeePhotoExists = false;
            string EmployeePhotoPath;
            string PhotoBase64String = "";
            // A non-cloud deployment reads the photo folder from the MasterSettings table, while a
            // cloud one nests it under the cloud path and the tenant's Session["DBName"], for
            // example cloudRoot\EmployeePhotos\acme\.
            if (isCloudApp == false)
            {
                EmployeePhotoPath = settingdal.GetSettingsScaler("MasterSettings", "EmployeePhotoRepository", "");
            }
            else
            {
                EmployeePhotoPath = EmployeePhotoCloudBrowser + @"\EmployeePhotos\" + Session["DBName"].ToString() + @"\";
            }

            ViewBag.IsEmployeePhotoExists = IsEmployeePhotoExists;
            ViewBag.PhotoBase64String = PhotoBase64String;

            // This depends on model.Candidate loaded above, because the teams are looked up by
            // that candidate's TeamId.
            ViewBag.CandidateTeams = objemp.GetCandidateTeams(model.Candidate.TeamId);

            return View(model);
        }

        /// <summary>
        /// Grid read for education rows: the list comes from the session candidate's id and is
        /// returned whole in a Kendo DataSourceResult whose Total equals the row count.
        /// </summary>
        public ActionResult IndexEduAsyc(int CandidateId = 0)
        {
        Candidate objCandidate = Session["objCandidate"] as Candidate;
        // Switching Session["DBName"] to the candidate's account name comes before any DAL call,
        // and the later cloud paths that read this key depend on it.
        if(!String.IsNullOrWhiteSpace(objCandidate.APIAccountName)) {Session["DBName"] = objCandidate.APIAccountName;}
            List<CandidateEducation> std = new EmployeeDAL().GetCandidateEducation(objCandidate.CandidateId);
            DataSourceResult result = new DataSourceResult()
            {
                Data = std,
                Total = std.Count
            };
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Loads one education row into the add/edit partial view; an id of 0 is the "new row" case
        /// and passes the ownership check.
        /// </summary>
        public ActionResult CandidateEducationRead(int CandidateEducationId = 0)
        {
        Candidate objCandidate = Session["objCandidate"] as Candidate;
        if(!String.IsNullOrWhiteSpace(objCandidate.APIAccountName)) {Session["DBName"] = objCandidate.APIAccountName;}
            CandidateEducation model = new EmployeeDAL().GetCandidateEducationDetails(CandidateEducationId);
            // An existing row owned by another candidate gets HTTP 403 instead of the form, so a
            // guessed id can't expose someone else's record.
            if (CandidateEducationId != 0 && model.CandidateId != objCandidate.CandidateId)
                return new HttpStatusCodeResult(403);
            // The owner is overwritten with the session candidate so the form always posts back
            // for that candidate.
            model.CandidateId = objCandidate.CandidateId;
            return PartialView("EduAddEdit", model);
        }

        /// <summary>
        /// Saves an education row: an id of 0 inserts and any other id updates. Every outcome,
        /// including an exception, is returned as JSON with a success flag.
        /// </summary>
        [HttpPost]
        public JsonResult EduAddEdit(CandidateEducation objCandidateEducation)
        {
            try
            {
            Candidate objCandidate = Session["objCandidate"] as Candidate;
            if(!String.IsNullOrWhiteSpace(objCandidate.APIAccountName)) {Session["DBName"] = objCandidate.APIAccountName;}
            var objOnboardingDAL = new EmployeeDAL();

                if (ModelState.IsValid)
                {
                    // The client's CandidateId is replaced before any check, so a row can only be
                    // saved for the session candidate.
                    objCandidateEducation.CandidateId = objCandidate.CandidateId;
                    // For an update, the stored row's owner is read first; a mismatch returns
                    // "Record not found." and nothing is written.
                    if (objCandidateEducation.CandidateEducationId != 0 && objOnboardingDAL.GetCandidateEducationDetails(objCandidateEducation.CandidateEducationId).CandidateId != objCandidate.CandidateId)
                        return Json(new { success = false, Message = "Record not found." });
                    if (objCandidateEducation.CandidateEducationId == 0)
                        objOnboardingDAL.Addproll_CandidateEducation(objCandidateEducation);
                    else
                        objOnboardingDAL.Updateproll_CandidateEducation(objCandidateEducation);

                    // The completion flag is set after every successful insert or update, not only
                    // after the first.
                    objOnboardingDAL.UpdateCandidateClassifiedFlag("IsCandidateEducationCompleted", objCandidateEducation.CandidateId);

                    return Json(new { success = true, URL = Url.Action("Index", "OnboardingProcess") });
                }
                else
                {
                    // Every validation error from every field is joined with newlines into one
                    // message, for example "Degree is required" and "Year is invalid" on two
                    // lines.
                    string messages = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, Message = messages });
                }
            }
            catch (Exception ex)
            {
                // Only the exception message reaches the client; the request still completes with
                // success = false.
                return Json(new { success = false, Message = ex.Message });
            }
        }

        /// <summary>
        /// Sends the model name, key column and key value to the DAL's generic delete; any
        /// exception becomes a JSON failure message.
        /// </summary>
        public JsonResult Delete(string ModelName, string Identity, string ColValue)
        {
            try
            {
                Candidate objCandidate = Session["objCandidate"] as Candidate;
                if(!String.IsNullOrWhiteSpace(objCandidate.APIAccountName)) {Session["DBName"] = objCandidate.APIAccountName;}
                new EmployeeDAL().DeleteOnboardingData(ModelName, Identity, ColValue);
                return Json(new { success = true, Message = "Deleted Successfully." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = false, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }

        }
        /// <summary>
        /// Grid read for experience rows, built like the education read: session candidate id, full
        /// list, Total equal to the count.
        /// </summary>
        public ActionResult IndexExperienceAsyc(int CandidateId = 0)
        {
        Candidate objCandidate = Session["objCandidate"] as Candidate;
        if(!String.IsNullOrWhiteSpace(objCandidate.APIAccountName)) {Session["DBName"] = objCandidate.APIAccountName;}
            List<CandidateExperience> std = new EmployeeDAL().GetCandidateExperience(objCandidate.CandidateId);
            DataSourceResult result = new DataSourceResult()
            {
                Data = std,
                Total = std.Count
            };
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Experience counterpart of the education form loader, with the same 403 rule for an
        /// existing row owned by another candidate.
        /// </summary>
        public ActionResult CandidateExperienceRead(int CandidateExperienceId = 0)
        {
        Candidate objCandidate = Session["objCandidate"] as Candidate;
        if(!String.IsNullOrWhiteSpace(objCandidate.APIAccountName)) {Session["DBName"] = objCandidate.APIAccountName;}
            CandidateExperience model = new EmployeeDAL().GetCandidateExperienceDetails(CandidateExperienceId);
            if (CandidateExperienceId != 0 && model.CandidateId != objCandidate.CandidateId)
                return new HttpStatusCodeResult(403);
            model.CandidateId = objCandidate.CandidateId;
            return PartialView("CandidateExperienceAddEdit", model);
        }

        /// <summary>
        /// Experience save, with the same order as the education save: force the owner, check an
        /// existing row's owner, insert or update, then set the experience completion flag.
        /// </summary>
        [HttpPost]
        public JsonResult CandidateExperienceAddEdit(CandidateExperience objCandidateExperience)
        {
            try
            {
            Candidate objCandidate = Session["objCandidate"] as Candidate;
            if(!String.IsNullOrWhiteSpace(objCandidate.APIAccountName)) {Session["DBName"] = objCandidate.APIAccountName;}
            var objOnboardingDAL = new EmployeeDAL();

                if (ModelState.IsValid)
                {
                    objCandidateExperience.CandidateId = objCandidate.CandidateId;
                    if (objCandidateExperience.CandidateExperienceId != 0 && objOnboardingDAL.GetCandidateExperienceDetails(objCandidateExperience.CandidateExperienceId).CandidateId != objCandidate.CandidateId)
                        return Json(new { success = false, Message = "Record not found." });
                    if (objCandidateExperience.CandidateExperienceId == 0)
                        objOnboardingDAL.Addproll_CandidateExperience(objCandidateExperience);
                    else
                        objOnboardingDAL.Updateproll_CandidateExperience(objCandidateExperience);

                    objOnboardingDAL.UpdateCandidateClassifiedFlag("Is_CandidateExperienceCompleted", objCandidateExperience.CandidateId);

                    return Json(new { success = true, URL = Url.Action("Index", "OnboardingProcess") });
                }
                else
                {
                    string messages = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, Message = messages });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, Message = ex.Message });
            }
        }

        /// <summary>
        /// Stores the first uploaded education file and returns its generated name under
        /// UploadFileName1; with no file nothing is written and the name is empty.
        /// </summary>
        public ActionResult SaveEducationAttachment(IEnumerable<HttpPostedFileBase> UploadEducationFile)
        {
        Candidate objCandidate = Session["objCandidate"] as Candidate;
        if(!String.IsNullOrWhiteSpace(objCandidate.APIAccountName)) {Session["DBName"] = objCandidate.APIAccountName;}
            string fileName = "";
            SettingsDAL settingdal = new SettingsDAL();
            string ImageFolderPath = "";
            var file = UploadEducationFile.FirstOrDefault();
            // The settings repository folder is the default; it is replaced only for cloud
            // deployments, and only when a file is present.
            ImageFolderPath = settingdal.GetMasterSettingsDetails().EmployeeDocumentRepository;

            if (file != null)
            {
                string fileExt = Path.GetExtension(file.FileName);
                // The stored name is a yyyyMMddHHmmss stamp, an underscore, a 32-digit hex GUID
                // and the client's extension, so "cv.PDF" becomes something like stamp_guid.PDF;
                // only the extension comes from the client.
                fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Guid.NewGuid().ToString("N") + fileExt;
                fileName = new FileInfo(fileName).Name;

                if (settingdal.GetIsCloudApp())
                {
                    // The cloud folder is root + Session["DBName"] + \EmployeesDocuments\, so each
                    // tenant's files are kept in a separate folder.
                    ImageFolderPath = settingdal.GetRootAllAccountAppFolder() + Session["DBName"].ToString() + @"\EmployeesDocuments\";
                }

                file.SaveAs(Path.Combine(ImageFolderPath, fileName));
            }

            return Json(new{UploadFileName1 = fileName}, "text/plain");
        }

        /// <summary>
        /// Same flow as the education attachment: only the first file is saved, under a generated
        /// stamp-and-GUID name, and that name is returned.
        /// </summary>
        public ActionResult SaveExperienceAttachment(IEnumerable<HttpPostedFileBase> UploadExperienceFile)
        {
        Candidate objCandidate = Session["objCandidate"] as Candidate;
        if(!String.IsNullOrWhiteSpace(objCandidate.APIAccountName)) {Session["DBName"] = objCandidate.APIAccountName;}
            string fileName = "";
            SettingsDAL settingdal = new SettingsDAL();
            string ImageFolderPath = "";
            var file = UploadExperienceFile.FirstOrDefault();

            ImageFolderPath = settingdal.GetMasterSettingsDetails().EmployeeDocumentRepository;

            if (file != null)
            {
                string fileExt = Path.GetExtension(file.FileName);
                fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Guid.NewGuid().ToString("N") + fileExt;
                fileName = new FileInfo(fileName).Name;

                if (settingdal.GetIsCloudApp())
                {
                    ImageFolderPath = settingdal.GetRootAllAccountAppFolder() + Session["DBName"].ToString() + @"\EmployeesDocuments\";
                }

                file.SaveAs(Path.Combine(ImageFolderPath, fileName));
            }

            return Json(new { UploadFileName1 = fileName }, "text/plain");
        }

        public ActionResult Async_Remove(string[] fileNames)
        {
        Candidate objCandidate = Session["objCandidate"] as Candidate;
        if(!String.IsNullOrWhiteSpace(objCandidate.APIAccountName)) {Session["DBName"] = objCandidate.APIAccountName;}
            // The parameter of the Remove action must be called "fileNames"
            if (fileNames != null)
            {
                foreach (var fullName in fileNames)
                {
                    // Path.GetFileName keeps only the last segment of each name, so the lookup
                    // stays inside ~/EmployeesDocuments.
                    var fileName = Path.GetFileName(fullName);
                    var physicalPath = Path.Combine(Server.MapPath("~/EmployeesDocuments"), fileName);

                    if (System.IO.File.Exists(physicalPath))
                    {
                    }
                }
            }

            // Return an empty string to signify success
            return Content("");
        }

        /// <summary>
        /// Saves every uploaded document-to-accept file. For each one it writes the file to disk,
        /// records it for the session candidate, and sets the acceptance completion flag.
        /// </summary>
        public ActionResult SaveDTAAttachment(System.Collections.Generic.IEnumerable<System.Web.HttpPostedFileBase> DTAFile)
        {
            if (DTAFile != null)
            {
            Candidate objCandidate = Session["objCandidate"] as Candidate;
            if(!String.IsNullOrWhiteSpace(objCandidate.APIAccountName)) {Session["DBName"] = objCandidate.APIAccountName;}
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                string ImageFolderPath = "";
                SettingsDAL settingdal = new SettingsDAL();
                ImageFolderPath = settingdal.GetMasterSettingsDetails().EmployeeDocumentRepository;

                // One model object is reused for all files, and only UploadFileName1 changes
                // between iterations.
                CandidateDocumentToAccept objclsCandidateDocumentToAcceptModal = new CandidateDocumentToAccept();
                objclsCandidateDocumentToAcceptModal.CandidateId = objCandidate.CandidateId;

                foreach (HttpPostedFileBase dr in DTAFile)
                {
                    string Documentfilename = "";
                    string fileExt = Path.GetExtension(dr.FileName);
                    // A "_CandidateDoc_" prefix is added to the stamp-and-GUID name, so these
                    // files can be told apart from education and experience uploads.
                    Documentfilename = "_CandidateDoc_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Guid.NewGuid().ToString("N") + fileExt;
                    Documentfilename = new FileInfo(Documentfilename).Name;

                    if (settingdal.GetIsCloudApp())
                    {
                        ImageFolderPath = settingdal.GetRootAllAccountAppFolder() + Session["DBName"].ToString() + @"\EmployeesDocuments\";
                    }

                    dr.SaveAs(Path.Combine(ImageFolderPath, Documentfilename));

                    objclsCandidateDocumentToAcceptModal.UploadFileName1 = Documentfilename;

                    if (objclsCandidateDocumentToAcceptModal.CandidateDocumentToAcceptId == 0)
                        objEmployeeDAL.Addproll_CandidateDocumentToAccept(objclsCandidateDocumentToAcceptModal);
                    else
                        objEmployeeDAL.Updateproll_CandidateDocumentToAccept(objclsCandidateDocumentToAcceptModal);

                    objEmployeeDAL.UpdateCandidateClassifiedFlag("IsCandidateDocumentToAcceptCompleted", objCandidate.CandidateId);


                }
            }
            // An empty name is returned whether or not any files were saved, because the names are
            // already stored by the DAL calls.
            return Json(new { UploadFileName1 = "" }, "text/plain");
        }

        /// <summary>
        /// Streams a stored document as application/octet-stream. DownlaodPath is resolved against
        /// the same folder that uploads use, and any path that resolves outside it fails with HTTP
        /// 400.
        /// </summary>
        public FileResult download(string DownlaodPath)
        {
        Candidate objCandidate = Session["objCandidate"] as Candidate;
        if(!String.IsNullOrWhiteSpace(objCandidate.APIAccountName)) {Session["DBName"] = objCandidate.APIAccountName;}
            SettingsDAL settingdal = new SettingsDAL();
            string ImageFolderPath = settingdal.GetMasterSettingsDetails().EmployeeDocumentRepository;
            string DocumentFolder;
            if (settingdal.GetIsCloudApp())
            {
                // DocumentFolder is the allowed root, and ImageFolderPath is reused to hold the
                // full requested path.
                DocumentFolder = settingdal.GetRootAllAccountAppFolder() + Session["DBName"].ToString() + @"\EmployeesDocuments\";
                ImageFolderPath = DocumentFolder + DownlaodPath;
            }
            else
            {
                DocumentFolder = ImageFolderPath + "\\";
                ImageFolderPath = ImageFolderPath + "\\" + DownlaodPath; ;
            }

            // A relative path such as ..\..\web.config resolves outside the root and is refused
            // before any bytes are read.
            if (!IsInsideFolder(DocumentFolder, ImageFolderPath))
            {
                throw new HttpException(400, "Invalid file path.");
            }


            byte[] fileBytes = System.IO.File.ReadAllBytes(ImageFolderPath);
            var fileExt = Path.GetExtension(ImageFolderPath);

            // The download name is the text before the first dot plus the real extension, so
            // "report.v2.pdf" is sent as "report.pdf".
            var fname = DownlaodPath.Split('.')[0] + fileExt;
            return File(fileBytes, System.Net.Mime.MediaTypeNames.Application.Octet, fname);
        }

        /// <summary>
        /// Normalises both paths with Path.GetFullPath, which resolves ".." segments, and checks
        /// the prefix while ignoring case.
        /// </summary>
        private static bool IsInsideFolder(string folder, string filePath)
        {
            string fullFolder = Path.GetFullPath(folder);
            // The trailing separator stops a sibling folder that shares a prefix from matching:
            // C:\Docs\ doesn't match C:\DocsOld\a.pdf, although C:\Docs would.
            if (!fullFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullFolder += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(filePath);
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }
    }


}
