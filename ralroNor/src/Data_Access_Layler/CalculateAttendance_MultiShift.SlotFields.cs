/*
 * Declares the fields behind the multi-shift punch lookup: a DataView over the punches, five
 * category and master-setting values, and nine slots of ten fields each, told apart only by a
 * numeric suffix. All of them are private, so only this partial class can set them. Because they
 * live on the instance, values loaded for one employee stay until they are assigned again. An
 * object reused for another employee therefore keeps the previous slots unless every one of them
 * is overwritten.
 */
using System;
using System.Data;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// State read by GetEmployeeIntime_OutTime_InDeviceId_OutDeviceId: the employee's punches
    /// and category rules (the same settings CalculateAttendance keeps for itself) and the nine
    /// slots of the employee's multi-shift group (MultiShifts). A slot whose id is 3 or less is
    /// not used.
    /// </summary>
    public partial class CalculateAttendance_MultiShift : DatabaseGlobal
    {
        /// <summary>
        /// A DataView filters and sorts its underlying DataTable without copying rows, so changes
        /// to that table show through here.
        /// </summary>
        private DataView objAttCalculationPunchDataView;

        private string App_Category_ForSinglePunch = "";
        private int App_Category_GraceTimeForLateComing;
        private bool App_Category_IsConsiderEarlyComingPunch;
        private bool App_Category_IsConsiderLateGoingPunch;
        /// <summary>
        /// Unlike its neighbours this field starts at 1, not 0, so it reads as 1 until something
        /// assigns it.
        /// </summary>
        private int App_MasterSettings_PunchBeginDuration = 1;

        // Slot 1
        private int App_Shift_MultiShiftId1;
        /// <summary>
        /// Slot times are full DateTime values, not TimeSpans. Until assigned they hold
        /// DateTime.MinValue, and the id, flags and durations of an unassigned slot are 0 and
        /// false.
        /// </summary>
        private DateTime App_Shift_MultiShiftBeginTime1;
        private DateTime App_Shift_MultiShiftEndTime1;
        /// <summary>
        /// In every slot each boolean Is flag is declared directly before the int of the same name
        /// stem, in begin, end, grace order.
        /// </summary>
        private bool App_MultiShift_IsPunchBeginDuration1;
        private int App_MultiShift_PunchBeginDuration1;
        private bool App_MultiShift_IsPunchEndDuration1;
        private int App_MultiShift_PunchEndDuration1;
        private bool App_MultiShift_IsGraceTimeApplicable1;
        private int App_MultiShift_GraceTime1;
        /// <summary>
        /// This field is spelled with an upper-case APP prefix, unlike its neighbours, and the same
        /// spelling recurs in every slot, so searches for slot fields must match both prefixes.
        /// </summary>
        private bool APP_MultiShift_IsEndOnNextDay1;
        // Slot 2
        private int App_Shift_MultiShiftId2;
        /// <summary>
        /// Slot 2 repeats slot 1's ten fields with suffix 2, as does each slot through 9, giving
        /// ninety slot fields in all; a change to one slot's layout has to be made in all nine.
        /// </summary>
        private DateTime App_Shift_MultiShiftBeginTime2;
        private DateTime App_Shift_MultiShiftEndTime2;
        private bool App_MultiShift_IsPunchBeginDuration2;
        private int App_MultiShift_PunchBeginDuration2;
        private bool App_MultiShift_IsPunchEndDuration2;
        private int App_MultiShift_PunchEndDuration2;
        private bool App_MultiShift_IsGraceTimeApplicable2;
        private int App_MultiShift_GraceTime2;
        private bool APP_MultiShift_IsEndOnNextDay2;
        // Slot 3
        private int App_Shift_MultiShiftId3;
        private DateTime App_Shift_MultiShiftBeginTime3;
        private DateTime App_Shift_MultiShiftEndTime3;
        private bool App_MultiShift_IsPunchBeginDuration3;
        private int App_MultiShift_PunchBeginDuration3;
        private bool App_MultiShift_IsPunchEndDuration3;
        private int App_MultiShift_PunchEndDuration3;
        private bool App_MultiShift_IsGraceTimeApplicable3;
        private int App_MultiShift_GraceTime3;
        private bool APP_MultiShift_IsEndOnNextDay3;
        // Slot 4
        private int App_Shift_MultiShiftId4;
        private DateTime App_Shift_MultiShiftBeginTime4;
        private DateTime App_Shift_MultiShiftEndTime4;
        private bool App_MultiShift_IsPunchBeginDuration4;
        private int App_MultiShift_PunchBeginDuration4;
        private bool App_MultiShift_IsPunchEndDuration4;
        private int App_MultiShift_PunchEndDuration4;
        private bool App_MultiShift_IsGraceTimeApplicable4;
        private int App_MultiShift_GraceTime4;
        private bool APP_MultiShift_IsEndOnNextDay4;
        // Slot 5
        private int App_Shift_MultiShiftId5;
        private DateTime App_Shift_MultiShiftBeginTime5;
        private DateTime App_Shift_MultiShiftEndTime5;
        private bool App_MultiShift_IsPunchBeginDuration5;
        private int App_MultiShift_PunchBeginDuration5;
        private bool App_MultiShift_IsPunchEndDuration5;
        private int App_MultiShift_PunchEndDuration5;
        private bool App_MultiShift_IsGraceTimeApplicable5;
        private int App_MultiShift_GraceTime5;
        private bool APP_MultiShift_IsEndOnNextDay5;
        // Slot 6
        private int App_Shift_MultiShiftId6;
        private DateTime App_Shift_MultiShiftBeginTime6;
        private DateTime App_Shift_MultiShiftEndTime6;
        private bool App_MultiShift_IsPunchBeginDuration6;
        private int App_MultiShift_PunchBeginDuration6;
        private bool App_MultiShift_IsPunchEndDuration6;
        private int App_MultiShift_PunchEndDuration6;
        private bool App_MultiShift_IsGraceTimeApplicable6;
        private int App_MultiShift_GraceTime6;
        private bool APP_MultiShift_IsEndOnNextDay6;
        // Slot 7
        private int App_Shift_MultiShiftId7;
        private DateTime App_Shift_MultiShiftBeginTime7;
        private DateTime App_Shift_MultiShiftEndTime7;
        private bool App_MultiShift_IsPunchBeginDuration7;
        private int App_MultiShift_PunchBeginDuration7;
        private bool App_MultiShift_IsPunchEndDuration7;
        private int App_MultiShift_PunchEndDuration7;
        private bool App_MultiShift_IsGraceTimeApplicable7;
        private int App_MultiShift_GraceTime7;
        private bool APP_MultiShift_IsEndOnNextDay7;
        // Slot 8
        private int App_Shift_MultiShiftId8;
        private DateTime App_Shift_MultiShiftBeginTime8;
        private DateTime App_Shift_MultiShiftEndTime8;
        private bool App_MultiShift_IsPunchBeginDuration8;
        private int App_MultiShift_PunchBeginDuration8;
        private bool App_MultiShift_IsPunchEndDuration8;
        private int App_MultiShift_PunchEndDuration8;
        private bool App_MultiShift_IsGraceTimeApplicable8;
        private int App_MultiShift_GraceTime8;
        private bool APP_MultiShift_IsEndOnNextDay8;
        // Slot 9
        private int App_Shift_MultiShiftId9;
        /// <summary>
        /// Slot 9, whose id is declared just above, carries the highest suffix here, so a tenth
        /// slot would need ten more fields with suffix 10.
        /// </summary>
        private DateTime App_Shift_MultiShiftBeginTime9;
        private DateTime App_Shift_MultiShiftEndTime9;
        private bool App_MultiShift_IsPunchBeginDuration9;
        private int App_MultiShift_PunchBeginDuration9;
        private bool App_MultiShift_IsPunchEndDuration9;
        private int App_MultiShift_PunchEndDuration9;
        private bool App_MultiShift_IsGraceTimeApplicable9;
        private int App_MultiShift_GraceTime9;
        private bool APP_MultiShift_IsEndOnNextDay9;
    }
}
