/*
 * Holds one shift definition as plain properties with no logic: begin, end, break and partial-day
 * times as strings, durations and punch windows as ints, and int switches that sit beside the
 * values they govern. No property checks another, so an enabled switch with an empty matching
 * time, or a break end before its begin, is stored as given.
 */
namespace ralroNor.ClassObj
{
    public class Shift
    {
        public int ShiftId { get; set; }
        public string ShiftName { get; set; }
        public string ShiftCode { get; set; }
        /// <summary>
        /// All clock times here are strings, so any comparison or arithmetic needs a parse first.
        /// </summary>
        public string BeginTime { get; set; }
        public string EndTime { get; set; }
        public string Break1BeginTime { get; set; }
        public string Break2BeginTime { get; set; }
        public string Break1EndTime { get; set; }
        public string Break2EndTime { get; set; }
        /// <summary>
        /// Break1 and Break2 are ints held separately from Break1Duration and Break2Duration;
        /// nothing keeps them consistent.
        /// </summary>
        public int Break1 { get; set; }
        public int Break2 { get; set; }
        public int ShiftDuration { get; set; }
        public int Break1Duration { get; set; }
        public int Break2Duration { get; set; }
        public string ShiftType { get; set; }

        public int RecordStatus { get; set; }

        public int PunchBeginDuration { get; set; }
        public int Break1PunchBeginBefore { get; set; }
        public int Break1PunchEndAfter { get; set; }
        public int MinBreak1Duration { get; set; }
        public int PunchEndDuration { get; set; }
        /// <summary>
        /// GraceTime is a string while its switch IsGraceTimeApplicable is an int; the same split
        /// holds for PartialDay and IsPartialDayApplicable.
        /// </summary>
        public string GraceTime { get; set; }

        public string PartialDay { get; set; }
        public int IsGraceTimeApplicable { get; set; }
        public int IsPartialDayApplicable { get; set; }
        public int IsPunchBeginDuration { get; set; }
        public int IsPunchEndDuration { get; set; }
        public string PartialDayBeginTime { get; set; }
        public string PartialDayEndTime { get; set; }
        public string HalfDaydays { get; set; }
        public string MarkHalfDayTime { get; set; }
        public string HalfDayStartFrom { get; set; }
        public int IsMarkHalfDayTime { get; set; }

        /// <summary>
        /// Int switches read 0 when unset, the same value as an explicit off.
        /// </summary>
        public int IsFlexiShiftEndNextDay { get; set; }
        public string MarkHalfEarlyTime { get; set; }
        public string MarkhirdFourthEarlyByDayTime { get; set; }
        public int HalfDayGraceTime { get; set; }
        public int TimeGroupId { get; set; }
        public int IsMarkHalfEarlyBy { get; set; }
        public int IsThirdFourthEarlyBy { get; set; }
        public string MarkQuarterDayTime { get; set; }
        public string MarkThreeQuarterDayTime { get; set; }
        public int IsPartialDay2Applicable { get; set; }
        public string PartialDay2 { get; set; }
        public string HalfDay2Days { get; set; }
        /// <summary>
        /// ShiftScheduleType is free text; the flexi duration and end-time fields below are stored
        /// whatever its value.
        /// </summary>
        public string ShiftScheduleType { get; set; }
        public int FlexiShiftDuration { get; set; }
        public int FlexiShiftBreakDuration { get; set; }
        public string FlexiShiftNextDayEndTime { get; set; }
        public string PartialHalfDay1 { get; set; }
        public string PartialHalfDay2 { get; set; }
    }
}
