/*
 * Gathers everything an attendance calculation needs for one employee on one date: the master
 * punch-begin duration, the employee's category rules, up to nine shift slots and a view of the
 * punches sorted by LogDate. The constructor reads the Employees row first, because the category
 * and the shift group both come from it. Each shift found in the group goes to
 * SetMultiShiftParameterValue, which turns its clock times into full date-times on the attendance
 * date and writes them into the numbered fields of its slot. Punches are read from one or two
 * monthly DeviceLogs tables and merged into one table before the view is built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance_MultiShift : DatabaseGlobal
    {
        /// <summary>
        /// Loads what GetEmployeeIntime_OutTime_InDeviceId_OutDeviceId reads for one employee and
        /// one attendance date, as CalculateAttendance loads its own App_* fields: the master
        /// punch window, the employee's category rules, the nine slots of the employee's
        /// multi-shift group (MultiShiftGroups.ShiftIds in order, each a MultiShifts row) and the
        /// employee's punches of that date and the next (for slots that end after midnight).
        /// </summary>
        public CalculateAttendance_MultiShift(string AttendanceDate, string EmployeeId)
        {
            DataGridDAL objDataGridDAL = new DataGridDAL();
            // .Date drops any time part of the given string, so the slot times and the punch
            // window below all start from midnight of the attendance date. A string that cannot be
            // parsed throws here, before any query runs.
            DateTime dtAttendanceDate = Convert.ToDateTime(AttendanceDate).Date;

            // Only the first row of the view is read. An empty view leaves
            // App_MasterSettings_PunchBeginDuration unassigned, while a null value sets it to 0.
            DataTable dtMasterSettings = objDataGridDAL.getDataGridRecordsWithSQL(DatabaseGlobal.vw_AttCalculation_MasterSettingsDetails, "");
            if (dtMasterSettings.Rows.Count > 0)
                App_MasterSettings_PunchBeginDuration = dtMasterSettings.Rows[0]["PunchBeginDuration"] == DBNull.Value ? 0 : Convert.ToInt32(dtMasterSettings.Rows[0]["PunchBeginDuration"]);

            DataTable dtEmployee = eTime_ReturnDataTableWithParameters("select CategoryId, MultiShiftGroupId from Employees where EmployeeId=@p0", "", Convert.ToInt64(EmployeeId));
            // With no employee row, loading ends here: category rules, slots and
            // objAttCalculationPunchDataView are all left unset.
            if (dtEmployee.Rows.Count == 0) return;
            // A null CategoryId or MultiShiftGroupId becomes 0 and is still used in the lookups
            // below, rather than stopping the load.
            int intCategoryId = dtEmployee.Rows[0]["CategoryId"] == DBNull.Value ? 0 : Convert.ToInt32(dtEmployee.Rows[0]["CategoryId"]);
            int intMultiShiftGroupId = dtEmployee.Rows[0]["MultiShiftGroupId"] == DBNull.Value ? 0 : Convert.ToInt32(dtEmployee.Rows[0]["MultiShiftGroupId"]);

            DataTable dtCategory = eTime_ReturnDataTableWithParameters("select * from Categories where CategoryId=@p0", "", intCategoryId);
            if (dtCategory.Rows.Count > 0)
            {
                DataRow cateDataRow = dtCategory.Rows[0];
                App_Category_GraceTimeForLateComing = cateDataRow["GraceTimeForLateComing"] == DBNull.Value ? 0 : Convert.ToInt32(cateDataRow["GraceTimeForLateComing"]);
                App_Category_IsConsiderEarlyComingPunch = cateDataRow["IsConsiderEarlyComingPunch"] != DBNull.Value && Convert.ToBoolean(cateDataRow["IsConsiderEarlyComingPunch"]);
                App_Category_IsConsiderLateGoingPunch = cateDataRow["IsConsiderLateGoingPunch"] != DBNull.Value && Convert.ToBoolean(cateDataRow["IsConsiderLateGoingPunch"]);
                // DBNull.ToString gives an empty string, so a null ForSinglePunch is stored as ""
                // rather than null.
                App_Category_ForSinglePunch = cateDataRow["ForSinglePunch"].ToString();
            }

            // The group's shifts fill the slots in the order the group lists them.
            List<string> objShiftIds = new MultiShiftGroupDAL().GetMultiShiftGroupDetails(intMultiShiftGroupId).MultiShiftListIds ?? new List<string>();
            // All shift rows are read once and then filtered in memory for each slot with
            // DataTable.Select, instead of running one query per slot.
            DataTable dtMultiShifts = objDataGridDAL.getDataGridRecords("MultiShift_AttCalculation", "");
            // Slot n takes the n-th id of the group. Ids past the ninth are ignored, and a group
            // of three ids fills slots 1 to 3 and leaves 4 to 9 unset.
            for (int intSlot = 1; intSlot <= 9 && intSlot <= objShiftIds.Count; intSlot++)
            {
                // Each id string goes through Convert.ToInt32 before it enters the filter
                // expression, so a non-numeric id throws a FormatException and stops the
                // constructor.
                DataRow[] drMultiShift = dtMultiShifts.Select("MultiShiftId=" + Convert.ToInt32(objShiftIds[intSlot - 1]));
                // An id with no shift row leaves its slot unset without moving later shifts down.
                // With ids 5, 99 and 7, where 99 has no row, slots 1 and 3 are filled and slot 2
                // is not.
                if (drMultiShift.Length > 0)
                    SetMultiShiftParameterValue(intSlot, drMultiShift[0], dtAttendanceDate);
            }

            // Punches of the attendance date and the next day, from each month table they fall in.
            DataTable dtPunches = new DataTable();
            // Months run from the first day of the attendance month up to the day after the
            // attendance date. Only the last day of a month therefore reaches the next month: the
            // 15th reads one table, while the last day of a month reads that month and the next.
            for (DateTime dtMonth = new DateTime(dtAttendanceDate.Year, dtAttendanceDate.Month, 1); dtMonth <= dtAttendanceDate.AddDays(1); dtMonth = dtMonth.AddMonths(1))
            {
                // M_yyyy writes the month without a leading zero, so the third month gives
                // DeviceLogs_3_ followed by the four-digit year.
                string strTableName = "DeviceLogs_" + dtMonth.ToString("M_yyyy");
                DataTable dtMonthPunches = new DataTable();
                try
                {
                    // String.Replace swaps every occurrence of DeviceLogs in the view text for the
                    // month table name. Both tables get the same window, from midnight of the
                    // attendance date to 23:59:59 of the next day, so each returns only its own
                    // share of the two days.
                    dtMonthPunches = eTime_ReturnDataTableWithParameters(DatabaseGlobal.vw_AttCalculation_DeviceLogsDetails.Replace("DeviceLogs", strTableName)
                        + " where Employees.EmployeeId=@p0 and LogDate between @p1 and @p2", "",
                        Convert.ToInt64(EmployeeId), dtAttendanceDate.ToString("yyyy-MM-dd") + " 00:00:00", dtAttendanceDate.AddDays(1).ToString("yyyy-MM-dd") + " 23:59:59");
                }
                catch (Exception)
                {
                    // A month without a punch table has no punches.
                }
                // Merging into the empty dtPunches takes the schema of the first table that has
                // columns. A table left empty by a failed query adds neither columns nor rows.
                dtPunches.Merge(dtMonthPunches);
            }
            // If no month query succeeded, dtPunches has no LogDate column, so the sort is left
            // blank; sorting on a missing column would throw.
            objAttCalculationPunchDataView = new DataView(dtPunches, "", dtPunches.Columns.Contains("LogDate") ? "LogDate asc" : "", DataViewRowState.CurrentRows);
        }

        /// <summary>
        /// Copies one MultiShifts row into the fields of one slot. Begin and end are put on the
        /// attendance date; an end before the begin ends on the next day.
        /// </summary>
        private void SetMultiShiftParameterValue(int intSlot, DataRow objDataRow, DateTime dtAttendanceDate)
        {
            int intMultiShiftId = Convert.ToInt32(objDataRow["MultiShiftId"]);
            // The joined text is parsed with Convert.ToDateTime in the current culture, so
            // BeginTime and EndTime must be stored in a time form it accepts; anything else throws
            // and stops the whole load.
            DateTime dtBeginTime = Convert.ToDateTime(dtAttendanceDate.ToString("yyyy-MM-dd") + " " + objDataRow["BeginTime"].ToString());
            DateTime dtEndTime = Convert.ToDateTime(dtAttendanceDate.ToString("yyyy-MM-dd") + " " + objDataRow["EndTime"].ToString());
            // With BeginTime 22:00 and EndTime 06:00 the begin is later, so the end moves to 06:00
            // of the next day and the flag is true. Equal times count as the same day and give a
            // slot of zero length.
            bool blIsEndOnNextDay = dtBeginTime > dtEndTime;
            if (blIsEndOnNextDay) dtEndTime = dtEndTime.AddDays(1);
            // Null flags read as false and null durations as 0.
            bool blIsPunchBeginDuration = objDataRow["IsPunchBeginDuration"] != DBNull.Value && Convert.ToBoolean(objDataRow["IsPunchBeginDuration"]);
            int intPunchBeginDuration = objDataRow["PunchBeginDuration"] != DBNull.Value ? Convert.ToInt32(objDataRow["PunchBeginDuration"]) : 0;
            bool blIsPunchEndDuration = objDataRow["IsPunchEndDuration"] != DBNull.Value && Convert.ToBoolean(objDataRow["IsPunchEndDuration"]);
            int intPunchEndDuration = objDataRow["PunchEndDuration"] != DBNull.Value ? Convert.ToInt32(objDataRow["PunchEndDuration"]) : 0;
            bool blIsGraceTimeApplicable = objDataRow["IsGraceTimeApplicable"] != DBNull.Value && Convert.ToBoolean(objDataRow["IsGraceTimeApplicable"]);
            // GraceTime is tested through its text, so DBNull, blank and whitespace values all
            // give 0.
            int intGraceTime = objDataRow["GraceTime"].ToString().Trim() == "" ? 0 : Convert.ToInt32(objDataRow["GraceTime"]);

            // Each case writes the same ten values into the numbered fields of one slot. A slot
            // number outside 1 to 9 matches no case and changes nothing.
            switch (intSlot)
            {
                case 1: App_Shift_MultiShiftId1 = intMultiShiftId; App_Shift_MultiShiftBeginTime1 = dtBeginTime; App_Shift_MultiShiftEndTime1 = dtEndTime; APP_MultiShift_IsEndOnNextDay1 = blIsEndOnNextDay; App_MultiShift_IsPunchBeginDuration1 = blIsPunchBeginDuration; App_MultiShift_PunchBeginDuration1 = intPunchBeginDuration; App_MultiShift_IsPunchEndDuration1 = blIsPunchEndDuration; App_MultiShift_PunchEndDuration1 = intPunchEndDuration; App_MultiShift_IsGraceTimeApplicable1 = blIsGraceTimeApplicable; App_MultiShift_GraceTime1 = intGraceTime; break;
                case 2: App_Shift_MultiShiftId2 = intMultiShiftId; App_Shift_MultiShiftBeginTime2 = dtBeginTime; App_Shift_MultiShiftEndTime2 = dtEndTime; APP_MultiShift_IsEndOnNextDay2 = blIsEndOnNextDay; App_MultiShift_IsPunchBeginDuration2 = blIsPunchBeginDuration; App_MultiShift_PunchBeginDuration2 = intPunchBeginDuration; App_MultiShift_IsPunchEndDuration2 = blIsPunchEndDuration; App_MultiShift_PunchEndDuration2 = intPunchEndDuration; App_MultiShift_IsGraceTimeApplicable2 = blIsGraceTimeApplicable; App_MultiShift_GraceTime2 = intGraceTime; break;
                case 3: App_Shift_MultiShiftId3 = intMultiShiftId; App_Shift_MultiShiftBeginTime3 = dtBeginTime; App_Shift_MultiShiftEndTime3 = dtEndTime; APP_MultiShift_IsEndOnNextDay3 = blIsEndOnNextDay; App_MultiShift_IsPunchBeginDuration3 = blIsPunchBeginDuration; App_MultiShift_PunchBeginDuration3 = intPunchBeginDuration; App_MultiShift_IsPunchEndDuration3 = blIsPunchEndDuration; App_MultiShift_PunchEndDuration3 = intPunchEndDuration; App_MultiShift_IsGraceTimeApplicable3 = blIsGraceTimeApplicable; App_MultiShift_GraceTime3 = intGraceTime; break;
                case 4: App_Shift_MultiShiftId4 = intMultiShiftId; App_Shift_MultiShiftBeginTime4 = dtBeginTime; App_Shift_MultiShiftEndTime4 = dtEndTime; APP_MultiShift_IsEndOnNextDay4 = blIsEndOnNextDay; App_MultiShift_IsPunchBeginDuration4 = blIsPunchBeginDuration; App_MultiShift_PunchBeginDuration4 = intPunchBeginDuration; App_MultiShift_IsPunchEndDuration4 = blIsPunchEndDuration; App_MultiShift_PunchEndDuration4 = intPunchEndDuration; App_MultiShift_IsGraceTimeApplicable4 = blIsGraceTimeApplicable; App_MultiShift_GraceTime4 = intGraceTime; break;
                case 5: App_Shift_MultiShiftId5 = intMultiShiftId; App_Shift_MultiShiftBeginTime5 = dtBeginTime; App_Shift_MultiShiftEndTime5 = dtEndTime; APP_MultiShift_IsEndOnNextDay5 = blIsEndOnNextDay; App_MultiShift_IsPunchBeginDuration5 = blIsPunchBeginDuration; App_MultiShift_PunchBeginDuration5 = intPunchBeginDuration; App_MultiShift_IsPunchEndDuration5 = blIsPunchEndDuration; App_MultiShift_PunchEndDuration5 = intPunchEndDuration; App_MultiShift_IsGraceTimeApplicable5 = blIsGraceTimeApplicable; App_MultiShift_GraceTime5 = intGraceTime; break;
                case 6: App_Shift_MultiShiftId6 = intMultiShiftId; App_Shift_MultiShiftBeginTime6 = dtBeginTime; App_Shift_MultiShiftEndTime6 = dtEndTime; APP_MultiShift_IsEndOnNextDay6 = blIsEndOnNextDay; App_MultiShift_IsPunchBeginDuration6 = blIsPunchBeginDuration; App_MultiShift_PunchBeginDuration6 = intPunchBeginDuration; App_MultiShift_IsPunchEndDuration6 = blIsPunchEndDuration; App_MultiShift_PunchEndDuration6 = intPunchEndDuration; App_MultiShift_IsGraceTimeApplicable6 = blIsGraceTimeApplicable; App_MultiShift_GraceTime6 = intGraceTime; break;
                case 7: App_Shift_MultiShiftId7 = intMultiShiftId; App_Shift_MultiShiftBeginTime7 = dtBeginTime; App_Shift_MultiShiftEndTime7 = dtEndTime; APP_MultiShift_IsEndOnNextDay7 = blIsEndOnNextDay; App_MultiShift_IsPunchBeginDuration7 = blIsPunchBeginDuration; App_MultiShift_PunchBeginDuration7 = intPunchBeginDuration; App_MultiShift_IsPunchEndDuration7 = blIsPunchEndDuration; App_MultiShift_PunchEndDuration7 = intPunchEndDuration; App_MultiShift_IsGraceTimeApplicable7 = blIsGraceTimeApplicable; App_MultiShift_GraceTime7 = intGraceTime; break;
                case 8: App_Shift_MultiShiftId8 = intMultiShiftId; App_Shift_MultiShiftBeginTime8 = dtBeginTime; App_Shift_MultiShiftEndTime8 = dtEndTime; APP_MultiShift_IsEndOnNextDay8 = blIsEndOnNextDay; App_MultiShift_IsPunchBeginDuration8 = blIsPunchBeginDuration; App_MultiShift_PunchBeginDuration8 = intPunchBeginDuration; App_MultiShift_IsPunchEndDuration8 = blIsPunchEndDuration; App_MultiShift_PunchEndDuration8 = intPunchEndDuration; App_MultiShift_IsGraceTimeApplicable8 = blIsGraceTimeApplicable; App_MultiShift_GraceTime8 = intGraceTime; break;
                case 9: App_Shift_MultiShiftId9 = intMultiShiftId; App_Shift_MultiShiftBeginTime9 = dtBeginTime; App_Shift_MultiShiftEndTime9 = dtEndTime; APP_MultiShift_IsEndOnNextDay9 = blIsEndOnNextDay; App_MultiShift_IsPunchBeginDuration9 = blIsPunchBeginDuration; App_MultiShift_PunchBeginDuration9 = intPunchBeginDuration; App_MultiShift_IsPunchEndDuration9 = blIsPunchEndDuration; App_MultiShift_PunchEndDuration9 = intPunchEndDuration; App_MultiShift_IsGraceTimeApplicable9 = blIsGraceTimeApplicable; App_MultiShift_GraceTime9 = intGraceTime; break;
            }
        }
    }
}
