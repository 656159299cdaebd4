/*
 * Reads and writes the performance-review data: master settings, rating scales, marking-rating
 * bands, competencies, review structures and review forms with their questions. It also assigns
 * forms to employees and reports the ratings given. AssignReviewFormtoEmployees expands a form
 * into one Perform_EmployeesPerformReview row per question, rater and review cycle. The reporting
 * methods read those rows back by MainEmployeeId (the employee being reviewed), by EmployeeId or
 * ManagerId (the rater, depending on ParticipantType) and by ParticipantType. Most methods build
 * SQL text, run it through the eTime_ helpers inherited from DatabaseGlobal, and return either a
 * filled object, with defaults when no row matches, or a message string for the caller to show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Data.Sql;
using System.Data.SqlClient;
using eTimeMate;
using ralroNor.ClassObj;
using System.Web.Script.Serialization;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Derives from DatabaseGlobal to get the eTime_ query helpers. It declares no fields, so every
    /// method works only from its arguments and the database, and calls need no particular order
    /// except that reports see only rows that AssignReviewFormtoEmployees has already created.
    /// </summary>
    public class PerformenceSystemManagement : DatabaseGlobal
    {
        /// <summary>
        /// Loads the settings row into a new object. Only the first row is read. When the table is
        /// empty, every field keeps its type's default, so callers always get a non-null object.
        /// NULL columns map to 0, an empty string or false.
        /// </summary>
        public Perform_MasterSetting GetPerform_MasterSetting()
        {
            string query = "Select * from Perform_MasterSettings";
            // Select * means every column read below must exist in the table. A missing column
            // makes the DataRow indexer throw ArgumentException instead of falling back to a
            // default.
            DataTable dt = eTime_ReturnDataTable(query);
            Perform_MasterSetting objPerform_MasterSetting = new Perform_MasterSetting();
            // With no rows the whole block is skipped, which is how an unconfigured module shows
            // zero reminders, blank cycle months and both switches off.
            if (dt.Rows.Count > 0)
            {
                // Reminder values go through Convert.ToInt16, so a stored value outside
                // -32768..32767 throws OverflowException rather than being clipped.
                objPerform_MasterSetting.RemindBeforeEmployee = dt.Rows[0]["RemindBeforeEmployee"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["RemindBeforeEmployee"]) : 0;
                objPerform_MasterSetting.RemindAfterEmployee = dt.Rows[0]["RemindAfterEmployee"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["RemindAfterEmployee"]) : 0;
                objPerform_MasterSetting.RemindBeforeManager = dt.Rows[0]["RemindBeforeManager"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["RemindBeforeManager"]) : 0;
                objPerform_MasterSetting.RemindAfterManager = dt.Rows[0]["RemindAfterManager"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["RemindAfterManager"]) : 0;
                // Cycle-month settings stay as text exactly as stored. NULL becomes an empty
                // string so later string handling need not check for null.
                objPerform_MasterSetting.MonthlyCycleMonth =  dt.Rows[0]["MonthlyCycleMonth"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["MonthlyCycleMonth"]);
                objPerform_MasterSetting.QuartelyCycleMonth  = dt.Rows[0]["QuartelyCycleMonth"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["QuartelyCycleMonth"]);
                objPerform_MasterSetting.SemiAnnualCycleMonth   = dt.Rows[0]["SemiAnnualCycleMonth"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["SemiAnnualCycleMonth"]);
                objPerform_MasterSetting.AnnualCycleMonth   = dt.Rows[0]["AnnualCycleMonth"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["AnnualCycleMonth"]);
                // The && short-circuits, so Convert.ToBoolean runs only on non-NULL values. A
                // numeric column reads as true for any non-zero value and false for 0.
                objPerform_MasterSetting.IsAssignGoalByManager = dt.Rows[0]["IsAssignGoalByManager"] != DBNull.Value && Convert.ToBoolean(dt.Rows[0]["IsAssignGoalByManager"]);
                objPerform_MasterSetting.IsAnonymousDirePeerEmployee = dt.Rows[0]["IsAnonymousDirePeerEmployee"] != DBNull.Value && Convert.ToBoolean(dt.Rows[0]["IsAnonymousDirePeerEmployee"]);

            }
            return objPerform_MasterSetting;
        }
        /// <summary>
        /// Keeps Perform_MasterSettings as a one-row table. It updates when any row exists and
        /// otherwise inserts the first row. The UPDATE has no WHERE clause, so if several rows
        /// existed they would all get the same values.
        /// </summary>
        public void UpdatePerformenceMasterSettings(Perform_MasterSetting objPerform_MasterSetting)
        {
            string query = "Select count(*) from Perform_MasterSettings";
            // The count decides between UPDATE and INSERT. Because it is read before the statement
            // is built, the second and later saves never add another row.
            if (eTime_ExecuteScalarInt(query) > 0)
            {
                // Numbers are written inside quotes, and booleans become 0 or 1 through
                // Convert.ToInt16(bool): IsAssignGoalByManager true is written as '1'. Text fields
                // pass through EscapeSqlValue before being placed between quotes.
                query = "Update Perform_MasterSettings set RemindBeforeEmployee='" + objPerform_MasterSetting.RemindBeforeEmployee.ToString() + "',RemindAfterEmployee='" + objPerform_MasterSetting.RemindAfterEmployee.ToString() + "',RemindBeforeManager='" + objPerform_MasterSetting.RemindBeforeManager.ToString() + "',RemindAfterManager='" + objPerform_MasterSetting.RemindAfterManager.ToString() + "',MonthlyCycleMonth='" + EscapeSqlValue(objPerform_MasterSetting.MonthlyCycleMonth) + "',QuartelyCycleMonth='" + EscapeSqlValue(objPerform_MasterSetting.QuartelyCycleMonth) + "',SemiAnnualCycleMonth='" + EscapeSqlValue(objPerform_MasterSetting.SemiAnnualCycleMonth) + "',IsAnonymousDirePeerEmployee='" + Convert.ToInt16(objPerform_MasterSetting.IsAnonymousDirePeerEmployee).ToString() + "',IsAssignGoalByManager='" + Convert.ToInt16(objPerform_MasterSetting.IsAssignGoalByManager).ToString() + "',AnnualCycleMonth='" + EscapeSqlValue(objPerform_MasterSetting.AnnualCycleMonth) + "'";
            }
            else
            {
                // The INSERT column list and the VALUES list are in the same order, one for one. A
                // new setting has to be added to both lists and to the UPDATE above, or the saved
                // row will miss it.
                query = "Insert into Perform_MasterSettings(RemindBeforeEmployee,RemindAfterEmployee,RemindBeforeManager,RemindAfterManager,MonthlyCycleMonth,QuartelyCycleMonth,SemiAnnualCycleMonth,IsAnonymousDirePeerEmployee,IsAssignGoalByManager,AnnualCycleMonth) values('" + objPerform_MasterSetting.RemindBeforeEmployee.ToString() + "','" + objPerform_MasterSetting.RemindAfterEmployee.ToString() + "','" + objPerform_MasterSetting.RemindBeforeManager.ToString() + "','" + objPerform_MasterSetting.RemindAfterManager.ToString() + "','" + EscapeSqlValue(objPerform_MasterSetting.MonthlyCycleMonth) + "','" + EscapeSqlValue(objPerform_MasterSetting.QuartelyCycleMonth) + "','" + EscapeSqlValue(objPerform_MasterSetting.SemiAnnualCycleMonth) + "','" + Convert.ToInt16(objPerform_MasterSetting.IsAnonymousDirePeerEmployee).ToString() + "','" + Convert.ToInt16(objPerform_MasterSetting.IsAssignGoalByManager).ToString() + "','" + EscapeSqlValue(objPerform_MasterSetting.AnnualCycleMonth) + "')";
            }
            eTime_ExecuteNonQuery(query);
        }
        /// <summary>
        /// Returns every rating scale with no filter or ordering, for grids and drop-downs.
        /// </summary>
        public DataTable GetRatingScaleDataTable()
        {
            string query = "Select * from Perform_RatingScale";
            return eTime_ReturnDataTable(query);
        }
        /// <summary>
        /// Looks up the planned head count for one rating band in one attendance year. The year is
        /// inlined as an integer and the rating text is escaped. The result is whatever
        /// eTime_ExecuteScalarInt gives for the first column of the first matching row.
        /// </summary>
        public int GetTargetEmployeeCountByRatinbgCodeAttendanceYear(int AttendanceYear,string PerformenceRating)
        {
            string query = "Select TargetEmployeeCount from Perform_MarkingRating where AttendanceYear="+AttendanceYear.ToString()+" and PerformenceRating='"+EscapeSqlValue(PerformenceRating)+"'";
            return eTime_ExecuteScalarInt(query);
        }
        /// <summary>
        /// Stores the attachment path on one review row. EmployeesPerformReviewId is appended to
        /// the SQL as given, so the caller has to pass a numeric id string.
        /// </summary>
        public void UpdateEmployeesPerformReviewFullFileName(string FullFileName, string EmployeesPerformReviewId)
        {
            string query = "Update Perform_EmployeesPerformReview set FullFileName='"+EscapeSqlValue(FullFileName)+"' where EmployeesPerformReviewId="+EmployeesPerformReviewId;
            eTime_ExecuteNonQuery(query);
        }
        /// <summary>
        /// Reads back the path that UpdateEmployeesPerformReviewFullFileName saved for the same row
        /// id.
        /// </summary>
        public string GetEmployeesPerformReviewFullFileName(string EmployeesPerformReviewId)
        {
            string query = "select  FullFileName from Perform_EmployeesPerformReview  where EmployeesPerformReviewId=" + EmployeesPerformReviewId;
            return eTime_ExecuteScalarStr(query);
        }
        /// <summary>
        /// Builds a rating scale from its row, or returns an empty object whose numeric fields are
        /// 0 when no row matches. SaveReviewForm relies on that zero star count to store a
        /// PerStarWeightage of 0 for a question whose scale is not found.
        /// </summary>
        public Perform_RatingScale GetRatingScale(string RatingScaleId)
        {
            string query = "Select * from Perform_RatingScale where RatingScaleId=" + RatingScaleId;
            DataTable dt = eTime_ReturnDataTable(query);
            Perform_RatingScale objPerform_RatingScale = new Perform_RatingScale();
            // Only the first matching row is used. Since the filter is on RatingScaleId, at most
            // one row is expected.
            if (dt.Rows.Count > 0)
            {
                // RatingScaleId and ScaleName are read without a NULL check. RatingScaleId goes
                // through Convert.ToInt16, which throws OverflowException for ids above 32767.
                objPerform_RatingScale.RatingScaleId = Convert.ToInt16(dt.Rows[0]["RatingScaleId"]);
                objPerform_RatingScale.ScaleName = Convert.ToString(dt.Rows[0]["ScaleName"]);
                // Point1Scale to Point10Scale hold the label for each star position, in order.
                // NULL labels become empty strings so the rating screen can print them directly.
                objPerform_RatingScale.Point1Scale = dt.Rows[0]["Point1Scale"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point1Scale"]);
                objPerform_RatingScale.Point2Scale = dt.Rows[0]["Point2Scale"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point2Scale"]);
                objPerform_RatingScale.Point3Scale = dt.Rows[0]["Point3Scale"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point3Scale"]);
                objPerform_RatingScale.Point4Scale = dt.Rows[0]["Point4Scale"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point4Scale"]);
                objPerform_RatingScale.Point5Scale = dt.Rows[0]["Point5Scale"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point5Scale"]);
                objPerform_RatingScale.Point6Scale = dt.Rows[0]["Point6Scale"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point6Scale"]);
                objPerform_RatingScale.Point7Scale = dt.Rows[0]["Point7Scale"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point7Scale"]);
                objPerform_RatingScale.Point8Scale = dt.Rows[0]["Point8Scale"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point8Scale"]);
                objPerform_RatingScale.Point9Scale = dt.Rows[0]["Point9Scale"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point9Scale"]);
                objPerform_RatingScale.Point10Scale = dt.Rows[0]["Point10Scale"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Point10Scale"]);
                // TotalStarNumber is the number of stars on the scale. SaveReviewForm divides each
                // question's weightage by it to get the per-star value.
                objPerform_RatingScale.TotalStarNumber = dt.Rows[0]["TotalStarNumber"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["TotalStarNumber"]) : 0;

            }
            return objPerform_RatingScale;
        }
        /// <summary>
        /// Saves a rating scale and returns the message to show. The name must be unique among the
        /// other scales. An Id above 0 updates that row and any other Id inserts a new one.
        /// </summary>
        public string AddEditRatingScale(Perform_RatingScale objPerform_RatingScale)
        {
            // Excluding the scale's own id lets an edit keep its current name. A new scale has id
            // 0, so its name is compared against every existing row.
            string query = "Select count(*) from Perform_RatingScale where ScaleName='" + EscapeSqlValue(objPerform_RatingScale.ScaleName) + "' and RatingScaleId<>" + objPerform_RatingScale.RatingScaleId.ToString();
            if (eTime_ExecuteScalarInt(query) > 0)
            {
                return "Rating Scale is already exist.";
            }

            // The blank-name check runs after the duplicate query, so a blank name costs one query
            // before it is refused.
            if (string.IsNullOrWhiteSpace(objPerform_RatingScale.ScaleName))
            {
                return "Please enter scale name.";
            }
            if (objPerform_RatingScale.RatingScaleId > 0)
            {
                // All ten point labels and the star count are rewritten together. A label left
                // blank in the object clears the stored label.
                query = "Update Perform_RatingScale set ScaleName='" + EscapeSqlValue(objPerform_RatingScale.ScaleName) + "',Point1Scale='" + EscapeSqlValue(objPerform_RatingScale.Point1Scale) + "',Point2Scale='" + EscapeSqlValue(objPerform_RatingScale.Point2Scale) + "',Point3Scale='" + EscapeSqlValue(objPerform_RatingScale.Point3Scale) + "',Point4Scale='" + EscapeSqlValue(objPerform_RatingScale.Point4Scale) + "',Point5Scale='" + EscapeSqlValue(objPerform_RatingScale.Point5Scale) + "',Point6Scale='" + EscapeSqlValue(objPerform_RatingScale.Point6Scale) + "',Point7Scale='" + EscapeSqlValue(objPerform_RatingScale.Point7Scale) + "',Point8Scale='" + EscapeSqlValue(objPerform_RatingScale.Point8Scale) + "',Point9Scale='" + EscapeSqlValue(objPerform_RatingScale.Point9Scale) + "',Point10Scale='" + EscapeSqlValue(objPerform_RatingScale.Point10Scale) + "',TotalStarNumber='" + objPerform_RatingScale.TotalStarNumber.ToString() + "' where RatingScaleId=" + objPerform_RatingScale.RatingScaleId.ToString();
            }
            else
            {
                // The new row's id comes from the database, and the caller's object keeps
                // RatingScaleId 0 after the insert. A caller that needs the id has to read the
                // scale again.
                query = "Insert into Perform_RatingScale(ScaleName,Point1Scale,Point2Scale,Point3Scale,Point4Scale,Point5Scale,Point6Scale,Point7Scale,Point8Scale,Point9Scale,Point10Scale,TotalStarNumber) values('" + EscapeSqlValue(objPerform_RatingScale.ScaleName) + "','" + EscapeSqlValue(objPerform_RatingScale.Point1Scale) + "','" + EscapeSqlValue(objPerform_RatingScale.Point2Scale) + "','" + EscapeSqlValue(objPerform_RatingScale.Point3Scale) + "','" + EscapeSqlValue(objPerform_RatingScale.Point4Scale) + "','" + EscapeSqlValue(objPerform_RatingScale.Point5Scale) + "','" + EscapeSqlValue(objPerform_RatingScale.Point6Scale) + "','" + EscapeSqlValue(objPerform_RatingScale.Point7Scale) + "','" + EscapeSqlValue(objPerform_RatingScale.Point8Scale) + "','" + EscapeSqlValue(objPerform_RatingScale.Point9Scale) + "','" + EscapeSqlValue(objPerform_RatingScale.Point10Scale) + "','" + objPerform_RatingScale.TotalStarNumber.ToString() + "')";
            }
            eTime_ExecuteNonQuery(query);
            // The success text is returned without checking whether the statement changed a row.
            return "Rating Scale Saved Successfully.";
        }
        public string DeleteRatingScale(string RatingScaleId)
        {
            // The usage checks run before the delete, so a scale that is in use is never removed.
            // Each count above 0 returns at once with its own message.
            string query = "Select count(*) from Perform_ReviewFormQuestionaire where RatingScaleId=@p0";
            if (eTime_ExecuteScalarIntWithParameters(query, "", RatingScaleId) > 0)
            {
                return "Rating Scale is already assigned to review form.";
            }
            // A second table, HRMS_Question, also references rating scales. Both references have
            // to be clear before the delete goes ahead.
            query = "Select count(*) from HRMS_Question where RatingScaleId=@p0";
            if (eTime_ExecuteScalarIntWithParameters(query, "", RatingScaleId) > 0)
            {
                return "Rating Scale is already assigned to Survey  Question.";
            }
            query = "Delete from Perform_RatingScale where RatingScaleId=@p0";
            eTime_ExecuteNonQueryWithParameters(query, "", RatingScaleId);
            return "Rating scale deleted successfully.";
        }
        /// <summary>
        /// AttendanceYear 0, the default, returns bands for all years. A positive year adds a WHERE
        /// filter. A negative year also returns everything.
        /// </summary>
        public DataTable GetRatingMarkingDataTable(int AttendanceYear = 0)
        {
            string query = "Select * from Perform_MarkingRating";
            if (AttendanceYear > 0)
            {
                query += " where AttendanceYear=" + AttendanceYear.ToString();
            }
            return eTime_ReturnDataTable(query);
        }
        /// <summary>
        /// Builds one rating band. With no match the object keeps its defaults, and its date
        /// strings stay unset because the 1900-01-01 fallbacks are applied only inside the row
        /// branch.
        /// </summary>
        public Perform_MarkingRating GetMarkingRating(string MarkingRatingId)
        {
            string query = "Select * from Perform_MarkingRating where MarkingRatingId=" + MarkingRatingId;
            DataTable dt = eTime_ReturnDataTable(query);
            Perform_MarkingRating objPerform_MarkingRating = new Perform_MarkingRating();
            if (dt.Rows.Count > 0)
            {
                // MarkingRatingId is read without a NULL check and through Convert.ToInt16. Year
                // and target count fall back to 0 on NULL.
                objPerform_MarkingRating.MarkingRatingId = Convert.ToInt16(dt.Rows[0]["MarkingRatingId"]);
                objPerform_MarkingRating.AttendanceYear = dt.Rows[0]["AttendanceYear"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["AttendanceYear"]) : 0;
                objPerform_MarkingRating.TargetEmployeeCount = dt.Rows[0]["TargetEmployeeCount"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["TargetEmployeeCount"]) : 0;
                // Score limits are decimals. GetEmployeeReviewFormWithCompetency later picks the
                // band whose MinScore..MaxScore range holds an employee's average, inclusive at
                // both ends.
                objPerform_MarkingRating.MinScore = dt.Rows[0]["MinScore"] == DBNull.Value ? 0 : Convert.ToDecimal(dt.Rows[0]["MinScore"]);
                objPerform_MarkingRating.MaxScore = dt.Rows[0]["MaxScore"] == DBNull.Value ? 0 : Convert.ToDecimal(dt.Rows[0]["MaxScore"]);
                objPerform_MarkingRating.PerformenceRating = dt.Rows[0]["PerformenceRating"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["PerformenceRating"]);
                objPerform_MarkingRating.IncrementPercentage = dt.Rows[0]["IncrementPercentage"] == DBNull.Value ? 0 : Convert.ToDecimal(dt.Rows[0]["IncrementPercentage"]);
                // Dates become yyyy-MM-dd text, with NULL shown as 1900-01-01. That is the same
                // text AddEditMarkingRating writes back, so a load followed by a save keeps the
                // dates unchanged.
                objPerform_MarkingRating.AttendanceYearBeginDate = dt.Rows[0]["AttendanceYearBeginDate"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["AttendanceYearBeginDate"]).ToString("yyyy-MM-dd");
                objPerform_MarkingRating.AttendanceYearEndDate = dt.Rows[0]["AttendanceYearEndDate"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["AttendanceYearEndDate"]).ToString("yyyy-MM-dd");
                

            }
            return objPerform_MarkingRating;
        }
        /// <summary>
        /// Saves a rating band. MarkingRatingId above 0 updates that row and any other value
        /// inserts. There is no duplicate or range check, so overlapping MinScore..MaxScore bands
        /// can be stored for one year, and the band lookup at report time then matches more than
        /// one row.
        /// </summary>
        public string AddEditMarkingRating(Perform_MarkingRating objPerform_MarkingRating)
        {
            string query = "";
            if (objPerform_MarkingRating.MarkingRatingId > 0)
            {
                // Dates are written exactly as the object holds them. They must already be text
                // the database accepts, such as the yyyy-MM-dd strings GetMarkingRating produces.
                query = "Update Perform_MarkingRating set AttendanceYear='" + objPerform_MarkingRating.AttendanceYear.ToString() + "',MinScore='" + objPerform_MarkingRating.MinScore.ToString() + "',MaxScore='" + objPerform_MarkingRating.MaxScore.ToString() + "',PerformenceRating='" + EscapeSqlValue(objPerform_MarkingRating.PerformenceRating) + "',IncrementPercentage='" + objPerform_MarkingRating.IncrementPercentage.ToString() + "',AttendanceYearBeginDate='" + objPerform_MarkingRating.AttendanceYearBeginDate + "',AttendanceYearEndDate='" + objPerform_MarkingRating.AttendanceYearEndDate + "',TargetEmployeeCount='" + objPerform_MarkingRating.TargetEmployeeCount.ToString() + "' where MarkingRatingId=" + objPerform_MarkingRating.MarkingRatingId.ToString() ;
            }
            else
            {
                // The INSERT lists TargetEmployeeCount before the two dates, and the VALUES follow
                // the same order.
                query = "Insert into Perform_MarkingRating(AttendanceYear,MinScore,MaxScore,PerformenceRating,IncrementPercentage,TargetEmployeeCount,AttendanceYearBeginDate,AttendanceYearEndDate) values('" + objPerform_MarkingRating.AttendanceYear.ToString() + "','" + objPerform_MarkingRating.MinScore.ToString() + "','" + objPerform_MarkingRating.MaxScore.ToString() + "','" + EscapeSqlValue(objPerform_MarkingRating.PerformenceRating) + "','" + objPerform_MarkingRating.IncrementPercentage.ToString() + "','" + objPerform_MarkingRating.TargetEmployeeCount.ToString() + "','" + objPerform_MarkingRating.AttendanceYearBeginDate + "','" + objPerform_MarkingRating.AttendanceYearEndDate + "')";
            }
            eTime_ExecuteNonQuery(query);
            return "Marking Rating Saved Successfully.";
        }
        /// <summary>
        /// Deletes the band with no usage check and always returns the success text.
        /// </summary>
        public string DeleteMarkingRating(string MarkingRatingId)
        {
    
            string query = "Delete from Perform_MarkingRating where MarkingRatingId=" + MarkingRatingId;
            eTime_ExecuteNonQuery(query);
            return "Marking Rating deleted successfully.";
        }
        /// <summary>
        /// Returns every competency with no filter.
        /// </summary>
        public DataTable GetCompetencyRepositaryDataTable()
        {
            string query = "Select * from Perform_CompetencyRepositary";
            return eTime_ReturnDataTable(query);
        }
        /// <summary>
        /// Builds one competency, or an empty object when the id matches nothing. NULL name and
        /// description become empty strings.
        /// </summary>
        public Perform_CompetencyRepositary GetCompetencyRepositary(string CompetencyRepositaryId)
        {
            string query = "Select * from Perform_CompetencyRepositary where CompetencyRepositaryId=" + CompetencyRepositaryId;
            DataTable dt = eTime_ReturnDataTable(query);
            Perform_CompetencyRepositary objPerform_CompetencyRepositary = new Perform_CompetencyRepositary();
            if (dt.Rows.Count > 0)
            {
                objPerform_CompetencyRepositary.CompetencyRepositaryId = Convert.ToInt16(dt.Rows[0]["CompetencyRepositaryId"]);
                objPerform_CompetencyRepositary.CompetencyName = dt.Rows[0]["CompetencyName"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["CompetencyName"]);
                objPerform_CompetencyRepositary.CompetencyDescription = dt.Rows[0]["CompetencyDescription"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["CompetencyDescription"]);
             
            }
            return objPerform_CompetencyRepositary;
        }
        /// <summary>
        /// Saves a competency after checking that its name is unique among the other competencies.
        /// Id above 0 updates and any other value inserts. A blank name is not refused here.
        /// </summary>
        public string AddEditCompetencyRepositary(Perform_CompetencyRepositary objPerform_CompetencyRepositary)
        {
            // As with rating scales, excluding the competency's own id lets an edit keep its name,
            // while a new one (id 0) is compared against all rows.
            string query = "Select count(*) from Perform_CompetencyRepositary where CompetencyName='" + EscapeSqlValue(objPerform_CompetencyRepositary.CompetencyName) + "' and CompetencyRepositaryId<>" + objPerform_CompetencyRepositary.CompetencyRepositaryId.ToString();
            if (eTime_ExecuteScalarInt(query) > 0)
            {
                return "Competency is already exist.";
            }
            if (objPerform_CompetencyRepositary.CompetencyRepositaryId > 0)
            {
                query = "Update Perform_CompetencyRepositary set CompetencyName='" + EscapeSqlValue(objPerform_CompetencyRepositary.CompetencyName) + "',CompetencyDescription='" + EscapeSqlValue(objPerform_CompetencyRepositary.CompetencyDescription) + "' where CompetencyRepositaryId=" + objPerform_CompetencyRepositary.CompetencyRepositaryId.ToString();
            }
            else
            {
                query = "Insert into Perform_CompetencyRepositary(CompetencyName,CompetencyDescription) values('" + EscapeSqlValue(objPerform_CompetencyRepositary.CompetencyName) + "','" + EscapeSqlValue(objPerform_CompetencyRepositary.CompetencyDescription) + "')";
            }
            eTime_ExecuteNonQuery(query);
            return "Competency Saved Successfully.";
        }
        /// <summary>
        /// Refuses while any review-form question uses the competency. The report queries in this
        /// class inner-join questions to competencies, so rating rows for a removed competency
        /// would drop out of them.
        /// </summary>
        public string DeleteCompetencyRepositary(string CompetencyRepositaryId)
        {
            string query = "Select count(*) from Perform_ReviewFormQuestionaire where CompetencyRepositaryId=" + CompetencyRepositaryId;
            if (eTime_ExecuteScalarInt(query) > 0)
            {
                return "Competency is already assigned to review form.";
            }
            query = "Delete from Perform_CompetencyRepositary where CompetencyRepositaryId=" + CompetencyRepositaryId;
            eTime_ExecuteNonQuery(query);
            return "Competency deleted successfully.";
        }
          
        /// <summary>
        /// Returns every review structure with no filter.
        /// </summary>
        public DataTable GetReviewStructureDataTable()
        {
            string query = "Select * from Perform_ReviewStructure";
            return eTime_ReturnDataTable(query);
        }

        /// <summary>
        /// Builds one review structure. The flags stay as 0/1 integers here, while
        /// AssignReviewFormtoEmployees reads the same columns with Convert.ToBoolean.
        /// </summary>
        public Perform_ReviewStructure GetReviewStructure(string ReviewStructureId)
        {
            string query = "Select * from Perform_ReviewStructure where ReviewStructureId=" + ReviewStructureId;
            DataTable dt = eTime_ReturnDataTable(query);
            Perform_ReviewStructure objPerform_ReviewStructure = new Perform_ReviewStructure();
            if (dt.Rows.Count > 0)
            {
                objPerform_ReviewStructure.ReviewStructureId = Convert.ToInt16(dt.Rows[0]["ReviewStructureId"]);
                // A NULL period becomes Monthly. That matches the one-month step
                // AssignReviewFormtoEmployees uses for any period text it does not recognise.
                objPerform_ReviewStructure.ReviewPeroid = dt.Rows[0]["ReviewPeroid"] == DBNull.Value ? "Monthly" : Convert.ToString(dt.Rows[0]["ReviewPeroid"]);
                objPerform_ReviewStructure.ReviewStructureName = dt.Rows[0]["ReviewStructureName"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["ReviewStructureName"]);
                // Each flag and day count falls back to 0 on NULL and goes through
                // Convert.ToInt16.
                objPerform_ReviewStructure.IsEmployeeReviewHimself = dt.Rows[0]["IsEmployeeReviewHimself"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsEmployeeReviewHimself"]) : 0;
                objPerform_ReviewStructure.NumberOfDaysFormCloseEmployee = dt.Rows[0]["NumberOfDaysFormCloseEmployee"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["NumberOfDaysFormCloseEmployee"]) : 0;
                objPerform_ReviewStructure.IsManagerReviewEmployee = dt.Rows[0]["IsManagerReviewEmployee"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsManagerReviewEmployee"]) : 0;
                objPerform_ReviewStructure.IsIncludePrimaryManager = dt.Rows[0]["IsIncludePrimaryManager"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsIncludePrimaryManager"]) : 0;
                objPerform_ReviewStructure.IsIncludeSecondaryManager = dt.Rows[0]["IsIncludeSecondaryManager"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsIncludeSecondaryManager"]) : 0;
                objPerform_ReviewStructure.NumberOfDaysFormCloseManager = dt.Rows[0]["NumberOfDaysFormCloseManager"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["NumberOfDaysFormCloseManager"]) : 0;
                objPerform_ReviewStructure.IsDirectEmployeeReviewManager = dt.Rows[0]["IsDirectEmployeeReviewManager"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsDirectEmployeeReviewManager"]) : 0;
                objPerform_ReviewStructure.IsReviewPeerEmployee = dt.Rows[0]["IsReviewPeerEmployee"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsReviewPeerEmployee"]) : 0;
                objPerform_ReviewStructure.NumberOfDaysFormCloseDirectReportee = dt.Rows[0]["NumberOfDaysFormCloseDirectReportee"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["NumberOfDaysFormCloseDirectReportee"]) : 0;
                objPerform_ReviewStructure.FormOpenDay = dt.Rows[0]["FormOpenDay"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["FormOpenDay"]) : 0;
                objPerform_ReviewStructure.IsMakeAnnonymousManager= dt.Rows[0]["IsMakeAnnonymousManager"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsMakeAnnonymousManager"]) : 0;
                objPerform_ReviewStructure.IsMakeAnnonymousEmployee = dt.Rows[0]["IsMakeAnnonymousEmployee"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsMakeAnnonymousEmployee"]) : 0;
            }
            return objPerform_ReviewStructure;
        }
        /// <summary>
        /// Saves a structure after checking that its name is unique among the other structures. Id
        /// above 0 updates and any other value inserts.
        /// </summary>
        public string AddEditReviewStructure(Perform_ReviewStructure objPerform_ReviewStructure)
        {
            string query = "Select count(*) from Perform_ReviewStructure where ReviewStructureName='" + EscapeSqlValue(objPerform_ReviewStructure.ReviewStructureName) + "' and ReviewStructureId<>" + objPerform_ReviewStructure.ReviewStructureId.ToString();
            if (eTime_ExecuteScalarInt(query) > 0)
            {
                return "ReviewStructure is already exist.";
            }
            if (objPerform_ReviewStructure.ReviewStructureId > 0)
            {
                // Flags and day counts are written as their integer text inside quotes; a flag of
                // 1 is written as '1'.
                query = "Update Perform_ReviewStructure set ReviewPeroid='"+EscapeSqlValue(objPerform_ReviewStructure.ReviewPeroid)+"',IsEmployeeReviewHimself='"+objPerform_ReviewStructure.IsEmployeeReviewHimself.ToString()+"',ReviewStructureName='" + EscapeSqlValue(objPerform_ReviewStructure.ReviewStructureName) + "',NumberOfDaysFormCloseEmployee='"+objPerform_ReviewStructure.NumberOfDaysFormCloseEmployee.ToString()+"',IsManagerReviewEmployee='"+objPerform_ReviewStructure.IsManagerReviewEmployee.ToString()+"',IsIncludePrimaryManager='"+objPerform_ReviewStructure.IsIncludePrimaryManager.ToString()+"',IsIncludeSecondaryManager='"+objPerform_ReviewStructure.IsIncludeSecondaryManager.ToString()+"',NumberOfDaysFormCloseManager='"+objPerform_ReviewStructure.NumberOfDaysFormCloseManager.ToString()+"',IsDirectEmployeeReviewManager='"+objPerform_ReviewStructure.IsDirectEmployeeReviewManager.ToString()+"',IsReviewPeerEmployee='"+objPerform_ReviewStructure.IsReviewPeerEmployee.ToString()+"',NumberOfDaysFormCloseDirectReportee='"+objPerform_ReviewStructure.NumberOfDaysFormCloseDirectReportee.ToString()+"',FormOpenDay='"+objPerform_ReviewStructure.FormOpenDay.ToString()+"',IsMakeAnnonymousManager='"+objPerform_ReviewStructure.IsMakeAnnonymousManager.ToString()+"',IsMakeAnnonymousEmployee='"+objPerform_ReviewStructure.IsMakeAnnonymousEmployee.ToString()+"' where ReviewStructureId=" + objPerform_ReviewStructure.ReviewStructureId.ToString();
            }
            else
            {
                query = "Insert into Perform_ReviewStructure(ReviewPeroid,ReviewStructureName,IsEmployeeReviewHimself,NumberOfDaysFormCloseEmployee,IsManagerReviewEmployee,IsIncludePrimaryManager, IsIncludeSecondaryManager,NumberOfDaysFormCloseManager,IsReviewPeerEmployee,IsDirectEmployeeReviewManager,NumberOfDaysFormCloseDirectReportee,FormOpenDay,IsMakeAnnonymousManager,IsMakeAnnonymousEmployee) values('" + EscapeSqlValue(objPerform_ReviewStructure.ReviewPeroid) + "','" + EscapeSqlValue(objPerform_ReviewStructure.ReviewStructureName) + "','" + objPerform_ReviewStructure.IsEmployeeReviewHimself.ToString() + "','" + objPerform_ReviewStructure.NumberOfDaysFormCloseEmployee.ToString() + "','" + objPerform_ReviewStructure.IsManagerReviewEmployee.ToString() + "','" + objPerform_ReviewStructure.IsIncludePrimaryManager.ToString() + "','" + objPerform_ReviewStructure.IsIncludeSecondaryManager.ToString() + "','" + objPerform_ReviewStructure.NumberOfDaysFormCloseManager.ToString() + "','" + objPerform_ReviewStructure.IsDirectEmployeeReviewManager.ToString() + "','" + objPerform_ReviewStructure.IsReviewPeerEmployee.ToString() + "','" + objPerform_ReviewStructure.NumberOfDaysFormCloseDirectReportee.ToString() + "','" + objPerform_ReviewStructure.FormOpenDay.ToString() + "','" + objPerform_ReviewStructure.IsMakeAnnonymousManager.ToString() + "','" + objPerform_ReviewStructure.IsMakeAnnonymousEmployee.ToString() + "')";
            }
            eTime_ExecuteNonQuery(query);
            return "ReviewStructure Saved Successfully.";
        }
        /// <summary>
        /// Refuses while any review form uses the structure. GetReviewFormDataTable and
        /// AssignReviewFormtoEmployees inner-join forms to structures, so those forms would
        /// otherwise disappear from both.
        /// </summary>
        public string DeleteReviewStructure(string ReviewStructureId)
        {
            string query = "Select count(*) from Perform_ReviewForm where ReviewStructureId=" + ReviewStructureId;
            if (eTime_ExecuteScalarInt(query) > 0)
            {
                return "ReviewStructure is already assigned.";
            }
            query = "Delete from Perform_ReviewStructure where ReviewStructureId=" + ReviewStructureId;
            eTime_ExecuteNonQuery(query);
            return "ReviewStructure deleted successfully.";
        }

        /// <summary>
        /// Lists forms with their structure name. The inner join leaves out any form whose
        /// ReviewStructureId matches no structure.
        /// </summary>
        public DataTable GetReviewFormDataTable()
        {
            string query = "Select ReviewFormId,ReviewFormName,ReviewStructureName,ReviewPeriodBeginMonth,ReviewPeriodEndMonth from Perform_ReviewForm inner join Perform_ReviewStructure on Perform_ReviewForm.ReviewStructureId=Perform_ReviewStructure.ReviewStructureId";
            return eTime_ReturnDataTable(query);
        }

        /// <summary>
        /// Loads a form and its questions for editing. The question list is always created and
        /// padded with empty questions up to 20 entries, so the editor has blank rows to fill. An
        /// id that matches no form still yields 20 blank entries and ApplicableYear set to the
        /// current year.
        /// </summary>
        public Perform_ReviewForm GetReviewForm(string ReviewFormId)
        {
            string query = "Select * from Perform_ReviewForm where ReviewFormId=" + ReviewFormId;
            DataTable dt = eTime_ReturnDataTable(query);
            Perform_ReviewForm objPerform_ReviewForm = new Perform_ReviewForm();
            // Set before the lookup so that a new form shows the current year. A stored value
            // overrides it below.
            objPerform_ReviewForm.ApplicableYear = DateTime.Now.Year;
            objPerform_ReviewForm.objPerform_ReviewFormQuestionaireList = new List<Perform_ReviewFormQuestionaire>();
            if (dt.Rows.Count > 0)
            {
                // ReviewFormId and ReviewFormName are read without NULL checks, and the id goes
                // through Convert.ToInt16.
                objPerform_ReviewForm.ReviewFormId = Convert.ToInt16(dt.Rows[0]["ReviewFormId"]);
                objPerform_ReviewForm.ReviewFormName = Convert.ToString(dt.Rows[0]["ReviewFormName"]);
                objPerform_ReviewForm.ReviewStructureId = dt.Rows[0]["ReviewStructureId"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["ReviewStructureId"]) : 0;
                // Company, department, category, location and designation ids fall back to 0 on
                // NULL.
                objPerform_ReviewForm.CompanyId = dt.Rows[0]["CompanyId"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["CompanyId"]) : 0;
                objPerform_ReviewForm.DepartmentId = dt.Rows[0]["DepartmentId"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DepartmentId"]) : 0;
                objPerform_ReviewForm.CategoryId = dt.Rows[0]["CategoryId"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["CategoryId"]) : 0;
                objPerform_ReviewForm.LocationId = dt.Rows[0]["LocationId"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["LocationId"]) : 0;
                objPerform_ReviewForm.DesignationId = dt.Rows[0]["DesignationId"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DesignationId"]) : 0;
                // All period and phase dates become yyyy-MM-dd text, with NULL shown as
                // 1900-01-01. SaveReviewForm writes these strings back unchanged.
                objPerform_ReviewForm.ReviewPeriodBeginMonth = dt.Rows[0]["ReviewPeriodBeginMonth"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["ReviewPeriodBeginMonth"]).ToString("yyyy-MM-dd");
                objPerform_ReviewForm.ReviewPeriodEndMonth = dt.Rows[0]["ReviewPeriodEndMonth"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["ReviewPeriodEndMonth"]).ToString("yyyy-MM-dd");
                objPerform_ReviewForm.GoalSettingsBeginDate = dt.Rows[0]["GoalSettingsBeginDate"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["GoalSettingsBeginDate"]).ToString("yyyy-MM-dd");
                objPerform_ReviewForm.GoalSettingsEndDate = dt.Rows[0]["GoalSettingsEndDate"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["GoalSettingsEndDate"]).ToString("yyyy-MM-dd");
                objPerform_ReviewForm.SelfAssesmentBeginDate = dt.Rows[0]["SelfAssesmentBeginDate"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["SelfAssesmentBeginDate"]).ToString("yyyy-MM-dd");
                objPerform_ReviewForm.SelfAssesmentEndDate = dt.Rows[0]["SelfAssesmentEndDate"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["SelfAssesmentEndDate"]).ToString("yyyy-MM-dd");
                objPerform_ReviewForm.ManagerAssesmentBeginDate = dt.Rows[0]["ManagerAssesmentBeginDate"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["ManagerAssesmentBeginDate"]).ToString("yyyy-MM-dd");
                objPerform_ReviewForm.ManagerAssesmentEndDate = dt.Rows[0]["ManagerAssesmentEndDate"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["ManagerAssesmentEndDate"]).ToString("yyyy-MM-dd");
                // A NULL ApplicableYear keeps the current year set above. The next save therefore
                // stores a year even if the row had none.
                objPerform_ReviewForm.ApplicableYear = dt.Rows[0]["ApplicableYear"] == DBNull.Value ? DateTime.Now.Year : Convert.ToInt16(dt.Rows[0]["ApplicableYear"]);
                // The Default* columns and SetParametersInQuestion are read as integers, with NULL
                // giving 0.
                objPerform_ReviewForm.DefaultCompetencyRepositaryId = dt.Rows[0]["DefaultCompetencyRepositaryId"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultCompetencyRepositaryId"]) : 0;
                objPerform_ReviewForm.DefaultRatingScaleId = dt.Rows[0]["DefaultRatingScaleId"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultRatingScaleId"]) : 0;
                objPerform_ReviewForm.DefaultIsBelongToTotalRating = dt.Rows[0]["DefaultIsBelongToTotalRating"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsBelongToTotalRating"]) : 0;
                objPerform_ReviewForm.DefaultIsBelongToSelf = dt.Rows[0]["DefaultIsBelongToSelf"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsBelongToSelf"]) : 0;
                objPerform_ReviewForm.DefaultIsBelongToDirectReportee = dt.Rows[0]["DefaultIsBelongToDirectReportee"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsBelongToDirectReportee"]) : 0;
                objPerform_ReviewForm.DefaultIsBelongToPeerEmployee = dt.Rows[0]["DefaultIsBelongToPeerEmployee"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsBelongToPeerEmployee"]) : 0;
                objPerform_ReviewForm.DefaultIsBelongtoManager = dt.Rows[0]["DefaultIsBelongtoManager"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsBelongtoManager"]) : 0;
                objPerform_ReviewForm.DefaultIsConsiderEmployeeRatingInFinalTotal = dt.Rows[0]["DefaultIsConsiderEmployeeRatingInFinalTotal"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsConsiderEmployeeRatingInFinalTotal"]) : 0;
                objPerform_ReviewForm.DefaultIsConsiderDirectReporteeInFinalTotal = dt.Rows[0]["DefaultIsConsiderDirectReporteeInFinalTotal"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsConsiderDirectReporteeInFinalTotal"]) : 0;
                objPerform_ReviewForm.DefaultIsConsiderPrimaryManagerRatingInFinalTotal = dt.Rows[0]["DefaultIsConsiderPrimaryManagerRatingInFinalTotal"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsConsiderPrimaryManagerRatingInFinalTotal"]) : 0;
                objPerform_ReviewForm.DefaultIsConsiderSecondaryManagerRatingInFinalTotal = dt.Rows[0]["DefaultIsConsiderSecondaryManagerRatingInFinalTotal"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsConsiderSecondaryManagerRatingInFinalTotal"]) : 0;
                objPerform_ReviewForm.SetParametersInQuestion = dt.Rows[0]["SetParametersInQuestion"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["SetParametersInQuestion"]) : 0;
                objPerform_ReviewForm.DefaultIsConsiderPeerEmployeeRatingInFinalTotal = dt.Rows[0]["DefaultIsConsiderPeerEmployeeRatingInFinalTotal"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DefaultIsConsiderPeerEmployeeRatingInFinalTotal"]) : 0;

            }
            // Questions are read even when the form row was not found. An id with no questions
            // leaves only the padding below.
            query = "Select * from Perform_ReviewFormQuestionaire where ReviewFormId=" + ReviewFormId;
            foreach (DataRow dr1 in eTime_ReturnDataTable(query).Rows)
            {
                Perform_ReviewFormQuestionaire ReviewFormQuestionaire = new Perform_ReviewFormQuestionaire();
                // Each question is mapped field by field. Every id and flag falls back to 0 and
                // every text field to an empty string when NULL.
                ReviewFormQuestionaire.ReviewFormQuestionaireId = dr1["ReviewFormQuestionaireId"] != DBNull.Value ? Convert.ToInt16(dr1["ReviewFormQuestionaireId"]) : 0;
                ReviewFormQuestionaire.ReviewFormId = dr1["ReviewFormId"] != DBNull.Value ? Convert.ToInt16(dr1["ReviewFormId"]) : 0;
                ReviewFormQuestionaire.CompetencyRepositaryId = dr1["CompetencyRepositaryId"] != DBNull.Value ? Convert.ToInt16(dr1["CompetencyRepositaryId"]) : 0;
                ReviewFormQuestionaire.QuestionTitle = dr1["QuestionTitle"] == DBNull.Value ? "" : Convert.ToString(dr1["QuestionTitle"]);
                ReviewFormQuestionaire.Question = dr1["Question"] == DBNull.Value ? "" : Convert.ToString(dr1["Question"]);
                ReviewFormQuestionaire.QuestionDescription = dr1["QuestionDescription"] == DBNull.Value ? "" : Convert.ToString(dr1["QuestionDescription"]);
                ReviewFormQuestionaire.IsBelongToTotalRating = dr1["IsBelongToTotalRating"] != DBNull.Value ? Convert.ToInt16(dr1["IsBelongToTotalRating"]) : 0;
                // Weightage is a decimal. SaveReviewForm divides it by the scale's star count to
                // get the per-star value.
                ReviewFormQuestionaire.Weightage = dr1["Weightage"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["Weightage"]);
                ReviewFormQuestionaire.RatingScaleId = dr1["RatingScaleId"] != DBNull.Value ? Convert.ToInt16(dr1["RatingScaleId"]) : 0;
                ReviewFormQuestionaire.IsBelongToSelf = dr1["IsBelongToSelf"] != DBNull.Value ? Convert.ToInt16(dr1["IsBelongToSelf"]) : 0;
                ReviewFormQuestionaire.IsBelongtoManager = dr1["IsBelongtoManager"] != DBNull.Value ? Convert.ToInt16(dr1["IsBelongtoManager"]) : 0;
                ReviewFormQuestionaire.IsBelongToDirectReportee = dr1["IsBelongToDirectReportee"] != DBNull.Value ? Convert.ToInt16(dr1["IsBelongToDirectReportee"]) : 0;
                ReviewFormQuestionaire.IsBelongToPeerEmployee = dr1["IsBelongToPeerEmployee"] != DBNull.Value ? Convert.ToInt16(dr1["IsBelongToPeerEmployee"]) : 0;
                ReviewFormQuestionaire.IsConsiderEmployeeRatingInFinalTotal = dr1["IsConsiderEmployeeRatingInFinalTotal"] != DBNull.Value ? Convert.ToInt16(dr1["IsConsiderEmployeeRatingInFinalTotal"]) : 0;
                ReviewFormQuestionaire.IsConsiderDirectReporteeRatingInFinalTotal = dr1["IsConsiderDirectReporteeRatingInFinalTotal"] != DBNull.Value ? Convert.ToInt16(dr1["IsConsiderDirectReporteeRatingInFinalTotal"]) : 0;
                ReviewFormQuestionaire.IsConsiderPeerEmployeeRatingInFinalTotal = dr1["IsConsiderPeerEmployeeRatingInFinalTotal"] != DBNull.Value ? Convert.ToInt16(dr1["IsConsiderPeerEmployeeRatingInFinalTotal"]) : 0;
                ReviewFormQuestionaire.IsConsiderPrimaryManagerRatingInFinalTotal = dr1["IsConsiderPrimaryManagerRatingInFinalTotal"] != DBNull.Value ? Convert.ToInt16(dr1["IsConsiderPrimaryManagerRatingInFinalTotal"]) : 0;
                ReviewFormQuestionaire.IsConsiderSecondaryManagerRatingInFinalTotal = dr1["IsConsiderSecondaryManagerRatingInFinalTotal"] != DBNull.Value ? Convert.ToInt16(dr1["IsConsiderSecondaryManagerRatingInFinalTotal"]) : 0;
                // SectionId falls back to 0 here, while GetEmployeeReviewFormWithParticipantRating
                // treats a NULL section as 1.
                ReviewFormQuestionaire.SectionId = dr1["SectionId"] != DBNull.Value ? Convert.ToInt16(dr1["SectionId"]) : 0;
                objPerform_ReviewForm.objPerform_ReviewFormQuestionaireList.Add(ReviewFormQuestionaire);
            }
            int CurrentRowCount = objPerform_ReviewForm.objPerform_ReviewFormQuestionaireList.Count;
            // Padding to 20 entries: a form with 7 questions gets 13 empty entries, and one with
            // 20 or more gets none. The list is never trimmed.
            int ExtraRowCount = 20 - CurrentRowCount;
            if (ExtraRowCount > 0)
            {
                for (int i = 1; i <= ExtraRowCount; i++)
                {
                    // Each padding entry is a fresh object with its ReviewFormQuestionaireId at 0,
                    // so SaveReviewForm can tell it apart from a stored question.
                    Perform_ReviewFormQuestionaire ReviewFormQuestionaire = new Perform_ReviewFormQuestionaire();
                    objPerform_ReviewForm.objPerform_ReviewFormQuestionaireList.Add(ReviewFormQuestionaire);
                }
            }


            return objPerform_ReviewForm;
        }
        /// <summary>
        /// Saves the form and, unless the IsAssignGoalByManager setting is on, its questions. With
        /// the setting on, the name and assignment checks and the question save are all skipped,
        /// and only the form row is written.
        /// </summary>
        public string SaveReviewForm(Perform_ReviewForm objPerform_ReviewForm)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            // Read from Perform_MasterSettings through SettingsDAL. The same flag gates both the
            // checks below and the question loop that runs after the form is written.
            bool IsAssignGoalByManager= objSettingsDAL.GetSettingsScalerBool("Perform_MasterSettings", "IsAssignGoalByManager");
            string query = "";
            if (!IsAssignGoalByManager)
            {
                // The name must be unique among the other forms, because the question save further
                // down finds the form's id by its name.
                query = "Select count(*) from Perform_ReviewForm where ReviewFormName='" + EscapeSqlValue(objPerform_ReviewForm.ReviewFormName) + "' and ReviewFormId<>" + objPerform_ReviewForm.ReviewFormId.ToString();
                if (eTime_ExecuteScalarInt(query) > 0)
                {
                    return "Review Form is already exist.";
                }

                query = "select * from Perform_EmployeesPerformReview where ReviewFormId=" + objPerform_ReviewForm.ReviewFormId.ToString();

                if (eTime_ExecuteScalarInt(query) > 0)
                {
                    return "Review Form is already assigned to employees, you cannot change it.";
                }
            }


            // Id above 0 updates the form in place. Otherwise a new form is inserted and its id is
            // read back afterwards by name.
            if (objPerform_ReviewForm.ReviewFormId > 0)
            {
                // Every field is rewritten on update, including the dates as stored text, so a
                // field the caller left unset overwrites the stored value.
                query = "Update Perform_ReviewForm set ReviewFormName='" + EscapeSqlValue(objPerform_ReviewForm.ReviewFormName) + "',ReviewStructureId='" + objPerform_ReviewForm.ReviewStructureId.ToString() + "',CompanyId='" + objPerform_ReviewForm.CompanyId.ToString() + "',DepartmentId='" + objPerform_ReviewForm.DepartmentId.ToString() + "',CategoryId='" + objPerform_ReviewForm.CategoryId.ToString() + "',LocationId='" + objPerform_ReviewForm.LocationId.ToString() + "',ReviewPeriodBeginMonth='" + objPerform_ReviewForm.ReviewPeriodBeginMonth + "',ReviewPeriodEndMonth='" + objPerform_ReviewForm.ReviewPeriodEndMonth + "',GoalSettingsBeginDate='" + objPerform_ReviewForm.GoalSettingsBeginDate + "',GoalSettingsEndDate='" + objPerform_ReviewForm.GoalSettingsEndDate + "',ApplicableYear='" + objPerform_ReviewForm.ApplicableYear.ToString() + "',SelfAssesmentBeginDate='" + objPerform_ReviewForm.SelfAssesmentBeginDate + "',SelfAssesmentEndDate='" + objPerform_ReviewForm.SelfAssesmentEndDate + "',ManagerAssesmentBeginDate='" + objPerform_ReviewForm.ManagerAssesmentBeginDate + "',ManagerAssesmentEndDate='" + objPerform_ReviewForm.ManagerAssesmentEndDate + "',DefaultCompetencyRepositaryId='" + objPerform_ReviewForm.DefaultCompetencyRepositaryId.ToString() + "',DefaultIsBelongToTotalRating='" + objPerform_ReviewForm.DefaultIsBelongToTotalRating.ToString() + "',SetParametersInQuestion='" + objPerform_ReviewForm.SetParametersInQuestion.ToString() + "',DefaultIsBelongToSelf='" + objPerform_ReviewForm.DefaultIsBelongToSelf.ToString() + "',DefaultIsBelongtoManager='" + objPerform_ReviewForm.DefaultIsBelongtoManager.ToString() + "',DefaultIsBelongToDirectReportee='" + objPerform_ReviewForm.DefaultIsBelongToDirectReportee.ToString() + "',DefaultIsBelongToPeerEmployee='" + objPerform_ReviewForm.DefaultIsBelongToPeerEmployee.ToString() + "',DefaultIsConsiderEmployeeRatingInFinalTotal='" + objPerform_ReviewForm.DefaultIsConsiderEmployeeRatingInFinalTotal.ToString() + "',DefaultIsConsiderDirectReporteeInFinalTotal='" + objPerform_ReviewForm.DefaultIsConsiderDirectReporteeInFinalTotal.ToString() + "',DefaultIsConsiderPeerEmployeeRatingInFinalTotal='" + objPerform_ReviewForm.DefaultIsConsiderPeerEmployeeRatingInFinalTotal.ToString() + "',DefaultIsConsiderPrimaryManagerRatingInFinalTotal='" + objPerform_ReviewForm.DefaultIsConsiderPrimaryManagerRatingInFinalTotal.ToString() + "',DefaultIsConsiderSecondaryManagerRatingInFinalTotal='" + objPerform_ReviewForm.DefaultIsConsiderSecondaryManagerRatingInFinalTotal.ToString() + "',DefaultRatingScaleId='" + objPerform_ReviewForm.DefaultRatingScaleId.ToString() + "',DesignationId='" + objPerform_ReviewForm.DesignationId.ToString() + "' where ReviewFormId=" + objPerform_ReviewForm.ReviewFormId.ToString();
            }
            else
            {
                // The INSERT column list and the VALUES list must stay aligned when either
                // changes, because values are matched to columns by position.
                query = "Insert into Perform_ReviewForm(ReviewFormName,ReviewStructureId,CompanyId,DepartmentId,CategoryId,LocationId,ReviewPeriodBeginMonth,ReviewPeriodEndMonth,GoalSettingsBeginDate,GoalSettingsEndDate,SelfAssesmentBeginDate,SelfAssesmentEndDate,ManagerAssesmentBeginDate,ManagerAssesmentEndDate,DefaultCompetencyRepositaryId,DefaultIsBelongToTotalRating,DefaultIsBelongToSelf,DefaultIsBelongtoManager,DefaultIsConsiderEmployeeRatingInFinalTotal,DefaultIsConsiderPrimaryManagerRatingInFinalTotal,DefaultIsConsiderSecondaryManagerRatingInFinalTotal,DefaultIsConsiderPeerEmployeeRatingInFinalTotal,DefaultRatingScaleId,ApplicableYear, DesignationId,DefaultIsConsiderDirectReporteeInFinalTotal,DefaultIsBelongToDirectReportee,DefaultIsBelongToPeerEmployee,SetParametersInQuestion) values('" + EscapeSqlValue(objPerform_ReviewForm.ReviewFormName) + "','" + objPerform_ReviewForm.ReviewStructureId.ToString() + "','" + objPerform_ReviewForm.CompanyId.ToString() + "','" + objPerform_ReviewForm.DepartmentId.ToString() + "','" + objPerform_ReviewForm.CategoryId.ToString() + "','" + objPerform_ReviewForm.LocationId.ToString() + "','" + objPerform_ReviewForm.ReviewPeriodBeginMonth + "','" + objPerform_ReviewForm.ReviewPeriodEndMonth + "','" + objPerform_ReviewForm.GoalSettingsBeginDate + "','" + objPerform_ReviewForm.GoalSettingsEndDate + "','" + objPerform_ReviewForm.SelfAssesmentBeginDate + "','" + objPerform_ReviewForm.SelfAssesmentEndDate + "','" + objPerform_ReviewForm.ManagerAssesmentBeginDate + "','" + objPerform_ReviewForm.ManagerAssesmentEndDate + "','" + objPerform_ReviewForm.DefaultCompetencyRepositaryId.ToString() + "','" + objPerform_ReviewForm.DefaultIsBelongToTotalRating.ToString() + "','" + objPerform_ReviewForm.DefaultIsBelongToSelf.ToString() + "','" + objPerform_ReviewForm.DefaultIsBelongtoManager.ToString() + "','" + objPerform_ReviewForm.DefaultIsConsiderEmployeeRatingInFinalTotal.ToString() + "','" + objPerform_ReviewForm.DefaultIsConsiderPrimaryManagerRatingInFinalTotal.ToString() + "','" + objPerform_ReviewForm.DefaultIsConsiderSecondaryManagerRatingInFinalTotal.ToString() + "','" + objPerform_ReviewForm.DefaultIsConsiderPeerEmployeeRatingInFinalTotal.ToString() + "','" + objPerform_ReviewForm.DefaultRatingScaleId.ToString() + "','" + objPerform_ReviewForm.ApplicableYear.ToString() + "','" + objPerform_ReviewForm.DesignationId.ToString() + "','" + objPerform_ReviewForm.DefaultIsConsiderDirectReporteeInFinalTotal.ToString() + "','" + objPerform_ReviewForm.DefaultIsBelongToDirectReportee.ToString() + "','" + objPerform_ReviewForm.DefaultIsBelongToPeerEmployee.ToString() + "','" + objPerform_ReviewForm.SetParametersInQuestion.ToString() + "')";

            }
            eTime_ExecuteNonQuery(query);
            
            // A null question list skips the loop, so a caller can save only the form header.
            if (objPerform_ReviewForm.objPerform_ReviewFormQuestionaireList != null && !IsAssignGoalByManager)
            {
                // Reading the id by name covers the insert case, where the object still carries 0.
                // For an update it returns the same id, because the check above keeps names
                // unique.
                query = "Select ReviewFormId from Perform_ReviewForm where ReviewFormName='" + EscapeSqlValue(objPerform_ReviewForm.ReviewFormName) + "'";
                int ReviewFormId = eTime_ExecuteScalarInt(query);
                objPerform_ReviewForm.ReviewFormId = ReviewFormId;
                foreach (Perform_ReviewFormQuestionaire objPerform_ReviewFormQuestionaire in objPerform_ReviewForm.objPerform_ReviewFormQuestionaireList)
                {
                    // A question with blank text counts as removed. An existing row is deleted,
                    // and a blank padding entry (id 0) also goes through the same DELETE.
                    if (!string.IsNullOrWhiteSpace(objPerform_ReviewFormQuestionaire.Question))
                    {
                        decimal PerStarWeightage = 0;
                        // Runs one GetRatingScale query per question to learn that question's star
                        // count.
                        Perform_RatingScale objPerform_RatingScale = GetRatingScale(objPerform_ReviewFormQuestionaire.RatingScaleId.ToString());
                        // PerStarWeightage is the question's weightage spread over its stars.
                        // Weightage 10 on a 5-star scale stores 2. A question whose scale is not
                        // found has TotalStarNumber 0 and stores 0 instead of dividing by zero.
                        PerStarWeightage = objPerform_RatingScale.TotalStarNumber == 0 ? 0 : objPerform_ReviewFormQuestionaire.Weightage / objPerform_RatingScale.TotalStarNumber;
                        // Existing questions (id above 0) are updated in place, so assignment rows
                        // that already point at this ReviewFormQuestionaireId stay linked. New
                        // questions are inserted.
                        if (objPerform_ReviewFormQuestionaire.ReviewFormQuestionaireId > 0)
                        {
                            query = "Update Perform_ReviewFormQuestionaire set ReviewFormId='" + objPerform_ReviewForm.ReviewFormId.ToString() + "',QuestionTitle='" + EscapeSqlValue(objPerform_ReviewFormQuestionaire.QuestionTitle) + "',CompetencyRepositaryId='" + objPerform_ReviewFormQuestionaire.CompetencyRepositaryId.ToString() + "',Question='" + EscapeSqlValue(objPerform_ReviewFormQuestionaire.Question) + "',QuestionDescription='" + EscapeSqlValue(objPerform_ReviewFormQuestionaire.QuestionDescription) + "',IsBelongToTotalRating='" + objPerform_ReviewFormQuestionaire.IsBelongToTotalRating.ToString() + "',Weightage='" + objPerform_ReviewFormQuestionaire.Weightage.ToString() + "',RatingScaleId='" + objPerform_ReviewFormQuestionaire.RatingScaleId.ToString() + "',IsBelongToSelf='" + objPerform_ReviewFormQuestionaire.IsBelongToSelf.ToString() + "',IsBelongtoManager='" + objPerform_ReviewFormQuestionaire.IsBelongtoManager.ToString() + "',PerStarWeightage='" + PerStarWeightage.ToString() + "',IsBelongToDirectReportee='" + objPerform_ReviewFormQuestionaire.IsBelongToDirectReportee.ToString() + "',IsBelongToPeerEmployee='" + objPerform_ReviewFormQuestionaire.IsBelongToPeerEmployee.ToString() + "',IsConsiderDirectReporteeRatingInFinalTotal='" + objPerform_ReviewFormQuestionaire.IsConsiderDirectReporteeRatingInFinalTotal.ToString() + "',IsConsiderPeerEmployeeRatingInFinalTotal='" + objPerform_ReviewFormQuestionaire.IsConsiderPeerEmployeeRatingInFinalTotal.ToString() + "',IsConsiderEmployeeRatingInFinalTotal='" + objPerform_ReviewFormQuestionaire.IsConsiderEmployeeRatingInFinalTotal.ToString() + "',IsConsiderPrimaryManagerRatingInFinalTotal='" + objPerform_ReviewFormQuestionaire.IsConsiderPrimaryManagerRatingInFinalTotal.ToString() + "',IsConsiderSecondaryManagerRatingInFinalTotal='" + objPerform_ReviewFormQuestionaire.IsConsiderSecondaryManagerRatingInFinalTotal.ToString() + "',SectionId='" + objPerform_ReviewFormQuestionaire.SectionId.ToString() + "' where ReviewFormQuestionaireId=" + objPerform_ReviewFormQuestionaire.ReviewFormQuestionaireId.ToString();
                        }
                        else
                        {
                            // New questions take the form id read back above, so questions added
                            // to a newly inserted form are linked to it rather than to id 0.
                            query = "Insert into Perform_ReviewFormQuestionaire(ReviewFormId,QuestionTitle,CompetencyRepositaryId,Question,QuestionDescription,IsBelongToTotalRating, Weightage,RatingScaleId,IsBelongToSelf,IsBelongtoManager,PerStarWeightage,IsBelongToDirectReportee,IsBelongToPeerEmployee,IsConsiderEmployeeRatingInFinalTotal,IsConsiderPrimaryManagerRatingInFinalTotal,IsConsiderSecondaryManagerRatingInFinalTotal,IsConsiderPeerEmployeeRatingInFinalTotal,IsConsiderDirectReporteeRatingInFinalTotal,SectionId) values('" + objPerform_ReviewForm.ReviewFormId.ToString() + "','" + EscapeSqlValue(objPerform_ReviewFormQuestionaire.QuestionTitle) + "','" + objPerform_ReviewFormQuestionaire.CompetencyRepositaryId.ToString() + "','" + EscapeSqlValue(objPerform_ReviewFormQuestionaire.Question) + "','" + EscapeSqlValue(objPerform_ReviewFormQuestionaire.QuestionDescription) + "','" + objPerform_ReviewFormQuestionaire.IsBelongToTotalRating.ToString() + "','" + objPerform_ReviewFormQuestionaire.Weightage.ToString() + "','" + objPerform_ReviewFormQuestionaire.RatingScaleId.ToString() + "','" + objPerform_ReviewFormQuestionaire.IsBelongToSelf.ToString() + "','" + objPerform_ReviewFormQuestionaire.IsBelongtoManager.ToString() + "','" + PerStarWeightage.ToString() + "','" + objPerform_ReviewFormQuestionaire.IsBelongToDirectReportee.ToString() + "','" + objPerform_ReviewFormQuestionaire.IsBelongToPeerEmployee.ToString() + "','" + objPerform_ReviewFormQuestionaire.IsConsiderEmployeeRatingInFinalTotal.ToString() + "','" + objPerform_ReviewFormQuestionaire.IsConsiderPrimaryManagerRatingInFinalTotal.ToString() + "','" + objPerform_ReviewFormQuestionaire.IsConsiderSecondaryManagerRatingInFinalTotal.ToString() + "','" + objPerform_ReviewFormQuestionaire.IsConsiderPeerEmployeeRatingInFinalTotal.ToString() + "','" + objPerform_ReviewFormQuestionaire.IsConsiderDirectReporteeRatingInFinalTotal.ToString() + "','" + objPerform_ReviewFormQuestionaire.SectionId.ToString() + "')";
                        }
                        eTime_ExecuteNonQuery(query);
                    }
                    else
                    {
                        // Removes the row with this question id. Assignment rows that already
                        // reference the question stay in Perform_EmployeesPerformReview.
                        query = "Delete from Perform_ReviewFormQuestionaire  where ReviewFormQuestionaireId=" + objPerform_ReviewFormQuestionaire.ReviewFormQuestionaireId.ToString();
                        eTime_ExecuteNonQuery(query);
                    }
                }
            }
            // The success text is returned even when only the header was written.
            return "ReviewForm Saved Successfully.";
        }
        /// <summary>
        /// Removes the form, its questions and every assignment row for it, including ratings
        /// already given. No usage check is made before deleting.
        /// </summary>
        public string DeleteReviewForm(string ReviewFormId)
        {
            string query = "Delete from Perform_ReviewForm where ReviewFormId=" + ReviewFormId;
            eTime_ExecuteNonQuery(query);

            query = "Delete from Perform_ReviewFormQuestionaire where ReviewFormId=" + ReviewFormId;
            eTime_ExecuteNonQuery(query);
            query = "Delete from Perform_EmployeesPerformReview where ReviewFormId=" + ReviewFormId;
            eTime_ExecuteNonQuery(query);

            return "Review Form deleted successfully.";
        }
        /// <summary>
        /// Removes all rows of this form where the employee is the one reviewed, whatever the rater
        /// type. Rows in which the employee rated someone else stay.
        /// </summary>
        public string DeleteEmployeeReviewForm(string ReviewFormId,string EmployeeId)
        {
            string query = "Delete from Perform_EmployeesPerformReview where ReviewFormId=" + ReviewFormId + " and MainEmployeeId=" + EmployeeId;
            eTime_ExecuteNonQuery(query);
            return "Review Form deleted successfully.";
        }
        public List<EmployeesPerformenceReviewForm> EmployeeReviewFormList(string AttendanceMonth,int ReviewFormId)
        {
            List<EmployeesPerformenceReviewForm> Listtabs = new List<EmployeesPerformenceReviewForm>();
            // The left joins give the manager and the rating employee. The ManagerId column comes
            // from the joined Employees row, so it is NULL where the stored ManagerId is 0, as on
            // Self and peer rows.
            string query = "SELECT        Perform_EmployeesPerformReview.MainEmployeeId,Perform_EmployeesPerformReview.LastUpdatedon,Perform_ReviewForm.ReviewFormId, Perform_ReviewForm.ReviewFormName, Perform_ReviewStructure.ReviewStructureId, Perform_ReviewStructure.ReviewStructureName,Employees_1.EmployeeId,Employees_1.Gender,Employees_1.EmployeeCode, Employees_1.EmployeeName, Employees.EmployeeId AS ManagerId, Employees.EmployeeName AS ManagerName, Employees.EmployeeCode AS ManagerCode,ReviewPeroidFromDate,ReviewPeroidToDate,ParticipantType FROM   Perform_EmployeesPerformReview INNER JOIN Perform_ReviewForm ON Perform_EmployeesPerformReview.ReviewFormId = Perform_ReviewForm.ReviewFormId INNER JOIN Perform_ReviewStructure ON Perform_ReviewForm.ReviewStructureId = Perform_ReviewStructure.ReviewStructureId LEFT OUTER JOIN  Employees ON Perform_EmployeesPerformReview.ManagerId = Employees.EmployeeId LEFT OUTER JOIN  Employees AS Employees_1 ON Perform_EmployeesPerformReview.EmployeeId = Employees_1.EmployeeId where @p0 between ReviewPeroidFromDate and ReviewPeroidToDate and Perform_ReviewForm.ReviewFormId="+ReviewFormId.ToString();
            DataTable dt = eTime_ReturnDataTableWithParameters(query, "", AttendanceMonth);
            // Only rows whose type is not DirectReportee decide which employees are listed.
            // Someone who appears only as a manager reviewed by reportees gets no entry.
            DataRow[] drr = dt.Select("ParticipantType<>'DirectReportee'");

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();

            // CopyToDataTable throws InvalidOperationException on an empty row array. That is why
            // each use of it in this class sits behind a Length check.
            if (drr.Length > 0)
            {
                // DefaultView.ToTable(true, column) keeps one row per distinct value, giving one
                // pass per reviewed employee.
                DataTable dtemp = drr.CopyToDataTable().DefaultView.ToTable(true, "MainEmployeeId");
                foreach (DataRow dr1 in dtemp.Rows)
                {
                    EmployeesPerformenceReviewForm EmployeesPerformenceReviewForm = new EmployeesPerformenceReviewForm();
                    int MainEmployeeId = Convert.ToInt32(dr1["MainEmployeeId"]);
                    // Code, name and gender come from EmployeeDAL, one lookup per listed employee,
                    // not from the joined columns of the query.
                    Staff objStaff = objEmployeeDAL.GetEmployeeDetails(MainEmployeeId);
                    // drstaff holds all rows for the employee, DirectReportee rows included. The
                    // form and structure names are taken from the first of them.
                    DataRow[] drstaff = dt.Select("MainEmployeeId=" + MainEmployeeId.ToString());
                    if (drstaff.Length > 0)
                    {
                        string EmployeeCode = objStaff.StaffCode;
                        string EmployeeName = objStaff.StaffName;
                        string Gender=objStaff.Gender;
                        string ReviewFormName = drstaff[0]["ReviewFormName"].ToString();
                        string ReviewStructureName = drstaff[0]["ReviewStructureName"].ToString();
                        string ReviewStructureId = Convert.ToInt32(drstaff[0]["ReviewStructureId"]).ToString();
                        string PrimaryManager = "";
                        string SecondaryManager = "";
                        string OtherManager = "";
                        string DirectReportees = "";
                        string PeerEmployees = "";
                        string primaryManagerIds = "";
                        string SecondaryManagerIds = "";
                        string OtherManagerIds = "";
                        string DirectReporteeIds = "";
                        string PeerEmployeeIds = "";

                       
                        // One filter per rater type. These arrays drive both the done flags and
                        // the name lists below.
                        DataRow[] drstaff1 = dt.Select("MainEmployeeId=" + MainEmployeeId.ToString() + " AND  ParticipantType='Self'");
                        DataRow[] drstaff2 = dt.Select("MainEmployeeId=" + MainEmployeeId.ToString() + " AND  ParticipantType='DirectReportee'");
                        DataRow[] drstaff3 = dt.Select("MainEmployeeId=" + MainEmployeeId.ToString() + " AND  ParticipantType='PeerEmployee'");
                        DataRow[] drstaff4 = dt.Select("MainEmployeeId=" + MainEmployeeId.ToString() + " AND  ParticipantType='PrimaryManager'");
                        DataRow[] drstaff5 = dt.Select("MainEmployeeId=" + MainEmployeeId.ToString() + " AND  ParticipantType='SecondaryManager'");
                        DataRow[] drstaff6 = dt.Select("MainEmployeeId=" + MainEmployeeId.ToString() + " AND  ParticipantType='OtherManager'");
                        // A type counts as done when the first row returned for it has
                        // LastUpdatedon set. Other rows of the same type are not checked, so with
                        // several raters of one type the flag reflects only one of them.
                        if (drstaff1.Length > 0)
                        {
                            if (drstaff1[0]["LastUpdatedon"] != System.DBNull.Value)
                            {
                                EmployeesPerformenceReviewForm.IsSelfReviewDone = true;
                            }
                        }
                        if (drstaff2.Length > 0)
                        {
                            if (drstaff2[0]["LastUpdatedon"] != System.DBNull.Value)
                            {
                                EmployeesPerformenceReviewForm.IsDirectReporteeReviewDone = true;
                            }
                        }
                        if (drstaff3.Length > 0)
                        {
                            if (drstaff3[0]["LastUpdatedon"] != System.DBNull.Value)
                            {
                                EmployeesPerformenceReviewForm.IsPeerEmployeeReviewDone = true;
                            }
                        }
                        if (drstaff4.Length > 0)
                        {
                            if (drstaff4[0]["LastUpdatedon"] != System.DBNull.Value)
                            {
                                EmployeesPerformenceReviewForm.IsPrimaryManagerReviewDone = true;
                            }
                        }
                        if (drstaff5.Length > 0)
                        {
                            if (drstaff5[0]["LastUpdatedon"] != System.DBNull.Value)
                            {
                                EmployeesPerformenceReviewForm.IsSecondaryManagerReviewDone = true;
                            }
                        }
                        if (drstaff6.Length > 0)
                        {
                            if (drstaff6[0]["LastUpdatedon"] != System.DBNull.Value)
                            {
                                EmployeesPerformenceReviewForm.IsOtherManagerReviewDone = true;
                            }
                        }
                        if (drstaff4.Length > 0)
                        { 
                            // Distinct ManagerId values give one name per manager, even though
                            // each manager has one row per question.
                            DataTable dt1 = drstaff4.CopyToDataTable().DefaultView.ToTable(true,"ManagerId");

                            foreach (DataRow dr2 in dt1.Rows)
                            {
                                // Re-selects from the full table to get the code and name of this
                                // manager. Any matching row serves, since they all join to the
                                // same Employees row.
                                DataRow[] drstaff2a = dt.Select("MainEmployeeId=" + MainEmployeeId.ToString() + " and ManagerId=" + dr2["ManagerId"].ToString() + " AND  ParticipantType='PrimaryManager'");
                                string ManagerCode = drstaff2a[0]["ManagerCode"].ToString();
                                string ManagerName = drstaff2a[0]["ManagerName"].ToString();
                                string ManagerId = drstaff2a[0]["ManagerId"].ToString();
                                // Each rater adds Name(Code) and a trailing comma: managers A with
                                // code 7 and B with code 9 give "A(7),B(9)," with ids "12,15," for
                                // ids 12 and 15.
                                string NameWithCode = ManagerName + "(" + ManagerCode + ")";
                                PrimaryManager += NameWithCode + ",";
                                primaryManagerIds += ManagerId + ",";
                            }

                        }
                        if (drstaff5.Length > 0)
                        {
                            DataTable dt1 = drstaff5.CopyToDataTable().DefaultView.ToTable(true, "ManagerId");

                            foreach (DataRow dr2 in dt1.Rows)
                            {
                                DataRow[] drstaff2a = dt.Select("MainEmployeeId=" + MainEmployeeId.ToString() + " and ManagerId=" + dr2["ManagerId"].ToString() + " AND  ParticipantType='SecondaryManager'");
                                string ManagerCode = drstaff2a[0]["ManagerCode"].ToString();
                                string ManagerName = drstaff2a[0]["ManagerName"].ToString();
                                string ManagerId = drstaff2a[0]["ManagerId"].ToString();
                                string NameWithCode = ManagerName + "(" + ManagerCode + ")";
                                SecondaryManager += NameWithCode + ",";
                                SecondaryManagerIds += ManagerId + ",";
                            }

                        }
                        if (drstaff6.Length > 0)
                        {
                            DataTable dt1 = drstaff6.CopyToDataTable().DefaultView.ToTable(true, "ManagerId");

                            foreach (DataRow dr2 in dt1.Rows)
                            {
                                DataRow[] drstaff2a = dt.Select("MainEmployeeId=" + MainEmployeeId.ToString() + " and ManagerId=" + dr2["ManagerId"].ToString() + " AND  ParticipantType='OtherManager'");
                                string ManagerCode = drstaff2a[0]["ManagerCode"].ToString();
                                string ManagerName = drstaff2a[0]["ManagerName"].ToString();
                                string ManagerId = drstaff2a[0]["ManagerId"].ToString();
                                string NameWithCode = ManagerName + "(" + ManagerCode + ")";
                                OtherManager += NameWithCode + ",";
                                OtherManagerIds += ManagerId + ",";
                            }

                        }
                        if (drstaff2.Length > 0)
                        {
                            // For reportees and peers the rater is EmployeeId, not ManagerId, so
                            // the names come from the EmployeeCode and EmployeeName columns.
                            DataTable dt1 = drstaff2.CopyToDataTable().DefaultView.ToTable(true, "EmployeeId");

                            foreach (DataRow dr2 in dt1.Rows)
                            {
                                DataRow[] drstaff2a = dt.Select("MainEmployeeId=" + MainEmployeeId.ToString() + " and EmployeeId=" + dr2["EmployeeId"].ToString() + " AND  ParticipantType='DirectReportee'");
                                string ManagerCode = drstaff2a[0]["EmployeeCode"].ToString();
                                string ManagerName = drstaff2a[0]["EmployeeName"].ToString();
                                string ManagerId = drstaff2a[0]["EmployeeId"].ToString();
                                string NameWithCode = ManagerName + "(" + ManagerCode + ")";
                                DirectReportees += NameWithCode + ",";
                                DirectReporteeIds += ManagerId + ",";
                            }

                        }
                        if (drstaff3.Length > 0)
                        {
                            DataTable dt1 = drstaff3.CopyToDataTable().DefaultView.ToTable(true, "EmployeeId");

                            foreach (DataRow dr2 in dt1.Rows)
                            {
                                DataRow[] drstaff2a = dt.Select("MainEmployeeId=" + MainEmployeeId.ToString() + " and EmployeeId=" + dr2["EmployeeId"].ToString() + " AND  ParticipantType='PeerEmployee'");
                                string ManagerCode = drstaff2a[0]["EmployeeCode"].ToString();
                                string ManagerName = drstaff2a[0]["EmployeeName"].ToString();
                                string ManagerId = drstaff2a[0]["EmployeeId"].ToString();
                                string NameWithCode = ManagerName + "(" + ManagerCode + ")";
                                PeerEmployees += NameWithCode + ",";
                                PeerEmployeeIds += ManagerId + ",";
                            }

                        }

                        // The employee fields come from the EmployeeDAL lookup, and the rater
                        // lists are the comma-terminated strings built above.
                        EmployeesPerformenceReviewForm.EmployeeCode = EmployeeCode;
                        EmployeesPerformenceReviewForm.EmployeeName = EmployeeName;
                        EmployeesPerformenceReviewForm.Gender = Gender;
                        EmployeesPerformenceReviewForm.PrimaryManager = PrimaryManager;
                        EmployeesPerformenceReviewForm.SecondaryManager = SecondaryManager;
                        EmployeesPerformenceReviewForm.DirectReportees = DirectReportees;
                        EmployeesPerformenceReviewForm.PeerEmployees = PeerEmployees;
                       
                        // The reportee and peer id lists are passed on with their trailing comma.
                        EmployeesPerformenceReviewForm.DirectReporteesIds = DirectReporteeIds;
                        EmployeesPerformenceReviewForm.PeerEmployeesIds = PeerEmployeeIds;

                       
                        EmployeesPerformenceReviewForm.ReviewFormName = ReviewFormName;
                        EmployeesPerformenceReviewForm.ReviewStructureName = ReviewStructureName;
                        EmployeesPerformenceReviewForm.EmployeeId = MainEmployeeId;
                        // ReviewFormId is the method's argument. The query already restricts rows
                        // to that form, so it matches every row used.
                        EmployeesPerformenceReviewForm.ReviewFormId = ReviewFormId; 
                        EmployeesPerformenceReviewForm.ReviewStructureId = Convert.ToInt32(ReviewStructureId); 
                        Listtabs.Add(EmployeesPerformenceReviewForm);

                    }
                }
            }
          
            return Listtabs;
        }

        /// <summary>
        /// Returns the distinct competencies covered by an employee's review rows in the cycle that
        /// contains ReviewPeroidFromDate. The filter is on EmployeeId, which is the rater column
        /// for reportee and peer rows.
        /// </summary>
        public DataTable GetEmployeeReviewFormCompetencyRepository(string EmployeeId, string ReviewFormId,string ReviewPeroidFromDate)
        {
 string query = "SELECT        distinct Perform_CompetencyRepositary.CompetencyName, Perform_CompetencyRepositary.CompetencyRepositaryId  FROM            Perform_EmployeesPerformReview INNER JOIN  Perform_ReviewFormQuestionaire ON Perform_EmployeesPerformReview.ReviewFormQuestionaireId = Perform_ReviewFormQuestionaire.ReviewFormQuestionaireId INNER JOIN  Perform_CompetencyRepositary ON Perform_ReviewFormQuestionaire.CompetencyRepositaryId = Perform_CompetencyRepositary.CompetencyRepositaryId  where Perform_EmployeesPerformReview.EmployeeId=" + EmployeeId + " and Perform_EmployeesPerformReview.ReviewFormId=" + ReviewFormId + " and '"+ReviewPeroidFromDate+"' between  Perform_EmployeesPerformReview.ReviewPeroidFromDate and  Perform_EmployeesPerformReview.ReviewPeroidToDate";
            return eTime_ReturnDataTable(query);
        }
        /// <summary>
        /// Returns CSV text: a header with one column per competency, then for each employee one
        /// line per rater type with the average rating per competency, then an AvrageRating line.
        /// Employees are matched on the EmployeeId column, and EmployeeIds is placed inside IN
        /// (...) as a comma-separated list.
        /// </summary>
        public string GetEmployeeReviewFormWithCompetency_StringBuilder(string EmployeeIds, string ReviewFormId, string ReviewPeroidFromDate)
        {
            string query = "SELECT        Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Perform_EmployeesPerformReview.ParticipantType, Perform_ReviewForm.ReviewFormName, Perform_CompetencyRepositary.CompetencyRepositaryId, Perform_CompetencyRepositary.CompetencyName, Perform_EmployeesPerformReview.GivenRating, Perform_EmployeesPerformReview.ManagerId,  Perform_EmployeesPerformReview.ReviewPeroidFromDate, Perform_EmployeesPerformReview.ReviewPeroidToDate  FROM            Perform_EmployeesPerformReview INNER JOIN  Employees ON Perform_EmployeesPerformReview.EmployeeId = Employees.EmployeeId INNER JOIN  Perform_ReviewFormQuestionaire ON Perform_EmployeesPerformReview.ReviewFormQuestionaireId = Perform_ReviewFormQuestionaire.ReviewFormQuestionaireId INNER JOIN  Perform_ReviewForm ON Perform_ReviewFormQuestionaire.ReviewFormId = Perform_ReviewForm.ReviewFormId INNER JOIN   Perform_CompetencyRepositary ON Perform_ReviewFormQuestionaire.CompetencyRepositaryId = Perform_CompetencyRepositary.CompetencyRepositaryId where Employees.EmployeeId in (" + EmployeeIds + ") and Perform_EmployeesPerformReview.ReviewFormId=" + ReviewFormId + " and '" + ReviewPeroidFromDate + "' between  Perform_EmployeesPerformReview.ReviewPeroidFromDate and  Perform_EmployeesPerformReview.ReviewPeroidToDate";

            // The inner joins keep only rows whose employee, question, form and competency all
            // exist.
            DataTable dtOriginal = eTime_ReturnDataTable(query);
            // The distinct tables fix the row and column order: employees, competencies and rater
            // types appear in the order in which they first occur in the query result.
            DataTable dtEmployeeCode = dtOriginal.DefaultView.ToTable(true, "EmployeeId");
            DataTable dtCompetencyRepositaryId = dtOriginal.DefaultView.ToTable(true, "CompetencyRepositaryId");
            DataTable dtCompetencyName = dtOriginal.DefaultView.ToTable(true, "CompetencyName");
            DataTable dtParticipantType = dtOriginal.DefaultView.ToTable(true, "ParticipantType");
            StringBuilder csv = new StringBuilder();
            string hader = "";
            // Every line, including the header, ends with a trailing comma.
            hader = "EmployeeCode,EmployeeName,ParticipantType,";
            foreach (DataRow dr in dtCompetencyName.Rows)
            {
                hader += dr["CompetencyName"].ToString() + ",";
            }
            csv.AppendLine(hader);
            foreach (DataRow dr in dtEmployeeCode.Rows)
            {
                string strLine = "";
                string EmployeeId = dr["EmployeeId"].ToString();
                // Code and name are taken from the first row of this employee in the result.
                string EmployeeCode = dtOriginal.Select("EmployeeId=" + EmployeeId)[0]["EmployeeCode"].ToString();
                string EmployeeName = dtOriginal.Select("EmployeeId=" + EmployeeId)[0]["EmployeeName"].ToString();
                // Every rater type seen for any listed employee gets a line for each employee, so
                // an employee with no rows of some type gets a line of zeros.
                foreach (DataRow dr1 in dtParticipantType.Rows)
                {

                    string ParticipantType = dr1["ParticipantType"].ToString();
                    strLine = EmployeeCode + "," + EmployeeName + "," + ParticipantType + ",";
                    foreach (DataRow dr2 in dtCompetencyRepositaryId.Rows)
                    {
                        string CompetencyRepositaryId = dr2["CompetencyRepositaryId"].ToString();


                        // Selects the rows of one employee, one competency and one rater type.
                        // Their count is the divisor of the average below.
                        DataRow[] competencyrow = dtOriginal.Select("EmployeeId=" + EmployeeId + " and CompetencyRepositaryId=" + CompetencyRepositaryId + " and ParticipantType='" + ParticipantType + "'");
                 
                        decimal GivenRating = 0;
                        foreach (DataRow drr in competencyrow)
                        {
                            GivenRating += drr["GivenRating"] == DBNull.Value ? 0 : Convert.ToDecimal(drr["GivenRating"]);
                        }
                       
                            // Averages over the rows found. Ratings 4, 5 and NULL across three
                            // rows give (4+5+0)/3 = 3.00. No rows gives 0 instead of dividing by
                            // zero.
                            decimal AverageGivenRating = competencyrow.Length == 0 ? 0 : Math.Round( GivenRating / competencyrow.Length, 2);

                        strLine = strLine + AverageGivenRating.ToString() + ",";
                    }
                    csv.AppendLine(strLine);
                }
                // The summary line for the employee, using the label AvrageRating.
                strLine = EmployeeCode + "," + EmployeeName + ",AvrageRating,";
              
                foreach (DataRow dr2 in dtCompetencyRepositaryId.Rows)
                {
                    string CompetencyRepositaryId = dr2["CompetencyRepositaryId"].ToString();
                    // This line mixes all rater types for the competency.
                    DataRow[] competencyrow = dtOriginal.Select("EmployeeId=" + EmployeeId + " and CompetencyRepositaryId=" + CompetencyRepositaryId);
                    int TotalManager = 0;
                    if (competencyrow.Length > 0)
                    {
                        // The divisor is the number of distinct ManagerId values among those rows,
                        // not the row count. Ratings 4, 5 and 3 with ManagerId 0, 7 and 7 give 12
                        // / 2 = 6.00.
                        TotalManager = competencyrow.CopyToDataTable().DefaultView.ToTable(true, "ManagerId").Rows.Count;
                    }

                    decimal GivenRating = 0;
                    foreach (DataRow drr in competencyrow)
                    {
                        GivenRating += drr["GivenRating"] == DBNull.Value ? 0 : Convert.ToDecimal(drr["GivenRating"]);
                    }
                    {
                        decimal AverageGivenRating = TotalManager == 0 ? 0 : Math.Round(GivenRating / TotalManager, 2);
                    
                    strLine = strLine + AverageGivenRating.ToString() + ",";
                    }
                }
                csv.AppendLine(strLine);
            }
            // The whole CSV is returned as one string, with each line ended by
            // StringBuilder.AppendLine.
            return csv.ToString();
        }
        /// <summary>
        /// Builds the report table for the review screen. For each reviewed employee it adds one
        /// row per rater, with the summed rating per competency and a total, then an AvrageRating
        /// row carrying the blended score, the matching band and its increment percentage from
        /// Perform_MarkingRating.
        /// </summary>
        public DataTable GetEmployeeReviewFormWithCompetency(string ReviewFormId, string EmployeeIds, string ReviewPeroidFromDate)
        {
            // Takes the text before the first '-' as the year: "2024-04-01" gives "2024".
            // ReviewPeroidFromDate must therefore start with a four-digit year. The same year
            // selects the rating bands by AttendanceYear.
            string FinancialYear = ReviewPeroidFromDate.Split('-')[0];
            DataTable dtret = new DataTable();
            string query = "SELECT        Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Gender, Perform_EmployeesPerformReview.ParticipantType, Perform_ReviewForm.ReviewFormName, Perform_CompetencyRepositary.CompetencyRepositaryId, Perform_CompetencyRepositary.CompetencyName, Perform_EmployeesPerformReview.GivenRating, Perform_EmployeesPerformReview.ManagerId,  Perform_EmployeesPerformReview.LastUpdatedOn,Perform_EmployeesPerformReview.MainEmployeeId,Perform_EmployeesPerformReview.ReviewPeroidFromDate, Perform_EmployeesPerformReview.ReviewPeroidToDate  FROM            Perform_EmployeesPerformReview INNER JOIN  Employees ON Perform_EmployeesPerformReview.EmployeeId = Employees.EmployeeId INNER JOIN  Perform_ReviewFormQuestionaire ON Perform_EmployeesPerformReview.ReviewFormQuestionaireId = Perform_ReviewFormQuestionaire.ReviewFormQuestionaireId INNER JOIN  Perform_ReviewForm ON Perform_ReviewFormQuestionaire.ReviewFormId = Perform_ReviewForm.ReviewFormId INNER JOIN   Perform_CompetencyRepositary ON Perform_ReviewFormQuestionaire.CompetencyRepositaryId = Perform_CompetencyRepositary.CompetencyRepositaryId ";
            // A ReviewFormId of "0" widens the report to every form whose ApplicableYear equals
            // that year, ignoring the cycle date. Any other id keeps only that form's cycle
            // containing ReviewPeroidFromDate.
            if (ReviewFormId != "0")
            {
                query += " where   '" + ReviewPeroidFromDate + "' between  Perform_EmployeesPerformReview.ReviewPeroidFromDate and Perform_EmployeesPerformReview.ReviewPeroidToDate and Perform_EmployeesPerformReview.ReviewFormId=" + ReviewFormId;
            }
            else
            {
                query += " where  ApplicableYear=" + FinancialYear;
            }
            // The employee filter is appended with "and", which works because both branches above
            // already opened a WHERE clause. Blank EmployeeIds means all employees, matched on
            // MainEmployeeId.
            if (!string.IsNullOrWhiteSpace(EmployeeIds))
            {
                query += " and Perform_EmployeesPerformReview.MainEmployeeId in (" + EmployeeIds + ")";
            }
            DataTable dtOriginal = eTime_ReturnDataTable(query);

            DataRow[] drlastUpdated = dtOriginal.Select("LastUpdatedOn is not null");
            // totalMonth counts the distinct cycle start dates among rows that have been updated.
            // It starts at 1, so the final division never divides by zero. Ratings saved in the
            // April, May and June cycles give 3. Nothing saved yet keeps 1.
            int totalMonth = 1;
            if (drlastUpdated.Length > 0)
            {
            totalMonth = drlastUpdated.CopyToDataTable().DefaultView.ToTable(true, "ReviewPeroidFromDate").Rows.Count;
            }
            // Distinct MainEmployeeId values give one block of rows per reviewed employee, and the
            // distinct competency names become columns.
            DataTable dtMainEmployeeId = dtOriginal.DefaultView.ToTable(true, "MainEmployeeId");
            DataTable dtCompetencyRepositaryId = dtOriginal.DefaultView.ToTable(true, "CompetencyRepositaryId");
            DataTable dtCompetencyName = dtOriginal.DefaultView.ToTable(true, "CompetencyName");
            DataTable dtParticipantType = dtOriginal.DefaultView.ToTable(true, "ParticipantType");
            query = "select * from Perform_MarkingRating where AttendanceYear="+FinancialYear;
            DataGridDAL objDataGridDAL = new DataGridDAL();
            DataTable dtRating = objDataGridDAL.getDataGridRecordsWithSQL(query);
            // The fixed columns come first, then one column per competency, then the total, the
            // band code and the increment.
            dtret.Columns.Add("EmployeePhotoUrl", typeof(string));
            dtret.Columns.Add("EmployeeCode", typeof(string));
            dtret.Columns.Add("EmployeeName", typeof(string));
            dtret.Columns.Add("Gender", typeof(string));
            dtret.Columns.Add("ParticipantType", typeof(string));
            dtret.Columns.Add("ParticipantName", typeof(string));
            foreach (DataRow dr in dtCompetencyName.Rows)
            {
                // Spaces are removed from competency names to form the column names, and the same
                // Replace is used whenever a cell is written. Two names that differ only by spaces
                // would collide and make Columns.Add throw DuplicateNameException.
                dtret.Columns.Add(dr["CompetencyName"].ToString().Replace(" ", ""), typeof(string));
            }
            dtret.Columns.Add("TotalCompetencyRating", typeof(string));
            dtret.Columns.Add("RatingCode", typeof(string));
            dtret.Columns.Add("IncrementPercentage", typeof(decimal));
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            foreach (DataRow dr in dtMainEmployeeId.Rows)
            {
                string MainEmployeeId = dr["MainEmployeeId"].ToString();
                // The reviewed employee's details are fetched once and copied into each of that
                // employee's rows.
                Staff objStaff = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt64(MainEmployeeId));
                // Per-employee rater counts and rating sums. They are reset for each reviewed
                // employee and feed its AvrageRating row. A count is the number of distinct raters
                // of that type who gave at least one rating above 0.
                int Self = 0;
                int DirectReportee = 0;
                int PrimaryManager = 0;
                int SecondaryManager = 0;
                int OtherManager = 0;
                decimal SelfTotalCompetency = 0;
                decimal DirectReporteeTotalCompetency = 0;
                decimal PrimaryManagerTotalCompetency = 0;
                decimal SecondaryManagerTotalCompetency = 0;
                decimal OtherManagerTotalCompetency = 0;
                // Each rater type runs the same steps: count the raters who gave a positive
                // rating, then add one output row per distinct rater with the summed rating per
                // competency.
                foreach (DataRow dr1 in dtParticipantType.Rows)
                {
                    string ParticipantType = dr1["ParticipantType"].ToString();
                    decimal TotalCompetency = 0;
                    #region Participant Type DirectReportee
                    if (ParticipantType == "DirectReportee")
                    {
                        DataRow[] drs = dtOriginal.Select("MainEmployeeId=" + MainEmployeeId + " and ParticipantType='" + ParticipantType + "'");
                        // GivenRating>0 leaves out NULL and zero ratings, so raters who have not
                        // rated anything do not enter the divisor.
                        DataRow[] drsgiven = dtOriginal.Select("MainEmployeeId=" + MainEmployeeId + " and ParticipantType='" + ParticipantType + "' and GivenRating>0");

                        if (drsgiven.Length > 0)
                        {
                            DirectReportee = drsgiven.CopyToDataTable().DefaultView.ToTable(true, "EmployeeId").Rows.Count;
                        }
                        // drs is never null, because DataTable.Select returns an empty array when
                        // nothing matches. The Length check is what keeps CopyToDataTable from
                        // throwing.
                        if (drs != null)
                        {
                            if (drs.Length > 0)
                            {
                                DataTable dtemp = drs.CopyToDataTable().DefaultView.ToTable(true, "EmployeeId");
                                foreach (DataRow drEmployeeId in dtemp.Rows)
                                {
                                    string EmployeeId = drEmployeeId["EmployeeId"].ToString();
                                    // The rater's code and name are fetched with one EmployeeDAL
                                    // lookup per rater and shown as Name(Code).
                                    Staff objStaffnew = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt64(EmployeeId));
                                    string EmployeeName = objStaffnew.StaffName + "(" + objStaffnew.StaffCode + ")";
                                    DataRow dr2 = dtret.NewRow();
                                    // The employee columns always describe the reviewed employee
                                    // from objStaff. Only ParticipantName identifies the rater.
                                    string EmployeeCode = objStaff.StaffCode;
                                    string StaffName = objStaff.StaffName;
                                    string Gender = objStaff.Gender;
                                    dr2["EmployeeCode"] = EmployeeCode;
                                    dr2["EmployeeName"] = StaffName;
                                    dr2["Gender"] = Gender;
                                    dr2["ParticipantType"] = ParticipantType;
                                    dr2["ParticipantName"] = EmployeeName;
                                    // Reset for each rater so that TotalCompetencyRating covers
                                    // this one rater only.
                                    TotalCompetency = 0;
                                    foreach (DataRow dr3 in dtCompetencyRepositaryId.Rows)
                                    {
                                        string CompetencyRepositaryId = dr3["CompetencyRepositaryId"].ToString();
                                        // Selects the rows of one rater, one reviewed employee,
                                        // one competency and this rater type. A competency the
                                        // rater has no questions for leaves its cell empty.
                                        DataRow[] competencyrow = dtOriginal.Select("EmployeeId=" + EmployeeId + " and MainEmployeeId=" + MainEmployeeId + " and CompetencyRepositaryId=" + CompetencyRepositaryId + " and ParticipantType='" + ParticipantType + "'");
                                        if (competencyrow.Length > 0)
                                        {
                                            decimal GlobalGivenRating = 0;
                                            foreach (DataRow drr in competencyrow)
                                            {
                                                GlobalGivenRating += drr["GivenRating"] == DBNull.Value ? 0 : Convert.ToDecimal(drr["GivenRating"]);
                                            }
                                            // The competency sum is added to this row's total and
                                            // to the rater-type total used for the average.
                                            // Ratings 3 and 4 on two questions of one competency
                                            // give a cell value of 7.
                                            TotalCompetency += (GlobalGivenRating);
                                            DirectReporteeTotalCompetency += GlobalGivenRating;
                                            dr2[competencyrow[0]["CompetencyName"].ToString().Replace(" ", "")] = GlobalGivenRating;

                                        }

                                    }
                                    // The total is the sum over all competency cells of this row.
                                    dr2["TotalCompetencyRating"] = TotalCompetency;
                                    dtret.Rows.Add(dr2);
                                }
                            }
                        }
                    }
                    #endregion
                    #region Participant Type PeerEmployee
                    // Peer raters are keyed by EmployeeId, in the same way as reportees.
                    if (ParticipantType == "PeerEmployee")
                    {
                        DataRow[] drs = dtOriginal.Select("MainEmployeeId=" + MainEmployeeId + " and ParticipantType='" + ParticipantType + "'");
                        DataRow[] drsgiven = dtOriginal.Select("MainEmployeeId=" + MainEmployeeId + " and ParticipantType='" + ParticipantType + "' and GivenRating>0");

                        if (drsgiven.Length > 0)
                        {
                            OtherManager = drsgiven.CopyToDataTable().DefaultView.ToTable(true, "EmployeeId").Rows.Count;
                        }
                        if (drs != null)
                        {
                            if (drs.Length > 0)
                            {
                                DataTable dtemp = drs.CopyToDataTable().DefaultView.ToTable(true, "EmployeeId");
                                foreach (DataRow drEmployeeId in dtemp.Rows)
                                {
                                    string EmployeeId = drEmployeeId["EmployeeId"].ToString();
                                    Staff objStaffnew = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt64(EmployeeId));
                                    string EmployeeName = objStaffnew.StaffName + "(" + objStaffnew.StaffCode + ")";
                                    DataRow dr2 = dtret.NewRow();
                                    string EmployeeCode = objStaff.StaffCode;
                                    string StaffName = objStaff.StaffName;
                                    string Gender = objStaff.Gender;
                                    dr2["EmployeeCode"] = EmployeeCode;
                                    dr2["EmployeeName"] = StaffName;
                                    dr2["Gender"] = Gender;
                                    dr2["ParticipantType"] = ParticipantType;
                                    dr2["ParticipantName"] = EmployeeName;
                                    TotalCompetency = 0;
                                    foreach (DataRow dr3 in dtCompetencyRepositaryId.Rows)
                                    {
                                        string CompetencyRepositaryId = dr3["CompetencyRepositaryId"].ToString();
                                        DataRow[] competencyrow = dtOriginal.Select("EmployeeId=" + EmployeeId + " and MainEmployeeId=" + MainEmployeeId + " and CompetencyRepositaryId=" + CompetencyRepositaryId + " and ParticipantType='" + ParticipantType + "'");
                                        if (competencyrow.Length > 0)
                                        {
                                            decimal GlobalGivenRating = 0;
                                            foreach (DataRow drr in competencyrow)
                                            {
                                                GlobalGivenRating += drr["GivenRating"] == DBNull.Value ? 0 : Convert.ToDecimal(drr["GivenRating"]);
                                            }
                                            TotalCompetency += (GlobalGivenRating);
                                            OtherManagerTotalCompetency += GlobalGivenRating;
                                            dr2[competencyrow[0]["CompetencyName"].ToString().Replace(" ", "")] = GlobalGivenRating;

                                        }

                                    }
                                    dr2["TotalCompetencyRating"] = TotalCompetency;
                                    dtret.Rows.Add(dr2);
                                }
                            }
                        }
                    }
                    #endregion
                    // Manager raters are keyed by ManagerId instead of EmployeeId, because in
                    // their rows EmployeeId holds the reviewed employee.
                    if (ParticipantType == "PrimaryManager")
                    {
                        DataRow[] drs = dtOriginal.Select("MainEmployeeId=" + MainEmployeeId + " and ParticipantType='" + ParticipantType + "'");
                        DataRow[] drsgiven = dtOriginal.Select("MainEmployeeId=" + MainEmployeeId + " and ParticipantType='" + ParticipantType + "' and GivenRating>0");

                        if (drsgiven.Length > 0)
                        {
                            PrimaryManager = drsgiven.CopyToDataTable().DefaultView.ToTable(true, "ManagerId").Rows.Count;
                        }
                        if (drs != null)
                        {
                            if (drs.Length > 0)
                            {
                                DataTable dtemp = drs.CopyToDataTable().DefaultView.ToTable(true, "ManagerId");
                                foreach (DataRow drManagerId in dtemp.Rows)
                                {
                                    string ManagerId = drManagerId["ManagerId"].ToString();
                                    // The manager's code and name come from EmployeeDAL using the
                                    // ManagerId value.
                                    Staff objStaffnew = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt64(ManagerId));
                                    string ManagerName = objStaffnew.StaffName + "(" + objStaffnew.StaffCode + ")";
                                    DataRow dr2 = dtret.NewRow();
                                    string EmployeeCode = objStaff.StaffCode;
                                    string StaffName = objStaff.StaffName;
                                    string Gender = objStaff.Gender;
                                    dr2["EmployeeCode"] = EmployeeCode;
                                    dr2["EmployeeName"] = StaffName;
                                    dr2["Gender"] = Gender;
                                    dr2["ParticipantType"] = ParticipantType;
                                    dr2["ParticipantName"] = ManagerName;
                                    TotalCompetency = 0;
                                    foreach (DataRow dr3 in dtCompetencyRepositaryId.Rows)
                                    {
                                        string CompetencyRepositaryId = dr3["CompetencyRepositaryId"].ToString();
                                        // The selection adds ManagerId to the filter, so each
                                        // manager's row sums only that manager's ratings.
                                        DataRow[] competencyrow = dtOriginal.Select("ManagerId=" + ManagerId + " and MainEmployeeId=" + MainEmployeeId + " and CompetencyRepositaryId=" + CompetencyRepositaryId + " and ParticipantType='" + ParticipantType + "'");
                                        if (competencyrow.Length > 0)
                                        {
                                            decimal GlobalGivenRating = 0;
                                            foreach (DataRow drr in competencyrow)
                                            {
                                                GlobalGivenRating += drr["GivenRating"] == DBNull.Value ? 0 : Convert.ToDecimal(drr["GivenRating"]);
                                            }
                                            TotalCompetency += (GlobalGivenRating);
                                            PrimaryManagerTotalCompetency += GlobalGivenRating;
                                            dr2[competencyrow[0]["CompetencyName"].ToString().Replace(" ", "")] = GlobalGivenRating;

                                        }

                                    }
                                    dr2["TotalCompetencyRating"] = TotalCompetency;
                                    dtret.Rows.Add(dr2);
                                }
                            }
                        }
                    }
                    // The same steps as PrimaryManager, for rows typed SecondaryManager.
                    if (ParticipantType == "SecondaryManager")
                    {
                        DataRow[] drs = dtOriginal.Select("MainEmployeeId=" + MainEmployeeId + " and ParticipantType='" + ParticipantType + "'");
                        DataRow[] drsgiven = dtOriginal.Select("MainEmployeeId=" + MainEmployeeId + " and ParticipantType='" + ParticipantType + "' and GivenRating>0");

                        if (drsgiven.Length > 0)
                        {
                            SecondaryManager = drsgiven.CopyToDataTable().DefaultView.ToTable(true, "ManagerId").Rows.Count;
                        }
                        if (drs != null)
                        {
                            if (drs.Length > 0)
                            {
                                DataTable dtemp = drs.CopyToDataTable().DefaultView.ToTable(true, "ManagerId");
                                foreach (DataRow drManagerId in dtemp.Rows)
                                {
                                    string ManagerId = drManagerId["ManagerId"].ToString();
                                    Staff objStaffnew = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt64(ManagerId));
                                    string ManagerName = objStaffnew.StaffName + "(" + objStaffnew.StaffCode + ")";
                                    DataRow dr2 = dtret.NewRow();
                                    string EmployeeCode = objStaff.StaffCode;
                                    string StaffName = objStaff.StaffName;
                                    string Gender = objStaff.Gender;
                                    dr2["EmployeeCode"] = EmployeeCode;
                                    dr2["EmployeeName"] = StaffName;
                                    dr2["Gender"] = Gender;
                                    dr2["ParticipantType"] = ParticipantType;
                                    dr2["ParticipantName"] = ManagerName;
                                    TotalCompetency = 0;
                                    foreach (DataRow dr3 in dtCompetencyRepositaryId.Rows)
                                    {
                                        string CompetencyRepositaryId = dr3["CompetencyRepositaryId"].ToString();
                                        DataRow[] competencyrow = dtOriginal.Select("ManagerId=" + ManagerId + " and MainEmployeeId=" + MainEmployeeId + " and CompetencyRepositaryId=" + CompetencyRepositaryId + " and ParticipantType='" + ParticipantType + "'");
                                        if (competencyrow.Length > 0)
                                        {
                                            decimal GlobalGivenRating = 0;
                                            foreach (DataRow drr in competencyrow)
                                            {
                                                GlobalGivenRating += drr["GivenRating"] == DBNull.Value ? 0 : Convert.ToDecimal(drr["GivenRating"]);
                                            }
                                            TotalCompetency += (GlobalGivenRating);
                                            SecondaryManagerTotalCompetency += GlobalGivenRating;
                                            dr2[competencyrow[0]["CompetencyName"].ToString().Replace(" ", "")] = GlobalGivenRating;

                                        }

                                    }
                                    dr2["TotalCompetencyRating"] = TotalCompetency;
                                    dtret.Rows.Add(dr2);
                                }
                            }
                        }
                    }
                    // Self rows are keyed by MainEmployeeId, so the single row added names the
                    // reviewed employee as their own rater, and the count is at most 1.
                    if (ParticipantType == "Self")
                    {
                        DataRow[] drs = dtOriginal.Select("MainEmployeeId=" + MainEmployeeId + " and ParticipantType='" + ParticipantType + "'");
                        DataRow[] drsgiven = dtOriginal.Select("MainEmployeeId=" + MainEmployeeId + " and ParticipantType='" + ParticipantType + "' and GivenRating>0");

                        if (drsgiven.Length > 0)
                        {
                            Self = drsgiven.CopyToDataTable().DefaultView.ToTable(true, "MainEmployeeId").Rows.Count;
                        }
                        if (drs != null)
                        {
                            if (drs.Length > 0)
                            {
                                DataTable dtemp = drs.CopyToDataTable().DefaultView.ToTable(true, "MainEmployeeId");
                                foreach (DataRow drEmployeeId in dtemp.Rows)
                                {
                                    string EmployeeId = drEmployeeId["MainEmployeeId"].ToString();
                                    Staff objStaffnew = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt64(EmployeeId));
                                    string EmployeeName = objStaffnew.StaffName + "(" + objStaffnew.StaffCode + ")";
                                    DataRow dr2 = dtret.NewRow();
                                    string EmployeeCode = objStaff.StaffCode;
                                    string StaffName = objStaff.StaffName;
                                    string Gender = objStaff.Gender;
                                    dr2["EmployeeCode"] = EmployeeCode;
                                    dr2["EmployeeName"] = StaffName;
                                    dr2["Gender"] = Gender;
                                    dr2["ParticipantType"] = ParticipantType;
                                    dr2["ParticipantName"] = EmployeeName;
                                    TotalCompetency = 0;
                                    foreach (DataRow dr3 in dtCompetencyRepositaryId.Rows)
                                    {
                                        string CompetencyRepositaryId = dr3["CompetencyRepositaryId"].ToString();
                                        // Here EmployeeId and MainEmployeeId are the same value,
                                        // as AssignReviewFormtoEmployees writes them for Self
                                        // rows.
                                        DataRow[] competencyrow = dtOriginal.Select("EmployeeId=" + EmployeeId + " and MainEmployeeId=" + MainEmployeeId + " and CompetencyRepositaryId=" + CompetencyRepositaryId + " and ParticipantType='" + ParticipantType + "'");
                                        if (competencyrow.Length > 0)
                                        {
                                            decimal GlobalGivenRating = 0;
                                            foreach (DataRow drr in competencyrow)
                                            {
                                                GlobalGivenRating += drr["GivenRating"] == DBNull.Value ? 0 : Convert.ToDecimal(drr["GivenRating"]);
                                            }
                                            TotalCompetency += (GlobalGivenRating);
                                            SelfTotalCompetency += GlobalGivenRating;
                                            dr2[competencyrow[0]["CompetencyName"].ToString().Replace(" ", "")] = GlobalGivenRating;

                                        }

                                    }
                                    dr2["TotalCompetencyRating"] = TotalCompetency;
                                    dtret.Rows.Add(dr2);
                                }
                            }
                        }
                    }
                }

                // The AvrageRating row leaves Gender, ParticipantName and the competency cells
                // empty. It carries only the blended total, the band and the increment.
                DataRow drAverageRating = dtret.NewRow();
                drAverageRating["EmployeeCode"] = objStaff.StaffCode;
                drAverageRating["EmployeeName"] = objStaff.StaffName;
                drAverageRating["ParticipantType"] = "AvrageRating";
                // Adds up the per-type averages, each type's total divided by its number of
                // raters, with a type that has no raters adding 0. Self total 40 from 1 rater
                // gives 40 and primary managers 90 from 2 give 45, so TotalAverage is 85 before
                // the cycle division.
                decimal TotalAverage = ((Self == 0 ? 0 : SelfTotalCompetency / Self) + (DirectReportee == 0 ? 0 : DirectReporteeTotalCompetency / DirectReportee) + (PrimaryManager == 0 ? 0 : PrimaryManagerTotalCompetency / PrimaryManager) + (SecondaryManager == 0 ? 0 : SecondaryManagerTotalCompetency / SecondaryManager) + (OtherManager == 0 ? 0 : OtherManagerTotalCompetency / OtherManager));
                // Spreads the sum over the updated cycles: 85 with three cycles gives about 28.33.
                TotalAverage = TotalAverage / totalMonth;
                drAverageRating["TotalCompetencyRating"] = TotalAverage;

                // The band is the Perform_MarkingRating row of that year whose MinScore..MaxScore
                // range includes TotalAverage, inclusive at both ends.
                query = "select PerformenceRating from Perform_MarkingRating where '" + FinancialYear + "'=AttendanceYear and " + TotalAverage.ToString() + " between MinScore and MaxScore";
                string PerformenceRating = eTime_ExecuteScalarStr(query);
                // Uses the same condition as the rating lookup, so the increment comes from the
                // same band.
                query = "select IncrementPercentage from Perform_MarkingRating where '" + FinancialYear + "' =AttendanceYear and " + TotalAverage.ToString() + " between MinScore and MaxScore";
                Decimal IncrementPercentage = eTime_ExecuteScalarDecimal(query);
                drAverageRating["RatingCode"] = PerformenceRating;
                drAverageRating["IncrementPercentage"] = IncrementPercentage;
                // One AvrageRating row is added after each employee's rater rows, so it always
                // follows that employee's block.
                dtret.Rows.Add(drAverageRating);
            }

            return dtret;
        }
        /// <summary>
        /// Returns the start year of an April-to-March financial year: 15 Feb 2024 gives 2023 and 1
        /// Apr 2024 gives 2024. PayrollMonth must be convertible with Convert.ToDateTime.
        /// </summary>
        public int GetFinancialYearBeginDate(object PayrollMonth)
        {
            if (Convert.ToDateTime(PayrollMonth).Month <= 3)
            {
                return Convert.ToDateTime(PayrollMonth).Year - 1;
            }
            else
            {
                return Convert.ToDateTime(PayrollMonth).Year;
            }
        }
        public List<Perform_ParticipantType> GetEmployeeReviewFormWithParticipantRating(string EmployeeId, string ReviewFormId, string ReviewPeroidFromDate)
        {
            List<Perform_ParticipantType> Listtabs = new List<Perform_ParticipantType>();
            // The nested INNER JOIN ... ON ... ON form joins questions to competencies before
            // tying them to the review rows. Only rows whose question has an existing rating scale
            // are returned. The manager is left-joined, so rows with ManagerId 0 stay but get a
            // NULL ManagerId column.
            string query = "SELECT        Perform_ReviewFormQuestionaire.PerStarWeightage,Perform_EmployeesPerformReview.FullFileName,Perform_EmployeesPerformReview.EmployeesPerformReviewId,Perform_EmployeesPerformReview.RatingDescription,Perform_ReviewFormQuestionaire.SectionId,Employees.EmployeeName, Employees.EmployeeCode, Perform_ReviewFormQuestionaire.RatingScaleId, Perform_ReviewFormQuestionaire.Question, Perform_ReviewFormQuestionaire.QuestionDescription, Perform_ReviewFormQuestionaire.QuestionTitle, Perform_CompetencyRepositary.CompetencyName, Perform_CompetencyRepositary.CompetencyRepositaryId, Perform_ReviewFormQuestionaire.Weightage AS ActualWeightage, Perform_EmployeesPerformReview.GivenRating AS GivenWeightage, Perform_ReviewForm.ReviewFormName, Perform_EmployeesPerformReview.EmployeeId,Perform_EmployeesPerformReview.LastUpdatedon, Perform_EmployeesPerformReview.GivenStarRating,Perform_EmployeesPerformReview.Description, Perform_EmployeesPerformReview.ParticipantType, Employees_1.EmployeeId AS ManagerId, Employees_1.EmployeeCode AS ManagerCode, Employees_1.EmployeeName AS ManagerName, Perform_RatingScale.ScaleName,Perform_RatingScale.TotalStarNumber, Perform_RatingScale.Point1Scale, Perform_RatingScale.Point2Scale, Perform_RatingScale.Point3Scale, Perform_RatingScale.Point4Scale, Perform_RatingScale.Point5Scale, Perform_RatingScale.Point6Scale, Perform_RatingScale.Point7Scale, Perform_RatingScale.Point8Scale, Perform_RatingScale.Point9Scale, Perform_RatingScale.Point10Scale FROM            Perform_ReviewForm INNER JOIN Perform_EmployeesPerformReview INNER JOIN Employees ON Perform_EmployeesPerformReview.EmployeeId = Employees.EmployeeId INNER JOIN Perform_CompetencyRepositary INNER JOIN Perform_ReviewFormQuestionaire ON Perform_CompetencyRepositary.CompetencyRepositaryId = Perform_ReviewFormQuestionaire.CompetencyRepositaryId ON  Perform_EmployeesPerformReview.ReviewFormQuestionaireId = Perform_ReviewFormQuestionaire.ReviewFormQuestionaireId ON  Perform_ReviewForm.ReviewFormId = Perform_EmployeesPerformReview.ReviewFormId INNER JOIN Perform_RatingScale ON Perform_ReviewFormQuestionaire.RatingScaleId = Perform_RatingScale.RatingScaleId LEFT OUTER JOIN Employees AS Employees_1 ON Perform_EmployeesPerformReview.ManagerId = Employees_1.EmployeeId  where Perform_EmployeesPerformReview.MainEmployeeId=@p0 and Perform_EmployeesPerformReview.ReviewFormId=@p1 and @p2 between Perform_EmployeesPerformReview.ReviewPeroidFromDate and Perform_EmployeesPerformReview.ReviewPeroidToDate";
            DataTable dt = eTime_ReturnDataTableWithParameters(query, "", EmployeeId, ReviewFormId, ReviewPeroidFromDate);

            // The rows are split by ParticipantType once, and the tabs are added in the fixed
            // order of these arrays' use below.
            DataRow[] drStaffSlef = dt.Select("ParticipantType='Self'");
            DataRow[] drStaffPrimaryManager = dt.Select("ParticipantType='PrimaryManager'");
            DataRow[] drStaffSecondaryManager = dt.Select("ParticipantType='SecondaryManager'");
            DataRow[] drStaffThirdManager = dt.Select("ParticipantType='OtherManager'");
            DataRow[] drDirectReportees = dt.Select("ParticipantType='DirectReportee'");
            // The peer filter also drops rows whose rater is the reviewed employee.
            DataRow[] drPeerEmployee = dt.Select("ParticipantType='PeerEmployee' and EmployeeId<>" + EmployeeId);


            // The Self tab is built from all Self rows together, using the first row for the name
            // and the done state.
            if (drStaffSlef.Length > 0)
            {
                DataRow drtemp = drStaffSlef[0];
                string EmployeeCode = drtemp["EmployeeCode"].ToString();
                string EmployeeName = drtemp["EmployeeName"].ToString();
                string ParticipantType = drtemp["ParticipantType"].ToString();
                Perform_ParticipantType objPerform_ParticipantType = new Perform_ParticipantType();
                objPerform_ParticipantType.EmployeeCode = EmployeeCode;
                objPerform_ParticipantType.EmployeeName = EmployeeName;
                objPerform_ParticipantType.ParticipantType = ParticipantType;
                bool IsReviewDone = true;
                // A NULL LastUpdatedon on the first row marks the tab as not yet reviewed and
                // changes its header text.
                if (drtemp["LastUpdatedon"] == DBNull.Value) { IsReviewDone = false; }
                objPerform_ParticipantType.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " Review";
                if (!IsReviewDone)
                {
                    objPerform_ParticipantType.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " not yet Review";
                }
                List<Perform_EmployeesPerformReview> objListPerform_EmployeesPerformReview = new List<Perform_EmployeesPerformReview>();
                foreach (DataRow dr in drStaffSlef)
                {
                    Perform_EmployeesPerformReview objPerform_EmployeesPerformReview = new Perform_EmployeesPerformReview();
                    objPerform_EmployeesPerformReview.GivenRating = dr["GivenWeightage"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["GivenWeightage"]);
                    objPerform_EmployeesPerformReview.QuestionTitle = dr["QuestionTitle"] == DBNull.Value ? "" : Convert.ToString(dr["QuestionTitle"]);
                    objPerform_EmployeesPerformReview.Question = dr["Question"] == DBNull.Value ? "" : Convert.ToString(dr["Question"]);
                    objPerform_EmployeesPerformReview.CompetencyName = dr["CompetencyName"] == DBNull.Value ? "" : Convert.ToString(dr["CompetencyName"]);
                    objPerform_EmployeesPerformReview.CompetencyRepositaryId = dr["CompetencyRepositaryId"] != DBNull.Value ? Convert.ToInt16(dr["CompetencyRepositaryId"]) : 0;
                    // ActualWeightage and RatingScaleId are read without NULL checks. The inner
                    // join guarantees a scale id, but a NULL Weightage would make
                    // Convert.ToDecimal throw.
                    objPerform_EmployeesPerformReview.ActualWeightage = Convert.ToDecimal(dr["ActualWeightage"]);
                    objPerform_EmployeesPerformReview.RatingScaleId = Convert.ToInt16(dr["RatingScaleId"]);
                    objPerform_EmployeesPerformReview.Point1Scale = dr["Point1Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point1Scale"]);
                    objPerform_EmployeesPerformReview.Point2Scale = dr["Point2Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point2Scale"]);
                    objPerform_EmployeesPerformReview.Point3Scale = dr["Point3Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point3Scale"]);
                    objPerform_EmployeesPerformReview.Point4Scale = dr["Point4Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point4Scale"]);
                    objPerform_EmployeesPerformReview.Point5Scale = dr["Point5Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point5Scale"]);
                    objPerform_EmployeesPerformReview.Point6Scale = dr["Point6Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point6Scale"]);
                    objPerform_EmployeesPerformReview.Point7Scale = dr["Point7Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point7Scale"]);
                    objPerform_EmployeesPerformReview.Point8Scale = dr["Point8Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point8Scale"]);
                    objPerform_EmployeesPerformReview.Point9Scale = dr["Point9Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point9Scale"]);
                    objPerform_EmployeesPerformReview.Point10Scale = dr["Point10Scale"] == DBNull.Value ? "" :Convert.ToString( dr["Point10Scale"]);
                    objPerform_EmployeesPerformReview.GivenStarRating = dr["GivenStarRating"] != DBNull.Value ? Convert.ToInt16(dr["GivenStarRating"]) : 0;
                    objPerform_EmployeesPerformReview.TotalStarNumber = dr["TotalStarNumber"] != DBNull.Value ? Convert.ToInt16(dr["TotalStarNumber"]) : 0;
                    objPerform_EmployeesPerformReview.Description =  dr["Description"] == DBNull.Value ? "" :Convert.ToString( dr["Description"]);
                    objPerform_EmployeesPerformReview.FullFileName =  dr["FullFileName"] == DBNull.Value ? "" :Convert.ToString( dr["FullFileName"]);
                    objPerform_EmployeesPerformReview.EmployeesPerformReviewId = dr["EmployeesPerformReviewId"] != DBNull.Value ? Convert.ToInt16(dr["EmployeesPerformReviewId"]) : 0;
                    objListPerform_EmployeesPerformReview.Add(objPerform_EmployeesPerformReview);
                }
                // Every tab starts with an empty OverallCompetencyWeightage list.
                objPerform_ParticipantType.objListPerform_EmployeesPerformReview = objListPerform_EmployeesPerformReview;
                objPerform_ParticipantType.OverallCompetencyWeightage = new List<decimal>();
                Listtabs.Add(objPerform_ParticipantType);
            }
            if (drDirectReportees.Length > 0)
            {
                // One tab per distinct reportee, keyed by EmployeeId.
                foreach (DataRow drd in drDirectReportees.CopyToDataTable().DefaultView.ToTable(true, "EmployeeId").Rows)
                {
                    string EmployeeIdnew = drd["EmployeeId"].ToString();
                    // CopyToDataTable is called again for each reportee so Select can run on the
                    // reportee rows. The header's manager text comes from the same rows, where
                    // ManagerId is the reviewed employee.
                    DataRow[] drStaffSlefnew = drDirectReportees.CopyToDataTable().Select("EmployeeId=" + EmployeeIdnew);
                    DataRow drtemp = drStaffSlefnew[0];
                    string EmployeeCode = drtemp["EmployeeCode"].ToString();
                    string EmployeeName = drtemp["EmployeeName"].ToString();
                    string ParticipantType = drtemp["ParticipantType"].ToString();
                    Perform_ParticipantType objPerform_ParticipantType = new Perform_ParticipantType();
                    objPerform_ParticipantType.EmployeeCode = EmployeeCode;
                    objPerform_ParticipantType.EmployeeName = EmployeeName;
                    objPerform_ParticipantType.ParticipantType = ParticipantType;
                    string ManagerCode = drtemp["ManagerCode"].ToString();
                    string ManagerName = drtemp["ManagerName"].ToString();
                    bool IsReviewDone = true;
                    if (drtemp["LastUpdatedon"] == DBNull.Value) { IsReviewDone = false; }
                    objPerform_ParticipantType.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " Review" + " - for Manager -" + ManagerName + "(" + ManagerCode + ")";
                    if (!IsReviewDone)
                    {
                        objPerform_ParticipantType.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " not yet Review" + "- for Manager -" + ManagerName + "(" + ManagerCode + ")";
                    }
                    List<Perform_EmployeesPerformReview> objListPerform_EmployeesPerformReview = new List<Perform_EmployeesPerformReview>();
                    foreach (DataRow dr in drStaffSlefnew)
                    {
                        Perform_EmployeesPerformReview objPerform_EmployeesPerformReview = new Perform_EmployeesPerformReview();
                        objPerform_EmployeesPerformReview.GivenRating = dr["GivenWeightage"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["GivenWeightage"]);
                        objPerform_EmployeesPerformReview.QuestionTitle = dr["QuestionTitle"] == DBNull.Value ? "" : Convert.ToString(dr["QuestionTitle"]);
                        objPerform_EmployeesPerformReview.Question = dr["Question"] == DBNull.Value ? "" : Convert.ToString(dr["Question"]);
                        objPerform_EmployeesPerformReview.Description =  dr["Description"] == DBNull.Value ? "" :Convert.ToString( dr["Description"]);
                        // In the reportee and peer tabs, the review id is read with
                        // Convert.ToInt32, and PerStarWeightage, RatingDescription and the section
                        // are also filled. The Self and manager tabs leave those fields at their
                        // defaults.
                        objPerform_EmployeesPerformReview.EmployeesPerformReviewId = Convert.ToInt32( dr["EmployeesPerformReviewId"]);
                        objPerform_EmployeesPerformReview.FullFileName =  dr["FullFileName"] == DBNull.Value ? "" :Convert.ToString( dr["FullFileName"]);
                        objPerform_EmployeesPerformReview.CompetencyName = dr["CompetencyName"] == DBNull.Value ? "" : Convert.ToString(dr["CompetencyName"]);
                        objPerform_EmployeesPerformReview.CompetencyRepositaryId = dr["CompetencyRepositaryId"] != DBNull.Value ? Convert.ToInt16(dr["CompetencyRepositaryId"]) : 0;
                        objPerform_EmployeesPerformReview.ActualWeightage = Convert.ToDecimal(dr["ActualWeightage"]);
                        objPerform_EmployeesPerformReview.RatingScaleId = Convert.ToInt16(dr["RatingScaleId"]);
                        objPerform_EmployeesPerformReview.Point1Scale = dr["Point1Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point1Scale"]);
                        objPerform_EmployeesPerformReview.Point2Scale = dr["Point2Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point2Scale"]);
                        objPerform_EmployeesPerformReview.Point3Scale = dr["Point3Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point3Scale"]);
                        objPerform_EmployeesPerformReview.Point4Scale = dr["Point4Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point4Scale"]);
                        objPerform_EmployeesPerformReview.Point5Scale = dr["Point5Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point5Scale"]);
                        objPerform_EmployeesPerformReview.Point6Scale = dr["Point6Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point6Scale"]);
                        objPerform_EmployeesPerformReview.Point7Scale = dr["Point7Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point7Scale"]);
                        objPerform_EmployeesPerformReview.Point8Scale = dr["Point8Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point8Scale"]);
                        objPerform_EmployeesPerformReview.Point9Scale = dr["Point9Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point9Scale"]);
                        objPerform_EmployeesPerformReview.Point10Scale = dr["Point10Scale"] == DBNull.Value ? "" :Convert.ToString( dr["Point10Scale"]);
                        objPerform_EmployeesPerformReview.GivenStarRating = dr["GivenStarRating"] != DBNull.Value ? Convert.ToInt16(dr["GivenStarRating"]) : 0;
                        objPerform_EmployeesPerformReview.TotalStarNumber = dr["TotalStarNumber"] != DBNull.Value ? Convert.ToInt16(dr["TotalStarNumber"]) : 0;
                        objPerform_EmployeesPerformReview.PerStarWeightage = dr["PerStarWeightage"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PerStarWeightage"]);
                        objPerform_EmployeesPerformReview.RatingDescription = dr["RatingDescription"] == DBNull.Value ? "" : Convert.ToString(dr["RatingDescription"]);
                        // A NULL SectionId counts as section 1, and the section name is fetched
                        // with one query per question row.
                        objPerform_EmployeesPerformReview.SectionId =  dr["SectionId"] != DBNull.Value ? Convert.ToInt16(dr["SectionId"]) : 1;
                         query = "Select SectionName from HRMS_Section where SectionId=" + objPerform_EmployeesPerformReview.SectionId.ToString();
                        string SectionName = eTime_ExecuteScalarStr(query);
                        objPerform_EmployeesPerformReview.SectionName = SectionName;
                       
                        objListPerform_EmployeesPerformReview.Add(objPerform_EmployeesPerformReview);
                    }
                    objPerform_ParticipantType.objListPerform_EmployeesPerformReview = objListPerform_EmployeesPerformReview;
                    objPerform_ParticipantType.OverallCompetencyWeightage = new List<decimal>();
                    Listtabs.Add(objPerform_ParticipantType);
                }
            }
            if (drPeerEmployee.Length > 0)
            {
                // Peer tabs follow the reportee tabs, one per distinct peer EmployeeId, without
                // the manager text in the header.
                foreach (DataRow drd in drPeerEmployee.CopyToDataTable().DefaultView.ToTable(true, "EmployeeId").Rows)
                {
                    string EmployeeIdnew = drd["EmployeeId"].ToString();
                    DataRow[] drStaffSlefnew = drPeerEmployee.CopyToDataTable().Select("EmployeeId=" + EmployeeIdnew);
                    DataRow drtemp = drStaffSlefnew[0];
                    string EmployeeCode = drtemp["EmployeeCode"].ToString();
                    string EmployeeName = drtemp["EmployeeName"].ToString();
                    string ParticipantType = drtemp["ParticipantType"].ToString();
                    Perform_ParticipantType objPerform_ParticipantType = new Perform_ParticipantType();
                    objPerform_ParticipantType.EmployeeCode = EmployeeCode;
                    objPerform_ParticipantType.EmployeeName = EmployeeName;
                    objPerform_ParticipantType.ParticipantType = ParticipantType;
                    bool IsReviewDone = true;
                    if (drtemp["LastUpdatedon"] == DBNull.Value) { IsReviewDone = false; }
                    objPerform_ParticipantType.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " Review";
                    if (!IsReviewDone)
                    {
                        objPerform_ParticipantType.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " not yet Review)"; 
                    }
                    List<Perform_EmployeesPerformReview> objListPerform_EmployeesPerformReview = new List<Perform_EmployeesPerformReview>();
                    foreach (DataRow dr in drStaffSlefnew)
                    {
                        Perform_EmployeesPerformReview objPerform_EmployeesPerformReview = new Perform_EmployeesPerformReview();
                        objPerform_EmployeesPerformReview.GivenRating = dr["GivenWeightage"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["GivenWeightage"]);
                        objPerform_EmployeesPerformReview.QuestionTitle = dr["QuestionTitle"] == DBNull.Value ? "" : Convert.ToString(dr["QuestionTitle"]);
                        objPerform_EmployeesPerformReview.Question = dr["Question"] == DBNull.Value ? "" : Convert.ToString(dr["Question"]);
                        objPerform_EmployeesPerformReview.Description = dr["Description"] == DBNull.Value ? "" : Convert.ToString(dr["Description"]);
                        objPerform_EmployeesPerformReview.EmployeesPerformReviewId = Convert.ToInt32(dr["EmployeesPerformReviewId"]);
                        objPerform_EmployeesPerformReview.FullFileName = dr["FullFileName"] == DBNull.Value ? "" : Convert.ToString(dr["FullFileName"]);
                        objPerform_EmployeesPerformReview.CompetencyName = dr["CompetencyName"] == DBNull.Value ? "" : Convert.ToString(dr["CompetencyName"]);
                        objPerform_EmployeesPerformReview.CompetencyRepositaryId = dr["CompetencyRepositaryId"] != DBNull.Value ? Convert.ToInt16(dr["CompetencyRepositaryId"]) : 0;
                        objPerform_EmployeesPerformReview.ActualWeightage = Convert.ToDecimal(dr["ActualWeightage"]);
                        objPerform_EmployeesPerformReview.RatingScaleId = Convert.ToInt16(dr["RatingScaleId"]);
                        objPerform_EmployeesPerformReview.Point1Scale = dr["Point1Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point1Scale"]);
                        objPerform_EmployeesPerformReview.Point2Scale = dr["Point2Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point2Scale"]);
                        objPerform_EmployeesPerformReview.Point3Scale = dr["Point3Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point3Scale"]);
                        objPerform_EmployeesPerformReview.Point4Scale = dr["Point4Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point4Scale"]);
                        objPerform_EmployeesPerformReview.Point5Scale = dr["Point5Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point5Scale"]);
                        objPerform_EmployeesPerformReview.Point6Scale = dr["Point6Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point6Scale"]);
                        objPerform_EmployeesPerformReview.Point7Scale = dr["Point7Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point7Scale"]);
                        objPerform_EmployeesPerformReview.Point8Scale = dr["Point8Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point8Scale"]);
                        objPerform_EmployeesPerformReview.Point9Scale = dr["Point9Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point9Scale"]);
                        objPerform_EmployeesPerformReview.Point10Scale = dr["Point10Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point10Scale"]);
                        objPerform_EmployeesPerformReview.GivenStarRating = dr["GivenStarRating"] != DBNull.Value ? Convert.ToInt16(dr["GivenStarRating"]) : 0;
                        objPerform_EmployeesPerformReview.TotalStarNumber = dr["TotalStarNumber"] != DBNull.Value ? Convert.ToInt16(dr["TotalStarNumber"]) : 0;
                        objPerform_EmployeesPerformReview.PerStarWeightage = dr["PerStarWeightage"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PerStarWeightage"]);
                        objPerform_EmployeesPerformReview.RatingDescription = dr["RatingDescription"] == DBNull.Value ? "" : Convert.ToString(dr["RatingDescription"]);
                        objPerform_EmployeesPerformReview.SectionId = dr["SectionId"] != DBNull.Value ? Convert.ToInt16(dr["SectionId"]) : 1;
                        query = "Select SectionName from HRMS_Section where SectionId=" + objPerform_EmployeesPerformReview.SectionId.ToString();
                        string SectionName = eTime_ExecuteScalarStr(query);
                        objPerform_EmployeesPerformReview.SectionName = SectionName;
                        objListPerform_EmployeesPerformReview.Add(objPerform_EmployeesPerformReview);
                    }
                    objPerform_ParticipantType.objListPerform_EmployeesPerformReview = objListPerform_EmployeesPerformReview;
                    objPerform_ParticipantType.OverallCompetencyWeightage = new List<decimal>();
                    Listtabs.Add(objPerform_ParticipantType);
                }
            }
            if (drStaffPrimaryManager.Length > 0)
            {
                // One tab per distinct primary manager. The tab's code and name come from the
                // manager columns, and its rows are re-selected from the full table by ManagerId
                // and type.
                foreach (DataRow drd in drStaffPrimaryManager.CopyToDataTable().DefaultView.ToTable(true, "ManagerId").Rows)
                {
                    string ManagerId = drd["ManagerId"].ToString();
                    DataRow[] drStaffSlefnew = dt.Select("ManagerId=" + ManagerId + " and ParticipantType='PrimaryManager'");
                    DataRow drtemp = drStaffSlefnew[0];
                    string EmployeeCode = drtemp["ManagerCode"].ToString();
                    string EmployeeName = drtemp["ManagerName"].ToString();
                    string ParticipantType = drtemp["ParticipantType"].ToString();
                    Perform_ParticipantType objPerform_ParticipantType = new Perform_ParticipantType();
                    objPerform_ParticipantType.EmployeeCode = EmployeeCode;
                    objPerform_ParticipantType.EmployeeName = EmployeeName;
                    objPerform_ParticipantType.ParticipantType = ParticipantType;
                    bool IsReviewDone = true;
                    if (drtemp["LastUpdatedon"] == DBNull.Value) { IsReviewDone = false; }
                    objPerform_ParticipantType.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " Review";
                    if (!IsReviewDone)
                    {
                        objPerform_ParticipantType.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " not yet Review";
                    }
                    List<Perform_EmployeesPerformReview> objListPerform_EmployeesPerformReview = new List<Perform_EmployeesPerformReview>();
                    foreach (DataRow dr in drStaffSlefnew)
                    {
                        Perform_EmployeesPerformReview objPerform_EmployeesPerformReview = new Perform_EmployeesPerformReview();
                        objPerform_EmployeesPerformReview.GivenRating = dr["GivenWeightage"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["GivenWeightage"]);
                        objPerform_EmployeesPerformReview.QuestionTitle = dr["QuestionTitle"] == DBNull.Value ? "" : Convert.ToString(dr["QuestionTitle"]);
                        objPerform_EmployeesPerformReview.Question = dr["Question"] == DBNull.Value ? "" : Convert.ToString(dr["Question"]);
                        objPerform_EmployeesPerformReview.CompetencyName = dr["CompetencyName"] == DBNull.Value ? "" : Convert.ToString(dr["CompetencyName"]);
                        objPerform_EmployeesPerformReview.CompetencyRepositaryId = dr["CompetencyRepositaryId"] != DBNull.Value ? Convert.ToInt16(dr["CompetencyRepositaryId"]) : 0;
                        objPerform_EmployeesPerformReview.ActualWeightage = Convert.ToDecimal(dr["ActualWeightage"]);
                        objPerform_EmployeesPerformReview.RatingScaleId = Convert.ToInt16(dr["RatingScaleId"]);
                        objPerform_EmployeesPerformReview.Point1Scale = dr["Point1Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point1Scale"]);
                        objPerform_EmployeesPerformReview.Point2Scale = dr["Point2Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point2Scale"]);
                        objPerform_EmployeesPerformReview.Point3Scale = dr["Point3Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point3Scale"]);
                        objPerform_EmployeesPerformReview.Point4Scale = dr["Point4Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point4Scale"]);
                        objPerform_EmployeesPerformReview.Point5Scale = dr["Point5Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point5Scale"]);
                        objPerform_EmployeesPerformReview.Point6Scale = dr["Point6Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point6Scale"]);
                        objPerform_EmployeesPerformReview.Point7Scale = dr["Point7Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point7Scale"]);
                        objPerform_EmployeesPerformReview.Point8Scale = dr["Point8Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point8Scale"]);
                        objPerform_EmployeesPerformReview.Point9Scale = dr["Point9Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point9Scale"]);
                        objPerform_EmployeesPerformReview.Point10Scale = dr["Point10Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point10Scale"]);
                        objPerform_EmployeesPerformReview.GivenStarRating = dr["GivenStarRating"] != DBNull.Value ? Convert.ToInt16(dr["GivenStarRating"]) : 0;
                        objPerform_EmployeesPerformReview.TotalStarNumber = dr["TotalStarNumber"] != DBNull.Value ? Convert.ToInt16(dr["TotalStarNumber"]) : 0;
                        objPerform_EmployeesPerformReview.Description = dr["Description"] == DBNull.Value ? "" : Convert.ToString(dr["Description"]);
                        objPerform_EmployeesPerformReview.FullFileName = dr["FullFileName"] == DBNull.Value ? "" : Convert.ToString(dr["FullFileName"]);
                        // In the manager tabs the review id goes through Convert.ToInt16 with a
                        // NULL check, unlike the reportee and peer tabs.
                        objPerform_EmployeesPerformReview.EmployeesPerformReviewId = dr["EmployeesPerformReviewId"] != DBNull.Value ? Convert.ToInt16(dr["EmployeesPerformReviewId"]) : 0;
                        objListPerform_EmployeesPerformReview.Add(objPerform_EmployeesPerformReview);
                    }
                    objPerform_ParticipantType.objListPerform_EmployeesPerformReview = objListPerform_EmployeesPerformReview;
                    objPerform_ParticipantType.OverallCompetencyWeightage = new List<decimal>();
                    Listtabs.Add(objPerform_ParticipantType);
                }
            }
            if (drStaffSecondaryManager.Length > 0)
            {
                // One tab per distinct secondary manager, built the same way as the primary
                // manager tabs.
                foreach (DataRow drd in drStaffSecondaryManager.CopyToDataTable().DefaultView.ToTable(true, "ManagerId").Rows)
                {
                    string ManagerId = drd["ManagerId"].ToString();
                    DataRow[] drStaffSlefnew = dt.Select("ManagerId=" + ManagerId + " and ParticipantType='SecondaryManager'");
                    DataRow drtemp = drStaffSlefnew[0];
                    string EmployeeCode = drtemp["ManagerCode"].ToString();
                    string EmployeeName = drtemp["ManagerName"].ToString();
                    string ParticipantType = drtemp["ParticipantType"].ToString();
                    Perform_ParticipantType objPerform_ParticipantType = new Perform_ParticipantType();
                    objPerform_ParticipantType.EmployeeCode = EmployeeCode;
                    objPerform_ParticipantType.EmployeeName = EmployeeName;
                    objPerform_ParticipantType.ParticipantType = ParticipantType;
                    bool IsReviewDone = true;
                    if (drtemp["LastUpdatedon"] == DBNull.Value) { IsReviewDone = false; }
                    objPerform_ParticipantType.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " Review";
                    if (!IsReviewDone)
                    {
                        objPerform_ParticipantType.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " not yet Review";
                    }
                    List<Perform_EmployeesPerformReview> objListPerform_EmployeesPerformReview = new List<Perform_EmployeesPerformReview>();
                    foreach (DataRow dr in drStaffSlefnew)
                    {
                        Perform_EmployeesPerformReview objPerform_EmployeesPerformReview = new Perform_EmployeesPerformReview();
                        objPerform_EmployeesPerformReview.GivenRating = dr["GivenWeightage"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["GivenWeightage"]);
                        objPerform_EmployeesPerformReview.QuestionTitle = dr["QuestionTitle"] == DBNull.Value ? "" : Convert.ToString(dr["QuestionTitle"]);
                        objPerform_EmployeesPerformReview.Question = dr["Question"] == DBNull.Value ? "" : Convert.ToString(dr["Question"]);
                        objPerform_EmployeesPerformReview.CompetencyName = dr["CompetencyName"] == DBNull.Value ? "" : Convert.ToString(dr["CompetencyName"]);
                        objPerform_EmployeesPerformReview.CompetencyRepositaryId = dr["CompetencyRepositaryId"] != DBNull.Value ? Convert.ToInt16(dr["CompetencyRepositaryId"]) : 0;
                        objPerform_EmployeesPerformReview.ActualWeightage = Convert.ToDecimal(dr["ActualWeightage"]);
                        objPerform_EmployeesPerformReview.RatingScaleId = Convert.ToInt16(dr["RatingScaleId"]);
                        objPerform_EmployeesPerformReview.Point1Scale = dr["Point1Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point1Scale"]);
                        objPerform_EmployeesPerformReview.Point2Scale = dr["Point2Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point2Scale"]);
                        objPerform_EmployeesPerformReview.Point3Scale = dr["Point3Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point3Scale"]);
                        objPerform_EmployeesPerformReview.Point4Scale = dr["Point4Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point4Scale"]);
                        objPerform_EmployeesPerformReview.Point5Scale = dr["Point5Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point5Scale"]);
                        objPerform_EmployeesPerformReview.Point6Scale = dr["Point6Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point6Scale"]);
                        objPerform_EmployeesPerformReview.Point7Scale = dr["Point7Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point7Scale"]);
                        objPerform_EmployeesPerformReview.Point8Scale = dr["Point8Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point8Scale"]);
                        objPerform_EmployeesPerformReview.Point9Scale = dr["Point9Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point9Scale"]);
                        objPerform_EmployeesPerformReview.Point10Scale = dr["Point10Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point10Scale"]);
                        objPerform_EmployeesPerformReview.GivenStarRating = dr["GivenStarRating"] != DBNull.Value ? Convert.ToInt16(dr["GivenStarRating"]) : 0;
                        objPerform_EmployeesPerformReview.TotalStarNumber = dr["TotalStarNumber"] != DBNull.Value ? Convert.ToInt16(dr["TotalStarNumber"]) : 0;
                        objPerform_EmployeesPerformReview.Description = dr["Description"] == DBNull.Value ? "" : Convert.ToString(dr["Description"]);
                        objPerform_EmployeesPerformReview.FullFileName = dr["FullFileName"] == DBNull.Value ? "" : Convert.ToString(dr["FullFileName"]);
                        objPerform_EmployeesPerformReview.EmployeesPerformReviewId = dr["EmployeesPerformReviewId"] != DBNull.Value ? Convert.ToInt16(dr["EmployeesPerformReviewId"]) : 0;
                        objListPerform_EmployeesPerformReview.Add(objPerform_EmployeesPerformReview);
                    }
                    objPerform_ParticipantType.objListPerform_EmployeesPerformReview = objListPerform_EmployeesPerformReview;
                    objPerform_ParticipantType.OverallCompetencyWeightage = new List<decimal>();
                    Listtabs.Add(objPerform_ParticipantType);
                }
            }
            if (drStaffThirdManager.Length > 0)
            {
                // One tab per distinct OtherManager id.
                foreach (DataRow drd in drStaffThirdManager.CopyToDataTable().DefaultView.ToTable(true, "ManagerId").Rows)
                {
                    string ManagerId = drd["ManagerId"].ToString();
                    DataRow[] drStaffSlefnew = dt.Select("ManagerId=" + ManagerId);
                    DataRow drtemp = drStaffSlefnew[0];
                    string EmployeeCode = drtemp["ManagerCode"].ToString();
                    string EmployeeName = drtemp["ManagerName"].ToString();
                    string ParticipantType = drtemp["ParticipantType"].ToString();
                    Perform_ParticipantType objPerform_ParticipantType = new Perform_ParticipantType();
                    objPerform_ParticipantType.EmployeeCode = EmployeeCode;
                    objPerform_ParticipantType.EmployeeName = EmployeeName;
                    objPerform_ParticipantType.ParticipantType = ParticipantType;
                    bool IsReviewDone = true;
                    if (drtemp["LastUpdatedon"] == DBNull.Value) { IsReviewDone = false; }
                    objPerform_ParticipantType.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " Review";
                    if (!IsReviewDone)
                    {
                        objPerform_ParticipantType.TabHeaderDescription = EmployeeName + "(" + EmployeeCode + ") " + ParticipantType + " not yet Review";
                    }
                    List<Perform_EmployeesPerformReview> objListPerform_EmployeesPerformReview = new List<Perform_EmployeesPerformReview>();
                    foreach (DataRow dr in drStaffSlefnew)
                    {
                        Perform_EmployeesPerformReview objPerform_EmployeesPerformReview = new Perform_EmployeesPerformReview();
                        objPerform_EmployeesPerformReview.GivenRating = dr["GivenWeightage"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["GivenWeightage"]);
                        objPerform_EmployeesPerformReview.QuestionTitle = dr["QuestionTitle"] == DBNull.Value ? "" : Convert.ToString(dr["QuestionTitle"]);
                        objPerform_EmployeesPerformReview.Question = dr["Question"] == DBNull.Value ? "" : Convert.ToString(dr["Question"]);
                        objPerform_EmployeesPerformReview.CompetencyName = dr["CompetencyName"] == DBNull.Value ? "" : Convert.ToString(dr["CompetencyName"]);
                        objPerform_EmployeesPerformReview.CompetencyRepositaryId = dr["CompetencyRepositaryId"] != DBNull.Value ? Convert.ToInt16(dr["CompetencyRepositaryId"]) : 0;
                        objPerform_EmployeesPerformReview.ActualWeightage = Convert.ToDecimal(dr["ActualWeightage"]);
                        objPerform_EmployeesPerformReview.RatingScaleId = Convert.ToInt16(dr["RatingScaleId"]);
                        objPerform_EmployeesPerformReview.Point1Scale = dr["Point1Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point1Scale"]);
                        objPerform_EmployeesPerformReview.Point2Scale = dr["Point2Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point2Scale"]);
                        objPerform_EmployeesPerformReview.Point3Scale = dr["Point3Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point3Scale"]);
                        objPerform_EmployeesPerformReview.Point4Scale = dr["Point4Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point4Scale"]);
                        objPerform_EmployeesPerformReview.Point5Scale = dr["Point5Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point5Scale"]);
                        objPerform_EmployeesPerformReview.Point6Scale = dr["Point6Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point6Scale"]);
                        objPerform_EmployeesPerformReview.Point7Scale = dr["Point7Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point7Scale"]);
                        objPerform_EmployeesPerformReview.Point8Scale = dr["Point8Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point8Scale"]);
                        objPerform_EmployeesPerformReview.Point9Scale = dr["Point9Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point9Scale"]);
                        objPerform_EmployeesPerformReview.Point10Scale = dr["Point10Scale"] == DBNull.Value ? "" : Convert.ToString(dr["Point10Scale"]);
                        objPerform_EmployeesPerformReview.GivenStarRating = dr["GivenStarRating"] != DBNull.Value ? Convert.ToInt16(dr["GivenStarRating"]) : 0;
                        objPerform_EmployeesPerformReview.TotalStarNumber = dr["TotalStarNumber"] != DBNull.Value ? Convert.ToInt16(dr["TotalStarNumber"]) : 0;
                        objPerform_EmployeesPerformReview.Description = dr["Description"] == DBNull.Value ? "" : Convert.ToString(dr["Description"]);
                        objPerform_EmployeesPerformReview.FullFileName = dr["FullFileName"] == DBNull.Value ? "" : Convert.ToString(dr["FullFileName"]);
                        objPerform_EmployeesPerformReview.EmployeesPerformReviewId = dr["EmployeesPerformReviewId"] != DBNull.Value ? Convert.ToInt16(dr["EmployeesPerformReviewId"]) : 0;
                        objListPerform_EmployeesPerformReview.Add(objPerform_EmployeesPerformReview);
                    }
                    objPerform_ParticipantType.objListPerform_EmployeesPerformReview = objListPerform_EmployeesPerformReview;
                    objPerform_ParticipantType.OverallCompetencyWeightage = new List<decimal>();
                    Listtabs.Add(objPerform_ParticipantType);
                }
            }
            return Listtabs;
        }
        /// <summary>
        /// Expands a review form into rating rows for each listed employee. It returns either the
        /// success text or one line for each cycle and rater kind that was already assigned and so
        /// skipped. EmployeeIds is a comma-separated id list that ParameterList turns into bound
        /// parameters. Only employees with Status 'Working' and RecordStatus 1 are processed, and
        /// unknown ids are ignored.
        /// </summary>
        public string AssignReviewFormtoEmployees(string EmployeeIds,string ReviewFormId)
        {
            StringBuilder sbNotassigned = new StringBuilder();
            List<object> lstValues = new List<object>();
            string query = "Select * from Employees where Status='Working' and RecordStatus=1 and EmployeeId in (" + ParameterList(EmployeeIds, lstValues) + ")";
            DataTable dtEmployeeId = eTime_ReturnDataTableWithParameters(query, "", lstValues.ToArray());
            foreach (DataRow drEmployeeId in dtEmployeeId.Rows)
            {
                string empIdtemp = drEmployeeId["EmployeeId"].ToString();
                string empcodetemp = drEmployeeId["EmployeeCode"].ToString();

                string empNametemp = drEmployeeId["EmployeeName"].ToString();
                string DepartmentIdtemp = drEmployeeId["DepartmentId"].ToString();
                // Department and location are kept to narrow the peer search below to colleagues
                // in the same department and location.
                string Locationtemp = drEmployeeId["Location"].ToString();
                string EmployeeId = empIdtemp;
                string EmployeeCode = empcodetemp;
                string EmployeeName = empNametemp + "(" + empcodetemp + ")";
                string department = DepartmentIdtemp;
                string location = Locationtemp;

                // The form and its structure are read for each employee. The inner join yields no
                // row for a form without a structure, and then nothing is assigned to that
                // employee.
                query = "Select * from Perform_ReviewForm inner join Perform_ReviewStructure on Perform_ReviewForm.ReviewStructureId=Perform_ReviewStructure.ReviewStructureId where ReviewFormId=" + ReviewFormId;
                DataTable dtreviewform = eTime_ReturnDataTable(query);
                foreach (DataRow drReviewForm in dtreviewform.Rows)
                {
                    string reviewperoid = drReviewForm["ReviewPeroid"].ToString();
                    string ReviewFormName = drReviewForm["ReviewFormName"].ToString();
                    string ReviewStructureName = drReviewForm["ReviewStructureName"].ToString();
                    string ReviewStructureId = drReviewForm["ReviewStructureId"].ToString();
                    // The period bounds are parsed from the stored value's text. A NULL bound
                    // becomes an empty string, and Convert.ToDateTime throws FormatException on
                    // it.
                    DateTime ReviewPeroidFromDateTemp = Convert.ToDateTime(drReviewForm["ReviewPeriodBeginMonth"].ToString());
                    DateTime ReviewPeroidFromToDateTemp = Convert.ToDateTime(drReviewForm["ReviewPeriodEndMonth"].ToString());
                    // All questions of the form are loaded once per form row. Each rater kind
                    // below inserts only the questions whose IsBelongTo flag is set for that kind.
                    query = "select * from Perform_ReviewFormQuestionaire where ReviewFormId=" + ReviewFormId;
                    DataTable dtreviewquestion = eTime_ReturnDataTable(query);
                    // Structure flags are read as booleans, with NULL counting as off.
                    bool IsEmployeeReviewHimself = drReviewForm["IsEmployeeReviewHimself"] != DBNull.Value && Convert.ToBoolean(drReviewForm["IsEmployeeReviewHimself"]);
                    bool IsManagerReviewEmployee = drReviewForm["IsManagerReviewEmployee"] != DBNull.Value && Convert.ToBoolean(drReviewForm["IsManagerReviewEmployee"]);
                    bool IsIncludePrimaryManager = drReviewForm["IsIncludePrimaryManager"] != DBNull.Value && Convert.ToBoolean(drReviewForm["IsIncludePrimaryManager"]);
                    bool IsIncludeSecondaryManager = drReviewForm["IsIncludeSecondaryManager"] != DBNull.Value && Convert.ToBoolean(drReviewForm["IsIncludeSecondaryManager"]);
                    bool IsDirectEmployeeReviewManager = drReviewForm["IsDirectEmployeeReviewManager"] != DBNull.Value && Convert.ToBoolean(drReviewForm["IsDirectEmployeeReviewManager"]);
                    bool IsReviewPeerEmployee = drReviewForm["IsReviewPeerEmployee"] != DBNull.Value && Convert.ToBoolean(drReviewForm["IsReviewPeerEmployee"]);
                    // MonthInc is the cycle length in months: 1, 3, 6 or 12 for Monthly,
                    // Quarterly, Semi Annually and Annually. Any other text keeps 1.
                    int MonthInc = 1;
             
                    #region Set MonthInc
                    if (reviewperoid == "Monthly")
                    {
                        MonthInc = 1;
                    }
                    else if (reviewperoid == "Quarterly")
                    {
                        MonthInc = 3;
                    }
                    else if (reviewperoid == "Semi Annually")
                    {
                        MonthInc = 6;
                    }
                    else if (reviewperoid == "Annually")
                    {
                        MonthInc = 12;
                    }
                    #endregion

                    // Walks the cycles from the period start while a cycle start is on or before
                    // the period end. For 2024-04-01 to 2025-03-01, Quarterly gives cycles
                    // starting in April, July, October and January, each ending the day before the
                    // next start. The January cycle therefore runs to 2025-03-31.
                    while (ReviewPeroidFromDateTemp <= ReviewPeroidFromToDateTemp)
                    {
                        string ReviewPeroidFromDate = ReviewPeroidFromDateTemp.ToString("yyyy-MM-dd");
                        // The start moves forward before the end date is computed, so each cycle
                        // ends one day before the next start. This also handles months of
                        // different lengths.
                        ReviewPeroidFromDateTemp = ReviewPeroidFromDateTemp.AddMonths(MonthInc);
                        string ReviewPeroidToDate = ReviewPeroidFromDateTemp.AddDays(-1).ToString("yyyy-MM-dd");
                        #region Set IsEmployeeReviewHimself
                        if (IsEmployeeReviewHimself)
                        {
                            // The existence checks wrap dates in #, as Access date literals, while
                            // the inserts write them as quoted text. Any existing Self row for the
                            // employee, form and cycle start skips the whole Self set for that
                            // cycle.
                            query = "select Count(*) from Perform_EmployeesPerformReview where EmployeeId=" + EmployeeId + " and ParticipantType='Self' and ReviewFormId=" + ReviewFormId + " and ReviewPeroidFromDate=#" + ReviewPeroidFromDate + "#";
                            if (eTime_ExecuteScalarInt(query) > 0)
                            {
                                sbNotassigned.AppendLine("Self Review Form is already assigned to Employee-" + EmployeeName + " for the review cycle-" + ReviewPeroidFromDateTemp.ToString("MMM-yyyy"));
                            }
                            else
                            {
                                // Only questions flagged IsBelongToSelf are inserted. A form with
                                // none of them adds no Self rows and reports nothing.
                                foreach (DataRow drQuestion in dtreviewquestion.Rows)
                                {
                                    if (drQuestion["IsBelongToSelf"] != DBNull.Value && Convert.ToBoolean(drQuestion["IsBelongToSelf"]))
                                    {
                                        string ReviewFormQuestionaireId = drQuestion["ReviewFormQuestionaireId"].ToString();
                                        // One row per Self question. MainEmployeeId and EmployeeId
                                        // both hold the employee, and ManagerId is 0.
                                        // LastUpdatedon and the rating columns are not set here,
                                        // so the reports treat the row as not yet reviewed.
                                        query = "Insert into Perform_EmployeesPerformReview(MainEmployeeId,ReviewFormId,ReviewFormQuestionaireId,EmployeeId,ManagerId,ParticipantType,ReviewPeroidFromDate,ReviewPeroidToDate) Values(" + EmployeeId + "," + ReviewFormId + "," + ReviewFormQuestionaireId + "," + EmployeeId + "," + 0 + ",'Self','" + ReviewPeroidFromDate + "','" + ReviewPeroidToDate + "')";
                                        eTime_ExecuteNonQuery(query);
                                    }
                                }
                            }
                        }
                        #endregion
                        #region Set IsDirectEmployeeReviewManager
                        if (IsDirectEmployeeReviewManager)
                        {
                            // Reportees are the working employees whose primary reporting manager
                            // is this employee. Each of them reviews this employee.
                            query = "select distinct EmployeeReportingManagers.EmployeeId from EmployeeReportingManagers inner join Employees on EmployeeReportingManagers.EmployeeId=Employees.EmployeeId  where Status='Working' and  ReportingManagerId=" + EmployeeId + " and ManagerLevel='Primary'";
                            DataTable dtemployeeId = eTime_ReturnDataTable(query);
                            foreach (DataRow drEmployeeIdInner in dtemployeeId.Rows)
                            {
                                string EmployeeIdnew = drEmployeeIdInner["EmployeeId"].ToString();
                                // The duplicate check runs per reportee. A reportee already
                                // assigned for this cycle is skipped and reported, and the others
                                // are still added.
                                query = "select Count(*) from Perform_EmployeesPerformReview where EmployeeId=" + EmployeeIdnew + " and ManagerId=" + EmployeeId + " and ParticipantType='DirectReportee' and ReviewFormId=" + ReviewFormId + " and ReviewPeroidFromDate=#" + ReviewPeroidFromDate + "#";
                                int TotalAssinged = eTime_ExecuteScalarInt(query);
                                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                                
                                if (TotalAssinged > 0)
                                {
                                    sbNotassigned.AppendLine("DirectReportee Review Form is already assigned to Employee-" + EmployeeName + " for the review cycle-" + ReviewPeroidFromDateTemp.ToString("MMM-yyyy"));
                                }
                                else
                                {
                                    foreach (DataRow drQuestion in dtreviewquestion.Rows)
                                    {
                                        if (drQuestion["IsBelongToDirectReportee"] != DBNull.Value && Convert.ToBoolean(drQuestion["IsBelongToDirectReportee"]))
                                        {
                                            string ReviewFormQuestionaireId = drQuestion["ReviewFormQuestionaireId"].ToString();
                                            // In reportee rows, MainEmployeeId and ManagerId hold
                                            // the reviewed manager and EmployeeId holds the
                                            // reportee. That is how EmployeeReviewFormList and the
                                            // report methods find the rater.
                                            query = "Insert into Perform_EmployeesPerformReview(MainEmployeeId,ReviewFormId,ReviewFormQuestionaireId,EmployeeId,ManagerId,ParticipantType,ReviewPeroidFromDate,ReviewPeroidToDate) Values(" + EmployeeId + "," + ReviewFormId + "," + ReviewFormQuestionaireId + "," + EmployeeIdnew + "," + EmployeeId + ",'DirectReportee','" + ReviewPeroidFromDate + "','" + ReviewPeroidToDate + "')";
                                            eTime_ExecuteNonQuery(query);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        #region Set IsReviewPeerEmployee
                        if (IsReviewPeerEmployee)
                        {
                            // Peers are found through the employee's primary manager. TOP 1 keeps
                            // a single manager even when several primary links exist.
                            query = "select Top 1  ReportingManagerId from EmployeeReportingManagers inner join Employees on EmployeeReportingManagers.EmployeeId=Employees.EmployeeId  where Status='Working' and  EmployeeReportingManagers.EmployeeId=" + EmployeeId + " and ManagerLevel='Primary'";
                            int ReportingManagerId = eTime_ExecuteScalarInt(query);
                            // Peers are the manager's other working primary reportees in the same
                            // department and location as the employee. The employee is excluded by
                            // id.
                            query = "select distinct EmployeeReportingManagers.EmployeeId from EmployeeReportingManagers inner join Employees on EmployeeReportingManagers.EmployeeId=Employees.EmployeeId  where Status='Working' and  ReportingManagerId=" + ReportingManagerId.ToString() + " and ManagerLevel='Primary' and EmployeeReportingManagers.EmployeeId<>" + EmployeeId + " and Employees.DepartmentId=" + department + " and Employees.Location=" + location;
                            DataTable dtemployeeId = eTime_ReturnDataTable(query);
                            foreach (DataRow drEmployeeIdInner in dtemployeeId.Rows)
                            {
                                string EmployeeIdnew = drEmployeeIdInner["EmployeeId"].ToString();
                                // The check matches on the peer and the reviewed employee, so each
                                // peer pairing is skipped or added on its own.
                                query = "select Count(*) from Perform_EmployeesPerformReview where EmployeeId=" + EmployeeIdnew + " and MainEmployeeId=" + EmployeeId + " and ParticipantType='PeerEmployee' and ReviewFormId=" + ReviewFormId + " and ReviewPeroidFromDate=#" + ReviewPeroidFromDate + "#";
                                int TotalAssinged = eTime_ExecuteScalarInt(query);
                                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                               
                                if (TotalAssinged > 0)
                                {
                                    sbNotassigned.AppendLine("Peer Employee Review Form is already assigned to Employee-" + EmployeeName + " for the review cycle-" + ReviewPeroidFromDateTemp.ToString("MMM-yyyy"));

                                }
                                else
                                {
                                    foreach (DataRow drQuestion in dtreviewquestion.Rows)
                                    {
                                        if (drQuestion["IsBelongToPeerEmployee"] != DBNull.Value && Convert.ToBoolean(drQuestion["IsBelongToPeerEmployee"]))
                                        {
                                            string ReviewFormQuestionaireId = drQuestion["ReviewFormQuestionaireId"].ToString();
                                            // Peer rows store the reviewed employee as
                                            // MainEmployeeId, the peer as EmployeeId, and 0 as
                                            // ManagerId.
                                            query = "Insert into Perform_EmployeesPerformReview(MainEmployeeId,ReviewFormId,ReviewFormQuestionaireId,EmployeeId,ManagerId,ParticipantType,ReviewPeroidFromDate,ReviewPeroidToDate) Values(" + EmployeeId + "," + ReviewFormId + "," + ReviewFormQuestionaireId + "," + EmployeeIdnew + ",0,'PeerEmployee','" + ReviewPeroidFromDate + "','" + ReviewPeroidToDate + "')";
                                            eTime_ExecuteNonQuery(query);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        #region Set IsIncludePrimaryManager
                        if (IsIncludePrimaryManager)
                        {
                            // Primary managers are joined through ReportingManagerId, so only
                            // managers who are still working are included.
                            query = "select distinct ReportingManagerId from EmployeeReportingManagers inner join Employees on EmployeeReportingManagers.ReportingManagerId=Employees.EmployeeId where Status='Working' and EmployeeReportingManagers.EmployeeId=" + EmployeeId + " and ManagerLevel='Primary'";
                            DataTable dtemployeeId = eTime_ReturnDataTable(query);
                            foreach (DataRow drEmployeeIdInner in dtemployeeId.Rows)
                            {
                                string ReportingManagerId = drEmployeeIdInner["ReportingManagerId"].ToString();
                                query = "select Count(*) from Perform_EmployeesPerformReview where EmployeeId=" + EmployeeId + " and ManagerId=" + ReportingManagerId + " and ParticipantType='PrimaryManager' and ReviewFormId=" + ReviewFormId + " and ReviewPeroidFromDate=#" + ReviewPeroidFromDate + "#";
                                int TotalAssinged = eTime_ExecuteScalarInt(query);
                                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                                // The manager's code and name are fetched for the skip message
                                // before the count is tested, so the lookup runs on both paths.
                                string ManagerCode = objEmployeeDAL.GetEmployeeCodeWithEmployeeNameByEmployeeId(ReportingManagerId);
                                if (TotalAssinged > 0)
                                {
                                    sbNotassigned.AppendLine("Self Review Form is already assigned to Employee-" + EmployeeName + " for the review cycle-" +  ReviewPeroidFromDateTemp.ToString("MMM-yyyy") + " for the Manager Review-" + ManagerCode);
                                }
                                else
                                {
                                    foreach (DataRow drQuestion in dtreviewquestion.Rows)
                                    {
                                        if (drQuestion["IsBelongtoManager"] != DBNull.Value && Convert.ToBoolean(drQuestion["IsBelongtoManager"]))
                                        {
                                            string ReviewFormQuestionaireId = drQuestion["ReviewFormQuestionaireId"].ToString();
                                            // Manager rows keep the employee in both
                                            // MainEmployeeId and EmployeeId and the manager in
                                            // ManagerId. The questions used are those flagged
                                            // IsBelongtoManager.
                                            query = "Insert into Perform_EmployeesPerformReview(MainEmployeeId,ReviewFormId,ReviewFormQuestionaireId,EmployeeId,ManagerId,ParticipantType,ReviewPeroidFromDate,ReviewPeroidToDate) Values(" + EmployeeId + "," + ReviewFormId + "," + ReviewFormQuestionaireId + "," + EmployeeId + "," + ReportingManagerId + ",'PrimaryManager','" + ReviewPeroidFromDate + "','" + ReviewPeroidToDate + "')";
                                            eTime_ExecuteNonQuery(query);
                                        }
                                    }
                                }
                            }
                            
                        }
                        #endregion
                        #region Set IsIncludeSecondaryManager
                        if (IsIncludeSecondaryManager)
                        {
                           
                            // Secondary managers go through the same steps as primary ones with
                            // ManagerLevel 'Secondary', and they answer the same IsBelongtoManager
                            // questions.
                            query = "select distinct ReportingManagerId from EmployeeReportingManagers inner join Employees on EmployeeReportingManagers.ReportingManagerId=Employees.EmployeeId where Status='Working' and  EmployeeReportingManagers.EmployeeId=" + EmployeeId + " and ManagerLevel='Secondary'";
                            DataTable dtemployeeId = eTime_ReturnDataTable(query);
                            foreach (DataRow drEmployeeIdInner in dtemployeeId.Rows)
                            {
                                string ReportingManagerId = drEmployeeIdInner["ReportingManagerId"].ToString();
                                query = "select Count(*) from Perform_EmployeesPerformReview where EmployeeId=" + EmployeeId + " and ManagerId=" + ReportingManagerId + " and ParticipantType='SecondaryManager' and ReviewFormId=" + ReviewFormId + " and ReviewPeroidFromDate=#" + ReviewPeroidFromDate + "#";
                                int TotalAssinged = eTime_ExecuteScalarInt(query);
                                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                                string ManagerCode = objEmployeeDAL.GetEmployeeCodeWithEmployeeNameByEmployeeId(ReportingManagerId);
                                if (TotalAssinged > 0)
                                {
                                    sbNotassigned.AppendLine("Self Review Form is already assigned to Employee-" + EmployeeName + " for the review cycle-" + ReviewPeroidFromDateTemp.ToString("MMM-yyyy") + " for the Manager Review-" + ManagerCode);

                                }
                                else
                                {
                                    foreach (DataRow drQuestion in dtreviewquestion.Rows)
                                    {
                                        if (drQuestion["IsBelongtoManager"] != DBNull.Value && Convert.ToBoolean(drQuestion["IsBelongtoManager"]))
                                        {
                                            string ReviewFormQuestionaireId = drQuestion["ReviewFormQuestionaireId"].ToString();
                                            // Secondary rows differ from primary rows only in
                                            // ParticipantType, which is what the reports filter
                                            // on.
                                            query = "Insert into Perform_EmployeesPerformReview(MainEmployeeId,ReviewFormId,ReviewFormQuestionaireId,EmployeeId,ManagerId,ParticipantType,ReviewPeroidFromDate,ReviewPeroidToDate) Values(" + EmployeeId + "," + ReviewFormId + "," + ReviewFormQuestionaireId + "," + EmployeeId + "," + ReportingManagerId + ",'SecondaryManager','" + ReviewPeroidFromDate + "','" + ReviewPeroidToDate + "')";
                                            eTime_ExecuteNonQuery(query);
                                        }
                                    }
                                }
                            }
                          
                        }
                        #endregion
                    }
               
                }
            }
            // An empty message buffer means every applicable row was inserted, or that nothing
            // applied, for example when no working employee matched. Both cases return the success
            // text.
            string strreturn = sbNotassigned.ToString();
            if (string.IsNullOrWhiteSpace(strreturn))
            {
                strreturn = "Review form Assigned Successfully.";
            }
            return strreturn;
        }
    }
}
