/*
 * Serves the signed-in employee's self-service profile. It returns partial views for the profile
 * tabs and JSON endpoints that list, load, save and delete that employee's addresses, contacts,
 * important dates, dependents, medical, skill, language, past-experience and education records,
 * plus banking details and document files. The record actions take the employee id from the
 * ESSEmployee stored in Session["objESSEmployee"], not from the request, and each call creates its
 * own EmployeeDAL. Most record types follow the same cycle: an ...IndexAsyc action feeds a Kendo
 * grid, a ...Read action returns the add/edit form after an ownership check, a POST ...AddEdit
 * inserts when the id is 0 and updates otherwise, and a ...Delete action confirms ownership before
 * calling DeleteData. File download and upload use a documents folder under the application base
 * directory or, when settings report a cloud app, under a per-account folder from SettingsDAL.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace SmartOfficePayroll.Controllers
{
    /// <summary>
    /// Declares no fields, so actions share no state with each other. Each action depends only on
    /// what is already in Session and on the DAL objects it creates, and no call order is needed
    /// beyond the session already holding the employee.
    /// </summary>
    public class ProfileController : Controller
    {
        // GET: Profile
        public ActionResult Index()
        {
            // Returns the default partial view without a model; no employee data is loaded here.
            return PartialView();
        }
        public ActionResult contacts()
        {
            return PartialView("contacts");
        }
        public ActionResult Important()
        {
            // The 'as' cast gives null when the session holds no ESSEmployee. Because this action
            // has no try/catch, the dereference on the next line then surfaces as an unhandled
            // exception.
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            int EmployeeId = obj.EmployeeId;

            EmployeeDAL _objEmployeeDAL = new EmployeeDAL();
            // Loads the employee's single important-dates record, which is the same lookup that
            // ImportantDatesRead and ImportantDatesDelete use, and hands it to the "Important"
            // partial as its model.
            EmployeeImportantDates _objEmployee = _objEmployeeDAL.GetEmployeeImportantDates(EmployeeId);

            return PartialView("Important", _objEmployee);
        }
        public ActionResult EmployeeBanking()
        {
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            int EmployeeId = obj.EmployeeId;

            EmployeeDAL _objEmployeeDAL = new EmployeeDAL();
            // Loads one banking object for the session employee, and it becomes the model of the
            // banking partial.
            EmployeeBanking _objEmployee = _objEmployeeDAL.GetEmployeeBanking(EmployeeId);

            return PartialView("EmployeeBanking", _objEmployee);
        }
        /// <summary>
        /// Every valid post goes to Addproll_EmployeeBanking with no branch on a record id, so this
        /// action itself makes no distinction between creating and editing banking details. The
        /// employee id is again forced from the session.
        /// </summary>
        [HttpPost]
        public JsonResult EmployeeBankingAddEdit(EmployeeBanking objEmployeeBanking)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                    ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                    // The session value replaces any EmployeeId sent by the client, so the banking
                    // row is always saved under the signed-in employee.
                    objEmployeeBanking.EmployeeId = obj.EmployeeId;
                    objEmployeeDAL.Addproll_EmployeeBanking(objEmployeeBanking);
                    return Json(new { success = true, result = "Employee Banking information updated successfully." });
                }
                else
                {
                    // Flattens every validation error into one string. For example, two errors
                    // "Bank is required" and "Account number too long" come back as those two
                    // messages separated by Environment.NewLine, with success false.
                    string messages = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, result = messages });
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the DAL, is returned as a normal JSON body
                // with success false and the exception text, not as an HTTP error status.
                return Json(new { success = false, result = ex.Message });
            }
        }
       
        /// <summary>
        /// This tab action and the ones below it only return their named partial view with no
        /// model.
        /// </summary>
        public ActionResult Dependents()
        {
            return PartialView("Dependents");
        }
        public ActionResult Medical()
        {
            return PartialView("Medical");
        }
        public ActionResult Skills()
        {
            return PartialView("Skills");
        }
        public ActionResult language()
        {
            return PartialView("language");
        }
        public ActionResult PastExp()
        {
            return PartialView("PastExp");
        }
        public ActionResult Education()
        {
            return PartialView("Education");
        }
      
        
        public ActionResult Address()
        {
            // The action is named Address but renders the view named "Addresspage".
            return PartialView("Addresspage");
        }
               

        // ================= Address =====================
        public ActionResult IndexAsyc()
        {
            // Builds the address grid's data. The full list for the session employee is wrapped in
            // a Kendo DataSourceResult whose Total is simply the list count, so every row is sent
            // in one response with no server-side paging, sorting or filtering. An empty list
            // gives Data [] and Total 0. AllowGet is required because MVC rejects JSON results for
            // GET requests by default.
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            int EmployeeId = obj.EmployeeId;

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            List<EmployeeAddress> objEmployeeAddress = objEmployeeDAL.GetEmployeeAddress(EmployeeId);
            return Json(new DataSourceResult()
            {
                Data = objEmployeeAddress,
                Total = objEmployeeAddress.Count
            }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// EmployeeAddressId defaults to 0 when the request omits it, and 0 means a new address. In
        /// that case the ownership test is skipped and whatever GetEmployeeAddressData returns for
        /// 0 becomes the form model.
        /// </summary>
        public ActionResult Read(int EmployeeAddressId = 0)
        {
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            EmployeeAddress objEmployeeAddress = objEmployeeDAL.GetEmployeeAddressData(EmployeeAddressId);
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            // For a non-zero id, the loaded record must belong to the session employee, or the
            // action returns 404 instead of the form. For example, requesting address 57 that is
            // stored under employee 9 while signed in as employee 4 gives HttpNotFound.
            if (EmployeeAddressId != 0 && objEmployeeAddress.EmployeeId != obj.EmployeeId)
                return HttpNotFound();
            return PartialView("AddEditEmployeeAddress", objEmployeeAddress);
        }
        [HttpPost]
        public JsonResult AddEdit(EmployeeAddress objEmployeeAddress)
        {
            try
            {
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                // The session id is assigned before validation and saving, so a posted EmployeeId
                // never decides whose record is written.
                objEmployeeAddress.EmployeeId = obj.EmployeeId;

                EmployeeDAL objEmployeeDAL = new EmployeeDAL();

                if (ModelState.IsValid)
                {
                    // The key decides the operation: EmployeeAddressId 0 calls
                    // Addproll_EmployeeAddress to insert, and any other value calls
                    // Updateproll_EmployeeAddress for that id.
                    if (objEmployeeAddress.EmployeeAddressId == 0)
                        objEmployeeDAL.Addproll_EmployeeAddress(objEmployeeAddress);
                    else
                        objEmployeeDAL.Updateproll_EmployeeAddress(objEmployeeAddress);

                    // On success, result carries the URL of Profile/Index produced by Url.Action
                    // rather than a message.
                    return Json(new { success = true, result = Url.Action("Index", "Profile") });
                }
                else
                {
                    string messages = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, result = messages });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message });
            }
        }

        /// <summary>
        /// The result allows GET, so this can be called with a plain GET request. The record is
        /// loaded first and its EmployeeId is compared with the session employee's. On a mismatch
        /// the call answers "Record not found." and deletes nothing.
        /// </summary>
        public JsonResult Delete(int EmployeeAddressId = 0)
        {
            try
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                EmployeeAddress objEmployeeAddress = objEmployeeDAL.GetEmployeeAddressData(EmployeeAddressId);
                if (objEmployeeAddress.EmployeeId != obj.EmployeeId)
                    return Json(new { success = false, result = "Record not found." }, JsonRequestBehavior.AllowGet);
                // Deletes through the generic DeleteData call, passing the table name, key column
                // and id as text. For example, id 12 becomes DeleteData("EmployeeAddress",
                // "EmployeeAddressId", "12").
                objEmployeeDAL.DeleteData("EmployeeAddress", "EmployeeAddressId", EmployeeAddressId.ToString());
                return Json(new { success = true, result = "EmployeeAddress Deleted Successfully." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Exceptions from the lookup, the session cast or the delete all come back as
                // success false with the exception message.
                return Json(new { success = false, result = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        // ================= Contacts =====================
        public ActionResult contactsIndexAsyc()
        {
            // Contacts follow the address cycle. This returns every EmployeeContact of the session
            // employee as one DataSourceResult, with Total equal to the list count.
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            int EmployeeId = obj.EmployeeId;

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            List<EmployeeContact> objEmployeeContact = objEmployeeDAL.GetEmployeeContact(EmployeeId);
            return Json(new DataSourceResult()
            {
                Data = objEmployeeContact,
                Total = objEmployeeContact.Count
            }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Id 0 is treated as a new contact and skips the owner check. A non-zero id that belongs
        /// to another employee returns 404 instead of the contactsAddEdit form.
        /// </summary>
        public ActionResult contactsRead(int EmployeeContactId = 0)
        {
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            EmployeeContact objEmployeeContact = objEmployeeDAL.GetEmployeeContactData(EmployeeContactId);
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            if (EmployeeContactId != 0 && objEmployeeContact.EmployeeId != obj.EmployeeId)
                return HttpNotFound();
            return PartialView("contactsAddEdit", objEmployeeContact);
        }
        /// <summary>
        /// Streams a stored document back to the browser. The folder is chosen from the cloud
        /// setting, the requested relative path is appended, and the file is sent only if the
        /// result stays inside that folder and exists. Otherwise the response is a JSON failure.
        /// </summary>
        public ActionResult download(string DownlaodPath)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            bool isCloud = objSettingsDAL.GetIsCloudApp();

            // The non-cloud location is the EmployeesDocuments folder directly under the
            // application's base directory.
            string documentsFolder = AppDomain.CurrentDomain.BaseDirectory + "EmployeesDocuments/";
            if (isCloud)
            {
                // In cloud mode the folder is the shared root plus Session["DBName"] plus
                // "/EmployeesDocuments/". A missing DBName becomes an empty string through ?. and
                // concatenation, which leaves root + "/EmployeesDocuments/".
                documentsFolder = objSettingsDAL.GetRootAllAccountAppFolder()
                                    + (Session["DBName"]?.ToString())
                                    + "/EmployeesDocuments/";
            }
            // DownlaodPath is appended unchanged and may contain separators or "..". The
            // containment check below resolves the combined path before anything is read.
            string filePath = documentsFolder + DownlaodPath;

            // Both conditions must hold. A path that leaves the folder, or a file that does not
            // exist, gets the same "No attachment exists." JSON with success false, not a 404.
            if (IsWithinFolder(documentsFolder, filePath) && System.IO.File.Exists(filePath))
            {
                // The whole file is read into memory before the response is built.
                byte[] fileBytes = System.IO.File.ReadAllBytes(filePath);
                string FileExt = System.IO.Path.GetExtension(filePath);
                // The download name is the text before the first dot of DownlaodPath plus the real
                // extension. For example, "scan.final.pdf" becomes "scan" + ".pdf" = "scan.pdf",
                // and a name with no dot keeps its whole text with an empty extension.
                string fileName = DownlaodPath.Split('.')[0] + FileExt;
                // The octet-stream content type, together with the file name, makes the browser
                // treat the response as a download rather than display it.
                return File(fileBytes, System.Net.Mime.MediaTypeNames.Application.Octet, fileName);
            }

            return Json(new { success = false, result = "No attachment exists." }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Decides containment on resolved paths. Both paths go through Path.GetFullPath, which
        /// collapses ".." segments and normalizes separators, and the file's full path must then
        /// start with the folder's full path. For example, a request of "../Web.config" resolves to
        /// the parent of EmployeesDocuments, fails the prefix test and returns false.
        /// </summary>
        private static bool IsWithinFolder(string folder, string filePath)
        {
            try
            {
                string fullFolder = Path.GetFullPath(folder);
                // Appending a separator when the folder lacks one stops sibling folders from
                // matching on a shared prefix. "C:\Docs\" does not prefix "C:\Docs2\a.pdf",
                // whereas "C:\Docs" would.
                if (!fullFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    fullFolder += Path.DirectorySeparatorChar;
                // The comparison is ordinal and ignores case, matching the case-insensitive file
                // names of Windows file systems.
                return Path.GetFullPath(filePath).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Any exception while resolving either path, such as invalid characters or an
                // over-long path, counts as outside the folder.
                return false;
            }
        }
        [HttpPost]
        public JsonResult contactsAddEdit(EmployeeContact objEmployeeContact)
        {
            try
            {
                // As with addresses, the contact is always saved under the session employee,
                // whatever EmployeeId the form posted.
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                objEmployeeContact.EmployeeId = obj.EmployeeId;

                EmployeeDAL objEmployeeDAL = new EmployeeDAL();

                if (ModelState.IsValid)
                {
                    // EmployeeContactId 0 inserts through Addproll_EmployeeContact; any other id
                    // updates through Updateproll_EmployeeContact.
                    if (objEmployeeContact.EmployeeContactId == 0)
                        objEmployeeDAL.Addproll_EmployeeContact(objEmployeeContact);
                    else
                        objEmployeeDAL.Updateproll_EmployeeContact(objEmployeeContact);

                    return Json(new { success = true, result = Url.Action("Index", "Profile") });
                }
                else
                {
                    string messages = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, result = messages });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message });
            }
        }
        /// <summary>
        /// Same ownership rule as address deletion: the contact is loaded by id, a different owner
        /// yields "Record not found.", and only then is the EmployeeContact row removed through
        /// DeleteData.
        /// </summary>
        public JsonResult contactsDelete(int EmployeeContactId = 0)
        {
            try
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                EmployeeContact objEmployeeContact = objEmployeeDAL.GetEmployeeContactData(EmployeeContactId);
                if (objEmployeeContact.EmployeeId != obj.EmployeeId)
                    return Json(new { success = false, result = "Record not found." }, JsonRequestBehavior.AllowGet);
                objEmployeeDAL.DeleteData("EmployeeContact", "EmployeeContactId", EmployeeContactId.ToString());
                return Json(new { success = true, result = "EmployeeContact Deleted Successfully." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        // ================= Employee Important Dates =====================
        public ActionResult ImportantDatesRead()
        {
            // Loads the same single record as Important, but returns it through View rather than
            // PartialView, so the result is rendered as a full view.
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            int EmployeeId = obj.EmployeeId;

            EmployeeDAL _objEmployeeDAL = new EmployeeDAL();
            EmployeeImportantDates _objEmployee = _objEmployeeDAL.GetEmployeeImportantDates(EmployeeId);

            return View(_objEmployee);
        }
        [HttpPost]
        public JsonResult ImportantDatesAddEdit(EmployeeImportantDates objEmployeeImportantDates)
        {
            try
            {
                // Important dates are one record per employee as read here, but saving still
                // branches on the posted key. EmployeeImportantDatesId 0 inserts, anything else
                // updates, always under the session employee.
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                objEmployeeImportantDates.EmployeeId = obj.EmployeeId;

                EmployeeDAL objEmployeeDAL = new EmployeeDAL();

                if (ModelState.IsValid)
                {
                    if (objEmployeeImportantDates.EmployeeImportantDatesId == 0)
                        objEmployeeDAL.Addproll_EmployeeImportantDates(objEmployeeImportantDates);
                    else
                        objEmployeeDAL.Updateproll_EmployeeImportantDates(objEmployeeImportantDates);

                    return Json(new { success = true, result = Url.Action("Index", "Profile") });
                }
                else
                {
                    string messages = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, result = messages });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message });
            }
        }
        /// <summary>
        /// Ownership is checked differently from the other deletes. Instead of loading by the
        /// requested id, this loads the session employee's own important-dates record and requires
        /// its id to equal the requested one. For example, if the employee's record id is 5, a
        /// request for 6 answers "Record not found." and deletes nothing.
        /// </summary>
        public JsonResult ImportantDatesDelete(int EmployeeImportantDatesId = 0)
        {
            try
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                EmployeeImportantDates objEmployeeImportantDates = objEmployeeDAL.GetEmployeeImportantDates(obj.EmployeeId);
                if (objEmployeeImportantDates.EmployeeImportantDatesId != EmployeeImportantDatesId)
                    return Json(new { success = false, result = "Record not found." }, JsonRequestBehavior.AllowGet);
                // Only after the ids match is the EmployeeImportantDates row with that id deleted
                // through DeleteData.
                objEmployeeDAL.DeleteData("EmployeeImportantDates", "EmployeeImportantDatesId", EmployeeImportantDatesId.ToString());
                return Json(new { success = true, result = "Employee Important Dates Deleted Successfully." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        // ================= Employee Dependents =====================
        public ActionResult EmployeeDependentsIndexAsyc()
        {
            // Dependents use the same grid feed. Every EmployeeDependents row of the session
            // employee is returned in one DataSourceResult with Total set to the list count.
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            int EmployeeId = obj.EmployeeId;

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            List<EmployeeDependents> objEmployeeDependents = objEmployeeDAL.GetEmployeeDependents(EmployeeId);
            return Json(new DataSourceResult()
            {
                Data = objEmployeeDependents,
                Total = objEmployeeDependents.Count
            }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Id 0 opens the add form without an owner check. A non-zero id owned by someone else
        /// returns 404.
        /// </summary>
        public ActionResult EmployeeDependentsRead(int EmployeeDependentsId = 0)
        {
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            EmployeeDependents objEmployeeDependents = objEmployeeDAL.GetEmployeeDependentsData(EmployeeDependentsId);
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            if (EmployeeDependentsId != 0 && objEmployeeDependents.EmployeeId != obj.EmployeeId)
                return HttpNotFound();
            return PartialView("EmployeeDependentsAddEdit", objEmployeeDependents);
        }
        [HttpPost]
        public JsonResult EmployeeDependentsAddEdit(EmployeeDependents objEmployeeDependents)
        {
            try
            {
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                // The session employee id overrides the posted one, and the dependent's own id
                // then chooses between Addproll_EmployeeDependents (0) and
                // Updateproll_EmployeeDependents.
                objEmployeeDependents.EmployeeId = obj.EmployeeId;

                EmployeeDAL objEmployeeDAL = new EmployeeDAL();

                if (ModelState.IsValid)
                {
                    if (objEmployeeDependents.EmployeeDependentsId == 0)
                        objEmployeeDAL.Addproll_EmployeeDependents(objEmployeeDependents);
                    else
                        objEmployeeDAL.Updateproll_EmployeeDependents(objEmployeeDependents);

                    return Json(new { success = true, result = Url.Action("Index", "Profile") });
                }
                else
                {
                    string messages = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, result = messages });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message });
            }
        }
        /// <summary>
        /// Loads the dependent by id, refuses with "Record not found." when its EmployeeId differs
        /// from the session employee's, and otherwise deletes from EmployeeDependents by
        /// EmployeeDependentsId.
        /// </summary>
        public JsonResult EmployeeDependentsDelete(int EmployeeDependentsId = 0)
        {
            try
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                EmployeeDependents objEmployeeDependents = objEmployeeDAL.GetEmployeeDependentsData(EmployeeDependentsId);
                if (objEmployeeDependents.EmployeeId != obj.EmployeeId)
                    return Json(new { success = false, result = "Record not found." }, JsonRequestBehavior.AllowGet);
                objEmployeeDAL.DeleteData("EmployeeDependents", "EmployeeDependentsId", EmployeeDependentsId.ToString());
                return Json(new { success = true, result = "EmployeeContact Deleted Successfully." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        // ================= Employee Medical =====================
        public ActionResult EmployeeMedicalIndexAsyc()
        {
            // Medical records follow the same cycle. This returns all of the session employee's
            // EmployeeMedical rows at once, counted into Total.
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            int EmployeeId = obj.EmployeeId;

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            List<EmployeeMedical> objEmployeeMedical = objEmployeeDAL.GetEmployeeMedical(EmployeeId);
            return Json(new DataSourceResult()
            {
                Data = objEmployeeMedical,
                Total = objEmployeeMedical.Count
            }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Id 0 yields the blank add form. A foreign non-zero id yields 404 rather than the
        /// EmployeeMedicalAddEdit view.
        /// </summary>
        public ActionResult EmployeeMedicalRead(int EmployeeMedicalId = 0)
        {
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            EmployeeMedical objEmployeeMedical = objEmployeeDAL.GetEmployeeMedicalData(EmployeeMedicalId);
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            if (EmployeeMedicalId != 0 && objEmployeeMedical.EmployeeId != obj.EmployeeId)
                return HttpNotFound();
            return PartialView("EmployeeMedicalAddEdit", objEmployeeMedical);
        }
        [HttpPost]
        public JsonResult EmployeeMedicalAddEdit(EmployeeMedical objEmployeeMedical)
        {
            try
            {
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                // The owner comes from the session. EmployeeMedicalId 0 inserts, and any other
                // value updates that record.
                objEmployeeMedical.EmployeeId = obj.EmployeeId;

                EmployeeDAL objEmployeeDAL = new EmployeeDAL();

                if (ModelState.IsValid)
                {
                    if (objEmployeeMedical.EmployeeMedicalId == 0)
                        objEmployeeDAL.Addproll_EmployeeMedical(objEmployeeMedical);
                    else
                        objEmployeeDAL.Updateproll_EmployeeMedical(objEmployeeMedical);

                    return Json(new { success = true, result = Url.Action("Index", "Profile") });
                }
                else
                {
                    string messages = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, result = messages });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message });
            }
        }
        /// <summary>
        /// The owner check runs before DeleteData on the EmployeeMedical table, so only the session
        /// employee's own medical rows can be removed.
        /// </summary>
        public JsonResult EmployeeMedicalDelete(int EmployeeMedicalId = 0)
        {
            try
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                EmployeeMedical objEmployeeMedical = objEmployeeDAL.GetEmployeeMedicalData(EmployeeMedicalId);
                if (objEmployeeMedical.EmployeeId != obj.EmployeeId)
                    return Json(new { success = false, result = "Record not found." }, JsonRequestBehavior.AllowGet);
                objEmployeeDAL.DeleteData("EmployeeMedical", "EmployeeMedicalId", EmployeeMedicalId.ToString());
                return Json(new { success = true, result = "EmployeeMedical Deleted Successfully." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        // ================= Employee Skills =====================
        public ActionResult EmployeeSkillsIndexAsyc()
        {
            // Skills grid feed: all of the employee's EmployeeSkills rows in one DataSourceResult,
            // with Total equal to their count.
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            int EmployeeId = obj.EmployeeId;

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            List<EmployeeSkills> objEmployeeSkills = objEmployeeDAL.GetEmployeeSkills(EmployeeId);
            return Json(new DataSourceResult()
            {
                Data = objEmployeeSkills,
                Total = objEmployeeSkills.Count
            }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Same read rule: 0 skips the owner check, and a non-zero id owned by another employee
        /// returns 404.
        /// </summary>
        public ActionResult EmployeeSkillsRead(int EmployeeSkillsId = 0)
        {
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            EmployeeSkills objEmployeeSkills = objEmployeeDAL.GetEmployeeSkillsData(EmployeeSkillsId);
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            if (EmployeeSkillsId != 0 && objEmployeeSkills.EmployeeId != obj.EmployeeId)
                return HttpNotFound();
            return PartialView("EmployeeSkillsAddEdit", objEmployeeSkills);
        }
        [HttpPost]
        public JsonResult EmployeeSkillsAddEdit(EmployeeSkills objEmployeeSkills)
        {
            try
            {
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                // Saved under the session employee. EmployeeSkillsId 0 means insert, anything else
                // means update.
                objEmployeeSkills.EmployeeId = obj.EmployeeId;

                EmployeeDAL objEmployeeDAL = new EmployeeDAL();

                if (ModelState.IsValid)
                {
                    if (objEmployeeSkills.EmployeeSkillsId == 0)
                        objEmployeeDAL.Addproll_EmployeeSkills(objEmployeeSkills);
                    else
                        objEmployeeDAL.Updateproll_EmployeeSkills(objEmployeeSkills);

                    return Json(new { success = true, result = Url.Action("Index", "Profile") });
                }
                else
                {
                    string messages = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, result = messages });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message });
            }
        }
        /// <summary>
        /// Deletes from EmployeeSkills by EmployeeSkillsId only after confirming the loaded record
        /// belongs to the session employee.
        /// </summary>
        public JsonResult EmployeeSkillsDelete(int EmployeeSkillsId = 0)
        {
            try
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                EmployeeSkills objEmployeeSkills = objEmployeeDAL.GetEmployeeSkillsData(EmployeeSkillsId);
                if (objEmployeeSkills.EmployeeId != obj.EmployeeId)
                    return Json(new { success = false, result = "Record not found." }, JsonRequestBehavior.AllowGet);
                objEmployeeDAL.DeleteData("EmployeeSkills", "EmployeeSkillsId", EmployeeSkillsId.ToString());
                return Json(new { success = true, result = "Employee Skills Deleted Successfully." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        // ================= Employee Languages =====================
        public ActionResult EmployeeLangugaeIndexAsyc()
        {
            // Language grid feed. The EmployeeLangugae type and DAL calls are spelled this way
            // throughout, and the delete passes the same spelling as the table name.
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            int EmployeeId = obj.EmployeeId;

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            List<EmployeeLangugae> objEmployeeLangugae = objEmployeeDAL.GetEmployeeLangugae(EmployeeId);
            return Json(new DataSourceResult()
            {
                Data = objEmployeeLangugae,
                Total = objEmployeeLangugae.Count
            }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Same read rule as the other record types: id 0 opens the add form, and a non-zero id
        /// owned by another employee returns 404.
        /// </summary>
        public ActionResult EmployeeLangugaeRead(int EmployeeLangugaeId = 0)
        {
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            EmployeeLangugae objEmployeeLangugae = objEmployeeDAL.GetEmployeeLangugaeData(EmployeeLangugaeId);
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            if (EmployeeLangugaeId != 0 && objEmployeeLangugae.EmployeeId != obj.EmployeeId)
                return HttpNotFound();
            return PartialView("EmployeeLangugaeAddEdit", objEmployeeLangugae);
        }
        [HttpPost]
        public JsonResult EmployeeLangugaeAddEdit(EmployeeLangugae objEmployeeLangugae)
        {
            try
            {
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                // Saved under the session employee, with EmployeeLangugaeId 0 choosing insert and
                // any other value choosing update.
                objEmployeeLangugae.EmployeeId = obj.EmployeeId;

                EmployeeDAL objEmployeeDAL = new EmployeeDAL();

                if (ModelState.IsValid)
                {
                    if (objEmployeeLangugae.EmployeeLangugaeId == 0)
                        objEmployeeDAL.Addproll_EmployeeLangugae(objEmployeeLangugae);
                    else
                        objEmployeeDAL.Updateproll_EmployeeLangugae(objEmployeeLangugae);

                    return Json(new { success = true, result = Url.Action("Index", "Profile") });
                }
                else
                {
                    string messages = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, result = messages });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message });
            }
        }
        /// <summary>
        /// The owner check precedes DeleteData on the EmployeeLangugae table. A record owned by
        /// another employee is reported as not found.
        /// </summary>
        public JsonResult EmployeeLangugaeDelete(int EmployeeLangugaeId = 0)
        {
            try
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                EmployeeLangugae objEmployeeLangugae = objEmployeeDAL.GetEmployeeLangugaeData(EmployeeLangugaeId);
                if (objEmployeeLangugae.EmployeeId != obj.EmployeeId)
                    return Json(new { success = false, result = "Record not found." }, JsonRequestBehavior.AllowGet);
                objEmployeeDAL.DeleteData("EmployeeLangugae", "EmployeeLangugaeId", EmployeeLangugaeId.ToString());
                return Json(new { success = true, result = "Employee Skills Deleted Successfully." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        // ================= Employee Past Experience =====================
        public ActionResult EmployeePastExperienceIndexAsyc()
        {
            // Past-experience grid feed: every EmployeePastExperience row of the session employee,
            // sent at once with Total set to their count.
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            int EmployeeId = obj.EmployeeId;

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            List<EmployeePastExperience> objEmployeePastExperience = objEmployeeDAL.GetEmployeePastExperience(EmployeeId);
            return Json(new DataSourceResult()
            {
                Data = objEmployeePastExperience,
                Total = objEmployeePastExperience.Count
            }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Id 0 skips the owner check for a new entry. A non-zero id from another employee gives
        /// 404.
        /// </summary>
        public ActionResult EmployeePastExperienceRead(int EmployeePastExperienceId = 0)
        {
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            EmployeePastExperience objEmployeePastExperience = objEmployeeDAL.GetEmployeePastExperienceData(EmployeePastExperienceId);
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            if (EmployeePastExperienceId != 0 && objEmployeePastExperience.EmployeeId != obj.EmployeeId)
                return HttpNotFound();
            return PartialView("EmployeePastExperienceAddEdit", objEmployeePastExperience);
        }
        [HttpPost]
        public JsonResult EmployeePastExperienceAddEdit(EmployeePastExperience objEmployeePastExperience)
        {
            try
            {
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                // The owner is forced from the session. EmployeePastExperienceId 0 inserts, and
                // any other value updates.
                objEmployeePastExperience.EmployeeId = obj.EmployeeId;

                EmployeeDAL objEmployeeDAL = new EmployeeDAL();

                if (ModelState.IsValid)
                {
                    if (objEmployeePastExperience.EmployeePastExperienceId == 0)
                        objEmployeeDAL.Addproll_EmployeePastExperience(objEmployeePastExperience);
                    else
                        objEmployeeDAL.Updateproll_EmployeePastExperience(objEmployeePastExperience);

                    return Json(new { success = true, result = Url.Action("Index", "Profile") });
                }
                else
                {
                    string messages = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, result = messages });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message });
            }
        }
        /// <summary>
        /// Deletes from EmployeePastExperience only after the loaded row's EmployeeId matches the
        /// session employee.
        /// </summary>
        public JsonResult EmployeePastExperienceDelete(int EmployeePastExperienceId = 0)
        {
            try
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                EmployeePastExperience objEmployeePastExperience = objEmployeeDAL.GetEmployeePastExperienceData(EmployeePastExperienceId);
                if (objEmployeePastExperience.EmployeeId != obj.EmployeeId)
                    return Json(new { success = false, result = "Record not found." }, JsonRequestBehavior.AllowGet);
                objEmployeeDAL.DeleteData("EmployeePastExperience", "EmployeePastExperienceId", EmployeePastExperienceId.ToString());
                return Json(new { success = true, result = "Employee Skills Deleted Successfully." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }


        // ========================for File Upload==============
        public string SaveLeaveRequestAttachment(IEnumerable<HttpPostedFileBase> files, string APIAccountName)
        {
            // Saves at most one uploaded file and returns its new stored name. An empty string
            // means nothing was written: this happens for null files, an empty sequence, a blocked
            // extension or, in cloud mode, a rejected account name. Only the first element of
            // files is looked at.
            string fileName = "";
            if (files != null)
            {
                var file = files.FirstOrDefault();
                if (file != null)
                {
                    string FileExt = System.IO.Path.GetExtension(file.FileName);
                    // The extension is screened before any name or path is built, so a blocked
                    // type returns "" without touching the disk.
                    if (IsServerExecutableExtension(FileExt))
                        return "";
                    // The stored name is a 14-digit local timestamp in yyyyMMddHHmmss form, an
                    // underscore, a 32-hex-digit GUID without hyphens, and the original extension.
                    // For example, "cv.PDF" becomes "<timestamp>_<32 hex>.PDF", keeping the
                    // extension's case and dropping the client's base name entirely.
                    fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Guid.NewGuid().ToString("N") + FileExt;
                    // Path.GetExtension returns only the text after the last dot, so the generated
                    // name has no directory part. Taking FileInfo(...).Name still keeps only the
                    // final path segment.
                    fileName = new FileInfo(fileName).Name;
                    // The local folder is written with backslashes, whereas download builds its
                    // paths with forward slashes.
                    string path = AppDomain.CurrentDomain.BaseDirectory + "EmployeesDocuments\\";

                    SettingsDAL objSettingsDAL = new SettingsDAL();
                    bool isCloud = objSettingsDAL.GetIsCloudApp();
                    if (isCloud)
                    {
                        // The account name must be non-empty, contain no directory part (it must
                        // equal its own Path.GetFileName), and not consist only of dots and
                        // spaces. For example, "acme" passes, while "..\acme", ".." and " . " all
                        // cause "" to be returned without saving.
                        if (string.IsNullOrEmpty(APIAccountName) || APIAccountName != Path.GetFileName(APIAccountName) || APIAccountName.Trim('.', ' ').Length == 0)
                            return "";
                        // The cloud upload folder is built from the APIAccountName argument,
                        // whereas download builds its cloud folder from Session["DBName"].
                        path = objSettingsDAL.GetRootAllAccountAppFolder() + APIAccountName + "\\EmployeesDocuments\\";
                    }
                    // There is no try/catch here, so a failure to write, such as a missing folder,
                    // propagates to the caller as an exception.
                    file.SaveAs(path + fileName);
                }
            }
            return fileName;
        }

        /// <summary>
        /// Normalizes the extension before matching it against the blocked list. Null becomes "",
        /// any text from the first ':' on is dropped, whitespace is trimmed, trailing dots and
        /// spaces are stripped, and the result is lower-cased. For example, ".ASPX. " becomes
        /// ".aspx" and is blocked, ".asp:x" is checked as ".asp", ".pdf" is allowed, and an empty
        /// extension is allowed. Matching is on the exact string, so ".aspxx" is not blocked.
        /// </summary>
        private static bool IsServerExecutableExtension(string extension)
        {
            string ext = (extension ?? "").Split(':')[0].Trim().TrimEnd('.', ' ').ToLowerInvariant();
            string[] blocked = { ".aspx", ".asp", ".ascx", ".ashx", ".asmx", ".asax", ".axd", ".cshtml", ".vbhtml", ".master", ".svc", ".config", ".cer", ".asa", ".shtml", ".shtm", ".stm", ".soap", ".rem", ".php", ".exe", ".dll", ".bat", ".cmd", ".ps1", ".vbs" };
            return blocked.Contains(ext);
        }

        public ActionResult Async_EmployeePastExperienceRemove(string[] fileNames)
        {
            if (fileNames != null)
            {
                foreach (var fullName in fileNames)
                {
                    var fileName = Path.GetFileName(fullName);
                    var physicalPath = Path.Combine(Server.MapPath("~/EmployeesDocuments"), fileName);
                    if (System.IO.File.Exists(physicalPath))
                    {
                    }
                }
            }

            return Content("");
        }

        // ================= Employee Education =====================
        public ActionResult EmployeeEducationIndexAsyc()
        {
            // Education grid feed: all of the session employee's EmployeeEducation rows in one
            // DataSourceResult, with Total equal to the list count.
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            int EmployeeId = obj.EmployeeId;

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            List<EmployeeEducation> objEmployeeEducation = objEmployeeDAL.GetEmployeeEducation(EmployeeId);
            return Json(new DataSourceResult()
            {
                Data = objEmployeeEducation,
                Total = objEmployeeEducation.Count
            }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Id 0 opens the add form with no owner check. A non-zero id owned by another employee
        /// returns 404.
        /// </summary>
        public ActionResult EmployeeEducationRead(int EmployeeEducationId = 0)
        {
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            EmployeeEducation objEmployeeEducation = objEmployeeDAL.GetEmployeeEducationData(EmployeeEducationId);
            ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
            if (EmployeeEducationId != 0 && objEmployeeEducation.EmployeeId != obj.EmployeeId)
                return HttpNotFound();
            return PartialView("EmployeeEducationAddEdit", objEmployeeEducation);
        }
        [HttpPost]
        public JsonResult EmployeeEducationAddEdit(EmployeeEducation objEmployeeEducation)
        {
            try
            {
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                // Saved under the session employee. EmployeeEducationId 0 inserts through
                // Addproll_EmployeeEducation; otherwise Updateproll_EmployeeEducation runs.
                objEmployeeEducation.EmployeeId = obj.EmployeeId;

                EmployeeDAL objEmployeeDAL = new EmployeeDAL();

                if (ModelState.IsValid)
                {
                    if (objEmployeeEducation.EmployeeEducationId == 0)
                        objEmployeeDAL.Addproll_EmployeeEducation(objEmployeeEducation);
                    else
                        objEmployeeDAL.Updateproll_EmployeeEducation(objEmployeeEducation);

                    return Json(new { success = true, result = Url.Action("Index", "Profile") });
                }
                else
                {
                    string messages = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, result = messages });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message });
            }
        }
        /// <summary>
        /// The loaded education record must belong to the session employee before DeleteData
        /// removes it from EmployeeEducation. Otherwise the call answers "Record not found."
        /// </summary>
        public JsonResult EmployeeEducationDelete(int EmployeeEducationId = 0)
        {
            try
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                ESSEmployee obj = (Session["objESSEmployee"] as ESSEmployee);
                EmployeeEducation objEmployeeEducation = objEmployeeDAL.GetEmployeeEducationData(EmployeeEducationId);
                if (objEmployeeEducation.EmployeeId != obj.EmployeeId)
                    return Json(new { success = false, result = "Record not found." }, JsonRequestBehavior.AllowGet);
                objEmployeeDAL.DeleteData("EmployeeEducation", "EmployeeEducationId", EmployeeEducationId.ToString());
                return Json(new { success = true, result = "Employee Skills Deleted Successfully." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = false, result = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
               
        
        [HttpPost]
        public string UploadDocFile(HttpPostedFileBase File)
        {
            return "";
        }
       



    }
}
