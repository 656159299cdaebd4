/*
 * Extends AttendanceLogs with the working fields of one day's attendance processing. These cover
 * in and out times, break times, durations, overtime, penalty, the P1 and P2 punch pairs, a
 * parallel set of ComplinFree... values, and Excel-side codes and times. Times are held as
 * strings, and several int durations have an HHMM string twin. The punch-in and punch-out sides
 * start as device 3 with "00:00", so a record with no punch assigned reads as that default and not
 * as null.
 */
using System;
using System.Collections.Generic;

namespace ralroNor.ClassObj
{
    public class ProcessAttLogs : AttendanceLogs
    {
        public string ActualHourInTime { get; set; }
        public string ActualHourOutTime { get; set; }
        public string ActualHourWorked { get; set; }
        /// <summary>
        /// AttCalculationP1P2Punch is not created here, so it stays null until the processing
        /// assigns it.
        /// </summary>
        public List<DateTime> AttCalculationP1P2Punch { get; set; }
        public string AttendanceDateStr { get; set; }
        public string Break1InTime { get; set; }
        public string Break1OutTime { get; set; }
        public int BreakHourDuration { get; set; }
        public string ComplinEarlyComingInHHMM { get; set; }
        public string ComplinFreeDetailedStatus { get; set; }
        public string ComplinFreeDetailedStatusCode { get; set; }
        /// <summary>
        /// The int ComplinFreeDuration sits beside the string ComplinFreeDurationHHMM. The class
        /// stores both and derives neither from the other.
        /// </summary>
        public int ComplinFreeDuration { get; set; }
        public string ComplinFreeDurationHHMM { get; set; }
        public int ComplinFreeEarlyBy { get; set; }
        public string ComplinFreeInTime { get; set; }
        public string ComplinFreeInTimeDateTime { get; set; }
        public int ComplinFreeLateBy { get; set; }
        public string ComplinFreeOutTime { get; set; }
        public string ComplinFreeOutTimeDateTime { get; set; }
        /// <summary>
        /// ComplinFreeOverTime and ComplinFreeOverTime1 to 3 are separate ints. No total among them
        /// is computed here.
        /// </summary>
        public int ComplinFreeOverTime { get; set; }
        public int ComplinFreeOverTime1 { get; set; }
        public int ComplinFreeOverTime2 { get; set; }
        public int ComplinFreeOverTime3 { get; set; }
        public string ComplinFreeOverTimeHHMM { get; set; }
        public string ComplinFreePunchDirections { get; set; }
        public string ComplinFreePunchRecords { get; set; }
        public string ComplinFreeStatus { get; set; }
        public string ComplinFreeStatusCode { get; set; }
        public string ComplinFreeTotalDurationInHHMM { get; set; }
        public string ComplinLateGoingInHHMM { get; set; }
        public string ComplinReportPunchRecords { get; set; }
        public string DurationHHMM { get; set; }
        public int EarlyDepartureBy { get; set; }
        public string ExcelInTime { get; set; }
        public string ExcelOutTime { get; set; }
        public string ExcelShiftCode { get; set; }
        public string ExcelStatusCode { get; set; }
        public string InTimeDateTime { get; set; }
        public string InTimeTemptature { get; set; }
        /// <summary>
        /// IsOnShortLeave is an int flag, whereas IsSinglePunch is a bool.
        /// </summary>
        public int IsOnShortLeave { get; set; }
        public bool IsSinglePunch { get; set; }
        public int LateAppearBy { get; set; }
        public string LeaveStatus2 { get; set; }
        public int LeaveTypeId2 { get; set; }
        public string OutTimeDateTime { get; set; }
        public string OutTimeTemptature { get; set; }
        public int OverTime3 { get; set; }
        public string OverTimeHHMM { get; set; }
        /// <summary>
        /// P1 and P2 each have an in time, an out time and an int duration. A duration is not
        /// recomputed when its time strings change.
        /// </summary>
        public int P1Duration { get; set; }
        public string P1InTime { get; set; }
        public string P1OutTime { get; set; }
        public int P2Duration { get; set; }
        public string P2InTime { get; set; }
        public string P2OutTime { get; set; }
        /// <summary>
        /// Penalty is a double, the only floating-point value in this class.
        /// </summary>
        public double Penalty { get; set; }
        public string ProcessAttDate { get; set; }
        /// <summary>
        /// ProcessAttLogId is a long, unlike the int ids used elsewhere.
        /// </summary>
        public long ProcessAttLogId { get; set; }
        public int ProductionIncentive { get; set; }
        public string ProductionIncentiveHHMM { get; set; }
        // Device 3 ("No Punch") stands for a side without a punch, as the calculation's resets set it.
        public int PunchInDeviceId { get; set; } = 3;
        /// <summary>
        /// The time "00:00" goes with the device 3 default, so an untouched side has both its
        /// device id and its time preset.
        /// </summary>
        public string PunchInTime { get; set; } = "00:00";
        public int PunchOutDeviceId { get; set; } = 3;
        public string PunchOutTime { get; set; } = "00:00";
        public int TotalOutDuration { get; set; }
        public int WorkingHours { get; set; }
    }
}
