using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
    /// card upload, the appraisal set-up, and the multi-shift attendance (May 2032, employees 95xx, masters 95x).
    /// </summary>
    public class LibraryTests
    {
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
            object objDAL = Activator.CreateInstance(typeof(DepartmentDAL).Assembly.GetType("ralroNor.Data_Access_Layler." + strClass));
            Func<string, object[], string> Call = (strMethod, arrArguments) => (string)objDAL.GetType().GetMethod(strMethod).Invoke(objDAL, arrArguments);
            Func<int, string, Hashtable> Row = (intId, strName) => new Hashtable { { strIdColumn, intId }, { strCodeColumn, "T" + strClass }, { strNameColumn, strName } };
            string strSelect = "select " + strIdColumn + " from " + strTable + " where " + strCodeColumn + "=@p0";

            Assert.Contains("Success", Call("AddorEdit" + strEntity, new object[] { Row(0, "First name"), "" }));
            int intId = Db.eTime_ExecuteScalarIntWithParameters(strSelect, "", "T" + strClass);
            Assert.NotEqual("", Call("validate" + strEntity, new object[] { Row(0, "Another") }));
            Assert.Equal("", Call("validate" + strEntity, new object[] { Row(intId, "First name") }));
            Assert.Contains("Success", Call("AddorEdit" + strEntity, new object[] { Row(intId, "Second name"), strIdColumn + "=" + intId }));
            Assert.Equal("Second name", Db.eTime_ExecuteScalarStrWithParameters("select " + strNameColumn + " from " + strTable + " where " + strIdColumn + "=@p0", "", intId));
            Assert.Contains("Deleted Successfully", Call("Delete" + strEntity, new object[] { intId }));
            Assert.Equal(0, Db.eTime_ExecuteScalarIntWithParameters(strSelect, "", "T" + strClass));
        }

        [Fact]
        public void ARoleGroupKeepsItsMembersAndADocumentAndAStatusCodeAreSavedAndRemoved()
        {
            var objRoleGroupDAL = new RoleGroupDAL();
            Assert.Equal("Saved Successfully.", objRoleGroupDAL.AddRoleGroup("0", "Auditors", "Audit team", "9501,9502,"));
            int intRoleGroupId = Db.eTime_ExecuteScalarIntWithParameters("select RoleGroupId from RoleGroup where RoleGroupName=@p0", "", "Auditors");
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
            Assert.Equal("W", objCustomizeStatusCodeDAL.getCustomizeStatusCode().Select("MainStatusCode='WO'").Single()["CustomStatusCode"]);
            objCustomizeStatusCodeDAL.DeleteCustomizeStatusCode("WO");
            Assert.Empty(objCustomizeStatusCodeDAL.getCustomizeStatusCode().Select("MainStatusCode='WO'"));
        }

        [Fact]
        public void ImportedHolidaysReplaceTheSameDayAndMakeTheirGroup()
        {
            var objHolidayDAL = new HolidayDAL();
            for (int intImport = 0; intImport < 2; intImport++)
                objHolidayDAL.ImportHoliday(new Hashtable { { "HolidayGroupCode", "IMP95" }, { "HolidayName", "Founders Day" }, { "HolidayType", "Mandatory" }, { "HolidayDate", "2032-05-20" }, { "CompanyId", 1 }, { "RecordStatus", 1 } }, "");

            int intGroupId = Db.eTime_ExecuteScalarIntWithParameters("select HolidayGroupId from HolidayGroups where HolidayGroupCode=@p0", "", "IMP95");
            Assert.True(intGroupId > 0);
            Assert.Equal(1, Db.eTime_ExecuteScalarIntWithParameters("select count(*) from Holidays where HolidayGroupId=@p0 and HolidayName=@p1", "", intGroupId, "Founders Day"));
            Assert.Equal("Holidays exists in this HolidayGroup, You can not delete", new HolidayGroupDAL().DeleteHolidayGroup(intGroupId));
        }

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

        [Fact]
        public void TheDeviceStatusJobMailsTheOfflineDevicesThroughTheConfiguredServer()
        {
            using (var objServer = new SmtpListener())
            {
                Db.eTime_ExecuteNonQueryWithParameters("update MailDetails set email=@p0, SMTPHost='127.0.0.1', Port=@p1, EnableSSL=0, SMTPUserName='', SMTPPassword=''", "", "hr@example.com", objServer.Port.ToString());
                Db.eTime_ExecuteNonQuery("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, email, TimeOut, LastPing) VALUES (951, 'Gate 951', 'G951', 'SN951', 'admin@example.com', 30, '2020-01-01 10:00:00')");

                new PushDataCollector_Service().timer5_SendDeviceStatus(null, null);

                string strMail = objServer.Received();
                Assert.Contains("RCPT TO:<admin@example.com>", strMail);
                Assert.Contains("Biometrics Devices Status", strMail);
                Assert.Contains("G951", strMail);
            }
        }

        [Fact]
        public void TheDocumentExpiryJobQueuesAReminderForADocumentAboutToExpire()
        {
            DatabaseGlobal.MultiDomainConnectionString = "Data Source=testdata;Initial Catalog=TestOffice";
            AddEmployee(9510, "doc@example.com");
            Db.eTime_ExecuteNonQuery("insert into DocumentMaster (DocumentMasterId, DocumentName) values (951, 'Passport')");
            Db.eTime_ExecuteNonQueryWithParameters("insert into EmployeeDocumentMaster (EmployeeId, DocumentMasterId, DocumentNumber, DocumentStartDate, DocumentExpiredOnDate, EmailAlertSentBeforeDays, EmailNotificationMailIds) values (9510, 951, 'P-77', '2020-01-01', @p0, 10, 'hr@example.com')", "", DateTime.Today.AddDays(5).ToString("yyyy-MM-dd"));
            var objService = new DataCollectorService { CloudAccountName = "TestOffice" };
            if (DatabaseGlobal.objListDataCollectorService == null) DatabaseGlobal.objListDataCollectorService = new List<DataCollectorService>();
            DatabaseGlobal.objListDataCollectorService.Add(objService);

            new DataCollectorWorkerProcessDAL().SendDocumentReminderExpirationMail(objService);

            var objMail = Db.eTime_ReturnDataTableWithParameters("select * from WeeklyMails where toMailId=@p0", "", "doc@example.com").Rows.Cast<DataRow>().Single();
            Assert.Equal("Document Expiration Alert - Passport Document Number - P-77", objMail["Subject"]);
            Assert.Equal("hr@example.com", objMail["CMailIds"]);
            Assert.Equal(0, Convert.ToInt32(objMail["IsMailSent"]));
        }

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
            Assert.Equal("DATA UPDATE USERINFO PIN=V952\tName=Asha Rao\tCard=", objCommand["DeviceCommand"]);
            Assert.Equal("Pending", objCommand["Status"]);
        }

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
        // worked time under the category's "No System Entry" rule); the night slot ends on the next day.
        [Theory]
        [InlineData(9531, "06:02,09:58", "06:02|09:58|236|0|0", "", "")]
        [InlineData(9532, "06:10,10:00,17:00,20:50", "06:10|10:00|230|10|0", "17:00|20:50|230|0|10", "")]
        [InlineData(9533, "21:40,+06:05", "", "21:40|21:40|0|0|0", "21:40|06:05|505|0|0")]
        [InlineData(9534, "22:20,+05:30", "", "", "22:20|05:30|430|20|30")]
        public void EachSlotOfAMultiShiftDayTakesThePunchesInItsWindowAndTheNightSlotEndsNextDay(int intEmployeeId, string strPunches, string strMorning, string strEvening, string strNight)
        {
            lock (Gate)
            {
                if (!MultiShiftMastersMade)
                {
                    Db.eTime_ExecuteNonQuery("INSERT INTO Categories (CategoryId, CategorySName, CategoryName, RecordStatus, IsConsiderEarlyComingPunch, IsConsiderLateGoingPunch, ForSinglePunch) VALUES (953, 'C953', 'Multi shift', 1, 1, 1, 'No System Entry (S.E) +Absent')");
                    Db.eTime_ExecuteNonQuery("INSERT INTO MultiShifts (MultiShiftId, MultiShiftCode, BeginTime, EndTime, IsPunchBeginDuration, PunchBeginDuration, IsPunchEndDuration, PunchEndDuration, IsGraceTimeApplicable, GraceTime, RecordStatus) VALUES (951, 'M', '06:00', '10:00', 1, 60, 1, 60, 1, 5, 1)");
                    Db.eTime_ExecuteNonQuery("INSERT INTO MultiShifts (MultiShiftId, MultiShiftCode, BeginTime, EndTime, IsPunchBeginDuration, PunchBeginDuration, IsPunchEndDuration, PunchEndDuration, IsGraceTimeApplicable, GraceTime, RecordStatus) VALUES (952, 'E', '17:00', '21:00', 1, 60, 1, 60, 1, 5, 1)");
                    Db.eTime_ExecuteNonQuery("INSERT INTO MultiShifts (MultiShiftId, MultiShiftCode, BeginTime, EndTime, IsPunchBeginDuration, PunchBeginDuration, IsPunchEndDuration, PunchEndDuration, IsGraceTimeApplicable, GraceTime, RecordStatus) VALUES (953, 'N', '22:00', '06:00', 1, 60, 1, 60, 1, 5, 1)");
                    Db.eTime_ExecuteNonQuery("INSERT INTO MultiShiftGroups (MultiShiftGroupId, MultiShiftGroupSName, MultiShiftGroupFName, ShiftIds) VALUES (953, 'MSG', 'Three shifts', '951,952,953,')");
                    Db.eTime_ExecuteNonQuery("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber) VALUES (954, 'Gate 954', 'G954', 'SN954')");
                    MultiShiftMastersMade = true;
                }
            }
            AddEmployee(intEmployeeId, "");
            Db.eTime_ExecuteNonQueryWithParameters("update Employees set CategoryId=953, MultiShiftGroupId=953 where EmployeeId=@p0", "", intEmployeeId);
            foreach (string strPunch in strPunches.Split(','))
            {
                string strLogDate = (strPunch.StartsWith("+") ? "2032-05-11 " : "2032-05-10 ") + strPunch.TrimStart('+');
                new DeviceDAL().AddDeviceLogs(new Hashtable { { "DeviceId", 954 }, { "DownloadDate", "2032-05-12 10:00" }, { "UserId", intEmployeeId.ToString() }, { "LogDate", strLogDate + ":00" }, { "Direction", "in" }, { "AttDirection", "" }, { "WorkCode", "0" }, { "StatusCode", "0" }, { "VerificationMode", "FP" }, { "IsApproved", "1" } }, true, "");
            }

            var objLogs = new MultiShiftAttendanceLogs { EmployeeId = intEmployeeId, AttendanceDate = "2032-05-10" };
            new CalculateAttendance_MultiShift(objLogs.AttendanceDate, objLogs.EmployeeId.ToString()).GetEmployeeIntime_OutTime_InDeviceId_OutDeviceId(objLogs);

            Assert.Equal(strMorning, Slot(objLogs.MultiShiftId1InTime, objLogs.MultiShiftId1OutTime, objLogs.MultiShiftId1Duration, objLogs.MultiShiftId1LateBy, objLogs.MultiShiftId1EarlyBy));
            Assert.Equal(strEvening, Slot(objLogs.MultiShiftId2InTime, objLogs.MultiShiftId2OutTime, objLogs.MultiShiftId2Duration, objLogs.MultiShiftId2LateBy, objLogs.MultiShiftId2EarlyBy));
            Assert.Equal(strNight, Slot(objLogs.MultiShiftId3InTime, objLogs.MultiShiftId3OutTime, objLogs.MultiShiftId3Duration, objLogs.MultiShiftId3LateBy, objLogs.MultiShiftId3EarlyBy));
        }

        static readonly object Gate = new object();
        static bool MultiShiftMastersMade;
        static readonly SettingsDAL Db = new SettingsDAL();

        static string Slot(string strIn, string strOut, int intDuration, int intLateBy, int intEarlyBy)
        {
            return strIn == null ? "" : string.Join("|", strIn, strOut, intDuration, intLateBy, intEarlyBy);
        }

        static void AddEmployee(int intEmployeeId, string strEMail)
        {
            if (Db.eTime_ExecuteScalarIntWithParameters("select count(*) from Employees where EmployeeId=@p0", "", intEmployeeId) > 0) return;
            Db.eTime_ExecuteNonQueryWithParameters("INSERT INTO Employees (EmployeeId, EmployeeCode, EmployeeName, EmployeeCodeInDevice, CompanyId, DepartmentId, CategoryId, RecordStatus, DOJ, DOR, Status, EMail) VALUES (@p0, @p1, @p2, @p3, 1, 1, 1, 1, '2020-01-01', '3000-01-01', 'Working', @p4)",
                "", intEmployeeId, "E" + intEmployeeId, "Employee " + intEmployeeId, intEmployeeId.ToString(), strEMail);
        }

        /// <summary>A one-message SMTP server on 127.0.0.1 that keeps what the client sent.</summary>
        sealed class SmtpListener : IDisposable
        {
            readonly TcpListener objListener = new TcpListener(IPAddress.Loopback, 0);
            readonly Thread objThread;
            string strReceived = "";

            public SmtpListener()
            {
                objListener.Start();
                objThread = new Thread(Serve) { IsBackground = true };
                objThread.Start();
            }

            public int Port { get { return ((IPEndPoint)objListener.LocalEndpoint).Port; } }

            public string Received()
            {
                objThread.Join(TimeSpan.FromSeconds(20));
                return strReceived;
            }

            void Serve()
            {
                try
                {
                    using (var objClient = objListener.AcceptTcpClient())
                    using (var objStream = objClient.GetStream())
                    using (var objReader = new StreamReader(objStream))
                    using (var objWriter = new StreamWriter(objStream) { AutoFlush = true, NewLine = "\r\n" })
                    {
                        objWriter.WriteLine("220 localhost");
                        bool blInData = false;
                        string strLine;
                        while ((strLine = objReader.ReadLine()) != null)
                        {
                            strReceived += strLine + "\n";
                            if (blInData)
                            {
                                if (strLine == ".") { blInData = false; objWriter.WriteLine("250 OK"); }
                                continue;
                            }
                            string strVerb = strLine.Length >= 4 ? strLine.Substring(0, 4).ToUpperInvariant() : strLine.ToUpperInvariant();
                            if (strVerb == "EHLO") objWriter.WriteLine("250 localhost");
                            else if (strVerb == "DATA") { blInData = true; objWriter.WriteLine("354 go on"); }
                            else if (strVerb == "QUIT") { objWriter.WriteLine("221 bye"); break; }
                            else objWriter.WriteLine("250 OK");
                        }
                    }
                }
                catch (Exception) { }
            }

            public void Dispose()
            {
                objListener.Stop();
            }
        }
    }
}
