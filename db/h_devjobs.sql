-- Device endpoints: the face devices' Web API (SetIdentify, TaskInfo) and the face-device collector (AIData).

-- Devices allowed to call the Web API (SetIdentifyController, TaskInfoController).
CREATE TABLE WhiteListDevices (
    DeviceSerialNumber nvarchar(255) COLLATE NOCASE
);

-- Commands waiting for a device (Pending), sent to it (Running) and answered (Success/Failure) (DeviceDAL, AIData).
CREATE TABLE DeviceCommands (
    DeviceCommandId INTEGER PRIMARY KEY AUTOINCREMENT,
    Title nvarchar(255) COLLATE NOCASE,
    DeviceCommand ntext COLLATE NOCASE,
    HDeviceCommand nvarchar(255) COLLATE NOCASE,
    SerialNumber nvarchar(255) COLLATE NOCASE,
    Status nvarchar(50) COLLATE NOCASE,
    CreationDate datetime,
    ExecutionDate datetime,
    CmdParmStr ntext COLLATE NOCASE,
    ReturnValue nvarchar(4000) COLLATE NOCASE
);

-- Devices the face-device collector knows, with the account (CompanyName) each belongs to (DataAccessLayer, AIData).
CREATE TABLE RealTimeComm (
    CompanyName nvarchar(255) COLLATE NOCASE,
    IsFaceDevice int,
    TimeZone nvarchar(50) COLLATE NOCASE,
    TransactionStamp nvarchar(255) COLLATE NOCASE,
    OpStamp nvarchar(255) COLLATE NOCASE,
    SerialNumber nvarchar(255) COLLATE NOCASE,
    BiometricInfo nvarchar(4000) COLLATE NOCASE,
    DeviceDirection nvarchar(255) COLLATE NOCASE
);

-- Users a device reported it holds (AIData ViewUsersInDevice, DeviceDAL).
CREATE TABLE LiveUsersInDevice (
    idd nvarchar(255) COLLATE NOCASE,
    name nvarchar(255) COLLATE NOCASE,
    passd nvarchar(255) COLLATE NOCASE,
    deptid nvarchar(255) COLLATE NOCASE,
    group_id nvarchar(255) COLLATE NOCASE,
    cardid nvarchar(255) COLLATE NOCASE,
    is_admin nvarchar(50) COLLATE NOCASE,
    fingersign ntext COLLATE NOCASE,
    IsFace nvarchar(50) COLLATE NOCASE,
    DeviceId int,
    SerialNumber nvarchar(255) COLLATE NOCASE
);

-- Settings of the copy of each punch into another database (SettingsDAL.GetParallelDatabaseExportDetails):
-- one row, export off.
CREATE TABLE ParallelDatabaseExportDetails (
    IsParallelDatabaseExport int,
    DatabaseType nvarchar(50) COLLATE NOCASE,
    Authentication nvarchar(50) COLLATE NOCASE,
    DatabaseServer nvarchar(255) COLLATE NOCASE,
    DatabaseName nvarchar(255) COLLATE NOCASE,
    UserName nvarchar(255) COLLATE NOCASE,
    DatabasePassword nvarchar(255) COLLATE NOCASE,
    ServiceName nvarchar(255) COLLATE NOCASE,
    PortNumber nvarchar(50) COLLATE NOCASE,
    FilePath nvarchar(500) COLLATE NOCASE,
    TableNameMappedField nvarchar(255) COLLATE NOCASE,
    EmployeeCodeMappedField nvarchar(255) COLLATE NOCASE,
    EmployeeCodeLength nvarchar(50) COLLATE NOCASE,
    IsEmployeeCodePrefix int,
    EmployeeCodePrefixText nvarchar(50) COLLATE NOCASE,
    LogDateMappedField nvarchar(255) COLLATE NOCASE,
    LogDateFormat nvarchar(50) COLLATE NOCASE,
    PunchDirectionMappedField nvarchar(255) COLLATE NOCASE,
    PunchDirectionInName nvarchar(50) COLLATE NOCASE,
    PunchDirectionOutName nvarchar(50) COLLATE NOCASE,
    WorkCodeMappedField nvarchar(255) COLLATE NOCASE,
    DownloadDateMappedField nvarchar(255) COLLATE NOCASE,
    DownloadDateFormat nvarchar(50) COLLATE NOCASE,
    ReservedField1MappedField nvarchar(255) COLLATE NOCASE,
    ReservedField1MappedFieldValue nvarchar(255) COLLATE NOCASE,
    ReservedField2MappedField nvarchar(255) COLLATE NOCASE,
    ReservedField2MappedFieldValue nvarchar(255) COLLATE NOCASE,
    ReservedField3MappedField nvarchar(255) COLLATE NOCASE,
    ReservedField3MappedFieldValue nvarchar(255) COLLATE NOCASE,
    LogTimeMappedField nvarchar(255) COLLATE NOCASE,
    LogTimeFormat nvarchar(50) COLLATE NOCASE,
    RFIDMappedField nvarchar(255) COLLATE NOCASE,
    LogDateTimeMappedField nvarchar(255) COLLATE NOCASE,
    LogDateTimeFormat nvarchar(50) COLLATE NOCASE,
    DeviceNameMappedField nvarchar(255) COLLATE NOCASE,
    DeviceIdMappedField nvarchar(255) COLLATE NOCASE,
    DeviceIdPrefixLength int,
    DeviceIdPrefixText nvarchar(50) COLLATE NOCASE,
    EmpCodeFieldName nvarchar(255) COLLATE NOCASE,
    EmpCodePrefixLength nvarchar(50) COLLATE NOCASE,
    IsEmpCodePrefixText int,
    EmpCodePrefixText nvarchar(50) COLLATE NOCASE,
    RFIDNoWithIssueNoMappedField nvarchar(255) COLLATE NOCASE,
    RFIDIssueNoMappedField nvarchar(255) COLLATE NOCASE,
    IsEmpDeviceCodeUnique int,
    IsEmpCodeUnique int,
    IsLogDateUnique int,
    IsLogTimeUnique int,
    IsLogDateTimeUnique int,
    IsRFIDUnique int,
    IsRFIDNoWithIssueNoUnique int,
    MachineId nvarchar(255) COLLATE NOCASE,
    SerialNumber nvarchar(255) COLLATE NOCASE,
    DeviceFName nvarchar(255) COLLATE NOCASE,
    VerifyMode nvarchar(255) COLLATE NOCASE,
    EmployeeNameMappedField nvarchar(255) COLLATE NOCASE,
    TemperatureMappedFiled nvarchar(255) COLLATE NOCASE,
    BranchNameMappedField nvarchar(50) COLLATE NOCASE
);
INSERT INTO ParallelDatabaseExportDetails VALUES (0, '', '', '', '', '', '', '', '', '', '', '', '', 0, '', '', '', '',
    '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', 0, '', '', '', 0, '', '', '', 0, 0, 0, 0, 0,
    0, 0, '', '', '', '', '', '', '');

-- Times a device was away for 30 minutes or more, written when it pings again (DeviceDAL InsertDeviceOfflineLogs
-- from the LastPing updates), listed by the "DeviceOfflineLogs" grid (vw_DeviceOfflineLogs).
CREATE TABLE DeviceOfflineLogs (
    SerialNumber nvarchar(255) COLLATE NOCASE,
    PreviousOnline datetime,
    CurrentOnline datetime,
    OfflineMins int
);

-- A device user's privilege changes (DeviceDAL InsertDeviceUserChangePrivilege), listed by the
-- "DeviceUserChangePrivilege" grid (vw_DeviceUserChangePrivilege).
CREATE TABLE DeviceUserChangePrivilege (
    DeviceId int,
    UserId nvarchar(255) COLLATE NOCASE,
    PreviousPrivilege nvarchar(50) COLLATE NOCASE,
    NewPrivilege nvarchar(50) COLLATE NOCASE,
    LastModifiedBy nvarchar(255) COLLATE NOCASE,
    ModifiedDate datetime
);

-- Firmware versions reported by devices not yet in Devices, given to the device when it is added
-- (DeviceDAL UpdateDeviceFirmwareVersion, DeviceDAL UpdateNSeriesDeviceFirmware).
CREATE TABLE VSeriesDeviceFirmware (
    DeviceSerialNumber nvarchar(255) COLLATE NOCASE,
    DeviceFirmwareVersion nvarchar(255) COLLATE NOCASE
);

-- Names of the device's error codes, of its operation-log codes and of the punches' work codes
-- (DeviceDAL GetReasonForTriggerByErrorCode, DeviceDAL GetOperationLogTypeNameByOperationLogTypeCode and the
-- "DeviceOperationLogs" grid, WorkCodeDAL GetworkCodeNameByCode and the "WorkCode" grid).
CREATE TABLE SpeedFaceErrorMessage (
    ErrorCode nvarchar(50) COLLATE NOCASE,
    ReasonForTrigger nvarchar(500) COLLATE NOCASE
);
CREATE TABLE DeviceOperationLogTypes (
    OperationLogTypeCode int,
    OperationLogTypeName nvarchar(255) COLLATE NOCASE
);
CREATE TABLE WorkCodes (
    WorkCode nvarchar(50) COLLATE NOCASE,
    WorkCodeName nvarchar(255) COLLATE NOCASE
);

-- Punches already sent to SAP (DeviceDAL CheckforSAPDuplicate).
CREATE TABLE SAPCheckDuplicate (
    EmployeeCodeInDevice nvarchar(255) COLLATE NOCASE,
    LogDate datetime,
    DeviceId int
);

-- The devices' access time groups (ClassObj.DeviceTimeGroups), listed by the "DeviceTimeGroups" grid and list.
CREATE TABLE DeviceTimeGroups (
    DeviceTimeGroupId INTEGER PRIMARY KEY AUTOINCREMENT,
    TimeGroupName nvarchar(50) COLLATE NOCASE,
    Period1InTime nvarchar(50) COLLATE NOCASE,
    Period1OutTime nvarchar(50) COLLATE NOCASE,
    Period2InTime nvarchar(50) COLLATE NOCASE,
    Period2OutTime nvarchar(50) COLLATE NOCASE,
    Period3InTime nvarchar(50) COLLATE NOCASE,
    Period3OutTime nvarchar(50) COLLATE NOCASE,
    Period4InTime nvarchar(50) COLLATE NOCASE,
    Period4OutTime nvarchar(50) COLLATE NOCASE,
    Period5InTime nvarchar(50) COLLATE NOCASE,
    Period5OutTime nvarchar(50) COLLATE NOCASE,
    Period6InTime nvarchar(50) COLLATE NOCASE,
    Period6OutTime nvarchar(50) COLLATE NOCASE
);
