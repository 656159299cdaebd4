-- The library's scheduled jobs and set-up screens that no page reaches: the push collector's timers (device
-- commands migration, the daily "get all users" command), exit questions, device settings, the manager reminder
-- mail and the performance marking ratings.

-- The daily "get all users" command to every device (MasterSettings.IsTriggerGetAllUsersCommand) and its last run.
ALTER TABLE MasterSettings ADD IsTriggerGetAllUsersCommand int DEFAULT 0;
ALTER TABLE MasterSettings ADD GetAllUsersCommandLastRun datetime;

-- The device commands are moved once a day, at the scheduled time, into DeviceCommands_bck; pending commands of
-- devices seen in the last 15 days stay. The parameters of a command as the push collector keeps them.
ALTER TABLE DataCollectorService ADD DeviceCommandMigrationLastRun datetime;
ALTER TABLE DataCollectorService ADD DeviceCommandMigrationScheduleOn nvarchar(10) DEFAULT '00:00';
ALTER TABLE DeviceCommands ADD CmdParmStr1 nvarchar(4000);
ALTER TABLE DeviceCommands ADD CmdParmStr2 nvarchar(4000);
ALTER TABLE DeviceCommands ADD CmdParmStr3 nvarchar(4000);
ALTER TABLE DeviceCommands ADD CmdParmStr4 nvarchar(4000);
ALTER TABLE DeviceCommands ADD CmdParmStr5 nvarchar(4000);
ALTER TABLE DeviceCommands ADD CmdParmStr6 nvarchar(4000);
ALTER TABLE DeviceCommands ADD CmdParmStr7 nvarchar(4000);
ALTER TABLE DeviceCommands ADD CmdParmStr8 nvarchar(4000);
ALTER TABLE DeviceCommands ADD CmdParmStr9 nvarchar(4000);
ALTER TABLE DeviceCommands ADD CmdParmStr10 nvarchar(4000);
ALTER TABLE DeviceCommands ADD CmdParmStr11 nvarchar(4000);
CREATE TABLE DeviceCommands_bck (
    DeviceCommandId int IDENTITY(1,1) PRIMARY KEY,
    Title nvarchar(255),
    DeviceCommand nvarchar(max),
    SerialNumber nvarchar(255),
    Status nvarchar(50),
    CreationDate datetime,
    ExecutionDate datetime,
    ReturnValue nvarchar(4000)
);

-- Serial numbers of devices whose punches the push collector refuses.
CREATE TABLE SMSDirection (
    SMSDirectionId int IDENTITY(1,1) PRIMARY KEY,
    SerialNumber nvarchar(255)
);

-- The exit-interview questions an exit policy picks from.
CREATE TABLE ExitQuestion (
    ExitQuestionId int IDENTITY(1,1) PRIMARY KEY,
    ExitQuestion nvarchar(1000),
    IsActive int DEFAULT 1,
    DisplayOrderId int DEFAULT 0
);

-- Automatic download from the devices (one row).
CREATE TABLE DeviceSettings (
    IsAutoDownLoading int DEFAULT 0,
    IsAutoClearLogs int DEFAULT 0,
    IsDownLoadingFromBegining int DEFAULT 0,
    DownloadInterval int DEFAULT 30,
    CheckedDeviceIds nvarchar(1000) DEFAULT '',
    IsParallelDatabaseDownload int DEFAULT 0
);
INSERT INTO DeviceSettings (IsAutoDownLoading, IsAutoClearLogs, IsDownLoadingFromBegining, DownloadInterval, CheckedDeviceIds) VALUES (0, 0, 0, 30, '');

-- The mail reminding a reporting manager of pending approvals (one row; $$EmployeeCode$$ and $$EmployeeName$$ in
-- the subject name the manager).
CREATE TABLE ManagerReminderSettings (
    ManagerReminderSubject nvarchar(500),
    ManagerReminderBody nvarchar(4000),
    ManagerReminderSignature nvarchar(1000)
);
INSERT INTO ManagerReminderSettings (ManagerReminderSubject, ManagerReminderBody, ManagerReminderSignature) VALUES ('Pending approvals - $$EmployeeName$$', 'You have leave, on-duty or attendance requests waiting for your approval.', 'HR');

-- The final rating bands of a year's performance reviews.
CREATE TABLE Perform_MarkingRating (
    MarkingRatingId int IDENTITY(1,1) PRIMARY KEY,
    AttendanceYear int,
    MinScore decimal(18,2),
    MaxScore decimal(18,2),
    PerformenceRating nvarchar(100),
    IncrementPercentage decimal(18,2),
    AttendanceYearBeginDate datetime,
    AttendanceYearEndDate datetime,
    TargetEmployeeCount int DEFAULT 0
);
