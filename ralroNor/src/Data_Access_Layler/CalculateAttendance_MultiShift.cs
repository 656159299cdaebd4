/*
 * Computes, for one employee on one attendance date, the in time, out time, device ids, worked
 * minutes, late minutes and early minutes for each of nine multi-shift slots. The results are
 * written onto the MultiShiftAttendanceLogs object the caller passes in. The method walks slot
 * numbers 1 to 9, and each slot has its own near-identical block. Each block reads that slot's
 * numbered App_Shift_ and App_MultiShift_ settings, the shared App_Category_ and
 * App_MasterSettings_ settings, and the rows of objAttCalculationPunchDataView. A block copies the
 * punches in its window, may trim early and late ones, picks in and out times, applies the
 * single-punch policy, then derives minutes from the stored HH:mm strings. The method only reads
 * those settings and the punch view, so they must describe this employee's shift and punches
 * before it is called.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Web;
using MySql.Data.MySqlClient;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using System.Xml.Serialization;
using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance_MultiShift : DatabaseGlobal
    {

        /// <summary>
        /// For each of the nine shift slots whose id is above 3, the method takes this employee's
        /// punches from objAttCalculationPunchDataView inside the slot's punch window. It picks the
        /// in and out times, applies the single-punch policy, and writes duration, late and early
        /// minutes onto objMultiShiftAttendanceLogs. Slots with an id of 3 or less are skipped, and
        /// their fields on the object are left as they were. The nine branches use the same steps
        /// with their own numbered settings and fields. Only slots 1 to 4 mark punch directions,
        /// and only slot 4 rolls an end that falls before the start into the next day.
        /// </summary>
        public void GetEmployeeIntime_OutTime_InDeviceId_OutDeviceId(MultiShiftAttendanceLogs objMultiShiftAttendanceLogs)
        {
            // One view variable serves all nine slots. Each block gives it a new filtered copy
            // before reading it. The filters may later swap it for a view over a smaller copy, or
            // for an empty view with no table, so the later steps test its Count before indexing
            // into it.
            DataView AttDriveDataView;
            // The four dates are shared by every slot. Each block sets the two window bounds
            // before it builds its view, and sets the two attendance bounds before any difference
            // is taken. A value left by an earlier slot is therefore never read by a later one.
            DateTime AttDrivePunchBeginDate, AttDrivePunchEndDate, AttDriveStartDate, AttDriveEndDate;
            // These doubles hold minute differences. They can be negative until the clamping step,
            // and they become whole ints only when written to the object. Each slot reassigns all
            // three, so no slot inherits another slot's minutes.
            double DayDuration, lateBy, earlyBy;

            #region Multi-shift-1
            //---------------------------------------- Multi-shift-1  ---------------------------------------------------

            for (int i = 1; i <= 9; i++)
            {
                // The else-if chain runs exactly one block for each value of i. Every block reads
                // the same inputs and writes only its own numbered fields on the object, so no
                // slot's result depends on an earlier slot having run.
                if (i == 1)
                {
                    // Only slots with an id above 3 are calculated. Every field for this slot is
                    // written inside this block, so a skipped slot keeps the values the caller
                    // passed in.
                    if (App_Shift_MultiShiftId1 > 3)
                    {

                        // Start of the punch window. The per-slot early allowance wins when its
                        // flag is set. Otherwise the master allowance applies if it is zero or
                        // more. A negative master value starts the window at the shift begin
                        // itself. Example: begin 09:00 with a master value of 30 opens the window
                        // at 08:30.
                        if (App_MultiShift_IsPunchBeginDuration1)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime1.AddMinutes(-App_MultiShift_PunchBeginDuration1);
                        else if (App_MasterSettings_PunchBeginDuration >= 0)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime1.AddMinutes(-App_MasterSettings_PunchBeginDuration);
                        else
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime1;

                        // The window end has only the per-slot allowance, with no master fallback.
                        // Example: end 18:00 with an allowance of 60 closes the window at 19:00;
                        // without the flag it closes at 18:00 exactly.
                        if (App_MultiShift_IsPunchEndDuration1)
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime1.AddMinutes(App_MultiShift_PunchEndDuration1);
                        else
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime1;


                        // ToTable() copies the matching source rows into a new table, so this view
                        // and every edit made through it (the AttDirection marks below) belong to
                        // the copy; objAttCalculationPunchDataView itself is not changed. Both
                        // bounds are inclusive. Each slot filters the full source on its own, so a
                        // punch inside two overlapping windows is used by both slots. The "LogDate
                        // asc" sort makes index 0 the earliest punch and the last row the latest,
                        // which the in, out and single-punch steps rely on.
                        AttDriveDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "LogDate >= '" + AttDrivePunchBeginDate + "' and LogDate <='" + AttDrivePunchEndDate + "' and EmployeeId=" + objMultiShiftAttendanceLogs.EmployeeId + "", "LogDate asc", DataViewRowState.CurrentRows);

                        // Edits are allowed on this view because the direction loop writes
                        // AttDirection through it.
                        AttDriveDataView.AllowDelete = true;
                        AttDriveDataView.AllowEdit = true;
                        string MultiShiftId1PunchRecords = "";
                        if (AttDriveDataView.Count > 0)
                        {
                            // The position counter is the only input to the direction. A punch's
                            // mark depends on how many earlier punches share this window, not on
                            // its time or device. Example: a duplicate punch at 08:56 right after
                            // 08:55 marks 08:56 as out, which flips every later mark in the
                            // window.
                            int AttDriveDataRecordIndex = 0;
                            // Enumerating the view follows its LogDate sort. AttDirection can be
                            // written inside the loop because neither the sort column nor the
                            // filter columns change. No row moves or drops out of the view while
                            // the loop walks it.
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {
                                string AttDrivePunchDirection = "";

                                // Directions alternate by position in the window, starting with
                                // "in" at index 0: punch 1 is in, 2 out, 3 in, and so on. Any
                                // direction already stored on the punch is overwritten on this
                                // copy.
                                if (AttDriveDataRecordIndex % 2 == 0)
                                    AttDrivePunchDirection = "in";
                                else
                                    AttDrivePunchDirection = "out";

                                // The mark is read twice: right away by the display list below,
                                // and later by the in-time search, after the filters have copied
                                // the rows with their marks. The punch table must have an
                                // AttDirection column for this assignment to succeed.
                                AttDriveDataRow["AttDirection"] = AttDrivePunchDirection;

                                // The display list is built from every punch in the widened
                                // window, before the early and late filters, so it can show
                                // punches that are left out of the in and out times. Each entry is
                                // "HH:mm(direction)", plus "ME" for DeviceId "5" or "OD" for
                                // DeviceId "2", and ends with a comma, e.g.
                                // "08:55(in),13:02(out)OD,". An empty window leaves the list as
                                // "".
                                MultiShiftId1PunchRecords = MultiShiftId1PunchRecords + "" + Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm") + "(" + AttDriveDataRow["AttDirection"] + ")" + (AttDriveDataRow["DeviceId"].ToString() == "5" ? "ME" : (AttDriveDataRow["DeviceId"].ToString() == "2" ? "OD" : "")) + ",";

                                AttDriveDataRecordIndex = AttDriveDataRecordIndex + 1;
                            }
                        }
                        // The list is assigned whether or not any punch was found. A slot with an
                        // empty window therefore ends with "" here, while its in and out fields
                        // keep what the caller passed.
                        objMultiShiftAttendanceLogs.MultiShift1PunchRecords = MultiShiftId1PunchRecords;
                        // When early punches are not considered, punches before the shift begin
                        // are dropped even though the widened window admitted them. The copy keeps
                        // the AttDirection values set above, so each punch keeps the parity it had
                        // in the full window.
                        if (App_Category_IsConsiderEarlyComingPunch == false)
                        {
                            // An empty window skips this filter and keeps the view built above,
                            // which has a table but no rows. The later steps only test Count, so
                            // this empty view and the table-less one below lead to the same
                            // outcome.
                            if (AttDriveDataView.Count > 0)
                            {
                                // ToTable() of the sorted view lists rows in ascending LogDate.
                                // Where keeps that order and CopyToDataTable keeps it again, and
                                // the new table's DefaultView has no sort of its own, so index 0
                                // stays the earliest punch. The test uses the full shift begin
                                // DateTime and keeps a punch exactly at the begin. With early
                                // punches ignored, the begin allowance still shapes the display
                                // list and the direction marks, but no punch before the begin can
                                // become the in time.
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) >= App_Shift_MultiShiftBeginTime1
                                                             select AttDriveDataRow;
                                // CopyToDataTable throws on an empty sequence, hence the Count()
                                // check. When nothing is left, a DataView with no table is used;
                                // its Count is 0, so the in, out and single-punch steps below are
                                // skipped.
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }

                        }
                        // Runs on the output of the early filter. With both settings off, only
                        // punches from the shift begin to the shift end, both inclusive, remain.
                        // The Count guard also skips the table-less view the early filter may have
                        // left.
                        if (App_Category_IsConsiderLateGoingPunch == false)
                        {
                            if (AttDriveDataView.Count > 0)
                            {
                                // This tests against the shift end itself, not the widened window
                                // end. Punches past the end sit at the tail of the sorted window,
                                // so dropping them leaves the marks of the kept punches unchanged.
                                // Example: end 18:00 with an end allowance of 60 lets 18:40 into
                                // the window and the list, and this filter then removes it.
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) <= App_Shift_MultiShiftEndTime1
                                                             select AttDriveDataRow;
                                // Count() runs the query once and CopyToDataTable runs it again.
                                // Both passes read the same copied table, so they agree on which
                                // rows remain.
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }
                        }

                        if (AttDriveDataView.Count > 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId1InTime = Convert.ToDateTime(AttDriveDataView[0]["LogDate"]).ToString("HH:mm");
                            // Convert.ToInt32 throws on DBNull, so the punch chosen as the in
                            // punch must carry a DeviceId value.
                            objMultiShiftAttendanceLogs.MultiShiftId1InDeviceId = Convert.ToInt32(AttDriveDataView[0]["DeviceId"]);
                            // The filtered DefaultView has no sort of its own, so this loop walks
                            // rows in the ascending order the copies kept. The first qualifying
                            // row is therefore the earliest one.
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {
                                // The in time is the first punch marked "in" or with a blank
                                // direction. The marks were set on the full window before
                                // filtering, so dropping early punches can change which punch
                                // qualifies. Example: window 08:50(in), 09:05(out), 13:00(in),
                                // 17:55(out), shift begin 09:00, early punches ignored. That
                                // leaves 09:05(out), 13:00(in), 17:55(out), so the in time is
                                // 13:00, not 09:05. If no row qualifies, the first remaining
                                // punch is used as the in time.
                                if (AttDriveDataRow["AttDirection"].ToString() == "in" || AttDriveDataRow["AttDirection"].ToString().Trim() == "")
                                {
                                    // Only hours and minutes are kept, so seconds are dropped and
                                    // every duration below is whole minutes.
                                    objMultiShiftAttendanceLogs.MultiShiftId1InTime = Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm");
                                    objMultiShiftAttendanceLogs.MultiShiftId1InDeviceId = Convert.ToInt32(AttDriveDataRow["DeviceId"]);
                                    // Stopping at the first match keeps the earliest qualifying
                                    // punch, so a later in punch in a split slot does not move the
                                    // in time. Example: 09:00(in), 13:00(out), 14:00(in) gives an
                                    // in time of 09:00.
                                    break;
                                }
                            }
                        }

                        // With two or more punches, the out time is the last remaining row
                        // whatever its direction mark, so it can be a punch marked "in". Example:
                        // 09:00(in), 13:00(out), 14:00(in) gives in 09:00 and out 14:00, a
                        // duration of 300 minutes with the 13:00 to 14:00 gap included.
                        if (AttDriveDataView.Count > 1)
                        {
                            // Each ToTable() call here makes a separate copy with the same rows in
                            // the same order. RecordsCount equals the view's Count, and
                            // RecordsCount - 1 picks the same latest punch in every copy.
                            int RecordsCount = AttDriveDataView.ToTable().Rows.Count;
                            // The row comes from ToTable() of the filtered view, whose order still
                            // follows the ascending LogDate sort, so index RecordsCount - 1 is the
                            // latest punch left.
                            objMultiShiftAttendanceLogs.MultiShiftId1OutTime = Convert.ToDateTime(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["LogDate"]).ToString("HH:mm");
                            // The out device comes from the same latest row, so the in and out
                            // device ids can differ. Example: in at 09:00 on device 1 and out at
                            // 18:02 on device 5 store 1 and 5.
                            objMultiShiftAttendanceLogs.MultiShiftId1OutDeviceId = Convert.ToInt32(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["DeviceId"]);
                        }

                        // Exactly one punch left: the category's single-punch policy decides the
                        // out time. The policy text is compared exactly, including case and
                        // spacing. Any other value assigns no out time, so the out fields keep
                        // what the object held.
                        if (AttDriveDataView.Count == 1)
                        {
                            // Starts as the default DateTime. Only the first two policies assign
                            // it and read it.
                            DateTime autopunchdate = new DateTime();
                            if (App_Category_ForSinglePunch == "In punch + 1 mins")
                            {

                                // Reads column ordinal 1 rather than a named column, so this
                                // depends on the column order of the punch table. Example: a
                                // single punch at 09:10 gives an out time of 09:11 and a duration
                                // of 1 minute.
                                autopunchdate = Convert.ToDateTime(AttDriveDataView[0][1]).AddMinutes(1);

                                // HH:mm wraps past midnight. If column 1 holds 23:59, the out time
                                // becomes "00:00". That out time is rebuilt at midnight on the
                                // attendance date, before the 23:59 start, and the next-day step
                                // skips "00:00". The duration therefore clamps to 0, and the
                                // zeroing step clears the late and early minutes.
                                objMultiShiftAttendanceLogs.MultiShiftId1OutTime = autopunchdate.ToString("HH:mm");
                                // DeviceId 4 is written only when the out time comes from the
                                // policy rather than from a punch.
                                objMultiShiftAttendanceLogs.MultiShiftId1OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "Shift End Time")
                            {

                                // The out time becomes the shift end's clock time. Example: punch
                                // 09:10 against an end of 18:00 gives 530 minutes. Early-by is 0
                                // when the shift end falls on the attendance date.
                                autopunchdate = App_Shift_MultiShiftEndTime1;

                                // A punch after the shift end can reach here when late punches are
                                // considered. Example: a punch at 18:20 against an end of 18:00
                                // gives in 18:20 and out 18:00. The negative duration is clamped
                                // to 0, which then clears the late and early minutes.
                                objMultiShiftAttendanceLogs.MultiShiftId1OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId1OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Absent")
                            {
                                // Out equal to in makes the duration 0, which zeroes the late and
                                // early minutes below as well.
                                objMultiShiftAttendanceLogs.MultiShiftId1OutTime = objMultiShiftAttendanceLogs.MultiShiftId1InTime;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
                            {
                                // Late minutes are set here only on a day with no leave, weekly
                                // off, comp off, restricted holiday or holiday, and only when the
                                // punch is after the shift begin.
                                if (Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnLeave) == false
                                                && Convert.ToBoolean(objMultiShiftAttendanceLogs.WeeklyOff) == false
                                                && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnCompOff) == false
                                                && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnRestrictedHoliday) == false
                                                && Convert.ToBoolean(objMultiShiftAttendanceLogs.Holiday) == false
                                                && Convert.ToDateTime(AttDriveDataView[0][1]) > App_Shift_MultiShiftBeginTime1)
                                {
                                    // These late minutes come from the raw value in column 1
                                    // measured against the full shift begin DateTime. They do not
                                    // come from the HH:mm in time that the general steps below
                                    // use. Example: begin 09:00, punch 09:25 and a category grace
                                    // of 10 give 25.
                                    double DurationlateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime1,
                                                          Convert.ToDateTime(AttDriveDataView[0][1]));
                                    // This uses the category's late-coming grace with a strict
                                    // less-than, unlike the per-slot grace further down. With a
                                    // grace of 10, 9 minutes late gives 0, while 10 minutes late
                                    // stays 10.
                                    if (DurationlateBy < App_Category_GraceTimeForLateComing)
                                        DurationlateBy = 0;
                                    // When the day-flag condition fails, nothing is written here.
                                    // The checks further down also keep the general late minutes
                                    // from being written, so MultiShiftId1LateBy keeps the value
                                    // the caller passed in.
                                    objMultiShiftAttendanceLogs.MultiShiftId1LateBy = Convert.ToInt32(DurationlateBy);
                                }

                                // The status fields are set to Present whatever the day flags are;
                                // only the late minutes depend on those flags.
                                objMultiShiftAttendanceLogs.MultiShift1Status = "Present";
                                // Only this branch writes status fields. The other policies, and
                                // the case with two or more punches, leave MultiShift1Status and
                                // the status codes as the caller passed them.
                                objMultiShiftAttendanceLogs.MultiShift1DetailedStatus = "Present";
                                objMultiShiftAttendanceLogs.MultiShift1DetailedStatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShift1StatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShiftId1OutTime = objMultiShiftAttendanceLogs.MultiShiftId1InTime;
                            }
                        }

                        // Both ends are rebuilt from AttendanceDate plus the stored "HH:mm", not
                        // from the punch's own date. When no punch was found, the in and out
                        // fields were not assigned above, so these use whatever the object already
                        // holds.
                        AttDriveStartDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId1InTime);
                        // Under the "Shift End Time" policy on a next-day slot, out is the end's
                        // clock time, and the step below moves it forward. Example: a shift from
                        // 22:00 to 06:00 with a single punch at 22:10 gives out 06:00 on the next
                        // day and 470 minutes.
                        AttDriveEndDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId1OutTime);
                        // A slot flagged as ending on the next day has its end moved forward one
                        // day. Example: in 22:05, out 06:02 gives 477 minutes instead of a
                        // negative value. An out time of exactly "00:00" is not moved and stays on
                        // the attendance date.
                        if (APP_MultiShift_IsEndOnNextDay1 == true && objMultiShiftAttendanceLogs.MultiShiftId1OutTime != "00:00")
                            AttDriveEndDate = AttDriveEndDate.AddDays(1);

                        DayDuration = CommonFunction.DateDiff(DateInterval.Minute, AttDriveStartDate, AttDriveEndDate);
                        // The arguments are ordered so that arriving after the shift begin and
                        // leaving before the shift end come out positive. The opposite cases come
                        // out negative and are clamped to 0 below. Example: shift end 18:00 and
                        // out 17:40 give an early-by of 20 before grace.
                        lateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime1, AttDriveStartDate);
                        earlyBy = CommonFunction.DateDiff(DateInterval.Minute, AttDriveEndDate, App_Shift_MultiShiftEndTime1);

                        if (App_MultiShift_IsGraceTimeApplicable1)
                        {
                            // Grace here is a threshold, not a deduction. The grace is subtracted
                            // first, negatives are clamped to 0 below, and the grace is added back
                            // to anything still positive. With a grace of 10: 7 minutes late gives
                            // 7-10=-3, then 0. Exactly 10 late gives 0 and stays 0. 15 late gives
                            // 5, then 5+10=15. Early leaving follows the same rule with the same
                            // grace.
                            lateBy = lateBy - App_MultiShift_GraceTime1;
                            earlyBy = earlyBy - App_MultiShift_GraceTime1;
                        }
                        #endregion
                        // A negative duration, such as an end before the start with no next-day
                        // flag, counts as 0 worked minutes.
                        if (DayDuration < 0) DayDuration = 0;
                        if (lateBy < 0) lateBy = 0;
                        if (earlyBy < 0) earlyBy = 0;
                        // Adding the grace back only to positive results means that once lateness
                        // or earliness passes the grace, the full amount is reported and not just
                        // the excess. The clamp has to run first, or a small lateness would come
                        // out as a negative value plus the grace.
                        if (lateBy > 0 && App_MultiShift_IsGraceTimeApplicable1)
                            lateBy = lateBy + App_MultiShift_GraceTime1;
                        if (earlyBy > 0 && App_MultiShift_IsGraceTimeApplicable1)
                            earlyBy = earlyBy + App_MultiShift_GraceTime1;

                        // The conversion happens after all clamping, so the stored duration is
                        // never negative.
                        objMultiShiftAttendanceLogs.MultiShiftId1Duration = Convert.ToInt32(DayDuration);
                        // The test reads the filtered view, the same one the single-punch step
                        // saw. It skips this write exactly when the Present policy handled a lone
                        // punch, including the case where that policy wrote no late minutes.
                        if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                            objMultiShiftAttendanceLogs.MultiShiftId1LateBy = Convert.ToInt32(lateBy);
                        // Unlike late minutes, early minutes are written in every case.
                        objMultiShiftAttendanceLogs.MultiShiftId1EarlyBy = Convert.ToInt32(earlyBy);
                        // A slot with no worked minutes reports no late or early minutes, whatever
                        // was computed above. This covers the single-punch policies that set out
                        // equal to in; only the late minutes of the "No System Entry (S.E)
                        // +Present" policy, set with the single punch above, are kept.
                        if (objMultiShiftAttendanceLogs.MultiShiftId1Duration == 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId1Duration = 0;
                            if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                                objMultiShiftAttendanceLogs.MultiShiftId1LateBy = 0;
                            objMultiShiftAttendanceLogs.MultiShiftId1EarlyBy = 0;

                        }

                    }
                }

                else
                            if (i == 2)
                {

                    // Slot 2 follows the slot 1 steps with the "2" settings and fields. The
                    // window, filter, in/out and grace rules noted on slot 1 apply unchanged.
                    if (App_Shift_MultiShiftId2 > 3)
                    {
                        //Get Punches
                        if (App_MultiShift_IsPunchBeginDuration2)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime2.AddMinutes(-App_MultiShift_PunchBeginDuration2);
                        else if (App_MasterSettings_PunchBeginDuration >= 0)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime2.AddMinutes(-App_MasterSettings_PunchBeginDuration);
                        else
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime2;

                        // Example for this slot: begin 14:00 with a per-slot early allowance of 15
                        // opens the window at 13:45. End 18:00 without the end flag closes it at
                        // 18:00, inclusive.
                        if (App_MultiShift_IsPunchEndDuration2)
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime2.AddMinutes(App_MultiShift_PunchEndDuration2);
                        else
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime2;



                        // A fresh copy of the full source is taken, so punches already used by
                        // slot 1 are available again if they fall inside this window.
                        AttDriveDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "LogDate >= '" + AttDrivePunchBeginDate + "' and LogDate <='" + AttDrivePunchEndDate + "' and EmployeeId=" + objMultiShiftAttendanceLogs.EmployeeId + "", "LogDate asc", DataViewRowState.CurrentRows);


                        AttDriveDataView.AllowDelete = true;
                        AttDriveDataView.AllowEdit = true;
                        string MultiShiftId2PunchRecords = "";
                        // Counts through a throwaway copy. The number equals
                        // AttDriveDataView.Count, which slot 1 reads directly.
                        if (AttDriveDataView.ToTable().Rows.Count > 0)
                        {
                            int AttDriveDataRecordIndex = 0;

                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {

                                string AttDrivePunchDirection = "";

                                // Parity restarts for this slot. The first punch of this window is
                                // "in" even if slot 1 marked the same punch "out".
                                if (AttDriveDataRecordIndex % 2 == 0)
                                    AttDrivePunchDirection = "in";
                                else
                                    AttDrivePunchDirection = "out";

                                AttDriveDataRow.BeginEdit();
                                AttDriveDataRow["AttDirection"] = AttDrivePunchDirection;

                                AttDriveDataRow.BeginEdit();
                                // Built before the early and late filters, so it can list punches
                                // that do not become the in or out time.
                                MultiShiftId2PunchRecords = MultiShiftId2PunchRecords + "" + Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm") + "(" + AttDriveDataRow["AttDirection"] + ")" + (AttDriveDataRow["DeviceId"].ToString() == "5" ? "ME" : (AttDriveDataRow["DeviceId"].ToString() == "2" ? "OD" : "")) + ",";

                                AttDriveDataRecordIndex = AttDriveDataRecordIndex + 1;
                            }
                        }

                        // Example: a window from 13:45 to 18:00 holding punches at 13:50 and
                        // 17:58, both on DeviceId 2, gives "13:50(in)OD,17:58(out)OD,".
                        objMultiShiftAttendanceLogs.MultiShift2PunchRecords = MultiShiftId2PunchRecords;
                        // Same early filter as slot 1, against slot 2's begin time.
                        if (App_Category_IsConsiderEarlyComingPunch == false)
                        {
                            // Example: begin 14:00, window from 13:45, punches 13:50(in),
                            // 14:05(out) and 17:58(in). With early punches ignored, only
                            // 14:05(out) and 17:58(in) remain.
                            if (AttDriveDataView.Count > 0)
                            {
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) >= App_Shift_MultiShiftBeginTime2
                                                             select AttDriveDataRow;
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }

                        }
                        // Example: end 18:00 with an end allowance of 20 admits 18:15. With late
                        // punches ignored, this filter removes it, and the kept rows keep their
                        // marks because 18:15 sat at the tail of the window.
                        if (App_Category_IsConsiderLateGoingPunch == false)
                        {
                            if (AttDriveDataView.Count > 0)
                            {
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) <= App_Shift_MultiShiftEndTime2
                                                             select AttDriveDataRow;
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }
                        }

                        if (AttDriveDataView.Count > 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId2InTime = Convert.ToDateTime(AttDriveDataView[0]["LogDate"]).ToString("HH:mm");
                            objMultiShiftAttendanceLogs.MultiShiftId2InDeviceId = Convert.ToInt32(AttDriveDataView[0]["DeviceId"]);
                            // In the example above, 14:05 is marked out and is passed over, so the
                            // in time is 17:58. The out step then takes 17:58 as the last row as
                            // well. That gives a duration of 0 and, through the zeroing step, no
                            // late or early minutes.
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {
                                // Uses the marks set in this slot's loop, which the filtered copy
                                // carried over.
                                if (AttDriveDataRow["AttDirection"].ToString() == "in" || AttDriveDataRow["AttDirection"].ToString().Trim() == "")
                                {
                                    objMultiShiftAttendanceLogs.MultiShiftId2InTime = Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm");
                                    objMultiShiftAttendanceLogs.MultiShiftId2InDeviceId = Convert.ToInt32(AttDriveDataRow["DeviceId"]);
                                    break;
                                }
                            }
                        }

                        if (AttDriveDataView.Count > 1)
                        {
                            // Example: 14:02(in), 17:55(out), 17:57(in) gives out 17:57, even
                            // though that punch is marked in, and a duration of 235 minutes.
                            int RecordsCount = AttDriveDataView.ToTable().Rows.Count;
                            objMultiShiftAttendanceLogs.MultiShiftId2OutTime = Convert.ToDateTime(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["LogDate"]).ToString("HH:mm");
                            objMultiShiftAttendanceLogs.MultiShiftId2OutDeviceId = Convert.ToInt32(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["DeviceId"]);
                        }

                        // Example for this slot: a single punch at 14:20 with the "Shift End Time"
                        // policy and an end of 18:00 gives 220 minutes.
                        if (AttDriveDataView.Count == 1)
                        {

                            DateTime autopunchdate = new DateTime();
                            if (App_Category_ForSinglePunch == "In punch + 1 mins")
                            {
                                // Example: a lone punch at 14:20 gives out 14:21 and device id 4.
                                // The duration is 1 minute, late is 20 against a 14:00 begin, and
                                // early is 219 against an 18:00 end, all before grace.
                                autopunchdate = Convert.ToDateTime(AttDriveDataView[0][1]).AddMinutes(1);

                                objMultiShiftAttendanceLogs.MultiShiftId2OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId2OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "Shift End Time")
                            {

                                autopunchdate = App_Shift_MultiShiftEndTime2;

                                objMultiShiftAttendanceLogs.MultiShiftId2OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId2OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Absent")
                            {
                                // Example: a lone punch at 14:20 gives in and out 14:20 and a
                                // duration of 0. This policy sets no status and no out device id
                                // here.
                                objMultiShiftAttendanceLogs.MultiShiftId2OutTime = objMultiShiftAttendanceLogs.MultiShiftId2InTime;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
                            {
                                // Convert.ToBoolean turns a null flag into false, so an unset flag
                                // does not block the late minutes. Any one of the five flags
                                // converting to true skips them.
                                if (Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnLeave) == false
                                                    && Convert.ToBoolean(objMultiShiftAttendanceLogs.WeeklyOff) == false
                                                    && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnCompOff) == false
                                                    && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnRestrictedHoliday) == false
                                                    && Convert.ToBoolean(objMultiShiftAttendanceLogs.Holiday) == false
                                                    && Convert.ToDateTime(AttDriveDataView[0][1]) > App_Shift_MultiShiftBeginTime2)
                                {
                                    // Example: begin 14:00, lone punch 14:07 and a category grace
                                    // of 10 give 7. That is under the grace, so it becomes 0.
                                    double DurationlateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime2,
                                                          Convert.ToDateTime(AttDriveDataView[0][1]));
                                    if (DurationlateBy < App_Category_GraceTimeForLateComing)
                                        DurationlateBy = 0;
                                    objMultiShiftAttendanceLogs.MultiShiftId2LateBy = Convert.ToInt32(DurationlateBy);
                                }

                                objMultiShiftAttendanceLogs.MultiShift2Status = "Present";
                                objMultiShiftAttendanceLogs.MultiShift2DetailedStatus = "Present";
                                objMultiShiftAttendanceLogs.MultiShift2DetailedStatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShift2StatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShiftId2OutTime = objMultiShiftAttendanceLogs.MultiShiftId2InTime;
                            }
                        }
                        AttDriveStartDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId2InTime);
                        AttDriveEndDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId2OutTime);
                        // Example: slot 2 from 20:00 to 02:00 with the next-day flag, in 20:03 and
                        // out 01:58, gives 355 minutes.
                        if (APP_MultiShift_IsEndOnNextDay2 == true && objMultiShiftAttendanceLogs.MultiShiftId2OutTime != "00:00")
                            AttDriveEndDate = AttDriveEndDate.AddDays(1);

                        DayDuration = CommonFunction.DateDiff(DateInterval.Minute, AttDriveStartDate, AttDriveEndDate);
                        // Continuing the 20:00 to 02:00 example, with the end DateTime on the next
                        // day: late is 3 and early is 2. With the grace of 5 in the example below,
                        // both go negative and end as 0.
                        lateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime2, AttDriveStartDate);
                        earlyBy = CommonFunction.DateDiff(DateInterval.Minute, AttDriveEndDate, App_Shift_MultiShiftEndTime2);
                        // Example with a grace of 5: arriving 4 minutes late gives 0, and arriving
                        // 8 minutes late gives 8-5=3, then 3+5=8.
                        if (App_MultiShift_IsGraceTimeApplicable2)
                        {
                            lateBy = lateBy - App_MultiShift_GraceTime2;
                            earlyBy = earlyBy - App_MultiShift_GraceTime2;
                        }


                        if (DayDuration < 0) DayDuration = 0;
                        if (lateBy < 0) lateBy = 0;
                        if (earlyBy < 0) earlyBy = 0;
                        if (lateBy > 0 && App_MultiShift_IsGraceTimeApplicable2)
                            lateBy = lateBy + App_MultiShift_GraceTime2;
                        if (earlyBy > 0 && App_MultiShift_IsGraceTimeApplicable2)
                            earlyBy = earlyBy + App_MultiShift_GraceTime2;
                        objMultiShiftAttendanceLogs.MultiShiftId2Duration = Convert.ToInt32(DayDuration);
                        if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                            objMultiShiftAttendanceLogs.MultiShiftId2LateBy = Convert.ToInt32(lateBy);
                        objMultiShiftAttendanceLogs.MultiShiftId2EarlyBy = Convert.ToInt32(earlyBy);

                        // Same zeroing as slot 1: no worked minutes means no late or early
                        // minutes, but for the late minutes of a single punch under "No System
                        // Entry (S.E) +Present".
                        if (objMultiShiftAttendanceLogs.MultiShiftId2Duration == 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId2Duration = 0;
                            if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                                objMultiShiftAttendanceLogs.MultiShiftId2LateBy = 0;
                            objMultiShiftAttendanceLogs.MultiShiftId2EarlyBy = 0;

                        }

                    }
                }

                else
                                if (i == 3)
                {

                    // Slot 3 follows the slot 1 steps with the "3" settings and fields.
                    if (App_Shift_MultiShiftId3 > 3)
                    {
                        //Get Punches
                        if (App_MultiShift_IsPunchBeginDuration3)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime3.AddMinutes(-App_MultiShift_PunchBeginDuration3);
                        else if (App_MasterSettings_PunchBeginDuration >= 0)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime3.AddMinutes(-App_MasterSettings_PunchBeginDuration);
                        else
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime3;

                        // The window end has no master fallback here either; without the per-slot
                        // flag, punches after the shift end are outside the window.
                        if (App_MultiShift_IsPunchEndDuration3)
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime3.AddMinutes(App_MultiShift_PunchEndDuration3);
                        else
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime3;

                        // A fresh copy of the full source, so the marks from slots 1 and 2 do not
                        // carry over.
                        AttDriveDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "LogDate >= '" + AttDrivePunchBeginDate + "' and LogDate <='" + AttDrivePunchEndDate + "' and EmployeeId=" + objMultiShiftAttendanceLogs.EmployeeId + "", "LogDate asc", DataViewRowState.CurrentRows);


                        AttDriveDataView.AllowDelete = true;
                        AttDriveDataView.AllowEdit = true;
                        string MultiShiftId3PunchRecords = "";
                        if (AttDriveDataView.ToTable().Rows.Count > 0)
                        {
                            int AttDriveDataRecordIndex = 0;
                            // The direction string is declared outside the loop here. Each pass
                            // assigns it before use, so it never carries over the previous row's
                            // value.
                            string AttDrivePunchDirection = "";
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {

                                // Position parity from 0 again: with four punches in this window
                                // they become in, out, in, out.
                                if (AttDriveDataRecordIndex % 2 == 0)
                                    AttDrivePunchDirection = "in";
                                else
                                    AttDrivePunchDirection = "out";

                                AttDriveDataRow["AttDirection"] = AttDrivePunchDirection;
                                // Incrementing before the list entry is built does not shift the
                                // marks. The entry reads the direction already written on the row.
                                AttDriveDataRecordIndex = AttDriveDataRecordIndex + 1;

                                // Built from the widened window before filtering, in the same
                                // format as slot 1.
                                MultiShiftId3PunchRecords = MultiShiftId3PunchRecords + "" + Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm") + "(" + AttDriveDataRow["AttDirection"] + ")" + (AttDriveDataRow["DeviceId"].ToString() == "5" ? "ME" : (AttDriveDataRow["DeviceId"].ToString() == "2" ? "OD" : "")) + ",";
                            }
                        }
                        // Example: a window from 07:00 to 15:30 with punches at 07:10, 07:35,
                        // 11:00 and 15:25 gives "07:10(in),07:35(out),11:00(in),15:25(out),".
                        objMultiShiftAttendanceLogs.MultiShift3PunchRecords = MultiShiftId3PunchRecords;
                        // Both filters depend on the marks made above being present on the copy,
                        // because the in-time search reads them afterwards.
                        if (App_Category_IsConsiderEarlyComingPunch == false)
                        {
                            if (AttDriveDataView.Count > 0)
                            {
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) >= App_Shift_MultiShiftBeginTime3
                                                             select AttDriveDataRow;
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }

                        }
                        // Example: end 15:30 with late punches ignored keeps 15:25, and drops a
                        // 15:40 punch that an end allowance let into the window.
                        if (App_Category_IsConsiderLateGoingPunch == false)
                        {
                            if (AttDriveDataView.Count > 0)
                            {
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) <= App_Shift_MultiShiftEndTime3
                                                             select AttDriveDataRow;
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }
                        }

                        // Example with early punches considered: the four punches above give in
                        // 07:10 and out 15:25, which is 495 minutes. Against 07:30 to 15:30, late
                        // is -20, clamped to 0, and early is 5 before grace.
                        if (AttDriveDataView.Count > 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId3InTime = Convert.ToDateTime(AttDriveDataView[0]["LogDate"]).ToString("HH:mm");
                            objMultiShiftAttendanceLogs.MultiShiftId3InDeviceId = Convert.ToInt32(AttDriveDataView[0]["DeviceId"]);
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {
                                // If the early filter removed the first "in", the in time moves to
                                // the next punch marked "in".
                                if (AttDriveDataRow["AttDirection"].ToString() == "in" || AttDriveDataRow["AttDirection"].ToString().Trim() == "")
                                {
                                    objMultiShiftAttendanceLogs.MultiShiftId3InTime = Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm");
                                    objMultiShiftAttendanceLogs.MultiShiftId3InDeviceId = Convert.ToInt32(AttDriveDataRow["DeviceId"]);
                                    break;
                                }
                            }
                        }

                        // Out is the last remaining row, even when its mark is "in".
                        if (AttDriveDataView.Count > 1)
                        {
                            int RecordsCount = AttDriveDataView.ToTable().Rows.Count;
                            objMultiShiftAttendanceLogs.MultiShiftId3OutTime = Convert.ToDateTime(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["LogDate"]).ToString("HH:mm");
                            objMultiShiftAttendanceLogs.MultiShiftId3OutDeviceId = Convert.ToInt32(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["DeviceId"]);
                        }

                        // Example for this slot: a single punch at 07:40 with "In punch + 1 mins"
                        // gives out 07:41 and a duration of 1 minute.
                        if (AttDriveDataView.Count == 1)
                        {

                            DateTime autopunchdate = new DateTime();
                            if (App_Category_ForSinglePunch == "In punch + 1 mins")
                            {

                                autopunchdate = Convert.ToDateTime(AttDriveDataView[0][1]).AddMinutes(1);

                                objMultiShiftAttendanceLogs.MultiShiftId3OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId3OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "Shift End Time")
                            {

                                // Example: shift end 15:30 with a lone punch at 07:40 gives out
                                // 15:30 and 470 minutes. Late is 10 against a 07:30 begin, before
                                // grace.
                                autopunchdate = App_Shift_MultiShiftEndTime3;

                                objMultiShiftAttendanceLogs.MultiShiftId3OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId3OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Absent")
                            {
                                objMultiShiftAttendanceLogs.MultiShiftId3OutTime = objMultiShiftAttendanceLogs.MultiShiftId3InTime;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
                            {
                                if (Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnLeave) == false
                                                && Convert.ToBoolean(objMultiShiftAttendanceLogs.WeeklyOff) == false
                                                && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnCompOff) == false
                                                && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnRestrictedHoliday) == false
                                                && Convert.ToBoolean(objMultiShiftAttendanceLogs.Holiday) == false
                                                && Convert.ToDateTime(AttDriveDataView[0][1]) > App_Shift_MultiShiftBeginTime3)
                                {
                                    // Example: begin 07:30, lone punch 07:52 and a category grace
                                    // of 10 give 22.
                                    double DurationlateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime3,
                                                          Convert.ToDateTime(AttDriveDataView[0][1]));
                                    if (DurationlateBy < App_Category_GraceTimeForLateComing)
                                        DurationlateBy = 0;
                                    objMultiShiftAttendanceLogs.MultiShiftId3LateBy = Convert.ToInt32(DurationlateBy);
                                }

                                objMultiShiftAttendanceLogs.MultiShift3Status = "Present";
                                objMultiShiftAttendanceLogs.MultiShift3DetailedStatus = "Present";
                                objMultiShiftAttendanceLogs.MultiShift3DetailedStatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShift3StatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShiftId3OutTime = objMultiShiftAttendanceLogs.MultiShiftId3InTime;
                            }

                        }




                        // Built from AttendanceDate and "HH:mm", so the seconds of the punch are
                        // already gone.
                        AttDriveStartDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId3InTime);
                        AttDriveEndDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId3OutTime);
                        // Without the next-day flag, an out time after midnight gives an end
                        // earlier than the start and a duration clamped to 0.
                        if (APP_MultiShift_IsEndOnNextDay3 == true && objMultiShiftAttendanceLogs.MultiShiftId3OutTime != "00:00")
                            AttDriveEndDate = AttDriveEndDate.AddDays(1);


                        // Example: in 07:35 and out 15:25 against 07:30 to 15:30 give 470 minutes,
                        // 5 late and 5 early, before grace.
                        DayDuration = CommonFunction.DateDiff(DateInterval.Minute, AttDriveStartDate, AttDriveEndDate);
                        lateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime3, AttDriveStartDate);
                        earlyBy = CommonFunction.DateDiff(DateInterval.Minute, AttDriveEndDate, App_Shift_MultiShiftEndTime3);
                        // Example with a grace of 15: leaving 15 minutes early gives 0, and
                        // leaving 20 minutes early gives 20.
                        if (App_MultiShift_IsGraceTimeApplicable3)
                        {
                            lateBy = lateBy - App_MultiShift_GraceTime3;
                            earlyBy = earlyBy - App_MultiShift_GraceTime3;
                        }


                        if (DayDuration < 0) DayDuration = 0;
                        if (lateBy < 0) lateBy = 0;
                        if (earlyBy < 0) earlyBy = 0;
                        if (lateBy > 0 && App_MultiShift_IsGraceTimeApplicable3)
                            lateBy = lateBy + App_MultiShift_GraceTime3;
                        if (earlyBy > 0 && App_MultiShift_IsGraceTimeApplicable3)
                            earlyBy = earlyBy + App_MultiShift_GraceTime3;
                        objMultiShiftAttendanceLogs.MultiShiftId3Duration = Convert.ToInt32(DayDuration);
                        if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                            objMultiShiftAttendanceLogs.MultiShiftId3LateBy = Convert.ToInt32(lateBy);
                        objMultiShiftAttendanceLogs.MultiShiftId3EarlyBy = Convert.ToInt32(earlyBy);
                        // Same zeroing as slot 1.
                        if (objMultiShiftAttendanceLogs.MultiShiftId3Duration == 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId3Duration = 0;
                            if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                                objMultiShiftAttendanceLogs.MultiShiftId3LateBy = 0;
                            objMultiShiftAttendanceLogs.MultiShiftId3EarlyBy = 0;

                        }

                    }
                }

                else
                                    if (i == 4)
                {

                    // Slot 4 follows the slot 1 steps with the "4" settings and fields, plus the
                    // rollover after the next-day step.
                    if (App_Shift_MultiShiftId4 > 3)
                    {
                        //Get Punches
                        if (App_MultiShift_IsPunchBeginDuration4)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime4.AddMinutes(-App_MultiShift_PunchBeginDuration4);
                        else if (App_MasterSettings_PunchBeginDuration >= 0)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime4.AddMinutes(-App_MasterSettings_PunchBeginDuration);
                        else
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime4;

                        // Example: an end DateTime at midnight after the attendance date, with an
                        // allowance of 30, closes the window at 00:30 that day.
                        if (App_MultiShift_IsPunchEndDuration4)
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime4.AddMinutes(App_MultiShift_PunchEndDuration4);
                        else
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime4;



                        // A fresh copy of the full source for this slot's window.
                        AttDriveDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "LogDate >= '" + AttDrivePunchBeginDate + "' and LogDate <='" + AttDrivePunchEndDate + "' and EmployeeId=" + objMultiShiftAttendanceLogs.EmployeeId + "", "LogDate asc", DataViewRowState.CurrentRows);


                        AttDriveDataView.AllowDelete = true;
                        AttDriveDataView.AllowEdit = true;
                        string MultiShiftId4PunchRecords = "";
                        if (AttDriveDataView.ToTable().Rows.Count > 0)
                        {
                            int AttDriveDataRecordIndex = 0;
                            string AttDrivePunchDirection = "";
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {

                                // Parity restarts at index 0 for this slot's window.
                                if (AttDriveDataRecordIndex % 2 == 0)
                                    AttDrivePunchDirection = "in";
                                else
                                    AttDrivePunchDirection = "out";

                                AttDriveDataRow["AttDirection"] = AttDrivePunchDirection;
                                AttDriveDataRecordIndex = AttDriveDataRecordIndex + 1;

                                // Example: punches at 15:55, 20:00, 20:30 and 23:58 give
                                // "15:55(in),20:00(out),20:30(in),23:58(out),".
                                MultiShiftId4PunchRecords = MultiShiftId4PunchRecords + "" + Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm") + "(" + AttDriveDataRow["AttDirection"] + ")" + (AttDriveDataRow["DeviceId"].ToString() == "5" ? "ME" : (AttDriveDataRow["DeviceId"].ToString() == "2" ? "OD" : "")) + ",";
                            }
                        }
                        objMultiShiftAttendanceLogs.MultiShift4PunchRecords = MultiShiftId4PunchRecords;
                        if (App_Category_IsConsiderEarlyComingPunch == false)
                        {
                            if (AttDriveDataView.Count > 0)
                            {
                                // Example: begin 16:00 with early punches ignored drops 15:55,
                                // leaving 20:00(out), 20:30(in) and 23:58(out). The in-time search
                                // then passes over 20:00 and takes 20:30.
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) >= App_Shift_MultiShiftBeginTime4
                                                             select AttDriveDataRow;
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }

                        }
                        if (App_Category_IsConsiderLateGoingPunch == false)
                        {
                            if (AttDriveDataView.Count > 0)
                            {
                                // When the end DateTime is midnight after the attendance date, a
                                // punch exactly at that midnight passes this inclusive test. Its
                                // out time "00:00" is later moved forward by the rollover below.
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) <= App_Shift_MultiShiftEndTime4
                                                             select AttDriveDataRow;
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }
                        }

                        if (AttDriveDataView.Count > 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId4InTime = Convert.ToDateTime(AttDriveDataView[0]["LogDate"]).ToString("HH:mm");
                            objMultiShiftAttendanceLogs.MultiShiftId4InDeviceId = Convert.ToInt32(AttDriveDataView[0]["DeviceId"]);
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {
                                // Reads the marks set in this slot's loop, which the filters
                                // carried over.
                                if (AttDriveDataRow["AttDirection"].ToString() == "in" || AttDriveDataRow["AttDirection"].ToString().Trim() == "")
                                {
                                    objMultiShiftAttendanceLogs.MultiShiftId4InTime = Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm");
                                    objMultiShiftAttendanceLogs.MultiShiftId4InDeviceId = Convert.ToInt32(AttDriveDataRow["DeviceId"]);
                                    break;
                                }
                            }
                        }
                        // With two or more rows, out is the latest remaining punch.
                        if (AttDriveDataView.Count > 1)
                        {
                            // Example: 16:02(in), 20:00(out), 20:30(in), 23:58(out) gives out
                            // 23:58. Without the next-day flag it stays on the attendance date,
                            // after the start, so the rollover does not fire.
                            int RecordsCount = AttDriveDataView.ToTable().Rows.Count;
                            objMultiShiftAttendanceLogs.MultiShiftId4OutTime = Convert.ToDateTime(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["LogDate"]).ToString("HH:mm");
                            objMultiShiftAttendanceLogs.MultiShiftId4OutDeviceId = Convert.ToInt32(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["DeviceId"]);
                        }

                        // Example: one punch at 16:05 with "No System Entry (S.E) +Absent" gives
                        // out 16:05 and a duration of 0.
                        if (AttDriveDataView.Count == 1)
                        {

                            DateTime autopunchdate = new DateTime();
                            if (App_Category_ForSinglePunch == "In punch + 1 mins")
                            {

                                // Example: a lone punch at 23:59 gives out "00:00". Unlike in the
                                // other slots, the rollover below moves that end to the next
                                // midnight, so the duration is 1 minute rather than 0.
                                autopunchdate = Convert.ToDateTime(AttDriveDataView[0][1]).AddMinutes(1);

                                objMultiShiftAttendanceLogs.MultiShiftId4OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId4OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "Shift End Time")
                            {

                                // Example: shift 16:00 to 00:00 with a lone punch at 16:05 gives
                                // out "00:00". The rollover below moves that end to the next day,
                                // which gives 475 minutes.
                                autopunchdate = App_Shift_MultiShiftEndTime4;

                                objMultiShiftAttendanceLogs.MultiShiftId4OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId4OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Absent")
                            {
                                objMultiShiftAttendanceLogs.MultiShiftId4OutTime = objMultiShiftAttendanceLogs.MultiShiftId4InTime;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
                            {
                                if (Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnLeave) == false
                                                         && Convert.ToBoolean(objMultiShiftAttendanceLogs.WeeklyOff) == false
                                                         && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnCompOff) == false
                                                         && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnRestrictedHoliday) == false
                                                         && Convert.ToBoolean(objMultiShiftAttendanceLogs.Holiday) == false
                                                         && Convert.ToDateTime(AttDriveDataView[0][1]) > App_Shift_MultiShiftBeginTime4)
                                {
                                    // Example: begin 16:00, lone punch 16:12 and a category grace
                                    // of 10 give 12.
                                    double DurationlateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime4,
                                                          Convert.ToDateTime(AttDriveDataView[0][1]));
                                    if (DurationlateBy < App_Category_GraceTimeForLateComing)
                                        DurationlateBy = 0;
                                    objMultiShiftAttendanceLogs.MultiShiftId4LateBy = Convert.ToInt32(DurationlateBy);
                                }

                                objMultiShiftAttendanceLogs.MultiShift4Status = "Present";
                                objMultiShiftAttendanceLogs.MultiShift4DetailedStatus = "Present";
                                objMultiShiftAttendanceLogs.MultiShift4DetailedStatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShift4StatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShiftId4OutTime = objMultiShiftAttendanceLogs.MultiShiftId4InTime;
                            }

                        }

                        AttDriveStartDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId4InTime);
                        AttDriveEndDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId4OutTime);
                        // Runs before the rollover below, so a flagged slot whose out time is not
                        // "00:00" already has the end on the next day, and the rollover does not
                        // fire.
                        if (APP_MultiShift_IsEndOnNextDay4 == true && objMultiShiftAttendanceLogs.MultiShiftId4OutTime != "00:00")
                            AttDriveEndDate = AttDriveEndDate.AddDays(1);

                        // Only slot 4 has this rollover. If the end still falls before the start,
                        // it moves forward one more day. Example: in 23:50, out 00:20, no next-day
                        // flag gives 30 minutes instead of a negative value clamped to 0. It also
                        // catches an out time of "00:00", which the next-day step above leaves on
                        // the attendance date.
                        if (AttDriveStartDate > AttDriveEndDate)
                        {
                            // Example: shift 16:00 to 00:00 without the next-day flag, in 16:02
                            // and out "00:00" gives 478 minutes after this step.
                            AttDriveEndDate = AttDriveEndDate.AddDays(1);
                        }


                        // Example: in 16:02 and out 23:58 on the same date need no rollover. They
                        // give 476 minutes, 2 late, and 2 early against an end at the following
                        // midnight.
                        DayDuration = CommonFunction.DateDiff(DateInterval.Minute, AttDriveStartDate, AttDriveEndDate);
                        lateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime4, AttDriveStartDate);
                        earlyBy = CommonFunction.DateDiff(DateInterval.Minute, AttDriveEndDate, App_Shift_MultiShiftEndTime4);
                        // Same threshold grace rule as slot 1, using slot 4's grace.
                        if (App_MultiShift_IsGraceTimeApplicable4)
                        {
                            lateBy = lateBy - App_MultiShift_GraceTime4;
                            earlyBy = earlyBy - App_MultiShift_GraceTime4;
                        }

                        if (DayDuration < 0) DayDuration = 0;
                        if (lateBy < 0) lateBy = 0;
                        if (earlyBy < 0) earlyBy = 0;
                        if (lateBy > 0 && App_MultiShift_IsGraceTimeApplicable4)
                            lateBy = lateBy + App_MultiShift_GraceTime4;
                        if (earlyBy > 0 && App_MultiShift_IsGraceTimeApplicable4)
                            earlyBy = earlyBy + App_MultiShift_GraceTime4;
                        objMultiShiftAttendanceLogs.MultiShiftId4Duration = Convert.ToInt32(DayDuration);
                        if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                            objMultiShiftAttendanceLogs.MultiShiftId4LateBy = Convert.ToInt32(lateBy);
                        objMultiShiftAttendanceLogs.MultiShiftId4EarlyBy = Convert.ToInt32(earlyBy);
                        // Same zeroing as slot 1.
                        if (objMultiShiftAttendanceLogs.MultiShiftId4Duration == 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId4Duration = 0;
                            if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                                objMultiShiftAttendanceLogs.MultiShiftId4LateBy = 0;
                            objMultiShiftAttendanceLogs.MultiShiftId4EarlyBy = 0;

                        }
                    }
                }

                else
                                        if (i == 5)
                {

                    // Slot 5 takes its window and policies from the "5" settings. Unlike slots 1
                    // to 4, it does not write directions.
                    if (App_Shift_MultiShiftId5 > 3)
                    {
                        //Get Punches
                        if (App_MultiShift_IsPunchBeginDuration5)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime5.AddMinutes(-App_MultiShift_PunchBeginDuration5);
                        else if (App_MasterSettings_PunchBeginDuration >= 0)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime5.AddMinutes(-App_MasterSettings_PunchBeginDuration);
                        else
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime5;

                        // Example: end 12:00 with an end allowance of 30 closes the window at
                        // 12:30.
                        if (App_MultiShift_IsPunchEndDuration5)
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime5.AddMinutes(App_MultiShift_PunchEndDuration5);
                        else
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime5;



                        // No edit flags are set because nothing is written through this view.
                        AttDriveDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "LogDate >= '" + AttDrivePunchBeginDate + "' and LogDate <='" + AttDrivePunchEndDate + "' and EmployeeId=" + objMultiShiftAttendanceLogs.EmployeeId + "", "LogDate asc", DataViewRowState.CurrentRows);


                        string MultiShiftId5PunchRecords = "";
                        // Each entry shows the stored AttDirection, which can be blank.
                        if (AttDriveDataView.ToTable().Rows.Count > 0)
                        {
                            // Slots 5 to 9 do not mark directions. This list and the in-time
                            // search below use the AttDirection already stored in the source
                            // table. The marks set by slots 1 to 4 went into their own copies and
                            // are not seen here.
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {
                                // AttDirection is read as stored. A DBNull value becomes an empty
                                // string when concatenated, so such a punch is listed as
                                // "09:00()".
                                MultiShiftId5PunchRecords = MultiShiftId5PunchRecords + "" + Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm") + "(" + AttDriveDataRow["AttDirection"] + ")" + (AttDriveDataRow["DeviceId"].ToString() == "5" ? "ME" : (AttDriveDataRow["DeviceId"].ToString() == "2" ? "OD" : "")) + ",";
                            }
                        }
                        objMultiShiftAttendanceLogs.MultiShift5PunchRecords = MultiShiftId5PunchRecords;
                        // The filters keep the stored AttDirection values unchanged.
                        if (App_Category_IsConsiderEarlyComingPunch == false)
                        {
                            if (AttDriveDataView.Count > 0)
                            {
                                // Example: begin 08:00 with a window opening at 07:30. With early
                                // punches ignored, a 07:45 punch appears in the list but cannot
                                // become the in time.
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) >= App_Shift_MultiShiftBeginTime5
                                                             select AttDriveDataRow;
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }

                        }
                        if (App_Category_IsConsiderLateGoingPunch == false)
                        {
                            if (AttDriveDataView.Count > 0)
                            {
                                // Example: end 12:00 and window end 12:30. With late punches
                                // ignored, a 12:20 punch is dropped here but still shows in the
                                // list.
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) <= App_Shift_MultiShiftEndTime5
                                                             select AttDriveDataRow;
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }
                        }

                        if (AttDriveDataView.Count > 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId5InTime = Convert.ToDateTime(AttDriveDataView[0]["LogDate"]).ToString("HH:mm");
                            objMultiShiftAttendanceLogs.MultiShiftId5InDeviceId = Convert.ToInt32(AttDriveDataView[0]["DeviceId"]);
                            // A DBNull direction gives "" from ToString(), so it counts as blank
                            // and qualifies. The first test is exact and case-sensitive, and has
                            // no Trim, so a stored "IN" or " in" is passed over. Example:
                            // 08:02(IN), 12:00(out) matches nothing, so the fallback keeps 08:02.
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {
                                // For this slot AttDirection comes straight from the source data.
                                // A blank value counts as "in", so when the punches carry no
                                // direction, the first punch left after filtering is the in time.
                                if (AttDriveDataRow["AttDirection"].ToString() == "in" || AttDriveDataRow["AttDirection"].ToString().Trim() == "")
                                {
                                    objMultiShiftAttendanceLogs.MultiShiftId5InTime = Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm");
                                    objMultiShiftAttendanceLogs.MultiShiftId5InDeviceId = Convert.ToInt32(AttDriveDataRow["DeviceId"]);
                                    break;
                                }
                            }
                        }

                        // Out is the last remaining row, whatever its stored direction.
                        if (AttDriveDataView.Count > 1)
                        {
                            // Example: 08:02 and 12:01 with blank directions give in 08:02, out
                            // 12:01 and 239 minutes.
                            int RecordsCount = AttDriveDataView.ToTable().Rows.Count;
                            objMultiShiftAttendanceLogs.MultiShiftId5OutTime = Convert.ToDateTime(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["LogDate"]).ToString("HH:mm");
                            objMultiShiftAttendanceLogs.MultiShiftId5OutDeviceId = Convert.ToInt32(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["DeviceId"]);
                        }

                        // Example: one punch at 10:15 with "In punch + 1 mins" gives out 10:16.
                        if (AttDriveDataView.Count == 1)
                        {

                            DateTime autopunchdate = new DateTime();
                            if (App_Category_ForSinglePunch == "In punch + 1 mins")
                            {

                                autopunchdate = Convert.ToDateTime(AttDriveDataView[0][1]).AddMinutes(1);

                                objMultiShiftAttendanceLogs.MultiShiftId5OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId5OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "Shift End Time")
                            {

                                // Example: end 12:00 and a lone punch at 08:10 give out 12:00 and
                                // 230 minutes.
                                autopunchdate = App_Shift_MultiShiftEndTime5;

                                objMultiShiftAttendanceLogs.MultiShiftId5OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId5OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Absent")
                            {
                                objMultiShiftAttendanceLogs.MultiShiftId5OutTime = objMultiShiftAttendanceLogs.MultiShiftId5InTime;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
                            {
                                if (Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnLeave) == false
                                                             && Convert.ToBoolean(objMultiShiftAttendanceLogs.WeeklyOff) == false
                                                             && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnCompOff) == false
                                                             && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnRestrictedHoliday) == false
                                                             && Convert.ToBoolean(objMultiShiftAttendanceLogs.Holiday) == false
                                                             && Convert.ToDateTime(AttDriveDataView[0][1]) > App_Shift_MultiShiftBeginTime5)
                                {
                                    double DurationlateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime5,
                                                          Convert.ToDateTime(AttDriveDataView[0][1]));
                                    if (DurationlateBy < App_Category_GraceTimeForLateComing)
                                        DurationlateBy = 0;
                                    objMultiShiftAttendanceLogs.MultiShiftId5LateBy = Convert.ToInt32(DurationlateBy);
                                }

                                objMultiShiftAttendanceLogs.MultiShift5Status = "Present";
                                objMultiShiftAttendanceLogs.MultiShift5DetailedStatus = "Present";
                                objMultiShiftAttendanceLogs.MultiShift5DetailedStatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShift5StatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShiftId5OutTime = objMultiShiftAttendanceLogs.MultiShiftId5InTime;
                            }

                        }

                        AttDriveStartDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId5InTime);
                        AttDriveEndDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId5OutTime);
                        // Example: flagged slot, in 23:00 and out 07:00 gives 480 minutes.
                        if (APP_MultiShift_IsEndOnNextDay5 == true && objMultiShiftAttendanceLogs.MultiShiftId5OutTime != "00:00")
                            AttDriveEndDate = AttDriveEndDate.AddDays(1);


                        // Example: an unflagged slot from 08:00 to 12:00, with in 08:02 and out
                        // 11:50, gives 228 minutes, 2 late and 10 early, before grace.
                        DayDuration = CommonFunction.DateDiff(DateInterval.Minute, AttDriveStartDate, AttDriveEndDate);
                        lateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime5, AttDriveStartDate);
                        earlyBy = CommonFunction.DateDiff(DateInterval.Minute, AttDriveEndDate, App_Shift_MultiShiftEndTime5);
                        // Same threshold grace rule as slot 1, using slot 5's grace.
                        if (App_MultiShift_IsGraceTimeApplicable5)
                        {
                            // With a grace of 10, the example gives late 2-10, clamped to 0, and
                            // early 10-10=0, which stays 0.
                            lateBy = lateBy - App_MultiShift_GraceTime5;
                            earlyBy = earlyBy - App_MultiShift_GraceTime5;
                        }

                        if (DayDuration < 0) DayDuration = 0;
                        if (lateBy < 0) lateBy = 0;
                        if (earlyBy < 0) earlyBy = 0;
                        if (lateBy > 0 && App_MultiShift_IsGraceTimeApplicable5)
                            lateBy = lateBy + App_MultiShift_GraceTime5;
                        if (earlyBy > 0 && App_MultiShift_IsGraceTimeApplicable5)
                            earlyBy = earlyBy + App_MultiShift_GraceTime5;
                        objMultiShiftAttendanceLogs.MultiShiftId5Duration = Convert.ToInt32(DayDuration);
                        if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                            objMultiShiftAttendanceLogs.MultiShiftId5LateBy = Convert.ToInt32(lateBy);
                        objMultiShiftAttendanceLogs.MultiShiftId5EarlyBy = Convert.ToInt32(earlyBy);


                        // Same zeroing as slot 1.
                        if (objMultiShiftAttendanceLogs.MultiShiftId5Duration == 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId5Duration = 0;
                            if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                                objMultiShiftAttendanceLogs.MultiShiftId5LateBy = 0;
                            objMultiShiftAttendanceLogs.MultiShiftId5EarlyBy = 0;

                        }
                    }
                }

                else
                                            if (i == 6)
                {

                    // Slot 6 works like slot 5: window and policies from the "6" settings, with no
                    // direction marking.
                    if (App_Shift_MultiShiftId6 > 3)
                    {
                        //Get Punches
                        if (App_MultiShift_IsPunchBeginDuration6)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime6.AddMinutes(-App_MultiShift_PunchBeginDuration6);
                        else if (App_MasterSettings_PunchBeginDuration >= 0)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime6.AddMinutes(-App_MasterSettings_PunchBeginDuration);
                        else
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime6;

                        // Example: end 15:00 with an end allowance of 10 closes the window at
                        // 15:10.
                        if (App_MultiShift_IsPunchEndDuration6)
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime6.AddMinutes(App_MultiShift_PunchEndDuration6);
                        else
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime6;

                        // Each slot takes a fresh copy, so punches in overlapping windows can
                        // count for both slot 5 and slot 6.
                        AttDriveDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "LogDate >= '" + AttDrivePunchBeginDate + "' and LogDate <='" + AttDrivePunchEndDate + "' and EmployeeId=" + objMultiShiftAttendanceLogs.EmployeeId + "", "LogDate asc", DataViewRowState.CurrentRows);


                        string MultiShiftId6PunchRecords = "";
                        if (AttDriveDataView.ToTable().Rows.Count > 0)
                        {
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {
                                // Shows the stored direction, which can be blank, in the same
                                // format as slot 1.
                                MultiShiftId6PunchRecords = MultiShiftId6PunchRecords + "" + Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm") + "(" + AttDriveDataRow["AttDirection"] + ")" + (AttDriveDataRow["DeviceId"].ToString() == "5" ? "ME" : (AttDriveDataRow["DeviceId"].ToString() == "2" ? "OD" : "")) + ",";
                            }
                        }
                        objMultiShiftAttendanceLogs.MultiShift6PunchRecords = MultiShiftId6PunchRecords;
                        if (App_Category_IsConsiderEarlyComingPunch == false)
                        {
                            if (AttDriveDataView.Count > 0)
                            {
                                // Example: slot 5's window runs to 12:30, and slot 6 begins at
                                // 12:15 with a master allowance of 30, so its window opens at
                                // 11:45. A 12:10 punch is listed by both slots. With early and
                                // late punches ignored, slot 6 drops it here and slot 5's late
                                // filter drops it too, so it becomes neither slot's in or out
                                // time.
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) >= App_Shift_MultiShiftBeginTime6
                                                             select AttDriveDataRow;
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }

                        }
                        if (App_Category_IsConsiderLateGoingPunch == false)
                        {
                            if (AttDriveDataView.Count > 0)
                            {
                                // Example: end 15:00. A punch at 15:00 stays and one at 15:01 is
                                // dropped.
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) <= App_Shift_MultiShiftEndTime6
                                                             select AttDriveDataRow;
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }
                        }

                        if (AttDriveDataView.Count > 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId6InTime = Convert.ToDateTime(AttDriveDataView[0]["LogDate"]).ToString("HH:mm");
                            objMultiShiftAttendanceLogs.MultiShiftId6InDeviceId = Convert.ToInt32(AttDriveDataView[0]["DeviceId"]);
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {
                                // Stored directions are used. When every punch is blank, the first
                                // remaining punch is the in time.
                                if (AttDriveDataRow["AttDirection"].ToString() == "in" || AttDriveDataRow["AttDirection"].ToString().Trim() == "")
                                {
                                    objMultiShiftAttendanceLogs.MultiShiftId6InTime = Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm");
                                    objMultiShiftAttendanceLogs.MultiShiftId6InDeviceId = Convert.ToInt32(AttDriveDataRow["DeviceId"]);
                                    break;
                                }
                            }
                        }

                        if (AttDriveDataView.Count > 1)
                        {
                            // Example: 12:20 and 14:55 with blank directions give in 12:20, out
                            // 14:55 and 155 minutes.
                            int RecordsCount = AttDriveDataView.ToTable().Rows.Count;
                            objMultiShiftAttendanceLogs.MultiShiftId6OutTime = Convert.ToDateTime(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["LogDate"]).ToString("HH:mm");
                            objMultiShiftAttendanceLogs.MultiShiftId6OutDeviceId = Convert.ToInt32(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["DeviceId"]);
                        }

                        // Example: one punch at 12:30 with "Shift End Time" and an end of 15:00
                        // gives 150 minutes.
                        if (AttDriveDataView.Count == 1)
                        {

                            DateTime autopunchdate = new DateTime();
                            if (App_Category_ForSinglePunch == "In punch + 1 mins")
                            {

                                // Example: a lone punch at 12:30 gives out 12:31 and 149 early
                                // minutes against a 15:00 end, before grace.
                                autopunchdate = Convert.ToDateTime(AttDriveDataView[0][1]).AddMinutes(1);

                                objMultiShiftAttendanceLogs.MultiShiftId6OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId6OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "Shift End Time")
                            {

                                autopunchdate = App_Shift_MultiShiftEndTime6;

                                objMultiShiftAttendanceLogs.MultiShiftId6OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId6OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Absent")
                            {
                                // Example: a lone punch at 12:30 gives in and out 12:30 and a
                                // duration of 0. This policy writes no status and no out device
                                // id.
                                objMultiShiftAttendanceLogs.MultiShiftId6OutTime = objMultiShiftAttendanceLogs.MultiShiftId6InTime;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
                            {
                                if (Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnLeave) == false
                                                                && Convert.ToBoolean(objMultiShiftAttendanceLogs.WeeklyOff) == false
                                                                && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnCompOff) == false
                                                                && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnRestrictedHoliday) == false
                                                                && Convert.ToBoolean(objMultiShiftAttendanceLogs.Holiday) == false
                                                                && Convert.ToDateTime(AttDriveDataView[0][1]) > App_Shift_MultiShiftBeginTime6)
                                {
                                    // Example: begin 12:15, lone punch 12:30 and a category grace
                                    // of 10 give 15.
                                    double DurationlateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime6,
                                                          Convert.ToDateTime(AttDriveDataView[0][1]));
                                    if (DurationlateBy < App_Category_GraceTimeForLateComing)
                                        DurationlateBy = 0;
                                    objMultiShiftAttendanceLogs.MultiShiftId6LateBy = Convert.ToInt32(DurationlateBy);
                                }

                                objMultiShiftAttendanceLogs.MultiShift6Status = "Present";
                                objMultiShiftAttendanceLogs.MultiShift6DetailedStatus = "Present";
                                objMultiShiftAttendanceLogs.MultiShift6DetailedStatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShift6StatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShiftId6OutTime = objMultiShiftAttendanceLogs.MultiShiftId6InTime;
                            }

                        }

                        AttDriveStartDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId6InTime);
                        AttDriveEndDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId6OutTime);
                        // Example: flagged slot with an out time of "00:00" stays on the
                        // attendance date, so the duration is clamped to 0.
                        if (APP_MultiShift_IsEndOnNextDay6 == true && objMultiShiftAttendanceLogs.MultiShiftId6OutTime != "00:00")
                            AttDriveEndDate = AttDriveEndDate.AddDays(1);


                        DayDuration = CommonFunction.DateDiff(DateInterval.Minute, AttDriveStartDate, AttDriveEndDate);
                        // Example: an unflagged slot from 12:15 to 15:00, with in 12:20 and out
                        // 14:55, gives 155 minutes, 5 late and 5 early.
                        lateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime6, AttDriveStartDate);
                        earlyBy = CommonFunction.DateDiff(DateInterval.Minute, AttDriveEndDate, App_Shift_MultiShiftEndTime6);
                        // Example with a grace of 0: the grace step changes nothing, so any
                        // positive lateness is reported as is.
                        if (App_MultiShift_IsGraceTimeApplicable6)
                        {
                            lateBy = lateBy - App_MultiShift_GraceTime6;
                            earlyBy = earlyBy - App_MultiShift_GraceTime6;
                        }

                        if (DayDuration < 0) DayDuration = 0;
                        if (lateBy < 0) lateBy = 0;
                        if (earlyBy < 0) earlyBy = 0;
                        if (lateBy > 0 && App_MultiShift_IsGraceTimeApplicable6)
                            lateBy = lateBy + App_MultiShift_GraceTime6;
                        if (earlyBy > 0 && App_MultiShift_IsGraceTimeApplicable6)
                            earlyBy = earlyBy + App_MultiShift_GraceTime6;
                        objMultiShiftAttendanceLogs.MultiShiftId6Duration = Convert.ToInt32(DayDuration);
                        if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                            objMultiShiftAttendanceLogs.MultiShiftId6LateBy = Convert.ToInt32(lateBy);
                        objMultiShiftAttendanceLogs.MultiShiftId6EarlyBy = Convert.ToInt32(earlyBy);

                        if (objMultiShiftAttendanceLogs.MultiShiftId6Duration == 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId6Duration = 0;
                            if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                                objMultiShiftAttendanceLogs.MultiShiftId6LateBy = 0;
                            objMultiShiftAttendanceLogs.MultiShiftId6EarlyBy = 0;

                        }

                    }
                }

                else
                                                if (i == 7)
                {

                    // Slot 7 works like slot 5: window and policies from the "7" settings, with no
                    // direction marking.
                    if (App_Shift_MultiShiftId7 > 3)
                    {
                        //Get Punches
                        if (App_MultiShift_IsPunchBeginDuration7)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime7.AddMinutes(-App_MultiShift_PunchBeginDuration7);
                        else if (App_MasterSettings_PunchBeginDuration >= 0)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime7.AddMinutes(-App_MasterSettings_PunchBeginDuration);
                        else
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime7;

                        // Example: end 20:30 without the end flag closes the window at exactly
                        // 20:30, so a punch at 20:31 never enters this slot.
                        if (App_MultiShift_IsPunchEndDuration7)
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime7.AddMinutes(App_MultiShift_PunchEndDuration7);
                        else
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime7;



                        // Fresh copy of the full source, filtered by this slot's window and
                        // employee.
                        AttDriveDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "LogDate >= '" + AttDrivePunchBeginDate + "' and LogDate <='" + AttDrivePunchEndDate + "' and EmployeeId=" + objMultiShiftAttendanceLogs.EmployeeId + "", "LogDate asc", DataViewRowState.CurrentRows);


                        string MultiShiftId7PunchRecords = "";
                        if (AttDriveDataView.ToTable().Rows.Count > 0)
                        {
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {
                                // Same list format, using the stored direction.
                                MultiShiftId7PunchRecords = MultiShiftId7PunchRecords + "" + Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm") + "(" + AttDriveDataRow["AttDirection"] + ")" + (AttDriveDataRow["DeviceId"].ToString() == "5" ? "ME" : (AttDriveDataRow["DeviceId"].ToString() == "2" ? "OD" : "")) + ",";
                            }
                        }
                        objMultiShiftAttendanceLogs.MultiShift7PunchRecords = MultiShiftId7PunchRecords;
                        if (App_Category_IsConsiderEarlyComingPunch == false)
                        {
                            if (AttDriveDataView.Count > 0)
                            {
                                // Example: begin 16:30 with a master allowance of 30. A 16:10
                                // punch is in the window and the list, and with early punches
                                // ignored it is dropped here.
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) >= App_Shift_MultiShiftBeginTime7
                                                             select AttDriveDataRow;
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }

                        }
                        if (App_Category_IsConsiderLateGoingPunch == false)
                        {
                            if (AttDriveDataView.Count > 0)
                            {
                                // Example: end 20:30 with an end allowance of 30. With late
                                // punches ignored, a 20:50 punch is dropped here. When late
                                // punches are considered, this block is skipped and that punch can
                                // become the out time.
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) <= App_Shift_MultiShiftEndTime7
                                                             select AttDriveDataRow;
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }
                        }

                        if (AttDriveDataView.Count > 0)
                        {
                            // Example: stored marks 08:00(out) and 12:00(out) give no in or blank
                            // row, so the fallback sets in to 08:00. Out is 12:00 and the duration
                            // is 240 minutes.
                            objMultiShiftAttendanceLogs.MultiShiftId7InTime = Convert.ToDateTime(AttDriveDataView[0]["LogDate"]).ToString("HH:mm");
                            objMultiShiftAttendanceLogs.MultiShiftId7InDeviceId = Convert.ToInt32(AttDriveDataView[0]["DeviceId"]);
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {
                                // Stored directions decide the in time; a row marked "out" is
                                // passed over.
                                if (AttDriveDataRow["AttDirection"].ToString() == "in" || AttDriveDataRow["AttDirection"].ToString().Trim() == "")
                                {
                                    objMultiShiftAttendanceLogs.MultiShiftId7InTime = Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm");
                                    objMultiShiftAttendanceLogs.MultiShiftId7InDeviceId = Convert.ToInt32(AttDriveDataRow["DeviceId"]);
                                    break;
                                }
                            }
                        }

                        if (AttDriveDataView.Count > 1)
                        {
                            int RecordsCount = AttDriveDataView.ToTable().Rows.Count;
                            objMultiShiftAttendanceLogs.MultiShiftId7OutTime = Convert.ToDateTime(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["LogDate"]).ToString("HH:mm");
                            objMultiShiftAttendanceLogs.MultiShiftId7OutDeviceId = Convert.ToInt32(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["DeviceId"]);
                        }
                        // Single-punch policies apply here as in slot 1.
                        if (AttDriveDataView.Count == 1)
                        {

                            DateTime autopunchdate = new DateTime();
                            if (App_Category_ForSinglePunch == "In punch + 1 mins")
                            {

                                // Example: a lone punch at 16:59 gives out 17:00.
                                autopunchdate = Convert.ToDateTime(AttDriveDataView[0][1]).AddMinutes(1);

                                objMultiShiftAttendanceLogs.MultiShiftId7OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId7OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "Shift End Time")
                            {

                                autopunchdate = App_Shift_MultiShiftEndTime7;

                                objMultiShiftAttendanceLogs.MultiShiftId7OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId7OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Absent")
                            {
                                objMultiShiftAttendanceLogs.MultiShiftId7OutTime = objMultiShiftAttendanceLogs.MultiShiftId7InTime;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
                            {
                                if (Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnLeave) == false
                                                              && Convert.ToBoolean(objMultiShiftAttendanceLogs.WeeklyOff) == false
                                                              && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnCompOff) == false
                                                              && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnRestrictedHoliday) == false
                                                              && Convert.ToBoolean(objMultiShiftAttendanceLogs.Holiday) == false
                                                              && Convert.ToDateTime(AttDriveDataView[0][1]) > App_Shift_MultiShiftBeginTime7)
                                {
                                    // Example: begin 16:30, lone punch 16:45 and a category grace
                                    // of 20 give 15. That is under 20, so it becomes 0.
                                    double DurationlateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime7,
                                                          Convert.ToDateTime(AttDriveDataView[0][1]));
                                    if (DurationlateBy < App_Category_GraceTimeForLateComing)
                                        DurationlateBy = 0;
                                    objMultiShiftAttendanceLogs.MultiShiftId7LateBy = Convert.ToInt32(DurationlateBy);
                                }

                                objMultiShiftAttendanceLogs.MultiShift7Status = "Present";
                                objMultiShiftAttendanceLogs.MultiShift7DetailedStatus = "Present";
                                objMultiShiftAttendanceLogs.MultiShift7DetailedStatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShift7StatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShiftId7OutTime = objMultiShiftAttendanceLogs.MultiShiftId7InTime;
                            }

                        }

                        AttDriveStartDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId7InTime);
                        AttDriveEndDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId7OutTime);
                        // Without the flag, this slot gets no rollover like slot 4's.
                        if (APP_MultiShift_IsEndOnNextDay7 == true && objMultiShiftAttendanceLogs.MultiShiftId7OutTime != "00:00")
                            AttDriveEndDate = AttDriveEndDate.AddDays(1);


                        // Example: an unflagged slot timed 22:00 to 06:00, with in 22:00 and out
                        // 06:00, puts the end 960 minutes before the start. The duration clamps to
                        // 0, and the zeroing step clears late and early.
                        DayDuration = CommonFunction.DateDiff(DateInterval.Minute, AttDriveStartDate, AttDriveEndDate);
                        lateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime7, AttDriveStartDate);
                        earlyBy = CommonFunction.DateDiff(DateInterval.Minute, AttDriveEndDate, App_Shift_MultiShiftEndTime7);
                        // Same threshold grace rule as slot 1, using slot 7's grace.
                        if (App_MultiShift_IsGraceTimeApplicable7)
                        {
                            lateBy = lateBy - App_MultiShift_GraceTime7;
                            earlyBy = earlyBy - App_MultiShift_GraceTime7;
                        }

                        if (DayDuration < 0) DayDuration = 0;
                        if (lateBy < 0) lateBy = 0;
                        if (earlyBy < 0) earlyBy = 0;
                        if (lateBy > 0 && App_MultiShift_IsGraceTimeApplicable7)
                            lateBy = lateBy + App_MultiShift_GraceTime7;
                        if (earlyBy > 0 && App_MultiShift_IsGraceTimeApplicable7)
                            earlyBy = earlyBy + App_MultiShift_GraceTime7;
                        objMultiShiftAttendanceLogs.MultiShiftId7Duration = Convert.ToInt32(DayDuration);
                        if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                            objMultiShiftAttendanceLogs.MultiShiftId7LateBy = Convert.ToInt32(lateBy);
                        objMultiShiftAttendanceLogs.MultiShiftId7EarlyBy = Convert.ToInt32(earlyBy);
                        if (objMultiShiftAttendanceLogs.MultiShiftId7Duration == 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId7Duration = 0;
                            if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                                objMultiShiftAttendanceLogs.MultiShiftId7LateBy = 0;
                            objMultiShiftAttendanceLogs.MultiShiftId7EarlyBy = 0;

                        }
                    }
                }

                else
                                                    if (i == 8)
                {

                    // Slot 8 works like slot 5: window and policies from the "8" settings, with no
                    // direction marking.
                    if (App_Shift_MultiShiftId8 > 3)
                    {
                        //Get Punches
                        if (App_MultiShift_IsPunchBeginDuration8)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime8.AddMinutes(-App_MultiShift_PunchBeginDuration8);
                        else if (App_MasterSettings_PunchBeginDuration >= 0)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime8.AddMinutes(-App_MasterSettings_PunchBeginDuration);
                        else
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime8;

                        // Example: an end at 02:30 on the next day with an allowance of 15 closes
                        // the window at 02:45.
                        if (App_MultiShift_IsPunchEndDuration8)
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime8.AddMinutes(App_MultiShift_PunchEndDuration8);
                        else
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime8;



                        // Fresh copy of the full source for this slot.
                        AttDriveDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "LogDate >= '" + AttDrivePunchBeginDate + "' and LogDate <='" + AttDrivePunchEndDate + "' and EmployeeId=" + objMultiShiftAttendanceLogs.EmployeeId + "", "LogDate asc", DataViewRowState.CurrentRows);


                        string MultiShiftId8PunchRecords = "";
                        if (AttDriveDataView.ToTable().Rows.Count > 0)
                        {
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {
                                // Same list format, using the stored direction.
                                MultiShiftId8PunchRecords = MultiShiftId8PunchRecords + "" + Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm") + "(" + AttDriveDataRow["AttDirection"] + ")" + (AttDriveDataRow["DeviceId"].ToString() == "5" ? "ME" : (AttDriveDataRow["DeviceId"].ToString() == "2" ? "OD" : "")) + ",";
                            }
                        }
                        objMultiShiftAttendanceLogs.MultiShift8PunchRecords = MultiShiftId8PunchRecords;
                        if (App_Category_IsConsiderEarlyComingPunch == false)
                        {
                            if (AttDriveDataView.Count > 0)
                            {
                                // Example: begin 18:00. A 17:50 punch inside the window is dropped
                                // here when early punches are ignored.
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) >= App_Shift_MultiShiftBeginTime8
                                                             select AttDriveDataRow;
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }

                        }
                        if (App_Category_IsConsiderLateGoingPunch == false)
                        {
                            if (AttDriveDataView.Count > 0)
                            {
                                // Example: end 02:30 on the next day. A 02:40 punch that the 02:45
                                // window end let in is dropped here.
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) <= App_Shift_MultiShiftEndTime8
                                                             select AttDriveDataRow;
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }
                        }

                        if (AttDriveDataView.Count > 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId8InTime = Convert.ToDateTime(AttDriveDataView[0]["LogDate"]).ToString("HH:mm");
                            objMultiShiftAttendanceLogs.MultiShiftId8InDeviceId = Convert.ToInt32(AttDriveDataView[0]["DeviceId"]);
                            // Example with stored marks: 18:00(out), 18:05 with a blank mark, and
                            // 02:30(out). The search passes over 18:00 and takes 18:05, because
                            // the blank mark qualifies.
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {
                                // Stored directions decide the in time, with blank counting as
                                // "in".
                                if (AttDriveDataRow["AttDirection"].ToString() == "in" || AttDriveDataRow["AttDirection"].ToString().Trim() == "")
                                {
                                    objMultiShiftAttendanceLogs.MultiShiftId8InTime = Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm");
                                    objMultiShiftAttendanceLogs.MultiShiftId8InDeviceId = Convert.ToInt32(AttDriveDataRow["DeviceId"]);
                                    break;
                                }
                            }
                        }

                        if (AttDriveDataView.Count > 1)
                        {
                            // In that example, out is 02:30. With the next-day flag, 18:05 to
                            // 02:30 is 505 minutes.
                            int RecordsCount = AttDriveDataView.ToTable().Rows.Count;
                            objMultiShiftAttendanceLogs.MultiShiftId8OutTime = Convert.ToDateTime(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["LogDate"]).ToString("HH:mm");
                            objMultiShiftAttendanceLogs.MultiShiftId8OutDeviceId = Convert.ToInt32(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["DeviceId"]);
                        }

                        // Single-punch policies apply here as in slot 1.
                        if (AttDriveDataView.Count == 1)
                        {

                            DateTime autopunchdate = new DateTime();
                            if (App_Category_ForSinglePunch == "In punch + 1 mins")
                            {

                                autopunchdate = Convert.ToDateTime(AttDriveDataView[0][1]).AddMinutes(1);

                                objMultiShiftAttendanceLogs.MultiShiftId8OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId8OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "Shift End Time")
                            {

                                // Example: a flagged slot ending 02:30 with a lone punch at 18:10
                                // gives out 02:30 on the next day and 500 minutes.
                                autopunchdate = App_Shift_MultiShiftEndTime8;

                                objMultiShiftAttendanceLogs.MultiShiftId8OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId8OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Absent")
                            {
                                objMultiShiftAttendanceLogs.MultiShiftId8OutTime = objMultiShiftAttendanceLogs.MultiShiftId8InTime;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
                            {
                                if (Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnLeave) == false
                                                              && Convert.ToBoolean(objMultiShiftAttendanceLogs.WeeklyOff) == false
                                                              && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnCompOff) == false
                                                              && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnRestrictedHoliday) == false
                                                              && Convert.ToBoolean(objMultiShiftAttendanceLogs.Holiday) == false
                                                              && Convert.ToDateTime(AttDriveDataView[0][1]) > App_Shift_MultiShiftBeginTime8)
                                {
                                    // Example: begin 18:00, lone punch 18:04 and a category grace
                                    // of 5 give 4. That is under 5, so it becomes 0.
                                    double DurationlateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime8,
                                                          Convert.ToDateTime(AttDriveDataView[0][1]));
                                    if (DurationlateBy < App_Category_GraceTimeForLateComing)
                                        DurationlateBy = 0;
                                    objMultiShiftAttendanceLogs.MultiShiftId8LateBy = Convert.ToInt32(DurationlateBy);
                                }

                                objMultiShiftAttendanceLogs.MultiShift8Status = "Present";
                                objMultiShiftAttendanceLogs.MultiShift8DetailedStatus = "Present";
                                objMultiShiftAttendanceLogs.MultiShift8DetailedStatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShift8StatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShiftId8OutTime = objMultiShiftAttendanceLogs.MultiShiftId8InTime;
                            }

                        }
                        AttDriveStartDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId8InTime);
                        AttDriveEndDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId8OutTime);
                        // Example: flagged slot, in 18:00 and out 02:30 gives 510 minutes.
                        if (APP_MultiShift_IsEndOnNextDay8 == true && objMultiShiftAttendanceLogs.MultiShiftId8OutTime != "00:00")
                            AttDriveEndDate = AttDriveEndDate.AddDays(1);


                        DayDuration = CommonFunction.DateDiff(DateInterval.Minute, AttDriveStartDate, AttDriveEndDate);
                        // Example: on a flagged slot from 18:00 to 02:30, in 18:05 and out 02:25
                        // give 500 minutes, 5 late and 5 early, before grace.
                        lateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime8, AttDriveStartDate);
                        earlyBy = CommonFunction.DateDiff(DateInterval.Minute, AttDriveEndDate, App_Shift_MultiShiftEndTime8);
                        // Same threshold grace rule as slot 1, using slot 8's grace.
                        if (App_MultiShift_IsGraceTimeApplicable8)
                        {
                            lateBy = lateBy - App_MultiShift_GraceTime8;
                            earlyBy = earlyBy - App_MultiShift_GraceTime8;
                        }

                        if (DayDuration < 0) DayDuration = 0;
                        if (lateBy < 0) lateBy = 0;
                        if (earlyBy < 0) earlyBy = 0;
                        if (lateBy > 0 && App_MultiShift_IsGraceTimeApplicable8)
                            lateBy = lateBy + App_MultiShift_GraceTime8;
                        if (earlyBy > 0 && App_MultiShift_IsGraceTimeApplicable8)
                            earlyBy = earlyBy + App_MultiShift_GraceTime8;
                        objMultiShiftAttendanceLogs.MultiShiftId8Duration = Convert.ToInt32(DayDuration);
                        if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                            objMultiShiftAttendanceLogs.MultiShiftId8LateBy = Convert.ToInt32(lateBy);
                        objMultiShiftAttendanceLogs.MultiShiftId8EarlyBy = Convert.ToInt32(earlyBy);

                        if (objMultiShiftAttendanceLogs.MultiShiftId8Duration == 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId8Duration = 0;
                            if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                                objMultiShiftAttendanceLogs.MultiShiftId8LateBy = 0;
                            objMultiShiftAttendanceLogs.MultiShiftId8EarlyBy = 0;

                        }

                    }
                }

                else
                                                        if (i == 9)
                {

                    // Slot 9 works like slot 5: window and policies from the "9" settings, with no
                    // direction marking.
                    if (App_Shift_MultiShiftId9 > 3)
                    {
                        //Get Punches
                        if (App_MultiShift_IsPunchBeginDuration9)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime9.AddMinutes(-App_MultiShift_PunchBeginDuration9);
                        else if (App_MasterSettings_PunchBeginDuration >= 0)
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime9.AddMinutes(-App_MasterSettings_PunchBeginDuration);
                        else
                            AttDrivePunchBeginDate = App_Shift_MultiShiftBeginTime9;

                        // Example: end 05:30 with an end allowance of 60 closes the window at
                        // 06:30.
                        if (App_MultiShift_IsPunchEndDuration9)
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime9.AddMinutes(App_MultiShift_PunchEndDuration9);
                        else
                            AttDrivePunchEndDate = App_Shift_MultiShiftEndTime9;

                        // Fresh copy of the full source for this slot.
                        AttDriveDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "LogDate >= '" + AttDrivePunchBeginDate + "' and LogDate <='" + AttDrivePunchEndDate + "' and EmployeeId=" + objMultiShiftAttendanceLogs.EmployeeId + "", "LogDate asc", DataViewRowState.CurrentRows);


                        string MultiShiftId9PunchRecords = "";
                        if (AttDriveDataView.ToTable().Rows.Count > 0)
                        {
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {
                                // Same list format, using the stored direction.
                                MultiShiftId9PunchRecords = MultiShiftId9PunchRecords + "" + Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm") + "(" + AttDriveDataRow["AttDirection"] + ")" + (AttDriveDataRow["DeviceId"].ToString() == "5" ? "ME" : (AttDriveDataRow["DeviceId"].ToString() == "2" ? "OD" : "")) + ",";
                            }
                        }
                        objMultiShiftAttendanceLogs.MultiShift9PunchRecords = MultiShiftId9PunchRecords;
                        if (App_Category_IsConsiderEarlyComingPunch == false)
                        {
                            if (AttDriveDataView.Count > 0)
                            {
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) >= App_Shift_MultiShiftBeginTime9
                                                             select AttDriveDataRow;
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }

                        }
                        if (App_Category_IsConsiderLateGoingPunch == false)
                        {
                            if (AttDriveDataView.Count > 0)
                            {
                                // Example: end 05:30 on the next day. A 06:10 punch that the 06:30
                                // window end let in is dropped here.
                                var AttDriveDataViewFilter = from AttDriveDataRow in AttDriveDataView.ToTable().AsEnumerable().OfType<DataRow>()
                                                             where Convert.ToDateTime(AttDriveDataRow["LogDate"]) <= App_Shift_MultiShiftEndTime9
                                                             select AttDriveDataRow;
                                if (AttDriveDataViewFilter.Count() > 0)
                                    AttDriveDataView = AttDriveDataViewFilter.CopyToDataTable<DataRow>().DefaultView;
                                else
                                    AttDriveDataView = new DataView();
                            }
                        }

                        if (AttDriveDataView.Count > 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId9InTime = Convert.ToDateTime(AttDriveDataView[0]["LogDate"]).ToString("HH:mm");
                            objMultiShiftAttendanceLogs.MultiShiftId9InDeviceId = Convert.ToInt32(AttDriveDataView[0]["DeviceId"]);
                            // Example with stored marks: 21:30(out), 21:35(in), 05:30(out). The
                            // search passes over 21:30 and takes 21:35.
                            foreach (DataRowView AttDriveDataRow in AttDriveDataView)
                            {
                                // Stored directions decide the in time, with blank counting as
                                // "in".
                                if (AttDriveDataRow["AttDirection"].ToString() == "in" || AttDriveDataRow["AttDirection"].ToString().Trim() == "")
                                {
                                    objMultiShiftAttendanceLogs.MultiShiftId9InTime = Convert.ToDateTime(AttDriveDataRow["LogDate"]).ToString("HH:mm");
                                    objMultiShiftAttendanceLogs.MultiShiftId9InDeviceId = Convert.ToInt32(AttDriveDataRow["DeviceId"]);
                                    break;
                                }
                            }
                        }

                        if (AttDriveDataView.Count > 1)
                        {
                            // In that example, out is 05:30. With the next-day flag, 21:35 to
                            // 05:30 is 475 minutes.
                            int RecordsCount = AttDriveDataView.ToTable().Rows.Count;
                            objMultiShiftAttendanceLogs.MultiShiftId9OutTime = Convert.ToDateTime(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["LogDate"]).ToString("HH:mm");
                            objMultiShiftAttendanceLogs.MultiShiftId9OutDeviceId = Convert.ToInt32(AttDriveDataView.ToTable().Rows[RecordsCount - 1]["DeviceId"]);
                        }
                        // Single-punch policies apply here as in slot 1.
                        if (AttDriveDataView.Count == 1)
                        {

                            DateTime autopunchdate = new DateTime();
                            if (App_Category_ForSinglePunch == "In punch + 1 mins")
                            {

                                autopunchdate = Convert.ToDateTime(AttDriveDataView[0][1]).AddMinutes(1);

                                objMultiShiftAttendanceLogs.MultiShiftId9OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId9OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "Shift End Time")
                            {

                                autopunchdate = App_Shift_MultiShiftEndTime9;

                                objMultiShiftAttendanceLogs.MultiShiftId9OutTime = autopunchdate.ToString("HH:mm");
                                objMultiShiftAttendanceLogs.MultiShiftId9OutDeviceId = 4;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Absent")
                            {
                                objMultiShiftAttendanceLogs.MultiShiftId9OutTime = objMultiShiftAttendanceLogs.MultiShiftId9InTime;
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
                            {
                                if (Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnLeave) == false
                                                              && Convert.ToBoolean(objMultiShiftAttendanceLogs.WeeklyOff) == false
                                                              && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnCompOff) == false
                                                              && Convert.ToBoolean(objMultiShiftAttendanceLogs.IsOnRestrictedHoliday) == false
                                                              && Convert.ToBoolean(objMultiShiftAttendanceLogs.Holiday) == false
                                                              && Convert.ToDateTime(AttDriveDataView[0][1]) > App_Shift_MultiShiftBeginTime9)
                                {
                                    // Example: begin 21:30, lone punch 21:50 and a category grace
                                    // of 15 give 20.
                                    double DurationlateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime9,
                                                          Convert.ToDateTime(AttDriveDataView[0][1]));
                                    if (DurationlateBy < App_Category_GraceTimeForLateComing)
                                        DurationlateBy = 0;
                                    objMultiShiftAttendanceLogs.MultiShiftId9LateBy = Convert.ToInt32(DurationlateBy);
                                }

                                objMultiShiftAttendanceLogs.MultiShift9Status = "Present";
                                objMultiShiftAttendanceLogs.MultiShift9DetailedStatus = "Present";
                                objMultiShiftAttendanceLogs.MultiShift9DetailedStatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShift9StatusCode = "P";
                                objMultiShiftAttendanceLogs.MultiShiftId9OutTime = objMultiShiftAttendanceLogs.MultiShiftId9InTime;
                            }

                        }

                        AttDriveStartDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId9InTime);
                        AttDriveEndDate = Convert.ToDateTime(objMultiShiftAttendanceLogs.AttendanceDate + " " + objMultiShiftAttendanceLogs.MultiShiftId9OutTime);
                        // Example: flagged slot, in 21:30 and out 05:30 gives 480 minutes.
                        if (APP_MultiShift_IsEndOnNextDay9 == true && objMultiShiftAttendanceLogs.MultiShiftId9OutTime != "00:00")
                            AttDriveEndDate = AttDriveEndDate.AddDays(1);


                        DayDuration = CommonFunction.DateDiff(DateInterval.Minute, AttDriveStartDate, AttDriveEndDate);
                        // Example: begin 21:30 and in 21:35 give 5 late. With a grace of 10 in the
                        // step below, 5-10 is negative and ends as 0.
                        lateBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_MultiShiftBeginTime9, AttDriveStartDate);
                        earlyBy = CommonFunction.DateDiff(DateInterval.Minute, AttDriveEndDate, App_Shift_MultiShiftEndTime9);
                        // Same threshold grace rule as slot 1, using slot 9's grace.
                        if (App_MultiShift_IsGraceTimeApplicable9)
                        {
                            lateBy = lateBy - App_MultiShift_GraceTime9;
                            earlyBy = earlyBy - App_MultiShift_GraceTime9;
                        }

                        if (DayDuration < 0) DayDuration = 0;
                        if (lateBy < 0) lateBy = 0;
                        if (earlyBy < 0) earlyBy = 0;
                        if (lateBy > 0 && App_MultiShift_IsGraceTimeApplicable9)
                            lateBy = lateBy + App_MultiShift_GraceTime9;
                        if (earlyBy > 0 && App_MultiShift_IsGraceTimeApplicable9)
                            earlyBy = earlyBy + App_MultiShift_GraceTime9;
                        objMultiShiftAttendanceLogs.MultiShiftId9Duration = Convert.ToInt32(DayDuration);
                        if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                            objMultiShiftAttendanceLogs.MultiShiftId9LateBy = Convert.ToInt32(lateBy);
                        objMultiShiftAttendanceLogs.MultiShiftId9EarlyBy = Convert.ToInt32(earlyBy);

                        // Same zeroing as slot 1.
                        if (objMultiShiftAttendanceLogs.MultiShiftId9Duration == 0)
                        {
                            objMultiShiftAttendanceLogs.MultiShiftId9Duration = 0;
                            if (AttDriveDataView.Count != 1 || App_Category_ForSinglePunch != "No System Entry (S.E) +Present")
                                objMultiShiftAttendanceLogs.MultiShiftId9LateBy = 0;
                            objMultiShiftAttendanceLogs.MultiShiftId9EarlyBy = 0;

                        }
                    }
                }

            }
        }


    }
}
