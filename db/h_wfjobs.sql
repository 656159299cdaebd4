-- WebForms administrator pages (leave entry and approval, employees, devices, transfers, imports): the tables and
-- columns their DAL calls read and write that schema.sql does not have.

-- Sign-in (Default.aspx) stores the site's address after a successful login.
ALTER TABLE MasterSettings ADD WEBURL nvarchar(500);

-- Employee lists (vw_Employees) show the initial before the name.
ALTER TABLE Employees ADD EmployeeInitial nvarchar(50);

-- Employee import: validate codes against the existing masters instead of adding them (off by default).
ALTER TABLE MasterSettings ADD IsValidateEmpcodeByLocation int DEFAULT 0;

-- Audit trail the web pages write through LoggingDAL.InserLog (who changed what, from where).
CREATE TABLE AppChangeLog (
    AppChangeLogId INTEGER PRIMARY KEY AUTOINCREMENT,
    ChangeDate datetime,
    Message nvarchar(4000) COLLATE NOCASE,
    ModifiedBy nvarchar(255) COLLATE NOCASE,
    IPAddress nvarchar(255) COLLATE NOCASE,
    EmpCode nvarchar(255) COLLATE NOCASE,
    EmpName nvarchar(255) COLLATE NOCASE
);

-- Each employee as it was from a date on (the import writes one row per new employee; attendance calculation reads
-- the row in force on a day).
CREATE TABLE EmployeesAudit (
    EmployeesAuditId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    EmployeeInitial nvarchar(50) COLLATE NOCASE,
    EmployeeCode nvarchar(255) COLLATE NOCASE,
    EmployeeName nvarchar(255) COLLATE NOCASE,
    EmployeeCodeInDevice nvarchar(255) COLLATE NOCASE,
    EmployeeDevicePassword nvarchar(255) COLLATE NOCASE,
    StringCode nvarchar(255) COLLATE NOCASE,
    NumericCode bigint,
    CompanyId int,
    DepartmentId int,
    CategoryId int,
    Designation int,
    Grade int,
    Team int,
    EmployementType int,
    HolidayGroup int,
    ShiftGroupId int,
    ShiftRotationMasterId int,
    ShiftPatternAssignedOn datetime,
    ShiftType nvarchar(255) COLLATE NOCASE,
    Status nvarchar(255) COLLATE NOCASE,
    Gender nvarchar(255) COLLATE NOCASE,
    DOB datetime,
    DOJ datetime,
    DOC datetime,
    DOR datetime,
    FatherName nvarchar(255) COLLATE NOCASE,
    MotherName nvarchar(255) COLLATE NOCASE,
    ResidentialAddress nvarchar(255) COLLATE NOCASE,
    PermanentAddress nvarchar(255) COLLATE NOCASE,
    BloodGroup nvarchar(255) COLLATE NOCASE,
    Email nvarchar(255) COLLATE NOCASE,
    Nomenee1 nvarchar(255) COLLATE NOCASE,
    Nomenee2 nvarchar(255) COLLATE NOCASE,
    ReportTo nvarchar(255) COLLATE NOCASE,
    IsRecieveNotification int,
    LoginName nvarchar(255) COLLATE NOCASE,
    LoginPassword nvarchar(255) COLLATE NOCASE,
    UIDNo nvarchar(255) COLLATE NOCASE,
    PANNo nvarchar(255) COLLATE NOCASE,
    VoterIdNo nvarchar(255) COLLATE NOCASE,
    Location int,
    RecordStatus int,
    LastModifiedBy nvarchar(255) COLLATE NOCASE,
    LastUpdatedOn datetime,
    EffectiveFrom datetime,
    ContactNo nvarchar(255) COLLATE NOCASE,
    PlaceOfBirth nvarchar(255) COLLATE NOCASE,
    Remarks nvarchar(255) COLLATE NOCASE
);

-- What each device holds for an employee (EmployeesBio, made by the device-service file): the page and device views
-- name its key EmployeeBioId, and read the card's issue count, the block flag and the QR code.
ALTER TABLE EmployeesBio RENAME COLUMN EmployeesBioId TO EmployeeBioId;
ALTER TABLE EmployeesBio ADD RFIDIssuedNoOfTimes int DEFAULT 0;
ALTER TABLE EmployeesBio ADD IsUserBlock int DEFAULT 0;
ALTER TABLE EmployeesBio ADD QRCode nvarchar(255) COLLATE NOCASE;

-- Leave types: the yearly cap on instances and the negative-balance limit the leave assignment checks.
ALTER TABLE LeaveTypes ADD MaxAllowInstYear float DEFAULT 0;
ALTER TABLE LeaveTypes ADD MaxNegativeBalance float DEFAULT 0;

-- Attendance category settings the category page (AddEditCategoryDetails) saves and the attendance rules read.
ALTER TABLE Categories ADD IsRoundOTtoNearestHour int DEFAULT 0;
ALTER TABLE Categories ADD IsConMissPunchInPrAb int DEFAULT 0;
ALTER TABLE Categories ADD IsCheckMissPunchForAll int DEFAULT 0;
ALTER TABLE Categories ADD IsSetMissedPunchStatus int DEFAULT 0;
ALTER TABLE Categories ADD IsDeductBreakDuInOTWOHP int DEFAULT 0;
ALTER TABLE Categories ADD IsAutoGrantCompOff int DEFAULT 0;
ALTER TABLE Categories ADD IsCalLateEarlyForAbsent int DEFAULT 0;
ALTER TABLE Categories ADD IsCalLateEarlyForHalfPresent int DEFAULT 0;
ALTER TABLE Categories ADD IsMarkLateEarlyOnWo int DEFAULT 0;
ALTER TABLE Categories ADD IsMarkWOPHOP int DEFAULT 0;
ALTER TABLE Categories ADD IsMarkWOAHOAforLDur int DEFAULT 0;
ALTER TABLE Categories ADD IsUseHHmmss int DEFAULT 0;
ALTER TABLE Categories ADD IsLateEarlyInStatus int DEFAULT 0;
ALTER TABLE Categories ADD IsConLeaveInSandwitch int DEFAULT 0;
ALTER TABLE Categories ADD IsConIntrPunchInBreak int DEFAULT 0;
ALTER TABLE Categories ADD IsCalculateHalfCompOff int DEFAULT 0;
ALTER TABLE Categories ADD IsContiLateByWithEarlyBy int DEFAULT 0;
ALTER TABLE Categories ADD IsCalculateNoCompOff int DEFAULT 0;
ALTER TABLE Categories ADD CalculateHalfCompOffMins float DEFAULT 0;
ALTER TABLE Categories ADD CalculateNoCompOffMins float DEFAULT 0;
ALTER TABLE Categories ADD IsCheckTillLastOut int DEFAULT 0;
ALTER TABLE Categories ADD IsCalHalfCompOffNormalOT int DEFAULT 0;
ALTER TABLE Categories ADD IsCalNoCompOffNormalOT int DEFAULT 0;
ALTER TABLE Categories ADD CalHalfCompOffNormalOTMins float DEFAULT 0;
ALTER TABLE Categories ADD CalNoCompOffNormalOTMins float DEFAULT 0;
ALTER TABLE Categories ADD LateEarlyRecurringType nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD IsPerformSameConsecutiveLate int DEFAULT 0;
ALTER TABLE Categories ADD RecurringLateAbsentValue float DEFAULT 0;
ALTER TABLE Categories ADD RecurringEarlyAbsentValue float DEFAULT 0;
ALTER TABLE Categories ADD IsDeductCon_Le_Ab_LateByDays int DEFAULT 0;
ALTER TABLE Categories ADD IsDeductContiLateLeave int DEFAULT 0;
ALTER TABLE Categories ADD DeductContiLateLeaveDay nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductContiLateLeaveType1 nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductContiLateLeaveType2 nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductContiLateLeaveType3 nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductContiLateLeaveLateFor nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD TotalDurationFormula nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD WorkDurationFormula nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD IsDeductCon_Le_Ab_EarlyByDays int DEFAULT 0;
ALTER TABLE Categories ADD IsMarkConEarly int DEFAULT 0;
ALTER TABLE Categories ADD AbsentTypeConEarly nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD ConEarlyDay nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD IsPerformSameConsecutiveEarly int DEFAULT 0;
ALTER TABLE Categories ADD IsDeductContiEarlyLeave int DEFAULT 0;
ALTER TABLE Categories ADD DeductContiEarlyLeaveDay nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductContiEarlyLeaveType1 nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductContiEarlyLeaveType2 nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductContiEarlyLeaveType3 nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductContiEarlyLeaveEarlyFor nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD IsDeduct_Le_Ab_LateByMins int DEFAULT 0;
ALTER TABLE Categories ADD IsDeductLateByLeave int DEFAULT 0;
ALTER TABLE Categories ADD DeductLateByLeaveDay nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductLateByLeaveType1 nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductLateByLeaveType2 nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductLateByLeaveType3 nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductLateByLeaveLateFor nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD IsDeduct_Le_Ab_EarlByMins int DEFAULT 0;
ALTER TABLE Categories ADD IsDeductEarlyByLeave int DEFAULT 0;
ALTER TABLE Categories ADD DeductEarlyByLeaveDay nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductEarlyByLeaveType1 nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductEarlyByLeaveType2 nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductEarlyByLeaveType3 nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD FlexiShiftId nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD IsDeductLeaveWhenAbsent int DEFAULT 0;
ALTER TABLE Categories ADD AbsentLeaveDuductionType nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD AbsentLeaveDuduction1 nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD AbsentLeaveDuduction2 nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD AbsentLeaveDuduction3 nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD AbsentLeaveDuductionFor nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductEarlyByLeaveEarlyFor nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD IsAdjustLateComWithEarly int DEFAULT 0;
ALTER TABLE Categories ADD AdjustLateComWithEarlyDays float DEFAULT 0;
ALTER TABLE Categories ADD ApplicableLeaves nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD ApplicableLeavesforEncash nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD IsRoundDownOTtoNearestHour int DEFAULT 0;

-- Leave credited to an employee: each credit (leave balance import, earned-leave and automatic credits) and the
-- manual entries made through the balance import.
CREATE TABLE EmployeeLeaveCreditHistory (
    EmployeeLeaveCreditHistoryId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    LeaveTypeId int,
    CreditedDate datetime,
    CreditedCycle datetime,
    Credited float,
    LeaveAllotYear int,
    DeductFunctioName nvarchar(255) COLLATE NOCASE
);
CREATE TABLE EmployeeLeaveManualEntry (
    EmployeeLeaveManualEntryId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    LeaveTypeId int,
    CreditedDate datetime,
    CreditedCycle datetime,
    Credited float,
    Remarks nvarchar(500) COLLATE NOCASE,
    LeaveManualYear nvarchar(50) COLLATE NOCASE
);

-- Comp-off earned by working on a weekly off or holiday (WOP_HPDate), and whether it was applied, taken or lapsed.
CREATE TABLE EmployeeCompOffRequest (
    EmployeeCompOffRequestId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    WOP_HPDate datetime,
    Reason nvarchar(500) COLLATE NOCASE,
    Remarks nvarchar(500) COLLATE NOCASE,
    IsApproved int DEFAULT 0,
    ApprovedBy nvarchar(255) COLLATE NOCASE,
    LastModifiedBy nvarchar(255) COLLATE NOCASE,
    IsLapse int DEFAULT 0,
    IsLeaveTaken int DEFAULT 0,
    IsApplied int DEFAULT 0,
    LeaveTakenOn datetime,
    LeaveLapseOn datetime,
    LeaveStatus float
);

-- Employee details (EmployeeDAL.GetEmployeeDetails reads these for every employee page and export).
ALTER TABLE Employees ADD AndroidDeviceIMEINo nvarchar(255) COLLATE NOCASE;
ALTER TABLE Employees ADD DurationOfEmpFromDate datetime;
ALTER TABLE Employees ADD DurationOfEmpToDate datetime;
ALTER TABLE Employees ADD DutiesAndResponsibilities nvarchar(4000) COLLATE NOCASE;
ALTER TABLE Employees ADD FRINExpireOn datetime;
ALTER TABLE Employees ADD HelpDeskReviewDepartmentId int;
ALTER TABLE Employees ADD IsContractEmployeeAtt int;
ALTER TABLE Employees ADD IsEnableAutoGeoFence bit;
ALTER TABLE Employees ADD IsEnableAutoLocationFetch bit;
ALTER TABLE Employees ADD IsEnableBG_GeoLocation bit;
ALTER TABLE Employees ADD IsIgnoreIMEIValidation bit;
ALTER TABLE Employees ADD IsMarkAndroidWebAttendance int;
ALTER TABLE Employees ADD IsNavigateGMap int;
ALTER TABLE Employees ADD IsSendApproveDeclineSMS int;
ALTER TABLE Employees ADD MobilePunchTimeZoneId int;
ALTER TABLE Employees ADD Nationality nvarchar(255) COLLATE NOCASE;
ALTER TABLE Employees ADD PassportExpireOn datetime;

-- Leave entry pages recalculate the employee's attendance for the leave's days at once when this is on (off by default).
ALTER TABLE MasterSettings ADD IsCalculateAttRealTime int DEFAULT 0;

-- A reporting manager's sign-in (SystemUsers.UserId): pending approvals, transfer history and the employee lists of
-- a manager are found through it.
ALTER TABLE EmployeeReportingManagers ADD UserId int;

-- The built-in leave types (1 restricted holiday, 2 comp-off) take no negative balance: the leave assignment reads
-- the flag as a boolean.
UPDATE LeaveTypes SET IsAllowNegativeBalance = 0 WHERE LeaveTypeId IN (1, 2) AND IsAllowNegativeBalance IS NULL;

-- Device punches page (employeesdevicelogs): whether device punches (not only manual ones) may be edited or deleted.
ALTER TABLE MasterSettings ADD IsAllowUpdateDeviceLogs int DEFAULT 0;

-- Names of the devices' verification modes (fingerprint, card, face ...), joined to each punch by its
-- VerificationMode value on the device punches page.
CREATE TABLE BiometricVerifyMode (
    BiometricVerifyModeId INTEGER PRIMARY KEY AUTOINCREMENT,
    VerifyModeValue nvarchar(50) COLLATE NOCASE,
    VerifyModeText nvarchar(255) COLLATE NOCASE
);

-- Transfers: the company, department, category, designation and location an employee moves to from a date
-- (employeetransferdetails), and the log of entity transfers (EmployeeTransferHistory).
CREATE TABLE EmployeeTransfer (
    EmployeeTransferId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    CompanyId int,
    DepartmentId int,
    CategoryId int,
    Designation int,
    Location int,
    EffectiveFrom datetime,
    TransferRemarks nvarchar(500) COLLATE NOCASE
);
CREATE TABLE EmpEntityTransfer (
    EmpEntityTransferId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    TransferDate datetime,
    UpdatedOn datetime
);

-- Trainings and the employees taking part (HRMS-ManageTrainingParticipant).
CREATE TABLE Training (
    TrainingId INTEGER PRIMARY KEY AUTOINCREMENT,
    CourseName nvarchar(255) COLLATE NOCASE,
    CompanyId int,
    CoordinatorId int,
    TrainingStartDate datetime,
    TrainingEndDate datetime,
    Status nvarchar(50) COLLATE NOCASE
);
CREATE TABLE EmployeeTraining (
    EmployeeTrainingId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    TrainingId int,
    TrainingScheduleSlotId int,
    FromDate datetime,
    ToDate datetime,
    Status nvarchar(50) COLLATE NOCASE,
    IsApproved int,
    IsAttended int,
    AttendedOn datetime,
    EmployeeRemarks nvarchar(500) COLLATE NOCASE,
    ManagerRemarks nvarchar(500) COLLATE NOCASE,
    SurveryScore float
);

-- Employees' timesheet periods (HRMS/EmployeeTimeSheets).
CREATE TABLE EmployeesTimeSheet (
    EmployeesTimeSheetId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    StartDate datetime,
    EndDate datetime
);

-- The partner who installed the product, asked for with a new licence key (Default.aspx, editlicensekey).
CREATE TABLE Partner (
    PartnerId INTEGER PRIMARY KEY AUTOINCREMENT,
    PartnerName nvarchar(255) COLLATE NOCASE,
    PartnerEmailId nvarchar(255) COLLATE NOCASE,
    PartnerAddress nvarchar(500) COLLATE NOCASE,
    PartnerCity nvarchar(255) COLLATE NOCASE,
    PartnerCompanyName nvarchar(255) COLLATE NOCASE,
    MobileNumber nvarchar(50) COLLATE NOCASE,
    PartnerState nvarchar(255) COLLATE NOCASE,
    PartnerCountry nvarchar(255) COLLATE NOCASE,
    PartnerPinCode nvarchar(50) COLLATE NOCASE
);

-- Shift register cut-offs per company: a shift for a day in FromDay..ToDay of a month can be changed until CutOffDay
-- (none by default, so shifts can always be assigned).
CREATE TABLE ShiftRegularizeCutOff (
    ShiftRegularizeCutOffId INTEGER PRIMARY KEY AUTOINCREMENT,
    CompanyId int,
    FromDay int,
    ToDay int,
    CutOffDay int,
    IsValid int
);

-- Approval workflows (EmployeeDAL UpdateApprovedEntries, GetWorkFlowEntities, DeleteApprovedEntries): the levels of
-- approvers (EmployeeIds, a comma-wrapped list) that a leave or attendance correction of a company, department and
-- location (0 for all) must pass. The multi-level approvals count one decision per level.
CREATE TABLE EntriesWorkFlow (
    EntriesWorkFlowId INTEGER PRIMARY KEY AUTOINCREMENT,
    WorkFlowName nvarchar(255) COLLATE NOCASE,
    DepartmentId int,
    CompanyId int,
    Location nvarchar(255) COLLATE NOCASE,
    EntityType nvarchar(255) COLLATE NOCASE,
    EmployeeIds nvarchar(4000) COLLATE NOCASE
);

-- Each approver's decision on a punch an employee asked to regularise (ApproveMultiApprovalAttRegularize), and the
-- level-wise decisions the pending-approvals list checks for a decline.
CREATE TABLE EmpAttRegularizeApprovers (
    EmployeeAttRegularizeId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    LogDateTime datetime,
    Direction nvarchar(50) COLLATE NOCASE,
    IsApproved int,
    ManagerId int,
    LastModifiedDate datetime,
    Remarks nvarchar(500) COLLATE NOCASE,
    IsPrimaryManagerApproved int,
    PrimaryManagerId int,
    PrimaryManagerRemarks nvarchar(500) COLLATE NOCASE,
    PrimaryManagerLastModified datetime,
    IsSecondaryApproved int,
    SecondaryManagerRemarks nvarchar(500) COLLATE NOCASE,
    SecondaryManagerLastModified datetime,
    IsDepartmentHeadApproved int,
    DepartmentHeadId int,
    DepartmentHeadRemarks nvarchar(500) COLLATE NOCASE,
    DepartmentHeadLastModified datetime,
    IsCompanyHeadApproved int,
    CompanyHeadId int,
    CompanyHeadRemarks nvarchar(500) COLLATE NOCASE,
    CompanyHeadLastModified datetime
);

-- Leave entries awaiting more than one approval, which a new entry over the same days replaces
-- (CheckEmployeeLeaveEntryMultiAproval).
CREATE TABLE EmployeeLeaveEntryApprovals (
    EmployeeLeaveEntryApprovalId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeLeaveEntryId int,
    EmployeeId int,
    LeaveTypeId int,
    LeaveFromDate datetime,
    LeaveToDate datetime,
    LeaveDate datetime,
    ToDate datetime,
    LeaveStatus nvarchar(10),
    IsApproved int
);

-- A leave credit of one cycle set by hand (overrideEmployeeLeaveBalance, the earned-leave credit): the automatic
-- credit of that cycle takes this balance instead of its own.
CREATE TABLE OveEmpLeavesBalance (
    OveEmpLeavesBalanceId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    LeaveTypeId int,
    CreditedCycle datetime,
    LeaveBalance float,
    Remarks nvarchar(500) COLLATE NOCASE
);

-- Each earned-leave credit made from the present days of locked payroll months (CreditEarnedLeaveBalance).
CREATE TABLE CreditEarnedLeaveHistory (
    CreditEarnedLeaveHistoryId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    TotalPresentDays float,
    LeaveCreditPerPresentDay float,
    PayrollMonth datetime,
    PayrollToMonth datetime,
    Remarks nvarchar(500) COLLATE NOCASE,
    UpdatedOn datetime,
    UpdatedBy nvarchar(255) COLLATE NOCASE,
    MinPresentDay float,
    MaxPresentDay float,
    MaxLeaveToBeCredited float
);

-- The last automatic leave credit of each employee and leave type in a leave year (CreditEmployeeLeaveBalance counts
-- the next credit from it; a new or imported employee's row is set back one period).
CREATE TABLE EmpAutoLeaveAllotHistory (
    EmpAutoLeaveAllotHistoryId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    LeaveTypeId int,
    AutoAllotedOn datetime,
    LeaveAutoAllotYear int
);

-- A category's own allotment of a leave type, which replaces the leave type's yearly limit and seniority increase
-- in the automatic credit (vw_LeaveAllotmentByCategory).
CREATE TABLE LeaveAllotmentByCategoryId (
    CategoryId int,
    LeaveTypeId int,
    IsLeaveEncashment int,
    LeaveEncashmentMinBalance float,
    IsLossOfPay int,
    AllotAfterDaysEmployment int,
    IncreaseLeaveBy float,
    EmploymentCompleted int,
    YearlyLimit float,
    CarryForwardLimit float
);

-- How the automatic credit allots a leave type: from which date (JoiningDate, ConfirmationDate, LeaveDate), how
-- often (Monthly, Quarterly, Half Yearly, Yearly), prorated or not, and the increase after months of employment.
ALTER TABLE LeaveTypes ADD AllotFrom nvarchar(50) COLLATE NOCASE;
ALTER TABLE LeaveTypes ADD AllotmentType nvarchar(50) COLLATE NOCASE;
ALTER TABLE LeaveTypes ADD IsAutoCredit_Leave int;
ALTER TABLE LeaveTypes ADD IsProrated int DEFAULT 0;
ALTER TABLE LeaveTypes ADD IsCheckProratedTillNexyYear int DEFAULT 0;
ALTER TABLE LeaveTypes ADD EmploymentCompleted int DEFAULT 0;
ALTER TABLE LeaveTypes ADD IncreaseLeaveBy float DEFAULT 0;
-- The day of the sign-in's last leave cycle (RunEmployeeLeaveCycle).
ALTER TABLE MasterSettings ADD LastLeaveRunOn datetime;

-- Leave years closed for a leave type: the availed count of the financial year then starts in January.
CREATE TABLE LockLeaveYear (
    LockLeaveYearId INTEGER PRIMARY KEY AUTOINCREMENT,
    LockYear int,
    LeaveTypeId int,
    IsLock int
);
