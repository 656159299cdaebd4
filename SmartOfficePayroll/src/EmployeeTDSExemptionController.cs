/*
 * Serves the employee self-service income-tax declaration screens: it renders the declaration and
 * proof-upload views, returns grid and form data as JSON, and saves exemption, HRA rent,
 * previous-employment, other-income and house-property entries. Every action that touches employee
 * data takes the employee id from the ESS employee object in session and overwrites any posted id,
 * so a signed-in session is a precondition. Every write first asks EmployeeTDSExemptionManagement
 * whether the declaration is locked for that employee and financial year, and returns a failure
 * JSON if it is. Edits and deletes of exemption rows also confirm that the row id appears in that
 * employee's list for the year. Uploaded proofs must be PDFs and are stored in an
 * EmployeesDocuments folder whose root depends on cloud mode. Several files sent together are
 * merged into one, and the finance manager is mailed when an address is on record.
 */
using ralroNor;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.UI;
using Microsoft.Reporting.WebForms;
using TorroTec.DataAccessLayer;
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;

namespace SmartOfficePayroll.Controllers
{
    /// <summary>
    /// Holds no fields; each action creates its own DAL and management objects, so nothing is
    /// shared between requests except the session values they read.
    /// </summary>
    public class EmployeeTDSExemptionController : Controller
    {
        // GET: EmployeeTDSExemption
        public ActionResult EmployeeITDeclaration()
        {
            int EmployeeId = 0;
            // The id comes only from the session. If no ESS employee is stored, the as-cast yields
            // null and the property access throws before the view is built.
            EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
            
            //Financial Year Dropdown
            ListDAL objListDAL = new ListDAL();
            // Fills the financial year dropdown from the shared list lookup, passing only the list
            // name.
            ViewBag.FinancialYearList = objListDAL.GetSelectList("FinancialYear", "", "", "");

            //Get Employee Details
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            // Looks up the session employee's record to fill the read-only header fields of the
            // declaration view.
            ralroNor.ClassObj.Employee objEmployee = objEmployeeDAL.GetEmployeeDetails(EmployeeId);

            ViewBag.EmployeeId = objEmployee.EmployeeId;
            ViewBag.EmployeeCode = objEmployee.EmployeeCode;
            ViewBag.EmployeeName = objEmployee.EmployeeName;
            // Shows the joining date in day-month-year form with a short month name, for example
            // 05-Jan-2021.
            ViewBag.DOJ = Convert.ToDateTime(objEmployee.DOJ).ToString("dd-MMM-yyyy");
            // Preselects the current calendar year. With the April-to-March mapping in
            // SubmitEmployeeHRADeclaration_Click, a request made in January of year Y preselects
            // the year covering Apr-Y to Mar-(Y+1).
            ViewBag.FinancialYear = DateTime.Now.Year.ToString();
            return PartialView();
        }

        public ActionResult UploadProof(int EmployeeId, int TDSExemptionId, int FinancialYear, string TDSExemptionName)
        {
            // The posted EmployeeId is replaced by the session id, so both the lock check and the
            // form refer to the signed-in employee.
            EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
            EmployeeTDSExemptionManagement EmployeeTDSExemption = new EmployeeTDSExemptionManagement();
            // A locked year gets the LockITDeclaration partial instead of the upload form, so no
            // upload can start.
            if (EmployeeTDSExemption.IsITDeclarationLocked(Convert.ToInt32(EmployeeId), Convert.ToInt32(FinancialYear)) == true)
            {
                return PartialView("LockITDeclaration");
            }

            // Passes the exemption, year and display name into the upload partial for that form to
            // use.
            ViewBag.EmployeeId = EmployeeId;
            ViewBag.TDSExemptionId = TDSExemptionId;
            ViewBag.FinancialYear = FinancialYear;
            ViewBag.TDSExemptionName = TDSExemptionName;

            return PartialView();
        }

        public ActionResult DownloadProof(int EmployeeId, int TDSExemptionId, int FinancialYear)
        {
            //Report File Name
            EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
            EmployeeTDSExemptionManagement EmployeeTDSExemption = new EmployeeTDSExemptionManagement();
            // Returns the file name recorded by UploadDocument for this employee, exemption and
            // year. An empty or whitespace result means no proof is recorded.
            string fileName = EmployeeTDSExemption.GetAttachedFileNameByEmployeeId_TDSExemptionId_FinancialYear(EmployeeId, TDSExemptionId, FinancialYear);
            SettingsDAL settings = new SettingsDAL();
            // Uses the same folder rule as UploadDocument: the AppPhysicalPath setting plus
            // /EmployeesDocuments/, or in cloud mode the shared account root plus the session
            // DBName.
            string foldernname = settings.GetSettingsScaler("MasterSettings", "AppPhysicalPath", "") + "/EmployeesDocuments/";
            if (settings.GetIsCloudApp() == true)
            {
                foldernname = settings.GetRootAllAccountAppFolder() + Session["DBName"] + "/" + "EmployeesDocuments/";
            }
            if (string.IsNullOrWhiteSpace(fileName) == true)
            {
                // AllowGet is needed so this failure JSON can be returned to a GET request.
                // Otherwise MVC would throw instead of sending it.
                return Json(new { success = false, message = "No file Exists" }, JsonRequestBehavior.AllowGet);
            }
            // The content type is fixed to PDF because UploadDocument only accepts .pdf files. The
            // stored name doubles as the suggested download name.
            return File(foldernname + fileName, "application/pdf", fileName);
        }

        /// <summary>
        /// NoStore with a zero duration stops the upload response from being cached, so each post
        /// is handled again.
        /// </summary>
        [OutputCache(NoStore = true, Duration = 0)]
        public ActionResult UploadDocument(IEnumerable<HttpPostedFileBase> UploadFiles, string EmployeeId, string TDSExemptionId, string FinancialYear)
        {
            // Converted to a string because the insert and mail lookups below take string ids.
            EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId.ToString();
            EmployeeTDSExemptionManagement EmployeeTDSExemption = new EmployeeTDSExemptionManagement();
            // Checked before any file is written, so a locked year leaves the folder and database
            // untouched. Convert.ToInt32 throws on a non-numeric FinancialYear.
            if (EmployeeTDSExemption.IsITDeclarationLocked(Convert.ToInt32(EmployeeId), Convert.ToInt32(FinancialYear)) == true)
            {
                return Json(new { success = false, message = "IT Declaration has been locked for the selected financial year." });
            }

            // fName and fPath end up holding the name and path of the last file saved in the loop.
            // Both the mail attachment and the response use them.
            string fName = "";
            string fPath = "";
            var file = new List<string>();
            SettingsDAL settings = new SettingsDAL();
            string foldernname = settings.GetSettingsScaler("MasterSettings", "AppPhysicalPath", "") + "/EmployeesDocuments/";
            if (settings.GetIsCloudApp() == true)
            {
                // The cloud-mode folder is per account, keyed by the session DBName, so each
                // account's documents are kept apart.
                foldernname = settings.GetRootAllAccountAppFolder() + Session["DBName"].ToString() + "\\" + "EmployeesDocuments\\";
            }
            // With no files posted, nothing is saved, recorded or mailed, and the response carries
            // an empty fileName.
            if (UploadFiles != null)
            {
                // The whole batch is checked before any file is saved, comparing extensions
                // case-insensitively. "Rent.PDF" passes, but a single "rent.jpg" rejects every
                // file in the post.
                if (UploadFiles.Any(f => !string.Equals(System.IO.Path.GetExtension(f.FileName), ".pdf", StringComparison.OrdinalIgnoreCase)))
                {
                    return Json(new { success = false, message = "Only PDF files are allowed." }, "text/plain");
                }
                foreach (var fileContent in UploadFiles)
                {
                    var extension = System.IO.Path.GetExtension(fileContent.FileName);
                    // Prefixes the client file name with a 14-digit yyyyMMddHHmmss stamp and an
                    // underscore. A file rent.pdf saved at 14:05:09 gets a name ending in
                    // 140509_rent.pdf.
                    fName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + fileContent.FileName;
                    var fileInfo = new System.IO.FileInfo(fName);
                    // FileInfo.Name keeps only the final path segment, so the saved name has no
                    // directory part before it is joined to the folder.
                    fName = fileInfo.Name;
                    fPath = foldernname + fName;
                    // Each file is written to disk first, and its full path is collected for the
                    // merge step.
                    fileContent.SaveAs(fPath);
                    file.Add(fPath);
                }

                // A single upload is recorded under its own saved name.
                string attachedFileName = fName;
                // With two or more files, the saved parts are merged into one new PDF named by a
                // timestamp plus a 32-hex-digit GUID. Only that merged name is recorded.
                if (UploadFiles != null && UploadFiles.Count() > 1)
                {
                    attachedFileName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Guid.NewGuid().ToString("N") + ".pdf";
                    string mergeFilePath = foldernname + attachedFileName;
                    ralroNor.CommonFunction.MergePDFs(file, mergeFilePath);
                    // Deletes the individual parts after merging, so only the merged PDF stays in
                    // the folder. The Exists check skips paths that are already gone.
                    foreach (string pdfFiles in file)
                    {
                        if (System.IO.File.Exists(pdfFiles))
                        {
                            System.IO.File.Delete(pdfFiles);
                        }
                    }
                }
                // Records the proof before any mail work, so a mail failure cannot undo or block
                // the database entry.
                EmployeeTDSExemption.InsertUploadProofDocument(
                EmployeeId, TDSExemptionId, FinancialYear, attachedFileName);
                //Send Mail


                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                string managermailid = objEmployeeDAL.GetFinanceManagerMailId(EmployeeId);
                // The address is trimmed so that one made only of spaces counts as blank and skips
                // the mail.
                managermailid = managermailid.Trim();
                if (string.IsNullOrWhiteSpace(managermailid) == false)
                {
                    // Any exception while looking up names, reading mail settings or sending is
                    // swallowed, so the upload still returns its normal JSON.
                    try
                    {
                        SettingsDAL objSettingsDAL = new SettingsDAL();
                        string EmployeeName = objEmployeeDAL.GetEmployeeNameByEmployeeId(EmployeeId);
                        string ExemptionName = objEmployeeDAL.GetExemptionNameByTDSExemptionId(TDSExemptionId);
                        string message = EmployeeName + " has uploaded the Document for the Exemption " + ExemptionName;
                        //Get Mail Settings
                        var mailDetail = objSettingsDAL.GetMailSettingsDetails();
                        // Mail settings come from SettingsDAL, with Port converted to Int16 and
                        // EnableSSL to bool. fPath, the last saved file's path, is passed as the
                        // final argument.
                        ralroNor.CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, managermailid,
                       "Declalarion Document Uploaded By " + EmployeeName + " and ExemptionName - " + ExemptionName,
                        message, true, false, fPath);

                    }
                    catch (Exception)
                    {

                    }
                }
            }
            // Uses the text/plain content type, like the PDF-only rejection above.
            return Json(new { fileName = fName }, "text/plain");
        }

        /// <summary>
        /// Feeds the exemption grid. The posted EmployeeId is ignored in favour of the session id,
        /// while FinancialYear is used as sent.
        /// </summary>
        public ActionResult EmployeeTDSExemptionIndexAsyc(int EmployeeId = 0, int FinancialYear = 0)
        {
            EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
            List<EmployeeTDSExemption> objEmployeeTDSExemptionList = new EmployeeTDSExemptionManagement().GetEmployeeTDSExemptionDetails(EmployeeId, FinancialYear);
            // Drops exemption id 1 and every row whose category is "B. Deduction Under Section 24"
            // before counting, so Total matches the rows actually returned.
            objEmployeeTDSExemptionList = objEmployeeTDSExemptionList.FindAll(obj => obj.TDSExemptionId != 1 && obj.ExemptionCategory != "B. Deduction Under Section 24");
            // Wraps the list in a Kendo DataSourceResult, the shape the Kendo grid reads.
            DataSourceResult data = new DataSourceResult()
            {
                Data = objEmployeeTDSExemptionList,
                Total = objEmployeeTDSExemptionList.Count // Total number of records
            };
            return Json(data, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Saves one exemption row: id 0 adds a row, any other id updates an existing row that must
        /// belong to the session employee.
        /// </summary>
        [HttpPost]
        public JsonResult AdddEdit(EmployeeTDSExemption objEmployeeTDSExemption)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // On this path the actual amount always mirrors the declared amount, whatever
                    // the client sent.
                    objEmployeeTDSExemption.ActualAmount = objEmployeeTDSExemption.DeclaredAmount;
                    objEmployeeTDSExemption.EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
                    EmployeeTDSExemptionManagement objLocationManagement = new EmployeeTDSExemptionManagement();
                    // The lock check uses the session id set just above, not any id in the posted
                    // model.
                    if (objLocationManagement.IsITDeclarationLocked(objEmployeeTDSExemption.EmployeeId, objEmployeeTDSExemption.FinancialYear) == true)
                    {
                        return Json(new { success = false, message = "IT Declaration has been locked for the selected financial year." });
                    }
                    // A non-zero id must appear among the session employee's rows for the posted
                    // year. Otherwise the request is refused before any update.
                    if (objEmployeeTDSExemption.EmployeeTDSExemptionId != 0 && !objLocationManagement.GetEmployeeTDSExemptionDetails(objEmployeeTDSExemption.EmployeeId, objEmployeeTDSExemption.FinancialYear).Any(obj => obj.EmployeeTDSExemptionId == objEmployeeTDSExemption.EmployeeTDSExemptionId))
                    {
                        return Json(new { success = false, message = "EmployeeTDSExemption not found." });
                    }

                    if (objEmployeeTDSExemption.EmployeeTDSExemptionId == 0)
                    {
                        objLocationManagement.AddEmployeeTDSExemption(objEmployeeTDSExemption);
                    }
                    else
                    {
                        objLocationManagement.UpdateEmployeeTDSExemption(objEmployeeTDSExemption);
                    }
                    // Success returns the Index URL for the client to navigate to.
                    return Json(new { success = true, redirectUrl = Url.Action("Index", "EmployeeTDSExemption") });
                }
                else
                {
                    // Joins every model-binding error on its own line. Two failed fields give a
                    // two-line message.
                    string strError = string.Join(Environment.NewLine, ModelState.Values
                       .SelectMany(v => v.Errors)
                       .Select(e => e.ErrorMessage));

                    return Json(new { success = false, message = strError });
                }
            }
            catch (Exception e)
            {
                // Any exception from lookup or save comes back as a failure JSON carrying the
                // exception message.
                return Json(new { success = false, message = e.Message });
            }
        }

        /// <summary>
        /// Saves a whole batch of exemption rows in two passes: the first validates every item, the
        /// second writes. One bad item rejects the batch before anything is saved.
        /// </summary>
        [HttpPost]
        public JsonResult SubmitEmployeeITDeclaration(List<EmployeeTDSExemption> objEmployeeTDSExemptionList)
        {
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            ralroNor.ClassObj.ESSEmployee oESSEmployee = Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee;
            // The senior-citizen flag decides whether the 80DDB cap below applies.
            bool bIsAgedPerson = objEmployeeDAL.IsEmployeeSeniorSetizen(oESSEmployee.EmployeeId);

            // Only the first item's year is used for the lock check, so the list must not be
            // empty. A null or empty list throws here.
            EmployeeTDSExemption objFirstEmployeeTDSExemption = objEmployeeTDSExemptionList[0];
            EmployeeTDSExemptionManagement objLocationManagement = new EmployeeTDSExemptionManagement();
            if (objLocationManagement.IsITDeclarationLocked(oESSEmployee.EmployeeId, objFirstEmployeeTDSExemption.FinancialYear) == true)
            {
                return Json(new { success = false, message = "IT Declaration has been locked for the selected financial year." });
            }
            TDSExemptionManagement TDSExemption = new TDSExemptionManagement();
            TDSExemption.GetTExemtipnCateGrorywithMaxValues();
            foreach (EmployeeTDSExemption objEmployeeTDSExemption in objEmployeeTDSExemptionList)
            {
                //Max 40000 unless the employee is a senior citizen
                if (objEmployeeTDSExemption.ExemptionName == "80DDB - Expense for Medical Treatment" && objEmployeeTDSExemption.DeclaredAmount > 40000 && !bIsAgedPerson)
                {
                    return Json(new { success = false, message = "Max Exemption amount for 80DDB - Expense for Medical Treatment is 40,000.00" });
                }
                // The same ownership rule as AdddEdit, checked per item against that item's own
                // financial year.
                if (objEmployeeTDSExemption.EmployeeTDSExemptionId != 0 && !objLocationManagement.GetEmployeeTDSExemptionDetails(oESSEmployee.EmployeeId, objEmployeeTDSExemption.FinancialYear).Any(obj => obj.EmployeeTDSExemptionId == objEmployeeTDSExemption.EmployeeTDSExemptionId))
                {
                    return Json(new { success = false, message = "EmployeeTDSExemption not found." });
                }
            }
            foreach (EmployeeTDSExemption objEmployeeTDSExemption in objEmployeeTDSExemptionList)
            {
                // Every saved row is stamped with the session id, whatever id the client posted.
                objEmployeeTDSExemption.EmployeeId = oESSEmployee.EmployeeId;
                // Fills a missing actual amount from the declaration only when something was
                // declared. Actual 0 with declared 15000 becomes 15000; actual 12000 is kept as
                // is.
                if (objEmployeeTDSExemption.ActualAmount == 0 && objEmployeeTDSExemption.DeclaredAmount > 0)
                {
                    objEmployeeTDSExemption.ActualAmount = objEmployeeTDSExemption.DeclaredAmount;
                }
                if (objEmployeeTDSExemption.EmployeeTDSExemptionId == 0)
                {
                    objLocationManagement.AddEmployeeTDSExemption(objEmployeeTDSExemption);
                }
                else
                {
                    objLocationManagement.UpdateEmployeeTDSExemption(objEmployeeTDSExemption);
                }
            }

            return Json(new { success = true, message = "Declaration submitted successfully." });

        }

        /// <summary>
        /// Deletes one exemption row after confirming it belongs to the session employee for the
        /// given year and that the year is unlocked.
        /// </summary>
        [HttpPost]
        public JsonResult Delete(int EmployeeTDSExemptionId = 0, int FinancialYear = 0)
        {
            try
            {
                int EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
                EmployeeTDSExemptionManagement objEmployeeTDSExemptionManagement = new EmployeeTDSExemptionManagement();
                // Ownership is checked before the lock, so an id not in the employee's list gets
                // "not found" even in a locked year.
                if (!objEmployeeTDSExemptionManagement.GetEmployeeTDSExemptionDetails(EmployeeId, FinancialYear).Any(obj => obj.EmployeeTDSExemptionId == EmployeeTDSExemptionId))
                {
                    return Json(new { success = false, message = "EmployeeTDSExemption not found." });
                }
                if (objEmployeeTDSExemptionManagement.IsITDeclarationLocked(EmployeeId, FinancialYear) == true)
                {
                    return Json(new { success = false, message = "IT Declaration has been locked for the selected financial year." });
                }
                objEmployeeTDSExemptionManagement.DeleteEmployeeTDSExemption(EmployeeTDSExemptionId);
                return Json(new { success = true, message = "EmployeeTDSExemption Deleted Successfullt." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { success = false, message = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        /// <summary>
        /// Without JsonRequestBehavior.AllowGet, MVC refuses to return this JSON to a GET request,
        /// so the client must call it with POST.
        /// </summary>
        public JsonResult EmployeePreviousEmployment(int EmployeeId = 0, int FinancialYear = 0)
        {
            EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
            // Loads the previous-employment income record for the session employee and the
            // requested year.
            PreviousEmploymentIncomes objPreviousEmploymentIncomes = new PreviousEmploymentIncomesManagement().GetPreviousEmploymentIncomesDetails(EmployeeId, FinancialYear);
            return Json(new { success = true, data = objPreviousEmploymentIncomes });
        }

        [HttpPost]
        public JsonResult EmployeePreviousEmployment_Click(PreviousEmploymentIncomes objPreviousEmploymentIncomes)
        {
            try
            {
                // The session id overwrites the posted one before the lock check and the update.
                objPreviousEmploymentIncomes.EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
                EmployeeTDSExemptionManagement objEmployeeTDSExemptionManagement = new EmployeeTDSExemptionManagement();
                if (objEmployeeTDSExemptionManagement.IsITDeclarationLocked(objPreviousEmploymentIncomes.EmployeeId, objPreviousEmploymentIncomes.FinancialYear) == true)
                {
                    return Json(new { success = false, message = "IT Declaration has been locked for the selected financial year." });
                }
                PreviousEmploymentIncomesManagement objPreviousEmploymentIncomesManagement = new PreviousEmploymentIncomesManagement();
                // Always goes through update; no add-or-update choice is made here.
                objPreviousEmploymentIncomesManagement.UpdatePreviousEmploymentIncomes(objPreviousEmploymentIncomes);
                return Json(new { success = true, message = "Previous Employment DetailsSaved Successfully." });
            }
            catch (Exception e)
            {
                return Json(new { success = false, message = e.Message });
            }
        }
        /// <summary>
        /// Like EmployeePreviousEmployment, this returns JSON without AllowGet, so it answers only
        /// non-GET requests.
        /// </summary>
        public JsonResult EmployeeHRADeclaration(int EmployeeId = 0, int FinancialYear = 0)
        {
            EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
            EmployeeMonthlyRentPaid objEmployeeMonthlyRentPaid = new EmployeeTDSExemptionManagement().GetEmployeeMonthlyRentPaid(EmployeeId, FinancialYear);
            return Json(new { success = true, data = objEmployeeMonthlyRentPaid });
        }

        [HttpPost]
        public JsonResult SubmitEmployeeHRADeclaration_Click(EmployeeMonthlyRentPaid objEmployeeMonthlyRentPaid)
        {
            // This action has no try/catch, so an exception in the lock check or any save reaches
            // MVC's error handling instead of returning a failure JSON.
            objEmployeeMonthlyRentPaid.EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
            EmployeeTDSExemptionManagement objEmployeeTDSExemptionManagement = new EmployeeTDSExemptionManagement();
            if (objEmployeeTDSExemptionManagement.IsITDeclarationLocked(objEmployeeMonthlyRentPaid.EmployeeId, objEmployeeMonthlyRentPaid.FinancialYear) == true)
            {
                return Json(new { success = false, message = "IT Declaration has been locked for the selected financial year." });
            }

            // Writes one row per month. April to December use FinancialYear and January to March
            // use FinancialYear + 1: for year 2023 the keys run "Apr-2023" to "Dec-2023", then
            // "Jan-2024" to "Mar-2024". The declared amount is passed to both amount parameters,
            // along with that month's metro flag.
            objEmployeeTDSExemptionManagement.AddEmployeeMonthlyRentPaid(objEmployeeMonthlyRentPaid.EmployeeId.ToString(), "Apr-" + objEmployeeMonthlyRentPaid.FinancialYear.ToString(), objEmployeeMonthlyRentPaid.AprMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.AprMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.AprMonthIsMetro);
            objEmployeeTDSExemptionManagement.AddEmployeeMonthlyRentPaid(objEmployeeMonthlyRentPaid.EmployeeId.ToString(), "May-" + objEmployeeMonthlyRentPaid.FinancialYear.ToString(), objEmployeeMonthlyRentPaid.MayMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.MayMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.MayMonthIsMetro);
            objEmployeeTDSExemptionManagement.AddEmployeeMonthlyRentPaid(objEmployeeMonthlyRentPaid.EmployeeId.ToString(), "Jun-" + objEmployeeMonthlyRentPaid.FinancialYear.ToString(), objEmployeeMonthlyRentPaid.JunMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.JunMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.JunMonthIsMetro);
            objEmployeeTDSExemptionManagement.AddEmployeeMonthlyRentPaid(objEmployeeMonthlyRentPaid.EmployeeId.ToString(), "Jul-" + objEmployeeMonthlyRentPaid.FinancialYear.ToString(), objEmployeeMonthlyRentPaid.JulMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.JulMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.JulMonthIsMetro);
            objEmployeeTDSExemptionManagement.AddEmployeeMonthlyRentPaid(objEmployeeMonthlyRentPaid.EmployeeId.ToString(), "Aug-" + objEmployeeMonthlyRentPaid.FinancialYear.ToString(), objEmployeeMonthlyRentPaid.AugMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.AugMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.AugMonthIsMetro);
            objEmployeeTDSExemptionManagement.AddEmployeeMonthlyRentPaid(objEmployeeMonthlyRentPaid.EmployeeId.ToString(), "Sep-" + objEmployeeMonthlyRentPaid.FinancialYear.ToString(), objEmployeeMonthlyRentPaid.SepMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.SepMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.SepMonthIsMetro);
            objEmployeeTDSExemptionManagement.AddEmployeeMonthlyRentPaid(objEmployeeMonthlyRentPaid.EmployeeId.ToString(), "Oct-" + objEmployeeMonthlyRentPaid.FinancialYear.ToString(), objEmployeeMonthlyRentPaid.OctMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.OctMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.OctMonthIsMetro);
            objEmployeeTDSExemptionManagement.AddEmployeeMonthlyRentPaid(objEmployeeMonthlyRentPaid.EmployeeId.ToString(), "Nov-" + objEmployeeMonthlyRentPaid.FinancialYear.ToString(), objEmployeeMonthlyRentPaid.NovMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.NovMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.NovMonthIsMetro);
            objEmployeeTDSExemptionManagement.AddEmployeeMonthlyRentPaid(objEmployeeMonthlyRentPaid.EmployeeId.ToString(), "Dec-" + objEmployeeMonthlyRentPaid.FinancialYear.ToString(), objEmployeeMonthlyRentPaid.DecMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.DecMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.DecMonthIsMetro);
            objEmployeeTDSExemptionManagement.AddEmployeeMonthlyRentPaid(objEmployeeMonthlyRentPaid.EmployeeId.ToString(), "Jan-" + (objEmployeeMonthlyRentPaid.FinancialYear + 1).ToString(), objEmployeeMonthlyRentPaid.JanMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.JanMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.JanMonthIsMetro);
            objEmployeeTDSExemptionManagement.AddEmployeeMonthlyRentPaid(objEmployeeMonthlyRentPaid.EmployeeId.ToString(), "Feb-" + (objEmployeeMonthlyRentPaid.FinancialYear + 1).ToString(), objEmployeeMonthlyRentPaid.FebMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.FebMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.FebMonthIsMetro);
            objEmployeeTDSExemptionManagement.AddEmployeeMonthlyRentPaid(objEmployeeMonthlyRentPaid.EmployeeId.ToString(), "Mar-" + (objEmployeeMonthlyRentPaid.FinancialYear + 1).ToString(), objEmployeeMonthlyRentPaid.MarMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.MarMonthRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.MarMonthIsMetro);
            // After the twelve monthly rows, the yearly rent total is written once, keyed by the
            // plain year, again passing the declared amount for both amount parameters.
            objEmployeeTDSExemptionManagement.AddEmployeeYearlyRentPaid(objEmployeeMonthlyRentPaid.EmployeeId.ToString(), objEmployeeMonthlyRentPaid.FinancialYear.ToString(), objEmployeeMonthlyRentPaid.YearlyRentPaidDeclaredAmount, objEmployeeMonthlyRentPaid.YearlyRentPaidDeclaredAmount);
            return Json(new { success = true, message = "HRA Declaration submitted successfully." });
        }

        /// <summary>
        /// Returns JSON without AllowGet, so it answers only non-GET requests. It loads the
        /// other-income record for the session employee and year.
        /// </summary>
        public JsonResult EmployeeOtherIncome(int EmployeeId = 0, int FinancialYear = 0)
        {
            EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
            EmployeeOtherIncome objEmployeeOtherIncome = new EmployeeOtherIncomeManagement().GetEmployeeOtherIncomeDetails(EmployeeId, FinancialYear);
            return Json(new { success = true, data = objEmployeeOtherIncome });
        }

        [HttpPost]
        public JsonResult EmployeeOtherIncome_Click(EmployeeOtherIncome objEmployeeOtherIncome)
        {
            try
            {
                // The session id overwrites the posted one before the lock check and the update.
                objEmployeeOtherIncome.EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
                EmployeeTDSExemptionManagement objEmployeeTDSExemptionManagement = new EmployeeTDSExemptionManagement();
                if (objEmployeeTDSExemptionManagement.IsITDeclarationLocked(objEmployeeOtherIncome.EmployeeId, objEmployeeOtherIncome.FinancialYear) == true)
                {
                    return Json(new { success = false, message = "IT Declaration has been locked for the selected financial year." });
                }
                EmployeeOtherIncomeManagement objEmployeeOtherIncomeManagement = new EmployeeOtherIncomeManagement();
                objEmployeeOtherIncomeManagement.UpdateEmployeeOtherIncome(objEmployeeOtherIncome);
                return Json(new { success = true, message = "Employee Other Income Saved Successfully." });
            }
            catch (Exception e )
            {
                return Json(new { success = false, message = e.Message });
            }
        }
        /// <summary>
        /// Splits a tax total into its raw tax and cess parts. It needs no employee data and reads
        /// nothing from session.
        /// </summary>
        [HttpGet]
        public JsonResult CalculateRawTaxCessPreviousEmployment(int IncomeTax)
        {
            // Multiplies by the fixed factor and rounds with Convert.ToInt32, which sends exact
            // halves to the nearest even number. An IncomeTax of 10300 gives a rawTax of 10000.
            int rawTax = Convert.ToInt32(IncomeTax * 0.970873786407767);

            // Cess is whatever remains, so raw plus cess always equals the input: 10300 - 10000 =
            // 300.
            int cessTax = IncomeTax - rawTax;
            int Surcharge = 0;
            List<int> arrIncomeTax = new List<int>();
            arrIncomeTax.Add(rawTax);
            arrIncomeTax.Add(cessTax);
            arrIncomeTax.Add(Surcharge);
            // Returns a three-element array in the fixed order raw, cess, surcharge, with
            // surcharge always 0. For 10300 the array is [10000, 300, 0].
            return Json(arrIncomeTax, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult EmployeeLetOutHouseProperty_Click(EmployeeLetOutHouseProperty objEmployeeLetOutHouseProperty)
        {
            try
            {
                // The session id overwrites the posted one before the lock check and the update.
                objEmployeeLetOutHouseProperty.EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
                EmployeeTDSExemptionManagement objEmployeeTDSExemptionManagement = new EmployeeTDSExemptionManagement();
                if (objEmployeeTDSExemptionManagement.IsITDeclarationLocked(objEmployeeLetOutHouseProperty.EmployeeId, objEmployeeLetOutHouseProperty.FinancialYear) == true)
                {
                    return Json(new { success = false, message = "IT Declaration has been locked for the selected financial year." });
                }
                EmployeeOtherIncomeManagement objEmployeeOtherIncomeManagement = new EmployeeOtherIncomeManagement();
                objEmployeeOtherIncomeManagement.UpdateEmployeeLetOutHouseProperty(objEmployeeLetOutHouseProperty);
                return Json(new { success = true, message = "Employee Let Out Saved Successfully." });
            }
            catch (Exception e)
            {
                return Json(new { success = false, message = e.Message });
            }
        }
        [HttpPost]
        public JsonResult EmployeeSelfOccupiedHouseProperty_Click(EmployeeSelfOccupiedHouseProperty objEmployeeSelfOccupiedHouseProperty)
        {
            try
            {
                // The session id overwrites the posted one before the lock check and the update.
                objEmployeeSelfOccupiedHouseProperty.EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
                EmployeeTDSExemptionManagement objEmployeeTDSExemptionManagement = new EmployeeTDSExemptionManagement();
                if (objEmployeeTDSExemptionManagement.IsITDeclarationLocked(objEmployeeSelfOccupiedHouseProperty.EmployeeId, objEmployeeSelfOccupiedHouseProperty.FinancialYear) == true)
                {
                    return Json(new { success = false, message = "IT Declaration has been locked for the selected financial year." });
                }
                // A date that is missing or fails to bind is left at DateTime.MinValue, so either
                // date being MinValue rejects the save.
                if (objEmployeeSelfOccupiedHouseProperty.ConstructionCompletionDate == DateTime.MinValue)
                {
                    return Json(new { success = false, message = "Please Enter valid Construction Completion Date." });
                }
                if (objEmployeeSelfOccupiedHouseProperty.PosessionDate == DateTime.MinValue)
                {
                    return Json(new { success = false, message = "Please Enter valid Posession Date." });
                }
                EmployeeOtherIncomeManagement objEmployeeOtherIncomeManagement = new EmployeeOtherIncomeManagement();
                objEmployeeOtherIncomeManagement.UpdateEmployeeSelfOccupiedHouseProperty(objEmployeeSelfOccupiedHouseProperty);
                return Json(new { success = true, message = "Employee Self Occupied Saved Successfully." });
            }
            catch (Exception e)
            {
                return Json(new { success = false, message = e.Message });
            }
        }

        /// <summary>
        /// Returns JSON without AllowGet, so it answers only non-GET requests. It recomputes the
        /// repair charge from the loaded figures, so any stored value is not returned.
        /// </summary>
        public JsonResult EmployeeLetOutProperty(int EmployeeId = 0, int FinancialYear = 0)
        {
            EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
            EmployeeLetOutHouseProperty objEmployeeLetOutHouseProperty = new EmployeeOtherIncomeManagement().GetEmployeeLetOutHousePropertyDetails(EmployeeId, FinancialYear);
            // Repair charge is 30% of income net of municipal tax: income 120000 with tax 20000
            // gives (120000 - 20000) * 0.3 = 30000.
            objEmployeeLetOutHouseProperty.RepairMaintainceCharge = (objEmployeeLetOutHouseProperty.IncomeFromHP - objEmployeeLetOutHouseProperty.MuncipalTaxPaid) * Convert.ToDecimal(0.3);
            // When municipal tax exceeds income, the product is negative and is clamped to 0.
            if (objEmployeeLetOutHouseProperty.RepairMaintainceCharge < 0)
            {
                objEmployeeLetOutHouseProperty.RepairMaintainceCharge = 0;
            }
            return Json(new { success = true, data = objEmployeeLetOutHouseProperty });
        }

        /// <summary>
        /// Returns JSON without AllowGet, so it answers only non-GET requests. The self-occupied
        /// record is returned exactly as loaded, with nothing recomputed.
        /// </summary>
        public JsonResult EmployeeSelfOccupiedProperty(int EmployeeId = 0, int FinancialYear = 0)
        {
            EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
            EmployeeSelfOccupiedHouseProperty objEmployeeSelfOccupiedHouseProperty = new EmployeeOtherIncomeManagement().GetEmployeeSelfOccupiedHousePropertyDetails(EmployeeId, FinancialYear);
            return Json(new { success = true, data = objEmployeeSelfOccupiedHouseProperty });
        }
    }
}
