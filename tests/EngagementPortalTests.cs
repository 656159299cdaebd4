/*
 * Tests the employee portal's training, survey, goal-rating, OKR, helpdesk-ticket and checklist
 * features against the test database, calling the data access classes directly or through
 * controllers. Each test first builds its own rows, either through small SQL helpers (Insert,
 * Employee, Survey, Question, ReviewForm, OKRs, HelpdeskCategory) or through the code being
 * tested. It then calls a DAL method or a controller action and checks the result against DAL
 * reads or raw SQL counts. Controllers run inside PortalHttpContext or UploadHttpContext, whose
 * in-memory session holds the signed-in ESSEmployee under "objESSEmployee". Helpers that take an
 * id need that row first: Employee before its reportees, Survey before Question before Option, and
 * ReviewForm before Goals and AddManagerGoal.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using SmartOfficePayroll.Controllers;
using Xunit;
using static Tests.AttendanceLeavePortalTests;

namespace Tests
{
    /// <summary>
    /// The portal's trainings, surveys, performance reviews, OKRs, helpdesk tickets and onboarding checklists (their
    /// controllers) through the data access they call; the survey answers through the controller itself,
    /// whose action scores them. Each test makes its own manager and reportee (codes P10xx).
    /// </summary>
    public class EngagementPortalTests
    {
        /// <summary>
        /// objSettingsDAL runs the raw SQL used for setup and for checks, while objEmployeeDAL is
        /// the data access being tested; each test instance gets its own pair.
        /// </summary>
        readonly SettingsDAL objSettingsDAL = new SettingsDAL();
        readonly EmployeeDAL objEmployeeDAL = new EmployeeDAL();
        /// <summary>
        /// Static, so the count is shared by every instance xUnit creates (one per test) and keeps
        /// rising across a whole run; Employee uses it to keep employee codes apart.
        /// </summary>
        static int intLastCode = 0;

        /// <summary>
        /// Runs before every test because xUnit builds a fresh instance of the class for each one,
        /// so the database step comes ahead of any helper's SQL.
        /// </summary>
        public EngagementPortalTests()
        {
            TestDatabase.EnsureCreated();
        }

        int Scalar(string strSQL, params object[] objValues)
        {
            return objSettingsDAL.eTime_ExecuteScalarIntWithParameters(strSQL, "", objValues);
        }

        // Runs an insert and returns the identity the table gave the row.
        int Insert(string strSQL, string strIdOfTable, params object[] objValues)
        {
            // The insert runs first and the id is read afterwards, so the result is the table's
            // largest id; it is the new row's id only while nothing else inserts into that table
            // between the two statements.
            objSettingsDAL.eTime_ExecuteNonQueryWithParameters(strSQL, "", objValues);
            // strIdOfTable is "Table.IdColumn"; for "Employees.EmployeeId" this runs "select
            // max(EmployeeId) from Employees". A name without a dot makes Split('.')[1] throw.
            return Scalar("select max(" + strIdOfTable.Split('.')[1] + ") from " + strIdOfTable.Split('.')[0]);
        }

        // A working employee; with a manager, reporting to him as primary.
        int Employee(string strName, int intManagerId = 0)
        {
            // The code is "P10", the counter as two digits and the tick count from position 12 on.
            // The third call with an 18-digit tick count ending in 345678 gives "P1003345678". The
            // code is also stored as the device code.
            string strCode = "P10" + (++intLastCode).ToString("00") + DateTime.Now.Ticks.ToString().Substring(12);
            int intId = Insert("Insert into Employees(EmployeeName,EmployeeCode,EmployeeCodeInDevice,RecordStatus,CompanyId,DepartmentId,CategoryId,Status) values(@p0,@p1,@p1,1,1,1,1,'Working')", "Employees.EmployeeId", strName, strCode);
            // Only a positive manager id adds the 'Primary' reporting row, so Employee("x") makes
            // a standalone employee and Employee("x", id) makes a reportee of id.
            if (intManagerId > 0)
            {
                objSettingsDAL.eTime_ExecuteNonQueryWithParameters("Insert into EmployeeReportingManagers(EmployeeId,ReportingManagerId,ManagerLevel) values(@p0,@p1,'Primary')", "", intId, intManagerId);
            }
            return intId;
        }

        #region Trainings and surveys

        /// <summary>
        /// Every survey made here has the same name and trigger and fixed total and passing scores;
        /// the flags choose whether answers score and whether an employee or a manager may answer
        /// it.
        /// </summary>
        int Survey(bool IsScoreBased, bool CanEmployeeGiveAnswer = true, bool CanManagerGiveanswer = false)
        {
            int intSurveryId = Insert("Insert into HRMS_Survery(SurveryName,SurveryTriggerOn,IsScoreBasedSurvery,TotalScore,TotalPassingScore,CanEmployeeGiveAnswer,CanManagerGiveanswer) values('Fire safety feedback','OnTraining',@p0,14,6,@p1,@p2)",
                "HRMS_Survery.SurveryId", IsScoreBased, CanEmployeeGiveAnswer, CanManagerGiveanswer);
            return intSurveryId;
        }

        int Question(int intSurveryId, string strType, int intScore, int intSequenceNo, params object[] objOptions)
        {
            // Every question gets a maximum star rating of 5; the Star questions' form keys below
            // end in "_5" to match it.
            int intQuestionId = Insert("Insert into HRMS_SurveryQuestion(SurveryId,Question,QuestionType,Score,MaximumStarRating,SequenceNo) values(@p0,'Q',@p1,@p2,5,@p3)", "HRMS_SurveryQuestion.QuestionId", intSurveryId, strType, intScore, intSequenceNo);
            // objOptions comes in pairs of option name and passing flag, so its length must be
            // even; "Car park", true, "Canteen", false makes two options with SequenceNo 0 and 2,
            // because i steps by two.
            for (int i = 0; i < objOptions.Length; i += 2)
            {
                Insert("Insert into HRMS_SurveryQuestionOption(QuestionId,OptionName,IsPassingOption,SequenceNo) values(@p0,@p1,@p2,@p3)", "HRMS_SurveryQuestionOption.QuestionOptionId", intQuestionId, objOptions[i], objOptions[i + 1], i);
            }
            return intQuestionId;
        }

        int Option(int intQuestionId, string strName)
        {
            // Finds an option's id by its name within one question; tests use it to post the
            // option id the form would send.
            return Scalar("select QuestionOptionId from HRMS_SurveryQuestionOption where QuestionId=@p0 and OptionName=@p1", intQuestionId, strName);
        }

        // A portal controller (survey, ticket), with the signed-in employee in its session.
        static T SignedIn<T>(int intEmployeeId) where T : Controller, new()
        {
            // A new controller per call, each with its own context and session, so two SignedIn
            // controllers never share signed-in state.
            var objController = new T();
            var objHttpContext = new PortalHttpContext();
            // The action reads the signed-in employee from this session key; EmployeeCode is built
            // from the id only so that it is filled.
            objHttpContext.Session["objESSEmployee"] = new ESSEmployee { EmployeeId = intEmployeeId, EmployeeCode = "P10-" + intEmployeeId };
            objController.ControllerContext = new ControllerContext(objHttpContext, new RouteData(), objController);
            // The UrlHelper has an empty route collection, which is enough for actions that build
            // a UrlHelper-based value without needing a real route.
            objController.Url = new UrlHelper(new RequestContext(objHttpContext, new RouteData()), new RouteCollection());
            return objController;
        }

        [Fact]
        public void AManagerNominatesAReporteeForATrainingSlotAndApprovesIt()
        {
            int intManagerId = Employee("Asha");
            int intReporteeId = Employee("Ravi", intManagerId);
            // SurveryId 0 gives a training with no feedback survey attached.
            int intTrainingId = Insert("Insert into HRMS_TrainingDetails(TrainingName,SurveryId) values('Fire safety',0)", "HRMS_TrainingDetails.TrainingId");
            int intSlotId = Insert("Insert into HRMS_Training_ScheduleSlot(TrainingId,TrainingScheduleSlotName,TrainingStartDate,TrainingEndDate) values(@p0,'December batch',@p1,@p2)", "HRMS_Training_ScheduleSlot.TrainingScheduleSlotId",
                intTrainingId, new DateTime(2026, 12, 20), new DateTime(2026, 12, 21));

            // EmployeeTrainingsController.AddEdit: one request per nominated employee; the slot gives training and dates.
            objEmployeeDAL.Add_HRMS_Training_EmployeeTraining(new HRMS_Training_EmployeeTraining { EmployeeId = intReporteeId, TrainingScheduleSlotId = intSlotId, ManagerRemarks = "Please attend" });
            // As the test uses them, the first flag lists the manager's team rather than the
            // employee's own requests, and the second picks approved (true) or not yet approved
            // (false); before approval the pending list holds the one request and the approved
            // list is empty.
            var objNominated = objEmployeeDAL.Get_HRMS_Training_EmployeeTraining(intManagerId, true, false).Single();
            Assert.Equal(intReporteeId, objNominated.EmployeeId);
            Assert.Equal("Fire safety", objNominated.TrainingName);
            // FromDate comes back as a yyyy-MM-dd string taken from the slot's start date, not
            // from the request, which was saved without dates.
            Assert.Equal("2026-12-20", objNominated.FromDate);
            Assert.Equal(0, objNominated.IsApproved);
            Assert.Empty(objEmployeeDAL.Get_HRMS_Training_EmployeeTraining(intManagerId, true, true));

            // Approve with 1 sets IsApproved; the same request then leaves the pending list and
            // appears in the approved one.
            objEmployeeDAL.Approve(objNominated.EmployeeTrainingId, 1);
            Assert.Equal(1, objEmployeeDAL.Get_HRMS_Training_EmployeeTrainingDetails(objNominated.EmployeeTrainingId).IsApproved);
            Assert.Single(objEmployeeDAL.Get_HRMS_Training_EmployeeTraining(intManagerId, true, true));
        }

        [Fact]
        public void OnlyTheReporteesManagerApprovesTheirTrainingInThePortal()
        {
            // Fixed ids 7111 to 7114 stand in for the request and the people; only the training
            // request row exists, and its employee is 7112.
            objSettingsDAL.eTime_ExecuteNonQuery("Insert into HRMS_Training_EmployeeTraining(EmployeeTrainingId,EmployeeId,TrainingId,TrainingScheduleSlotId,IsApproved) values(7111,7112,0,0,0)");
            // The session is set after ControllerContext because Controller.Session reads it from
            // the context's HttpContext; setting it earlier would fail.
            Func<int, string, EmployeeTrainingsController> TrainingsOf = (intEmployeeId, strReportees) =>
            {
                var objController = new EmployeeTrainingsController();
                objController.ControllerContext = new ControllerContext(new PortalHttpContext(), new RouteData(), objController);
                objController.Session["objESSEmployee"] = new ESSEmployee { EmployeeId = intEmployeeId, ReportingEmployees = strReportees.Split(',').ToList() };
                return objController;
            };

            // EmployeeTrainingsController.Approve: another manager leaves the request pending, the employee's own manager approves it.
            Assert.IsType<HttpStatusCodeResult>(TrainingsOf(7113, "7114").Approve(7111));
            Assert.Equal(0, objEmployeeDAL.Get_HRMS_Training_EmployeeTrainingDetails(7111).IsApproved);
            // This signed-in manager's reportee list holds 7112, the request's employee, so the
            // same call approves it.
            TrainingsOf(7111, "7112").Approve(7111);
            Assert.Equal(1, objEmployeeDAL.Get_HRMS_Training_EmployeeTrainingDetails(7111).IsApproved);
        }

        [Fact]
        public void AnEmployeeMarksAnApprovedTrainingAttendedAndGetsItsFeedbackSurvey()
        {
            int intManagerId = Employee("Asha");
            int intReporteeId = Employee("Ravi", intManagerId);
            // A score-based survey attached to the training; the employee should receive it once
            // the training is marked attended.
            int intSurveryId = Survey(true);
            int intTrainingId = Insert("Insert into HRMS_TrainingDetails(TrainingName,SurveryId) values('First aid',@p0)", "HRMS_TrainingDetails.TrainingId", intSurveryId);
            int intSlotId = Insert("Insert into HRMS_Training_ScheduleSlot(TrainingId,TrainingScheduleSlotName,TrainingStartDate,TrainingEndDate) values(@p0,'Batch 1',@p1,@p1)", "HRMS_Training_ScheduleSlot.TrainingScheduleSlotId", intTrainingId, new DateTime(2026, 11, 5));
            objEmployeeDAL.Add_HRMS_Training_EmployeeTraining(new HRMS_Training_EmployeeTraining { EmployeeId = intReporteeId, TrainingScheduleSlotId = intSlotId });
            // The request's id is read back by employee because Add_HRMS_Training_EmployeeTraining
            // is not used for its return value here.
            int intEmployeeTrainingId = Scalar("select EmployeeTrainingId from HRMS_Training_EmployeeTraining where EmployeeId=@p0", intReporteeId);
            objEmployeeDAL.Approve(intEmployeeTrainingId, 1);

            // MyTrainings lists the employee's approved trainings, NominatedTraining the manager's team's.
            var objMine = objEmployeeDAL.Get_HRMS_Training_EmployeeTraining(intReporteeId, false, true).Single();
            Assert.Equal(intSurveryId, objMine.SurveryId);
            Assert.Equal(intReporteeId, objEmployeeDAL.Get_HRMS_Training_EmployeeTraining(intManagerId, true, true).Single().EmployeeId);

            // The attended mark takes the request, the training's survey and the employee; the
            // next checks expect both IsAttended and a mapped survey row for that employee.
            objEmployeeDAL.AttendTraining(intEmployeeTrainingId, objMine.SurveryId, intReporteeId);
            Assert.True(objEmployeeDAL.Get_HRMS_Training_EmployeeTrainingDetails(intEmployeeTrainingId).IsAttended);
            // The last argument is a SQL condition appended to the query, so only surveys the
            // employee may view come back.
            var dtSurveys = objEmployeeDAL.Get_HRMS_EmployeeMappedSurvery(intReporteeId, false, " and CanEmployeeViewSurvey=1");
            Assert.Equal(intSurveryId, Convert.ToInt32(dtSurveys.Rows.Cast<System.Data.DataRow>().Single()["SurveryId"]));
        }

        [Fact]
        public void AnEmployeeAnswersATrainingSurveyAndTheScoreGoesToTheSurveyAndTheTraining()
        {
            int intEmployeeId = Employee("Ravi");
            int intSurveryId = Survey(true);
            int intSingleId = Question(intSurveryId, "SingleChoice", 4, 1, "Car park", true, "Canteen", false);
            int intStarId = Question(intSurveryId, "Star", 4, 2);
            int intTextId = Question(intSurveryId, "TextArea", 2, 3);
            // Maps the survey to the employee directly, so the controller has a mapped row to
            // write the total score to.
            objSettingsDAL.eTime_ExecuteNonQueryWithParameters("Insert into HRMS_EmployeeMappedSurvery(EmployeeId,SurveryId,MappedOn) values(@p0,@p1,@p2)", "", intEmployeeId, intSurveryId, DateTime.Now);
            // An attended, approved training request whose SurveryScore should receive the
            // survey's score through the last AddEdit argument.
            int intEmployeeTrainingId = Insert("Insert into HRMS_Training_EmployeeTraining(EmployeeId,TrainingId,IsApproved,IsAttended) values(@p0,0,1,1)", "HRMS_Training_EmployeeTraining.EmployeeTrainingId", intEmployeeId);

            var objForm = new FormCollection();
            // A single choice posts "engine_<question>" with the chosen option's id.
            objForm["engine_" + intSingleId] = Option(intSingleId, "Car park").ToString();
            // A star rating posts "rating_1_<question>_<survey>_<max stars>" with the stars given;
            // 4 of 5 here.
            objForm["rating_1_" + intStarId + "_" + intSurveryId + "_5"] = "4";
            // A written answer posts "TextBox_1_<question>_<survey>" with the text.
            objForm["TextBox_1_" + intTextId + "_" + intSurveryId] = "More drills";
            // The arguments are the form, the survey ids each followed by a comma, the employee
            // being answered for (0 for oneself) and the training request that should get the
            // score.
            JsonResult objResult = SignedIn<EmployeeSurveryQuestionAnswerController>(intEmployeeId).AddEdit(objForm, intSurveryId + ",", 0, intEmployeeTrainingId);

            Assert.Equal(true, Answer(objResult, "success"));
            // 4 for the right option + 4/5 of 4 for the stars + 2 for the written answer
            Assert.Equal(9.2m, objEmployeeDAL.GetTotalScoreAchieved(intEmployeeId, intSurveryId));
            // The same total is expected on the survey mapping row, read straight from the table.
            Assert.Equal(9.2m, Convert.ToDecimal(objSettingsDAL.eTime_ExecuteScalarWithParameters("select SurveryScore from HRMS_EmployeeMappedSurvery where EmployeeId=@p0", "", intEmployeeId)));
            Assert.Equal(9.2m, objEmployeeDAL.Get_HRMS_Training_EmployeeTrainingDetails(intEmployeeTrainingId).SurveryScore);
            // Item1 of the returned tuple is the question list, each carrying the employee's saved
            // option name or written remarks.
            var lstAnswers = objEmployeeDAL.Get_HRMS_SurveryQuestion(intEmployeeId, 0, intSurveryId).Item1;
            Assert.Contains(lstAnswers, q => q.QuestionId == intSingleId && q.EmployeeSelectedOption == "Car park");
            Assert.Contains(lstAnswers, q => q.QuestionId == intTextId && q.EmployeeEnterRemarks == "More drills");
        }

        [Fact]
        public void ASurveyWithAnUnansweredChoiceAndNoStarsGivenIsStillSaved()
        {
            int intEmployeeId = Employee("Employee 4201");
            int intSurveryId = Survey(true);
            // No choice and no star is posted below, so only the written answer's 2 points should
            // count, and the missing keys must not stop the save.
            Question(intSurveryId, "SingleChoice", 4, 1, "Car park", true, "Canteen", false);
            Question(intSurveryId, "Star", 4, 2);
            int intTextId = Question(intSurveryId, "TextArea", 2, 3);

            // Neither the choice nor a star is picked, so the form posts only the written answer.
            var objForm = new FormCollection();
            objForm["TextBox_1_" + intTextId + "_" + intSurveryId] = "More drills";
            JsonResult objResult = SignedIn<EmployeeSurveryQuestionAnswerController>(intEmployeeId).AddEdit(objForm, intSurveryId + ",", 0, 0);

            Assert.Equal(true, Answer(objResult, "success"));
            Assert.Equal(2m, objEmployeeDAL.GetTotalScoreAchieved(intEmployeeId, intSurveryId));
        }

        [Theory]
        [InlineData("SingleChoice", "Canteen", 0)]        // a wrong option scores nothing
        [InlineData("Star", "3", 2.4)]                     // 3 of 5 stars: 3/5 of the question's 4
        [InlineData("MultipleChoice", "Car park", 4)]      // only right options ticked: the full score
        [InlineData("MultipleChoice", "Car park,Canteen", 0)] // one wrong option ticked: nothing
        public void ASurveyQuestionScoresByItsType(string strType, string strGiven, decimal decExpected)
        {
            int intEmployeeId = Employee("Meena");
            int intSurveryId = Survey(true);
            // Every question, even a Star one, gets the two options; only the posted keys decide
            // which of them matter.
            int intQuestionId = Question(intSurveryId, strType, 4, 1, "Car park", true, "Canteen", false);
            var objForm = new FormCollection();
            // For "Car park,Canteen" the loop runs twice and posts two ticked boxes; every other
            // case posts one value.
            foreach (string strOption in strGiven.Split(','))
            {
                if (strType == "SingleChoice") objForm["engine_" + intQuestionId] = Option(intQuestionId, strOption).ToString();
                // A ticked box posts "true,false", as the MVC checkbox helper sends the box
                // together with its hidden field.
                if (strType == "MultipleChoice") objForm["chk_" + intQuestionId + "_" + Option(intQuestionId, strOption)] = "true,false";
                if (strType == "Star") objForm["rating_1_" + intQuestionId + "_" + intSurveryId + "_5"] = strOption;
            }
            // Here the survey id is passed without the trailing comma the other calls add, so the
            // action must accept both forms of the list.
            SignedIn<EmployeeSurveryQuestionAnswerController>(intEmployeeId).AddEdit(objForm, intSurveryId.ToString(), 0, 0);
            Assert.Equal(decExpected, objEmployeeDAL.GetTotalScoreAchieved(intEmployeeId, intSurveryId));
        }

        [Theory]
        [InlineData(false, false, "You cannot submit this survery")]   // the survey is not for employees to answer
        [InlineData(true, true, "Form has already submitted!")]        // answered before
        [InlineData(true, false, "Save Successfully !")]
        public void ASurveyIsTakenOnlyOnceAndOnlyFromWhomItAsks(bool CanEmployeeGiveAnswer, bool IsAnsweredBefore, string strMessage)
        {
            int intEmployeeId = Employee("Kiran");
            int intSurveryId = Survey(false, CanEmployeeGiveAnswer);
            int intQuestionId = Question(intSurveryId, "TextArea", 0, 1);
            // A prior answer row stands in for an earlier submission of the same survey.
            if (IsAnsweredBefore)
            {
                objEmployeeDAL.Add_HRMS_EmployeeSurveryQuestionAnswer(new HRMS_EmployeeSurveryQuestionAnswer { EmployeeId = intEmployeeId, SurveryId = intSurveryId, QuestionId = intQuestionId, EmployeeEnterRemarks = "first" });
            }
            var objForm = new FormCollection();
            objForm["TextBox_1_" + intQuestionId + "_" + intSurveryId] = "again";
            JsonResult objResult = SignedIn<EmployeeSurveryQuestionAnswerController>(intEmployeeId).AddEdit(objForm, intSurveryId + ",", 0, 0);
            Assert.Equal(strMessage, Answer(objResult, "responseText"));
            // The count stays 1 when answered before (the earlier row only, no second) and when
            // the employee may answer (the new row); with the survey closed to employees and no
            // earlier row it stays 0.
            Assert.Equal(IsAnsweredBefore || CanEmployeeGiveAnswer ? 1 : 0, Scalar("select count(*) from HRMS_EmployeeSurveryQuestionAnswer where EmployeeId=@p0", intEmployeeId));
        }

        [Fact]
        public void AManagerAnswersASurveyOnlyForHisReportee()
        {
            int intManagerId = Employee("Asha");
            int intReporteeId = Employee("Ravi", intManagerId);
            int intOtherId = Employee("Kiran");
            // A survey that only a manager may answer, so the manager's two submissions differ
            // only in whom they are for.
            int intSurveryId = Survey(false, false, true);
            int intQuestionId = Question(intSurveryId, "TextArea", 0, 1);
            var objForm = new FormCollection();
            objForm["TextBox_1_" + intQuestionId + "_" + intSurveryId] = "Steady";
            var objController = SignedIn<EmployeeSurveryQuestionAnswerController>(intManagerId);
            // The collection initializer adds the reportee to the list the new ESSEmployee already
            // holds, and replaces the session value that SignedIn put there.
            objController.Session["objESSEmployee"] = new ESSEmployee { EmployeeId = intManagerId, EmployeeCode = "P10-" + intManagerId, ReportingEmployees = { intReporteeId.ToString() } };

            // intOtherId is not in the manager's reportee list, so the answer is refused and no
            // row is written for him.
            Assert.Equal("You cannot submit this survery", Answer(objController.AddEdit(objForm, intSurveryId + ",", intOtherId, 0), "responseText"));
            Assert.Equal(0, Scalar("select count(*) from HRMS_EmployeeSurveryQuestionAnswer where EmployeeId=@p0", intOtherId));
            Assert.Equal("Save Successfully !", Answer(objController.AddEdit(objForm, intSurveryId + ",", intReporteeId, 0), "responseText"));
            // The saved row carries the reportee as employee and the signed-in manager as
            // ManagerId.
            Assert.Equal(1, Scalar("select count(*) from HRMS_EmployeeSurveryQuestionAnswer where EmployeeId=@p0 and ManagerId=@p1", intReporteeId, intManagerId));
        }

        [Fact]
        public void AnEmployeeAnswersTwoSurveysInOneForm()
        {
            int intEmployeeId = Employee("Employee 4202");
            int intFirstId = Survey(false);
            int intSecondId = Survey(false);
            int intFirstQuestionId = Question(intFirstId, "TextArea", 0, 1);
            int intSecondQuestionId = Question(intSecondId, "TextArea", 0, 1);
            var objForm = new FormCollection();
            objForm["TextBox_1_" + intFirstQuestionId + "_" + intFirstId] = "Clear";
            objForm["TextBox_1_" + intSecondQuestionId + "_" + intSecondId] = "Useful";
            // Both survey ids go into one comma-ended list; each written answer's key names its
            // own survey, so one post stores one answer per survey.
            JsonResult objResult = SignedIn<EmployeeSurveryQuestionAnswerController>(intEmployeeId).AddEdit(objForm, intFirstId + "," + intSecondId + ",", 0, 0);

            Assert.Equal("Save Successfully !", Answer(objResult, "responseText"));
            // Answers an employee gives for himself are stored with ManagerId 0.
            Assert.Equal(2, Scalar("select count(*) from HRMS_EmployeeSurveryQuestionAnswer where EmployeeId=@p0 and ManagerId=0", intEmployeeId));
        }

        #endregion

        #region Performance reviews

        // A quarterly review form for Oct-Mar whose goal setting, self and manager assessment windows hold today.
        int ReviewForm(bool IsConsiderEmployeeRating = true)
        {
            // A new five-star rating scale on each call, so each form refers to its own scale.
            int intScaleId = Insert("Insert into Perform_RatingScale(ScaleName,TotalStarNumber) values('Five stars',5)", "Perform_RatingScale.RatingScaleId");
            // The structure asks for a self rating and a primary-manager rating, the two
            // participants the goal tests count.
            int intStructureId = Insert("Insert into Perform_ReviewStructure(ReviewStructureName,ReviewPeroid,IsEmployeeReviewHimself,IsManagerReviewEmployee,IsIncludePrimaryManager) values('Quarterly','Quarterly',1,1,1)", "Perform_ReviewStructure.ReviewStructureId");
            // The goal-setting, self and manager windows all run from today to a month ahead, so
            // saving and rating are open whenever the tests run.
            string strToday = DateTime.Now.ToString("yyyy-MM-dd"), strNextMonth = DateTime.Now.AddMonths(1).ToString("yyyy-MM-dd");
            // The form covers October 2026 to March 2027 quarterly, which gives the two quarters
            // counted below; @p4 sets whether the employee's own rating counts in the final total.
            return Insert("Insert into Perform_ReviewForm(ReviewFormName,ReviewStructureId,ReviewPeriodBeginMonth,ReviewPeriodEndMonth,GoalSettingsBeginDate,GoalSettingsEndDate,SelfAssesmentBeginDate,SelfAssesmentEndDate,ManagerAssesmentBeginDate,ManagerAssesmentEndDate," +
                "DefaultRatingScaleId,DefaultIsBelongToTotalRating,DefaultIsBelongToSelf,DefaultIsBelongtoManager,DefaultIsConsiderEmployeeRatingInFinalTotal,DefaultIsConsiderPrimaryManagerRatingInFinalTotal) " +
                "values('Goals',@p0,'2026-10-01','2027-03-31',@p1,@p2,@p1,@p2,@p1,@p2,@p3,1,1,1,@p4,1)", "Perform_ReviewForm.ReviewFormId", intStructureId, strToday, strNextMonth, intScaleId, IsConsiderEmployeeRating ? 1 : 0);
        }

        /// <summary>
        /// Adds a new competency and a new section and returns the section's id; the caller picks
        /// the competency id by max afterwards.
        /// </summary>
        int SectionAndCompetency()
        {
            Insert("Insert into Perform_CompetencyRepositary(CompetencyName) values('Delivery')", "Perform_CompetencyRepositary.CompetencyRepositaryId");
            return Insert("Insert into HRMS_Section(SectionName) values('Goals')", "HRMS_Section.SectionId");
        }

        ManagerGoalSettings Goals(int intReviewFormId, int intEmployeeId, params decimal[] decWeightages)
        {
            int intSectionId = SectionAndCompetency();
            // The competency just added is the largest id, provided nothing else inserted one in
            // between.
            int intCompetencyId = Scalar("select max(CompetencyRepositaryId) from Perform_CompetencyRepositary");
            return new ManagerGoalSettings
            {
                ReviewFormId = intReviewFormId,
                SelectedEmployeeIds = new System.Collections.Generic.List<string> { intEmployeeId.ToString() },
                GoalSettingsList = decWeightages.Select((w, i) => new GoalSettings { GoalDetails = "Goal " + (i + 1), GoalSection = intSectionId.ToString(), CompetencyRepositaryId = intCompetencyId, weightage = w }).ToList()
            };
        }

        [Fact]
        public void AManagerSetsGoalsForAReporteeOnePerParticipantAndReviewPeriod()
        {
            int intManagerId = Employee("Asha");
            int intReporteeId = Employee("Ravi", intManagerId);
            int intReviewFormId = ReviewForm();
            var objPerformenceManagement = new PerformenceManagement();

            // 6 + 3 = 9 is rejected because the weightages must add up to 10; 6 + 4 passes on the
            // next line.
            Assert.Equal("Total Weightage should be 10", objPerformenceManagement.AddManagerGoal(Goals(intReviewFormId, intReporteeId, 6, 3)));
            Assert.Equal("Saved Successfully.", objPerformenceManagement.AddManagerGoal(Goals(intReviewFormId, intReporteeId, 6, 4)));

            // two goals x (self, primary manager) x two quarters (Oct-Dec, Jan-Mar)
            Assert.Equal(8, Scalar("select count(*) from Perform_EmployeesPerformReview where MainEmployeeId=@p0", intReporteeId));
            Assert.Equal(4, Scalar("select count(*) from Perform_EmployeesPerformReview where MainEmployeeId=@p0 and ManagerId=@p1 and ParticipantType='PrimaryManager'", intReporteeId, intManagerId));
            // Two goals, each seen by self and by the primary manager in one quarter, give four
            // entries, sorted here to make the order fixed.
            Assert.Equal(new[] { "Goal 1", "Goal 1", "Goal 2", "Goal 2" }, objPerformenceManagement.GetEmployeeGoalSetByManager(intReporteeId.ToString()).Select(g => g.Question).OrderBy(q => q).ToArray());
            // 2026-12-01 falls in the October to December quarter, so the form shown starts on
            // 01-Oct-2026.
            var objForm = objPerformenceManagement.GetManagerSelfReviewForms(intManagerId.ToString(), "2026-12-01").Single();
            Assert.Equal("01-Oct-2026", objForm.ReviewPeroidFromDate);
            // The participants come in this order, self first.
            Assert.Equal(new[] { "Self", "PrimaryManager" }, objForm.objEmployeePerformence_ParticipantList.Select(p => p.ParticipantType).ToArray());
            Assert.True(objPerformenceManagement.IsPrimaryManager(intReporteeId.ToString(), intManagerId.ToString()));
        }

        [Fact]
        public void GoalsSavedAgainReplaceTheirReviewsAndTheManagerSeesOneFormPerReportee()
        {
            int intManagerId = Employee("Asha");
            int intFirstId = Employee("Ravi", intManagerId);
            int intSecondId = Employee("Mina", intManagerId);
            int intFirstFormId = ReviewForm(), intSecondFormId = ReviewForm();
            var objPerformenceManagement = new PerformenceManagement();
            objPerformenceManagement.AddManagerGoal(Goals(intFirstFormId, intFirstId, 6, 4));
            // The second save for the same employee and form replaces the first save's rows
            // instead of adding to them, so the count stays 8.
            objPerformenceManagement.AddManagerGoal(Goals(intFirstFormId, intFirstId, 5, 5));
            objPerformenceManagement.AddManagerGoal(Goals(intSecondFormId, intSecondId, 10));

            // two goals x (self, primary manager) x two quarters, of the second save only
            Assert.Equal(8, Scalar("select count(*) from Perform_EmployeesPerformReview where MainEmployeeId=@p0", intFirstId));
            // One entry per reportee and form, joined as "employee form" strings and sorted to
            // compare without depending on order.
            Assert.Equal(new[] { intFirstId + " " + intFirstFormId, intSecondId + " " + intSecondFormId },
                objPerformenceManagement.GetManagerSelfReviewForms(intManagerId.ToString(), "2026-12-01").Select(f => f.MainEmployeeId + " " + f.ReviewFormId).OrderBy(s => s).ToArray());
        }

        [Fact]
        public void AnEmployeeRatesHisGoalsAndTheReviewCountsAsDone()
        {
            int intManagerId = Employee("Asha");
            int intReporteeId = Employee("Ravi", intManagerId);
            int intReviewFormId = ReviewForm();
            var objPerformenceManagement = new PerformenceManagement();
            objPerformenceManagement.AddManagerGoal(Goals(intReviewFormId, intReporteeId, 6, 4));

            var objForm = objPerformenceManagement.GetEmployeeSelfReviewForms(intReporteeId.ToString(), "2026-12-01").Single();
            Assert.False(objForm.objEmployeePerformence_ParticipantList.Single(p => p.ParticipantType == "Self").IsReviewDone);
            // Before any rating the description ends with "on-" and no date.
            Assert.Equal("Ravi(Self) and Review Done on-", objForm.objEmployeePerformence_ParticipantList.Single(p => p.ParticipantType == "Self").RowDescription);

            // ViewEmployeeReviewForm: the ratings of each participant; the employee saves his own (stars x weightage per star).
            var lstSelf = objPerformenceManagement.GetEmployeeReviewFormWithParticipantRating(intReporteeId.ToString(), intReporteeId.ToString(), intReviewFormId.ToString(), "2026-10-01", "0")
                .Single(p => p.ParticipantType == "Self").objListPerform_EmployeesPerformReview;
            // The per-star weightage is a goal's weightage divided by the scale's five stars: 6 /
            // 5 = 1.2 and 4 / 5 = 0.8.
            Assert.Equal(new[] { 1.2m, 0.8m }, lstSelf.Select(r => r.PerStarWeightage).ToArray());
            lstSelf[0].GivenStarRating = 4; lstSelf[0].Description = "Closed four";
            lstSelf[1].GivenStarRating = 5;
            Assert.Equal("Review Form Saved Successfully.", objPerformenceManagement.SaveEmployeeOrManagerReviewForm(lstSelf));

            var lstSaved = objPerformenceManagement.GetEmployeeReviewFormWithParticipantRating(intReporteeId.ToString(), intReporteeId.ToString(), intReviewFormId.ToString(), "2026-10-01", "0")
                .Single(p => p.ParticipantType == "Self").objListPerform_EmployeesPerformReview;
            // The saved rating is stars times per-star weightage: 4 × 1.2 = 4.8 and 5 × 0.8 = 4.
            Assert.Equal(new[] { 4.8m, 4m }, lstSaved.Select(r => r.GivenRating).ToArray());
            Assert.Equal("Closed four", lstSaved[0].Description);
            Assert.True(objPerformenceManagement.GetEmployeeSelfReviewForms(intReporteeId.ToString(), "2026-12-01").Single()
                .objEmployeePerformence_ParticipantList.Single(p => p.ParticipantType == "Self").IsReviewDone);
        }

        [Fact]
        public void TheReviewFormGivesEachParticipantOneRatingPerCompetencyEvenWhereHeGaveNone()
        {
            int intManagerId = Employee("Asha");
            int intReporteeId = Employee("Ravi", intManagerId);
            int intReviewFormId = ReviewForm();
            var objPerformenceManagement = new PerformenceManagement();
            // Goal 1 is of competency Delivery, goal 2 of Quality; the employee rates goal 2 alone (5 stars x 0.8).
            ManagerGoalSettings objGoals = Goals(intReviewFormId, intReporteeId, 6, 4);
            // Moves the second goal to a new competency, so the form's totals have one entry per
            // competency.
            objGoals.GoalSettingsList[1].CompetencyRepositaryId = Insert("Insert into Perform_CompetencyRepositary(CompetencyName) values('Quality')", "Perform_CompetencyRepositary.CompetencyRepositaryId");
            objPerformenceManagement.AddManagerGoal(objGoals);
            var lstSelf = objPerformenceManagement.GetEmployeeReviewFormWithParticipantRating(intReporteeId.ToString(), intReporteeId.ToString(), intReviewFormId.ToString(), "2026-10-01", "0")
                .Single(p => p.ParticipantType == "Self").objListPerform_EmployeesPerformReview;
            lstSelf[1].GivenStarRating = 5;
            objPerformenceManagement.SaveEmployeeOrManagerReviewForm(lstSelf);

            // The view model lists the competency names and, per participant, an overall weightage
            // per competency in the same order; Zip pairs them by position.
            var objResult = (SmartOfficePayroll.Models.Perform_EmployeeReviewFinalResult)PerformenceController(intReporteeId).ViewEmployeeReviewForm(intReporteeId.ToString(), intReviewFormId.ToString(), "2026-10-01").Model;
            var objSelf = objResult.objListPerform_ParticipantType.Single(p => p.ParticipantType == "Self");
            // Delivery was not rated, so it appears with 0 rather than being left out; Quality
            // gets 5 × 0.8 = 4.
            Assert.Equal(new[] { "Delivery 0", "Quality 4" }, objResult.ComptencyRepositoryArray.Zip(objSelf.OverallCompetencyWeightage, (c, r) => c + " " + r.ToString("0.##")).OrderBy(s => s));
            // The manager's view of the same review.
            objResult = (SmartOfficePayroll.Models.Perform_EmployeeReviewFinalResult)PerformenceController(intManagerId, intReporteeId).ViewManagerReviewForm(intReporteeId.ToString(), intReviewFormId.ToString(), "2026-10-01", intReporteeId.ToString()).Model;
            objSelf = objResult.objListPerform_ParticipantType.Single(p => p.ParticipantType == "Self");
            Assert.Equal(new[] { "Delivery 0", "Quality 4" }, objResult.ComptencyRepositoryArray.Zip(objSelf.OverallCompetencyWeightage, (c, r) => c + " " + r.ToString("0.##")).OrderBy(s => s));
        }

        [Theory]
        [InlineData(true, 3.6)]   // the form counts the employee's own rating: 3 stars x 1.2
        [InlineData(false, 0)]    // it does not: the stars are kept, the rating stays 0
        public void ASelfRatingCountsOnlyWhereTheFormCountsTheEmployeesRating(bool IsConsiderEmployeeRating, decimal decExpected)
        {
            int intManagerId = Employee("Asha");
            int intReporteeId = Employee("Ravi", intManagerId);
            var objPerformenceManagement = new PerformenceManagement();
            objPerformenceManagement.AddManagerGoal(Goals(ReviewForm(IsConsiderEmployeeRating), intReporteeId, 6, 4));
            // The lowest-numbered self row of the first goal set; the save below posts only its
            // id, stars and per-star weightage.
            int intReviewId = Scalar("select min(EmployeesPerformReviewId) from Perform_EmployeesPerformReview where MainEmployeeId=@p0 and ParticipantType='Self'", intReporteeId);

            objPerformenceManagement.SaveEmployeeOrManagerReviewForm(new System.Collections.Generic.List<Perform_EmployeesPerformReview> { new Perform_EmployeesPerformReview { EmployeesPerformReviewId = intReviewId, GivenStarRating = 3, PerStarWeightage = 1.2m } });
            // With the flag on, 3 stars × 1.2 = 3.6 is stored; with it off, GivenRating stays 0
            // while GivenStarRating below still holds the 3 stars.
            Assert.Equal(decExpected, Convert.ToDecimal(objSettingsDAL.eTime_ExecuteScalarWithParameters("select GivenRating from Perform_EmployeesPerformReview where EmployeesPerformReviewId=@p0", "", intReviewId)));
            Assert.Equal(3, Scalar("select GivenStarRating from Perform_EmployeesPerformReview where EmployeesPerformReviewId=@p0", intReviewId));
        }

        // The performance controller of the portal, with the signed-in employee, his reportees and the goals.pdf he posts.
        static EmployeePerformenceController PerformenceController(int intEmployeeId, params int[] intReporteeIds)
        {
            var objController = new EmployeePerformenceController();
            // UploadHttpContext gives the request the one posted file, goals.pdf, so upload
            // actions find it.
            var objHttpContext = new UploadHttpContext();
            // An empty reportee array gives an empty list, so the signed-in employee has no
            // reportees.
            objHttpContext.Session["objESSEmployee"] = new ESSEmployee { EmployeeId = intEmployeeId, ReportingEmployees = intReporteeIds.Select(i => i.ToString()).ToList() };
            objController.ControllerContext = new ControllerContext(objHttpContext, new RouteData(), objController);
            return objController;
        }

        [Fact]
        public void AReviewFileIsAttachedAndDownloadedByTheEmployeeAndHisManagerOnly()
        {
            int intManagerId = Employee("Asha");
            int intReporteeId = Employee("Ravi", intManagerId);
            int intOtherId = Employee("Kiran");
            new PerformenceManagement().AddManagerGoal(Goals(ReviewForm(), intReporteeId, 10));
            string strReviewId = Scalar("select min(EmployeesPerformReviewId) from Perform_EmployeesPerformReview where MainEmployeeId=@p0 and ParticipantType='Self'", intReporteeId).ToString();
            // The upload writes into EmployeesDocuments under the program's folder;
            // File.WriteAllText throws if that folder is missing.
            Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "EmployeesDocuments");

            // Null stands for the action's file parameter; the file itself comes from the request.
            // An employee who is neither the owner nor his manager gets a status code, and
            // FullFileName stays empty.
            Assert.IsType<HttpStatusCodeResult>(PerformenceController(intOtherId).SaveEmployeePerformenceFile(null, strReviewId));
            Assert.Equal("", objSettingsDAL.eTime_ExecuteScalarStrWithParameters("select FullFileName from Perform_EmployeesPerformReview where EmployeesPerformReviewId=@p0", "", strReviewId));
            // The employee whose rows these are may attach the file, and the JSON answer is
            // expected.
            Assert.IsType<JsonResult>(PerformenceController(intReporteeId).SaveEmployeePerformenceFile(null, strReviewId));

            Assert.IsType<FileContentResult>(PerformenceController(intReporteeId).download(strReviewId));
            // The manager may download once the reportee is in his list; an unrelated employee
            // gets JSON instead of the file.
            Assert.IsType<FileContentResult>(PerformenceController(intManagerId, intReporteeId).download(strReviewId));
            Assert.IsType<JsonResult>(PerformenceController(intOtherId).download(strReviewId));
        }

        [Fact]
        public void AFormWithPeerReviewAssignedTwiceGivesEachPeerItsReviewsOnce()
        {
            int intManagerId = Employee("Asha");
            int intEmployeeId = Employee("Ravi", intManagerId);
            int intPeerId = Employee("Mina", intManagerId);
            // Puts the employee and the peer in the same location; both also report to the same
            // manager.
            objSettingsDAL.eTime_ExecuteNonQueryWithParameters("update Employees set Location=1 where EmployeeId in (@p0,@p1)", "", intEmployeeId, intPeerId);
            // A structure that asks only for peer ratings, with one peer question on the form.
            int intStructureId = Insert("Insert into Perform_ReviewStructure(ReviewStructureName,ReviewPeroid,IsReviewPeerEmployee) values('Peers','Quarterly',1)", "Perform_ReviewStructure.ReviewStructureId");
            int intReviewFormId = Insert("Insert into Perform_ReviewForm(ReviewFormName,ReviewStructureId,ReviewPeriodBeginMonth,ReviewPeriodEndMonth) values('Peers',@p0,'2026-10-01','2027-03-31')", "Perform_ReviewForm.ReviewFormId", intStructureId);
            Insert("Insert into Perform_ReviewFormQuestionaire(ReviewFormId,Question,IsBelongToPeerEmployee) values(@p0,'Teamwork',1)", "Perform_ReviewFormQuestionaire.ReviewFormQuestionaireId", intReviewFormId);
            var objPerformenceSystemManagement = new PerformenceSystemManagement();

            Assert.Equal("Review form Assigned Successfully.", objPerformenceSystemManagement.AssignReviewFormtoEmployees(intEmployeeId.ToString(), intReviewFormId.ToString()));
            // Assigning the same form to the same employee again is refused with a message that
            // begins as shown.
            Assert.StartsWith("Peer Employee Review Form is already assigned", objPerformenceSystemManagement.AssignReviewFormtoEmployees(intEmployeeId.ToString(), intReviewFormId.ToString()));
            // one question x one peer x two quarters
            Assert.Equal(2, Scalar("select count(*) from Perform_EmployeesPerformReview where MainEmployeeId=@p0 and EmployeeId=@p1 and ParticipantType='PeerEmployee'", intEmployeeId, intPeerId));
        }

        [Theory]
        [InlineData("2030-02-01", 2029)]
        [InlineData("2030-06-01", 2030)]
        public void TheFinancialYearOfAPayrollMonthIsTheOneItFallsIn(string strPayrollMonth, int intExpected)
        {
            // A February payroll month belongs to the year starting in the previous calendar year
            // (2030-02 gives 2029), while June belongs to the current one (2030-06 gives 2030).
            Assert.Equal(intExpected, new PerformenceSystemManagement().GetFinancialYearBeginDate(strPayrollMonth));
        }

        #endregion

        #region OKRs

        // An objective with two key results given to the employee for Oct-Dec 2026 (targets 20 and 40).
        int[] OKRs(int intEmployeeId)
        {
            // Each call adds a new objective, so the ids returned belong to this test's employee
            // alone.
            int intObjectiveId = Insert("Insert into Onboarding_Objective(ObjectiveName) values('Grow customer base')", "Onboarding_Objective.ObjectiveId");
            int intPeriodId = Insert("Insert into Onboarding_ObjectiveKeyResultStartEndDate(ObjectiveId,StartDate,EndDate) values(@p0,@p1,@p2)", "Onboarding_ObjectiveKeyResultStartEndDate.ObjectiveKeyResultStartEndDateId", intObjectiveId, new DateTime(2026, 10, 1), new DateTime(2026, 12, 31));
            int intSignedId = Insert("Insert into Onboarding_KeyResult(ObjectiveId,KeyResultName) values(@p0,'Customers signed')", "Onboarding_KeyResult.KeyResultId", intObjectiveId);
            int intDemosId = Insert("Insert into Onboarding_KeyResult(ObjectiveId,KeyResultName) values(@p0,'Demos given')", "Onboarding_KeyResult.KeyResultId", intObjectiveId);
            int intOKRId = Insert("Insert into Onboarding_EmployeeOKR(EmployeeId,ObjectiveId,KeyResultId,ObjectiveKeyResultStartEndDateId,TargetValue) values(@p0,@p1,@p2,@p3,20)", "Onboarding_EmployeeOKR.EmployeeOKRId", intEmployeeId, intObjectiveId, intSignedId, intPeriodId);
            Insert("Insert into Onboarding_EmployeeOKR(EmployeeId,ObjectiveId,KeyResultId,ObjectiveKeyResultStartEndDateId,TargetValue) values(@p0,@p1,@p2,@p3,40)", "Onboarding_EmployeeOKR.EmployeeOKRId", intEmployeeId, intObjectiveId, intDemosId, intPeriodId);
            // Returns, in order, the objective, the "Customers signed" key result, the "Demos
            // given" key result and the employee's OKR row for "Customers signed".
            return new[] { intObjectiveId, intSignedId, intDemosId, intOKRId };
        }

        [Fact]
        public void AnEmployeeUpdatesAKeyResultAndTheGraphsShowIt()
        {
            int intEmployeeId = Employee("Ravi");
            int[] intIds = OKRs(intEmployeeId);

            // OKRController.Read then AddEdit: the form comes with the OKR row's data, the employee enters what is achieved.
            var objAchived = objEmployeeDAL.Get_Onboarding_EmployeeAchivedOKRDetails(intIds[1], intEmployeeId, intIds[3]);
            // An id of 0 means no achievement row exists yet, so the next add creates one filled
            // from the OKR row.
            Assert.Equal(0, objAchived.EmployeeAchievedOKRId);
            objAchived.AchievedValue = 5; objAchived.Remarks = "two big clients";
            objEmployeeDAL.Add_Onboarding_EmployeeAchivedOKR(objAchived);
            // With sets the status on the fetched objective details and hands the same object to
            // the add call in one expression.
            objEmployeeDAL.Add_Onboarding_EmployeeAchivedObjective(objEmployeeDAL.Get_Onboarding_EmployeeAchivedObjectiveDetails(intIds[0], intEmployeeId).With(o => o.Status = "On track"));

            var objSigned = objEmployeeDAL.GetEmployeeOKRList(intEmployeeId).Single(o => o.KeyResultId == intIds[1]);
            Assert.Equal(5m, objSigned.AchievedValue);
            // Achieved over target: 5 of 20 is 25 percent.
            Assert.Equal(25m, objSigned.AchievedPercentage);
            Assert.Equal("On track", objSigned.ObjectiveStatus);
            // By objective, each key result shows its percentage; "Demos given" has no achievement
            // and shows 0.
            Assert.Equal(new[] { "Customers signed:25", "Demos given:0" }, objEmployeeDAL.GetOKRGraphDetails(intEmployeeId, 0, intIds[0]).Series.Select(s => s.Name + ":" + s.AchievedPercentage).OrderBy(s => s).ToArray());
            // By key result, the graph has one series, for "Customers signed", holding the 5
            // achieved.
            var objDay = objEmployeeDAL.GetOKRGraphDetails(intEmployeeId, intIds[1], 0).Series.Single();
            Assert.Equal(5m, objDay.AchievedValue);
            Assert.Equal(new[] { "Customers signed:25", "Demos given:0" }, objEmployeeDAL._AchievementWise(intEmployeeId).Select(s => s.Name + ":" + s.AchievedPercentage).OrderBy(s => s).ToArray());
        }

        [Fact]
        public void AManagerSeesTheOKRsOfAReportee()
        {
            int intManagerId = Employee("Asha");
            int intReporteeId = Employee("Ravi", intManagerId);
            int[] intIds = OKRs(intReporteeId);
            // 10 achieved against the target of 20 gives the 50 percent checked below.
            objEmployeeDAL.Add_Onboarding_EmployeeAchivedOKR(new Onboarding_EmployeeAchivedOKR { EmployeeId = intReporteeId, EmployeeOKRId = intIds[3], KeyResultId = intIds[1], AchievedValue = 10 });

            // OKRController.ManagerIndex lists the reportees, Index(ReportingEmployeeId) their OKRs.
            var lstReportees = new ListDAL().GetItems_SelectListItem("Employee_Working", "EmployeeId in (" + intReporteeId + ") and RecordStatus=1 and Status='Working'", false, "", false, false);
            Assert.Equal(intReporteeId.ToString(), lstReportees.Single().Value);
            Assert.Equal(new[] { "Customers signed:50", "Demos given:0" }, objEmployeeDAL.GetEmployeeOKRList(intReporteeId).Select(o => o.KeyResultName + ":" + o.AchievedPercentage).OrderBy(s => s).ToArray());
        }

        [Fact]
        public void AnEmployeeLogsAchievementDayByDayAndDeletesAnEntry()
        {
            int intEmployeeId = Employee("Ravi");
            int[] intIds = OKRs(intEmployeeId);

            // EmployeeAchivedOKRDayWiseController.AddEdit posts the key result and the day; the OKR row is found from them.
            int intDayId = objEmployeeDAL.Add_Onboarding_EmployeeAchivedOKRDayWise(new Onboarding_EmployeeAchivedOKRDayWise { EmployeeId = intEmployeeId, KeyResultId = intIds[2], AchievedDate = new DateTime(2026, 12, 11), AchievedValue = 7, Remarks = "demos" });
            objEmployeeDAL.Add_Onboarding_EmployeeAchivedOKRDayWise(new Onboarding_EmployeeAchivedOKRDayWise { EmployeeId = intEmployeeId, KeyResultId = intIds[2], AchievedDate = new DateTime(2026, 12, 12), AchievedValue = 9 });
            var lstDays = objEmployeeDAL.Get_Onboarding_EmployeeAchivedOKRDayWise(intEmployeeId, intIds[2]);
            // Entries come back latest date first: 12 December (9) before 11 December (7).
            Assert.Equal(new[] { 9m, 7m }, lstDays.Select(d => d.AchievedValue).ToArray());
            Assert.Equal("Grow customer base", lstDays[0].ObjectiveName);
            Assert.NotEqual(0, lstDays[0].EmployeeOKRId);

            objEmployeeDAL.DeleteData("Onboarding_EmployeeAchivedOKRDayWise", "EmployeeAchivedOKRDayWiseId", intDayId.ToString());
            // Key result 0 lists the employee's entries across key results; after deleting the
            // first, only the 9 remains.
            Assert.Equal(9m, objEmployeeDAL.Get_Onboarding_EmployeeAchivedOKRDayWise(intEmployeeId, 0).Single().AchievedValue);
        }

        #endregion

        #region Helpdesk and checklists

        int HelpdeskCategory(int intAgentId)
        {
            // EmployeeIds holds the agent's id as text; the tests compare it with ToString().
            return Insert("Insert into Onboarding_HelpdeskCategory(HelpDeskCategoryName,EmployeeIds) values('IT support',@p0)", "Onboarding_HelpdeskCategory.HelpDeskCategoryId", intAgentId.ToString());
        }

        [Fact]
        public void AnEmployeeRaisesATicketAndTheAgentResolvesIt()
        {
            int intAgentId = Employee("Asha");
            int intOwnerId = Employee("Ravi");
            int intCategoryId = HelpdeskCategory(intAgentId);

            // EmployeeHelpDeskTicketController.AddEdit: the ticket, then its status entry in the activity.
            int intTicketId = objEmployeeDAL.Add_Onboarding_EmployeeHelpDeskTicket(new Onboarding_EmployeeHelpDeskTicket { EmployeeId = intOwnerId, HelpDeskCategoryId = intCategoryId, IssueDescription = "Laptop slow" });
            objEmployeeDAL.Add_Onboarding_EmpHelpDeskTicketActivity(new Onboarding_EmpHelpDeskTicketActivity { EmployeeId = intOwnerId, EmployeeHelpDeskTicketId = intTicketId, Remarks = "Open" });
            // The category returns its agents' ids as the stored text.
            Assert.Equal(intAgentId.ToString(), objEmployeeDAL.GetHelpdeskCategoryEmployeeIdsByHelpDeskCategoryId(intCategoryId));
            // The ticket's status shown is "Open", matching the activity added just before.
            Assert.Equal("Open", objEmployeeDAL.Get_Onboarding_EmployeeHelpDeskTicket(intOwnerId).Single().TicketStatus);
            // The agent sees the ticket among those raised to his category.
            Assert.Equal(intTicketId, objEmployeeDAL.Get_Onboarding_EmployeeHelpDeskRaisedTicket(intAgentId).Single().EmployeeHelpDeskTicketId);

            // The agent changes the status: the form posts no description, the controller keeps the one raised.
            var objTicket = new Onboarding_EmployeeHelpDeskTicket { EmployeeHelpDeskTicketId = intTicketId, EmployeeId = intOwnerId, HelpDeskCategoryId = intCategoryId, TicketStatus = "Resolved" };
            // The update posts no description, so the stored one is read first and sent back with
            // the new status.
            objTicket.IssueDescription = objEmployeeDAL.GetHelpdeskIssueDescription(intTicketId);
            objEmployeeDAL.Update_Onboarding_EmployeeHelpDeskTicket(objTicket);
            var objSaved = objEmployeeDAL.Get_Onboarding_EmployeeHelpDeskTicketDetails(intTicketId);
            Assert.Equal("Resolved", objSaved.TicketStatus);
            Assert.Equal("Laptop slow", objSaved.IssueDescription);
            Assert.Equal(intOwnerId, objSaved.EmployeeId);
        }

        [Fact]
        public void TheTicketFormSavesOnlyTheEmployeesOwnTicketOrOneRaisedToHim()
        {
            int intAgentId = Employee("Asha");
            int intOwnerId = Employee("Ravi");
            int intOtherId = Employee("Kiran");
            int intCategoryId = HelpdeskCategory(intAgentId);
            int intTicketId = objEmployeeDAL.Add_Onboarding_EmployeeHelpDeskTicket(new Onboarding_EmployeeHelpDeskTicket { EmployeeId = intOwnerId, HelpDeskCategoryId = intCategoryId, IssueDescription = "Laptop slow" });

            // Another employee neither raises a ticket in the owner's name nor changes the owner's ticket.
            var objOther = SignedIn<EmployeeHelpDeskTicketController>(intOtherId);
            // The other employee may not raise a ticket in the owner's name; the refusal comes
            // back in the "Message" field.
            Assert.Equal("You are not allowed to save this ticket.", Answer(objOther.AddEdit(new Onboarding_EmployeeHelpDeskTicket { EmployeeId = intOwnerId, HelpDeskCategoryId = intCategoryId, IssueDescription = "Printer jammed" }), "Message"));
            // Nor may he change the owner's existing ticket; the status stays "Open", as checked
            // next.
            Assert.Equal("You are not allowed to save this ticket.", Answer(objOther.AddEdit(new Onboarding_EmployeeHelpDeskTicket { EmployeeHelpDeskTicketId = intTicketId, EmployeeId = intOwnerId, HelpDeskCategoryId = intCategoryId, TicketStatus = "Closed" }), "Message"));
            Assert.Equal("Open", objEmployeeDAL.Get_Onboarding_EmployeeHelpDeskTicket(intOwnerId).Single().TicketStatus);

            // The agent resolves it.
            Assert.Equal(true, Answer(SignedIn<EmployeeHelpDeskTicketController>(intAgentId).AddEdit(new Onboarding_EmployeeHelpDeskTicket { EmployeeHelpDeskTicketId = intTicketId, EmployeeId = intOwnerId, HelpDeskCategoryId = intCategoryId, TicketStatus = "Resolved" }), "code"));
            Assert.Equal("Resolved", objEmployeeDAL.Get_Onboarding_EmployeeHelpDeskTicketDetails(intTicketId).TicketStatus);
        }

        [Fact]
        public void TheTicketOwnerAndTheAgentChatOnATicket()
        {
            int intAgentId = Employee("Asha");
            int intOwnerId = Employee("Ravi");
            int intTicketId = objEmployeeDAL.Add_Onboarding_EmployeeHelpDeskTicket(new Onboarding_EmployeeHelpDeskTicket { EmployeeId = intOwnerId, HelpDeskCategoryId = HelpdeskCategory(intAgentId), IssueDescription = "VPN down" });
            objEmployeeDAL.Add_Onboarding_EmpHelpDeskTicketActivity(new Onboarding_EmpHelpDeskTicketActivity { EmployeeId = intOwnerId, EmployeeHelpDeskTicketId = intTicketId, Remarks = "Open" });

            // HelpDesk/Index: the owner chats with the category's agents, an agent with the owner; AddEdit sends "sender,receiver".
            Assert.Equal(intAgentId, objEmployeeDAL.GetHelpdeskOwnerEmployeeList(intTicketId, intOwnerId).Single().EmployeeId);
            Assert.Equal(intOwnerId, objEmployeeDAL.GetHelpdeskEmployeeList(intTicketId).Single().EmployeeId);
            // EmployeeIds is "sender,receiver": the agent writes to the owner here, and the owner
            // answers on the next line.
            objEmployeeDAL.Add_Onboarding_EmpHelpDeskTicketActivity(new Onboarding_EmpHelpDeskTicketActivity { EmployeeId = intAgentId, EmployeeIds = intAgentId + "," + intOwnerId, EmployeeHelpDeskTicketId = intTicketId, Remarks = "Restart please" });
            objEmployeeDAL.Add_Onboarding_EmpHelpDeskTicketActivity(new Onboarding_EmpHelpDeskTicketActivity { EmployeeId = intOwnerId, EmployeeIds = intOwnerId + "," + intAgentId, EmployeeHelpDeskTicketId = intTicketId, Remarks = "Works now" });

            var lstOwner = objEmployeeDAL.Get_Onboarding_EmpHelpDeskTicketActivity(intOwnerId, intAgentId, intTicketId, "TicketOwner");
            // The owner's view lists the opening activity and both messages in the order they were
            // added.
            Assert.Equal(new[] { "Open", "Restart please", "Works now" }, lstOwner.Select(a => a.Remarks).ToArray());
            // The agent's message is stored with the owner as its receiver.
            Assert.Equal(intOwnerId, lstOwner[1].RecivEmployeeId);
            Assert.Equal(3, objEmployeeDAL.Get_Onboarding_EmpHelpDeskTicketActivity(intAgentId, intOwnerId, intTicketId, "TicketAgents").Count);
        }

        // The push service's address, answered by a listener on this machine instead.
        class PushService : IWebRequestCreate
        {
            /// <summary>
            /// Static, so whichever PushService instance holds the prefix reads the listener set by
            /// the latest test.
            /// </summary>
            internal static Uri objListener;
            public WebRequest Create(Uri objUri)
            {
                // Keeps the path and query of the requested address but sends them to the
                // listener.
                return WebRequest.CreateDefault(new Uri(objListener, objUri.PathAndQuery));
            }
        }

        [Fact]
        public void AChatMessageIsPushedToTheReceiversBrowserNotTheSenders()
        {
            int intAgentId = Employee("Asha");
            int intOwnerId = Employee("Ravi");
            // Only the owner has a push token stored, so the push can go to no one else.
            objSettingsDAL.eTime_ExecuteNonQueryWithParameters("update Employees set WebTokenId=@p0 where EmployeeId=@p1", "", "push-owner", intOwnerId);
            int intTicketId = objEmployeeDAL.Add_Onboarding_EmployeeHelpDeskTicket(new Onboarding_EmployeeHelpDeskTicket { EmployeeId = intOwnerId, HelpDeskCategoryId = HelpdeskCategory(intAgentId), IssueDescription = "VPN down" });
            // The listener stands in for the push service; its Url is where requests go, and
            // Bodies holds what it received.
            using (var objPushService = new ServiceTests.SmsGateway())
            {
                PushService.objListener = new Uri(objPushService.Url);
                // RegisterPrefix sends every WebRequest.Create for addresses under this prefix
                // through PushService, for the rest of the process.
                WebRequest.RegisterPrefix("https://onesignal.com/", new PushService());

                // HelpDesk.AddEdit: the agent, signed in on a browser of his own, answers the owner.
                var objAgent = SignedIn<HelpDeskController>(intAgentId);
                ((ESSEmployee)objAgent.Session["objESSEmployee"]).WebTokenId = "push-agent";
                Assert.Equal(true, Answer(objAgent.AddEdit(new Onboarding_EmpHelpDeskTicketActivity { EmployeeHelpDeskTicketId = intTicketId, RecivEmployeeId = intOwnerId, Remarks = "Restart please" }), "Result"));
                // Single requires exactly one push, and its body must name the owner's token
                // alone.
                Assert.Contains("\"include_player_ids\":[\"push-owner\"]", objPushService.Bodies.Single());
            }
        }

        [Theory]
        [InlineData("", "Open")]             // raised without a status: Open
        [InlineData("Closed", "Closed")]     // the owner closes it on raising
        public void ATicketStartsOpenUnlessAStatusIsGiven(string strGiven, string strExpected)
        {
            int intOwnerId = Employee("Ravi");
            // The category's agent is the owner himself; only the status given matters here.
            int intTicketId = objEmployeeDAL.Add_Onboarding_EmployeeHelpDeskTicket(new Onboarding_EmployeeHelpDeskTicket { EmployeeId = intOwnerId, HelpDeskCategoryId = HelpdeskCategory(intOwnerId), IssueDescription = "Mouse", TicketStatus = strGiven });
            Assert.Equal(strExpected, objEmployeeDAL.Get_Onboarding_EmployeeHelpDeskTicketDetails(intTicketId).TicketStatus);
        }

        [Fact]
        public void ADeletedTicketTakesItsActivityAlongAndCannotBeDeletedTwice()
        {
            int intOwnerId = Employee("Ravi");
            int intTicketId = objEmployeeDAL.Add_Onboarding_EmployeeHelpDeskTicket(new Onboarding_EmployeeHelpDeskTicket { EmployeeId = intOwnerId, HelpDeskCategoryId = HelpdeskCategory(intOwnerId), IssueDescription = "Mouse" });
            objEmployeeDAL.Add_Onboarding_EmpHelpDeskTicketActivity(new Onboarding_EmpHelpDeskTicketActivity { EmployeeId = intOwnerId, EmployeeHelpDeskTicketId = intTicketId, Remarks = "Open" });
            // Deleting the ticket also removes its activity rows, as the count of 0 on the next
            // line shows.
            Assert.Equal("Ticket Deleted Successfully.", objEmployeeDAL.DeleteOnboarding_EmployeeHelpDeskTicket(intTicketId));
            Assert.Equal(0, Scalar("select count(*) from Onboarding_EmpHelpDeskTicketActivity where EmployeeHelpDeskTicketId=@p0", intTicketId));
            // The second delete finds no ticket and says so rather than failing.
            Assert.Equal("Ticket not found.", objEmployeeDAL.DeleteOnboarding_EmployeeHelpDeskTicket(intTicketId));
            // For a missing ticket the details come back empty, with id 0, rather than null.
            Assert.Equal(0, objEmployeeDAL.Get_Onboarding_EmployeeHelpDeskTicketDetails(intTicketId).EmployeeHelpDeskTicketId);
        }

        [Fact]
        public void HelpdeskAndChecklistAttachmentsAreDownloadedFromTheDocumentFolder()
        {
            // The folder as the sign-in stores it: under the program's folder, with no closing separator.
            string strFolder = AppDomain.CurrentDomain.BaseDirectory + "EmployeesDocuments";
            System.IO.Directory.CreateDirectory(strFolder);
            System.IO.File.WriteAllText(System.IO.Path.Combine(strFolder, "20340101090000.txt"), "chat file");
            // Points the document repository setting at that folder, so both controllers read the
            // file from there.
            objSettingsDAL.eTime_ExecuteNonQueryWithParameters("update MasterSettings set EmployeeDocumentRepository=@p0", "", strFolder);

            // Both controllers take only the file name and join it to the stored folder, which has
            // no closing separator.
            Assert.Equal("chat file", System.Text.Encoding.UTF8.GetString(((FileContentResult)new HelpDeskController().download("20340101090000.txt")).FileContents));
            Assert.Equal("chat file", System.Text.Encoding.UTF8.GetString(((FileContentResult)new CheckListController().download("20340101090000.txt")).FileContents));
        }

        [Fact]
        public void AnEmployeeCompletesAChecklistActivity()
        {
            int intEmployeeId = Employee("Ravi");
            // The checklist and its two activities; only the laptop activity is marked done below.
            int intCheckListId = Insert("Insert into Onboarding_CheckList(CheckListName,CompanyId,CategoryId) values('First week',0,0)", "Onboarding_CheckList.CheckListId");
            int intLaptopId = Insert("Insert into Onboarding_CheckListActivity(CheckListId,ActivityName,SequenceNo) values(@p0,'Collect laptop',1)", "Onboarding_CheckListActivity.CheckListActivityId", intCheckListId);
            Insert("Insert into Onboarding_CheckListActivity(CheckListId,ActivityName,SequenceNo) values(@p0,'Sign NDA',2)", "Onboarding_CheckListActivity.CheckListActivityId", intCheckListId);
            var objESSEmployee = new ESSEmployee { EmployeeId = intEmployeeId, CompanyId = 1, CategoryId = 1 };

            // CheckListController.AddEdit: the posted activity, new (id 0) then changed.
            objEmployeeDAL.Add_Onboarding_EmployeeCheckListActivity(new Onboarding_EmployeeCheckListActivity { EmployeeId = intEmployeeId, CheckListActivityId = intLaptopId, Remarks = "Got it" });
            var objLaptop = objEmployeeDAL.GetListCheckListActivity(intCheckListId, intEmployeeId).First();
            Assert.False(objLaptop.IsCompleted);
            Assert.Equal("Got it", objLaptop.Remarks);
            // The update posts the employee activity's id with the completed flag and the uploaded
            // file's name.
            objEmployeeDAL.Update_Onboarding_EmployeeCheckListActivity(new Onboarding_EmployeeCheckListActivity { EmployeeCheckListActivityId = objLaptop.EmployeeCheckListActivityId, IsCompleted = true, Remarks = "Got it", UploadFileName = "receipt.pdf" });

            // The employee's checklist summary, one row per checklist; this test's row is picked
            // by CheckListId.
            var drList = objEmployeeDAL.GetListEmployeeCheckListActivity(objESSEmployee).Rows.Cast<System.Data.DataRow>().Single(r => Convert.ToInt32(r["CheckListId"]) == intCheckListId);
            Assert.Equal(2, Convert.ToInt32(drList["TotalActivities"]));
            // Two activities exist and one is completed.
            Assert.Equal(1, Convert.ToInt32(drList["CompletedActivities"]));
            Assert.Equal("receipt.pdf", objEmployeeDAL.GetListCheckListActivity(intCheckListId, intEmployeeId).First().UploadFileName);
        }

        #endregion
    }

    static class EngagementPortalTestExtensions
    {
        /// <summary>
        /// Runs Change on the value and returns that same value, so a fetched object can be changed
        /// and passed on in one expression.
        /// </summary>
        public static T With<T>(this T objValue, Action<T> Change)
        {
            Change(objValue);
            return objValue;
        }
    }

    /// <summary>A portal request that posts one file, goals.pdf, which is written where the action saves it.</summary>
    class UploadHttpContext : PortalHttpContext
    {
        /// <summary>
        /// Each access returns a new request; only the members overridden here work, because the
        /// Base classes throw NotImplementedException for the rest.
        /// </summary>
        public override HttpRequestBase Request { get { return new UploadRequest(); } }

        class UploadRequest : HttpRequestBase
        {
            public override HttpFileCollectionBase Files { get { return new UploadFiles(); } }
        }

        class UploadFiles : HttpFileCollectionBase
        {
            /// <summary>
            /// Any index returns goals.pdf; the collection's other members, Count among them, are
            /// not overridden.
            /// </summary>
            public override HttpPostedFileBase this[int index] { get { return new UploadFile(); } }
        }

        class UploadFile : HttpPostedFileBase
        {
            public override string FileName { get { return "goals.pdf"; } }
            /// <summary>
            /// Writes "goals" to the path the action gives, so the upload leaves a real file that
            /// download can read.
            /// </summary>
            public override void SaveAs(string filename) { File.WriteAllText(filename, "goals"); }
        }
    }

    /// <summary>The request context a portal controller runs in: the session the sign-in fills.</summary>
    class PortalHttpContext : HttpContextBase
    {
        /// <summary>
        /// One session and one item table per context, kept for the context's lifetime; a
        /// controller built on it sees whatever the test put there.
        /// </summary>
        readonly PortalSession objSession = new PortalSession();
        readonly Hashtable objItems = new Hashtable();
        public override HttpSessionStateBase Session { get { return objSession; } }
        public override IDictionary Items { get { return objItems; } }
    }

    class PortalSession : HttpSessionStateBase
    {
        readonly Hashtable objValues = new Hashtable();
        /// <summary>
        /// A missing name returns null, as Hashtable does, which is how an action sees no one
        /// signed in.
        /// </summary>
        public override object this[string name] { get { return objValues[name]; } set { objValues[name] = value; } }
        /// <summary>
        /// Remove lets an action sign someone out of this in-memory session.
        /// </summary>
        public override void Remove(string name) { objValues.Remove(name); }
    }
}
