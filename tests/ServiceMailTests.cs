/*
 * Runs the data-collector service's mail, SMS, parallel-export and attendance-file jobs end to
 * end, then checks what reached a local SMTP server, SMS gateway, customer SQLite file or export
 * folder, and what the jobs wrote back to their settings and log tables. Each test seeds
 * employees, gives them punches on a device of their own, switches a job on in
 * DataCollectorService and runs the job's method. Switches are turned off again in a finally so
 * that later tests start with the job disabled. The constructor seeds one shift, one category and
 * the memo texts that all the employees share. The last tests call data-access methods directly
 * against multi-domain, location and screen-capture tables and check the rows they read or write.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Xunit;
using static Tests.ServiceTests;

namespace Tests
{
    /// <summary>
    /// The data-collector service's mail and SMS jobs and its parallel exports, each run through the Service1 method
    /// its scheduler calls after the settings load of start-up (as tests/ServiceTests.cs does). Mails go to an SMTP
    /// server on 127.0.0.1 named in the mail settings, SMS to a gateway on 127.0.0.1; punches come from the device
    /// stand-in files. Employee codes 557xx and device addresses 127.0.0.151-163 are this file's own.
    /// Below them, the logs, tickets and registers of the multi-domain database and the location and screen-capture
    /// records, each through the library call that keeps them; their ids and codes 6500-6599 and 127.0.0.165.
    /// </summary>
    public class ServiceMailTests
    {
        /// <summary>
        /// The same date as Day, which is written yyyy-MM-dd in punches and SQL, but in the
        /// dd-MMM-yyyy form that mail subjects, table cells and file rows use.
        /// </summary>
        static readonly string MailDay = Yesterday.ToString("dd-MMM-yyyy");
        /// <summary>
        /// The $$...$$ placeholders are filled in for each employee, so Mia's subject becomes
        /// "Attendance of Mia on " followed by MailDay. It is kept as a constant so that a test
        /// which overwrites the memo columns can put these texts back.
        /// </summary>
        const string MemoSettings = "update MasterSettings set MemoAllEmpSubject='Attendance of $$EmployeeName$$ on $$AttendanceDate$$', MemoAllEmpText='Your attendance:', MemoAllEmpSignature='HR desk', " +
            "MemoAbsentSubject='Absent: $$EmployeeName$$ on $$AttendanceDate$$', MemoAbsentText='$$EmployeeName$$ ($$EmployeeCode$$) was absent on $$AttendanceDate$$', " +
            "MemoLateEarlySubject='Late or early: $$EmployeeName$$ on $$AttendanceDate$$', MemoLateEarlyText='Late coming / early going:'";

        /// <summary>
        /// xUnit builds a new instance for every test. The seeding is handed to EnsureMasters with
        /// this class's type, but the folder creation after it runs every time.
        /// </summary>
        public ServiceMailTests()
        {
            TestDatabase.EnsureMasters(typeof(ServiceMailTests), () =>
            {
                // Shift 5570 runs from 09:00 to 18:00 with no grace time, so the durations and
                // late/early minutes below follow from it. For example, 09:00 to 18:00 is 540
                // minutes, shown as 09:00; arriving at 09:30 is 30 minutes late; leaving at 17:00
                // is 60 minutes early.
                Execute("INSERT INTO Shifts (ShiftId, ShiftName, ShiftCode, BeginTime, EndTime, Break1, Break2, ShiftDuration, IsGraceTimeApplicable, GraceTime, IsPunchBeginDuration, PunchBeginDuration, IsPunchEndDuration, PunchEndDuration, RecordStatus, ShiftScheduleType, Break1BeginTime, Break1EndTime, Break2BeginTime, Break2EndTime, HalfDayStartFrom, FlexiShiftNextDayEndTime) VALUES (5570, 'Day', 'S557', '09:00', '18:00', 0, 0, 540, 0, '0', 1, 120, 0, 0, 1, 'Static', '00:00', '00:00', '00:00', '00:00', '00:00', '00:00')");
                // AddEmployee puts every employee in this category, so all of them work shift
                // 5570.
                Execute("INSERT INTO Categories (CategoryId, CategorySName, CategoryName, RecordStatus, ShiftId, IsUseHHmmss) VALUES (5570, 'C5570', 'Service mail tests', 1, 5570, 1)");
                // These memo subjects, texts and signature are what the memo tests compare the
                // mails against.
                Execute(MemoSettings);
            });
            // The attendance memos send their manager's team as a file in the program's OutPutFile folder.
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OutPutFile"));
        }

        // ---- attendance memos ----

        [Fact]
        public void MailAllSendsEachEmployeeTheirDayAndEachManagerTheTeamsFile()
        {
            // Mia (55701) reports to Raj (55702). Only Mia punches, so Raj counts as absent for
            // the day.
            AddTeam(55701, "Mia", 55702, "Raj");
            // Each punch has the form code|time|state, where state 0 is in and 1 is out.
            Punch("127.0.0.151", "55701|" + Day + " 09:00:00|0", "55701|" + Day + " 18:00:00|1");
            // The last run is set to the day before Yesterday, so the job has one day, Yesterday,
            // to mail. IsIncludeCurrentDayInMailer=0 leaves today out. The third string turns the
            // switches off once the run ends.
            using (var objServer = RunMailJob("SendMailToAllEmployees", "SendMailAll=1, SendMailReportToAbsent=1, IsIncludeLastRunAutoMailer=0, IsIncludeCurrentDayInMailer=0, SendMailAllLastRun='Last Run at " + Yesterday.AddDays(-1).ToString("yyyy-MM-dd") + "'", "SendMailAll=0, SendMailReportToAbsent=0"))
            {
                // Single also asserts that Mia received exactly one mail.
                string strMia = objServer.To("mia@example.com", 1).Single();
                Assert.Contains("Subject: Attendance of Mia on " + MailDay, strMia);
                Assert.Contains("Your attendance:", strMia);
                // The row holds code, name, date, in, out, the 9-hour duration written 09:00, and
                // the status P.
                Assert.Contains("<td style='border: 1px solid black;'>E55701</td><td style='border: 1px solid black;'>Mia</td><td style='border: 1px solid black;'>" + MailDay + "</td><td style='border: 1px solid black;'>09:00:00</td><td style='border: 1px solid black;'>18:00:00</td><td style='border: 1px solid black;'>09:00</td><td style='border: 1px solid black;'>P</td>", strMia);
                // Raj has his own day's mail (absent) and his team's file.
                string strRaj = objServer.To("raj@example.com", 2).Single(m => m.Contains("Subject: Employee Attendance Summary-"));
                // Raj receives two mails; the team summary is told apart from his own memo by its
                // subject.
                Assert.Contains("Subject: Employee Attendance Summary-" + MailDay, strRaj);
                // The other of Raj's two mails is his own memo for the day.
                Assert.Contains("Subject: Attendance of Raj on " + MailDay, objServer.To("raj@example.com").Single(m => m != strRaj));
                // The team file is CSV: a header line, then one line per team member, with a comma
                // after every field.
                Assert.Contains("Employee Code,Employee Name,Date,In Time,Out Time,Duration,Status," + Environment.NewLine + "E55701,Mia," + MailDay + ",09:00:00,18:00:00,09:00,P,", Attachment(strRaj));
            }
            // After the run, the setting holds a plain date equal to Yesterday, the last day
            // mailed, in place of the "Last Run at" text written before it.
            Assert.Equal(Yesterday, Convert.ToDateTime(Setting("SendMailAllLastRun")).Date);
        }

        [Fact]
        public void AbsentMailGoesToTheEmployeeWithoutPunchesAndTheTeamFileToTheManager()
        {
            // Ana (55703) reports to Leo (55704). Only Leo punches, so Ana is the absentee.
            AddTeam(55703, "Ana", 55704, "Leo");
            Punch("127.0.0.152", "55704|" + Day + " 09:00:00|0", "55704|" + Day + " 18:00:00|1");
            using (var objServer = RunMailJob("SendMailToAbsentees", "SendMailAbsent=1, SendMailReportToAbsent=1, IsIncludeLastRunAutoMailer=0, IsIncludeCurrentDayInMailer=0, SendMailAbsentLastRun='Last Run at " + Yesterday.AddDays(-1).ToString("yyyy-MM-dd") + "'", "SendMailAbsent=0, SendMailReportToAbsent=0"))
            {
                string strAna = objServer.To("ana@example.com", 1).Single();
                // The subject comes from MemoAbsentSubject, with the employee name and MailDay
                // filled in.
                Assert.Contains("Subject: Absent: Ana on " + MailDay, strAna);
                // MemoAbsentText also fills $$EmployeeCode$$, which gives the code with its E
                // prefix.
                Assert.Contains("Ana (E55703) was absent on " + MailDay, strAna);
                Assert.Contains("<td style='border: 1px solid black;'>E55703</td><td style='border: 1px solid black;'>Ana</td>", strAna);
                Assert.Contains("HR desk", strAna);
                // Leo was present: his only mail is his team's file.
                string strLeo = objServer.To("leo@example.com", 1).Single();
                // This job's team file has "Absenteeism" in its subject, unlike the all-employees
                // summary.
                Assert.Contains("Subject: Employee Attendance Summary Absenteeism-" + MailDay, strLeo);
                // Ana's row follows a line break, which shows it comes after the header line.
                Assert.Contains(Environment.NewLine + "E55703,Ana," + MailDay + ",", Attachment(strLeo));
            }
            // The absent job stamps its own last-run setting with the last day it covered.
            Assert.Equal(Yesterday, Convert.ToDateTime(Setting("SendMailAbsentLastRun")).Date);
        }

        /// <summary>
        /// The employee never punches, so they are absent on both days and appear in both jobs. The
        /// manager code is the employee code plus one, so 55713 and 55715.
        /// </summary>
        [Theory]
        [InlineData("SendMailToAllEmployees", "SendMailAll", 55712, "Eva", "Ned")]
        [InlineData("SendMailToAbsentees", "SendMailAbsent", 55714, "Joy", "Tom")]
        public void EachDaysTeamFileHoldsThatDaysRows(string strMethod, string strSwitch, int intEmployeeId, string strEmployee, string strManager)
        {
            // The two days' files of one manager are written within the same second.
            AddTeam(intEmployeeId, strEmployee, intEmployeeId + 1, strManager);
            // This is the earlier of the two days the run covers.
            string strFirstDay = Yesterday.AddDays(-1).ToString("dd-MMM-yyyy");
            // Setting the last run two days before Yesterday gives the job two days to cover: the
            // day before Yesterday, and Yesterday.
            using (var objServer = RunMailJob(strMethod, strSwitch + "=1, SendMailReportToAbsent=1, IsIncludeLastRunAutoMailer=0, IsIncludeCurrentDayInMailer=0, " + strSwitch + "LastRun='Last Run at " + Yesterday.AddDays(-2).ToString("yyyy-MM-dd") + "'", strSwitch + "=0, SendMailReportToAbsent=0"))
            {
                // The manager receives up to four mails, an own memo and a team file for each day.
                // Only the summaries are kept. OrderBy on a bool puts false first, so the first
                // day's file, which lacks MailDay, comes before Yesterday's.
                string[] arrFiles = objServer.To(strManager.ToLower() + "@example.com", 4).Where(m => m.Contains("Subject: Employee Attendance Summary")).OrderBy(m => m.Contains(MailDay)).Select(Attachment).ToArray();
                // Each file must hold its own day's row and not merely the first row written in
                // that second.
                Assert.Contains(Environment.NewLine + "E" + intEmployeeId + "," + strEmployee + "," + strFirstDay + ",", arrFiles[0]);
                Assert.Contains(Environment.NewLine + "E" + intEmployeeId + "," + strEmployee + "," + MailDay + ",", arrFiles[1]);
            }
        }

        [Fact]
        public void LateEarlyMailGoesToTheEmployeeWhoCameLateOrLeftEarlyAndTheTeamFileToTheManager()
        {
            // Eva (55705) reports to Ola (55706).
            AddTeam(55705, "Eva", 55706, "Ola");
            // Eva comes in at 09:30 and leaves at 17:00, which is 30 minutes late and 60 early.
            // Ola works the full shift, so she gets no memo of her own.
            Punch("127.0.0.153", "55705|" + Day + " 09:30:00|0", "55705|" + Day + " 17:00:00|1", "55706|" + Day + " 09:00:00|0", "55706|" + Day + " 18:00:00|1");
            // "Last Run at" Day starts the late/early job from Yesterday.
            using (var objServer = RunMailJob("SendMailLateComingEarlyGoing", "SendMailLateEarly=1, SendMailReportToLate=1, SendMailLateEarlyLastRun='Last Run at " + Day + "'", "SendMailLateEarly=0, SendMailReportToLate=0"))
            {
                string strEva = objServer.To("eva@example.com", 1).Single();
                Assert.Contains("Subject: Late or early: Eva on " + MailDay, strEva);
                // The last two cells are the late minutes (09:30 − 09:00 = 30) and the early
                // minutes (18:00 − 17:00 = 60).
                Assert.Contains("<td style='border: 1px solid black;'>E55705</td><td style='border: 1px solid black;'>Eva</td><td style='border: 1px solid black;'>" + MailDay + "</td><td style='border: 1px solid black;'>09:30:00</td><td style='border: 1px solid black;'>17:00:00</td><td style='border: 1px solid black;'>30</td><td style='border: 1px solid black;'>60</td>", strEva);
                Assert.Contains("HR desk", strEva);
                string strOla = objServer.To("ola@example.com", 1).Single();
                // In C#, "\\" is a single backslash, so the subject reads "Late\Early By-".
                Assert.Contains("Subject: Employee Attendance Summary Late\\Early By-" + MailDay, strOla);
                // The CSV row carries the same 30 and 60 that the mail table shows.
                Assert.Contains(Environment.NewLine + "E55705,Eva," + MailDay + ",09:30:00,17:00:00,30,60,", Attachment(strOla));
            }
            // Unlike the all-employees and absent jobs, this job leaves its last-run stamp on
            // today.
            Assert.Equal(DateTime.Today, Convert.ToDateTime(Setting("SendMailLateEarlyLastRun")).Date);
        }

        [Fact]
        public void EachManagerIsSentTheLateEarlyFileOfTheirOwnTeamForEachDay()
        {
            // The files of one run are written within the same second.
            AddTeam(55708, "Ida", 55709, "Max");
            // There are two separate teams: Ida reports to Max, and Kai reports to Lou.
            AddTeam(55710, "Kai", 55711, "Lou");
            // Today's date in yyyy-MM-dd form, for punches that fall on today rather than on Day.
            string strToday = DateTime.Today.ToString("yyyy-MM-dd");
            // Ida is late on both days, 30 minutes yesterday and 20 today. Kai is late 40 minutes
            // yesterday only.
            Punch("127.0.0.154", "55708|" + Day + " 09:30:00|0", "55708|" + Day + " 18:00:00|1", "55708|" + strToday + " 09:20:00|0", "55708|" + strToday + " 18:00:00|1",
                "55710|" + Day + " 09:40:00|0", "55710|" + Day + " 18:00:00|1");
            // Splits an attachment into lines, drops the header, keeps the first four fields of
            // each row and joins the rows with ";". For example, Kai's row becomes
            // "E55710,Kai,<MailDay>,09:40:00".
            Func<string, string> fnRows = m => string.Join(";", Attachment(m).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(l => string.Join(",", l.Split(',').Take(4))));
            using (var objServer = RunMailJob("SendMailLateComingEarlyGoing", "SendMailLateEarly=1, SendMailReportToLate=1, SendMailLateEarlyLastRun='Last Run at " + Day + "'", "SendMailLateEarly=0, SendMailReportToLate=0"))
            {
                // Lou's single file holds only Kai's row, so the other team's rows are kept out of
                // it.
                Assert.Equal("E55710,Kai," + MailDay + ",09:40:00", fnRows(objServer.To("lou@example.com", 1).Single()));
                // Max receives two files, one per day, in day order. Each file holds only Ida's
                // row for that day.
                Assert.Equal(new[] { "E55708,Ida," + MailDay + ",09:30:00", "E55708,Ida," + DateTime.Today.ToString("dd-MMM-yyyy") + ",09:20:00" }, objServer.To("max@example.com", 2).Select(fnRows));
            }
        }

        [Fact]
        public void AMemoGoesOutWithTheMemoSettingsOfANewDatabase()
        {
            // Zoe is on no team, so only her own memo can go out.
            AddEmployee(55734, "Zoe", "zoe@example.com");
            // Arriving at 09:40 makes Zoe 40 minutes late, which qualifies her for the late/early
            // memo.
            Punch("127.0.0.163", "55734|" + Day + " 09:40:00|0", "55734|" + Day + " 18:00:00|1");
            // The memo subjects, texts and signature as db/schema.sql gives them to a new database.
            string strNewDatabase = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", "New557.db");
            // Removing the file first makes the schema script run on an empty database.
            File.Delete(strNewDatabase);
            // Builds a fresh SQLite database from db/schema.sql, then selects a SET fragment.
            // SQLite's quote() turns each default into a SQL literal, so the last output line can
            // be appended directly to this update of MasterSettings.
            Execute("update MasterSettings set " + TestDatabase.Sqlite(strNewDatabase, File.ReadAllText(Path.Combine(TestDatabase.Root, "db", "schema.sql")) + Environment.NewLine +
                "select 'MemoLateEarlySubject=' || quote(MemoLateEarlySubject) || ', MemoLateEarlyText=' || quote(MemoLateEarlyText) || ', MemoAllEmpSignature=' || quote(MemoAllEmpSignature) from MasterSettings;").Last());
            try
            {
                // SendMailReportToLate=0 turns off the team file, so Zoe's memo is the only mail
                // to check.
                using (var objServer = RunMailJob("SendMailLateComingEarlyGoing", "SendMailLateEarly=1, SendMailReportToLate=0, SendMailLateEarlyLastRun='Last Run at " + Day + "'", "SendMailLateEarly=0"))
                    Assert.Contains("Subject: Late coming / early going memo: Zoe on " + MailDay, objServer.To("zoe@example.com", 1).Single());
            }
            finally
            {
                // Puts back the class's memo texts so that later tests see the subjects they
                // expect.
                Execute(MemoSettings);
            }
        }

        // ---- weekly summary and HR notifications ----

        [Fact]
        public void WeeklyMailGoesOnlyOnTheDayAfterAWeekBlockCloses()
        {
            // Kai 55707 is a different employee from the Kai on Lou's team.
            AddEmployee(55707, "Kai", "kai@example.com");
            // The weekly job fills this template's placeholders; WriteTemplate also points
            // AppPhysicalPath at the folder that holds it.
            WriteTemplate("HTML Template/BootStrapTable.html", "<p>$$CompanyName$$ $$FromDate$$ to $$ToDate$$: present $$PresentDays$$, absent $$AbsentDays$$</p>");
            // A last run of 1900-01-01 makes the job consider itself never to have run.
            Execute("update DataCollectorService set SendWeeklyMailLastRun='1900-01-01'");
            // The settings are read only after the updates above, because Run receives this
            // snapshot, not the table.
            var objSettings = new SettingsDAL().GetDataCollectorServiceDetails("");
            using (var objServer = SmtpServer.ProgramMailServer())
            {
                Run("SendWeeklyMailToEmployees", objSettings);

                // Only today's day of the month decides whether this test expects a mail.
                int intDay = DateTime.Today.Day;
                // The block closes on the 8th, 15th or 22nd, or on the month's last day. For
                // example, running on the 15th expects one mail, while on the 14th it expects none
                // and the stamp stays at 1900-01-01.
                bool blBlockCloses = intDay == 8 || intDay == 15 || intDay == 22 || intDay == DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month);
                // Length is compared with 0 or 1, so on other days the test asserts that nothing
                // was sent to Kai.
                Assert.Equal(blBlockCloses ? 1 : 0, objServer.To("kai@example.com", 1, blBlockCloses ? 10 : 2).Length);
                // The stamp moves to today only on the days a mail goes out.
                Assert.Equal(blBlockCloses ? DateTime.Today : new DateTime(1900, 1, 1), Convert.ToDateTime(Setting("SendWeeklyMailLastRun")));
            }
        }

        [Theory]
        [InlineData("Birthday", "DOB", "SendBirthdayMailLastRun")]
        [InlineData("Anniversary", "DOJ", "SendAnnivarsaryMailLastRun")]
        [InlineData("Probation", "DOC", "SendProbationMailLastRun")]
        public void NotificationMailGreetsTheEmployeesWhoseDateFallsTodayFromTheHRTemplate(string strType, string strDateColumn, string strLastRun)
        {
            // Gives each occasion its own code from the length of its name: Birthday gives 55748,
            // Anniversary 55751 and Probation 55749.
            int intCode = 55740 + strType.Length;
            int intEmployeeId = AddEmployee(intCode, strType + " person", strType.ToLower() + "@example.com");
            // Years of service count from the date of joining whatever the occasion.
            Execute("update Employees set DOJ='" + DateTime.Today.AddYears(-3).ToString("yyyy-MM-dd") + "', " + strDateColumn + "='" + DateTime.Today.AddYears(-3).ToString("yyyy-MM-dd") + "' where EmployeeId=" + intEmployeeId);
            // The template's name is the occasion followed by 557. Its mail header [EmployeeName]
            // becomes the subject "Greetings Birthday person".
            Execute("insert into HRMS_DocumentTemplate (DocumentTemplateName, DocumentTemplateType, DocumentTemplateMailHeader) values ('" + strType + "557', '" + strType + "', 'Greetings [EmployeeName]')");
            // The body is the template's name with .txt under HRReportTemplate. It mixes $$...$$
            // and [...] placeholders, and three years back gives "3 years".
            WriteTemplate("HRReportTemplate/" + strType + "557.txt", "Dear $$EmployeeName$$ ($$EmployeeCode$$), [EmploymentCompletedInYears] years with us.");
            // All three BCC classifications are set to None before the settings are read at the
            // next line.
            Execute("update DataCollectorService set BirthdayMailBCCclassification='None', AnnivarsaryMailBCCclassification='None', ProbationMailBCCclassification='None'");
            var objSettings = new SettingsDAL().GetDataCollectorServiceDetails("");
            using (var objServer = SmtpServer.ProgramMailServer())
            {
                // The third argument names the occasion whose template and date column the job
                // uses.
                Run("SendNotificationMailToEmployees", objSettings, strType);

                string strMail = objServer.To(strType.ToLower() + "@example.com", 1).Single();
                Assert.Contains("Subject: Greetings " + strType + " person", strMail);
                Assert.Contains("Dear " + strType + " person (E" + intCode + "), 3 years with us.", strMail);
            }
            // Each greeting sent is recorded once in the template mail history, for that employee
            // and occasion.
            Assert.Equal(1, Convert.ToInt32(Scalar("select count(*) from HRMS_DocumentTemplateMailHistory where EmployeeId=" + intEmployeeId + " and DocumentTemplateType='" + strType + "'")));
            // The mail also passes through the WeeklyMails queue, leaving one row for the address.
            Assert.Equal(1, Convert.ToInt32(Scalar("select count(*) from WeeklyMails where toMailId='" + strType.ToLower() + "@example.com'")));
            // Each occasion has its own last-run stamp, which is set to today.
            Assert.Equal(DateTime.Today, Convert.ToDateTime(Setting(strLastRun)));
        }

        // ---- SMS ----

        [Theory]
        [InlineData("SendSMSIsLastOut", "SendSMSForLastOutLastRun", "LastOutText", 55721, new[] { "13:00:00 out" })]
        [InlineData("SendSMSAllInOut", "SendSMSForAllInOutLastRun", "AllInOutText", 55722, new[] { "08:55:00 in", "13:00:00 out" })]
        public void PunchSmsTextsTheLastOrEveryPunchOfTheDay(string strFlag, string strLastRun, string strTextColumn, int intCode, string[] arrTexts)
        {
            // The employee has an empty mail address and a mobile number of 555 followed by the
            // code, for example 55555721.
            AddEmployee(intCode, "Sam", "", "555" + intCode);
            Punch("127.0.0.15" + (intCode % 10 + 4), intCode + "|" + Day + " 08:55:00|0", intCode + "|" + Day + " 13:00:00|1");
            using (var objGateway = new SmsGateway())
            {
                // Points the SMS settings at the gateway and sets the message template, so the out
                // punch is texted as "13:00:00 out".
                SmsSettings(objGateway, strTextColumn + "='$$LogTime$$ $$AttDirection$$'");
                // A scheduled time of 00:00 lets the job run at any hour. The last run, the day
                // before Yesterday, puts Day's punches in its range.
                Execute("update DataCollectorService set " + strFlag + "=1, SendSMSLastOutScheduledTime='00:00', " + strLastRun + "='" + Yesterday.AddDays(-1).ToString("yyyy-MM-dd") + " 00:00'");
                try
                {
                    // The job runs twice, and each text is expected once, so the second run must
                    // not repeat texts already sent.
                    Run("SendDailySMS");
                    Run("SendDailySMS");
                }
                finally
                {
                    // Turns the flag off even if a run throws, so other SMS tests are not
                    // affected.
                    Execute("update DataCollectorService set " + strFlag + "=0");
                }

                // The last-out flag sends only the 13:00 out punch. The all-in-out flag sends both
                // punches in time order.
                Assert.Equal(arrTexts.Select(t => "/sms?to=555" + intCode + "&text=" + t).ToArray(), objGateway.Requests.Where(r => r.Contains("to=555" + intCode)).ToArray());
            }
            // Each text sent leaves one successful row in MessageLogs under the employee code.
            Assert.Equal(arrTexts.Length, Convert.ToInt32(Scalar("select count(*) from MessageLogs where EmployeeCode='E" + intCode + "' and IsSuccess=1")));
        }

        [Fact]
        public void NoPunchSmsTextsTheEmployeesWithoutAPunchTodayOnce()
        {
            // Noa never punches, so she is the one the no-punch text is meant for.
            AddEmployee(55723, "Noa", "", "55555723");
            // The punch belongs to code 55724, which has no employee row. The device has a
            // download for today, but the punch belongs to no one in Employees.
            Punch("127.0.0.158", "55724|" + DateTime.Today.ToString("yyyy-MM-dd") + " 00:10:00|0");
            using (var objGateway = new SmsGateway())
            {
                SmsSettings(objGateway, "NoPunchesText='$$EmployeeName$$ has no punch on $$LogDate$$'");
                Execute("update DataCollectorService set SendSMSIsNoPunches=1, SendSMSNoPunchScheduledTime='00:00', SendSMSForNoPunchLastRun='" + Yesterday.AddDays(-1).ToString("yyyy-MM-dd") + " 00:00'");
                try
                {
                    // The first run texts Noa about today.
                    Run("SendDailySMS");
                    // Rewinding the stamp takes it out of the way, so only one text in total shows
                    // that a second run does not text the same employee again for the day.
                    Execute("update DataCollectorService set SendSMSForNoPunchLastRun='" + Yesterday.AddDays(-1).ToString("yyyy-MM-dd") + " 00:00'");
                    Run("SendDailySMS");
                }
                finally
                {
                    Execute("update DataCollectorService set SendSMSIsNoPunches=0");
                }

                // The date in the text is today, in dd-MMM-yyyy form.
                Assert.Equal(new[] { "/sms?to=55555723&text=Noa has no punch on " + DateTime.Today.ToString("dd-MMM-yyyy") }, objGateway.Requests.Where(r => r.Contains("to=55555723")).ToArray());
                // No text names the code that has no employee row.
                Assert.Empty(objGateway.Requests.Where(r => r.Contains("Employee 55724")));
            }
        }

        [Fact]
        public void LateBySmsTextsTheEmployeeWhoCameLateOnce()
        {
            // Lia's mobile number is 55555725.
            AddEmployee(55725, "Lia", "", "55555725");
            // Arriving at 09:40 makes Lia 40 minutes late against the 09:00 shift start.
            Punch("127.0.0.159", "55725|" + Day + " 09:40:00|0", "55725|" + Day + " 18:00:00|1");
            using (var objGateway = new SmsGateway())
            {
                SmsSettings(objGateway, "LateByText='$$EmployeeName$$ late on $$AttendanceDate$$, shift $$ShiftBeginTime$$'");
                // The stamp is rewound before each run so that both runs cover Day.
                Execute("update DataCollectorService set SendSMSLateLastRun='" + Yesterday.AddDays(-1).ToString("yyyy-MM-dd") + " 00:00'");
                Run("SendSMSLateEarlyComing", true);
                Execute("update DataCollectorService set SendSMSLateLastRun='" + Yesterday.AddDays(-1).ToString("yyyy-MM-dd") + " 00:00'");
                Run("SendSMSLateEarlyComing", true);

                // Despite the two runs there is only one request. $$ShiftBeginTime$$ is shown as
                // 09:00.
                Assert.Equal(new[] { "/sms?to=55555725&text=Lia late on " + MailDay + ", shift 09:00" }, objGateway.Requests.Where(r => r.Contains("to=55555725")).ToArray());
            }
            // Lia has exactly one MessageLogs row, holding the text and IsSuccess 1, joined here
            // by "|".
            Assert.Equal("Lia late on " + MailDay + ", shift 09:00|1", string.Join("|", Table("select MessageText, IsSuccess from MessageLogs where EmployeeCode='E55725'").Rows.Cast<DataRow>().Single().ItemArray));
        }

        // ---- parallel export to the customer's database ----

        [Fact]
        public void EachDownloadedPunchIsCopiedOnceIntoTheCustomersTable()
        {
            // The customer's table uses its own column names, which the mapping below maps to.
            string strCustomerDb = CustomerDatabase("Customer557a", "CREATE TABLE PunchLog (EmpCode nvarchar(20), PunchTime nvarchar(30), Dir nvarchar(5), Gate nvarchar(20))");
            // DatabaseServer is given the folder of the customer's file. The mapping names the
            // table and columns and turns in and out into IN and OUT.
            new SettingsDAL().eTime_ExecuteNonQueryWithParameters("update ParallelDatabaseExportDetails set " + Blank("ParallelDatabaseExportDetails") + ", IsParallelDatabaseExport=1, DatabaseType='SQL Server', Authentication='SQL Server Authentication', DatabaseServer=@p0, DatabaseName='Customer557a', UserName='sa', " +
                "TableNameMappedField='PunchLog', EmployeeCodeMappedField='EmpCode', LogDateTimeMappedField='PunchTime', PunchDirectionMappedField='Dir', PunchDirectionInName='IN', PunchDirectionOutName='OUT', DeviceNameMappedField='Gate', IsEmpDeviceCodeUnique=1, IsLogDateTimeUnique=1", "", Path.GetDirectoryName(strCustomerDb));
            try
            {
                // Punch returns the id of the device it created, which the next two updates need.
                int intDeviceId = Punch("127.0.0.160", "55731|" + Day + " 09:00:00|0", "55731|" + Day + " 18:00:00|1");
                // A second download of the same punches adds nothing to either database.
                Execute("update Devices set LastLogDownloadDate='" + Yesterday.AddDays(-1).ToString("yyyy-MM-dd") + " 00:00:00' where DeviceId=" + intDeviceId);
                // The device list is a comma-terminated list of ids, here a single id.
                Execute("update DataCollectorService set CheckedDeviceIds='" + intDeviceId + ",'");
                // This export worker is run on its own so that the punches are read a second time.
                Run("backgroundWorker_ExportDeviceLogs_DoWork");
            }
            finally
            {
                // Clears the export settings even if the run throws, so later downloads do not
                // export.
                Execute("update ParallelDatabaseExportDetails set " + Blank("ParallelDatabaseExportDetails"));
            }

            // Exactly two rows, ordered by time: each punch once with its mapped direction and
            // gate name, even though it was downloaded twice.
            Assert.Equal(new[] { "55731|" + Day + " 09:00:00|IN|G160", "55731|" + Day + " 18:00:00|OUT|G160" }, TestDatabase.Sqlite(strCustomerDb, "select EmpCode||'|'||PunchTime||'|'||Dir||'|'||Gate from PunchLog order by PunchTime"));
        }

        [Fact]
        public void TheRecalculatedDayIsWrittenIntoTheCustomersAttendanceTableAndUpdatedOnTheNextRun()
        {
            // Ivy is the only employee whose row the check reads back.
            AddEmployee(55732, "Ivy", "");
            // Arriving at 09:15 makes Ivy 15 minutes late.
            Punch("127.0.0.161", "55732|" + Day + " 09:15:00|0", "55732|" + Day + " 18:00:00|1");
            string strCustomerDb = CustomerDatabase("Customer557b", "CREATE TABLE AttLog (EmpCode nvarchar(20), AttDate nvarchar(30), InTime nvarchar(10), OutTime nvarchar(10), LateBy nvarchar(10), Status nvarchar(10))");
            // In and out times are written as HH:mm and minute counts as mm. The null values mark
            // a missing time.
            new SettingsDAL().eTime_ExecuteNonQueryWithParameters("update ParallelAttExportDetails set " + Blank("ParallelAttExportDetails") + ", IsParallelAttExport=1, DatabaseType='SQL Server', Authentication='SQL Server Authentication', DatabaseServer=@p0, DatabaseName='Customer557b', UserName='sa', " +
                "TableNameMappedField='AttLog', EmployeeCodeMappedField='EmpCode', AttendanceDateMappedField='AttDate', InTimeMappedField='InTime', InTimeDateFormat='HH:mm', InTimeNullValue='1900-01-01 00:00', OutTimeMappedField='OutTime', OutTimeDateFormat='HH:mm', OutTimeNullValue='1900-01-01 00:00', " +
                "LateByMappedField='LateBy', LateByFormat='mm', EarlyByFormat='mm', TotalDurationFormat='mm', WorkDurationFormat='mm', OverTimeFormat='mm', StatusCodeMappedField='Status'", "", Path.GetDirectoryName(strCustomerDb));
            try
            {
                // With no back days and a last run at 06:00 on Day, the run covers Yesterday.
                Execute("update DataCollectorService set SendAttendanceLogs=1, BackDaysRecalculation=0, SendAttLogLastRun='Last Run at " + Day + " 06:00:00'");
                Run("backgroundWorker_AttendanceLogs_DoWork");
                // The monthly table's name is the month without a leading zero, then the year. The
                // status is set to 'P?' so the second run's recalculation can be seen.
                Execute("update AttendanceLogs_" + Yesterday.ToString("M_yyyy") + " set StatusCode='P?' where EmployeeId=(select EmployeeId from Employees where EmployeeCode='E55732')");
                // Rewinding the stamp makes the second run cover the same day again.
                Execute("update DataCollectorService set SendAttLogLastRun='Last Run at " + Day + " 06:00:00'");
                Run("backgroundWorker_AttendanceLogs_DoWork");
            }
            finally
            {
                // Clears the export mapping and the send flag even if a run throws.
                Execute("update ParallelAttExportDetails set " + Blank("ParallelAttExportDetails"));
                Execute("update DataCollectorService set SendAttendanceLogs=0");
            }

            // The second run recalculates the day again (P) and updates the row the first run wrote.
            Assert.Equal(new[] { "09:15|18:00|15|P" }, TestDatabase.Sqlite(strCustomerDb, "select InTime||'|'||OutTime||'|'||LateBy||'|'||Status from AttLog where EmpCode='E55732' and AttDate like '" + Day + "%'"));
        }

        // ---- the day's attendance file ----

        [Theory]
        [InlineData(55733, "127.0.0.162", 0)]
        [InlineData(55736, "127.0.0.166", 1)]
        public void TheTickWritesTheDaysAttendanceFileInTheLayoutOfANewInstallation(int intCode, string strAddress, int intSingleFile)
        {
            AddEmployee(intCode, "Uma", "");
            Punch(strAddress, intCode + "|" + Day + " 09:00:00|0", intCode + "|" + Day + " 18:00:00|1");
            // A folder per code keeps the two theory cases from reading each other's files.
            string strFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "attfiles" + intCode);
            // The file name follows AttFileNameFormat and AttFileExtension: Yesterday's date as
            // yyyyMMdd, with .csv.
            string strFile = Path.Combine(strFolder, Yesterday.ToString("yyyyMMdd") + ".csv");
            Directory.CreateDirectory(strFolder);
            // Deleting the file first ensures that the file checked afterwards was written by this
            // run.
            File.Delete(strFile);
            // An interval of 0 and a schedule of 00:00 let the tick export now. The last run at
            // 06:00 on Day makes the run cover Yesterday and today. The single file is named all.
            new SettingsDAL().eTime_ExecuteNonQueryWithParameters("update DataCollectorService set SendAttendanceLogs=1, SendAttendanceLogsInterval=0, SendAttLogSchedule='00:00', BackDaysRecalculation=0, StartFromLastRunForAttLogs=0, " +
                "SendAttLogLastRun='Last Run at " + Day + " 06:00:00', ExportAttlogsPath=@p0, AttFieldSeparator='Comma', AttFileNameFormat='yyyyMMdd', AttIsPrefix=0, AttFileExtension='csv', IsMakeSinglefileAttLogs=" + intSingleFile + ", SinglefileAttLogs_FileName='all'", "", strFolder);
            try
            {
                // RunScheduler is the tick that decides, from the settings above, to write the
                // files.
                Run("RunScheduler");
            }
            finally
            {
                // Turns attendance export off again even if the tick throws.
                Execute("update DataCollectorService set SendAttendanceLogs=0, ExportAttlogsPath='', IsMakeSinglefileAttLogs=0");
            }

            // Uma's row: her code, name, Yesterday, in 09:00:00, out 18:00:00, a duration of 09:00
            // and status P.
            string strRow = "E" + intCode + ",Uma," + MailDay + ",09:00:00,18:00:00,09:00,P";
            Assert.Contains(strRow, File.ReadAllLines(strFile));
            // Each day's file holds that day alone; the single file, when asked for, holds every day of the run.
            Assert.DoesNotContain(strRow, File.ReadAllLines(Path.Combine(strFolder, DateTime.Today.ToString("yyyyMMdd") + ".csv")));
            // all.csv exists and contains the row only in the single-file case.
            Assert.Equal(intSingleFile == 1, File.Exists(Path.Combine(strFolder, "all.csv")) && File.ReadAllLines(Path.Combine(strFolder, "all.csv")).Contains(strRow));
        }

        // ---- the multi-domain database: mail and push logs, support tickets, account register, cloud devices ----
        // (the calls reach it through DatabaseGlobal.MultiDomainConnectionString, here the tests' own database)

        [Fact]
        public void TheMailLogsListQueuedAndArchivedMailsAndOpenEachBody()
        {
            // The calls in this test then reach the tests' own database as the multi-domain one.
            TestDatabase.UseAsMultiDomainDatabase();
            // Queues one mail. The apostrophe in its body must read back unchanged in the asserts
            // below.
            new DataCollectorWorkerProcessDAL().InsertWeeklyMailEntries("hr@example.com", "127.0.0.1", "25", 0, "HR", "", "", "log6501@example.com", "Queued 6501", "It's queued", 1, 0, "", "acct6501", "");
            // The _bck table holds archived mails, which the list joins with the queued ones.
            Execute("insert into WeeklyMails_bck (WeeklyMailsId, toMailId, Subject, BodyContent, IsMailSent) values (6502, 'log6502@example.com', 'Archived 6502', 'Sent last year', 1)");
            Execute("insert into SendMailESSRecords (SendMailESSRecordsId, toMailId, Subject, BodyContent, IsMailSent) values (6503, 'ess6503@example.com', 'Leave applied', 'Your leave', 1)");
            Execute("insert into SendMailESSRecords_bck (SendMailESSRecordsId, toMailId, Subject, BodyContent, IsMailSent) values (6504, 'ess6504@example.com', 'Old leave', 'Approved', 1)");
            var objSettingsDAL = new SettingsDAL();

            // The filter matches both the queued and the archived mail, with the queued one first.
            DataTable dtWeekly = objSettingsDAL.GetWeeklyMailRecordsDetails("toMailId like 'log650%'");
            Assert.Equal(new[] { "Queued 6501", "Archived 6502" }, dtWeekly.Rows.Cast<DataRow>().Select(r => r["Subject"].ToString()).ToArray());
            // The body is looked up by the id the list returned.
            Assert.Equal("It's queued", objSettingsDAL.GetWeeklyMailBodyRecordsDetails(dtWeekly.Rows[0]["WeeklyMailsId"].ToString()));
            // An archived body is found by its id as well.
            Assert.Equal("Sent last year", objSettingsDAL.GetWeeklyMailBodyRecordsDetails("6502"));
            // ESS mails are listed from both their live and their archived table, in the same way.
            Assert.Equal(new[] { "Leave applied", "Old leave" }, objSettingsDAL.GetESSMailRecordsDetails("toMailId like 'ess650%'").Rows.Cast<DataRow>().Select(r => r["Subject"].ToString()).ToArray());
            Assert.Equal("Approved", objSettingsDAL.GetESSMailBodyRecordsDetails("6504"));
        }

        [Fact]
        public void APushSentInAPortalSessionIsLoggedUnderTheSessionsAccount()
        {
            TestDatabase.UseAsMultiDomainDatabase();
            var objContext = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(TextWriter.Null));
            // Attaches an in-process session to the context, so Session can be written.
            SessionStateUtility.AddHttpSessionStateToContext(objContext, new HttpSessionStateContainer("s6505", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // The session's DBName is the account the push is expected to be logged under.
            objContext.Session["DBName"] = "acct6505";
            // Sets the current context so that the insert can find the session.
            HttpContext.Current = objContext;
            try
            {
                new SettingsDAL().InsertPushNotificationDetails("E6505", "Pia", "token6505", "{\"id\":\"n6505\"}", "Your leave is approved");
            }
            finally
            {
                // Clears the context so that later tests run without a session.
                HttpContext.Current = null;
            }

            // The push is read back by its employee code, and there must be exactly one row.
            DataRow drPush = new SettingsDAL().GetPushNotificationDetails("EmployeeCode='E6505'").Rows.Cast<DataRow>().Single();
            // CloudAccountName holds acct6505, the account taken from the session.
            Assert.Equal("acct6505|token6505|{\"id\":\"n6505\"}|Your leave is approved", drPush["CloudAccountName"] + "|" + drPush["DeviceToken"] + "|" + drPush["result"] + "|" + drPush["body"]);
        }

        [Fact]
        public void ASupportTicketIsRaisedOpenedAndMarkedResolved()
        {
            TestDatabase.UseAsMultiDomainDatabase();
            var objSettingsDAL = new SettingsDAL();
            // AddSupportLogs reports success with this message rather than with an id.
            Assert.Equal("Ticket Created Successfully.", objSettingsDAL.AddSupportLogs(new SupportLogs { Subject = "Device offline 6506", AccountName = "acct6506", ContactNumber = "5556506", EmailAddress = "it6506@example.com", IssueContent = "Gate 2 does not ping", AttachedFilename = "gate2.png" }));
            // The id is looked up by the account name, which only this test uses.
            int intTicketId = Convert.ToInt32(Scalar("select SupportLogId from SupportLogs where AccountName='acct6506'"));

            // The ticket is read back by id with all the fields it was raised with.
            SupportLogs objTicket = objSettingsDAL.GetSupportLogsContent(intTicketId);
            Assert.Equal("Device offline 6506|5556506|it6506@example.com|Gate 2 does not ping|gate2.png", string.Join("|", objTicket.Subject, objTicket.ContactNumber, objTicket.EmailAddress, objTicket.IssueContent, objTicket.AttachedFilename));
            // A new ticket starts unresolved.
            Assert.False(Convert.ToBoolean(Scalar("select IsIssueResolved from SupportLogs where SupportLogId=" + intTicketId)));
            // Marking the ticket resolved flips IsIssueResolved for that id only.
            objSettingsDAL.Ticket_MarkAsResolved(intTicketId);
            Assert.True(Convert.ToBoolean(Scalar("select IsIssueResolved from SupportLogs where SupportLogId=" + intTicketId)));
        }

        [Fact]
        public void TheAccountRegisterAnswersForARegisteredAccountAndHasNoPaymentOfItsOwn()
        {
            TestDatabase.UseAsMultiDomainDatabase();
            // The dealer whose details the domain lookup returns.
            Execute("insert into Dealers (DealerCode, DealerName, DealerEMail, DealerMobileNumber) values ('D6507', 'Dealer 6507', 'dealer6507@example.com', '5556507')");
            // The domain is linked to the dealer through DealerCode.
            Execute("insert into DomainDetails (DomainName, OfficialEMail, DealerCode) values ('acct6507', 'owner6507@example.com', 'D6507')");
            var objSettingsDAL = new SettingsDAL();

            // Stamps the domain's last login time.
            objSettingsDAL.UpdateDomainLastLogin("acct6507");
            // The lookup with "ACCT6507" finds the login stamped under "acct6507", so the name
            // matches regardless of case.
            Assert.Equal(DateTime.Today, objSettingsDAL.GetLastLoginByDomainName("ACCT6507").Date);
            Assert.Equal("owner6507@example.com", objSettingsDAL.GetDomainRegisteredMailId("acct6507"));
            // The dealer row has exactly three columns: name, mail and mobile number.
            Assert.Equal("Dealer 6507|dealer6507@example.com|5556507", string.Join("|", objSettingsDAL.GetDealerDetailsByDomainName("acct6507").Rows.Cast<DataRow>().Single().ItemArray));
            // An account not in the register, and an order nothing has paid.
            Assert.Equal(new DateTime(1900, 1, 1), objSettingsDAL.GetLastLoginByDomainName("acct6508"));
            // An unknown domain gets an empty mail address.
            Assert.Equal("", objSettingsDAL.GetDomainRegisteredMailId("acct6508"));
            // An order with no payment gives 0.
            Assert.Equal(0, objSettingsDAL.GetPaymentLogId("order_6507"));
        }

        [Fact]
        public void EditingADeviceRegistersItsSerialNumberAmongTheCloudDevicesOnce()
        {
            TestDatabase.UseAsMultiDomainDatabase();
            // The device already exists as an In Device at 127.0.0.165.
            Execute("INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, SerialNumber, ConnectionType, IpAddress, DeviceDirection) VALUES (6509, 'Gate 6509', 'G6509', 'SN6509', 'Tcp\\IP', '127.0.0.165', 'In Device')");
            // The device is edited twice, first to Out Device and then back to In Device.
            foreach (string strDirection in new[] { "Out Device", "In Device" })
            {
                var htDevice = new Hashtable { { "DeviceId", 6509 }, { "DeviceSName", "G6509" }, { "DeviceFName", "Gate 6509" }, { "SerialNumber", "SN6509" }, { "ConnectionType", "Tcp\\IP" }, { "IpAddress", "127.0.0.165" }, { "DeviceDirection", strDirection } };
                // The third argument is the filter that selects the device row to update.
                Assert.Equal("Device Updated Successfully.", new DeviceDAL().AddorEditDevice(htDevice, "In Device", "DeviceId=6509"));
            }

            // Both edits leave one CloudDevices row for the serial number, and it carries the last
            // direction written.
            Assert.Equal(new[] { "6509|TestOffice|In Device" }, Table("select DeviceId, CustomerName, DeviceDirection from CloudDevices where SerialNumber='SN6509'").Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToArray());
        }

        // ---- location and screen-capture records ----

        [Fact]
        public void ARouteDistanceLookedUpOnceIsFoundAgainForTheSameAddresses()
        {
            var objEmployeeDAL = new EmployeeDAL();
            // The route is stored with its distance as the text "12.5".
            objEmployeeDAL.Add_EmployeeTempLocation(new EmployeeTempLocation { EmployeeId = 6510, UpdateDate = DateTime.Now, Distance = "12.5", Duration = "25 mins", originAddress = "Office 6510, MG Road", destinationAddress = "Client's site 6510" });

            // The origin is found despite differing in case. The distance comes back as the number
            // 12.5.
            Assert.Equal(12.5, objEmployeeDAL.GetDistance("office 6510, mg road", "Client's site 6510"));
            // With origin and destination swapped no route is found, and 0 is returned.
            Assert.Equal(0, objEmployeeDAL.GetDistance("Client's site 6510", "Office 6510, MG Road"));
        }

        [Fact]
        public void TheIdleMinutesOfADayAreTheGapsBetweenScreenCapturesBeyondEightMinutes()
        {
            int intEmployeeId = AddEmployee(6511, "Ida", "");
            // Captures at 10:00, 10:05, 10:20 and 10:50 leave gaps of 5, 15 and 30 minutes. The
            // 5-minute gap adds nothing.
            foreach (string strTime in new[] { "10:00", "10:05", "10:20", "10:50" })
                Execute("insert into EmployeeCaptureScreenShot (EmployeeId, CreatedOn) values (" + intEmployeeId + ", '" + Day + " " + strTime + ":00')");
            // A capture on today, not Day; the expected 29 shows it is left out of Day's gaps.
            Execute("insert into EmployeeCaptureScreenShot (EmployeeId, CreatedOn) values (" + intEmployeeId + ", '" + DateTime.Today.ToString("yyyy-MM-dd") + " 09:00:00')");
            // A row starting at 0 for the call below to update.
            Execute("insert into CaptureScreenHibernateTime (EmployeeId, AttendanceDate, HiberNateTime) values (" + intEmployeeId + ", '" + Day + "', 0)");

            // The call takes the employee code and the date, not the id.
            new EmployeeDAL().UpdateEmployeeIdealTimeByEmpIdDate("E6511", Day);

            // Gaps of 5, 15 and 30 minutes: 7 + 22 idle.
            Assert.Equal(29, Convert.ToInt32(Scalar("select HiberNateTime from CaptureScreenHibernateTime where EmployeeId=" + intEmployeeId)));
            // The list joins the day's attendance.
            AttendanceCalculationTests.Calculate(Day, Day, intEmployeeId);
            // The list has one entry, for the day just calculated.
            Assert.Single(new EmployeeDAL().GetEmployeeIdealTimeList(Day, Day, "Employees.EmployeeCode='E6511'"));
        }

        [Fact]
        public void TheWeeklySettingsAreReadFromTheirRow()
        {
            // Emptying the table leaves the inserted row as the only one there is to read.
            Execute("delete from PRoll_WeeklySettings");
            Execute("insert into PRoll_WeeklySettings (IsWeekly, FirstWeekMinDuration, FirstWeekMaxDuration, FirstWeekLOPDays, FifthWeekLOPDays, ThirdWeekConsiderWeeklyOffHolidayWork) values (1, 2400, 2880, 1, 2, 1)");
            try
            {
                WeeklySettings objSettings = new SettingsDAL().GetWeeklySettingsDetails();
                // The flags print as True or False. FirstWeekConsiderWeeklyOffHolidayWork was not
                // inserted and reads False.
                Assert.Equal("1|2400|2880|1|2|True|False", string.Join("|", objSettings.IsWeekly, objSettings.FirstWeekMinDuration, objSettings.FirstWeekMaxDuration, objSettings.FirstWeekLOPDays, objSettings.FifthWeekLOPDays, objSettings.ThirdWeekConsiderWeeklyOffHolidayWork, objSettings.FirstWeekConsiderWeeklyOffHolidayWork));
            }
            finally
            {
                // Empties the table again so that payroll tests see no weekly settings.
                Execute("delete from PRoll_WeeklySettings");
            }
        }

        // ---- helpers ----

        /// <summary>An employee reporting to a manager, each with the mail address of their name at example.com.</summary>
        static void AddTeam(int intCode, string strName, int intManagerCode, string strManagerName)
        {
            // Both AddEmployee calls run before the insert and return the ids it links.
            // ManagerLevel '1' makes the manager a direct manager.
            Execute("insert into EmployeeReportingManagers (EmployeeId, ReportingManagerId, ManagerLevel) values (" + AddEmployee(intCode, strName, strName.ToLower() + "@example.com") + ", " + AddEmployee(intManagerCode, strManagerName, strManagerName.ToLower() + "@example.com") + ", '1')");
        }

        /// <summary>A mail job run with its settings set and its switches turned off again after; the SMTP server keeps what it sent.</summary>
        static SmtpServer RunMailJob(string strMethod, string strSettings, string strSwitchesOff)
        {
            // Turns the job's switches on before the server starts.
            Execute("update DataCollectorService set " + strSettings);
            // The server is started before the job runs so that it catches every mail.
            var objServer = SmtpServer.ProgramMailServer();
            try
            {
                Run(strMethod);
            }
            finally
            {
                // The switches go off even if the job throws.
                Execute("update DataCollectorService set " + strSwitchesOff);
            }
            // The server is returned still running; each caller's using block disposes it.
            return objServer;
        }

        /// <summary>The text of the file attached to a message (sent base64-encoded).</summary>
        static string Attachment(string strMessage)
        {
            // Finds the attachment part regardless of case. If there is none, IndexOf gives −1 and
            // Substring throws.
            string strPart = strMessage.Substring(strMessage.IndexOf("content-disposition: attachment", StringComparison.OrdinalIgnoreCase));
            // Skips to the end of the part's headers at the first blank line, which is written
            // with LF line ends.
            strPart = strPart.Substring(strPart.IndexOf("\n\n") + 2);
            // Joins the base64 lines up to the boundary line starting with "--", decodes them and
            // reads the text as UTF-8.
            return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(string.Concat(strPart.Split('\n').TakeWhile(l => !l.StartsWith("--")))));
        }

        /// <summary>A file under the program's AppPhysicalPath (the mail templates' folder).</summary>
        static void WriteTemplate(string strRelativePath, string strText)
        {
            // The templates go in a folder of their own under the test output.
            string strAppPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "apppath557");
            // Every job reads its templates relative to AppPhysicalPath, so it is set on each
            // call.
            Execute("update MasterSettings set AppPhysicalPath='" + strAppPath + "'");
            // Creates subfolders such as "HTML Template" from the relative path.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(strAppPath, strRelativePath)));
            // Overwrites any template left by an earlier run.
            File.WriteAllText(Path.Combine(strAppPath, strRelativePath), strText);
        }

        /// <summary>A customer's database: a second SQLite file beside the program's, which the stand-in opens for "SQL Server" at that folder.</summary>
        static string CustomerDatabase(string strName, string strCreateTable)
        {
            // The customer file sits in testdata, beside the program's own database.
            string strFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", strName + ".db");
            // Deleting the file first means the table starts empty on each run.
            File.Delete(strFile);
            TestDatabase.Sqlite(strFile, strCreateTable);
            return strFile;
        }

        /// <summary>A working employee of the test category with a mail address and a mobile number.</summary>
        static int AddEmployee(int intCode, string strName, string strEMail, string strContactNo = "")
        {
            // The code gets an E prefix, while the device code is the bare number, so "55701" on a
            // device maps to E55701. DOR lies far ahead, keeping the employee working.
            new SettingsDAL().eTime_ExecuteNonQueryWithParameters("INSERT INTO Employees (EmployeeCode, EmployeeName, EmployeeCodeInDevice, EMail, ContactNo, CompanyId, DepartmentId, CategoryId, Location, Designation, Grade, Team, EmployementType, RecordStatus, DOJ, DOR, Status, ShiftType) VALUES (@p0, @p1, @p2, @p3, @p4, 1, 1, 5570, 1, 1, 1, 1, 1, 1, '2020-01-01', '3000-01-01', 'Working', 'Single Shift in a Day')",
                "", "E" + intCode, strName, intCode.ToString(), strEMail, strContactNo);
            // The employee's id is looked up by code and returned for links and filters.
            return Convert.ToInt32(Scalar("select EmployeeId from Employees where EmployeeCode='E" + intCode + "'"));
        }

        /// <summary>Punches ("code|yyyy-MM-dd HH:mm:ss|state") on a device of their own, downloaded by the service's collection job.</summary>
        static int Punch(string strAddress, params string[] arrPunches)
        {
            // Reshapes each punch into the device's record. For example, "55701|<Day> 09:00:00|0"
            // becomes "PUNCH|55701|<Day> 09:00:00|1|0|0", with the state in the fifth field.
            // Download returns the device id.
            return Download(strAddress, arrPunches.Select(p => p.Split('|')).Select(p => "PUNCH|" + p[0] + "|" + p[1] + "|1|" + p[2] + "|0").ToArray());
        }
    }
}
