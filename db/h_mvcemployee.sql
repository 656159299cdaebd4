-- Self-service portal: employee profile sections, customer visits, timesheets, resignation, tax regime and the
-- multi-level approval workflow of requests (EmployeeDAL.ProfileSections.cs, EmployeeDAL.ApprovalWorkflowStatus.cs,
-- HRMS_ProjectDAL.Timesheets.cs, ListDAL.SelectListItems.cs, ComposeAndSendMail.AdvanceMails.cs).

-- Employee profile sections (one table each, rows joined to the employee by EmployeeId). Their columns are the
-- properties of the ClassObj class of the same name.
CREATE TABLE proll_EmployeeAddress (
    EmployeeAddressId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int
);
CREATE TABLE proll_EmployeeContact (
    EmployeeContactId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int
);
CREATE TABLE proll_EmployeeDependents (
    EmployeeDependentsId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int
);
CREATE TABLE proll_EmployeeMedical (
    EmployeeMedicalId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int
);
CREATE TABLE proll_EmployeeSkills (
    EmployeeSkillsId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int
);
CREATE TABLE proll_EmployeeLangugae (
    EmployeeLangugaeId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int
);
CREATE TABLE proll_EmployeePastExperience (
    EmployeePastExperienceId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int
);
CREATE TABLE proll_EmployeeEducation (
    EmployeeEducationId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int
);
-- One row per employee (also written by the employee import and read by the birthday/anniversary mails).
CREATE TABLE proll_EmployeeImportantDates (
    EmployeeImportantDatesId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    DOB datetime,
    PartnerDOB datetime,
    MarriageAnniversary datetime
);
-- Banks an employee is paid through (Employees.FinancialInstitutionId).
CREATE TABLE PRoll_FinancialInstitution (
    FinancialInstitutionId int IDENTITY(1,1) PRIMARY KEY,
    FinancialInstitutionName nvarchar(200),
    Branch nvarchar(200),
    IFSCCode nvarchar(50)
);

-- Income tax: the regime the employee opted for (1 = new regime).
ALTER TABLE Employees ADD IsNewTaxRegime int;
CREATE TABLE PRoll_TDSExemption (
    TDSExemptionId int IDENTITY(1,1) PRIMARY KEY,
    ExemptionName nvarchar(200),
    SeprateExemptionLimit decimal(18,2),
    ExemptionCategory nvarchar(200),
    ExcelExemptionCategory nvarchar(200),
    MaxExemptionLimit decimal(18,2),
    EffectiveFinancialYear int
);

-- Customer visits.
CREATE TABLE HRMS_Customers (
    CustomerId int IDENTITY(1,1) PRIMARY KEY,
    CustomerName nvarchar(200),
    Lattitude nvarchar(50),
    Longitude nvarchar(50),
    CustomerFullAddress nvarchar(500),
    ResponsiblePerson1Name nvarchar(200),
    ResponsiblePerson1MobileNumber nvarchar(50),
    ResponsiblePerson1EmailId nvarchar(200),
    ResponsiblePerson2Name nvarchar(200),
    ResponsiblePerson2MobileNumber nvarchar(50),
    ResponsiblePerson2EmailId nvarchar(200),
    Description nvarchar(500)
);
CREATE TABLE HRMS_Purpose (
    PurposeId int IDENTITY(1,1) PRIMARY KEY,
    PurposeName nvarchar(200)
);
-- ActualVisitBeginTime/EndTime 3000-01-01 = not visited yet.
CREATE TABLE HRMS_EmployeeVisit (
    EmployeeVisitId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    CustomerId int,
    PurposeId int,
    VisitBeginTime datetime,
    VisitEndTime datetime,
    ActualVisitBeginTime datetime,
    ActualVisitEndTime datetime,
    Remarks nvarchar(500),
    IsApproved bit,
    VisitStatus nvarchar(50)
);

-- Projects, their tasks, the employees on them and the weekly timesheets (IsApproved 0 pending, 1 approved,
-- 2 declined).
CREATE TABLE HRMS_Project (
    ProjectId int IDENTITY(1,1) PRIMARY KEY,
    ClientId int,
    ProjectCode nvarchar(50),
    ProjectName nvarchar(200),
    ProjectDescription nvarchar(500),
    ProjectStartDate datetime,
    ProjectEndDate datetime,
    ProjectStatus nvarchar(50),
    EstimatedHours int,
    IsBillable int,
    AllowToEnterNonBillableTask int
);
CREATE TABLE HRMS_ProjectTask (
    ProjectTaskId int IDENTITY(1,1) PRIMARY KEY,
    ProjectId int,
    TaskName nvarchar(200),
    TaskDescription nvarchar(500),
    TaskStartDate datetime,
    TaskEndDate datetime,
    EstimatedHours int,
    BillingType nvarchar(50)
);
CREATE TABLE HRMS_EmployeeProject (
    EmployeeProjectId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    ProjectId int,
    BillingRole int
);
CREATE TABLE HRMS_EmployeeTimeSheet (
    EmployeeTimeSheetId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    TimeSheetStartDate datetime,
    TimeSheetEndDate datetime,
    SunProjectId1 int,
    SunProjectId2 int,
    SunProjectId3 int,
    SunProjectId4 int,
    SunProjectId5 int,
    SunProjectId6 int,
    MonProjectId1 int,
    MonProjectId2 int,
    MonProjectId3 int,
    MonProjectId4 int,
    MonProjectId5 int,
    MonProjectId6 int,
    TueProjectId1 int,
    TueProjectId2 int,
    TueProjectId3 int,
    TueProjectId4 int,
    TueProjectId5 int,
    TueProjectId6 int,
    WedProjectId1 int,
    WedProjectId2 int,
    WedProjectId3 int,
    WedProjectId4 int,
    WedProjectId5 int,
    WedProjectId6 int,
    ThuProjectId1 int,
    ThuProjectId2 int,
    ThuProjectId3 int,
    ThuProjectId4 int,
    ThuProjectId5 int,
    ThuProjectId6 int,
    FriProjectId1 int,
    FriProjectId2 int,
    FriProjectId3 int,
    FriProjectId4 int,
    FriProjectId5 int,
    FriProjectId6 int,
    SatProjectId1 int,
    SatProjectId2 int,
    SatProjectId3 int,
    SatProjectId4 int,
    SatProjectId5 int,
    SatProjectId6 int,
    SunProjectTaskId1 int,
    SunProjectTaskId2 int,
    SunProjectTaskId3 int,
    SunProjectTaskId4 int,
    SunProjectTaskId5 int,
    SunProjectTaskId6 int,
    MonProjectTaskId1 int,
    MonProjectTaskId2 int,
    MonProjectTaskId3 int,
    MonProjectTaskId4 int,
    MonProjectTaskId5 int,
    MonProjectTaskId6 int,
    TueProjectTaskId1 int,
    TueProjectTaskId2 int,
    TueProjectTaskId3 int,
    TueProjectTaskId4 int,
    TueProjectTaskId5 int,
    TueProjectTaskId6 int,
    WedProjectTaskId1 int,
    WedProjectTaskId2 int,
    WedProjectTaskId3 int,
    WedProjectTaskId4 int,
    WedProjectTaskId5 int,
    WedProjectTaskId6 int,
    ThuProjectTaskId1 int,
    ThuProjectTaskId2 int,
    ThuProjectTaskId3 int,
    ThuProjectTaskId4 int,
    ThuProjectTaskId5 int,
    ThuProjectTaskId6 int,
    FriProjectTaskId1 int,
    FriProjectTaskId2 int,
    FriProjectTaskId3 int,
    FriProjectTaskId4 int,
    FriProjectTaskId5 int,
    FriProjectTaskId6 int,
    SatProjectTaskId1 int,
    SatProjectTaskId2 int,
    SatProjectTaskId3 int,
    SatProjectTaskId4 int,
    SatProjectTaskId5 int,
    SatProjectTaskId6 int,
    SunBurnHours1 decimal(18,2),
    SunBurnHours2 decimal(18,2),
    SunBurnHours3 decimal(18,2),
    SunBurnHours4 decimal(18,2),
    SunBurnHours5 decimal(18,2),
    SunBurnHours6 decimal(18,2),
    MonBurnHours1 decimal(18,2),
    MonBurnHours2 decimal(18,2),
    MonBurnHours3 decimal(18,2),
    MonBurnHours4 decimal(18,2),
    MonBurnHours5 decimal(18,2),
    MonBurnHours6 decimal(18,2),
    TueBurnHours1 decimal(18,2),
    TueBurnHours2 decimal(18,2),
    TueBurnHours3 decimal(18,2),
    TueBurnHours4 decimal(18,2),
    TueBurnHours5 decimal(18,2),
    TueBurnHours6 decimal(18,2),
    WedBurnHours1 decimal(18,2),
    WedBurnHours2 decimal(18,2),
    WedBurnHours3 decimal(18,2),
    WedBurnHours4 decimal(18,2),
    WedBurnHours5 decimal(18,2),
    WedBurnHours6 decimal(18,2),
    ThuBurnHours1 decimal(18,2),
    ThuBurnHours2 decimal(18,2),
    ThuBurnHours3 decimal(18,2),
    ThuBurnHours4 decimal(18,2),
    ThuBurnHours5 decimal(18,2),
    ThuBurnHours6 decimal(18,2),
    FriBurnHours1 decimal(18,2),
    FriBurnHours2 decimal(18,2),
    FriBurnHours3 decimal(18,2),
    FriBurnHours4 decimal(18,2),
    FriBurnHours5 decimal(18,2),
    FriBurnHours6 decimal(18,2),
    SatBurnHours1 decimal(18,2),
    SatBurnHours2 decimal(18,2),
    SatBurnHours3 decimal(18,2),
    SatBurnHours4 decimal(18,2),
    SatBurnHours5 decimal(18,2),
    SatBurnHours6 decimal(18,2),
    IsApproved int,
    AppliedOn datetime,
    ApprovedBy nvarchar(100),
    ApprovedDeclinedOn datetime
);
-- Travel requests (the estimate is proposed as the amount of the expense claim).
CREATE TABLE Proll_EmployeeTravelRequest (
    EmployeeTravelRequestID int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    TripName nvarchar(200),
    TripFromDate datetime,
    TripToDate datetime,
    TripDescription nvarchar(500),
    IsApproved int,
    AppliedOn datetime,
    ApprovedDeclineOn datetime,
    MOT nvarchar(100),
    EstimatePrice decimal(18,2),
    EstimateFileName nvarchar(200)
);

-- Resignation.
CREATE TABLE ExitPolicy (
    ExitPolicyId int IDENTITY(1,1) PRIMARY KEY,
    ExitPolicyName nvarchar(200),
    NoticePeriodDays int,
    IsEmployeeInitiateResignation int,
    IsManagerInitiateResignation int,
    IsEmpRequestChangeNoticeDays int,
    IsManagerRequestChangeNoticeDays int,
    IsHRManagerApprovalRequired int,
    IsFinanceManagerApprovalRequired int,
    IsOperationManagerApprovalRequired int
);
CREATE TABLE EmployeeExitWorkFlow (
    EmployeeExitWorkFlowId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    ExitPolicyId int,
    LastWorkingDay datetime,
    ResignationSubmittedBy nvarchar(200),
    ResignationSubmittedOn datetime,
    IsResignationWithDraw int,
    ResignationWithDrawalOn datetime,
    IsPrimaryManagerApproved int,
    PrimaryManagerRemarks nvarchar(500),
    PrimaryManagerApprovedDateTime datetime,
    IsHRManagerApproved int,
    HRManagerRemarks nvarchar(500),
    HRManagerApprovedDateTime datetime,
    IsFincanceManagerApproved int,
    FincanceManagerRemarks nvarchar(500),
    FincanceManagerApprovedDateTime datetime,
    IsAdminManagerApproved int,
    AdminManagerRemarks nvarchar(500),
    AdminManagerApprovedDateTime datetime,
    IsOperationManagerApproved int,
    OperationManagerRemarks nvarchar(500),
    OperationManagerApprovedDateTime datetime
);

-- Approval workflow: the levels that approve a request type (WorkFlowType: Leave, OutDoor, ExpenseClaim,
-- SalaryAdvance, AdvanceExpenseClaim, AdvanceExpenseClaimReceipt, ...) for a category (0 = all), and the
-- employees' reporting managers (ManagerLevel Primary or Secondary).
CREATE TABLE ApprovalWorkFlow (
    ApprovalWorkFlowId int IDENTITY(1,1) PRIMARY KEY,
    WorkFlowName nvarchar(200),
    WorkFlowDescription nvarchar(500),
    WorkFlowType nvarchar(100),
    CategoryId int,
    IsLevelBasedWorkFlow bit,
    IsFullTrustFlow bit,
    IsPrimaryManager bit,
    IsSecondaryManager bit,
    IsDepartmentHead bit,
    IsCompanyHead bit
);
CREATE TABLE EmployeeReportingManagers (
    EmployeeReportingManagerId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    ReportingManagerId int,
    ManagerLevel nvarchar(50)
);
-- One approver row per request, with each level's decision (1 approved, 0 declined, empty pending).
CREATE TABLE EmployeeLeaveApprovers (
    EmployeeLeaveApproverId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    LeaveTypeId int,
    FromDate datetime,
    ToDate datetime,
    IsApproved int,
    ManagerId int,
    LastModifiedDate datetime,
    Remarks nvarchar(500),
    IsPrimaryManagerApproved bit,
    PrimaryManagerId int,
    PrimaryManagerRemarks nvarchar(500),
    PrimaryManagerLastModified datetime,
    IsSecondaryApproved bit,
    SecondaryManagerId int,
    SecondaryManagerRemarks nvarchar(500),
    SecondaryManagerLastModified datetime,
    IsDepartmentHeadApproved bit,
    DepartmentHeadId int,
    DepartmentHeadRemarks nvarchar(500),
    DepartmentHeadLastModified datetime,
    IsCompanyHeadApproved bit,
    CompanyHeadId int,
    CompanyHeadRemarks nvarchar(500),
    CompanyHeadLastModified datetime
);
CREATE TABLE EmployeeODApprovers (
    EmployeeODApproverId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    FromDate datetime,
    ToDate datetime,
    BeginTime nvarchar(50),
    EndTime nvarchar(50),
    IsApproved int,
    ManagerId int,
    LastModifiedDate datetime,
    Remarks nvarchar(500),
    IsPrimaryManagerApproved bit,
    PrimaryManagerId int,
    PrimaryManagerRemarks nvarchar(500),
    PrimaryManagerLastModified datetime,
    IsSecondaryApproved bit,
    SecondaryManagerId int,
    SecondaryManagerRemarks nvarchar(500),
    SecondaryManagerLastModified datetime,
    IsDepartmentHeadApproved bit,
    DepartmentHeadId int,
    DepartmentHeadRemarks nvarchar(500),
    DepartmentHeadLastModified datetime,
    IsCompanyHeadApproved bit,
    CompanyHeadId int,
    CompanyHeadRemarks nvarchar(500),
    CompanyHeadLastModified datetime
);
CREATE TABLE Proll_EmployeeExpenseApprover (
    EmployeeExpenseApproverId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    ExpenseSubCategoryId int,
    InvoiceNumber nvarchar(100),
    Amount decimal(18,2),
    InvoiceDate datetime,
    IsPrimaryManagerApproved int,
    PrimaryManagerId int,
    PrimaryManagerRemarks nvarchar(500),
    PrimaryManagerLastModified datetime,
    IsSecondaryApproved int,
    SecondaryManagerId int,
    SecondaryManagerRemarks nvarchar(500),
    SecondaryManagerLastModified datetime,
    IsDepartmentHeadApproved int,
    DepartmentHeadId int,
    DepartmentHeadRemarks nvarchar(500),
    DepartmentHeadLastModified datetime,
    IsCompanyHeadApproved int,
    CompanyHeadId int,
    CompanyHeadRemarks nvarchar(500),
    CompanyHeadLastModified datetime
);
CREATE TABLE PRoll_EmployeeAdvance_Approver (
    EmployeeAdvanceApproverId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    AdvanceId int,
    RecoverFrom datetime,
    IsPrimaryManagerApproved int,
    PrimaryManagerId int,
    PrimaryManagerRemarks nvarchar(500),
    PrimaryManagerLastModified datetime,
    IsSecondaryApproved int,
    SecondaryManagerId int,
    SecondaryManagerRemarks nvarchar(500),
    SecondaryManagerLastModified datetime,
    IsDepartmentHeadApproved int,
    DepartmentHeadId int,
    DepartmentHeadRemarks nvarchar(500),
    DepartmentHeadLastModified datetime,
    IsCompanyHeadApproved int,
    CompanyHeadId int,
    CompanyHeadRemarks nvarchar(500),
    CompanyHeadLastModified datetime
);
CREATE TABLE PRoll_EmployeeExpenseAdvance_Approver (
    EmployeeExpenseAdvanceApproverId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    AdvanceType nvarchar(100),
    Amount decimal(18,2),
    IsPrimaryManagerApproved int,
    PrimaryManagerId int,
    PrimaryManagerRemarks nvarchar(500),
    PrimaryManagerLastModified datetime,
    IsSecondaryApproved int,
    SecondaryManagerId int,
    SecondaryManagerRemarks nvarchar(500),
    SecondaryManagerLastModified datetime,
    IsDepartmentHeadApproved int,
    DepartmentHeadId int,
    DepartmentHeadRemarks nvarchar(500),
    DepartmentHeadLastModified datetime,
    IsCompanyHeadApproved int,
    CompanyHeadId int,
    CompanyHeadRemarks nvarchar(500),
    CompanyHeadLastModified datetime
);
CREATE TABLE PRoll_EmployeeExpenseAdvanceReceipt_Approver (
    EmployeeExpenseAdvanceReceiptApproverId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    EmployeeExpenseAdvanceId int,
    Amount decimal(18,2),
    InvoiceDate datetime,
    IsPrimaryManagerApproved int,
    PrimaryManagerId int,
    PrimaryManagerRemarks nvarchar(500),
    PrimaryManagerLastModified datetime,
    IsSecondaryApproved int,
    SecondaryManagerId int,
    SecondaryManagerRemarks nvarchar(500),
    SecondaryManagerLastModified datetime,
    IsDepartmentHeadApproved int,
    DepartmentHeadId int,
    DepartmentHeadRemarks nvarchar(500),
    DepartmentHeadLastModified datetime,
    IsCompanyHeadApproved int,
    CompanyHeadId int,
    CompanyHeadRemarks nvarchar(500),
    CompanyHeadLastModified datetime
);
-- Salary advance types (the name is shown in the approvers' mail).
CREATE TABLE PRoll_Advance (
    AdvanceId int IDENTITY(1,1) PRIMARY KEY,
    AdvanceName nvarchar(200)
);

-- Out-door requests (read for the request centre; the columns the portal writes).
CREATE TABLE EmployeeSpecialEntries (
    EmployeeSpecialEntryId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    Duration float,
    SpecialEntryDate datetime,
    ToDate datetime,
    BeginTime nvarchar(50),
    EndTime nvarchar(50),
    IsApproved int,
    ApprovedBy nvarchar(100),
    Remarks nvarchar(500),
    LastModifiedBy nvarchar(100),
    ApplicableSession nvarchar(50),
    LastModifiedDate datetime,
    ODApplicationStatus nvarchar(50),
    OutDoorType nvarchar(100),
    AppliedDate datetime,
    ApprovedDeclinedDate datetime,
    ManagerRemarks nvarchar(500)
);

-- Lists the portal's drop-downs read.
CREATE TABLE HRMS_Section (
    SectionId int IDENTITY(1,1) PRIMARY KEY,
    SectionName nvarchar(200)
);
CREATE TABLE Perform_ReviewForm (
    ReviewFormId int IDENTITY(1,1) PRIMARY KEY,
    ReviewFormName nvarchar(200)
);
CREATE TABLE Perform_CompetencyRepositary (
    CompetencyRepositaryId int IDENTITY(1,1) PRIMARY KEY,
    CompetencyName nvarchar(200)
);
