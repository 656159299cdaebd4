/*
 * Holds one attendance record for an employee and a date as a plain mutable bag of values with no
 * logic of its own: every property reads and writes its backing field directly, with no checks,
 * parsing or conversion. Whatever fills it sets times and dates as strings, durations and flags as
 * integers, and day fractions such as Present and Absent as doubles. Fields with initializers give
 * a new record a known starting state: "00:00" times, empty text and "A" in the three P status
 * fields. A record built for a day with no punches can therefore be read without null checks on
 * those members.
 */
using System;
using System.Collections.Generic;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// No constructor is declared, so the default one runs the field initializers. Members without
    /// an initializer start at 0 for numbers and null for strings, so AttendanceDate, ToDate and
    /// similar string members need a null check until they are set.
    /// </summary>
    public class AttendanceLogs
    {
        /// <summary>
        /// AttendanceLogId is a long while EmployeeId and the other ids are ints, so copying it
        /// into an int needs an explicit cast.
        /// </summary>
        private long _AttendanceLogId;
        /// <summary>
        /// AttendanceDate and ToDate are strings with no default, so they stay null until assigned,
        /// and their format depends entirely on the writer; nothing here parses or validates them.
        /// </summary>
        private string _AttendanceDate;
        private int _EmployeeId;
        /// <summary>
        /// InTime and OutTime default to "00:00", the same text as BeginTime, EndTime and the three
        /// HHMM fields, so a record with no punches reports a zero time rather than null. A reader
        /// cannot tell an unset time from a real midnight value by this text alone.
        /// </summary>
        private string _InTime = "00:00";
        /// <summary>
        /// InDeviceId, OutDeviceId and ShiftId start at 3 rather than 0, so any record built
        /// without setting them carries that id. Code that treats 0 as "not set" will not see these
        /// as unset.
        /// </summary>
        private int _InDeviceId = 3;
        private string _OutTime = "00:00";
        private int _OutDeviceId = 3;
        /// <summary>
        /// Duration, LateBy, EarlyBy and the other duration counts are plain ints with no unit
        /// stated here. The HHMM string fields beside them are separate values and are not kept in
        /// step, so setting one does not update the other.
        /// </summary>
        private int _Duration;
        private string _ToDate;
        private int _LateBy;
        private int _EarlyBy;
        /// <summary>
        /// The Is... members, WeeklyOff, Holiday, MissedInPunch and MissedOutPunch are ints, not
        /// bools, so any integer stored passes through unchanged. Code testing them should compare
        /// with the value its writer uses rather than assume only 0 and 1.
        /// </summary>
        private int _IsOnLeave;
        private int _LeaveDuration;
        private string _LeaveType = "";
        /// <summary>
        /// LeaveStatus defaults to the string "0" and ApplicableSession to "All", not to empty, so
        /// an empty-string test will not detect a record whose leave fields were never set.
        /// </summary>
        private string _LeaveStatus = "0";
        private string _ApplicableSession = "All";
        private int _IsPreserveAttendance;
        private int _WeeklyOff;
        private int _Holiday;
        private string _BeginTime = "00:00";
        private string _EndTime = "00:00";
        private string _TotalDurationInHHMM = "00:00";
        private int _TotalDuration;
        private int _DeductedBreakDuration;
        private int _ShiftDuration;
        private string _LateGoingInHHMM = "00:00";
        private string _EarlyComingInHHMM = "00:00";
        private string _LeaveRemarks = "";
        /// <summary>
        /// PunchRecords, PunchDirections, PunchDevicesName and ReportPunchRecords are single
        /// strings that start empty. Any list of punches they carry is packed into one string by
        /// the writer, and nothing here keeps them in the same order or length.
        /// </summary>
        private string _PunchRecords = "";
        private string _PunchDirections = "";
        private string _PunchDevicesName = "";
        private string _ReportPunchRecords = "";
        private string _PreserveRemarks = "";
        private string _AttStatus = "";
        private string _AppStatus = "";
        private int _CategoryId;
        private int _ShiftId = 3;
        private string _Status = "";
        private string _DetailedStatus = "";
        private string _StatusCode = "";
        private string _DetailedStatusCode = "";
        private int _MissedOutPunch;
        private int _MissedInPunch;
        private int _LeaveTypeId;
        private int _IsPartialDay;
        private int _OverTimeE;
        /// <summary>
        /// Absent, Present, CompOff and the two LOP values are doubles so a day can be split into
        /// fractions, for example 0.5 present and 0.5 absent; nothing here checks that such parts
        /// add up to one day.
        /// </summary>
        private double _Absent;
        private double _DailyLateLOP;
        private double _DailyEarlyLOP;
        private int _OverTime;
        private int _OverTime1;
        private int _OverTime2;
        private double _CompOff;
        private double _Present;
        private int _IsApproved;
        private int _SpecialOffDuration;
        private int _IsonSpecialOff;
        private int _IsOnRestrictedHoliday;
        private int _LateByAdjustment;
        private int _EarlyByAdjustment;
        private int _LateComEarlygoingAdjustment;
        private int _IsOnCompOff;
        private string _SpecialOffType = "";
        private string _SpecialOffRemark = "";
        /// <summary>
        /// The three P status fields start at "A" rather than empty, so a new record already
        /// reports that code until a calculation replaces it.
        /// </summary>
        private string _P3Status = "A";
        private string _P2Status = "A";
        private string _P1Status = "A";
        private string _Remarks = "";
        private string _OutDoorType="";
        /// <summary>
        /// AttCalculationPunch is a public field with no initializer, so it is null on a new
        /// instance and callers must assign a list before adding to it. Because List is a reference
        /// type, the record shares that list with whoever assigned it, and changes through either
        /// reference show in both.
        /// </summary>
        public List<DateTime> AttCalculationPunch;
        public long AttendanceLogId
        {
            get { return _AttendanceLogId; }
            set { _AttendanceLogId = value; }
        }
        public string AttendanceDate
        {
            get { return _AttendanceDate; }
            set { _AttendanceDate = value; }
        }
        public string ToDate
        {
            get { return _ToDate; }
            set { _ToDate = value; }
        }
        public string BeginTime
        {
            get { return _BeginTime; }
            set { _BeginTime = value; }
        }
        public string EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }

        public string TotalDurationInHHMM
        {
            get { return _TotalDurationInHHMM; }
            set { _TotalDurationInHHMM = value; }
        }
        public string LateGoingInHHMM
        {
            get { return _LateGoingInHHMM; }
            set { _LateGoingInHHMM = value; }
        }
        public string EarlyComingInHHMM
        {
            get { return _EarlyComingInHHMM; }
            set { _EarlyComingInHHMM = value; }
        }
       
        public int EmployeeId
        {
            get { return _EmployeeId; }
            set { _EmployeeId = value; }
        }
        public int DeductedBreakDuration
        {
            get { return _DeductedBreakDuration; }
            set { _DeductedBreakDuration = value; }
        }
        public int ShiftDuration
        {
            get { return _ShiftDuration; }
            set { _ShiftDuration = value; }
        }

        public int IsPreserveAttendance
        {
            get { return _IsPreserveAttendance; }
            set { _IsPreserveAttendance = value; }
        }
  
        /// <summary>
        /// The setter stores whatever it is given, so assigning null replaces the "00:00" default
        /// and later readers see null, not a zero time.
        /// </summary>
        public string InTime
        {
            get { return _InTime; }
            set { _InTime = value; }
        }
        public int InDeviceId
        {
            get { return _InDeviceId; }
            set { _InDeviceId = value; }
        }
        public string OutTime
        {
            get { return _OutTime; }
            set { _OutTime = value; }
        }
        public int OutDeviceId
        {
            get { return _OutDeviceId; }
            set { _OutDeviceId = value; }
        }
        public int Duration
        {
            get { return _Duration; }
            set { _Duration = value; }
        }
        public int TotalDuration
        {
            get { return _TotalDuration; }
            set { _TotalDuration = value; }
        }
        public int LateBy
        {
            get { return _LateBy; }
            set { _LateBy = value; }
        }
        public int EarlyBy
        {
            get { return _EarlyBy; }
            set { _EarlyBy = value; }
        }
        public int IsOnLeave
        {
            get { return _IsOnLeave; }
            set { _IsOnLeave = value; }
        }
        public int IsPartialDay
        {
            get { return _IsPartialDay; }
            set { _IsPartialDay = value; }
        }

        public int LeaveDuration
        {
            get { return _LeaveDuration; }
            set { _LeaveDuration = value; }
        }
        public string LeaveStatus
        {
            get { return _LeaveStatus; }
            set { _LeaveStatus = value; }
        }
        public string ApplicableSession
        {
            get { return _ApplicableSession; }
            set { _ApplicableSession = value; }
        }
        public int WeeklyOff
        {
            get { return _WeeklyOff; }
            set { _WeeklyOff = value; }
        }
        public int Holiday
        {
            get { return _Holiday; }
            set { _Holiday = value; }
        }
        public string LeaveType
        {
            get { return _LeaveType; }
            set { _LeaveType = value; }
        }
        public string LeaveRemarks
        {
            get { return _LeaveRemarks; }
            set { _LeaveRemarks = value; }
        }
        public string PunchRecords
        {
            get { return _PunchRecords; }
            set { _PunchRecords = value; }
        }
        public string ReportPunchRecords
        {
            get { return _ReportPunchRecords; }
            set { _ReportPunchRecords = value; }
        }
        public string PunchDirections
        {
            get { return _PunchDirections; }
            set { _PunchDirections = value; }
        }
        public string PunchDevicesName
        {
            get { return _PunchDevicesName; }
            set { _PunchDevicesName = value; }
        }
        public int CategoryId
        {
            get { return _CategoryId; }
            set { _CategoryId = value; }
        }
        public int ShiftId
        {
            get { return _ShiftId; }
            set { _ShiftId = value; }
        }
        
        public int MissedOutPunch
        {
            get { return _MissedOutPunch; }
            set { _MissedOutPunch = value; }
        }
        public int MissedInPunch
        {
            get { return _MissedInPunch; }
            set { _MissedInPunch = value; }
        }
        public int LeaveTypeId
        {
            get { return _LeaveTypeId; }
            set { _LeaveTypeId = value; }
        }
        public int OverTimeE
        {
            get { return _OverTimeE; }
            set { _OverTimeE = value; }
        }
        public int OverTime
        {
            get { return _OverTime; }
            set { _OverTime = value; }
        }
        public int OverTime1
        {
            get { return _OverTime1; }
            set { _OverTime1 = value; }
        }
        public int OverTime2
        {
            get { return _OverTime2; }
            set { _OverTime2 = value; }
        }
        public int SpecialOffDuration
        {
            get { return _SpecialOffDuration; }
            set { _SpecialOffDuration = value; }
        }
        public int IsonSpecialOff
        {
            get { return _IsonSpecialOff; }
            set { _IsonSpecialOff = value; }
        }
        public int IsOnRestrictedHoliday
        {
            get { return _IsOnRestrictedHoliday; }
            set { _IsOnRestrictedHoliday = value; }
        }
        public int LateByAdjustment
        {
            get { return _LateByAdjustment; }
            set { _LateByAdjustment = value; }
        }
        public int EarlyByAdjustment
        {
            get { return _EarlyByAdjustment; }
            set { _EarlyByAdjustment = value; }
        }
        public int LateComEarlygoingAdjustment
        {
            get { return _LateComEarlygoingAdjustment; }
            set { _LateComEarlygoingAdjustment = value; }
        }
        public int IsOnCompOff
        {
            get { return _IsOnCompOff; }
            set { _IsOnCompOff = value; }
        }

        public string P3Status
        {
            get { return _P3Status; }
            set { _P3Status = value; }
        }
        public string P2Status
        {
            get { return _P2Status; }
            set { _P2Status = value; }
        }
        public string P1Status
        {
            get { return _P1Status; }
            set { _P1Status = value; }
        }
        /// <summary>
        /// StatusCode, DetailedStatusCode, Status and DetailedStatus are four independent strings
        /// starting empty; setting one does not derive or update the others.
        /// </summary>
        public string StatusCode
        {
            get { return _StatusCode; }
            set { _StatusCode = value; }
        }
        public string DetailedStatusCode
        {
            get { return _DetailedStatusCode; }
            set { _DetailedStatusCode = value; }
        }
        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        public string DetailedStatus
        {
            get { return _DetailedStatus; }
            set { _DetailedStatus = value; }
        }
        public double Absent
        {
            get { return _Absent; }
            set { _Absent = value; }
        }
        public double DailyLateLOP
        {
            get { return _DailyLateLOP; }
            set { _DailyLateLOP = value; }
        }
        public double DailyEarlyLOP
        {
            get { return _DailyEarlyLOP; }
            set { _DailyEarlyLOP = value; }
        }
        public double CompOff
        {
            get { return _CompOff; }
            set { _CompOff = value; }
        }
        public double Present
        {
            get { return _Present; }
            set { _Present = value; }
        }
        public string SpecialOffType
        {
            get { return _SpecialOffType; }
            set { _SpecialOffType = value; }
        }
        public string SpecialOffRemark
        {
            get { return _SpecialOffRemark; }
            set { _SpecialOffRemark = value; }
        }

        public string Remarks
        {
            get { return _Remarks; }
            set { _Remarks = value; }
        }
        public string PreserveRemarks
        {
            get { return _PreserveRemarks; }
            set { _PreserveRemarks = value; }
        }
        /// <summary>
        /// OutDoorType starts as an empty string, so it is null only if a caller assigns null.
        /// </summary>
        public string OutDoorType
        {
            get { return _OutDoorType; }
            set { _OutDoorType = value; }
        }
        /// <summary>
        /// AttStatus, AppStatus and IsApproved are independent of each other and of the status
        /// codes above. IsApproved is an int starting at 0, while the two strings start empty.
        /// </summary>
        public string AttStatus
        {
            get { return _AttStatus; }
            set { _AttStatus = value; }
        }
        public string AppStatus
        {
            get { return _AppStatus; }
            set { _AppStatus = value; }
        }
        public int IsApproved
        {
            get { return _IsApproved; }
            set { _IsApproved = value; }
        }
    }
}
