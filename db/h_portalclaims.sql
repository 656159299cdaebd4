-- Self-service portal, attendance and leave jobs of the employee and the manager (overtime and shift-allowance
-- claims and their approvals).

-- Overtime claimed by an employee for a day and approved (1) or declined (2) by the manager
-- (AttendanceLogDAL.AddEmployeeOTClaim, ApproveDeclineEmployeeOTClaim; the calculation takes the approved overtime),
-- with the approval steps the upgrade adds (LoginDAL.SchemaUpgrades.cs).
CREATE TABLE EmployeeOTApproved (
    EmployeeOTApprovedId int IDENTITY(1,1) PRIMARY KEY,
    AttendanceDate datetime,
    EmployeeId int,
    OverTime int,
    ActualOverTime int,
    AppliedDate datetime,
    IsApproved int DEFAULT 0,
    Remarks nvarchar(250),
    ManagerRemarks nvarchar(250),
    ApprovedBy nvarchar(50),
    ApprovedDate datetime,
    IsPrimaryManagerApproved int,
    IsSecondaryApproved int,
    IsCompanyHeadApproved int,
    IsDepartmentHeadApproved int,
    PrimaryManagerId int,
    SecondaryManagerId int,
    CompanyHeadId int,
    DepartmentHeadId int,
    PrimaryManagerRemarks nvarchar(250),
    SecondaryManagerRemarks nvarchar(250),
    CompanyHeadRemarks nvarchar(250),
    DepartmentHeadRemarks nvarchar(250),
    PrimaryManagerLastModified datetime,
    SecondaryManagerLastModified datetime,
    CompanyHeadLastModified datetime,
    DepartmentHeadLastModified datetime
);

-- Shift-allowance claims, as the upgrade in LoginDAL creates the table (claim id, shift, remarks, approval); the
-- payroll reads the approved ones.
CREATE TABLE Proll_EmployeeShiftAllowance (
    EmployeeShiftAllowanceId int IDENTITY(1,1) PRIMARY KEY,
    AttendanceDate datetime,
    EmployeeId int,
    ShiftId int,
    Present int,
    Remarks nvarchar(200),
    ManagerRemarks nvarchar(200),
    AppliedDate datetime,
    IsApproved int DEFAULT 0,
    ApprovedDate datetime,
    ApprovedBy nvarchar(50)
);

-- Address of the main application, linked from the request mails when no approval address is set
-- (SettingsDAL.GetApplicationURL; MailApprovalURL is the portal's address for the approve/decline links).
ALTER TABLE MasterSettings ADD ApplicationURL nvarchar(255);

-- Leave mails also go out as SMS when this is on (ComposeAndSendMail; off by default).
ALTER TABLE MasterSettings ADD IsSendSMSforLeave int DEFAULT 0;
