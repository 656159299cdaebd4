/*
 * Drives the employee portal's attendance, leave, shift, overtime, timesheet, visit and location
 * jobs through its MVC controllers and data-access classes, against a shared test database. The
 * constructor ensures the database exists, points the mail settings at a local port, and hands the
 * shared masters, people and March punches to TestDatabase.EnsureMasters keyed by this class. Each
 * test signs a person in through SignedIn, which logs in with LoginDAL and places the ESSEmployee
 * in a PortalHttpContext session. Answer, Rows and Field then read the anonymous JSON payloads by
 * reflection, while direct SQL scalars check the tables. Mail approvals go through WithMailLinks
 * and MailLink, and settings a test changes are put back in finally blocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Kendo.Mvc.UI;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using SmartOfficePayroll.Controllers;
using SmartOfficePayroll.Models;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The portal's attendance and leave jobs of an employee and their manager (mvc.md rows 23-45), through the
    /// controllers with the signed-in employee in the session. Masters and people of their own (88xx): category 8801
    /// (weekly off on Sunday, leave type 8801 applicable), shift 8801 09:00-18:00, holidays of group 8801 on Wednesday
    /// 5 March 2025 and Wednesday 8 March 2034, manager 8801 with employee 8802 reporting to them. The employee's
    /// punches of March 2025 are calculated once, as the service does; leave runs in 2034. Both have left by the end
    /// of April 2025 (DOR), so the service's daily jobs pass them by.
    /// </summary>
    public class AttendanceLeavePortalTests
    {
        /// <summary>
        /// One SettingsDAL that the constructor, the static helpers and every test share for raw
        /// SQL seeding and for the scalar reads behind the assertions.
        /// </summary>
        static readonly SettingsDAL Db = new SettingsDAL();
        /// <summary>
        /// The plain password of every seeded employee. AddEmployee stores it through
        /// CommonFunction.Encrypt and SignedIn logs in with that encrypted form, while the
        /// mail-link and cancellation calls pass it plain, as a link would.
        /// </summary>
        const string Password = "Emp@1234";

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. The mail
        /// settings update therefore repeats each time, while the masters go through EnsureMasters.
        /// </summary>
        public AttendanceLeavePortalTests()
        {
            // Must come first: every statement below, including the mail settings update, needs
            // the schema in place.
            TestDatabase.EnsureCreated();
            // The mail code takes the port as an Int16: mails of these jobs go to a port it can hold (nothing listens on 25).
            Db.eTime_ExecuteNonQuery("update MailDetails set email='hr@example.com', DisplayName='HR', SMTPHost='127.0.0.1', Port='25', EnableSSL=0, SMTPUserName='', SMTPPassword=''");
            // The delegate seeds all the rows the tests share: two shifts, a category, a device,
            // leave type 8801, the holidays, two employees, the reporting line, the 2034 balance
            // and the March punches with their calculation. It is keyed by this class's type.
            TestDatabase.EnsureMasters(typeof(AttendanceLeavePortalTests), () =>
            {
                // Shift 8801 is the category's shift: 09:00 to 18:00 gives the 540 minutes of
                // ShiftDuration. The calculated durations, the late minutes and the CSV's shift
                // code G8801 all come from it.
                Db.eTime_ExecuteNonQuery("INSERT INTO Shifts (ShiftId, ShiftName, ShiftCode, BeginTime, EndTime, Break1, Break2, ShiftDuration, IsGraceTimeApplicable, GraceTime, IsPunchBeginDuration, PunchBeginDuration, IsPunchEndDuration, PunchEndDuration, RecordStatus, ShiftScheduleType, Break1BeginTime, Break1EndTime, Break2BeginTime, Break2EndTime, HalfDayStartFrom, FlexiShiftNextDayEndTime) VALUES (8801, 'General', 'G8801', '09:00', '18:00', 0, 0, 540, 1, '10', 1, 120, 0, 0, 1, 'Static', '00:00', '00:00', '00:00', '00:00', '00:00', '00:00')");
                // A second shift, 14:00 to 23:00. Its code S8802 is what the shift request and
                // shift allowance tests expect to read back, and the allowance rows use ShiftId
                // 8802.
                Db.eTime_ExecuteNonQuery("INSERT INTO Shifts (ShiftId, ShiftName, ShiftCode, BeginTime, EndTime, Break1, Break2, ShiftDuration, IsGraceTimeApplicable, GraceTime, IsPunchBeginDuration, PunchBeginDuration, IsPunchEndDuration, PunchEndDuration, RecordStatus, ShiftScheduleType, Break1BeginTime, Break1EndTime, Break2BeginTime, Break2EndTime, HalfDayStartFrom, FlexiShiftNextDayEndTime) VALUES (8802, 'Second', 'S8802', '14:00', '23:00', 0, 0, 540, 1, '10', 1, 120, 0, 0, 1, 'Static', '00:00', '00:00', '00:00', '00:00', '00:00', '00:00')");
                // Both seeded employees get this category through AddEmployee. Its Sunday weekly
                // off gives the WO of the register and the weekly offs counted in the leave
                // ranges, and ApplicableLeaves lists leave type 8801.
                Db.eTime_ExecuteNonQuery("INSERT INTO Categories (CategoryId, CategorySName, CategoryName, RecordStatus, ShiftId, OTFormula, IsConsiderLateGoingPunch, IsWeeklyOff1, WeeklyOff1Day, IsUseHHmmss, IsCheckMissPunchForAll, IsConMissPunchInPrAb, IsMarkWOAHOAforLDur, ApplicableLeaves) VALUES (8801, 'C8801', 'Portal tests', 1, 8801, 'Out Punch - Shift End Time', 1, 1, 'Sunday', 1, 1, 1, 1, ',8801')");
                // Every punch the helpers add is logged against this device id, through
                // TestDatabase.AddDeviceLog.
                Db.eTime_ExecuteNonQuery("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceDirection, DeviceType) VALUES (8801, 'Gate 8801', 'G8801', 'SN8801', 'Alternate In\\Out Device', 'Attendance')");
                // The leave type of all the 8801 leave tests: twelve a year, no negative balance,
                // and MaxTakePerMonth 0. Type 7101 in the monthly limit test differs from it only
                // by a limit of 2.
                Db.eTime_ExecuteNonQuery("INSERT INTO LeaveTypes (LeaveTypeId, LeaveTypeCode, LeaveTypeName, FullLeaveName, RecordStatus, Gender, IsAllowNegativeBalance, AvailFrom, AvailAfterDaysEmployment, MaxTakePerMonth, IsShortLeave, YearlyLimit, IsLossOfPay, IsEarnedLeave) VALUES (8801, 'CL8', 'Casual Leave', 'Casual Leave', 1, 'All', 0, 'JoiningDate', 0, 0, 0, 12, 0, 0)");
                // The 5th of March 2025 is a Wednesday. It gives the HO of the register and keeps
                // that day out of both the present and the absent count of the dashboard.
                Db.eTime_ExecuteNonQuery("INSERT INTO Holidays (CompanyId, HolidayGroupId, HolidayName, HolidayType, HolidayDate, RecordStatus) VALUES (0, 8801, 'Founders Day', 'Mandatory', '2025-03-05', 1)");
                // Falls inside the 2034 leave ranges of the weekly off and holiday theory, where
                // it is counted as an off day and named in the refusal message.
                Db.eTime_ExecuteNonQuery("INSERT INTO Holidays (CompanyId, HolidayGroupId, HolidayName, HolidayType, HolidayDate, RecordStatus) VALUES (0, 8801, 'Founders Day', 'Mandatory', '2034-03-08', 1)");
                // A holiday of another group on the 6th. The calendar of an employee in group 8801
                // must leave it out, and it keeps the 6th a working day for the override test.
                Db.eTime_ExecuteNonQuery("INSERT INTO Holidays (CompanyId, HolidayGroupId, HolidayName, HolidayType, HolidayDate, RecordStatus) VALUES (0, 8899, 'Other group', 'Mandatory', '2025-03-06', 1)");
                // Becomes the manager once the reporting line below is inserted.
                AddEmployee(8801, "Asha Rao", "Female");
                AddEmployee(8802, "Ravi Kumar", "Male");
                // 8802 reports to 8801 as primary manager. The manager-side listings, approvals
                // and location reads rest on this row.
                Db.eTime_ExecuteNonQuery("INSERT INTO EmployeeReportingManagers (EmployeeId, ReportingManagerId, ManagerLevel) VALUES (8802, 8801, 'Primary')");
                // Only leave year 2034 has a balance row. This is why the 2035 application is
                // answered with no leave balance, and the charged days are read from this row by
                // Balance.
                Db.eTime_ExecuteNonQuery("INSERT INTO EmployeesLeavesBalance (EmployeeId, LeaveTypeId, LeaveYear, LeaveBalance, Credited) VALUES (8802, 8801, 2034, 20, 20)");
                // Worked example: the 3rd runs 09:00 to 18:10, giving 09:10, and the 4th runs
                // 09:25 to 18:00, giving 08:35 and 25 minutes late. The 6th and the 7th have a
                // single 09:00 punch each, which the override and regularisation tests start from.
                Punch(8802, "2025-03-03 09:00", "2025-03-03 18:10", "2025-03-04 09:25", "2025-03-04 18:00", "2025-03-06 09:00", "2025-03-07 09:00");
                // Calculates the first to the ninth of March for 8802 only, once, so the register,
                // dashboard and CSV read days that are already calculated.
                AttendanceCalculationTests.Calculate("2025-03-01", "2025-03-09", 8802);
            });
        }

        /// <summary>
        /// Inserts a working employee in company 1, department 1, category 8801 and holiday group
        /// 8801. Both the login name and the mail address are built from the id, and SignedIn and
        /// the mail assertions rebuild them the same way. The fixed DOR in April 2025 also applies
        /// to employees added later in a test.
        /// </summary>
        static void AddEmployee(int intEmployeeId, string strName, string strGender)
        {
            Db.eTime_ExecuteNonQueryWithParameters("INSERT INTO Employees (EmployeeId, EmployeeCode, EmployeeName, EmployeeCodeInDevice, LoginName, LoginPassword, Gender, Email, CompanyId, DepartmentId, CategoryId, HolidayGroup, Location, Designation, Grade, Team, EmployementType, ShiftType, IsRecieveNotification, RecordStatus, Status, DOJ, DOC, DOR) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, 1, 1, 8801, 8801, 1, 1, 1, 1, 1, 'Single Shift in a Day', 1, 1, 'Working', '2020-01-01', '2020-07-01', '2025-04-30')", "",
                intEmployeeId, "E" + intEmployeeId, strName, intEmployeeId.ToString(), "p8." + intEmployeeId, CommonFunction.Encrypt(Password), strGender, "p8." + intEmployeeId + "@example.com");
        }

        /// <summary>
        /// Adds each timestamp as an approved punch ("1"), one device log per string, in the order
        /// given.
        /// </summary>
        static void Punch(int intEmployeeId, params string[] arrLogDates)
        {
            foreach (string strLogDate in arrLogDates) Punch(intEmployeeId, strLogDate, "1");
        }

        // A punch as the service stores a downloaded one; "0" is a punch the employee asked to regularise.
        static void Punch(int intEmployeeId, string strLogDate, string strIsApproved)
        {
            // Every punch carries the same download time. Appending ":00" turns the helpers'
            // "yyyy-MM-dd HH:mm" strings into full timestamps with seconds.
            TestDatabase.AddDeviceLog(8801, "2025-03-10 10:00", intEmployeeId.ToString(), strLogDate + ":00", "0", strIsApproved);
        }

        /// <summary>
        /// Reads 8802's status code from AttendanceLogs_3_2025, so it only answers for March 2025
        /// days. The half-open range from the date to the next day matches the row whatever its
        /// time of day.
        /// </summary>
        static string Status(string strDate)
        {
            return Db.eTime_ExecuteScalarStrWithParameters("select StatusCode from AttendanceLogs_3_2025 where EmployeeId=8802 and AttendanceDate>=@p0 and AttendanceDate<@p1", "", Convert.ToDateTime(strDate), Convert.ToDateTime(strDate).AddDays(1));
        }

        /// <summary>A portal controller with the employee signed in as the login page does it.</summary>
        static T SignedIn<T>(int intEmployeeId) where T : Controller, new()
        {
            // Filled by ESSEmployeeLogin through the out parameter, which is how the login page
            // obtains the session object.
            ESSEmployee objESSEmployee;
            new LoginDAL().ESSEmployeeLogin("p8." + intEmployeeId, CommonFunction.Encrypt(Password), out objESSEmployee, false);
            var objContext = new PortalHttpContext();
            // The controllers under test read the signed-in person from this session key. A
            // context without it is what the session expiry test uses.
            objContext.Session["objESSEmployee"] = objESSEmployee;
            var objController = new T();
            // Attaches the faked HTTP context, and so the session, before any action runs. Without
            // it the actions have no session to read.
            objController.ControllerContext = new ControllerContext(objContext, new RouteData(), objController);
            return objController;
        }

        /// <summary>
        /// The payloads are anonymous types, so the named property is read by reflection. The cast
        /// fails if the action returned something other than a JsonResult, and GetProperty returns
        /// null for a misspelled name, so the call then throws. This helper is internal so other
        /// test classes can reuse it.
        /// </summary>
        internal static object Answer(ActionResult objResult, string strName)
        {
            object objData = ((JsonResult)objResult).Data;
            return objData.GetType().GetProperty(strName).GetValue(objData, null);
        }

        static List<object> Rows(ActionResult objResult)
        {
            // Unwraps the Kendo DataSourceResult inside the JsonResult into a list of rows,
            // whatever their row type.
            return ((DataSourceResult)((JsonResult)objResult).Data).Data.Cast<object>().ToList();
        }

        /// <summary>
        /// Reads a row property by name through reflection, since rows may be anonymous or of model
        /// types.
        /// </summary>
        static object Field(object objRow, string strName)
        {
            return objRow.GetType().GetProperty(strName).GetValue(objRow, null);
        }

        /// <summary>
        /// The manager 8801 applies leave type 8801 for 8802 in the portal, and the helper returns
        /// the answer's msg text. The defaults are a full day ("1") with session All, a remark, and
        /// a stated balance of "20" that the refusal theory overrides.
        /// </summary>
        static string ApplyLeave(string strFromDate, string strToDate, string strLeaveStatus = "1", string strSession = "All", string strRemarks = "Family function", string strBalance = "20")
        {
            return (string)Answer(SignedIn<ManagerDetailController>(8801).ApplyEmployeeLeave_Click("8802", "8801", strFromDate, strToDate, strLeaveStatus, "", strBalance, strRemarks, strSession, "", ""), "msg");
        }

        /// <summary>
        /// Calls LeaveApproveDeclined as the mail link does: on a new controller with no session,
        /// the manager's login and plain password as arguments, and leave type and employee fixed
        /// at 8801 and 8802. The answer is the JsonResult's Data cast to a string.
        /// </summary>
        static string LeaveLink(string strFromDate, string strToDate, string strStatus, string strPassword = Password, string strLeaveStatus = "1")
        {
            return (string)((JsonResult)new ManagerDetailController().LeaveApproveDeclined(8801, "p8.8802@example.com", strLeaveStatus, "Family function", "", 8802, strFromDate, strToDate, strStatus, "All", 8801, "p8.8801", strPassword, null)).Data;
        }

        static string LeaveState(string strFromDate)
        {
            // Finds the leave entry that starts on the given day, using the same half-open day
            // range as Status.
            string strState = Db.eTime_ExecuteScalarStrWithParameters("select LeaveApplicationStatus from EmployeeLeaveEntries where EmployeeId=8802 and LeaveDate>=@p0 and LeaveDate<@p1", "", Convert.ToDateTime(strFromDate), Convert.ToDateTime(strFromDate).AddDays(1));
            // An empty answer is turned into null, so tests can assert with Assert.Null that no
            // entry was saved or that it was removed.
            return strState == "" ? null : strState;
        }

        static double Balance()
        {
            // 8802's 2034 balance of leave type 8801. It starts at 20, and the tests compare it
            // before and after an approval to get the days charged.
            return Db.eTime_ExecuteScalarDouble("select LeaveBalance from EmployeesLeavesBalance where EmployeeId=8802 and LeaveTypeId=8801 and LeaveYear=2034");
        }

        [Fact]
        public void TheEmployeeSeesTheDaysCalculatedFromTheirPunchesAndTheirSummary()
        {
            var objController = SignedIn<EmployeeAttendanceDetailsController>(8802);
            // Month and year go in as strings, "03" and "2025". The rows' dates come back as
            // "dd-MMM-yyyy" text, which the lookups below match.
            var lstDays = Rows(objController.IndexAsycByMonth(new DataSourceRequest(), "03", "2025"));
            var objDay = lstDays.Single(r => (string)Field(r, "AttendanceDateStr") == "03-Mar-2025");
            // 09:00 to 18:10 on the 3rd gives 9 hours 10 minutes of duration.
            Assert.Equal("09:10", Field(objDay, "TotalDurationStr"));
            // 09:25 to 18:00 on the 4th gives 8 hours 35 minutes.
            Assert.Equal("08:35", Field(lstDays.Single(r => (string)Field(r, "AttendanceDateStr") == "04-Mar-2025"), "TotalDurationStr"));

            // present, absent, late, early, leave: the holiday on the 5th is neither present nor absent
            Assert.Equal("2,0,1,0,0", new AttendanceLogDAL().GetEmployeeDashBoardDataMultiTable(8802, "2025-03-03", "2025-03-05"));
            // The 3rd and 4th are present and the 4th is late, so the dashboard reads 2 present
            // and 1 late. The next two checks are the range rules: the first of January to the 7th
            // of March spans about 66 days, more than the 30 allowed, and a reversed range is
            // refused before any reading.
            Assert.Equal("DashBoard can be viewed for max 30 days.", Answer(objController.DashBoardGraph("2025-01-01", "2025-03-07"), "message"));
            Assert.Equal("FromDate should not be greater than Todate.", Answer(objController.DashBoardGraph("2025-03-07", "2025-03-01"), "message"));
        }

        [Fact]
        public void TheAttendanceGraphReadsAHalfDayInWholeDays()
        {
            // The portal's settings here read the single AttendanceLogs table: a full day and a half day in it.
            foreach (var arrDay in new[] { new object[] { "2025-03-10", 1, 0 }, new object[] { "2025-03-11", 0.5, 0.5 } })
            {
                // Writes straight to the single AttendanceLogs table with Present and Absent as
                // given. The first day is 1 present and 0 absent; the second is 0.5 of each.
                Db.eTime_ExecuteNonQueryWithParameters("INSERT INTO AttendanceLogs (AttendanceDate, EmployeeId, Duration, LateBy, EarlyBy, IsOnLeave, IsonSpecialOff, WeeklyOff, Holiday, PunchRecords, ShiftId, Present, Absent, DailyLateLOP, DailyEarlyLOP, Status, StatusCode, OverTime, OverTimeE, MissedOutPunch) " +
                    "VALUES (@p0, 8802, 0, 0, 0, 0, 0, 0, 0, '', 8801, @p1, @p2, 0, 0, 'Present', 'P', 0, 0, 0)", "", Convert.ToDateTime(arrDay[0]), arrDay[1], arrDay[2]);
            }
            // Each half counts as a whole day: present is 1 + 1 = 2 and absent is 1, giving
            // "2,1,0,0,0".
            Assert.Equal("2,1,0,0,0", Answer(SignedIn<EmployeeAttendanceDetailsController>(8802).DashBoardGraph("2025-03-10", "2025-03-11"), "message"));
        }

        [Fact]
        public void TheHolidayCalendarHoldsTheHolidaysOfTheEmployeesGroupForTheYear()
        {
            // Each holiday is flattened to "name|yyyy-MM-dd" so the asserts below can check
            // membership by plain string.
            var lstHolidays = Rows(SignedIn<HolidayListController>(8802).IndexAsyc("2025")).Select(h => Field(h, "HolidayName") + "|" + Convert.ToDateTime(Field(h, "HolidayDate")).ToString("yyyy-MM-dd")).ToList();
            Assert.Contains("Founders Day|2025-03-05", lstHolidays);
            // The holiday of group 8899 falls on the same month and year, so its absence shows the
            // filter is on the employee's group.
            Assert.DoesNotContain("Other group|2025-03-06", lstHolidays);
            // Same name and same group, but 2034: the list holds only the requested year.
            Assert.DoesNotContain("Founders Day|2034-03-08", lstHolidays);
        }

        [Fact]
        public void AnEmployeeRequestsAShiftAndFindsItInTheirShifts()
        {
            var objController = SignedIn<ShiftController>(8802);
            // The employee applies for himself with the last argument 0 and no shift id.
            Assert.Equal("Shift Applied Successfully", Answer(objController.ApplyEmployeeShift_Click(8802, new DateTime(2025, 3, 17), new DateTime(2025, 3, 19), "", 0), "Message"));
            // The date window of the 16th to the 20th encloses the requested 17th to 19th, so
            // exactly one row is expected.
            var lstShifts = Rows(objController.ReadEmployeeShiftDataSource(new DataSourceRequest(), new DateTime(2025, 3, 16), new DateTime(2025, 3, 20)));
            // The employee's own request waits for the manager (IsApproved 0).
            Assert.Equal("S8802|17-Mar-2025|19-Mar-2025|0", string.Join(";", lstShifts.Select(s => Field(s, "ShiftCode") + "|" + Field(s, "Shiftdate") + "|" + Field(s, "ToDate") + "|" + Field(s, "IsApproved"))));
        }

        [Fact]
        public void OnlyTheManagerGivesAShiftToAnotherEmployeeOrDeletesIt()
        {
            // The manager applies a shift for himself in May 2034 with 0 as the last argument.
            Assert.Equal("Shift Applied Successfully", Answer(SignedIn<ShiftController>(8801).ApplyEmployeeShift_Click(8801, new DateTime(2034, 5, 1), new DateTime(2034, 5, 2), "", 0), "Message"));
            // Takes the largest id for 8801, which is the row just created, so the employee's
            // delete below targets the manager's own shift.
            int intShiftId = Db.eTime_ExecuteScalarInt("select max(EmployeeShiftId) from EmployeeShift where EmployeeId=8801");

            // The employee can neither give his manager an approved shift nor delete the manager's.
            var objController = SignedIn<ShiftController>(8802);
            // Passing the manager's id as the last argument is refused with "Employee not found."
            // when an employee signs in.
            Assert.Equal("Employee not found.", Answer(objController.ApplyEmployeeShift_Click(8802, new DateTime(2034, 5, 8), new DateTime(2034, 5, 9), "", 8801), "Message"));
            // The delete of another person's shift is answered as if the shift did not exist.
            Assert.Equal("Employee Shift not found.", Answer(objController.DeleteEmployeeShift(intShiftId), "Message"));
            // The manager's May shift still counts one row, so neither call changed it.
            Assert.Equal(1, Db.eTime_ExecuteScalarInt("select count(*) from EmployeeShift where EmployeeId=8801 and ShiftDate>='2034-05-01' and ShiftDate<'2034-06-01'"));

            // The manager gives his reportee one, approved.
            Assert.Equal("Shift Applied Successfully", Answer(SignedIn<ShiftController>(8801).ApplyEmployeeShift_Click(8802, new DateTime(2034, 5, 8), new DateTime(2034, 5, 9), "", 8802), "Message"));
            // A shift given by the manager is stored as approved. The half-open range reads only
            // the row of the 8th.
            Assert.Equal(1, Db.eTime_ExecuteScalarInt("select IsApproved from EmployeeShift where EmployeeId=8802 and ShiftDate>='2034-05-08' and ShiftDate<'2034-05-09'"));
        }

        [Fact]
        public void OvertimeClaimedForADayIsApprovedAndListedThenDeleted()
        {
            var objAttendanceLogDAL = new AttendanceLogDAL();
            // Stores a claim of 10 for the 3rd with nobody approving it yet.
            objAttendanceLogDAL.AddEmployeeOTClaim(new EmployeeOTApproved { AttendanceDate = new DateTime(2025, 3, 3), EmployeeId = 8802, OverTime = 10, ActualOverTime = 10, AppliedDate = new DateTime(2025, 3, 4), ApprovedBy = "", ManagerRemarks = "" });
            // Approves the claim as the manager's login ("p8.8801") with remark "Agreed". The date
            // is passed as text with a time, and the employee id as a string.
            Assert.Equal("Entry Updated Successfully.", objAttendanceLogDAL.ApproveDeclineEmployeeOTClaim("2025-03-03 00:00:00", "8802", "Agreed", 1, "p8.8801"));

            var objController = SignedIn<EmployeeOTClaimController>(8802);
            // Single() also asserts that 8802 has no other claim at this point.
            var objClaim = Rows(objController.EmployeeOTClaimEntryIndexAsyc(new DataSourceRequest())).Single();
            Assert.Equal("10|1|Agreed", Field(objClaim, "OverTime") + "|" + Field(objClaim, "IsApproved") + "|" + Field(objClaim, "ManagerRemarks"));

            // Deletes through the listed row's own id, so the delete matches what the employee was
            // shown.
            objController.DeleteEmployeeOTClaim(Field(objClaim, "EmployeeOTApprovedId").ToString());
            // The list is empty again, which keeps later Single() reads of this list working.
            Assert.Empty(Rows(objController.EmployeeOTClaimEntryIndexAsyc(new DataSourceRequest())));
        }

        [Fact]
        public void AnEmployeeCannotDeleteSomeoneElsesOvertimeOrShiftAllowanceClaim()
        {
            new AttendanceLogDAL().AddEmployeeOTClaim(new EmployeeOTApproved { AttendanceDate = new DateTime(2025, 3, 6), EmployeeId = 8802, OverTime = 20, ActualOverTime = 20, AppliedDate = new DateTime(2025, 3, 7), ApprovedBy = "", ManagerRemarks = "" });
            // The largest id for 8802 is the claim just added.
            string strOTClaimId = Db.eTime_ExecuteScalarStr("select max(EmployeeOTApprovedId) from EmployeeOTApproved where EmployeeId=8802", "");
            Db.eTime_ExecuteNonQuery("INSERT INTO Proll_EmployeeShiftAllowance (AttendanceDate, EmployeeId, ShiftId, Present, Remarks, AppliedDate, IsApproved) VALUES ('2025-03-06', 8802, 8802, 1, 'Covered the evening', '2025-03-07', 0)");
            // Likewise, the allowance row just inserted, which is still unapproved (IsApproved 0).
            string strAllowanceId = Db.eTime_ExecuteScalarStr("select max(EmployeeShiftAllowanceId) from Proll_EmployeeShiftAllowance where EmployeeId=8802", "");

            // Even the employee's own manager cannot delete the claim, so only the owner may
            // delete; success comes back false.
            Assert.Equal(false, Answer(SignedIn<EmployeeOTClaimController>(8801).DeleteEmployeeOTClaim(strOTClaimId), "Success"));
            Assert.Equal(false, Answer(SignedIn<EmployeeShiftAllowanceController>(8801).DeleteEmployeeShiftAllowance(strAllowanceId), "Success"));
            // The rows still exist after both refused deletes, read back by id.
            Assert.Equal(1, Db.eTime_ExecuteScalarInt("select count(*) from EmployeeOTApproved where EmployeeOTApprovedId=" + strOTClaimId));
            Assert.Equal(1, Db.eTime_ExecuteScalarInt("select count(*) from Proll_EmployeeShiftAllowance where EmployeeShiftAllowanceId=" + strAllowanceId));

            // The employee deletes their own.
            Assert.Equal(true, Answer(SignedIn<EmployeeOTClaimController>(8802).DeleteEmployeeOTClaim(strOTClaimId), "Success"));
            // The owner's delete of the allowance succeeds; only the overtime row's removal is
            // checked in the table below.
            Assert.Equal(true, Answer(SignedIn<EmployeeShiftAllowanceController>(8802).DeleteEmployeeShiftAllowance(strAllowanceId), "Success"));
            Assert.Equal(0, Db.eTime_ExecuteScalarInt("select count(*) from EmployeeOTApproved where EmployeeOTApprovedId=" + strOTClaimId));
        }

        [Fact]
        public void TheManagerApprovesAShiftAllowanceClaimInThePortal()
        {
            Db.eTime_ExecuteNonQuery("INSERT INTO Proll_EmployeeShiftAllowance (AttendanceDate, EmployeeId, ShiftId, Present, Remarks, AppliedDate, IsApproved) VALUES ('2025-03-04', 8802, 8802, 1, 'Covered the evening', '2025-03-05', 0)");
            // The largest id for 8802 is the pending claim just inserted.
            int intClaimId = Db.eTime_ExecuteScalarInt("select max(EmployeeShiftAllowanceId) from Proll_EmployeeShiftAllowance where EmployeeId=8802");

            // Arguments are the claim id, the remark and 1 for approve.
            Assert.Equal("Shift Allowance Approved Successfully.", Answer(SignedIn<ManagerDetailController>(8801).ApproveDeclineEnployeeShiftAllowance(intClaimId, "Fine", 1), "Message"));

            // The employee's list is searched by id, since allowance rows from other tests may
            // also belong to 8802.
            var objClaim = Rows(SignedIn<EmployeeShiftAllowanceController>(8802).EmployeeShiftAllowanceEntryIndexAsyc()).Single(c => (int)Field(c, "EmployeeShiftAllowanceId") == intClaimId);
            // ShiftCode S8802 comes from the claim's ShiftId 8802; IsApproved 1 and the manager's
            // remark come from the approval.
            Assert.Equal("S8802|1|Fine", Field(objClaim, "ShiftCode") + "|" + Field(objClaim, "IsApproved") + "|" + Field(objClaim, "ManagerRemarks"));
        }

        [Fact]
        public void TheManagersRegisterShowsTheReporteesMonthDayByDay()
        {
            // With empty filters the manager's register holds only his one reportee, which
            // Single() asserts.
            var objRow = Rows(SignedIn<RegisterController>(8801).IndexAsyc_EmployeeAttendanceRegister(new DataSourceRequest(), "", "", "03", "2025")).Single();
            Assert.Equal("E8802", Field(objRow, "EmployeeCode"));
            // March 2025 starts on a Saturday, so the 2nd is a Sunday (WO), the 3rd and 4th carry
            // punches (P), and the 5th is the group's holiday (HO).
            Assert.Equal("WO|P|P|HO", string.Join("|", new[] { 2, 3, 4, 5 }.Select(d => Field(objRow, "Day" + d + "Value"))));
        }

        [Fact]
        public void TheManagerOverridesADayOfTheRegisterButNotAWeeklyOff()
        {
            var objController = SignedIn<RegisterController>(8801);
            // The 6th is a working Thursday with only an in-punch. The override writes a full
            // 09:00 to 18:00 day with status P and preserves it.
            var objDay = new OverrideEmployeeAttendance { EmployeeId = 8802, AttendanceDate = "06-Mar-2025", ShiftId = 8801, InTime = "09:00", OutTime = "18:00", AttStatus = "P", IsPreserveAttendance = true, Remarks = "Forgot the card" };
            Assert.Equal("Attendance Override Successfully.", Answer(objController.SaveAttOverride(objDay), "Message"));
            // Status reads the monthly table, so this proves the override reached the calculated
            // day and not just the request.
            Assert.Equal("P", Status("2025-03-06"));

            // Only the shift id changes between the two calls, so the holiday and weekly off
            // refusal is caused by ShiftId 1, not by the date.
            objDay.ShiftId = 1;
            Assert.Equal("You cannot override the attendance for Holiday/WeeklyOff", Answer(objController.SaveAttOverride(objDay), "Message"));
        }

        [Fact]
        public void TheManagerDownloadsTheTeamsAttendanceAsCsv()
        {
            // The manager's export is a FileContentResult for the 3rd and 4th.
            var objFile = (FileContentResult)SignedIn<ManagerDetailController>(8801).ExportAttendanceInfo("2025-03-03", "2025-03-04");
            // Lines are split on Environment.NewLine with empty entries dropped, so a trailing
            // line break adds no row.
            string[] arrLines = Encoding.UTF8.GetString(objFile.FileContents).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("AttendanceDate,EmployeeCode,EmployeeName,ShiftCode,InTime,OutTime,T Duration,LateBy,EarlyBy,PunchRecords,Status", arrLines[0]);
            // Row 1 is the 4th: 09:25 to 18:00 is 08:35 long and 00:25 late. Take(9) stops before
            // PunchRecords and Status.
            Assert.Equal("04-Mar-2025,E8802,Ravi Kumar,G8801,09:25:00,18:00:00,08:35,00:25,00:00", string.Join(",", arrLines[1].Split(',').Take(9)));
            // One header line plus one line for each of the two days.
            Assert.Equal(3, arrLines.Length);
        }

        [Fact]
        public void TheManagerApprovesAReporteesOutdoorDutyAndSeesItInTheList()
        {
            var objController = SignedIn<ManagerDetailController>(8801);
            // An entry of 10:00 to 14:00 on the 11th, approved by the manager (true) with remark
            // "Fine".
            Assert.Equal("OutDoor Updated Successfully.", Answer(objController.OutDoorEntry_Click(8802, "2025-03-11", "2025-03-11", "2025-03-10", "10:00", "14:00", "Client", true, "Client visit", "Fine"), "Message"));
            // Begin and end at the same time give a zero duration, which is refused, so no entry
            // is written for the 12th.
            Assert.Equal("Duration between BeginTime and EndTime should not be 0.", Answer(objController.OutDoorEntry_Click(8802, "2025-03-12", "2025-03-12", "2025-03-10", "10:00", "10:00", "Client", true, "Client visit", ""), "Message"));

            // A window from the 10th to the 12th holds only the 11th, since the second call saved
            // nothing.
            var objEntry = Rows(objController.EmployeeODEntryDetailsIndexAsyc(new DataSourceRequest(), "2025-03-10", "2025-03-12")).Single();
            // 10:00 to 14:00 is a duration of 4, and the approved flag is listed as "Yes".
            Assert.Equal("11-Mar-2025|4|Yes", Field(objEntry, "SpecialEntryDate") + "|" + Field(objEntry, "Duration") + "|" + Field(objEntry, "IsApprovedStr"));
        }

        [Fact]
        public void AFieldVisitIsPlannedForACustomerAndPurposeKeptInTheLists()
        {
            // This controller is used without signing in, unlike the portal's others here.
            var objController = new EmployeeVisitController();
            objController.CustomersAddEdit(new HRMS_Customers { CustomerName = "Acme Stores 8802", CustomerFullAddress = "MG Road" });
            objController.PurposeAddEdit(new HRMS_Purpose { PurposeName = "Demo 8802" });
            // The ids are looked up by the names just saved, since the add calls do not return
            // them.
            int intCustomerId = Db.eTime_ExecuteScalarInt("select CustomerId from HRMS_Customers where CustomerName='Acme Stores 8802'");
            int intPurposeId = Db.eTime_ExecuteScalarInt("select PurposeId from HRMS_Purpose where PurposeName='Demo 8802'");

            // The visit lists 8802 both as EmployeeId and as the EmployeeIds text, and runs 10:00
            // to 12:00 on the 12th.
            Assert.Equal("Visit Saved Successfully.", Answer(objController.AddEdit(new HRMS_EmployeeVisit { EmployeeId = 8802, EmployeeIds = "8802", CustomerId = intCustomerId, PurposeId = intPurposeId, VisitBeginTime = new DateTime(2025, 3, 12, 10, 0, 0), VisitEndTime = new DateTime(2025, 3, 12, 12, 0, 0), Remarks = "Product demo" }), "Message"));

            // The rows are cast to HRMS_EmployeeVisit, so customer and purpose names come back on
            // the model itself.
            var objVisit = ((DataSourceResult)((JsonResult)objController.IndexAsyc(8802, new DateTime(2025, 3, 12), new DateTime(2025, 3, 12))).Data).Data.Cast<HRMS_EmployeeVisit>().Single();
            Assert.Equal("Acme Stores 8802|Demo 8802|Product demo", objVisit.CustomerName + "|" + objVisit.PurposeName + "|" + objVisit.Remarks);
        }

        [Fact]
        public void TheApiGivesTheAttendancePeriodFromTheLockDay()
        {
            // The expected period starts on the first of the current month, read from the clock.
            DateTime dtFrom = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // The answer is the start and the first of the next month, both "yyyy-MM-dd", joined
            // by "$".
            Assert.Equal(dtFrom.ToString("yyyy-MM-dd") + "$" + dtFrom.AddMonths(1).ToString("yyyy-MM-dd"), new FilterDateController().GetFilterFromAndToDate(""));
        }

        [Fact]
        public void ALeaveAppliedForAReporteeIsApprovedFromTheMailLinkAndLeavesTheBalance()
        {
            WithMailLinks(objServer =>
            {
                // The 13th to the 15th of March 2034 is Monday to Wednesday, so no weekly off or
                // holiday interferes.
                Assert.Equal("Leave Applied Successfully.", ApplyLeave("2034-03-13", "2034-03-15"));
                // The employee's list is filtered by leave type "8801" and year "2034", and the
                // entry is found by its start date text.
                var objLeave = Rows(SignedIn<EmployeeLeaveEntryController>(8802).EmployeeLeaveEntryIndexAsyc(new DataSourceRequest(), "8801", "2034")).Cast<EmployeeLeaveEntry>().Single(l => l.LeaveDate == "13-Mar-2034");
                Assert.Equal("Applied", objLeave.LeaveApplicationStatus);
                // The manager sees the entry for the 13th in his list of reportees' leave.
                Assert.Single(Rows(SignedIn<ManagerDetailController>(8801).EmployeeLeaveEntryDetailsAsyc(new DataSourceRequest(), "8801", "2034-03-13", "2034-03-13")));

                // The manager's mail carries the approve link; the link's values approve the leave.
                new ComposeAndSendMail().SendLeaveMailToManager("8801", "", new EmployeeLeaveEntryDAL().GetEmployeeLeaveEntryDetails(objLeave.EmployeeLeaveEntryId), "20", "");
                // WaitFor(1, 20) waits for the first mail. The regex picks the approve link out of
                // the manager's mail, and not its decline link.
                var objQuery = MailLink(objServer.WaitFor(1, 20).Single(m => m.Contains("RCPT TO:<p8.8801@example.com>")), "LeaveApproveDeclined[^']*Status=Approved");
                // Each query key feeds the parameter of the same name. Numeric ones are converted,
                // and APIAccoutName is read as spelled in the link.
                string strAnswer = (string)((JsonResult)new ManagerDetailController().LeaveApproveDeclined(Convert.ToInt32(objQuery["LeaveTypeId"]), objQuery["eMail"], objQuery["LeaveStatus"], objQuery["Reason"], objQuery["ContactNumber"],
                    Convert.ToInt32(objQuery["EmployeeId"]), objQuery["FromDate"], objQuery["ToDate"], objQuery["Status"], objQuery["ApplicableSession"], Convert.ToInt32(objQuery["ManagerId"]), objQuery["LoginName"], objQuery["LoginPassword"], objQuery["APIAccoutName"])).Data;
                Assert.Equal("Leave Approved Successfully.", strAnswer);
                // The state is read from the table, not from the answer text.
                Assert.Equal("Approved", LeaveState("2034-03-13"));
                // The second mail is the employee's approval notice, which is found by recipient
                // and subject.
                Assert.Single(objServer.WaitFor(2, 20).Where(m => m.Contains("RCPT TO:<p8.8802@example.com>") && m.Contains("Leave Application-Approved")));

                var objSummary = ((DataSourceResult)((JsonResult)SignedIn<EmployeeLeaveEntryController>(8802).EmployeeLeaveSummaryIndexAsyc("2034")).Data).Data.Cast<EmployeeLeaveSummary>().Single(s => s.LeaveTypeId == 8801);
                // The summary's balance must equal the stored balance after the approval's charge.
                Assert.Equal(Balance(), objSummary.LeaveBalance);
            });
        }

        [Fact]
        public void TheLeaveSummaryOfAYearFromAprilCountsThePendingLeaveAsAppliedButNotAvailed()
        {
            // An approved one-day leave in June 2023.
            Db.eTime_ExecuteNonQuery("INSERT INTO EmployeeLeaveEntries (EmployeeId, LeaveTypeId, LeaveDate, ToDate, LeaveDuration, LeaveStatus, IsApproved) VALUES (8802, 8801, '2023-06-05', '2023-06-05', 1, '1', 1)");
            // A pending one in July 2023 (IsApproved 0).
            Db.eTime_ExecuteNonQuery("INSERT INTO EmployeeLeaveEntries (EmployeeId, LeaveTypeId, LeaveDate, ToDate, LeaveDuration, LeaveStatus, IsApproved) VALUES (8802, 8801, '2023-07-10', '2023-07-10', 1, '1', 0)");
            // With the year starting on 1 April, leave year 2023 runs from April 2023 to March
            // 2024, so both June and July fall inside it.
            Db.eTime_ExecuteNonQuery("update MasterSettings set AttendanceYearStartOn='1-Apr'");
            try
            {
                var objSummary = ((DataSourceResult)((JsonResult)SignedIn<EmployeeLeaveEntryController>(8802).EmployeeLeaveSummaryIndexAsyc("2023")).Data).Data.Cast<EmployeeLeaveSummary>().Single(s => s.LeaveTypeId == 8801);
                // Applied counts both entries (2), while Availed counts only the approved one (1).
                Assert.Equal("2|1", objSummary.Applied + "|" + objSummary.Availed);
            }
            finally
            {
                // Restores the January start that every other test reads.
                Db.eTime_ExecuteNonQuery("update MasterSettings set AttendanceYearStartOn='1-Jan'");
            }
        }

        [Fact]
        public void TheLeaveSummaryOfAPastYearCountsItsLastDaysAsAvailed()
        {
            // An approved leave on the year's last day checks that the year's end is inclusive.
            Db.eTime_ExecuteNonQuery("INSERT INTO EmployeeLeaveEntries (EmployeeId, LeaveTypeId, LeaveDate, ToDate, LeaveDuration, LeaveStatus, IsApproved) VALUES (8802, 8801, '2022-12-31', '2022-12-31', 1, '1', 1)");
            var objSummary = ((DataSourceResult)((JsonResult)SignedIn<EmployeeLeaveEntryController>(8802).EmployeeLeaveSummaryIndexAsyc("2022")).Data).Data.Cast<EmployeeLeaveSummary>().Single(s => s.LeaveTypeId == 8801);
            // One applied and one availed for 2022.
            Assert.Equal("1|1", objSummary.Applied + "|" + objSummary.Availed);
        }

        [Fact]
        public void AnEmployeeCancelsAPendingLeaveOrDeletesItAndTheManagerApprovesTheCancellation()
        {
            // Two single days, both still pending; one is cancelled and the other deleted.
            ApplyLeave("2034-03-20", "2034-03-20");
            ApplyLeave("2034-03-21", "2034-03-21");
            var objController = SignedIn<EmployeeLeaveEntryController>(8802);
            // The ids are taken from the employee's own list, matched by date text.
            var lstLeaves = Rows(objController.EmployeeLeaveEntryIndexAsyc(new DataSourceRequest(), "8801", "2034")).Cast<EmployeeLeaveEntry>().ToList();
            int intCancelled = lstLeaves.Single(l => l.LeaveDate == "20-Mar-2034").EmployeeLeaveEntryId;
            int intDeleted = lstLeaves.Single(l => l.LeaveDate == "21-Mar-2034").EmployeeLeaveEntryId;

            // Cancelling a pending leave moves it to "Cancelled" and waits for the manager.
            Assert.Equal("Cancel Employee Leave Applied Successfully.", Answer(objController.CancelEmpLeave_OnClick(intCancelled, "Plans changed", ""), "Message"));
            Assert.Equal("Cancelled", LeaveState("2034-03-20"));
            // The link approves with the login of a manager of the employee, and with no other.
            Assert.Equal(false, Answer(new ManagerDetailController().EmployeeLeaveCalcelationApproveDecline(intCancelled.ToString(), 1, "", "p8.8802", Password), "success"));
            Assert.Equal("Cancelled", LeaveState("2034-03-20"));
            // The manager's login approves it.
            Assert.Equal(true, Answer(new ManagerDetailController().EmployeeLeaveCalcelationApproveDecline(intCancelled.ToString(), 1, "", "p8.8801", Password), "success"));
            // An approved cancellation removes the entry, so LeaveState returns null.
            Assert.Null(LeaveState("2034-03-20"));

            // Deleting a pending leave removes it outright, with no manager step.
            objController.Delete(intDeleted.ToString());
            Assert.Null(LeaveState("2034-03-21"));
        }

        [Fact]
        public void AnEmployeeCannotCancelSomeoneElsesPendingLeave()
        {
            ApplyLeave("2034-03-28", "2034-03-28");
            // The entry's id comes from 8802's own list, so the other employee targets a real
            // pending leave.
            int intLeaveId = Rows(SignedIn<EmployeeLeaveEntryController>(8802).EmployeeLeaveEntryIndexAsyc(new DataSourceRequest(), "8801", "2034")).Cast<EmployeeLeaveEntry>().Single(l => l.LeaveDate == "28-Mar-2034").EmployeeLeaveEntryId;
            // A third employee with no reporting line to either person; the row is added inside
            // this test.
            AddEmployee(4201, "Kavya Shetty", "Female");

            // The cancel from someone who does not own the leave answers success false.
            Assert.Equal(false, Answer(SignedIn<EmployeeLeaveEntryController>(4201).CancelEmpLeave_OnClick(intLeaveId, "Not mine", ""), "Success"));
            // The leave is still pending.
            Assert.Equal("Applied", LeaveState("2034-03-28"));
        }

        [Fact]
        public void ALeaveOverTwoMonthsCountsEachMonthAgainstTheMonthlyLimit()
        {
            // A leave type with MaxTakePerMonth 2, otherwise like 8801.
            Db.eTime_ExecuteNonQuery("INSERT INTO LeaveTypes (LeaveTypeId, LeaveTypeCode, LeaveTypeName, FullLeaveName, RecordStatus, Gender, IsAllowNegativeBalance, AvailFrom, AvailAfterDaysEmployment, MaxTakePerMonth, IsShortLeave, YearlyLimit, IsLossOfPay, IsEarnedLeave) VALUES (7101, 'CL71', 'Casual Leave', 'Casual Leave', 1, 'All', 0, 'JoiningDate', 0, 2, 0, 12, 0, 0)");
            // A separate manager and reportee, so the monthly count starts empty.
            AddEmployee(7101, "Anil Joshi", "Male");
            AddEmployee(7102, "Bina Shah", "Female");
            Db.eTime_ExecuteNonQuery("INSERT INTO EmployeeReportingManagers (EmployeeId, ReportingManagerId, ManagerLevel) VALUES (7102, 7101, 'Primary')");
            // Balance of 20 for year 2034, so only the monthly limit can refuse.
            Db.eTime_ExecuteNonQuery("INSERT INTO EmployeesLeavesBalance (EmployeeId, LeaveTypeId, LeaveYear, LeaveBalance, Credited) VALUES (7102, 7101, 2034, 20, 20)");
            // Signs in the new manager 7101.
            var objController = SignedIn<ManagerDetailController>(7101);

            // Two days of March and one of April keep each month within its two days.
            Assert.Equal("Leave Applied Successfully.", Answer(objController.ApplyEmployeeLeave_Click("7102", "7101", "2034-03-30", "2034-04-01", "1", "", "20", "Family function", "All", "", ""), "msg"));
            // Three days of April are over April's limit: refused, and answered as a failure.
            ActionResult objRefused = objController.ApplyEmployeeLeave_Click("7102", "7101", "2034-04-03", "2034-04-05", "1", "", "20", "Family function", "All", "", "");
            // The refusal comes back with success false.
            Assert.Equal(false, Answer(objRefused, "success"));
            // April already holds the 1st from the first leave; the 3rd to the 5th adds three more
            // days, over the limit of 2.
            Assert.Equal("you cannot avail this leave type due to max take Limit.", Answer(objRefused, "msg"));
        }

        [Fact]
        public void AnOutdoorEntryAfterTheSessionExpiredGoesToTheSessionExpiredPage()
        {
            // No session object is put in the context, as after a session expires.
            var objController = new ManagerDetailController();
            objController.ControllerContext = new ControllerContext(new PortalHttpContext(), new RouteData(), objController);
            ActionResult objResult = objController.OutDoorEntry_Click(7102, "2034-03-13", "2034-03-13", "2034-03-10", "10:00", "14:00", "Client", true, "Client visit", "");
            // The action answers with a redirect whose action is SessionExpired.
            Assert.Equal("SessionExpired", ((RedirectToRouteResult)objResult).RouteValues["action"]);
        }

        [Fact]
        public void ARegularisedPunchApprovedFromTheMailMakesTheDayPresentAndTellsTheEmployee()
        {
            // The test's own SMTP server receives the employee's notice; disposing it ends the
            // capture.
            using (var objServer = SmtpServer.ProgramMailServer(true))
            {
                // Real-time calculation is switched on so the approval recalculates the day at
                // once.
                Db.eTime_ExecuteNonQuery("update MasterSettings set IsCalculateAttRealTime=1");
                try
                {
                    // An out punch at 18:05 on the 7th, stored unapproved ("0") as a
                    // regularisation request.
                    Punch(8802, "2025-03-07 18:05", "0");
                    // The day is absent while the request waits, since only the 09:00 punch
                    // counts.
                    Assert.Equal("A", Status("2025-03-07"));

                    // Approves from the mail's arguments: the day, the 18:05 time as an "out"
                    // punch, 1 for approve, and the manager's login and plain password.
                    var objAnswer = (JsonResult)new ManagerDetailController().EmployeeAttRegularizeApprovedDeclined(8802, "2025-03-07", "2025-03-07", "18:05", "out", 1, 8801, "p8.8801", Password, null);
                    Assert.Equal("AttRegularization updated successfully.", objAnswer.Data);
                    // The approved out punch completes the day, which is recalculated as present.
                    Assert.Equal("P", Status("2025-03-07"));
                    // The employee receives the approval notice.
                    Assert.Single(objServer.WaitFor(1, 20).Where(m => m.Contains("RCPT TO:<p8.8802@example.com>") && m.Contains("Att Regularize Application-Approved")));
                }
                finally
                {
                    // Switches real-time calculation back off for the other tests.
                    Db.eTime_ExecuteNonQuery("update MasterSettings set IsCalculateAttRealTime=0");
                }
            }
        }

        [Fact]
        public void AWeeklyTimesheetIsSavedAndTheManagerReadsItsSummary()
        {
            // The client, project, task and assignment rows form the chain LoadProjects walks for
            // 8802.
            Db.eTime_ExecuteNonQuery("INSERT INTO HRMS_Client (ClientId, ClientCode, ClientName) VALUES (8801, 'C8801', 'Acme')");
            Db.eTime_ExecuteNonQuery("INSERT INTO HRMS_Project (ProjectId, ClientId, ProjectCode, ProjectName, ProjectStartDate, ProjectEndDate, ProjectStatus) VALUES (8801, 8801, 'P8801', 'Payroll rollout', '2034-01-01', '2034-12-31', 'Active')");
            Db.eTime_ExecuteNonQuery("INSERT INTO HRMS_ProjectTask (ProjectTaskId, ProjectId, TaskName, TaskStartDate, TaskEndDate) VALUES (8801, 8801, 'Design', '2034-01-01', '2034-12-31')");
            Db.eTime_ExecuteNonQuery("INSERT INTO HRMS_EmployeeProject (EmployeeId, ProjectId) VALUES (8802, 8801)");
            var objController = SignedIn<HRMS_ProjectController>(8802);
            // The 5th to the 11th of March 2034 is a Sunday to Saturday week inside the project's
            // dates, and the project is listed as "code - name".
            Assert.Equal("P8801 - Payroll rollout", ((List<SelectListItem>)Answer(objController.LoadProjects(new DateTime(2034, 3, 5), new DateTime(2034, 3, 11)), "EmployeeProjectList")).Single().Text);

            // 7.5 hours on Monday against the project and task.
            var objWeek = new HRMS_EmployeeTimeSheet { TimeSheetStartDate = new DateTime(2034, 3, 5), TimeSheetEndDate = new DateTime(2034, 3, 11), MonProjectId1 = 8801, MonProjectTaskId1 = 8801, MonBurnHours1 = 7.5 };
            Assert.Equal("TimeSheet Saved Successfully.", ((JsonResult)objController.SaveEmployeeTimeSheet(objWeek)).Data);
            // The next week with other hours: each row of both lists shows its own week's hours.
            var objNextWeek = new HRMS_EmployeeTimeSheet { TimeSheetStartDate = new DateTime(2034, 3, 12), TimeSheetEndDate = new DateTime(2034, 3, 18), MonProjectId1 = 8801, MonProjectTaskId1 = 8801, MonBurnHours1 = 6 };
            // The next week with 6 hours on Monday, so the two lists must keep each week's hours
            // apart.
            Assert.Equal("TimeSheet Saved Successfully.", ((JsonResult)objController.SaveEmployeeTimeSheet(objNextWeek)).Data);
            string strSummary = "Day Name - Monday and Project Name P8801 and TaskName - Design and Hours Worked - ";
            // The summaries are ordered as strings, so "6\n" comes before "7.5\n".
            Assert.Equal(new[] { strSummary + "6\n", strSummary + "7.5\n" }, Rows(objController.ReadEmployeeSheetDataSource(new DataSourceRequest())).Select(r => (string)Field(r, "TimeSheetSummary")).OrderBy(t => t));

            // The manager's window of the 6th to the 13th overlaps both weeks, so both rows are
            // expected with the reportee's name.
            var lstTeamWeeks = Rows(SignedIn<ManagerDetailController>(8801).ReadEmployeesTimeSheetDataSource(new DataSourceRequest(), new DateTime(2034, 3, 6), new DateTime(2034, 3, 13)));
            Assert.Equal(new[] { "Ravi Kumar|" + strSummary + "6\n", "Ravi Kumar|" + strSummary + "7.5\n" }, lstTeamWeeks.Select(w => Field(w, "EmployeeName") + "|" + Field(w, "TimeSheetSummary")).OrderBy(t => t));
        }

        [Fact]
        public void ATimesheetIsChangedAndDeletedOnlyByItsEmployee()
        {
            // The manager's own sheet with 8 Monday hours and no project.
            var objWeek = new HRMS_EmployeeTimeSheet { TimeSheetStartDate = new DateTime(2034, 4, 2), TimeSheetEndDate = new DateTime(2034, 4, 8), MonBurnHours1 = 8 };
            Assert.Equal("TimeSheet Saved Successfully.", ((JsonResult)SignedIn<HRMS_ProjectController>(8801).SaveEmployeeTimeSheet(objWeek)).Data);
            // The largest id for 8801 is the sheet just saved.
            int intSheetId = Db.eTime_ExecuteScalarInt("select max(EmployeeTimeSheetId) from HRMS_EmployeeTimeSheet where EmployeeId=8801");
            // The owner gets the edit view.
            Assert.IsType<PartialViewResult>(SignedIn<HRMS_ProjectController>(8801).EditEmployeeTimeSheet(intSheetId));

            // The reportee's save under the manager's sheet id neither takes it over nor changes its hours, and his delete keeps it;
            // he is not shown it either.
            var objController = SignedIn<HRMS_ProjectController>(8802);
            // The reportee asking for the manager's sheet gets HttpNotFoundResult.
            Assert.IsType<HttpNotFoundResult>(objController.EditEmployeeTimeSheet(intSheetId));
            // Reuses the manager's id with 1 hour, to try to overwrite the sheet.
            objWeek.EmployeeTimeSheetId = intSheetId;
            objWeek.MonBurnHours1 = 1;
            // The save answers "TimeSheet not found." and changes nothing.
            Assert.Equal("TimeSheet not found.", ((JsonResult)objController.SaveEmployeeTimeSheet(objWeek)).Data);
            // The delete is refused the same way.
            Assert.Equal("TimeSheet not found.", Answer(objController.DeleteEmployeeTimeSheet(intSheetId), "message"));
            // The sheet still holds 8 hours and still belongs to 8801.
            Assert.Equal(8, Db.eTime_ExecuteScalarDouble("select MonBurnHours1 from HRMS_EmployeeTimeSheet where EmployeeId=8801 and EmployeeTimeSheetId=" + intSheetId));
        }

        [Fact]
        public void ASheetOfAnEarlierWeekIsEditedWithTheProjectsAndTasksOfItsOwnWeek()
        {
            // A project and task that run in May 2034 only, and the manager's sheet of its first week.
            Db.eTime_ExecuteNonQuery("INSERT INTO HRMS_Project (ProjectId, ClientId, ProjectCode, ProjectName, ProjectStartDate, ProjectEndDate, ProjectStatus) VALUES (8803, 0, 'P8803', 'May audit', '2034-05-01', '2034-05-31', 'Active')");
            Db.eTime_ExecuteNonQuery("INSERT INTO HRMS_ProjectTask (ProjectTaskId, ProjectId, TaskName, TaskStartDate, TaskEndDate) VALUES (8803, 8803, 'Fieldwork', '2034-05-01', '2034-05-31')");
            // The project is assigned to the manager.
            Db.eTime_ExecuteNonQuery("INSERT INTO HRMS_EmployeeProject (EmployeeId, ProjectId) VALUES (8801, 8803)");
            var objController = SignedIn<HRMS_ProjectController>(8801);
            // The 7th to the 13th of May 2034 is Sunday to Saturday, inside the May project.
            var objWeek = new HRMS_EmployeeTimeSheet { TimeSheetStartDate = new DateTime(2034, 5, 7), TimeSheetEndDate = new DateTime(2034, 5, 13), MonProjectId1 = 8803, MonProjectTaskId1 = 8803, MonBurnHours1 = 5 };
            Assert.Equal("TimeSheet Saved Successfully.", ((JsonResult)objController.SaveEmployeeTimeSheet(objWeek)).Data);
            // The largest id for 8801 is the sheet just saved.
            int intSheetId = Db.eTime_ExecuteScalarInt("select max(EmployeeTimeSheetId) from HRMS_EmployeeTimeSheet where EmployeeId=8801");

            // The edit view is read for that sheet.
            var objEdit = (PartialViewResult)objController.EditEmployeeTimeSheet(intSheetId);
            // The project list is built for the sheet's own week, so only the May project is
            // offered.
            Assert.Equal(new[] { "P8803 - May audit" }, ((List<SelectListItem>)objEdit.ViewBag.HRMS_Project).Select(i => i.Text));
            // The task list follows the same week.
            Assert.Equal(new[] { "Fieldwork" }, ((List<SelectListItem>)objEdit.ViewBag.HRMS_ProjectTask).Select(i => i.Text));
        }

        [Fact]
        public void TheProjectsOfARangeThatIsNotASundayToSaturdayWeekAreRefused()
        {
            // A project active only in June 2034, with no tasks.
            Db.eTime_ExecuteNonQuery("INSERT INTO HRMS_Project (ProjectId, ClientId, ProjectCode, ProjectName, ProjectStartDate, ProjectEndDate, ProjectStatus) VALUES (8804, 0, 'P8804', 'June audit', '2034-06-01', '2034-06-30', 'Active')");
            // The project is assigned to the manager.
            Db.eTime_ExecuteNonQuery("INSERT INTO HRMS_EmployeeProject (EmployeeId, ProjectId) VALUES (8801, 8804)");
            var objController = SignedIn<HRMS_ProjectController>(8801);

            // The 4th to the 10th of June 2034 is a Sunday to Saturday week, so it is accepted.
            Assert.Equal(true, Answer(objController.LoadProjects(new DateTime(2034, 6, 4), new DateTime(2034, 6, 10)), "success"));
            // From a Sunday to the Monday after the next: nine days, not a week.
            Assert.Equal(false, Answer(objController.LoadProjects(new DateTime(2034, 6, 4), new DateTime(2034, 6, 12)), "success"));
        }

        /// <summary>
        /// A test of the managers' mails: they go to an SMTP server of the test's own and carry approve and decline links
        /// to the portal's address.
        /// </summary>
        static void WithMailLinks(Action<SmtpServer> Test)
        {
            // Every mail the delegate triggers goes to this server, which is disposed after the
            // finally block.
            using (var objServer = SmtpServer.ProgramMailServer(true))
            {
                // Gives the mail links a base address, so their href can be parsed as an absolute
                // Uri by MailLink.
                Db.eTime_ExecuteNonQuery("update MasterSettings set MailApprovalURL='http://portal.example'");
                try
                {
                    // Runs the test body with the server, so it can wait for its mails.
                    Test(objServer);
                }
                finally
                {
                    // Restores the empty approval address for the other tests.
                    Db.eTime_ExecuteNonQuery("update MasterSettings set MailApprovalURL=''");
                }
            }
        }

        /// <summary>The query of the link in the manager's mail whose href holds strText.</summary>
        static System.Collections.Specialized.NameValueCollection MailLink(string strMail, string strText)
        {
            // Removes the quoted-printable soft line breaks ("=" at a line end) and decodes "=3D"
            // back to "=" before matching. Then the regex takes the first single-quoted href that
            // contains strText, which is itself a regex fragment. With no match the group is empty
            // and new Uri throws.
            string strLink = Regex.Match(Regex.Replace(strMail, "=\r?\n", "").Replace("=3D", "="), "href='([^']*" + strText + "[^']*)'").Groups[1].Value;
            // Uri.Query leaves out any fragment, and ParseQueryString percent-decodes each value.
            return HttpUtility.ParseQueryString(new Uri(strLink).Query);
        }

        [Fact]
        public void AnOutdoorRequestIsApprovedFromTheMailLinkAndTheEmployeeIsTold()
        {
            WithMailLinks(objServer =>
            {
                // Stores a pending official outdoor request of 4 hours, 10:00 to 14:00, from the
                // 18th to the 19th.
                new EmployeeSpecialEntryDAL().AssignEmployeeSpecialEntry(new Hashtable { { "EmployeeId", 8802 }, { "Duration", 4 }, { "SpecialEntryDate", "2025-03-18" }, { "ToDate", "2025-03-19" }, { "BeginTime", "10:00" }, { "EndTime", "14:00" },
                    { "IsApproved", 0 }, { "ApprovedBy", "" }, { "Remarks", "Client visit" }, { "LastModifiedBy", "p8.8802" }, { "ApplicableSession", "All" }, { "ODApplicationStatus", "Applied" }, { "OutDoorType", "Official" }, { "AppliedDate", "2025-03-17" } }, "");
                // Sends the manager the mail with the same values, which become the approve link's
                // query.
                new ComposeAndSendMail().SendMailToManager_OutDoor("8801", new DateTime(2025, 3, 18), new DateTime(2025, 3, 19), "10:00", "14:00", "8802", "Official", "4", "Client visit");
                // The approve link is chosen over the decline link by Status=Approved.
                var objQuery = MailLink(objServer.WaitFor(1, 20).Single(m => m.Contains("RCPT TO:<p8.8801@example.com>")), "OutDoorApprovedDeclined[^']*Status=Approved");

                // Each query key feeds the parameter of the same name; the employee and manager
                // ids are converted to int.
                var objAnswer = (JsonResult)new ManagerDetailController().OutDoorApprovedDeclined(objQuery["eMail"], objQuery["Duration"], objQuery["Remarks"], objQuery["BeginTime"], objQuery["EndTime"], Convert.ToInt32(objQuery["EmployeeId"]), objQuery["FromDate"], objQuery["ToDate"],
                    objQuery["Status"], objQuery["ApplicableSession"], objQuery["OutDoorType"], Convert.ToInt32(objQuery["ManagerId"]), objQuery["LoginName"], objQuery["LoginPassword"], objQuery["APIAccoutName"]);
                Assert.Equal("OutDoor Approved Successfully.", objAnswer.Data);
                // Reads state, flag, approver code and remark in one concatenated scalar. The
                // approver is the manager's employee code E8801.
                Assert.Equal("Approved|1|E8801|Client visit", Db.eTime_ExecuteScalarStr("select ODApplicationStatus || '|' || IsApproved || '|' || ApprovedBy || '|' || Remarks from EmployeeSpecialEntries where EmployeeId=8802 and BeginTime='10:00' and EndTime='14:00'"));
                // The second mail is the employee's approval notice.
                Assert.Single(objServer.WaitFor(2, 20).Where(m => m.Contains("RCPT TO:<p8.8802@example.com>") && m.Contains("OutDoor Application-Approved")));
            });
        }

        [Fact]
        public void AnOutdoorRequestDeclinedByTheLastApproverOfAWorkflowIsToldTheEmployeeAsDeclined()
        {
            // An outdoor workflow for category 8801 with only the primary manager as approver.
            Db.eTime_ExecuteNonQuery("insert into ApprovalWorkFlow(WorkFlowType,CategoryId,IsPrimaryManager,IsSecondaryManager,IsDepartmentHead,IsCompanyHead) values('OutDoor',8801,1,0,0,0)");
            try
            {
                using (var objServer = SmtpServer.ProgramMailServer(true))
                {
                    // Sends the employee a mail whose approval flag is false, as the last
                    // approver's decline.
                    new ComposeAndSendMail().SendMailOutDoor_Employee("8801", "8802", new DateTime(2025, 3, 24), new DateTime(2025, 3, 24), "10:00", "14:00", false, "4", "Not needed", true);
                    // The employee's mail says Declined.
                    Assert.Contains("OutDoor Application-Declined", objServer.WaitFor(1, 20).Single(m => m.Contains("RCPT TO:<p8.8802@example.com>")));
                }
            }
            finally
            {
                // Deletes the workflow row so other tests run without it.
                Db.eTime_ExecuteNonQuery("delete from ApprovalWorkFlow where WorkFlowType='OutDoor' and CategoryId=8801");
            }
        }

        [Theory]
        [InlineData("OutDoorApprovedDeclined", "Remarks")]
        [InlineData("LeaveApproveDeclined", "Reason")]
        public void ARemarkWithAnAmpersandAndAHashComesWholeThroughTheManagersMailLink(string strAction, string strField)
        {
            // In a query string "&" would split the value and "#" would start a fragment, so the
            // link must escape both.
            const string strRemarks = "Client visit & demo #2";
            WithMailLinks(objServer =>
            {
                // The leave link carries the remark as Reason and the outdoor link as Remarks,
                // hence the two InlineData rows.
                if (strAction == "LeaveApproveDeclined")
                    new ComposeAndSendMail().SendLeaveMailToManager("8801", "", new EmployeeLeaveEntry { EmployeeId = 8802, LeaveTypeId = 8801, LeaveDate = "2073-03-20", ToDate = "2073-03-20", LeaveStatus = "1", ApplicableSession = "All", Remarks = strRemarks }, "20", "");
                else
                    new ComposeAndSendMail().SendMailToManager_OutDoor("8801", new DateTime(2073, 3, 20), new DateTime(2073, 3, 20), "11:00", "15:00", "8802", "Official", "4", strRemarks);
                // The parsed value must equal the remark with "&" and "#" intact.
                Assert.Equal(strRemarks, MailLink(objServer.WaitFor(1, 20).Single(m => m.Contains("RCPT TO:<p8.8801@example.com>")), strAction + "[^']*Status=Approved")[strField]);
            });
        }

        [Fact]
        public void ALeaveEncashmentRequestIsApprovedFromTheMailLinkAndCountsAsEncashed()
        {
            WithMailLinks(objServer =>
            {
                // A request to encash 2.5 days of the 2034 balance, applied in February.
                Db.eTime_ExecuteNonQuery("INSERT INTO EmpLeaveEncashRequest (EmployeeId, LeaveTypeId, LeaveYear, LeaveEncash, EmployeeRemarks, ApplicationStatus, AppliedDate) VALUES (8802, 8801, 2034, 2.5, 'School fees', 'Applied', '2034-02-10')");
                // The largest id for 8802 is the request just inserted.
                int intRequestId = Db.eTime_ExecuteScalarInt("select max(EmpLeaveEncashRequestId) from EmpLeaveEncashRequest where EmployeeId=8802");
                new ComposeAndSendMail().SendMailEmployeeLeaveEncash_Manager("8801", "8802", "8801", "2.5", "School fees", intRequestId);
                // The approve link carries IsApproved=1.
                var objQuery = MailLink(objServer.WaitFor(1, 20).Single(m => m.Contains("RCPT TO:<p8.8801@example.com>")), "ApproveDeclineEnployeeLeaveEncashment[^']*IsApproved=1");

                var objController = SignedIn<ManagerDetailController>(8801);
                // The link's request id, remark and flag are passed to the signed-in manager's
                // action.
                Assert.Equal("Leave Encashment Approved Successfully.", Answer(objController.ApproveDeclineEnployeeLeaveEncashment(Convert.ToInt32(objQuery["EmpLeaveEncashRequestId"]), objQuery["ManagerRemarks"], Convert.ToInt32(objQuery["IsApproved"])), "Message"));
                // The encashed count for February is 2.5, the request's amount.
                Assert.Equal(2.5, new EmployeeLeaveEntryDAL().GetEmployeeLeaveEncashCountByDate("8802", "2034-02-01", "2034-02-28"));
                // A second answer, even a decline (0), is refused once the request is approved.
                Assert.Equal("Leave Encashment has already been Approved.", Answer(objController.ApproveDeclineEnployeeLeaveEncashment(intRequestId, "", 0), "Message"));
            });
        }

        // Rules the leave jobs rest on.

        [Theory]
        [InlineData("2034-03-06", "2034-03-10", "1", 5, 1, "08-Mar-2034 Holiday exist.</br>")]
        [InlineData("2034-03-04", "2034-03-06", "1", 3, 1, "05-Mar-2034 weekly off exist.</br>")]
        [InlineData("2034-03-04", "2034-03-12", "1", 9, 3, "05-Mar-2034 weekly off exist.</br>08-Mar-2034 Holiday exist.</br>12-Mar-2034 weekly off exist.</br>")]
        [InlineData("2034-03-08", "2034-03-08", "0.5", 0.5, 0.5, "08-Mar-2034 Holiday exist.</br>")]
        public void LeaveDaysCountWithoutTheWeeklyOffsAndHolidaysInsideTheRangeWhichTheManagersApplicationRefuses(string strFromDate, string strToDate, string strLeaveStatus, double dblDays, double dblOffDays, string strMessage)
        {
            // Turns on the check that refuses leave ranges holding weekly offs or holidays.
            Db.eTime_ExecuteNonQuery("update MasterSettings set IsValidateWoHoExists=1");
            try
            {
                // Calendar days times the leave status: the 6th to the 10th is 5, the 4th to the
                // 12th is 9, and a half day is 0.5.
                Assert.Equal(dblDays, CommonFunction.GetLeaveDays(strFromDate, strToDate, strLeaveStatus));
                // Off days in the range: the 6th to the 10th holds the holiday on the 8th (1); the
                // 4th to the 12th holds Sundays 5 and 12 and the 8th (3); a half day on the 8th
                // counts 0.5.
                Assert.Equal(dblOffDays, new EmployeeLeaveEntryDAL().IsHolidayWeekOffExistsBetweenFindDays(8802, Convert.ToDateTime(strFromDate), Convert.ToDateTime(strToDate), Convert.ToDouble(strLeaveStatus)));
                // A full day goes with session All and a half day with Session1. The answer names
                // each off day on its own line.
                Assert.Equal(strMessage, ApplyLeave(strFromDate, strToDate, strLeaveStatus, strLeaveStatus == "1" ? "All" : "Session1"));
            }
            finally
            {
                // Switches the check back off.
                Db.eTime_ExecuteNonQuery("update MasterSettings set IsValidateWoHoExists=0");
            }
        }

        [Theory]
        [InlineData("2034-05-10", "2034-05-09", "1", "All", "Family function", "20", "From Date should not be greater than To Date.")]
        [InlineData("2034-05-10", "2034-05-10", "0.5", "All", "Family function", "20", "Please select the Session either Session1 or Session2.")]
        [InlineData("2034-05-10", "2034-05-10", "1", "All", "Family function", "-1", "You do not have  balance for this leave type.")]
        [InlineData("2034-05-10", "2034-05-10", "1", "All", "", "20", "Please enter Remark.")]
        [InlineData("2035-05-10", "2035-05-10", "1", "All", "Family function", "20", "No Leave Balance for Employee-8802")]
        public void ALeaveForAReporteeIsRefusedWithTheMessageOfTheRuleItBreaks(string strFromDate, string strToDate, string strLeaveStatus, string strSession, string strRemarks, string strBalance, string strMessage)
        {
            // Trim removes the whitespace around some messages. The balance message is matched
            // with its double space as it stands.
            Assert.Equal(strMessage, ApplyLeave(strFromDate, strToDate, strLeaveStatus, strSession, strRemarks, strBalance).Trim());
            // A refused application saves nothing.
            Assert.Null(LeaveState(strFromDate));
        }

        [Theory]
        [InlineData("2034-06-05", "2034-06-07", "1", "Approved", Password, "Leave Approved Successfully.", "Approved", 3)]
        [InlineData("2034-06-12", "2034-06-12", "0.5", "Approved", Password, "Leave Approved Successfully.", "Approved", 0.5)]
        [InlineData("2034-06-13", "2034-06-14", "1", "Declined", Password, "Leave Declined Successfully.", "Declined", 0)]
        [InlineData("2034-06-15", "2034-06-15", "1", "Approved", "wrong", "Invalid Details", "Applied", 0)]
        public void TheManagersAnswerFromTheMailSetsTheLeaveStateAndChargesOnlyAnApprovedLeave(string strFromDate, string strToDate, string strLeaveStatus, string strStatus, string strPassword, string strMessage, string strState, double dblCharged)
        {
            // Applies the leave to be answered. A half day uses Session1.
            Assert.Equal("Leave Applied Successfully.", ApplyLeave(strFromDate, strToDate, strLeaveStatus, strLeaveStatus == "1" ? "All" : "Session1"));
            // The balance before the answer, to get the days charged.
            double dblBalance = Balance();

            // Approves or declines through the link's arguments, with the right or a wrong
            // password.
            Assert.Equal(strMessage, LeaveLink(strFromDate, strToDate, strStatus, strPassword, strLeaveStatus));
            Assert.Equal(strState, LeaveState(strFromDate));
            // Worked example: approving the 5th to the 7th charges 3 days, a half day 0.5, and a
            // decline or a wrong password 0.
            Assert.Equal(dblBalance - dblCharged, Balance());
            // A wrong password leaves the leave pending, so only a settled leave is answered
            // again.
            if (strState != "Applied")
            {
                // The second answer names the state the leave already has.
                Assert.Equal("Leave has already been " + strState + ".", LeaveLink(strFromDate, strToDate, strStatus, strPassword, strLeaveStatus));
            }
        }

        [Fact]
        public void NothingIsAppliedApprovedOrRegularisedInALockedAttendanceMonth()
        {
            // Applied before the month is locked.
            Assert.Equal("Leave Applied Successfully.", ApplyLeave("2034-07-10", "2034-07-10"));
            // An unapproved out punch in April 2025.
            Punch(8802, "2025-04-08 18:00", "0");
            // Finds the punch's log id to check its IsApproved later.
            long lngDeviceLogId = new DeviceDAL().GetDeviceLogIdByDate("8802", "2025-04-08 18:00");
            // Locks July 2034 for company 1.
            Db.eTime_ExecuteNonQuery("INSERT INTO AttMonth (PayrollBeginDate, PayrollEndDate, CompanyId, PayrollMonth, IsAttendanceLocked) VALUES ('2034-07-01', '2034-07-31', 1, '2034-07-01', 1)");
            // Locks April 2025.
            Db.eTime_ExecuteNonQuery("INSERT INTO AttMonth (PayrollBeginDate, PayrollEndDate, CompanyId, PayrollMonth, IsAttendanceLocked) VALUES ('2025-04-01', '2025-04-30', 1, '2025-04-01', 1)");

            // A new leave in a locked month is refused.
            Assert.Equal("Attendance has been locked for the given date range", ApplyLeave("2034-07-11", "2034-07-11"));
            // Approving the leave applied before the lock is refused too.
            Assert.Equal("Attendance has been locked for the given date range", LeaveLink("2034-07-10", "2034-07-10", "Approved"));
            // The leave stays pending.
            Assert.Equal("Applied", LeaveState("2034-07-10"));
            // The regularisation in locked April is refused.
            Assert.Equal("Attendance is locked for selected date range.", new DeviceDAL().ApproveDeclineAttRegularization("2025-04-08 18:00", lngDeviceLogId, 1, "p8.8801", "2025-04-09 10:00:00", "8802"));
            // The punch in the April 2025 device log table is still unapproved.
            Assert.Equal(0, Db.eTime_ExecuteScalarIntWithParameters("select IsApproved from DeviceLogs_4_2025 where DeviceLogId=@p0", "", lngDeviceLogId));
        }

        /// <summary>
        /// Row 33: the manager sees where a team member is now and the day's route, from the tracked locations read
        /// through the MultiDomain connection string the portal's start hands on. Of the account's rows only (the
        /// session's DBName, empty here), the route keeps the points more than 50 m from the last kept one.
        /// </summary>
        [Fact]
        public void MyTeamLocationShowsLastPlaceAndRouteOfTheDay()
        {
            // The location reads go through the MultiDomain connection, pointed at the test
            // database.
            TestDatabase.UseAsMultiDomainDatabase();
            Track("EmployeeWatchGeoLocation", "", "2034-03-13 09:00", 12.9716, 77.5946);
            Track("EmployeeWatchGeoLocation", "", "2034-03-13 09:30", 12.98, 77.6);
            // Five minutes after the 09:30 point and about 1.5 m away (0.00001 degrees each way),
            // well inside 50 m, so the route drops it.
            Track("EmployeeWatchGeoLocation", "", "2034-03-13 09:35", 12.98001, 77.60001);
            Track("EmployeeWatchGeoLocation", "", "2034-03-13 10:00", 12.99, 77.61);
            // A later point of another account, which must not become the last location.
            Track("EmployeeWatchGeoLocation", "other", "2034-03-13 11:00", 13.5, 78.5);
            var objController = SignedIn<MyTeamLocationController>(8801);

            // The last location of the account's rows is the 10:00 point.
            Assert.Equal("12.99,77.61", ((PartialViewResult)objController.Read(8802)).Model);
            string strRoute = (string)((PartialViewResult)objController.ReadRoutes(8802, "2034-03-13")).Model;
            // The route's times are read from its "THH:mm:00" timestamps: 09:00, 09:30 and 10:00,
            // without the 09:35 point.
            Assert.Equal(new[] { "09:00", "09:30", "10:00" }, Regex.Matches(strRoute, @"T(\d\d:\d\d):00").Cast<Match>().Select(m => m.Groups[1].Value));
            // A day with no points gives an empty array.
            Assert.Equal("[]", ((PartialViewResult)objController.ReadRoutes(8802, "2034-03-14")).Model);
        }

        /// <summary>Older locations are read from the _bck table when the current one has none; none at all is a message.</summary>
        [Fact]
        public void MyTeamLocationFallsBackToOlderLocations()
        {
            TestDatabase.UseAsMultiDomainDatabase();
            // The only point is in the _bck table, for the manager himself.
            Track("EmployeeWatchGeoLocation_bck", "", "2034-02-01 08:00", 12.5, 77.5, 8801);
            var objController = SignedIn<MyTeamLocationController>(8801);

            // The caller may read his own location, taken from the _bck table.
            Assert.Equal("12.5,77.5", ((PartialViewResult)objController.Read(8801)).Model);
            // The route comes from the same fallback.
            Assert.Contains("\"lat\":12.5", (string)((PartialViewResult)objController.ReadRoutes(8801, "2034-02-01")).Model);
            // An id with no locations is answered as a JSON message, not a view.
            Assert.Equal("No Location Found", Answer(objController.Read(8899), "Message"));
        }

        /// <summary>An employee sees neither where his manager is now nor the manager's route.</summary>
        [Fact]
        public void MyTeamLocationShowsOnlyTheCallerAndHisReportees()
        {
            TestDatabase.UseAsMultiDomainDatabase();
            // The manager's only point is in the _bck table.
            Track("EmployeeWatchGeoLocation_bck", "", "2034-01-15 09:00", 12.7, 77.7, 8801);
            // The employee is signed in, not the manager.
            var objController = SignedIn<MyTeamLocationController>(8802);

            // The manager is neither the caller nor his reportee, so both reads give the
            // no-location message.
            Assert.Equal("No Location Found", Answer(objController.Read(8801), "Message"));
            Assert.Equal("No Location Found", Answer(objController.ReadRoutes(8801, "2034-01-15"), "Message"));
        }

        // A location as the mobile app's tracking stores it.
        static void Track(string strTable, string strAccountName, string strTime, double dblLattitude, double dblLongitude, int intEmployeeId = 8802)
        {
            // The table name is concatenated into the SQL and the values are parameters. ":00"
            // adds seconds, and the timestamp fills both CaptureTimeStamp and LastUpdatedOn.
            Db.eTime_ExecuteNonQueryWithParameters("INSERT INTO " + strTable + " (APIAccountName, EmployeeId, Lattitude, Longitude, Speed, ActivityType, BatteryLevel, ActionEvent, odometer, CaptureTimeStamp, LastUpdatedOn) VALUES (@p0, @p1, @p2, @p3, 0, 'in_vehicle', '80', 'motion', '0', @p4, @p5)", "",
                strAccountName, intEmployeeId, dblLattitude, dblLongitude, strTime + ":00", strTime + ":00");
        }
    }
}
