/*
 * Holds one category's rule settings as public fields, with no properties, constructor or logic,
 * so any caller can read or change any setting directly. Most switches are ints named Is..., each
 * paired with a string field holding the minutes, day or type it applies to, for example
 * IsCHalfForLessD with CHalfForLessDMins. Nothing here keeps a switch and its value consistent;
 * the code that applies the rules decides how each is read.
 */
namespace ralroNor.ClassObj
{
    public class Category
    {
        public int CategoryId;
        public string CategoryName;
        public string CategorySName;
        /// <summary>
        /// OTFormula, MinOT, MaxOT and the grace times are strings, not numbers, so whatever reads
        /// them must parse them. None has a default, so readers must also handle null.
        /// </summary>
        public string OTFormula;
        public string MinOT;
        public int IsMaxOT;
        public string MaxOT;
        public int IsConsiderFirstAndLastPunch;
        public string GraceTimeForLateComing;
        public string GracetimeForEarlyGoing;
        public int IsNeglectLastInPunch;
        /// <summary>
        /// Each weekly-off switch comes with a day string. WeeklyOff2days is a separate string
        /// beside WeeklyOff2Day, and the two are not tied together here.
        /// </summary>
        public int IsWeeklyOff1;
        public string WeeklyOff1Day;
        public int IsWeeklyOff2;
        public string WeeklyOff2Day;
        public string WeeklyOff2days;
        public int IsConsiderEarlyComingPunch;
        public int IsConsiderLateGoingPunch;
        public int IsDeductBreakHourFromD;
        public int IsCHalfForLessD;
        public string CHalfForLessDMins;
        public int IsCAbsentDisLessThan;
        public string CAbsentDisLessThanMins;
        public int ISCHALFFORLESSD_P;
        public string CHalfForLessDMins_P;
        public int IsCAbsentDisLessThan_P;
        public string CAbsentDisLessThanMins_P;
        public int IsPrefixMarkWOAndHAbsent;
        public int IsSuffixMarkWOAndHAbsent;
        public int IsBothMarkWOAndHAbsent;
        public int IsMark;
        public string AbsentType;
        public string ForSinglePunch;
        public string LateDay;
        public int IsMarkHalfDay_LateBy;
        public string MarkHalfDay_LateByMins;
        public int IsMarkHalfDay_EarlyGoing;
        public string MarkHalfDay_EarlyGoing;
        public int ConsiderWP_HPInOT;
        public int IsCalculateHalfCompOff;
        public string CalculateHalfCompOffMins;
        public int IsCalculateNoCompOff;
        public string CalculateNoCompOffMins;
        public int IsDeductCon_Le_Ab_LateByDays;
        public int IsDeductContiLateLeave;
        public string DeductContiLateLeaveDay;
        /// <summary>
        /// In each Deduct... group the three LeaveType members and the For member are ints while
        /// the ...Day member is a string, so the day setting and the type ids are stored in
        /// different types.
        /// </summary>
        public int DeductContiLateLeaveType1;
        public int DeductContiLateLeaveType2;
        public int DeductContiLateLeaveType3;
        public int DeductContiLateLeaveLateFor;
        public string LateEarlyRecurringType;
        public int IsPerformSameConsecutiveLate;
        public int IsDeduct_Le_Ab_LateByMins;
        public int IsDeductLateByLeave;
        public string DeductLateByLeaveDay;
        public int DeductLateByLeaveType1;
        public int DeductLateByLeaveType2;
        public int DeductLateByLeaveType3;
        public int DeductLateByLeaveLateFor;
        public int IsDeduct_Le_Ab_EarlByMins;
        public int IsDeductEarlyByLeave;
        public string DeductEarlyByLeaveDay;
        public int DeductEarlyByLeaveType1;
        public int DeductEarlyByLeaveType2;
        public int DeductEarlyByLeaveType3;
        public int DeductEarlyByLeaveEarlyFor;
        public int IsAdjustLateComWithEarly;
        public int AdjustLateComWithEarlyDays;
        public int FlexiShiftId;
        public int IsContiLateByWithEarlyBy;
        public int IsDeductCon_Le_Ab_EarlyByDays;
        public int IsMarkConEarly;
        public string AbsentTypeConEarly;
        public int ConEarlyDay;
        public int IsPerformSameConsecutiveEarly;
        public int IsDeductContiEarlyLeave;
        public string DeductContiEarlyLeaveDay;
        public int DeductContiEarlyLeaveType1;
        public int DeductContiEarlyLeaveType2;
        public int DeductContiEarlyLeaveType3;
        public int DeductContiEarlyLeaveEarlyFor;
        public int IsDeductBreakDuInOTWOHP;
        public int ShiftId;
    }
}
