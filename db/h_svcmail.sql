-- Data-collector service (WindowsService1) mail jobs: the tables and columns they read that the other db/*.sql
-- files do not have.

-- Columns of the daily attendance mail (mail-all) and of the late/early and absent memos, one row each; Field holds
-- "selected$AttendanceLogs column$header" as the settings page stores it. A new installation mails the day's code,
-- name, date, in and out times, duration and status.
CREATE TABLE AttendanceSendInMailSettings (
    AttendanceSendInMailSettingsId int IDENTITY(1,1) PRIMARY KEY,
    Field nvarchar(255) COLLATE NOCASE
);
INSERT INTO AttendanceSendInMailSettings (Field) VALUES ('True$EmployeeCode$Employee Code');
INSERT INTO AttendanceSendInMailSettings (Field) VALUES ('True$EmployeeName$Employee Name');
INSERT INTO AttendanceSendInMailSettings (Field) VALUES ('True$AttendanceDate$Date');
INSERT INTO AttendanceSendInMailSettings (Field) VALUES ('True$InTime$In Time');
INSERT INTO AttendanceSendInMailSettings (Field) VALUES ('True$OutTime$Out Time');
INSERT INTO AttendanceSendInMailSettings (Field) VALUES ('True$Duration$Duration');
INSERT INTO AttendanceSendInMailSettings (Field) VALUES ('True$StatusCode$Status');

CREATE TABLE AttendanceCustomizeReportSettings (
    AttendanceCustomizeReportSettingsId int IDENTITY(1,1) PRIMARY KEY,
    Field nvarchar(255) COLLATE NOCASE
);
INSERT INTO AttendanceCustomizeReportSettings (Field) VALUES ('True$EmployeeCode$Employee Code');
INSERT INTO AttendanceCustomizeReportSettings (Field) VALUES ('True$EmployeeName$Employee Name');
INSERT INTO AttendanceCustomizeReportSettings (Field) VALUES ('True$AttendanceDate$Date');
INSERT INTO AttendanceCustomizeReportSettings (Field) VALUES ('True$InTime$In Time');
INSERT INTO AttendanceCustomizeReportSettings (Field) VALUES ('True$OutTime$Out Time');
INSERT INTO AttendanceCustomizeReportSettings (Field) VALUES ('True$LateBy$Late By');
INSERT INTO AttendanceCustomizeReportSettings (Field) VALUES ('True$EarlyBy$Early By');
INSERT INTO AttendanceCustomizeReportSettings (Field) VALUES ('True$StatusCode$Status');

-- The HR notification mails (birthday, probation, work and wedding anniversary): one row per mail sent.
CREATE TABLE HRMS_DocumentTemplateMailHistory (
    DocumentTemplateMailHistoryId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    DocumentTemplateType nvarchar(100) COLLATE NOCASE,
    MailTriggerOn datetime
);

-- Birthday and work-anniversary mails go by the actual dates of birth and joining when this is on.
ALTER TABLE MasterSettings ADD IsSendMailActualDOJ_ActualDOB bit DEFAULT 0;
ALTER TABLE Employees ADD ActualDOB datetime;

-- The no-punch SMS: one row per employee and day it was sent for (SMSFlag 1 when the gateway took it).
CREATE TABLE EmployeeNoPunchSMSDetails (
    EmployeeNoPunchSMSDetailsId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    LogDate datetime,
    SMSFlag int DEFAULT 0
);

-- The mail logs of the multi-domain database (DatabaseGlobal.MultiDomainConnectionString), which
-- SettingsDAL.GetWeeklyMailRecordsDetails / GetWeeklyMailBodyRecordsDetails and GetESSMailRecordsDetails /
-- GetESSMailBodyRecordsDetails list and open: the queued mails (WeeklyMails, made in h_lib.sql) and the self-service
-- mails, each with a _bck table of older rows moved out of it.
CREATE TABLE WeeklyMails_bck (
    WeeklyMailsId int,
    FromMailId nvarchar(200), SMTPHost nvarchar(200), Port nvarchar(200), EnableSSL int, DisplayName nvarchar(200),
    SMTPUserName nvarchar(200), SMTPPassword nvarchar(200), toMailId nvarchar(200), Subject nvarchar(1000),
    BodyContent nvarchar(max), IsHTML int, IsHighPriority int, FileNameWithFullPath nvarchar(200), IsMailSent int,
    CloudAccountName nvarchar(200), BCCMailIds nvarchar(3900), InsertedOn datetime, ReplytoMailIds nvarchar(500),
    MailSentOn datetime, CMailIds nvarchar(400), ChecLater int, MailResponse nvarchar(800), DocumentTemplateMailHistoryId int
);
CREATE TABLE SendMailESSRecords (
    SendMailESSRecordsId int IDENTITY(1,1) PRIMARY KEY,
    FileNameWithFullPath nvarchar(200),
    FromMailId nvarchar(200),
    toMailId nvarchar(200),
    InsertedOn datetime,
    Subject nvarchar(1000),
    BodyContent nvarchar(max),
    IsMailSent int,
    MailResponse nvarchar(800)
);
CREATE TABLE SendMailESSRecords_bck (
    SendMailESSRecordsId int,
    FileNameWithFullPath nvarchar(200),
    FromMailId nvarchar(200),
    toMailId nvarchar(200),
    InsertedOn datetime,
    Subject nvarchar(1000),
    BodyContent nvarchar(max),
    IsMailSent int,
    MailResponse nvarchar(800)
);

-- The push notifications sent to the employees' mobile app (SettingsDAL.InsertPushNotificationDetails, which
-- ComposeAndSendMail.SendPushNotification calls; GetPushNotificationDetails), in the multi-domain database;
-- CloudAccountName is the account of the portal session that sent it.
CREATE TABLE PushNotificationDetails (
    PushNotificationDetailsId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeCode nvarchar(50) COLLATE NOCASE,
    EmployeeName nvarchar(200),
    DeviceToken nvarchar(500),
    result nvarchar(max),
    CloudAccountName nvarchar(200) COLLATE NOCASE,
    UpdatedOn datetime,
    body nvarchar(max)
);

-- Support tickets raised by an account (SettingsDAL.AddSupportLogs, GetSupportLogsContent, Ticket_MarkAsResolved), in
-- the multi-domain database. DOG is the date the ticket was raised.
CREATE TABLE SupportLogs (
    SupportLogId int IDENTITY(1,1) PRIMARY KEY,
    Subject nvarchar(500),
    AccountName nvarchar(200) COLLATE NOCASE,
    DOG datetime,
    ContactNumber nvarchar(50),
    EmailAddress nvarchar(200),
    IssueContent nvarchar(max),
    IsIssueResolved bit DEFAULT 0,
    AttachedFilename nvarchar(500),
    IssueMailContent nvarchar(max)
);

-- The payroll's weekly settings (SettingsDAL.GetWeeklySettingsDetails reads the first row): per week of the month the
-- least and most duration, the LOP days, and whether weekly-off and holiday work counts.
CREATE TABLE PRoll_WeeklySettings (
    IsWeekly int DEFAULT 0,
    FirstWeekMinDuration int DEFAULT 0, FirstWeekMaxDuration int DEFAULT 0, FirstWeekLOPDays int DEFAULT 0,
    SecondWeekMinDuration int DEFAULT 0, SecondWeekMaxDuration int DEFAULT 0, SecondWeekLOPDays int DEFAULT 0,
    ThirdWeekMinDuration int DEFAULT 0, ThirdWeekMaxDuration int DEFAULT 0, ThirdWeekLOPDays int DEFAULT 0,
    FourthWeekMinDuration int DEFAULT 0, FourthWeekMaxDuration int DEFAULT 0, FourthWeekLOPDays int DEFAULT 0,
    FifthWeekMinDuration int DEFAULT 0, FifthWeekMaxDuration int DEFAULT 0, FifthWeekLOPDays int DEFAULT 0,
    FirstWeekConsiderWeeklyOffHolidayWork bit DEFAULT 0, SecondWeekConsiderWeeklyOffHolidayWork bit DEFAULT 0,
    ThirdWeekConsiderWeeklyOffHolidayWork bit DEFAULT 0, FourthWeekConsiderWeeklyOffHolidayWork bit DEFAULT 0,
    FifthWeekConsiderWeeklyOffHolidayWork bit DEFAULT 0
);
