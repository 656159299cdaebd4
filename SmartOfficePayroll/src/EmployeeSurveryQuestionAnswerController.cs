/*
 * Serves the survey pages of an employee self-service area and saves survey answers. Index and
 * ManagerIndex render views whose Kendo grids call the matching Asyc actions, which list the
 * surveys mapped to the signed-in employee. ReadSurvey and ManagerViewSurvey load a survey's
 * questions and, once answers exist, pass score totals to the view and hide the save button.
 * AddEdit reads the posted form by field-name patterns, stores one answer row per question, then
 * records the survey score against a training entry. Most actions expect Session["objESSEmployee"]
 * to hold an ESSEmployee, and each action uses its own EmployeeDAL.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Mvc;


namespace SmartOfficePayroll.Controllers
{
    public class EmployeeSurveryQuestionAnswerController : Controller
    {
        /// <summary>
        /// Renders the employee survey list view. Its grid loads rows from IndexAsyc.
        /// </summary>
        public ActionResult Index()
        {
            return PartialView();
        }

        /// <summary>
        /// Returns the surveys mapped to the session employee as a Kendo grid result. Only rows the
        /// employee may view are included.
        /// </summary>
        public ActionResult IndexAsyc([DataSourceRequest] DataSourceRequest objRequest)
        {
            var objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            int EmployeeId = objESSEmployee.EmployeeId;

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            // The extra filter text is appended to the data layer's query, so it keeps its leading
            // space and "and". IsforManager false selects the employee's own mappings.
            DataTable objDataTable = objEmployeeDAL.Get_HRMS_EmployeeMappedSurvery(EmployeeId: EmployeeId , IsforManager :false,AdditionalQuery : " and CanEmployeeViewSurvey=1");
            // Applies the grid request's paging, sorting and filtering to the whole table before
            // serialising.
            var objDataResult = objDataTable.ToDataSourceResult(objRequest);
            // AllowGet is required because the grid may read with GET, which MVC refuses to answer
            // with JSON otherwise.
            return Json(objDataResult, JsonRequestBehavior.AllowGet);
        }


        /// <summary>
        /// Renders the manager's survey list view. Its grid loads rows from ManagerIndexAsyc.
        /// </summary>
        public ActionResult ManagerIndex()
        {
            return PartialView();
        }

        /// <summary>
        /// Same flow as IndexAsyc, but asks for manager mappings and keeps only rows a manager may
        /// view.
        /// </summary>
        public ActionResult ManagerIndexAsyc([DataSourceRequest] DataSourceRequest objRequest)
        {

            var objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            int EmployeeId = objESSEmployee.EmployeeId;

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            DataTable objDataTable = objEmployeeDAL.Get_HRMS_EmployeeMappedSurvery(EmployeeId: EmployeeId, IsforManager: true, AdditionalQuery: " and CanManagerViewSurvery=1");
            var objDataResult = objDataTable.ToDataSourceResult(objRequest);
            return Json(objDataResult, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Shows one survey to the signed-in employee. EmployeeTrainingId is passed to the view so
        /// a later AddEdit post can link the score to that training entry.
        /// </summary>
        public ActionResult ReadSurvey(int SurveryId,int EmployeeTrainingId = 0)
        {

            var objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            int EmployeeId = objESSEmployee.EmployeeId;

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            // A manager id of 0 asks for the employee's own view. Item1 holds the question rows
            // and Item2 a comma-separated list of survey ids.
            var Result1 = objEmployeeDAL.Get_HRMS_SurveryQuestion(EmployeeId, 0, SurveryId);
            List<HRMS_EmployeeMappedSurvery> ObjList = Result1.Item1;



            // The save button starts visible and is hidden only once a listed survey already has
            // answers from this employee.
            ViewBag.HideSaveButton = false;

            if (!string.IsNullOrWhiteSpace(Result1.Item2))
            {
                // Blank entries, such as the one after a trailing comma in "5,7,", are skipped by
                // the check below. Each id goes through Convert.ToInt16, so a value outside
                // -32768..32767 throws OverflowException.
                foreach (var item in Result1.Item2.Split(','))
                {
                    if (EmployeeId > 0 && !string.IsNullOrWhiteSpace(item))
                    {
                        bool IsAlreadyAnswerGiven = objEmployeeDAL.IsAlreadyAnswerGiven(EmployeeId, Convert.ToInt16(item));
                        // Details come from the requested SurveryId, not the loop item. The score
                        // flags are therefore the same on every pass.
                        var objHRMS_Survery = objEmployeeDAL.Get_HRMS_SurveryDetails(Convert.ToInt16(SurveryId));
                        ViewBag.IsScoreBasedSurvery = objHRMS_Survery.IsScoreBasedSurvery;

                        // If any listed id has answers, the save button stays hidden, because a
                        // later unanswered id never sets it back to false.
                        if (IsAlreadyAnswerGiven)
                        {
                            if (objHRMS_Survery.IsScoreBasedSurvery)
                            {
                                ViewBag.TotalScoreAchieved = objEmployeeDAL.GetTotalScoreAchieved(EmployeeId, Convert.ToInt16(SurveryId));
                                ViewBag.TotalPassingScore = objHRMS_Survery.TotalPassingScore;
                                ViewBag.TotalScore = objHRMS_Survery.TotalScore;
                            }

                            ViewBag.HideSaveButton = true;
                        }
                    }
                }
            }

            ViewBag.SurveryIds = Result1.Item2;

            ViewBag.EmployeeTrainingId = EmployeeTrainingId;

            return PartialView(ObjList);
        }

        /// <summary>
        /// Passes the chosen employee, survey and view permission to the view, which uses them to
        /// load the answer sheet.
        /// </summary>
        public ActionResult ViewSurvey(int EmployeeId, int SurveryId,string SurveryName,bool CanManagerViewEmployeeSurveryDetails)
        {

            var objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            int ManagerEmployeeId = objESSEmployee.EmployeeId;

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            ViewBag.EmployeeId = EmployeeId;
            ViewBag.SurveryId = SurveryId;
            ViewBag.SurveryName = SurveryName;
            ViewBag.CanManagerViewEmployeeSurveryDetails = CanManagerViewEmployeeSurveryDetails;

            return PartialView();
        }

        /// <summary>
        /// Shows a survey's questions for one employee, as seen by the signed-in manager. The
        /// manager's id is sent to the question query.
        /// </summary>
        public ActionResult ManagerViewSurvey(int EmployeeId, int SurveryId)
        {

            var objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            int ManagerId = objESSEmployee.EmployeeId;

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            ViewBag.EmployeeName = objEmployeeDAL.GetEmployeeNameByEmployeeId(EmployeeId.ToString());
            var Result1 = objEmployeeDAL.Get_HRMS_SurveryQuestion(EmployeeId, ManagerId, SurveryId);
            ViewBag.SurveryIds = Result1.Item2;
            List<HRMS_EmployeeMappedSurvery> ObjList = Result1.Item1;

            // The answered check and the score display follow the same rules as ReadSurvey, but
            // they use the employee from the route rather than the session.
            ViewBag.HideSaveButton = false;

            if (!string.IsNullOrWhiteSpace(Result1.Item2))
            {
                foreach (var item in Result1.Item2.Split(','))
                {
                    if (EmployeeId > 0 && !string.IsNullOrWhiteSpace(item))
                    {
                        bool IsAlreadyAnswerGiven = objEmployeeDAL.IsAlreadyAnswerGiven(EmployeeId, Convert.ToInt16(item));
                        var objHRMS_Survery = objEmployeeDAL.Get_HRMS_SurveryDetails(Convert.ToInt16(SurveryId));
                        ViewBag.IsScoreBasedSurvery = objHRMS_Survery.IsScoreBasedSurvery;

                        if (IsAlreadyAnswerGiven)
                        {
                            if (objHRMS_Survery.IsScoreBasedSurvery)
                            {
                                ViewBag.TotalScoreAchieved = objEmployeeDAL.GetTotalScoreAchieved(EmployeeId, Convert.ToInt16(SurveryId));
                                ViewBag.TotalPassingScore = objHRMS_Survery.TotalPassingScore;
                                ViewBag.TotalScore = objHRMS_Survery.TotalScore;
                               
                            }

                            ViewBag.HideSaveButton = true;
                        }
                    }
                }
            }

            ViewBag.ManagerEmployeeId = EmployeeId;

            return PartialView(ObjList);
        }


        /// <summary>
        /// Saves the posted answers for each survey id in SurveryIds. An EmployeeId of 0 means the
        /// signed-in employee is answering. A positive value means the signed-in manager is
        /// answering for that employee. Every survey is checked and stored in list order, and the
        /// JSON result reports the first failure or a final success.
        /// </summary>
        [HttpPost]
        public JsonResult AddEdit(FormCollection objFormCollection,string SurveryIds, int EmployeeId = 0,int EmployeeTrainingId=0)
        {

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();

            // SurveryIds must be present. A trailing comma is removed so the split yields no empty
            // last id, e.g. "5,7," becomes "5" and "7".
            SurveryIds = SurveryIds.TrimEnd(',');

            // The posted value is kept separately because EmployeeId is overwritten below with the
            // session employee's id when the employee answers for themselves.
            int PostedEmployeeId = EmployeeId;

            if (!string.IsNullOrWhiteSpace(SurveryIds))
            {
                foreach (var Surveryitem in SurveryIds.Split(','))
                {
                    var objSurveryDetails = objEmployeeDAL.Get_HRMS_SurveryDetails(Convert.ToInt16(Surveryitem));

                    // Self-answering is refused when the survey does not allow employee answers.
                    if (PostedEmployeeId == 0 && !objSurveryDetails.CanEmployeeGiveAnswer)
                        return Json(new { success = false, responseText = "You cannot submit this survery", returnUrl = Url.Action("Index", "EmployeeSurveryQuestionAnswer") });


                    // Manager answering is refused unless the survey allows manager answers and
                    // the session's ReportingEmployees contains the target id's text.
                    if (PostedEmployeeId > 0 && (!objSurveryDetails.CanManagerGiveanswer || !(Session["objESSEmployee"] as ESSEmployee).ReportingEmployees.Contains(PostedEmployeeId.ToString())))
                        return Json(new { success = false, responseText = "You cannot submit this survery", returnUrl = Url.Action("Index", "EmployeeSurveryQuestionAnswer") });


                    // Returns the survey's question ids as comma-separated text. Each id then
                    // drives one pass of the question loop below.
                    string QuestinIds = objEmployeeDAL.GetQuestionIds(Convert.ToInt16(Surveryitem));

                    var objESSEmployee = Session["objESSEmployee"] as ESSEmployee;

                    // ManagerId stays 0 for self-answers, so saved rows carry 0 when no manager
                    // was involved.
                    int ManagerId = 0;

                    if (PostedEmployeeId == 0)
                    {
                        EmployeeId = objESSEmployee.EmployeeId;
                    }
                    else if (PostedEmployeeId > 0)
                    {
                        ManagerId = objESSEmployee.EmployeeId;
                    }

                    // Stops at the first survey that already has answers. Surveys earlier in the
                    // list have already been stored and scored by then.
                    if (objEmployeeDAL.IsAlreadyAnswerGiven(EmployeeId, Convert.ToInt16(Surveryitem)))
                    {
                        return Json(new { success = false, responseText = "Form has already submitted!", returnUrl = Url.Action("Index", "EmployeeSurveryQuestionAnswer") });
                    }

                   
                   decimal surveryscore;



                    foreach (var item in QuestinIds.Split(','))
                    {
                        HRMS_EmployeeSurveryQuestionAnswer ObjHRMS_EmployeeSurveryQuestionAnswer = new HRMS_EmployeeSurveryQuestionAnswer();
                        // Item1 is the question type that picks the branch below. Item2 is the
                        // question's full score, used as the base for every scored type.
                        var DefaultTuple = objEmployeeDAL.GetQuestionType(Convert.ToInt16(item));
                        string QuestionType = DefaultTuple.Item1;
                        int DefaultTupleAchivedScore = DefaultTuple.Item2;

                        ObjHRMS_EmployeeSurveryQuestionAnswer.SurveryId = Convert.ToInt16(Surveryitem);



                        // Each checkbox is posted as "chk_{question}_{option}". The third segment
                        // after splitting on '_' is the option value, e.g. "chk_12_3" gives "3".
                        if (QuestionType == "MultipleChoice")
                        {
                            // The full score is kept unless a checked option fails the answer
                            // check. One wrong choice sets the whole question to 0.
                            var AchivedScore = DefaultTupleAchivedScore;
                            var EmployeeSelectedOption = "";

                            string InputId = "chk_" + item;

                            foreach (var RadioItem in objFormCollection.AllKeys.Where(x => x.StartsWith(InputId)))
                            {
                                // A checked MVC checkbox helper posts "true,false", so only the
                                // first part shows whether the box was ticked.
                                if (Convert.ToBoolean((objFormCollection[RadioItem] as string).Split(',')[0]))
                                {
                                    string optionValue = Convert.ToString(RadioItem.Split('_')[2]);

                                    var PassingOptionTuple = objEmployeeDAL.CheckAnswer(Convert.ToInt16(item), optionValue);

                                    // Names of the chosen options are joined with commas, and the
                                    // trailing comma is trimmed after the loop.
                                    EmployeeSelectedOption += PassingOptionTuple.Item1+",";

                                    if (PassingOptionTuple.Item2 == 0)
                                    {
                                        AchivedScore = 0;
                                    }

                                }

                            }

                            EmployeeSelectedOption = EmployeeSelectedOption.TrimEnd(',');

                            ObjHRMS_EmployeeSurveryQuestionAnswer.EmployeeId = EmployeeId;
                            ObjHRMS_EmployeeSurveryQuestionAnswer.QuestionId = Convert.ToInt16(item);
                            ObjHRMS_EmployeeSurveryQuestionAnswer.EmployeeSelectedOption = EmployeeSelectedOption;
                            ObjHRMS_EmployeeSurveryQuestionAnswer.EmployeeEnterRemarks = "";
                            ObjHRMS_EmployeeSurveryQuestionAnswer.StarAchivedScore = 0;
                            ObjHRMS_EmployeeSurveryQuestionAnswer.AchivedScore = AchivedScore;

                            ObjHRMS_EmployeeSurveryQuestionAnswer.ManagerId = ManagerId;

                            string EachQuestionComment = "";
                            // The optional per-question comment uses
                            // "TextBox_QuestionComment_{question}_{survey}". It is stored as empty
                            // when that field is not posted.
                            string tb_EachQuestioncomments = "TextBox_QuestionComment_" + item + "_" + Surveryitem;
                            if (objFormCollection[tb_EachQuestioncomments] != null)
                            {
                                EachQuestionComment = objFormCollection[tb_EachQuestioncomments].ToString();
                            }
                            ObjHRMS_EmployeeSurveryQuestionAnswer.EachQuestionComments = EachQuestionComment;

                            objEmployeeDAL.Add_HRMS_EmployeeSurveryQuestionAnswer(ObjHRMS_EmployeeSurveryQuestionAnswer);


                        }

                        // The chosen option arrives under "engine_{question}". The full score is
                        // given only when the answer check returns a positive second value, and 0
                        // otherwise.
                        if (QuestionType == "SingleChoice")
                        {
                            string optionValue = Convert.ToString(objFormCollection["engine_" + item]);
                            var PassingOptionTuple = objEmployeeDAL.CheckAnswer(Convert.ToInt16(item), optionValue);

                            int AchivedScore = 0;

                            if (PassingOptionTuple.Item2>0)
                            {
                                AchivedScore = DefaultTupleAchivedScore;
                            }

                            ObjHRMS_EmployeeSurveryQuestionAnswer.EmployeeId = EmployeeId;
                            ObjHRMS_EmployeeSurveryQuestionAnswer.QuestionId = Convert.ToInt16(item);
                            ObjHRMS_EmployeeSurveryQuestionAnswer.EmployeeSelectedOption = PassingOptionTuple.Item1;
                            ObjHRMS_EmployeeSurveryQuestionAnswer.EmployeeEnterRemarks = "";
                            ObjHRMS_EmployeeSurveryQuestionAnswer.StarAchivedScore = 0;
                            ObjHRMS_EmployeeSurveryQuestionAnswer.AchivedScore = AchivedScore;

                            ObjHRMS_EmployeeSurveryQuestionAnswer.ManagerId = ManagerId;

                            string EachQuestionComment = "";
                            string tb_EachQuestioncomments = "TextBox_QuestionComment_" + item + "_" + Surveryitem;
                            if (objFormCollection[tb_EachQuestioncomments] != null)
                            {
                                EachQuestionComment = objFormCollection[tb_EachQuestioncomments].ToString();
                            }
                            ObjHRMS_EmployeeSurveryQuestionAnswer.EachQuestionComments = EachQuestionComment;

                            objEmployeeDAL.Add_HRMS_EmployeeSurveryQuestionAnswer(ObjHRMS_EmployeeSurveryQuestionAnswer);
                        }


                        // Free-text answers come from "TextBox_1_{question}_{survey}", and the
                        // form must contain that key. A row is written only for non-blank text,
                        // and it gets the full score without any check.
                        if (QuestionType == "TextArea")
                        {
                            string tb_name_user_comment_yes = "TextBox_1_" + item + "_" + Surveryitem;

                            string UserComment = objFormCollection[tb_name_user_comment_yes].ToString();

                            if (!string.IsNullOrWhiteSpace(UserComment))
                            {
                                ObjHRMS_EmployeeSurveryQuestionAnswer.EmployeeId = EmployeeId;
                                ObjHRMS_EmployeeSurveryQuestionAnswer.QuestionId = Convert.ToInt16(item);
                                ObjHRMS_EmployeeSurveryQuestionAnswer.EmployeeSelectedOption = "";
                                ObjHRMS_EmployeeSurveryQuestionAnswer.EmployeeEnterRemarks = UserComment;
                                ObjHRMS_EmployeeSurveryQuestionAnswer.StarAchivedScore = 0;
                                ObjHRMS_EmployeeSurveryQuestionAnswer.AchivedScore = DefaultTupleAchivedScore;

                                ObjHRMS_EmployeeSurveryQuestionAnswer.ManagerId = ManagerId;

                                objEmployeeDAL.Add_HRMS_EmployeeSurveryQuestionAnswer(ObjHRMS_EmployeeSurveryQuestionAnswer);
                            }

                        }

                        // Star inputs are named "rating_1_{question}_{survey}_{max}". The fifth
                        // segment gives the maximum star count. If several keys match, the last
                        // one decides both the maximum and the field that is read.
                        if (QuestionType == "Star")
                        {

                            string InputID = "rating_1_" + item + "_" + Surveryitem;


                            string starVoteItem = "";
                            decimal MaximumStarRating = 0;
                            foreach (var RadioItem in objFormCollection.AllKeys.Where(x => x.StartsWith(InputID)))
                            {
                                MaximumStarRating = Convert.ToInt16(RadioItem.Split('_')[4]);
                                starVoteItem = Convert.ToString(RadioItem);
                            }
                            // Convert.ToInt16 turns a missing value (a null string) into 0, so an
                            // unrated question scores 0.
                            var StarScore = Convert.ToInt16(objFormCollection[starVoteItem]);
                            // Score is scaled by the stars given, e.g. 4 of 5 stars on a question
                            // worth 10 gives 4/5*10 = 8. With no matching key the maximum is 0,
                            // and the score is 0 rather than a division by zero.
                            decimal AchivedScore = MaximumStarRating > 0 ? ((decimal)StarScore / MaximumStarRating) * DefaultTupleAchivedScore : 0;

                            ObjHRMS_EmployeeSurveryQuestionAnswer.EmployeeId = EmployeeId;
                            ObjHRMS_EmployeeSurveryQuestionAnswer.QuestionId = Convert.ToInt16(item);
                            ObjHRMS_EmployeeSurveryQuestionAnswer.EmployeeSelectedOption = "";
                            ObjHRMS_EmployeeSurveryQuestionAnswer.EmployeeEnterRemarks = "";
                            ObjHRMS_EmployeeSurveryQuestionAnswer.StarAchivedScore = StarScore;
                            ObjHRMS_EmployeeSurveryQuestionAnswer.AchivedScore = AchivedScore;

                            ObjHRMS_EmployeeSurveryQuestionAnswer.ManagerId = ManagerId;

                            string EachQuestionComment = "";
                            string tb_EachQuestioncomments = "TextBox_QuestionComment_" + item + "_" + Surveryitem;
                            if(objFormCollection[tb_EachQuestioncomments] !=null)
                            {
                                EachQuestionComment = objFormCollection[tb_EachQuestioncomments].ToString();
                            }
                            ObjHRMS_EmployeeSurveryQuestionAnswer.EachQuestionComments = EachQuestionComment;

                            objEmployeeDAL.Add_HRMS_EmployeeSurveryQuestionAnswer(ObjHRMS_EmployeeSurveryQuestionAnswer);
                        }

                    }


                   // Once all of a survey's questions are stored, the data layer totals the score
                   // for this employee and survey. That score is then written to the training
                   // entry given by EmployeeTrainingId, which defaults to 0.
                   surveryscore= objEmployeeDAL.UpdateSurveryScore(EmployeeId, Convert.ToInt16(Surveryitem), objESSEmployee.EmployeeCode);
                    objEmployeeDAL.UpdateEmployeeTraining(EmployeeTrainingId, surveryscore);
                }
            }


            return Json(new { success = true, responseText = "Save Successfully !", returnUrl = Url.Action("Index", "EmployeeSurveryQuestionAnswer") });

        }

        /// <summary>
        /// Removes rows from the answer table whose EmployeeHelpDeskTicketId column equals the
        /// argument. Any exception is returned to the caller as a failed JSON result carrying its
        /// message.
        /// </summary>
        public JsonResult Delete(int EmployeeHelpDeskTicketId = 0)
        {
            try
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                objEmployeeDAL.DeleteData(TableName: "HRMS_EmployeeSurveryQuestionAnswer", ColumnName: "EmployeeHelpDeskTicketId", ColumnValue: EmployeeHelpDeskTicketId.ToString());
                return Json(new { success = true, responseText = "HRMS_EmployeeSurveryQuestionAnswer Deleted Successfully." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = false, responseText = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

    }
}
