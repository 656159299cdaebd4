/*
 * Reads and writes the self-service portal's training nominations, survey mappings and answers,
 * and broadcast messages, passing values into the SQL as numbered @p parameters. A training moves
 * from Add_HRMS_Training_EmployeeTraining (pending, IsApproved 0) through Approve (1 or 2) to
 * AttendTraining. AttendTraining hands the training's feedback survey to the employee through
 * MapSurveryToEmployee, which UpdateEmployeeMappedSurveryConfirmation also uses for confirmation
 * surveys. Answers are priced with GetQuestionType and CheckAnswer and stored one row each by
 * Add_HRMS_EmployeeSurveryQuestionAnswer. UpdateSurveryScore then sums them onto the mapped
 * survey, and UpdateEmployeeTraining copies a score onto the training. The broadcast readers list
 * the messages shown today and load a message's template text from a file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Self-service portal: trainings (HRMS_Training_*), surveys (HRMS_Survery*,
    /// HRMS_EmployeeMappedSurvery, HRMS_EmployeeSurveryQuestionAnswer) and broadcast messages
    /// (HRMS_BroadCastMessage, HRMS_EmployeeBroadCastMessage).
    /// </summary>
    public partial class EmployeeDAL : eTimeMate.DatabaseGlobal
    {
        #region Trainings

        /// <summary>
        /// Shared column list and joins for both training readers. It ends with a space and has no
        /// WHERE, so each caller appends its own WHERE clause. The LEFT JOINs keep a training row
        /// even when its employee, training or slot row is missing; those columns then come back
        /// null.
        /// </summary>
        const string strEmployeeTrainingSelect = "SELECT HRMS_Training_EmployeeTraining.EmployeeTrainingId, HRMS_Training_EmployeeTraining.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, " +
            "HRMS_Training_EmployeeTraining.TrainingId, HRMS_TrainingDetails.TrainingName, HRMS_TrainingDetails.SurveryId, HRMS_Training_EmployeeTraining.TrainingScheduleSlotId, HRMS_Training_ScheduleSlot.TrainingScheduleSlotName, " +
            "HRMS_Training_EmployeeTraining.TrainingStartDate, HRMS_Training_EmployeeTraining.TrainingEndDate, HRMS_Training_EmployeeTraining.DOC, HRMS_Training_EmployeeTraining.ManagerRemarks, " +
            "HRMS_Training_EmployeeTraining.EmployeeRemarks, HRMS_Training_EmployeeTraining.IsApproved, HRMS_Training_EmployeeTraining.IsAttended, HRMS_Training_EmployeeTraining.AttendedOn, HRMS_Training_EmployeeTraining.SurveryScore " +
            "FROM HRMS_Training_EmployeeTraining LEFT JOIN Employees ON HRMS_Training_EmployeeTraining.EmployeeId = Employees.EmployeeId " +
            "LEFT JOIN HRMS_TrainingDetails ON HRMS_Training_EmployeeTraining.TrainingId = HRMS_TrainingDetails.TrainingId " +
            "LEFT JOIN HRMS_Training_ScheduleSlot ON HRMS_Training_EmployeeTraining.TrainingScheduleSlotId = HRMS_Training_ScheduleSlot.TrainingScheduleSlotId ";

        /// <summary>
        /// Trainings of the employee himself, or (IsForReportingEmployees) of the employees who
        /// report to him; IsApprovedOnly keeps the approved ones (IsApproved 1; 0 = pending,
        /// 2 = declined). Latest first.
        /// </summary>
        public List<HRMS_Training_EmployeeTraining> Get_HRMS_Training_EmployeeTraining(int EmployeeId, bool IsForReportingEmployees, bool IsApprovedOnly)
        {
            string strSQL = strEmployeeTrainingSelect;
            // Both branches use @p0 for the one value passed at the query call. In the manager
            // branch that value is the manager's EmployeeId, matched against ReportingManagerId to
            // select his reportees.
            if (IsForReportingEmployees)
            {
                strSQL += "WHERE HRMS_Training_EmployeeTraining.EmployeeId IN (SELECT EmployeeReportingManagers.EmployeeId FROM EmployeeReportingManagers WHERE EmployeeReportingManagers.ReportingManagerId=@p0) ";
            }
            else
            {
                strSQL += "WHERE HRMS_Training_EmployeeTraining.EmployeeId=@p0 ";
            }
            // This condition is appended after either WHERE branch, so it begins with AND.
            if (IsApprovedOnly)
            {
                strSQL += "AND HRMS_Training_EmployeeTraining.IsApproved=1 ";
            }
            // Trainings with the same start date are ordered newest row first, by
            // EmployeeTrainingId.
            strSQL += "ORDER BY HRMS_Training_EmployeeTraining.TrainingStartDate DESC, HRMS_Training_EmployeeTraining.EmployeeTrainingId DESC";
            DataTable dt = eTime_ReturnDataTableWithParameters(strSQL, "", EmployeeId);
            // Rows become HRMS_Training_EmployeeTraining objects, and their FromDate/ToDate text
            // is filled in before they are returned.
            return SetTrainingFromToDate(CommonFunction.ConvertDataTable<HRMS_Training_EmployeeTraining>(dt));
        }

        /// <summary>
        /// One training of an employee (an empty one for 0 or an unknown id, i.e. a new entry).
        /// </summary>
        public HRMS_Training_EmployeeTraining Get_HRMS_Training_EmployeeTrainingDetails(int EmployeeTrainingId)
        {
            // Reusing the shared select keeps the single-record view's columns the same as those
            // of the lists.
            DataTable dt = eTime_ReturnDataTableWithParameters(strEmployeeTrainingSelect + "WHERE HRMS_Training_EmployeeTraining.EmployeeTrainingId=@p0", "", EmployeeTrainingId);
            List<HRMS_Training_EmployeeTraining> lst = SetTrainingFromToDate(CommonFunction.ConvertDataTable<HRMS_Training_EmployeeTraining>(dt));
            // When no row matches, a fresh object is returned rather than null, so callers can
            // bind it directly as a new entry.
            return lst.Count > 0 ? lst[0] : new HRMS_Training_EmployeeTraining();
        }

        // FromDate/ToDate (text, as the training mails print them) are the training's dates.
        static List<HRMS_Training_EmployeeTraining> SetTrainingFromToDate(List<HRMS_Training_EmployeeTraining> lst)
        {
            foreach (HRMS_Training_EmployeeTraining objTraining in lst)
            {
                // The custom format keeps only year, month and day, so the time of day is dropped.
                // For example, a start at 09:30 prints as just the date part with a four-digit
                // year and two-digit month and day.
                objTraining.FromDate = objTraining.TrainingStartDate.ToString("yyyy-MM-dd");
                objTraining.ToDate = objTraining.TrainingEndDate.ToString("yyyy-MM-dd");
            }
            return lst;
        }

        /// <summary>
        /// Nominates the employee (EmployeeId) for a training slot; the request starts pending.
        /// Training and dates not given on the form are taken from the slot.
        /// </summary>
        public void Add_HRMS_Training_EmployeeTraining(HRMS_Training_EmployeeTraining objTraining)
        {
            // The slot supplies defaults for the nomination. If the slot id matches no row, the
            // values on the form are stored unchanged.
            DataTable dtSlot = eTime_ReturnDataTableWithParameters("SELECT TrainingId, TrainingStartDate, TrainingEndDate FROM HRMS_Training_ScheduleSlot WHERE TrainingScheduleSlotId=@p0", "", objTraining.TrainingScheduleSlotId);
            if (dtSlot.Rows.Count > 0)
            {
                DataRow drSlot = dtSlot.Rows[0];
                // Only values the form left at their defaults (TrainingId 0, dates at
                // DateTime.MinValue) are taken from the slot, so values the form supplies win.
                // Each DBNull check prevents Convert from being handed a database null.
                if (objTraining.TrainingId == 0 && drSlot["TrainingId"] != DBNull.Value)
                {
                    objTraining.TrainingId = Convert.ToInt32(drSlot["TrainingId"]);
                }
                if (objTraining.TrainingStartDate == DateTime.MinValue && drSlot["TrainingStartDate"] != DBNull.Value)
                {
                    objTraining.TrainingStartDate = Convert.ToDateTime(drSlot["TrainingStartDate"]);
                }
                if (objTraining.TrainingEndDate == DateTime.MinValue && drSlot["TrainingEndDate"] != DBNull.Value)
                {
                    objTraining.TrainingEndDate = Convert.ToDateTime(drSlot["TrainingEndDate"]);
                }
            }
            Hashtable objHashtable = new Hashtable();
            objHashtable["EmployeeId"] = objTraining.EmployeeId;
            objHashtable["TrainingId"] = objTraining.TrainingId;
            objHashtable["TrainingScheduleSlotId"] = objTraining.TrainingScheduleSlotId;
            // An unset date is written as a database null rather than as the year-1
            // DateTime.MinValue.
            objHashtable["TrainingStartDate"] = objTraining.TrainingStartDate == DateTime.MinValue ? (object)null : objTraining.TrainingStartDate;
            objHashtable["TrainingEndDate"] = objTraining.TrainingEndDate == DateTime.MinValue ? (object)null : objTraining.TrainingEndDate;
            // DOC falls back to the time of submission when the caller has not set it.
            objHashtable["DOC"] = objTraining.DOC == DateTime.MinValue ? DateTime.Now : objTraining.DOC;
            objHashtable["ManagerRemarks"] = objTraining.ManagerRemarks ?? "";
            objHashtable["EmployeeRemarks"] = objTraining.EmployeeRemarks ?? "";
            // Every new nomination starts pending (0) and not attended, whatever the incoming
            // object holds.
            objHashtable["IsApproved"] = 0;
            objHashtable["IsAttended"] = false;
            // The Hashtable keys are the column names of the new HRMS_Training_EmployeeTraining
            // row.
            eTime_InsertWithParameters("HRMS_Training_EmployeeTraining", objHashtable);
        }

        public void DeleteHRMS_Training_EmployeeTraining(int EmployeeTrainingId)
        {
            // Deletes the row whatever its approval or attendance state.
            eTime_ExecuteNonQueryWithParameters("DELETE FROM HRMS_Training_EmployeeTraining WHERE EmployeeTrainingId=@p0", "", EmployeeTrainingId);
        }

        /// <summary>
        /// Records the decision on a training request: IsApproved 1 = approved, 2 = declined.
        /// </summary>
        public void Approve(int EmployeeTrainingId, int IsApproved)
        {
            // The given IsApproved value is written as passed, and ApprovedOn is stamped for a
            // decline as well as for an approval.
            eTime_ExecuteNonQueryWithParameters("UPDATE HRMS_Training_EmployeeTraining SET IsApproved=@p0, ApprovedOn=@p1 WHERE EmployeeTrainingId=@p2", "", IsApproved, DateTime.Now, EmployeeTrainingId);
        }

        /// <summary>
        /// The employee marks his training attended; the training's feedback survey (SurveryId)
        /// is then handed to him, so it shows among his surveys.
        /// </summary>
        public void AttendTraining(int EmployeeTrainingId, int SurveryId, int EmployeeId)
        {
            // The EmployeeId condition limits the update to a training that belongs to the
            // employee making the call.
            eTime_ExecuteNonQueryWithParameters("UPDATE HRMS_Training_EmployeeTraining SET IsAttended=1, AttendedOn=@p0 WHERE EmployeeTrainingId=@p1 AND EmployeeId=@p2", "", DateTime.Now, EmployeeTrainingId, EmployeeId);
            // A training without a feedback survey carries SurveryId 0 and maps nothing. Because
            // MapSurveryToEmployee skips existing pairs, marking attendance twice does not hand
            // out the survey twice.
            if (SurveryId > 0)
            {
                MapSurveryToEmployee(EmployeeId, SurveryId);
            }
        }

        /// <summary>
        /// The score of the training's feedback survey, once the employee has answered it.
        /// </summary>
        public void UpdateEmployeeTraining(int EmployeeTrainingId, decimal SurveryScore)
        {
            // A zero or negative id, such as when a score comes from a survey not tied to a
            // training, leaves every row untouched.
            if (EmployeeTrainingId <= 0)
            {
                return;
            }
            eTime_ExecuteNonQueryWithParameters("UPDATE HRMS_Training_EmployeeTraining SET SurveryScore=@p0 WHERE EmployeeTrainingId=@p1", "", SurveryScore, EmployeeTrainingId);
        }

        /// <summary>
        /// All training schedule slots with their training, earliest first.
        /// </summary>
        public List<HRMS_Training_ScheduleSlotWithTraining> GetTrainingDetailsWithTrainingslot()
        {
            // The INNER JOIN drops slots whose training row is missing. Slots sharing a start date
            // are ordered by slot id.
            string strSQL = "SELECT HRMS_Training_ScheduleSlot.TrainingScheduleSlotId, HRMS_Training_ScheduleSlot.TrainingScheduleSlotName, HRMS_Training_ScheduleSlot.TrainingStartDate, HRMS_Training_ScheduleSlot.TrainingEndDate, " +
                            "HRMS_Training_ScheduleSlot.TrainingId, HRMS_TrainingDetails.TrainingName, HRMS_TrainingDetails.Description, HRMS_TrainingDetails.SurveryId " +
                            "FROM HRMS_Training_ScheduleSlot INNER JOIN HRMS_TrainingDetails ON HRMS_Training_ScheduleSlot.TrainingId = HRMS_TrainingDetails.TrainingId " +
                            "ORDER BY HRMS_Training_ScheduleSlot.TrainingStartDate, HRMS_Training_ScheduleSlot.TrainingScheduleSlotId";
            // The query has no placeholders, so only the SQL and the empty second argument are
            // passed.
            DataTable dt = eTime_ReturnDataTableWithParameters(strSQL, "");
            return CommonFunction.ConvertDataTable<HRMS_Training_ScheduleSlotWithTraining>(dt);
        }

        #endregion

        #region Surveys

        // Hands a survey to an employee unless he already has it.
        void MapSurveryToEmployee(int EmployeeId, int SurveryId)
        {
            // The existence check and the insert are two separate statements. The count keeps each
            // employee and survey pair to a single mapping across attendance and confirmation
            // runs.
            if (eTime_ExecuteScalarIntWithParameters("SELECT COUNT(*) FROM HRMS_EmployeeMappedSurvery WHERE EmployeeId=@p0 AND SurveryId=@p1", "", EmployeeId, SurveryId) > 0)
            {
                return;
            }
            // A new mapping starts unconfirmed, not extended, with zero extended months, and is
            // stamped with the current time.
            eTime_ExecuteNonQueryWithParameters("INSERT INTO HRMS_EmployeeMappedSurvery(EmployeeId, SurveryId, MappedOn, IsConfirm, IsextendedbyMonth, ExtendedMonth) VALUES(@p0, @p1, @p2, 0, 0, 0)", "",
                EmployeeId, SurveryId, DateTime.Now);
        }

        /// <summary>
        /// The surveys handed to the employee, or (IsforManager) to the employees who report to
        /// him, with how many questions have been answered. AdditionalQuery is a further
        /// condition the caller gives as SQL text (" and ..."), on HRMS_Survery columns.
        /// </summary>
        public DataTable Get_HRMS_EmployeeMappedSurvery(int EmployeeId, bool IsforManager, string AdditionalQuery)
        {
            // AnsweredQuestions is a correlated subquery. It counts every answer row stored for
            // the same employee and survey, so each row inserted by
            // Add_HRMS_EmployeeSurveryQuestionAnswer adds one.
            string strSQL = "SELECT HRMS_EmployeeMappedSurvery.EmployeeMappedSurveryId, HRMS_EmployeeMappedSurvery.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.DOC, " +
                            "HRMS_EmployeeMappedSurvery.SurveryId, HRMS_Survery.SurveryName, HRMS_Survery.SurveryTriggerOn, HRMS_Survery.IsScoreBasedSurvery, HRMS_Survery.CanManagerViewEmployeeSurveryDetails, " +
                            "HRMS_Survery.CanEmployeeGiveAnswer, HRMS_Survery.CanManagerGiveanswer, HRMS_Survery.TotalScore, HRMS_Survery.TotalPassingScore, " +
                            "HRMS_EmployeeMappedSurvery.MappedOn, HRMS_EmployeeMappedSurvery.SurveryScore, HRMS_EmployeeMappedSurvery.IsConfirm, HRMS_EmployeeMappedSurvery.IsextendedbyMonth, HRMS_EmployeeMappedSurvery.ExtendedMonth, " +
                            "(SELECT COUNT(*) FROM HRMS_EmployeeSurveryQuestionAnswer WHERE HRMS_EmployeeSurveryQuestionAnswer.EmployeeId = HRMS_EmployeeMappedSurvery.EmployeeId AND HRMS_EmployeeSurveryQuestionAnswer.SurveryId = HRMS_EmployeeMappedSurvery.SurveryId) AS AnsweredQuestions " +
                            "FROM HRMS_EmployeeMappedSurvery INNER JOIN HRMS_Survery ON HRMS_EmployeeMappedSurvery.SurveryId = HRMS_Survery.SurveryId " +
                            "INNER JOIN Employees ON HRMS_EmployeeMappedSurvery.EmployeeId = Employees.EmployeeId ";
            if (IsforManager)
            {
                // Only the manager branch also requires Employees.RecordStatus=1; an employee's
                // own list does not filter on it.
                strSQL += "WHERE HRMS_EmployeeMappedSurvery.EmployeeId IN (SELECT EmployeeReportingManagers.EmployeeId FROM EmployeeReportingManagers WHERE EmployeeReportingManagers.ReportingManagerId=@p0) AND Employees.RecordStatus=1 ";
            }
            else
            {
                strSQL += "WHERE HRMS_EmployeeMappedSurvery.EmployeeId=@p0 ";
            }
            // AdditionalQuery is placed between the WHERE clause and ORDER BY, so it must start
            // with AND or OR, for example " and HRMS_Survery.SurveryTriggerOn='OnConfirmation'". A
            // null adds nothing.
            strSQL += (AdditionalQuery ?? "") + " ORDER BY HRMS_EmployeeMappedSurvery.MappedOn DESC, HRMS_EmployeeMappedSurvery.EmployeeMappedSurveryId DESC";
            // Only @p0 receives a value, so AdditionalQuery cannot use placeholders of its own.
            return eTime_ReturnDataTableWithParameters(strSQL, "", EmployeeId);
        }

        /// <summary>
        /// A survey's settings and scores (an empty one when the id is unknown).
        /// </summary>
        public HRMS_Survery Get_HRMS_SurveryDetails(int SurveryId)
        {
            DataTable dt = eTime_ReturnDataTableWithParameters("SELECT * FROM HRMS_Survery WHERE SurveryId=@p0", "", SurveryId);
            List<HRMS_Survery> lst = CommonFunction.ConvertDataTable<HRMS_Survery>(dt);
            // An unknown id yields a default HRMS_Survery instead of null.
            return lst.Count > 0 ? lst[0] : new HRMS_Survery();
        }

        /// <summary>
        /// The questions of a survey (SurveryId 0: of every survey handed to the employee), one
        /// item per question and option in their order, with the answer already given for the
        /// employee. For a manager (ManagerId &gt; 0) the employee's own answers are left out
        /// unless the survey lets managers see them. Item2 lists the survey ids, each followed by
        /// a comma.
        /// </summary>
        public Tuple<List<HRMS_EmployeeMappedSurvery>, string> Get_HRMS_SurveryQuestion(int EmployeeId, int ManagerId, int SurveryId)
        {
            List<int> lstSurveryIds = new List<int>();
            // A positive SurveryId selects that single survey. Otherwise every survey mapped to
            // the employee is used, with DISTINCT so a survey mapped twice appears only once.
            if (SurveryId > 0)
            {
                lstSurveryIds.Add(SurveryId);
            }
            else
            {
                DataTable dtMapped = eTime_ReturnDataTableWithParameters("SELECT DISTINCT SurveryId FROM HRMS_EmployeeMappedSurvery WHERE EmployeeId=@p0 ORDER BY SurveryId", "", EmployeeId);
                foreach (DataRow dr in dtMapped.Rows)
                {
                    lstSurveryIds.Add(Convert.ToInt32(dr["SurveryId"]));
                }
            }

            List<HRMS_EmployeeMappedSurvery> lstQuestions = new List<HRMS_EmployeeMappedSurvery>();
            string strSurveryIds = "";
            // With no surveys, the method returns an empty list and empty id text without building
            // an empty IN () clause.
            if (lstSurveryIds.Count == 0)
            {
                return Tuple.Create(lstQuestions, strSurveryIds);
            }

            // EmployeeId goes at index 0 (@p0) and ManagerId at index 1 (@p1). Each survey id then
            // takes the placeholder numbered by its index in lstValues. For example, surveys 7 and
            // 9 give "@p2,@p3", values [EmployeeId, ManagerId, 7, 9] and strSurveryIds "7,9,".
            List<object> lstValues = new List<object>();
            lstValues.Add(EmployeeId);
            lstValues.Add(ManagerId);
            List<string> lstPlaceholders = new List<string>();
            foreach (int intSurveryId in lstSurveryIds)
            {
                lstPlaceholders.Add("@p" + lstValues.Count.ToString());
                lstValues.Add(intSurveryId);
                strSurveryIds += intSurveryId.ToString() + ",";
            }

            // The option LEFT JOIN gives one row per option, or one row with null option columns
            // for a question that has no options. The answer conditions sit in the ON clause, so
            // unanswered questions still appear, and the answer join ignores the option, giving
            // one row per option and matching answer. With @p1=0 (employee view) all answers
            // match. For a manager, answers with ManagerId>0 always match, but the employee's own
            // only when CanManagerViewEmployeeSurveryDetails=1.
            string strSQL = "SELECT HRMS_Survery.SurveryId, HRMS_Survery.SurveryName, HRMS_Survery.SurveryTriggerOn, HRMS_Survery.IsScoreBasedSurvery, HRMS_Survery.CanManagerViewEmployeeSurveryDetails, " +
                            "HRMS_SurveryQuestion.QuestionId, HRMS_SurveryQuestion.Question, HRMS_SurveryQuestion.QuestionType, HRMS_SurveryQuestion.Score, HRMS_SurveryQuestion.MaximumStarRating, " +
                            "HRMS_SurveryQuestionOption.QuestionOptionId, HRMS_SurveryQuestionOption.OptionName, " +
                            "HRMS_EmployeeSurveryQuestionAnswer.ManagerId, HRMS_EmployeeSurveryQuestionAnswer.EmployeeSelectedOption, HRMS_EmployeeSurveryQuestionAnswer.EmployeeEnterRemarks, " +
                            "HRMS_EmployeeSurveryQuestionAnswer.StarAchivedScore, HRMS_EmployeeSurveryQuestionAnswer.AchivedScore, HRMS_EmployeeSurveryQuestionAnswer.EachQuestionComments " +
                            "FROM HRMS_SurveryQuestion INNER JOIN HRMS_Survery ON HRMS_SurveryQuestion.SurveryId = HRMS_Survery.SurveryId " +
                            "LEFT JOIN HRMS_SurveryQuestionOption ON HRMS_SurveryQuestionOption.QuestionId = HRMS_SurveryQuestion.QuestionId " +
                            "LEFT JOIN HRMS_EmployeeSurveryQuestionAnswer ON HRMS_EmployeeSurveryQuestionAnswer.QuestionId = HRMS_SurveryQuestion.QuestionId AND HRMS_EmployeeSurveryQuestionAnswer.SurveryId = HRMS_SurveryQuestion.SurveryId " +
                            "AND HRMS_EmployeeSurveryQuestionAnswer.EmployeeId=@p0 AND (@p1=0 OR HRMS_EmployeeSurveryQuestionAnswer.ManagerId>0 OR HRMS_Survery.CanManagerViewEmployeeSurveryDetails=1) " +
                            "WHERE HRMS_SurveryQuestion.SurveryId IN (" + string.Join(",", lstPlaceholders) + ") " +
                            "ORDER BY HRMS_SurveryQuestion.SurveryId, HRMS_SurveryQuestion.SequenceNo, HRMS_SurveryQuestion.QuestionId, HRMS_SurveryQuestionOption.SequenceNo, HRMS_SurveryQuestionOption.QuestionOptionId";
            // The values array is ordered to match the @p numbers built above.
            DataTable dt = eTime_ReturnDataTableWithParameters(strSQL, "", lstValues.ToArray());
            lstQuestions = CommonFunction.ConvertDataTable<HRMS_EmployeeMappedSurvery>(dt);
            // The select returns no EmployeeId column, so every item is stamped with the requested
            // employee.
            foreach (HRMS_EmployeeMappedSurvery objQuestion in lstQuestions)
            {
                objQuestion.EmployeeId = EmployeeId;
            }
            return Tuple.Create(lstQuestions, strSurveryIds);
        }

        /// <summary>
        /// The survey's question ids in their order, comma-separated.
        /// </summary>
        public string GetQuestionIds(int SurveryId)
        {
            // Ordered by SequenceNo then QuestionId, the same order Get_HRMS_SurveryQuestion uses
            // for its questions.
            DataTable dt = eTime_ReturnDataTableWithParameters("SELECT QuestionId FROM HRMS_SurveryQuestion WHERE SurveryId=@p0 ORDER BY SequenceNo, QuestionId", "", SurveryId);
            return JoinColumn(dt, "QuestionId");
        }

        /// <summary>
        /// Type of a question (MultipleChoice, SingleChoice, TextArea or Star) and the score a
        /// full answer earns.
        /// </summary>
        public Tuple<string, int> GetQuestionType(int QuestionId)
        {
            DataTable dt = eTime_ReturnDataTableWithParameters("SELECT QuestionType, Score FROM HRMS_SurveryQuestion WHERE QuestionId=@p0", "", QuestionId);
            // An unknown question yields ("", 0). A null Score counts as 0.
            if (dt.Rows.Count == 0)
            {
                return Tuple.Create("", 0);
            }
            DataRow dr = dt.Rows[0];
            return Tuple.Create(Convert.ToString(dr["QuestionType"]), dr["Score"] == DBNull.Value ? 0 : Convert.ToInt32(dr["Score"]));
        }

        /// <summary>
        /// The option the employee picked (optionValue is the option's id as the form posts it, or
        /// its text): the option text to store, and 1 when it is a passing (right) option, else 0.
        /// </summary>
        public Tuple<string, int> CheckAnswer(int QuestionId, string optionValue)
        {
            int intQuestionOptionId;
            DataTable dt;
            // A value that parses as an integer is treated as an option id. An option whose text
            // is a number is therefore looked up by id, not by its text; "12" finds option 12 of
            // this question.
            if (int.TryParse(optionValue, out intQuestionOptionId))
            {
                dt = eTime_ReturnDataTableWithParameters("SELECT OptionName, IsPassingOption FROM HRMS_SurveryQuestionOption WHERE QuestionId=@p0 AND QuestionOptionId=@p1", "", QuestionId, intQuestionOptionId);
            }
            else
            {
                dt = eTime_ReturnDataTableWithParameters("SELECT OptionName, IsPassingOption FROM HRMS_SurveryQuestionOption WHERE QuestionId=@p0 AND OptionName=@p1", "", QuestionId, optionValue ?? "");
            }
            if (dt.Rows.Count == 0)
            {
                // When no option matches, such as with free text, the raw value is returned for
                // storage and earns 0.
                return Tuple.Create(optionValue ?? "", 0);
            }
            DataRow dr = dt.Rows[0];
            // A null IsPassingOption counts as not passing.
            bool IsPassingOption = dr["IsPassingOption"] != DBNull.Value && Convert.ToBoolean(dr["IsPassingOption"]);
            // The option's stored text is returned, so a posted id is saved as the option's name.
            return Tuple.Create(Convert.ToString(dr["OptionName"]), IsPassingOption ? 1 : 0);
        }

        /// <summary>
        /// Each call inserts a new answer row. GetTotalScoreAchieved and the AnsweredQuestions
        /// count add up every such row for the employee and survey.
        /// </summary>
        public void Add_HRMS_EmployeeSurveryQuestionAnswer(HRMS_EmployeeSurveryQuestionAnswer objAnswer)
        {
            Hashtable objHashtable = new Hashtable();
            objHashtable["EmployeeId"] = objAnswer.EmployeeId;
            objHashtable["SurveryId"] = objAnswer.SurveryId;
            objHashtable["QuestionId"] = objAnswer.QuestionId;
            objHashtable["EmployeeSelectedOption"] = objAnswer.EmployeeSelectedOption ?? "";
            objHashtable["EmployeeEnterRemarks"] = objAnswer.EmployeeEnterRemarks ?? "";
            objHashtable["StarAchivedScore"] = objAnswer.StarAchivedScore;
            objHashtable["AchivedScore"] = objAnswer.AchivedScore;
            objHashtable["ManagerId"] = objAnswer.ManagerId;
            objHashtable["EachQuestionComments"] = objAnswer.EachQuestionComments ?? "";
            objHashtable["INSERT_DATE"] = DateTime.Now;
            eTime_InsertWithParameters("HRMS_EmployeeSurveryQuestionAnswer", objHashtable);
        }

        /// <summary>
        /// Sum of the scores of the employee's answers to a survey.
        /// </summary>
        public decimal GetTotalScoreAchieved(int EmployeeId, int SurveryId)
        {
            // SUM over no rows returns a database null; the method then returns 0. Rows from any
            // ManagerId are included in the sum.
            object objScore = eTime_ExecuteScalarWithParameters("SELECT SUM(AchivedScore) FROM HRMS_EmployeeSurveryQuestionAnswer WHERE EmployeeId=@p0 AND SurveryId=@p1", "", EmployeeId, SurveryId);
            if (objScore == null || objScore == DBNull.Value)
            {
                return 0;
            }
            return Convert.ToDecimal(objScore);
        }

        /// <summary>
        /// Stores the score the employee achieved on the survey on his mapped survey (stamped
        /// with who submitted it) and returns it.
        /// </summary>
        public decimal UpdateSurveryScore(int EmployeeId, int SurveryId, string LastUpdatedby)
        {
            // The total is computed first and then written to every mapped row for that employee
            // and survey; MapSurveryToEmployee keeps this to one row.
            decimal decScore = GetTotalScoreAchieved(EmployeeId, SurveryId);
            eTime_ExecuteNonQueryWithParameters("UPDATE HRMS_EmployeeMappedSurvery SET SurveryScore=@p0, LastUpdatedOn=@p1, LastUpdatedby=@p2 WHERE EmployeeId=@p3 AND SurveryId=@p4", "",
                decScore, DateTime.Now, LastUpdatedby ?? "", EmployeeId, SurveryId);
            return decScore;
        }

        /// <summary>
        /// Run when a manager signs in: brings the confirmation surveys (SurveryTriggerOn
        /// 'OnConfirmation') of his reportees up to date. Mapped surveys of reportees who have
        /// been confirmed meanwhile (Employees.IsConfirm) are marked confirmed, and every working,
        /// unconfirmed reportee whose date of confirmation (DOC) has come is handed the
        /// confirmation surveys he does not have yet, so they show in the manager's
        /// employees-to-confirm list.
        /// </summary>
        public void UpdateEmployeeMappedSurveryConfirmation(int EmployeeId)
        {
            // A single captured time gives the update stamp and the "today" of the DOC check the
            // same instant.
            DateTime dtNow = DateTime.Now;
            // Step one flags confirmation-survey mappings of this manager's reportees whose
            // employee record is already confirmed.
            eTime_ExecuteNonQueryWithParameters("UPDATE HRMS_EmployeeMappedSurvery SET IsConfirm=1, LastUpdatedOn=@p0 " +
                "WHERE (IsConfirm IS NULL OR IsConfirm=0) AND SurveryId IN (SELECT SurveryId FROM HRMS_Survery WHERE SurveryTriggerOn='OnConfirmation') " +
                "AND EmployeeId IN (SELECT Employees.EmployeeId FROM Employees INNER JOIN EmployeeReportingManagers ON Employees.EmployeeId = EmployeeReportingManagers.EmployeeId " +
                "WHERE EmployeeReportingManagers.ReportingManagerId=@p1 AND Employees.IsConfirm=1)", "", dtNow, EmployeeId);

            // With no confirmation surveys there is nothing to hand out. The confirmation flags
            // from step one have already been written by this point.
            DataTable dtSurveys = eTime_ReturnDataTableWithParameters("SELECT SurveryId FROM HRMS_Survery WHERE SurveryTriggerOn='OnConfirmation'", "");
            if (dtSurveys.Rows.Count == 0)
            {
                return;
            }
            // DOC must be after 1 Jan 1900 and no later than today at midnight. A DOC stored as
            // today's date, or any earlier day, qualifies; a DOC carrying a time later than
            // midnight today waits until the next day.
            DataTable dtEmployees = eTime_ReturnDataTableWithParameters("SELECT DISTINCT Employees.EmployeeId FROM Employees INNER JOIN EmployeeReportingManagers ON Employees.EmployeeId = EmployeeReportingManagers.EmployeeId " +
                "WHERE EmployeeReportingManagers.ReportingManagerId=@p0 AND Employees.Status='Working' AND Employees.RecordStatus=1 AND (Employees.IsConfirm IS NULL OR Employees.IsConfirm=0) " +
                "AND Employees.DOC IS NOT NULL AND Employees.DOC>@p1 AND Employees.DOC<=@p2", "", EmployeeId, new DateTime(1900, 1, 1), dtNow.Date);
            // Every qualifying reportee is paired with every confirmation survey, two queries per
            // pair. MapSurveryToEmployee skips existing pairs, so repeated sign-ins add nothing
            // new.
            foreach (DataRow drEmployee in dtEmployees.Rows)
            {
                foreach (DataRow drSurvery in dtSurveys.Rows)
                {
                    MapSurveryToEmployee(Convert.ToInt32(drEmployee["EmployeeId"]), Convert.ToInt32(drSurvery["SurveryId"]));
                }
            }
        }

        #endregion

        #region Broadcast messages

        /// <summary>
        /// The broadcast messages sent to the employee whose display period covers today, with
        /// the document/template each one shows and when the employee read it.
        /// </summary>
        public List<EmployeeBroadcastMessage> Get_HRMS_EmployeeBroadCastMessage(int EmployeeId)
        {
            // Midnight today, the base for both ends of the display window.
            DateTime dtToday = DateTime.Now.Date;
            string strSQL = "SELECT HRMS_EmployeeBroadCastMessage.EmployeeBroadcastMessageId, HRMS_EmployeeBroadCastMessage.EmployeeId, HRMS_EmployeeBroadCastMessage.BroadcastMessageId, HRMS_EmployeeBroadCastMessage.MessageReadOn, " +
                            "Employees.EmployeeCode, Employees.EmployeeName, Companies.CompanySName, Departments.DepartmentSName, Categories.CategorySName, Locations.LocationName, Designations.DesignationsName, " +
                            "HRMS_BroadCastMessage.DocumentTemplateId, HRMS_DocumentTemplate.DocumentTemplateName " +
                            "FROM HRMS_EmployeeBroadCastMessage INNER JOIN HRMS_BroadCastMessage ON HRMS_EmployeeBroadCastMessage.BroadcastMessageId = HRMS_BroadCastMessage.BroadcastMessageId " +
                            "INNER JOIN Employees ON HRMS_EmployeeBroadCastMessage.EmployeeId = Employees.EmployeeId " +
                            "LEFT JOIN Companies ON HRMS_BroadCastMessage.CompanyId = Companies.CompanyId " +
                            "LEFT JOIN Departments ON HRMS_BroadCastMessage.DepartmentId = Departments.DepartmentId " +
                            "LEFT JOIN Categories ON HRMS_BroadCastMessage.CategoryId = Categories.CategoryId " +
                            "LEFT JOIN Locations ON HRMS_BroadCastMessage.LocationId = Locations.LocationId " +
                            "LEFT JOIN Designations ON HRMS_BroadCastMessage.DesignationId = Designations.DesignationId " +
                            "LEFT JOIN HRMS_DocumentTemplate ON HRMS_BroadCastMessage.DocumentTemplateId = HRMS_DocumentTemplate.DocumentTemplateId " +
                            "WHERE HRMS_EmployeeBroadCastMessage.EmployeeId=@p0 AND (HRMS_BroadCastMessage.TriggerMessageStartDate IS NULL OR HRMS_BroadCastMessage.TriggerMessageStartDate<=@p1) " +
                            "AND (HRMS_BroadCastMessage.TriggerMessageEndDate IS NULL OR HRMS_BroadCastMessage.TriggerMessageEndDate>=@p2) " +
                            "ORDER BY HRMS_BroadCastMessage.TriggerMessageStartDate DESC, HRMS_EmployeeBroadCastMessage.EmployeeBroadcastMessageId DESC";
            // @p1 is 23:59:59 today, so a message starting at any time today is included. @p2 is
            // midnight today, so a message whose end date is today still shows. A null start or
            // end date leaves that side of the window open.
            DataTable dt = eTime_ReturnDataTableWithParameters(strSQL, "", EmployeeId, dtToday.AddDays(1).AddSeconds(-1), dtToday);
            return CommonFunction.ConvertDataTable<EmployeeBroadcastMessage>(dt);
        }

        /// <summary>
        /// The document/template a broadcast message shows, with its HTML text read from the
        /// HRReportTemplate folder (&lt;DocumentTemplateName&gt;.txt: under the application folder,
        /// or the account's folder in cloud mode). An empty template when the message has none.
        /// </summary>
        public EditorDocumentTemplate GetDocumentTemplateByBroadcastMessageId(int BroadcastMessageId)
        {
            // The INNER JOIN returns no row for a message without a template or with an unknown
            // id, which leads to the empty template below.
            string strSQL = "SELECT HRMS_DocumentTemplate.DocumentTemplateId, HRMS_DocumentTemplate.DocumentTemplateName, HRMS_DocumentTemplate.DocumentTemplateType, HRMS_DocumentTemplate.DocumentTemplateMailHeader " +
                            "FROM HRMS_BroadCastMessage INNER JOIN HRMS_DocumentTemplate ON HRMS_BroadCastMessage.DocumentTemplateId = HRMS_DocumentTemplate.DocumentTemplateId " +
                            "WHERE HRMS_BroadCastMessage.BroadcastMessageId=@p0";
            DataTable dt = eTime_ReturnDataTableWithParameters(strSQL, "", BroadcastMessageId);
            List<EditorDocumentTemplate> lst = CommonFunction.ConvertDataTable<EditorDocumentTemplate>(dt);
            if (lst.Count == 0)
            {
                return new EditorDocumentTemplate();
            }
            EditorDocumentTemplate objTemplate = lst[0];

            SettingsDAL objSettingsDAL = new SettingsDAL();
            string strTemplateFolder;
            if (IsCloudApp)
            {
                // The cloud path reads DBName from the current web session, so this branch needs a
                // request whose session holds DBName.
                strTemplateFolder = objSettingsDAL.GetRootAllAccountAppFolder() + "\\" + System.Web.HttpContext.Current.Session["DBName"].ToString() + "\\HRReportTemplate\\";
            }
            else
            {
                strTemplateFolder = objSettingsDAL.GetSettingsScalerStr("mastersettings", "AppPhysicalPath") + "\\HRReportTemplate\\";
            }
            // For example, a template named Welcome is read from Welcome.txt in the
            // HRReportTemplate folder chosen above.
            string strFileName = strTemplateFolder + objTemplate.DocumentTemplateName + ".txt";
            // A missing file leaves the text empty instead of raising an exception.
            objTemplate.DocumentTemplateText = File.Exists(strFileName) ? File.ReadAllText(strFileName) : "";
            return objTemplate;
        }

        #endregion
    }
}
