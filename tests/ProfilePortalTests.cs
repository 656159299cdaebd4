/*
 * Tests the self-service portal and the candidate portal by calling the same data-access classes
 * the controllers use, against a test database built by TestDatabase. The tests work in a shared
 * pool of rows. AddEmployee reuses an employee by code, so test cases that repeat a code share one
 * employee. Tests that change MasterSettings or a password restore them in a finally block, so the
 * next case starts from the same state. The SignalR test takes the hub's message from the message
 * bus, using a minimal ISubscriber. The validation theory checks data annotations on newly
 * constructed models.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Messaging;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The self-service portal's own pages (Login, MainPage, BasicDetails, Profile, MyBroadCastMessage, MyHub) and
    /// the candidate portal (CandidatePortal, OnboardingProcess, CandidateUploadDocument), through the data access the
    /// controllers call (employees 87xx, candidates named Cand87xx).
    /// </summary>
    public class ProfilePortalTests
    {
        /// <summary>
        /// One shared SettingsDAL that runs the raw SQL the tests use to seed rows and read back
        /// columns the DAL objects do not expose.
        /// </summary>
        static readonly SettingsDAL Db = new SettingsDAL();

        public ProfilePortalTests()
        {
            // xUnit builds a new instance for each test, so this runs before every test.
            TestDatabase.EnsureCreated();
        }

        /// <summary>
        /// Looks up the employee by code and returns the existing id if there is one. Otherwise it
        /// inserts an employee and reads the new id back by code. The device code is the code
        /// without its first character, so "E8701" gets "8701". The password is stored through
        /// CommonFunction.Encrypt, which is why sign-in calls below pass encrypted text. Company,
        /// department and category are all fixed at 1.
        /// </summary>
        static int AddEmployee(string strCode, string strLoginName, string strPassword, string strEMail = "")
        {
            // A result of 0 or less means no such code, and only then is a row inserted.
            int intEmployeeId = Db.eTime_ExecuteScalarIntWithParameters("select EmployeeId from Employees where EmployeeCode=@p0", "", strCode);
            if (intEmployeeId > 0) return intEmployeeId;
            // Parameters @p0..@p5 are filled in order from the arguments after the empty second
            // argument.
            Db.eTime_ExecuteNonQueryWithParameters("Insert into Employees(EmployeeName,EmployeeCode,EmployeeCodeInDevice,LoginName,LoginPassword,Gender,RecordStatus,CompanyId,DepartmentId,CategoryId,Status,Email) values(@p0,@p1,@p2,@p3,@p4,'Female',1,1,1,1,'Working',@p5)",
                "", "Employee " + strCode, strCode, strCode.Substring(1), strLoginName, CommonFunction.Encrypt(strPassword), strEMail);
            return Db.eTime_ExecuteScalarIntWithParameters("select EmployeeId from Employees where EmployeeCode=@p0", "", strCode);
        }

        /// <summary>
        /// Always inserts a new candidate row; the user name is used for both LastName and
        /// UserName. A null expiry is stored as DBNull, which the expiry theory below treats as
        /// never expiring. The id is then read back by user name.
        /// </summary>
        static int AddCandidate(string strUserName, string strPassword, string strTokenID, object objExpiryDate)
        {
            // Both education and document-to-accept are switched on (IsEducation=1, IsDTA=1), and
            // the candidate's category is 1.
            Db.eTime_ExecuteNonQueryWithParameters("insert into Onboarding_Candidate(Firstname,LastName,UserName,Password,TokenID,CategoryId,ExpiryDate,IsEducation,IsDTA) values('Kiran',@p0,@p1,@p2,@p3,1,@p4,1,1)",
                "", strUserName, strUserName, CommonFunction.Encrypt(strPassword), strTokenID, objExpiryDate ?? DBNull.Value);
            return Db.eTime_ExecuteScalarIntWithParameters("select CandidateId from Onboarding_Candidate where UserName=@p0", "", strUserName);
        }

        // ---------- one test per job ----------

        [Fact]
        public void ActiveDirectorySignInAnswersNotSignedIn()
        {
            ESSEmployee objESSEmployee;
            // No employee is resolved through Active Directory in this process, so the out value
            // must come back null.
            new LoginDAL().ESSEmployeeLoginActiveDirectory(out objESSEmployee);
            Assert.Null(objESSEmployee);
        }

        [Fact]
        public void ForgottenPasswordIsMailedAndTheNewOneSignsIn()
        {
            int intEmployeeId = AddEmployee("E8701", "emp8701", "Old@1234", "emp8701@example.com");
            // The local mail server captures what the mail sender delivers, so the recipient can
            // be checked without sending real mail.
            using (var objServer = SmtpServer.ProgramMailServer(true))
            {
                // LoginController.GetNewPassword
                var objEmployeeDAL = new EmployeeDAL();
                // The address is found from the login name, the same key the forgotten-password
                // form supplies.
                string strToEmail = objEmployeeDAL.GetEmployeeeMailByLogin("emp8701");
                // The host, port, SSL flag and credentials come from the database's mail settings.
                // The port and SSL values are converted from their stored form to short and bool.
                Maildetail objMaildetail = Db.GetMailSettingsDetails();
                // A success is reported as this exact text rather than as an exception.
                string strResult = CommonFunction.SendmailString(objMaildetail.email, objMaildetail.SMTPHost, Convert.ToInt16(objMaildetail.Port), Convert.ToBoolean(objMaildetail.EnableSSL), objMaildetail.SMTPUserName, objMaildetail.SMTPPassword, strToEmail, "Smart Office – Your HRIS Password", "The password is: New#5678", true, false);
                Assert.Equal("Test Mail Sent Successfully.", strResult);
                // The new password is stored only after the mail is reported sent, in the same
                // order as the controller.
                objEmployeeDAL.UpdateEmployeeePassword("emp8701", CommonFunction.Encrypt("New#5678"));
                // Takes the first captured message and checks its envelope recipient is the
                // employee's stored address.
                Assert.Contains("RCPT TO:<emp8701@example.com>", objServer.WaitFor(1, 20).First());
            }
            ESSEmployee objESSEmployee;
            // Sign-in compares encrypted text, so passing Encrypt of the mailed password proves
            // the update took effect.
            new LoginDAL().ESSEmployeeLogin("emp8701", CommonFunction.Encrypt("New#5678"), out objESSEmployee, false);
            Assert.Equal(intEmployeeId, objESSEmployee.EmployeeId);
        }

        [Fact]
        public void HomePageCountsTheReporteesPendingOutDoorRequestsAndStoresThePushToken()
        {
            int intManagerId = AddEmployee("E8702", "emp8702", "Mgr@1234");
            int intReporteeId = AddEmployee("E8703", "emp8703", "Emp@1234");
            // The 'Primary' reporting link is what puts the reportee under this manager.
            Db.eTime_ExecuteNonQueryWithParameters("insert into EmployeeReportingManagers(EmployeeId,ReportingManagerId,ManagerLevel) values(@p0,@p1,'Primary')", "", intReporteeId, intManagerId);
            // One outdoor entry for today with status 'Applied' is the single pending request the
            // manager should count.
            Db.eTime_ExecuteNonQueryWithParameters("insert into EmployeeSpecialEntries(EmployeeId,SpecialEntryDate,ToDate,ODApplicationStatus) values(@p0,@p1,@p1,'Applied')", "", intReporteeId, DateTime.Today);
            ESSEmployee objManager;
            // Sign-in fills objManager, including strReportingEmployees, which the type-ahead
            // query below uses.
            new LoginDAL().ESSEmployeeLogin("emp8702", CommonFunction.Encrypt("Mgr@1234"), out objManager, false);

            var objEmployeeDAL = new EmployeeDAL();
            Assert.Equal("Employee E8702", objEmployeeDAL.GetEmployeeDetails(intManagerId).EmployeeName);
            // The count comes from the signed-in manager object, so it reflects only that
            // manager's reportees.
            Assert.Equal(1, objEmployeeDAL.GetEmployeePendingList(objManager).PendingOutDoorApprovalCount);
            // MainPage.UpdateTokenId
            objEmployeeDAL.UpdateTokenId("push-8702", intManagerId);
            // Reads the column straight back to prove UpdateTokenId wrote it for this employee id.
            Assert.Equal("push-8702", Db.eTime_ExecuteScalarStrWithParameters("select WebTokenId from Employees where EmployeeId=@p0", "", intManagerId));
            // BasicDetails.GetEmployees: the type-ahead finds only the manager's reportees
            var lstFound = new ListDAL().GetItems_SelectListItemStaticItem("Employees", "EmployeeName like '%E87%' and EmployeeId in (" + objManager.strReportingEmployees + ")", false, false);
            Assert.Equal(intReporteeId.ToString(), Assert.Single(lstFound).Value);
        }

        [Fact]
        public void EmployeeUpdatesOwnContactDetails()
        {
            int intEmployeeId = AddEmployee("E8704", "emp8704", "Emp@1234");
            // Keys are column names and values are the new contents; only these five contact
            // columns are sent.
            var objHashtable = new System.Collections.Hashtable { { "OfficialMobile", "98450 11111" }, { "PersonaleMailID", "me@home.in" }, { "ContactNo", "080-555" }, { "PermanentAddress", "Mysuru" }, { "ResidentialAddress", "Bengaluru" } };
            var objEmployeeDAL = new EmployeeDAL();
            // The second argument is a raw where clause, so only this employee's row changes.
            objEmployeeDAL.UpdateEmployeeESS(objHashtable, "EmployeeId=" + intEmployeeId);
            Employee objEmployee = objEmployeeDAL.GetEmployeeDetails(intEmployeeId);
            Assert.Equal("98450 11111", objEmployee.OfficialMobile);
            Assert.Equal("Bengaluru", objEmployee.ResidentialAddress);
        }

        [Fact]
        public void EmployeeResignsUnderTheExitPolicyAndWithdraws()
        {
            int intEmployeeId = AddEmployee("E8705", "emp8705", "Emp@1234");
            var objEmployeeDAL = new EmployeeDAL();
            // No exit policy: the employee may not initiate (BasicDetails.InitiateResignation).
            Assert.Equal(0, objEmployeeDAL.GetExitPolicyDetails(objEmployeeDAL.GetEmployeeExitPolicyDetails(intEmployeeId.ToString(), false).ExitPolicyId).IsEmployeeInitiateResignation);

            // A 30-day notice policy that lets the employee initiate and needs only HR manager
            // approval.
            Db.eTime_ExecuteNonQuery("insert into ExitPolicy(ExitPolicyName,NoticePeriodDays,IsEmployeeInitiateResignation,IsManagerInitiateResignation,IsEmpRequestChangeNoticeDays,IsManagerRequestChangeNoticeDays,IsHRManagerApprovalRequired,IsFinanceManagerApprovalRequired,IsOperationManagerApprovalRequired) values('Thirty days 8705',30,1,0,0,0,1,0,0)");
            // max(ExitPolicyId) picks the policy inserted just above.
            Db.eTime_ExecuteNonQueryWithParameters("update Employees set ExitPolicyId=(select max(ExitPolicyId) from ExitPolicy) where EmployeeId=@p0", "", intEmployeeId);
            EmployeeExitWorkFlow objResignation = objEmployeeDAL.GetEmployeeExitPolicyDetails(intEmployeeId.ToString(), false);
            Assert.Equal(1, objEmployeeDAL.GetExitPolicyDetails(objResignation.ExitPolicyId).IsEmployeeInitiateResignation);
            // The last working day is today plus the policy's 30 notice days, as dd-MMM-yyyy text.
            Assert.Equal(DateTime.Today.AddDays(30).ToString("dd-MMM-yyyy"), objResignation.LastWorkingDay);

            objResignation.ResignationSubmittedBy = "Employee E8705(E8705)";
            // The first submission creates the workflow row.
            Assert.Equal("Resignation Submitted Successfully.", objEmployeeDAL.SubmitEmployeeResignation(objResignation));
            // A second submission while one is open is refused with this message instead of adding
            // a duplicate.
            Assert.Equal("Resignation has already been submitted.", objEmployeeDAL.SubmitEmployeeResignation(objResignation));

            // BasicDetails.Initiatewithdraw_Submit withdraws the employee's open resignation.
            objEmployeeDAL.WithDrawEmployeeResignation(objEmployeeDAL.GetEmployeeExitPolicyDetails(intEmployeeId.ToString(), false).EmployeeExitWorkFlowId);
            Assert.Equal(1, Db.eTime_ExecuteScalarIntWithParameters("select IsResignationWithDraw from EmployeeExitWorkFlow where EmployeeId=@p0", "", intEmployeeId));
            // Once withdrawn, no open workflow remains, so the lookup reports id 0.
            Assert.Equal(0, objEmployeeDAL.GetEmployeeExitPolicyDetails(intEmployeeId.ToString(), false).EmployeeExitWorkFlowId);
        }

        [Fact]
        public void EmployeeKeepsProfileSectionsAddsEditsAndDeletes()
        {
            int intEmployeeId = AddEmployee("E8706", "emp8706", "Emp@1234");
            var objEmployeeDAL = new EmployeeDAL();
            // Each section has its own Add method keyed by EmployeeId; one row is added for
            // address, language and past experience.
            objEmployeeDAL.Addproll_EmployeeAddress(new EmployeeAddress { EmployeeId = intEmployeeId, AddressType = "Present", Address = "12 MG Road", City = "Bengaluru" });
            objEmployeeDAL.Addproll_EmployeeLangugae(new EmployeeLangugae { EmployeeId = intEmployeeId, LanguageName = "Kannada", CanRead = true, CanSpeak = true });
            objEmployeeDAL.Addproll_EmployeePastExperience(new EmployeePastExperience { EmployeeId = intEmployeeId, CompanyName = "Globex", FromDate = new DateTime(2015, 1, 1), ToDate = new DateTime(2019, 12, 31), LastCTC = 900000 });

            // The read returns rows with their generated ids, and that id drives the update, the
            // single-row read and the delete.
            EmployeeAddress objAddress = Assert.Single(objEmployeeDAL.GetEmployeeAddress(intEmployeeId));
            objAddress.Address = "14 MG Road";
            objEmployeeDAL.Updateproll_EmployeeAddress(objAddress);
            Assert.Equal("14 MG Road", objEmployeeDAL.GetEmployeeAddressData(objAddress.EmployeeAddressId).Address);
            EmployeeLangugae objLanguage = Assert.Single(objEmployeeDAL.GetEmployeeLangugae(intEmployeeId));
            // CanWrite was not set, so it keeps its default of false, and the read-back must
            // preserve all three flags.
            Assert.True(objLanguage.CanRead && objLanguage.CanSpeak && !objLanguage.CanWrite);
            Assert.Equal(new DateTime(2019, 12, 31), Assert.Single(objEmployeeDAL.GetEmployeePastExperience(intEmployeeId)).ToDate);

            // DeleteData takes the table, its key column and the key value as text.
            objEmployeeDAL.DeleteData("EmployeeAddress", "EmployeeAddressId", objAddress.EmployeeAddressId.ToString());
            Assert.Empty(objEmployeeDAL.GetEmployeeAddress(intEmployeeId));
        }

        [Fact]
        public void EmployeeSetsBankAndImportantDates()
        {
            int intEmployeeId = AddEmployee("E8707", "emp8707", "Emp@1234");
            var objEmployeeDAL = new EmployeeDAL();
            // Bank details are kept as one row per employee and read back as a single object.
            objEmployeeDAL.Addproll_EmployeeBanking(new EmployeeBanking { EmployeeId = intEmployeeId, BankName = "State Bank 8707", Branch = "MG Road", IFSC = "SBIN0008707" });
            EmployeeBanking objBanking = objEmployeeDAL.GetEmployeeBanking(intEmployeeId);
            Assert.Equal("State Bank 8707", objBanking.BankName);
            Assert.Equal("SBIN0008707", objBanking.IFSC);

            objEmployeeDAL.Addproll_EmployeeImportantDates(new EmployeeImportantDates { EmployeeId = intEmployeeId, DOB = new DateTime(1990, 5, 17), MarriageAnniversary = new DateTime(2015, 2, 1) });
            EmployeeImportantDates objDates = objEmployeeDAL.GetEmployeeImportantDates(intEmployeeId);
            // A non-zero id shows the row was stored rather than returned empty.
            Assert.NotEqual(0, objDates.EmployeeImportantDatesId);
            Assert.Equal(new DateTime(1990, 5, 17), objDates.DOB);
            // PartnerDOB was never set, so it is read back as null rather than a default date.
            Assert.Null(objDates.PartnerDOB);
        }

        [Fact]
        public void CandidateSignsInByPasswordOrTokenAndSeesTheWelcomeProfile()
        {
            // The expiry is ten days ahead, so both sign-in paths are open.
            int intCandidateId = AddCandidate("Cand8701", "Cand@123", "tok-8701", DateTime.Today.AddDays(10));
            var objEmployeeDAL = new EmployeeDAL();
            // A user name and password sign in without a token.
            Assert.Equal(intCandidateId, objEmployeeDAL.CandidateLogin("Cand8701", "Cand@123", "").CandidateId);
            // A token alone signs in, with empty user name and password.
            Assert.Equal(intCandidateId, objEmployeeDAL.CandidateLogin("", "", "tok-8701").CandidateId);
            // The password comparison is case-sensitive: the same password with a lowercase first
            // letter yields null.
            Assert.Null(objEmployeeDAL.CandidateLogin("Cand8701", "cand@123", ""));

            Db.eTime_ExecuteNonQuery("insert into Onboarding_WelcomeProfile(CompanyName,Description) values('Acme 8701','Welcome aboard')");
            Assert.Equal("Acme 8701", objEmployeeDAL.Onboarding_WelcomeProfile().CompanyName);
        }

        [Fact]
        public void CandidateEntersEducationAndExperienceAndDeletesOne()
        {
            int intCandidateId = AddCandidate("Cand8702", "Cand@123", "tok-8702", null);
            var objEmployeeDAL = new EmployeeDAL();
            // OnboardingProcess.EduAddEdit / CandidateExperienceAddEdit
            objEmployeeDAL.Addproll_CandidateEducation(new CandidateEducation { CandidateId = intCandidateId, Qualification = "B.Com", YearOfPassing = 2020, Percentage = 81.5m });
            // The completion flag is named by its column, and it is set after the section's row is
            // added.
            objEmployeeDAL.UpdateCandidateClassifiedFlag("IsCandidateEducationCompleted", intCandidateId);
            objEmployeeDAL.Addproll_CandidateExperience(new CandidateExperience { CandidateId = intCandidateId, CompanyName = "Initech", FromDate = new DateTime(2020, 7, 1), ToDate = new DateTime(2024, 3, 31), LastCTC = 400000 });
            objEmployeeDAL.UpdateCandidateClassifiedFlag("Is_CandidateExperienceCompleted", intCandidateId);

            Assert.Equal(81.5m, Assert.Single(objEmployeeDAL.GetCandidateEducation(intCandidateId)).Percentage);
            Assert.Equal("Initech", Assert.Single(objEmployeeDAL.GetCandidateExperience(intCandidateId)).CompanyName);
            Candidate objCandidate = objEmployeeDAL.GetCandidate(intCandidateId);
            Assert.True(objCandidate.IsCandidateEducationCompleted && objCandidate.Is_CandidateExperienceCompleted);

            // OnboardingProcess.Delete names the model; its table is proll_CandidateEducation.
            objEmployeeDAL.DeleteOnboardingData("CandidateEducation", "CandidateEducationId", objEmployeeDAL.GetCandidateEducation(intCandidateId)[0].CandidateEducationId.ToString());
            Assert.Empty(objEmployeeDAL.GetCandidateEducation(intCandidateId));
        }

        [Fact]
        public void CandidateUploadsARequiredDocument()
        {
            int intCandidateId = AddCandidate("Cand8703", "Cand@123", "tok-8703", null);
            // An upload document type with category 0.
            Db.eTime_ExecuteNonQuery("insert into UploadDocument(UploadDocumentName,CategoryId) values('PAN card 8703',0)");
            // The new type's id is taken as the largest id, i.e. the row just inserted.
            int intUploadDocumentId = Db.eTime_ExecuteScalarInt("select max(UploadDocumentId) from UploadDocument");
            var objEmployeeDAL = new EmployeeDAL();
            objEmployeeDAL.Add_CandidateUploadDocument(new CandidateUploadDocument { CandidateId = intCandidateId, UploadDocumentId = intUploadDocumentId, UploadDocumentFile = "pan8703.pdf" });
            // The read joins the document type, so its name comes back with the candidate's upload
            // row.
            CandidateUploadDocument objUpload = Assert.Single(objEmployeeDAL.Get_CandidateUploadDocument(intCandidateId));
            Assert.Equal("PAN card 8703", objUpload.UploadDocumentName);
            Assert.Equal("pan8703.pdf", objEmployeeDAL.Get_CandidateUploadDocumentDetails(objUpload.CandidateUploadDocumentId).UploadDocumentFile);
        }

        [Fact]
        public void EmployeeReadsCurrentBroadcastMessagesAndTheFirstReadIsKept()
        {
            int intEmployeeId = AddEmployee("E8708", "emp8708", "Emp@1234");
            // The portal resolves template text under AppPhysicalPath. For example, the template
            // "Notice 8708" is read from <folder>/HRReportTemplate/Notice 8708.txt.
            string strFolder = Path.Combine(Path.GetTempPath(), "portal8708");
            Directory.CreateDirectory(Path.Combine(strFolder, "HRReportTemplate"));
            File.WriteAllText(Path.Combine(strFolder, "HRReportTemplate", "Notice 8708.txt"), "<p>Office closed on Friday.</p>");
            // The update has no where clause, so it changes every MasterSettings row.
            Db.eTime_ExecuteNonQueryWithParameters("update MasterSettings set AppPhysicalPath=@p0", "", strFolder);
            Db.eTime_ExecuteNonQuery("insert into HRMS_DocumentTemplate(DocumentTemplateName) values('Notice 8708')");
            // The current message runs from yesterday to five days ahead, so today falls inside
            // it.
            Db.eTime_ExecuteNonQueryWithParameters("insert into HRMS_BroadCastMessage(DocumentTemplateId,TriggerMessageStartDate,TriggerMessageEndDate) values((select max(DocumentTemplateId) from HRMS_DocumentTemplate),@p0,@p1)", "", DateTime.Today.AddDays(-1), DateTime.Today.AddDays(5));
            int intCurrentId = Db.eTime_ExecuteScalarInt("select max(BroadcastMessageId) from HRMS_BroadCastMessage");
            // An expired message, from ten to five days ago, with template id 0.
            Db.eTime_ExecuteNonQueryWithParameters("insert into HRMS_BroadCastMessage(DocumentTemplateId,TriggerMessageStartDate,TriggerMessageEndDate) values(0,@p0,@p1)", "", DateTime.Today.AddDays(-10), DateTime.Today.AddDays(-5));
            // Links the employee to the current message and, through @p1+1, to the id after it,
            // which the expired message inserted above takes.
            Db.eTime_ExecuteNonQueryWithParameters("insert into HRMS_EmployeeBroadCastMessage(EmployeeId,BroadcastMessageId) values(@p0,@p1),(@p0,@p1+1)", "", intEmployeeId, intCurrentId);

            var objEmployeeDAL = new EmployeeDAL();
            // Only messages whose window covers today are listed, so the expired link is left out.
            EmployeeBroadcastMessage objMessage = Assert.Single(objEmployeeDAL.Get_HRMS_EmployeeBroadCastMessage(intEmployeeId));
            Assert.Equal(intCurrentId, objMessage.BroadcastMessageId);
            // The message has not been read yet, so MessageReadOn is null.
            Assert.Null(objMessage.MessageReadOn);
            // MyBroadCastMessage.ReadDocumentTemplate
            Assert.Contains("Office closed on Friday.", objEmployeeDAL.GetDocumentTemplateByBroadcastMessageId(intCurrentId).DocumentTemplateText);
            // Marking a message read stamps MessageReadOn for this employee and message.
            Db.MarkBroadCastMessageAsRead(intCurrentId, intEmployeeId);
            string strFirstRead = objEmployeeDAL.Get_HRMS_EmployeeBroadCastMessage(intEmployeeId)[0].MessageReadOn;
            Assert.False(string.IsNullOrEmpty(strFirstRead));
            // The wait exceeds one second, so if the second mark overwrote the stamp, even a stamp
            // kept to whole seconds would differ.
            Thread.Sleep(1100);
            Db.MarkBroadCastMessageAsRead(intCurrentId, intEmployeeId);
            // An unchanged stamp shows that only the first read is recorded.
            Assert.Equal(strFirstRead, objEmployeeDAL.Get_HRMS_EmployeeBroadCastMessage(intEmployeeId)[0].MessageReadOn);
        }

        [Fact]
        public void HubSendReachesEveryConnectedClientThroughTheHubContext()
        {
            // The OWIN host that would map /signalr is not available here, so the hub's message is taken where SignalR
            // hands it to the connections: the message bus of the hub's clients.
            var objBus = GlobalHost.DependencyResolver.Resolve<IMessageBus>();
            // Set from the bus callback and awaited by the test thread; the bus delivers on its
            // own thread.
            var objReceived = new ManualResetEvent(false);
            string strMessage = null;
            // "h-MyHub" is the key SignalR publishes to when a hub sends to all clients of MyHub.
            var objClients = new BusSubscriber { EventKeys = new List<string> { "h-MyHub" }, Identity = "test-client" };
            // Subscribes with no cursor, at most 10 messages per callback and no state; disposing
            // the subscription ends it.
            using (objBus.Subscribe(objClients, null, (objResult, objState) =>
            {
                foreach (ArraySegment<Message> objSegment in objResult.Messages)
                    for (int i = objSegment.Offset; i < objSegment.Offset + objSegment.Count; i++) { strMessage = objSegment.Array[i].GetString(); objReceived.Set(); }
                // Returning true keeps the subscription alive for further messages.
                return Task.FromResult(true);
            }, 10, null))
            {
                // The hub is constructed directly rather than through a connection.
                new SmartOfficePayroll.Controllers.MyHub().Send();
                // Waits up to ten seconds for the bus to deliver.
                Assert.True(objReceived.WaitOne(TimeSpan.FromSeconds(10)));
            }
            // The payload is SignalR's client invocation: hub "MyHub", method "Send", no
            // arguments.
            Assert.Equal("{\"H\":\"MyHub\",\"M\":\"Send\",\"A\":[]}", strMessage);
        }

        // ---------- rules ----------

        [Theory]
        [InlineData(false, "simple", "Password Changed successfully.")]
        [InlineData(true, "simple", "Password Should be having one digit from 0-9 and one lowercase characters and one uppercase characters and one special symbols in the list @#$%")]
        [InlineData(true, "Ab@1emp8709x", "Password Should not contain LoginName")]
        [InlineData(true, "Strong@2026", "Password Changed successfully.")]
        public void PasswordPolicyDecidesTheNewPassword(bool blStrongPolicy, string strNewPassword, string strExpected)
        {
            // The four cases share one employee because AddEmployee reuses it by code. The finally
            // block resets its password so each case changes from the same old password.
            int intEmployeeId = AddEmployee("E8709", "emp8709", "Old@1234");
            // Sets the policy for the whole table; PasswordAge=30 keeps the settings row the same
            // in every case.
            Db.eTime_ExecuteNonQueryWithParameters("update MasterSettings set IsStrongPasswordPolicy=@p0, PasswordAge=30", "", blStrongPolicy ? 1 : 0);
            try
            {
                // Without the strong policy any new password is accepted. With it, a password
                // lacking a digit, upper and lower case letters and one of @#$% is rejected. A
                // password containing the login name "emp8709" is also rejected.
                Assert.Equal(strExpected, new EmployeeDAL().ChangePassword("Old@1234", strNewPassword, intEmployeeId.ToString()));
                string strStored = CommonFunction.Decrypt(Db.eTime_ExecuteScalarStrWithParameters("select LoginPassword from Employees where EmployeeId=@p0", "", intEmployeeId));
                // The stored password changes only when the answer is success; otherwise the old
                // one stays.
                Assert.Equal(strExpected.StartsWith("Password Changed") ? strNewPassword : "Old@1234", strStored);
            }
            finally
            {
                Db.eTime_ExecuteNonQueryWithParameters("update Employees set LoginPassword=@p0 where EmployeeId=@p1", "", CommonFunction.Encrypt("Old@1234"), intEmployeeId);
                // Turns the strong policy off again so tests that run later see the default.
                Db.eTime_ExecuteNonQuery("update MasterSettings set IsStrongPasswordPolicy=0");
            }
        }

        /// <summary>
        /// With an age of 30 days, a password changed 29 days ago is still valid and one changed 31
        /// days ago has expired.
        /// </summary>
        [Theory]
        [InlineData(29, false)]
        [InlineData(31, true)]
        public void UnderTheStrongPolicyAPasswordOlderThanItsAgeMustBeChangedAtSignIn(int intDaysOld, bool blExpired)
        {
            int intEmployeeId = AddEmployee("E8710", "emp8710", "Old@1234");
            Db.eTime_ExecuteNonQuery("update MasterSettings set IsStrongPasswordPolicy=1, PasswordAge=30");
            // Earlier cases left history rows, so they are removed first; the one row inserted
            // next decides the outcome.
            Db.eTime_ExecuteNonQueryWithParameters("delete from SystemUserPasswordHistory where UserId=@p0", "", intEmployeeId);
            Db.eTime_ExecuteNonQueryWithParameters("insert into SystemUserPasswordHistory(UserId,LastModifiedDate) values(@p0,@p1)", "", intEmployeeId, DateTime.Today.AddDays(-intDaysOld));
            try
            {
                // Only the strong policy applies the age limit, which is why it is switched on
                // above and off in finally.
                Assert.Equal(blExpired, new EmployeeDAL().IsPasswordExpired(intEmployeeId.ToString()));
            }
            finally
            {
                Db.eTime_ExecuteNonQuery("update MasterSettings set IsStrongPasswordPolicy=0");
            }
        }

        /// <summary>
        /// Expiry yesterday blocks sign-in, while expiry today, tomorrow or none still allows it.
        /// Sign-in therefore ends only after the expiry day has passed.
        /// </summary>
        [Theory]
        [InlineData("Cand8711", -1, false)]
        [InlineData("Cand8712", 0, true)]
        [InlineData("Cand8713", 1, true)]
        [InlineData("Cand8714", null, true)]
        public void CandidateSignInEndsAfterTheExpiryDay(string strUserName, int? intExpiresInDays, bool blSignsIn)
        {
            // Each case uses its own user name because AddCandidate always inserts.
            AddCandidate(strUserName, "Cand@123", "tok-" + strUserName, intExpiresInDays.HasValue ? (object)DateTime.Today.AddDays(intExpiresInDays.Value) : null);
            var objEmployeeDAL = new EmployeeDAL();
            // Password sign-in and token sign-in follow the same expiry rule.
            Assert.Equal(blSignsIn, objEmployeeDAL.CandidateLogin(strUserName, "Cand@123", "") != null);
            Assert.Equal(blSignsIn, objEmployeeDAL.CandidateLogin("", "", "tok-" + strUserName) != null);
        }

        [Fact]
        public void AcceptedDocumentIsRecordedAndMarksTheSectionDoneButAnUnknownSectionIsRefused()
        {
            int intCandidateId = AddCandidate("Cand8715", "Cand@123", "tok-8715", null);
            // The document the candidate is asked to accept, stored with its original file name.
            Db.eTime_ExecuteNonQueryWithParameters("insert into proll_CandidateDocumentToAccept(CandidateId,DocumentName,UploadFileName) values(@p0,'Offer letter','offer8715.pdf')", "", intCandidateId);
            var objEmployeeDAL = new EmployeeDAL();
            // The section's flag starts false, before anything is accepted.
            Assert.False(objEmployeeDAL.GetCandidate(intCandidateId).IsCandidateDocumentToAcceptCompleted);

            // OnboardingProcess.SaveDTAAttachment: the signed copy, then the section's flag.
            objEmployeeDAL.Addproll_CandidateDocumentToAccept(new CandidateDocumentToAccept { CandidateId = intCandidateId, UploadFileName1 = "_CandidateDoc_8715.pdf" });
            objEmployeeDAL.UpdateCandidateClassifiedFlag("IsCandidateDocumentToAcceptCompleted", intCandidateId);

            List<CandidateDocumentToAccept> lstDocuments = objEmployeeDAL.GetCDocumentUpload(intCandidateId);
            // The list holds the original row first and the signed-copy row second, whose
            // UploadFileName is null.
            Assert.Equal(new[] { "offer8715.pdf", null }, lstDocuments.ConvertAll(o => o.UploadFileName).ToArray());
            Assert.Equal("_CandidateDoc_8715.pdf", lstDocuments[1].UploadFileName1);
            Assert.True(objEmployeeDAL.GetCandidate(intCandidateId).IsCandidateDocumentToAcceptCompleted);
            // A flag name that is not a known column is refused with ArgumentException before any
            // SQL runs.
            Assert.Throws<ArgumentException>(() => objEmployeeDAL.UpdateCandidateClassifiedFlag("CandidateId=0,IsDTA", intCandidateId));
        }

        /// <summary>
        /// Each model has a required field whose message is given here.
        /// </summary>
        [Theory]
        [InlineData(typeof(EmployeeAddress), "Address is required")]
        [InlineData(typeof(EmployeeContact), "Contact Name is required")]
        [InlineData(typeof(EmployeeEducation), "Qualification is required")]
        public void AProfileRowWithoutItsRequiredFieldGetsItsMessage(Type objType, string strMessage)
        {
            // The profile's AddEdit actions save only a valid model and answer with the validation messages.
            var lstResults = new List<ValidationResult>();
            // The parameterless constructor leaves the required field empty.
            object objRow = Activator.CreateInstance(objType);
            // Passing true validates every property, not only [Required] ones, and collects all
            // failures.
            Assert.False(Validator.TryValidateObject(objRow, new ValidationContext(objRow), lstResults, true));
            Assert.Contains(strMessage, lstResults.ConvertAll(o => o.ErrorMessage));
        }

        /// <summary>
        /// A minimal bus subscriber whose event keys are fixed at construction. Adding or removing
        /// keys is never signalled, so both events are empty.
        /// </summary>
        sealed class BusSubscriber : ISubscriber
        {
            public IList<string> EventKeys { get; set; }
            public string Identity { get; set; }
            public event Action<ISubscriber, string> EventKeyAdded { add { } remove { } }
            public event Action<ISubscriber, string> EventKeyRemoved { add { } remove { } }
            /// <summary>
            /// WriteCursor and Subscription are set by the bus, not by the test.
            /// </summary>
            public Action<TextWriter> WriteCursor { get; set; }
            public Subscription Subscription { get; set; }
        }
    }
}
