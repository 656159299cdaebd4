-- Self-service portal: OKRs and helpdesk tickets (EmployeeDAL.OKRAchievements.cs, EmployeeDAL.HelpdeskTickets.cs).

-- OKRs: objectives, their key results and periods; the key results given to an employee with a target.
CREATE TABLE Onboarding_Objective (
    ObjectiveId int IDENTITY(1,1) PRIMARY KEY,
    ObjectiveName nvarchar(250),
    Description nvarchar(1000)
);

CREATE TABLE Onboarding_KeyResult (
    KeyResultId int IDENTITY(1,1) PRIMARY KEY,
    ObjectiveId int,
    KeyResultName nvarchar(250),
    Description nvarchar(1000)
);

CREATE TABLE Onboarding_ObjectiveKeyResultStartEndDate (
    ObjectiveKeyResultStartEndDateId int IDENTITY(1,1) PRIMARY KEY,
    ObjectiveId int,
    StartDate datetime,
    EndDate datetime
);

CREATE TABLE Onboarding_EmployeeOKR (
    EmployeeOKRId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    ObjectiveId int,
    KeyResultId int,
    ObjectiveKeyResultStartEndDateId int,
    TargetValue decimal(18,2)
);

-- What the employee has achieved on a key result so far (one row per Onboarding_EmployeeOKR row).
CREATE TABLE Onboarding_EmployeeAchivedOKR (
    EmployeeAchievedOKRId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeOKRId int,
    EmployeeId int,
    KeyResultId int,
    AchievedValue decimal(18,2),
    Remarks nvarchar(1000),
    UpdatedOn datetime
);

-- The achievement reported on a key result per day (activity log and progress graph).
CREATE TABLE Onboarding_EmployeeAchivedOKRDayWise (
    EmployeeAchivedOKRDayWiseId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    EmployeeOKRId int,
    KeyResultId int,
    ObjectiveKeyResultStartEndDateId int,
    AchievedDate datetime,
    AchievedValue decimal(18,2),
    Remarks nvarchar(1000),
    UpdatedOn datetime
);

-- The status the employee gives to an objective for a period.
CREATE TABLE Onboarding_EmployeeAchivedObjective (
    EmployeeAchivedObjectiveId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    ObjectiveId int,
    ObjectiveKeyResultStartEndDateId int,
    Status nvarchar(100),
    Remarks nvarchar(1000),
    UpdatedOn datetime
);

-- Helpdesk. The category's EmployeeIds are its agents (comma-separated); the ticket has no EmployeeIds
-- column of its own, so DataCollectorWorkerProcessDAL.CloseAndEscalateTicket's join reads the category's.
CREATE TABLE Onboarding_HelpdeskCategory (
    HelpDeskCategoryId int IDENTITY(1,1) PRIMARY KEY,
    HelpDeskCategoryName nvarchar(250),
    EmployeeIds nvarchar(1000),
    EscalationMailIds nvarchar(500),
    EscalateAfterDays int
);

CREATE TABLE Onboarding_HelpdeskMasterSetting (
    HelpdeskMasterSettingId int IDENTITY(1,1) PRIMARY KEY,
    AutoCloseAfterDays int,
    EscalateTicket int
);

CREATE TABLE Onboarding_EmployeeHelpDeskTicket (
    EmployeeHelpDeskTicketId int IDENTITY(1,1) PRIMARY KEY,
    TicketNo varchar(100),
    EmployeeId int,
    HelpDeskCategoryId int,
    IssueDescription nvarchar(4000),
    TicketStatus nvarchar(50),
    CreatedOn datetime
);

-- EmployeeIds: "sender,receiver" for a chat message, '' for a status entry.
CREATE TABLE Onboarding_EmpHelpDeskTicketActivity (
    EmpHelpDeskTicketActivityId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeHelpDeskTicketId int,
    EmployeeId int,
    EmployeeIds nvarchar(100),
    Remarks nvarchar(4000),
    DownlaodPath nvarchar(500),
    UpdatedOn datetime
);
