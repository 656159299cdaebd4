/*
 * Drives the report and export data access against the shared test database, building rows the way
 * each page does and asserting on the strings or rows that come back. Master rows with fixed ids
 * are seeded once through TestDatabase.EnsureMasters, and each test then adds its own employees
 * and punches through the static helpers AddEmployee and Punch. AddEmployee skips ids already
 * present, so tests can be rerun against the same database. The parallel-export tests point
 * ParallelDatabaseExportDetails at a SQLite file under testdata and restore the settings in a
 * finally block, so an assertion failure does not leave export switched on for other tests. Two
 * tests go through WebFormsSite and post the report page's form instead of calling the data access
 * directly.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using ralroNor.Data_Access_Layler;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The report and export pages through the data access calls they make, building their rows as the pages do:
    /// the parallel export of punches (ManualParallelDataLogs), the employee CSV (exportemployeedetails), the employee
    /// details report and its Excel, the canteen work-code count (WorkCodeReportCount) and the monthly attendance
    /// report after its recalculation (MonthlyAttendanceReport). Employees 9601.., terminals 961 and 962, June 2030.
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// The seeded masters use fixed ids (961, 962) so that tests can name them directly in
        /// filters and expected values.
        /// </summary>
        public ReportTests()
        {
            TestDatabase.EnsureMasters(typeof(ReportTests), () =>
            {
                // Shift 961 runs 09:00 to 18:00 with no breaks, so ShiftDuration is 540 minutes (9
                // × 60). Its code R9 is the ShiftCode the monthly report test expects on each day.
                Execute("INSERT INTO Shifts (ShiftId, ShiftName, ShiftCode, BeginTime, EndTime, Break1, Break2, ShiftDuration, IsGraceTimeApplicable, GraceTime, IsPunchBeginDuration, PunchBeginDuration, IsPunchEndDuration, PunchEndDuration, RecordStatus, ShiftScheduleType, Break1BeginTime, Break1EndTime, Break2BeginTime, Break2EndTime, HalfDayStartFrom, FlexiShiftNextDayEndTime) VALUES (961, 'Report day', 'R9', '09:00', '18:00', 0, 0, 540, 1, '10', 1, 120, 0, 0, 1, 'Static', '00:00', '00:00', '00:00', '00:00', '00:00', '00:00')");
                // Every employee from AddEmployee is placed in category 961. Its short name C961
                // is the category the CSV export expects, and its Sunday weekly off gives the
                // Excel test's six working days and Sunday rest day. Overtime is counted from out
                // punch minus shift end: 19:00 − 18:00 gives the 60 minutes expected on the 18th.
                Execute("INSERT INTO Categories (CategoryId, CategorySName, CategoryName, RecordStatus, ShiftId, OTFormula, IsConsiderLateGoingPunch, IsWeeklyOff1, WeeklyOff1Day, IsUseHHmmss, IsCheckMissPunchForAll, IsConMissPunchInPrAb, IsMarkWOAHOAforLDur) VALUES (961, 'C961', 'Report tests', 1, 961, 'Out Punch - Shift End Time', 1, 1, 'Sunday', 1, 1, 1, 1)");
                // The names Engineer and Grade Two are the values the employee CSV expects once an
                // employee's Designation and Grade are set to 961.
                Execute("INSERT INTO Designations (DesignationId, DesignationCode, DesignationsName, RecordStatus) VALUES (961, 'ENG', 'Engineer', 1)");
                Execute("INSERT INTO Grade (GradeId, GradeCode, GradeName, RecordStatus) VALUES (961, 'G2', 'Grade Two', 1)");
                // Attendance terminal 961. The doubled backslash in the C# literal puts a single
                // backslash into the SQL value.
                Execute("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceDirection, DeviceType) VALUES (961, 'Gate 961', 'G961', 'SN961', 'Alternate In\\Out Device', 'Attendance')");
                Execute("INSERT INTO DeviceGroups (DeviceGroupId, DeviceGroupName) VALUES (962, 'Canteen Block')");
                // Terminal 962 is the only one of type Canteen, and it sits in group 962. The
                // canteen test expects GetCanteenDeviceIds to include 962 and not 961.
                Execute("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceDirection, DeviceType, DeviceGroupId) VALUES (962, 'Canteen 962', 'C962', 'SN962', 'In Device', 'Canteen', 962)");
                // The menu work codes '1' (Breakfast) and '2' (Lunch) match the work codes that
                // the canteen test passes to Punch, and the count is matched on them.
                Execute("INSERT INTO CanteenMenu (CanteenMenuId, CanteenMenuCode, CanteenMenuName, WorkCode, EmpContri, EmprContri) VALUES (961, 'BF', 'Breakfast', '1', 10, 20)");
                Execute("INSERT INTO CanteenMenu (CanteenMenuId, CanteenMenuCode, CanteenMenuName, WorkCode, EmpContri, EmprContri) VALUES (962, 'LU', 'Lunch', '2', 25, 50)");
                // Each timing links to a menu. The canteen test reads CanteenMenuName and WorkCode
                // through these timing rows.
                Execute("INSERT INTO CanteenTimings (CanteenTimingName, CanteenTimingShortName, BeginTime, EndTime, CanteenMenuId) VALUES ('Breakfast', 'BF', '07:30', '10:00', 961)");
                Execute("INSERT INTO CanteenTimings (CanteenTimingName, CanteenTimingShortName, BeginTime, EndTime, CanteenMenuId) VALUES ('Lunch', 'LU', '12:30', '14:30', 962)");
            });
        }

        [Fact]
        public void TheManualParallelExportCopiesEachPunchBetweenTheDatesOnceIntoTheCustomerTable()
        {
            AddEmployee(9601);
            // The punch on 2030-06-11 lies after the export's end date, so only the two punches of
            // the 10th should be copied.
            Punch(9601, 961, "0", "2030-06-10 09:05:00", "2030-06-10 18:02:00", "2030-06-11 09:00:00");
            string strFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata");
            // Recreating the table empties it, so the rows asserted at the end come from this run
            // alone. DatabaseServer names this folder and DatabaseName names this file.
            TestDatabase.Sqlite(Path.Combine(strFolder, "CustomerPunches.db"), "DROP TABLE IF EXISTS Punches; CREATE TABLE Punches (EmpCode varchar(20), LogDate varchar(30), LogTime varchar(10), DeviceId varchar(10), DownloadDate varchar(30));");
            // Codes are padded to 8 characters with '0': E9601 has 5, so three zeros give
            // 000E9601. Code, date and time are each flagged unique, and together they form the
            // duplicate check.
            Execute("UPDATE ParallelDatabaseExportDetails SET IsParallelDatabaseExport=1, DatabaseType='SQL Server', Authentication='SQL Server Authentication', DatabaseServer='" + strFolder + "', DatabaseName='CustomerPunches', UserName='sa', DatabasePassword='unused', TableNameMappedField='Punches', EmployeeCodeMappedField='EmpCode', EmployeeCodeLength='8', IsEmployeeCodePrefix=1, EmployeeCodePrefixText='0', LogDateMappedField='LogDate', LogTimeMappedField='LogTime', DeviceIdMappedField='DeviceId', DownloadDateMappedField='DownloadDate', IsEmpDeviceCodeUnique=1, IsLogDateUnique=1, IsLogTimeUnique=1");
            try
            {
                // Twice, as a user clicking again: the duplicate check keeps one row per punch.
                ExportAsThePageDoes("2030-06-01", "2030-06-10");
                // A second identical export must add nothing. Without the unique flags, the table
                // would end up with four rows.
                ExportAsThePageDoes("2030-06-01", "2030-06-10");
            }
            finally
            {
                // This restores export to off even if an export threw, because other tests share
                // the settings row.
                Execute("UPDATE ParallelDatabaseExportDetails SET IsParallelDatabaseExport=0, DatabaseType='', TableNameMappedField=''");
            }
            // The export copies every punch in the range for any employee, so only this employee's
            // rows are read. They are ordered by time so the comparison is deterministic.
            string[] arrRows = TestDatabase.Sqlite(Path.Combine(strFolder, "CustomerPunches.db"), "SELECT EmpCode, LogDate, LogTime, DeviceId FROM Punches WHERE EmpCode LIKE '%E9601' ORDER BY LogTime;");
            // LogDate carries the date at midnight and LogTime the time of day, so each punch is
            // split across the two columns.
            Assert.Equal(new[] { "000E9601|2030-06-10 00:00:00|09:05:00|961", "000E9601|2030-06-10 00:00:00|18:02:00|961" }, arrRows);
        }

        [Fact]
        public void WithoutAUniqueColumnEveryPunchIsCopiedWithItsOwnSecondCodeAndIssueNumber()
        {
            // The July dates keep these punches out of the June ranges that the other export test
            // reads.
            AddEmployee(7801);
            Punch(7801, 961, "0", "2030-07-14 09:00:00", "2030-07-14 18:00:00");
            string strFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata");
            // This export writes to its own file, CustomerCards.db, so it does not mix with
            // CustomerPunches.db.
            TestDatabase.Sqlite(Path.Combine(strFolder, "CustomerCards.db"), "DROP TABLE IF EXISTS Punches; CREATE TABLE Punches (EmpCode varchar(20), Code2 varchar(20), LogTime varchar(10), IssueNo varchar(10));");
            // No unique column is set: the duplicate check has nothing to compare.
            Execute("UPDATE ParallelDatabaseExportDetails SET " + ServiceTests.Blank("ParallelDatabaseExportDetails") + ", IsParallelDatabaseExport=1, DatabaseType='SQL Server', Authentication='SQL Server Authentication', DatabaseServer='" + strFolder + "', DatabaseName='CustomerCards', UserName='sa', DatabasePassword='unused', TableNameMappedField='Punches', EmployeeCodeMappedField='EmpCode', EmployeeCodeLength='8', IsEmployeeCodePrefix=1, EmployeeCodePrefixText='0', EmpCodeFieldName='Code2', EmpCodePrefixLength='7', IsEmpCodePrefixText=1, EmpCodePrefixText='X', LogTimeMappedField='LogTime', RFIDIssueNoMappedField='IssueNo'");
            // Blank clears every column first, so no unique flag is left over from the other
            // export test. The second code field is padded to 7 characters with 'X': E7801 has 5
            // characters, so two Xs give XXE7801.
            try
            {
                // The from and to dates are the same day; the helper widens the range to
                // 00:00–23:59.
                ExportAsThePageDoes("2030-07-14", "2030-07-14");
            }
            finally
            {
                // This blanks the whole settings row again rather than only the export flag.
                Execute("UPDATE ParallelDatabaseExportDetails SET " + ServiceTests.Blank("ParallelDatabaseExportDetails"));
            }
            string[] arrRows = TestDatabase.Sqlite(Path.Combine(strFolder, "CustomerCards.db"), "SELECT EmpCode, Code2, LogTime, IssueNo FROM Punches ORDER BY LogTime;");
            // Both punches get the same issue number, 1.
            Assert.Equal(new[] { "000E7801|XXE7801|09:00:00|1", "000E7801|XXE7801|18:00:00|1" }, arrRows);
        }

        [Fact]
        public void TheEmployeeExportWritesOneCsvLineWithTheMasterNames()
        {
            AddEmployee(9602);
            // AddEmployee sets Designation and Grade to 1. Pointing them at 961 lets the export's
            // master names be checked against known values.
            Execute("UPDATE Employees SET Designation=961, Grade=961, Gender='Female', PANNo='ABCDE1234F' WHERE EmployeeId=9602");

            string strCsv = new EmployeeDAL().ExportEmployeeDetails();

            // Splitting on both CR and LF with RemoveEmptyEntries drops the empty entry that a
            // CRLF line ending would otherwise leave.
            string[] arrLines = strCsv.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.StartsWith("EmployeeCode,EmployeeName,DeviceCode,Company,Department,Location,Designation,Grade,Team,Category", arrLines[0]);
            // Single fails if the employee appears on no line or on more than one.
            string[] arrFields = arrLines.Single(l => l.StartsWith("E9602,")).Split(',');
            // Company and department id 1 are both expected to export as "Default". The Location
            // column at index 5 is not checked.
            Assert.Equal(new[] { "E9602", "Employee 9602", "9602", "Default", "Default" }, arrFields.Take(5));
            Assert.Equal("Engineer", arrFields[6]);
            Assert.Equal("Grade Two", arrFields[7]);
            Assert.Equal("C961", arrFields[9]);
            Assert.Equal("Female", arrFields[11]);
            // Column 12 is the joining date that AddEmployee gives every employee.
            Assert.Equal("2020-01-01", arrFields[12]);
            // Column 17 holds PANNo. The columns between 12 and 17 are not asserted.
            Assert.Equal("ABCDE1234F", arrFields[17]);
        }

        [Fact]
        public void TheEmployeeExportsKeepAnEmployeeWithoutDesignationAndANameWithACommaInTheirColumns()
        {
            AddEmployee(7406);
            // The name contains a comma, which would split into an extra CSV column if written as
            // is. A NULL designation must not shift the columns either.
            Execute("UPDATE Employees SET EmployeeName='Doe, Jane', Designation=NULL WHERE EmployeeId=7406");

            // The full export is expected to drop the comma from the name, giving "Doe Jane".
            Assert.Contains("E7406,Doe Jane,7406,", new EmployeeDAL().ExportEmployeeDetails());
            // The selected export takes the chosen detail columns plus a header string and returns
            // an object whose text is split below.
            string strExport = new EmployeeDAL().ExportEmployeeSelectedDetails(new System.Collections.Generic.List<string> { "Department", "Gender" }, "EmployeeCode,EmployeeName,Department,Gender", "0").ToString();
            // Here the comma becomes a semicolon instead. Gender is empty because AddEmployee
            // never sets it, yet it still occupies its own column.
            Assert.Equal(new[] { "E7406", "Doe; Jane", "Default", "" }, strExport.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Single(l => l.StartsWith("E7406,")).Split(','));
        }

        [Fact]
        public void TheEmployeeDetailsReportListsTheFilteredEmployeesAndItsExcelTheirLeaveBalance()
        {
            AddEmployee(9603);
            Execute("UPDATE Employees SET Designation=961, PassportNumber='P123' WHERE EmployeeId=9603");
            // Balances for two years are stored, so the lookup must pick 2030's 4.5 and not 2029's
            // 2.
            Execute("INSERT INTO EmployeesLeavesBalance (EmployeeId, LeaveTypeId, LeaveYear, LeaveBalance, Credited) VALUES (9603, 3, 2030, 4.5, 12)");
            Execute("INSERT INTO EmployeesLeavesBalance (EmployeeId, LeaveTypeId, LeaveYear, LeaveBalance, Credited) VALUES (9603, 3, 2029, 2, 12)");

            // Generate: the page's filter (code, not exact) and its sort.
            DataTable dtItems = new DataGridDAL().getDataGridRecords("Employees_Report", "( EmployeeCode like '%E9603%' and  EmployeeId>0)  order by EmployeeName", "", "", "");
            // Single fails if the code filter matched no employee or more than one.
            DataRow objRow = dtItems.Rows.Cast<DataRow>().Single();
            Assert.Equal("Employee 9603", objRow["EmployeeName"]);
            Assert.Equal("P123", objRow["PassportNumber"]);
            // The report row holds the designation id, and the name is looked up in the
            // designation table, as the page does.
            Assert.Equal("Engineer", new DesignationDAL().GetDesignations().Select("DesignationId=" + objRow["Designation"])[0]["DesignationsName"]);

            // Generate Excel: one column per leave type, the balance of the year.
            Assert.Equal("4.5", new EmployeeLeaveEntryDAL().getemployeeLeaveBalanceByLeaveTypeId("E9603", "3", "2030"));
        }

        [Fact]
        public void TheEmployeeDetailsReportPageShowsTheBloodGroupOfTheEmployeesOfTheChosenDesignation()
        {
            // EmployeeDetailsReport: "Filter Employee" with designation Surveyor chosen, then Generate
            if (new SettingsDAL().eTime_ExecuteScalarInt("select count(*) from Designations where DesignationId=4101") == 0)
                Execute("INSERT INTO Designations (DesignationId, DesignationCode, DesignationsName, RecordStatus) VALUES (4101, 'SRV', 'Surveyor', 1)");
            // The Surveyor designation 4101 is added only when missing, so a rerun does not insert
            // a duplicate key.
            AddEmployee(4101);
            Execute("UPDATE Employees SET Designation=4101, BloodGroup='AB-' WHERE EmployeeId=4101");

            var objSite = WebFormsSite.SignIn();
            // The page is fetched before the post, as a browser would load it before submitting.
            objSite.Get("Reports/EmployeeDetailsReport.aspx");
            // Only the designation is narrowed, to 4101. The other drop-downs are posted as 0,
            // with status Working and PDF format.
            objSite.Post("Reports/EmployeeDetailsReport.aspx", "chk_FilterEmployee", "on", "drp_Category", "0", "drp_Designation", "4101", "drp_Location", "0", "drp_EmploymentType", "0",
                "drp_Status", "Working", "rbtn_ReportFormat", "PDF", "btn_Generate", "Generate");
            // The generated report is read from the viewer page that follows Generate.
            string strReport = objSite.Get("Reports/ReportViewer.aspx");

            Assert.Contains("Employee 4101", strReport);
            Assert.Contains("AB-", strReport);
        }

        [Fact]
        public void TheEmployeeDetailsExcelGivesTheTimingsAndHoursOfTheEmployeesOwnShift()
        {
            // Employee 9610 works the report shift 961 (09:00-18:00, no break); Generate Excel for his code alone.
            AddEmployee(9610);
            // The assignment covers all of June 2030 and is approved.
            Execute("INSERT INTO EmployeeShift (EmployeeId, ShiftId, ShiftDate, ToDate, IsApproved) VALUES (9610, 961, '2030-06-01', '2030-06-30', 1)");

            var objSite = WebFormsSite.SignIn();
            objSite.Get("Reports/EmployeeDetailsReport.aspx");
            // The Excel button's response is the CSV text itself. The code is filtered exactly
            // (chk_IsExcat), so only E9610 should match.
            string strCsv = objSite.Post("Reports/EmployeeDetailsReport.aspx", "chk_FilterEmployee", "on", "txt_EmployeeCode", "E9610", "chk_IsExcat", "on", "drp_Category", "0", "drp_Designation", "0", "drp_Location", "0", "drp_EmploymentType", "0",
                "drp_Status", "Working", "btn_GenerateExcel", "Generate Excel");

            // Work timing from, to, break hours, total hours, working days a week (weekly off on Sunday), rest day
            Assert.Contains(",09,18,0,9,6,Sunday,", strCsv.Split('\n').Single(l => l.Contains("E9610")));
        }

        [Fact]
        public void TheCanteenReportCountsEachEmployeesMealsByTheMenusWorkCode()
        {
            AddEmployee(9604);
            AddEmployee(9605);
            // 9604 has one breakfast (work code 1) on the 11th and two lunches (work code 2) on
            // the 11th and 12th.
            Punch(9604, 962, "1", "2030-06-11 08:15:00");
            Punch(9604, 962, "2", "2030-06-11 13:05:00", "2030-06-12 13:10:00");
            Punch(9605, 962, "2", "2030-06-11 13:20:00");
            // This punch on attendance terminal 961 has to be left out by the canteen-device
            // filter; otherwise 9605 would gain a work-code-0 log.
            Punch(9605, 961, "0", "2030-06-11 09:00:00");

            // As CanteenDailyWorkWise: the canteen terminals' punches of the employees, counted per menu work code.
            string strCanteenDeviceIds = new DeviceDAL().GetCanteenDeviceIds();
            Assert.Contains("962", strCanteenDeviceIds.Split(','));
            Assert.DoesNotContain("961", strCanteenDeviceIds.Split(','));
            DataGridDAL objGridDAL = new DataGridDAL();
            // The filter takes both days in full, only the canteen terminals, and sorts by code
            // and date.
            DataTable dtLogs = objGridDAL.getDataGridRecords("DeviceLog", "Employees.EmployeeId in(9604,9605) and LogDate between #2030-06-11 00:00# and #2030-06-12 23:59#  and Devices.DeviceId in (" + strCanteenDeviceIds + ") order by StringCode,NumericCode,LogDate", "2030-06-11", "2030-06-12", "");
            DataTable dtTimings = objGridDAL.getDataGridRecords("CanteenTiming", "CanteenMenu.CanteenMenuId in (961,962)", "", "", "");
            // Each employee is paired with each timing, and the employee's logs carrying that
            // timing's work code are counted. Indexing [0] and CopyToDataTable both need at least
            // one canteen log per employee, and 9604 and 9605 each have one.
            var lstCounts = (from string strEmployeeId in new[] { "9604", "9605" }
                             from DataRow drTiming in dtTimings.Rows
                             let arrEmployeeLogs = dtLogs.Select("EmployeeId=" + strEmployeeId)
                             select arrEmployeeLogs[0]["EmployeeCode"] + " " + drTiming["CanteenMenuName"] + " " + arrEmployeeLogs.CopyToDataTable().Select("WorkCode='" + drTiming["WorkCode"] + "'").Length).ToList();
            // 9605 has no breakfast, so that count is 0. Their attendance punch does not appear.
            Assert.Equal(new[] { "E9604 Breakfast 1", "E9604 Lunch 2", "E9605 Breakfast 0", "E9605 Lunch 1" }, lstCounts);
        }

        [Fact]
        public void TheMonthlyReportRecalculatesTheRangeAndReadsOneRowADayPerEmployee()
        {
            AddEmployee(9606);
            // On the 17th the in punch is 20 minutes after 09:00. On the 18th the out punch is one
            // hour after 18:00.
            Punch(9606, 961, "0", "2030-06-17 09:20:00", "2030-06-17 18:00:00", "2030-06-18 08:50:00", "2030-06-18 19:00:00");

            // "Recalculate attendance" as the page runs it: one calculation for the range, then each employee.
            var objCalculateAttendance = new CalculateAttendance("2030-06-17 00:00", "2030-06-18 23:59", "1", "9606", "9606");
            objCalculateAttendance.CalculateEmployeeAttendance("2030-06-17 00:00", "2030-06-18 23:59", "9606", false);

            // The page's filter for a range read through the data grid (other database types, ranges across months).
            DataTable dtAttendance = new DataGridDAL().getDataGridRecords("AttendanceLogs", "Employees.EmployeeId in(9606) and AttendanceDate between '2030-06-17# and #2030-06-18'", "2030-06-17", "2030-06-18", "");
            // Rows are ordered by date because the grid's row order is not relied on. Each day is
            // reduced to a single comparable line.
            var lstDays = dtAttendance.Rows.Cast<DataRow>().OrderBy(r => Convert.ToDateTime(r["AttendanceDate"]))
                .Select(r => Convert.ToDateTime(r["AttendanceDate"]).ToString("dd") + " " + r["StatusCode"] + " " + r["InTime"] + "-" + r["OutTime"] + " late " + r["LateBy"] + " OT " + r["OverTime"] + " " + r["ShiftCode"]).ToList();
            // The 17th shows late 20 even though the shift has a 10-minute grace, and the 18th
            // shows 60 minutes of overtime.
            Assert.Equal(new[] { "17 P 09:20:00-18:00:00 late 20 OT 0 R9", "18 P 09:00:00-19:00:00 late 0 OT 60 R9" }, lstDays);
        }

        /// <summary>btn_ExportToDB_Click: every punch between the two dates, one insert each.</summary>
        static void ExportAsThePageDoes(string strFromDate, string strToDate)
        {
            // The range covers whole days, from 00:00 of the from date to 23:59 of the to date.
            DataTable dt = new DataGridDAL().getDataGridRecordsWithMaxRecords("DeviceLog", "LogDate between #" + strFromDate + " 00:00# and #" + strToDate + " 23:59#", 0, strFromDate, strToDate, "");
            SettingsDAL objSettingsDAL = new SettingsDAL();
            // The export settings are read once, and the same object goes to every insert.
            var objParallelDatabaseExport = objSettingsDAL.GetParallelDatabaseExportDetails();
            foreach (DataRow dr in dt.Rows)
            {
                // Dates are formatted as yyyy-MM-dd HH:mm:ss. The DeviceId value is passed in two
                // argument positions.
                objSettingsDAL.InsertParallelDatabaseLogs(objParallelDatabaseExport, dr["EmployeeCode"].ToString(), Convert.ToDateTime(dr["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss"), Convert.ToDateTime(dr["DownloadDate"]).ToString("yyyy-MM-dd HH:mm:ss"), dr["AttDirection"].ToString(), dr["WorkCode"].ToString(), dr["DeviceId"].ToString(), dr["DeviceSName"].ToString(), dr["SerialNumber"].ToString(), dr["DeviceId"].ToString(), dr["Temperature"].ToString());
            }
        }

        static void Execute(string strSQL)
        {
            // Each statement uses a new SettingsDAL.
            new SettingsDAL().eTime_ExecuteNonQuery(strSQL);
        }

        static void AddEmployee(int intEmployeeId)
        {
            // An existing employee is left as it is, so tests can rerun or share ids. Any later
            // UPDATE a test makes stays in place.
            if (new SettingsDAL().eTime_ExecuteScalarInt("select count(*) from Employees where EmployeeId=" + intEmployeeId) > 0) return;
            // The code is E plus the id (9602 gives E9602), and the device code is the bare id.
            // The category is 961, and the company, department and remaining masters are id 1.
            Execute("INSERT INTO Employees (EmployeeId, EmployeeCode, EmployeeName, EmployeeCodeInDevice, CompanyId, DepartmentId, CategoryId, HolidayGroup, RecordStatus, DOJ, DOR, DOB, DOC, Status, ShiftType, Location, Designation, Grade, Team, EmployementType) VALUES ("
                + intEmployeeId + ", 'E" + intEmployeeId + "', 'Employee " + intEmployeeId + "', '" + intEmployeeId + "', 1, 1, 961, 0, 1, '2020-01-01', '3000-01-01', '1990-01-01', '2020-07-01', 'Working', 'Single Shift in a Day', 1, 1, 1, 1, 1)");
        }

        /// <summary>Each punch as the service stores a downloaded one, with the terminal's work code.</summary>
        static void Punch(int intEmployeeId, int intDeviceId, string strWorkCode, params string[] arrLogDates)
        {
            // Every punch gets the same download date; only the log date varies.
            foreach (string strLogDate in arrLogDates)
                TestDatabase.AddDeviceLog(intDeviceId, "2030-06-20 10:00:00", intEmployeeId.ToString(), strLogDate, strWorkCode);
        }

        /// <summary>Form 21 for 2056 with the single attendance table: a woman's two worked days in March (8 and 9 hours) and a
        /// day's leave in July count once each, and her day in December 2055 not at all.</summary>
        [Fact]
        public void TheAnnualForm21FromTheSingleAttendanceTableCountsTheDaysOfTheYearOnce()
        {
            AddEmployee(9607);
            Execute("UPDATE Employees SET Gender='Female' WHERE EmployeeId=9607");
            // March 2 has 480 minutes (8 hours), March 3 has 540 (9 hours), and July 6 is a leave
            // day. The 2055-12-28 row falls in the previous year. Every row is inserted with
            // Present = 1.
            foreach (string strDay in new[] { "'2055-12-28', 600, 0, 0", "'2056-03-02', 480, 0, 0", "'2056-03-03', 540, 0, 0", "'2056-07-06', 0, 1, 1" })
                Execute("INSERT INTO AttendanceLogs (AttendanceDate, TotalDuration, IsOnLeave, LeaveStatus, EmployeeId, Duration, LateBy, EarlyBy, IsonSpecialOff, WeeklyOff, Holiday, PunchRecords, ShiftId, Present, Absent, DailyLateLOP, DailyEarlyLOP, Status, StatusCode, OverTime, OverTimeE, MissedOutPunch) VALUES ("
                    + strDay + ", 9607, 0, 0, 0, 0, 0, 0, '', 961, 1, 0, 0, 0, 'Present', 'P', 0, 0, 0)");

            // The report reads the single attendance table only while this flag is on. The finally
            // block restores it even if the report throws.
            Execute("UPDATE MasterSettings SET IsSingleAttTable = 1");
            Payroll.Form21DataTable dtForm21;
            try { dtForm21 = new TorroTec.DataAccessLayer.ReportControllerManagement().Form21Report("", 2056); }
            finally { Execute("UPDATE MasterSettings SET IsSingleAttTable = 0"); }

            // Single expects the year to come back as one summary row.
            var objRow = (Payroll.Form21Row)dtForm21.Rows.Cast<DataRow>().Single();
            // Three days, 8 + 9 = 17 hours and one day on leave are expected. The December 2055
            // row adds to none of them.
            Assert.Equal("3|17|1", objRow.TotalWomenDaysAttendance + "|" + objRow.TotalHoursWorkedWomen + "|" + objRow.TotalWorkersOnLeaveWomen);
        }

        /// <summary>The salary dashboard by heads for employee 9608 from April to May 2056: the employee's heads and additional
        /// earning of those months, not those of June or of employee 9609.</summary>
        [Fact]
        public void TheSalaryDashboardByHeadsHoldsTheChosenEmployeesMonthsOnly()
        {
            AddEmployee(9608);
            AddEmployee(9609);
            // The June row and employee 9609's row must be excluded by the employee filter and the
            // month range.
            foreach (string strRow in new[] { "9608, '2056-04-01', 5000", "9608, '2056-05-01', 5100", "9608, '2056-06-01', 5200", "9609, '2056-04-01', 7000" })
                Execute("INSERT INTO PRoll_EmployeeActualEarningSalaryHeads (EmployeeId, SalaryMonthYear, SalaryHeadAmount, SalaryHeadId) VALUES (" + strRow + ", 1)");
            foreach (string strRow in new[] { "9608, '2056-04-01', 500", "9608, '2056-06-01', 520", "9609, '2056-04-01', 700" })
                Execute("INSERT INTO PRoll_ActualEmployeeAdditionalEarning (EmployeeId, SalaryMonthYear, Amount, AdditionalEarningId) VALUES (" + strRow + ", 1)");

            // The range runs from April 1 to May 31, so the June month start of 2056-06-01 lies
            // outside it.
            DataSet dsDashboard = new TorroTec.DataAccessLayer.RepotManagement().SalaryDashBoard("9608", "2056-04-01", "2056-05-31", "SalaryHead");

            // Ordinal ordering makes the comparison independent of the order in which the query
            // returns rows.
            Assert.Equal(new[] { "9608|2056-04|5000", "9608|2056-05|5100" }, dsDashboard.Tables[0].Rows.Cast<DataRow>()
                .Select(r => r["EmployeeId"] + "|" + Convert.ToDateTime(r["SalaryMonthYear"]).ToString("yyyy-MM") + "|" + Convert.ToDecimal(r["SalaryHeadAmount"]).ToString("0.##")).OrderBy(s => s, StringComparer.Ordinal));
            // The second table holds April's additional earning of 500 alongside the heads. Under
            // ordinal order, "500" sorts before "5000".
            Assert.Equal(new[] { "9608|2056-04|500", "9608|2056-04|5000", "9608|2056-05|5100" }, dsDashboard.Tables[1].Rows.Cast<DataRow>()
                .Select(r => r["EmployeeId"] + "|" + Convert.ToDateTime(r["SalaryMonthYear"]).ToString("yyyy-MM") + "|" + Convert.ToDecimal(r["Amount"]).ToString("0.##")).OrderBy(s => s, StringComparer.Ordinal));
        }
    }
}
