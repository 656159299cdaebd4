/*
 * Serves the employee and manager performance-review screens. Most actions take the logged-in
 * employee from Session["objESSEmployee"], ask PerformenceManagement for review forms, ratings and
 * competency rows, and return a partial view or JSON. The two review-form actions add a synthetic
 * "Avrage Rating" participant whose per-competency list lines up with the competency name list:
 * each counted participant's ratings are summed per competency, averaged within each participant
 * type, and the type averages are added together. Attachment upload and download both check
 * IsOwnOrReporteeReview first, and both resolve the storage folder the same way: the application
 * folder locally, or a per-database folder when running as a cloud app.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using ralroNor.Data_Access_Layler;
using ralroNor.ClassObj;
using ralroNor;

using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using log4net;
using System.Web.Hosting;
using System.Web.Security;

namespace SmartOfficePayroll.Controllers
{
    /// <summary>
    /// Nearly every action casts Session["objESSEmployee"] to ESSEmployee, so it expects a
    /// logged-in session; only the two save actions and the empty goal-list view do not read it.
    /// </summary>
    public class EmployeePerformenceController : Controller
    {

        #region For Employee Performence

        /// <summary>
        /// Fills ViewBag.SalaryMonthList from CommonFunction before returning the employee's
        /// partial view.
        /// </summary>
        public ActionResult Index()
        {
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            ViewBag.SalaryMonthList = CommonFunction.LoadMonthYear_SelectList();
            return PartialView();
        }

        public PartialViewResult EmployeePerformenceReviewList(string AttendanceMonth)
        {
            // A missing month defaults to the first day of the current month in yyyy-MM-dd form,
            // built from the yyyy-MM of DateTime.Now plus "-01".
            if (AttendanceMonth == null)
                AttendanceMonth = DateTime.Now.ToString("yyyy-MM") + "-01";
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            PerformenceManagement objPerformenceManagement = new PerformenceManagement();
            // Loads the self-review forms for the session employee and the chosen month.
            List<EmployeePerformence> lstEmployeePerformenceReviewForms = objPerformenceManagement.GetEmployeeSelfReviewForms(objESSEmployee.EmployeeId.ToString(), AttendanceMonth);
            return PartialView(lstEmployeePerformenceReviewForms);
        }

        #endregion

        #region For Manager Performence

        /// <summary>
        /// This is the manager-side twin of Index, with the same month list in ViewBag.
        /// </summary>
        public ActionResult ManagerIndex()
        {
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            ViewBag.SalaryMonthList = CommonFunction.LoadMonthYear_SelectList();
            return PartialView();
        }

        /// <summary>
        /// Collects every dropdown the goal-setting view needs into ViewBag: review forms, the
        /// manager's working reportees, weightages, sections and competency repository items.
        /// </summary>
        public ActionResult ManagerGoalSettings()
        {
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            ListDAL objListDAL = new ListDAL();

            ViewBag.ReviewFormList = objListDAL.GetItems_SelectListItem("Perform_ReviewForm", "", false, "", false, false);

            // The reportee ids are joined with commas into an SQL IN filter. For example, ids 12
            // and 15 give "EmployeeId in (12,15) and RecordStatus=1 and Status='Working'".
            string ReportingEmployeeIds = String.Join(",", objESSEmployee.ReportingEmployees.ToArray());
            ViewBag.ReportingEmployeeList = objListDAL.GetItems_SelectListItem("Employee_Working", "EmployeeId in (" + ReportingEmployeeIds + ") and RecordStatus=1 and Status='Working'", false, "", false, false);
            ViewBag.WeightageList = CommonFunction.LoadWeightage_SelectList();
            ViewBag.Sectionist = objListDAL.GetItems_SelectListItem("HRMS_Section", "", false, "", false, false);
            PerformenceManagement objPerformenceManagement = new PerformenceManagement();

            // Called with 0 rather than a chosen form id. The returned form's id, name and period
            // begin and end months go straight into ViewBag.
            Perform_ReviewForm objPerform_ReviewForm = objPerformenceManagement.GetReviewFormDetailsForGoalSettings(0);
            ViewBag.ReviewFormId = objPerform_ReviewForm.ReviewFormId;
            ViewBag.ReviewFormName = objPerform_ReviewForm.ReviewFormName;
            ViewBag.ReviewPeriodBeginMonth = objPerform_ReviewForm.ReviewPeriodBeginMonth;
            ViewBag.ReviewPeriodEndMonth = objPerform_ReviewForm.ReviewPeriodEndMonth;
            ViewBag.CompetencyRepositoryList = objListDAL.GetItems_SelectListItem("CompetencyRepository", "", false, "", false, false);
            return PartialView();
        }

        /// <summary>
        /// success is true whenever AddManagerGoal returns, so the client must read message to
        /// learn the outcome.
        /// </summary>
        public JsonResult ManagerGoalSettings_Save(ManagerGoalSettings objManagerGoalSettings)
        {
            PerformenceManagement objPerformenceManagement = new PerformenceManagement();
            string message = objPerformenceManagement.AddManagerGoal(objManagerGoalSettings);
            return Json(new { success = true, message = message }, JsonRequestBehavior.AllowGet);
        }

        public PartialViewResult ManagerEmployeePerformenceReviewList(string AttendanceMonth)
        {
            // Uses the same current-month default as the employee list.
            if (AttendanceMonth == null)
                AttendanceMonth = DateTime.Now.ToString("yyyy-MM") + "-01";
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            PerformenceManagement objPerformenceManagement = new PerformenceManagement();
            // Same as the employee list, except that it loads the manager's review forms for the
            // session employee.
            List<EmployeePerformence> lstEmployeePerformenceReviewForms = objPerformenceManagement.GetManagerSelfReviewForms(objESSEmployee.EmployeeId.ToString(), AttendanceMonth);
            return PartialView(lstEmployeePerformenceReviewForms);
        }

        #endregion

        /// <summary>
        /// The employee-side review form. Ratings for every participant come from
        /// GetEmployeeReviewFormWithParticipantRating, and one row per competency comes from
        /// GetEmployeeReviewFormCompetencyRepository. For each competency it appends a summed
        /// rating to each counted participant's OverallCompetencyWeightage and one rounded average
        /// to a synthetic participant, which goes last in the list passed to the view.
        /// </summary>
        public PartialViewResult ViewEmployeeReviewForm(string MainEmployeeId, string ReviewFormId, string ReviewPeroidFromDate)
        {
            // Normalises the incoming date to yyyy-MM-dd. An unparsable string throws
            // FormatException, and a null string becomes DateTime.MinValue.
            ReviewPeroidFromDate = Convert.ToDateTime(ReviewPeroidFromDate).ToString("yyyy-MM-dd");
            string EmployeeId = ((ESSEmployee)Session["objESSEmployee"]).EmployeeId.ToString();

            PerformenceManagement objPerformenceManagement = new PerformenceManagement();

            // Convert.ToInt16 limits ReviewFormId to -32768..32767; a larger value throws
            // OverflowException.
            Perform_ReviewForm objPerform_ReviewForm = objPerformenceManagement.GetReviewFormDetailsForGoalSettings(Convert.ToInt16(ReviewFormId));
            objPerformenceManagement.GetReviewStructure(objPerform_ReviewForm.ReviewStructureId.ToString());
            // Saving is offered only while today's date lies inside the self-assessment window,
            // with both end dates included. A window running from the 1st to the 10th still allows
            // saving on the 10th but not on the 11th.
            if (DateTime.Now.Date >= Convert.ToDateTime(objPerform_ReviewForm.SelfAssesmentBeginDate).Date && DateTime.Now.Date <= Convert.ToDateTime(objPerform_ReviewForm.SelfAssesmentEndDate).Date)
            {
                ViewBag.HideSaveButton = false;
            }
            else
            {
                ViewBag.HideSaveButton = true;
            }

             
            // The session employee's id is passed as EmployeeId, and the final argument is "0".
            // ViewManagerReviewForm passes the manager's own id in that position instead.
            List<Perform_ParticipantType> lstAllParticipantType = objPerformenceManagement.GetEmployeeReviewFormWithParticipantRating(MainEmployeeId, EmployeeId, ReviewFormId, ReviewPeroidFromDate,"0");//Employee ReviewForm Details

            // The row order of this table sets the column order. Each competency name and each
            // average is appended in this same order.
            DataTable dtCompetencyRepository = objPerformenceManagement.GetEmployeeReviewFormCompetencyRepository(EmployeeId, ReviewFormId, ReviewPeroidFromDate);
            Perform_EmployeeReviewFinalResult objPerform_EmployeeReviewFinalResult = new Perform_EmployeeReviewFinalResult();
            objPerform_EmployeeReviewFinalResult.ComptencyRepositoryArray = new List<string>();

            // A synthetic participant holds the per-competency averages. It gets EmployeeCode "0",
            // and its list is filled one value per competency row.
            Perform_ParticipantType objPerform_ParticipantType = new Perform_ParticipantType();//avrage rating
            objPerform_ParticipantType.EmployeeCode = "0";
            objPerform_ParticipantType.EmployeeName = "Avrage Rating";
            objPerform_ParticipantType.ParticipantType = "Avrage Rating";
            objPerform_ParticipantType.OverallCompetencyWeightage = new List<decimal>();

            foreach (DataRow dr in dtCompetencyRepository.Rows)
            {
                // The repository id goes through Int16, so ids above 32767 throw
                // OverflowException.
                int CompetencyRepositaryId = Convert.ToInt16(dr["CompetencyRepositaryId"]);
                string CompetencyName = dr["CompetencyName"].ToString();
                objPerform_EmployeeReviewFinalResult.ComptencyRepositoryArray.Add(CompetencyName);

                // All totals and counts restart for each competency, so every average covers only
                // that competency's ratings.
                decimal AvrageOverallCompetencyWeightage = 0;
                decimal DirectReporteeOverallCompetencyWeightage = 0;
                int DirectReporteeCount = 0;
                decimal PrimaryManagerOverallCompetencyWeightage = 0;
                int PrimaryManagerCount = 0;
                decimal SecondaryManagerOverallCompetencyWeightage = 0;
                int SecondaryManagerCount = 0;
                decimal SelfOverallCompetencyWeightage = 0;
                int SelfCount = 0;

                foreach (Perform_ParticipantType objInnerPerform_ParticipantType in lstAllParticipantType)
                {
                    // These flags come from the review form's defaults and are the same on every
                    // iteration. A null flag converts to false, which excludes that participant
                    // type.
                    bool IsConsiderEmployeeRatingInFinalTotal = Convert.ToBoolean(objPerform_ReviewForm.DefaultIsConsiderEmployeeRatingInFinalTotal);
                    bool IsConsiderPrimaryManagerRatingInFinalTotal = Convert.ToBoolean(objPerform_ReviewForm.DefaultIsConsiderPrimaryManagerRatingInFinalTotal);
                    bool IsConsiderSecondaryManagerRatingInFinalTotal = Convert.ToBoolean(objPerform_ReviewForm.DefaultIsConsiderSecondaryManagerRatingInFinalTotal);
                    bool IsConsiderDirectReporteeInFinalTotal = Convert.ToBoolean(objPerform_ReviewForm.DefaultIsConsiderDirectReporteeInFinalTotal);
                    bool IsConsiderPeerEmployeeRatingInFinalTotal = Convert.ToBoolean(objPerform_ReviewForm.DefaultIsConsiderPeerEmployeeRatingInFinalTotal);

                    // Only Self, DirectReportee, PrimaryManager and SecondaryManager participants
                    // whose flag is on are counted here. Participants of any other type get no
                    // value appended for this competency.
                    if ((objInnerPerform_ParticipantType.ParticipantType == "Self" && IsConsiderEmployeeRatingInFinalTotal) || (objInnerPerform_ParticipantType.ParticipantType == "DirectReportee" && IsConsiderDirectReporteeInFinalTotal) || (objInnerPerform_ParticipantType.ParticipantType == "PrimaryManager" && IsConsiderPrimaryManagerRatingInFinalTotal) || (objInnerPerform_ParticipantType.ParticipantType == "SecondaryManager" && IsConsiderSecondaryManagerRatingInFinalTotal))
                    {
                        // Sums GivenRating over this participant's rows for the current
                        // competency. A participant who rated two goals under it with 3 and 4 gets
                        // 7.
                        decimal EmployeesOverallCompetencyWeightage = objInnerPerform_ParticipantType.objListPerform_EmployeesPerformReview.Where(obj => obj.CompetencyRepositaryId == CompetencyRepositaryId).ToList().Sum(item => item.GivenRating);
                        // A zero sum is kept out of the type totals and counts, so an unrated
                        // participant does not lower its type's average. The zero is still
                        // appended to that participant's own list below.
                        if (EmployeesOverallCompetencyWeightage > 0)
                        {
                            if (objInnerPerform_ParticipantType.ParticipantType == "DirectReportee")
                            {
                                DirectReporteeOverallCompetencyWeightage += EmployeesOverallCompetencyWeightage;
                                DirectReporteeCount++;
                            }
                            else if (objInnerPerform_ParticipantType.ParticipantType == "PrimaryManager")
                            {
                                PrimaryManagerOverallCompetencyWeightage += EmployeesOverallCompetencyWeightage;
                                PrimaryManagerCount++;
                            }
                            else if (objInnerPerform_ParticipantType.ParticipantType == "SecondaryManager")
                            {
                                SecondaryManagerOverallCompetencyWeightage += EmployeesOverallCompetencyWeightage;
                                SecondaryManagerCount++;
                            }
                            else if (objInnerPerform_ParticipantType.ParticipantType == "Self")
                            {
                                SelfOverallCompetencyWeightage += EmployeesOverallCompetencyWeightage;
                                SelfCount++;
                            }
                        }

                        // Appends one value per counted competency, keeping the participant's list
                        // in step with ComptencyRepositoryArray.
                        objInnerPerform_ParticipantType.OverallCompetencyWeightage.Add(EmployeesOverallCompetencyWeightage);

                        //	Avrage Rating                      Direct Reportees Rating                    Managers Rating		
                        AvrageOverallCompetencyWeightage = (SelfCount == 0 ? 0 : SelfOverallCompetencyWeightage / SelfCount) +
                            (PrimaryManagerCount == 0 ? 0 : PrimaryManagerOverallCompetencyWeightage / PrimaryManagerCount) +
                            (SecondaryManagerCount == 0 ? 0 : SecondaryManagerOverallCompetencyWeightage / SecondaryManagerCount) +
                            (DirectReporteeCount == 0 ? 0 : DirectReporteeOverallCompetencyWeightage / DirectReporteeCount);
                    }

                }

                // The stored value is the sum of the type averages, not their mean. For example,
                // Self 4, one primary manager 3, no secondary manager and two reportees at 5 and 3
                // give 4 + 3 + 0 + 4 = 11. Math.Round on decimal rounds half to even by default,
                // so 3.125 becomes 3.12.
                objPerform_ParticipantType.OverallCompetencyWeightage.Add(Math.Round(Convert.ToDecimal(AvrageOverallCompetencyWeightage), 2));
            }
            // The average row is added after all competencies are processed, so the view always
            // finds it as the last participant.
            lstAllParticipantType.Add(objPerform_ParticipantType);
            objPerform_EmployeeReviewFinalResult.objListPerform_ParticipantType = lstAllParticipantType;
            return PartialView(objPerform_EmployeeReviewFinalResult);
        }

        /// <summary>
        /// NoStore with a zero duration keeps browsers and proxies from caching the upload
        /// response.
        /// </summary>
        [OutputCache(NoStore = true, Duration = 0)]
        public ActionResult SaveEmployeePerformenceFile(IEnumerable<HttpPostedFileBase> UploadFiles, string EmployeesPerformReviewId)
        {

            string fileName = "";
            // The first posted file is read directly from the request's file collection.
            HttpPostedFileBase file = HttpContext.Request.Files[0];

            if (file != null)
            {

                String extension = Path.GetExtension(file.FileName);
                // Server-script and program extensions are rejected with 400 before the ownership
                // check runs.
                if (ralroNor.CommonFunction.IsServerScriptOrProgramExtension(extension))
                {
                    return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest, "File type not allowed.");
                }
                // A review that belongs to someone outside the session employee and his reportees
                // gets the same 400 "Review not found." reply as a review that does not exist.
                if (!IsOwnOrReporteeReview(EmployeesPerformReviewId))
                {
                    return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest, "Review not found.");
                }
                // The stored name is derived from the review id and the uploaded extension, so
                // each review keeps a single file name per extension. Review 42 with "plan.pdf"
                // becomes "EmployeePerformenceFile_42.pdf", and a later upload with the same
                // extension replaces it.
                fileName = "EmployeePerformenceFile_" + EmployeesPerformReviewId + extension;

                // FileInfo.Name keeps only the last path segment of the built name.
                FileInfo fileInfo = new FileInfo(fileName);
                fileName = fileInfo.Name;

                // The local storage folder sits under the application base directory. Cloud apps
                // instead use the shared root folder plus the session's DBName, which gives each
                // database its own EmployeesDocuments folder.
                string orgPath = AppDomain.CurrentDomain.BaseDirectory + "EmployeesDocuments\\";
                SettingsDAL objSettingsDAL = new SettingsDAL();
                if (objSettingsDAL.GetIsCloudApp())
                {
                    orgPath = objSettingsDAL.GetRootAllAccountAppFolder() + Session["DBName"].ToString() + "\\EmployeesDocuments\\";
                }


                // The file name is recorded on the review before the bytes are written. If SaveAs
                // then fails, the record names a file that download reports as missing.
                new PerformenceManagement().UpdateEmployeesPerformReviewFullFileName(fileName, EmployeesPerformReviewId);
                file.SaveAs(orgPath + fileName);
            }
            // Replies with content type text/plain. fileName stays empty when no file object was
            // found.
            return Json(new { fileName = fileName }, "text/plain");
        }

        // A rating belongs to the session employee when its review is his own or one of his reportees'.
        private bool IsOwnOrReporteeReview(string EmployeesPerformReviewId)
        {
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            // The review id is passed as a parameter after Convert.ToInt64, so a non-numeric id
            // throws FormatException before any query runs.
            string MainEmployeeId = new PerformenceManagement().eTime_ExecuteScalarStrWithParameters("select MainEmployeeId from Perform_EmployeesPerformReview where EmployeesPerformReviewId=@p0", "", Convert.ToInt64(EmployeesPerformReviewId));
            // The check compares string forms. The review's MainEmployeeId must equal the session
            // employee's id or appear in his ReportingEmployees.
            return MainEmployeeId == objESSEmployee.EmployeeId.ToString() || objESSEmployee.ReportingEmployees.Contains(MainEmployeeId);
        }

        /// <summary>
        /// Streams a review's stored attachment. A denied request and a missing file both return
        /// the same JSON message, so the caller cannot tell which one happened.
        /// </summary>
        public ActionResult download(string EmployeesPerformReviewId)
        {
            if (!IsOwnOrReporteeReview(EmployeesPerformReviewId))
            {
                return Json(new { success = false, message = "No attachment exists." }, JsonRequestBehavior.AllowGet);
            }
            PerformenceManagement objPerformenceManagement = new PerformenceManagement();
            // The file name comes from the review record written during upload, so it includes the
            // extension that was uploaded.
            string FullFileName = objPerformenceManagement.GetEmployeesPerformReviewFullFileName(EmployeesPerformReviewId);

            SettingsDAL objSettingsDAL = new SettingsDAL();

            bool isCloudApp = objSettingsDAL.GetIsCloudApp();
            // Download builds its paths with forward slashes while upload uses backslashes;
            // Windows file APIs accept both.
            string path = AppDomain.CurrentDomain.BaseDirectory + "EmployeesDocuments/" + FullFileName;
            if (isCloudApp)
            {
                // A missing DBName becomes null through ?. and is concatenated as an empty string.
                path = objSettingsDAL.GetRootAllAccountAppFolder() + Session["DBName"]?.ToString() + "/EmployeesDocuments/" + FullFileName;
            }
            if (System.IO.File.Exists(path))
            {
                byte[] fileBytes = System.IO.File.ReadAllBytes(path);
                // Reads the whole file into memory and sends it as application/octet-stream, using
                // the stored name as the download name.
                return File(fileBytes, System.Net.Mime.MediaTypeNames.Application.Octet, FullFileName);
            }
            else
            {
                return Json(new { success = false, message = "No attachment exists." }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// The manager-side review form, built with the same per-competency averaging as
        /// ViewEmployeeReviewForm. It differs in four ways: it uses the manager-assessment window,
        /// passes the session manager's id to the rating query, keeps only the manager participants
        /// the session employee actually is, and also admits PeerEmployee rows.
        /// </summary>
        public PartialViewResult ViewManagerReviewForm(string MainEmployeeId, string ReviewFormId, string ReviewPeroidFromDate, string EmployeeId)
        {
            ReviewPeroidFromDate = Convert.ToDateTime(ReviewPeroidFromDate).ToString("yyyy-MM-dd");
            // This filtered copy of the participants, not the full list, is what gets averaged and
            // sent to the view.
            List<Perform_ParticipantType> lstAllParticipantType1 = new List<Perform_ParticipantType>();
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            // Exposes the login user's employee code to the view.
            ViewBag.LoginUserEmployeeCode = objESSEmployee.EmployeeCode;
            string PrimaryManagerEmployeeId = objESSEmployee.EmployeeId.ToString();
            PerformenceManagement objPerformenceManagement = new PerformenceManagement();

            Perform_ReviewForm objPerform_ReviewForm = objPerformenceManagement.GetReviewFormDetailsForGoalSettings(Convert.ToInt16(ReviewFormId));
            // Saving is offered only from ManagerAssesmentBeginDate through
            // ManagerAssesmentEndDate, comparing dates only and including both ends.
            if (DateTime.Now.Date >= Convert.ToDateTime(objPerform_ReviewForm.ManagerAssesmentBeginDate).Date && DateTime.Now.Date <= Convert.ToDateTime(objPerform_ReviewForm.ManagerAssesmentEndDate).Date)
            {
                ViewBag.HideSaveButton = false;
            }
            else
            {
                ViewBag.HideSaveButton = true;
            }

            List<Perform_ParticipantType> lstAllParticipantType = objPerformenceManagement.GetEmployeeReviewFormWithParticipantRating(MainEmployeeId, EmployeeId, ReviewFormId, ReviewPeroidFromDate, PrimaryManagerEmployeeId);//Employee ReviewForm Details

            DataTable dtCompetencyRepository = objPerformenceManagement.GetEmployeeReviewFormCompetencyRepository(EmployeeId, ReviewFormId, ReviewPeroidFromDate);
            Perform_EmployeeReviewFinalResult objPerform_EmployeeReviewFinalResult = new Perform_EmployeeReviewFinalResult();
            objPerform_EmployeeReviewFinalResult.ComptencyRepositoryArray = new List<string>();

            Perform_ParticipantType objPerform_ParticipantType = new Perform_ParticipantType();//avrage rating
            objPerform_ParticipantType.EmployeeCode = "0";
            objPerform_ParticipantType.EmployeeName = "Avrage Rating";
            objPerform_ParticipantType.ParticipantType = "Avrage Rating";
            objPerform_ParticipantType.OverallCompetencyWeightage = new List<decimal>();
            // These two checks decide which manager participants the session employee may see for
            // this employee.
            bool IsPrimaryManager = objPerformenceManagement.IsPrimaryManager(MainEmployeeId, objESSEmployee.EmployeeId.ToString());
            bool IsSecondaryManager = objPerformenceManagement.IsSecondaryManager(MainEmployeeId, objESSEmployee.EmployeeId.ToString());

            // Non-manager participants always pass. A PrimaryManager or SecondaryManager entry
            // passes only when the session employee holds that role for MainEmployeeId.
            foreach (Perform_ParticipantType objPp in lstAllParticipantType)
            {
                if (objPp.ParticipantType == "PrimaryManager" || objPp.ParticipantType == "SecondaryManager")
                {
                    if ((objPp.ParticipantType == "PrimaryManager" && IsPrimaryManager) || (objPp.ParticipantType == "SecondaryManager" && IsSecondaryManager))
                    {
                        lstAllParticipantType1.Add(objPp);
                    }
                }
                else
                {
                    lstAllParticipantType1.Add(objPp);
                }
            }

            foreach (DataRow dr in dtCompetencyRepository.Rows)
            {
                int CompetencyRepositaryId = Convert.ToInt16(dr["CompetencyRepositaryId"]);
                string CompetencyName = dr["CompetencyName"].ToString();
                objPerform_EmployeeReviewFinalResult.ComptencyRepositoryArray.Add(CompetencyName);

                decimal AvrageOverallCompetencyWeightage = 0;
                decimal DirectReporteeOverallCompetencyWeightage = 0;
                int DirectReporteeCount = 0;
                decimal PrimaryManagerOverallCompetencyWeightage = 0;
                int PrimaryManagerCount = 0;
                decimal SecondaryManagerOverallCompetencyWeightage = 0;
                int SecondaryManagerCount = 0;
                decimal SelfOverallCompetencyWeightage = 0;
                int SelfCount = 0;

                foreach (Perform_ParticipantType objInnerPerform_ParticipantType in lstAllParticipantType1)
                {
                    bool IsConsiderEmployeeRatingInFinalTotal = Convert.ToBoolean(objPerform_ReviewForm.DefaultIsConsiderEmployeeRatingInFinalTotal);
                    bool IsConsiderPrimaryManagerRatingInFinalTotal = Convert.ToBoolean(objPerform_ReviewForm.DefaultIsConsiderPrimaryManagerRatingInFinalTotal);
                    bool IsConsiderSecondaryManagerRatingInFinalTotal = Convert.ToBoolean(objPerform_ReviewForm.DefaultIsConsiderSecondaryManagerRatingInFinalTotal);
                    bool IsConsiderDirectReporteeInFinalTotal = Convert.ToBoolean(objPerform_ReviewForm.DefaultIsConsiderDirectReporteeInFinalTotal);

                    // PeerEmployee entries count only when the direct-reportee flag is on. Their
                    // sums are appended to their own list, but they fall into no type bucket, so
                    // they add nothing to the average.
                    if ((objInnerPerform_ParticipantType.ParticipantType == "Self" && IsConsiderEmployeeRatingInFinalTotal) || (objInnerPerform_ParticipantType.ParticipantType == "DirectReportee" && IsConsiderDirectReporteeInFinalTotal) || (objInnerPerform_ParticipantType.ParticipantType == "PeerEmployee" && IsConsiderDirectReporteeInFinalTotal) || (objInnerPerform_ParticipantType.ParticipantType == "PrimaryManager" && IsConsiderPrimaryManagerRatingInFinalTotal) || (objInnerPerform_ParticipantType.ParticipantType == "SecondaryManager" && IsConsiderSecondaryManagerRatingInFinalTotal))
                    {
                        // Sums GivenRating for this competency over the participant's rows, in the
                        // same way as the employee view.
                        decimal EmployeesOverallCompetencyWeightage = objInnerPerform_ParticipantType.objListPerform_EmployeesPerformReview.Where(obj => obj.CompetencyRepositaryId == CompetencyRepositaryId).ToList().Sum(item => item.GivenRating);
                        if (EmployeesOverallCompetencyWeightage > 0)
                        {
                            if (objInnerPerform_ParticipantType.ParticipantType == "DirectReportee")
                            {
                                DirectReporteeOverallCompetencyWeightage += EmployeesOverallCompetencyWeightage;
                                DirectReporteeCount++;
                            }
                            else if (objInnerPerform_ParticipantType.ParticipantType == "PrimaryManager")
                            {
                                PrimaryManagerOverallCompetencyWeightage += EmployeesOverallCompetencyWeightage;
                                PrimaryManagerCount++;
                            }
                            else if (objInnerPerform_ParticipantType.ParticipantType == "SecondaryManager")
                            {
                                SecondaryManagerOverallCompetencyWeightage += EmployeesOverallCompetencyWeightage;
                                SecondaryManagerCount++;
                            }
                            else if (objInnerPerform_ParticipantType.ParticipantType == "Self")
                            {
                                SelfOverallCompetencyWeightage += EmployeesOverallCompetencyWeightage;
                                SelfCount++;
                            }
                        }

                        objInnerPerform_ParticipantType.OverallCompetencyWeightage.Add(EmployeesOverallCompetencyWeightage);
                    }

                    //	Avrage Rating                      Direct Reportees Rating                    Managers Rating		
                    AvrageOverallCompetencyWeightage = (SelfCount == 0 ? 0 : SelfOverallCompetencyWeightage / SelfCount) +
                        (PrimaryManagerCount == 0 ? 0 : PrimaryManagerOverallCompetencyWeightage / PrimaryManagerCount) +
                        (SecondaryManagerCount == 0 ? 0 : SecondaryManagerOverallCompetencyWeightage / SecondaryManagerCount) +
                        (DirectReporteeCount == 0 ? 0 : DirectReporteeOverallCompetencyWeightage / DirectReporteeCount);

                }
                // Rounds to two decimals with half-to-even rounding and appends one value per
                // competency row.
                objPerform_ParticipantType.OverallCompetencyWeightage.Add(Math.Round(Convert.ToDecimal(AvrageOverallCompetencyWeightage), 2));
            }
            // The average row goes last, after the filtered participants.
            lstAllParticipantType1.Add(objPerform_ParticipantType);
            objPerform_EmployeeReviewFinalResult.objListPerform_ParticipantType = lstAllParticipantType1;
            return PartialView(objPerform_EmployeeReviewFinalResult);
        }

        public JsonResult SaveEmployeeReviewForm(List<Perform_EmployeesPerformReview> objPerform_EmployeesPerformReviewList)
        {
            // success is always true when the save returns; message carries the outcome from
            // SaveEmployeeOrManagerReviewForm.
            string message = new PerformenceManagement().SaveEmployeeOrManagerReviewForm(objPerform_EmployeesPerformReviewList);
            return Json(new { success = true, message = message }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Returns the shell view; its grid rows come from EmployeeGoalSetByManagerListIndexAsyc.
        /// </summary>
        public ActionResult EmployeeGoalSetByManagerList()
        {
            return PartialView();
        }

        public ActionResult EmployeeGoalSetByManagerListIndexAsyc([DataSourceRequest] DataSourceRequest objRequest)
        {
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];

            // Only goals for the session employee's reportees are requested, passed as one
            // comma-separated id string.
            string ReportingEmployeeIds = String.Join(",", objESSEmployee.ReportingEmployees.ToArray());


            PerformenceManagement objPerformenceManagement = new PerformenceManagement();
            // ToDataSourceResult applies the Kendo grid's paging, sorting and filtering from
            // objRequest to the collection that GetEmployeeGoalSetByManager returns.
            DataSourceResult result = objPerformenceManagement.GetEmployeeGoalSetByManager(ReportingEmployeeIds).ToDataSourceResult(objRequest);
            return Json(result, JsonRequestBehavior.AllowGet);
        }
    }
}
