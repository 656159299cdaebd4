/*
 * Declares the instance state of CalculateAttendance, a partial class that derives from
 * DatabaseGlobal and implements IDisposable. The state falls into two kinds. Public DataTable
 * members can be assigned or read directly by any caller. Private scalar fields are grouped by
 * prefix (App_Shift_, App_Category_, App_MasterSettings_, App_Employee_, App_Global_), alongside a
 * few counters and working objects. No logic lives here: the members only hold values that the
 * class's methods read and write, so every method call on one instance sees the same values, each
 * starting at its C# default (null, false, 0 or DateTime.MinValue) until something assigns it.
 */
#region Namespace

using System;
using System.Data;
using System.Management;
using System.Web;
using System.Web.Security;
using eTimeMate;

#endregion Namespace

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : DatabaseGlobal, IDisposable
    {
        #region Members

        /// <summary>
        /// The Master_ tables are public fields rather than properties, so any holder of the
        /// instance can replace them or set them to null without the class being told; each one is
        /// null on a new instance until a reference is assigned.
        /// </summary>
        public DataTable Master_CompanyDetails;
        public DataTable Master_CompanyDepartmentDetails;
        public DataTable Master_CategoryDetails;
        public DataTable Master_DepartmentShiftDetails;
        public DataTable Master_ShiftRosterDetails;
        public DataTable Master_DeviceDetails;
        public DataTable Master_HolidayDetails;
        public DataTable Master_LeaveTypeDetails;
        public DataTable Master_MasterSettingsDetails;
        public DataTable Master_ShiftDetails;
        public DataTable Master_FlexibleShiftDetails;
        public DataTable Master_ShiftGroupDetails;
        public DataTable Master_ShiftRotationMasterShiftDetails;
        public DataTable Master_DailyLOPSettings;
        /// <summary>
        /// Unlike its neighbours, this table carries the obj prefix instead of Master_ or
        /// Employee_, yet it is still a public field that starts as null.
        /// </summary>
        public DataTable objCustomizeStatusCodeDataTable;
        /// <summary>
        /// The Employee_ tables follow the same public, null-until-assigned rule as the Master_
        /// ones. Employee_DailyLOPSettings pairs by name with Master_DailyLOPSettings, but the two
        /// are separate references, so assigning one leaves the other unchanged.
        /// </summary>
        public DataTable Employee_DailyLOPSettings;
        public DataTable Employee_EmployeeSpecialDetails;
        public DataTable Employee_EmployeeOverrideAttendance;
        public DataTable Employee_DeviceLogsDetails;
        public DataTable Employee_ActualHoursDeviceLogsDetails;
        public DataTable Employee_DepartmentShiftDetails;
        /// <summary>
        /// This is the only Local_ table; like the others it is public and holds whatever DataTable
        /// reference was last assigned to it.
        /// </summary>
        public DataTable Local_DeviceLogsDetails;
        public DataTable Employee_EmployeeShift;
        public DataTable Employee_EmployeeLeaveDetails;
        public DataTable Employee_AttendanceLogsDetails;
        public DataTable Employee_AttendanceLogsDetailsForContinuousLate;
        public DataTable Employee_HolidayDetails;
        public DataTable Employee_EmployeeCompOffRequest;
        public DataTable Employee_EmployeeCompOffAutoGrant;
        /// <summary>
        /// These private working objects (a DataRow, a DataView and a DataTable) cannot be reached
        /// from outside the class, so only its own methods set them, and they keep their last value
        /// across calls on the same instance.
        /// </summary>
        private DataRow objEmployeeDataRow;
        private DataView objAttCalculationPunchDataView;
        private DataTable objAttCalculationPunchForFlexishift;
        /// <summary>
        /// This flag is a separate field from App_Shift_IsFoundFromAutoShift; the two are
        /// independent, and nothing in their declarations keeps them in step.
        /// </summary>
        private bool IsShiftCalculatedFromAutoShift;
        /// <summary>
        /// DateTime fields default to DateTime.MinValue, so a begin or end time that was never set
        /// reads as midnight on 1 January of year 1 rather than as missing. Compared with any real
        /// timestamp, such a value is never the later one.
        /// </summary>
        private DateTime App_Shift_BeginTime;
        private DateTime App_Shift_EndTime;
        private DateTime App_Shift_BeginTimeHalfDayLeave;
        private DateTime App_Shift_EndTimeHalfDayLeave;
        /// <summary>
        /// Boolean and bool name the same System.Boolean type, so the mixed spellings in this list
        /// make no difference in behaviour.
        /// </summary>
        private Boolean App_Shift_Break1;
        private DateTime App_Shift_Break1BeginTime;
        private DateTime App_Shift_Break1EndTime;
        private Boolean App_Shift_Break2;
        private DateTime App_Shift_Break2BeginTime;
        private DateTime App_Shift_Break2EndTime;
        /// <summary>
        /// The int duration fields start at 0, and a 0 here cannot be told apart from a setting
        /// that was explicitly stored as 0.
        /// </summary>
        private int App_Shift_ShiftDuration;
        private int App_Shift_Break1Duration;
        private int App_Shift_FlexiShiftBreakDuration;
        private bool App_Shift_IsFlexiShiftEndNextDay;
        private DateTime App_Shift_FlexiShiftNextDayEndTime;
        private int App_Shift_Break2Duration;
        private int App_Shift_PunchBeginDuration;
        private int App_Shift_PunchEndDuration;
        private Boolean App_Shift_IsPunchBeginDuration;
        private Boolean App_Shift_IsPunchEndDuration;
        private Boolean App_Shift_IsGraceTimeApplicable;
        private int App_Shift_GraceTime;
        private bool App_Shift_IsPartialDay;
        private bool App_IsCompianceFreeLoginAvailable;
        private Boolean App_Shift_IsPartialDayApplicable;
        private Boolean App_Shift_IsPartialDay2Applicable;
        private bool App_Shift_IsMarkHalfDayTime;
        private bool App_Shift_IsMarkHalfEarlyBy;
        private bool App_Shift_IsThirdFourthEarlyBy;
        private DateTime App_Shift_MarkhirdFourthEarlyByDayTime;
        private bool App_Shift_IsFoundFromAutoShift;
        private DateTime App_Shift_MarkHalfDayTime;
        private DateTime App_Shift_MarkHalfEarlyTime;
        private DateTime App_Shift_MarkQuarterDayTime;
        private DateTime App_Shift_MarkThreeQuarterDayTime;
        private DateTime App_Shift_HalfDayStartFrom;
        private int App_Shift_HalfDayGraceTime;
        private int App_Shift_Break1PunchBeginBefore;
        private int App_Shift_Break1PunchEndAfter;
        private int App_Shift_MinBreak1Duration;
        private DateTime App_Shift_PartialDayBeginTime;
        private DateTime App_Shift_PartialDayEndTime;
        private bool App_Shift_IsEndOnNextDay;
        /// <summary>
        /// Instance fields are not reset by the runtime between method calls, so a flag set while
        /// handling one record stays set for the next unless code clears it.
        /// </summary>
        private bool App_Global_IsMarkedAsLOP;
        private bool App_Global_IsMarkedAsLOPSinglePunch;
        private bool App_Global_IsMarkedAsLOPLessWorkDuration;
        /// <summary>
        /// The App_Category_ block mixes int settings with bool switches. Several ints share a name
        /// stem with a bool, such as App_Category_MaxOT with App_Category_IsMaxOT, or
        /// App_Category_CalculateHalfForLessWorkDurationMins with
        /// App_Category_IsCalculateHalfForLessWorkDuration. The pairing exists only by name, and
        /// each field is assigned on its own.
        /// </summary>
        private int App_Category_DeductSinglePunchLeaveType1;
        private int App_Category_DeductSinglePunchLeaveType2;
        private int App_Category_DeductSinglePunchLeaveType3;
        private int App_Category_DeductLessDurationLeaveType1;
        private int App_Category_DeductLessDurationLeaveType2;
        private int App_Category_DeductLessDurationLeaveType3;
        private bool App_Category_IsDeductLeaveWhenLessDurarion;
        private bool App_Category_IsDeductLeaveForZeroDuration;
        private bool App_Category_IsDeductLeaveWhenSinglePunch;
        private int App_Category_MaxOT;
        private int App_Category_MaxProductionIncentive;
        private int App_Category_GraceTimeForLateComing;
        private int App_Category_GracetimeForEarlyGoing;
        private int App_Category_CalculateHalfForLessWorkDurationMins;
        private int App_Category_CalculateAbsentWorkdurationisLessThanMins;
        private int App_Category_CalThreeFourLessDurationMins;
        private int App_Category_CalculateHalfForLessWorkDurationMins_PartialDay;
        private int App_Category_CalculateAbsentWorkdurationisLessThanMins_PartialDay;
        private int App_Category_CalculateQuarterAbsentForLessWorkDurationMins;
        private bool App_Category_IsCalculateQuarterAbsentForLessWorkDuration;
        private int App_Category_ShortLeaveDurationMins;
        private int App_Category_LateDay;
        private int App_Category_MarkHalfDay_LateByMins;
        private int App_Category_MarkHalfDay_EarlyGoing;
        private int App_Category_CalculateHalfCompOffMins;
        private int App_Category_CalculateNoCompOffMins;
        private int App_Category_CalHalfCompOffNormalOTMins;
        private int App_Category_CalNoCompOffNormalOTMins;
        private int App_Category_DeductContiLateLeaveType1;
        private int App_Category_DeductContiLateLeaveType2;
        private int App_Category_DeductContiLateLeaveType3;
        private int App_Category_DeductContiLateLeaveLateFor;
        private int App_Category_DeductLateByLeaveType1;
        private int App_Category_DeductLateByLeaveType2;
        private int App_Category_DeductLateByLeaveType3;
        private int App_Category_DeductLateByLeaveLateFor;
        private int App_Category_DeductEarlyByLeaveType1;
        private int App_Category_FlexiShiftId;
        private int App_Category_AbsentLeaveDuduction1;
        private int App_Category_AbsentLeaveDuduction2;
        private int App_Category_AbsentLeaveDuduction3;
        private int App_Category_DeductEarlyByLeaveType2;
        private int App_Category_DeductEarlyByLeaveType3;
        private int App_Category_DeductEarlyByLeaveEarlyFor;
        private int App_Category_AdjustLateComWithEarlyDays;
        private Boolean App_Category_IsMaxOT;
        private Boolean App_Category_IsWeeklyOff_HO_MaxOT;
        private int App_Category_Weekly_HO_OffMaxOT;
        private bool App_Category_SetMissedPunchStatus;
        private bool App_Category_SetMEStatus;
        private bool App_Category_IsConMissPunchInPrAb;
        private bool App_Category_IsCheckTillLastOut;
        private bool App_Category_IsConLeaveInSandwitch;
        private bool App_Category_IsConIntrPunchInBreak;
        private bool App_Category_IsMarkFullAInFullP;
        private bool App_Category_IsConsiderFirstAndLastPunch;
        private bool App_Category_IsCheckMissPunchForAll;
        private bool App_Category_IsNeglectLastInPunch;
        private bool App_Category_IsWeeklyOff1;
        private bool App_Holiday_IsRestrictCompOffGrant;
        private bool App_Category_IsWeeklyOff2;
        private bool App_Category_IsConsiderEarlyComingPunch;
        private bool App_Category_IsConsiderLateGoingPunch;
        private bool App_Category_IsDeductBreakHourFromWorkDuration;
        private bool App_Category_IsCalculateHalfForLessWorkDuration;
        private bool App_Category_IsCalculateAbsentWorkdurationisLessThan;
        private bool App_Category_IsCalculateHalfForLessWorkDuration_PartialDay;
        private bool App_Category_IsCalculateAbsentWorkdurationisLessThan_PartialDay;
        private bool App_Category_IsCalThreeFourForLessDuration;
        private bool App_Category_IsPrefixMarkWOAndHAbsent;
        private bool App_Category_IsSuffixMarkWOAndHAbsent;
        private bool App_Category_IsBothMarkWOAndHAbsent;
        private bool App_Category_IsMark;
        private bool App_Category_IsMarkHalfDay_LateBy;
        private bool App_Category_IsMarkHalfDay_EarlyGoing;
        private bool App_Category_ConsiderWP_HPInOT;
        private bool App_Category_IsDeductBreakDuInOTWOHP;
        private bool App_Category_IsCalLateEarlyForAbsent;
        private bool App_Category_IsCalLateEarlyForHalfPresent;
        private bool App_Category_IsMarkWOPHOP;
        private bool App_Category_IsMarkLaEaInWOHO;
        private bool App_Category_IsCalculateHalfCompOff;
        private bool App_Category_IsCalculateNoCompOff;
        private bool App_Category_IsRoundOTtoNearestHour;
        private bool App_Category_IsRoundDownOTtoNearestHour;
        private bool App_Category_IsRoundOTtoNearest;
        private int App_Category_RoundOTtoNearestMins;
        private bool App_Category_IsCalHalfCompOffNormalOT;
        private bool App_Category_IsCalNoCompOffNormalOT;
        private bool App_Category_IsAutoGrantCompOff;
        private bool App_Category_IsDeductCon_Le_Ab_LateByDays;
        private bool App_Category_IsDeduct_Le_Ab_LateByMins;
        private bool App_Category_IsDeduct_Le_Ab_EarlByMins;
        private bool App_Category_IsPerformSameConsecutiveLate;
        /// <summary>
        /// These two fields are doubles, unlike the int settings around them, so they can hold
        /// fractional values such as 0.5 as well as whole numbers.
        /// </summary>
        private double App_Category_RecurringLateAbsentValue;
        private double App_Category_RecurringEarlyAbsentValue;
        private bool App_Category_IsPerformSameConsecutiveEarly;
        private bool App_Category_IsDeductContiLateLeave;
        private bool App_Category_IsDeductLateByLeave;
        private bool App_Category_IsDeductEarlyByLeave;
        private bool App_Category_IsAdjustLateComWithEarly;
        private bool App_Category_IsContiLateByWithEarlyBy;
        private bool App_Category_IsLateEarlyInStatus;
        /// <summary>
        /// These three flags have no App_ prefix; like the other bools they start false and persist
        /// on the instance between calls.
        /// </summary>
        private bool IsAlreadyContinuousLatePunished;
        private bool IsAlreadyContinuousEarlyPunished;
        private bool IsCheckAttRecalculation;
        private bool App_Category_IsForwardContiLateNextMonth;
        private bool App_Category_IsDSameDayForCLate;
        private bool App_Category_IsDailyLateByMinsInPenalty;
        private bool App_Category_IsDailyEarlyByMinsInPenalty;
        private bool App_Category_IsContiLateInPenalty;
        private bool App_Category_IsContiEarlyInPenalty;
        private bool App_Category_IsShiftMarkAfterInPenalty;
        private bool App_Category_IsShiftMarkBeforeInPenalty;
        private bool App_Category_IsHalfPresentLessDInPenalty;
        private bool App_Category_IsAbsentLessDInPenalty;
        private bool App_Category_IsHalfPresentLRecInPenalty;
        private bool App_Category_IsAbsentLRecInPenalty;
        private bool App_Category_IsHalfPresentERecInPenalty;
        private bool App_Category_IsAbsentERecInPenalty;
        private bool App_Category_ExcludeLateEarlyOnWOHO;
        private int App_Category_P1P2_HalfDayMins;
        private int App_Category_P1P2_FullDayMins;
        private int App_Category_ConEarlyDay;
        private int App_Category_ShiftId;
        private int App_Category_DeductContiEarlyLeaveType1;
        private int App_Category_DeductContiEarlyLeaveType2;
        private int App_Category_DeductContiEarlyLeaveType3;
        private int App_Category_DeductContiEarlyLeaveEarlyFor;
        private bool App_Category_IsDeductCon_Le_Ab_EarlyByDays;
        private bool App_Category_IsMarkConEarly;
        private bool App_Category_IsDeductContiEarlyLeave;
        private bool App_Category_IsMoreThan24Hours;
        private int App_Category_MinAllowedOutDuration;
        /// <summary>
        /// Two double totals and two int counts start at 0 on a new instance. Being instance
        /// fields, they keep whatever value was last written across method calls on the same
        /// object. In the default unchecked context, an int count incremented past int.MaxValue
        /// wraps to int.MinValue.
        /// </summary>
        private double LateByMonthMins;
        private double EarlyByMonthMins;
        private int LateByCount;
        private int EarlyByCount;
        /// <summary>
        /// Unlike the bool flags that follow it, App_MasterSettings_IsCloudApp is an int, so it can
        /// hold values other than 0 and 1, and code testing it must compare against a number rather
        /// than use it as a condition directly.
        /// </summary>
        private int App_MasterSettings_IsCloudApp;
        private bool App_MasterSettings_AutoGrantAutoForwardCOff;
        private bool App_MasterSettings_IsFixedShift;
        private bool App_MasterSettings_IsDeviceCodeSame;
        private bool App_MasterSettings_IsAutoShift;
        private bool App_MasterSettings_ChpredayshiftForNS;
        private bool App_Category_IsOTApprovalRequired;
        private bool App_MasterSettings_IsAutoRejectLeave;
        private bool App_MasterSettings_IsSetStatusAsP1P2;
        private bool App_MasterSettings_IsSingleAttTable;
        private bool App_MasterSettings_IsSDNameInPRecords;
        private bool App_MasterSettings_IsValidateWoHoExists;
        private bool App_MasterSettings_IsCheckCateroryWiseDevice;
        /// <summary>
        /// The per-employee ids are ints that start at 0, and App_Employee_ShiftPatternAssignedOn
        /// reads as DateTime.MinValue until assigned.
        /// </summary>
        private int App_Employee_ShiftRotationMasterId;
        private int App_Employee_HolidayGroup;
        private int App_Employee_ShiftGroupId;
        private DateTime App_Employee_ShiftPatternAssignedOn;
        /// <summary>
        /// App_Master_IsNightShiftExists is the only App_Master_ field; it starts false on each new
        /// instance.
        /// </summary>
        private bool App_Master_IsNightShiftExists;
        /// <summary>
        /// This field holds a ClassObj.ParallelAttExport reference that is null until assigned, and
        /// it is private, so only the class's own methods can set or replace it.
        /// </summary>
        private ClassObj.ParallelAttExport objParallelAttExport;
        #endregion Members
    }
}
