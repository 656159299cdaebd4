/*
 * Loads one shift-definition row into this object's App_Shift_* fields, so later attendance logic
 * on the same instance can read the shift's times, breaks, grace and partial-day rules. Each
 * time-of-day column is appended to the processing date string from the logs object and parsed,
 * which puts every shift time on that one date. Missing numeric columns become 0 and missing flags
 * become false. Unset half-day or quarter-day marks become 23:59 on that date. Each call
 * overwrites every field, so the fields always describe the last row loaded.
 */
namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : eTimeMate.DatabaseGlobal, System.IDisposable
    {
        /// <summary>
        /// Columns read without a DBNull check (ShiftId, the break flags, IsGraceTimeApplicable)
        /// throw InvalidCastException when null, because Convert cannot turn DBNull into a number
        /// or bool.
        /// </summary>
        public void SetShiftParameterValue(System.Data.DataRow objDataRow, ralroNor.ClassObj.ProcessAttLogs objAttendanceLogs) {
            this.App_Shift_ShiftId = System.Convert.ToInt16(objDataRow["ShiftId"]);
            // Begin and end are both built on the same processing date. A shift from 22:00 to
            // 06:00 therefore gets an EndTime earlier than its BeginTime, and nothing here moves
            // it to the next day.
            this.App_Shift_BeginTime = System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objDataRow["BeginTime"].ToString());
            this.App_Shift_EndTime = System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objDataRow["EndTime"].ToString());

            this.App_Shift_Break1 = System.Convert.ToBoolean(objDataRow["Break1"]);
            this.App_Shift_Break2 = System.Convert.ToBoolean(objDataRow["Break2"]);

            // Break times are parsed whether or not Break1 or Break2 is set. The columns must
            // still hold text that parses once appended to the date, even for shifts without
            // breaks.
            this.App_Shift_Break1BeginTime = System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objDataRow["Break1BeginTime"].ToString());
            this.App_Shift_Break1EndTime = System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objDataRow["Break1EndTime"].ToString());
            this.App_Shift_Break2BeginTime = System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objDataRow["Break2BeginTime"].ToString());
            this.App_Shift_Break2EndTime = System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objDataRow["Break2EndTime"].ToString());

            this.App_Shift_IsGraceTimeApplicable = System.Convert.ToBoolean(objDataRow["IsGraceTimeApplicable"]);
            // DBNull.ToString() is empty, so a null, empty or whitespace-only GraceTime gives 0.
            // Any other value must parse as Int16: "15" gives 15, while "40000" throws
            // OverflowException.
            this.App_Shift_GraceTime = objDataRow["GraceTime"].ToString().Trim() == "" ? 0 : System.Convert.ToInt16(objDataRow["GraceTime"]);

            // A blank or null code becomes ""; otherwise the value is kept untrimmed.
            this.App_Shift_ShiftCode = objDataRow["ShiftCode"].ToString().Trim() == "" ? "" : System.Convert.ToString(objDataRow["ShiftCode"]);

            // Durations use an explicit DBNull check rather than the blank-string test above. Null
            // gives 0, but an empty string stored in the column would still throw.
            this.App_Shift_ShiftDuration = objDataRow["ShiftDuration"] != System.DBNull.Value ? System.Convert.ToInt16(objDataRow["ShiftDuration"]) : 0;
            this.App_Shift_Break1Duration = objDataRow["Break1Duration"] != System.DBNull.Value ? System.Convert.ToInt16(objDataRow["Break1Duration"]) : 0;
            this.App_Shift_Break2Duration = objDataRow["Break2Duration"] != System.DBNull.Value ? System.Convert.ToInt16(objDataRow["Break2Duration"]) : 0;

            this.App_Shift_PunchBeginDuration = objDataRow["PunchBeginDuration"] != System.DBNull.Value ? System.Convert.ToInt16(objDataRow["PunchBeginDuration"]) : 0;
            this.App_Shift_PunchEndDuration = objDataRow["PunchEndDuration"] != System.DBNull.Value ? System.Convert.ToInt16(objDataRow["PunchEndDuration"]) : 0;
            // A flag is true only when the column is non-null and converts to true; null gives
            // false.
            this.App_Shift_IsPunchBeginDuration = objDataRow["IsPunchBeginDuration"] != System.DBNull.Value && System.Convert.ToBoolean(objDataRow["IsPunchBeginDuration"]) == true ? true : false;
            this.App_Shift_IsPunchEndDuration = objDataRow["IsPunchEndDuration"] != System.DBNull.Value && System.Convert.ToBoolean(objDataRow["IsPunchEndDuration"]) == true ? true : false;

            this.App_Shift_IsPartialDayApplicable = objDataRow["IsPartialDayApplicable"] != System.DBNull.Value && System.Convert.ToBoolean(objDataRow["IsPartialDayApplicable"]) == true ? true : false;
            // Convert.ToString turns DBNull into an empty string, so these partial-day strings are
            // never null.
            this.App_Shift_PartialDay = System.Convert.ToString(objDataRow["PartialDay"]);
            this.App_Shift_HalfDayDays = System.Convert.ToString(objDataRow["HalfDayDays"]);
            this.App_Shift_IsPartialDay2Applicable = objDataRow["IsPartialDay2Applicable"] != System.DBNull.Value && System.Convert.ToBoolean(objDataRow["IsPartialDay2Applicable"]) == true ? true : false;
            this.App_Shift_PartialDay2 = System.Convert.ToString(objDataRow["PartialDay2"]);
            this.App_Shift_HalfDay2Days = System.Convert.ToString(objDataRow["HalfDay2Days"]);
            this.App_Shift_PartialDayBeginTime = System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objDataRow["PartialDayBeginTime"]?.ToString());
            this.App_Shift_PartialDayEndTime = System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objDataRow["PartialDayEndTime"]?.ToString());

            this.App_Shift_IsMarkHalfDayTime = objDataRow["IsMarkHalfDayTime"] != System.DBNull.Value && System.Convert.ToBoolean(objDataRow["IsMarkHalfDayTime"]) == true ? true : false;
            this.App_Shift_IsMarkHalfEarlyBy = objDataRow["IsMarkHalfEarlyBy"] != System.DBNull.Value && System.Convert.ToBoolean(objDataRow["IsMarkHalfEarlyBy"]) == true ? true : false;
            this.App_Shift_IsThirdFourthEarlyBy = objDataRow["IsThirdFourthEarlyBy"] != System.DBNull.Value && System.Convert.ToBoolean(objDataRow["IsThirdFourthEarlyBy"]) == true ? true : false;

            // An unset threshold defaults to 23:59 on the processing date. Any time compared
            // against it on that date falls at or before the threshold, so an unset mark behaves
            // as end of day.
            this.App_Shift_MarkHalfDayTime = objDataRow["MarkHalfDayTime"] == System.DBNull.Value ? System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " 23:59") : System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objDataRow["MarkHalfDayTime"].ToString());
            this.App_Shift_MarkHalfEarlyTime = objDataRow["MarkHalfEarlyTime"] == System.DBNull.Value ? System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " 23:59") : System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objDataRow["MarkHalfEarlyTime"].ToString());
            this.App_Shift_MarkhirdFourthEarlyByDayTime = objDataRow["MarkhirdFourthEarlyByDayTime"] == System.DBNull.Value ? System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " 23:59") : System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objDataRow["MarkhirdFourthEarlyByDayTime"].ToString());
            this.App_Shift_MarkQuarterDayTime = objDataRow["MarkQuarterDayTime"] == System.DBNull.Value ? System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " 23:59") : System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objDataRow["MarkQuarterDayTime"].ToString());
            this.App_Shift_MarkThreeQuarterDayTime = objDataRow["MarkThreeQuarterDayTime"] == System.DBNull.Value ? System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " 23:59") : System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objDataRow["MarkThreeQuarterDayTime"].ToString());

            // HalfDayStartFrom has no DBNull fallback, unlike the mark times above.
            this.App_Shift_HalfDayStartFrom = System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objDataRow["HalfDayStartFrom"].ToString());
            // Null HalfDayGraceTime gives 0.
            this.App_Shift_HalfDayGraceTime = objDataRow["HalfDayGraceTime"] != System.DBNull.Value ? System.Convert.ToInt16(objDataRow["HalfDayGraceTime"]) : 0;

            // A null schedule type defaults to the string "Static"; any stored value is copied as
            // is.
            this.App_Shift_ShiftScheduleType = objDataRow["ShiftScheduleType"] == System.DBNull.Value ? "Static" : System.Convert.ToString(objDataRow["ShiftScheduleType"]);
            this.App_Shift_IsFlexiShiftEndNextDay = objDataRow["IsFlexiShiftEndNextDay"] != System.DBNull.Value && System.Convert.ToBoolean(objDataRow["IsFlexiShiftEndNextDay"]) == true ? true : false;
            // Although IsFlexiShiftEndNextDay is read, this time is still placed on the processing
            // date. Any next-day shift must be applied by whoever reads the field.
            this.App_Shift_FlexiShiftNextDayEndTime = System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objDataRow["FlexiShiftNextDayEndTime"].ToString());

            // The Break1 punch window and minimum break duration default to 0 when null, like the
            // other Int16 settings.
            this.App_Shift_Break1PunchBeginBefore = objDataRow["Break1PunchBeginBefore"] != System.DBNull.Value ? System.Convert.ToInt16(objDataRow["Break1PunchBeginBefore"]) : 0;
            this.App_Shift_Break1PunchEndAfter = objDataRow["Break1PunchEndAfter"] != System.DBNull.Value ? System.Convert.ToInt16(objDataRow["Break1PunchEndAfter"]) : 0;
            this.App_Shift_MinBreak1Duration = objDataRow["MinBreak1Duration"] != System.DBNull.Value ? System.Convert.ToInt16(objDataRow["MinBreak1Duration"]) : 0;
        }
    }
}
