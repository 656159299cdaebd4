-- Data-collector service (033_WindowsService1) mail jobs: the tables and columns they read that the other db/*.sql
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
