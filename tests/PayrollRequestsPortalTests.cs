/*
 * Exercises the payroll portal's managers and controllers against a live database, after inserting
 * two employees (one reporting to the other), an advance type, an expense sub-category, a monthly
 * FBP salary head and a Chapter VI-A exemption. Each test adds its own rows, such as payroll
 * months, declarations, claims, trips and advances, through the managers or raw SQL. It then reads
 * them back through the same managers or drives a controller with a session employee set. Tests
 * that change shared state (workflow rows, declaration locks, invoice files) undo it in a finally
 * block so that the other tests still see the plain setup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using SmartOfficePayroll.Controllers;
using TorroTec.DataAccessLayer;
using TorroTec.Models;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The portal's payroll pages (YTD summary, IT projection and statement, tax declarations, FBP, salary advances,
    /// expense claims and advances, travel requests) through the managers their actions call, on rows the tests enter:
    /// employees 95xx, the financial year 2034-35, masters named "T95".
    /// </summary>
    public class PayrollRequestsPortalTests
    {
        /// <summary>
        /// Static so that the ids set up once by the constructor's setup callback stay readable
        /// from every test instance, since xUnit builds a new instance of the class for each test.
        /// </summary>
        static int ManagerId, EmployeeId, AdvanceId, ExpenseSubCategoryId, FBPHeadId;
        /// <summary>
        /// The financial year the tests use. The projection call reads it as April of this year to
        /// March of the next.
        /// </summary>
        const int Year = 2034;

        public PayrollRequestsPortalTests()
        {
            // The callback runs through EnsureMasters keyed by this class's type. It fills the
            // static ids that all tests read, so every test depends on it having run first.
            TestDatabase.EnsureMasters(typeof(PayrollRequestsPortalTests), () =>
            {
                // The first employee is the reporting manager, and the second reports to it as
                // 'Primary'. Tests use them as submitter and approver, or as owner and outsider.
                ManagerId = AddEmployee("Meera Das", "E9501", "1975-02-01");
                EmployeeId = AddEmployee("Vikram Sen", "E9502", "1990-06-15");
                Execute("Insert into EmployeeReportingManagers(EmployeeId,ReportingManagerId,ManagerLevel) values(@p0,@p1,'Primary')", EmployeeId, ManagerId);
                Execute("insert into PRoll_Advance(AdvanceName,AdvanceCode) values('T95 advance','T95')");
                AdvanceId = Scalar("select AdvanceId from PRoll_Advance where AdvanceCode='T95'");
                // IsPaidInSalary is 1 and IsSystemGenerated is 0 for the expense sub-category that
                // the claim tests file against.
                Execute("insert into PRoll_ExpenseSubCategory(ExpenseSubCategory,IsPaidInSalary,IsSystemGenerated) values('T95 cab',1,0)");
                ExpenseSubCategoryId = Scalar("select ExpenseSubCategoryId from PRoll_ExpenseSubCategory where ExpenseSubCategory='T95 cab'");
                // The FBP head is an earning of type 'Monthly' with no proof-submission flag. The
                // bills page test relies on that flag being absent, and the FBP declaration test
                // reads the head back under the 'Monthly' type.
                Execute("insert into PRoll_SalaryHeads(SalaryHeadName,IsEarning,IsFBP,FBPType) values('T95 fuel',1,1,'Monthly')");
                FBPHeadId = Scalar("select SalaryHeadId from PRoll_SalaryHeads where SalaryHeadName='T95 fuel'");
                // The exemption limit of 150000 is the value the investment test expects to see
                // copied beside each declared amount.
                Execute("insert into PRoll_TDSExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,Description) values('T95 80C',0,'C. Deduction Under Chapter VI-A',150000,@p0,'')", Year);
            });
        }

        /// <summary>
        /// Inserts a working male employee with fixed company, department and category ids, then
        /// returns its id by looking the row up again by code.
        /// </summary>
        static int AddEmployee(string Name, string Code, string DOB)
        {
            // The device code drops the code's first character and the login name is the code in
            // lower case. For "E9501" that gives "9501" and "e9501".
            Execute("Insert into Employees(EmployeeName,EmployeeCode,EmployeeCodeInDevice,LoginName,Gender,RecordStatus,CompanyId,DepartmentId,CategoryId,Status,DOB,DOJ,PANNo,FatherName) values(@p0,@p1,@p2,@p3,'Male',1,1,1,1,'Working',@p4,'2030-04-01','ABCDE9500F','R Sen')",
                Name, Code, Code.Substring(1), Code.ToLower(), DOB);
            return Scalar("select EmployeeId from Employees where EmployeeCode=@p0", Code);
        }

        static void Execute(string Sql, params object[] Values)
        {
            new SettingsDAL().eTime_ExecuteNonQueryWithParameters(Sql, "", Values);
        }

        /// <summary>
        /// Returns the query's single value as an int. Callers use it both for id lookups and for
        /// count(*) checks.
        /// </summary>
        static int Scalar(string Sql, params object[] Values)
        {
            return new SettingsDAL().eTime_ExecuteScalarIntWithParameters(Sql, "", Values);
        }

        /// <summary>
        /// Applies for a salary advance for the second employee. It asserts the success message,
        /// then finds the new row's id, because AddEmployeeAdvance returns only a message.
        /// </summary>
        static EmployeeAdvance ApplyAdvance(decimal Amount, int Instalments, DateTime RecoverFrom)
        {
            // The issue date is ten days before the first recovery month. The lump sum equals the
            // principal, and the status starts as "Applied".
            var objAdvance = new EmployeeAdvance { EmployeeId = EmployeeId, AdvanceId = AdvanceId, IssueDate = RecoverFrom.AddDays(-10), PrincipalAmount = Amount, LumpSum = Amount, NoOfInstallement = Instalments, RecoverFrom = RecoverFrom, Remarks = "T95", LastModifiedBy = "E9502", ApprovalStatus = "Applied" };
            var objManagement = new EmployeeAdvanceManagement();
            Assert.Equal("Advance Applied Successfully.", objManagement.AddEmployeeAdvance(objAdvance));
            // The id is found by matching employee, advance type, issue date, amount, recovery
            // start and instalment count. Each test therefore uses a different amount or recovery
            // month, so the lookup meets only its own advance.
            objAdvance.EmployeeAdvanceId = objManagement.GetEmployeeAdvanceByEmployeeAdvanceId(EmployeeId, AdvanceId, objAdvance.IssueDate.ToString("dd-MMM-yyyy"), Amount, RecoverFrom.ToString("yyyy-MM-dd"), Instalments);
            return objAdvance;
        }

        /// <summary>
        /// Records one approver's decision on an advance. Only the id, the decision and the
        /// deciding employee's id (as a string) are filled, which is what the workflow test needs
        /// to tell the primary approver from the secondary one.
        /// </summary>
        static string Decide(EmployeeAdvance objAdvance, bool IsApproved, int DecidedBy)
        {
            return new EmployeeAdvanceManagement().UpdateEmployeeAdvance(new EmployeeAdvance { EmployeeAdvanceId = objAdvance.EmployeeAdvanceId, IsApproved = IsApproved, ApprovedBy = "M", ManagerRemarks = "", LastModifiedBy_EmployeeId = DecidedBy.ToString() }, false);
        }

        // Row 46
        [Fact]
        public void YearToDateSummaryAddsUpThePublishedMonthsOfTheFinancialYear()
        {
            // May is published and locked, and June is neither, while both months carry 1500 on
            // the fuel head.
            Execute("insert into PRoll_Month(PayrollMonth,IsPublishPayslip,IsAttendanceLocked) values('2034-05-01',1,1)");
            Execute("insert into PRoll_Month(PayrollMonth,IsPublishPayslip,IsAttendanceLocked) values('2034-06-01',0,0)");
            foreach (string Month in new[] { "2034-05-01", "2034-06-01" })
                Execute("insert into PRoll_EmployeeActualEarningSalaryHeads(EmployeeId,SalaryMonthYear,SalaryHeadId,SalaryHeadAmount) values(@p0,@p1,@p2,1500)", EmployeeId, Month, FBPHeadId);
            List<EmployeeYTDSummary> lstSummary = new EmployeeTheoriticalAndActualFixedSalaryHeadManagement().GetEmployeeYTDSummary(EmployeeId, Year);
            EmployeeYTDSummary objFuel = lstSummary.Single(obj => obj.IsEarningComponent && obj.SalaryHeadId == FBPHeadId);
            // Only the published month counts. If June were included, the total would be 3000
            // instead of 1500.
            Assert.Equal(1500, objFuel.TotalAmount);
        }

        // Row 47
        [Fact]
        public void TheEmployeeChoosesTheNewTaxRegimeAndAnEmployeeNotOnThePayrollHasNoProjection()
        {
            var objEmployeeDAL = new EmployeeDAL();
            // The flag is set to 1 and then back to 0, so the manager ends the test on the old
            // regime, as the other tests found it.
            objEmployeeDAL.UpdateNewTaxRegime(ManagerId, 1);
            Assert.True(objEmployeeDAL.IsNewTaxRegime(ManagerId));
            objEmployeeDAL.UpdateNewTaxRegime(ManagerId, 0);
            Assert.False(objEmployeeDAL.IsNewTaxRegime(ManagerId));

            // With the salary start column moved to that early value, the test expects the manager
            // to count as not on the payroll for the year.
            Execute("update Employees set SalaryCalculateFrom='1900-01-01' where EmployeeId=@p0", ManagerId);
            // The projection covers April of Year to March of Year+1. The test expects a data set
            // with no tables at all, and the cast turns the non-generic table collection into a
            // sequence the assertion can check.
            Assert.Empty(new EmployeeTDSExemptionManagement().GetEmployeeITProjection(ManagerId, new DateTime(Year, 4, 1), new DateTime(Year + 1, 3, 1), Year, false).Tables.Cast<System.Data.DataTable>());
        }

        // Rows 48 and 50
        [Fact]
        public void TheITStatementShowsTheEmployeeAndTheOtherIncomeDeclared()
        {
            // Only the first other-income slot is filled. The second name is set to an empty
            // string rather than left null.
            new EmployeeOtherIncomeManagement().UpdateEmployeeOtherIncome(new EmployeeOtherIncome { EmployeeId = EmployeeId, FinancialYear = Year, OtherIncome1 = 12000, OtherIncome1Name = "Bank interest", OtherIncome2Name = "" });
            Assert.Equal(12000, new EmployeeOtherIncomeManagement().GetEmployeeOtherIncomeDetails(EmployeeId, Year).OtherIncome1);

            System.Data.DataSet dsStatement = new EmployeeTDSExemptionManagement().GetITStatementDataSet(EmployeeId, Year);
            // The statement is read by table position, so at least eight tables must come back for
            // the indices below to hold.
            Assert.True(dsStatement.Tables.Count >= 8);
            Assert.Equal("E9502", dsStatement.Tables[0].Rows[0]["EmployeeCode"]);
            // Table 0 carries the employee's header row and table 5 the other-income names. A
            // change in the statement's table order breaks these two indices.
            Assert.Equal("Bank interest", dsStatement.Tables[5].Rows[0]["OtherIncome1Name"]);
        }

        // Row 49
        [Fact]
        public void AnInvestmentIsDeclaredAndItsProofsAreJoinedIntoOneFile()
        {
            var objManagement = new EmployeeTDSExemptionManagement();
            int TDSExemptionId = Scalar("select TDSExemptionId from PRoll_TDSExemption where ExemptionName='T95 80C'");
            // The declaration is made for the manager, which keeps it apart from the declarations
            // the later tests make for the second employee under the same exemption and year.
            objManagement.AddEmployeeTDSExemption(new EmployeeTDSExemption { EmployeeId = ManagerId, FinancialYear = Year, TDSExemptionId = TDSExemptionId, DeclaredAmount = 60000, ActualAmount = 60000 });
            EmployeeTDSExemption objDeclared = objManagement.GetEmployeeTDSExemptionDetails(ManagerId, Year).Single(obj => obj.TDSExemptionId == TDSExemptionId);
            Assert.Equal(60000, objDeclared.DeclaredAmount);
            // The limit is not passed in the declaration. It comes back from the exemption master
            // entered in the setup.
            Assert.Equal(150000, objDeclared.MaxExemptionLimit);

            // A new GUID in "N" form (32 hex digits, no hyphens) gives each run its own folder, so
            // the page files from earlier runs never mix in.
            string Folder = Path.Combine(Path.GetTempPath(), "t95proof" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            var lstFiles = new List<string>();
            // Builds two single-page PDFs named 1.pdf and 2.pdf and keeps their paths in order for
            // the merge.
            for (int Page = 1; Page <= 2; Page++)
            {
                using (var objDocument = new PdfSharp.Pdf.PdfDocument())
                {
                    objDocument.AddPage();
                    lstFiles.Add(Path.Combine(Folder, Page + ".pdf"));
                    objDocument.Save(lstFiles.Last());
                }
            }
            // The merged file of two one-page inputs must have two pages, which the reader checks
            // by opening it in import mode.
            CommonFunction.MergePDFs(lstFiles, Path.Combine(Folder, "proof.pdf"));
            Assert.Equal(2, PdfSharp.Pdf.IO.PdfReader.Open(Path.Combine(Folder, "proof.pdf"), PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import).PageCount);
            // Ids and year go in as strings, and only the file name is stored, not the folder. The
            // lookup below must return that same name.
            objManagement.InsertUploadProofDocument(ManagerId.ToString(), TDSExemptionId.ToString(), Year.ToString(), "proof.pdf");
            Assert.Equal("proof.pdf", objManagement.GetAttachedFileNameByEmployeeId_TDSExemptionId_FinancialYear(ManagerId, TDSExemptionId, Year));
            Directory.Delete(Folder, true);
        }

        // Row 49: the declaration page's form, as the signed-in employee submits it.
        [Fact]
        public void ASubmittedDeclarationIsSavedAndAnsweredAsASuccess()
        {
            int TDSExemptionId = Scalar("select TDSExemptionId from PRoll_TDSExemption where ExemptionName='T95 80C'");
            var objController = new EmployeeTDSExemptionController();
            // The controller gets a fake HTTP context so that Session works outside a web request.
            objController.ControllerContext = new ControllerContext(new PortalHttpContext(), new RouteData(), objController);
            // The action reads the signed-in employee from this session key. Id 7121 is not one of
            // the employees entered here.
            objController.Session["objESSEmployee"] = new ESSEmployee { EmployeeId = 7121 };

            JsonResult objAnswer = objController.SubmitEmployeeITDeclaration(new List<EmployeeTDSExemption> { new EmployeeTDSExemption { EmployeeId = 7121, FinancialYear = Year, TDSExemptionId = TDSExemptionId, ExemptionName = "T95 80C", DeclaredAmount = 40000 } });
            Assert.Equal(true, AttendanceLeavePortalTests.Answer(objAnswer, "success"));
            // The submitted DeclaredAmount of 40000 is expected back as the ActualAmount on the
            // saved row.
            Assert.Equal(40000, new EmployeeTDSExemptionManagement().GetEmployeeTDSExemptionDetails(7121, Year).Single(obj => obj.TDSExemptionId == TDSExemptionId).ActualAmount);
        }

        // Row 49: a declared investment is deleted by its own employee only, and not once the year is locked.
        [Fact]
        public void ADeclaredInvestmentIsDeletedByItsEmployeeWhileTheYearIsOpen()
        {
            int TDSExemptionId = Scalar("select TDSExemptionId from PRoll_TDSExemption where ExemptionName='T95 80C'");
            new EmployeeTDSExemptionManagement().AddEmployeeTDSExemption(new EmployeeTDSExemption { EmployeeId = EmployeeId, FinancialYear = Year, TDSExemptionId = TDSExemptionId, DeclaredAmount = 30000, ActualAmount = 30000 });
            int EmployeeTDSExemptionId = Scalar("select EmployeeTDSExemptionId from PRoll_EmployeeTDSExemption where EmployeeId=@p0 and FinancialYear=@p1 and TDSExemptionId=@p2", EmployeeId, Year, TDSExemptionId);
            // Builds a fresh controller for each call, each with its own session employee, so that
            // one test can act as different employees in turn.
            Func<int, EmployeeTDSExemptionController> SignedIn = Id =>
            {
                var objController = new EmployeeTDSExemptionController();
                objController.ControllerContext = new ControllerContext(new PortalHttpContext(), new RouteData(), objController);
                objController.Session["objESSEmployee"] = new ESSEmployee { EmployeeId = Id };
                return objController;
            };

            // The manager is not the row's owner, so the delete is expected to fail.
            Assert.Equal(false, AttendanceLeavePortalTests.Answer(SignedIn(ManagerId).Delete(EmployeeTDSExemptionId, Year), "success"));
            // Nor does another employee's declaration take the row over.
            Assert.Equal(false, AttendanceLeavePortalTests.Answer(SignedIn(ManagerId).SubmitEmployeeITDeclaration(new List<EmployeeTDSExemption> { new EmployeeTDSExemption { EmployeeTDSExemptionId = EmployeeTDSExemptionId, FinancialYear = Year, TDSExemptionId = TDSExemptionId, ExemptionName = "T95 80C", DeclaredAmount = 1 } }), "success"));
            // The submission carried the row's id but no employee, and the row must still belong
            // to the second employee afterwards.
            Assert.Equal(EmployeeId, Scalar("select EmployeeId from PRoll_EmployeeTDSExemption where EmployeeTDSExemptionId=@p0", EmployeeTDSExemptionId));
            // A lock row with value 1 for this employee and year. The delete below must then fail
            // even for the owner.
            Execute("insert into Proll_ITDeclarationIsRelesedLock(EmployeeId,FinancialYear,IsRelesedLock) values(@p0,@p1,1)", EmployeeId, Year);
            try
            {
                Assert.Equal(false, AttendanceLeavePortalTests.Answer(SignedIn(EmployeeId).Delete(EmployeeTDSExemptionId, Year), "success"));
            }
            finally
            {
                // Removes the lock in the finally block, so the owner's delete below and the other
                // tests see the year open again.
                Execute("delete from Proll_ITDeclarationIsRelesedLock where EmployeeId=@p0 and FinancialYear=@p1", EmployeeId, Year);
            }
            Assert.Equal(1, Scalar("select count(*) from PRoll_EmployeeTDSExemption where EmployeeTDSExemptionId=@p0", EmployeeTDSExemptionId));

            // Only with the owner signed in and no lock row does the delete succeed and the count
            // drop from 1 to 0.
            Assert.Equal(true, AttendanceLeavePortalTests.Answer(SignedIn(EmployeeId).Delete(EmployeeTDSExemptionId, Year), "success"));
            Assert.Equal(0, Scalar("select count(*) from PRoll_EmployeeTDSExemption where EmployeeTDSExemptionId=@p0", EmployeeTDSExemptionId));
        }

        // Row 51
        [Fact]
        public void AFlexibleBenefitIsDeclaredForTheYear()
        {
            var objManagement = new EmployeeFBPDeclarationManagement();
            // Entitlement is 24000 and 18000 of it is declared. Both values are expected back
            // unchanged.
            objManagement.UpdateEmployeeFBPDeclarationMonthly(new EmployeeFBPDeclarationMonthly { EmployeeId = EmployeeId, SalaryHeadId = FBPHeadId, FinancialYear = Year, YearlyTotalEntitlement = 24000, AnnualDeclared = 18000, FBPDeclaredAmount = 18000 });
            // The list is filtered by the 'Monthly' type, which matches the type the fuel head was
            // given in the setup.
            EmployeeFBPDeclarationMonthly objDeclared = objManagement.GetBPDeclarationList("Monthly", EmployeeId, Year).Single(obj => obj.SalaryHeadId == FBPHeadId);
            Assert.Equal(18000, objDeclared.FBPDeclaredAmount);
            Assert.Equal(24000, objDeclared.YearlyTotalEntitlement);
        }

        // Row 52
        [Fact]
        public void AFlexibleBenefitBillIsSubmittedAndDeleted()
        {
            var objManagement = new FBPEmployeeProfSubmissionDetailsManagement();
            // PaidInMonth is set to that early value on a bill that has not been paid yet. The
            // second argument is passed as false.
            objManagement.AddFBPEmployeeProfSubmissionDetails(new FBPEmployeeProfSubmissionDetails { EmployeeId = ManagerId, SalaryHeadId = FBPHeadId, SubmittedProffAmount = 2500, AttchedFileName = "fuel.pdf", InvoiceNumber = "T95-1", InvoiceDate = new DateTime(2034, 6, 10), LastModifiedDate = DateTime.Now, LastModifiedBy = "E9501", Remarks = "", PaidInMonth = new DateTime(1900, 1, 1) }, false);
            FBPEmployeeProfSubmissionDetails objBill = objManagement.GetFBPEmployeeProfSubmissionDetailsByEmployeeId(ManagerId, FBPHeadId).Single();
            Assert.Equal(2500, objBill.SubmittedProffAmount);
            Assert.Equal("fuel.pdf", objBill.AttchedFileName);
            // The bill is deleted at the end, so the other bill test, which adds one for the same
            // manager and head and reads it with Single, does not see two rows.
            objManagement.DeleteFBPEmployeeProfSubmissionDetails(objBill.FBPEmployeeProfSubmissionId);
            Assert.Empty(objManagement.GetFBPEmployeeProfSubmissionDetailsByEmployeeId(ManagerId, FBPHeadId));
        }

        // Row 52: the page offers the benefits claimed against a bill, for every designation or the employee's own.
        [Fact]
        public void TheBillsPageOffersTheFlexibleBenefitsThatNeedABill()
        {
            // A yearly FBP head that needs proof. The designation value '0' is meant to cover
            // every designation, while the fuel head from the setup does not need proof.
            Execute("insert into PRoll_SalaryHeads(SalaryHeadName,IsEarning,IsFBP,IsProfSubmissionRequired,FBPType,ApplicableDesignation) values('T95 phone',1,1,1,'Yearly','0')");
            var objController = new FBPEmployeeProfSubmissionDetailsController();
            objController.ControllerContext = new ControllerContext(new PortalHttpContext(), new RouteData(), objController);
            // The session designation "1" differs from '0', so the phone head must come through
            // the every-designation rule.
            objController.Session["objESSEmployee"] = new ESSEmployee { EmployeeId = EmployeeId, Designation = "1" };

            objController.Index();

            var lstBenefits = ((List<SelectListItem>)objController.ViewData["FBPReimbrusmentList"]).Select(obj => obj.Text).ToList();
            Assert.Contains("T95 phone", lstBenefits);
            // The fuel head has no proof-submission flag, so it must not be offered.
            Assert.DoesNotContain("T95 fuel", lstBenefits);
        }

        // Row 52: a bill is downloaded and deleted only by the employee who submitted it.
        [Fact]
        public void AnotherEmployeesBillIsNeitherDownloadedNorDeleted()
        {
            // A bill of 900 owned by the manager. It is removed only by the owner's delete at the
            // end.
            new FBPEmployeeProfSubmissionDetailsManagement().AddFBPEmployeeProfSubmissionDetails(new FBPEmployeeProfSubmissionDetails { EmployeeId = ManagerId, SalaryHeadId = FBPHeadId, SubmittedProffAmount = 900, AttchedFileName = "fuel-2.pdf", InvoiceNumber = "T95-2", InvoiceDate = new DateTime(2034, 7, 10), LastModifiedBy = "E9501", Remarks = "", PaidInMonth = new DateTime(1900, 1, 1) }, false);
            int BillId = new FBPEmployeeProfSubmissionDetailsManagement().GetFBPEmployeeProfSubmissionDetailsByEmployeeId(ManagerId, FBPHeadId).Single().FBPEmployeeProfSubmissionId;
            Func<int, FBPEmployeeProfSubmissionDetailsController> Controller = SessionEmployeeId =>
            {
                var objController = new FBPEmployeeProfSubmissionDetailsController();
                objController.ControllerContext = new ControllerContext(new PortalHttpContext(), new RouteData(), objController);
                objController.Session["objESSEmployee"] = new ESSEmployee { EmployeeId = SessionEmployeeId };
                return objController;
            };

            // A non-owner's download is refused with a JSON answer instead of a file.
            Assert.IsType<JsonResult>(Controller(EmployeeId).DownloadInvoice("fuel-2.pdf"));
            Assert.Equal(false, AttendanceLeavePortalTests.Answer(Controller(EmployeeId).Delete(BillId), "IsSuccess"));
            // The refused delete above runs first, so the row still exists when the owner
            // downloads and deletes it here.
            Assert.IsType<FilePathResult>(Controller(ManagerId).DownloadInvoice("fuel-2.pdf"));
            Assert.Equal(true, AttendanceLeavePortalTests.Answer(Controller(ManagerId).Delete(BillId), "IsSuccess"));
            Assert.Empty(new FBPEmployeeProfSubmissionDetailsManagement().GetFBPEmployeeProfSubmissionDetailsByEmployeeId(ManagerId, FBPHeadId));
        }

        // Rows 53 and 54
        [Fact]
        public void ASalaryAdvanceAppliedForIsApprovedAndItsInstalmentsAreScheduled()
        {
            // 10000 split over three months starting in July.
            EmployeeAdvance objAdvance = ApplyAdvance(10000, 3, new DateTime(2034, 7, 1));
            EmployeeAdvance objListed = new EmployeeAdvanceManagement().GetEmployeeAdvanceDetails_ESS(EmployeeId.ToString()).Single(obj => obj.EmployeeAdvanceId == objAdvance.EmployeeAdvanceId);
            Assert.Equal("Applied", objListed.ApprovalStatus);

            // With no workflow row for salary advances, the primary manager's approval alone moves
            // the advance to "Approved".
            Decide(objAdvance, true, ManagerId);
            Assert.Equal("Approved", new EmployeeAdvanceManagement().GetEmployeeAdvanceDetails(objAdvance.EmployeeAdvanceId).ApprovalStatus);
            // Each instalment is 10000/3 rounded down to 3333. The last one takes the rest: 10000
            // − 2×3333 = 3334.
            Assert.Equal(new[] { 3333m, 3333m, 3334m }, new EmployeeAdvanceManagement().GetEmployeeMonthlyPremium(objAdvance.EmployeeAdvanceId).Select(obj => obj.AmountToRecover));
        }

        // Rows 55 and 56
        [Fact]
        public void AnExpenseClaimIsSubmittedAndTheManagerApprovesALowerAmount()
        {
            var objManagement = new EmployeeExpenseClaimManagement();
            // Manager amount and employee amount both start at 850. The approval and admin dates
            // are set to that early value until a decision is made.
            var objClaim = new EmployeeExpenseClaim { EmployeeId = EmployeeId, InvoiceNumber = "T95-C1", InvoiceDate = new DateTime(2034, 8, 5), PayrollMonth = new DateTime(2034, 8, 1), Amount = 850, EmployeeAmount = 850, ManagerAmount = 850, ExpenseSubCategoryId = ExpenseSubCategoryId, EmployeeRemarks = "Cab", FileName = "cab.pdf", ApprovedOn = new DateTime(1900, 1, 1), AdminModifiedDate = new DateTime(1900, 1, 1), SubmissionDate = DateTime.Now, ApprovedBy = "", ManagerRemarks = "", EmployeeClaimStatus = "Applied" };
            objManagement.AddEmployeeExpenseClaim(objClaim);
            // The claim id is found by employee, invoice number and payroll month as a yyyy-MM-dd
            // string, because the add call does not return it.
            int ClaimId = objManagement.GetEmployeeExpenseClaimIdByEmployeeIdInvoiceNumber(EmployeeId, "T95-C1", "2034-08-01");
            Assert.Equal("Applied", objManagement.GetEmployeeExpenseClaims(EmployeeId.ToString(), ExpenseSubCategoryId).Single(obj => obj.EmployeeExpenseClaimId == ClaimId).EmployeeClaimStatus);

            // The manager approves 800 of the 850 claimed. The status string and the IsApproved
            // flag are passed separately, and the second argument is true.
            objManagement.UpdateEmployeeExpenseClaimByManager(new EmployeeExpenseClaim { EmployeeExpenseClaimId = ClaimId, PayrollMonth = new DateTime(2034, 8, 1), IsApproved = true, ApprovedOn = DateTime.Now, ApprovedBy = "Meera Das", ManagerRemarks = "", AdminModifiedDate = new DateTime(1900, 1, 1), Amount = 800, ManagerAmount = 800, EmployeeClaimStatus = "Approved", LastModifiedBy_EmployeeId = ManagerId.ToString() }, true);
            EmployeeExpenseClaim objDecided = objManagement.GetEmployeeExpenseClaims(EmployeeId.ToString(), ExpenseSubCategoryId).Single(obj => obj.EmployeeExpenseClaimId == ClaimId);
            Assert.True(objDecided.IsApproved);
            // The lower amount replaces the manager amount that was first set to 850.
            Assert.Equal(800, objDecided.ManagerAmount);
            Assert.Equal("Approved", objDecided.EmployeeClaimStatus);
        }

        // Row 55: a claim's invoice is downloaded by its employee and by his manager, not by another employee.
        [Fact]
        public void AnExpenseInvoiceIsDownloadedOnlyByItsEmployeeAndHisManager()
        {
            new EmployeeExpenseClaimManagement().AddEmployeeExpenseClaim(new EmployeeExpenseClaim { EmployeeId = EmployeeId, InvoiceNumber = "T95-C3", InvoiceDate = new DateTime(2034, 8, 6), PayrollMonth = new DateTime(2034, 8, 1), Amount = 300, EmployeeAmount = 300, ManagerAmount = 300, ExpenseSubCategoryId = ExpenseSubCategoryId, EmployeeRemarks = "Cab", FileName = "cab-3.pdf", ApprovedOn = new DateTime(1900, 1, 1), AdminModifiedDate = new DateTime(1900, 1, 1), SubmissionDate = DateTime.Now, ApprovedBy = "", ManagerRemarks = "", EmployeeClaimStatus = "Applied" });
            // The invoice file is written under the folder named by the AppPhysicalPath setting,
            // where the controller looks for it.
            string strFolder = Path.Combine(new SettingsDAL().GetSettingsScalerStr("MasterSettings", "AppPhysicalPath"), "EmployeeInvoices");
            Directory.CreateDirectory(strFolder);
            File.WriteAllText(Path.Combine(strFolder, "cab-3.pdf"), "invoice");
            // Each call builds its own controller with the given session employee and downloads
            // the same file.
            Func<ESSEmployee, ActionResult> Download = objSession =>
            {
                var objController = new ExpenseClaimDetailsController();
                objController.ControllerContext = new ControllerContext(new PortalHttpContext(), new RouteData(), objController);
                objController.Session["objESSEmployee"] = objSession;
                return objController.DownloadInvoice("cab-3.pdf");
            };
            try
            {
                Assert.IsType<FilePathResult>(Download(new ESSEmployee { EmployeeId = EmployeeId }));
                // The manager gets the file only because the session's ReportingEmployees list
                // holds the employee's id.
                Assert.IsType<FilePathResult>(Download(new ESSEmployee { EmployeeId = ManagerId, ReportingEmployees = new List<string> { EmployeeId.ToString() } }));
                // The same manager without that list is refused, even though the reporting link
                // exists in the database. So access here depends on the session list.
                Assert.IsType<JsonResult>(Download(new ESSEmployee { EmployeeId = ManagerId }));
            }
            finally { File.Delete(Path.Combine(strFolder, "cab-3.pdf")); }
        }

        // Rows 57, 58 and 59 (the advance needs an approved trip: rows 60 and 61)
        [Fact]
        public void AnExpenseAdvanceForAnApprovedTripIsSettledByAnApprovedReceipt()
        {
            var objTravel = new EmployeeTravelRequestManagement();
            // The trip is raised by the manager's employee record, which is then used as the
            // advance's owner.
            var objTrip = new EmployeeTravelRequest { EmployeeId = ManagerId, TripName = "T95 Pune", TripFromDate = "2034-09-10", TripToDate = "2034-09-12", TripDescription = "Site", MOT = "Train", EstimatePrice = 9000 };
            objTravel.AddEmployeeTravelRequest(objTrip);
            int TripId = objTravel.GetEmployeeTravelRequestID(objTrip);
            Assert.Equal(0, objTravel.GetEmployeeTravelRequest(ManagerId.ToString()).Single(obj => obj.EmployeeTravelRequestID == TripId).IsApproved);
            // Approval sets IsApproved from 0 to 1 together with who approved it and when.
            objTravel.UpdateEmployeeTravelRequest(new EmployeeTravelRequest { EmployeeTravelRequestID = TripId, IsApproved = 1, ApprovedBy = "meera", ApprovedDeclineOn = "2034-09-01 10:00:00" });
            Assert.Equal(1, objTravel.GetEmployeeTravelRequest(ManagerId.ToString()).Single(obj => obj.EmployeeTravelRequestID == TripId).IsApproved);
            Assert.Equal("T95 Pune", objTravel.GetTripNameByEmployeeTravelRequestID(TripId));

            var objManagement = new EmployeeAdvanceExpenseClaimManagement();
            // PendingReceiptAmount and RecoveredBalanceAmount are strings. The pending amount
            // starts at the full 5000, with nothing recovered.
            var objAdvance = new AdvanceExpenseClaimDetails { EmployeeId = ManagerId, EmployeeTravelRequestID = TripId, AdvanceType = "Travel", Amount = 5000, ModeOfPayment = "Cash", PayrollMonth = new DateTime(1900, 1, 1), AppliedOn = DateTime.Now, ApprovedOn = new DateTime(1900, 1, 1), BalanceRecoveredPayrollMonth = new DateTime(1900, 1, 1), RecoveredBalanceAmountOn = new DateTime(1900, 1, 1), ApprovedBy = "", ManagerRemarks = "", EmployeeRemarks = "Tickets", EmployeeClaimStatus = "Applied", PendingReceiptAmount = "5000", RecoveredBalanceAmount = "0" };
            objManagement.AddEmployeeAdvanceExpenseClaim(objAdvance);
            int AdvanceExpenseId = objManagement.GetEmployeeExpenseAdvanceId(objAdvance);
            Assert.Equal("T95 Pune", objManagement.GetAdvanceExpenseClaimDetails(ManagerId.ToString()).Single(obj => obj.EmployeeExpenseAdvanceId == AdvanceExpenseId).TripName);
            // The approval fills in the payroll month; the second argument is false.
            objManagement.UpdateEmployeeAdvanceExpenseClaimByManager(new AdvanceExpenseClaimDetails { EmployeeExpenseAdvanceId = AdvanceExpenseId, IsApproved = true, Amount = 5000, ModeOfPayment = "Cash", PayrollMonth = new DateTime(2034, 9, 1), ApprovedOn = DateTime.Now, ApprovedBy = "HR", ManagerRemarks = "", LastModifiedBy_EmployeeId = "0", BalanceRecoveredPayrollMonth = new DateTime(1900, 1, 1) }, false);

            var objReceipt = new EmployeeExpenseAdvanceReceipt { EmployeeExpenseAdvanceId = AdvanceExpenseId, EmployeeId = ManagerId, Amount = 3000, InvoiceDate = new DateTime(2034, 9, 11), AttchedFileName = "ticket.pdf", EmployeeRemarks = "", ApprovedOrDeclineOn = new DateTime(1900, 1, 1), ReceiptClaimStatus = "Applied" };
            // The receipt of 3000 is checked against the success text with Contains, not an exact
            // match.
            Assert.Contains("Advance Receipt Claim Added Successfully", objManagement.AddAdvanceExpenseClaimReceiptDetails(objReceipt));
            int ReceiptId = objManagement.GetEmployeeExpenseAdvanceReceiptId(objReceipt);
            objManagement.UpdateExpenseClaimReceiptDetails(new EmployeeExpenseAdvanceReceipt { EmployeeExpenseAdvanceReceiptId = ReceiptId, EmployeeExpenseAdvanceId = AdvanceExpenseId, EmployeeId = ManagerId, Amount = 3000, InvoiceDate = objReceipt.InvoiceDate, IsApproved = true, ReceiptClaimStatus = "Approved", ApproveOrDeclinedBy = "HR", ApprovedOrDeclineOn = DateTime.Now, ManagerRemarks = "", LastModifiedBy_EmployeeId = "0" }, false);
            // The pending amount drops by the approved receipt, from 5000 − 3000 to "2000", and
            // comes back as a string.
            Assert.Equal("2000", objManagement.GetEmployeeAdvanceExpenseClaimDetails(AdvanceExpenseId, 0).PendingReceiptAmount);
        }

        // Row 62: the travel request page under the advance controller deletes a request that is still open.
        [Fact]
        public void AnOpenTravelRequestIsDeleted()
        {
            var objTravel = new EmployeeTravelRequestManagement();
            // A separate trip for the second employee, so deleting it leaves the manager's
            // approved trip alone.
            var objTrip = new EmployeeTravelRequest { EmployeeId = EmployeeId, TripName = "T95 Delhi", TripFromDate = "2034-10-01", TripToDate = "2034-10-02", TripDescription = "Expo", MOT = "Air", EstimatePrice = 30000 };
            objTravel.AddEmployeeTravelRequest(objTrip);
            int TripId = objTravel.GetEmployeeTravelRequestID(objTrip);
            // The trip is deleted while still unapproved, and it must then be missing from the
            // employee's list.
            objTravel.DeleteEmployeeTravelRequest(TripId);
            Assert.DoesNotContain(objTravel.GetEmployeeTravelRequest(EmployeeId.ToString()), obj => obj.EmployeeTravelRequestID == TripId);
        }

        // Advance instalments: even whole-rupee parts, the last one takes the remainder.
        [Theory]
        [InlineData(9000, 3, new[] { 3000, 3000, 3000 })]
        [InlineData(1000, 3, new[] { 333, 333, 334 })]
        [InlineData(2500, 1, new[] { 2500 })]
        public void AnApprovedAdvanceIsSplitIntoMonthlyInstalments(int Amount, int Instalments, int[] Expected)
        {
            // Amount % 7 shifts the recovery start so each case gets its own month: 9000 gives +5,
            // 1000 gives +6 and 2500 gives +1.
            EmployeeAdvance objAdvance = ApplyAdvance(Amount, Instalments, new DateTime(2035, 1, 1).AddMonths(Amount % 7));
            Decide(objAdvance, true, ManagerId);
            var lstInstalments = new EmployeeAdvanceManagement().GetEmployeeMonthlyPremium(objAdvance.EmployeeAdvanceId);
            // The instalments are whole numbers. For 1000 over 3 that gives 333, 333 and then 1000
            // − 666 = 334.
            Assert.Equal(Expected.Select(Value => (decimal)Value), lstInstalments.Select(obj => obj.AmountToRecover));
            // The last instalment falls Instalments − 1 months after the first. Three instalments
            // from month M end at M+2.
            Assert.Equal(objAdvance.RecoverFrom.AddMonths(Instalments - 1), lstInstalments.Last().RecoverMontYear);
        }

        // Approval states: an application stays Applied until every level of the workflow has approved; a decline by
        // any level is final and leaves nothing to recover; a locked recovery month refuses the application.
        [Fact]
        public void AnAdvanceNeedsEveryLevelOfTheWorkflowAndADeclineIsFinal()
        {
            // A third employee who becomes the second employee's secondary manager.
            int SecondManagerId = AddEmployee("Arun Roy", "E9503", "1970-01-01");
            Execute("Insert into EmployeeReportingManagers(EmployeeId,ReportingManagerId,ManagerLevel) values(@p0,@p1,'Secondary')", EmployeeId, SecondManagerId);
            // This workflow row makes both the primary and the secondary manager's approval
            // necessary for salary advances.
            Execute("insert into ApprovalWorkFlow(WorkFlowType,IsPrimaryManager,IsSecondaryManager) values('SalaryAdvance',1,1)");
            try
            {
                EmployeeAdvance objApproved = ApplyAdvance(6000, 2, new DateTime(2036, 1, 1));
                // After the primary approval alone, the advance must still be "Applied" with no
                // instalments scheduled.
                Decide(objApproved, true, ManagerId);
                Assert.Equal("Applied", new EmployeeAdvanceManagement().GetEmployeeAdvanceDetails(objApproved.EmployeeAdvanceId).ApprovalStatus);
                Assert.Empty(new EmployeeAdvanceManagement().GetEmployeeMonthlyPremium(objApproved.EmployeeAdvanceId));
                // After the secondary approval it becomes "Approved", and 6000 is split into two
                // instalments.
                Decide(objApproved, true, SecondManagerId);
                Assert.Equal("Approved", new EmployeeAdvanceManagement().GetEmployeeAdvanceDetails(objApproved.EmployeeAdvanceId).ApprovalStatus);
                Assert.Equal(2, new EmployeeAdvanceManagement().GetEmployeeMonthlyPremium(objApproved.EmployeeAdvanceId).Count);
                // An approved advance with scheduled instalments cannot be deleted, and the call
                // is expected to throw.
                Assert.Throws<Exception>(() => new EmployeeAdvanceManagement().DeleteEmployeeAdvance(objApproved.EmployeeAdvanceId, true));

                EmployeeAdvance objDeclined = ApplyAdvance(4000, 2, new DateTime(2036, 3, 1));
                // A single decline from the secondary manager is enough to set "Decline", and no
                // instalments are created.
                Decide(objDeclined, false, SecondManagerId);
                Assert.Equal("Decline", new EmployeeAdvanceManagement().GetEmployeeAdvanceDetails(objDeclined.EmployeeAdvanceId).ApprovalStatus);
                Assert.Empty(new EmployeeAdvanceManagement().GetEmployeeMonthlyPremium(objDeclined.EmployeeAdvanceId));
                new EmployeeAdvanceManagement().DeleteEmployeeAdvance(objDeclined.EmployeeAdvanceId, true);
                // Once deleted, the details lookup returns an object whose id is 0 rather than
                // null.
                Assert.Equal(0, new EmployeeAdvanceManagement().GetEmployeeAdvanceDetails(objDeclined.EmployeeAdvanceId).EmployeeAdvanceId);
            }
            finally
            {
                // Removing the workflow row and the secondary links lets the other advance tests
                // again need only the primary approval.
                Execute("delete from ApprovalWorkFlow where WorkFlowType='SalaryAdvance'");
                Execute("delete from EmployeeReportingManagers where ReportingManagerId=@p0", SecondManagerId);
            }

            // An attendance-locked payroll month equal to the advance's first recovery month.
            Execute("insert into PRoll_Month(PayrollMonth,IsAttendanceLocked,IsPublishPayslip) values('2036-06-01',1,0)");
            var objLocked = new EmployeeAdvance { EmployeeId = EmployeeId, AdvanceId = AdvanceId, PrincipalAmount = 1000, NoOfInstallement = 1, RecoverFrom = new DateTime(2036, 6, 1) };
            // The application is refused with this message, and the other fields are left unset
            // because the lock is what the test checks.
            Assert.Equal("Payroll is locked for the selected Month.", new EmployeeAdvanceManagement().AddEmployeeAdvance(objLocked));
        }

        // Exemption limits and the declaration lock: a declaration keeps each exemption's limit beside the amount, and
        // the finance team's lock closes the year (a released lock opens it again).
        [Theory]
        [InlineData(null, false)]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public void TheITDeclarationLockClosesTheYear(bool? IsLocked, bool Expected)
        {
            // Each case uses its own year so the lock rows do not collide. A null case uses 2040
            // with no row, true uses 2041 and false uses 2042.
            int intYear = 2040 + (IsLocked == null ? 0 : IsLocked.Value ? 1 : 2);
            if (IsLocked != null)
                Execute("insert into Proll_ITDeclarationIsRelesedLock(EmployeeId,FinancialYear,IsRelesedLock) values(@p0,@p1,@p2)", EmployeeId, intYear, IsLocked.Value ? 1 : 0);
            // The test expects the year to count as locked only when a lock row holds 1. With no
            // row or a 0, it counts as open.
            Assert.Equal(Expected, new EmployeeTDSExemptionManagement().IsITDeclarationLocked(EmployeeId, intYear));
        }
    }
}
