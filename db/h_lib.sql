-- Masters and logs of the library's own screens: multi-shifts and their groups, location groups, role groups,
-- clients, master documents, the performance rating scales, visitors, the mail settings and the queues of mails
-- and SMS the scheduled jobs fill.

-- Shifts of a multi-shift day. Ids 1 to 3 are kept back by the program (its lists start above them).
CREATE TABLE MultiShifts (
    MultiShiftId int IDENTITY(1,1) PRIMARY KEY,
    MultiShiftCode nvarchar(50),
    MultiShiftName nvarchar(200),
    BeginTime nvarchar(10),
    EndTime nvarchar(10),
    IsPunchBeginDuration int DEFAULT 0,
    PunchBeginDuration int DEFAULT 0,
    IsPunchEndDuration int DEFAULT 0,
    PunchEndDuration int DEFAULT 0,
    IsGraceTimeApplicable int DEFAULT 0,
    GraceTime int DEFAULT 0,
    RecordStatus int DEFAULT 1
);
INSERT INTO MultiShifts (MultiShiftId, MultiShiftCode, MultiShiftName, BeginTime, EndTime, RecordStatus) VALUES (1, 'None', 'None', '00:00', '00:00', 1);
INSERT INTO MultiShifts (MultiShiftId, MultiShiftCode, MultiShiftName, BeginTime, EndTime, RecordStatus) VALUES (2, 'WO', 'Weekly Off', '00:00', '00:00', 1);
INSERT INTO MultiShifts (MultiShiftId, MultiShiftCode, MultiShiftName, BeginTime, EndTime, RecordStatus) VALUES (3, 'HO', 'Holiday', '00:00', '00:00', 1);

-- ShiftIds: the group's multi-shifts, comma separated, in slot order.
CREATE TABLE MultiShiftGroups (
    MultiShiftGroupId int IDENTITY(1,1) PRIMARY KEY,
    MultiShiftGroupSName nvarchar(50),
    MultiShiftGroupFName nvarchar(200),
    ShiftIds nvarchar(500)
);

CREATE TABLE LocationGroups (
    LocationGroupId int IDENTITY(1,1) PRIMARY KEY,
    LocationGroupCode nvarchar(50),
    LocationGroupName nvarchar(200),
    Description nvarchar(500),
    LocationIds nvarchar(1000)
);
ALTER TABLE Employees ADD LocationGroupId int DEFAULT 0;

CREATE TABLE RoleGroup (
    RoleGroupId int IDENTITY(1,1) PRIMARY KEY,
    RoleGroupName nvarchar(200),
    Description nvarchar(500)
);
CREATE TABLE RoleGroupEmployees (
    RoleGroupEmployeeId int IDENTITY(1,1) PRIMARY KEY,
    RoleGroupId int,
    EmployeeId int
);

CREATE TABLE HRMS_Client (
    ClientId int IDENTITY(1,1) PRIMARY KEY,
    ClientCode nvarchar(50),
    ClientName nvarchar(200),
    ClientContactName nvarchar(200),
    ClientContactEmail nvarchar(200),
    ClientDescrption nvarchar(1000),
    ReposiblePersonId int DEFAULT 0
);

CREATE TABLE MasterDocument (
    MasterDocumentId int IDENTITY(1,1) PRIMARY KEY,
    MasterDocumentName nvarchar(200),
    Remarks nvarchar(1000),
    DocumentType nvarchar(100),
    UploadFileName nvarchar(500)
);

CREATE TABLE Perform_RatingScale (
    RatingScaleId int IDENTITY(1,1) PRIMARY KEY,
    ScaleName nvarchar(200),
    Point1Scale nvarchar(200), Point2Scale nvarchar(200), Point3Scale nvarchar(200), Point4Scale nvarchar(200), Point5Scale nvarchar(200),
    Point6Scale nvarchar(200), Point7Scale nvarchar(200), Point8Scale nvarchar(200), Point9Scale nvarchar(200), Point10Scale nvarchar(200),
    TotalStarNumber int DEFAULT 0
);

CREATE TABLE Visitors (
    VisitorId int IDENTITY(1,1) PRIMARY KEY,
    VisitorName nvarchar(200)
);

-- The outgoing mail server (one row; SMTPPassword is stored encrypted as the program writes it).
CREATE TABLE MailDetails (
    email nvarchar(200),
    DisplayName nvarchar(200),
    SMTPHost nvarchar(200),
    Port nvarchar(10),
    EnableSSL int DEFAULT 0,
    SMTPUserName nvarchar(200),
    SMTPPassword nvarchar(500),
    DomainName nvarchar(200)
);
INSERT INTO MailDetails (email, DisplayName, SMTPHost, Port, EnableSSL, SMTPUserName, SMTPPassword, DomainName) VALUES ('', '', '', '25', 0, '', '', '');

-- Mails the scheduled jobs queue for sending (kept in the database the multi-domain setting names).
CREATE TABLE WeeklyMails (
    WeeklyMailsId int IDENTITY(1,1) PRIMARY KEY,
    FromMailId nvarchar(200), SMTPHost nvarchar(200), Port nvarchar(200), EnableSSL int, DisplayName nvarchar(200),
    SMTPUserName nvarchar(200), SMTPPassword nvarchar(200), toMailId nvarchar(200), Subject nvarchar(1000),
    BodyContent nvarchar(max), IsHTML int, IsHighPriority int, FileNameWithFullPath nvarchar(200), IsMailSent int,
    CloudAccountName nvarchar(200), BCCMailIds nvarchar(3900), InsertedOn datetime, ReplytoMailIds nvarchar(500),
    MailSentOn datetime, CMailIds nvarchar(400), ChecLater int, MailResponse nvarchar(800), DocumentTemplateMailHistoryId int
);

CREATE TABLE MessageLogs (
    MessageLogId int IDENTITY(1,1) PRIMARY KEY,
    DownloadDate datetime,
    EmployeeCode nvarchar(50),
    LogDate nvarchar(50),
    MessageText nvarchar(1000),
    Status nvarchar(200),
    IsSuccess int DEFAULT 0,
    SMSLogMobileNumber nvarchar(50)
);

-- Documents of employees and their types (the expiry reminder job reads them).
CREATE TABLE DocumentMaster (
    DocumentMasterId int IDENTITY(1,1) PRIMARY KEY,
    DocumentName nvarchar(200)
);
CREATE TABLE EmployeeDocumentMaster (
    EmployeeDocumentMasterId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    DocumentMasterId int,
    DocumentNumber nvarchar(100),
    DocumentIssueCity nvarchar(100),
    DocumentIssuerCompany nvarchar(200),
    DocumentIssueDate datetime,
    DocumentStartDate datetime,
    DocumentExpiredOnDate datetime,
    DocumentValue int DEFAULT 0,
    IsEmailAlert int DEFAULT 0,
    EmailAlertSentBeforeDays int DEFAULT 0,
    LastEmailAlertSentOn datetime,
    Description nvarchar(1000),
    EmailNotificationMailIds nvarchar(1000),
    LastEmailNotificationSentOn datetime
);

-- Whether a card upload to the devices carries the user's privilege (off by default).
ALTER TABLE MasterSettings ADD IsUploadPrivilege int DEFAULT 0;
