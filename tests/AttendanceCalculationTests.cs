/*
 * Checks the attendance calculation end to end against a test database. Each test inserts its own
 * employees and punches, runs CalculateAttendance over a date range the way the Calculate helper
 * does, and reads back the month's AttendanceLogs table to compare fields. The constructor
 * supplies the masters through TestDatabase.EnsureMasters, and helpers at the end insert
 * employees, store punches, run the calculation and flatten rows into pipe-joined strings.
 * AddEmployee skips an id that already exists, and tests that change shared settings put them back
 * in a finally block, so the tests allow for rows left from other tests; each one uses employee
 * ids and dates of its own. Some tests go on to the comp-off grant, override, loss-of-pay reversal
 * and payroll code on the same data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The attendance calculation (CalculateAttendance) as the service and the monthly report run it: punches stored by
    /// DeviceDAL.AddDeviceLogs into DeviceLogs_M_yyyy become one row a day in AttendanceLogs_M_yyyy. These tests keep to
    /// March 2031 (the joins of months to July, November and December 2033) and to masters of their own: category 901
    /// (weekly off on Sunday, overtime = last out - shift end, late going counted, and the flags the calculation reads as
    /// on when unset set on), day shift 901 09:00-18:00 and night
    /// shift 902 22:00-06:00 (grace 10 minutes, punches accepted from 120 minutes before the begin), terminal 901, leave
    /// type 901 (CL) and a holiday of holiday group 901 on Sunday 9th.
    /// The comp-off, loss-of-pay reversal and multi-shift pay-day tests use ids 61xx (category 6101 grants comp off by
    /// itself) and the payroll month January 2034.
    /// The tests of category rules use ids 72xx: categories 7201 (overtime rounded to the nearest 30 minutes), 7202 (a
    /// single punch gets an out a minute later), 7203 (the third late day running is a half day) and 7204 (shift 7204,
    /// 09:00-18:00 with a break from 13:00 to 14:00).
    /// </summary>
    public class AttendanceCalculationTests
    {
        /// <summary>
        /// xUnit builds a new instance of the test class for each test, so this runs before every
        /// test. The inserts are not run directly: they are handed to TestDatabase.EnsureMasters as
        /// one lambda, keyed by this class's type, and every id in them is fixed.
        /// </summary>
        public AttendanceCalculationTests()
        {
            TestDatabase.EnsureMasters(typeof(AttendanceCalculationTests), () =>
            {
                // Day shift 901 runs 09:00-18:00, the 540 minutes of ShiftDuration. Grace is on
                // with '10' minutes, and the begin window of 120 minutes is on while the end
                // window is off. Break times are all 00:00 because Break1 and Break2 are 0.
                Execute("INSERT INTO Shifts (ShiftId, ShiftName, ShiftCode, BeginTime, EndTime, Break1, Break2, ShiftDuration, IsGraceTimeApplicable, GraceTime, IsPunchBeginDuration, PunchBeginDuration, IsPunchEndDuration, PunchEndDuration, RecordStatus, ShiftScheduleType, Break1BeginTime, Break1EndTime, Break2BeginTime, Break2EndTime, HalfDayStartFrom, FlexiShiftNextDayEndTime) VALUES (901, 'Day', 'D9', '09:00', '18:00', 0, 0, 540, 1, '10', 1, 120, 0, 0, 1, 'Static', '00:00', '00:00', '00:00', '00:00', '00:00', '00:00')");
                // Night shift 902 crosses midnight: 22:00 to 06:00 is 8 hours, the 480 in
                // ShiftDuration. Unlike 901 it turns on the end window as well, at 180 minutes,
                // and the night-shift test expects a 06:10 out on the next date to land on the
                // evening's row.
                Execute("INSERT INTO Shifts (ShiftId, ShiftName, ShiftCode, BeginTime, EndTime, Break1, Break2, ShiftDuration, IsGraceTimeApplicable, GraceTime, IsPunchBeginDuration, PunchBeginDuration, IsPunchEndDuration, PunchEndDuration, RecordStatus, ShiftScheduleType, Break1BeginTime, Break1EndTime, Break2BeginTime, Break2EndTime, HalfDayStartFrom, FlexiShiftNextDayEndTime) VALUES (902, 'Night', 'N9', '22:00', '06:00', 0, 0, 480, 1, '10', 1, 120, 1, 180, 1, 'Static', '00:00', '00:00', '00:00', '00:00', '00:00', '00:00')");
                // Category 901 is the one AddEmployee gives every employee. Its overtime formula
                // is last out minus shift end, so an 18:05 out gives 5 minutes and 19:30 gives 90.
                // Sunday is weekly off 1, so Sundays come out as WO for employees outside holiday
                // group 901.
                Execute("INSERT INTO Categories (CategoryId, CategorySName, CategoryName, RecordStatus, ShiftId, OTFormula, IsConsiderLateGoingPunch, IsWeeklyOff1, WeeklyOff1Day, IsUseHHmmss, IsCheckMissPunchForAll, IsConMissPunchInPrAb, IsMarkWOAHOAforLDur) VALUES (901, 'C901', 'Attendance tests', 1, 901, 'Out Punch - Shift End Time', 1, 1, 'Sunday', 1, 1, 1, 1)");
                // Terminal 901 is the one every Punch stores its logs under. The doubled backslash
                // in the C# string puts a single backslash into the direction text.
                Execute("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceDirection, DeviceType) VALUES (901, 'Gate 901', 'G901', 'SN901', 'Alternate In\\Out Device', 'Attendance')");
                // Leave type 901 has the code CL, and its approved entries appear as status L(CL).
                Execute("INSERT INTO LeaveTypes (LeaveTypeId, LeaveTypeCode, LeaveTypeName, RecordStatus) VALUES (901, 'CL', 'Casual Leave', 1)");
                // The holiday falls on Sunday 9 March 2031 in holiday group 901. It reaches only
                // employees added with that group (9105, 7204). Others, such as 9101, keep the 9th
                // as a weekly off.
                Execute("INSERT INTO Holidays (CompanyId, HolidayGroupId, HolidayName, HolidayType, HolidayDate, RecordStatus) VALUES (0, 901, 'Festival', 'Mandatory', '2031-03-09', 1)");
                // Shift 7204 has the same times as 901 but sets Break1 to 1 with a break from
                // 13:00 to 14:00. Only category 7204 uses it.
                Execute("INSERT INTO Shifts (ShiftId, ShiftName, ShiftCode, BeginTime, EndTime, Break1, Break2, ShiftDuration, IsGraceTimeApplicable, GraceTime, IsPunchBeginDuration, PunchBeginDuration, IsPunchEndDuration, PunchEndDuration, RecordStatus, ShiftScheduleType, Break1BeginTime, Break1EndTime, Break2BeginTime, Break2EndTime, HalfDayStartFrom, FlexiShiftNextDayEndTime) VALUES (7204, 'Day with break', 'B72', '09:00', '18:00', 1, 0, 540, 1, '10', 1, 120, 0, 0, 1, 'Static', '13:00', '14:00', '00:00', '00:00', '00:00', '00:00')");
                // Category 7201 is 901 plus IsRoundOTtoNearest at 30 minutes.
                Execute("INSERT INTO Categories (CategoryId, CategorySName, CategoryName, RecordStatus, ShiftId, OTFormula, IsConsiderLateGoingPunch, IsWeeklyOff1, WeeklyOff1Day, IsUseHHmmss, IsCheckMissPunchForAll, IsConMissPunchInPrAb, IsMarkWOAHOAforLDur, IsRoundOTtoNearest, RoundOTtoNearestMins) VALUES (7201, 'C7201', 'Overtime to 30 minutes', 1, 901, 'Out Punch - Shift End Time', 1, 1, 'Sunday', 1, 1, 1, 1, 1, 30)");
                // Category 7202 is 901 with ForSinglePunch 'In punch + 1 mins'. A lone 09:00 punch
                // is expected to get the out 09:01:00 marked (SE), with OutTimeDateTime on the
                // same date.
                Execute("INSERT INTO Categories (CategoryId, CategorySName, CategoryName, RecordStatus, ShiftId, OTFormula, IsConsiderLateGoingPunch, IsWeeklyOff1, WeeklyOff1Day, IsUseHHmmss, IsCheckMissPunchForAll, IsConMissPunchInPrAb, IsMarkWOAHOAforLDur, ForSinglePunch) VALUES (7202, 'C7202', 'Single punch', 1, 901, 'Out Punch - Shift End Time', 1, 1, 'Sunday', 1, 1, 1, 1, 'In punch + 1 mins')");
                // Category 7203 is 901 with the continuous-late rule on: LateDay '3' and
                // AbsentType 'Half Day'. Three late days in a row are expected as P, P, ½P.
                Execute("INSERT INTO Categories (CategoryId, CategorySName, CategoryName, RecordStatus, ShiftId, OTFormula, IsConsiderLateGoingPunch, IsWeeklyOff1, WeeklyOff1Day, IsUseHHmmss, IsCheckMissPunchForAll, IsConMissPunchInPrAb, IsMarkWOAHOAforLDur, IsDeductCon_Le_Ab_LateByDays, IsMark, LateDay, AbsentType, IsDSameDayForCLate) VALUES (7203, 'C7203', 'Continuous late', 1, 901, 'Out Punch - Shift End Time', 1, 1, 'Sunday', 1, 1, 1, 1, 1, 1, '3', 'Half Day', 1)");
                // Category 7204 keeps 901's rules but uses shift 7204 with its break.
                Execute("INSERT INTO Categories (CategoryId, CategorySName, CategoryName, RecordStatus, ShiftId, OTFormula, IsConsiderLateGoingPunch, IsWeeklyOff1, WeeklyOff1Day, IsUseHHmmss, IsCheckMissPunchForAll, IsConMissPunchInPrAb, IsMarkWOAHOAforLDur) VALUES (7204, 'C7204', 'Sessions', 1, 7204, 'Out Punch - Shift End Time', 1, 1, 'Sunday', 1, 1, 1, 1)");
            });
        }

        [Fact]
        public void PunchesOfAWeekBecomeDailyRowsWithStatusTimesLateEarlyAndOvertime()
        {
            AddEmployee(9101);
            AddEmployee(9102);
            // Employee 9101 punches 08:55-18:05 on Monday 3rd and 09:25-18:00 on the 4th, and only
            // 09:02 on the 5th. Nothing is punched after that.
            Punch(9101, "2031-03-03 08:55", "2031-03-03 18:05", "2031-03-04 09:25", "2031-03-04 18:00", "2031-03-05 09:02");
            // Employee 9102 comes in 8 minutes late on the 3rd and leaves early on the 4th.
            Punch(9102, "2031-03-03 09:08", "2031-03-03 19:30", "2031-03-04 09:00", "2031-03-04 17:30");
            // An approved full-day CL on Thursday 6th. It is expected as L(CL) with zero times
            // rather than A.
            Execute("INSERT INTO EmployeeLeaveEntries (EmployeeId, LeaveTypeId, LeaveDate, ToDate, LeaveDuration, LeaveStatus, IsApproved, Remarks, ApplicableSession) VALUES (9101, 901, '2031-03-06', '2031-03-06', 1, 1, 1, 'Family function', 'Full Day')");

            // The service recalculates the same days on every run: the second run updates the rows the first one wrote.
            Calculate("2031-03-03", "2031-03-09", 9101, 9102);
            // The second run also checks that each date keeps a single row. Rows builds a
            // dictionary keyed by date, which throws on a repeated date, and the count is then
            // expected to be 7.
            Calculate("2031-03-03", "2031-03-09", 9101, 9102);

            // date: shift, in, out, duration, late by, early by, overtime, status code, missed out punch
            var rows = Rows(9101);
            // Traced: 09:00 to 18:00 is 540 minutes, and 18:05 - 18:00 gives 5 minutes of
            // overtime.
            Assert.Equal("901|09:00:00|18:05:00|540|0|0|5|P|0", rows["2031-03-03"]);   // early arrival counts from the shift begin
            // 09:25 is 25 minutes past the begin, beyond the 10-minute grace, so LateBy counts all
            // 25. Duration is 09:25 to 18:00 = 515.
            Assert.Equal("901|09:25:00|18:00:00|515|25|0|0|P|0", rows["2031-03-04"]);  // late
            // With no out, Duration stays 0 and the last field, MissedOutPunch, is 1. The empty
            // OutTime reads 00:00 without seconds, unlike punched times.
            Assert.Equal("901|09:02:00|00:00|0|0|0|0|A|1", rows["2031-03-05"]);             // a single punch
            Assert.Equal("901|00:00|00:00|0|0|0|0|L(CL)|0", rows["2031-03-06"]);                 // approved leave
            Assert.Equal("901|00:00|00:00|0|0|0|0|A|0", rows["2031-03-07"]);
            // ShiftId is 1 on the weekly off rather than 901. Saturday 8th is not asserted for
            // 9101.
            Assert.Equal("1|00:00|00:00|0|0|0|0|WO|0", rows["2031-03-09"]);                      // weekly off
            rows = Rows(9102);
            // 09:08 is under the grace, so LateBy stays 0, but Duration counts from the real in:
            // 09:08 to 18:00 = 532. Overtime is 19:30 - 18:00 = 90.
            Assert.Equal("901|09:08:00|19:30:00|532|0|0|90|P|0", rows["2031-03-03"]);  // within grace, overtime
            // 17:30 leaves 30 minutes before 18:00, so EarlyBy is 30 and Duration is 09:00 to
            // 17:30 = 510.
            Assert.Equal("901|09:00:00|17:30:00|510|0|30|0|P|0", rows["2031-03-04"]);  // early going
            Assert.Equal("1|00:00|00:00|0|0|0|0|WO|0", rows["2031-03-09"]);
            // 3 to 9 March is seven dates, one row each, whether punched or not.
            Assert.Equal(7, rows.Count);
        }

        /// <summary>
        /// Each case has both punches on one day, so only the grace decides LateBy and EarlyBy. 9
        /// minutes late or early counts as 0, while exactly 10 minutes counts as 10: the limit
        /// itself is already beyond the grace.
        /// </summary>
        [Theory]
        [InlineData("2031-03-03", "09:09", "18:00", 0, 0)]
        [InlineData("2031-03-04", "09:10", "18:00", 10, 0)]
        [InlineData("2031-03-05", "09:00", "17:51", 0, 0)]
        [InlineData("2031-03-06", "09:00", "17:50", 0, 10)]
        public void LateAndEarlyWithinTheShiftGraceAreNotCountedBeyondItTheyCountInFull(string strDate, string strIn, string strOut, int intLateBy, int intEarlyBy)
        {
            // All four cases share employee 9104 but each uses a date of its own, so their rows
            // don't meet.
            AddEmployee(9104);
            Punch(9104, strDate + " " + strIn, strDate + " " + strOut);

            Calculate(strDate, strDate, 9104);

            // Row reads AttendanceLogs_3_2031 and throws unless exactly one row has the date.
            var objRow = Row(9104, strDate);
            Assert.Equal(intLateBy, Convert.ToInt32(objRow["LateBy"]));
            Assert.Equal(intEarlyBy, Convert.ToInt32(objRow["EarlyBy"]));
            Assert.Equal("P", objRow["StatusCode"]);
        }

        [Fact]
        public void ANightShiftIsOneDayFromTheEveningInToTheMorningOut()
        {
            AddEmployee(9103);
            // An approved EmployeeShift puts 9103 on night shift 902 from 3 to 8 March, in place
            // of the category's shift 901.
            Execute("INSERT INTO EmployeeShift (EmployeeId, ShiftId, ShiftDate, ToDate, IsApproved) VALUES (9103, 902, '2031-03-03', '2031-03-08', 1)");
            // 21:55 on the 3rd is 5 minutes before 22:00, inside the 120-minute begin window, and
            // 06:10 on the 4th closes that night. 22:20 on the 4th and 05:30 on the 5th make the
            // second night.
            Punch(9103, "2031-03-03 21:55", "2031-03-04 06:10", "2031-03-04 22:20", "2031-03-05 05:30");

            Calculate("2031-03-03", "2031-03-05", 9103);

            var rows = Rows(9103);
            // The 21:55 punch is stored as 22:00:00, Duration is 22:00 to 06:00 = 480, and the
            // 06:10 out gives 10 minutes of overtime.
            Assert.Equal("902|22:00:00|06:10:00|480|0|0|10|P|0", rows["2031-03-03"]);
            // 22:20 is 20 minutes late and 05:30 is 30 minutes early. 22:20 to 05:30 across
            // midnight is 430 minutes.
            Assert.Equal("902|22:20:00|05:30:00|430|20|30|0|P|0", rows["2031-03-04"]);
            // There is no punch on the evening of the 5th, so that day is absent. Index 7 of the
            // Rows string is StatusCode.
            Assert.Equal("A", rows["2031-03-05"].Split('|')[7]);
        }

        [Theory]
        [InlineData("2031-03-09", 0, 4, 1, 0, "HO")]     // a holiday on the weekly-off day is a holiday
        [InlineData("2031-03-16", 0, 1, 0, 1, "WO")]     // the weekly-off day alone
        [InlineData("2031-03-10", 1, 4, 1, 0, "(RH)")]   // leave type 1, a restricted holiday taken, is a holiday too
        [InlineData("2031-03-11", 2, 901, 0, 0, "L(COFF)")] // leave type 2 is a comp off, not a leave
        public void HolidayComesBeforeTheWeeklyOff(string strDate, int intLeaveTypeId, int intShiftId, int intHoliday, int intWeeklyOff, string strStatusCode)
        {
            // Employee 9105 is in holiday group 901, so the 9th is both its holiday and its Sunday
            // off. The expected ShiftId is 4 on the holiday rows, 1 on the plain weekly off and
            // 901 on the comp-off day.
            AddEmployee(9105, 901);
            // A leave type of 0 adds no entry. Types 1 and 2 are used as they stand in the
            // database, apart from the 901 master.
            if (intLeaveTypeId > 0)
                Execute("INSERT INTO EmployeeLeaveEntries (EmployeeId, LeaveTypeId, LeaveDate, ToDate, LeaveDuration, LeaveStatus, IsApproved, Remarks, ApplicableSession) VALUES (9105, " + intLeaveTypeId + ", '" + strDate + "', '" + strDate + "', 1, 1, 1, '', 'Full Day')");

            Calculate(strDate, strDate, 9105);

            var objRow = Row(9105, strDate);
            Assert.Equal(intShiftId, Convert.ToInt32(objRow["ShiftId"]));
            Assert.Equal(intHoliday, Convert.ToInt32(objRow["Holiday"]));
            Assert.Equal(intWeeklyOff, Convert.ToInt32(objRow["WeeklyOff"]));
            Assert.Equal(strStatusCode, objRow["StatusCode"]);
        }

        [Fact]
        public void ThePreviousDayShiftOfAWeeklyOffIsTheShiftOfTheLastWorkingDayBeforeIt()
        {
            AddEmployee(9106);
            // This writes the rows for Saturday 8th and Sunday 9th. Nothing is punched, so both
            // rows come from the masters alone.
            Calculate("2031-03-08", "2031-03-09", 9106);

            // A second instance covers the same range and is given the stored March rows of 9106
            // through Employee_AttendanceLogsDetails before GetEmployeePreviousDayShift is asked.
            var objCalculateAttendance = new CalculateAttendance("2031-03-08 00:00:01", "2031-03-09 23:59:59", "1", "9106", "");
            objCalculateAttendance.Employee_AttendanceLogsDetails = Table(9106);

            // Sunday 9th is the weekly off (shift 1); Saturday 8th is a day of shift 901.
            Assert.Equal(901, objCalculateAttendance.GetEmployeePreviousDayShift(9106, "2031-03-09"));
        }

        [Fact]
        public void ARangeFromTheFirstOfAMonthKeepsItsPunchesWhenThePreviousMonthHasNoneOfTheEmployee()
        {
            // 9106 also appears in the previous-day test, in March 2031. AddEmployee skips an id
            // that is already there, and this test's dates fall in another month.
            AddEmployee(9106);
            AddEmployee(9107);
            Punch(9107, "2033-11-28 09:00");   // November's punch table exists, with no punch of 9106 in it
            Punch(9106, "2033-12-01 09:00", "2033-12-01 18:00", "2033-12-02 09:30", "2033-12-02 18:00");

            // The range starts on the first of December. November's punch table exists but holds
            // nothing of 9106. Rows is told to read AttendanceLogs_12_2033.
            Calculate("2033-12-01", "2033-12-03", 9106);

            var rows = Rows(9106, "AttendanceLogs_12_2033");
            Assert.Equal("901|09:00:00|18:00:00|540|0|0|0|P|0", rows["2033-12-01"]);
            // 09:30 is 30 minutes late, and 09:30 to 18:00 is 510 minutes.
            Assert.Equal("901|09:30:00|18:00:00|510|30|0|0|P|0", rows["2033-12-02"]);
            // Saturday 3 December 2033 has no punches and is not a Sunday, so it is absent.
            Assert.Equal("901|00:00|00:00|0|0|0|0|A|0", rows["2033-12-03"]);
        }

        [Fact]
        public void AMonthWithNoPunchesStoredYetIsCalculatedAsAbsent()
        {
            AddEmployee(9108);

            // This test stores no punch in July 2033, yet a row of A is expected in
            // AttendanceLogs_7_2033.
            Calculate("2033-07-13", "2033-07-13", 9108);

            Assert.Equal("901|00:00|00:00|0|0|0|0|A|0", Rows(9108, "AttendanceLogs_7_2033")["2033-07-13"]);
        }

        [Fact]
        public void AnEmployeeImportedWithACategoryOfItsOwnIsCalculated()
        {
            // App_Web_importemployeedetails: a category the import does not know is made with the import's defaults.
            var ht = new Hashtable
            {
                { "EmployeeCode", "E9109" }, { "EmployeeName", "Employee 9109" }, { "EmployeeCodeInDevice", "9109" }, { "Company", "Default" },
                { "Department", "Default" }, { "Location", "None" }, { "Designation", "None" }, { "Grade", "None" }, { "Team", "None" },
                { "Category", "IMP9109" }, { "EmployementType", "None" }, { "Gender", "Male" }, { "DOJ", "2020-01-01" },
                { "DOC", "2020-01-01" }, { "DOB", "1990-01-01" }, { "CardNumber", "" }, { "UIDNo", "" }, { "PANNo", "" }, { "VoterIdNo", "" },
                { "Status", "Working" }, { "DOR", "3000-01-01" }, { "HolidayGroupCode", "" }, { "ShiftGroupCode", "" }, { "ReportingManagerList", "" },
                { "LastModifiedBy", "admin" }, { "LastUpdatedOn", "2031-03-01 10:00:00" }
            };
            // ImportEmployee is expected to return an empty string. The category name IMP9109 is
            // not among the masters inserted above.
            Assert.Equal("", new EmployeeDAL().ImportEmployee(ht, ""));
            // The import assigns the EmployeeId, so it is read back by employee code. Punch uses
            // the device code 9109 as the user id.
            int intEmployeeId = new SettingsDAL().eTime_ExecuteScalarInt("select EmployeeId from Employees where EmployeeCode='E9109'");
            Punch(9109, "2031-03-18 09:00", "2031-03-18 18:00");

            Calculate("2031-03-18", "2031-03-18", intEmployeeId);

            DataRow objRow = Row(intEmployeeId, "2031-03-18");
            // The expected times here have no seconds. The categories inserted above all set
            // IsUseHHmmss, and their expected times carry seconds.
            Assert.Equal("09:00|18:00|540|P", string.Join("|", objRow["InTime"], objRow["OutTime"], objRow["Duration"], objRow["StatusCode"]));
        }

        [Fact]
        public void AWeeklyOffWorkedInACategoryThatGrantsCompOffRecordsTheGrantAndTheCompOffBalance()
        {
            // This inserts category 6101 once, with comp off granted by the category itself.
            AddCompOffCategory();
            AddEmployee(6101);
            Execute("UPDATE Employees SET CategoryId=6101 WHERE EmployeeId=6101");
            // Two Sundays are worked: 09:00-15:00 on the 16th is 360 minutes, and 09:00-11:00 on
            // the 23rd is 120 minutes.
            Punch(6101, "2031-03-16 09:00", "2031-03-16 15:00", "2031-03-23 09:00", "2031-03-23 11:00");

            Calculate("2031-03-16", "2031-03-23", 6101);

            Assert.Equal("2031-03-16|1,2031-03-23|0.5", string.Join(",", new DataGridDAL().getDataGridRecordsWithSQL("select CompOffGrantDate, EligibleCompOff from EmployeeCompOffAutoGrant where EmployeeId=6101 order by CompOffGrantDate")
                .Rows.Cast<DataRow>().Select(r => Convert.ToDateTime(r[0]).ToString("yyyy-MM-dd") + "|" + Convert.ToDouble(r[1]))));
            // The balance of leave type 2 is their sum: 1 + 0.5 = 1.5.
            Assert.Equal(1.5, new SettingsDAL().eTime_ExecuteScalarDouble("select LeaveBalance from EmployeesLeavesBalance where LeaveTypeId=2 and EmployeeId=6101"));
        }

        [Fact]
        public void AHalfDayApprovedOverAWeeklyOffWorkedHalvesItsCompOffGrantAndBalance()
        {
            AddCompOffCategory();
            AddEmployee(6102);
            Execute("UPDATE Employees SET CategoryId=6101 WHERE EmployeeId=6102");
            // A 360-minute Sunday first grants a full comp off, as in the previous test.
            Punch(6102, "2031-03-16 09:00", "2031-03-16 15:00");
            Calculate("2031-03-16", "2031-03-16", 6102);

            // As the manager's portal approves an attendance override of "Half Day" (ManagerDetailController.ApproveDeclineAttendanceOverride).
            new AttendanceLogDAL().SaveOverrideEmployeeAttendance(new ProcessAttLogs
            {
                ProcessAttDate = "2031-03-16", ToDate = "2031-03-16", EmployeeId = 6102, CategoryId = 6101, Status = "½P", AttStatus = "½P", StatusCode = "½P",
                Present = 0.5, Absent = 0.5, IsPreserveAttendance = 1, IsApproved = 1, AppStatus = "Approved"
            });

            // After the ½P override (Present 0.5), the grant and the balance both fall from 1 to
            // 0.5. The day's StatusCode stays WOP.
            Assert.Equal(0.5, new SettingsDAL().eTime_ExecuteScalarDouble("select EligibleCompOff from EmployeeCompOffAutoGrant where EmployeeId=6102"));
            Assert.Equal(0.5, new SettingsDAL().eTime_ExecuteScalarDouble("select LeaveBalance from EmployeesLeavesBalance where LeaveTypeId=2 and EmployeeId=6102"));
            Assert.Equal("WOP", Row(6102, "2031-03-16")["StatusCode"]);
        }

        [Fact]
        public void ACompOffEarnedBeforeTheAttendanceYearsStartMonthOfAPastYearCountsInTheLeaveYearBefore()
        {
            AddCompOffCategory();
            AddEmployee(6104);
            Execute("UPDATE Employees SET CategoryId=6101 WHERE EmployeeId=6104");
            Punch(6104, "2020-02-16 09:00", "2020-02-16 15:00");

            // An attendance year from 1 April: Sunday 16 February 2020 is in the year that began on 1 April 2019.
            Execute("UPDATE MasterSettings SET AttendanceYearStartOn='1-Apr'");
            // MasterSettings is shared, so the year start goes back to 1-Jan even if the
            // calculation throws.
            try { Calculate("2020-02-16", "2020-02-16", 6104); }
            finally { Execute("UPDATE MasterSettings SET AttendanceYearStartOn='1-Jan'"); }

            // The one day lands under LeaveYear 2019. The count of 1 shows that no row for another
            // year was made.
            Assert.Equal(1, new SettingsDAL().eTime_ExecuteScalarDouble("select LeaveBalance from EmployeesLeavesBalance where LeaveTypeId=2 and EmployeeId=6104 and LeaveYear=2019"));
            Assert.Equal(1, new SettingsDAL().eTime_ExecuteScalarInt("select count(*) from EmployeesLeavesBalance where LeaveTypeId=2 and EmployeeId=6104"));
        }

        [Fact]
        public void AHolidayWorkedThatNoLongerGrantsCompOffIsTakenOutOfTheCompOffBalance()
        {
            AddCompOffCategory();
            // Holiday group 6105 holds only the holiday inserted next: Wednesday 19th, with
            // IsRestrictCompOffGrant 0.
            AddEmployee(6105, 6105);
            Execute("UPDATE Employees SET CategoryId=6101 WHERE EmployeeId=6105");
            Execute("INSERT INTO Holidays (CompanyId, HolidayGroupId, HolidayName, HolidayType, HolidayDate, RecordStatus, IsRestrictCompOffGrant) VALUES (0, 6105, 'Festival 6105', 'Mandatory', '2031-03-19', 1, 0)");
            Punch(6105, "2031-03-16 09:00", "2031-03-16 15:00", "2031-03-19 09:00", "2031-03-19 15:00");
            Calculate("2031-03-16", "2031-03-19", 6105);
            // Sunday 16th and Wednesday 19th, 360 minutes each, grant 1 apiece, so the balance is
            // 2.
            Assert.Equal(2, new SettingsDAL().eTime_ExecuteScalarDouble("select LeaveBalance from EmployeesLeavesBalance where LeaveTypeId=2 and EmployeeId=6105"));

            // The holiday is then set to grant no comp off, and the days are calculated again.
            Execute("UPDATE Holidays SET IsRestrictCompOffGrant=1 WHERE HolidayGroupId=6105");
            Calculate("2031-03-16", "2031-03-19", 6105);

            // After the second run the grant row of the 19th is gone and the balance drops by its
            // 1 day.
            Assert.Equal(0, new SettingsDAL().eTime_ExecuteScalarInt("select count(*) from EmployeeCompOffAutoGrant where EmployeeId=6105 and CompOffGrantDate='2031-03-19'"));
            Assert.Equal(1, new SettingsDAL().eTime_ExecuteScalarDouble("select LeaveBalance from EmployeesLeavesBalance where LeaveTypeId=2 and EmployeeId=6105"));
        }

        [Fact]
        public void AnImportedCompOffGrantIsAddedThenReplacedForTheSameDay()
        {
            AddEmployee(6103);
            var objLeaveEntryDAL = new EmployeeLeaveEntryDAL();
            // AddEmployee gives id 6103 the code E6103. The grant is imported twice for Sunday
            // 16th, first as 1 and then as 0.5.
            objLeaveEntryDAL.ImportAutoGrantComOff(new Hashtable { { "EmployeeCode", "E6103" }, { "CompOffGrantDate", "2031-03-16" }, { "EligibleCompOff", "1" } });
            objLeaveEntryDAL.ImportAutoGrantComOff(new Hashtable { { "EmployeeCode", "E6103" }, { "CompOffGrantDate", "2031-03-16" }, { "EligibleCompOff", "0.5" } });

            // A single row holding 0.5 means the second import replaced the first rather than
            // adding a row.
            Assert.Equal("1|0.5", new SettingsDAL().eTime_ExecuteScalarInt("select count(*) from EmployeeCompOffAutoGrant where EmployeeId=6103") + "|"
                + new SettingsDAL().eTime_ExecuteScalarDouble("select EligibleCompOff from EmployeeCompOffAutoGrant where EmployeeId=6103 and CompOffGrantDate='2031-03-16'"));
        }

        [Fact]
        public void ThePayrollRunCountsAMultiShiftEmployeesPayDaysFromTheFullPayShiftOfItsMultiShiftDays()
        {
            // An employee whose ShiftType is not the single shift (the employee sheet import writes the column as it is).
            AddEmployee(6110);
            // SalaryCalculateFrom is set before the payroll month so that January 2034 falls after
            // it.
            Execute("UPDATE Employees SET ShiftType='Multi Shift in a Day', SalaryCalculateFrom='2030-01-01' WHERE EmployeeId=6110");
            // The UPDATE has no WHERE, so every PRoll_MasterCompany row names 6110 as the full-pay
            // multi-shift. On 2 January, 6110 is MultiShiftId1 and 6111 is the other shift.
            Execute("UPDATE PRoll_MasterCompany SET FullPayMultiShiftId=6110");
            // Payroll month 6110 covers January 2034: 31 calendar days, 8 daily hours, attendance
            // not locked.
            Execute("INSERT INTO PRoll_Month (PayrollMonthId, PayrollMonth, PayrollBeginDate, PayrollEndDate, SalaryCalendayDays, DailyHours, IsAttendanceLocked) VALUES (6110, '2034-01-01', '2034-01-01', '2034-01-31', 31, 8, 0)");
            // A weekly off; the full-pay shift present and another shift worked; the full-pay shift half present; a day's leave.
            Execute("INSERT INTO MultiShiftAttendanceLogs (AttendanceDate, EmployeeId, WeeklyOff, Holiday) VALUES ('2034-01-01', 6110, 1, 0)");
            // On the 2nd, full-pay shift 6110 is P for 480 minutes and shift 6111 is P for 240
            // minutes.
            Execute("INSERT INTO MultiShiftAttendanceLogs (AttendanceDate, EmployeeId, WeeklyOff, Holiday, MultiShiftId1, MultiShift1StatusCode, MultiShiftId1Duration, MultiShiftId2, MultiShift2StatusCode, MultiShiftId2Duration) VALUES ('2034-01-02', 6110, 0, 0, 6110, 'P', 480, 6111, 'P', 240)");
            Execute("INSERT INTO MultiShiftAttendanceLogs (AttendanceDate, EmployeeId, WeeklyOff, Holiday, MultiShiftId1, MultiShift1StatusCode, MultiShiftId1Duration) VALUES ('2034-01-03', 6110, 0, 0, 6110, '½P', 240)");
            Execute("INSERT INTO MultiShiftAttendanceLogs (AttendanceDate, EmployeeId, WeeklyOff, Holiday, IsOnLeave, LeaveStatus) VALUES ('2034-01-04', 6110, 0, 0, 1, 1)");

            // RecalculatePayroll is expected to return an empty string for this employee and
            // month.
            Assert.Equal("", new TorroTec.DataAccessLayer.RecalculatePayrollManagement().RecalculatePayroll("6110", "2034-01-01"));

            // The four rows (weekly off, full-pay P plus another shift, full-pay ½P, leave) are
            // expected to make 3.5 salary pay days.
            Assert.Equal(3.5, new SettingsDAL().eTime_ExecuteScalarDouble("select SalaryPayDays from PRoll_EmployeeActualPresentDays where EmployeeId=6110 and SalaryMonthYear='2034-01-01'"));
        }

        [Fact]
        public void APunchOfAMonthWhoseTableTheCalculationMadeIsListedByThePunchGrid()
        {
            // The calculation of a month without a punch table makes the table (CheckExistenceofDeviceLogsTable); the
            // punch grid, which the SMS jobs read, names the columns that the full definition has.
            AddEmployee(6121);
            // March 2047 is calculated before any punch of it is stored, and the punch is added
            // afterwards.
            Calculate("2047-03-03", "2047-03-03", 6121);
            Punch(6121, "2047-03-03 09:00");

            // The DeviceLog grid, filtered to user 6121 on that date, is expected to list exactly
            // that one punch.
            Assert.Single(new DataGridDAL().getDataGridRecords("DeviceLog", "DeviceLogs.UserId='6121'", "2047-03-03", "2047-03-03").Rows);
        }

        [Fact]
        public void ALossOfPayReversalOverriddenFromASheetIsListedOnceAndDeleted()
        {
            AddEmployee(6120);
            Execute("UPDATE Employees SET Location=1 WHERE EmployeeId=6120");
            var objAttendanceLogDAL = new AttendanceLogDAL();
            // The same day overridden twice: the second row replaces the first.
            objAttendanceLogDAL.OverrideEmployeeLOPReversalFromExcel("6120", "2031-03-05", "2031-04-01", "1", "A", "2031-04-02 10:00", "admin");
            // The second call has the same employee, date and month, with unit 0.5 and status ½P.
            objAttendanceLogDAL.OverrideEmployeeLOPReversalFromExcel("6120", "2031-03-05", "2031-04-01", "0.5", "½P", "2031-04-03 10:00", "admin");

            DataTable objGrid = new DataGridDAL().getDataGridRecordsWithMaxRecords("EmployeeLOPReversal", "EmployeeLOPReversalDetails.EmployeeId=6120", 0);
            // The grid is expected to list one row, carrying the second call's values.
            Assert.Equal("E6120|2031-03-05|0.5|½P", string.Join(",", objGrid.Rows.Cast<DataRow>().Select(r => r["EmployeeCode"] + "|" + Convert.ToDateTime(r["AttendanceDate"]).ToString("yyyy-MM-dd") + "|" + Convert.ToDouble(r["UnitValue"]) + "|" + r["Status"])));

            // The id read from that grid row is deleted, and the grid is then expected to be
            // empty.
            Assert.Equal("Entry Deleted Successfully.", objAttendanceLogDAL.DeleteEmployeeLOPReversal(Convert.ToInt64(objGrid.Rows[0]["EmployeeLOPReversalId"])));
            Assert.Equal(0, new DataGridDAL().getDataGridRecordsWithMaxRecords("EmployeeLOPReversal", "EmployeeLOPReversalDetails.EmployeeId=6120", 0).Rows.Count);
        }

        [Fact]
        public void OvertimeIsRoundedToTheCategorysHalfHourAndASinglePunchGetsItsOutAMinuteLater()
        {
            AddEmployee(7201);
            AddEmployee(7202);
            // Each employee's category is set to its own id: 7201 and 7202.
            Execute("UPDATE Employees SET CategoryId=EmployeeId WHERE EmployeeId in (7201, 7202)");
            // The 19:40 out is 100 minutes past 18:00. The nearest multiple of 30 is 90 (10 away)
            // rather than 120 (20 away).
            Punch(7201, "2031-03-12 09:00", "2031-03-12 19:40");
            Punch(7202, "2031-03-12 09:00");

            Calculate("2031-03-12", "2031-03-12", 7201, 7202);

            Assert.Equal(90, Convert.ToInt32(Row(7201, "2031-03-12")["OverTime"]));   // 100 minutes to the nearest 30
            DataRow objRow = Row(7202, "2031-03-12");
            // OutTime carries the (SE) mark, and OutTimeDateTime is one minute after the 09:00 in,
            // on the same date.
            Assert.Equal("09:01:00(SE)|2031-03-12 09:01", objRow["OutTime"] + "|" + Convert.ToDateTime(objRow["OutTimeDateTime"]).ToString("yyyy-MM-dd HH:mm"));
        }

        [Fact]
        public void ThreeLateDaysCalculatedInOneRunMakeTheThirdAHalfDay()
        {
            AddEmployee(7203);
            Execute("UPDATE Employees SET CategoryId=7203 WHERE EmployeeId=7203");
            // On Wednesday to Friday, 09:30 is 30 minutes late each day, beyond the 10-minute
            // grace.
            Punch(7203, "2031-03-12 09:30", "2031-03-12 18:00", "2031-03-13 09:30", "2031-03-13 18:00", "2031-03-14 09:30", "2031-03-14 18:00");

            Calculate("2031-03-12", "2031-03-14", 7203);

            // The yyyy-MM-dd keys sort as text in date order, so the third status belongs to the
            // 14th.
            Assert.Equal("P,P,½P", string.Join(",", Rows(7203).OrderBy(r => r.Key).Select(r => r.Value.Split('|')[7])));
        }

        [Fact]
        public void DaysBeforeTheJoiningOfAnEmployeeWithoutARelievingDateAreNotCalculated()
        {
            AddEmployee(7205);
            // DOJ is 13 March and DOR is NULL. The range starts a day before the joining.
            Execute("UPDATE Employees SET DOJ='2031-03-13', DOR=NULL WHERE EmployeeId=7205");
            Punch(7205, "2031-03-13 09:00", "2031-03-13 18:00");

            Calculate("2031-03-12", "2031-03-13", 7205);

            // Only the 13th gets a row; nothing is written for the 12th.
            Assert.Equal("2031-03-13", string.Join(",", Rows(7205).Keys));
        }

        [Fact]
        public void SessionStatusesLeaveADayOfLeaveOrAHolidayWithAStrayPunchAsItIs()
        {
            // Employee 7204 is in holiday group 901, so Sunday 9th is its holiday.
            AddEmployee(7204, 901);
            Execute("UPDATE Employees SET CategoryId=7204 WHERE EmployeeId=7204");
            Execute("INSERT INTO EmployeeLeaveEntries (EmployeeId, LeaveTypeId, LeaveDate, ToDate, LeaveDuration, LeaveStatus, IsApproved, Remarks, ApplicableSession) VALUES (7204, 901, '2031-03-06', '2031-03-06', 1, 1, 1, '', 'Full Day')");
            // A stray 10:00 punch falls on the leave day and another on the holiday.
            Punch(7204, "2031-03-06 10:00", "2031-03-09 10:00");

            // The finally block sets IsSetStatusAsP1P2 back to 0 so later tests run with the
            // default.
            Execute("UPDATE MasterSettings SET IsSetStatusAsP1P2 = 1");
            try { Calculate("2031-03-06", "2031-03-09", 7204); }
            finally { Execute("UPDATE MasterSettings SET IsSetStatusAsP1P2 = 0"); }

            var rows = Rows(7204);
            // Both days keep their status despite the punches: L(CL) and HO.
            Assert.Equal("L(CL)|HO", rows["2031-03-06"].Split('|')[7] + "|" + rows["2031-03-09"].Split('|')[7]);
        }

        [Fact]
        public void RemarksWithAQuoteAreStoredAndAnOverrideWhoseRangeReachesALockedMonthIsRefused()
        {
            AddEmployee(7206);
            Calculate("2031-03-12", "2031-03-12", 7206);
            var objAttendanceLogDAL = new AttendanceLogDAL();
            // The remarks contain apostrophes to check that quotes pass through the claim, the
            // approval and the override.
            objAttendanceLogDAL.AddEmployeeOTClaim(new EmployeeOTApproved { AttendanceDate = new DateTime(2031, 3, 12), EmployeeId = 7206, OverTime = 30, ActualOverTime = 30, AppliedDate = new DateTime(2031, 3, 13), ApprovedBy = "", ManagerRemarks = "The audit's close" });
            objAttendanceLogDAL.ApproveDeclineEmployeeOTClaim("2031-03-12 00:00:00", "7206", "Agreed, it's due", 1, "admin");
            // UpDateAttendanceOverride is expected to return an empty string when it applies the
            // override.
            Assert.Equal("", objAttendanceLogDAL.UpDateAttendanceOverride("09:00", "18:00", "901", "2031-03-12", "P", "7206", new DateTime(2031, 3, 12), new DateTime(2031, 3, 12), "Manager's call", 1));

            var objSettingsDAL = new SettingsDAL();
            // The approval's remark replaces the claim's, the override's remark is stored with its
            // apostrophe, and StatusCode ends as P.
            Assert.Equal("Agreed, it's due|Manager's call|P", objSettingsDAL.eTime_ExecuteScalarStr("select ManagerRemarks from EmployeeOTApproved where EmployeeId=7206") + "|"
                + objSettingsDAL.eTime_ExecuteScalarStr("select Remarks from PreserveEmployeeAttendance where EmployeeId=7206") + "|" + Row(7206, "2031-03-12")["StatusCode"]);

            // A range from the last day of an open month into a locked one.
            Execute("INSERT INTO PRoll_Month (PayrollMonthId, PayrollMonth, PayrollBeginDate, PayrollEndDate, SalaryCalendayDays, DailyHours, IsAttendanceLocked) VALUES (7206, '2049-05-01', '2049-05-01', '2049-05-31', 31, 8, 1)");
            // Payroll month May 2049 is locked. An override from 30 April to 1 May reaches into it
            // and is expected to be refused. The month row is deleted in finally.
            try { Assert.Equal("Attendance is Locked", objAttendanceLogDAL.UpDateAttendanceOverride("09:00", "18:00", "901", "2049-04-30", "P", "7206", new DateTime(2049, 4, 30), new DateTime(2049, 5, 1), "", 0)); }
            finally { Execute("DELETE FROM PRoll_Month WHERE PayrollMonthId=7206"); }
        }

        static void Execute(string strSQL)
        {
            // Each call makes a new SettingsDAL and runs one statement.
            new SettingsDAL().eTime_ExecuteNonQuery(strSQL);
        }

        /// <summary>Category 6101: as 901, with comp off granted by itself, a full day from 240 minutes worked on an off day.</summary>
        static void AddCompOffCategory()
        {
            // Several tests call this, so it returns when category 6101 already exists.
            if (new SettingsDAL().eTime_ExecuteScalarInt("select count(*) from Categories where CategoryId=6101") > 0) return;
            // The category turns on IsAutoGrantCompOff and IsCalculateHalfCompOff, with
            // CalculateHalfCompOffMins at 240.
            Execute("INSERT INTO Categories (CategoryId, CategorySName, CategoryName, RecordStatus, ShiftId, OTFormula, IsWeeklyOff1, WeeklyOff1Day, IsUseHHmmss, IsAutoGrantCompOff, IsCalculateHalfCompOff, CalculateHalfCompOffMins) VALUES (6101, 'C6101', 'Comp off granted', 1, 901, 'Out Punch - Shift End Time', 1, 'Sunday', 1, 1, 1, 240)");
        }

        static void AddEmployee(int intEmployeeId, int intHolidayGroup = 0)
        {
            // It returns without change if the id already exists, so a later call with another
            // holiday group keeps the first one's group.
            if (new SettingsDAL().eTime_ExecuteScalarInt("select count(*) from Employees where EmployeeId=" + intEmployeeId) > 0) return;
            // The employee gets code E<id>, device code <id>, company and department 1, category
            // 901, DOJ 1 January 2020 and DOR 3000-01-01.
            Execute("INSERT INTO Employees (EmployeeId, EmployeeCode, EmployeeName, EmployeeCodeInDevice, CompanyId, DepartmentId, CategoryId, HolidayGroup, RecordStatus, DOJ, DOR, Status) VALUES ("
                + intEmployeeId + ", 'E" + intEmployeeId + "', 'Employee " + intEmployeeId + "', '" + intEmployeeId + "', 1, 1, 901, " + intHolidayGroup + ", 1, '2020-01-01', '3000-01-01', 'Working')");
        }

        /// <summary>Each punch as the service stores a downloaded one (Service1.6): direction left to the calculation.</summary>
        static void Punch(int intEmployeeId, params string[] arrLogDates)
        {
            // Every punch shares terminal 901 and the download time 2031-03-20 10:00. Appending
            // ':00' adds the seconds, so '2031-03-03 08:55' is stored as '2031-03-03 08:55:00'.
            foreach (string strLogDate in arrLogDates)
                TestDatabase.AddDeviceLog(901, "2031-03-20 10:00", intEmployeeId.ToString(), strLogDate + ":00");
        }

        /// <summary>As the service's recalculation runs it (Service1.11, .13): one instance for the range, then each employee.</summary>
        internal static void Calculate(string strFromDate, string strToDate, params int[] arrEmployeeIds)
        {
            string strEmployeeIds = string.Join(",", arrEmployeeIds);
            // The instance gets the whole range, with times 00:00:01 and 23:59:59, and all ids
            // comma-joined, for example '9101,9102'.
            var objCalculateAttendance = new CalculateAttendance(strFromDate + " 00:00:01", strToDate + " 23:59:59", "1", strEmployeeIds, "");
            // Each employee is then calculated in turn on the same instance, with the plain dates
            // and false.
            foreach (int intEmployeeId in arrEmployeeIds)
                objCalculateAttendance.CalculateEmployeeAttendance(strFromDate, strToDate, intEmployeeId.ToString(), false);
        }

        static DataTable Table(int intEmployeeId, string strTable = "AttendanceLogs_3_2031")
        {
            // The employee id goes into the SQL as a number. The table defaults to March 2031, so
            // other months must be named.
            return new DataGridDAL().getDataGridRecordsWithSQL("select * from " + strTable + " where EmployeeId=" + intEmployeeId);
        }

        static DataRow Row(int intEmployeeId, string strDate)
        {
            // It always reads March 2031 and throws when the date has no row or more than one.
            return Table(intEmployeeId).Rows.Cast<DataRow>().Single(r => Convert.ToDateTime(r["AttendanceDate"]).ToString("yyyy-MM-dd") == strDate);
        }

        static Dictionary<string, string> Rows(int intEmployeeId, string strTable = "AttendanceLogs_3_2031")
        {
            // Keys are yyyy-MM-dd dates, and ToDictionary throws on a repeated date. The value
            // joins nine fields in a fixed order, so index 7 is StatusCode, and the tests'
            // expected strings follow the same order.
            return Table(intEmployeeId, strTable).Rows.Cast<DataRow>().ToDictionary(
                r => Convert.ToDateTime(r["AttendanceDate"]).ToString("yyyy-MM-dd"),
                r => string.Join("|", r["ShiftId"], r["InTime"], r["OutTime"], r["Duration"], r["LateBy"], r["EarlyBy"], r["OverTime"], r["StatusCode"], r["MissedOutPunch"]));
        }
    }
}
