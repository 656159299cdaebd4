/*
 * Reads, creates and saves performance-review data in SQL Server tables by building SQL text and
 * running it through the eTime_ query helpers and EscapeSqlValue, which this class calls but does
 * not define. The read methods group rows of Perform_EmployeesPerformReview by their
 * ParticipantType text ('Self', 'PrimaryManager', 'SecondaryManager', 'OtherManager',
 * 'DirectReportee', 'PeerEmployee') or by reviewer, and turn them into view-model lists.
 * AddManagerGoal is the main write path. It loads the form with
 * GetReviewFormDetailsForGoalSettings, then the structure with GetReviewStructure and the rating
 * scale with GetRatingScale. It inserts the questionnaire rows and then one review row per period,
 * goal and participant. SaveEmployeeOrManagerReviewForm later fills those rows in, and a non-null
 * LastUpdatedon is what every read method treats as "review done".
 */
using eTimeMate;
using ralroNor.ClassObj;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web.Mvc;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Declares no fields, so every method works only from its arguments and the database, and one
    /// instance can serve any number of calls. Identifiers that arrive as strings are run through
    /// SqlNumber or SqlNumberList before they are joined into SQL text. Free text is passed through
    /// EscapeSqlValue or has its apostrophes doubled or removed.
    /// </summary>
    public class PerformenceManagement : DatabaseGlobal
    {
        /// <summary>
        /// Parses the text as a 64-bit integer with the invariant culture and prints it back, so
        /// only an optional minus sign and digits reach the SQL. For example, " 42 " becomes "42"
        /// and "+5" becomes "5". Input such as "4.5", "" or "abc" throws FormatException, null
        /// throws ArgumentNullException and a value outside the long range throws
        /// OverflowException. In each of these cases the calling method stops before any query is
        /// built.
        /// </summary>
        private static string SqlNumber(string value)
        {
            return long.Parse(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Splits on commas and rebuilds the list from each piece after it passes SqlNumber. For
        /// example, "3, 5,7" becomes "3,5,7", because the parse accepts surrounding spaces. An
        /// empty piece, as in "3,,5", a trailing comma, or a wholly empty string makes SqlNumber
        /// throw, so the whole list is rejected.
        /// </summary>
        private static string SqlNumberList(string values)
        {
            return string.Join(",", values.Split(',').Select(SqlNumber));
        }
        /// <summary>
        /// Builds the tabs for one reviewed employee's form and period, one Perform_ParticipantType
        /// per reviewer. The list comes in a fixed order: the Self tab, then one tab per distinct
        /// DirectReportee and per distinct PeerEmployee EmployeeId, then one per distinct
        /// PrimaryManager, SecondaryManager and OtherManager ManagerId. Each tab carries its own
        /// question rows. Every block below is skipped when it has no rows, so a query with no
        /// results returns an empty list.
        /// </summary>
        public List<Perform_ParticipantType> GetEmployeeReviewFormWithParticipantRating(string MainEmployeeId, string EmployeeId, string ReviewFormId, string ReviewPeroidFromDate, string ManagerId)
        {
            List<Perform_ParticipantType> objList = new List<Perform_ParticipantType>();
            string str = "";
            // In the SELECT, ManagerId, ManagerCode and ManagerName come from the second Employees
            // alias, joined by LEFT OUTER JOIN on the review row's ManagerId. Rows stored with
            // ManagerId 0, or with an id that has no employee, are kept, but those three columns
            // are null. EmployeeName and EmployeeCode belong to the reviewer in the row's
            // EmployeeId, not to MainEmployeeId.
            str = "SELECT        Perform_EmployeesPerformReview.MainEmployeeId,Employees.EmployeeName, Employees.EmployeeCode, Perform_ReviewFormQuestionaire.RatingScaleId, Perform_ReviewFormQuestionaire.Question, Perform_EmployeesPerformReview.Description, Perform_ReviewFormQuestionaire.QuestionTitle, Perform_CompetencyRepositary.CompetencyName, Perform_CompetencyRepositary.CompetencyRepositaryId, Perform_ReviewFormQuestionaire.Weightage AS ActualWeightage,Perform_ReviewFormQuestionaire.SectionId,Perform_ReviewFormQuestionaire.PerStarWeightage,Perform_EmployeesPerformReview.GivenStarRating,Perform_EmployeesPerformReview.EmployeeId, Perform_EmployeesPerformReview.GivenRating AS GivenWeightage, Perform_ReviewForm.ReviewFormName, Perform_EmployeesPerformReview.LastUpdatedon,Perform_EmployeesPerformReview.RatingDescription,Perform_EmployeesPerformReview.FullFileName,Perform_EmployeesPerformReview.EmployeesPerformReviewId, Perform_EmployeesPerformReview.ParticipantType, Employees_1.EmployeeId AS ManagerId, Employees_1.EmployeeCode AS ManagerCode, Employees_1.EmployeeName AS ManagerName,Perform_RatingScale.TotalStarNumber, Perform_RatingScale.ScaleName, Perform_RatingScale.Point1Scale, Perform_RatingScale.Point2Scale, Perform_RatingScale.Point3Scale, Perform_RatingScale.Point4Scale, Perform_RatingScale.Point5Scale, Perform_RatingScale.Point6Scale, Perform_RatingScale.Point7Scale, Perform_RatingScale.Point8Scale, Perform_RatingScale.Point9Scale, Perform_RatingScale.Point10Scale FROM            Perform_ReviewForm INNER JOIN Perform_EmployeesPerformReview INNER JOIN Employees ON Perform_EmployeesPerformReview.EmployeeId = Employees.EmployeeId INNER JOIN Perform_CompetencyRepositary INNER JOIN Perform_ReviewFormQuestionaire ON Perform_CompetencyRepositary.CompetencyRepositaryId = Perform_ReviewFormQuestionaire.CompetencyRepositaryId ON  Perform_EmployeesPerformReview.ReviewFormQuestionaireId = Perform_ReviewFormQuestionaire.ReviewFormQuestionaireId ON  Perform_ReviewForm.ReviewFormId = Perform_EmployeesPerformReview.ReviewFormId INNER JOIN Perform_RatingScale ON Perform_ReviewFormQuestionaire.RatingScaleId = Perform_RatingScale.RatingScaleId LEFT OUTER JOIN Employees AS Employees_1 ON Perform_EmployeesPerformReview.ManagerId = Employees_1.EmployeeId ";

            // Chooses one of three WHERE clauses by plain string equality. If EmployeeId equals
            // MainEmployeeId, all rows for the reviewed employee, form and period are loaded. If
            // ManagerId is "0", only rows written by EmployeeId are loaded; for example
            // MainEmployeeId 10, EmployeeId 25 and ManagerId "0" keeps rows whose EmployeeId is
            // 25. Otherwise, rows whose ManagerId is 0, the main employee's id or the given
            // manager's id are loaded.
            if (EmployeeId == MainEmployeeId)
                str = str + " where  Perform_EmployeesPerformReview.MainEmployeeId=" + SqlNumber(MainEmployeeId) + " and Perform_EmployeesPerformReview.ReviewFormId=" + SqlNumber(ReviewFormId) + " and Perform_EmployeesPerformReview.ReviewPeroidFromDate='" + EscapeSqlValue(ReviewPeroidFromDate) + "'";            
            else if (ManagerId=="0")
                str = str + " where Perform_EmployeesPerformReview.EmployeeId=" + SqlNumber(EmployeeId) + " and Perform_EmployeesPerformReview.MainEmployeeId=" + SqlNumber(MainEmployeeId) + " and Perform_EmployeesPerformReview.ReviewFormId=" + SqlNumber(ReviewFormId) + " and Perform_EmployeesPerformReview.ReviewPeroidFromDate='" + EscapeSqlValue(ReviewPeroidFromDate) + "'";                
            else
                str = str + " where  Perform_EmployeesPerformReview.MainEmployeeId=" + SqlNumber(MainEmployeeId) + " and Perform_EmployeesPerformReview.ReviewFormId=" + SqlNumber(ReviewFormId) + " and Perform_EmployeesPerformReview.ReviewPeroidFromDate='" + EscapeSqlValue(ReviewPeroidFromDate) + "'  and ManagerId in (0," + SqlNumber(MainEmployeeId) + "," + SqlNumber(ManagerId) + ")";
            
            DataTable dt = eTime_ReturnDataTable(str);

            // DataTable.Select filters the in-memory result by ParticipantType, so each array
            // holds one role's rows in result order, and no further database call is made.
            DataRow[] dataRows = dt.Select("ParticipantType='Self'");
            DataRow[] dataRowsManager = dt.Select("ParticipantType='PrimaryManager'");            
            DataRow[] dataRowsManagerSecondary = dt.Select("ParticipantType='SecondaryManager'");
            DataRow[] dataRowsManagerOther = dt.Select("ParticipantType='OtherManager'");
            DataRow[] dataRowsManagerDirectReportee = dt.Select("ParticipantType='DirectReportee'");
            // Leaves out peer rows whose reviewer is the reviewed employee. For example, with
            // MainEmployeeId 10, a PeerEmployee row with EmployeeId 10 is dropped and one with
            // EmployeeId 31 is kept.
            DataRow[] dataRowsManagerPeerEmployee = dt.Select("ParticipantType='PeerEmployee' and EmployeeId<>"+ SqlNumber(MainEmployeeId));

            // The IsAnonymousDirePeerEmployee setting controls whether DirectReportee and
            // PeerEmployee tabs hide the reviewer's name. Manager, Self and OtherManager tabs
            // never read it.
            SettingsDAL objSettingsDAL = new SettingsDAL();
            bool IsAnonymousDirePeerEmployee = objSettingsDAL.GetSettingsScalerBool("Perform_MasterSettings", "IsAnonymousDirePeerEmployee");
            // Any ManagerId other than "0" turns anonymity off, so the reviewer names in those two
            // tab kinds are shown whatever the stored setting says.
            if (ManagerId!="0")
                IsAnonymousDirePeerEmployee = false;

            // Only one Self tab is built, however many Self rows exist. Its name, code and done
            // state come from the first row, and every Self row becomes one of its questions.
            if (dataRows.Length > 0)
            {
                DataRow row = dataRows[0];                
                string EmployeeCode = row["EmployeeCode"].ToString();
                string EmployeeName = row["EmployeeName"].ToString();
                string ParticipantType = row["ParticipantType"].ToString();
                Perform_ParticipantType objOuterParticipant = new Perform_ParticipantType();
                objOuterParticipant.EmployeeCode = EmployeeCode;
                objOuterParticipant.EmployeeName = EmployeeName;
                objOuterParticipant.ParticipantType = ParticipantType;

                // A null LastUpdatedon on the first row alone decides the header wording; the
                // other rows' timestamps are not checked.
                bool IsReviewDone = true;
                if (row["LastUpdatedon"] == System.DBNull.Value)
                    IsReviewDone = false;
                // For example, a reviewer with code E01 gets "Name(E01) Self Review", or
                // "Name(E01) Self not yet Review" when the first row has never been saved.
                objOuterParticipant.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " Review";
                if (IsReviewDone==false)
                    objOuterParticipant.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " not yet Review";

                List<Perform_EmployeesPerformReview> objListPerform_EmployeesPerformReview = new List<Perform_EmployeesPerformReview>();
                // Maps each row to a Perform_EmployeesPerformReview. Null text becomes "", a null
                // GivenRating or PerStarWeightage becomes 0, null star counts become 0, a null
                // CompetencyRepositaryId becomes 0 and a null SectionId becomes 1.
                foreach (DataRow dr in dataRows)
                {
                    Perform_EmployeesPerformReview objPerform_EmployeesPerformReview = new Perform_EmployeesPerformReview();
                    objPerform_EmployeesPerformReview.GivenRating = dr["GivenWeightage"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["GivenWeightage"]);
                    objPerform_EmployeesPerformReview.QuestionTitle = dr["QuestionTitle"] == System.DBNull.Value ? "" : Convert.ToString(dr["QuestionTitle"]);
                    objPerform_EmployeesPerformReview.Question = dr["Question"]==System.DBNull.Value ? "" : Convert.ToString(dr["Question"]);
                    objPerform_EmployeesPerformReview.Description = dr["Description"] == System.DBNull.Value ? "" : Convert.ToString(dr["Description"]);
                    // EmployeesPerformReviewId, ActualWeightage and RatingScaleId are converted
                    // without a DBNull check, so a null in any of them throws InvalidCastException
                    // and the whole call fails. The Int16 conversions also throw OverflowException
                    // above 32767.
                    objPerform_EmployeesPerformReview.EmployeesPerformReviewId = Convert.ToInt32(dr["EmployeesPerformReviewId"]);
                    objPerform_EmployeesPerformReview.FullFileName = dr["FullFileName"]==System.DBNull.Value ? "" : Convert.ToString(dr["FullFileName"]);
                    
                    objPerform_EmployeesPerformReview.CompetencyName = dr["CompetencyName"] == System.DBNull.Value ? "" : Convert.ToString(dr["CompetencyName"]);
                    objPerform_EmployeesPerformReview.CompetencyRepositaryId = dr["CompetencyRepositaryId"] != System.DBNull.Value ? Convert.ToInt16(dr["CompetencyRepositaryId"]) : 0;
                    objPerform_EmployeesPerformReview.ActualWeightage = Convert.ToDecimal(dr["ActualWeightage"]);
                    objPerform_EmployeesPerformReview.RatingScaleId = Convert.ToInt16(dr["RatingScaleId"]);
                    objPerform_EmployeesPerformReview.Point1Scale = dr["Point1Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point1Scale"]);
                    objPerform_EmployeesPerformReview.Point2Scale = dr["Point2Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point2Scale"]);
                    objPerform_EmployeesPerformReview.Point3Scale = dr["Point3Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point3Scale"]);
                    objPerform_EmployeesPerformReview.Point4Scale = dr["Point4Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point4Scale"]);
                    objPerform_EmployeesPerformReview.Point5Scale = dr["Point5Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point5Scale"]);
                    objPerform_EmployeesPerformReview.Point6Scale = dr["Point6Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point6Scale"]);
                    objPerform_EmployeesPerformReview.Point7Scale = dr["Point7Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point7Scale"]);
                    objPerform_EmployeesPerformReview.Point8Scale = dr["Point8Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point8Scale"]);
                    objPerform_EmployeesPerformReview.Point9Scale = dr["Point9Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point9Scale"]);
                    objPerform_EmployeesPerformReview.Point10Scale = dr["Point10Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point10Scale"]);
                    objPerform_EmployeesPerformReview.GivenStarRating = dr["GivenStarRating"] != System.DBNull.Value ? Convert.ToInt16(dr["GivenStarRating"]) : 0;
                    objPerform_EmployeesPerformReview.TotalStarNumber = dr["TotalStarNumber"] != System.DBNull.Value ? Convert.ToInt16(dr["TotalStarNumber"]) : 0;
                    objPerform_EmployeesPerformReview.PerStarWeightage =  dr["PerStarWeightage"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["PerStarWeightage"]);
                    objPerform_EmployeesPerformReview.RatingDescription =  dr["RatingDescription"] == System.DBNull.Value ? "" : Convert.ToString(dr["RatingDescription"]);
                    objPerform_EmployeesPerformReview.SectionId = dr["SectionId"] != System.DBNull.Value ? Convert.ToInt16(dr["SectionId"]) : 1;
                    // Issues one extra scalar query per question row to get the section name.
                    // SectionId is a short at this point, so only its digits enter the SQL text.
                    string str2 = "Select SectionName from HRMS_Section where SectionId=" + objPerform_EmployeesPerformReview.SectionId;
                    string SectionName = eTime_ExecuteScalarStr(str2);
                    objPerform_EmployeesPerformReview.SectionName = SectionName;
                    objListPerform_EmployeesPerformReview.Add(objPerform_EmployeesPerformReview);
                }
                // Attaches the question list and starts OverallCompetencyWeightage empty; nothing
                // in this method adds to it.
                objOuterParticipant.objListPerform_EmployeesPerformReview = objListPerform_EmployeesPerformReview;
                objOuterParticipant.OverallCompetencyWeightage = new List<decimal>();
                objList.Add(objOuterParticipant);
            }

            // Direct Reportee
            if (dataRowsManagerDirectReportee.Length > 0)
            {
                // CopyToDataTable throws on an empty row set, which the Length check above rules
                // out. The DataView call ToTable(true, "EmployeeId") then keeps one row per
                // distinct reviewer id, and each id becomes its own tab.
                DataTable dtDirectReportee = dataRowsManagerDirectReportee.CopyToDataTable();
                DataTable dtDirectReporteeDistinct = new DataView(dtDirectReportee).ToTable(true, "EmployeeId");

                foreach (DataRow drDirectReporteeDistinct in dtDirectReporteeDistinct.Rows)
                {
                    string EmployeeIdDirectReportee = drDirectReporteeDistinct["EmployeeId"].ToString();
                    // The id came from this same table, so the filter is numeric. The result holds
                    // that reviewer's rows in their original order.
                    DataRow[] dataRowsManagerDirectReporteeParicular = dtDirectReportee.Select("EmployeeId=" + EmployeeIdDirectReportee);


                    // The array always has at least one row, because the distinct id was taken
                    // from these rows.
                    DataRow row = dataRowsManagerDirectReporteeParicular[0];
                    string EmployeeCode = row["EmployeeCode"].ToString();
                    string EmployeeName = row["EmployeeName"].ToString();
                    string ParticipantType = row["ParticipantType"].ToString();
                    Perform_ParticipantType objParticipant = new Perform_ParticipantType();
                    objParticipant.EmployeeCode = EmployeeCode;
                    objParticipant.EmployeeName = EmployeeName;
                    objParticipant.ParticipantType = ParticipantType;

                    // Shows the manager the reportee is rating. When the joined manager is absent
                    // these columns are DBNull, and ToString() gives empty text inside the
                    // brackets.
                    string EmpManagerCode = row["ManagerCode"].ToString();
                    string EmpManagerName = row["ManagerName"].ToString();

                    bool IsReviewDone = true;
                    if (row["LastUpdatedon"] == System.DBNull.Value)
                        IsReviewDone = false;
                    // For example, the header is "Name(E07) DirectReportee Review - for Manager
                    // -Boss(M02)", or reads "not yet Review- for Manager -" when the first row has
                    // no LastUpdatedon.
                    objParticipant.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " Review - for Manager -" + EmpManagerName + "(" + EmpManagerCode + ")";
                    if (IsReviewDone == false)
                        objParticipant.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " not yet Review- for Manager -" + EmpManagerName + "(" + EmpManagerCode + ")";
                    // Swaps the "Name(Code) " prefix for "anonymous " and blanks out EmployeeName.
                    // EmployeeCode keeps the reviewer's real code.
                    if (IsAnonymousDirePeerEmployee)
                    {
                        objParticipant.TabHeaderDescription = objParticipant.TabHeaderDescription.Replace(EmployeeName + "(" + EmployeeCode + ") ", "anonymous ");
                        objParticipant.EmployeeName = "anonymous";

                    }

                    // Builds the questions with the same column mapping and null defaults as the
                    // Self block. This reportee's rows are the only source.
                    List<Perform_EmployeesPerformReview> objListPerform_EmployeesPerformReview = new List<Perform_EmployeesPerformReview>();
                    foreach (DataRow dr in dataRowsManagerDirectReporteeParicular)
                    {
                        Perform_EmployeesPerformReview objPerform_EmployeesPerformReview = new Perform_EmployeesPerformReview();
                        objPerform_EmployeesPerformReview.GivenRating = dr["GivenWeightage"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["GivenWeightage"]);
                        objPerform_EmployeesPerformReview.QuestionTitle = dr["QuestionTitle"] == System.DBNull.Value ? "" : Convert.ToString(dr["QuestionTitle"]);
                        objPerform_EmployeesPerformReview.Question = dr["Question"] == System.DBNull.Value ? "" : Convert.ToString(dr["Question"]);
                        objPerform_EmployeesPerformReview.Description = dr["Description"] == System.DBNull.Value ? "" : Convert.ToString(dr["Description"]);
                        objPerform_EmployeesPerformReview.EmployeesPerformReviewId = Convert.ToInt32(dr["EmployeesPerformReviewId"]);
                        objPerform_EmployeesPerformReview.FullFileName = dr["FullFileName"] == System.DBNull.Value ? "" : Convert.ToString(dr["FullFileName"]);

                        objPerform_EmployeesPerformReview.CompetencyName = dr["CompetencyName"] == System.DBNull.Value ? "" : Convert.ToString(dr["CompetencyName"]);
                        objPerform_EmployeesPerformReview.CompetencyRepositaryId = dr["CompetencyRepositaryId"] != System.DBNull.Value ? Convert.ToInt16(dr["CompetencyRepositaryId"]) : 0;
                        objPerform_EmployeesPerformReview.ActualWeightage = Convert.ToDecimal(dr["ActualWeightage"]);
                        objPerform_EmployeesPerformReview.RatingScaleId = Convert.ToInt16(dr["RatingScaleId"]);
                        objPerform_EmployeesPerformReview.Point1Scale = dr["Point1Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point1Scale"]);
                        objPerform_EmployeesPerformReview.Point2Scale = dr["Point2Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point2Scale"]);
                        objPerform_EmployeesPerformReview.Point3Scale = dr["Point3Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point3Scale"]);
                        objPerform_EmployeesPerformReview.Point4Scale = dr["Point4Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point4Scale"]);
                        objPerform_EmployeesPerformReview.Point5Scale = dr["Point5Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point5Scale"]);
                        objPerform_EmployeesPerformReview.Point6Scale = dr["Point6Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point6Scale"]);
                        objPerform_EmployeesPerformReview.Point7Scale = dr["Point7Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point7Scale"]);
                        objPerform_EmployeesPerformReview.Point8Scale = dr["Point8Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point8Scale"]);
                        objPerform_EmployeesPerformReview.Point9Scale = dr["Point9Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point9Scale"]);
                        objPerform_EmployeesPerformReview.Point10Scale = dr["Point10Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point10Scale"]);
                        objPerform_EmployeesPerformReview.GivenStarRating = dr["GivenStarRating"] != System.DBNull.Value ? Convert.ToInt16(dr["GivenStarRating"]) : 0;
                        objPerform_EmployeesPerformReview.TotalStarNumber = dr["TotalStarNumber"] != System.DBNull.Value ? Convert.ToInt16(dr["TotalStarNumber"]) : 0;
                        objPerform_EmployeesPerformReview.PerStarWeightage = dr["PerStarWeightage"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["PerStarWeightage"]);
                        objPerform_EmployeesPerformReview.RatingDescription = dr["RatingDescription"] == System.DBNull.Value ? "" : Convert.ToString(dr["RatingDescription"]);
                        objPerform_EmployeesPerformReview.SectionId = dr["SectionId"] != System.DBNull.Value ? Convert.ToInt16(dr["SectionId"]) : 1;
                        string str2 = "Select SectionName from HRMS_Section where SectionId=" + objPerform_EmployeesPerformReview.SectionId;
                        string SectionName = eTime_ExecuteScalarStr(str2);
                        objPerform_EmployeesPerformReview.SectionName = SectionName;

                        objListPerform_EmployeesPerformReview.Add(objPerform_EmployeesPerformReview);
                    }
                    objParticipant.objListPerform_EmployeesPerformReview = objListPerform_EmployeesPerformReview;
                    objParticipant.OverallCompetencyWeightage = new List<decimal>();
                    objList.Add(objParticipant);
                }
            }

            // PeerEmployee
            if (dataRowsManagerPeerEmployee.Length > 0)
            {
                // Gives peers the same per-EmployeeId split as direct reportees, so two peers
                // produce two tabs. The peer filter above has already removed the reviewed
                // employee's own rows.
                DataTable dtPeerEmployee = dataRowsManagerPeerEmployee.CopyToDataTable();
                DataTable dtPeerEmployeeDistinct = new DataView(dtPeerEmployee).ToTable(true, "EmployeeId");

                foreach (DataRow drPeerEmployeeDistinct in dtPeerEmployeeDistinct.Rows)
                {
                    string EmployeeIdPeerEmployee = drPeerEmployeeDistinct["EmployeeId"].ToString();
                    DataRow[] dataRowsManagerPeerEmployeeParicular = dtPeerEmployee.Select("EmployeeId=" + EmployeeIdPeerEmployee);
                    // Name, code, type and done state come from this peer's first row. Unlike the
                    // reportee header, no manager name is added.
                    DataRow row = dataRowsManagerPeerEmployeeParicular[0];
                    string EmployeeCode = row["EmployeeCode"].ToString();
                    string EmployeeName = row["EmployeeName"].ToString();
                    string ParticipantType = row["ParticipantType"].ToString();
                    Perform_ParticipantType objParticipant = new Perform_ParticipantType();
                    objParticipant.EmployeeCode = EmployeeCode;
                    objParticipant.EmployeeName = EmployeeName;
                    objParticipant.ParticipantType = ParticipantType;


                    bool IsReviewDone = true;
                    if (row["LastUpdatedon"] == System.DBNull.Value)
                        IsReviewDone = false;
                    objParticipant.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " Review";
                    if (IsReviewDone == false)
                        objParticipant.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " not yet Review)";

                    // Applies the same anonymity replacement as the reportee tabs, controlled by
                    // the same flag that was forced off for any ManagerId other than "0".
                    if (IsAnonymousDirePeerEmployee)
                    {
                        objParticipant.TabHeaderDescription = objParticipant.TabHeaderDescription.Replace(EmployeeName + "(" + EmployeeCode + ") ", "anonymous ");
                        objParticipant.EmployeeName = "anonymous";
                    }

                    // Maps questions the same way as the Self block, one per row of this peer.
                    List<Perform_EmployeesPerformReview> objListPerform_EmployeesPerformReview = new List<Perform_EmployeesPerformReview>();
                    foreach (DataRow dr in dataRowsManagerPeerEmployeeParicular)
                    {
                        Perform_EmployeesPerformReview objPerform_EmployeesPerformReview = new Perform_EmployeesPerformReview();
                        objPerform_EmployeesPerformReview.GivenRating = dr["GivenWeightage"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["GivenWeightage"]);
                        objPerform_EmployeesPerformReview.QuestionTitle = dr["QuestionTitle"] == System.DBNull.Value ? "" : Convert.ToString(dr["QuestionTitle"]);
                        objPerform_EmployeesPerformReview.Question = dr["Question"] == System.DBNull.Value ? "" : Convert.ToString(dr["Question"]);
                        objPerform_EmployeesPerformReview.Description = dr["Description"] == System.DBNull.Value ? "" : Convert.ToString(dr["Description"]);
                        objPerform_EmployeesPerformReview.EmployeesPerformReviewId = Convert.ToInt32(dr["EmployeesPerformReviewId"]);
                        objPerform_EmployeesPerformReview.FullFileName = dr["FullFileName"] == System.DBNull.Value ? "" : Convert.ToString(dr["FullFileName"]);

                        objPerform_EmployeesPerformReview.CompetencyName = dr["CompetencyName"] == System.DBNull.Value ? "" : Convert.ToString(dr["CompetencyName"]);
                        objPerform_EmployeesPerformReview.CompetencyRepositaryId = dr["CompetencyRepositaryId"] != System.DBNull.Value ? Convert.ToInt16(dr["CompetencyRepositaryId"]) : 0;
                        objPerform_EmployeesPerformReview.ActualWeightage = Convert.ToDecimal(dr["ActualWeightage"]);
                        objPerform_EmployeesPerformReview.RatingScaleId = Convert.ToInt16(dr["RatingScaleId"]);
                        objPerform_EmployeesPerformReview.Point1Scale = dr["Point1Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point1Scale"]);
                        objPerform_EmployeesPerformReview.Point2Scale = dr["Point2Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point2Scale"]);
                        objPerform_EmployeesPerformReview.Point3Scale = dr["Point3Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point3Scale"]);
                        objPerform_EmployeesPerformReview.Point4Scale = dr["Point4Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point4Scale"]);
                        objPerform_EmployeesPerformReview.Point5Scale = dr["Point5Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point5Scale"]);
                        objPerform_EmployeesPerformReview.Point6Scale = dr["Point6Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point6Scale"]);
                        objPerform_EmployeesPerformReview.Point7Scale = dr["Point7Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point7Scale"]);
                        objPerform_EmployeesPerformReview.Point8Scale = dr["Point8Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point8Scale"]);
                        objPerform_EmployeesPerformReview.Point9Scale = dr["Point9Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point9Scale"]);
                        objPerform_EmployeesPerformReview.Point10Scale = dr["Point10Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point10Scale"]);
                        objPerform_EmployeesPerformReview.GivenStarRating = dr["GivenStarRating"] != System.DBNull.Value ? Convert.ToInt16(dr["GivenStarRating"]) : 0;
                        objPerform_EmployeesPerformReview.TotalStarNumber = dr["TotalStarNumber"] != System.DBNull.Value ? Convert.ToInt16(dr["TotalStarNumber"]) : 0;
                        objPerform_EmployeesPerformReview.PerStarWeightage = dr["PerStarWeightage"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["PerStarWeightage"]);
                        objPerform_EmployeesPerformReview.RatingDescription = dr["RatingDescription"] == System.DBNull.Value ? "" : Convert.ToString(dr["RatingDescription"]);
                        objPerform_EmployeesPerformReview.SectionId = dr["SectionId"] != System.DBNull.Value ? Convert.ToInt16(dr["SectionId"]) : 1;
                        string str2 = "Select SectionName from HRMS_Section where SectionId=" + objPerform_EmployeesPerformReview.SectionId;
                        string SectionName = eTime_ExecuteScalarStr(str2);
                        objPerform_EmployeesPerformReview.SectionName = SectionName;

                        objListPerform_EmployeesPerformReview.Add(objPerform_EmployeesPerformReview);
                    }
                    objParticipant.objListPerform_EmployeesPerformReview = objListPerform_EmployeesPerformReview;
                    objParticipant.OverallCompetencyWeightage = new List<decimal>();
                    objList.Add(objParticipant);
                }
            }

            // Primary Manager
            if (dataRowsManager.Length > 0)
            {
                // Groups primary-manager rows by distinct ManagerId, the joined manager's
                // EmployeeId, so each manager rating this employee gets one tab.
                DataTable dtManager = dataRowsManager.CopyToDataTable();
                DataTable dtManagerDistinct = new DataView(dtManager).ToTable(true, "ManagerId");

                foreach (DataRow drManagerDistinct in dtManagerDistinct.Rows)
                {
                    string ManagerId1 = drManagerDistinct["ManagerId"].ToString();

                    // Searches the full result table again but limits it to PrimaryManager rows,
                    // which gives the same rows as this manager's slice of dtManager. ManagerId1
                    // is the text of the distinct value; when the left join found no manager, that
                    // value is DBNull and the text is empty.
                    DataRow[] dataRowsManager1 = dt.Select("ManagerId=" + ManagerId1 + " and ParticipantType='PrimaryManager'");
                    DataRow row = dataRowsManager1[0];
                    // Manager tabs are labelled with the manager's name and code, not the reviewer
                    // columns.
                    string EmployeeCode = row["ManagerCode"].ToString();
                    string EmployeeName = row["ManagerName"].ToString();
                    string ParticipantType = row["ParticipantType"].ToString();
                    Perform_ParticipantType objParticipant = new Perform_ParticipantType();
                    objParticipant.EmployeeCode = EmployeeCode;
                    objParticipant.EmployeeName = EmployeeName;
                    objParticipant.ParticipantType = ParticipantType;


                    // The done state comes from the first row of this manager's rows. Manager tabs
                    // are never made anonymous.
                    bool IsReviewDone = true;
                    if (row["LastUpdatedon"] == System.DBNull.Value)
                        IsReviewDone = false;
                    objParticipant.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " Review";
                    if (IsReviewDone == false)
                        objParticipant.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " not yet Review";

                    // Maps each of this manager's rows to a question with the same defaults as the
                    // other blocks.
                    List<Perform_EmployeesPerformReview> objListPerform_EmployeesPerformReview = new List<Perform_EmployeesPerformReview>();
                    foreach (DataRow dr in dataRowsManager1)
                    {
                        Perform_EmployeesPerformReview objPerform_EmployeesPerformReview = new Perform_EmployeesPerformReview();
                        objPerform_EmployeesPerformReview.GivenRating = dr["GivenWeightage"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["GivenWeightage"]);
                        objPerform_EmployeesPerformReview.QuestionTitle = dr["QuestionTitle"] == System.DBNull.Value ? "" : Convert.ToString(dr["QuestionTitle"]);
                        objPerform_EmployeesPerformReview.Question = dr["Question"] == System.DBNull.Value ? "" : Convert.ToString(dr["Question"]);
                        objPerform_EmployeesPerformReview.Description = dr["Description"] == System.DBNull.Value ? "" : Convert.ToString(dr["Description"]);
                        objPerform_EmployeesPerformReview.EmployeesPerformReviewId = Convert.ToInt32(dr["EmployeesPerformReviewId"]);
                        objPerform_EmployeesPerformReview.FullFileName = dr["FullFileName"] == System.DBNull.Value ? "" : Convert.ToString(dr["FullFileName"]);

                        objPerform_EmployeesPerformReview.CompetencyName = dr["CompetencyName"] == System.DBNull.Value ? "" : Convert.ToString(dr["CompetencyName"]);
                        objPerform_EmployeesPerformReview.CompetencyRepositaryId = dr["CompetencyRepositaryId"] != System.DBNull.Value ? Convert.ToInt16(dr["CompetencyRepositaryId"]) : 0;
                        objPerform_EmployeesPerformReview.ActualWeightage = Convert.ToDecimal(dr["ActualWeightage"]);
                        objPerform_EmployeesPerformReview.RatingScaleId = Convert.ToInt16(dr["RatingScaleId"]);
                        objPerform_EmployeesPerformReview.Point1Scale = dr["Point1Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point1Scale"]);
                        objPerform_EmployeesPerformReview.Point2Scale = dr["Point2Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point2Scale"]);
                        objPerform_EmployeesPerformReview.Point3Scale = dr["Point3Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point3Scale"]);
                        objPerform_EmployeesPerformReview.Point4Scale = dr["Point4Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point4Scale"]);
                        objPerform_EmployeesPerformReview.Point5Scale = dr["Point5Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point5Scale"]);
                        objPerform_EmployeesPerformReview.Point6Scale = dr["Point6Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point6Scale"]);
                        objPerform_EmployeesPerformReview.Point7Scale = dr["Point7Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point7Scale"]);
                        objPerform_EmployeesPerformReview.Point8Scale = dr["Point8Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point8Scale"]);
                        objPerform_EmployeesPerformReview.Point9Scale = dr["Point9Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point9Scale"]);
                        objPerform_EmployeesPerformReview.Point10Scale = dr["Point10Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point10Scale"]);
                        objPerform_EmployeesPerformReview.GivenStarRating = dr["GivenStarRating"] != System.DBNull.Value ? Convert.ToInt16(dr["GivenStarRating"]) : 0;
                        objPerform_EmployeesPerformReview.TotalStarNumber = dr["TotalStarNumber"] != System.DBNull.Value ? Convert.ToInt16(dr["TotalStarNumber"]) : 0;
                        objPerform_EmployeesPerformReview.PerStarWeightage = dr["PerStarWeightage"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["PerStarWeightage"]);
                        objPerform_EmployeesPerformReview.RatingDescription = dr["RatingDescription"] == System.DBNull.Value ? "" : Convert.ToString(dr["RatingDescription"]);
                        objPerform_EmployeesPerformReview.SectionId = dr["SectionId"] != System.DBNull.Value ? Convert.ToInt16(dr["SectionId"]) : 1;
                        string str2 = "Select SectionName from HRMS_Section where SectionId=" + objPerform_EmployeesPerformReview.SectionId;
                        string SectionName = eTime_ExecuteScalarStr(str2);
                        objPerform_EmployeesPerformReview.SectionName = SectionName;

                        objListPerform_EmployeesPerformReview.Add(objPerform_EmployeesPerformReview);
                    }
                    objParticipant.objListPerform_EmployeesPerformReview = objListPerform_EmployeesPerformReview;
                    objParticipant.OverallCompetencyWeightage = new List<decimal>();
                    objList.Add(objParticipant);
                }
            }

            // Secondary Manager
            if (dataRowsManagerSecondary.Length > 0)
            {
                // The same per-manager grouping as the primary block, applied to SecondaryManager
                // rows.
                DataTable dtManager = dataRowsManagerSecondary.CopyToDataTable();
                DataTable dtManagerDistinct = new DataView(dtManager).ToTable(true, "ManagerId");

                foreach (DataRow drManagerDistinct in dtManagerDistinct.Rows)
                {
                    string ManagerId1 = drManagerDistinct["ManagerId"].ToString();

                    // Filters both ManagerId and the SecondaryManager type, so a manager who also
                    // has primary rows gets separate tabs for each role.
                    DataRow[] dataRowsManager1 = dt.Select("ManagerId=" + ManagerId1 + " and ParticipantType='SecondaryManager'");
                    DataRow row = dataRowsManager1[0];
                    string EmployeeCode = row["ManagerCode"].ToString();
                    string EmployeeName = row["ManagerName"].ToString();
                    string ParticipantType = row["ParticipantType"].ToString();
                    Perform_ParticipantType objParticipant = new Perform_ParticipantType();
                    objParticipant.EmployeeCode = EmployeeCode;
                    objParticipant.EmployeeName = EmployeeName;
                    objParticipant.ParticipantType = ParticipantType;


                    bool IsReviewDone = true;
                    if (row["LastUpdatedon"] == System.DBNull.Value)
                        IsReviewDone = false;
                    objParticipant.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " Review";
                    if (IsReviewDone == false)
                        objParticipant.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " not yet Review";

                    List<Perform_EmployeesPerformReview> objListPerform_EmployeesPerformReview = new List<Perform_EmployeesPerformReview>();
                    foreach (DataRow dr in dataRowsManager1)
                    {
                        Perform_EmployeesPerformReview objPerform_EmployeesPerformReview = new Perform_EmployeesPerformReview();
                        objPerform_EmployeesPerformReview.GivenRating = dr["GivenWeightage"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["GivenWeightage"]);
                        objPerform_EmployeesPerformReview.QuestionTitle = dr["QuestionTitle"] == System.DBNull.Value ? "" : Convert.ToString(dr["QuestionTitle"]);
                        objPerform_EmployeesPerformReview.Question = dr["Question"] == System.DBNull.Value ? "" : Convert.ToString(dr["Question"]);
                        objPerform_EmployeesPerformReview.Description = dr["Description"] == System.DBNull.Value ? "" : Convert.ToString(dr["Description"]);
                        objPerform_EmployeesPerformReview.EmployeesPerformReviewId = Convert.ToInt32(dr["EmployeesPerformReviewId"]);
                        objPerform_EmployeesPerformReview.FullFileName = dr["FullFileName"] == System.DBNull.Value ? "" : Convert.ToString(dr["FullFileName"]);

                        objPerform_EmployeesPerformReview.CompetencyName = dr["CompetencyName"] == System.DBNull.Value ? "" : Convert.ToString(dr["CompetencyName"]);
                        objPerform_EmployeesPerformReview.CompetencyRepositaryId = dr["CompetencyRepositaryId"] != System.DBNull.Value ? Convert.ToInt16(dr["CompetencyRepositaryId"]) : 0;
                        objPerform_EmployeesPerformReview.ActualWeightage = Convert.ToDecimal(dr["ActualWeightage"]);
                        objPerform_EmployeesPerformReview.RatingScaleId = Convert.ToInt16(dr["RatingScaleId"]);
                        objPerform_EmployeesPerformReview.Point1Scale = dr["Point1Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point1Scale"]);
                        objPerform_EmployeesPerformReview.Point2Scale = dr["Point2Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point2Scale"]);
                        objPerform_EmployeesPerformReview.Point3Scale = dr["Point3Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point3Scale"]);
                        objPerform_EmployeesPerformReview.Point4Scale = dr["Point4Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point4Scale"]);
                        objPerform_EmployeesPerformReview.Point5Scale = dr["Point5Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point5Scale"]);
                        objPerform_EmployeesPerformReview.Point6Scale = dr["Point6Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point6Scale"]);
                        objPerform_EmployeesPerformReview.Point7Scale = dr["Point7Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point7Scale"]);
                        objPerform_EmployeesPerformReview.Point8Scale = dr["Point8Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point8Scale"]);
                        objPerform_EmployeesPerformReview.Point9Scale = dr["Point9Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point9Scale"]);
                        objPerform_EmployeesPerformReview.Point10Scale = dr["Point10Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point10Scale"]);
                        objPerform_EmployeesPerformReview.GivenStarRating = dr["GivenStarRating"] != System.DBNull.Value ? Convert.ToInt16(dr["GivenStarRating"]) : 0;
                        objPerform_EmployeesPerformReview.TotalStarNumber = dr["TotalStarNumber"] != System.DBNull.Value ? Convert.ToInt16(dr["TotalStarNumber"]) : 0;
                        objPerform_EmployeesPerformReview.PerStarWeightage = dr["PerStarWeightage"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["PerStarWeightage"]);
                        objPerform_EmployeesPerformReview.RatingDescription = dr["RatingDescription"] == System.DBNull.Value ? "" : Convert.ToString(dr["RatingDescription"]);
                        objPerform_EmployeesPerformReview.SectionId = dr["SectionId"] != System.DBNull.Value ? Convert.ToInt16(dr["SectionId"]) : 1;
                        string str2 = "Select SectionName from HRMS_Section where SectionId=" + objPerform_EmployeesPerformReview.SectionId;
                        string SectionName = eTime_ExecuteScalarStr(str2);
                        objPerform_EmployeesPerformReview.SectionName = SectionName;

                        objListPerform_EmployeesPerformReview.Add(objPerform_EmployeesPerformReview);
                    }
                    objParticipant.objListPerform_EmployeesPerformReview = objListPerform_EmployeesPerformReview;
                    objParticipant.OverallCompetencyWeightage = new List<decimal>();
                    objList.Add(objParticipant);
                }
            }


            // Other Managers
            if (dataRowsManagerOther.Length > 0)
            {
                // The same grouping by distinct ManagerId, applied to OtherManager rows.
                DataTable dtManager = dataRowsManagerOther.CopyToDataTable();
                DataTable dtManagerDistinct = new DataView(dtManager).ToTable(true, "ManagerId");

                foreach (DataRow drManagerDistinct in dtManagerDistinct.Rows)
                {
                    string ManagerId1 = drManagerDistinct["ManagerId"].ToString();

                    // This filter has no ParticipantType condition, unlike the primary and
                    // secondary blocks. It collects every row in the full result whose ManagerId
                    // matches, and row [0] decides the ParticipantType shown in the header.
                    DataRow[] dataRowsManager1 = dt.Select("ManagerId=" + ManagerId1);
                    DataRow row = dataRowsManager1[0];
                    string EmployeeCode = row["ManagerCode"].ToString();
                    string EmployeeName = row["ManagerName"].ToString();
                    string ParticipantType = row["ParticipantType"].ToString();
                    Perform_ParticipantType objParticipant = new Perform_ParticipantType();
                    objParticipant.EmployeeCode = EmployeeCode;
                    objParticipant.EmployeeName = EmployeeName;
                    objParticipant.ParticipantType = ParticipantType;


                    bool IsReviewDone = true;
                    if (row["LastUpdatedon"] == System.DBNull.Value)
                        IsReviewDone = false;
                    objParticipant.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " Review";
                    if (IsReviewDone == false)
                        objParticipant.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " not yet Review";

                    List<Perform_EmployeesPerformReview> objListPerform_EmployeesPerformReview = new List<Perform_EmployeesPerformReview>();
                    foreach (DataRow dr in dataRowsManager1)
                    {
                        Perform_EmployeesPerformReview objPerform_EmployeesPerformReview = new Perform_EmployeesPerformReview();
                        objPerform_EmployeesPerformReview.GivenRating = dr["GivenWeightage"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["GivenWeightage"]);
                        objPerform_EmployeesPerformReview.QuestionTitle = dr["QuestionTitle"] == System.DBNull.Value ? "" : Convert.ToString(dr["QuestionTitle"]);
                        objPerform_EmployeesPerformReview.Question = dr["Question"] == System.DBNull.Value ? "" : Convert.ToString(dr["Question"]);
                        objPerform_EmployeesPerformReview.Description = dr["Description"] == System.DBNull.Value ? "" : Convert.ToString(dr["Description"]);
                        objPerform_EmployeesPerformReview.EmployeesPerformReviewId = Convert.ToInt32(dr["EmployeesPerformReviewId"]);
                        objPerform_EmployeesPerformReview.FullFileName = dr["FullFileName"] == System.DBNull.Value ? "" : Convert.ToString(dr["FullFileName"]);

                        objPerform_EmployeesPerformReview.CompetencyName = dr["CompetencyName"] == System.DBNull.Value ? "" : Convert.ToString(dr["CompetencyName"]);
                        objPerform_EmployeesPerformReview.CompetencyRepositaryId = dr["CompetencyRepositaryId"] != System.DBNull.Value ? Convert.ToInt16(dr["CompetencyRepositaryId"]) : 0;
                        objPerform_EmployeesPerformReview.ActualWeightage = Convert.ToDecimal(dr["ActualWeightage"]);
                        objPerform_EmployeesPerformReview.RatingScaleId = Convert.ToInt16(dr["RatingScaleId"]);
                        objPerform_EmployeesPerformReview.Point1Scale = dr["Point1Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point1Scale"]);
                        objPerform_EmployeesPerformReview.Point2Scale = dr["Point2Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point2Scale"]);
                        objPerform_EmployeesPerformReview.Point3Scale = dr["Point3Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point3Scale"]);
                        objPerform_EmployeesPerformReview.Point4Scale = dr["Point4Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point4Scale"]);
                        objPerform_EmployeesPerformReview.Point5Scale = dr["Point5Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point5Scale"]);
                        objPerform_EmployeesPerformReview.Point6Scale = dr["Point6Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point6Scale"]);
                        objPerform_EmployeesPerformReview.Point7Scale = dr["Point7Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point7Scale"]);
                        objPerform_EmployeesPerformReview.Point8Scale = dr["Point8Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point8Scale"]);
                        objPerform_EmployeesPerformReview.Point9Scale = dr["Point9Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point9Scale"]);
                        objPerform_EmployeesPerformReview.Point10Scale = dr["Point10Scale"] == System.DBNull.Value ? "" : Convert.ToString(dr["Point10Scale"]);
                        objPerform_EmployeesPerformReview.GivenStarRating = dr["GivenStarRating"] != System.DBNull.Value ? Convert.ToInt16(dr["GivenStarRating"]) : 0;
                        objPerform_EmployeesPerformReview.TotalStarNumber = dr["TotalStarNumber"] != System.DBNull.Value ? Convert.ToInt16(dr["TotalStarNumber"]) : 0;
                        objPerform_EmployeesPerformReview.PerStarWeightage = dr["PerStarWeightage"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["PerStarWeightage"]);
                        objPerform_EmployeesPerformReview.RatingDescription = dr["RatingDescription"] == System.DBNull.Value ? "" : Convert.ToString(dr["RatingDescription"]);
                        objPerform_EmployeesPerformReview.SectionId = dr["SectionId"] != System.DBNull.Value ? Convert.ToInt16(dr["SectionId"]) : 1;
                        string str2 = "Select SectionName from HRMS_Section where SectionId=" + objPerform_EmployeesPerformReview.SectionId;
                        string SectionName = eTime_ExecuteScalarStr(str2);
                        objPerform_EmployeesPerformReview.SectionName = SectionName;

                        objListPerform_EmployeesPerformReview.Add(objPerform_EmployeesPerformReview);
                    }
                    objParticipant.objListPerform_EmployeesPerformReview = objListPerform_EmployeesPerformReview;
                    objParticipant.OverallCompetencyWeightage = new List<decimal>();
                    objList.Add(objParticipant);
                }
            }          

            // The list order is always Self, DirectReportee, PeerEmployee, PrimaryManager,
            // SecondaryManager, OtherManager. Within a block, tabs follow the first-seen order of
            // the distinct ids.
            return objList;
        }
        /// <summary>
        /// Loads one review form as strings and short flags. With the default id 0, it picks a form
        /// whose goal-setting window contains the database server's current time. With a positive
        /// id, it loads that form directly.
        /// </summary>
        public Perform_ReviewForm GetReviewFormDetailsForGoalSettings(int ReviewFormId = 0)
        {
            // getdate() is evaluated by the database server, so the goal-setting window is checked
            // against the server clock, not the web server's clock.
            string str = "select top 1 * from Perform_ReviewForm where getdate() between GoalSettingsBeginDate and GoalSettingsEndDate";
            if (ReviewFormId > 0)
                str = "select top 1 * from Perform_ReviewForm where ReviewFormId=" + ReviewFormId.ToString();
            DataTable dt = eTime_ReturnDataTable(str);
            // When no row matches, a fresh Perform_ReviewForm comes back with none of the
            // assignments below applied. Callers such as AddManagerGoal then carry on with its
            // defaults.
            Perform_ReviewForm objPerform_ReviewForm = new Perform_ReviewForm();
            if (dt.Rows.Count > 0)
            {
                // Ids and flags are read as Int16, so values above 32767 throw OverflowException.
                // A null optional id or flag becomes 0.
                objPerform_ReviewForm.ReviewFormId = Convert.ToInt16(dt.Rows[0]["ReviewFormId"]);
                objPerform_ReviewForm.ReviewFormName = Convert.ToString(dt.Rows[0]["ReviewFormName"]);
                objPerform_ReviewForm.ReviewStructureId = dt.Rows[0]["ReviewStructureId"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["ReviewStructureId"]) : 0;
                objPerform_ReviewForm.CompanyId = dt.Rows[0]["CompanyId"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["CompanyId"]) : 0;
                objPerform_ReviewForm.DepartmentId = dt.Rows[0]["DepartmentId"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DepartmentId"]) : 0;
                objPerform_ReviewForm.CategoryId = dt.Rows[0]["CategoryId"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["CategoryId"]) : 0;
                objPerform_ReviewForm.LocationId = dt.Rows[0]["LocationId"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["LocationId"]) : 0;
                objPerform_ReviewForm.DesignationId = dt.Rows[0]["DesignationId"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DesignationId"]) : 0;
                // Null dates become "1900-01-01" and real dates are written as yyyy-MM-dd.
                // AddManagerGoal puts these strings straight into SQL date literals and also
                // parses them back with Convert.ToDateTime.
                objPerform_ReviewForm.ReviewPeriodBeginMonth = dt.Rows[0]["ReviewPeriodBeginMonth"]==System.DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["ReviewPeriodBeginMonth"]).ToString("yyyy-MM-dd");
                objPerform_ReviewForm.ReviewPeriodEndMonth = dt.Rows[0]["ReviewPeriodEndMonth"] == System.DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["ReviewPeriodEndMonth"]).ToString("yyyy-MM-dd");
                objPerform_ReviewForm.GoalSettingsBeginDate = dt.Rows[0]["GoalSettingsBeginDate"] == System.DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["GoalSettingsBeginDate"]).ToString("yyyy-MM-dd");
                objPerform_ReviewForm.GoalSettingsEndDate = dt.Rows[0]["GoalSettingsEndDate"] == System.DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["GoalSettingsEndDate"]).ToString("yyyy-MM-dd");
                objPerform_ReviewForm.SelfAssesmentBeginDate = dt.Rows[0]["SelfAssesmentBeginDate"] == System.DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["SelfAssesmentBeginDate"]).ToString("yyyy-MM-dd");
                objPerform_ReviewForm.SelfAssesmentEndDate = dt.Rows[0]["SelfAssesmentEndDate"] == System.DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["SelfAssesmentEndDate"]).ToString("yyyy-MM-dd");
                objPerform_ReviewForm.ManagerAssesmentBeginDate = dt.Rows[0]["ManagerAssesmentBeginDate"] == System.DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["ManagerAssesmentBeginDate"]).ToString("yyyy-MM-dd");
                objPerform_ReviewForm.ManagerAssesmentEndDate = dt.Rows[0]["ManagerAssesmentEndDate"] == System.DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["ManagerAssesmentEndDate"]).ToString("yyyy-MM-dd");
                // Each DefaultIs... flag is kept as a 0/1 short. AddManagerGoal reads the values
                // with Convert.ToBoolean, where any nonzero value counts as true.
                objPerform_ReviewForm.DefaultIsBelongToTotalRating = dt.Rows[0]["DefaultIsBelongToTotalRating"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsBelongToTotalRating"]) : 0;
                objPerform_ReviewForm.DefaultIsBelongToSelf = dt.Rows[0]["DefaultIsBelongToSelf"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsBelongToSelf"]) : 0;
                objPerform_ReviewForm.DefaultIsBelongtoManager = dt.Rows[0]["DefaultIsBelongtoManager"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsBelongtoManager"]) : 0;
                objPerform_ReviewForm.DefaultIsConsiderEmployeeRatingInFinalTotal = dt.Rows[0]["DefaultIsConsiderEmployeeRatingInFinalTotal"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsConsiderEmployeeRatingInFinalTotal"]) : 0;
                objPerform_ReviewForm.DefaultIsConsiderDirectReporteeInFinalTotal = dt.Rows[0]["DefaultIsConsiderDirectReporteeInFinalTotal"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsConsiderDirectReporteeInFinalTotal"]) : 0;
                objPerform_ReviewForm.DefaultIsConsiderPeerEmployeeRatingInFinalTotal = dt.Rows[0]["DefaultIsConsiderPeerEmployeeRatingInFinalTotal"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsConsiderPeerEmployeeRatingInFinalTotal"]) : 0;
                objPerform_ReviewForm.DefaultIsConsiderPrimaryManagerRatingInFinalTotal = dt.Rows[0]["DefaultIsConsiderPrimaryManagerRatingInFinalTotal"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsConsiderPrimaryManagerRatingInFinalTotal"]) : 0;
                objPerform_ReviewForm.DefaultIsConsiderSecondaryManagerRatingInFinalTotal  = dt.Rows[0]["DefaultIsConsiderSecondaryManagerRatingInFinalTotal"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsConsiderSecondaryManagerRatingInFinalTotal"]) : 0;
                // DefaultRatingScaleId decides which scale AddManagerGoal uses to split a goal's
                // weightage per star. DefaultIsBelongToDirectReportee is not among the columns
                // copied here.
                objPerform_ReviewForm.DefaultRatingScaleId = dt.Rows[0]["DefaultRatingScaleId"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultRatingScaleId"]) : 0;
                objPerform_ReviewForm.DefaultCompetencyRepositaryId = dt.Rows[0]["DefaultCompetencyRepositaryId"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultCompetencyRepositaryId"]) : 0;
                // This column is read as a boolean and stored as 1 or 0, so a null comes out as 0.
                objPerform_ReviewForm.SetParametersInQuestion = dt.Rows[0]["SetParametersInQuestion"] != System.DBNull.Value && Convert.ToBoolean(dt.Rows[0]["SetParametersInQuestion"]) ? 1 : 0;
            }
            return objPerform_ReviewForm;
        }
        /// <summary>
        /// Returns the distinct competencies used by one employee's review rows for a form and
        /// period. The raw DataTable has two columns, CompetencyName and CompetencyRepositaryId.
        /// The period text is compared as a SQL date literal.
        /// </summary>
        public DataTable GetEmployeeReviewFormCompetencyRepository(string EmployeeId, string ReviewFormId, string ReviewPeroidFromDate)
        {
            string str = "SELECT        distinct Perform_CompetencyRepositary.CompetencyName, Perform_CompetencyRepositary.CompetencyRepositaryId  FROM            Perform_EmployeesPerformReview INNER JOIN  Perform_ReviewFormQuestionaire ON Perform_EmployeesPerformReview.ReviewFormQuestionaireId = Perform_ReviewFormQuestionaire.ReviewFormQuestionaireId INNER JOIN  Perform_CompetencyRepositary ON Perform_ReviewFormQuestionaire.CompetencyRepositaryId = Perform_CompetencyRepositary.CompetencyRepositaryId  where Perform_EmployeesPerformReview.EmployeeId=" + SqlNumber(EmployeeId) + " and Perform_EmployeesPerformReview.ReviewFormId=" + SqlNumber(ReviewFormId) + " and Perform_EmployeesPerformReview.ReviewPeroidFromDate='" + EscapeSqlValue(ReviewPeroidFromDate) + "'";
            return eTime_ReturnDataTable(str);
        }
        /// <summary>
        /// Lists each form the employee has at least one review row in as a dropdown item. The
        /// Value is the form id as text and the Text is the form name. An employee with no rows
        /// gets an empty list.
        /// </summary>
        public List<SelectListItem> GetEmployeeReviewForm_SelectList(string EmployeeId)
        {

            string str = "SELECT distinct Perform_ReviewForm.ReviewFormId, Perform_ReviewForm.ReviewFormName FROM  Perform_EmployeesPerformReview INNER JOIN Perform_ReviewForm ON Perform_EmployeesPerformReview.ReviewFormId = Perform_ReviewForm.ReviewFormId where EmployeeId="+ SqlNumber(EmployeeId);
            DataTable dt = eTime_ReturnDataTable(str);

            List<SelectListItem> ListItem = new List<SelectListItem>();
            foreach (DataRow dr in dt.Rows)
            {
                string Id = dr["ReviewFormId"].ToString();
                string Text = dr["ReviewFormName"].ToString();
                ListItem.Add(new SelectListItem { Value = Id, Text = Text});
            }           
            return ListItem;
        }

        /// <summary>
        /// Passes "0" as the manager, which leaves the ManagerId filter out of the shared query.
        /// </summary>
        public List<EmployeePerformence> GetEmployeeSelfReviewForms(string EmployeeId, string AttendanceMonth)
        {
            return GetEmployeeWithManagerSelfReviewForms(EmployeeId, AttendanceMonth, "0");            
        }
        /// <summary>
        /// Adds the manager filter, so the employee's forms show only rows stored with ManagerId 0
        /// or with this manager's id.
        /// </summary>
        public List<EmployeePerformence> GetManagerSelfReviewForms(string EmployeeId, string AttendanceMonth, string ManagerId)
        {
            return GetEmployeeWithManagerSelfReviewForms(EmployeeId, AttendanceMonth, ManagerId);
        }
        /// <summary>
        /// Builds one EmployeePerformence per distinct form in the period that contains
        /// AttendanceMonth, with one participant summary line per distinct ParticipantType. It
        /// calls the settings and employee lookups before the query, and
        /// Convert.ToInt32(EmployeeId) throws for non-numeric input before any review data is read.
        /// </summary>
        public List<EmployeePerformence> GetEmployeeWithManagerSelfReviewForms(string EmployeeId, string AttendanceMonth, string ManagerId)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            bool IsAnonymousDirePeerEmployee = objSettingsDAL.GetSettingsScalerBool("Perform_MasterSettings", "IsAnonymousDirePeerEmployee");

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            // The looked-up employee's name is used for Self and DirectReportee lines, and for any
            // line whose joined manager is null.
            Employee objEmployee = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

            // Keeps rows whose reviewer is EmployeeId and whose period contains AttendanceMonth.
            // The month text is compared as a SQL literal, so it must be in a form SQL Server
            // converts to a date. ManagerId in the result is ISNULL'd to 0 when no manager
            // employee matches.
            string str = "SELECT Perform_ReviewForm.ReviewFormId, Perform_ReviewForm.ReviewFormName, Perform_ReviewFormQuestionaire.Question, Perform_ReviewFormQuestionaire.Weightage AS ActualWeightage,    Perform_EmployeesPerformReview.ParticipantType, Perform_EmployeesPerformReview.EmployeeId, Perform_EmployeesPerformReview.LastUpdatedon, Perform_EmployeesPerformReview.MainEmployeeId, Perform_EmployeesPerformReview.ReviewPeroidFromDate, Perform_EmployeesPerformReview.ReviewPeroidToDate, Perform_CompetencyRepositary.CompetencyName, Perform_EmployeesPerformReview.GivenRating, Employees.EmployeeName, Employees.EmployeeCode, ISNULL(Employees_1.EmployeeId, 0) AS ManagerId, Employees_1.EmployeeName AS ManagerName, Employees_1.EmployeeCode AS ManagerCode FROM     Perform_EmployeesPerformReview INNER JOIN                   Perform_ReviewFormQuestionaire ON Perform_EmployeesPerformReview.ReviewFormQuestionaireId = Perform_ReviewFormQuestionaire.ReviewFormQuestionaireId INNER JOIN                   Perform_ReviewForm ON Perform_ReviewFormQuestionaire.ReviewFormId = Perform_ReviewForm.ReviewFormId AND Perform_EmployeesPerformReview.ReviewFormId = Perform_ReviewForm.ReviewFormId INNER JOIN                   Perform_CompetencyRepositary ON Perform_ReviewFormQuestionaire.CompetencyRepositaryId = Perform_CompetencyRepositary.CompetencyRepositaryId INNER JOIN                   Employees ON Perform_EmployeesPerformReview.EmployeeId = Employees.EmployeeId LEFT OUTER JOIN                   Employees AS Employees_1 ON Perform_EmployeesPerformReview.ManagerId = Employees_1.EmployeeId   where Employees.EmployeeId=" + SqlNumber(EmployeeId) + " and '" + EscapeSqlValue(AttendanceMonth) + "' between ReviewPeroidFromDate and ReviewPeroidToDate";
            // In the manager variant, rows with ManagerId 0 are kept next to the given manager's
            // rows. AddManagerGoal stores Self rows with ManagerId 0.
            if (ManagerId != "0") //ManagerWithEmployee
            {
                str = "SELECT Perform_ReviewForm.ReviewFormId, Perform_ReviewForm.ReviewFormName, Perform_ReviewFormQuestionaire.Question, Perform_ReviewFormQuestionaire.Weightage AS ActualWeightage,    Perform_EmployeesPerformReview.ParticipantType, Perform_EmployeesPerformReview.EmployeeId, Perform_EmployeesPerformReview.LastUpdatedon, Perform_EmployeesPerformReview.MainEmployeeId, Perform_EmployeesPerformReview.ReviewPeroidFromDate, Perform_EmployeesPerformReview.ReviewPeroidToDate, Perform_CompetencyRepositary.CompetencyName, Perform_EmployeesPerformReview.GivenRating, Employees.EmployeeName, Employees.EmployeeCode, ISNULL(Employees_1.EmployeeId, 0) AS ManagerId, Employees_1.EmployeeName AS ManagerName, Employees_1.EmployeeCode AS ManagerCode FROM     Perform_EmployeesPerformReview INNER JOIN                   Perform_ReviewFormQuestionaire ON Perform_EmployeesPerformReview.ReviewFormQuestionaireId = Perform_ReviewFormQuestionaire.ReviewFormQuestionaireId INNER JOIN                   Perform_ReviewForm ON Perform_ReviewFormQuestionaire.ReviewFormId = Perform_ReviewForm.ReviewFormId AND Perform_EmployeesPerformReview.ReviewFormId = Perform_ReviewForm.ReviewFormId INNER JOIN                   Perform_CompetencyRepositary ON Perform_ReviewFormQuestionaire.CompetencyRepositaryId = Perform_CompetencyRepositary.CompetencyRepositaryId INNER JOIN                   Employees ON Perform_EmployeesPerformReview.EmployeeId = Employees.EmployeeId LEFT OUTER JOIN                   Employees AS Employees_1 ON Perform_EmployeesPerformReview.ManagerId = Employees_1.EmployeeId  where Employees.EmployeeId=" + SqlNumber(EmployeeId) + " and '" + EscapeSqlValue(AttendanceMonth) + "' between ReviewPeroidFromDate and ReviewPeroidToDate and ManagerId in (0," + SqlNumber(ManagerId) + ")";
            }
            DataTable dt = eTime_ReturnDataTable(str);

            // Each distinct ReviewFormId becomes one entry in the result, in the order the ids
            // first appear.
            DataTable dtDistinctReviewFormId = new DataView(dt).ToTable(true, "ReviewFormId");


            List<EmployeePerformence> EmployeeReviewFormList = new List<EmployeePerformence>();


            foreach (DataRow dr in dtDistinctReviewFormId.Rows)
            {
                EmployeePerformence objEmployeePerformence = new EmployeePerformence();
                objEmployeePerformence.objEmployeePerformence_ParticipantList = new List<EmployeePerformence_Participant>();
                string ReviewFormId = dr["ReviewFormId"].ToString();
                // The form id came from this table, so the array is never empty, and its first row
                // supplies the form name, main employee and period.
                DataRow[] drReviewForm = dt.Select("ReviewFormId=" + ReviewFormId);
                if (drReviewForm.Length > 0)
                {

                    objEmployeePerformence.ReviewFormName = drReviewForm[0]["ReviewFormName"].ToString();
                    objEmployeePerformence.MainEmployeeId = drReviewForm[0]["MainEmployeeId"].ToString();
                    objEmployeePerformence.ReviewFormId = ReviewFormId;

                    // Period bounds are shown in dd-MMM-yyyy format, with a month abbreviation
                    // taken from the current culture.
                    objEmployeePerformence.ReviewPeroidFromDate = Convert.ToDateTime(drReviewForm[0]["ReviewPeroidFromDate"]).ToString("dd-MMM-yyyy");
                    objEmployeePerformence.ReviewPeroidToDate = Convert.ToDateTime(drReviewForm[0]["ReviewPeroidToDate"]).ToString("dd-MMM-yyyy");

                    // Summary lines are grouped by participant type, so two primary managers on
                    // one form produce a single PrimaryManager line built from the first matching
                    // row.
                    DataTable dtDistinctType = new DataView(drReviewForm.CopyToDataTable()).ToTable(true, "ParticipantType");
                    foreach (DataRow drDistinctType in dtDistinctType.Rows)
                    {
                        EmployeePerformence_Participant objEmployeePerformence_Participant = new EmployeePerformence_Participant();
                        string wf_ParticipantType = drDistinctType["ParticipantType"].ToString();
                        // Searches the full table again by type and form. The type text comes from
                        // the data, so it is quoted as it stands.
                        DataRow[] drReviewFormParticipantWise = dt.Select("ParticipantType='" + wf_ParticipantType + "' and ReviewFormId=" + ReviewFormId);
                        // Uses the joined manager's name when there is one and otherwise the
                        // employee's own name. Self and DirectReportee lines are then set to the
                        // employee's name in every case.
                        string EmployeeName = drReviewFormParticipantWise[0]["ManagerName"] == System.DBNull.Value ? objEmployee.EmployeeName : drReviewFormParticipantWise[0]["ManagerName"].ToString();
                        if (wf_ParticipantType == "DirectReportee" || wf_ParticipantType == "Self")
                        {
                            EmployeeName = objEmployee.EmployeeName;
                        }
                        // Only the first row of the type decides IsReviewDone and the timestamp.
                        // An unsaved first row gives false and an empty ReviewUpdatedOn.
                        bool IsReviewDone = true;
                        string dtLastUpdatedon = "";
                        if (drReviewFormParticipantWise[0]["LastUpdatedon"] == System.DBNull.Value)
                            IsReviewDone = false;
                        else
                        {
                            DateTime LastUpdatedon = Convert.ToDateTime(drReviewFormParticipantWise[0]["LastUpdatedon"]);
                            dtLastUpdatedon = LastUpdatedon.ToString("dd-MMM-yyyy HH:mm:ss");
                        }
                        objEmployeePerformence_Participant.IsReviewDone = IsReviewDone;
                        objEmployeePerformence_Participant.ReviewUpdatedOn = dtLastUpdatedon;
                        objEmployeePerformence_Participant.ParticipantType = wf_ParticipantType;
                        objEmployeePerformence_Participant.ParticipantName =  EmployeeName;
                        // For example, "Name(PrimaryManager) and Review Done on-" followed by the
                        // dd-MMM-yyyy HH:mm:ss timestamp, or nothing after the dash when the
                        // review is not done.
                        objEmployeePerformence_Participant.RowDescription = EmployeeName + "(" + wf_ParticipantType + ") and Review Done on-" + dtLastUpdatedon;
                        // Here the stored setting is used as read, for every participant type and
                        // in both variants. The "Name(Type)" prefix becomes "anonymous ", giving
                        // "anonymous  and Review Done on-...". ParticipantName still holds the
                        // real name.
                        if(IsAnonymousDirePeerEmployee)
                        {
                            objEmployeePerformence_Participant.RowDescription = objEmployeePerformence_Participant.RowDescription.Replace(EmployeeName + "(" + wf_ParticipantType + ")" , "anonymous ");
                        }
                            objEmployeePerformence.objEmployeePerformence_ParticipantList.Add(objEmployeePerformence_Participant);
                    }
                }
                // Each distinct form is added once, after all its participant lines.
                EmployeeReviewFormList.Add(objEmployeePerformence);
            }


            return EmployeeReviewFormList;
        }

        /// <summary>
        /// Creates goals for a manager's selected employees. It first checks the weightage, then
        /// loads the form, structure and rating scale, and inserts one questionnaire row per filled
        /// goal. For each employee it replaces that form's review rows for the review span with one
        /// row per period, goal and participant. Returns a message string either way and throws on
        /// failures such as bad ids.
        /// </summary>
        public string AddManagerGoal(ManagerGoalSettings objManagerGoalSettings)
        {
            // Only goals with both details and a section count, here and in every later loop. For
            // example, filled weightages 4, 3 and 3 plus a blank row weighted 5 add up to exactly
            // 10 and pass.
            decimal TotalWightage = 0;
            foreach (GoalSettings gs in objManagerGoalSettings.GoalSettingsList)
            {
                if (!string.IsNullOrWhiteSpace(gs.GoalDetails) && !string.IsNullOrWhiteSpace(gs.GoalSection))
                    TotalWightage = TotalWightage + gs.weightage;
            }
            // The check is exact decimal equality, so 9.99 or 10.5 is rejected here, before
            // anything is written.
            if (TotalWightage != 10)
                return "Total Weightage should be 10";

            // A ReviewFormId of 0 loads the form whose goal-setting window is open now. If no form
            // is found, ReviewStructureId is taken from a default object.
            Perform_ReviewForm objPerform_ReviewForm = GetReviewFormDetailsForGoalSettings(objManagerGoalSettings.ReviewFormId);
            Perform_ReviewStructure objPerform_ReviewStructure = GetReviewStructure(objPerform_ReviewForm.ReviewStructureId.ToString());
            
            string ReviewPeroid = objPerform_ReviewStructure.ReviewPeroid;
            // Converts the structure's period text to a month step: Monthly 1, Quarterly 3, Semi
            // Annually 6, Annually 12. Matching is exact and case-sensitive, and any other text
            // keeps a step of 1.
            int ReviewPeroidInNumber = 1;
            if (ReviewPeroid == "Monthly")
                ReviewPeroidInNumber = 1;
            else if (ReviewPeroid == "Quarterly")
                ReviewPeroidInNumber = 3;
            else if (ReviewPeroid == "Semi Annually")
                ReviewPeroidInNumber = 6;
            else if (ReviewPeroid == "Annually")
                ReviewPeroidInNumber = 12;                


            string str = "";
            // This loop must finish before the employee loop, because it stores each new
            // questionnaire id on its GoalSettings item, and the review-row inserts below read
            // that id.
            foreach (GoalSettings gs in objManagerGoalSettings.GoalSettingsList)
            {
                string GoalDetails = gs.GoalDetails;
                string GoalSection = gs.GoalSection;
                if (!string.IsNullOrWhiteSpace(gs.GoalDetails) && !string.IsNullOrWhiteSpace(gs.GoalSection))
                {
                    // Goal text has its apostrophes doubled. The section goes through
                    // EscapeSqlValue because it is quoted both in the lookup and in the insert.
                    GoalDetails = GoalDetails.Replace("'", "''");
                    GoalSection = EscapeSqlValue(GoalSection);
                    // Convert.ToDecimal is applied to weightage, the same value that was summed in
                    // the check above.
                    decimal weightage = Convert.ToDecimal(gs.weightage);

                    // SectionId is compared against quoted text, so SQL Server converts the
                    // literal to the column's type. The section name found becomes the question
                    // title.
                    str = "select SectionName from HRMS_Section where SectionId='" + GoalSection + "'";
                    string SetionName1 = EscapeSqlValue(eTime_ExecuteScalarStr(str));


                    decimal PerStarWeightage = 0;
                    // The rating scale is loaded once per goal, always with the form's
                    // DefaultRatingScaleId.
                    Perform_RatingScale objPerform_RatingScale = GetRatingScale(objPerform_ReviewForm.DefaultRatingScaleId.ToString());
                    // Splits the goal's weightage evenly across stars. For example, weightage 4 on
                    // a 5-star scale gives 0.8 per star, so 3 stars later count as 2.4. A scale
                    // with 0 stars, or none found, gives 0 and avoids a decimal divide-by-zero.
                    PerStarWeightage = objPerform_RatingScale.TotalStarNumber == 0 ? 0 : weightage / objPerform_RatingScale.TotalStarNumber;

                    // The goal details fill both Question and QuestionDescription, and the section
                    // name fills QuestionTitle. Every IsBelongTo and IsConsider flag is copied
                    // from the form's defaults, so SaveEmployeeOrManagerReviewForm later scores
                    // these rows by those defaults.
                    str = "Insert into Perform_ReviewFormQuestionaire(ReviewFormId,QuestionTitle,CompetencyRepositaryId,Question,QuestionDescription,IsBelongToTotalRating, Weightage,RatingScaleId,IsBelongToSelf,IsBelongtoManager,PerStarWeightage,IsBelongToDirectReportee,IsConsiderEmployeeRatingInFinalTotal,IsConsiderPrimaryManagerRatingInFinalTotal,IsConsiderSecondaryManagerRatingInFinalTotal,IsConsiderPeerEmployeeRatingInFinalTotal,IsConsiderDirectReporteeRatingInFinalTotal,SectionId) values('" + objPerform_ReviewForm.ReviewFormId.ToString() + "','" + SetionName1 + "','" + gs.CompetencyRepositaryId.ToString() + "','" + GoalDetails + "','" + GoalDetails + "','" + objPerform_ReviewForm.DefaultIsBelongToTotalRating + "','" + weightage.ToString() + "','" + objPerform_ReviewForm.DefaultRatingScaleId.ToString() + "','" + objPerform_ReviewForm.DefaultIsBelongToSelf + "','" + objPerform_ReviewForm.DefaultIsBelongtoManager + "','" + PerStarWeightage.ToString() + "','" + objPerform_ReviewForm.DefaultIsBelongToDirectReportee + "','" + objPerform_ReviewForm.DefaultIsConsiderEmployeeRatingInFinalTotal + "','" + objPerform_ReviewForm.DefaultIsConsiderPrimaryManagerRatingInFinalTotal + "','" + objPerform_ReviewForm.DefaultIsConsiderSecondaryManagerRatingInFinalTotal + "','" + objPerform_ReviewForm.DefaultIsConsiderPeerEmployeeRatingInFinalTotal + "','" + objPerform_ReviewForm.DefaultIsConsiderDirectReporteeInFinalTotal + "','" + GoalSection + "')";
                    // SCOPE_IDENTITY in the same batch returns the identity the insert just
                    // created, cast to int for eTime_ExecuteScalarInt.
                    str = str + "; SELECT CAST(SCOPE_IDENTITY() AS int)";
                    int ReviewFormQuestionaireId = eTime_ExecuteScalarInt(str);
                    // The id is written back onto the caller's GoalSettings object, so the list
                    // passed in is changed by this method.
                    gs.ReviewFormQuestionaireId = ReviewFormQuestionaireId;
                }

            }


            // SqlNumber throws on a non-numeric id. By then the questionnaire rows above have
            // already been inserted, along with the review rows of any earlier employees in the
            // list.
            foreach (string SelectedEmployeeIdText in objManagerGoalSettings.SelectedEmployeeIds)
            {
                string SelectedEmployeeId = SqlNumber(SelectedEmployeeIdText);
                // Reads every reporting manager with its level. Levels other than "Primary" and
                // "Secondary" get no review rows below.
                str = "select distinct ReportingManagerId,ManagerLevel from EmployeeReportingManagers where employeeid=" + SelectedEmployeeId;
                DataTable dtManagers = eTime_ReturnDataTable(str);
                // These are the yyyy-MM-dd strings from GetReviewFormDetailsForGoalSettings, or
                // "1900-01-01" when the form's month was null.
                DateTime BeginDate = Convert.ToDateTime(objPerform_ReviewForm.ReviewPeriodBeginMonth);
                DateTime EndDate = Convert.ToDateTime(objPerform_ReviewForm.ReviewPeriodEndMonth);
                //Delete the records for the period
                str = "Delete from Perform_EmployeesPerformReview where ReviewFormId=" + objPerform_ReviewForm.ReviewFormId.ToString() + " and EmployeeId=" + SelectedEmployeeId + " and ReviewPeroidFromDate between '" + objPerform_ReviewForm.ReviewPeriodBeginMonth + "' and '"+ objPerform_ReviewForm.ReviewPeriodEndMonth + "'";
                eTime_ExecuteNonQuery(str);
                // Steps through the span by the month step. For example, starting on the 1st of
                // month 1, ending in month 12, Quarterly gives four periods: months 1–3, 4–6, 7–9
                // and 10–12. A start on or before the end date always opens a full-length period,
                // even if that period runs past the end.
                while (BeginDate <= EndDate)
                {
                    string FromDate = BeginDate.ToString("yyyy-MM-dd");
                    // BeginDate moves forward before ToDate is worked out, so each ToDate is the
                    // day before the next period's FromDate.
                    BeginDate = BeginDate.AddMonths(ReviewPeroidInNumber);
                    string ToDate = BeginDate.AddDays(-1).ToString("yyyy-MM-dd");
                    
                    // Every filled goal gets its rows in every period, each pointing at the
                    // questionnaire id stored earlier.
                    foreach (GoalSettings gs in objManagerGoalSettings.GoalSettingsList)
                    {
                        if (!string.IsNullOrWhiteSpace(gs.GoalDetails) && !string.IsNullOrWhiteSpace(gs.GoalSection))
                        {
                            //when the manager goal are saved to same employee
                            if (Convert.ToBoolean(objPerform_ReviewStructure.IsEmployeeReviewHimself))
                            {
                                // Self rows use the employee as both MainEmployeeId and
                                // EmployeeId, with ManagerId 0. The read methods use that 0 to
                                // tell these rows apart from manager rows.
                                str = "Insert into Perform_EmployeesPerformReview(MainEmployeeId,ReviewFormId,ReviewFormQuestionaireId,EmployeeId,ManagerId,ParticipantType,ReviewPeroidFromDate,ReviewPeroidToDate) Values(" + SelectedEmployeeId + "," + objPerform_ReviewForm.ReviewFormId.ToString() + "," + gs.ReviewFormQuestionaireId.ToString() + "," + SelectedEmployeeId + ",0,'Self','" + FromDate + "','" + ToDate + "')";
                                eTime_ExecuteNonQuery(str);
                            }
                            // when the manager goal are available for the employee's manager to set
                            if (Convert.ToBoolean(objPerform_ReviewForm.DefaultIsBelongtoManager))
                            {
                                // Runs only when the form's DefaultIsBelongtoManager is nonzero.
                                // Each reporting manager's level, together with the structure's
                                // include flags, decides whether a row is written for that
                                // manager.
                                foreach (System.Data.DataRow drManager in dtManagers.Rows)
                                {
                                    string sManagerLevel = drManager["ManagerLevel"].ToString();
                                    string HerManagerId = drManager["ReportingManagerId"].ToString();
                                    // A primary manager row is written only when the structure
                                    // includes primary managers. The row's EmployeeId is the
                                    // reviewed employee, and the manager is identified by
                                    // ManagerId alone.
                                    if (sManagerLevel == "Primary" && Convert.ToBoolean(objPerform_ReviewStructure.IsIncludePrimaryManager))
                                    {
                                        str = "Insert into Perform_EmployeesPerformReview(MainEmployeeId,ReviewFormId,ReviewFormQuestionaireId,EmployeeId,ManagerId,ParticipantType,ReviewPeroidFromDate,ReviewPeroidToDate) Values(" + SelectedEmployeeId + "," + objPerform_ReviewForm.ReviewFormId.ToString() + "," + gs.ReviewFormQuestionaireId.ToString() + "," + SelectedEmployeeId + "," + HerManagerId + ",'PrimaryManager','" + FromDate + "','" + ToDate + "')";
                                        eTime_ExecuteNonQuery(str);
                                    }
                                    // Secondary managers get their own row with type
                                    // SecondaryManager, controlled by IsIncludeSecondaryManager.
                                    // An employee with two secondary managers gets two rows per
                                    // goal and period.
                                    if (sManagerLevel == "Secondary" && Convert.ToBoolean(objPerform_ReviewStructure.IsIncludeSecondaryManager))
                                    {
                                        str = "Insert into Perform_EmployeesPerformReview(MainEmployeeId,ReviewFormId,ReviewFormQuestionaireId,EmployeeId,ManagerId,ParticipantType,ReviewPeroidFromDate,ReviewPeroidToDate) Values(" + SelectedEmployeeId + "," + objPerform_ReviewForm.ReviewFormId.ToString() + "," + gs.ReviewFormQuestionaireId.ToString() + "," + SelectedEmployeeId + "," + HerManagerId + ",'SecondaryManager','" + FromDate + "','" + ToDate + "')";
                                        eTime_ExecuteNonQuery(str);
                                    }
                                }
                            }
                        }
                    }
                    
                }

            }

            // Reaching this line means every insert and delete above has run.
            return "Saved Successfully.";
        }
        /// <summary>
        /// Loads one rating scale with its labels and star count. When no row matches, a new
        /// Perform_RatingScale comes back with nothing assigned. SqlNumber throws on non-numeric
        /// ids.
        /// </summary>
        public Perform_RatingScale GetRatingScale(string RatingScaleId)
        {
            string str = "Select * from Perform_RatingScale where RatingScaleId=" + SqlNumber(RatingScaleId);
            DataTable dt = eTime_ReturnDataTable(str);
            Perform_RatingScale objPerform_RatingScale = new Perform_RatingScale();
            if (dt.Rows.Count > 0)
            {
                objPerform_RatingScale.RatingScaleId = Convert.ToInt16(dt.Rows[0]["RatingScaleId"]);
                objPerform_RatingScale.ScaleName = Convert.ToString(dt.Rows[0]["ScaleName"]);
                objPerform_RatingScale.Point1Scale = dt.Rows[0]["Point1Scale"] == System.DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point1Scale"]);
                objPerform_RatingScale.Point2Scale = dt.Rows[0]["Point2Scale"] == System.DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point2Scale"]);
                objPerform_RatingScale.Point3Scale = dt.Rows[0]["Point3Scale"] == System.DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point3Scale"]);
                objPerform_RatingScale.Point4Scale = dt.Rows[0]["Point4Scale"] == System.DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point4Scale"]);
                objPerform_RatingScale.Point5Scale = dt.Rows[0]["Point5Scale"] == System.DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point5Scale"]);
                objPerform_RatingScale.Point6Scale = dt.Rows[0]["Point6Scale"] == System.DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point6Scale"]);
                objPerform_RatingScale.Point7Scale = dt.Rows[0]["Point7Scale"] == System.DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point7Scale"]);
                objPerform_RatingScale.Point8Scale = dt.Rows[0]["Point8Scale"] == System.DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point8Scale"]);
                objPerform_RatingScale.Point9Scale = dt.Rows[0]["Point9Scale"] == System.DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point9Scale"]);
                objPerform_RatingScale.Point10Scale = dt.Rows[0]["Point10Scale"] == System.DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point10Scale"]);
                // A null star count becomes 0. AddManagerGoal then gives a per-star weightage of 0
                // rather than dividing by zero.
                objPerform_RatingScale.TotalStarNumber = dt.Rows[0]["TotalStarNumber"] == System.DBNull.Value ? 0 : Convert.ToInt16(dt.Rows[0]["TotalStarNumber"]);                
            }
            return objPerform_RatingScale;
        }

        /// <summary>
        /// Loads a review structure. A null ReviewPeroid defaults to "Monthly", which
        /// AddManagerGoal turns into one-month periods. Every flag and day count becomes an Int16
        /// that is 0 when null.
        /// </summary>
        public Perform_ReviewStructure GetReviewStructure(string ReviewStructureId)
        {
            string str = "Select * from Perform_ReviewStructure where ReviewStructureId=" + SqlNumber(ReviewStructureId);
            DataTable dt = eTime_ReturnDataTable(str);
            Perform_ReviewStructure objPerform_ReviewStructure = new Perform_ReviewStructure();
            if (dt.Rows.Count > 0)
            {
                objPerform_ReviewStructure.ReviewStructureId = Convert.ToInt16(dt.Rows[0]["ReviewStructureId"]);
                objPerform_ReviewStructure.ReviewPeroid = dt.Rows[0]["ReviewPeroid"] == System.DBNull.Value ? "Monthly" : Convert.ToString(dt.Rows[0]["ReviewPeroid"]);
                objPerform_ReviewStructure.ReviewStructureName = dt.Rows[0]["ReviewStructureName"] == System.DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["ReviewStructureName"]);
                // These include flags decide which participant rows AddManagerGoal creates; it
                // reads them with Convert.ToBoolean, where any nonzero value counts as true.
                objPerform_ReviewStructure.IsEmployeeReviewHimself = dt.Rows[0]["IsEmployeeReviewHimself"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsEmployeeReviewHimself"]) : 0;
                objPerform_ReviewStructure.NumberOfDaysFormCloseEmployee = dt.Rows[0]["NumberOfDaysFormCloseEmployee"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["NumberOfDaysFormCloseEmployee"]) : 0;
                objPerform_ReviewStructure.IsManagerReviewEmployee = dt.Rows[0]["IsManagerReviewEmployee"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsManagerReviewEmployee"]) : 0;
                objPerform_ReviewStructure.IsIncludePrimaryManager = dt.Rows[0]["IsIncludePrimaryManager"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsIncludePrimaryManager"]) : 0;
                objPerform_ReviewStructure.IsIncludeSecondaryManager = dt.Rows[0]["IsIncludeSecondaryManager"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsIncludeSecondaryManager"]) : 0;
                objPerform_ReviewStructure.NumberOfDaysFormCloseManager = dt.Rows[0]["NumberOfDaysFormCloseManager"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["NumberOfDaysFormCloseManager"]) : 0;
                objPerform_ReviewStructure.IsDirectEmployeeReviewManager = dt.Rows[0]["IsDirectEmployeeReviewManager"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsDirectEmployeeReviewManager"]) : 0;
                objPerform_ReviewStructure.NumberOfDaysFormCloseDirectReportee = dt.Rows[0]["NumberOfDaysFormCloseDirectReportee"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["NumberOfDaysFormCloseDirectReportee"]) : 0;
                objPerform_ReviewStructure.FormOpenDay = dt.Rows[0]["FormOpenDay"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["FormOpenDay"]) : 0;
                objPerform_ReviewStructure.IsMakeAnnonymousManager = dt.Rows[0]["IsMakeAnnonymousManager"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsMakeAnnonymousManager"]) : 0;
                objPerform_ReviewStructure.IsMakeAnnonymousEmployee = dt.Rows[0]["IsMakeAnnonymousEmployee"] != System.DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsMakeAnnonymousEmployee"]) : 0;

            }
            return objPerform_ReviewStructure;
        }
        /// <summary>
        /// Lists review forms for every employee reporting to ManagerId, with one
        /// EmployeePerformence per reviewed employee and form that has rows in the period
        /// containing AttendanceMonth. Its participant lines are grouped by ManagerId rather than
        /// by participant type.
        /// </summary>
        public List<EmployeePerformence> GetManagerSelfReviewForms(string ManagerId, string AttendanceMonth)
        {
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            DataTable dt = objEmployeeDAL.LoadReportingManagerEmployeeIdsDataTable(ManagerId, "");

            // Builds a comma list from the reportee ids. The ids are used as the DataTable gives
            // them, without going through SqlNumber.
            string inValues = "";
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                inValues = inValues + dr["EmployeeId"].ToString() + ",";
            }
            // Removes the trailing comma, so "3,5," becomes "3,5".
            if (!string.IsNullOrWhiteSpace(inValues) && inValues.EndsWith(","))
                inValues = inValues.Remove(inValues.LastIndexOf(","));
            // A manager with no reportees gets an empty list and no review query is run, which
            // keeps an empty IN () out of the SQL.
            if (string.IsNullOrWhiteSpace(inValues))
                return new List<EmployeePerformence>();

            // Keeps rows whose MainEmployeeId is a reportee and whose ManagerId is 0 or this
            // manager's id, for the period containing the month. Here the ManagerId filter is
            // qualified to the review table, while the selected ManagerId is the ISNULL'd joined
            // employee id.
            string str = "SELECT        Perform_EmployeesPerformReview.MainEmployeeId,Perform_ReviewForm.ReviewFormId,Perform_ReviewForm.ReviewFormName, Perform_ReviewFormQuestionaire.Question, Perform_ReviewFormQuestionaire.Weightage AS ActualWeightage, Perform_EmployeesPerformReview.ParticipantType,Perform_EmployeesPerformReview.EmployeeId, Perform_EmployeesPerformReview.LastUpdatedon, Perform_EmployeesPerformReview.ReviewPeroidFromDate,Perform_EmployeesPerformReview.MainEmployeeId, Perform_EmployeesPerformReview.ReviewPeroidToDate,Perform_CompetencyRepositary.CompetencyName, Perform_EmployeesPerformReview.GivenRating, Employees.EmployeeName, Employees.EmployeeCode, Isnull(Employees_1.EmployeeId,0) AS ManagerId,Employees_1.EmployeeName AS ManagerName, Employees_1.EmployeeCode AS ManagerCode FROM  Perform_EmployeesPerformReview INNER JOIN  Perform_ReviewFormQuestionaire ON Perform_EmployeesPerformReview.ReviewFormQuestionaireId = Perform_ReviewFormQuestionaire.ReviewFormQuestionaireId INNER JOIN Perform_ReviewForm ON Perform_ReviewFormQuestionaire.ReviewFormId = Perform_ReviewForm.ReviewFormId INNER JOIN Perform_CompetencyRepositary ON Perform_ReviewFormQuestionaire.CompetencyRepositaryId = Perform_CompetencyRepositary.CompetencyRepositaryId INNER JOIN Employees ON Perform_EmployeesPerformReview.EmployeeId = Employees.EmployeeId LEFT OUTER JOIN Employees AS Employees_1 ON Perform_EmployeesPerformReview.ManagerId = Employees_1.EmployeeId  where Perform_EmployeesPerformReview.MainEmployeeId in (" + inValues + ")   and Perform_EmployeesPerformReview.ManagerId in (0," + SqlNumber(ManagerId) + ") and '" + EscapeSqlValue(AttendanceMonth) + "' between ReviewPeroidFromDate and ReviewPeroidToDate";

            dt = eTime_ReturnDataTable(str);

            DataTable dtDistinctReviewFormId = new DataView(dt).ToTable(true, "ReviewFormId");


            
            // The loops below pair every distinct reviewed employee with every distinct form.
            // Pairs with no rows are skipped by the Length check.
            DataTable dtMainEmployeeList = new DataView(dt).ToTable(true, "MainEmployeeId");


            List<EmployeePerformence> EmployeeReviewFormList = new List<EmployeePerformence>();

            foreach (DataRow drMainEmp in dtMainEmployeeList.Rows)
            {
                string MainEmployeeId = drMainEmp["MainEmployeeId"].ToString();
                foreach (DataRow dr in dtDistinctReviewFormId.Rows)
                {
                    EmployeePerformence objEmployeePerformence = new EmployeePerformence();
                    objEmployeePerformence.objEmployeePerformence_ParticipantList = new List<EmployeePerformence_Participant>();
                    string ReviewFormId = dr["ReviewFormId"].ToString();
                    // Both ids come from the result table, so the filter is numeric.
                    DataRow[] drReviewForm = dt.Select("ReviewFormId=" + ReviewFormId + " and MainEmployeeId=" + MainEmployeeId);
                    if (drReviewForm.Length > 0)
                    {
                        objEmployeePerformence.ReviewFormName = drReviewForm[0]["ReviewFormName"].ToString();
                        objEmployeePerformence.ReviewFormId = ReviewFormId;
                        // EmployeeId is the reviewer in the first matching row, which is not
                        // always the reviewed employee.
                        objEmployeePerformence.EmployeeId = drReviewForm[0]["EmployeeId"].ToString();
                        objEmployeePerformence.MainEmployeeId = MainEmployeeId;
                        objEmployeePerformence.ReviewPeroidFromDate = Convert.ToDateTime(drReviewForm[0]["ReviewPeroidFromDate"]).ToString("dd-MMM-yyyy");
                        objEmployeePerformence.ReviewPeroidToDate = Convert.ToDateTime(drReviewForm[0]["ReviewPeroidToDate"]).ToString("dd-MMM-yyyy");

                        // Groups by the ISNULL'd ManagerId, so all rows stored with ManagerId 0
                        // share one participant line, and each manager gets a line of their own.
                        DataTable dtDistinctType = new DataView(drReviewForm.CopyToDataTable()).ToTable(true, "ManagerId");
                        foreach (DataRow PType in dtDistinctType.Rows)
                        {
                            EmployeePerformence_Participant objEmployeePerformence_Participant = new EmployeePerformence_Participant();
                            string wf_ManagerId = PType["ManagerId"].ToString();
                            // Adds EmployeeId equal to the reviewed employee, which matches how
                            // AddManagerGoal stores both Self and manager rows. Row [0] of this
                            // array supplies the name, type and done state.
                            DataRow[] drReviewFormParticipantWise = dt.Select("ManagerId=" + wf_ManagerId + " and ReviewFormId=" + ReviewFormId + " and EmployeeId=" + MainEmployeeId);
                            // Uses the joined manager's name when there is one and otherwise the
                            // reviewer's own EmployeeName.
                            string EmployeeName = drReviewFormParticipantWise[0]["ManagerName"] == System.DBNull.Value ? drReviewFormParticipantWise[0]["EmployeeName"].ToString() : drReviewFormParticipantWise[0]["ManagerName"].ToString();
                            string wf_ParticipantType = drReviewFormParticipantWise[0]["ParticipantType"].ToString();
                            bool IsReviewDone = true;
                            string dtLastUpdatedon = "";
                            if (drReviewFormParticipantWise[0]["LastUpdatedon"] == System.DBNull.Value)
                                IsReviewDone = false;
                            else
                            {
                                DateTime LastUpdatedon = Convert.ToDateTime(drReviewFormParticipantWise[0]["LastUpdatedon"]);
                                dtLastUpdatedon = LastUpdatedon.ToString("dd-MMM-yyyy HH:mm:ss");
                            }
                            objEmployeePerformence_Participant.ParticipantName = EmployeeName;
                            objEmployeePerformence_Participant.IsReviewDone = IsReviewDone;
                            objEmployeePerformence_Participant.ReviewUpdatedOn = dtLastUpdatedon;
                            objEmployeePerformence_Participant.ParticipantType = wf_ParticipantType;
                            // This list applies no anonymity, unlike
                            // GetEmployeeWithManagerSelfReviewForms.
                            objEmployeePerformence_Participant.RowDescription = EmployeeName + "(" + wf_ParticipantType + ") and Review Done on-" + dtLastUpdatedon;
                            objEmployeePerformence.objEmployeePerformence_ParticipantList.Add(objEmployeePerformence_Participant);
                        }
                        EmployeeReviewFormList.Add(objEmployeePerformence);
                    }
                }
            }

            return EmployeeReviewFormList;
        }
        /// <summary>
        /// A null file name is stored as an empty string, and apostrophes are doubled so the name
        /// stays inside its quotes.
        /// </summary>
        public void UpdateEmployeesPerformReviewFullFileName(string FullFileName, string EmployeesPerformReviewId)
        {
            string str = "Update Perform_EmployeesPerformReview set FullFileName='" + (FullFileName ?? "").Replace("'", "''") + "' where EmployeesPerformReviewId=" + SqlNumber(EmployeesPerformReviewId);
            eTime_ExecuteNonQuery(str);
        }
        /// <summary>
        /// Returns whatever the scalar helper gives for the stored file name of one review row. The
        /// id is checked by SqlNumber before the query.
        /// </summary>
        public string GetEmployeesPerformReviewFullFileName(string EmployeesPerformReviewId)
        {

            string str = "select  FullFileName from Perform_EmployeesPerformReview  where EmployeesPerformReviewId=" + SqlNumber(EmployeesPerformReviewId);
            return eTime_ExecuteScalarStr(str);
        }

        /// <summary>
        /// Returns the goal rows stored with ManagerId 0 for a comma-separated id list, latest
        /// review period end month first. CommonFunction.ConvertDataTable maps the table into
        /// Perform_EmployeeGoalSetByManager objects, and a malformed id list throws in
        /// SqlNumberList.
        /// </summary>
        public List<Perform_EmployeeGoalSetByManager> GetEmployeeGoalSetByManager(string EmployeeIds)
        {
            string str = "SELECT        Employees.EmployeeName, Employees.EmployeeCode, Perform_ReviewFormQuestionaire.Question, Perform_ReviewFormQuestionaire.Weightage, Perform_ReviewForm.ReviewFormName,Perform_EmployeesPerformReview.ReviewPeroidFromDate, Perform_EmployeesPerformReview.ReviewPeroidToDate FROM            Perform_EmployeesPerformReview INNER JOIN Employees ON Perform_EmployeesPerformReview.EmployeeId = Employees.EmployeeId INNER JOIN Perform_ReviewFormQuestionaire ON Perform_EmployeesPerformReview.ReviewFormQuestionaireId = Perform_ReviewFormQuestionaire.ReviewFormQuestionaireId INNER JOIN Perform_ReviewForm ON Perform_EmployeesPerformReview.ReviewFormId = Perform_ReviewForm.ReviewFormId  where Perform_EmployeesPerformReview.employeeid in (" + SqlNumberList(EmployeeIds) + ") and ManagerId='0' order by ReviewPeriodEndMonth desc";
            DataTable dt = eTime_ReturnDataTable(str);
            return CommonFunction.ConvertDataTable <Perform_EmployeeGoalSetByManager>(dt);
        }

        public bool IsPrimaryManager(string EmployeeId, string ReportingManagerId)
        {
            string str = "select ManagerLevel from EmployeeReportingManagers where EmployeeId=" + SqlNumber(EmployeeId) + " and ReportingManagerId=" + SqlNumber(ReportingManagerId);

            // The stored level is compared exactly and case-sensitively, so only the text
            // "Primary" returns true.
            if (eTime_ExecuteScalarStr(str) == "Primary")
                return true;
            else
                return false;
        }
        public bool IsSecondaryManager(string EmployeeId, string ReportingManagerId)
        {
            string str = "select ManagerLevel from EmployeeReportingManagers where EmployeeId=" + SqlNumber(EmployeeId) + " and ReportingManagerId=" + SqlNumber(ReportingManagerId);

            // Same lookup as IsPrimaryManager, true only for the exact text "Secondary".
            if (eTime_ExecuteScalarStr(str) == "Secondary")
                return true;
            else
                return false;
        }
        /// <summary>
        /// Saves submitted ratings one item at a time. Items whose EmployeesPerformReviewId is not
        /// positive are skipped. Each item's participant type and scoring flags are re-read from
        /// the database, and the stored GivenRating is recomputed. Setting LastUpdatedon is what
        /// makes the read methods report the review as done.
        /// </summary>
        public string SaveEmployeeOrManagerReviewForm(List<Perform_EmployeesPerformReview> objPerform_EmployeesPerformReviewList)
        {
            DataGridDAL objDataGridDAL = new DataGridDAL();
            foreach (Perform_EmployeesPerformReview objPerform_EmployeesPerformReview in objPerform_EmployeesPerformReviewList)
            {
                if (objPerform_EmployeesPerformReview.EmployeesPerformReviewId > 0)
                {
                    if (!string.IsNullOrWhiteSpace(objPerform_EmployeesPerformReview.Description))
                    {
                        // Removes apostrophes instead of escaping them and turns every "--" into a
                        // space. For example, "it's ok -- thanks" is stored as "its ok   thanks".
                        objPerform_EmployeesPerformReview.Description = objPerform_EmployeesPerformReview.Description.Replace("'","").Replace("--", " ");                        
                    }

                    // The id is an int, so it goes straight into the SQL. An id with no stored row
                    // leaves Rows empty, Rows[0] throws, and items saved earlier in the list stay
                    // saved.
                    string strFetchEmployeesPerformReview = "select * from Perform_EmployeesPerformReview where EmployeesPerformReviewId=" + objPerform_EmployeesPerformReview.EmployeesPerformReviewId.ToString();
                    DataTable dtEmployeesPerformReview = objDataGridDAL.getDataGridRecordsWithSQL(strFetchEmployeesPerformReview);
                    int ReviewFormQuestionaireId = Convert.ToInt32(dtEmployeesPerformReview.Rows[0]["ReviewFormQuestionaireId"]);
                    // ParticipantType is taken from the stored row, not from the submitted object,
                    // so the client cannot change which scoring flag applies.
                    string ParticipantType = Convert.ToString(dtEmployeesPerformReview.Rows[0]["ParticipantType"]);
                    strFetchEmployeesPerformReview = "select * from Perform_ReviewFormQuestionaire where ReviewFormQuestionaireId=" + ReviewFormQuestionaireId.ToString();
                    DataTable dtPerform_ReviewFormQuestionaire = objDataGridDAL.getDataGridRecordsWithSQL(strFetchEmployeesPerformReview);

                    // Each IsConsider flag is false when null and otherwise read as a boolean from
                    // the questionnaire row the review points at.
                    bool IsConsiderEmployeeRatingInFinalTotal = dtPerform_ReviewFormQuestionaire.Rows[0]["IsConsiderEmployeeRatingInFinalTotal"] != System.DBNull.Value && Convert.ToBoolean(dtPerform_ReviewFormQuestionaire.Rows[0]["IsConsiderEmployeeRatingInFinalTotal"]);
                    bool IsConsiderDirectReporteeRatingInFinalTotal = dtPerform_ReviewFormQuestionaire.Rows[0]["IsConsiderDirectReporteeRatingInFinalTotal"] != System.DBNull.Value && Convert.ToBoolean(dtPerform_ReviewFormQuestionaire.Rows[0]["IsConsiderDirectReporteeRatingInFinalTotal"]);
                    bool IsConsiderPrimaryManagerRatingInFinalTotal = dtPerform_ReviewFormQuestionaire.Rows[0]["IsConsiderPrimaryManagerRatingInFinalTotal"] != System.DBNull.Value && Convert.ToBoolean(dtPerform_ReviewFormQuestionaire.Rows[0]["IsConsiderPrimaryManagerRatingInFinalTotal"]);
                    bool IsConsiderSecondaryManagerRatingInFinalTotal = dtPerform_ReviewFormQuestionaire.Rows[0]["IsConsiderSecondaryManagerRatingInFinalTotal"] != System.DBNull.Value && Convert.ToBoolean(dtPerform_ReviewFormQuestionaire.Rows[0]["IsConsiderSecondaryManagerRatingInFinalTotal"]);
                    bool IsBelongToTotalRating = dtPerform_ReviewFormQuestionaire.Rows[0]["IsBelongToTotalRating"] != System.DBNull.Value && Convert.ToBoolean(dtPerform_ReviewFormQuestionaire.Rows[0]["IsBelongToTotalRating"]);
                    // GivenRating stays 0 unless the question counts toward the total rating.
                    decimal GivenRating = 0;
                    if(IsBelongToTotalRating)
                    {
                        // Only Self, DirectReportee, PrimaryManager and SecondaryManager ratings
                        // can score, each behind its own flag; PeerEmployee and OtherManager
                        // always store 0. For example, 4 stars at a submitted PerStarWeightage of
                        // 0.8 stores 3.2. The per-star value comes from the submitted object, not
                        // from the questionnaire row.
                        if ((ParticipantType == "Self" && IsConsiderEmployeeRatingInFinalTotal) ||
                            (ParticipantType == "DirectReportee" && IsConsiderDirectReporteeRatingInFinalTotal) ||
                            (ParticipantType == "PrimaryManager" && IsConsiderPrimaryManagerRatingInFinalTotal) ||
                            (ParticipantType == "SecondaryManager" && IsConsiderSecondaryManagerRatingInFinalTotal)                            
                            )
                            GivenRating = objPerform_EmployeesPerformReview.GivenStarRating * objPerform_EmployeesPerformReview.PerStarWeightage;
                        else
                            GivenRating = 0;
                    }   
                    


                    // Writes the cleaned description, the computed rating, the rating text with
                    // apostrophes doubled and the star count. It also sets LastUpdatedon to the
                    // web server's local time in 24-hour format.
                    string str = "Update Perform_EmployeesPerformReview set Description='" + objPerform_EmployeesPerformReview.Description + "',GivenRating='"  + GivenRating.ToString()  + "',RatingDescription='" + (objPerform_EmployeesPerformReview.RatingDescription ?? "").Replace("'", "''") + "',GivenStarRating='" + objPerform_EmployeesPerformReview.GivenStarRating.ToString() + "',LastUpdatedon='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where EmployeesPerformReviewId=" + objPerform_EmployeesPerformReview.EmployeesPerformReviewId.ToString();
                    eTime_ExecuteNonQuery(str);
                }
            }

            // The same message is returned even when every item was skipped for having no id.
            return "Review Form Saved Successfully.";
        }
    }
}
