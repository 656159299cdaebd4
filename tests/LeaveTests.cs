/*
 * Exercises the leave logic of the data access classes against a shared test database. Each test
 * writes its rows with raw SQL through the static SettingsDAL, calls one EmployeeDAL or
 * EmployeeLeaveEntryDAL method, and reads the effect back with its own scalar query rather than
 * through the library. The constructor hands the common masters to TestDatabase.EnsureMasters, and
 * AddEmployee inserts people tied to department and category 6201. Switches kept in shared rows,
 * such as IsAutoCreditLeave, LeaveCreditDay or a payroll month's lock, are turned on only around
 * the call under test and reset in a finally block, so a failing call does not leave them set for
 * later tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The leave jobs of the library: approval workflows of several levels, leave balance overrides, the earned-leave
    /// credit from present days, the automatic leave credit (sign-in's leave cycle, employee import) and the leave-year
    /// upkeep. Masters and people of their own (62xx): department 6201, shift 6201 09:00-18:00 in category 6201, device
    /// 6201, leave type 6201 (casual), employee 6201 with approvers 6202 and 6203, and one employee for each other test
    /// (6204-6212). Workflows of the leave test are on department 6201, those of the regularisation test on 6209.
    /// The balance, count, credit, upload and migration cases keep to employee ids 7601-7617 (an Employees row only for 7614
    /// and 7617, with leave types 7614, 7616 and 7617) and the month table AttendanceLogs_10_2037.
    /// </summary>
    public class LeaveTests
    {
        /// <summary>
        /// One SettingsDAL shared by every test and by AddEmployee; it serves here only as the raw
        /// SQL runner for seeding rows and reading results, never as a subject of the tests.
        /// </summary>
        static readonly SettingsDAL Db = new SettingsDAL();

        /// <summary>
        /// The master inserts are not run directly but passed as a lambda to
        /// TestDatabase.EnsureMasters together with this class's type; their fixed 62xx ids are the
        /// ones the tests below refer to by number.
        /// </summary>
        public LeaveTests()
        {
            TestDatabase.EnsureMasters(typeof(LeaveTests), () =>
            {
                Db.eTime_ExecuteNonQuery("INSERT INTO Departments (DepartmentId, DepartmentSName, DepartmentFName, RecordStatus) VALUES (6201, 'D6201', 'Leave tests', 1)");
                // Shift 6201 runs from 09:00 to 18:00 for 540 minutes, with grace time '10' and
                // punches accepted from 120 minutes before its begin time. The earned-leave test's
                // punches at 09:00 and 18:00 fall exactly on its bounds.
                Db.eTime_ExecuteNonQuery("INSERT INTO Shifts (ShiftId, ShiftName, ShiftCode, BeginTime, EndTime, Break1, Break2, ShiftDuration, IsGraceTimeApplicable, GraceTime, IsPunchBeginDuration, PunchBeginDuration, IsPunchEndDuration, PunchEndDuration, RecordStatus, ShiftScheduleType, Break1BeginTime, Break1EndTime, Break2BeginTime, Break2EndTime, HalfDayStartFrom, FlexiShiftNextDayEndTime) VALUES (6201, 'Day', 'D6201', '09:00', '18:00', 0, 0, 540, 1, '10', 1, 120, 0, 0, 1, 'Static', '00:00', '00:00', '00:00', '00:00', '00:00', '00:00')");
                // Category 6201 gives its employees shift 6201 and Sunday as weekly off. The
                // earned-leave test's range starts on a Sunday.
                Db.eTime_ExecuteNonQuery("INSERT INTO Categories (CategoryId, CategorySName, CategoryName, RecordStatus, ShiftId, OTFormula, IsConsiderLateGoingPunch, IsWeeklyOff1, WeeklyOff1Day, IsUseHHmmss, IsCheckMissPunchForAll, IsConMissPunchInPrAb, IsMarkWOAHOAforLDur) VALUES (6201, 'C6201', 'Leave tests', 1, 6201, 'Out Punch - Shift End Time', 1, 1, 'Sunday', 1, 1, 1, 1)");
                Db.eTime_ExecuteNonQuery("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceDirection, DeviceType) VALUES (6201, 'Gate 6201', 'G6201', 'SN6201', 'Alternate In\\Out Device', 'Attendance')");
                // Leave type 6201 is the casual leave that the workflow, override, count, overlap
                // and cut-short tests book against, with a yearly limit of 12.
                Db.eTime_ExecuteNonQuery("INSERT INTO LeaveTypes (LeaveTypeId, LeaveTypeCode, LeaveTypeName, FullLeaveName, RecordStatus, Gender, IsEarnedLeave, IsLossOfPay, YearlyLimit) VALUES (6201, 'CL62', 'Casual Leave', 'Casual Leave', 1, 'All', 0, 0, 12)");
                // Employee 6201 is the applicant in the workflow tests; 6202 and 6203 are the
                // approvers named in their ",id," lists.
                AddEmployee(6201, "Employee 6201");
                AddEmployee(6202, "Manager 6202");
                AddEmployee(6203, "Manager 6203");
                foreach (int intEmployeeId in new[] { 6204, 6205, 6206, 6207, 6208 }) AddEmployee(intEmployeeId, "Employee " + intEmployeeId);
            });
        }

        /// <summary>
        /// Inserts one working employee in company 1, department 6201 and category 6201. The device
        /// code is set to the id, and DOJ and DOC are both set to strDOJ. The DOR of 3000-01-01
        /// lies after every date these tests use. The insert does not check for an existing row
        /// first.
        /// </summary>
        static void AddEmployee(int intEmployeeId, string strName, string strDOJ = "2020-01-01")
        {
            Db.eTime_ExecuteNonQueryWithParameters("INSERT INTO Employees (EmployeeId, EmployeeCode, EmployeeName, EmployeeCodeInDevice, CompanyId, DepartmentId, CategoryId, Location, RecordStatus, Status, Gender, DOJ, DOC, DOR) " +
                "VALUES (@p0, @p1, @p2, @p3, 1, 6201, 6201, 1, 1, 'Working', 'Male', @p4, @p4, '3000-01-01')", "",
                intEmployeeId, "E" + intEmployeeId, strName, intEmployeeId.ToString(), strDOJ);
        }

        /// <summary>
        /// Two one-approver levels are stored for department 6201 and read back as "short
        /// name|company|approver name-code," rows. The first approval, by 6202, returns false
        /// because level 2 is still open; the second, by 6203, returns true. The workflows are then
        /// deleted by their EntriesWorkFlowId, and a zero count confirms department 6201 holds
        /// none.
        /// </summary>
        [Fact]
        public void ALeaveIsApprovedOnceEachLevelOfItsWorkflowHasApprovedItInTurn()
        {
            var objEmployeeDAL = new EmployeeDAL();
            objEmployeeDAL.UpdateApprovedEntries("Leave level 1", "6201", "0", "0", "Leave", ",6202,");
            objEmployeeDAL.UpdateApprovedEntries("Leave level 2", "6201", "0", "0", "Leave", ",6203,");
            DataTable dtWorkFlows = objEmployeeDAL.GetWorkFlowEntities();
            // Filtered to department 6201 because GetWorkFlowEntities may also hold workflows that
            // other tests stored in the shared database.
            var lstMine = dtWorkFlows.Rows.Cast<DataRow>().Where(dr => dr["DepartmentId"].ToString() == "6201").ToList();
            Assert.Equal(new[] { "D6201|All|Manager 6202-E6202,", "D6201|All|Manager 6203-E6203," }, lstMine.Select(dr => dr["DepartmentSName"] + "|" + dr["CompanySName"] + "|" + dr["Employees"]).ToArray());

            // The same leave (employee 6201, type 6201, 4-5 May) is approved in turn; only the
            // approver argument and the remark change between the two calls.
            Assert.False(objEmployeeDAL.ApproveMultiApprovalEmployeeLeaveEntry("6201", "6201", "1", "1", "2036-05-04", "2036-05-05", "6202", "6201", 1, "Level 1 agrees"));
            Assert.True(objEmployeeDAL.ApproveMultiApprovalEmployeeLeaveEntry("6201", "6201", "1", "1", "2036-05-04", "2036-05-05", "6203", "6201", 1, "Level 2 agrees"));

            // Each listed workflow is deleted through the library by its id; the count query below
            // proves the deletion rather than trusting the method.
            foreach (DataRow dr in lstMine) objEmployeeDAL.DeleteApprovedEntries(Convert.ToInt64(dr["EntriesWorkFlowId"]));
            Assert.Equal(0, Db.eTime_ExecuteScalarInt("select count(*) from EntriesWorkFlow where DepartmentId=6201"));
        }

        [Fact]
        public void AnAttendanceRegularisationIsApprovedOnceEachLevelHasApprovedIt()
        {
            var objEmployeeDAL = new EmployeeDAL();
            // Workflows of type "AttRegularize" on department 6209, a department id that no
            // employee here belongs to. It reaches the approval call as its own argument.
            objEmployeeDAL.UpdateApprovedEntries("Regularise level 1", "6209", "0", "0", "AttRegularize", ",6202,");
            objEmployeeDAL.UpdateApprovedEntries("Regularise level 2", "6209", "0", "0", "AttRegularize", ",6203,");
            try
            {
                // The regularised punch is the "in" at 09:05 on 6 May. The first level returns
                // false and the last returns true. The decline check, given the same time in
                // "dd-MMM-yyyy HH:mm:ss" form, then finds no decline.
                Assert.False(objEmployeeDAL.ApproveMultiApprovalAttRegularize("6201", "6201", "6209", "1", "1", "2036-05-06 09:05:00", "in", "6202", 1, "ok"));
                Assert.True(objEmployeeDAL.ApproveMultiApprovalAttRegularize("6201", "6201", "6209", "1", "1", "2036-05-06 09:05:00", "in", "6203", 1, "ok"));
                Assert.False(new AttendanceLogDAL().IsAttRegularizeDeclineeByAnyoneMiltiApprover("6201", "06-May-2036 09:05:00"));
            }
            finally
            {
                // Removes the department 6209 workflows whether or not the assertions passed.
                Db.eTime_ExecuteNonQuery("delete from EntriesWorkFlow where DepartmentId=6209");
            }
        }

        /// <summary>
        /// Sets an override of 3 days of type 6201 for employee 6204 from 1 January of the current
        /// year. It is read back by the id that GetOveEmpLeavesBalanceId finds for that date,
        /// employee and type. The override shows up in the year's balance row and as the only
        /// credit row of the reconciliation, labelled "Override " with a trailing space. After
        /// deletion, reading the same id yields an object whose OveEmpLeavesBalanceId is 0.
        /// </summary>
        [Fact]
        public void ALeaveBalanceOverrideIsSetReadBackInTheReconciliationAndDeleted()
        {
            // The override's credit is booked in the current leave year (the attendance year starts in January).
            string strYear = DateTime.Now.Year.ToString();
            var objLeaveDAL = new EmployeeLeaveEntryDAL();
            objLeaveDAL.overrideEmployeeLeaveBalance("0", "3", strYear + "-01-01", "6204", "6201", "Agreed at hiring");
            int intId = objLeaveDAL.GetOveEmpLeavesBalanceId(strYear + "-01-01", "6204", "6201");
            OverrideEmpLeaveBalance objOverride = objLeaveDAL.GetoverrideEmployeeLeaveBalance(intId.ToString());
            Assert.Equal("3|6204|6201|Agreed at hiring", objOverride.LeaveBalance + "|" + objOverride.EmployeeId + "|" + objOverride.LeaveTypeId + "|" + objOverride.Remarks);
            Assert.Equal(3, Db.eTime_ExecuteScalarDouble("select LeaveBalance from EmployeesLeavesBalance where EmployeeId=6204 and LeaveTypeId=6201 and LeaveYear=" + strYear));
            // The reconciliation is given employee, leave type, year and the year's first day; its
            // first table holds one row per credit, here the override alone.
            DataSet dsReco = objLeaveDAL.EmployeeLeaveReco("6204", "6201", strYear, strYear + "-01-01");
            Assert.Equal("Override |3", string.Join(";", dsReco.Tables[0].Rows.Cast<DataRow>().Select(dr => dr["CreditType"] + "|" + dr["Credited"])));

            objLeaveDAL.DeleteoverrideEmployeeLeaveBalance(intId.ToString());
            Assert.Equal(0, objLeaveDAL.GetoverrideEmployeeLeaveBalance(intId.ToString()).OveEmpLeavesBalanceId);
        }

        /// <summary>
        /// Three punched days of 09:00-18:00 (5-7 May) are calculated over 4-8 May; 4 May is the
        /// Sunday weekly off and 8 May has no punches. At 0.5 days per present day, the credit is
        /// 3.0 × 0.5 = 1.5. That value is written to the year's balance and to OveEmpLeavesBalance,
        /// and the history row records the present days, the rate and the remark "May".
        /// </summary>
        [Fact]
        public void EarnedLeaveIsCreditedFromThePresentDaysOfALockedPayrollMonth()
        {
            // Earned leave type 6202 is created here rather than among the masters, so its
            // IsEarnedLeave=1 concerns only this test.
            Db.eTime_ExecuteNonQuery("INSERT INTO LeaveTypes (LeaveTypeId, LeaveTypeCode, LeaveTypeName, FullLeaveName, RecordStatus, Gender, IsEarnedLeave, IsLossOfPay) VALUES (6202, 'EL62', 'Earned Leave', 'Earned Leave', 1, 'All', 1, 0)");
            // Payroll month May covering 1-31 May, inserted locked; CreditEarnedLeaveBalance
            // receives its id 6201 as an argument.
            Db.eTime_ExecuteNonQuery("INSERT INTO PRoll_Month (PayrollMonthId, PayrollMonth, PayrollBeginDate, PayrollEndDate, IsAttendanceLocked) VALUES (6201, '2036-05-01', '2036-05-01', '2036-05-31', 1)");
            foreach (string strDay in new[] { "2036-05-05", "2036-05-06", "2036-05-07" })
            {
                // Each day gets an in and an out punch on device 6201 for device user 6205, all
                // marked as downloaded on 1 June.
                TestDatabase.AddDeviceLog(6201, "2036-06-01 10:00", "6205", strDay + " 09:00:00");
                TestDatabase.AddDeviceLog(6201, "2036-06-01 10:00", "6205", strDay + " 18:00:00");
            }
            // The present days counted by the credit come from this calculation; without it the
            // expected 3.0 present days would not exist.
            AttendanceCalculationTests.Calculate("2036-05-04", "2036-05-08", 6205);

            string strMessage;
            // The recalculation timer starts no earlier than a locked month (FetchPayrollBeginDateFromLockedMonth), so the
            // month of the shared database is locked only for the credit.
            try { strMessage = new EmployeeLeaveEntryDAL().CreditEarnedLeaveBalance(new List<string> { "6205" }, "6201", "6201", 0.5, "May", 1, 0, 0); }
            finally { Db.eTime_ExecuteNonQuery("UPDATE PRoll_Month SET IsAttendanceLocked=0 WHERE PayrollMonthId=6201"); }

            // An empty message is the credit's success result.
            Assert.Equal("", strMessage);
            // SQLite's || joins the three columns into one scalar; the expected "3.0" shows
            // TotalPresentDays stored as a real number.
            Assert.Equal("3.0|0.5|May", Db.eTime_ExecuteScalarStr("select TotalPresentDays || '|' || LeaveCreditPerPresentDay || '|' || Remarks from CreditEarnedLeaveHistory where EmployeeId=6205"));
            Assert.Equal(1.5, Db.eTime_ExecuteScalarDouble("select LeaveBalance from EmployeesLeavesBalance where EmployeeId=6205 and LeaveTypeId=6202 and LeaveYear=2036"));
            Assert.Equal(1.5, Db.eTime_ExecuteScalarDouble("select LeaveBalance from OveEmpLeavesBalance where EmployeeId=6205 and LeaveTypeId=6202"));
        }

        /// <summary>
        /// The auto-allot history row and the manual-entry row are inserted with a date of 1
        /// February of the current year but no year column. UpdateYearNullValue must then fill both
        /// LeaveAutoAllotYear and LeaveManualYear with that year.
        /// </summary>
        [Fact]
        public void TheLeaveYearIsFilledInOnAutomaticAndManualCredits()
        {
            int intYear = DateTime.Now.Year;
            Db.eTime_ExecuteNonQuery("insert into EmpAutoLeaveAllotHistory (EmployeeId, LeaveTypeId, AutoAllotedOn) values (6206, 6201, '" + intYear + "-02-01')");
            Db.eTime_ExecuteNonQuery("insert into EmployeeLeaveManualEntry (EmployeeId, LeaveTypeId, CreditedCycle, Credited) values (6206, 6201, '" + intYear + "-02-01', 1)");
            new EmployeeDAL().UpdateYearNullValue();
            // Each table holds one row for 6206, so the cross join yields a single concatenated
            // pair.
            Assert.Equal(intYear + "|" + intYear, Db.eTime_ExecuteScalarStr("select a.LeaveAutoAllotYear || '|' || m.LeaveManualYear from EmpAutoLeaveAllotHistory a, EmployeeLeaveManualEntry m where a.EmployeeId=6206 and m.EmployeeId=6206"));
        }

        /// <summary>
        /// An approved two-day leave on 12-13 January of the current year must be counted as 2 days
        /// by the financial-year count for employee 6207 and type 6201.
        /// </summary>
        [Fact]
        public void LeaveTakenInTheFinancialYearIsCounted()
        {
            int intYear = DateTime.Now.Year;
            Db.eTime_ExecuteNonQuery("INSERT INTO EmployeeLeaveEntries (EmployeeId, LeaveTypeId, LeaveDate, ToDate, LeaveDuration, LeaveStatus, IsApproved) VALUES (6207, 6201, '" + intYear + "-01-12', '" + intYear + "-01-13', 2, '1', 1)");
            Assert.Equal(2, new EmployeeLeaveEntryDAL().GetEmployeeAvailedLeaveCountFromDateFinanicalYear("6207", "6201"));
        }

        /// <summary>
        /// An unapproved leave of 1-5 June overlaps a new request for 4-8 June. The multi-approval
        /// check must move the earlier leave's ToDate back to 3 June, the day before the new one
        /// starts. Only the earlier row is read back.
        /// </summary>
        [Fact]
        public void ANewLeaveEntryCutsTheEndOfAnEarlierOneItOverlaps()
        {
            Db.eTime_ExecuteNonQuery("INSERT INTO EmployeeLeaveEntries (EmployeeId, LeaveTypeId, LeaveDate, ToDate, LeaveDuration, LeaveStatus, IsApproved) VALUES (6208, 6201, '2036-06-01', '2036-06-05', 5, '1', 0)");
            new EmployeeLeaveEntryDAL().CheckEmployeeLeaveEntryMultiAproval(new EmployeeLeaveEntry { EmployeeId = 6208, EmployeeLeaveEntryId = 0, LeaveDate = "2036-06-04", ToDate = "2036-06-08", IsApproved = 0 });
            // ToDate goes through DateTime before formatting, so the comparison holds whatever
            // time part the column stores.
            Assert.Equal("2036-06-03", Convert.ToDateTime(Db.eTime_ExecuteScalarStr("select ToDate from EmployeeLeaveEntries where EmployeeId=6208")).ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// Employees 6210 and 6211 joined on 1 January of the current year. Type 6210 credits
        /// monthly from the joining date with a yearly limit of 1 and was last credited on 1
        /// January. After the run each balance must equal the current month's number (5 in May).
        /// Each history row must show the first of the current month and the current year.
        /// </summary>
        [Fact]
        public void TheAutomaticCreditCreditsEachMonthOfTheYearAndRecordsTheLastCredit()
        {
            int intYear = DateTime.Now.Year;
            AddEmployee(6210, "Employee 6210", intYear + "-01-01");
            AddEmployee(6211, "Employee 6211", intYear + "-01-01");
            Db.eTime_ExecuteNonQuery("INSERT INTO LeaveTypes (LeaveTypeId, LeaveTypeCode, LeaveTypeName, FullLeaveName, RecordStatus, Gender, IsEarnedLeave, IsLossOfPay, YearlyLimit, AllotFrom, AllotmentType, LeaveTypeEffFrom, LastLeaveCreditedOn, IsAutoCredit_Leave) VALUES (6210, 'ML62', 'Monthly Leave', 'Monthly Leave', 1, 'All', 0, 0, 1, 'JoiningDate', 'Monthly', '2020-01-01', '" + intYear + "-01-01', 1)");
            // The auto-credit switch lives in the shared MasterSettings row, so it is set only
            // around the two calls and cleared in the finally block.
            Db.eTime_ExecuteNonQuery("update MasterSettings set IsAutoCreditLeave=1");
            try
            {
                // One employee after another, as the leave cycle and each imported employee run it: the second is
                // credited as the first.
                new EmployeeLeaveEntryDAL().CreditEmployeeLeaveBalance(6210, 6210, "");
                // The first argument stays 6210 in both calls and only the employee id changes;
                // the second employee must still get the same credit as the first.
                new EmployeeLeaveEntryDAL().CreditEmployeeLeaveBalance(6210, 6211, "");
            }
            finally
            {
                Db.eTime_ExecuteNonQuery("update MasterSettings set IsAutoCreditLeave=0");
            }
            foreach (int intEmployeeId in new[] { 6210, 6211 })
            {
                // Balance and history are checked for both employees alike, so a credit that only
                // reaches the first one fails here.
                Assert.Equal(DateTime.Now.Month, Db.eTime_ExecuteScalarDouble("select LeaveBalance from EmployeesLeavesBalance where EmployeeId=" + intEmployeeId + " and LeaveTypeId=6210 and LeaveYear=" + intYear));
                Assert.Equal(DateTime.Now.ToString("yyyy-MM-01") + "|" + intYear, Db.eTime_ExecuteScalarStr("select substr(AutoAllotedOn, 1, 10) || '|' || LeaveAutoAllotYear from EmpAutoLeaveAllotHistory where EmployeeId=" + intEmployeeId));
            }
        }

        /// <summary>
        /// With auto credit on, ImportEmployee must credit type 6212 to the new employee from its
        /// joining date, 1 January of the current year, through the current month. The result is a
        /// balance equal to the month's number and a history row dated the first of this month.
        /// </summary>
        [Fact]
        public void AnEmployeeImportedWhileLeaveIsCreditedAutomaticallyGetsTheCreditsSinceJoining()
        {
            int intYear = DateTime.Now.Year;
            Db.eTime_ExecuteNonQuery("INSERT INTO LeaveTypes (LeaveTypeId, LeaveTypeCode, LeaveTypeName, FullLeaveName, RecordStatus, Gender, IsEarnedLeave, IsLossOfPay, YearlyLimit, AllotFrom, AllotmentType, LeaveTypeEffFrom, LastLeaveCreditedOn, IsAutoCredit_Leave) VALUES (6212, 'IL62', 'Import Leave', 'Import Leave', 1, 'All', 0, 0, 1, 'JoiningDate', 'Monthly', '2020-01-01', '" + intYear + "-01-01', 1)");
            // The import row gives masters by name ("Default", "None") rather than by id, and
            // dates as yyyy-MM-dd strings.
            var ht = new Hashtable
            {
                { "EmployeeCode", "E6212" }, { "EmployeeName", "Employee 6212" }, { "EmployeeCodeInDevice", "6212" }, { "Company", "Default" },
                { "Department", "Default" }, { "Location", "None" }, { "Designation", "None" }, { "Grade", "None" }, { "Team", "None" },
                { "Category", "Default" }, { "EmployementType", "None" }, { "Gender", "Male" }, { "DOJ", intYear + "-01-01" },
                { "DOC", intYear + "-01-01" }, { "DOB", "1990-01-01" }, { "CardNumber", "" }, { "UIDNo", "" }, { "PANNo", "" }, { "VoterIdNo", "" },
                { "Status", "Working" }, { "DOR", "3000-01-01" }, { "HolidayGroupCode", "" }, { "ShiftGroupCode", "" }, { "ReportingManagerList", "" },
                { "LastModifiedBy", "admin" }, { "LastUpdatedOn", intYear + "-01-01 10:00:00" }
            };
            Db.eTime_ExecuteNonQuery("update MasterSettings set IsAutoCreditLeave=1");
            try
            {
                // ImportEmployee returns "" when the row is stored.
                Assert.Equal("", new EmployeeDAL().ImportEmployee(ht, ""));
            }
            finally
            {
                Db.eTime_ExecuteNonQuery("update MasterSettings set IsAutoCreditLeave=0");
            }
            // The import assigns the new id, so the id is looked up by the code E6212.
            int intEmployeeId = Db.eTime_ExecuteScalarInt("select EmployeeId from Employees where EmployeeCode='E6212'");
            Assert.Equal(DateTime.Now.Month, Db.eTime_ExecuteScalarDouble("select LeaveBalance from EmployeesLeavesBalance where EmployeeId=" + intEmployeeId + " and LeaveTypeId=6212 and LeaveYear=" + intYear));
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-01"), Db.eTime_ExecuteScalarStr("select substr(AutoAllotedOn, 1, 10) from EmpAutoLeaveAllotHistory where LeaveTypeId=6212 and EmployeeId=" + intEmployeeId));
        }

        /// <summary>
        /// The five cases share one set-up: a balance of 5 and a leave of 1-5 June cut to 1-3 June,
        /// so 3 days are kept and 2 are cut off. Case 7601: 5 + 2 = 7. Case 7602: 5 - 3 = 2. Case
        /// 7603: 5 + 5 = 10. Rows 7604 and 7605 run the multi-approval check and expect the same
        /// balances as 7601 and 7602. Each case has its own employee id, so their balance rows
        /// never meet.
        /// </summary>
        [Theory]
        [InlineData(7601, 1, 1, false, 7)]     // approved and cut short: the days cut off come back
        [InlineData(7602, 0, 1, false, 2)]     // approved by the new one: only the days it keeps are charged
        [InlineData(7603, 1, 0, false, 10)]    // approval taken away: all its days come back
        [InlineData(7604, 1, 1, true, 7)]
        [InlineData(7605, 0, 1, true, 2)]
        public void ALeaveCutShortByANewOneKeepsTheBalanceOfTheDaysItKeeps(int intEmployeeId, int intWasApproved, int intIsApproved, bool blnMultiApproval, double dblBalance)
        {
            // 5 left of 2036 and a leave of 1-5 June; the new leave of 4-8 June cuts it to 1-3 June
            Db.eTime_ExecuteNonQuery("INSERT INTO EmployeesLeavesBalance (EmployeeId, LeaveTypeId, LeaveBalance, LeaveYear) VALUES (" + intEmployeeId + ", 6201, 5, 2036)");
            // The earlier leave of 5 days, stored as approved or not according to intWasApproved.
            Db.eTime_ExecuteNonQuery("INSERT INTO EmployeeLeaveEntries (EmployeeId, LeaveTypeId, LeaveDate, ToDate, LeaveDuration, LeaveStatus, IsApproved) VALUES (" + intEmployeeId + ", 6201, '2036-06-01', '2036-06-05', 5, '1', " + intWasApproved + ")");
            // The new request for 4-8 June. Its IsApproved decides, together with the earlier
            // leave's state, whether the kept days are charged or days are given back.
            var objEntry = new EmployeeLeaveEntry { EmployeeId = intEmployeeId, EmployeeLeaveEntryId = 0, LeaveTypeId = 6201, LeaveStatus = "1", LeaveDate = "2036-06-04", ToDate = "2036-06-08", IsApproved = intIsApproved };
            if (blnMultiApproval) new EmployeeLeaveEntryDAL().CheckEmployeeLeaveEntryMultiAproval(objEntry);
            else new EmployeeLeaveEntryDAL().CheckEmployeeLeaveEntry(objEntry);
            // Only the 2036 balance row is read, the year that the leave and the seeded balance
            // share.
            Assert.Equal(dblBalance, Db.eTime_ExecuteScalarDouble("select LeaveBalance from EmployeesLeavesBalance where EmployeeId=" + intEmployeeId + " and LeaveTypeId=6201 and LeaveYear=2036"));
        }

        /// <summary>
        /// A one-day leave on 31 December counts 1 for its year in both the entry count and the
        /// applied count, so the year's last day lies inside the range. A leave from 30 December to
        /// 2 January counts 2 in the financial-year count for the first year, namely its 30 and 31
        /// December days.
        /// </summary>
        [Fact]
        public void LeaveCountsOfAYearTakeItsLastDayAndALeaveRunningIntoTheNextYear()
        {
            Db.eTime_ExecuteNonQuery("INSERT INTO EmployeeLeaveEntries (EmployeeId, LeaveTypeId, LeaveDate, ToDate, LeaveDuration, LeaveStatus, IsApproved) VALUES (7610, 6201, '2036-12-31', '2036-12-31', 1, '1', 1)");
            Db.eTime_ExecuteNonQuery("INSERT INTO EmployeeLeaveEntries (EmployeeId, LeaveTypeId, LeaveDate, ToDate, LeaveDuration, LeaveStatus, IsApproved) VALUES (7611, 6201, '2035-12-30', '2036-01-02', 4, '1', 1)");
            var objLeaveDAL = new EmployeeLeaveEntryDAL();
            Assert.Equal(1, objLeaveDAL.GetEmployeeLeaveEntryCountByYear("7610", "6201", "2036"));
            Assert.Equal(1, objLeaveDAL.GetEmployeeAppliedLeaveCountByYear("7610", "6201", "2036"));
            Assert.Equal(2, objLeaveDAL.GetEmployeeLeaveEntryCountByFinancialYear("7611", "6201", "2035"));
        }

        /// <summary>
        /// An approved leave of 6-8 July is checked day by day from 5 to 9 July. Only the three
        /// days of the leave, first and last included, must be found.
        /// </summary>
        [Fact]
        public void ADayInsideAnApprovedLeaveOfSeveralDaysIsFoundByTheDuplicateCheck()
        {
            Db.eTime_ExecuteNonQuery("INSERT INTO EmployeeLeaveEntries (EmployeeId, LeaveTypeId, LeaveDate, ToDate, LeaveDuration, LeaveStatus, IsApproved) VALUES (7612, 6201, '2036-07-06', '2036-07-08', 3, '1', 1)");
            var objLeaveDAL = new EmployeeLeaveEntryDAL();
            Assert.Equal(new[] { false, true, true, true, false }, new[] { "2036-07-05", "2036-07-06", "2036-07-07", "2036-07-08", "2036-07-09" }.Select(d => objLeaveDAL.IsEmployeeLeaveExistsBetweenDate("7612", d)).ToArray());
        }

        /// <summary>
        /// The month table AttendanceLogs_10_2037 is created here with only EmployeeId,
        /// AttendanceDate and Remarks, and three days carry remarks. Deleting the one-day leave on
        /// 2 October must leave " " on that day and keep the remarks of 1 and 3 October.
        /// </summary>
        [Fact]
        public void DeletingALeaveClearsTheRemarksOfItsDaysOnly()
        {
            Db.eTime_ExecuteNonQuery("CREATE TABLE AttendanceLogs_10_2037 (EmployeeId int, AttendanceDate datetime, Remarks nvarchar(255))");
            foreach (string strDay in new[] { "01", "02", "03" }) Db.eTime_ExecuteNonQuery("INSERT INTO AttendanceLogs_10_2037 (EmployeeId, AttendanceDate, Remarks) VALUES (7613, '2037-10-" + strDay + "', 'Day " + strDay + "')");
            Db.eTime_ExecuteNonQuery("INSERT INTO EmployeeLeaveEntries (EmployeeId, LeaveTypeId, LeaveDate, ToDate, LeaveDuration, LeaveStatus, IsApproved) VALUES (7613, 6201, '2037-10-02', '2037-10-02', 1, '1', 0)");
            // The leave to delete is found by employee 7613, which has only this entry.
            new EmployeeLeaveEntryDAL().DeleteEmployeeLeaveEntry(Db.eTime_ExecuteScalarInt("select EmployeeLeaveEntryId from EmployeeLeaveEntries where EmployeeId=7613"), false, false);
            // group_concat over a subquery ordered by date gives the remarks in day order,
            // separated by "|".
            Assert.Equal("Day 01| |Day 03", Db.eTime_ExecuteScalarStr("select group_concat(Remarks, '|') from (select Remarks from AttendanceLogs_10_2037 where EmployeeId=7613 order by AttendanceDate)"));
        }

        /// <summary>
        /// The last credit is dated 30 November of last year, with LeaveAutoAllotYear set to the
        /// current year. LeaveCreditDay 31 is set together with the auto-credit switch, and both
        /// are reset in the finally block.
        /// </summary>
        [Fact]
        public void AMonthlyCreditIsMadeWhenTheCreditDayIsPastTheEndOfTheLastCreditsMonth()
        {
            // Credit day 31; the last credit was in November, which has 30 days: the next ones fall due from the 30th of December
            int intYear = DateTime.Now.Year;
            AddEmployee(7614, "Employee 7614");
            Db.eTime_ExecuteNonQuery("INSERT INTO LeaveTypes (LeaveTypeId, LeaveTypeCode, LeaveTypeName, FullLeaveName, RecordStatus, Gender, IsEarnedLeave, IsLossOfPay, YearlyLimit, AllotFrom, AllotmentType, LeaveTypeEffFrom, LastLeaveCreditedOn, IsAutoCredit_Leave) VALUES (7614, 'ML76', 'Monthly Leave', 'Monthly Leave', 1, 'All', 0, 0, 1, 'JoiningDate', 'Monthly', '2020-01-01', '" + (intYear - 1) + "-11-30', 1)");
            Db.eTime_ExecuteNonQuery("INSERT INTO EmpAutoLeaveAllotHistory (EmployeeId, LeaveTypeId, AutoAllotedOn, LeaveAutoAllotYear) VALUES (7614, 7614, '" + (intYear - 1) + "-11-30', " + intYear + ")");
            Db.eTime_ExecuteNonQuery("update MasterSettings set IsAutoCreditLeave=1, LeaveCreditDay=31");
            try
            {
                new EmployeeLeaveEntryDAL().CreditEmployeeLeaveBalance(7614, 7614, "");
            }
            finally
            {
                Db.eTime_ExecuteNonQuery("update MasterSettings set IsAutoCreditLeave=0, LeaveCreditDay=0");
            }
            int intDue = 0;
            // Counts the due dates by stepping a month at a time from 30 December of last year up
            // to today. AddMonths clamps to the month's end, and the clamped day carries on, so
            // the steps run 30 Dec, 30 Jan, 28 or 29 Feb, then that day in later months. On 29
            // March of a non-leap year that gives 30 Dec, 30 Jan, 28 Feb and 28 Mar, so the
            // expected balance is 4.
            for (DateTime dtDue = new DateTime(intYear - 1, 12, 30); dtDue <= DateTime.Now.Date; dtDue = dtDue.AddMonths(1)) intDue++;
            Assert.Equal(intDue, Db.eTime_ExecuteScalarDouble("select LeaveBalance from EmployeesLeavesBalance where EmployeeId=7614 and LeaveTypeId=7614 and LeaveYear=" + intYear));
        }

        /// <summary>
        /// The upload for employee 7615 carries apostrophes in ApprovedBy and LeaveSubCategory.
        /// Uploading the same day twice must leave one row holding the second remark, with both
        /// texts unchanged.
        /// </summary>
        [Fact]
        public void AnUploadedLeaveWithAnApostropheInItsApproverAndSubcategoryIsSavedAsTyped()
        {
            var objEntry = new EmployeeLeaveEntry { EmployeeIds = new ArrayList { "7615" }, LeaveTypeId = 6201, LeaveStatus = "1", LeaveDate = "2036-09-01", ToDate = "2036-09-01", IsApproved = 1, ApprovedBy = "O'Brien", Remarks = "Sick", LastModifiedBy = "admin", Reason = "", ApplicableSession = "All", LastModifiedDate = "2036-09-01 10:00", LeaveApplicationStatus = "Approved", LeaveSubCategory = "Doctor's note" };
            var objLeaveDAL = new EmployeeLeaveEntryDAL();
            objLeaveDAL.AssignEmployeeLeaveEntryUploadOnly(objEntry, "");
            // A second upload of the same day takes the place of the first.
            objEntry.Remarks = "Sick again";
            Assert.Contains("Success", objLeaveDAL.AssignEmployeeLeaveEntryUploadOnly(objEntry, ""));
            // group_concat over every row of 7615 would show two ";"-separated parts if the first
            // upload had been kept.
            Assert.Equal("O'Brien|Doctor's note|Sick again", Db.eTime_ExecuteScalarStr("select group_concat(ApprovedBy || '|' || LeaveSubCategory || '|' || Remarks, ';') from EmployeeLeaveEntries where EmployeeId=7615"));
        }

        /// <summary>
        /// Employee 7616 has no balance row. Migrating a one-day leave of type 7616 (yearly limit
        /// 12, negative balance not allowed) must store the entry and create that year's balance as
        /// 12 - 1 = 11. The result message names the employee by its code and ends with a new line.
        /// </summary>
        [Fact]
        public void AMigratedLeaveOfAnEmployeeWithNoBalanceForItsYearIsAssignedFromTheYearlyLimit()
        {
            Db.eTime_ExecuteNonQuery("INSERT INTO LeaveTypes (LeaveTypeId, LeaveTypeCode, LeaveTypeName, FullLeaveName, RecordStatus, Gender, IsEarnedLeave, IsLossOfPay, IsAllowNegativeBalance, YearlyLimit) VALUES (7616, 'CL76', 'Casual Leave', 'Casual Leave', 1, 'All', 0, 0, 0, 12)");
            var objEntry = new EmployeeLeaveEntry { EmployeeIds = new ArrayList { "7616" }, EmployeeCodes = new ArrayList { "E7616" }, LeaveTypeId = 7616, LeaveStatus = "1", LeaveDuration = 1, LeaveDate = "2036-10-06", ToDate = "2036-10-06", IsApproved = 1, ApprovedBy = "admin", Remarks = "Migrated", LastModifiedBy = "admin", ApplicableSession = "All" };
            Assert.Equal("Leave Assigned Successfully for Employee-E7616" + Environment.NewLine, new EmployeeLeaveEntryDAL().AssignEmployeeLeaveEntryForMigration(objEntry, ""));
            Assert.Equal(1, Db.eTime_ExecuteScalarInt("select count(*) from EmployeeLeaveEntries where EmployeeId=7616 and LeaveTypeId=7616"));
            Assert.Equal(11, Db.eTime_ExecuteScalarDouble("select LeaveBalance from EmployeesLeavesBalance where EmployeeId=7616 and LeaveTypeId=7616 and LeaveYear=2036"));
        }

        /// <summary>
        /// Employee 7617 has a credit history of 4 days of earned leave type 7617 for the year but
        /// no balance row. UpdateEarnedLeave, given the employee code and the year, must create the
        /// balance at 4.
        /// </summary>
        [Fact]
        public void TheEarnedLeaveUpdateCreatesTheBalanceOfAnEmployeeWhoHasNoneForTheYear()
        {
            AddEmployee(7617, "Employee 7617");
            Db.eTime_ExecuteNonQuery("INSERT INTO LeaveTypes (LeaveTypeId, LeaveTypeCode, LeaveTypeName, FullLeaveName, RecordStatus, Gender, IsEarnedLeave, IsLossOfPay) VALUES (7617, 'EL76', 'Earned Leave', 'Earned Leave', 1, 'All', 1, 0)");
            Db.eTime_ExecuteNonQuery("INSERT INTO EmployeeLeaveCreditHistory (EmployeeId, LeaveTypeId, CreditedDate, CreditedCycle, Credited, LeaveAllotYear) VALUES (7617, 7617, '2036-03-01', '2036-03-01', 4, 2036)");
            new EmployeeLeaveEntryDAL().UpdateEarnedLeave("E7617", "2036");
            Assert.Equal(4, Db.eTime_ExecuteScalarDouble("select LeaveBalance from EmployeesLeavesBalance where EmployeeId=7617 and LeaveTypeId=7617 and LeaveYear=2036"));
        }
    }
}
