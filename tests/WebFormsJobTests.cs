/*
 * Runs the jobs of the WebForms administrator pages as xUnit tests. Most tests call the data-layer
 * classes in the sequence a page would, then read the database back with raw SQL through the
 * shared DataGridDAL to check rows, balances and returned messages. The constructor hands fixed
 * master rows to TestDatabase.EnsureMasters, and each test then writes rows keyed to its own
 * employee, terminal or leave type so tests can share one database. Leave tests build their entry
 * through NewEntry, which fills the per-employee day counts with the weekly-off/holiday check
 * switched on, before AssignAsThePageDoes or ApproveOrDeclineAsThePageDoes writes it. The last
 * group signs in to the served site through WebFormsSite and posts form fields the way a browser
 * would.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs of the WebForms administrator pages, each through the data-layer calls its page makes, in the order
    /// the page makes them. The tests keep to 2033 and to rows of their own: employees 8601-8612 (codes WF01-WF12,
    /// category 1, company 1, in-device codes 8601-8612), leave types 861 (CL) and 862 (ML, female only), terminal
    /// 861, and a mandatory holiday on Monday 2033-03-14. Category 1 has Sunday as weekly off. Deleting a terminal
    /// with its logs reaches only the months around today, so terminal 863 gets a punch of today.
    /// </summary>
    public class WebFormsJobTests
    {
        /// <summary>
        /// Guards the check-then-insert seeding in ListPagesShowTheirRows so that only one case
        /// inserts the shared transfer, manager, training and timesheet rows.
        /// </summary>
        static readonly object Gate = new object();
        /// <summary>
        /// One DataGridDAL shared by the seeding lambda, every static helper and the list-page
        /// test; all raw SQL in this class goes through it.
        /// </summary>
        static readonly DataGridDAL Db = new DataGridDAL();

        /// <summary>
        /// xUnit builds a new instance for each test, so the master seeding is passed to
        /// TestDatabase.EnsureMasters keyed by this class's type rather than run directly here.
        /// </summary>
        public WebFormsJobTests()
        {
            TestDatabase.EnsureMasters(typeof(WebFormsJobTests), () =>
            {
                // Leave type 861 is open to every gender and carries the code WCL that the
                // leave-import test looks up; its balance rows are what most leave tests charge.
                Execute("INSERT INTO LeaveTypes (LeaveTypeId, LeaveTypeCode, LeaveTypeName, FullLeaveName, Gender, AvailFrom, AvailAfterDaysEmployment, IsAllowNegativeBalance, IsEarnedLeave, IsLossOfPay, MaxTakePerMonth, RecordStatus) VALUES (861, 'WCL', 'CL', 'Casual Leave', 'All', 'JoiningDate', 0, 0, 0, 0, 0, 1)");
                // Leave type 862 is limited to Female and is used only by the balance-refusal
                // theory, whose cases expect balance messages.
                Execute("INSERT INTO LeaveTypes (LeaveTypeId, LeaveTypeCode, LeaveTypeName, FullLeaveName, Gender, AvailFrom, AvailAfterDaysEmployment, IsAllowNegativeBalance, IsEarnedLeave, IsLossOfPay, MaxTakePerMonth, RecordStatus) VALUES (862, 'WML', 'ML', 'Maternity Leave', 'Female', 'JoiningDate', 0, 0, 0, 0, 0, 1)");
                // Sunday as the only weekly off of category 1 is what makes the Friday-to-Monday
                // leave lose one day besides the Monday holiday.
                Execute("UPDATE Categories SET IsWeeklyOff1=1, WeeklyOff1Day='Sunday', IsWeeklyOff2=0 WHERE CategoryId=1");
                // Holiday group 0 and company 1 match the seeded employees' HolidayGroup and
                // CompanyId, so the holiday falls on their calendar.
                Execute("INSERT INTO Holidays (CompanyId, HolidayGroupId, HolidayName, HolidayType, HolidayDate, RecordStatus) VALUES (1, 0, 'Spring', 'Mandatory', '2033-03-14', 1)");
                // Terminal 861 with serial SN861 receives the queued commands in the device test
                // and the terminal punches in the punch tests.
                Execute("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceModel, DeviceDirection, DeviceType, CompanyId, DeviceLocation) VALUES (861, 'Gate 861', 'G861', 'SN861', 'Smart2', 'In Device', 'Attendance', 1, 1)");
                // Twelve employees, one per id from 8601 to 8612, so each test can work on an
                // employee no other test touches.
                for (int intId = 8601; intId <= 8612; intId++)
                {
                    // The code pads the offset to two digits, so 8605 becomes WF05 with StringCode
                    // WF and NumericCode 5; even ids are Female and odd ids Male, and the
                    // in-device code is the id as text.
                    Execute("INSERT INTO Employees (EmployeeId, EmployeeCode, EmployeeName, EmployeeCodeInDevice, StringCode, NumericCode, CompanyId, DepartmentId, CategoryId, Location, Designation, Grade, Team, EmployementType, Gender, DOJ, DOC, DOR, Status, RecordStatus, HolidayGroup) VALUES ("
                        + intId + ", 'WF" + (intId - 8600).ToString("00") + "', 'Employee " + intId + "', '" + intId + "', 'WF', " + (intId - 8600) + ", 1, 1, 1, 1, 1, 1, 1, 1, '" + (intId % 2 == 0 ? "Female" : "Male") + "', '2020-01-01', '2020-07-01', '3000-01-01', 'Working', 1, 0)");
                }
            });
        }

        // ------------------------------------------------------------------ one test per job

        [Fact]
        public void ImportEmployeeDetailsAddsTheEmployeeWithItsMastersAndAuditRow()
        {
            // App_Web_importemployeedetails: the row as the page builds it from the CSV line
            // WF20,Meera Nair,8620,Default,Stores,Plant2,Clerk,G3,T3,Default,Contract,Female,2032-02-01,2032-08-01,1994-05-06,,,,,Working,,,,
            var ht = new Hashtable
            {
                { "EmployeeCode", "WF20" }, { "EmployeeName", "Meera Nair" }, { "EmployeeCodeInDevice", "8620" }, { "Company", "Default" },
                { "Department", "Stores" }, { "Location", "Plant2" }, { "Designation", "Clerk" }, { "Grade", "G3" }, { "Team", "T3" },
                { "Category", "Default" }, { "EmployementType", "Contract" }, { "Gender", "Female" }, { "DOJ", "2032-02-01" },
                { "DOC", "2032-08-01" }, { "DOB", "1994-05-06" }, { "CardNumber", "" }, { "UIDNo", "" }, { "PANNo", "" }, { "VoterIdNo", "" },
                { "Status", "Working" }, { "DOR", "3000-01-01" }, { "HolidayGroupCode", "" }, { "ShiftGroupCode", "" }, { "ReportingManagerList", "" },
                { "LastModifiedBy", "admin" }, { "LastUpdatedOn", "2033-01-01 10:00:00" }
            };

            // An empty string back from ImportEmployee is the success answer; the text masters
            // named in the row must be resolved or created for the joins below to find them.
            Assert.Equal("", new EmployeeDAL().ImportEmployee(ht, ""));

            // Every join is an inner join on a master id, so a master that was not created drops
            // the row and Scalar gives "" instead of the expected text; WF20 is also expected to
            // be split into StringCode WF and NumericCode 20.
            Assert.Equal("Meera Nair|Stores|Plant2|Clerk|G3|T3|Contract|WF|20|2032-02-01",
                Scalar("SELECT EmployeeName || '|' || d.DepartmentSName || '|' || l.LocationCode || '|' || g.DesignationCode || '|' || gr.GradeCode || '|' || t.TeamCode || '|' || et.EmploymentTypeCode || '|' || e.StringCode || '|' || e.NumericCode || '|' || substr(e.DOJ, 1, 10) FROM Employees e "
                    + "JOIN Departments d ON d.DepartmentId = e.DepartmentId JOIN Locations l ON l.LocationId = e.Location JOIN Designations g ON g.DesignationId = e.Designation "
                    + "JOIN Grade gr ON gr.GradeId = e.Grade JOIN Team t ON t.TeamId = e.Team JOIN EmploymentType et ON et.EmploymentTypeId = e.EmployementType WHERE e.EmployeeCode = 'WF20'"));
            // Exactly one audit row is expected for the imported employee.
            Assert.Equal("1", Scalar("SELECT Count(*) FROM EmployeesAudit a JOIN Employees e ON e.EmployeeId = a.EmployeeId WHERE e.EmployeeCode = 'WF20'"));
        }

        [Fact]
        public void ImportEmployeeLeaveBalanceAddsToTheBalanceOrOverridesIt()
        {
            // ImportEmployeeLeaveBalance: CL column of two imports for WF01, the second with "Override" ticked, then a third without it
            var dal = new EmployeeLeaveEntryDAL();
            // First import of 10 days with the override flag off on a row that did not exist yet,
            // so the balance becomes 10.
            dal.ImportEmployeeLeaveBalanceByEmployeeId("8601", "861", 10, "2033", false, true);
            Assert.Equal("10", Balance(8601, 861));
            // The override flag replaces the balance: 10 becomes 4 rather than 14.
            dal.ImportEmployeeLeaveBalanceByEmployeeId("8601", "861", 4, "2033", true, true);
            Assert.Equal("4", Balance(8601, 861));
            // Without the override flag the amount is added: 4 + 2.5 = 6.5.
            dal.ImportEmployeeLeaveBalanceByEmployeeId("8601", "861", 2.5, "2033", false, true);

            Assert.Equal("6.5", Balance(8601, 861));
            // Every import leaves a credit-history row in order, the overriding one included;
            // SQLite returns the amounts as reals, hence 10.0 and 4.0.
            Assert.Equal("10.0|4.0|2.5", Scalar("SELECT group_concat(Credited, '|') FROM (SELECT Credited FROM EmployeeLeaveCreditHistory WHERE EmployeeId = 8601 AND LeaveTypeId = 861 ORDER BY EmployeeLeaveCreditHistoryId)"));
            // The manual-entry row read here carries the last imported amount and the fixed import
            // remark.
            Assert.Equal("2.5|Imported From Excel", Scalar("SELECT Credited || '|' || Remarks FROM EmployeeLeaveManualEntry WHERE EmployeeId = 8601 AND LeaveTypeId = 861"));
        }

        [Fact]
        public void AssignLeaveToSelectedEmployeesChargesTheWorkingDaysOnly()
        {
            // AssignEmployeeLeaveEntry: CL from Friday 11 to Monday 14 March 2033 (Sunday off, Monday a holiday) for WF02 and WF03
            SetBalance(8602, 861, 10);
            SetBalance(8603, 861, 10);
            // The range runs Friday to Monday, four calendar days; the holiday check leaves out
            // Sunday and the Monday holiday, so two days are charged.
            string strResult = AssignAsThePageDoes(new[] { 8602, 8603 }, 861, "2033-03-11", "2033-03-14", "1.00", true);

            // One line per employee, each ending with Environment.NewLine, in the order of the id
            // array.
            Assert.Equal("Leave Assigned Successfully for Employee-WF02" + Environment.NewLine + "Leave Assigned Successfully for Employee-WF03" + Environment.NewLine, strResult);
            // 10 - 2 charged working days = 8.
            Assert.Equal("8", Balance(8602, 861));
            Assert.Equal("8", Balance(8603, 861));
            // The entry keeps the full requested range, and the approved flag and status text set
            // by NewEntry.
            Assert.Equal("2033-03-11|2033-03-14|1|2.0|Approved", Scalar("SELECT substr(LeaveDate, 1, 10) || '|' || substr(ToDate, 1, 10) || '|' || IsApproved || '|' || BetweenDaysCount || '|' || LeaveApplicationStatus FROM EmployeeLeaveEntries WHERE EmployeeId = 8603"));
        }

        [Fact]
        public void EditLeaveEntryGivesBackTheOldDaysAndChargesTheNewOnes()
        {
            // EditEmployeeLeaveEntry: WF04's approved CL of Tue 1 - Thu 3 March becomes a half day on Friday 4 March
            SetBalance(8604, 861, 10);
            // Tuesday to Thursday has no weekly off or holiday, so all three days are charged: 10
            // - 3 = 7.
            AssignAsThePageDoes(new[] { 8604 }, 861, "2033-03-01", "2033-03-03", "1.00", true);
            Assert.Equal("7", Balance(8604, 861));
            // The entry id is read back so the edit can delete that exact row.
            long lngEntryId = Convert.ToInt64(Scalar("SELECT EmployeeLeaveEntryId FROM EmployeeLeaveEntries WHERE EmployeeId = 8604"));
            var dal = new EmployeeLeaveEntryDAL();
            // The edit page shows the employee as name followed by code in brackets; this checks
            // that the entry details return both.
            Assert.Equal("Employee 8604(WF04)", dal.GetEmployeeLeaveEntryDetails(lngEntryId).EmployeeName + "(" + dal.GetEmployeeLeaveEntryDetails(lngEntryId).EmployeeCode + ")");

            // Deleting the approved entry with both flags set is expected to return its three
            // days, bringing the balance back to 10, as the later 9.5 shows.
            dal.DeleteEmployeeLeaveEntry(lngEntryId, true, true);
            // The replacement is a half day (status .50) on the second session of Friday, which
            // NewEntry passes through as its day count.
            string strResult = AssignAsThePageDoes(new[] { 8604 }, 861, "2033-03-04", "2033-03-04", ".50", true, "Session2");

            Assert.Contains("Success", strResult);
            // 10 restored - 0.5 half day = 9.5.
            Assert.Equal("9.5", Balance(8604, 861));
            // LeaveStatus is stored as the text the page passes, so it reads back as .50 without a
            // leading zero.
            Assert.Equal("2033-03-04|.50|Session2", Scalar("SELECT substr(LeaveDate, 1, 10) || '|' || LeaveStatus || '|' || ApplicableSession FROM EmployeeLeaveEntries WHERE EmployeeId = 8604"));
        }

        [Fact]
        public void ImportedLeaveRowsAreStoredAndOnlyApprovedOnesCharged()
        {
            // ImportEmployeeLeaveEntries: WF05,1,WCL,2033-04-04,2033-04-05,true,admin,fever,ill,All  and  WF05,.5,WCL,2033-04-06,2033-04-06,false,,errand,personal,Session1
            SetBalance(8605, 861, 5);
            // The imported row names the leave type by code, so it is resolved to its id first;
            // WCL was seeded as 861.
            var type = new LeaveTypeDAL().GetLeaveTypeDetailsByLeaveTypecode("WCL");
            Assert.Equal(861, type.LeaveTypeId);
            // The approved Monday-Tuesday row charges two days: 5 - 2 = 3.
            AssignAsThePageDoes(new[] { 8605 }, type.LeaveTypeId, "2033-04-04", "2033-04-05", "1", true);
            // The second row is only applied, not approved, so it is stored but charges nothing.
            AssignAsThePageDoes(new[] { 8605 }, type.LeaveTypeId, "2033-04-06", "2033-04-06", ".5", false, "Session1");

            // Only the approved row is charged, so 3 remains.
            Assert.Equal("3", Balance(8605, 861));
            // Rows are joined in LeaveDate order, so the approved row comes first.
            Assert.Equal("2033-04-04|1|Approved;2033-04-06|0|Applied", Scalar("SELECT group_concat(x, ';') FROM (SELECT substr(LeaveDate, 1, 10) || '|' || IsApproved || '|' || LeaveApplicationStatus AS x FROM EmployeeLeaveEntries WHERE EmployeeId = 8605 ORDER BY LeaveDate)"));
        }

        [Fact]
        public void PendingApprovalListsAppliedLeaveAndApprovingItChargesTheBalance()
        {
            // PendingApproval: WF06 applied for CL on Thursday 7 April; the administrator approves it
            SetBalance(8606, 861, 5);
            // The leave is only applied, so the balance stays at 5 until the approval.
            AssignAsThePageDoes(new[] { 8606 }, 861, "2033-04-07", "2033-04-07", "1", false);
            var dal = new EmployeeLeaveEntryDAL();
            // Lists applied-but-undecided entries of the employee within the month; the last
            // argument is passed empty as the page does.
            DataTable dtPending = dal.GetEmployeeAppliedLeaveBwFromToDate("8606", "2033-04-01", "2033-04-30", "");
            Assert.Single(dtPending.Rows);
            // The id of the single pending row is what the page's approve button carries.
            long lngEntryId = Convert.ToInt64(dtPending.Rows[0]["EmployeeLeaveEntryId"]);

            // The helper deletes the applied row and writes it again as approved.
            string strResult = ApproveOrDeclineAsThePageDoes(lngEntryId, 8606, "2033-04-07", true);

            Assert.Contains("Success", strResult);
            // The approval charges the one day: 5 - 1 = 4.
            Assert.Equal("4", Balance(8606, 861));
            Assert.Equal("1|Approved", Scalar("SELECT IsApproved || '|' || LeaveApplicationStatus FROM EmployeeLeaveEntries WHERE EmployeeId = 8606"));
            // Once approved, the entry no longer appears in the pending list.
            Assert.Empty(dal.GetEmployeeAppliedLeaveBwFromToDate("8606", "2033-04-01", "2033-04-30", "").Rows);
        }

        [Fact]
        public void CompOffBalanceIsRecountedAndAppliedCompOffUsesThePresentDay()
        {
            // UpdateCompoffBalance then ApplyEmployeeCompOffEntry: WF07 worked on Sunday 6 March (full) and Sunday 13 March (half), both approved. The recount
            // looks at the day's attendance row, so the attendance must have a table for the month: the single table here.
            Execute("UPDATE MasterSettings SET IsSingleAttTable = 1");
            // The single-table setting is set back in finally so a failing assertion cannot leave
            // it on for other tests.
            try { CompOffJobs(); }
            finally { Execute("UPDATE MasterSettings SET IsSingleAttTable = 0"); }
        }

        static void CompOffJobs()
        {
            // An approved, unused comp-off request for a full Sunday (LeaveStatus 1).
            Execute("INSERT INTO EmployeeCompOffRequest (EmployeeId, WOP_HPDate, Reason, Remarks, IsApproved, ApprovedBy, IsLapse, IsLeaveTaken, IsApplied, LeaveTakenOn, LeaveStatus) VALUES (8607, '2033-03-06 00:00:00', 'Sunday work', '', 1, 'admin', 0, 0, 0, '1900-01-01 00:00:00', 1)");
            // A second approved, unused request for a half Sunday (LeaveStatus 0.5).
            Execute("INSERT INTO EmployeeCompOffRequest (EmployeeId, WOP_HPDate, Reason, Remarks, IsApproved, ApprovedBy, IsLapse, IsLeaveTaken, IsApplied, LeaveTakenOn, LeaveStatus) VALUES (8607, '2033-03-13 00:00:00', 'Sunday work', '', 1, 'admin', 0, 0, 0, '1900-01-01 00:00:00', 0.5)");
            var dal = new EmployeeLeaveEntryDAL();
            // The recount writes the comp-off balance into leave type 2: 1 + 0.5 = 1.5.
            dal.UpdateCompoffBalanceByEmployee("WF07", "2033", 0);
            Assert.Equal("1.5", Balance(8607, 2));

            // A one-day full comp-off on a Tuesday, built like any other leave entry.
            var objEntry = NewEntry(new[] { 8607 }, 2, "2033-03-22", "2033-03-22", "1.00", true);
            // The comp-off call gets the employee id as text in place of the WF07 code NewEntry
            // put there.
            objEntry.EmployeeCodes[0] = "8607";
            objEntry.IsApplyingLeave = true;
            objEntry.LeaveApplicationStatus = "Applied";
            objEntry.WOP_HPDate = "2033-03-06";
            // Cleared so the entry carries no per-employee day counts into the assign call.
            objEntry.BetweenDaysCountArray = null;
            // The comp-off is sent as an applying leave with status Applied and linked to the full
            // Sunday through WOP_HPDate.
            Assert.Contains("Success", dal.AssignEmployeeLeaveEntryForFinalcialYear(objEntry, ""));
            // Marks the full Sunday's request as applied, with the Tuesday as the day it was
            // taken.
            dal.UpdateEmployeeCompOffRequestEntriesWithHOP("2033-03-06", "2033-03-22", 0, 1, "8607");

            // The full day is taken from the comp-off balance: 1.5 - 1 = 0.5.
            Assert.Equal("0.5", Balance(8607, 2));
            // The request row now shows it was applied and when the leave was taken.
            Assert.Equal("1|2033-03-22", Scalar("SELECT IsApplied || '|' || substr(LeaveTakenOn, 1, 10) FROM EmployeeCompOffRequest WHERE EmployeeId = 8607 AND WOP_HPDate LIKE '2033-03-06%'"));
            // A second recount must not count the applied Sunday again, so only the half Sunday
            // remains and the balance stays 0.5.
            dal.UpdateCompoffBalanceByEmployee("WF07", "2033", 0);
            Assert.Equal("0.5", Balance(8607, 2));
        }

        [Fact]
        public void SeparateEmployeeCodeSplitsTheCodeIntoItsTextAndNumber()
        {
            // seprateemployeecode
            Execute("UPDATE Employees SET EmployeeCode = 'WFX0042', StringCode = NULL, NumericCode = NULL WHERE EmployeeId = 8612");
            // Splits every employee code into its leading text and its number.
            new EmployeeDAL().SegregateEmployeeCodeWithStringCode();
            // WFX0042 splits into WFX and 42; the leading zeros are gone because the number part
            // is stored as a number.
            Assert.Equal("WFX|42", Scalar("SELECT StringCode || '|' || NumericCode FROM Employees WHERE EmployeeId = 8612"));
        }

        [Fact]
        public void DeviceCommandsAreQueuedForTheSerialNumbersAndAnUnusedDeviceIsDeleted()
        {
            // Devices: reboot and get-all-logs for SN861 (a face terminal, Smart2), then a new unused terminal is deleted
            var dal = new DeviceManagementOperationDAL();
            // Queues a restart command for the serial number rather than contacting the terminal.
            dal.RebootMachine("SN861");
            // Queues the command that asks the terminal for all its logs.
            dal.GetAllLogRecords("SN861");
            // Both commands are expected as Pending in insert order, with their titles matched
            // exactly, the double space in the first included.
            Assert.Equal("Restart  Device|RESET_FK|Pending;Get All LogRecords|GET_LOG_DATA|Pending", Scalar("SELECT group_concat(Title || '|' || DeviceCommand || '|' || Status, ';') FROM (SELECT Title, DeviceCommand, Status FROM DeviceCommands WHERE SerialNumber = 'SN861' ORDER BY DeviceCommandId)"));

            // Terminal 862 has no punches, so the plain delete can go through.
            Execute("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceModel, DeviceDirection, DeviceType, CompanyId, DeviceLocation) VALUES (862, 'Gate 862', 'G862', 'SN862', 'Smart2', 'In Device', 'Attendance', 1, 1)");
            Assert.Equal("Device Deleted Successfully.", new DeviceDAL().DeleteDevice(862));
            Assert.Equal("0", Scalar("SELECT Count(*) FROM Devices WHERE DeviceId = 862"));
        }

        [Fact]
        public void ADeviceWithLogsIsRefusedAndOnConfirmationDeletedWithItsLogs()
        {
            // Devices: the refusal text the page answers with a confirmation, then HiddenButton's delete with the logs
            string strNow = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            Execute("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceModel, DeviceDirection, DeviceType, CompanyId, DeviceLocation) VALUES (863, 'Gate 863', 'G863', 'SN863', 'Smart2', 'In Device', 'Attendance', 1, 1)");
            // Adds a punch of terminal 863 for employee 8610 stamped with the current time.
            TestDatabase.AddDeviceLog(863, strNow, "8610", strNow);
            // The month table name uses the month without a leading zero, so May gives
            // DeviceLogs_5_ followed by the year.
            string strTable = "DeviceLogs_" + DateTime.Now.ToString("M_yyyy");

            // The plain delete refuses a terminal that has punches; this text is what the page
            // turns into a confirmation.
            Assert.Equal("Device Logs exists for this device, You can not delete", new DeviceDAL().DeleteDevice(863));
            // The confirmed path removes the terminal and its punches together.
            Assert.Equal("Device Deleted Successfully.", new DeviceDAL().DeleteDeviceWithLogs(863));
            // Both counts must be zero: the terminal row and its punches in the current month's
            // table.
            Assert.Equal("0|0", Scalar("SELECT (SELECT Count(*) FROM Devices WHERE DeviceId = 863) || '|' || (SELECT Count(*) FROM " + strTable + " WHERE DeviceId = 863)"));
        }

        [Fact]
        public void DeletingAManualPunchRemovesItFromTheMonthTable()
        {
            // employeesdevicelogs: the manual punch (device 5) of WF08 on 9 May 2033 goes, the terminal punch stays
            TestDatabase.AddDeviceLog(5, "2033-05-09 19:00", "8608", "2033-05-09 09:00:00");
            // A terminal 861 punch at 18:00 of the same day, which must survive the delete.
            TestDatabase.AddDeviceLog(861, "2033-05-09 19:00", "8608", "2033-05-09 18:00:00");
            // Ordered by LogDate, so the 09:00 manual punch is listed before the 18:00 terminal
            // punch.
            Assert.Equal("5,861", Scalar("SELECT group_concat(DeviceId) FROM (SELECT DeviceId FROM DeviceLogs_5_2033 WHERE UserId = '8608' ORDER BY LogDate)"));

            // Deletes by in-device code and exact punch time, so only the 09:00 row matches.
            new DeviceDAL().DeleteDeviceLogs("8608", Convert.ToDateTime("2033-05-09 09:00:00"));

            Assert.Equal("861", Scalar("SELECT group_concat(DeviceId) FROM DeviceLogs_5_2033 WHERE UserId = '8608'"));
        }

        [Fact]
        public void AMonthTableMadeByTheCalculationIsRepairedByTheFirstViewAndListedByTheNext()
        {
            // employeesdevicelogs: the calculation makes DeviceLogs_2_2033 without the location, approval and API columns the list reads
            new CalculateAttendance("2033-02-15 00:00", "2033-02-15 23:59", "1", "8609", "8609").CalculateEmployeeAttendance("2033-02-15 00:00", "2033-02-15 23:59", "8609", false);
            // The punch goes into the table the calculation made, which lacks the columns the list
            // reads.
            TestDatabase.AddDeviceLog(861, "2033-02-15 19:00", "8609", "2033-02-15 09:00:00");

            // Array elements are evaluated left to right, so the first listing fails, repairs the
            // table and returns 0, and the second returns the one punch.
            Assert.Equal(new[] { 0, 1 }, new[] { ListMonthLogsAsThePageDoes("DeviceLogs_2_2033"), ListMonthLogsAsThePageDoes("DeviceLogs_2_2033") });
        }

        [Fact]
        public void SavingANewCategoryStoresItsWeeklyOffsAndGrace()
        {
            // AddEditCategoryDetails with CategoryId 0
            var ht = new Hashtable { { "CategoryId", "0" }, { "CategoryName", "Night Staff" }, { "CategorySName", "WFNIGHT" }, { "IsWeeklyOff1", 1 },
                { "WeeklyOff1Day", "Sunday" }, { "IsWeeklyOff2", 1 }, { "WeeklyOff2Day", "Saturday" }, { "WeeklyOff2Days", "2,4," }, { "GraceTimeForLateComing", "10" } };
            // A new category is expected to be saved with RecordStatus 1, as the read-back shows.
            Assert.Equal("Category Saved Successfully.", new CategoryDAL().AddorEditCategory(ht, ""));
            Assert.Equal("Night Staff|Sunday|Saturday|2,4,|10|1", Scalar("SELECT CategoryName || '|' || WeeklyOff1Day || '|' || WeeklyOff2Day || '|' || WeeklyOff2Days || '|' || GraceTimeForLateComing || '|' || RecordStatus FROM Categories WHERE CategorySName = 'WFNIGHT'"));
            // A second new category reuses the short name WFNIGHT.
            var ht2 = new Hashtable { { "CategoryId", "0" }, { "CategoryName", "Again" }, { "CategorySName", "WFNIGHT" } };
            // The duplicate short name is refused with this message, so no second row is added.
            Assert.Equal("Category Short Name is already exists", new CategoryDAL().AddorEditCategory(ht2, ""));
        }

        [Fact]
        public void LocationIsAddedAndAnUnusedOneDeleted()
        {
            // location: id 0 adds; the delete handler passes the row's LocationId
            var dal = new EmployeeDAL();
            // Id 0 adds a new location with its latitude, longitude, radius and active flag.
            Assert.Equal("Location Saved Successfully.", dal.AddLocation(0, "Branch Pune", "WFPUN", "18.52", "73.85", "200", "pune@example.com", "", 1));
            // The new id is read back by code, since the add returns only a message.
            string strId = Scalar("SELECT LocationId FROM Locations WHERE LocationCode = 'WFPUN'");
            // Radius can come back as a real, so 200.0 is turned into 200 before comparing.
            Assert.Equal("Branch Pune|18.52|73.85|200|1", Scalar("SELECT LocationName || '|' || LocationLattitude || '|' || LocationLongitude || '|' || Radius || '|' || IsActive FROM Locations WHERE LocationId = " + strId).Replace("200.0", "200"));
            // The new location has no employees, so it can be deleted by its id text.
            Assert.Equal("Location Deleted Successfully.", dal.DeleteLocation(strId));
            // Location 1 is on every seeded employee, so its delete is refused with this message.
            Assert.Equal("Employee is already exists with that Location, you cannot delete it.", dal.DeleteLocation("1"));
        }

        [Theory]
        [InlineData("EmployeeTransfer", "WF09|2033-06-01")]
        [InlineData("EmployeeTransferHistory", "WF09|2033-06-01")]
        [InlineData("EmployeeReportingManager", "WF10|2")]
        [InlineData("EmployeeTraining", "WF09|Fire Safety")]
        [InlineData("EmployeesTimeSheet", "WF09|2033-06-06")]
        public void ListPagesShowTheirRows(string strEntity, string strExpected)
        {
            // xUnit may run the cases of this theory one after another in the same process; the
            // lock keeps the seeding from being done twice.
            lock (Gate)
            {
                // The transfer row doubles as the marker that all the list rows below were already
                // seeded.
                if (Scalar("SELECT Count(*) FROM EmployeeTransfer WHERE EmployeeId = 8609") == "0")
                {
                    Execute("INSERT INTO EmployeeTransfer (EmployeeId, CompanyId, DepartmentId, CategoryId, Designation, Location, EffectiveFrom) VALUES (8609, 1, 1, 1, 1, 1, '2033-06-01 00:00:00')");
                    Execute("INSERT INTO EmpEntityTransfer (EmployeeId, TransferDate, UpdatedOn) VALUES (8609, '2033-06-01 00:00:00', '2033-06-01 10:00:00')");
                    // Employee 8611 reports to 8610 at level 2; the expected row shows WF10, so
                    // the view's EmployeeCode is the manager's code.
                    Execute("INSERT INTO EmployeeReportingManagers (EmployeeId, ReportingManagerId, UserId, ManagerLevel) VALUES (8611, 8610, 1, '2')");
                    // Training 861 gives the course name the training list joins to.
                    Execute("INSERT INTO Training (TrainingId, CourseName) VALUES (861, 'Fire Safety')");
                    Execute("INSERT INTO EmployeeTraining (EmployeeId, TrainingId, Status) VALUES (8609, 861, 'Enrolled')");
                    // The timesheet row's StartDate is what the timesheet case compares.
                    Execute("INSERT INTO EmployeesTimeSheet (EmployeeId, StartDate, EndDate) VALUES (8609, '2033-06-06 00:00:00', '2033-06-12 00:00:00')");
                }
            }
            // the pages pass no filter (the transfer view's text ends with ';', so it takes none)
            DataTable dt = Db.getDataGridRecordsWithMaxRecords(strEntity, "", 0, "", "", "");

            // Exactly one row must match: for the manager list the row is found by the reported
            // employee's id, for the others by code WF09.
            DataRow dr = Assert.Single(dt.Rows.Cast<DataRow>().Where(r => strEntity == "EmployeeReportingManager" ? r["EmployeeId"].ToString() == "8611" : r["EmployeeCode"].ToString() == "WF09"));
            // Each list is checked on its own second column; dates are normalised to yyyy-MM-dd
            // whatever type the view returns.
            string strSecond = strEntity == "EmployeeTransfer" ? Convert.ToDateTime(dr["EffectiveFrom"]).ToString("yyyy-MM-dd")
                : strEntity == "EmployeeTransferHistory" ? Convert.ToDateTime(dr["TransferDate"]).ToString("yyyy-MM-dd")
                : strEntity == "EmployeeReportingManager" ? dr["ManagerLevel"].ToString()
                : strEntity == "EmployeeTraining" ? dr["CourseName"].ToString()
                : Convert.ToDateTime(dr["StartDate"]).ToString("yyyy-MM-dd");
            Assert.Equal(strExpected, dr["EmployeeCode"] + "|" + strSecond);
        }

        [Fact]
        public void ReportingManagerAndTrainingParticipantAreRemoved()
        {
            // reportingmanagerlist and HRMS-ManageTrainingParticipant delete commands
            Execute("INSERT INTO EmployeeReportingManagers (EmployeeId, ReportingManagerId, UserId, ManagerLevel) VALUES (8612, 8611, 1, '1')");
            // The participant row points at training 0, so its delete does not depend on a course
            // row.
            Execute("INSERT INTO EmployeeTraining (EmployeeId, TrainingId, Status) VALUES (8612, 0, 'Enrolled')");
            // Removes the reporting link of 8612 to manager 8611.
            new EmployeeDAL().DeleteEmployeeReportingManager("8612", "8611");
            // DeleteTraining is given the participant's EmployeeTraining id, not a course id.
            Assert.Equal("Training Deleted Successfully.", new TrainingDAL().DeleteTraining(Convert.ToInt32(Scalar("SELECT EmployeeTrainingId FROM EmployeeTraining WHERE EmployeeId = 8612"))));
            // Both counts are expected to be zero after the two deletes.
            Assert.Equal("0|0", Scalar("SELECT (SELECT Count(*) FROM EmployeeReportingManagers WHERE EmployeeId = 8612) || '|' || (SELECT Count(*) FROM EmployeeTraining WHERE EmployeeId = 8612)"));
        }

        [Fact]
        public void BioPasswordAndCardAreSavedForTheDeviceCode()
        {
            // EmployeeBioDetails: first save adds the row on the first terminal, the second updates it
            var dal = new DeviceDAL();
            // The first save adds a bio row for in-device code 8610 with password, card number and
            // issue count.
            dal.AddEmployeeBioPasswordandCardDetails("8610", "1234", "0099", "1", "");
            // The second save for the same code updates that row rather than adding one.
            dal.AddEmployeeBioPasswordandCardDetails("8610", "4321", "0100", "2", "");
            // One row must remain, holding the second save's values; with Count(*) in the same
            // select the other columns come from that single row.
            Assert.Equal("4321|0100|2|1", Scalar("SELECT BioPassword || '|' || CardNumber || '|' || RFIDIssuedNoOfTimes || '|' || Count(*) FROM EmployeesBio WHERE EmployeeCodeInDevice = '8610'"));
        }

        [Fact]
        public void EssOptionVisibilityIsSavedPerScreen()
        {
            // ESSOptionSettings
            string strScreen = Scalar("SELECT ScreenName FROM VisibleInvisibleOpESS ORDER BY VisibleInvisibleOpESSId LIMIT 1");
            // Hides that screen; the second call below makes it visible again, so the test ends
            // with IsVisible 1.
            new SettingsDAL().UpdateESSOptionRowScaler("VisibleInvisibleOpESS", strScreen, "0");
            Assert.Equal("0", Scalar("SELECT IsVisible FROM VisibleInvisibleOpESS WHERE ScreenName = '" + strScreen + "'"));
            new SettingsDAL().UpdateESSOptionRowScaler("VisibleInvisibleOpESS", strScreen, "1");
            Assert.Equal("1", Scalar("SELECT IsVisible FROM VisibleInvisibleOpESS WHERE ScreenName = '" + strScreen + "'"));
        }

        [Fact]
        public void ShiftImportAssignsTheShiftOfEachDayCode()
        {
            // importemployeeshiftmonthwise: WF11's cells "GS" on 3 and "none" on 4 January 2033
            string strShiftId = new ShiftDAL().GetShiftIdByShiftCode("GS");
            Assert.NotEqual("0", strShiftId);
            var dal = new EmployeeShiftDAL();
            // The page builds day text without zero-padding; a shift of "0" stands for a cell with
            // no shift.
            foreach (var day in new[] { new[] { "2033-01-3", strShiftId }, new[] { "2033-01-4", "0" } })
            {
                // For a cell with no shift the day's existing shift is deleted before the row with
                // ShiftId 0 is written.
                if (day[1] == "0") dal.DeleteEmployeeShiftByDateEmployeeId("8611", day[0]);
                // The shift id is narrowed to Int16 because EmployeeShift.ShiftId takes that type.
                var objShift = new EmployeeShift { EmployeeIds = new ArrayList { "8611" }, EmployeeShiftId = 0, LastModifiedBy = "admin", Shiftdate = day[0], ToDate = day[0], ShiftId = Convert.ToInt16(day[1]), ShiftType = "Shift", LastModifiedDate = "2033-01-01 10:00:00" };
                dal.AssignEmployeeShift(objShift, "");
            }
            // Both days are expected stored with padded dates, the first with the looked-up shift
            // and the second with 0.
            Assert.Equal("2033-01-03|" + strShiftId + ";2033-01-04|0", Scalar("SELECT group_concat(x, ';') FROM (SELECT substr(ShiftDate, 1, 10) || '|' || ShiftId AS x FROM EmployeeShift WHERE EmployeeId = 8611 ORDER BY ShiftDate)"));
        }

        [Fact]
        public void LicencePageSavesThePartnerAndRefusesAKeyThatDoesNotValidate()
        {
            // editlicensekey (and the login page's licence dialog): partner first, then the key check
            new PartnerDAL().UpdatePartner("Acme", "p@acme.example", "1 Main St", "", "Acme Ltd", "9000000000", "", "", "");
            Assert.Equal("Acme|Acme Ltd|9000000000", Scalar("SELECT PartnerName || '|' || PartnerCompanyName || '|' || MobileNumber FROM Partner"));
            // This key must fail validation; the test does not depend on what it contains.
            Assert.False(new LicenseDAL().ValidateLicenseKey("11-22-1010ABC-11DE-4660"));
        }

        // ------------------------------------------------------------------ rules

        [Theory]
        [InlineData("2033-03-11", "2033-03-14", 1.0, 2.0)]   // Sunday off and the Monday holiday
        [InlineData("2033-03-11", "2033-03-14", 0.5, 1.0)]   // half days count half
        [InlineData("2033-03-15", "2033-03-18", 1.0, 0.0)]   // Tuesday to Friday: nothing to leave out
        [InlineData("2033-03-06", "2033-03-06", 1.0, 1.0)]   // a single Sunday
        public void DaysLeftOutOfALeaveAreTheWeeklyOffsAndHolidaysScaledByTheDayType(string strFrom, string strTo, double dblStatus, double dblExpected)
        {
            // The method returns the days to leave out of the range, scaled by the day type: the
            // two left-out days of a Friday-Monday half-day leave count as 2 × 0.5 = 1.
            WithWeeklyOffHolidayCheck(() =>
                Assert.Equal(dblExpected, new EmployeeLeaveEntryDAL().IsHolidayWeekOffExistsBetweenFindDays(8601, Convert.ToDateTime(strFrom), Convert.ToDateTime(strTo), dblStatus)));
        }

        [Fact]
        public void DaysAreNotLeftOutWhenTheCheckIsOff()
        {
            // With the check off, which is the setting the helpers restore, no day is left out
            // even across the Sunday and holiday.
            Assert.Equal(0.0, new EmployeeLeaveEntryDAL().IsHolidayWeekOffExistsBetweenFindDays(8601, Convert.ToDateTime("2033-03-11"), Convert.ToDateTime("2033-03-14"), 1));
        }

        [Fact]
        public void ALockedPayrollMonthRefusesTheLeave()
        {
            // A locked attendance month for company 1 covering all of August.
            Execute("INSERT INTO AttMonth (PayrollBeginDate, PayrollEndDate, CompanyId, PayrollMonth, IsAttendanceLocked, IsShiftRegisterLocked) VALUES ('2033-08-01', '2033-08-31', 1, '2033-08-01', 1, 0)");
            SetBalance(8603, 861, 10);
            // A day inside the locked month is reported as locked.
            Assert.True(new AttMonthDAL().IsAttendanceLocked("2033-08-10", "2033-08-10", "8603"));
            // A day in the next month is outside the locked range and is not locked.
            Assert.False(new AttMonthDAL().IsAttendanceLocked("2033-09-10", "2033-09-10", "8603"));

            // The refusal comes back as one message without the trailing new line the per-employee
            // messages have.
            Assert.Equal("Attendance has been locked for the given date range", AssignAsThePageDoes(new[] { 8603 }, 861, "2033-08-10", "2033-08-10", "1.00", true));
            // No leave row is written for the locked day.
            Assert.Equal("0", Scalar("SELECT Count(*) FROM EmployeeLeaveEntries WHERE EmployeeId = 8603 AND LeaveDate LIKE '2033-08%'"));
        }

        [Theory]
        [InlineData(true, "1|Approved", "3")]
        [InlineData(false, "0|Declined", "4")]
        public void ApprovingChargesTheBalanceAndDecliningKeepsIt(bool blnApprove, string strState, string strBalance)
        {
            // Each case uses its own employee so the two cases never share a balance row.
            int intEmployeeId = blnApprove ? 8608 : 8610;
            SetBalance(intEmployeeId, 861, 4);
            // The leave is only applied, so nothing is charged yet.
            AssignAsThePageDoes(new[] { intEmployeeId }, 861, "2033-07-05", "2033-07-05", "1", false);
            long lngEntryId = Convert.ToInt64(Scalar("SELECT EmployeeLeaveEntryId FROM EmployeeLeaveEntries WHERE EmployeeId = " + intEmployeeId + " AND LeaveDate LIKE '2033-07-05%'"));
            Assert.Equal("4", Balance(intEmployeeId, 861));

            // Approving writes the row back as approved and charges it, declining writes it back
            // as declined.
            ApproveOrDeclineAsThePageDoes(lngEntryId, intEmployeeId, "2033-07-05", blnApprove);

            Assert.Equal(strState, Scalar("SELECT IsApproved || '|' || LeaveApplicationStatus FROM EmployeeLeaveEntries WHERE EmployeeId = " + intEmployeeId + " AND LeaveDate LIKE '2033-07-05%'"));
            // Approve: 4 - 1 = 3; decline: the balance stays 4.
            Assert.Equal(strBalance, Balance(intEmployeeId, 861));
        }

        [Theory]
        [InlineData(8609, 861, -1, "No Leave Balance for Employee-WF09")]                 // no balance row for the year
        [InlineData(8609, 862, 0, "No Leave balance for Employee-WF09")]                  // a zero balance
        [InlineData(8609, 862, 1, "No more leaves are available for this leave type for Employee-WF09")]   // 1 day left, 2 asked
        public void LeaveWithoutEnoughBalanceIsRefusedWithItsMessage(int intEmployeeId, int intLeaveTypeId, double dblBalance, string strMessage)
        {
            // Removes every year's row for the pair, so a -1 case has no balance row at all.
            Execute("DELETE FROM EmployeesLeavesBalance WHERE EmployeeId = " + intEmployeeId + " AND LeaveTypeId = " + intLeaveTypeId);
            // A balance of 0 or 1 writes the row; -1 leaves it missing.
            if (dblBalance >= 0) SetBalance(intEmployeeId, intLeaveTypeId, dblBalance);
            // The requested range holds two working days; each message carries its own
            // capitalisation and ends with a new line.
            Assert.Equal(strMessage + Environment.NewLine, AssignAsThePageDoes(new[] { intEmployeeId }, intLeaveTypeId, "2033-09-06", "2033-09-07", "1.00", true));
        }

        [Fact]
        public void ADayAlreadyOnApprovedLeaveIsFoundByTheDuplicateCheck()
        {
            // AssignEmployeeLeaveEntry checks each day of a full-day leave; the check matches an approved entry of that one day
            SetBalance(8612, 861, 10);
            // An approved single-day leave on the 4th.
            AssignAsThePageDoes(new[] { 8612 }, 861, "2033-10-04", "2033-10-04", "1.00", true);
            // An applied, not approved, leave on the 6th.
            AssignAsThePageDoes(new[] { 8612 }, 861, "2033-10-06", "2033-10-06", "1.00", false);
            var dal = new EmployeeLeaveEntryDAL();
            // The approved day is found by the duplicate check.
            Assert.True(dal.IsEmployeeLeaveExistsBetweenDate("8612", "2033-10-04"));
            // A day with no entry is not found.
            Assert.False(dal.IsEmployeeLeaveExistsBetweenDate("8612", "2033-10-05"));
            // An applied but unapproved day is not found, so the check matches approved entries
            // only.
            Assert.False(dal.IsEmployeeLeaveExistsBetweenDate("8612", "2033-10-06"));
        }

        [Theory]
        [InlineData("Retired", "Status Retired is not a valid Status, please enter either Working or Resigned")]
        [InlineData("Working", "Please enter the valid EmployeeCode. Special characters are not allowed.")]
        public void EmployeeImportRefusesABadRowWithItsMessage(string strStatus, string strMessage)
        {
            // The code WF/30 holds a special character; the Retired case expects the status
            // message, so the status is checked before the code.
            var ht = new Hashtable
            {
                { "EmployeeCode", "WF/30" }, { "EmployeeName", "Bad Row" }, { "EmployeeCodeInDevice", "8630" }, { "Company", "Default" },
                { "Department", "Default" }, { "Location", "None" }, { "Designation", "None" }, { "Grade", "None" }, { "Team", "None" },
                { "Category", "Default" }, { "EmployementType", "None" }, { "Gender", "Male" }, { "DOJ", "2032-02-01" },
                { "DOC", "2032-08-01" }, { "DOB", "1994-05-06" }, { "CardNumber", "" }, { "UIDNo", "" }, { "PANNo", "" }, { "VoterIdNo", "" },
                { "Status", strStatus }, { "DOR", "3000-01-01" }, { "HolidayGroupCode", "" }, { "ShiftGroupCode", "" }, { "ReportingManagerList", "" },
                { "LastModifiedBy", "admin" }, { "LastUpdatedOn", "2033-01-01 10:00:00" }
            };
            // The whole row is refused with the matching message.
            Assert.Equal(strMessage, new EmployeeDAL().ImportEmployee(ht, ""));
            // A refused row adds no employee.
            Assert.Equal("0", Scalar("SELECT Count(*) FROM Employees WHERE EmployeeCodeInDevice = '8630'"));
        }

        // ------------------------------------------------------------------ helpers

        /// <summary>The leave entry the leave pages build, with the day count their holiday check gives.</summary>
        static EmployeeLeaveEntry NewEntry(int[] employeeIds, int intLeaveTypeId, string strFrom, string strTo, string strStatus, bool blnApproved, string strSession = "All")
        {
            // Approved entries get approver admin and status Approved, applied ones an empty
            // approver and status Applied; LeaveDuration is always 0 here.
            var objEntry = new EmployeeLeaveEntry
            {
                EmployeeCodes = new ArrayList(), EmployeeIds = new ArrayList(), BetweenDaysCountArray = new ArrayList(),
                LeaveStatus = strStatus, LeaveDuration = 0, LeaveTypeId = intLeaveTypeId, LeaveDate = strFrom, ToDate = strTo,
                IsApproved = blnApproved ? 1 : 0, ApprovedBy = blnApproved ? "admin" : "", Remarks = "test", Reason = "test", LastModifiedBy = "admin",
                ApplicableSession = strSession, LastModifiedDate = "2033-01-01 10:00", LeaveApplicationStatus = blnApproved ? "Approved" : "Applied"
            };
            var dal = new EmployeeLeaveEntryDAL();
            // The day counts are computed with the weekly-off/holiday check on, as the leave pages
            // see them.
            WithWeeklyOffHolidayCheck(() =>
            {
                foreach (int intId in employeeIds)
                {
                    // Builds the same WF code the seeding gives, so 8602 becomes WF02.
                    objEntry.EmployeeCodes.Add("WF" + (intId - 8600).ToString("00"));
                    objEntry.EmployeeIds.Add(intId.ToString());
                    // One count per employee, in the same order as the ids and codes, holding the
                    // days left out of that employee's range as text.
                    objEntry.BetweenDaysCountArray.Add(dal.IsHolidayWeekOffExistsBetweenFindDays(intId, Convert.ToDateTime(strFrom), Convert.ToDateTime(strTo), Convert.ToDouble(strStatus)).ToString());
                }
            });
            return objEntry;
        }

        static string AssignAsThePageDoes(int[] employeeIds, int intLeaveTypeId, string strFrom, string strTo, string strStatus, bool blnApproved, string strSession = "All")
        {
            // Builds the entry and assigns it in one step, returning the per-employee result text.
            return new EmployeeLeaveEntryDAL().AssignEmployeeLeaveEntryForFinalcialYear(NewEntry(employeeIds, intLeaveTypeId, strFrom, strTo, strStatus, blnApproved, strSession), "");
        }

        /// <summary>PendingApproval's approve/decline of a leave row: the old entry goes and is written again with the new state.</summary>
        static string ApproveOrDeclineAsThePageDoes(long lngEntryId, int intEmployeeId, string strDate, bool blnApprove)
        {
            var dal = new EmployeeLeaveEntryDAL();
            // The leave type is fixed to 861 and the day type to a full day "1".
            var objEntry = NewEntry(new[] { intEmployeeId }, 861, strDate, strDate, "1", blnApprove);
            // The per-employee counts are dropped; this path uses the single count from
            // GetBetweenDaysCount instead.
            objEntry.BetweenDaysCountArray = null;
            objEntry.BetweenDaysCount = dal.GetBetweenDaysCount(intEmployeeId.ToString(), strDate, strDate, "861");
            objEntry.LeaveApplicationStatus = blnApprove ? "Approved" : "Declined";
            // The applied date of the original row is carried into the rewritten one.
            objEntry.AppliedDate = dal.GetLeaveAppliedDateById(lngEntryId);
            // The new row keeps the old entry id, narrowed to int because the property takes that
            // type.
            objEntry.EmployeeLeaveEntryId = (int)lngEntryId;
            // The applied row is deleted with both flags off before it is written again with the
            // new state.
            dal.DeleteEmployeeLeaveEntry(lngEntryId, false, false);
            // Approval marks the day's comp-off requests as applied; a decline sets them back.
            if (blnApprove) dal.UpdateEmployeeCompOffRequestEntries(strDate, strDate, 1, 1, intEmployeeId.ToString());
            else dal.UpdateDeclineEmployeeCompOffRequestEntries(strDate, intEmployeeId.ToString());
            // Writing the entry again is what charges the balance on approval.
            return dal.AssignEmployeeLeaveEntryForFinalcialYear(objEntry, "");
        }

        /// <summary>EmployeesDeviceLogs.GetDeviceLogs for WF09: the month's punches, or, when the read fails, the repair of its catch and no rows.</summary>
        static int ListMonthLogsAsThePageDoes(string strTable)
        {
            // The query is written against a June 2021 table and Replace swaps in the table asked
            // for; it selects the location, approval and API columns a table made by the
            // calculation lacks.
            string strSQL = ("SELECT TOP 20 BiometricVerifyMode.VerifyModeText,DeviceLogs_6_2021.DownloadDate,DeviceLogs_6_2021.DeviceId as BiometricId, DeviceLogs_6_2021.attdirection as PunchAttDirection, DeviceLogs_6_2021.LogDate as SwipeDateTime, Devices.SerialNumber, Devices.DeviceSName,DeviceLogs_6_2021.UserId,DeviceLogs_6_2021.LogRecordLocation,DeviceLogs_6_2021.IsApproved,DeviceLogs_6_2021.Remarks,DeviceLogs_6_2021.ManagerRemarks,DeviceLogs_6_2021.ApprovedBy,DeviceLogs_6_2021.LogsApproveDeclineDateTime,DeviceLogs_6_2021.Temperature,DeviceLogs_6_2021.TemperatureState,DeviceLogs_6_2021.Lattitude,DeviceLogs_6_2021.Longitude,DeviceLogs_6_2021.IsSuccessAPI,DeviceLogs_6_2021.APIResponseText, Devices.DeviceDirection, Devices.SerialNumber, Employees.EmployeeName, Employees.EmployeeCode, Employees.EmployeeCodeInDevice, Locations.LocationName as GeoFenceLocationName "
                + " FROM DeviceLogs_6_2021 INNER JOIN  Devices ON DeviceLogs_6_2021.DeviceId = Devices.DeviceId INNER JOIN  Employees ON DeviceLogs_6_2021.UserId = Employees.EmployeeCodeInDevice LEFT OUTER JOIN "
                + " Locations ON DeviceLogs_6_2021.GeoFenceLocationId = Locations.LocationId LEFT OUTER JOIN  BiometricVerifyMode ON DeviceLogs_6_2021.VerificationMode = BiometricVerifyMode.VerifyModeValue "
                + " where Employees.RecordStatus=1 and Employees.EmployeeId = 8609 order by logdate desc").Replace("DeviceLogs_6_2021", strTable);
            var dtLogs = new DataTable();
            // Fills dtLogs through the ref parameter; when the read throws, dtLogs stays empty.
            try { Db.getDataGridRecordsWithSQL(strSQL, ref dtLogs, ""); }
            catch (Exception ex)
            {
                // The repair adds the column named in the error message, then any other device-log
                // columns still missing.
                new DeviceDAL().CreateMissedColumn(strTable, ex.Message);
                new DeviceDAL().CreateDeviceLogsMissingColumns(strTable);
            }
            // 0 after a repair, otherwise the number of punches of employee 8609.
            return dtLogs.Rows.Count;
        }

        static void WithWeeklyOffHolidayCheck(Action action)
        {
            // Turns the check on only for the action; finally turns it off even when the action
            // throws.
            Execute("UPDATE MasterSettings SET IsValidateWoHoExists = 1");
            try { action(); }
            finally { Execute("UPDATE MasterSettings SET IsValidateWoHoExists = 0"); }
        }

        static void SetBalance(int intEmployeeId, int intLeaveTypeId, double dblBalance)
        {
            // Only the 2033 row of the pair is replaced, so balances of other years stay.
            Execute("DELETE FROM EmployeesLeavesBalance WHERE EmployeeId = " + intEmployeeId + " AND LeaveTypeId = " + intLeaveTypeId + " AND LeaveYear = 2033");
            // LeaveLapse is set to 0 for the new row.
            Execute("INSERT INTO EmployeesLeavesBalance (EmployeeId, LeaveTypeId, LeaveBalance, LeaveYear, LeaveLapse) VALUES (" + intEmployeeId + ", " + intLeaveTypeId + ", " + dblBalance + ", 2033, 0)");
        }

        static string Balance(int intEmployeeId, int intLeaveTypeId)
        {
            // Converting through double drops trailing zeros, so a stored 8.0 reads back as 8 and
            // 6.5 as 6.5 in invariant format.
            return Convert.ToDouble(Scalar("SELECT LeaveBalance FROM EmployeesLeavesBalance WHERE EmployeeId = " + intEmployeeId + " AND LeaveTypeId = " + intLeaveTypeId + " AND LeaveYear = 2033")).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        static void Execute(string strSql) { Db.eTime_ExecuteNonQuery(strSql, ""); }

        static string Scalar(string strSql)
        {
            object obj = Db.eTime_ExecuteScalar(strSql, "");
            // A query with no row or a NULL result gives "", so asserts compare against an empty
            // string rather than null.
            return obj == null || obj == DBNull.Value ? "" : Convert.ToString(obj, System.Globalization.CultureInfo.InvariantCulture);
        }

        // ------------------------------------------------------------------ pages on the served site

        [Fact]
        public void TheMonthsPunchesAreExportedToCsvWithAnEmptyRemark()
        {
            // employeesdevicelogs on the served site: a downloaded punch of November 2035 (no remark), exported from the grid's command row
            Execute("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceModel, DeviceDirection, DeviceType, CompanyId, DeviceLocation) VALUES (8661, 'Gate 8661', 'G8661', 'SN8661', 'Smart2', 'In Device', 'Attendance', 1, 1)");
            // A punch of employee 8601 on terminal 8661 in a month no other test uses.
            TestDatabase.AddDeviceLog(8661, "2035-11-05 19:00", "8601", "2035-11-05 09:00:00");
            var objSite = WebFormsSite.SignIn();
            // The page is fetched first so the export link's full postback name can be found in
            // it.
            string strPage = objSite.Get("employeesdevicelogs.aspx");
            // The regex finds the link's unique id ending in $lnk_ExportToExcel, which is posted
            // as the event target.
            string strExport = System.Text.RegularExpressions.Regex.Match(strPage, "[\\w$]+\\$lnk_ExportToExcel").Value;

            // Posting the link as __EVENTTARGET with month and year selected triggers the CSV
            // export.
            string strCsv = objSite.Post("employeesdevicelogs.aspx", "__EVENTTARGET", strExport, "drp_Month", "11", "drp_Year", "2035");

            // The row shows the punch time as dd-MMM-yyyy, then code, names and terminal, with the
            // empty remark fields written as single spaces.
            Assert.Contains("05-Nov-2035 09:00:00,8601,WF01,Employee 8601,G8661,SN8661, , ,", strCsv);
        }

        [Fact]
        public void DeviceUsersPageListsTheUsersOfTheLinkedDevice()
        {
            // the Devices page's "Users in Device" link of terminal 8651: WF01 is on it, WF02 on terminal 8652
            Execute("INSERT INTO EmployeesBio (EmployeeCodeInDevice, EmployeeName, Privilege, DeviceId, BioId, CardNumber) VALUES ('8601', 'WF ONE', '0', 8651, '0', ''), ('8602', 'WF TWO', '0', 8652, '0', '')");

            // The page takes the terminal from the query string, as the Devices page's link builds
            // it.
            string strPage = WebFormsSite.SignIn().Get("DeviceUsersWithAttPhoto.aspx?DeviceId=8651&SerialNumber=SN8651&DeviceModel=Smart2&DeviceSeries=");

            // The terminal's serial number is shown on the page.
            Assert.Contains("SN8651", strPage);
            // The user on 8651 is listed by employee name.
            Assert.Contains("Employee 8601", strPage);
            // The user on another terminal must not appear.
            Assert.DoesNotContain("Employee 8602", strPage);
        }

        [Fact]
        public void EditDevicePageSavesTheIpAddressAndRefusesAnEmptySerialNumber()
        {
            // the Devices page's Edit link of terminal 8653: a new IP address is saved with its other columns kept, then an empty serial is refused
            Execute("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceModel, DeviceDirection, ConnectionType, IpAddress, CompanyId, DeviceLocation) VALUES (8653, 'Gate 8653', 'G8653', 'SN8653', 'Smart2', 'In Device', 'TCP / IP', '10.0.0.53', 1, 1)");
            var objSite = WebFormsSite.SignIn();
            // The edit page shows the current address.
            Assert.Contains("10.0.0.53", objSite.Get("AddEditDevice.aspx?DeviceId=8653"));

            // The save posts every edit field with a new address.
            Assert.Contains("Device Updated Successfully.", objSite.Post("AddEditDevice.aspx?DeviceId=8653", "txt_DeviceSName", "G8653", "txt_DeviceFName", "Gate 8653", "txt_SerialNumber", "SN8653",
                "drp_ConnectionType", "TCP / IP", "txt_IpAddress", "10.0.0.99", "drp_DeviceDirection", "In Device", "btn_Save", "Save"));
            // An empty serial is refused with this message, so the address in this post is not
            // saved.
            Assert.Contains("Please enter the Device SerialNumber.", objSite.Post("AddEditDevice.aspx?DeviceId=8653", "txt_DeviceSName", "G8653", "txt_DeviceFName", "Gate 8653", "txt_SerialNumber", "",
                "drp_ConnectionType", "TCP / IP", "txt_IpAddress", "10.0.0.98", "drp_DeviceDirection", "In Device", "btn_Save", "Save"));

            // The first post's address is kept, and the model, which no post sent, is unchanged.
            Assert.Equal("SN8653|10.0.0.99|Smart2", Scalar("SELECT SerialNumber || '|' || IpAddress || '|' || DeviceModel FROM Devices WHERE DeviceId = 8653"));
        }

        [Fact]
        public void AnExpiredPasswordIsChangedOnChangePasswordAndTheNextSignInReachesMain()
        {
            // Default: under the strong password policy a user without a password change of the last 30 days is sent to ChangePassword
            Execute("INSERT INTO SystemUsers (UserId, IsAdmin, LoginName, LoginPassword, RecordStatus) VALUES (8641, 1, 'wfpw', '" + CommonFunction.Encrypt("Old@1234") + "', 1)");
            // The current policy values are saved so finally can put them back, even if they are
            // NULL.
            object objPolicy = Db.eTime_ExecuteScalar("SELECT IsStrongPasswordPolicy FROM MasterSettings", ""), objAge = Db.eTime_ExecuteScalar("SELECT PasswordAge FROM MasterSettings", "");
            // Strong policy with a 30-day age; the new user has no recent password change.
            Execute("UPDATE MasterSettings SET IsStrongPasswordPolicy = 1, PasswordAge = 30");
            try
            {
                var objSite = WebFormsSite.SignIn("wfpw", "Old@1234");
                // Sign-in lands on ChangePassword instead of Main.
                Assert.Equal("/ChangePassword.aspx", objSite.Url);

                // A password without digit, uppercase letter and symbol is refused with the policy
                // message.
                string strPage = objSite.Post("ChangePassword.aspx", "txt_OldPassword", "Old@1234", "txt_NewPassword", "weakpass", "btn_ChangePassword", "Change Password");
                Assert.Contains("Password Should be having one digit from 0-9 and one lowercase characters and one uppercase characters and one special symbols in the list @#$%", strPage);
                // A password meeting the policy is accepted and the page moves on.
                objSite.Post("ChangePassword.aspx", "txt_OldPassword", "Old@1234", "txt_NewPassword", "New@2033x", "btn_ChangePassword", "Change Password");
                // After the change the user is sent to Main.
                Assert.Equal("/Main.aspx", objSite.Url);

                // A fresh sign-in with the new password goes straight to Main, since the change is
                // now within the 30 days.
                Assert.Equal("/Main.aspx", WebFormsSite.SignIn("wfpw", "New@2033x").Url);
            }
            finally { Db.eTime_ExecuteNonQueryWithParameters("UPDATE MasterSettings SET IsStrongPasswordPolicy = @p0, PasswordAge = @p1", "", objPolicy, objAge); }
        }

        [Fact]
        public void AUserWithoutCompaniesExportsNoProfileDetails()
        {
            // importemployeedetails "Export Profile Details": a user who is no admin gets the employees of his companies, so none without a company
            Execute("INSERT INTO SystemUsers (UserId, IsAdmin, LoginName, LoginPassword, RecordStatus) VALUES (8642, 0, 'wfnoco', '" + CommonFunction.Encrypt("Pass@1234") + "', 1)");
            var objSite = WebFormsSite.SignIn("wfnoco", "Pass@1234");

            // The page is fetched first so the post carries its form state.
            objSite.Get("importemployeedetails.aspx?ActionName=ImportEmployeeOtherDetails");
            // One second back covers the file time resolution when picking the new export file.
            var dtmBefore = DateTime.Now.AddSeconds(-1);
            // Pressing the export button writes the workbook into the site's upload folder.
            objSite.Post("importemployeedetails.aspx?ActionName=ImportEmployeeOtherDetails", "btn_ExportProfileDetails", "Export Profile Details");

            // Exactly one export file must have been written since the button was pressed.
            string strFile = System.IO.Directory.GetFiles(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site", "webforms", "FileUpload_PostedFile"), "*_EmployeeOtherDetails.xlsx")
                .Single(f => System.IO.File.GetLastWriteTime(f) >= dtmBefore);
            // The workbook has no data rows, since the user has no companies.
            Assert.Empty(CommonFunction.ReadXLSXFile_DataTable(strFile).Rows);
        }

        [Fact]
        public void TheMonthlyReportRunsForTheEmployeesTickedOnFilterEmployees()
        {
            // MonthlyAttendanceReport: "Select Multiple Employees", WF31 and WF33 ticked, then the report of this month recalculated
            for (int intId = 8631; intId <= 8633; intId++)
            {
                // Three extra employees with unpadded codes WF31 to WF33 and a single shift a day.
                Execute("INSERT INTO Employees (EmployeeId, EmployeeCode, EmployeeName, EmployeeCodeInDevice, StringCode, NumericCode, CompanyId, DepartmentId, CategoryId, Location, Designation, Grade, Team, EmployementType, Gender, DOJ, DOC, DOR, Status, RecordStatus, HolidayGroup, ShiftType) VALUES ("
                    + intId + ", 'WF" + (intId - 8600) + "', 'Employee " + intId + "', '" + intId + "', 'WF', " + (intId - 8600) + ", 1, 1, 1, 1, 1, 1, 1, 1, 'Male', '2020-01-01', '2020-07-01', '3000-01-01', 'Working', 1, 0, 'Single Shift in a Day')");
            }
            var objSite = WebFormsSite.SignIn();
            // The report page is fetched first so the following post carries its form state.
            objSite.Get("Reports/MonthlyAttendanceReport.aspx?ReportType=Basic%20Report&ReportName=Monthly%20Attendance%20Report");
            // Posting the link opens the employee list; its check boxes are read from this
            // response.
            string strList = objSite.Post("Reports/MonthlyAttendanceReport.aspx?ReportType=Basic%20Report&ReportName=Monthly%20Attendance%20Report", "__EVENTTARGET", "lnk_SelectMultipleEmployee");
            // Returns the name of the check box whose value is the given employee id, or "" when
            // none matches.
            Func<string, string> CheckBoxOf = strId => System.Text.RegularExpressions.Regex.Match(strList, "name=\"([^\"]+)\" value=\"" + strId + "\"").Groups[1].Value;

            // Ticks 8631 and 8633 and confirms, leaving 8632 out.
            objSite.Post("Reports/FilterEmployees.aspx?Report=MonthlyAttendanceReport&ReportType=Basic%20Report", CheckBoxOf("8631"), "8631", CheckBoxOf("8633"), "8633", "btn_Ok", "OK");
            // The filter page sends the browser back with the ticked ids in the query string.
            Assert.Equal("/Reports/MonthlyAttendanceReport.aspx?ReportType=Basic+Report&EmployeeIds=8631,8633", objSite.Url);
            // The report runs from the first of the current month to today with recalculation on.
            objSite.Post(objSite.Url, "drp_ReportType", "Basic Report", "dtp_FromDate", DateTime.Today.ToString("yyyy-MM-01"), "dtp_ToDate", DateTime.Today.ToString("yyyy-MM-dd"),
                "drp_GroupBy", "Employee Wise", "drp_SortBy", "Employee Code", "chk_IsRecalculateAttendance", "on", "rbtn_ReportFormat", "PDF", "btn_Generate", "Generate");
            // The viewer renders the report the last post prepared.
            string strReport = objSite.Get("Reports/ReportViewer.aspx");

            // Only WF31 and WF33 appear among the WF3x codes, so the untick of 8632 is honoured.
            Assert.Equal(new[] { "WF31", "WF33" }, System.Text.RegularExpressions.Regex.Matches(strReport, "WF3\\d").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Value).Distinct().OrderBy(v => v));
        }

        [Fact]
        public void TheExportPageOpenedWithoutAReportAsksForTheReportAgain()
        {
            // ExcelExportreport: the import pages send the browser here for their error file; opened again in a new session it has none
            Assert.Contains("The report is no longer available. Please run the report again.", WebFormsSite.SignIn().Get("Reports/ExcelExportReport.aspx"));
        }

        [Fact]
        public void LogOffEndsTheSessionAndShowsTheLoginPage()
        {
            // PendingApproval sends a user without a session here
            var objSite = WebFormsSite.SignIn();
            Assert.Equal("/Main.aspx", objSite.Url);

            // The log-off page answers with the login form.
            Assert.Contains("txt_Login", objSite.Get("LogOff.aspx"));
            // Main needs a session, so after log-off it sends the browser to Default.
            objSite.Get("Main.aspx");
            Assert.Equal("/Default.aspx", objSite.Url);
        }
    }
}
