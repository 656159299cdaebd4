-- Data-collector service (WindowsService1): the settings rows and tables its scheduler and jobs read that
-- schema.sql and the other db/*.sql files do not have.

-- The scheduler turns every last-run text into a date on each tick ("Last Run at " taken off) and joins it with the
-- job's time of day, so a new installation starts with midnight and "never run" (1900, the code's own mark) instead of
-- empty texts; the SMS and mail jobs catch up day by day from their last run, so theirs start at the installation.
UPDATE DataCollectorService SET
    DeviceLogsInterval = '0', DeviceLogsScheduledTime = '00:00', DeviceLogsLastRun = '1900-01-01 00:00',
    CheckMisedLogsDays = '0',
    SendAttLogSchedule = '00:00', SendAttLogLastRun = '1900-01-01 00:00',
    ResetCommandScheduleTime = '00:00', ResetCommandLastRun = '1900-01-01 00:00',
    SyncEmpBioLastRun = '1900-01-01',
    EmployeeSyncScheduleAt = '00:00',
    SendSMSFirstInScheduledTime = '00:00', SendSMSForFirstInLastRun = strftime('%Y-%m-%d %H:%M', 'now', 'localtime'),
    SendSMSLastOutScheduledTime = '00:00', SendSMSForLastOutLastRun = strftime('%Y-%m-%d %H:%M', 'now', 'localtime'),
    SendSMSNoPunchScheduledTime = '00:00', SendSMSForNoPunchLastRun = strftime('%Y-%m-%d %H:%M', 'now', 'localtime'),
    SendSMSForAllInOutLastRun = strftime('%Y-%m-%d %H:%M', 'now', 'localtime'),
    SendSMSLateByScheduledTime = '00:00', SendSMSLateLastRun = strftime('%Y-%m-%d %H:%M', 'now', 'localtime'),
    SendSMSEarlyByScheduledTime = '00:00', SendSMSEarlyLastRun = strftime('%Y-%m-%d %H:%M', 'now', 'localtime'),
    SendMailAllSchedule = '00:00', SendMailAllLastRun = strftime('%Y-%m-%d %H:%M', 'now', 'localtime'),
    SendMailLateEarlySchTime = '00:00', SendMailLateEarlyLastRun = strftime('%Y-%m-%d %H:%M', 'now', 'localtime'),
    SendMailAbsentSchTime = '00:00', SendMailAbsentLastRun = strftime('%Y-%m-%d %H:%M', 'now', 'localtime'),
    SendWeeklyMailLastRun = '1900-01-01', SendBirthdayMailLastRun = '1900-01-01', SendProbationMailLastRun = '1900-01-01',
    WeddingAnniversaryMailLastRun = '1900-01-01', SendAnnivarsaryMailLastRun = '1900-01-01',
    ExportDevicelogsPath = '', ExportAttlogsPath = '', FTPDeviceLogsPath = '', FTPAttendanceLogsPath = '';

-- Punches of an access-control (ZKAccess) database copied in before each download: off on a new installation.
CREATE TABLE FetchControllerLogs (
    IsFetchContLogs bit DEFAULT 0,
    DatabaseType nvarchar(50) COLLATE NOCASE,
    Authentication nvarchar(50) COLLATE NOCASE,
    DatabaseServer nvarchar(255) COLLATE NOCASE,
    DatabaseName nvarchar(255) COLLATE NOCASE,
    UserName nvarchar(255) COLLATE NOCASE,
    DatabasePassword nvarchar(255) COLLATE NOCASE,
    PortNumber nvarchar(50) COLLATE NOCASE,
    acc_monitor_log nvarchar(255) COLLATE NOCASE,
    time nvarchar(255) COLLATE NOCASE,
    state nvarchar(255) COLLATE NOCASE,
    pin nvarchar(255) COLLATE NOCASE,
    event_point_name nvarchar(255) COLLATE NOCASE,
    event_name nvarchar(255) COLLATE NOCASE,
    event_nameExcluded nvarchar(255) COLLATE NOCASE
);
INSERT INTO FetchControllerLogs (IsFetchContLogs, DatabaseType, Authentication, acc_monitor_log, time, state, pin, event_point_name, event_name, event_nameExcluded)
    VALUES (0, 'SQL Server', 'SQL Server Authentication', 'acc_monitor_log', 'time', 'state', 'pin', 'event_point_name', 'event_name', '');

-- Layout of the punch export file for another program (Settings page): off on a new installation, every column "None".
CREATE TABLE CustomizeFormatSettings (
    IsThirdPartyFormat int DEFAULT 0,
    DataField1 nvarchar(255) COLLATE NOCASE,
    DataField1Header nvarchar(255) COLLATE NOCASE,
    DataField1Format nvarchar(255) COLLATE NOCASE,
    DataField1PrefixText nvarchar(255) COLLATE NOCASE,
    DataField2 nvarchar(255) COLLATE NOCASE,
    DataField2Header nvarchar(255) COLLATE NOCASE,
    DataField2Format nvarchar(255) COLLATE NOCASE,
    DataField2PrefixText nvarchar(255) COLLATE NOCASE,
    DataField3 nvarchar(255) COLLATE NOCASE,
    DataField3Header nvarchar(255) COLLATE NOCASE,
    DataField3Format nvarchar(255) COLLATE NOCASE,
    DataField3PrefixText nvarchar(255) COLLATE NOCASE,
    DataField4 nvarchar(255) COLLATE NOCASE,
    DataField4Header nvarchar(255) COLLATE NOCASE,
    DataField4Format nvarchar(255) COLLATE NOCASE,
    DataField4PrefixText nvarchar(255) COLLATE NOCASE,
    DataField5 nvarchar(255) COLLATE NOCASE,
    DataField5Header nvarchar(255) COLLATE NOCASE,
    DataField5Format nvarchar(255) COLLATE NOCASE,
    DataField5PrefixText nvarchar(255) COLLATE NOCASE,
    DataField6 nvarchar(255) COLLATE NOCASE,
    DataField6Header nvarchar(255) COLLATE NOCASE,
    DataField6Format nvarchar(255) COLLATE NOCASE,
    DataField6PrefixText nvarchar(255) COLLATE NOCASE,
    DataField7 nvarchar(255) COLLATE NOCASE,
    DataField7Header nvarchar(255) COLLATE NOCASE,
    DataField7Format nvarchar(255) COLLATE NOCASE,
    DataField7PrefixText nvarchar(255) COLLATE NOCASE,
    DataField8 nvarchar(255) COLLATE NOCASE,
    DataField8Header nvarchar(255) COLLATE NOCASE,
    DataField8Format nvarchar(255) COLLATE NOCASE,
    DataField8PrefixText nvarchar(255) COLLATE NOCASE,
    DataField9 nvarchar(255) COLLATE NOCASE,
    DataField9Header nvarchar(255) COLLATE NOCASE,
    DataField9Format nvarchar(255) COLLATE NOCASE,
    DataField9PrefixText nvarchar(255) COLLATE NOCASE,
    InText nvarchar(50) COLLATE NOCASE, OutText nvarchar(50) COLLATE NOCASE, BreakInText nvarchar(50) COLLATE NOCASE, BreakOutText nvarchar(50) COLLATE NOCASE,
    ShowHeader int DEFAULT 0, CreateFileLastDownload int DEFAULT 0, LastLogDownloadDate datetime,
    FileNameFormat nvarchar(255) COLLATE NOCASE, IsPrefix int DEFAULT 0, PrefixText nvarchar(255) COLLATE NOCASE,
    FileExtension nvarchar(50) COLLATE NOCASE, FieldSeparator nvarchar(50) COLLATE NOCASE,
    EmpCodeSuffixText nvarchar(50) COLLATE NOCASE, EmpDCodeSuffixText nvarchar(50) COLLATE NOCASE, IsCoFirstLatPunch int DEFAULT 0
);
INSERT INTO CustomizeFormatSettings (IsThirdPartyFormat, DataField1, DataField2, DataField3, DataField4, DataField5, DataField6, DataField7, DataField8, DataField9, FieldSeparator, FileNameFormat, FileExtension, InText, OutText)
    VALUES (0, 'None', 'None', 'None', 'None', 'None', 'None', 'None', 'None', 'None', 'Comma', 'yyyyMMdd', 'txt', 'in', 'out');

-- Users, cards and fingerprint templates downloaded from the terminals (DeviceDAL.AddEmployeeBioForWeb): one row per
-- employee and terminal, one per finger template.
CREATE TABLE EmployeesBio (
    EmployeesBioId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeCodeInDevice nvarchar(50) COLLATE NOCASE,
    EmployeeName nvarchar(255) COLLATE NOCASE,
    Privilege nvarchar(10) COLLATE NOCASE,
    BioPassword nvarchar(50) COLLATE NOCASE,
    CardNumber nvarchar(50) COLLATE NOCASE,
    DeviceId int,
    BioVersion nvarchar(10) COLLATE NOCASE,
    BioId nvarchar(10) COLLATE NOCASE,
    Bio ntext COLLATE NOCASE,
    ValidFromDate datetime,
    ValidToDate datetime
);
CREATE TABLE UsersFP (
    UsersFPId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeCodeInDevice nvarchar(50) COLLATE NOCASE,
    BioVersion nvarchar(10) COLLATE NOCASE,
    FID nvarchar(10) COLLATE NOCASE,
    FingerPrint ntext COLLATE NOCASE,
    DeviceId int,
    Size int,
    FaceId nvarchar(10) COLLATE NOCASE,
    BioType nvarchar(10) COLLATE NOCASE,
    MajorVer int,
    MinorVer int
);

-- Days (yyyy-MM-dd, comma separated) on which the chosen daily SMS are not sent: none on a new installation.
CREATE TABLE ExcludeSMSDays (
    ExcludeDays nvarchar(4000) COLLATE NOCASE,
    IsFirstIn int DEFAULT 0, IsLastOut int DEFAULT 0, IsAllInOut int DEFAULT 0, IsNoPunch int DEFAULT 0,
    IsPresent int DEFAULT 0, IsAbsent int DEFAULT 0
);
INSERT INTO ExcludeSMSDays (ExcludeDays) VALUES ('');

-- Layout of the attendance export file the recalculation job writes (SettingsDAL.GetAttendanceCustomizeReportSettingsDetails):
-- Field1 to Field34 are the file's columns in order, each "true$<column>$<header>" when written ('' when not); then the
-- first serial number, the date formats and the texts written for an empty time or duration.
CREATE TABLE ExcelAttendanceLogs_Report (
    Field1 nvarchar(255) COLLATE NOCASE, Field2 nvarchar(255) COLLATE NOCASE, Field3 nvarchar(255) COLLATE NOCASE,
    Field4 nvarchar(255) COLLATE NOCASE, Field5 nvarchar(255) COLLATE NOCASE, Field6 nvarchar(255) COLLATE NOCASE,
    Field7 nvarchar(255) COLLATE NOCASE, Field8 nvarchar(255) COLLATE NOCASE, Field9 nvarchar(255) COLLATE NOCASE,
    Field10 nvarchar(255) COLLATE NOCASE, Field11 nvarchar(255) COLLATE NOCASE, Field12 nvarchar(255) COLLATE NOCASE,
    Field13 nvarchar(255) COLLATE NOCASE, Field14 nvarchar(255) COLLATE NOCASE, Field15 nvarchar(255) COLLATE NOCASE,
    Field16 nvarchar(255) COLLATE NOCASE, Field17 nvarchar(255) COLLATE NOCASE, Field18 nvarchar(255) COLLATE NOCASE,
    Field19 nvarchar(255) COLLATE NOCASE, Field20 nvarchar(255) COLLATE NOCASE, Field21 nvarchar(255) COLLATE NOCASE,
    Field22 nvarchar(255) COLLATE NOCASE, Field23 nvarchar(255) COLLATE NOCASE, Field24 nvarchar(255) COLLATE NOCASE,
    Field25 nvarchar(255) COLLATE NOCASE, Field26 nvarchar(255) COLLATE NOCASE, Field27 nvarchar(255) COLLATE NOCASE,
    Field28 nvarchar(255) COLLATE NOCASE, Field29 nvarchar(255) COLLATE NOCASE, Field30 nvarchar(255) COLLATE NOCASE,
    Field31 nvarchar(255) COLLATE NOCASE, Field32 nvarchar(255) COLLATE NOCASE, Field33 nvarchar(255) COLLATE NOCASE,
    Field34 nvarchar(255) COLLATE NOCASE,
    SlNoStartFrom nvarchar(50) COLLATE NOCASE, AttDateFormat nvarchar(50) COLLATE NOCASE,
    InDateTimeFormat nvarchar(50) COLLATE NOCASE, OutDateTimeFormat nvarchar(50) COLLATE NOCASE,
    AttInTimeNullValue nvarchar(50) COLLATE NOCASE, AttOutTimeNullValue nvarchar(50) COLLATE NOCASE,
    AttInTimeFieldNullValue nvarchar(50) COLLATE NOCASE, AttOutTimeFieldNullValue nvarchar(50) COLLATE NOCASE,
    WorkDurationNullValue nvarchar(50) COLLATE NOCASE, LateByNullValue nvarchar(50) COLLATE NOCASE, EarlyByNullValue nvarchar(50) COLLATE NOCASE
);
INSERT INTO ExcelAttendanceLogs_Report VALUES ('true$EmployeeCode$Employee Code', 'true$EmployeeName$Employee Name',
    'true$AttendanceDate$Date', 'true$InTime$In Time', 'true$OutTime$Out Time', 'true$Duration$Duration', 'true$StatusCode$Status',
    '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '',
    '0', 'dd-MMM-yyyy', 'dd-MMM-yyyy HH:mm', 'dd-MMM-yyyy HH:mm', '', '', '', '', '', '', '');

-- Import of punches from a customer's database (SettingsDAL.GetParallelDatabaseImportDetails): the database, its punch
-- table and columns, the optional table mapping its device ids, the optional address each punch is sent on to. The job
-- is switched by DataCollectorService.IsImportParallelLog (off on a new installation).
CREATE TABLE ParallelDatabaseImportDetails (
    DatabaseType nvarchar(50) COLLATE NOCASE, Authentication nvarchar(50) COLLATE NOCASE,
    DatabaseServer nvarchar(255) COLLATE NOCASE, DatabaseName nvarchar(255) COLLATE NOCASE,
    UserName nvarchar(255) COLLATE NOCASE, DatabasePassword nvarchar(255) COLLATE NOCASE,
    PortNumber nvarchar(50) COLLATE NOCASE, ServiceName nvarchar(255) COLLATE NOCASE, FilePath nvarchar(255) COLLATE NOCASE,
    TableNameMappedField nvarchar(255) COLLATE NOCASE, LogDateTimeMappedField nvarchar(255) COLLATE NOCASE,
    SerialNumberMappedField nvarchar(255) COLLATE NOCASE, EmpCodeInDeviceMappedField nvarchar(255) COLLATE NOCASE,
    PunchDirectionMappedField nvarchar(255) COLLATE NOCASE, PunchDirectionInName nvarchar(255) COLLATE NOCASE,
    MappedBiometricTableName nvarchar(255) COLLATE NOCASE, MappedBiometricBiometricId nvarchar(255) COLLATE NOCASE,
    MappedBiometricSerialNumber nvarchar(255) COLLATE NOCASE, MappedBiometricBiometricCode nvarchar(255) COLLATE NOCASE,
    APIURl nvarchar(255) COLLATE NOCASE
);
INSERT INTO ParallelDatabaseImportDetails VALUES ('SQL Server', 'SQL Server Authentication', '', '', '', '', '', '', '',
    '', '', '', '', '', '', '', '', '', '', '');
