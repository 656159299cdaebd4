/*
 * Drives library classes directly, each test through one entry point. Masters are saved as
 * Hashtables of columns, imports read files written beside the test binaries, and
 * PushDataCollector_Service timer handlers are called with null sender and arguments.
 * Worker-process jobs queue their mail as WeeklyMails rows. Rows are put in and results read back
 * through the static SettingsDAL, mostly with @p0-style parameters filled in order. Tests that
 * change shared settings rows either snapshot them and write them back in a finally block or reset
 * the switches they set. Jobs that run apart from the calling thread are awaited by polling their
 * running flags or the result table for a bounded time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using eTimeMate;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Library classes no screen of the repository reaches, run through their own entry methods: the master screens'
    /// add/validate/edit/delete, holiday import, moving punches into month tables, the scheduled mail jobs, the visitor
    /// card upload, the appraisal set-up, the multi-shift attendance and the stored procedures the SQL Server stand-in runs
    /// (May 2032, employees 95xx, masters 95x).
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// Each test instance first makes sure the test database exists; masters are added by the
        /// tests themselves, mostly with ids of their own range.
        /// </summary>
        public LibraryTests()
        {
            TestDatabase.EnsureCreated();
        }

        // The masters written as a Hashtable of columns: AddorEdit<X>(row, filter), validate<X>(row), Delete<X>(id).
        [Theory]
        [InlineData("DepartmentDAL", "Department", "Departments", "DepartmentId", "DepartmentSName", "DepartmentFName")]
        [InlineData("DocumentTemplateDAL", "Department", "Departments", "DepartmentId", "DepartmentSName", "DepartmentFName")]
        [InlineData("DesignationDAL", "Designation", "Designations", "DesignationId", "DesignationCode", "DesignationsName")]
        [InlineData("GradeDAL", "Grade", "Grade", "GradeId", "GradeCode", "GradeName")]
        [InlineData("EmploymentTypeDAL", "EmploymentType", "EmploymentType", "EmploymentTypeId", "EmploymentTypeCode", "EmploymentTypeName")]
        [InlineData("HolidayGroupDAL", "HolidayGroup", "HolidayGroups", "HolidayGroupId", "HolidayGroupCode", "HolidayGroupName")]
        [InlineData("ShiftGroupDAL", "ShiftGroup", "ShiftGroups", "ShiftGroupId", "ShiftGroupCode", "ShiftGroupName")]
        [InlineData("MultiShiftGroupDAL", "MultiShiftGroup", "MultiShiftGroups", "MultiShiftGroupId", "MultiShiftGroupSName", "MultiShiftGroupFName")]
        [InlineData("LocationGroupDAL", "LocationGroup", "LocationGroups", "LocationGroupId", "LocationGroupCode", "LocationGroupName")]
        [InlineData("HRMS_ClientDAL", "Client", "HRMS_Client", "ClientId", "ClientCode", "ClientName")]
        public void AMasterIsAddedRefusedTwiceEditedAndDeleted(string strClass, string strEntity, string strTable, string strIdColumn, string strCodeColumn, string strNameColumn)
        {
            // The DAL class is built by reflection from its name in the library assembly, so one
            // theory covers ten classes. A missing class name makes Assembly.GetType return null,
            // and CreateInstance then throws. Call looks a method up by name, which throws if the
            // class has several overloads of it, and casts the result to string.
            object objDAL = Activator.CreateInstance(typeof(DepartmentDAL).Assembly.GetType("ralroNor.Data_Access_Layler." + strClass));
            Func<string, object[], string> Call = (strMethod, arrArguments) => (string)objDAL.GetType().GetMethod(strMethod).Invoke(objDAL, arrArguments);
            // Each class's rows use the code "T" plus the class name, so the cases do not meet in
            // shared tables. Row(0, …) is the add; Row(intId, …) with the id filter is the edit.
            Func<int, string, Hashtable> Row = (intId, strName) => new Hashtable { { strIdColumn, intId }, { strCodeColumn, "T" + strClass }, { strNameColumn, strName } };
            string strSelect = "select " + strIdColumn + " from " + strTable + " where " + strCodeColumn + "=@p0";

            // The add gets an empty filter; the id of the new row is then found by its code.
            Assert.Contains("Success", Call("AddorEdit" + strEntity, new object[] { Row(0, "First name"), "" }));
            int intId = Db.eTime_ExecuteScalarIntWithParameters(strSelect, "", "T" + strClass);
            // A second row with the same code and id 0 must be refused with a non-empty message,
            // while the stored row validated under its own id must pass with "".
            Assert.NotEqual("", Call("validate" + strEntity, new object[] { Row(0, "Another") }));
            Assert.Equal("", Call("validate" + strEntity, new object[] { Row(intId, "First name") }));
            // The edit passes "<id column>=<id>" as its filter and must rename the stored row.
            Assert.Contains("Success", Call("AddorEdit" + strEntity, new object[] { Row(intId, "Second name"), strIdColumn + "=" + intId }));
            Assert.Equal("Second name", Db.eTime_ExecuteScalarStrWithParameters("select " + strNameColumn + " from " + strTable + " where " + strIdColumn + "=@p0", "", intId));
            // After the delete, the select by code finds no row, and the scalar comes back as 0.
            Assert.Contains("Deleted Successfully", Call("Delete" + strEntity, new object[] { intId }));
            Assert.Equal(0, Db.eTime_ExecuteScalarIntWithParameters(strSelect, "", "T" + strClass));
        }

        // A project's task or an employee's document: the same name is refused within one project or employee only.
        [Theory]
        [InlineData("HRMS_ProjectTaskDAL", "ProjectTask", "HRMS_ProjectTask", "ProjectTaskId", "ProjectId", "TaskName", "TaskDescription")]
        [InlineData("EmployeeDocumentMasterDAL", "EmployeeDocumentMaster", "EmployeeDocumentMaster", "EmployeeDocumentMasterId", "EmployeeId", "DocumentNumber", "Description")]
        public void AProjectTaskOrEmployeeDocumentIsUniqueWithinItsOwner(string strClass, string strEntity, string strTable, string strIdColumn, string strOwnerColumn, string strCodeColumn, string strNameColumn)
        {
            // Same reflection set-up as the masters above, with an owner column added. No rows are
            // inserted here for owners 971 and 972.
            object objDAL = Activator.CreateInstance(typeof(DepartmentDAL).Assembly.GetType("ralroNor.Data_Access_Layler." + strClass));
            Func<string, object[], string> Call = (strMethod, arrArguments) => (string)objDAL.GetType().GetMethod(strMethod).Invoke(objDAL, arrArguments);
            Func<int, int, string, Hashtable> Row = (intId, intOwner, strName) => new Hashtable { { strIdColumn, intId }, { strOwnerColumn, intOwner }, { strCodeColumn, "T" + strClass }, { strNameColumn, strName } };

            Assert.Contains("Saved Successfully", Call("AddorEdit" + strEntity, new object[] { Row(0, 971, "First"), "" }));
            int intId = Db.eTime_ExecuteScalarIntWithParameters("select " + strIdColumn + " from " + strTable + " where " + strCodeColumn + "=@p0", "", "T" + strClass);
            // The same code under owner 971 must be refused, while under owner 972 it must pass;
            // uniqueness is therefore per owner.
            Assert.NotEqual("", Call("validate" + strEntity, new object[] { Row(0, 971, "Another") }));
            Assert.Equal("", Call("validate" + strEntity, new object[] { Row(0, 972, "Another") }));
            // The edit's result is not checked; only the renamed column is.
            Call("AddorEdit" + strEntity, new object[] { Row(intId, 971, "Second"), strIdColumn + "=" + intId });
            Assert.Equal("Second", Db.eTime_ExecuteScalarStrWithParameters("select " + strNameColumn + " from " + strTable + " where " + strIdColumn + "=@p0", "", intId));
            Assert.Contains("Deleted Successfully", Call("Delete" + strEntity, new object[] { intId }));
            // A count by code, not by id, proves that no row with the code remains under any
            // owner.
            Assert.Equal(0, Db.eTime_ExecuteScalarIntWithParameters("select count(*) from " + strTable + " where " + strCodeColumn + "=@p0", "", "T" + strClass));
        }

        /// <summary>
        /// Three small masters in one test. The role group's member list "9501,9502," is replaced
        /// on edit by "9503", which reads back as "9503,", and no member rows remain after
        /// deletion. A master document without an upload file name is refused; with one it is
        /// stored and readable, and after deletion its name reads back null or empty. Two status
        /// code updates for WO leave a single row with the latest value, and deletion removes it.
        /// </summary>
        [Fact]
        public void ARoleGroupKeepsItsMembersAndADocumentAndAStatusCodeAreSavedAndRemoved()
        {
            var objRoleGroupDAL = new RoleGroupDAL();
            Assert.Equal("Saved Successfully.", objRoleGroupDAL.AddRoleGroup("0", "Auditors", "Audit team", "9501,9502,"));
            int intRoleGroupId = Db.eTime_ExecuteScalarIntWithParameters("select RoleGroupId from RoleGroup where RoleGroupName=@p0", "", "Auditors");
            // Checked with id "0", as for a new group, so the existing name is refused.
            Assert.Equal("RoleGroupName is already exists", objRoleGroupDAL.validateRoleGroup("0", "Auditors"));
            objRoleGroupDAL.AddRoleGroup(intRoleGroupId.ToString(), "Auditors", "", "9503");
            Assert.Equal("9503,", objRoleGroupDAL.GetRoleGroupDetails(intRoleGroupId).EmployeeIds);
            objRoleGroupDAL.DeleteRoleGroup(intRoleGroupId);
            Assert.Equal(0, Db.eTime_ExecuteScalarIntWithParameters("select count(*) from RoleGroupEmployees where RoleGroupId=@p0", "", intRoleGroupId));

            var objMasterDocumentDAL = new MasterDocumentDAL();
            Assert.Equal("pleaseupload file", objMasterDocumentDAL.AddorEditMasterDocument(new MasterDocument { MasterDocumentName = "Policy", DocumentType = "PDF", Remarks = "HR" }));
            objMasterDocumentDAL.AddorEditMasterDocument(new MasterDocument { MasterDocumentName = "Policy", DocumentType = "PDF", Remarks = "HR", UploadFileName = "policy.pdf" });
            int intDocumentId = Db.eTime_ExecuteScalarIntWithParameters("select MasterDocumentId from MasterDocument where MasterDocumentName=@p0", "", "Policy");
            Assert.Equal("policy.pdf", objMasterDocumentDAL.GetMasterDocumentDetails(intDocumentId).UploadFileName);
            objMasterDocumentDAL.DeleteMasterDocument(intDocumentId);
            Assert.Equal("", objMasterDocumentDAL.GetMasterDocumentDetails(intDocumentId).MasterDocumentName ?? "");

            var objCustomizeStatusCodeDAL = new CustomizeStatusCodeDAL();
            objCustomizeStatusCodeDAL.UpdateStatusCode("WO", "OFF");
            objCustomizeStatusCodeDAL.UpdateStatusCode("WO", "W");
            // Single requires exactly one WO row, so the second update must replace the first
            // rather than add another.
            Assert.Equal("W", objCustomizeStatusCodeDAL.getCustomizeStatusCode().Select("MainStatusCode='WO'").Single()["CustomStatusCode"]);
            objCustomizeStatusCodeDAL.DeleteCustomizeStatusCode("WO");
            Assert.Empty(objCustomizeStatusCodeDAL.getCustomizeStatusCode().Select("MainStatusCode='WO'"));
        }

        /// <summary>
        /// A payroll month of July 2031 must show as "Jul-2031" in both lists. The list box puts
        /// "All" first; the drop-down puts "None" and then "All".
        /// </summary>
        [Fact]
        public void ThePayrollMonthListsShowTheirMonthsBelowTheAddedEntries()
        {
            Db.eTime_ExecuteNonQuery("insert into PRoll_Month (PayrollMonthId, PayrollMonth) values (7801, '2031-07-01')");
            var objListDAL = new ListDAL();

            string[] arrListBox = objListDAL.GetItems_ListBox_DataTable("PRoll_Month", true).Rows.Cast<DataRow>().Select(r => r["Name"].ToString()).ToArray();
            string[] arrDropDown = objListDAL.GetItems_SelectListItem("PRoll_Month", "", true, "", true, false).Select(i => i.Text).ToArray();

            Assert.Equal("All", arrListBox[0]);
            Assert.Contains("Jul-2031", arrListBox);
            Assert.Equal(new[] { "None", "All" }, arrDropDown.Take(2));
            Assert.Contains("Jul-2031", arrDropDown);
        }

        /// <summary>
        /// Importing the same holiday twice into group code IMP95 must create the group and keep a
        /// single Founders Day row. The group then cannot be deleted while it holds that holiday.
        /// </summary>
        [Fact]
        public void ImportedHolidaysReplaceTheSameDayAndMakeTheirGroup()
        {
            var objHolidayDAL = new HolidayDAL();
            for (int intImport = 0; intImport < 2; intImport++)
                objHolidayDAL.ImportHoliday(new Hashtable { { "HolidayGroupCode", "IMP95" }, { "HolidayName", "Founders Day" }, { "HolidayType", "Mandatory" }, { "HolidayDate", "2032-05-20" }, { "CompanyId", 1 }, { "RecordStatus", 1 } }, "");

            int intGroupId = Db.eTime_ExecuteScalarIntWithParameters("select HolidayGroupId from HolidayGroups where HolidayGroupCode=@p0", "", "IMP95");
            // A positive id shows the import created the group from its code alone.
            Assert.True(intGroupId > 0);
            Assert.Equal(1, Db.eTime_ExecuteScalarIntWithParameters("select count(*) from Holidays where HolidayGroupId=@p0 and HolidayName=@p1", "", intGroupId, "Founders Day"));
            Assert.Equal("Holidays exists in this HolidayGroup, You can not delete", new HolidayGroupDAL().DeleteHolidayGroup(intGroupId));
        }

        /// <summary>
        /// DeviceLogs is emptied first, so the final zero count depends only on the three punches
        /// below. Two January punches must land in DeviceLogs_1_2029 and the February one in
        /// DeviceLogs_2_2029, the month written without a leading zero, and the single table must
        /// end empty.
        /// </summary>
        [Fact]
        public void PunchesOfTheSingleLogTableMoveIntoTheirMonthTables()
        {
            Db.eTime_ExecuteNonQuery("delete from DeviceLogs");
            foreach (string strLogDate in new[] { "2029-01-30 09:00:00", "2029-01-31 18:00:00", "2029-02-01 09:05:00" })
                Db.eTime_ExecuteNonQueryWithParameters("insert into DeviceLogs (DownloadDate, DeviceId, UserId, LogDate, Direction, AttDirection, AlternateAttDirection, StatusCode, WorkCode, Duration, Remarks, SMSFlag, VerificationMode, IsApproved) values (@p0, 1, '9590', @p1, 'in', 'in', '', '', '', 0, '', 0, 'FP', 1)", "", "2029-02-02 10:00:00", strLogDate);

            new MigrationDAL().TransferLogstoMonthWiseTable();

            Assert.Equal(2, Db.eTime_ExecuteScalarInt("select count(*) from DeviceLogs_1_2029 where UserId='9590' and VerificationMode='FP' and LogDate between '2029-01-30 00:00' and '2029-01-31 23:59'"));
            Assert.Equal(1, Db.eTime_ExecuteScalarInt("select count(*) from DeviceLogs_2_2029 where UserId='9590' and LogDate='2029-02-01 09:05:00'"));
            Assert.Equal(0, Db.eTime_ExecuteScalarInt("select count(*) from DeviceLogs"));
        }

        /// <summary>
        /// Punches on 31 December and 2 January must each come back exactly once from a range
        /// spanning both month tables. The filter uses #…# date literals, and the range is also
        /// passed as start and end strings.
        /// </summary>
        [Fact]
        public void PunchesOverTheTurnOfAYearComeOnceFromEachMonthsTable()
        {
            TestDatabase.AddDeviceLog(7303, "2074-01-05 10:00", "7303", "2073-12-31 09:00:00");
            TestDatabase.AddDeviceLog(7303, "2074-01-05 10:00", "7303", "2074-01-02 09:00:00");

            // The filter and range of the job that resigns the employees without a punch in the last days.
            DataTable objTable = new DataGridDAL().getDataGridRecordsWithMaxRecords("DeviceLogsResign", " LogDate between #2073-12-20# and #2074-01-10# ", 0, "2073-12-20", "2074-01-10");

            // Ordered before comparing, since rows from the two month tables may come back in
            // either order.
            Assert.Equal(new[] { "2073-12-31 09:00", "2074-01-02 09:00" }, objTable.Select("UserId='7303'").Select(r => Convert.ToDateTime(r["LogDate"]).ToString("yyyy-MM-dd HH:mm")).OrderBy(d => d).ToArray());
        }

        /// <summary>
        /// An SMTP listener captures the mail. Device 951 has a mail address, TimeOut 30 and a last
        /// ping in 2020, and the status mail must go to that address with the subject text and the
        /// device's short name G951.
        /// </summary>
        [Fact]
        public void TheDeviceStatusJobMailsTheOfflineDevicesThroughTheConfiguredServer()
        {
            using (var objServer = SmtpServer.ProgramMailServer())
            {
                Db.eTime_ExecuteNonQuery("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, email, TimeOut, LastPing) VALUES (951, 'Gate 951', 'G951', 'SN951', 'admin@example.com', 30, '2020-01-01 10:00:00')");

                // Called as the timer would call it, with null sender and event arguments.
                new PushDataCollector_Service().timer5_SendDeviceStatus(null, null);

                // The first mail captured by WaitFor(1, 20) is taken as the job's mail.
                string strMail = objServer.WaitFor(1, 20).First();
                Assert.Contains("RCPT TO:<admin@example.com>", strMail);
                Assert.Contains("Biometrics Devices Status", strMail);
                Assert.Contains("G951", strMail);
            }
        }

        /// <summary>
        /// A document expiring in 5 days, with alerts 10 days before, must queue one reminder in
        /// WeeklyMails. It goes to the employee's mail, passed as AddEmployee's second argument,
        /// with the document's notification address in copy, and is not yet sent.
        /// </summary>
        [Fact]
        public void TheDocumentExpiryJobQueuesAReminderForADocumentAboutToExpire()
        {
            TestDatabase.UseAsMultiDomainDatabase();
            AddEmployee(9510, "doc@example.com");
            Db.eTime_ExecuteNonQuery("insert into DocumentMaster (DocumentMasterId, DocumentName) values (951, 'Passport')");
            Db.eTime_ExecuteNonQueryWithParameters("insert into EmployeeDocumentMaster (EmployeeId, DocumentMasterId, DocumentNumber, DocumentStartDate, DocumentExpiredOnDate, EmailAlertSentBeforeDays, EmailNotificationMailIds) values (9510, 951, 'P-77', '2020-01-01', @p0, 10, 'hr@example.com')", "", DateTime.Today.AddDays(5).ToString("yyyy-MM-dd"));
            var objService = new DataCollectorService { CloudAccountName = "TestOffice" };
            // The global service list may still be null; it is created then, and this account is
            // appended before the job runs.
            if (DatabaseGlobal.objListDataCollectorService == null) DatabaseGlobal.objListDataCollectorService = new List<DataCollectorService>();
            DatabaseGlobal.objListDataCollectorService.Add(objService);

            new DataCollectorWorkerProcessDAL().SendDocumentReminderExpirationMail(objService);

            var objMail = Db.eTime_ReturnDataTableWithParameters("select * from WeeklyMails where toMailId=@p0", "", "doc@example.com").Rows.Cast<DataRow>().Single();
            Assert.Equal("Document Expiration Alert - Passport Document Number - P-77", objMail["Subject"]);
            Assert.Equal("hr@example.com", objMail["CMailIds"]);
            Assert.Equal(0, Convert.ToInt32(objMail["IsMailSent"]));
        }

        /// <summary>
        /// Host 9520 sits at location 952. Of the two visitor devices only the one at 952 may
        /// receive the upload, since the command row is read with Single. The command carries the
        /// QR code as PIN, the visitor's name and an empty card.
        /// </summary>
        [Fact]
        public void AVisitorCardIsQueuedForTheVisitorDevicesAtTheHostsLocation()
        {
            AddEmployee(9520, "");
            Db.eTime_ExecuteNonQuery("update Employees set Location=952 where EmployeeId=9520");
            Db.eTime_ExecuteNonQuery("insert into Visitors (VisitorId, VisitorName) values (952, 'Asha Rao')");
            Db.eTime_ExecuteNonQuery("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceModel, DeviceLocation, IsUploadVisitor) VALUES (952, 'Lobby', 'L952', 'SN952', 'Smart3', 952, 1)");
            Db.eTime_ExecuteNonQuery("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceModel, DeviceLocation, IsUploadVisitor) VALUES (953, 'Plant', 'P953', 'SN953', 'Smart3', 953, 1)");

            new VisitorCardUploadDAL().AddVisitorRFIDOrQRCode(new VisitorLog { VisitorId = 952, HostEmployeeId = 9520, QRCodeID = "V952", RFIDCardNumber = "" });

            var objCommand = Db.eTime_ReturnDataTable("select * from DeviceCommands where Title='Upload User V952'").Rows.Cast<DataRow>().Single();
            Assert.Equal("SN952", objCommand["SerialNumber"]);
            // Fields of the user-info command are separated by tab characters.
            Assert.Equal("DATA UPDATE USERINFO PIN=V952\tName=Asha Rao\tCard=", objCommand["DeviceCommand"]);
            Assert.Equal("Pending", objCommand["Status"]);
        }

        // A card number with an odd count of hex digits (19088743 is "1234567") is sent with its leading byte "01", in
        // the visitor upload and in the device user sync alike.
        [Fact]
        public void ACardNumberWithAnOddCountOfHexDigitsKeepsItsBytes()
        {
            // Both converters write their result through a ref string and must produce the same
            // bracketed text for the same number.
            string strVisitorCard = "", strUserCard = "";
            new VisitorCardUploadDAL().ConvertToHex(19088743, ref strVisitorCard);
            new DeviceManagementOperationDAL().ConvertToHex(19088743, ref strUserCard);
            Assert.Equal("[6745230100]|[6745230100]", strVisitorCard + "|" + strUserCard);
        }

        /// <summary>
        /// A five-star scale is saved and a second one under the same name is refused. Editing the
        /// read-back object changes Point5Scale and keeps TotalStarNumber 5, because the whole
        /// read-back scale is saved again.
        /// </summary>
        [Fact]
        public void ARatingScaleIsAddedRefusedUnderTheSameNameAndEdited()
        {
            var objPerformence = new PerformenceSystemManagement();
            Assert.Equal("Rating Scale Saved Successfully.", objPerformence.AddEditRatingScale(new Perform_RatingScale { ScaleName = "Five point", Point1Scale = "Poor", Point5Scale = "Excellent", TotalStarNumber = 5 }));
            Assert.Equal("Rating Scale is already exist.", objPerformence.AddEditRatingScale(new Perform_RatingScale { ScaleName = "Five point" }));
            int intId = Db.eTime_ExecuteScalarIntWithParameters("select RatingScaleId from Perform_RatingScale where ScaleName=@p0", "", "Five point");
            var objScale = objPerformence.GetRatingScale(intId.ToString());
            objScale.Point5Scale = "Outstanding";
            objPerformence.AddEditRatingScale(objScale);
            Assert.Equal("Outstanding", objPerformence.GetRatingScale(intId.ToString()).Point5Scale);
            Assert.Equal(5, objPerformence.GetRatingScale(intId.ToString()).TotalStarNumber);
        }

        // Multi-shift day of group 953: morning 06:00-10:00, evening 17:00-21:00, night 22:00-06:00 (grace 5 minutes,
        // punches from 60 minutes before the begin to 60 after the end). Each slot takes the first punch in its window
        // as its in time and the last as its out time (a punch in two windows serves both; a lone punch gives no
        // worked time under the category's "No System Entry" rule, and, under category 954's "+Present" rule, its late
        // minutes from the category's late grace of 10); the night slot ends on the next day.
        [Theory]
        [InlineData(9531, "06:02,09:58", "06:02|09:58|236|0|0", "", "")]
        [InlineData(9532, "06:10,10:00,17:00,20:50", "06:10|10:00|230|10|0", "17:00|20:50|230|0|10", "")]
        [InlineData(9533, "21:40,+06:05", "", "21:40|21:40|0|0|0", "21:40|06:05|505|0|0")]
        [InlineData(9534, "22:20,+05:30", "", "", "22:20|05:30|430|20|30")]
        [InlineData(9535, "06:20", "06:20|06:20|0|20|0", "", "", 954)]
        public void EachSlotOfAMultiShiftDayTakesThePunchesInItsWindowAndTheNightSlotEndsNextDay(int intEmployeeId, string strPunches, string strMorning, string strEvening, string strNight, int intCategoryId = 953)
        {
            // Both categories, the three multi shifts, group 953 and device 954 are handed to
            // TestDatabase.EnsureMasters for this class and shared by all five cases.
            TestDatabase.EnsureMasters(typeof(LibraryTests), () =>
            {
                Db.eTime_ExecuteNonQuery("INSERT INTO Categories (CategoryId, CategorySName, CategoryName, RecordStatus, IsConsiderEarlyComingPunch, IsConsiderLateGoingPunch, ForSinglePunch) VALUES (953, 'C953', 'Multi shift', 1, 1, 1, 'No System Entry (S.E) +Absent')");
                Db.eTime_ExecuteNonQuery("INSERT INTO Categories (CategoryId, CategorySName, CategoryName, RecordStatus, IsConsiderEarlyComingPunch, IsConsiderLateGoingPunch, ForSinglePunch, GraceTimeForLateComing) VALUES (954, 'C954', 'Multi shift, lone punch present', 1, 1, 1, 'No System Entry (S.E) +Present', '10')");
                Db.eTime_ExecuteNonQuery("INSERT INTO MultiShifts (MultiShiftId, MultiShiftCode, BeginTime, EndTime, IsPunchBeginDuration, PunchBeginDuration, IsPunchEndDuration, PunchEndDuration, IsGraceTimeApplicable, GraceTime, RecordStatus) VALUES (951, 'M', '06:00', '10:00', 1, 60, 1, 60, 1, 5, 1)");
                Db.eTime_ExecuteNonQuery("INSERT INTO MultiShifts (MultiShiftId, MultiShiftCode, BeginTime, EndTime, IsPunchBeginDuration, PunchBeginDuration, IsPunchEndDuration, PunchEndDuration, IsGraceTimeApplicable, GraceTime, RecordStatus) VALUES (952, 'E', '17:00', '21:00', 1, 60, 1, 60, 1, 5, 1)");
                Db.eTime_ExecuteNonQuery("INSERT INTO MultiShifts (MultiShiftId, MultiShiftCode, BeginTime, EndTime, IsPunchBeginDuration, PunchBeginDuration, IsPunchEndDuration, PunchEndDuration, IsGraceTimeApplicable, GraceTime, RecordStatus) VALUES (953, 'N', '22:00', '06:00', 1, 60, 1, 60, 1, 5, 1)");
                Db.eTime_ExecuteNonQuery("INSERT INTO MultiShiftGroups (MultiShiftGroupId, MultiShiftGroupSName, MultiShiftGroupFName, ShiftIds) VALUES (953, 'MSG', 'Three shifts', '951,952,953,')");
                Db.eTime_ExecuteNonQuery("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber) VALUES (954, 'Gate 954', 'G954', 'SN954')");
            });
            AddEmployee(intEmployeeId, "");
            // The case's category, 953 by default or 954, is set together with group 953.
            Db.eTime_ExecuteNonQueryWithParameters("update Employees set CategoryId=@p1, MultiShiftGroupId=953 where EmployeeId=@p0", "", intEmployeeId, intCategoryId);
            foreach (string strPunch in strPunches.Split(','))
            {
                // A leading "+" puts the punch on the day after the attendance date, so night-slot
                // outs can be written; other punches fall on the attendance date itself.
                string strLogDate = (strPunch.StartsWith("+") ? "2032-05-11 " : "2032-05-10 ") + strPunch.TrimStart('+');
                TestDatabase.AddDeviceLog(954, "2032-05-12 10:00", intEmployeeId.ToString(), strLogDate + ":00");
            }

            var objLogs = new MultiShiftAttendanceLogs { EmployeeId = intEmployeeId, AttendanceDate = "2032-05-10" };
            // The calculation object is built for the date and employee, and it fills the slot
            // fields of objLogs in place.
            new CalculateAttendance_MultiShift(objLogs.AttendanceDate, objLogs.EmployeeId.ToString()).GetEmployeeIntime_OutTime_InDeviceId_OutDeviceId(objLogs);

            // Traces: 06:02-09:58 lasts 236 minutes, and arriving 2 minutes late stays within the
            // 5-minute grace. 06:10 is 10 minutes late and 20:50 is 10 minutes early, each slot
            // lasting 230 minutes. 21:40 lies in the evening window (up to 22:00) and in the night
            // window (from 21:00), so it closes the evening alone and opens the night, which runs
            // to 06:05 next day for 505 minutes. 22:20-05:30 lasts 430 minutes, 20 late and 30
            // early.
            Assert.Equal(strMorning, Slot(objLogs.MultiShiftId1InTime, objLogs.MultiShiftId1OutTime, objLogs.MultiShiftId1Duration, objLogs.MultiShiftId1LateBy, objLogs.MultiShiftId1EarlyBy));
            Assert.Equal(strEvening, Slot(objLogs.MultiShiftId2InTime, objLogs.MultiShiftId2OutTime, objLogs.MultiShiftId2Duration, objLogs.MultiShiftId2LateBy, objLogs.MultiShiftId2EarlyBy));
            Assert.Equal(strNight, Slot(objLogs.MultiShiftId3InTime, objLogs.MultiShiftId3OutTime, objLogs.MultiShiftId3Duration, objLogs.MultiShiftId3LateBy, objLogs.MultiShiftId3EarlyBy));
        }

        /// <summary>
        /// Adding employee 9701 to project 971 twice must report success both times yet leave one
        /// row. The edit, given the id filter, changes BillingRole to 2, and the delete removes the
        /// row.
        /// </summary>
        [Fact]
        public void AnEmployeeIsPutOnAProjectOnceAndTakenOff()
        {
            var objEmployeeProjectDAL = new HRMS_EmployeeProjectDAL();
            for (int intTime = 0; intTime < 2; intTime++)
                Assert.Equal("Project Saved Successfully.", objEmployeeProjectDAL.AddEmployeeProject(new Hashtable { { "EmployeeProjectId", 0 }, { "EmployeeId", 9701 }, { "ProjectId", 971 }, { "BillingRole", 1 } }, ""));
            int intId = Db.eTime_ExecuteScalarIntWithParameters("select EmployeeProjectId from HRMS_EmployeeProject where EmployeeId=@p0 and ProjectId=@p1", "", 9701, 971);
            Assert.Equal(1, Db.eTime_ExecuteScalarIntWithParameters("select count(*) from HRMS_EmployeeProject where EmployeeId=@p0", "", 9701));

            objEmployeeProjectDAL.AddEmployeeProject(new Hashtable { { "EmployeeProjectId", intId }, { "EmployeeId", 9701 }, { "ProjectId", 971 }, { "BillingRole", 2 } }, "EmployeeProjectId=" + intId);
            Assert.Equal(2, Db.eTime_ExecuteScalarIntWithParameters("select BillingRole from HRMS_EmployeeProject where EmployeeProjectId=@p0", "", intId));
            objEmployeeProjectDAL.DeleteEmployeeProject(intId);
            Assert.Equal(0, Db.eTime_ExecuteScalarIntWithParameters("select count(*) from HRMS_EmployeeProject where EmployeeId=@p0", "", 9701));
        }

        /// <summary>
        /// A second policy under the same name is refused. Questions are linked with flag 0 for the
        /// employee list and 1 for the manager list. The third call, again with 0, must leave the
        /// employee list holding only "Would you come back?", so each call replaces the list of its
        /// kind. Deletion is refused while employee 9702 carries the policy and succeeds once its
        /// ExitPolicyId is back to 0.
        /// </summary>
        [Fact]
        public void AnExitPolicyKeepsItsEmployeeAndManagerQuestionsAndStaysWhileAnEmployeeHasIt()
        {
            var objExitPolicyDAL = new ExitPolicyDAL();
            Func<int, Hashtable> Policy = intId => new Hashtable { { "ExitPolicyId", intId }, { "ExitPolicyName", "Staff exit 97" }, { "NoticePeriodDays", 30 }, { "IsEmployeeInitiateResignation", 1 }, { "IsManagerInitiateResignation", 0 }, { "IsEmpRequestChangeNoticeDays", 0 }, { "IsManagerRequestChangeNoticeDays", 0 }, { "IsHRManagerApprovalRequired", 1 }, { "IsFinanceManagerApprovalRequired", 0 }, { "IsOperationManagerApprovalRequired", 0 } };
            Assert.Equal("ExitPolicy Saved Successfully.", objExitPolicyDAL.AddorEditExitPolicy(Policy(0), ""));
            Assert.Equal("ExitPolicy already exists.", objExitPolicyDAL.AddorEditExitPolicy(Policy(0), ""));
            int intPolicyId = objExitPolicyDAL.GetExitPolicyIdByName("Staff exit 97");
            foreach (string strQuestion in new[] { "Why are you leaving?", "Would you come back?", "Was the notice served?" })
                objExitPolicyDAL.AddExitQuestionMaster(new ExitQuestionMaster { ExitQuestion = strQuestion, IsActive = 1 });
            // Question ids are looked up by their text, since the result of AddExitQuestionMaster
            // is not used.
            Func<string, string> QuestionId = strQuestion => Db.eTime_ExecuteScalarIntWithParameters("select ExitQuestionId from ExitQuestion where ExitQuestion=@p0", "", strQuestion).ToString();

            objExitPolicyDAL.AddExitQuestion(new List<string> { QuestionId("Why are you leaving?"), QuestionId("Would you come back?") }, intPolicyId, 0);
            objExitPolicyDAL.AddExitQuestion(new List<string> { QuestionId("Was the notice served?") }, intPolicyId, 1);
            objExitPolicyDAL.AddExitQuestion(new List<string> { QuestionId("Would you come back?") }, intPolicyId, 0);

            var objPolicy = objExitPolicyDAL.GetExitPolicyDetails(intPolicyId);
            Assert.Equal(30, objPolicy.NoticePeriodDays);
            Assert.Equal(new[] { QuestionId("Would you come back?") }, objPolicy.ExitQuestionList);
            Assert.Equal(new[] { QuestionId("Was the notice served?") }, objPolicy.ExitQuestionList_Manager);
            AddEmployee(9702, "");
            Db.eTime_ExecuteNonQueryWithParameters("update Employees set ExitPolicyId=@p0 where EmployeeId=9702", "", intPolicyId);
            Assert.Equal("ExitPolicy Cannot be deleted, Since it has been assigned to Employees", objExitPolicyDAL.DeleteExitPolicy(intPolicyId));
            Db.eTime_ExecuteNonQuery("update Employees set ExitPolicyId=0 where EmployeeId=9702");
            Assert.Equal("ExitPolicy Deleted Successfully.", objExitPolicyDAL.DeleteExitPolicy(intPolicyId));
        }

        /// <summary>
        /// Updating the "DeviceSettings" group must store the interval and the device list. A
        /// message logged with a 201-character fourth argument is stored with status "String
        /// Terminate", and its text keeps the apostrophe. UpdateMessageLog then sets IsSuccess to 1
        /// by the log's id.
        /// </summary>
        [Fact]
        public void MailSettingsAreUpdatedAndAMessageIsLoggedThenMarkedSent()
        {
            Assert.Equal("Details Updated Successfully.", new MailSettigsDAL().UpdateMailSettings(new Hashtable { { "DownloadInterval", 15 }, { "CheckedDeviceIds", "971,972" } }, "DeviceSettings"));
            var objDeviceSettings = new MailSettigsDAL().GetDeviceSettingsDetails();
            Assert.Equal(15, objDeviceSettings.DownloadInterval);
            Assert.Equal("971,972", objDeviceSettings.CheckedDeviceIds);

            var objMessageLogDAL = new MessageLogDAL();
            objMessageLogDAL.AddMessageLog("E9703", "2032-05-10 09:00:00", "Asha's punch at 09:00", new string('x', 201), 0, "9000097");
            var objLog = Db.eTime_ReturnDataTableWithParameters("select * from MessageLogs where SMSLogMobileNumber=@p0", "", "9000097").Rows.Cast<DataRow>().Single();
            Assert.Equal("Asha's punch at 09:00", objLog["MessageText"]);
            Assert.Equal("String Terminate", objLog["Status"]);
            objMessageLogDAL.UpdateMessageLog(objLog["MessageLogId"].ToString(), 1);
            Assert.Equal(1, Db.eTime_ExecuteScalarIntWithParameters("select IsSuccess from MessageLogs where SMSLogMobileNumber=@p0", "", "9000097"));
        }

        // The data-collector settings saved with an FTP password and then without one (the stored password stays): a quote
        // in a path, the FTP user, the password or a prefix is kept as typed, and so is the offline-device mail's last run;
        // the report-to, mail-all, reset-command and wedding anniversary mail settings are saved either way.
        // The row is put back afterwards.
        [Fact]
        public void DataCollectorSettingsWithAQuoteAreSavedAsTyped()
        {
            // Snapshot of the whole service row. It is written back in finally by a delete and an
            // insert of the same column values, and Rows[0] needs a row to exist when the test
            // starts.
            DataTable dtSaved = Db.eTime_ReturnDataTable("select * from DataCollectorService");
            try
            {
                foreach (string strPassword in new[] { "it's", "" })
                {
                    Db.SaveDataCollectorServiceDetails(new DataCollectorService { ExportDevicelogsPath = @"C:\Logs\O'Brien", FTPUserName = "o'brien", FTPPassword = strPassword, PrefixText = "O'B", IsSendOfflineDeviceMail = "0", SendOfflineDeviceMailLastRun = new DateTime(2032, 5, 1),
                        SendMailReportToLate = 1, SendMailReportToAbsent = 1, SendMailAll = 1, SendMailAllSchedule = "07:30", IsResetCommand = 1, ResetCommandScheduleTime = "02:00", SendWeddingAnniversaryMail = 1, WeddingAnniversaryMailBCC = "Manager" });
                    DataCollectorService objService = Db.GetDataCollectorServiceDetails();
                    // The last-run date is compared as yyyy-MM-dd, so any time part stored with it
                    // does not matter.
                    Assert.Equal(@"C:\Logs\O'Brien|o'brien|it's|O'B|2032-05-01", string.Join("|", objService.ExportDevicelogsPath, objService.FTPUserName, objService.FTPPassword, objService.PrefixText, objService.SendOfflineDeviceMailLastRun.ToString("yyyy-MM-dd")));
                    Assert.Equal("1|1|1|07:30|1|02:00|1|Manager", string.Join("|", objService.SendMailReportToLate, objService.SendMailReportToAbsent, objService.SendMailAll, objService.SendMailAllSchedule,
                        objService.IsResetCommand, objService.ResetCommandScheduleTime, objService.SendWeddingAnniversaryMail, objService.WeddingAnniversaryMailBCC));
                }
            }
            finally
            {
                Db.eTime_ExecuteNonQuery("delete from DataCollectorService");
                // The Hashtable maps every column of the snapshot to its saved value, so the
                // insert restores each column the select returned.
                Db.eTime_InsertWithParameters("DataCollectorService", new Hashtable(dtSaved.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => dtSaved.Rows[0][c])));
            }
        }

        // The API settings: a quote in the body or a header value is kept as typed. The columns are put back afterwards.
        [Fact]
        public void APISettingsWithAQuoteAreSavedAsTyped()
        {
            // Only these nine MasterSettings columns are saved and restored, in this order.
            string[] arrColumns = { "APIURL", "BodyText", "SuccessResponseCode", "APIAuthorizationHeaderName", "APIAuthorizationHeaderKey", "BodyCustomText1Key", "BodyCustomText1Value", "BodyCustomText2Key", "BodyCustomText2Value" };
            object[] arrSaved = Db.eTime_ReturnDataTable("select " + string.Join(",", arrColumns) + " from MasterSettings").Rows[0].ItemArray;
            try
            {
                Db.SaveMasterDetailsAPI(new MasterDetail { APIURL = "http://127.0.0.1/api", BodyText = "{\"name\":\"O'Brien\"}", APIAuthorizationHeaderName = "X-Key", APIAuthorizationHeaderKey = "it's-97", BodyCustomText1Key = "team", BodyCustomText1Value = "Brien's" });
                Assert.Equal("{\"name\":\"O'Brien\"}|X-Key|it's-97|Brien's", string.Join("|", Db.eTime_ReturnDataTable("select BodyText,APIAuthorizationHeaderName,APIAuthorizationHeaderKey,BodyCustomText1Value from MasterSettings").Rows[0].ItemArray));
            }
            finally
            {
                // "@p" plus each column's index pairs it with its saved value in arrSaved, passed
                // as the parameter array.
                Db.eTime_ExecuteNonQueryWithParameters("update MasterSettings set " + string.Join(",", arrColumns.Select((strColumn, intIndex) => strColumn + "=@p" + intIndex)), "", arrSaved);
            }
        }

        /// <summary>
        /// The push timer must read a file from the DeviceLogs folder beside the test binaries,
        /// store its two comma-separated punches of employee 9705 in DeviceLogs_7_2031 and delete
        /// the file.
        /// </summary>
        [Fact]
        public void APushedPunchFileIsStoredAndRemovedByThePushTimer()
        {
            Db.eTime_ExecuteNonQuery("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceLocation) VALUES (971, 'Gate 971', 'G971', 'SN971', 1)");
            AddEmployee(9705, "");
            Db.eTime_ExecuteNonQuery("update Employees set Location=1 where EmployeeId=9705");
            string strFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceLogs");
            Directory.CreateDirectory(strFolder);
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EmployeeBio"));
            // The file has no extension; its name starts with the device id 971.
            string strFile = Path.Combine(strFolder, "971_9999_2031-07-02 08-15-30_1");
            File.WriteAllText(strFile, "971,2031-07-02 08:16:00,9705,2031-07-02 08:15:30,in,in,0,0,FP\n971,2031-07-02 18:16:00,9705,2031-07-02 18:05:00,out,out,0,0,FP\n");

            new PushDataCollector_Service().timer1_Elapsed(null, null);

            Assert.False(File.Exists(strFile));
            Assert.Equal(2, Db.eTime_ExecuteScalarInt("select count(*) from DeviceLogs_7_2031 where UserId='9705' and DeviceId=971 and VerificationMode='FP'"));
        }

        /// <summary>
        /// Backups are due every 2 days and the last one was 3 days ago. The backup timer must
        /// therefore write a file named yyyyMMdd.bak for today into the folder and set
        /// LastBackUpDate to today.
        /// </summary>
        [Fact]
        public void TheBackupTimerCopiesTheDatabaseOnceItsDaysHavePassed()
        {
            string strFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "backup97");
            Directory.CreateDirectory(strFolder);
            Db.eTime_ExecuteNonQueryWithParameters("update MasterSettings set IsAutoBackUp=1, BackupDays=2, LastBackUpDate=@p0, AutoBackuppath=@p1", "", DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd"), strFolder);
            Db.SetGlobalMasterDetails();

            new PushDataCollector_Service().timer2_Elapsed_DatabaseBackup(null, null);

            // IsAutoBackUp is reset before the assertions, so a failure below does not leave it
            // on.
            Db.eTime_ExecuteNonQuery("update MasterSettings set IsAutoBackUp=0");
            string strBackup = Path.Combine(strFolder, DateTime.Today.ToString("yyyyMMdd") + ".bak");
            Assert.True(File.Exists(strBackup));
            Assert.Equal(DateTime.Today, Convert.ToDateTime(Db.eTime_ExecuteScalarStr("select LastBackUpDate from MasterSettings", "")));
        }

        /// <summary>
        /// The test database file is bloated with 500 random 4000-byte blobs (about 2 MB) in a
        /// table that is then dropped, which leaves free pages. After the shrink timer runs, the
        /// freelist count must be 0.
        /// </summary>
        [Fact]
        public void TheShrinkTimerCompactsTheDatabaseFile()
        {
            string strFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", "TestOffice.db");
            Func<int> FreePages = () => int.Parse(TestDatabase.Sqlite(strFile, "PRAGMA freelist_count;").Single());
            TestDatabase.Sqlite(strFile, "CREATE TABLE Shrink97 (Filler blob); WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 500) INSERT INTO Shrink97 SELECT randomblob(4000) FROM n; DROP TABLE Shrink97;");
            Assert.True(FreePages() > 0);

            new PushDataCollector_Service().timer3_Elapsed_ShrinkDatabase(null, null);

            Assert.Equal(0, FreePages());
        }

        /// <summary>
        /// Device 972 pinged just now; device 973 last pinged in 2020. After the migration only the
        /// live device's pending command stays in DeviceCommands. Its successful command and the
        /// dead device's pending one move to DeviceCommands_bck, and the last run becomes today.
        /// </summary>
        [Fact]
        public void TheDailyCommandMigrationKeepsPendingCommandsOfLiveDevicesAndBacksUpTheRest()
        {
            Db.eTime_ExecuteNonQueryWithParameters("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, LastPing) VALUES (972, 'Live', 'L972', 'SN972', @p0)", "", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            Db.eTime_ExecuteNonQuery("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, LastPing) VALUES (973, 'Gone', 'G973', 'SN973', '2020-01-01 10:00:00')");
            foreach (string strCommand in new[] { "SN972|Pending", "SN972|Success", "SN973|Pending" })
                Db.eTime_ExecuteNonQueryWithParameters("insert into DeviceCommands (Title, DeviceCommand, SerialNumber, Status, CreationDate) values ('Migrate 97', 'CHECK', @p0, @p1, '2031-01-01')", "", strCommand.Split('|')[0], strCommand.Split('|')[1]);
            // A last run in 2020 with a schedule of 00:00 makes the migration due at any time of
            // day the test runs.
            Db.eTime_ExecuteNonQuery("update DataCollectorService set DeviceCommandMigrationLastRun='2020-01-01', DeviceCommandMigrationScheduleOn='00:00'");

            new PushDataCollector_Service().timer4_Elapsed_MigrateDeviceCommand(null, null);

            Assert.Equal(new[] { "SN972|Pending" }, Db.eTime_ReturnDataTable("select SerialNumber, Status from DeviceCommands where Title='Migrate 97'").Rows.Cast<DataRow>().Select(r => r[0] + "|" + r[1]));
            Assert.Equal(new[] { "SN972|Success", "SN973|Pending" }, Db.eTime_ReturnDataTable("select SerialNumber, Status from DeviceCommands_bck where Title='Migrate 97' order by SerialNumber").Rows.Cast<DataRow>().Select(r => r[0] + "|" + r[1]));
            Assert.Equal(DateTime.Today, Convert.ToDateTime(Db.eTime_ExecuteScalarStr("select DeviceCommandMigrationLastRun from DataCollectorService", "")).Date);
        }

        /// <summary>
        /// With the last run in 2020, two timer calls on the same day must queue only one "Get All
        /// Users" CHECK command for SN974, and the last run must become today.
        /// </summary>
        [Fact]
        public void TheGetAllUsersTimerAsksEveryDeviceOnceADay()
        {
            Db.eTime_ExecuteNonQuery("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceModel) VALUES (974, 'Push', 'P974', 'SN974', 'Smart3')");
            Db.eTime_ExecuteNonQuery("update MasterSettings set GetAllUsersCommandLastRun='2020-01-01'");

            for (int intTime = 0; intTime < 2; intTime++)
                new PushDataCollector_Service().timer_GetAllUsersCommands(null, null);

            Assert.Equal(1, Db.eTime_ExecuteScalarInt("select count(*) from DeviceCommands where SerialNumber='SN974' and Title='Get All Users' and DeviceCommand='CHECK' and Status='Pending'"));
            Assert.Equal(DateTime.Today, Convert.ToDateTime(Db.eTime_ExecuteScalarStr("select GetAllUsersCommandLastRun from MasterSettings", "")).Date);
        }

        /// <summary>
        /// Employee 9706 has punches at 09:00 and 17:30 yesterday. The timer's run covers three
        /// days: yesterday must be present with those times, while the day before and today must be
        /// absent with "00:00" times. IsAttendanceCalculationRunning must be false again
        /// afterwards.
        /// </summary>
        [Fact]
        public void TheRecalculationTimerWorksOutTheLastDaysAttendance()
        {
            Db.eTime_ExecuteNonQuery("INSERT INTO Shifts (ShiftId, ShiftName, ShiftCode, BeginTime, EndTime, Break1, Break2, ShiftDuration, IsGraceTimeApplicable, GraceTime, IsPunchBeginDuration, PunchBeginDuration, IsPunchEndDuration, PunchEndDuration, RecordStatus, ShiftScheduleType, Break1BeginTime, Break1EndTime, Break2BeginTime, Break2EndTime, HalfDayStartFrom, FlexiShiftNextDayEndTime) VALUES (971, 'Day 97', 'D97', '09:00', '18:00', 0, 0, 540, 1, '10', 1, 120, 0, 0, 1, 'Static', '00:00', '00:00', '00:00', '00:00', '00:00', '00:00')");
            Db.eTime_ExecuteNonQuery("INSERT INTO Categories (CategoryId, CategorySName, CategoryName, RecordStatus, ShiftId, OTFormula, IsConsiderLateGoingPunch, IsUseHHmmss) VALUES (971, 'C971', 'Recalculation', 1, 971, 'Out Punch - Shift End Time', 1, 1)");
            Db.eTime_ExecuteNonQuery("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceLocation, DeviceDirection, DeviceType) VALUES (976, 'Gate 976', 'G976', 'SN976', 1, 'Alternate In\\Out Device', 'Attendance')");
            AddEmployee(9706, "");
            Db.eTime_ExecuteNonQuery("update Employees set CategoryId=971, ShiftType='Single Shift in a Day', Location=1 where EmployeeId=9706");
            DateTime dtYesterday = DateTime.Today.AddDays(-1);
            foreach (string strTime in new[] { " 09:00:00", " 17:30:00" })
                TestDatabase.AddDeviceLog(976, DateTime.Now.ToString("yyyy-MM-dd HH:mm"), "9706", dtYesterday.ToString("yyyy-MM-dd") + strTime);

            new PushDataCollector_Service().timer5_AutoRecalculateAttendance(null, null);

            // The run covers the day before yesterday to today; only yesterday has punches.
            Func<DateTime, string> Day = dtDay => Db.eTime_ReturnDataTableWithParameters("select InTime, OutTime, StatusCode from AttendanceLogs_" + dtDay.ToString("M_yyyy") + " where EmployeeId=9706 and AttendanceDate=@p0", "", dtDay.ToString("yyyy-MM-dd")).Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).Single();
            Assert.Equal("09:00:00|17:30:00|P", Day(dtYesterday));
            Assert.Equal("00:00|00:00|A", Day(dtYesterday.AddDays(-1)));
            Assert.Equal("00:00|00:00|A", Day(DateTime.Today));
            Assert.False(PushDataCollector_Service.IsAttendanceCalculationRunning);
        }

        /// <summary>
        /// With the worker process, recalculation every 30 minutes and the get-all-users command
        /// on, and backup off, OnRestart must start the push timer at 10000 ms. It must set the
        /// recalculation timer to 30 × 60 × 1000 = 1,800,000 ms, start the get-all-users and
        /// command migration timers, and leave the backup timer stopped.
        /// </summary>
        [Fact]
        public void OnRestartStartsTheTimersTheSettingsAskFor()
        {
            Db.eTime_ExecuteNonQuery("update MasterSettings set IsWorkerProcess=1, IsAutoRecalculateAttendance=1, AutoRecalculateAttendanceInterval=30, IsSendDeviceStatusOnMail=0, IsTriggerGetAllUsersCommand=1, IsAutoBackUp=0");
            Db.SetGlobalMasterDetails();
            try
            {
                new PushDataCollector_Service().OnRestart();

                Assert.True(PushDataCollector_Service.objPushCollectorTimer.Enabled);
                Assert.Equal(10000, PushDataCollector_Service.objPushCollectorTimer.Interval);
                Assert.Equal(30 * 60 * 1000, PushDataCollector_Service.AutoRecalculateTimer.Interval);
                Assert.True(PushDataCollector_Service.GetAllUsersComandTimer.Enabled);
                Assert.True(PushDataCollector_Service.MigrateDeviceCommandTimer.Enabled);
                Assert.False(PushDataCollector_Service.objDatabaseBackupTimer.Enabled);
            }
            finally
            {
                // The timers are static, so every one is stopped and the switches are cleared to
                // keep them from firing during later tests.
                foreach (var objTimer in new[] { PushDataCollector_Service.objPushCollectorTimer, PushDataCollector_Service.objDatabaseBackupTimer, PushDataCollector_Service.ShrinkDatabaseTimer, PushDataCollector_Service.MigrateDeviceCommandTimer, PushDataCollector_Service.AutoRecalculateTimer, PushDataCollector_Service.DeviceStatusTimer, PushDataCollector_Service.GetAllUsersComandTimer })
                    objTimer.Stop();
                Db.eTime_ExecuteNonQuery("update MasterSettings set IsWorkerProcess=0, IsAutoRecalculateAttendance=0, IsTriggerGetAllUsersCommand=0");
            }
        }

        // The worker process's daily jobs started by RunDataCollectorService each queue their mail in WeeklyMails.
        [Fact]
        public void TheWorkerProcessQueuesTheRemindersEscalationAndOfflineDevicesMails()
        {
            // Employees 9710-9712 carry mail addresses as their second argument; the jobs address
            // each mail by these.
            TestDatabase.UseAsMultiDomainDatabase();
            string strToday = DateTime.Today.ToString("yyyy-MM-dd");
            AddEmployee(9710, "self97@example.com");
            AddEmployee(9711, "manager97@example.com");
            AddEmployee(9712, "agent97@example.com");
            // A self-assessment due in 3 days, a manager with a pending leave request, a ticket open 10 days in a category escalating after 3.
            Db.eTime_ExecuteNonQuery("update Perform_MasterSettings set RemindBeforeEmployee=5");
            Db.eTime_ExecuteNonQueryWithParameters("insert into Perform_ReviewForm (ReviewFormId, ReviewFormName, SelfAssesmentEndDate) values (971, 'Review 97', @p0)", "", DateTime.Today.AddDays(3).ToString("yyyy-MM-dd"));
            Db.eTime_ExecuteNonQuery("insert into Perform_EmployeesPerformReview (MainEmployeeId, ReviewFormId, EmployeeId, ManagerId, ParticipantType) values (9710, 971, 9710, 0, 'Self')");
            Db.eTime_ExecuteNonQuery("insert into EmployeeReportingManagers (EmployeeId, ReportingManagerId) values (9710, 9711)");
            Db.eTime_ExecuteNonQuery("insert into LeaveTypes (LeaveTypeId, LeaveTypeCode, LeaveTypeName) values (971, 'CL97', 'Casual 97')");
            Db.eTime_ExecuteNonQueryWithParameters("insert into EmployeeLeaveEntries (EmployeeId, LeaveTypeId, LeaveDate, LeaveApplicationStatus, AppliedDate) values (9710, 971, @p0, 'Applied', @p0)", "", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
            Db.eTime_ExecuteNonQuery("insert into Onboarding_HelpdeskCategory (HelpDeskCategoryId, HelpDeskCategoryName, EmployeeIds, EscalationMailIds, EscalateAfterDays) values (971, 'IT 97', '9712,', 'lead97@example.com', 3)");
            Db.eTime_ExecuteNonQueryWithParameters("insert into Onboarding_EmployeeHelpDeskTicket (EmployeeHelpDeskTicketId, TicketNo, EmployeeId, HelpDeskCategoryId, IssueDescription, TicketStatus, CreatedOn) values (971, 'T971', 9710, 971, 'Laptop broken', 'Open', @p0)", "", DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd 10:00:00"));
            Db.eTime_ExecuteNonQuery("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, email, LastPing) VALUES (975, 'Store 975', 'S975', 'SN975', 'devices97@example.com', '2020-01-01 10:00:00')");
            string strTemplateFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts97");
            Directory.CreateDirectory(strTemplateFolder);
            File.WriteAllText(Path.Combine(strTemplateFolder, "DeviceOffline97.html"), "$$DeviceCount$$ offline: $$table$$");
            // Last-run dates in 2020 make the offline-device, performance-reminder,
            // manager-reminder and ticket jobs due today.
            var objService = new DataCollectorService
            {
                CloudAccountName = "TestOffice", LastLogin = DateTime.Now, IsSendOfflineDeviceMail = "True", SendOfflineDeviceMailLastRun = new DateTime(2020, 1, 1),
                IsSendPerformenceReminderMail = 1, SendPerformenceReminderLastRun = "2020-01-01", IsSendReminderForReportingManager = 1, SendReportingManagerReminderLastRun = "2020-01-01",
                CloseAndEscalateTicketLastRun = "2020-01-01", DocumentExpirationMailLastRun = DateTime.Today
            };
            DatabaseGlobal.objListDataCollectorService = new List<DataCollectorService> { objService };
            // The template file holds only two placeholders, so the body built from it contains
            // the device count and the table listing the device's name.
            var objWorker = new DataCollectorWorkerProcessDAL { strHTMLTemplateDeviceOffline = Path.Combine(strTemplateFolder, "DeviceOffline97.html") };

            objWorker.RunDataCollectorService();

            // Waits while any of the four jobs' running flags is set, for at most 600 × 100 ms =
            // 60 seconds, since the jobs run apart from the calling thread.
            for (int intWait = 0; intWait < 600 && (objService.IsSendOfflineDeviceMailRunning || objService.IsSendPerformenceReminderRunning || objService.IsReportingManagerReminderRunning || objService.IsCloseAndEscalateTicketRunning); intWait++)
                Thread.Sleep(100);
            // RemindBeforeEmployee is reset before the assertions, so later tests see 0 again.
            Db.eTime_ExecuteNonQuery("update Perform_MasterSettings set RemindBeforeEmployee=0");
            Func<string, DataRow> Mail = strTo => Db.eTime_ReturnDataTableWithParameters("select * from WeeklyMails where toMailId=@p0", "", strTo).Rows.Cast<DataRow>().Single();
            // The subject shows "-3" for a self-assessment ending 3 days ahead.
            Assert.Equal("Due days for Performence form Review 97 Due days -3", Mail("self97@example.com")["Subject"]);
            Assert.Equal("Pending approvals - Employee 9711", Mail("manager97@example.com")["Subject"]);
            // The escalation mail goes to the category's escalation address, with agent 9712's
            // mail, resolved from the "9712," list, in copy.
            Assert.Equal("agent97@example.com,", Mail("lead97@example.com")["CMailIds"]);
            Assert.Equal("Escalated", Db.eTime_ExecuteScalarStr("select TicketStatus from Onboarding_EmployeeHelpDeskTicket where EmployeeHelpDeskTicketId=971", ""));
            Assert.Contains("Store 975", (string)Mail("devices97@example.com")["BodyContent"]);
            // Only the ticket job's last-run column is checked for today's date.
            Assert.Equal(strToday, Convert.ToDateTime(Db.eTime_ExecuteScalarStr("select CloseAndEscalateTicketLastRun from DataCollectorService", "")).ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// An HttpListener on a free local port answers one request with "Message sent". Today's
        /// 00:01 punch of 9715 must be sent with the template filled in, the "##" of the stored URL
        /// turned into "&amp;" and spaces encoded as %20. The log row must record the text, the
        /// gateway's answer and IsSuccess 1, and the punch's SMSFlag must become 1.
        /// </summary>
        [Fact]
        public void TheAllInOutSmsJobSendsEachNewPunchAndLogsTheGatewaysAnswer()
        {
            using (var objGateway = new HttpListener())
            {
                int intPort = ServiceTests.FreePort();
                objGateway.Prefixes.Add("http://127.0.0.1:" + intPort + "/");
                objGateway.Start();
                string strRequest = "";
                var objServer = new Thread(() =>
                {
                    try
                    {
                        var objContext = objGateway.GetContext();
                        strRequest = objContext.Request.Url.PathAndQuery;
                        byte[] arrAnswer = System.Text.Encoding.ASCII.GetBytes("Message sent");
                        objContext.Response.OutputStream.Write(arrAnswer, 0, arrAnswer.Length);
                        objContext.Response.Close();
                    }
                    catch (HttpListenerException) { }
                }) { IsBackground = true };
                objServer.Start();
                // The URL template carries placeholders for the number and the text, and
                // AllInOutText builds the text from the name, direction and time.
                Db.eTime_ExecuteNonQueryWithParameters("update SMSSettings set SMSURL=@p0, UserName='u', SMSPassword='', SenderId='HR', AllInOutText='$$EmployeeName$$ $$AttDirection$$ $$LogTime$$', SuccessStatusValue='sent'", "", "http://127.0.0.1:" + intPort + "/send?to=$$MobileNumber$$##text=$$MessageText$$");
                Db.eTime_ExecuteNonQuery("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceLocation) VALUES (977, 'Gate 977', 'G977', 'SN977', 1)");
                AddEmployee(9715, "");
                Db.eTime_ExecuteNonQuery("update Employees set ContactNo='9000975', Location=1 where EmployeeId=9715");
                TestDatabase.AddDeviceLog(977, DateTime.Now.ToString("yyyy-MM-dd HH:mm"), "9715", DateTime.Today.ToString("yyyy-MM-dd") + " 00:01:00", "0", "1", "in");
                var objService = new DataCollectorService { CloudAccountName = "TestOffice", LastLogin = DateTime.Now, SendSMSAllInOut = 1, SendSMSForAllInOutLastRun = DateTime.Today.ToString("yyyy-MM-dd") };
                DatabaseGlobal.objListDataCollectorService = new List<DataCollectorService> { objService };

                new DataCollectorWorkerProcessDAL().RunDataCollectorService_SendSMSAllInOut();

                // The job runs apart from the caller, so the test polls for the log row for up to
                // 300 × 100 ms = 30 seconds.
                for (int intWait = 0; intWait < 300 && Db.eTime_ExecuteScalarInt("select count(*) from MessageLogs where SMSLogMobileNumber='9000975'") == 0; intWait++)
                    Thread.Sleep(100);
                Assert.Equal("/send?to=9000975&text=Employee%209715%20in%2000:01:00", strRequest);
                var objLog = Db.eTime_ReturnDataTable("select * from MessageLogs where SMSLogMobileNumber='9000975'").Rows.Cast<DataRow>().Single();
                Assert.Equal("Employee 9715 in 00:01:00", objLog["MessageText"]);
                Assert.Equal("Message sent", objLog["Status"]);
                Assert.Equal(1, Convert.ToInt32(objLog["IsSuccess"]));
                Assert.Equal(1, Db.eTime_ExecuteScalarInt("select SMSFlag from DeviceLogs_" + DateTime.Today.ToString("M_yyyy") + " where UserId='9715'"));
            }
        }

        /// <summary>
        /// The per-star weight is the question's weight divided by the scale's stars: the four-star
        /// scale gives 60 / 4 = 15 and 40 / 4 = 10. Competency, structure and form are each refused
        /// a second time by name. Competency and structure can no longer be deleted once the form
        /// uses them.
        /// </summary>
        [Fact]
        public void AReviewFormIsSavedWithItsGoalsWeightedPerStarOverItsStructureAndCompetency()
        {
            var objPerformence = new PerformenceSystemManagement();
            Assert.Equal("Competency Saved Successfully.", objPerformence.AddEditCompetencyRepositary(new Perform_CompetencyRepositary { CompetencyName = "Delivery 97", CompetencyDescription = "On time" }));
            Assert.Equal("Competency is already exist.", objPerformence.AddEditCompetencyRepositary(new Perform_CompetencyRepositary { CompetencyName = "Delivery 97" }));
            Assert.Equal("ReviewStructure Saved Successfully.", objPerformence.AddEditReviewStructure(new Perform_ReviewStructure { ReviewStructureName = "Yearly 97", ReviewPeroid = "Annually", IsEmployeeReviewHimself = 1, IsManagerReviewEmployee = 1 }));
            Assert.Equal("ReviewStructure is already exist.", objPerformence.AddEditReviewStructure(new Perform_ReviewStructure { ReviewStructureName = "Yearly 97" }));
            objPerformence.AddEditRatingScale(new Perform_RatingScale { ScaleName = "Four point 97", TotalStarNumber = 4 });
            int intCompetencyId = Db.eTime_ExecuteScalarInt("select CompetencyRepositaryId from Perform_CompetencyRepositary where CompetencyName='Delivery 97'");
            int intStructureId = Db.eTime_ExecuteScalarInt("select ReviewStructureId from Perform_ReviewStructure where ReviewStructureName='Yearly 97'");
            int intScaleId = Db.eTime_ExecuteScalarInt("select RatingScaleId from Perform_RatingScale where ScaleName='Four point 97'");

            // GetReviewForm("0") returns a blank form whose question list already has entries at
            // indexes 0 and 1, which are replaced in place.
            var objForm = objPerformence.GetReviewForm("0");
            objForm.ReviewFormName = "Annual 97";
            objForm.ReviewStructureId = intStructureId;
            objForm.ReviewPeriodBeginMonth = "2032-01-01";
            objForm.ReviewPeriodEndMonth = "2032-12-31";
            objForm.objPerform_ReviewFormQuestionaireList[0] = new Perform_ReviewFormQuestionaire { Question = "Ships on time", CompetencyRepositaryId = intCompetencyId, RatingScaleId = intScaleId, Weightage = 60, IsBelongToSelf = 1 };
            objForm.objPerform_ReviewFormQuestionaireList[1] = new Perform_ReviewFormQuestionaire { Question = "Helps the team", RatingScaleId = intScaleId, Weightage = 40 };
            Assert.Equal("ReviewForm Saved Successfully.", objPerformence.SaveReviewForm(objForm));
            Assert.Equal("Review Form is already exist.", objPerformence.SaveReviewForm(new Perform_ReviewForm { ReviewFormName = "Annual 97" }));

            var objSaved = objPerformence.GetReviewForm(Db.eTime_ExecuteScalarInt("select ReviewFormId from Perform_ReviewForm where ReviewFormName='Annual 97'").ToString());
            Assert.Equal(intStructureId, objSaved.ReviewStructureId);
            Assert.Equal("2032-12-31", objSaved.ReviewPeriodEndMonth);
            Assert.Equal(new[] { "Ships on time|15", "Helps the team|10" }, Db.eTime_ReturnDataTableWithParameters("select Question, PerStarWeightage from Perform_ReviewFormQuestionaire where ReviewFormId=@p0 order by ReviewFormQuestionaireId", "", objSaved.ReviewFormId).Rows.Cast<DataRow>().Select(r => r[0] + "|" + Convert.ToDecimal(r[1]).ToString("0.##")));
            Assert.Equal("Competency is already assigned to review form.", objPerformence.DeleteCompetencyRepositary(intCompetencyId.ToString()));
            Assert.Equal("ReviewStructure is already assigned.", objPerformence.DeleteReviewStructure(intStructureId.ToString()));
        }

        /// <summary>The SQL Server stand-in runs a procedure the database keeps (db/procedures): the command's
        /// parameters bind to the body's by name, whatever their order (the body reads @PayrollMonth first).</summary>
        [Fact]
        public void AStoredProcedureTakesTheCommandsParametersByName()
        {
            // The procedure is called with @EmployeeIds before @PayrollMonth. The single row for
            // 9592, paid by bank transfer with 1234 net for August 2035, must come back.
            AddEmployee(9592, "");
            Db.eTime_ExecuteNonQueryWithParameters("UPDATE Employees SET ModeOfPayment='BankTransfer' WHERE EmployeeId=@p0", "", 9592);
            Db.eTime_ExecuteNonQueryWithParameters("INSERT INTO PRoll_EmployeeNetEarnings (EmployeeId, PayrollMonth, NetEarning) VALUES (@p0, '2035-08-01', 1234)", "", 9592);

            DataTable objTable = Procedure("usp_PRoll_GetBankTransferEmployees", "@EmployeeIds", "9592", "@PayrollMonth", "2035-08-01");

            Assert.Equal(new[] { "9592|1234" }, objTable.Rows.Cast<DataRow>().Select(r => r["EmployeeId"] + "|" + Convert.ToDecimal(r["NetEarning"]).ToString("0.##")));
        }

        /// <summary>A procedure the database does not keep is refused, called by name or by EXEC.</summary>
        [Fact]
        public void AProcedureTheDatabaseDoesNotKeepIsRefused()
        {
            // The same message is expected whether the missing procedure is run as a
            // stored-procedure command or through EXEC; any DbException subtype is accepted.
            Assert.Equal("Could not find stored procedure 'usp_NoSuchProcedure'.", Assert.ThrowsAny<DbException>(() => Procedure("usp_NoSuchProcedure")).Message);
            Assert.Equal("Could not find stored procedure 'usp_NoSuchProcedure'.", Assert.ThrowsAny<DbException>(() => new TorroTec.DataAccessLayer.BankTransferManagement().SmartOfficePayroll_ExecuteNonQuery("EXEC usp_NoSuchProcedure")).Message);
        }

        /// <summary>A stored procedure called as the payroll library calls one: CommandType.StoredProcedure on its connection, values by name.</summary>
        static DataTable Procedure(string strName, params string[] arrNamesAndValues)
        {
            // OpenConnection runs first; the command is then created on
            // TorroTec.DatabaseGlobal.objOleDbConnection, cast to DbConnection. Names and values
            // are read in pairs, two at a time, so an odd-length array reads past its end.
            new TorroTec.DataAccessLayer.BankTransferManagement().OpenConnection();
            using (DbCommand objCommand = ((DbConnection)TorroTec.DatabaseGlobal.objOleDbConnection).CreateCommand())
            {
                objCommand.CommandText = strName;
                objCommand.CommandType = CommandType.StoredProcedure;
                for (int i = 0; i < arrNamesAndValues.Length; i += 2)
                {
                    DbParameter objParameter = objCommand.CreateParameter();
                    objParameter.ParameterName = arrNamesAndValues[i];
                    objParameter.Value = arrNamesAndValues[i + 1];
                    objCommand.Parameters.Add(objParameter);
                }
                var objTable = new DataTable();
                // DataTable.Load consumes the whole reader before it is disposed, so the table
                // outlives the command.
                using (DbDataReader objReader = objCommand.ExecuteReader()) objTable.Load(objReader);
                return objTable;
            }
        }

        /// <summary>
        /// A pushed bio file holds a USER line and an FP line of tab-separated key=value fields. It
        /// must give an EmployeesBio row valid until 31 December and a UsersFP row with FID 3, size
        /// 1280 and template TPL97 for device 978, and the file must be deleted.
        /// </summary>
        [Fact]
        public void APushedBioFileStoresTheUserWithItsValidityAndTheTemplateWithItsSize()
        {
            string strFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EmployeeBio");
            Directory.CreateDirectory(strFolder);
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceLogs"));
            string strFile = Path.Combine(strFolder, "SN978_978_2032-05-02 08-15-30");
            File.WriteAllText(strFile, "USER PIN=9720\tName=Asha Rao\tPasswd=\tCard=\tGrp=1\tPri=0\tValidFromDate=2032-01-01\tValidToDate=2032-12-31\nFP PIN=9720\tFID=3\tsize=1280\tValid=1\tTMP=TPL97\n");

            new PushDataCollector_Service().timer1_Elapsed(null, null);

            Assert.False(File.Exists(strFile));
            Assert.Equal(new DateTime(2032, 12, 31), Convert.ToDateTime(Db.eTime_ExecuteScalar("select ValidToDate from EmployeesBio where EmployeeCodeInDevice='9720' and DeviceId=978")));
            Assert.Equal("3|1280|TPL97", Db.eTime_ExecuteScalarStr("select FID || '|' || Size || '|' || FingerPrint from UsersFP where EmployeeCodeInDevice='9720' and DeviceId=978"));
            // The stored template is the one an upload to other devices sends.
            string strBioIds = "", strFPs = "", strFPVersions = "", strFaceVersions = "";
            // The templates come back "$"-terminated, "3$" and "TPL97$"; strFPs is trimmed before
            // comparing.
            new EmployeeDAL().GetEmployeeTemplates_AllModel("9720", ref strBioIds, ref strFPs, ref strFPVersions, ref strFaceVersions, "978");
            Assert.Equal("3$|TPL97$", strBioIds + "|" + strFPs.Trim());
        }

        /// <summary>
        /// IsParallelDatabaseDownload, set in the row, must read back through
        /// GetDeviceSettingsDetails. The daily LOP row of category 979 must read back its first
        /// late band's maximum 30, its deduction 25 and its salary heads "1,2".
        /// </summary>
        [Fact]
        public void TheDeviceSettingsAndACategorysDailyLopBandsAreReadBack()
        {
            Db.eTime_ExecuteNonQuery("update DeviceSettings set IsParallelDatabaseDownload=1");
            Assert.Equal(1, Db.GetDeviceSettingsDetails().IsParallelDatabaseDownload);

            Db.eTime_ExecuteNonQuery("INSERT INTO PRoll_DailyLOPSettings (CategoryId, IsDailyLateEarlySettings, LateDuration1Max, LateDuration1DeductionPer, SalaryHeadIds) VALUES (979, 1, 30, 25, '1,2')");
            DailyLOPSettings objSettings = Db.GetDailyLOPSettingsDetails(979);
            Assert.Equal("30|25|1,2", objSettings.LateDuration1Max + "|" + objSettings.LateDuration1DeductionPer + "|" + objSettings.SalaryHeadIds);
        }

        // With no device settings row the defaults are read. The row is put back afterwards.
        [Fact]
        public void NoDeviceSettingsRowGivesTheDefaults()
        {
            // Snapshot of the row, reinserted in finally with every column; Rows[0] needs the row
            // to exist when the test starts.
            DataTable dtSaved = Db.eTime_ReturnDataTable("select * from DeviceSettings");
            try
            {
                Db.eTime_ExecuteNonQuery("delete from DeviceSettings");
                Assert.Equal(0, Db.GetDeviceSettingsDetails().DownloadInterval);
            }
            finally
            {
                Db.eTime_InsertWithParameters("DeviceSettings", new Hashtable(dtSaved.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => dtSaved.Rows[0][c])));
            }
        }

        /// <summary>
        /// TotalEmployee must equal the active employee count as a string; BillingAmount must be 1
        /// and BillingPeriod empty.
        /// </summary>
        [Fact]
        public void TheCloudSubscriptionCountsTheActiveEmployeesAndBillsAtLeastOne()
        {
            CloudSubscriptionDetails objSubscription = Db.GetCloudSubscriptionDetails();

            Assert.Equal(new EmployeeDAL().GetActiveEmployeeCount().ToString(), objSubscription.TotalEmployee);
            Assert.Equal(1m, objSubscription.BillingAmount);
            Assert.Equal("", objSubscription.BillingPeriod);
        }

        /// <summary>
        /// The CSV header names the columns, and code MSG978 must be stored as group id 978 for
        /// E9721. A later single update of EmployeeName through UpdateEmployeeSelectedDetails must
        /// store the text exactly as given.
        /// </summary>
        [Fact]
        public void TheSelectedDetailsImportSetsAnEmployeesMultiShiftGroup()
        {
            AddEmployee(9721, "");
            Db.eTime_ExecuteNonQuery("INSERT INTO MultiShiftGroups (MultiShiftGroupId, MultiShiftGroupSName, MultiShiftGroupFName, ShiftIds) VALUES (978, 'MSG978', 'Two shifts', '951,952,')");
            string strFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SelectedDetails9721.csv");
            File.WriteAllText(strFile, "EmployeeCode,MultiShiftGroup\nE9721,MSG978\n");

            Assert.Equal("Total 1 Employees Updated Successfully.", new EmployeeDAL().ImportEmployeeSelectedDetails(strFile, "admin", new List<string> { "EmployeeCode", "MultiShiftGroup" }));
            Assert.Equal(978, Db.eTime_ExecuteScalarInt("select MultiShiftGroup from Employees where EmployeeId=9721"));
            // The workbook import stores each cell through a parameter: the stored value is the cell's text as it stands.
            new EmployeeDAL().UpdateEmployeeSelectedDetails(9721, "EmployeeName", "Asha Rao");
            Assert.Equal("Asha Rao", Db.eTime_ExecuteScalarStrWithParameters("select EmployeeName from Employees where EmployeeId=@p0", "", 9721));
        }

        [Fact]
        public void TheWorkbookImportUpdatesAnEmployeeWithTheContactPlaceAndRemarksInItsAuditRow()
        {
            // The row as ImportEmployeeDetailsFromExcelXLSX builds it from a sheet line; the second import carries the
            // sheet's contact, place of birth and remarks cells for the employee the first one added.
            Func<Hashtable> Row = () => new Hashtable
            {
                { "EmployeeCode", "E9722" }, { "EmployeeName", "Employee 9722" }, { "EmployeeCodeInDevice", "9722" }, { "Company", "Default" },
                { "Department", "Default" }, { "Location", "None" }, { "Designation", "None" }, { "Grade", "None" }, { "Team", "None" },
                { "Category", "Default" }, { "EmployementType", "None" }, { "Gender", "Female" }, { "DOJ", "2032-02-01" },
                { "DOC", "2032-08-01" }, { "DOB", "1994-05-06" }, { "CardNumber", "" }, { "UIDNo", "" }, { "PANNo", "" }, { "VoterIdNo", "" },
                { "Status", "Working" }, { "DOR", "3000-01-01" }, { "HolidayGroupCode", "" }, { "ShiftGroupCode", "" }, { "ReportingManagerList", "" },
                { "LastModifiedBy", "admin" }, { "LastUpdatedOn", "2032-05-01 10:00:00" }
            };
            // An empty string is ImportEmployee's success result; this first call creates E9722.
            Assert.Equal("", new EmployeeDAL().ImportEmployee(Row(), ""));
            Hashtable objRow = Row();
            objRow.Add("ContactNo", "9000097");
            objRow.Add("PlaceOfBirth", "Pune");
            objRow.Add("Remarks", "Rejoined");

            Assert.Equal("", new EmployeeDAL().ImportEmployee(objRow, ""));
            Assert.Equal("9000097|Pune|Rejoined", Db.eTime_ExecuteScalarStr("select a.ContactNo || '|' || a.PlaceOfBirth || '|' || a.Remarks from EmployeesAudit a join Employees e on e.EmployeeId=a.EmployeeId where e.EmployeeCode='E9722'"));
        }

        /// <summary>
        /// The employee import must report "Total 2", so the 11-field line is imported as well. The
        /// document import must store only the second line (P7402B), report "Total 1" and name
        /// E7402 for the blank issue date.
        /// </summary>
        [Fact]
        public void TheEmployeeAndDocumentImportsReportABadRowAndGoOn()
        {
            // An employee line of 11 fields (no gender onwards), then a full one.
            AddEmployee(7402, "");
            string strFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Employees7401.csv");
            File.WriteAllText(strFile, "EmployeeCode,EmployeeName\nE7401,Employee 7401,7401,Default,Default,None,None,None,None,Default,None\nE7403,Employee 7403,7403,Default,Default,None,None,None,None,Default,None,F,2032-01-01,2032-07-01,1990-01-01\n");
            Assert.Equal("Total 2 Employees Imported Successfully.", new EmployeeDAL().ImportEmployeeDetailsFromExcel(strFile, "admin"));

            // A document line with a blank issue date, then a full one.
            Db.eTime_ExecuteNonQuery("INSERT INTO DocumentMaster (DocumentMasterId, DocumentName) VALUES (7400, 'Passport 7400')");
            strFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Documents7402.csv");
            File.WriteAllText(strFile, "EmployeeCode,EmployeeName\nE7402,Employee 7402,P7402A,Passport 7400,Pune,Government,,2032-01-01,2042-01-01,0,0,0,,First\nE7402,Employee 7402,P7402B,Passport 7400,Pune,Government,2032-01-01,2032-01-01,2042-01-01,0,0,0,,Second\n");
            string strResult = new EmployeeDAL().ImportEmployeeDocumentMasterEntries(strFile);
            Assert.StartsWith("Total 1 Records Imported Successfully", strResult);
            Assert.Contains("Invalid document date for employee E7402", strResult);
            Assert.Equal("P7402B", Db.eTime_ExecuteScalarStr("select group_concat(DocumentNumber) from EmployeeDocumentMaster where EmployeeId=7402"));
        }

        /// <summary>
        /// Employee 7404 is marked deleted with RecordStatus 0. Importing E7404 again must create a
        /// new active record, and the audit row must go to it: none for id 7404 and one for the
        /// active E7404.
        /// </summary>
        [Fact]
        public void AnEmployeeCodeOfADeletedEmployeeImportedAgainGetsItsAuditOnTheNewRecord()
        {
            AddEmployee(7404, "");
            Db.eTime_ExecuteNonQuery("update Employees set RecordStatus=0 where EmployeeId=7404");
            Hashtable objRow = new Hashtable
            {
                { "EmployeeCode", "E7404" }, { "EmployeeName", "Employee 7404" }, { "EmployeeCodeInDevice", "7404" }, { "Company", "Default" },
                { "Department", "Default" }, { "Location", "None" }, { "Designation", "None" }, { "Grade", "None" }, { "Team", "None" },
                { "Category", "Default" }, { "EmployementType", "None" }, { "Gender", "Male" }, { "DOJ", "2032-02-01" },
                { "DOC", "2032-08-01" }, { "DOB", "1990-01-01" }, { "CardNumber", "" }, { "UIDNo", "" }, { "PANNo", "" }, { "VoterIdNo", "" },
                { "Status", "Working" }, { "DOR", "3000-01-01" }, { "HolidayGroupCode", "" }, { "ShiftGroupCode", "" }, { "ReportingManagerList", "" },
                { "LastModifiedBy", "admin" }, { "LastUpdatedOn", "2032-05-01 10:00:00" }
            };

            Assert.Equal("", new EmployeeDAL().ImportEmployee(objRow, ""));
            Assert.Equal("0|1", Db.eTime_ExecuteScalarStr("select (select count(*) from EmployeesAudit where EmployeeId=7404) || '|' || (select count(*) from EmployeesAudit a join Employees e on e.EmployeeId=a.EmployeeId where e.EmployeeCode='E7404' and e.RecordStatus=1)"));
        }

        /// <summary>
        /// A transfer effective 2 June, the range's last day, must list employee 7410 with the new
        /// department 2 and device code 7410, each list ending in a comma.
        /// </summary>
        [Fact]
        public void AnEmployeeTransferredWithinTheRangeIsListedWithTheDepartmentAndDeviceCode()
        {
            AddEmployee(7410, "");
            Db.eTime_ExecuteNonQuery("INSERT INTO EmployeeTransfer (EmployeeId, CompanyId, DepartmentId, CategoryId, EffectiveFrom, TransferRemarks) VALUES (7410, 1, 2, 1, '2032-06-02', '')");
            string strEmployeeIds = "", strDepartmentIds = "", strCodes = "";

            new EmployeeDAL().GetEmployeeIdsDepartmentIdsForZoneForEmployeeTransfer("EmployeeId=7410", ref strEmployeeIds, ref strDepartmentIds, ref strCodes, new DateTime(2032, 6, 1), new DateTime(2032, 6, 2));

            Assert.Equal("7410,|2,|7410,", strEmployeeIds + "|" + strDepartmentIds + "|" + strCodes);
        }

        /// <summary>
        /// With adding by location on, employee 7405 at location 7400 must be queued for the U
        /// Series device there. CmdParmStr holds Base64 of UTF-8 JSON and is decoded, so an
        /// accented name and card 74050 can be checked as text.
        /// </summary>
        [Fact]
        public void AnEmployeeAddedToTheUSeriesDevicesOfItsLocationIsSentWithItsCardAndName()
        {
            AddEmployee(7405, "");
            Db.eTime_ExecuteNonQuery("update Employees set EmployeeName='José 7405', Location=7400 where EmployeeId=7405");
            Db.eTime_ExecuteNonQuery("INSERT INTO EmployeesBio (EmployeeCodeInDevice, CardNumber) VALUES ('7405', '74050')");
            Db.eTime_ExecuteNonQuery("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, DeviceLocation, DeviceModel) VALUES (7400, 'Gate 7400', 'G7400', 'SN7400', '7400', 'U Series')");
            Db.eTime_ExecuteNonQuery("update MasterSettings set IsAddUserInDeviceByLocation=1");
            try
            {
                new EmployeeDAL().AddEmployeeInDevice(7405);
            }
            finally
            {
                Db.eTime_ExecuteNonQuery("update MasterSettings set IsAddUserInDeviceByLocation=0");
            }

            string strPerson = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(Db.eTime_ExecuteScalarStr("select CmdParmStr from DeviceCommands where SerialNumber='SN7400'")));
            Assert.Contains("\"name\":\"José 7405\",\"idcardNum\":\"74050\"", strPerson);
        }

        /// <summary>
        /// Static raw SQL runner shared by every test and helper of this class.
        /// </summary>
        static readonly SettingsDAL Db = new SettingsDAL();

        /// <summary>
        /// Formats one slot as "in|out|duration|late|early", or "" when its in time is null, so an
        /// unused slot matches an empty expectation.
        /// </summary>
        static string Slot(string strIn, string strOut, int intDuration, int intLateBy, int intEarlyBy)
        {
            return strIn == null ? "" : string.Join("|", strIn, strOut, intDuration, intLateBy, intEarlyBy);
        }

        /// <summary>
        /// Inserts a working employee in company, department and category 1 with the given mail, or
        /// returns early if the id exists, so tests and theory cases may ask for the same id more
        /// than once. The stored name is "Employee " plus the id, not the second argument.
        /// </summary>
        static void AddEmployee(int intEmployeeId, string strEMail)
        {
            if (Db.eTime_ExecuteScalarIntWithParameters("select count(*) from Employees where EmployeeId=@p0", "", intEmployeeId) > 0) return;
            Db.eTime_ExecuteNonQueryWithParameters("INSERT INTO Employees (EmployeeId, EmployeeCode, EmployeeName, EmployeeCodeInDevice, CompanyId, DepartmentId, CategoryId, RecordStatus, DOJ, DOR, Status, EMail) VALUES (@p0, @p1, @p2, @p3, 1, 1, 1, 1, '2020-01-01', '3000-01-01', 'Working', @p4)",
                "", intEmployeeId, "E" + intEmployeeId, "Employee " + intEmployeeId, intEmployeeId.ToString(), strEMail);
        }
    }
}
