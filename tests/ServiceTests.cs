/*
 * Runs the collector service's scheduled jobs by reflection and checks the rows, files and HTTP
 * requests they produce. Each test seeds rows through the SettingsDAL helpers and writes a device
 * file. It then calls Run, which builds a Service1, stops its timer, takes the scheduler's static
 * lock, loads the settings and invokes the named job method. Download points CheckedDeviceIds at a
 * single device before running the log job, and the assertions read month tables named from
 * yesterday's date. All tests share the single DataCollectorService row, so settings a test
 * changes are put back in finally blocks. SmsGateway serves HTTP on a free loopback port and
 * records what the SMS job sends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using ralroNor.Data_Access_Layler;
using WindowsService1;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The data-collector service's jobs, each run through the Service1 method its scheduler calls, after the settings
    /// load the service does at start-up. A device is the stand-in text file of its address in the test folder's
    /// "devices" folder (stubs/DeviceSdk/DeviceFile.cs); each test uses a device address and employee codes of its own.
    /// Punches are dated yesterday, as the download ignores punches from tomorrow on and the recalculation runs from the
    /// last run to today.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Fixed when the class is first used, so every test and helper works from the same day and
        /// the same month table.
        /// </summary>
        internal static readonly DateTime Yesterday = DateTime.Today.AddDays(-1);
        internal static readonly string Day = Yesterday.ToString("yyyy-MM-dd");
        /// <summary>
        /// The "M" format has no leading zero, so a yesterday in March gives "_3_" followed by the
        /// four-digit year, the suffix of the DeviceLogs and AttendanceLogs month tables.
        /// </summary>
        static readonly string MonthTable = "_" + Yesterday.ToString("M_yyyy");

        /// <summary>
        /// xUnit makes a new instance for each test, so the database check runs before every test.
        /// </summary>
        public ServiceTests()
        {
            TestDatabase.EnsureCreated();
        }

        [Fact]
        public void DownloadPutsTheDevicePunchesIntoTheMonthTableAndRecordsTheRun()
        {
            // The last download is midnight yesterday, so both of yesterday's punches fall after
            // it.
            int intDeviceId = AddDevice("127.0.0.61", Day + " 00:00:00");
            // The fifth PUNCH field is 0 on the morning punch and 1 on the evening one, and the
            // assertion reads them back as "in" and "out" under the default system-direction
            // setting.
            WriteDevice("127.0.0.61", "OPT|TFT|1", "USER|55611|Asha Rao||0|1|", "PUNCH|55611|" + Day + " 09:01:00|1|0|0", "PUNCH|55611|" + Day + " 18:02:00|1|1|0");

            Download(intDeviceId);

            // Punches gives UserId|LogDate|Direction|AttDirection for each stored row of this
            // device, ordered by time.
            Assert.Equal(new[] { "55611|" + Day + " 09:01:00|in|in", "55611|" + Day + " 18:02:00|out|out" }, Punches(intDeviceId));
            // Only the date is compared, because the run stamp carries the time of the run.
            Assert.Equal(DateTime.Today, Convert.ToDateTime(Setting("DeviceLogsLastRun")).Date);
            // The device's last download date moves to its latest punch taken, here 18:02
            // yesterday.
            Assert.Equal(Day + " 18:02:00", Convert.ToDateTime(Scalar("select LastLogDownloadDate from Devices where DeviceId=" + intDeviceId)).ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// With 0 days, the run starts at the 08:00 last download and takes the 08:00 and 17:00
        /// punches, giving 2; the punch two days ahead is never taken. With 2 days, the start moves
        /// back far enough to take the day-before-yesterday punch as well, giving 3.
        /// </summary>
        [Theory]
        [InlineData(0, 2)]
        [InlineData(2, 3)]
        public void DownloadTakesPunchesFromTheDevicesLastDownloadOnMovedBackByTheMissedLogsDays(int intCheckMissedLogsDays, int intExpectedPunches)
        {
            int intDeviceId = AddDevice("127.0.0.62", Day + " 08:00:00");
            // The same punch is stored once however many devices hold it, so each case has an employee of its own.
            string strEnroll = "5562" + intCheckMissedLogsDays;
            WriteDevice("127.0.0.62", "PUNCH|" + strEnroll + "|" + Yesterday.AddDays(-1).ToString("yyyy-MM-dd") + " 09:00:00|1|0|0",
                "PUNCH|" + strEnroll + "|" + Day + " 08:00:00|1|0|0", "PUNCH|" + strEnroll + "|" + Day + " 17:00:00|1|1|0", "PUNCH|" + strEnroll + "|" + DateTime.Today.AddDays(2).ToString("yyyy-MM-dd") + " 09:00:00|1|0|0");
            // The column name is spelled as the settings table spells it.
            Execute("update DataCollectorService set CheckMisedLogsDays='" + intCheckMissedLogsDays + "'");
            try
            {
                Download(intDeviceId);
            }
            finally
            {
                // Restored even when the download throws, so later tests start from 0 missed days.
                Execute("update DataCollectorService set CheckMisedLogsDays='0'");
            }

            // Non-TFT devices give numeric enroll numbers; a punch dated past tomorrow is never taken.
            Assert.Equal(intExpectedPunches, Punches(intDeviceId).Length + PunchesOfMonth(intDeviceId, Yesterday.AddDays(-1)));
        }

        [Fact]
        public void ADownloadIntoAMonthWhoseTableTheCalculationMadeKeepsItsFirstPunch()
        {
            // The calculation makes a month's missing punch table without the network columns a download writes; the
            // first downloaded punch meets that gap.
            Execute("INSERT INTO Employees (EmployeeId, EmployeeCode, EmployeeName, EmployeeCodeInDevice, CompanyId, DepartmentId, CategoryId, RecordStatus, DOJ, DOR, Status) VALUES (5565, 'E5565', 'Uma', '5565', 1, 1, 1, 1, '2020-01-01', '3000-01-01', 'Working')");
            // Calculates that employee's attendance for one day, which leaves a punch table for
            // that month made by the calculation.
            AttendanceCalculationTests.Calculate("2024-05-06", "2024-05-06", 5565);
            // The last download is earlier in the same month, so both punches are newer than it.
            int intDeviceId = AddDevice("127.0.0.65", "2024-05-01 00:00:00");
            WriteDevice("127.0.0.65", "PUNCH|5565|2024-05-06 08:00:00|1|0|0", "PUNCH|5565|2024-05-06 17:00:00|1|1|0");

            Download(intDeviceId);

            // Both punches counted, so the first downloaded row is stored as well as the second.
            Assert.Equal(2, Convert.ToInt32(Scalar("select count(*) from DeviceLogs_5_2024 where DeviceId=" + intDeviceId)));
        }

        [Fact]
        public void TheExportsWorkCodeNameFieldWritesTheNameOfThePunchsWorkCode()
        {
            // A folder of this test's own under the test output directory, so no other export
            // writes into it.
            string strExportFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "export355");
            Directory.CreateDirectory(strExportFolder);
            // Gives work code 35 a name for the WorkCodeName field to look up; the punch's last
            // field is 35.
            Execute("insert into WorkCodes(WorkCode,WorkCodeName) values('35','Client meeting')");
            // With DataField1Format '8', the code 35501 comes out zero-padded to eight characters.
            // The file name is the prefix "WC", yesterday as yyyyMMdd and ".txt", and @p0 binds
            // the folder path.
            DownloadAndExport("DataField1='EmployeeCodeInDevice', DataField1Format='8', DataField2='WorkCodeName', FieldSeparator='Comma', FileNameFormat='yyyyMMdd', IsPrefix=1, PrefixText='WC', FileExtension='txt'",
                "IsFTPUpload=0, ExportDevicelogsPath=@p0", new object[] { strExportFolder }, "127.0.0.35", "PUNCH|35501|" + Day + " 10:30:00|1|0|35");

            // The expected file name is built from yesterday, the date of the only punch.
            Assert.Contains("00035501,Client meeting", File.ReadAllLines(Path.Combine(strExportFolder, "WC" + Yesterday.ToString("yyyyMMdd") + ".txt")));
        }

        [Fact]
        public void ASingleFileExportNamedByHourAndMinuteHoldsEachDaysPunchesOnce()
        {
            string strExportFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "export356");
            // Emptied first, because the assertions look at every file in the folder.
            if (Directory.Exists(strExportFolder)) Directory.Delete(strExportFolder, true);
            Directory.CreateDirectory(strExportFolder);
            // A second day of punches, so one file has to hold two days.
            string strDayBefore = Yesterday.AddDays(-1).ToString("yyyy-MM-dd");
            try
            {
                // Two days of punches exported into one file, the collector's file name format holding "HH mm".
                DownloadAndExport("DataField1='EmployeeCodeInDevice', DataField1Format='8', DataField2='LogDate', DataField2Format='yyyyMMddHHmm', FieldSeparator='Comma', FileNameFormat='ATT', IsPrefix=0, FileExtension='txt'",
                    "IsFTPUpload=0, ExportDevicelogsPath=@p0, FileNameFormat='yyyyMMdd HH mm', IsMakeSinglefile=1, SinglefileDeviceLogs_FileName='punches_{CurrentDateTime}', DaysBeforeExportFile=1", new object[] { strExportFolder },
                    "127.0.0.36", "PUNCH|35601|" + strDayBefore + " 09:00:00|1|0|0", "PUNCH|35601|" + Day + " 09:00:00|1|0|0");
            }
            finally
            {
                // DownloadAndExport's own reset leaves these three single-file settings alone, so
                // they are cleared here.
                Execute("update DataCollectorService set FileNameFormat=null, IsMakeSinglefile=0, SinglefileDeviceLogs_FileName=null");
            }

            // For each exported file, the lines of this employee; files without any are dropped.
            string[][] arrFiles = Directory.GetFiles(strExportFolder).Select(f => File.ReadAllLines(f).Where(l => l.StartsWith("00035601,")).ToArray()).Where(a => a.Length > 0).ToArray();
            Assert.NotEmpty(arrFiles);
            // Every file that holds the employee has each day's punch exactly once, in date order,
            // written as yyyyMMddHHmm, for example the day's date followed by "0900".
            Assert.All(arrFiles, a => Assert.Equal(new[] { "00035601," + strDayBefore.Replace("-", "") + "0900", "00035601," + Day.Replace("-", "") + "0900" }, a));
        }

        [Theory]
        [InlineData(1, 0)]
        [InlineData(0, 1)]
        public void ClearAfterDownloadEmptiesTheDeviceLog(int intIsClearAfterDownload, int intPunchesLeftOnDevice)
        {
            // Ends in "63" when clearing and "64" when not, so the two cases use separate device
            // files.
            string strAddress = "127.0.0.6" + (3 + intIsClearAfterDownload);
            int intDeviceId = AddDevice(strAddress, Day + " 00:00:00");
            // The enroll code is "6301" or "6300", one per case.
            WriteDevice(strAddress, "PUNCH|630" + intIsClearAfterDownload + "|" + Day + " 10:00:00|1|0|0");
            Execute("update DataCollectorService set IsClearAfterDownload=" + intIsClearAfterDownload);
            try
            {
                Download(intDeviceId);
            }
            finally
            {
                Execute("update DataCollectorService set IsClearAfterDownload=0");
            }

            // In both cases the punch is stored once.
            Assert.Single(Punches(intDeviceId));
            // With clearing on, the device file is left with no PUNCH lines (0); with it off, the
            // single punch stays (1).
            Assert.Equal(intPunchesLeftOnDevice, File.ReadAllLines(DevicePath(strAddress)).Count(l => l.StartsWith("PUNCH")));
        }

        [Theory]
        [InlineData("In Device", "out|in")]
        [InlineData("Out Device", "in|out")]
        [InlineData("Alternate In\\Out Device", "in|")]
        public void TheDeviceDirectionSettingDecidesTheAttendanceDirection(string strDeviceDirection, string strDirections)
        {
            // The suffix is the length of the setting text (9, 10 and 23), which gives each case
            // its own device and enroll code.
            string strAddress = "127.0.0.7" + strDeviceDirection.Length;
            int intDeviceId = AddDevice(strAddress, Day + " 00:00:00", strDeviceDirection);
            string strEnroll = "5564" + strDeviceDirection.Length;
            // The device's own state is 1 only for "In Device", so it opposes the setting there.
            // That gives Direction "out" with AttDirection "in"; "Out Device" gives "in" then
            // "out", and the alternate setting gives "in" with an empty AttDirection.
            WriteDevice(strAddress, "PUNCH|" + strEnroll + "|" + Day + " 11:00:00|1|" + (strDeviceDirection == "In Device" ? 1 : 0) + "|0");

            Download(intDeviceId);

            // Single also fails if the punch was stored more than once.
            Assert.Equal(strEnroll + "|" + Day + " 11:00:00|" + strDirections, Punches(intDeviceId).Single());
        }

        [Fact]
        public void AnUnreachableDeviceAddsNothingAndTheRunIsStillRecorded()
        {
            int intDeviceId = AddDevice("127.0.0.69", Day + " 00:00:00");
            // With no file for its address, the device cannot be read.
            File.Delete(DevicePath("127.0.0.69"));
            // Set far back, so a stamp of today shows the job wrote it even though nothing was
            // downloaded.
            Execute("update DataCollectorService set DeviceLogsLastRun='1900-01-01 00:00'");

            Download(intDeviceId);

            Assert.Empty(Punches(intDeviceId));
            Assert.Equal(DateTime.Today, Convert.ToDateTime(Setting("DeviceLogsLastRun")).Date);
        }

        [Fact]
        public void APunchThatIsNotStoredIsReportedToTheDownloadAsAFailure()
        {
            // The download keeps the device's log when a punch throws (Service1.DownLoadLogs); a punch on a day the month
            // does not have cannot be stored.
            Assert.ThrowsAny<Exception>(() => TestDatabase.AddDeviceLog(1, Day + " 10:00:00", "5566", "2031-02-30 09:00:00"));
        }

        [Fact]
        public void RecalculationMakesTheDaysAttendanceFromTheDownloadedPunches()
        {
            // An employee of a category whose shift is 09:00-18:00 (the ones a download adds have no shift yet).
            Execute("INSERT INTO Shifts (ShiftId, ShiftName, ShiftCode, BeginTime, EndTime, Break1, Break2, ShiftDuration, IsGraceTimeApplicable, GraceTime, IsPunchBeginDuration, PunchBeginDuration, IsPunchEndDuration, PunchEndDuration, RecordStatus, ShiftScheduleType, Break1BeginTime, Break1EndTime, Break2BeginTime, Break2EndTime, HalfDayStartFrom, FlexiShiftNextDayEndTime) VALUES (5503, 'Day', 'S553', '09:00', '18:00', 0, 0, 540, 0, '0', 1, 120, 0, 0, 1, 'Static', '00:00', '00:00', '00:00', '00:00', '00:00', '00:00')");
            Execute("INSERT INTO Categories (CategoryId, CategorySName, CategoryName, RecordStatus, ShiftId, IsUseHHmmss) VALUES (5503, 'C5503', 'Service tests', 1, 5503, 1)");
            Execute("INSERT INTO Employees (EmployeeCode, EmployeeName, EmployeeCodeInDevice, CompanyId, DepartmentId, CategoryId, RecordStatus, DOJ, DOR, Status, ShiftType) VALUES ('E55811', 'Nora', '55811', 1, 1, 5503, 1, '2020-01-01', '3000-01-01', 'Working', 'Single Shift in a Day')");
            int intDeviceId = AddDevice("127.0.0.81", Day + " 00:00:00");
            WriteDevice("127.0.0.81", "OPT|TFT|1", "PUNCH|55811|" + Day + " 09:00:00|1|0|0", "PUNCH|55811|" + Day + " 17:30:00|1|1|0");
            Download(intDeviceId);
            // The last run is kept in the "Last Run at ..." form that Setting strips. Set to 06:00
            // yesterday, it makes the recalculation cover yesterday.
            Execute("update DataCollectorService set SendAttendanceLogs=1, SendAttLogLastRun='Last Run at " + Day + " 06:00:00'");

            Run("backgroundWorker_AttendanceLogs_DoWork");

            // Joined through Employees, because the employee's id is generated and only the device
            // code is known.
            DataRow objRow = Table("select a.* from AttendanceLogs" + MonthTable + " a join Employees e on e.EmployeeId=a.EmployeeId where e.EmployeeCodeInDevice='55811' and a.AttendanceDate like '" + Day + "%'").Rows.Cast<DataRow>().Single();
            // 09:00 to 17:30 gives 510 minutes and status P.
            Assert.Equal("09:00:00|17:30:00|510|P", string.Join("|", objRow["InTime"], objRow["OutTime"], objRow["Duration"], objRow["StatusCode"]));
            Assert.Equal(DateTime.Today, Convert.ToDateTime(Setting("SendAttLogLastRun")).Date);
        }

        [Fact]
        public void SyncEmployeeBioTakesTheDevicesUsersCardsAndTemplates()
        {
            int intDeviceId = AddDevice("127.0.0.91", Day + " 00:00:00");
            // Going by the assertions, the third USER field is the password and the fourth the
            // privilege, while the card number is the sixth. Each TMPL line holds a code, a finger
            // index, a flag and the template, and the template version comes from the
            // "~ZKFPVersion" option.
            WriteDevice("127.0.0.91", "OPT|TFT|1", "OPT|~ZKFPVersion|10", "USER|55911|Tara Sen|12|0|1|778899", "TMPL|55911|3|1|TPL-A", "TMPL|55911|6|1|TPL-B", "USER|55912|Omar||14|1|");
            // Lists the device in the "id," form, and sets the last sync far back so the job is
            // due.
            Execute("update DataCollectorService set CheckedDeviceIds='" + intDeviceId + ",', SyncEmpBioLastRun='1900-01-01'");

            Run("backgroundWorker_SyncEmployeeBio_DoWork");

            // Expected rows are code|name|privilege|password|card: the second user has privilege
            // 14 with no password and no card.
            Assert.Equal(new[] { "55911|Tara Sen|0|12|778899", "55912|Omar|14||" }, Table("select * from EmployeesBio where DeviceId=" + intDeviceId + " order by EmployeeCodeInDevice").Rows.Cast<DataRow>()
                .Select(r => string.Join("|", r["EmployeeCodeInDevice"], r["EmployeeName"], r["Privilege"], r["BioPassword"], r["CardNumber"])).ToArray());
            // Each finger of a user is kept, not only the first.
            Assert.Equal(new[] { "55911|10|3|TPL-A", "55911|10|6|TPL-B" }, Table("select * from UsersFP where DeviceId=" + intDeviceId + " order by FID").Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray.Skip(1).Take(4))).ToArray());
            // The device's user name is also written to the Employees row with that device code.
            Assert.Equal("Tara Sen", Scalar("select EmployeeName from Employees where EmployeeCodeInDevice='55911'"));
            // The run is recorded under the name the scheduler reads it back by.
            Assert.Equal(DateTime.Today, Convert.ToDateTime(Setting("SyncEmpBioLastRun")));
        }

        [Theory]
        [InlineData("backgroundWorker_SyncEmployeeBio_DoWork")]
        [InlineData("backgroundWorker_ExportDeviceLogs_DoWork_Anviz")]
        [InlineData("backgroundWorker_ExportDeviceLogs_DoWork_Hysoon")]
        public void AJobOverTheCheckedDevicesRunsThroughWhenNoDeviceIdListIsStored(string strMethod)
        {
            // A settings row that never had devices checked holds no list at all.
            Execute("update DataCollectorService set CheckedDeviceIds=NULL");
            // The test passes when the job returns without throwing while the list is NULL.
            try
            {
                Run(strMethod);
            }
            finally
            {
                // Puts back an empty list, the value the other tests leave behind.
                Execute("update DataCollectorService set CheckedDeviceIds=''");
            }
        }

        [Fact]
        public void ResetCommandQueuesACheckForTerminalsThatPingedInTheLastTwoMinutes()
        {
            // A U-Series terminal is asked for its records; the terminal after it still gets CHECK.
            Execute("insert into Devices(DeviceFName,DeviceSName,SerialNumber,DeviceDirection,DeviceType,LastPing,DeviceLocation,DeviceModel) values('Push U','PU','SV53U','In Device','Attendance','" + DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss") + "',1,'U Series')");
            // Pinged a minute ago, inside the two-minute window, so it gets a command.
            Execute("insert into Devices(DeviceFName,DeviceSName,SerialNumber,DeviceDirection,DeviceType,LastPing,DeviceLocation) values('Push A','PA','SV53A','In Device','Attendance','" + DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss") + "',1)");
            // Pinged three hours ago, outside the window, so it gets none.
            Execute("insert into Devices(DeviceFName,DeviceSName,SerialNumber,DeviceDirection,DeviceType,LastPing,DeviceLocation) values('Push B','PB','SV53B','In Device','Attendance','" + DateTime.Now.AddHours(-3).ToString("yyyy-MM-dd HH:mm:ss") + "',1)");

            Run("backgroundWorker_ResetTransStamp_DoWork");

            // The U Series model gets "findRecords" rather than CHECK.
            Assert.Equal("findRecords", Scalar("select DeviceCommand from DeviceCommands where SerialNumber='SV53U'"));
            Assert.Equal("CHECK|Pending", string.Join("|", Table("select DeviceCommand, Status from DeviceCommands where SerialNumber='SV53A'").Rows.Cast<DataRow>().Single().ItemArray));
            // No command row at all for the terminal that pinged too long ago.
            Assert.Equal(0, Convert.ToInt32(Scalar("select count(*) from DeviceCommands where SerialNumber='SV53B'")));
            Assert.Equal(DateTime.Today, Convert.ToDateTime(Setting("ResetCommandLastRun")).Date);
        }

        [Fact]
        public void FirstInSmsTextsEachEmployeesFirstPunchOnceThroughTheGatewayTemplate()
        {
            // The contact number is where the first-in text is sent.
            Execute("INSERT INTO Employees (EmployeeCode, EmployeeName, EmployeeCodeInDevice, ContactNo, CompanyId, DepartmentId, CategoryId, Location, Designation, Grade, Team, EmployementType, RecordStatus, DOJ, DOR, Status, ShiftType) VALUES ('E55921', 'Ivo', '55921', '5550001', 1, 1, 1, 1, 1, 1, 1, 1, 1, '2020-01-01', '3000-01-01', 'Working', 'Single Shift in a Day')");
            int intDeviceId = AddDevice("127.0.0.92", Day + " 00:00:00");
            // Two punches on one day, of which only the 08:55 one is a first in.
            WriteDevice("127.0.0.92", "OPT|TFT|1", "PUNCH|55921|" + Day + " 08:55:00|1|0|0", "PUNCH|55921|" + Day + " 13:00:00|1|1|0");
            Download(intDeviceId);
            using (var objGateway = new SmsGateway())
            {
                // Points the SMS settings at this gateway with an empty first-in text, which the
                // next line then fills.
                SmsSettings(objGateway, "FirstInText=''");
                // The text is put into the gateway's URL escaped: a "#" in it would otherwise end the query there.
                new SettingsDAL().eTime_ExecuteNonQueryWithParameters("update SMSSettings set FirstInText=@p0", "", "$$EmployeeName$$ in at $$LogTime$$ #1");
                // The job is due: the scheduled time is midnight and the last run was two days
                // back.
                Execute("update DataCollectorService set SendSMSIsFirstIn=1, SendSMSFirstInScheduledTime='00:00', SendSMSForFirstInLastRun='" + Yesterday.AddDays(-1).ToString("yyyy-MM-dd") + " 00:00'");

                // Run twice, so the second run must not text the same punch again.
                Run("SendDailySMS");
                Run("SendDailySMS");

                // Requests are stored unescaped, so the "#" the job escaped shows as typed, and
                // there is exactly one request.
                Assert.Equal(new[] { "/sms?to=5550001&text=Ivo in at 08:55:00 #1" }, objGateway.Requests.ToArray());
            }
            // Only the first punch is flagged 1; the 13:00 punch keeps an empty flag.
            Assert.Equal("1|", string.Join("|", Table("select SMSFlag from DeviceLogs" + MonthTable + " where UserId='55921' order by LogDate").Rows.Cast<DataRow>().Select(r => r["SMSFlag"])));
            // One message log row for the employee, with the sent text, success 1 and the number.
            Assert.Equal("Ivo in at 08:55:00 #1|1|5550001", string.Join("|", Table("select MessageText, IsSuccess, SMSLogMobileNumber from MessageLogs where EmployeeCode='E55921'").Rows.Cast<DataRow>().Single().ItemArray));
        }

        /// <summary>
        /// An SMS gateway on 127.0.0.1 that answers "OK" and keeps each request's path and query, and its body. It answers
        /// on a thread of its own, so a busy thread pool never leaves the job's request waiting.
        /// </summary>
        internal sealed class SmsGateway : IDisposable
        {
            /// <summary>
            /// Created with the gateway; Dispose closes it, which ends the answering thread.
            /// </summary>
            readonly System.Net.HttpListener objListener = new System.Net.HttpListener();
            /// <summary>
            /// Filled by the answering thread under a lock on this list; tests read it after the
            /// job has returned.
            /// </summary>
            public readonly List<string> Requests = new List<string>();
            public readonly List<string> Bodies = new List<string>();
            /// <summary>
            /// Ends in "/sms", while the listener prefix is the port's root, so any path on it is
            /// answered.
            /// </summary>
            public readonly string Url;

            public SmsGateway()
            {
                int intPort = FreePort();
                Url = "http://127.0.0.1:" + intPort + "/sms";
                objListener.Prefixes.Add("http://127.0.0.1:" + intPort + "/");
                objListener.Start();
                // A background thread does not keep the test process alive if Dispose is never
                // reached.
                new System.Threading.Thread(Answer) { IsBackground = true }.Start();
            }

            void Answer()
            {
                while (objListener.IsListening)
                {
                    System.Net.HttpListenerContext objContext;
                    // GetContext throws once the listener is closed, and that return ends the
                    // thread.
                    try { objContext = objListener.GetContext(); } catch (Exception) { return; }
                    try
                    {
                        lock (Requests)
                        {
                            Requests.Add(Uri.UnescapeDataString(objContext.Request.Url.PathAndQuery));
                            // Bodies is also filled under the Requests lock, so both lists stay in
                            // step.
                            Bodies.Add(new System.IO.StreamReader(objContext.Request.InputStream).ReadToEnd());
                        }
                        // "OK" is the SuccessStatusValue that SmsSettings stores, so the job can
                        // treat the send as a success.
                        byte[] arrBody = System.Text.Encoding.ASCII.GetBytes("OK");
                        objContext.Response.OutputStream.Write(arrBody, 0, arrBody.Length);
                    }
                    catch (Exception) { }
                    finally
                    {
                        // Closing the response in every case keeps the job's request from waiting
                        // on a failed answer.
                        try { objContext.Response.Close(); } catch (Exception) { }
                    }
                }
            }

            public void Dispose()
            {
                // Closing stops listening, so the blocked GetContext throws and Answer returns.
                objListener.Close();
            }
        }

        // ---- helpers ----

        /// <summary>A port on 127.0.0.1 that nothing listens on, for a server a test starts.</summary>
        internal static int FreePort()
        {
            // Port 0 lets the system choose a free port; stopping the listener releases it for the
            // caller to bind.
            var objListener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            objListener.Start();
            int intPort = ((System.Net.IPEndPoint)objListener.LocalEndpoint).Port;
            objListener.Stop();
            return intPort;
        }

        /// <summary>The gateway's URL and the texts set in the SMS settings ("##" in the URL stands for "&", as the settings page stores it).</summary>
        internal static void SmsSettings(SmsGateway objGateway, string strText)
        {
            // Appends strText as further SET assignments, for example "FirstInText=''". @p0 is the
            // URL template, with $$MobileNumber$$ and $$MessageText$$ placeholders joined by "##".
            new SettingsDAL().eTime_ExecuteNonQueryWithParameters("update SMSSettings set SMSURL=@p0, UserName='u', SMSPassword='', SenderId='ATT', SuccessStatusValue='OK', " + strText, "", objGateway.Url + "?to=$$MobileNumber$$##text=$$MessageText$$");
        }

        [Fact]
        public void AnEmployeeSyncTurnedOffInItsOwnSettingsLeavesTheTicksFree()
        {
            // The tick calls the sync when the collector's flag is on; with the sync itself off it does nothing, and
            // a tick that finds a download running skips all its work.
            Execute("update EmployeeSynchronization set IsEmployeeSyncEnabled=0");
            Service1 objService = Run("Process_EmployeeSynchronization");

            // The flag is read from the private field after the tick has run and must be false.
            Assert.False((bool)typeof(Service1).GetField("IsDownloadLogsRunning", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(objService));
        }

        /// <summary>
        /// A new Service1 with the settings loaded as OnStart loads them, then the job method run as its scheduler runs
        /// it: under the scheduler's lock, so no scheduler tick runs a job at the same time. The test runs the job itself,
        /// so the scheduler timer the constructor starts is stopped.
        /// </summary>
        internal static Service1 Run(string strMethod, params object[] arrArguments)
        {
            // The constructor starts timer1, which is why the timer is fetched and stopped before
            // any job runs.
            var objService = new Service1();
            // The private timer is read by reflection; the using block disposes it when the job is
            // done.
            using (var objTimer = (System.Timers.Timer)typeof(Service1).GetField("timer1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(objService))
            {
                objTimer.Stop();
                object objLock = typeof(Service1).GetField("thisLock", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                // Waits up to a minute for a tick that may already hold the lock, and fails the
                // test rather than hanging.
                Assert.True(System.Threading.Monitor.TryEnter(objLock, TimeSpan.FromSeconds(60)), "A scheduler tick held the lock for a minute.");
                try
                {
                    // Jobs read the settings this loads, so it has to run before the job method.
                    Invoke(objService, "LoadDataCollectorAndParallelDatabaseSettings");
                    Invoke(objService, strMethod, arrArguments);
                }
                finally
                {
                    System.Threading.Monitor.Exit(objLock);
                }
            }
            return objService;
        }

        static object Invoke(Service1 objService, string strMethod, params object[] arrArguments)
        {
            try
            {
                // NonPublic is included so the private job methods can be found by name.
                return typeof(Service1).GetMethod(strMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(objService, arrArguments);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the job's own exception with its stack trace, so a failing test shows
                // that exception and not the reflection wrapper.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                // Never reached, as Throw does not return; it gives the catch block a throw that
                // the language can see.
                throw;
            }
        }

        /// <summary>The collection job for one device: the service downloads the devices listed in CheckedDeviceIds.</summary>
        static void Download(int intDeviceId)
        {
            // The trailing comma matches the "id," form of the stored list.
            Execute("update DataCollectorService set CheckedDeviceIds='" + intDeviceId + ",'");
            Run("backgroundWorker_ExportDeviceLogs_DoWork");
        }

        /// <summary>The collection job for a new device, last downloaded the day before yesterday, holding the given lines.</summary>
        internal static int Download(string strAddress, params string[] arrLines)
        {
            // A last download on the day before yesterday leaves every punch of yesterday after
            // it.
            int intDeviceId = AddDevice(strAddress, Yesterday.AddDays(-1).ToString("yyyy-MM-dd") + " 00:00:00");
            // The OPT line is put in front of the given lines.
            WriteDevice(strAddress, new[] { "OPT|TFT|1" }.Concat(arrLines).ToArray());
            Download(intDeviceId);
            return intDeviceId;
        }

        /// <summary>The collection job for a new device holding the given lines, exporting the downloaded punches in the
        /// given custom format with the given collector settings, then the next tick's export: the month's first export
        /// adds the IsFTPUpload column to the month table and finds no rows. The format and the export are reset after.</summary>
        internal static void DownloadAndExport(string strFormat, string strCollectorSettings, object[] arrParameters, string strAddress, params string[] arrLines)
        {
            // Blank first resets every format setting, and the given fields then override it.
            Execute("update CustomizeFormatSettings set " + Blank("CustomizeFormatSettings") + ", IsThirdPartyFormat=1, " + strFormat);
            // arrParameters bind the @p0 placeholders that strCollectorSettings uses.
            new SettingsDAL().eTime_ExecuteNonQueryWithParameters("update DataCollectorService set IsExportLogs=1, DeviceLogsLastRun='" + Day + " 00:00', DaysBeforeExportFile=0, IsMakeSinglefile=0, SinglefileDeviceLogs_FileName='', IsValidateSAPDuplicate=0, IsDownloadFromLastRun=0, IsSetDirection=0, IsValidateEmployeeCode=0, " + strCollectorSettings, "", arrParameters);
            try
            {
                Download(strAddress, arrLines);
                // The download stamped today as the last run, so it is moved back before the
                // export run.
                Execute("update DataCollectorService set DeviceLogsLastRun='" + Day + " 00:00'");
                // The second run exports the punches the first one downloaded.
                Run("backgroundWorker_ExportDeviceLogs_DoWork");
            }
            finally
            {
                // Puts the format back to no fields, with the default separator, file name,
                // extension and in/out texts.
                Execute("update CustomizeFormatSettings set " + Blank("CustomizeFormatSettings") + ", DataField1='None', DataField2='None', DataField3='None', DataField4='None', DataField5='None', DataField6='None', DataField7='None', DataField8='None', DataField9='None', FieldSeparator='Comma', FileNameFormat='yyyyMMdd', FileExtension='txt', InText='in', OutText='out'");
                Execute("update DataCollectorService set IsExportLogs=0, DaysBeforeExportFile=0, IsFTPUpload=0, IsSFTPUpload=0, SSHHostName='', SSHPort=0, FTPUserName='', FTPPassword='', FTPDeviceLogsPath='', ExportDevicelogsPath=''");
            }
        }

        static int AddDevice(string strAddress, string strLastLogDownloadDate, string strDirection = "System Direction(In\\Out Device)")
        {
            // The short name is "G" plus the last part of the address; the device has location 1
            // and company 1.
            Execute("insert into Devices(DeviceFName,DeviceSName,IpAddress,DeviceDirection,DeviceType,LastLogDownloadDate,CommKey,DeviceLocation,CompanyId) values('Gate " + strAddress + "','G" + strAddress.Split('.').Last() + "','" + strAddress + "','" + strDirection + "','Attendance','" + strLastLogDownloadDate + "','0',1,1)");
            // The new device's id is taken as the highest DeviceId.
            return Convert.ToInt32(Scalar("select max(DeviceId) from Devices"));
        }

        static string DevicePath(string strAddress)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "devices", strAddress + "_4370.txt");
        }

        static void WriteDevice(string strAddress, params string[] arrLines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(DevicePath(strAddress)));
            // Overwrites any earlier file for the address, so each test starts the device with
            // only its own lines.
            File.WriteAllLines(DevicePath(strAddress), arrLines);
        }

        static string[] Punches(int intDeviceId)
        {
            // Reads only yesterday's month table; PunchesOfMonth counts another month.
            return Table("select UserId, LogDate, Direction, AttDirection from DeviceLogs" + MonthTable + " where DeviceId=" + intDeviceId + " order by LogDate").Rows.Cast<DataRow>()
                .Select(r => r["UserId"] + "|" + Convert.ToDateTime(r["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss") + "|" + r["Direction"] + "|" + r["AttDirection"]).ToArray();
        }

        static int PunchesOfMonth(int intDeviceId, DateTime dtDay)
        {
            // Returns 0 when the day is in yesterday's month, as Punches already counts that
            // table. When yesterday is the 1st, the day before falls in the previous month's
            // table.
            if (dtDay.Month == Yesterday.Month) return 0;
            return Convert.ToInt32(Scalar("select count(*) from DeviceLogs_" + dtDay.ToString("M_yyyy") + " where DeviceId=" + intDeviceId));
        }

        internal static string Setting(string strField)
        {
            // Strips the "Last Run at " prefix some run stamps carry, so the result parses as a
            // date.
            return Convert.ToString(Scalar("select " + strField + " from DataCollectorService")).Replace("Last Run at ", "");
        }

        internal static void Execute(string strSQL)
        {
            new SettingsDAL().eTime_ExecuteNonQuery(strSQL);
        }

        internal static object Scalar(string strSQL)
        {
            // The empty second argument is passed as the other calls pass it.
            return new SettingsDAL().eTime_ExecuteScalar(strSQL, "");
        }

        internal static DataTable Table(string strSQL)
        {
            return new DataGridDAL().getDataGridRecordsWithSQL(strSQL);
        }

        /// <summary>Every setting of a single-row settings table emptied (texts) or off (numbers), as on a new installation.</summary>
        internal static string Blank(string strTable)
        {
            // A table with an int Id and a string Name gives "Id=0, Name=''"; every column that is
            // not a string gets 0.
            return string.Join(", ", Table("select * from " + strTable).Columns.Cast<DataColumn>().Select(c => c.ColumnName + "=" + (c.DataType == typeof(string) ? "''" : "0")));
        }
    }
}
